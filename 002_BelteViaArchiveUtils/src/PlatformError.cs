namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Error codes used for the PlatformError_Notification.
  /// These are based on the Linux error codes.
  /// </summary>
  public enum PlatformError
  {
    /// <summary>
    /// No error
    /// </summary>
    ePlatformError_None,
    /// <summary>
    /// Unknown error
    /// </summary>
    ePlatformError_Unknown,
    /// <summary>
    /// No space left on the device
    /// </summary>
    ePlatformError_NoSpace,
    /// <summary>
    /// No such file or directory
    /// </summary>
    ePlatformError_NoFileOrDir,
    /// <summary>
    /// Input / Output error
    /// </summary>
    ePlatformError_IOFail,
    /// <summary>
    /// Out of memory
    /// </summary>
    ePlatformError_OutOfMemory,
    /// <summary>
    /// Permission denied
    /// </summary>
    ePlatformError_PermissionDenied,
    /// <summary>
    /// No such device
    /// </summary>
    ePlatformError_NoSuchDevice,
    /// <summary>
    /// Not a directory
    /// </summary>
    ePlatformError_NoSuchDir,
    /// <summary>
    /// Illegal seek
    /// </summary>
    ePlatformError_IllegalSeek,
    /// <summary>
    /// Read-only file system
    /// </summary>
    ePlatformError_ReadOnlyFileSystem = 16,
    /// <summary>
    /// File name too long
    /// </summary>
    ePlatformError_NameTooLong,
    /// <summary>
    /// Data on export is corrupt
    /// </summary>
    ePlatformError_FileCorrupt,
    /// <summary>
    /// Failed to apply export password
    /// </summary>
    ePlatformError_PasswordFailed,
    /// <summary>
    /// Failed to apply export watermark
    /// </summary>
    ePlatformError_WatermarkFailed,
  }
}
