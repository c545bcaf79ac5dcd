/*
 * Sets up password authentication for the local event socket configuration and stores the password
 * for later use. CreateAndHashFreeSwitchPassword makes a random password, writes only a salted
 * SHA-512 hash of it into event_socket.conf.xml, and hands the plain password back through its out
 * parameter. The caller passes that value to EncryptAndAddPasswordToDB, which encrypts it and
 * saves it through SqlHelper. ConfigureConfDirectoryAccess removes the built-in Users group from
 * the conf folder's ACL. Global.FreeSwitchNeedsUpgraded looks for the "authentication-hash" text
 * that this code adds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Dashboard.Helpers
{
    public class FreeSwitchHelper
    {
        /// <summary>
        /// The out password is always set to a new 25-character random string, even when the config
        /// file is missing and nothing is written.
        /// </summary>
        public static void CreateAndHashFreeSwitchPassword(out string password)
        {
            password = PasswordHelper.GenerateRandomString(25);
            LogHelper.log("CreateAndHashFreeSwitchPassword", "FreeSwitch: Generate random password");

            string eventSocketFile = @"C:\Program Files\FreeSWITCH\conf\autoload_configs\event_socket.conf.xml";

            if (File.Exists(eventSocketFile))
            {
                XDocument fsDoc = XDocument.Load(eventSocketFile);
                // Removes every element anywhere in the document whose name attribute is exactly
                // "password", so the plain-text parameter is gone and only the hash added below
                // authenticates. Elements with no name attribute cast to null and are kept.
                fsDoc.Descendants()
                    .Where(x => (string)x.Attribute("name") == "password")
                    .Remove();

                // Set algorithm used for password - 6 = SHA-512
                short algorithm = 6;

                // Generate Salt
                string salt = PasswordHelper.GenerateRandomString(25);
                LogHelper.log("CreateAndHashFreeSwitchPassword", "Salt generated.");

                // Hash password and salt
                string hash = PasswordHelper.GetHash(password, salt, Global.HashAlgorithm.SHA512);
                LogHelper.log("CreateAndHashFreeSwitchPassword", "Hash generated.");

                // Create Salt/Hash string
                string saltHash = $"${algorithm}${salt}${hash}";
                LogHelper.log("CreateAndHashFreeSwitchPassword", "SaltHash created.");

                XElement passwordElement = new XElement("param");
                passwordElement.Add(new XAttribute("name", "authentication-hash"));
                passwordElement.Add(new XAttribute("value", saltHash));

                // Requires a root "configuration" element with a "settings" child. This method has
                // no try/catch, so a missing element, or a load or save failure, goes up to the
                // caller.
                fsDoc.Element("configuration").Element("settings").Add(passwordElement);
                fsDoc.Save(eventSocketFile);
            }
        }

        /// <summary>
        /// Errors are only logged, so a caller cannot tell whether the ACL changed.
        /// </summary>
        public static void ConfigureConfDirectoryAccess()
        {
            LogHelper.log("FreeSwitchHelper.ConfigureConfDirectoryAccess", "Configure ACL for the conf folder.");
            var confDir = @"C:\Program Files\FreeSWITCH\conf";
            if (Directory.Exists(confDir))
            {
                try
                {
                    var dirInfo = new DirectoryInfo(confDir);
                    DirectorySecurity dirAcl;
                    dirAcl = dirInfo.GetAccessControl();
                    // Turns off inheritance and copies the inherited rules in as explicit ones.
                    // Without the copy, inherited Users rules could not be removed on this folder.
                    dirAcl.SetAccessRuleProtection(true, true);
                    dirInfo.SetAccessControl(dirAcl);
                    // Re-read after saving so the copied rules show up as explicit entries in the
                    // loop below.
                    dirAcl = dirInfo.GetAccessControl();
                    SecurityIdentifier BUILTIN_USERS = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                    // Only explicit rules are listed, with identities as SIDs, so they can be
                    // compared directly with the Users SID.
                    foreach (FileSystemAccessRule rule in dirAcl.GetAccessRules(true, false, typeof(SecurityIdentifier)))
                    {
                        if (rule.IdentityReference == BUILTIN_USERS)
                        {
                            dirAcl.RemoveAccessRule(rule);
                        }
                    }
                    // The ACL is written back once, after every matching Users rule has been
                    // removed from the in-memory copy.
                    dirInfo.SetAccessControl(dirAcl);
                }
                catch (Exception ex)
                {
                    LogHelper.log("FreeSwitchHelper.ConfigureConfDirectoryAccess: Error - ", ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs only when the file named by Global.ApplicationPassphraseFile exists after
        /// environment expansion; otherwise it logs and returns. Every exception is logged and
        /// swallowed, so a failed encryption or database write is not reported to the caller.
        /// </summary>
        public static void EncryptAndAddPasswordToDB(string password)
        {
            try
            {
                var securityFile = Environment.ExpandEnvironmentVariables(Global.ApplicationPassphraseFile) ?? "";
                if (File.Exists(securityFile))
                {
                    LogHelper.log("FreeSwitchHelper.EncryptAndAddPasswordToDB", "FreeSwitch: Attempting to encrypt password.");

                    // Encrypt password
                    var encryptedFreeSwitchPassword = ACVS.Enterprise.Common.EncryptionUtilities.EncryptionSupport.StorageSymmetricEncryption.Encrypt(password,
                        true);

                    LogHelper.log("FreeSwitchHelper.EncryptAndAddPasswordToDB", "FreeSwitch: Adding password to the db.");

                    // Add encrypted FreeSwitch password to DB - XF distributed
                    SqlHelper.AddFreeSwitchPasswordToDB(encryptedFreeSwitchPassword);
                }
                else
                {
                    LogHelper.log("FreeSwitchHelper.EncryptAndAddPasswordToDB", "Unable to encrypt password as security file missing - " + securityFile);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("FreeSwitchHelper.EncryptAndAddPasswordToDB: Error - ", ex.Message);
            }
        }
    }
}
