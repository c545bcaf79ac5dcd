using System;
using Microsoft.Extensions.DependencyInjection;
using WebService.Contracts.Services;

namespace WebService.Services
{
    /// <summary>
    /// Scoped service wrapper
    /// </summary>
    /// <typeparam name="TService">The type of the service.</typeparam>
    /// <seealso cref="WebService.Contracts.Services.IScopedServiceWrapper&lt;TService&gt;" />
    public class ScopedServiceWrapper<TService> : IScopedServiceWrapper<TService>, IDisposable
    {
        /// <summary>
        /// The service scope
        /// </summary>
        private readonly IServiceScope _scope;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopedServiceWrapper{TService}"/> class.
        /// </summary>
        /// <param name="scope">The service scope.</param>
        /// <param name="service">The service.</param>
        public ScopedServiceWrapper(IServiceScope scope, TService service)
        {
            // Disposing this scope also disposes the services resolved in it, Service included.
            _scope = scope;

            Service = service;
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        public TService Service { get; }

        #region Dispose Pattern Members

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Service must not be used after this, as its scope has been disposed.
                    _scope.Dispose();
                }

                // The flag makes a second Dispose call do nothing.
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
