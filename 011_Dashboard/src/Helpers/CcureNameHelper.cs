/*
 * Exposes a fixed brand display name as a static read-only string.
 */
namespace Dashboard.Helpers
{
    class CcureNameHelper
    {
        internal static string CCUREBRANDNAME
        {
            get { return "C•CURE"; }
        }
    }
}
