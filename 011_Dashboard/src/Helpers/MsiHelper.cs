/*
 * Patches and unpacks Windows Installer packages, mostly the cached copies Windows keeps for
 * installed products. Most patch methods ask RegistryHelper.GetCachedInstaller for the cached
 * package path of an upgrade code, and do nothing but log when that path is empty. Otherwise they
 * open the package in transacted mode, change a sequence condition, launch condition, custom
 * action or property, and commit. Failures inside the database work are logged and swallowed
 * rather than thrown; AddPropertyToMsi and ExtractMSI also report them as a false return.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using System.Collections.Generic;
using Microsoft.Deployment.WindowsInstaller.Package;
using Dashboard.Models;
using Dashboard.Helpers;
using Microsoft.Deployment.WindowsInstaller.Linq;
using Microsoft.Deployment.WindowsInstaller.Linq.Entities;

namespace Dashboard.Helpers
{
    public static class MsiHelper
    {
        /// <summary>
        /// Upgrade codes used to find each product's cached package. Some are written with braces
        /// and some without, and they are passed on exactly as written.
        /// </summary>
        private static string CCC_UpgradeCode = @"8C78CA95-DC4D-4572-8B7E-BD6C754E7B91";
        public static string VAS_UpgradeCode = @"8C78CA95-DC4D-4572-8B7E-BD6C754E7B81";
        private static string OldCC_LangPack_UpgradeCode = @"{06D94FFC-7369-4BE5-9C26-713753190AB3}";
        private static string VictorWebUpgradeCode = @"{06E5C676-62B9-47AC-96C5-2020E7E2728E}";
        private static string VictorClientUpgradeCode = @"{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}";
        public static string ADSDK_UpgradeCode = @"{1C6D995B-B8FC-409F-89BD-57B474E0A155}";
        public static string CouchDB_UpgradeCode = @"{9449123B-61C4-40DE-AA6C-1BB9AA02EB67}";

        /// <summary>
        /// Rewrites one ISSQLScriptFile row in the cached package found for
        /// OldCC_LangPack_UpgradeCode. Windows Installer uses the cached package for later
        /// maintenance of the product, so the edit matters there.
        /// </summary>
        public static void UpdateCacheCCLangMSI()
        {
            LogHelper.log("UpdateCacheCCLangMSI ", "UpdateCacheCCLangMSI: Beginning");
            try
            {
                string cachedMsiPath = RegistryHelper.GetCachedInstaller(OldCC_LangPack_UpgradeCode);
                LogHelper.log("UpdateCacheCCLangMSI ", "UpdateCacheCCLangMSI cachedMsiPath: " + cachedMsiPath);
                // An empty path means no installed product was found for the upgrade code, so
                // nothing is opened and only a log line is written.
                if (!string.IsNullOrEmpty(cachedMsiPath))
                {
                    string sql = "UPDATE ISSQLScriptFile SET Scheduling='1' WHERE ISSQLScriptFile='CrossFireLanguagePack'";
                    // Transact mode holds the UPDATE until Commit. Leaving the using block without
                    // Commit, as when Execute throws, discards the change.
                    using (Database db = new Database(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        using (View view = db.OpenView(sql))
                        {
                            view.Execute();
                            // An UPDATE that matches no row still reaches Commit without error, so
                            // the log cannot show whether anything changed.
                            db.Commit();
                        }
                    }
                }
                else
                    LogHelper.log("UpdateCacheCCLangMSI ", "UpdateCacheCCLangMSI: No Product Found");
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so callers never see an exception: a
                // missing or locked file, or a table absent from this package.
                LogHelper.log("UpdateCacheCCLangMSI ", "UpdateCacheCCLangMSI Exception : " + ex.Message);
            }
            LogHelper.log("UpdateCacheCCLangMSI ", "UpdateCacheCCLangMSI: Ending");
        }

        /// <summary>
        /// Same flow as UpdateCacheCCLangMSI, but sets the Condition of the Cleanup action in
        /// InstallExecuteSequence to '0'. That condition always evaluates false, so Windows
        /// Installer skips the action when the cached package runs.
        /// </summary>
        public static void UpdateCacheVictorWebMSI()
        {
            LogHelper.log("UpdateCacheVictorWebMSI ", "UpdateCacheVictorWebMSI: Beginning");
            try
            {
                string cachedMsiPath = RegistryHelper.GetCachedInstaller(VictorWebUpgradeCode);
                LogHelper.log("UpdateCacheVictorWebMSI ", "UpdateCacheVictorWebMSI cachedMsiPath: " + cachedMsiPath);
                if (!string.IsNullOrEmpty(cachedMsiPath))
                {
                    string sql = "UPDATE InstallExecuteSequence SET Condition='0' WHERE Action='Cleanup'";
                    using (Database db = new Database(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        using (View view = db.OpenView(sql))
                        {
                            view.Execute();
                            db.Commit();
                        }
                    }
                }
                else
                    LogHelper.log("UpdateCacheVictorWebMSI ", "UpdateCacheVictorWebMSI: No Product Found");
            }
            catch (Exception ex)
            {
                LogHelper.log("UpdateCacheVictorWebMSI ", "UpdateCacheVictorWebMSI Exception : " + ex.Message);
            }
            LogHelper.log("UpdateCacheVictorWebMSI ", "UpdateCacheVictorWebMSI: Ending");
        }

        /// <summary>
        /// Same flow again: condition '0' turns off the RemoveSiteManagerConfig action in the
        /// cached client package.
        /// </summary>
        public static void UpdateCacheVictorClientMSI()
        {
            LogHelper.log("UpdateCacheVictorClientMSI ", "UpdateCacheVictorClientMSI: Beginning");
            try
            {
                string cachedMsiPath = RegistryHelper.GetCachedInstaller(VictorClientUpgradeCode);
                LogHelper.log("UpdateCacheVictorClientMSI ", "UpdateCacheVictorClientMSI cachedMsiPath: " + cachedMsiPath);
                if (!string.IsNullOrEmpty(cachedMsiPath))
                {
                    string sql = "UPDATE InstallExecuteSequence SET Condition='0' WHERE Action='RemoveSiteManagerConfig'";
                    using (Database db = new Database(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        using (View view = db.OpenView(sql))
                        {
                            view.Execute();
                            db.Commit();
                        }
                    }
                }
                else
                    LogHelper.log("UpdateCacheVictorClientMSI ", "UpdateCacheVictorClientMSI: No Product Found");
            }
            catch (Exception ex)
            {
                LogHelper.log("UpdateCacheVictorClientMSI ", "UpdateCacheVictorClientMSI Exception : " + ex.Message);
            }
            LogHelper.log("UpdateCacheVictorClientMSI ", "UpdateCacheVictorClientMSI: Ending");
        }

        /// <summary>
        /// Unlike the previous two, this sets the named action's condition to '1'. That is always
        /// true, so the action runs whenever its sequence is reached.
        /// </summary>
        public static void UpdateUnifiedServerMSI()
        {
            LogHelper.log("UpdateUnifiedServerMSI ", "UpdateUnifiedServerMSI: Beginning");
            try
            {
                string cachedMsiPath = RegistryHelper.GetCachedInstaller(VAS_UpgradeCode);
                LogHelper.log("UpdateUnifiedServerMSI ", "UpdateUnifiedServerMSI cachedMsiPath: " + cachedMsiPath);
                if (!string.IsNullOrEmpty(cachedMsiPath))
                {
                    string sql = "UPDATE InstallExecuteSequence SET Condition='1' WHERE Action='GenerateTempVictorLicense'";
                    using (Database db = new Database(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        using (View view = db.OpenView(sql))
                        {
                            view.Execute();
                            db.Commit();
                        }
                    }
                }
                else
                    LogHelper.log("UpdateUnifiedServerMSI ", "UpdateUnifiedServerMSI: No Product Found");
            }
            catch (Exception ex)
            {
                LogHelper.log("UpdateUnifiedServerMSI ", "UpdateUnifiedServerMSI Exception : " + ex.Message);
            }
            LogHelper.log("UpdateUnifiedServerMSI ", "UpdateUnifiedServerMSI: Ending");

        }

        /// <summary>
        /// Removes the first launch condition mentioning NETFX45VERSION from the component's cached
        /// package. It does so only when the installed version is at or below a major.minor limit
        /// chosen per component. DashboardComponents.Features[comp] and its VersionInstalled are
        /// read outside any try, so a missing entry or null version throws to the caller.
        /// </summary>
        public static void RemoveDotNet45LaunchCondition(ComponentId comp)
        {
            Version cccTemp = DashboardComponents.Features[comp].VersionInstalled;
            // dmLimit is the highest allowed major version and dbLimit the highest minor allowed
            // at that major; any lower major passes whatever its minor.
            int dmLimit = 0;
            int dbLimit = 0;
            if(comp == ComponentId.VictorWebService)
            {
                dmLimit = 3;
                dbLimit = 41;
            }
            else
            {
                dmLimit = 2;
                dbLimit = 51;
            }

            // The version must not exceed the major.minor limit. For VictorWebService, 3.41 and 2.10 qualify
            // but 3.42 does not; for other components, 2.51 qualifies but 2.52 and 3.0 do not.
            if (cccTemp.Major < dmLimit || (cccTemp.Major == dmLimit && cccTemp.Minor <= dbLimit))
            {
                // No field supplies the upgrade code here. Global.GetInstallerUpgradeCode derives
                // it from the component's InstallFullFileName, and that code locates the cached
                // package.
                string cachedMsiPath = RegistryHelper.GetCachedInstaller(Global.GetInstallerUpgradeCode(DashboardComponents.Features[comp].InstallFullFileName));
                if (!string.IsNullOrEmpty(cachedMsiPath))
                {
                    try
                    {
                        using (QDatabase db = new QDatabase(cachedMsiPath, DatabaseOpenMode.Transact))
                        {
                            // FirstOrDefault takes only the first match; any further launch
                            // conditions containing NETFX45VERSION stay in the package.
                            var lc = db.LaunchConditions.AsEnumerable().FirstOrDefault(launchcond => launchcond.Condition.Contains("NETFX45VERSION"));
                            // If nothing matches, lc is null and this call throws. The catch then
                            // logs that the condition does not exist, and Commit is never reached,
                            // so the package is unchanged.
                            lc.Delete();
                            db.Commit();
                            LogHelper.log("RemoveDotNet45LaunchCondition ", string.Format("Removed Net45 Launch condition from cached msi for {0} ({1})", DashboardComponents.Features[comp].DisplayName, cachedMsiPath));
                        }
                    }
                    catch (Exception)
                    {
                        // Every exception in the block produces this same message; the exception
                        // text itself is not logged.
                        LogHelper.log("RemoveDotNet45LaunchCondition ", "Net45 launch condition does not exist");
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as RemoveDotNet45LaunchCondition, but with no version check. It finds the
        /// cached package by an inline upgrade code and deletes the first launch condition whose
        /// text contains the given fragment.
        /// </summary>
        public static void RemoveWebClientSDKLaunchCondition()
        {
            string cachedMsiPath = RegistryHelper.GetCachedInstaller("{19FCA3E0-6B18-41E6-9F12-F3BB582E5042}");// WebClientSDK_Upgradecode
            if (!string.IsNullOrEmpty(cachedMsiPath))
            {
                try
                {
                    using (QDatabase db = new QDatabase(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        // Contains is an ordinal, case-sensitive substring test, so the fragment
                        // must match the stored condition text exactly, including spacing and
                        // quotes.
                        var lc = db.LaunchConditions.AsEnumerable().FirstOrDefault(launchcond => launchcond.Condition.Contains("INSTALLDIR_WEBCLIENT And INSTALLBRAND_WEBCLIENT=\"LORMEZA\" And INSTALLDIR_CPK"));
                        lc.Delete();
                        db.Commit();
                        LogHelper.log("RemoveWebClientSDKLaunchCondition ", string.Format("Removed Connected Program Kit Launch condition from cached msi " + cachedMsiPath));
                    }
                }
                catch (Exception)
                {
                    LogHelper.log("RemoveWebClientSDKLaunchCondition ", "WebClientSDKLaunchConditionn does not exist");
                }
            }
        }

        /// <summary>
        /// Deletes the RemoveLeftoverFolders custom action and its SetProperties companion from the
        /// cached package of one of two components. Any other ComponentId leaves the path empty,
        /// and nothing happens.
        /// </summary>
        public static void DeleteCA_RemoveLeftoverFolders(ComponentId id)
        {
            string cachedMsiPath = string.Empty;
            if (id == ComponentId.Ccure9000Client)
            {
                cachedMsiPath = RegistryHelper.GetCachedInstaller(CCC_UpgradeCode);
            }
            else if (id == ComponentId.VictorApplicationServer)
            {
                cachedMsiPath = RegistryHelper.GetCachedInstaller(VAS_UpgradeCode);
            }

            // IsNullOrWhiteSpace also covers the string.Empty start value when id matched neither
            // branch.
            if (!string.IsNullOrWhiteSpace(cachedMsiPath))
            {
                try
                {
                    LogHelper.logDebug("msiHelper", "Deleting CustomAction RemoveLeftoverFolders...");
                    using (QDatabase db = new QDatabase(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        // Each deletion is guarded by a null check, so a package holding only one
                        // of the two actions, or neither, still reaches Commit without error.
                        var lc = db.CustomActions.AsEnumerable().FirstOrDefault(ca => ca.Action.Equals("RemoveLeftoverFolders.SetProperties"));
                        if (lc != null)
                        {
                            lc.Delete();
                            LogHelper.logDebug("msiHelper", "Deleted CustomAction RemoveLeftoverFolders.SetProperties");
                        }

                        // Equals is an exact ordinal match on the Action key, unlike the substring
                        // tests used for launch conditions above.
                        var lc2 = db.CustomActions.AsEnumerable().FirstOrDefault(ca => ca.Action.Equals("RemoveLeftoverFolders"));
                        if (lc2 != null)
                        {
                            lc2.Delete();
                            LogHelper.logDebug("msiHelper", "Deleted CustomAction RemoveLeftoverFolders");
                        }

                        // One Commit covers both deletions. If anything throws before it,
                        // disposing the transacted database discards both.
                        db.Commit();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.logDebug("msiHelper", string.Format("DeleteCA_RemoveLeftoverFolders exception {0}", ex.Message));
                }
            }
        }


        /// <summary>
        /// General form of the three UpdateCache methods. It sets InstallExecuteSequence.Condition
        /// for any action in the cached package of any upgrade code.
        /// </summary>
        public static void UpdateConditionInCachedMSI(string condition, string action, string upgradeCode)
        {
            LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI: Beginning");
            try
            {
                string cachedMsiPath = RegistryHelper.GetCachedInstaller(upgradeCode);
                LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI cachedMsiPath: " + cachedMsiPath);
                LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI condition: " + condition);
                LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI action: " + action);
                if (!string.IsNullOrEmpty(cachedMsiPath))
                {
                    // The ? markers are filled in order from the Record fields, condition first
                    // and then action, so neither value needs quoting or escaping in the SQL text.
                    string sql = "UPDATE InstallExecuteSequence SET Condition=? WHERE Action=?";
                    using (Database db = new Database(cachedMsiPath, DatabaseOpenMode.Transact))
                    {
                        // Null condition or action values become empty strings before they go into
                        // the parameter record.
                        using (View view = db.OpenView(sql))
                        using (Record parameters = new Record(condition ?? string.Empty, action ?? string.Empty))
                        {
                            view.Execute(parameters);
                            db.Commit();
                        }
                    }
                }
                else
                    LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI: No Product Found");
            }
            catch (Exception ex)
            {
                LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI Exception : " + ex.Message);
            }
            LogHelper.log("UpdateConditionInCachedMSI ", "UpdateConditionInCachedMSI: Ending");
        }



        /// <summary>
        /// Sets a Property table value in the package at the given path, inserting the row when
        /// none exists. The package is opened in Direct mode rather than Transact. The method
        /// returns false only when an exception occurs.
        /// </summary>
        public static bool AddPropertyToMsi(string msi, string property, string newvalue)
        {
            LogHelper.log("AddPropertyToMsi: msi is ", msi);
            LogHelper.log("AddPropertyToMsi: property to modify or add is ", property);
            LogHelper.log("AddPropertyToMsi: new value for proerty is ", newvalue);
            int countvalue = 0;
            try
            {
                using (var qdb = new QDatabase(msi, DatabaseOpenMode.Direct))
                {
                    // The query is deferred: it is read once for Count and again for the foreach.
                    var items = from p in qdb.Properties
                                where p.Property == property
                                select p;
                    // Property is the key of the Property table, so at most one row matches and
                    // countvalue is 0 or 1.
                    countvalue = items.AsEnumerable().Count();
                    foreach (var item in items.AsEnumerable())
                    {
                        item.Value = newvalue;
                    }
                    qdb.Commit();
                    qdb.Close();
                }

                // The insert opens a second session because the first is already committed and
                // closed. For example, a property absent from the package gives count 0, skips the
                // update loop and commits nothing, then is inserted here.
                if (countvalue == 0)
                {
                    using (var qdb = new QDatabase(msi, DatabaseOpenMode.Direct))
                    {

                        Property_ readOnly1 = qdb.Properties.NewRecord();
                        readOnly1.Property = property;
                        readOnly1.Value = newvalue;
                        readOnly1.Insert();
                        qdb.Commit();
                        qdb.Close();
                    }
                }
                LogHelper.log("AddPropertyToMsi: Succeeded", "The property table has been modified.");
                // True covers both the update path and the insert path; a failure in either
                // session goes to the catch and returns false.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.log("AddPropertyToMsi: failed, ", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Extracts files from a package into outputPath, or only the listed files when filesList
        /// is given. The package's own folder is used as the source directory. Any exception is
        /// logged and returns false.
        /// </summary>
        public static bool ExtractMSI(string msi, string outputPath, List<string> filesList = null)
        {
            LogHelper.log("ExtractMSI ", "ExtractMSI: Beginning");

            try
            {
                FileInfo file = new FileInfo(msi);
                // The folder containing the package is passed as the source directory, and
                // outputPath as the working directory that receives the files.
                string sourcePath = file.Directory.ToString();
                using (InstallPackage package = new InstallPackage(msi, DatabaseOpenMode.ReadOnly, sourcePath, outputPath))
                {
                    LogHelper.log("ExtractMSI", "Attempting to extract files from " + msi + ".");
                    // An empty but non-null list takes this branch rather than the extract-all
                    // branch.
                    if (filesList != null)
                    {
                        package.ExtractFiles(filesList);
                    }
                    else
                    {
                        package.ExtractFiles();
                    }

                    LogHelper.log("ExtractMSI: Succeeded", "Files from " + msi + " have been extracted to " + outputPath + ".");

                }
                LogHelper.log("ExtractMSI ", "ExtractMSI: Ending");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.log("ExtractMSI ", "ExtractMSI Exception : " + ex.Message);
                return false;
            }
        }
    }
}
