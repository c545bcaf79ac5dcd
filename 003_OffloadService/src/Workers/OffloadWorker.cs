/*
 * Hosts DeviceManager: it starts the manager, then prunes finished offload tasks once a second
 * until the host stops. When the stopping token fires, ShutDown disposes the manager, which
 * cancels and drops any offloads still tracked.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using OffloadService.Services;

namespace OffloadService.Workers
{
    public class OffloadWorker : BackgroundService
    {
        private readonly ILogger _logger;
        private readonly DeviceManager _deviceManager;

        public OffloadWorker(ILogger<OffloadWorker> logger, DeviceManager deviceManager)
        {
            _logger = logger;
            _deviceManager = deviceManager;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            stoppingToken.Register(ShutDown);

            try
            {
                await _deviceManager.StartAsync();

                while (!stoppingToken.IsCancellationRequested)
                {
                    _deviceManager.RemoveCompletedTasks();

                    // Cancelling stoppingToken during this delay throws
                    // OperationCanceledException, which leaves the loop through the empty catch.
                    await Task.Delay(TimeSpan.FromSeconds(1), stoppingToken);
                }

                // Runs only when the loop ends by its condition check; StopAsync then cancels and
                // awaits the remaining offloads.
                await _deviceManager.StopAsync();
            }
            catch (OperationCanceledException)
            {
            }
        }

        public void ShutDown()
        {
            _deviceManager.Dispose();
        }
    }
}
