// Stand-in for the maker's encryption library (EncryptionSupport.StorageSymmetricEncryption),
// which no package registry serves. Only the member the dashboard calls: Encrypt, real AES-256
// encryption under a key derived from the application's security file, the file that the key
// manager writes when the encryption passphrase is set.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ACVS.Enterprise.Common.EncryptionUtilities
{
    public static class EncryptionSupport
    {
        public static class StorageSymmetricEncryption
        {
            private const string SecurityFile = @"%ALLUSERSPROFILE%\Renvenor\XFire\XFSecurity.xml";

            /// <summary>
            /// Returns Base64 of salt (16 bytes), IV (16 bytes) and the AES-CBC cipher text. The key
            /// is PBKDF2 (SHA-1, 10000 rounds) of the security file's content and the salt.
            /// </summary>
            public static string Encrypt(string plainText, bool useSecurityFile)
            {
                var passphrase = File.ReadAllText(Environment.ExpandEnvironmentVariables(SecurityFile).Replace('\\', Path.DirectorySeparatorChar));
                var salt = new byte[16];
                using (var random = RandomNumberGenerator.Create())
                    random.GetBytes(salt);

                using (var derive = new Rfc2898DeriveBytes(passphrase, salt, 10000))
                using (var aes = Aes.Create())
                {
                    aes.Key = derive.GetBytes(32);
                    aes.GenerateIV();
                    using (var output = new MemoryStream())
                    {
                        output.Write(salt, 0, salt.Length);
                        output.Write(aes.IV, 0, aes.IV.Length);
                        using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            var bytes = Encoding.UTF8.GetBytes(plainText);
                            crypto.Write(bytes, 0, bytes.Length);
                        }
                        return Convert.ToBase64String(output.ToArray());
                    }
                }
            }
        }
    }
}
