/*
 * Spatially joins two sets of geometry rows and produces intersections, remainders, unmatched
 * rows, or pairs within a distance. The rows come either from SQL queries run on a connection or
 * from in-memory DataTables. Each join loads one side into a spatial index (a GeometryIndexer grid
 * or an Octree) and then walks the other side. For each geometry it asks the index for candidates
 * by bounding box, and runs the exact Intersection or Distance only on those candidates. State
 * kept on the indexed entries is changed during that pass and read in a final pass over all
 * entries, so the main pass must finish first. Results go to a bulk-copied SQL table, to a list of
 * IntersectionItem values, or to a new DataTable built from recorded row indexes.
 */
using Microsoft.SqlServer.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class JoinProcedures
    {
        /// <summary>
        /// One result of the distance join, before it becomes a DataTable row. LeftIndex and
        /// rightIndex are row positions in the input tables, and -1 means that side adds no
        /// columns. Distance holds the measured distance for in-range pairs and -1 otherwise.
        /// </summary>
        public struct DistanceItem
        {
            public string LeftID;
            public string RightID;
            public double Distance;
            public int LeftIndex;
            public int rightIndex;
        }

        /// <summary>
        /// One intersection-join result. The query-driven join fills LeftID and RightID from each
        /// query's column 0 and uses null for a missing side. The DataTable join fills LeftIndex
        /// and rightIndex instead and uses -1 for a missing side, as in remainder and unmatched
        /// rows.
        /// </summary>
        public struct IntersectionItem
        {
            public string LeftID;
            public string RightID;
            public Geometry Geometry;
            public int LeftIndex;
            public int rightIndex;
        }


        /// <summary>
        /// Opens the in-process context connection, calls Geometry.VerifyLicense on it before any
        /// query runs, and passes the rest of the work to HandleIntersectionJoinWithConn. The using
        /// block disposes the connection as soon as this method returns.
        /// </summary>
        public static IEnumerable<IntersectionItem> HandleIntersectionJoin(string leftQuery, string rightQuery, BoundingBox bounds, int splits, bool intersections, bool doleft, bool fullLeft, bool doRight, bool fullRight, bool cacheLeft)
        {
            SqlConnection conn = new SqlConnection("context connection=true");
            using (conn)
            {
                conn.Open();
                Geometry.VerifyLicense(conn);
                var xc = HandleIntersectionJoinWithConn(leftQuery, rightQuery, bounds, splits,doleft,fullLeft,doRight,fullRight,cacheLeft, conn);
                return xc;
            }
        }


        /// <summary>
        /// Runs the intersection join and appends the rows to tableName, creating that table from
        /// the combined schema when it does not exist. The right query is buffered into a DataTable
        /// and indexed, and the left query is read row by row. Each output row is the result
        /// geometry, then the left columns without their geometry, then the right columns without
        /// theirs; remainder and unmatched rows leave the other side null. Rows reach the server in
        /// batches through WriteRow, on a second connection that uses integrated security against
        /// the same server and database.
        /// </summary>
        public static void HandleIntersectionJoinTableWithConn(string leftQuery, string rightQuery, string tableName, BoundingBox bounds, int splits, bool intersections, bool leftRemainders, bool fullLeft, bool rightRemainders, bool fullRight, SqlConnection connection)
        {
            object[] RowData;
            int i, j, k;
            int writes;
            DataTable rightTable, leftSchema;
            DataTable outputTable;
            int leftGeometry, intersectGeom;


            // Only the server name is taken from the context connection; the bulk-copy connection
            // below is built from it and connection.Database.
            string inConnStr = connection.DataSource;

            // A split count of zero or less falls back to 32 cells per axis.
            if (splits <= 0)
            {
                splits = 32;
            }


            rightTable = new DataTable();

            // Every SqlCommand here gets a 6000-second timeout.
            SqlDataAdapter dbadap = new SqlDataAdapter(new SqlCommand(rightQuery, connection) {  CommandTimeout = 6000 });

            // The whole right result stays in memory; its rows become index tags and are read
            // again later for their column values.
            dbadap.Fill(rightTable);


            intersectGeom = -1;

            // The first Geometry-typed column is the right join geometry; any other right columns,
            // including further Geometry columns, are copied out as plain values.
            for (j = 0; j < rightTable.Columns.Count; j++)
            {
                if (rightTable.Columns[j].DataType == typeof(Geometry))
                {
                    intersectGeom = j;
                    break;
                }
            }

            // The right side cannot be indexed without a geometry column, so the join stops before
            // reading the left query.
            if (intersectGeom == -1)
            {
                throw new SpatialVUException("There is no Geometry type column in the right query");
            }

            // A zero width or height means the caller's bounds are not usable. The grid bounds
            // then become the union of all right geometry bounds, starting from a box marked Empty
            // so that the first union sets the extent.
            if (bounds.Width() == 0 || bounds.Height() == 0)
            {
                bounds = new BoundingBox();
                bounds.Empty = true;

                foreach (DataRow dr in rightTable.Rows)
                {
                    // Each right row must hold a Geometry here, because its Bounds are taken
                    // without a null check.
                    Geometry g = dr.ItemArray[intersectGeom] as Geometry;
                    bounds.UnionWithBox(g.Bounds());
                }

            }

            // An axis with zero extent gets a single cell. For example, flat 2D data with splits
            // 32 gives a 32 by 32 by 1 grid instead of 32 cells along a zero-length Z axis.
            int splitsX = bounds.Width() == 0 ? 1 : splits;
            int splitsY = bounds.Height() == 0 ? 1 : splits;
            int splitsZ = bounds.Depth() == 0 ? 1 : splits;

            GeometryIndexer<DataRow> g2 = new GeometryIndexer<DataRow>(bounds, splitsX,
                splitsY, splitsZ);


            // Each right DataRow is the tag of its geometry, so every match found later carries
            // the full row for copying columns.
            foreach (DataRow dr in rightTable.Rows)
            {
                Geometry g = dr.ItemArray[intersectGeom] as Geometry;
                g2.Add(dr, g);
            }

            // The left side is streamed and never buffered; dr2 stays open until the finally
            // block.
            SqlCommand com = new SqlCommand(leftQuery, connection) { CommandTimeout = 6000 };
            SqlDataReader dr2 = com.ExecuteReader();
            try {

            // The schema table has one row per left column; its ColumnName, ColumnSize and
            // DataType values build the output columns.
            leftSchema = dr2.GetSchemaTable();

            //find the geometry index
            leftGeometry = -1;

            //create output table
            outputTable = new DataTable();

            // cands counts the candidate pairs returned by the index; resultRec counts left rows,
            // and its first value triggers the schema setup below.
            int cands = 0;
            int resultRec = 0;
            
            writes = 0;

            using (SqlConnection bconn = new SqlConnection("server=" + inConnStr + ";integrated security=true;" + "database=" + connection.Database))
            { 

                bconn.Open();
                SqlBulkCopy bc = new SqlBulkCopy(bconn);

                bc.DestinationTableName = tableName;

                // Holds one slot for the result geometry, every left column except its geometry,
                // and every right column except its geometry: (L - 1) + (R - 1) + 1. With 3 left
                // and 4 right columns that is 6 slots. The array is reused for every row, which
                // works because Rows.Add copies the values into a new DataRow.
                RowData = new object[leftSchema.Rows.Count + rightTable.Columns.Count - 1];

                while (dr2.Read())
                {
                    resultRec++;

                    //only define output table on first read;
                    if (resultRec == 1)
                    {

                        // There is no break, so when several left columns are Geometry the last
                        // one becomes the join geometry and the others are added as plain columns.
                        for (k = 0; k < leftSchema.Rows.Count; k++)
                        {
                            if ((System.Type)leftSchema.Rows[k]["DataType"] == typeof(Geometry))
                            {
                                leftGeometry = k;
                            }
                        }

                        if (leftGeometry == -1)
                        {
                            throw new SpatialVUException("The left query for intersectionJoinTable should return at least one geometry column");
                        }

                        // The first output column holds the result geometry; SqlTypeName maps its
                        // Geometry type to varbinary(max).
                        outputTable.Columns.Add("Intersection").DataType = typeof(Geometry);

                        for (i = 0; i < leftSchema.Rows.Count; i++)
                        {
                            if (i != leftGeometry)
                            {
                                // AddColumn renames a name that is already taken, so a right
                                // column that shares a left column's name gets a numeric suffix
                                // instead of failing.
                                AddColumn(outputTable, leftSchema.Rows[i]["ColumnName"].ToString(), System.Convert.ToInt32(leftSchema.Rows[i]["ColumnSize"]), (System.Type)leftSchema.Rows[i]["DataType"]);
                                
                            }
                        }
                        for (j = 0; j < rightTable.Columns.Count; j++)
                        {
                            if (j != intersectGeom)
                            {
                                AddColumn(outputTable, rightTable.Columns[j].ColumnName, rightTable.Columns[j].MaxLength, rightTable.Columns[j].DataType);
                                
                            }
                        }

                        // The table is created only once the left query has returned a row; an
                        // empty left result takes the separate path after the loop.
                        CreateTable(tableName, outputTable, bconn);
                    }

                    // Every left row must carry a Geometry value here, because Bounds is called on
                    // it directly.
                    Geometry g1 = dr2[leftGeometry] as Geometry;
                    Geometry ing, g1Remainder = null;
                    // The index returns the right geometries whose cells overlap g1's bounding
                    // box; these are only candidates, and Intersection decides real overlap.
                    IEnumerable<GeometryIndexer<DataRow>.TaggedGeometry> g3 = g2.TouchingBounds(g1.Bounds());
                    bool hasIntersections = false;
                    foreach (GeometryIndexer<DataRow>.TaggedGeometry g4 in g3)
                    {
                        ing = g1.Intersection(g4.Geometry);

                        cands++;

                        // IsEmpty returns an int; any value other than 1 counts as a real
                        // intersection.
                        if (ing.IsEmpty() != 1)
                        {
                            hasIntersections = true;

                            if (intersections)
                            {
                                // The slots are filled in output-column order: j walks RowData
                                // while k walks the source columns, skipping each side's geometry
                                // column.
                                RowData[0] = ing;
                                j = 1;
                                for (k = 0; k < leftSchema.Rows.Count; k++)
                                {
                                    if (k != leftGeometry)
                                    {
                                        RowData[j] = dr2.GetValue(k);
                                        j++;
                                    }
                                }

                                for (k = 0; k < rightTable.Columns.Count; k++)
                                {
                                    if (k != intersectGeom)
                                    {
                                        // Right values come from the tagged DataRow, so every
                                        // column the right query returned is available here.
                                        RowData[j] = g4.Tag.ItemArray[k];
                                        j++;
                                    }
                                }
                               
                                WriteRow(outputTable, bc, RowData);
                                writes++;
                            }

                            if (leftRemainders)
                            {
                                // The left remainder is cloned lazily, so it stays null for a left
                                // row with no intersections, and the remainder check after the
                                // loop then skips that row.
                                if (g1Remainder == null)
                                {
                                    g1Remainder = g1.Clone();
                                }

                                // The whole right geometry is subtracted, so after the loop
                                // g1Remainder is g1 minus every right geometry it intersected.
                                g1Remainder = g1Remainder.Difference(g4.Geometry);
                            }


                            if (rightRemainders)
                            {
                                // Remainder lives on the shared indexed entry, so it builds up
                                // across all left rows: each right geometry ends up minus every
                                // left geometry it intersected.
                                if (g4.Remainder == null)
                                {
                                    g4.Remainder = g4.Geometry.Clone();
                                }

                                g4.Remainder = g4.Remainder.Difference(g1);
                            }


                        }
                    }


                    //do we want to give the "left remainder" - anything leftover from the left geometry that didn't intersect
                    if (leftRemainders && g1Remainder != null && g1Remainder.IsEmpty() == 0)
                    {
                        // A left remainder row fills the left columns and sets every right column
                        // to null.
                        RowData[0] = g1Remainder;
                        j = 1;
                        for (k = 0; k < leftSchema.Rows.Count; k++)
                        {
                            if (k != leftGeometry)
                            {
                                RowData[j] = dr2.GetValue(k);
                                j++;
                            }
                        }

                        for (k = 0; k < rightTable.Columns.Count; k++)
                        {
                            if (k != intersectGeom)
                            {
                                RowData[j] = null;
                                j++;
                            }
                        }
                        
                        WriteRow(outputTable, bc, RowData);
                        writes++;

                    }

                    // An unmatched left row under fullLeft is written with its whole geometry and
                    // null right columns; this does not depend on leftRemainders.
                    if (!hasIntersections & fullLeft)
                    {
                        RowData[0] = g1;
                        j = 1;
                        for (k = 0; k < leftSchema.Rows.Count; k++)
                        {
                            if (k != leftGeometry)
                            {
                                RowData[j] = dr2.GetValue(k);
                                j++;
                            }
                        }

                        for (k = 0; k < rightTable.Columns.Count; k++)
                        {
                            if (k != intersectGeom)
                            {
                                RowData[j] = null;
                                j++;
                            }
                        }
                        
                        WriteRow(outputTable, bc, RowData);
                        writes++;
                    }

                }

                // no rows in query
                if (resultRec == 0)
                {
                    // With no left rows the output table was never defined. The schema is built
                    // here from the reader's schema table so the destination table still gets
                    // created; this search stops at the first Geometry column.
                    for (k = 0; k < leftSchema.Rows.Count; k++)
                    {
                        if ((System.Type)leftSchema.Rows[k]["DataType"] == typeof(Geometry))
                        {
                            leftGeometry = k;
                            break;
                        }
                    }

                    if (leftGeometry == -1)
                    {
                        throw new SpatialVUException("The left query for intersectionJoinTable should return at least one geometry column");
                    }

                    // The column is declared as byte[] with no MaxLength, which SqlTypeName turns
                    // into varbinary(max), the same SQL type a Geometry column gets.
                    outputTable.Columns.Add("Intersection").DataType = typeof(byte[]);

                    for (i = 0; i < leftSchema.Rows.Count; i++)
                    {
                        if (i != leftGeometry)
                        {
                            AddColumn(outputTable, leftSchema.Rows[i]["ColumnName"].ToString(), System.Convert.ToInt32(leftSchema.Rows[i]["ColumnSize"]), (System.Type)leftSchema.Rows[i]["DataType"]);
                        }
                    }
                    for (j = 0; j < rightTable.Columns.Count; j++)
                    {
                        if (j != intersectGeom)
                        {
                            AddColumn(outputTable, rightTable.Columns[j].ColumnName, rightTable.Columns[j].MaxLength, rightTable.Columns[j].DataType);
                        }
                    }

                    CreateTable(tableName, outputTable, bconn);
                }

                // The reader is closed before the right pass; the finally block closes it again,
                // which also covers the paths that throw.
                dr2.Close();


                // Right-side output runs after all left rows, because each Remainder is final only
                // once every left geometry has been processed.
                if (rightRemainders | fullRight)
                {
                    foreach (GeometryIndexer<DataRow>.TaggedGeometry g1 in g2.TaggedGeometries)
                    {
                        // A right remainder row sets the left slots to null and takes the right
                        // columns from the tagged DataRow.
                        if (rightRemainders && g1.Remainder != null && g1.Remainder.IsEmpty() == 0)
                        {
                            RowData[0] = g1.Remainder;
                            i = 1;
                            for (k = 0; k < leftSchema.Rows.Count; k++)
                            {
                                if (k != leftGeometry)
                                {
                                    RowData[i] = null;
                                    i++;
                                }
                            }
                            for (j = 0; j < rightTable.Columns.Count; j++)
                            {
                                if (j != intersectGeom)
                                {
                                    RowData[i] = g1.Tag.ItemArray[j];
                                    i++;
                                }
                            }

                            WriteRow(outputTable, bc, RowData);
                            writes++;
                        }

                        // A right entry whose Remainder is still null is treated as unmatched, and
                        // fullRight writes its whole geometry with null left columns.
                        if (g1.Remainder == null & fullRight)
                        {
                            RowData[0] = g1.Geometry;
                            i = 1;
                            for (k = 0; k < leftSchema.Rows.Count; k++)
                            {
                                if (k != leftGeometry)
                                {
                                    RowData[i] = null;
                                    i++;
                                }
                            }
                            for (j = 0; j < rightTable.Columns.Count; j++)
                            {
                                if (j != intersectGeom)
                                {
                                    RowData[i] = g1.Tag.ItemArray[j];
                                    i++;
                                }
                            }

                            WriteRow(outputTable, bc, RowData);
                            writes++;

                        }
                    }
                }

                // The null call flushes whatever the buffer still holds; without it up to 1000
                // final rows would never reach the server.
                WriteRow(outputTable, bc, null);
            }
            } finally {
                dr2.Close();
            }
        }


        /// <summary>
        /// Builds and runs a guarded CREATE TABLE, so an existing table is kept and new rows are
        /// appended to it. Single quotes in the name are doubled inside the string literal, column
        /// names are bracketed with ] doubled, and every column allows NULL. For example, #res with
        /// columns Intersection and Name (MaxLength 50) gives: IF OBJECT_ID('tempdb..#res') is null
        /// create table [#res]([Intersection] varbinary(max) NULL,[Name] nvarchar(50) NULL).
        /// </summary>
        private static void CreateTable(string tableName, DataTable outputTable, SqlConnection bConn)
        {
            StringBuilder sb = new StringBuilder();

            // Names starting with # are temporary tables, so they are looked up in tempdb; other
            // names are checked in sys.objects for a user table (type U).
            if (tableName.StartsWith("#"))
            {
                sb.Append("IF  OBJECT_ID('tempdb..");
                sb.Append(tableName.Replace("'", "''"));
                sb.Append("') is null\r\n");
            }
            else
            {
                sb.Append("IF  not EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'");
                sb.Append(tableName.Replace("'", "''"));
                sb.Append("') AND type in (N'U'))\r\n");
            }

            sb.Append("create table ");
            sb.Append(QuotedTableName(tableName, bConn));
            sb.Append('(');
            for (int i = 0; i < outputTable.Columns.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append('[');
                sb.Append(outputTable.Columns[i].ColumnName.Replace("]", "]]"));
                sb.Append(']');
                sb.Append(' ');
                sb.Append(SqlTypeName(outputTable.Columns[i]));
                sb.Append(" NULL");
            }
            sb.Append(')');

            SqlCommand createTable = bConn.CreateCommand();

            createTable.CommandText = sb.ToString();

            createTable.ExecuteNonQuery();
        }

        /// <summary>
        /// Lets the server split tableName with PARSENAME into database, schema and object parts,
        /// then brackets each part that is present, with ] doubled. A missing object part, or no
        /// result row, is rejected. A dot follows each position once anything has been appended, so
        /// dbo.Results gives [dbo].[Results], Results gives [Results], and db..T gives [db]..[T],
        /// keeping the empty schema.
        /// </summary>
        private static string QuotedTableName(string tableName, SqlConnection conn)
        {
            SqlCommand parse = conn.CreateCommand();
            parse.CommandText = "SELECT PARSENAME(@name, 3), PARSENAME(@name, 2), PARSENAME(@name, 1)";
            // The name is passed as a parameter, so it is never spliced into this query text.
            parse.Parameters.Add("@name", SqlDbType.NVarChar, 4000).Value = tableName;

            StringBuilder quoted = new StringBuilder();
            using (SqlDataReader reader = parse.ExecuteReader())
            {
                if (!reader.Read() || reader.IsDBNull(2))
                {
                    throw new SpatialVUException("Invalid table name: " + tableName);
                }

                for (int i = 0; i < 3; i++)
                {
                    if (!reader.IsDBNull(i))
                    {
                        quoted.Append('[').Append(reader.GetString(i).Replace("]", "]]")).Append(']');
                    }
                    if (i < 2 && quoted.Length > 0)
                    {
                        quoted.Append('.');
                    }
                }
            }

            return quoted.ToString();
        }

        /// <summary>
        /// Adds a column and appends 1, 2, ... to its name until the name is unused: a second Name
        /// becomes Name1 and a third becomes Name2. For strings, a size of 0 or one above 4000
        /// becomes 4000, so a reported 2147483647 ends up as nvarchar(4000). For byte arrays the
        /// same rule applies with 8000.
        /// </summary>
        private static void AddColumn(DataTable dt, string colName, int colSize, Type type)
        {
            string colName2 = colName;
            int incr=1;
            while (dt.Columns.Contains(colName2))
            {
                colName2 = colName + incr.ToString();
                incr++;
            }

            DataColumn dc = dt.Columns.Add(colName2);

            dc.DataType = type;

            if (type == typeof(string))
            {
                if (colSize == 0)
                {
                    colSize = 4000;
                }

                if (colSize > 4000)
                {
                    colSize = 4000;
                }

                dc.MaxLength = colSize;

            }
            else if (type == typeof(byte[]))
            {
                if (colSize == 0)
                {
                    colSize = 8000;
                }

                if (colSize > 8000)
                {
                    colSize = 8000;
                }

                dc.MaxLength = colSize;
            }

            dc.DefaultValue = null;

        }

        /// <summary>
        /// Maps a DataColumn type to the SQL column type that CreateTable uses. Geometry is stored
        /// as varbinary(max), while strings and byte arrays use their MaxLength, with 0 or -1
        /// meaning max. Any other type, such as DateTime or bool, reaches the exception at the end,
        /// so non-geometry columns from both queries must use the listed types.
        /// </summary>
        private static string SqlTypeName(DataColumn dc)
        {
            if (dc.DataType == typeof(byte))
            {
                return "TINYINT";
            }

            if (dc.DataType == typeof(Geometry))
            {
                return "varbinary(max)";
            }

            if (dc.DataType == typeof(Int16))
            {
                return "SMALLINT";
            }

            if (dc.DataType == typeof(Int32))
            {
                return "INT";
            }

            if (dc.DataType == typeof(Int64))
            {
                return "BIGINT";
            }

            if (dc.DataType == typeof(Single))
            {
                return "REAL";
            }

            if (dc.DataType == typeof(Double))
            {
                return "FLOAT";
            }

            if (dc.DataType == typeof(Decimal))
            {
                // Decimals always get this fixed precision and scale, whatever the source column's
                // were.
                return "NUMERIC(38,19)";
            }


            if (dc.DataType == typeof(byte[]))
            {
                if (dc.MaxLength == 0 || dc.MaxLength == -1)
                {
                    return "varbinary(max)";
                }
                else
                {
                    return "varbinary(" + dc.MaxLength.ToString() + ")";
                }
            }


            if (dc.DataType == typeof(string))
            {
                if (dc.MaxLength == 0 || dc.MaxLength == -1)
                {
                    return "nvarchar(max)";
                }
                else
                {
                    return "nvarchar(" + dc.MaxLength.ToString() + ")";
                }
            }


            throw new SpatialVUException("Unknown column type: " + dc.DataType.Name + " in intersectionJoinTable");

        }

        /// <summary>
        /// Buffers rows in outputTable and bulk-copies them once more than 1000 are held: the
        /// 1001st row triggers the write and the table is cleared. Passing null flushes any
        /// leftover rows and is how the caller finishes. No column mappings are set on bc, so
        /// SqlBulkCopy matches the buffer's columns to the destination table by position.
        /// </summary>
        static void WriteRow(DataTable outputTable, SqlBulkCopy bc, object[] rowData)
        {
            if (rowData != null)
            {
                outputTable.Rows.Add(rowData);

                if (outputTable.Rows.Count > 1000)
                {
                    bc.WriteToServer(outputTable);
                    outputTable.Rows.Clear();
                }
            }
            else
            {
                if (outputTable.Rows.Count > 0)
                {
                    bc.WriteToServer(outputTable);
                    outputTable.Rows.Clear();
                }

            }

        }
        /// <summary>
        /// A query-driven join that returns IntersectionItem values keyed by ID. Each query must
        /// return an ID in column 0 and geometry bytes in column 1; right rows are parsed with
        /// Geometry.FromBinary and indexed under their ID string. Bounds are used exactly as given,
        /// and the remainders subtract the intersection piece. With cacheLeft the left rows are
        /// only loaded, and an IntersectionCache yields results as it is enumerated; otherwise
        /// every result is computed into a list before returning.
        /// </summary>
        public static IEnumerable<IntersectionItem> HandleIntersectionJoinWithConn(string leftQuery, 
            string rightQuery, BoundingBox bounds, int splits, bool leftRemainders, bool fullLeft, 
            bool rightRemainders, bool fullRight, bool cacheLeft,  SqlConnection connection)
        {

            if (splits <= 0)
            {
                splits = 32;
            }

            // An axis with zero extent gets one cell; unlike the table-writing join, a zero width
            // is not replaced by computed bounds.
            int splitsX = bounds.Width() == 0 ? 1 : splits;
            int splitsY = bounds.Height() == 0 ? 1 : splits;
            int splitsZ = bounds.Depth() == 0 ? 1 : splits;

            GeometryIndexer<string> g2 = new GeometryIndexer<string>(bounds, splitsX,
                splitsY, splitsZ);


            List<IntersectionItem> results = new List<IntersectionItem>();

            SqlCommand command = new SqlCommand(rightQuery, connection);      
            SqlDataReader dr = command.ExecuteReader();
            try {

            // Fewer than two visible columns cannot supply both the ID and the geometry.
            if (dr.VisibleFieldCount < 2)
            {
                throw new SpatialVUException("The queries for intersectionjoin should return an id and geometry column");
            }

            while (dr.Read())
            {

                // The geometry is read from column 1 as raw bytes, so the query must return it in
                // binary form.
                Geometry g1 = Geometry.FromBinary(dr.GetSqlBytes(1).Buffer);

                // IDs of any type are stored as their ToString text, which later becomes RightID.
                g2.Add(dr.GetValue(0).ToString(), g1);
            }

            // The right reader is closed before the left command runs on the same connection.
            dr.Close();

            command = new SqlCommand(leftQuery, connection);

            dr = command.ExecuteReader();
            if (dr.VisibleFieldCount < 2)
            {
                throw new SpatialVUException("The queries for intersectionjoin should return an id and geometry column");
            }


            if (cacheLeft)  //using enumerator, gotta cache first so connection stays open until done
            {
                // The cache receives the flags and the right index; the left pass itself runs
                // later, as the cache is enumerated.
                IntersectionCache cache = new IntersectionCache();
               
               cache.FullLeft = fullLeft;
               cache.FullRight = fullRight;
               cache.LeftRemainders = leftRemainders;
               cache.RightRemainders = rightRemainders;
               cache.Index = g2;

                while (dr.Read())
                {
                    Geometry g1 = Geometry.FromBinary(dr.GetSqlBytes(1).Buffer);

                    string id1 = dr.GetValue(0).ToString();
                   
                    cache.LeftEntries.Add(new LeftEntry(g1, id1));
                }

                dr.Close();

                // This returns through the finally block, whose dr.Close then runs on an already
                // closed reader.
                return cache;
            }
            else
            {

                int cands = 0;

                while (dr.Read())
                {
                    Geometry g1 = Geometry.FromBinary(dr.GetSqlBytes(1).Buffer);

                    Geometry ing, g1Remainder = null;


                    string id1 = dr.GetValue(0).ToString();


                    // The candidate query uses the left geometry's bounding box, so only right
                    // geometries in overlapping cells are intersected.
                    IEnumerable<GeometryIndexer<string>.TaggedGeometry> g3 = g2.TouchingBounds(g1.Bounds());

                    bool hasIntersections = false;
                    foreach (GeometryIndexer<string>.TaggedGeometry g4 in g3)
                    {
                        ing = g1.Intersection(g4.Geometry);

                        cands++;

                        // Any IsEmpty value other than 1 counts as a real intersection and
                        // produces a result row.
                        if (ing.IsEmpty() != 1)
                        {
                            hasIntersections = true;
                            IntersectionItem ii = new IntersectionItem();

                            ii.Geometry = ing;
                            ii.LeftID = id1;
                            ii.RightID = g4.Tag;

                            results.Add(ii);

                            if (leftRemainders)
                            {
                                if (g1Remainder == null)
                                {
                                    g1Remainder = g1.Clone();
                                }
                                // The remainder is cloned on the first hit only, so it stays null
                                // for a left row with no matches and is then skipped below.
                                g1Remainder = g1Remainder.Difference(ing);
                            }


                            // Remainder is stored on the shared index entry, so it builds up over
                            // every left row that hits that entry.
                            if (rightRemainders)
                            {
                                if (g4.Remainder == null)
                                {
                                    g4.Remainder = g4.Geometry.Clone();
                                }
                                g4.Remainder = g4.Remainder.Difference(ing);
                            }
                        }
                    }


                    //do we want to give the "left remainder" - anything leftover from the left geometry that didn't intersect
                    if (leftRemainders && g1Remainder != null && g1Remainder.IsEmpty() == 0)
                    {
                        IntersectionItem ii = new IntersectionItem();

                        ii.Geometry = g1Remainder;
                        ii.LeftID = id1;
                        ii.RightID = null;

                        results.Add(ii);

                    }

                    // An unmatched left row under fullLeft is returned whole with a null RightID.
                    if (!hasIntersections & fullLeft)
                    {
                        IntersectionItem ii = new IntersectionItem();

                        ii.Geometry = g1;
                        ii.LeftID = id1;
                        ii.RightID = null;

                        results.Add(ii);

                    }

                }

                dr.Close();

                // The right pass reads the Remainder values left by the loop above, so it must run
                // after it.
                if (rightRemainders | fullRight)
                {
                    foreach (GeometryIndexer<string>.TaggedGeometry g1 in g2.TaggedGeometries)
                    {
                        if (rightRemainders && g1.Remainder != null && g1.Remainder.IsEmpty() == 0)
                        {
                            IntersectionItem ii = new IntersectionItem();

                            ii.Geometry = g1.Remainder;
                            ii.LeftID = null;
                            ii.RightID = g1.Tag;

                            results.Add(ii);
                        }

                        // An entry whose Remainder is still null is treated as unmatched, and
                        // fullRight returns its whole geometry with a null LeftID.
                        if (g1.Remainder == null & fullRight)
                        {
                            IntersectionItem ii = new IntersectionItem();

                            ii.Geometry = g1.Geometry;
                            ii.LeftID = null;
                            ii.RightID = g1.Tag;

                            results.Add(ii);
                        }
                    }
                }

                return results;
            }
            } finally {
                dr.Close();
            }
        }
        /// <summary>
        /// Returns the value of the first Geometry-typed column in the row's table, or null when
        /// there is no such column or the value is not a Geometry. Callers use the result directly,
        /// so every row is expected to carry a geometry.
        /// </summary>
        public static Geometry GetGeometry(DataRow dr)
        {
            Geometry ret = null;

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dc.DataType == typeof(Geometry))
                {
                    ret = dr[dc] as Geometry;
                    break;
                }
            }

            return ret;

        }

        /// <summary>
        /// Unions the bounds of every row's geometry, starting from a box marked Empty; an empty
        /// table returns that Empty box. The result sizes the Octree in the DataTable joins.
        /// </summary>
        public static BoundingBox GetTableBounds(DataTable dt)
        {
            BoundingBox ret = new BoundingBox();

            ret.Empty = true;

            foreach (DataRow dr in dt.Rows)
            {
                Geometry ing = GetGeometry(dr);
                ret.UnionWithBox(ing.Bounds());
            }

            return ret;
        }

        /// <summary>
        /// Folds any number of tables into one by intersecting them in pairs, smallest row count
        /// first. The running result is the bottom table and the next table is the top, and each
        /// step keeps intersections and both kinds of remainder. Fewer than two tables gives null,
        /// and a cancelled step returns null, which ends the fold.
        /// </summary>
        public static DataTable HandleIntersectionJoinWithMultipleTables(DataTable[] tables, 
            BackgroundWorker worker, DoWorkEventArgs workerArgs)
        {
            //sort the tables so we process the smaller ones first
            List<DataTable> dts = new List<DataTable>(tables);

            // Sorting by row count keeps the first, smallest table as the running result, which is
            // the side walked row by row.
            dts.Sort(delegate (DataTable bottom, DataTable top)
            {
                return bottom.Rows.Count.CompareTo(top.Rows.Count);
            });

            if (dts.Count < 2)
            {
                return null;
            }

            DataTable lastResult = dts[0];

            for (int count = 1; count < dts.Count; count++)
            {
                // The step's progress base is (count - 1) * 100 / dts.Count, and each step's
                // 0..100 range is divided by dts.Count. With 3 tables the first step covers 0..33,
                // and the second starts at 33 and reports 33 + 100/3 = 66 at its end.
                DataTable next = HandleIntersectionJoinWithTables(lastResult, dts[count], true, true, true, worker, workerArgs, (count - 1) * 100 / dts.Count, dts.Count);
                // Each step disposes its input result; on the first step that is dts[0], one of
                // the caller's own tables.
                lastResult.Dispose();
                lastResult = next;
                if (lastResult == null)
                {
                    break;
                }
            }

            return lastResult;
        }

        /// <summary>
        /// This uses integer division: with progressDiv 3, an amount of 83 adds 27 to progressBase.
        /// </summary>
        static void ReportPartialProgress(BackgroundWorker w, int amt, int progressBase, int progressDiv)
        {
            w.ReportProgress(progressBase + amt / progressDiv);
        }

        /// <summary>
        /// An in-memory intersection join. The top table's visible geometries go into an Octree
        /// tagged with their row index, each visible bottom geometry is intersected with its
        /// candidates, and output rows are built afterwards from the recorded indexes. The result
        /// holds the bottom's non-geometry columns, then the top's, then one Geometry column.
        /// Progress comes in fixed stages (3, 6, 11, 11 to 83 during the bottom pass, 83, 91, 100)
        /// scaled by ReportPartialProgress, and a pending cancellation sets Cancel and returns
        /// null.
        /// </summary>
        public static DataTable HandleIntersectionJoinWithTables(DataTable bottomTable, 
            DataTable topTable,
            bool includeIntersections,
            bool includeBottomRemainders,
            bool includeTopRemainders, 
            BackgroundWorker worker,
            DoWorkEventArgs workerArgs,  int progressBase = 0, int progressDiv = 1)
        {
            // A missing table returns null without touching the worker, the same result a
            // cancellation gives.
            if (bottomTable == null || topTable == null)
            {
                return null;
            }

            // Output columns carry each table's prefix. A top column whose unprefixed name already
            // exists in ret gets "_Right" appended until the name is free.
            string leftPrefix = DataSetExtensions.GetColumnPrefix(bottomTable); 
            string rightPrefix = DataSetExtensions.GetColumnPrefix(topTable);


            DataTable ret = new DataTable();
            Dictionary<string, string> rightColumns = new Dictionary<string, string>();

            foreach (DataColumn dc in bottomTable.Columns)
            {
                if (worker != null && worker.CancellationPending && workerArgs != null)
                {
                    workerArgs.Cancel = true;
                    return null;
                }
                // Geometry-typed columns, and columns named Geometry or Geometry_..., are left
                // out, because the single output Geometry column replaces them.
                if (dc.DataType != typeof(Geometry) && !IgnorableColumn(dc.ColumnName))
                {
                    ret.Columns.Add(new DataColumn(leftPrefix + dc.ColumnName, dc.DataType));
                }
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                ReportPartialProgress(worker, 3, progressBase, progressDiv);
            }

            foreach (DataColumn dc in topTable.Columns)
            {
                if (worker != null && worker.CancellationPending && workerArgs != null)
                {
                    workerArgs.Cancel = true;
                    return null;
                }
                if (dc.DataType != typeof(Geometry) && !IgnorableColumn(dc.ColumnName))
                {
                    if (!ret.Columns.Contains(dc.ColumnName))
                    {
                        ret.Columns.Add(new DataColumn(rightPrefix + dc.ColumnName, dc.DataType));
                    }
                    else
                    {
                        string free = rightPrefix + dc.ColumnName + "_Right";
                        while (ret.Columns.Contains(free)) free += "_Right";
                        ret.Columns.Add(new DataColumn(free, dc.DataType));
                    }
                    // rightColumns maps each kept top column to the output name it was given, and
                    // the row-building loop uses it to find that column again.
                    rightColumns[dc.ColumnName] = ret.Columns[ret.Columns.Count - 1].ColumnName;
                }

            }
            if (worker != null && worker.WorkerReportsProgress)
            {
                ReportPartialProgress(worker, 6, progressBase, progressDiv);
            }
            // The single result geometry column is added last, after all attribute columns.
            ret.Columns.Add(new DataColumn("Geometry", typeof(Geometry)));

            List<IntersectionItem> outRows = new List<IntersectionItem>();

            // The Octree is sized from the bounds of all top rows, including rows that are skipped
            // below.
            Octree<IndexedGeometry> topTree = new Octree<IndexedGeometry>(GetTableBounds(topTable));

            for (int rightRow = 0; rightRow < topTable.Rows.Count; rightRow++)
            {
                DataRow dr = topTable.Rows[rightRow];

                // Deleted or detached top rows are skipped but keep their position, because
                // rightRow is the index into topTable.Rows used later to copy the row's columns.
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (worker != null && worker.CancellationPending && workerArgs != null)
                {
                    workerArgs.Cancel = true;
                    return null;
                }

                Geometry g = GetGeometry(dr);

                // Invisible top geometries are not indexed, so they never match and never appear
                // among the top remainders.
                if (g.Visible)
                {
                    topTree.Add(g.Bounds(), new IndexedGeometry(g, rightRow));
                }
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                ReportPartialProgress(worker, 11, progressBase, progressDiv);
            }

            for (int leftRow = 0; leftRow < bottomTable.Rows.Count; leftRow++)
            {
                DataRow dr = bottomTable.Rows[leftRow];

                // Bottom-pass progress spans 11 to 83: with 50 bottom rows, row 25 reports 11 + 72
                // * 25 / 50 = 47 before scaling.
                int rProg = Convert.ToInt32(11 + (72.0 * leftRow / bottomTable.Rows.Count));

                if (worker != null)
                {
                    if (worker.CancellationPending && workerArgs != null)
                    {
                        workerArgs.Cancel = true;
                        return null;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        ReportPartialProgress(worker, rProg, progressBase, progressDiv);
                    }
                }

                Geometry leftGeom = GetGeometry(dr);

                // An invisible bottom geometry produces no rows at all, not even a remainder.
                if (leftGeom.Visible)
                {

                    // The remainder starts as a full copy, so a bottom row with no matches is
                    // written whole as its own remainder when includeBottomRemainders is set.
                    Geometry leftRemainder = leftGeom.Clone();

                    IEnumerable<IndexedGeometry> matches = topTree.TouchingBounds(leftGeom.Bounds());

                    foreach (IndexedGeometry taggedRight in matches)
                    {
                        if (worker != null && worker.CancellationPending && workerArgs != null)
                        {
                            workerArgs.Cancel = true;
                            return null;
                        }

                        // Every candidate is intersected with the top geometry that gji() returns.
                        Geometry inters = leftGeom.Intersection(taggedRight.gji());

                        if (inters.IsEmpty() != 1)
                        {
                            if (includeIntersections)
                            {
                                IntersectionItem ii = new IntersectionItem();
                                ii.Geometry = inters;
                                ii.LeftIndex = leftRow;
                                // The index recorded for the top side is whatever bru() returns;
                                // the row-building loop reads topTable.Rows at that position.
                                ii.rightIndex = taggedRight.bru();

                                outRows.Add(ii);
                            }
                            if (includeBottomRemainders)
                            {
                                // Each overlapping top geometry is cut out of the running
                                // remainder, and 0.0001 is passed to FilterDistanceInPlace on the
                                // result after each cut.
                                leftRemainder = leftRemainder.Difference(taggedRight.gji());
                                leftRemainder.FilterDistanceInPlace(0.0001);

                            }

                            // Top remainders are updated on the Octree entry itself, and the final
                            // pass over topTree.AllEntries reads them.
                            if (includeTopRemainders)
                            {
                                if (taggedRight.brv() == null)
                                {
                                    taggedRight.bru(taggedRight.gji().Clone());
                                }

                                taggedRight.bru(taggedRight.brv().Difference(inters));
                                taggedRight.brv().FilterDistanceInPlace(0.0001);
                            }

                        }
                    }

                    // A bottom remainder row has rightIndex -1, so only bottom columns are filled
                    // later.
                    if (includeBottomRemainders && leftRemainder.IsEmpty() == 0)
                    {
                        IntersectionItem ii = new IntersectionItem();
                        ii.Geometry = leftRemainder;
                        ii.LeftIndex = leftRow;
                        ii.rightIndex = -1;

                        outRows.Add(ii);
                    }
                }
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                ReportPartialProgress(worker, 83, progressBase, progressDiv);
            }

            if (includeTopRemainders)
            {
                // This runs after the whole bottom pass. An entry whose brv() is null is written
                // with its full top geometry; otherwise its brv() is written when it is not empty.
                // Both kinds have LeftIndex -1.
                foreach (IndexedGeometry taggedRight in topTree.AllEntries)
                {
                    if (worker != null && worker.CancellationPending && workerArgs != null)
                    {
                        workerArgs.Cancel = true;
                        return null;
                    }

                    if (taggedRight.brv() == null)
                    {
                        IntersectionItem ii = new IntersectionItem();
                        ii.Geometry = taggedRight.gji();
                        ii.rightIndex = taggedRight.bru();
                        ii.LeftIndex = -1;

                        outRows.Add(ii);
                    }
                    else if (taggedRight.brv().IsEmpty() == 0)
                    {
                        IntersectionItem ii = new IntersectionItem();
                        ii.Geometry = taggedRight.brv();
                        ii.rightIndex = taggedRight.bru();
                        ii.LeftIndex = -1;

                        outRows.Add(ii);
                    }
                }
            }
            if (worker != null && worker.WorkerReportsProgress)
            {
                ReportPartialProgress(worker, 91, progressBase, progressDiv);
            }
            // Rows are built only now, so the spatial pass keeps just indexes; a -1 index leaves
            // that side's columns DBNull.
            foreach (IntersectionItem ii in outRows)
            {
                if (worker != null && worker.CancellationPending && workerArgs != null)
                {
                    workerArgs.Cancel = true;
                    return null;
                }

                DataRow dr = ret.NewRow();
                dr["Geometry"] = ii.Geometry;
                if (ii.LeftIndex != -1)
                {
                    DataRow leftSrc = bottomTable.Rows[ii.LeftIndex];

                    foreach (DataColumn dc in leftSrc.Table.Columns)
                    {
                        if (dc.DataType == typeof(Geometry))
                        {
                            continue;
                        }

                        if (worker != null && worker.CancellationPending && workerArgs != null)
                        {
                            workerArgs.Cancel = true;
                            return null;
                        }

                        string colName = leftPrefix + dc.ColumnName;
                        // Columns that were skipped when ret was built, or whose type differs, are
                        // not copied.
                        if (ret.Columns.Contains(colName) && dc.DataType == ret.Columns[colName].DataType)
                        {
                            dr[colName] = leftSrc[dc.ColumnName];
                        }
                    }
                }

                if (ii.rightIndex != -1)
                {
                    DataRow rightSrc = topTable.Rows[ii.rightIndex];

                    foreach (DataColumn dc in rightSrc.Table.Columns)
                    {
                        if (dc.DataType == typeof(Geometry))
                        {
                            continue;
                        }
                        if (worker != null && worker.CancellationPending && workerArgs != null)
                        {
                            workerArgs.Cancel = true;
                            return null;
                        }
                        string colName = rightPrefix + dc.ColumnName;
                        // Every kept top column has an entry in rightColumns; the fallback name
                        // only comes up for columns that were not added, and the Contains checks
                        // below then skip them.
                        string colName2 = rightColumns.ContainsKey(dc.ColumnName) ? rightColumns[dc.ColumnName] : colName + "_Right";

                        // The column made for it when the columns were created is tried first.
                        if (ret.Columns.Contains(colName2))
                        {
                            if (dc.DataType == ret.Columns[colName2].DataType)
                            {
                                dr[colName2] = rightSrc[dc.ColumnName];
                            }
                        }
                        else
                        {
                            if (ret.Columns.Contains(colName))
                            {
                                if (dc.DataType == ret.Columns[colName].DataType)
                                {
                                    dr[colName] = rightSrc[dc.ColumnName];
                                }
                            }
                        }

                    }
                }

                ret.Rows.Add(dr);
            }
            if (worker != null && worker.WorkerReportsProgress)
            {
                ReportPartialProgress(worker, 100, progressBase, progressDiv);
            }


            return ret;

        }
        /// <summary>
        /// The match ignores case, so Geometry, GEOMETRY and names such as geometry_2 are all
        /// treated as geometry columns and left out of join outputs.
        /// </summary>
        static bool IgnorableColumn(string name)
        {
            if (string.Compare(name, "Geometry", true) == 0)
            {
                return true;
            }
            if (name.StartsWith("Geometry_", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A distance join over DataTables. Right geometries go into an Octree, and each left
        /// geometry queries it with its bounds expanded by distance; each pair is tested first by
        /// box distance and then by exact Distance. Output columns carry no prefix: left columns,
        /// then right columns (a clash adds _Right once), then the left Geometry and a Distance
        /// column. Progress goes 3, 6, 11, 11 to 83, 83, 91, 100, and a cancellation returns null.
        /// </summary>
        public static DataTable HandleDistanceJoinWithTables(DataTable leftTable, 
            DataTable rightTable, 
            bool includeInRange,
            bool includeAllLeft, 
            bool includeAllRight, 
            double distance, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (leftTable == null || rightTable == null)
            {
                return null;
            }

            DataTable ret = new DataTable();

            foreach (DataColumn dc in leftTable.Columns)
            {
                if (worker != null && worker.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    return null;
                }
                if (dc.DataType != typeof(Geometry) && !IgnorableColumn(dc.ColumnName))
                {
                    ret.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));
                }
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(3);
            }

            foreach (DataColumn dc in rightTable.Columns)
            {
                if (worker != null && worker.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    return null;
                }

                if (dc.DataType != typeof(Geometry) && !IgnorableColumn(dc.ColumnName))
                {
                    if (!ret.Columns.Contains(dc.ColumnName))
                    {
                        ret.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));
                    }
                    else
                    {
                        // With two Name columns the output has Name from the left and Name_Right
                        // from the right; the row-filling loop relies on this naming.
                        ret.Columns.Add(new DataColumn(dc.ColumnName + "_Right", dc.DataType));
                    }
                }

            }
            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(6);
            }

            // These positions are recorded so rows can be filled by index later.
            int leftGeomIndex = ret.Columns.Count;
            ret.Columns.Add(new DataColumn("Geometry", typeof(Geometry)));

            int distanceIndex = ret.Columns.Count;
            ret.Columns.Add(new DataColumn("Distance", typeof(double)));

            List<DistanceItem> outRows = new List<DistanceItem>();

            Octree<IndexedGeometry> rightTree = new Octree<IndexedGeometry>(GetTableBounds(rightTable));


            for (int rightRow = 0; rightRow < rightTable.Rows.Count; rightRow++)
            {
                DataRow dr = rightTable.Rows[rightRow];
                if (worker != null && worker.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    return null;
                }

                Geometry g = GetGeometry(dr);

                // Unlike the intersection join, every right row is indexed here, with no
                // visibility or row-state filter.
                rightTree.Add(g.Bounds(), new IndexedGeometry(g, rightRow));
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(11);
            }

            for (int leftRow = 0; leftRow < leftTable.Rows.Count; leftRow++)
            {
                DataRow dr = leftTable.Rows[leftRow];

                // Left-pass progress spans 11 to 83, the same way as in the intersection join but
                // with no scaling.
                int rProg = Convert.ToInt32(11 + (72.0 * leftRow / leftTable.Rows.Count));

                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return null;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        worker.ReportProgress(rProg);
                    }
                }

                Geometry leftGeom = GetGeometry(dr);

                // Expanding the query box by distance makes right geometries up to that distance
                // away into candidates, not only overlapping ones.
                IEnumerable<IndexedGeometry> matches = rightTree.TouchingBounds(leftGeom.Bounds().Expand(distance));
                foreach (IndexedGeometry taggedRight in matches)
                {
                    if (worker != null && worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return null;
                    }

                    bool inRange = false;

                    // The box distance is a cheap lower bound, and the exact Distance is skipped
                    // when the box distance already exceeds the limit. For example, with distance
                    // 10, boxes 4 apart and an exact distance of 12, the pair is a candidate but
                    // not in range.
                    double dis = leftGeom.Bounds().Distance(taggedRight.gji().Bounds());

                    if (dis <= distance)
                    {
                        dis = leftGeom.Distance(taggedRight.gji());

                        if (dis <= distance)
                        {
                            inRange = true;
                        }
                    }
                    if (inRange)
                    {

                        // In-range matches pass the left geometry to bru; the includeAllRight pass
                        // below writes only entries whose brv() is still null.
                        taggedRight.bru(leftGeom);
                        if (includeInRange)
                        {
                            DistanceItem di = new DistanceItem();
                            di.Distance = dis;
                            di.LeftIndex = leftRow;
                            di.rightIndex = taggedRight.bru();

                            outRows.Add(di);
                        }
                    }
                    else
                    {
                        // With includeAllLeft, a candidate that is out of range still yields a row
                        // that carries both indexes and Distance -1.
                        if (includeAllLeft)
                        {
                            DistanceItem di = new DistanceItem();
                            di.Distance = -1;
                            di.LeftIndex = leftRow;
                            di.rightIndex = taggedRight.bru();
                            outRows.Add(di);

                        }
                    }
                }

            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(83);
            }

            // This runs after the whole left pass, so every in-range match has already been
            // applied to the entries.
            if (includeAllRight)
            {
                foreach (IndexedGeometry taggedRight in rightTree.AllEntries)
                {
                    if (worker != null && worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return null;
                    }

                    if (taggedRight.brv() == null)
                    {
                        DistanceItem di = new DistanceItem();
                        di.rightIndex = taggedRight.bru();
                        di.LeftIndex = -1;
                        di.Distance = -1;
                        outRows.Add(di);
                    }
                }
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(91);
            }

            // In the output, Distance -1 marks rows that are not in-range pairs.
            foreach (DistanceItem di in outRows)
            {
                if (worker != null && worker.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    return null;
                }

                DataRow dr = ret.NewRow();
                dr[distanceIndex] = di.Distance;
                if (di.LeftIndex != -1)
                {
                    DataRow leftSrc = leftTable.Rows[di.LeftIndex];

                    foreach (DataColumn dc in leftSrc.Table.Columns)
                    {
                        if (worker != null && worker.CancellationPending && e != null)
                        {
                            e.Cancel = true;
                            return null;
                        }

                        if (dc.DataType == typeof(Geometry))
                        {
                            // The left geometry is cloned into the single Geometry column; rows
                            // with no left side leave that column empty.
                            dr[leftGeomIndex] = (leftSrc[dc] as Geometry).Clone();
                        }
                        else
                        {
                            if (ret.Columns.Contains(dc.ColumnName))
                            {
                                if (dc.DataType == ret.Columns[dc.ColumnName].DataType)
                                {
                                    dr[dc.ColumnName] = leftSrc[dc.ColumnName];
                                }
                            }
                        }


                    }
                }

                if (di.rightIndex != -1)
                {
                    DataRow rightSrc = rightTable.Rows[di.rightIndex];

                    foreach (DataColumn dc in rightSrc.Table.Columns)
                    {
                        if (dc.DataType == typeof(Geometry))
                        {
                            continue;
                        }
                        if (worker != null && worker.CancellationPending && e != null)
                        {
                            e.Cancel = true;
                            return null;
                        }

                        // A right column whose name clashed was added as name_Right, so that name
                        // is tried first, then the plain name.
                        if (ret.Columns.Contains(dc.ColumnName + "_Right"))
                        {
                            if (dc.DataType == ret.Columns[dc.ColumnName + "_Right"].DataType)
                            {
                                dr[dc.ColumnName + "_Right"] = rightSrc[dc.ColumnName];
                            }
                        }
                        else
                        {
                            if (ret.Columns.Contains(dc.ColumnName))
                            {
                                if (dc.DataType == ret.Columns[dc.ColumnName].DataType)
                                {
                                    dr[dc.ColumnName] = rightSrc[dc.ColumnName];
                                }
                            }
                        }

                    }
                }

                ret.Rows.Add(dr);
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(100);
            }

            return ret;

        }

        /// <summary>
        /// Unboxes an IntersectionItem from obj into its two IDs and its geometry; obj must be a
        /// boxed IntersectionItem, or the cast throws.
        /// </summary>
        public static void IntersectionJoinValues(object obj, out string leftID, out string rightID, out Geometry intersection)
        {
            JoinProcedures.IntersectionItem data = (JoinProcedures.IntersectionItem)obj;

            leftID = data.LeftID;
            rightID = data.RightID;
            intersection = data.Geometry;

        }

        /// <summary>
        /// Clips a layer by one geometry. The geometry goes into a one-row table with Index 0 and
        /// is intersection-joined as the top table against layerData as the bottom, keeping
        /// intersections only. Each layer feature that overlaps yields a row with its attributes,
        /// the Index column and the clipped piece.
        /// </summary>
        public static DataTable ClipDataTableWithGeometry(Geometry clipGeometry, DataTable layerData, 
                                                            BackgroundWorker worker = null, DoWorkEventArgs e = null)
        {
            DataTable clipTable = new DataTable();
            clipTable.Columns.Add("Geometry", typeof(Geometry));
            clipTable.Columns.Add("Index", typeof(int)); 

            DataRow dr = clipTable.NewRow();
            dr["Geometry"] = clipGeometry;
            dr["Index"] = 0;
            clipTable.Rows.Add(dr);

            // With no layer rows, the clip geometry keeps its SRID.
            if (layerData.Rows.Count > 0)
            {
                // The clip geometry takes the SRID of the geometry columns in the first layer row,
                // and the last one wins if there are several. The clip table's row holds this same
                // object, so the caller's geometry changes too.
                foreach (object o in layerData.Rows[0].ItemArray)
                {
                    if (o is Geometry)
                    {
                        clipGeometry.SRID = (o as Geometry).SRID;
                    }
                }
            }
            // Intersections only: layer parts outside the clip geometry and the clip geometry's
            // own remainder are not returned.
            return HandleIntersectionJoinWithTables(layerData, clipTable, true, false, false, worker, e);
        }


        private sealed partial class IntersectionCache : IEnumerator<IntersectionItem>, IEnumerable<IntersectionItem>
        {
            /// <summary>
            /// The flags and the right index are copied from the join call, and LeftEntries holds
            /// every left row read up front. The cache is its own enumerator, so it can be
            /// enumerated only once: GetEnumerator returns this and Reset throws.
            /// </summary>
            public bool LeftRemainders;
            public bool RightRemainders;
            public bool FullLeft;
            public bool FullRight;
            public  List<LeftEntry> LeftEntries = new List<LeftEntry>();
            public  GeometryIndexer<string> Index;
            /// <summary>
            /// pending holds the results that are ready to hand out; Current is always its first
            /// element.
            /// </summary>
            List<IntersectionItem> pending = new List<IntersectionItem>();
            int leftPosition =0;
            int rightPosition=0;

            public IntersectionItem Current
            {
                get { return pending[0]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Drops the result just consumed, then calls FillPending when the queue is empty, and
            /// returns false once FillPending adds nothing. The first call finds pending empty,
            /// removes nothing and fills it, so Current is then the first result.
            /// </summary>
            public bool MoveNext()
            {
                if (pending.Count > 0)
                {
                    pending.RemoveAt(0);
                }

                if (pending.Count == 0)
                {
                    FillPending();

                    if (pending.Count == 0)
                    {
                        return false;
                    }
                }

                return true;
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            public IEnumerator<IntersectionItem> GetEnumerator()
            {
                return this;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this;
            }
        }

        /// <summary>
        /// One left row held by the cache: its parsed geometry and its ID string.
        /// </summary>
        private struct LeftEntry
        {
            public Geometry Shape;
            public string Key;
            public LeftEntry(Geometry shape, string key)
            {
                Shape = shape;
                Key = key;
            }
        }

    }
}
