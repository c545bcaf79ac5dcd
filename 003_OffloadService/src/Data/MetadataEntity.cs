/*
 * Maps one key-value metadata row, where Key is the primary key and Value holds its string.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace OffloadService.Data
{
    public class MetadataEntity
    {
        [Key]
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
