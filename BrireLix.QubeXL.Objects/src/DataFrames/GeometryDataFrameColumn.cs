/*
 * Keeps geometries in a plain list and plugs that list into the data frame column API, so row
 * access, cloning, null handling, sorting and grouping all work on it. Sorting and grouping
 * compare geometries by their ToString text, not by shape, so two geometries count as equal
 * exactly when their text is the same. The two explicit conversions pair ToString with
 * Geometry.FromWKT and map null to null both ways, so a trip through a string column keeps the
 * nulls in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Analysis;

namespace BrireLix.QubeXL.DataFrames
{
    /// <summary>
    /// A data frame column of geometries. It is saved and reloaded as a string column of WKT
    /// (the explicit conversions below), as the table's binary and Parquet writers do.
    /// </summary>
    public class GeometryDataFrameColumn : DataFrameColumn, IEnumerable<Geometry>
    {
        /// <summary>
        /// The backing store; the constructors and Append keep its Count equal to Length.
        /// </summary>
        private readonly List<Geometry> _values;

        public GeometryDataFrameColumn(string name, long length = 0) : base(name, length, typeof(Geometry))
        {
            // Starts with length null rows, so a new column of length 3 holds three nulls.
            _values = new List<Geometry>(new Geometry[length]);
        }

        public GeometryDataFrameColumn(string name, IEnumerable<Geometry> values) : base(name, 0, typeof(Geometry))
        {
            _values = new List<Geometry>(values);
            // The base constructor was given 0, so Length is set only once the values are copied.
            Length = _values.Count;
        }

        public new Geometry this[long rowIndex]
        {
            get => _values[(int)rowIndex];
            set => _values[(int)rowIndex] = value;
        }

        public void Append(Geometry value)
        {
            _values.Add(value);
            Length++;
        }

        /// <summary>
        /// Counted by scanning every row on each read, not cached.
        /// </summary>
        public override long NullCount => _values.Count(v => v == null);

        protected override object GetValue(long rowIndex) => _values[(int)rowIndex];

        /// <summary>
        /// Skip and Take stop at the end of the list, so a range running past it returns fewer
        /// items instead of throwing.
        /// </summary>
        protected override IReadOnlyList<object> GetValues(long startIndex, int length) =>
            _values.Skip((int)startIndex).Take(length).Cast<object>().ToList();

        /// <summary>
        /// A value that is not a Geometry is stored as null.
        /// </summary>
        protected override void SetValue(long rowIndex, object value) => _values[(int)rowIndex] = value as Geometry;

        public IEnumerator<Geometry> GetEnumerator() => _values.GetEnumerator();

        protected override IEnumerator GetEnumeratorCore() => _values.GetEnumerator();

        /// <summary>
        /// Copies the rows into a new list, then adds the requested number of null rows at the end.
        /// </summary>
        protected override DataFrameColumn CloneImplementation(long numberOfNullsToAppend) =>
            new GeometryDataFrameColumn(Name, _values.Concat(new Geometry[numberOfNullsToAppend]));

        protected override DataFrameColumn CloneImplementation(DataFrameColumn mapIndices, bool invertMapIndices, long numberOfNullsToAppend)
        {
            if (mapIndices == null)
                return CloneImplementation(numberOfNullsToAppend);
            // Each entry of mapIndices names a source row. For indices [2, null, 0] the clone
            // holds row 2, then a null, then row 0; with invertMapIndices that order is reversed
            // to row 0, null, row 2.
            var rows = Enumerable.Range(0, (int)mapIndices.Length).Select(i => mapIndices[i]);
            if (invertMapIndices)
                rows = rows.Reverse();
            return new GeometryDataFrameColumn(Name,
                rows.Select(r => r == null ? null : _values[Convert.ToInt32(r)]).Concat(new Geometry[numberOfNullsToAppend]));
        }

        protected override DataFrameColumn DropNullsImplementation() =>
            new GeometryDataFrameColumn(Name, _values.Where(v => v != null));

        protected override DataFrameColumn FillNullsImplementation(object value, bool inPlace)
        {
            // When not in place, the list is copied first so the original column keeps its nulls.
            var column = inPlace ? this : new GeometryDataFrameColumn(Name, _values);
            // A fill value that is not a Geometry becomes null, so those rows stay null.
            for (int i = 0; i < column._values.Count; i++)
                if (column._values[i] == null)
                    column._values[i] = value as Geometry;
            return column;
        }

        /// <summary>Rows in the order of their WKT text (nulls last or first as asked).</summary>
        protected override PrimitiveDataFrameColumn<long> GetSortIndices(bool ascending, bool putNullValuesLast)
        {
            // Nulls get key 1 or -1 and geometries 0, so nulls sort after or before every
            // geometry; the geometries are then ordered by ordinal comparison of their text.
            var order = Enumerable.Range(0, _values.Count)
                .OrderBy(i => _values[i] == null ? (putNullValuesLast ? 1 : -1) : 0)
                .ThenBy(i => _values[i]?.ToString(), StringComparer.Ordinal);
            var list = ascending ? order.ToList() : order.Reverse().ToList();
            return new Int64DataFrameColumn("SortIndices", list.Select(i => (long)i));
        }

        public override Dictionary<long, ICollection<long>> GetGroupedOccurrences(DataFrameColumn other, out HashSet<long> otherColumnNullIndices)
        {
            otherColumnNullIndices = new HashSet<long>();
            // Indexes the other column's rows by text. For this column [A, null, B] and other [B,
            // A, B] the result is {0: [1], 2: [0, 2]}, and other's null rows come back separately.
            var byText = new Dictionary<string, List<long>>();
            for (long i = 0; i < other.Length; i++)
            {
                var v = other[i]?.ToString();
                if (v == null) { otherColumnNullIndices.Add(i); continue; }
                if (!byText.TryGetValue(v, out var list)) byText[v] = list = new List<long>();
                list.Add(i);
            }
            var result = new Dictionary<long, ICollection<long>>();
            for (int i = 0; i < _values.Count; i++)
                if (_values[i] != null && byText.TryGetValue(_values[i].ToString(), out var rows))
                    result[i] = rows;
            return result;
        }

        public static explicit operator StringDataFrameColumn(GeometryDataFrameColumn column) =>
            new StringDataFrameColumn(column.Name, column._values.Select(g => g?.ToString()));

        /// <summary>
        /// Empty strings as well as nulls become null geometries.
        /// </summary>
        public static explicit operator GeometryDataFrameColumn(StringDataFrameColumn column) =>
            new GeometryDataFrameColumn(column.Name,
                column.Select(s => string.IsNullOrEmpty(s) ? null : Geometry.FromWKT(s)));
    }
}
