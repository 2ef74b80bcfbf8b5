/*
 * Fills columns of a target table with values gathered from the rows of a source table whose
 * geometries intersect each target geometry. Callers set both tables and the aggregation items,
 * either as a list or as a comma-separated spec, and then call PerformAggregation. For each target
 * geometry, candidates come from the source's spatial index by bounding box and are then filtered
 * by true intersection. Each item then updates one column of the target row, and the column is
 * created on first use. Progress counters and a cancel flag are shared fields, so PercentProgress
 * and CancelAggregation act on the run in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace BrireLix.Spatial.SqlServer.Aggregation
{
    public class Aggregator
    {
        /// <summary>
        /// Backing field for SourceDataTable; PerformAggregation does nothing if it is null or is
        /// the same table as dest.
        /// </summary>
        DataTable source;
        DataTable dest;
        /// <summary>
        /// Set by CancelAggregation and reset at the start of each run; it is read once per
        /// intersecting source geometry, not between target geometries.
        /// </summary>
        bool cancel = false;
        /// <summary>
        /// progTotal is the number of target geometries. progDone is incremented on entering each
        /// target, so the one being processed already counts as done.
        /// </summary>
        int progTotal = 0;
        int progDone = 0;

        IList<AggregationItem> aggregations;

        public Aggregator()
        {
        }

        public DataTable SourceDataTable
        {
            get { return source; }
            set { source = value; }
        }

        public DataTable TargetDataTable
        {
            get { return dest; }
            set { dest = value; }
        }

        public IList<AggregationItem> Aggregations
        {
            get { return aggregations; }
            set { aggregations = value; }
        }
        /// <summary>
        /// The getter joins each item's ToString with commas. The setter splits on every comma and
        /// rebuilds items with FromString, so an item's text form must contain no comma to
        /// round-trip.
        /// </summary>
        public string AggregationSpec
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (AggregationItem ai in Aggregations)
                {
                    if (sb.Length > 0)
                        sb.Append(',');
                    sb.Append(ai.ToString());
                }
                return sb.ToString();
            }
            set
            {
                string[] aggs = value.Split(new char[] { ',' });
                // An existing list is cleared in place rather than replaced, so other holders of
                // the same list instance see the new items.
                if (Aggregations == null)
                    Aggregations = new List<AggregationItem>();
                Aggregations.Clear();
                foreach (string agg in aggs)
                {
                    AggregationItem ai = new AggregationItem();
                    ai.FromString(agg);
                    Aggregations.Add(ai);
                }
            }
        }

        /// <summary>
        /// Integer percent that truncates, e.g. 3 of 8 done gives 300 / 8 = 37; before any run, or
        /// with no target geometries, it returns 0.
        /// </summary>
        public int PercentProgress()
        {
            if (progTotal <= 0)
                return 0;
            return (progDone * 100) / progTotal;
        }
        /// <summary>
        /// aggregate destination table from the source table, using a 
        /// spatial (intersects) relationship between destination geometry and source geometry
        /// </summary>
        public void PerformAggregation(bool selectedOnly=false)
        {
            // Missing inputs return silently without an exception and leave the target untouched.
            if (SourceDataTable == null || TargetDataTable == null || SourceDataTable == TargetDataTable || Aggregations == null)
                return;
            // Load mode suspends notifications, index upkeep and constraints while cells are
            // written; it must be ended on both the normal and the cancel exit.
            TargetDataTable.BeginLoadData();
            cancel = false;
            if  (selectedOnly == false)
                  new List<Geometry>(source.AllGeometries());
            else
                  new List<Geometry>(source.AllGeometries().Where(r => r.Selected));
            DataRow destRow;
            int sourceColIndex, destColIndex;
            AggregationItem ag;
            string vstring;
            DataRow sourceRow;
            int overlaps;
            double overlaps_work;
            int j;
            double wt;
            double poly_area;
            Octree<Geometry> sourceOctree;
            double perc;
            double intersect_area;
            // Each geometry's Tag carries its owning DataRow, which is how results and source
            // values are tied back to table rows.
            List<Geometry> destGeoms = new List<Geometry>(dest.AllGeometries());
            // Areas are computed only when at least one item is proportional; otherwise every
            // weight stays 1.
            bool proportionalAnyCheck = Aggregations.Any(r => r.Proportional == true);

            // An existing source index is reused; one is built only when none exists.
            sourceOctree = source.GetGeometryIndex();
            if (sourceOctree == null)
                sourceOctree = source.BuildGeometrySpatialIndex(false);

            progTotal = destGeoms.Count;
            progDone = 0;

            foreach (Geometry destGeo in destGeoms)
            {
                
                progDone++;
                overlaps = 0;
                overlaps_work = 0;
                destRow = destGeo.Tag as DataRow;
                // Bounding boxes can touch without the shapes meeting, so each candidate is
                // checked for an actual intersection next.
                foreach (Geometry sourceGeo in sourceOctree.TouchingBounds(destGeo.Bounds()))
                {
                    if (destGeo.Intersection(sourceGeo).IsNull)
                        continue;
                    if (selectedOnly && !sourceGeo.Selected)
                        continue;
                    // Cancelling ends load mode and returns, leaving the target table with
                    // partial results.
                    if (cancel == true)
                    {
                        TargetDataTable.EndLoadData();
                        return;
                    }
                    sourceRow = sourceGeo.Tag as DataRow;
                    // overlaps counts the accepted source geometries for this target so far; Count
                    // and the running Average both read it.
                    overlaps++;
                    wt = 1.0;
                    intersect_area = 1.0; poly_area = 1.0;
                    perc = 1.0;

                    // perc is the share of the source geometry lying inside the target, e.g. area
                    // 10 with an intersection of 4 gives 0.4. A source with zero area gets weight
                    // 0.
                    if (proportionalAnyCheck)
                    {
                        poly_area = sourceGeo.Area();
                        intersect_area =  sourceGeo.Intersection(destGeo).Area();
                        if (poly_area > 0.0)
                            perc = intersect_area / poly_area;
                        else
                            perc = 0;
                    }
                    // Sum of fractions for a proportional Count, e.g. 0.4 + 1.0 = 1.4; with no
                    // proportional items it equals overlaps.
                    overlaps_work += perc;
               
                    for (j = 0; j < Aggregations.Count; j++)
                    {
                        ag = Aggregations[j];

                        wt = ag.Proportional ? perc : 1;
                        // The column is created the first time it is needed: string for
                        // Concatenate and Distinct, double otherwise. An existing column keeps its
                        // type.
                        if (TargetDataTable.Columns.Contains(ag.NewName) == false)
                        {
                            // check aggregation type to see if we can easily determine the destdatatype and column type
                            if (ag.Aggregation == AggregationEnum.Concatenate  || ag.Aggregation == AggregationEnum.Distinct)
                                TargetDataTable.Columns.Add(ag.NewName, typeof(System.String)); 
                            else
                                TargetDataTable.Columns.Add(ag.NewName, typeof(System.Double));
                        }
                        // Precondition: ag.Field must name a source column, because the type check
                        // below indexes the column for every aggregation, Count included.
                        sourceColIndex = SourceDataTable.Columns.IndexOf(ag.Field);
                        destColIndex = TargetDataTable.Columns.IndexOf(ag.NewName);
                       
                        // Only double or decimal source columns take these four aggregations; an
                        // int column, for example, leaves the target cell unset.
                        if (typeof(double).IsAssignableFrom(SourceDataTable.Columns[sourceColIndex].DataType) 
                                || SourceDataTable.Columns[sourceColIndex].DataType == typeof(decimal) )
                        {
                            switch (ag.Aggregation)
                            {
                                // The first value starts the total and later values add to it,
                                // e.g. 5 at weight 1 and then 3 at weight 0.5 give 6.5.
                                case AggregationEnum.Sum:
                                    if (destRow[destColIndex] == DBNull.Value || destRow[destColIndex] == null)
                                        destRow[destColIndex] = Convert.ToDouble(sourceRow[sourceColIndex]) * wt;
                                    else
                                        destRow[destColIndex] = Convert.ToDouble(destRow[destColIndex]) + Convert.ToDouble(sourceRow[sourceColIndex]) * wt;
                                    break;
                                // Running mean over overlaps: the old mean times the previous
                                // count, plus the new weighted value, divided by the new count.
                                // E.g. 4 and then 10 give (4·1 + 10) / 2 = 7.
                                case AggregationEnum.Average:
                                    if (destRow[destColIndex] == DBNull.Value || destRow[destColIndex] == null)
                                        destRow[destColIndex] = Convert.ToDouble(sourceRow[sourceColIndex]) * wt;
                                    else
                                        destRow[destColIndex] = ((Convert.ToDouble(destRow[destColIndex]) * (overlaps - 1)) + Convert.ToDouble(sourceRow[sourceColIndex]) * wt) / overlaps;
                                    break;
                                case AggregationEnum.Maximum:
                                    // The weighted value decides the comparison and is what
                                    // gets stored.
                                    if (destRow[destColIndex] == DBNull.Value || destRow[destColIndex] == null || Convert.ToDouble(destRow[destColIndex]) < (Convert.ToDouble(sourceRow[sourceColIndex])*wt) )
                                        destRow[destColIndex] = Convert.ToDouble(sourceRow[sourceColIndex]) * wt;
                                    break;
                                // Mirrors Maximum: the weighted value is compared and stored.
                                case AggregationEnum.Minimum:
                                    if (destRow[destColIndex] == DBNull.Value || destRow[destColIndex] == null || Convert.ToDouble(destRow[destColIndex]) > (Convert.ToDouble(sourceRow[sourceColIndex])*wt))
                                        destRow[destColIndex] = Convert.ToDouble(sourceRow[sourceColIndex]) * wt;
                                    break;
                            }
                        }
                        switch (ag.Aggregation)
                        {
                            // Rewritten on each overlap with the running total, so it ends at the
                            // full count for this target, or at the fraction sum when
                            // proportional.
                            case AggregationEnum.Count:
                                if (ag.Proportional == true)
                                    destRow[destColIndex] = overlaps_work;
                                else   
                                    destRow[destColIndex] = overlaps;
                                break;
                            // Non-blank values are appended in visit order with ';' and without
                            // weighting; duplicates are kept, e.g. "A" then "B" then "A" gives
                            // "A;B;A".
                            case AggregationEnum.Concatenate:
                                vstring = sourceRow[sourceColIndex].ToString();
                                if (String.IsNullOrWhiteSpace(vstring))
                                    break;
                                if (!string.IsNullOrWhiteSpace(destRow[destColIndex].ToString()))
                                    vstring = destRow[destColIndex].ToString() + ";" + vstring;
                                destRow[destColIndex] = vstring;
                                break;
                            // Like Concatenate, but a value already present as a whole
                            // ';'-separated entry is skipped.
                            case AggregationEnum.Distinct:
                                vstring = sourceRow[sourceColIndex].ToString();
                                // Whole entries are compared, so a value contained in a longer
                                // stored entry is still added.
                                if(String.IsNullOrWhiteSpace(vstring) == false && destRow[destColIndex].ToString().Split(';').Contains(vstring) == false)
                                {
                                    if (!string.IsNullOrWhiteSpace(destRow[destColIndex].ToString()))
                                        vstring = destRow[destColIndex].ToString() + ";" + vstring;
                                    destRow[destColIndex] = vstring;
                                }
                                break;
                        }

                    }
                }
             }
            TargetDataTable.EndLoadData();
        }

        /// <summary>
        /// The flag takes effect at the next intersecting source geometry the running aggregation
        /// reaches.
        /// </summary>
        public void CancelAggregation()
        {
            cancel = true;
        }
    }
}
