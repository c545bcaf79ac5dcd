/*
 * Static helpers for the web layer. Cookie checks rebuild the expected AuthCookie as the SHA-512
 * hex of Username:Password for the UserID cookie's user. String helpers split enum member names at
 * capital letters. Converters move values between a camera Setting and the encoder configuration
 * payload: ConvertToCameraSettings reads a payload into a Setting, mapping raw values onto enums
 * with a default for unknown input, and ConvertToEncoderConfiguration builds the reverse payload
 * from a Setting plus fixed values. Several converters use ConvertEnumToInt, which takes the
 * digits out of a member's name, so those names carry the numbers.
 */
using BodyWornCamera.DAL;
using static BodyWornCamera.Web.Models.ApiModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Text.RegularExpressions;
using static BodyWornCamera.DAL.User;

namespace BodyWornCamera.Web.Helpers
{
    public static class Utilities
    {
        /// <summary>
        /// Returns false only when the UserID cookie parses, names an existing user whose hash
        /// matches the AuthCookie, and equals RequestUserID; every other path, including a missing
        /// cookie or an unknown user, returns true. For example, a valid session for user 7 asking
        /// about user 9 returns true.
        /// </summary>
        public static bool IsImpersonating(HttpContext httpContext, int RequestUserID)
        {
            if (httpContext.Request.Cookies["UserID"] != null)
            {
                int userID;

                if (int.TryParse(httpContext.Request.Cookies["UserID"], out userID))
                {
                    // Each check creates its own Entities context and disposes it when the using
                    // block ends.
                    using (Entities entities = new Entities())
                    {
                        var user = entities.Users.FirstOrDefault(x => x.Id == userID);

                        if (user != null && httpContext.Request.Cookies["AuthCookie"] != null)
                        {
                            var authCookie = httpContext.Request.Cookies["AuthCookie"];
                            // The expected cookie is rebuilt from the stored fields, so a change
                            // to either Username or Password makes an earlier AuthCookie stop
                            // matching.
                            var decryptedCookie = user.Username + ":" + user.Password;

                            var encCookie = Utilities.GenerateSHA512(decryptedCookie);

                            if (authCookie.Equals(encCookie) && RequestUserID == userID)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the same cookie check as IsImpersonating, but returns true only when it passes and
        /// the user's Type is UserType.Administrator; any failed step gives false.
        /// </summary>
        public static bool IsAdmin(HttpContext httpContext)
        {
            if (httpContext.Request.Cookies["UserID"] != null)
            {
                int userID;

                if (int.TryParse(httpContext.Request.Cookies["UserID"], out userID))
                {
                    using (Entities entities = new Entities())
                    {
                        var user = entities.Users.FirstOrDefault(x => x.Id == userID);

                        if (user != null && httpContext.Request.Cookies["AuthCookie"] != null)
                        {
                            var authCookie = httpContext.Request.Cookies["AuthCookie"];
                            var decryptedCookie = user.Username + ":" + user.Password;

                            var encCookie = Utilities.GenerateSHA512(decryptedCookie);

                            if (authCookie.Equals(encCookie) && user.Type == UserType.Administrator)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a redirect to the Login action of the Login controller; it only creates the
        /// result, which takes effect when an action returns it.
        /// </summary>
        public static IActionResult RedirectToLogin()
        {
            RouteValueDictionary routeValueDictionary = new RouteValueDictionary();

            routeValueDictionary.Add("controller", "Login");
            routeValueDictionary.Add("action", "Login");

            RedirectToRouteResult redirectToRouteResult = new RedirectToRouteResult(routeValueDictionary);
            return redirectToRouteResult;
        }

        public static string GetEnumString(Enum @enum)
        {
            // The pattern splits before each capital letter except the first character, so
            // ContinuousLooping splits into Continuous and Looping and comes back as "Continuous
            // Looping"; a name like _10_Seconds splits only before the S, giving "_10_ Seconds".
            var result = Regex.Split(@enum.ToString(), "(?<!^)(?=[A-Z])");
            string combinedString = "";

            foreach (string str in result)
            {
                // Each piece is prefixed with a space, which leaves one leading space for Trim to
                // remove.
                combinedString += $" {str}";
            }

            return combinedString.Trim();
        }

        /// <summary>
        /// Same splitting as GetEnumString for any string, so FirstName becomes "First Name"; a
        /// null input makes Regex.Split throw ArgumentNullException.
        /// </summary>
        public static string GetStringWithSpaces(string inputString)
        {
            var result = Regex.Split(inputString, "(?<!^)(?=[A-Z])");
            string combinedString = "";

            foreach (string str in result)
            {
                combinedString += $" {str}";
            }

            return combinedString.Trim();
        }

        /// <summary>
        /// Turns a member name into upper snake case: ContinuousLooping becomes
        /// "_Continuous_Looping", loses its first underscore and ends as CONTINUOUS_LOOPING.
        /// ConvertToEncoderConfiguration uses this for archive_mode, and ConvertToRecordMode reads
        /// it back by dropping the underscores.
        /// </summary>
        public static string GenerateUnderscoredString(Enum @enum)
        {
            var result = Regex.Split(@enum.ToString(), "(?<!^)(?=[A-Z])");
            string combinedString = "";

            foreach (string str in result)
            {
                combinedString += $"_{str}";
            }

            // Removing the first character drops the underscore placed before the first piece; the
            // guard skips this when that underscore is all there is.
            if (combinedString.Length > 1)
            {
                combinedString = combinedString.Substring(1, combinedString.Length - 1);
            }

            return combinedString.ToUpper();
        }

        /// <summary>
        /// Keeps only the decimal digits of the member name and parses them: _75_Percent gives 75,
        /// and _1920x1080_Px gives 19201080. A name with no digits leaves an empty string, which
        /// int.Parse rejects with FormatException, and a digit run beyond int range throws
        /// OverflowException.
        /// </summary>
        public static int ConvertEnumToInt(Enum @enum)
        {
            string result = Regex.Replace(@enum.ToString(), @"\D", "");

            return int.Parse(result);
        }

        /// <summary>
        /// Same digit extraction for raw text: "1600x900" gives 1600900 and "4:3" gives 43. This
        /// lets the resolution and aspect ratio converters compare device text with enum names;
        /// null input throws.
        /// </summary>
        public static int ConvertStringToInt(string @string)
        {
            string result = Regex.Replace(@string, @"\D", "");

            return int.Parse(result);
        }

        /// <summary>
        /// Encodes the text as UTF-8 before hashing, so the same characters always give the same
        /// digest.
        /// </summary>
        public static string GenerateSHA512(string Data) => GenerateSHA512(Encoding.UTF8.GetBytes(Data));

        /// <summary>
        /// Returns the 64-byte digest as 128 lowercase hex characters, two per byte from the x2
        /// format. The cookie checks compare this exact text with the AuthCookie value.
        /// </summary>
        public static string GenerateSHA512(byte[] Data)
        {
            using (var sha512Managed = System.Security.Cryptography.SHA512.Create())
            {
                var stringHash = new StringBuilder();
                var hash = sha512Managed.ComputeHash(Data);

                for (int idx = 0; idx < hash.Length; idx++)
                {
                    stringHash.Append(hash[idx].ToString("x2"));
                }

                return stringHash.ToString();
            }
        }

        /// <summary>
        /// Unlike GetCurrentUser, this finds the user from the UserID cookie alone, without
        /// checking AuthCookie. A missing or non-numeric cookie leaves userID at 0, and the result
        /// is null when no user has that Id.
        /// </summary>
        public static User GetUserFromContext(HttpRequest request)
        {
            int userID;

            _ = int.TryParse(request.Cookies["UserID"], out userID);

            using (Entities entities = new Entities())
            {
                return entities.Users.FirstOrDefault(x => x.Id == userID);
            }
        }

        /// <summary>
        /// Maps only the exact values 10000, 20000, 30000, 60000 and 120000 to their members; any
        /// other number, such as 15000 or 0, becomes None.
        /// </summary>
        public static Definitions.PreRecording ConvertToPreRecoding(int durationInMilliseconds)
        {
            if (durationInMilliseconds == 10000)
            {
                return Definitions.PreRecording._10_Seconds;
            }
            else if (durationInMilliseconds == 20000)
            {
                return Definitions.PreRecording._20_Seconds;
            }
            else if (durationInMilliseconds == 30000)
            {
                return Definitions.PreRecording._30_Seconds;
            }
            else if (durationInMilliseconds == 60000)
            {
                return Definitions.PreRecording._60_Seconds;
            }
            else if (durationInMilliseconds == 120000)
            {
                return Definitions.PreRecording._2_Minutes;
            }


            return Definitions.PreRecording.None;
        }

        /// <summary>
        /// Inverse of ConvertToPreRecoding. None and any member not listed both give 0, so each
        /// supported duration survives a round trip, for example 30000 to _30_Seconds and back to
        /// 30000.
        /// </summary>
        public static int ConvertPreRecodingToMilliseconds(Definitions.PreRecording preRecording)
        {
            switch (preRecording)
            {
                case Definitions.PreRecording.None:
                    return 0;
                case Definitions.PreRecording._10_Seconds:
                    return 10000;
                case Definitions.PreRecording._20_Seconds:
                    return 20000;
                case Definitions.PreRecording._30_Seconds:
                    return 30000;
                case Definitions.PreRecording._60_Seconds:
                    return 60000;
                case Definitions.PreRecording._2_Minutes:
                    return 120000;
            }

            return 0;
        }

        /// <summary>
        /// Same exact-value table as ConvertToPreRecoding, applied to the post-recording enum;
        /// unmatched durations become None.
        /// </summary>
        public static Definitions.PostRecording ConvertToPostRecoding(int durationInMilliseconds)
        {
            if (durationInMilliseconds == 10000)
            {
                return Definitions.PostRecording._10_Seconds;
            }
            else if (durationInMilliseconds == 20000)
            {
                return Definitions.PostRecording._20_Seconds;
            }
            else if (durationInMilliseconds == 30000)
            {
                return Definitions.PostRecording._30_Seconds;
            }
            else if (durationInMilliseconds == 60000)
            {
                return Definitions.PostRecording._60_Seconds;
            }
            else if (durationInMilliseconds == 120000)
            {
                return Definitions.PostRecording._2_Minutes;
            }


            return Definitions.PostRecording.None;
        }

        /// <summary>
        /// Inverse of ConvertToPostRecoding, returning 0 for None or any member not listed.
        /// </summary>
        public static int ConvertPostRecodingToMilliseconds(Definitions.PostRecording preRecording)
        {
            switch (preRecording)
            {
                case Definitions.PostRecording.None:
                    return 0;
                case Definitions.PostRecording._10_Seconds:
                    return 10000;
                case Definitions.PostRecording._20_Seconds:
                    return 20000;
                case Definitions.PostRecording._30_Seconds:
                    return 30000;
                case Definitions.PostRecording._60_Seconds:
                    return 60000;
                case Definitions.PostRecording._2_Minutes:
                    return 120000;
            }

            return 0;
        }

        /// <summary>
        /// Compares the percentage with the digits of each member name, so 85 matches _85_Percent.
        /// Anything unmatched, including 70 itself and values like 100, falls through to
        /// _70_Percent. Each comparison runs the regex on the member name again.
        /// </summary>
        public static Definitions.AlarmThreshold ConvertToThreshold(int threshold)
        {
            if (threshold == Utilities.ConvertEnumToInt(Definitions.AlarmThreshold._75_Percent))
            {
                return Definitions.AlarmThreshold._75_Percent;
            }
            else if (threshold == Utilities.ConvertEnumToInt(Definitions.AlarmThreshold._80_Percent))
            {
                return Definitions.AlarmThreshold._80_Percent;
            }
            else if (threshold == Utilities.ConvertEnumToInt(Definitions.AlarmThreshold._85_Percent))
            {
                return Definitions.AlarmThreshold._85_Percent;
            }
            else if (threshold == Utilities.ConvertEnumToInt(Definitions.AlarmThreshold._90_Percent))
            {
                return Definitions.AlarmThreshold._90_Percent;
            }
            else if (threshold == Utilities.ConvertEnumToInt(Definitions.AlarmThreshold._95_Percent))
            {
                return Definitions.AlarmThreshold._95_Percent;
            }

            return Definitions.AlarmThreshold._70_Percent;
        }

        /// <summary>
        /// A null or empty value defaults to ContinuousLooping. Otherwise underscores are removed
        /// and case is ignored, so CONTINUOUS_LOOPING from GenerateUnderscoredString matches. Every
        /// other string, even one that is not recognised, maps to FixedLength5Minutes.
        /// </summary>
        public static Definitions.RecordingMode ConvertToRecordMode(string recordMode)
        {
            if (string.IsNullOrEmpty(recordMode))
            {
                return Definitions.RecordingMode.ContinuousLooping;
            }

            if (recordMode.Replace("_", "").ToLower() == Definitions.RecordingMode.ContinuousLooping.ToString().ToLower())
            {
                return Definitions.RecordingMode.ContinuousLooping;
            }

            return Definitions.RecordingMode.FixedLength5Minutes;
        }

        /// <summary>
        /// Device text such as "1600x900" is reduced to 1600900 and compared with the digits of
        /// each member name. Null, empty or unmatched values default to _1920x1080_Px, and
        /// non-empty text without any digit makes ConvertStringToInt throw.
        /// </summary>
        public static Definitions.Resolution ConvertToResolution(string resolution)
        {
            if (string.IsNullOrEmpty(resolution))
            {
                return Definitions.Resolution._1920x1080_Px;
            }

            if (ConvertStringToInt(resolution) == Utilities.ConvertEnumToInt(Definitions.Resolution._1600x900_Px))
            {
                return Definitions.Resolution._1600x900_Px;
            }
            else if (ConvertStringToInt(resolution) == Utilities.ConvertEnumToInt(Definitions.Resolution._1280x720_Px))
            {
                return Definitions.Resolution._1280x720_Px;
            }

            return Definitions.Resolution._1920x1080_Px;
        }

        /// <summary>
        /// Only 24 and 18 map to their own members; every other rate, including 30 and 60, becomes
        /// _30_Frames.
        /// </summary>
        public static Definitions.FPS ConvertToFPS(int fps)
        {
            if (fps == Utilities.ConvertEnumToInt(Definitions.FPS._24_Frames))
            {
                return Definitions.FPS._24_Frames;
            }
            else if (fps == Utilities.ConvertEnumToInt(Definitions.FPS._18_Frames))
            {
                return Definitions.FPS._18_Frames;
            }

            return Definitions.FPS._30_Frames;
        }

        /// <summary>
        /// "4:3" reduces to 43 and matches _4_3. Null, empty and any other ratio fall back to
        /// _16_9, and non-empty text with no digits throws in ConvertStringToInt.
        /// </summary>
        public static Definitions.AspectRatio ConvertToAspectRatio(string aspectRatio)
        {
            if (string.IsNullOrEmpty(aspectRatio))
            {
                return Definitions.AspectRatio._16_9;
            }

            if (ConvertStringToInt(aspectRatio) == Utilities.ConvertEnumToInt(Definitions.AspectRatio._4_3))
            {
                return Definitions.AspectRatio._4_3;
            }

            return Definitions.AspectRatio._16_9;
        }

        /// <summary>
        /// Copies the nested device configuration onto the given Setting in place and returns that
        /// same object. Each section is read only when it is non-null, so fields for an absent
        /// section keep whatever the Setting already held. A null encoderConfiguration, config or
        /// DeviceConfiguration returns the Setting unchanged.
        /// </summary>
        public static Setting ConvertToCameraSettings(Setting setting, EncoderConfiguration encoderConfiguration)
        {
            if (encoderConfiguration != null && encoderConfiguration.config != null && encoderConfiguration.config.DeviceConfiguration != null)
            {
                setting.EnableSilentModeOnStartup = encoderConfiguration.config.DeviceConfiguration.silent_mode;
                setting.EnableAudioRecording = encoderConfiguration.config.DeviceConfiguration.stream_audio;

                if (encoderConfiguration.config.DeviceConfiguration.camera != null)
                {
                    // The converters fall back to defaults for unknown values, so an unsupported
                    // resolution or rate from the device is stored as 1920x1080 or 30 frames
                    // rather than rejected.
                    setting.CurrentResolution = Utilities.ConvertToResolution(encoderConfiguration.config.DeviceConfiguration.camera.maximum_width_height);
                    setting.CurrentFPS = Utilities.ConvertToFPS(encoderConfiguration.config.DeviceConfiguration.camera.maximum_fps);
                    setting.CurrentAspectRatio = Utilities.ConvertToAspectRatio(encoderConfiguration.config.DeviceConfiguration.camera.aspect_ratio);
                }

                if (encoderConfiguration.config.DeviceConfiguration.wifi != null)
                {
                    // EnableWifi comes from roaming_enabled, which sits on DeviceConfiguration
                    // beside wifi; it is read only when the wifi section exists, mirroring how
                    // ConvertToEncoderConfiguration writes it.
                    setting.EnableWifi = encoderConfiguration.config.DeviceConfiguration.roaming_enabled;

                    // Null or empty SSID and password values are stored as empty strings.
                    setting.SSID = string.IsNullOrEmpty(encoderConfiguration.config.DeviceConfiguration.wifi.ssid) ? "" : encoderConfiguration.config.DeviceConfiguration.wifi.ssid;
                    setting.SSIDPassword = string.IsNullOrEmpty(encoderConfiguration.config.DeviceConfiguration.wifi.password) ? "" : encoderConfiguration.config.DeviceConfiguration.wifi.password;
                }

                if (encoderConfiguration.config.DeviceConfiguration.server != null)
                {
                    setting.ServerAddress = string.IsNullOrEmpty(encoderConfiguration.config.DeviceConfiguration.server.server_address) ? "" : encoderConfiguration.config.DeviceConfiguration.server.server_address;
                    setting.ServerEncoderPassword = string.IsNullOrEmpty(encoderConfiguration.config.DeviceConfiguration.server.use_device_name_with_password) ? "" : encoderConfiguration.config.DeviceConfiguration.server.use_device_name_with_password;
                    // The encoder-name flag is not carried in the payload; it is set to true
                    // whenever use_device_name_with_password holds any text.
                    setting.UseDeviceNameAsEncoderName = !string.IsNullOrEmpty(encoderConfiguration.config.DeviceConfiguration.server.use_device_name_with_password) ? true : false;
                }

                if (encoderConfiguration.config.DeviceConfiguration.apn != null)
                {
                    // Custom APN is treated as on whenever an APN string is present; the other APN
                    // fields are copied as they are, nulls included.
                    setting.CustomAPNSettings = !string.IsNullOrEmpty(encoderConfiguration.config.DeviceConfiguration.apn.apn) ? true : false;
                    setting.APN = encoderConfiguration.config.DeviceConfiguration.apn.apn;
                    setting.APNName = encoderConfiguration.config.DeviceConfiguration.apn.name;
                    setting.APNUsername = encoderConfiguration.config.DeviceConfiguration.apn.username;
                    setting.APNPassword = encoderConfiguration.config.DeviceConfiguration.apn.password;
                }

                if (encoderConfiguration.config.DeviceConfiguration.recording != null)
                {
                    setting.EnableRecordingOnStartup = encoderConfiguration.config.DeviceConfiguration.recording.archive_enabled;
                    setting.RecordWhileStreaming = encoderConfiguration.config.DeviceConfiguration.recording.archive_while_streaming;
                    setting.RecordMode = Utilities.ConvertToRecordMode(encoderConfiguration.config.DeviceConfiguration.recording.archive_mode);

                    setting.RecordThreshold = Utilities.ConvertToThreshold(encoderConfiguration.config.DeviceConfiguration.recording.disk_full_alarm_threshold_percentage);
                    setting.EnableAudioPreRecording = encoderConfiguration.config.DeviceConfiguration.recording.pre_recording_on_screen;
                    // Durations outside the five supported values arrive here as None.
                    setting.PreRecordingDuration = Utilities.ConvertToPreRecoding(encoderConfiguration.config.DeviceConfiguration.recording.pre_recording_milliseconds);

                    setting.EnableAudioPostRecording = encoderConfiguration.config.DeviceConfiguration.recording.post_recording_on_screen;
                    setting.PostRecordingDuration = Utilities.ConvertToPostRecoding(encoderConfiguration.config.DeviceConfiguration.recording.post_recording_milliseconds);

                    setting.RecordingAllowSecureConnection = encoderConfiguration.config.DeviceConfiguration.recording.archive_encryption_enabled;
                }

                if (encoderConfiguration.config.DeviceConfiguration.location != null)
                {
                    setting.EnableLocationServices = encoderConfiguration.config.DeviceConfiguration.location.enabled;
                }

                if (encoderConfiguration.config.DeviceConfiguration.leds != null)
                {
                    // LEDs count as enabled unless the recording or the streaming LED state is
                    // exactly OFF. The null-conditional chain yields null for a missing level, and
                    // null is not OFF, so a partly missing tree still reads as enabled.
                    // ConvertToEncoderConfiguration writes SLOW or ON versus OFF into these same
                    // two entries.
                    if (encoderConfiguration.config.DeviceConfiguration.leds.RECORDING?.leds?.RECORDING?.led?.state != "OFF"
                        && encoderConfiguration.config.DeviceConfiguration.leds.STREAMING?.leds?.STREAMING?.led?.state != "OFF")
                    {
                        setting.EnableLEDS = true;
                    }
                    else
                    {
                        setting.EnableLEDS = false;
                    }
                }
            }

            return setting;
        }

        /// <summary>
        /// Builds a full payload for one device from a Setting. User-facing values come from
        /// deviceSetting and every other field is a fixed value. Enum fields are written in forms
        /// that the ConvertTo* readers used by ConvertToCameraSettings accept.
        /// </summary>
        public static EncoderConfiguration ConvertToEncoderConfiguration(string deviceID, string devicePassword, Setting deviceSetting)
        {
            // The resolution text is the member name minus underscores, so _1280x720_Px is sent as
            // "1280x720Px", which ConvertToResolution later reduces to 1280720. Only _4_3 is sent
            // as "4:3"; every other ratio becomes "16:9". The recording LED is SLOW and the
            // streaming LED ON when EnableLEDS is set, and both are OFF otherwise.
            var encoderConfiguration = new EncoderConfiguration()
            {
                devices = new List<string>() { deviceID },
                password = devicePassword,
                config = new Config()
                {
                    DeviceConfiguration = new DeviceConfiguration()
                    {
                        screen_timeout_milliseconds = 60000,
                        notification_sound_volume = 5,
                        run_in_background = true,
                        settings_password = "",
                        stream_audio = deviceSetting.EnableAudioRecording,
                        silent_mode = deviceSetting.EnableSilentModeOnStartup,
                        allow_encoder_if_not_assigned = true,
                        remove_encoder_settings_not_assigned = false,
                        server = new Server()
                        {
                            server_address = deviceSetting.ServerAddress,
                            use_device_name_with_password = deviceSetting.ServerEncoderPassword,
                            server_keep_alive = 4000
                        },
                        camera = new CameraDevice()
                        {
                            maximum_fps = Utilities.ConvertEnumToInt(deviceSetting.CurrentFPS),
                            maximum_width_height = deviceSetting.CurrentResolution.ToString().Replace("_", ""),
                            aspect_ratio = deviceSetting.CurrentAspectRatio == Definitions.AspectRatio._4_3 ? "4:3" : "16:9",
                            auto_IR_enabled = false,
                            auto_IR_threshold = 50,
                            image_stabilisation_enabled = false
                        },
                        recording = new Recording()
                        {
                            archive_enabled = deviceSetting.EnableRecordingOnStartup,
                            archive_while_streaming = deviceSetting.RecordWhileStreaming,
                            archive_mode = Utilities.GenerateUnderscoredString(deviceSetting.RecordMode),
                            disk_full_alarm_threshold_percentage = Utilities.ConvertEnumToInt(deviceSetting.RecordThreshold),
                            pre_recording_on_screen = deviceSetting.EnableAudioPreRecording,
                            pre_recording_milliseconds = Utilities.ConvertPreRecodingToMilliseconds(deviceSetting.PreRecordingDuration),
                            archive_audio_while_pre_recording = true,
                            post_recording_on_screen = deviceSetting.EnableAudioPostRecording,
                            post_recording_milliseconds = Utilities.ConvertPostRecodingToMilliseconds(deviceSetting.PostRecordingDuration),
                            archive_encryption_enabled = deviceSetting.RecordingAllowSecureConnection,
                            archive_encryption_password = "",
                            local_archive_playback_enabled = false,
                            local_archive_playback_password = "",
                            disk_quota = 0,
                            preferred_recording_location = "external"
                        },
                        location = new Location()
                        {
                            enabled = deviceSetting.EnableLocationServices,
                            update_interval_milliseconds = 30000,
                            mode = 1
                        },
                        apn = new Apn()
                        {
                            apn = deviceSetting.APN,
                            name = deviceSetting.APNName,
                            username = deviceSetting.APNUsername,
                            password = deviceSetting.APNPassword
                        },
                        roaming_enabled = deviceSetting.EnableWifi,
                        wifi = new Wifi()
                        {
                            ssid = deviceSetting.SSID,
                            password = deviceSetting.SSIDPassword,
                            security = "PSK",
                            wifi_other = new List<object>() { }
                        },
                        leds = new Leds()
                        {
                            RECORDING = new RECORDING()
                            {
                                priority = 2,
                                led_color = "RED",
                                leds = new Leds()
                                {
                                    RECORDING = new RECORDING()
                                    {
                                        local = true,
                                        remote = true,
                                        led = new Led()
                                        {
                                            state = deviceSetting.EnableLEDS ? "SLOW" : "OFF"
                                        }
                                    },
                                    PRE_RECORDING = new PRERECORDING()
                                    {
                                        local = true,
                                        remote = true,
                                        led = new Led()
                                        {
                                            state = "OFF"
                                        }
                                    },
                                    POST_RECORDING = new POSTRECORDING()
                                    {
                                        local = true,
                                        remote = true,
                                        led = new Led()
                                        {
                                            state = "OFF"
                                        }
                                    },
                                    NOT_RECORDING = new NOTRECORDING()
                                    {
                                        local = true,
                                        remote = true,
                                        led = new Led()
                                        {
                                            state = "OFF"
                                        }
                                    }
                                }
                            },
                            STREAMING = new STREAMING()
                            {
                                priority = 2,
                                led_color = "GREEN",
                                leds = new Leds()
                                {
                                    STREAMING = new STREAMING()
                                    {
                                        local = true,
                                        remote = true,
                                        led = new Led()
                                        {
                                            state = deviceSetting.EnableLEDS ? "ON" : "OFF"
                                        }
                                    },
                                    NOT_STREAMING = new NOTSTREAMING()
                                    {
                                        local = true,
                                        remote = true,
                                        led = new Led()
                                        {
                                            state = "OFF"
                                        }
                                    }
                                }
                            }
                        },
                        bluetooth = new Bluetooth()
                        {
                            enabled = false,
                            nearby_enabled = false,
                            nearby_activation_code = "",
                            nearby_activation_duration = 60
                        },
                        timezone = new Timezone()
                        {
                            automatic = true,
                            manual_timezone = ""
                        },
                        sounds_and_vibration = new SoundsAndVibration()
                        {
                            RECORDING = "DISABLED",
                            NOT_RECORDING = "DISABLED",
                            PRE_RECORDING = "DISABLED",
                            POST_RECORDING = "DISABLED",
                            ARCHIVE_ALMOST_FULL = "DISABLED",
                            ARCHIVE_FULL = "DISABLED",
                            ARCHIVE_OK = "DISABLED",
                            DISCONNECTED = "DISABLED",
                            CONNECTING = "DISABLED",
                            CONNECTED = "DISABLED",
                            STREAMING = "DISABLED",
                            NOT_STREAMING = "DISABLED",
                            BATTERY_LOW = "DISABLED",
                            BATTERY_NOT_LOW = "DISABLED",
                            ENCODER_WORKING = "DISABLED",
                            ENCODER_NOT_WORKING = "DISABLED",
                            PANIC = "DISABLED",
                            PANIC_OFF = "DISABLED",
                            BOOKMARK = "DISABLED"
                        },
                        support = new Support()
                        {
                            crashlytics_enabled = true,
                            log_level = "Log_Off",
                            device_log_frequency_minutes = "5",
                            eng_opt_enabled = false,
                            config_version = "Version 1.1.0"
                        }
                    }
                }
            };

            return encoderConfiguration;
        }
    }
}
