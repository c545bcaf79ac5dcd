/*
 * Runs the installer dashboard's pre-install checks: the operating system level, free disk space
 * per drive, and a configuration check for each component that returns a pass flag and a message
 * for the user. The checks read the shared parameter store ParamComponents.Parameters and the
 * feature and prerequisite states in DashboardComponents. They query the machine through IIS,
 * registry, SQL, WMI, domain and port helpers. IsComponentConfigValid hands one component to its
 * private validator; several validators write password parameters back with quotes doubled and
 * record them in a static set, so the next pass reads them as entered. IsConfigValid_SQL can mark
 * the collation-fix operation that IsEnoughSpace counts, and can change
 * ParamComponents.ServerType, so the order of calls matters.
 */
using Dashboard.Helpers;
using Dashboard.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace Dashboard.Models
{
    /// <summary>
    /// Mixes static checks with instance checks; there are no instance fields, so validators share
    /// only the static EscapedPasswords set and the global parameter, feature and operation stores.
    /// </summary>
    class Validation
    {
        /// <summary>
        /// Port probed by IsPortFree for the update repository and the camera firmware repository,
        /// and only when no installed UpdateFileServer prerequisite is present.
        /// </summary>
        private static int UpdateServerPort = 8989;

        /// <summary>
        /// Password values already written back with their quotes doubled. A later validation pass
        /// reads such a value as entered, so its quotes are not doubled again.
        /// </summary>
        private static readonly HashSet<string> EscapedPasswords = new HashSet<string>();

        /// <summary>
        /// Gives a value of EscapedPasswords back with its quotes single again; any other value as it is.
        /// </summary>
        private static string AsEntered(string password)
        {
            // Example: a stored value a""b that is in the set comes back as a"b, while the same
            // text typed by a user and never added to the set is returned unchanged.
            return EscapedPasswords.Contains(password) ? password.Replace("\"\"", "\"") : password;
        }

        public static bool UserHasIntegrations()
        {
            // Reads only one flag: the result is false when the FireFramework feature's install
            // file exists and true otherwise.
            if (DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps an IPv6 literal in square brackets and returns any other name unchanged. Only
        /// names containing a colon are examined. A lone leading or trailing bracket is balanced
        /// first so the parse sees a complete pair, but the result is rebuilt from the original
        /// input. Example: fe80::1 parses as IPv6 and comes back as [fe80::1]; a plain host name
        /// without a colon is returned at once.
        /// </summary>
        public static string GetFinalName(string vASName)
        {
            try
            {
                string TempName = vASName;
                if (TempName.Contains(':'))
                {
                    if (TempName[0] == '[' && TempName[TempName.Length - 1] != ']')
                    {
                        TempName = TempName + "]";
                    }
                    if (TempName[0] != '[' && TempName[TempName.Length - 1] == ']')
                    {
                        TempName = "[" + TempName;
                    }
                    IPAddress ip;
                    // A name that does not parse leaves ip null; the property access below then
                    // throws and the catch returns the input unchanged, which is how colon-bearing
                    // names that are not addresses fall through.
                    IPAddress.TryParse(TempName, out ip);
                    if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        // Rebuilt from the original input, adding only the bracket that is
                        // missing, so an input already written as [address] is returned as it
                        // came.
                        TempName = vASName;
                        if (TempName[0] != '[')
                        {
                            TempName = "[" + TempName;
                        }
                        if (TempName[TempName.Length - 1] != ']')
                        {
                            TempName = TempName + "]";
                        }

                        return TempName;
                    }
                }
                return vASName;
            }
            catch
            {
                return vASName;
            }
        }

        internal static bool IsLangPackInstallRequired()
        {
            bool returnVal = false;

            // Only the AllVictorOnly and VictorClientOnly ISO types can need the language pack;
            // for every other ISO type the result stays false and nothing else is checked.
            var iso = IsoHelper.GetIsoType();
            if (iso == IsoHelper.IsoTypes.AllVictorOnly ||
                    iso == IsoHelper.IsoTypes.VictorClientOnly)
            {
                // An installed UnifiedLanguagePack feature answers true at once; the registry
                // search below runs only when it is not installed.
                if (DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsInstalled)
                    returnVal = true;

                //look for language packs of any version in compatible version registry
                if (!returnVal)
                {
                    returnVal = UnifiedLanguagePackVersionFinder.IsVictorClientLangPack();
                }
            }

            return returnVal;
        }

        internal static bool IsMinimumOs()
        {
            bool returnVal = false;

            // Major version 7 or more passes and below 6 fails; within major 6 a minimum build
            // applies per minor version: 6.0 always fails, 6.1 needs build 7601, 6.2 needs 9200
            // and 6.3 needs 9600. Example: 6.1.7600 fails while 6.1.7601 passes; 5.2 fails on the
            // major check alone.
            OperatingSystem os = System.Environment.OSVersion;

            //Operating System Version
            //------------------ -------
            //Windows 8.1        6.3*
            //Windows Server 2012 R2 6.3*
            //Windows 8          6.2
            //Windows Server 2012	6.2
            //Windows 7	         6.1
            //Windows Server 2008 R2	6.1
            //Windows Server 2008	6.0

            if (os.Version.Major < 6)
            {
                returnVal = false;
            }
            else if (os.Version.Major == 6)
            {
                switch (os.Version.Minor)
                {
                    case 0:
                        returnVal = false;
                        break;
                    case 1:
                        if (os.Version.Build >= 7601)
                        { returnVal = true; }
                        else
                        {
                            returnVal = false;
                        }
                        break;

                    case 2:
                        if (os.Version.Build >= 9200)
                        { returnVal = true; }
                        else
                        {
                            returnVal = false;
                        }
                        break;

                    case 3: // Windows 8.1 and 2012 R2
                        if (os.Version.Build >= 9600) // Windows 8.1 and 2012 R2
                        { returnVal = true; }
                        else
                        {
                            returnVal = false;
                        }
                        break;

                    // A minor version above 3 under major 6 passes without any build test.
                    default:
                        returnVal = true;
                        break;
                }
            }
            else if (os.Version.Major > 6)
            {
                returnVal = true;
            }

            return returnVal;
        }

        /// <summary>
        /// This test the drive to check if it has enough space. this test will include what other install features are at
        /// IsSelectedForInstall=true
        /// </summary>
        /// <param name="installDrive">One Character to indicate what drive to check.</param>
        /// <param name="errorMessage"></param>
        /// <param name="userPromptMessage"></param>
        /// <returns></returns>
        internal bool IsEnoughSpace(string installDrive, out string errorMessage, out string userPromptMessage)
        {
            // Returns true, not false, whenever the sizes cannot be computed or drive C's free
            // space cannot be read, so an unreadable state does not block the install. The out
            // messages build up per failing drive: userPromptMessage starts from the
            // NoDiskSpacePrompt resource and gains a line for each shortfall, while errorMessage
            // keeps only the last one.
            errorMessage = string.Empty;

            bool enoughSpace = true;
            // Coalesced to empty so the appends below never start from null.
            userPromptMessage = Dashboard.Properties.Resources.NoDiskSpacePrompt ?? "";
            
            // Calculate space required for RENVENOR programs
            double RenvenorFilesGBCCure = 0, RenvenorFilesGBVictor = 0, PrereqsGB = 0, LargestFeatureGB = 0;
            try
            {
                // The CCure total counts selected Renvenor features plus Renvenor prerequisites
                // that still need installing, at their raw size. The victor total and the
                // prerequisite total use a 1.5 factor over everything selected or needed.
                RenvenorFilesGBCCure = DashboardComponents.Features.Where(c => c.Value.IsSelectedForInstall == true && c.Value.IsRenvenorProduct == true)
                                                               .Sum(c => c.Value.InstallFileSizeInGB)
                                 + DashboardComponents.Prerequisites.Where(c => c.IsRenvenorProduct == true && c.NeedsInstall == true).Sum(c => c.InstallFileSizeInGB);

                RenvenorFilesGBVictor = DashboardComponents.Features.Where(c => c.Value.IsSelectedForInstall == true)
                                                               .Sum(c => (c.Value.InstallFileSizeInGB * 1.5));

                PrereqsGB = DashboardComponents.Prerequisites.Where(c => c.NeedsInstall)
                                                              .Sum(c => (c.InstallFileSizeInGB * 1.5));

                // Max over an empty sequence throws InvalidOperationException, so with no feature
                // selected the catch below logs and the method returns true without checking any
                // drive.
                LargestFeatureGB = DashboardComponents.Features.Where(c => c.Value.IsSelectedForInstall == true)
                                                               .Max(c => (c.Value.InstallFileSizeInGB * 1.5));

            }
            catch (Exception ex)
            {
                LogHelper.log("Validation", "Unable to determine required size for installation." + ex.Message);
                // Reached on any failure of the size queries above; true lets the install proceed
                // with no drive checked.
                return true;
            }

            // With VictorExpress selected, C's Renvenor share triples and both the victor and
            // prerequisite totals double, while LargestFeatureGB is not scaled. With the numbers
            // of the worked example below, CCure becomes 6, victor 9 and largest stays 3, so C
            // needs 9.00 GB and the install drive 9.00 GB.
            if (DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall)
            {
                RenvenorFilesGBCCure *= 3;
                RenvenorFilesGBVictor *= 2;
                PrereqsGB *= 2;
            }

            // Worked example: a 2 GB Renvenor feature and a 1 GB feature are selected, and no
            // prerequisites need installing. CCure = 2, victor = 3 × 1.5 = 4.5, and largest = 2 ×
            // 1.5 = 3. C needs 2 + 0 + 3 = 5.00 GB and the install drive 4.50 GB. With C as the
            // install drive, the two add up to 9.50 GB.
            double cRequired = Math.Round(RenvenorFilesGBCCure + PrereqsGB + LargestFeatureGB, 2);
            double installDriveRequired = Math.Round(RenvenorFilesGBVictor, 2);

            // When the install drive is C, both totals are charged to C and the separate
            // install-drive check further down is skipped.
            if (installDrive.Equals("c", StringComparison.InvariantCultureIgnoreCase))
            {
                cRequired = cRequired + installDriveRequired;
            }

            // Increase requirements for VAS new
            if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall &&
                        DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.New)
            {
                //add some to the C drive space requirement.
                cRequired += 2;
            }

            // GetFreeHdSizeInGB takes only the drive letter and returns -1 when the drive is not
            // found, not ready or cannot be read.
            double freeGBC = GetFreeHdSizeInGB("c");

            if (freeGBC < 0)
            {
                LogHelper.log("Validation", "Unable to determine disc space size for 'C' drive.");
                // An unreadable C drive ends the check with true rather than blocking the install.
                return true;
            }

            // Adding SQL housekeeping to get sort out the bundling mess
            if (InstallOperations.Operations[InstallOperationId.CollationFix].IsSelectedToRun)
            {
                // The CollationFix operation is selected by IsConfigValid_SQL for an instance that
                // needs the collation fix. The instance size arrives in MB and is added as GB
                // rounded to two places: 2048 MB adds 2.00 GB, and 0 adds nothing.
                double instanceSize = SqlHelper.GetTotalInstanceSizeInMB();
                cRequired += (instanceSize == 0 ? instanceSize : Math.Round(instanceSize / 1024.00, 2 ));
            }

            // A shortfall on C does not return early, so the install drive is still checked and
            // both lines can reach userPromptMessage.
            if (freeGBC < cRequired)
            {
                LogHelper.log("Validation", "Not Enough disk Space. Drive C requires a minimum of " + cRequired.ToString("0.00") + "GB, drive only has " + freeGBC.ToString("0.00") + "GB");
                errorMessage = "Not Enough disk Space. Drive C requires a minimum of " + cRequired.ToString("0.00") + "GB";
                userPromptMessage = userPromptMessage + "\r\n\r\nDrive C requires a minimum of " + cRequired.ToString("0.00") + "GB";
                enoughSpace = false;
            }
            else
            {
                LogHelper.log("Validation", "C drive space needed: "
                                    + cRequired.ToString("0.00")
                                    + " GB,  space available: "
                                    + freeGBC.ToString("0.00")
                                    + " GB");
            }

            if (!installDrive.Equals("c", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only a drive other than C gets its own check; a failure here overwrites the
                // errorMessage written for C.
                double freeGBInstallDrive = GetFreeHdSizeInGB(installDrive);

                // With VictorExpress selected the Renvenor total is charged to the install drive
                // as well. In the Express example above with D as the install drive, D needs 9 + 6
                // = 15.00 GB while C needs 9.00 GB.
                if (DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall)
                {
                    installDriveRequired += RenvenorFilesGBCCure;
                }

                // check installation disk
                if (freeGBInstallDrive < 0)
                {
                    // Unlike C, an unreadable install drive only logs; enoughSpace keeps whatever
                    // the C check left.
                    LogHelper.log("Validation", "Unable to determine disc space size for '" + installDrive + "' drive.");
                }
                else if (freeGBInstallDrive < installDriveRequired)
                {
                    LogHelper.log("Validation", "Not Enough disk Space. Drive " + installDrive + " requires a minimum of " + installDriveRequired.ToString("0.00") + "GB, drive only has " + freeGBInstallDrive.ToString("0.00") + "GB");
                    errorMessage = "Not Enough disk Space. Drive " + installDrive + " requires a minimum of " + installDriveRequired.ToString("0.00") + "GB";
                    userPromptMessage = userPromptMessage + "\r\n\r\nDrive " + installDrive + " requires a minimum of " + installDriveRequired.ToString("0.00") + "GB";
                    enoughSpace = false;
                }
                else
                {
                    LogHelper.log("Validation", installDrive + " install drive space needed: "
                                        + installDriveRequired.ToString("0.00")
                                        + " GB,  space available: "
                                        + freeGBInstallDrive.ToString("0.00")
                                        + " GB");
                }
            }

            // True unless some readable drive had less free space than it needs.
            return enoughSpace;
        }

        public double GetFreeHdSizeInGB(string drive)
        {
            // Expects a bare drive letter such as d, which becomes the root name d:\ that
            // DriveInfo.Name reports, matched ignoring case. A value that already ends in a colon
            // would never match and yields -1.
            drive = drive + ":\\";

            try
            {
                foreach (DriveInfo d in DriveInfo.GetDrives())
                {
                    // Drives that are not ready, such as an optical drive with no disc, are
                    // skipped and so yield -1 like an unknown letter.
                    if (d.IsReady == true && d.Name.Equals(drive, StringComparison.InvariantCultureIgnoreCase))
                    {
                        long freespacebytes = d.AvailableFreeSpace;

                        // Divides by 1073741824, that is 2^30, and rounds to two places; for
                        // example 53687091200 free bytes give 50.00.
                        return Math.Round(double.Parse(freespacebytes.ToString()) / 1073741824, 2);
                    }
                }
            }
            catch (Exception)
            {
                // -1 is the single failure value for both an exception and no matching drive;
                // callers test for a negative result.
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Determine if a component's config is fine. This accounts it not being installed yet. Only for VAS, this also
        /// accounts for if it is installed.
        /// 
        /// This method assumes it will be call on a select new install of this feature.
        /// </summary>
        /// <param name="component">Component to validate.</param>
        /// <param name="errorMessage">Error, if any</param>
        /// <returns>errorMessage == string.Empty</returns>
        internal bool IsComponentConfigValid(ComponentId component, out string errorMessage)
        {
            // This lookup runs for every component before dispatch, so a vWCServer parameter
            // tagged for VictorWebClient must exist or First throws InvalidOperationException.
            string webServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.vWCServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
            bool returnVal = true;
            errorMessage = string.Empty;

            // Each case passes errorMessage to one validator. The message matters mainly on a
            // false result, though the VAS and SQL validators can leave a warning beside a true
            // one.
            switch (component)
            {
                case ComponentId.VictorApplicationServer:
                    returnVal = IsConfigValid_VAS(out errorMessage);
                    break;

                case ComponentId.Ccure9000Client:
                    returnVal = IsConfigValid_CCureClient(out errorMessage);
                    break;

                case ComponentId.VictorClient:
                    returnVal = IsConfigValid_victorClient(out errorMessage);
                    break;

                case ComponentId.CcureLegacyWebClient:
                    returnVal = IsConfigValid_CcureLegacyWebClient(out errorMessage);
                    break;

                case ComponentId.CcureGoWebService:
                    returnVal = IsConfigValid_CcureGoWebService(out errorMessage);
                    break;

                case ComponentId.VictorWebService:
                    returnVal = IsConfigValid_VictorWebService(out errorMessage);
                    break;

                case ComponentId.UnifiedLanguagePack:
                    returnVal = IsConfigValid_UnifiedLanguagePack(out errorMessage);
                    break;

                case ComponentId.CcurePortalWeb:
                    returnVal = IsConfigValid_CcurePortalWeb(out errorMessage);
                    break;

                case ComponentId.CCPortal:
                    returnVal = IsConfigValid_CCPortal(out errorMessage);
                    break;

                case ComponentId.VictorWebClient:
                    returnVal = IsConfigValid_VictorWebClient(out errorMessage, component);
                    break;

                case ComponentId.CCureWebClient:
                    returnVal = IsConfigValid_CCureWebClient(out errorMessage, component);
                    break;

                case ComponentId.Ccure9000EvaluationVictorApplicationServer:
                    returnVal = IsConfigValid_Ccure9000EvalVictorAppServer(out errorMessage);
                    break;

                case ComponentId.Ccure9000EvaluationClient:
                    returnVal = IsConfigValid_Ccure9000EvalClient(out errorMessage);
                    break;

                case ComponentId.SqlServer:
                    returnVal = IsConfigValid_SQL(out errorMessage);
                    break;

                case ComponentId.VictorExpress:
                    returnVal = IsConfigValid_VictorExpress(out errorMessage);
                    break;

                case ComponentId.CCUREAutoUpdateServer:
                    returnVal = IsConfigValid_CCUREAutoUpdate(out errorMessage);
                    break;

                case ComponentId.victorClientAutoUpdatePackage:
                    returnVal = IsConfigValid_PushUpgradeServer(out errorMessage);
                    break;

                case ComponentId.CCUREAutoUpdateClient:
                    returnVal = IsConfigValid_CCUREClientAutoUpdate(out errorMessage);
                    break;

                case ComponentId.IncUpdateRepository:
                    returnVal = IsConfigValid_UpdateRepository(out errorMessage);
                    break;

                case ComponentId.CamFirmRepository:
                    returnVal = IsConfigValid_CamFirmRepository(out errorMessage);
                    break;

                case ComponentId.ElectronClient:
                    returnVal = IsConfigValid_ElectronClient(out errorMessage);
                    break;

                case ComponentId.BodyWornCamera:
                    returnVal = IsConfigValid_BodyWornCamera(out errorMessage);
                    break;

                case ComponentId.OffloadServer:
                    returnVal = IsConfigValid_OffloadServer(out errorMessage);
                    break;

                // Both AD SDK setup variants share one prerequisite check.
                case ComponentId.ADSDKSetup:
                case ComponentId.ADSDKSetup64:
                    returnVal = IsConfigValid_ADSDKSetup(out errorMessage);
                    break;

                // These integrations, and any component not listed, pass with an empty message.
                case ComponentId.VussDashboard:
                    break;

                case ComponentId.SS2Dashboard:
                    break;

                case ComponentId.DSCPowerSeries:
                    break;

                case ComponentId.FireFramework:
                    break;

                case ComponentId.MZXIntegration:
                    break;

                default:
                    errorMessage = string.Empty;
                    break;
            }

            return returnVal;
        }

        private bool IsConfigValid_VictorExpress(out string errorMessage)
        {
            errorMessage = string.Empty;

            // VictorExpress is refused on a Windows Server edition and allowed on any other
            // edition.
            bool returnVal = !Global.IsWindowsServer();

            if (!returnVal)
                errorMessage = Resources.ExpressValidationWindowsServerNotSupported;

            return returnVal;
        }

        private bool IsConfigValid_UpdateRepository(out string errorMessage)
        {
            errorMessage = string.Empty;

            bool returnVal = true;

            // The current Windows identity is compared, ignoring case, against a fixed list of
            // accounts; those accounts skip the installed-components rule and go straight to the
            // port test.
            string currentUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            //skip if special user, allowed to run in all configurations
            if (!currentUser.Equals("EXAMPLEDOMAIN\\devuser1", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("EXAMPLEDOMAIN\\devuser2", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("EXAMPLEDOMAIN\\devuser3", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("EXAMPLEDOMAIN\\devuser4", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("TESTDOMAIN\\tester.one", StringComparison.OrdinalIgnoreCase))
            {
                // For any other account, both VictorApplicationServer and VictorAutoUpdateServer
                // must already be installed; being selected for install is not enough.
                returnVal = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled && DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled;

                if (!returnVal)
                    errorMessage = Resources.UpdateRepositoryValidationVasNotDetected;
            }

            // When an installed prerequisite of type UpdateFileServer exists, the port test below
            // is skipped.
            bool hasBundledPrereqServer = DashboardComponents.Prerequisites.ToArray<Prerequisite>()
                .Where(c => c.IsInstalled == true)
                .Any(c => c.PrerequisiteType == PrerequisiteTypes.UpdateFileServer);

            // The port test runs only while the repository feature is selected for install;
            // IsPortFree writes errorMessage only when the port is taken.
            if (returnVal && !hasBundledPrereqServer)
            {
                if (DashboardComponents.Features[ComponentId.IncUpdateRepository].IsSelectedForInstall)
                    returnVal = IsPortFree(UpdateServerPort, ref errorMessage);
            }

            return returnVal;
        }

        private bool IsConfigValid_CamFirmRepository(out string errorMessage)
        {
            // Follows the same path as IsConfigValid_UpdateRepository, except that the installed
            // companion required here is VictorAutoUpdateClient rather than the auto-update
            // server, and the feature gating the port test is CamFirmRepository.
            errorMessage = string.Empty;

            bool returnVal = true;

            string currentUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            //skip if special user, allowed to run in all configurations
            if (!currentUser.Equals("EXAMPLEDOMAIN\\devuser1", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("EXAMPLEDOMAIN\\devuser2", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("EXAMPLEDOMAIN\\devuser3", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("EXAMPLEDOMAIN\\devuser4", StringComparison.OrdinalIgnoreCase) &&
                !currentUser.Equals("TESTDOMAIN\\tester.one", StringComparison.OrdinalIgnoreCase))
            {
                returnVal = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled && DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled;

                if (!returnVal)
                    errorMessage = Resources.CamFirmRepositoryValidationVasNotDetected;
            }

            // Probes the same UpdateServerPort as the update repository, so both checks name the
            // same process when that port is taken.
            bool hasBundledPrereqServer = DashboardComponents.Prerequisites.ToArray<Prerequisite>()
                .Where(c => c.IsInstalled == true)
                .Any(c => c.PrerequisiteType == PrerequisiteTypes.UpdateFileServer);

            if (returnVal && !hasBundledPrereqServer)
            {
                if (DashboardComponents.Features[ComponentId.CamFirmRepository].IsSelectedForInstall)
                    returnVal = IsPortFree(UpdateServerPort, ref errorMessage);
            }

            return returnVal;
        }

        private bool IsConfigValid_ElectronClient(out string errorMessage)
        {
            errorMessage = string.Empty;

            bool returnVal = true;

            string currentUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            // Only the VAS server name tagged for ElectronClient is checked; an empty or
            // whitespace value fails with the same message the other clients use.
            if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.ElectronClient)).Value))
            {
                errorMessage = Resources.ClientValidationVasServernameEmpty;
                returnVal = false;
            }

            return returnVal;
        }

        private bool IsConfigValid_BodyWornCamera(out string errorMessage)
        {
            errorMessage = string.Empty;

            // A BwcServiceAccountType of 1 selects the local service account, which skips the
            // username, password, credential and service-logon checks; the URL and kiosk password
            // are required either way.
            bool localServiceAccount = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.BwcServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value == "1";
            string username = ParamComponents.Parameters.First(c => c.Name == ParameterNames.BodyCameraApplicationUsername && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
            string appPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.BodyCameraApplicationPassword && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
            string kioskPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.BodyCameraKioskPassword && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
            bool returnVal = true;

            // The else-if chain reports only the first missing field, in the order URL, kiosk
            // password, username, application password; credential validation runs only when all
            // are present and the account is not local.
            if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.BodyCameraApplicationURL && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value))
            {
                errorMessage = Resources.BodyCameraValidationUrlEmpty;
                returnVal = false;
            }
            else if (returnVal && string.IsNullOrWhiteSpace(kioskPassword))
            {
                errorMessage = Resources.BodyCameraValidationKioskPasswordEmpty;
                returnVal = false;
            }
            else if (returnVal && !localServiceAccount && string.IsNullOrWhiteSpace(username))
            {
                errorMessage = Resources.BodyCameraValidationUsernameEmpty;
                returnVal = false;
            }
            else if (returnVal && !localServiceAccount && string.IsNullOrWhiteSpace(appPassword))
            {
                errorMessage = Resources.BodyCameraValidationPasswordEmpty;
                returnVal = false;
            }
            else if (!localServiceAccount)
            {

                string domain = "";
                bool isMemeber = DomainHelper.IsDomainMember(out domain);

                LogHelper.log("Validation", string.Format("Is Domain Member: {0}", isMemeber));
                if (username.Contains("\\"))
                {
                    //if domain is missing, users will not be able and ren the services.
                    var puserName = DomainHelper.ExtractPureUsername(username);
                    domain = DomainHelper.ExtractDomain(username);
                    LogHelper.log("IsConfigValid_VAS", "Username contains domain. Domain: " + domain + "  User: " + puserName);
                }

                // On a domain member the credentials pass when either the named domain or the
                // local machine accepts them, so a local machine account works as well as a domain
                // one.
                if (isMemeber)
                {
                    try
                    {
                        using (PrincipalContext principalContextDomain = new PrincipalContext(ContextType.Domain, domain))
                        using (PrincipalContext principalContextMachin = new PrincipalContext(ContextType.Machine))
                        {
                            try
                            {
                                bool localValid = principalContextDomain.ValidateCredentials(username, appPassword, ContextOptions.Negotiate);
                                bool machineValid = principalContextMachin.ValidateCredentials(username, appPassword, ContextOptions.Negotiate);
                                returnVal = localValid || machineValid;
                            }
                            catch (Exception ex)
                            {
                                returnVal = false;
                                LogHelper.log("IsConfigValid_BodyWornCamera", string.Format("ValidateCredentials exception {0}", ex.Message));
                            }

                            if (!returnVal)
                            {
                                errorMessage = Resources.VasValidationAuthenticationFailed;
                                LogHelper.log("IsConfigValid_BodyWornCamera", string.Format("ValidateCredentials returned false.  Domain {0}   User {1}", domain, username));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Covers failures while creating the contexts, for example when the domain
                        // cannot be reached; the inner catch covers only ValidateCredentials.
                        returnVal = false;
                        LogHelper.log("IsConfigValid_BodyWornCamera", string.Format(Resources.DomainUserValidationFail, username) + ex.Message);
                        errorMessage = string.Format(Resources.DomainUserValidationFail, username);
                    }
                }
                else
                {
                    // Off a domain, the domain name entered for the VAS service account, not a
                    // body camera parameter, must equal this machine's name, ignoring case and
                    // surrounding spaces; any other value fails before a credential is tried.
                    if (!ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim().Equals(Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        returnVal = false;
                        errorMessage = Resources.VasValidationAuthenticationFailed;
                    }

                    if (returnVal)
                    {
                        try
                        {
                            using (PrincipalContext principalContext = new PrincipalContext(ContextType.Machine))
                            {
                                // Tries the username as typed, then with any domain prefix
                                // removed, both against the local machine.
                                returnVal = principalContext.ValidateCredentials(username, appPassword) || principalContext.ValidateCredentials(DomainHelper.ExtractPureUsername(username), appPassword, ContextOptions.Negotiate);
                                if (!returnVal)
                                {
                                    errorMessage = Resources.VasValidationAuthenticationFailed;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            returnVal = false;
                            // The exception text leads the message and the network troubleshooting
                            // hint follows it.
                            errorMessage = string.Format(ex.Message + " " + Resources.NetworkTroubleshootingHelp, new string[] { });
                        }
                    }
                }
            }

            // Runs only when authentication passed; the retry with the bare username covers
            // lookups that return an empty list for the domain-qualified name.
            if (returnVal && !localServiceAccount)
            {
                //check credentials for permissions.
                List<string> userRights = LSAWrapper.GetRights(username);

                if (userRights != null && !userRights.Any())  //  New method returns an empty list if exception occurs, old one returned null
                {
                    //try again with pure username
                    userRights = LSAWrapper.GetRights(DomainHelper.ExtractPureUsername(username));
                }

                // Without the log-on-as-service right the check fails with
                // UserNoLogOnAsServiceWarning even though the credentials were accepted.
                if (!userRights.Contains("SeServiceLogonRight"))
                {
                    returnVal = false;
                    errorMessage = Resources.UserNoLogOnAsServiceWarning;
                }
            }

            if (!string.IsNullOrEmpty(kioskPassword))
            {
                // The kiosk password strength rule runs last and only when everything above
                // passed; on failure PasswordHelper supplies errorMessage through its out
                // parameter.
                if (returnVal && !PasswordHelper.validPassword(kioskPassword, out errorMessage))
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        private bool IsConfigValid_OffloadServer(out string errorMessage)
        {
            errorMessage = string.Empty;

            // The offload password is required and must meet PasswordHelper.validPassword; an
            // empty value reuses the body camera password-empty message.
            string OffloadPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.OffloadServerPassword && c.ComponentFormat.ContainsKey(ComponentId.OffloadServer)).Value;
            bool returnVal = true;

            if (returnVal && string.IsNullOrWhiteSpace(OffloadPassword))
            {
                errorMessage = Resources.BodyCameraValidationPasswordEmpty;
                returnVal = false;
            }

            // A whitespace-only password reaches this test but returnVal is already false, so the
            // empty-password message stands.
            if (!string.IsNullOrEmpty(OffloadPassword))
            {
                if (returnVal && !PasswordHelper.validPassword(OffloadPassword, out errorMessage))
                {
                    returnVal = false;
                }
            }
            return returnVal;
        }

        private bool IsConfigValid_CCUREAutoUpdate(out string errorMessage)
        {
            errorMessage = string.Empty;
            // Takes the first VasServer parameter of any component, not one tagged for this
            // feature; an empty value skips the IPv6 name test.
            string currentServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer).Value;
            bool returnVal = true;
            // An IPv6 VAS name and an IPv6 address on this machine are refused with the same
            // message; the IIS web site name for CCUREAutoUpdateServer is checked only after both
            // pass.
            if (returnVal && !string.IsNullOrEmpty(currentServer) && ValidationHelper.IsVasNameIPV6(currentServer))
            {
                returnVal = false;
                errorMessage = Resources.CCureAutoUpdateValidationIPV6NotSupported;
            }

            if (returnVal && ValidationHelper.IsBoxAddressIPV6())
            {
                returnVal = false;
                errorMessage = Resources.CCureAutoUpdateValidationIPV6NotSupported;
            }

            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CCUREAutoUpdateServer)).Value))
                {
                    errorMessage = string.Format(Resources.IISNoWebSite, DashboardComponents.IntegrationCCUREAutoUpdateServer.DisplayName);
                    returnVal = false;
                }
            }
            return returnVal;
        }

        private bool IsConfigValid_PushUpgradeServer(out string errorMessage)
        {
            errorMessage = string.Empty;
            // Always returns true with an empty message, once First has found a VasServer
            // parameter.
            string currentServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer).Value;
            return true;
        }

        /// <summary>
        /// Validation of the configuration of CCure9000 Client, before install.
        /// </summary>
        /// <param name="errorMessage">Error message if any.</param>
        /// <returns></returns>
        private bool IsConfigValid_CCureClient(out string errorMessage)
        {
            errorMessage = string.Empty;
            // Three checks in order, each only after the one before passed: a VAS server name is
            // set, it contains no backslash, and on a server OS Media Foundation is enabled.
            // Example: host01 passes the format test while host01\inst fails it.
            string currentServer = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value;
            bool returnVal = (!string.IsNullOrEmpty(currentServer));

            if (!returnVal)
                errorMessage = Resources.ClientValidationVasServernameEmpty;

            if (returnVal)
            {
                returnVal = (!currentServer.Contains('\\'));
                if (!returnVal)
                {
                    errorMessage = Resources.ClientValidationVasServernameIncorrectFormat;
                }
            }

            if (returnVal)
            {
                returnVal = IsMediaFoundationEnabled();
                if (!returnVal)
                {
                    errorMessage = string.Format(Resources.ServerMediaFoundationNotEnabled, CcureNameHelper.CCUREBRANDNAME);
                }
            }

            return returnVal;
        }

        private bool IsConfigValid_victorClient(out string errorMessage)
        {
            errorMessage = string.Empty;
            // A VAS server name is required; then the name and this machine's own address must not
            // be IPv6, each failing with ClientValidationIPV6NotSupported.
            string currentServer = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value;
            bool returnVal = (!string.IsNullOrEmpty(currentServer));

            if (!returnVal)
            {
                errorMessage = Resources.ClientValidationVasServernameEmpty;
            }

            if (returnVal && ValidationHelper.IsVasNameIPV6(currentServer))
            {
                returnVal = false;
                errorMessage = Resources.ClientValidationIPV6NotSupported;
            }

            if (returnVal && ValidationHelper.IsBoxAddressIPV6())
            {
                returnVal = false;
                errorMessage = Resources.ClientValidationIPV6NotSupported;
            }
            return returnVal;
        }

        private bool IsConfigValid_CcureLegacyWebClient(out string errorMessage)
        {
            errorMessage = string.Empty;

            bool returnVal = true;

            if (returnVal)
            {
                // The only requirement is an IIS web site name for the legacy web client; the
                // message shows the display name of IntegrationCcureWebClientWebService.
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcureLegacyWebClient)).Value))
                {
                    errorMessage = string.Format(Resources.IISNoWebSite, DashboardComponents.IntegrationCcureWebClientWebService.DisplayName);
                    returnVal = false;
                }
            }


            return returnVal;
        }

        private bool IsConfigValid_CcureGoWebService(out string errorMessage)
        {
            errorMessage = string.Empty;
            // IIS must report major version 8 or later; MinIISMajorVersion also fills the
            // placeholder in the version message.
            Version iisVersion = IISHelper.GetIISVersion();
            int MinIISMajorVersion = 8;

            bool returnVal = false;

            // A MAS server type blocks CcureGoWebService while it is selected; this test comes
            // before IIS, so its message is the one reported.
            if (ParamComponents.ServerType == ServerTypes.MAS && DashboardComponents.Features[ComponentId.CcureGoWebService].IsSelectedForInstall)
            {
                //we can't install CCure Go on MAS server, do to missing CCUREWebReporting, which would require installing localDB.
                errorMessage = string.Format(Resources.CCureGoNotAllowedOnMAS, CcureNameHelper.CCUREBRANDNAME);
                returnVal = false;
            }
            else if (iisVersion.Major >= MinIISMajorVersion)
            {
                returnVal = true;
            }
            else
            {
                errorMessage = string.Format(Resources.IISValidationVersion, MinIISMajorVersion.ToString(), DashboardComponents.Features[ComponentId.CcureGoWebService].DisplayName);
                returnVal = false;
            }

            if (returnVal)
            {
                // Media Foundation is checked only after the server type and IIS tests pass.
                returnVal = IsMediaFoundationEnabled();
                if (!returnVal)
                {
                    errorMessage = string.Format(Resources.ServerMediaFoundationNotEnabled, CcureNameHelper.CCUREBRANDNAME);
                }
            }

            if (returnVal)
            {
                // An empty WebServiceUsername means the local account, so the password rules below
                // apply only when a username was entered.
                bool localAccount = string.IsNullOrEmpty(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value);
                LogHelper.log("IsConfigValid_CcureGoWebService", "Local Flag is set to " + ((localAccount == true) ? "True" : "False"));

                if (!localAccount)
                {
                    if (string.IsNullOrEmpty(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value))
                    {
                        LogHelper.log("IsConfigValid_CcureGoWebService", "No Username");
                        errorMessage = Resources.UsernameRequired;
                        returnVal = false;
                    }
                }

                if (!localAccount)
                {
                    string passwd = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value;
                    // Undoes doubling written on an earlier pass, so the loop below doubles quotes
                    // once per value and not again on each validation.
                    passwd = AsEntered(passwd);

                    if (string.IsNullOrEmpty(passwd))
                    {
                        LogHelper.log("IsConfigValid_CcureGoWebService", "No Password");
                        errorMessage = Resources.PasswordRequired;
                        returnVal = false;
                    }
                    else if (passwd.Contains("\""))
                    {
                        // Doubles every quote. Example: a"b"c has quotes at 1 and 3; the first
                        // pass gives a""b"c, the search resumes at 3 and finds the quote now at 4,
                        // giving a""b""c, and the next search from 6 finds none.
                        int count = passwd.IndexOf("\"");

                        while (count > -1)
                        {
                            passwd = passwd.Substring(0, count) + "\"\"" + passwd.Substring(count + 1);
                            // Starting at count + 2 steps past the pair just written, so a quote
                            // doubled in this pass is never doubled again.
                            count = passwd.IndexOf("\"", count + 2);
                        }
                        // Recorded so AsEntered can turn the value back on the next validation
                        // pass.
                        EscapedPasswords.Add(passwd);

                        // The escaped text replaces the stored value on every matching parameter.
                        foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                        {
                            param.Value = passwd;
                        }

                        LogHelper.log("password contains quote", string.Format("component: {0}", ComponentId.CcureGoWebService));
                    }
                }
            }

            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                // Checked last, so a missing web site name is reported only when every earlier
                // test passed.
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value))
                {
                    errorMessage = string.Format(Resources.IISNoWebSite, DashboardComponents.IntegrationCcureGoWebService.DisplayName);
                    returnVal = false;
                }
            }

            return returnVal;
        }

        private bool IsConfigValid_VictorWebService(out string errorMessage)
        {
            errorMessage = string.Empty;
            // A low IIS version writes a message but does not stop the VAS name test, whose
            // empty-name message then replaces it.
            Version iisVersion = IISHelper.GetIISVersion();
            int MinIISMajorVersion = 8;

            bool returnVal = false;

            if (iisVersion.Major >= MinIISMajorVersion)
            {
                returnVal = true;
            }
            else
            {
                errorMessage = string.Format(Resources.IISValidationVersion, MinIISMajorVersion.ToString(), DashboardComponents.Features[ComponentId.VictorWebService].DisplayName);
            }

            // The VAS name check runs regardless of the IIS result and overrides returnVal when
            // the name is empty.
            if (string.IsNullOrEmpty(ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer
                                                                            && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value))
            {
                returnVal = false;
                errorMessage = Resources.ClientValidationVasServernameEmpty;
            }

            if (returnVal)
            {
                // Credentials are validated only when the VAS is remote, which this parameter
                // marks with 2; a local VAS needs no account here.
                if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasForWebServiceLocalOrRemote
                                                            && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value == "2")
                {
                    string domainName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceDomainName
                                                                                && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;
                    string localMachineDomainName = string.Empty;
                    bool localMachineIsDomainMemeber = DomainHelper.IsDomainMember(out localMachineDomainName);
                    LogHelper.log("IsConfigValid_vWS", "local machine domain:  " + localMachineDomainName + " domainName: " + domainName);

                    string username = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername
                                                                                && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;
                    string password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword
                                                                                && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;
                    // Same restore as in the CcureGoWebService check, so the credential test below
                    // sees the quotes as the user typed them.
                    password = AsEntered(password);

                    if (string.IsNullOrEmpty(username))
                    {
                        returnVal = false;
                        errorMessage = Resources.VasValidationUsername;
                    }
                    else if (string.IsNullOrEmpty(password))
                    {
                        returnVal = false;
                        errorMessage = Resources.VasValidationPassword;
                    }

                    if (returnVal)
                    {
                        // The account is tested as the domain field, a backslash and the user
                        // field; for example DOM and svc give DOM\svc.
                        string fullUserNameDomain = domainName + "\\" + username;
                        // On a domain member either the named domain or the machine may accept the
                        // pair; off a domain the machine is tried with the full name, then with
                        // the bare user name.
                        if (localMachineIsDomainMemeber)
                        {
                            try
                            {
                                using (PrincipalContext principalContextDomain = new PrincipalContext(ContextType.Domain, domainName))
                                using (PrincipalContext principalContextMachin = new PrincipalContext(ContextType.Machine))
                                {
                                    returnVal = principalContextDomain.ValidateCredentials(fullUserNameDomain, password, ContextOptions.Negotiate)
                                                || principalContextMachin.ValidateCredentials(fullUserNameDomain, password, ContextOptions.Negotiate);

                                    if (!returnVal)
                                    {
                                        errorMessage = string.Format(Resources.VWSValidationAuthenticationFailed, "victor");
                                        LogHelper.log("IsConfigValid_vWS", string.Format("ValidateCredentials returned false.  Domain {0}   User {1}", domainName, fullUserNameDomain));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                returnVal = false;
                                LogHelper.log("IsConfigValid_vWS", string.Format(Resources.DomainUserValidationFail, fullUserNameDomain) + ex.Message);
                                errorMessage = string.Format(Resources.DomainUserValidationFail, fullUserNameDomain);
                            }
                        }
                        else
                        {
                            try
                            {
                                using (PrincipalContext principalContext = new PrincipalContext(ContextType.Machine))
                                {
                                    returnVal = principalContext.ValidateCredentials(fullUserNameDomain, password) || principalContext.ValidateCredentials(DomainHelper.ExtractPureUsername(fullUserNameDomain), password, ContextOptions.Negotiate);
                                    if (!returnVal)
                                    {
                                        errorMessage = string.Format(Resources.VWSValidationAuthenticationFailed, "victor");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                returnVal = false;
                                LogHelper.log("IsConfigValid_vWS", string.Format(Resources.DomainUserValidationFail, fullUserNameDomain) + ex.Message);
                                errorMessage = string.Format(Resources.DomainUserValidationFail, fullUserNameDomain);
                            }
                        }

                        // Escaping comes after authentication, so the credential test uses the
                        // password as typed and only the stored value is doubled; it runs whether
                        // or not authentication passed.
                        if (password.Contains("\""))
                        {
                            int count = password.IndexOf("\"");

                            while (count > -1)
                            {
                                password = password.Substring(0, count) + "\"\"" + password.Substring(count + 1);
                                count = password.IndexOf("\"", count + 2);
                            }
                            EscapedPasswords.Add(password);

                            foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                            {
                                param.Value = password;
                            }

                            LogHelper.log("password contains quote", string.Format("Component {0}", ComponentId.VictorWebService));
                        }
                    }
                }
            }
            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value))
                {
                    errorMessage = string.Format(Resources.IISNoWebSite, DashboardComponents.IntegrationVictorWebService.DisplayName);
                    returnVal = false;
                }
            }

            return returnVal;
        }

        private bool IsConfigValid_CCUREClientAutoUpdate(out string errorMessage)
        {
            // No conditions: always true with an empty message.
            errorMessage = string.Empty;
            bool returnVal = true;

            return returnVal;
        }

        private bool IsConfigValid_UnifiedLanguagePack(out string errorMessage)
        {
            errorMessage = string.Empty;

            bool returnVal = true;

            // The language pack needs a host: at least one of VictorClient, Ccure9000Client or
            // VictorApplicationServer must be installed or selected, or ULPAttachConflict is
            // returned.
            if (!DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall
                && !DashboardComponents.Features[ComponentId.VictorClient].IsInstalled
                && !DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall
                && !DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled
                && !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall
                && !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
            {
                errorMessage = Resources.ULPAttachConflict;
                returnVal = false;
            }

            return returnVal;
        }

        #region Portal Web
        private bool IsConfigValid_CcurePortalWeb(out string errorMessage)
        {
            errorMessage = string.Empty;
            bool returnVal = false;

            // Returns early when VictorWebService is neither installed nor selected, so IIS and
            // the web site are not checked in that case.
            if (!DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled &&
                !DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall
                )
            {
                errorMessage = string.Format(Resources.CCWebPortalValidationRequireVictorWeb, CcureNameHelper.CCUREBRANDNAME);
                return false;
            }

            Version iisVersion = IISHelper.GetIISVersion();
            int MinIISMajorVersion = 8;

            // IIS major version 8 or later passes; the web site name is checked only after that.
            if (iisVersion.Major >= MinIISMajorVersion)
            {
                returnVal = true;
            }
            else
            {
                errorMessage = string.Format(Resources.IISValidationVersion, MinIISMajorVersion.ToString(), DashboardComponents.Features[ComponentId.CcurePortalWeb].DisplayName);
            }

            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcurePortalWeb)).Value))
                {
                    errorMessage = string.Format(Resources.IISNoWebSite, DashboardComponents.IntegrationVisitorManagementWeb.DisplayName);
                    returnVal = false;
                }
            }

            return returnVal;
        }
        #endregion

        #region Portal Web
        private bool IsConfigValid_CCPortal(out string errorMessage)
        {
            // Fixed to CCPortal so every parameter lookup below reads the portal's own values.
            ComponentId webClientComponent = ComponentId.CCPortal;
            errorMessage = string.Empty;

            bool returnVal = true;

            // Without IIS Express, a major version of 0, meaning none detected, is accepted and 8
            // or later passes; with IIS Express installed, version 8 or later is required and
            // anything lower fails with the IIS Express message.
            if (!IISHelper.IsIISExpressInstalled())
            {
                Version iisVersion = IISHelper.GetIISVersion();

                if (iisVersion.Major == 0)
                {  // No version detected
                    returnVal = true;
                }
                else
                {
                    returnVal = (iisVersion.Major >= 8);
                    if (returnVal)
                    {
                        returnVal = true;
                    }
                    else
                    {
                        errorMessage = string.Format(Resources.UnifiedWebValidationIIS8, iisVersion.ToString());
                    }
                }
            }
            else if (IISHelper.GetIISVersion().Major >= 8)
            {
                returnVal = true;
            }
            else
            {
                errorMessage = Resources.UnifiedWebValidationIISExpress;
                returnVal = false;
            }

            if (returnVal)
            {
                // A NodeJS version recorded under the current user that is above 8.11.4 fails.
                // Example: 10.0.0 fails, while 8.11.4 itself and 6.11.1 pass; no registry value
                // skips the test.
                string ver = RegistryHelper.GetRegString(@"HKEY_CURRENT_USER\SOFTWARE\Node.js", "Version");

                if (!string.IsNullOrWhiteSpace(ver) && (new Version(ver)).CompareTo(new Version("8.11.4")) > 0)
                {
                    LogHelper.log("Validation: ", "Incorrect version of NodeJS. - " + ver);
                    errorMessage = string.Format("CCure Portal requires NodeJS version 6.11.1 Version {0} is currently installed and is not compatible with Web Client. ", ver);
                    errorMessage += "To use CCure Portal, you must first uninstall this version of NodeJS.";
                    returnVal = false;
                }
            }

            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                // Missing fields share one message: the first sets the opening sentence and later
                // ones append. Example: no port and no server give CCure Portal configuation
                // incomplete. Select a port, select a web server.
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.CCurePortalPort && c.ComponentFormat.ContainsKey(webClientComponent)).Value))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = @"CCure Portal configuation incomplete. Select a port";
                    else
                        errorMessage += @", select a port";

                    returnVal = false;
                }

                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.PortalServer && c.ComponentFormat.ContainsKey(webClientComponent)).Value))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = @"CCure Portal configuation incomplete. Select a web server";
                    else
                        errorMessage += @", select a web server";
                    returnVal = false;
                }
            }

            // The port 80 test runs only while CCPortal is not yet installed and only after the
            // fields passed.
            if (returnVal && !DashboardComponents.Features[ComponentId.CCPortal].IsInstalled)
            {
                //check for port conflicts
                int port = 80;
                bool ok = true;

                // Entries owned by System, node or Idle are ignored; the first entry owned by any
                // other process names that process in the message and ends the scan.
                List<ProcessPort> lp = ProcessPortHelper.ProcessPortMap.FindAll(x => x.PortNumber == port);

                if (lp.Count > 0)
                {
                    foreach (var item in lp)
                    {
                        if (item.ProcessName != "System" && item.ProcessName != "node" && item.ProcessName != "Idle")   //  40164 - Pass Idle behind System as a "False Positive", don't let that stop the installation that uses port 80 - victor Web Client uses it also
                        {
                            ok = false;

                            errorMessage = string.Format(Resources.PortIsInUse, port, item.ProcessName);
                            LogHelper.log("IsConfigValid_CCurePortal : ", errorMessage);
                            break;
                        }
                    }
                }

                // ok starts true, so no entries on port 80, or only ignored ones, leave the result
                // true.
                returnVal = ok;
            }
            return returnVal;
        }
        #endregion

        private bool IsConfigValid_VictorWebClient(out string errorMessage, ComponentId component)
        {
            // ProductBrandName fills the brand placeholder in resource messages and in the format
            // strings returned by PasswordHelper.
            string ProductBrandName = "victor";
            ComponentId webClientComponent = ComponentId.VictorWebClient;
            errorMessage = string.Empty;

            bool returnVal = true;

            //victor express must not be installed.
            if (returnVal && DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                // The message is set only when component is VictorWebClient, the value
                // IsComponentConfigValid passes.
                returnVal = false;

                if (component == ComponentId.VictorWebClient)
                {
                    errorMessage = string.Format(Resources.UnifiedWebValidationVictorExpressInstalled, ProductBrandName);
                }
            }

            // The IIS branch below assigns returnVal outright and can turn the Express failure
            // back to true, which is why the Express test is repeated at the end.
            if (IISHelper.IsIISExpressInstalled())
            {
                if (IISHelper.GetIISVersion().Major >= 8)
                {
                    returnVal = true;
                }
                else
                {
                    errorMessage = Resources.UnifiedWebValidationIISExpress;
                    returnVal = false;
                }
            }
            else
            {
                Version iisVersion = IISHelper.GetIISVersion();

                if (iisVersion.Major == 0)
                {  // No version detected
                    returnVal = true;
                }
                else
                {
                    returnVal = (iisVersion.Major >= 8);
                    if (returnVal)
                    {
                        returnVal = true;
                    }
                    else
                    {
                        errorMessage = string.Format(Resources.UnifiedWebValidationIIS8, iisVersion.ToString());
                    }
                }
            }

            if (returnVal)
            {
                string ver = RegistryHelper.GetRegString(@"HKEY_CURRENT_USER\SOFTWARE\Node.js", "Version");

                if (!string.IsNullOrWhiteSpace(ver) && (new Version(ver)).CompareTo(new Version("8.11.4")) > 0)
                {
                    LogHelper.log("Validation: ", "Incorrect version of NodeJS. - " + ver);
                    errorMessage = string.Format("Victor Web Client requires NodeJS version 6.11.1 Version {0} is currently installed and is not compatible with Web Client. ", ver);
                    errorMessage += "To use Web Client, you must first uninstall this version of NodeJS.";
                    returnVal = false;
                }
            }

            // Stay empty when an earlier check failed; the rule checks that use them further down
            // are skipped on returnVal.
            string userName = "";
            string password = "";
            string confirmPassword = "";
            string vwcWebServer = "";

            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                // Unlike the fields after it, a missing user name sets the message outright
                // instead of appending to it.
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(webClientComponent)).Value))
                {
                    errorMessage = "Victor Web Client configuration incomplete. Enter a user name";
                    returnVal = false;
                }
                password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(webClientComponent)).Value;
                // Restores quotes doubled on an earlier pass before the blank test and the
                // doubling below.
                password = AsEntered(password);

                if (string.IsNullOrWhiteSpace(password))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "Web Client configuation incomplete. Enter a password";
                    else
                        errorMessage += ", password";
                    returnVal = false;
                }

                // Escape any quotes inside the string to prevent inject and pass the singular checkoff
                if (password.Contains("\""))
                {
                    // Runs even when another field is missing, so the stored web service password
                    // is doubled whenever it holds a quote; the loop works as in the
                    // CcureGoWebService example.
                    int count = password.IndexOf("\"");
                    while (count > -1)
                    {
                        password = password.Substring(0, count) + "\"\"" + password.Substring(count + 1);
                        count = password.IndexOf("\"", count + 2);

                    }
                    EscapedPasswords.Add(password);

                    // Push it back into the place it was retrieved from
                    foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(webClientComponent)))
                    {
                        param.Value = password;
                    }
                    LogHelper.log("password contains quote", string.Format("component: {0}", webClientComponent));
                }

                // Each missing field after the first adds a short phrase, so the user sees every
                // gap in one sentence.
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.VictorWebPort && c.ComponentFormat.ContainsKey(webClientComponent)).Value))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "Victor Web Client configuation incomplete. Select a port";
                    else
                        errorMessage += ", select a port";
                    returnVal = false;
                }

                vwcWebServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.vWCServer && c.ComponentFormat.ContainsKey(webClientComponent)).Value;
                if (string.IsNullOrWhiteSpace(vwcWebServer))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "Victor Web Client configuation incomplete. Select a web server";
                    else
                        errorMessage += ", select a web server";
                    returnVal = false;
                }

                // The administrator account fields are checked here for presence and further down
                // for rules.
                userName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VictorWebClientAdminUsername && c.ComponentFormat.ContainsKey(webClientComponent)).Value;
                if (string.IsNullOrEmpty(userName))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "Victor Web Client configuation incomplete. Enter Web Client administration username";
                    else
                        errorMessage += ", Victor Web Client administration username";

                    returnVal = false;
                }
                // From here on password holds the administrator password, not the web service
                // password, so the match and strength checks below apply to the administrator
                // account.
                password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VictorWebClientAdminPassword && c.ComponentFormat.ContainsKey(webClientComponent)).Value;
                if (string.IsNullOrEmpty(password))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "Victor Web Client configuation incomplete. Enter Web Client administration password";
                    else
                        errorMessage += ", Victor Web Client administration password";

                    returnVal = false;
                }
                confirmPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VictorWebClientAdminPasswordReenter && c.ComponentFormat.ContainsKey(webClientComponent)).Value;
                if (string.IsNullOrEmpty(confirmPassword))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "Victor Web Client configuation incomplete. Re-enter Web Client administration password";
                    else
                        errorMessage += ", Re-enter Victor Web Client administration password";
                    returnVal = false;
                }
            }

            // The helper's out message carries a brand placeholder, filled with ProductBrandName;
            // the call runs only when every earlier check passed.
            if (returnVal && !PasswordHelper.validAdministratorUsername(userName, out errorMessage))
            {
                errorMessage = string.Format(errorMessage, ProductBrandName);
                returnVal = false;
            }

            // Compared exactly, case included; a confirmation that differs only in case fails.
            if (returnVal && !password.Equals(confirmPassword))
            {
                errorMessage = "Victor Web Client Administration Account passwords do not match.";
                returnVal = false;
            }

            // The administrator password strength rule runs only after the username and the match
            // passed.
            if (returnVal && !PasswordHelper.validPassword(password, out errorMessage))
            {
                errorMessage = string.Format(errorMessage, ProductBrandName);
                returnVal = false;
            }

            // The port 80 test is skipped once CCureWebClient is installed; the installed state of
            // this client is not what gates it.
            if (returnVal && !DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled)
            {
                //check for port conflicts
                int port = 80;
                bool ok = true;

                List<ProcessPort> lp = ProcessPortHelper.ProcessPortMap.FindAll(x => x.PortNumber == port);

                if (lp.Count > 0)
                {
                    foreach (var item in lp)
                    {
                        if (item.ProcessName != "System" && item.ProcessName != "node" && item.ProcessName != "Idle")   //  40164 - Pass Idle behind System as a "False Positive", don't let that stop the installation that uses port 80 - victor Web Client uses it also
                        {
                            ok = false;

                            errorMessage = string.Format(Resources.PortIsInUse, port, item.ProcessName);

                            LogHelper.log("IsConfigValid_VictorWebClient : ", errorMessage);
                            break;
                        }
                    }
                }

                returnVal = ok;
            }

            // Repeats the Express test because the IIS branch above may have reset returnVal to
            // true.
            if (returnVal && DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                returnVal = false;

                if (component == ComponentId.VictorWebClient)
                {
                    errorMessage = string.Format(Resources.UnifiedWebValidationVictorExpressInstalled, ProductBrandName);
                }
            }

            return returnVal;
        }

        private bool IsConfigValid_CCureWebClient(out string errorMessage, ComponentId component)
        {
            // Follows the VictorWebClient path without the administrator account and password
            // checks: Express, IIS, NodeJS, the port and server fields, the port 80 test and the
            // repeated Express test.
            ComponentId webClientComponent = ComponentId.CCureWebClient;
            errorMessage = string.Empty;

            bool returnVal = true;

            //victor express must not be installed.
            if (returnVal && DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                returnVal = false;

                errorMessage = string.Format(Resources.UnifiedWebValidationVictorExpressInstalled, CcureNameHelper.CCUREBRANDNAME);
            }

            if (IISHelper.IsIISExpressInstalled())
            {
                if (IISHelper.GetIISVersion().Major >= 8)
                {
                    returnVal = true;
                }
                else
                {
                    errorMessage = Resources.UnifiedWebValidationIISExpress;
                    returnVal = false;
                }
            }
            else
            {
                Version iisVersion = IISHelper.GetIISVersion();

                if (iisVersion.Major == 0)
                {  // No version detected
                    returnVal = true;
                }
                else
                {
                    returnVal = (iisVersion.Major >= 8);
                    if (returnVal)
                    {
                        returnVal = true;
                    }
                    else
                    {
                        errorMessage = string.Format(Resources.UnifiedWebValidationIIS8, iisVersion.ToString());
                    }
                }
            }

            if (returnVal)
            {
                string ver = RegistryHelper.GetRegString(@"HKEY_CURRENT_USER\SOFTWARE\Node.js", "Version");

                if (!string.IsNullOrWhiteSpace(ver) && (new Version(ver)).CompareTo(new Version("8.11.4")) > 0)
                {
                    LogHelper.log("Validation: ", "Incorrect version of NodeJS. - " + ver);
                    errorMessage = string.Format("CCure Web Client requires NodeJS version 6.11.1 Version {0} is currently installed and is not compatible with Web Client. ", ver);
                    errorMessage += "To use CCure Web Client, you must first uninstall this version of NodeJS.";
                    returnVal = false;
                }
            }

            // Prevent installation without infrastructure running.
            if (returnVal)
            {
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.CCureWebPort && c.ComponentFormat.ContainsKey(webClientComponent)).Value))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "CCure Web Client configuation incomplete. Select a port";
                    else
                        errorMessage += ", select a port";

                    returnVal = false;
                }

                // The server field here is the VasServer parameter tagged for this client,
                // reported to the user as a web server.
                if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(webClientComponent)).Value))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                        errorMessage = "CCure Web Client configuation incomplete. Select a web server";
                    else
                        errorMessage += ", select a web server";
                    returnVal = false;
                }
            }

            // Runs only while this client is not installed, and only after the fields passed.
            if (returnVal && !DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled)
            {
                //check for port conflicts
                int port = 80;
                bool ok = true;

                List<ProcessPort> lp = ProcessPortHelper.ProcessPortMap.FindAll(x => x.PortNumber == port);

                if (lp.Count > 0)
                {
                    foreach (var item in lp)
                    {
                        if (item.ProcessName != "System" && item.ProcessName != "node" && item.ProcessName != "Idle")   //  40164 - Pass Idle behind System as a "False Positive", don't let that stop the installation that uses port 80 - victor Web Client uses it also
                        {
                            ok = false;

                            errorMessage = string.Format(Resources.PortIsInUse, port, item.ProcessName);

                            LogHelper.log("IsConfigValid_UnifiedWebClient : ", errorMessage);
                            break;
                        }
                    }
                }

                returnVal = ok;
            }

            if (returnVal && DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                returnVal = false;
                errorMessage = string.Format(Resources.UnifiedWebValidationVictorExpressInstalled, CcureNameHelper.CCUREBRANDNAME);
            }

            return returnVal;
        }

        private bool IsConfigValid_Ccure9000EvalVictorAppServer(out string errorMessage)
        {
            errorMessage = string.Empty;
            // The evaluation server must pass the full VAS check and then the SQL check; the SQL
            // call replaces errorMessage only when it runs.
            bool returnVal = IsConfigValid_VAS(out errorMessage);

            if (returnVal)
                returnVal = IsConfigValid_SQL(out errorMessage);

            return returnVal;
        }

        private bool IsConfigValid_Ccure9000EvalClient(out string errorMessage)
        {
            errorMessage = string.Empty;

            // Same rules as the Ccure9000Client check.
            return IsConfigValid_CCureClient(out errorMessage);
        }

        private bool IsConfigValid_VAS(out string errorMessage)
        {
            errorMessage = string.Empty;
            bool returnVal = true;
            // The SQL server is the first SqlServer parameter not tagged for VictorExpress,
            // trimmed; an empty one fails further down.
            string SQLServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();
            Parameter serviceAccountTypeParam = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            // The local system account applies when the evaluation VAS is selected or the account
            // type is 1; then no service user or password is required.
            bool LocalSystemAccount = (DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall || serviceAccountTypeParam.Value == "1");
            // Windows authentication is on only for the exact text TRUE; any other value means SQL
            // logins, which are checked further down.
            bool WindowsAuth = (ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value == "TRUE");
            string userName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            string password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            // Restores a password doubled on an earlier pass so authentication sees it as typed.
            password = AsEntered(password);

            // The double negative reduces to an ISO type equal to AllVictorOnly.
            if (!(Dashboard.Helpers.IsoHelper.GetIsoType() != Helpers.IsoHelper.IsoTypes.AllVictorOnly) && (DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled))
            {
                //This is for ISO.  Victor Only ISO,  if CC is installed, do not allow install
                errorMessage = Resources.CCureBlockedMessage;
                returnVal = false;

            }
            // A 32-bit OS is allowed only when VictorClient is selected or installed.
            if (returnVal && !Environment.Is64BitOperatingSystem &&
                    !(DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall) &&
                    !(DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
                    )
            {
                errorMessage = Resources.VasValidation64Bit;
                returnVal = false;
            }
            // The checks below form one else-if chain, so only the first matching one runs: MAS
            // off a server OS, VictorExpress with a 64-bit AD SDK, no SQL server, then service
            // account validation.
            if (returnVal && (
                                    (ParamComponents.ServerType == ServerTypes.MAS) &&
                                    !Global.IsWindowsServer()
                    )
            )
            {
                errorMessage = Resources.MasValidationServer;
                returnVal = false;
            }
            else if (returnVal &&
                (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled) &&
                (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall) &&
                (RegistryHelper.ADSDK64BitInstalled()))
            {
                errorMessage = Resources.VasValidationADSDK64Bit;
                returnVal = false;
            }
            else if (returnVal && (string.IsNullOrEmpty(SQLServer)))
            {
                errorMessage = Resources.NoSQLServerSelected;
                returnVal = false;
            }
            else if (returnVal && !LocalSystemAccount)
            {
                // User name is tested before password; both come from the VAS parameters, and the
                // password is already restored.
                if (string.IsNullOrEmpty(userName))
                {
                    returnVal = false;
                    errorMessage = Resources.VasValidationUsername;
                }
                else if (string.IsNullOrEmpty(password))
                {
                    returnVal = false;
                    errorMessage = Resources.VasValidationPassword;
                }
                else
                {
                    string domainServiceAccount = string.Empty;
                    bool isMemeber = DomainHelper.IsDomainMember(out domainServiceAccount);

                    LogHelper.log("Validation", string.Format("Is Domain Member: {0}", isMemeber));
                    if (userName.Contains("\\"))
                    {
                        //if domain is missing, users will not be able and ren the services.
                        var puserName = DomainHelper.ExtractPureUsername(userName);
                        domainServiceAccount = DomainHelper.ExtractDomain(userName);
                        LogHelper.log("IsConfigValid_VAS", "Username contains domain. Domain: " + domainServiceAccount + "  User: " + puserName);
                    }

                    // MAS and SAS servers need a domain account: the machine must be a domain
                    // member, and the domain must accept the name as typed or without its domain
                    // prefix.
                    if ((ParamComponents.ServerType == ServerTypes.MAS) || (ParamComponents.ServerType == ServerTypes.SAS))
                    {
                        if (isMemeber)
                        {
                            try
                            {
                                using (PrincipalContext principalContext = new PrincipalContext(ContextType.Domain, domainServiceAccount))
                                {
                                    try
                                    {
                                        returnVal = principalContext.ValidateCredentials(userName, password, ContextOptions.Negotiate) ||
                                                        principalContext.ValidateCredentials(DomainHelper.ExtractPureUsername(userName), password, ContextOptions.Negotiate);
                                    }
                                    catch (Exception ex)
                                    {
                                        returnVal = false;
                                        LogHelper.log("IsConfigValid_VAS", string.Format("ValidateCredentials exception {0}", ex.Message));
                                    }

                                    if (!returnVal)
                                    {
                                        errorMessage = Resources.VasValidationDomainAuthFailed;
                                        LogHelper.log("IsConfigValid_VAS", string.Format("ValidateCredentials returned false.  Domain {0}   User {1}", domainServiceAccount, userName));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                returnVal = false;
                                LogHelper.log("IsConfigValid_VAS", string.Format(Resources.DomainUserValidationFail, userName) + ex.Message);
                                errorMessage = string.Format(Resources.DomainUserValidationFail, userName);
                            }
                        }
                        else
                        {
                            errorMessage = Resources.VasValidationNotOnDomain;
                            returnVal = false;
                        }
                    }
                    else
                    {
                        // Other server types accept the domain or the machine on a domain member,
                        // and only the machine off a domain; both contexts are queried before the
                        // result is combined.
                        if (isMemeber)
                        {
                            // The patch server can be installed on a workgroup or domain joined, first check the domain joined for success.
                            // if it fails try again with the local machine.
                            try
                            {
                                using (PrincipalContext principalContextDomain = new PrincipalContext(ContextType.Domain, domainServiceAccount))
                                using (PrincipalContext principalContextMachin = new PrincipalContext(ContextType.Machine))
                                {
                                    try
                                    {
                                        bool localValid = principalContextDomain.ValidateCredentials(userName, password, ContextOptions.Negotiate);
                                        bool machineValid = principalContextMachin.ValidateCredentials(userName, password, ContextOptions.Negotiate);
                                        returnVal = localValid || machineValid;
                                    }
                                    catch (Exception ex)
                                    {
                                        returnVal = false;
                                        LogHelper.log("IsConfigValid_VAS", string.Format("ValidateCredentials exception {0}", ex.Message));
                                    }

                                    if (!returnVal)
                                    {
                                        errorMessage = Resources.VasValidationAuthenticationFailed;
                                        LogHelper.log("IsConfigValid_VAS", string.Format("ValidateCredentials returned false.  Domain {0}   User {1}", domainServiceAccount, userName));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                returnVal = false;
                                LogHelper.log("IsConfigValid_VAS", string.Format(Resources.DomainUserValidationFail, userName) + ex.Message);
                                errorMessage = string.Format(Resources.DomainUserValidationFail, userName);
                            }
                        }
                        else
                        {
                            // Off a domain, the service account's domain field must name this
                            // machine, ignoring case and surrounding spaces.
                            if (!ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim().Equals(Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                returnVal = false;
                                errorMessage = Resources.VasValidationAuthenticationFailed;
                            }

                            if (returnVal)
                            {
                                //not on a domain.  Authenticate against the local machine, only need to try to login, just to
                                //make sure the user name and passwords are good

                                try
                                {
                                    using (PrincipalContext principalContext = new PrincipalContext(ContextType.Machine))
                                    {
                                        returnVal = principalContext.ValidateCredentials(userName, password) || principalContext.ValidateCredentials(DomainHelper.ExtractPureUsername(userName), password, ContextOptions.Negotiate);
                                        if (!returnVal)
                                        {
                                            errorMessage = Resources.VasValidationAuthenticationFailed;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    returnVal = false;
                                    errorMessage = string.Format(ex.Message + " " + Resources.NetworkTroubleshootingHelp, new string[] { });
                                }
                            }
                        }
                    }
                }
            }

            // With SQL authentication the SQL user must be set, must not be one of four reserved
            // names compared exactly, so a lower-case admin passes, and must have a password.
            if (returnVal && !WindowsAuth)
            {
                string SQLUser = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;
                string SQLPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;

                if (string.IsNullOrEmpty(SQLUser))
                {
                    returnVal = false;
                    errorMessage = Resources.VasValidationUsername;
                }
                else if (SQLUser == "Admin" || SQLUser == "Guard" || SQLUser == "Local System" || SQLUser == "SYSADMIN")
                {
                    returnVal = false;
                    errorMessage = Resources.SQLUsernameNotAllowed;
                }
                else if (string.IsNullOrEmpty(SQLPassword))
                {
                    returnVal = false;
                    errorMessage = Resources.VasValidationPassword;
                }

            }

            // When encryption is not opted out and a passphrase entry is required, a blank
            // passphrase fails.
            if (returnVal && !Global.OptOutEncryption && Global.IsEncryptionPassPhraseEntryRequired &&
                        string.IsNullOrWhiteSpace(Global.EncryptionPassPhrase))
            {
                returnVal = false;
                errorMessage = Resources.FailedToSetEncryptionKey;
            }

            if (returnVal)
            {
                bool hasRedundantServerName = !string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasRedundantServerName && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim());

                if (hasRedundantServerName)
                {
                    if (string.IsNullOrWhiteSpace(hasRedundantServerName.ToString()))
                    {
                        errorMessage = Resources.VasValidationRedundancy;
                        returnVal = false;
                    }
                }
            }

            if (returnVal && ParamComponents.ServerType == ServerTypes.SAS)
            {
                //MAS name must be set.
                string masServerName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.MasName).Value;
                // A SAS needs the MAS name, read from the first MasName parameter of any
                // component.
                if (string.IsNullOrEmpty(masServerName))
                {
                    errorMessage = Resources.VasValidationMasName;
                    returnVal = false;
                }
                else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.New)
                {
                    //Maybe we already know the MAS is installed correct on the box? check only if this is still a new install.
                    string masServerNameWarning = string.Empty;
                    // The MAS is probed only for a new install. A warning from the probe goes into
                    // errorMessage while returnVal stays true, so callers can get a message
                    // together with a passing result.
                    returnVal = ValidationHelper.IsMasServerValid(masServerName, out masServerNameWarning);

                    if (!returnVal)
                    {
                        errorMessage = Resources.MASNameInvalid;
                        LogHelper.log("MAS Server validation failed: ", masServerName);
                    }
                    else if (!string.IsNullOrEmpty(masServerNameWarning))
                    {
                        errorMessage = masServerNameWarning;
                    }
                }
            }

            //This really needed for version 4 SP6 and following.

            if (returnVal && DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Upgrade)
            {
                // On an upgrade any entry in the TVR list blocks it; the message carries the
                // count.
                List<string> tVRList = SqlHelper.GetTVRList();
                if (tVRList != null && tVRList.Any())
                {
                    returnVal = false;
                    errorMessage = string.Format(Resources.TVRWarningMessage, tVRList.Count());
                }
            }

            // This runs whatever the outcome above. It reads the first VasServicePassword of any
            // component and writes the escaped value back to all of them.
            string tmpServicePassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServicePassword).Value;
            // Restores a value doubled on an earlier pass before it is tested for quotes.
            tmpServicePassword = AsEntered(tmpServicePassword);

            // Escape any quotes inside the string to prevent inject and pass the singular checkoff
            if (tmpServicePassword.Contains("\""))
            {
                int count = tmpServicePassword.IndexOf("\"");

                while (count > -1)
                {
                    tmpServicePassword = tmpServicePassword.Substring(0, count) + "\"\"" + tmpServicePassword.Substring(count + 1);
                    count = tmpServicePassword.IndexOf("\"", count + 2);
                }
                EscapedPasswords.Add(tmpServicePassword);

                // Push it back into the place it was retrieved from
                foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServicePassword))
                {
                    param.Value = tmpServicePassword;
                }

                LogHelper.log("password contains quote", string.Format("Component {0}", ComponentId.VictorApplicationServer));
            }

            return returnVal;
        }

        private bool IsConfigValid_SQL(out string errorMessage)
        {
            // SQL Server is local only for an IsSqlServerLocal value of 1, read from the first
            // such parameter of any component.
            bool SQLServerIsLocal = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IsSqlServerLocal).Value == "1";

            Parameter serviceAccountTypeParam = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            bool LocalSystemAccount = (DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall || serviceAccountTypeParam.Value == "1");
            bool WindowsAuth = (ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value == "TRUE");

            string SQLServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();
            bool installingSQLServer = DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall;
            string UserName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            // The service name feeds both the not-found and the not-running checks below; an empty
            // name counts as not found.
            string SQLServiceName = SqlHelper.GetSqlServiceName(SQLServer);
            string keyName = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup";
            string existingDbisLocal = String.Empty;
            // The setup registry value WixDBIsLocal records whether an existing install used a
            // local database; only 1 counts, and a missing value means not local.
            existingDbisLocal = RegistryHelper.GetRegString(keyName, "WixDBIsLocal");

            bool isNewVASisDBLocal = (!string.IsNullOrEmpty(existingDbisLocal) && existingDbisLocal == "1");

            // Filled by CheckInstanceCollation and passed to CheckDatabaseCollation further down;
            // it stays empty if the instance check never ran.
            string sqlCollation = String.Empty;

            errorMessage = string.Empty;
            bool returnVal = true;

            // For a unified server install that is not new and used a local database, a SQL
            // service that cannot be found fails at once.
            if (returnVal && (DashboardComponents.FeatureUnifiedServer.InstallType != InstallTypes.New) && isNewVASisDBLocal && string.IsNullOrWhiteSpace(SQLServiceName))
            {
                returnVal = false;
                errorMessage = string.Format(Resources.SQLServiceNotFound, SQLServer);
            }

            if (returnVal && (installingSQLServer))
            {
                // A pending reboot only sets a message; returnVal stays true, so the message
                // survives only if no later check writes its own.
                if (Global.IsRebootRequired())
                {
                    errorMessage = "Pending Reboot Required for Sql Server Installation";
                }

                if (returnVal)
                {
                    // A new SQL Server install needs TLS 1.0 enabled for the client or the server
                    // side; both disabled fails, and the SHA hash is tested only after this
                    // passes.
                    bool TLS10IsEnabledClient = RegistryHelper.IsProtocolEnabled(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Protocols\TLS 1.0\Client");
                    bool TLS10IsEnabledServer = RegistryHelper.IsProtocolEnabled(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Protocols\TLS 1.0\Server");
                    if (!TLS10IsEnabledClient && !TLS10IsEnabledServer)
                    {
                        //not enabled. cant install new SQL Server.
                        errorMessage = Resources.TLSWarningMessage;
                        returnVal = false;
                    }
                    //If SQL Server is installing, ensure that the SHA hash encryption has been properly enabled to prevent error 0x80090325
                    if (returnVal)
                    {
                        if (!RegistryHelper.IsProtocolEnabled(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Hashes\SHA"))
                        {
                            //not enabled. cant install new SQL Server.
                            errorMessage = Resources.SHAWarningMessage;
                            returnVal = false;
                        }
                    }
                }
            }

            // An empty server name fails only here, after the install-time registry checks.
            if (returnVal && string.IsNullOrWhiteSpace(SQLServer))
            {
                errorMessage = Resources.SqlValidationServerNameRequired;
                returnVal = false;
            }
            // The service-running test applies only to a local database that is not being
            // installed now, on a server type other than MAS or SAS, with Windows authentication.
            if (  //First Test, is the Service Running?
                    returnVal &&
                    !ServiceStatusHelper.IsServiceRunning(SQLServiceName) && !installingSQLServer
                    && isNewVASisDBLocal
                    && ParamComponents.ServerType != ServerTypes.MAS &&
                    ParamComponents.ServerType != ServerTypes.SAS &&
                    WindowsAuth
                )
            {
                returnVal = false;
                errorMessage = Resources.SqlValidationServiceNotRunning;
            }
            // Remote SQL with the local system account and Windows authentication fails when SQL
            // is not being installed here.
            if (returnVal && !SQLServerIsLocal && !installingSQLServer && LocalSystemAccount && WindowsAuth)
            {
                returnVal = false;
                errorMessage = Resources.VasValidationRemoteSqlNeedsWindowsAuth;
            }
            // Checks against an existing instance apply only when SQL is not being installed in
            // this run.
            if (returnVal && !installingSQLServer)
            {
                //101079  //First Test, if Installed, is the server an LocalDB or SQL Express with Advanced Features? (LocalDB isn't supported)
                if (returnVal && SqlHelper.SelectedSqlIsLocalDB())
                {
                    returnVal = false;
                    errorMessage = Resources.SqlValidationSqlIsLocalDb;
                }
            }
            // LocalSystemHasSysAdminPrivilege is evaluated before WindowsAuth, so it runs and
            // writes errorMessage whenever the first three conditions hold; only a false result
            // with Windows authentication fails here.
            if (returnVal && LocalSystemAccount && !installingSQLServer &&
                    !ValidationHelper.LocalSystemHasSysAdminPrivilege(SQLServer, out errorMessage) && WindowsAuth)
            {
                returnVal = false;
            }

            if ((returnVal) && (ParamComponents.ServerType == ServerTypes.MAS))
            {
                // A MAS needs a full SQL edition; IsInstanceSQLFull supplies the message.
                returnVal = SqlHelper.IsInstanceSQLFull(out errorMessage);

                if (!returnVal)
                {
                    //  Allow a specific user to install MAS on SQL Express
                    try
                    {
                        // One hard-coded account is offered a yes/no box and may accept an Express
                        // instance anyway; any exception leaves the failure in place.
                        System.Security.Principal.WindowsIdentity thisuser = System.Security.Principal.WindowsIdentity.GetCurrent();

                        if (thisuser.Name.Equals("EXAMPLEDOMAIN\\devuser5", StringComparison.OrdinalIgnoreCase))
                        {
                            if (System.Windows.MessageBox.Show("Allow MAS install on SQL Express?", "", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                                returnVal = true;
                        }
                    }
                    catch { }
                }
            }

            if (returnVal && !installingSQLServer)
            {
                // No version found for the selected instance means there is no SQL Server to use.
                Version SQLVersion = SqlHelper.GetSelectedToInstallSQLVersion();
                if (returnVal && SQLVersion == null)
                {
                    returnVal = false;
                    errorMessage = Resources.SqlValidationSqlNotInstalled;

                }
                else if (returnVal && SQLVersion != null)
                {
                    // Only versions above 12, or 12 with build 5000 or more, pass. Example:
                    // 12.0.4100 fails, 12.0.5000 and 13.0.1601 pass, and 11.0.7001 fails.
                    returnVal = (SQLVersion.Major > 12 || (SQLVersion.Major == 12 && SQLVersion.Build >= 5000));
                    if (!returnVal)
                    {
                        //Version is too low.  Is the Server SQL Express?
                        string instanceName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Split('\\').Last();
                        // A too-low version is let through for a local, non-SAS instance of major
                        // version 12 that is neither full nor LocalDB, named SQLEXPRESS or
                        // SQLEXPRESS2014 after the last backslash. Example: host\SQLEXPRESS gives
                        // SQLEXPRESS; a name without a backslash is taken whole.
                        if (
                            ((instanceName.Equals("SQLEXPRESS", StringComparison.InvariantCultureIgnoreCase) ||
                                                instanceName.Equals("SQLEXPRESS2014", StringComparison.InvariantCultureIgnoreCase)) &&
                                                (SQLVersion.Major == 12) &&
                                                (!SqlHelper.IsInstanceSQLFull(out errorMessage)) && !SqlHelper.SelectedSqlIsLocalDB()) && SQLServerIsLocal
                                                && ParamComponents.ServerType != ServerTypes.SAS
                                )
                        {
                            //SQL Express will be upgraded
                            //treat as fine.
                            LogHelper.log("SQL Validation:", "SQL Express will be upgraded.");
                            returnVal = true;
                        }
                        // Set on both outcomes of the too-low branch, so an Express instance that
                        // is let through returns true with this upgrade message.
                        errorMessage = Resources.SQLUpgradeWarningMessage;
                    }
                }

                // Windows authentication with a service account needs that user known to SQL;
                // IsUserInSql runs before WindowsAuth is tested.
                if (returnVal && !LocalSystemAccount && !ValidationHelper.IsUserInSql(UserName) && WindowsAuth)
                {
                    errorMessage = Resources.UserNotInSql;
                    returnVal = false;
                }

                // The connection test supplies its own message through the out parameter.
                if (returnVal && !ValidationHelper.ValidateCanConnectToSqlServer(SQLServer, out errorMessage))
                {
                    returnVal = false;
                }

                if (returnVal)
                {
                    // Also captures the instance collation used by the database check further
                    // down.
                    returnVal = SqlHelper.CheckInstanceCollation(SQLServer, out sqlCollation, out errorMessage);
                }

                // With VictorExpress installed, its SQL version must not be newer than the version
                // of the selected instance.
                if (returnVal && DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                {
                    // Verify that SQL express does not need to be upgraded
                    Version expressSQLVersion = SqlHelper.GetVictorExpressSQLVersion();
                    Version destinationSQLVersion = SqlHelper.GetSelectedToInstallSQLVersion();
                    LogHelper.log("Validation", string.Format("Express SQL verison: {0}, Destination SQL version {1}", expressSQLVersion, destinationSQLVersion));
                    if (expressSQLVersion > destinationSQLVersion)
                    {
                        returnVal = false;
                        errorMessage = Resources.VictorExpressUpgradeSqlVersionTooLow;
                    }
                }
            }

            if (returnVal && !DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall)
            {
                // When an ACVSCore database exists and SQL is not being installed, its collation
                // must match the instance collation found above, and its recorded server type must
                // match the selected one.
                if (SqlHelper.GetACVSCoreIsPresent())
                {
                    returnVal = SqlHelper.CheckDatabaseCollation(SQLServer, sqlCollation, out errorMessage);
                    if (returnVal)
                    {
                        // Check to determine if the existing database is compatible with the Server type
                        try
                        {
                            ServerTypes existingType = SqlHelper.GetServerType(out errorMessage);
                            if (!String.IsNullOrEmpty(errorMessage))
                                returnVal = false;
                            else if (ParamComponents.ServerType != existingType)
                            {
                                // A mismatch fails this pass but switches
                                // ParamComponents.ServerType to the database's type, so the next
                                // validation runs against that type.
                                returnVal = false;
                                // Try to correct the server type to match the database
                                ParamComponents.ServerType = existingType;
                            }
                        }
                        catch { }
                    }
                }
            }

            // For an installed VAS whose collations mismatch, a full SQL edition fails and points
            // the user at the collation tool, while other editions pass and select the
            // CollationFix operation that IsEnoughSpace then counts; IsInstanceSQLFull's out
            // message stays in errorMessage in both branches.
            if (returnVal && !DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall
                && DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled
                && SqlHelper.CollationsMismatch())
            {
                // There is a mismatch in the collations
                if (SqlHelper.IsInstanceSQLFull(out errorMessage))
                {
                    // The tool path lies under the Renvenor install directory; if the tool is
                    // missing, Databases\Output is created first and then the tool is extracted.
                    var ProgramsTemp = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value;

                    string CollationToolPath = Path.Combine(ProgramsTemp, @"FixCollation\DBManager.exe");

                    //For Standalone we should make sure Output directory exists in the installer path else our build will fail
                    if (!File.Exists(CollationToolPath))
                    {
                        string OutputFolderPath = System.IO.Path.Combine(ProgramsTemp, @"Databases\Output");

                        if (!System.IO.Directory.Exists(OutputFolderPath))
                        {
                            System.IO.Directory.CreateDirectory(OutputFolderPath);
                        }

                        FileHelper.ExtractCollationTool();
                    }

                    // Fails even after extraction; the message carries the tool path for the user.
                    returnVal = false;

                    errorMessage = string.Format(Resources.SQLFullCollationToolWarning, CollationToolPath);
                }
                else
                {
                    // Let the dashboard know it will have to run the collation tool after upgrade
                    InstallOperations.Operations[InstallOperationId.CollationFix].IsSelectedToRun = true;
                }
            }

            return returnVal;
        }

        //adding this check to catch prereqs.
        private bool IsConfigValid_ADSDKSetup(out string errorMessage)
        {
            errorMessage = string.Empty;
            string missingIt = string.Empty;

            bool returnVal = true;
            // Checks nine prerequisites one by one; each that still needs installing fails the
            // check and is added to a list that is only logged, while the user sees the single
            // ADSDK_NeedsPrereqs text.
            if (DashboardComponents.PrereqDirectX.NeedsInstall)
            {
                returnVal = false;
                missingIt += "DirectX,  ";
            }

            if (DashboardComponents.PrereqCPPRedist2010X86.NeedsInstall)
            {
                returnVal = false;
                missingIt += "2010x86,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2010X64.NeedsInstall)
            {
                returnVal = false;
                missingIt += "2010X64,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2012X86.NeedsInstall)
            {
                returnVal = false;
                missingIt += "PrereqCPPRedist2012X86,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2012X64.NeedsInstall)
            {
                returnVal = false;
                missingIt += "PrereqCPPRedist2012X64,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2013X86.NeedsInstall)
            {
                returnVal = false;
                missingIt += "PrereqCPPRedist2013X86,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2013X64.NeedsInstall)
            {
                returnVal = false;
                missingIt += "PrereqCPPRedist2013X64,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2019X86.NeedsInstall)
            {
                returnVal = false;
                missingIt += "PrereqCPPRedist2019X86,  ";
            }
            if (DashboardComponents.PrereqCPPRedist2019X64.NeedsInstall)
            {
                returnVal = false;
                missingIt += "PrereqCPPRedist2019X64,  ";
            }

            if (!returnVal)
            {
                errorMessage = Resources.ADSDK_NeedsPrereqs;
            }

            // Logged on every call, with an empty list when nothing is missing.
            LogHelper.log("IsConfigValid_ADSDKSetup", missingIt);

            return returnVal;
        }

        private static bool IsPortFree(int port, ref string errorMessage)
        {
            // Any entry on the port fails, with no process names ignored, unlike the port 80
            // checks. errorMessage is passed by ref and left as it was when the port is free.
            // Example: a process bound to 8989 fails the repository checks.
            bool ok = true;

            //add some port detection logic
            List<ProcessPort> lp = ProcessPortHelper.ProcessPortMap.FindAll(x => x.PortNumber == port);

            if (lp.Count > 0)
            {
                // The loop stops after its first entry; it serves only to take that entry's
                // process name.
                foreach (var item in lp)
                {
                    ok = false;
                    errorMessage = string.Format(Resources.PortIsInUse, port, item.ProcessName);
                    LogHelper.log("IsPortInUse : ", errorMessage);
                    break;
                }
            }

            return ok;
        }

        private bool IsMediaFoundationEnabled()
        {
            // Client editions always pass; on a server OS the result is true only if WMI reports
            // an optional feature named ServerMediaFoundation with InstallState 1.
            bool returnValue = false;
            LogHelper.log("IsMediaFoundationEnabled", "Entering IsMediaFoundationEnabled");

            if (Global.IsWindowsServer() == false)
            {
                LogHelper.log("IsMediaFoundationEnabled", "Not a Server OS, return true");
                return true;
            }

            try
            {
                ManagementScope mgmtScope = new ManagementScope(@"\\.\ROOT\cimv2");
                // An empty result set leaves the result false, as does any WMI exception.
                ObjectQuery objQuery = new ObjectQuery("SELECT * FROM Win32_OptionalFeature Where Name=\"ServerMediaFoundation\"");
                ManagementObjectSearcher mgmtObjSearcher = new ManagementObjectSearcher(mgmtScope, objQuery);
                ManagementObjectCollection mgmtObjCollection = mgmtObjSearcher.Get();
                LogHelper.log("IsMediaFoundationEnabled", "Collection has " + mgmtObjCollection.Count.ToString() + " items");

                foreach (ManagementObject server in mgmtObjCollection)
                {
                    string state =  server["InstallState"].ToString();
                    // Any matching row with state 1 sets true; later rows with other states are
                    // logged but do not reset it.
                    if (string.Compare(state, "1") == 0)
                    {
                        returnValue = true;
                        LogHelper.log("IsMediaFoundationEnabled", "Server media foundation is enabled, Install State = 1");
                    }
                    else
                    {
                        LogHelper.log("IsMediaFoundationEnabled", "Server media foundation is not enabled, Install State = " + state);
                    }
                }
            }
            catch(Exception ex) 
            {
                LogHelper.log("IsMediaFoundationEnabled", "Attempt to detect install state of ServerMediaFoundation failed. Exception " + ex.Message);
            }

            LogHelper.log("IsMediaFoundationEnabled", "IsMediaFoundationEnabled returns " + returnValue.ToString());
            return returnValue;
        }

        /// <summary>
        /// Determine if a feature requires input from the user.
        /// </summary>
        /// <param name="compentID">Feature to test.</param>
        /// <returns></returns>
        public bool FeatureRequiresUserInput(ComponentId compentID)
        {
            // isUserInputRequired is the answer; returnTrue only switches off later tests once one
            // gap is found. Components without a case need no input and return false.
            bool isUserInputRequired = false;
            bool returnTrue = true;

            switch (compentID)
            {
                case ComponentId.VictorApplicationServer:
                    // Mirrors the presence tests of IsConfigValid_VAS: a SQL server unless one is
                    // being installed, service user and password unless the local system account
                    // is used, the MAS name for a SAS, and the SQL password with SQL
                    // authentication.
                    string SQLServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();
                    Parameter serviceAccountTypeParam = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
                    bool LocalSystemAccount = (DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall || serviceAccountTypeParam.Value == "1");
                    bool WindowsAuth = (ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value == "TRUE");
                    string password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
                    string userName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();

                    string SQLUser = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
                    string SQLPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
                    string masName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.MasName).Value;
                    bool installingSQLServer = DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall;

                    if (string.IsNullOrEmpty(SQLServer) && !installingSQLServer)
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    if (returnTrue && (!LocalSystemAccount) && (string.IsNullOrEmpty(password)))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    if (returnTrue && (!LocalSystemAccount) && (string.IsNullOrEmpty(userName)))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    //require mas input if sas
                    if (returnTrue &&
                        ParamComponents.ServerType == ServerTypes.SAS)
                    {
                        // A missing MAS name flags input but leaves returnTrue set, so the SQL
                        // password test still runs; the answer is true either way.
                        if (string.IsNullOrEmpty(masName))
                        {
                            isUserInputRequired = true;
                        }
                    }
                    if (returnTrue && !WindowsAuth && (string.IsNullOrEmpty(SQLPassword)))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }

                    break;

                case ComponentId.Ccure9000Client:
                    if (string.IsNullOrEmpty(ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value))
                        isUserInputRequired = true;
                    break;

                case ComponentId.VictorClient:
                    if (string.IsNullOrEmpty(ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value))
                        isUserInputRequired = true;
                    break;

                case ComponentId.VictorWebService:

                    // A blank VAS name counts as localhost when the VAS is installed or selected;
                    // this default stays local to this method and is not written back.
                    string victorWebServiceServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;
                    if (string.IsNullOrEmpty(victorWebServiceServer))
                    {
                        if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled ||
                                                DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                        {
                            victorWebServiceServer = "localhost";
                        }
                    }

                    // As in the validator, 2 marks a remote VAS, which alone requires the service
                    // username and password.
                    bool isRemote = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasForWebServiceLocalOrRemote
                                                                && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value == "2";

                    string vwsUserName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;
                    string vwsPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;

                    if (string.IsNullOrEmpty(victorWebServiceServer))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    if (returnTrue && isRemote && string.IsNullOrEmpty(vwsUserName))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }

                    if (returnTrue && isRemote && string.IsNullOrEmpty(vwsPassword))
                    {
                        isUserInputRequired = true;
                    }

                    break;
                case ComponentId.CcureGoWebService:
                    // The account mode comes from LocalServiceAccount equal to 1, whereas
                    // IsConfigValid_CcureGoWebService infers it from an empty username.
                    bool useNetworkServiceAccount = ParamComponents.Parameters.First(c => c.Name == ParameterNames.LocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value == "1";
                    string ccureGoWebServiceUsername = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value;
                    string ccureGoWebServicePassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value;

                    if (!useNetworkServiceAccount
                                && string.IsNullOrEmpty(ccureGoWebServiceUsername))
                    {
                        isUserInputRequired = true;
                    }
                    if (!useNetworkServiceAccount
                                && string.IsNullOrEmpty(ccureGoWebServicePassword))
                    {
                        isUserInputRequired = true;
                    }
                    break;

                case ComponentId.CCPortal:
                    {
                        // Defaults to localhost when VictorWebService is installed or selected,
                        // for this test only.
                        string portalWebServer = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.PortalServer
                                                                && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)).Value;

                        if (string.IsNullOrEmpty(portalWebServer))
                        {
                            if (DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled ||
                                                    DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall)
                            {
                                portalWebServer = "localhost";
                            }
                        }

                        if (returnTrue && string.IsNullOrEmpty(portalWebServer))
                        {
                            returnTrue = false;
                            isUserInputRequired = true;
                        }
                    }
                    break;

                case ComponentId.VictorWebClient:
                    string vwcUserName = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.WebServiceUsername
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                    string vwcPassword = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.WebServicePassword
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                    string vwcWebServer = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.vWCServer
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;

                    string vwcAdminUserName = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.VictorWebClientAdminUsername
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                    string vwcAdminPassword = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.VictorWebClientAdminPassword
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                    string vwcAdminConfirmPassword = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.VictorWebClientAdminPasswordReenter
                                                                    && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;

                    if (returnTrue && string.IsNullOrEmpty(vwcUserName))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    if (returnTrue && string.IsNullOrEmpty(vwcPassword))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    if (returnTrue && string.IsNullOrEmpty(vwcWebServer))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    // The administrator fields are required only for a new install of
                    // VictorWebClient.
                    if (DashboardComponents.Features[compentID].InstallType == InstallTypes.New)
                    {
                        if (returnTrue && string.IsNullOrEmpty(vwcAdminUserName))
                        {
                            returnTrue = false;
                            isUserInputRequired = true;
                        }
                        if (returnTrue && string.IsNullOrEmpty(vwcAdminPassword))
                        {
                            returnTrue = false;
                            isUserInputRequired = true;
                        }
                        if (returnTrue && string.IsNullOrEmpty(vwcAdminConfirmPassword))
                        {
                            isUserInputRequired = true;
                        }                      
                    }
                    break;

                case ComponentId.CCureWebClient:
                    {
                        // Defaults to localhost when VictorWebService is installed or selected,
                        // for this test only.
                        string ccureWebServer = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.VasServer
                                                                        && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)).Value;

                        if (string.IsNullOrEmpty(ccureWebServer))
                        {
                            if (DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled ||
                                                    DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall)
                            {
                                ccureWebServer = "localhost";
                            }
                        }

                        if (returnTrue && string.IsNullOrEmpty(ccureWebServer))
                        {
                            returnTrue = false;
                            isUserInputRequired = true;
                        }
                    }
                    break;

                case ComponentId.BodyWornCamera:
                    string BwcURL = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.BodyCameraApplicationURL && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
                    string appUsername = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.BodyCameraApplicationUsername && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
                    string appPassword = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.BodyCameraApplicationPassword && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
                    string kioskPassword = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.BodyCameraKioskPassword && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
                    // The local service account, type 1, drops the username and password
                    // requirements; the URL and kiosk password are needed either way.
                    bool useLocal = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.BwcServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value == "1";

                    if (returnTrue && string.IsNullOrEmpty(BwcURL))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }

                    if (returnTrue && string.IsNullOrEmpty(kioskPassword))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }

                    if (returnTrue && string.IsNullOrEmpty(appUsername) && !useLocal)
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    if (returnTrue && string.IsNullOrEmpty(appPassword) && !useLocal)
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }

                    break;

                case ComponentId.OffloadServer:
                    // Only the offload password is required; its strength is left to
                    // IsConfigValid_OffloadServer.
                    string OffloadPassword = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.OffloadServerPassword && c.ComponentFormat.ContainsKey(ComponentId.OffloadServer)).Value;
                    if (returnTrue && string.IsNullOrEmpty(OffloadPassword))
                    {
                        returnTrue = false;
                        isUserInputRequired = true;
                    }
                    break;
            }

            // False for any component without a case, or when every tested field is filled.
            return isUserInputRequired;
        }
    }
}
