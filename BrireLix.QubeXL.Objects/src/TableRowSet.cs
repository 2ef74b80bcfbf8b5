/*
 * Maps calculation-group names to the table's TableRow objects using a StringCaseInvariant
 * comparer, starting with one default entry under the empty name. Lookups return null or false for
 * unknown groups, and renaming keeps each row's CalculationGroup equal to its key.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
    public class TableRowSet
    {
        public TableRowSet(Table table)
        {
            _Table = table;
            // Because this default key exists, adding a row whose group is empty throws, as
            // Dictionary.Add rejects duplicate keys.
            _Calcs.Add(string.Empty, new TableRow(_Table));
        }

        private Dictionary<string, TableRow> _Calcs = new Dictionary<string, TableRow>(new StringCaseInvariant());
        private Table _Table;

        public Table Table { get { return _Table; } }

        public TableRow this[string key]
        {
            get
            {
                TableRow result;
                if (TryGetValue(key, out result))
                    return result;
                return null;
            }
        }

        public bool ContainsKey(string key) { return _Calcs.ContainsKey(key); }

        public bool HasScript(string key)
        {
            TableRow calc;
            return TryGetValue(key, out calc) && calc.HasScript;
        }

        /// <summary>
        /// Keyed by the row's current CalculationGroup; a duplicate group throws ArgumentException.
        /// </summary>
        public void Add(TableRow row) { _Calcs.Add(row.CalculationGroup, row); }

        public bool Remove(TableRow row) { return _Calcs.Remove(row.CalculationGroup); }

        public bool Remove(string calculationGroup) { return _Calcs.Remove(calculationGroup); }

        public bool TryGetValue(string calculationGroup, out TableRow value)
        {
            return _Calcs.TryGetValue(calculationGroup, out value);
        }

        /// <summary>
        /// Returns true without change when both names are equal under the comparer, and false when
        /// oldName is absent or newName is taken. For example, renaming A to B while B exists
        /// leaves both entries as they were.
        /// </summary>
        public bool Rename(string oldName, string newName)
        {
            if (_Calcs.Comparer.Equals(oldName, newName))
                return true;

            if (!_Calcs.ContainsKey(oldName)) return false;
            if (_Calcs.ContainsKey(newName)) return false;

            var itemCalcRowDef = _Calcs[oldName];
            itemCalcRowDef.CalculationGroup = newName;
            _Calcs.Remove(oldName);
            _Calcs.Add(newName, itemCalcRowDef);
            return true;
        }

        public System.Collections.Generic.IEnumerable<TableRow> Values
        {
            get { return _Calcs.Values; }
        }

        public System.Collections.Generic.IEnumerator<TableRow> GetEnumerator()
        {
            return _Calcs.Values.GetEnumerator();
        }

        /// <summary>
        /// Removes the default entry too.
        /// </summary>
        public void Clear()
        {
            _Calcs.Clear();
        }

        public int Count
        {
            get { return _Calcs.Count; }
        }
    }
}
