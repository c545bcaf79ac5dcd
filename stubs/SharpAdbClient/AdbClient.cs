// Stand-in for SharpAdbClient's IAdbClient and AdbClient: lists the devices of the adb server
// ("host:devices-l") and runs shell commands on one of them ("host:transport:<serial>", then "shell:").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SharpAdbClient
{
    public interface IAdbClient
    {
        void ExecuteRemoteCommand(string command, DeviceData device, IShellOutputReceiver receiver);
    }

    public class AdbClient : IAdbClient
    {
        // 5037 unless ANDROID_ADB_SERVER_PORT names another port, as for adb itself
        public static readonly int AdbServerPort = int.TryParse(Environment.GetEnvironmentVariable("ANDROID_ADB_SERVER_PORT"), out int port) ? port : 5037;

        internal static AdbSocket Connect()
        {
            return new AdbSocket(new IPEndPoint(IPAddress.Loopback, AdbServerPort));
        }

        // Each line reads "<serial> <state> product:.. model:.. device:<name> transport_id:<id>"
        public List<DeviceData> GetDevices()
        {
            List<DeviceData> devices = new List<DeviceData>();
            using (AdbSocket socket = Connect())
            {
                socket.SendAdbRequest("host:devices-l");
                foreach (string line in socket.ReadString().Split('\n', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    DeviceData device = new DeviceData { Serial = fields[0] };
                    foreach (string field in fields)
                    {
                        if (field.StartsWith("device:")) { device.Name = field.Substring("device:".Length); }
                        if (field.StartsWith("transport_id:")) { device.TransportId = field.Substring("transport_id:".Length); }
                    }
                    devices.Add(device);
                }
            }
            return devices;
        }

        // Returns when the command has ended; its output goes line by line to the receiver, if any
        public void ExecuteRemoteCommand(string command, DeviceData device, IShellOutputReceiver receiver)
        {
            using (AdbSocket socket = Connect())
            {
                socket.SetDevice(device);
                socket.SendAdbRequest("shell:" + command);
                using (StreamReader reader = new StreamReader(socket.GetShellStream(), Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        receiver?.AddOutput(line);
                    }
                }
                receiver?.Flush();
            }
        }
    }
}
