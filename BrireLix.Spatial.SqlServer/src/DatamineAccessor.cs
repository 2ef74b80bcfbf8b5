using System;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Reads and writes a Datamine binary file through a DataTable whose columns mirror the active
    /// or stored fields, one record at a time through a single reused row.
    /// </summary>
    public class DatamineAccessor : IDisposable
    {
        private DMBinaryFile _df = null;
        private DataTable _dt = null;
        private int _curRecord = -1;
        private List<string> _usedColumns;
        private object _nullValue = DBNull.Value;
        private bool _extendedPrecision = true;
        private DataRow _row;

        /// <summary>
        /// Default ctor
        /// </summary>
        public DatamineAccessor()
        {
        }

        /// <summary>
        /// Subselects Datamine fields, copying numeric and string columns only
        /// as required.  When not set, all columns are read
        /// </summary>
        public List<string> UsedColumns
        {
            set
            {
                this._usedColumns = value;
            }
        }

        /// <summary>
        /// Record number to position current value displayed in CurrentRow
        /// </summary>
        public int RecordNumber
        {
            get { return _curRecord; }
            // Setting the same record again does nothing; a negative value gives a fresh empty row
            // without moving the file.
            set
            {
                if (_df != null && value != _df.RecordNumber)
                {
                    if (value >= 0)
                    {
                        _df.RecordNumber = value;
                        _curRecord = value;

                        // Make a new row to hold the current 
                        // field values
                        if (_row == null)
                            _row = _dt.NewRow();

                        // q counts only active fields so values line up with the DataTable
                        // columns, which Open creates for active fields alone; a null field value
                        // becomes DBNull.
                        int q = 0;
                        for (int i = 0; i < _df.GetFieldCount(); i++)
                            if (_df.AccessField(i).Active)
                                _row[q++] = _df.GetFieldValue(i) ?? DBNull.Value;
                    }
                    else
                    {
                        _curRecord = value;
                        _row = _dt.NewRow();
                    }
                }
            }
        }

        /// <summary>
        /// Value of a Datamine field that's to be interpreted as DBNull.Value
        /// </summary>
        public object NullValue
        {
            get { return _nullValue; }
            set { _nullValue = value; }
        }

        /// <summary>
        /// Access the file contents as a DataTable
        /// </summary>
        public DataTable DataTable
        {
            get { return (_dt); }
        }

        public string Name
        {
            get
            {
                if (_df != null)
                    return _df.Name;
                return ("");
            }
            set
            {
                if (_df != null)
                    _df.Name = value;
            }
        }

        public string Description
        {
            get
            {
                if (_df != null)
                    return _df.Description;
                return ("");
            }
            set
            {
                if (_df != null)
                    _df.Description = value;
            }
        }

        /// <summary>
        /// Number of records in the file
        /// </summary>
        public int RecordCount
        {
            get
            {
                if (_df != null)
                    return _df.RecordCount;
                return (-1);
            }
        }

        /// <summary>
        /// Indicates that the file was or should be extended precision
        /// </summary>
        public bool IsExtendedPrecision
        {
            get
            {
                if (_df != null)
                    return (_df.IsExtendedPrecision);
                return _extendedPrecision;
            }
            set
            {
                if (_df != null)
                    _df.IsExtendedPrecision = value;
                _extendedPrecision = value;
            }
        }

        /// <summary>
        /// Open a Datamine file and build a table from its
        /// contents.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="readOnly"></param>
        public void Open(string path, bool readOnly)
        {
            // Any earlier file and table are released first, so one accessor holds one file at a
            // time.
            Close();
            _df = new DMBinaryFile();
            // NullValue and UsedColumns must be set before Open to affect how the file is read.
            _df.NullValue = _nullValue;
            _df.UsedColumns = _usedColumns;
            _df.Open(path, readOnly);

            // Build a DataTable to hold movelets
            _dt = new DataTable();
            for (int i = 0; i < _df.GetFieldCount(); i++)
            {
                DMBinaryFile.Field field = _df.AccessField(i);
                if (field.Active)
                {
                    string name = field.Name;
                    // Repeated field names get a numeric suffix, for example a second AU becomes
                    // AU_1 and a third AU_2, because DataTable column names must be unique.
                    if (_dt.Columns.Contains(name))
                    {
                        // Append a numeric suffix until the name is unique
                        int q = 0;
                        do
                        {
                            q++;
                            name = field.Name + "_" + q.ToString();
                        }
                        while (_dt.Columns.Contains(name));
                    }
                    DataColumn column = new DataColumn(name);
                    switch (field.FieldType)
                    {
                        case DMBinaryFile.FieldTypeCode.TypeNumber:
                            column.DataType = typeof(double);

                            // Offset -1 marks a field with no stored data; its constant default
                            // becomes a column expression so every row shows it.
                            if (field.Offset == -1)
                                column.Expression = NumberFormatter.ToString(field.NumberDefault);
                            break;
                        case DMBinaryFile.FieldTypeCode.TypeString:
                            column.DataType = typeof(string);
                            column.MaxLength = field.Length;

                            if (field.Offset == -1)
                                column.Expression = "'" + field.StringDefault.Replace("'", "''") + "'";
                            break;
                        // Ignore others
                    }
                    _dt.Columns.Add(column);
                }
            }
            // Record -1 means no record is current, so the first Read moves to record 0.
            _row = _dt.NewRow();
            _curRecord = -1;
        }

        public void Close()
        {
            if (_df != null)
            {
                _df.Close();
                _df = null;
            }
            if (_dt != null)
            {
                _dt.Dispose();
                _dt = null;
            }
            _row = null;
        }

        /// <summary>
        /// Read the next record from a Datamine file
        /// </summary>
        /// <returns>the current row or null if no more.</returns>
        public DataRow Read()
        {
            if (_df == null)
                return null;

            // Moves to the next record through RecordNumber, which fills the shared row; null once
            // the record count is passed.
            _curRecord++;
            if (_curRecord >= _df.RecordCount)
                return (null);
            RecordNumber = _curRecord;
            return (_row);
        }

        /// <summary>
        /// Returns the row currently being edited
        /// </summary>
        public DataRow CurrentRow
        {
            get { return _row; }
        }


        /// <summary>
        /// Create a Datamine file based on descriptor.  descriptor may be a list
        /// of column descriptors delimited by semicolons, where each descriptor
        /// has the form
        /// 
        ///   Name,length:default
        ///   
        /// name identifies the column name, and is required; there are no defaults.
        /// length is the decimal number of characters of space to allocate to the
        /// column; this is optional and defaults to 8.  If length is specified
        /// as 0, no space is allocated and the field is a "closed" column, i.e. 
        /// the value is computed and not stored.
        /// default is the default value for the column.  It can only be specified
        /// if length is specified.  The type of a column is determined by default:
        /// if no default is specified the column is assumed to be a string; otherwise
        /// a constant expression is used.
        /// </summary>
        public void Create(string path, string columnDescriptor)
        {
            // Names are uppercased and spaces turned into underscores before parsing, so column
            // names and defaults change case too.
            Close();
            _df = new DMBinaryFile();
            _df.IsExtendedPrecision = _extendedPrecision;
            _dt = new DataTable();
            columnDescriptor = columnDescriptor.ToUpper().Replace(' ', '_');
            string[] columns = columnDescriptor.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var colDesc in columns)
            {
                var desc = colDesc.Split(new char[] { ',' });
                // Each descriptor splits on a comma into a name part and an optional length.
                if (desc.Length > 2 || desc.Length == 0)
                    throw new SpatialVUException("invalid field descriptor for datamine file");
                if (desc.Length == 1)
                {
                    var pieces = desc[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (pieces.Length > 2 || pieces.Length == 0)
                        throw new SpatialVUException("invalid field descriptor for datamine file: wrong field name");
                    // A bare name gives a field created with the flag false; a name with a default
                    // that parses as a number gives a field created with the flag true and that
                    // numeric default.
                    if (pieces.Length == 1)
                    {
                        _df.AddField(desc[0], false);
                    }
                    else
                    {
                        double d;
                        if (NumberFormatter.TryParse(pieces[1], out d))
                            _df.AddField(pieces[0], true).NumberDefault = d;
                        else
                            throw new SpatialVUException("invalid field descriptor for datamine file: bad default value");
                    }
                }
                else
                {
                    int iv;
                    // A length that is not an integer throws rather than falling back to a
                    // default.
                    if (!int.TryParse(desc[1], out iv))
                        throw new SpatialVUException("invalid field length");
                    var pieces = desc[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (pieces.Length > 2 || pieces.Length == 0)
                        throw new SpatialVUException("invalid field descriptor for datamine file: wrong field name");

                    // With a length, a default after the colon is stored as a string default.
                    if (pieces.Length == 1)
                        _df.AddField(desc[0], iv, false);
                    else
                        _df.AddField(pieces[0], iv, true).StringDefault = pieces[1];
                }
            }

            // Add matching columns to DataTable
            for (int i = 0; i < _df.GetFieldCount(); i++)
            {
                DMBinaryFile.Field field = _df.AccessField(i);
                if (field.IsImplicit())
                    continue;
                DataColumn column = new DataColumn(field.Name);
                switch (field.FieldType)
                {
                    case DMBinaryFile.FieldTypeCode.TypeNumber:
                        column.DataType = typeof(double);
                        break;
                    case DMBinaryFile.FieldTypeCode.TypeString:
                        column.DataType = typeof(string);
                        column.MaxLength = field.Length;
                        break;
                    // Ignore other types
                }
                _dt.Columns.Add(column);
            }
            // The file is created only after every descriptor has parsed, so a bad descriptor
            // throws before anything is written.
            _df.Create(path);
            _row = _dt.NewRow();
            _curRecord = -1;
        }

        /// <summary>
        /// Write a record to a DatamineFile based on a row.  The row
        /// must have compatible types for the fields it references
        /// </summary>
        public void Write()
        {
            // Each call writes the shared row to the next record number, starting at 0 after
            // Create; fill CurrentRow before calling.
            _curRecord++;
            _df.RecordNumber = _curRecord;
            int nf = _df.GetFieldCount();
            int s = 0;
            for (int i = 0; i < nf; i++)
            {
                if (_df.AccessField(i).IsImplicit())
                    continue;
                // s indexes the row and advances only for stored fields, matching the columns
                // built in Create.
                _df.SetFieldValue(i, _row[s]);
                s++;
            }
        }


        /// <summary>
        /// Clean up the file
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
