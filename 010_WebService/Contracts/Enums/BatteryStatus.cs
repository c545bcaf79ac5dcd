/*
 * Charging states a device battery can report; Unknown is the zero default.
 */
namespace WebService.Contracts.Enums
{
    public enum BatteryStatus
    {
        Unknown,
        NotCharging,
        Charging,
        Charged
    }
}
