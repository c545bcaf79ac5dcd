namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Values of stream connection state
  /// </summary>
  public enum StreamState
  {
    /// <summary>
    /// The stream is initialised, but there is no connection in progress
    /// </summary>
    eStreamState_None = 0,
    /// <summary>
    /// A connection is being made with the stream
    /// </summary>
    eStreamState_Connecting = 1,
    /// <summary>
    /// The stream is connected
    /// </summary>
    eStreamState_Connected = 2,
    /// <summary>
    /// The connection to the stream destroyed
    /// </summary>
    eStreamState_Disconnecting = 3,
    /// <summary>
    /// The stream has been disconnected
    /// </summary>
    eStreamState_Disconnected = 4,
  }
}
