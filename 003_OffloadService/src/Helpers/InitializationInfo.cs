namespace OffloadService.Helpers
{
    /// <summary>
    /// What the initialization of a docked device read from it.
    /// </summary>
    public class InitializationInfo
    {
        public string EncoderName { get; set; } = "";

        public string WearerName { get; set; } = "";
    }
}
