/*
 * Hashes strings, byte arrays or file contents with SHA-256, MD5 or SHA-1 and returns each digest
 * as uppercase hex. The hex comes from the PrimitiveHelpers byte-array ToString extension with
 * format "X2", two characters per byte. The string overload encodes its input as UTF-8 first and
 * hands the bytes to the byte-array overload.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BodyWornCamera.Web.Helpers
{
    public static class SHA
    {
        public static string GenerateSHA256(string Data)
        {
            var Bytes = Encoding.UTF8.GetBytes(Data);
            return GenerateSHA256(Bytes);
        }

        public static string GenerateSHA256(byte[] Data)
        {
            using (SHA256 hash = SHA256.Create())
            {
                // The SHA-256 digest is 32 bytes, which gives 64 hex characters.
                return hash.ComputeHash(Data).ToString("X2");
            }
        }

        public static string GenerateFileSHA256(string path)
        {
            using (SHA256 hash = SHA256.Create())
            {
                // The file is streamed through the hash rather than loaded whole; File.OpenRead
                // throws if the path does not exist.
                using (FileStream stream = File.OpenRead(path))
                {
                    return hash.ComputeHash(stream).ToString("X2");
                }
            }
        }

        /// <summary>
        /// MD5 gives a 16-byte digest, so the result is 32 hex characters.
        /// </summary>
        public static string GenerateFileMD5(string path)
        {
            using (MD5 hash = MD5.Create())
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return hash.ComputeHash(stream).ToString("X2");
                }
            }
        }

        /// <summary>
        /// Uses SHA-1, whose 20-byte digest becomes 40 hex characters.
        /// </summary>
        public static string GenerateFileSHA(string path)
        {
            using (SHA1 hash = SHA1.Create())
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return hash.ComputeHash(stream).ToString("X2");
                }
            }
        }
    }
}
