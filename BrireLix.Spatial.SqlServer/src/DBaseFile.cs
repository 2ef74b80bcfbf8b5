/*
 * Reads and writes dBase table files: a 32-byte header, a list of 32-byte field descriptors ending
 * in byte 13, then fixed-length records that each start with a one-byte deletion flag. For
 * reading, OpenRead parses the header and descriptors into Field objects with running offsets.
 * Setting RecordNumber then seeks to a record, loads its bytes into a shared buffer and has each
 * active Field parse its own slice into Value. For writing, callers fill Fields, call Create to
 * emit the header, then set each Field.Value and call Write once per record; Close must follow so
 * the real record count and header length are patched in. AddColumns and GetValues carry the
 * fields and their current values over to a DataTable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Create closes any open stream before starting; OpenRead does not.
    /// </summary>
    public class DBaseFile : IDisposable
    {
        /// <summary>
        /// Descriptor list shared by reading and writing; OpenRead appends to it without clearing
        /// it, and Create and Write use its order as the column order of each record.
        /// </summary>
        List<Field> m_Fields=new List<Field>();
        BinaryReader m_in;
        BinaryWriter m_out;
        /// <summary>
        /// Lower-case names of the columns to parse. OpenRead compares each field name after
        /// ToLower, so entries with upper-case letters never match; null or empty means every field
        /// is parsed.
        /// </summary>
        List<string> m_used;
        int m_VersionNumber;
        DateTime m_LastUpdated;
        int m_RecordCount;
        int m_RecordLength;
        /// <summary>
        /// Byte position of the first record, read from header offset 8; when writing it is the
        /// position after the terminator, and Close writes it back into the header.
        /// </summary>
        int m_StartOfRecords;
        bool m_Deleted;
        int m_RecordNumber;
        /// <summary>
        /// Holds the record bytes that follow the deletion flag, so each Field.Offset is counted
        /// from the first byte past the flag.
        /// </summary>
        byte[] m_RecordBuffer;

        public DBaseFile()
        {
        }

        /// <summary>
        /// Must be set before OpenRead, which is where fields get marked inactive; setting it later
        /// has no effect on the file already open.
        /// </summary>
        public List<string> UsedColumns
        {
            set { m_used = value; }
        }

        public int VersionNumber
        {
            get { return m_VersionNumber; }
        }

        public DateTime LastUpdated
        {
            get { return m_LastUpdated; }
        }

        public int RecordCount
        {
            get { return m_RecordCount; }
        }

        public int RecordLength
        {
            get { return m_RecordLength; }
        }

        public List<Field> Fields
        {
            get { return m_Fields; }
        }

        /// <summary>
        /// Case-insensitive linear search that returns -1 when nothing matches and the first match
        /// when names repeat.
        /// </summary>
        public int FieldIndex(string name)
        {
            for (int i = 0; i < m_Fields.Count; i++)
            {
                if (string.Compare(name, m_Fields[i].Name, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Deleted
        {
            get { return m_Deleted; }
        }

        public int RecordNumber
        {
            get { return m_RecordNumber; }
            set
            {
                // A value above RecordCount becomes the last record, e.g. 15 with 10 records gives
                // 9; a value equal to RecordCount or a negative one is passed through unchanged.
                if (value > m_RecordCount) value = m_RecordCount - 1;
                m_RecordNumber = value;
                // Position is header length plus number times record length, computed in long so
                // large files cannot overflow int; with header 97, length 21 and record 3 this
                // gives 97+63=160.
                m_in.BaseStream.Seek(m_StartOfRecords + (long)m_RecordNumber * (long)m_RecordLength, SeekOrigin.Begin);
                // A '*' in the flag byte marks a deleted record; the record is still loaded and
                // parsed.
                if ((char)m_in.ReadByte() == '*') m_Deleted = true;
                else m_Deleted = false;
                m_in.Read(m_RecordBuffer, 0, m_RecordLength);
                // Inactive fields keep whatever Value they held before.
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    if (m_Fields[i].Active) m_Fields[i].Read(m_RecordBuffer);
                }
            }
        }

        /// <summary>
        /// True only before any open or once both streams have been released by Close or Dispose.
        /// </summary>
        public bool IsClosed()
        {
            return m_in == null && m_out == null;
        }

        public void OpenRead(string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            m_in = new BinaryReader(Stream.Synchronized(fs));
            m_VersionNumber = m_in.ReadByte();
            // The year byte counts from 1900, matching what Create writes.
            int year = m_in.ReadByte() + 1900;
            int month = m_in.ReadByte();
            int day = m_in.ReadByte();
            // An impossible date such as month 0 leaves LastUpdated at its previous value,
            // DateTime.MinValue on a fresh instance, instead of failing the open.
            try
            {
                m_LastUpdated = new DateTime(year, month, day);
            }
            catch
            {
            }
            m_RecordCount = m_in.ReadInt32();
            // Both values are read as signed 16-bit numbers, so a stored value of 0x8000 or more
            // comes back negative and is rejected by the check below.
            m_StartOfRecords = m_in.ReadInt16();
            m_RecordLength = m_in.ReadInt16();
            if (m_RecordCount < 0 || m_StartOfRecords < 0 || m_RecordLength < 0)
                throw new SpatialVUException("Invalid header in DBF file");
            m_RecordBuffer = new byte[m_RecordLength];
            m_in.BaseStream.Seek(32, SeekOrigin.Begin);
            Field field;
            int offset = 0;
            int n, i;
            byte[] bits;
            char[] chars;
            // At most 1024 descriptors are read; the loop stops early at the terminator byte 13.
            for (n = 0; n < 1024; n++)
            {
                // Only 11 bytes are taken first so the terminator can be detected; when it is
                // found, the rest of the header is left unread because RecordNumber seeks to the
                // records anyway.
                bits = m_in.ReadBytes(11);
                if (bits.Length > 0 && bits[0] == 13) break; // field terminator
                // A short read means the stream ended before the terminator.
                if (bits.Length < 11) throw new SpatialVUException("Invalid field list in DBF file");
                // Only the first 10 of the 11 name bytes become the name, which is then cut again
                // at the first NUL.
                chars = new char[bits.GetLength(0) - 1];
                for (i = 0; i < chars.GetLength(0); i++) chars[i] = (char)bits[i];
                field = new Field();
                field.Name = new string(chars);
                int zeroByte = field.Name.IndexOf('\0');
                if (zeroByte >= 0)
                {
                    field.Name = field.Name.Substring(0, zeroByte);
                }
                // Inactive fields are still added and still count in the offset sum, so the
                // offsets of later fields stay correct.
                if (m_used != null && m_used.Count > 0 && !m_used.Contains(field.Name.ToLower()))
                {
                    field.Active = false;
                }
                // Setting Type to 'O' forces Length to 8, but Length is read from the descriptor
                // right after, so the stored length wins.
                field.Type = (char)m_in.ReadByte();
                // Skips the 4-byte field data address.
                m_in.ReadInt32();
                field.Length = m_in.ReadByte();
                // Offsets run from 0 in descriptor order, matching the record buffer, which starts
                // after the deletion flag.
                field.Offset = offset;
                offset += field.Length;
                if (offset > m_RecordLength)
                    throw new SpatialVUException("Field " + field.Name + " exceeds the record length in DBF file");
                field.DecimalCount = m_in.ReadByte();
                // Skips the remaining 14 descriptor bytes, bringing each descriptor to 32 bytes.
                m_in.ReadInt16();
                m_in.ReadByte();
                m_in.ReadInt16();
                m_in.ReadByte();
                m_in.ReadDouble();
                m_Fields.Add(field);
            }
            // Loads and parses the first record, so values are ready straight after opening.
            RecordNumber = 0;
        }

        /// <summary>
        /// For a writer, overwrites bytes 4–7 with the number of Write calls and bytes 8–9 with the
        /// real start of records, replacing the placeholder Create wrote; with 2 fields Create
        /// writes 65, but records start at 32+64+1=97. Dispose skips this step.
        /// </summary>
        public void Close()
        {
            if (m_in != null)
            {
                m_in.Close();
                m_in = null;
            }
            if (m_out != null)
            {
                m_out.BaseStream.Seek(4, SeekOrigin.Begin);
                m_out.Write(m_RecordCount);
                m_out.Write((Int16)m_StartOfRecords);
                m_out.Close();
                m_out = null;
            }
        }

        public void Create(string filename)
        {
            // Closing first finishes any file still being written, including its header update.
            this.Close();
            // Fields must be filled before this call; their Length and Type values fix the record
            // layout.
            if (m_Fields.Count > 1000) throw new SpatialVUException("Too many fields in DBF file (max is 1000)");
            m_RecordCount = 0;
            FileStream fs = new FileStream(filename, FileMode.Create);
            m_out = new BinaryWriter(fs);
            // Version byte 3, followed by date bytes holding year minus 1900, month and day.
            m_out.Write((byte)3);
            DateTime dt = DateTime.Now;
            m_out.Write((byte)(dt.Year - 1900));
            m_out.Write((byte)dt.Month);
            m_out.Write((byte)dt.Day);
            m_out.Write((int)0); // record count
            // Placeholder header length; Close overwrites it with the real start position.
            m_out.Write((short)(Fields.Count * 32 + 1));
            // Starts at 1 for the deletion flag byte, so fields of 10 and 8 bytes give 19.
            m_RecordLength = 1;
            foreach (Field field in m_Fields)
            {
                m_RecordLength += field.Length;
            }
            // The record length is stored as a 16-bit value, hence the limit.
            if (m_RecordLength >= 0x7fff) throw new SpatialVUException("Dbase file has too many or too large fields. Try removing some");
            m_out.Write((short)m_RecordLength);
            m_out.BaseStream.Seek(32, SeekOrigin.Begin);

            byte[] bb;
            int i;
            foreach (Field field in m_Fields)
            {
                bb = new byte[11];
                // Each name character is cast to a byte, keeping only its low 8 bits; names longer
                // than 11 characters are cut and shorter ones NUL-padded.
                for (i = 0; i < 11 && i < field.Name.Length; i++) bb[i] = (byte)field.Name[i];
                for (; i < 11; i++) bb[i] = 0;
                m_out.Write(bb);
                m_out.Write((byte)field.Type);
                // Each descriptor totals 32 bytes: name 11, type 1, address 4, length 1, decimal
                // count 1, then 14 reserved zero bytes.
                m_out.Write((int)0);
                m_out.Write((byte)field.Length);
                m_out.Write((byte)field.DecimalCount);
                m_out.Write((short)0);
                m_out.Write((byte)0);
                m_out.Write((short)0);
                m_out.Write((byte)0);
                m_out.Write((int)0);
                m_out.Write((int)0);
            }
            // Terminator byte 13; records start right after it, which is the position saved for
            // Close.
            m_out.Write((byte)13);
            m_StartOfRecords = (int)m_out.BaseStream.Position;
        }

        /// <summary>
        /// Appends one record built from each field's current Value, whether active or not, at the
        /// writer's current position. Each field must write exactly Length bytes for the record to
        /// match RecordLength; 'L' always writes 1 byte, and 'D' and 'O' write 8.
        /// </summary>
        public void Write()
        {
            m_out.Write((byte)32); // space not deleted
            foreach (Field field in m_Fields)
            {
                field.Write(m_out);
            }
            m_RecordCount++;
            m_RecordNumber++;
        }

        /// <summary>
        /// Appends 1, 2, … to the original name until it is unused; with "NAME" and "NAME1" present
        /// this returns "NAME2".
        /// </summary>
        string UniqueColumnName(DataTable dt,string name)
        {
            string str = name;
            int num=0;
            while (dt.Columns.Contains(str))
            {
                num++;
                str = name + num.ToString();
            }
            return str;
        }

        /// <summary>
        /// With no indices every field is added in field order, inactive ones included; otherwise
        /// only the listed fields, in the order given. Column types come from SystemType, which
        /// throws for codes outside its switch such as 'M', and string columns get MaxLength equal
        /// to the field length.
        /// </summary>
        public void AddColumns(DataTable dt, params int[] indices)
        {
            if (indices.Length == 0)
            {
                DataColumn newcol;
                foreach (Field field in m_Fields)
                {
                    newcol=dt.Columns.Add(UniqueColumnName(dt,field.Name), field.SystemType);
                    if (field.SystemType == typeof(string)) newcol.MaxLength = field.Length;
                }
            }
            else
            {
                DataColumn newcol;
                foreach (int index in indices)
                {
                    newcol=dt.Columns.Add(UniqueColumnName(dt,m_Fields[index].Name), m_Fields[index].SystemType);
                    if (m_Fields[index].SystemType == typeof(string)) newcol.MaxLength = m_Fields[index].Length;
                }
            }
        }

        /// <summary>
        /// Values of the current record, in the same order in which AddColumns adds columns for the
        /// same indices. An inactive field gives its last stored Value, or null if it was never
        /// read.
        /// </summary>
        public object[] GetValues(params int[] indices)
        {
            if (indices.Length > 0)
            {
                object[] values = new object[indices.Length];
                for (int j = 0; j < indices.Length; j++)
                {
                    values[j] = m_Fields[indices[j]].Value;
                }
                return values;
            }
            else
            {
                object[] values = new object[m_Fields.Count];
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    values[i] = m_Fields[i].Value;
                }
                return values;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases both streams like Close does, but leaves a writer's header unchanged, so a file
        /// that is created and then only disposed keeps a record count of 0.
        /// </summary>
        public void Dispose()
        {
            if (m_in != null)
            {
                m_in.Close();
                m_in = null;
            }
            if (m_out != null)
            {
                m_out.Close();
                m_out = null;
            }
        }

        #endregion

        /// <summary>
        /// Describes one column and holds its current value; Read parses it from a record buffer at
        /// Offset, and Write formats Value back into bytes.
        /// </summary>
        public class Field
        {
            /// <summary>
            /// Inactive fields are skipped by Read and by RecordNumber, but Write still writes
            /// them.
            /// </summary>
            bool m_Active = true;

            object m_Value;
            string m_Name;
            int m_Length;
            int m_Offset;
            int m_DecimalCount;
            char m_Type;
            /// <summary>
            /// Scratch buffer for the two-argument GetAString; a length byte is at most 255, so it
            /// always fits.
            /// </summary>
            char[] m_charbuffer = new char[256];

            public Field()
            {
            }

            public bool Active
            {
                get { return m_Active; }
                set { m_Active = value; }
            }

            public object Value
            {
                get { return m_Value; }
                set { m_Value = value; }
            }

            public string Name
            {
                get { return m_Name; }
                set { m_Name = value; }
            }

            public int Length
            {
                get { return m_Length; }
                set { m_Length = value; }
            }

            public int Offset
            {
                get { return m_Offset; }
                set { m_Offset = value; }
            }

            public int DecimalCount
            {
                get { return m_DecimalCount; }
                set { m_DecimalCount = value; }
            }

            public char Type
            {
                get { return m_Type; }
                // Setting 'O' forces Length to 8, so a different Length only sticks if it is set
                // after Type.
                set { 
                    m_Type= value;
                    if (m_Type == 'O') this.m_Length = 8; 
                }
            }

            /// <summary>
            /// Maps the type code to the CLR type used for DataTable columns; 'M' and any other
            /// unlisted code throw.
            /// </summary>
            public Type SystemType
            {
                get
                {
                    switch (m_Type)
                    {
                        case 'C': return typeof(string);
                        case 'N': return typeof(decimal);
                        case 'O': return typeof(double);
                        case 'D': return typeof(DateTime);
                        case 'L': return typeof(bool);
                        case 'F': return typeof(double);
                        default:
                            throw new Exception("Unsupported DBase Field type: " + m_Type.ToString());
                    }
                }
            }

            /// <summary>
            /// NUL bytes become spaces and trailing spaces are dropped while leading ones stay; 5
            /// bytes holding "ab", two NULs and a space give "ab".
            /// </summary>
            string GetAString(byte[] buffer, int length)
            {
                for (int i = 0; i < length; i++)
                {
                    byte b = buffer[i + m_Offset];
                    if (b != 0)
                    {
                        m_charbuffer[i] = (char)b;
                    }
                    else
                    {
                        m_charbuffer[i] = ' ';
                    }
                }
                while (length > 0 && m_charbuffer[length - 1] == ' ')
                {
                    length--;
                }
                return new string(m_charbuffer, 0, length);
            }

            /// <summary>
            /// Uses long so that a large offset plus length cannot wrap around.
            /// </summary>
            void CheckRange(byte[] buffer, int length)
            {
                if (m_Offset < 0 || (long)m_Offset + length > buffer.Length)
                    throw new SpatialVUException("Field " + m_Name + " exceeds the record length in DBase file");
            }

            /// <summary>
            /// Reads a slice at offset within the field and, unlike the other overload, trims both
            /// ends.
            /// </summary>
            string GetAString(byte[] buffer, int offset, int length)
            {
                char[] chars = new char[length];
                for (int i = 0; i < length; i++)
                {
                    byte b = buffer[i + m_Offset + offset];
                    if (b != 0)
                    {
                        chars[i] = (char)b;
                    }
                    else
                    {
                        chars[i] = ' ';
                    }
                }
                return new string(chars).Trim();
            }

            public void Read(byte[] buffer)
            {
                if (m_Active)
                    switch (m_Type)
                    {
                        case 'C': // character string (ascii null padded)
                            m_Value = GetAString(buffer, m_Length);
                            break;
                        case 'N': // number
                            double val;
                            // A number that does not parse is stored as a boxed int 0 rather than
                            // a double.
                            if (NumberFormatter.TryParse(GetAString(buffer, m_Length), out val))
                            {
                                m_Value = val;
                            }
                            else
                            {
                                m_Value = 0;
                            }
                            break;
                        case 'L':
                            CheckRange(buffer, 1);
                            // 'T' or 'Y' in either case gives 1; any other byte, such as '?' or a
                            // space, gives 0.
                            char ch = char.ToUpper((char)buffer[m_Offset]);
                            if (ch == 'T' || ch == 'Y') m_Value = 1;
                            else m_Value = 0;
                            break;
                        case 'D':
                            CheckRange(buffer, 8);
                            try
                            {
                                // The date is eight ASCII digits, year then month then day; blank
                                // year bytes give null.
                                string str = GetAString(buffer, 4);
                                if (str == "")
                                {
                                    m_Value = null;
                                }
                                else
                                {
                                    //Year=4 Month=2 Day=2
                                    int year = int.Parse(str);
                                    int month = int.Parse(GetAString(buffer, 4, 2));
                                    int day = int.Parse(GetAString(buffer, 6, 2));
                                    m_Value = new DateTime(year, month, day);
                                }
                            }
                            catch
                            {
                                // Unparsable digits or an impossible date also give null instead
                                // of an error.
                                m_Value = null;
                            }
                            break;
                        case 'F':
                            double val2;
                            if (NumberFormatter.TryParse(GetAString(buffer, m_Length), out val2))
                            {
                                m_Value = val2;
                            }
                            else
                            {
                                m_Value = 0;
                            }
                            break;
                        case 'M':
                            // Only the 10-byte memo block reference is read; the memo text is not
                            // in this file, so Value gets a fixed placeholder.
                            CheckRange(buffer, 10);
                            string val3 = GetAString(buffer, 10);
                            m_Value = "<Memo not Supported>";
                            break;
                        case 'O':
                            CheckRange(buffer, 8);
                            // The 8 bytes are decoded as a little-endian IEEE double.
                            m_Value = new BinaryReader(new MemoryStream(buffer, m_Offset, 8)).ReadDouble();
                            break;
                        default:
                            throw new Exception("Unsupported field type '" + m_Type.ToString() + "' encountered in DBase file");
                    }
            }

            /// <summary>
            /// Any failure, including an unsupported type, is rethrown as SpatialVUException naming
            /// the field and its value.
            /// </summary>
            public void Write(BinaryWriter writer)
            {
                try
                {

                    int i;
                    switch (m_Type)
                    {
                        case 'C': // character string (ascii null padded)
                            // Shorter text is padded with spaces, and longer text is cut to Length
                            // because only the first Length characters are copied.
                            string aString = m_Value.ToString().PadRight(m_Length, ' ');
                            byte[] bytes1 = new byte[m_Length];
                            for (i = 0; i < m_Length; i++)
                            {
                                // Characters are cast to byte, keeping only their low 8 bits.
                                bytes1[i] = (byte)aString[i];
                            }
                            writer.Write(bytes1);
                            break;
                        case 'N': // number
                            if (m_Value == DBNull.Value || string.IsNullOrEmpty(m_Value.ToString())) m_Value = "0";
                            string formatstring;
                            if (m_DecimalCount > 0)
                            {
                                // Length 8 with 2 decimals gives "00000.00", so 3.5 is written as
                                // "00003.50"; the value is zero-padded, and the decimal separator
                                // comes from the current culture.
                                formatstring = new string('0', m_Length - m_DecimalCount - 1) + "." + new string('0', m_DecimalCount);
                            }
                            else
                            {
                                formatstring = new string('0', m_Length);
                            }
                            string qn = Convert.ToDouble(m_Value).ToString(formatstring);
                            // A minus sign takes the place of the first padding zero, so a
                            // negative value keeps its last digits.
                            if (qn.Length > m_Length && qn.StartsWith("-0")) qn = "-" + qn.Substring(2);
                            // When the formatted value is longer than Length, only its first
                            // Length characters are written, so 123456.7 in that field becomes
                            // "123456.7".
                            byte[] bytesn = new byte[m_Length];
                            for (i = 0; i < m_Length; i++)
                            {
                                bytesn[i] = (byte)qn[i];
                            }
                            writer.Write(bytesn);
                            break;
                        case 'L':
                            if (m_Value == DBNull.Value || string.IsNullOrEmpty(m_Value.ToString())) m_Value = "0";
                            // Booleans, numbers and numeric strings all convert here; any nonzero
                            // value writes 'T'.
                            if (Convert.ToInt32(m_Value) != 0)
                            {
                                writer.Write((byte)'T');
                            }
                            else
                            {
                                writer.Write((byte)'F');
                            }
                            break;
                        // Null and DBNull are not replaced with a default here, unlike the other
                        // types.
                        case 'D':
                            //Year=4 Month=2 Day=2
                            string qd = Convert.ToDateTime(m_Value).ToString("yyyyMMdd");
                            byte[] bytesd = new byte[8];
                            for (i = 0; i < 8; i++)
                            {
                                bytesd[i] = (byte)qd[i];
                            }
                            writer.Write(bytesd);
                            break;
                        case 'F':
                            if (m_Value == DBNull.Value || string.IsNullOrEmpty(m_Value.ToString())) m_Value = "0";
                            // This uses the current culture's default number formatting, padded on
                            // the left with spaces. A longer string is cut to the field length.
                            string qf = Convert.ToDouble(m_Value).ToString().PadLeft(m_Length, ' ');
                            byte[] bytesf = new byte[m_Length];
                            for (i = 0; i < m_Length; i++)
                            {
                                bytesf[i] = (byte)qf[i];
                            }
                            writer.Write(bytesf);
                            break;
                        case 'O':
                            if (m_Value == DBNull.Value || string.IsNullOrEmpty(m_Value.ToString())) m_Value = "0";
                            // Written as 8 raw bytes by BinaryWriter, matching how Read decodes
                            // 'O'.
                            writer.Write(Convert.ToDouble(m_Value));
                            break;
                        default:
                            throw new Exception("Unsupported field type '" + m_Type.ToString() + "' encountered in DBase file");
                    }
                }
                catch (Exception x)
                {
                    throw new SpatialVUException("Unable to convert field " + this.m_Name + ": value " + m_Value.ToString() + " invalid", x);
                }
            }
        }

    }
}
