using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using WebService.Contracts.Results;
using WebService.Data;

namespace WebService.Helpers
{
	/// <summary>
	/// Database operations shared by start-up and the controllers.
	/// </summary>
	public static class DatabaseUtils
	{
		/// <summary>
		/// Removes media rows whose transfer never finished (IsReady false), e.g. because the service
		/// stopped during a copy, together with any partial file.
		/// </summary>
		public static async Task SanitizeMediaTableAsync(AppDbContext context)
		{
			var incomplete = await context.Media.Where(x => !x.IsReady).ToListAsync();
			if (incomplete.Count == 0)
				return;

			var mediaLocation = Path.GetDirectoryName(context.Database.GetDbConnection().DataSource);
			foreach (var media in incomplete.Where(x => x.Source != null))
			{
				var path = Path.Combine(mediaLocation, media.Source);
				if (File.Exists(path))
					File.Delete(path);
			}

			context.Media.RemoveRange(incomplete);
			await context.SaveChangesAsync();
		}

		/// <summary>
		/// No device is docked when the service starts; docked devices register again when detected.
		/// </summary>
		public static async Task ResetDockStatusAsync(AppDbContext context)
		{
			var docked = await context.Devices.Where(x => x.IsDocked).ToListAsync();
			docked.ForEach(x => x.IsDocked = false);
			await context.SaveChangesAsync();
		}

		public static EncoderStatus GenerateStatus(DeviceEntity device)
		{
			string status;
			if (!device.IsDocked)
				status = "Undocked";
			else if (device.ErrorCode != null)
				status = "Error";
			else if (device.OffloadProgress < 100)
				status = "Downloading";
			else
				status = "Ready";

			return new EncoderStatus
			{
				DeviceId = device.DeviceId,
				EncoderName = device.EncoderName,
				IsDocked = device.IsDocked,
				Battery = (int)Math.Round(device.BatteryLevel),
				Status = status,
				OffloadProgress = device.OffloadProgress,
				WearerName = device.WearerName,
				PendingConfig = !string.IsNullOrEmpty(device.PendingConfig)
			};
		}

		/// <summary>
		/// Records a request of the NVR named nvrId, adding the NVR when it is new. Returns null when
		/// no NVR ID is given.
		/// </summary>
		public static async Task<NvrEntity> UpdateNvrAsync(this AppDbContext context, string nvrId)
		{
			if (string.IsNullOrWhiteSpace(nvrId))
				return null;

			var nvr = await context.NVRs.FirstOrDefaultAsync(x => x.Name == nvrId);
			if (nvr == null)
			{
				nvr = new NvrEntity { Name = nvrId };
				context.NVRs.Add(nvr);
			}

			nvr.LastRequest = DateTime.UtcNow;
			await context.SaveChangesAsync();
			return nvr;
		}
	}
}
