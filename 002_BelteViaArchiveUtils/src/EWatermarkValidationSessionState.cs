namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// States of a watermark validation session. Crosses to native code as a 32-bit int.
  /// </summary>
  public enum EWatermarkValidationSessionState
  {
  }
}
