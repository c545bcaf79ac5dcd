/*
 * Codes a DeviceError can carry; Unknown is the only value.
 */
namespace WebService.Contracts.Enums
{
    public enum DeviceErrorCode
    {
        Unknown
    }
}
