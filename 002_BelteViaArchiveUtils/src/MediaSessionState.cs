namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// This enumeration contains the different session states.
  /// </summary>
  public enum MediaSessionState
  {
    /// <summary>
    /// The session has not been opened yet.
    /// </summary>
    None,
    /// <summary>
    /// The session is opening.
    /// </summary>
    Opening,
    /// <summary>
    /// The session is open.
    /// </summary>
    Open,
    /// <summary>
    /// The session is closing.
    /// </summary>
    Closing,
    /// <summary>
    /// The session has closed.
    /// </summary>
    Closed,
  }
}
