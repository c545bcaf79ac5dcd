namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Streaming errors
  /// <para>When the stream connection enters an error state, these are the corresponding
  /// reasons</para>
  /// </summary>
  public enum StreamError
  {
    /// <summary>
    /// Values 0 to 3 match LocalViewerSessionError by name and number.
    /// </summary>
    eStreamError_None = 0,
    eStreamError_NotFound = 1,
    eStreamError_AuthenticationFailed = 2,
    eStreamError_InUse = 3,
  }
}
