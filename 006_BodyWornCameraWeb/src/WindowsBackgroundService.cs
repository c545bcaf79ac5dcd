/*
 * Runs a hosted background worker that does three things from one static entry point: it keeps a
 * self-signed TLS certificate on disk, polls a remote offload server for docked encoders, and
 * starts an HTTPS web host. ExecuteAsync stores the stopping token in a static field before
 * calling Init. The polling thread and the web host both read that field, so both stop when the
 * service is cancelled. On each poll the thread reads the server address and credentials from
 * GlobalSettings and rebuilds the shared HttpClient. It then matches every reported encoder to a
 * Camera row by device id, moves the camera through its state rules and saves after each encoder.
 * The web host listens on an address and port read from the registry or an environment variable,
 * and serves HTTPS with the certificate that Init created or found on disk.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration;
using BodyWornCamera.DAL;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using static BodyWornCamera.Web.Models.ApiModels;
using BodyWornCamera.Web.Helpers;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using NLog;
using System.Net;
using BodyWornCamera.Web;

namespace BodyWornCamera.Web
{

    /// <summary>
    /// Hosted service whose ExecuteAsync hands off to the static Init, which holds all the startup
    /// and polling logic.
    /// </summary>
    public class WindowsBackgroundService : BackgroundService
    {
        /// <summary>
        /// One NLog logger shared by the polling thread and the startup code.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Written by ExecuteAsync before Init runs. If Init is called without ExecuteAsync it
        /// keeps its default value, which is never cancelled, so the poll loop and the host would
        /// run until the process exits.
        /// </summary>
        private static CancellationToken cancellationToken;
        /// <summary>
        /// Shared HTTP client used for the offload server calls. The polling loop replaces it with
        /// a new instance on every pass that finds address, username and password settings, so code
        /// reading this field may see a different instance from one poll to the next.
        /// </summary>
        internal static HttpClient httpClient = new HttpClient(new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (HttpRequestMessage message, X509Certificate2 cert, X509Chain chain, System.Net.Security.SslPolicyErrors errors) =>
            {
                // The validation decision rests only on the certificate's NotAfter date. A
                // certificate past its expiry is rejected.
                if (cert.NotAfter < DateTime.UtcNow)
                    return false;
                // Any certificate whose NotAfter has not passed is accepted by this callback.
                return true;
            }
        });

        public WindowsBackgroundService()
        {

        }

        /// <summary>
        /// Returns about ten seconds after Init finishes, or sooner if the token is cancelled
        /// during the delay. The poll thread and the web host keep running after this method
        /// returns because Init does not await them.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Must come before Init, because the poll loop, its HTTP calls and host.RunAsync all
            // read this static token.
            cancellationToken = stoppingToken;
            Init();
            await Task.Delay(TimeSpan.FromSeconds(10), stoppingToken);
        }

        /// <summary>
        /// Runs in this order: make sure the certificate file exists, start the poll thread,
        /// resolve the listen endpoint, load the certificate, then build and start the web host.
        /// The certificate step has to come first because the file is read back near the end of
        /// this method.
        /// </summary>
        public static void Init()
        {
            #region
            // Existence is the only check, so a file that is already present is reused as it is. A
            // new certificate is made only when the file is missing.
            if (!System.IO.File.Exists(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BWC", "Certificate.pfx")))
            {
                using (var rsa = System.Security.Cryptography.RSA.Create())
                {
                    // Builds a request for CN=localhost, signed with SHA-256 and PKCS#1 padding
                    // using the new RSA key.
                    var certificateRequest = new CertificateRequest(new X500DistinguishedName("CN=localhost"), rsa, System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);


                    // The certificate is valid from now until five years from now. For example,
                    // one created at noon today expires at noon on the same date five years later.
                    var selfSignedCertificate = certificateRequest.CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddYears(5));

                    // Creates the BWC folder under the common application data folder. The PFX
                    // write on the next line fails if this folder does not exist.
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BWC"));
                    // Exported as password-protected PFX. The password must match the one used
                    // when the file is loaded near the end of Init, or the load fails.
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BWC", "Certificate.pfx"), selfSignedCertificate.Export(X509ContentType.Pfx, new System.Net.NetworkCredential("", "<certificate-password>").SecurePassword));
                }
            }
            #endregion
            // A dedicated thread runs the poll loop about every two seconds until the stored token
            // is cancelled. Init does not wait for it.
            new Thread(new ThreadStart(() =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    GlobalSetting offloadServer;
                    // A new DbContext is created for each poll, so tracked entities are dropped
                    // between passes.
                    using (Entities db = new Entities())
                    {
                        // Any exception in one pass is logged here, including a failed HTTP call,
                        // bad JSON or a failed save. The loop then carries on with the next pass.
                        try
                        {
                            // Without the OffloadServer setting, or without its username and
                            // password settings, the pass does nothing and only waits.
                            offloadServer = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");

                            if (offloadServer != null)
                            {
                                var username = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServerUsername");
                                if (username != null)
                                {
                                    var password = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServerPassword");
                                    if (password != null)
                                    {
                                        // Builds a new handler and client on each pass, so changes
                                        // to the address or credentials in GlobalSettings take
                                        // effect on the next poll. Digest credentials are
                                        // registered for the https root of the offload server's
                                        // address.
                                        httpClient = new HttpClient(new HttpClientHandler()
                                        {
                                            ServerCertificateCustomValidationCallback = (HttpRequestMessage message, X509Certificate2 cert, X509Chain chain, System.Net.Security.SslPolicyErrors errors) =>
                                            {
                                                if (cert.NotAfter < DateTime.UtcNow)
                                                    return false;
                                                return true;
                                            },
                                            Credentials = new CredentialCache() { { new Uri($"https://{offloadServer.Value}/"), "Digest", new NetworkCredential(username.Value, password.Value) } }
                                        });

                                        // Sets the process-wide ServicePointManager protocol to
                                        // TLS 1.2 before the requests are sent.
                                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                                        // Blocks on .Result, so the poll thread waits for every
                                        // call in turn. A cancelled token makes the call throw,
                                        // and the outer catch logs it.
                                        var encoderResponse = httpClient.GetAsync("https://" + offloadServer.Value + "/api/dock_controller/v1/encoders", cancellationToken).Result;
                                        // A failed encoder list request is not logged. The pass
                                        // simply ends and the thread waits.
                                        if (encoderResponse.IsSuccessStatusCode)
                                        {
                                            var encodersJson = encoderResponse.Content.ReadAsStringAsync().Result;
                                            var encoders = JsonConvert.DeserializeObject<Encoders>(encodersJson);
                                            // Handles each reported encoder in turn, and
                                            // SaveChanges runs at the end of each one. If one
                                            // encoder throws, the encoders after it in this pass
                                            // are skipped, but the ones already saved stay saved.
                                            encoders.encoders.ForEach((Encoder current) =>
                                            {
                                                // Battery threshold below which a docked camera
                                                // counts as charging. It is 90 unless the
                                                // ChargingBattery setting overrides it.
                                                int chargingBattery = 90;
                                                var chargingBatterySetting = db.GlobalSettings.FirstOrDefault(x => x.Name == "ChargingBattery");
                                                if (chargingBatterySetting != null)
                                                {
                                                    // When the text is not a valid integer, int.TryParse
                                                    // sets the out value to 0, not 90. With a threshold
                                                    // of 0, non-negative battery readings never select
                                                    // the Charging branch.
                                                    int.TryParse(chargingBatterySetting.Value ?? "90", out chargingBattery);
                                                }

                                                // Settings and User are eagerly loaded because the
                                                // steps below read camera.Setting and camera.User. A
                                                // camera is matched by CameraID against the
                                                // encoder's device_id.
                                                var camera = db.Cameras.Include(x => x.Setting).Include(x => x.User).FirstOrDefault(x => x.CameraID == current.device_id);
                                                if (camera != null)
                                                {
                                                    if (current.is_docked)
                                                    {

                                                        // A docked camera that is still Unassigned or
                                                        // Assigned first gets its settings pulled from the
                                                        // device. A failure here is logged and does not stop
                                                        // the state update below.
                                                        if (camera.State == Camera.CameraState.Unassigned || camera.State == Camera.CameraState.Assigned)
                                                        {
                                                            try
                                                            {
                                                                var settingsFromDevice = httpClient.GetAsync("https://" + offloadServer.Value + "/api/dock_controller/v1/encoder_config?device_id=" + current.device_id, cancellationToken).Result;
                                                                if (settingsFromDevice.IsSuccessStatusCode)
                                                                {
                                                                    // Only a 200 response is converted. Another success
                                                                    // code, such as 204 No Content, leaves the settings
                                                                    // unchanged.
                                                                    if (settingsFromDevice.StatusCode == System.Net.HttpStatusCode.OK)
                                                                    {
                                                                        var result = settingsFromDevice.Content.ReadAsStringAsync().Result;
                                                                        var encoderConfiguration = JsonConvert.DeserializeObject<BodyWornCamera.Web.Models.ApiModels.EncoderConfiguration>(result);
                                                                        // Merges the device configuration into the camera's
                                                                        // existing Setting entity through
                                                                        // Utilities.ConvertToCameraSettings.
                                                                        camera.Setting = Utilities.ConvertToCameraSettings(camera.Setting, encoderConfiguration);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    Logger.Error($"We encountered an error getting encoder configuration data from edge vis: {settingsFromDevice.StatusCode}, {settingsFromDevice.Content.ReadAsStringAsync().Result}");
                                                                }
                                                            }
                                                            catch (Exception e)
                                                            {
                                                                Logger.Error($"Error retrieving camera settings. Message:{e.Message}", e);
                                                            }
                                                        }

                                                    }

                                                    // The battery level is stored only while the camera
                                                    // is docked. An undocked camera keeps the last value
                                                    // seen in the dock.
                                                    if (current.is_docked)
                                                    {
                                                        camera.BatteryLevel = current.battery;
                                                    }

                                                    // The checks below run in order and the first match
                                                    // wins. Downloading beats low battery, low battery
                                                    // beats Ready, and an undocked camera goes straight
                                                    // to Assigned or Unassigned. For example, a camera
                                                    // that is docked and Ready at 50% with a threshold
                                                    // of 90 becomes Charging, and the Ready handling is
                                                    // skipped.
                                                    if (current.is_docked && current.status == "Downloading")
                                                    {
                                                        camera.State = Camera.CameraState.Offload;
                                                    }
                                                    else if (current.is_docked && current.battery < chargingBattery)
                                                    {
                                                        camera.State = Camera.CameraState.Charging;
                                                    }
                                                    else if (!current.is_docked)
                                                    {
                                                        // An undocked camera is Assigned when it has a
                                                        // linked user and Unassigned when it has none.
                                                        var assignedUser = camera.User;

                                                        if (assignedUser != null)
                                                            camera.State = Camera.CameraState.Assigned;
                                                        else
                                                            camera.State = Camera.CameraState.Unassigned;
                                                    }
                                                    else if (current.is_docked && current.status == "Ready")
                                                    {
                                                        // Docked and Ready here means the battery is at or
                                                        // above the threshold. A camera in PendingDocked
                                                        // whose encoder reports no wearer gets its user's
                                                        // name and its stored settings pushed to the server.
                                                        // The state is left as PendingDocked.
                                                        if (camera.State == Camera.CameraState.PendingDocked && current.is_docked && string.IsNullOrWhiteSpace(current.wearer_name))
                                                        {
                                                            var offloadServerDetails = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");
                                                            if (offloadServerDetails != null)
                                                            {
                                                                // Uses camera.User for the wearer name, so this
                                                                // branch needs a linked user. If there is none, the
                                                                // exception reaches the outer catch and ends the
                                                                // whole pass.
                                                                WearerPost wp = new WearerPost()
                                                                {
                                                                    wearer_name = camera.User.FirstName + " " + camera.User.LastName,
                                                                    device_id = camera.CameraID ?? "",
                                                                    encoder_name = camera.Name ?? ""
                                                                };
                                                                StringContent content = new StringContent(JsonConvert.SerializeObject(wp), System.Text.Encoding.UTF8, "application/json");

                                                                // If the wearer post fails, the error is logged and
                                                                // the configuration push below still runs.
                                                                var result = httpClient.PostAsync("https://" + offloadServerDetails.Value + "/api/dock_controller/v1/wearer", content, cancellationToken).Result;
                                                                if (!result.IsSuccessStatusCode)
                                                                {
                                                                    Logger.Error($"We encountered an error posting data to edge vis: {result.StatusCode}, {result.Content.ReadAsStringAsync().Result}");
                                                                }

                                                                // Builds the device configuration from the camera's
                                                                // id, password and stored Setting, the opposite
                                                                // direction to ConvertToCameraSettings.
                                                                var updatedSettings = Utilities.ConvertToEncoderConfiguration(camera.CameraID, camera.Password, camera.Setting);
                                                                StringContent updateSettingContent = new StringContent(JsonConvert.SerializeObject(updatedSettings), System.Text.Encoding.UTF8, "application/json");

                                                                var updateSettingResult = httpClient.PostAsync("https://" + offloadServer.Value + "/api/dock_controller/v1/encoder_config", updateSettingContent, cancellationToken).Result;
                                                                if (!updateSettingResult.IsSuccessStatusCode)
                                                                {
                                                                    Logger.Error($"We encountered an error posting encoder configuration data to edge vis: {updateSettingResult.StatusCode}, {updateSettingResult.Content.ReadAsStringAsync().Result}");
                                                                }
                                                            }

                                                        }
                                                        else if (camera.State == Camera.CameraState.Assigned || camera.State == Camera.CameraState.Unassigned || camera.State == Camera.CameraState.Offload || camera.State == Camera.CameraState.Charging)
                                                        {
                                                            var settingsFromDevice = httpClient.GetAsync("https://" + offloadServer.Value + "/api/dock_controller/v1/encoder_config?device_id=" + current.device_id, cancellationToken).Result;
                                                            if (settingsFromDevice.IsSuccessStatusCode)
                                                            {
                                                                // Unlike the first settings pull, any success code
                                                                // except 204 is parsed here.
                                                                if (settingsFromDevice.StatusCode != System.Net.HttpStatusCode.NoContent)
                                                                {
                                                                    var result = settingsFromDevice.Content.ReadAsStringAsync().Result;
                                                                    var encoderConfiguration = JsonConvert.DeserializeObject<BodyWornCamera.Web.Models.ApiModels.EncoderConfiguration>(result);
                                                                    camera.Setting = Utilities.ConvertToCameraSettings(camera.Setting, encoderConfiguration);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                Logger.Error($"We encountered an error getting encoder configuration data from edge vis: {settingsFromDevice.StatusCode}, {settingsFromDevice.Content.ReadAsStringAsync().Result}");
                                                            }

                                                            // Set whether or not the settings pull succeeded,
                                                            // because a failed pull is only logged.
                                                            camera.State = Camera.CameraState.Docked;
                                                            // Unlinks the wearer, so the camera is Unassigned
                                                            // the next time it leaves the dock.
                                                            camera.User = null;

                                                            var offloadServerDetails = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");
                                                            if (offloadServerDetails != null)
                                                            {
                                                                // An empty wearer_name clears the wearer recorded
                                                                // for this device on the server.
                                                                WearerPost wp = new WearerPost()
                                                                {
                                                                    wearer_name = "",
                                                                    device_id = camera.CameraID ?? "",
                                                                    encoder_name = camera.Name ?? ""
                                                                };
                                                                StringContent content = new StringContent(JsonConvert.SerializeObject(wp), System.Text.Encoding.UTF8, "application/json");

                                                                var result = httpClient.PostAsync("https://" + offloadServerDetails.Value + "/api/dock_controller/v1/wearer", content, cancellationToken).Result;
                                                                if (!result.IsSuccessStatusCode)
                                                                {
                                                                    Logger.Error($"We encountered an error posting data to edge vis: {result.StatusCode}, {result.Content.ReadAsStringAsync().Result}");
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Creates a Camera row for an encoder seen for the
                                                    // first time. Its Name starts as the device_id. The
                                                    // Id is the current maximum plus one, or 1 in an
                                                    // empty table. Its starting state is Docked only
                                                    // when docked with a battery strictly above the
                                                    // threshold. A docked battery at or below the
                                                    // threshold gives Charging, and an undocked camera
                                                    // is Unassigned. For example, docked at 90% with a
                                                    // threshold of 90 gives Charging.
                                                    Camera newCamera = db.Cameras.Add(new Camera
                                                    {
                                                        Id = db.Cameras.Any() ? db.Cameras.Max(x => x.Id) + 1 : 1,
                                                        Model = "BelteVia",
                                                        Password = "",
                                                        RemainingTimeOnState = 0,
                                                        StateTimeUTC = DateTime.UtcNow,
                                                        TotalSpaceMB = 0,
                                                        BatteryLevel = current.battery,
                                                        CameraID = current.device_id,
                                                        Name = current.device_id,
                                                        State = current.is_docked ? (current.battery > chargingBattery ? Camera.CameraState.Docked : Camera.CameraState.Charging) : Camera.CameraState.Unassigned
                                                    }).Entity;
                                                    // Any and Max query the database, not the pending
                                                    // Add, so this gets the same value as the camera's
                                                    // Id. For example, with a maximum of 7, both the
                                                    // camera and its Setting get Id 8.
                                                    Setting settingEntity = new Setting()
                                                    {
                                                        Id = db.Cameras.Any() ? db.Cameras.Max(x => x.Id) + 1 : 1,
                                                        Camera = newCamera
                                                    };

                                                    var settingsFromDevice = httpClient.GetAsync("https://" + offloadServer.Value + "/api/dock_controller/v1/encoder_config?device_id=" + current.device_id, cancellationToken).Result;
                                                    if (settingsFromDevice.IsSuccessStatusCode)
                                                    {
                                                        // When the device has no stored configuration, the
                                                        // new Setting copies the first Profile row. If there
                                                        // is no profile, the fields keep their defaults.
                                                        if (settingsFromDevice.StatusCode == System.Net.HttpStatusCode.NoContent)
                                                        {
                                                            var profile = db.Profiles.FirstOrDefault();
                                                            if (profile != null)
                                                            {
                                                                settingEntity.CurrentResolution = profile.CurrentResolution;
                                                                settingEntity.CurrentFPS = profile.CurrentFPS;
                                                                settingEntity.CurrentAspectRatio = profile.CurrentAspectRatio;
                                                                settingEntity.EnableWifi = profile.EnableWifi;
                                                                settingEntity.AutoConfigIP = profile.AutoConfigIP;
                                                                settingEntity.SSID = profile.SSID;
                                                                settingEntity.SSIDPassword = profile.SSIDPassword;
                                                                settingEntity.ServerAddress = profile.ServerAddress;
                                                                settingEntity.ServerEncoderPassword = profile.ServerEncoderPassword;
                                                                settingEntity.AllowSecureConnection = profile.AllowSecureConnection;
                                                                settingEntity.UseDeviceNameAsEncoderName = profile.UseDeviceNameAsEncoderName;
                                                                settingEntity.CustomAPNSettings = profile.CustomAPNSettings;
                                                                settingEntity.APN = profile.APN;
                                                                settingEntity.APNName = profile.APNName;
                                                                settingEntity.APNUsername = profile.APNUsername;
                                                                settingEntity.APNPassword = profile.APNPassword;

                                                                // Recording options copied from the same profile.
                                                                settingEntity.EnableRecordingOnStartup = profile.EnableRecordingOnStartup;
                                                                settingEntity.RecordWhileStreaming = profile.RecordWhileStreaming;
                                                                settingEntity.RecordMode = profile.RecordMode;
                                                                settingEntity.RecordThreshold = profile.RecordThreshold;
                                                                settingEntity.EnableAudioPreRecording = profile.EnableAudioPreRecording;
                                                                settingEntity.EnableAudioPostRecording = profile.EnableAudioPostRecording;
                                                                settingEntity.PreRecordingDuration = profile.PreRecordingDuration;
                                                                settingEntity.PostRecordingDuration = profile.PostRecordingDuration;
                                                                settingEntity.RecordingAllowSecureConnection = profile.RecordingAllowSecureConnection;

                                                                // Device behaviour flags: LEDs, audio, silent start
                                                                // and location services.
                                                                settingEntity.EnableLEDS = profile.EnableLEDS;
                                                                settingEntity.EnableAudioRecording = profile.EnableAudioRecording;
                                                                settingEntity.EnableSilentModeOnStartup = profile.EnableSilentModeOnStartup;
                                                                settingEntity.EnableLocationServices = profile.EnableLocationServices;

                                                            }
                                                        }
                                                        // A 200 response replaces the defaults with the
                                                        // device's own configuration. A success code other
                                                        // than 200 or 204 leaves the Setting as built so
                                                        // far.
                                                        if (settingsFromDevice.StatusCode == System.Net.HttpStatusCode.OK)
                                                        {
                                                            var result = settingsFromDevice.Content.ReadAsStringAsync().Result;
                                                            var encoderConfiguration = JsonConvert.DeserializeObject<BodyWornCamera.Web.Models.ApiModels.EncoderConfiguration>(result);
                                                            settingEntity = Utilities.ConvertToCameraSettings(settingEntity, encoderConfiguration);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Logger.Error($"We encountered an error getting encoder configuration data from edge vis: {settingsFromDevice.StatusCode}, {settingsFromDevice.Content.ReadAsStringAsync().Result}");
                                                    }

                                                    // The Setting is added even when the settings pull
                                                    // failed, so every new camera gets a Setting row.
                                                    db.Settings.Add(settingEntity);
                                                }

                                                // Saves this encoder's changes before moving to the
                                                // next one. A failure throws out of ForEach to the
                                                // outer catch.
                                                db.SaveChanges();
                                            });
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Logs the message and the exception, and the loop continues after the
                            // wait.
                            Logger.Error("Exception: " + e.Message, e);
                        }
                    }

                    //Wait and Loop
                    cancellationToken.WaitHandle.WaitOne(2000);
                }
            })).Start();


            // Defaults used when the URL is missing, unreadable or has no port: port 5001 on all
            // IPv6 addresses.
            int port = 5001;
            IPAddress listenAddress = IPAddress.IPv6Any;
            #region
            // An empty catch keeps the defaults in place. This covers a missing registry key or
            // variable, which gives a null reference, and a URL without two colons, which gives an
            // index out of range.
            try
            {
                // Off Windows the kiosk URL (e.g. https://127.0.0.1:5001) comes from the environment variable BWCKioskURL; an IP address in it is the one listened on.
                var url = OperatingSystem.IsWindows() ? Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Ralsavio Electronics Corporation\LORMEZASystem\Setup").GetValue("BWCKioskURL").ToString() : Environment.GetEnvironmentVariable("BWCKioskURL");
                listenAddress = !OperatingSystem.IsWindows() && IPAddress.TryParse(url.Split(':')[1].Trim('/'), out IPAddress address) ? address : listenAddress;

                if (int.TryParse(url.Split(':')[2].Split('/')[0], out int test))
                {
                    port = test;
                }
            }
            catch
            {
            }
            #endregion

            // Reads the PFX written at the start of Init. The password here must match the export
            // password or the constructor throws, and the host never starts.
            var certificate = new X509Certificate2(System.IO.File.ReadAllBytes(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BWC", "Certificate.pfx")), new System.Net.NetworkCredential("", "<certificate-password>").SecurePassword, X509KeyStorageFlags.DefaultKeySet);

            // Builds a generic host with web defaults. Kestrel's endpoint, the content root and
            // the Startup class are set below.
            IHost host = Host.CreateDefaultBuilder()
                .ConfigureWebHostDefaults(builder =>
                {
                    builder.UseKestrel((options) =>
                    {
                        // A single endpoint on the resolved address and port. No other endpoint is
                        // set up in this code.
                        options.Listen(listenAddress, port, listenOptions =>
                        {
                            listenOptions.UseHttps(certificate);
                            // HTTPS on this endpoint is limited to HTTP/1.1.
                            listenOptions.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http1;
                        });
                    })
                        .UseContentRoot(AppDomain.CurrentDomain.BaseDirectory)
                        .UseIISIntegration()
                        .UseStartup<Startup>();
                })
                .Build();
            // Not awaited, so Init returns right away. The host stops when the stored token is
            // cancelled.
            host.RunAsync(cancellationToken);
        }
    }
}
