/*
 * Picks the server product feature being installed by checking the selected-for-install flags in a
 * fixed priority order.
 */
using Dashboard.Helpers;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Package;

namespace Dashboard.Models
{
    class Platform
    {
        internal static Feature LoadServerProduct()
        {
            // When several features are selected, order decides: FeatureUnifiedServer beats
            // FeatureVictorExpress, which beats FeatureCCureEval. If none is selected the result
            // is null.
            if (DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall)
                return DashboardComponents.Features[ComponentId.VictorApplicationServer];
            else if (DashboardComponents.FeatureVictorExpress.IsSelectedForInstall)
                return DashboardComponents.Features[ComponentId.VictorExpress];
            else if (DashboardComponents.FeatureCCureEval.IsSelectedForInstall)
                return DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer];
            else
                return null;
        }
    }
}
