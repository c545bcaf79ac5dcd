namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// How an archive file is encrypted. Crosses to native code as a 32-bit int.
  /// </summary>
  public enum ArchiveEncryptionType
  {
  }
}
