using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a named spreadsheet column
    /// </summary>
    public class Column

    {
        /// <summary>
        /// Clears all values in this column
        /// </summary>
        private void Clear()
        {
        }

        /// <summary>
        /// Re-Calculates any column formulae
        /// </summary>
        public void ReCalculate()
        {
        }

        /// <summary>
        /// Create the column spatial index
        /// </summary>
        private void CreateGeoIndex()
        {
        }

        /// <summary>
        /// Create a column index
        /// </summary>
        private void CreateIndex()
        {
        }

        /// <summary>
        /// Gets the value of a column in a specific row
        /// </summary>
        /// <param name="rowIndex">The row index</param>
        /// <returns>The value</returns>
        /// <remarks>For columns with formulae, this may return null</remarks>
        public object this[int rowIndex]
        {
            // The row index is an int while Count is a long. Rows beyond int.MaxValue cannot be
            // reached through this indexer.
            get { return 0; }
            // Setting a value in an indexed column should keep the index in step, via
            // RemoveFromIndex for the old value.
            set { }
        }

        /// <summary>
        /// The getter and setter route through these helpers, so any type conversion or index
        /// upkeep belongs here rather than in the indexer.
        /// </summary>
        private object GetValue(int index)
        {
            return 0;
        }

        private void SetValue(int index, object value)
        {
        }

        /// <summary>
        /// Any exception generated when creating or setting the columns formula
        /// </summary>
        public Exception ColumnError { get; }

        /// <summary>
        /// Total number of items
        /// </summary>
        public long Count { get; }

        /// <summary>
        /// The items description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Determines if the Item can be modified
        /// </summary>
        public bool DocumentationReadOnly { get; }

        /// <summary>
        /// Documentation (rtf) relating to the item
        /// </summary>
        public string DocumentationRtf { get; set; }

        /// <summary>
        /// The columns display format.
        /// </summary>
        /// <remarks>
        /// <list type="bullet">
        /// <item><term>???</term><description>Shows the value If the value is Is Text, otherwise, uses 
        ///     standard numeric format</description></item>
        /// <item><term>General</term><description>Standard Numeric format - 3 digits, comma separated 
        ///     thousands</description></item>
        /// <item><term>##,##0</term><description>3 digits and comma separated thousands</description></item>
        /// <item><term>##.##0</term><description>3 digits, bur . separated thousands</description></item>
        /// <item><term>0%</term><description>Displays number as percentage</description></item>
        /// <item><term>0.00%</term><description>Displays number as percentage with 2 decimal places</description></item>
        /// <item><term>0.00</term><description>Displays number as with no thousands separators, 
        ///     and 2 decimal places</description></item>
        /// <item><term>Long Date</term><description>Displays date and time using local format</description></item>
        /// <item><term>Short Date</term><description>Displays date only using local format</description></item>
        /// <item><term>Type</term><description>Displays the data type of the item instead of the value</description></item>
        /// <item><term>dd/mm/yyyy HH:mm</term><description>Displays the date as day/month/year and the time</description></item>
        /// <item><term>Local+0</term><description>Displays the date/time from epoch using local time 
        ///     (no timezone adjustment)</description></item>
        /// <item><term>Local+1</term><description>Displays the date/time from epoch using UK time, 
        ///     adjusted for summertime only</description></item>
        /// <item><term>UTC+1</term><description>Displays the date/time from epoch using UK time, 
        ///     no allowance for summer time</description></item>
        /// </list>
        /// </remarks>
        public string Format { get; set; }

        /// <summary>
        /// The item formula
        /// </summary>
        /// <remarks>Can be any valid QubeXL Objects formula expression</remarks>
        public string FormulaText { get; set; }

        /// <summary>
        /// The fully qualified name of the objects parent
        /// </summary>
        public string FullParentName { get; }

        /// <summary>
        /// The column group
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// The items source type ("data" or "file") can be Null
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Determine if the the column has a calculation script
        /// </summary>
        public bool HasScript { get; }

        /// <summary>
        /// The items index within its parent
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Seta the column to use an index
        /// </summary>
        public bool Indexed { get; set; }

        /// <summary>
        /// Determines if the column is a valid boolean type
        /// </summary>
        public bool IsBoolean { get; }

        /// <summary>
        /// Determines if the column is a valid date/time type
        /// </summary>
        public bool IsDateTime { get; }

        /// <summary>
        /// Determines if the column is a valid numeric type
        /// </summary>
        public bool IsNumeric { get; }

        /// <summary>
        /// Determines if the column is a valid string type
        /// </summary>
        public bool IsString { get; }

        /// <summary>
        /// The name of the column in the lookup table that provides display values
        /// </summary>
        public string LookupDisplayColumn { get; set; }

        /// <summary>
        /// Explicities listed lookup values defined by a table or stored directly in the column instance
        /// </summary>
        public List<LookupItem> LookupItems { get; }

        /// <summary>
        /// The name of the table providing lookup values
        /// </summary>
        public string LookupTable { get; set; }

        /// <summary>
        /// The name of the column in the lookup table that provides actual values as used in the parent table
        /// </summary>
        public string LookupValueColumn { get; set; }

        /// <summary>
        /// All items in the column as a generic enumerable
        /// </summary>
        public IEnumerable<object> Members { get; }

        /// <summary>
        /// The items name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Reference to the table that owns this column
        /// </summary>
        public Table Parent { get; }

        /// <summary>
        /// Prevent the column values from being modified
        /// </summary>
        private bool ReadOnly { get; set; }

        /// <summary>
        /// If a lookup table exists, prevent any values entered that are not found in the lookup table
        /// </summary>
        private bool RestrictToLookupList { get; set; }

        /// <summary>
        /// The calculated columns calculation script
        /// </summary>
        private string ScriptCode { get; set; }

        /// <summary>
        /// The user-friendly name of the of the column type
        /// </summary>
        private string TypeName { get; set; }

        /// <summary>
        /// All items in the column as a generic enumerable with a specified min and max value
        /// </summary>
        /// <param name="min">Lower bound</param>
        /// <param name="max">Upper bound</param>
        /// <returns>An IEnumerable list of objects</returns>
        private IEnumerable<object> MembersInRange(object min, object max)
        {
            // As an iterator, this returns an empty sequence, never null, so callers can enumerate
            // the result without a null check.
            yield break;
        }

        /// <summary>
        /// The maximum column value
        /// </summary>
        /// <param name="indices">A lits of rows to limit the search to. If null, uses all rows</param>
        /// <returns>The maximum value</returns>
        private object Maximum(IEnumerable<long> indices = null)
        {
            // A null indices argument means all rows, not no rows. An empty sequence is a
            // different case from null.
            return 0;
        }

        /// <summary>
        /// Calculates mean for numeric columns
        /// </summary>
        /// <returns></returns>
        private object Mean()
        {
            // Only meaningful for numeric columns. The result is typed object so that a
            // non-numeric column can yield something other than a double.
            return 0;
        }

        /// <summary>
        /// The minimum value for the column
        /// </summary>
        /// <param name="indices">A lits of rows to limit the search to. If null, uses all rows</param>
        /// <returns>The minimum value</returns>
        private object Minimum(IEnumerable<long> indices = null)
        {
            // Same null-versus-empty rule for indices as Maximum.
            return 0;
        }

        /// <summary>
        /// Update the item index
        /// </summary>
        private void ReIndex()
        {
        }

        /// <summary>
        /// Remove a value from the column index
        /// </summary>
        /// <param name="value"></param>
        /// <param name="row"></param>
        private void RemoveFromIndex(object value, int row)
        {
        }

        /// <summary>
        /// replace any DBNull values wit the supplied value
        /// </summary>
        /// <param name="value"></param>
        private void ReplaceNulls(object value)
        {
        }

        /// <summary>
        /// An Item of the lookup table
        /// </summary>
        public class LookupItem
        {
            /// <summary>
            /// All three strings start as string.Empty, so a newly made item never holds null
            /// unless a caller assigns null explicitly.
            /// </summary>
            public string Description { get; set; } = string.Empty;
            public string DisplayValue { get; set; } = string.Empty;
            public string Value { get; set; } = string.Empty;
        }
    }
}
