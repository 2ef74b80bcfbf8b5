using System;
using System.Collections.Generic;
using System.Linq;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a set of rows from a table
    /// </summary>
    public class RowSet
    {
        /// <summary>
        /// Returns a row by index
        /// </summary>
        /// <param name="index">The index of the row</param>
        /// <returns>The row</returns>
        public Row this[int index] { get { return null; } }

        /// <summary>
        /// The number of fields (columns) in the rowset
        /// </summary>
        public int FieldCount { get { return 0; } }

        /// <summary>
        /// Returns the name of a field by index
        /// </summary>
        /// <param name="index">The index of the field</param>
        /// <returns>The field name</returns>
        public string FieldName(int index)
        {
            // Field indexes run from 0 to FieldCount minus 1.
            return null;
        }

        /// <summary>
        /// Returns the names of all fields in the rowset
        /// </summary>
        /// <returns>The field names</returns>
        public IEnumerable<string> FieldNames()
        {
            // Names are in field order, matching FieldName indexes.
            return null;
        }

        /// <summary>
        /// Returns a row by index
        /// </summary>
        /// <param name="index">The index of the row</param>
        /// <returns>The row</returns>
        public Row Entry(int index)
        {
            // Same as the indexer under a method name.
            return null;
        }

        /// <summary>
        /// An IEnumerable of all rows in the RawSet
        /// </summary>
        public IEnumerable<Row> AllRows { get; }

        /// <summary>
        /// The table the rows belong to
        /// </summary>
        public Table Table { get; set; }

        /// <summary>
        /// A custom object
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Returns the set of rows as a new rowset
        /// </summary>
        /// <returns>A new rowset the same as the current RowSet</returns>
        public RowSet All()
        {
            // A new rowset is returned, so filtering it later does not alter this one.
            return null;
        }

        /// <summary>
        /// Performs the avg statistics on an item in this row, using then supplied lambda or equation
        /// </summary>
        /// <param name="calc">The lamda or equation</param>
        /// <returns>The avgimum value of the item in the row</returns>
        public double Avg(CalculationDelegate calc)
        {
            // The delegate returns object, so each result must be convertible to double for
            // averaging.
            return 0;
        }

        /// <summary>
        /// Calculates a type of BoundingRectangle of all row values in a specified column
        /// </summary>
        /// <param name="columnName">The column to examine</param>
        /// <returns>A bounding rectangle</returns>
        public BoundingBox Bounds(string columnName)
        {
            // The result is a struct, so it is never null. Test IsNull or Empty instead.
            return default(BoundingBox);
        }

        /// <summary>
        /// Total number of rows in the rowset
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            // Count is an int while Table.RowCount is a long.
            return 0;
        }

        /// <summary>
        /// Returns the first row in the rowset
        /// </summary>
        /// <returns></returns>
        public Row First()
        {
            // Unlike FirstOrNull, this is not documented to return null, so an empty rowset is the
            // case to guard against.
            return null;
        }

        /// <summary>
        /// Returns the first row in the rowset or a null
        /// </summary>
        /// <returns></returns>
        public Row FirstOrNull()
        {
            // Returns null rather than throwing on an empty rowset.
            return null;
        }

        /// <summary>
        /// Gets one value from the first row in the rowset
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <returns></returns>
        public object FirstOrNullItem(string columnName)
        {
            // Null covers both an empty rowset and a null value in the first row's column.
            return null;
        }

        /// <summary>
        /// Performs the specified action for each row in the rowset(non-LINQ) 
        /// </summary>
        /// <param name="action">The action to perform</param>
        public void ForEach(ForEachDelegate action)
        {
        }

        /// <summary>
        /// Gets the Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Row> GetEnumerator()
        {
            // foreach binds to this method, so a null return makes such a loop throw.
            return null;
        }

        /// <summary>
        /// Returns true is the rowset has been filtered
        /// </summary>
        public bool IsFiltered { get; }

        /// <summary>
        /// Maximum of a value in a row
        /// </summary>
        /// <param name="calc">The lambda or equation</param>
        /// <returns>The maximum value of the item in the row</returns>
        public double Max(CalculationDelegate calc)
        {
            // The delegate's object results are compared as doubles.
            return 0;
        }

        /// <summary>
        /// Minimum value of an item in the row
        /// </summary>
        /// <param name="calc">The lambda or equation</param>
        /// <returns>The minimum value of the item in the row</returns>
        public double Min(CalculationDelegate calc)
        {
            // Same conversion rule as Max.
            return 0;
        }

        /// <summary>
        /// Returns the row with the minimum value of the calcualtion
        /// </summary>
        /// <param name="calc">The calculation delegate or lambda</param>
        /// <returns>The row</returns>
        public Row Minimize(CalculationDelegate calc)
        {
            // Returns the row itself, not the value. With ties, which row wins depends on row
            // order.
            return null;
        }

        /// <summary>
        /// Returns the row with the maximum value of the calcualtion
        /// </summary>
        /// <param name="calc">The calculation delegate or lambda</param>
        /// <returns>The row</returns>
        public Row Maximize(CalculationDelegate calc)
        {
            // Same tie rule as Minimize.
            return null;
        }

        /// <summary>
        /// The notification interval
        /// </summary>
        public int NotifyRecordsInterval { get; set; }

        /// <summary>
        /// Copy data from    an Excel worksheet range into the rowset
        /// </summary>
        /// <param name="range">the fromantg to copy</param>
        /// <param name="columns">The nameparated of columns in the rowset to copy into
        /// </param>
        /// <remarks>The columns are assigned in the order of the parmaeter string, regardless of the target column indexes orders</remarks>
        public void PasteFromRange(FileSystem.Range range, params string[] columns)
        {
        }

        /// <summary>
        /// Paste data from a range in the RowSet into a worksheet range
        /// </summary>
        /// <param name="range">The range to paste the data into</param>
        /// <param name="columns">The nameparated list of columns in the rowset to copy from to</param>
        /// <remarks>The columns are assigned in the order of the parmaeter string, regardless of the target column indexes orders</remarks>
        public void PasteToRange(FileSystem.Range range, params string[] columns)
        {
        }

        /// <summary>
        /// Save the contents of the rowset to an SQL table
        /// </summary>
        /// <param name="provider">The SQL Data Provider to use</param>
        /// <param name="connectionString">The SQL Connection String to use</param>
        /// <param name="tableName">The SQL table name</param>
        public void SaveSql(string provider, string connectionString, string tableName)
        {
        }

        /// <summary>
        /// Save the contents of the rowset to an Microsoft SQL table
        /// </summary>
        /// <param name="connectionString">The SQL Connection String to use</param>
        /// <param name="tableName">The SQL table name</param>
        public void SaveSqlServer(string connectionString, string tableName)
        {
        }

        /// <summary>
        /// Save the data in the rowset to a CSV format file, columns seperated by commas and comma-delimited text
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveCsv(string filePath)
        {
        }

        /// <summary>
        /// Performs a pivot function over the rowset and stores the results in a new table in the current model,
        /// calculations are not performed
        /// </summary>
        /// <param name="name">The name of the new table</param>
        /// <param name="operation">The calculation to perform on the value</param>
        /// <param name="rowColumn">The column to use as the row</param>
        /// <param name="rowType">The data type of the row column</param>
        /// <param name="columnColumn">The column to use to create the new columns</param>
        /// <param name="valueColumn">The column providing the values</param>
        /// <param name="valueType">The type of the value column </param>
        /// <returns>The new table</returns>
        public Table Pivot(string name, string operation, string rowColumn, string rowType, string columnColumn, string valueColumn, string valueType)
        {
            // Calculations are not run on the new table, so call Calculate on it before reading
            // any calculated columns.
            return null;
        }

        /// <summary>
        /// Sum of a value in the rows
        /// </summary>
        /// <param name="calc">The lambda or equation</param>
        /// <returns>The sum of the values</returns>
        public double Sum(CalculationDelegate calc)
        {
            // The delegate's object results must be convertible to double.
            return 0;
        }

        /// <summary>
        /// Returns the rows whose values in a column touch the supplied bounds
        /// </summary>
        /// <param name="columnName">The column to examine</param>
        /// <param name="bounds">The bounding box to test against</param>
        /// <returns>A new rowset</returns>
        public RowSet TouchingBounds(string columnName, BoundingBox bounds)
        {
            // Touching includes boxes that only share an edge, not just those that overlap.
            return null;
        }

        /// <summary>
        /// Returns the unique combinations of values in the specified columns
        /// </summary>
        /// <param name="columnNames">The columns to examine</param>
        /// <returns>A new rowset</returns>
        public RowSet UniqueValues(string[] columnNames)
        {
            // One row is expected per distinct combination of the listed columns, in the order
            // given.
            return null;
        }

        /// <summary>
        /// Returns the values of the specified columns as a two dimensional array
        /// </summary>
        /// <param name="columnNames">The columns to return</param>
        /// <returns>The values</returns>
        public object[,] Values(params string[] columnNames)
        {
            // The array's first dimension is the row and its second is the column, in the order of
            // columnNames.
            return null;
        }

        /// <summary>
        /// Returns a rowset based on a filter query
        /// </summary>
        /// <param name="filter">The filter criteria</param>
        /// <returns>A new rowset</returns>
        public RowSet Where(FilterDelegate filter)
        {
            // The filter runs on every row, so its cost grows with row count.
            return null;
        }

        /// <summary>
        /// Returns the rowset sorted by the specified columns
        /// </summary>
        /// <param name="columnNames">The columns to sort by</param>
        /// <returns>A new rowset</returns>
        public RowSet Sort(string[] columnNames)
        {
            // Sort keys apply in array order, so the first column is the primary key.
            return null;
        }

        /// <summary>
        /// Returns a rowset with a calculated field
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1)
        {
            // Each Select overload takes name and delegate pairs. The names become the field names
            // of the new rowset.
            return null;
        }

        /// <summary>
        /// Adds a calculated field to the rowset
        /// </summary>
        public RowSet AndSelect(string name1, CalculationDelegate selection1)
        {
            // This adds to the current rowset's fields rather than starting a new selection.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2)
        {
            // Fields appear in argument order.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2, string name3, CalculationDelegate selection3)
        {
            // Fields appear in argument order.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2, string name3, CalculationDelegate selection3, string name4, CalculationDelegate selection4)
        {
            // Fields appear in argument order.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2, string name3, CalculationDelegate selection3, string name4, CalculationDelegate selection4, string name5, CalculationDelegate selection5)
        {
            // Fields appear in argument order.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2, string name3, CalculationDelegate selection3, string name4, CalculationDelegate selection4, string name5, CalculationDelegate selection5, string name6, CalculationDelegate selection6)
        {
            // Fields appear in argument order.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2, string name3, CalculationDelegate selection3, string name4, CalculationDelegate selection4, string name5, CalculationDelegate selection5, string name6, CalculationDelegate selection6, string name7, CalculationDelegate selection7)
        {
            // Fields appear in argument order.
            return null;
        }

        /// <summary>
        /// Returns a rowset with calculated fields
        /// </summary>
        public RowSet Select(string name1, CalculationDelegate selection1, string name2, CalculationDelegate selection2, string name3, CalculationDelegate selection3, string name4, CalculationDelegate selection4, string name5, CalculationDelegate selection5, string name6, CalculationDelegate selection6, string name7, CalculationDelegate selection7, string name8, CalculationDelegate selection8)
        {
            // Eight pairs is the largest overload, so more fields need AndSelect.
            return null;
        }

        /// <summary>
        /// Returns the results of a calculation for each row
        /// </summary>
        /// <param name="calc">The lambda or equation</param>
        /// <returns>The calculated values</returns>
        public IEnumerable<double> Select(CalculationDelegate calc)
        {
            // Unlike the named overloads, this returns bare values, one per row in row order.
            return null;
        }

        /// <summary>
        /// Returns a rowset based on a filter query, using a string to define the search
        /// </summary>
        /// <param name="filterScript">An equation string to define the search</param>
        /// <returns>A RowSet with all rows that match the query</returns>
        public RowSet WhereScript(string filterScript)
        {
            // The script is parsed at run time, so syntax errors appear only when it is called.
            return null;
        }

        /// <summary>
        /// Constains information about the bounding box for a value in the a row's column
        /// </summary>
        public struct BoundingBox
        {
            /// <summary>
            /// True of the BoundingBox contains data, otherwise False
            /// </summary>
            public bool Empty;
            /// <summary>
            /// Null bounding box
            /// </summary>
            public static BoundingBox Null { get { return new BoundingBox(); } }

            /// <summary>
            /// Return the volume of the bounding box, limited to minimum = 1
            /// </summary>
            public double Volume { get { return 0; } }

            /// <summary>
            /// Return the area of the bounding box, limited to minimum = 1
            /// </summary>
            public double Area { get { return 0; } }

            /// <summary>
            /// True if the bounding box is "Empty", otherwise False
            /// </summary>
            public bool IsNull { get { return false; } }

            /// <summary>
            /// Returns a text description of the bounding box
            /// </summary>
            /// <returns></returns>
            public string AsText()
            {
                // The text form is for display, not for parsing back.
                return null;
            }

            /// <summary>
            /// Determines if the box contains another box
            /// </summary>
            /// <param name="rhs">The other bounding box</param>
            /// <returns></returns>
            public bool ContainsBox(BoundingBox rhs)
            {
                // Containment here is one box wholly inside another, a stronger test than
                // Intersects.
                return false;
            }

            /// <summary>
            ///  Determines if the box contains a location
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="z"></param>
            /// <returns></returns>
            public bool ContainsCoords(double x, double y, double z)
            {
                // Coordinates are taken as x, y, z. For geographic data that is longitude,
                // latitude, height if the box was built that way.
                return false;
            }

            /// <summary>
            /// Returns the bounding box depth, limited to a minimum value of 1
            /// </summary>
            /// <returns></returns>
            public double Depth()
            {
                // The minimum of 1 keeps Volume from collapsing to zero for a flat box.
                return 0;
            }

            /// <summary>
            /// Compared to bounding boxes and returns the greatest distance between their elements
            /// </summary>
            /// <param name="rhs">The other bounding box</param>
            /// <returns>The distance</returns>
            public double Distance(BoundingBox rhs)
            {
                // This is the greatest separation between elements, not the centre-to-centre
                // distance.
                return 0;
            }

            /// <summary>
            /// Adds a value to the length of every side of the bounding box
            /// </summary>
            /// <param name="value">How much to expand each side by</param>
            /// <returns>The new bounding box</returns>
            public BoundingBox Expand(double value)
            {
                // The value is added to each side's length, so a box 10 wide grows to 12 with an
                // expansion of 2.
                return new BoundingBox();
            }

            /// <summary>
            /// Multiplies the length of the bounding box from the center by a factor
            /// </summary>
            /// <param name="factor">The expansion factor</param>
            /// <returns>The new expanded boounding box</returns>
            public BoundingBox ExpandByFactor(double factor)
            {
                // Scaling is about the centre, so a factor of 2 turns a 10-wide box into a 20-wide
                // one with the same centre.
                return new BoundingBox();
            }

            /// <summary>
            /// Returns the height of the bounding box, limited to a minimum value of 1
            /// </summary>
            /// <returns>The height in relative units</returns>
            public double Height()
            {
                // The minimum of 1 keeps Area nonzero.
                return 0;
            }

            /// <summary>
            /// Determines the intersection of this bounding box with another
            /// </summary>
            /// <param name="rhs">The other bounding box</param>
            /// <returns>The bounding box that represents the intersection</returns>
            public BoundingBox Intersect(BoundingBox rhs)
            {
                // A new box is returned and this one is left unchanged.
                return new BoundingBox();
            }

            /// <summary>
            /// Determines if the box intersects another box
            /// </summary>
            /// <param name="rhs">The other bounding box</param>
            /// <returns></returns>
            public bool Intersects(BoundingBox rhs)
            {
                // True when the two boxes share any part.
                return false;
            }

            /// <summary>
            /// Limits the bounding box to the area where it intersects another
            /// </summary>
            /// <param name="rhs"></param>
            public void IntersectWith(BoundingBox rhs)
            {
            }

            /// <summary>
            /// Calculates the size (in relative units) of the bounding box
            /// </summary>
            /// <returns></returns>
            public double Size()
            {
                // Measured in relative units, not metres.
                return 0;
            }

            /// <summary>
            /// Returns the width of the bounding box, limited to a minimum value of 1
            /// </summary>
            /// <returns></returns>

            public double Width()
            {
                // Limited to a minimum of 1, like Height and Depth.
                return 0;
            }
        }
    }

    /// <summary>
    /// Represents a row of data from an Excel sheet. Specialized for loading the data into an RowSet
    /// </summary>
    public class ExcelRowItem
    {
        /// <summary>
        /// Shares its name with Table.ExcelRowItem. Outside Table, including in LoadFilterDelegate,
        /// plain ExcelRowItem means this top-level class.
        /// </summary>
        public KeyValuePair<string, object>[] RowValues { get { return null; } }
        /// <summary>
        /// Key values are held in the order their columns were added, matching SetKeyValue's index.
        /// </summary>
        public object[] KeyValues { get { return null; } }

        /// <summary>
        /// Set the value of an returned column in the row
        /// </summary>
        /// <param name="index">The index of the column</param>
        /// <param name="value">The value to set</param>
        public void SetRowValue(int index, object value)
        {
        }

        /// <summary>
        /// Set the value of the return key values 
        /// </summary>
        /// <param name="index">The index (order the columns where added) of the column to set</param>
        /// <param name="value">The value to set</param>
        public void SetKeyValue(int index, object value)
        {
        }

        /// <summary>
        /// The index matches SetRowValue's column index.
        /// </summary>
        public object GetRowValue(int index)
        {
            return null;
        }

        /// <summary>
        /// Lookup is by column name within RowValues.
        /// </summary>
        public object GetRowValue(string name)
        {
            return null;
        }

        /// <summary>
        /// Ignored values are read separately from row and key values.
        /// </summary>
        public object GetIgnoreValue(int index)
        {
            return null;
        }

        /// <summary>
        /// Ignored values can also be looked up by name.
        /// </summary>
        public object GetIgnoreValue(string name)
        {
            return null;
        }
    }
    /// <summary>
    /// Represents a generic method to perform a calculation on a row's data
    /// </summary>
    public delegate object CalculationDelegate(Row row);
    /// <summary>
    /// Unlike CalculationDelegate, this receives a single column item, not the whole row, and must
    /// return a double.
    /// </summary>
    public delegate double ColumnValuedelegate(Row.ColumnItem col);

    /// <summary>
    /// Represents a generic method to perform a filter on a row's data
    /// </summary>
    public delegate bool FilterDelegate(Row row);

    /// <summary>
    /// Represents a generic method for examining rows
    /// </summary>
    public delegate bool ForEachDelegate(Row row);
}
