/*
 * Manages a map layer's attribute columns, both stored and calculated, over two kinds of data
 * source: an ADO.NET DataTable, or a row set exposing IRow and IColumn. Column queries try stored
 * DataTable columns first and then the layer's CalculatedColumns, whose values are computed from
 * the row on each read. For IRowSet data only stored columns are consulted. The nested wrappers
 * each hold one current target: a value array, a DataRow, a 3D grid cell cursor or an IRow. Each
 * compiles a Jint script once and exposes itself to that script as a global, so callers repoint
 * the target and call Evaluate or EvaluateBool for every row or cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using BrireLix.Spatial.VU.Editor;
using BrireLix.Spatial.Map;
using Matrix3 = BrireLix.Spatial.Map.Matrix3;
using BrireLix.Spatial.VU.Misc;
using BrireLix.Spatial.VU.Layers;
using System.Data;
using BrireLix.Spatial.VU.Rendering;
using BrireLix.Spatial.VU.Rendering.Base;
using BrireLix.Spatial.VU.Rendering.Tools;
using BrireLix.Spatial.VU.Rendering.Tools.Labelling;
using BrireLix.Spatial.VU.Serialisation;
using BrireLix.Spatial.VU.Rendering.Settings;
using Jint;
using System.Runtime.CompilerServices;
using Acornima.Ast;
using Jint.Runtime.Debugger;
using Jint.Native;
using Jint.Native.Array;
using BrireLix.Spatial.Tabular;

namespace BrireLix.Spatial.VU
{
    public partial class Layer : LayerBase, IDisposable, IModifyDetectable
    {
        /// <summary>
        /// Adds every non-null geometry to the spatial index, keyed by its bounding box; null
        /// geometries are left out of the index entirely.
        /// </summary>
        private void IndexGeometries()
        {
            foreach (Geometry gm in this.AllGeometries)
            {
                if(!gm.IsNull)
                    geometryIndex.Add(gm.Bounds(), gm);
            }
        }

        /// <summary>
        /// Gives the same colour for every index; the argument does not affect the result.
        /// </summary>
        private int GetDefaultArgb(int index)
        {
            return DefaultColour.ToArgb();
        }


        #region Columns

        /// <summary>
        /// Overwrites a stored column with the script's result for every live row. A blank or
        /// whitespace expression leaves the table untouched.
        /// </summary>
        public void CalculateColumn(string column, string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
                return;

            // Only DataTable data is filled; for any other data source the call does nothing.
            if (Data is DataTable dt)
            {
                try
                {
                    // BeginLoadData suspends notifications, index upkeep and constraint checks
                    // while rows are written. The finally block restores both this and event
                    // handling even if a calculation throws.
                    dt.BeginLoadData();
                    dt.RespondToEvents(false);

                    // One CalculatedColumn is built and reused for all rows, so the script is set
                    // up once; its result type is taken from the target column.
                    CalculatedColumn cc = new CalculatedColumn()
                    {
                        Script = expression,
                        ColumnSystemType = dt.Columns[column].DataType,
                    };

                    foreach (DataRow dr in dt.Rows)
                    {
                        // Reading fields of deleted or detached rows is not allowed in ADO.NET, so
                        // such rows are skipped rather than recalculated.
                        if (dr.RowState == DataRowState.Deleted
                        || dr.RowState == DataRowState.Detached)
                            continue;

                        dr[column] = cc.Calculation(dr);
                    }
                }
                finally
                {
                    dt.RespondToEvents(true);
                    dt.EndLoadData();
                }


            }
        }

        /// <summary>
        /// Looks in stored columns first, then calculated ones. Only DataTable data is checked, so
        /// for an IRowSet this always returns false, even though GetColumnType can resolve IRowSet
        /// columns.
        /// </summary>
        public bool ExistsColumn(string name)
        {
            if (Data is DataTable dt)
            {
                if (dt.Columns.Contains(name))
                    return true;

                if (CalculatedColumns.Contains(name))
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Yields column names lazily, so the table is read only as the sequence is enumerated.
        /// Geometry-typed columns are never listed. Example: stored A and Geom (a Geometry column)
        /// plus calculated B and A. With both flags set this yields A, B, A. With only calculated
        /// set it yields B, because a calculated name that matches a stored column is dropped.
        /// </summary>
        public IEnumerable<string> AllColumns(bool normal = true, bool calculated = true)
        {
            if (Data is DataTable dt)
            {
                if (normal)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (dc.DataType != typeof(Geometry))
                            yield return dc.ColumnName;
                    }
                }

                if (calculated)
                {
                    foreach (CalculatedColumn cc in CalculatedColumns)
                    {
                        if (normal == false)
                            if (dt.Columns.Contains(cc.Name))
                                continue;

                        yield return cc.Name;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Returns null when the name is not found or the data source is neither a DataTable nor an
        /// IRowSet.
        /// </summary>
        public Type GetColumnType(string name)
        {
            if (Data is DataTable dt)
            {
                // A stored column wins over a calculated column with the same name.
                if (dt.Columns.Contains(name))
                    return dt.Columns[name].DataType;

                if (CalculatedColumns.Contains(name))
                    return CalculatedColumns[name].ColumnSystemType;

            }
            else if (Data is IRowSet rs)
            {
                // Row-set column names are compared ignoring case under the current culture.
                IColumn col = rs.Table.Columns.Where(c => c.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (col != null)
                    return col.Type;
            }

            return null;
        }

        /// <summary>
        /// Accepts a Geometry, a DataRow or an IRow. A Geometry is replaced by its Tag, which must
        /// then hold the row for this layer's data source. A row of the wrong kind gives null.
        /// </summary>
        public object ColumnValue(string name, object row)
        {
            if (row is Geometry gm)
                row = gm.Tag;       //go for the dataRow

            if (Data is DataTable dt)
            {
                DataRow dr = row as DataRow;
                if (dr != null)
                {
                    // A stored value is returned as is, so a missing value comes back as DBNull. A
                    // calculated value is computed again on every call.
                    if (dt.Columns.Contains(name))
                        return dr[name];
                    else if (CalculatedColumns.Contains(name))
                        return CalculatedColumns[name].Calculation(dr);
                }
            }

            if(Data is IRowSet rs)
            {
                IRow ir = row as IRow;
                if (ir != null)
                    return ir.Item[name];
            }

            return null;
        }

        /// <summary>
        /// Checks only calculated columns, unlike ExistsColumn, which also accepts stored ones.
        /// </summary>
        public bool ExistsCalculatedColumn(string name)
        {
            if (CalculatedColumns.Contains(name))
                return true;

            return false;
        }

        public void RemoveColumn(string name)
        {
            if (Data is DataTable dt)
            {
                // When both kinds share a name, only the stored column is removed and the
                // calculated one remains.
                if(dt.Columns.Contains(name))
                    dt.Columns.Remove(name);
                else if (CalculatedColumns.Contains(name))
                    CalculatedColumns.Remove(CalculatedColumns[name]);

            }
            cnj(data);
        }
        #endregion

        #region Script wrappers

        /// <summary>
        /// Script view over an object array whose slots are addressed by column name. The same name
        /// map can serve many arrays by reassigning Array between evaluations.
        /// </summary>
        public class ArrayWrapper
        {
            private object[] values;
            private Prepared<Acornima.Ast.Script>? preparedScript;
            private Jint.Engine scriptEngine;
            /// <summary>
            /// Maps each name to its position in the array, using the comparer given to the
            /// dictionary.
            /// </summary>
            private Dictionary<string, int> nameIndexes = new Dictionary<string, int>(new CaseInsensitiveComparer());
            private string scriptText = string.Empty;

            /// <summary>
            /// Names are numbered in order. A repeated name keeps its last position, so the names
            /// a, b, a map a to 2 and b to 1.
            /// </summary>
            public ArrayWrapper(IEnumerable<string> names, object[] array = null)
            {
                Array = array;
                int index = 0;
                foreach (string name in names)
                {
                    nameIndexes[name] = index;
                    index++;
                }
            }

            /// <summary>
            /// Positions follow the table's column order. Array is not set here, so every indexer
            /// access throws until it is assigned.
            /// </summary>
            public ArrayWrapper(DataTable dt)
            {
                int index = 0;
                foreach (DataColumn dc in dt.Columns)
                {
                    nameIndexes[dc.ColumnName] = index;
                    index++;
                }
            }

            public object[] Array
            {
                get { return values; }
                set { values = value; }
            }

            public bool IsNull => values == null;

            /// <summary>
            /// Throws for an unknown name, for a missing array, or when the mapped position is past
            /// the array. Example: names a, b, c with a two-element array makes "c" map to 2, and 2
            /// &gt;= 2 throws.
            /// </summary>
            private int IndexOf(string name)
            {
                if (nameIndexes.TryGetValue(name, out int index))
                {
                    if (values == null)
                        throw new SpatialVUException(StringDecoder.apa(-100295792) + name + StringDecoder.apa(-100295797));

                    if (index < 0 || index >= values.Length)
                        throw new SpatialVUException(StringDecoder.apa(-100295792) + name + StringDecoder.apa(-100295769));

                    return index;
                }
                throw new SpatialVUException(StringDecoder.apa(-100295871) + name + StringDecoder.apa(-100295818));
            }

            /// <summary>
            /// DBNull in the array is shown to scripts as null, and null written by a script is
            /// stored as DBNull, so the array keeps ADO.NET's convention.
            /// </summary>
            public object this[string name]
            {
                get
                {
                    object value = values[IndexOf(name)];
                    if (value == DBNull.Value)
                        return null;
                    return value;
                }
                set
                {
                    int index = IndexOf(name);
                    if (value == null)
                    {
                        values[index] = DBNull.Value;
                        return;
                    }
                    values[index] = value;
                }
            }

            /// <summary>
            /// Setting the script first clears the old engine and prepared script, so a blank
            /// script leaves none behind. A non-blank script is parsed once and given a new engine
            /// in which this wrapper is registered as a global.
            /// </summary>
            public string Script
            {
                get { return scriptText; }
                set
                {
                    scriptText = value;
                    scriptEngine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptText))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptText);
                        scriptEngine = Layer.CreateScriptEngine();
                        scriptEngine.SetValue(StringDecoder.apa(-100302068), this);
                    }
                }
            }

            /// <summary>
            /// With no script assigned every row passes, which makes an empty filter accept
            /// everything.
            /// </summary>
            public bool EvaluateBool()
            {
                if (scriptEngine == null)
                    return true;

                return scriptEngine.Evaluate(preparedScript.Value).AsBoolean();
            }

            /// <summary>
            /// Runs the prepared script against the wrapper's current state and converts the result
            /// to a CLR object; a script must have been assigned first.
            /// </summary>
            public object Evaluate()
            {
                return scriptEngine.Evaluate(preparedScript.Value).ToObject();
            }
        }

        /// <summary>
        /// Script view over one DataRow that also resolves the owning layer's calculated columns.
        /// Reassign Row to move the same compiled script to another row.
        /// </summary>
        public class DataRowWrapper
        {
            private DataRow dataRow;
            private Prepared<Acornima.Ast.Script>? preparedScript;
            private Jint.Engine scriptEngine;
            private string scriptText = string.Empty;

            public DataRowWrapper(DataRow dr = null)
            {
                dataRow = dr;
            }

            public DataRow Row
            {
                get { return dataRow; }
                set { dataRow = value; }
            }

            public bool IsNull => dataRow == null;

            /// <summary>
            /// Gives -1 when no row is set; ADO.NET's IndexOf also gives -1 for a row not in the
            /// table's Rows.
            /// </summary>
            public int IndexInTable()
            {
                if (dataRow == null)
                    return -1;

                return dataRow.Table.Rows.IndexOf(dataRow);
            }

            public Geometry Geometry
            {
                get
                {
                    if (dataRow != null)
                        return dataRow.GetGeometry();
                    return null;
                }
                // Writes into the table's geometry column. Nothing happens when there is no row or
                // the table has no such column, which GeoColumnIndex reports as -1.
                set
                {
                    if (dataRow != null)
                    {
                        int index = dataRow.Table.GeoColumnIndex();
                        if (index != -1)
                            dataRow[index] = value;
                    }
                }
            }

            public bool Contains(string name)
            {
                if (dataRow != null)
                {
                    if (dataRow.Table.Columns.Contains(name))
                        return true;

                    Layer layer = this.Layer;
                    if (layer != null && layer.CalculatedColumns.Contains(name))
                        return true;
                }
                return false;
            }

            public object this[string name]
            {
                get
                {
                    if (dataRow == null)
                        return null;

                    // Stored columns come before calculated ones, and DBNull is returned to
                    // scripts as null.
                    if (dataRow.Table.Columns.Contains(name))
                    {
                        object value = dataRow[name];
                        if (value == DBNull.Value)
                            return null;
                        return value;
                    }

                    Layer layer = this.Layer;
                    if (layer != null)
                    {
                        if (layer.CalculatedColumns.Contains(name))
                            return layer.CalculatedColumns[name].Calculation(dataRow);

                        // An unknown name throws. The message used depends on whether the owning
                        // layer could be found, as set out in the branch below.
                        throw new SpatialVUException(StringDecoder.apa(-100295828) + name + StringDecoder.apa(-100300774));
                    }
                    throw new SpatialVUException(StringDecoder.apa(-100295921) + name + StringDecoder.apa(-100300774));
                }
                set
                {
                    if (dataRow == null)
                        return;

                    // Null becomes DBNull because ADO.NET rows do not hold null.
                    if (value == null)
                    {
                        dataRow[name] = DBNull.Value;
                        return;
                    }

                    // A value that implements the non-generic IDictionary is never stored; the
                    // field is cleared to DBNull.
                    if (value is System.Collections.IDictionary)
                    {
                        dataRow[name] = DBNull.Value;
                        return;
                    }

                    dataRow[name] = value;
                }
            }

            /// <summary>
            /// Table and Parent need Row to be set.
            /// </summary>
            public DataTable Table => dataRow.Table;

            /// <summary>
            /// GetParentRow returns null when the row has no parent under that relation, so the
            /// result wrapper then reports IsNull.
            /// </summary>
            public DataRowWrapper Parent(string relation)
            {
                return new DataRowWrapper(dataRow.GetParentRow(relation));
            }

            public Layer Layer => Layer.FromObject(dataRow);

            public SceneManager Manager => this.Layer?.Engine;

            public string Script
            {
                get { return scriptText; }
                set
                {
                    scriptText = value;
                    scriptEngine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptText))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptText);
                        scriptEngine = Layer.CreateScriptEngine();
                        scriptEngine.SetValue(StringDecoder.apa(-100302068), this);
                    }
                }
            }

            public bool EvaluateBool()
            {
                if (scriptEngine == null)
                    return true;

                return scriptEngine.Evaluate(preparedScript.Value).AsBoolean();
            }

            public object Evaluate()
            {
                return scriptEngine.Evaluate(preparedScript.Value).ToObject();
            }
        }

        /// <summary>
        /// Script view over a 3D grid with a current cell cursor (ix, iy, iz). The indexers read
        /// and write grid variables at that cell.
        /// </summary>
        public class GridZWrapper
        {
            private GridZ grid;
            private int index;
            private int ix;
            private int iy;
            private int iz;
            private Prepared<Acornima.Ast.Script>? preparedScript;
            private Jint.Engine scriptEngine;
            private string scriptText = string.Empty;

            public GridZWrapper(GridZ gz = null)
            {
                grid = gz;
            }

            public GridZ GridZ
            {
                get { return grid; }
                set { grid = value; }
            }

            public bool IsNull => grid is null;

            public Geometry Geometry => grid;

            /// <summary>
            /// Splits a flat cell index into the three cell coordinates through the grid, so the
            /// indexers then address that cell. The grid must be set before this is assigned.
            /// </summary>
            public int Index
            {
                get { return index; }
                set
                {
                    index = value;
                    grid.SplitIndex(index, out ix, out iy, out iz);
                }
            }

            /// <summary>
            /// Reads one variable at the given cell without moving the cursor.
            /// </summary>
            public object GetValue(int varIndex, int ix, int iy, int iz)
            {
                return grid.Variables[varIndex].RawDataItem(ix, iy, iz);
            }

            /// <summary>
            /// Moves the cursor to the given cell and runs the script there, so script reads
            /// through this[...] see that cell. The parameters shadow the fields, which is why the
            /// fields are written through this.
            /// </summary>
            public object GetValue(int ix, int iy, int iz)
            {
                this.ix = ix;
                this.iy = iy;
                this.iz = iz;
                return Evaluate();
            }

            public object this[int index]
            {
                get { return grid.Variables[index].RawDataItem(ix, iy, iz); }
                set { grid.Variables[index].SetRawItem(ix, iy, iz, value); }
            }

            /// <summary>
            /// A variable name is turned into its index by the grid's variable list, then handled
            /// by the integer indexer.
            /// </summary>
            public object this[string name]
            {
                get { return this[grid.Variables.GetIndex(name)]; }
                set { this[grid.Variables.GetIndex(name)] = value; }
            }

            public Layer Layer => Layer.FromObject((Geometry)grid);

            public SceneManager Manager => this.Layer.Engine;

            public string Script
            {
                get { return scriptText; }
                set
                {
                    scriptText = value;
                    scriptEngine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptText))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptText);
                        scriptEngine = Layer.CreateScriptEngine();
                        // This wrapper is registered in the script under a different global name
                        // from the row and array wrappers.
                        scriptEngine.SetValue(StringDecoder.apa(-100295875), this);
                    }
                }
            }

            public bool EvaluateBool()
            {
                if (scriptEngine == null)
                    return true;

                return scriptEngine.Evaluate(preparedScript.Value).AsBoolean();
            }

            public object Evaluate()
            {
                return scriptEngine.Evaluate(preparedScript.Value).ToObject();
            }
        }

        /// <summary>
        /// Script view over one IRow from a row-set table, mirroring DataRowWrapper with the same
        /// calculated column fallback.
        /// </summary>
        public class TableRowWrapper
        {
            private IRow row;
            private Prepared<Acornima.Ast.Script>? preparedScript;
            private Jint.Engine scriptEngine;
            private string scriptText = string.Empty;

            public TableRowWrapper(IRow row = null)
            {
                this.row = row;
            }

            public IRow Row
            {
                get { return row; }
                set { row = value; }
            }

            public bool IsNull => row == null;

            public int IndexInTable()
            {
                if (row == null)
                    return -1;

                return row.Index;
            }

            public Geometry Geometry
            {
                get { return row.GetGeometry(); }
                set
                {
                    int index = row.Table.GeoColumnIndex();
                    if (index != -1)
                        row.Item[index] = value;
                }
            }

            /// <summary>
            /// Stored column names are matched ignoring case under the current culture, then the
            /// owning layer's calculated columns are checked.
            /// </summary>
            public bool Contains(string name)
            {
                if (row == null)
                    return false;

                if (row.Table.Columns.Any(c => string.Compare(c.Name, name, true) == 0))
                    return true;

                Layer layer = this.Layer;
                if (layer != null && layer.CalculatedColumns.Contains(name))
                    return true;

                return false;
            }

            public object this[string name]
            {
                get
                {
                    if (row == null)
                        return null;

                    // Unlike DataRowWrapper, the stored value is returned without any DBNull to
                    // null mapping.
                    if (row.Table.Columns.Any(c => string.Compare(c.Name, name, true) == 0))
                        return row.Item[name];

                    Layer layer = this.Layer;
                    if (layer != null)
                    {
                        if (layer.CalculatedColumns.Contains(name))
                            return layer.CalculatedColumns[name].Calculation(row);

                        throw new SpatialVUException(StringDecoder.apa(-100295828) + name + StringDecoder.apa(-100300774));
                    }
                    throw new SpatialVUException(StringDecoder.apa(-100295921) + name + StringDecoder.apa(-100300774));
                }
                // Null is passed to the row unchanged here; only non-generic IDictionary values
                // are turned into DBNull.
                set
                {
                    if (row == null)
                        return;

                    if (value is System.Collections.IDictionary)
                    {
                        row.Item[name] = DBNull.Value;
                        return;
                    }

                    row.Item[name] = value;
                }
            }

            public ITable Table => row.Table;

            /// <summary>
            /// The cast to object selects the object overload of FromObject for the row.
            /// </summary>
            public Layer Layer => Layer.FromObject((object)row);

            public SceneManager Manager => this.Layer?.Engine;

            public string Script
            {
                get { return scriptText; }
                set
                {
                    scriptText = value;
                    scriptEngine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptText))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptText);
                        scriptEngine = Layer.CreateScriptEngine();
                        scriptEngine.SetValue(StringDecoder.apa(-100302068), this);
                    }
                }
            }

            public bool EvaluateBool()
            {
                if (scriptEngine == null)
                    return true;

                return scriptEngine.Evaluate(preparedScript.Value).AsBoolean();
            }

            public object Evaluate()
            {
                return scriptEngine.Evaluate(preparedScript.Value).ToObject();
            }
        }
        #endregion
    }
    
    #region  Event Args
    /// <summary>
    /// Carries the layers involved when a child layer is added or removed. Any of them may be null.
    /// </summary>
    public class LayerEventArgs : EventArgs
    {
        public Layer ParentLayer;
        public Layer DeletedLayer;
        public Layer AddedLayer;
        /// <summary>
        /// Stays -1 unless the code raising the event sets a position.
        /// </summary>
        public int AddedPosition = -1;

        public LayerEventArgs(Layer parent, Layer deleted, Layer added)
        {
            ParentLayer = parent;
            DeletedLayer = deleted;
            AddedLayer = added;
        }
    }
    #endregion
}
