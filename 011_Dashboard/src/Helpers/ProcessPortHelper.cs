/*
 * Builds process-to-port mappings by running netstat with -a -n -o and parsing its text output.
 * Each TCP or UDP row yields a ProcessPort holding the owning process name, PID, a protocol tagged
 * v4 or v6, and the local port. Header and blank lines are skipped, and other rows are logged.
 * ProcessPortMap runs netstat again on every read, so each access starts a new process and returns
 * a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Dashboard.Helpers
{
    public static class ProcessPortHelper
    {
        public static List<ProcessPort> ProcessPortMap { get { return GetNetStatPorts(); } }

        private static List<ProcessPort> GetNetStatPorts()
        {
            List<ProcessPort> ProcessPorts = new List<ProcessPort>();

            try
            {
                using (Process connProcess = new Process())
                {
                    ProcessStartInfo StartInfo = new ProcessStartInfo();
                    StartInfo.FileName = "netstat.exe";
                    StartInfo.Arguments = "-a -n -o";
                    StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    StartInfo.CreateNoWindow = true;
                    StartInfo.UseShellExecute = false;
                    StartInfo.RedirectStandardInput = true;
                    StartInfo.RedirectStandardOutput = true;
                    StartInfo.RedirectStandardError = true;

                    connProcess.StartInfo = StartInfo;
                    connProcess.Start();

                    StreamReader stdOutput = connProcess.StandardOutput;
                    StreamReader stdError = connProcess.StandardError;

                    // Standard output and error text are joined so that both are parsed. A
                    // non-zero exit code is logged, but parsing still goes ahead.
                    string netstatContent = stdOutput.ReadToEnd() + stdError.ReadToEnd();
                    connProcess.WaitForExit();
                    int exitCode = connProcess.ExitCode;

                    if (exitCode.ToString() != "0")
                    {
                        LogHelper.log("ProcessPortHelper:", "NetStat command failed. This may require elevated permissions.");
                    }

                    string[] netstatRows = Regex.Split(netstatContent, "\r\n");

                    foreach (string netstatRow in netstatRows)
                    {
                        string[] tokens = Regex.Split(netstatRow, @"\s+");
                        if (tokens.Length > 4)
                        {
                            if (tokens[1].Equals("UDP") || tokens[1].Equals("TCP"))
                            {
                                string localAddress = Regex.Replace(tokens[2], @"\[(.*?)\]", "1.1.1.1");

                                try
                                {
                                    ProcessPorts.Add(new ProcessPort(
                                            name: tokens[1] == "UDP" ? GetProcessName(Convert.ToInt32(tokens[4])) : GetProcessName(Convert.ToInt32(tokens[5])),
                                            pid: tokens[1] == "UDP" ? Convert.ToInt32(tokens[4]) : Convert.ToInt32(tokens[5]),
                                            protocol: localAddress.Contains("1.1.1.1") ? String.Format("{0}v6", tokens[1]) : String.Format("{0}v4", tokens[1]),
                                            port: Convert.ToInt32(localAddress.Split(':')[1])
                                            ));
                                }
                                catch
                                {
                                    // A row that fails to convert is logged and skipped; the
                                    // remaining rows are still parsed.
                                    LogHelper.log("ProcessPortHelper:", String.Format("Could not convert NetStat row {0} to a Process to Port mapping.", netstatRow));
                                }
                                // TCP and UDP rows, including ones that failed to convert, skip
                                // the unrecognized-row logging below.
                                continue;
                            }
                        }

                        if (!netstatRow.Trim().StartsWith("Proto") && !netstatRow.Trim().StartsWith("Active") && !String.IsNullOrWhiteSpace(netstatRow))
                        {
                            LogHelper.log("ProcessPortHelper:", String.Format("Unrecognized NetStat row {0} to a Process to Port mapping.", netstatRow));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After an outer failure, the list built so far is returned, and it may be empty.
                Console.WriteLine(ex.Message);
            }

            return ProcessPorts;
        }

        private static string GetProcessName(int ProcessId)
        {
            // Stays UNKNOWN when the lookup throws, for example if the process has exited since
            // netstat ran.
            string procName = "UNKNOWN";
            try
            {
                procName = Process.GetProcessById(ProcessId).ProcessName;
            }
            catch
            {
            }
            return procName;
        }
    }
}
