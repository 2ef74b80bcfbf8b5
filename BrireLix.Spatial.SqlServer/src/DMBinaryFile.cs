using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Class managing access to Datamine binary files.
    /// </summary>
    public partial class DMBinaryFile : IDisposable
    {
        #region Declarations of local variables

        private List<string> usedColumns = null;
        private String openedFileName;

        // file description
        private String userName = System.Environment.UserName;
        private String descriptionValue = $"Created by SpatialVU Engine {System.DateTime.Now}";
        private String nameValue = "Datamine";

        // file permissions, new style only
        private AccessPermission userAccessLevel = AccessPermission.ReadWriteAccess;
        private AccessPermission otherAccessLevel = AccessPermission.NoAccess;

        // date of file
        private double fileTimeStamp;

        // memory cache
        private byte[] pageBuffer = new byte[4096];
        private bool pageDirty = false;
        private int currentPage = -1;

        // flag if extended precision
        private bool extendedPrecision = true;

        // the null value
        private object nullValueObject = DBNull.Value;

        // fields
        private int nextFieldOffset = 0;
        private List<Field> fieldList = new List<Field>();
        private Dictionary<string, Field> fieldsByName = new Dictionary<string, Field>(new CaseInsensitiveComparer());

        // the file
        private System.IO.FileStream fileStream = null;
        private int recordTotal = 0;
        private int currentRecord = -1;
        private int currentRecordOffset = 0;
        private int recordsPerPage = 0;
        private bool headerDirty = false;
        private System.IO.BinaryReader fileReader = null;
        private System.IO.BinaryWriter fileWriter = null;
        private System.IO.MemoryStream memoryStream = null;
        private System.IO.BinaryReader pageReader = null;
        private System.IO.BinaryWriter pageWriter = null;
        private bool readOnly = false;
        private int headerPages = 1;
        private int pageCount = 0;
        private int recordsOnLastPage = 0;
        #endregion Declarations of local variables
        #region Public methods

        /// <summary>
        /// normal constructor
        /// </summary>
        public DMBinaryFile()
        {
            // set default values
            nextFieldOffset = 0;
            currentPage = -1;
            pageDirty = false;
            headerDirty = false;
            headerPages = 1;
            currentRecord = -1;
            recordsPerPage = 0;
            recordTotal = 0;
            fileStream = null;
            readOnly = false;
            userAccessLevel = AccessPermission.ReadWriteAccess;
            otherAccessLevel = AccessPermission.NoAccess;
            // create a memory stream for working on the memory block
            memoryStream = new System.IO.MemoryStream(pageBuffer, true);
            pageReader = new System.IO.BinaryReader(memoryStream);
            pageWriter = new System.IO.BinaryWriter(memoryStream);
        }

        #endregion Public methods
        #region Public properties

        public void Flush()
        {
            // The cached page is written back before the header, which records the page count.
            SwitchPage(-1);
            WriteHeader();
        }

        /// <summary>
        /// on opening, a list of columns used in the engine can be given
        /// these will be used for specifying the .IsUsed flags of the fields.
        /// Unspecified columns will have these flags set to false.
        /// </summary>
        public List<string> UsedColumns { set { usedColumns = value; } }

        /// <summary>
        /// returns the filename of the binary file
        /// </summary>
        public string FileName
        {
            get { return openedFileName; }
        }

        /// <summary>
        /// the descriptive text used in the file header
        /// </summary>
        public string Description
        {
            get { return descriptionValue; }
            set { descriptionValue = value; }
        }

        /// <summary>
        /// the name used in the header of the binary file
        /// </summary>
        public string Name
        {
            get { return nameValue; }
            set { nameValue = value; }
        }

        /// <summary>
        /// Returns the record count as read from the header
        /// Setting forces a recalculation of the page count and the end of file.
        /// </summary>
        public int RecordCount
        {
            get { return recordTotal; }
            set
            {
                if (!IsOpen())
                    return;
                if (readOnly)
                    return;
                if (value < recordTotal)
                {
                    // remove records from the end of the file

                    // check if the current record is removed
                    if (currentRecord >= value)
                    {
                        currentRecord = -1;
                        SwitchPage(-1);
                    }
                    recordTotal = value;
                    // find the end page
                    int page = 0, rec = 0;
                    if (value != 0)
                    {
                        LocateRecord(value - 1, ref page, ref rec);
                    }
                    else page = -1;

                    // new number of pages in file
                    page++;
                    // resize the file
                    this.fileStream.Position = GetPageSize() * (long)headerPages + GetPageSize() * (long)page;
                    fileStream.SetLength(this.fileStream.Position);
                    headerDirty = true;
                    return;
                }
                // this is the ususal case!
                recordTotal = value;
                headerDirty = true;
                // find the end page
                int unPage = 0, unRec = 0;
                // Loading and then releasing the last page makes SwitchPage zero-fill and write it
                // when it lies beyond the end, so the file grows to cover the new count.
                LocateRecord(value - 1, ref unPage, ref unRec);
                SwitchPage(unPage);
                SwitchPage(-1);
            }
        }

        /// <summary>
        /// returns true if the file is opened read only
        /// </summary>
        public bool IsReadOnly()
        {
            return readOnly;
        }

        /// <summary>
        /// If true, will use extended precision
        /// </summary>
        public bool IsExtendedPrecision
        {
            get { return extendedPrecision; }
            set
            {
                if (IsOpen())
                    throw new SpatialVUException("Cannot set precision if file is open");
                extendedPrecision = value;
            }
        }

        /// <summary>
        /// Creates a new created datamine binary file with the given filename
        /// </summary>
        /// <param name="filename"></param>
        public void Create(string filename)
        {
            if (this.fieldList.Count == 0)
                throw new System.InvalidOperationException("No fields defined");

            // Close writes any pending header and page of a previously open file before the new
            // one replaces it.
            int recordLength = nextFieldOffset;
            Close();
            nextFieldOffset = recordLength;
            // open the file
            this.fileStream = System.IO.File.Create(filename);
            fileReader = new System.IO.BinaryReader(this.fileStream);
            fileWriter = new System.IO.BinaryWriter(this.fileStream);
            readOnly = false;
            // get the number of records on each page
            this.recordsPerPage = ComputeRecordsPerPage();

            // count the header entries
            int nFields = 0;
            foreach (Field pField in this.fieldList)
            {
                if (pField.FieldType == FieldTypeCode.TypeString)
                    nFields += pField.Length / 4;
                else
                    nFields++;
            }
            // number of pages in the header
            this.headerPages = ComputeHeaderPages(nFields);

            // there are no records in the file
            this.recordTotal = 0;
            this.headerDirty = true;

            return;
        }


        /// <summary>
        /// retrieves the field names of the current open file.
        /// </summary>
        public IEnumerable<string> FieldNames
        {
            get
            {
                for (int i = -2; i < this.fieldList.Count; i++)
                {
                    if (i == -2)
                        yield return "UNIQUE_ID";
                    else if (i == -1)
                        yield return "POINT_NO";
                    else
                        yield return this.AccessField(i).Name;
                }
            }
        }

        /// <summary>
        /// retrieves the float field names of the current open file.
        /// </summary>
        public IEnumerable<string> NumericFieldNames
        {
            get
            {
                for (int i = -2; i < this.fieldList.Count; i++)
                {
                    string val = "";
                    if (i == -2)
                        val = "UNIQUE_ID";
                    else if (i == -1)
                        val = "POINT_NO";
                    else
                    {
                        var @field = this.AccessField(i);
                        if (@field.FieldType == FieldTypeCode.TypeString)
                            continue;
                        val = @field.Name;
                    }
                    yield return val;
                }
            }
        }

        /// <summary>
        /// retrieves a string value of a field
        /// </summary>
        /// <param name="fieldNumber">ordinal of the field</param>
        /// <returns>field value</returns>
        public string GetStringFieldValue(int fieldNumber)
        {
            Field Field = fieldList[fieldNumber];
            // Implicit fields are never read from the record. They return the default stored in
            // the header.
            if (Field.Offset == -1)
                return Field.StringDefault;
            // check if there's a current record
            if (currentRecord == -1)
                throw new System.InvalidOperationException("No current record");

            SeekBuffer(currentRecordOffset + Field.Offset);
            return ReadBufferString(Field.Length);
        }

        /// <summary>
        /// Implicit types are stored as constants within this class
        /// this routine defines their behaviour
        /// </summary>
        /// <param name="fieldNumber"></param>
        /// <param name="value"></param>
        public void SetFieldValue(int fieldNumber, object value)
        {
            if (fieldList[fieldNumber].FieldType == FieldTypeCode.TypeNumber)
            {
                // A null or DBNull value is stored as the null marker for numbers and as an empty
                // text for strings.
                if (value == null || value == DBNull.Value)
                {
                    SetFieldValue(fieldNumber, NullNumberValue);
                    return;
                }
                SetFieldValue(fieldNumber, Convert.ToDouble(value));
                return;
            }
            // string fields can never be null, only empty
            if (value == null || value == DBNull.Value)
            {
                SetFieldValue(fieldNumber, "");
                return;
            }
            SetFieldValue(fieldNumber, value.ToString());
        }

        /// <summary>
        /// sets a string value of a field for the current record
        /// </summary>
        /// <param name="fieldNumber">field ordinal number</param>
        /// <param name="value">new value</param>
        public void SetFieldValue(int fieldNumber, string value)
        {
            if (readOnly)
                throw new System.NotSupportedException("File is readonly");
            Field Field = fieldList[fieldNumber];
            if (Field.Offset == -1)
            {
                Field.StringDefault = value;
                headerDirty = true;
                return;
            }
            // check if there's a current record
            if (currentRecord == -1)
                throw new System.InvalidOperationException("No current record");

            SeekBuffer(currentRecordOffset + Field.Offset);
            WriteBufferString(value, Field.Length);
            pageDirty = true;
        }

        /// <summary>
        /// Sets/gets the current record number, and retrieves blocks as needed.
        /// </summary>
        public int RecordNumber
        {
            get
            {
                return currentRecord;
            }
            set
            {
                // Returning early here avoids reloading the page cache when the record is
                // unchanged.
                if (currentRecord == value)
                    return;
                if (value >= recordTotal)
                {
                    if (readOnly)
                        return;

                    // Moving beyond the end on a writable file extends the record count. On a
                    // read-only file the move is ignored and the current record stays as it was.
                    recordTotal = value + 1;
                    headerDirty = true;
                }
                currentRecord = value;
                int nPage = 0;
                LocateRecord(currentRecord, ref nPage, ref currentRecordOffset);
                SwitchPage(nPage);
            }
        }

        /// <summary>
        /// Get or sets the value used for empty fields
        /// </summary>
        public object NullValue
        {
            get { return nullValueObject; }
            set { nullValueObject = value; }
        }

        #endregion

        #region Public access methods

        #region Field access

        /// <summary>
        /// returns the field index of a fieldname, or -1 if the field does not exist
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int FindField(string name)
        {
            for (int i = 0; i < fieldList.Count; i++)
            {
                if (string.Compare(fieldList[i].Name, name) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// retrieves the field value for the given field, regardless of it's type
        /// </summary>
        /// <param name="fieldIndex">index of the field</param>
        /// <returns></returns>
        public object GetFieldValue(int fieldIndex)
        {
            if (fieldList[fieldIndex].FieldType == FieldTypeCode.TypeString)
            {
                return GetStringFieldValue(fieldIndex);
            }
            if (extendedPrecision)
            {
                var val = GetDoubleFieldValue(fieldIndex);
                // The null marker is mapped to NullValue for the caller.
                if (val == NullNumberValue || double.IsNaN(val))
                    return nullValueObject;
                return val;
            }
            else
            {
                var val = GetFloatFieldValue(fieldIndex);
                if (val == NullNumberValue || float.IsNaN(val))
                    return nullValueObject;
                return val;
            }
        }

        /// <summary>
        /// sets the (float) value for the field of the current record
        /// </summary>
        /// <param name="fieldIndex">ordinal of the field</param>
        /// <param name="value">value</param>
        public void SetFieldValue(int fieldIndex, float value)
        {
            if (readOnly)
                throw new System.NotSupportedException("File is readonly");
            Field Field = AccessField(fieldIndex);
            if (Field.Offset == -1)
            {
                Field.NumberDefault = value;
                headerDirty = true;
                return;
            }
            // check if there's a current record
            if (currentRecord == -1)
                throw new System.InvalidOperationException("No current record");

            SeekBuffer(currentRecordOffset + Field.Offset);
            WriteBufferFloat(value);
            pageDirty = true;
        }

        /// <summary>
        /// sets the (double) value for the field of the current record
        /// </summary>
        /// <param name="fieldIndex">ordinal of the field</param>
        /// <param name="value">value</param>
        public void SetFieldValue(int fieldIndex, double value)
        {
            if (readOnly)
                throw new System.NotSupportedException("File is readonly");
            Field Field = AccessField(fieldIndex);
            if (Field.Offset == -1)
            {
                Field.NumberDefault = value;
                headerDirty = true;
                return;
            }
            // check if there's a current record
            if (currentRecord == -1)
                throw new System.InvalidOperationException("No current record");

            SeekBuffer(currentRecordOffset + Field.Offset);
            WriteBufferDouble(value);
            pageDirty = true;
        }

        /// <summary>
        /// retrieves the (float) value for the given field for the current record
        /// </summary>
        /// <param name="fieldIndex">index of the field</param>
        /// <returns></returns>
        public float GetFloatFieldValue(int fieldIndex)
        {
            Field Field = fieldList[fieldIndex];
            if (Field.Offset == -1)
                return (float)Field.NumberDefault;
            // check if there's a current record
            if (currentRecord == -1)
                throw new System.InvalidOperationException("No current record");

            SeekBuffer(currentRecordOffset + Field.Offset);
            if (extendedPrecision)
                return (float)ReadBufferDouble();
            else
                return ReadBufferFloat();
        }

        /// <summary>
        /// retrieves the (double) value for the given field for the current record
        /// </summary>
        /// <param name="fieldIndex">index of the field</param>
        /// <returns></returns>
        public double GetDoubleFieldValue(int fieldIndex)
        {
            Field Field = fieldList[fieldIndex];
            if (Field.Offset == -1)
                return Field.NumberDefault;
            // check if there's a current record
            if (currentRecord == -1)
                throw new System.InvalidOperationException("No current record");

            SeekBuffer(currentRecordOffset + Field.Offset);
            return ReadBufferDouble();
        }

        /// <summary>
        /// Clears the fields from the current File. This will also clear the
        /// used versions
        /// </summary>
        public void ClearFields()
        {
            nextFieldOffset = 0;
            fieldList.Clear();
            fieldsByName.Clear();
        }

        /// <summary>
        /// Adds a string type to the file
        /// </summary>
        /// <param name="name"></param>
        /// <param name="length"></param>
        /// <param name="implct"></param>
        public Field AddField(string name, int length, bool implct)
        {
            if (this.IsOpen())
                throw new System.InvalidOperationException("Cannot add fields if file is open");
            if (fieldsByName.ContainsKey(name))
            {
                return fieldsByName[name];
            }

            // define the field
            Field field = new Field();
            // String lengths are rounded up to whole 4-character chunks and capped at 200.
            // Example: 10 becomes 12.
            if (length % 4 != 0)
                length += 4 - length % 4;
            if (length > 200)
                length = Math.Min(length, 200);
            field.FieldType = FieldTypeCode.TypeString;
            field.Name = name;
            field.StringDefault = "";
            if (!implct)
                field.Offset = nextFieldOffset;
            else
                field.Offset = -1;
            field.Length = length;

            // update the record length
            if (!implct)
            {
                if (extendedPrecision)
                    nextFieldOffset += length * 2;
                else
                    nextFieldOffset += length;
            }

            fieldsByName.Add(field.Name, field);
            this.fieldList.Add(field);
            return field;
        }

        /// <summary>
        /// adds a field to the end of the record.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="implct"></param>
        public Field AddField(string name, bool implct)
        {
            if (this.IsOpen())
                throw new System.InvalidOperationException("Cannot add fields if file is open");
            if (fieldsByName.ContainsKey(name))
            {
                return fieldsByName[name];
            }


            // define the field
            Field field = new Field();
            field.FieldType = FieldTypeCode.TypeNumber;
            field.Name = name;
            field.NumberDefault = 0.0;
            if (!implct)
                field.Offset = nextFieldOffset;
            else field.Offset = -1;
            if (extendedPrecision)
            {
                field.Length = 8;
                if (!implct)
                    nextFieldOffset += 8;
            }
            else
            {
                field.Length = 4;
                if (!implct)
                    nextFieldOffset += 4;
            }

            fieldsByName.Add(field.Name, field);
            this.fieldList.Add(field);

            return field;
        }
        #endregion

        #region Other methods
        /// <summary>
        /// sets the server time of the file
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        public void SetFileTime(int year, int month, int day)
        {
            if (readOnly)
                return;
            // The date is packed as yyyymmdd. Example: 2024-03-15 becomes 20240315. The value goes
            // through float, which can round large values.
            fileTimeStamp = (float)(day + 100.0 * month + 10000.0 * year);
            headerDirty = true;
        }

        /// <summary>
        /// retrieves the server time of the file
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        public void GetFileTime(ref int year, ref int month, ref int day)
        {
            // This unpacks the yyyymmdd form. Example: 20240315 gives day 15, month 3 and year
            // 2024.
            year = (int)fileTimeStamp;
            day = year % 100;
            year /= 100;
            month = year % 100;
            year /= 100;
        }

        /// <summary>
        /// Size of one file page in bytes
        /// </summary>
        /// <returns></returns>
        int GetPageSize()
        {
            return extendedPrecision ? 4096 : 2048;
        }

        /// <summary>
        /// returns the user access permissions of the file.
        /// </summary>
        /// <returns></returns>
        public AccessPermission GetUserAccess()
        {
            return userAccessLevel;
        }

        /// <summary>
        /// sets the user access permissions of the file.
        /// </summary>
        /// <param name="access"></param>
        public void SetUserAccess(AccessPermission access)
        {
            userAccessLevel = access;
            headerDirty = true;
        }

        /// <summary>
        /// returns the other access permissions of the file.
        /// </summary>
        /// <returns></returns>
        public AccessPermission GetOtherAccess()
        {
            return otherAccessLevel;
        }

        /// <summary>
        /// sets the other access permissions of the file.
        /// </summary>
        /// <param name="access"></param>
        public void SetOtherAccess(AccessPermission access)
        {
            otherAccessLevel = access;
            headerDirty = true;
        }

        /// <summary>
        /// returns the number of fields that have been read/created for this file
        /// </summary>
        /// <returns></returns>
        public int GetFieldCount()
        {
            return fieldList.Count;
        }

        /// <summary>
        /// Gets the field info. Users are not encouraged to use this field to write values.
        /// </summary>
        public Field AccessField(int index)
        {
            return fieldList[index];
        }

        /// <summary>
        /// closes the opened Datamine record file
        /// </summary>
        public void Close()
        {
            if (!IsOpen())
                return;

            WriteHeader();
            SwitchPage(-1);

            this.fileStream.Close();
            this.fileStream = null;
            this.fileReader = null;
            fileWriter = null;

            currentPage = -1;
            currentRecord = -1;
            recordTotal = 0;
            pageDirty = false;
            headerDirty = false;
            readOnly = false;
            nameValue = "";
            descriptionValue = "";
            userName = "";
            nextFieldOffset = 0;
            currentPage = -1;
            pageDirty = false;
            headerDirty = false;
            recordsPerPage = 0;
            userAccessLevel = AccessPermission.ReadWriteAccess;
            otherAccessLevel = AccessPermission.NoAccess;
        }

        /// <summary>
        /// reads a string of a given length from a file. Any trailing spaces are removed
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        string ReadFixedString(BinaryReader reader, int len)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            for (int i = 0; i < len; i++)
            {
                str.Append((char)reader.ReadByte());
                if (extendedPrecision)
                    if (i % 4 == 3)
                    {
                        // In double-precision mode every 4 characters are followed by 4 pad bytes,
                        // which are skipped here.
                        reader.ReadByte();reader.ReadByte();reader.ReadByte();reader.ReadByte();
                    }
            }
            // Trim removes leading spaces as well as trailing ones.
            return str.ToString().Trim();
        }
        /// <summary>
        /// reads an int from the specified file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        int ReadStoredInt(System.IO.BinaryReader reader)
        {
            if (extendedPrecision)
                return (int)reader.ReadDouble();
            return (int)reader.ReadSingle();
        }
        /// <summary>
        /// Reads a float from the specified file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        float ReadStoredFloat(System.IO.BinaryReader reader)
        {
            float ret;
            if (extendedPrecision)
                ret = (float)reader.ReadDouble();
            else
                ret = reader.ReadSingle();
            // The stored null marker is returned as NaN from these readers.
            if (ret == NullNumberValue)
                return float.NaN;
            return ret;
        }
        /// <summary>
        /// Reads a double from the specified file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        double ReadStoredDouble(System.IO.BinaryReader reader)
        {
            double ret;
            if (extendedPrecision)
                ret = reader.ReadDouble();
            else
                ret = reader.ReadSingle();
            if (ret == NullNumberValue)
                return double.NaN;
            return ret;
        }
        /// <summary>
        /// Writes a single floating point value to the specified binary file
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        void WriteStoredFloat(System.IO.BinaryWriter writer, float value)
        {
            if (extendedPrecision)
                writer.Write((double)value);
            else
                writer.Write(value);
        }
        /// <summary>
        /// Writes an int as a floating point value to the specified binary file
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        void WriteStoredInt(System.IO.BinaryWriter writer, int value)
        {
            if (extendedPrecision)
                writer.Write((double)value);
            else
                writer.Write((float)value);
        }
        /// <summary>
        /// Writes a double precision floating point value to the specified file
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        void WriteStoredDouble(System.IO.BinaryWriter writer, double value)
        {
            if (extendedPrecision)
                writer.Write(value);
            else
                writer.Write((float)value);
        }

        /// <summary>
        /// Writes an entire string to file, using the string length
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="fixedLength"></param>
        void WriteFixedString(System.IO.BinaryWriter writer, string value, int fixedLength)
        {
            int len = value.Length;
            len = Math.Min(len, fixedLength);

            for (int i = 0; i < len; i++)
            {
                // Each character is written as one byte, so characters above 127 do not
                // round-trip.
                writer.Write((sbyte)value[i]);
                if (extendedPrecision)
                    if (i % 4 == 3)
                    {
                        writer.Write((sbyte)' ');
                        writer.Write((sbyte)' ');
                        writer.Write((sbyte)' ');
                        writer.Write((sbyte)' ');
                    }
            }
            // Space padding keeps the same 4-byte gaps so that the layout matches ReadFixedString.
            for (int i = len; i < fixedLength; i++)
            {
                writer.Write((sbyte)' ');
                if (extendedPrecision)
                    if (i % 4 == 3)
                    {
                        writer.Write((sbyte)' ');
                        writer.Write((sbyte)' ');
                        writer.Write((sbyte)' ');
                        writer.Write((sbyte)' ');
                    }
            }
        }

        /// <summary>
        /// sets the position in the current block
        /// </summary>
        /// <param name="nPos"></param>
        void SeekBuffer(long nPos)
        {
            this.memoryStream.Position = nPos;
        }
        /// <summary>
        /// retrieves a string from the buffer
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        string ReadBufferString(int len)
        {
            return ReadFixedString(this.pageReader, len);
        }
        /// <summary>
        /// returns a float from the buffer
        /// </summary>
        /// <returns></returns>
        float ReadBufferFloat()
        {
            return ReadStoredFloat(this.pageReader);
        }
        /// <summary>
        /// returns a double from the buffer
        /// </summary>
        /// <returns></returns>
        double ReadBufferDouble()
        {
            return ReadStoredDouble(this.pageReader);
        }
        /// <summary>
        /// Writes the value as a floating point value
        /// </summary>
        /// <param name="value"></param>
        void WriteBufferFloat(float value)
        {
            WriteStoredFloat(this.pageWriter, value);
        }
        /// <summary>
        /// Writes the value as a floating point value
        /// </summary>
        /// <param name="value"></param>
        void WriteBufferDouble(double value)
        {
            WriteStoredDouble(this.pageWriter, value);
        }
        /// <summary>
        /// writes an int value to the current block
        /// </summary>
        /// <param name="value"></param>
        void WriteBufferInt(int value)
        {
            WriteStoredInt(this.pageWriter, value);
        }
        /// <summary>
        /// writes a string of a given length to the current block, padding or cutting as
        /// required.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fixedLength"></param>
        void WriteBufferString(string value, int fixedLength)
        {
            WriteFixedString(this.pageWriter, value, fixedLength);
        }
        /// <summary>
        /// repositions the file pointer
        /// </summary>
        /// <param name="nPos"></param>
        void SeekFile(long nPos)
        {
            this.fileStream.Position= nPos;
        }
        /// <summary>
        /// returns the file pointer, in bytes from the beginning of the file
        /// </summary>
        /// <returns></returns>
        long GetFilePosition()
        {
            return this.fileStream.Position;
        }
        /// <summary>
        /// reads a string from the current record, trimming the ending
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        string ReadFileString(int len)
        {
            return ReadFixedString(this.fileReader, len);
        }
        /// <summary>
        /// reads a byte from the file
        /// </summary>
        /// <returns></returns>
        byte ReadFileByte()
        {
            return ReadByteFrom(this.fileReader);
        }

        /// <summary>
        /// Reads a byte from the file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        byte ReadByteFrom(System.IO.BinaryReader reader)
        {
            return reader.ReadByte();
        }

        /// <summary>
        /// reads an int from the file
        /// </summary>
        /// <returns></returns>
        int ReadFileInt()
        {
            return ReadStoredInt(this.fileReader);
        }
        /// <summary>
        /// returns a float from the specified file
        /// </summary>
        /// <returns></returns>
        float ReadFileFloat()
        {
            return ReadStoredFloat(this.fileReader);
        }
        /// <summary>
        /// returns a double from the specified file
        /// </summary>
        /// <returns></returns>
        double ReadFileDouble()
        {
            return ReadStoredDouble(this.fileReader);
        }
        /// <summary>
        /// Writes a single floating point value to the specified binary file
        /// </summary>
        void WriteFileFloat(float value)
        {
            WriteStoredFloat(this.fileWriter, value);
        }
        /// <summary>
        /// Writes an int as a floating point value to the specified binary file
        /// </summary>
        void WriteFileInt(int value)
        {
            WriteStoredInt(this.fileWriter, value);
        }
        /// <summary>
        /// Writes a double precision floating point value to the specified file
        /// </summary>
        void WriteFileDouble(double value)
        {
            WriteStoredDouble(this.fileWriter, value);
        }

        /// <summary>
        /// Writes an entire string to file, using the string length
        /// </summary>
        void WriteFileString(string value, int fixedLength)
        {
            WriteFixedString(this.fileWriter, value, fixedLength);
        }

        /// <summary>
        /// opens a binary file. Set readOnly to false for writing the file. the file path name must exist.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="readOnly"></param>
        public void Open(string fileName, bool readOnly)
        {
            openedFileName = fileName;

            // Close resets the state of any previously open file before the header is read.
            Close();
            if (readOnly)
            {
                this.fileStream = System.IO.File.OpenRead(fileName);
                fileReader = new System.IO.BinaryReader(this.fileStream);
            }
            else
            {
                this.fileStream = System.IO.File.Open(fileName, System.IO.FileMode.Open);
                fileReader = new System.IO.BinaryReader(this.fileStream);
                fileWriter = new System.IO.BinaryWriter(this.fileStream);
            }
            this.readOnly = readOnly;

            // read the header
            SeekFile(88);
            // Byte 88 is the first byte of the first stored number after the 88 text bytes. When
            // it is below 32 the header is read as single precision, and otherwise as double
            // precision. The flag must be set before any ReadFileInt call, because it decides
            // whether 4 or 8 bytes are read.
            if (ReadFileByte() < 32)
                extendedPrecision = false;
            else
                extendedPrecision = true;

            // The header text starts at 0: a 16-byte name, a 64-byte description and an 8-byte
            // user name, followed by the stored numbers.
            SeekFile(0);
            nameValue = ReadFileString(16);
            descriptionValue = ReadFileString(64);
            userName = ReadFileString(8);
            userAccessLevel = (AccessPermission)ReadFileInt();
            otherAccessLevel = (AccessPermission)ReadFileInt();
            fileTimeStamp = ReadFileInt();

            // read data fields
            int numFields = ReadFileInt();
            pageCount = ReadFileInt();
            recordsOnLastPage = ReadFileInt();
            headerPages = ComputeHeaderPages(numFields);
            ClearFields();
            Field lastField = null;
            int i;

            for (i = 0; i < numFields; i++)
            {
                // The first header page holds 68 field entries and each later page holds 72. The
                // reader jumps to the next page boundary at entry 68, 140, 212 and so on. This
                // must match ComputeHeaderPages and the same jumps in WriteHeader.
                if (i == 68)
                    SeekFile(GetPageSize());
                else if (i > 68 && (i - 68) % 72 == 0)
                    SeekFile(GetPageSize() * (1 + (i - 68) / 72));

                string name = this.ReadFileString(8);
                // A string field is stored as one 4-character entry per chunk, and all chunks
                // repeat the field name. A repeated name therefore grows the previous field
                // instead of starting a new one.
                if (lastField != null && lastField.Name == name)
                {
                    // continuation of the previous string field
                    lastField.Length += 4;
                    if (lastField.Offset >= 0)
                    {
                        if (extendedPrecision)
                            nextFieldOffset += 8;
                        else
                            nextFieldOffset += 4;
                    }
                    // This skips the type, the stored field number, the unit value and the blank
                    // text of a continuation entry. Only its 4-character default chunk is kept.
                    ReadFileString(4); ReadFileInt(); ReadFileInt(); ReadFileString(4);
                    string str = this.ReadFileString(4);
                    // Trimming removed trailing spaces from the chunk. They are padded back so
                    // that the later chunks of the default stay at their 4-character positions.
                    if (str.Length < 4)
                        str += new string(' ', 4 - str.Length);
                    lastField.StringDefault += str;
                    continue;
                }
                // A field is committed only when the next different name appears, because until
                // then more continuation chunks may follow. The same step is repeated after the
                // loop for the final field.
                if (lastField != null)
                {
                    // Duplicate names are made unique by appending "1" until the name is free.
                    // Without this, the dictionary Add would throw on a repeated name that is not
                    // adjacent.
                    while (fieldsByName.ContainsKey(lastField.Name))
                    {
                        lastField.Name = lastField.Name + "1";
                    }
                    fieldList.Add(lastField);
                    fieldsByName.Add(lastField.Name, lastField);
                }

                // new field
                var newField = new Field
                {
                    Name = name,
                    FieldType = (ReadFileString(4)[0] == 'A' ? FieldTypeCode.TypeString : FieldTypeCode.TypeNumber),
                    Length = 4,
                };
                // is it implicit?
                if (ReadFileInt() != 0)
                {
                    newField.Offset = nextFieldOffset;
                    if (extendedPrecision)
                        nextFieldOffset += 8;
                    else
                        nextFieldOffset += 4;
                }
                else
                {
                    newField.Offset = -1;
                }
                ReadFileInt();
                ReadFileString(4);
                // read default
                if (newField.FieldType == FieldTypeCode.TypeNumber)
                    newField.NumberDefault = ReadFileDouble();
                else
                    newField.StringDefault = ReadFileString(4);
                lastField = newField;
            }
            if (lastField != null)
            {
                while (fieldsByName.ContainsKey(lastField.Name))
                {
                    lastField.Name = lastField.Name + "1";
                }
                fieldList.Add(lastField);
                fieldsByName.Add(lastField.Name, lastField);
            }

            foreach (var field in fieldList)
            {
                // The names in usedColumns are compared in lower case, so callers must pass
                // lower-case names. An empty or null list marks every field active.
                if (usedColumns != null && usedColumns.Count > 0 && !usedColumns.Contains(field.Name.ToLower()))
                {
                    field.Active = false;
                }
                else
                {
                    field.Active = true;
                }
            }
            recordsPerPage = ComputeRecordsPerPage();

            // caclculate the number of records
            if (recordsOnLastPage > recordsPerPage)
                throw new Exception("Unknown DATAMINE file (Too many records on last page)");
            // The stored page count includes the header pages and one extra page, so the data
            // pages are pageCount - 1 - headerPages. Only the last of them may be partly filled.
            // Example: 1 header page, pageCount 5, 100 records per page and 40 on the last page
            // gives 100 * 3 + 40 = 340 records.
            recordTotal = recordsPerPage * (pageCount - 1 - headerPages) + recordsOnLastPage;
        }

        /// <summary>
        /// calculates the number of header pages given the number of field entries
        /// </summary>
        /// <param name="nFields"></param>
        /// <returns></returns>
        int ComputeHeaderPages(int nFields)
        {
            // The first page holds 68 entries and each further page holds 72. Example: 68 entries
            // give 1 page, 140 give 2, and 141 give 3.
            if (nFields <= 68)
                return 1;
            int val = nFields - 68;
            if (val % 72 == 0)
                return 1 + val / 72;
            return 1 + val / 72 + 1;
        }

        /// <summary>
        /// retrieves the open state for the Datamine file
        /// </summary>
        public bool IsOpen()
        {
            return this.fileStream != null;
        }

        /// <summary>
        /// Writes the header to the file, if it has been changed by another operation
        /// </summary>
        void WriteHeader()
        {
            if (!IsOpen())
                return;
            if (!headerDirty)
                return;

            SeekFile(0);
            WriteFileString(nameValue, 16);
            WriteFileString(descriptionValue, 64);
            WriteFileString(userName, 8);
            WriteFileInt((int)userAccessLevel);
            WriteFileInt((int)otherAccessLevel);
            // In double-precision mode this slot holds a fixed marker value instead of the date. A
            // file time set through SetFileTime is therefore not written in that mode.
            if (extendedPrecision)
                WriteFileInt(456789); // spatialvu magic
            else
                WriteFileInt((int)fileTimeStamp);

            // count the number of internal entries
            int numFields = 0;
            int length;
            foreach (Field pField in this.fieldList)
            {
                if (pField.FieldType == FieldTypeCode.TypeString)
                    numFields += pField.Length / 4;
                else
                    numFields++;
            }
            WriteFileInt(numFields);

            // calculate the page header
            pageCount = headerPages + recordTotal / recordsPerPage;
            recordsOnLastPage = recordTotal % recordsPerPage;
            if (recordsOnLastPage != 0)
                pageCount++;
            else recordsOnLastPage = recordsPerPage;
            WriteFileInt(pageCount);
            WriteFileInt(recordsOnLastPage);

            // write the fields
            int rec = 1; int nField = 0;
            int i;
            for (i = 0; i < fieldList.Count; i++)
            {
                // Each pass writes one 4-character entry. A numeric field sets length to its full
                // Length after the first pass, so it produces a single entry.
                for (length = 0; length < fieldList[i].Length; length += 4, rec++)
                {
                    // The entry index is rec - 1, and its page jumps must mirror those in Open
                    // exactly, or the reader will misplace entries.
                    if (rec - 1 == 68)
                        SeekFile(GetPageSize());
                    else if (rec - 1 > 68 && (rec - 1 - 68) % 72 == 0)
                        SeekFile(GetPageSize() * (1 + (rec - 1 - 68) / 72));
                    WriteFileString(fieldList[i].Name, 8);
                    switch (fieldList[i].FieldType)
                    {
                        case FieldTypeCode.TypeNumber:
                            WriteFileString("N", 4); length = fieldList[i].Length;
                            break;
                        case FieldTypeCode.TypeString:
                            WriteFileString("A", 4); break;
                    }
                    // assign record numbers
                    nField++;
                    WriteFileInt(fieldList[i].Offset != -1 ? nField : 0); // number of the field
                    WriteFileInt(1);
                    WriteFileString("", 4);

                    switch (fieldList[i].FieldType)
                    {
                        case FieldTypeCode.TypeNumber:
                            WriteFileDouble(fieldList[i].NumberDefault);
                            break;
                        case FieldTypeCode.TypeString:
                            string Str = fieldList[i].StringDefault;
                            // Each chunk writes the 4-character slice of the default that starts
                            // at its byte position. When the default is shorter than that
                            // position, the chunk is written blank.
                            if (Str.Length <= length)
                                Str = "";
                            else Str = Str.Substring(length);
                            WriteFileString(Str, 4);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Flushes the file block cache, if it has been changed. pass a -1 to
        /// unconditionally flush the block, otherwise specifying the block number
        /// only flushes if there's a change in this number
        /// </summary>
        /// <param name="inPage">page number to cache</param>
        void SwitchPage(int inPage)
        {
            // check if we're closed
            if (inPage == currentPage)
                return;
            if (fileStream == null)
                return;

            // check that the changes require an update. If file is only
            // open read only, we do not need to update
            if (pageDirty && currentPage >= 0)
            {
                // The byte position is the sum of the header pages and the data page index, each
                // multiplied by the page size. The cast to long keeps large files from overflowing
                // int.
                this.fileStream.Position = GetPageSize() * (long)currentPage + GetPageSize() * headerPages;
                fileWriter.Write(pageBuffer, 0, GetPageSize());
                pageDirty = false;
            }
            // A value of -1 only writes back a dirty page. currentPage is left unchanged, so a
            // later SwitchPage to the same page returns early without reloading.
            if (inPage == -1) return;
            // new block number
            this.currentPage = inPage;

            // check the currently loaded block
            long pos = GetPageSize() * (long)this.currentPage + GetPageSize() * headerPages;
            // Pages past the end of the file start zeroed and are marked dirty, so that they are
            // written out and extend the file.
            if (pos < fileStream.Length)
            {
                this.fileStream.Position = pos;
                fileReader.Read(pageBuffer, 0, GetPageSize());
                pageDirty = false;
                return;
            }

            // we must write zeroes
            Array.Clear(pageBuffer, 0, pageBuffer.Length);
            pageDirty = true;
        }

        /// <summary>
        /// Returns the number of records stored on one page
        /// </summary>
        /// <returns></returns>
        int ComputeRecordsPerPage()
        {
            // The size of one record is nextFieldOffset. If there are no stored fields this
            // divides by zero, which Create guards against only when the field list is empty.
            if (extendedPrecision)
                return (GetPageSize() - 32) / nextFieldOffset;
            else
                return (GetPageSize() - 16) / nextFieldOffset;
        }

        /// <summary>
        /// Calculates the record block number and the offset of the record in that
        /// block
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="inPage"></param>
        /// <param name="outRecordOffset"></param>
        void LocateRecord(int rec, ref int inPage, ref int outRecordOffset)
        {
            // calculate the block number
            inPage = rec / recordsPerPage;
            // Records never span pages. The offset is relative to the page buffer. Example: with
            // 100 records per page and 40-byte records, record 250 is on page 2 at offset 2000.
            outRecordOffset = (rec % recordsPerPage) * nextFieldOffset;
        }

        /// <summary>
        /// Returns the record numbers for the current page, for calculaitng
        /// when a block has to be loaded.
        /// </summary>
        public void CurrentPageRecordRange(out int recFrom, out int recTo)
        {
            // This assumes a current record. At -1 the result gives page 0 because integer
            // division truncates toward zero.
            int nBlock = currentRecord / recordsPerPage;
            recFrom = nBlock * recordsPerPage;
            recTo = Math.Min(recFrom + recordsPerPage - 1, recordTotal - 1);
        }

        /// <summary>
        /// close the Datamine file
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion
        #endregion

        #region Public declarations

        /// <summary>
        /// Access permission for user
        /// </summary>
        public enum AccessPermission
        {
            /// <summary>
            /// all permissions for one member
            /// </summary>
            ReadWriteAccess = 0,
            /// <summary>
            /// read-only access for one member
            /// </summary>
            ReadAccess = 1,
            /// <summary>
            /// no access allowed for one member
            /// </summary>
            NoAccess = 2
        }

        /// <summary>
        /// class managing the access to one of the fields of the Datamine record file
        /// </summary>
        public class Field
        {
            /// <summary>
            /// The name of the field (maximum 8 characters)
            /// </summary>
            public string Name;
            /// <summary>
            /// offset of the field within the record, -1 if implicit
            /// </summary>
            public int Offset;
            /// <summary>
            /// field type
            /// </summary>
            public FieldTypeCode FieldType;
            /// <summary>
            /// length in bytes
            /// </summary>
            public int Length;
            /// <summary>
            /// default value for string fields
            /// </summary>
            public string StringDefault;
            /// <summary>
            /// default value for numeric fields
            /// </summary>
            public double NumberDefault;
            /// <summary>
            /// for fields that are used, this determines whether the field is active or not
            /// </summary>
            public bool Active;

            /// <summary>
            /// Returns true if the field is implicit, i.e. it is not stored
            /// in the records of the Datamine file.
            /// </summary>
            public bool IsImplicit()
            {
                return Offset == -1;
            }

            public Field()
            {
            }
        }

        /// <summary>
        /// enumeration of the field types
        /// </summary>
        public enum FieldTypeCode
        {
            /// <summary>
            /// Float
            /// </summary>
            TypeNumber,
            /// <summary>
            /// String
            /// </summary>
            TypeString
        }

        /// <summary>
        /// Null number is stored but returned as Null value
        /// </summary>
        public const double NullNumberValue = -1e+30;

        /// <summary>
        /// Simple equiality comparer for optimal performance of case insensitive
        /// dictionaries
        /// </summary>
        sealed class CaseInsensitiveComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return string.Compare(x, y, true) == 0;
            }

            public int GetHashCode(string obj)
            {
                // Upper-casing the key keeps the hash consistent with the case-insensitive Equals.
                return obj.ToUpper().GetHashCode();
            }
        }

        #endregion
    }
}
