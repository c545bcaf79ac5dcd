using System;
using BelteVia.ArchiveUtils;

namespace OffloadService.Exceptions
{
    /// <summary>
    /// A recording could not be transcoded; PlatformError tells the archive library's reason.
    /// </summary>
    public class TranscodeException : Exception
    {
        public TranscodeException(string message, PlatformError platformError) : base(message)
        {
            PlatformError = platformError;
        }

        public TranscodeException(string message, PlatformError platformError, Exception innerException) : base(message, innerException)
        {
            PlatformError = platformError;
        }

        public PlatformError PlatformError { get; }
    }
}
