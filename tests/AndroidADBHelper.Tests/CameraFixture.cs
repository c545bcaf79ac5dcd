using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace AndroidADBHelper.Tests;

/// <summary>
/// A folder of cameras served by the camera stand-in on 127.0.0.1:5037, which ADBDevice's static
/// constructor starts through PlatformTools/adb as the program does.
/// </summary>
public sealed class CameraFixture : IDisposable
{
    private readonly string _work = Directory.CreateTempSubdirectory("bw600-").FullName;
    public string Cameras => Path.Combine(_work, "cameras");
    public BW600ADBDevice Device { get; }

    public CameraFixture()
    {
        Adb("kill-server");  // one left over from an aborted run would serve another folder
        Environment.SetEnvironmentVariable("BW600_CAMERAS", Cameras);
        Device = new BW600ADBDevice();
    }

    public void Dispose()
    {
        Adb("kill-server");
        Directory.Delete(_work, true);
    }

    private static void Adb(string command)
    {
        using Process adb = Process.Start(Path.Combine(AppContext.BaseDirectory, "PlatformTools", "adb"), command);
        adb.WaitForExit();
        Thread.Sleep(200);
    }

    /// <summary>Makes an APK of the encoder package with aapt (a stub framework gives the version attributes).</summary>
    public string MakeApk(int versionCode, string versionName)
    {
        string folder = Path.Combine(_work, "apk");
        Directory.CreateDirectory(Path.Combine(folder, "android", "res", "values"));
        File.WriteAllText(Path.Combine(folder, "android", "AndroidManifest.xml"), "<manifest package=\"android\"/>");
        File.WriteAllText(Path.Combine(folder, "android", "res", "values", "public.xml"), """
            <resources><attr name="versionCode" format="integer"/><attr name="versionName" format="string"/>
            <public type="attr" name="versionCode" id="0x0101021b"/><public type="attr" name="versionName" id="0x0101021c"/></resources>
            """);
        File.WriteAllText(Path.Combine(folder, "AndroidManifest.xml"), "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.beltevia.androidencoder\"/>");
        string apk = Path.Combine(folder, $"encoder{versionCode}.apk");
        Aapt(folder, "package -f -x -M android/AndroidManifest.xml -S android/res -F android.apk");
        Aapt(folder, $"package -f -M AndroidManifest.xml -I android.apk --version-code {versionCode} --version-name {versionName} -F {apk}");
        return apk;
    }

    private static void Aapt(string folder, string arguments)
    {
        using Process aapt = Process.Start(new ProcessStartInfo("aapt", arguments) { WorkingDirectory = folder });
        aapt.WaitForExit();
        Assert.Equal(0, aapt.ExitCode);
    }
}
