/*
 * Builds on-disk camera fixtures for the dock controller tests: recording archives with a matching
 * SQLite index, cameras docked either through a metadata JSON in the watch folder or through a
 * folder in the adb cameras folder, and a minimal APK. WriteRecordings is shared by both dock
 * methods. It takes each recording's archive folder, start time and duration from the file name
 * alone, so names must follow the pattern RecordingName produces. Each dock method writes all of a
 * camera's content before the step that makes the camera visible to the process.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace WebService.Tests
{
    /// <summary>
    /// Cameras as the offload service meets them: a file-system camera (metadata JSON in the watch
    /// folder) or a camera served by the adb camera stand-in (a folder in its cameras folder).
    /// Recordings are named as the camera names them, &lt;source&gt;_yyyy_MM_dd_HH_mm_ss_&lt;seconds&gt;_&lt;channel&gt;.csx.
    /// </summary>
    public static class TestCameras
    {
        public const string AppFolder = "storage/sdcard/Android/data/com.beltevia.androidencoder/files";

        /// <summary>
        /// Splitting this name on '_' gives CAM at index 0, the start time fields at 1 to 6, the
        /// seconds at 7 and the channel with its extension at 8. WriteRecordings relies on these
        /// positions.
        /// </summary>
        public static string RecordingName(DateTime startUtc, int seconds) => $"CAM_{startUtc:yyyy_MM_dd_HH_mm_ss}_{seconds}_1.csx";

        /// <summary>
        /// Writes the camera's app folder (db/rec.db and archive/yyyy/MM/dd/*.csx) and returns it.
        /// </summary>
        public static string WriteRecordings(string appFolder, params (string Name, string Content)[] recordings)
        {
            Directory.CreateDirectory(Path.Combine(appFolder, "db"));
            // With pooling off, disposing the connection closes the database file rather than
            // keeping it in a pool.
            using var connection = new SqliteConnection($"Data Source={Path.Combine(appFolder, "db", "rec.db")};Pooling=False");
            connection.Open();
            var create = connection.CreateCommand();
            // A plain CREATE TABLE fails if rec.db already holds the table, so this method runs
            // once per app folder.
            create.CommandText = "CREATE TABLE Recording (FileName TEXT PRIMARY KEY, StreamID TEXT, ChannelNumber INTEGER, StartTimeUTC INTEGER, Duration INTEGER, FileSize INTEGER, Latitude REAL, Longitude REAL)";
            create.ExecuteNonQuery();
            foreach (var (name, content) in recordings)
            {
                var parts = name.Split('_');
                // Parts 1 to 3 of the name place the recording under archive/year/month/day. Parts
                // 1 to 6 rejoined below give its start time, read as UTC.
                var folder = Path.Combine(appFolder, "archive", parts[1], parts[2], parts[3]);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, name), content);
                var start = DateTime.ParseExact(string.Join("_", parts, 1, 6), "yyyy_MM_dd_HH_mm_ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                var insert = connection.CreateCommand();
                insert.CommandText = "INSERT INTO Recording (FileName, StreamID, ChannelNumber, StartTimeUTC, Duration, FileSize) VALUES ($name, 's', 1, $start, $duration, $size)";
                insert.Parameters.AddWithValue("$name", name);
                // StartTimeUTC is stored as Unix milliseconds and Duration as seconds times 1000,
                // so a name ending in _60_1.csx gives 60000. FileSize is the character count,
                // which equals the byte size only for ASCII content.
                insert.Parameters.AddWithValue("$start", new DateTimeOffset(start).ToUnixTimeMilliseconds());
                insert.Parameters.AddWithValue("$duration", long.Parse(parts[7]) * 1000);
                insert.Parameters.AddWithValue("$size", (long)content.Length);
                insert.ExecuteNonQuery();
            }
            return appFolder;
        }

        /// <summary>
        /// Docks a file-system camera: its folder under the process root, then its metadata file in
        /// the watch folder. Returns the camera folder.
        /// </summary>
        public static string DockFileCamera(DockControllerProcess process, string serial, params (string Name, string Content)[] recordings)
        {
            var folder = Path.Combine(process.Root, "filecameras", serial);
            Directory.CreateDirectory(folder);
            // With no recordings, a file camera gets no db folder and no rec.db.
            if (recordings.Length > 0)
                WriteRecordings(folder, recordings);
            var metadata = new { SerialNumber = serial, Path = folder, Model = "BW600", EncoderName = "Encoder " + serial, RecordingsPassword = "", ApkVersion = "1.0.0", TimeZone = "Europe/Paris" };
            // The metadata file is written last, once the camera folder and its recordings exist.
            File.WriteAllText(Path.Combine(process.Watch, serial + ".json"), JsonSerializer.Serialize(metadata));
            return folder;
        }

        public static void UndockFileCamera(DockControllerProcess process, string serial) => File.Delete(Path.Combine(process.Watch, serial + ".json"));

        /// <summary>
        /// Docks a camera behind adb: a commissioned BW600 with the encoder app installed, its dock
        /// service running, and the given recordings. Returns the camera's root folder.
        /// </summary>
        public static string DockAdbCamera(DockControllerProcess process, string serial, params (string Name, string Content)[] recordings)
        {
            // The camera is assembled under staging and then moved into the cameras folder in one
            // step, so it appears only with its marker files and recordings already in place. The
            // move fails if a camera folder with this serial already exists.
            var root = Path.Combine(process.Root, "staging", serial);
            var appFolder = Path.Combine(root, AppFolder);
            Directory.CreateDirectory(Path.Combine(appFolder, "adb"));
            Directory.CreateDirectory(Path.Combine(root, "data", "app", "com.beltevia.androidencoder"));
            File.WriteAllText(Path.Combine(appFolder, "adb", "encname"), "Encoder " + serial);
            File.WriteAllText(Path.Combine(appFolder, "adb", "servicerunning"), "");
            File.WriteAllText(Path.Combine(appFolder, "adb", "recordingpw"), "");
            // Unlike DockFileCamera, this always creates rec.db, with an empty Recording table
            // when no recordings are given.
            WriteRecordings(appFolder, recordings);
            var camera = Path.Combine(process.Cameras, serial);
            Directory.Move(root, camera);
            return camera;
        }

        /// <summary>
        /// A minimal APK: a zip holding a binary AndroidManifest.xml with the package name and
        /// versions, as aapt reads them.
        /// </summary>
        public static byte[] CreateApk(string package, int versionCode, string versionName)
        {
            string[] strings = { "versionCode", "versionName", "package", "manifest", "http://schemas.android.com/apk/res/android", "android", package, versionName };
            var pool = new MemoryStream();
            var offsets = new MemoryStream();
            foreach (var text in strings)
            {
                // Each pool entry is the string's length as a 16-bit count, then its UTF-16
                // characters and a terminating zero. For example, android takes 2 + 16 = 18 bytes,
                // and its start position in the pool goes into the offsets table.
                Write(offsets, (uint)pool.Length);
                pool.Write(BitConverter.GetBytes((ushort)text.Length));
                pool.Write(Encoding.Unicode.GetBytes(text + "\0"));
            }
            while (pool.Length % 4 != 0)
                pool.WriteByte(0);

            const uint none = 0xFFFFFFFF;
            var body = new MemoryStream();
            // The header written next is seven 32-bit values (28 bytes), followed by 4 offset
            // bytes per string. With the 8 strings here, the pool starts at byte 60.
            uint stringsStart = 28 + 4 * (uint)strings.Length;
            Write(body, 0x001C0001, stringsStart + (uint)pool.Length, (uint)strings.Length, 0, 0, stringsStart, 0);
            body.Write(offsets.ToArray());
            body.Write(pool.ToArray());
            Write(body, 0x00080180, 16, 0x0101021b, 0x0101021c);
            Write(body, 0x00100100, 24, 1, none, 5, 4);
            Write(body, 0x00100102, 36 + 3 * 20, 1, none, none, 3, 0x00140014, 3, 0);
            Write(body, 4, 0, none, 0x10000008, (uint)versionCode);
            Write(body, 4, 1, 7, 0x03000008, 7);
            Write(body, none, 2, 6, 0x03000008, 6);
            Write(body, 0x00100103, 24, 1, none, none, 3);
            Write(body, 0x00100101, 24, 1, none, 5, 4);

            var manifest = new MemoryStream();
            // The outer header adds two 32-bit values, 8 bytes, to the body's length.
            Write(manifest, 0x00080003, 8 + (uint)body.Length);
            manifest.Write(body.ToArray());

            var apk = new MemoryStream();
            // The zip is opened with leaveOpen so the MemoryStream survives its disposal. ToArray
            // runs after disposal, when the archive is complete.
            using (var zip = new ZipArchive(apk, ZipArchiveMode.Create, true))
            using (var entry = zip.CreateEntry("AndroidManifest.xml").Open())
                entry.Write(manifest.ToArray());
            return apk.ToArray();
        }

        private static void Write(Stream stream, params uint[] values)
        {
            foreach (var value in values)
                stream.Write(BitConverter.GetBytes(value));
        }
    }
}
