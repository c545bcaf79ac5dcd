using System;
using System.Security.Cryptography;
using System.Text;

namespace Dashboard.Helpers
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// DPAPI at machine scope, so services under other accounts on this machine can read it.
        /// Returns Base64, or an empty string when protection fails.
        /// </summary>
        public static string ProtectedDataEncryption(string value, byte[] entropy)
        {
            try
            {
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(value), entropy, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                LogHelper.log("EncryptionHelper.ProtectedDataEncryption", ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// MD5 of the UTF-8 text as upper-case hex.
        /// </summary>
        public static string CreateMD5(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var builder = new StringBuilder();
                foreach (var b in hash)
                    builder.Append(b.ToString("X2"));
                return builder.ToString();
            }
        }
    }
}
