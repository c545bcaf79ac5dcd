namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Define performance types
  /// </summary>
  public enum PerformanceType
  {
    /// <summary>
    /// No performance type set
    /// </summary>
    None,
    /// <summary>
    /// The video source performance
    /// </summary>
    Video_Source,
    /// <summary>
    /// The video render performance
    /// </summary>
    Video_Render,
    /// <summary>
    /// The audio source performance
    /// </summary>
    Audio_Source,
    /// <summary>
    /// The audio render performance
    /// </summary>
    Audio_Render,
  }
}
