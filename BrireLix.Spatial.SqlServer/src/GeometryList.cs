/*
 * A List<Geometry> subtype with no members of its own, adding only a NestedObjectConverter type
 * converter attribute.
 */
using System.Collections.Generic;


namespace BrireLix.Spatial.SqlServer
{
    [System.ComponentModel.TypeConverter(typeof(NestedObjectConverter))]
    public class GeometryList : System.Collections.Generic.List<Geometry>
    {
        public GeometryList()
            : base()
        {            
        }
        

    }
}
