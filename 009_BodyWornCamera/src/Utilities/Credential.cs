/*
 * Wraps one entry in the Windows Credential Manager: a target, a username and a SecureString
 * password, plus the credential type and persistence used to read or write it. Public constructors
 * take a target directly or build one from username, address and port. They turn the
 * AuthenticationType into a CredentialType and funnel into one private constructor. Load
 * overwrites Username, Password, Target and persistence from the store through CredRead, and Save
 * writes the current fields through CredWrite. Exists probes the store on a copy, leaving this
 * instance unchanged.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using static Utilities.NativeMethods;

namespace Utilities
{
    public sealed class Credential : IDisposable
    {
        private static readonly object _lock = new();
        /// <summary>
        /// Makes Dispose idempotent: a second call returns at once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Selects which class of stored credential CredRead and CredWrite address, so Load finds
        /// only entries saved with the same type.
        /// </summary>
        private CredentialType _credentialType;
        private PersistanceType _persistanceType;

        /// <summary>
        /// Flattens the SecureString to plain text with Decrypt and hands it on; the private
        /// constructor secures it again.
        /// </summary>
        public Credential(string username, System.Security.SecureString password, string siteManagerIpAddress, int siteManagerPort, AuthenticationType authenticationType, PersistanceType persist = PersistanceType.LocalComputer) :
            this(GetBasicAuthenticationTarget(username, siteManagerIpAddress, siteManagerPort), username, password.Decrypt(), authenticationType.ToCredentialType(), persist)
        { }
        public Credential(string username, string password, string siteManagerIpAddress, int siteManagerPort, AuthenticationType authenticationType, PersistanceType persist = PersistanceType.LocalComputer) :
            this(GetBasicAuthenticationTarget(username, siteManagerIpAddress, siteManagerPort), username, password, authenticationType.ToCredentialType(), persist)
        { }

        /// <summary>
        /// No-password form: the empty password becomes a null Password through Secure, which
        /// Decrypt later reads back as empty.
        /// </summary>
        public Credential(string username, string siteManagerIpAddress, int siteManagerPort, AuthenticationType authenticationType, PersistanceType persist = PersistanceType.LocalComputer) :
            this(GetBasicAuthenticationTarget(username, siteManagerIpAddress, siteManagerPort), username, string.Empty, authenticationType.ToCredentialType(), persist)
        { }

        public Credential(string target, string username, System.Security.SecureString password, AuthenticationType authenticationType, PersistanceType persist = PersistanceType.LocalComputer) :
            this(target, username, password.Decrypt(), authenticationType.ToCredentialType(), persist)
        { }

        public Credential(string target, string username, string password, AuthenticationType authenticationType, PersistanceType persist = PersistanceType.LocalComputer) :
            this(target, username, password, authenticationType.ToCredentialType(), persist)
        { }

        public Credential(string target, string username, AuthenticationType authenticationType, PersistanceType persist = PersistanceType.LocalComputer) :
            this(target, username, string.Empty, authenticationType.ToCredentialType(), persist)
        { }

        /// <summary>
        /// All public constructors end here; an empty password leaves Password null, because Secure
        /// returns null for empty input.
        /// </summary>
        private Credential(string target, string username, string password, CredentialType credentialType, PersistanceType persist = PersistanceType.LocalComputer)
        {
            Target = target;
            Username = username;
            Password = password.Secure();
            _credentialType = credentialType;
            _persistanceType = persist;
        }

        /// <summary>
        /// Used by Exists: the password is copied through plain text into a new SecureString, so
        /// the copy and the original never share one instance.
        /// </summary>
        private Credential(Credential copy)
        {
            Target = copy.Target;
            Username = copy.Username;
            Password = copy.Password.Decrypt().Secure();
            _credentialType = copy._credentialType;
            _persistanceType = copy._persistanceType;
        }

        /// <summary>
        /// Gets or sets the credential target: A specific realm, URL, Web address, or computer name for which the credential is valid. The target uniquely identifies the credential.
        /// </summary>
        public string Target { get; private set; }

        /// <summary>
        /// Gets or sets the username recorded in the credential. This member cannot be longer than <c>513</c> characters.To specify a domain and user for the credential, the username can take one of these forms: <i>domain\username</i> or <i>username@domain</i>.
        /// </summary>
        public string Username { get; private set; }

        /// <summary>
        /// Gets or sets the credential which is a password or other opaque credential information. This value should only be stored for the logged on user and can be called directly by applications using credentials.
        /// </summary>
        public SecureString Password { get; private set; }
        /// <summary>
        /// Runs Load on a copy, so a successful probe does not replace this object's Username,
        /// Password or Target; the error message is discarded.
        /// </summary>
        public bool Exists
        {
            get
            {
                Credential nc = new (this);
                return nc.Load(out string _);
            }
        }
        /// <summary>
        /// Returns true after refreshing Username, Target and persistence, and Password when the
        /// stored blob is non-empty; errorMessage is set only when both lookups fail.
        /// </summary>
        public bool Load(out string errorMessage)
        {
            errorMessage = string.Empty;
            // Tries the exact target first, then the same name with the LegacyGeneric:target=
            // prefix, reporting the Win32 error only if the second try fails too.
            if (!CredRead(Target, _credentialType, 0, out IntPtr CredMarshaled))
            {
                // Fallback legacy mode
                string legacyTarget = $"LegacyGeneric:target={Target}";
                if (!CredRead(legacyTarget, _credentialType, 0, out CredMarshaled))
                {
                    errorMessage = $"CredRead call failed: {Marshal.GetLastWin32Error()}";
                    return false;
                }
            }
            using CriticalCredentialHandle handle = new (CredMarshaled);
            NativeMethods.Credential? ocredential = handle.Credential;
            // Null means the pointer was zero or -1, so nothing was read; errorMessage stays empty
            // here.
            if (ocredential is null)
            {
                return false;
            }

            NativeMethods.Credential credential = ocredential.Value;
            Username = credential.UserName;
            // With a zero-size blob, the Password held before the call is kept.
            if (credential.CredentialBlobSize > 0)
            {
                // CredentialBlobSize counts bytes and UTF-16 uses two per char, so a 12-byte blob
                // yields 6 characters.
                string? password = Marshal.PtrToStringUni(credential.CredentialBlob, credential.CredentialBlobSize / sizeof(char)) ?? string.Empty;
                // Keeps only the text before the first NUL, e.g. abc followed by two NULs becomes
                // abc; Split always yields at least one element.
                if (password.Contains('\0'))
                {
                    password = password.Split('\0').FirstOrDefault() ?? password;
                }
                Password = password.Secure();
                password = null;
            }
            // Target and persistence come from the stored entry, overwriting the values this
            // instance was built with.
            Target = credential.TargetName;
            _persistanceType = (PersistanceType)credential.Persist;            
            return true;
        }

        /// <summary>
        /// Returns false with a message for an empty target, a too-long password or a failed
        /// CredWrite; otherwise the entry is written with the current type and persistence.
        /// </summary>
        public bool Save(out string errorMessage)
        {
            errorMessage = string.Empty;
            // An empty Target also comes from GetBasicAuthenticationTarget given an empty username
            // or address or a port of 0 or less, so such credentials stop here.
            if (string.IsNullOrEmpty(Target))
            {
                errorMessage = "invalid target";
                return false;
            }

            string password = Password.Decrypt();
            // Length counts UTF-16 chars; with MaxPasswordLength at 256, a 255-char password
            // passes and a 256-char one fails.
            if (password.Length >= MaxPasswordLength)
            {
                errorMessage = "password is too long";
                return false;
            }

            // Used only for its length: the blob size is the UTF-16 byte count, e.g. 6 chars give
            // 12 bytes, which Load halves back to 6.
            byte[] bpassword = Encoding.Unicode.GetBytes(password);

            // Prepare the credential for writing
            NativeMethods.Credential nc = new ()
            {
                TargetName = Target,
                UserName = Username,
                CredentialBlob = Marshal.StringToCoTaskMemUni(password),
                CredentialBlobSize = bpassword.Length,
                Comment = string.Empty,
                Type = (int)_credentialType,
                Persist = (int)_persistanceType
            };

            // SetLastError on the import makes GetLastWin32Error report this call's failure code.
            if (!CredWrite(ref nc, 0))
            {
                errorMessage = $"Unable to save credential: {Marshal.GetLastWin32Error()}";
                return false;
            }
            // Password is rebuilt from the text just written, so it matches the stored entry.
            Password = password.Secure();
            return true;
        }
        /// <summary>
        /// Builds USERNAME@ADDRESS:PORT with username and address upper-cased invariantly, e.g.
        /// admin, host, 8080 gives ADMIN@HOST:8080; an empty username or address or a port of 0 or
        /// less gives an empty string.
        /// </summary>
        public static string GetBasicAuthenticationTarget(string username, string ipAddress, int port)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(ipAddress) || port <= 0) { return string.Empty; }
            return $"{username.ToUpperInvariant()}@{ipAddress.ToUpperInvariant()}:{port}";
        }
        /// <summary>
        /// The finalizer passes false, so it only marks the instance disposed and leaves the
        /// managed SecureString alone.
        /// </summary>
        ~Credential()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true only from Dispose(), the one path that disposes Password; the flag is
        /// set either way, so later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing && Password != null)
            {
                Password.Dispose();
            }

            _disposed = true;
        }
    }
}
