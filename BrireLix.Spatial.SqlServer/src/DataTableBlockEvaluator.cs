/*
 * Evaluates grades over a regular block model stored in a DataTable whose rows carry an IJK cell
 * key, XC/YC/ZC coordinates, XINC/YINC/ZINC sizes, optional density and thickness columns and the
 * requested grade columns. The constructor resolves column ordinals once, derives unit axes, cell
 * sizes and world bounds from the grid description, and builds a DataView sorted on IJK. Each
 * BoundingBox overload maps the query box to an inclusive cell range with ComputeBlockRange, turns
 * each cell into an IJK key with ComputeIndex, fetches the matching rows and passes each row to a
 * callback whose returned arrays are summed. The Geometry overloads check the edition string, wrap
 * this with a density-weighted callback and then normalise the totals; the 2D variants ignore the
 * query's vertical extent.
 */
using System;
using System.Data;
using BrireLix.Algorithms;
namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Reads rows only through the DataView built in the constructor, so the table's rows must
    /// carry IJK keys produced by the same formula as ComputeIndex.
    /// </summary>
    public class DataTableBlockEvaluator : IGradeEvaluator
    {
        /// <summary>
        /// The three axis defaults are replaced in the constructor by the unit directions of the
        /// cell edge vectors.
        /// </summary>
        private SPoint3D _dx = new SPoint3D(1, 0, 0);
        private SPoint3D _dy = new SPoint3D(0, 1, 0);
        private SPoint3D _dz = new SPoint3D(0, 0, 1);

        /// <summary>
        /// Ordinals of the coordinate columns, resolved once so row reads index by position.
        /// </summary>
        private int _x, _y, _z;
        /// <summary>
        /// Ordinals of the per-row size columns, passed to callbacks as sx, sy and sz.
        /// </summary>
        private int _ix, _iy, _iz;
        private int _ijk;
        /// <summary>
        /// -1 means no density column was named, and DefaultDensity is used for every row.
        /// </summary>
        private int _density;
        /// <summary>
        /// -1 means no thickness column was named, and ThicknessToUse is passed as each row's
        /// thickness in Evaluate2D.
        /// </summary>
        private int _thickness;
        /// <summary>
        /// Grade column ordinals in the same order as GradeNames, so values[ig] lines up with
        /// GradeNames[ig].
        /// </summary>
        private int[] _des;

        /// <summary>
        /// Overwritten for every row in Evaluate2D(BoundingBox); it only holds the thickness of the
        /// last row passed to the callback.
        /// </summary>
        private double _dt;
        /// <summary>
        /// Sorted on IJK so FindRows can look up all rows of one cell by key.
        /// </summary>
        private DataView _dv;
        private BoundingBox _bounds;
        private int _nx, _ny, _nz;
        private SPoint3D _origin;
        /// <summary>
        /// Lengths of the cell edge vectors, used to convert world distances into cell units.
        /// </summary>
        private double _ddx, _ddy, _ddz;

        string[] _variableNames;
        private double _thicknessToUse = 0.0;
        private double _widthToUse = 0;
        private double _depthToUse = 0;
        private double _heightToUse = 0;
        /// <summary>
        /// In the shown code the split counts are only tested for being positive, in
        /// Evaluate2D(Geometry).
        /// </summary>
        private int _binSplitsX = 1;
        private int _binSplitsY = 1;
        private int _binSplitsZ = 1;

        /// <summary>
        /// Initialize the evaluator:
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="cellX"></param>
        /// <param name="cellY"></param>
        /// <param name="cellZ"></param>
        /// <param name="nx"></param>
        /// <param name="ny"></param>
        /// <param name="nz"></param>
        public DataTableBlockEvaluator(DataTable dt, SPoint3D origin, SPoint3D cellX, SPoint3D cellY, SPoint3D cellZ, int nx, int ny, int nz, string densityColumn, string thicknessColumn, params string[] gradeColumns)
        {
            // Kept as GradeNames, whose length sizes every totals array; an explicit null would
            // throw a NullReferenceException where _des is sized below.
            _variableNames = gradeColumns;

            // Store origin
            _origin = origin;

            // Store block dimensions
            _nx = nx; _ny = ny; _nz = nz;

            // Store block sizes
            _ddx = cellX.Length(); _ddy = cellY.Length(); _ddz = cellZ.Length();

            // Store unit vectors
            _dx = cellX / _ddx; _dy = cellY / _ddy; _dz = cellZ / _ddz;

            // Calculate the block model's bounds
            _bounds = BoundingBox.Null;
            // Full model edge vectors: unit direction times cell count times cell size, for
            // example cellX (10,0,0) with nx 20 gives dX (200,0,0).
            SPoint3D dX = _dx * _nx * _ddx;
            SPoint3D dY = _dy * _ny * _ddy;
            SPoint3D dZ = _dz * _nz * _ddz;
            // Calculate the block model's bounds
            _bounds.UnionWithSPoint3D(origin);
            // All eight corners of the parallelepiped are added so the axis-aligned bounds also
            // cover a rotated grid.
            _bounds.UnionWithSPoint3D(origin + dX);
            _bounds.UnionWithSPoint3D(origin + dY);
            _bounds.UnionWithSPoint3D(origin + dZ);
            _bounds.UnionWithSPoint3D(origin + dX + dY);
            _bounds.UnionWithSPoint3D(origin + dX + dZ);
            _bounds.UnionWithSPoint3D(origin + dY + dZ);
            _bounds.UnionWithSPoint3D(origin + dX + dY + dZ);

            // Locate the columns to read
            _ijk = ColumnIndexOf(dt, "IJK");
            // Each lookup throws SpatialVUException when the column is missing, so a table lacking
            // any required column fails construction.
            _x = ColumnIndexOf(dt, "XC");
            _y = ColumnIndexOf(dt, "YC");
            _z = ColumnIndexOf(dt, "ZC");
            _ix = ColumnIndexOf(dt, "XINC");
            _iy = ColumnIndexOf(dt, "YINC");
            _iz = ColumnIndexOf(dt, "ZINC");
            // Null or empty names make density and thickness optional, and they are marked -1
            // instead of being looked up.
            if (!string.IsNullOrEmpty(densityColumn))
            {
                _density = ColumnIndexOf(dt, densityColumn);

            }
            else
            {

                _density = -1;
            }

            if (!string.IsNullOrEmpty(thicknessColumn))
            {
                _thickness = ColumnIndexOf(dt, thicknessColumn);

            }
            else
            {
                _thickness = -1;
            }

            // Grade columns are required whenever named; any missing one throws.
            _des = new int[gradeColumns.Length];
            for (int i = 0; i < gradeColumns.Length; i++)
                _des[i] = ColumnIndexOf(dt, gradeColumns[i]);

            // No row filter and only current rows; FindRows on this view matches the IJK sort key.
            _dv = new DataView(dt, null, "IJK", DataViewRowState.CurrentRows);
        }

        public string Name
        {
            get { return "DataTable point Evaluator"; }
        }

        public string[] GradeNames
        {
            get { return this._variableNames; }
        }

        #region IGradeEvaluator Members
        /// <summary>
        /// Used per row whenever no density column was given.
        /// </summary>
        private double _defaultDensity = 2.5;

        public double DefaultDensity
        {
            get
            {
                return _defaultDensity;
            }
            set
            {
                _defaultDensity = value;
            }
        }

        public double ThicknessToUse
        {
            get { return _thicknessToUse; }
            set { _thicknessToUse = value; }
        }

        public double WidthToUse
        {
            get { return _widthToUse; }
            set { _widthToUse = value; }
        }

        public double DepthToUse
        {
            get { return _depthToUse; }
            set { _depthToUse = value; }
        }

        public double HeightToUse
        {
            get { return _heightToUse; }
            set { _heightToUse = value; }
        }

        public int XSplits
        {
            get { return _binSplitsX; }
            set { _binSplitsX = value; }
        }

        public int YSplits
        {
            get { return _binSplitsY; }
            set { _binSplitsY = value; }
        }

        public int ZSplits
        {
            get { return _binSplitsZ; }
            set { _binSplitsZ = value; }
        }

        /// <summary>
        /// Compute the box in the block model that encloses a bounding box
        /// </summary>
        /// <param name="a"></param>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="iz"></param>
        /// <param name="jx"></param>
        /// <param name="jy"></param>
        /// <param name="jz"></param>
        private void ComputeBlockRange(BoundingBox a, out int ix, out int iy, out int iz, out int jx, out int jy, out int jz)
        {
            // Maps the eight corners of a world box into grid coordinates and returns an inclusive
            // index range clamped to the grid, for example grid coordinates 2.3 to 4.1 give blocks
            // 2 to 4.
            int i;
            double tx, ty, tz;
            double minx = double.MaxValue;
            double miny = double.MaxValue;
            double minz = double.MaxValue;
            double maxx = double.MinValue;
            double maxy = double.MinValue;
            double maxz = double.MinValue;
            for (i = 0; i < 8; i++)
            {
                // Projecting onto each unit axis and dividing by the cell size gives the position
                // in cells, for example a dot product of 25 with a cell size of 10 gives 2.5,
                // inside cell 2.
                SPoint3D p = a.Vertex(i) - _origin;
                tx = p.Dot(_dx) / _ddx;
                ty = p.Dot(_dy) / _ddy;
                tz = p.Dot(_dz) / _ddz;

                if (tx < minx)
                    minx = tx;
                if (ty < miny)
                    miny = ty;
                if (tz < minz)
                    minz = tz;
                if (tx > maxx)
                    maxx = tx;
                if (ty > maxy)
                    maxy = ty;
                if (tz > maxz)
                    maxz = tz;
            }

            // Floor picks the blocks that hold the box corners, so partly covered blocks are
            // scanned too.
            ix = (int)Math.Floor(minx);
            iy = (int)Math.Floor(miny);
            iz = (int)Math.Floor(minz);
            jx = (int)Math.Floor(maxx);
            jy = (int)Math.Floor(maxy);
            jz = (int)Math.Floor(maxz);

            // Clamping keeps every index within 0 to n-1, so a box that reaches past the model
            // only scans real cells.
            if (ix < 0)
                ix = 0;
            if (iy < 0)
                iy = 0;
            if (iz < 0)
                iz = 0;
            if (jx < 0)
                jx = 0;
            if (jy < 0)
                jy = 0;
            if (jz < 0)
                jz = 0;
            if (ix >= _nx)
                ix = _nx - 1;
            if (iy >= _ny)
                iy = _ny - 1;
            if (iz >= _nz)
                iz = _nz - 1;
            if (jx >= _nx)
                jx = _nx - 1;
            if (jy >= _ny)
                jy = _ny - 1;
            if (jz >= _nz)
                jz = _nz - 1;
        }

        /// <summary>
        /// Row-major key with z varying fastest, for example ny 5, nz 3 and cell (2,1,0) give
        /// (2*5+1)*3+0 = 33; it must match how the IJK column was written.
        /// </summary>
        public int ComputeIndex(int ix, int iy, int iz)
        {
            return (ix * _ny + iy) * _nz + iz;
        }

        /// <summary>
        /// Locate a column with a particular name
        /// </summary>
        /// <param name="table"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private int ColumnIndexOf(DataTable table, string columnName)
        {
            // The DataColumnCollection string indexer returns null for an unknown name, which is
            // turned into an exception here.
            DataColumn col = table.Columns[columnName];
            if (col != null)
                return col.Ordinal;
            throw new SpatialVUException("Column '" + columnName + "' not in table " + table.TableName);
        }

        public double[] Evaluate(Geometry geo, ref double density, ref double dimension)
        {
            // Throws unless the edition text contains "Evaluation", before any rows are read.
            if (Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)
                throw new LicenseException("This software is not licensed for Evaluation. Please contact licensing@vendor.example");
            // Calculate the average density of the evaluated region
            double accumulatedDensity = 0, accumulatedVolume = 0;
            double[] totals;
            {
                // Per row this adds the density to a running sum and counts the row; only
                // grades[0] is weighted by density, the other entries stay zero, so at least one
                // grade column is needed.
                totals = Evaluate(geo.Bounds(), delegate(ref SPoint3D position, double sx, double sy, double sz, double sgs, double[] grades)
                {
                    accumulatedDensity += sgs;
                    accumulatedVolume++;

                    double[] weighted = new double[grades.Length];
                    weighted[0] = grades[0] * sgs;
                    return weighted;
                });
                // Dividing by the density sum gives a density-weighted mean, for example grades 1
                // and 2 with densities 2 and 3 give (2+6)/5 = 1.6.
                if (accumulatedDensity > 0)
                    for (int i = 0; i < totals.Length; i++)
                        totals[i] /= accumulatedDensity;
            }
            // Density becomes the mean per row and dimension the row count, so in that example
            // density is 2.5 and dimension is 2; with no rows both are zero and totals stay all
            // zeros.
            if (accumulatedVolume > 0)
                density = accumulatedDensity / accumulatedVolume;
            else density = 0.0;
            dimension = accumulatedVolume;
            return totals;
        }
     
        /// <summary>
        /// Returns an all-zero array, one entry per grade, when the box misses the model bounds or
        /// no rows match.
        /// </summary>
        public double[] Evaluate(BoundingBox bounds, PointEvaluatorDelegate evaluator)
        {
            int ig, ivar;
            double[] totals = new double[GradeNames.Length];

            // Bail out if no intersection between box and block model
            if (!bounds.Intersects(_bounds)) return totals;

            // Locate a box in the block model that encloses the 
            // geometry's bounds
            int ix, iy, iz, jx, jy, jz;
            ComputeBlockRange(bounds, out ix, out iy, out iz, out jx, out jy, out jz);
            // Scan the subregion of the block model
            for (int i = ix; i <= jx; i++)
                for (int j = iy; j <= jy; j++)
                    for (int k = iz; k <= jz; k++)
                    {
                        int ijx = ComputeIndex(i, j, k);
                        // A cell may have no rows, which skips it, or several rows sharing one
                        // key, each of which is passed to the callback.
                        var current = _dv.FindRows(ijx);
                        // The same array is refilled for every row of the cell, so a callback that
                        // keeps it sees later rows' values.
                        double[] values = new double[GradeNames.Length];

                        foreach (var row in current)
                        {
                            // Read block position
                            SPoint3D position;
                            position = new SPoint3D(Convert.ToDouble(row[_x]),
                                           Convert.ToDouble(row[_y]),
                                           Convert.ToDouble(row[_z]));

                            double density = _density == -1 ? _defaultDensity : Convert.ToDouble(row[_density]);

                            // Read grade values
                            for (ig = 0; ig < values.Length; ig++)
                                values[ig] = Convert.ToDouble(row[_des[ig]]);

                            // The ref position can be changed by the callback, but it is rebuilt
                            // for each row, so the change has no effect on later rows.
                            var results = evaluator(ref position, Convert.ToDouble(row[_ix]), Convert.ToDouble(row[_iy]), Convert.ToDouble(row[_iz]), density, values);
                            // A null result skips the row; a non-null result must have at least
                            // one entry per grade.
                            if (results != null)
                                for (ivar = 0; ivar < totals.Length; ivar++)
                                    totals[ivar] += results[ivar];
                        }
                    }
            return totals;
        }

        public double[] Evaluate2D(Geometry geo, ref double density, ref double dimension)
        {
            // Same edition gate as Evaluate.
            if (Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)
                throw new LicenseException("This software is not licensed for Evaluation. Please contact licensing@vendor.example");
            // Calculate the average density of the evaluated region
            double accumulatedDensity = 0, accumulatedVolume = 0;
            double[] totals;
            // Projected before its bounds are taken, so only the plan footprint selects cells.
            geo = geo.Project2D();

            // Both branches pass the same accumulating callback to Evaluate2D(BoundingBox); with
            // the default split counts of 1 this first branch runs.
            if (this._binSplitsX> 0 && _binSplitsY > 0 && _binSplitsZ > 0)
            {
                totals = Evaluate2D(geo.Bounds(), delegate(ref SPoint3D position, double sx, double sy, double sz, double sgs, double[] grades)
                 {
                     accumulatedDensity += sgs;
                     accumulatedVolume++;

                     double[] weighted = new double[grades.Length];
                     weighted[0] = grades[0] * sgs;
                     return weighted;
                 });
            }
            else
            {
                var sweep = new Sweep();
                Action<Geometry> scan = delegate(Geometry g)
                {
                    sweep.SweepExtrusionAxis = BoundingBox.SweepAxis_Y;
                    sweep.SweepMinimum = 0.0;
                    sweep.SweepMaximum = 1.0;
                    sweep.SweepMinimumTransformed = 0.0;
                    sweep.SweepMaximumTransformed = 1.0;
                    sweep.SweepStart = 0.0;
                    sweep.SweepSpacing = 1.0;
                };
                scan(geo);
                totals = Evaluate2D(geo.Bounds(), delegate(ref SPoint3D position, double sx, double sy, double sz, double sgs, double[] grades)
                {
                    accumulatedDensity += sgs;
                    accumulatedVolume++;

                    double[] weighted = new double[grades.Length];
                    weighted[0] = grades[0] * sgs;
                    return weighted;
                });
            }
            // Same density-weighted normalisation and averaging as Evaluate, applied after either
            // branch.
            if (accumulatedDensity > 0)
                for (int i = 0; i < totals.Length; i++)
                    totals[i] /= accumulatedDensity;
            if (accumulatedVolume > 0)
                density = accumulatedDensity / accumulatedVolume;
            else density = 0.0;
            dimension = accumulatedVolume;
            return totals;
        }
        public double[] Evaluate2D(BoundingBox bounds, PointEvaluatorDelegate evaluator)
        {
            int ig, ivar;
            double[] totals = new double[GradeNames.Length];

            // Bail out if no intersection between box and block model
            if (!bounds.Project().Intersects(_bounds.Project()))
                return totals;

            // Locate a box in the block model that encloses the 
            // geometry's bounds
            int ix, iy, iz, jx, jy, jz;
            ComputeBlockRange(bounds, out ix, out iy, out iz, out jx, out jy, out jz);
            // The z range is reset to every layer, so each cell column under the footprint is
            // scanned from bottom to top.
            iz = 0;
            jz = _nz - 1;
            // Scan the subregion of the block model
            for (int i = ix; i <= jx; i++)
                for (int j = iy; j <= jy; j++)
                    for (int k = iz; k <= jz; k++)
                    {
                        int ijx = ComputeIndex(i, j, k);
                        var current = _dv.FindRows(ijx);
                        double[] values = new double[GradeNames.Length];

                        foreach (var row in current)
                        {
                            // Read block position
                            SPoint3D position;
                            position = new SPoint3D(Convert.ToDouble(row[_x]),
                                           Convert.ToDouble(row[_y]),
                                           Convert.ToDouble(row[_z]));


                            double density = _density == -1 ? _defaultDensity : Convert.ToDouble(row[_density]);
                            // The thickness from the column, or ThicknessToUse when none was
                            // named, is passed in place of ZINC as the callback's sz.
                            _dt = _thickness == -1 ? this._thicknessToUse : Convert.ToDouble(row[_thickness]);

                            // Read grade values
                            for (ig = 0; ig < values.Length; ig++)
                                values[ig] = Convert.ToDouble(row[_des[ig]]);

                            // Unlike Evaluate, the third size argument here is the thickness
                            // rather than the row's ZINC value.
                            var results = evaluator(ref position, Convert.ToDouble(row[_ix]), Convert.ToDouble(row[_iy]), _dt, density, values);
                            if (results != null)
                                for (ivar = 0; ivar < totals.Length; ivar++)
                                    totals[ivar] += results[ivar];
                        }
                    }
            return totals;
        }
        #endregion
    }
}
