using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a single row in a RowSet or table
    /// </summary>
    public class Row
    {
        /// <summary>
        /// The index of the row within its table
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Access to the column values of the row
        /// </summary>
        public ItemSet Item { get; }

        /// <summary>
        /// Reference to the enclosing object
        /// </summary>
        public QubeXLObject Parent { get; }

        /// <summary>
        /// The table that owns this row
        /// </summary>
        public Table RowTable { get; set; }

        /// <summary>
        /// Access to the hierarchy of tables
        /// </summary>
        public QubeXLObject.TableCollection Tables { get; }

        /// <summary>
        /// The values of the row, in column order
        /// </summary>
        public object[] Values { get; set; }

        /// <summary>
        /// Get a Table by name
        /// </summary>
        /// <param name="name">The name of the table</param>
        /// <returns>The table or null</returns>
        public Table Table(string name)
        {
            // Looks up tables from this row's position in the hierarchy.
            return null;
        }

        /// <summary>
        /// Get a Table by index
        /// </summary>
        /// <param name="index">The index of the table</param>
        /// <returns>The table or null</returns>
        public Table Table(int index)
        {
            // Same index order as the Tables collection.
            return null;
        }

        /// <summary>
        /// Accumulates data to the current row based on matched columns and values.
        /// </summary>
        /// <param name="values">A list of KeyValue pairs (normally from a dictionary or enumerable list), of column names and values to modify</param>
        /// <remarks>The type of the new value must match the type of the column or throw an exception</remarks>
        public void Accumulate(IEnumerable<KeyValuePair<string, object>> values)
        {
        }

        /// <summary>
        /// Accumulates data to the current row, in column order
        /// </summary>
        /// <param name="values">A collection of new values </param>
        /// <remarks>The type of the new value must match the type of the column or throw an exception</remarks>
        public void Accumulate(IEnumerable<object> values)
        {
        }

        /// <summary>
        /// Provides a reference to an object representing this row's item value band
        /// </summary>
        /// <returns>An object representing this row's value as a generic type</returns>
        public object GetGeometry()
        {
            // Values from an object are returned as object, so callers must cast them to the
            // geometry type they expect.
            return null;
        }

        /// <summary>
        /// Performs the Max function for an item in this row, using then supplied lambda or equation
        /// </summary>
        /// <param name="calc">The lamda or equation</param>
        /// <returns>The maximum value of the item in the row</returns>
        public double Max(Delegate calc)
        {
            // This takes an untyped Delegate, unlike Sum, so a mismatched lambda signature can
            // only fail at run time, not at build time.
            return 0;
        }

        /// <summary>
        /// Performs the Min function for an item in this row, using then supplied lambda or equation
        /// </summary>
        /// <param name="calc">The lamda or equation</param>
        /// <returns>The minimum value of the item in the row</returns>
        public double Min(Delegate calc)
        {
            // Same untyped Delegate rule as Max.
            return 0;
        }

        /// <summary>
        /// Sets the value of the row, based on matched columns and values
        /// </summary>
        /// <param name="values">A list of KeyValue pairs (normally from a dictionary or enumerable list), of column names and values to modify</param>
        /// <remarks>The type of the new value must match the type of the column or throw an exception</remarks>
        public void Set(IEnumerable<KeyValuePair<string, object>> values)
        {
        }

        /// <summary>
        /// Sets the value of the row, based on a collection of column values in the same order as the 
        /// table definition
        /// </summary>
        /// <param name="values">A collection of column values to modify</param>
        /// <remarks>The type of the new value must match the type of the column or throw an exception</remarks>
        public void Set(IEnumerable<object> values)
        {
        }

        /// <summary>
        /// Performs the sum statistics on an item in this row using the supplied lambda or equation
        /// </summary>
        /// <param name="calc">The lambda or equation</param>
        /// <returns>The sum of the items in the row</returns>
        public double Sum(ColumnValuedelegate calc)
        {
            // The ColumnValuedelegate receives each ColumnItem in turn and returns a double, so
            // non-numeric columns must be mapped to a number by the caller's lambda.
            return 0;
        }

        /// <summary>
        /// Sums the values between the referenced columns
        /// </summary>
        /// <param name="columnFrom">The first column</param>
        /// <param name="columnTo">The last column</param>
        /// <returns>The sum of the values in the columns</returns>
        public double SumBetween(string columnFrom, string columnTo)
        {
            // Columns from columnFrom to columnTo inclusive are summed in table order, with the
            // same bounds as Table.ColumnNamesBetween.
            return 0;
        }

        /// <summary>
        /// Contains information about a column in the row's corresponding Table
        /// </summary>
        public class ColumnItem
        {
            /// <summary>
            /// The column group
            /// </summary>
            public string Group { get { return null; } }

            /// <summary>
            /// Determines if the column is a valid boolean type
            /// </summary>
            public bool IsBoolean { get { return false; } }

            /// <summary>
            /// Determines if the column is a valid date/time type
            /// </summary>
            public bool IsDateTime { get { return false; } }

            /// <summary>
            /// Determines if the column is a valid numeric type
            /// </summary>
            public bool IsNumeric { get { return false; } }

            /// <summary>
            /// Determines if the column is a valid string type
            /// </summary>
            public bool IsString { get { return false; } }

            /// <summary>
            /// The column name
            /// </summary>
            public string Name { get { return null; } }

            /// <summary>
            /// The column's type
            /// </summary>
            public string Type { get { return null; } }

            /// <summary>
            /// The value of the column in this row
            /// </summary>
            public object Value { get { return null; } }
        }
        /// <summary>
        /// Provides access to the column values of a row
        /// </summary>
        public class ItemSet
        {
            /// <summary>
            /// Gets or sets the value of a column by index
            /// </summary>
            /// <param name="index">The column index</param>
            /// <returns>The value of the column</returns>
            public object this[int index] { get { return null; } set { } }

            /// <summary>
            /// Gets or sets the value of a column by name
            /// </summary>
            /// <param name="name">The column name</param>
            /// <returns>The value of the column</returns>
            public object this[string name] { get { return null; } set { } }
        }
    }
}
