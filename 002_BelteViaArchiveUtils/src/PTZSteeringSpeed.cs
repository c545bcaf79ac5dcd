namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// This enumeration contains the different speed values which are accepted when storing a preset on a camera
  /// </summary>
  public enum PTZSteeringSpeed
  {
    /// <summary>
    /// Slow Speed
    /// </summary>
    PTZ_speed_slow,
    /// <summary>
    /// Normal Speed
    /// </summary>
    PTZ_speed_normal,
    /// <summary>
    /// Fast Speed
    /// </summary>
    PTZ_speed_fast,
  }
}
