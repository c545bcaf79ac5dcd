/*
 * Base for known issues that can be detected and optionally fixed automatically. Subclasses supply
 * the defect number, the fix flags, a detection check and a fix. IssueFound runs the detection
 * lazily under a per-instance lock and caches the answer. The cache is never reset, so IssueFound
 * keeps its first answer even after FixIssue succeeds.
 */
using Dashboard.Helpers;

namespace Dashboard.Models
{
    internal abstract class KnownIssue
    {
        private object _locker = new object();
        /// <summary>
        /// Null means not checked yet. If DoesIssueExist throws, the field stays null and the next
        /// read tries again.
        /// </summary>
        private bool? _issueFound = null;



        internal bool IssueFound
        {
            get
            {
                if (!_issueFound.HasValue)
                {
                    lock (_locker)
                    {
                        if (!_issueFound.HasValue)
                        {
                            _issueFound = DoesIssueExist();
                        }
                    }
                }
                return _issueFound.Value;
            }
        }

        internal abstract int DefectNumber { get; }

        internal abstract bool HasAutoFix { get; }

        internal abstract bool ContinueOnFixError { get; }

        protected abstract bool DoesIssueExist();

        internal abstract bool FixIssue(out string errorMessage);
    }
}
