/*
 * Turns attribute values on geometries into contour geometry on a layer, in three steps meant to
 * run in order. CheckContourParameters validates the band range and compiles the value expression.
 * GetContourTinz samples each geometry's centroid with its value into a triangulated surface.
 * PopulateContourLayer cuts that surface at each level and adds one row per band or line to the
 * layer. Progress is split across the steps: point collection reports 0 to 75 percent and layer
 * population reports 75 to 100.
 */
namespace BrireLix.Spatial.VU
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using BrireLix.Spatial;
	using BrireLix.Spatial.Tabular;

	public static class ContourFunctions
	{
		/// <summary>
		/// Column names written by PopulateContourLayer; it uses the same text as literals, so
		/// renaming a constant here alone would not rename the columns.
		/// </summary>
		public const string LevelTo = "LevelTo";
		public const string LevelFrom = "LevelFrom";
		public const string Level = "Level";

		public static DataSourceComputedValue CheckContourParameters(double start, double end, double interval, string contourVariable, Layer ids)
		{
			// Rejects any interval below 0.00001, which includes zero and every negative interval,
			// before it is used as a divisor.
			if (interval < 0.00001)
			{
				throw new SpatialVUException("Contour interval is too small");
			}
	     
			// Get a count of intervals, check correctness
			int count = (int)Math.Ceiling((end - start) / interval);
			if (count <= 0)
			{
				throw new SpatialVUException("No contours could be calculated");
			}
			if (count > 1000000)
			{
				throw new SpatialVUException("Too many contour bands");
			}
      
			// Make sure the variable is correct
			DataSourceComputedValue dcv = new DataSourceComputedValue(ids);
			dcv.Expression = contourVariable;
			if (!dcv.Compile())
			{
				throw new SpatialVUException("Unable to compile the calculation. Error: " + dcv.ErrorString);
			}
			return dcv;
		}

		/// <summary>
		/// Builds the surface from a plain column; each row value goes straight to ObjectToDouble,
		/// while the expression overload first drops null and DBNull results.
		/// </summary>
		public static TinZ GetContourTinz(List<Geometry> lst, string valueColumn, bool selectedGeometriesOnly = false, BackgroundWorker worker = null)
		{
      // Build a multi-point
			MultiPointZ pts = new MultiPointZ();
			for (int i = 0; i < lst.Count; i++)
			{
				// Reports on every 100th item, scaled into 0 to 75 percent; item 500 of 1000
				// reports 37.
				if (worker != null && worker.WorkerReportsProgress && (i % 100) == 0)
				{
					worker.ReportProgress((i * 75) / lst.Count);
				}

				Geometry g = lst[i];
				// With selectedGeometriesOnly set, only highlighted geometries contribute; a
				// geometry whose Tag is not a DataRow is skipped in every case.
				if (!selectedGeometriesOnly || g.Highlighted)
				{
					if (g.Tag is DataRow dr)
					{
						double d = NumberFormatter.ObjectToDouble(dr[valueColumn]);
						// Each geometry contributes one point at its centroid, with the value as
						// Z.
						Geometry geom = g.Centroid();
						pts.AddXyz(geom.X, geom.Y, d);
					}
				}
			}

			// Build a TIN
			TinZ ret = TinZ.BuildFromPoints(pts, new SPoint3D(0, 0, 1));

			return ret;
		}

		public static TinZ GetContourTinz(List<Geometry> lst, DataSourceComputedValue dcv, bool selectedGeometriesOnly = false, BackgroundWorker worker = null)
		{
			MultiPointZ pts = new MultiPointZ();
			for (int i = 0; i < lst.Count; i++)
			{
				if (worker != null && worker.WorkerReportsProgress && (i % 100) == 0)
				{
					worker.ReportProgress((i * 75) / lst.Count);
				}

				Geometry g = lst[i];
				if (!selectedGeometriesOnly || g.Highlighted)
				{
					if (g.Tag is DataRow dr)
					{
						// Null and DBNull results are dropped so they never become points on the
						// surface.
						object o = dcv.GetValue(dr);
						if ((o != System.DBNull.Value) && (o != null))
						{
							double d = NumberFormatter.ObjectToDouble(o);
							Geometry geom = g.Centroid();
							pts.AddXyz(geom.X, geom.Y, d);
						}
					}
				}
			}

			// Build a TIN
			TinZ ret = TinZ.BuildFromPoints(pts, new SPoint3D(0, 0, 1));

			return ret;
		}

		public static List<Geometry> PopulateContourLayer(Layer layer, double start, double interval, int count, TinZ tin, bool filledPolygonContours = false, bool includeLower = false, BackgroundWorker worker = null)
		{
			List<Geometry> ret = new List<Geometry>();

			// When the layer has no DataTable a new one is built, and it is assigned to the layer
			// only after its columns exist.
			DataTable dt = layer.Data as DataTable;
			bool makeDataTable = false;
			if (dt == null)
			{
				dt = new DataTable();
				makeDataTable = true;
			}

			if (!dt.Columns.Contains("geometry"))
			{
				dt.Columns.Add("geometry", typeof(Geometry));
			}

			if (filledPolygonContours)
			{
				if (!dt.Columns.Contains("LevelFrom"))
				{
					dt.Columns.Add("LevelFrom", typeof(double));
				}
				if (!dt.Columns.Contains("LevelTo"))
				{
					dt.Columns.Add("LevelTo", typeof(double));
				}
				if (makeDataTable)
				{
					layer.Data = dt;
				}

        // Calculate the contour lines
				List<LineString> lineList = new List<LineString>();
				// Each band's upper boundary is traced at start + (i + 1) * interval and only the
				// largest-area ring of that level is kept; a level with no contour stores an empty
				// ring so list positions still match band indexes.
				for (int i = 0; i < count; i++)
				{
					double val = start + ((i + 1) * interval);
					MultiLineString ml1 = tin.Contour(new SPoint3D(0, 0, 1), val, includeLower).Project2D() as MultiLineString;
					if (ml1.Count > 0)
					{
						LineString best = ml1[0];
						double bestArea = best.Area();
						for (int j = 1; j < ml1.Count; j++)
						{
							LineString f = ml1[j];
							double d = f.Area();
							if (d > bestArea)
							{
								bestArea = d;
								best = f;
							}
						}

						lineList.Add(best);
					}
					else
					{
						lineList.Add(new LineString());
					}
				}

				// Generate the filled polygons
				for (int i = 0; i < count; i++)
				{
					// Band 0 is the area inside the first ring; band i is ring i with ring i - 1
					// as its hole. For start 0, interval 10, count 3 the rings are at 10, 20 and
					// 30, and band 1 is the 20 ring minus the 10 ring.
					Polygon newPoly;
					if (i == 0)
					{
						newPoly = new Polygon(new LineString[]
						{
							lineList[0]
						});
					}
					else
					{
						newPoly = new Polygon(new LineString[]
						{
							lineList[i],
							lineList[i - 1]
						});
					}

					// For band i the lower value is start + i * interval and the upper one is an
					// interval above it; band 1 in the example stores 10 and 20.
					double toValue = start + (i * interval);
					double fromVal = toValue + interval;
					DataRow dr = layer.AddGeometry(newPoly, null) as DataRow;
					ret.Add(newPoly);
					dr["LevelFrom"] = toValue;
					dr["LevelTo"] = fromVal;

					// Reports on every fifth band, scaled into 75 to 100 percent; band 40 of 100
					// reports 85.
					if (worker != null && worker.WorkerReportsProgress && (i % 5) == 0)
					{
						worker.ReportProgress(75 + ((i * 25) / count));
					}
				}
			}
			else
			{
				if (!dt.Columns.Contains("Level"))
				{
					dt.Columns.Add("Level", typeof(double));
				}
				if (makeDataTable)
				{
					layer.Data = dt;
				}

				for (int i = 0; i < count; i++)
				{
					// Line contours begin at the start value itself: start 0, interval 10, count 3
					// gives levels 0, 10 and 20, and whatever Contour returns for each level is
					// added with its own row.
					double val = start + (i * interval);
					Geometry g1 = tin.Contour(new SPoint3D(0, 0, 1), val, includeLower);

					DataRow dr = layer.AddGeometry(g1, null) as DataRow;
					ret.Add(g1);
					dr["Level"] = val;

					if (worker != null && worker.WorkerReportsProgress && (i % 5) == 0)
					{
						worker.ReportProgress(75 + ((i * 25) / count));
					}
				}
			}

			return ret;
		}
	}
}
