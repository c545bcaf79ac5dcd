using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using OffloadService.Data;

namespace OffloadService.Helpers
{
    /// <summary>
    /// Reads and updates a copy of a camera's recordings database (rec.db). Each call opens and
    /// closes its own connection, so the file can be pushed back between calls.
    /// </summary>
    public class DatabaseWrapper
    {
        /// <summary>
        /// Key of the Metadata row holding the camera's time zone.
        /// </summary>
        private const string TimezoneKey = "timezone";

        public DatabaseWrapper(string databasePath)
        {
            DatabasePath = databasePath;
        }

        public string DatabasePath { get; }

        public async Task<IList<RecordingEntity>> GetRecordingsAsync(CancellationToken cancellationToken = default)
        {
            await using var context = CreateContext();
            return await context.Recordings.AsNoTracking().OrderBy(x => x.StartTimeUtc).ToListAsync(cancellationToken);
        }

        public async Task RemoveRecordingAsync(RecordingEntity recording, CancellationToken cancellationToken = default)
        {
            await using var context = CreateContext();
            context.Recordings.Remove(recording);
            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// The time zone the camera recorded in, or null when the database does not tell.
        /// </summary>
        public async Task<string?> GetTimezoneAsync(CancellationToken cancellationToken = default)
        {
            await using var context = CreateContext();
            try
            {
                var entry = await context.Metadata.AsNoTracking().FirstOrDefaultAsync(x => x.Key.ToLower() == TimezoneKey, cancellationToken);
                return string.IsNullOrWhiteSpace(entry?.Value) ? null : entry.Value;
            }
            catch (Microsoft.Data.Sqlite.SqliteException)
            {
                // Databases without a Metadata table carry no time zone
                return null;
            }
        }

        private RecDbContext CreateContext()
        {
            var options = new DbContextOptionsBuilder<RecDbContext>()
                .UseSqlite($"Data Source={DatabasePath};Pooling=False")
                .Options;
            return new RecDbContext(options);
        }
    }
}
