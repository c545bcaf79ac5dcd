// Stand-in for SharpAdbClient's AdbServer: starts the adb server ("<adb> start-server") unless one already
// answers "host:version" on the adb port.
using SharpAdbClient.Exceptions;
using System.Diagnostics;
using System.Net.Sockets;

namespace SharpAdbClient
{
    public class AdbServer
    {
        // A server that already runs is kept as it is, whatever restartServerIfNewer says
        public void StartServer(string adbPath, bool restartServerIfNewer)
        {
            try
            {
                using (AdbSocket socket = AdbClient.Connect())
                {
                    socket.SendAdbRequest("host:version");
                    return;
                }
            }
            catch (SocketException)
            {
            }

            using (Process adb = Process.Start(new ProcessStartInfo(adbPath, "start-server") { UseShellExecute = false }))
            {
                adb.WaitForExit();
                if (adb.ExitCode != 0)
                {
                    throw new AdbException(adbPath + " start-server failed with exit code " + adb.ExitCode);
                }
            }
        }
    }
}
