using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.Controls
{
    public partial class frmGeoColumnSpecs
    {
        /// <summary>The loader editors hand in the layer's field list (DataSourceComputedValue.FieldNames: name and type); the names are offered.</summary>
        public void SetAllowedColumns(List<Tuple<string, Type>> fields)
        {
            SetAllowedColumns(fields.Select(f => f.Item1).ToList());
        }
    }
}
