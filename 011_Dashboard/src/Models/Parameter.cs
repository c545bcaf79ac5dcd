/*
 * Holds one setup parameter as a named string value, with its data type, password flag, build
 * platform and command-line settings.
 */
using System.Collections.Generic;
using Dashboard.Helpers;
using Microsoft.Deployment.WindowsInstaller.Package;
using Dashboard;

namespace Dashboard.Models
{
    /// <summary>
    /// Class for setup parameter, basically name-to-value string
    /// </summary>
    public class Parameter
    {
        internal string CommandLineDescription { get; set; }

        internal bool IgnoreForCommandLine { get; set; }

        /// <summary>
        /// Per-component format strings. Other code also keys on them: SqlServerUpgradeTest picks
        /// the SqlServer parameter that has no VictorExpress entry.
        /// </summary>
        public Dictionary<ComponentId, string> ComponentFormat = new Dictionary<ComponentId, string>();

        internal string DataType { get; set; }

        internal bool IsPassword;

        public string Value;

        public ParameterNames Name;

        internal Build_Platform Platform;

        public Parameter() : base() { }

    }
}
