using System;
using System.Data;
using BrireLix.Spatial;
namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Inverse aggregator class. This class provides some methods 
    /// for spatial windows that aggregate data in a sliding window
    /// </summary>
    public class InverseAggregator
    {
        private DataTable table;
        private Octree<DataRow> index;
        private int geoIdx;

        /// <summary>
        /// Inverse Aggregator class
        /// </summary>
        public InverseAggregator()
        {
        }

        /// <summary>
        /// This is the table that the aggregator is bound to
        /// </summary>
        public DataTable Table
        {
            get
            {
                return table;
            }
            set
            {
                // Setting the table rebuilds the spatial index right away, so rows added to the
                // table later are not in the index.
                table = value;
                if (table != null)
                {
                    geoIdx = table.GeoColumnIndex();
                    if(geoIdx==-1)
                    {
                        throw new SpatialVUException("Inverse Aggregator table must have a geometry column");
                    }
                    index = table.BuildSpatialIndex(false);
                }
            }
        }

        /// <summary>
        /// A 2D spatial summation of all records within a radius.
        /// </summary>
        /// <param name="point">F2D base point</param>
        /// <param name="radius">The radius</param>
        /// <param name="colIndex">Index of the value to aggregate</param>
        /// <returns></returns>
        public double SumAboutPoint2D(SPoint2D point, double radius, int colIndex)
        {
            double sum = 0;
            double latMin = point.X - radius;
            double latMax = point.X + radius;
            double lonMin = point.Y - radius;
            double lonMax = point.Y + radius;
            // The box spans the full Z range of the index, so the search filters in 2D only.
            double aMin = index.ActualBounds.Lower.Z;
            double aMax = index.ActualBounds.Upper.Z;
            BoundingBox def = new BoundingBox(latMin, lonMin, aMin, latMax, lonMax, aMax);
            // The box is only a coarse filter; each row is then checked against the exact radius
            // from the projected centroid.
            foreach (DataRow row in index.TouchingBounds(def))
            {
                Geometry geo = row[geoIdx] as Geometry;
                object o = row[colIndex];
                // Rows with a null value or a non-geometry cell are skipped and add nothing.
                if (o != DBNull.Value && geo != null)
                {
                    if (geo.Centroid().BasePoint3D.Project().DistanceTo(point) <= radius)
                        sum += Convert.ToDouble(o);
                }
            }
            return sum;
        }

        /// <summary>
        /// A 2D spatial search for a point subject to an aggregation value
        /// </summary>
        /// <param name="point">F2D base point</param>
        /// <param name="value">The aggregation value to search for</param>
        /// <param name="max">The maximum aggregation value</param>
        /// <param name="column">Index of the value to aggregate</param>
        /// <param name="tolerance">The search tolerance</param>
        /// <returns></returns>
        public double RadiusAtAggregationValue2D(SPoint2D point, double value, double max, int column, double tolerance)
        {
            // The sum never falls as the radius grows, so the radius for a target sum is searched
            // between 0 and half the index bounds' size.
            return GeometryOps.GetInverseIncreasingFunction(
                    (x) => SumAboutPoint2D(point, x, column),
                    0, 
                    index.ActualBounds.Size()/2, 
                    0, 
                    max, 
                    value, 
                    tolerance,
                    index.ActualBounds.Size()/2/10000);
            
            
        }



    }
}
