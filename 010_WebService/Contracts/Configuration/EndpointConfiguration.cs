namespace WebService.Contracts.Configuration
{
    /// <summary>
    /// One entry of HttpServer:Endpoints. A secure endpoint takes its certificate from a store
    /// (StoreName and StoreLocation) or a file (FilePath and Password).
    /// </summary>
    public class EndpointConfiguration
    {
        public string Scheme { get; set; }

        public string Host { get; set; }

        public int? Port { get; set; }

        public string StoreName { get; set; }

        public string StoreLocation { get; set; }

        public string FilePath { get; set; }

        public string Password { get; set; }
    }
}
