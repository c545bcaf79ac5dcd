/*
 * Keeps one static table of install operations keyed by id, filled the first time Operations is
 * read. The double-checked lock lets concurrent first readers load it only once. Every caller then
 * gets the same dictionary instance, so a change such as IsSelectedToRun is seen everywhere. The
 * table holds one pre-install entry, the collation fix, which is not selected by default.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dashboard.Models
{
    public class InstallOperations
    {
        private static readonly object _locker = new object();
        private static readonly Dictionary<InstallOperationId, InstallOperation> _operations = new Dictionary<InstallOperationId, InstallOperation>();

        public static Dictionary<InstallOperationId, InstallOperation> Operations
        {
            get
            {
                if (!_operations.Any())
                {
                    lock (_locker)
                    {
                        if (!_operations.Any())
                        {
                            LoadInstallOperations();
                        }
                    }
                }
                return _operations;
            }
        }

        private static void LoadInstallOperations()
        {
            // Clearing first means a reload starts from an empty table, since Add would throw on
            // an id that is already present.
            _operations.Clear(); 

            List<InstallOperation> installOperations = new List<InstallOperation>
            {
                new InstallOperation
                {
                    InstallOperationId = InstallOperationId.CollationFix,
                    IsSelectedToRun = false,
                    WarningMessage = Properties.Resources.SQLExpressCollationToolWarning,
                    InstallOperationType = InstallOperationTypes.PreInstall
                }
            };
            foreach (var installOperation in installOperations)
            {
                // Each key is the operation's own id, so each id can appear only once.
                _operations.Add(installOperation.InstallOperationId, installOperation);
            }
        }
    }
}
