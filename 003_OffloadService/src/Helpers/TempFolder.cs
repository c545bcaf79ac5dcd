/*
 * Gives its owner a scratch folder under the temp path's OffloadService folder, named by a new
 * GUID in 32-digit N form, which Dispose deletes with everything inside it.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace OffloadService.Helpers
{
    /// <summary>
    /// A new, empty folder under the system's temporary folder, deleted with its contents on
    /// dispose.
    /// </summary>
    public class TempFolder : IDisposable
    {
        private readonly ILogger? _logger;
        private bool _disposedValue;

        public TempFolder(ILogger? logger = null)
        {
            _logger = logger;
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "OffloadService", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public void Dispose()
        {
            if (_disposedValue)
                return;
            // Set before the delete is tried, so a second Dispose returns at once even if the
            // first could not remove the folder.
            _disposedValue = true;

            // Only IO and access errors are logged and swallowed; any other exception leaves
            // Dispose.
            try
            {
                if (Directory.Exists(Path))
                    Directory.Delete(Path, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                _logger?.LogWarning(EventIds.FileDeleteError, ex, "Temporary folder {path} could not be deleted", Path);
            }
        }
    }
}
