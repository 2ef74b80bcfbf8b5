/*
 * Pulls Geometry values out of the geometry column of a DataSet, found by GeoColumnIndex, lazily
 * and row by row. A missing column (index -1) gives an empty sequence, and cells that are not a
 * Geometry, such as DBNull, are skipped. The public methods differ only in the flag they filter
 * on: Highlighted, Visible, or none.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Various iterators for extracting Geometry objects from DataSets
    /// </summary>
    public static partial class DataSetExtensions
    {
        /// <summary>
        /// Return an enumeration of Geometry objects from this DataSet
        /// </summary>
        private static IEnumerable<Geometry> Geometries(System.Data.DataSet dataSet, bool highlightedOnly, bool visibleOnly)
        {
            int geoIndex = GeoColumnIndex(dataSet);
            if (geoIndex==-1)
                yield break;
            foreach (System.Data.DataRow row in dataSet.AsEnumerable())
            {
                Geometry geo = row[geoIndex] as Geometry;
                if (geo == null)
                    continue;
                // The two flags combine with AND; with both false every Geometry cell is returned.
                if ((highlightedOnly == true) && (geo.Highlighted == false))
                    continue;
                if ((visibleOnly == true) && (geo.Visible == false))
                    continue;
                yield return geo;
            }
        }
        private static IEnumerable<Geometry> Geometries(System.Data.DataSet dataSet)
        {
            int geoIndex = GeoColumnIndex(dataSet);
            if (geoIndex == -1)
                yield break;
            foreach (System.Data.DataRow row in dataSet.AsEnumerable())
            {
                // Only the type check filters here; no row state or flag is examined.
                Geometry geo = row[geoIndex] as Geometry;
                if (geo == null)
                    continue;
                yield return geo;
            }
        }

        /// <summary>
        /// Walks the table's Rows and drops rows marked Deleted or Detached, so added, modified and
        /// unchanged rows all pass.
        /// </summary>
        private static IEnumerable<System.Data.DataRow> ModifiedRows(System.Data.DataTable dataTable)
        {
            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                if ((row.RowState == System.Data.DataRowState.Deleted) || (row.RowState == System.Data.DataRowState.Detached))
                    continue;
                yield return row;
            }
        }

        public static IEnumerable<Geometry> HighlightedGeometries(this System.Data.DataSet dataSet)
        {
            int geoIndex = GeoColumnIndex(dataSet);
            if (geoIndex == -1)
                yield break;
            foreach (System.Data.DataRow row in dataSet.AsEnumerable())
            {
                Geometry geo = row[geoIndex] as Geometry;
                // The null check comes first, so Highlighted is never read on a missing cell.
                if ((geo == null) || (geo.Highlighted == false))
                    continue;
                yield return geo;
            }
        }

        public static IEnumerable<Geometry> NonDeletedGeometries(this System.Data.DataSet dataSet)
        {
            // Relays to the unfiltered Geometries overload, so the result is every row from
            // AsEnumerable that has a Geometry cell.
            return Geometries(dataSet);
        }

        public static IEnumerable<Geometry> VisibleGeometries(this System.Data.DataSet dataSet)
        {
            int geoIndex = GeoColumnIndex(dataSet);
            if (geoIndex == -1)
                yield break;
            foreach (System.Data.DataRow row in dataSet.AsEnumerable())
            {
                Geometry geo = row[geoIndex] as Geometry;
                if ((geo == null) || (geo.Visible == false))
                    continue;
                yield return geo;
            }
        }
    }
}
