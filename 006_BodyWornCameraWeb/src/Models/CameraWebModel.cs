/*
 * Wraps one Camera entity for passing to a view.
 */
using BodyWornCamera.DAL;

namespace BodyWornCamera.Web.Models
{
    public class CameraWebModel
    {
        public Camera Camera { get; set; }
    }
}
