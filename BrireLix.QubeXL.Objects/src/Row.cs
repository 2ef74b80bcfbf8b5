/*
 * A Row points at one row position of a Table and reads and writes that row's cells through the
 * table's columns. It keeps the table, a row index and an optional map of named selector
 * delegates. When that map is non-empty, ItemSet sends item reads to the selectors instead of the
 * columns and refuses writes. A reentrancy flag lets a selector read the real columns of the same
 * row. Sum, Max and Min reuse one ColumnItem, moving its index across the columns and passing it
 * to a caller's delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial;

using BrireLix.Spatial.Tabular;


namespace BrireLix.QubeXL.Objects
{
    public partial class Row : IRow
    {
        /// <summary>
        /// Row position inside _table that every column read and write uses.
        /// </summary>
        private int _index;
        private Table _table;
        /// <summary>
        /// When non-null and non-empty, ItemSet reads go to these delegates; integer access picks
        /// them in the dictionary's enumeration order.
        /// </summary>
        private IDictionary<string, SelectionDelegate> _selectSet;
        private ItemSet _item;
        public Row(Table table, int index, IDictionary<string, SelectionDelegate> sel)
        {
            _item = new ItemSet(this);
            _table = table;
            _index = index;
            _selectSet = sel;
        }

        /// <summary>
        /// Leaves the table and selectors null, so RowTable must be assigned before any member that
        /// touches _table, or those members throw NullReferenceException.
        /// </summary>
        public Row()
        {
            _item = new ItemSet(this);
        }

        public Table RowTable {
            get => _table;
            set => _table = value;
        }

        public IDictionary<string, SelectionDelegate> SelectSet {
            get => _selectSet;
            set => _selectSet = value;
        }

        /// <summary>
        /// Reads _table directly and so throws when no table is set; the ?. in the members below
        /// only guards a null parent.
        /// </summary>
        public QubeXLObject Parent => _table.Parent;

        public Table Table(string name) => Parent?.Tables[name];

        public Table Table(int index) => Parent?.Tables[index];

        public QubeXLObject.TableCollection Tables => Parent?.Tables;

        /// <summary>
        /// Clamps into the table's row range, for example RowCount 10 with value 15 gives 9, and -3
        /// gives 0; with no table only the lower bound applies, and a table with RowCount 0 yields
        /// -1.
        /// </summary>
        public int Index {
            get => _index;
            set {
                _index = Math.Max(0, value);
                if (_table != null)
                    _index = Math.Min(_index, (int)_table.RowCount - 1);
            }
        }

        public ItemSet Item => _item;

        /// <summary>
        /// Builds one value per column in column order with GetValue, bypassing any selector map.
        /// </summary>
        public object[] Values {
            get {
                var values = new object[RowTable.Columns.Count];
                for (var i = 0; i < values.Length; i++) {
                    values[i] = _table.Columns[i].GetValue(_index);
                }

                return values;
            }
            set {
                // The count check makes sure every column gets exactly one value, matched by
                // position.
                if ( value.Length != RowTable.Columns.Count )
                    throw new ArgumentException("Number of values does not match number of columns in row.");

                for (var i = 0; i < Values.Length; i++)
                {
                    _table.Columns[i].SetValue(_index, value[i]);
                }
            }
        }

        ITable IRow.Table => _table;
        IItemSet IRow.Item => Item;

        public void Set(IEnumerable<object> values)
        {
            _table.Set(_index,values);
        }

        /// <summary>
        /// Pairs whose value is null are dropped before the table sees them.
        /// </summary>
        public void Set(IEnumerable<KeyValuePair<string,object>> values)
        {
            _table.Set(_index,values.Where(kv => kv.Value != null ));
        }

        public void Accumulate(IEnumerable<object> values)
        {
            _table.Accumulate(_index, values);
        }

        public void Accumulate(IEnumerable<KeyValuePair<string, object>> values)
        {
            // Same null filtering as the keyed Set, passed on to the table's Accumulate for this
            // row.
            _table.Accumulate(_index, values.Where(kv => kv.Value != null));
        }

        /// <summary>
        /// Adds the delegate's result for every column, and returns 0 when there are no columns;
        /// the same ColumnItem is moved to each column in turn, so the delegate should not keep it.
        /// </summary>
        public double Sum(ColumnValuedelegate calc)
        {
            var sum = 0.0;

            var colCount = _table.Columns.Count;
            var col = new ColumnItem(this);
            for (int c = 0; c < colCount; c++)
            {
                col.Index = c;

                sum += calc(col);
            }

            return sum;
        }

        /// <summary>
        /// Sums the cells of this row from columnFrom to columnTo inclusive, skipping non-numeric
        /// columns and null cells; for example indexes 2 to 4 cover columns 2, 3 and 4, while a
        /// start index after the end index returns 0.
        /// </summary>
        public double SumBetween(string columnFrom, string columnTo)
        {
            var sum = 0.0;

            var colFromIndex = _table.Columns.IndexOfName(columnFrom);
            var colToIndex = _table.Columns.IndexOfName(columnTo);

            if ( colFromIndex < 0 )
                throw new Exception("Column name " + columnFrom + " not match any names in " + _table.FullName());

            if (colToIndex < 0)
                throw new Exception("Column name " + columnTo + " not match any names in " + _table.FullName());

            // Reads cells with GetValue straight from the columns, so selectors play no part here.
            for ( var c = colFromIndex; c <= colToIndex; c++)
            {
                if(_table.Columns[c].IsNumeric)
                {
                    var cv = _table.Columns[c].GetValue(_index);
                    if(cv != null)
                        sum += Convert.ToDouble(cv);
                }
            }

            return sum;
        }

        /// <summary>
        /// Starts at double.MinValue, which is what a table with no columns returns.
        /// </summary>
        public double Max(ColumnValuedelegate calc)
        {
            var max = double.MinValue;

            var colCount = _table.Columns.Count;
            var col = new ColumnItem(this);
            for (var c = 0; c < colCount; c++)
            {
                col.Index = c;
                max = Math.Max(max, calc(col));
            }

            return max;
        }


        /// <summary>
        /// Starts at double.MaxValue, which is what a table with no columns returns.
        /// </summary>
        public double Min(ColumnValuedelegate calc)
        {
            var min = double.MaxValue;

            var colCount = _table.Columns.Count;
            var col = new ColumnItem(this);
            for (var c = 0; c < colCount; c++)
            {
                col.Index = c;
                min = Math.Min(min, calc(col));
            }

            return min;
        }
        
        /// <summary>
        /// Returns null when the table has no geometry column or the cell is not a Geometry; the
        /// read goes through Item, so with a non-empty selector map the index picks a selector
        /// instead of a table column.
        /// </summary>
        public Geometry GetGeometry ()
        {
            var geomColumnIndex = _table.GeoColumnIndex();
            if (geomColumnIndex == -1)
                return null;

            return Item[geomColumnIndex] as Geometry;
        }

        

        /// <summary>
        /// Describes one column of the owning row for the aggregate delegates; its Index must be
        /// set before any other member is read.
        /// </summary>
        public class ColumnItem : IColumnItem
        {
            private int _index;
            private Row _row;
            private Column _col;

            public ColumnItem(Row row)
            {
                _row = row;
            }

            /// <summary>
            /// Setting the index resolves and caches the column, so Name, Type and the Is* flags
            /// read from that cached column.
            /// </summary>
            internal int Index
            {
                get => _index;
                set
                {
                    _index = value;

                    _col = _row.RowTable.Columns[_index];
                }
            }

            public string Name => _col.Name;

            public string Type => _col.TypeName;

            /// <summary>
            /// Reads through the row's Item, so with selectors present this is the selector at the
            /// same position, while Name and Type still describe the table column.
            /// </summary>
            public object Value => _row.Item[_index];

            public bool IsNumeric => _col.IsNumeric;

            public bool IsBoolean => _col.IsBoolean;

            public bool IsDateTime => _col.IsDateTime;

            public bool IsString => _col.IsString;

            public string Group => _col.Group;
        }

        public class ItemSet : IItemSet
        {
            private readonly Row _row;
            /// <summary>
            /// True while a selector runs, so reads made by that selector on this row go to the
            /// real columns instead of back into the selectors.
            /// </summary>
            private bool _canCallSelectorInEvaluation;

            public ItemSet(Row row)
            {
                this._row = row;
            }

            /// <summary>
            /// Uses the column's CurrentValue instead of GetValue; without selectors the index is
            /// checked against the column count, and with selectors against the selector count.
            /// </summary>
            public object CurrentValue(int index)
            {
                if (_canCallSelectorInEvaluation || (_row.SelectSet?.Count ?? 0) == 0)
                {
                    if (index < 0 || index >= _row._table.Columns.Count)
                        throw new Exception($"[{index}] item index is out of range for table {_row._table.FullName()}");

                    return _row._table.Columns[index].CurrentValue(_row._index);
                }

                if (index < 0 || index >= _row.SelectSet.Count)
                    throw new Exception($"[{index}] item index is out of range for table {_row._table.FullName()}");

                var select = _row.SelectSet.Values.ElementAt(index);

                try
                {
                    // Raised before the call so that the selector's own item reads take the column
                    // branch above.
                    _canCallSelectorInEvaluation = true;

                    return select(_row);
                }
                finally
                {
                    // Cleared in finally, so an exception thrown by the selector does not leave
                    // the row stuck in column mode.
                    _canCallSelectorInEvaluation = false;
                }

            }

            /// <summary>
            /// Name-based form of CurrentValue; with selectors present the name must be a key of
            /// the selector map and not a column name.
            /// </summary>
            public object CurrentValue(string name)
            {
                if (_canCallSelectorInEvaluation || (_row.SelectSet?.Count ?? 0) == 0)
                {
                    if (!_row._table.Columns.ContainsKey(name))
                        throw new Exception("Column name " + name + " not found in table " + _row._table.FullName());

                    return _row._table.Columns[name].CurrentValue(_row._index);
                }

                if (!_row.SelectSet.TryGetValue(name, out var select))
                    throw new Exception("Column name " + name + " not found in table selector " + _row._table.FullName() + " row selection map");

                try
                {
                    _canCallSelectorInEvaluation = true;

                    return select(_row);
                }
                finally
                {
                    _canCallSelectorInEvaluation = false;
                }
            }

            /// <summary>
            /// Same routing as CurrentValue, but plain column reads use GetValue.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (_canCallSelectorInEvaluation || (_row.SelectSet?.Count ?? 0) == 0)
                    {
                        if (index < 0 || index >= _row._table.Columns.Count)
                            throw new Exception($"[{index}] item index is out of range for table {_row._table.FullName()}");

                        return _row._table.Columns[index].GetValue(_row._index);
                    }

                    if (index < 0 || index >= _row.SelectSet.Count)
                        throw new Exception($"[{index}] item index is out of range for table {_row._table.FullName()}");

                    var select = _row.SelectSet.Values.ElementAt(index);

                    try
                    {
                        _canCallSelectorInEvaluation = true;

                        return select(_row);
                    }
                    finally
                    {
                        _canCallSelectorInEvaluation = false;
                    }

                }
                set
                {
                    // Writes are allowed only when no selector map is set; the index is not
                    // checked here and is left to the column collection.
                    if ((_row._selectSet?.Count ?? 0) == 0)
                        _row._table.Columns[index].SetValue(_row._index, value);
                    else
                        throw new Exception($"[{index}] item index is out for table {_row._table.FullName()}.  Cannot set derived columns.");
                }
            }

            public object this[string name]
            {
                get
                {
                    if (_canCallSelectorInEvaluation || (_row.SelectSet?.Count ?? 0) == 0)
                    {
                        if (!_row._table.Columns.ContainsKey(name))
                            throw new Exception("Column name " + name + " not found in table " + _row._table.FullName());

                        return _row._table.Columns[name].GetValue(_row._index);
                    }

                    if (!_row.SelectSet.TryGetValue(name, out var select))
                        throw new Exception("Column name " + name + " not found in table selector " + _row._table.FullName() + " row selection map");

                    try
                    {
                        _canCallSelectorInEvaluation = true;

                        return select(_row);
                    }
                    finally
                    {
                        _canCallSelectorInEvaluation = false;
                    }

                }
                set
                {
                    // Unlike the integer setter, checks the column name first so an unknown name
                    // gets a message naming the table.
                    if ((_row._selectSet?.Count ?? 0) == 0)
                    {
                        if (!_row._table.Columns.ContainsKey(name))
                            throw new Exception("Column name " + name + " not found in table " +
                                                _row._table.FullName());

                        _row._table.Columns[name].SetValue(_row._index, value);
                    }
                    else
                        throw new Exception($"Column name '{name}' is being set on derived columns of query table '{_row._table.FullName()}'.  Cannot set derived columns.");
                            
                }
            }

        }
    }
}
