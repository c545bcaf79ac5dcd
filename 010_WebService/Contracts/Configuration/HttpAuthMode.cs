namespace WebService.Contracts.Configuration
{
    /// <summary>
    /// Authentication scheme the service asks callers for.
    /// </summary>
    public enum HttpAuthMode
    {
        None,
        Basic,
        Digest
    }
}
