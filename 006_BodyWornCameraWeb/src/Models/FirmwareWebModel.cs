/*
 * Wraps one Firmware entity for passing to a view.
 */
using BodyWornCamera.DAL;

namespace BodyWornCamera.Web.Models
{
    public class FirmwareWebModel
    {
        public Firmware Firmware { get; set; }
    }
}
