using System.Threading;
using System.Threading.Tasks;

namespace OffloadService.Helpers
{
    /// <summary>
    /// The running offload of one connected device.
    /// </summary>
    public class OffloadTask
    {
        public string SerialNumber { get; set; } = "";

        public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();

        public Task Task { get; set; } = Task.CompletedTask;
    }
}
