/*
 * Decides which action text the dashboard shows for one selectable component: Unavailable,
 * Upgrade, RepairRemove, UpgradeUnsupported, or nothing for a new install. The choice depends on
 * whether the component's install media exists, whether it is installed, and its InstallType. Two
 * dashboard components instead derive their text from the combined InstallType of the components
 * they bundle, read through the static DashboardComponents registry. The Repair case also writes
 * into FeatureVictorClient's text, so results depend on other components' InstallType being
 * settled first. IsBuildToBuild separately flags upgrades that keep the same major and minor
 * version.
 */
using System;
using System.ServiceProcess;
using System.Resources;

using Dashboard;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class Feature : SelectableComponent
    {
        public Feature(GetVersion getVersion)
            :base()
        {
            // The delegate is kept in an inherited field; this class does not call it directly.
            _getVersion = getVersion;
        }

        /// <summary>
        /// Always true for features; assignments are ignored.
        /// </summary>
        internal override bool IsRenvenorProduct
        {
            get { return true; }
            set {  }
        }

        internal bool Is64Bit
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses the text in strict priority order: missing media, then the Express-to-server
        /// upgrade, then the two bundle dashboards, then this component's own InstallType, and
        /// finally the not-installed case.
        /// </summary>
        protected override void SetUpdateDisplayText()
        {
            // Missing media overrides every other rule, including an installed component, so
            // nothing can be offered without the installer file.
            if (!InstallFileExists)
            {
                LogHelper.log("Feature Setup", string.Format("{0} installation media, '{0}', not found. Installation unavailable.", DisplayName, InstallFullFileName));
                _updateDisplayText = Properties.Resources.Unavailable;
                return;
            }
            // For the application server component this check runs before IsInstalled, so it shows
            // Upgrade whenever the Express feature is installed with an InstallType other than
            // None, whether or not the server itself is installed.
            if ((isComponent(ComponentId.VictorApplicationServer)) &&
                (DashboardComponents.FeatureVictorExpress.IsInstalled) &&
                (DashboardComponents.FeatureVictorExpress.InstallType != InstallTypes.None))
            {
                _updateDisplayText = Properties.Resources.Upgrade; //From Victor Express to Victor
                LogHelper.log("Feature Setup", "victor Express to Pro Upgrade Allowed");
                return;
            }
            else if (IsInstalled)
            {
                // The two bundle cases return early, so the generic InstallType switch and its
                // minimum-version logging never run for them.
                if (isComponent(ComponentId.VussDashboard))
                {
                    LogHelper.logDebug("SetUpdateDisplayText", "Special vUSS handling");
                    // Any bundled component with InstallType None makes the whole bundle
                    // Unavailable. Only when none is None does a single Upgrade make it Upgrade;
                    // otherwise it is RepairRemove. For example, seven Repair and one Upgrade give
                    // Upgrade, but one None among them gives Unavailable.
                    if (DashboardComponents.FeatureUnifiedServer.InstallType == InstallTypes.None
                        || DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.None
                        || DashboardComponents.FeatureVictorClient.InstallType == InstallTypes.None
                        || DashboardComponents.FeatureVussDashboard.InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationCcureWebClientWebService.InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationCcureGoWebService.InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationCCUREAutoUpdateServer.InstallType == InstallTypes.None
                        || DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallType == InstallTypes.None
                        )
                    {
                        _updateDisplayText = Properties.Resources.Unavailable;
                    }
                    else if (DashboardComponents.FeatureUnifiedServer.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.Upgrade
                        || DashboardComponents.FeatureVictorClient.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.FeatureVussDashboard.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationCcureWebClientWebService.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationCcureGoWebService.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationCCUREAutoUpdateServer.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallType == InstallTypes.Upgrade
                     )
                    {
                        _updateDisplayText = Properties.Resources.Upgrade;
                    }
                    else
                    {
                        _updateDisplayText = Properties.Resources.RepairRemove;
                    }
                    LogHelper.log("Feature Setup", string.Format("{0} (ver {1}) can perform {2} with installer version {3}", DisplayName, VersionInstalled, UpdateDisplayText, VersionOnInstallMedia));

                    var item = DashboardComponents.FeatureUnifiedServer.UpdateDisplayText;
                    item = DashboardComponents.Features[ComponentId.Ccure9000Client].UpdateDisplayText;
                    item = DashboardComponents.FeatureVictorClient.UpdateDisplayText;
                    item = DashboardComponents.IntegrationCcureWebClientWebService.UpdateDisplayText;
                    item = DashboardComponents.IntegrationCcureGoWebService.UpdateDisplayText;
                    item = DashboardComponents.IntegrationCCUREAutoUpdateServer.UpdateDisplayText;
                    item = DashboardComponents.Features[ComponentId.UnifiedLanguagePack].UpdateDisplayText;

                    return;
                }
                else if (ComponentID == ComponentId.SS2Dashboard)
                {
                    LogHelper.logDebug("SetUpdateDisplayText", "Special Site Server handling");
                    if (DashboardComponents.FeatureUnifiedServer.InstallType == InstallTypes.None
                        || DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.None
                        || DashboardComponents.FeatureVictorClient.InstallType == InstallTypes.None
                        || DashboardComponents.FeatureSS2Dashboard.InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationCcureWebClientWebService.InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationCcureGoWebService.InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationCCUREAutoUpdateServer.InstallType == InstallTypes.None
                        || DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallType == InstallTypes.None
                        || DashboardComponents.IntegrationDSCPowerSeries.InstallType == InstallTypes.None
                        )
                    {
                        _updateDisplayText = Properties.Resources.Unavailable;
                    }
                    else if (DashboardComponents.FeatureUnifiedServer.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.Upgrade
                        || DashboardComponents.FeatureVictorClient.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.FeatureSS2Dashboard.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationCcureWebClientWebService.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationCcureGoWebService.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationCCUREAutoUpdateServer.InstallType == InstallTypes.Upgrade
                        || DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallType == InstallTypes.Upgrade
                        || DashboardComponents.IntegrationDSCPowerSeries.InstallType == InstallTypes.Upgrade
                        )
                    {
                        _updateDisplayText = Properties.Resources.Upgrade;
                    }
                    else
                    {
                        _updateDisplayText = Properties.Resources.RepairRemove;
                    }
                    LogHelper.log("Feature Setup", string.Format("{0} (ver {1}) can perform {2} with installer version {3}", DisplayName, VersionInstalled, UpdateDisplayText, VersionOnInstallMedia));

                    var item = DashboardComponents.FeatureUnifiedServer.UpdateDisplayText;
                    item = DashboardComponents.Features[ComponentId.Ccure9000Client].UpdateDisplayText;
                    item = DashboardComponents.FeatureVictorClient.UpdateDisplayText;
                    item = DashboardComponents.IntegrationCcureWebClientWebService.UpdateDisplayText;
                    item = DashboardComponents.IntegrationCcureGoWebService.UpdateDisplayText;
                    item = DashboardComponents.IntegrationCCUREAutoUpdateServer.UpdateDisplayText;
                    item = DashboardComponents.Features[ComponentId.UnifiedLanguagePack].UpdateDisplayText;

                    return;
                }

                // Values not listed, such as None, leave _updateDisplayText as it was before this
                // call.
                switch(InstallType)
                {
                case InstallTypes.NotAllowed:
                    _updateDisplayText = Properties.Resources.UpgradeUnsupported;
                    break;

                case InstallTypes.Repair:
                    _updateDisplayText = Properties.Resources.RepairRemove;
                    // A component in Repair also sets FeatureVictorClient's text to
                    // RepairRemoveModify when that client is itself in Repair, so this depends on
                    // the client's InstallType being set before any feature computes its text.
                    if (DashboardComponents.FeatureVictorClient.InstallType == InstallTypes.Repair)
                        DashboardComponents.FeatureVictorClient._updateDisplayText = Properties.Resources.RepairRemoveModify;
                    break;

                case InstallTypes.Upgrade:
                    _updateDisplayText = Properties.Resources.Upgrade;
                    break;

                case InstallTypes.New:
                    // New on an installed component is shown with no action text, like a fresh
                    // install.
                    _updateDisplayText = string.Empty;
                    break;
                }

                // CompareTo is positive when MinimumVersionAllowed is above VersionInstalled: a
                // minimum of 3.0 with 2.9 installed logs the not-allowed message. This branch only
                // logs; the text chosen above is unchanged.
                if (InstallType == InstallTypes.None && MinimumVersionAllowed.CompareTo(VersionInstalled) > 0)
                {
                    LogHelper.log("Feature Setup", string.Format("{0} (ver {1}) is not allowed to upgrade with installer version {2}. Minimum version installed should be {3}.",
                        DisplayName, VersionInstalled, VersionOnInstallMedia, MinimumVersionAllowed));
                }
                else
                {
                    LogHelper.log("Feature Setup", string.Format("{0} (ver {1}) can perform {2} with installer version {3}", DisplayName, VersionInstalled, UpdateDisplayText, VersionOnInstallMedia));
                }
            }
            else //Component not installed
            {
                // Not installed means a fresh install, shown with no action text.
                LogHelper.log("Feature Setup", string.Format("{0} (ver {1}) can perform {2} with installer version {3}", DisplayName, VersionInstalled, "New Install", VersionOnInstallMedia));
                _updateDisplayText = String.Empty;
            }
        }

        /// <summary>
        /// Metric to determine if this component is eligible for a build to build upgrade
        /// </summary>
        internal bool IsBuildToBuild
        {
            get
            {
                // Only an Upgrade qualifies; Repair or New with differing builds returns false.
                if (InstallType != InstallTypes.Upgrade) { return false; }
                if (VersionInstalled.Major == VersionOnInstallMedia.Major
                && VersionInstalled.Minor == VersionOnInstallMedia.Minor)
                {
                    if (VersionInstalled.Build != VersionOnInstallMedia.Build
                    || VersionInstalled.Revision != VersionOnInstallMedia.Revision)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
