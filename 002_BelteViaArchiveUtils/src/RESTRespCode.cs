namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// This enumeration contains the different response codes that can be returned by
  /// a request.
  /// </summary>
  public enum RESTRespCode
  {
    /// <summary>
    /// The response code is not set (invalid).
    /// </summary>
    e_RESTRespCode_NotSet = 0,
    /// <summary>
    /// OK.
    /// </summary>
    e_RESTRespCode_Ok = 200,
    /// <summary>
    /// Bad request.
    /// </summary>
    e_RESTRespCode_BadRequest = 400,
    /// <summary>
    /// Recognised unknown request.
    /// </summary>
    e_RESTRespCode_UnknownRequest = 460,
    /// <summary>
    /// The password supplied in the request was incorrect.
    /// </summary>
    e_RESTRespCode_PasswordIncorrect = 461,
    /// <summary>
    /// The request could not be fulfilled because no password has been set.
    /// </summary>
    e_RESTRespCode_NoPassword = 462,
    /// <summary>
    /// The request could not be authorised because no authentication token was provided, or an invalid authentication token was provided, or the token has expired.
    /// </summary>
    e_RESTRespCode_Unauthorized = 463,
    /// <summary>
    /// Cannot log in because a previous session already exists on another computer.
    /// </summary>
    e_RESTRespCode_SessionAlreadyInuse = 464,
    /// <summary>
    /// Login Request has an empty body.
    /// </summary>
    e_RESTRespCode_EmptyRequest = 465,
    /// <summary>
    /// The Password or confirmation password don't match.
    /// </summary>
    e_RESTRespCode_PasswordMismatch = 466,
    /// <summary>
    /// The Password is the same as the current password.
    /// </summary>
    e_RESTRespCode_PasswordMatch = 467,
    /// <summary>
    /// The Password or confirmation password are empty.
    /// </summary>
    e_RESTRespCode_EmptyField = 468,
    /// <summary>
    /// There has been a comms error between external and internal services.
    /// </summary>
    e_RESTRespCode_InternalCommsError = 469,
    /// <summary>
    /// The server encountered an internal error.
    /// </summary>
    e_RESTRespCode_InternalServerError = 500,
    /// <summary>
    /// The server, while acting as a gateway or proxy, did not receive a timely response from the upstream server.
    /// </summary>
    e_RESTRespCode_GatewayTimeout = 504,
    /// <summary>
    /// The request returned an unknown response code.
    /// </summary>
    e_RESTRespCode_Unknown = 10000,
  }
}
