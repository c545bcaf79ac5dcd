namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// RGB Formats used for pixel operations.
  /// </summary>
  public enum RGBFormat
  {
    /// <summary>
    /// Format in A, R, G, B order
    /// </summary>
    RGB_Format_ARGB,
    /// <summary>
    /// Format in B, G, R, A order
    /// </summary>
    RGB_Format_BGRA,
    /// <summary>
    /// Format in A, B, G, R order
    /// </summary>
    RGB_Format_ABGR,
    /// <summary>
    /// Format in R, G, B, A order
    /// </summary>
    RGB_Format_RGBA,
    /// <summary>
    /// Format in B, G, R order
    /// </summary>
    RGB_Format_BGR24,
    /// <summary>
    /// Format in R, G, B order
    /// </summary>
    RGB_Format_RGB24,
    /// <summary>
    /// Format in R, G, B order
    /// </summary>
    RGB_Format_RGB565,
    /// <summary>
    /// Format in A, R, G, B order
    /// </summary>
    RGB_Format_ARGB1555,
    /// <summary>
    /// Format in A, R, G, B order
    /// </summary>
    RGB_Format_ARGB4444,
  }
}
