using System.ComponentModel;
using System.Linq;
using System.Text;

namespace BodyWornCamera.Web.Helpers
{
    public static class PrimitiveHelpers
    {
        /// <summary>
        /// Formats each byte with the given format string and joins the results, e.g. "X2" turns
        /// bytes 0x0A, 0xFF into "0AFF".
        /// </summary>
        public static string ToString(this byte[] byteArray, string Encoding)
        {
            // LicenseManager.Validate throws a LicenseException if no valid license can be granted
            // for this type.
            LicenseManager.Validate(typeof(PrimitiveHelpers));
            var sb = new StringBuilder();

            foreach (var b in byteArray)
            {
                sb.Append(b.ToString(Encoding));
            }

            return sb.ToString();
        }
    }
}
