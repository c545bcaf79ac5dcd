/*
 * Round-trips a password through a credential store kept in a temporary file. One Credential saves
 * it, and a second, built for the same user, host, port and authentication type but without a
 * password, finds and loads it, while another user or another authentication type is not found.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Utilities;
using Xunit;

namespace BodyWornCamera.Tests
{
    public class BodyWornCameraTests
    {
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        [Fact]
        public void Credential_SavedThenLoadedBack_AndAMissingOneDoesNotExist()
        {
            // libc setenv changes the native process environment, which
            // Environment.SetEnvironmentVariable on Unix does not; the new Guid file name starts
            // each run with a store that holds nothing yet.
            setenv("CREDENTIAL_STORE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".credentials"), 1);

            using (var saved = new Credential("operator", "s3cret", "127.0.0.1", 443, AuthenticationType.Basic))
            {
                Assert.True(saved.Save(out var error), error);
            }

            using var loaded = new Credential("operator", "127.0.0.1", 443, AuthenticationType.Basic);
            Assert.True(loaded.Exists);
            Assert.True(loaded.Load(out _));
            Assert.Equal("s3cret", loaded.Password.Decrypt());
            Assert.False(new Credential("nobody", "127.0.0.1", 443, AuthenticationType.Basic).Exists);
            // Only the authentication type differs from the saved entry, so it is part of the
            // lookup, and Load reports the failed read in its message.
            Assert.False(new Credential("operator", "127.0.0.1", 443, AuthenticationType.Windows).Load(out var message));
            Assert.StartsWith("CredRead call failed", message);
        }
    }
}
