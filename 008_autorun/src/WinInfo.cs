/*
 * Gathers facts about the machine so the launcher can test its prerequisites: OS data from WMI and
 * installed .NET Framework versions from the NDP registry key. WinInfo builds its OS first and
 * then reads the registry, because each DotNetVer needs the OS version to work out its
 * ShortVersion. The IsDotNetVersionInstalled overloads then scan that list, matching either the
 * short version alone or the full version together with the Install flag, type and service pack.
 * The data is a snapshot taken at construction.
 */
using System;
using System.Security;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management;
using System.Windows.Forms;

namespace autorun
{
    /// <summary>
    /// Filled once in the constructor from the first Win32_OperatingSystem result.
    /// </summary>
    class OS
    {
        public Version Ver
        {
            get;
            set;
        }
        public string Name
        {
            get;
            private set;
        }
        public string Lang
        {
            get;
            private set;
        }
        public string SP
        {
            get;
            private set;
        }
        public string Culture
        {
            get;
            private set;
        }
        public string CultureLong
        {
            get;
            private set;
        }
        
        public OS()
        {
            getOSDetails();
        }

        private void getOSDetails()
        {
            ManagementObjectSearcher mo = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

            // The loop breaks after the first object. If the query returns none, every property
            // stays null.
            foreach (ManagementObject os in mo.Get())
            {
                Name = os["Caption"].ToString();
                Lang = os["OSLanguage"].ToString();
                SP = os["ServicePackMajorVersion"].ToString();
                // Example: a WMI Version of "10.0.19045" becomes Version 10.0.19045, which Program
                // compares with 6.1.7601.
                this.Ver = new Version(os["Version"].ToString());
                // Both culture values come from the current thread culture, not from OSLanguage.
                // Example: "de-DE" gives Culture "de".
                CultureLong = System.Globalization.CultureInfo.CurrentCulture.Name;
                Culture = CultureLong.Substring(0, 2);
                break;
            }
        }
    }

    /// <summary>
    /// Holds one registry entry. SP, Installed and Release keep the raw strings read from the key.
    /// </summary>
    class DotNetVer
    {
        public Version Ver
        {
            get;
            set;
        }
        public string Installed
        {
            get;
            set;
        }
        public string SP
        {
            get;
            set;
        }
        public string Type
        {
            get;
            set;
        }
        public string Release
        {
            get;
            set;
        }
        public string ShortVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Release thresholds. SetShortVersion uses only v48_Win10 and v48.
        /// </summary>
        private enum DotNetReleaseNumbers{
            v48_Win10 = 528040,
            v48 = 528049,
            v461_Win10 = 394254,
            v461 = 394271,
            v452 = 379893,
            v451_Win81 = 379893,
            v451_WinVista = 379893
        }

        public DotNetVer()
        {
            
        }

        /// <summary>
        /// When Release is empty, ShortVersion is the first three characters of Ver, so 3.5.30729
        /// gives "3.5". When Release is set, ShortVersion is "4.8" at or above the threshold and
        /// "0.0.0" otherwise.
        /// </summary>
        public void SetShortVersion(Version osVer)
        {
            if (Release == "")
            {
                ShortVersion = Ver.ToString().Substring(0, 3);
                return;
            }
            int intRel = 0;
            // An unparsable Release leaves intRel at 0, which gives "0.0.0".
            int.TryParse(Release, out intRel);

            // The threshold depends on the OS major version. Example: Release 528372 on OS 10 is
            // at least 528040, so the result is "4.8".
            if (osVer.Major >= 10)
            {
                ShortVersion = (intRel >= (int)DotNetReleaseNumbers.v48_Win10) ? "4.8" :
                     "0.0.0";
            }
            else
            {
                ShortVersion =
                (intRel >= (int)DotNetReleaseNumbers.v48) ? "4.8" :
                 "0.0.0";
            }
        }
    }

    /// <summary>
    /// Program creates a new instance to see changes, because the lists are never refreshed.
    /// </summary>
    class WinInfo
    {
        List<DotNetVer> DotNetVersions;
        OS cOS;
        
        public WinInfo()
        {
            DotNetVersions = new List<DotNetVer>();
            cOS = new OS();
            GetDotNetVerFromReg();
            
        }
        public OS GetOS()
        {
            return cOS;
        }
        public List<DotNetVer> GetDotNetVersions()
        {
            return DotNetVersions;
        }
        /// <summary>
        /// A ShortVersion match alone is enough and ignores Install. A full-version match also
        /// needs Install "1". Example: "4.8" matches any entry whose ShortVersion is "4.8".
        /// </summary>
        public bool IsDotNetVersionInstalled(string Ver)
        {
            bool found = false;
            foreach (DotNetVer item in DotNetVersions)
            {
                if (item.ShortVersion.Equals(Ver) || (item.Ver.ToString().Equals(Ver) && item.Installed == "1"))
                {
                    found = true;
                    break;
                }

            }
            return found;
        }

        /// <summary>
        /// dntype is checked only on the full-version branch, so a ShortVersion match ignores the
        /// type.
        /// </summary>
        public bool IsDotNetVersionInstalled(string Ver, string dntype)
        {
            bool found = false;
            foreach (DotNetVer item in DotNetVersions)
            {
                if (item.ShortVersion.Equals(Ver) || (item.Ver.ToString().Equals(Ver) && item.Installed.Equals("1") && item.Type == dntype))
                {
                    found = true;
                    break;
                }

            }
            return found;
        }

        /// <summary>
        /// Both match forms here require Install "1" and an SP equal to the given number as text.
        /// </summary>
        public bool IsDotNetVersionInstalled(string Ver, int servicepack)
        {
            bool found = false;
            foreach (DotNetVer item in DotNetVersions)
            {
                if (item.ShortVersion == Ver || item.Ver.ToString() == Ver)
                {
                    if (item.Installed == "1" && item.SP == servicepack.ToString())
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Both match forms need Install "1", the given type and the given service pack.
        /// </summary>
        public bool IsDotNetVersionInstalled(string Ver, string dntype, int servicepack)
        {
            bool found = false;
            foreach (DotNetVer item in DotNetVersions)
            {
                if (item.ShortVersion == Ver || item.Ver.ToString() == Ver)
                {
                    if (item.Installed == "1" && item.Type == dntype && item.SP == servicepack.ToString())
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Only NDP subkeys whose names start with "v" are read. For any other subkey, version
        /// stays "" and nothing is added.
        /// </summary>
        void GetDotNetVerFromReg()
        {
            string registryKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(registryKey);
            string[] regSubkeys = rk.GetSubKeyNames();
            string version = "";

            foreach (string subkey in regSubkeys)
            {
                bool verfound = false;
                DotNetVer dnet = new DotNetVer();
                version = "";
                if (subkey.StartsWith("v"))
                {
                    RegistryKey sub = rk.OpenSubKey(subkey);
                    version = (string)sub.GetValue("Version", "");
                    dnet.SP = sub.GetValue("SP", "").ToString();
                    dnet.Installed = sub.GetValue("Install", "").ToString();
                    dnet.Release = sub.GetValue("Release", "").ToString();

                    // Without its own Version, the key's child keys are read instead. Each child
                    // with a Version gets its own entry, with Type set to the
                    // child's name.
                    if (version == "")
                    {
                        string[] subsValues = sub.GetSubKeyNames();
                        foreach (string v in subsValues)
                        {
                            verfound = false;
                            RegistryKey verkey = sub.OpenSubKey(v);
                            version = (string)verkey.GetValue("Version", "");

                            if (version != "" && !verfound)
                            {
                                dnet = new DotNetVer();
                                dnet.Ver = new Version(version);
                                dnet.Type = v;
                                dnet.SP = verkey.GetValue("SP", "").ToString();
                                dnet.Installed = verkey.GetValue("Install", "").ToString();
                                dnet.Release = verkey.GetValue("Release", "").ToString();
                                dnet.SetShortVersion(cOS.Ver);
                                DotNetVersions.Add(dnet);
                                verfound = true;
                            }
                        }
                    }
                }

                // Adds a key that has its own Version. Entries added here keep a null Type. For a
                // key read through its children, nothing is added, because version holds the last
                // child's value and verfound is true whenever that value is non-empty.
                if (version != "" && !verfound)
                {
                    dnet.Ver = new Version(version);
                    dnet.SetShortVersion(cOS.Ver);
                    DotNetVersions.Add(dnet);
                    verfound = true;
                }
            }
        }

    }
}
