/*
 * Converts between plain strings and SecureString. Secure copies a string into a new read-only
 * SecureString, and Decrypt copies one back through an unmanaged buffer that is zeroed on release.
 */
using System;
using System.Security;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Utilities
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns null for null or empty input, and also when appending or sealing throws
        /// ArgumentOutOfRangeException or CryptographicException, after tracing the error and
        /// disposing the partial SecureString.
        /// </summary>
        public static SecureString? Secure(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }

            SecureString ss = new();

            try
            {
                // Construct a secure string
                for (int i = 0; i < s.Length; i++)
                {
                    ss.AppendChar(s[i]);
                }

                // Make the secure string readonly
                ss.MakeReadOnly();
            }
            catch (ArgumentOutOfRangeException e)
            {
                Trace.TraceError(e.Message + Environment.NewLine + e.StackTrace);
                ss.Dispose();
                return null;
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                Trace.TraceError(e.Message + Environment.NewLine + e.StackTrace);
                ss.Dispose();
                return null;
            }

            return ss;
        }

        /// <summary>
        /// A null SecureString reads back as an empty string, matching Secure's null for empty
        /// text.
        /// </summary>
        public static string Decrypt(this SecureString? ss)
        {
            if (ss is null)
            {
                return string.Empty;
            }

            IntPtr unmanaged = Marshal.SecureStringToGlobalAllocUnicode(ss);
            try
            {
                return Marshal.PtrToStringUni(unmanaged) ?? string.Empty;
            }
            finally
            {
                // Runs even if reading throws, so the unmanaged plain-text copy is always zeroed
                // and freed.
                Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
            }
        }
    }
}
