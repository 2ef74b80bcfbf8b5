/*
 * Loads a DataTable, DataSet, IRowSet or GridZ into the layer and turns its stored spatial values
 * into Geometry objects that are tagged with their source rows. Binary, SQL Server, Oracle and
 * SqlGeometry columns are decoded into companion "!!" columns, which then replace the source
 * columns under the original names. Tables with no spatial column get a new column filled by
 * ColumnSpecs, from point coordinates or WKT. Input and projection transforms are applied to each
 * geometry, the extent is grown and a count per dimension picks DominantDimension.
 * TransformGeometries rebuilds the geometry column from ColumnSpecs, and the label properties pass
 * straight through to Theme.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using Acornima;
using Acornima.Ast;
using BrireLix.Spatial;
using BrireLix.Spatial.Hoops;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.Tabular;
using Microsoft.SqlServer.Types;

namespace BrireLix.Spatial.VU {
  public partial class Layer : LayerBase, IDisposable, IModifyDetectable {
    #region Methods
    /// <summary>
    /// Sends a to the branch for its runtime type: DataTable, DataSet (each table in turn),
    /// IRowSet, IDynamicData (nothing done) or GridZ. When b is true, the loaded geometries do not
    /// grow Extent. The dimension counts in d are shared by all branches and feed the theme update
    /// at the end. When ProcessingEnabled is false, only the layer registration calls run for
    /// tables and rowsets.
    /// </summary>
    private void LoadData(object a, bool b) {
      // The projection is set up first so that CoordinateTransformation and OutputTransformation
      // are current before any row is read. A null input skips this.
      if (a != null && this.ProcessingEnabled) {
        try {
          this.InitTransformation();
        } catch (Exception ex) {
          throw new SpatialVUException("Error initializing projection: " + ex.Message);
        }
      }
      // Holds one counter per geometry Dimension, 0 to 3. It is filled in every branch and read at
      // the end to choose DominantDimension.
      int[] d = new int[4];
      DataTable h = a as DataTable;
      if (h != null) {
        this.SetTableLayer(h);
        if (this.ProcessingEnabled) {
          // The table stays locked for the whole conversion. BeginLoadData suspends ADO.NET
          // notifications, index maintenance and constraints until EndLoadData.
          lock (h) {
            h.BeginLoadData();
            h.RespondToEvents(false);
            try {
            // k holds existing Geometry-typed columns and m holds binary columns, with l flagging
            // each one's decoding. o, p and t hold SQL Server, Oracle and library SqlGeometry
            // columns. n, q, r and s run parallel to m, o, p and t and hold each companion
            // column's ordinal, or -1 when one already exists. u maps companion name to original
            // name. x is the ordinal filled from ColumnSpecs, or -1 when there is none.
            var k = new List<int>();
            var l = new List<bool>();
            var m = new List<int>();
            var n = new List<int>();
            var o = new List<int>();
            var p = new List<int>();
            var q = new List<int>();
            var r = new List<int>();
            var s = new List<int>();
            var t = new List<int>();
            var u = new Dictionary<string, string>();
            int x = -1;
            for (int i = 0; i < h.Columns.Count; i++) {
              Type af = h.Columns[i].DataType;
              // For byte[] columns, a MaxLength of -1 means no length limit. Only such columns are
              // probed as geometry.
              if (af == typeof(byte[]) && h.Columns[i].MaxLength == -1 /*"varbinary(max)"*/) {
                // The first row decides the format for the whole column: standard binary first,
                // then SpatiaLite binary. If neither parses, the column is ignored. An empty table
                // accepts the column as standard binary without probing.
                if (h.Rows.Count > 0) {
                  try {
                    Geometry.FromBinary(h.Rows[0][i] as byte[]);
                    m.Add(i);
                    l.Add(false);
                  } catch {
                    try {
                      Geometry.FromSpatialLiteBinary(h.Rows[0][i] as byte[]);
                      m.Add(i);
                      l.Add(true);
                    } catch { }
                  }
                } else {
                  if (h.Rows.Count == 0) {
                    m.Add(i);
                    l.Add(false);
                  }
                }
              } else if (af.FullName == "Microsoft.SqlServer.Types.SqlGeometry") {
                o.Add(i);
              } else if (af == typeof(BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry)) {
                p.Add(i);
              } else if (af == typeof(BrireLix.Spatial.SqlServer.SqlGeometry)) {
                t.Add(i);
              } else if (af == null) {
                try {
                  Geometry.FromBinary(h.Rows[0][i] as byte[]);
                  m.Add(i);
                  continue;
                } catch { }
              } else if (typeof(BrireLix.Spatial.Geometry).IsAssignableFrom(af)) {
                // Columns whose type is Geometry or derives from it are kept and processed in
                // place, not copied.
                k.Add(i);
              }
            }
            // In the Default mode every decodable column gets a Geometry companion named original
            // + "!!". For example, "Shape" at ordinal 3 in a 5-column table yields "Shape!!" at
            // ordinal 5, with n = [5] and u = {"Shape!!": "Shape"}.
            if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default) {
              foreach (var ag in m) {
                // check that column does not already exist
                if (!h.Columns.Contains(h.Columns[ag].ColumnName + "!!")) {
                  // The companion is always appended, so its ordinal is higher than every source
                  // column's ordinal. The reverse removal loop further down depends on this.
                  DataColumn dc = h.Columns.Add(h.Columns[ag].ColumnName + "!!", typeof(BrireLix.Spatial.Geometry));
                  n.Add(dc.Ordinal);
                  u.Add(h.Columns[ag].ColumnName + "!!", h.Columns[ag].ColumnName);
                } else {
                  n.Add(-1);
                }
              }
              // SQL Server SqlGeometry columns get companions the same way.
              foreach (var ae in o) {
                if (!h.Columns.Contains(h.Columns[ae].ColumnName + "!!")) {
                  DataColumn dc = h.Columns.Add(h.Columns[ae].ColumnName + "!!", typeof(BrireLix.Spatial.Geometry));
                  q.Add(dc.Ordinal);
                  u.Add(h.Columns[ae].ColumnName + "!!", h.Columns[ae].ColumnName);
                } else {
                  q.Add(-1);
                }
              }
              // Oracle geometry columns get companions the same way.
              foreach (var af in p) {
                // check that column does not already exist
                if (!h.Columns.Contains(h.Columns[af].ColumnName + "!!")) {
                  DataColumn dc = h.Columns.Add(h.Columns[af].ColumnName + "!!", typeof(BrireLix.Spatial.Geometry));
                  r.Add(dc.Ordinal);
                  u.Add(h.Columns[af].ColumnName + "!!", h.Columns[af].ColumnName);
                } else {
                  r.Add(-1);
                }
              }
              // Library SqlGeometry columns get companions the same way.
              foreach (var ah in t) {
                // check that column does not already exist
                if (!h.Columns.Contains(h.Columns[ah].ColumnName + "!!")) {
                  DataColumn dc = h.Columns.Add(h.Columns[ah].ColumnName + "!!", typeof(BrireLix.Spatial.Geometry));
                  s.Add(dc.Ordinal);
                  u.Add(h.Columns[ah].ColumnName + "!!", h.Columns[ah].ColumnName);
                } else {
                  s.Add(-1);
                }
              }
#region Set up "!!" Geometry column
              // This runs only when no column holds spatial data at all. A new Geometry column is
              // added and the spec is searched in order: Point from coordinate columns, then WKT
              // in "!!", then WKT in "Geometry". If all three fail, GeoType is put back to Default
              // before throwing.
              if (k.Count == 0 && m.Count == 0 && o.Count == 0 && p.Count == 0 && t.Count == 0) {
                // Makes the name unique. If "!!" and "!!1" already exist, the new column is "!!2".
                string cg = "!!";
                int ah = 1;
                while (h.Columns.Contains(cg)) {
                  cg = "!!" + ah.ToString();
                  ah++;
                }
                h.Columns.Add(cg, typeof(BrireLix.Spatial.Geometry));
                // The added column is the last one, so its ordinal is Count - 1.
                x = h.Columns.Count - 1;
                this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
                if (!this.ColumnSpecs.Setup(h)) {
                  this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
                  this.ColumnSpecs.CustomColumn = "!!";
                  if (!this.ColumnSpecs.Setup(h)) {
                    this.ColumnSpecs.CustomColumn = "Geometry";
                    if (!this.ColumnSpecs.Setup(h)) {
                      this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
                      throw new SpatialVUException("Unable to determine geometry column specification");
                    }
                  }
                }
                // For an independent layer whose point columns look like latitude and longitude,
                // the source is set to the lat/long WKT and the projection is rebuilt. Failures
                // here are ignored, so the load continues with the earlier transformation state.
                if (!this.IsDependent && this.ColumnSpecs.IsLikelyGeographicPointSpecification()) {
                  this.SourceWkt = CoordinateTransformation.LatLongWKT;
                  try {
                    this.OutputTransformation = null;
                    this.InitTransformation();
                  } catch { }
                }
              }
#endregion
            } else {
              // With an explicit spec, the first existing Geometry column becomes the target. A
              // unique "!!" column is added only when there is none. A Setup failure aborts the
              // load with the spec's error message.
              if (k.Count == 0) {
                string cg = "!!";
                int ah = 1;
                while (h.Columns.Contains(cg)) {
                  cg = "!!" + ah.ToString();
                  ah++;
                }
                h.Columns.Add(cg, typeof(BrireLix.Spatial.Geometry));
                x = h.Columns.Count - 1;
              } else {
                x = k[0];
              }
              if (!this.ColumnSpecs.Setup(h)) {
                throw new SpatialVUException("Error setting up columns: " + this.ColumnSpecs.ErrorMessage);
              }
            }
            // Cancellation is checked before any row is converted, and again after each row.
            if (this.Loader2 != null && this.Loader2.IsCancellationPending) {
              return;
            }
            // The input transform is applied only when it has at least one step.
            bool ah3 = this.InputTransform.Count > 0;
            CoordinateTransformation ah4 = null;
            // A separate reprojection, from the table's stored projection to the scene projection,
            // is built only for NullLayerLoader. Both WKT strings must be non-empty and differ,
            // compared case-insensitively. It is used only for existing Geometry columns.
            if (this.Loader2 is NullLayerLoader) {
              string cg = this.GetTableProjectionWkt(h);
              string ah = this.Scene.ProjectionWKT;
              if (cg != string.Empty && ah != string.Empty && string.Compare(cg, ah, true) != 0) {
                ah4 = new CoordinateTransformation(cg, ah);
              }
            }
            for (int i = 0; i < h.Rows.Count; i++) {
              DataRow dr = h.Rows[i];
              DataRowState ah = dr.RowState;
              // Deleted and Detached rows are skipped. ADO.NET throws when the current values of a
              // deleted row are read.
              if (ah != DataRowState.Deleted && ah != DataRowState.Detached) {
                try {
                  for (int j = 0; j < m.Count; j++) {
                    if (j >= n.Count || n[j] == -1) {
                      continue;
                    }
                    Geometry ai;
                    // l[j] picks the decoder chosen when the column's first row was probed.
                    if (l[j]) {
                      ai = BrireLix.Spatial.Geometry.FromSpatialLiteBinary(dr[m[j]] as byte[]);
                    } else {
                      ai = Geometry.FromBinary(dr[m[j]] as byte[]);
                    }
                    // Only dimensions of zero or more are counted. Any other value leaves the
                    // tally unchanged.
                    int gg = ai.Dimension;
                    if (gg >= 0) {
                      d[gg]++;
                    }
                    // The input transform runs before the coordinate-system transform for every
                    // decoded geometry. Reversing them would reproject coordinates that have not
                    // yet been adjusted.
                    if (ah3) {
                      ai.TransformInPlace(this.InputTransform.Result);
                    }
                    if (this.CoordinateTransformation != null) {
                      ai.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
                    }
                    // Tag links the geometry back to its row. The existing-column pass below
                    // treats a non-null Tag as already processed.
                    ai.Tag = dr;
                    dr[n[j]] = ai;
                    // The raw source value is cleared unless its column is read-only, so the row
                    // does not hold both forms while loading continues.
                    if (!dr.Table.Columns[m[j]].ReadOnly) {
                      dr[m[j]] = null;
                    }
                    // When b is false, the extent grows by the bounds of each geometry.
                    if (!b) {
                      this.Extent.UnionWithBox(ai.Bounds());
                    }
                  }
                  #region One_Thousand_Types_Of_Spatial
                  for (int j = 0; j < o.Count; j++) {
                    if (q[j] == -1) {
                      break;
                    }
                    Microsoft.SqlServer.Types.SqlGeometry aga = dr[o[j]] as Microsoft.SqlServer.Types.SqlGeometry;
                    BrireLix.Spatial.Geometry agb;
                    // A null SQL Server cell becomes an empty Geometry, so every row still gets a
                    // value in the companion column.
                    if (aga == null) {
                      agb = new BrireLix.Spatial.Geometry();
                    } else {
                      // Converts through the well-known binary from STAsBinary and copies the SRID
                      // from STSrid.
                      agb = BrireLix.Spatial.Geometry.FromBinary(aga.STAsBinary().Buffer);
                      agb.SRID = aga.STSrid.Value;
                    }
                    int gg = agb.Dimension;
                    if (gg >= 0) {
                      d[gg]++;
                    }
                    if (ah3) {
                      agb.TransformInPlace(this.InputTransform.Result);
                    }
                    if (this.CoordinateTransformation != null) {
                      agb.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
                    }
                    agb.Tag = dr;
                    dr[q[j]] = agb;
                    if (!dr.Table.Columns[o[j]].ReadOnly) {
                      dr[o[j]] = null;
                    }
                    if (!b) {
                      this.Extent.UnionWithBox(agb.Bounds());
                    }
                  }
                  for (int j = 0; j < p.Count; j++) {
                    if (r[j] == -1) {
                      break;
                    }
                    BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry agc =
                        dr[p[j]] as BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry;
                    BrireLix.Spatial.Geometry agb;
                    // A null cell, or an Oracle value whose IsNull is set, becomes an empty
                    // Geometry. A missing SDO_SRID becomes SRID 0.
                    if (agc == null || agc.IsNull) {
                      agb = new BrireLix.Spatial.Geometry();
                    } else {
                      agb = agc.GetGeometry();
                      agb.SRID = (int)(agc.SDO_SRID ?? 0);
                    }
                    int gg = agb.Dimension;
                    if (gg >= 0) {
                      d[gg]++;
                    }
                    if (ah3) {
                      agb.TransformInPlace(this.InputTransform.Result);
                    }
                    if (this.CoordinateTransformation != null) {
                      agb.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
                    }
                    agb.Tag = dr;
                    dr[r[j]] = agb;
                    if (!dr.Table.Columns[p[j]].ReadOnly) {
                      dr[p[j]] = null;
                    }
                    if (!b) {
                      this.Extent.UnionWithBox(agb.Bounds());
                    }
                  }
                  for (int j = 0; j < t.Count; j++) {
                    if (s[j] == -1) {
                      break;
                    }
                    BrireLix.Spatial.SqlServer.SqlGeometry agd = dr[t[j]] as BrireLix.Spatial.SqlServer.SqlGeometry;
                    BrireLix.Spatial.Geometry age;
                    // A null or IsNull SqlGeometry becomes an empty Geometry. Otherwise it is
                    // decoded from the bytes that AsBinaryWithSRID returns.
                    if (agd == null || agd.IsNull) {
                      age = new BrireLix.Spatial.Geometry();
                    } else {
                      age = BrireLix.Spatial.Geometry.FromBinary(agd.AsBinaryWithSRID().Buffer);
                    }
                    int gg = age.Dimension;
                    if (gg >= 0) {
                      d[gg]++;
                    }
                    if (ah3) {
                      age.TransformInPlace(this.InputTransform.Result);
                    }
                    if (this.CoordinateTransformation != null) {
                      age.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
                    }
                    age.Tag = dr;
                    dr[s[j]] = age;
                    if (!dr.Table.Columns[t[j]].ReadOnly) {
                      dr[t[j]] = null;
                    }
                    if (!b) {
                      this.Extent.UnionWithBox(age.Bounds());
                    }
                  }
                  #endregion
                  // Existing Geometry cells are updated in place. A null cell is replaced by an
                  // empty Geometry that is written back. Geometries whose Tag is already set skip
                  // the input and CoordinateTransformation steps. They still get the
                  // table-to-scene reprojection ah4 when one exists, which also applies when
                  // CoordinateTransformation is null.
                  for (int j = 0; j < k.Count; j++) {
                    if (k[j] != x) {
                      Geometry agf = dr[k[j]] as Geometry;
                      if (agf == null) {
                        agf = new Geometry();
                        dr[k[j]] = agf;
                      }
                      int gg = agf.Dimension;
                      if (gg >= 0) {
                        d[gg]++;
                      }
                      if (ah3 && agf.Tag == null) {
                        agf.TransformInPlace(this.InputTransform.Result);
                      }
                      if (this.CoordinateTransformation != null && agf.Tag == null) {
                        agf.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
                      } else if (ah4 != null) {
                        agf.TransformCoordinateSystemInPlace(ah4);
                      }
                      agf.Tag = dr;
                      if (!b) {
                        this.Extent.UnionWithBox(agf.Bounds());
                      }
                    }
                  }
                  // Builds the target column's geometry from the row through ColumnSpecs, for
                  // example from coordinate columns or WKT text, or an empty Geometry if nothing
                  // is extracted. This path applies cmd.Result and OutputTransformation rather
                  // than InputTransform.Result and CoordinateTransformation.
                  if (x != -1) {
                    Geometry agh = this.ColumnSpecs.ExtractGeometry(dr);
                    if (agh == null) {
                      agh = new BrireLix.Spatial.Geometry();
                    }
                    int gg = agh.Dimension;
                    if (gg >= 0) {
                      d[gg]++;
                    }
                    if (ah3) {
                      agh.TransformInPlace(this.cmd.Result);
                    }
                    if (this.OutputTransformation != null) {
                      agh.TransformCoordinateSystemInPlace(this.OutputTransformation);
                    }
                    dr[x] = agh;
                    agh.Tag = dr;
                    if (!b) {
                      this.Extent.UnionWithBox(agh.Bounds());
                    }
                  }
                  if (this.Loader2 != null && this.Loader2.IsCancellationPending) {
                    return;
                  }
                  // Writing geometries marks a row Modified. An Unchanged row is accepted again so
                  // it stays Unchanged. Added and Modified rows keep their state, so their pending
                  // changes survive.
                  switch (ah) {
                  case DataRowState.Unchanged:
                    dr.AcceptChanges();
                    break;
                  case DataRowState.Added:
                    continue;
                  case DataRowState.Modified:
                    continue;
                  }
                } catch (Exception ex) {
                  // Any failure while converting a row stops the whole load, and the row index is
                  // added to the message.
                  throw new SpatialVUException("Error reading geometry from row " + h.Rows.IndexOf(dr).ToString() + ": " + ex.Message, ex);
                }
              }
            }
            // Source columns are removed from the highest ordinal down, so each removal leaves the
            // lower ordinals still to be checked unchanged. Companion columns have higher ordinals
            // than any source, so they are never matched.
            for (int i = h.Columns.Count - 1; i >= 0; i--) {
              if (m.Contains(i)) {
                h.Columns.RemoveAt(i);
                continue;
              }
              if (o.Contains(i)) {
                h.Columns.RemoveAt(i);
                continue;
              }
              if (p.Contains(i)) {
                h.Columns.RemoveAt(i);
                continue;
              }
              if (t.Contains(i)) {
                h.Columns.RemoveAt(i);
                continue;
              }
            }
            // Companions take the original names. In the "Shape" example, "Shape!!" ends up named
            // "Shape" at ordinal 4.
            foreach (var ai in u) {
              h.Columns[ai.Key].ColumnName = ai.Value;
            }
            // The table is tagged with the scene projection, or with the layer's own projection
            // when the scene has none.
            this.ApplyTableProjection(h, this.Scene.ProjectionWKT == string.Empty ? this.ActualProjectionWKT() : this.Scene.ProjectionWKT);
            // A table-wide AcceptChanges follows only when binary, SQL Server or Oracle columns
            // were converted. It commits the pending state of every row, including rows left Added
            // or Modified above.
            if (p.Count > 0 || o.Count > 0 || m.Count > 0) {
              h.AcceptChanges();
            }
            } finally {
              h.RespondToEvents(true);
              h.EndLoadData();
            }
          }
        }
      } else {
        // For a DataSet, each table is loaded recursively with b false, so every table grows the
        // extent. Cancellation is checked before each table.
        System.Data.DataSet j = a as System.Data.DataSet;
        if (j != null) {
          this.SetDataSetLayer(j);
          foreach (System.Data.DataTable af in j.Tables) {
            if (this.Loader2 != null && this.Loader2.IsCancellationPending) {
              return;
            }
            this.LoadData(af, false);
          }
        } else if (a is IDynamicData) {
        } else {
          // Rowsets follow the same steps as DataTables, but only columns typed exactly as
          // Geometry are used. There is no binary or database decoding and no row-state handling.
          // Both the rowset and its table are tagged with this layer.
          var ai = a as BrireLix.Spatial.Tabular.IRowSet;
          if (ai != null) {
            ai.Tag = this;
            ai.Table.Tag = this;
            if (this.ProcessingEnabled) {
              lock (ai) {
                var aj = new List<int>();
                var ak = new Dictionary<string, string>();
                int al = -1;
                for (int i = 0; i < ai.Table.Columns.Count; i++) {
                  if (ai.Table.Columns[i].Type == typeof(Geometry)) {
                    aj.Add(i);
                  }
                }
                if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default) {
                  if (aj.Count == 0) {
                    string as1 = "!!";
                    int g6 = 1;
                    // Unique-name search as for tables: "!!", then "!!1", "!!2" and so on.
                    while (ai.Table.Columns.Any(c => c.Name == as1)) {
                      as1 = "!!" + (g6).ToString();
                      g6++;
                    }
                    ai.Table.AddColumn(as1, typeof(Geometry));
                    al = ai.Table.Columns.Count - 1;
                    this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
                    // Same spec fallback as for tables: Point, then WKT in "!!", then WKT in
                    // "Geometry". GeoType goes back to Default before the exception.
                    if (!this.ColumnSpecs.Setup(ai.Table)) {
                      this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
                      this.ColumnSpecs.CustomColumn = "!!";
                      if (!this.ColumnSpecs.Setup(ai.Table)) {
                        this.ColumnSpecs.CustomColumn = "Geometry";
                        if (!this.ColumnSpecs.Setup(ai.Table)) {
                          this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
                          throw new SpatialVUException("Unable to determine geometry column specification");
                        }
                      }
                    }
                    // Same lat/long detection as for tables. Errors while rebuilding the
                    // projection are ignored.
                    if (!this.IsDependent && this.ColumnSpecs.IsLikelyGeographicPointSpecification()) {
                      this.SourceWkt = CoordinateTransformation.LatLongWKT;
                      try {
                        this.OutputTransformation = null;
                        this.InitTransformation();
                      } catch { }
                    }
                  }
                } else {
                  // With an explicit spec, the first Geometry column is used as the target, or a
                  // unique "!!" column is added.
                  if (aj.Count == 0) {
                    string as1 = "!!";
                    int g6 = 1;
                    while (ai.Table.Columns.Any(c => c.Name == as1)) {
                      as1 = "!!" + (g6).ToString();
                      g6++;
                    }
                    ai.Table.AddColumn(as1, typeof(Geometry));
                    al = ai.Table.Columns.Count - 1;
                  } else {
                    al = aj[0];
                  }
                  if (!this.ColumnSpecs.Setup(ai.Table)) {
                    throw new SpatialVUException("Error setting up columns: " + this.ColumnSpecs.ErrorMessage);
                  }
                }
                if (this.Loader2 != null && this.Loader2.IsCancellationPending) {
                  return;
                }
                bool am = this.InputTransform.Count > 0;
                foreach (BrireLix.Spatial.Tabular.IRow an in ai) {
                  try {
                    for (int i = 0; i < aj.Count; i++) {
                      // Existing rowset geometries: a null cell becomes an empty Geometry written
                      // back, and already-tagged geometries skip both transforms.
                      if (aj[i] != al) {
                        Geometry ao = an.Item[aj[i]] as Geometry;
                        if (ao == null) {
                          ao = new Geometry();
                          an.Item[aj[i]] = ao;
                        }
                        int g8 = ao.Dimension;
                        if (g8 >= 0) {
                          d[g8]++;
                        }
                        if (am && ao.Tag == null) {
                          ao.TransformInPlace(this.InputTransform.Result);
                        }
                        if (this.CoordinateTransformation != null && ao.Tag == null) {
                          ao.TransformCoordinateSystemInPlace(this.CoordinateTransformation);
                        }
                        ao.Tag = an;
                        if (!b) {
                          this.Extent.UnionWithBox(ao.Bounds());
                        }
                      }
                    }
                    #region single_spatial_column
                    // Fills the target column from ColumnSpecs, with the same cmd.Result and
                    // OutputTransformation steps as the table path.
                    if (al != -1) {
                      Geometry ap = this.ColumnSpecs.ExtractGeometry(an);
                      if (ap == null) {
                        ap = new Geometry();
                      }
                      int g8 = ap.Dimension;
                      if (g8 >= 0) {
                        d[g8]++;
                      }
                      if (am) {
                        ap.TransformInPlace(this.cmd.Result);
                      }
                      if (this.OutputTransformation != null) {
                        ap.TransformCoordinateSystemInPlace(this.OutputTransformation);
                      }
                      an.Item[al] = ap;
                      ap.Tag = an;
                      if (!b) {
                        this.Extent.UnionWithBox(ap.Bounds());
                      }
                    }
                    #endregion
                    if (this.Loader2 != null && this.Loader2.IsCancellationPending) {
                      return;
                    }
                  } catch (Exception ex) {
                    // Failures report the row's Index and stop the load.
                    throw new SpatialVUException(string.Format("Error reading geometry from row {0}: {1}", an.Index, ex.Message), ex);
                  }
                }
                foreach (KeyValuePair<string, string> ap2 in ak) {
                  ai.Table.Columns.First(c => c.Name == ap2.Key).Name = ap2.Value;
                }
              }
            }
          } else {
            // A GridZ is reprojected in place from SourceWkt to the scene projection only when
            // both strings are non-empty and differ, ignoring case. The transformation is then
            // rebuilt.
            var aq = a as GridZ;
            if (aq != null) {
              CoordinateTransformation ar = null;
              string ao = this.SourceWkt;
              string g8 = this.Scene.ProjectionWKT;
              if (ao != string.Empty && g8 != string.Empty && string.Compare(ao, g8, true) != 0) {
                ar = new CoordinateTransformation(ao, g8);
              }
              if (ar != null) {
                aq.TransformCoordinateSystemInPlace(ar);
                this.InitTransformation();
              }
            }
          }
        }
      }
      // Picks the dimension with the highest count. Because the comparison is strict, ties go to
      // the lower dimension. For example, d = {2, 5, 5, 0} gives 1, and all zeros gives 0. The
      // thumbnail is cleared so it is rebuilt after UpdateTheme. A locked theme skips all of this.
      if (!this.ThemeLocked) {
        int best = 0;
        int bestCount = d[0];
        for (int i = 1; i < d.Length; i++) {
          if (d[i] > bestCount) {
            bestCount = d[i];
            best = i;
          }
        }
        this.DominantDimension = best;
        this.ThumbNail = null;
        this.UpdateTheme();
      }
      // The summary is refreshed on every call, including when the theme is locked or nothing was
      // loaded.
      this.ColumnSpecsSummary = this.ColumnSpecs.ToString();
    }
    /// <summary>
    /// Rebuilds the geometry column found by GeoColumnIndex from ColumnSpecs, then reindexes the
    /// layer. A DataSet recurses into each table. A table or rowset with no geometry column is left
    /// untouched.
    /// </summary>
    private void TransformGeometries(object a) {
      DataTable at = a as DataTable;
      if (at != null) {
        int as1 = at.GeoColumnIndex();
        if (as1 == -1) {
          return;
        }
        // Same spec fallback as LoadData: Point, then WKT in "!!", then WKT in "Geometry". An
        // explicit spec must pass Setup or the call throws.
        if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default) {
          this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
          if (!this.ColumnSpecs.Setup(at)) {
            this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
            this.ColumnSpecs.CustomColumn = "!!";
            if (!this.ColumnSpecs.Setup(at)) {
              this.ColumnSpecs.CustomColumn = "Geometry";
              if (!this.ColumnSpecs.Setup(at)) {
                this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
                throw new SpatialVUException("Unable to determine geometry column specification");
              }
            }
          }
        } else if (!this.ColumnSpecs.Setup(at)) {
          throw new SpatialVUException("Error setting up columns: " + this.ColumnSpecs.ErrorMessage);
        }
        bool g8 = this.InputTransform.Count > 0;
        at.RespondToEvents(false);
        // Deleted and Detached rows are skipped because their current values cannot be read.
        for (int i = 0; i < at.Rows.Count; i++) {
          DataRow dr = at.Rows[i];
          DataRowState af = dr.RowState;
          if (af != DataRowState.Deleted && af != DataRowState.Detached) {
            try {
              // Each geometry is extracted fresh from the row, or is empty if nothing is
              // extracted. The old cell value is overwritten, not transformed again.
              Geometry ah = this.ColumnSpecs.ExtractGeometry(dr);
              if (ah == null) {
                ah = new Geometry();
              }
              if (g8) {
                ah.TransformInPlace(this.cmd.Result);
              }
              if (this.OutputTransformation != null) {
                ah.TransformCoordinateSystemInPlace(this.OutputTransformation);
              }
              dr[as1] = ah;
              ah.Tag = dr;
              // Unchanged rows are accepted again after the write. Added and Modified rows keep
              // their state.
              switch (af) {
              case DataRowState.Unchanged:
                dr.AcceptChanges();
                break;
              case DataRowState.Added:
                continue;
              case DataRowState.Modified:
                continue;
              }
            } catch (Exception ex) {
              // Events are turned back on before the exception escapes, so a failed row does not
              // leave the table with events off.
              at.RespondToEvents(true);
              throw new SpatialVUException("Error reading geometry from row " + at.Rows.IndexOf(dr).ToString() + ": " + ex.Message, ex);
            }
          }
        }
        at.RespondToEvents(true);
        // The reindex runs only after every row has its new geometry.
        this.ReIndex();
      } else {
        BrireLix.Spatial.Tabular.IRowSet ai = a as BrireLix.Spatial.Tabular.IRowSet;
        if (ai != null) {
          // The rowset path repeats the table steps, without row states or event suspension.
          int am = ai.Table.GeoColumnIndex();
          if (am == -1) {
            return;
          }
          if (this.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default) {
            this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
            if (!this.ColumnSpecs.Setup(ai.Table)) {
              this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.WKT;
              this.ColumnSpecs.CustomColumn = "!!";
              if (!this.ColumnSpecs.Setup(ai.Table)) {
                this.ColumnSpecs.CustomColumn = "Geometry";
                if (!this.ColumnSpecs.Setup(ai.Table)) {
                  this.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;
                  throw new SpatialVUException("Unable to determine geometry column specification");
                }
              }
            }
          } else if (!this.ColumnSpecs.Setup(ai.Table)) {
            throw new SpatialVUException("Error setting up columns: " + this.ColumnSpecs.ErrorMessage);
          }
          bool an = this.InputTransform.Count > 0;
          foreach (BrireLix.Spatial.Tabular.IRow ag in ai) {
            try {
              Geometry ao = this.ColumnSpecs.ExtractGeometry(ag);
              if (ao == null) {
                ao = new Geometry();
              }
              if (an) {
                ao.TransformInPlace(this.cmd.Result);
              }
              if (this.OutputTransformation != null) {
                ao.TransformCoordinateSystemInPlace(this.OutputTransformation);
              }
              ag.Item[am] = ao;
              ao.Tag = ag;
            } catch (Exception ex) {
              throw new SpatialVUException(string.Format("Error reading geometry from row {0}: {1}", ag.Index, ex.Message), ex);
            }
          }
          this.ReIndex();
        } else {
          // A DataSet is handled by recursing into each table. Each table reindexes the layer on
          // its own.
          System.Data.DataSet ap = a as System.Data.DataSet;
          if (ap != null) {
            foreach (System.Data.DataTable ag1 in ap.Tables) {
              this.TransformGeometries(ag1);
            }
          }
        }
      }
    }
    #endregion
    #region labels
    /// <summary>
    /// Label border thickness
    /// </summary>
    [Category("Text"), Description("Width of text borders")]
    public int TextBorderWidth { get { return this.Theme.TextBorderWidth; } set { this.Theme.TextBorderWidth = value; } }
    /// <summary>
    /// Label padding width
    /// </summary>
    [Category("Text"), Description("Padding around text between text and border")]
    public int TextPadding { get { return this.Theme.TextPadding; } set { this.Theme.TextPadding = value; } }
    /// <summary>
    /// Label border colour
    /// </summary>
    [Category("Text"), Description("Colour of text border")]
    public System.Drawing.Color TextBorderColor { get { return this.Theme.TextBorderColor; } set { this.Theme.TextBorderColor = value; } }
    /// <summary>
    /// Text halo width
    /// </summary>
    [Category("Text"), Description("Width of text halo")]
    public int TextHaloWidth { get { return this.Theme.TextHaloWidth; } set { this.Theme.TextHaloWidth = value; } }
    /// <summary>
    /// Text halo colour
    /// </summary>
    [Category("Text"), Description("Colour of text halo")]
    public System.Drawing.Color TextHaloColour { get { return this.Theme.TextHaloColour; } set { this.Theme.TextHaloColour = value; } }
    /// <summary>
    /// Text background colour
    /// </summary>
    [Category("Text"), Description("Colour of text background")]
    public System.Drawing.Color TextBackgroundColor { get { return this.Theme.TextBackgroundColor; } set { this.Theme.TextBackgroundColor = value; } }
    /// <summary>
    /// Flag indicating that the background colour of text labels should depend on theme
    /// </summary>
    [Category("Text"), Description("Use themed colour for text background")]
    public bool UseThemeColourForTextBackGround { get { return this.Theme.UseThemeColourForTextBackGround; } set { this.Theme.UseThemeColourForTextBackGround = value; } }
    /// <summary>
    /// Text format
    /// </summary>
    [Category("Text"), Description("Format string for text labels")]
    public string TextFormat { get { return this.Theme.TextFormat; } set { this.Theme.TextFormat = value; } }
    #endregion
  }
}
