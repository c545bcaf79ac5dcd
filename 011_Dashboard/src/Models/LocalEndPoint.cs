/*
 * Models an endpoint by its port number, which defaults to 0.
 */
namespace Dashboard.Models
{
    public class LocalEndPoint
    {
        public int Port = 0;
    }
}
