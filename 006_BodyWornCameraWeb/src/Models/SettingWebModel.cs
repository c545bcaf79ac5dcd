/*
 * Wraps one GlobalSetting for a view.
 */
using BodyWornCamera.DAL;

namespace BodyWornCamera.Web.Models
{
    public class SettingWebModel
    {
        /// <summary>
        /// A public field rather than a property.
        /// </summary>
        public GlobalSetting GlobalSetting;
    }
}
