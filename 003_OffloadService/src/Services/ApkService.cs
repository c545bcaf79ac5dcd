/*
 * Extracts an APK's package name, version name and version code. It writes the bytes into a
 * temporary folder, runs aapt's badging dump on that file and pulls the three values out of its
 * standard output with regexes. A nonzero aapt exit code, or any value that can't be found, ends
 * in InvalidOperationException rather than a partly filled result.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AndroidADBHelper;
using OffloadService.Helpers;
using WebService.Contracts.Models;
using WebService.Contracts.Services;

namespace OffloadService.Services
{
    public class ApkService : IApkService
    {
        /// <summary>
        /// Each pattern matches a line starting with package: and lazily captures the single-quoted
        /// attribute value up to the first closing quote. The \W requires a non-word character
        /// right before the attribute name, so a longer attribute merely ending in name=' is not
        /// taken.
        /// </summary>
        private static readonly Regex _packageRegex = new(@"package:.*\Wname='(.*?)'");
        private static readonly Regex _versionNameRegex = new(@"package:.*\WversionName='(.*?)'");
        private static readonly Regex _versionCodeRegex = new(@"package:.*\WversionCode='(.*?)'");

        public async Task<ApkInfo> GetApkInfoAsync(byte[] apkData)
        {
            // The using declaration disposes the folder when the method returns or throws,
            // including on the aapt and parse failures below.
            using var folder = new TempFolder();

            var apkPath = Path.Combine(folder.Path, "apk.apk");

            await File.WriteAllBytesAsync(apkPath, apkData);

            // The path is quoted so that a temporary path containing spaces reaches aapt as a
            // single argument.
            var aaptResponse = await AaptHelper.CallAaptAsync($"dump badging \"{apkPath}\"");

            if (aaptResponse.ExitCode != 0)
                throw new InvalidOperationException($"aapt returned code {aaptResponse.ExitCode}; stderr was: {aaptResponse.StandardError}");

            var apkInfo = new ApkInfo();

            var packageMatch = _packageRegex.Match(aaptResponse.StandardOutput);

            if (!packageMatch.Success)
                throw new InvalidOperationException("Cannot determine package name from aapt output");

            apkInfo.PackageName = packageMatch.Groups[1].Value;

            var versionNameMatch = _versionNameRegex.Match(aaptResponse.StandardOutput);

            if (!versionNameMatch.Success)
                throw new InvalidOperationException("Cannot determine versionName from aapt output");

            apkInfo.Version = versionNameMatch.Groups[1].Value;

            var versionCodeMatch = _versionCodeRegex.Match(aaptResponse.StandardOutput);

            if (!versionCodeMatch.Success)
                throw new InvalidOperationException("Cannot determine versionCode from aapt output");

            apkInfo.VersionCode = versionCodeMatch.Groups[1].Value;

            return apkInfo;
        }
    }
}
