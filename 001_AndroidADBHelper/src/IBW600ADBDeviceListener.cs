/*
 * Callbacks that receive the serial of a BW600 that connects or disconnects.
 */
namespace AndroidADBHelper
{
    public interface IBW600ADBDeviceListener
    {
        void OnBW600Connected(string serialNumber);
        void OnBW600Disconnected(string serialNumber);
    }
}
