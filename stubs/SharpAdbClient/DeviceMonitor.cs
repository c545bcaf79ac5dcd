// Stand-in for SharpAdbClient's DeviceMonitor: follows "host:track-devices" and reports devices that appear
// (DeviceConnected) and disappear (DeviceDisconnected). Devices attached when it starts are reported as
// connected before Start returns.
using SharpAdbClient.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SharpAdbClient
{
    public class DeviceMonitor
    {
        private readonly IAdbSocket _socket;
        private readonly List<string> _serials = new List<string>();

        public DeviceMonitor(IAdbSocket socket)
        {
            _socket = socket;
        }

        public event EventHandler<DeviceDataEventArgs> DeviceConnected;
        public event EventHandler<DeviceDataEventArgs> DeviceDisconnected;

        public bool IsRunning { get; private set; }

        public void Start()
        {
            _socket.SendAdbRequest("host:track-devices");
            IsRunning = true;
            UpdateDevices(_socket.ReadString());
            new Thread(Monitor) { IsBackground = true }.Start();
        }

        private void Monitor()
        {
            try
            {
                while (true)
                {
                    UpdateDevices(_socket.ReadString());
                }
            }
            catch (Exception e) when (e is AdbException || e is IOException)
            {
                // The adb server has gone
                IsRunning = false;
                _socket.Dispose();
            }
        }

        // Each line of the list reads "<serial>\t<state>"
        private void UpdateDevices(string list)
        {
            List<string> serials = new List<string>();
            foreach (string line in list.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the serial is kept and the state after the tab is dropped, so a device
                // listed offline or unauthorized counts as connected and a change of state raises
                // nothing; SharpAdbClient parses the whole line into DeviceData and raises
                // DeviceChanged for such a change.
                serials.Add(line.Split('\t')[0]);
            }
            foreach (string serial in _serials.FindAll(s => !serials.Contains(s)))
            {
                DeviceDisconnected?.Invoke(this, new DeviceDataEventArgs(new DeviceData { Serial = serial }));
            }
            foreach (string serial in serials.FindAll(s => !_serials.Contains(s)))
            {
                DeviceConnected?.Invoke(this, new DeviceDataEventArgs(new DeviceData { Serial = serial }));
            }
            _serials.Clear();
            _serials.AddRange(serials);
        }
    }
}
