/*
 * TranscodeAsync reads the header values inside a short-lived metadata block and checks the range.
 * It then hands the export to a session and waits on ExportListener's task. The listener is
 * registered before the export starts and removed in a finally, and caller cancellation is
 * forwarded to the session only while that wait is pending. Once the wait succeeds, the written
 * file is located by the source's name prefix and returned with the header time stamps converted
 * to UTC.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelteVia.ArchiveUtils;
using Microsoft.Extensions.Logging;
using OffloadService.Exceptions;
using OffloadService.Helpers;

namespace OffloadService.Services
{
    /// <summary>
    /// Transcodes a recording pulled from a camera with the archive library: its header gives the
    /// start and end time, and a transcoded export of that whole range is written to a
    /// "transcoded" folder beside the recording.
    /// </summary>
    public class TranscodeService : ITranscodeService
    {
        private const string OutputFolderName = "transcoded";

        private readonly ILogger _logger;

        public TranscodeService(ILogger<TranscodeService> logger)
        {
            _logger = logger;
        }

        public async Task<TranscodeResult?> TranscodeAsync(string sourceFile, string password, CancellationToken cancellationToken = default)
        {
            // Declared outside the using block so the metadata objects are disposed before the
            // export starts while their values stay available.
            long startTime, endTime;
            ArchiveEncryptionType encryptionType;
            using (var fileUtils = new ArchiveFileUtils())
            using (var metadata = new ArchiveMetadata())
            {
                fileUtils.GetFileMetadata(sourceFile, metadata);
                startTime = metadata.GetStartTimeUTC();
                endTime = metadata.GetEndTimeUTC();
                encryptionType = metadata.GetEncryptionMode();
            }

            // Equal times are rejected too: start 5000 and end 5000 ms is an empty range and
            // throws.
            if (endTime <= startTime)
                throw new TranscodeException($"The recording '{Path.GetFileName(sourceFile)}' has no valid time range", PlatformError.ePlatformError_FileCorrupt);

            // GetFullPath first makes the folder absolute even for a bare file name;
            // /data/dev1/rec_01.bin gives /data/dev1/transcoded.
            var outputFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sourceFile))!, OutputFolderName);
            Directory.CreateDirectory(outputFolder);
            // The prefix names the output and is later the only way to find it: rec_01.bin gives
            // rec_01, matched as rec_01*.
            var prefix = Path.GetFileNameWithoutExtension(sourceFile);
            var sourceName = prefix;

            using var listener = new ExportListener(_logger, sourceFile);
            // A null or empty password selects the constructor without one.
            using var session = string.IsNullOrEmpty(password)
                ? new TranscodedStreamExportSession(sourceFile, encryptionType, 0, sourceName, "Channel 0")
                : new TranscodedStreamExportSession(sourceFile, encryptionType, 0, sourceName, "Channel 0", password);

            session.RegisterListener(listener);
            try
            {
                // The token only keeps StartExport from being scheduled if it is already
                // cancelled; a running StartExport is not interrupted by it.
                var started = await Task.Run(() => session.StartExport(startTime, endTime, outputFolder, prefix), cancellationToken);
                // A false return is accepted when the listener has already finished, so an early
                // error or cancel is surfaced by the await below instead.
                if (!started && !listener.Completion.IsCompleted)
                    throw new TranscodeException($"The export of '{Path.GetFileName(sourceFile)}' could not be started", PlatformError.ePlatformError_Unknown);

                // The registration is disposed after the wait, so a later cancel cannot reach a
                // session that has finished.
                using (cancellationToken.Register(() => session.CancelExport()))
                {
                    await listener.Completion;
                }
            }
            finally
            {
                // Runs on success, failure and cancellation alike.
                session.UnregisterListener(listener);
            }

            // Takes the first file whose name starts with the prefix.
            var output = Directory.GetFiles(outputFolder, prefix + "*").FirstOrDefault();
            if (output == null)
                throw new TranscodeException($"The export of '{Path.GetFileName(sourceFile)}' wrote no file", PlatformError.ePlatformError_NoFileOrDir);

            return new TranscodeResult
            {
                Path = output,
                StartTimeUtc = startTime.TimeStampToDateTime(),
                EndTimeUtc = endTime.TimeStampToDateTime()
            };
        }

        /// <summary>
        /// Turns the session's callbacks into one task: done, cancelled, or failed with the
        /// library's error.
        /// </summary>
        private class ExportListener : IStreamExportSessionListener
        {
            /// <summary>
            /// Continuations run asynchronously so the awaiting code does not run on the library's
            /// callback thread inside TrySetResult.
            /// </summary>
            private readonly TaskCompletionSource _completion = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            private readonly ILogger _logger;
            private readonly string _sourceFile;

            public ExportListener(ILogger logger, string sourceFile)
            {
                _logger = logger;
                _sourceFile = sourceFile;
            }

            public Task Completion => _completion.Task;

            public override void Progress(int percentage)
            {
                _logger.LogTrace(EventIds.FileTranscodeStarted, "Transcoding {fileName}: {percentage}%", Path.GetFileName(_sourceFile), percentage);
            }

            public override void ExportComplete()
            {
                // The Try forms let only the first reported outcome settle the task; later
                // callbacks do nothing.
                _completion.TrySetResult();
            }

            public override void ExportCancelled()
            {
                _completion.TrySetCanceled();
            }

            public override void ExportError(PlatformError error, ulong timestamp, string message)
            {
                _completion.TrySetException(new TranscodeException($"Transcoding '{Path.GetFileName(_sourceFile)}' failed ({error}): {message}", error));
            }
        }
    }
}
