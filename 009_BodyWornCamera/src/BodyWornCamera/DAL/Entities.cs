using System;
using System.IO;
using Microsoft.EntityFrameworkCore;

namespace BodyWornCamera.DAL
{
    /// <summary>
    /// The camera web's database: SQLite, in BodyWornCamera.db beside the program. The first context
    /// creates it with the rows that every job needs: the administrator "admin", the global settings
    /// that the web reads and one profile. Their values come from the environment variables
    /// BWC_AdminPassword and BWC_&lt;setting name&gt; (e.g. BWC_OffloadServer=host:port).
    /// </summary>
    public class Entities : DbContext
    {
        private static readonly object CreateLock = new object();
        private static bool created;

        public static string DatabasePath { get; } = Path.Combine(AppContext.BaseDirectory, "BodyWornCamera.db");

        public DbSet<User> Users { get; set; }
        public DbSet<Camera> Cameras { get; set; }
        public DbSet<Setting> Settings { get; set; }
        public DbSet<Profile> Profiles { get; set; }
        public DbSet<GlobalSetting> GlobalSettings { get; set; }
        public DbSet<Video> Videos { get; set; }
        public DbSet<Firmware> Firmwares { get; set; }

        public Entities()
        {
            lock (CreateLock)
            {
                if (!created && !File.Exists(DatabasePath))
                {
                    Seed(Environment.GetEnvironmentVariable("BWC_AdminPassword") ?? throw new InvalidOperationException("Set BWC_AdminPassword to create the database with its administrator."));
                }
                created = true;
            }
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=" + DatabasePath);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Only the encrypted columns are stored; the public properties decrypt them.
            modelBuilder.Entity<User>().Ignore(x => x.Password).Property(x => x.EncPassword);
            modelBuilder.Entity<Camera>().Ignore(x => x.Password).Property(x => x.EncPassword);
            modelBuilder.Entity<GlobalSetting>().Ignore(x => x.Value).Property(x => x.EncValue);
            modelBuilder.Entity<Setting>().Ignore(x => x.SSIDPassword).Ignore(x => x.ServerEncoderPassword).Ignore(x => x.APNPassword);
            modelBuilder.Entity<Setting>().Property(x => x.EncSSIDPassword);
            modelBuilder.Entity<Setting>().Property(x => x.EncServerEncoderPassword);
            modelBuilder.Entity<Setting>().Property(x => x.EncAPNPassword);
            modelBuilder.Entity<Profile>().Ignore(x => x.SSIDPassword).Ignore(x => x.ServerEncoderPassword).Ignore(x => x.APNPassword);
            modelBuilder.Entity<Profile>().Property(x => x.EncSSIDPassword);
            modelBuilder.Entity<Profile>().Property(x => x.EncServerEncoderPassword);
            modelBuilder.Entity<Profile>().Property(x => x.EncAPNPassword);

            // A camera's id is given by the code, and its setting row has the same id.
            modelBuilder.Entity<Camera>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<Camera>().HasOne(x => x.Setting).WithOne(x => x.Camera).HasForeignKey<Setting>(x => x.Id);

            // Deleting a user leaves the cameras and videos without one.
            modelBuilder.Entity<Camera>().HasOne(x => x.User).WithMany(x => x.Cameras).OnDelete(DeleteBehavior.SetNull);
            modelBuilder.Entity<Video>().HasOne(x => x.User).WithMany(x => x.Videos).OnDelete(DeleteBehavior.SetNull);
            modelBuilder.Entity<Video>().HasOne(x => x.Camera).WithMany(x => x.Videos).OnDelete(DeleteBehavior.SetNull);
        }

        private void Seed(string adminPassword)
        {
            Database.EnsureCreated();
            Users.Add(new User
            {
                Username = "admin",
                FirstName = "Administrator",
                LastName = "",
                Email = "admin",
                Type = User.UserType.Admin,
                Password = adminPassword
            });

            // Id 7 is the one that the settings page does not change.
            foreach (var (name, value) in new[] {
                ("OffloadServer", "localhost:9443"), ("OffloadServerUsername", "admin"), ("OffloadServerPassword", ""), ("VideoEdgeUsername", "admin"),
                ("VideoEdgePassword", Guid.NewGuid().ToString("N")), ("ZenbeVoServer", ""), ("VideoEdgeSerial", Guid.NewGuid().ToString("N")), ("ChargingBattery", "90") })
            {
                GlobalSettings.Add(new GlobalSetting { Name = name, Value = Environment.GetEnvironmentVariable("BWC_" + name) ?? value });
            }

            Profiles.Add(new Profile { Name = "Default", CurrentResolution = Definitions.Resolution._1920x1080_Px, CurrentFPS = Definitions.FPS._30_Frames, CurrentAspectRatio = Definitions.AspectRatio._16_9, RecordMode = Definitions.RecordingMode.ContinuousLooping });
            SaveChanges();
        }
    }
}
