using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using SharpAdbClient;
using SharpAdbClient.DeviceCommands;
using SharpAdbClient.Exceptions;
using Xunit;

namespace AndroidADBHelper.Tests;

public class BW600ADBDeviceTests : IClassFixture<CameraFixture>
{
    /// <summary>
    /// The encoder app's files folder on the camera; the recording database, the dated recording
    /// archive and the adb status files all lie under it.
    /// </summary>
    private const string Files = "/storage/sdcard/Android/data/com.beltevia.androidencoder/files";
    private readonly CameraFixture _fixture;
    private readonly BW600ADBDevice _bw600;

    public BW600ADBDeviceTests(CameraFixture fixture)
    {
        _fixture = fixture;
        _bw600 = fixture.Device;
    }

    /// <summary>Docks a camera with the encoder app installed and the given files (device path, content).</summary>
    private DeviceData Dock(string serial, params (string Path, string Content)[] files)
    {
        // The package folder under /data/app gives the camera the encoder app; the tests that
        // delete it see StartADBDockApp fail and InstallAPK start with no app installed.
        Directory.CreateDirectory(Local(serial, "/data/app/com.beltevia.androidencoder"));
        Directory.CreateDirectory(Local(serial, Files));
        foreach (var file in files)
        {
            // Parent folders are made first, so a file can sit at any depth, such as Files +
            // "/db/rec.db".
            Directory.CreateDirectory(Path.GetDirectoryName(Local(serial, file.Path)));
            File.WriteAllText(Local(serial, file.Path), file.Content);
        }
        // Null when the camera is not listed, as for XYZ0001, whose .props names another product
        // device; SingleOrDefault would throw if the serial were listed twice.
        return _bw600.GetAvailableDevices().SingleOrDefault(d => d.Serial == serial);
    }

    /// <summary>
    /// Concatenated, not combined: each device path starts with "/", and Path.Combine would then
    /// drop the camera folder. For BW600T0001 and "/.clock" this gives
    /// &lt;Cameras&gt;/BW600T0001/.clock.
    /// </summary>
    private string Local(string serial, string devicePath) => Path.Combine(_fixture.Cameras, serial) + devicePath;

    private sealed class Listener : IBW600ADBDeviceListener
    {
        /// <summary>
        /// A BlockingCollection lets WaitFor block until an event arrives, whichever thread raises
        /// it; "+" marks a docking and "-" an undocking.
        /// </summary>
        public readonly BlockingCollection<string> Events = new();
        public void OnBW600Connected(string serialNumber) => Events.Add("+" + serialNumber);
        public void OnBW600Disconnected(string serialNumber) => Events.Add("-" + serialNumber);

        /// <summary>
        /// Takes events until the expected one, waiting up to 5 seconds for each; other events are
        /// skipped, but a connection of XYZ0001 fails the test at once, as does 5 seconds with no
        /// event.
        /// </summary>
        public void WaitFor(string expected)
        {
            while (Events.TryTake(out string e, TimeSpan.FromSeconds(5)))
            {
                Assert.NotEqual("+XYZ0001", e);
                if (e == expected) return;
            }
            Assert.Fail("No event " + expected);
        }
    }

    [Fact]
    public void CamerasAreListedAndTheirDockingReportedToListeners()
    {
        Dock("BW600L0001");
        Dock("XYZ0001", ("/.props", "ro.product.device=generic"));  // not a BW600
        var listener = new Listener();
        _bw600.RegisterListener(listener);
        listener.WaitFor("+BW600L0001");

        Dock("D15L0002");
        listener.WaitFor("+D15L0002");
        // Deleting the camera's folder undocks it, which the listener must see as a disconnection.
        Directory.Delete(Path.Combine(_fixture.Cameras, "BW600L0001"), true);
        listener.WaitFor("-BW600L0001");

        var listed = _bw600.GetAvailableDevices();
        // D15L0002 shows that a serial without the BW600 prefix is still listed, under the name
        // BW600.
        Assert.Contains(listed, d => d.Serial == "D15L0002" && d.Name == "BW600");
        Assert.DoesNotContain(listed, d => d.Serial == "XYZ0001" || d.Serial == "BW600L0001");
        _bw600.UnRegisterListener(listener);
    }

    [Fact]
    public void RecordingDatabaseAndRecordingsArePulledPushedAndDeleted()
    {
        var camera = Dock("BW600F0001", (Files + "/db/rec.db", "old db"));
        string local = Directory.CreateTempSubdirectory().FullName;
        const string recording = "BW600_2024_05_17_a_b_c_d_e.csx";

        // The database is pulled into the local folder under its own file name, rec.db, and pushed
        // back from there.
        Assert.True(_bw600.PullRecordingDatabase(camera, local, false));
        Assert.Equal("old db", File.ReadAllText(Path.Combine(local, "rec.db")));
        File.WriteAllText(Path.Combine(local, "rec.db"), "new db");
        Assert.True(_bw600.PushRecordingDatabase(camera, Path.Combine(local, "rec.db")));
        Assert.Equal("new db", File.ReadAllText(Local("BW600F0001", Files + "/db/rec.db")));

        File.WriteAllText(Path.Combine(local, recording), "video");
        // The recording is pushed into its dated archive folder; PullRecordingFile then finds it
        // by name alone and keeps the 2024/05/17 folders below the target.
        Assert.True(_bw600.PushFile(camera, Path.Combine(local, recording), Files + "/archive/2024/05/17/" + recording));
        Assert.True(_bw600.PullRecordingFile(camera, recording, Path.Combine(local, "pulled")));
        Assert.Equal("video", File.ReadAllText(Path.Combine(local, "pulled", "2024", "05", "17", recording)));
        Assert.True(_bw600.DeleteRecordingFile(camera, recording));
        Assert.False(File.Exists(Local("BW600F0001", Files + "/archive/2024/05/17/" + recording)));
        // A second delete returns false, because the file is already gone.
        Assert.False(_bw600.DeleteRecordingFile(camera, recording));
        Directory.Delete(local, true);
    }

    [Fact]
    public void ClockAndTimeZoneAreSynchronised()
    {
        // The .clock file starts at 86400 and, after the sync, must read between -2 and 2.
        var camera = Dock("BW600T0001", ("/.clock", "86400"));

        _bw600.SyncSystemClock(camera);
        Assert.InRange(long.Parse(File.ReadAllText(Local("BW600T0001", "/.clock"))), -2, 2);

        // SetTimezone takes a Windows zone id; GetTimezone gives the IANA name with false and the
        // Windows id with true, so W. Europe Standard Time reads back as Europe/Berlin.
        Assert.True(_bw600.SetTimezone(camera, "W. Europe Standard Time"));
        Assert.Equal("Europe/Berlin", _bw600.GetTimezone(camera, false));
        Assert.Equal("W. Europe Standard Time", _bw600.GetTimezone(camera, true));
        // An unknown zone is refused and leaves the zone set before in place.
        Assert.False(_bw600.SetTimezone(camera, "Mars/Olympus_Mons"));
        Assert.Equal("Europe/Berlin", _bw600.GetTimezone(camera, false));
    }

    /// <summary>
    /// The .props file decides booting: empty props mean booted, while an empty sys.boot_completed
    /// or a running boot animation means still booting.
    /// </summary>
    [Theory]
    [InlineData("B1", "", false)]
    [InlineData("B2", "sys.boot_completed=", true)]
    [InlineData("B3", "init.svc.bootanim=running", true)]
    public void BatteryStatusAndBootCheck(string serial, string props, bool booting)
    {
        // Every case also docks a battery file of 42, which must come back as the level in the
        // status text along with AC power.
        var camera = Dock("BW600" + serial, ("/.props", props), ("/.battery", "42"));

        Assert.Equal(booting, _bw600.IsBooting(camera));
        string battery = _bw600.GetBatteryStatus(camera);
        Assert.Contains("level: 42", battery);
        Assert.Contains("AC powered: true", battery);
    }

    [Fact]
    public void EncoderAndDockActivitiesStartAndStop()
    {
        var camera = Dock("BW600A0001");

        _bw600.StartEncoderApp(camera);
        Assert.True(_bw600.IsMainActivityRunning(camera));
        _bw600.StopEncoderApp(camera);
        Assert.False(_bw600.IsMainActivityRunning(camera));

        Assert.True(_bw600.StartADBDockApp(camera));
        Assert.True(_bw600.IsADBDockActivityRunning(camera));
        Assert.False(_bw600.IsUSBDockActivityRunning(camera));
        Assert.True(_bw600.StartUSBDockApp(camera));
        Assert.True(_bw600.IsUSBDockActivityRunning(camera));

        // Removing the package folder uninstalls the app, so the ADB dock activity can no longer
        // be started.
        Directory.Delete(Local("BW600A0001", "/data/app/com.beltevia.androidencoder"));
        Assert.False(_bw600.StartADBDockApp(camera));
    }

    [Fact]
    public void StatusFilesAreReadAndWritten()
    {
        var camera = Dock("BW600S0001", (Files + "/adb/encname", "Unit 7\n"), (Files + "/adb/recordingpw", "secret"),
            (Files + "/adb/servicerunning", ""), (Files + "/adb/last_wearer.json", "{\"name\":\"O'Brien\"}"));
        var bare = Dock("BW600S0002");

        Assert.Equal("Unit 7", _bw600.GetEncoderName(camera));
        Assert.Equal("secret", _bw600.GetRecordingsPassword(camera));
        Assert.True(_bw600.IsADBDockServiceRunning(camera));
        Assert.Equal("{\"name\":\"O'Brien\"}", _bw600.GetLastWearerConfig(camera));
        Assert.Equal("", _bw600.GetEncoderName(bare));
        Assert.Null(_bw600.GetRecordingsPassword(bare));
        Assert.False(_bw600.IsADBDockServiceRunning(bare));
        Assert.Equal("", _bw600.GetLastWearerConfig(bare));

        _bw600.SetOffloadProgress(bare, 150);
        Assert.Equal("100", File.ReadAllText(Local("BW600S0002", Files + "/adb/progress")).Trim());
    }

    [Fact]
    public void InstallAPKInstallsAndDowngradesOnlyWhenAllowed()
    {
        var camera = Dock("BW600P0001");
        // Removed so that the first install finds no encoder app on the camera.
        Directory.Delete(Local("BW600P0001", "/data/app/com.beltevia.androidencoder"));

        _bw600.InstallAPK(camera, _fixture.MakeApk(7, "2.1.0"), true, false);
        Assert.Equal("2.1.0", _bw600.GetInstalledAPKVersion(camera));
        string older = _fixture.MakeApk(5, "1.9.0");
        // Version code 5 is below the installed 7, so without the downgrade flag (the fourth
        // argument) the install throws with the package manager's reason.
        var refused = Assert.Throws<PackageInstallationException>(() => _bw600.InstallAPK(camera, older, true, false));
        Assert.Contains("INSTALL_FAILED_VERSION_DOWNGRADE", refused.Message);
        _bw600.InstallAPK(camera, older, true, true);
        Assert.Equal("1.9.0", _bw600.GetInstalledAPKVersion(camera));
        // The APK staged in /data/local/tmp must be removed after each install, whether or not it
        // was refused.
        Assert.Empty(Directory.GetFiles(Local("BW600P0001", "/data/local/tmp")));
    }

    [Fact]
    public void AnUndockedCameraGivesAdbException()
    {
        var camera = Dock("BW600X0001");
        string apk = _fixture.MakeApk(7, "2.1.0");
        // The camera's DeviceData was taken while it was docked; after the folder is deleted,
        // calls go to a serial the server no longer knows.
        Directory.Delete(Path.Combine(_fixture.Cameras, "BW600X0001"), true);

        Assert.Contains("' not found", Assert.Throws<AdbException>(() => _bw600.GetBatteryStatus(camera)).Message);
        // InstallAPK reaches the package manager by reflection, so the AdbException comes wrapped
        var wrapped = Assert.Throws<TargetInvocationException>(() => _bw600.InstallAPK(camera, apk, true, true));
        Assert.Contains("' not found", Assert.IsType<AdbException>(wrapped.InnerException).Message);
    }
}
