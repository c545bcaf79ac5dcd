using System;

namespace OffloadService.Exceptions
{
    /// <summary>
    /// A docked device could not be prepared for its offload.
    /// </summary>
    public class DeviceInitializationException : Exception
    {
        public DeviceInitializationException(string message) : base(message)
        {
        }

        public DeviceInitializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
