using System;
using System.Security.Cryptography;
using System.Text;

namespace BodyWornCamera.DAL.Helpers
{
    /// <summary>
    /// AES-256-CBC with a key derived from the given key text (SHA-256). The result is base64 of a
    /// fresh random IV followed by the ciphered bytes. An empty or null text gives "".
    /// </summary>
    public static class AES
    {
        public static string Encrypt(string plainText, string key)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return "";
            }

            using var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""));
            var ciphered = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);

            var result = new byte[aes.IV.Length + ciphered.Length];
            aes.IV.CopyTo(result, 0);
            ciphered.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }

        public static string Decrypt(string cipherText, string key)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return "";
            }

            var input = Convert.FromBase64String(cipherText);
            using var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""));
            var iv = input.AsSpan(0, aes.BlockSize / 8);
            return Encoding.UTF8.GetString(aes.DecryptCbc(input.AsSpan(iv.Length), iv));
        }
    }
}
