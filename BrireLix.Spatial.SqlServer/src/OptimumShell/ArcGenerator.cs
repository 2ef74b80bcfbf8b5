/*
 * Builds the precedence graph for a Lerchs-Grossman pit optimisation from a DataTable of grid
 * blocks: each row becomes a LerchsGrossman.Block whose value comes from the Value column, and
 * each block gets as predecessors the blocks above it that lie within the allowed slope angle.
 * Generate picks one of two row passes, depending on whether rows carry a packed IJK index or
 * separate IX/IY/IZ indexes, and both passes hand over to Assign, which searches a slope-sized
 * neighbourhood through a DataView sorted on IJK. Slopes come from per-region direction tables
 * loaded by LoadSlopeRegions and interpolated by compass bearing. Results are cached per table on
 * a single shared instance, progress is reported as a percentage, and Cancel makes the running
 * loops throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BrireLix.Spatial.SqlServer.OptimumShell
{
  public class ArcGenerator
  {
    private static ArcGenerator _instance;
    /// <summary>
    /// Cache of finished block lists, keyed by the table instance; a cached list keeps being
    /// returned for that table, even after its rows change, until ClearCache is called.
    /// </summary>
    private readonly Dictionary<DataTable, List<LerchsGrossman.Block>> _table2Blocks = new Dictionary<DataTable, List<LerchsGrossman.Block>>();
    /// <summary>
    /// Position of the BlockIndex column in the last table processed, or -1 before any Generate
    /// call has got that far.
    /// </summary>
    private int _ixCol = -1;
    public delegate void ProgressDelegate(double progress);
    public event ProgressDelegate Progress;
    /// <summary>
    /// Slope entries grouped by the region value stored in each row; LoadSlopeRegions sorts each
    /// list by ascending Direction, and the bearing interpolation in GetSlope depends on that
    /// order.
    /// </summary>
    private readonly Dictionary<string, List<SlopeRegion>> _regionMap = new Dictionary<string, List<SlopeRegion>>();
    /// <summary>
    /// Value given to every block in the outermost ring of grid columns (x or y index at 0 or at
    /// the last position), whatever the Value column holds.
    /// </summary>
    public static double MinusInfinity = -1E30;

    public static ArcGenerator Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new ArcGenerator();
        }
        return _instance;
      }
    }
    private ArcGenerator()
    {
      // Whenever the default slope changes, the region tables are rebuilt from the handler's
      // current regions.
      SlopeSettingsHandler.Instance.DefaultSlopeChanged += slope => LoadSlopeRegions(new SlopeRegionSet { Regions = SlopeSettingsHandler.Instance.Regions, DefaultSlope = slope });
    }
    public void ClearCache()
    {
      _table2Blocks.Clear();
    }

    public int IndexCol
    {
      get { return _ixCol; }
    }
    private bool _cancel = false;

    /// <summary>
    /// Generates arcs
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="columns"></param>
    /// <returns></returns>
    public IList<LerchsGrossman.Block> Generate(DataTable dt, Dictionary<string, int> columns)
    {
      // The cancel flag is reset on each call, so a Cancel made before Generate starts has no
      // effect.
      _cancel = false;
      // A cache hit still reports 100 percent, so listeners see the same final progress as on a
      // full run.
      if (dt != null && _table2Blocks.ContainsKey(dt))
      {
        if (Progress != null)
        {
          Progress(100);
        }
        return _table2Blocks[dt];
      }
      var blocks = new List<LerchsGrossman.Block>();

      // A null table, or any column mapped to -1, yields an empty list that is not cached; so the
      // > -1 tests below only decide which key set is present.
      if (dt == null || columns.Values.ToList().FindAll(x => x == -1).Count > 0)
        return blocks;
      // Each row's BlockIndex cell records its position in the block list, which is how Assign
      // maps a neighbouring row back to its block.
      if (!dt.Columns.Contains("BlockIndex"))
        dt.Columns.Add("BlockIndex", typeof(int));
      _ixCol = dt.Columns.IndexOf("BlockIndex");
      if (Progress != null)
      {
        Progress(1);
      }
      // The cast to IList selects the overload that reads a stored IJK index; passing the List
      // itself in the next branch selects the overload that computes IJK from IX/IY/IZ.
      if (columns.ContainsKey("NX") && (columns["NX"] > -1)
          && columns.ContainsKey("NY") && (columns["NY"] > -1)
          && columns.ContainsKey("NZ") && (columns["NZ"] > -1)
         && columns.ContainsKey("IJK") && (columns["IJK"] > -1))
      {
        Generate(dt, columns, (IList<LerchsGrossman.Block>)blocks);
      }
      else if (columns.ContainsKey("IX") && (columns["IX"] > -1)
          && columns.ContainsKey("IY") && (columns["IY"] > -1)
          && columns.ContainsKey("IZ") && (columns["IZ"] > -1))
      {
        Generate(dt, columns, blocks);
      }
      else
      {
        // Null, unlike the empty list above, means that neither a complete IJK key set nor a
        // complete IX/IY/IZ key set was mapped.
        return null;
      }
      // A run ended by cancellation throws before this point, so it is not cached, although
      // BlockIndex cells written so far stay in the table.
      _table2Blocks.Add(dt, blocks);
      return blocks;
    }

    /// <summary>
    /// IJK path: grid sizes are taken from the first row only, while the cell sizes are the largest
    /// XINC/YINC/ZINC found over all rows; this pass reports progress from 0 to 30 percent.
    /// </summary>
    private void Generate(DataTable dt, Dictionary<string, int> columns, IList<LerchsGrossman.Block> blocks)
    {
      if (dt.Rows.Count == 0)
        return;
      int ii;
      DataRow dr;
      int vIndex, vColNx, vColNy, vColNz;
      double xinc, yinc, zinc;
      int nx, ny, nz;
      int ixyzCol = columns["IJK"];
      var vColXinc = columns["XINC"];
      var vColYinc = columns["YINC"];
      var vColZinc = columns["ZINC"];
      vIndex = dt.Rows.Count;
      var fdr = dt.Rows[0];
      vColNx = Convert.ToInt32(fdr[columns["NX"]]);
      vColNy = Convert.ToInt32(fdr[columns["NY"]]);
      vColNz = Convert.ToInt32(fdr[columns["NZ"]]);
      xinc = 0;
      yinc = 0;
      zinc = 0;
      int vColZ;
      for (ii = 0; ii < vIndex; ii++)
      {
        dr = dt.Rows[ii];
        xinc = Math.Max(xinc, Convert.ToDouble(dr[vColXinc]));
        yinc = Math.Max(yinc, Convert.ToDouble(dr[vColYinc]));
        zinc = Math.Max(zinc, Convert.ToDouble(dr[vColZinc]));

        vColZ = Convert.ToInt32(dr[ixyzCol]);
        var value = Convert.ToDouble(dr[columns["Value"]]);
        // vColZ holds the packed IJK value here; only the x and y parts are used, for the edge
        // test.
        IJKCalcs.SplitIndex(vColZ, vColNx, vColNy, vColNz, out nx, out ny, out nz);
        if ((nx == 0) || (ny == 0) || (nx == vColNx - 1) || (ny == vColNy - 1))
        {
          value = MinusInfinity;
        }
        blocks.Add(new LerchsGrossman.Block()
        {
          Tag = dr,
          Value = value
        });
        dr[_ixCol] = blocks.Count - 1;

        if (Progress != null)
        {
          if (ii % 1000 == 0 || ii == vIndex - 1)
          {
            // Example: with 5000 rows, the report at ii = 1000 gives 1001 / 5000 * 30, about 6
            // percent.
            Progress(Convert.ToDouble(ii + 1) / Convert.ToDouble(vIndex) * 100.0 * 0.3);
          }
        }
        CheckCanceled();
      }

      var xcCol = columns["XC"];
      var ycCol = columns["YC"];
      var zcCol = columns["ZC"];
      var vColRegion = columns["Region"];
      Assign(dt, blocks, ixyzCol, vColZinc, vIndex, vColNx, vColNy, vColNz, xinc, yinc, zinc, xcCol, ycCol, zcCol, vColRegion);
    }



    /// <summary>
    /// Links each block to the blocks above it that fall inside its slope cone, reporting progress
    /// from 30 to 100 percent.
    /// </summary>
    private void Assign(DataTable dt, IList<LerchsGrossman.Block> blocks, int vIndexCol, int vColZinc, int vIndex, int colNx, int colNy, int colNz,
                       double xinc, double yinc, double zinc,
                       int xc, int yc, int zc, int vColRegion)
    {
      DataRow dr2, dr;
      int ii;
      double z1, z2;
      // Sorting the view on IJK lets FindRows fetch the rows for a neighbour index; the IJK cells
      // must already be filled in, which both Generate passes do before calling here.
      var dv = new DataView(dt, null, "IJK", DataViewRowState.CurrentRows);

      for (ii = 0; ii < vIndex; ii++)
      {
        dr = dt.Rows[ii];
        z1 = Convert.ToDouble(dr[zc]);
        var size1 = Convert.ToDouble(dr[vColZinc]);
        int x, y, z;
        IJKCalcs.SplitIndex(Convert.ToInt32(dr[vIndexCol]), colNx, colNy, colNz, out x, out y, out z);
        var slope = GetSlope(dr, vColRegion);
        var expansionX = GetExpansion(slope, xinc, zinc);
        var expansionY = GetExpansion(slope, yinc, zinc);
        var expansionZ = GetExpansion(slope, xinc, yinc, zinc);

        // The neighbour list includes the block's own index, so its own row is skipped by
        // reference below.
        var indexes = GetIJKNeighbours(x, y, z, colNx, colNy, colNz, expansionX, expansionY,expansionZ);
        foreach (var ix in indexes)
        {
          foreach (DataRowView drv in dv.FindRows(ix))
          {
            dr2 = drv.Row;
            if (dr2 == dr) continue;
            z2 = Convert.ToDouble(dr2[zc]);
            var size2 = Convert.ToDouble(dr2[vColZinc]);
            // Keeps only rows lying above this one: the other block's bottom must be at least this
            // block's top minus 0.1. Example: z1 = 100 and size 10 give a top of 105; a block with
            // z2 = 110 and size 10 has its bottom at 105 and passes, while one at z2 = 100 has its
            // bottom at 95 and is dropped.
            if (!((z2 - size2 / 2.0 < z1 + size1 / 2.0 - 0.1) || (z2 + size2 / 2.0 < z1)))
            {
              if (CheckValid(GetSlope(dr, dr2, xc, yc, vColRegion), dr, dr2, xc, yc, zc))
              {
                // The upper block becomes a predecessor of the lower one, so the lower block can
                // only be taken together with it.
                blocks[Convert.ToInt32(dr[_ixCol])].AddPredecessor(blocks[Convert.ToInt32(dr2[_ixCol])]);
              }
            }
          }
          // Progress and cancellation are checked once per neighbour index, inside the index loop
          // rather than once per row.
          if (Progress != null)
          {
            if (ii % 1000 == 0 || ii + 1 == vIndex)
            {
              Progress(Convert.ToDouble(ii + 1) / Convert.ToDouble(vIndex) * 100.0 * 0.7 + 30.0);
            }
          }
          CheckCanceled();
        }
      }
    }

    /// <summary>
    /// IX/IY/IZ path: adds the IJK column if needed and writes each row's computed index into it,
    /// which Assign's sorted view then relies on; the value and edge rules match the IJK path.
    /// </summary>
    private void Generate(DataTable dt, Dictionary<string, int> columns, List<LerchsGrossman.Block> blocks)
    {
      if (dt.Rows.Count == 0)
        return;
      if (!dt.Columns.Contains("IJK"))
        dt.Columns.Add("IJK", typeof(int));
      DataRow dr;
      int ii;
      int vIndex, vColNx, vColNy, vColNz;
      int CX, CY, CZ;
      double result;

      int ixyzCol = dt.Columns.IndexOf("IJK");

      int vColX, vColY, vColZ;
      double xdistance, ydistance, zdistance;
      int ixCol = columns["IX"];
      int iyCol = columns["IY"];
      int izCol = columns["IZ"];
      var nxCol = columns["NX"];
      var nyCol = columns["NY"];
      var nzCol = columns["NZ"];
      var xincCol = columns["XINC"];
      var yincCol = columns["YINC"];
      var vColZinc = columns["ZINC"];
      vIndex = dt.Rows.Count;
      var frow = dt.Rows[0];
      vColNx = Convert.ToInt32(frow[nxCol]);
      vColNy = Convert.ToInt32(frow[nyCol]);
      vColNz = Convert.ToInt32(frow[nzCol]);
      xdistance = 0;
      ydistance = 0;
      zdistance = 0;

      for (ii = 0; ii < vIndex; ii++)
      {
        dr = dt.Rows[ii];
        xdistance = Math.Max(xdistance, Convert.ToDouble(dr[xincCol]));
        ydistance = Math.Max(ydistance, Convert.ToDouble(dr[yincCol]));
        zdistance = Math.Max(zdistance, Convert.ToDouble(dr[vColZinc]));
        vColX = Convert.ToInt32(dr[ixCol]);
        vColY = Convert.ToInt32(dr[iyCol]);
        vColZ = Convert.ToInt32(dr[izCol]);
        dr[ixyzCol] = IJKCalcs.ComputeIndex(vColX, vColY, vColZ, vColNx, vColNy,vColNz);
        result = Convert.ToDouble(dr[columns["Value"]]);

        if ((vColX == 0) || (vColY == 0) || (vColX == vColNx - 1) || (vColY == vColNy - 1))
        {
          result = MinusInfinity;
        }
        blocks.Add(new LerchsGrossman.Block()
        {
          Tag = dr,
          Value = result
        });
        dr[_ixCol] = blocks.Count - 1;

        if (Progress != null)
        {
          if (ii % 1000 == 0 || ii == vIndex - 1)
          {
            Progress(Convert.ToDouble(ii + 1) / Convert.ToDouble(vIndex) * 100.0 * 0.3);
          }
        }
        CheckCanceled();
      }

      CX = columns["XC"];
      CY = columns["YC"];
      CZ = columns["ZC"];
      var vColRegion = columns["Region"];
      Assign(dt, blocks, ixyzCol, vColZinc, vIndex, vColNx, vColNy, vColNz, xdistance, ydistance, zdistance, CX, CY, CZ, vColRegion);
    }


    /// <summary>
    /// Horizontal reach of the slope over one vertical cell, counted in cells of dimension1.
    /// Example: 60 degrees, zinc 10, xinc 5 gives 10 / 1.732 / 5 = 1.15, rounded up to 2.
    /// </summary>
    private static int GetExpansion(double incline, double dimension1, double dimension2)
    {
      double theta = incline * Math.PI / 180;
      return (int)Math.Ceiling(dimension2 / Math.Tan(theta) / dimension1);
    }

    /// <summary>
    /// Vertical rise of the slope over the larger horizontal cell size, counted in cells of
    /// dimension3. Example: 60 degrees, xinc 10, yinc 5, zinc 10 gives 10 * 1.732 / 10 = 1.73,
    /// rounded up to 2.
    /// </summary>
    private static int GetExpansion(double incline, double dimension1, double dimension2, double dimension3)
    {
      double theta = incline * Math.PI / 180;
      return (int)Math.Ceiling(Math.Max(dimension1, dimension2) * Math.Tan(theta) / dimension3);
    }

    /// <summary>
    /// Returns the IJK indexes of a box spanning ix plus or minus xExpansion and iy plus or minus
    /// yExpansion, running from layer iz up to iz + zExpansion and clipped to the grid. Example:
    /// expansions of 1, 1 and 1 around an interior cell give 3 * 3 * 2 = 18 indexes.
    /// </summary>
    public static List<int> GetIJKNeighbours(int ix, int iy, int iz, int nx, int ny, int nz, int xExpansion, int yExpansion, int zExpansion = 0)
    {
      int ii, jj,  kk;
      var ors = new List<int>();
      for (ii = -xExpansion; ii <= xExpansion; ii++)
        for (jj = -yExpansion; jj <= yExpansion; jj++)
          for (kk = 0; kk <= zExpansion; kk++)
          {
            if (ix + ii < 0 || iy + jj < 0 || iz + kk < 0 || ix + ii >= nx || iy + jj >= ny || iz + kk >= nz) continue;
            ors.Add(IJKCalcs.ComputeIndex(ix + ii, iy + jj, iz + kk, nx, ny, nz));
          }
      var v = IJKCalcs.ComputeIndex(ix, iy, iz, nx, ny, nz);
      if (!ors.Contains(v))
        ors.Add(v);   
      return ors;
    }

    /// <summary>
    /// Returns the cell's own index, then a square of side 2 * expansion + 1 on the layer directly
    /// above it.
    /// </summary>
    public static List<int> GetIXNeighbours(int ix, int iy, int iz, int nx, int ny, int nz, int expansion)
    {
      var ors = new List<int>();
      ors.Add(IJKCalcs.ComputeIndex(ix, iy, iz, nx, ny, nz));
      iz = iz + 1;
      for (int ii = -expansion; ii <= expansion; ii++)
      {
        for (int jj = -expansion; jj <= expansion; jj++)
        {
          if (ix + ii < 0 || iy + jj < 0 || ix + ii > nx || iy + jj > ny)
            continue;
          ors.Add(IJKCalcs.ComputeIndex(ix + ii, iy + jj, iz, nx, ny, nz));
        }
      }
      return ors;
    }

    /// <summary>
    /// Checks whether the angle from the first row to the second row is at least the incline.
    /// </summary>
    /// <param name="incline"></param>
    /// <param name="dr1"></param>
    /// <param name="dr2"></param>
    /// <param name="colX"></param>
    /// <param name="colY"></param>
    /// <param name="colZ"></param>
    /// <returns></returns>
    private static bool CheckValid(double incline, DataRow dr1, DataRow dr2, int colX, int colY, int colZ)
    {
      double x1 = Convert.ToDouble(dr1[colX]);
      double y1 = Convert.ToDouble(dr1[colY]);
      double z1 = Convert.ToDouble(dr1[colZ]);
      double x2 = Convert.ToDouble(dr2[colX]);
      double y2 = Convert.ToDouble(dr2[colY]);
      double z2 = Convert.ToDouble(dr2[colZ]);
      double xd = x2 - x1, yd, sqX, sqY, theta;

      yd = y2 - y1;
      sqX = xd * xd;
      sqY = yd * yd;
      var range = Math.Sqrt(sqX + sqY);
      // Elevation angle in degrees from the first row's centre to the second's; a row directly
      // above gives a range of 0, a division to positive infinity, and so 90 degrees. Example: 10
      // east and 10 up gives 45 degrees, which passes an incline of 40.
      theta = Math.Atan((z2 - z1) / range) * 180.0 / Math.PI;

      return theta >= incline;
    }

    /// <summary>
    /// Gets the max slope allowable for the node so not cut.
    /// </summary>
    /// <param name="dr"></param>
    /// <param name="regionIndex"></param>
    /// <returns></returns>
    private double GetSlope(DataRow dr, int regionIndex)
    {
      if (regionIndex == -1)
        return SlopeSettingsHandler.Instance.DefaultSlope;
      List<SlopeRegion> regions;
      _regionMap.TryGetValue(Convert.ToString(dr[regionIndex]), out regions);
      if (regions == null)
        return SlopeSettingsHandler.Instance.DefaultSlope;
      // Uses the smallest slope among the region's directional entries, which sizes the search box
      // for the widest reach any bearing in that region could need.
      double result = double.MaxValue;
      foreach (var region in regions)
      {
        if (region.Slope < result)
          result = region.Slope;
      }
      return result;
    }

    /// <summary>
    /// Computes the slope given the direction and slope values around the compass.
    /// </summary>
    /// <param name="dr1"></param>
    /// <param name="dr2"></param>
    /// <param name="xc"></param>
    /// <param name="yc"></param>
    /// <param name="regionIndex"></param>
    /// <returns></returns>
    private double GetSlope(DataRow dr1, DataRow dr2, int xc, int yc, int regionIndex)
    {
      if (regionIndex == -1)
        return SlopeSettingsHandler.Instance.DefaultSlope;
      List<SlopeRegion> regions;
      _regionMap.TryGetValue(Convert.ToString(dr1[regionIndex]), out regions);
      if (regions == null)
        return SlopeSettingsHandler.Instance.DefaultSlope;
      if (regions.Count == 1)
        return regions[0].Slope;
      var x1 = Convert.ToDouble(dr1[xc]);
      var y1 = Convert.ToDouble(dr1[yc]);
      var x2 = Convert.ToDouble(dr2[xc]);
      var y2 = Convert.ToDouble(dr2[yc]);
      var xd = Math.Abs(x2 - x1);
      // Bearing from the first row to the second, measured counterclockwise from +x. The
      // first-quadrant angle is moved into the right quadrant below. Example: dx = -1, dy = 1
      // gives 45, which becomes 180 - 45 = 135.
      var theta = Math.Atan(Math.Abs(y2 - y1) / xd) * 180.0 / Math.PI;
      if (x2 < x1)
      {
        if (y2 > y1)
        {
          theta = 180 - theta;
        }
        if (y2 <= y1)
        {
          theta = theta + 0 + 180;
        }
      }
      if (x2 >= x1)
      {
        if (y2 < y1)
        {
          theta = 360 - theta;
        }
      }
      SlopeRegion smaller = null;
      SlopeRegion bigger = null;
      // Finds the pair of sorted entries whose directions bracket theta; past the last entry the
      // first one is reused at Direction + 360, so bearings wrap around the circle.
      for (int ii = 0; ii < regions.Count; ii++)
      {
        if (ii == regions.Count - 1)
        {
          bigger = new SlopeRegion { Direction = regions[0].Direction + 360, Slope = regions[0].Slope, Index = regions[0].Index };
          smaller = regions[ii];
          break;
        }
        if (regions[ii + 1].Direction > theta)
        {
          bigger = regions[ii + 1];
          smaller = regions[ii];
          break;
        }
      }

      double result;
      // Both branches give the same straight-line interpolation between the two entries. Example:
      // 0 degrees at slope 40 and 90 degrees at slope 50, with theta at 45, give 40 + 45 / 90 * 10
      // = 45.
      if (bigger.Slope >= smaller.Slope)
      {
        result = smaller.Slope + (theta - smaller.Direction) / (bigger.Direction - smaller.Direction) * (bigger.Slope - smaller.Slope);
      }
      else
      {
        result = bigger.Slope + (theta - bigger.Direction) / (smaller.Direction - bigger.Direction) * (smaller.Slope - bigger.Slope);
      }
      return result;
    }

    /// <summary>
    /// Update the definition of slopes per region.
    /// </summary>
    /// <param name="definition"></param>
    internal void LoadSlopeRegions(SlopeRegionSet definition)
    {
      // Rebuilds the map from scratch, grouping entries by region Index and sorting each group by
      // Direction.
      _regionMap.Clear();
      foreach (var region in definition.Regions)
      {
        if (!_regionMap.ContainsKey(region.Index))
          _regionMap.Add(region.Index, new List<SlopeRegion>());
        _regionMap[region.Index].Add(region);
      }
      foreach (var keyPair in _regionMap)
      {
        keyPair.Value.Sort((r1, r2) => r1.Direction.CompareTo(r2.Direction));
      }
    }

		public void Cancel()
		{
      _cancel = true;
		}

    /// <summary>
    /// Called inside every row loop, so a Cancel from another caller ends the current Generate with
    /// an exception.
    /// </summary>
    void CheckCanceled()
    {
      if (_cancel)
      {
        throw new Exception("Lerchs Grossman Canceled");
      }
    }
  }
}
