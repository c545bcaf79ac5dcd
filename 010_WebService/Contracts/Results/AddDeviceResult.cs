namespace WebService.Contracts.Results
{
    /// <summary>
    /// Outcome of registering a docked device: its database identifier and whether it was known.
    /// </summary>
    public class AddDeviceResult
    {
        public int Sequence { get; set; }

        public bool IsDuplicated { get; set; }
    }
}
