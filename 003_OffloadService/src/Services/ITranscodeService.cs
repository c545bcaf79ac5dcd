/*
 * Declares asynchronous transcoding of a source file with a password; the nullable result allows
 * an implementation to return no result.
 */
using System.Threading;
using System.Threading.Tasks;
using OffloadService.Helpers;

namespace OffloadService.Services
{
    public interface ITranscodeService
    {
        Task<TranscodeResult?> TranscodeAsync(
            string sourceFile,
            string password,
            CancellationToken cancellationToken = default);
    }
}
