/*
 * Runs one offload per connected device, fed by two sources: the ADB driver calls back through the
 * listener interface, and the file driver raises events for a watched folder. Each connection
 * queues a background task in _offloadTasks with its own cancellation source, and a disconnect
 * cancels every task for that serial. A semaphore caps how many offloads run the device-service
 * steps at once. RemoveCompletedTasks must be called periodically to prune finished tasks and log
 * faults, or the list only grows; StopAsync or Dispose cancel what remains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidADBHelper;
using Microsoft.Extensions.Logging;
using OffloadService.Drivers;
using OffloadService.Events;
using OffloadService.Helpers;
using SharpAdbClient;
using WebService.Contracts.Exceptions;
using WebService.Contracts.Models;
using WebService.Contracts.Services;

namespace OffloadService.Services
{
    public class DeviceManager : IBW600ADBDeviceListener, IDisposable
    {
        private readonly OffloadServiceOptions _options;
        private readonly BW600ADBDevice _bwDriver = new BW600ADBDevice();
        private readonly BW600FileDriver _fileDriver;
        private readonly ILogger _logger;
        private readonly IScopedServiceFactory<DeviceService> _deviceServiceFactory;
        private readonly List<OffloadTask> _offloadTasks = new List<OffloadTask>();
        private readonly SemaphoreSlim _semaphore;
        private bool _hasStarted;
        private bool _disposedValue;

        public DeviceManager(OffloadServiceOptions options, BW600FileDriver fileDriver, ILogger<DeviceManager> logger, IScopedServiceFactory<DeviceService> deviceServiceFactory)
        {
            _options = options;
            _fileDriver = fileDriver;
            _logger = logger;
            _deviceServiceFactory = deviceServiceFactory;
            // A null, zero or negative MaxConcurrentOffloads means no limit. For example, 0
            // becomes int.MaxValue, while 3 lets three offloads run and makes a fourth wait in
            // WaitAsync.
            var max = options.MaxConcurrentOffloads ?? int.MaxValue;

            if (max <= 0)
                max = int.MaxValue;

            _semaphore = new SemaphoreSlim(max);
        }

        public Task StartAsync()
        {
            // Repeat calls do nothing until StopAsync clears the flag.
            if (_hasStarted)
                return Task.CompletedTask;

            _hasStarted = true;

            _bwDriver.RegisterListener(this);

            _fileDriver.DeviceConnected += OnFileSystemDeviceConnected;
            _fileDriver.DeviceDisconnected += OnFileSystemDeviceDisconnected;

            // A blank or null FileWatchFolder leaves the file watcher off; otherwise the folder is
            // created if missing before watching starts.
            if (!String.IsNullOrWhiteSpace(_options.FileWatchFolder))
            {
                Directory.CreateDirectory(_options.FileWatchFolder); 
                _fileDriver.StartWatcher(_options.FileWatchFolder);
            }

            return Task.CompletedTask;
        }

        public async Task StopAsync(bool forceStop = true)
        {
            if (!_hasStarted)
                return;

            _hasStarted = false;

            _bwDriver.UnRegisterListener(this);

            _fileDriver.DeviceConnected -= OnFileSystemDeviceConnected;
            _fileDriver.DeviceDisconnected -= OnFileSystemDeviceDisconnected;

            // With forceStop false, running offloads are not cancelled, and the await below waits
            // for them to finish on their own.
            if (forceStop)
                _offloadTasks.ForEach(task => task.CancellationTokenSource.Cancel());

            var tasks = _offloadTasks.Select(x => x.Task).ToArray();

            await Task.WhenAll(tasks);

            _fileDriver.StopWatcher();
        }

        void IBW600ADBDeviceListener.OnBW600Connected(string serialNumber)
        {
            OnDeviceConnected(_bwDriver, serialNumber);
        }

        void IBW600ADBDeviceListener.OnBW600Disconnected(string serialNumber)
        {
            OnDeviceDisconnected(_bwDriver, serialNumber);
        }

        private void OnFileSystemDeviceConnected(object sender, MetadataEventArgs e)
        {
            OnDeviceConnected(_fileDriver, e.Metadata.SerialNumber);
        }

        private void OnFileSystemDeviceDisconnected(object sender, MetadataEventArgs e)
        {
            OnDeviceDisconnected(_fileDriver, e.Metadata.SerialNumber);
        }

        /// <summary>
        /// Each connection adds a new entry even if the serial already has one. Task.Run starts the
        /// offload at once, and it then queues on the semaphore.
        /// </summary>
        public void OnDeviceConnected(IBW600ADBDevice driver, string serialNumber)
        {
            _logger.LogInformation(EventIds.DeviceConnected, "Connected device {serialNumber}", serialNumber);

            CancellationTokenSource cts;

            // The lock serialises this add with the disconnect handler, RemoveCompletedTasks and
            // Dispose, which lock the same list.
            lock (_offloadTasks)
            {
                cts = new CancellationTokenSource();

                _offloadTasks.Add(new OffloadTask
                {
                    SerialNumber = serialNumber,
                    CancellationTokenSource = cts,
                    Task = Task.Run(() => OffloadAsync(driver, serialNumber, cts))
                });
            }
        }

        /// <summary>
        /// Only cancels; the entries stay in the list until RemoveCompletedTasks drops them once
        /// their tasks have finished.
        /// </summary>
        public void OnDeviceDisconnected(IBW600ADBDevice driver, string serialNumber)
        {
            _logger.LogInformation(EventIds.DeviceDisconnected, "Disconnected device {serialNumber}", serialNumber);

            lock (_offloadTasks)
            {
                var tasks = _offloadTasks.Where(x => x.SerialNumber == serialNumber).ToList();

                foreach (var task in tasks)
                {
                    task.CancellationTokenSource.Cancel();
                }
            }
        }

        public void RemoveCompletedTasks()
        {
            lock (_offloadTasks)
            {
                // Walking backwards keeps the indexes of unvisited entries valid while RemoveAt
                // shifts the later ones down.
                for (var i = _offloadTasks.Count - 1; i >= 0; i--)
                {
                    var task = _offloadTasks[i];

                    if (task.Task.IsCompleted)
                    {
                        if (task.Task.IsFaulted)
                            _logger.LogError(EventIds.DeviceOffloadError, task.Task.Exception, "Offload task for {serialNumber} produced a faulted state", task.SerialNumber);

                        _offloadTasks.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for a semaphore slot and looks up the device. It then initializes through a scoped
        /// DeviceService, starts periodic status polling alongside, and offloads everything.
        /// acquired records whether this call still owns a slot, so that the finally releases it at
        /// most once.
        /// </summary>
        private async Task OffloadAsync(IBW600ADBDevice driver, string serialNumber, CancellationTokenSource cts)
        {
            var acquired = false;

            try
            {
                await _semaphore.WaitAsync(cts.Token);

                acquired = true;

                // Rechecks cancellation after the slot is granted, since the token may have fired
                // just as WaitAsync completed.
                cts.Token.ThrowIfCancellationRequested();

                var device = await GetDeviceAsync(driver, serialNumber, cts.Token);

                if (device == null)
                {
                    _logger.LogWarning(EventIds.DeviceOffloadError, "Device {serialNumber} not found; offload not triggered", serialNumber);

                    return;
                }

                using (var wrapper = _deviceServiceFactory.Create())
                {
                    var awaitingStatusTask = false;

                    Task? statusTask = null;

                    try
                    {
                        var cancellationToken = cts.Token;
                        var initializationInfo = await wrapper.Service.InitializeAsync(device, driver, cancellationToken);

                        statusTask = wrapper.Service.FetchStatusPeriodicallyAsync(device, driver, cancellationToken);

                        await wrapper.Service.OffloadAllAsync(device, driver, initializationInfo, cancellationToken);

                        // The slot is freed as soon as the offload itself ends, so a device that
                        // is only being status-polled doesn't hold up the next one. Clearing
                        // acquired keeps the finally from releasing it a second time.
                        _semaphore.Release();

                        acquired = false;
                        awaitingStatusTask = true;

                        await statusTask;
                    }
                    catch (Exception ex)
                    {
                        // A non-cancellation error is still handled as a cancellation if the token
                        // fires within CancellationCheckInterval; only errors where the token
                        // stays quiet for that window are recorded as device errors.
                        if (ex is OperationCanceledException || (await IsCancellingAsync(cts.Token)))
                        {
                            // If the failure came before the status task was awaited, it is
                            // awaited here so polling ends before the docked flag is cleared; its
                            // own errors are ignored.
                            if (statusTask != null && !awaitingStatusTask)
                            {
                                try { await statusTask; } catch (Exception) { }
                            }

                            // Uses CancellationToken.None because cts is already cancelled. A
                            // DeviceNotFoundException from the database is swallowed.
                            try { await wrapper.Service.DatabaseService.UpdateDockedStatusAsync(serialNumber, false, CancellationToken.None); } catch (DeviceNotFoundException) { }

                            // The rethrow reaches the outer handlers, which log an
                            // OperationCanceledException as a cancellation warning and anything
                            // else as an error.
                            throw;
                        }

                        if (ex is not OperationCanceledException)
                        {
                            // Null characters in the message are written out as the text \0 before
                            // the error is stored.
                            var error = new DeviceError
                            {
                                Code = WebService.Contracts.Enums.DeviceErrorCode.Unknown,
                                Message = $"Offload process aborted prematurely ({ex.GetType().Name}: {ex.Message.Replace("\0", "\\0")})",
                                Date = DateTime.UtcNow
                            };

                            try { await wrapper.Service.DatabaseService.UpdateErrorStatusAsync(serialNumber, error, CancellationToken.None); } catch (DeviceNotFoundException) { }

                            // Cancelling cts signals the token that was handed to the
                            // still-running status polling.
                            cts.Cancel();

                            throw;
                        }

                        throw;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                _logger.LogWarning(EventIds.DeviceOffloadFinished, "Offload process was cancelled for device {serialNumber}", serialNumber);
            }
            catch (Exception ex)
            {
                _logger.LogError(EventIds.DeviceOffloadError, "Offload process was aborted prematurely for device {serialNumber}\n\n{exception}", serialNumber, ex.ToString().Replace("\0", "\\0"));
            }
            finally
            {
                if (acquired)
                    _semaphore.Release();
            }
        }

        /// <summary>
        /// Returns true only if the token is or becomes cancelled during the delay. For example,
        /// with a two-second interval, a disconnect one second after the error yields true, while
        /// no disconnect yields false once the delay ends.
        /// </summary>
        private async Task<bool> IsCancellingAsync(CancellationToken cancellationToken)
        {
            try
            {
                await Task.Delay(_options.CancellationCheckInterval, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes ten lookups, waiting a second after each miss, including the last. A device that
        /// never appears therefore yields null after about ten seconds, and cancellation during a
        /// wait throws instead.
        /// </summary>
        private static async Task<DeviceData?> GetDeviceAsync(IBW600ADBDevice driver, string serialNumber, CancellationToken cancellationToken)
        {
            const int totalAttempts = 10;

            for (var i = 1; i <= totalAttempts; i++)
            {
                var device = driver.GetAvailableDevices().FirstOrDefault(x => x.Serial == serialNumber);

                if (device != null)
                {
                    return device;
                }

                await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
            }

            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Every task is cancelled and dropped from the list without being awaited.
                    lock (_offloadTasks)
                    {
                        foreach (var task in _offloadTasks)
                        {
                            task.CancellationTokenSource.Cancel();
                        }

                        _offloadTasks.Clear();
                    }

                    _fileDriver.Dispose();
                    _semaphore.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
