/*
 * Declares the contracts of the tabular model: tables of typed columns, rows whose cells are
 * reached through an item set, and row sets that are filtered or selected views over a table's
 * rows. It also declares the delegates used to pass calculations and filters. An ITable owns its
 * IColumn list and exposes its rows as an IRowSet, and each IRow refers back to its table and its
 * index. IRowSet returns further row sets from Where, UniqueValues and TouchingBounds, and
 * aggregates with Sum, Avg, Min and Max over a CalculationDelegate. ITableService finds tables by
 * full name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace BrireLix.Spatial.Tabular
{
    /// <summary>
    /// Produces one value per row. IRowSet's Select, Sum, Avg, Min and Max take it.
    /// </summary>
    public delegate object CalculationDelegate(IRow row);

    /// <summary>
    /// Turns a column item into a double for IRow's Sum, Min and Max.
    /// </summary>
    public delegate double ColumnValuedelegate(IColumnItem col);

    public delegate bool ExcelRowFilterDelegate(ExcelRowItem rowItem);

    public delegate bool ForEachDelegate(IRow row);

    public interface IColumn
    {
        object this[int rowIndex] { get; set; }

        bool Changed { get; set; }

        Exception ColumnError { get; }

        long Count { get; }

        string Description { get; set; }

        bool DocumentationReadOnly { get; }

        string DocumentationRtf { get; set; }

        string FormulaText { get; set; }

        string FullParentName { get; }

        /// <summary>
        /// Its entries are RowNumber values, which is why RowNumber implements IBinarySerialize.
        /// </summary>
        BinarySerializableOctree<RowNumber> GeoIndex { get; }

        string Group { get; set; }

        bool HasScript { get; }

        int Index { get; set; }

        bool Indexed { get; set; }

        bool IsBoolean { get; }

        bool IsDateTime { get; }


        bool IsNumeric { get; }

        bool IsString { get; }

        IEnumerable<object> Members { get; }

        string Name { get; set; }
        int NewIndex { get; set; }
        ITable Parent { get; }
        string ScriptCode { get; set; }
        Type Type { get; set; }
        string TypeName { get; set; }        
        
        UniqueId UniqueId { get; }
        void AddToIndex(object value, int row);

        void AppendNulls(int count);

        void Calculate();

        /// <summary>
        /// Because the parameterless Calculate is also declared, a call with no arguments binds to
        /// that one, not to this overload with its defaults.
        /// </summary>
        void Calculate(int start = 0, int count = 0);

        void Clear();

        void CreateGeoIndex();

        void CreateIndex();

        object GetValue(int index);

        object Maximum(IEnumerable<long> indices = null);

        object Mean();

        IEnumerable<object> MembersInRange(object min, object max);

        object Minimum(IEnumerable<long> indices = null);

        void Read(BinaryReader r);

        void RemoveFromIndex(object value, int row);

        void ReplaceNulls(object value);

        void SetValue(int index, object value);

        object Sum(IEnumerable<long> indices = null);

        void UpdateIndex(object oldValue, object newValue, int newRow);

        void UpdateRowIndex(object oldVal, object newVal, int row);

        void Write(BinaryWriter w);

    }

    public interface IItemSet
    {
        object this[int index] { get; set; }

        object this[string name] { get; set; }

        /// <summary>
        /// The bindable lists read cells through CurrentValue(int) and write them through the int
        /// indexer.
        /// </summary>
        object CurrentValue(string name);

        object CurrentValue(int index);

    }

    public interface IRow
    {
        ITable Table { get; }

        object[] Values { get; set; }

        IDictionary<string, SelectionDelegate> SelectSet { get; set; }

        IItemSet Item { get; }

        int Index { get; }
        double Max(ColumnValuedelegate calc);
        double Min(ColumnValuedelegate calc);
        void Set(IEnumerable<KeyValuePair<string, object>> values);
        void Set(IEnumerable<object> values);
        double Sum(ColumnValuedelegate calc);

        Geometry GetGeometry();
    }

    public interface IRowSet
    {
        IEnumerable<IRow> AllRows { get; }

        IList<FilterItem> Filters { get; }

        IEnumerable<int> Selector { get; set; }
        IList<SelectorItem> Selectors { get; }

        ITable Table { get; }

        /// <summary>
        /// When it is non-empty, BindableRowSet shows these keys as its columns, in dictionary
        /// order, instead of the table's columns.
        /// </summary>
        IDictionary<string, SelectionDelegate> ColumnSelectors { get; }

        IRowSet All();

        double Avg(CalculationDelegate calc);

        BoundingBox Bounds(string columnName);

        int Count();

        bool Filtered(int index);

        bool Filtered(IRow row);

        IRow First();
        IRow FirstOrNull();

        IRow this[int index] { get; }

        void ForEach(ForEachDelegate action);

        /// <summary>
        /// It is declared directly rather than through IEnumerable&lt;IRow&gt;. foreach over an
        /// IRowSet still compiles by pattern, as BindableRowSet uses it.
        /// </summary>
        IEnumerator<IRow> GetEnumerator();

        double Max(CalculationDelegate calc);

        double Min(CalculationDelegate calc);

        void RemoveFilters(Func<string, bool> select);

        IEnumerable<int> RowIndices();

        IEnumerable<double> Select(CalculationDelegate calc);

        double Sum(CalculationDelegate calc);

        IRowSet TouchingBounds(string columnName, BoundingBox bounds);

        IRowSet UniqueValues(string[] columnNames);

        object[,] Values(params string[] columnNames);

        IRowSet Where(RowFilterDelegate filter);

        object Tag { get; set; }
    }

    public interface ITable
    {
        bool Changed { get; set; }
        IList<IColumn> Columns { get; }
        string CreatedBy { get; set; }
        DateTime CreatedDate { get; set; }

        string CurrentLayout { get; set; }

        string CurrentLayoutName { get; set; }
        string Description { get; set; }
        bool DocumentationReadOnly { get; }

        string DocumentationRtf { get; set; }

        string FullParentName { get; }

        bool Loading { get; }

        string ModifiedBy { get; set; }
        DateTime ModifiedDate { get; set; }

        string Name { get; set; }

        /// <summary>
        /// This is long while row indices elsewhere are int, so BindableTable casts it.
        /// </summary>
        long RowCount { get; }

        IRowSet Rows { get; }

        /// <summary>
        /// BindableTable saves this before removing a cancelled new row and restores it afterwards.
        /// </summary>
        string Source { get; set; }

        UniqueId UniqueId { get; }

        object Tag { get; set; }

        int GeoColumnIndex();

        void Add(IEnumerable<KeyValuePair<string, object>> items);

        /// <summary>
        /// BindableTable passes an empty array here and expects the new row at index RowCount - 1.
        /// </summary>
        void Add(IEnumerable<object> items);

        IColumn AddColumn(string name, string typeName);

        IColumn AddColumn(string name, Type type);

        void AddValues(IRowSet rs);

        void BeginLoadData();

        void Calculate();

        /// <summary>
        /// As with IColumn, a call with no arguments binds to the parameterless overload.
        /// </summary>
        void Calculate(int start = 0, int count = 0);

        void ClearRows();

        /// <summary>
        /// BindableTable uses this to remove a single last row.
        /// </summary>
        void ClearRows(IEnumerable<int> indices);

        void Compile();

        void EndLoadData();

        void FromXmlNode(XmlNode node);

        string FullName();

        void LoadCsv(Stream stream, char seperator = ';', int guessRows = 100);

        void LoadCsv(string file, char seperator = ';');

        void LoadExcelRange(string fileName, string rangeSpec, string[] columnNames, string[] columnTypes, string[] rangeKeySpecs, string[] keyColumnNames, ExcelRowFilterDelegate filter, bool accumulate);

        IRowSet Lookup(string columnName, object value);

        IRowSet Lookup(string[] columnNames, object[] values);

        bool MarkNeedsCompile();

        void MoveColumn(int oldIndex, int newIndex);

        void Read(BinaryReader r);

        ITable ResolveName(string name);

        void Set(int rowIndex, IEnumerable<KeyValuePair<string, object>> items);

        void Set(int rowIndex, IEnumerable<object> items);

        /// <summary>
        /// Every object already has ToString, so an implementer meets this through the inherited or
        /// overriding method.
        /// </summary>
        string ToString();

        XmlNode ToXmlNode(XmlNode parent);

        void UpdateModification();

        IRowSet Where(RowFilterDelegate filter);

        void Write(BinaryWriter w);
    }

    public interface ITableService
    {
        string ServiceName { get; }

        ITable LookupTable(string tableFullName);

        IEnumerable<ITable> Tables();
    }

    /// <summary>
    /// Returns object rather than bool; FilterItem.Function and IRowSet.Where take it.
    /// </summary>
    public delegate object RowFilterDelegate(IRow row);

    /// <summary>
    /// Its signature matches CalculationDelegate and RowFilterDelegate, but delegate types aren't
    /// convertible to one another, so an instance of one has to be wrapped to be used as another.
    /// </summary>
    public delegate object SelectionDelegate(IRow row);
}
