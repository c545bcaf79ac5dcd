/*
 * Builds small Windows Installer packages with msitools' msibuild, runs the tool on them under
 * mono, and reads the edited tables back with msiinfo. xUnit constructs the class once per test,
 * so each test gets its own temporary folder, deleted again in Dispose. That folder is the working
 * directory of every child process, the tool's TMPDIR (where its log is read from) and the root of
 * the mono registry. Tests call Package to write package.msi, then Tool to edit it and return the
 * log, then Rows to export a table.
 */
using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace MSITool.Tests;

/// <summary>
/// Runs the built MSITool.exe under mono (MONO_IOMAP=all) on packages made with msitools' msibuild, in a
/// temporary folder that is also its TMPDIR (log) and its mono registry, and reads them back with msiinfo.
/// </summary>
public sealed class MSIToolTests : IDisposable
{
    /// <summary>
    /// The tool's path comes from the assembly metadata entry keyed "MSITool". Single throws when
    /// there is no such entry or more than one, so the class fails to initialise rather than
    /// running some other executable.
    /// </summary>
    private static readonly string Exe = typeof(MSIToolTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
        .Single(a => a.Key == "MSITool").Value!;

    /// <summary>
    /// Created per instance, and xUnit creates one instance per test, so no two tests share a
    /// package, a log or registry keys.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("msitool-").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// Each switch has rows to act on and rows it must leave alone. KeepMe is a CustomAction that
    /// no switch should remove. Only one of the two launch conditions is meant to be rewritten.
    /// Both ISSQLScriptFile rows start with Scheduling 0.
    /// </summary>
    private static readonly string[] FullPackage =
    {
        "CREATE TABLE `CustomAction` (`Action` CHAR(72) NOT NULL, `Type` SHORT NOT NULL, `Source` CHAR(72), `Target` CHAR(255) PRIMARY KEY `Action`)",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('RemoveLeftoverFolders', 1, 'CA', 'Remove')",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('RemoveLeftoverFolders.SetProperties', 51, 'P', 'V')",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('StartServicesAll', 1, 'CA', 'Start')",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('StopApplication', 1, 'CA', 'Stop')",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('StopServicesAll', 1, 'CA', 'Stop')",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('StopServicesAll_Upgrade', 1, 'CA', 'Stop')",
        "INSERT INTO `CustomAction` (`Action`, `Type`, `Source`, `Target`) VALUES ('KeepMe', 51, 'P', 'V')",
        "CREATE TABLE `LaunchCondition` (`Condition` CHAR(255) NOT NULL, `Description` CHAR(255) NOT NULL LOCALIZABLE PRIMARY KEY `Condition`)",
        "INSERT INTO `LaunchCondition` (`Condition`, `Description`) VALUES ('NETFX45VERSION = \"#378389\"', 'Needs 4.5')",
        "INSERT INTO `LaunchCondition` (`Condition`, `Description`) VALUES ('VersionNT >= 601', 'Needs Windows 7')",
        "CREATE TABLE `ISSQLScriptFile` (`ISSQLScriptFile` CHAR(72) NOT NULL, `Scheduling` SHORT PRIMARY KEY `ISSQLScriptFile`)",
        "INSERT INTO `ISSQLScriptFile` (`ISSQLScriptFile`, `Scheduling`) VALUES ('CrossFireLanguagePack', 0)",
        "INSERT INTO `ISSQLScriptFile` (`ISSQLScriptFile`, `Scheduling`) VALUES ('Other', 0)",
    };

    /// <summary>
    /// A valid package whose only table is Property, so every switch finds its table missing.
    /// </summary>
    private static readonly string[] NoTables =
    {
        "CREATE TABLE `Property` (`Property` CHAR(72) NOT NULL, `Value` CHAR(0) NOT NULL PRIMARY KEY `Property`)",
        "INSERT INTO `Property` (`Property`, `Value`) VALUES ('ProductName', 'Test')",
    };

    /// <summary>
    /// Starts a process in workDir with both output streams captured. The test fails unless the
    /// process ends within 60 s with exit code 0. Returns the standard output.
    /// </summary>
    private static string Run(string file, string workDir, params string[] args)
    {
        var psi = new ProcessStartInfo(file) { WorkingDirectory = workDir, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var a in args) psi.ArgumentList.Add(a);
        // With TEMP removed and TMPDIR set to the work folder, the tool's temporary folder is the
        // work folder, which is where Tool looks for msitool.log.
        psi.Environment.Remove("TEMP");
        psi.Environment["TMPDIR"] = workDir;
        // Makes mono ignore letter case and backslashes in the paths the tool opens.
        psi.Environment["MONO_IOMAP"] = "all";
        // Points mono's registry at a per-test folder, which the registry test seeds with
        // values.xml files.
        psi.Environment["MONO_REGISTRY_PATH"] = Path.Combine(workDir, "registry");
        using var p = Process.Start(psi)!;
        // Both streams are read before waiting. Otherwise a child that fills one pipe would block
        // while the test waits for it to exit.
        var output = p.StandardOutput.ReadToEndAsync();
        var errors = p.StandardError.ReadToEndAsync();
        // On timeout the assertion fails the test; the 60000 ms is the 60 s limit.
        Assert.True(p.WaitForExit(60000), file + " did not end");
        // The failure message carries the command line, the exit code and everything written to
        // standard error.
        Assert.True(p.ExitCode == 0, $"{file} {string.Join(" ", args)}: exit {p.ExitCode}\n{errors.Result}");
        return output.Result;
    }

    /// <summary>
    /// Turns each query into a "-q query" pair after the package name. For example, name plus
    /// queries q1 and q2 becomes msibuild name -q q1 -q q2. Returns the full path of the package in
    /// the test folder.
    /// </summary>
    private string Package(string name, string[] queries)
    {
        Run("msibuild", dir, queries.SelectMany(q => new[] { "-q", q }).Prepend(name).ToArray());
        return Path.Combine(dir, name);
    }

    /// <summary>
    /// Runs "mono &lt;Exe&gt; args…" in the test folder and returns the whole log. If the tool
    /// wrote no msitool.log, ReadAllText throws and the test fails.
    /// </summary>
    private string Tool(params string[] args)
    {
        Run("mono", dir, args.Prepend(Exe).ToArray());
        return File.ReadAllText(Path.Combine(dir, "msitool.log"));
    }

    /// <summary>
    /// Exports a table of package.msi from the test folder. The first three lines of an exported
    /// table are its header (column names, column types, table name and keys), so they are skipped.
    /// Each remaining line is one tab-separated row; the trailing \r is trimmed and blank lines are
    /// dropped.
    /// </summary>
    private string[] Rows(string table) => Run("msiinfo", dir, "export", "package.msi", table).Split('\n').Skip(3).Select(l => l.TrimEnd('\r')).Where(l => l != "").ToArray();

    /// <summary>
    /// Expected rows are joined with commas. For CustomAction only the first (Action) column is
    /// compared; other tables compare whole tab-joined rows. For example, /fixlpsql should turn
    /// CrossFireLanguagePack's Scheduling from 0 to 1 and leave Other at 0.
    /// </summary>
    [Theory]
    [InlineData("/fixremovefolders", "CustomAction", "StartServicesAll,StopApplication,StopServicesAll,StopServicesAll_Upgrade,KeepMe")]
    [InlineData("/fixulpservices", "CustomAction", "RemoveLeftoverFolders,RemoveLeftoverFolders.SetProperties,KeepMe")]
    [InlineData("/fixlpsql", "ISSQLScriptFile", "CrossFireLanguagePack\t1,Other\t0")]
    [InlineData("/fixnet452", "LaunchCondition", "VersionNT >= 601\tNeeds Windows 7,(NETFX45VERSION >= \"#378389\")\t.Net 4.5 or greater is not installed")]
    public void EachFixEditsItsTable(string fix, string table, string expected)
    {
        Package("package.msi", FullPackage);
        Tool(fix, "package.msi");
        // Assert.Equal compares the sequences in order, so both the rows and their export order
        // must match.
        Assert.Equal(expected.Split(','), Rows(table).Select(r => table == "CustomAction" ? r.Split('\t')[0] : r));
    }

    [Fact]
    public void SeveralFixesAtOnce()
    {
        Package("package.msi", FullPackage);
        // The mixed-case /FixRemoveFolders expects switches to be matched without regard to case.
        // Together the two CustomAction switches should leave only KeepMe.
        Tool("/FixRemoveFolders", "/fixlpsql", "/fixnet452", "/fixulpservices", "package.msi");
        Assert.Equal(new[] { "KeepMe" }, Rows("CustomAction").Select(r => r.Split('\t')[0]));
        Assert.Contains("CrossFireLanguagePack\t1", Rows("ISSQLScriptFile"));
        Assert.Contains("(NETFX45VERSION >= \"#378389\")\t.Net 4.5 or greater is not installed", Rows("LaunchCondition"));
    }

    [Fact]
    public void ProductSwitchEditsTheCachedPackageFoundInTheRegistry()
    {
        // cached is the path that the seeded LocalPackage value points to. Rows later exports the
        // same file.
        var cached = Package("package.msi", FullPackage);
        // CCure client upgrade code 8C78CA95-DC4D-4572-8B7E-BD6C754E7B91 and product code
        // 2F4A3C1B-7D6E-4F80-9A1B-2C3D4E5F6071, in their packed registry form.
        var installer = Path.Combine(dir, "registry", "LocalMachine", "software", "microsoft", "windows", "currentversion", "installer");
        // The upgrade-code key lists the product as a value name with empty data. The product's
        // InstallProperties key holds LocalPackage, the package path the tool has to find.
        Seed(Path.Combine(installer, "upgradecodes", "59ac87c8d4cd2754b8e7dbc657e4b719"), "B1C3A4F2E6D708F4A9B1C2D3E4F50617", "");
        Seed(Path.Combine(installer, "userdata", "s-1-5-18", "products", "b1c3a4f2e6d708f4a9b1c2d3e4f50617", "installproperties"), "LocalPackage", cached);

        // No package path is passed, so /ccc has to locate the package through the seeded registry
        // keys.
        var log = Tool("/ccc", "/fixnet452");

        Assert.Contains("Using MSI file: " + cached, log);
        Assert.Contains("Removed Net45 Launch condition from cached msi for CCURE Client", log);
        // Rows reads package.msi, which is the cached file itself, so this checks that the file
        // the registry pointed to was rewritten.
        Assert.DoesNotContain(Rows("LaunchCondition"), r => r.StartsWith("NETFX45VERSION = "));
    }

    /// <summary>
    /// Creates the key folder and writes a single string value into its values.xml.
    /// SecurityElement.Escape escapes characters such as &amp; and &lt; in the value so that the
    /// XML stays well formed; the name is written as given.
    /// </summary>
    private static void Seed(string key, string name, string value)
    {
        Directory.CreateDirectory(key);
        File.WriteAllText(Path.Combine(key, "values.xml"),
            $"<values><value name=\"{name}\" type=\"string\">{System.Security.SecurityElement.Escape(value)}</value></values>");
    }

    /// <summary>
    /// Two ways of missing the package: a path that does not exist, and /ccc with no product
    /// registered under UserData.
    /// </summary>
    [Theory]
    [InlineData("/fixnet452", "missing.msi")]
    [InlineData("/ccc", "/fixnet452")]
    public void MissingPackageIsLogged(params string[] args)
    {
        // Windows Installer's UserData key exists on every machine, with or without the product.
        Directory.CreateDirectory(Path.Combine(dir, "registry", "LocalMachine", "software", "microsoft", "windows", "currentversion", "installer", "userdata", "s-1-5-18"));
        // Run asserts exit code 0, so the tool is expected to log this error and still end
        // normally.
        Assert.Contains("(ERROR)  Missing MSI file.", Tool(args));
    }

    /// <summary>
    /// For /fixlpsql the expected log entry is an SQL syntax error rather than a missing-table
    /// message, and /fixnet452 logs a plain notice.
    /// </summary>
    [Theory]
    [InlineData("/fixremovefolders", "(ERROR)  Table does not exist in database: CustomAction")]
    [InlineData("/fixulpservices", "(ERROR)  Table does not exist in database: CustomAction")]
    [InlineData("/fixlpsql", "(ERROR)  The SQL query syntax is invalid or unsupported.")]
    [InlineData("/fixnet452", "Net45 launch condition does not exist in cached msi")]
    public void PackageWithoutTheTableIsLoggedAndLeftAsItWas(string fix, string logged)
    {
        var package = Package("package.msi", NoTables);
        // The bytes are read before the tool runs, so the comparison below shows that the file was
        // not rewritten at all.
        var before = File.ReadAllBytes(package);

        Assert.Contains(logged, Tool(fix, "package.msi"));
        Assert.Equal(before, File.ReadAllBytes(package));
    }
}
