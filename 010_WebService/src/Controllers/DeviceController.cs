/*
 * Serves an authenticated HTTP GET that reports devices to a caller identified by an NVR ID. The
 * request is logged, then the ID is passed to the context's UpdateNvrAsync, and a null result ends
 * the call with a 400 error. Otherwise every stored device row is read and projected into the
 * response contract. The controller holds the database context it receives and disposes of it when
 * the controller itself is disposed.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using WebService.Data;
using WebService.Helpers;
using WebService.Extensions;
using Contracts = WebService.Contracts;
using ResultContracts = WebService.Contracts.Results;
using StringResources = SharedUtils.Resources.StringResources;

namespace WebService.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/venvr/v1/")]
    public class DeviceController
        : ControllerBase, IDisposable
    {
        #region Private Data Members
        private readonly ILogger _logger;
        private readonly AppDbContext _context;

        private bool _disposedValue;
        #endregion

        #region Public Constructors
        public DeviceController(
            ILogger<DeviceController> logger,
            AppDbContext context)
        {
            _logger = logger;
            _context = context;
        }
        #endregion

        #region Public Controller Methods
        [ProducesResponseType(typeof(ResultContracts.Collections.DeviceCollection), 200)]
        [ProducesResponseType(typeof(ResultContracts.Error), 400)]
        [HttpGet("list_devices")]
        public async Task<ActionResult<ResultContracts.Collections.DeviceCollection>>
            ListDevices(
            string nvrId)
        {
            _logger.LogRequest(this,
                "NVR ID: {nvrId}",
                 nvrId);

            // The property pattern matches only a non-null result, so a null from UpdateNvrAsync,
            // for any reason, returns the missing-NVR error before any device is read.
            if (await _context.UpdateNvrAsync(nvrId) is not { } nvrEntity)
            {
                return BadRequest(new ResultContracts.Error(
                       StringResources.ResKeyErrorMissingNvrId));
            }

            // Loads the whole Devices table with no filter, so every accepted NVR ID gets the same
            // device list.
            var devices = await _context.Devices.ToListAsync();

            return new ResultContracts.Collections.DeviceCollection
            {
                Devices = devices
                    .Select(x => new ResultContracts.Device
                    {
                        Id = x.DeviceId!,
                        Name = x.EncoderName!,
                        Model = x.Model!
                    })
                    .ToList()
            };
        }
        #endregion

        #region IDisposable implementation
        protected virtual void Dispose(
            bool disposing)
        {
            // The flag turns a second Dispose call into a no-op, so the context is disposed at
            // most once.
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
            // Call the protected overload with disposing true
            Dispose(true);

            // Remove the object from the GC's finalizer queue because Dispose 
            // has been called
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
