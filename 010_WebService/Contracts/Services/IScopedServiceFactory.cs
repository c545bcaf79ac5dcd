namespace WebService.Contracts.Services
{
    /// <summary>
    /// Creates a service in a scope of its own, released when the wrapper is disposed.
    /// </summary>
    public interface IScopedServiceFactory<TService>
    {
        IScopedServiceWrapper<TService> Create();
    }
}
