/*
 * Edits an installer database file in place to remove or change entries that get in the way of
 * running it, and can log its custom actions. The constructor expands environment variables in the
 * path and keeps it only if the file exists, so an empty FileName marks a package that every
 * method then leaves untouched. Deletions go through deleteCA, which searches the CustomAction
 * table by name. Edits open the database in transact mode and call Commit, without which nothing
 * is saved.
 */
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Linq;
using MSITool.Helpers;
using System;
using System.IO;
using System.Linq;

namespace MSITool
{
    class MsiPackage
    {
        string InstallerFile = string.Empty;
        string Product = string.Empty;

        public MsiPackage(string FilePath, string product)
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                InstallerFile = Environment.ExpandEnvironmentVariables(FilePath);
                if (!File.Exists(InstallerFile))
                {
                    InstallerFile = string.Empty;
                }
            }
            if (!string.IsNullOrWhiteSpace(product))
            {
                Product = product;
            }
        }
        public string FileName
        {
            get { return InstallerFile; }
        }
        /// <summary>
        /// Takes a comma-separated list of action names and trims each one. For each name it
        /// deletes the first CustomAction row whose Action matches exactly, case-sensitively, and
        /// skips names that are not found; "A, B" looks up "A" and then "B".
        /// </summary>
        void deleteCA(string CustomActionList)
        {
            bool dirty = false;
            if (!string.IsNullOrWhiteSpace(InstallerFile))
            {
                try
                {
                    using (var database = new QDatabase(InstallerFile, DatabaseOpenMode.Transact))
                    {
                        foreach (string s in CustomActionList.Split(','))
                        {
                            string ca = s.Trim();
                            var query = database.CustomActions.AsEnumerable()
                            .FirstOrDefault(c => c.Action.Equals(ca));

                            if (null != query)
                            {
                                query.Delete();
                                dirty = true;
                                LogHelper.Info(string.Format("Deleted custom action: {0}", ca));
                            }
                        }
                        // Commit only when a row was deleted; a transact-mode database closed
                        // without Commit is not saved, so a list with no matches leaves the file
                        // unchanged.
                        if (dirty)
                        {
                            database.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and not rethrown, so the caller goes on with the next
                    // fix.
                    LogHelper.Error(string.Format("While reading installer file '{0}'", InstallerFile));
                    LogHelper.Error(string.Format("{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Reads the CustomAction table through an installer session opened on the file, and logs
        /// each row's Action and Target until Fetch returns null after the last row.
        /// </summary>
        public void dumpCustomActions()
        {
            if (!string.IsNullOrWhiteSpace(InstallerFile))
            {
                try
                {
                    var db = new QDatabase(InstallerFile, DatabaseOpenMode.ReadOnly);
                    Session session = Installer.OpenPackage(InstallerFile, false);

                    using (View view = session.Database.OpenView("SELECT * FROM CustomAction"))
                    {
                        view.Execute();
                        Record rec = view.Fetch();
                        while (null != rec)
                        {
                            string action = rec["Action"].ToString();
                            string target = rec["Target"].ToString();
                            LogHelper.Info(string.Format("Action: {0}  Target:{1}", action, target));
                            rec = view.Fetch();
                        }
                    }
                    session.Close();
                }
                catch (Exception ex)
                {
                    LogHelper.Error(string.Format("reading installer file '{0}'", InstallerFile));
                    LogHelper.Error(string.Format("{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Delete CustomAction RemoveLeftoverFolders
        /// </summary>
        public void delCA_RemoveLeftoverFolders()
        {
            LogHelper.Info("Deleting CustomAction RemoveLeftoverFolders...");
            // The action and the one with the SetProperties suffix are removed in a single
            // transaction.
            deleteCA("RemoveLeftoverFolders.SetProperties, RemoveLeftoverFolders");
        }
        /// <summary>
        /// Modify the SQL script file so that it never runs.
        /// </summary>
        public void stopCrossfireLanguagePackSQL()
        {
            if (!string.IsNullOrWhiteSpace(InstallerFile))
            {
                LogHelper.Info("Stopping crossfirelanguagepack SQL script execution...");
                try
                {
                    // Sets Scheduling to '1' only on the row keyed CrossFireLanguagePack; if no
                    // row matches, the update changes nothing but the commit still runs.
                    string qry = "UPDATE ISSQLScriptFile SET Scheduling='1' WHERE ISSQLScriptFile='CrossFireLanguagePack'";

                    using (Database database = new Database(InstallerFile, DatabaseOpenMode.Transact))
                    {
                        using (View view = database.OpenView(qry))
                        {
                            view.Execute();
                            // Commit after Execute is what writes the update to the file.
                            database.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error(string.Format("While reading installer file '{0}'", InstallerFile));
                    LogHelper.Error(string.Format("{0}", ex.Message));
                }
            }
        }
        /// <summary>
        /// Change the NETFX45VERSION launch condition so the installer will not fail on Net 4.5.x if Net 4.6.1 is installed.
        /// </summary>
        public void FixDotNet45LaunchCondition()
        {
            // Replaces the first launch condition that mentions NETFX45VERSION with a new row
            // holding a fixed comparison and message, then commits.
            if (!string.IsNullOrEmpty(InstallerFile))
            {
                try
                {
                    using (var database = new QDatabase(InstallerFile, DatabaseOpenMode.Transact))
                    {
                        var query = database.LaunchConditions.AsEnumerable()
                        .FirstOrDefault(launchcond => launchcond.Condition.Contains("NETFX45VERSION"));
                        // If no condition mentions NETFX45VERSION, query is null and this call
                        // throws; the catch below logs that the condition does not exist, and
                        // nothing is committed.
                        query.Delete();
                        var record = database.LaunchConditions.NewRecord();
                        record.Condition = "(NETFX45VERSION >= \"#378389\")";
                        record.Description = ".Net 4.5 or greater is not installed";
                        record.Insert();
                        
                        database.Commit();
                        LogHelper.Info(string.Format("RemoveDotNet45LaunchCondition: Removed Net45 Launch condition from cached msi for {0} ({1})", Product, InstallerFile));
                    }
                }
                catch (Exception)
                {
                    // Every exception ends here, including failures from opening or committing the
                    // database, and each is logged with the same not-found message at Info level.
                    LogHelper.Info(string.Format("RemoveDotNet45LaunchCondition  Net45 launch condition does not exist in cached msi {0} for {1}", Product, InstallerFile));
                }
            }
        }

        /// <summary>
        /// Delete the custom action that tries to start/stop Crossfire services.
        /// </summary>
        public void delCA_LanguagePackServices()
        {
            LogHelper.Info("Deleting Language Pack Services CustomActions...");
            // All four service-related actions are removed in one transaction if any of them
            // exist.
            deleteCA("StartServicesAll, StopApplication, StopServicesAll, StopServicesAll_Upgrade");
        }
    }
}
