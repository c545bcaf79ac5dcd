using Microsoft.Win32.SafeHandles;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Windows account right names for LSAWrapper.SetRight. The string values must match the system
    /// names exactly, so only the constant names may change.
    /// </summary>
    public class LocalSecurityAuthorityRights
    {
        /// <summary>
        /// LogonAsService right.
        /// </summary>
        public const string LogonAsService = "SeServiceLogonRight";
        /// <summary>
        /// LogonAsBatchJob right.
        /// </summary>
        public const string LogonAsBatchJob = "SeBatchLogonRight";
        /// <summary>
        /// InteractiveLogon right.
        /// </summary>
        public const string InteractiveLogon = "SeInteractiveLogonRight";
        /// <summary>
        /// NetworkLogon right.
        /// </summary>
        public const string NetworkLogon = "SeNetworkLogonRight";
        /// <summary>
        /// Generate security audits right.
        /// </summary>
        public const string GenerateSecurityAudits = "SeAuditPrivilege";
    }
}
