namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// How an archive file is encrypted. Crosses to native code as a 32-bit int.
  /// </summary>
  public enum ArchiveEncryptionType
  {
    /// <summary>
    /// The archive is not encrypted.
    /// </summary>
    eArchiveEncryption_None = 0,
    /// <summary>
    /// The archive is encrypted with a password.
    /// </summary>
    eArchiveEncryption_Password = 1,
  }
}
