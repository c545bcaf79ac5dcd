using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using OffloadService.Helpers;

namespace OffloadService.Services
{
    /// <summary>
    /// Keeps a recording that could not be offloaded: it is moved to its own folder under
    /// QuarantineLocation/&lt;device&gt;, beside a reason.txt telling why and copies of the
    /// diagnostic files pulled from the device.
    /// </summary>
    public class QuarantineService : IQuarantineService
    {
        private readonly OffloadServiceOptions _options;
        private readonly ILogger _logger;

        public QuarantineService(OffloadServiceOptions options, ILogger<QuarantineService> logger)
        {
            _options = options;
            _logger = logger;
        }

        public async Task MoveToQuarantineAsync(string source, string deviceId, DateTime startTimeUtc, DateTime endTimeUtc, Exception exception, IEnumerable<string> additionalFiles, CancellationToken cancellationToken = default)
        {
            var fileName = Path.GetFileName(source);
            var folder = Path.Combine(_options.QuarantineLocation, deviceId, $"{DateTime.UtcNow:yyyyMMdd_HHmmss_fff}_{Path.GetFileNameWithoutExtension(source)}");
            Directory.CreateDirectory(folder);

            if (File.Exists(source))
                File.Move(source, Path.Combine(folder, fileName));

            // The diagnostic files belong to the whole offload, so each quarantined recording gets a copy
            foreach (var file in additionalFiles ?? Array.Empty<string>())
            {
                if (File.Exists(file))
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }

            var reason = $"Device: {deviceId}\nFile: {fileName}\nStart (UTC): {startTimeUtc:O}\nEnd (UTC): {endTimeUtc:O}\nQuarantined (UTC): {DateTime.UtcNow:O}\n\n{exception}\n";
            await File.WriteAllTextAsync(Path.Combine(folder, "reason.txt"), reason, cancellationToken);

            _logger.LogWarning(EventIds.FileUploadError, "File {fileName} from device {serialNumber} was moved to quarantine folder {folder}", fileName, deviceId, folder);
        }
    }
}
