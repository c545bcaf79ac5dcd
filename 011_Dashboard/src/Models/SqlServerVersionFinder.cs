using Microsoft.Win32;
using System;
using System.Linq;

namespace Dashboard.Models
{
    /// <summary>
    /// Finds the SQL Server Express version through the instance list and that instance's Setup
    /// key. Every failure path reports 0.0.0.0.
    /// </summary>
    public class SqlServerVersionFinder
    {
        public Version GetSqlServerExpressVersion()
        {
            // Jump to 64 or 32 bit
            RegistryView _view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            // On a 64-bit OS this opens the 64-bit view, so a 32-bit process still reads the
            // native instance list instead of the redirected copy.
            RegistryKey _instanceNames =
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, _view).OpenSubKey(
                    @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL",
                    false);

            if (_instanceNames != null)
            {
                // Any exception from the registry or from parsing is swallowed here and reported
                // as 0.0.0.0.
                try
                {
                    // Get all the sql instances by installed edition.
                    // example: InstanceName: SQLEXPRESS, Edition: SQLEXPRESS
                    var _caseUninsensativeInstanceNames = _instanceNames.GetValueNames().Select(c => c.ToUpper());

                    // Check to see SqlExpress Edition is one of the installed editions.
                    if (_caseUninsensativeInstanceNames.Contains("SQLEXPRESS"))
                    {
                        // Grab the instance name for the above edition.
                        // NOTE: We need to specifiy BOTH keywords becuase VS 
                        // and SQL mgmt studio are both installed as SQLEXPRESS
                        // but have a proceeding tag 
                        // e.g. MICROSOFT##SQLEXPRESS129
                        string _sqlExpressInstanceName =
                             _caseUninsensativeInstanceNames.First(c => c == "SQLEXPRESS");

                        // Now figure out what the version is
                        // Base: SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL
                        // Value: SQLEXPRESS


                        // Value: MSSQL10_50.SQLEXPRESS
                        string _sqlInstance =
                            Dashboard.Helpers.RegistryHelper
                                .GetRegString(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", _sqlExpressInstanceName);

                        // Base: SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL10_50.SQLEXPRESS\Setup
                        // Value: Version
                        // Value: 12.0.2000.8
                        // Key: HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\
                        string _sqlVersion =
                            Dashboard.Helpers.RegistryHelper.GetRegString(
                                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\" + _sqlInstance +
                                @"\Setup", "Version");

                        // Blank when the instance's Setup key has no Version value. The dashboard
                        // treats this the same as having no instance.
                        if (string.IsNullOrWhiteSpace(_sqlVersion))
                        {
                            Dashboard.Helpers.LogHelper.log("Sql Express Detector", "No sql version");
                            return new Version(0, 0, 0, 0);
                        }
                        else
                        {
                            Dashboard.Helpers.LogHelper.log("Sql Express Detector", "Sql Express Version Found : " + _sqlVersion);
                            // For example, 12.0.2000.8 parses to major 12, minor 0, build 2000,
                            // revision 8.
                            return VersionParser.Parse(_sqlVersion);
                        }

                    }
                    else
                    {
                        // Only an exact SQLEXPRESS value name passes. Other named instances on
                        // their own report 0.0.0.0.
                        return new Version(0, 0, 0, 0);
                    }
                }
                catch
                {
                    return new Version(0, 0, 0, 0);
                }
            }

            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }
}
