using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrireLix.Spatial.VU.Aggregation
{
    /// <summary>
    /// A layer aggregator aggregates geometries from a source layer into geometries in a target layer
    /// </summary>
    public partial class LayerAggregator
    {
        /// <summary>
        /// A layer aggregator allows the aggregation of geometries from a source layer
        /// to a destination layer, using the geometry area as weights.
        /// </summary>
        public LayerAggregator() { }

        /// <summary>
        /// The input layer containing geometries to aggregate to the target geometries
        /// </summary>
        public Layer SourceLayer { get => sourceLayerRef; set => sourceLayerRef = value; }
        /// <summary>
        /// The output layer to aggregate into
        /// </summary>
        public Layer TargetLayer { get => targetLayerRef; set => targetLayerRef = value; }
        /// <summary>
        /// A list of fields to aggregate
        /// </summary>
        public IList<AggregationDataField> Aggregations { get => aggregationList; set => aggregationList = value; }

        /// <summary>
        /// The members below PerformAggregation carry state between it and the rest of this partial
        /// class, so only one aggregation can run on an instance at a time.
        /// </summary>
        private Layer sourceLayerRef;
        private Layer targetLayerRef;
        private IList<AggregationDataField> aggregationList;

        /// <summary>
        /// Set from CancelAggregation and read inside the aggregation loop; it is reset at the
        /// start of each run.
        /// </summary>
        private bool cancelRequested = false;
        private int totalTargetCount = 0;
        private int processedTargetCount = 0;

        /// <summary>
        /// Calculates the percent progress of the current operation based on the total items in the target
        /// and the count of items completed.
        /// </summary>
        /// <returns>The percent progress of the current operation</returns>
        public int PercentProgress()
        {
            if (totalTargetCount <= 0) return 0;
            // Integer percent, rounded down; for example 7 of 30 targets done gives 700 / 30 = 23.
            return (processedTargetCount * 100) / totalTargetCount;
        }

        /// <summary>
        /// Performs the aggregation, using an IRaster LayerLoader value, or an inexact
        /// geometry intersection and the areal sizes of intersecting areas
        /// </summary>
        /// <param name="selectedOnly">Determines if only the selected source geometries will be used</param>
        /// <exception cref="SpatialVUException">If a named field within the aggregation spec cannot be found in the table</exception>
        public void PerformAggregation(bool selectedOnly = false)
        {
            // Aggregating a layer into itself is refused, as are missing layers or specs; the call
            // then just returns without changing anything.
            if ((sourceLayerRef == null) || (targetLayerRef == null) || (sourceLayerRef == targetLayerRef) || (aggregationList == null)) return;

            DataTable targetData = targetLayerRef.Data as DataTable;
            DataTable sourceData = sourceLayerRef.Data as DataTable;
            if ((targetData == null) || (sourceData == null)) return;

            // Load mode and event suppression are turned off again in the finally block, also after
            // a cancel or an exception.
            targetData.BeginLoadData();
            targetData.RespondToEvents(false);
            try
            {

            cancelRequested = false;

            // make a list of the target geometries

            List<Geometry> targetGeometries = new List<Geometry>(targetLayerRef.AllGeometries);

            // Make a list of the source geometries, either all of them
            // or only the selected ones

            IList<Geometry> sourceGeometries;
            if (!selectedOnly)
            {
                sourceGeometries = new List<Geometry>(sourceLayerRef.AllGeometries);
            }
            else
            {
                sourceGeometries = sourceLayerRef.HighlightedGeometries();
            }

            // Overlap areas are only computed when at least one field is proportional; otherwise
            // every hit weighs 1.
            bool needWeightings = aggregationList.Any(x => x.Proportional);

            // determine the bounds of the contained grids

            BoundingBox bounds = new BoundingBox { Empty = true };
            // Bounds cover only the chosen source geometries, so the index built from them holds
            // just those.
            foreach (Geometry g in sourceGeometries) bounds.UnionWithBox(g.Bounds());

            // Reset state from a previous run so that a vector source does not reuse raster data
            // and a raster source does not reuse the index.
            GeometryIndex = null;
            ImageColumns = 0;
            ImageRows = 0;
            PolygonTagRow = null;
            SPoint3D basePoint = default(SPoint3D);
            SPoint3D xStepSize = default(SPoint3D);
            SPoint3D yStepSize = default(SPoint3D);

            Raster = sourceLayerRef.Loader as IRaster;
            if (Raster != null)
            {
                // If the source is a grid aggregation, then pull the data for each needed aggregated channel
                // According to the pixel value at its centre

                sourceData = new DataTable();
                Dictionary<int, double[]> rasterValues = new Dictionary<int, double[]>();
                foreach (var aggregation in aggregationList)
                {
                    sourceData.Columns.Add(aggregation.Field, typeof(double));
                    // The raster image number is read from the field name after its first five
                    // characters; a field name not in that form throws here.
                    int image = int.Parse(aggregation.Field.Substring(5));

                    double[] valueList;
                    if (!rasterValues.TryGetValue(image, out valueList))
                    {
                        // Image values are fetched once for each image number; basePoint and the
                        // step vectors come from the last fetch and describe the pixel grid.
                        valueList = Raster.ImageValues(0, image, Math.Max(Raster.Width(0), Raster.Height(0)), out basePoint, out xStepSize, out yStepSize, out ImageColumns, out ImageRows);
                    }
                    aggregation.ImageValues = valueList;
                }
                PolygonTagRow = sourceData.NewRow();
            }
            else
            {
                Raster = null;

                // Build a spatial index (in the same coordinate spaces) to speed up the search

                GeometryIndex = new Octree<Geometry>(bounds);
                foreach (Geometry r in sourceGeometries) GeometryIndex.Add(r.Bounds(), r);
            }

            // loop over all the target geometries and for each aggregation

            totalTargetCount = targetGeometries.Count;
            processedTargetCount = 0;

            // A reusable five-vertex ring that stands in for one pixel when the source is a
            // raster; its tag row carries that pixel's values.
            ClipPolygon = new Polygon(new LineString[] { new LineString(new SPoint2D[5]) });
            PolygonVertices = (ClipPolygon.ExteriorRing() as LineString).VertexList;
            ClipPolygon.Tag = PolygonTagRow;

            // calculate the size and axes of the pixels

            LengthA = xStepSize.Length();
            LengthB = yStepSize.Length();
            // Unit pixel axes and origin projections, used to map between world points and pixel
            // columns and rows. Without a raster the step vectors stay zero, so the lengths are 0
            // and these divisions give NaN, which only the raster path reads.
            UnitAxisA = xStepSize / LengthA;
            UnitAxisB = yStepSize / LengthB;
            AxisAProjection = UnitAxisA.Project();
            AxisBProjection = UnitAxisB.Project();
            OriginProjection = basePoint.Project();
            OriginDotA = basePoint.Dot(UnitAxisA);
            OriginDotB = basePoint.Dot(UnitAxisB);

            foreach (Geometry weightingObject in targetGeometries)
            {
                // Counted before any work, so the progress count includes the target being
                // processed.
                processedTargetCount++;

                int sourceCount = 0;
                double totalWeighting = 0;
                int[] averageCounts = new int[aggregationList.Count];

                DataRow targetRow = weightingObject.Tag as DataRow;

                foreach (Geometry sourceGeometry in HitSetFor(weightingObject.Bounds()))
                {
                    Geometry inter = weightingObject.Intersection(sourceGeometry);

                    if (inter.IsNull == false)
                    {
                        // Cancel is checked only when an intersection is found; the early return
                        // still re-enables events on the target table.
                        if (cancelRequested) return;

                        SourceRow = sourceGeometry.Tag as DataRow;

                        sourceCount++;

                        double orgArea = 1, intArea = 1, weighting = 1;

                        if (needWeightings)
                        {
                            orgArea = sourceGeometry.Area();
                            intArea = inter.Area();

                            if (orgArea > 0)
                            {
                                // Weighting is the fraction of the source inside the target: a
                                // source of area 10 with 4 inside weighs 0.4. A zero-area source
                                // weighs 0.
                                weighting = intArea / orgArea;
                            }
                            else
                            {
                                weighting = 0;
                            }
                        }

                        // Sum up the total weighting

                        totalWeighting += weighting;

                        // Now compute each of the aggregations required

                        for (int i = 0; i < aggregationList.Count; i++)
                        {
                            CurrentAggregation = aggregationList[i];

                            // Non-proportional fields take weighting 1, so the full source value
                            // counts even where the overlap is partial.
                            double value = CurrentAggregation.Proportional ? weighting : 1;

                            // Create the target column if it does not exist

                            if (targetData.Columns.Contains(CurrentAggregation.NewName) == false)
                            {
                                // Aggregations of Concatenate and Distinct would use columns of string types,
                                // like others which would use numbers.
                                if (CurrentAggregation.Aggregation == AggregationEnum.Concatenate ||
                                    CurrentAggregation.Aggregation == AggregationEnum.Distinct)
                                {
                                    targetData.Columns.Add(CurrentAggregation.NewName, typeof(string));
                                }
                                else
                                {
                                    targetData.Columns.Add(CurrentAggregation.NewName, typeof(double));
                                }
                            }

                            // Get the column indexes of the source and target aggregation columns
                            int sc = sourceData.Columns.IndexOf(CurrentAggregation.Field);
                            int tc = targetData.Columns.IndexOf(CurrentAggregation.NewName);
                            if (sc < 0) throw new SpatialVUException(Properties.Resources.LayerAggregator_CanNotFindSourceColumn + CurrentAggregation.Field + Properties.Resources.LayerAggregator_InTable + sourceData.TableName);
                            if (tc < 0) throw new SpatialVUException(Properties.Resources.LayerAggregator_CanNotFindColumn + CurrentAggregation.NewName + Properties.Resources.LayerAggregator_InTable + targetData.TableName);

                            // If we are aggregating numeric values, then compute and set the data rows
                            // for the aggregations

                            if (typeof(double).IsAssignableFrom(sourceData.Columns[sc].DataType) || sourceData.Columns[sc].DataType == typeof(decimal))
                            {
                                double dv;
                                object sourceValue = SourceRow[sc];
                                if (sourceValue == DBNull.Value) continue;
                                dv = Convert.ToDouble(sourceValue);
                                if (Double.IsNaN(dv)) continue;

                                switch (CurrentAggregation.Aggregation)
                                {
                                    case AggregationEnum.Sum:
                                        targetRow[tc] = targetRow[tc] == DBNull.Value || targetRow[tc] == null ? dv * value : Convert.ToDouble(targetRow[tc]) + dv * value;
                                        break;

                                    case AggregationEnum.Average:
                                        // Running mean over the sources that have a value for
                                        // this field; for example a previous mean of 4 over 1
                                        // source plus a new 10 gives (4*1 + 10)/2 = 7.
                                        averageCounts[i]++;
                                        targetRow[tc] = targetRow[tc] == DBNull.Value || targetRow[tc] == null ? dv * value : (Convert.ToDouble(targetRow[tc]) * (averageCounts[i] - 1) + dv * value) / averageCounts[i];
                                        break;

                                    case AggregationEnum.Maximum:
                                        // The comparison uses the weighted value, and the
                                        // weighted value is what gets stored.
                                        if (targetRow[tc] == DBNull.Value || targetRow[tc] == null || Convert.ToDouble(targetRow[tc]) < dv * value)
                                        {
                                            targetRow[tc] = dv * value;
                                        }
                                        break;

                                    case AggregationEnum.Minimum:
                                        if (targetRow[tc] == DBNull.Value || targetRow[tc] == null || Convert.ToDouble(targetRow[tc]) > dv * value)
                                        {
                                            targetRow[tc] = dv * value;
                                        }
                                        break;

                                    case AggregationEnum.InFlow:
                                        {
                                            // Contains returning 1 is taken as inside. o and d say
                                            // whether the line starts or ends in the target, and
                                            // o_d says whether the direction column holds the
                                            // forward value.
                                            bool o = weightingObject.Contains(sourceGeometry.StartPoint()) == 1;
                                            bool d = weightingObject.Contains(sourceGeometry.EndPoint()) == 1;
                                            bool o_d = GetDirectionValue(ref SourceRow, ref CurrentAggregation) == CurrentAggregation.DirectionForwardValue;

                                            // Inflow is a line entering the target in its stated
                                            // direction, or a line with neither end inside. Flow
                                            // cases add the raw value with no weighting.
                                            if ((o_d && d && !o) || (!d && !o) || (!o_d && !d && o))
                                            {
                                                targetRow[tc] = targetRow[tc] == DBNull.Value || targetRow[tc] == null ? dv : Convert.ToDouble(targetRow[tc]) + dv;
                                            }
                                        }
                                        break;

                                    case AggregationEnum.OutFlow:
                                        {
                                            bool o = weightingObject.Contains(sourceGeometry.StartPoint()) == 1;
                                            bool d = weightingObject.Contains(sourceGeometry.EndPoint()) == 1;
                                            bool o_d = GetDirectionValue(ref SourceRow, ref CurrentAggregation) == CurrentAggregation.DirectionForwardValue;

                                            if ((o_d && o && !d) || (!d && !o) || (!o_d && d && !o))
                                            {
                                                targetRow[tc] = targetRow[tc] == DBNull.Value || targetRow[tc] == null ? dv : Convert.ToDouble(targetRow[tc]) + dv;
                                            }
                                        }
                                        break;

                                    case AggregationEnum.NetInFlow:
                                        {
                                            bool o = weightingObject.Contains(sourceGeometry.StartPoint()) == 1;
                                            bool d = weightingObject.Contains(sourceGeometry.EndPoint()) == 1;
                                            bool o_d = GetDirectionValue(ref SourceRow, ref CurrentAggregation) == CurrentAggregation.DirectionForwardValue;
                                            if ((o_d && d && !o) || (!d && !o) || (!o_d && !d && o))
                                            {
                                                targetRow[tc] = targetRow[tc] == DBNull.Value || targetRow[tc] == null ? dv : Convert.ToDouble(targetRow[tc]) + dv;
                                            }
                                            // Net inflow adds the inflow cases and subtracts the
                                            // outflow cases; a line with neither end inside
                                            // matches both, so it adds and then takes away the
                                            // same value.
                                            if ((o_d && !d && o) || (!d && !o) || (!o_d && d && !o))
                                            {
                                                targetRow[tc] = targetRow[tc] == DBNull.Value || targetRow[tc] == null ? -dv : Convert.ToDouble(targetRow[tc]) - dv;
                                            }
                                        }
                                        break;
                                }
                            }

                            // Only count data items vs. the values for the item

                            switch (CurrentAggregation.Aggregation)
                            {
                                case AggregationEnum.Count:
                                    if (CurrentAggregation.Proportional)
                                    {
                                        // Count is overwritten with the running totals on every
                                        // hit, so the last hit sets the final value.
                                        targetRow[tc] = totalWeighting;
                                    }
                                    else
                                    {
                                        targetRow[tc] = sourceCount;
                                    }
                                    break;

                                case AggregationEnum.Concatenate:
                                    {
                                        string v = SourceRow[sc].ToString();
                                        if (!String.IsNullOrWhiteSpace(v))
                                        {
                                            // Parts are joined with the comma resource string,
                                            // with no separator before the first value.
                                            if (!String.IsNullOrWhiteSpace(targetRow[tc].ToString()))
                                            {
                                                v = targetRow[tc].ToString() + Properties.Resources.LayerAggregator_Comma + v;
                                            }
                                            targetRow[tc] = v;
                                        }
                                    }
                                    break;

                                case AggregationEnum.Distinct:
                                    {
                                        string v = SourceRow[sc].ToString();

                                        // Only concatelate the values for a feature if it does not exist already in the Distinct list

                                        if (!String.IsNullOrWhiteSpace(v)
                                            && !targetRow[tc].ToString().Split(new[] { Properties.Resources.LayerAggregator_Comma }, StringSplitOptions.None).Contains(v))
                                        {
                                            if (!String.IsNullOrWhiteSpace(targetRow[tc].ToString()))
                                            {
                                                v = targetRow[tc].ToString() + Properties.Resources.LayerAggregator_Comma + v;
                                            }
                                            targetRow[tc] = v;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            }
            finally
            {
            // Enable recalculation events

            targetData.RespondToEvents(true);
            targetData.EndLoadData();
            }
        }

        /// <summary>
        /// Aborts the current aggregation operation as soon as possible
        /// </summary>
        public void CancelAggregation()
        {
            cancelRequested = true;
        }

        /// <summary>
        /// A DBNull direction becomes the empty string, which only matches an empty forward value.
        /// </summary>
        static string GetDirectionValue(ref DataRow sourceRow, ref AggregationDataField currentAggregation)
        {
            object value = sourceRow[currentAggregation.DirectionColumnName];
            if (value == DBNull.Value) value = string.Empty;
            return value.ToString();
        }

        private IRaster Raster;
        private DataRow SourceRow;
        private Octree<Geometry> GeometryIndex;
        private SPoint3D UnitAxisA;
        private SPoint3D UnitAxisB;
        private double OriginDotA;
        private double OriginDotB;
        private double LengthA;
        private int ImageColumns;
        private double LengthB;
        private int ImageRows;
        private SPoint2D AxisAProjection;
        private SPoint2D AxisBProjection;
        private SPoint2D OriginProjection;
        private Point2DList PolygonVertices;
        private Polygon ClipPolygon;
        private DataRow PolygonTagRow;
        private AggregationDataField CurrentAggregation;
    }
}
