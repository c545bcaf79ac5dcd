/*
 * Runs a license installer from the product install directory with the runas verb, to create a
 * temporary license that expires 60 days from today. The install directory comes from the shared
 * parameter list. A client DLL's file version is read before the installer starts, and failures
 * from that point on are logged rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dashboard.Models;

namespace Dashboard.Helpers
{
    class IntegrationTempLicenseHelper
    {
        internal void CreateMelrevexTempLicense()
        {
            // First throws if no install-directory parameter exists, and this happens outside the
            // try, so that failure reaches the caller.
            string installDir = ParamComponents.Parameters.Where(c => c.Name == ParameterNames.RenvenorInstallDirectory).First().Value.Trim();
            var victorClientDir = installDir;
            // Both the folder and the file name follow the OS bitness: x64\InstallLicense64.exe on
            // 64-bit Windows, x86\InstallLicense32.exe otherwise.
            var arch = @"CrossFire\License\x" + (Environment.Is64BitOperatingSystem ? "64" : "86") + "\\InstallLicense" + (Environment.Is64BitOperatingSystem ? "64" : "32") + ".exe";
            var exePath = Path.Combine(installDir, arch);

            LogHelper.log("IntegrationTempLicenseHelper.CreateMelrevexTempLicense: ", "License path is " + exePath);

            string version;
            try
            {
                // If the DLL is missing, this throws and the installer is never started.
                version = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(victorClientDir, @"victorClient\ACVS.Enterprise.Client.Core.Misc.dll")).FileVersion;
                LogHelper.log("DashboardViewModel.CreateMelrevexTempLicense: ", version);

                Process p = new Process();

                string licenseDir = Path.Combine(installDir, "CrossFire");
                string licenseFile = Path.Combine(licenseDir, "License");

                string arguments = string.Format("\"{0}\" \"{1}\" 14.1 3.52 a b {3} VictorFull none Melrevex",
                                                  licenseFile, licenseDir, version, get60daysString());

                p.StartInfo.Verb = "runas";
                p.StartInfo.Arguments = arguments;
                LogHelper.log("IntegrationTempLicenseHelper.CreateMelrevexTempLicense: ", p.StartInfo.FileName);
                LogHelper.log("DashboardViewModel.CreateMelrevexTempLicense: ", p.StartInfo.Arguments);

                // The path is quoted so spaces in the install directory survive; WaitForExit then
                // blocks until the installer finishes, so its exit code can be logged.
                p.StartInfo.FileName = "\"" + exePath + "\"";
                p.Start();
                p.WaitForExit();

                LogHelper.log("IntegrationTempLicenseHelper.CreateMelrevexTempLicense: ", "InstallLicense returned " + p.ExitCode);
            }
            catch (Exception ex)
            {
                LogHelper.log("IntegrationTempLicenseHelper.CreateMelrevexTempLicense: ", "Exception... " + ex.Message);
            }
        }

        /// <summary>
        /// Local date 60 days ahead in dd-MMM-yyyy form; the month abbreviation follows the current
        /// culture.
        /// </summary>
        private string get60daysString()
        {
            DateTime now = DateTime.Now;
            return now.AddDays(60).ToString("dd-MMM-yyyy");
        }
    }
}
