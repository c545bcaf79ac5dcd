/*
 * Models a site as a name plus application and binding lists, all of which start empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Dashboard.Models
{
    public class LocalSite
    {
        public string Name = string.Empty;
        public List<LocalApplications> Applications = new List<LocalApplications>();
        public List<LocalBinding> Bindings = new List<LocalBinding>();
    }
}
