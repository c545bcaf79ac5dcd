/*
 * Polls USB on each DetectInterval for devices matching BW600_VID and NO_ADB_PID, and sends each
 * one that supports accessory mode the command to switch into it, using a fixed set of accessory
 * identifiers. A device is skipped while its serial number already appears among the listed
 * accessories, so each pass only prompts devices that have not yet switched. When the stopping
 * token fires, ShutDown disposes the identifiers and the USB manager, and the cancelled delay ends
 * the loop through the empty catch.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AndroidAccessorySDK;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using OffloadService.Helpers;

namespace OffloadService.Workers
{
    public class AccessoryWorker : BackgroundService
    {
        public const int BW600_VID = 0x0E8D;

        public const int NO_ADB_PID = 0x2008;

        private readonly OffloadServiceOptions _options;
        private readonly ILogger _logger;
        private readonly AccessoryIdentifiers _identifiers;
        private readonly USBDeviceManager _manager;

        public AccessoryWorker(OffloadServiceOptions options, ILogger<AccessoryWorker> logger)
        {
            _options = options;
            _logger = logger;
            _identifiers = new AccessoryIdentifiers("BelteVia", "JALBERIO Dock Controller", "JALBERIO Dock Controller Windows Service", "1.0",
                "http://www.beltevia.example", "12345678");
            _manager = new USBDeviceManager();
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Registering ShutDown ties the release of the native resources to the stopping token
            // rather than to the loop's exit path.
            stoppingToken.Register(ShutDown);

            try
            {
                while (!stoppingToken.IsCancellationRequested)
                {
                    var devices = GetUsbDevices();
                    var accessories = GetAccessorySerialNumbers();

                    foreach (var device in devices)
                    {
                        if (device.SupportsAccessoryMode() && !accessories.Contains(device.SerialNumber()))
                        {
                            _logger.LogInformation(EventIds.AccessoryModeSent, "Sending command to enable accessory mode for device {serialNumber}", device.SerialNumber());
                            _manager.EnableAccessoryMode(device, _identifiers);
                        }

                        // Every listed device is disposed after the check, whether or not it
                        // received the command.
                        device.Dispose();
                    }

                    await Task.Delay(_options.DetectInterval, stoppingToken);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private List<USBDevice> GetUsbDevices()
        {
            using var deviceList = new USBDeviceList();
            _manager.ListDevices(BW600_VID, NO_ADB_PID, deviceList);

            // The using disposes deviceList when the method returns, so its devices are copied
            // into a new List first.
            return new List<USBDevice>(deviceList);
        }

        private HashSet<string> GetAccessorySerialNumbers()
        {
            using var deviceList = new USBDeviceList();
            _manager.ListAccessories(deviceList);

            var accessories = new HashSet<string>();

            // Each accessory is disposed right after its serial number is read; only the strings
            // are kept.
            foreach (var device in deviceList)
            {
                accessories.Add(device.SerialNumber());
                device.Dispose();
            }

            return accessories;
        }

        public void ShutDown()
        {
            _identifiers.Dispose();
            _manager.Dispose();
        }
    }

}
