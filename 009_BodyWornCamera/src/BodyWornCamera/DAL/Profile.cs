/*
 * Describes a named, reusable set of camera options: video format, Wi-Fi, server, mobile APN,
 * recording, LED, audio and operating-mode choices. The enum-typed fields take their values from
 * Definitions. The three secrets (Wi-Fi, server encoder and APN passwords) exist only as
 * ciphertext in internal Enc* properties. Public properties encrypt them through AES on set and
 * decrypt them on get. Profile carries the same option fields as Setting, but it has a Name and no
 * Camera link, and most of its strings are nullable.
 */
using BodyWornCamera.DAL.Helpers;
using static BodyWornCamera.DAL.Setting;

namespace BodyWornCamera.DAL
{
    public class Profile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        // FPS, Video Settings
        public Definitions.Resolution CurrentResolution { get; set; }
        public Definitions.FPS CurrentFPS { get; set; }
        public Definitions.AspectRatio CurrentAspectRatio { get; set; }

        // Wifi Settings
        public bool EnableWifi { get; set; }
        public bool AutoConfigIP { get; set; }
        public string? SSID { get; set; }
        /// <summary>
        /// Ciphertext of SSIDPassword; being internal, it is hidden from code outside this
        /// assembly, which sees only the decrypted property.
        /// </summary>
        internal string? EncSSIDPassword { get; set; }
        public string? SSIDPassword
        {
            // Returns an empty string both when nothing is stored and when AES.Decrypt throws, so
            // callers cannot tell a missing password from one that failed to decrypt.
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(EncSSIDPassword))
                    {
                        return "";
                    }
                    return AES.Decrypt(EncSSIDPassword, "");
                }
                catch
                {
                    return "";
                }
            }
            // Stores whatever AES.Encrypt returns for the given text; reading goes back through
            // the getter above.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    EncSSIDPassword = "";
                }
                EncSSIDPassword = AES.Encrypt(value, "");
            }
        }

        // Server Settings
        public string? ServerAddress { get; set; }
        public bool AllowSecureConnection { get; set; }        
        public bool UseDeviceNameAsEncoderName { get; set; }
        /// <summary>
        /// Ciphertext behind ServerEncoderPassword, reached only through that property's encrypt
        /// and decrypt pair.
        /// </summary>
        internal string? EncServerEncoderPassword { get; set; }
        public string? ServerEncoderPassword
        {
            // Same read rule as SSIDPassword: an unset value and an undecryptable one both give an
            // empty string.
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(EncServerEncoderPassword))
                    {
                        return "";
                    }
                    return AES.Decrypt(EncServerEncoderPassword, "");
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    EncServerEncoderPassword = "";
                }
                EncServerEncoderPassword = AES.Encrypt(value, "");
            }
        }

        // Mobile Reception

        public bool CustomAPNSettings { get; set; }
        public string? APN { get; set; }
        public string? APNName { get; set; }
        public string? APNUsername { get; set; }
        /// <summary>
        /// Ciphertext behind APNPassword, kept internal like the other Enc* fields.
        /// </summary>
        internal string? EncAPNPassword { get; set; }
        public string? APNPassword
        {
            // A decrypt failure is caught and turned into an empty string rather than thrown to
            // the caller.
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(EncAPNPassword))
                    {
                        return "";
                    }
                    return AES.Decrypt(EncAPNPassword, "");
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    EncAPNPassword = "";
                }
                EncAPNPassword = AES.Encrypt(value, "");
            }
        }


        // Camera Recording Settings
        public bool EnableRecordingOnStartup { get; set; }
        public bool RecordWhileStreaming { get; set; }
        public Definitions.RecordingMode RecordMode { get; set; }
        public Definitions.AlarmThreshold RecordThreshold { get; set; }
        public bool EnableAudioPreRecording { get; set; }
        public bool EnableAudioPostRecording { get; set; }
        /// <summary>
        /// The pre- and post-recording enums give each value two names, e.g. _10_Seconds and
        /// Seconds10 are one value, so either name stores the same number.
        /// </summary>
        public Definitions.PreRecording PreRecordingDuration { get; set; }
        public Definitions.PostRecording PostRecordingDuration { get; set; }
        public bool RecordingAllowSecureConnection { get; set; }

        // LED Settings
        public bool EnableLEDS { get; set; }

        // Audio Settings
        public bool EnableAudioRecording { get; set; }

        // Operation Modes
        public bool EnableSilentModeOnStartup { get; set; }
        public bool EnableLocationServices { get; set; }
    }
}
