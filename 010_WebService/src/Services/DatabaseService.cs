using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using WebService.Contracts.Configuration;
using WebService.Contracts.Enums;
using WebService.Contracts.Exceptions;
using WebService.Contracts.Models;
using WebService.Contracts.Results;
using WebService.Contracts.Services;
using WebService.Data;
using SharedUtils.Helpers;
using WebService.Helpers;
using static SharedUtils.Resources.StringResources;

namespace WebService.Services
{
    /// <summary>
    /// Class providing methods to interact with the database
    /// </summary>
    /// <seealso cref="WebService.Contracts.Services.IDatabaseService" />
    public class DatabaseService : IDatabaseService, IDisposable
    {
        #region Attributes

        /// <summary>
        /// The context factory
        /// </summary>
        private readonly IScopedServiceFactory<AppDbContext> _contextFactory;

        /// <summary>
        /// The options
        /// </summary>
        private readonly WebServiceOptions _options;

        /// <summary>
        /// The kiosk service
        /// </summary>
        private readonly KioskService _kioskService;

        /// <summary>
        /// The logger instance
        /// </summary>
        private readonly ILogger _logger;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseService"/> class.
        /// </summary>
        /// <param name="contextFactory">The context factory.</param>
        /// <param name="options">The options.</param>
        /// <param name="kioskService">The kiosk service.</param>
        /// <param name="logger">The logger.</param>
        public DatabaseService(IScopedServiceFactory<AppDbContext> contextFactory, WebServiceOptions options, KioskService kioskService, ILogger<DatabaseService> logger)
        {
            // Disposing this service also disposes the kiosk service passed in here, so that
            // instance must not outlive or be shared beyond this object.
            _contextFactory = contextFactory;
            _options = options;
            _kioskService = kioskService;

            _logger = logger;
        }

        /// <summary>
        /// Adds a device to the database
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="encoderName">The name of the encoder.</param>
        /// <param name="model">The model.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The result of adding the device.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when at least one argument is missing</exception>
        public async Task<AddDeviceResult> AddDeviceAsync(string deviceId, string encoderName, string model, CancellationToken cancellationToken = default)
        {
            // Device id and model must hold visible text, but the encoder name only has to be
            // non-null, so an empty encoder name is accepted.
            if (string.IsNullOrWhiteSpace(deviceId))
                throw new ArgumentNullException(nameof(deviceId));
            if (string.IsNullOrWhiteSpace(model))
                throw new ArgumentNullException(nameof(model));
            if (encoderName is null)
                throw new ArgumentNullException(nameof(encoderName));

            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            // A known device is docked again rather than added again: progress and wearer name are
            // reset and the existing sequence is returned with IsDuplicated set.
            if (device is not null)
            {
                if (device.EncoderName != encoderName)
                    device.EncoderName = encoderName;

                device.IsDocked = true;
                device.OffloadProgress = 0;
                device.WearerName = string.Empty;

                await context.SaveChangesAsync(cancellationToken);

                // The kiosk is notified only after the save, so it sees the stored state. A failed
                // notification is logged by the kiosk service and never fails the docking.
                await _kioskService.NotifyDockAsync(device, cancellationToken);

                return new AddDeviceResult
                {
                    Sequence = device.Id,
                    IsDuplicated = true
                };
            }

            device = new DeviceEntity
            {
                DeviceId = deviceId,
                EncoderName = encoderName,
                Model = model,
                IsDocked = true,
                OffloadProgress = 0,
                WearerName = string.Empty
            };

            // The row is saved before the result is built because the Id used as Sequence is only
            // known after the save.
            await context.Devices.AddAsync(device, cancellationToken);

            await context.SaveChangesAsync(cancellationToken);

            await _kioskService.NotifyDockAsync(device, cancellationToken);

            return new AddDeviceResult
            {
                Sequence = device.Id,
                IsDuplicated = false
            };
        }

        /// <summary>
        /// Gets the status of the specified device
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The device status or null.
        /// </returns>
        public async Task<DeviceStatus?> GetStatusAsync(string deviceId, CancellationToken cancellationToken = default)
        {
            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            // The pending package and its content are loaded in the same query so the package
            // bytes can be returned with the status.
            var device = await context.Devices
                .Include(x => x.PendingPackage).ThenInclude(x => x.Content)
                .FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            // An unknown device yields null here, whereas the update methods throw
            // DeviceNotFoundException.
            if (device is null)
                return null;

            var status = new DeviceStatus
            {
                IsDocked = device.IsDocked,
                OffloadProgress = device.OffloadProgress,
                PendingConfig = device.PendingConfig,
                PendingWearerName = device.PendingWearerName
            };

            if (device?.PendingPackage is not null)
            {
                status.PendingPackage = new ApkPackage
                {
                    Version = device.PendingPackage.Version,
                    Data = device.PendingPackage.Content.Data
                };
            }

            return status;
        }

        /// <summary>
        /// Updates the battery status
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="percentageLevel">The percentage level.</param>
        /// <param name="status">The status.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task UpdateBatteryStatusAsync(string deviceId, double percentageLevel, BatteryStatus status, CancellationToken cancellationToken = default)
        {
            // Only NaN is replaced, by 50. Infinite or out-of-range values are stored as given.
            if (double.IsNaN(percentageLevel))
                percentageLevel = 50;

            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            device.BatteryLevel = percentageLevel;
            device.BatteryStatus = status;

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Updates the docked status.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="isDocked">if set to <c>true</c> [is docked].</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task UpdateDockedStatusAsync(string deviceId, bool isDocked, CancellationToken cancellationToken = default)
        {
            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            // The pending package is loaded so that the entity handed to the kiosk notification
            // carries it.
            var device = await context.Devices.Include(x => x.PendingPackage).FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            device.IsDocked = isDocked;

            await context.SaveChangesAsync(cancellationToken);

            await _kioskService.NotifyDockAsync(device, cancellationToken);
        }

        /// <summary>
        /// Updates the error status.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="error">The error.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task UpdateErrorStatusAsync(string deviceId, DeviceError? error, CancellationToken cancellationToken = default)
        {
            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            // A null error clears code, message and date together, so all three are always set or
            // cleared as one.
            device.ErrorCode = (int?)error?.Code;
            device.ErrorMessage = error?.Message;
            device.ErrorDate = error?.Date;

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Updates the offload progress
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task UpdateOffloadProgressAsync(string deviceId, double progress, CancellationToken cancellationToken = default)
        {
            // As with the battery level, only NaN is replaced by 50 and other values are stored
            // unchanged.
            if (double.IsNaN(progress))
                progress = 50;

            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            device.OffloadProgress = progress;

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Clears the wearer name
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task ClearPendingWearerNameAsync(string deviceId, CancellationToken cancellationToken = default)
        {
            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            // The pending name becomes the current name even when it is null, so clearing with no
            // pending name also clears the current name. The applied time is set only when the
            // resulting name is non-empty.
            device.WearerName = device.PendingWearerName;
            device.PendingWearerName = null;
            if (!string.IsNullOrEmpty(device.WearerName))
                device.WearerNameApplied = DateTime.UtcNow;

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Clears the pending configuration
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="success">Indicates whether the push was successful or not</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task ClearPendingConfigAsync(string deviceId, bool success, CancellationToken cancellationToken = default)
        {
            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            // On failure the current Config is kept and only the pending value is dropped, so a
            // failed push is not retried unless a new pending config is set.
            if (success)
            {
                device.Config = device.PendingConfig;
                device.ConfigApplied = DateTime.UtcNow;
            }

            device.PendingConfig = null;

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Clears the pending package.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="success">Indicates whether the push was successful or not</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task ClearPendingPackageAsync(string deviceId, bool success, CancellationToken cancellationToken = default)
        {
            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            // Devices of the package are loaded so that other devices still waiting for the same
            // package can be seen before it is deleted.
            var device = await context.Devices.Include(x => x.PendingPackage).ThenInclude(x => x.Devices).FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);

            var package = device?.PendingPackage;
            // An unknown device or a device with no pending package is a no-op, not an error.
            if (package is null)
                return;

            if (success)
            {
                device.PackageVersion = package.Version;
                device.PackageApplied = DateTime.UtcNow;
            }

            // Both the foreign key and the navigation are cleared so the tracked entity and the
            // stored key agree.
            device.PendingPackageId = null;
            device.PendingPackage = null;

            // If the package is not assigned to any device anymore, we can delete it.
            if (package.Devices.All(x => x.Id == device.Id))
                context.Packages.Remove(package);

            // The caller's token is ignored so that, once reached, this save cannot be stopped by
            // cancellation.
            await context.SaveChangesAsync(CancellationToken.None);
        }

        /// <summary>
        /// Transfers the media from the specified source to the destination logically and physically.
        /// </summary>
        /// <param name="source">The media file.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="wearerName">Name of the wearer.</param>
        /// <param name="startTimeUtc">The start time UTC.</param>
        /// <param name="endTimeUtc">The end time UTC.</param>
        /// <param name="timeZone">The time zone.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The result.
        /// </returns>
        /// <exception cref="ArgumentNullException">deviceId</exception>
        /// <exception cref="InvalidOperationException">Thrown when the source file does not exist, the hash could not be computed, the max sequence was reached or the destination path could not be set.</exception>
        public Task<AddMediaResult> TransferMediaAsync(string source, string deviceId, string wearerName, DateTime startTimeUtc, DateTime endTimeUtc, string timeZone, CancellationToken cancellationToken = default)
        {
            // The file must exist before any database work. It is moved, not copied, so after
            // success the source path no longer exists.
            if (!File.Exists(source))
                throw new InvalidOperationException(string.Format(ResKeyErrorFileNotFound, source));

            // Only the file name part is kept; any directory in the source path is dropped.
            return TransferMediaInternalAsync(deviceId, wearerName, startTimeUtc, endTimeUtc, timeZone, Path.GetFileName(source), () => FileUtils.GetChecksum(source), () => new FileInfo(source).Length, destination => File.Move(source, destination), cancellationToken);
        }

        /// <summary>
        /// Transfers the media from the specified source to the destination logically and physically.
        /// </summary>
        /// <param name="stream">The stream containing the media file.</param>
        /// <param name="fileName">The name of the file. The name may not contain any backslash as this would require to use absolute paths</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="wearerName">Name of the wearer.</param>
        /// <param name="startTimeUtc">The start time UTC.</param>
        /// <param name="endTimeUtc">The end time UTC.</param>
        /// <param name="timeZone">The time zone.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The result.
        /// </returns>
        /// <exception cref="ArgumentNullException">deviceId</exception>
        /// <exception cref="InvalidOperationException">Thrown when the hash could not be computed, the max sequence was reached or the destination path could not be set.</exception>
        public Task<AddMediaResult> TransferMediaAsync(Stream stream, string fileName, string deviceId, string wearerName, DateTime startTimeUtc, DateTime endTimeUtc, string timeZone, CancellationToken cancellationToken = default)
        {
            // The stream must support seeking, because its length is read and its position reset
            // after the checksum has read it.
            return TransferMediaInternalAsync(deviceId, wearerName, startTimeUtc, endTimeUtc, timeZone, Path.GetFileName(fileName), () => FileUtils.GetChecksum(stream), () => stream.Length, dest =>
            {
                using var fileStream = File.OpenWrite(dest);
                // The checksum has already consumed the stream, so it is rewound before copying.
                stream.Position = 0;
                stream.CopyTo(fileStream);
            }, cancellationToken);
        }

        #endregion

        /// <summary>
        /// Transfers the media from the specified source to the destination logically and physically.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="wearerName">Name of the wearer.</param>
        /// <param name="startTimeUtc">The start time UTC.</param>
        /// <param name="endTimeUtc">The end time UTC.</param>
        /// <param name="timeZone">The time zone.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="checksumFunc">The checksum function.</param>
        /// <param name="lengthFunc">The length function.</param>
        /// <param name="copyAction">The copy action.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The add media result
        /// </returns>
        /// <exception cref="ArgumentNullException">deviceId</exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the hash could not be computed, the max sequence was reached or
        /// the destination path could not be set.
        /// </exception>
        private async Task<AddMediaResult> TransferMediaInternalAsync(string deviceId, string wearerName, DateTime startTimeUtc, DateTime endTimeUtc, string timeZone, string fileName, Func<(string Signature, string Algorithm)> checksumFunc, Func<long> lengthFunc, Action<string> copyAction, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
                throw new ArgumentNullException(nameof(deviceId));

            // A missing time zone is stored as a zero offset, "+0000".
            if (string.IsNullOrWhiteSpace(timeZone))
                timeZone = "+0000";

            using var wrapper = _contextFactory.Create();
            var context = wrapper.Service;

            var device = await context.Devices.FirstOrDefaultAsync(x => x.DeviceId == deviceId, cancellationToken);
            ThrowIfNull(device, deviceId);

            // The media starts with IsReady false and is saved before the file is placed, because
            // its Id is part of the file name.
            var media = new MediaEntity
            {
                Device = device,
                WearerName = wearerName,
                IsReady = false,
                StartTimeUtc = startTimeUtc,
                EndTimeUtc = endTimeUtc,
                TimeZone = timeZone,
                CreationTimeUtc = DateTime.UtcNow
            };

            // Calculate the hash value of the file to verify that a segment has not already been received.
            try
            {
                (string sig, string alg) = checksumFunc();

                media.Signature = sig;
                media.SignatureAlgorithm = alg;
                media.Size = lengthFunc();
            }
            catch (Exception ex)
            {
                _logger.LogError(EventIds.MediaAddIssue, "Could compute hash for file '{fileName}' ({exception})", fileName, ex.Message);
                throw;
            }

            // Check if the same file has already been uploaded. The unique index on DeviceId, Signature, SignatureAlgorithm and StartTimeUtc also checks for such duplicates.
            var upload = await context.Uploads.FindAsync(new object?[] { device.DeviceId, media.Signature, media.SignatureAlgorithm, media.StartTimeUtc }, cancellationToken);
            // A duplicate returns neither Id nor Destination, and the file is left where it was.
            if (upload is not null)
            {
                return new AddMediaResult
                {
                    IsDuplicated = true
                };
            }

            await context.Media.AddAsync(media, cancellationToken);

            try
            {
                await context.SaveChangesAsync(cancellationToken);
            }
            catch (DbUpdateException ex)
            {
                // An overflow from the store means no further Id can be issued, so it is reported
                // as the maximum sequence being reached.
                if (ex.InnerException is OverflowException)
                {
                    string resKey = ResKeyErrorMaxSequenceReached;
                    _logger.LogError(EventIds.MediaAddIssue, resKey);
                    throw new InvalidOperationException(resKey);
                }

                throw;
            }

            // The Id keeps names unique in the media folder: Id 42 and "clip.mp4" give "42 -
            // clip.mp4".
            media.Source = $"{media.Id} - {fileName}";

            string destination = Path.Combine(_options.MediaLocation, media.Source);

            try
            {
                copyAction(destination);
            }
            catch (Exception ex)
            {
                // A failed copy removes the media row again, so no row points to a missing file.
                // The save ignores cancellation so this removal is not abandoned.
                _logger.LogError(EventIds.MediaAddIssue, "Could not move file '{fileName}' to media location ({exception}). Reverting back any database change", media.Source, ex.Message);
                context.Media.Remove(media);
                await context.SaveChangesAsync(CancellationToken.None);
                throw;
            }

            media.Device = device;
            media.IsReady = true;
            // The upload record is written only after the file is in place, so a failed copy never
            // marks the recording as a duplicate for later attempts.
            context.Uploads.Add(new UploadEntity
            {
                DeviceId = device.DeviceId,
                Signature = media.Signature,
                SignatureAlgorithm = media.SignatureAlgorithm,
                StartTimeUtc = media.StartTimeUtc,
                CreationTimeUtc = media.CreationTimeUtc
            });
            // This save ignores cancellation because the file is already at its destination and
            // the row must follow.
            await context.SaveChangesAsync(CancellationToken.None);

            return new AddMediaResult
            {
                Id = media.Id,
                Destination = destination
            };
        }

        /// <summary>
        /// Throws the exception when the device is null.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <exception cref="DeviceNotFoundException">Thrown when the device identified by the specified identifier was not found in the database</exception>
        private static void ThrowIfNull(DeviceEntity device, string deviceId)
        {
            if (device is null)
            {
                // The message is built from a resource format with the device id as its only
                // argument.
                string resKey = ResKeyErrorDeviceNotFound;
                throw new DeviceNotFoundException(string.Format(resKey, deviceId));
            }
        }

        #region Dispose Pattern Members

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The kiosk service received in the constructor is disposed here, once only.
                    _kioskService?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
