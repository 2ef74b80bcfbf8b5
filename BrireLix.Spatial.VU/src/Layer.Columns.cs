/*
 * Gives a layer column access and script evaluation over its Data, which is either a DataTable or
 * an IRowSet. For DataTable layers a name is looked up first in the table's columns and then in
 * the layer's CalculatedColumns, so a table column hides a calculated one with the same name.
 * IRowSet layers only see their table's columns. The four nested wrappers each expose one record
 * to a Jint engine. Assigning Script prepares the script and registers the wrapper itself in a new
 * engine. The caller then moves the wrapper from record to record and calls Evaluate or
 * EvaluateBool, and the same prepared script sees each new record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Acornima.Ast;
using Jint;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.Layers;

namespace BrireLix.Spatial.VU
{
    public partial class Layer : IXmlPersistable, IDisposable, IModifyDetectable
    {
        /// <summary>
        /// Adds each non-null geometry in AllGeometries to geometryOctree, keyed by its bounds;
        /// null geometries are skipped, so octree queries never return them.
        /// </summary>
        private void IndexGeometries()
        {
            foreach (Geometry geo in AllGeometries)
            {
                if (geo.IsNull == false)
                    geometryOctree.Add(geo.Bounds() , geo);
            }
        }

        /// <summary>
        /// Evaluates expression as a calculated column against every live row and stores each
        /// result in column. A blank expression does nothing, and so does a layer whose Data is not
        /// a DataTable. Column must already exist, because its DataType is read to build the
        /// calculation, which keeps the results assignable to it.
        /// </summary>
        public void CalculateColumn(string column, string expression)
        {
            if(string.IsNullOrWhiteSpace(expression))
                return;

            if (Data is DataTable dt)
            {
                try
                {
                    // Load mode and event suppression are switched on before the loop, and the
                    // finally block restores both even when a calculation throws. Events are
                    // re-enabled before EndLoadData.
                    dt.BeginLoadData();
                    DataSetExtensions.RespondToEvents(dt, false);
                    CalculatedColumn calc = new CalculatedColumn { Script = expression, ColumnSystemType = dt.Columns[column].DataType };
                    foreach (DataRow row in dt.Rows)
                    {
                        // Values of deleted rows cannot be accessed, so such rows are skipped
                        // rather than making the whole pass fail.
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                            row[column] = calc.Calculation(row);
                    }
                }
                finally
                {
                    DataSetExtensions.RespondToEvents(dt, true);
                    dt.EndLoadData();
                }
            }
        }

        /// <summary>
        /// Checks table columns and then calculated columns; for an IRowSet layer this returns
        /// false even for names that AllColumns lists.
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
        /// Get fields for layer
        /// </summary>
        public IEnumerable<string> AllColumns(bool normal=true, bool calculated=true)
        {
            // Lazy iterator. For a DataTable it yields table columns first and then calculated
            // names, each group only if its flag is set. For an IRowSet both flags are ignored and
            // only table columns come back. Null Data, or any other type, yields nothing.
            switch (Data)
            {
                case DataTable table:
                    if (normal)
                    {
                        foreach (DataColumn col in table.Columns)
                            yield return col.ColumnName;
                    }

                    //  Calculated columns
                    if (calculated)
                    {
                        foreach (CalculatedColumn calc in CalculatedColumns)
                            yield return calc.Name;
                    }
                    break;

                case IRowSet rowset:
                    foreach (IColumn c in rowset.Table.Columns)
                        yield return c.Name;
                    break;

                case null:
                    yield break;
            }
        }

        /// Only for databinding in code rather than desinger as passing specific type
        public Type GetColumnType(string name)
        {
            // Resolves the name in the same order ColumnValue uses. For an IRowSet the first
            // column whose name matches under a culture-aware, case-insensitive comparison wins;
            // no match, or any other Data type, gives null.
            switch (Data)
            {
                case DataTable table:
                    if (table.Columns.Contains(name))
                        return table.Columns[name].DataType;

                    if (CalculatedColumns.Contains(name))
                        return CalculatedColumns[name].ColumnSystemType;

                    return null;

                case IRowSet rowSet:
                    IColumn col = rowSet.Table.Columns.FirstOrDefault(c=>c.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
                    return col?.Type;
                
                default:
                    return null;
            }
        }

        /// Only for databinding in code rather than desinger as passing specific type
        public object ColumnValue(string name, object row)
        {
            
            // A geometry stands in for its feature: its Tag is used as the row, so the row kind
            // must then match the Data kind or the result is null.
            if (row is Geometry geometry)
                row = geometry.Tag;

            switch (Data)
            {
                case DataTable table:
                    if(row is DataRow dr)
                    {
                       // Calculated values are not stored; each call runs the calculation again on
                       // this row.
                       if (table.Columns.Contains(name))
                            return dr[name];

                        if (CalculatedColumns.Contains(name))
                            return CalculatedColumns[name].Calculation(dr);
                    }
                    break;
                
                case IRowSet rowSet:
                    // IRowSet rows are read only by table column; calculated columns are not
                    // consulted on this path.
                    if (row is IRow iRow)
                        return iRow.Item[name];
                    break;
            }

            return null;
        }
        
        /// <summary>
        /// Exists calculated column..
        /// </summary>
        public bool ExistsCalculatedColumn(string name)
        {
            // Consults only the calculated list, whatever the Data type.
            if (CalculatedColumns.Contains(name))
                return true;

            return false;
        }

        /// <summary>
        /// If this is a datatable layer then the specified column is removed from the
        /// underlaying table.
        /// </summary>
        /// <param name="name">The name of the column to be removed from the underlaying datatable</param>
        public void RemoveColumn(string name)
        {
            // A table column is removed first. A calculated column goes only when no table column
            // has that name, so a shadowing table column must be removed before the calculated one
            // can be.
            if (Data is DataTable table)
            {
                if (table.Columns.Contains(name))
                    table.Columns.Remove(name);
                else if (CalculatedColumns.Contains(name))
                    CalculatedColumns.Remove(CalculatedColumns[name]);
            }

            // Runs whether or not anything was removed, and for every Data kind.
            cni(data);
        }


        /// <summary>
        /// Single-pass scanner yielding each identifier-like token: an ASCII letter, underscore or
        /// $ followed by any of those or digits. "a1 + b_2*3" yields "a1" and "b_2", while "2x"
        /// yields "x". Member names after a dot, keywords and words inside string literals are
        /// yielded too, and so are duplicates. Expression must not be null.
        /// </summary>
        internal static IEnumerable<string> ColumnNamesFrom(string expression)
        {
            int state = 0 ;
            int start = 0 ;


            for(int i=0,n=expression.Length; i<n; i++)
            {
                char c= expression[i];

                switch (state)
                {
                    case 0 :
                        {
                            // State 0 means between tokens; a digit or any other character leaves
                            // it there.
                            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == '_') || (c=='$'))
                            {
                                start = i;
                                state = 1;
                            }
                        }
                        break ;

                    case 1 :
                        {
                            // Any character outside the identifier set closes the token. That
                            // character can never start a new one, so nothing is lost by not
                            // re-examining it: "x$1 y" gives "x$1", then "y".
                            if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || (c == '_') || (c=='$')))
                            {
                                yield return expression.Substring(start, i - start);
                                state = 0 ;
                            }
                        }
                        break ;

                    default:
                        state = 0;
                        break;
                }
            }

            // A token running to the end of the string has no terminating character, so it is
            // emitted here.
            if (state == 1)
                yield return expression.Substring(start);
        }
        
        
        /// <summary>
        /// Returns DefaultColour's ARGB value for every input; colour is not read.
        /// </summary>
        private int DefaultArgbFor(int colour)
        {
            return DefaultColour.ToArgb();
        }

        /// <summary>
        /// Lets a script read and write a plain object array by column name. The name-to-position
        /// map is fixed at construction, and the array can be swapped per record through Array.
        /// </summary>
        public class ArrayWrapper
        {
            private object[] values;
            private Prepared<Script>? preparedScript;
            private Engine engine;
            /// <summary>
            /// Built once per wrapper. With a duplicate name the later position overwrites the
            /// earlier one.
            /// </summary>
            private Dictionary<string, int> columnIndex = new Dictionary<string, int>(new CaseInsensitiveComparer());
            private string scriptSource = string.Empty;

            /// <summary>
            /// Positions follow the order of names: ["id","x"] maps id to 0 and x to 1. Array may
            /// be left null and assigned later.
            /// </summary>
            public ArrayWrapper(IEnumerable<string> names, object[] array = null)
            {
                Array = array;
                int index = 0;
                foreach (string name in names)
                {
                    columnIndex[name] = index;
                    index++;
                }
            }

            /// <summary>
            /// Positions follow the table's column order. Array stays null until assigned, so
            /// reading by name throws until it is.
            /// </summary>
            public ArrayWrapper(DataTable dt)
            {
                int index = 0;
                foreach (DataColumn col in dt.Columns)
                {
                    columnIndex[col.ColumnName] = index;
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
            /// Fails in three ways: unknown name, no array yet, or an array too short for the
            /// mapped position, as when three names map onto a two-element array.
            /// </summary>
            private int ColumnIndexOf(string name)
            {
                if (columnIndex.TryGetValue(name, out int index))
                {
                    if (values == null)
                        throw new SpatialVUException(StringTable.apa(-488141445) + name + StringTable.apa(-488141472));

                    if (index < 0 || index >= values.Length)
                        throw new SpatialVUException(StringTable.apa(-488141445) + name + StringTable.apa(-488141492));

                    return index;
                }

                throw new SpatialVUException(StringTable.apa(-488141398) + name + StringTable.apa(-488141411));
            }

            /// <summary>
            /// DBNull is shown to scripts as null, and null written back is stored as DBNull, so
            /// the array keeps data-table conventions.
            /// </summary>
            public object this[string name]
            {
                get
                {
                    object value = values[ColumnIndexOf(name)];
                    if (value == DBNull.Value)
                        return null;
                    return value;
                }
                set
                {
                    int index = ColumnIndexOf(name);
                    if (value == null)
                    {
                        values[index] = DBNull.Value;
                        return;
                    }
                    values[index] = value;
                }
            }

            /// <summary>
            /// Each assignment discards the old engine and builds a new one, even for identical
            /// text. A blank script leaves engine and preparedScript null, after which EvaluateBool
            /// returns true and Evaluate cannot run. The wrapper itself is registered, so later
            /// record changes are visible to the same script without assigning Script again.
            /// </summary>
            public string Script
            {
                get { return scriptSource; }
                set
                {
                    scriptSource = value;
                    engine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptSource))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptSource);
                        engine = BrireLix.Spatial.VU.Layer.CreateScriptEngine();
                        engine.SetValue<ArrayWrapper>(StringTable.apa(-488139289), this);
                    }
                }
            }

            /// <summary>
            /// With no script every record passes, so an empty filter accepts all. Otherwise the
            /// completion value must be a JavaScript boolean.
            /// </summary>
            public bool EvaluateBool()
            {
                if (engine == null)
                    return true;

                return engine.Evaluate(preparedScript.Value).AsBoolean();
            }

            /// <summary>
            /// Converts the completion value to a CLR object; Script must have been set to
            /// non-blank text first.
            /// </summary>
            public object Evaluate()
            {
                return engine.Evaluate(preparedScript.Value).ToObject();
            }
        }

        public partial class DataRowWrapper
        {
            /// <summary>
            /// Current record. Null is allowed: then reads return null or -1 and writes do nothing,
            /// except through Table, Children and Parent, which dereference it directly.
            /// </summary>
            private DataRow row;
            private Prepared<Script>? preparedScript;
            private Engine engine;
            private string scriptSource = string.Empty;

            public DataRowWrapper(DataRow dr = null)
            {
                row = dr;
            }

            public DataRow Row
            {
                get { return row; }
                set { row = value; }
            }

            public bool IsNull => row == null;

            /// <summary>
            /// Gives -1 for no row, and also when IndexOf cannot find the row in its table's Rows;
            /// the search is linear.
            /// </summary>
            public int IndexInTable()
            {
                if (row == null)
                    return -1;
                return row.Table.Rows.IndexOf(row);
            }

            public Geometry Geometry
            {
                get
                {
                    if (row != null)
                        return DataSetExtensions.GetGeometry(row);
                    return null;
                }
                // Writes into the table's geometry column; does nothing without a row or when no
                // geometry column exists.
                set
                {
                    if (row != null)
                    {
                        int index = DataSetExtensions.GeoColumnIndex(row.Table);
                        if (index != -1)
                            row[index] = value;
                    }
                }
            }

            /// <summary>
            /// Same order as the indexer: table column, then a calculated column of the owning
            /// layer.
            /// </summary>
            public bool Contains(string name)
            {
                if (row != null)
                {
                    if (row.Table.Columns.Contains(name))
                        return true;

                    Layer layer = Layer;
                    if (layer != null && layer.CalculatedColumns.Contains(name))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Table column first, with DBNull shown as null. Then a calculated column, computed on
            /// each read. Otherwise it throws, with a different message depending on whether an
            /// owning layer was found.
            /// </summary>
            public object this[string name]
            {
                get
                {
                    if (row == null)
                        return null;

                    if (row.Table.Columns.Contains(name))
                    {
                        object value = row[name];
                        if (value == DBNull.Value)
                            return null;
                        return value;
                    }

                    Layer layer = Layer;
                    if (layer != null)
                    {
                        if (layer.CalculatedColumns.Contains(name))
                            return layer.CalculatedColumns[name].Calculation(row);
                        throw new SpatialVUException(StringTable.apa(-488141433) + name + StringTable.apa(-488136975));
                    }
                    throw new SpatialVUException(StringTable.apa(-488141340) + name + StringTable.apa(-488136975));
                }
                // Null and any IDictionary are both stored as DBNull. Calculated columns cannot be
                // written, because the name must be a real column of the row's table.
                set
                {
                    if (row == null)
                        return;

                    if (value == null)
                    {
                        row[name] = DBNull.Value;
                        return;
                    }

                    if (value is System.Collections.IDictionary)
                    {
                        row[name] = DBNull.Value;
                        return;
                    }

                    row[name] = value;
                }
            }

            public DataTable Table => row.Table;

            /// <summary>
            /// Each child gets a fresh wrapper with no script; the relation is looked up by name on
            /// the row's table.
            /// </summary>
            public IEnumerable<DataRowWrapper> Children(string relation)
            {
                foreach (DataRow child in row.GetChildRows(relation))
                    yield return new DataRowWrapper(child);
            }

            /// <summary>
            /// With no parent row the result is a wrapper whose IsNull is true.
            /// </summary>
            public DataRowWrapper Parent(string relation)
            {
                return new DataRowWrapper(row.GetParentRow(relation));
            }

            /// <summary>
            /// Found again from the row on each access; Manager is null when no layer owns the row.
            /// </summary>
            public Layer Layer => BrireLix.Spatial.VU.Layer.FromObject(row);

            public SceneManager Manager => Layer?.Engine;

            public string Script
            {
                get { return scriptSource; }
                set
                {
                    scriptSource = value;
                    engine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptSource))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptSource);
                        engine = BrireLix.Spatial.VU.Layer.CreateScriptEngine();
                        engine.SetValue<DataRowWrapper>(StringTable.apa(-488139289), this);
                    }
                }
            }

            public bool EvaluateBool()
            {
                if (engine == null)
                    return true;

                return engine.Evaluate(preparedScript.Value).AsBoolean();
            }

            public object Evaluate()
            {
                return engine.Evaluate(preparedScript.Value).ToObject();
            }
        }

        /// <summary>
        /// Exposes one grid cell to a script. Setting Index splits a linear index into ix, iy and
        /// iz, and the indexers then read or write that cell in a chosen variable, so Index must be
        /// set before indexing. The script sees it under a different registered name from the row
        /// wrappers.
        /// </summary>
        public class GridZWrapper
        {
            private GridZ gridZ;
            private int index;
            private int ix;
            private int iy;
            private int iz;
            private Prepared<Script>? preparedScript;
            private Engine engine;
            private string scriptSource = string.Empty;

            public GridZWrapper(GridZ gz = null)
            {
                gridZ = gz;
            }

            public GridZ GridZ
            {
                get { return gridZ; }
                set { gridZ = value; }
            }

            /// <summary>
            /// The cast to object makes this a reference comparison that bypasses any equality
            /// operator GridZ may define.
            /// </summary>
            public bool IsNull => (object)gridZ == null;

            public Geometry Geometry => gridZ;

            public int Index
            {
                get { return index; }
                set
                {
                    index = value;
                    gridZ.SplitIndex(index, out ix, out iy, out iz);
                }
            }

            /// <summary>
            /// Reads any cell directly without moving the current cell.
            /// </summary>
            public object GetValue(int varIndex, int ix, int iy, int iz)
            {
                return gridZ.Variables[varIndex].RawDataItem(ix, iy, iz);
            }

            /// <summary>
            /// Moves the current cell and runs the script there. The index field keeps its previous
            /// value, so Index no longer matches the cell.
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
                get { return gridZ.Variables[index].RawDataItem(ix, iy, iz); }
                set { gridZ.Variables[index].SetRawItem(ix, iy, iz, value); }
            }

            /// <summary>
            /// Looks up the variable position by name, then reads or writes the current cell
            /// through the integer indexer.
            /// </summary>
            public object this[string name]
            {
                get { return this[gridZ.Variables.GetIndex(name)]; }
                set { this[gridZ.Variables.GetIndex(name)] = value; }
            }

            public Layer Layer => BrireLix.Spatial.VU.Layer.FromObject((Geometry)gridZ);

            /// <summary>
            /// Dereferences Layer directly, unlike the row wrappers, so the grid must belong to a
            /// layer.
            /// </summary>
            public SceneManager Manager => Layer.Engine;

            public string Script
            {
                get { return scriptSource; }
                set
                {
                    scriptSource = value;
                    engine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptSource))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptSource);
                        engine = BrireLix.Spatial.VU.Layer.CreateScriptEngine();
                        engine.SetValue<GridZWrapper>(StringTable.apa(-488141354), this);
                    }
                }
            }

            public bool EvaluateBool()
            {
                if (engine == null)
                    return true;

                return engine.Evaluate(preparedScript.Value).AsBoolean();
            }

            public object Evaluate()
            {
                return engine.Evaluate(preparedScript.Value).ToObject();
            }
        }

        /// <summary>
        /// Same role as DataRowWrapper, but for IRow records. Reads return row.Item values
        /// unchanged, without mapping DBNull to null, and only IDictionary values are turned into
        /// DBNull on write.
        /// </summary>
        public class TableRowWrapper
        {
            private IRow row;
            private Prepared<Script>? preparedScript;
            private Engine engine;
            private string scriptSource = string.Empty;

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

            /// <summary>
            /// Neither accessor checks for a null row.
            /// </summary>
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

            public bool Contains(string name)
            {
                if (row == null)
                    return false;

                // Exact, case-sensitive name match, unlike the case-insensitive lookup in
                // GetColumnType.
                if (row.Table.Columns.Any(c => c.Name == name))
                    return true;

                Layer layer = Layer;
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

                    // Table column first, then a calculated column of the owning layer, otherwise
                    // it throws.
                    if (row.Table.Columns.Any(c => c.Name == name))
                        return row.Item[name];

                    Layer layer = Layer;
                    if (layer != null)
                    {
                        if (layer.CalculatedColumns.Contains(name))
                            return layer.CalculatedColumns[name].Calculation(row);
                        throw new SpatialVUException(StringTable.apa(-488141433) + name + StringTable.apa(-488136975));
                    }
                    throw new SpatialVUException(StringTable.apa(-488141340) + name + StringTable.apa(-488136975));
                }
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

            public Layer Layer => BrireLix.Spatial.VU.Layer.FromObject((object)row);

            public SceneManager Manager => Layer?.Engine;

            public string Script
            {
                get { return scriptSource; }
                set
                {
                    scriptSource = value;
                    engine = null;
                    preparedScript = null;
                    if (!string.IsNullOrWhiteSpace(scriptSource))
                    {
                        preparedScript = Jint.Engine.PrepareScript(scriptSource);
                        engine = BrireLix.Spatial.VU.Layer.CreateScriptEngine();
                        engine.SetValue<TableRowWrapper>(StringTable.apa(-488139289), this);
                    }
                }
            }

            public bool EvaluateBool()
            {
                if (engine == null)
                    return true;

                return engine.Evaluate(preparedScript.Value).AsBoolean();
            }

            public object Evaluate()
            {
                return engine.Evaluate(preparedScript.Value).ToObject();
            }
        }
    }





    /// <summary>
    /// Carries the layers involved in a change under a parent layer. AddedPosition is not set by
    /// the constructor and stays -1 unless a caller assigns it.
    /// </summary>
    public class LayerEventArgs : EventArgs
    {
        public Layer ParentLayer;
        public Layer DeletedLayer;
        public Layer AddedLayer;
        public int AddedPosition = -1;




        public LayerEventArgs(Layer parent, Layer deleted, Layer added)
        {
            this.ParentLayer = parent;
            this.DeletedLayer = deleted;
            this.AddedLayer = added;
        }
    }
}
