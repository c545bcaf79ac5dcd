/*
 * Reads and grants account rights through P/Invoke calls into the Local Security Authority. Each
 * public call opens a policy handle on the local machine with only the access it needs, turns the
 * account name into a binary SID, makes one LSA call and closes the handle in a finally block. Any
 * nonzero status is turned into a Win32 error code and thrown by Check. The one exception is an
 * account with no rights, which GetRights returns as an empty array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Account rights (e.g. SeServiceLogonRight) through the Local Security Authority (advapi32).
    /// </summary>
    public class LocalSecurityAuthorityHelper
    {
        /// <summary>
        /// Length and MaximumLength count bytes, not characters, and the text need not end in a
        /// null, so readers must rely on Length.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        /// <summary>
        /// GetRights only needs POLICY_LOOKUP_NAMES; SetRight adds POLICY_CREATE_ACCOUNT because
        /// adding a right can create the account's entry in the policy.
        /// </summary>
        private const int POLICY_LOOKUP_NAMES = 0x00000800;
        private const int POLICY_CREATE_ACCOUNT = 0x00000010;
        /// <summary>
        /// Returned when the account has no entry in the policy, that is, no rights assigned;
        /// GetRights reads this as an empty list, not an error.
        /// </summary>
        private const uint STATUS_OBJECT_NAME_NOT_FOUND = 0xC0000034;

        /// <summary>
        /// These functions return NTSTATUS codes, not Win32 errors, so results go through Check and
        /// LsaNtStatusToWinError, not Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern uint LsaOpenPolicy(IntPtr systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

        /// <summary>
        /// On success the rights come back as a native array of LSA_UNICODE_STRING that
        /// LsaFreeMemory must release.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern uint LsaEnumerateAccountRights(IntPtr policyHandle, byte[] accountSid, out IntPtr userRights, out uint countOfRights);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LSA_UNICODE_STRING[] userRights, uint countOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr objectHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaFreeMemory(IntPtr buffer);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(uint status);

        public string[] GetRights(string accountName)
        {
            var rights = new List<string>();
            IntPtr policy = OpenPolicy(POLICY_LOOKUP_NAMES);
            try
            {
                IntPtr buffer;
                uint count;
                // Sid runs inside the try, so if the name cannot be translated the exception still
                // passes through the finally that closes the policy.
                uint status = LsaEnumerateAccountRights(policy, Sid(accountName), out buffer, out count);
                if (status == STATUS_OBJECT_NAME_NOT_FOUND)
                    return rights.ToArray();
                Check(status);
                try
                {
                    int size = Marshal.SizeOf(typeof(LSA_UNICODE_STRING));
                    for (int i = 0; i < count; i++)
                    {
                        // Steps through the native array by element size; with 16-byte elements on
                        // a 64-bit process, the third right is read at buffer + 32.
                        var right = (LSA_UNICODE_STRING)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(LSA_UNICODE_STRING));
                        // Length is in bytes, so it is halved to get UTF-16 characters;
                        // "SeServiceLogonRight" has Length 38, giving 19 characters.
                        rights.Add(Marshal.PtrToStringUni(right.Buffer, right.Length / 2));
                    }
                }
                finally
                {
                    LsaFreeMemory(buffer);
                }
            }
            finally
            {
                LsaClose(policy);
            }
            return rights.ToArray();
        }

        public void SetRight(string accountName, string privilegeName)
        {
            IntPtr policy = OpenPolicy(POLICY_LOOKUP_NAMES | POLICY_CREATE_ACCOUNT);
            // An unmanaged copy of the name for the duration of the call, released in the finally.
            IntPtr name = Marshal.StringToHGlobalUni(privilegeName);
            try
            {
                var right = new LSA_UNICODE_STRING
                {
                    Buffer = name,
                    Length = (ushort)(privilegeName.Length * 2),
                    MaximumLength = (ushort)((privilegeName.Length + 1) * 2)
                };
                Check(LsaAddAccountRights(policy, Sid(accountName), new[] { right }, 1));
            }
            finally
            {
                Marshal.FreeHGlobal(name);
                LsaClose(policy);
            }
        }

        private static IntPtr OpenPolicy(int access)
        {
            // Only Length is filled; the other members stay zero.
            var attributes = new LSA_OBJECT_ATTRIBUTES { Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES)) };
            IntPtr policy;
            // IntPtr.Zero as the system name opens the policy of the local machine.
            Check(LsaOpenPolicy(IntPtr.Zero, ref attributes, access, out policy));
            return policy;
        }

        private static byte[] Sid(string accountName)
        {
            // NTAccount.Translate throws IdentityNotMappedException for a name that does not
            // resolve.
            var sid = (SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier));
            var bytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(bytes, 0);
            return bytes;
        }

        private static void Check(uint status)
        {
            // Zero is success; any other status, warnings included, throws.
            if (status != 0)
                throw new Win32Exception(LsaNtStatusToWinError(status));
        }
    }
}
