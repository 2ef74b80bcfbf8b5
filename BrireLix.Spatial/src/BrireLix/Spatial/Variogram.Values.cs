/*
 * Flattens the variogram's nested bucket collection into one lazy sequence of VariogramBucket
 * values.
 */
using BrireLix.Algorithms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Experimental variogram object
    /// </summary>
    [Serializable]
    [Description("Experimental variogram object")]
    [SpatialType(IsMining = true)]
    [TypeConverter(typeof(VarioToSBFConverter))]
    [XmlSchemaProvider("MySchema")]
    public partial class Variogram : IBinarySerialize, IXmlSerializable, INullable
    {
        /// <summary>
        /// Walks _Buckets three levels deep, outermost first, and yields each innermost bucket in
        /// order. Empty inner collections contribute nothing.
        /// </summary>
        public IEnumerable<VariogramBucket> Values
        {
            get
            {
                foreach (var o in _Buckets)
                {
                    foreach (var i in o)
                    {
                        foreach (var c in i)
                        {
                            yield return c;
                        }
                    }
                }
            }
        }
    }
}
