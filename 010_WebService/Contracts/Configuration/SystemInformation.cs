namespace WebService.Contracts.Configuration
{
    /// <summary>
    /// Facts about this installation, set by the installer (SystemInformation:Serial).
    /// </summary>
    public class SystemInformation
    {
        public string Serial { get; set; }
    }
}
