using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Dashboard.Properties;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Checks behind the configuration validation: IPv6 names and addresses, the MAS name, and
    /// the SQL Server logins the install relies on.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// True when the name is an IPv6 address, with or without brackets, e.g. "fe80::1" or
        /// "[::1]".
        /// </summary>
        public static bool IsVasNameIPV6(string name)
        {
            IPAddress address;
            return IPAddress.TryParse(name.Trim().Trim('[', ']'), out address) && address.AddressFamily == AddressFamily.InterNetworkV6;
        }

        /// <summary>
        /// True when this machine has no IPv4 address on an interface that is up, so it is reached
        /// only over IPv6.
        /// </summary>
        public static bool IsBoxAddressIPV6()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .ToList();
            return addresses.Any() && !addresses.Any(a => a.AddressFamily == AddressFamily.InterNetwork);
        }

        /// <summary>
        /// False when the MAS name does not resolve. A name that resolves but does not answer a
        /// ping is valid with a warning.
        /// </summary>
        public static bool IsMasServerValid(string masServerName, out string warning)
        {
            warning = string.Empty;
            string host = masServerName.Split('\\')[0].Trim().Trim('[', ']');
            try
            {
                if (!Dns.GetHostAddresses(host).Any())
                    return false;
            }
            catch (Exception ex)
            {
                LogHelper.log("IsMasServerValid", "Unable to resolve " + host + ": " + ex.Message);
                return false;
            }

            try
            {
                using (var ping = new Ping())
                {
                    if (ping.Send(host, 3000).Status != IPStatus.Success)
                        warning = Resources.VasValidationMASUnreachable;
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("IsMasServerValid", "Unable to ping " + host + ": " + ex.Message);
                warning = Resources.VasValidationMASUnreachable;
            }
            return true;
        }

        /// <summary>
        /// True when the Local System account (NT AUTHORITY\SYSTEM) is a sysadmin of the server.
        /// </summary>
        public static bool LocalSystemHasSysAdminPrivilege(string sqlServer, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (IsServerRoleMember(sqlServer, "sysadmin", @"NT AUTHORITY\SYSTEM"))
                return true;
            errorMessage = Resources.LocalSystemAccessError;
            return false;
        }

        /// <summary>
        /// True when the user has a login on the selected SQL Server.
        /// </summary>
        public static bool IsUserInSql(string userName)
        {
            try
            {
                using (var connection = SqlHelper.GetConnection("master"))
                using (var cmd = SqlHelper.GetCommand("SELECT SUSER_ID(@login)", connection))
                {
                    cmd.Parameters.AddWithValue("@login", userName);
                    connection.Open();
                    return !(cmd.ExecuteScalar() is DBNull);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("IsUserInSql", userName + ": " + ex.Message);
                return false;
            }
        }

        public static bool ValidateCanConnectToSqlServer(string sqlServer, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (SqlHelper.IsServerConnected(sqlServer))
                return true;
            errorMessage = Resources.SQLAccessError;
            return false;
        }

        private static bool IsServerRoleMember(string sqlServer, string role, string login)
        {
            try
            {
                using (var connection = SqlHelper.GetConnection("master", sqlServer))
                using (var cmd = SqlHelper.GetCommand("SELECT IS_SRVROLEMEMBER(@role, @login)", connection))
                {
                    cmd.Parameters.AddWithValue("@role", role);
                    cmd.Parameters.AddWithValue("@login", login);
                    connection.Open();
                    var result = cmd.ExecuteScalar();
                    return !(result is DBNull) && Convert.ToInt32(result) == 1;
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("IsServerRoleMember", login + " in " + role + ": " + ex.Message);
                return false;
            }
        }
    }
}
