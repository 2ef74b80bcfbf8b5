/*
 * Adapts a RowSet to the ML.NET IDataView interface so its rows can be fed to ML pipelines. The
 * schema comes from a clone of the row set's table and keeps only the selected columns. Cursors
 * walk the row set's own enumerator and read each value from the current row by column name.
 * Shuffling is not supported, and every request gets one sequential cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.Data.Analysis;

using BrireLix.Spatial.Tabular;

namespace BrireLix.QubeXL.Objects
{
    public partial class TableDataView : IDataView
    {
        /// <summary>
        /// A positive startRow or rcount narrows the rows by index, and rcount 0 means up to the
        /// end: startRow 10 with rcount 5 keeps indices 10 to 14, while startRow 10 with rcount 0
        /// keeps index 10 onward.
        /// </summary>
        public TableDataView(RowSet rowSet, string[] columns, int startRow = 0, int rcount = 0)
        {
            _dataFrame = rowSet.Table.Clone();
            _rowSet = rowSet;
            _ColumnSelect.AddRange(columns);
            if (startRow > 0 || rcount > 0)
            {
                _rowSet = rowSet.Where(r => r.Index >= startRow && (rcount == 0 || r.Index < startRow + rcount));
            }
        }

        public IList<string> Columns { get { return _ColumnSelect; } }

        public bool CanShuffle { get { return false; } }

        /// <summary>
        /// Rebuilt on every read. Columns appear in the table's order, not the order passed in, and
        /// selected names the table lacks are left out. The match uses List.Contains, so it is
        /// case-sensitive.
        /// </summary>
        public DataViewSchema Schema
        {
            get
            {
                var builder = new DataViewSchema.Builder();
                foreach (var col in _dataFrame.Columns)
                {
                    if (_ColumnSelect.Contains(col.Name))
                    {
                        builder.AddColumn(col.Name, MapMLType(col.DataType));
                    }
                }

                return builder.ToSchema();
            }
        }

        public long? GetRowCount()
        {
            return _dataFrame.Rows.Count;
        }

        public DataViewRowCursor GetRowCursor(IEnumerable<DataViewSchema.Column> columnsNeeded, Random rand = null)
        {
            return new TableDataViewCursor(this, columnsNeeded);
        }

        /// <summary>
        /// Always returns a single cursor regardless of n, which IDataView permits; rand is not
        /// used.
        /// </summary>
        public DataViewRowCursor[] GetRowCursorSet(IEnumerable<DataViewSchema.Column> columnsNeeded, int n, Random rand = null)
        {
            return new[] { new TableDataViewCursor(this, columnsNeeded) };
        }

        /// <summary>
        /// Matches on the simple type name, so every listed integer and floating type becomes a
        /// single-precision number. Any other type, including decimal, falls back to text.
        /// </summary>
        public static DataViewType MapMLType(Type type)
        {
            switch (type.Name)
            {
                case "String":
                    {
                        return TextDataViewType.Instance;
                    }
                case "Double":
                case "Single":
                case "Int64":
                case "Int32":
                case "Int16":
                    {
                        return NumberDataViewType.Single;
                    }
                case "DateTime":
                    {
                        return DateTimeDataViewType.Instance;
                    }
                case "Boolean":
                    {
                        return BooleanDataViewType.Instance;
                    }
            }
            return TextDataViewType.Instance;
        }

        private DataFrame _dataFrame;

        private readonly RowSet _rowSet;
        private List<string> _ColumnSelect = new List<string>();

        public partial class TableDataViewCursor : DataViewRowCursor
        {
            /// <summary>
            /// Position starts at -1, meaning there is no current row until the first MoveNext; a
            /// null parent leaves the enumerator null.
            /// </summary>
            public TableDataViewCursor(TableDataView parent, IEnumerable<DataViewSchema.Column> columnsNeeded)
            {
                _columnsNeeded = new List<DataViewSchema.Column>(columnsNeeded);
                _columnsNeeded.ForEach(col => _ColumnActive.Add(col.Name));
                _control = parent;
                _ct = parent == null ? null : parent._rowSet.GetEnumerator();
                _position = -1;
            }

            public override long Position { get { return _position; } }

            public override long Batch { get { return 0; } }

            public override DataViewSchema Schema { get { return _control?.Schema; } }

            /// <summary>
            /// The getter reads the cursor's current row each time it is invoked, so it follows the
            /// cursor as it advances rather than capturing one value.
            /// </summary>
            public override ValueGetter<TValue> GetGetter<TValue>(DataViewSchema.Column column) => (ref TValue value) => value = ToSchemaType<TValue>(_ct.Current.Item[column.Name]);

            public override ValueGetter<DataViewRowId> GetIdGetter() => (ref DataViewRowId value) => value = new DataViewRowId((ulong)_position, 0);

            public override bool IsColumnActive(DataViewSchema.Column column)
            {
                return _ColumnActive.Contains(column.Name);
            }

            /// <summary>
            /// Position advances only when a row was obtained, so the first row is position 0 and
            /// the position stays put at the end.
            /// </summary>
            public override bool MoveNext()
            {
                bool moreData = _ct.MoveNext();
                if (moreData)
                    _position++;
                return moreData;
            }

            /// <summary>
            /// Writes are dropped before the first MoveNext, when there is no current row.
            /// </summary>
            public void Assign(string columnName, object value)
            {
                if (_position != -1) _ct.Current.Item[columnName] = value;
            }

            public object Access(string columnName)
            {
                if (_position != -1) return _ct.Current.Item[columnName];
                else return null;
            }

            private TableDataView _control;
            private IEnumerator<Row> _ct;
            private List<DataViewSchema.Column> _columnsNeeded;
            private long _position;

            private HashSet<string> _ColumnActive = new HashSet<string>(new StringCaseInvariant());
        }
    }
}
