/*
 * Fills a regular 3D grid with inverse-distance weighted values of a layer's table fields, as the
 * GridData builder run on the background worker. It takes one centroid sample per tagged geometry,
 * builds the grid from the form's base point, cell sizes and counts, and adds one double variable
 * per requested field. At each grid point the nearby samples are ranked once, then each field is
 * weighed separately. The finished grid and its description are left for the completion callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using BrireLix.Spatial.VU.Aggregation;

namespace BrireLix.Spatial.Controls
{
    public partial class LayerOperations
    {
        /// <summary>
        /// The gridding builder: each grid point of the form's grid gets, for each data field, the
        /// inverse-distance weighted mean (power Exponent) of the field's values at the centroids of
        /// the layer's geometries (all, or the selected ones) within SearchRadius, taking at most
        /// MaxToConsider nearest values. With fewer than MinToConsider values the point is missing
        /// (NaN), or 0 when UseZeroForMissingValues is set. The grid goes to _Grid.
        /// </summary>
        void CreateNewLayerFromGridData(BackgroundWorker worker, DoWorkEventArgs e)
        {
            VU.Layer layer = _Layer;
            if (!(layer.Data is DataTable))
            {
                SetError("Layer does not have a supported data source for this operation");
                Cancel();
                return;
            }
            GridDataParameters pars = _frmLayerOps.GridDataPars;
            if (pars.GridDataFields.Count == 0 || pars.GridCellsX < 1 || pars.GridCellsY < 1)
            {
                SetError("No fields or grid cells to grid");
                Cancel();
                return;
            }

            var samples = new List<KeyValuePair<SPoint3D, DataRow>>();
            foreach (Geometry g in pars.SelectedGeometries ? layer.HighlightedGeometries() : new List<Geometry>(layer.AllGeometries))
            {
                // Null geometries and geometries whose Tag is not a DataRow supply no sample.
                if (g != null && g.Tag is DataRow row)
                    samples.Add(new KeyValuePair<SPoint3D, DataRow>(g.Centroid().UnderlyingPoint, row));
            }

            // A GridCellsZ of zero or less still gives one layer of points.
            int nz = Math.Max(1, pars.GridCellsZ);
            var grid = new GridZ(pars.GridBasePoint, new SPoint3D(pars.GridCellSizes.X, 0, 0), new SPoint3D(0, pars.GridCellSizes.Y, 0),
                new SPoint3D(0, 0, pars.GridCellSizes.Z), pars.GridCellsX, pars.GridCellsY, nz);
            // A set NewName only names the variable; values are still read from the source column
            // named by Field.
            var variables = pars.GridDataFields.Select(f => grid.Variables.Add<double>(string.IsNullOrEmpty(f.NewName) ? f.Field : f.NewName)).ToList();
            // A radius or maximum count of zero or less means no limit.
            double radius = pars.SearchRadius > 0 ? pars.SearchRadius : double.MaxValue;
            int maxCount = pars.MaxToConsider > 0 ? pars.MaxToConsider : int.MaxValue;

            for (int ix = 0; ix < grid.NX; ix++)
            {
                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (worker.WorkerReportsProgress)
                        worker.ReportProgress((int)(100.0 * ix / grid.NX));
                }
                for (int iy = 0; iy < grid.NY; iy++)
                {
                    for (int iz = 0; iz < nz; iz++)
                    {
                        SPoint3D p = grid.GetPoint(ix, iy, iz);
                        // Take is applied before null values are skipped, so a row with a null in
                        // one field still uses one of the maxCount places for that field.
                        var near = samples.Select(s => new KeyValuePair<double, DataRow>(s.Key.DistanceTo(p), s.Value))
                            .Where(s => s.Key <= radius).OrderBy(s => s.Key).Take(maxCount).ToList();
                        for (int f = 0; f < variables.Count; f++)
                        {
                            string field = pars.GridDataFields[f].Field;
                            double sum = 0, weights = 0;
                            int count = 0;
                            foreach (var s in near)
                            {
                                object v = s.Value[field];
                                if (v == null || v == DBNull.Value)
                                    continue;
                                double value = Convert.ToDouble(v);
                                count++;
                                // A sample on the grid point decides the value by itself.
                                if (s.Key == 0)
                                {
                                    sum = value;
                                    weights = 1;
                                    break;
                                }
                                // With Exponent 2, values 10 and 20 at distances 1 and 2 get
                                // weights 1 and 0.25, giving (10 + 5) / 1.25 = 12.
                                double w = 1.0 / Math.Pow(s.Key, pars.Exponent);
                                sum += w * value;
                                weights += w;
                            }
                            // A MinToConsider below 1 counts as 1, so a point with no usable
                            // values is always missing.
                            double result = count < Math.Max(1, pars.MinToConsider) || weights == 0
                                ? (pars.UseZeroForMissingValues ? 0.0 : double.NaN) : sum / weights;
                            variables[f].SetRawNumberItem(ix, iy, iz, result);
                        }
                    }
                }
            }

            // Assigned only after every point is filled, so a cancelled run returns before
            // reaching this line.
            _Grid = grid;
            _NewLayerDescription = layer.Description + " - Grid of " + string.Join(", ", pars.GridDataFields.Select(f => f.Field));
        }
    }
}
