namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Aspect ratio of a frame. Crosses to native code as a 32-bit int.
  /// </summary>
  public enum AspectRatio
  {
    /// <summary>
    /// The aspect ratio is not known.
    /// </summary>
    AspectRatio_Unknown,
    /// <summary>
    /// 4:3
    /// </summary>
    AspectRatio_4_3,
    /// <summary>
    /// 16:9
    /// </summary>
    AspectRatio_16_9,
  }
}
