using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrireLix.Spatial.Tesselation
{
    /// <summary>
    /// Static class to list tesselation algorithms.  To add a new tesselator
    /// simply add it to the list
    /// </summary>
    public static class TesselatorList
    {
        /// <summary>
        /// Returns a read only collection of tesselation objects representing
        /// all the tesselation algorithms implemented
        /// </summary>
        public static ReadOnlyCollection<ITesselator> TesselatorItems
        {
            // Each read builds new instances, so tesselators obtained from different reads do not
            // share state.
            get
            {
                List<ITesselator> retval = new List<ITesselator>();
                retval.Add(new RectangleTesselator());
                retval.Add(new HexagonTesselator());
                return retval.AsReadOnly();
            }
        }
    }
}
