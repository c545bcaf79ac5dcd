/*
 * Maps one row of the Recording table, keyed by file name; the attributes map StreamId and
 * StartTimeUtc to the StreamID and StartTimeUTC columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OffloadService.Data
{
    [Table("Recording")]
    public class RecordingEntity
    {
        [Key]
        public string FileName { get; set; }

        [Column("StreamID")]
        public string StreamId { get; set; }

        public int ChannelNumber { get; set; }

        [Column("StartTimeUTC")]
        public long StartTimeUtc { get; set; }

        public long Duration { get; set; }

        public long FileSize { get; set; }

        /// <summary>
        /// Latitude and Longitude are nullable, so a row may have no position.
        /// </summary>
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
    }
}
