/*
 * Declares the dock controller's database operations. They cover registering a device, reading and
 * updating its battery, docked, error and offload state, clearing its pending wearer name, config
 * and package requests, and storing offloaded media. Every call is asynchronous and takes an
 * optional cancellation token. The service is disposable, so whoever holds it releases it when
 * done.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WebService.Contracts.Enums;
using WebService.Contracts.Models;
using WebService.Contracts.Results;

namespace WebService.Contracts.Services
{
    /// <summary>
    /// Database operations of the dock controller that the offload service and the controllers use.
    /// </summary>
    public interface IDatabaseService : IDisposable
    {
        Task<AddDeviceResult> AddDeviceAsync(string deviceId, string encoderName, string model, CancellationToken cancellationToken = default);

        Task<DeviceStatus> GetStatusAsync(string deviceId, CancellationToken cancellationToken = default);

        Task UpdateBatteryStatusAsync(string deviceId, double percentageLevel, BatteryStatus status, CancellationToken cancellationToken = default);

        Task UpdateDockedStatusAsync(string deviceId, bool isDocked, CancellationToken cancellationToken = default);

        Task UpdateErrorStatusAsync(string deviceId, DeviceError error, CancellationToken cancellationToken = default);

        Task UpdateOffloadProgressAsync(string deviceId, double progress, CancellationToken cancellationToken = default);

        Task ClearPendingWearerNameAsync(string deviceId, CancellationToken cancellationToken = default);

        /// <summary>
        /// success tells the implementation whether the device applied the pending config; what it
        /// records in each case is up to the implementation.
        /// </summary>
        Task ClearPendingConfigAsync(string deviceId, bool success, CancellationToken cancellationToken = default);

        Task ClearPendingPackageAsync(string deviceId, bool success, CancellationToken cancellationToken = default);

        /// <summary>
        /// This overload takes the media as a source string; the next one takes a stream and its
        /// file name. Both take times in UTC and the time zone as a separate string.
        /// </summary>
        Task<AddMediaResult> TransferMediaAsync(string source, string deviceId, string wearerName, DateTime startTimeUtc, DateTime endTimeUtc, string timeZone, CancellationToken cancellationToken = default);

        Task<AddMediaResult> TransferMediaAsync(Stream stream, string fileName, string deviceId, string wearerName, DateTime startTimeUtc, DateTime endTimeUtc, string timeZone, CancellationToken cancellationToken = default);
    }
}
