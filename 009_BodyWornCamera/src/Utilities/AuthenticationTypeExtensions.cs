/*
 * Maps an AuthenticationType to the credential type used for storage: Windows gives
 * DomainPassword, Basic gives Generic, and any other value gives None.
 */
using BodyWornCamera.DAL;
using static Utilities.NativeMethods;

namespace Utilities
{
    public static class AuthenticationTypeExtensions
    {
        public static CredentialType ToCredentialType(this AuthenticationType aType)
        {
            return aType switch {
                AuthenticationType.Windows => CredentialType.DomainPassword,
                AuthenticationType.Basic => CredentialType.Generic,
                _ => CredentialType.None,
            };
        }
    }
}
