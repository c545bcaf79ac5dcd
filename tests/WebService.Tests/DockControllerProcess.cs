/*
 * Runs WebService.dll under dotnet as a child process with a private folder tree for media,
 * cameras, a watch folder, quarantine and a USB device list. Locations are passed in environment
 * variables and options as command-line configuration switches. The constructor creates the
 * folders and picks the ports, so Client works as soon as StartAsync has started the program.
 * StartAsync polls until the program answers. Dispose kills the process tree, tells the adb server
 * on AdbPort to stop and deletes the folder tree. Standard output and standard error lines are
 * collected under a lock into Output for failure messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace WebService.Tests
{
    /// <summary>
    /// The dock controller program started as it is started by hand (dotnet WebService.dll), on free
    /// 127.0.0.1 ports, with its media location, camera folders, watch folder and USB bus under a
    /// folder of its own.
    /// </summary>
    public sealed class DockControllerProcess : IDisposable
    {
        public const string Password = "secret";
        /// <summary>
        /// Lowercase hex MD5 of "admin:Dock Controller:secret", in the user:realm:password form
        /// that HTTP Digest authentication hashes. It is passed as HttpChecksum even though
        /// authentication is turned off by default.
        /// </summary>
        public static readonly string Checksum = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes($"admin:Dock Controller:{Password}"))).ToLowerInvariant();

        private readonly StringBuilder _output = new StringBuilder();
        /// <summary>
        /// Set by StartAsync. ExitCode reads it directly, while Dispose checks it for null.
        /// </summary>
        private Process _process;

        public DockControllerProcess()
        {
            // The GUID in "N" format (32 hex digits, no hyphens) gives each instance its own tree
            // under the temp folder.
            Root = Path.Combine(Path.GetTempPath(), "WebService.Tests", Guid.NewGuid().ToString("N"));
            // Only media, cameras and watch are created. The quarantine folder and the USB device
            // file are only given to the program as paths.
            foreach (var folder in new[] { Media, Cameras, Watch })
                Directory.CreateDirectory(folder);
            Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{HttpPort}/") };
        }

        public string Root { get; }
        public string Media => Path.Combine(Root, "media");
        public string Cameras => Path.Combine(Root, "cameras");
        public string Watch => Path.Combine(Root, "watch");
        public string Quarantine => Path.Combine(Root, "quarantine");
        public string UsbDevices => Path.Combine(Root, "usb-devices.txt");
        public int HttpPort { get; } = FreePort();
        public int AdbPort { get; } = FreePort();
        public HttpClient Client { get; }
        public int? ExitCode => _process.HasExited ? _process.ExitCode : null;

        public string Output
        {
            // The output events arrive on other threads, so reads and appends take the same lock.
            get { lock (_output) return _output.ToString(); }
        }

        /// <summary>
        /// Starts the program (plain HTTP, no authentication and short intervals unless the
        /// arguments say otherwise) and waits until it answers; false when it ended instead.
        /// </summary>
        public async Task<bool> StartAsync(params string[] args)
        {
            // Runs from the test output folder, where WebService.dll is expected to sit next to
            // the test assembly.
            var info = new ProcessStartInfo("dotnet") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "WebService.dll"));
            // HTTPS gets a free port of its own so that it cannot clash with another program.
            // Update, detect and cancellation intervals are cut to 0.5 s and 0.2 s so that
            // offloads happen within a test's polling time.
            var defaults = new List<string>
            {
                $"--HttpServer:Endpoints:Http:Port={HttpPort}", $"--HttpServer:Endpoints:Https:Port={FreePort()}",
                "--WebServiceOptions:HttpAuthMode=None", $"--WebServiceOptions:HttpChecksum={Checksum}",
                $"--OffloadServiceOptions:FileWatchFolder={Watch}", $"--OffloadServiceOptions:QuarantineLocation={Quarantine}",
                "--OffloadServiceOptions:UpdateInterval=00:00:00.5", "--OffloadServiceOptions:CancellationCheckInterval=00:00:00.2",
                "--OffloadServiceOptions:DetectInterval=00:00:00.5"
            };
            foreach (var arg in defaults)
                info.ArgumentList.Add(arg);
            // Caller arguments come after the defaults. The command-line configuration provider
            // keeps the last value given for a key, so a caller can override any default.
            foreach (var arg in args)
                info.ArgumentList.Add(arg);
            info.Environment["DOCK_CONTROLLER_MEDIA_LOCATION"] = Media;
            info.Environment["BW600_CAMERAS"] = Cameras;
            info.Environment["ANDROID_ADB_SERVER_PORT"] = AdbPort.ToString();
            info.Environment["ANDROID_ACCESSORY_DEVICES"] = UsbDevices;

            _process = new Process { StartInfo = info };
            // At the end of a stream Data is null, which appends an empty line.
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.Start();
            // Asynchronous reading can only begin after Start.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            // Up to 300 tries 100 ms apart, about 30 s plus request time, ending early if the
            // program exits. Any HTTP response counts as started, even an error status. Only a
            // failed connection (HttpRequestException) is retried.
            for (var i = 0; i < 300 && !_process.HasExited; i++)
            {
                try
                {
                    await Client.GetAsync("api/dock_controller/v1/encoders");
                    return true;
                }
                catch (HttpRequestException)
                {
                    await Task.Delay(100);
                }
            }

            return false;
        }

        /// <summary>
        /// Polls until the condition holds (30 s at most) and tells whether it did.
        /// </summary>
        public static async Task<bool> WaitUntilAsync(Func<Task<bool>> condition)
        {
            // 300 checks with 100 ms between them, about 30 s plus the time the condition itself
            // takes.
            for (var i = 0; i < 300; i++)
            {
                if (await condition())
                    return true;
                await Task.Delay(100);
            }
            return false;
        }

        /// <summary>A free port below the range that outgoing connections take theirs from, so that none takes it before the server.</summary>
        public static int FreePort()
        {
            while (true)
            {
                // Random.Next excludes the upper bound, so ports come from 20000–31999. A port
                // that is in use throws SocketException and another is tried.
                var listener = new TcpListener(IPAddress.Loopback, Random.Shared.Next(20000, 32000));
                try
                {
                    listener.Start();
                    return ((IPEndPoint)listener.LocalEndpoint).Port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    // The listener is stopped in every case, so the port is free again when it is
                    // returned.
                    listener.Stop();
                }
            }
        }

        public void Dispose()
        {
            if (_process != null && !_process.HasExited)
            {
                // Kill(true) ends the whole process tree, and the wait makes sure it is gone
                // before its folder is deleted.
                _process.Kill(true);
                _process.WaitForExit();
            }

            // The camera stand-in, started by the program as its adb server, runs on until told to stop
            try
            {
                using var client = new TcpClient("127.0.0.1", AdbPort);
                // An adb host request is a four-hex-digit length followed by the command;
                // "host:kill" has 9 characters, hence "0009". SocketException is ignored for when
                // nothing listens on AdbPort.
                client.GetStream().Write(Encoding.ASCII.GetBytes("0009host:kill"));
            }
            catch (SocketException)
            {
            }

            Client.Dispose();
            try
            {
                // IOException is ignored so that files still in use do not fail cleanup.
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
