namespace BelteVia.ArchiveUtils
{
  /// <summary>
  /// This enumeration contains the different PTZ commands which can be issued to a PTZ camera.
  /// </summary>
  public enum PTZCommandType
  {
    /// <summary>
    /// Toggle camera focus to Near.
    /// </summary>
    Focus_Near,
    /// <summary>
    /// Toggle camera focus to Far.
    /// </summary>
    Focus_Far,
    /// <summary>
    /// Toggle camera iris to Open.
    /// </summary>
    Iris_Open,
    /// <summary>
    /// Toggle camera iris to Close.
    /// </summary>
    Iris_Close,
    /// <summary>
    /// Toggle camera backlight to be enabled.
    /// </summary>
    Backlight,
    /// <summary>
    /// Toggle on camera Auto Focus.
    /// </summary>
    /// <remarks>
    /// Focus control must not be locked.
    /// </remarks>
    Auto_Focus,
    /// <summary>
    /// Toggle on camera Auto Iris.
    /// </summary>
    /// <remarks>
    /// Iris control must not be locked.
    /// </remarks>
    Auto_Iris,
    /// <summary>
    /// Send a custom command to the camera.
    /// </summary>
    Custom,
    /// <summary>
    /// Send a type of auxiliary command.
    /// </summary>
    Aux,
    /// <summary>
    /// Store the camera's current settings as a preset. Ensure that the sent CommandParam is less than 255.
    /// </summary>
    Set_Preset,
    /// <summary>
    /// Set the camera to a particular preset position ensure the sent CommandParam is less than 255.
    /// </summary>
    Goto_Preset,
  }
}
