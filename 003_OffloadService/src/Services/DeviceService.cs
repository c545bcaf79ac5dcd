/*
 * Drives one docked device over ADB. InitializeAsync waits for boot, prepares the device, reads
 * its encoder and wearer names and registers it with the web service. OffloadAllAsync pulls the
 * device's recording database, then pulls each listed recording, transcodes and uploads it (or
 * quarantines it), and deletes it from the device. FetchStatusPeriodicallyAsync polls the web
 * service status and reports the battery; once offload progress reaches 100 it applies pending
 * package, config and wearer changes. Per-device state travels in the DeviceData, driver and
 * InitializationInfo arguments, not in fields. OffloadAllAsync needs the InitializationInfo from
 * InitializeAsync, and the pending-change path waits on the progress that OffloadAllAsync reports.
 */
using AndroidADBHelper;
using BelteVia.ArchiveUtils;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using OffloadService.Data;
using OffloadService.Exceptions;
using OffloadService.Helpers;
using SharpAdbClient.Exceptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using WebService.Contracts.Enums;
using WebService.Contracts.Exceptions;
using WebService.Contracts.Models;
using WebService.Contracts.Parameters;
using WebService.Contracts.Services;
using SharpAdbClient;

namespace OffloadService.Services
{
    /// <summary>
    /// Per-device state is not kept in fields: every public method receives the device and driver
    /// as arguments, and the only mutable field is the disposal flag.
    /// </summary>
    public class DeviceService : IDisposable
    {
        /// <summary>
        /// Matches any line with a power-source flag such as "AC powered: true" or "USB powered:
        /// true". A single match anywhere in the dump is enough to count the battery as charging.
        /// </summary>
        private static readonly Regex BatteryPoweredRegex = new Regex(@".* powered: true", RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures the digits and dots after "level: ". An empty capture fails double.TryParse
        /// later, which is reported as an unknown level rather than as zero.
        /// </summary>
        private static readonly Regex BatteryLevelRegex = new Regex(@"level: ([\d\.]*)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Same shape as the level pattern. Level divided by scale gives the charge fraction, e.g.
        /// level 80 with scale 100 is 80 percent.
        /// </summary>
        private static readonly Regex BatteryScaleRegex = new Regex(@"scale: ([\d\.]*)", RegexOptions.IgnoreCase);

        private readonly OffloadServiceOptions _options;
        private readonly ILogger _logger;
        private readonly ITranscodeService _transcodeService;
        private readonly IQuarantineService _quarantineService;

        /// <summary>
        /// Set by the first Dispose(bool) call so that any later call does nothing.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// The database service is exposed through DatabaseService and is disposed together with
        /// this instance when it implements IDisposable.
        /// </summary>
        public DeviceService(OffloadServiceOptions options, ILogger<DeviceService> logger, IDatabaseService databaseService, ITranscodeService transcodeService, IQuarantineService quarantineService)
        {
            _options = options;
            _logger = logger;
            _transcodeService = transcodeService;
            _quarantineService = quarantineService;
            DatabaseService = databaseService;
        }

        /// <summary>
        /// The database service used to communicate to the web service.
        /// </summary>
        public IDatabaseService DatabaseService { get; }

        /// <summary>
        /// Runs the initial device checks. Usually this is only performed once per device connection.
        /// </summary>
        /// <param name="device">Connected device.</param>
        /// <param name="driver">ADB device instance for the BW600 device in the specified device.</param>
        /// <param name="cancellationToken">Cancellation token that might be used to stop the initialization.</param>
        /// <returns>Task that can be awaited to know the results of the operation.</returns>
        public async Task<InitializationInfo> InitializeAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            // Boot is completed
            var bootSuccess = await WaitForBootCompletionAsync(device, driver, cancellationToken);
            // A device still booting after every retry stops initialization here, before any of
            // the later driver calls run.
            if (!bootSuccess)
                throw new DeviceInitializationException("Device did not fully boot");

            // Disable the QA assist
            driver.DisableQAAssist(device);

            // Timezone is the same as the host (if corresponds)
            if (_options.SyncTimezone && !driver.SetTimezone(device, TimeZoneInfo.Local.Id))
                _logger.LogWarning(EventIds.TimezoneError, "Could not set the timezone to: {timezone}", TimeZoneInfo.Local.Id);

            // System clock is up to date
            driver.SyncSystemClock(device);

            // Dock activity is started correctly
            await StartAndWaitForAdbDockActivityAsync(device, driver, cancellationToken);

            // Encoder name
            string encoderName = await GetEncoderNameAsync(device, driver, cancellationToken);

            // Wearer name
            string wearerName = GetWearerName(device, driver);
            // The wearer name is read just above, before this call removes the wearer config from
            // the device, so the returned name reflects the config present at docking. Later
            // wearer changes arrive through CheckForPendingWearerNameChangesAsync.
            driver.RemoveWearerConfig(device);

            // Register the device if not already done so
            try
            {
                // An empty encoder name from GetEncoderNameAsync is still registered.
                await RegisterDeviceAsync(device, encoderName, cancellationToken);
            }
            catch (Exception ex)
            {
                // Every failure, including an OperationCanceledException, is rewrapped, so callers
                // see one initialization exception type with the cause kept as the inner
                // exception.
                throw new DeviceInitializationException("Cannot register device in the web service", ex);
            }

            // Assume that errors are fixed
            await DatabaseService.UpdateErrorStatusAsync(device.Serial, null, cancellationToken);

            // The wearer name returned here is the one attached to every upload in
            // OffloadAllAsync. EncoderName is not read again inside this class.
            return new InitializationInfo
            {
                EncoderName = encoderName,
                WearerName = wearerName
            };
        }

        /// <summary>
        /// Polls IsBooting up to 100 times with 2-second pauses, so the worst case is 99 pauses,
        /// about 198 seconds. Returns true as soon as the device reports it is not booting, and
        /// false when every check still sees it booting. A cancellation during a pause throws
        /// instead of returning false.
        /// </summary>
        private async Task<bool> WaitForBootCompletionAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            const int maxRetries = 100;  // Around 200 seconds

            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                // The first check runs immediately, so an already booted device costs no delay at
                // all.
                if (attempt > 1)
                {
                    // The logged number is attempt - 1, counting retries rather than checks, so
                    // the last log reads "99 of 100".
                    _logger.LogInformation("Waiting for device {serialNumber} to be completely booted; retrying in {seconds} seconds (attempt {attempt} of {maxAttempts})",
                        device.Serial, 2, attempt - 1, maxRetries);
                    await Task.Delay(TimeSpan.FromSeconds(2), cancellationToken);
                }

                if (!driver.IsBooting(device))
                {
                    // The extra 5-second settle applies only when at least one booting check was
                    // seen. A device found booted on the first check returns without it.
                    if (attempt > 1)
                        await Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);  // Wait a little bit after booting

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Makes up to three rounds of the same steps: start the dock activity if it is not
        /// running, wait for the dock service, then confirm the activity is running. A round whose
        /// start fails skips straight to the next round. The method returns on the first confirmed
        /// round and throws DeviceInitializationException after the third, which aborts
        /// InitializeAsync.
        /// </summary>
        private async Task StartAndWaitForAdbDockActivityAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            _logger.LogDebug(EventIds.DockAppStarted, "Starting dock activity for device {serialNumber}", device.Serial);

            const int maxRetries = 3;
            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                if (attempt > 1)
                {
                    // Logged only from the second round on. It numbers failed rounds, e.g.
                    // "attempt 1 of 3" before the second round.
                    _logger.LogWarning(EventIds.DockAppError, "Dock activity could not be started correctly for device {serialNumber}; retrying (attempt {attempt} of {maxAttempts})",
                        device.Serial, attempt - 1, maxRetries);
                }

                // Start the app if it is not correctly started
                if (!driver.IsADBDockActivityRunning(device) && !await StartAdbDockActivityAsync(device, driver, cancellationToken))
                    continue;  // The activity could not be started

                // The result is not used. The service check only adds waiting time and a possible
                // warning, and the round still goes on to check the activity.
                await WaitForAdbDockServiceAsync(device, driver, cancellationToken);  // Wait for the dock service to start the necessary services to offload the device

                // Check that the activity is up and running
                if (await WaitForAdbDockActivityAsync(device, driver, cancellationToken))
                    return;
            }

            throw new DeviceInitializationException("Dock activity could not be started correctly. Re-docking the device might solve the issue");
        }

        /// <summary>
        /// Calls StartADBDockApp up to five times with 1-second pauses, about 4 seconds of waiting
        /// in all, and reports whether any call succeeded. It does not check that the activity
        /// stays up; the caller does that next.
        /// </summary>
        private async Task<bool> StartAdbDockActivityAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            const int maxRetries = 5;
            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                if (attempt > 1)
                {
                    _logger.LogInformation("Waiting for dock activity to start for device {serialNumber}; retying in {milliseconds} milliseconds (attempt {attempt} of {maxAttempts})",
                        device.Serial, 1000, attempt - 1, maxRetries);
                    await Task.Delay(1000, cancellationToken);
                }

                // Try to start the app; this may fail if things happen in unexpected ways
                var success = driver.StartADBDockApp(device);
                if (success)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks IsADBDockServiceRunning up to five times, pausing 1 second before each retry. It
        /// returns false after the fifth miss. The caller ignores that result, and the warning
        /// below marks it as expected on outdated device builds.
        /// </summary>
        private async Task<bool> WaitForAdbDockServiceAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            const int maxRetries = 5;  // Around 10 seconds
            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                if (attempt > 1)
                    await Task.Delay(1000, cancellationToken);

                var serviceRunning = driver.IsADBDockServiceRunning(device);
                if (serviceRunning)
                {
                    _logger.LogTrace($"ADB dock service successfully running after {attempt} attempts");
                    return true;
                }
            }

            // The checks will be performed anyway so there is no need to stop here
            _logger.LogWarning(EventIds.DeviceOffloadError, "Could not detect ADB dock service running for device {serialNumber}. This is to be expected for outdated device builds", device.Serial);
            return false;
        }

        /// <summary>
        /// Confirms the dock activity with up to three checks, 1 second apart. A false result makes
        /// StartAndWaitForAdbDockActivityAsync begin another round, or throw after its third.
        /// </summary>
        private async Task<bool> WaitForAdbDockActivityAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            var maxRetries = 3;  // Around 6 seconds
            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                if (attempt > 1)
                    await Task.Delay(1000, cancellationToken);

                var activityRunning = driver.IsADBDockActivityRunning(device);
                if (activityRunning)
                {
                    _logger.LogTrace($"ADB dock service successfully running after {attempt} attempts");
                    return true;
                }
            }

            // The checks will be performed anyway so there is no need to stop here
            return false;
        }

        /// <summary>
        /// Reads the encoder name up to five times, 2 seconds apart. Null, empty or whitespace
        /// values count as not yet available. After the fifth miss it returns an empty string
        /// rather than throwing.
        /// </summary>
        private async Task<string> GetEncoderNameAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            var maxRetries = 5;
            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                if (attempt > 1)
                    await Task.Delay(TimeSpan.FromSeconds(2), cancellationToken);

                var value = driver.GetEncoderName(device);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _logger.LogTrace($"Encoder name successfully read after {attempt} attempts");
                    return value;
                }
            }

            // Not attempting to register the device can be problematic in case of an update, so register it with an empty encoder name
            _logger.LogWarning(EventIds.DeviceOffloadError, "Could not read encoder name for device {serialNumber}. This is only to be expected if the device has not been commissioned before", device.Serial);
            return "";
        }

        /// <summary>
        /// Returns the display name from the device's last wearer config JSON. It returns an empty
        /// string when the config is missing or blank, has no wearer or display name, or cannot be
        /// deserialized. Deserialization exceptions are caught and only logged, so a bad config
        /// does not fail initialization.
        /// </summary>
        private string GetWearerName(DeviceData device, IBW600ADBDevice driver)
        {
            var configJson = driver.GetLastWearerConfig(device);
            if (string.IsNullOrWhiteSpace(configJson))
                return "";

            try
            {
                var config = JsonSerializer.Deserialize<WearerConfig>(configJson);
                if (config?.Wearer?.DisplayName != null)
                    return config.Wearer.DisplayName;

                _logger.LogWarning(EventIds.WearerReadWarning, "Last wearer is null for device {serialNumber}; assuming it is an unassigned device", device.Serial);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(EventIds.WearerReadWarning, ex, "Cannot parse last wearer configuration for device {serialNumber}; assuming it is an unassigned device", device.Serial);
            }

            return "";
        }

        /// <summary>
        /// Sends the serial, the encoder name (possibly empty) and a fixed model identifier.
        /// InitializeAsync wraps any failure in DeviceInitializationException.
        /// </summary>
        private async Task RegisterDeviceAsync(DeviceData device, string encoderName, CancellationToken cancellationToken)
        {
            await DatabaseService.AddDeviceAsync(device.Serial, encoderName, "BW600", cancellationToken);
        }

        /// <summary>
        /// Periodically fetches the device status. This method will return once the device is undocked or the process is cancelled.
        /// </summary>
        /// <param name="device">Connected device.</param>
        /// <param name="driver">ADB device instance for the BW600 device in the specified device.</param>
        /// <param name="cancellationToken">Cancellation token that might be used to stop the fetching process.</param>
        /// <returns>Task that can be awaited to know the results of the operation.</returns>
        public async Task FetchStatusPeriodicallyAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            // The loop ends in one of three ways. The inner step returns true after a package
            // install, the token is cancelled, or another exception propagates out of this method,
            // since only cancellation is caught here.
            try
            {
                while (true)
                {
                    // Status is fetched fresh on each tick, so changes queued in the web service
                    // are picked up within one UpdateInterval.
                    var status = await DatabaseService.GetStatusAsync(device.Serial, cancellationToken);
                    bool stop = await FetchStatusPeriodicallyInnerAsync(status, device, driver, cancellationToken);
                    if (stop)
                        return;

                    // Sleep until next attempt
                    await Task.Delay(_options.UpdateInterval, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                // The device was (probably) undocked; notify the web service
                try
                {
                    // CancellationToken.None is used because the method's own token is already
                    // cancelled here and would abort this final update.
                    await DatabaseService.UpdateDockedStatusAsync(device.Serial, false, CancellationToken.None);
                }
                catch (DeviceNotFoundException)
                {
                    // Device does not exist; that's fine
                }
            }
        }

        /// <summary>
        /// Returns true only when a package was installed, which ends the polling loop. A null
        /// status skips the tick entirely, including the battery update.
        /// </summary>
        private async Task<bool> FetchStatusPeriodicallyInnerAsync(DeviceStatus status, DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            if (status == null)
                return false;

            // The battery is reported on every tick that has a status, whether or not the device
            // is docked or offloaded.
            await UpdateBatteryLevelAsync(device, driver, cancellationToken);

            // Start checking for pending actions when the device has already been offloaded
            if (!status.IsDocked || status.OffloadProgress < 100)
                return false;

            // The package is checked before config and wearer changes, so a successful install
            // returns before anything else is pushed to the restarting device.
            bool shouldStop = await CheckForPendingPackageChangesAsync(status, device, driver, cancellationToken);
            if (shouldStop)
                return true;  // The app has been updated and the restart is about to happen;

            // Config is applied before the wearer name. Both run on every eligible tick, and each
            // returns quietly when nothing is pending.
            await CheckForPendingConfigChangesAsync(status, device, driver, cancellationToken);

            await CheckForPendingWearerNameChangesAsync(status, device, driver, cancellationToken);

            return false;
        }

        /// <summary>
        /// Reads the raw battery dump, derives a percentage from level and scale, and maps it to a
        /// status. Above 95 percent is Charged regardless of power source; otherwise any powered
        /// line means Charging, else NotCharging. For example, level 50 with scale 100 and "AC
        /// powered: true" gives 50 percent and Charging. Missing or unparsable values only log a
        /// warning and skip the update.
        /// </summary>
        private async Task UpdateBatteryLevelAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            string output;
            try
            {
                // Task.Run keeps the blocking driver call off the caller's thread. The token only
                // stops the task from starting; it does not interrupt a call already in progress.
                output = await Task.Run(() => driver.GetBatteryStatus(device), cancellationToken);
            }
            catch (AdbException)
            {
                // This might throw AdbException if the battery service is not correctly running for some reason
                return;
            }

            var batteryMatch = BatteryLevelRegex.Match(output);
            if (!batteryMatch.Success || !double.TryParse(batteryMatch.Groups[1].Value, out var batteryLevel))
            {
                _logger.LogWarning(EventIds.BatteryStatusError, "Cannot determine battery level for device {serialNumber}", device.Serial);
                return;
            }

            var batteryScaleMatch = BatteryScaleRegex.Match(output);
            if (!batteryScaleMatch.Success || !double.TryParse(batteryScaleMatch.Groups[1].Value, out var batteryScale))
            {
                _logger.LogWarning(EventIds.BatteryStatusError, "Cannot determine battery scale for device {serialNumber}", device.Serial);
                return;
            }

            var batteryPercentage = (batteryLevel / batteryScale) * 100;
            BatteryStatus batteryStatus;
            if (batteryPercentage > 95)
                batteryStatus = BatteryStatus.Charged;
            else if (BatteryPoweredRegex.IsMatch(output))
                batteryStatus = BatteryStatus.Charging;
            else
                batteryStatus = BatteryStatus.NotCharging;

            try
            {
                await DatabaseService.UpdateBatteryStatusAsync(device.Serial, batteryPercentage, batteryStatus, cancellationToken);
            }
            catch (DeviceNotFoundException)
            {
                // The device was removed from the web service DB while this task was running; do nothing
            }
        }

        /// <summary>
        /// Applies a pending encoder config. It deserializes PendingConfig and rejects it unless it
        /// is a JSON object whose serialized text contains the key "^deviceConfiguration". It then
        /// injects an externalApps entry, writes the result to a temp file and pushes it. Invalid
        /// configs are cleared with success false. A failed push leaves the config pending, so the
        /// next tick retries. A successful push clears it with success true.
        /// </summary>
        private async Task CheckForPendingConfigChangesAsync(DeviceStatus status, DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(status.PendingConfig))
                return;  // No config file update is pending

            _logger.LogInformation(EventIds.ConfigChangeStarted, "Pushing new config file to device {serialNumber}", device.Serial);

            // Malformed JSON in PendingConfig makes Deserialize throw JsonException. Nothing in
            // this class catches it, so it propagates out of FetchStatusPeriodicallyAsync.
            EncoderConfigParameters config = JsonSerializer.Deserialize<EncoderConfigParameters>(status.PendingConfig);
            if (config == null || config.Config.ValueKind != JsonValueKind.Object)
            {
                _logger.LogWarning(EventIds.ConfigChangeError, "New encoder config for device {serialNumber} is of type {type} instead of the expected type Object; ignoring it", device.Serial, config?.Config.ValueKind);
                // Clearing with success false removes an invalid config, so it is not examined
                // again on every tick.
                await DatabaseService.ClearPendingConfigAsync(device.Serial, false, cancellationToken);
                return;
            }

            // The key check and replacement below work on this serialized text, not on the parsed
            // element.
            var configJson = JsonSerializer.Serialize(config.Config);

            // Verify that it corresponds to the right config. If not, abort the push.
            if (!configJson.Contains(@"""^deviceConfiguration"""))
            {
                _logger.LogWarning(EventIds.ConfigChangeError, "New encoder config does not have the expected format for device {serialNumber}; ignoring it", device.Serial);
                await DatabaseService.ClearPendingConfigAsync(device.Serial, false, cancellationToken);
                return;
            }

            // Pre-parse the config to add TVI credentials
            var externalAppConfig = new Dictionary<string, List<Dictionary<string, dynamic>>>
            {
                ["externalApps"] = new List<Dictionary<string, dynamic>>
                {
                    new Dictionary<string, dynamic>
                    {
                        // The entry's username is the device serial. The password is copied from
                        // the pending config and flagged as already encrypted; no encryption
                        // happens in this method.
                        ["appName"] = "TVI",
                        ["username"] = device.Serial,
                        ["password"] = config.Password,
                        ["passwordEncrypted"] = true,
                    }
                }
            };
            var externalAppConfigValue = JsonSerializer.Serialize(externalAppConfig);
            // Example: {"^deviceConfiguration":{...}} becomes
            // {"appConfiguration":{"externalApps":[...]},"deviceConfiguration":{...}}. The
            // caret-prefixed key is renamed and the new section is inserted just before it.
            // Replace changes every occurrence of the quoted key in the text.
            configJson = configJson.Replace(@"""^deviceConfiguration""", $@"""appConfiguration"":{externalAppConfigValue},""deviceConfiguration""");

            // Create a temp directory and store the file in it
            using var folder = new TempFolder(_logger);
            var targetSource = Path.Combine(folder.Path, "ev_config.json");
            File.WriteAllText(targetSource, configJson);

            // Send the file to the device
            var success = driver.PushConfigFile(device, targetSource);
            if (!success)
            {
                // There was an unexpected error; ignore it
                _logger.LogWarning(EventIds.ConfigChangeError, "There was an error pushing the new config file to device {serialNumber}; will keep retrying", device.Serial);
                // Returning without clearing keeps PendingConfig set, so the whole rebuild and
                // push repeats on the next tick.
                return;
            }

            // Mark it as done
            try
            {
                // CancellationToken.None makes sure a config that was already pushed is recorded
                // even if the token was cancelled meanwhile, so it is not pushed again.
                await DatabaseService.ClearPendingConfigAsync(device.Serial, true, CancellationToken.None);
            }
            catch (DeviceNotFoundException)
            {
                // The device was removed from the web service DB while this task was running; do nothing
            }

            _logger.LogInformation(EventIds.ConfigChangeFinished, "Finished pushing new config file to device {serialNumber}", device.Serial);
        }

        /// <summary>
        /// Handles three cases. Null means nothing is pending. An empty string removes the wearer
        /// config from the device. Any other value is written as a wearer JSON file, with Name and
        /// DisplayName both set to it, and pushed. Only a failed push returns early and leaves the
        /// change pending. The removal path's result is not checked and goes straight on to
        /// clearing the pending name.
        /// </summary>
        private async Task CheckForPendingWearerNameChangesAsync(DeviceStatus status, DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            if (status.PendingWearerName == null)
                return;  // No wearer name update is pending

            _logger.LogInformation(EventIds.WearerChangeStarted, "Updating the wearer to '{wearerName}' for device {serialNumber}", status.PendingWearerName, device.Serial);

            if (string.IsNullOrEmpty(status.PendingWearerName))
            {
                driver.RemoveWearerConfig(device);
            }
            else
            {
                using var folder = new TempFolder(_logger);
                var targetSource = Path.Combine(folder.Path, "ev_wearer.json");
                // Uses the same WearerConfig shape that GetWearerName reads its DisplayName from.
                var wearerConfig = new WearerConfig
                {
                    Wearer = new WearerConfig.NameConfig { Name = status.PendingWearerName, DisplayName = status.PendingWearerName }
                };
                string wearerJson = JsonSerializer.Serialize(wearerConfig);

                await File.WriteAllTextAsync(targetSource, wearerJson, cancellationToken);
                if (!driver.PushWearerFile(device, targetSource))
                {
                    _logger.LogWarning(EventIds.WearerChangeError, "Could not update wearer to '{wearerName}' for device {serialNumber}; will keep retrying", status.PendingWearerName, device.Serial);
                    return;
                }
            }

            try
            {
                // CancellationToken.None is used, as in the config path, so an applied wearer
                // change is recorded even after cancellation.
                await DatabaseService.ClearPendingWearerNameAsync(device.Serial, CancellationToken.None);
            }
            catch (DeviceNotFoundException)
            {
                // The device was removed from the web service DB while this task was running; do nothing
            }

            _logger.LogInformation(EventIds.WearerChangeFinished, "Finished updating the wearer name for device {serialNumber}", device.Serial);
        }

        /// <summary>
        /// Writes the pending package bytes to a temp APK and installs it. Returns true only after
        /// a successful install, which stops status polling. On failure the pending package is
        /// cleared with success false. When an AdbException anywhere in the exception chain says "'
        /// not found", it returns false at once without clearing anything.
        /// </summary>
        private async Task<bool> CheckForPendingPackageChangesAsync(DeviceStatus status, DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            if (status.PendingPackage == null)
                return false;  // No upgrade is pending

            _logger.LogInformation(EventIds.ApkUpdateStarted, "Updating APK to version {version} on device {serialNumber}", status.PendingPackage.Version, device.Serial);

            using var folder = new TempFolder(_logger);
            var apkPath = Path.Combine(folder.Path, "apk.apk");
            await File.WriteAllBytesAsync(apkPath, status.PendingPackage.Data, cancellationToken);

            var success = true;
            try
            {
                driver.InstallAPK(device, apkPath, true, true);
                _logger.LogInformation(EventIds.ApkUpdateFinished, "Finished updating APK version {version} on device {serialNumber}. The device will restart automatically", status.PendingPackage.Version, device.Serial);
            }
            catch (Exception ex)
            {
                // Only the found AdbException's own message is tested, and the match is
                // case-insensitive.
                var adbException = FindAdbException(ex);
                if (adbException?.Message?.Contains("' not found", StringComparison.OrdinalIgnoreCase) == true)
                    return false;  // The app has already been uninstalled due to an update of the APK; just return and stop checking

                _logger.LogError(EventIds.ApkUpdateError, ex, "Cannot update APK to version {version} on device {serialNumber}; will keep retrying", status.PendingPackage.Version, device.Serial);
                success = false;
            }

            try
            {
                // The outcome is reported in both cases, with success true after an install and
                // false after a logged failure.
                await DatabaseService.ClearPendingPackageAsync(device.Serial, success, cancellationToken);
            }
            catch (DeviceNotFoundException)
            {
                // The device was removed from the web service DB while this task was running; do nothing
            }

            return success;
        }

        /// <summary>
        /// Walks the InnerException chain from the given exception inward and returns the first
        /// AdbException, or null when there is none. Only InnerException is followed, so the other
        /// inner exceptions of an AggregateException are not searched.
        /// </summary>
        private static AdbException? FindAdbException(Exception ex)
        {
            for (var curException = ex; curException != null; curException = curException.InnerException)
            {
                if (curException is AdbException adbException)
                    return adbException;
            }

            return null;
        }

        /// <summary>
        /// Offloads the device.
        /// </summary>
        /// <param name="device">Connected device.</param>
        /// <param name="driver">ADB device instance for the BW600 device in the specified device.</param>
        /// <param name="info">The initialization info obtained during the initialization of the device.</param>
        /// <param name="cancellationToken">Cancellation token that might be used to stop the offloading process.</param>
        /// <returns>Task that can be awaited to know the results of the operation.</returns>
        public async Task OffloadAllAsync(DeviceData device, IBW600ADBDevice driver, InitializationInfo info, CancellationToken cancellationToken)
        {
            // The whole device offload uses one temp folder, which holds the database, pulled
            // recordings, transcoded files and diagnostics. Progress goes to both the device and
            // the web service before each recording. It is set to 100 on every normal exit,
            // including the two early exits for a missing database or a missing Recording table.
            _logger.LogInformation(EventIds.DeviceOffloadStarted, "Starting offload process for device {serialNumber}", device.Serial);

            using var folder = new TempFolder(_logger);

            // The wrapper only gets a local path here. PullDatabaseAsync fills the file before any
            // query runs.
            var db = new DatabaseWrapper(Path.Combine(folder.Path, "rec.db"));
            var databasePulled = await PullDatabaseAsync(device, driver, db, cancellationToken);
            if (!databasePulled)
            {
                // Probably the device has not recorded anything yet
                _logger.LogInformation(EventIds.FilePullError, "There is no recordings database for device {serialNumber}; skipping offload process", device.Serial);
                await SetOffloadProgressAsync(device, driver, 100, cancellationToken);
                return;
            }

            IList<RecordingEntity> recordings;
            try
            {
                recordings = await db.GetRecordingsAsync(cancellationToken);
            }
            catch (SqliteException ex) when (ex.Message.Contains("no such table: Recording", StringComparison.OrdinalIgnoreCase))
            {
                // The recordings database has just been created and does not contain the Recording table yet; ignore it
                _logger.LogWarning(EventIds.FilePullError, "The recordings database does not have the expected tables for device {serialNumber}; skipping offload process", device.Serial);
                await SetOffloadProgressAsync(device, driver, 100, cancellationToken);
                return;
            }

            string? password = "";
            // Encryption is judged from the first recording only. If its name ends in .csxs, the
            // password is fetched once and used for every recording; otherwise password stays an
            // empty string. GetRecordingsPasswordAsync throws when no password can be read, which
            // aborts the offload before any file is processed.
            if (recordings.Count > 0 && recordings[0].FileName.EndsWith(".csxs"))
            {
                // The recordings require a password (because they are encrypted); get the encryption password
                password = await GetRecordingsPasswordAsync(device, driver, cancellationToken);
            }

            // Pull audit files and logs
            var diagnosticsPath = Path.Combine(folder.Path, "Diagnostics");
            Directory.CreateDirectory(diagnosticsPath);
            // Audit and log files are pulled once per offload into the Diagnostics subfolder.
            // Their local paths are handed to the quarantine service for every recording that
            // fails.
            var auditFiles = driver.PullAuditFiles(device, diagnosticsPath);
            var logFiles = driver.PullLogFiles(device, diagnosticsPath);
            var diagnosticFiles = auditFiles.Concat(logFiles).ToList();

            _logger.LogInformation($"There are {auditFiles.Count} audit files and {logFiles.Count} log files");

            // Timezone from the recordings database, or from the device otherwise
            string? timezone = await db.GetTimezoneAsync(cancellationToken);
            if (timezone == null)
            {
                timezone = driver.GetTimezone(device, true);
            }

            _logger.LogDebug(EventIds.FileList, "There are {count} recordings available for device {serialNumber}", recordings.Count, device.Serial);
            // Byte-based progress is used only when every recording has a positive size. One zero
            // or negative size switches the whole run to count-based progress. An empty list sums
            // to 0, and the loop below then does not run, so no division by the count happens.
            var recordingsTotalBytes = recordings.Any(x => x.FileSize <= 0) ? 0 : recordings.Sum(x => x.FileSize);
            long currentOffloadedBytes = 0;
            for (var recordingsOffloaded = 0; recordingsOffloaded < recordings.Count; recordingsOffloaded++)
            {
                // Progress is computed before each recording, so it reports the work finished so
                // far. Example: with sizes 100, 300 and 600 it sends 0, 10 and 40 percent. With
                // four unsized recordings it sends 0, 25, 50 and 75. The final 100 is set after
                // the loop.
                var progress = recordingsTotalBytes != 0
                    ? currentOffloadedBytes * 100.0 / recordingsTotalBytes
                    : recordingsOffloaded * 100.0 / recordings.Count;

                // The first recording's 0 percent is sent but not logged.
                if (progress > 0)
                    _logger.LogInformation(EventIds.DeviceOffloadStarted, "{progress:N1}% of the offload process completed for device {serialNumber} ({index} of {count} files)", progress, device.Serial, recordingsOffloaded, recordings.Count);

                await SetOffloadProgressAsync(device, driver, progress, cancellationToken);

                await ProcessRecordingAsync(device, driver, folder, db, recordings[recordingsOffloaded], info.WearerName, password, timezone, diagnosticFiles, cancellationToken);
                currentOffloadedBytes += recordings[recordingsOffloaded].FileSize;
            }

            // Checked before cleanup, so a cancelled run neither clears the device's app and log
            // folders nor reports 100 percent.
            cancellationToken.ThrowIfCancellationRequested();

            DeleteLeftovers(device, driver);

            await SetOffloadProgressAsync(device, driver, 100, cancellationToken);

            _logger.LogInformation(EventIds.DeviceOffloadFinished, "Offload process finished successfully for device {serialNumber}", device.Serial);
        }

        /// <summary>
        /// Retries GetRecordingsPassword up to five times, 2 seconds apart. Only null counts as
        /// missing, so an empty string is returned as a valid password.
        /// </summary>
        private async Task<string?> GetRecordingsPasswordAsync(DeviceData device, IBW600ADBDevice driver, CancellationToken cancellationToken)
        {
            const int maxRetries = 5;
            for (var attempt = 1; attempt <= maxRetries; attempt++)
            {
                if (attempt > 1)
                    await Task.Delay(TimeSpan.FromSeconds(2), cancellationToken);

                var value = driver.GetRecordingsPassword(device);
                if (value != null)
                    return value;
            }

            throw new DeviceInitializationException("Could not read recordings password");
        }

        /// <summary>
        /// Pulls the recording database into db.DatabasePath. While the driver throws AdbException
        /// it retries every 5 seconds with no retry limit, and only cancellation during a pause
        /// ends the retries early. A false result from the driver is not retried and means there is
        /// no database to offload.
        /// </summary>
        private async Task<bool> PullDatabaseAsync(DeviceData device, IBW600ADBDevice driver, DatabaseWrapper db, CancellationToken cancellationToken)
        {
            _logger.LogDebug(EventIds.FilePullStarted, "Pulling recording database for device {serialNumber}", device.Serial);

            bool success;
            while (true)
            {
                // At this point we know there is a recording path
                if (File.Exists(db.DatabasePath))
                    File.Delete(db.DatabasePath);

                try
                {
                    // The local copy is deleted before every attempt, so a partial file from a
                    // failed pull is not left behind to be read.
                    success = driver.PullRecordingDatabase(device, db.DatabasePath, false);
                }
                catch (AdbException)
                {
                    _logger.LogDebug(EventIds.FilePullError, "Database could not be pulled for device {serialNumber}. Retrying in 5s...", device.Serial);
                    await Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);
                    continue;
                }

                break;
            }

            return success;
        }

        /// <summary>
        /// Writes the same progress to the device and to the web service. The device gets the value
        /// truncated to an int, e.g. 39.9 becomes 39, while the web service gets the full double.
        /// NaN is replaced by 50 before either write.
        /// </summary>
        private async Task SetOffloadProgressAsync(DeviceData device, IBW600ADBDevice driver, double percent, CancellationToken cancellationToken)
        {
            if (double.IsNaN(percent))
                percent = 50;  // Unknown; assume it is half way offloaded so the our screens show more saturated progress

            driver.SetOffloadProgress(device, (int)percent);

            await DatabaseService.UpdateOffloadProgressAsync(device.Serial, percent, cancellationToken);
        }

        /// <summary>
        /// Handles one recording. It pulls the file only if its name resolves inside the temp
        /// folder, then transcodes and uploads it and deletes it from the device. After that it
        /// removes the row from the local database and pushes that database back. The row is
        /// removed and pushed even when the file was skipped or missing, so once the push succeeds
        /// the recording is not listed again on the next dock.
        /// </summary>
        private async Task ProcessRecordingAsync(DeviceData device, IBW600ADBDevice driver, TempFolder folder, DatabaseWrapper db, RecordingEntity recording, string? wearerName, string? password, string? timezone, List<string> diagnosticFiles, CancellationToken cancellationToken)
        {
            _logger.LogDebug(EventIds.FileOffloadStarted, "Offloading file {fileName} for device {serialNumber}", recording.FileName, device.Serial);
            var insideFolder = IsInsideFolder(folder.Path, recording.FileName);
            if (!insideFolder)
                _logger.LogWarning(EventIds.FilePullError, "File {fileName} from device {serialNumber} does not resolve to a location inside the offload folder; skipping transcode / upload", recording.FileName, device.Serial);
            // The && short-circuits, so PullRecordingFile is never called for a name that resolves
            // outside the folder.
            var offloaded = insideFolder && driver.PullRecordingFile(device, recording.FileName, folder.Path, false);
            if (offloaded)
            {
                // Both delete should happen immediately after each other or we may find ourselves pulling every file every time we re-dock
                await TranscodeAndUploadAsync(device, folder, recording, wearerName, password, timezone, diagnosticFiles, cancellationToken);
                _logger.LogDebug(EventIds.FileDeleteStarted, "Removing file {fileName} from device {serialNumber}", recording.FileName, device.Serial);
                if (!driver.DeleteRecordingFile(device, recording.FileName))
                    _logger.LogWarning(EventIds.FileDeleteError, "Could not remove file {fileName} from device {serialNumber}", recording.FileName, device.Serial);
            }
            else if (insideFolder)
            {
                _logger.LogWarning(EventIds.FilePullError, "File {filenName} does not exist in device {serialNumber}; skipping transcode / upload", recording.FileName, device.Serial);
            }

            // Delete the recording from the local DB after everything is OK
            await db.RemoveRecordingAsync(recording, cancellationToken);

            _logger.LogDebug(EventIds.FilePushStarted, "Updating recording database for device {serialNumber}", device.Serial);
            // Pushing after every recording, rather than once at the end, keeps the device's
            // database in step with the files already deleted if the offload stops partway.
            if (!driver.PushRecordingDatabase(device, db.DatabasePath))
                _logger.LogWarning(EventIds.FilePushError, "Could not update recording database for device {serialNumber}", device.Serial);
            _logger.LogDebug(EventIds.FileOffloadFinished, "Offload finished for file {fileName} in device {serialNumber}", recording.FileName, device.Serial);
        }

        /// <summary>
        /// Resolves fileName against basePath and checks that the result still starts with the
        /// base. The added trailing separator stops a sibling such as "/tmp/off2" from passing as
        /// inside "/tmp/off". Example: "a.csxs" resolves to "/tmp/off/a.csxs" and passes, while
        /// "../a.csxs" resolves to "/tmp/a.csxs" and fails. An absolute name replaces the base in
        /// Path.Combine and fails unless it points back inside. The comparison is ordinal, so it is
        /// case-sensitive.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string fileName)
        {
            var baseFull = Path.GetFullPath(basePath);
            if (!Path.EndsInDirectorySeparator(baseFull))
                baseFull += Path.DirectorySeparatorChar;

            var fullPath = Path.GetFullPath(Path.Combine(baseFull, fileName));
            return fullPath.StartsWith(baseFull, StringComparison.Ordinal);
        }

        /// <summary>
        /// Transcodes the pulled file, then uploads the result with the recording's times, wearer
        /// name and timezone. A transcode failure sends the original file to quarantine and
        /// returns; an upload failure sends the transcoded file to quarantine. Both files are
        /// deleted from the temp folder in finally blocks, whatever the outcome. Only the no-space
        /// transcode error escapes, as an IOException, and it ends the whole OffloadAllAsync run.
        /// </summary>
        private async Task TranscodeAndUploadAsync(DeviceData device, TempFolder folder, RecordingEntity recording, string? wearerName, string? password, string? timezone, List<string> diagnosticFiles, CancellationToken cancellationToken)
        {
            _logger.LogDebug(EventIds.FileTranscodeStarted, "Transcoding file {fileName} for device {serialNumber}", recording.FileName, device.Serial);

            var originalSource = Path.Combine(folder.Path, recording.FileName);
            // The database start time is only a fallback. It is replaced by the transcoded file's
            // own start time when transcoding succeeds, and it is what quarantine receives when
            // transcoding fails.
            var startTimeUtc = recording.StartTimeUtc.TimeStampToDateTime();
            // Stays default(DateTime) if TranscodeAsync throws, and is passed to quarantine that
            // way.
            DateTime endTimeUtc = default;
            string? transcodedSource = null;

            try
            {
                try
                {
                    var transcodeResult = await _transcodeService.TranscodeAsync(originalSource, password, cancellationToken);
                    transcodedSource = transcodeResult.Path;
                    endTimeUtc = transcodeResult.EndTimeUtc;

                    var diff = Math.Abs((transcodeResult.StartTimeUtc - startTimeUtc).TotalSeconds);
                    if (diff > 0.1)
                    {
                        // Only issue a debug message
                        _logger.LogTrace(EventIds.FileTranscodeError, "File {fileName} from device {serialNumber} has a start time misalignment of {difference} seconds between the database ({databaseTime:HH:mm:ss.fff}) and the actual file ({fileTime:HH:mm:ss.fff}). This only indicates a possible issue in the recordings database; the offloaded file should still be accurate",
                            recording.FileName, device.Serial, diff, startTimeUtc, transcodeResult.StartTimeUtc);
                    }

                    // Trust the header values
                    startTimeUtc = transcodeResult.StartTimeUtc;
                }
                catch (Exception ex)
                {
                    // Running out of disk space becomes an IOException, so it stops the offload
                    // instead of quarantining the file. Every other transcode error, including an
                    // OperationCanceledException, goes to quarantine.
                    if (ex is OffloadService.Exceptions.TranscodeException transcodeException && transcodeException.PlatformError == PlatformError.ePlatformError_NoSpace)
                        throw new IOException(@"There is no space left on the host machine disk", transcodeException);

                    _logger.LogWarning(EventIds.FileTranscodeError, ex, "File {fileName} could not be transcoded for device {serialNumber}; moving it to quarantine", recording.FileName, device.Serial);
                    // The finally block below deletes originalSource right after this call
                    // returns, so the quarantine service must be done with the file by then.
                    await _quarantineService.MoveToQuarantineAsync(originalSource, device.Serial, startTimeUtc, endTimeUtc, ex, diagnosticFiles, cancellationToken);
                    return;
                }
            }
            finally
            {
                // Delete transcode files
                try
                {
                    if (File.Exists(originalSource))
                        File.Delete(originalSource);
                }
                catch (IOException ex)
                {
                    _logger.LogWarning(EventIds.FileDeleteError, ex, "File {fileName} could not be deleted from the temporary offload folder for service {serialNumber}", recording.FileName, device.Serial);
                }
            }

            _logger.LogDebug(EventIds.FileUploadStarted, "Uploading file {fileName} for device {serialNumber}", recording.FileName, device.Serial);
            try
            {
                // Upload the file to the web service using available service
                var result = await DatabaseService.TransferMediaAsync(transcodedSource, device.Serial, wearerName, startTimeUtc, endTimeUtc, timezone, cancellationToken);
            }
            catch (Exception ex)
            {
                // If there is any issue, move the file to the quarantine folder
                _logger.LogWarning(EventIds.FileUploadError, ex, "Could not upload file {fileName} from device {serialNumber}; moving it to quarantine", recording.FileName, device.Serial);
                // transcodedSource is set here, because any transcode failure returned earlier.
                await _quarantineService.MoveToQuarantineAsync(transcodedSource, device.Serial, startTimeUtc, endTimeUtc, ex, diagnosticFiles, cancellationToken);
            }
            finally
            {
                // Delete transcode files
                try
                {
                    if (File.Exists(transcodedSource))
                        File.Delete(transcodedSource);
                }
                catch (IOException ex)
                {
                    _logger.LogWarning(EventIds.FileDeleteError, ex, "File {fileName} could not be deleted from the temporary offload folder for service {serialNumber}", recording.FileName, device.Serial);
                }
            }
        }

        /// <summary>
        /// Clears the app folder and the logs folder on the device after all recordings are done.
        /// Only the app folder result is checked and logged.
        /// </summary>
        private void DeleteLeftovers(DeviceData device, IBW600ADBDevice driver)
        {
            // Delete information files that may have been left over
            _logger.LogDebug(EventIds.FileDeleteStarted, "Deleting app folder contents for device {serialNumber}", device.Serial);
            if (!driver.DeleteAppFolderContent(device))
                _logger.LogWarning(EventIds.FileDeleteError, "Could not delete app folder contents for device {serialNumber}", device.Serial);

            driver.DeleteLogsFolderContent(device);
        }

        #region Dispose

        /// <summary>
        /// Dispose pattern: the only resource released is the database service, and only when
        /// called through Dispose(). This class declares no finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    (DatabaseService as IDisposable)?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this call only keeps the pattern complete for
            // derived classes that add one.
            GC.SuppressFinalize(this);
        }

        #endregion Dispose
    }
}
