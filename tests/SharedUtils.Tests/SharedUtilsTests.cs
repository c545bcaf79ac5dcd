/*
 * Calls the SharedUtils helpers in-process: text encryption round trips, JSON merging and
 * duplicate-key detection, updating an appsettings.json with a backup, and file and byte
 * checksums. Each test stands alone; the settings test writes into its own GUID-named temporary
 * folder.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using SharedUtils.Helpers;
using Xunit;

namespace SharedUtils.Tests;

public class SharedUtilsTests
{
    [Fact]
    public void EncryptText_RoundTripsWithFreshIv_AndAnotherKeyDoesNotDecrypt()
    {
        var first = EncryptionUtils.EncryptText("dock controller");
        var second = EncryptionUtils.EncryptText("dock controller");

        // Two encryptions of the same text must differ, which a fresh random IV per call gives,
        // yet both must still decrypt.
        Assert.NotEqual(first, second);
        Assert.Equal("dock controller", EncryptionUtils.DecryptText(first));
        Assert.Equal("dock controller", EncryptionUtils.DecryptText(second));
        Assert.Equal("dock controller", EncryptionUtils.DecryptText(EncryptionUtils.EncryptText("dock controller", EncryptionUtils.DefaultSettingsKey), EncryptionUtils.DefaultSettingsKey));
        // Decrypting with the other key must return some different text. If it threw instead, the
        // test would fail.
        Assert.NotEqual("dock controller", EncryptionUtils.DecryptText(first, EncryptionUtils.DefaultSettingsKey));
    }

    [Fact]
    public void Merge_MergesObjectsIgnoringCase_ConcatenatesArrays_AndHonoursIgnoreNull()
    {
        // Expected merge: "a" in the second document matches "A" ignoring case, and the first
        // document's spelling "A" is kept. b becomes 2. The arrays are concatenated, [1] then [2]
        // giving [1,2]. "d":null is skipped because ignoreNull is set, so "x" stays. "e" is added.
        var merged = JsonUtils.Merge("""{"A":{"b":1,"c":[1]},"d":"x"}""", """{"a":{"B":2,"c":[2]},"d":null,"e":true}""", ignoreNull: true);

        using var doc = JsonDocument.Parse(merged);
        var a = doc.RootElement.GetProperty("A");
        Assert.Equal(2, a.GetProperty("b").GetInt32());
        // Whitespace is stripped so that only the array's contents and order are compared, not the
        // serializer's formatting.
        Assert.Equal("[1,2]", a.GetProperty("c").GetRawText().Replace(" ", "").Replace("\n", "").Replace("\r", ""));
        Assert.Equal("x", doc.RootElement.GetProperty("d").GetString());
        Assert.True(doc.RootElement.GetProperty("e").GetBoolean());
        // An object cannot be merged with an array; the helper is expected to throw.
        Assert.Throws<InvalidOperationException>(() => JsonUtils.Merge("{}", "[]"));
    }

    [Fact]
    public void FindDuplicates_ReportsRepeatsIgnoringCase_WithArrayIndexInThePath()
    {
        // JsonDocument keeps repeated keys. "X" and "x" repeat only when case is ignored, while
        // "b" repeats exactly inside element 0 of "l".
        using var doc = JsonDocument.Parse("""{"a":{"X":1,"x":2},"l":[{"b":1,"b":2}]}""");

        // Paths are written as parent:key, with array elements as name[index]; for example, the
        // repeated b becomes "l[0]:b".
        Assert.Equal(new[] { "a:x", "l[0]:b" }, JsonUtils.FindDuplicates(doc.RootElement));
        // Compared with case, X and x are different keys, so "a:x" must not be reported.
        Assert.Empty(JsonUtils.FindDuplicates(doc.RootElement, ignoreCase: false).FindAll(p => p == "a:x"));
    }

    [Fact]
    public void UpdateAppSettings_MergesWithTheExistingFile_AndKeepsItAsBackup()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "appsettings.json"), """{"Options":{"Kept":1,"Changed":1}}""");

        FileUtils.UpdateAppSettings("""{"Options":{"Changed":2}}""", folder, mergeWithExisting: true);

        using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "appsettings.json")));
        Assert.Equal(1, doc.RootElement.GetProperty("Options").GetProperty("Kept").GetInt32());
        Assert.Equal(2, doc.RootElement.GetProperty("Options").GetProperty("Changed").GetInt32());
        // The backup must hold the file as it was before the merge, with Changed still 1.
        Assert.Contains("\"Changed\":1", File.ReadAllText(Path.Combine(folder, "appsettings.json.backup")));
        // Settings whose top level is an array are refused with an exception.
        Assert.Throws<InvalidOperationException>(() => FileUtils.UpdateAppSettings("[]", folder, true));
    }

    [Fact]
    public void GetChecksum_IsLowercaseSha1OfTheContents()
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, "abc");

        // This hex string is the standard SHA-1 test vector for "abc"; the checksum comes back as
        // a lowercase hex string paired with the algorithm name.
        Assert.Equal(("a9993e364706816aba3e25717850c26c9cd0d89d", "SHA1"), FileUtils.GetChecksum(path));
        // The file and byte-array overloads must agree for the same content.
        Assert.Equal(FileUtils.GetChecksum(path), FileUtils.GetChecksum(Encoding.UTF8.GetBytes("abc")));
    }
}
