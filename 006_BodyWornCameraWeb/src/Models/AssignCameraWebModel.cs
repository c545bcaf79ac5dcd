/*
 * Holds a DAL user and a DAL camera together in one model object.
 */
namespace BodyWornCamera.Web.Models
{
    public class AssignCameraWebModel
    {
        public BodyWornCamera.DAL.User User { get; set; }
        public BodyWornCamera.DAL.Camera Camera { get; set; }
    }
}
