using System;

namespace WebService.Contracts.Services
{
    /// <summary>
    /// A scoped service and the scope that owns it.
    /// </summary>
    public interface IScopedServiceWrapper<TService> : IDisposable
    {
        TService Service { get; }
    }
}
