/*
 * Editable camera profile with an Id and Name plus the same setting fields as
 * CameraSettingWebModel, without that model's Setting entity and Password. Initializers give a new
 * profile HD resolution, FPS.Thirty, the Urgent_125G alarm threshold, and audio pre-recording,
 * audio recording and location services switched on. All other members start at null, false or
 * their enum's zero value.
 */
using BodyWornCamera.DAL;
using static BodyWornCamera.DAL.Definitions;

namespace BodyWornCamera.Web.Models
{
    public class ProfileWebModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Initializers run when the object is built, so during model binding a property without a
        /// posted value keeps its default.
        /// </summary>
        public Resolution Resolution { get; set; } = Resolution.HD;
        public FPS FPS { get; set; } = FPS.Thirty;
        /// <summary>
        /// AspectRatio, RecordingMode and the pre- and post-recording durations have no initializer
        /// and start at their enums' zero value.
        /// </summary>
        public AspectRatio AspectRatio { get; set; }
        public bool EnableWifi { get; set; }
        public bool AutoConfigIP { get; set; }
        public string SSID { get; set; }
        public string SSIDPassword { get; set; }
        public string ServerAddress { get; set; }
        public bool AllowSecureConnection { get; set; }
        public bool UseDeviceNameAsEncoderName { get; set; }
        public string ServerEncoderPassword { get; set; }
        public bool CustomAPNSettings { get; set; }
        public string APN { get; set; }
        public string APNName { get; set; }
        public string APNUsername { get; set; }
        public string APNPassword { get; set; }
        public bool EnableRecordingOnStartup { get; set; }
        public bool RecordWhileStreaming { get; set; }
        public RecordingMode RecordingMode { get; set; }
        /// <summary>
        /// Alarm threshold preset for new profiles.
        /// </summary>
        public AlarmThreshold AlarmThreshold { get; set; } = AlarmThreshold.Urgent_125G;
        public bool EnableAudioPreRecording { get; set; } = true;
        public bool EnableAudioPostRecording { get; set; }
        public PreRecording PreRecordingDuration { get; set; }
        public PostRecording PostRecordingDuration { get; set; }
        public bool RecordingAllowSecureConnection { get; set; }
        public bool EnableLEDS { get; set; }
        public bool EnableAudioRecording { get; set; } = true;
        public bool EnableSilentModeOnStartup { get; set; }
        public bool EnableLocationServices { get; set; } = true;
    }
}
