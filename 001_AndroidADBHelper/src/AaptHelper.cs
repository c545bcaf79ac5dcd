using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace AndroidADBHelper
{
    public static class AaptHelper
    {
        /// <summary>
        /// Resolved against the application's base directory, not the working directory, so
        /// aapt.exe must ship in a BuildTools folder next to the binaries. Elsewhere than Windows,
        /// the system's aapt on the PATH.
        /// </summary>
        private readonly static string _aaptExeLocation = OperatingSystem.IsWindows() ? Path.Combine(AppContext.BaseDirectory, "BuildTools", "aapt.exe") : "aapt";

        public static async Task<ProcessResponse> CallAaptAsync(
            string arguments)
        {
            Process p = Process.Start(new ProcessStartInfo
            {
                FileName = _aaptExeLocation,
                Arguments = arguments,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });

            StringBuilder outputBuilder = new StringBuilder();
            p.OutputDataReceived += (o, e) => outputBuilder.AppendLine(e.Data);

            StringBuilder errorBuilder = new StringBuilder();
            p.ErrorDataReceived += (o, e) => errorBuilder.AppendLine(e.Data);

            // Both streams are drained asynchronously; reading only one could stall the process
            // once the other pipe's buffer fills.
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();

            // A null Data event ends each stream and adds an empty line, so the captured text
            // carries a trailing line break.
            await p.WaitForExitAsync();

            return new ProcessResponse
            {
                ExitCode = p.ExitCode,
                StandardOutput = outputBuilder.ToString(),
                StandardError = errorBuilder.ToString()
            };
        }
    }
}
