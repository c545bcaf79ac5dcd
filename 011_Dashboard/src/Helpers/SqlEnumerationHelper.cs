using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace Dashboard.Helpers
{
    /// <summary>
    /// The SQL Server instances of this machine (from the registry) and of the network (from the
    /// SQL Server Browser broadcast), as "MACHINE" or "MACHINE\INSTANCE".
    /// </summary>
    public static class SqlEnumerationHelper
    {
        public static List<string> LocalSqlServers { get; private set; } = new List<string>();

        public static List<string> RemoteSqlServers { get; private set; } = new List<string>();

        /// <summary>
        /// Done when the network search has ended.
        /// </summary>
        public static Task RemoteSearch { get; private set; } = Task.FromResult(0);

        /// <summary>
        /// Reads the local instances now and searches the network in the background.
        /// </summary>
        public static void GetSqlServers()
        {
            LocalSqlServers = GetLocalSqlServers();
            RemoteSearch = Task.Run(() =>
            {
                try
                {
                    DataTable table = SqlDataSourceEnumerator.Instance.GetDataSources();
                    RemoteSqlServers = table.Rows.Cast<DataRow>()
                        .Select(r => Name(Convert.ToString(r["ServerName"]), Convert.ToString(r["InstanceName"])))
                        .Where(n => !LocalSqlServers.Contains(n, StringComparer.OrdinalIgnoreCase))
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToList();
                }
                catch (Exception ex)
                {
                    LogHelper.log("SqlEnumerationHelper", "Unable to search the network for SQL servers: " + ex.Message);
                }
            });
        }

        private static List<string> GetLocalSqlServers()
        {
            var servers = new List<string>();
            foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                try
                {
                    using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL"))
                    {
                        if (key != null)
                            servers.AddRange(key.GetValueNames().Select(i => Name(Environment.MachineName, i)));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.log("SqlEnumerationHelper", "Unable to read local SQL instances: " + ex.Message);
                }
            }
            return servers.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The default instance (MSSQLSERVER or none) is named by the machine alone.
        /// </summary>
        private static string Name(string server, string instance)
        {
            return string.IsNullOrEmpty(instance) || instance.Equals("MSSQLSERVER", StringComparison.OrdinalIgnoreCase)
                ? server
                : server + "\\" + instance;
        }
    }
}
