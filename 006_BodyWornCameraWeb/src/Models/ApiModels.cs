/*
 * Describes the JSON payloads for wearers, encoders and their dock and battery state, kiosk server
 * lists, dock notifications, encoder configuration pushes and install packages. Every type is a
 * plain class of settable properties with no behaviour, nested in one static container, so callers
 * write ApiModels.Encoder and so on. Under Newtonsoft's default naming a property's name is its
 * JSON key, which is why the names keep the wire spelling in lower or upper snake case. Config is
 * the only class that overrides a key with an attribute. EncoderConfiguration is the root of the
 * deepest tree: it reaches DeviceConfiguration through Config, and that class holds the per-area
 * settings classes.
 */
using System.Collections.Generic;

namespace BodyWornCamera.Web.Models
{
#pragma warning disable CA1822 // Mark members as static
    public static class ApiModels
    {
        public class Wearer
        {
            public string wearer_id { get; set; }
            public string wearer_name { get; set; }
            public bool active { get; set; }
        }
        /// <summary>
        /// Sends a wearer name together with the device and encoder it should be tied to; it has no
        /// wearer_id, which only Wearer carries.
        /// </summary>
        public class WearerPost
        {
            public string device_id { get; set; }
            public string encoder_name { get; set; }
            public string wearer_name { get; set; }
        }
        public class Encoders
        {
            /// <summary>
            /// This list is not initialised, so a body without the encoders key leaves it null and
            /// any loop over it must check first.
            /// </summary>
            public List<Encoder> encoders { get; set; }
        }
        public class Encoder
        {
            /// <summary>
            /// The same docked idea has the key is_docked here but docked on EncoderResponse and
            /// Notification. Renaming any of them to match the others would change the key it reads
            /// and writes.
            /// </summary>
            public bool is_docked { get; set; }
            public string device_id { get; set; }
            /// <summary>
            /// An absent battery key leaves the default 0, so a missing reading cannot be told
            /// apart from a flat battery.
            /// </summary>
            public int battery { get; set; }
            public string status { get; set; }
            public string wearer_name { get; set; }
            public bool pending_config { get; set; }
        }
        public class EncoderResponse
        {
            public string encoder_name { get; set; }
            public string wearer_name { get; set; }
            public bool docked { get; set; }
            public string zenbevo_server { get; set; }
        }
        /// <summary>
        /// The single-property wrapper makes a list of these serialise as an array of one-key
        /// objects, not as an array of plain strings; OffloadServer works the same way.
        /// </summary>
        public class ZenbevoServer
        {
            public string zenbevo_server { get; set; }
        }
        public class OffloadServer
        {
            public string offload_server { get; set; }
        }
        public class KioskConfiguration
        {
            /// <summary>
            /// Both lists start empty, so an instance built in code serialises as empty arrays
            /// rather than null and can be added to without a null check.
            /// </summary>
            public List<ZenbevoServer> zenbevo_servers { get; set; } = new List<ZenbevoServer>();
            public List<OffloadServer> offload_servers { get; set; } = new List<OffloadServer>();
        }
        public class Notification
        {
            public string encoder_name { get; set; }
            public bool docked { get; set; }
        }
        public class EncoderConfiguration
        {
            /// <summary>
            /// The device list, password and config travel together, so one body carries the same
            /// settings for every listed device.
            /// </summary>
            public List<string> devices { get; set; }
            public string password { get; set; }
            public Config config { get; set; }
        }



        public class Config
        {
            /// <summary>
            /// The key begins with a caret and cannot be a C# identifier, so this attribute maps
            /// it. Without it the key would become DeviceConfiguration. The attribute is
            /// Newtonsoft's and takes effect only when that library does the serialising.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("^deviceConfiguration")]
            public DeviceConfiguration DeviceConfiguration { get; set; }
        }


        public class DeviceConfiguration
        {
            /// <summary>
            /// An int of milliseconds tops out at 2,147,483,647, about 24.8 days (2,147,483,647 /
            /// 86,400,000), so no longer timeout can be expressed.
            /// </summary>
            public int screen_timeout_milliseconds { get; set; }
            public bool allow_encoder_if_not_assigned { get; set; }
            public int notification_sound_volume { get; set; }
            public bool run_in_background { get; set; }
            public string settings_password { get; set; }
            public bool stream_audio { get; set; }
            public bool silent_mode { get; set; }
            public bool remove_encoder_settings_not_assigned { get; set; }
            /// <summary>
            /// Each nested settings object defaults to null when its key is absent, so readers must
            /// check every one before reaching into it.
            /// </summary>
            public Server server { get; set; }
            public CameraDevice camera { get; set; }
            public Recording recording { get; set; }
            public Location location { get; set; }
            public Timezone timezone { get; set; }
            public Apn apn { get; set; }
            public bool roaming_enabled { get; set; }
            public Wifi wifi { get; set; }
            public Bluetooth bluetooth { get; set; }
            public List<Button> buttons { get; set; }
            public Leds leds { get; set; }
            public SoundsAndVibration sounds_and_vibration { get; set; }
            public ConnectionProfiles connection_profiles { get; set; }
            public Support support { get; set; }
        }

        public class Server
        {
            public string server_address { get; set; }
            /// <summary>
            /// The name reads like a flag, but the value is carried as text, and this class sets no
            /// rule for which values it may hold.
            /// </summary>
            public string use_device_name_with_password { get; set; }
            public int server_keep_alive { get; set; }
        }

        public class CameraDevice
        {
            public int maximum_fps { get; set; }
            /// <summary>
            /// Width and height travel as one string, and this class does not fix its format, so
            /// any split into two numbers happens in other code.
            /// </summary>
            public string maximum_width_height { get; set; }
            public string aspect_ratio { get; set; }
            public bool auto_IR_enabled { get; set; }
            public int auto_IR_threshold { get; set; }
            public bool image_stabilisation_enabled { get; set; }
        }

        public class Recording
        {
            public bool archive_enabled { get; set; }
            public bool archive_while_streaming { get; set; }
            public string archive_mode { get; set; }
            public string preferred_recording_location { get; set; }
            /// <summary>
            /// Nothing here keeps this percentage within 0 to 100; it is stored as whatever int it
            /// is given.
            /// </summary>
            public int disk_full_alarm_threshold_percentage { get; set; }
            public int disk_quota { get; set; }
            public bool pre_recording_on_screen { get; set; }
            /// <summary>
            /// Pre- and post-recording lengths are both int milliseconds, so the 24.8-day ceiling
            /// of the screen timeout applies to them too.
            /// </summary>
            public int pre_recording_milliseconds { get; set; }
            public bool archive_audio_while_pre_recording { get; set; }
            public bool post_recording_on_screen { get; set; }
            public int post_recording_milliseconds { get; set; }
            public bool local_archive_playback_enabled { get; set; }
            public string local_archive_playback_password { get; set; }
            public bool archive_encryption_enabled { get; set; }
            public string archive_encryption_password { get; set; }
        }

        public class Location
        {
            public bool enabled { get; set; }
            public int update_interval_milliseconds { get; set; }
            public int mode { get; set; }
        }

        public class Timezone
        {
            public bool automatic { get; set; }
            public string manual_timezone { get; set; }
        }

        public class Apn
        {
            public string apn { get; set; }
            public string name { get; set; }
            public string password { get; set; }
            public string username { get; set; }
        }

        public class Wifi
        {
            public string ssid { get; set; }
            public string password { get; set; }
            public string security { get; set; }
            /// <summary>
            /// The element type is object, so entries are kept as whatever the serializer produces
            /// for untyped JSON, and no field names are checked.
            /// </summary>
            public List<object> wifi_other { get; set; }
        }

        public class Bluetooth
        {
            public bool enabled { get; set; }
            public bool nearby_enabled { get; set; }
            public string nearby_activation_code { get; set; }
            public int nearby_activation_duration { get; set; }
        }

        /// <summary>
        /// Each entry pairs one key code with an action string. Nothing prevents two entries from
        /// sharing a key_code.
        /// </summary>
        public class Button
        {
            public string action { get; set; }
            public int key_code { get; set; }

        }
        public class Led
        {
            public string state { get; set; }
        }
        /// <summary>
        /// The not-streaming class and the three recording-state classes other than RECORDING share
        /// the same three fields but are distinct types, so one cannot be assigned to another.
        /// </summary>
        public class PRERECORDING
        {
            public bool local { get; set; }
            public bool remote { get; set; }
            public Led led { get; set; }
        }

        public class RECORDING
        {
            public bool local { get; set; }
            public bool remote { get; set; }
            public Led led { get; set; }
            /// <summary>
            /// RECORDING holds a Leds, which itself holds a RECORDING, so the tree can nest to any
            /// depth; a null Leds is what ends it.
            /// </summary>
            public Leds leds { get; set; }
            public int priority { get; set; }
            public string led_color { get; set; }
        }
        public class POSTRECORDING
        {
            public bool local { get; set; }
            public bool remote { get; set; }
            public Led led { get; set; }
        }
        public class NOTRECORDING
        {
            public bool local { get; set; }
            public bool remote { get; set; }
            public Led led { get; set; }
        }

        /// <summary>
        /// Only the property names become JSON keys such as PRE_RECORDING; the class names without
        /// underscores never appear on the wire.
        /// </summary>
        public class Leds
        {
            public PRERECORDING PRE_RECORDING { get; set; }
            public RECORDING RECORDING { get; set; }
            public POSTRECORDING POST_RECORDING { get; set; }
            public NOTRECORDING NOT_RECORDING { get; set; }
            public STREAMING STREAMING { get; set; }
            public NOTSTREAMING NOT_STREAMING { get; set; }
        }
        public class STREAMING
        {
            public bool local { get; set; }
            public bool remote { get; set; }
            public Led led { get; set; }
            /// <summary>
            /// STREAMING nests a Leds in the same way as RECORDING, with the same null-terminated
            /// recursion.
            /// </summary>
            public Leds leds { get; set; }
            public int priority { get; set; }
            public string led_color { get; set; }
        }
        public class NOTSTREAMING
        {
            public bool local { get; set; }
            public bool remote { get; set; }
            public Led led { get; set; }
        }


        public class SoundsAndVibration
        {
            /// <summary>
            /// Each state or event maps to one string value, and a null entry is written as null
            /// unless the serializer is set to skip nulls.
            /// </summary>
            public string RECORDING { get; set; }
            public string NOT_RECORDING { get; set; }
            public string PRE_RECORDING { get; set; }
            public string POST_RECORDING { get; set; }
            public string ARCHIVE_ALMOST_FULL { get; set; }
            public string ARCHIVE_FULL { get; set; }
            public string ARCHIVE_OK { get; set; }
            public string DISCONNECTED { get; set; }
            public string CONNECTING { get; set; }
            public string CONNECTED { get; set; }
            public string STREAMING { get; set; }
            public string NOT_STREAMING { get; set; }
            public string BATTERY_LOW { get; set; }
            public string BATTERY_NOT_LOW { get; set; }
            public string ENCODER_WORKING { get; set; }
            public string ENCODER_NOT_WORKING { get; set; }
            public string PANIC { get; set; }
            public string PANIC_OFF { get; set; }
            public string BOOKMARK { get; set; }
        }

        /// <summary>
        /// LAN and the twelve other connection profile classes have an identical field set. A
        /// change to this shape has to be repeated in all thirteen, because they share no base
        /// type.
        /// </summary>
        public class LAN
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            /// <summary>
            /// No check here ensures bandwidth_minimum is at most bandwidth_maximum.
            /// </summary>
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class WLAN
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class GPRS
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class EDGE
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot start with a digit.
        /// Under default naming the JSON key is therefore _3G, not 3G, and _1XRTT is named the same
        /// way.
        /// </summary>
        public class _3G
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class LTE
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class HSPA
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class HSDPA
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class HSUPA
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class _1XRTT
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class EVDOREV0
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class EVDOREVA
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        public class WIMAX
        {
            public int channel_capacity { get; set; }
            public int bandwidth_minimum { get; set; }
            public int bandwidth_maximum { get; set; }
            public int frame_step { get; set; }
            public int frame_dimension { get; set; }
            public bool audio_enabled { get; set; }
            public string audio_codec { get; set; }
            public string profile_name { get; set; }
        }

        /// <summary>
        /// There is one property per network type, and any type whose key is absent stays null.
        /// </summary>
        public class ConnectionProfiles
        {
            public LAN LAN { get; set; }
            public WLAN WLAN { get; set; }
            public GPRS GPRS { get; set; }
            public EDGE EDGE { get; set; }
            public _3G _3G { get; set; }
            public LTE LTE { get; set; }
            public HSPA HSPA { get; set; }
            public HSDPA HSDPA { get; set; }
            public HSUPA HSUPA { get; set; }
            public _1XRTT _1XRTT { get; set; }
            public EVDOREV0 EVDOREV0 { get; set; }
            public EVDOREVA EVDOREVA { get; set; }
            public WIMAX WIMAX { get; set; }
        }

        public class Support
        {
            public bool crashlytics_enabled { get; set; }
            public string log_level {  get; set; }
            /// <summary>
            /// The frequency is carried as a string, so any numeric use has to parse it first.
            /// </summary>
            public string device_log_frequency_minutes { get; set; }
            public bool eng_opt_enabled { get; set; }
            /// <summary>
            /// The version is an opaque string, so comparing versions here is plain text
            /// comparison, not numeric ordering.
            /// </summary>
            public string config_version { get; set; }
        }

        /// <summary>
        /// Pairs a mode string with a list of form entries, each described by a key, a type and a
        /// source string in FormDataModel.
        /// </summary>
        public class InstallPackage
        {
            public string mode { get; set; }
            /// <summary>
            /// This list is not initialised, so a package built without adding entries serialises
            /// formdata as null rather than as an empty array.
            /// </summary>
            public List<FormDataModel> formdata { get; set; }
        }

        public class FormDataModel
        {
            public string key { get; set; }
            public string type { get; set; }
            public string src { get; set; }
        }



    }
}
