/*
 * Holds publicly mutable lists of users and cameras that start empty; the constructor adds
 * nothing.
 */
using BodyWornCamera.DAL;

namespace BodyWornCamera.Web.Helpers
{
    public class MockHolder
    {
        public List<User> users = new List<User>();
        public List<Camera> cameras = new List<Camera>();

        public MockHolder()
        {

        }
    }
}
