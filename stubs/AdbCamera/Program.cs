// Stand-in for the adb server with BW600 cameras attached, a device this machine lacks. It listens on
// 127.0.0.1:5037 (or the port that ANDROID_ADB_SERVER_PORT names, as adb does) and serves each folder of
// the cameras folder as one camera whose serial is the folder's name (see Camera.cs). Folders added or
// removed while it runs are cameras docked or undocked.
//   AdbCamera [camerasFolder]   runs the server (cameras folder: the argument, else $BW600_CAMERAS, else ./cameras)
//   AdbCamera start-server      starts the server in the background unless one already answers
//   AdbCamera kill-server       stops the server
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdbCamera
{
    public static class Program
    {
        private static readonly int Port = int.TryParse(Environment.GetEnvironmentVariable("ANDROID_ADB_SERVER_PORT"), out int port) ? port : 5037;

        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            if (command == "kill-server")
            {
                Answers("host:kill");
                return 0;
            }
            string folder = Path.GetFullPath(args.Length > 0 && command != "start-server" ? args[0] : Environment.GetEnvironmentVariable("BW600_CAMERAS") ?? "cameras");
            if (command != "start-server")
            {
                new CameraServer(folder).Run(Port);
                return 0;
            }
            if (Answers("host:version"))
            {
                return 0;
            }
            // The server runs on in the background, detached from this process's output
            ProcessStartInfo server = new ProcessStartInfo(Environment.ProcessPath) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            if (Path.GetFileNameWithoutExtension(Environment.ProcessPath) == "dotnet")
            {
                server.ArgumentList.Add(typeof(Program).Assembly.Location);
            }
            server.ArgumentList.Add(folder);
            Process.Start(server).Dispose();
            for (int i = 0; i < 100; i++)
            {
                if (Answers("host:version"))
                {
                    return 0;
                }
                Thread.Sleep(100);
            }
            return 1;
        }

        // Whether a server answers OKAY to the request
        private static bool Answers(string request)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, Port);
                    NetworkStream stream = client.GetStream();
                    stream.Write(Encoding.ASCII.GetBytes(request.Length.ToString("X4") + request));
                    byte[] status = new byte[4];
                    stream.ReadExactly(status);
                    return Encoding.ASCII.GetString(status) == "OKAY";
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException)
            {
                return false;
            }
        }
    }

    // The adb host protocol: a request is its length in four hex digits and its text; the answer is OKAY, or
    // FAIL and a message (hex length and text).
    internal class CameraServer
    {
        private readonly string _folder;
        private readonly Dictionary<string, int> _transportIds = new Dictionary<string, int>();

        public CameraServer(string folder)
        {
            _folder = folder;
        }

        public void Run(int port)
        {
            Directory.CreateDirectory(_folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Serving the cameras in " + _folder + " on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    string request = ReadRequest(stream);
                    if (request == "host:version")
                    {
                        Okay(stream, "0029");
                    }
                    else if (request == "host:devices-l")
                    {
                        Okay(stream, string.Concat(Cameras().Select(c => $"{c.Serial,-22} device product:bw600 model:{c.GetProp("ro.product.model")} device:{c.GetProp("ro.product.device")} transport_id:{TransportId(c.Serial)}\n")));
                    }
                    else if (request == "host:track-devices")
                    {
                        TrackDevices(client, stream);
                    }
                    else if (request == "host:kill")
                    {
                        stream.Write(Encoding.ASCII.GetBytes("OKAY"));
                        Environment.Exit(0);
                    }
                    else if (request.StartsWith("host:transport:"))
                    {
                        string serial = request.Substring("host:transport:".Length);
                        Camera camera = Cameras().FirstOrDefault(c => c.Serial == serial);
                        if (camera == null)
                        {
                            Fail(stream, "device '" + serial + "' not found");
                            return;
                        }
                        stream.Write(Encoding.ASCII.GetBytes("OKAY"));
                        string service = ReadRequest(stream);
                        if (service.StartsWith("shell:"))
                        {
                            stream.Write(Encoding.ASCII.GetBytes("OKAY"));
                            // The whole output is written at once after Shell returns, and the
                            // connection then closes; real adb streams shell output while the
                            // command is still running.
                            stream.Write(Encoding.UTF8.GetBytes(camera.Shell(service.Substring("shell:".Length))));
                        }
                        else if (service == "sync:")
                        {
                            stream.Write(Encoding.ASCII.GetBytes("OKAY"));
                            camera.Sync(stream);
                        }
                        else
                        {
                            Fail(stream, "unknown service " + service);
                        }
                    }
                    else
                    {
                        Fail(stream, "unknown host service " + request);
                    }
                }
                catch (Exception e)
                {
                    // An IOException: the client has gone
                    if (!(e is IOException))
                    {
                        Console.Error.WriteLine(e);
                    }
                }
            }
        }

        // Sends the list of serials again whenever it changes, until the client goes
        private void TrackDevices(TcpClient client, NetworkStream stream)
        {
            stream.Write(Encoding.ASCII.GetBytes("OKAY"));
            string sent = null;
            while (!(client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0))
            {
                string list = string.Concat(Cameras().Select(c => c.Serial + "\tdevice\n"));
                if (list != sent)
                {
                    WriteString(stream, list);
                    sent = list;
                }
                Thread.Sleep(200);
            }
        }

        private List<Camera> Cameras()
        {
            return Directory.GetDirectories(_folder).Order().Select(d => new Camera(d)).ToList();
        }

        private int TransportId(string serial)
        {
            lock (_transportIds)
            {
                if (!_transportIds.ContainsKey(serial))
                {
                    // A serial keeps the first transport id it gets for as long as this server
                    // runs, so a camera that is undocked and docked again shows the same id; real
                    // adb gives each new connection of a device a new, higher id.
                    _transportIds[serial] = _transportIds.Count + 1;
                }
                return _transportIds[serial];
            }
        }

        private static string ReadRequest(Stream stream)
        {
            byte[] length = new byte[4];
            stream.ReadExactly(length);
            byte[] request = new byte[Convert.ToInt32(Encoding.ASCII.GetString(length), 16)];
            stream.ReadExactly(request);
            return Encoding.UTF8.GetString(request);
        }

        private static void Okay(Stream stream, string text)
        {
            stream.Write(Encoding.ASCII.GetBytes("OKAY"));
            WriteString(stream, text);
        }

        private static void Fail(Stream stream, string message)
        {
            stream.Write(Encoding.ASCII.GetBytes("FAIL"));
            WriteString(stream, message);
        }

        private static void WriteString(Stream stream, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            stream.Write(Encoding.ASCII.GetBytes(data.Length.ToString("X4")));
            stream.Write(data);
        }
    }
}
