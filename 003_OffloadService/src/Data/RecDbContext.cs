/*
 * Entity Framework Core context that exposes the metadata and recording tables; the caller
 * supplies the provider and connection settings through the constructor options.
 */
using Microsoft.EntityFrameworkCore;

namespace OffloadService.Data
{
    public class RecDbContext : DbContext
    {
        public RecDbContext(DbContextOptions options)
            : base(options)
        {
        }

        public DbSet<MetadataEntity> Metadata { get; set; }

        public DbSet<RecordingEntity> Recordings { get; set; }
    }
}
