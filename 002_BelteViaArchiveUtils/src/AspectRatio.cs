namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// Aspect ratio of a frame. Crosses to native code as a 32-bit int.
  /// </summary>
  public enum AspectRatio
  {
  }
}
