// Stand-in for SharpAdbClient's AdbException: an error reported by the adb server (a FAIL answer) or a
// broken conversation with it.
using System;

namespace SharpAdbClient.Exceptions
{
    public class AdbException : Exception
    {
        public AdbException(string message) : base(message)
        {
        }
    }
}
