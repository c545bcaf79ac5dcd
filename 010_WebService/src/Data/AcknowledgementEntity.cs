/*
 * Persisted record pairing one NVR and one media item, each by id and navigation property, with a
 * success flag.
 */
using WebService.Contracts.Enums;

namespace WebService.Data
{
	public class AcknowledgementEntity
	{
		public long Id { get; set; }

		public int NvrId { get; set; }
		
		public virtual NvrEntity Nvr { get; set; }

		public uint MediaId { get; set; }

		public virtual MediaEntity Media { get; set; }

		public bool IsSuccess { get; set; }
	}
}
