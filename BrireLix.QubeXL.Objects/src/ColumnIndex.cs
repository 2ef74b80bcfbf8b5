/*
 * Maps each distinct value of one column to the set of row numbers holding it, and keeps null rows
 * in a separate set. Add first normalises every non-null value to the column's type through
 * ConvertForIndex, so 5L and 5 in an int column land on one Int32 key, and Lookup converts its
 * argument the same way. Write and Read stream the index in one binary layout: the null-row count
 * and rows, then the entry count, then for each entry the key, its row count and its rows. Read
 * must be given the same type Write was given, because that type picks the key encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrireLix.QubeXL.Objects
{
    public class ColumnIndex
    {
        /// <summary>
        /// The column type is fixed at construction; Add and Lookup convert through it, while Write
        /// and Read use the type passed to them.
        /// </summary>
        private Type m_type;
        /// <summary>
        /// Keys are boxed values of the converted type, so equality depends on type as well as
        /// value: an Int32 5 and an Int64 5 are different keys.
        /// </summary>
        private Dictionary<object, HashSet<int>> m_dictionary = new Dictionary<object, HashSet<int>>();
        /// <summary>
        /// Rows whose value is null are kept here because a Dictionary key cannot be null.
        /// </summary>
        private HashSet<int> m_nulls = new HashSet<int>();

        public ColumnIndex(Type columnType)
        {
            m_type = columnType;
        }

        public Type ColumnType
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Records that the row holds the value; since rows are a set, recording the same row twice
        /// for one value stores it once.
        /// </summary>
        public void Add(object value, int row)
        {
            if (value != null)
            {
                // Conversion can throw, either for a value Convert cannot turn into the column
                // type or for an unsupported column type, before anything is stored.
                value = ConvertForIndex(value, m_type);

                HashSet<int> rows;

                // The first row for a value creates that value's set.
                if (!m_dictionary.TryGetValue(value, out rows))
                {
                    rows = new HashSet<int>();
                    m_dictionary[value] = rows;
                }

                rows.Add(row);
            }
            else
            {
                m_nulls.Add(row);
            }
        }

        /// <summary>
        /// Unlinks one row from one value. The value is used as given, without conversion, and its
        /// set stays in the dictionary even when it becomes empty; an unknown value or row does
        /// nothing.
        /// </summary>
        public void Remove(object value, int row)
        {
            if (value == null)
            {
                m_nulls.Remove(row);
            }
            else
            {
                HashSet<int> rows;

                if (m_dictionary.TryGetValue(value, out rows))
                {
                    rows.Remove(row);
                }
            }
        }

        /// <summary>
        /// Drops a value together with all its rows; a null value clears every null row.
        /// </summary>
        public void Remove(object value)
        {
            if (value == null)
            {
                m_nulls.Clear();
            }
            else
            {
                m_dictionary.Remove(value);
            }
        }

        /// <summary>
        /// Returns the row set stored in the index itself, not a copy, so later Add, Remove or
        /// Clear calls change what a caller sees while enumerating it; an unmatched value gives an
        /// empty array.
        /// </summary>
        public IEnumerable<int> Lookup(object value)
        {
            return Lookup(value, this);

            IEnumerable<int> Lookup(object val, ColumnIndex c)
            {
                if (val == null)
                {
                    return c.m_nulls;
                }
                else
                {
                    HashSet<int> rows;

                    // The argument is converted as in Add so that it matches the stored key; for
                    // example, a double 3.0 looked up in an int column becomes Int32 3.
                    if (m_dictionary.TryGetValue(ConvertForIndex(val, m_type), out rows))
                    {
                        return rows;
                    }
                    else
                    {
                        return new int[0];
                    }
                }
            }
        }

        public void Clear()
        {
            m_dictionary.Clear();
            m_nulls.Clear();
        }

        /// <summary>
        /// Normalises a value to one of nine supported types through Convert, which rounds rather
        /// than truncates when narrowing, so 2.7 becomes 3 for int. Any other type throws, and a
        /// value Convert cannot handle throws from Convert.
        /// </summary>
        public object ConvertForIndex(object value, Type type)
        {
            if (type == typeof(int))
            {
                return Convert.ToInt32(value);
            }
            else if (type == typeof(short))
            {
                return Convert.ToInt16(value);
            }
            else if (type == typeof(sbyte))
            {
                return Convert.ToSByte(value);
            }
            else if (type == typeof(string))
            {
                // Only the string branch handles null itself; every other branch passes the value
                // to Convert.
                if (value == null)
                {
                    return null;
                }
                else
                {
                    return value.ToString();
                }
            }
            else if (type == typeof(char))
            {
                return Convert.ToChar(value);
            }
            else if (type == typeof(decimal))
            {
                return Convert.ToDecimal(value);
            }
            else if (type == typeof(double))
            {
                return Convert.ToDouble(value);
            }
            else if (type == typeof(float))
            {
                return Convert.ToSingle(value);
            }
            else if (type == typeof(DateTime))
            {
                return Convert.ToDateTime(value);
            }
            else
            {
                throw new Exception("Can not create a column index for a " + type.Name + ".");
            }
        }

        /// <summary>
        /// Each entry is written as its key, its row count and its rows. Keys are unboxed with the
        /// exact type, which works because Add stored them converted to the column type; passing a
        /// different type throws InvalidCastException partway through.
        /// </summary>
        public void Write(BinaryWriter w, Type type)
        {
            // nulls
            w.Write(m_nulls.Count);

            // The count comes before the rows so that Read knows how many Int32 rows follow.
            foreach (int r in m_nulls)
            {
                w.Write(r);
            }

            // all other items
            w.Write(m_dictionary.Count);

            // The key width follows BinaryWriter: 4 bytes for int, 2 for short, 1 for sbyte, a
            // length-prefixed string, a char in the writer's encoding, 16 bytes for decimal, 8 for
            // double and 4 for float.
            if (type == typeof(int))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((Int32)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(short))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((Int16)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(sbyte))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((sbyte)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(string))
            {
                foreach (var kv in m_dictionary)
                {
                    // A string key cannot be null here, because null values go to m_nulls.
                    w.Write((string)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(char))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((Char)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(decimal))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((decimal)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(double))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((double)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(float))
            {
                foreach (var kv in m_dictionary)
                {
                    w.Write((float)kv.Key);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type == typeof(DateTime))
            {
                foreach (var kv in m_dictionary)
                {
                    // Only the Ticks are stored, so DateTime.Kind is not kept; Read rebuilds the
                    // values with Kind Unspecified.
                    w.Write(((DateTime)kv.Key).Ticks);
                    w.Write(kv.Value.Count);

                    foreach (int r in kv.Value)
                    {
                        w.Write(r);
                    }
                }
            }
            else if (type != typeof(BrireLix.Spatial.SqlServer.Geometry))
            {
                // A Geometry type writes no entries and does not throw; any other unlisted type
                // throws here, after both counts are already in the stream.
                throw new Exception("Can not create a column index for a " + type.Name + " column.");
            }
        }

        /// <summary>
        /// Replaces the whole contents with what the stream holds. It must read in exactly the
        /// order Write produced, with the same type, or every later field is misread.
        /// </summary>
        public void Read(BinaryReader r, Type type)
        {
            // Clearing first keeps entries from before the read from mixing with the loaded ones.
            m_nulls.Clear();
            m_dictionary.Clear();

            // nulls
            {
                int nc = r.ReadInt32();

                for (int n = 0; n < nc; ++n)
                {
                    m_nulls.Add(r.ReadInt32());
                }
            }

            // all other items
            int dc = r.ReadInt32();

            // Each branch reads the key with the matching BinaryReader method, so keys come back
            // boxed as the column type and match what ConvertForIndex produces for lookups.
            if (type == typeof(int))
            {
                for (int n = 0; n < dc; ++n)
                {
                    Int32 value = r.ReadInt32();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    // Dictionary.Add throws if the stream holds the same key twice.
                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(short))
            {
                for (int n = 0; n < dc; ++n)
                {
                    Int16 value = r.ReadInt16();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(sbyte))
            {
                for (int n = 0; n < dc; ++n)
                {
                    sbyte value = r.ReadSByte();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(string))
            {
                for (int n = 0; n < dc; ++n)
                {
                    string value = r.ReadString();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(char))
            {
                for (int n = 0; n < dc; ++n)
                {
                    char value = r.ReadChar();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(decimal))
            {
                for (int n = 0; n < dc; ++n)
                {
                    decimal value = r.ReadDecimal();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(double))
            {
                for (int n = 0; n < dc; ++n)
                {
                    double value = r.ReadDouble();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(float))
            {
                for (int n = 0; n < dc; ++n)
                {
                    float value = r.ReadSingle();
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else if (type == typeof(DateTime))
            {
                for (int n = 0; n < dc; ++n)
                {
                    // The value is rebuilt from the ticks that Write stored.
                    DateTime value = new DateTime(r.ReadInt64());
                    int rc = r.ReadInt32();
                    var rows = new HashSet<int>();

                    for (int i = 0; i < rc; ++i)
                    {
                        rows.Add(r.ReadInt32());
                    }

                    m_dictionary.Add(value, rows);
                }
            }
            else
            {
                // Any type without a branch throws here, after the null rows and the entry count
                // have been read.
                throw new Exception("Can not create a column index for a " + type.Name + " column.");
            }
        }
    }
}
