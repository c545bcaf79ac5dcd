using Microsoft.Extensions.DependencyInjection;
using WebService.Contracts.Services;

namespace WebService.Services
{
    /// <summary>
    /// Scoped service factory
    /// </summary>
    /// <typeparam name="TService">The type of the service.</typeparam>
    /// <seealso cref="WebService.Contracts.Services.IScopedServiceFactory&lt;TService&gt;" />
    public class ScopedServiceFactory<TService> : IScopedServiceFactory<TService>
    {
        /// <summary>
        /// The service scope factory
        /// </summary>
        private readonly IServiceScopeFactory _serviceScopeFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopedServiceFactory{TService}"/> class.
        /// </summary>
        /// <param name="serviceScopeFactory">The service scope factory.</param>
        public ScopedServiceFactory(IServiceScopeFactory serviceScopeFactory)
        {
            _serviceScopeFactory = serviceScopeFactory;
        }

        /// <summary>
        /// Creates a scoped service wrapper.
        /// </summary>
        /// <returns>The scoped service wrapper.</returns>
        IScopedServiceWrapper<TService> IScopedServiceFactory<TService>.Create()
        {
            // Every call opens a new scope, so each caller gets its own instance of a scoped
            // service such as a database context, and must dispose the wrapper to release it.
            var serviceScope = _serviceScopeFactory.CreateScope();
            // GetService returns null for an unregistered type instead of throwing.
            var service = serviceScope.ServiceProvider.GetService<TService>();

            // The wrapper takes ownership of the scope and disposes it.
            return new ScopedServiceWrapper<TService>(serviceScope, service);
        }
    }
}
