using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections;
using ProjNet.CoordinateSystems;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A Variogram is a set of average distances of points in the original set (pair, then increment distance, paired)
    /// </summary>
    [TypeConverter(typeof(VariogramSpecConverter))]
    public partial class Variogram : IBinarySerialize, IXmlSerializable, INullable
    {
        #region Bucket enumeration
        /// <summary>Lists every bucket of the variogram</summary>
        public IEnumerable<VariogramBucket> AllBuckets()
        {
            // Buckets are nested two levels deep before the bucket itself, so all three loops are
            // flattened here. Empty outer or inner lists simply yield nothing. Yielding is lazy,
            // so changes to the buckets during enumeration affect what is returned.
            foreach (var outer in this._Buckets)
                foreach (var list in outer)
                    foreach (var value in list)
                        yield return value;
        }
        #endregion
    }
}
