/*
 * Models a binding that holds one endpoint, created together with the binding.
 */
namespace Dashboard.Models
{
    public class LocalBinding
    {
        public LocalEndPoint EndPoint = new LocalEndPoint();
    }
}
