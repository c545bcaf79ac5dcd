using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// The tests need mono, Xvfb and xdotool.
[assembly: System.Runtime.Versioning.SupportedOSPlatform("linux")]

namespace autorun.Tests;

/// <summary>
/// Runs the built autorun.exe under mono and xvfb-run from a media folder of its own. The programs it
/// starts are shell-script stand-ins that record how they were started; its message boxes are answered
/// with xdotool (y, n, Return).
/// </summary>
public sealed class AutorunTests : IDisposable
{
    private const string Prerequisites = "Prerequisites/Microsoft .NET Framework 4.8 Full/";
    private static readonly string Exe = typeof(AutorunTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "autorun").Value!;
    private readonly string media = Directory.CreateTempSubdirectory("autorun").FullName;
    private readonly Dictionary<string, string> env = new();
    private Process? run;

    public AutorunTests()
    {
        foreach (string file in new[] { "autorun.exe", "autorun.exe.config", "System.Management.dll" })
        {
            File.Copy(Path.Combine(Path.GetDirectoryName(Exe)!, file), Path.Combine(media, file));
        }
        Directory.CreateDirectory(Path.Combine(media, "tmp"));
        // A harmless shutdown first on PATH: the reboot branch must never reach the real one.
        StandIn("fakebin/shutdown");
        StandIn("bin/Dashboard.exe");
        SeedFramework(Ndp(528049));
        env["LANG"] = "en_US.UTF-8";
        env["MONO_IOMAP"] = "all";
        env["MONO_REGISTRY_PATH"] = Path.Combine(media, "reg");
        env["TEMP"] = Path.Combine(media, "tmp");
        env["WMI_OS_VERSION"] = "10.0.19045";
        env["PATH"] = Path.Combine(media, "fakebin") + ":" + Environment.GetEnvironmentVariable("PATH");
    }

    [Theory]
    [InlineData("/automation_64", "bin/Dashboard.exe /AUTOMATION_64")]
    [InlineData("/other", "bin/Dashboard.exe")]
    public void StartsTheDashboardForwardingOnlyAutomation64(string arg, string started)
    {
        Assert.Equal(0, Run(arg));
        AssertStarted(started);
    }

    [Theory]
    [InlineData(true, "bin/Setup.exe")]
    [InlineData(false, "bin/Dashboard.exe")]
    public void SetupWithBothClientPackagesStartsInstead(bool both, string started)
    {
        StandIn("bin/Setup.exe");
        File.WriteAllText(Path.Combine(media, "bin/CC9000Client.msi"), "");
        if (both)
        {
            File.WriteAllText(Path.Combine(media, "bin/victorClientSetup.exe"), "");
        }
        Assert.Equal(0, Run());
        AssertStarted(started);
    }

    [Theory]
    [InlineData("6.1.7600", true)]
    [InlineData("6.1.7601", false)]
    public void OsBelow7601IsRefused(string version, bool refused)
    {
        env["WMI_OS_VERSION"] = version;
        Assert.Equal(0, refused ? Run("", ("^Operating System Not Supported$", "Return")) : Run());
        AssertStarted(refused ? [] : ["bin/Dashboard.exe"]);
    }

    [Fact]
    public void DeclinedFrameworkPromptStartsNothing()
    {
        SeedFramework(Ndp(461808));
        Assert.Equal(0, Run("", ("^Not Found$", "n")));
        AssertStarted();
    }

    // A shell stand-in cannot exit with 1641 or 3010 (exit statuses are 8 bits here), so the reboot
    // branch is out of reach. Mono reads its file registry once per process: the recheck after the
    // install still finds no 4.8, so the dashboard starts on the next run, not this one.
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1603, 1)]
    public void AcceptedFrameworkPromptRunsTheInstallerAndLanguagePack(int installerExit, int exit)
    {
        SeedFramework(Ndp(461808));
        env["LANG"] = "de_DE.UTF-8";
        StandIn(Prerequisites + "dotNet4.8.exe", $"exit {installerExit}");
        // Found as "de" after "de-DE".
        StandIn(Prerequisites + "dotNet4.8LP_de.exe");
        Assert.Equal(exit, installerExit == 0 ? Run("", ("^Not Found$", "y")) : Run("", ("^Not Found$", "y"), ("^Failed$", "Return")));
        AssertStarted(installerExit == 0
            ? [Prerequisites + "dotNet4.8.exe /norestart", Prerequisites + "dotNet4.8LP_de.exe /norestart"]
            : [Prerequisites + "dotNet4.8.exe /norestart"]);
    }

    [Fact]
    public void MissingDashboardShowsItsMessage()
    {
        File.Delete(Path.Combine(media, "bin/Dashboard.exe"));
        Assert.Equal(1, Run("", ("^" + Regex.Escape(Path.Combine(media, "bin/Dashboard.exe")) + "$", "Return")));
    }

    [Theory]
    [InlineData("n", 99)]
    [InlineData("y", 98, "bin/Dashboard.exe")]
    public void ErrorWritesTheLogAndOffersTheEnglishDashboard(string answer, int exit, params string[] started)
    {
        // The invariant culture has no two-letter name: reading the OS culture throws.
        env["LANG"] = "C";
        // The prompt has no caption: its Yes button is found instead.
        Assert.Equal(exit, Run("", ("^Yes$", answer)));
        Assert.Contains("AutoRun detected an error", File.ReadAllText(Path.Combine(media, "tmp/UnifiedAutoRun.Log")));
        AssertStarted(started);
    }

    private static string Ndp(int release) =>
        $"<values>\n<value name=\"Version\" type=\"string\">4.8.04084</value>\n<value name=\"Install\" type=\"int\">1</value>\n<value name=\"Release\" type=\"int\">{release}</value>\n</values>\n";

    /// <summary>Writes the NDP\v4\Full key in mono's file registry (MONO_REGISTRY_PATH).</summary>
    private void SeedFramework(string values)
    {
        string key = Path.Combine(media, "reg/LocalMachine/software/microsoft/net framework setup/ndp/v4/full");
        Directory.CreateDirectory(key);
        File.WriteAllText(Path.Combine(key, "values.xml"), values);
    }

    private void StandIn(string relative, string then = "")
    {
        string path = Path.Combine(media, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, $"#!/bin/sh\necho \"{relative} $*\" >> '{media}/started.txt'\n{then}\n");
        File.SetUnixFileMode(path, (UnixFileMode)0b111_101_101);
    }

    private void AssertStarted(params string[] expected)
    {
        string file = Path.Combine(media, "started.txt");
        string[] started = [];
        for (int i = 0; i < 20 && started.Length < expected.Length; i++, Thread.Sleep(100))
        {
            started = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).ToArray() : [];
        }
        Assert.Equal(expected, started);
    }

    /// <summary>Starts autorun.exe with args, answers each dialog (window name regex, xdotool key) in turn, returns its exit code.</summary>
    private int Run(string args = "", params (string window, string key)[] answers)
    {
        ProcessStartInfo start = new("xvfb-run") { WorkingDirectory = media, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string a in new[] { "-a", "sh", "-c", "echo \"$DISPLAY $XAUTHORITY\" > display; exec mono autorun.exe \"$@\"", "sh" })
        {
            start.ArgumentList.Add(a);
        }
        if (args != "")
        {
            start.ArgumentList.Add(args);
        }
        foreach (var (name, value) in env)
        {
            start.Environment[name] = value;
        }
        run = Process.Start(start)!;
        run.OutputDataReceived += (_, _) => { };
        run.ErrorDataReceived += (_, _) => { };
        run.BeginOutputReadLine();
        run.BeginErrorReadLine();
        foreach (var (window, key) in answers)
        {
            string id = "";
            for (int i = 0; i < 240 && id == "" && !run.HasExited; i++, Thread.Sleep(250))
            {
                id = Xdotool("search", "--onlyvisible", "--name", window).Split('\n')[0];
            }
            Assert.True(id != "", "no dialog " + window);
            // A dialog that has just been mapped may miss the key: it is sent again while the dialog stays.
            for (int i = 0; i < 20 && Xdotool("search", "--onlyvisible", "--name", window).Split('\n')[0] == id; i++, Thread.Sleep(500))
            {
                Xdotool("key", "--window", id, key);
            }
        }
        Assert.True(run.WaitForExit(60000), "autorun did not end");
        return run.ExitCode;
    }

    private string Xdotool(params string[] args)
    {
        string[] display = File.Exists(Path.Combine(media, "display")) ? File.ReadAllText(Path.Combine(media, "display")).Split() : [];
        if (display.Length < 2)
        {
            return "";
        }
        ProcessStartInfo start = new("xdotool", args) { RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["DISPLAY"] = display[0];
        start.Environment["XAUTHORITY"] = display[1];
        using Process xdotool = Process.Start(start)!;
        string output = xdotool.StandardOutput.ReadToEnd();
        xdotool.WaitForExit();
        return output.Trim();
    }

    public void Dispose()
    {
        if (run != null && !run.HasExited)
        {
            run.Kill(true);
        }
        Directory.Delete(media, true);
    }
}
