/*
 * Holds one parsed switch: its name, optional value and attached sub-switches.
 */
using System.Collections.Generic;

namespace Dashboard.Helpers
{
    internal class Argument
    {
        internal string Name;

        internal string Value;

        internal List<Argument> SubArguments = new List<Argument>();
    }
}
