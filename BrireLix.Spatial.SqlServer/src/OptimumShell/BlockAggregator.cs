/*
 * Merges the rows of a block-model table that share an IJK cell index into one row per cell, and
 * can then merge groups of ax × ay × az cells into larger blocks. Aggregate drives both passes,
 * _evaluate computes each merged row's density and grades from its source rows, and IJKCalcs
 * converts between flat indices and (ix, iy, iz). Progress goes out as a percentage through the
 * Progress event. A shared cancel flag is reset at the start of each Aggregate call and checked
 * inside its loops, so Cancel aborts a running call with an exception.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;

namespace BrireLix.Spatial.SqlServer.OptimumShell
{
    public class BlockAggregator
    {
        public delegate void ProgressDelegate(double progress, string status);
        public event ProgressDelegate Progress;

        /// <summary>
        /// Created lazily on first access to Instance; the constructor is private, so Instance is
        /// the only way to get an aggregator.
        /// </summary>
        static BlockAggregator Block;
        /// <summary>
        /// Set by Cancel, cleared at the start of Aggregate and read by _checkCancel.
        /// </summary>
        private bool _cancel = false;

        private BlockAggregator()
        {
        }

        public static BlockAggregator Instance
        {
            get { if (Block == null)
                    Block = new BlockAggregator();
                  return Block;
            }
        }

        /// <summary>
        /// Raises Progress with a / b as a percentage, e.g. 500 of 2000 rows gives 25.
        /// </summary>
        private void _onProgress(double a, double b)
        {
            double p = (double)(a)/(double)(b)*100;
            if (Progress != null)
                 Progress(p, "Aggregating...");
        }

        public void Cancel()
        {
            _cancel = true;

        }
        /// <summary>
        /// Reports a zero-progress cancel status, then throws a plain Exception with the message
        /// Canceled to unwind whichever loop called it.
        /// </summary>
        private void _checkCancel()
        {
            if (_cancel)
            {
               if (Progress != null) Progress(0, "Aggregation Canceled");
               throw new Exception("Canceled");
            }
        }

        /// <summary>
        /// Returns null when gradeColumns is empty, or when any of NX, NY, NZ, IJK or Density is
        /// missing or negative in columns. Otherwise it returns a new table with added IX, IY and
        /// IZ columns. XINC, YINC, ZINC, XC, YC, ZC and the three origin keys must also be present,
        /// or the dictionary lookup throws. ax, ay and az are the number of cells to merge along
        /// each axis; unless one of them exceeds 1, the single-cell table is returned.
        /// </summary>
        public DataTable Aggregate(DataTable dt, Dictionary<string, int> columns, List<int> gradeColumns, double defaultDensity, int ax, int ay, int az)
        {
            
            if (gradeColumns.Count==0)
                return null;

            _cancel = false;


            int rowcount = dt.Rows.Count;
            _onProgress(1, rowcount);

            // Clone copies only the schema, so the result starts with no rows.
            DataTable retTable = dt.Clone();

            if (columns.ContainsKey("NX") && columns["NX"] > -1 &&  columns.ContainsKey("NY") && columns["NY"] > -1 && 
                columns.ContainsKey("NZ") && columns["NZ"] > -1 && columns.ContainsKey("IJK") && columns["IJK"] > -1 &&
                columns.ContainsKey("Density") && columns["Density"] > -1)
            {

                int xc = columns["NX"];
                int yc = columns["NY"];
                int zc = columns["NZ"];
                int ijk = columns["IJK"];
                int xinc = columns["XINC"];
                int yinc = columns["YINC"];
                int zinc = columns["ZINC"];

                int xp = columns["XC"];
                int yp = columns["YC"];
                int zp = columns["ZC"];
                int ddensity = columns["Density"];

                 if (!retTable.Columns.Contains("IX"))
                     retTable.Columns.Add("IX", typeof(int));

                 if (!retTable.Columns.Contains("IY"))
                     retTable.Columns.Add("IY", typeof(int));

                 if (!retTable.Columns.Contains("IZ"))
                     retTable.Columns.Add("IZ", typeof(int));

                int newIX = retTable.Columns.IndexOf("IX");
                int newIY = retTable.Columns.IndexOf("IY");
                int newIZ = retTable.Columns.IndexOf("IZ");


                // Only the first column of type Geometry, if there is one, receives the block
                // shape.
                int geomIdx = -1;
                for (int c2 = 0; c2 < dt.Columns.Count; c2++)
                    if (dt.Columns[c2].DataType == typeof(Geometry))
                    {
                        geomIdx = c2;
                        break;
                    }

                   // The merged cell size on each axis is the largest increment of any row; the
                   // XINC, YINC and ZINC values must be boxed doubles for these casts.
                   double dx = 0;
                   double dy = 0;
                   double dz = 0;

                   for (int r0 = 0; r0 < rowcount; r0++)
                   {
                       DataRow dr0 = dt.Rows[r0];
                       if ((double)dr0[xinc] > dx)
                           dx = (double)dr0[xinc];
                       if ((double)dr0[yinc] > dy)
                           dy = (double)dr0[yinc];
                       if ((double)dr0[zinc] > dz)
                           dz = (double)dr0[zinc];
                       _checkCancel();
                   }


                   double blockVolume = dx * dy * dz;

                // Grid counts and model origin are read from the first row only and applied to
                // every row; an empty table makes this index throw.
                DataRow drbase = dt.Rows[0];
                int nxbase = Convert.ToInt32(drbase[xc]);
                int nybase = Convert.ToInt32(drbase[yc]);
                int nzbase = Convert.ToInt32(drbase[zc]);

                double xorig = Convert.ToDouble(drbase[columns["XMORIG"]]);
                double yorig = Convert.ToDouble(drbase[columns["YMORIG"]]);
                double zorig = Convert.ToDouble(drbase[columns["ZMORIG"]]); 

                // IJK values already written out; Contains on a list is a linear search.
                var blocks = new List<int>();

                // The view is sorted on IJK so that FindRows returns all the rows of one cell at
                // once.
                var IJK_X_IDXview = new DataView(dt, null, "IJK", DataViewRowState.CurrentRows);


                for (int r = 0; r < rowcount; r++)
                  {
                      if (r % 1000 == 0)
                          _onProgress(r + 1, rowcount);

                      _checkCancel();
                      DataRow dr = dt.Rows[r];

                      int idx = Convert.ToInt32(dr[ijk]);

                      

                      // The first row of each cell supplies the non-aggregated values. Later rows
                      // of the same cell are skipped, because they were already folded in here.
                      if (!blocks.Contains(idx))
                      {
                          DataRow aggr = retTable.Rows.Add(dr.ItemArray);
                          List<DataRow> dre = new List<DataRow>();

                          DataRowView[] matchedRows = IJK_X_IDXview.FindRows(idx);

                          foreach(DataRowView drv in matchedRows)
                              dre.Add(drv.Row);

                         

                          _evaluate(gradeColumns, defaultDensity, columns["XINC"], columns["YINC"], columns["ZINC"], ddensity, blockVolume, dre, aggr);

                          aggr[xinc] = dx;
                          aggr[yinc] = dy;
                          aggr[zinc] = dz; 
                          int ix, iy, iz;
                          IJKCalcs.SplitIndex(idx, nxbase, nybase, nzbase, out ix, out iy, out iz);
                          
                          aggr[newIX] = ix;
                          aggr[newIY] = iy;
                          aggr[newIZ] = iz;

                          // The centroid is the origin plus the cell index plus half a cell, e.g.
                          // origin 100, ix 2 and dx 10 give 100 + 2.5 × 10 = 125.
                          double px = xorig +( ix+ (0.5)) * dx;
                          double py = yorig +( iy+ (0.5)) * dy;
                          double pz = zorig + (iz+ (0.5)) * dz;

                          aggr[xp] = px;
                          aggr[yp] = py;
                          aggr[zp] = pz;

                          if (geomIdx != -1)
                              aggr[geomIdx] = new BlockZ(new SPoint3D(px, py, pz), dx, dy, dz);
                          blocks.Add(idx);
                      }

                     

                  }

                // Second pass groups cells into super-blocks of ax × ay × az; a factor below 1 is
                // raised to 1 so that its loop still advances.
                if (ax > 1 || ay > 1 || az > 1)
                {
                    if (ax < 1)
                        ax = 1;
                    if (ay < 1)
                        ay = 1;
                    if (az < 1)
                        az = 1;
                    DataTable newAggr = retTable.Clone();

                    // NX, NY and NZ may be computed or read-only in the source schema; clearing
                    // both settings lets the new chunk counts be written.
                    newAggr.Columns[xc].Expression = string.Empty;
                    newAggr.Columns[xc].ReadOnly = false;
                    newAggr.Columns[yc].Expression = string.Empty;
                    newAggr.Columns[yc].ReadOnly = false;
                    newAggr.Columns[zc].Expression = string.Empty;
                    newAggr.Columns[zc].ReadOnly = false;


                    // The chunk count is the ceiling of cells over group size, e.g. 10 cells with
                    // ax 3 give 3 full chunks plus 1 for the remainder, so 4.
                    int xchunks = nxbase / ax;
                    if (nxbase % ax > 0)
                        xchunks++;

                    int ychunks = nybase / ay;
                    if (nybase % ay > 0)
                        ychunks++;

                    int zchunks = nzbase / az;
                    if (nzbase % az > 0)
                        zchunks++;


                    double nx = dx * (double)ax;
                    double ny = dy * (double)ay;
                    double nz = dz * (double)az;

                    int xstep = 0;
                    // From here on, rowcount holds the super-block count and is used only for
                    // progress.
                    rowcount = xchunks * ychunks * zchunks;
                    for (int lx = 0; lx < nxbase; lx += ax)
                    {

                        for (int ly = 0; ly < nybase; ly += ay) 
                        {

                            for (int lz = 0; lz < nzbase; lz+=az)
                            {
                                _checkCancel();
                                if (xstep%100==0)
                                   _onProgress(xstep + 1, rowcount);
                                xstep++;

                                DataView dxview = new DataView(retTable);
                                // The key on (IX, IY, IZ) lets Rows.Find look up each member cell
                                // by its indices; it is reassigned on every iteration.
                                retTable.PrimaryKey = new DataColumn[] { retTable.Columns[newIX], retTable.Columns[newIY], retTable.Columns[newIZ] };


                                List<DataRow> dre = new List<DataRow>();

                                for (int istep = 0; istep < ax; istep++)
                                    for (int jstep = 0; jstep < ay; jstep++)
                                        for (int kstep = 0; kstep < az; kstep++)
                                        {
                                            // Cells past the grid edge, or cells that had no rows,
                                            // return null and are left out. A partial group is
                                            // still weighed against the full super-block volume,
                                            // so its empty part takes the default density.
                                            DataRow ddr = retTable.Rows.Find(new object[] { lx + istep, ly + jstep, lz + kstep });
                                            if (ddr != null)
                                                dre.Add(ddr);
                                        }

                                // A group with no populated cell produces no output row.
                                if (dre.Count == 0)
                                    continue;

                                // The non-aggregated fields come from the group's first cell
                                // found.
                                DataRow dr = newAggr.Rows.Add(dre[0].ItemArray);
                                _evaluate(gradeColumns, defaultDensity, columns["XINC"], columns["YINC"], columns["ZINC"], ddensity, nx * ny * nz, dre, dr);

                                // The grid counts become the coarse grid's, so the IJK written
                                // below and any later split use the coarse dimensions.
                                dr[xc] = xchunks;
                                dr[yc] = ychunks;
                                dr[zc] = zchunks;

                                dr[xinc] = nx;
                                dr[yinc] = ny;
                                dr[zinc] = nz;

                                // Coarse index, e.g. lx 6 with ax 3 gives 2.
                                int ix = (int)(lx / ax);
                                int iy = (int)(ly / ay);
                                int iz = (int)(lz / az);

                                dr[newIX]=ix;
                                dr[newIY]=iy;
                                dr[newIZ] = iz;

                                dr[columns["IJK"]] = IJKCalcs.ComputeIndex(ix, iy, iz, xchunks, ychunks, zchunks);
                                double px = xorig + (ix + 0.5) * nx;
                                double py = yorig + (iy + 0.5) * ny;
                                double pz = zorig + (iz + 0.5) * nz;

                                dr[xp] = px;
                                dr[yp] = py;
                                dr[zp] = pz;
                                if (geomIdx != -1)
                                    dr[geomIdx] = new BlockZ(new SPoint3D(px, py, pz), nx, ny, nz);

                            }

                        }

                    }
                    return newAggr;

                }

                

            }
            else
               return null;

         
            return retTable;
            
        }



        
        /// <summary>
        /// Writes into dest a density and grades for the rows in drs, with totalVolume as dest's
        /// size; the int parameters are column indices. Each row's volume is the product of its
        /// increments and its mass is density × volume. Any part of totalVolume the rows leave
        /// uncovered is filled at defaultDensity with zero grade. Example: totalVolume 1000, one
        /// row of volume 500, density 2.5 and grade 4, with default 2.0, gives mass 1250 + 1000,
        /// density 2.25 and grade 4 × 1250 / 2250 ≈ 2.22.
        /// </summary>
        static void _evaluate(List<int> gradeColums, double defaultDensity, int xinc, int yinc, int zinc, int densityCol, double totalVolume, List<DataRow> drs, DataRow dest)
        {
            double sumWeightedVals = 0;
            double sumWeights = 0;
            int ncount = drs.Count;

            var adict = new Dictionary<int, double>();
            foreach (int c in gradeColums)
                adict.Add(c, 0.0);

            for (int r = 0; r < ncount; r++)
            {
                DataRow dr = drs[r];
                double vol = Convert.ToDouble(dr[xinc]) * Convert.ToDouble(dr[yinc]) * Convert.ToDouble(dr[zinc]);
                sumWeights += vol;
                double tVal = Convert.ToDouble(dr[densityCol]) * vol;
                sumWeightedVals += tVal;

                // Grades are accumulated by mass, so denser rows weigh more.
                foreach (int c in gradeColums)
                    adict[c] += Convert.ToDouble(dr[c]) * tVal;
            }

            dest[densityCol] = ((totalVolume-sumWeights) * defaultDensity + sumWeightedVals) / totalVolume;

            foreach (int c in gradeColums)
            {
                dest[c] = adict[c] / ((totalVolume-sumWeights) * defaultDensity + sumWeightedVals);
            }
        }
    }
}
