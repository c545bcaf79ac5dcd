/*
 * An authenticated ASP.NET Core API controller that manages device records stored through Entity
 * Framework. It sets wearer names, forgets undocked devices and reports encoder status. It reads
 * and stages encoder configuration, with the password encrypted at rest. It rewrites the
 * application settings file, and it accepts APK uploads as pending packages. Most write actions
 * only fill a device's pending fields (wearer name, config, package) and commit them with one
 * SaveChangesAsync call per request. All actions share the injected AppDbContext, which this
 * controller disposes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Logging;
using SharedUtils.Helpers;
using SharedUtils.Resources;
using WebService.Contracts.Configuration;
using WebService.Contracts.Parameters;
using WebService.Contracts.Results;
using WebService.Contracts.Results.Collections;
using WebService.Contracts.Services;
using WebService.Data;
using WebService.Extensions;
using WebService.Helpers;
using EventIds = WebService.Helpers.EventIds;

namespace WebService.Controllers
{
	/// <summary>
	/// With ApiController, the body parameters are bound from JSON, and an invalid model state is
	/// answered with an automatic 400 before any action here runs.
	/// </summary>
	[ApiController]
	[Authorize]
	[Route("api/dock_controller/v1/")]
	public class DockController : ControllerBase, IDisposable
	{
		/// <summary>
		/// The database context is injected per controller instance and released by Dispose, so it
		/// must not be used after the request ends.
		/// </summary>
		public DockController(WebServiceOptions options, IApkService apkService, ILogger<DockController> logger, AppDbContext context)
		{
			_options = options;
			_apkService = apkService;
			_logger = logger;
			_context = context;
		}

		[HttpPost("wearer")]
		[ProducesResponseType(200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<ActionResult> SetWearer([FromBody] SetWearerParameters parameters)
		{
			this.LogRequest(_logger, "Parameters: {parameters}", parameters.ToLogString());

			// Every missing field is collected before returning, so one 400 lists them all. For
			// example, with both fields absent the message holds two names joined by ", ".
			var missingParameters = new List<string>();
			if (String.IsNullOrWhiteSpace(parameters.DeviceId))
			{
				missingParameters.Add(parameters.GetJsonPropertyName(x => x.DeviceId));
			}

			// Only null is rejected here, so an empty or whitespace wearer name is accepted and
			// stored.
			if (parameters.WearerName == null)
			{
				missingParameters.Add(parameters.GetJsonPropertyName(x => x.WearerName));
			}

			if (missingParameters.Count > 0)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorMissingParameters, String.Join(", ", missingParameters))));
			}

			var device = await _context.Devices
				.FirstOrDefaultAsync(x => x.DeviceId == parameters.DeviceId);

			if (device == null)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDeviceNotFound, parameters.DeviceId)));
			}

			// Only the pending wearer name changes. The device is tracked by the context, so
			// SaveChangesAsync persists this assignment without an explicit Update call.
			device.PendingWearerName = parameters.WearerName;

			await _context.SaveChangesAsync();

			return Ok();
		}

		[HttpDelete("encoders/{deviceId}")]
		[ProducesResponseType(200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<ActionResult> ForgetDevice(string deviceId)
		{
			this.LogRequest(_logger, "Device ID: {deviceId}", deviceId);

			// The pending package and all devices bound to it are loaded eagerly, so the check
			// below can see every device sharing that package.
			var device = await _context.Devices
				.Include(x => x.PendingPackage).ThenInclude(x => x.Devices)
				.FirstOrDefaultAsync(x => x.DeviceId == deviceId);

			if (device == null)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDeviceNotFound, deviceId)));
			}

			// A docked device cannot be forgotten; the request fails with 400 and nothing is
			// removed.
			if (device.IsDocked)
			{
				return BadRequest(new Error(StringResources.ResKeyErrorCannotForgetDockedDevice));
			}

			_context.Devices.Remove(device);

			// If the device was the only one bound to its pending package, then delete that package as it is no longer needed (this should be an edge case)
			if (device.PendingPackage?.Devices.All(x => x.DeviceId == deviceId) == true)
			{
				_context.Packages.Remove(device.PendingPackage);
			}

			await _context.SaveChangesAsync();

			return Ok();
		}

		[HttpGet("encoders")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		public async Task<ActionResult<EncoderStatusCollection>> GetEncoders()
		{
			this.LogRequest(_logger);

			// The pending package is eagerly loaded with every device. An empty table yields an
			// empty Encoders list, not an error.
			var devices = await _context.Devices
				.Include(x => x.PendingPackage)
				.ToListAsync();

			return new EncoderStatusCollection
			{
				Encoders = devices
					.Select(x => DatabaseUtils.GenerateStatus(x))
					.ToList()
			};
		}

		[HttpGet("encoders/{deviceId}")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<ActionResult<EncoderStatus>> GetEncoder(string deviceId)
		{
			this.LogRequest(_logger);

			var device = await _context.Devices
				.Include(x => x.PendingPackage)
				.FirstOrDefaultAsync(x => x.DeviceId == deviceId);

			if (device == null)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDeviceNotFound, deviceId)));
			}

			return DatabaseUtils.GenerateStatus(device);
		}

		[HttpGet("encoder_config")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<ActionResult<EncoderConfigParameters?>> GetEncoderConfig([FromQuery(Name = "device_id")] string deviceId)
		{
			this.LogRequest(_logger);

			var device = await _context.Devices
				.FirstOrDefaultAsync(x => x.DeviceId == deviceId);

			if (device == null)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDeviceNotFound, deviceId)));
			}

			// A device with no stored config returns 200 with a null body rather than an error.
			if (String.IsNullOrEmpty(device.Config))
			{
				return (EncoderConfigParameters?)null;
			}

			// The stored JSON holds the password encrypted, as written by SetEncoderConfig, so it
			// is decrypted before returning and the response carries the plain password.
			var config = JsonSerializer.Deserialize<EncoderConfigParameters>(device.Config);
			config.Password = EncryptionUtils.DecryptText(config.Password);
			return config;
		}

		[HttpGet("pending_encoder_config")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<ActionResult<EncoderConfigParameters?>> GetPendingEncoderConfig([FromQuery(Name = "device_id")] string deviceId)
		{
			this.LogRequest(_logger);

			var device = await _context.Devices
				.FirstOrDefaultAsync(x => x.DeviceId == deviceId);

			if (device == null)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDeviceNotFound, deviceId)));
			}

			if (String.IsNullOrEmpty(device.PendingConfig))
			{
				return (EncoderConfigParameters?)null;
			}

			// Same decoding as GetEncoderConfig, but applied to the staged config that has not yet
			// taken effect on the device.
			var config = JsonSerializer.Deserialize<EncoderConfigParameters>(device.PendingConfig);
			config.Password = EncryptionUtils.DecryptText(config.Password);
			return config;
		}

		[HttpPost("encoder_config")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<ActionResult> SetEncoderConfig([FromBody] SetEncoderConfigParameters parameters)
		{
			this.LogRequest(_logger, "Devices: {devices}\nConfig:\n{config}", parameters.Devices, parameters.Config);

			// Undefined means the config property was absent from the request body, as opposed to
			// present but null.
			if (parameters.Config.ValueKind == JsonValueKind.Undefined)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorMissingParameters, parameters.GetJsonPropertyName(x => x.Config))));
			}

			// A null password is normalized to empty, so encryption always receives a string.
			if (String.IsNullOrEmpty(parameters.Password))
			{
				parameters.Password = String.Empty;
			}

			var deviceQuery = _context.Devices.AsQueryable();
			// A null or empty device list targets every device. With ["a","b"], only those rows
			// are selected, unknown IDs are silently skipped, and the request fails only when
			// nothing matches.
			if (parameters.Devices?.Any() == true)
			{
				var list = parameters.Devices.ToArray();
				deviceQuery = deviceQuery.Where(x => list.Contains(x.DeviceId));
			}

			var devices = await deviceQuery.ToListAsync();
			if (devices.Count == 0)
			{
				return BadRequest(new Error(StringResources.ResKeyErrorDevicesNotFound));
			}

			// This check runs after the device lookup, so a non-object config sent with no
			// matching devices reports devices-not-found first.
			if (parameters.Config.ValueKind != JsonValueKind.Object)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorNotJsonObject, parameters.Config.ValueKind)));
			}

			// This is a double check of what the android device will perform, so we can give early feedback
			if (!parameters.Config.ToString().Contains("\"^deviceConfiguration\""))
			{
				return BadRequest(new Error(StringResources.ResKeyErrorWrongConfigFormat));
			}

			// The config is serialized once, and that same string is assigned as PendingConfig to
			// every selected device.
			var deviceConfig = new EncoderConfigParameters
			{
				Password = EncryptionUtils.EncryptText(parameters.Password),
				Config = parameters.Config
			};
			var config = JsonSerializer.Serialize(deviceConfig);
			devices.ForEach(x => x.PendingConfig = config);

			await _context.SaveChangesAsync();

			return Ok();
		}

		[HttpPost("system_config")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public ActionResult SetSystemConfig([FromBody] SetSystemConfigParameters parameters)
		{
			this.LogRequest(_logger, "Parameters:\n{parameters}", parameters);

			if (parameters.Config.ValueKind == JsonValueKind.Undefined)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorMissingParameters, parameters.GetJsonPropertyName(x => x.Config))));
			}

			// Duplicate property names are rejected before anything is written to the settings
			// file.
			var duplicates = JsonUtils.FindDuplicates(parameters.Config);
			if (duplicates.Count > 0)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDuplicatedProperties, String.Join(", ", duplicates))));
			}

			try
			{
				// Only InvalidOperationException becomes a 400 with its message; other exceptions
				// propagate. Non-fatal problems are reported through the callback as warnings.
				FileUtils.UpdateAppSettings(parameters.Config, WebServiceOptions.DefaultMediaLocation, parameters.MergeWithExistingConfig, (Exception ex, string msg) => _logger.LogWarning(EventIds.SystemConfigIssue, ex, msg));
			}
			catch (InvalidOperationException ex)
			{
				return BadRequest(new Error(ex.Message));
			}

			if (WindowsServiceHelpers.IsWindowsService())
			{
				_logger.LogInformation(EventIds.SystemConfigChanged, "System config was updated; the Windows service will now restart");

				// Do this out-of-band, as we need the HTTP request to be finished before we can restart the service
				QueueServiceRestartAsync().ConfigureAwait(false);
			}
			else
			{
				_logger.LogWarning(EventIds.SystemConfigChanged, "System config was updated, but the changes won't take effect until the application is restarted");
			}

			return Ok();
		}

		[HttpPost("install_package")]
		[ProducesResponseType(typeof(EncoderStatus), 200)]
		[ProducesResponseType(typeof(Contracts.Results.Error), 400)]
		public async Task<IActionResult> InstallPackage(
			[FromQuery] string deviceId,
			#pragma warning disable CA1716 // Rename parameter apkFile
			IFormFile apkFile)
			#pragma warning restore CA1716 // Rename parameter apkFile
		{
			// The file may be absent, so its name is read null-safely. The null check comes only
			// after the device lookup.
			this.LogRequest(_logger, "File: {fileName}", apkFile?.FileName);

			var device = await _context.Devices
				.FirstOrDefaultAsync(x => x.DeviceId == deviceId);

			if (device == null)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorDeviceNotFound, deviceId)));
			}

			if (apkFile == null)
			{
				return BadRequest(new Error(StringResources.ResKeyErrorNoFileReceived));
			}

			byte[] data;
			// The whole upload is buffered in memory, and the same bytes feed parsing, the
			// checksum and storage.
			using (var ms = new MemoryStream())
			{
				await apkFile.CopyToAsync(ms);
				data = ms.ToArray();
			}

			Contracts.Models.ApkInfo info;
			try
			{
				// Any parsing exception is logged and mapped to the same 400 that an unparsable
				// version produces.
				info = await _apkService.GetApkInfoAsync(data);
			}
			catch (Exception ex)
			{
				_logger.LogInformation(EventIds.ApkParseIssue, ex, "Cannot parse APK info for file {fileName}", apkFile.FileName);
				return BadRequest(new Error(StringResources.ResKeyErrorCannotParseApkVersion));
			}

			if (info.PackageName != "com.beltevia.androidencoder")
			{
				return BadRequest(new Error(StringResources.ResKeyErrorApkNameMismatch));
			}

			// Version.TryParse needs two to four numeric parts: "1.2.3" parses, but "1.2.3-beta"
			// fails and returns 400.
			if (!Version.TryParse(info.Version, out var version))
			{
				return BadRequest(new Error(StringResources.ResKeyErrorCannotParseApkVersion));
			}

			// For example, with a minimum of 2.1.0 an upload of 2.0.5 is rejected, and the message
			// shows the minimum with three components.
			if (version < _options.MinimumPackageVersion)
			{
				return BadRequest(new Error(String.Format(StringResources.ResKeyErrorApkBelowMinimum, _options.MinimumPackageVersion.ToString(3))));
			}

			// Packages are deduplicated by checksum. Uploading identical bytes for several devices
			// reuses one stored package instead of inserting copies.
			var (checksum, _) = FileUtils.GetChecksum(data);

			var package = await _context.Packages
				.FirstOrDefaultAsync(x => x.Checksum == checksum);

			// The new entity is not added explicitly. It becomes reachable from the tracked device
			// at the assignment below, so SaveChangesAsync inserts it.
			if (package == null)
			{
				package = new PackageEntity
				{
					Version = info.Version!,
					Checksum = checksum,
					Content = new PackageContentEntity()
					{
						Data = data
					}
				};
			}

			// Although unlikely, we should still clean-up any old pending package that was not applied
			if (device.PendingPackageId != null)
			{
				var oldPackage = await _context.Packages
					.Include(x => x.Devices)
					.FirstOrDefaultAsync(x => x.Id == device.PendingPackageId);

				// The context returns the same tracked instance for the same row, so re-uploading
				// the current pending APK finds oldPackage identical to package and keeps it. An
				// old package is removed only when no other device uses it.
				if (!ReferenceEquals(oldPackage, package) && oldPackage?.Devices?.All(x => x.DeviceId == deviceId) == true)
				{
					_context.Packages.Remove(oldPackage);
				}
			}

			device.PendingPackage = package;

			// One SaveChangesAsync commits the old-package removal, any new package and the device
			// link together.
			await _context.SaveChangesAsync();

			return Ok();
		}

		/// <summary>
		/// Runs a hidden cmd process that waits ten seconds, then stops and starts the named
		/// Windows service. A non-zero exit code, such as from a failed stop, ends this whole
		/// process with code 1 so the service manager sees a failure.
		/// </summary>
		private async Task QueueServiceRestartAsync()
		{
			var info = new ProcessStartInfo
			{
				CreateNoWindow = true,
				FileName = @"cmd.exe",
				Arguments = @"/C timeout 10 && net stop ""JALBERIO Dock Controller Service"" && net start ""JALBERIO Dock Controller Service""",
				UseShellExecute = false,
				WindowStyle = ProcessWindowStyle.Hidden
			};

			var p = Process.Start(info);
			await p.WaitForExitAsync();
			
			if (p.ExitCode != 0)
			{
				_logger.LogWarning(EventIds.SystemConfigChanged, "Service could not be restarted, possibly due to lack of permissions. A service failure will be forced instead, which should trigger the service to restart");
				Environment.Exit(1);
			}
		}

		/// <summary>
		/// Repeated calls are no-ops because of _disposedValue. The context is disposed only on the
		/// explicit Dispose path, where disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					_context.Dispose();
				}

				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		private readonly WebServiceOptions _options;
		private readonly IApkService _apkService;
		private readonly ILogger _logger;
		/// <summary>
		/// A single context shared by every action in this controller instance, holding tracked
		/// entities until SaveChangesAsync.
		/// </summary>
		private readonly AppDbContext _context;
		private bool _disposedValue;
	}
}
