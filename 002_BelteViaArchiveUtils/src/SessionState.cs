namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Values of session state
  /// </summary>
  public enum SessionState
  {
    /// <summary>
    /// A connection is being made to the session.
    /// </summary>
    eSessionState_Connecting = 1,
    /// <summary>
    /// The session is connected.
    /// </summary>
    eSessionState_Connected,
    /// <summary>
    /// The connection to the session destroyed.
    /// </summary>
    eSessionState_Disconnecting,
    /// <summary>
    /// The session has been disconnected.
    /// </summary>
    eSessionState_Disconnected,
    /// <summary>
    /// Reconnecting after v3 Agent has restarted. Media Session is unchanged.
    /// </summary>
    eSessionState_Reconnecting,
    /// <summary>
    /// We have left/run-out of the stream context whilst disconnected,
    ///         and need to be re-logged in and create a new context.
    /// </summary>
    eSessionState_Relogin,
  }
}
