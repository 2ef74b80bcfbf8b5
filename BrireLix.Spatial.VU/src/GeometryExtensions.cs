using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.VU
{
    public static class GeometryExtensions
    {
        #region bounds extensions

        /// <summary>
        /// Update layer bounds if this geometry has changed
        /// </summary>
        /// <param name="geo">geometry</param>
        /// <param name="oldBounds">old bounds</param>
        public static void UpdateLayerBounds(this Geometry geo, BoundingBox oldBounds)
        {
            // Only geometries whose Tag holds a DataRow can be traced to a layer; any other Tag
            // leaves the bounds unchanged.
            var dr = geo.Tag as System.Data.DataRow;
            if (dr != null)
            {
                var layer = Layer.FromObject(dr);
                if (layer != null)
                    layer.UpdateBounds(oldBounds, geo);
            }
        }
        /// <summary>
        /// Get the Layer that this geometry is on
        /// </summary>
        /// <param name="geo">geometry</param>
        /// <returns></returns>
        public static Layer GetLayer(this Geometry geo)
        {
            var dr = geo.Tag as System.Data.DataRow;
            return dr != null ? Layer.FromObject(dr) : null;
        }
        /// <summary>
        /// Get geometry column from a table
        /// </summary>
        /// <param name="dt">data table</param>
        /// <returns>geometry column</returns>
        public static System.Data.DataColumn GetGeometryColumn(this System.Data.DataTable dt)
        {
            // Returns the first column typed as Geometry, or null when the table has none.
            foreach (System.Data.DataColumn dc in dt.Columns)
            {
                if (dc.DataType == typeof(Geometry))
                    return dc;
            }
            return null;
        }
        /// <summary>
        /// Get index of geometry column in the table
        /// </summary>
        /// <param name="dt">data table</param>
        /// <returns>index of geometry column</returns>
        public static int GetGeometryColumnIndex(this System.Data.DataTable dt)
        {
            // Gives -1 when there is no geometry column, so callers must check before indexing.
            foreach (System.Data.DataColumn dc in dt.Columns)
            {
                if (dc.DataType == typeof(Geometry))
                    return dt.Columns.IndexOf(dc);
            }
            return -1;
        }
        #endregion
        #region API extensions
        /// <summary>
        /// Combines count geometries from startIndex by splitting the range in halves and
        /// recursing, so op nests to about log2(count) levels instead of a long chain. For example,
        /// count 5 splits into 2 and 3, and the 3 splits into 1 and 2.
        /// </summary>
        public static Geometry MultiOperation(this IList<Geometry> list, int startIndex, int count, Func<Geometry, Geometry, Geometry> op)
        {
            switch (count)
            {
                case 2:
                    return op(list[startIndex], list[startIndex + 1]);
                case 1:
                    return list[startIndex];
                case 0:
                    // An empty range gives Geometry.Null, and a single item is returned as it is
                    // without calling op.
                    return Geometry.Null;
                default:
                    int half = count / 2;
                    return op(MultiOperation(list, startIndex, half, op), MultiOperation(list, startIndex + half, count - half, op));
            }
        }
        #endregion
    }
}
