/*
 * Describes one install operation: its id, whether it is selected to run, a warning text and its
 * type.
 */
namespace Dashboard.Models
{
    public class InstallOperation
    {
        public InstallOperationId InstallOperationId { get; set; }
        public bool IsSelectedToRun { get; set; }
        public string WarningMessage { get; set; }
        public InstallOperationTypes InstallOperationType { get; set; }
    }
}
