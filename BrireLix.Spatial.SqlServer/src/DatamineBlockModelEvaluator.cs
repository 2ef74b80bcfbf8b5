using System;
using System.Collections.Generic;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Evaluates grades straight from a Datamine block model file; records for one grid index must
	/// be consecutive, since a block is read as a run of records with the same IJK.
	/// </summary>
	public class DatamineBlockModelEvaluator : IGradeEvaluator, IDisposable
	{
		/// <summary>
		/// Maps each grid index to the record where its run starts; filled on first use by
		/// SetReaderPosition.
		/// </summary>
		private Dictionary<int, int> _blockIndex = new Dictionary<int, int>();
		private SPoint3D _dx;
		private SPoint3D _dy;
		private SPoint3D _dz;
		private double _default = 2.5;

		private int _x, _y, _z;
		private int _nxColumn, _nyColumn, _nzColumn;
		private int _wx, _wy, _wz;
		private int _ix, _iy, _iz;
		private int _ijk;
		private int _density;
		private int _thickness;
		private DMBinaryFile _bm;
		private int[] _des;

		private BoundingBox _bounds;
		private int _nx, _ny, _nz;
		private SPoint3D _mo;

		string[] _variableNames;
		private double _thicknessToUse = 0.0;
		private double _widthToUse = 0;
		private double _depthToUse = 0;
		private double _heightToUse = 0;
		private int _binSplitsX = 1;
		private int _binSplitsY = 1;
		private int _binSplitsZ = 1;

		/// <summary>
		/// Initialize the evaluator:
		/// </summary>
		/// <param name="blockModelFile"></param>
		/// <param name="densityColumn"></param>
		/// <param name="thicknessColumn"></param>
		/// <param name="gradeColumns"></param>
		public DatamineBlockModelEvaluator(string blockModelFile, string densityColumn, string thicknessColumn, params string[] gradeColumns)
		{
			// The grade column order fixes the order of values and totals; the Geometry overloads
			// average only the first grade.
			this._variableNames = gradeColumns;
			_bm = new DMBinaryFile();

			// Open the file for read-only access
			_bm.Open(blockModelFile, true);

			// Locate the columns to read
			_ijk = ColumnIndexOf("IJK");
			_x = ColumnIndexOf("XC");
			_y = ColumnIndexOf("YC");
			_z = ColumnIndexOf("ZC");
			_nxColumn = ColumnIndexOf("NX");
			_nyColumn = ColumnIndexOf("NY");
			_nzColumn = ColumnIndexOf("NZ");
			_ix = ColumnIndexOf("XINC");
			_iy = ColumnIndexOf("YINC");
			_iz = ColumnIndexOf("ZINC");
			_wx = ColumnIndexOf("XMORIG");
			_wy = ColumnIndexOf("YMORIG");
			_wz = ColumnIndexOf("ZMORIG");
			if (!string.IsNullOrEmpty(densityColumn))
			{
				_density = ColumnIndexOf(densityColumn);

			}
			else
			{

				_density = -1;
			}

			if (!string.IsNullOrEmpty(thicknessColumn))
			{
				_thickness = ColumnIndexOf(thicknessColumn);

			}
			else
			{
				_thickness = -1;
			}
			// With null grade columns _des stays unset; GradeNames would then also be null and the
			// Evaluate methods could not size their totals.
			if(gradeColumns != null)
			{
				_des = new int[gradeColumns.Length];
				for (int i = 0; i < gradeColumns.Length; i++)
					_des[i] = ColumnIndexOf(gradeColumns[i]);
			}

			// Read the model origin and grid size from the first record
			SetRecordNumber(0);
			_mo = new SPoint3D(GetXMO(), GetYMO(), GetZMO());

			_nx = GetNX();
			_ny = GetNY();
			_nz = GetNZ();

			// Needs _mo and the grid counts set just above, since it builds the bounds from them.
			ComputeBlockIndex();
		}

		public string Name
		{
			get { return "Datamine Block Model Evaluator"; }
		}

		public string[] GradeNames
		{
			get { return this._variableNames; }
		}

		#region IGradeEvaluator Members

		public double ThicknessToUse
		{
			get { return _thicknessToUse; }
			set { _thicknessToUse = value; }
		}
        /// <summary>
        /// Enumerate all the numeric colunms in the file
        /// </summary>
        public IEnumerable<string> NumericColumnNames
        {
            get { return _bm.NumericFieldNames; }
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
				SPoint3D p = a.Vertex(i) - _mo;
				// Divides by the squared length because _dx, _dy and _dz are axis vectors whose
				// length is the block size, for example 10 m blocks with a point 35 m along X give
				// 350 / 100 = 3.5.
				tx = p.Dot(_dx) / _dx.LengthSquared();
				ty = p.Dot(_dy) / _dy.LengthSquared();
				tz = p.Dot(_dz) / _dz.LengthSquared();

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

			// Floor picks the blocks that hold the box corners, and the clamps below
			// keep it inside 0..n-1.
			ix = (int)Math.Floor(minx);
			iy = (int)Math.Floor(miny);
			iz = (int)Math.Floor(minz);
			jx = (int)Math.Floor(maxx);
			jy = (int)Math.Floor(maxy);
			jz = (int)Math.Floor(maxz);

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
		/// Grid index with z varying fastest, which must match the IJK values stored in the file,
		/// for example ny=20, nz=5 gives block (1,2,3) index 113.
		/// </summary>
		public int ComputeIndexValue(int ix, int iy, int iz)
		{
			return (ix * _ny + iy) * _nz + iz;
		}

		/// <summary>
		/// Locate a field with a particular name in the known format spec
		/// </summary>
		/// <param name="columnName"></param>
		/// <returns></returns>
		private int ColumnIndexOf(string columnName)
		{
			return _bm.FindField(columnName);
		}

		/// <summary>
		/// Read the X position
		/// </summary>
		/// <returns></returns>
		private double GetX()
		{
			return _bm.GetDoubleFieldValue(_x);
		}

		/// <summary>
		/// Read the Y position
		/// </summary>
		/// <returns></returns>
		private double GetY()
		{
			return _bm.GetDoubleFieldValue(_y);
		}

		/// <summary>
		/// Read the Z position
		/// </summary>
		/// <returns></returns>
		private double GetZ()
		{
			return _bm.GetDoubleFieldValue(_z);
		}


		/// <summary>
		/// Read the dimension in X direction
		/// </summary>
		/// <returns></returns>
		private double GetXInc()
		{
			return _bm.GetDoubleFieldValue(_ix);
		}

		/// <summary>
		/// Read the dimension in Y direction
		/// </summary>
		/// <returns></returns>
		private double GetYInc()
		{
			return _bm.GetDoubleFieldValue(_iy);
		}

		/// <summary>
		/// Read the dimension in Z direction
		/// </summary>
		/// <returns></returns>
		private double GetZInc()
		{
			return _bm.GetDoubleFieldValue(_iz);
		}

		/// <summary>
		/// Get the X origin
		/// </summary>
		/// <returns></returns>
		private double GetXMO()
		{
			return _bm.GetDoubleFieldValue(_wx);
		}

        /// <summary>
        /// Get the Y origin
        /// </summary>
        /// <returns></returns>
        private double GetYMO()
        {
            return _bm.GetDoubleFieldValue(_wy);
        }

        /// <summary>
        /// Get the Z origin
        /// </summary>
        /// <returns></returns>
        private double GetZMO()
        {
            return _bm.GetDoubleFieldValue(_wz);
        }

        /// <summary>
        /// Get the blockmodel ID of the current block
        /// </summary>
        /// <returns></returns>
        private int GetIJK()
        {
            // IJK is stored as a number and truncated to int, so it must hold a whole value within
            // int range.
            return (int)_bm.GetDoubleFieldValue(_ijk);
        }

        /// <summary>
        /// Get the `block grid NX
        /// </summary>
        /// <returns></returns>
        private int GetNX()
        {
            return (int)_bm.GetDoubleFieldValue(_nxColumn);
        }

        /// <summary>
        /// Get the block model NY
        /// </summary>
        /// <returns></returns>
        private int GetNY()
        {
            return (int)_bm.GetDoubleFieldValue(_nyColumn);
        }

        /// <summary>
        /// Get the block model NZ
        /// </summary>
        /// <returns></returns>
        private int GetNZ()
        {
            return (int)_bm.GetDoubleFieldValue(_nzColumn);
        }

        /// <summary>
        /// Get the default density
        /// </summary>
        public double DefaultDensity
        {
            get
            {
                return _default;
            }
            set
            {
                _default = value;
            }
        }

        /// <summary>
        /// Get the density
        /// </summary>
        /// <returns></returns>
        private double GetDensity()
        {
            if (_density == -1)
                return _default;
            return _bm.GetDoubleFieldValue(_density);
        }
        /// <summary>
        /// Get the thickness
        /// </summary>
        /// <returns></returns>
        private double GetThickness()
        {
            if (_thickness == -1)
                return _thicknessToUse;
            return _bm.GetDoubleFieldValue(_thickness);
        }

        /// <summary>
        /// Get the value of the variable spcified by index. 0=first gradecolumn specified
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private double GetGradeValue(int v)
		{
			return _bm.GetDoubleFieldValue(_des[v]);
		}

		/// <summary>
		/// Get the record number
		/// </summary>
		/// <returns></returns>
		private int GetRecordNumber()
		{
			return _bm.RecordNumber;
		}

		/// <summary>
		/// Set the record position
		/// </summary>
		/// <param name="v"></param>
		private void SetRecordNumber(int v)
		{
			_bm.RecordNumber = v;
		}

		/// <summary>
		/// Get the number of records
		/// </summary>
		/// <returns></returns>
		private int RecordCount()
		{
			return _bm.RecordCount;
		}

		/// <summary>
		/// Determine the block size from the leading records and
		/// compute the model bounds.
		/// </summary>
		private void ComputeBlockIndex()
		{
			// Block size is taken as the largest XINC, YINC and ZINC among at most the first
			// 10,000 records, so larger blocks later in the file are not seen.
			int upper = Math.Min(RecordCount(), 10000);

			for (int i = 0; i < upper; i++)
			{
				this.SetRecordNumber(i);
				// Starting from zero vectors, each axis keeps only its own component, so the model
				// is treated as aligned with world X, Y and Z.
				_dx.X = Math.Max(_dx.X, GetXInc());
				_dy.Y = Math.Max(_dy.Y, GetYInc());
				_dz.Z = Math.Max(_dz.Z, GetZInc());
			}

			// Two corners are enough for the bounds here because the axes are world-aligned.
			_bounds = new BoundingBox(_mo, _mo + _dx * _nx + _dy * _ny + _dz * _nz);
		}

		/// <summary>
		/// Move the reader to a new location in the file
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		private bool SetReaderPosition(int f)
		{
			int v;
			// The first call scans the whole file once and records where each run of equal IJK
			// begins; if the same IJK appears in two separate runs, the later start wins.
			if (_blockIndex.Count == 0)
			{
				// Establish an ordering for the blocks by finding
				// the file position of the first block.
				int curIJK = -1;
				for (int i = 0; i < RecordCount(); i++)
				{
					SetRecordNumber(i);
					int ijk = GetIJK();
					if (curIJK != ijk)
					{
						_blockIndex[ijk] = i;
						curIJK = ijk;
					}
				}
			}

			// False means no record has that index, and the caller skips the cell.
			if(_blockIndex.TryGetValue(f,out v))
			{
                _bm.RecordNumber = v;
                return true;
			}
            return false;
        }

        public double[] Evaluate(Geometry geo, ref double density, ref double dimension)
		{
			// The edition must contain "Evaluation" or nothing is computed.
			if (Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)
				throw new LicenseException("This software is not licensed for Evaluation. Please contact licensing@vendor.example");
			// Calculate the average density of the evaluated region
			double accumulatedDensity = 0, accumulatedVolume = 0;
			double[] totals;
			{
				// Sums density and counts blocks while weighting the first grade by density,
				// giving a density-weighted average after the division below.
				totals = Evaluate(geo.Bounds(), delegate(ref SPoint3D position,
					double sx, double sy, double sz, double sgs, double[] grades)
				{
					accumulatedDensity += sgs;
					accumulatedVolume += 1;

					return new double[] { 
						grades[0] * sgs
                    };
				});
				// No blocks found leaves totals at zero instead of dividing by zero.
				if (accumulatedDensity > 0)
					for (int i = 0; i < totals.Length; i++)
						totals[i] /= accumulatedDensity;
			}
			if (accumulatedVolume > 0)
				density = accumulatedDensity / accumulatedVolume;
			else density = 0.0;
			// dimension is the number of records visited, not a physical volume.
			dimension = accumulatedVolume;
			return totals;
		}

		public double[] Evaluate(BoundingBox bounds, PointEvaluatorDelegate evaluator)
		{
			int ig, ivar;
			double[] totals = new double[GradeNames.Length];

			// Bail out if no intersection between box and block model
			if (!bounds.Intersects(_bounds))
				return totals;

			// Locate a box in the block model that encloses the 
			// geometry's bounds
			int ix, iy, iz, jx, jy, jz;
			ComputeBlockRange(bounds, out ix, out iy, out iz, out jx, out jy, out jz);
			// Scan the subregion of the block model
			for (int i = ix; i <= jx; i++)
				for (int j = iy; j <= jy; j++)
					for (int k = iz; k <= jz; k++)
					{
						int ijx = ComputeIndexValue(i, j, k);
						// Moves the file to the first record of the block; grid cells with no
						// records are skipped.
						if (!SetReaderPosition(ijx))
							continue;
						double[] values = new double[GradeNames.Length];
						do
						{
							// Read block position
							SPoint3D position;
							position = new SPoint3D(GetX(), GetY(), GetZ());

							double density = GetDensity();

							// Read grade values
							for (ig = 0; ig < values.Length; ig++)
								values[ig] = GetGradeValue(ig);

							double[] results = evaluator(ref position, GetXInc(), GetYInc(), GetZInc(), density, values);
							// A null result is not allowed on this path, unlike Evaluate2D.
							for (ivar = 0; ivar < totals.Length && ivar < results.Length; ivar++)
								totals[ivar] += results[ivar];
							// Advances one record and stops once IJK changes; the loop relies on
							// reading IJK from the record after the last one, including past the
							// end of the file.
							SetRecordNumber(GetRecordNumber() + 1);
                            // Repeat until finished enumerating all the records
						}
						while (GetIJK() == ijx);
					}
			return totals;
		}

		public double[] Evaluate2D(Geometry geo, ref double density, ref double dimension)
		{
			if (Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)
				throw new LicenseException("This software is not licensed for Evaluation. Please contact licensing@vendor.example");
			// Calculate the average density of the evaluated region
			double accumulatedDensity = 0, accumulatedVolume = 0;
			double[] totals;
			// Projects to plan before taking bounds, so the match in Evaluate2D ignores elevation.
			geo = geo.Project2D();

			// The defaults of 1 always select this branch; the sweep branch sets values that the
			// evaluation does not use.
			if (this._binSplitsX > 0 && _binSplitsY > 0 && _binSplitsZ > 0)
			{
				totals = Evaluate2D(geo.Bounds(), delegate(ref SPoint3D position,
					double sx, double sy, double sz, double sgs, double[] grades)
				{
					accumulatedDensity += sgs;
					accumulatedVolume += 1;

					return new double[] { 
                        grades[0] * sgs
                    };
				});
			}
			else
			{
				// Calculate sweeps from geometry bounds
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

				totals = Evaluate2D(geo.Bounds(), delegate(ref SPoint3D position,
					double sx, double sy, double sz, double sgs, double[] grades)
				{
					accumulatedDensity += sgs;
					accumulatedVolume += 1;

					return new double[] { 
                        grades[0] * sgs
                    };
				});
			}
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
			// Unlike the table evaluator, the Z range from ComputeBlockRange is kept here, so only
			// layers within the box's height are scanned.
			ComputeBlockRange(bounds, out ix, out iy, out iz, out jx, out jy, out jz);
			// Scan the subregion of the block model
			for (int i = ix; i <= jx; i++)
				for (int j = iy; j <= jy; j++)
					for (int k = iz; k <= jz; k++)
					{
						int ijx = ComputeIndexValue(i, j, k);
						if (!SetReaderPosition(ijx))
							continue;
						double[] values = new double[GradeNames.Length];
						do
						{
							// Read block position
							SPoint3D position;
							position = new SPoint3D(GetX(), GetY(), GetZ());

							double density = GetDensity();

							// Read grade values
							for (ig = 0; ig < values.Length; ig++)
								values[ig] = GetGradeValue(ig);

							// Now have access to block position and dimensions
							double[] results = evaluator(ref position, GetXInc(), GetYInc(), GetThickness(), density, values);
							if (results != null)
								for (ivar = 0; ivar < totals.Length && ivar < results.Length; ivar++)
									totals[ivar] += results[ivar];

							SetRecordNumber(GetRecordNumber() + 1);
						}
						while (GetIJK() == ijx);
					}
			return totals;
		}
		#endregion

        /// <summary>
        /// Closes the file; the evaluator cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            if (_bm != null)
            {
                _bm.Close();
                _bm = null;
            }
        }
    }
}
