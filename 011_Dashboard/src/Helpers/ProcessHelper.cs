using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Dashboard.Helpers
{
    class ProcessHelper
    {
        [DllImport("user32.dll")]
        static extern int SendMessage(int hWnd,        // handle to destination window  
        uint Msg,         // message  
        uint wParam,      // first message parameter  
        uint lParam       // second message parameter   
        );

        /// <summary>
        /// HWND_BROADCAST targets every top-level window. WM_WININICHANGE and WM_SETTINGCHANGE
        /// share the same message value.
        /// </summary>
        const int HWND_BROADCAST = 0xFFFF;
        const int WM_WININICHANGE = 0x001A;
        const int WM_SETTINGCHANGE = 0x001A;
        private const int INI_INTL = 1;

        public void resetDesktop()
        {
            LogHelper.log("ProcessHelper.resetDesktop: ", "Attempting to reset the desktop");
            // SendMessage waits until every top-level window has handled the message, so one
            // unresponsive window stalls this call.
            SendMessage(HWND_BROADCAST, WM_WININICHANGE, 0, INI_INTL);
        }

        public bool killProcess(string s)
        {
            bool ret = true;
            // Matches the exact process name, without the ".exe" extension.
            var processes = Process.GetProcessesByName(s);
            foreach (var process in processes)
            {
                LogHelper.log("ProcessHelper.killProcess: ", "Found " + s + ". Attempting to stop it.");
                try
                {
                    process.Kill();
                    // Waits with no timeout for each process to exit. A failure on one process
                    // sets false, but the others are still attempted.
                    process.WaitForExit();
                }
                catch (Exception exp)
                {
                    LogHelper.log("ProcessHelper.killProcess: ", "Exception stopping " + process.ProcessName + ". " + exp.Message);
                    LogHelper.log("ProcessHelper.killProcess: ", "Exception stacktrace: " + exp.StackTrace);
                    ret = false;
                }
            }
            return ret;
        }

        public string processRunning(string sin)
        {
            string ret = null;
            var proc = Process.GetProcessesByName(sin);
            foreach (var p in proc)
            {
                // Returns the given name if at least one process has it, otherwise null.
                ret = sin;
                break;
            }
            return ret;
        }

        public bool IsProcessRunning(string name)
        {
            //here we're going to get a list of all running processes on
            //the computer
            foreach (Process clsProcess in Process.GetProcesses())
            {
                //now we're going to see if any of the running processes
                //match the currently running processes by using the Contains Method,
                //this prevents us from incluing the .EXE for the process we're looking for.
                //. Be sure to not
                //add the .exe to the name you provide, i.e: NOTEPAD,
                //not NOTEPAD.EXE or false is always returned.
                if (clsProcess.ProcessName.Contains(name))
                {
                    //if the process is found to be running then we
                    //return a true
                    return true;
                }
            }
            //otherwise we return a false
            return false;
        }

        /// <summary>
        /// Runs a process silently and returns its exit code
        /// </summary>
        public static int RunSilentProcess(string processName, string args)
        {
            var ourPath = Path.GetDirectoryName(processName);
            using (Process process = new Process())
            {
                process.StartInfo.FileName = processName;
                process.StartInfo.Arguments = args;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.WorkingDirectory = ourPath;
                process.Start();
                // Output is drained before waiting so the child cannot block on a full pipe. The
                // text is discarded.
                process.StandardOutput.ReadToEnd();
                // No timeout: a child that never exits blocks the caller.
                process.WaitForExit(); // Waits here for the process to exit.
                int exitCode = process.ExitCode;
                return exitCode;
            }
        }

    }
}
