namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Values of Stream export state
  /// </summary>
  public enum StreamExportState
  {
    /// <summary>
    /// Export has not  been started yet
    /// </summary>
    eStreamExportState_None = 0,
    /// <summary>
    /// Export has started
    /// </summary>
    eStreamExportState_Started = 1,
    /// <summary>
    /// Export is complete
    /// </summary>
    eStreamExportState_Complete = 2,
    /// <summary>
    /// Export was cancelled
    /// </summary>
    eStreamExportState_Cancelled = 3,
    /// <summary>
    /// An error occurred during export
    /// </summary>
    eStreamExportState_Failed = 4,
    /// <summary>
    /// An error occurred preventing export
    /// </summary>
    eStreamExportState_Error = 5,
  }
}
