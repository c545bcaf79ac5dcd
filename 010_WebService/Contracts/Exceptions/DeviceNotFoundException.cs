using System;

namespace WebService.Contracts.Exceptions
{
    /// <summary>
    /// Thrown when a device identifier is not in the database.
    /// </summary>
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException(string message) : base(message)
        {
        }
    }
}
