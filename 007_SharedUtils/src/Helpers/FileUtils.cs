/*
 * Provides file helpers: SHA1 checksums as lowercase hex, deletion with retries, recursive
 * emptying of a folder, and replacement of the appsettings.json in a folder. UpdateAppSettings can
 * merge incoming JSON into the existing file through JsonUtils.Merge. It then moves the old file
 * to a .backup sibling through MoveToBackup before writing, so exactly one previous version is
 * kept.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Text.Json;
using System.Linq;
using SharedUtils.Extensions;
using SharedUtils.Resources;

namespace SharedUtils.Helpers;

/// <summary>
/// A static class with methods to manipulate files and paths
/// </summary>
public static class FileUtils
{
    /// <summary>
    /// Returns the checksum of the contents of a file
    /// </summary>
    /// <param name="path">File path</param>
    /// <returns>Checksum of the contents of the file</returns>
    /// <exception cref="FileNotFoundException">Not found file</exception>
    public static (string checksum, string type) GetChecksum(string path)
    {
        using var stream = File.OpenRead(path);
        return GetChecksum(stream);
    }

    public static (string checksum, string type) GetChecksum(Stream stream)
    {
        using var sha1 = new SHA1CryptoServiceProvider();
        // BitConverter gives uppercase bytes separated by dashes, for example "0A-FF"; removing
        // the dashes and lowercasing yields "0aff", which for SHA1 is a 40-character string.
        return (BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant(), "SHA1");
    }

    public static (string checksum, string type) GetChecksum(byte[] buffer)
    {
        using var sha1 = new SHA1CryptoServiceProvider();
        return (BitConverter.ToString(sha1.ComputeHash(buffer)).Replace("-", string.Empty).ToLowerInvariant(), "SHA1");
    }

    /// <summary>
    /// Tries to delete a file, several times with a delay between each attempt
    /// </summary>
    /// <remarks>A file might not be deleted properly when it was recently generated due to synchronization issues</remarks>
    public static async Task DeleteFileAsync(string path, int attempts = 3, TimeSpan? interval = null)
    {
        interval ??= TimeSpan.FromSeconds(1);
        var attempt = 1;
        // With attempts set to 3, the loop tries up to three times, waits interval after each
        // failure and rethrows the third failure; zero or negative attempts do nothing.
        while (attempt <= attempts)
        {
            try
            {
                File.Delete(path);
                break;
            }
            catch (FileNotFoundException)
            {
                // no need to delete a file that doesn't exist
                break;
            }
            catch (Exception)
            {
                if (attempt >= attempts)
                    throw;

                await Task.Delay(interval.Value);
            }
            attempt++;
        }
    }

    public static void UpdateAppSettings(string content, string folder, bool mergeWithExisting, Action<Exception, string> warningAction = null)
    {
        using var doc = JsonDocument.Parse(content);

        UpdateAppSettings(doc.RootElement, folder, mergeWithExisting, warningAction);
    }

    public static void UpdateAppSettings(JsonElement config, string folder, bool mergeWithExisting, Action<Exception, string> warningAction = null)
    {
        var originalConfigPath = Path.Combine(folder, "appsettings.json");

        // A JSON null config means no settings, so the current file is only moved to backup and
        // nothing new is written.
        if (config.ValueKind == JsonValueKind.Null)
        {
            // remove the file if the configuration is null
            MoveToBackup(originalConfigPath);
            return;
        }

        if (config.ValueKind != JsonValueKind.Object)
            throw new InvalidOperationException(string.Format(StringResources.ResKeyErrorNotJsonObject, config.ValueKind));

        Directory.CreateDirectory(folder);

        string mergedConfig = null;
        if (mergeWithExisting && File.Exists(originalConfigPath))
        {
            try
            {
                using var originalDoc = JsonDocument.Parse(File.ReadAllText(originalConfigPath), new JsonDocumentOptions
                {
                    AllowTrailingCommas = true,
                    CommentHandling = JsonCommentHandling.Skip,
                });
                // ignoreNull is false here, so a null in the new config overwrites the existing
                // value instead of keeping it.
                mergedConfig = JsonUtils.Merge(originalDoc.RootElement, config, false);
            }
            catch (Exception ex)
            {
                // Any failure while reading, parsing or merging the existing file is reported
                // here, and the new config is then written on its own.
                warningAction?.Invoke(ex,
                    "There was a problem merging the new configuration with the existing one. The existing configuration will be ignored");
            }
        }

        // The backup is made after the merge has read the original, because moving it first would
        // leave nothing to merge.
        MoveToBackup(originalConfigPath);

        File.WriteAllText(originalConfigPath, mergedConfig ?? config.ToString());
    }

    private static void MoveToBackup(string originalPath)
    {
        var backupPath = originalPath + ".backup";
        // Any older backup is deleted first because File.Move fails when the destination already
        // exists.
        if (File.Exists(backupPath))
        {
            File.Delete(backupPath);
        }
        if (File.Exists(originalPath))
        {
            File.Move(originalPath, backupPath);
        }
    }

    public static void DeleteFolderContentsSilently(string path, Action<FileInfo, Exception> exceptionAction = null)
    {
        var directory = new DirectoryInfo(path);
        if (!directory.Exists)
            return;

        // Only files are deleted; subfolders are recursed into but kept, so the directory tree
        // remains. Each failure goes to exceptionAction and does not stop the loop.
        foreach (var file in directory.GetFiles())
        {
            try
            {
                file.Delete();
            }
            catch (Exception ex)
            {
                exceptionAction?.Invoke(file, ex);
            }
        }

        foreach (var subdirectory in directory.GetDirectories())
        {
            DeleteFolderContentsSilently(subdirectory.FullName, exceptionAction);
        }
    }
}
