using System;
using System.IO;

namespace Dashboard.Helpers
{
    public static class WritableHelper
    {
        /// <summary>
        /// True when a file can be made in the folder, or, for a folder that does not exist yet,
        /// in the nearest folder above it that does.
        /// </summary>
        public static bool IsWritableDir(string path)
        {
            try
            {
                var dir = new DirectoryInfo(path);
                while (dir != null && !dir.Exists)
                    dir = dir.Parent;
                if (dir == null)
                    return false;
                var probe = Path.Combine(dir.FullName, Path.GetRandomFileName());
                using (File.Create(probe, 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.log("WritableHelper.IsWritableDir", path + ": " + ex.Message);
                return false;
            }
        }
    }
}
