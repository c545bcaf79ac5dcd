using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Dashboard.Helpers
{
    /// <summary>
    /// The restricted workstation's stored sign-in under HKLM\SOFTWARE\Renvenor\Authentication.
    /// </summary>
    public static class RestrictedAccessHelper
    {
        private const string AuthenticationKey = @"SOFTWARE\Renvenor\Authentication";

        /// <summary>
        /// DPAPI at machine scope, so the client under any user of this machine can read it.
        /// </summary>
        public static byte[] EncryptPassword(string password)
        {
            return ProtectedData.Protect(Encoding.Unicode.GetBytes(password), null, DataProtectionScope.LocalMachine);
        }

        /// <summary>
        /// The bytes as Base64, the form stored in the registry.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Marks that operators sign in with the workstation's stored user.
        /// </summary>
        public static void AddOperatorWithWorkstationUserSetting()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(AuthenticationKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                key.SetValue("OperatorWithWorkstationUser", 1, RegistryValueKind.DWord);
            }
        }
    }
}
