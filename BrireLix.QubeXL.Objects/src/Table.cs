using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using DevExpress.Spreadsheet;
using Microsoft.Data.Analysis;
using Parquet;
using BrireLix.QubeXL.DataFrames;
using BrireLix.QubeXL.Objects.Database;
using DataFrame = Microsoft.Data.Analysis.DataFrame;
using ITable = BrireLix.Spatial.Tabular.ITable;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Represents a table
    /// </summary>
    public partial class Table : INamed, ISecurable, IDependencyItem, IDocumentable, IBinarySerialize, ITable
    {
        /// <summary>
        /// While true, ColumnsOnListChanged returns at once. LoadCsv sets it while wrapping columns
        /// that are already in the newly loaded frame, so the handler neither inserts them a second
        /// time nor clears _isAutoGen or marks the model dirty.
        /// </summary>
        private bool _suspendColumnEvents;
        private string _name = string.Empty;
        private string _description = string.Empty;
        private Color _color = Color.Empty;
        private Color _backColor = Color.Empty;
        private object _tag = null;
        private Annotations _annotations;
        /// <summary>
        /// Grid layouts keyed by layout name under StringIgnoreCaseComparer; CurrentLayout reads
        /// and writes the entry whose key is _currentLayoutName, and WriteAsync stores every pair.
        /// </summary>
        private Dictionary<string, string> _layouts = new Dictionary<string, string>(new StringIgnoreCaseComparer());
        private string _currentLayoutName = string.Empty;
        /// <summary>
        /// Columns are reached both by position and by name. The positional overloads of Add, Set
        /// and Accumulate pair the i-th value with _columns[i] and with frame column i, so this
        /// order has to match the frame's column order.
        /// </summary>
        private ArrayStringDictionary<Column> _columns = new ArrayStringDictionary<Column>();
        private bool _readOnly = false;
        /// <summary>
        /// The security of this item
        /// </summary>
        internal SecurityDescriptor _security = new SecurityDescriptor();
        private UniqueId _uniqueId = new UniqueId();
        private string _createdBy = Environment.UserName;
        private DateTime _createdDate = DateTime.Now;
        private string _modifiedBy = Environment.UserName;
        private DateTime _modifiedDate = DateTime.Now;
        /// <summary>
        /// Holds the row data. Each Column's FrameColumn is meant to be the same object as the
        /// frame column of that name; ClearRows, ReplaceFrameColumn, MoveColumn and the loaders
        /// build a fresh DataFrame from the column objects instead of editing this one in place.
        /// </summary>
        private DataFrame _frame = new DataFrame();
        /// <summary>
        /// Set by Compile once at least one column script has compiled. MarkNeedsCompile, Compile's
        /// own reset and every unsuppressed column list change clear it, and Calculate(start,
        /// count) calls Compile whenever it is false, so with no scripted column Compile runs on
        /// every such call.
        /// </summary>
        private bool _isAutoGen;
        /// <summary>
        /// True between BeginLoadData and EndLoadData. During that time Add stops after appending
        /// to the frame, the named Set skips index updates, both Set overloads skip calculation and
        /// Calculate(start, count) returns at once; EndLoadData rebuilds the indexes afterwards.
        /// </summary>
        private bool _loading;
        private QubeXLObject _parent = null;
        private ArrayStringDictionary<Formula> _formulae = new ArrayStringDictionary<Formula>();
        private ArrayStringDictionary<ALModel> _alModels = new ArrayStringDictionary<ALModel>();
        private Script _script;
        /// <summary>
        /// Position of the table in its collection; WriteAsync stores it and ReadAsync restores it
        /// for streams of ReadVersion 8 or later.
        /// </summary>
        private int _index;
        private int _newIndex;
        private bool _changed = false;
        private TableRowSet _rows;
        private string _documentationRtf = string.Empty;
        /// <summary>
        /// The Name setter invokes these handlers before _name changes, so they see the old name on
        /// the sender and receive the new name as argument.
        /// </summary>
        private NameChangedDelegate _nameChanged;
        /// <summary>
        /// Provenance text for the table. AddSource builds it as segments joined with " | ",
        /// ClearRows and ClearColumns empty it, and WriteAsync persists it.
        /// </summary>
        private string source = string.Empty;
        /// <summary>
        /// Exception from the last failed parameterless Calculate; it is reset to null at the start
        /// of each such call and exposed through CalculationException.
        /// </summary>
        private Exception _calcException = null;

        /// <summary>
        /// Initalizes a new instance of the <see cref="Table"/> class
        /// </summary>
        /// <param name="name">The name of the object</param>
        public Table(string name)
        {
            _name = name;
            // The table script gets this table as ThisTable in its execution context, so the code
            // it runs can reach the table.
            _script = new Script();
            _script.ExeContext.ThisTable = this;
            _annotations = new Annotations(this);
            _rows = new TableRowSet(this);
            // The column list events keep the frame in step with the column list
            // (ColumnsOnListChanged) and give every added column this table as parent
            // (ColumnsOnItemAdded).
            _columns.ListChanged += ColumnsOnListChanged;
            _columns.ItemAdded += ColumnsOnItemAdded;
            // A change to the script's code marks the owning model dirty; the handler reads
            // _parent.Model, so it expects a parent to be set by then.
            _script.CodeChanged += Script_CodeChanged;
        }

        /// <summary>
        /// Matches a whole string made of an optional leading dot followed by an optionally
        /// negative integer, for example "2", ".2" or "-1"; group 1 captures the signed number.
        /// MapRangeReference uses it to recognise sheet indexes in range references.
        /// </summary>
        private static readonly Regex cubeColumnPattern = new Regex(@"^\.?(-?\d+)$");

        /// <summary>
        /// Gets or sets the name of <see cref="Table"/>
        /// </summary>
        /// <remarks>
        /// The name of <see cref="Table"/> must be unique inside its scope
        /// </remarks>
        public string Name
        {
            get => _name;
            set
            {
                // The delegate is called before the field is assigned, so listeners can still read
                // the old Name. An exception thrown by a listener propagates before the assignment
                // and leaves the name unchanged.
                _nameChanged?.Invoke(this, value);
                _name = value;
            }
        }

        /// <summary>
        /// Gets the full hierachal name of the parent object
        /// </summary>
        /// <remarks>
        /// This is the concatenation of all parents up the name chain
        /// </remarks>
        public string FullParentName => _parent?.FullName() ?? string.Empty;

        /// <summary>
        /// Gets or sets the description of ths group
        /// </summary>
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        /// <summary>
        /// Gets or sets the color of the tabl (text)
        /// </summary>
        public Color Color
        {
            get => _color;
            set => _color = value;
        }

        /// <summary>
        /// Gets or sets the background color of the table (text)
        /// </summary>
        public Color BackColor
        {
            get => _backColor;
            set => _backColor = value;
        }

        /// <summary>
        /// Gets or sets the tag property
        /// </summary>
        public object Tag
        {
            get => _tag;
            set => _tag = value;
        }

        /// <summary>
        /// Gets or sets the annotations of this object
        /// </summary>
        public Annotations Annotations
        {
            get => _annotations;
            set => _annotations = value;
        }

        /// <summary>
        /// Gets the grid layouts pertaining to this Table
        /// </summary>
        public IDictionary<string, string> Layouts => _layouts;

        /// <summary>
        /// Gets or sets the name of the current layout
        /// </summary>
        public string CurrentLayoutName { get => _currentLayoutName; set => _currentLayoutName = value; }

        /// <summary>
        /// Gets or sets the current layout for presentation
        /// </summary>
        /// <remarks>
        /// The value is a serialization of a grid layout such as used in xlGrid and a combination of rangegrid and xlgrid
        /// </remarks>
        public string CurrentLayout
        {
            // A missing entry, including one for an empty CurrentLayoutName, reads as an empty
            // string; the setter adds or overwrites the entry under the current name.
            get =>
                _layouts.TryGetValue(CurrentLayoutName, out string layout)
                    ? layout
                    : string.Empty;
            set => _layouts[CurrentLayoutName] = value;
        }

        /// <summary>
        /// Gets or sets a value that indicates if the table is read-only
        /// </summary>
        public bool ReadOnly { get => _readOnly; set => _readOnly = value; }

        /// <summary>
        /// Returns a String that represents the current object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Builds the parent name, then the table name in brackets, then each column as name
            // and type inside braces. For a table T with columns Id and Amount the text ends with
            // "[T]{Id <type>, Amount <type>, }", keeping the trailing separator.
            StringBuilder tableString = new StringBuilder();
            tableString.Append(FullParentName);
            tableString.Append("[");
            tableString.Append(Name);
            tableString.Append("]");
            tableString.Append("{");
            foreach (var col in _columns)
            {
                tableString.Append(col.Name);
                tableString.Append(" ");
                tableString.Append(col.TypeName);
                tableString.Append(", ");
            }

            tableString.Append("}");
            return tableString.ToString();
        }

        /// <summary>
        /// Gets the list of <see cref="Column" />s belonging to this <see cref="Table"/>
        /// </summary>
        public ArrayStringDictionary<Column> Columns => _columns;

        /// <summary>
        /// Gets the list of <see cref="Column" />s belonging to this <see cref="Table"/>
        /// </summary>
        public Column[] ColumnList => _columns.Values.ToArray();

        /// <summary>
        /// The table reports no parent securable item.
        /// </summary>
        ISecurable ISecurable.ParentSecurityItem => null;

        /// <summary>
        /// Gets or sets the security fields for this table
        /// </summary>
        public SecurityDescriptor Security => _security;

        /// <summary>
        /// Gets the row count of the table
        /// </summary>
        public long RowCount => _columns.Count > 0 ? _columns[0].Count : 0;

        /// <summary>
        /// Clear the rows of the table
        /// </summary>
        public void ClearRows()
        {
            // Each column gets a new zero-length frame column of its own kind from
            // NewFrameColumn(0), its index is rebuilt over the empty column and its Source is
            // cleared. The frame is then rebuilt from these new columns in column order.
            List<DataFrameColumn> newFrameColumns = new List<DataFrameColumn>();
            foreach (var column in _columns)
            {
                var newFrameColumn = column.NewFrameColumn(0);
                newFrameColumns.Add(newFrameColumn);
                column.FrameColumn = newFrameColumn;
                column.ReIndex();
                column.Source = string.Empty;
            }

            _frame = new DataFrame(newFrameColumns);
            Source = string.Empty;
        }

        /// <summary>
        /// Clears rows which indices are in the provided list
        /// </summary>
        /// <param name="indices"></param>
        public void ClearRows(IEnumerable<int> indices)
        {
            // A set removes duplicate indices, and only indices inside 0..Length-1 are subtracted
            // from the length. For 5 rows and indices {1, 3, 3, 7} the set is {1, 3, 7}, two of
            // them fall in range, and each column is rebuilt with 3 rows copied from rows 0, 2 and
            // 4.
            HashSet<int> ix = new HashSet<int>(indices);
            List<DataFrameColumn> newFrameColumns = new List<DataFrameColumn>();
            foreach (var column in _columns)
            {
                var oldFrameColumn = column.FrameColumn;
                var newFrameColumn = column.NewFrameColumn((int) (oldFrameColumn.Length - ix.Count(r => r >= 0 && r < oldFrameColumn.Length)));
                // j advances only for kept rows, so the surviving values are packed to the front
                // in their original order.
                for (int i = 0, j = 0; i < oldFrameColumn.Length; i++)
                    if (!ix.Contains(i))
                        newFrameColumn[j++] = oldFrameColumn[i];
                newFrameColumns.Add(newFrameColumn);
                column.FrameColumn = newFrameColumn;
                // Indexes refer to row positions, which shift after removal, so each column is
                // reindexed against its new frame column.
                column.ReIndex();
            }

            _frame = new DataFrame(newFrameColumns);
            Source = string.Empty;
        }

        /// <summary>
        /// Clear the columns of the table
        /// </summary>
        public void ClearColumns()
        {
            // Clearing the list lets ColumnsOnListChanged drop the frame's columns when it
            // receives a Reset with no columns left.
            _columns.Clear();
            Source = string.Empty;
        }

        /// <summary>
        /// Gets an rowset for all rows in the table
        /// </summary>
        public RowSet Rows => new RowSet(this);

        /// <summary>
        /// Return a RowSet for all the rows in this table which <paramref name="filter"/> evaluates to true
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public RowSet Where(Spatial.Tabular.RowFilterDelegate filter)
        {
            return Rows.Where(filter);
        }

        /// <summary>
        /// Return a RowSet for all the rows in this table which match the <paramref name="rowFilterScript"/>
        /// </summary>
        /// <param name="rowFilterScript"></param>
        /// <returns></returns>
        public RowSet WhereScript(string rowFilterScript)
        {
            return Rows.WhereScript(rowFilterScript);
        }

        /// <summary>
        /// Swaps a column's frame column for another one, typically of a different data type, and
        /// rebuilds the frame around it. Values are copied by row position and converted to the new
        /// column's DataType, and an empty string becomes null for non-string targets. A value
        /// whose conversion or assignment throws is skipped and its slot keeps what the new column
        /// held: an old string column ["1", "", "x"] copied into an Int32 column gives 1, null and
        /// an untouched third slot.
        /// </summary>
        internal void ReplaceFrameColumn(Column column, DataFrameColumn frameColumn)
        {
            // Copy the existing values into the new frame column, converting them to its type
            if (column.FrameColumn != null)
            {
                for (int i = 0; i < column.FrameColumn.Length; i++)
                {
                    try
                    {
                        var value = column.FrameColumn[i];
                        if (value != null)
                        {
                            if (value is string text)
                            {
                                if (frameColumn.DataType == typeof(string))
                                {
                                    frameColumn[i] = text;
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(text))
                                    {
                                        frameColumn[i] = null;
                                    }
                                    else
                                    {
                                        frameColumn[i] = Convert.ChangeType(value, frameColumn.DataType);
                                    }
                                }
                            }
                            else
                            {
                                frameColumn[i] = Convert.ChangeType(value, frameColumn.DataType);
                            }
                        }
                        else
                        {
                            frameColumn[i] = null;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The frame is rebuilt instead of edited. Columns keep their positions, the one whose
            // name matches the new column is replaced by it, and a name not found is appended at
            // the end.
            List<DataFrameColumn> rebuildFrameColumnList = new List<DataFrameColumn>();
            bool containsColumn = false;
            foreach (var frameColumn0 in _frame.Columns)
            {
                if (frameColumn0.Name == frameColumn.Name)
                {
                    // If the column already exists then replace it with the new column (No other way to modify the column in a dataframe)
                    rebuildFrameColumnList.Add(frameColumn);
                    containsColumn = true;
                }
                else
                {
                    // Put all other columns back in the list
                    rebuildFrameColumnList.Add(frameColumn0);
                }
            }

            // Add the column if it was not there already
            if (!containsColumn)
            {
                rebuildFrameColumnList.Add(frameColumn);
            }

            // REPLACE THE FRAME COLUMN AND INDEX IN THE COLUMN
            column.FrameColumn = frameColumn;

            // Calculate the correct length of the frame
            var maxLength = rebuildFrameColumnList.Max(c => c.Length);

            // Pad all the columns so all columns are the same length
            rebuildFrameColumnList.ForEach(col =>
            {
                // The list always holds at least the new column, so the maximum exists. Shorter
                // columns are padded with nulls, so a 10-row column next to a 12-row replacement
                // gets 2 nulls and every column of the rebuilt frame has the same length.
                if (col.Length < maxLength)
                    Column.AppendNulls(col, (int) (maxLength - col.Length));
            });

            // Put all the columns back into the new frame
            _frame = new DataFrame(rebuildFrameColumnList);
        }

        /// <summary>
        /// Moves the column in the ordered list and then rebuilds the frame from the columns' frame
        /// columns in the new order, so frame position i again matches _columns[i] for the
        /// positional Add, Set and Accumulate overloads.
        /// </summary>
        public void MoveColumn(int oldIndex, int newIndex)
        {
            _columns.Move(oldIndex, newIndex);
            _frame = new DataFrame(_columns.Values.Select(c => c.FrameColumn));
        }

        /// <summary>
        /// Appends one provenance segment. The first one becomes the whole Source and later ones
        /// are joined with " | ", so "a.csv" followed by "b.csv" gives "a.csv | b.csv".
        /// </summary>
        private void AddSource(string source)
        {
            if (string.IsNullOrEmpty(Source))
            {
                Source = source;
                return;
            }

            Source = Source + " | " + source;
        }

        /// <summary>
        /// Appends every row of another row set as new rows of this table, matching values by
        /// column name. With column selectors only the selected columns are copied and marked with
        /// Source "asm. "; otherwise every column of the source table is copied and takes over that
        /// column's Source. Each name is looked up in this table's Columns, so the target columns
        /// are expected to exist.
        /// </summary>
        public void AddValues(RowSet rs)
        {
            // One dictionary is reused for all rows. Its values are overwritten for each row and
            // Add enumerates it at once, so no row receives another row's values.
            Dictionary<string, object> items = new Dictionary<string, object>(new StringIgnoreCaseComparer());

            if (rs.ColumnSelectors != null)
            {
                AddSource(rs.Table.Source);
                foreach (var columnName in rs.ColumnSelectors.Keys)
                {
                    Columns[columnName].Source = "asm. ";
                    items[columnName] = null;
                }

                // The keys are copied to an array first, so the per-row loop writes into the
                // dictionary while it enumerates a separate array.
                string[] itemNames = items.Keys.ToArray();

                foreach (Row row in rs)
                {
                    foreach (string itemName in itemNames)
                    {
                        items[itemName] = row.Item[itemName];
                    }

                    Add(items);
                }
            }
            else
            {
                AddSource(rs.Table.Source);
                foreach (var column in rs.Table.Columns)
                {
                    Columns[column.Name].Source = column.Source;
                }

                foreach (Row row in rs)
                {
                    // Values are copied for every column of the row's own table, by name.
                    foreach (var column in row.RowTable.Columns)
                    {
                        items[column.Name] = row.Item[column.Name];
                    }

                    Add(items);
                }
            }
        }

        /// <summary>
        /// Updates rows of this table from a row set, using key columns to find the targets. For
        /// each source row the non-key values and the key values are gathered, Lookup finds every
        /// row whose key columns equal those values, and each match receives the non-key values
        /// through Row.Set. When nothing matches and addIfNotFound is set, a new row holding both
        /// values and keys is added. Every key column must exist and be indexed in this table, or
        /// Lookup throws.
        /// </summary>
        public void UpdateValues(RowSet rs, string[] keyColumns, bool addIfNotFound)
        {
            Dictionary<string, object> items = new Dictionary<string, object>(new StringIgnoreCaseComparer());
            // Reused for every source row; Lookup consumes the values before the next row
            // overwrites them.
            object[] queryValues = new object [keyColumns.Length];

            // Key names are excluded from the values written into matched rows, so keys only
            // select rows and, when a row is added, are appended as separate pairs.
            var keys = new HashSet<string>(keyColumns, new StringIgnoreCaseComparer());

            if (rs.ColumnSelectors != null)
            {
                // With column selectors only the selected non-key columns are written; key values
                // are still read by name from the source row.
                var columnsToSet = rs.ColumnSelectors.Keys.Where(n => !keys.Contains(n)).ToArray();

                AddSource(rs.Table.Source);
                foreach (var columnName in columnsToSet)
                {
                    Columns[columnName].Source = "asm. ";
                }

                foreach (Row row in rs)
                {
                    foreach (string keyName in columnsToSet)
                    {
                        items[keyName] = row.Item[keyName];
                    }

                    for (int keyIndex = 0; keyIndex < keyColumns.Length; keyIndex++)
                    {
                        queryValues[keyIndex] = row.Item[keyColumns[keyIndex]];
                    }

                    // Example: keyColumns ["Id"] and a source row with Id 7 and Amount 3 give
                    // items {Amount: 3} and query values [7]. Every row whose Id is 7 gets Amount
                    // 3; if none is found and addIfNotFound is set, a row {Amount: 3, Id: 7} is
                    // added.
                    var l = Lookup(keyColumns, queryValues);
                    int count = 0;
                    foreach (Row l0 in l)
                    {
                        l0.Set(items);
                        count++;
                    }

                    // The keys were left out of items, so the union simply appends the key pairs
                    // to the value pairs before Add enumerates them.
                    if (count == 0 & addIfNotFound)
                    {
                        // Add if not found
                        Add(items.Union(keyColumns.Zip(queryValues, (k, v) => new KeyValuePair<string, object>(k, v))));
                    }
                }
            }
            else
            {
                AddSource(rs.Table.Source);
                foreach (var column in rs.Table.Columns)
                {
                    Columns[column.Name].Source = column.Source;
                }

                // Without selectors the key values are read by position, resolved once from the
                // source table's column order instead of by name for each row.
                int[] queryKeyIndexes = new int[keyColumns.Length];
                for (int keyIndex = 0; keyIndex < keyColumns.Length; keyIndex++)
                {
                    queryKeyIndexes[keyIndex] = rs.Table.Columns.IndexOf(keyColumns[keyIndex]);
                }

                // Every source column that is not a key is written to the matched rows.
                string[] itemNames = rs.Table.Columns.Keys.Where(n => !keys.Contains(n)).ToArray();

                foreach (Row row in rs)
                {
                    foreach (string itemName in itemNames)
                    {
                        items[itemName] = row.Item[itemName];
                    }

                    for (int keyIndex = 0; keyIndex < keyColumns.Length; keyIndex++)
                    {
                        queryValues[keyIndex] = row.Item[queryKeyIndexes[keyIndex]];

                    }

                    var l = Lookup(keyColumns, queryValues);
                    int count = 0;
                    foreach (Row l0 in l)
                    {
                        l0.Set(items);
                        count++;
                    }

                    if (count == 0 & addIfNotFound)
                    {
                        // Add if not found
                        Add(items.Union(keyColumns.Zip(queryValues, (k, v) => new KeyValuePair<string, object>(k, v))));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the UniqueId of this <see cref="Table"/>
        /// </summary>
        public UniqueId UniqueId => _uniqueId;

        /// <summary>
        /// Gets or sets the name of the user that created this item
        /// </summary>
        public string CreatedBy { get => _createdBy; set => _createdBy = value; }

        /// <summary>
        /// Gets or sets the DateTime at which this item was created
        /// </summary>
        public DateTime CreatedDate { get => _createdDate; set => _createdDate = value; }

        /// <summary>
        /// Gets or sets the name of the user that last modified this item
        /// </summary>
        public string ModifiedBy { get => _modifiedBy; set => _modifiedBy = value; }

        /// <summary>
        /// Gets or sets the DateTime at which this item was last modified
        /// </summary>
        public DateTime ModifiedDate { get => _modifiedDate; set => _modifiedDate = value; }

        /// <summary>
        /// Sets the Modified info (by&amp;date)
        /// </summary>
        public void UpdateModification()
        {
            ModifiedBy = Environment.UserName;
            ModifiedDate = DateTime.Now;
        }

        /// <summary>
        /// Adds a row
        /// </summary>
        /// <param name="items"></param>
        public void Add(IEnumerable<object> items)
        {
            // The row count before appending is the new row's position, used for the single-row
            // Calculate at the end.
            long index = RowCount;

            // Values are matched to frame columns by position; the second argument is
            // DataFrame.Append's inferColumnTypes flag.
            _frame.Append(items, true);

            // While loading, the new row is neither indexed nor calculated; EndLoadData reindexes
            // all columns instead.
            if (_loading)
                return;

            int i = 0;
            foreach (var item in items)
            {
                Column column = _columns[i];
                // Each value is indexed under the last row of its column, which is the row just
                // appended. The sequence is enumerated a second time here, so it must yield the
                // same values both times.
                column.AddToIndex(item, (int) (column.Count - 1));
                i += 1;
            }

            // Only the new row is recalculated.
            Calculate((int) index, 1);
        }

        /// <summary>
        /// Add a row
        /// </summary>
        /// <param name="items"></param>
        public void Add(IEnumerable<KeyValuePair<string, object>> items)
        {
            // Named counterpart of the positional Add: values go to the frame columns named by
            // their keys, and each non-empty key is then indexed in the column of that name.
            long index = RowCount;

            try
            {
                // Entries with a null or empty key are left out of the frame append. The index loop below
                // also skips empty keys.
                _frame.Append(items.Where(kv => !string.IsNullOrEmpty(kv.Key)), true);
            }
            catch (Exception e)
            {
                // The wrapped message names the table and lists every key of the attempted row on
                // its own line, so a name that does not match the frame can be spotted.
                throw new Exception("Row could not be added to table " + _name + ":\r\n" + e.Message + "\r\n" +
                                    items.Select(kv => kv.Key).Aggregate((a, b) => a + "\r\n" + b));
            }

            if (_loading)
                return;

            int i = 0;
            foreach (var item in items)
            {
                // Entries with an empty or null key are also skipped for indexing, matching what
                // the frame append left out.
                if (item.Key != string.Empty && item.Key != null)
                {
                    var column = _columns[item.Key];
                    column.AddToIndex(item.Value, (int) (column.Count - 1));
                }

                i += 1;
            }

            // As in the positional Add, only the newly appended row is recalculated.
            Calculate((int) index, 1);
        }

        /// <summary>
        /// Adds a number of null rows
        /// </summary>
        /// <param name="rowCount"></param>
        public void AddNulls(int rowCount)
        {
            // Pads every column with rowCount nulls without indexing or calculating the new rows.
            foreach (var column in _columns)
            {
                column.AppendNulls(rowCount);
            }
        }

        /// <summary>
        /// Overwrites row rowIndex by position: the i-th value goes to column i after
        /// ConvertForColumn, and the column index moves the row from its old value to the new one.
        /// Unlike in the named overload, this index update also runs while loading.
        /// </summary>
        public void Set(int rowIndex, IEnumerable<object> items)
        {
            int i = 0;
            foreach (var item0 in items)
            {
                // The previous value is read before overwriting because UpdateRowIndex needs it to
                // remove the row from the old value's entry.
                object oldValue = _frame[rowIndex, i];
                Column column = _columns[i];
                var item = item0;

                // COMVERT USING THE COLUMN....(CONVERT TO "ITEM" NOT TO THE DATAFRAMECOLUMN, WHICH THROWS UP)
                item = ConvertForColumn(column, item);
                _frame[rowIndex, i] = item;
                column.UpdateRowIndex(oldValue, item, rowIndex);
                i += 1;
            }

            // Only the changed row is recalculated, and only outside a load.
            if (!_loading)
                Calculate(rowIndex, 1);
        }

        /// <summary>
        /// Named form of Set. Entries with an empty or null key are ignored, and the rest are
        /// converted for their column and written to the frame column of that name. Index updates
        /// are skipped while loading because EndLoadData rebuilds all indexes.
        /// </summary>
        public void Set(int rowIndex, IEnumerable<KeyValuePair<string, object>> items)
        {
            foreach (var item0 in items)
            {
                if (item0.Key != string.Empty && item0.Key != null)
                {
                    var oldValue = _frame[item0.Key][rowIndex];
                    var column = _columns[item0.Key];
                    var item = item0.Value;
                    item = ConvertForColumn(column, item);

                    _frame[item0.Key][rowIndex] = item;
                    if (!_loading)
                        column.UpdateRowIndex(oldValue, item, rowIndex);
                }
            }

            if (!_loading)
                Calculate(rowIndex, 1);
        }

        /// <summary>
        /// Adds values onto row rowIndex by position instead of replacing them. Only Single,
        /// Double, Decimal, Int32 and Int16 columns change; other column types and null values are
        /// left as they are. A null cell counts as zero, so an Int32 cell holding 5 plus the value
        /// "3" becomes 8, and an empty cell plus 3 becomes 3. No index update or calculation
        /// follows.
        /// </summary>
        public void Accumulate(int rowIndex, IEnumerable<object> items)
        {
            int i = 0;
            foreach (var item in items)
            {
                var currentValue = _frame[rowIndex, i];
                Column column = _columns[i];
                try
                {
                    if (item != null)
                    {
                        var originalValue = _frame[rowIndex, i];
                        // Both operands are converted to the column type before adding; for Int16
                        // the sum is formed as int and then cast back to Int16.
                        if (column.Type == typeof(Single))
                            _frame[rowIndex, i] =
                                (Single) Convert.ToSingle(item) + Convert.ToSingle(originalValue ?? 0);
                        else if (column.Type == typeof(Double))
                            _frame[rowIndex, i] =
                                (Double) Convert.ToDouble(item) + Convert.ToDouble(originalValue ?? 0);
                        else if (column.Type == typeof(Decimal))
                            _frame[rowIndex, i] =
                                (Decimal) Convert.ToDecimal(item) + Convert.ToDecimal(originalValue ?? 0);
                        else if (column.Type == typeof(Int32))
                            _frame[rowIndex, i] =
                                (Int32) Convert.ToInt32(item) + Convert.ToInt32(originalValue ?? 0);
                        else if (column.Type == typeof(Int16))
                            _frame[rowIndex, i] =
                                (Int16) (Convert.ToInt16(item) + Convert.ToInt16(originalValue ?? 0));
                    }
                }
                catch (Exception e)
                {
                    // Any conversion failure is rethrown with the offending value and the column
                    // name.
                    throw new Exception(
                        string.Format(
                            "The value '{0}' could not be added into to column {1} due too:\r\n{2}",
                            item, column.Name, e.Message));
                }

                i += 1;
            }
        }

        /// <summary>
        /// Named form of Accumulate with the same per-type rules; entries with an empty or null key
        /// are skipped.
        /// </summary>
        public void Accumulate(int rowIndex, IEnumerable<KeyValuePair<string, object>> items)
        {
            foreach (var item0 in items)
            {
                if (item0.Key != string.Empty && item0.Key != null)
                {
                    object oldValue = _frame[item0.Key][rowIndex];
                    Column column = _columns[item0.Key];
                    var item = item0.Value;
                    try
                    {
                        if (item != null)
                        {
                            var originalValue = _frame[item0.Key][rowIndex];
                            if (column.Type == typeof(Single))
                                _frame[item0.Key][rowIndex] =
                                    (Single) Convert.ToSingle(item) + Convert.ToSingle(originalValue ?? 0);
                            else if (column.Type == typeof(Double))
                                _frame[item0.Key][rowIndex] =
                                    (Double) Convert.ToDouble(item) + Convert.ToDouble(originalValue ?? 0);
                            else if (column.Type == typeof(Decimal))
                                _frame[item0.Key][rowIndex] =
                                    (Decimal) Convert.ToDecimal(item) + Convert.ToDecimal(originalValue ?? 0);
                            else if (column.Type == typeof(Int32))
                                _frame[item0.Key][rowIndex] =
                                    (Int32) Convert.ToInt32(item) + Convert.ToInt32(originalValue ?? 0);
                            else if (column.Type == typeof(Int16))
                                _frame[item0.Key][rowIndex] =
                                    (Int16) (Convert.ToInt16(item) + Convert.ToInt16(originalValue ?? 0));
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception(
                            string.Format(
                                "The value '{0}' could not be added into to column {1} due too:\r\n{2}",
                                item, column.Name, e.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Coerces a value to the column's numeric or DateTime type before it is written into a
        /// typed frame column; other column types, such as strings, and null values pass through
        /// unchanged. For a Double column the Int32 value 3 becomes the Double 3.0. A failed
        /// conversion is rethrown naming the value and the column.
        /// </summary>
        public static object ConvertForColumn(Column col, object val)
        {
            try
            {
                if (val != null)
                {
                    if (col.Type == typeof(Single))
                        val = Convert.ToSingle(val);
                    else if (col.Type == typeof(Double))
                        val = Convert.ToDouble(val);
                    else if (col.Type == typeof(Decimal))
                        val = Convert.ToDecimal(val);
                    else if (col.Type == typeof(Int32))
                        val = Convert.ToInt32(val);
                    else if (col.Type == typeof(Int16))
                        val = Convert.ToInt16(val);
                    else if (col.Type == typeof(DateTime))
                        val = Convert.ToDateTime(val);
                }
            }
            catch (Exception e)
            {
                throw new Exception(
                    $"The value '{val}' could not be inserted into to column {col.Name} due too:\r\n{e.Message}");
            }

            return val;
        }

        /// <summary>
        /// Adds a column
        /// </summary>
        /// <param name="name">The name of the column to add</param>
        /// <param name="type">The data type for the column</param>
        public Column AddColumn(string name, Type type)
        {
            // The column list events then set this table as parent and, through
            // ColumnsOnListChanged, insert the column's frame column into the frame padded to
            // RowCount when the column has one that the frame lacks.
            Column column = new Column(name, type, this);
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// Adds a column
        /// </summary>
        /// <param name="name">The name of the column to add</param>
        /// <param name="typeName">The name of the data type for the column</param>
        public Column AddColumn(string name, string typeName)
        {
            // The type name is resolved through Column.TypeNameMap; an unknown name throws with
            // the list of accepted names.
            if (Column.TypeNameMap.TryGetValue(typeName, out var type))
            {
                return AddColumn(name, type);
            }

            throw new ArgumentException("Invalid type name " + typeName + ", supported types: " + string.Join(",", Column.TypeNameMap.Keys));
        }

        /// <summary>
        /// Return a string array of column names between two names, inclusive (e.g. Date to Rate)
        /// </summary>
        /// <param name="name1"></param>
        /// <param name="name2"></param>
        /// <returns></returns>
        public string[] ColumnNamesBetween(string name1, string name2)
        {
            // Works on column positions, with both ends included. For columns [Date, Open, Rate,
            // Vol], Date to Rate gives [Date, Open, Rate]; when the second name comes before the
            // first, the loop never runs and the result is empty.
            int ix1 = _columns.IndexOf(name1);
            if (ix1 < 0)
            {
                throw new Exception("Column " + name1 + " does not exist in " + _name);
            }

            int ix2 = _columns.IndexOf(name2);
            if (ix2 < 0)
            {
                throw new Exception("Column " + name2 + " does not exist in " + _name);
            }

            List<string> l = new List<string>();
            for (int i = ix1; i <= ix2; i++)
            {
                l.Add(_columns[i].Name);
            }

            return l.ToArray();
        }

        /// <summary>
        /// Returns the rows whose value in one indexed column equals value. The column is
        /// calculated first so that a computed column's index reflects current values, and an
        /// unknown or unindexed column throws. The selector also carries a description such as "Id
        /// = 7", or "Id = Null" for a null value.
        /// </summary>
        public RowSet Lookup(string columnName, object value)
        {
            if (!_columns.ContainsKey(columnName))
            {
                throw new Exception("Column " + columnName + " does not exist in " + _name);
            }

            var col = _columns[columnName];
            col.Calculate();

            var colIndex = col.ColumnIndex;

            if (colIndex == null)
            {
                throw new Exception("Column " + columnName + " is not indexed in " + _name);
            }

            return new RowSet(this)
            {
                NamedSelector = (colIndex.Lookup(value), columnName + string.Format(" = {0}", value ?? "Null"))
            };
        }

        /// <summary>
        /// Multi-column form. The arrays pair names with values by position and must have equal
        /// length, and each pair adds one selector with the matching row indices to the same
        /// RowSet. Each column is calculated first, and an unknown or unindexed column throws.
        /// Empty arrays produce a RowSet with no selectors.
        /// </summary>
        public RowSet Lookup(string[] columnNames, object[] values)
        {
            if (columnNames.Length != values.Length)
            {
                throw new ArgumentException("Array args do not match in length");
            }

            var rowSet = new RowSet(this);

            for (int i = 0; i < columnNames.Length; i++)
            {
                var columnName = columnNames[i];
                if (!_columns.ContainsKey(columnName))
                {
                    throw new Exception("Column " + columnName + " does not exist in " + _name);
                }

                var col = _columns[columnName];
                col.Calculate();
                var colIndex = col.ColumnIndex;

                if (colIndex == null)
                {
                    throw new Exception("Column " + columnName + " is not indexed in " + _name);
                }

                rowSet.Selectors.Add(new Spatial.Tabular.SelectorItem
                {
                    Indices = colIndex.Lookup(values[i])
                });
            }

            return rowSet;
        }

        /// <summary>
        /// Marks the table such that it gets compiled entirely the next time a calculation/evaluation is performed
        /// </summary>
        public bool MarkNeedsCompile()
        {
            // The assignment expression yields the assigned value, so this always returns false
            // after clearing the flag; the next Calculate(start, count) then runs Compile.
            return _isAutoGen = false;
        }

        /// <summary>
        /// Compiles every column that has a script. The flag ends true only if at least one script
        /// compiled; the first failure is rethrown with the column name and leaves the later
        /// columns uncompiled.
        /// </summary>
        public void Compile()
        {
            _isAutoGen = false;
            foreach (var col in _columns)
            {
                if (col.HasScript)
                {
                    try
                    {
                        col.Script.Compile(null);
                        _isAutoGen = true;
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Column " + col.Name + " had an error: " + e.Message, e);
                    }
                }
            }
        }

        /// <summary>
        /// The flag is a single boolean, not a counter, so nested Begin/End pairs end loading at
        /// the first EndLoadData.
        /// </summary>
        public void BeginLoadData()
        {
            _loading = true;
        }

        public void EndLoadData()
        {
            // Loading ends before ReIndex, and every column's index is rebuilt to cover the rows
            // added or changed without index updates.
            _loading = false;
            ReIndex();
        }

        public bool Loading => _loading;

        /// <summary>
        /// Recalculates a row range across all columns. Nothing happens during a load; otherwise
        /// column scripts are compiled first when _isAutoGen is false, and then each column
        /// calculates the range in column order. Add and Set call this for a single row.
        /// </summary>
        public void Calculate(int start = 0, int count = 0)
        {
            if (_loading)
                return;

            if (!_isAutoGen)
                Compile();

            foreach (var column in _columns)
            {
                column.Calculate(start, count);
            }
        }

        /// <summary>
        /// Returns the live frame itself, so changes made through it do not pass through the column
        /// indexes.
        /// </summary>
        internal DataFrame Frame()
        {
            return _frame;
        }

        /// <summary>
        /// Return the full name of this object
        /// </summary>
        /// <returns></returns>
        public string FullName()
        {
            // A table without a parent gives "[T]"; with a parent whose FullName is "X" it gives
            // "X[T]".
            if (_parent == null)
                return "[" + _name + "]";

            return _parent.FullName() + "[" + _name + "]";
        }

        /// <summary>
        /// Return the full cube name of this object
        /// </summary>
        public string FullCubeName()
        {
            // Same parts in cube form: "[T]" without a parent, otherwise "[X].[T]" for a parent
            // whose FullName is "X".
            if (_parent == null)
                return "[" + _name + "]";

            return "[" + _parent.FullName() + "].[" + _name + "]";
        }


        /// <summary>
        /// Splits a full name into its object name and table name, returns false if the name is malformed
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="objectName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool SplitName(string fullName, ref string objectName, ref string tableName)
        {
            // Splits a reference into object name and table name. Without brackets, a name with no
            // dot is a table ("Sales" gives object "" and table "Sales") and a name with a dot is
            // an object ("M.Obj" gives object "M.Obj"). With brackets, the first ']' must be the
            // last character: "Obj.[Sales]" gives object "Obj." and table "Sales", and the
            // trailing dot is removed afterwards. Anything else, such as "[A][B]", returns false
            // and leaves both outputs unchanged.
            var nameStart = fullName.IndexOf('[');
            if (nameStart == -1)
            {
                nameStart = fullName.IndexOf('.');
                if (nameStart == -1)
                {
                    tableName = fullName;
                    objectName = String.Empty;
                }
                else
                {
                    objectName = fullName;
                    tableName = String.Empty;
                }
            }
            else if (fullName.IndexOf(']') == fullName.Length - 1)
            {
                objectName = fullName.Substring(0, nameStart);
                tableName = fullName.Substring(nameStart + 1, fullName.Length - nameStart - 2);
            }
            else
            {
                return false;
            }

            if (objectName.Length > 0 && objectName[objectName.Length - 1] == '.')
            {
                objectName = objectName.Substring(0, objectName.Length - 1);
            }

            return true;
        }

        /// <summary>
        /// Return the table which matches the <paramref name="name"/>
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Table ResolveName(string name)
        {
            // "." refers to this table itself; any other name is first expanded relative to the
            // parent.
            if (name == ".")
                return this;

            string objectName = string.Empty;
            string tableName = string.Empty;

            // The result of SplitName is not checked. For a malformed name both parts keep the
            // empty strings set above, so the lookup goes to the parent with an empty table name.
            SplitName(ExpandName(name), ref objectName, ref tableName);

            QubeXLObject obj;
            if (objectName == string.Empty)
            {
                // An empty object part means the table lives in the same object as this one.
                obj = Parent;
            }
            else
            {
                // Any failure to find the object by name is treated as not found, and the method
                // returns null.
                try
                {
                    obj = Parent.Model.Objects.Item(objectName);
                }
                catch (Exception)
                {
                    obj = null;
                }
            }

            if (obj == null)
                return null;

            return obj.Tables[tableName];
        }

        /// <summary>
        /// Return true if the name is a relative reference (one or more "." as the first characters in the name)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsRelativeReference(string name)
        {
            // True when the name starts with '.' or '['; ExpandName resolves such names against
            // this table's parent chain.
            return name.Length > 0 && (name[0] == '.' || name[0] == '[');
        }

        /// <summary>
        /// Expands the given <paramref name="name"/> with respect to this table if relative, returns the same name otherwise
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string ExpandName(string name)
        {
            // Expands a relative reference against the parent chain. Each leading dot beyond the
            // first climbs one level, stopping at the root, and one dot fewer than counted is
            // stripped so that a single dot stays as separator. With parent P whose parent is G,
            // "[T]" gives P.FullName() + "[T]", ".[T]" gives P.FullName() + ".[T]" and "..[T]"
            // gives G.FullName() + ".[T]". A relative name needs a parent, since the parent's
            // FullName is called.
            if (IsRelativeReference(name))
            {
                int i = 0;
                for (; i < name.Length && name[i] == '.'; i++)
                {
                }

                var skipCount = i;
                QubeXLObject obj = Parent;
                for (; i > 1 && obj.Parent != null; obj = obj.Parent, i--)
                {
                }

                if (skipCount > 0)
                    skipCount -= 1;
                return obj.FullName() + name.Substring(skipCount);
            }

            return name;
        }

        /// <summary>
        /// Gets or sets the parent column of this Group
        /// </summary>
        public QubeXLObject Parent
        {
            // Setting a parent also registers this table in the parent's Tables, unless the name
            // is empty or a table of that name is already listed.
            get => _parent;
            set
            {
                _parent = value;
                if (Name != string.Empty)
                {
                    if (!_parent.Tables.Contains(Name))
                        _parent.Tables.Add(this);
                }
            }
        }

        /// <summary>
        /// Occurs when name changed is about to change
        /// </summary>
        public event NameChangedDelegate NameChanged
        {
            // The explicit accessors store handlers in _nameChanged, which the Name setter invokes
            // directly.
            add => _nameChanged = (NameChangedDelegate) System.Delegate.Combine(_nameChanged, value);
            remove => _nameChanged = (NameChangedDelegate) System.Delegate.Remove(_nameChanged, value);
        }

        /// <summary>
        /// Writes this object to a binary stream
        /// </summary>
        /// <param name="w"></param>
        public void Write(BinaryWriter w)
        {
            // Synchronous wrapper that blocks on WriteAsync; a failure inside it surfaces wrapped
            // in an AggregateException from Task.Wait.
            try
            {
                Parent?.Model.DiagnosticTrace(this, "Started");
                WriteAsync(w).Wait();
            }
            finally
            {
                Parent?.Model.DiagnosticTrace(this);
            }
        }

        /// <summary>
        /// Writes the table as a fixed sequence of fields whose order ReadAsync must mirror
        /// exactly: security, colors, description, source, read-only flag, identity and audit
        /// fields, annotations, index, name, columns, the data frame block, formulae, script, table
        /// rows, active-learn models, layouts and documentation. Dates are stored as tick counts
        /// and colors as ARGB integers.
        /// </summary>
        public async Task WriteAsync(BinaryWriter w)
        {
            try
            {
                Parent?.Model.DiagnosticTrace(this, "Ended");
                Parent?.Model.ModelUpdating(this, _name);

                _security.Write(w);
                w.Write(_color.ToArgb());
                w.Write(_backColor.ToArgb());
                w.Write(_description);
                w.Write(source);
                w.Write(_readOnly);

                w.Write(_uniqueId.ToString());
                w.Write(_createdBy);
                w.Write(_createdDate.Ticks);
                w.Write(_modifiedBy);
                w.Write(_modifiedDate.Ticks);

                // Annotations are created if missing so the stream always holds an annotations
                // block for ReadAsync to read.
                if (_annotations == null)
                    _annotations = new Annotations(this);
                _annotations.Write(w);

                w.Write(_index);
                w.Write(_name);

                // Columns
                w.Write(_columns.Count);
                foreach (Column column in _columns)
                    column.Write(w);

                // Row data is written only when there are rows and the model allows data
                // serialization; a table without a parent writes its data whenever it has rows.
                // Otherwise a zero length is written, which ReadAsync takes to mean no frame.
                if ((Parent?.Model.SerializeData ?? true) && RowCount > 0)
                {
                    // WRITE THE DATAFRAME
                    // Geometry columns are written in their string form
                    List<DataFrameColumn> columns = new List<DataFrameColumn>();
                    // Geometry columns are not written as they are. The other columns are taken
                    // first and each geometry column is then appended as a StringDataFrameColumn,
                    // so in the stored frame they follow all other columns.
                    columns.AddRange(_frame.Columns.Where(col =>
                        !(col is GeometryDataFrameColumn)));
                    foreach (var c in _frame.Columns)
                    {
                        if (c is GeometryDataFrameColumn g)
                            columns.Add((StringDataFrameColumn) g);
                    }

                    var frame = new DataFrame(columns);
                    // The frame is written to a temporary file first because its byte length has
                    // to precede the bytes in the stream; the file is deleted afterwards, and a
                    // failed delete is ignored.
                    var tmpFile = Path.GetTempFileName();
                    try
                    {
                        using (FileStream fs = File.Open(tmpFile, FileMode.Create))
                        {
                            await frame.WriteAsync(fs);
                            fs.Position = 0;

                            // The length prefix is written as Int64, and the writer is flushed so
                            // the prefix reaches the base stream before the file is copied
                            // straight into that stream.
                            w.Write(fs.Length);
                            w.Flush();
                            await fs.CopyToAsync(w.BaseStream);
                        }
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(tmpFile);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    w.Write(0L);
                }

                // Formulae
                w.Write(_formulae.Count);
                foreach (var formula in _formulae)
                {
                    formula.Write(w);
                }

                // Script
                _script.Write(w);

                // Table rows
                w.Write(_rows.Count);
                // Each table row stores its calculation group, index, source and script, the
                // layout that ReadAsync expects from ReadVersion 24 on.
                foreach (var tableRow in _rows)
                {
                    w.Write(tableRow.CalculationGroup);
                    w.Write(tableRow.Index);
                    w.Write(tableRow.Source);
                    tableRow.Script.Write(w);
                }

                // Active learn models
                w.Write(_alModels.Count);
                foreach (var item in _alModels)
                    item.Write(w);

                //Layouts
                w.Write(_currentLayoutName);
                w.Write(_layouts.Count);
                foreach (var kvp in _layouts)
                {
                    w.Write(kvp.Key);
                    w.Write(kvp.Value);
                }

                w.Write(_documentationRtf);
            }
            finally
            {
                Parent?.Model.DiagnosticTrace(this);
            }
        }

        /// <summary>
        /// Reads this object from a binary stream
        /// </summary>
        /// <param name="r"></param>
        public void Read(BinaryReader r)
        {
            // Synchronous wrapper around ReadAsync that blocks until it completes.
            try
            {
                Parent?.Model.DiagnosticTrace(this, "Started");
                ReadAsync(r).Wait();
            }
            finally
            {
                Parent?.Model.DiagnosticTrace(this);
            }
        }

        /// <summary>
        /// Reads fields in WriteAsync's order. A field added to the format over time is read only
        /// when the table has no parent or the parent model's ReadVersion is high enough: colors
        /// and description from 20, source from 24, read-only flag from 10, index from 8, the frame
        /// from 19, table rows from 23 with their index and source from 24, a single table row
        /// script for 21 and 22, active-learn models from 17, layouts from 3 and documentation from
        /// 4.
        /// </summary>
        public async Task ReadAsync(BinaryReader r)
        {
            _security.Read(r);
            if (_parent == null || (_parent?.Model?.ReadVersion ?? 1000) >= 20)
            {
                _color = Color.FromArgb(r.ReadInt32());
                _backColor = Color.FromArgb(r.ReadInt32());
                _description = r.ReadString();
            }

            if (_parent == null || _parent.Model.ReadVersion >= 24)
            {
                source = r.ReadString();
            }

            if (_parent == null || _parent?.Model?.ReadVersion >= 10)
            {
                _readOnly = r.ReadBoolean();
            }

            // Identity and audit fields are present in every stream version and are read
            // unconditionally.
            _uniqueId = new UniqueId(r.ReadString());
            _createdBy = r.ReadString();
            _createdDate = new DateTime(r.ReadInt64());
            _modifiedBy = r.ReadString();
            _modifiedDate = new DateTime(r.ReadInt64());
            _annotations.Read(r);

            if (_parent == null || _parent?.Model?.ReadVersion >= 8)
                _index = r.ReadInt32();
            // The Name setter is used, so NameChanged handlers see the name read from the stream.
            this.Name = r.ReadString();
            Parent?.Model.ModelUpdating(this, _name);

            // COLUMNS
            int colCount = r.ReadInt32();
            // Each column is given this table as parent before it reads itself, and is then added
            // to _columns, which raises the column list events.
            for (int idx = 0; idx < colCount; idx += 1)
            {
                var column = new Column();
                column.SetParent(this);
                column.Read(r);
                _columns.Add(column);
            }

            // READ THE DATAFRAME
            if (_parent == null || _parent?.Model?.ReadVersion >= 19)
            {
                // Read the binary stream for the contents of the dataframe
                long zipLength = r.ReadInt64();
                // A zero length means WriteAsync stored no frame, and the existing frame is kept.
                if (zipLength > 0)
                {
                    var tmpFile = Path.GetTempFileName();
                    try
                    {
                        using (var fs = File.Open(tmpFile, FileMode.Create))
                        {
                            // Exactly zipLength bytes are copied out, which leaves the reader
                            // positioned at the formulae that follow.
                            CopyStream(r.BaseStream, zipLength, fs);

                            fs.Position = 0;
                            _frame = await fs.ReadParquetAsDataFrameAsync();

                            // Geometry columns are written as plain strings; convert the ones
                            // we know are geometry back into GeometryDataFrameColumns.
                            var col = new List<DataFrameColumn>();
                            var newCol = new List<DataFrameColumn>();
                            // Columns declared as Geometry come back as string columns. They are
                            // collected first, then removed and re-added as
                            // GeometryDataFrameColumns, so the frame's column collection is not
                            // changed while it is being enumerated.
                            foreach (var fCol in _frame.Columns)
                            {
                                if (_columns.TryGetValue(fCol.Name, out var col0) &&
                                    col0.Type == typeof(Spatial.SqlServer.Geometry))
                                {
                                    col.Add(fCol);
                                    newCol.Add((GeometryDataFrameColumn) (fCol as StringDataFrameColumn));
                                }
                            }

                            foreach (var column in col)
                            {
                                _frame.Columns.Remove(column);
                            }

                            foreach (var column in newCol)
                            {
                                _frame.Columns.Add(column);
                            }

                            // Each Column is bound to the loaded frame column of its name, so the
                            // column order in the frame, where geometry columns now sit last, does
                            // not affect the binding.
                            foreach (var column in _frame.Columns)
                            {
                                if (_columns.TryGetValue(column.Name, out var col0))
                                    col0.FrameColumn = column;
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(tmpFile);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Formulae
            int formulaeCount = r.ReadInt32();
            // Existing formulae are cleared so that reading replaces them instead of appending;
            // table rows and active-learn models below are cleared the same way.
            _formulae.Clear();
            for (int idx = 0; idx < formulaeCount; idx += 1)
            {
                var item = new Formula(this);
                item.Read(r);
                _formulae.Add(item);
            }

            // Script
            _script.Read(r);

            // Table rows
            if (_parent == null || _parent?.Model?.ReadVersion >= 23)
            {
                int rowsCount = r.ReadInt32();
                _rows.Clear();
                for (int idx = 0; idx < rowsCount; idx += 1)
                {
                    var item = new TableRow(this);
                    item.CalculationGroup = r.ReadString();
                    if (_parent == null || _parent?.Model?.ReadVersion >= 24)
                    {
                        item.Index = r.ReadInt32();
                        item.Source = r.ReadString();
                    }

                    item.Script.Read(r);
                    _rows.Add(item);
                }
            }
            else if (_parent == null || _parent?.Model?.ReadVersion >= 21)
            {
                // Streams of ReadVersion 21 and 22 hold a single table row script without group,
                // index or source.
                _rows.Clear();
                var item = new TableRow(this);
                item.Script.Read(r);
                _rows.Add(item);
            }

            // Active learn Models
            if (_parent == null || _parent?.Model?.ReadVersion >= 17)
            {
                int modelCount = r.ReadInt32();
                _alModels.Clear();
                for (int idx = 0; idx < modelCount; idx += 1)
                {
                    var item = new ALModel(this);
                    item.Read(r);
                    _alModels.Add(item);
                }
            }

            if (_parent == null || _parent?.Model.ReadVersion >= 3)
            {
                // Layouts
                this.CurrentLayoutName = r.ReadString();
                // Layouts are not cleared first: stored entries overwrite those with the same key,
                // and the others remain.
                int layoutCount = r.ReadInt32();
                for (var i = 0; i < layoutCount; i++)
                {
                    var key = r.ReadString();
                    var val = r.ReadString();
                    _layouts[key] = val;
                }
            }

            if (_parent == null || _parent?.Model?.ReadVersion >= 4)
            {
                // Documentation
                _documentationRtf = r.ReadString();
            }
        }

        /// <summary>
        /// Convert this table to an xml node
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public System.Xml.XmlNode ToXmlNode(System.Xml.XmlNode parent)
        {
            // Only the name is written, into an element called "group" appended to the parent
            // node; FromXmlNode reads back just that attribute through the Name setter.
            System.Xml.XmlElement node = parent.OwnerDocument.CreateElement("group");
            node.SetAttribute("name", Name);
            parent.AppendChild(node);
            return node;
        }

        public void FromXmlNode(System.Xml.XmlNode node)
        {
            Name = node.Attributes.GetNamedItem("name").InnerText;
        }

        /// <summary>
        /// Maps a range reference whose sheet part is a sheet index onto the name of that worksheet
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="wb"></param>
        /// <returns></returns>
        public static string MapRangeReference(string reference, Workbook wb)
        {
            // Replaces a numeric sheet part of "sheet!range" with the worksheet's name.
            // Non-negative numbers count from the first sheet and negative ones from the end: with
            // 4 sheets, "2!A1:C10" uses the third sheet and "-1!A1" the fourth, since 4 + -1 = 3,
            // and ".0!B2" also matches. An out-of-range index, a non-numeric sheet part such as
            // "Data!A1", a number too large for int, or anything other than exactly one '!'
            // returns the reference unchanged.
            string[] parts = reference.Split('!');
            if (parts.Length != 2)
            {
                return reference;
            }

            Match m = cubeColumnPattern.Match(parts[0]);
            if (!m.Success || m.Groups.Count <= 0)
            {
                return reference;
            }

            if (int.TryParse(m.Groups[1].Value, out var index))
            {
                if (index >= 0)
                {
                    if (index < wb.Worksheets.Count)
                    {
                        return wb.Worksheets[index].Name + "!" + parts[1];
                    }
                }
                else
                {
                    index = wb.Worksheets.Count + index;
                    if (index >= 0)
                    {
                        return wb.Worksheets[index].Name + "!" + parts[1];
                    }
                }
            }
            else
            {
                return reference;
            }

            return reference;
        }


        /// <summary>
        /// Loads the table from the specified excel file
        /// </summary>
        /// <param name="fileName">The excel file to load</param>
        /// <remarks>
        /// If a column in the mapping already exists then the values in the range are appended to the values
        /// in the column. This alows several rows to be aggregated into a single value
        /// </remarks>
        public void LoadExcelRange(string fileName, string rangeSpec, string[] columnNames, string[] columnTypes,
            string[] rangeKeySpecs, string[] keyColumnNames, Spatial.Tabular.ExcelRowFilterDelegate filter, bool accumulate)
        {
            // Key range specs and key column names must be given together or not at all, and in
            // equal numbers; they pair by position, the i-th key range supplying the values for
            // the i-th key column.
            if ((rangeKeySpecs == null) != (keyColumnNames == null))
                throw new ArgumentException(
                    $"Either range key specs and key columns must both be specified or, if neither are specified the rows will be added to the table");

            if (rangeKeySpecs != null && keyColumnNames != null && rangeKeySpecs.Length != keyColumnNames.Length)
                throw new ArgumentException(
                    $"The source and target key columns must both be specified for file {fileName}, found ranges: {ArrayToString(rangeKeySpecs)} and columns: {ArrayToString(keyColumnNames)}");

            // Load the workbook
            var wb = new Workbook();
            // The whole workbook is loaded before any range is resolved, so sheet-index references
            // can be mapped to sheet names.
            wb.LoadDocument(fileName);

            rangeSpec = MapRangeReference(rangeSpec, wb);
            if (rangeKeySpecs != null)
            {
                for (int i = 0; i < rangeKeySpecs.Length; i++)
                {
                    rangeKeySpecs[i] = MapRangeReference(rangeKeySpecs[i], wb);
                }
            }

            // The range is resolved after mapping, once any numeric sheet part has been replaced
            // by a name.
            var range = wb.Range[rangeSpec];

            if (range == null)
            {
                throw new ArgumentException($"The range specified, {rangeSpec}, was not found in the file {fileName}");
            }

            // Worksheet columns map to columnNames by position, so the two counts must agree.
            if (range.ColumnCount != columnNames.Length)
            {
                throw new ArgumentException(
                    $"The number of columns in the Excel range for {fileName} {rangeSpec} must equal the number of provided column names in the mapping: {ArrayToString(columnNames)}");
            }

            // Types may be given for each column, once for all columns, or not at all, in which
            // case new columns are created as "String".
            if (columnTypes.Length != columnNames.Length && columnTypes.Length != 1 && columnTypes.Length != 0)
                throw new ArgumentException(
                    $"Column types for {fileName} must be specified for all columns ({ArrayToString(columnNames)}), or a value type specified for all values ({ArrayToString(columnTypes)})");

            try
            {
                // Loading mode defers indexing and calculation; the finally block ends it even
                // when a row fails.
                BeginLoadData();

                // First, add all the required columns
                List<Column> targetColumns = new List<Column>();
                // Existing columns are reused and missing ones are created; an empty name creates
                // no column, and its values are later skipped by the named Add and Set.
                for (int i = 0; i < columnNames.Length; i++)
                {
                    var columnName = columnNames[i];
                    if (columnName != string.Empty)
                    {
                        // does column exist
                        if (Columns.ContainsKey(columnName))
                            targetColumns.Add(Columns[columnName]);
                        else
                            targetColumns.Add(AddColumn(columnName,
                                columnTypes.Length == 0
                                    ? "String"
                                    : columnTypes.Length == 1
                                        ? columnTypes[0]
                                        : columnTypes[i]));
                        // Each column used records the file range and its position within it, for
                        // example "xls Sheet1!A1:C10 [2]" for the third column.
                        targetColumns.Last().Source = string.Format("xls {0} [{1}]", rangeSpec, i);
                    }
                }

                var wsUsed = range.Worksheet.GetUsedRange();
                // Cutting the range down to the sheet's used area avoids reading empty rows beyond
                // the data; when nothing overlaps, no rows are read but the source is still
                // recorded.
                range = range.Intersect(wsUsed);
                if (range != null)
                {
                    var keys = rangeKeySpecs?.Select(k => wb.Range[k]).ToArray();
                    // One row item is reused for every worksheet row. It holds the named values
                    // and, when keys are given, the key values passed to the filter and to Lookup.
                    var rangeValues = keys == null
                        ? new Spatial.Tabular.ExcelRowItem(columnNames.Count())
                        : new Spatial.Tabular.ExcelRowItem(columnNames.Count(), keys.Length, 0);

                    for (int ws_rowIndex = 0; ws_rowIndex < range.RowCount; ws_rowIndex++)
                    {

                        try
                        {
                            // Always read row values
                            for (int ws_cellAddressIndex = 0; ws_cellAddressIndex < range.ColumnCount; ws_cellAddressIndex++)
                            {
                                // Values are paired with their column names and converted by
                                // ExcelValueToObject, which trims text cells.
                                rangeValues.RowValues[ws_cellAddressIndex] =
                                    new KeyValuePair<string, object>(columnNames[ws_cellAddressIndex],
                                        ExcelValueToObject(range[ws_rowIndex, ws_cellAddressIndex].Value));
                            }

                            // Read key values
                            if (keyColumnNames != null && keyColumnNames.Length > 0)
                            {
                                // Key values come from the first column of each key range, at the
                                // same row offset as the data row.
                                for (int ix_keyValueIndex = 0; ix_keyValueIndex < keys.Length; ix_keyValueIndex++)
                                {
                                    rangeValues.KeyValues[ix_keyValueIndex] =
                                        ExcelValueToObject(keys[ix_keyValueIndex][ws_rowIndex, 0].Value);
                                }
                            }

                            // A filter that returns false skips the row.
                            if (filter == null || filter(rangeValues))
                            {
                                // With no key columns, each worksheet row is appended as a new
                                // table row.
                                if (keyColumnNames == null) // add row
                                {
                                    Add(rangeValues.RowValues);
                                }
                                else if (keyColumnNames.Length == 0) // update/add first row
                                {
                                    // An empty key array writes worksheet row offset i into table
                                    // row i, replacing its values or, with accumulate, adding to
                                    // them.
                                    if (accumulate)
                                        Accumulate(ws_rowIndex, rangeValues.RowValues);
                                    else
                                        Set(ws_rowIndex, rangeValues.RowValues);
                                }
                                else // update one or more rows
                                {
                                    // With keys, every table row whose key columns match receives
                                    // the values; a worksheet row with no match is dropped.
                                    var rs = Lookup(keyColumnNames, rangeValues.KeyValues);
                                    int count = 0;
                                    foreach (Row row in rs)
                                    {
                                        if (accumulate)
                                            row.Accumulate(rangeValues.RowValues);
                                        else
                                            row.Set(rangeValues.RowValues);
                                        count++;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The reported row is the 1-based worksheet row: offset 2 in a range
                            // whose top row index is 4 gives row 7.
                            throw new Exception(
                                $"Error loading row {ws_rowIndex + range.TopRowIndex + 1} of {fileName}!{rangeSpec}, {ex.Message}",
                                ex);
                        }

                    }
                }

                // Recorded as "file | range", which AddSource joins to any earlier source with " |
                // ".
                AddSource(fileName + " | " + rangeSpec);
            }
            finally
            {
                EndLoadData();
            }
        }

        /// <summary>
        /// Rebuilds every column's index; EndLoadData calls it after loading.
        /// </summary>
        public void ReIndex()
        {
            foreach (var column in this._columns)
            {
                column.ReIndex();
            }
        }

        /// <summary>
        /// Maps a cell to a plain value: trimmed text, a DateTime, a number or a boolean, and the
        /// cell's own ToObject for anything else.
        /// </summary>
        private object ExcelValueToObject(CellValue cellValue)
        {
            if (cellValue.IsText)
                return cellValue.TextValue?.Trim();
            if (cellValue.IsDateTime)
                return cellValue.DateTimeValue;
            if (cellValue.IsNumeric)
                return cellValue.NumericValue;
            if (cellValue.IsBoolean)
                return cellValue.BooleanValue;
            return cellValue.ToObject();
        }

        /// <summary>
        /// Load from csv stream
        /// </summary>
        /// <param name="stream"></param>
        public void LoadCsv(Stream stream, char seperator = ';', int guessRows = 100)
        {
            // Reset Frame
            _columns.Clear();

            // Replaces the table's contents: the column list is cleared and a new frame is read
            // from the stream with the given separator, inferring column types from the first
            // guessRows rows. Unlike the file overload, this one records no source.
            _frame = DataFrame.LoadCsv(stream, seperator, guessRows: guessRows);
            try
            {
                // The new frame already holds these columns, so events are suspended to stop
                // ColumnsOnListChanged inserting them again. ColumnsOnItemAdded is not suspended,
                // so each column still gets this table as parent.
                _suspendColumnEvents = true;

                foreach (var col in _frame.Columns)
                {
                    // Each frame column is wrapped in a Column whose Source is its own name.
                    _columns.Add(new Column(col)
                    {
                        Source = col.Name
                    });
                }
            }
            finally
            {
                _suspendColumnEvents = false;
            }
        }

        /// <summary>
        /// Load from csv file
        /// </summary>
        /// <param name="file"></param>
        public void LoadCsv(string file, char seperator = ';')
        {
            // Reset Frame
            _columns.Clear();

            // Same as the stream overload, using 100 rows for type inference, and the file name is
            // recorded as source.
            _frame = DataFrame.LoadCsv(file, seperator, guessRows: 100);
            try
            {
                _suspendColumnEvents = true;

                foreach (var col in _frame.Columns)
                {
                    _columns.Add(new Column(col)
                    {
                        Source = col.Name
                    });
                }

                AddSource(file);
            }
            finally
            {
                _suspendColumnEvents = false;
            }
        }

        /// <summary>
        /// Loads a CSV through a map from source column names to targets. A target of the form
        /// "Name" or "Name:Type" is a value column, created when missing with the given type or
        /// with RowSet.SystemType; a target starting with "*" is a key column that must already
        /// exist. An empty target name reuses the source name, and a null target ignores the source
        /// column. Without keys each row is appended; with keys, matching rows are set or
        /// accumulated and rows without a match are dropped.
        /// </summary>
        public void LoadCsv(string fileName, IDictionary<string, object> map, Spatial.Tabular.ExcelRowFilterDelegate filter,
            bool accumulate)
        {
            Spatial.SqlServer.CsvFile csv = new Spatial.SqlServer.CsvFile();
            csv.Open(fileName);
            try
            {
                BeginLoadData();

                // First, add all the required columns
                List<Column> targetColumns = new List<Column>();
                var targetColMap = new Dictionary<string, string>();
                var keyColMap = new Dictionary<string, string>();
                if (map != null)
                {
                    foreach (var sourceAndDestination in map)
                    {
                        if (sourceAndDestination.Value != null)
                        {
                            var fragments = sourceAndDestination.Value.ToString().Split(':');
                            string columnName = fragments[0].Trim();
                            // Type name used when the map entry gives none.
                            string columnType = RowSet.SystemType.ToString();

                            if (fragments.Length > 1)
                                columnType = fragments[1].Trim();

                            // Example: {"cust_id": "*CustomerId", "amt": "Amount:T", "note": ""}
                            // makes CustomerId a key read from cust_id, creates Amount of type T
                            // if it is missing, and maps note to a column called note.
                            if (columnName.StartsWith("*"))
                            {
                                columnName = columnName.Substring(1).Trim();
                                if (columnName == String.Empty)
                                    columnName = sourceAndDestination.Key;

                                if (!Columns.ContainsKey(columnName))
                                    throw new Exception(
                                        $"Mapping for {fileName}: key column {columnName} does not exist, columns specified in map must exist in target table");

                                keyColMap[sourceAndDestination.Key] = columnName;
                                Columns[columnName].Source = sourceAndDestination.Key;
                            }
                            else
                            {
                                if (columnName == string.Empty)
                                    columnName = sourceAndDestination.Key;

                                // An existing column is referred to by its frame column's name, so
                                // the row values carry the name as the frame spells it.
                                if (!Columns.ContainsKey(columnName))
                                    targetColumns.Add(AddColumn(columnName, columnType));
                                else
                                    columnName = Columns[columnName].FrameColumn.Name;

                                targetColMap[sourceAndDestination.Key] = columnName;
                                Columns[columnName].Source = sourceAndDestination.Key;
                            }

                        }
                    }
                }
                else
                {
                    // Without a map, each CSV column feeds the table column of the same name; no
                    // columns are created here.
                    csv.DataTable.Columns.Cast<DataColumn>().ToList().ForEach(c =>
                    {
                        targetColMap.Add(c.ColumnName, c.ColumnName);
                    });
                }

                // The row item is sized from the CSV's column count when there is no map, and from
                // the number of value and key columns otherwise.
                Spatial.Tabular.ExcelRowItem rowValues = map == null || map.Count == 0
                    ? new Spatial.Tabular.ExcelRowItem(csv.DataTable.Columns.Count)
                    : new Spatial.Tabular.ExcelRowItem(targetColMap.Count, keyColMap.Count, 0);

                // Key names and key values are both filled by enumerating keyColMap, so their
                // positions line up for Lookup.
                string[] keys = keyColMap.Select(k => k.Value).ToArray();

                int rowIx = 0;
                DataRow row;
                while ((row = csv.Read()) != null)
                {
                    // Always read row values
                    try
                    {
                        int cellAddressIndex = 0;
                        // DBNull values become null here; the key values below are passed to
                        // Lookup as read.
                        foreach (var kv in targetColMap)
                        {
                            rowValues.RowValues[cellAddressIndex++] =
                                new KeyValuePair<string, object>(kv.Value, DbNullToNull(row[kv.Key]));
                        }

                        cellAddressIndex = 0;
                        foreach (var key in keyColMap)
                        {
                            rowValues.KeyValues[cellAddressIndex++] = row[key.Key];
                        }

                        if (filter == null || filter(rowValues))
                        {
                            if (keyColMap.Count == 0) // add row
                            {
                                Add(rowValues.RowValues);
                            }
                            else
                            {
                                var keyVals = Lookup(keys, rowValues.KeyValues);
                                var count = 0;
                                foreach (Row keyVal in keyVals)
                                {
                                    if (accumulate)
                                        keyVal.Accumulate(rowValues.RowValues);
                                    else
                                        keyVal.Set(rowValues.RowValues);
                                    count++;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // rowIx counts data rows from 0.
                        throw new Exception(
                            $"Error loading row {rowIx} of {fileName}, {ex.Message}");
                    }

                    rowIx++;
                }

                AddSource(fileName);
            }
            finally
            {
                EndLoadData();
            }
        }

        /// <summary>
        /// Load from parquet file
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadParquet(string fileName, IDictionary<string, object> map, bool createColIfNotExist)
        {
            // Copies the map into a dictionary built with StringIgnoreCaseComparer, so map entries
            // are found by frame column name under that comparer, and then blocks on the async
            // load.
            var acdmap = new Dictionary<string, object>(new StringIgnoreCaseComparer());
            if (map != null)
            {
                foreach (var kvp in map)
                {
                    acdmap[kvp.Key] = kvp.Value;
                }
            }

            LoadParquetAsync(fileName, acdmap, createColIfNotExist).Wait();
        }

        public async Task LoadParquetAsync(string fileName, IDictionary<string, object> map, bool createColIfNotExist)
        {
            using Stream stream = new FileStream(fileName, FileMode.Open);
            // The whole file is copied into memory and read from there as a DataFrame.
            var memStream = new MemoryStream();
            stream.CopyTo(memStream);
            DataFrame frame = await memStream.ReadParquetAsDataFrameAsync();

            // Names are checked under StringIgnoreCaseComparer, and a name already seen under it
            // is rejected as a duplicate.
            var columnNameHS = new HashSet<string>(new StringIgnoreCaseComparer());
            foreach (var col in frame.Columns)
            {
                if (columnNameHS.Contains(col.Name))
                    throw new Exception($"Duplicate column name {col.Name}");
                columnNameHS.Add(col.Name);
            }

            // With a non-empty map, mapped columns are kept and renamed when their target is not
            // blank, and every unmapped column is dropped. For file columns a, b and c with map
            // {a: "Alpha", b: ""}, the frame keeps Alpha and b.
            if (map != null && map.Count > 0)
            {
                List<DataFrameColumn> cols = new List<DataFrameColumn>();
                foreach (var col in frame.Columns)
                {
                    if (map.TryGetValue(col.Name, out object newName))
                    {
                        if (!string.IsNullOrWhiteSpace(newName?.ToString()))
                        {
                            col.SetName(newName.ToString());
                        }
                    }
                    else
                    {
                        cols.Add(col);
                    }
                }

                // Unmapped columns are removed after the loop, outside the enumeration of
                // frame.Columns.
                foreach (var col in cols)
                {
                    // Drop the columns that are not in the map
                    frame.Columns.Remove(col);
                }
            }

            // A table with no columns adopts the loaded frame as it is, wrapping each of its
            // columns in a new Column.
            if (_columns.Count == 0)
            {
                foreach (var col in frame.Columns)
                {
                    Column destCol = new Column(col)
                    {
                        Source = col.Name
                    };
                    _columns.Add(destCol);
                }

                _frame = frame;
                // Map the frame columns onto the columns
                foreach (var col in _columns)
                {
                    col.FrameColumn = _frame.Columns[col.Name];
                }
            }
            else
            {
                // The table has columns but no rows: loaded columns replace or extend the existing
                // ones, and columns that the file lacks are back-filled with nulls.
                if (RowCount == 0)
                {
                    // Loaded columns are first renamed to the spelling of the table's matching
                    // columns so that the name lookups below find them.
                    UpdateNewIndexCol(_frame, frame);

                    // SET THE FRAME, and SET THE FRAME COLUMN ON THE SPATIAL COLUMN AND CREATE THE INDEX
                    var rowCount = frame.Rows.Count;

                    foreach (var fCol in frame.Columns)
                    {
                        if (_columns.ContainsKey(fCol.Name))
                        {
                            Column col = _columns[fCol.Name];
                            col.Source = fCol.Name;
                            col.FrameColumn = fCol;
                        }
                        else
                            _columns.Add(new Column(fCol) {Source = fCol.Name});
                    }

                    // Now we have to back-fill the empty columns until they are the same size as the total frame row count
                    foreach (var col in _columns)
                    {
                        // A table column missing from the file still has length zero and is padded
                        // to the loaded row count so that all columns line up.
                        if (col.FrameColumn.Length == 0)
                            Column.AppendNulls(col.FrameColumn, (int) rowCount);
                    }

                    // The frame is rebuilt in the order of _columns, so positional access matches
                    // the column list.
                    _frame = new DataFrame(_columns.Values.Select(c => c.FrameColumn).ToArray());
                }
                else
                {
                    // The table already has rows: after the same renaming, loaded rows are
                    // appended by column name, and then every Column is rebound to its frame
                    // column by name and takes its name as source.
                    UpdateNewIndexCol(_frame, frame);

                    // APPEND THE ROWS TO THE TARGET FRAME
                    _frame.Append(frame.Rows, true);

                    // NOW MAP THE NEW _frame.Columns to the _columns
                    foreach (var col in _columns)
                    {
                        // Rebinding picks up, by name, whichever column object the frame holds
                        // after the append.
                        col.FrameColumn = _frame.Columns[col.Name];
                        col.Source = col.Name;
                    }
                }
            }

            AddSource(fileName);
        }

        /// <summary>
        /// Gives each column of b that matches a column of a, ignoring case, exactly a's name; a
        /// table column "Amount" makes a file column "AMOUNT" become "Amount".
        /// </summary>
        private void UpdateNewIndexCol(DataFrame a, DataFrame b)
        {
            foreach (var aCol in a.Columns)
            {
                var bCol = ParquetColumnByName(b, aCol.Name);
                if (bCol != null)
                    bCol.SetName(aCol.Name);
            }
        }

        /// <summary>
        /// Save the dataframe to a csv file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public void SaveCsv(string fileName, char delimeter = ';')
        {
            // Writes the whole frame to the file with the given delimiter, which defaults to ';'.
            DataFrame.SaveCsv(_frame, fileName, delimeter);
        }

        /// <summary>
        /// Save the dataframe to a parquet file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public void SaveParquet(string filename)
        {
            // The frame is written to memory first and then copied to the file; File.Create
            // replaces any existing file.
            MemoryStream mem = new MemoryStream();
            _frame.WriteAsync(mem).Wait();
            mem.Position = 0;
            using (FileStream fs = File.Create(filename))
            {
                mem.CopyTo(fs);
                fs.Close();
            }
        }

        /// <summary>
        /// Asynchronous form of SaveParquet, with the same write to memory before the copy to the
        /// file.
        /// </summary>
        public async Task SaveParquetAsync(string filename)
        {
            MemoryStream mem = new MemoryStream();
            await _frame.WriteAsync(mem);
            mem.Position = 0;
            using (FileStream fs = File.Create(filename))
            {
                await mem.CopyToAsync(fs);
                fs.Close();
            }
        }

        /// <summary>
        /// Create an appropriate ADO.net DbConnection instance
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static DbConnection CreateDbConnection(string providerName, string connectionString)
        {
            // A null connection string returns null; otherwise the connection comes, unopened,
            // from the provider factory registered under providerName.
            DbConnection connection = null;
            if (connectionString != null)
            {
                // create the DbProviderFactory and DbConnection
                connection = Database.DbProviderFactories.GetFactory(providerName).CreateConnection();
                connection.ConnectionString = connectionString;
            }

            return connection;
        }

        /// <summary>
        /// Load rows from sql to the table
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="sql"></param>
        /// <param name="keys">The set of keys used to match columns already in the dataset for updating</param>
        /// <remarks>If the number of rows in the target table is zero then new columns will be created from the source column information</remarks>
        public void LoadSql(string providerName, string connectionString, string sql, string[] keys, bool insertNew)
        {
            using DbConnection connection = CreateDbConnection(providerName, connectionString);
            // Imports a query result, matching columns by field name; existing columns take the
            // field name as source. Without keys every record is appended; with keys, matching
            // rows get the non-key values and, when insertNew is set, unmatched records are added.
            connection.Open();

            using DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            using DbDataReader reader = command.ExecuteReader();

            for (int i = 0; i < reader.FieldCount; i++)
            {
                // Matching uses this table's column lookup, and fields without a column are
                // skipped below.
                if (Columns.ContainsKey(reader.GetName(i)))
                {
                    Columns[reader.GetName(i)].Source = reader.GetName(i);
                }
                else
                {
                    // New columns are created from the reader schema only while the table is
                    // empty; otherwise extra fields are ignored.
                    if (RowCount == 0)
                    {
                        var col = AddColumn(reader.GetName(i), reader.GetFieldType(i));
                        col.Source = reader.GetName(i);
                    }
                }
            }

            // Holds the non-key fields that exist as columns, reused for every record.
            Dictionary<string, object> items =
                new Dictionary<string, object>(new StringIgnoreCaseComparer());

            if (keys == null || keys.Length == 0)
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (Columns.ContainsKey(reader.GetName(i)))
                        items[reader.GetName(i)] = null;
                }
            }
            else
            {
                var hs = new HashSet<string>(keys, new StringIgnoreCaseComparer());
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string rfn = reader.GetName(i);
                    if (!hs.Contains(rfn) && Columns.ContainsKey(rfn))
                        items[rfn] = null;
                }
            }

            object[] queryValues = null;
            if (keys != null && keys.Length != 0)
                queryValues = new object [keys.Length];

            int[] queryKeyIndexes = null;
            if (keys != null && keys.Length != 0)
            {
                // Each key is located among the reader's fields without regard to case; a key that
                // the query does not return stays -1, and its query value keeps its initial null.
                queryKeyIndexes = new int[keys.Length];
                for (int keyIndex = 0; keyIndex < keys.Length; keyIndex++)
                {
                    queryKeyIndexes[keyIndex] = -1;
                    for (int readerIndex = 0; readerIndex < reader.FieldCount; readerIndex++)
                    {
                        if (String.Compare(keys[keyIndex], reader.GetName(readerIndex),
                                StringComparison.OrdinalIgnoreCase) ==
                            0)
                        {
                            queryKeyIndexes[keyIndex] = readerIndex;
                            break;
                        }
                    }
                }
            }

            // Field names are copied so that the loop can write into the dictionary.
            var itemNames = items.Keys.ToArray();

            while (reader.Read())
            {
                foreach (string itemName in itemNames)
                {
                    // DBNull from the reader becomes null before it reaches the frame.
                    items[itemName] = ReadFrameworkValue(reader[itemName]);
                }

                if (keys != null && keys.Length != 0)
                {
                    for (int keyIndex = 0; keyIndex < keys.Length; keyIndex++)
                    {
                        if (queryKeyIndexes[keyIndex] != -1)
                            queryValues[keyIndex] = ReadFrameworkValue(reader.GetValue(queryKeyIndexes[keyIndex]));
                    }
                }

                // queryKeyIndexes is only created when keys are given, so null means plain append.
                if (queryKeyIndexes == null)
                {
                    // Just add stuff!
                    Add(items);
                }
                else
                {
                    // Each record runs one Lookup, and no load is active here, so Add and Set
                    // index and calculate each row immediately.
                    var rowSet = Lookup(keys, queryValues);
                    int count = 0;
                    foreach (Row row in rowSet)
                    {
                        row.Set(items);
                        count++;
                    }

                    // The union appends the key pairs to the value pairs, which excluded the keys.
                    if (count == 0 & insertNew)
                    {
                        // Add if not found
                        Add(items.Union(keys.Zip(queryValues, (k, v) => new KeyValuePair<string, object>(k, v))));
                    }
                }
            }

            // The source is saved with the model, so the connection string is recorded without its
            // password.
            var sourceConnection = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Both spellings of the key are removed.
            sourceConnection.Remove("Password");
            sourceConnection.Remove("Pwd");
            AddSource($"sql ({sourceConnection.ConnectionString}): {sql}");
        }

        public Exception CalculationException => _calcException;

        /// <summary>
        /// Runs the table script once per calculation pass. The parent object is calculated first
        /// when it has not been; a table already Calculated returns at once, and one found
        /// Calculating is part of a circular reference. A table without a script returns without
        /// changing its state.
        /// </summary>
        public void Calculate()
        {
            _calcException = null;

            // Calculate the parent first if it has not been calculated yet
            if (_parent != null)
            {
                if (_parent.Script.CalculationState == Script.CalculationStateEnum.NotCalculated)
                    _parent.Calculate();
            }

            if (_script.CalculationState == Script.CalculationStateEnum.Calculated)
                return;

            if (_script.CalculationState == Script.CalculationStateEnum.Calculating)
            {
                throw new Exception("Circular reference found in " + Name + " on table " + FullParentName);
            }

            if (_script.HasScript)
            {
                _parent?.Model.StartTiming(FullParentName + "[" + Name + "]");
                bool entered = false;
                // The monitor is held for the whole script run, so finding it already entered by
                // this thread means the calculation re-entered itself; the state is reset to
                // NotCalculated before the error is thrown.
                if (System.Threading.Monitor.IsEntered(_script))
                {
                    _script.CalculationState = Script.CalculationStateEnum.NotCalculated;
                    throw new Exception("There is a circular reference within " + _name + " column in " +
                                        Parent.Name);
                }

                System.Threading.Monitor.Enter(_script, ref entered);

                try
                {
                    _script.CalculationState = Script.CalculationStateEnum.Calculating;
                    // The shared Model.TheCalculationContext is created if it is null. This table
                    // is then recorded as a dependency of the current object and pushed as
                    // current, so references made by its script are recorded against it.
                    Model.TheCalculationContext = Model.TheCalculationContext ?? new CalculationContext(Parent.Model);
                    Model.TheCalculationContext.AddDependencyToCurrent(this);
                    Model.TheCalculationContext.PushCurrentDependencyObject(this);

                    _script.ExeContext.GetThreadContext().Calculate();
                }
                catch (Exception e)
                {
                    // The exception is kept for CalculationException and traced before it is
                    // rethrown with the table's names.
                    _calcException = e;
                    _parent.Model.DiagnosticTrace(this, e);
                    throw new Exception("Calculation of table " + Name + " on table " + FullParentName + " failed: " +
                                        e.Message, e);
                }
                finally
                {
                    // The finally block pops the dependency object and marks the script Calculated
                    // even after a failure, so it is not run again until its state is reset; it
                    // also clears Changed and releases the monitor.
                    Model.TheCalculationContext.PopCurrentDependencyObject();

                    _script.CalculationState = Script.CalculationStateEnum.Calculated;
                    Changed = false;
                    if (entered)
                    {
                        if (System.Threading.Monitor.IsEntered(_script))
                        {
                            System.Threading.Monitor.Exit(_script);
                        }
                    }

                    _parent?.Model.EndTiming(FullParentName + "[" + Name + "]");
                }
            }
        }

        /// <summary>
        /// True only when a table row with that group name exists and its script is currently
        /// Calculating.
        /// </summary>
        public bool IsCalculatingGroup(string name)
        {
            return _rows.TryGetValue(name, out var r) &&
                   r.Script.CalculationState == Script.CalculationStateEnum.Calculating;
        }

        #region ITable Members

        BrireLix.Spatial.Tabular.IColumn ITable.AddColumn(string name, string typeName)
        {
            return AddColumn(name, typeName);
        }

        BrireLix.Spatial.Tabular.IColumn ITable.AddColumn(string name, Type type)
        {
            return AddColumn(name, type);
        }

        BrireLix.Spatial.Tabular.ITable ITable.ResolveName(string name)
        {
            return ResolveName(name);
        }

        public void AddValues(Spatial.Tabular.IRowSet rs)
        {
            // The row set must be a RowSet; the cast throws InvalidCastException for any other
            // IRowSet.
            AddValues((RowSet) rs);
        }

        Spatial.Tabular.IRowSet ITable.Lookup(string columnName, object value)
        {
            return Lookup(columnName, value);
        }

        Spatial.Tabular.IRowSet ITable.Lookup(string[] columnNames, object[] values)
        {
            return Lookup(columnNames, values);
        }

        Spatial.Tabular.IRowSet ITable.Where(BrireLix.Spatial.Tabular.RowFilterDelegate filter)
        {
            return Where(filter);
        }

        #endregion

        /// <summary>
        /// Position of the first Geometry column, or -1 when there is none.
        /// </summary>
        public int GeoColumnIndex()
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                if (_columns[i].Type == typeof(Spatial.SqlServer.Geometry))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Gets the <see cref="ArrayStringDictionary{Formula}"/> collection of Formulas
        /// </summary>
        public ArrayStringDictionary<Formula> Formulae => _formulae;

        /// <summary>
        /// Gets the <see cref="Formula"/> with the specified <paramref name="name"/>
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Formula Formula(string name)
        {
            // Looks the formula up by name in the formula collection.
            return _formulae[name];
        }

        /// <summary>
        /// Gets the collection of Active Learn Models
        /// </summary>
        public ArrayStringDictionary<ALModel> ALModels => _alModels;
        public Script Script => _script;

        /// <summary>
        /// Position in collection of the <see cref="Table" /> class
        /// </summary>
        public int Index { get => _index; set => _index = value; }

        /// <summary>
        /// Position in collection of the <see cref="Table" /> class
        /// </summary>
        public int NewIndex { get => _newIndex; set => _newIndex = value; }

        /// <summary>
        /// True if item has changed
        /// </summary>
        public bool Changed { get => _changed; set => _changed = value; }

        /// <summary>
        /// The table rows collection
        /// </summary>
        public TableRowSet TableRows => _rows;

        /// <summary>
        /// Gets or sets the row's documentation in RTF format
        /// </summary>
        public string DocumentationRtf { get => _documentationRtf; set { _documentationRtf = value; _parent.Model.Dirty = true; } }

        /// <summary>
        /// Gets a value that indicates if the documentation is read-only
        /// </summary>
        public bool DocumentationReadOnly => false;

        /// <summary>
        /// Gets the parent
        /// </summary>
        public IDependencyItem ParentItem => _parent;

        /// <summary>
        /// A new list is built on each access, so adding to it does not change the table's columns.
        /// </summary>
        IList<BrireLix.Spatial.Tabular.IColumn> ITable.Columns => _columns.List.Cast<BrireLix.Spatial.Tabular.IColumn>().ToList();

        Spatial.Tabular.IRowSet ITable.Rows => Rows;

        /// <summary>
        /// Gets the source of this table
        /// </summary>
        public string Source { get => source; set => source = value; }

        /// <summary>
        /// Keeps the frame in step with the column list. Unless events are suspended, any change
        /// clears _isAutoGen so scripts recompile, and marks the model dirty. A Reset that leaves
        /// no columns clears the frame's columns, an added column's frame column is inserted at the
        /// same position, deleted columns are dropped from the frame by name, and a move reorders
        /// _columns.
        /// </summary>
        void ColumnsOnListChanged(object sender, ListChangedEventArgs e)
        {
            if (_suspendColumnEvents)
                return;

            _isAutoGen = false;

            if (_parent != null)
                _parent.Model.Dirty = true;

            switch (e.ListChangedType)
            {
                case ListChangedType.Reset when _columns.Count == 0:
                    _frame.Columns.Clear();
                    break;
                // Only a column that brings a frame column not already in the frame is inserted; a
                // frame column that a loader has already placed in the frame is skipped.
                case ListChangedType.ItemAdded when _columns[e.NewIndex].FrameColumn != null &&
                                                    !_frame.Columns.Contains(_columns[e.NewIndex].FrameColumn):
                {
                    // Check that the length of the Frame Column being added is equal to the number of rows in the frame already
                    DataFrameColumn frameColumn = _columns[e.NewIndex].FrameColumn;
                    // Lengths are made equal before insertion: with 10 rows a 7-row column gets 3
                    // nulls, while a 12-row column makes every shorter column get nulls up to 12.
                    if (frameColumn.Length < RowCount)
                    {
                        // If the frame column being added is shorter, we append nulls to the frame column being added
                        _columns[e.NewIndex].AppendNulls((int) (RowCount - frameColumn.Length));
                    }
                    else if (frameColumn.Length > RowCount)
                    {
                        // If the frame column being added is longer, we add nulls to all ohter columns (and to the frame)
                        var maxLength = frameColumn.Length;
                        foreach (var col in _columns)
                        {
                            // This should not be needed, as attempts to add other columns would have been padded
                            if (col.FrameColumn.Length < maxLength)
                                col.AppendNulls((int) (maxLength - col.FrameColumn.Length));
                        }
                    }

                    // Add the new column
                    _frame.Columns.Insert(e.NewIndex, frameColumn);
                    break;
                }
                case ListChangedType.ItemDeleted:
                {
                    // Rebuild the frame columns so there are only the set we need!
                    List<DataFrameColumn> toRemove = new List<DataFrameColumn>();
                    // Frame columns with no Column of that name left are collected first and
                    // removed after the loop.
                    foreach (var column in _frame.Columns)
                    {
                        if (!_columns.ContainsKey(column.Name))
                        {
                            toRemove.Add(column);
                        }
                    }

                    foreach (var column1 in toRemove)
                    {
                        _frame.Columns.Remove(column1);
                    }

                    break;
                }
                // Takes the Column whose frame column sits at the old position and re-inserts it
                // at the new position in _columns; the frame itself is not reordered here.
                case ListChangedType.ItemMoved:
                {
                    // Move the frame column also!
                    var col = _columns[_frame.Columns[e.OldIndex].Name];
                    _columns.Remove(col);
                    _columns.Insert(e.NewIndex, col);
                    break;
                }
            }
        }

        private void ColumnsOnItemAdded(Column column)
        {
            // Runs for every added column, even while column events are suspended.
            column.SetParent(this);
        }

        private void Script_CodeChanged(object sender, EventArgs e)
        {
            _parent.Model.Dirty = true;
        }

        /// <summary>
        /// Copies the given number of bytes from one stream to another
        /// </summary>
        internal static void CopyStream(Stream input, long bytes, Stream output)
        {
            // Copies at most the given number of bytes in buffer-sized chunks and stops early when
            // the input ends; when every read fills its request, 200000 bytes are read as 81920,
            // 81920 and 36160.
            var buffer = new byte[81920];
            int read;

            while (bytes > 0 && (read = input.Read(buffer, 0, (int) Math.Min(buffer.Length, bytes))) > 0)
            {
                output.Write(buffer, 0, read);
                bytes -= read;
            }
        }

        /// <summary>
        /// Formats names for error messages: null gives "null", an empty array gives "zero length
        /// array", one name gives "[a]" and several give "[a], [b], [c]", because the aggregate
        /// joins with "], [" before the outer brackets are added.
        /// </summary>
        internal static string ArrayToString(string[] values)
        {
            if (values == null)
                return "null";

            switch (values.Length)
            {
                case 0:
                    return "zero length array";
                case 1:
                    return "[" + values[0] + "]";
            }

            return "[" + values.Aggregate((a, b) => a + "], [" + b) + "]";
        }

        /// <summary>
        /// Maps DBNull.Value to null and returns every other value unchanged.
        /// </summary>
        internal static object DbNullToNull(object a)
        {
            if (a != DBNull.Value)
                return a;
            return null;
        }

        /// <summary>
        /// Returns the first column whose name matches, ignoring case under the current culture, or
        /// null when none does.
        /// </summary>
        internal static DataFrameColumn ParquetColumnByName(DataFrame df, string name)
        {
            foreach (var col in df.Columns)
            {
                if (String.Compare(col.Name, name, true) == 0)
                    return col;
            }

            return null;
        }

        /// <summary>
        /// Same mapping as DbNullToNull, applied to values read from a database reader.
        /// </summary>
        internal static object ReadFrameworkValue(object a)
        {
            if (a == DBNull.Value)
                return null;
            return a;
        }
    }
}
