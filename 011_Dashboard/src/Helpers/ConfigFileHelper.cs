/*
 * Carries three service config files across an upgrade and hardens one of them. BackupConfigsFiles
 * moves each file from the install folder recorded in the registry into a data folder under
 * ProgramData. MergeCrossFireConfigFiles later reads those same backup paths and merges each into
 * the matching file under the install-directory parameter through ConfigMergeHelper.DoMerge, so
 * the backup must run first. Both methods walk configFiles in order and stop with false at the
 * first failure. SetMessageEncryption separately edits the main server config's WCF netTcp binding
 * to use message security.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Dashboard.Models;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Manage Config files, e.g. for CrossFire Server
    /// </summary>
    public class ConfigFileHelper
    {
        const string VIDEOEDGECONFIGFILENAME = "AD.VideoEdge.DriverService.exe.config";
        const string CROSSFIRECOMPONENTFRAMEWORKCONFIGFILENAME = @"LanneDex.CrossFire.ServerComponentFramework.exe.config";
        const string CROSSFIRECONFIGFILENAME = "LanneDex.CrossFire.Server.exe.config";

        /// <summary>
        /// Order matters for early exits, because a failure on one file leaves the later files
        /// untouched. Only the last entry lives in a ServerComponents subfolder; the others sit at
        /// the folder root.
        /// </summary>
        public static string[] configFiles = { CROSSFIRECOMPONENTFRAMEWORKCONFIGFILENAME, CROSSFIRECONFIGFILENAME, VIDEOEDGECONFIGFILENAME };

        /// <summary>
        /// Moves, rather than copies, each config from the registry's Crossfire InstallDir into
        /// %ProgramData%\Renvenor. Returns false at the first failure, and files already moved stay
        /// moved.
        /// </summary>
        public static bool BackupConfigsFiles()
        {
            LogHelper.log("BackupConfigs", "BackupCrossFireConfig: Starting");
            // Read from the registry rather than from the install-directory parameter that the
            // merge uses.
            string CrossFireDIR = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Renvenor\Crossfire\", "InstallDir");
            LogHelper.log("BackupConfigs", "BackupCrossFireConfig: CrossFireDIR : " + CrossFireDIR);
            // This is the same folder MergeCrossFireConfigFiles reads from, so the two methods
            // must agree on it.
            string renvenorDataFolder = System.IO.Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Renvenor");
            LogHelper.log("BackupConfigs", "BackupCrossFireConfig: renvenorDataFolder : " + renvenorDataFolder);

            // do the backup
            foreach (string configFile in configFiles)
            {
                string SourceFile = string.Empty;
                if (configFile != VIDEOEDGECONFIGFILENAME)
                {
                    SourceFile = System.IO.Path.Combine(CrossFireDIR, configFile);
                }
                else
                {
                    SourceFile = System.IO.Path.Combine(CrossFireDIR, "ServerComponents", configFile);
                }

                string DestFile = System.IO.Path.Combine(renvenorDataFolder, configFile);
                LogHelper.log("BackupConfigs", "BackupCrossFireConfig: ConfigFile : " + configFile);
                LogHelper.log("BackupConfigs", "BackupCrossFireConfig: SourceFile : " + SourceFile);
                LogHelper.log("BackupConfigs", "BackupCrossFireConfig: DestFile : " + DestFile);

                try
                {
                    LogHelper.log("BackupConfigs", "BackupCrossFireConfig: Copying " + SourceFile + " to " + DestFile);
                    // File.Move throws if the destination exists, so an older backup is deleted
                    // first; that old backup is then gone even if the move fails.
                    if (File.Exists(DestFile))
                    {
                        File.Delete(DestFile);
                    }

                    // A missing source file also throws here and ends the loop with false.
                    File.Move(SourceFile, DestFile);
                    LogHelper.log("BackupConfigs", "BackupCrossFireConfig: Successfully copied " + SourceFile + " to " + DestFile);
                }
                catch (Exception e)
                {
                    LogHelper.log("BackupConfigs", "BackupCrossFireConfig:  The process failed: " + e.ToString());
                    return false;
                }
            }

            LogHelper.log("BackupConfigs", "BackupCrossFireConfig: Ended");
            return true;
        }

        public static bool MergeCrossFireConfigFiles()
        {
            LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: Starting");
            // Uses the trimmed install-directory parameter. First throws if the parameter is
            // absent, and because this happens before the loop's try, the exception reaches the
            // caller.
            string INSTALLDIR = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: INSTALLDIR : " + INSTALLDIR);
            string renvenorDataFolder = System.IO.Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Renvenor");
            LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: renvenorDataFolder : " + renvenorDataFolder);

            foreach (string configFile in configFiles)
            {
                string SourceBackupFile = System.IO.Path.Combine(renvenorDataFolder, configFile);
                string DestFile = string.Empty;
                if (configFile != VIDEOEDGECONFIGFILENAME)
                {
                    // Mirrors the backup layout: the driver-service file goes one level deeper in
                    // ServerComponents, and the rest sit directly in the install subfolder.
                    DestFile = System.IO.Path.Combine(INSTALLDIR, "Crossfire", configFile);
                }
                else
                { 
                    DestFile = System.IO.Path.Combine(INSTALLDIR, "Crossfire", "ServerComponents", configFile);
                }

                LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: ConfigFile : " + configFile);
                LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: SourceBackupFile : " + SourceBackupFile);
                LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: DestFile : " + DestFile);
                try
                {
                    LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: Merging " + SourceBackupFile + " with " + DestFile);
                    // MergeConfig already catches DoMerge's exceptions and returns false, so the
                    // catch below is reached only by failures in the surrounding log calls.
                    if (!MergeConfig(SourceBackupFile, DestFile)) 
                    {
                        LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: failed to merge " + configFile);
                        return false;
                    }
                    LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: Successfuly merged " + SourceBackupFile + " with " + DestFile);
                }
                catch (Exception e)
                {
                    LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig:  The process failed: " + e.ToString());
                    return false;
                }
            }
         
            LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: Ended successfully");
            return true;
        }

        /// <summary>
        /// Adapts ConfigMergeHelper.DoMerge to a boolean: any exception is logged with its full
        /// text and reported as false.
        /// </summary>
        private static bool MergeConfig(string SourceBackupFile, string DestFile)
        {
            try
            {
                LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: Merging " + SourceBackupFile + " with " + DestFile);
                ConfigMergeHelper.DoMerge(SourceBackupFile, DestFile);
                LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig: Successfuly merged " + SourceBackupFile + " with " + DestFile);
            }
            catch (Exception e)
            {
                LogHelper.log("MergeCrossFireConfig", "MergeCrossFireConfig:  The process failed: " + e.ToString());
                return false;
            }

            return true;
        }


        public enum helperPacketItems
        {
            INSTALLDIR, 
        }


        /// <summary>
        /// Forces message-level security on each netTcpBinding child that has an attribute valued
        /// ServiceBinding, in the main server config under the install directory. Returns true only
        /// when the file was found, a binding matched and the save succeeded. A missing file, a
        /// missing bindings or netTcpBinding section, or any exception gives false.
        /// </summary>
        public static bool SetMessageEncryption()
        {
            bool IsChanged = false;

            string configFile = CROSSFIRECONFIGFILENAME;
            string CrossFireConfigFileWithPath = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value, "Crossfire", configFile);

            try
            {
                // file exist
                if (File.Exists(CrossFireConfigFileWithPath))
                {
                    // Element lookups use plain names with no XML namespace and take only the
                    // first bindings and the first netTcpBinding found anywhere in the document.
                    XDocument doc = XDocument.Load(CrossFireConfigFileWithPath);

                    //Lets get all Bindings

                    // find end of required for Crossfire 6.0 SU6a
                    XElement bindingsSection = doc.Descendants("bindings").FirstOrDefault();
                    if (bindingsSection != null)
                    {
                        // find the netTcpbindings
                        XElement netTcpBinding = bindingsSection.Descendants("netTcpBinding").FirstOrDefault();
                        if(netTcpBinding != null)
                        {
                            // enumerate each binding and search for the name attribute ServiceBinding
                            foreach (XElement xElement in netTcpBinding.Elements())
                            {
                                foreach (XAttribute xAttribute in xElement.Attributes())
                                {
                                    // Any attribute counts, not only name: a binding whose name is
                                    // ServiceBinding matches, and so would one with that value in
                                    // another attribute.
                                    if (xAttribute.Value.Equals("ServiceBinding"))
                                    {

                                        // find the Security element in the ServiceBinding
                                        XElement securityElement = xElement.Descendants("security").FirstOrDefault();

                                        if (securityElement == null)
                                        {
                                            // if security does not exists, create one with the value set as mode = Message
                                            LogHelper.log("SetMessageEncryption", " Add Security attribute mode=Message to netTcpbinding ");

                                            XElement newSecurity = new XElement("security", new XAttribute("mode", "Message"));
                                            xElement.Add(newSecurity);
                                            IsChanged = true;
                                        }
                                        // security exist
                                        else
                                        {
                                            // set the mode attribute value to Message
                                            LogHelper.log("SetMessageEncryption", "  Set Security attribute mode=Message in netTcpbinding");
                                            securityElement.SetAttributeValue("mode", "Message");
                                            IsChanged = true;
                                        }

                                        // save
                                        if (IsChanged)
                                        {
                                            // The file is overwritten in place with indented
                                            // formatting; passing null for the encoding makes
                                            // XmlTextWriter write UTF-8.
                                            XmlTextWriter xmlTextWriter = new XmlTextWriter(CrossFireConfigFileWithPath, null);

                                            xmlTextWriter.Formatting = Formatting.Indented;
                                            doc.Save(xmlTextWriter);
                                            xmlTextWriter.Close();
                                            // The break leaves only the attribute loop; the outer
                                            // loop goes on to the next binding element.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                LogHelper.log("SetMessageEncryption: ", "Error updating Config file " + e.Message);
                // Resets the result so that a failed load or save reports false even after the
                // element was changed in memory.
                IsChanged = false;
            }

            return IsChanged;
        }

    }
}
