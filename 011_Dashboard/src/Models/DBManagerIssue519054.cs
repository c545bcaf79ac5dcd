/*
 * Detects and repairs one known state of the database manager's setup registry values. Detection
 * needs both values to match exact strings: primaryOperator must equal the local Administrator
 * entry with its numeric suffix, and WixAccountLocalService must equal the local Administrator
 * account. A mismatch, a missing value or an exception each report no issue. The repair clears
 * primaryOperator and writes the name of the account running this process into
 * WixAccountLocalService. The base class caches the detection result, so it is evaluated at most
 * once per instance.
 */
using System;
using Dashboard.Helpers;
using System.Security.Principal;

namespace Dashboard.Models
{
    internal class DBManagerIssue519054 : KnownIssue
    {
        internal override int DefectNumber
        {
            get
            {
                return 519054;
            }
        }
        internal override bool HasAutoFix
        {
            get { return true; }
        }

        internal override bool ContinueOnFixError
        {
            get { return true; }
        }

        protected override bool DoesIssueExist()
        {
            try
            {
                string primaryOperator = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "primaryOperator");

                // The comparison is exact and case-sensitive, so the same account written in
                // another letter case counts as no issue.
                if (primaryOperator == null || primaryOperator != @"localhost\Administrator|2097152001")
                {
                    LogHelper.log("IssueExist", "Could not find Primary Operator Key or Issue does not exist");
                    return false;
                }

                LogHelper.log("IssueExist", "Primary Operator: " + primaryOperator);

                string wixAccountLocalService = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "WixAccountLocalService");

                if (wixAccountLocalService == null || wixAccountLocalService != @"localhost\Administrator")
                {
                    LogHelper.log("IssueExist", "Could not find WixAccountLocalService Key or Issue does not exist");
                    return false;
                }

                LogHelper.log("IssueExist", "WixAccountLocalService: " + wixAccountLocalService);

                return true;
            }
            catch (Exception e)
            {
                // Registry failures during detection are logged and treated as no issue rather
                // than stopping the check.
                LogHelper.log("IssueExist", "Error discovering issue existance : " + e.ToString());
                return false;
            }
        }

        internal override bool FixIssue(out string errorMessage)
        {
            // Stays Success unless a write throws, in which case it carries the exception text
            // instead.
            errorMessage = "Success";
            try
            {
                // primaryOperator is overwritten with an empty string, not deleted.
                RegistryHelper.SetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "primaryOperator",string.Empty);

                RegistryHelper.SetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "WixAccountLocalService", WindowsIdentity.GetCurrent().Name);

                return true;
            }
            catch (Exception e)
            {
                // If the first write succeeded and the second throws, primaryOperator stays
                // cleared because nothing is rolled back.
                errorMessage = e.ToString();
                return false;
            }
        }
    }
}
