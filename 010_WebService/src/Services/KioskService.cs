/*
 * Sends dock and undock notices for a device to an HTTP endpoint set by
 * WebServiceOptions.KioskAddress. The constructor builds the HttpClient and JSON options only when
 * that address is set. NotifyDockAsync turns the device into one status entry and posts it wrapped
 * in a collection. Failures are logged as warnings and never passed to the caller. DatabaseService
 * calls it after saving a dock change and disposes this service along with itself.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using WebService.Contracts.Configuration;
using WebService.Contracts.Services;
using WebService.Data;
using WebService.Helpers;

namespace WebService.Services
{
    public class KioskService : IDisposable
    {
        #region Attributes

        private readonly WebServiceOptions _options;

        private readonly ILogger _logger;

        private readonly HttpClient _client;

        private readonly JsonSerializerOptions _jsonOptions;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="KioskService"/> class.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="logger">The logger.</param>
        public KioskService(WebServiceOptions options, ILogger<KioskService> logger)
        {
            _options = options;
            _logger = logger;

            // With no address the constructor returns early, so _client and _jsonOptions stay
            // null. NotifyDockAsync must check the address itself before using either of them.
            if (string.IsNullOrEmpty(options.KioskAddress))
            {
                _logger.LogWarning(EventIds.KioskNotificationIssue, "No value is defined for WebServiceOptions:KioskAddress. No dock/undock notifications will be sent to the Kiosk");
                return;
            }

            _client = new HttpClient
            {
                BaseAddress = new Uri(options.KioskAddress)
            };

            // Web defaults write camelCase names, and WhenWritingNull leaves null properties out
            // of the posted body.
            _jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web)
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };
        }

        /// <summary>
        /// Notifies the kiosk of the connection of a device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that represents the asynchronous operation
        /// </returns>
        public async Task NotifyDockAsync(DeviceEntity device, CancellationToken cancellationToken = default)
        {
            // This guard keeps a call from reaching the null _client when no address was
            // configured.
            if (string.IsNullOrWhiteSpace(_options.KioskAddress))
            {
                return;
            }

            var status = DatabaseUtils.GenerateStatus(device);
            // The body is always a list, even though each call sends exactly one status.
            var notif = new KioskNotificationCollection
            {
                Notifications = new List<Contracts.Results.EncoderStatus>
                {
                    status
                }
            };
            try
            {
                var response = await _client.PostAsJsonAsync("dock_notification", notif, _jsonOptions, cancellationToken);
                // A non-success status is logged with its response body and the method returns, so
                // the caller's database save still stands.
                if (!response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync(cancellationToken);
                    _logger.LogWarning(EventIds.KioskNotificationIssue, "The Kiosk request returned status code {statusCode}. The response content was:\n{content}", response.StatusCode, content);
                    return;
                }

                _logger.LogInformation(EventIds.KioskNotificationSent, "The {dockType} notification for device '{deviceId}' was successfully sent to the Kiosk", device.IsDocked ? "dock" : "undock", device.DeviceId);
            }
            catch (Exception ex)
            {
                // The catch covers every exception, including cancellation, so a caller awaiting
                // this method never sees a failure from the notification.
                _logger.LogWarning(EventIds.KioskNotificationIssue, ex, "The {dockType} notification for device '{deviceId}' could not be sent to the Kiosk", device.IsDocked ? "dock" : "undock", device.DeviceId);
            }
        }

        #endregion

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
                    // The null check is needed because _client is never created when no address is
                    // configured.
                    _client?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A class used to send a list of notifications about the dock/undock of a device
        /// </summary>
        private class KioskNotificationCollection
        {
            /// <summary>
            /// With the Web defaults this property is serialized as "notifications".
            /// </summary>
            public List<Contracts.Results.EncoderStatus> Notifications { get; set; }
        }

        #endregion
    }
}
