/*
 * Declares an asynchronous move of a source into quarantine, given the device id, a UTC time
 * window, the related exception and additional files to include.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace OffloadService.Services
{
    public interface IQuarantineService
    {
        Task MoveToQuarantineAsync(
            string source,
            string deviceId,
            System.DateTime startTimeUtc,
            System.DateTime endTimeUtc,
            System.Exception exception,
            IEnumerable<string> additionalFiles,
            CancellationToken cancellationToken = default);
    }
}
