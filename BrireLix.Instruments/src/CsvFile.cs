/*
 * Reads and writes delimited text through a DataTable that describes the columns. Reading starts
 * with Open, which skips RowsToSkip lines, takes column names from a header line and infers column
 * types from the rows that follow. Read then returns one DataRow per record, and null at the end.
 * Writing starts with Create, which builds string columns and writes the header; the caller then
 * fills CurrentRow and calls Write for each record. HasHeader and Delimeter can only be set while
 * no table exists, that is before Open or Create or after Close.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

namespace BrireLix.Instruments
{
    #region CsvFile

    /// <summary>
    /// Creation and reading of delimited files.
    /// </summary>
    public class CsvFile : IDisposable
    {
        /// <summary>
        /// Character parser over the input; null while writing or closed.
        /// </summary>
        StreamParser stream;
        /// <summary>
        /// Column names, captions and types; null when closed.
        /// </summary>
        DataTable table;
        TextWriter writer;
        /// <summary>
        /// Row returned by the last Read, or the row a writer fills before each Write.
        /// </summary>
        DataRow row;
        /// <summary>
        /// Records read or written since Open or Create; the first record read is number 1.
        /// </summary>
        int recordNo;
        /// <summary>
        /// Set only when opened from a path, so that Close can release the file.
        /// </summary>
        FileStream fileStream;
        bool allowEmptyLines;
        int _RowsToSkip;

        public int RecordNumber
        {
            get { return recordNo; }
        }

        public DataRow CurrentRow
        {
            get { return row; }
        }

        public DataTable DataTable
        {
            get { return table; }
        }

        bool hasHeader = true;

        /// <summary>
        /// Number of data rows scanned by InferColumnTypes.
        /// </summary>
        int _MaxRowsForTypeInference = 10;
        /// <summary>
        /// Stays empty until Open or Create chooses a comma.
        /// </summary>
        string _Delimeter = string.Empty;

        /// <summary>
        /// The table is named after the path. fileStream is assigned only after Open(fs), because
        /// that call runs Close, which would clear it.
        /// </summary>
        public void Open(string path)
        {
            Close();
            FileStream fs = File.OpenRead(path);
            Open(fs);
            fileStream = fs;

            if (this.table != null)
                this.table.TableName = path;
        }

        /// <summary>
        /// Null and DBNull write nothing, which leaves an empty field between delimiters. A value
        /// containing the delimiter, a quote or a line break is quoted, and its inner quotes are doubled.
        /// </summary>
        private void WriteValue(object value)
        {
            if (value == DBNull.Value || value == null)
                return;
            string valueString = NumberFormatter.ToString(value);
            if (valueString.IndexOfAny(new char[] { _Delimeter[0], '\"', '\r', '\n' }) >= 0)
                valueString = "\"" + valueString.Replace("\"", "\"\"") + "\"";
            // Trimming after quoting keeps the spaces of a quoted value, which sit inside the
            // quotes, and drops them from an unquoted one, so " a" is written as a.
            writer.Write(valueString.Trim());
        }

        /// <summary>
        /// Any delimiter that is not exactly one character becomes a comma. Every column is a
        /// string column, and repeated names get a suffix: X, X, X become X, X_1, X_2, while each
        /// caption keeps X. CurrentRow is ready to fill once this returns.
        /// </summary>
        public void Create(string path, string[] columns)
        {
            Close();
            if (_Delimeter.Length != 1)
                _Delimeter = ",";
            writer = File.CreateText(path);
            stream = null;
            table = new DataTable();
            recordNo = 0;

            int i = 0;

            foreach (string column in columns)
            {
                string field = column;

                int j = 1;

                while (table.Columns.Contains(field))
                {
                    field = column + "_" + j.ToString();
                    j++;
                }

                table.Columns.Add(field, typeof(string));
                table.Columns[table.Columns.Count - 1].Caption = column;

                if (hasHeader)
                {
                    if (i > 0)
                        writer.Write(_Delimeter);
                    WriteValue(column);
                }

                i++;
            }
            row = table.NewRow();

            if (hasHeader)
                writer.Write("\r\n");
        }

        /// <summary>
        /// Writes CurrentRow as one line ending in CRLF. The same row is reused, so a value left
        /// unset keeps what the previous record held.
        /// </summary>
        public void Write()
        {
            if (writer == null)
                throw new Exception("Writer is not open");
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                if (i > 0)
                    writer.Write(_Delimeter);
                WriteValue(row[i]);

            }
            writer.Write("\r\n");
            recordNo++;
        }

        /// <summary>
        /// Can be called when nothing is open. It leaves the delimiter and the options unchanged,
        /// and afterwards HasHeader and Delimeter may be set again.
        /// </summary>
        public void Close()
        {
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
            row = null;
            if (table != null)
            {
                table.Dispose();
                table = null;
            }
            stream = null;
            recordNo = 0;
        }

        /// <summary>
        /// When reading a file, set to true if the file includes a header line with column names.
        /// </summary>
        public bool HasHeader
        {
            get { return hasHeader; }
            set
            {
                if (table != null)
                    throw new Exception("Please set HasHeader before opening the file.");
                hasHeader = value;
            }
        }

        /// <summary>
        /// If true, blank lines will be ignored.
        /// </summary>
        public bool AllowBlankLines
        {
            get { return allowEmptyLines; }
            set { allowEmptyLines = value; }
        }

        public int MaxRowsForTypeInference
        {
            get { return _MaxRowsForTypeInference; }
            set { _MaxRowsForTypeInference = value; }
        }

        /// <summary>
        /// Lines passed over before the header or the first record.
        /// </summary>
        public int RowsToSkip
        {
            get { return _RowsToSkip; }
            set { _RowsToSkip = value; }
        }

        public string Delimeter
        {
            get { return _Delimeter; }
            set
            {
                if (this.table != null)
                    throw new Exception("Please set Delimeter before opening the file.");
                _Delimeter = value;
            }
        }

        /// <summary>
        /// Needs a stream that can seek back; otherwise it returns and every column stays a string.
        /// It reads ahead at most MaxRowsForTypeInference rows, stopping 1024 characters short of
        /// the buffer limit for repositioning. Afterwards it restores the position so Read sees
        /// those rows again.
        /// </summary>
        private void InferColumnTypes()
        {
            if (!stream.SupportsSetPosition)
                return;
            long ps = stream.Position;
            Type[] types = new Type[table.Columns.Count];
            int offset = stream.MaxBufferForReposition - 1024;

            for (int c = 0; stream.Position < offset && c < _MaxRowsForTypeInference; c++)
            {
                // Optional Space at the beginning of the line...
                stream.PassSpaceOnly();

                if (allowEmptyLines)
                    while (!stream.End)
                    {
                        if (!stream.EndOfLine)
                            break;
                        stream.PassLine();
                        stream.PassSpaceOnly();
                    }
                if (stream.End)
                    break;

                int field = 0;

                while (!stream.EndOfLine)
                {
                    string sf = string.Empty;

                    if (!stream.PassQuotedString(ref sf, true))
                    {
                        if ((sf = stream.PassDelimeted(_Delimeter)) == null)
                            break;
                    }
                    else if (field < table.Columns.Count)
                        types[field] = typeof(string);
                    // Fields beyond the header columns are not typed; the parser steps over a tab
                    // or comma and goes on.
                    if (field >= table.Columns.Count)
                    {
                        if (stream.CurrChar() == '\t')
                        {
                            stream.NextChar();
                            continue;
                        }
                        if (stream.Pass(",", false))
                            continue;
                        break;
                    }
                    // A column's type is set by its first non-empty value, tried as a number, then
                    // a date, then a string. A later value that fails that type turns the column
                    // into a string, which never changes back, so 1.5 followed by abc gives
                    // string. A quoted value makes the column a string at once.
                    Type ft = types[field];
                    if (ft == typeof(double))
                    {
                        double value; if (sf.Trim() != string.Empty)
                            if (!NumberFormatter.TryParse(sf, out value))
                                types[field] = typeof(string);
                    }
                    else if (ft == typeof(DateTime))
                    {
                        DateTime value; if (sf.Trim() != string.Empty)
                            if (!DateTime.TryParse(sf, out value))
                                types[field] = typeof(string);
                    }
                    else if (ft == null && sf.Trim() != string.Empty)
                    {
                        double value; DateTime date;
                        if (NumberFormatter.TryParse(sf, out value))
                            types[field] = typeof(double);
                        else if (DateTime.TryParse(sf, out date))
                            types[field] = typeof(DateTime);
                        else
                            types[field] = typeof(string);
                    }

                    field++;

                    if (!stream.CanPassJustCSV())
                        break;
                }
                stream.PassLine();
            }
            // The columns are rebuilt in order with the inferred types, keeping names and
            // captions; a column with only empty values stays a string.
            List<DataColumn> columns = new List<DataColumn>();
            foreach (DataColumn dc in table.Columns)
                columns.Add(dc);
            table.Columns.Clear();
            for (int i = 0; i < columns.Count; i++)
            {
                if (types[i] != null)
                    table.Columns.Add(columns[i].ColumnName, types[i]).Caption = columns[i].Caption;
                else
                    table.Columns.Add(columns[i].ColumnName, typeof(string)).Caption = columns[i].Caption;
            }
            stream.Position = ps;
        }

        /// <summary>
        /// Open a read the given stream.
        /// </summary>
        public void Open(Stream st, int bufferSize = 512000)
        {
            // The delimiter defaults to a comma when none has been set before opening.
            if (_Delimeter.Length == 0)
                _Delimeter = ",";
            Close();
            this.stream = new StreamParser(new StreamReader(st), bufferSize);
            this.table = new DataTable();
            for (int i = 0; i < _RowsToSkip; i++)
                stream.PassLine();
            // Without a header the table has no columns until the first Read creates them, and no
            // types are inferred.
            if (hasHeader)
            {

                // Pass Column headers
                while (!stream.EndOfLine)
                {
                    string field = string.Empty;


                    if (!stream.PassQuotedString(ref field, true))
                        if ((field = stream.PassDelimeted(_Delimeter)) == null)
                        {
                            // A three-character delimiter is replaced by the single character the
                            // parser stops at after the first header field.
                            if (_Delimeter.Length == 3)
                                _Delimeter = new String(stream.CurrChar(), 1);
                            break;
                        }
                        else
                        {
                            if (_Delimeter.Length == 3)
                                _Delimeter = new String(stream.CurrChar(), 1);
                        }
                    else
                    {
                        stream.PassSpaceOnly();
                        if (_Delimeter.Length == 3)
                            _Delimeter = new String(stream.CurrChar(), 1);
                    }

                    // Names are trimmed and repeats get the suffixes _1, _2 and so on, while the
                    // caption keeps the trimmed name.
                    if (field != null)
                        field = field.Trim();
                    string header = field;
                    int headerIndex = 1;
                    while (table.Columns.Contains(header))
                    {
                        header = field + "_" + headerIndex.ToString();
                        headerIndex++;
                    }
                    table.Columns.Add(header, typeof(string));
                    table.Columns[table.Columns.Count - 1].Caption = field;
                    if (!stream.CanPassJustCSV())
                        break;


                }
                stream.PassLine();
                InferColumnTypes();
            }
            // Record counting restarts, so the first Read returns record 1.
            recordNo = 0;
        }

        /// <summary>
        /// Reads the next record from the CSV file.
        /// </summary>
        public DataRow Read()
        {


            if (this.stream == null)
                throw new Exception("No stream to read from.");

            // Leading spaces are skipped, and with AllowBlankLines so are empty lines. At the end
            // of input the current row is cleared and null is returned.
            stream.PassSpaceOnly();

            if (allowEmptyLines)
                while (!stream.End)
                {
                    if (!stream.EndOfLine)
                        break;
                    stream.PassLine();
                    stream.PassSpace();
                }
            if (stream.End)
            {
                row = null;
                return null;
            }
            List<object> values = new List<object>();
            string value;
            int field = 0;
            while (!stream.EndOfLine)
            {
                value = string.Empty;
                if (!stream.PassQuotedString(ref value, true))
                    if ((value = stream.PassDelimeted(_Delimeter)) == null)
                        break;
                // A field past the known columns adds a string column named by its zero-based
                // index, so a fourth field under a three-column header lands in Field_3. While the
                // table has no columns this step is skipped and every value is read as text.
                if (table.Columns.Count > 0 && field >= table.Columns.Count)
                    table.Columns.Add("Field_" + field.ToString(), typeof(string));
                Type type;
                if (field >= table.Columns.Count)
                    type = typeof(string);
                else
                    type = table.Columns[field].DataType;
                // Number columns store DBNull for blank text; date columns store DBNull for blank
                // or unparsable text.
                if (type == typeof(double))
                {
                    if (value.Trim() == string.Empty)
                        values.Add(DBNull.Value);
                    else
                    {
                        double df = double.NaN;
                        NumberFormatter.TryParse(value, out df);
                        values.Add(df);
                    }
                }
                else if (type == typeof(DateTime))
                {
                    if (value.Trim() == string.Empty)
                        values.Add(DBNull.Value);
                    else
                    {
                        DateTime df;
                        if (!DateTime.TryParse(value, out df))
                            values.Add(DBNull.Value);
                        else
                            values.Add(df);
                    }
                }
                else
                    values.Add(value);

                field++;

                if (!stream.CanPassJustCSV())
                    break;
            }
            stream.PassLine();
            recordNo++;
            // For a file without a header, the first record defines the columns as Column_1,
            // Column_2 and so on.
            if (table.Columns.Count == 0)
                for (int i = 0; i < values.Count; i++)
                    table.Columns.Add("Column_" + (i + 1).ToString(), typeof(string));
            row = table.NewRow();
            for (int i = 0; i < values.Count; i++)
                row[i] = values[i];

            return row;
        }
        /// <summary>
        /// Same as Close.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
    }
    #endregion
}
