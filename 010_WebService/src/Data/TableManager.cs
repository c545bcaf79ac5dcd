/*
 * Defines the Entity Framework Core model: a context exposing one set per table, and the entity
 * classes that map to those tables. OnModelCreating adds the relationships and delete rules that
 * conventions alone would not set, plus a composite key for uploads. Devices refer to a pending
 * package, media rows refer to their device, and acknowledgements link NVRs to media. One entity
 * maps onto SQLite's internal sqlite_sequence table, so its AUTOINCREMENT counters can be read
 * through the same context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WebService.Data
{
    public class AppDbContext : DbContext
    {
        public AppDbContext(DbContextOptions options) : base(options)
        { }

        /// <summary>
        /// Each set is initialised with null! only to satisfy nullable analysis; DbContext assigns
        /// the real sets when it is constructed.
        /// </summary>
        public DbSet<NvrEntity> NVRs { get; set; } = null!;
        public DbSet<DeviceEntity> Devices { get; set; } = null!;
        public DbSet<MediaEntity> Media { get; set; } = null!;
        public DbSet<PackageEntity> Packages { get; set; } = null!;
        public DbSet<PackageContentEntity> PackageContents { get; set; } = null!;
        public DbSet<AcknowledgementEntity> Acknowledgements { get; set; } = null!;
        public DbSet<UploadEntity> Uploads { get; set; } = null!;
        public DbSet<SequenceEntity> Sequences { get; set; } = null!;

        protected override void OnModelCreating(
            ModelBuilder modelBuilder)
        {
            // SQLite creates and maintains sqlite_sequence itself, so migrations must never try to
            // create or alter it.
            modelBuilder.Entity<SequenceEntity>().Metadata.SetIsTableExcludedFromMigrations(true);

            // With this rule and the next one, deleting an NVR or a media row also deletes every
            // acknowledgement that refers to it.
            modelBuilder.Entity<AcknowledgementEntity>()
               .HasOne<NvrEntity>(x => x.Nvr)
               .WithMany(x => x.Acknowledgements)
               .OnDelete(DeleteBehavior.Cascade);

            modelBuilder.Entity<AcknowledgementEntity>()
              .HasOne<MediaEntity>(x => x.Media)
              .WithMany(x => x.Acknowledgements)
              .OnDelete(DeleteBehavior.Cascade);

            // One-to-one link: deleting a package also deletes its content row and the data it
            // holds.
            modelBuilder.Entity<PackageEntity>()
              .HasOne<PackageContentEntity>(x => x.Content)
              .WithOne(x => x.Package)
              .OnDelete(DeleteBehavior.Cascade);

            // Deleting a package keeps its devices; their nullable PendingPackageId is set to null
            // instead.
            modelBuilder.Entity<DeviceEntity>()
                .HasOne<PackageEntity>(x => x.PendingPackage)
                .WithMany(x => x.Devices)
                .OnDelete(DeleteBehavior.SetNull);

            // Uploads have no Id column. A row is identified by all four values together, so
            // inserting a second upload with the same device, signature, algorithm and start time
            // conflicts with the existing key.
            modelBuilder.Entity<UploadEntity>()
                .HasKey(c => new { c.DeviceId, c.Signature, c.SignatureAlgorithm, c.StartTimeUtc });
        }
    }

    /// <summary>
    /// The unique index allows at most one row for a given DeviceId string, which the controller
    /// returns to clients as the device Id.
    /// </summary>
    [Index(nameof(DeviceId), IsUnique = true)]
    public class DeviceEntity
    {
        public int Id { get; set; }
        public string? DeviceId { get; set; }
        public string? EncoderName { get; set; }
        public string? Model { get; set; }
        public string? WearerName { get; set; }
        public string? PendingWearerName { get; set; }
        public DateTime? WearerNameApplied { get; set; }
        public bool IsDocked { get; set; }
        public double BatteryLevel { get; set; }
        public Contracts.Enums.BatteryStatus BatteryStatus { get; set; }
        public double OffloadProgress { get; set; }
        public int? ErrorCode { get; set; }
        public string? ErrorMessage { get; set; }
        public DateTime? ErrorDate { get; set; }
        public string? Config { get; set; }
        public string? PendingConfig { get; set; }
        public DateTime? ConfigApplied { get; set; }
        public string? PackageVersion { get; set; }
        public int? PendingPackageId { get; set; }
        public virtual PackageEntity? PendingPackage { get; set; }
        public DateTime? PackageApplied { get; set; }
        public virtual ICollection<MediaEntity>? Media { get; set; }
    }

    public class MediaEntity
    {
        public uint Id { get; set; }
        public string? WearerName { get; set; }
        /// <summary>
        /// Holds the integer primary key of DeviceEntity, not its DeviceId string, and serves as
        /// the foreign key for the Device navigation by naming convention.
        /// </summary>
        public int DeviceId { get; set; }
        public virtual DeviceEntity? Device { get; set; }
        public string? Source { get; set; }
        public long Size { get; set; }
        public DateTime StartTimeUtc { get; set; }
        public DateTime EndTimeUtc { get; set; }
        public DateTime CreationTimeUtc { get; set; }
        public string? TimeZone { get; set; }
        public string? Signature { get; set; }
        public string? SignatureAlgorithm { get; set; }
        public bool IsReady { get; set; }
        public virtual ICollection<AcknowledgementEntity>? Acknowledgements { get; set; }
    }

    /// <summary>
    /// At most one NVR row can exist for each Name value.
    /// </summary>
    [Index(nameof(Name), IsUnique = true)]
    public class NvrEntity
    {
        public int Id { get; set; }
        public string? Name { get; set; }
        public DateTime LastRequest { get; set; }
        public virtual ICollection<AcknowledgementEntity>? Acknowledgements { get; set; }
    }

    public class PackageContentEntity
    {
        public int Id { get; set; }
        public byte[]? Data { get; set; }
        public int PackageId { get; set; }
        public virtual PackageEntity? Package { get; set; }
    }

    /// <summary>
    /// At most one package row can exist for each Checksum value.
    /// </summary>
    [Index(nameof(Checksum), IsUnique = true)]
    public class PackageEntity
    {
        public int Id { get; set; }
        public string? Version { get; set; }
        public string? Checksum { get; set; }
        public virtual PackageContentEntity? Content { get; set; }
        public virtual ICollection<DeviceEntity>? Devices { get; set; }
    }

    /// <summary>
    /// Because it is keyless, EF Core can query these rows but never tracks, inserts, updates or
    /// deletes them.
    /// </summary>
    [Keyless]
    [Table(TABLE_NAME)]
    public class SequenceEntity
    {
        public const string TABLE_NAME = "sqlite_sequence";

        [Column("name")]
        public string? Name { get; set; }

        [Column("seq")]
        public long Sequence { get; set; }
    }

    public class UploadEntity
    {
        /// <summary>
        /// This is a string, unlike the int MediaEntity.DeviceId, and no relationship to
        /// DeviceEntity is configured for it.
        /// </summary>
        public string? DeviceId { get; set; }
        public string? Signature { get; set; }
        public string? SignatureAlgorithm { get; set; }
        public DateTime StartTimeUtc { get; set; }
        public DateTime CreationTimeUtc { get; set; }
    }
}
