/*
 * Copies folders recursively, unpacks zip archives, extracts a bundled zip into the install
 * directory, and clears a file's read-only flag. ExtractCollationTool looks up the install
 * directory in ParamComponents.Parameters, builds the archive path from Global.DashboardFolder,
 * and hands both to ExtractZip. Errors inside each method's body are caught and written through
 * LogHelper.log rather than thrown. The two extraction methods report failure as a false return,
 * while CopyFolder and RemoveReadOnlyAttribute give the caller no signal.
 */
using Dashboard.Models;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Dashboard.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Copies folder recursively
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            // An error at this level, such as a locked file, stops copying the remaining files and
            // subfolders of this folder. Each nested call has its own catch, so a failure inside
            // one subfolder does not stop its sibling subfolders.
            try
            {
                if (!Directory.Exists(destFolder))
                    Directory.CreateDirectory(destFolder);
                string[] files = Directory.GetFiles(sourceFolder);
                foreach (string file in files)
                {
                    string name = Path.GetFileName(file);
                    string dest = Path.Combine(destFolder, name);
                    // Overwrite is true, so a destination file with the same name is replaced.
                    File.Copy(file, dest, true);
                }
                string[] folders = Directory.GetDirectories(sourceFolder);
                foreach (string folder in folders)
                {
                    string name = Path.GetFileName(folder);
                    string dest = Path.Combine(destFolder, name);
                    // Each subfolder is rebuilt under the destination with the same name, and its
                    // whole tree is copied by this same method.
                    CopyFolder(folder, dest);
                }
            }
            catch (Exception exp)
            {
                LogHelper.log("CopyFolder ", "CopyFolder Exception : " + exp.Message);
            }
        }
        /// <summary>
        /// Extract ZipFile to target folder, udf source is zip file
        /// </summary>
        public static bool ExtractZip(string zipFileName, string targetFolder)
        {
            bool success = true;
            try
            {
                if (!Directory.Exists(targetFolder))
                    Directory.CreateDirectory(targetFolder);

                // A missing archive is not an error: nothing is extracted and the method still
                // returns true.
                if (File.Exists(zipFileName))
                {
                    // This overload does not overwrite. If any entry already exists under the
                    // target folder, it throws, the error is logged and the result becomes false.
                    ZipFile.ExtractToDirectory(zipFileName, targetFolder);
                    LogHelper.log("ExtractZip ", zipFileName + " extracted to " + targetFolder);
                }
            }
            catch (Exception exp)
            {
                success = false;
                LogHelper.log("ExtractZip ", "ExtractZip Exception : " + exp.Message);
            }

            return success;
        }

        /// <summary>
        /// ExtractCollationTool
        /// </summary>
        public static bool ExtractCollationTool()
        {
            LogHelper.log("ExtractCollationTool ", "ExtractCollationTool: Beginning");
            bool success;
            try
            {
                // First throws when no parameter has this name. The catch below handles that, and
                // the method returns false.
                string renvenorInstallDirectory = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value;
                string zipFileName = Path.Combine(Global.DashboardFolder, "CollationTool.zip");
                LogHelper.log("ExtractCollationTool ", "ExtractCollationTool: Extracting dbmanager files to " + Path.Combine(renvenorInstallDirectory, "FixCollation"));
                // The result comes straight from ExtractZip, so a missing CollationTool.zip still
                // yields true.
                success = ExtractZip(zipFileName, Path.Combine(renvenorInstallDirectory, "FixCollation"));
                LogHelper.log("ExtractCollationTool ", "ExtractCollationTool: Ending");
            }
            catch (Exception exp)
            {
                LogHelper.log("ExtractCollationTool ", "ExtractCollationTool Exception : " + exp.Message);
                success = false;
            }
            return success;
        }

        public static void RemoveReadOnlyAttribute(String file)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(file);
                // The flag is changed only when it is set, so an already writable file is left
                // alone. Any error is logged and swallowed.
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }
            }
            catch (Exception e)
            {
                LogHelper.log("RemoveReadOnlyAttribute ", "Exception : " + e.Message);
            }
        }
    }
}
