namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// States of a watermark validation session. Crosses to native code as a 32-bit int.
  /// </summary>
  public enum EWatermarkValidationSessionState
  {
    eWatermarkValidationSessionState_None = 0,
    eWatermarkValidationSessionState_Started = 1,
    eWatermarkValidationSessionState_Complete = 2,
    eWatermarkValidationSessionState_Cancelled = 3,
    eWatermarkValidationSessionState_Failed = 4,
  }
}
