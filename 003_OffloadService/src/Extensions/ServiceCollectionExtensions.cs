/*
 * Registers the offload service with dependency injection in one call: its options, file driver,
 * device manager, the services behind their interfaces, and the two background workers. It returns
 * the same collection so calls can be chained.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using OffloadService.Drivers;
using OffloadService.Helpers;
using OffloadService.Services;
using OffloadService.Workers;
using WebService.Contracts.Services;

namespace OffloadService.Extensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the offload service: its options (section OffloadServiceOptions), drivers,
        /// services and both workers. The host provides IDatabaseService and IScopedServiceFactory.
        /// </summary>
        public static IServiceCollection AddOffloadService(this IServiceCollection services, IConfiguration configuration)
        {
            // Binds the "OffloadServiceOptions" configuration section. A missing section binds to
            // null, and default options are used instead. The instance is registered once and
            // shared, so configuration changes after startup do not reach it.
            var options = configuration.GetSection(nameof(OffloadServiceOptions)).Get<OffloadServiceOptions>() ?? new OffloadServiceOptions();
            services.AddSingleton(options);

            services.AddSingleton<BW600FileDriver>();
            services.AddSingleton<DeviceManager>();
            // Scoped means one instance per DI scope. Singletons and hosted services cannot take
            // it in their constructors and must resolve it from a created scope.
            services.AddScoped<DeviceService>();
            // Transient registrations give each consumer a fresh instance.
            services.AddTransient<IApkService, ApkService>();
            services.AddTransient<ITranscodeService, TranscodeService>();
            services.AddTransient<IQuarantineService, QuarantineService>();

            // Hosted services start in registration order, so OffloadWorker starts before
            // AccessoryWorker.
            services.AddHostedService<OffloadWorker>();
            services.AddHostedService<AccessoryWorker>();

            return services;
        }
    }
}
