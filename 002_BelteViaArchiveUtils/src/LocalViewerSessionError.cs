/*
 * Lists numeric error codes for a local viewer session, with separate codes for each login-failure
 * cause and for general request, validation and connection failures.
 */
namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// LocalViewerSession errors
  /// </summary>
  public enum LocalViewerSessionError
  {
    eSessionError_None = 0,
    eSessionError_NotFound = 1,
    eSessionError_AuthenticationFailed = 2,
    eSessionError_InUse = 3,
    eSessionError_LoginRequestFailed = 4,
    eSessionError_LoginFailedNoSessionToken = 5,
    eSessionError_LoginFailedInvalidResponse = 6,
    eSessionError_SSEConnectionFailed = 7,
    eSessionError_LoginFailedUnexpectedError = 8,
    eSessionError_LoginFailedServiceError = 9,
    eSessionError_LoginFailedPasswordError = 10,
    /// <summary>
    /// Values 11 to 239 are not assigned, so the request and validation failures form a separate
    /// block from 240.
    /// </summary>
    eSessionError_RequestFailed = 240,
    eSessionError_ValidateSessionFailed = 241,
    eSessionError_LoginFailedUnknownError = 255,
  }
}
