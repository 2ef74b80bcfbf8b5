using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Reads or writes one delimited file at a time; Open and Create each call Close
	/// first, so one instance never holds a reader and a writer together.
	/// </summary>
	public class CsvFile : IDisposable
	{
		
		private StreamParser sp;
        private DataTable dt = null;
        private TextWriter tw = null;
        private DataRow currDataRow = null;
        private int recordNumber = 0;
        private FileStream iStream = null;
        private bool allowBlankLines = false;
        /// <summary>
        /// Only the first rows are sampled, so a column that turns non-numeric further down still
        /// reads as double and its later text values come out as NaN.
        /// </summary>
        private int maxRowsForTypeInference = 10;
        private int rowsToSkip = 0;
	  
        private bool hasHeader = true;
        /// <summary>
        /// True if the csv file has a header containing the names of the columns.
        /// If true, the file non troublesome column names are as in the header, to some extent
        /// </summary>
        public bool HasHeader
        {
            get
            {
                return hasHeader;
            }
            set
            {
                if (dt != null)
                    throw new SpatialVUException("May not set HasHeader for a Csv file if it is open");
                hasHeader = value;
            }
        }

        /// <summary>
        /// A blank line is where the line consists of the delimeter, spaces or tabs only
        /// </summary>
        public bool AllowBlankLines
        {
            get
            {
                return allowBlankLines ;
            }
            set
            {
                allowBlankLines = value ;
            }
        }

        /// <summary>
        /// The csv file loader tries to determine automatically if each columns data is a double, a date or an arbitrary string
        /// To do this it examines the first few rows of the file (unless they are blank)
        /// This property can be used to determine how many rows are examined
        /// </summary>
        public int MaxRowsForTypeInference
        {
            get
            {
                return maxRowsForTypeInference;
            }
            set
            {
                maxRowsForTypeInference = value;
            }
        }

        /// <summary>
        /// When above zero, this many lines are skipped instead of the lines starting with ';', and
        /// must be set before Open.
        /// </summary>
        public int RowsToSkip 
        {
            get
            {
                return rowsToSkip;
            }
            set
            {
                rowsToSkip = value;
            }
        }

        private string delimeter = "";
        public string Delimeter
        {
            get
            {
                return delimeter;
            }
            set
            {
                if (dt != null)
                    throw new SpatialVUException("May not set Delimeter for a Csv file if it is open");
                delimeter = value;
            }
        }

        /// <summary>
        /// For efficiency, when opening a file, column data types are not
        /// checked. This method goes through the file to check column data types
        /// </summary>
        private void InferColumnDataTypes()
        {
            if (!sp.SupportsSetPosition)
                return;
            int j, col;
            Type[] types = new Type[dt.Columns.Count];

            long origPos = sp.Position;
            // Sampling stops 1024 characters short of the parser's reposition limit so the rewind
            // at the end still lands inside the buffer.
            int maxBufferForReposition = sp.MaxBufferForReposition - 1024;

            for (int i = 0; i < maxRowsForTypeInference && sp.Position < maxBufferForReposition; i++)
            {
                // Allow spaces in front of a quoted string
                sp.PassSpaceOnly();

                if ( allowBlankLines )
                {
                    while ( !sp.End )
                    {
                        if ( !sp.EndOfLine )
                            break;
                        sp.PassLine();
                        sp.PassSpaceOnly();
                    }

                }

                if (sp.End)
                    break;
                col = 0;
                while (!sp.EndOfLine)
                {
                    string item = "";
                    bool wasQuotedString = sp.PassQuotedString(ref item, true);
                    if (!wasQuotedString)
                    {
                        // String is not quoted, assume it's just text terminated by the delimeter
                        item = sp.PassDelimeted(delimeter);
                        if (item == null)
                            break;
                    }
                    // Extra fields beyond the header count get no type; they are either a trailing
                    // separator or ignored for this line.
                    if (col < dt.Columns.Count)
                    {
                        if (wasQuotedString)
                            types[col] = typeof(string);    // Quoted strings are always strings even if they're numbers
                    }
                    if (col >= dt.Columns.Count)
                    {
                        // There is a trailing separator at the end of line. Ignore it here
                        if (sp.CurrChar() == '\t')
                        {
                            sp.NextChar();
                            continue;
                        }
                        if (sp.Pass(","))
                            continue;
                        break;
                    }

                    // Infer column data types
                    Type t = types[col];
                    if (t == typeof(double))
                    {
                        // Column appears to be numeric. If this value is numeric or blank, leave it, else change to string
                        double v;
                        // Blank cells never demote a column, so a column of numbers with gaps
                        // stays double.
                        if (item.Trim() != "" && !NumberFormatter.TryParse(item, out v))
                            types[col] = typeof(string);
                    }
                    else if (t == typeof(DateTime))
                    {
                        // Column appears to be date. Verify this new item is still a date, else change to string
                        DateTime v;
                        if (item.Trim() != "" && !DateTime.TryParse(item, out v))
                            types[col] = typeof(string);
                    }
                    else if (t == null)
                    {
                        // We don't know for sure what data type is in this column. See if we can decide yet
                        if (item.Trim() != "")     // Blanks don't count
                        {
                            double v;
                            // Numbers are tried before dates, so a value that parses as both makes
                            // the column double.
                            if (NumberFormatter.TryParse(item, out v))
                            {
                                types[col] = typeof(double);
                            }
                            else
                            {
                                DateTime d;
                                if (DateTime.TryParse(item, out d))
                                    types[col] = typeof(DateTime);
                                else
                                    types[col] = typeof(string);
                            }
                        }
                    }

                    col++;
                    if ( !sp.CanPassJustCSV() )
                        break;
                }

                sp.PassLine();
            }

            List<DataColumn> oldCols = new List<DataColumn>();
            foreach (DataColumn dc in dt.Columns)
            {
                oldCols.Add(dc);
            }
            // DataType cannot be changed in every case once set, so the columns are rebuilt in
            // their old order with the inferred types; columns with only blanks stay string.
            dt.Columns.Clear();
            for (j = 0; j < oldCols.Count; j++)
            {
                if (types[j] != null)
                {
                    dt.Columns.Add(oldCols[j].ColumnName, types[j]).Caption = oldCols[j].Caption;
                }
                else
                {
                    dt.Columns.Add(oldCols[j].ColumnName, typeof(string)).Caption = oldCols[j].Caption;
                }
            }

            // Rewinds to the first data row so Read returns the rows used for sampling too.
            sp.Position = origPos;
        }
        
        /// <summary>
        /// Returns the next line as a new row that is not added to DataTable, or null at end of
        /// file. RecordNumber counts rows returned.
        /// </summary>
        public DataRow Read()
        {
            if (sp == null)
                throw new Exception("CSV file is not open for reading");
            sp.PassSpaceOnly();
            if ( allowBlankLines )
            {
                while ( !sp.End )
                {
                    if ( !sp.EndOfLine )
                        break;
                    sp.PassLine();
                    sp.PassSpace();
                }

            }
            if ( sp.End )
            {
                currDataRow = null;
                return null;
            }
            List<object> values = new List<object>();
            string item;
            int col = 0;
            while (!sp.EndOfLine)
            {
                item = "";
                if ( !sp.PassQuotedString( ref item, true ))
                {
                    // String is not quoted, so assume it's just text terminated by a comma or end of line
                    item = sp.PassDelimeted(delimeter);
                    if (item == null)
                        break;
                }
                // A row wider than the header grows the table with string columns named by
                // zero-based position, e.g. a fourth field becomes "Column3".
                if (dt.Columns.Count > 0 && col >= dt.Columns.Count)
                {
                    dt.Columns.Add("Column" + col, typeof(string));
                }
                Type t;
                if (col < dt.Columns.Count)
                    t = dt.Columns[col].DataType;
                else
                    t = typeof(string);
                if (t == typeof(double))
                {
                    if (item.Trim() == "")
                        values.Add(DBNull.Value);
                    else
                    {
                        double v = double.NaN;
                        // An unparseable value in a double column is stored as NaN, not DBNull.
                        NumberFormatter.TryParse(item, out v);
                        values.Add(v);
                    }
                }
                else if (t == typeof(DateTime))
                {
                    if (item.Trim() == "")
                        values.Add(DBNull.Value);
                    else
                    {
                        DateTime d;
                        if (!DateTime.TryParse(item, out d))
                            values.Add(DBNull.Value);
                        else
                            values.Add(d);
                    }
                }
                else
                {
                    values.Add(item);
                }
                col++;

                if ( !sp.CanPassJustCSV() )
                    break;
            }
            sp.PassLine();
            
            recordNumber++;

            // With no header, the first row fixes the column count with one-based names, e.g.
            // three fields give Col1, Col2, Col3.
            if (dt.Columns.Count == 0)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    dt.Columns.Add("Col" + (i + 1), typeof(string));
                }
            }
            currDataRow = dt.NewRow();
            for (int i = 0; i < values.Count; i++)
            {
                currDataRow[i] = values[i];
            }
            return currDataRow;
        }

        /// <summary>
        /// Writing needs a single-character delimiter; anything else falls back to ';'. Duplicate
        /// column names get a suffix, e.g. a second "X" becomes "X_1", while the header keeps the
        /// given text.
        /// </summary>
        public void Create(string path, string[] columns)
        {
            Close();
            if (delimeter.Length != 1)
                delimeter = ";";
            tw = File.CreateText(path);
            sp = null;
            dt = new DataTable();
            recordNumber = 0;
            int col = 0;
            foreach (string col1 in columns)
            {
                string colName = col1;
                int extra = 1;
                while (dt.Columns.Contains(colName))
                {
                    colName = col1 + "_" + extra;
                    extra++;
                }
                dt.Columns.Add(colName, typeof(string));
                dt.Columns[dt.Columns.Count - 1].Caption = col1;

                if (hasHeader)
                {
                    if (col > 0)
                        tw.Write(delimeter);
                    OutputField(col1);
                }
                col++;
            }
            // Callers fill CurrentRow and then call Write; the same row object is reused for every
            // record.
            currDataRow = dt.NewRow();
            if (hasHeader)
                tw.Write("\r\n");
        }

        // We wrap strings in quotes if they contain the delimeter, a quote or a line break
        private void OutputField(object field1)
        {
            if (field1 == null || field1 == DBNull.Value)
                return;
            string item = NumberFormatter.ToString(field1);
            // Only the first delimiter character is checked, which is why Create forces a
            // one-character delimiter.
            if (item.IndexOfAny(new char[] { delimeter[0], '"', '\r', '\n' }) >= 0)
                item = "\"" + item.Replace("\"", "\"\"") + "\"";
            // Trimming happens after quoting, so spaces inside a quoted field are kept but leading
            // or trailing spaces on an unquoted field are dropped.
            tw.Write(item.Trim());
        }

        public void Write()
        {
            if (tw == null)
                throw new Exception("CSV file is not open for writing");

            for (int col = 0; col < currDataRow.Table.Columns.Count; col++)
            {
                if (col > 0)
                    tw.Write(delimeter);
                OutputField(currDataRow[col]);
            }
            tw.Write("\r\n");
            recordNumber++;
        }

        public void Open(string path)
        {
            Close();
            FileStream st = File.OpenRead(path);
            Open(st, 512000);
            iStream = st;
            if (dt != null)
                dt.TableName = path;
        }

        /// <summary>
        /// Opens a stream for reading
        /// </summary>
        /// <param name="st">The stream to be read. Must be open for reading</param>
        public void Open(Stream st, int bufferSize = 512000)
        {
            // Three candidate delimiters; the first field of the header settles which one is used,
            // and a length of 3 means none has been chosen yet.
            delimeter = "\t;,";
            Close();
            sp = new StreamParser(new StreamReader(st), bufferSize);
            dt = new DataTable();

            if (rowsToSkip > 0)
            {
                for (int i = 0; i < rowsToSkip; i++)
                {
                    sp.PassLine();
                }
            }
            else
            {
                // Without an explicit skip count, leading lines starting with ';' are passed over
                // as comments.
                while (sp.Pass(";"))
                {
                    sp.PassLine();
                }
            }

            // Make up column names
            if (hasHeader)
            {
                while (!sp.EndOfLine)
                {
                    string item = "";
                    if (!sp.PassQuotedString(ref item, true))
                    {
                        item = sp.PassDelimeted(delimeter);
                        if (item == null)
                        {
                            // A header that yields no field leaves the delimiter as ';' so later
                            // reads have one character to split on.
                            if (delimeter.Length == 3)
                            {
                                delimeter = ";";    // Empty csv files?
                            }
                            break;
                        }
                        if (delimeter.Length == 3)
                            delimeter = new string(sp.CurrChar(), 1);
                    }
                    else
                    {
                        // Pass spaces after a quoted string, in case it is the last item on the line
                        sp.PassSpaceOnly();
                        if (delimeter.Length == 3)
                            delimeter = new string(sp.CurrChar(), 1);
                    }

                    if (item != null)
                        item = item.Trim();

                    string colName = item;
                    int extra = 1;
                    while (dt.Columns.Contains(colName))
                    {
                        colName = item + "_" + extra;
                        extra++;
                    }

                    dt.Columns.Add(colName, typeof(string));
                    dt.Columns[dt.Columns.Count - 1].Caption = item;
                    if (!sp.CanPassJustCSV())
                        break;
                }
                // Goto start of next line
                sp.PassLine();
                // Types are only inferred when there is a header; without one every column is
                // created as string in Read.
                InferColumnDataTypes();
            }
            recordNumber = 0;

        }

        public void Close()
        {
            if (iStream != null)
            {
                iStream.Close();
                iStream = null;
            }
            if (tw != null)
            {
                tw.Close();
                tw = null;
            }
            currDataRow = null;
            if (dt != null)
            {
                dt.Dispose();
                dt = null;
            }
            sp = null;
            recordNumber = 0;
        }

        public int RecordNumber
        {
            get
            {
                return recordNumber;
            }
        }

        public DataRow CurrentRow
        {
            get
            {
                return currDataRow;
            }
        }

        public DataTable DataTable
        {
            get
            {
                return dt;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
