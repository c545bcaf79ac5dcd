namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Stream types that can be requested via the StreamSession connection
  /// </summary>
  public enum StreamType
  {
    /// <summary>
    /// No stream type requested
    /// </summary>
    None,
    /// <summary>
    /// Video stream type requested
    /// </summary>
    Video,
    /// <summary>
    /// Audio stream type requested
    /// </summary>
    Audio,
    /// <summary>
    /// Analytics stream type requested
    /// </summary>
    Analytics,
    /// <summary>
    /// Events stream type requested
    /// </summary>
    Events,
    /// <summary>
    /// GPS stream type requested
    /// </summary>
    GPS,
    /// <summary>
    /// Bookmarks stream type requested
    /// </summary>
    Bookmarks,
  }
}
