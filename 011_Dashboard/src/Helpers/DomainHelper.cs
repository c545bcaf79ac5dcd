using System;
using System.Management;

namespace Dashboard.Helpers
{
    public static class DomainHelper
    {
        /// <summary>
        /// True when this computer is joined to a domain; domain is then its name, else the
        /// workgroup's.
        /// </summary>
        public static bool IsDomainMember(out string domain)
        {
            domain = string.Empty;
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT PartOfDomain, Domain FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject computer in searcher.Get())
                    {
                        domain = Convert.ToString(computer["Domain"]);
                        return Convert.ToBoolean(computer["PartOfDomain"]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("DomainHelper.IsDomainMember", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// "DOMAIN\user" and "user@domain" give "user"; a bare name is returned as it is.
        /// </summary>
        public static string ExtractPureUsername(string userName)
        {
            int slash = userName.IndexOf('\\');
            if (slash >= 0)
                return userName.Substring(slash + 1);
            int at = userName.IndexOf('@');
            return at >= 0 ? userName.Substring(0, at) : userName;
        }

        /// <summary>
        /// "DOMAIN\user" gives "DOMAIN", "user@domain" gives "domain", a bare name gives "".
        /// </summary>
        public static string ExtractDomain(string userName)
        {
            int slash = userName.IndexOf('\\');
            if (slash >= 0)
                return userName.Substring(0, slash);
            int at = userName.IndexOf('@');
            return at >= 0 ? userName.Substring(at + 1) : string.Empty;
        }
    }
}
