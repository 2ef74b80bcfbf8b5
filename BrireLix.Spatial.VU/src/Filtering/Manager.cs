/*
 * Decides which rows of a layer's data are hidden by filters and passes that state on to the
 * layer's geometry. Filters are found by scanning open WinForms forms plus the
 * ExternalFilterhandlers set for IFormDataFilter instances whose DataFiltered is the same object
 * as the data source. A row counts as filtered only when every matching filter marks it.
 * UpdateLayerVisibility applies that flag to each row of a displayed layer's DataTable or IRowSet,
 * and recurses into the layers of DataTable child relations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Tabular;

namespace BrireLix.Spatial.VU.Filtering
{
    public static partial class Manager
    {
        /// <summary>
        /// Lets filters that are not open forms take part; because this is a set, adding the same
        /// handler twice has no effect.
        /// </summary>
        public static readonly HashSet<IFormDataFilter> ExternalFilterhandlers = new HashSet<IFormDataFilter>();

        public static IEnumerable<IFormDataFilter> GetFilterFormsFor(DataTable dt)
        {
            List<IFormDataFilter> lifh = new List<IFormDataFilter>();
            // Casting dt to object makes == a reference comparison, so only filters bound to this
            // exact table match, and a form that is also registered here is added twice.
            foreach (object iif in Application.OpenForms.Cast<object>().Concat(ExternalFilterhandlers))
            {
                IFormDataFilter fdf = iif as IFormDataFilter;
                if (fdf != null && fdf.DataFiltered == (object)dt)
                {
                    lifh.Add(fdf);
                }
            }
            return lifh;
        }

        public static IEnumerable<IFormDataFilter> GetFilterFormsFor(IRowSet rs)
        {
            List<IFormDataFilter> lifh = new List<IFormDataFilter>();
            foreach (object iif in Application.OpenForms.Cast<object>().Concat(ExternalFilterhandlers))
            {
                IFormDataFilter fdf = iif as IFormDataFilter;
                if (fdf != null && fdf.DataFiltered == (object)rs)
                {
                    lifh.Add(fdf);
                }
            }
            return lifh;
        }

        /// <summary>
        /// Maps a DataRow to its position in its table, the index filters work with; a row that is
        /// not in the table's Rows gives −1.
        /// </summary>
        public static bool IsRowFiltered(this IFormDataFilter flt, DataRow dr)
        {
            return flt.IsRowFiltered(dr.Table.Rows.IndexOf(dr));
        }

        /// <summary>
        /// Returns true only if every filter marks the row, stopping at the first that does not; a
        /// null or empty sequence returns true, so with no filters every row counts as filtered.
        /// </summary>
        private static bool IsRowFilteredByAll(int index, IEnumerable<IFormDataFilter> filts)
        {
            bool filtered = true;
            if (filts != null)
            {
                foreach (IFormDataFilter ifh in filts)
                {
                    if (!ifh.IsRowFiltered(index))
                    {
                        filtered = false;
                        break;
                    }
                }
            }
            return filtered;
        }
        /// <summary>
        /// An IRow uses its own Index, and anything that is neither a DataRow nor an IRow is
        /// reported as unfiltered.
        /// </summary>
        public static bool IsFiltered(object robj, IEnumerable<IFormDataFilter> filts)
        {
            DataRow dr = robj as DataRow;
            if (dr != null)
                return IsRowFilteredByAll(dr.Table.Rows.IndexOf(dr), filts);
            else
            {
                IRow row = robj as IRow;
                if (row != null)
                    return IsRowFilteredByAll(row.Index, filts);
            }
            return false;
        }

        public static void UpdateLayerVisibility(Layer layer)
        {
            if (layer == null)
            {
                return;
            }
            // Counts are reset even for hidden layers, which get no further processing.
            layer.ResetThemeCounts();

            if (layer.Display)
            {
                DataTable dt = (layer.Data as DataTable);
                if (dt != null)
                {
                    IEnumerable<IFormDataFilter> fdfs = (GetFilterFormsFor(layer.Data as DataTable));
                    try
                    {
                        lock (dt)
                        {
                            int rc = dt.Rows.Count;
                            // i is the table position and advances past deleted rows too, so
                            // filter indices stay aligned with Rows; a pending cancellation stops
                            // the loop, and the remaining rows are not visited.
                            for (int i = 0; i < rc; ++i)
                            {
                                if (layer.Loader != null &&
                                    layer.Loader.IsCancellationPending == true)
                                {
                                    break;
                                }
                                DataRow dr = dt.Rows[i];
                                if (dr.RowState != DataRowState.Deleted)
                                {
                                    bool filtered = IsRowFilteredByAll(i, fdfs);
                                    layer.SetGeometryAttributesFromTable(dr, true, filtered);
                                }
                            }
                        }
                        // Child relations are followed after the lock is released, even when the
                        // loop was cancelled; a relation back to the same table is skipped so the
                        // method does not recurse into itself, and child tables without a layer
                        // are ignored.
                        foreach (DataRelation dr in dt.ChildRelations)
                        {
                            Layer l = Layer.FromObject(dr.ChildTable);
                            if (l != null && dr.ChildTable != dt)
                            {
                                UpdateLayerVisibility(l);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including one from a child layer, is wrapped with its
                        // message and stack trace, so a failure in a nested layer ends up inside
                        // nested SpatialVUExceptions.
                        throw new SpatialVUException("Failed to update layer visibility :" + ex.Message + "\r\n" + (ex.StackTrace), ex);
                    }
                }
                else
                {
                    IRowSet rs = layer.Data as IRowSet;
                    if (rs != null)
                    {
                        IEnumerable<IFormDataFilter> fdfs = (GetFilterFormsFor(layer.Data as IRowSet));
                        try
                        {
                            lock (rs)
                            {
                                // For row sets the filter index is the enumeration position rather
                                // than IRow.Index, and no child relations are followed.
                                int i = 0;
                                foreach (IRow dr in rs)
                                {
                                    if (layer.Loader != null &&
                                        layer.Loader.IsCancellationPending == true)
                                    {
                                        break;
                                    }
                                    bool filtered = IsRowFilteredByAll(i, fdfs);
                                    layer.SetGeometryAttributesFromTable(dr, true, filtered);
                                    ++i;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new SpatialVUException("Failed to update layer visibility :" + ex.Message + "\r\n" + (ex.StackTrace), ex);
                        }
                    }
                }
            }
        }
    }
}
