/*
 * Locates a .NET 4.8 language pack installer for the current culture under the Prerequisites
 * folder, or returns null if none exists.
 */
using Dashboard.Helpers;
using System.IO;

namespace Dashboard.Models
{
    public class DotNetLanguagePack
    {
        public static string GetDotNet3511LanguagePackFilename()
        {
            string file = string.Empty;

            // Tries the two-letter prefix first, then the full name: for de-DE it tries
            // dotNet.8LP_de.exe, then dotNet.8LP_de-DE.exe.
            file = Path.Combine(Global.RootFolder, @"Prerequisites\Microsoft .NET Framework 4.8 Full\dotNet.8LP_" + System.Globalization.CultureInfo.CurrentCulture.Name.Substring(0, 2) + ".exe");
            if (!File.Exists(file))
            {
                file = Path.Combine(Global.RootFolder, @"Prerequisites\Microsoft .NET Framework 4.8 Full\dotNet.8LP_" + System.Globalization.CultureInfo.CurrentCulture.Name + ".exe");
                if (!File.Exists(file))
                    file = null;
            }
            return file;
        }
    }
}
