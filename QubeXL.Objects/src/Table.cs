using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a data table, defined by columns, containing rows
    /// </summary>
    /// <remarks>
    /// <para>A QubeXL table is defined by a table object, column objects and (potentially) single calculated values called formula columns. A formula columns stores a single value and not a list of values like a normal column</para>  
    /// <para>A columns calculation is defined using an equation string which can be evaluted using a QubeXL scanner and parser</para>  
    /// <para>As third option for a columns calculation is to run a script function that performs some custom logic on the columns value</para>
    /// </remarks>
    public class Table
    {
        /// <summary>
        /// Creates a new table
        /// </summary>
        /// <param name="name">The table name</param>
        public Table(string name)
        {
        }

        /// <summary>
        /// Save the table to a file as CSV
        /// </summary>
        /// <param name="fileName">The csv file name</param>
        /// <param name="delimeter">The delimiter character - the ; is used if not specified</param>
        public void SaveCsv(string fileName, char delimeter = ';')
        {
        }

        /// <summary>
        /// Save the table to a Parquet formatted file
        /// </summary>
        /// <param name="filename"></param>
        public void SaveParquet(string filename)
        {
        }

        /// <summary>
        /// Save the table to a Parquet formatted file, asynchronously
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task SaveParquetAsync(string filename)
        {
        }

        /// <summary>
        /// Add a row to the table
        /// </summary>
        /// <param name="values">A collection of values in the same order as the table columns</param>
        public void Add(object values)
        {
        }

        /// <summary>
        /// Add an item to a table
        /// </summary>
        /// <param name="items"></param>
        public void Add(object[] items)
        {
        }

        /// <summary>
        /// Create a new column in the table
        /// </summary>
        /// <param name="name">The column name</param>
        /// <param name="typeName">The column type name</param>
        /// <returns>The new column</returns>
        /// <remarks>If the type name is not a valid QubeXL Objects type, an exception is thrwon.</remarks>
        public Column AddColumn(string name, string typeName)
        {
            // An unknown type name is documented to throw rather than return null.
            return null;
        }

        /// <summary>
        /// Create a new column in the table
        /// </summary>
        /// <param name="name">The column name</param>
        /// <param name="type">The column .NET type</param>
        /// <returns>The new column</returns>
        /// <remarks>Throws an exception if the the columns type isn't a valid QubeXL Object type</remarks>
        public Column AddColumn(string name, Type type)
        {
            // A .NET type with no QubeXL equivalent is documented to throw.
            return null;
        }

        /// <summary>
        /// Adds row values to the table
        /// </summary>
        /// <param name="rs">A generic IEnumerable collection of row data</param>
        public void AddValues(RowSet rs)
        {
        }

        /// <summary>
        /// Updates row value, matched by collection of key rows from a RowSet
        /// </summary>
        /// <param name="rs">The collection of rows to compare against</param>
        /// <param name="keyColumns">The columns used to match the source and destination rows</param>
        /// <param name="addIfNotFound">If ture and row in the source can be matched in the table, the source row is added to the table</param>
        public void UpdateValues(RowSet rs, string[] keyColumns, bool addIfNotFound)
        {
        }

        /// <summary>
        /// Prepare the table for loading
        /// </summary>
        /// <remarks>Disable columns indexes to optimize loading performance</remarks>
        public void BeginLoadData()
        {
        }

        /// <summary>
        /// Calculate all columns in the table and any tables linked by columns
        /// </summary>
        public void Calculate()
        {
        }

        /// <summary>
        /// Calculate a subset of row in a table
        /// </summary>
        /// <param name="start">The starting row</param>
        /// <param name="count">The number of rows to calculates</param>
        public void Calculate(int start = 0, int count = 0)
        {
        }

        /// <summary>
        /// Removes all rows in the table
        /// </summary>
        public void ClearRows()
        {
        }

        /// <summary>
        /// Removes all columns in the table
        /// </summary>
        public void ClearColumns()
        {
        }

        /// <summary>
        /// Returns the name of the columns that are contained between two columns
        /// </summary>
        /// <param name="name1">The first (left most)column</param>
        /// <param name="name2">The second (right most) column</param>
        /// <returns></returns>
        public string[] ColumnNamesBetween(string name1, string name2)
        {
            // Names come in table order from name1 to name2. If name1 is to the right of name2,
            // the range is not documented.
            return null;
        }

        /// <summary>
        /// Compiles any columns formula in the table
        /// </summary>
        public void Compile()
        {
        }

        /// <summary>
        /// Prepare the table for normal usage
        /// </summary>
        /// <remarks>Re-enables column indexes after bulk loading</remarks>
        public void EndLoadData()
        {
        }

        /// <summary>
        /// Update all column indexes
        /// </summary>
        public void ReIndex()
        {
        }

        /// <summary>
        /// Expands a name to a fully qualified name, using the current table as the starting 
        /// point
        /// </summary>
        /// <param name="name">The name to expand</param>
        /// <returns>The expanded name or null if it can't be found</returns>
        public string ExpandName(string name)
        {
            // Returns null if the name cannot be found, so callers must test the result.
            return null;
        }

        /// <summary>
        /// The table name, including all parents
        /// </summary>
        /// <returns>The formed object name, for example Model.Folder.Table</returns>
        public string FullName()
        {
            // The form is Model.Folder.Table, so renaming a parent changes it.
            return null;
        }

        /// <summary>
        /// Tries to locate the column index of a column that contains a geographic point - a Location
        /// </summary>
        /// <returns>The first column index of the first column that contains Location objects</returns>
        public int GeoColumnIndex()
        {
            // Only the first Location column is reported.
            return 0;
        }

        /// <summary>
        /// Loads column-formatted/delimited text data from a stream
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="seperator"></param>
        /// <param name="guessRows"></param>
        public void LoadCsv(Stream stream, char seperator = ';', int guessRows = 100)
        {
        }

        /// <summary>
        /// Loads column-formatted/delimited text data from a file
        /// </summary>
        /// <param name="file">The file name</param>
        /// <param name="seperator">The delimiter character</param>
        public void LoadCsv(string file, char seperator = ';')
        {
        }

        /// <summary>
        /// Loads CSV file directly into the table defined in the map using the supplied filter criteria
        /// </summary>
        /// <param name="fileName">The CSV file name</param>
        /// <param name="map">The mapping structures to parse the row and add the data to the table. This is usually
        /// a Dictionary[string, string] with column names and values</param>
        /// <param name="filter">The filter process to apply to the row - return a TRUE value to include the row and FALSE to exclude it</param>
        /// <param name="accumulate">Determines if values in tbe table should be first deleted before loading</param>
        public void LoadCsv(string fileName, object map, LoadFilterDelegate filter, bool accumulate)
        {
        }

        /// <summary>
        /// Loads data from an Excel file directly into the table and using the supplied filter criteria
        /// </summary>
        /// <param name="fileName">The Excel file name</param>
        /// <param name="rangeSpec">The Excel range</param>
        /// <param name="columnNames">An array of table column names</param>
        /// <param name="columnTypes">An array of QubeXL Object data type names - one for each table and column name</param>
        /// <param name="rangeKeySpecs">An array of column index positions used to match the column and column value for the key columns which the data will be merge into</param>
        /// <param name="keyColumnNames">An array of table column names which act a key columns - eg, if they match an Excel column, the data is replace in the row, otherwise a new row is added</param>
        /// <param name="filter">A filter delegate to return the row and return true to process the row, otherwise false</param>
        /// <param name="accumulate">Determines if values in tbe table should be first deleted before loading</param>
        public void LoadExcelRange(string fileName, string rangeSpec, string[] columnNames, string[] columnTypes, string[] rangeKeySpecs, string[] keyColumnNames, LoadFilterDelegate filter, bool accumulate)
        {
        }

        /// <summary>
        /// Load data from a parquet formatted file
        /// </summary>
        /// <param name="fileName">The Parquet file name</param>
        /// <param name="map">The column mapping object</param>
        /// <param name="createColIfNotExist">If true, creates a table column using the data type and format defined in the Parquet file</param>
        public void LoadParquet(string fileName, object map, bool createColIfNotExist)
        {
        }

        /// <summary>
        /// Load data from a parquet formatted file, asynchronously
        /// </summary>
        /// <param name="fileName">The Parquet file name</param>
        /// <param name="map">The column mapping object</param>
        /// <param name="createColIfNotExist">If true, creates a table column using the data type and format defined in the Parquet file</param>
        /// <returns></returns>
        public async Task LoadParquetAsync(string fileName, object map, bool createColIfNotExist)
        {
        }

        /// <summary>
        /// Loads data from an SQL table by provider name and connection string
        /// </summary>
        /// <param name="providerName">The SQL provider name</param>
        /// <param name="connectionString">The SQL connection string</param>
        /// <param name="sql">The SQL query to execute</param>
        /// <param name="keys">The keys to match rows to insert against</param>
        /// <param name="insertNew">If true, inserts new rows into the table if a match on the keys isn't found</param>
        public void LoadSql(string providerName, string connectionString, string sql, string[] keys, bool insertNew)
        {
        }

        /// <summary>
        /// Returns a rowset based on a key search for the value in the specified column
        /// </summary>
        /// <param name="columnName">The column name to search against</param>
        /// <param name="value">The value of the columns to search for</param>
        /// <returns>A rowset with their rows that match the search criteria</returns>
        /// <remarks>
        /// <para>Any column that is indexed will be matched faster</para>  
        /// <para>This method is faster that using a Where filter</para>
        /// </remarks>
        public RowSet Lookup(string columnName, object value)
        {
            // Indexed columns match faster. Prefer this to Where for a single-key search.
            return null;
        }

        /// <summary>
        /// Returns a rowset based on a key search for the value in the specified column
        /// </summary>
        /// <param name="columnNames">An array of column names to search against</param>
        /// <param name="values">An array of values for the column names to search for</param>
        /// <returns>A rowset with their rows that match the search criteria</returns>
        /// <remarks>
        /// <para>Any column that is indexed will be matched faster</para>  
        /// <para>This method is faster that using a Where filter</para>
        /// </remarks>
        public RowSet Lookup(string[] columnNames, object[] values)
        {
            // columnNames and values are paired by position, so both arrays must be the same
            // length.
            return null;
        }

        /// <summary>
        /// Marks the table so that any columns with calculation scripts or formulae will be calculate, even if 
        /// they haven't changed
        /// </summary>
        /// <returns>True if operation completed successfully, otherwise False</returns>
        public bool MarkNeedsCompile()
        {
            // This forces a recalculation of unchanged columns on the next run.
            return false;
        }

        /// <summary>
        /// Resolves a fully qualified name to an object, using the current table as the starting 
        /// point
        /// </summary>
        /// <param name="name">The fullt qualified name</param>
        /// <returns>The resolved object or null if it can't be found</returns>
        public Table ResolveName(string name)
        {
            // The return type is Table, so a name resolving to a column or formula cannot be
            // returned as such.
            return null;
        }

        /// <summary>
        /// Sets the values in an existing row of the table  using a collection of column names and values
        /// </summary>
        /// <param name="rowIndex">The index of the row to change</param>
        /// <param name="items">A KeyValue pair of column names and values</param>
        public void Set(int rowIndex, IEnumerable<KeyValuePair<string, object>> items)
        {
        }

        /// <summary>
        /// Sets the values in an existing row of the table  using a collection values
        /// </summary>
        /// <param name="rowIndex">The index of the row to change</param>
        /// <param name="items">A IEnumerable collection of valuee, in the same order as the table definition</param>
        public void Set(int rowIndex, IEnumerable<object> items)
        {
        }

        /// <summary>
        /// Updates the last modified Date
        /// </summary>
        public void UpdateModification()
        {
        }

        /// <summary>
        /// Returns a rowset based on a filter query
        /// </summary>
        /// <param name="filter">The filter criteria, a lambda statement in the forumat "row => row[column] == value</param>
        /// <returns></returns>
        /// <remarks>Avoid whenever possible as this method iterates through every row in the table</remarks>
        public RowSet Where(FilterDelegate filter)
        {
            // Visits every row, so prefer Lookup for key searches.
            return null;
        }

        /// <summary>
        /// Returns a rowset based on a filter query, using a string to define the search
        /// </summary>
        /// <param name="filterScript">An equation string to define the search</param>
        /// <returns>A RowSet with all rows that match the query</returns>
        /// <remarks>Avoid whenever possible as this method iterates through every row in the table</remarks>
        public RowSet WhereScript(string filterScript)
        {
            // The script is parsed at run time and every row is visited.
            return null;
        }

        /// <summary>
        /// Annotations may be null until assigned, as TotalAnnotations notes.
        /// </summary>
        public Annotations Annotations { get; set; }

        /// <summary>
        /// Determines if the table has been modified
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Access to the collection of columns in the table
        /// </summary>
        public ArrayStringDictionary<Column> Columns { get; }

        /// <summary>
        /// Returns the table columns as a generic array
        /// </summary>
        public Column[] ColumnList { get { return null; } }

        /// <summary>
        /// The table author's name
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// The table created date
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Any table description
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
        /// The items source type ("data" or "file")
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Access to the collection of formulae in the table
        /// </summary>
        public ArrayStringDictionary<Formula> Formulae { get; }

        /// <summary>
        /// Returns a formula instance by name
        /// </summary>
        /// <param name="name">The name of the formula to lookup</param>
        /// <returns>The formula or null if it doesn't exist</returns>
        public Formula Formula(string name)
        {
            // Returns null if the formula does not exist.
            return null;
        }

        /// <summary>
        /// The table and its parents fully formatted name
        /// </summary>
        public string FullParentName { get; }

        /// <summary>
        /// The table's index position within it collection
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Determines if a table is not in use
        /// </summary>
        /// <remarks>If true, prevents any precautionary calculations during bulk load</remarks>
        public bool Loading { get; }

        /// <summary>
        /// The table name of the person who last modified the table
        /// </summary>
        public string ModifiedBy { get; set; }

        /// <summary>
        /// Date and time the table was last modified
        /// </summary>
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// The table name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A reference to the objects parent
        /// </summary>
        public QubeXLObject Parent { get; set; }

        /// <summary>
        /// Determines if the table can be modified
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The total number of rows in the table
        /// </summary>
        public long RowCount { get; }

        /// <summary>
        /// Used to access table rows
        /// </summary>
        public RowSet Rows { get; }

        /// <summary>
        /// A custom object
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Represents a single row in a QubeXL table
        /// </summary>
        public class ExcelRowItem
        {
            /// <summary>
            /// An array of column name/value for the current row
            /// </summary>
            public KeyValuePair<string, object>[] RowValues { get { return null; } }

            /// <summary>
            /// The key values for the current row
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
        }

    }

    /// <summary>
    /// Represents a generic method for the LoadExcelRange filter delegate
    /// </summary>
    public delegate bool LoadFilterDelegate(ExcelRowItem rowItem);
}
