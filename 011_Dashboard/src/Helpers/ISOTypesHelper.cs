using Dashboard.Models;
using System.Collections.Generic;
using static Dashboard.Helpers.IsoHelper;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Crossfire 5.80 and newer ISOs can use a different number system to identify the type ISO they are.
    /// </summary>
    class ISOTypesHelper
    {
        public List<Feature> Features { get; }

        public List<Prerequisite> Prerequisites { get; }

        public IsoTypes isoType { get; }

        /// <summary>
        /// The lists are kept by reference, so later changes made by the caller show through
        /// Features and Prerequisites.
        /// </summary>
        public ISOTypesHelper(List<Feature> _Features, List<Prerequisite> _prerequisites, IsoTypes _isoType)
        {
            Features = _Features;
            Prerequisites = _prerequisites;
            isoType = _isoType;
        }




    }
}
