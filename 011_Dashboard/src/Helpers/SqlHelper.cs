using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Dashboard.Models;
using System.IO;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Static helpers for the installer's SQL Server checks and database moves. Most methods build
    /// their own connection from the shared ParamComponents parameters. An IntegratedSecurity value
    /// other than the exact, case-sensitive string "FALSE" counts as Windows authentication; only
    /// when the value is "FALSE" are the SQL user name and password added.
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// Timeout in seconds. GetCommand uses this as its default; COMMAND_TIMEOUT_LONG is 7200
        /// seconds (two hours) and is used for catalogue reads, backups and attaches.
        /// </summary>
        private const int COMMAND_TIMEOUT = 300;
        /// <summary>
        /// Connection timeouts in seconds: 300 is the GetConnection default, and 5 is used for the
        /// quick online probe in IsServerConnected.
        /// </summary>
        private const int CONNECTION_TIMEOUT = 300;
        private const int CONNECTION_TIMEOUT_SHORT = 5;
        private const int COMMAND_TIMEOUT_LONG = 7200;
        /// <summary>
        /// Sentinel that GetSchemaVersion returns when there is no version row. The migration
        /// compares against it to tell an instance with no product schema from one that has it.
        /// </summary>
        private const string NULL_VERSION = "00.000.0000";
        private const string KILL_CONNECTIONS = "declare @kill nvarchar(max) = 'use master;'; select @kill = @kill + N'kill '+ CONVERT(nvarchar(5),spid)+';' from master.sys.sysprocesses where spid <> @@SPID and dbid=DB_ID(N'{0}') exec sp_executesql @kill";

        private static object _locker = new object();
        /// <summary>
        /// Null until the registry is first read; after that, the answer is kept for the life of
        /// the process. Several methods below also set it to false when they find no SQL Server
        /// key.
        /// </summary>
        private static bool? _sqlServerExpressIsInstalled = null;

        /// <summary>
        /// Both instance and ACVSCore collations are compared against this list, ignoring case. A
        /// collation outside the list fails validation.
        /// </summary>
        private static string[] supportedCollations = new string[] { "ARABIC_CI_AS", "CHINESE_PRC_CI_AS", "CHINESE_PRC_STROKE_CI_AS", "CHINESE_TAIWAN_BOPOMOFO_CI_AS", "CHINESE_TAIWAN_STROKE_CI_AS", "CYRILLIC_GENERAL_CI_AS", "CZECH_CI_AS", "DANISH_NORWEGIAN_CI_AS", "FINNISH_SWEDISH_CI_AS", "FRENCH_CI_AS", "HUNGARIAN_CI_AS", "JAPANESE_CI_AS", "KOREAN_WANSUNG_CI_AS", "LATIN1_GENERAL_CI_AS", "MODERN_SPANISH_CI_AS", "POLISH_CI_AS", "SQL_LATIN1_GENERAL_CP1_CI_AS", "TRADITIONAL_SPANISH_CI_AS", "TURKISH_CI_AS" };

        /// <summary>
        /// True when the Instance Names\SQL key lists an instance named SQLEXPRESS or
        /// SQLEXPRESS2014. Because the result is cached, an Express install finished later in the
        /// same run is not seen.
        /// </summary>
        public static bool SqlServerExpressIsInstalled
        {
            get
            {
                const string SQL_KEY_NAME = "SQL";
                const string KEY_REG = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\" + SQL_KEY_NAME;
                const string SQL_EXPRESS_2008 = "SQLEXPRESS";
                const string SQL_EXPRESS_2014 = "SQLEXPRESS2014";

                // Checked outside the lock for the fast path and again inside it, so only one
                // thread reads the registry.
                if (!_sqlServerExpressIsInstalled.HasValue)
                {
                    lock (_locker) // Evaluate to see if we have already set value while we are waiting for the lock
                    {
                        if (!_sqlServerExpressIsInstalled.HasValue)
                        {
                            // Picks the 64-bit view on a 64-bit OS even when this process is
                            // 32-bit, so the instance list is read from the hive SQL Server setup
                            // wrote.
                            RegistryView bitSystem = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

                            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, bitSystem).OpenSubKey(KEY_REG, false))
                            {
                                if (key != null)
                                {
                                    // Value names under this key are instance names. Upper-casing
                                    // them and using the ignore-case comparer make the match
                                    // independent of case.
                                    IEnumerable<string> keyNames = key.GetValueNames().Select(c => c.ToUpper());
                                    //check for 2008 or 2014 Express
                                    _sqlServerExpressIsInstalled = (keyNames.Contains(SQL_EXPRESS_2008, StringComparer.InvariantCultureIgnoreCase) ||
                                                                    keyNames.Contains(SQL_EXPRESS_2014, StringComparer.InvariantCultureIgnoreCase));
                                    LogHelper.logDebug("SqlServerExpressIsInstalled", "SQL Express installed = " + _sqlServerExpressIsInstalled.Value);
                                }
                                else
                                {
                                    LogHelper.logDebug("SqlServerExpressIsInstalled", "SQL Server not installed.");
                                    _sqlServerExpressIsInstalled = false;
                                }
                            }
                        }
                    }
                }
                return _sqlServerExpressIsInstalled.Value;
            }
        }

        /// <summary>
        /// Relies on the detected Express feature, and major version 11 or later counts. For
        /// example, 12.0.2000 gives true and 10.50.1600 gives false.
        /// </summary>
        public static bool SqlServerExpress2012OrGreaterIsInstalled()
        {
            Feature detectedSqlServerFeature = DashboardComponents.FeatureSqlExpress;

            if (detectedSqlServerFeature.IsInstalled)
            {
                LogHelper.logDebug("SqlServerExpress2012OrGreaterIsInstalled", "SQL Server installed version " + detectedSqlServerFeature.VersionInstalled.ToString());

                if (detectedSqlServerFeature.VersionInstalled.Major >= 11)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                LogHelper.logDebug("SqlServerExpress2012OrGreaterIsInstalled", "SQL Server not installed.");
                return false;
            }
        }

        /// <summary>
        /// Only checks for the client-tools key of major version 120. It says nothing about which
        /// edition or instance is present.
        /// </summary>
        public static bool SQLServer2014Installed()
        {
            const string KEY_ARCHITECTURE_x86_VERSION = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\120\Tools\ClientSetup\CurrentVersion";
            bool installed = SqlHelper.DoesKeyExist(KEY_ARCHITECTURE_x86_VERSION);

            if (installed)
            {
                LogHelper.log("IsSQL2014Installed", "True");
                return installed;
            }

            LogHelper.logDebug("IsSQL2014Installed", "False");
            return installed;
        }

        /// <summary>
        /// Works like SqlServerExpressIsInstalled, but matches only the SQLEXPRESS2014 instance
        /// name and is not cached. A missing instance key still sets the cached Express flag to
        /// false.
        /// </summary>
        public static bool SQLServer2014InstalledByPrepTool()
        {
            bool installed = false;

            const string SQL_KEY_NAME = "SQL";
            const string KEY_REG = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\" + SQL_KEY_NAME;
            const string SQL_EXPRESS_2014 = "SQLEXPRESS2014";

            RegistryView bitSystem = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, bitSystem).OpenSubKey(KEY_REG, false))
            {
                if (key != null)
                {
                    IEnumerable<string> keyNames = key.GetValueNames().Select(c => c.ToUpper());
                    //check for 2014 Express
                    installed = keyNames.Contains(SQL_EXPRESS_2014, StringComparer.InvariantCultureIgnoreCase);
                    LogHelper.logDebug("SQLServer2014Installed", "SQL Express installed = " + installed);
                }
                else
                {
                    LogHelper.logDebug("SQLServer2014Installed", "SQL Server not installed.");
                    _sqlServerExpressIsInstalled = false;
                }
            }
            return installed;
        }


        /// <summary>
        /// This method is for identifying SQL 2014 Express Edition as "Prerequisites already installed" 
        /// is a bypass condition that does not check SQL Edition
        /// </summary>
        public static bool IsSQL2014ExpressEdition()
        {
            bool isExpressEdition = false;

            RegistryView bitSystem = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, bitSystem).OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server", false))
            {
                if (baseKey != null)
                {
                    // Subkey names are upper-cased, so the match uses "MSSQL12", which picks
                    // instance keys such as MSSQL12.SQLEXPRESS2014.
                    IEnumerable<string> subKeyNames = baseKey.GetSubKeyNames().Select(c => c.ToUpper());
                    //Check if subkey is the currently installed version of SQL Server
                    List<string> iteratedKeys = subKeyNames.Where(c => c.Contains("MSSQL12")).ToList();

                    foreach (string key in iteratedKeys)
                    {
                        string editionKeyValue = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\" + key + @"\Setup", "Edition");
                        // The edition text is matched case-sensitively against "Express", and the
                        // first matching instance ends the search.
                        if (!String.IsNullOrEmpty(editionKeyValue) && editionKeyValue.Contains("Express"))
                        {
                            return isExpressEdition = true;
                        }
                    }
                }
                else
                {
                    LogHelper.logDebug("IsSQL2014ExpressEdition", "SQL Server not found.");
                    _sqlServerExpressIsInstalled = false;
                }
            }
            return isExpressEdition;
        }

        protected static bool DoesKeyExist(string reg_key)
        {
            // A blank path returns false without touching the registry.
            if (String.IsNullOrWhiteSpace(reg_key))
            {
                return false;
            }
            return RegistryHelper.KeyExist(reg_key);
        }


        /// <summary>
        /// return the first table of dataset
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="SQLQuery">string-SQLQUERY</param>
        /// <returns></returns>
        public static DataTable returnSQLFromConnection(SqlConnection connection, string SQLQuery)
        {
            try
            {

                // Fill opens a closed connection and closes it again, so the caller's connection
                // ends in the state it started in. An unnamed SELECT column shows up as "Column1".
                // Any failure is logged and null is returned.
                SqlDataAdapter dataAdapter = new SqlDataAdapter(SQLQuery, connection);
                DataTable dataSet = new DataTable();
                dataAdapter.Fill(dataSet);
                dataAdapter.Dispose();
                return dataSet;
            }
            catch (Exception ex)
            {
                LogHelper.log("returnSQLFromConnection", "Error: " + ex.Message);
                return null;
            }

        }

        public static DataTable returnDBSQLFromConnection(SqlConnection connection, string SQLQuery)
        {
            try
            {
                // Unlike returnSQLFromConnection, this opens the connection itself and leaves it
                // open. Open fails on a connection that is already open, so a second call with the
                // same connection returns null.
                connection.Open();
                SqlDataAdapter dataAdapter = new SqlDataAdapter(SQLQuery, connection);
                DataSet dataSet = new DataSet("resultdatset");
                // FillSchema runs first so the table carries the source column types.
                dataAdapter.FillSchema(dataSet, SchemaType.Source, "datasetTable");
                dataAdapter.Fill(dataSet, "datasetTable");
                DataTable dataTable = dataSet.Tables["datasetTable"];
                dataAdapter.Dispose();
                return dataTable;
            }
            catch (Exception exception)
            {
                LogHelper.log("returnDBSQLFromConnection", "Error: Could not connect to sql " + exception.Message);
                return null;
            }

        }
        /// <summary>
        /// Query the SQL server to ensure that the instance is not SQL Express
        /// </summary>
        /// <returns>bool-false if SQL Express is found</returns>
        public static bool IsInstanceSQLFull(out string errorMsg)
        {
            bool flag = false;
            errorMsg = string.Empty;

            //Create a connection string based on the SQL instance supplied by the user
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            //This query will return the edition of SQL that is being queried. Using this we can verify it is full not SQL Express. Express will return 4.
            string SQLQuery = @"SELECT SERVERPROPERTY('EngineEdition')";
            LogHelper.log("IsInstanceSQLFull", "Connection string : " + CensorConnectionString(builder.ConnectionString));
            LogHelper.logDebug("IsInstanceSQLFull", "Query is : " + SQLQuery);

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {//open the connection to SQL and then run the query
                    DataTable table = returnSQLFromConnection(conn, SQLQuery);
                    // A null or empty table means the query failed, so the user gets the access
                    // error rather than an edition error.
                    if (table != null && table.Rows.Count != 0)
                    {//We know the database answered back so lets log the response
                        DataRow row = table.Rows[0];
                        string instanceEngThreeOne = Convert.ToString(row["Column1"]);

                        //If the edition returns Express throw an error. If it returns something else that indicates ether SQL Full or MS Azure Sql, both are accepted and the user should continue
                        if (instanceEngThreeOne.Equals("4"))//SQL Express
                        {
                            LogHelper.log("IsInstanceSQLFull", "Instance is SQL Express. Engine edition: " + instanceEngThreeOne);
                            errorMsg = Dashboard.Properties.Resources.SqlValidationFullSqlRequired;
                        }
                        else
                        {//Not Sql Express
                            LogHelper.log("IsInstanceSQLFull", "Instance is not SQL Express. Engine edition: " + instanceEngThreeOne);
                            flag = true;
                        }
                    }
                    else
                    {
                        LogHelper.log("IsInstanceSQLFull", "Cannot determine type of instance.");
                        errorMsg = Dashboard.Properties.Resources.SQLAccessError; //we were unable to figure out the type of instance
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("IsInstanceSQLFull", "ERROR: Failed to connect. " + e.Message);
                errorMsg = Dashboard.Properties.Resources.SQLAccessError; //something else went wrong, log it
            }

            return flag;
        }

        /// <summary>
        /// Throws on any failure. Both an unknown or empty Type value and a connection error end as
        /// a NullReferenceException from the catch, after errorMessage and the log are filled. The
        /// overload that takes a server name returns Unknown instead of throwing.
        /// </summary>
        public static ServerTypes GetServerType(out string errorMessage)
        {
            errorMessage = string.Empty;
            //Create a connection string based on the SQL instance supplied by the user
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);

            const string SQL_QUERY = @"select top 1 [Type] from [ACVSCore].[dbo].[TSPVersion]";

            try
            {
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand(SQL_QUERY);
                    cmd.Connection = connection;

                    //execute the query
                    connection.Open();
                    // A NULL or non-string value, or no row at all, becomes an empty string and
                    // falls to the default branch.
                    string serverType = cmd.ExecuteScalar() as string ?? string.Empty;

                    switch (serverType.Trim().ToUpper())
                    {
                        case "STANDALONE":
                            return ServerTypes.Standalone;

                        case "MAS":
                            return ServerTypes.MAS;

                        case "SAS":
                            return ServerTypes.SAS;

                        default:
                            // This is caught just below. Its message ends up in errorMessage and
                            // the log, and a new exception without it is thrown.
                            throw new NullReferenceException("Cannot Get Server Type, Server type returned = " + serverType);
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = "Failed to connect to SQL server. " + e.Message;
                LogHelper.log("SQL GetServerType", errorMessage);
                throw new NullReferenceException("Cannot Get Server Type");
            }
        }


        internal static bool GetACVSCoreIsPresent()
        {
            string connectionString = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            // Matches the name with or without brackets. ExecuteScalar returns null when no row
            // comes back, which is the not-present case.
            const string SQL_QUERY = @"SELECT 1 FROM master.dbo.sysdatabases WHERE ('[' + name + ']' = 'ACVSCore' OR name = 'ACVSCore')";

            if (!string.IsNullOrEmpty(connectionString))
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(SQL_QUERY);
                        cmd.Connection = connection;
                        connection.Open();

                        if (cmd.ExecuteScalar() != null)
                        {
                            return true;
                        }
                        else { return false; }
                    }
                }
                catch (Exception e)
                {
                    // A connection failure also reads as not present.
                    LogHelper.log("SQL ACVSCoreIsPresent", "ERROR: Failed to connect. " + e.Message);
                    return false;
                }
            }
            else { return false; } // return false is we couldn't connect
        }

        public static Version GetSelectedToInstallSQLVersion()
        {
            string connectionString = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value;
            return GetSQLVersion(connectionString);
        }

        public static Version GetVictorExpressSQLVersion()
        {
            // The server name and the SQL login are taken from parameters of different components.
            var dataSource = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value; //retrieve the chosen SQL instance
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true; //determine if SQL is using Windows Integrated Security

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder["Data Source"] = dataSource;
            builder["Initial Catalog"] = "master";
            builder["integrated Security"] = integratedFlag;

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            return GetSQLVersion(builder.ToString());
        }

        /// <summary>
        /// ServerVersion text such as "12.00.2000" parses to Version 12.0.2000. Returns null when
        /// the connection or the parse fails.
        /// </summary>
        private static Version GetSQLVersion(string connectionString)
        {
            Version SqlVersion = null;

            LogHelper.log("GetSQLVersion", !string.IsNullOrEmpty(connectionString) ? "ConnectionString = " + CensorConnectionString(connectionString) : string.Empty);

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);

            try
            {
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    connection.Open();
                    SqlVersion = new Version(connection.ServerVersion);
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetInstalledSQLVersion", "ERROR: Failed to connect. " + e.Message);
            }

            return SqlVersion;
        }

        internal static bool SelectedSqlIsLocalDB()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);

            try
            {
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    // Only the data source text is parsed, and no connection is opened. A source
                    // such as (localdb)\MSSQLLocalDB matches, with case ignored.
                    if (connection.DataSource.StartsWith("(localdb", StringComparison.InvariantCultureIgnoreCase)) //Connection is sqllocaldb
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("SqlIsLocalDB", "ERROR: Failed to discover if sql connection is local db: " + e.Message);
                return false;
            }
            return false;
        }

        /// <summary>
        /// This method is used to check the collation of an SQL instance
        /// </summary>
        /// <param name="sqlServer">sql server instance</param>
        /// <returns>Bool-true is instance collation is supported</returns>
        public static bool CheckInstanceCollation(string sqlServer, out string instCollation, out string errorMessage)
        {
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            string SQLQuery = @"SELECT SERVERPROPERTY('collation')";

            instCollation = string.Empty;
            errorMessage = string.Empty;

            // Starts from the stored connection string and then overrides the server,
            // authentication and catalog, so its other settings carry over.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = sqlServer;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    SQLQuery = @"SELECT SERVERPROPERTY('collation')";

                    LogHelper.log("GetInstanceCollation: running query ", SQLQuery);
                    // A failed query returns null. Reading Rows then throws, and the catch reports
                    // it as an access error.
                    DataTable table = returnSQLFromConnection(conn, SQLQuery);

                    // With no row, instCollation stays empty. An empty value is not in the list,
                    // so the check fails as unsupported.
                    if (table.Rows.Count != 0) //SQL instance exists
                    {
                        DataRow row = table.Rows[0];
                        instCollation = Convert.ToString(row["Column1"]);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("CheckCollation: Failed to retrieve a collation from ", sqlServer + " error running query: " + e.Message);
                errorMessage = Dashboard.Properties.Resources.SQLAccessError;
                return false;
            }

            if (!supportedCollations.Contains(instCollation, StringComparer.OrdinalIgnoreCase))
            {
                LogHelper.log("CheckCollation: instance collation is not supported: ", "Server:" + sqlServer + "  Instance collation:" + instCollation);
                errorMessage = Dashboard.Properties.Resources.UnsupportedCollation;
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// This method is used to check the collation of the ACVSCore database of an SQL instance (If the database isn't available collation check is skipped)
        /// </summary>
        /// <param name="sqlInstance">sql server instance</param>
        /// <param name="instanceCollation">collation of the instance</param>
        /// <returns></returns>
        public static bool CheckDatabaseCollation(string sqlInstance, string instanceCollation, out string errorMessage)
        {
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;
            string SQLQuery = "";
            string dbCollation = string.Empty;
            string databaseName = "ACVSCore";
            errorMessage = string.Empty;

            // Built from an empty builder, unlike CheckInstanceCollation, so nothing from the
            // stored connection string carries over.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder["Data Source"] = sqlInstance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    // DATABASEPROPERTYEX yields NULL when ACVSCore does not exist.
                    // Convert.ToString turns that into an empty string, which skips the checks
                    // below.
                    SQLQuery = @"SELECT DATABASEPROPERTYEX('" + databaseName + "', 'Collation')";

                    LogHelper.log("GetDatabaseCollation: running query ", SQLQuery);
                    DataTable table = returnSQLFromConnection(conn, SQLQuery);

                    if (table.Rows.Count != 0)//SQL instance exists
                    {
                        dbCollation = Convert.ToString(table.Rows[0]["Column1"]);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("CheckDatabaseCollation: error running query: ", "SqlServer:" + sqlInstance + "Exception: " + e.Message);
                errorMessage = Dashboard.Properties.Resources.SQLAccessError;
                return false;
            }

            if (!string.IsNullOrEmpty(dbCollation))
            {
                if (!supportedCollations.Contains(dbCollation, StringComparer.OrdinalIgnoreCase))
                {
                    LogHelper.log("CheckDatabaseCollation: instance collation is not supported: ", "Server:" + sqlInstance + "  Database collation:" + dbCollation);
                    errorMessage = Dashboard.Properties.Resources.UnsupportedCollation;
                    return false;
                }
                else if (string.Compare(instanceCollation, dbCollation, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    LogHelper.log("CheckCollation: ", "instance collation and database collation do not match.");
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// True only when the server reports the same machine name as this process, compared with
        /// case. A named instance reports just the host part.
        /// </summary>
        internal static bool SqlIsLocal()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder.ConnectTimeout = 2;// reduce timeout to allow this method to return faster in case of any server connectivity issue.

            const string SQL_QUERY = @"SELECT SERVERPROPERTY('MachineName')";

            try
            {
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    connection.Open();
                    SqlCommand cmd = new SqlCommand(SQL_QUERY);
                    cmd.Connection = connection;
                    string result = cmd.ExecuteScalar() as string;
                    return (result != null) ? result.Equals(Environment.MachineName) : false;
                }
            }
            catch (Exception e)
            {
                LogHelper.log("SQL SqlIsLocal", "ERROR: Failed to connect. " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes under HKEY_CURRENT_USER, so it affects only the account running the dashboard.
        /// Missing keys are created first so each of the four versions gets its value. Any
        /// exception stops the remaining writes and is only logged.
        /// </summary>
        internal static void SetSqlPackageTimeoutToUnlimited()
        {
            const string SQLSERVRV_KEY_10 = @"HKEY_CURRENT_USER\Software\Microsoft\VisualStudio\10.0\SQLDB\Database";
            const string SQLSERVRV_KEY_11 = @"HKEY_CURRENT_USER\Software\Microsoft\VisualStudio\11.0\SQLDB\Database";
            const string SQLSERVRV_KEY_12 = @"HKEY_CURRENT_USER\Software\Microsoft\VisualStudio\12.0\SQLDB\Database";
            const string SQLSERVRV_KEY_13 = @"HKEY_CURRENT_USER\Software\Microsoft\VisualStudio\13.0\SQLDB\Database";

            LogHelper.log("Installation", "Setting Sql Package Timeout to unlimited");

            try
            {
                if (!RegistryHelper.KeyExist(SQLSERVRV_KEY_10))
                {
                    RegistryHelper.CreateRegistryKey(SQLSERVRV_KEY_10);
                }
                if (!RegistryHelper.KeyExist(SQLSERVRV_KEY_11))
                {
                    RegistryHelper.CreateRegistryKey(SQLSERVRV_KEY_11);
                }
                if (!RegistryHelper.KeyExist(SQLSERVRV_KEY_12))
                {
                    RegistryHelper.CreateRegistryKey(SQLSERVRV_KEY_12);
                }
                if (!RegistryHelper.KeyExist(SQLSERVRV_KEY_13))
                {
                    RegistryHelper.CreateRegistryKey(SQLSERVRV_KEY_13);
                }

                RegistryHelper.SetRegDWord(SQLSERVRV_KEY_10, "QueryTimeoutSeconds", 0); //setting it to 0 will make timeout unlimited
                RegistryHelper.SetRegDWord(SQLSERVRV_KEY_11, "QueryTimeoutSeconds", 0); //setting it to 0 will make timeout unlimited
                RegistryHelper.SetRegDWord(SQLSERVRV_KEY_12, "QueryTimeoutSeconds", 0); //setting it to 0 will make timeout unlimited
                RegistryHelper.SetRegDWord(SQLSERVRV_KEY_13, "QueryTimeoutSeconds", 0); //setting it to 0 will make timeout unlimited
            }
            catch (Exception e)
            {
                LogHelper.log("Installation", string.Format("SetSqlPackageTimeoutToUnlimited Exception: " + e.Message));
            }
        }

        /// <summary>
        /// Offers the bundled Express install only when every test below passes. It must not be
        /// command-line mode, no Express instance may exist yet, and the installer file must be
        /// present. One of the two application-server features must be selected, a selected main
        /// feature must be a new install, and the server must not be MAS.
        /// </summary>
        internal static bool CanShowSqlServerEpressInstall()
        {
            if (Global.IsCommandLineConfigurationMode)
            {
                return false;
            }

            // Reads the cached Express flag, so an Express instance added earlier in this run is
            // not noticed.
            if (SqlHelper.SqlServerExpressIsInstalled || !DashboardComponents.Features[ComponentId.SqlServer].InstallFileExists)
            {
                return false;
            }

            if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall &&
                !DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall)
            {
                return false;
            }

            if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall &&
                DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType != InstallTypes.New)
            {
                return false;
            }

            if (ParamComponents.ServerType == ServerTypes.MAS)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Never throws on a query failure. An unknown type, an empty type and an unreachable
        /// server all return ServerTypes.Unknown.
        /// </summary>
        public static ServerTypes GetServerType(string servername)
        {
            ServerTypes result = ServerTypes.Unknown;
            // A blank server name gives an empty connection string. The open then fails and
            // Unknown is returned.
            string connectString = BuildServerConnectionString(servername);
            LogHelper.log("RunSQLScript", "connectString = " + CensorConnectionString(connectString));
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);

            const string SQL_QUERY = @"select top 1 [Type] from [ACVSCore].[dbo].[TSPVersion]";

            try
            {
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand(SQL_QUERY);
                    cmd.Connection = connection;

                    //execute the query
                    connection.Open();
                    string serverType = cmd.ExecuteScalar() as string ?? string.Empty;

                    switch (serverType.Trim().ToUpper())
                    {
                        case "STANDALONE":
                            result = ServerTypes.Standalone;
                            break;

                        case "MAS":
                            result = ServerTypes.MAS;
                            break;

                        case "SAS":
                            result = ServerTypes.SAS;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("SQL GetServerType", "ERROR: Failed to connect. " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Creates the connection string used to connect to the target server.
        /// </summary>
        /// <param name="sqlServer">Target server</param>
        /// <returns></returns>
        private static string BuildServerConnectionString(string sqlServer)
        {
            string connectString = string.Empty;

            // A blank or whitespace server name returns an empty string.
            if (!string.IsNullOrWhiteSpace(sqlServer))
            {
                bool integrated = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder["Data Source"] = sqlServer;

                if (!integrated)//Add username and password to the connection string if Windows Authentication is disabled
                {
                    builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                    builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                }

                builder["Initial Catalog"] = "master";
                builder["integrated Security"] = integrated;

                connectString = builder.ToString();
            }
            return connectString;
        }


        /// <summary>
        /// Migrates all databases on SQL Server 2008 instance to SQL Server 2014 instance
        /// </summary>
        /// <param name="sql2014Instance"></param>
        /// <param name="sql2008Instance"></param>
        /// <returns></returns>
        public static bool Migrate2008DBsTo2014(string sql2014Instance, string sql2008Instance)
        {
            // Runs only when the source instance has a product schema version and the target has
            // none. For each database the order is: back up to Global.SQLBackupDirectory, read its
            // file names, end other sessions, detach, move the files, then attach on the target.
            // Any exception ends the loop and returns false. Databases finished before the failure
            // stay on the target.
            try
            {
                string current2008Version = GetSchemaVersion("Video", sql2008Instance);

                if (String.Compare(current2008Version, NULL_VERSION, StringComparison.OrdinalIgnoreCase) == 0) // Version "00.000.0000" - there is no victor install on an SQL 2008 Instance
                {
                    LogHelper.log("Migrate2008DBTo2014", "A victor install not found on the SQL 2008 instance");
                    LogHelper.log("Migrate2008DBTo2014", "Migration from SQL 2008 skipped");
                    return false;
                }

                string current2014Version = GetSchemaVersion("Video", sql2014Instance);
                if (String.Compare(current2014Version, NULL_VERSION, StringComparison.OrdinalIgnoreCase) != 0) // There is a valid victor number already
                {
                    LogHelper.log("Migrate2008DBTo2014", "SQL Server instance " + sql2014Instance + " has existing victor databases");
                    LogHelper.log("Migrate2008DBTo2014", "victor version detected: " + current2014Version);
                    LogHelper.log("Migrate2008DBTo2014", "Migration from " + sql2008Instance + " skipped");
                    return false;
                }

                LogHelper.log("Migrate2008DBTo2014", string.Empty);
                LogHelper.log("Migrate2008DBTo2014", "Migrating from " + sql2008Instance + " to " + sql2014Instance);
                LogHelper.log("Migrate2008DBTo2014", "Current " + sql2008Instance + " victor version is " + current2008Version + " ");

                string sql;

                List<string> databaseList = GetDatabaseList(sql2008Instance);
                foreach (string databaseName in databaseList)
                {
                    LogHelper.log("Migrate2008DBTo2014", string.Empty);

                    //take a backup
                    sql = @"BACKUP DATABASE [" + databaseName + @"] TO DISK='" + Global.SQLBackupDirectory + @"\" + databaseName + ".bak'";

                    // The folder is created just before the first backup runs, since the SQL text
                    // above only names the path. Each file is named <database>.bak, and
                    // Restore2008SQLDatabases turns that file name back into the database name.
                    if (!Directory.Exists(Global.SQLBackupDirectory))
                    {
                        Directory.CreateDirectory(Global.SQLBackupDirectory);
                    }

                    LogHelper.log("BackupSQLDatabase", "Backing up  " + databaseName + ".bak to " + Global.SQLBackupDirectory);
                    // The backup runs on the source instance before anything is detached, so a
                    // copy exists if a later step fails.
                    ExecuteSQLNonQuery(sql2008Instance, sql);

                    //get list of db files
                    Dictionary<string, string> dbFiles = GetDbFileNames(sql2008Instance, databaseName);

                    //kill any connections to this database
                    KillDBConnections(sql2008Instance, databaseName);

                    //detach database
                    LogHelper.log("Migrate2008DBTo2014", "Detaching SQL " + sql2008Instance + " database " + databaseName);

                    // The file names were read and other sessions ended before this point, because
                    // sys.master_files stops listing the files once the database is detached.
                    // SINGLE_USER WITH ROLLBACK IMMEDIATE also drops any session that reconnected
                    // in the meantime.
                    sql = "ALTER DATABASE " + databaseName + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
                    ExecuteSQLNonQuery(sql2008Instance, sql);

                    // The database is set back to MULTI_USER before detaching, so it attaches on
                    // the target in multi-user mode rather than single-user.
                    sql = "ALTER DATABASE " + databaseName + " SET MULTI_USER";
                    ExecuteSQLNonQuery(sql2008Instance, sql);

                    // Detaching releases the file handles, which lets the files be moved below.
                    sql = "exec sp_detach_db " + databaseName;
                    ExecuteSQLNonQuery(sql2008Instance, sql);

                    //attach database
                    int i = 0;
                    // This builds, for example, "CREATE DATABASE ACVSCore ON (FILENAME =
                    // N'<root>\DATA\a.mdf'),(FILENAME = N'<root>\DATA\a_log.ldf') FOR ATTACH". The
                    // counter i adds a comma only between entries.
                    sql = "CREATE DATABASE " + databaseName + " ON ";
                    foreach (KeyValuePair<string, string> kvp in dbFiles)
                    {
                        if (i > 0)
                        {
                            sql += ",";
                        }
                        //get fully qualified file names
                        string iS2008 = sql2008Instance.Split('\\').Last();

                        // The part of the source name after the last backslash picks the registry
                        // key; for example, HOST\SQLEXPRESS reads MSSQL10_50.SQLEXPRESS. The
                        // target root always comes from the MSSQL12.SQLEXPRESS2014 key, whatever
                        // sql2014Instance names. Both roots must hold the files in their DATA
                        // subfolder.
                        string s2008 = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL10_50." + iS2008 + @"\Setup", "SQLDataRoot");
                        string s2014 = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL12.SQLEXPRESS2014\Setup", "SQLDataRoot");

                        if (!string.IsNullOrEmpty(s2008) && !string.IsNullOrEmpty(s2014))
                        {
                            //move the mdf/ldf
                            File.Move(s2008 + @"\DATA" + @"\" + kvp.Value, s2014 + @"\DATA" + @"\" + kvp.Value);

                            sql = sql + @"(FILENAME = N'" + s2014 + @"\DATA" + @"\" + kvp.Value + @"')";
                            i++;
                        }
                        else
                        {
                            LogHelper.log("Migrate2008DBTo2014", "ERROR unable to find SQLDataRoot in registry");
                            return false;
                        }
                    }
                    sql += " FOR ATTACH";

                    LogHelper.log("Migrate2008DBTo2014", "Attaching database " + databaseName + " to " + sql2014Instance);
                    // The attach runs against the target instance, through master.
                    ExecuteSQLNonQuery(sql2014Instance, sql);
                }
            }
            catch (Exception e)
            {
                LogHelper.log("Migrate2008DBTo2014", "ERROR migrating databases to 2014: " + e);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Gets the schema version
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private static string GetSchemaVersion(string schema, string instance)
        {
            // Has no catch, so connection and query errors reach the caller. Returns NULL_VERSION
            // when TSPVersion is missing or has no row for the schema; with several rows, the last
            // one read wins.
            string schemaVersion = NULL_VERSION;

            // OBJECT_ID guards the select, so a server without the table returns no result set
            // instead of an error.
            string sql = @"if OBJECT_ID('ACVSCore.dbo.TSPVersion') IS NOT NULL select CAST(SchemaVersion as nvarchar(500)) as SchemaVersion from ACVSCore.dbo.TSPVersion where SchemaName = '" + EscapeSqlLiteral(schema) + "' ";

            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
            {
                using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                {
                    conn.Open();
                    using (SqlDataReader dr1 = cmd.ExecuteReader())
                    {
                        while (dr1.Read())
                        {
                            schemaVersion = dr1["SchemaVersion"].ToString();
                        }
                    }
                }
            }
            return schemaVersion;
        }

        /// <summary>
        /// Returns true if no user databases are present on SQL instance else false
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static bool SQLInstanceIsEmpty(string schema, string instance)
        {
            // Counts databases other than master, tempdb, model and msdb. Any such database,
            // product or not, makes the result false.
            List<string> dbList = new List<string>();

            string sql = @"              
                SELECT name, collation_name
                FROM sys.databases
                WHERE name NOT IN ('master', 'tempdb', 'model', 'msdb');";
            //the undocumented sp_msforeachdb procedure was not supported on SQL Azure, so using regular query
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        using (SqlDataReader dr1 = cmd.ExecuteReader())
                        {
                            while (dr1.Read())
                            {
                                dbList.Add(dr1["name"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetDatabaseList", "ERROR getting list of databases to process: " + e);
            }
            return (dbList.Count == 0);
        }

        /// <summary>
        /// Restores all SQL 2008 databases (on the backup directory) to SQL 2014 instance
        /// </summary>
        /// <param name="instance"></param>
        internal static void Restore2008SQLDatabases(string instance)
        {
            // Restores every *.bak file in the backup folder and names each database after its
            // file; for example, ACVSCore.bak becomes ACVSCore. WITH REPLACE overwrites a database
            // of that name. The first failing restore stops the rest, and the error is only
            // logged.
            try
            {
                LogHelper.log("Restore2008SQLDatabases", "Starting");

                var folderPath = Global.SQLBackupDirectory;

                if (Directory.Exists(folderPath))
                {
                    DirectoryInfo d = new DirectoryInfo(folderPath);
                    foreach (var fi in d.GetFiles("*.bak"))
                    {
                        string sql = @"RESTORE DATABASE [" + Path.GetFileNameWithoutExtension(fi.Name) + "] FROM DISK='" + fi.FullName + "' WITH REPLACE";

                        ExecuteSQLNonQuery(instance, sql);
                    }
                }
                else
                {
                    LogHelper.log("Restore2008SQLDatabases", "No backup files exist");
                }
            }
            catch (Exception e)
            {
                LogHelper.log("Restore2008SQLDatabases", "ERROR restoring databases: " + e);
            }
        }

        /// <summary>
        /// Drops all databases on SQL Server 2014 instance
        /// </summary>
        /// <param name="instance"></param>
        internal static void Rollback2014Databases(string instance)
        {
            // Drops only the product databases GetDatabaseList finds, in its order, not every
            // database on the instance. If the list could not be read it is null, Any throws, and
            // the catch logs the error.
            try
            {
                LogHelper.log("Rollback2014Databases", "Starting");

                List<string> dbList = GetDatabaseList(instance);

                if (dbList.Any())//rollback any changes made will happen only if there are databases attached else nothing to rollback and no error
                {
                    foreach (string db in dbList)
                    {
                        // IF EXISTS skips a name that was dropped after the list was read.
                        string sql = @"IF EXISTS(SELECT name FROM sys.databases WHERE name = '" + db + "')DROP DATABASE " + db;
                        ExecuteSQLNonQuery(instance, sql);
                    }
                }
                else
                {
                    LogHelper.log("Rollback2014Databases", "No databases found");
                }
            }
            catch (Exception e)
            {
                LogHelper.log("Rollback2014Databases", "ERROR dropping databases: " + e);
            }
        }

        internal static string GetConnectionString(string initialCatalog, string instance = null, int timeout = SqlHelper.CONNECTION_TIMEOUT)
        {
            // Adds the SQL user name and password only when integrated security is off. Pooling is off, so
            // closing a connection ends its server session at once. A blank instance leaves
            // DataSource unset.
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder connStrBuilder = new SqlConnectionStringBuilder(String.Empty)
            {
                InitialCatalog = initialCatalog,
                ConnectTimeout = timeout
            };

            string sqlInstance = instance;

            if (!string.IsNullOrWhiteSpace(sqlInstance))
            {
                connStrBuilder.DataSource = sqlInstance;
            }

            connStrBuilder.IntegratedSecurity = integratedFlag;

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                connStrBuilder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                connStrBuilder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }
            connStrBuilder.Pooling = false;
            return connStrBuilder.ConnectionString;
        }

        /// <summary>
        /// Every statement runs against master on the given instance through GetConnection, with
        /// the two-hour timeout. When VulnerabilityHelper.IsQueryValid rejects the text, nothing
        /// runs and the caller is not told; only the log shows it. Failures are logged and rethrown
        /// as a plain Exception that carries the full original text.
        /// </summary>
        private static void ExecuteSQLNonQuery(string instance, string sql)
        {
            try
            {
                using (SqlConnection connection = GetConnection("master", instance))
                {
                    if (VulnerabilityHelper.IsQueryValid(sql))
                    {
                        using (SqlCommand cmd = GetCommand(sql, connection, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                        {
                            connection.Open();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        LogHelper.log("ExecuteSQLNonQuery ", (string.Format(Dashboard.Properties.Resources.PosibleInjectionAttack, sql, " Semicolon ")));
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("ExecuteSQLNonQuery", "ERROR encountered issuing " + sql + "; " + e);
                throw new Exception(e.ToString());
            }
        }

        internal static SqlCommand GetCommand(string cmd, SqlConnection conn, System.Data.CommandType cType = CommandType.Text, int timeout = SqlHelper.COMMAND_TIMEOUT)
        {
            // The command is not disposed here; callers wrap it in using.
            SqlCommand command = new SqlCommand(cmd, conn)
            {
                CommandType = cType,
                CommandTimeout = timeout
            };
            return command;
        }

        internal static SqlConnection GetConnection(string initialCatalog, string instance = null, int timeout = SqlHelper.CONNECTION_TIMEOUT)
        {
            return new SqlConnection(GetConnectionString(initialCatalog, instance, timeout));
        }

        /// <summary>
        /// This function checks if the current log in user has Sa privileges.Each installtype has different validations.
        /// </summary>
        /// <param name="connectionstring"></param>
        /// <param name="installType"></param>
        /// <param name="serverType"></param>
        public static bool IsUser_SystemAdminInSql(SqlConnection connectionstring, InstallTypes installType, ServerTypes serverType, string user, out string errorMessage)
        {
            // The rules are as follows. MAS or SAS with a New or Upgrade install needs sysadmin.
            // Standalone New needs sysadmin or dbcreator. Standalone Upgrade passes with both
            // roles; with dbcreator alone it passes only if the user is db_owner of every product
            // database. Any other install type on these server types returns false with no
            // message. Any other server type returns true.
            string SqlQuery = "";
            bool result = false;
            errorMessage = string.Empty;
            bool bool_has_dbcreator_role = false;
            bool flag = false;
            if ((ServerTypes.MAS == serverType) || (ServerTypes.SAS == serverType))//For MAS and SAS SA privileges are required for New/Upgrade.
            {
                if (InstallTypes.New == installType || InstallTypes.Upgrade == installType)
                {
                    LogHelper.log("IsUser_SystemAdminInSql ", "Install Type is : " + installType + "  Server Type is  : " + serverType);

                    SqlQuery = @"Select IS_SRVROLEMEMBER('SYSADMIN','" + EscapeSqlLiteral(user) + "') as adminflag";

                    try
                    {//query the database to check for user roles

                        // returnDBSQLFromConnection opens the passed connection and leaves it
                        // open, so closing it is up to the caller.
                        DataTable dataSet = returnDBSQLFromConnection(connectionstring, SqlQuery);

                        if (dataSet != null)
                        {
                            if (dataSet.Rows.Count != 0)
                            {
                                foreach (DataRow dataRow in dataSet.Rows)
                                {
                                    // IS_SRVROLEMEMBER returns NULL for an unknown login.
                                    // Convert.ToBoolean then throws, and the catch reports missing
                                    // rights.
                                    result = Convert.ToBoolean(dataRow["adminflag"]);
                                }

                                LogHelper.log("IsUser_SystemAdminInSql ", "System Admin Privileges for this user is  : " + result);

                                flag = result;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.log("IsUser_SystemAdminInSql ", " error running query: for InstallType : " + installType + " for Server Type : " + serverType + e.Message);
                        errorMessage = Dashboard.Properties.Resources.AdminRightsOnMASSAS;
                        flag = false;
                    }
                }
            }
            else if (ServerTypes.Standalone == serverType)//Standalone
            {
                //For New install of StandAlone SA privileges are required.
                if (InstallTypes.New == installType)
                {

                    LogHelper.log("IsUser_SystemAdminInSql ", "Install Type is : " + installType + "  Server Type is  : " + serverType);

                    SqlQuery = @"select IS_SRVROLEMEMBER('SYSADMIN','" + EscapeSqlLiteral(user) + "') as adminflag " +
                                 ",IS_SRVROLEMEMBER('DBCREATOR','" + EscapeSqlLiteral(user) + "') as dbcreator ";
                    try
                    {
                        DataTable dataSet = returnDBSQLFromConnection(connectionstring, SqlQuery);

                        if (dataSet != null)
                        {
                            if (dataSet.Rows.Count != 0)
                            {
                                foreach (DataRow dataRow in dataSet.Rows)
                                {
                                    result = Convert.ToBoolean(dataRow["adminflag"]);
                                    bool_has_dbcreator_role = Convert.ToBoolean(dataRow["dbcreator"]);
                                }

                                if ((result == true) || (bool_has_dbcreator_role == true))
                                {
                                    flag = true;
                                }
                                else if ((result == false) && (bool_has_dbcreator_role == false))
                                {
                                    errorMessage = Dashboard.Properties.Resources.AdminRightsOnStandalone;
                                }
                                LogHelper.log("IsUser_SystemAdminInSql ", "ReturnDBSQL, System Admin Privileges for this user " + user + " is  : " + result + " DB Creater priviledges for this user is : " + bool_has_dbcreator_role);

                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.log("IsUser_SystemAdminInSql ", " error running query: for InstallType : " + installType + " for Server Type : " + serverType + e.Message);
                        errorMessage = Dashboard.Properties.Resources.AdminRightsOnStandalone;
                        flag = false;
                    }
                }
                else if (InstallTypes.Upgrade == installType)
                {
                    LogHelper.log("IsUser_SystemAdminInSql ", "Install Type is : " + installType + "  Server Type is  : " + serverType);

                    SqlQuery = @"select IS_SRVROLEMEMBER('SYSADMIN','" + EscapeSqlLiteral(user) + "') as adminflag " +
                                 ",IS_SRVROLEMEMBER('DBCREATOR','" + EscapeSqlLiteral(user) + "') as dbcreator ";
                    try
                    {
                        DataTable dataSet = returnDBSQLFromConnection(connectionstring, SqlQuery);

                        if (dataSet != null)
                        {

                            if (dataSet.Rows.Count != 0)
                            {
                                foreach (DataRow dataRow in dataSet.Rows)
                                {
                                    result = Convert.ToBoolean(dataRow["adminflag"]);
                                    bool_has_dbcreator_role = Convert.ToBoolean(dataRow["dbcreator"]);
                                }
                                if ((result == true) && (bool_has_dbcreator_role != false))
                                {
                                    flag = true;
                                    LogHelper.log("IsUser_SystemAdminInSql ", "System Admin Privileges for this user " + user + " is  : " + result + " DB Creater priviledges for this user is : " + bool_has_dbcreator_role);
                                }
                                else if ((result == false) && (bool_has_dbcreator_role != false))
                                {//If Victor has not created any SQL Database we can call use Active directory sql Admin
                                    // This path runs when dbcreator is present without sysadmin.
                                    // It needs db_owner in every listed database, and the message
                                    // comes from that check.
                                    flag = validateAdminAccessOnCCureDatabase(connectionstring, user, out errorMessage);
                                    LogHelper.log("IsUser_SystemAdminInSql ", "AdminAccessCCure System Admin Privileges for this user " + user + " is  : " + result + " DB Creater priviledges for this user is : " + bool_has_dbcreator_role);
                                }
                                else
                                {
                                    flag = false;
                                    errorMessage = Dashboard.Properties.Resources.AdminRightsOnStandalone;
                                    LogHelper.log("IsUser_SystemAdminInSql ", "Standalone, System Admin Privileges for this user " + user + " is  : " + result + " DB Creater priviledges for this user is : " + bool_has_dbcreator_role);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.log("IsUser_SystemAdminInSql ", " error running query: for InstallType : " + installType + " for Server Type : " + serverType + e.Message);
                        errorMessage = Dashboard.Properties.Resources.AdminRightsOnStandalone;
                        flag = false;
                    }
                }
            }
            else
            {
                LogHelper.log("IsUser_SystemAdminInSql ", " InstallType :" + installType + "  Server Type : " + serverType);
                flag = true;
            }

            return flag;
        }

        private static bool validateAdminAccessOnCCureDatabase(SqlConnection connectionstring, string userName, out string errorMessage)
        {
            // Returns true only when the user is db_owner in every listed database. The first
            // database without it sets the message and stops the loop. When no databases are
            // listed, or the list could not be read, the result is false with an empty message.
            bool adminAccessOnDB = false;
            errorMessage = string.Empty;

            LogHelper.log("validateAdminAccessOnCCureDatabase ", " validating Admin Access On CCureDatabase");

            // Only the data source of the passed connection is used here, because GetDatabaseList
            // builds its own connection from the stored parameters.
            List<string> databaseList = GetDatabaseList(connectionstring.DataSource);

            if (databaseList != null && databaseList.Any())
            {
                foreach (string db in databaseList)
                {

                    bool? retVal = validateAdminAccessOnEachCCureDatabase(connectionstring, userName, db);

                    if (retVal == true)
                    {
                        //This means the user has admin access on CCure DB's
                        LogHelper.log("validateAdminAccessOnCCureDatabase ", " User's Owner rights on  : " + db + " is : " + retVal);
                        adminAccessOnDB = true;
                    }
                    else
                    {
                        //This means the user does not have admin access on CCure DB's.
                        adminAccessOnDB = false;
                        LogHelper.log("validateAdminAccessOnCCureDatabase ", "User  does not have dbowner priviledges on CCure database ");
                        errorMessage = Dashboard.Properties.Resources.AdminRightsOnStandaloneUpgrade;
                        break;
                    }
                }
            }
            return adminAccessOnDB;
        }

        private static bool validateAdminAccessOnEachCCureDatabase(SqlConnection connectionstring, string user, string database)
        {
            string SqlQuery = "";

            bool? result = false;
            LogHelper.log("validateAdminAccessOnEachCCureDatabase ", " validating Admin Access On : " + database + "For User :" + user);
            // Copies the caller's connection string with the catalog switched, because
            // IS_ROLEMEMBER answers for the current database.
            SqlConnection _conn = new SqlConnection(new SqlConnectionStringBuilder(connectionstring.ConnectionString) { InitialCatalog = database }.ToString());
            SqlQuery = @"select IS_ROLEMEMBER('db_owner','" + EscapeSqlLiteral(user) + "') as dbownerflag";
            DataTable dataSet = returnDBSQLFromConnection(_conn, SqlQuery);

            if (dataSet != null)
            {
                if (dataSet.Rows.Count != 0)
                {
                    foreach (DataRow dataRow in dataSet.Rows)
                    {
                        // A NULL answer, meaning the user is not known in that database, keeps the
                        // result false.
                        if (!dataRow.IsNull("dbownerflag"))
                        {
                            result = Convert.ToBoolean(dataRow["dbownerflag"]);

                        }
                    }
                }
            }

            LogHelper.log("validateAdminAccessOnEachCCureDatabase ", " User's Owner rights on  : " + database + " is : " + result);
            return (result == true);
        }

        private static List<string> GetDatabaseList(string instance)
        {
            List<string> dbList = new List<string>();

            // The order is fixed: the named core databases in the listed order, then every
            // database matching ACVSJournal% and ACVSPOS%. The identity column keeps that order. A
            // fixed name is kept only if the database exists. ACVSJournal itself is matched by the
            // LIKE and not by the fixed list, so no name appears twice.
            string sql = @"
                declare @db table (id int identity, name sysname);

                insert into @db (name)
                select name
                from
                (
                    select 'ACVSCore' as name union all
                    select 'ADSystem' union all
                    select 'ACVSBIRS' union all
                    select 'ACVSAudit' union all
                    select 'LORMEZASystem' union all
                    select 'CEMSystem' union all
                    select 'ACVSIntrusion' union all
                    select 'LORMEZASystemAudit' union all
                    select 'LORMEZASystemJournal'  
                ) as temp
                where name in (select name from sys.databases)

                insert into @db (name)
                select name from sys.databases where name like '" + "ACVSJournal" + @"%'

                insert into @db (name)
                select name from sys.databases where name like '" + "ACVSPOS" + @"%'

                select name 
                from @db            
                order by id;";

            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        using (SqlDataReader dr1 = cmd.ExecuteReader())
                        {
                            while (dr1.Read())
                            {
                                dbList.Add(dr1["name"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetDatabaseList", "ERROR getting list of databases to process: " + e);
                return null;
            }
            // Returns null when the query fails and an empty list when none of the databases
            // exist. Callers that loop over the result have to tell these two cases apart.
            return dbList;
        }

        private static Dictionary<string, string> GetDbFileNames(string instance, string db)
        {
            // Maps each logical file name to the bare physical file name by taking the text after
            // the last backslash; for example, C:\Data\ACVSCore_log.ldf becomes ACVSCore_log.ldf.
            // This must be called while the database is still attached. When IsQueryValid rejects
            // the query, the map comes back empty.
            Dictionary<string, string> dbFileLocations = new Dictionary<string, string>();

            //returns physical names of data files
            string sql = @"select name as logical_name, REVERSE(SUBSTRING(REVERSE(physical_name),1,CHARINDEX('\', REVERSE(physical_name))-1)) as physical_name
                                  from sys.master_files
                                  where database_id = DB_ID('" + db + "')";

            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
            {
                if (VulnerabilityHelper.IsQueryValid(sql))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        using (SqlDataReader dr1 = cmd.ExecuteReader())
                        {
                            while (dr1.Read())
                            {
                                string logicalName = dr1[0].ToString();
                                string physicalName = dr1[1].ToString();
                                dbFileLocations.Add(logicalName, physicalName);
                            }
                        }
                    }
                }
                else
                {
                    LogHelper.log("ExecuteSQLNonQuery ", (string.Format(Dashboard.Properties.Resources.PosibleInjectionAttack, sql, " Semicolon ")));
                }
            }
            return dbFileLocations;
        }

        /// <summary>
        /// Errors are swallowed here, so callers cannot tell whether any sessions were ended. The
        /// migration follows this call with SINGLE_USER WITH ROLLBACK IMMEDIATE.
        /// </summary>
        private static void KillDBConnections(string instance, string db)
        {
            string sql = string.Format(KILL_CONNECTIONS, db);

            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                //this happens when there are no user connections to close - ignore the error
            }
        }

        /// <summary>
        /// Replaces the source instance name with the target one anywhere in the config file, as
        /// plain case-sensitive text. Only the part after the last backslash is used, so
        /// HOST\SQLEXPRESS becomes SQLEXPRESS, and a name without a backslash is used whole.
        /// </summary>
        public static void UpdateCrossfireConnectionStrings(string sql2008Instance, string sql2014Instance)
        {
            LogHelper.log("UpdateCrossfireConnectionStrings", "Begin Updating SQL Connection Strings in Config");

            string inst2008 = sql2008Instance.Split('\\').Last();
            string inst2014 = sql2014Instance.Split('\\').Last();

            LogHelper.log("UpdateCrossfireConnectionStrings", "SQL 2008 Instance Name: " + inst2008);
            LogHelper.log("UpdateCrossfireConnectionStrings", "SQL 2014 Instance Name: " + inst2014);

            // The install path comes from the product's Setup registry value. A missing or empty
            // value skips the update.
            string installLocation = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "InstallLocation");

            if (!String.IsNullOrWhiteSpace(installLocation))
            {
                string configPath = Path.Combine(installLocation, "CrossFire");
                configPath = Path.Combine(configPath, @"LanneDex.CrossFire.Server.exe.config");
                string configFile = string.Empty;

                if (File.Exists(configPath))
                {
                    //open the config file
                    using (StreamReader reader = new StreamReader(configPath))
                    {
                        configFile = reader.ReadToEnd();
                        reader.Close();
                    }

                    //replace the sql instance names
                    configFile = configFile.Replace(inst2008, inst2014);

                    //open the config file again and write it out
                    using (StreamWriter writer = new StreamWriter(configPath))
                    {
                        // The whole file is rewritten using StreamWriter's default UTF-8 encoding.
                        writer.Write(configFile);
                        writer.Close();
                    }
                }
                else
                {
                    LogHelper.log("UpdateCrossfireConnectionStrings", "Could not find Crossfire config");
                }
            }
            else
            {
                LogHelper.log("UpdateCrossfireConnectionStrings", "Could not find Crossfire install");
            }
        }

        /// <summary>
        /// Capture the audit and journal float value for SQL servers.
        /// </summary>
        public static Dictionary<string, string> GetAuditAndJournalSystemVariables()
        {
            try
            {
                string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
                Dictionary<string, string> dictionaryProperties = new Dictionary<string, string>();
                string auditFloatValue = string.Empty;
                string journalFloatValue = string.Empty;
                // Two SELECTs in one batch give two result sets: audit first, then journal.
                const string commandText = @"select FloatValue
                            as AuditFloatValue
                            from ACVSCore.Access.InternalSystemVariable
                            where Name = 'AuditLogUpdateStatus' 

                            Select FloatValue
                            as JournalFloatValue
                            from ACVSCore.Access.InternalSystemVariable
                            where Name = 'JournalLogUpdateStatus'";

                bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
                builder["Data Source"] = instance;
                builder["integrated Security"] = integratedFlag;
                builder["Initial Catalog"] = "master";

                if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
                {
                    builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                    builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                }
                // Seconds.
                builder.ConnectTimeout = 100;// reduce timeout to allow this method to return faster in case of any server connectivity issue.

                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand command = GetCommand(commandText, connection))
                    {
                        connection.Open();
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                auditFloatValue = reader["AuditFloatValue"].ToString();
                                dictionaryProperties.Add("AuditFloat", auditFloatValue);

                                // The journal set is read after the first audit row. If the audit
                                // query returns no row, neither key is added and the dictionary
                                // comes back empty.
                                if (reader.NextResult())
                                {
                                    while (reader.Read())
                                    {
                                        journalFloatValue = reader["JournalFloatValue"].ToString();
                                        dictionaryProperties.Add("JournalFloat", journalFloatValue);
                                    }
                                }
                            }
                        }
                    }
                }
                return dictionaryProperties;
            }
            catch (Exception e)
            {
                LogHelper.log("GetAuditAndJournalSystemVariables", "ERROR: Failed to retrieve audit and journal variables: " + e.Message);
                // Null means the read failed, while an empty dictionary means no values were
                // found.
                return (null);
            }
        }

        /// <summary>
        /// checks whether the instance is online or not
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static bool IsServerConnected(string instance)
        {
            // A five-second probe with the integrated-security flag through GetConnection. Only a
            // SqlException counts as offline; other exceptions reach the caller.
            using (SqlConnection connection = GetConnection("master", instance, SqlHelper.CONNECTION_TIMEOUT_SHORT))
            {
                try
                {
                    connection.Open();
                    return true;
                }
                catch (SqlException exception)
                {
                    LogHelper.log("IsServerConnected", "ERROR: Failed to connect to databse: " + exception.Message);
                    return false;
                }
            }
        }

        public static bool IsSystemAuditConversionComplete()
        {
            List<string> systemAuditList = new List<string>();
            try
            {
                string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;

                using (SqlConnection connection = GetConnection("master", instance, SqlHelper.CONNECTION_TIMEOUT))
                {
                    // Conversion counts as complete when SwhsystemAudit no longer has an
                    // AuditLogOld table, so the count is 0.
                    string commandText = @"select count(name) as count from SwhsystemAudit.sys.tables where name = 'AuditLogOld'";

                    LogHelper.log("IsSystemAuditConversionComplete: running query ", commandText);
                    using (SqlCommand command = GetCommand(commandText, connection, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        connection.Open();
                        using (SqlDataReader sqlReader = command.ExecuteReader())
                        {
                            while (sqlReader.Read())
                            {
                                systemAuditList.Add(sqlReader["count"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.log("IsSystemAuditConversionComplete", "ERROR: Failed to connect to databse: " + exception.Message);
            }
            return (systemAuditList.Any() && Convert.ToInt32(systemAuditList[0]) == 0);
        }

        public static bool IsSystemJournalConversionComplete()
        {
            List<string> systemJournalList = new List<string>();
            bool isJournalConversionComplete = false;

            string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;

            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }
            try
            {
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    // When SwhsystemJournal does not exist, no result set is produced and the list
                    // stays empty, which counts as complete. On an exception the answer stays
                    // false.
                    string commandText = @"if db_id('SwhsystemJournal') is not null
                                      BEGIN
                                      select count(name) as count from SwhsystemJournal.sys.tables where name = 'JournalLogOld'
                                      END";

                    LogHelper.log("IsSystemJournalConversionComplete: running query ", commandText);
                    using (SqlCommand command = GetCommand(commandText, connection, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        connection.Open();
                        using (SqlDataReader sqlReader = command.ExecuteReader())
                        {
                            while (sqlReader.Read())
                            {
                                systemJournalList.Add(sqlReader["count"].ToString());
                            }
                        }
                    }
                }
                if (systemJournalList.Any())
                {
                    isJournalConversionComplete = (Convert.ToInt32(systemJournalList[0]) == 0);
                }
                else
                {
                    isJournalConversionComplete = true;
                }
            }
            catch (Exception exception)
            {
                LogHelper.log("IsSystemJournalConversionComplete", "ERROR: Failed to connect to databse: " + exception.Message);
            }
            return isJournalConversionComplete;
        }

        const string MSSQLSERVER = @"MSSQLSERVER";
        const string MSSQLEXPRESS = @"MSSQL$SQLEXPRESS";
        /// <summary>
        /// Maps a server name to its Windows service name, or returns an empty string when no such
        /// service exists. For example: HOST or (local) gives MSSQLSERVER, HOST\SQLEXPRESS gives
        /// MSSQL$SQLEXPRESS, and HOST\PROD gives MSSQL$PROD. A name ending in EXPRESS other than
        /// SQLEXPRESS first tries MSSQL$SQLEXPRESS, then falls back to MSSQL$&lt;name&gt; when that
        /// service is absent.
        /// </summary>
        public static string GetSqlServiceName(string sqlServer)
        {
            string instanceName = string.Empty;
            sqlServer = sqlServer.Split('\\').Last();

            // The DNS lookup is not caught, so a resolution failure throws to the caller.
            string hostName = System.Net.Dns.GetHostEntry("LocalHost").HostName;

            if (sqlServer.Equals(MSSQLSERVER, StringComparison.OrdinalIgnoreCase) ||
                    sqlServer.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase) ||
                    sqlServer.Equals("(local)", StringComparison.OrdinalIgnoreCase) ||
                    sqlServer.Equals("localhost", StringComparison.OrdinalIgnoreCase) ||
                    sqlServer.Equals(hostName, StringComparison.OrdinalIgnoreCase))
            {
                instanceName = MSSQLSERVER;
            }
            else if (sqlServer.EndsWith("EXPRESS", StringComparison.OrdinalIgnoreCase))
            {
                instanceName = MSSQLEXPRESS;
            }

            if (!ServiceStatusHelper.serviceExists(instanceName))
            {
                instanceName = String.Format(@"MSSQL${0}", sqlServer);
            }

            if (ServiceStatusHelper.serviceExists(instanceName))
            {
                return instanceName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// When IsFile is true, SQL is a file path and its whole text runs as a single batch; GO
        /// separators are not split here. Failures are logged, not thrown.
        /// </summary>
        internal static void RunSQLScript(bool IsFile, string SQL)
        {
            string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;

            try
            {
                if (IsFile)
                {
                    FileInfo file = new FileInfo(SQL);
                    SQL = file.OpenText().ReadToEnd();
                }
                ExecuteSQLNonQuery(instance, SQL);
            }
            catch (Exception e)
            {
                LogHelper.log("SQL RunSQLScript", "ERROR: Failed to connect. " + e.Message);
            }
        }


        /// <summary>
        /// Masks the password and user ID for logging. DbConnectionStringBuilder ignores case in
        /// keys, so "Password" and "User Id" are found too.
        /// </summary>
        public static string CensorConnectionString(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder() { ConnectionString = connectionString };

            if (builder.ContainsKey("password"))
            {
                builder["password"] = "*****";
            }
            if (builder.ContainsKey("User ID"))
            {
                builder["User ID"] = "*****";
            }

            return builder.ToString();
        }

        /// <summary>
        /// Doubles single quotes for text placed inside a '...' literal, so O'Neil becomes O''Neil.
        /// It does nothing for bracketed names, and null stays null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static List<DatabaseMismatch> GetCollationMismatches()
        {
            LogHelper.log("GetCollationMismatches", "Starting");
            string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
            List<DatabaseMismatch> dbList = new List<DatabaseMismatch>();

            // Returns one row per listed database that exists. MismatchCollation is 1 when that
            // database's collation differs from the server's.
            string sql = @"
                         SELECT
                         SERVERPROPERTY('collation') ServerCollation, 
                         DATABASEPROPERTYEX(name,'collation') DatabaseCollation,
                         name DatabaseName,
                         Case 
                         when SERVERPROPERTY('collation') <> DATABASEPROPERTYEX(name,'collation') then 
                         1 
                         else 
                         0 
                         end 
                         MismatchCollation
                         from sys.databases
                         where name in ( 
                        'ACVSCore',
                        'ACVSAudit',
                        'ACVSJournal',
                        'LORMEZASystemAudit',
                        'LORMEZASystemJournal',
                        'ACVSBIRS')
                        ";
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        using (SqlDataReader dr1 = cmd.ExecuteReader())
                        {
                            while (dr1.Read())
                            {
                                dbList.Add(
                                    new DatabaseMismatch()
                                    {
                                        DatabaseName = dr1["DatabaseName"].ToString(),
                                        Mismatch = (dr1["MismatchCollation"].ToString() == "1") ? true : false
                                    }
                                );
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetCollationMismatches", "ERROR getting list of databases to process: " + e);
            }
            // Empty on failure, which CollationsMismatch reads as no mismatch.
            return dbList;
        }


        public static bool CollationsMismatch()
        {
            bool flag = false;

            var result = from c in GetCollationMismatches()
                         where c.Mismatch select c;

            if (result.Any())
            {
                LogHelper.log("CollationsMismatch", "Collation mismatch detected");
                flag = true;
            }

            LogHelper.log("CollationsMismatch", "Ending");
            return flag;

        }

        public static int GetTotalInstanceSizeInMB()
        {
            LogHelper.log("GetTotalInstanceSizeInMB", "Starting");
            string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
            string totalSize = string.Empty;
            int totalSizeInt = 0;

            // size counts 8 KB pages, so dividing by 128 gives MB; for example, 25600 pages is 200
            // MB. The integer division happens per file before summing. The filter is on the
            // logical file name. No match gives NULL, which reads as an empty string and returns
            // 0.
            string sql = @"
                         SELECT SUM(size /128) AS TotalSize
                         FROM sys.master_files
                         WHERE name in ('ACVSCore',
                         'ACVSAudit',
                         'ACVSJournal',
                         'LORMEZASystemAudit',
                         'LORMEZASystemJournal',
                         'ACVSBIRS')
                         ";
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        using (SqlDataReader dr1 = cmd.ExecuteReader())
                        {
                            while (dr1.Read())
                            {
                                totalSize = dr1["TotalSize"].ToString();
                                LogHelper.log("GetTotalInstanceSizeInMB", (totalSize + "MB"));
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(totalSize))
                {
                    totalSizeInt = Convert.ToInt32(totalSize);
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetTotalInstanceSizeInMB", "ERROR getting list of databases to process: " + e);
            }
            LogHelper.log("GetTotalInstanceSizeInMB", "Ending");
            return totalSizeInt;
        }

        public static List<string> GetTVRList()
        {
            string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
            List<string> tvrList = new List<string>();
            bool integratedFlag = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE" ? false : true;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
            builder["Data Source"] = instance;
            builder["integrated Security"] = integratedFlag;
            builder["Initial Catalog"] = "master";

            if (!integratedFlag)//Add username and password to the connection string if Windows Authentication is disabled
            {
                builder["User Id"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                builder["Password"] = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
            }


            // Returns the ObjectID of each recorder row of this class type. The result is null on
            // failure and empty when there are none.
            string sql = @"
                select * from ACVSCore.Video.Recorder where ClassType = 'AD.Common.TVRObjects.TVR'";

            try
            {
                using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
                {
                    using (SqlCommand cmd = GetCommand(sql, conn, System.Data.CommandType.Text, COMMAND_TIMEOUT_LONG))
                    {
                        conn.Open();
                        using (SqlDataReader dr1 = cmd.ExecuteReader())
                        {
                            while (dr1.Read())
                            {
                                tvrList.Add(dr1["ObjectID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetTVRList", "ERROR getting list of tvrs to process: " + e);
                return null;
            }
            return tvrList;
        }

        public string GetSQLOriginalMachineName()
        {
            const string MACHINES_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\{0}0\Machines";
            const string ORIGINAL_MACHINENAME_KEY = @"OriginalMachineName";

            // The format "{0}0" with i from 10 to 29 gives version keys 100 to 290; for example, i
            // = 12 reads ...\Microsoft SQL Server\120\Machines. The first key with an
            // OriginalMachineName value wins, so the lowest version present decides. Throws when
            // no key has the value.
            for (int i = 10; i < 30; i++)
            {
                string result = RegistryHelper.GetRegString(string.Format(MACHINES_KEY, i), ORIGINAL_MACHINENAME_KEY);
                if (result != null)
                {
                    return result;
                }
            }
            throw new Exception("Original Sql Server Machine name not found");
        }


        public bool SQLWasRenamedAfterInstall()
        {
            try
            {
                // The recorded and current names are compared ignoring case. A missing registry
                // value reads as not renamed.
                return (GetSQLOriginalMachineName().ToUpper() != Environment.MachineName.ToUpper());
            }
            catch (Exception e)
            {
                LogHelper.log("SQLWasRenamedAfterInstall", "ERROR getting registry value: " + e);
                return false;
            }
        }


        public bool SQLAliasExistsForOriginalPcName()
        {
            const string CONNECTION_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MSSQLServer\Client\ConnectTo";

            try
            {
                string originalMachineName = GetSQLOriginalMachineName();
                // An alias is a value under ConnectTo named after the original machine.
                string result = RegistryHelper.GetRegString(CONNECTION_KEY, originalMachineName);
                return (result != null);
            }
            catch (Exception e)
            {
                LogHelper.log("SQLAliasExistsForOriginalPcName", "ERROR getting registry value: " + e);
                return false;
            }
        }


        /// <summary>
        /// Adds the alias in both the 32-bit and 64-bit registry views, so clients of either
        /// bitness resolve the old machine name. The value "DBMSSOCN,&lt;machine&gt;,1433" sends it
        /// over TCP/IP to this machine on port 1433. Both Client keys must already exist; a missing
        /// one throws, and the catch turns that into false.
        /// </summary>
        public bool CreateSQLAliasForOriginalPcName()
        {
            try
            {
                string originalMachineName = GetSQLOriginalMachineName();

                RegistryKey baseKeyx32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\MSSQLServer\Client", true);
                RegistryKey baseKeyx64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\MSSQLServer\Client", true);

                if (baseKeyx32.OpenSubKey("ConnectTo") == null)
                {
                    baseKeyx32.CreateSubKey("ConnectTo");
                }

                if (baseKeyx64.OpenSubKey("ConnectTo") == null)
                {
                    baseKeyx64.CreateSubKey("ConnectTo");
                }

                baseKeyx32.Close();
                baseKeyx64.Close();

                RegistryKey connectToKey32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\MSSQLServer\Client\ConnectTo", true);
                RegistryKey connectToKey64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\MSSQLServer\Client\ConnectTo", true);

                connectToKey32.SetValue(originalMachineName, "DBMSSOCN," + Environment.MachineName + ",1433");
                connectToKey64.SetValue(originalMachineName, "DBMSSOCN," + Environment.MachineName + ",1433");

                connectToKey32.Close();
                connectToKey64.Close();

                return true;
            }
            catch (Exception e)
            {
                LogHelper.log("CreateSQLAliasForOriginalPcName", "ERROR getting registry value: " + e);
                return false;
            }
        }

        /// <summary>
        /// Writes the already-encrypted value into the SIPControlPortAuthentication row: it updates
        /// the row when it exists and inserts one otherwise. Errors are only logged.
        /// </summary>
        public static void AddFreeSwitchPasswordToDB(string encryptedPassword)
        {
            LogHelper.log("AddFreeSwitchPasswordToDB", "Starting");
            string sqlQuery;
            bool namedValueAlreadyExists = false;

            try
            {
                string instance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;

                sqlQuery = @"SELECT *
                  FROM [ACVSCore].[dbo].[SystemValues]
                  WHERE Name = 'SIPControlPortAuthentication'";

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);

                // The lookup uses the stored connection string, while the write goes through
                // ExecuteSQLNonQuery to the SqlServer instance parameter.
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    DataTable dataSet = returnDBSQLFromConnection(connection, sqlQuery);

                    // A failed lookup returns null and is treated as no row, so the insert path
                    // runs.
                    if (dataSet != null && dataSet.Rows.Count != 0)
                    {
                        namedValueAlreadyExists = true;
                    }
                }

                if (namedValueAlreadyExists)
                {
                    sqlQuery = @"UPDATE [ACVSCore].[dbo].[SystemValues]
                            SET Value = '" + EscapeSqlLiteral(encryptedPassword) + @"'
                            WHERE Name = 'SIPControlPortAuthentication'";
                }
                else
                {
                    // The new ObjectID is the current maximum plus one; for example, 41 becomes
                    // 42.
                    sqlQuery = @"
                         DECLARE       @NextObjectID INTEGER
                         SELECT @NextObjectID = MAX(ObjectID) + 1 FROM ACVSCore.dbo.SystemValues
                         INSERT
                         INTO   ACVSCore.dbo.SystemValues (ObjectID, ClassType, Name, Value, TypeEnum, Description, Context, ReadOnly, LastModifiedDateTime, LastModifiedByID, Validator)
                         VALUES (@NextObjectID, 'LanneDex.CrossFire.Common.DataServiceLayer.SystemValues', 'SIPControlPortAuthentication', '" + EscapeSqlLiteral(encryptedPassword) + @"', 18, 
                         'Authentication data for FreeSWITCH control port', 'SIPINTEGRATION', 1, GETDATE(), 0, NULL)
                        ";
                }

                ExecuteSQLNonQuery(instance, sqlQuery);
            }
            catch (Exception e)
            {
                LogHelper.log("AddFreeSwitchPasswordToDB", "ERROR adding password to db: " + e);
            }
        }

        /// <summary>
        /// One row from GetCollationMismatches: a database name and whether its collation differs
        /// from the server's.
        /// </summary>
        public class DatabaseMismatch
        {
            public string DatabaseName { get; set; }
            public bool Mismatch { get; set; }
        }

    }
}
