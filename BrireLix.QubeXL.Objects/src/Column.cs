/*
 * Wraps a Microsoft.Data.Analysis DataFrameColumn as a typed table column that also carries an
 * optional value index (or, for Geometry, an octree of row bounds), an optional formula script,
 * and lookup and display settings. Writes go through SetValue, which converts the value with
 * Table.ConvertForColumn, stores it, keeps the value index in step and marks the model dirty.
 * Reads through GetValue call Calculate first, so formula columns are filled on demand. Calculate
 * runs the first row alone and then the rest in parallel, using the script's state plus a monitor
 * to detect circular references. Write and Read must keep the same field order.
 */
using Microsoft.Data.Analysis;
using Parquet.Data;
using Parquet.Schema;
using BrireLix.QubeXL.DataFrames;
using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace BrireLix.QubeXL.Objects
{
    public partial class Column : INamed, ISecurable, IDependencyItem, IDocumentable, IBinarySerialize, IColumn
    {
        /// <summary>
        /// Identity of the column; Write stores it as a string and Read replaces it with one
        /// rebuilt from that string.
        /// </summary>
        private UniqueId _id = new UniqueId();
        /// <summary>
        /// Value-to-row lookup; null means no value index. CreateIndex fills it from storage, while
        /// Read creates it empty and then loads its contents from the stream.
        /// </summary>
        private ColumnIndex _columnIndex;
        private string _group = string.Empty;
        private string _calcGroup = string.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// Octree over each row's geometry bounds, keyed by RowNumber; the Indexed setter builds it
        /// only for Geometry columns.
        /// </summary>
        private BinarySerializableOctree<RowNumber> _geoIndex;
        private bool _readOnly;
        private string _Description = string.Empty;
        /// <summary>
        /// Through the Type setter this is always one of TypeNameMap's values, but the
        /// DataFrameColumn constructor copies the storage's DataType without that check.
        /// </summary>
        private Type _columnType;
        private Color _color = Color.Empty;
        private Color _backcolor = Color.Empty;
        /// <summary>
        /// Backing delegate for NameChanged, updated by the compare-exchange loops in the event
        /// accessors rather than under a lock.
        /// </summary>
        private NameChangedDelegate _nameChangedDelegate;
        /// <summary>
        /// Besides holding the formula, this instance is the monitor Calculate locks on, so one
        /// column calculates on one thread at a time.
        /// </summary>
        private readonly Script _script = new Script();
        private Table _parentTable;
        /// <summary>
        /// Last calculation error, cleared at the start of each run. Parallel workers read it to
        /// decide whether to stop, and Calculate reports it to the model.
        /// </summary>
        private Exception _exception;
        /// <summary>
        /// The actual value storage, internal so the table can swap it. Count, CurrentValue,
        /// SetValue and AppendNulls dereference it without a null check, so storage must exist
        /// before they are called.
        /// </summary>
        internal DataFrameColumn _dataFrameColumn;
        internal SecurityDescriptor _securityDescriptor = new SecurityDescriptor();
        private bool _changed = false;
        private int _index = 0;
        private int _newIndex = 0;
        private string _documentation = string.Empty;
        private string _source = string.Empty;
        /// <summary>
        /// Set to null whenever values, the row count or the script change, so any frame cached
        /// from this column is dropped.
        /// </summary>
        private DataFrame _dataFrameCache;
        private string _lookupTable = string.Empty;
        private string _lookupValueColumn = string.Empty;
        private string _lookupDisplayColumn = string.Empty;
        private bool _restrictToLookupList = false;
        private string _format = string.Empty;
        /// <summary>
        /// Allows add, remove and edit so a bound editor can change the lookup entries; Read clears
        /// and refills this same list.
        /// </summary>
        private BindingList<LookupItem> _lookupItems = new BindingList<LookupItem>() { AllowNew = true, AllowRemove = true, AllowEdit = true };


        #region Construction

        /// <summary>
        /// Creates a column with no parent, type or storage, as needed before Read. The CodeChanged
        /// handler dereferences the parent table's model, so SetParent must be called before the
        /// script code changes.
        /// </summary>
        public Column()
        {
            _script.CodeChanged += ScriptCodeChanged;
        }

        /// <summary>
        /// The parent is set first because the Type setter hands the new storage to this table
        /// through ReplaceFrameColumn. Type is set before Name, so the storage starts under the
        /// empty name and the Name setter then renames whatever _dataFrameColumn holds.
        /// </summary>
        public Column(string name, Type type, Table table)
        {
            _parentTable = table;
            Type = type;
            Name = name;
            _script.CodeChanged += ScriptCodeChanged;
        }

        /// <summary>
        /// Wraps existing storage and takes its type and name as they are, with no parent set; the
        /// hooked handler marks the model dirty through the parent, so a parent is needed before
        /// the code changes.
        /// </summary>
        public Column(DataFrameColumn dataFrameColumn)
        {
            _dataFrameColumn = dataFrameColumn;
            _columnType = dataFrameColumn.DataType;
            _name = dataFrameColumn.Name;
            _script.CodeChanged += DataFrameColumnChanged;
        }

        #endregion

        #region Constants

        /// <summary>
        /// Calculate uses the parallel path whenever this is nonzero and passes it as
        /// MaxDegreeOfParallelism, where -1 means no limit. Zero selects the single-threaded loop.
        /// </summary>
        static public int MaxParallelism = 8;

        #endregion

        #region Static Fields

        /// <summary>
        /// Maps each display label to its CLR type, ignoring case under the current culture.
        /// TypeName searches it in reverse, and the Type setter rejects any type missing from its
        /// values.
        /// </summary>
        static public Dictionary<string, Type> TypeNameMap = CreateTypeNameMap();
        /// <summary>
        /// Used only by IsNumeric. It holds the signed integer, floating and decimal types, so
        /// uint, ushort, byte and ulong columns report IsNumeric false even though TypeNameMap
        /// accepts them.
        /// </summary>
        static public HashSet<Type> NumericMap = CreateNumericMap();

        #endregion

        #region Unique Identification

        public UniqueId UniqueId
        {
            get { return _id; }
        }

        #endregion

        #region Dependencies

        /// <summary>
        /// Stored and serialized only; Read takes it when ReadVersion is at least 7.
        /// </summary>
        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// Key into the parent table's TableRows, whose entry Calculate runs first. SetValue also
        /// skips index upkeep while this group is calculating.
        /// </summary>
        public string CalculationGroup
        {
            get { return _calcGroup; }
            set { _calcGroup = value; }
        }

        /// <summary>
        /// Shares the script code with ScriptCode, but this setter neither marks the table for
        /// recompilation nor clears the frame cache; only the script's CodeChanged handler runs.
        /// </summary>
        public string FormulaText
        {
            get { return _script.Code; }
            set { _script.Code = value; }
        }


        #endregion

        #region Static Tables

        /// <summary>
        /// Each CLR type appears under one label only, so the reverse search in TypeName has a
        /// single answer, for example typeof(double) gives "Double Precision".
        /// </summary>
        private static Dictionary<string, Type> CreateTypeNameMap()
        {
            return new Dictionary<string, Type>(StringComparer.CurrentCultureIgnoreCase) {
                { "Whole Number"    , typeof(int)       },
                { "32-bit Natural"  , typeof(uint)       },
                { "16-bit Number"   , typeof(short)     },
                { "16-bit Natural"  , typeof(ushort)     },
                { "8-bit Number"    , typeof(sbyte)     },
                { "8-bit Natural"   , typeof(byte)     },
                { "64-bit Number"   , typeof(long)      },
                { "64-Bit Natural"  , typeof(ulong)      },
                { "True/False"      , typeof(bool)      },
                { "Decimal"         , typeof(decimal)   },
                { "Double Precision", typeof(double)    },
                { "Single Precision", typeof(float)     },
                { "Text"            , typeof(string)    },
                { "Char"            , typeof(char)      },
                { "Date and Time"   , typeof(DateTime)  },
                { "Time Span"       , typeof(TimeSpan)  },
                { "Geometry"        , typeof(Geometry)  }
            };
        }

        /// <summary>
        /// Only the types listed here make IsNumeric true; membership is exact type equality
        /// through HashSet.
        /// </summary>
        private static HashSet<Type> CreateNumericMap()
        {
            return new HashSet<Type>() {
                typeof(int),
                typeof(short),
                typeof(sbyte),
                typeof(long),
                typeof(decimal),
                typeof(double),
                typeof(float)
            };
        }


        #endregion
       
        #region Index Access


        /// <summary>
        /// Null unless the column has a value index; Geometry columns use GeoIndex instead.
        /// </summary>
        public ColumnIndex ColumnIndex
        {
            get { return _columnIndex; }
        }

        public BinarySerializableOctree<RowNumber> GeoIndex
        {
            get { return _geoIndex; }
        }

        /// <summary>
        /// For example, a uint column returns false here, and a float column returns true.
        /// </summary>
        public bool IsNumeric
        {
            get { return NumericMap.Contains(Type); }
        }

        public bool IsBoolean
        {
            get { return Type == typeof(bool); }
        }

        public bool IsDateTime
        {
            get { return Type == typeof(DateTime); }
        }

        public bool IsTimeSpan
        {
            get { return Type == typeof(TimeSpan); }
        }

        public bool IsString
        {
            get { return Type == typeof(string); }
        }

        /// <summary>
        /// Only stored and serialized here; SetValue does not consult it. Read takes it when
        /// ReadVersion is at least 10.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Does nothing if a value index already exists, so ReIndex clears the field before calling
        /// it. Rows are read with CurrentValue, which skips dependency tracking and Calculate, so
        /// this can run right after a calculation without re-entering it.
        /// </summary>
        public void CreateIndex()
        {
            if (_columnIndex == null)
            {
                _columnIndex = new ColumnIndex(Type);

                // scan the column storage to build the lookup table
                var len = Count;
                // Every row is passed to Add with its raw value, null included, so the index
                // covers rows 0 through Count-1.
                for (var i = 0; i < len; i++)
                {
                    _columnIndex.Add(CurrentValue(i), i);
                }
            }
        }

        /// <summary>
        /// Rebuilds only the indexes that already exist. Each field is cleared first because the
        /// Create methods return at once when their index is present. Calculate calls this after a
        /// successful run.
        /// </summary>
        public void ReIndex()
        {
            if (_geoIndex != null)
            {
                _geoIndex = null;
                CreateGeoIndex();
            }
            if (_columnIndex != null)
            {
                _columnIndex = null;
                CreateIndex();
            }
        }

        /// <summary>
        /// Does nothing if the octree exists. Otherwise it is sized to the bounds the parent table
        /// reports for this column, so a parent is required. Each row is read through the indexer,
        /// so GetValue records a dependency and calls Calculate, which returns early once the
        /// script is Calculated or empty.
        /// </summary>
        public void CreateGeoIndex()
        {
            if (_geoIndex == null)
            {
                _geoIndex = new BinarySerializableOctree<RowNumber>(_parentTable.Rows.Bounds(_name));
                var len = Count;
                for (int i = 0; i < len; i++)
                {
                    var val = this[i] as Geometry;
                    // Rows whose value is null or not a Geometry add no entry, so the octree can
                    // hold fewer entries than Count.
                    if (val != null)
                        _geoIndex.Add(val.Bounds(), new RowNumber(i));
                }
            }
        }

        /// <summary>
        /// Touches only the value index, and does nothing when there is none; the octree is not
        /// updated on this path.
        /// </summary>
        public void AddToIndex(object value, int row)
        {
            _columnIndex?.Add(value, row);
        }

        /// <summary>
        /// The != test on object compares references. For example, two separately boxed 5 values
        /// are different references, so the row is removed and re-added under the same value, which
        /// leaves the index unchanged.
        /// </summary>
        public void UpdateRowIndex(object oldVal, object newVal, int row)
        {
            // Don't bother if we're loading... If the table were being update, it would call ReIndex.
            if (_parentTable.Loading)
                return;

            if (oldVal != newVal)
            {
                RemoveFromIndex(oldVal, row);
                AddToIndex(newVal, row);
            }
        }

        /// <summary>
        /// Same steps as UpdateRowIndex: skipped while the table is loading, otherwise remove the
        /// old value and add the new one when the references differ.
        /// </summary>
        public void UpdateIndex(object oldVal, object newVal, int row)
        {
            if (_parentTable.Loading)
                return;
            if (oldVal != newVal)
            {
                RemoveFromIndex(oldVal, row);
                AddToIndex(newVal, row);
            }
        }

        /// <summary>
        /// Does nothing when there is no value index.
        /// </summary>
        public void RemoveFromIndex(object value, int row)
        {
            _columnIndex?.Remove(value, row);
        }

        /// <summary>
        /// Reports true when either index exists. Setting true builds the index that fits the type,
        /// Geometry getting the octree, and a value index that already exists is kept. Setting
        /// false drops both. Either way the model is marked dirty.
        /// </summary>
        public bool Indexed
        {
            get { return _columnIndex != null || _geoIndex != null; }
            set
            {
                if (value)
                {
                    try
                    {
                        // Timing wraps the build and EndTiming sits in finally, so the timer
                        // closes even if indexing throws. The true branch needs a non-null parent
                        // table.
                        _parentTable.Parent?.Model?.StartTiming(this, "Indexing");
                        if (_columnType == typeof(Geometry))
                        {
                            if(_geoIndex == null)
                                CreateGeoIndex();
                        }
                        else
                        {
                            if (_columnIndex == null)
                                CreateIndex();
                        }
                    }
                    finally
                    {
                        _parentTable.Parent?.Model?.EndTiming(this); 
                    }
                }
                else
                {
                    // Both indexes are dropped whatever the type, so after this Indexed reads
                    // false.
                    _columnIndex = null;
                    _geoIndex = null;
                }

                if (_parentTable?.Parent?.Model != null)
                    _parentTable.Parent.Model.Dirty = true;
            }
        }

        #endregion

        #region Naming

        /// <summary>
        /// Recompilation is requested only when the name really changes. NameChanged handlers run
        /// before _name is replaced, so they read the old name from Name and get the new one as the
        /// argument, even when the two are equal.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _parentTable?.MarkNeedsCompile();
                }

                // Raised on every assignment, not only on changes.
                _nameChangedDelegate?.Invoke(this, value);
                _name = value;
                // Keeps the storage column's name equal to the column name; skipped when there is
                // no storage yet.
                _dataFrameColumn?.SetName(_name);
                if (_parentTable?.Parent != null)
                    _parentTable.Parent.Model.Dirty = true;

            }
        }

        /// <summary>
        /// Needs a parent table; ToString depends on it.
        /// </summary>
        public string FullParentName
        {
            get { return _parentTable.FullName(); }
        }

        /// <summary>
        /// Both accessors read the delegate, build the combined or reduced delegate, and swap it in
        /// with CompareExchange. If another thread replaced the delegate in between, the exchange
        /// returns a different value and the loop retries, so concurrent subscriptions are never
        /// lost.
        /// </summary>
        public event NameChangedDelegate NameChanged
        {
            add
            {
                NameChangedDelegate prevHandler;
                NameChangedDelegate newHandler;

                do
                {
                    prevHandler = _nameChangedDelegate;
                    // Delegate.Combine with a null previous value just returns the new handler, so
                    // the first subscription needs no special case.
                    newHandler = (NameChangedDelegate)Delegate.Combine(prevHandler, value);
                } while (prevHandler != System.Threading.Interlocked.CompareExchange(ref _nameChangedDelegate, newHandler, prevHandler));
            }
            remove
            {
                NameChangedDelegate prevHandler;
                NameChangedDelegate newHandler;

                do
                {
                    prevHandler = _nameChangedDelegate;
                    // Removing a handler that is not subscribed returns the same delegate, so the
                    // exchange succeeds and nothing changes.
                    newHandler = (NameChangedDelegate)Delegate.Remove(prevHandler, value);
                } while (prevHandler != System.Threading.Interlocked.CompareExchange(ref _nameChangedDelegate, newHandler, prevHandler));
            }
        }

        #endregion

        #region Metadata

        /// <summary>
        /// Unlike Color and BackColor, this setter marks the model dirty when there is a parent
        /// model.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                if (_parentTable?.Parent != null)
                    _parentTable.Parent.Model.Dirty = true;
            }
        }

        /// <summary>
        /// Written as a single ARGB integer and read back with Color.FromArgb when ReadVersion is
        /// at least 14; the setter does not mark the model dirty.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public Color BackColor
        {
            get { return _backcolor; }
            set { _backcolor = value; }
        }


        #endregion

        #region Data Type Management

        /// <summary>
        /// The getter scans TypeNameMap for the current type and returns null when the type is not
        /// in it, as can happen after the DataFrameColumn constructor. The setter looks up the
        /// label ignoring case, so "text" selects string, and throws KeyNotFoundException for an
        /// unknown label.
        /// </summary>
        public string TypeName
        {
            get 
            {
                foreach (var m in TypeNameMap)
                {
                    if (m.Value == _columnType)
                        return m.Key;
                }

                // Shouldn't happen unless TypeNameMap is incomplete!
                return null;   
            }
            set { Type = TypeNameMap[value]; }
        }

        /// <summary>
        /// Setting the current type returns before any work, so storage and the dirty flag stay
        /// untouched. Any other type must be in TypeNameMap or an exception is thrown before any
        /// state changes.
        /// </summary>
        public Type Type
        {
            get { return _columnType; }
            set
            {
                if (value != _columnType)
                {
                    if (!TypeNameMap.ContainsValue(value))
                        throw new Exception("Reference to invalid type: " + value.Name);
                }
                else
                    return;
                    
                // Existing values are not converted. For example, changing a 100-row int column to
                // string leaves 100 null strings.
                ChangeType(value);

                if(_parentTable?.Parent != null)
                    _parentTable.Parent.Model.Dirty = true;
            }
        }

        /// <summary>
        /// _columnType is set first because ConvertColumn chooses the storage class from it. The
        /// new storage has the old length, or zero when there was none, filled with nulls. Indexes
        /// are not rebuilt here.
        /// </summary>
        private void ChangeType(Type newType)
        {
            _columnType = newType;
            DataFrameColumn newColumn;
            var len = _dataFrameColumn?.Length ?? 0;

            // append the requested number of nulls...
            newColumn = ConvertColumn(len);

            // Without a parent the field takes the storage directly; with one, the table installs
            // it.
            if (_parentTable == null)
                _dataFrameColumn = newColumn;
            else
                _parentTable.ReplaceFrameColumn(this, newColumn);
        }

        /// <summary>
        /// Chooses the storage class from the Parquet field's CLR type and copies the field data
        /// into it. Types not listed, including the unsigned ones and byte, throw
        /// NotSupportedException. The result has no parent, so the caller must attach it to a
        /// table.
        /// </summary>
        static internal Column FromParquetColumn(DataColumn dataColumn)
        {
            var clrType = dataColumn.Field.ClrType;
            var col = dataColumn.Field.Name;

            DataFrameColumn newCol;
            if (clrType == typeof(int))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<int>());
            else if (clrType == typeof(short))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<short>());
            else if (clrType == typeof(sbyte))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<sbyte>());
            else if (clrType == typeof(long))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<long>());
            else if (clrType == typeof(bool))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<bool>());
            else if (clrType == typeof(decimal))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<decimal>());
            else if (clrType == typeof(double))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<double>());
            else if (clrType == typeof(float))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<float>());
            else if (clrType == typeof(string))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<string>());
            else if (clrType == typeof(char))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<char>());
            else if (clrType == typeof(DateTime))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<DateTime>());
            else if (clrType == typeof(TimeSpan))
                newCol = DataFrameColumn.Create(col, dataColumn.Data.Cast<TimeSpan>());
            else if (clrType == typeof(Geometry))
                newCol = new GeometryDataFrameColumn(col, dataColumn.Data.Cast<Geometry>());
            else
                throw new NotSupportedException($"Type '{clrType}' unsupported");

            // Goes through the DataFrameColumn constructor, so name and type come from the storage
            // just built.
            return new Column(newCol);
        }

        /// <summary>
        /// Builds all-null storage of the current type with appendCount rows, under the current
        /// name. It covers every type in TypeNameMap, so ChangeType succeeds for any type the Type
        /// setter accepts.
        /// </summary>
        internal DataFrameColumn ConvertColumn(long appendCount)
        {
            DataFrameColumn newColumn;

            if (_columnType == typeof(int))
                newColumn = new Int32DataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(uint))
                newColumn = new UInt32DataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(short))
                newColumn = new Int16DataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(ushort))
                newColumn = new UInt16DataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(sbyte))
                newColumn = new SByteDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(byte))
                newColumn = new ByteDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(long))
                newColumn = new Int64DataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(ulong))
                newColumn = new UInt64DataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(bool))
                newColumn = new BooleanDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(decimal))
                newColumn = new DecimalDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(double))
                newColumn = new DoubleDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(float))
                newColumn = new SingleDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(string))
                newColumn = new StringDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(char))
                newColumn = new CharDataFrameColumn(_name, appendCount);
            else if (_columnType == typeof(DateTime))
                newColumn = new PrimitiveDataFrameColumn<DateTime>(_name, appendCount);
            else if (_columnType == typeof(TimeSpan))
                newColumn = new PrimitiveDataFrameColumn<TimeSpan>(_name, appendCount);
            else if (_columnType == typeof(Geometry))
                newColumn = new GeometryDataFrameColumn(_name, appendCount);
            else
                throw new NotSupportedException($"Type '{_columnType}' is not supported on dataframes");

            // Repeats the name already passed to the constructor, leaving the storage name equal
            // to _name.
            newColumn.SetName(_name);

            return newColumn;
        }

        /// <summary>
        /// Builds storage from boxed values by unboxing each one to the nullable target type. Each
        /// element must be null or exactly the target type: a boxed long in an int column throws
        /// InvalidCastException. The unsigned types are not handled and throw
        /// NotSupportedException.
        /// </summary>
        internal DataFrameColumn ConvertColumn(IEnumerable<object> enumerable)
        {
            DataFrameColumn newColumn;

            if (_columnType == typeof(int))
                newColumn = new Int32DataFrameColumn(_name, enumerable.Select(x => (int?)x));
            else if (_columnType == typeof(short))
                newColumn = new Int16DataFrameColumn(_name, enumerable.Select(x => (short?)x));
            else if (_columnType == typeof(sbyte))
                newColumn = new SByteDataFrameColumn(_name, enumerable.Select(x => (sbyte?)x));
            else if (_columnType == typeof(long))
                newColumn = new Int64DataFrameColumn(_name, enumerable.Select(x => (long?)x));
            else if (_columnType == typeof(bool))
                newColumn = new BooleanDataFrameColumn(_name, enumerable.Select(x => (bool?)x));
            else if (_columnType == typeof(decimal))
                newColumn = new DecimalDataFrameColumn(_name, enumerable.Select(x => (decimal?)x));
            else if (_columnType == typeof(double))
                newColumn = new DoubleDataFrameColumn(_name, enumerable.Select(x => (double?)x));
            else if (_columnType == typeof(float))
                newColumn = new SingleDataFrameColumn(_name, enumerable.Select(x => (float?)x));
            else if (_columnType == typeof(string))
                newColumn = new StringDataFrameColumn(_name, enumerable.Select(x => (string)x));
            else if (_columnType == typeof(char))
                newColumn = new CharDataFrameColumn(_name, enumerable.Select(x => (char?)x));
            else if (_columnType == typeof(DateTime))
                newColumn = new PrimitiveDataFrameColumn<DateTime>(_name, enumerable.Select(x => (DateTime?)x));
            else if (_columnType == typeof(TimeSpan))
                newColumn = new PrimitiveDataFrameColumn<TimeSpan>(_name, enumerable.Select(x => (TimeSpan?)x));
            else if (_columnType == typeof(Geometry))
                newColumn = new GeometryDataFrameColumn(_name, enumerable.Select(x => (Geometry)x));
            else
                throw new NotSupportedException($"Type '{_columnType}' is not supported on dataframes");

            newColumn.SetName(_name);

            return newColumn;
        }

        /// <summary>
        /// Needs a parent table, because FullParentName calls its FullName.
        /// </summary>
        public override string ToString()
        {
            return FullParentName + "." + Name;
        }

        /// <summary>
        /// Creates storage of the current type with rows null slots, then copies from the current
        /// storage. For example, rows 10 over 4 existing values copies 4 and leaves 6 null, while
        /// rows 3 copies 3. It needs existing storage and does not handle the unsigned or Geometry
        /// types.
        /// </summary>
        internal DataFrameColumn ConvertColumn(int rows)
        {
            DataFrameColumn newColumn;

            if (_columnType == typeof(int))
                newColumn = new Int32DataFrameColumn(_name, rows);
            else if (_columnType == typeof(short))
                newColumn = new Int16DataFrameColumn(_name, rows);
            else if (_columnType == typeof(sbyte))
                newColumn = new SByteDataFrameColumn(_name, rows);
            else if (_columnType == typeof(long))
                newColumn = new Int64DataFrameColumn(_name, rows);
            else if (_columnType == typeof(bool))
                newColumn = new BooleanDataFrameColumn(_name, rows);
            else if (_columnType == typeof(decimal))
                newColumn = new DecimalDataFrameColumn(_name, rows);
            else if (_columnType == typeof(double))
                newColumn = new DoubleDataFrameColumn(_name, rows);
            else if (_columnType == typeof(float))
                newColumn = new SingleDataFrameColumn(_name, rows);
            else if (_columnType == typeof(string))
                newColumn = new StringDataFrameColumn(_name, rows);
            else if (_columnType == typeof(char))
                newColumn = new CharDataFrameColumn(_name, rows);
            else if (_columnType == typeof(DateTime))
                newColumn = new PrimitiveDataFrameColumn<DateTime>(_name, rows);
            else if (_columnType == typeof(TimeSpan))
                newColumn = new PrimitiveDataFrameColumn<TimeSpan>(_name, rows);
            else
                throw new NotSupportedException($"Type '{_columnType}' is not supported on dataframes");

            // The name is set again so the storage name matches _name.
            newColumn.SetName(_name);

            // copy the data from the original column...
            if (rows > _dataFrameColumn.Length)
                rows = (int)_dataFrameColumn.Length;
            // The copy runs only up to the clamped bound, and each value passes through the object
            // indexer, so it must fit the new storage type.
            for (long i = 0; i < rows; i++)
                newColumn[i] = _dataFrameColumn[i];

            return newColumn;
        }

        #endregion

        #region DataFrame Management

        /// <summary>
        /// Storage is dropped first so that ChangeType sees length 0 and creates empty storage of
        /// the same type. ChangeType is called directly because the Type setter returns early when
        /// the type is unchanged. Needs a parent model.
        /// </summary>
        public void Clear()
        {
            _dataFrameColumn = null;

            // An existing value index is replaced by an empty one so it matches the empty storage;
            // the octree is left as it was.
            if (_columnIndex != null)
                _columnIndex = new ColumnIndex(Type);

            ChangeType(_columnType);
            _parentTable.Parent.Model.Dirty = true;
        }


        #endregion

        #region Parent Management

        public Table Parent
        {
            get { return _parentTable; }
        }

        /// <summary>
        /// Only re-points the parent; storage is not moved and the model is not marked dirty.
        /// </summary>
        internal void SetParent(Table table)
        {
            _parentTable = table;
        }


        #endregion

        // Formulas / Scripting

        #region Scripting

        public Script Script
        {
            get { return _script; }
        }

        /// <summary>
        /// Whitespace-only code counts as no script, and Calculate then returns at once without
        /// changing state.
        /// </summary>
        public bool HasScript
        {
            get { return !string.IsNullOrWhiteSpace(_script.Code); }
        }

        /// <summary>
        /// Needs a parent table with a model whenever the script code changes.
        /// </summary>
        private void ScriptCodeChanged(object sender, EventArgs e)
        {
            _parentTable.Parent.Model.Dirty = true;
        }
        
        /// <summary>
        /// Hooked by the DataFrameColumn constructor; it has the same effect as ScriptCodeChanged
        /// and the same need for a parent model.
        /// </summary>
        private void DataFrameColumnChanged(object sender, EventArgs e)
        {
            _parentTable.Parent.Model.Dirty = true;
        }

        /// <summary>
        /// The table is marked for recompilation only when the code really changes, but the frame
        /// cache is cleared on every assignment.
        /// </summary>
        public string ScriptCode
        {
            get { return _script.Code; }
            set
            {
                if (value != _script.Code)
                {
                    _parentTable?.MarkNeedsCompile();
                }

                _dataFrameCache = null;
                _script.Code = value;

            }
        }

        #endregion

        #region Calculation

        /// <summary>
        /// Returns the same field as ColumnError: the last error from calculating or reindexing, or
        /// null after a clean run.
        /// </summary>
        public Exception CalculationException
        {
            get { return _exception; }
        }

        public Exception ColumnError
        {
            get { return _exception; }
        }

        /// <summary>
        /// The table's own script is calculated first if it is NotCalculated, and this returns at
        /// once while the table is calculating. The group's row is then calculated first unless it
        /// is calculating. Last comes the full-column run, which itself returns early once this
        /// column is Calculated.
        /// </summary>
        public void Calculate()
        {
            if (_parentTable.Script.CalculationState == Script.CalculationStateEnum.NotCalculated)
                _parentTable.Calculate();
            else if (_parentTable.Script.CalculationState == Script.CalculationStateEnum.Calculating)
                return;

            // If no entry matches CalculationGroup, the group step is skipped and only the column
            // runs.
            if (_parentTable.TableRows.TryGetValue(CalculationGroup, out var tableRow))
            {
                if (tableRow.Script.CalculationState == Script.CalculationStateEnum.Calculating)
                {
                    return;
                }
                tableRow.Calculate();
            }
            Calculate(0, 0);
        }

        /// <summary>
        /// Resetting the state lets Calculate(0, 0) get past its Calculated check and run every row
        /// again, unless the table is itself calculating.
        /// </summary>
        public void ReCalculate()
        {
            _script.CalculationState = Script.CalculationStateEnum.NotCalculated;
            Calculate();
        }

        /// <summary>
        /// count 0 means every row of the parent table. Otherwise count is turned into an exclusive
        /// end: start 5 and count 3 gives end 8, covering rows 5, 6 and 7. Only the full (0, 0)
        /// request is skipped when already Calculated; explicit ranges always run.
        /// </summary>
        public void Calculate(int start = 0, int count = 0)
        {
            if(!HasScript)
                return;

            // lockTaken tells the finally block whether Enter succeeded. The monitor is
            // re-entrant, so a formula on the same thread that reads this column again gets past
            // the lock and finds the Calculating state.
            var lockTaken = false;
            System.Threading.Monitor.Enter(_script, ref lockTaken);
            var timingStarted = false;
            try
            {
                // This return happens after the lock and before timing starts, so the finally
                // block releases the lock and emits no EndTiming.
                if (_script.CalculationState == Script.CalculationStateEnum.Calculated && start == 0 && count == 0)
                    return;

                // Skipped when there is no parent table; when there is one, its Parent must not be
                // null.
                _parentTable?.Parent.Model.StartTiming($"Calculating {FullParentName}.{Name} on Thread {System.Threading.Thread.CurrentThread.ManagedThreadId}");
                timingStarted = true;
                if (_script.CalculationState == Script.CalculationStateEnum.Calculating)
                {
                    // blocking while waiting for calculation indicates a circular reference, flag this and start over
                    _script.CalculationState = Script.CalculationStateEnum.NotCalculated;
                    // The state is reset before the throw, so the next call starts fresh. The
                    // throw leaves this call, and the outer row evaluation that re-entered catches
                    // it as that row's failure.
                    _exception = new Exception($"The column '{_name}' cannot be calculated due to a circular reference on the table '{Parent.Name}'");
                    throw _exception;
                }
                else
                {
                    // The previous error is cleared because workers treat a null _exception as
                    // permission to keep going.
                    _dataFrameCache = null;
                    _exception = null;
                    // Checked again under the lock, since ScriptCode can change without taking it
                    // while this thread waited.
                    if (HasScript)
                    {
                        try
                        {
                            _script.CalculationState = Script.CalculationStateEnum.Calculating;

                            if (count == 0)
                                count = (int)Parent.RowCount;
                            else
                                count += start;

                            // Uses the ambient Model.TheCalculationContext when one exists,
                            // otherwise a new context on the model. It then records this column as
                            // a dependency of whatever is currently being computed.
                            var calcContext = Model.TheCalculationContext ?? new CalculationContext(_parentTable.Parent.Model);
                            calcContext.AddDependencyToCurrent(this);

                            if (MaxParallelism != 0)
                            {
                                // Created once and shared by both parallel loops below.
                                var prma = new ParallelOptions { MaxDegreeOfParallelism = MaxParallelism };

                                // An empty table gives count 0 and runs no rows. Each worker gets
                                // its own CalculationContext from the init delegate, and the final
                                // delegate does nothing.
                                if (count > 0)
                                {
                                    // the first row has to run by iself, so that assembly compilation doesn't stomp and hang the process
                                    Parallel.For(start, start + 1, prma,
                                        () => new CalculationContext(_parentTable.Parent.Model), (i, state, ctx) =>
                                        {
                                            // ExecuteStep returns the context so Parallel.For
                                            // hands it to the worker's next iteration.
                                            return ExecuteStep(i, state, ctx);
                                        },
                                        x => { });

                                    // The remaining rows run only if the first row succeeded. They
                                    // run from start+1 up to the exclusive end, for example 1 to
                                    // 999 after row 0 of a 1000-row table.
                                    if (_exception == null)
                                    {
                                        // Once the first row is calc'ed, the generated assembly will exist, so run the remainder in parallel
                                        Parallel.For(start + 1, count, prma,
                                            () => new CalculationContext(_parentTable.Parent.Model), (i, state, ctx) =>
                                            {
                                                return ExecuteStep(i, state, ctx);
                                            },
                                            x => { });
                                    }
                                }
                                // ExecuteStep only records a failure; the model hears about it
                                // once, here, after both loops finish.
                                if (_exception != null)
                                {
                                    _parentTable.Parent.Model.AddErrorToCurrent(this, _exception);
                                }
                            }
                            else
                            {
                                // Single-threaded path: one Row is created up front and only its
                                // index changes below.
                                var r = new Row(Parent, 0, null);
                                Script.ExeContext.Row = r; // keep pointing to the same instance, just change the index.

                                try
                                {
                                    // Pushing this column makes values read during each formula
                                    // count as its dependencies. The pop in finally runs on
                                    // cancellation and on errors too.
                                    calcContext.PushCurrentDependencyObject(this);
                                    for (var i = start; i < count; i++)
                                    {
                                        // Checked before every row. The exception escapes to the
                                        // outer catch, which stores it in _exception, so a
                                        // cancelled run ends Calculated with an error and skips
                                        // ReIndex.
                                        if (Parent.Parent.Model.CalculationCancelRequested)
                                        {
                                            throw new CalculationCancelledException();
                                        }
                                        try
                                        {
                                            r.Index = i;
                                            // The result goes through SetValue, so conversion,
                                            // index upkeep and dirty marking match a manual edit.
                                            SetValue(i, Script.ExeContext.GetThreadContext().Calculate());

                                        }
                                        catch (Exception ex)
                                        {
                                            // Row numbers in the message are 1-based, so index 4
                                            // is reported as row 5. The loop stops at the first
                                            // failure, and later rows keep their earlier values.
                                            ex = new ColumnCalculationException($"Failed to calculate row {i + 1}: {ex.Message}",
                                                  ex, i + 1);

                                            _parentTable.Parent.Model.AddErrorToCurrent(this, ex);
                                            _exception = ex;
                                            break;
                                        }
                                    }
                                }
                                finally
                                {
                                    calcContext.PopCurrentDependencyObject();
                                }
                            }
                            // Set even when a row failed, because the failures above are handled
                            // without leaving this block.
                            Changed = true;

                        }
                        catch (Exception ex)
                        {
                            // Catches what escapes the row loops, such as cancellation or a
                            // failure to build the context. It is stored but not reported to the
                            // model here.
                            _exception = ex;
                        }
                        finally
                        {
                            // The column is marked Calculated even after a failure, so later
                            // Calculate() calls do not retry until ReCalculate or a state reset;
                            // the error stays readable through CalculationException.
                            _script.CalculationState = Script.CalculationStateEnum.Calculated;
                        }

                        // Indexes are rebuilt only after a clean run, because storage may be
                        // half-written after a failure.
                        if (_exception == null)
                        {
                            try
                            {
                                ReIndex();
                            }
                            catch (Exception ex)
                            {
                                _exception = ex;
                            }

                            // A reindexing failure is reported to the model like a row failure.
                            if (_exception != null)
                            {
                                _parentTable.Parent.Model.AddErrorToCurrent(this, _exception);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The monitor is released here only while still held.
                if (lockTaken && System.Threading.Monitor.IsEntered(_script))
                {
                    System.Threading.Monitor.Exit(_script);
                }

                // EndTiming runs only if StartTiming did, so the early returns leave no unmatched
                // timing call.
                if (timingStarted)
                {
                    _parentTable?.Parent.Model.EndTiming($"{FullParentName}.{Name} Calc");
                }
            }
        }

        /// <summary>
        /// Parallel.For calls this once per row. It returns without calculating when the loop is
        /// stopping or cancellation was requested, and it stops the loop when another worker has
        /// recorded an error. Each row gets a new Row on the thread's execution context. The
        /// formula is evaluated outside the lock, so only the write is serialized.
        /// </summary>
        private CalculationContext ExecuteStep(int i, System.Threading.Tasks.ParallelLoopState state, CalculationContext ctx)
        {
            // A parallel cancellation just skips the remaining rows without recording an error, so
            // Calculate treats the run as clean and reindexes.
            if (state.IsStopped || Parent.Parent.Model.CalculationCancelRequested)
                return ctx; // already stopped or cancelled

            // Pointing the ambient context at this worker's context makes dependencies from this
            // row's formula go there.
            Model.TheCalculationContext = ctx;

            // Once any worker has failed, the others stop at their next row instead of writing
            // more values.
            if (_exception != null)
            {
                state.Stop();
                return ctx;
            }
            try
            {
                var row = new Row(Parent, i, null);
                var t = Script.ExeContext.GetThreadContext();
                t.Row = row;
                var value = t.Calculate();
                // The column's storage (values, null bits, row index) takes one writer at a time.
                lock (this)
                    SetValue(i, value);
            }
            catch (Exception ex)
            {
                // Stop prevents new iterations, but rows already running still finish. When
                // several rows fail at once, the last one to assign _exception is the error that
                // gets reported.
                state.Stop();
                ex = new ColumnCalculationException($"Failed to calculate row {i + 1}: {ex.Message}",
                                      ex, i + 1);
                _exception = ex;
            }
            return ctx;
        }


        #endregion

        #region Data Interface

        /// <summary>
        /// Reading goes through GetValue, which records a dependency and calls Calculate. Writing
        /// goes through SetValue, which converts the value and updates the index.
        /// </summary>
        public object this[int rowIndex]
        {
            get
            {
                return GetValue(rowIndex);
            }

            set
            {
                SetValue(rowIndex, value);
            }
        }

        /// <summary>
        /// Fills nulls in place in storage. It bypasses SetValue, so the index, Changed, the frame
        /// cache and the dirty flag are not touched.
        /// </summary>
        public void ReplaceNulls(object value)
        {
            _dataFrameColumn.FillNulls(value, true);
        }

        /// <summary>
        /// Records this column as a dependency of the current calculation and makes sure the column
        /// is calculated before returning the raw stored value; an out-of-range index throws from
        /// the storage.
        /// </summary>
        public object GetValue(int index)
        {
            Model.TheCalculationContext?.AddDependencyToCurrent(this);
            Calculate();
            return _dataFrameColumn[index];
        }

        /// <summary>
        /// Raw read with no dependency tracking and no Calculate, which is why CreateIndex uses it.
        /// </summary>
        public object CurrentValue(int index)
        {
            return _dataFrameColumn[index];
        }

        /// <summary>
        /// The previous raw value is read first so the index entry can be moved. Index upkeep is
        /// skipped while this column's group is calculating, and UpdateRowIndex also skips it while
        /// the table is loading. Needs a parent table.
        /// </summary>
        public void SetValue(int index, object value)
        {
            var prevVal = _dataFrameColumn[index];

            // The value is converted to the column's storage type before the write, so the stored
            // value and the value given to the index match.
            var newVal = Table.ConvertForColumn(this, value);
            _dataFrameColumn[index] = newVal;
   
            if(!_parentTable.IsCalculatingGroup(CalculationGroup))
                UpdateRowIndex(prevVal, newVal, index);

            Changed = true;
            _dataFrameCache = null;

            if (_parentTable.Parent?.Model != null)
                _parentTable.Parent.Model.Dirty = true;
        }

        /// <summary>
        /// Grows storage by count null rows. The indexes get no entries for the new rows.
        /// </summary>
        public void AppendNulls(int count)
        {
            AppendNulls(_dataFrameColumn, count);
            _dataFrameCache = null;
            if (_parentTable.Parent != null)
                _parentTable.Parent.Model.Dirty = true;
        }

        /// <summary>
        /// Picks the storage class by type test. Primitive storage is cast to
        /// PrimitiveDataFrameColumn&lt;T&gt; to reach AppendMany(null, count), while string and
        /// Geometry storage append one null per row. A count of 0 appends nothing, and any other
        /// storage class throws NotSupportedException.
        /// </summary>
        public static void AppendNulls(DataFrameColumn col, int count)
        {
            if (col is Int32DataFrameColumn int32DataFrameColumn)
                ((PrimitiveDataFrameColumn<int>)int32DataFrameColumn).AppendMany(null, count);
            else if (col is UInt32DataFrameColumn uInt32DataFrameColumn)
                ((PrimitiveDataFrameColumn<uint>)uInt32DataFrameColumn).AppendMany(null, count);
            else if (col is Int16DataFrameColumn int16DataFrameColumn)
                ((PrimitiveDataFrameColumn<short>)int16DataFrameColumn).AppendMany(null, count);
            else if (col is UInt16DataFrameColumn uInt16DataFrameColumn)
                ((PrimitiveDataFrameColumn<ushort>)uInt16DataFrameColumn).AppendMany(null, count);
            else if (col is SByteDataFrameColumn sByteDataFrameColumn)
                ((PrimitiveDataFrameColumn<sbyte>)sByteDataFrameColumn).AppendMany(null, count);
            else if (col is ByteDataFrameColumn byteDataFrameColumn)
                ((PrimitiveDataFrameColumn<byte>)byteDataFrameColumn).AppendMany(null, count);
            else if (col is Int64DataFrameColumn int64DataFrameColumn)
                ((PrimitiveDataFrameColumn<long>)int64DataFrameColumn).AppendMany(null, count);
            else if (col is UInt64DataFrameColumn uInt64DataFrameColumn)
                ((PrimitiveDataFrameColumn<ulong>)uInt64DataFrameColumn).AppendMany(null, count);
            else if (col is DecimalDataFrameColumn decimalDataFrameColumn)
                ((PrimitiveDataFrameColumn<decimal>)decimalDataFrameColumn).AppendMany(null, count);
            else if (col is DoubleDataFrameColumn doubleDataFrameColumn)
                ((PrimitiveDataFrameColumn<double>)doubleDataFrameColumn).AppendMany(null, count);
            else if (col is SingleDataFrameColumn singleDataFrameColumn)
                ((PrimitiveDataFrameColumn<float>)singleDataFrameColumn).AppendMany(null, count);
            else if (col is StringDataFrameColumn stringDataFrameColumn)
            {
                // StringDataFrameColumn is not a PrimitiveDataFrameColumn, so nulls are appended
                // one at a time.
                for (var i = 0; i < count; i++)
                    stringDataFrameColumn.Append(null);
            }
            else if (col is BooleanDataFrameColumn booleanDataFrameColumn)
                ((PrimitiveDataFrameColumn<bool>)booleanDataFrameColumn).AppendMany(null, count);
            else if (col is CharDataFrameColumn charDataFrameColumn)
                ((PrimitiveDataFrameColumn<char>)charDataFrameColumn).AppendMany(null, count);
            else if (col is PrimitiveDataFrameColumn<DateTime> dateTimeDataFrameColumn)
                dateTimeDataFrameColumn.AppendMany(null, count);
            else if (col is PrimitiveDataFrameColumn<TimeSpan> timeSpanDataFrameColumn)
                timeSpanDataFrameColumn.AppendMany(null, count);
            else if (col is GeometryDataFrameColumn geometryDataFrameColumn)
            {
                for (var i = 0; i < count; i++)
                    geometryDataFrameColumn.Append(null);
            }
            else
                throw new NotSupportedException($"Type '{col.DataType}' is not supported on dataframes");
        }

        /// <summary>
        /// Raw storage length, with no calculation; it throws when there is no storage.
        /// </summary>
        public long Count
        {
            get { return _dataFrameColumn.Length; }
        }

        /// <summary>
        /// Lazy: each element goes through the indexer, so the first one taken can trigger
        /// Calculate. Count is read again on every step.
        /// </summary>
        public IEnumerable<object> Members
        {
            get
            {
                for (var i = 0; i < Count; i++)
                    yield return this[i];
            }
        }

        /// <summary>
        /// Both bounds are inclusive, tested with IsGreaterThanOrEqual and IsLessThanOrEqual, and
        /// null values are skipped. Values come through the indexer, so calculation runs first.
        /// </summary>
        public IEnumerable<object> MembersInRange(object min, object max)
        {
            for (int i = 0; i < Count; i++)
            {
                var val = this[i];
                if (val != null && val.IsGreaterThanOrEqual(min) && val.IsLessThanOrEqual(max))
                    yield return val;
            }
        }

        /// <summary>
        /// The field order here is the contract with Read, which reads the same fields in the same
        /// order. Cell values are not written, only index contents. The lookup item count comes
        /// before the Value, DisplayValue, Description triples.
        /// </summary>
        public void Write(BinaryWriter w)
        {
            // Security is always first; Read starts with Security.Read.
            Security.Write(w);
            w.Write(ReadOnly);
            w.Write(Index);
            w.Write(_id.ToString());
            w.Write(_name);
            w.Write(Group);
            w.Write(CalculationGroup);
            w.Write(Description);
            // BinaryWriter rejects a null string, so the column type must be in TypeNameMap when
            // it is written.
            w.Write(TypeName);
            // Written before the script so Read knows, before reaching the index contents at the
            // end, whether to create empty indexes to load into.
            w.Write(Indexed);
            _script.Write(w);
            w.Write(LookupTable);
            w.Write(LookupValueColumn);
            w.Write(LookupDisplayColumn);
            w.Write(RestrictToLookupList);
            w.Write(Format);
            w.Write(Color.ToArgb());
            w.Write(BackColor.ToArgb());
            w.Write(LookupItems.Count);

            foreach (var li in LookupItems)
            {
                w.Write(li.Value);
                w.Write(li.DisplayValue);
                w.Write(li.Description);
            }

            // The type tag comes from the storage class, and each Write is null-conditional.
            // Storage classes not listed, such as the unsigned ones, throw NotSupportedException.
            if (Indexed)
            {
                if (_dataFrameColumn is Int32DataFrameColumn)
                    _columnIndex?.Write(w, typeof(int));
                else if (_dataFrameColumn is Int16DataFrameColumn)
                    _columnIndex?.Write(w, typeof(short));
                else if (_dataFrameColumn is SByteDataFrameColumn)
                    _columnIndex?.Write(w, typeof(sbyte));
                else if (_dataFrameColumn is Int64DataFrameColumn)
                    _columnIndex?.Write(w, typeof(long));
                else if (_dataFrameColumn is DecimalDataFrameColumn)
                    _columnIndex?.Write(w, typeof(decimal));
                else if (_dataFrameColumn is DoubleDataFrameColumn)
                    _columnIndex?.Write(w, typeof(double));
                else if (_dataFrameColumn is SingleDataFrameColumn)
                    _columnIndex?.Write(w, typeof(float));
                else if (_dataFrameColumn is BooleanDataFrameColumn)
                    _columnIndex?.Write(w, typeof(bool));
                else if (_dataFrameColumn is StringDataFrameColumn)
                    _columnIndex?.Write(w, typeof(string));
                else if (_dataFrameColumn is CharDataFrameColumn)
                    _columnIndex?.Write(w, typeof(char));
                else if (_dataFrameColumn is PrimitiveDataFrameColumn<DateTime>)
                    _columnIndex?.Write(w, typeof(DateTime));
                else if (_dataFrameColumn is PrimitiveDataFrameColumn<TimeSpan>)
                    _columnIndex?.Write(w, typeof(TimeSpan));
                else if (_dataFrameColumn is GeometryDataFrameColumn)
                    _geoIndex?.Write(w);

                else throw new NotSupportedException($"Type '{_columnType}' is not supported on dataframes");

            }
            // Documentation and Source come last; Read takes them only when ReadVersion is at
            // least 4 and 24 respectively.
            w.Write(_documentation);
            w.Write(Source);
        }

        /// <summary>
        /// Reverses Write. Each conditional field is read when the column has no parent model, or
        /// when the model's ReadVersion meets the field's threshold. Setting TypeName runs
        /// ChangeType when the type differs, so storage of the right type exists before any inline
        /// cell data.
        /// </summary>
        public void Read(BinaryReader r)
        {
            Security.Read(r);
            // With no parent model every conditional field is expected, so a parentless column
            // must be read from a stream that has all of them.
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 10)
            {
                ReadOnly = r.ReadBoolean();
            }
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 8)
            {
                Index = r.ReadInt32();
            }
            _id = new UniqueId(r.ReadString());
            // Assigned to the field directly, so no NameChanged event fires and no recompilation
            // is requested.
            _name = r.ReadString();
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 7)
            {
                Group = r.ReadString();
            }
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 23)
            {
                CalculationGroup = r.ReadString();
            }
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 13)
            {
                Description = r.ReadString();
            }
            // Storage is rebuilt only if the type differs; a column that already has this type
            // keeps its storage.
            TypeName = r.ReadString();
            // Only kept for now; it is acted on after the lookup block, where Write put the index
            // contents.
            var indexed = r.ReadBoolean();

            _script.Read(r);

            // The lookup block needs ReadVersion above 10, Format above 11, and the colors at
            // least 14.
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion > 10)
            {
                LookupTable = r.ReadString();
                LookupValueColumn = r.ReadString();
                LookupDisplayColumn = r.ReadString();
                RestrictToLookupList = r.ReadBoolean();
                if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion > 11)
                {
                    Format = r.ReadString();
                }

                if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 14)
                {
                    Color = Color.FromArgb(r.ReadInt32());
                    BackColor = Color.FromArgb(r.ReadInt32());
                }

                var count = r.ReadInt32();
                // The list is cleared before refilling so items read now replace any held before.
                LookupItems.Clear();
                for (var i = 0; i < count; i++)
                {
                    var li = new LookupItem();
                    li.Value = r.ReadString();
                    li.DisplayValue = r.ReadString();
                    li.Description = r.ReadString();
                    LookupItems.Add(li);
                }
            }

            // Only empty index shells are made here, with the octree given an empty bounding box;
            // their contents are read from the stream below.
            if (indexed)
            {
                if (Type == typeof(Geometry))
                    _geoIndex = new BinarySerializableOctree<RowNumber>(new BoundingBox { Empty = true });
                else
                    _columnIndex = new ColumnIndex(Type);
            }
            // Inline cell data is read only when a parent model reports ReadVersion below 19, so a
            // parentless column never takes this branch. Each cell is a presence flag followed,
            // when true, by its value.
            if (_parentTable?.Parent != null && _parentTable.Parent.Model.ReadVersion < 19)
            {
                var count = r.ReadInt64();
                if (_dataFrameColumn is Int32DataFrameColumn int32DataFrameColumn)
                {
                    // Empty storage first gets count nulls so the indexed writes below have slots.
                    // Storage that already has rows is overwritten from row 0.
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<int>)int32DataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        // A false flag marks a null cell, and no value bytes follow it.
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<int>)int32DataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<int>)int32DataFrameColumn)[i] = r.ReadInt32();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(int));
                }
                else if (_dataFrameColumn is Int16DataFrameColumn int16DataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<short>)int16DataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<short>)int16DataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<short>)int16DataFrameColumn)[i] = r.ReadInt16();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(short));
                }
                else if (_dataFrameColumn is SByteDataFrameColumn sByteDataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<sbyte>)sByteDataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<sbyte>)sByteDataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<sbyte>)sByteDataFrameColumn)[i] = r.ReadSByte();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(byte));
                }
                else if (_dataFrameColumn is Int64DataFrameColumn int64DataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<long>)int64DataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<long>)int64DataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<long>)int64DataFrameColumn)[i] = r.ReadInt64();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(long));
                }
                else if (_dataFrameColumn is BooleanDataFrameColumn booleanDataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<bool>)booleanDataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<bool>)booleanDataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<bool>)booleanDataFrameColumn)[i] = r.ReadBoolean();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(long));
                }
                else if (_dataFrameColumn is DecimalDataFrameColumn decimalDataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<decimal>)decimalDataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<decimal>)decimalDataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<decimal>)decimalDataFrameColumn)[i] = r.ReadDecimal();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(decimal));
                }
                else if (_dataFrameColumn is DoubleDataFrameColumn doubleDataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<double>)doubleDataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<double>)doubleDataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<double>)doubleDataFrameColumn)[i] = r.ReadDouble();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(double));
                }
                else if (_dataFrameColumn is SingleDataFrameColumn singleDataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<float>)singleDataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<float>)singleDataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<float>)singleDataFrameColumn)[i] = r.ReadSingle();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(float));
                }
                else if (_dataFrameColumn is StringDataFrameColumn stringDataFrameColumn)
                {
                    // Strings are appended directly into empty storage instead of being pre-filled
                    // with nulls.
                    if (_dataFrameColumn.Length == 0)
                    {
                        for (var i = 0L; i < count; i++)
                        {
                            if (!r.ReadBoolean())
                                stringDataFrameColumn.Append(null);
                            else
                                stringDataFrameColumn.Append(r.ReadString());
                        }
                    }
                    else
                    {
                        for (var i = 0L; i < count; i++)
                        {
                            if (!r.ReadBoolean())
                                stringDataFrameColumn[i] = null;
                            else
                                stringDataFrameColumn[i] = r.ReadString();
                        }
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(string));
                }
                else if (_dataFrameColumn is CharDataFrameColumn charDataFrameColumn)
                {
                    if (_dataFrameColumn.Length == 0)
                        ((PrimitiveDataFrameColumn<char>)charDataFrameColumn).AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            ((PrimitiveDataFrameColumn<char>)charDataFrameColumn)[i] = null;
                        else
                            ((PrimitiveDataFrameColumn<char>)charDataFrameColumn)[i] = r.ReadChar();
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(char));
                }
                else if (_dataFrameColumn is PrimitiveDataFrameColumn<DateTime> dateTimeDataFrameColumn)
                {
                    // DateTime values are stored as Int64 ticks.
                    if (_dataFrameColumn.Length == 0)
                        dateTimeDataFrameColumn.AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            dateTimeDataFrameColumn[i] = null;
                        else
                            dateTimeDataFrameColumn[i] = new DateTime(r.ReadInt64());
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(DateTime));
                }
                else if (_dataFrameColumn is PrimitiveDataFrameColumn<TimeSpan> timeSpanDataFrameColumn)
                {
                    // TimeSpan values are also stored as Int64 ticks.
                    if (_dataFrameColumn.Length == 0)
                        timeSpanDataFrameColumn.AppendMany(null, count);
                    for (var i = 0L; i < count; i++)
                    {
                        if (!r.ReadBoolean())
                            timeSpanDataFrameColumn[i] = null;
                        else
                            timeSpanDataFrameColumn[i] = new TimeSpan(r.ReadInt64());
                    }
                    if (indexed)
                        _columnIndex.Read(r, typeof(TimeSpan));
                }
                else if (_dataFrameColumn is GeometryDataFrameColumn geometryDataFrameColumn)
                {
                    // Each present Geometry is decoded by Geometry.FromBinary straight from the
                    // reader.
                    if (_dataFrameColumn.Length == 0)
                    {
                        for (var i = 0L; i < count; i++)
                        {
                            if (!r.ReadBoolean())
                                geometryDataFrameColumn.Append(null);
                            else
                                geometryDataFrameColumn.Append(Geometry.FromBinary(r));
                        }
                    }
                    else
                    {
                        for (var i = 0L; i < count; i++)
                        {
                            if (!r.ReadBoolean())
                                geometryDataFrameColumn[i] = null;
                            else
                                geometryDataFrameColumn[i] = Geometry.FromBinary(r);
                        }
                    }
                    if (indexed)
                        _geoIndex.Read(r);
                }
                else
                    throw new NotSupportedException($"Type '{_columnType}' is not supported on dataframes");
            }
            else
            {
                // Here the stream carries only index contents, with the value index using its own
                // ColumnType. Both reads are null-conditional, so nothing is consumed when the
                // column is not indexed, which matches the Indexed guard in Write.
                if (Type == typeof(Geometry))
                    _geoIndex?.Read(r);
                else
                    _columnIndex?.Read(r, _columnIndex.ColumnType);
            }
            // Documentation is read when ReadVersion is at least 4, or when there is no parent
            // model.
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 4)
            {
                _documentation = r.ReadString();
            }

            // Assigned through the property, which only stores the value.
            if (_parentTable?.Parent == null || _parentTable.Parent.Model.ReadVersion >= 24)
            {
                Source = r.ReadString();
            }
        }


        #endregion

        #region Security

        /// <summary>
        /// Returns null: the column names no parent security item.
        /// </summary>
        ISecurable ISecurable.ParentSecurityItem
        {
            get { return null; }
        }

        public SecurityDescriptor Security
        {
            get { return _securityDescriptor; }
        }

        #endregion

        #region Changed / Index

        /// <summary>
        /// SetValue and Calculate set it to true.
        /// </summary>
        public bool Changed
        {
            get { return _changed; }
            set { _changed = value; }
        }

        /// <summary>
        /// Serialized by Write; Read takes it when ReadVersion is at least 8.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Not serialized, so it resets to 0 after Read.
        /// </summary>
        public int NewIndex
        {
            get { return _newIndex; }
            set { _newIndex = value; }
        }

        #endregion
        
        #region Column Aggregation

        /// <summary>
        /// Reads raw storage without calling Calculate. A null indices covers the whole column,
        /// otherwise only the listed rows. DateTime storage is matched first and calls Min on the
        /// typed column; any other storage uses DataFrameColumn.Min.
        /// </summary>
        public object Minimum(IEnumerable<long> indices = null)
        {
            if (indices == null)
            {
                if (_dataFrameColumn is PrimitiveDataFrameColumn<DateTime> col)
                    return col.Min();
                return _dataFrameColumn.Min();
            }
            else
            {
                if (_dataFrameColumn is PrimitiveDataFrameColumn<DateTime> col)
                    return col.Min(indices);
                return _dataFrameColumn.Min(indices);
            }
        }

        /// <summary>
        /// Same choice as Minimum: whole column or the listed rows, with DateTime storage handled
        /// on the typed column.
        /// </summary>
        public object Maximum(IEnumerable<long> indices = null)
        {
            if (indices == null)
            {
                if (_dataFrameColumn is PrimitiveDataFrameColumn<DateTime> col)
                    return col.Max();
                return _dataFrameColumn.Max();
            }
            else
            {
                if (_dataFrameColumn is PrimitiveDataFrameColumn<DateTime> col)
                    return col.Max(indices);
                return _dataFrameColumn.Max(indices);
            }
        }

        /// <summary>
        /// Reads raw storage only; a null indices sums every row.
        /// </summary>
        public object Sum(IEnumerable<long> indices = null)
        {
            if (indices == null)
                return _dataFrameColumn.Sum();

            return _dataFrameColumn.Sum(indices);
        }

        /// <summary>
        /// Always over the whole column, from raw storage.
        /// </summary>
        public object Mean()
        {
            return _dataFrameColumn.Mean();
        }


        #endregion

        #region Documentation

        /// <summary>
        /// The setter needs a parent table with a model; the text is stored in _documentation and
        /// serialized by Write.
        /// </summary>
        public string DocumentationRtf
        {
            get { return _documentation; }
            set
            {
                _documentation = value;
                _parentTable.Parent.Model.Dirty = true;
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool DocumentationReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The parent table acts as this column's dependency parent.
        /// </summary>
        public IDependencyItem ParentItem
        {
            get { return _parentTable; }
        }

        ITable IColumn.Parent => _parentTable;

        #endregion

        #region Source

        /// <summary>
        /// Only stored here, without marking the model dirty; serialized last by Write.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// The lookup settings are plain stored strings. They are serialized as a group, read only
        /// when ReadVersion is above 10, and none of their setters mark the model dirty.
        /// </summary>
        public string LookupTable
        {
            get
            {
                return _lookupTable;
            }
            set
            {
                _lookupTable = value;
            }
        }

        public string LookupValueColumn
        {
            get
            {
                return _lookupValueColumn;
            }
            set
            {
                _lookupValueColumn = value;
            }
        }

        public string LookupDisplayColumn
        {
            get
            {
                return _lookupDisplayColumn;
            }
            set
            {
                _lookupDisplayColumn = value;
            }
        }

        public bool RestrictToLookupList
        {
            get
            {
                return _restrictToLookupList;
            }
            set
            {
                _restrictToLookupList = value;
            }
        }

        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Always returns the same list, which Read refills in place.
        /// </summary>
        public BindingList<LookupItem> LookupItems
        {
            get { return _lookupItems; }
        }

        /// <summary>
        /// One lookup entry with three strings that default to empty. Write saves them in the order
        /// Value, DisplayValue, Description, and Read restores them in that order.
        /// </summary>
        public class LookupItem
        {
            private string _value = string.Empty;
            private string _displayValue = string.Empty;
            private string _description = string.Empty;

            public LookupItem()
            {

            }

            public string Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    _value = value;
                }
            }

            public string DisplayValue
            {
                get
                {
                    return _displayValue;
                }
                set
                {
                    _displayValue = value;
                }
            }

            public string Description
            {
                get
                {
                    return _description;
                }
                set
                {
                    _description = value;
                }
            }
        }
        #endregion


    }
}
