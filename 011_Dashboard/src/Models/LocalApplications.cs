/*
 * Models an application by its path, with a list of virtual directories that starts empty.
 */
using System.Collections.Generic;

namespace Dashboard.Models
{
    public class LocalApplications
    {
        public string Path;
        public List<LocalVirtualDirectory> VirtualDirectories = new List<LocalVirtualDirectory>();
    }
}
