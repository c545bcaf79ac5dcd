/*
 * Exposes HTTP endpoints through which media is added, offered to NVRs, served and acknowledged.
 * Media enters through AddMedia (a source given in the body, localhost only) or UploadMedia (a
 * posted file), and both hand off to IDatabaseService.TransferMediaAsync. ListMedia returns ready
 * media that the calling NVR has no acknowledgement for, with links to the metadata and file
 * routes; AcknowledgeTransfer then records a success or failure row per sequence number, and any
 * such row hides that item from the NVR's later lists. All actions share one AppDbContext, which
 * Dispose releases together with the database service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;

using SharedUtils.Resources;

using WebService.Attributes;
using WebService.Contracts.Configuration;
using WebService.Contracts.Parameters;
using WebService.Contracts.Results;
using WebService.Contracts.Results.Collections;
using WebService.Contracts.Services;
using WebService.Data;
using WebService.Extensions;
using WebService.Helpers;

namespace WebService.Controllers
{
	[ApiController]
	[Authorize]
	[Route("api/venvr/v1/")]
	public class MediaController : ControllerBase, IDisposable
	{
		private readonly ILogger _logger;
		private readonly WebServiceOptions _options;
		private readonly AppDbContext _context;
		private readonly IDatabaseService _databaseService;

		/// <summary>
		/// Guards Dispose so the context and service are released at most once.
		/// </summary>
		private bool _disposedValue;

		public MediaController(ILogger<MediaController> logger, WebServiceOptions options, AppDbContext context, IDatabaseService databaseService)
		{
			_logger = logger;
			_options = options;
			_context = context;
			_databaseService = databaseService;
		}

		[HttpPost("add_media")]
		[ProducesResponseType(typeof(AddMediaResult), 200)]
		[ProducesResponseType(typeof(Error), 400)]
		[RestrictToLocalhost]
		public async Task<ActionResult<AddMediaResult>> AddMedia([FromBody] TransferMediaParameters parameters)
		{
			_logger.LogRequest(this, "Parameters:\n{parameters}", parameters.ToLogString(0, true));

			try
			{
				// Any exception from the transfer is turned into a 400 whose body carries only the
				// exception message.
				return await _databaseService.TransferMediaAsync(parameters.Source, parameters.DeviceId, parameters.WearerName, parameters.StartTimeUtc, parameters.EndTimeUtc, parameters.TimeZone);
			}
			catch (Exception ex)
			{
				return BadRequest(new Error(ex.Message));
			}
		}

		[HttpPost("upload_media")]
		[ProducesResponseType(typeof(AddMediaResult), 200)]
		[ProducesResponseType(typeof(Error), 400)]
		public async Task<ActionResult<AddMediaResult>> UploadMedia(IFormFile mediaFile, [FromQuery] UploadMediaParameters parameters)
		{
			_logger.LogRequest(this, "File: {fileName}\n\nParameters:\n{parameters}", mediaFile.FileName, parameters.ToLogString(0, true));

			// The stream is disposed when the method returns, which is after the awaited transfer
			// has finished reading it.
			using var stream = mediaFile.OpenReadStream();
			try
			{
				return await _databaseService.TransferMediaAsync(stream, mediaFile.FileName, parameters.DeviceId, parameters.WearerName, parameters.StartTimeUtc, parameters.EndTimeUtc, parameters.TimeZone);
			}
			catch (Exception ex)
			{
				return BadRequest(new Error(ex.Message));
			}
		}

		[HttpPost("list_media")]
		public async Task<ActionResult<NotificationCollection>> ListMedia(string nvrId, [FromBody] ListMediaParameters parameters = null)
		{
			_logger.LogRequest(this, "NVR ID: {nvrId}\nStart: {start}\nEnd: {end}\nDevices: {devices}", nvrId, parameters?.Start, parameters?.End, parameters?.Devices.ToLogString());

			// A null result means the NVR id could not be resolved, so the request is rejected
			// before any media query runs.
			var nvr = await DatabaseUtils.UpdateNvrAsync(_context, nvrId);
			if (nvr is null)
			{
				return BadRequest(new Error(StringResources.ResKeyErrorMissingNvrId));
			}

			// An item is listed only if it is ready and none of its acknowledgements belong to
			// this NVR, whether they record success or failure.
			var query = _context.Media.Where(x => x.IsReady && x.Acknowledgements.All(y => y.NvrId != nvr.Id));
			if (parameters?.Start != null)
			{
				// Start and End bound the media Id inclusively, e.g. Start 5 and End 7 keep Ids 5,
				// 6 and 7 when those pass the base filter.
				query = query.Where(x => x.Id >= parameters.Start!.Value);
			}
			if (parameters?.End != null)
			{
				query = query.Where(x => x.Id <= parameters.End!.Value);
			}
			if (parameters?.Devices != null)
			{
				// The devices are copied to a local array so that Contains can be translated into
				// an IN condition in the database query.
				var list = parameters.Devices.ToArray();
				query = query.Where(x => list.Contains(x.Device.DeviceId));
			}
			// Device is included because the projection below reads Device.DeviceId after the
			// query has run.
			var list2 = await query.Include(x => x.Device).ToListAsync();

			return new NotificationCollection()
							{
								Notifications = list2.Select(x => new Notification()
																	{
																		SequenceNumber = x.Id,
																		DeviceId = x.Device.DeviceId,
																		StartTime = DateTimeUtils.DateTimeToTimeStamp(x.StartTimeUtc),
																		EndTime = DateTimeUtils.DateTimeToTimeStamp(x.EndTimeUtc),
																		Metadata = $"/assets/metadata/{x.Id}",
																		Media = $"/assets/media/{x.Id}",
																		MediaSize = x.Size
																	}).ToList()
							};
		}

		/// <summary>
		/// The leading slash makes this route absolute, so it is not placed under the controller's
		/// api/venvr/v1/ prefix; ListMedia builds its links to match it.
		/// </summary>
		[HttpGet("/assets/metadata/{mediaId}")]
		public async Task<ActionResult<Metadata>> GetMetadata(uint mediaId)
		{
			_logger.LogRequest(this, "Media ID: {mediaId}", mediaId);

			var data = await _context.Media.Include(x => x.Device).FirstOrDefaultAsync(x => x.Id == mediaId);
			if (data is null)
			{
				return NotFound(new Error(StringResources.ResKeyErrorMediaNotFound));
			}

			// The time zone is turned into a UTC offset at the start time, so a recording that
			// crosses a daylight saving change reports the offset in force when it began.
			return new Metadata()
					{
						DeviceId = data.Device.DeviceId,
						WearerId = data.WearerName,
						StartTime = DateTimeUtils.DateTimeToTimeStamp(data.StartTimeUtc),
						EndTime = DateTimeUtils.DateTimeToTimeStamp(data.EndTimeUtc),
						TimeZone = DateTimeUtils.TimezoneToUtcOffset(data.TimeZone, data.StartTimeUtc),
						Signature = data.Signature,
						SignatureAlgorithm = data.SignatureAlgorithm
					};
		}

		[HttpGet("/assets/media/{mediaId}")]
		public async Task<IActionResult> GetMedia(uint mediaId)
		{
			_logger.LogRequest(this, "Media ID: {mediaId}", mediaId);

			var mediaEntity = await _context.Media.FirstOrDefaultAsync(x => x.Id == mediaId);
			if (mediaEntity is null)
			{
				return NotFound(new Error(StringResources.ResKeyErrorMediaNotFound));
			}

			// Source is stored relative to the configured MediaLocation and is joined to it and
			// normalised to an absolute path here.
			var fileName = Path.GetFullPath(Path.Combine(_options.MediaLocation, mediaEntity.Source));
			var provider = new Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider();
			if (!provider.TryGetContentType(fileName, out string? contentType))
			{
				// Used when the file extension has no known content type.
				contentType = "application/force-download";
			}

			// The final argument turns on range processing, so clients can fetch part of a file
			// with a Range header.
			return PhysicalFile(fileName, contentType, Path.GetFileName(fileName), true);
		}

		[HttpPost("acknowledge_transfer")]
		public async Task<IActionResult> AcknowledgeTransfer(string nvrId, [FromBody] AcknowledgeTransferParameters parameters)
		{
			_logger.LogRequest(this, "NVR ID: {nvrId}\nAcknowledgements: {acknowledgements}\nFailures: {failures}", nvrId, parameters.Acknowledgements.ToLogString(), parameters.Failures.ToLogString());

			var nvr = await DatabaseUtils.UpdateNvrAsync(_context, nvrId);
			if (nvr is null)
			{
				return BadRequest(new Error(StringResources.ResKeyErrorMissingNvrId));
			}

			await ProcessAcknowledgementsAsync(nvr, parameters.Acknowledgements, true);
			await ProcessAcknowledgementsAsync(nvr, parameters.Failures, false);

			// A single save commits the rows from both passes together.
			await _context.SaveChangesAsync();

			return Ok();
		}

		/// <summary>
		/// A null list is allowed and does nothing, so a request may send only acknowledgements or
		/// only failures.
		/// </summary>
		private async Task ProcessAcknowledgementsAsync(NvrEntity nvr, IEnumerable<uint>? values, bool isSuccess)
		{
			if (values is null)
			{
				return;
			}

			foreach (var seq in values)
			{
				// An existing row for this NVR and media is reused and its IsSuccess is
				// overwritten, so repeated reports update it instead of adding a second row.
				var ack = await _context.Acknowledgements.FirstOrDefaultAsync(x => x.NvrId == nvr.Id && x.MediaId == seq);
				if (ack is null)
				{
					var mediaEntity = await _context.Media.FirstOrDefaultAsync(x => x.Id == seq);
					if (mediaEntity is null)
					{
						_logger.LogWarning(EventIds.AcknowledgementAddIssue, "Media for sequence number {seq} does not exist", seq);
						// An unknown sequence number is logged and skipped, and the remaining
						// numbers are still processed.
						continue;
					}

					ack = new AcknowledgementEntity()
							{
								MediaId = seq,
								NvrId = nvr.Id,
								IsSuccess = isSuccess
							};
					_context.Acknowledgements.Add(ack);
				}
				else
				{
					_logger.LogWarning(EventIds.AcknowledgementAddIssue, "Acknowledgement for nvr {nvrId} and sequence number {seq} already existed", nvr.Name, seq);
					ack.IsSuccess = isSuccess;
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					// The context and service are released only on an explicit Dispose call, not
					// from a finalizer.
					_context?.Dispose();
					_databaseService?.Dispose();
				}

				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
