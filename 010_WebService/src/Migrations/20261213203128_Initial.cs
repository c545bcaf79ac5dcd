/*
 * Creates the web service's initial SQLite schema: NVRs, packages and their content, uploads,
 * devices, media, and acknowledgements of media by NVRs, with their keys, foreign keys and
 * indexes. Up creates each parent table before the tables that refer to it, and Down drops them in
 * the reverse order. Deleting a package nulls the pending package reference of devices. Deleting a
 * device removes its media, and deleting a media item or an NVR removes its acknowledgements.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace WebService.Migrations
{
    /// <inheritdoc />
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Other tables refer to an NVR by its integer Id. Name is the identifier that
            // UpdateNvrAsync looks up and is unique through IX_NVRs_Name. LastRequest is stored as
            // TEXT, like every DateTime column in this schema.
            migrationBuilder.CreateTable(
                name: "NVRs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    LastRequest = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NVRs", x => x.Id);
                });

            // IX_Packages_Checksum keeps two packages from sharing a checksum, though SQLite
            // unique indexes still allow several NULL checksums. The package bytes go to
            // PackageContents, not here.
            migrationBuilder.CreateTable(
                name: "Packages",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Version = table.Column<string>(type: "TEXT", nullable: true),
                    Checksum = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Packages", x => x.Id);
                });

            // This table has no surrogate key. The composite key of device, signature, algorithm
            // and start time allows one row per combination, and inserting the same combination
            // again fails. DeviceId here is text with no foreign key to Devices, so these rows
            // stay when a device is deleted.
            migrationBuilder.CreateTable(
                name: "Uploads",
                columns: table => new
                {
                    DeviceId = table.Column<string>(type: "TEXT", nullable: false),
                    Signature = table.Column<string>(type: "TEXT", nullable: false),
                    SignatureAlgorithm = table.Column<string>(type: "TEXT", nullable: false),
                    StartTimeUtc = table.Column<DateTime>(type: "TEXT", nullable: false),
                    CreationTimeUtc = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Uploads", x => new { x.DeviceId, x.Signature, x.SignatureAlgorithm, x.StartTimeUtc });
                });

            // DeviceId is the device's own text identifier, unique through IX_Devices_DeviceId;
            // Media refers to devices by the integer Id instead. GenerateStatus reports a device
            // as "Error" when ErrorCode is non-null and treats a non-empty PendingConfig as
            // pending.
            migrationBuilder.CreateTable(
                name: "Devices",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DeviceId = table.Column<string>(type: "TEXT", nullable: true),
                    EncoderName = table.Column<string>(type: "TEXT", nullable: true),
                    Model = table.Column<string>(type: "TEXT", nullable: true),
                    WearerName = table.Column<string>(type: "TEXT", nullable: true),
                    PendingWearerName = table.Column<string>(type: "TEXT", nullable: true),
                    WearerNameApplied = table.Column<DateTime>(type: "TEXT", nullable: true),
                    IsDocked = table.Column<bool>(type: "INTEGER", nullable: false),
                    BatteryLevel = table.Column<double>(type: "REAL", nullable: false),
                    BatteryStatus = table.Column<int>(type: "INTEGER", nullable: false),
                    OffloadProgress = table.Column<double>(type: "REAL", nullable: false),
                    ErrorCode = table.Column<int>(type: "INTEGER", nullable: true),
                    ErrorMessage = table.Column<string>(type: "TEXT", nullable: true),
                    ErrorDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Config = table.Column<string>(type: "TEXT", nullable: true),
                    PendingConfig = table.Column<string>(type: "TEXT", nullable: true),
                    ConfigApplied = table.Column<DateTime>(type: "TEXT", nullable: true),
                    PackageVersion = table.Column<string>(type: "TEXT", nullable: true),
                    PendingPackageId = table.Column<int>(type: "INTEGER", nullable: true),
                    PackageApplied = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Devices", x => x.Id);
                    // When a package is deleted, devices pointing at it keep their rows, with
                    // PendingPackageId set to NULL.
                    table.ForeignKey(
                        name: "FK_Devices_Packages_PendingPackageId",
                        column: x => x.PendingPackageId,
                        principalTable: "Packages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // The unique index on PackageId allows at most one content row per package, and the
            // cascade below removes it together with its package.
            migrationBuilder.CreateTable(
                name: "PackageContents",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: true),
                    PackageId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackageContents", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PackageContents_Packages_PackageId",
                        column: x => x.PackageId,
                        principalTable: "Packages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DeviceId is the integer Devices.Id, not the text device ID. Source is a file name
            // relative to the database file's directory. Rows with IsReady false are transfers
            // that have not finished, and SanitizeMediaTableAsync deletes them and their files.
            migrationBuilder.CreateTable(
                name: "Media",
                columns: table => new
                {
                    Id = table.Column<uint>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    WearerName = table.Column<string>(type: "TEXT", nullable: true),
                    DeviceId = table.Column<int>(type: "INTEGER", nullable: false),
                    Source = table.Column<string>(type: "TEXT", nullable: true),
                    Size = table.Column<long>(type: "INTEGER", nullable: false),
                    StartTimeUtc = table.Column<DateTime>(type: "TEXT", nullable: false),
                    EndTimeUtc = table.Column<DateTime>(type: "TEXT", nullable: false),
                    CreationTimeUtc = table.Column<DateTime>(type: "TEXT", nullable: false),
                    TimeZone = table.Column<string>(type: "TEXT", nullable: true),
                    Signature = table.Column<string>(type: "TEXT", nullable: true),
                    SignatureAlgorithm = table.Column<string>(type: "TEXT", nullable: true),
                    IsReady = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Media", x => x.Id);
                    // The cascade removes only media rows; the database does not delete the media
                    // files on disk.
                    table.ForeignKey(
                        name: "FK_Media_Devices_DeviceId",
                        column: x => x.DeviceId,
                        principalTable: "Devices",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The indexes on NvrId and MediaId are not unique, so the same NVR and media pair may
            // appear in more than one row.
            migrationBuilder.CreateTable(
                name: "Acknowledgements",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    NvrId = table.Column<int>(type: "INTEGER", nullable: false),
                    MediaId = table.Column<uint>(type: "INTEGER", nullable: false),
                    IsSuccess = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acknowledgements", x => x.Id);
                    // Both foreign keys cascade, so deleting a media item or an NVR also removes
                    // its acknowledgements.
                    table.ForeignKey(
                        name: "FK_Acknowledgements_Media_MediaId",
                        column: x => x.MediaId,
                        principalTable: "Media",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Acknowledgements_NVRs_NvrId",
                        column: x => x.NvrId,
                        principalTable: "NVRs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_Acknowledgements_MediaId",
                table: "Acknowledgements",
                column: "MediaId");

            migrationBuilder.CreateIndex(
                name: "IX_Acknowledgements_NvrId",
                table: "Acknowledgements",
                column: "NvrId");

            migrationBuilder.CreateIndex(
                name: "IX_Devices_DeviceId",
                table: "Devices",
                column: "DeviceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Devices_PendingPackageId",
                table: "Devices",
                column: "PendingPackageId");

            migrationBuilder.CreateIndex(
                name: "IX_Media_DeviceId",
                table: "Media",
                column: "DeviceId");

            migrationBuilder.CreateIndex(
                name: "IX_NVRs_Name",
                table: "NVRs",
                column: "Name",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PackageContents_PackageId",
                table: "PackageContents",
                column: "PackageId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Packages_Checksum",
                table: "Packages",
                column: "Checksum",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops referring tables first: Acknowledgements before Media and NVRs,
            // PackageContents and Devices before Packages, and Media before Devices. Uploads
            // refers to no table, so its place in the order does not matter.
            migrationBuilder.DropTable(
                name: "Acknowledgements");

            migrationBuilder.DropTable(
                name: "PackageContents");

            migrationBuilder.DropTable(
                name: "Uploads");

            migrationBuilder.DropTable(
                name: "Media");

            migrationBuilder.DropTable(
                name: "NVRs");

            migrationBuilder.DropTable(
                name: "Devices");

            migrationBuilder.DropTable(
                name: "Packages");
        }
    }
}
