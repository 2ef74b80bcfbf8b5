/*
 * Converts DataTable and DataSet contents to and from several formats, and adds table helpers for
 * spatial and tabular work. The formats are semicolon-separated text, feature JSON arrays and
 * collections, an XML element tree and a length-prefixed binary image. The XML and binary readers
 * rebuild the columns first, then the rows. Each row's state (added, modified, deleted or
 * unchanged) is restored by replaying AcceptChanges, Delete or an ItemArray assignment. The
 * spatial helpers find a table's first Geometry-typed column and use it for bounds, octree
 * indexes, z-ordered enumeration and neighbour dependencies. The tabular helpers pivot, number
 * attribute combinations, join tables on key columns and spread per-segment means between tables.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class DataSetExtensions
    {
        #region Save/LoadBinary
        /// <summary>
        /// ReadBinary(DataSet) compares the first string of the stream with this signature and
        /// throws on a mismatch. The version number is written after it, but the reader reads it
        /// without branching on it.
        /// </summary>
        private const int BinaryVersionDS = 1;
        private const string BinarySignatureDS = "BrireLix.Spatial.DataSetSerialization";

        /// <summary>
        /// The per-table signature and version. WriteBinary(DataTable) writes them and
        /// ReadBinary(DataTable) checks them in the same way, so a table image can also be read on
        /// its own, outside a dataset image.
        /// </summary>
        private const int BinaryVersionDT = 1;
        private const string BinarySignatureDT = "BrireLix.Spatial.DataTableSerialization";

        #region CSV

        /// <summary>
        /// A field that contains a double quote or the ';' separator is wrapped in quotes, with its
        /// inner quotes doubled. For example, a"b;c is written as "a""b;c". Carriage returns and
        /// line feeds are not in this set, so they do not cause quoting.
        /// </summary>
        static char[] terms = new char[] { '"', ';'};
        /// <summary>
        /// A null columnIndices means every column, in table order, e.g. 0,1,2 for three columns.
        /// The header line is written first, then one line per row. Deleted rows are skipped,
        /// because reading the current values of a deleted row throws.
        /// </summary>
        public static void WriteCSV(this DataTable dt, int[] columnIndices, System.IO.TextWriter tw)
        {
            int i;
            if (columnIndices == null)
            {
                columnIndices = new int[dt.Columns.Count];
                for (i = 0; i < columnIndices.Length; i++)
                    columnIndices[i] = i;
            }

            WriteCSVHeader(dt, columnIndices, tw);
            int rows = dt.Rows.Count;
            for (i = 0; i < rows; i++)
            {
                var dr = dt.Rows[i];
                if (dr.RowState != DataRowState.Deleted)
                    WriteCSV(dr, columnIndices, tw);
            }
        }

        /// <summary>
        /// The header uses the same quoting and ';' separator as the data lines. Each line ends
        /// with CRLF whatever the platform.
        /// </summary>
        public static void WriteCSVHeader(this DataTable dt, int[] columnIndices, System.IO.TextWriter tw)
        {
            for (int c = 0; c < columnIndices.Length; c++)
            {
                string n = dt.Columns[columnIndices[c]].ColumnName;
                if (n.IndexOfAny(terms) >= 0)
                {
                    n = n.Replace("\"", "\"\"");
                    n = "\"" + n + "\"";
                }
                if (c > 0)
                    tw.Write(';');
                tw.Write(n);
            }
            tw.Write("\r\n");
        }

        /// <summary>
        /// Null and DBNull become empty fields. Every other value is turned into text by
        /// NumberFormatter.ToString, and the quoting rule is then applied to that text.
        /// </summary>
        public static void WriteCSV(this DataRow dr, int[] columnIndices, TextWriter tw)
        {
            for (int c = 0; c < columnIndices.Length; c++)
            {
                string n = "";
                var v = dr[columnIndices[c]];
                if (v != null && v != DBNull.Value)
                    n = NumberFormatter.ToString(v);
                if (n.IndexOfAny(terms) >= 0)
                {
                    n = n.Replace("\"", "\"\"");
                    n = "\"" + n + "\"";
                }
                if (c > 0)
                    tw.Write(';');
                tw.Write(n);
            }
            tw.Write("\r\n");
        }

        #endregion



        #region WebGLJson

        /// <summary>
        /// StringWriter appends to the caller's StringBuilder, so the JSON follows any text already
        /// in sb.
        /// </summary>
        static public void ToWebGLJsonArray(this DataTable dt, StringBuilder sb)
        {
            StringWriter sw = new StringWriter(sb);
            ToWebGLJsonArray(dt, sw);
            sw.Flush();
        }

        /// <summary>
        /// The StreamWriter is flushed but not disposed, because disposing it would close the
        /// caller's stream. It uses the default StreamWriter encoding, UTF-8 without a byte order
        /// mark.
        /// </summary>
        static public void ToWebGLJsonArray(this System.Data.DataTable dt, Stream stream)
        {
            StreamWriter sw = new StreamWriter(stream);
            ToWebGLJsonArray(dt, sw);
            sw.Flush();
        }

        /// <summary>
        /// Writes a JSON array with one Feature object per live row. The geometry comes from the
        /// first Geometry-typed column, and Geometry.Null is used when the table has no such column
        /// or the cell is DBNull. The properties are all non-Geometry columns, in table order. Each
        /// key is the column name put between quotes as it is, and each value goes through
        /// NumberFormatter.ToJsonString.
        /// </summary>
        static public void ToWebGLJsonArray(this DataTable dt, System.IO.TextWriter tw)
        {
            tw.Write("[");
            bool first = true;
            var gcol = GeoColumnIndex(dt);
            Geometry g;
            foreach (DataRow dr in dt.Rows)
            {
                // Deleted rows are left out because their current values cannot be read.
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    // The separator goes before every feature except the first, so the array has
                    // no trailing comma.
                    if (!first)
                        tw.Write(", ");
                    else
                        first = false;
                    tw.Write(Environment.NewLine);
                    if (gcol != -1)
                    {
                        if (dr[gcol] != DBNull.Value)
                            g = dr[gcol] as Geometry;
                        else
                            g = Geometry.Null;
                    }
                    else
                        g = Geometry.Null;

                    tw.Write(@"{ ""type"": ""Feature"",");
                    tw.Write(Environment.NewLine);
                    tw.Write(@"""geometry"": ");
                    tw.Write(g.ToWebGL());
                    tw.Write(',');
                    tw.Write(Environment.NewLine);

                    tw.Write(@"""properties"": { ");
                    bool dfirst = true;
                    if (dr != null)
                    {
                        foreach (DataColumn dc in dr.Table.Columns)
                        {
                            if (dc.DataType != typeof(Geometry))
                            {
                                if (dfirst)
                                    dfirst = false;
                                else
                                    tw.Write(',');
                                tw.Write(Environment.NewLine);
                                tw.Write(@"""");
                                tw.Write(dc.ColumnName);
                                tw.Write(@""" : ");
                                tw.Write(NumberFormatter.ToJsonString(dr[dc]));
                            }
                        }
                    }
                    tw.Write(Environment.NewLine);
                    tw.Write("}");
                    tw.Write(Environment.NewLine);
                    tw.Write("}");
                }
            }

            tw.Write(" ]");
            tw.Write(Environment.NewLine);
        }

        #endregion

        #region GeoJSON

        /// <summary>
        /// filter is a DataTable.Select expression, and an empty filter takes all live rows.
        /// startIndex and count page through the result as described on the TextWriter overload.
        /// </summary>
        static public void ToGeoJsonArray(this DataTable dt, StringBuilder sb, string filter="", int startIndex = 0, int count = 0)
        {
            StringWriter sw = new StringWriter(sb);
            ToGeoJsonArray(dt, sw, filter, startIndex, count);
            sw.Flush();
        }

        /// <summary>
        /// Like the StringBuilder overload, but the writer is flushed and not disposed, so the
        /// caller's stream stays open.
        /// </summary>
        static public void ToGeoJsonArray(this DataTable dt, Stream stream, string filter, int startIndex = 0, int count = 0)
        {
            StreamWriter sw = new StreamWriter(stream);
            ToGeoJsonArray(dt, sw, filter, startIndex, count);
            sw.Flush();
        }

        /// <summary>
        /// Equivalent to the paged overload with startIndex 0 and count 0, which writes the whole
        /// filtered set.
        /// </summary>
        static public void ToGeoJsonArray(this DataTable dt, Stream stream, string filter)
        {
            StreamWriter sw = new StreamWriter(stream);
            ToGeoJsonArray(dt, sw, filter);
            sw.Flush();
        }

        /// <summary>
        /// count works as an end position, not a length: the rows taken are those from startIndex
        /// up to, but not including, count. With 50 rows, startIndex 10 and count 0, count becomes
        /// 50 and Take(40) yields rows 10 to 49. With startIndex 10 and count 20, Take(10) yields
        /// rows 10 to 19.
        /// </summary>
        static public void ToGeoJsonArray(this DataTable dt, TextWriter tw, string filter="", int startIndex = 0, int count = 0)
        {
            if (String.IsNullOrEmpty(filter))
            {
                if (count == 0)
                    count = dt.Rows.Count;
                // The AsEnumerable extension in this class already drops deleted and detached
                // rows, so Skip counts only live rows.
                ToGeoJsonArray(dt.AsEnumerable().Skip(startIndex).Take(count - startIndex), tw);
            }
            else
            {
                // Paging is applied to the rows that match the filter, not to their positions in
                // the table.
                DataRow[] selt = dt.Select(filter);
                if (count == 0)
                    count = selt.Count();
                ToGeoJsonArray(selt.Skip(startIndex).Take(count - startIndex), tw);
            }
        }

        /// <summary>
        /// Writes the same Feature layout as ToWebGLJsonArray, but the geometry comes from
        /// ToGeoJSON and the property keys are JSON-escaped through NumberFormatter.ToJsonString.
        /// The rows may come from any table, and they are read in the order given.
        /// </summary>
        static public void ToGeoJsonArray(IEnumerable<DataRow> rows, TextWriter tw)
        {
            tw.Write("[");
            bool first = true;
            // -2 means "not looked up yet". The geometry column index is taken from the first live
            // row's table, because there is no table argument, and every later row is assumed to
            // come from that same table. -1 means the table has no Geometry column.
            int gcol = -2;
            Geometry g;
            foreach (var dr in rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    if (!first)
                        tw.Write(", ");
                    else
                        first = false;
                    tw.Write(Environment.NewLine);

                    if (gcol == -2)
                        gcol = GeoColumnIndex(dr.Table);
                    if (gcol != -1)
                    {
                        if (dr[gcol] != DBNull.Value)
                            g = dr[gcol] as Geometry;
                        else
                            g = Geometry.Null;
                    }
                    else
                        g = Geometry.Null;

                    tw.Write(@"{ ""type"": ""Feature"",");
                    tw.Write(Environment.NewLine);
                    tw.Write(@"""geometry"": ");
                    tw.Write(g.ToGeoJSON());
                    tw.Write(',');
                    tw.Write(Environment.NewLine);

                    tw.Write(@"""properties"": ");
                    DataRowToJson(tw, dr);

                    tw.Write(Environment.NewLine);
                    tw.Write("}");
                }
            }

            tw.Write(" ]");
            tw.Write(Environment.NewLine);
        }

        /// <summary>
        /// Writes one row's non-Geometry columns as a JSON object. Keys and values both go through
        /// NumberFormatter.ToJsonString, and a comma is written before every pair except the first.
        /// A null row gives an empty object.
        /// </summary>
        static private void DataRowToJson(TextWriter tw, DataRow dr)
        {
            tw.Write(@"{ ");
            bool dfirst = true;
            if (dr != null)
            {
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dc.DataType != typeof(Geometry))
                    {
                        if (dfirst)
                            dfirst = false;
                        else
                            tw.Write(',');
                        tw.Write(Environment.NewLine);
                        tw.Write(NumberFormatter.ToJsonString(dc.ColumnName));
                        tw.Write(@" : ");
                        tw.Write(NumberFormatter.ToJsonString(dr[dc]));
                    }
                }
            }
            tw.Write(Environment.NewLine);
            tw.Write("}");
        }

        /// <summary>
        /// Appends a FeatureCollection object, the features array wrapped in a type/features
        /// envelope, to the caller's StringBuilder.
        /// </summary>
        static public void ToGeoJsonCollection(this DataTable dt, StringBuilder sb)
        {
            var sw = new StringWriter(sb);
            ToGeoJsonCollection(dt, sw);
            sw.Flush();
        }

        /// <summary>
        /// The writer is flushed and not disposed, so the caller's stream stays open for further
        /// writes.
        /// </summary>
        static public void ToGeoJsonCollection(this DataTable dt, Stream st)
        {
            var sw = new StreamWriter(st);
            ToGeoJsonCollection(dt, sw);
            sw.Flush();
        }

        /// <summary>
        /// Writes {"type": "FeatureCollection", "features": [ ... ]}. The features are built
        /// exactly as in ToGeoJsonArray: the first Geometry column is used, Geometry.Null stands in
        /// for missing geometry, and property keys are escaped. There is no filter or paging here;
        /// every live row is written.
        /// </summary>
        static public void ToGeoJsonCollection(this DataTable dt, TextWriter tw)
        {
            tw.Write("{");
            tw.Write(Environment.NewLine);
            tw.Write(@"""type"": ""FeatureCollection"",");
            tw.Write(Environment.NewLine);
            tw.Write(@"""features"": [ ");

            bool first = true;
            var gcol = GeoColumnIndex(dt);
            Geometry g;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    if (!first)
                        tw.Write(", ");
                    else
                        first = false;
                    tw.Write(Environment.NewLine);
                    if (gcol != -1)
                    {
                        if (dr[gcol] != DBNull.Value)
                            g = dr[gcol] as Geometry;
                        else
                            g = Geometry.Null;
                    }
                    else
                        g = Geometry.Null;

                    tw.Write(@"{ ""type"": ""Feature"",");
                    tw.Write(Environment.NewLine);
                    tw.Write(@"""geometry"": ");
                    tw.Write(g.ToGeoJSON());
                    tw.Write(',');
                    tw.Write(Environment.NewLine);

                    tw.Write(@"""properties"": { ");
                    bool dfirst = true;
                    if (dr != null)
                    {
                        foreach (DataColumn dc in dr.Table.Columns)
                        {
                            if (dc.DataType != typeof(Geometry))
                            {
                                if (dfirst)
                                    dfirst = false;
                                else
                                    tw.Write(',');
                                tw.Write(Environment.NewLine);
                                tw.Write(NumberFormatter.ToJsonString(dc.ColumnName));
                                tw.Write(@" : ");
                                tw.Write(NumberFormatter.ToJsonString(dr[dc]));
                            }
                        }
                    }
                    tw.Write(Environment.NewLine);
                    tw.Write("}");
                    tw.Write(Environment.NewLine);
                    tw.Write("}");
                }
            }

            tw.Write(" ]");
            tw.Write(Environment.NewLine);
            tw.Write("}");
        }

        #endregion

        /// <summary>
        /// Returns deflt, which is null unless given, when the node lacks the attribute. An
        /// attribute that is present but empty returns "".
        /// </summary>
        static private string Attribute(XmlNode xn, string attr, string deflt = null)
        {
            XmlAttribute xa = xn.Attributes[attr];
            if (xa == null)
                return deflt;
            return xa.Value;
        }

        /// <summary>
        /// Text form used for XML values. Geometry is written as hexadecimal, and DateTime as the
        /// Int64 from ToBinary, which keeps the Kind. double, float and decimal go through
        /// NumberFormatter.ToString. Anything else uses ToString, so it reads back only if Decode
        /// handles its type.
        /// </summary>
        static private string Encode(Type type, object obj)
        {
            if (type == typeof(Geometry))
                return (obj as Geometry).ToHexadecimal();
            if (type == typeof(DateTime))
                return Convert.ToDateTime(obj).ToBinary().ToString();
            if (type == typeof(double))
                return NumberFormatter.ToString(obj);
            if (type == typeof(float))
                return NumberFormatter.ToString(obj);
            if (type == typeof(decimal))
                return NumberFormatter.ToString(obj);
            return obj.ToString();
        }

        /// <summary>
        /// A cell written with the null="t" attribute, or with any other attribute, decodes to
        /// null. Only cells with no attributes are parsed from their inner text.
        /// </summary>
        static private object Decode(Type type, XmlNode n)
        {
            if (n.Attributes.Count > 0)
                return null;
            return Decode(type, n.InnerText);
        }

        /// <summary>
        /// Parses XML text back into a value of the column type. Failed TryParse calls are ignored,
        /// so text that does not parse gives 0, or a DateTime built from 0. Types not listed, such
        /// as bool or Guid, and a null type all decode to DBNull.Value.
        /// </summary>
        static private object Decode(Type type, string st)
        {
            if (type == typeof(Geometry))
                return Geometry.FromHex(st);
            if (type == typeof(string))
                return st;
            // Reverses the DateTime.ToBinary Int64 that Encode writes.
            if (type == typeof(DateTime))
            {
                long s;
                long.TryParse(st, out s);
                return DateTime.FromBinary(s);
            }
            if (type == typeof(double))
            {
                double d;
                NumberFormatter.TryParse(st, out d);
                return d;
            }
            if (type == typeof(float))
            {
                double d;
                NumberFormatter.TryParse(st, out d);
                return (float)d;
            }
            // The decimal text is parsed as a double and then cast, so the result has double
            // precision.
            if (type == typeof(decimal))
            {
                double d;
                NumberFormatter.TryParse(st, out d);
                return (decimal)d;
            }
            if (type == typeof(long))
            {
                long v;
                long.TryParse(st, out v);
                return v;
            }
            if (type == typeof(int))
            {
                int v;
                int.TryParse(st, out v);
                return v;
            }
            if (type == typeof(short))
            {
                short v;
                short.TryParse(st, out v);
                return v;
            }
            if (type == typeof(byte))
            {
                byte v;
                byte.TryParse(st, out v);
                return v;
            }
            if (type == typeof(ulong))
            {
                ulong v;
                ulong.TryParse(st, out v);
                return v;
            }
            if (type == typeof(uint))
            {
                uint v;
                uint.TryParse(st, out v);
                return v;
            }
            if (type == typeof(ushort))
            {
                ushort v;
                ushort.TryParse(st, out v);
                return v;
            }
            if (type == typeof(sbyte))
            {
                sbyte v;
                sbyte.TryParse(st, out v);
                return v;
            }

            return DBNull.Value;
        }
        
        /// <summary>
        /// Rebuilds a table from the &lt;table&gt; element written by WriteDataSourceXml. Existing
        /// rows and columns are removed first. Each &lt;column&gt; becomes a DataColumn, and a
        /// missing attribute falls back to the same default the writer leaves out: allownull true,
        /// maxlength -1 and autoincrementstep 1. Each &lt;r&gt; is then added and has its row state
        /// restored from its s attribute.
        /// </summary>
        public static void ReadDataSourceXml(this DataTable dt, XmlNode xn)
        {
            if (xn.Name != "table")
                throw new SpatialVUException("Expected table node in DataTable reading from XML");

            dt.TableName = Attribute(xn, "name", "");

            // Rows must be cleared before columns, and a key or constraint on the old columns can
            // make the column removal throw.
            dt.Rows.Clear();
            dt.Columns.Clear();
            DataColumn dc;

            List<DataColumn> tableKeys = new List<DataColumn>();

            foreach (XmlNode cn in xn.SelectNodes("columns/column"))
            {
                string dt_type = Attribute(cn, "datatype", "");
                // Stored type names that contain this namespace prefix are rewritten to
                // BrireLix.Spatial before they are resolved.
                if (dt_type.Contains("Diamond.Spatial.SpatialVU"))
                {
                    dt_type = dt_type.Replace("Diamond.Spatial.SpatialVU", "BrireLix.Spatial");
                }

                // Type.GetType with throwOnError false returns null for a name it cannot resolve.
                // That case is reported by the explicit throw below instead.
                Type t = Type.GetType(dt_type, false);
                string expr = Attribute(cn, "expression", "");
                if (t == null)
                    throw new SpatialVUException("Unable to resolve type: " + dt_type + " In loading datatable");
                dc = new DataColumn(Attribute(cn, "name", ""), t, expr);
                dc.AutoIncrement = XmlHelper.AttributeBool(cn, "autoincrement", false);
                dc.AutoIncrementSeed = XmlHelper.AttributeInt(cn, "autoincrementseed", 0);
                dc.AutoIncrementStep = XmlHelper.AttributeInt(cn, "autoincrementstep", 1);
                dc.AllowDBNull = XmlHelper.AttributeBool(cn, "allownull", true);
                // Default values are stored in the defaultvalue attribute as Encode text, so they
                // are read back with the column's own DataType.
                if (XmlHelper.AttributeBool(cn, "hasdefaultvalue", false))
                    dc.DefaultValue = Decode(dc.DataType, XmlHelper.Attribute(cn, "defaultvalue", ""));

                dc.MaxLength = XmlHelper.AttributeInt(cn, "maxlength", -1);
                // Expression columns are already read-only, so the readonly attribute is applied
                // only to plain columns.
                if (string.IsNullOrEmpty(dc.Expression))
                    dc.ReadOnly = XmlHelper.AttributeBool(cn, "readonly", false);
                dc.Unique = XmlHelper.AttributeBool(cn, "unique", false);
                if (XmlHelper.AttributeBool(cn, "key", false))
                    tableKeys.Add(dc);

                // An extended property with no type attribute is treated as System.String. A value
                // written with type "null" resolves to no type, so Decode returns DBNull.Value for
                // it.
                foreach (XmlNode en in cn.SelectNodes("extendedproperties/property"))
                {
                    object v = Decode(Type.GetType(XmlHelper.Attribute(en, "type", "System.String")),
                        XmlHelper.InnerText(en, "", ""));
                    dc.ExtendedProperties[XmlHelper.Attribute(en, "name", "")] = v;
                }

                dt.Columns.Add(dc);
            }
            // The primary key is set before any data is loaded, so the incoming rows are checked
            // against it as they are added.
            dt.PrimaryKey = tableKeys.ToArray();

            int columns = dt.Columns.Count;
            object[] ivals = new object[columns];
            // BeginLoadData suspends notifications, index upkeep and constraint checks until
            // EndLoadData, which speeds up the bulk add.
            dt.BeginLoadData();
            int i, j;
            int k = 0;
            DataRow dr;
            string st;
            XmlNode yn;
            // Child <c> nodes are read by position. The first set of columns holds the current
            // values, or the original values for "d" and "m" rows. A modified row carries a second
            // set of columns with its current values.
            foreach (XmlNode n in xn.SelectNodes("data/r"))
            {
                try
                {
                    for (i = 0; i < columns; i++)
                    {
                        // A row with fewer child nodes than the table has columns makes
                        // ChildNodes[i] return null. Decode then fails, and the catch reports the
                        // node index.
                        yn = n.ChildNodes[i];
                        ivals[i] = Decode( dt.Columns[i].DataType, yn);
                    }
                    // The row starts in the Added state, and the s attribute decides what happens
                    // next.
                    dr = dt.Rows.Add(ivals);
                    st = XmlHelper.Attribute(n, "s", "");
                    // "d": AcceptChanges turns the loaded values into the original version, and
                    // Delete then marks the row Deleted. This reproduces a deleted row that keeps
                    // its original values.
                    if (st == "d")
                    {
                        dr.AcceptChanges();
                        dr.Delete();
                    }
                    else if (st == "m")
                    {
                        // "m": the second set of nodes holds the current values. After
                        // AcceptChanges has fixed the first set as the original values, assigning
                        // ItemArray leaves the row in the Modified state with both versions.
                        for (j = 0; j < columns; j++)
                        {
                            yn = n.ChildNodes[j + columns];
                            ivals[j] = Decode(dt.Columns[j].DataType, yn);
                        }
                        dr.AcceptChanges();
                        dr.ItemArray = ivals;
                    }
                    else if (st == "a"){}
                    else
                    {
                        // No s attribute, or any other value, means the row was unchanged, so
                        // AcceptChanges makes it Unchanged. "a" skips this and leaves the row
                        // Added.
                        dr.AcceptChanges();
                    }
                }
                catch (Exception ex)
                {
                    // The message includes the zero-based index of the <r> node being read,
                    // counting every node tried so far.
                    throw new SpatialVUException(String.Format("Error loading data from XML (Node {0}): {1}", k, ex.Message));
                }
                k++;
            }
            dt.EndLoadData();
        }

        /// <summary>
        /// Save datatable structure and data to an XmlWriter
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="xw"></param>
        /// <param name="rows">Number of rows to save</param>
        /// <param name="page">Start of block 0..n based on rows</param>
        /// <param name="excludeGeometries">Don't save geometries</param>
        public static void WriteDataSourceXml(this DataTable dt, XmlWriter xw, int rows=0, int page=0, bool excludeGeometries=false)
        {
            // Only attributes that differ from the reader's defaults are written, so a plain
            // column carries just name and datatype. The datatype is FullName without an assembly,
            // which Type.GetType resolves only for types in mscorlib or the calling assembly.
            xw.WriteStartElement("table");
            xw.WriteAttributeString("name", dt.TableName);
            xw.WriteStartElement("columns");
            foreach (DataColumn dc in dt.Columns)
            {
                // A skipped Geometry column is also left out of every <r> below, so the column
                // list and the cell positions still line up when read back.
                if (excludeGeometries && dc.DataType == typeof(Geometry))
                    continue;
                xw.WriteStartElement("column");
                xw.WriteAttributeString("name", dc.ColumnName);
                xw.WriteAttributeString("datatype", dc.DataType.FullName);
                if (!string.IsNullOrEmpty(dc.Expression))
                    xw.WriteAttributeString("expression", dc.Expression);
                if (dc.AutoIncrement)
                {
                    xw.WriteAttributeString("autoincrement", dc.AutoIncrement.ToString());
                    xw.WriteAttributeString("autoincrementseed", dc.AutoIncrementSeed.ToString());
                    xw.WriteAttributeString("autoincrementstep", dc.AutoIncrementStep.ToString());
                }
                if (!dc.AllowDBNull)
                    xw.WriteAttributeString("allownull", dc.AllowDBNull.ToString());
                if (dc.DefaultValue != null && dc.DefaultValue != DBNull.Value)
                {
                    xw.WriteAttributeString("hasdefaultvalue", "True");
                    xw.WriteAttributeString("defaultvalue", Encode(dc.DataType, dc.DefaultValue));
                }
                if (dc.MaxLength != -1)
                    xw.WriteAttributeString("maxlength", dc.MaxLength.ToString());
                if (dc.ReadOnly)
                    xw.WriteAttributeString("readonly", dc.ReadOnly.ToString());
                if (dc.Unique)
                    xw.WriteAttributeString("unique", dc.Unique.ToString());
                // Primary key columns get key="True", and the reader collects them into PrimaryKey
                // in column order.
                if (dt.PrimaryKey.Contains(dc))
                    xw.WriteAttributeString("key", true.ToString());
                // Each extended property is written with its value type's FullName, or "null" with
                // no text when the value is null.
                if (dc.ExtendedProperties.Count > 0)
                {
                    xw.WriteStartElement("extendedproperties");
                    foreach (string key in dc.ExtendedProperties.Keys)
                    {
                        xw.WriteStartElement("property");
                        xw.WriteAttributeString("name", key);
                        object val = dc.ExtendedProperties[key];
                        Type vt = null;
                        if (val != null)
                            vt = val.GetType();
                        xw.WriteAttributeString("type", vt != null ? vt.FullName : "null");
                        if (vt != null)
                            xw.WriteString(Encode(vt, val));
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteStartElement("data");
            int columns = dt.Columns.Count;
            // rows is the page size and page is the zero-based page number, e.g. rows 100 and page
            // 2 write rows 200 to 299. rows 0 writes the whole table from the start, whatever page
            // is.
            int offset = (rows > 0 && page > 0) ? rows * page : 0;
            // The end is capped at the row count, so the last page may be short. Deleted rows
            // count toward the page because they are written too.
            for ( int r = offset; r < ( rows == 0 ? dt.Rows.Count : Math.Min(dt.Rows.Count, offset + rows)); r++ )
            {
                var dr = dt.Rows[r];
                if (dr.RowState != DataRowState.Detached)
                {
                    xw.WriteStartElement("r");
                    // The row state is stored in the s attribute: d, a or m. Unchanged rows have
                    // no attribute, which the reader treats as Unchanged.
                    if (dr.RowState == DataRowState.Deleted)
                        xw.WriteAttributeString("s", "d");
                    else if (dr.RowState == DataRowState.Added)
                        xw.WriteAttributeString("s", "a");
                    else if (dr.RowState == DataRowState.Modified)
                        xw.WriteAttributeString("s", "m");
                    // Deleted and modified rows first write their Original version, the only
                    // version a deleted row still has.
                    if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Modified)
                    {
                        for (int c = 0; c < columns; c++)
                        {
                            Type st = dt.Columns[c].DataType;
                            if (!excludeGeometries || st != typeof(Geometry))
                            {
                                xw.WriteStartElement("c");
                                object v = dr[c, DataRowVersion.Original];
                                if (v == null || v == DBNull.Value)
                                    xw.WriteAttributeString("null", "t");
                                else
                                    xw.WriteValue(Encode(st, v));
                                xw.WriteEndElement();
                            }
                        }
                    }
                    // Every row that is not deleted then writes its current values, so a modified
                    // row has two sets of cells.
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        for (int c = 0; c < columns; c++)
                        {
                            Type dt_type = dt.Columns[c].DataType;
                            if (!excludeGeometries || dt_type != typeof(Geometry))
                            {
                                xw.WriteStartElement("c");
                                object v = dr[c];
                                if (v == null || v == DBNull.Value)
                                    xw.WriteAttributeString("null", "t");
                                else
                                    xw.WriteValue(Encode(dt_type, v));
                                xw.WriteEndElement();
                            }
                        }
                    }
                    xw.WriteEndElement();
                }
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Read the table including data written in blocks of about 1M in chunks.
        /// The binary image is much shorter and 
        /// loads much faster.  
        /// Node name is tableBinary
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="xn"></param>
        public static void ReadDataSourceXmlBinaryBlocks(this DataTable dt, XmlNode xn)
        {
            // Reads a <tableBinary> element written by WriteDataSourceXmlBinaryBlocks. Its child
            // nodes feed a ChunkedStream, and the bytes are parsed by ReadBinary. The table name
            // comes from inside the binary image, not from the name attribute.
            if (xn.Name != "tableBinary")
                throw new SpatialVUException("Expected tableBinary node in DataTable reading from XML binary chunks");

            // The chunk size and count passed here match the ones used by the writer below.
            using (ChunkedStream cs = new ChunkedStream(1024000, 16))
            {
                cs.NodeList = xn.ChildNodes;
                using (BinaryReader br = new BinaryReader(cs))
                {
                    ReadBinary(dt, br);
                }
            }
        }

        /// <summary>
        /// Writes the table's binary image through a ChunkedStream into the XmlWriter. The name
        /// attribute is only descriptive, because the reader takes the name from the image. The
        /// stream is flushed after the BinaryWriter's block so that its last buffered chunk is
        /// emitted before the element closes.
        /// </summary>
        public static void WriteDataSourceXmlBinaryBlocks(this DataTable dt, XmlWriter xw)
        {
            xw.WriteStartElement("tableBinary");
            xw.WriteAttributeString("name", dt.TableName);
            using (ChunkedStream cs = new ChunkedStream(1024000, 16))
            {
                cs.Writer = xw;
                using (BinaryWriter bw = new BinaryWriter(cs))
                    WriteBinary(dt, bw);
                // flush buffer
                cs.Flush();
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// Write a binary dataset object
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="bw"></param>
        public static void WriteBinary(this DataSet ds, BinaryWriter bw)
        {
            // Image layout: the signature string, the version Int32 and the table count, followed
            // by each table's own signed image in Tables order.
            bw.Write(BinarySignatureDS);
            bw.Write(BinaryVersionDS);
            bw.Write(ds.Tables.Count);
            foreach (DataTable dt in ds.Tables)
                dt.WriteBinary(bw);
        }

        /// <summary>
        /// Read a binary dataset object
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="br"></param>
        public static void ReadBinary(this DataSet ds, BinaryReader br)
        {
            // Clear empties the existing tables' rows but leaves the tables in place. A table read
            // from the image whose name is already present makes Tables.Add throw.
            var s = br.ReadString();
            if ( s != BinarySignatureDS)
                throw new SpatialVUException("Invalid binary dataset source");
            ds.Clear();
            // The version is read to advance the stream but is not used.
            int version = br.ReadInt32();
            int tables = br.ReadInt32();
            for (int i = 0; i < tables; i++)
            {
                DataTable dt = new DataTable();
                dt.ReadBinary(br);
                ds.Tables.Add(dt);
            }
        }

        /// <summary>
        /// The BinaryWriter is disposed before ToArray, which closes the MemoryStream. ToArray
        /// still returns the contents of a closed MemoryStream.
        /// </summary>
        public static byte[] ToBinary(this DataSet ds)
        {
            MemoryStream ms = new MemoryStream();
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                ds.WriteBinary(bw);
                bw.Flush();
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Reads the buffer as a DataSet image written by ToBinary or WriteBinary. ReadBinary
        /// throws if the signature does not match.
        /// </summary>
        public static void FromBinary(this DataSet ds, byte[] buffer)
        {
            MemoryStream ms = new MemoryStream(buffer);
            ms.Position = 0;
            using (BinaryReader br = new BinaryReader(ms))
            {
                ds.ReadBinary(br);
            }
        }

        /// <summary>
        /// Each value starts with a Boolean null flag: true means null or DBNull, and nothing
        /// follows. Otherwise the payload depends on the type. Types not listed, such as bool or
        /// Guid, write only the false flag, and Decode reads them back as DBNull without consuming
        /// anything more.
        /// </summary>
        static private void Encode(Type type, object obj, BinaryWriter bw)
        {
            if (obj == null || obj == DBNull.Value)
            {
                bw.Write(true);
                return;
            }
            bw.Write(false);
            // The Geometry branch tests the value itself, not the declared type. It writes the
            // extended OGC form followed by the geometry's attributes, and Decode reads them back
            // in the same two steps.
            Geometry g = obj as Geometry;
            if ( g != null)
            {
                OGCBinaryWriter obw = new OGCBinaryWriter(bw, OGCBinaryWriter.RepresentationType.Extended);
                g.WriteOGC(obw);
                obw.WriteAttributes(g);
                return;
            }
            // IBinarySerialize values write themselves. Decode creates them through
            // Activator.CreateInstance, so such a type needs a public parameterless constructor.
            if (typeof(IBinarySerialize).IsAssignableFrom(type))
            {
                (obj as IBinarySerialize).Write(bw);
                return;
            }
            if (type == typeof(DateTime))
            {
                bw.Write(Convert.ToDateTime(obj).ToBinary());
                return;
            }
            if (type == typeof(TimeSpan))
            {
                bw.Write(((TimeSpan)obj).Ticks);
                return;
            }
            if (type == typeof(string))
            {
                bw.Write(obj as string);
                return;
            }
            if (type == typeof(double))
            {
                bw.Write(Convert.ToDouble(obj));
                return;
            }
            if (type == typeof(float))
            {
                bw.Write(Convert.ToSingle(obj));
                return;
            }
            if (type == typeof(decimal))
            {
                bw.Write(Convert.ToDecimal(obj));
                return;
            }
            if (type == typeof(long))
            {
                bw.Write(Convert.ToInt64(obj));
                return;
            }
            if (type == typeof(int))
            {
                bw.Write(Convert.ToInt32(obj));
                return;
            }
            if (type == typeof(short))
            {
                bw.Write(Convert.ToInt16(obj));
                return;
            }
            if (type == typeof(byte))
            {
                bw.Write(Convert.ToByte(obj));
                return;
            }
            if (type == typeof(ulong))
            {
                bw.Write(Convert.ToUInt64(obj));
                return;
            }
            if (type == typeof(uint))
            {
                bw.Write(Convert.ToUInt32(obj));
                return;
            }
            if (type == typeof(ushort))
            {
                bw.Write(Convert.ToUInt16(obj));
                return;
            }
            if (type == typeof(sbyte))
            {
                bw.Write(Convert.ToSByte(obj));
                return;
            }
            // A byte array is written as an Int32 length followed by the raw bytes, e.g. {1,2,3}
            // becomes 3 and then 01 02 03.
            if (type == typeof(byte[]))
            {
                var v = obj as byte[];
                bw.Write(v.Length);
                bw.Write(v);
                return;
            }
        }

        /// <summary>
        /// Reads one value in the order Encode wrote it: the null flag first, then the payload
        /// chosen by the column or property type. The branch order matches Encode, Geometry before
        /// IBinarySerialize, so a type that matches both is read the way it was written.
        /// </summary>
        static private object Decode(Type type, BinaryReader br)
        {
            Geometry g;
            if (br.ReadBoolean())
                return DBNull.Value;
            if (typeof(Geometry).IsAssignableFrom(type))
            {
                OGCBinaryReader obr = new OGCBinaryReader(br, false);
                g = Geometry.ReadGeometryOGC(obr);
                obr.ReadAttributes(g);
                return g;
            }
            if (typeof(IBinarySerialize).IsAssignableFrom(type))
            {
                IBinarySerialize o = Activator.CreateInstance(type) as IBinarySerialize;
                o.Read(br);
                return o;
            }
            if (type == typeof(string))
                return br.ReadString();
            if (type == typeof(DateTime))
                return DateTime.FromBinary(br.ReadInt64());
            if (type == typeof(TimeSpan))
                return TimeSpan.FromTicks(br.ReadInt64());
            if (type == typeof(double))
                return br.ReadDouble();
            if (type == typeof(float))
                return br.ReadSingle();
            if (type == typeof(decimal))
                return br.ReadDecimal();
            if (type == typeof(long))
                return br.ReadInt64();
            if (type == typeof(int))
                return br.ReadInt32();
            if (type == typeof(short))
                return br.ReadInt16();
            if (type == typeof(byte))
                return br.ReadByte();
            if (type == typeof(ulong))
                return br.ReadUInt64();
            if (type == typeof(uint))
                return br.ReadUInt32();
            if (type == typeof(ushort))
                return br.ReadUInt16();
            if (type == typeof(sbyte))
                return br.ReadSByte();
            if (type == typeof(byte[]))
            {
                int count = br.ReadInt32();
                return br.ReadBytes(count);
            }
            // An unhandled type has no payload in the stream, so returning here keeps the reader
            // aligned.
            return DBNull.Value;
        }

        /// <summary>
        /// Read a binary image of the table including properties and data
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="br"></param>
        public static void ReadBinary(this DataTable dt, BinaryReader br)
        {
            // Rebuilds a table from the image written by WriteBinary. Its structure is: signature,
            // version, name, table extended properties, column definitions, then the row count and
            // one state-tagged record per row. The primary key and the explicit read-only flags
            // are applied only after all rows are loaded, so loading is not blocked by them.
            var s = br.ReadString();
            if (s != BinarySignatureDT)
                throw new SpatialVUException("Invalid binary datatable source");
            // The old key is removed before Columns.Clear, because a column that belongs to the
            // primary key cannot be removed.
            dt.Clear();
            dt.PrimaryKey = new DataColumn[0];
            dt.Columns.Clear();
            int version = br.ReadInt32();
            dt.TableName = br.ReadString();
            dt.ExtendedProperties.Clear();
            DataColumn dc;
            int i, j;
            DataRow dr;
            List<DataColumn> tableKeys;
            List<DataColumn> readOnly;
            object[] ivals;

            string key;
            object v;
            string st;
            // Property type names are stored without the assembly version, so they resolve against
            // the assembly that is loaded at read time. "null" marks a null value with no payload.
            int props = br.ReadInt32();
            for (j = 0; j < props; j++)
            {
                key = br.ReadString();
                st = br.ReadString();
                v = null;
                if (st != "null")
                    v = Decode(Type.GetType(st), br);
                dt.ExtendedProperties[key] = v;
            }

            int columns = br.ReadInt32();
            tableKeys = new List<DataColumn>();
            readOnly = new List<DataColumn>();
            for (i = 0; i < columns; i++)
            {
                key = br.ReadString(); // column name
                st = br.ReadString(); // type name
                Type t = Type.GetType(st, false);
                string expr = br.ReadString();
                if (t == null)
                    throw new SpatialVUException("Unable to resolve type: " + st + " In loading datatable");
                dc = new DataColumn(key, t, expr);
                dc.AutoIncrement = br.ReadBoolean();
                dc.AutoIncrementSeed = br.ReadInt64();
                dc.AutoIncrementStep = br.ReadInt64();
                dc.AllowDBNull = br.ReadBoolean();
                // The flag written ahead of the default value says whether a default follows.
                // Without it the column keeps the DataColumn default.
                if (br.ReadBoolean())
                    dc.DefaultValue = Decode(dc.DataType, br);
                int ml = br.ReadInt32();
                // MaxLength is read for every column but applied only to string columns. Other
                // types always read back with the DataColumn default.
                if (t == typeof(string))
                    dc.MaxLength = ml;
                // Read-only columns are collected and flagged only at the end, so assigning
                // ItemArray during the load is not refused.
                var ro = br.ReadBoolean();
                if (ro || !string.IsNullOrEmpty(dc.Expression))
                    readOnly.Add(dc);
                dc.Unique = br.ReadBoolean();
                if (br.ReadBoolean())
                    tableKeys.Add(dc);

                int eprops = br.ReadInt32();
                object vv;
                for (j = 0; j < eprops; j++)
                {
                    key = br.ReadString();
                    st = br.ReadString();
                    vv = null;
                    if (st != "null")
                        vv = Decode(Type.GetType(st), br);
                    dc.ExtendedProperties[key] = vv;
                }
                dt.Columns.Add(dc);
            }

            ivals = new object[columns];
            dt.BeginLoadData();
            int rows = br.ReadInt32();
            for (j = 0; j < rows; j++)
            {
                // The row tag is "x" (skipped, with no values), "d", "a", "m" or "" for unchanged,
                // as written by WriteBinary.
                st = br.ReadString();
                if (st == "x")
                    continue;
                for (i = 0; i < columns; i++)
                    ivals[i] = Decode(dt.Columns[i].DataType, br);
                dr = dt.Rows.Add(ivals);
                // "d": the original values are loaded, then AcceptChanges followed by Delete
                // recreates a Deleted row that keeps them.
                if (st == "d")
                {
                    dr.AcceptChanges();
                    dr.Delete();
                }
                else if (st == "m")
                {
                    // "m": a second set of values follows with the current version, which becomes
                    // the row's current data after AcceptChanges.
                    for (i = 0; i < columns; i++)
                    {
                        v = Decode(dt.Columns[i].DataType, br);
                        // The explicit ReadOnly flags are not set yet, so only expression columns
                        // are read-only here. They get null, and their decoded value is dropped.
                        ivals[i] = dt.Columns[i].ReadOnly ? null : v;
                    }
                    dr.AcceptChanges();
                    dr.ItemArray = ivals;
                }
                else if (st == "a") {}
                else
                {
                    dr.AcceptChanges();
                }
            }
            // After EndLoadData the rows are final, so the primary key set next checks the loaded
            // data and throws on duplicate keys.
            dt.EndLoadData();
            dt.PrimaryKey = tableKeys.ToArray();
            foreach (DataColumn dco in readOnly)
                dco.ReadOnly = true;
        }

        private static string RemoveVersion(string st)
        {
            Regex r = new Regex("Version.*,");
            return r.Replace(st, "");
        }

        /// <summary>
        /// The layout must stay in step with ReadBinary field by field. Each column writes its
        /// name, the type name without version, the expression ("" when none), auto-increment
        /// settings, null permission, an optional default, MaxLength, ReadOnly, Unique, key
        /// membership and its extended properties.
        /// </summary>
        public static void WriteBinary(this DataTable dt, BinaryWriter bw)
        {
            bw.Write(BinarySignatureDT);
            bw.Write(BinaryVersionDT);
            bw.Write(dt.TableName);
            bw.Write(dt.ExtendedProperties.Count);
            foreach (string key in dt.ExtendedProperties.Keys)
            {
                bw.Write(key);
                object val = dt.ExtendedProperties[key];
                Type vt = null;
                if (val != null)
                    vt = val.GetType();

                // A null property value writes only the marker "null", with no type name and no
                // payload.
                bw.Write(vt != null ? RemoveVersion(vt.AssemblyQualifiedName) : "null");
                if (vt != null)
                    Encode(vt, val, bw);
            }
            bw.Write(dt.Columns.Count);
            foreach (DataColumn dc in dt.Columns)
            {
                bw.Write(dc.ColumnName);
                bw.Write(RemoveVersion(dc.DataType.AssemblyQualifiedName));
                if (!String.IsNullOrEmpty(dc.Expression))
                    bw.Write(dc.Expression);
                else
                    bw.Write("");
                bw.Write(dc.AutoIncrement);
                bw.Write(dc.AutoIncrementSeed);
                bw.Write(dc.AutoIncrementStep);
                bw.Write(dc.AllowDBNull);
                if (dc.DefaultValue != null && dc.DefaultValue != DBNull.Value)
                {
                    bw.Write(true);
                    Encode(dc.DataType, dc.DefaultValue, bw);
                }
                else
                    bw.Write(false);
                bw.Write(dc.MaxLength);
                bw.Write(dc.ReadOnly);
                bw.Write(dc.Unique);
                // Key membership is stored per column, and the reader rebuilds PrimaryKey from the
                // flagged columns in column order.
                bw.Write(dt.PrimaryKey.Contains(dc));
                bw.Write(dc.ExtendedProperties.Count);
                foreach (string key in dc.ExtendedProperties.Keys)
                {
                    bw.Write(key);
                    object val = dc.ExtendedProperties[key];
                    Type vt = null;
                    if (val != null)
                        vt = val.GetType();
                    bw.Write(vt != null ? RemoveVersion(vt.AssemblyQualifiedName) : "null");
                    if (vt != null)
                        Encode(vt, val, bw);
                }
            }
            int columns = dt.Columns.Count;
            // The count includes every row, and detached rows are written as "x" so that the count
            // still matches what the reader loops over.
            bw.Write(dt.Rows.Count);
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                var dr = dt.Rows[r];
                if (dr.RowState == DataRowState.Detached)
                    bw.Write("x");
                else
                {
                    if (dr.RowState == DataRowState.Deleted)
                        bw.Write("d");
                    else if (dr.RowState == DataRowState.Added)
                        bw.Write("a");
                    else if (dr.RowState == DataRowState.Modified)
                        bw.Write("m");
                    else
                        bw.Write("");
                    // Deleted and modified rows write their Original values first. Modified rows
                    // then also write their current values below, so a modified row has two value
                    // sets.
                    if (dr.RowState == DataRowState.Deleted ||
                        dr.RowState == DataRowState.Modified)
                    {
                        for (int c = 0; c < columns; c++)
                        {
                            Type dt_type = dt.Columns[c].DataType;
                            var v = dr[c, DataRowVersion.Original];
                            Encode(dt_type, v, bw);
                        }
                    }
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        for (int c = 0; c < columns; c++)
                        {
                            Type dt_type = dt.Columns[c].DataType;
                            var v = dr[c];
                            Encode(dt_type, v, bw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert the table including properties and data to a byte array
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static byte[] ToBinary(this DataTable dt)
        {
            // The writer is disposed before ToArray. MemoryStream.ToArray still works after the
            // stream is closed.
            MemoryStream ms = new MemoryStream();
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                dt.WriteBinary(bw);
                bw.Flush();
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Load a table from a binary image
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="buffer"></param>
        public static void FromBinary(this DataTable dt, byte[] buffer)
        {
            MemoryStream ms = new MemoryStream(buffer);
            ms.Position = 0;
            using (BinaryReader br = new BinaryReader(ms))
            {
                dt.ReadBinary(br);
            }
        }

        #endregion

        /// <summary>
        /// Return the mandatory geometry in a datarow
        /// </summary>
        /// <param name="dr"></param>
        /// <returns>Geometry or null</returns>
        public static Geometry GetGeometry(this DataRow dr)
        {
            // Uses the first Geometry-typed column only. A DBNull cell gives Geometry.Null, and a
            // table with no Geometry column gives null, which lets callers tell the two apart.
            DataTable dt = dr.Table;
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.DataType == typeof(Geometry))
                {
                    if (dr[dc] == DBNull.Value)
                        return Geometry.Null;
                    return dr[dc] as Geometry;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a cross table from three column indexes. Keys must be mutually comparable, such
        /// as all ints or all strings, because they are sorted. Rows are ordered by ascending row
        /// key and columns by descending column key.
        /// </summary>
        public static object[,] Pivot(this DataTable dt, int rowsVariable, int colsVariable, int valueVariable)
        {
            HashSet<object> rows = new HashSet<object>();
            HashSet<object> cols = new HashSet<object>();
            Dictionary<object, int> rowsIndex = new Dictionary<object, int>();
            Dictionary<object, int> colsIndex = new Dictionary<object, int>();

            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    object r = dr[rowsVariable];
                    object c = dr[colsVariable];
                    if (!rows.Contains((object)r))
                        rows.Add((object)r);
                    if (!cols.Contains((object)c))
                        cols.Add((object)c);
                }
            }

            var r0 = new List<object>(rows);
            var c0 = new List<object>(cols);

            r0.Sort();
            c0.Sort();

            // The reverse makes the column headers descend: column values 1, 3, 2 give a header
            // row of 3, 2, 1.
            c0.Reverse();

            int ri, ci;

            for (ri = 0; ri < r0.Count; ri++)
            {
                rowsIndex[r0[ri]] = ri;
            }
            for (ci = 0; ci < c0.Count; ci++)
            {
                colsIndex[c0[ci]] = ci;
            }

            // One extra row and column hold the headers: ret[0, j+1] is the j-th column key,
            // ret[i+1, 0] the i-th row key, and ret[0,0] stays null. For example, row keys A and B
            // with column keys 1 and 2 give a 3x3 array with ret[0,1]=2, ret[0,2]=1 and
            // ret[1,0]=A.
            object[,] ret = new object[r0.Count + 1, c0.Count + 1];
            foreach (var p in colsIndex)
                ret[0, p.Value + 1] = p.Key;
            foreach (var p in rowsIndex)
                ret[p.Value + 1, 0] = p.Key;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    object r = dr[rowsVariable];
                    object c = dr[colsVariable];
                    object v = dr[valueVariable];
                    int rin;
                    rowsIndex.TryGetValue(r, out rin);
                    int cin;
                    colsIndex.TryGetValue(c, out cin);
                    // When several rows share the same row and column key, the last one read wins.
                    // A pair that no row has stays null.
                    ret[rin + 1, cin + 1] = v;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds _1, _2 and so on until the name is free: if Name and Name_1 exist, the result is
        /// Name_2. Contains uses the column collection's case-insensitive lookup.
        /// </summary>
        public static string MakeColumname(this DataTable dt, string name)
        {
            if (!dt.Columns.Contains(name))
                return name;
            int n = 1;
            string nn;
            do
            {
                nn = name + "_" + n.ToString();
                n++;
            }
            while (dt.Columns.Contains(nn));
            return nn;
        }

        /// <summary>
        /// The prefix is stored as an extended property, so the XML and binary writers save it
        /// along with the table.
        /// </summary>
        public static void SetColumnsPrefix(this DataTable dt, string pfx)
        {
            dt.ExtendedProperties["ColumnPrefix"] = pfx;
        }

        /// <summary>
        /// An unset prefix reads as "".
        /// </summary>
        public static string GetColumnPrefix(this DataTable dt)
        {
            object o = dt.ExtendedProperties["ColumnPrefix"];
            if (o == null)
                o = "";
            return o.ToString();
        }

        /// <summary>
        /// Adding a table that is already in ds does nothing. A different table with the same name
        /// is first detached through RemoveFromDataSet, together with its relations and the foreign
        /// keys that point to it, and then replaced.
        /// </summary>
        public static void AddTable(this DataSet ds, DataTable dt)
        {
            if (dt.DataSet == ds)
                return;
            if (ds.Tables.Contains(dt.TableName))
                ds.Tables[dt.TableName].RemoveFromDataSet();
            ds.Tables.Add(dt);
        }

        /// <summary>
        /// Appends "1" until the name is free and renames dt in place: "Roads" becomes "Roads1",
        /// then "Roads11" if "Roads1" is taken as well.
        /// </summary>
        public static void AddTableMakeNameUnique(this DataSet ds, DataTable dt)
        {
            if (dt.DataSet == ds)
                return;
            while (ds.Tables.Contains(dt.TableName))
                dt.TableName += "1";
            ds.Tables.Add(dt);
        }

        /// <summary>
        /// Remove from parent dataset and child relationships
        /// </summary>
        /// <param name="dt"></param>
        public static void RemoveFromDataSet(this DataTable dt)
        {
            // A child table may hold a constraint named after a relation, and such constraints are
            // removed before the relations are cleared.
            foreach (DataRelation cr in dt.ChildRelations)
            {
                if (cr.ChildTable.Constraints.Contains(cr.RelationName))
                    cr.ChildTable.Constraints.Remove(cr.RelationName);
            }
            dt.ChildRelations.Clear();
            dt.ParentRelations.Clear();

            if (dt.DataSet != null)
            {
                // The lock is on the DataSet object, so it excludes only other code that also
                // locks that DataSet.
                lock (dt.DataSet)
                {
                    foreach (DataTable odt in dt.DataSet.Tables)
                    {
                        if (odt != dt)
                        {
                            ForeignKeyConstraint fkc = null;
                            // Other tables' foreign keys that point at dt are searched, and the
                            // loop stops at the first match in each table.
                            foreach (object c in odt.Constraints)
                            {
                                var fc = c as ForeignKeyConstraint;
                                if (fc != null && fc.RelatedTable == dt)
                                {
                                    fkc = fc;
                                    break;
                                }
                            }
                            if (fkc != null)
                                odt.Constraints.Remove(fkc);
                        }
                    }
                    dt.Constraints.Clear();
                    dt.DataSet.Tables.Remove(dt);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first Geometry-typed column, or -1 when there is none.
        /// </summary>
        public static int GeoColumnIndex(this DataTable dt)
        {
            for (int i = 0; i < dt.Columns.Count; i++)
                if (dt.Columns[i].DataType == typeof(Geometry))
                    return i;
            return -1;
        }

        /// <summary>
        /// Deferred enumeration over live rows. Tables without a Geometry column yield nothing,
        /// while DBNull cells yield Geometry.Null instances, because only a null result from
        /// GetGeometry is skipped.
        /// </summary>
        public static IEnumerable<Geometry> AllGeometries(this DataTable dt)
        {
            var en = dt.AsEnumerable();
            foreach (var dr in en)
            {
                if (dr.RowState != DataRowState.Detached && dr.RowState != DataRowState.Deleted)
                {
                    Geometry g = GetGeometry(dr);
                    if (g != null)
                        yield return g;
                }
            }
        }

        /// <summary>
        /// Dataset specific
        /// Enumerate over all visible geometries in acnsending order of zorder
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static IEnumerable<Geometry> Geometries(this DataTable dt, bool selected, bool visible=true)
        {
            // Geometries are keyed by Zorder, so when two share a Zorder the later row replaces
            // the earlier one. The SortedSet then yields them in ascending Zorder. visible true
            // with selected false takes every geometry. Every other combination takes only
            // selected or highlighted ones, and the Visible property is not consulted.
            Dictionary<int, Geometry> sent = new Dictionary<int, Geometry>();
            SortedSet<int> ssUsed = new SortedSet<int>();
            bool h;
            {
                Geometry zzg;
                foreach (DataRow zz in dt.Rows)
                {
                    if (zz.RowState != DataRowState.Deleted && zz.RowState != DataRowState.Detached)
                    {
                        zzg = zz.GetGeometry();
                        if (zzg != null)
                        {
                            if (visible)
                            {
                                if (selected)
                                    h = zzg.Selected || zzg.Highlighted;
                                else
                                    h = true;
                            }
                            else
                                h = zzg.Selected || zzg.Highlighted;
                            if (h)
                            {
                                sent[zzg.Zorder] = zzg;
                                ssUsed.Add(zzg.Zorder);
                            }
                        }
                    }
                }
            }
            foreach (int s in ssUsed)
                yield return sent[s];
        }


        /// <summary>
        /// Return a list of selected geometries in order of zorder
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static IEnumerable<Geometry> SelectedGeometries(this DataTable dt)
        {
            // Same z-ordered collection as Geometries, filtered on Selected only. A duplicate
            // Zorder keeps the last row's geometry.
            Dictionary<int, Geometry> sent = new Dictionary<int, Geometry>();
            SortedSet<int> ssUsed = new SortedSet<int>();
            Geometry zzg;
            foreach (var zz in dt.Rows)
            {
                DataRow dr = zz as DataRow;
                if (dr != null && dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    zzg = dr.GetGeometry();
                    if (zzg != null)
                    {
                        if (zzg.Selected)
                        {
                            sent[zzg.Zorder] = zzg;
                            ssUsed.Add(zzg.Zorder);
                        }
                    }
                }
            }
            foreach (int s in ssUsed)
                yield return sent[s];
        }

        /// <summary>
        /// Filters on the geometry's Visible flag and yields the survivors in ascending Zorder, one
        /// per Zorder value.
        /// </summary>
        public static IEnumerable<Geometry> VisibleGeometries(this DataTable dt)
        {
            Dictionary<int, Geometry> sent = new Dictionary<int, Geometry>();
            SortedSet<int> ssUsed = new SortedSet<int>();
            Geometry zzg;
            foreach (var zz in dt.Rows)
            {
                DataRow dr = zz as DataRow;
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    zzg = dr.GetGeometry();
                    if (zzg != null)
                    {
                        if (zzg.Visible)
                        {
                            sent[zzg.Zorder] = zzg;
                            ssUsed.Add(zzg.Zorder);
                        }
                    }
                }
            }
            foreach (int s in ssUsed)
                yield return sent[s];
        }

        /// <summary>
        /// Starts from an empty box and unions each geometry's bounds. A table with no geometries
        /// returns a box that is still marked Empty.
        /// </summary>
        public static BoundingBox Bounds(this DataTable dt)
        {
            BoundingBox bounds = new BoundingBox();
            bounds.Empty = true;
            foreach (Geometry g in dt.AllGeometries())
            {
                bounds.UnionWithBox(g.Bounds());
            }
            return bounds;
        }

        /// <summary>
        /// The octree's extent is the table's overall bounds, and each live row is inserted under
        /// its geometry's bounds. With highlighted true, only highlighted geometries are inserted.
        /// A DBNull cell casts to null and is skipped.
        /// </summary>
        public static Octree<DataRow> BuildSpatialIndex(this DataTable dt, bool highlighted = false)
        {
            var index = new Octree<DataRow>(dt.Bounds());
            Geometry g;
            int gi = dt.GeoColumnIndex();
            if (gi != -1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        g = dr[gi] as Geometry;
                        if (g != null)
                        {
                            if ((highlighted && g.Highlighted) || !highlighted)
                                index.Add(g.Bounds(), dr);
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Like BuildSpatialIndex, but stores the geometries themselves. Each inserted geometry's
        /// Tag is set to its row, so callers can get back from an index hit to the DataRow.
        /// </summary>
        public static Octree<Geometry> BuildGeometrySpatialIndex(this DataTable dt, bool highlighted = false)
        {
            var index = new Octree<Geometry>(dt.Bounds());
            Geometry g;
            int gi = dt.GeoColumnIndex();
            if (gi != -1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        g = dr[gi] as Geometry;
                        if (g != null)
                        {
                            if ((highlighted && g.Highlighted) || !highlighted)
                            {
                                g.Tag = dr;
                                index.Add(g.Bounds(), g);
                            }
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Colunm must contain convertable double values
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public static double Sum(this DataTable dt, int columnIndex)
        {
            double s = 0;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    object v = dr[columnIndex];
                    if (v != DBNull.Value)
                        s += Convert.ToDouble(v);
                }
            }
            return s;
        }

        /// <summary>
        /// Track unique occurences of a set of attribute comnbinations
        /// and map them to a unique index column called idColumn
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="colNames"></param>
        /// <param name="idColumn"></param>
        /// <param name="maxDistinct"></param>
        public static void CreateID(this DataTable dt, IEnumerable<string> colNames, string idColumn, int maxDistinct = 100000)
        {
            // Each listed column's distinct values are sorted and numbered from 0. A row's id is
            // then a mixed-radix number built from those positions. For example, with values a,b,c
            // in the first column and x,y in the second, row (b,y) gets 1 + 3*1 = 4, so each
            // combination maps to one id.
            if (!dt.Columns.Contains(idColumn))
                throw new SpatialVUException("Column " + idColumn + " not found in table " + dt.TableName);
            List<Dictionary<object, int>> perColDictionary = new List<Dictionary<object, int>>();
            foreach (var cn in colNames)
            {
                if (!dt.Columns.Contains(cn))
                    throw new SpatialVUException("Column " + cn + " not found in table " + dt.TableName);
                // Distinct compares the boxed cell values with Equals, and DBNull counts as one
                // more value. Sort needs the values of one column to be mutually comparable.
                var d = dt.AsEnumerable().Select(dr => dr[cn]).Distinct().ToList();
                if (d.Count > maxDistinct)
                    throw new SpatialVUException(string.Format("Maximum distinct values exceeded: {0} for column {1}", d.Count, cn));
                d.Sort();
                var dc = new Dictionary<object, int>();
                for (int i = 0; i < d.Count; i++)
                    dc[d[i]] = i;
                perColDictionary.Add(dc);
            }
            dt.BeginLoadData();
            if (perColDictionary.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        // mul is the product of the sizes of the columns seen so far, so each
                        // column's position is scaled past all combinations of the earlier ones.
                        // Ids can overflow int when that product exceeds int.MaxValue.
                        int mul = 1;
                        int div = 0;
                        int id = 0;
                        foreach (var cn in colNames)
                        {
                            var dc = perColDictionary[div];
                            int cv;
                            if ( dc.TryGetValue(dr[cn], out cv))
                            {
                                id += mul * cv;
                                mul *= dc.Count;
                            }
                            div++;
                        }
                        dr[idColumn] = id;
                    }
                }
            }
            else
            {
                // With no columns listed, live rows are numbered 0, 1, 2 and so on in table order.
                int n = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        dr[idColumn] = n;
                        n++;
                    }
                }
            }
            dt.EndLoadData();
        }

        /// <summary>
        /// Join rows to existing datatable
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="jdt"></param>
        /// <param name="linkCols"></param>
        /// <param name="jlinkCols"></param>
        /// <param name="cols"></param>
        /// <param name="newCols"></param>
        public static void JoinTo(this DataTable dt, DataTable jdt, 
                                        string[] linkCols, string[] jlinkCols, string[] cols, string[] newCols,
                                        Func<DataRow, bool> dtFilter = null, Func<DataRow, bool> jdtFilter = null, Func<int, bool> progress = null)
        {
            // Adds newCols to dt itself and fills them from the first jdt row whose jlinkCols
            // match the row's linkCols. Unmatched rows keep DBNull in the new columns. At least
            // one link column is required, because Aggregate throws on an empty array.
            if ( newCols.Length != cols.Length)
                throw new SpatialVUException("Cols and New Columns must be of same length");
            if ( linkCols.Length != jlinkCols.Length)
                throw new SpatialVUException("Link columns in table and joined table must be of same length");

            // The view is sorted on the joined table's link columns, which is what lets
            // DataView.Find look up a row by its key values. Only current rows are searched.
            var dv = new DataView(jdt, "", jlinkCols.Aggregate((s, t) => s + "," + t), DataViewRowState.CurrentRows);
            JoinToTable(jdt, linkCols, cols, newCols, dtFilter, jdtFilter, dv, dt, progress);
        }

        /// <summary>
        /// Same as JoinTo, but works on a Copy of dtt and returns it, so dtt is left unchanged.
        /// </summary>
        public static DataTable Join(this DataTable dtt,DataTable jdt,
                                        string[] linkCols, string[] jlinkCols, string[] cols, string[] newCols, 
                                        Func<DataRow, bool> dtFilter = null, Func<DataRow, bool> jdtFilter = null, Func<int,bool> progress = null)
        {
            if (newCols.Length != cols.Length)
                throw new SpatialVUException("Cols and New Columns must be of same length");
            if (linkCols.Length != jlinkCols.Length)
                throw new SpatialVUException("Link columns in table and joined table must be of same length");

            var dv = new DataView(jdt, "", jlinkCols.Aggregate((s,t) => s + "," + t), DataViewRowState.CurrentRows);
            var dt = dtt.Copy();
            JoinToTable(jdt, linkCols, cols, newCols, dtFilter, jdtFilter, dv, dt, progress);
            return dt;
        }

        /// <summary>
        /// The new columns take their types from jdt, and a name that already exists in dt makes
        /// Columns.Add throw. The values are copied from the first match Find returns. A row
        /// rejected by jdtFilter is skipped with continue, which also skips the progress check for
        /// that row.
        /// </summary>
        private static void JoinToTable(DataTable jdt, string[] linkCols, string[] cols, string[] newCols, Func<DataRow, bool> dtFilter, Func<DataRow, bool> jdtFilter, DataView dv, DataTable dt, Func<int, bool> progress=null)
        {
            int i;
            for (i = 0; i < cols.Length; i++)
            {
                dt.Columns.Add(newCols[i], jdt.Columns[cols[i]].DataType);
            }
            int i0, i1, rowIndex;
            object[] vals = new object[linkCols.Length];
            int dvi;
            DataRow jdr;
            int tableCount = dt.Rows.Count;
            rowIndex = 0;
            dt.BeginLoadData();
            foreach (DataRow dr in dt.Rows)
            {
                rowIndex++;
                if( dtFilter == null || dtFilter(dr))
                {
                    for (i0 = 0; i0 < linkCols.Length; i0++)
                        vals[i0] = dr[linkCols[i0]];
                    // vals holds the row's link values in linkCols order, matching the sort order
                    // of the view's columns.
                    dvi = dv.Find(vals);
                    if (dvi >= 0)
                    {
                        jdr = dv[dvi].Row;
                        if (jdtFilter != null && !jdtFilter(jdr))
                            continue;
                        for (i1 = 0; i1 < cols.Length; i1++)
                            dr[newCols[i1]] = jdr[cols[i1]];
                    }
                    // Progress is reported every 100 rows as a percentage: at row 200 of 250 it
                    // gets 80. Returning false ends the load mode and throws. The new columns and
                    // the values already joined stay in the table.
                    if (rowIndex % 100 == 0 && progress != null)
                        if (!progress((rowIndex * 100) / tableCount))
                        {
                            dt.EndLoadData();
                            throw new SpatialVUException("Cancelled");
                        }

                }
            }
            dt.EndLoadData();
        }

        /// <summary>
        /// Groups the sample rows of sdt by a segment key and accumulates their valueCols. The key
        /// is read from segCols of the dt row whose keyCol equals the sample's skeyCol. Unless
        /// calculateOnly is set, every live dt row then receives the mean of its segment, or DBNull
        /// when its segment has no samples. The per-segment statistics are returned keyed by
        /// SegmentData.Hash.
        /// </summary>
        public static IDictionary<string, SegmentData> Extrapolate(this DataTable dt, 
            string keyCol, 
            DataTable sdt,
            string skeyCol,
            string[] valueCols,
            string[] segCols,
            bool calculateOnly = false,
            Func<int, bool> progress = null
            )
        {
            var ret = new Dictionary<string, SegmentData>();
            var yc = new string[segCols.Length];

            int i;
            double[] vals = new double[valueCols.Length];

            int ix, rowIndex;
            SegmentData sd;

            // The view is sorted on keyCol so that Find can match each sample row. When several dt
            // rows share a key, Find returns one of them.
            var dv = new DataView(dt, "", keyCol, DataViewRowState.CurrentRows);

            // rowIndex runs on across both loops, so the percentage covers sdt first and dt
            // second. For example, with 300 sample rows and 700 table rows, the midpoint report is
            // 50.
            int total = dt.Rows.Count + sdt.Rows.Count;
            if (calculateOnly)
                total = sdt.Rows.Count;

            rowIndex = 0;
            foreach (DataRow sr in sdt.Rows)
            {
                rowIndex++;
                if (rowIndex % 100 == 0 && progress != null)
                    if (!progress((rowIndex * 100) / total))
                        throw new SpatialVUException("Cancelled");
                if (sr.RowState != DataRowState.Deleted && sr.RowState != DataRowState.Detached)
                {
                    // A sample row with no matching key in dt does not count toward any segment.
                    ix = dv.Find(sr[skeyCol]);
                    if (ix >= 0)
                    {
                        Extracts(dv[ix].Row, segCols, yc);
                        Extractd(sr, valueCols, vals);
                        // yc and vals are reused for every row. SegmentData copies the key, and
                        // Add reads vals straight away, so the reuse does not leak values between
                        // segments.
                        if (ret.TryGetValue(SegmentData.Hash(yc), out sd))
                        {
                            sd.Add(vals);
                        }
                        else
                        {
                            sd = new SegmentData(yc);
                            sd.Add(vals);
                            ret.Add(SegmentData.Hash(yc), sd);
                        }
                    }
                }
            }
            if (calculateOnly)
                return ret;
            dt.BeginLoadData();
            foreach (DataRow dr in dt.Rows)
            {
                // The progress counter goes on from the sample loop, so the percentage keeps
                // rising up to about 100.
                rowIndex++;
                if (rowIndex % 100 == 0 && progress != null)
                    if (!progress((rowIndex * 100) / total))
                        throw new SpatialVUException("Cancelled");
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    Extracts(dr, segCols, yc);
                    // dt rows are grouped by their own segment values, not by keyCol, so a row
                    // with no samples can still get the means of a matching segment.
                    if (ret.TryGetValue(SegmentData.Hash(yc), out sd))
                    {
                        for (i = 0; i < valueCols.Length; i++)
                            dr[valueCols[i]] = sd.Means[i];
                    }
                    else
                    {
                        for (i = 0; i < valueCols.Length; i++)
                            dr[valueCols[i]] = DBNull.Value;
                    }
                }
            }
            dt.EndLoadData();
            return ret;

            // DBNull becomes "", so a null segment value and an empty string fall into the same
            // segment.
            void Extracts(DataRow dr, string[] cols, string[] rc)
            {
                int idx = 0;
                foreach (string s in cols)
                {
                    rc[idx] = dr[s] == DBNull.Value ? "" : dr[s].ToString();
                    idx++;
                }
            }
            // DBNull becomes NaN, and NaN carries through Add so that segment's mean for that
            // column becomes NaN.
            void Extractd(DataRow dr, string[] cols, double[] rc)
            {
                int idx = 0;
                foreach (string s in cols)
                {
                    rc[idx] = dr[s] == DBNull.Value ? double.NaN : Convert.ToDouble(dr[s]);
                    idx++;
                }
            }

        }


        /// <summary>
        /// Running totals for one segment: count, plus per-column sums and sums of squares. Means
        /// and StandardDeviation are derived from these without keeping the individual values.
        /// </summary>
        public class SegmentData
        {
            string[] segmentKey;
            double[] sums;
            double[] sumsOfSquares;
            int count;

            public SegmentData( string[] key )
            {
                // The key is cloned because the caller reuses its key array for every row.
                segmentKey = key.Clone() as string[];
                count = 0;
            }

            /// <summary>
            /// The arrays are sized by the first call. Later calls must pass at least that many
            /// values, and extra values are ignored.
            /// </summary>
            public void Add( double[] values )
            {
                if (sums == null)
                    sums = new double[values.Length];
                if (sumsOfSquares == null)
                    sumsOfSquares = new double[values.Length];
                double v;
                for (int i = 0; i < sums.Length; i++)
                {
                    v = values[i];
                    sums[i] += v;
                    sumsOfSquares[i] += v * v;
                }
                count++;
            }

            public string[] SegKey { get { return segmentKey; } set { segmentKey = value; } }

            public int Count { get { return count; } set { count = value; } }

            /// <summary>
            /// Divides each sum by count, with count clamped to 1 so that zero samples do not
            /// divide by zero.
            /// </summary>
            public double[] Means
            {
                get
                {
                    double[] ret = new double[sums.Length];
                    int n = Math.Max(count, 1);
                    for (int i = 0; i < sums.Length; i++)
                        ret[i] = sums[i] / n;
                    return ret;
                }
            }

            /// <summary>
            /// Sample standard deviation sqrt((Σv² − (Σv)²/n)/(n−1)). For the values 2 and 4: (20 −
            /// 36/2)/1 = 2, which gives about 1.414. With a single value the divisor is clamped to
            /// 1, so the result is 0.
            /// </summary>
            public double[] StandardDeviation
            {
                get
                {
                    double[] ret = new double[sums.Length];
                    int n = Math.Max(count, 1);
                    int nm1 = Math.Max(n - 1, 1);
                    for (int i = 0; i < sums.Length; i++)
                        ret[i] = Math.Sqrt((sumsOfSquares[i] - (sums[i] * sums[i]) / n) / nm1);
                    return ret;
                }
            }

            /// <summary>
            /// Each part is followed by '|', e.g. {"a","b"} gives "a|b|". A part that itself
            /// contains '|' can produce the same string as a different key.
            /// </summary>
            public static string Hash( string[] key )
            {
                StringBuilder sd = new StringBuilder();
                foreach (string k in key)
                {
                    sd.Append(k);
                    sd.Append('|');
                }
                return sd.ToString();
            }

            
        }

        /// <summary>
        /// Enumerate over all rows of the table that are neither deleted nor detached
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static IEnumerable<DataRow> AsEnumerable(this DataTable dt)
        {
            // Yields only rows whose current values can be read, and does so lazily, so changes to
            // the table during enumeration affect the result.
            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    yield return dr;
            }
        }

        /// <summary>
        /// Returns the octree stored under GeometryIndex, or null when none is set or the value is
        /// of another type.
        /// </summary>
        public static Octree<Geometry> GetGeometryIndex(this DataTable ds)
        {
            return ds.ExtendedProperties["GeometryIndex"] as Octree<Geometry>;
        }

        public static void SetGeometryIndex(this DataTable ds, Octree<Geometry> index)
        {
            ds.ExtendedProperties["GeometryIndex"] = index;
        }

        public static Octree<DataRow> GetDataRowIndex(this DataTable ds)
        {
            return ds.ExtendedProperties["DataRowIndex"] as Octree<DataRow>;
        }
        public static void SetDataRowIndex(this DataTable ds, Octree<DataRow> index)
        {
            ds.ExtendedProperties["DataRowIndex"] = index;
        }
        /// <summary>
        /// The flag is stored as an extended property, and the getter below treats an unset flag as
        /// true.
        /// </summary>
        public static void RespondToEvents( this DataTable dt, bool respond )
        {
            dt.ExtendedProperties["RespondToEvents"] = respond;
        }

        /// <summary>
        /// Absent means true. Any other stored value goes through Convert.ToBoolean.
        /// </summary>
        public static bool RespondToEvents(this DataTable dt)
        {
            object o = dt.ExtendedProperties["RespondToEvents"];
            if (o == null)
                return true;
            return Convert.ToBoolean(o);
        }

        /// <summary>
        /// DBNull is folded into null so all missing values share one entry. The returned HashSet
        /// is unordered.
        /// </summary>
        public static IEnumerable<object> UniqueValues(this DataTable dt, int columnIndex)
        {
            HashSet<object> values = new HashSet<object>();
            foreach (DataRow dr in dt.AsEnumerable())
            {
                object v = dr[columnIndex];
                if (v == DBNull.Value)
                    v = null;
                values.Add(v);
            }
            return values;
        }

        /// <summary>
        /// Create dataset dependencies for each geometry based on the direction
        /// and a maximum distance and angular departure between the centroids of the two
        /// geometries in the dataset.  This can be used for x-axis dependencies you 
        /// can create for example on the basis of adjacent time values of events.
        /// The depsColumnName will be a string containing the primary keys seperated 
        /// by spaces.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="depsColumnName"></param>
        /// <param name="direction"></param>
        /// <param name="bufferDistance"></param>
        /// <param name="angleDegrees"></param>
        /// <param name="highlightedOnly"></param>
        public static void CreateDependencies(this DataTable dt, string depsColumnName, SPoint3D direction, double bufferDistance, double angleDegrees, bool highlightedOnly=false)
        {
            // Every selected geometry gets a space-separated list of the primary keys of
            // neighbouring rows. A row is a neighbour when its bounds touch this geometry's bounds
            // widened by bufferDistance, and the direction from its centroid to this one's lies
            // within angleDegrees of direction.
            DataColumn[] pks = dt.PrimaryKey;
            if (pks.Length != 1)
                throw new Exception("DataTable " + dt.TableName + " must have a single primary key in creating dependencies");
            if (!dt.Columns.Contains(depsColumnName))
                throw new Exception("DataTable " + dt.TableName + " does not have a column " + depsColumnName );
            if (dt.Columns[depsColumnName].DataType != typeof(string))
                throw new Exception("Column " + depsColumnName + " must be of type string");
            // direction is normalized in place before the dot products, so the cosine test
            // compares unit vectors.
            direction.NormalizeInPlace();
            DataRow gdr;
            StringBuilder gsb;
            // The angle limit becomes a cosine, e.g. 30 degrees gives about 0.866. A neighbour
            // counts when the dot product is at least that value.
            double bo = Math.Cos(angleDegrees / 180.0 * Math.PI);
            var di = dt.BuildSpatialIndex(highlightedOnly);
            Geometry g2;
            // highlightedOnly is passed as the selected argument, so with true only selected or
            // highlighted geometries are visited. The row is found through the geometry's Tag,
            // which BuildGeometrySpatialIndex sets, and geometries without a DataRow tag are
            // skipped.
            foreach (Geometry g1 in dt.Geometries(highlightedOnly))
            {
                gdr = g1.Tag as DataRow;
                if (gdr != null)
                {
                    gsb = new StringBuilder();
                    var c1 = g1.Centroid().UnderlyingPoint;
                    BoundingBox b = g1.Bounds().Expand(bufferDistance);

                    // The octree query is coarse, and the explicit Intersects test below keeps
                    // only rows whose bounds really overlap the widened box.
                    foreach (DataRow d2 in di.TouchingBounds(b))
                    {
                        g2 = d2.GetGeometry();
                        if (g2 != g1 && b.Intersects(g2.Bounds()))
                        {
                            var c2 = g2.Centroid().UnderlyingPoint;
                            SPoint3D c3 = c1 - c2;
                            // c3 points from the neighbour's centroid to this one's. The negated
                            // comparison is also true when the dot product is NaN, so such a pair
                            // is kept.
                            if (!(c3.Normalize().Dot(direction) < bo))
                            {
                                if ( gsb.Length > 0 )
                                    gsb.Append(' ');
                                gsb.Append(d2[pks[0]].ToString());
                            }
                        } 
                    }
                    // An empty string is written when no neighbour qualifies, which overwrites any
                    // earlier value in the column.
                    gdr[depsColumnName] = gsb.ToString();
                }
            }

        }

    }
}
