/*
 * Holds fixed English error messages as get-only static properties. Entries containing {0} are
 * templates for string.Format, as FileUtils does with ResKeyErrorNotJsonObject and a JSON value
 * kind.
 */
namespace SharedUtils.Resources;

public static class StringResources
{
    /// <summary>
    /// Entries without {0} are complete messages; passing one to string.Format with arguments
    /// returns it unchanged.
    /// </summary>
    public static string ResKeyErrorMissingNvrId { get; } = "Missing or invalid NVR ID";
    public static string ResKeyErrorMaxSequenceReached { get; } = "Max sequence reached";
    public static string ResKeyErrorMissingParameters { get; } = "The following body parameters are missing or invalid: {0}";
    public static string ResKeyErrorDuplicatedProperties { get; } = "The following properties are duplicated: {0}";
    public static string ResKeyErrorFileNotFound { get; } = "The file '{0}' cannot be found";
    public static string ResKeyErrorReadingMedia { get; } = "Could not read media successfully ({0})";
    public static string ResKeyErrorAddingMedia { get; } = "Could not add media successfully ({0})";
    public static string ResKeyErrorMediaNotFound { get; } = "There is no media with the given ID in the database";
    public static string ResKeyErrorDeviceNotFound { get; } = "The device '{0}' cannot be found";
    public static string ResKeyErrorDevicesNotFound { get; } = "No devices were found with the specified IDs";
    /// <summary>
    /// UpdateAppSettings formats this with the element's ValueKind, giving for example "... of type
    /// Array instead" for an array config.
    /// </summary>
    public static string ResKeyErrorNotJsonObject { get; } = "This endpoint expects the config to be a JSON Object, but the config is of type {0} instead";
    public static string ResKeyErrorNoFileReceived { get; } = "No file was received as part of the request";
    public static string ResKeyErrorWrongConfigFormat { get; } = "The configuration provided does not have the expected format";
    public static string ResKeyErrorCannotParseApkInfo { get; } = "Cannot parse info for the uploaded APK file";
    public static string ResKeyErrorApkNameMismatch { get; } = "APK does not have the expected package name";
    public static string ResKeyErrorCannotParseApkVersion { get; } = "Cannot parse version for the uploaded APK file";
    /// <summary>
    /// The caller fills the {0} slot. Each property is set once, so every read returns the same
    /// string instance.
    /// </summary>
    public static string ResKeyErrorApkBelowMinimum { get; } = "APK is below the minimum version allowed ({0})";
    public static string ResKeyErrorCannotForgetDockedDevice { get; } = "It is not allowed to forget a device which is still docked to the controller";
}
