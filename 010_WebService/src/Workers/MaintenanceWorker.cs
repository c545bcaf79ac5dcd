using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using SharedUtils.Helpers;
using WebService.Contracts.Configuration;
using WebService.Contracts.Services;
using WebService.Data;
using WebService.Extensions;
using WebService.Helpers;

namespace WebService.Workers
{
    /// <summary>
    /// Background service to perform maintenance tasks like database cleanup.
    /// </summary>
    public class MaintenanceWorker : BackgroundService
    {
        private readonly IScopedServiceFactory<AppDbContext> _contextFactory;
        private readonly ILogger _logger;
        private readonly WebServiceOptions _options;

        /// <summary>
        /// Constructor to create servie instance.
        /// </summary>
        /// <param name="contextFactory">Database context.</param>
        /// <param name="logger">Service logger.</param>
        /// <param name="options">Application configuration.</param>
        public MaintenanceWorker(IScopedServiceFactory<AppDbContext> contextFactory, ILogger<MaintenanceWorker> logger, WebServiceOptions options)
        {
            _contextFactory = contextFactory;
            _logger = logger;
            _options = options;
        }

        /// <summary>
        /// Maintenance worker that check for NVRs that haven't been updated in a while (offline for an extended period).
        /// The NVRs are removed from the queue and any media not yet sent to them will be removed for the NVR detected.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // On cancellation Task.Delay throws OperationCanceledException outside the try block.
            // That ends the loop without logging an error.
            while (!stoppingToken.IsCancellationRequested)
            {
                // delay at the top to occur immediately before trying to job upon start
                await Task.Delay(_options.MaintenanceInterval, stoppingToken);

                // Failures are logged and the loop continues, so one bad pass does not stop
                // maintenance.
                try
                {
                    await RunMaintenanceAsync();
                }
                catch (Exception e)
                {
                    _logger.LogError(EventIds.SystemIssue, e, "There was an error running the database maintenance operations");
                }
            }
        }

        /// <summary>
        /// Executes the maintenance operation.
        /// </summary>
        public async Task RunMaintenanceAsync()
        {
            using IScopedServiceWrapper<AppDbContext> wrapper = _contextFactory.Create();
            // The order matters: inactive NVRs go first, so they are no longer required to
            // acknowledge media in the next step.
            AppDbContext context = wrapper.Service;

            // deletes NVRs that haven't checked in in a while
            await DeleteOldNvrsAsyc(context);

            // deletes media that has been fully acknowledged or does not have any NVRs associated with it
            await DeleteAcknowledgedMediaAsync(context);

            // deletes upload records that are considered "old" by the duplicate check policy (these take up a lot of storage writes over time)
            await DeleteOldUploadsAsync(context);
        }

        private async Task DeleteOldNvrsAsyc(AppDbContext context)
        {
            // the idle (timeout) period for an NVR before it is removed
            DateTime latestTime = DateTime.UtcNow - _options.NvrInactivityPeriod;

            // deletes NVRs that are inactive
            var inactive = await context.NVRs.Where(x => x.LastRequest < latestTime).ToListAsync();
            // Nothing is saved or logged when no NVR is idle.
            if (inactive.Count != 0)
            {
                context.NVRs.RemoveRange(inactive);
                await context.SaveChangesAsync();

                _logger.LogInformation(EventIds.NvrRemoved, "The following NVRs were removed from the system due to inactivity: {nvrs}",
                    inactive.Select(x => "'" + x.Name + "'").ToLogString());
            }
        }

        private async Task DeleteAcknowledgedMediaAsync(AppDbContext context)
        {
            // gets a list of active NVRs
            var nvrs = await context.NVRs.Select(x => x.Id).ToListAsync();

            // does not remove any media acknowledgments if nothing is registered
            if (nvrs.Count == 0)
            {
                // An empty list would make All() true for every item and delete all acknowledged
                // media. This return prevents that.
                _logger.LogWarning(EventIds.NoNvr, "There are no active NVRs detected. No media deletion will be performed to avoid accidental deletion of data");
                return;
            }

            // gets a list of all media that has been fully acknowledged
            // the on-disk media will be deleted afterwards to declutter the system (media is always kept with at least 1 NVR)
            var media = await context.Media.Where(x => x.Acknowledgements.Any()).Include(x => x.Acknowledgements).ToListAsync();
            // Only media with at least one acknowledgement is loaded, so unacknowledged media is
            // never deleted here. For example, NVRs {1,2} with acks {1} is kept, while acks
            // {1,2,3} is deleted because extra acks are ignored.
            foreach (MediaEntity item in media)
            {
                // makes sure all NVRs have acknowledged the piece of media before removing it
                if (nvrs.All(nvrId => item.Acknowledgements.Any(ack => ack.NvrId == nvrId)))
                {
                    // removes the media metadata from the database
                    context.Media.Remove(item);
                    // Saved per item, so the row is gone before the file delete. If the file
                    // delete fails, the file stays on disk with no record.
                    await context.SaveChangesAsync();

                    // removes media from the disk
                    var fullPath = System.IO.Path.Combine(_options.MediaLocation, item.Source);
                    // A failed file delete is only a warning, and the loop moves on to the next
                    // item.
                    try
                    {
                        await FileUtils.DeleteFileAsync(fullPath);
                        _logger.LogInformation(EventIds.MediaRemoved, "Deleted media '{source}' as it has been acknowledged by all NVRs", item.Source);
                    }
                    catch (Exception e)
                    {
                        _logger.LogWarning(EventIds.MediaRemoveIssue, "Could not delete old media '{path}' from the disk ({exceptionType}: {exceptionMessage})", fullPath,
                            e.GetType().Name, e.Message);
                    }
                }
            }
        }

        private async Task DeleteOldUploadsAsync(AppDbContext context)
        {
            // With a 7-day period, every record created at least 7 days before this pass is
            // removed.
            DateTime latestDate = DateTime.UtcNow.Add(-_options.DuplicateCheckPeriod);

            // The comparison is inclusive, so a record exactly at the cutoff is removed.
            var uploads = await context.Uploads.Where(x => x.CreationTimeUtc <= latestDate).ToListAsync();
            if (uploads.Count == 0)
                return;

            context.Uploads.RemoveRange(uploads);
            try
            {
                // On failure the context is discarded with the wrapper, so the same records are
                // tried again next pass.
                await context.SaveChangesAsync();
                _logger.LogInformation(EventIds.UploadsRemoved, "Deleted {count} old upload records", uploads.Count);
            }
            catch (Exception e)
            {
                _logger.LogWarning(EventIds.UploadsRemoveIssue, e, "Could not delete upload records");
            }
        }
    }
}
