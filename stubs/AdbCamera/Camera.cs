// Stand-in for one BW600 camera behind adb: a folder on disk that is the camera's root ("/storage/sdcard/x"
// is "<folder>/storage/sdcard/x"). Shell commands run in the folder through sh, with the camera's paths
// mapped into it; the device tools that the camera answers itself (getprop, setprop, dumpsys, am, pm, date,
// reboot) are computed from the folder's state files:
//   .props    system properties, "key=value" lines (setprop writes them; ro.serialno is the folder's name,
//             and a docked, booted BW600 is the default: sys.boot_completed=1, init.svc.bootanim=stopped)
//   .battery  battery level in percent (100 when missing); the camera is on AC power while docked
//   .focus    the activity in front (am start writes it; am force-stop and reboot clear it)
//   .clock    seconds that the camera's clock is ahead of this machine's (date sets it)
//   data/app/<package>/base.apk   installed packages (pm install; versions read with aapt)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace AdbCamera
{
    internal class Camera
    {
        private static readonly Regex DevicePath = new Regex(@"(?<=^|[\s'""=>(])/(?=(storage|sdcard|data|system|mnt|cache)(/|\s|'|""|$))");
        private static readonly Regex Badging = new Regex(@"package: name='(.*?)' versionCode='(\d*)' versionName='(.*?)'");
        private static readonly string[] DeviceTools = { "getprop", "setprop", "dumpsys", "am", "pm", "date", "reboot" };
        private readonly string _folder;

        public Camera(string folder)
        {
            _folder = folder;
            Serial = Path.GetFileName(folder);
        }

        public string Serial { get; }

        private string Map(string devicePath)
        {
            return _folder + "/" + devicePath.TrimStart('/');
        }

        private string ReadState(string name)
        {
            return File.Exists(Map(name)) ? File.ReadAllText(Map(name)).Trim() : null;
        }

        public string GetProp(string key)
        {
            string line = (ReadState(".props") ?? "").Split('\n').FirstOrDefault(l => l.StartsWith(key + "="));
            if (line != null)
            {
                return line.Substring(key.Length + 1).Trim();
            }
            switch (key)
            {
                case "ro.serialno": return Serial;
                case "ro.product.model":
                case "ro.product.device": return "BW600";
                case "sys.boot_completed": return "1";
                case "init.svc.bootanim": return "stopped";
                default: return "";
            }
        }

        private void SetProp(string key, string value)
        {
            IEnumerable<string> lines = (ReadState(".props") ?? "").Split('\n').Where(l => l.Length > 0 && !l.StartsWith(key + "="));
            File.WriteAllLines(Map(".props"), lines.Append(key + "=" + value));
        }

        // Output (stdout and stderr) of the command; a device tool at the head of a pipeline feeds the rest
        public string Shell(string command)
        {
            string[] words = Words(command);
            if (words.Length == 0 || !DeviceTools.Contains(words[0]))
            {
                return RunShell(command, null);
            }
            int pipe = command.IndexOf('|');
            string output = DeviceTool(Words(pipe < 0 ? command : command.Substring(0, pipe)));
            return pipe < 0 ? output : RunShell(command.Substring(pipe + 1), output);
        }

        private string RunShell(string command, string input)
        {
            ProcessStartInfo info = new ProcessStartInfo("sh") { WorkingDirectory = _folder, RedirectStandardInput = true, RedirectStandardOutput = true };
            info.ArgumentList.Add("-c");
            info.ArgumentList.Add("exec 2>&1\n" + DevicePath.Replace(command, m => _folder + "/"));
            using (Process sh = Process.Start(info))
            {
                sh.StandardInput.Write(input ?? "");
                sh.StandardInput.Close();
                string output = sh.StandardOutput.ReadToEnd();
                sh.WaitForExit();
                return output.Replace(_folder + "/", "/");
            }
        }

        // Splits a command into words as sh does for quotes and backslashes (no expansions)
        private static string[] Words(string command)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            for (int i = 0; i < command.Length; i++)
            {
                char c = command[i];
                if (char.IsWhiteSpace(c))
                {
                    if (word != null) { words.Add(word.ToString()); word = null; }
                    continue;
                }
                word ??= new StringBuilder();
                if (c == '\'')
                {
                    int end = command.IndexOf('\'', i + 1);
                    end = end < 0 ? command.Length : end;
                    word.Append(command, i + 1, end - i - 1);
                    i = end;
                }
                else if (c == '\\' && i + 1 < command.Length)
                {
                    word.Append(command[++i]);
                }
                else if (c != '"')
                {
                    word.Append(c);
                }
            }
            if (word != null) { words.Add(word.ToString()); }
            return words.ToArray();
        }

        private string DeviceTool(string[] words)
        {
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "getprop":
                    // With no name this stub prints an empty line, where Android's getprop lists
                    // every property.
                    return GetProp(argument) + "\n";
                case "setprop":
                    SetProp(argument, words.Length > 2 ? words[2] : "");
                    return "";
                case "dumpsys":
                    return Dumpsys(argument, words.Length > 2 ? words[2] : "");
                case "am":
                    return ActivityManager(argument, words);
                case "pm":
                    // Only pm install is answered; other pm commands such as list get this line,
                    // whereas Android's pm carries them out.
                    return argument == "install" ? Install(words) : "Unknown command: " + argument + "\n";
                case "date":
                    return Date(words);
                default:
                    // reboot: the camera comes back with no activity in front
                    File.Delete(Map(".focus"));
                    // The camera stays reachable and the call returns at once, unlike Android,
                    // where reboot drops the device from adb until it has booted again.
                    return "";
            }
        }

        private string Dumpsys(string service, string argument)
        {
            if (service == "battery")
            {
                int level = int.Parse(ReadState(".battery") ?? "100");
                return "Current Battery Service state:\n  AC powered: true\n  USB powered: false\n  Wireless powered: false\n"
                    + $"  status: {(level == 100 ? 5 : 2)}\n  health: 2\n  present: true\n  level: {level}\n  scale: 100\n";
            }
            if (service == "window")
            {
                string focus = ReadState(".focus");
                return "  mCurrentFocus=" + (focus == null ? "null" : "Window{1 u0 " + focus + "}") + "\n"
                    + "  mFocusedApp=" + (focus == null ? "null" : "ActivityRecord{2 u0 " + focus + " t1}") + "\n";
            }
            if (service == "package")
            {
                Match package = PackageInfo(Map("/data/app/" + argument + "/base.apk"));
                return package.Success ? $"Packages:\n  Package [{argument}]:\n    versionCode={package.Groups[2]}\n    versionName={package.Groups[3]}\n" : "";
            }
            return "Can't find service: " + service + "\n";
        }

        // The package name, versionCode and versionName that aapt reads from an APK
        private static Match PackageInfo(string apkFile)
        {
            if (!File.Exists(apkFile))
            {
                return Match.Empty;
            }
            ProcessStartInfo info = new ProcessStartInfo("aapt") { RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add("dump");
            info.ArgumentList.Add("badging");
            info.ArgumentList.Add(apkFile);
            using (Process aapt = Process.Start(info))
            {
                aapt.StandardError.ReadToEndAsync();
                return Badging.Match(aapt.StandardOutput.ReadToEnd());
            }
        }

        private string ActivityManager(string command, string[] words)
        {
            if (command == "start")
            {
                string component = words[Array.IndexOf(words, "-n") + 1];
                string package = component.Split('/')[0];
                string intent = "Starting: Intent { cmp=" + component + " }\n";
                // Only the package folder is checked, so any class of an installed package counts
                // as existing, where Android reports a class that the package lacks.
                if (!Directory.Exists(Map("/data/app/" + package)))
                {
                    return intent + "Error type 3\nError: Activity class {" + component + "} does not exist.\n";
                }
                // The component as the window manager shows it: "package/.Class" for a class in the package
                string activity = component.Substring(package.Length + 1);
                activity = activity.StartsWith(package + ".") ? activity.Substring(package.Length) : activity;
                File.WriteAllText(Map(".focus"), package + "/" + activity);
                return intent;
            }
            if (command == "force-stop")
            {
                if ((ReadState(".focus") ?? "").StartsWith(words[2] + "/"))
                {
                    File.Delete(Map(".focus"));
                }
                return "";
            }
            if (command == "broadcast")
            {
                // Nothing is sent to any receiver, and result=0 is fixed.
                return "Broadcasting: Intent { act=" + words[Array.IndexOf(words, "-a") + 1] + " flg=0x400000 }\nBroadcast completed: result=0\n";
            }
            return "Unknown command: " + command + "\n";
        }

        // pm install [-r] [-d] <apk on the camera>
        private string Install(string[] words)
        {
            Match package = PackageInfo(Map(words[words.Length - 1]));
            if (!package.Success)
            {
                return "Failure [INSTALL_PARSE_FAILED_NOT_APK]\n";
            }
            string installedFile = Map("/data/app/" + package.Groups[1].Value + "/base.apk");
            Match installed = PackageInfo(installedFile);
            if (installed.Success && !words.Contains("-r"))
            {
                return "Failure [INSTALL_FAILED_ALREADY_EXISTS]\n";
            }
            if (installed.Success && long.Parse(package.Groups[2].Value) < long.Parse(installed.Groups[2].Value) && !words.Contains("-d"))
            {
                return "Failure [INSTALL_FAILED_VERSION_DOWNGRADE]\n";
            }
            Directory.CreateDirectory(Path.GetDirectoryName(installedFile));
            File.Copy(Map(words[words.Length - 1]), installedFile, true);
            // Updating a package stops it
            if ((ReadState(".focus") ?? "").StartsWith(package.Groups[1].Value + "/"))
            {
                File.Delete(Map(".focus"));
            }
            return "Success\n";
        }

        // date [-u] [MMddHHmm[[CC]YY][.ss]] sets (with a time) and prints the camera's clock, in UTC with -u,
        // else in the camera's time zone (persist.sys.timezone)
        private string Date(string[] words)
        {
            bool utc = words.Contains("-u");
            TimeZoneInfo zone = TimeZoneInfo.Utc;
            if (!utc && GetProp("persist.sys.timezone").Length > 0)
            {
                zone = TimeZoneInfo.FindSystemTimeZoneById(GetProp("persist.sys.timezone"));
            }
            Match time = words.Select(w => Regex.Match(w, @"^(\d{8})(\d{2}|\d{4})?(\.\d{2})?$")).FirstOrDefault(m => m.Success);
            if (time != null)
            {
                DateTime now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone);
                string year = time.Groups[2].Value.Length == 0 ? now.ToString("yyyy") : time.Groups[2].Value.Length == 2 ? "20" + time.Groups[2].Value : time.Groups[2].Value;
                DateTime set = DateTime.ParseExact(year + time.Groups[1].Value + (time.Groups[3].Value.Length == 0 ? ".00" : time.Groups[3].Value), "yyyyMMddHHmm.ss", null);
                File.WriteAllText(Map(".clock"), ((long)(TimeZoneInfo.ConvertTimeToUtc(set, zone) - DateTime.UtcNow).TotalSeconds).ToString());
            }
            DateTime clock = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow.AddSeconds(long.Parse(ReadState(".clock") ?? "0")), zone);
            return clock.ToString("ddd MMM d HH:mm:ss ") + (utc ? "UTC" : zone.Id) + clock.ToString(" yyyy") + "\n";
        }

        // The sync service: requests are a four-letter id, a little-endian length and a path
        public void Sync(Stream stream)
        {
            byte[] header = new byte[8];
            while (true)
            {
                stream.ReadExactly(header);
                string id = Encoding.ASCII.GetString(header, 0, 4);
                byte[] request = new byte[BitConverter.ToInt32(header, 4)];
                stream.ReadExactly(request);
                string path = Encoding.UTF8.GetString(request);
                if (id == "STAT")
                {
                    FileSystemInfo info = Info(Map(path));
                    Reply(stream, "STAT", Mode(info), Size(info), Time(info));
                }
                else if (id == "LIST")
                {
                    if (Directory.Exists(Map(path)))
                    {
                        foreach (FileSystemInfo entry in new DirectoryInfo(Map(path)).EnumerateFileSystemInfos())
                        {
                            byte[] name = Encoding.UTF8.GetBytes(entry.Name);
                            Reply(stream, "DENT", Mode(entry), Size(entry), Time(entry), name.Length);
                            stream.Write(name);
                        }
                    }
                    Reply(stream, "DONE", 0, 0, 0, 0);
                }
                else if (id == "RECV")
                {
                    Receive(stream, Map(path));
                }
                else if (id == "SEND")
                {
                    // The file mode after the last comma is dropped, so the file keeps its default
                    // permissions, while adbd applies the mode that was sent.
                    Send(stream, Map(path.Substring(0, path.LastIndexOf(','))));
                }
                else
                {
                    return;
                }
            }
        }

        private static void Receive(Stream stream, string file)
        {
            if (!File.Exists(file))
            {
                Fail(stream, Directory.Exists(file) ? "read failed: Is a directory" : "open failed: No such file or directory");
                return;
            }
            byte[] buffer = new byte[64 * 1024];
            using (FileStream input = File.OpenRead(file))
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    Reply(stream, "DATA", read);
                    stream.Write(buffer, 0, read);
                }
            }
            Reply(stream, "DONE", 0);
        }

        // DATA chunks until DONE, whose length field is the modification time; folders on the way are made
        private static void Send(Stream stream, string file)
        {
            FileStream output = null;
            string error = null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                output = File.Create(file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                error = e.Message;
            }
            byte[] header = new byte[8];
            using (output)
            {
                while (true)
                {
                    stream.ReadExactly(header);
                    int length = BitConverter.ToInt32(header, 4);
                    if (Encoding.ASCII.GetString(header, 0, 4) == "DONE")
                    {
                        break;
                    }
                    byte[] data = new byte[length];
                    stream.ReadExactly(data);
                    output?.Write(data);
                }
            }
            if (error != null)
            {
                Fail(stream, error);
                return;
            }
            File.SetLastWriteTimeUtc(file, DateTimeOffset.FromUnixTimeSeconds(BitConverter.ToInt32(header, 4)).UtcDateTime);
            Reply(stream, "OKAY", 0);
        }

        private static FileSystemInfo Info(string path)
        {
            return Directory.Exists(path) ? new DirectoryInfo(path) : new FileInfo(path);
        }

        // The Unix mode: file type bits (directory 0x4000, regular file 0x8000) and permissions; 0 if missing
        private static int Mode(FileSystemInfo info)
        {
            return info.Exists ? (info is DirectoryInfo ? 0x4000 : 0x8000) | (int)info.UnixFileMode : 0;
        }

        private static int Size(FileSystemInfo info)
        {
            return info is FileInfo file && file.Exists ? (int)file.Length : 0;
        }

        private static int Time(FileSystemInfo info)
        {
            return info.Exists ? (int)new DateTimeOffset(info.LastWriteTimeUtc).ToUnixTimeSeconds() : 0;
        }

        private static void Reply(Stream stream, string id, params int[] fields)
        {
            stream.Write(Encoding.ASCII.GetBytes(id));
            foreach (int field in fields)
            {
                stream.Write(BitConverter.GetBytes(field));
            }
        }

        private static void Fail(Stream stream, string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            Reply(stream, "FAIL", data.Length);
            stream.Write(data);
        }
    }
}
