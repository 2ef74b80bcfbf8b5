/*
 * Presents a filtered, lazily evaluated view of a Table's rows, built from three pieces of shared
 * state: index selectors (xg), row filters (xf) and an optional set of named column selections
 * (xe). GetEnumerator combines them: it takes the intersection of the index selectors (or every
 * row when there are none), checks each index with Filtered, and wraps each passing index in a Row
 * that carries the column selections. Where, WhereScript, TouchingBounds, Select and AndSelect
 * change this instance and return it for chaining, while the copy constructor, All, Sort and
 * UniqueValues build new sets. The aggregates, Pivot, Values and the paste methods all read rows
 * through that same enumeration. The Save methods stream the rows to a provider through a command
 * builder, to SQL Server through bulk copy and the private IDataReader adapter, or to a CSV file,
 * with progress reported every NotifyRecordsInterval rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using BrireLix.QubeXL.Objects.Database;
using System.Data;
using System.Data.SqlClient;
using Row=BrireLix.QubeXL.Objects.Row;
using Column=BrireLix.QubeXL.Objects.Column;
using Table=BrireLix.QubeXL.Objects.Table;

namespace BrireLix.QubeXL.Objects {
    public partial class RowSet : IEnumerable<Row>, IEnumerable, IRowSet {
        /// <summary>
        /// The table that every Row produced here is built on; indices in selectors and filters are
        /// row positions in this table.
        /// </summary>
        private Table xd;
        /// <summary>
        /// Column selections keyed by field name. The dictionaries created here use
        /// QubeXLNameComparer. When this is null, the table's own columns are the fields for
        /// FieldCount, FieldName, FieldNames and IndexOf. The same reference is handed to each Row
        /// built for enumeration.
        /// </summary>
        private IDictionary<string, SelectionDelegate> xe;
        private object xh;
        /// <summary>
        /// Row predicates kept in insertion order. Filtered evaluates them in that order, stops at
        /// the first one that converts to false, and enumerates a row only when every one converts
        /// to true.
        /// </summary>
        private List<FilterItem> xf = new List<FilterItem>();
        /// <summary>
        /// Row index sources. A row is enumerated only when every index selector holds it.
        /// </summary>
        private List<SelectorItem> xg = new List<SelectorItem>();
        /// <summary>
        /// Row interval for progress notes, with a default of 10000. It must stay above zero,
        /// because SaveSql and SaveCsv compute j % this value.
        /// </summary>
        private int xi = 10000;
        public RowSet(Table table) {
            xd = table;
        }
        /// <summary>
        /// The index is not checked here; an index outside the table is skipped later by Filtered
        /// instead of failing.
        /// </summary>
        public RowSet(Table table, int rowIndex) {
            xd = table;
            xg.Add(new SelectorItem {Indices = new int[]{rowIndex}});
        }
        /// <summary>
        /// ToArray evaluates the sequence once, so later changes to the caller's collection do not
        /// change this set.
        /// </summary>
        public RowSet(Table table, IEnumerable<int> rowIndices) {
            xd = table;
            xg.Add(new SelectorItem {Indices = rowIndices.ToArray()});
        }
        /// <summary>
        /// Leaves the table null; Table must be assigned before the set is enumerated, counted or
        /// indexed.
        /// </summary>
        public RowSet() {
        }
        /// <summary>
        /// Uses new lists and a new dictionary, so adding filters, selectors or selections to the
        /// copy leaves rs unchanged. Tag and NotifyRecordsInterval are not copied: the copy starts
        /// with a null tag and the default interval of 10000.
        /// </summary>
        public RowSet(RowSet rs) {
            xd = rs.xd;
            xf = new List<FilterItem>(rs.xf);
            xg = new List<SelectorItem>(rs.xg);
            if (rs.xe != null) {
                xe = new Dictionary<string, SelectionDelegate>(rs.xe);
            }
        }
        public Table Table {
            get {
                return xd;
            }
            set {
                xd = value;
            }
        }
        /// <summary>
        /// Returns the live dictionary, or null when no selection has been made; entries added
        /// through it change what every later Row exposes.
        /// </summary>
        public IDictionary<string, SelectionDelegate> ColumnSelectors {
            get {
                return xe;
            }
        }
        public object Tag {
            get {
                return xh;
            }
            set {
                xh = value;
            }
        }
        public IEnumerator<Row> GetEnumerator() {
            // Order follows the first index selector, because Intersect keeps the order of its
            // first sequence. This is how the ordered selector that Sort installs becomes the
            // enumeration order.
            if (xg.Count > 0) {
                // Indices are those every index selector holds. Filtered also rejects indices
                // outside the table, so a stale index is skipped rather than throwing.
                foreach (var index in FastSelector()) {
                    if (Filtered(index)) {
                        yield return new Row(xd, index, xe);
                    }
                }
            } else {
                // RowCount is read once, so rows appended during the iteration are not visited.
                var rowCount = xd.RowCount;
                for (var i = 0; i < rowCount; i++) {
                    if (Filtered(i)) {
                        yield return new Row(xd, i, xe);
                    }
                }
            }
        }
        /// <summary>
        /// With a selection, the fields are the selection entries and not the table columns; an
        /// empty selection gives 0.
        /// </summary>
        public int FieldCount {
            get {
                if (xe == null) {
                    return this.Table.Columns.Count;
                }
                return xe.Count;
            }
        }
        /// <summary>
        /// With a selection, positions follow the key enumeration order of the dictionary, which is
        /// the same order that FieldNames and IndexOf use, so the three agree.
        /// </summary>
        public string FieldName(int index) {
            if (xe == null) {
                return this.Table.Columns[index].Name;
            }
            return xe.Keys.ElementAt(index);
        }
        public IEnumerable<string> FieldNames() {
            if (xe == null) {
                return Table.Columns.Keys;
            }
            return xe.Keys;
        }
        public int IndexOf(string fieldName) {
            if (xe == null) {
                return this.Table.Columns.IndexOf(fieldName);
            }
            // List.IndexOf uses default string equality and not the dictionary's comparer. It
            // returns -1 when the name is absent.
            return xe.Keys.ToList().IndexOf(fieldName);
        }
        /// <summary>
        /// Goes through the full enumeration, so filters run and a Row object is built for each
        /// index yielded.
        /// </summary>
        public IEnumerable<int> RowIndices() {
            foreach (Row row in this) {
                yield return row.Index;
            }
        }
        /// <summary>
        /// Returns a fresh set over the same table with no selectors, filters or column selection;
        /// this set is left as it is.
        /// </summary>
        public RowSet All() {
            return new RowSet(Table);
        }
        /// <summary>
        /// Column selections do not count here. A selector or filter that keeps every row still
        /// makes this true, which sends the indexer down the slower path.
        /// </summary>
        public bool IsFiltered {
            get {
                return ((xg != null && xg.Count > 0) || (xf != null && xf.Count > 0));
            }
        }
        public Row Entry(int index) {
            return this[index];
        }
        /// <summary>
        /// When the set is not filtered, index is a table row position and the lookup is direct.
        /// Otherwise it is a position within the enumeration: for a set holding rows 3, 7 and 9,
        /// this[1] returns row 7, not row 1.
        /// </summary>
        public Row this[int index] {
            get {
                if (!IsFiltered) {
                    if (index < 0 || index >= xd.RowCount) {
                        throw new IndexOutOfRangeException(string.Format("Index out of range for table {0}: {1}", xd.FullName(), index));
                    }
                    return new Row(xd, index, xe);
                } else {
                    // ElementAt walks the enumeration from the start, so the cost grows with
                    // index, and it throws ArgumentOutOfRangeException past the last matching row.
                    return this.ElementAt(index);
                }
            }
        }
        /// <summary>
        /// Index selectors are ignored here and only filters apply; the rows are built with a null
        /// selection, so they expose the table's own columns.
        /// </summary>
        public IEnumerable<Row> AllRows {
            get {
                var count = xd.RowCount;
                for (var i = 0; i < count; i++) {
                    if (Filtered(i)) {
                        yield return new Row(xd, i, null);
                    }
                }                
            }
        }
        /// <summary>
        /// Returns a new RowSet over an unnamed table with one row for each distinct combination of
        /// the named columns among this set's rows. A column's type comes from its value in the
        /// first row, or string when that value is null. An empty set gives a table with no
        /// columns.
        /// </summary>
        public RowSet UniqueValues(string[] columnNames) {
            int i;
            var values = new Table(string.Empty);
            // FirstOrDefault runs one enumeration just to find a sample row; the loop below runs
            // another, so the filters run twice for the first row.
            var sampleRow = this.FirstOrDefault();
            if (sampleRow != null) {
                foreach (var columnName in columnNames) {
                    // Ensure the column type is consistent with the source table...
                    values.AddColumn(columnName, sampleRow.Item[columnName]?.GetType() ?? typeof(string));
                }
            } else {
                return new RowSet(values);
            }
            // UniqueValueHelper compares the arrays element by element, so the HashSet keeps one
            // entry for each distinct combination; a duplicate Add is ignored.
            var hs = new HashSet<UniqueValueHelper>();
            // One buffer is reused for every row; this works because the UniqueValueHelper
            // constructor copies it with ToArray.
            var t = new object[columnNames.Length];
            int c = columnNames.Length;
            foreach (var subrow in this) {
                for (i = 0; i < c; i++) {
                    t[i] = subrow.Item[columnNames[i]];
                }
                hs.Add(new UniqueValueHelper(t));
            }
            // The output row order is the HashSet's enumeration order, not the source row order.
            foreach (var v in hs) {
                values.Add(v.Value());
            }
            return new RowSet(values);
        }
        /// <summary>
        /// The live selector list: Sort clears it through this property, and callers can add to it
        /// or remove from it directly.
        /// </summary>
        public IList<SelectorItem> Selectors {
            get {
                return xg;
            }
        }
        /// <summary>
        /// Setter only. A named selector still takes part in FastSelector's intersection, is
        /// skipped by the Selector getter, and can be removed by name through RemoveFilters.
        /// </summary>
        public (IEnumerable<int> Item1, string Item2) NamedSelector {
            set {
                xg.Add(new SelectorItem{Indices = value.Item1, Name = value.Item2});
            }
        }
        /// <summary>
        /// Intersects the index lists of the selectors that have no Function, whatever their names.
        /// For {5, 2, 8} and {8, 5} it yields 5 then 8. With no such selector, rows stays null and
        /// nothing is yielded.
        /// </summary>
        public IEnumerable<int> FastSelector() {
            IEnumerable<int> rows = null;
            foreach (var item in xg) {
                if (item.Function == null) {
                    // Intersect is deferred and also drops duplicates; a single selector is
                    // returned as it is, so its duplicates remain.
                    rows = rows == null ? item.Indices : rows.Intersect(item.Indices);
                }
            }
            foreach (var rowIndex in rows ?? new int[0]) {
                yield return rowIndex;
            }
        }
        /// <summary>
        /// Merges the unnamed selectors, using either their fixed indices or the indices that their
        /// Function computes from this set. With no unnamed selector it yields every row position.
        /// Unlike FastSelector, it stops at indices at or beyond RowCount rather than relying on
        /// Filtered.
        /// </summary>
        public IEnumerable<int> Selector {
            get {
                var composite = new List<IEnumerator<int>>();
                foreach (var item in xg) {
                    if (item.Name == null) {
                        if (item.Function == null) {
                            composite.Add(item.Indices.GetEnumerator());
                        } else {
                            composite.Add(item.Function(this).GetEnumerator());
                        }
                    }
                }
                switch (composite.Count) {
                    case 0: {
                        var rowCount = xd.RowCount;
                        for (var i = 0; i < rowCount; i++) {
                            yield return i;
                        }
                    }
                    yield break;
                    case 1: {
                        var indexEnumerator = composite[0];
                        while (indexEnumerator.MoveNext()) {
                            var index = indexEnumerator.Current;
                            // The loop breaks instead of skipping, so any indices that follow the
                            // first out-of-range one are not yielded either.
                            if (index >= xd.RowCount) {
                                break;
                            }
                            yield return index; // note Filter is applied later...
                        }
                    }
                    yield break;
                    // With several sources, composite is ordered first. Each pass then takes the
                    // next index of composite[0] as the candidate, advances every other enumerator
                    // once, and yields the candidate unless the last index read from them is at or
                    // beyond RowCount. The sequence ends as soon as any enumerator is exhausted.
                    default: {
                        // The comparison calls MoveNext on both enumerators, so every comparison
                        // that Sort makes consumes elements before the loop below reads any.
                        composite.Sort((a, b) => { a.MoveNext(); int index1 = a.Current; b.MoveNext(); int index2 = b.Current; return index1.CompareTo(index2); });
                        var r = -1;
                        while (true) {
                            var indexEnumerator = composite[0];
                            if (indexEnumerator.MoveNext()) {
                                var startRange = indexEnumerator.Current;
                                for (var i = 1; i < composite.Count; i++) {
                                    indexEnumerator = composite[i];
                                    if (!indexEnumerator.MoveNext()) {
                                        yield break;
                                    }
                                    r = indexEnumerator.Current;
                                }
                                if (r >= xd.RowCount) {
                                    break;
                                }
                                yield return startRange; // note Filter is applied later...
                            } else {
                                // At least one of the composites is exhausted so we now hve at most ranges that go beyond the end of the table...
                                break;
                            }
                        }
                    } break;
                }
            }
            // Appends an unnamed selector and does not replace the existing ones; this is why Sort
            // clears the list before it assigns the ordered indices.
            set {
                xg.Add(new SelectorItem{Indices = value});
            }
        }
        /// <summary>
        /// The predicate receives each item's Name, which can be null for unnamed items; both
        /// filters and selectors are tested.
        /// </summary>
        public void RemoveFilters(Func<string, bool> select) {
            // The loop runs backwards, so RemoveAt does not shift items that are still to be
            // visited.
            for (var i = xf.Count - 1; i >= 0; i--) {
                if (select(xf[i].Name)) {
                    xf.RemoveAt(i);
                }
            }
            for (var i = xg.Count - 1; i >= 0; i--) {
                if (select(xg[i].Name)) {
                    xg.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// The live filter list; changes to it take effect on the next enumeration.
        /// </summary>
        public IList<FilterItem> Filters {
            get {
                return xf;
            }
        }
        IEnumerable<IRow> IRowSet.AllRows {
            get {
                return AllRows;
            }
        }
        ITable IRowSet.Table {
            get {
                return Table;
            }
        }
        /// <summary>
        /// Reports Row as the element type of this set.
        /// </summary>
        public Type ComponentType {
            get {
                return typeof(Row);
            }
        }
        IRow IRowSet.this[int index] {
            get {
                return this[index];
            }
        }
        /// <summary>
        /// A null row throws NullReferenceException when its Index is read.
        /// </summary>
        public bool Filtered(Row row) {
            var index = row.Index;
            return Filtered(index);
        }
        /// <summary>
        /// Decides whether one row position belongs to the set. Indices outside 0 to RowCount-1 are
        /// rejected before any filter runs, and each filter receives a newly built Row.
        /// </summary>
        public bool Filtered(int index) {
            if (index >= Table.RowCount || index < 0) {
                return false;
            }
            foreach (var filterItem in xf) {
                // IsWithColumnSelector was fixed when the filter was added, so a filter added
                // before Select keeps seeing the table's own columns after a selection is set.
                if (filterItem.IsWithColumnSelector) {
                    if (! Convert.ToBoolean(filterItem.Function(new Row(xd, index, xe)))) {
                        return false;
                    }
                } else {
                    if (! Convert.ToBoolean(filterItem.Function(new Row(xd, index, null)))) {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the union of the bounds of every non-null geometry in the named column over this
        /// set's rows.
        /// </summary>
        public BoundingBox Bounds(string columnName) {
            if (!xd.Columns.ContainsKey(columnName)) {
                throw new InvalidOperationException("Columns does not exist: " + columnName);
            }
            var column = xd.Columns[columnName];
            // The column type must be exactly Geometry; a column declared with any other type
            // throws here.
            if (column.Type != typeof(Geometry)) {
                throw new InvalidOperationException("Column does not contain geometries: " + columnName);
            }
            // Starts as an empty box, so a set with no rows, or with only null or non-Geometry
            // cells, returns it unchanged.
            var whole = new BoundingBox {Empty = true};
            var i = xd.Columns.IndexOf(column);
            foreach (var row in this) {
                var geometry = row.Item[i] as Geometry;
                if (geometry != null)
                    whole = whole.Union(geometry.Bounds());
            }
            return whole;
        }
        /// <summary>
        /// Adds a spatial index selector to this set and returns the same instance, so the result
        /// is intersected with any selectors that already exist.
        /// </summary>
        public RowSet TouchingBounds(string columnName, BoundingBox bounds) {
            if (!xd.Columns.ContainsKey(columnName)) {
                throw new InvalidOperationException("Column " + xd.Name + "." + columnName + " not found");
            }
            var column = xd.Columns[columnName];
            if (column.GeoIndex == null) {
                throw new InvalidOperationException("Column " + columnName + " of Table " + xd.Name + " is not spatially indexed");
            }
            // The Select projection is deferred, so it runs again each time the set is enumerated.
            xg.Add(new SelectorItem{Indices = column.GeoIndex.TouchingBounds(bounds).Select(a => a.Value)});
            return this;
        }
        /// <summary>
        /// Runs action over the rows until it returns false. Cancellation is checked before each
        /// row, and a cancellation request throws CalculationCancelledException outside the try
        /// block, so it is not wrapped.
        /// </summary>
        public void ForEach(ForEachDelegate action) {
            foreach (var row in this) {
                var cancelRequested = this.Table.Parent?.Model?.CalculationCancelRequested;
                if (cancelRequested.GetValueOrDefault()) throw new CalculationCancelledException();
                try {
                    if (!action(row)) {
                        return;
                    }
                } catch (Exception x) {
                    // The new message adds the row index and the table name, and the new exception
                    // carries x.InnerException as its inner exception.
                    throw new Exception($"{x.Message}\n\n  Row {row.Index} for table {xd.FullName()}", x.InnerException);
                }
            }
        }
        /// <summary>
        /// Mutates this set and returns it. Whether the filter sees the column selection depends on
        /// whether a non-empty selection exists at this call.
        /// </summary>
        public RowSet Where(RowFilterDelegate filter) {
            xf.Add(new FilterItem {Function = filter, IsWithColumnSelector = (xe != null && xe.Count > 0) });
            return this;
        }
        /// <summary>
        /// A null, empty or whitespace script adds no filter. One Script object is created here and
        /// evaluated again for every row, with contexts built from this set and the current row.
        /// </summary>
        public RowSet WhereScript(string rowFilterScript) {
            if (!string.IsNullOrWhiteSpace(rowFilterScript)) {
                var s = new Script {Code = rowFilterScript};
                xf.Add(new FilterItem{Function = (IRow a) => Convert.ToBoolean(s.Evaluate(xd.Contexts(this, a))), IsWithColumnSelector = (xe != null && xe.Count > 0)});
            }
            return this;
        }
        /// <summary>
        /// Goes through Select(IDictionary), so it throws if a selection already exists; AndSelect
        /// adds to an existing selection instead.
        /// </summary>
        public RowSet Select(string name1, SelectionDelegate selection1) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1};
            return Select(selection);
        }
        /// <summary>
        /// Creates the selection on first use. A name already present is replaced rather than
        /// rejected. Filters added earlier keep their IsWithColumnSelector value.
        /// </summary>
        public RowSet AndSelect(string name1, SelectionDelegate selection1) {
            if (xe == null) { 
                xe = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer());
            }
            xe[name1] = selection1;
            return this;
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2) {
            // The initializer assigns through the indexer, so when the same name is passed twice
            // the later delegate wins and no exception is raised; the same holds for the larger
            // overloads.
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2};
            return Select(selection);
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2, string name3, SelectionDelegate selection3) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2, [name3] = selection3};
            return Select(selection);
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2, string name3, SelectionDelegate selection3, string name4, SelectionDelegate selection4) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2, [name3] = selection3, [name4] = selection4};
            return Select(selection);
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2, string name3, SelectionDelegate selection3, string name4, SelectionDelegate selection4, string name5, SelectionDelegate selection5) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2, [name3] = selection3, [name4] = selection4, [name5] = selection5};
            return Select(selection);
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2, string name3, SelectionDelegate selection3, string name4, SelectionDelegate selection4, string name5, SelectionDelegate selection5, string name6, SelectionDelegate selection6) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2, [name3] = selection3, [name4] = selection4, [name5] = selection5, [name6] = selection6};
            return Select(selection);
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2, string name3, SelectionDelegate selection3, string name4, SelectionDelegate selection4, string name5, SelectionDelegate selection5, string name6, SelectionDelegate selection6, string name7, SelectionDelegate selection7) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2, [name3] = selection3, [name4] = selection4, [name5] = selection5, [name6] = selection6, [name7] = selection7};
            return Select(selection);
        }
        public RowSet Select(string name1, SelectionDelegate selection1, string name2, SelectionDelegate selection2, string name3, SelectionDelegate selection3, string name4, SelectionDelegate selection4, string name5, SelectionDelegate selection5, string name6, SelectionDelegate selection6, string name7, SelectionDelegate selection7, string name8, SelectionDelegate selection8) {
            var selection = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer()){[name1] = selection1, [name2] = selection2, [name3] = selection3, [name4] = selection4, [name5] = selection5, [name6] = selection6, [name7] = selection7, [name8] = selection8};
            return Select(selection);
        }
        /// <summary>
        /// Sets the column selection once. A second call throws, even when the first selection was
        /// empty.
        /// </summary>
        public RowSet Select(IDictionary<string, SelectionDelegate> selection) {
            if (xe != null) {
                throw new Exception("Cannot update the column set for result set with an existing fixed column set. Table: " + xd.FullName());
            }
            // Copies into a new dictionary with QubeXLNameComparer, so later changes to the
            // caller's dictionary do not reach this set. A null selection leaves an empty
            // dictionary, which makes FieldCount 0.
            var dictionary = new Dictionary<string, SelectionDelegate>(new QubeXLNameComparer());
            if (selection != null) {
                foreach (var kvp in selection) {
                    dictionary[kvp.Key] = kvp.Value;
                }
            }
            xe = dictionary;
            return this;
        }
        /// <summary>
        /// Returns a new set and leaves this one unchanged. A name ending in ^ sorts descending; a
        /// name ending in $, or with no suffix, sorts ascending. For {"Age^", "Name"} the rows are
        /// ordered by Age descending, with ties broken by Name ascending.
        /// </summary>
        public RowSet Sort(string[] columnNames) {
            // The current rows are collected first, so filters and selectors apply here once; the
            // returned set holds no filters, only the ordered indices.
            var selector = new List<int>();
            foreach (var row in this) {
                selector.Add(row.Index);
            }
            // The column selection is shared by reference, so a later AndSelect on either set
            // changes both.
            var rs = new RowSet(xd) {Selector = selector, xe = xe};
            var fields = new List<int>();           
            var ascending = new List<bool>();
            foreach (var c in columnNames) {
                if (c.EndsWith("^")) {
                    ascending.Add(false);
                    fields.Add(IndexOf(c.Substring(0, c.Length - 1)));
                } else if (c.EndsWith("$")) {
                    ascending.Add(true);
                    fields.Add(IndexOf(c.Substring(0, c.Length - 1)));
                } else {
                    ascending.Add(true);
                    fields.Add(IndexOf(c));
                }
            }
            var sampleRow = new Row(xd, 0, rs.xe);
            IOrderedEnumerable<int> oe;
            // An empty columnNames array throws ArgumentOutOfRangeException here.
            if (ascending[0]) {
                // OrderBy is deferred, so the sort runs each time the returned set is enumerated
                // and reads the key values current at that time.
                oe = selector.OrderBy(a => {
                    var row = xd.Row(a);
                    return row.Item[fields[0]];
                });
            } else {
                oe = selector.OrderByDescending(a => {
                    var row = xd.Row(a);
                    return row.Item[fields[0]];
                });
            }
            for (var i = 1; i < fields.Count; i++) {
                // The column index is copied into a local on each pass, because the loop variable
                // i is shared across iterations and a lambda capturing it would see its final
                // value.
                var fieldIndex = fields[i];
                if (ascending[i]) {
                    oe = oe.ThenBy(a => {
                        var row = xd.Row(a);
                        return row.Item[fieldIndex];
                    });
                } else {
                    oe = oe.ThenByDescending(a => {
                        var row = xd.Row(a);
                        return row.Item[fieldIndex];
                    });
                }
            }
            // Removes the unsorted selector added by the initializer, so the ordered sequence
            // becomes the only selector and FastSelector yields it in that order.
            rs.Selectors.Clear();
            rs.Selector = oe;
            return rs;
        }
        public double Sum(CalculationDelegate calc) {
            var v = 0.0;
            foreach (var item in this) {
                v += Convert.ToDouble(calc(item));
            }
            return v;
        }
        /// <summary>
        /// Deferred, and the filters run again on each enumeration of the result.
        /// </summary>
        public IEnumerable<double> Select(CalculationDelegate calc) {
            foreach (var item in this) {
                yield return Convert.ToDouble(calc(item));
            }
        }
        public double Avg(CalculationDelegate calc) {
            var v = 0.0;
            var m = 0;
            foreach (var item in this) {
                v += Convert.ToDouble(calc(item));
                m++;
            }
            // An empty set returns 0, not NaN.
            if (m > 0) {
                v /= m;
            }
            return v;
        }
        /// <summary>
        /// An empty set returns Double.MaxValue; a NaN result never passes the comparison.
        /// </summary>
        public double Min(CalculationDelegate calc) {
            var v = Double.MaxValue;
            foreach (var item in this) {
                var sv = Convert.ToDouble(calc(item));
                if (sv < v) {
                    v = sv;
                }
            }
            return v;
        }
        /// <summary>
        /// The comparison is strict, so the first row among equal minima is returned. The result is
        /// null for an empty set or when no value is below Double.MaxValue.
        /// </summary>
        public Row Minimize(CalculationDelegate calc) {
            var v = Double.MaxValue;
            Row row = null;
            foreach (var item in this) {
                var sv = Convert.ToDouble(calc(item));
                if (sv < v) {
                    v = sv;
                    row = item;
                }
            }
            return row;
        }
        /// <summary>
        /// An empty set returns Double.MinValue, the most negative finite double and not negative
        /// infinity.
        /// </summary>
        public double Max(CalculationDelegate calc) {
            var v = Double.MinValue;
            foreach (var item in this) {
                var sv = Convert.ToDouble(calc(item));
                if (sv > v) {
                    v = sv;
                }
            }
            return v;
        }
        /// <summary>
        /// The comparison is strict, so the first row among equal maxima is returned; the result is
        /// null when no value rises above Double.MinValue.
        /// </summary>
        public Row Maximize(CalculationDelegate calc) {
            var v = Double.MinValue;
            Row row = null;
            foreach (var item in this) {
                var sv = Convert.ToDouble(calc(item));
                if (sv > v) {
                    v = sv;
                    row = item;
                }
            }
            return row;
        }
        /// <summary>
        /// Returns on the first row yielded without enumerating further.
        /// </summary>
        public Row First() {
            foreach (var item in this) {
                return item;
            }
            if (xg.Count == 0) {
                throw new Exception($"No row matched the selection criteria for table {xd.FullName()}");
            }
            // The message lists each selector's ToString on its own line; filters are not listed.
            throw new Exception($"No row matched the selection criteria for table {xd.FullName()}Criteria: " + xg.Select(a => a.ToString()).Aggregate((a, b) => a + "\n" + b));
        }
        /// <summary>
        /// Like First, but returns null instead of throwing when no row matches.
        /// </summary>
        public Row FirstOrNull() {
            foreach (var item in this) {
                return item;
            }
            return null;
        }
        public object FirstOrNullItem(string columnName) {
            foreach (var item in this) {
                return item.Item[columnName];
            }
            return null;
        }
        /// <summary>
        /// A full enumeration, so every filter runs on every candidate row.
        /// </summary>
        public int Count() {
            var c = 0;
            foreach (var item in this) {
                c++;
            }
            return c;
        }
        /// <summary>
        /// Row 0 holds the column names and each following row one data row. For 3 matching rows
        /// and 2 columns the array is 4 by 2. With no names given, all table columns are used.
        /// </summary>
        public object[,] Values(params string[] columnNames) {
            if (columnNames.Length == 0) {
                columnNames = this.Table.Columns.Keys.ToArray();
            }
            // Count runs one full enumeration to size the array; the fill loop below runs a second
            // one.
            var c = Count();
            var values = new object[c + 1, columnNames.Length];
            var r = 0;
            var col = 0;
            foreach (var colName in columnNames) {
                values[r, col] = colName;
                col++;
            }
            r++;
            foreach (var row in this) {
                var c1 = 0;
                foreach (var colName in columnNames) {
                    values[r, c1] = row.Item[colName];
                    c1++;                    
                }
                r++;
            }
            return values;
        }
        /// <summary>
        /// Copies range values into the set's rows in order, with range row r going to the r-th row
        /// of the set. Missing column names default to all table columns.
        /// </summary>
        public void PasteFromRange(FileSystem.Range range, params string[] columns) {
            if (columns == null || columns.Length == 0) {
                columns = Table.Columns.List.Select(a => a.Name).ToArray();
            }
            var r = 0;
            foreach (var row in this) {
                for (var c = 0; c < columns.Length; c++) {
                    row.Item[columns[c]] = range.GetValue(r, c);
                }
                r++;
                // The check runs after a row is written, so copying stops once range.RowCount rows
                // are done.
                if (r >= range.RowCount) {
                    return;
                }
            }
        }
        /// <summary>
        /// Writes the set's rows into the range. Columns beyond range.ColumnCount are dropped, and
        /// writing stops once range.RowCount rows are filled.
        /// </summary>
        public void PasteToRange(FileSystem.Range range, params string[] columns) {
            if (columns == null || columns.Length == 0) {
                columns = Table.Columns.List.Select(a => a.Name).ToArray();
            }
            var r = 0;
            foreach (var row in this) {
                for (var c = 0; c < columns.Length && c < range.ColumnCount; c++) {
                    range.SetValue(r, c, row.Item[columns[c]]);
                }
                r++;
                if (r >= range.RowCount) {
                    return;
                }
            }
        }
        IRowSet IRowSet.All() {
            return All();
        }
        IRowSet IRowSet.TouchingBounds(string a, BoundingBox b) {
            return TouchingBounds(a, b);
        }
        IRowSet IRowSet.UniqueValues(string[] a) {
            return UniqueValues(a);
        }
        IRowSet IRowSet.Where(RowFilterDelegate a) {
            return Where(a);
        }
        /// <summary>
        /// An IRow that is not a Row becomes null through as, and Filtered(Row) then throws when it
        /// reads Index.
        /// </summary>
        public bool Filtered(IRow row) {
            return Filtered(row as Row);
        }
        IRow IRowSet.First() {
            return First();
        }
        IRow IRowSet.FirstOrNull() {
            return FirstOrNull();
        }
        IEnumerator<IRow> IRowSet.GetEnumerator() {
            return GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        /// <summary>
        /// Inserts each row of the set, one command per row, through the provider's command
        /// builder. The progress note shows at most the first 32 characters of the table name, and
        /// the finally block clears it even when an insert fails.
        /// </summary>
        public void SaveSql(string provider, string connectionString, string tableName) {
            try {
                Table.Parent?.Model.NoteQueryActive(this, "Insert into " + tableName.Substring(0, Math.Min(32, tableName.Length)));
                var factory = DbProviderFactories.GetFactory(provider);
                var selectCommand = factory.CreateCommand();
                var dataList = factory.CreateDataAdapter();
                // GetInsertCommand reads the destination schema through this select command, so it
                // needs its own connection, separate from the one used for inserts.
                selectCommand.Connection = Table.CreateDbConnection(provider, connectionString);
                selectCommand.CommandText = "select * from " + tableName;
                var builder = factory.CreateCommandBuilder();
                builder.DataAdapter = dataList;
                builder.DataAdapter.SelectCommand = selectCommand;
                // Each parameter is looked up by its source column, which every provider's builder
                // sets (their parameter names differ), so every field name must match a
                // destination column.
                var insertCommand = builder.GetInsertCommand(true);
                // This connection is opened explicitly here because ExecuteNonQuery requires an
                // open connection.
                insertCommand.Connection = Table.CreateDbConnection(provider, connectionString);
                insertCommand.Connection.Open();
                var j = 0;
                foreach (var row in this) {
                    int i;
                    for (i = 0; i < FieldCount; i++) {
                        var v = row.Item[FieldName(i)];
                        // Null values are sent as DBNull.Value.
                        if (v == null) { 
                            v = DBNull.Value;
                        }
                        insertCommand.Parameters.Cast<IDataParameter>().First(p => p.SourceColumn == FieldName(i)).Value = v;
                    }
                    insertCommand.ExecuteNonQuery();
                    j++;
                    // Progress is noted every NotifyRecordsInterval inserted rows, with 10000 as
                    // the default.
                    if (j % this.NotifyRecordsInterval == 0) {
                        Table.Parent.Model.NoteQueryStepActive(this, $@"{j} rows processed.");
                    }
                }
            } finally {
                Table.Parent?.Model.NoteQueryActive(this);
            }
        }
        public int NotifyRecordsInterval {
            get {
                return xi;
            }
            set {
                xi = value;
            }
        }
        /// <summary>
        /// No column mappings are set, so SqlBulkCopy maps fields by ordinal: the set's field order
        /// must match the destination column order.
        /// </summary>
        public void SaveSqlServer(string connectionString, string tableName) {
            try {
                Table.Parent?.Model.NoteQueryActive(this, "Bulk Insert");
                using (var s = new SqlBulkCopy(connectionString)) {
                    s.DestinationTableName = tableName;
                    // SqlRowsCopied fires each time this many rows have been copied and then calls
                    // OnSqlRowsCopied.
                    s.NotifyAfter = NotifyRecordsInterval;
                    // With streaming on, rows are pulled from the reader as they are sent, so the
                    // set is enumerated once during WriteToServer.
                    s.EnableStreaming = true;
                    s.SqlRowsCopied += OnSqlRowsCopied;
                    s.WriteToServer(new RowSetDataReader(this));
                }
            } finally {
                Table.Parent?.Model.NoteQueryActive(this);
            }
        }
        /// <summary>
        /// The header comes from FieldNames, and each row is written by field name in the same
        /// order, so a column selection controls both the columns and their order.
        /// </summary>
        public void SaveCsv(string filePath) {
            try {
                Table.Parent?.Model.NoteQueryActive(this, "Insert into " + filePath);
                using (var s = new CsvFile()) {
                    s.Create(filePath, FieldNames().ToArray());
                    var j = 0;
                    foreach (var row in this) {
                        int i;
                        for (i = 0; i < FieldCount; i++) {
                            s.CurrentRow[FieldName(i)] = row.Item[FieldName(i)];
                        }
                        s.Write();
                        j++;
                        if (j % this.NotifyRecordsInterval == 0) {
                            Table.Parent?.Model.NoteQueryStepActive(this, $@"{j} rows processed.");
                        }
                    }
                }
            } finally {
                Table.Parent?.Model.NoteQueryActive(this);
            }
        }
        /// <summary>
        /// Builds a new table with one row per distinct value of rowColumn and one column per
        /// distinct value of columnColumn, each cell combining the valueColumn values of the
        /// matching rows. For example, with Sum over (A,x,1), (A,y,2) and (B,x,3), the output row A
        /// holds x=1 and y=2, and row B holds x=3 and y=null.
        /// </summary>
        public Table Pivot(string name, string operation, string rowColumn, string rowType, string columnColumn, string valueColumn, string valueType) {
            var table = new Table(name);
            // The first pass over the set collects the distinct row keys and column keys; the
            // second pass inside the chosen operation fills the cells.
            var rowKeys = new HashSet<object>();
            var columnKeys = new HashSet<object>();
            foreach (var row in this) {
                var rowKey = row.Item[rowColumn];
                var columnKey = row.Item[columnColumn];
                if (!rowKeys.Contains(rowKey)) {
                    rowKeys.Add(rowKey);
                }
                if (!columnKeys.Contains(columnKey)) {
                    columnKeys.Add(columnKey);
                }
            }
            var sortedRows = new List<object>(rowKeys);
            var sortedColumns = new List<object>(columnKeys);
            // The default comparer is used, so the keys of each set must be mutually comparable
            // (mixed types throw). Null sorts before every other value.
            sortedRows.Sort();
            sortedColumns.Sort();
            var n = 0;
            var k = 0;
            var indexRows = new Dictionary<object, int>();
            var indexColumns = new Dictionary<object, int>();
            // A Dictionary cannot hold a null key, so the position of a null key is kept
            // separately in k for rows and n for columns.
            for (var i = 0; i < sortedRows.Count; i++) {
                if (sortedRows[i] == null) {
                    k = i;
                } else {
                    indexRows[sortedRows[i]] = i;
                }
            }
            for (var i = 0; i < sortedColumns.Count; i++) {
                if (sortedColumns[i] == null) {
                    n = i;
                } else {
                    indexColumns[sortedColumns[i]] = i;
                }
            }
            // Create Output Table: Columns...
            table.AddColumn(rowColumn, rowType);
            // Output column 0 is rowColumn, and column j+1 holds column key j; this is why the
            // cells are addressed as Columns[j + 1][i].
            for (var i1 = 0; i1 < sortedColumns.Count; i1++) {
                table.AddColumn(sortedColumns[i1].ToString(), valueType);
            }
            // Create Output Table: Rows...
            var h = new object[1];
            // The rows are added in sorted key order, so output row i corresponds to sortedRows[i]
            // and to indexRows.
            foreach (var k1 in sortedRows) {
                h[0] = k1;
                table.Add(h);
            }
            // Operation names are matched without regard to case.
            operation = operation.ToLower();
            switch (operation) {
                case "first":
                    // First...
                    foreach (var row in this) {
                        var rowKey = row.Item[rowColumn];
                        var columnKey = row.Item[columnColumn];
                        var value = row.Item[valueColumn];
                        int i;
                        if (rowKey == null) {
                            i = k;
                        } else {
                            indexRows.TryGetValue(rowKey, out i);
                        }

                        int j;
                        if (columnKey == null) {
                            j = n;
                        } else {
                            indexColumns.TryGetValue(columnKey, out j);
                        }

                        table.Columns[j + 1][i] = value;
                    }
                    break;
                case "min":
                    // Min...
                    foreach (var row in this) {
                        var rowKey = row.Item[rowColumn];
                        var columnKey = row.Item[columnColumn];
                        var value = row.Item[valueColumn];
                        int i;
                        if (rowKey == null) {
                            i = k;
                        } else {
                            indexRows.TryGetValue(rowKey, out i);
                        }

                        int j;
                        if (columnKey == null) {
                            j = n;
                        } else {
                            indexColumns.TryGetValue(columnKey, out j);
                        }

                        // Null values are skipped. The first non-null value sets the cell, and
                        // later values are compared with it as doubles.
                        if (value != null) {
                            if (table.Columns[j + 1][i] != null) {
                                table.Columns[j + 1][i] = Math.Min(Convert.ToDouble(table.Columns[j + 1][i]), Convert.ToDouble(value));
                            } else {
                                table.Columns[j + 1][i] = Convert.ToDouble(value);
                            }
                        }
                    }
                    break;
                case "max":
                    // Max...
                    foreach (var row in this) {
                        var rowKey = row.Item[rowColumn];
                        var columnKey = row.Item[columnColumn];
                        var value = row.Item[valueColumn];
                        int i;
                        if (rowKey == null) {
                            i = k;
                        } else {
                            indexRows.TryGetValue(rowKey, out i);
                        }

                        int j;
                        if (columnKey == null) {
                            j = n;
                        } else {
                            indexColumns.TryGetValue(columnKey, out j);
                        }

                        if (value != null) {
                            if (table.Columns[j + 1][i] != null) {
                                table.Columns[j + 1][i] = Math.Max(Convert.ToDouble(table.Columns[j + 1][i]), Convert.ToDouble(value));
                            } else {
                                table.Columns[j + 1][i] = Convert.ToDouble(value);
                            }
                        }
                    }
                    break;
                case "sum":
                    // Sum...
                    foreach (var row in this) {
                        var rowKey = row.Item[rowColumn];
                        var columnKey = row.Item[columnColumn];
                        var value = row.Item[valueColumn];
                        int i;
                        if (rowKey == null) {
                            i = k;
                        } else {
                            indexRows.TryGetValue(rowKey, out i);
                        }

                        int j;
                        if (columnKey == null) {
                            j = n;
                        } else {
                            indexColumns.TryGetValue(columnKey, out j);
                        }

                        if (value != null) {
                            if (table.Columns[j + 1][i] != null) {
                                table.Columns[j + 1][i] = Convert.ToDouble(table.Columns[j + 1][i]) + Convert.ToDouble(value);
                            } else {
                                table.Columns[j + 1][i] = Convert.ToDouble(value);
                            }
                        }
                    }
                    break;
                case "avg":
                    // Avg...
                    var c = new int[sortedColumns.Count, sortedRows.Count];
                    foreach (var row in this) {
                        var rowKey = row.Item[rowColumn];
                        var columnKey = row.Item[columnColumn];
                        var value = row.Item[valueColumn];
                        int i;
                        if (rowKey == null) {
                            i = k;
                        } else {
                            indexRows.TryGetValue(rowKey, out i);
                        }

                        int j;
                        if (columnKey == null) {
                            j = n;
                        } else {
                            indexColumns.TryGetValue(columnKey, out j);
                        }

                        if (value != null) {
                            if (table.Columns[j + 1][i] != null) {
                                table.Columns[j + 1][i] = Convert.ToDouble(table.Columns[j + 1][i]) + Convert.ToDouble(value);
                            } else {
                                table.Columns[j + 1][i] = Convert.ToDouble(value);
                            }

                            c[j, i]++;
                        }
                    }
                    // Cells with no values keep a zero count and stay null rather than dividing by
                    // zero.
                    for (var j = 0; j < sortedColumns.Count; j++) {
                        for (var i = 0; i < sortedRows.Count; i++) {
                            if (c[j, i] > 0) {
                                table.Columns[j + 1][i] = Convert.ToDouble(table.Columns[j + 1][i]) / c[j, i];
                            }
                        }
                    }
                    break;
                case "count":
                    // Count...
                    foreach (var row in this) {
                        var rowKey = row.Item[rowColumn];
                        var columnKey = row.Item[columnColumn];
                        var value = row.Item[valueColumn];
                        int i;
                        if (rowKey == null) {
                            i = k;
                        } else {
                            indexRows.TryGetValue(rowKey, out i);
                        }

                        int j;
                        if (columnKey == null) {
                            j = n;
                        } else {
                            indexColumns.TryGetValue(columnKey, out j);
                        }

                        // Counts non-null values only and stores the result as an int; cells with
                        // no values stay null.
                        if (value != null) {
                            if (table.Columns[j + 1][i] != null) {
                                table.Columns[j + 1][i] = Convert.ToInt32(table.Columns[j + 1][i]) + 1;
                            } else {
                                table.Columns[j + 1][i] = 1;
                            }
                        }
                    }
                    break;
                default:
                    throw new InvalidOperationException("Unsupported pivot operation: " + operation + ". Supported pivot operations are: First, Min, Max, Sum, Avg, and Count");
            }
            return table;
        }
        /// <summary>
        /// Called by SqlBulkCopy every NotifyAfter rows with the running total copied.
        /// </summary>
        private void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e) {
            Table.Parent.Model.NoteQueryStepActive(this, $@"{e.RowsCopied} rows processed.");
        }

        private sealed partial class UniqueValueHelper {
            /// <summary>
            /// One row's values for the selected columns, compared as a tuple.
            /// </summary>
            object[] aa;
            public UniqueValueHelper(IEnumerable<object> e) {
                aa = e.ToArray();
            }

            /// <summary>
            /// Compares position by position with each element's own Equals. Two nulls match, and a
            /// null never matches a non-null value. Both arrays have the same length because they
            /// come from the same columnNames.
            /// </summary>
            public override bool Equals(object obj) {
                if (!(obj is UniqueValueHelper c)) return false;
                for (var j = 0; j < aa.Length; j++) {
                    if (aa[j] == null) {
                        if (c.aa[j] != null) {
                            return false;
                        }
                    } else {
                        if (c.aa[j] == null) {
                            return false;
                        }
                        if (!aa[j].Equals(c.aa[j])) {
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Adds the element hashes, with null counting as 0; the sum wraps on overflow. Because
            /// the order of elements does not change the hash, (1,2) and (2,1) hash the same, and
            /// Equals then tells them apart.
            /// </summary>
            public override int GetHashCode() {
                var num = 0;
                if (aa != null) {
                    foreach (var b in aa) {
                        num += (b != null) ? b.GetHashCode() : 0;
                    }
                }
                return num;
            }
        }

        /// <summary>
        /// Adapts a single enumeration of a RowSet to IDataReader for SqlBulkCopy. Only Read,
        /// FieldCount, the indexers, GetValue and IsDBNull return data; most typed getters throw
        /// NotSupportedException.
        /// </summary>
        private sealed class RowSetDataReader : IDataReader, IDataRecord, IDisposable {
            private RowSet rowSet;
            /// <summary>
            /// Created once in the constructor, so the reader can be read through only one time.
            /// </summary>
            private IEnumerator<Row> rows;
            public RowSetDataReader(RowSet rs) {
                rowSet = rs;
                rows = rs.GetEnumerator();
            }

            /// <summary>
            /// Reads from the row at the current position, which is only valid after Read has
            /// returned true.
            /// </summary>
            public object this[int i] {
                get {
                    return rows.Current.Item[i];
                }
            }

            public object this[string name] {
                get {
                    return rows.Current.Item[name];
                }
            }

            public int Depth {
                get {
                    return 1;
                }
            }

            public bool IsClosed {
                get {
                    return false;
                }
            }

            public int RecordsAffected {
                get {
                    return 0;
                }
            }

            public int FieldCount {
                get {
                    return rowSet.FieldCount;
                }
            }

            public void Close() {
            }

            public void Dispose() {
            }

            public bool GetBoolean(int i) {
                throw new NotSupportedException();
            }

            public byte GetByte(int i) {
                throw new NotSupportedException();
            }

            public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) {
                throw new NotSupportedException();
            }

            public char GetChar(int i) {
                throw new NotSupportedException();
            }

            public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) {
                throw new NotSupportedException();
            }

            public IDataReader GetData(int i) {
                throw new NotSupportedException();
            }

            public string GetDataTypeName(int i) {
                throw new NotSupportedException();
            }

            public DateTime GetDateTime(int i) {
                throw new NotSupportedException();
            }

            public decimal GetDecimal(int i) {
                throw new NotSupportedException();
            }

            public double GetDouble(int i) {
                throw new NotSupportedException();
            }

            public Type GetFieldType(int i) {
                throw new NotSupportedException();
            }

            public float GetFloat(int i) {
                throw new NotSupportedException();
            }

            public Guid GetGuid(int i) {
                throw new NotSupportedException();
            }

            public short GetInt16(int i) {
                throw new NotSupportedException();
            }

            public int GetInt32(int i) {
                throw new NotSupportedException();
            }

            public long GetInt64(int i) {
                throw new NotSupportedException();
            }

            public string GetName(int i) {
                throw new NotSupportedException();
            }

            public int GetOrdinal(string name) {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns no schema table, so field metadata comes only from FieldCount and the values
            /// themselves.
            /// </summary>
            public DataTable GetSchemaTable() {
                return null;
            }

            public string GetString(int i) {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Nulls become DBNull.Value, which is how the bulk copy receives missing values.
            /// </summary>
            public object GetValue(int i) {
                var v = rows.Current.Item[i];
                if (v == null) { 
                    v = DBNull.Value;
                }
                return v;
            }

            public int GetValues(object[] values) {
                throw new NotSupportedException();
            }

            public bool IsDBNull(int i) {
                return rows.Current.Item.CurrentValue(i) == null;
            }

            public bool NextResult() {
                return false;
            }

            /// <summary>
            /// Each call advances the RowSet enumeration by one row, so filters are evaluated
            /// during the copy itself.
            /// </summary>
            public bool Read() {
                return rows.MoveNext();
            }
        }
    }
}
