/*
 * Copies and removes branding and licensing files between the program's own bin\Branding folder
 * and the install directory taken from the install-directory parameter. CopyBrandingFolder mirrors
 * a whole folder tree through CopyDirectory and the recursive CopyDirectoryContents, overwriting
 * files of the same name. CopyLicensingFile and RemoveLicensingFiles choose the x64 or x86 variant
 * by the operating system's bitness. File errors are logged rather than thrown, but the parameter
 * lookups in CopyBrandingFolder and RemoveLicensingFiles sit outside any try, so a failed lookup
 * reaches the caller.
 */
using System;
using System.IO;
using System.Linq;

using Dashboard.Helpers;
using Dashboard.Models;


namespace Dashboard.Helpers
{
    /// <summary>
    /// Target folders come from the RenvenorInstallDirectory parameter. First throws when that
    /// parameter is absent.
    /// </summary>
    class BrandingHelper
    {
        internal void CopyBrandingFolder(string sourceDir)
        {
            // Targets a fixed Branding subfolder under the install directory; the value is trimmed
            // so stray spaces do not reach the path.
            string targetDir = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim(), @"VictorClient\Branding");
            CopyDirectory(sourceDir, targetDir);
        }

        internal void CopyLicensingFile()
        {
            string brandingDir;
            string targetDir;

            try
            {
                // Unlike the other two methods, the parameter lookup sits inside the try, so a
                // missing parameter is only logged here.
                brandingDir = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
                // On a 64-bit OS both folders end in x64 and the file is InstallLicense64.exe;
                // otherwise they end in x86 and the file is InstallLicense32.exe.
                string sourceDir = Path.Combine(Global.RootFolder, string.Format(@"bin\Branding\{0}", Environment.Is64BitOperatingSystem ? "x64" : "x86"));
                targetDir = Path.Combine(brandingDir, string.Format(@"Crossfire\License\{0}", Environment.Is64BitOperatingSystem ? "x64" : "x86"));
                LogHelper.log("CopyLicensingFile: ", "copying from " + sourceDir);
                LogHelper.log("CopyLicensingFile: ", "copying to " + targetDir);

                // target filename
                string DestFile = targetDir + @"\InstallLicense" + (Environment.Is64BitOperatingSystem ? "64.exe" : "32.exe");
                // source filename
                string SourceFile = sourceDir + @"\InstallLicense" + (Environment.Is64BitOperatingSystem ? "64.exe" : "32.exe");

                if (!File.Exists(SourceFile))
                {
                    LogHelper.log("CopyLicensingFile: ", "License File is missing. Cannot complete the Branded licensing.");
                    return;
                }

                // An existing target is left untouched, so a newer source file is not copied over
                // it; File.Copy also fails if the target folder does not exist, which the catch
                // logs.
                if (!File.Exists(DestFile))
                {
                    LogHelper.log("CopyLicensingFile: ", "File needs copying");
                    File.Copy(SourceFile, DestFile);
                }
                else
                {
                    LogHelper.log("CopyLicensingFile: ", "File exists and does not need copying");
                }
            }
            catch (Exception e)
            {
                LogHelper.log("BPVM.CopyLicensingFile: ", "Error copying files " + e.Message);
            }
        }

        internal void RemoveLicensingFiles()
        {
            string brandingDir = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            try
            {
                // Both architecture copies under the program's own folder are deleted, but only
                // the one matching the current OS under the install directory.
                string FileName = Path.Combine(Global.RootFolder, @"bin\Branding\x64\InstallLicense64.exe");
                LogHelper.log("RemoveLicensingFiles: ", "Deleting " + FileName);
                // File.Delete does nothing for a missing file but throws for a missing folder, and
                // that throw skips the remaining deletions.
                File.Delete(FileName);

                FileName = Path.Combine(Global.RootFolder, @"bin\Branding\x86\InstallLicense32.exe");
                LogHelper.log("RemoveLicensingFiles: ", "Deleting " + FileName);
                File.Delete(FileName);

                if (Environment.Is64BitOperatingSystem)
                {
                    FileName = Path.Combine(brandingDir, @"Crossfire\License\\x64\InstallLicense64.exe");
                    LogHelper.log("RemoveLicensingFiles: ", "Deleting " + FileName);
                    File.Delete(FileName);
                }
                else
                {
                    FileName = Path.Combine(brandingDir, @"Crossfire\License\\x86\InstallLicense32.exe");
                    LogHelper.log("RemoveLicensingFiles: ", "Deleting " + FileName);
                    File.Delete(FileName);
                }
            }
            catch (Exception e)
            {
                LogHelper.log("RemoveLicensingFiles: ", "Error deleting files " + e.Message);
            }
        }

        private static void CopyDirectory(string sourceDirectory, string targetDirectory)
        {
            // A missing source folder is logged and skipped; copy errors are logged with the
            // exception text and not rethrown.
            if (Directory.Exists(sourceDirectory))
            {
                try
                {
                    LogHelper.log("Branding folder located", "Start copying");
                    var diSource = new DirectoryInfo(sourceDirectory);
                    var diTarget = new DirectoryInfo(targetDirectory);

                    CopyDirectoryContents(diSource, diTarget);
                }
                catch (Exception exc)
                {
                    LogHelper.log(exc.ToString(), exc.Source);
                }
            }
            else
            {
                LogHelper.log("Cannot find the folder", sourceDirectory);
            }
        }

        private static void CopyDirectoryContents(DirectoryInfo source, DirectoryInfo target)
        {
            // Creates the target first so CopyTo has a folder to write into; existing files with
            // the same name are overwritten.
            if (Directory.Exists(target.FullName) == false)
            {
                Directory.CreateDirectory(target.FullName);
            }

            foreach (FileInfo fi in source.GetFiles())
            {
                LogHelper.log("Copying ", fi.Name);

                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory returns the folder even if it already exists, so the
                // recursion merges into an existing tree; for example, source a\b\c.txt lands at
                // target\b\c.txt.
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyDirectoryContents(diSourceSubDir, nextTargetSubDir);
            }
        }
    }
}
