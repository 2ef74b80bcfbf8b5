/*
 * Runs spatial intersection joins between two sets of geometries and one distance join, with three
 * kinds of output: rows streamed into a SQL Server table, a list or lazy enumerator of
 * IntersectionItem values, or a new DataTable. Each join indexes one side by bounds (a
 * GeometryIndexer grid or an Octree) and then walks the other side, asking the index for
 * candidates whose bounds touch. Each candidate is then tested exactly with Intersection or
 * Distance. Optional remainder passes subtract matched parts from each geometry; the right or top
 * side's remainders are stored on the index entries, so they are written only after every left row
 * has been processed. The DataTable joins build their output columns first, collect index pairs,
 * and then copy column values into rows, reporting progress and honouring BackgroundWorker
 * cancellation between steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Linq;

namespace BrireLix.Spatial {
    public static partial class JoinProcedures {
        /// <summary>
        /// Intersection Join two queries
        /// Use splits to divide the boundaries of the right query
        /// using an equal grid
        /// </summary>
        /// <param name="leftQuery">The query for the left data</param>
        /// <param name="rightQuery">The query for the right data</param>
        /// <param name="bounds">box to restrict the area of the intersectionjoin</param>
        /// <param name="splits">The number of splits</param>
        /// <param name="intersections">Not used</param>
        /// <param name="doleft">Output geometries that represent the left query geometries that don't intersect the right</param>
        /// <param name="fullLeft">Output all left values whether or not there was an intersection</param>
        /// <param name="doRight">Output geometries that represent the right query geometries that don't intersect the left</param>
        /// <param name="fullRight">Output all right values whether or not there was an intersection</param>
        /// <param name="cacheLeft">Store all left data in memory</param>
        public static IEnumerable<IntersectionItem> HandleIntersectionJoin(string leftQuery, string rightQuery, BoundingBox bounds, int splits, bool intersections, bool doleft, bool fullLeft, bool doRight, bool fullRight, bool cacheLeft) {

            // "context connection=true" is SQL Server's in-process CLR connection, so this
            // overload only works when run inside the database engine.
            using (SqlConnection conn = new SqlConnection("context connection=true")) {
                conn.Open();
                Geometry.EnsureVersionFunctions(conn);
                // The intersections flag is not passed on, so every non-empty intersection is
                // returned. Both the list path and the cacheLeft path finish reading and close
                // their readers before this returns, so disposing the connection at the end of the
                // using block does not cut off either query.
                return HandleIntersectionJoinWithConn(leftQuery, rightQuery, bounds, splits, doleft, fullLeft, doRight, fullRight, cacheLeft, conn);
            }
        }

        /// <summary>
        /// Result of one join output. The query-based joins fill LeftID and RightID, with null for
        /// a missing side. The DataTable join fills LeftIndex and rightIndex, with -1 for a missing
        /// side.
        /// </summary>
        public struct IntersectionItem {
            public string LeftID;
            public string RightID;
            public Geometry Geometry;

            /// <summary>
            /// Row positions in the bottom and top DataTables, used only by
            /// HandleIntersectionJoinWithTables to copy attribute columns back into the output
            /// rows.
            /// </summary>
            public int LeftIndex;
            public int rightIndex;
        }

        /// <summary>
        /// Loads the right query fully into memory and grid-indexes it, then streams the left query
        /// row by row. For each left row it writes intersection rows, and optionally remainder and
        /// full rows, through SqlBulkCopy into tableName. The table is created with one column per
        /// attribute of both sides plus a leading Intersection column.
        /// </summary>
        public static void HandleIntersectionJoinTableWithConn(string leftQuery, string rightQuery, string tableName, BoundingBox bounds, int splits, bool intersections, bool leftRemainders, bool fullLeft, bool rightRemainders, bool fullRight, SqlConnection connection) {
            string server = connection.DataSource;
            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();
            // Zero or negative splits falls back to a 32 x 32 x 32 grid; an axis with zero extent
            // later gets a single cell instead.
            if (splits <= 0)
                splits = 32;
            DataTable rightTable = new DataTable();
            // CommandTimeout is in seconds, so each query may run for up to 6000 seconds. The
            // whole right result set is held in rightTable for the rest of the join.
            SqlDataAdapter rightDataAdapter = new SqlDataAdapter(new SqlCommand(rightQuery, connection) { CommandTimeout = 6000 });
            rightDataAdapter.Fill(rightTable);
            int rightGeometryIdx = -1;
            // The first Geometry-typed column of the right table is used as its geometry; any
            // later Geometry columns are copied as plain attributes.
            for (int i = 0; i < rightTable.Columns.Count; i++)
                if (rightTable.Columns[i].DataType == typeof(Geometry)) {
                    rightGeometryIdx = i;
                    break;
                }

            if (rightGeometryIdx == -1)
#pragma warning disable CA2201 // Do not raise reserved exception types
                throw new SpatialVUException("There is no Geometry type column in the right query");
#pragma warning restore CA2201 // Do not raise reserved exception types

            // A bounds box with zero width or zero height is replaced by the union of every right
            // geometry's bounds. Each right row must therefore have a non-null geometry, since
            // Bounds() is called on it directly.
            if (bounds.Width() == 0 || bounds.Height() == 0) {
                bounds = new BoundingBox {
                    Empty = true
                };
                foreach (DataRow dr in rightTable.Rows)
                {
                    Geometry pt = dr.ItemArray[rightGeometryIdx] as Geometry;
                    bounds.UnionWithBox(pt.Bounds());
                }
            }
            {
                // Axes with no extent get one cell. For example, a flat 2D box with splits 32
                // gives a 32 x 32 x 1 grid.
                int xSplits = bounds.Width() == 0 ? 1 : splits;
                int ySplits = bounds.Height() == 0 ? 1 : splits;
                int zSplits = bounds.Depth() == 0 ? 1 : splits;
                // Each right DataRow is stored as the tag of its geometry, so intersecting rows
                // can later copy their right attributes straight from tagged.Tag.ItemArray.
                GeometryIndexer<DataRow> indexer = new GeometryIndexer<DataRow>(bounds, xSplits, ySplits, zSplits);
                foreach (DataRow dr in rightTable.Rows)
                {
                    Geometry pt = dr.ItemArray[rightGeometryIdx] as Geometry;
                    indexer.Add(dr, pt);
                }

                SqlCommand lc = new SqlCommand(leftQuery, connection) { CommandTimeout = 6000 };
                // The left query is read forward only, so left rows are never held in memory
                // beyond the current one.
                using (SqlDataReader sdr = lc.ExecuteReader()) {
                DataTable schemaTable = sdr.GetSchemaTable();
                int leftGeometryIdx = -1;
                DataTable outputTable = new DataTable();
                // repeatCount counts left rows read and triggers schema setup on the first one.
                // outputCount counts candidate pairs tested and lastOutputCount counts rows handed
                // to WriteRow; neither counter changes what is written.
                long repeatCount = 0;
                int outputCount = 0;
                int lastOutputCount = 0;
                // Bulk copy uses its own connection to the same server and database because the
                // first connection is busy with the open left reader for the whole loop.
                using (var bConn = new SqlConnection("server=" + server + ";integrated security=true;database=" + connection.Database)) {
                    bConn.Open();
                    SqlBulkCopy bc = new SqlBulkCopy(bConn);
                    bc.DestinationTableName = tableName;
                    // One slot for the intersection, plus every left column except its geometry,
                    // plus every right column except its geometry. For example, 3 left and 4 right
                    // columns give 1 + 2 + 3 = 6 slots.
                    object[] params1 = new object[schemaTable.Rows.Count + rightTable.Columns.Count - 1];
                    while (sdr.Read()) {
                        repeatCount++;
                        // The output layout can only be built once the left schema is known, so it
                        // is done on the first row and skipped on every later row.
                        if (repeatCount == 1) {
                            // Without a break, the last Geometry-typed left column is the one
                            // used, unlike the right side, which takes the first.
                            for (int i = 0; i < schemaTable.Rows.Count; i++)
                                if ((Type)schemaTable.Rows[i]["DataType"] == typeof(Geometry))
                                    leftGeometryIdx = i;
                            if (leftGeometryIdx == -1)
#pragma warning disable CA2201 // Do not raise reserved exception types
                                throw (new SpatialVUException("The left query for intersectionJoinTable should return at least one geometry column"));

                            // Intersection is the first column so it matches params1[0];
                            // SqlTypeName maps the Geometry type to varbinary(max) for the created
                            // table.
                            outputTable.Columns.Add("Intersection").DataType = typeof(Geometry);
#pragma warning restore CA2201 // Do not raise reserved exception types

                            // Left columns are added first and right columns second, skipping each
                            // side's geometry column, in the same order the loops below fill
                            // params1.
                            for (int i = 0; i < schemaTable.Rows.Count; i++) {
                                if (i != leftGeometryIdx)
                                    AddColumn(outputTable, schemaTable.Rows[i]["ColumnName"].ToString(), Convert.ToInt32(schemaTable.Rows[i]["ColumnSize"]), (Type)schemaTable.Rows[i]["DataType"]);
                            }
                            for (int i = 0; i < rightTable.Columns.Count; i++) {
                                if (i != rightGeometryIdx)
                                    AddColumn(outputTable, rightTable.Columns[i].ColumnName, rightTable.Columns[i].MaxLength, rightTable.Columns[i].DataType);
                            }
                            // CreateTable only creates the table when it doesn't already exist, so
                            // rows can be appended to an existing table whose columns must then
                            // match this layout.
                            CreateTable(tableName, outputTable, bConn);
                        }
                        Geometry leftGeometry = sdr[leftGeometryIdx] as Geometry;
                        Geometry remainderLeft = null;
                        bool found = false;

                        // The grid returns right entries whose cells touch the left bounds, which
                        // may include geometries that don't actually overlap. The exact
                        // Intersection test below filters those out.
                        foreach (GeometryIndexer<DataRow>.TaggedGeometry tagged in indexer.TouchingBounds(leftGeometry.Bounds())) {
                            Geometry intersection = leftGeometry.Intersection(tagged.Geometry);

                            outputCount++;
                            if (intersection.IsEmpty() != SqlBoolean.True) {
                                found = true;
                                // An intersection row holds the intersection geometry, all left
                                // attributes and all right attributes of this pair.
                                if (intersections) {
                                    params1[0] = intersection;
                                    var sink = 1;
                                    for (int j = 0; j < schemaTable.Rows.Count; j++) {
                                        if (j != leftGeometryIdx) {
                                            params1[sink] = sdr.GetValue(j);
                                            sink++;
                                        }
                                    }

                                    for (int j = 0; j < rightTable.Columns.Count; j++) {
                                        if (j != rightGeometryIdx) {
                                            params1[sink] = tagged.Tag.ItemArray[j];
                                            sink++;
                                        }
                                    }

                                    WriteRow(outputTable, bc, params1);
                                    lastOutputCount++;
                                }
                                // The left remainder starts as a clone of the left geometry on the
                                // first real overlap and loses each overlapping right geometry in
                                // turn.
                                if (leftRemainders) {
                                    if (remainderLeft == null)
                                        remainderLeft = leftGeometry.Clone();
                                    remainderLeft = remainderLeft.Difference(tagged.Geometry);
                                }
                                // tagged.Remainder lives on the shared index entry, so every left
                                // row that overlaps this right geometry keeps shrinking the same
                                // remainder until the right pass below writes it.
                                if (rightRemainders) {
                                    if (tagged.Remainder == null)
                                        tagged.Remainder = tagged.Geometry.Clone();
                                    tagged.Remainder = tagged.Remainder.Difference(leftGeometry);
                                }

                            }

                        }
                        // remainderLeft stays null when nothing overlapped, so a left row with no
                        // intersections never yields a remainder row; only fullLeft writes such a
                        // row. A fully covered left row writes nothing here.
                        if (leftRemainders && remainderLeft != null && remainderLeft.IsEmpty() == SqlBoolean.False) {
                            params1[0] = remainderLeft;
                            var sink = 1;
                            for (int j = 0; j < schemaTable.Rows.Count; j++) {
                                if (j != leftGeometryIdx) {
                                    params1[sink] = sdr.GetValue(j);
                                    sink++;
                                }
                            }
                            for (int j = 0; j < rightTable.Columns.Count; j++) {
                                if (j != rightGeometryIdx) {
                                    params1[sink] = null;
                                    sink++;
                                }
                            }
                            WriteRow(outputTable, bc, params1);
                            lastOutputCount++;
                        }
                        // A left row with no non-empty intersection is written whole, with every
                        // right attribute null.
                        if (!found & fullLeft) {
                            params1[0] = leftGeometry;
                            int sink = 1;
                            for (int j = 0; j < schemaTable.Rows.Count; j++) {
                                if (j != leftGeometryIdx) {
                                    params1[sink] = sdr.GetValue(j);
                                    sink++;
                                }
                            }
                            for (int j = 0; j < rightTable.Columns.Count; j++) {
                                if (j != rightGeometryIdx) {
                                    params1[sink] = null;
                                    sink++;
                                }
                            }
                            WriteRow(outputTable, bc, params1);
                            lastOutputCount++;
                        }
                    }
                    // When the left query returns no rows, the table is still created. The first
                    // byte[] column is taken as the left geometry and Intersection is typed
                    // byte[], which SqlTypeName maps to varbinary(max) because AddColumn isn't
                    // used for it.
                    if (repeatCount == 0) {
                        for (int i = 0; i < schemaTable.Rows.Count; i++) {
                            if ((Type)schemaTable.Rows[i]["DataType"] == typeof(byte[])) {
                                leftGeometryIdx = i;
                                break;
                            }
                        }
                        if (leftGeometryIdx == -1)
#pragma warning disable CA2201 // Do not raise reserved exception types
                            throw (new SpatialVUException("The left query for intersectionJoinTable should return at least one geometry column"));

                        outputTable.Columns.Add("Intersection").DataType = typeof(byte[]);
#pragma warning restore CA2201 // Do not raise reserved exception types

                        for (int i = 0; i < schemaTable.Rows.Count; i++) {
                            if (i != leftGeometryIdx)
                                AddColumn(outputTable, schemaTable.Rows[i]["ColumnName"].ToString(), Convert.ToInt32(schemaTable.Rows[i]["ColumnSize"]), (Type)schemaTable.Rows[i]["DataType"]);
                        }

                        for (int i = 0; i < rightTable.Columns.Count; i++) {
                            if (i != rightGeometryIdx)
                                AddColumn(outputTable, rightTable.Columns[i].ColumnName, rightTable.Columns[i].MaxLength, rightTable.Columns[i].DataType);
                        }
                        CreateTable(tableName, outputTable, bConn);
                    }

                    // The reader must be closed before the right pass so that all right remainders
                    // are final.
                    sdr.Close();
                    // Right-side rows are written only after every left row has been processed,
                    // since any later left row could still shrink a right remainder.
                    if (rightRemainders | fullRight) {
                        foreach (GeometryIndexer<DataRow>.TaggedGeometry tagged in indexer.TaggedGeometries) {
                            if (rightRemainders && tagged.Remainder != null && tagged.Remainder.IsEmpty() == SqlBoolean.False) {
                                params1[0] = tagged.Remainder;
                                var sink = 1;
                                for (int j = 0; j < schemaTable.Rows.Count; j++) {
                                    if (j != leftGeometryIdx) {
                                        params1[sink] = null;
                                        sink++;
                                    }
                                }
                                for (int j = 0; j < rightTable.Columns.Count; j++) {
                                    if (j != rightGeometryIdx) {
                                        params1[sink] = tagged.Tag.ItemArray[j];
                                        sink++;
                                    }
                                }
                                WriteRow(outputTable, bc, params1);
                                lastOutputCount++;
                            }
                            // Remainder is only ever set when rightRemainders is on. With
                            // rightRemainders off and fullRight on, every right row is therefore
                            // written whole; with both on, only right rows never touched by an
                            // intersection are.
                            if (tagged.Remainder == null & fullRight) {
                                params1[0] = tagged.Geometry;
                                int sink = 1;
                                for (int j = 0; j < schemaTable.Rows.Count; j++) {
                                    if (j != leftGeometryIdx) {
                                        params1[sink] = null;
                                        sink++;
                                    }
                                }

                                for (int j = 0; j < rightTable.Columns.Count; j++) {
                                    if (j != rightGeometryIdx) {
                                        params1[sink] = tagged.Tag.ItemArray[j];
                                        sink++;
                                    }
                                }
                                WriteRow(outputTable, bc, params1);
                                lastOutputCount++;
                            }
                        }
                    }
                    // A null row tells WriteRow to flush rows still buffered below its batch
                    // threshold; without it, up to 1000 trailing rows would never reach the
                    // server.
                    WriteRow(outputTable, bc, null);
                }
                }

            }
        }

        /// <summary>
        /// Builds a single guarded CREATE TABLE statement with every column nullable, so rows
        /// missing one side can be written with nulls.
        /// </summary>
        private static void CreateTable(string tableName, DataTable outputTable, SqlConnection bConn) {
            CheckTableName(tableName);
            StringBuilder sb = new StringBuilder();
            // Temporary tables live in tempdb, so their existence is checked there by name; other
            // names are checked as user tables (type U) in sys.objects.
            if (tableName.StartsWith("#")) {
                sb.Append("IF  OBJECT_ID('tempdb..");
                sb.Append(tableName);
                sb.Append("') is null\r\n");
            } else {
                sb.Append("IF  not EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'");
                sb.Append(tableName);
                sb.Append("') AND type in (N'U'))\r\n");
            }
            sb.Append("create table ");
            sb.Append(tableName);
            sb.Append('(');
            for (int i = 0; i < outputTable.Columns.Count; i++) {
                if (i > 0)
                    sb.Append(',');
                sb.Append('[');
                // Closing brackets in a column name are doubled for the bracket-quoted identifier.
                // For example, a]b becomes [a]]b].
                sb.Append(outputTable.Columns[i].ColumnName.Replace("]", "]]"));
                sb.Append(']');
                sb.Append(' ');
                sb.Append(SqlTypeName(outputTable.Columns[i]));
                sb.Append(" NULL");
            }
            sb.Append(')');
            DbCommand dbcreate = bConn.CreateCommand();
            dbcreate.CommandText = sb.ToString();
            dbcreate.ExecuteNonQuery();
        }

        /// <summary>
        /// The table name is pasted into SQL text unquoted, so only letters, digits and the
        /// characters _ # . [ ] @ $ are accepted; anything else, including spaces, throws.
        /// </summary>
        private static void CheckTableName(string tableName) {
            foreach (char ch in tableName) {
                if (!(char.IsLetterOrDigit(ch) || ch == '_' || ch == '#' || ch == '.' || ch == '[' || ch == ']' || ch == '@' || ch == '$'))
#pragma warning disable CA2201 // Do not raise reserved exception types
                    throw new SpatialVUException("Invalid table name for intersectionJoinTable: " + tableName);
#pragma warning restore CA2201 // Do not raise reserved exception types
            }
        }

        /// <summary>
        /// Adds a column to the bulk-copy buffer table with a unique name and a size that
        /// SqlTypeName can turn into a column type.
        /// </summary>
        private static void AddColumn(DataTable dt, string colName, int colSize, Type type) {
            string startName = colName;
            string nm = startName;
            var nameCount = 1;
            // Duplicate names get a counter suffix. For example, if ID and ID1 already exist, a
            // third ID becomes ID2.
            while (dt.Columns.Contains(nm)) {
                nm = startName + nameCount;
                nameCount++;
            }
            DataColumn dc = dt.Columns.Add(nm);
            dc.DataType = type;
            // Strings of size 0 or over 4000 become 4000 and bytes of size 0 or over 8000 become
            // 8000. A size of -1, which right-table columns report when unlimited, passes through
            // and maps to nvarchar(max) or varbinary(max).
            if (type == typeof(string)) {
                if (colSize == 0)
                    colSize = 4000;
                if (colSize > 4000)
                    colSize = 4000;
                dc.MaxLength = colSize;
            } else if (type == typeof(byte[])) {
                if (colSize == 0)
                    colSize = 8000;
                if (colSize > 8000)
                    colSize = 8000;
                dc.MaxLength = colSize;
            }
            dc.DefaultValue = null;
        }
        /// <summary>
        /// Maps a buffer column's .NET type to the SQL type used in CreateTable. Types with no
        /// mapping, such as DateTime or bool, throw.
        /// </summary>
        private static string SqlTypeName(DataColumn dc) {
            if (dc.DataType == typeof(byte))
                return "TINYINT";
            if (dc.DataType == typeof(Geometry))
                return "varbinary(max)";
            if (dc.DataType == typeof(short))
                return "SMALLINT";
            if (dc.DataType == typeof(int))
                return "INT";
            if (dc.DataType == typeof(long))
                return "BIGINT";
            if (dc.DataType == typeof(float))
                return "REAL";
            if (dc.DataType == typeof(double))
                return "FLOAT";
            if (dc.DataType == typeof(decimal))
                return "NUMERIC(38,19)";
            // MaxLength 0 or -1 means no fixed size, giving the max variant. For example,
            // MaxLength 200 gives varbinary(200).
            if (dc.DataType == typeof(byte[]))

                if (dc.MaxLength == 0 || dc.MaxLength == -1)
                    return "varbinary(max)";
                else
                    return "varbinary(" + dc.MaxLength + ")";
            if (dc.DataType == typeof(string))

                if (dc.MaxLength == 0 || dc.MaxLength == -1)
                    return "nvarchar(max)";
                else
                    return "nvarchar(" + dc.MaxLength + ")";
#pragma warning disable CA2201 // Do not raise reserved exception types
            throw (new SpatialVUException("Unknown column type: " + dc.DataType.Name + " in intersectionJoinTable"));
#pragma warning restore CA2201 // Do not raise reserved exception types
        }

        /// <summary>
        /// Buffers rows and sends them in batches. A null rowData flushes whatever is left, and the
        /// buffer is cleared after each send so it can be reused.
        /// </summary>
        private static void WriteRow(DataTable outputTable, SqlBulkCopy bc, object[] rowData) {
            if (rowData != null) {
                outputTable.Rows.Add(rowData);
                // The send happens when the buffer passes 1000 rows, so each full batch holds 1001
                // rows.
                if (outputTable.Rows.Count > 1000) {
                    bc.WriteToServer(outputTable);
                    outputTable.Rows.Clear();
                }
            } else {
                if (outputTable.Rows.Count > 0) {
                    bc.WriteToServer(outputTable);
                    outputTable.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// Intersection Join two queries
        /// Use splits to divide the boundaries of the right query
        /// using an equal grid
        /// </summary>
        /// <param name="leftQuery">The query for the left data</param>
        /// <param name="rightQuery">The query for the right data</param>
        /// <param name="bounds">box to restrict the area of the intersectionjoin</param>
        /// <param name="splits">The number of splits</param>
        /// <param name="leftRemainders">Output geometries that represent the left query geometries that don't intersect the right</param>
        /// <param name="fullLeft">Output all left values whether or not there was an intersection</param>
        /// <param name="rightRemainders">Output geometries that represent the right query geometries that don't intersect the left</param>
        /// <param name="fullRight">Output all right values whether or not there was an intersection</param>
        /// <param name="cacheLeft">Store all left data in memory</param>
        /// <param name="connection">The connection to use for both queries</param>
        public static IEnumerable<IntersectionItem> HandleIntersectionJoinWithConn(string leftQuery, string rightQuery, BoundingBox bounds, int splits, bool leftRemainders, bool fullLeft, bool rightRemainders, bool fullRight, bool cacheLeft, SqlConnection connection) {
            // Zero or negative splits falls back to 32 per axis. Unlike the table version, a
            // zero-sized bounds box is not derived from the data; each flat axis just gets one
            // cell.
            if (splits <= 0)
                splits = 32;
            int xSplits = bounds.Width() == 0 ? 1 : splits;
            int ySplits = bounds.Height() == 0 ? 1 : splits;
            int zSplits = bounds.Depth() == 0 ? 1 : splits;
            GeometryIndexer<string> indexer = new GeometryIndexer<string>(bounds, xSplits, ySplits, zSplits);
            List<IntersectionItem> results = new List<IntersectionItem>();

            // The right query is read completely into the grid index before the left query runs;
            // only the id and geometry are kept.
            SqlCommand rightCommand = new SqlCommand(rightQuery, connection);
            SqlDataReader sdr = rightCommand.ExecuteReader();
            try {
            // Both queries must return the id as column 0 and the geometry as bytes in column 1;
            // further columns are ignored.
            if (sdr.VisibleFieldCount < 2)
#pragma warning disable CA2201 // Do not raise reserved exception types
                throw new SpatialVUException("The queries for intersectionjoin should return an id and geometry column");
#pragma warning restore CA2201 // Do not raise reserved exception types

            while (sdr.Read()) {
                // The id is read through ToString, so any column type works as a key, and the
                // geometry is rebuilt from its binary form.
                var dataGeom = sdr.GetSqlBytes(1);
                Geometry pt = Geometry.FromBinary(dataGeom.Buffer);
                string id = sdr.GetValue(0).ToString();
                indexer.Add(id, pt);

            }
            sdr.Close();


            SqlCommand leftCommand = new SqlCommand(leftQuery, connection);
            sdr = leftCommand.ExecuteReader();
            if (sdr.VisibleFieldCount < 2)
                throw new SpatialVUException("The queries for intersectionjoin should return an id and geometry column");

            // With cacheLeft, left geometries are loaded into memory and the enumerator is
            // returned without joining. Its MoveNext fills results through FetchResults as the
            // caller iterates.
            if (cacheLeft) {
                var e = new CachedIntersectionEnumerator() {
                    FullLeft = fullLeft,
                    FullRight = fullRight,
                    LeftRemainders = leftRemainders,
                    RightRemainders = rightRemainders,
                    RightIndexer = indexer
                };
                while (sdr.Read()) {
                    var dataGeom = sdr.GetSqlBytes(1); Geometry pt = Geometry.FromBinary(dataGeom.Buffer);
                    string id = sdr.GetValue(0).ToString();
                    e.LeftEntries.Add(new GeometryWithKey(pt, id));

                }
                sdr.Close();
                return e;
            } else {
                int intersectionCount = 0;

                while (sdr.Read()) {
                    var dataGeom = sdr.GetSqlBytes(1); Geometry pt = Geometry.FromBinary(dataGeom.Buffer);
                    Geometry remainderLeft = null;
                    string id = sdr.GetValue(0).ToString();
                    bool found = false;

                    // Candidates come from the grid by bounds only; the exact Intersection test
                    // below decides whether a row is produced.
                    foreach (GeometryIndexer<string>.TaggedGeometry tagged in indexer.TouchingBounds(pt.Bounds())) {
                        Geometry intersection = pt.Intersection(tagged.Geometry);
                        intersectionCount++;
                        if (intersection.IsEmpty() != SqlBoolean.True) {
                            found = true;
                            IntersectionItem ii = new IntersectionItem() {
                                Geometry = intersection,
                                LeftID = id,
                                RightID = tagged.Tag
                            };
                            results.Add(ii);
                            if (leftRemainders) {
                                if (remainderLeft == null)
                                    remainderLeft = pt.Clone();
                                // The left remainder loses each intersection in turn. For example,
                                // a square half covered by one right polygon keeps the other half
                                // as its remainder.
                                remainderLeft = remainderLeft.Difference(intersection);
                            }
                            // Right remainders are kept on the shared index entries and shrink
                            // across all left rows until the right pass below emits them.
                            if (rightRemainders) {
                                if (tagged.Remainder == null)
                                    tagged.Remainder = tagged.Geometry.Clone();
                                tagged.Remainder = tagged.Remainder.Difference(intersection);
                            }

                        }


                    }
                    // A remainder exists only after at least one overlap, so an untouched left
                    // geometry produces no remainder item and only appears through fullLeft.
                    if (leftRemainders && remainderLeft != null && remainderLeft.IsEmpty() == SqlBoolean.False) {
                        IntersectionItem ii = new IntersectionItem() {
                            Geometry = remainderLeft,
                            LeftID = id,
                            RightID = null
                        };
                        results.Add(ii);
                    }
                    // Left geometries with no non-empty intersection are returned whole with a
                    // null RightID.
                    if (!found & fullLeft) {
                        IntersectionItem ii = new IntersectionItem() {
                            Geometry = pt,
                            LeftID = id,
                            RightID = null
                        };
                        results.Add(ii);
                    }

                }
                sdr.Close();

                // This pass runs after all left rows so every right remainder reflects all
                // overlaps.
                if (rightRemainders | fullRight) {
                    foreach (GeometryIndexer<string>.TaggedGeometry tagged in indexer.TaggedGeometries) {
                        if (rightRemainders && tagged.Remainder != null && tagged.Remainder.IsEmpty() == SqlBoolean.False) {
                            IntersectionItem ii = new IntersectionItem() {
                                Geometry = tagged.Remainder,
                                LeftID = null,
                                RightID = tagged.Tag
                            };

                            results.Add(ii);
                        }
                        // Remainder stays null unless rightRemainders is set. With fullRight
                        // alone, every right geometry is therefore returned whole.
                        if (tagged.Remainder == null & fullRight) {
                            IntersectionItem ii = new IntersectionItem() {
                                Geometry = tagged.Geometry,
                                LeftID = null,
                                RightID = tagged.Tag
                            };

                            results.Add(ii);
                        }

                    }
                }
                return results;
            }
            } finally {
                // Runs on every exit, including the early returns and the throws above, so the
                // current reader is always closed; closing an already closed reader has no further
                // effect.
                sdr.Close();
            }
        }

        /// <summary>
        /// Pairs one cached left geometry with its id string for CachedIntersectionEnumerator.
        /// </summary>
        private struct GeometryWithKey
        {
            public Geometry Shape;
            public string Key;

            public GeometryWithKey(Geometry shape, string key) {
                Shape = shape;
                Key = key;
            }
        }

        private sealed partial class CachedIntersectionEnumerator : IEnumerator<IntersectionItem>, IEnumerable<IntersectionItem> {
            /// <summary>
            /// The flags and RightIndexer are set by HandleIntersectionJoinWithConn, and
            /// LeftEntries holds the whole left query.
            /// </summary>
            public bool LeftRemainders;
            public bool RightRemainders;
            public List<GeometryWithKey> LeftEntries = new List<GeometryWithKey>();
            public bool FullLeft;
            public bool FullRight;
            public GeometryIndexer<string> RightIndexer;
            /// <summary>
            /// Holds results not yet consumed; Current is always its first element.
            /// </summary>
            private readonly List<IntersectionItem> resutlsList = new List<IntersectionItem>();
            private int leftValuesIndex;
            private int intersectionCount;

            /// <summary>
            /// Valid only after MoveNext has returned true; before that the list is empty and the
            /// indexer throws.
            /// </summary>
            public IntersectionItem Current => resutlsList[0];

            object IEnumerator.Current => Current;

            public void Dispose() {
            }

            /// <summary>
            /// Drops the item just consumed and, once the buffer is empty, asks FetchResults for
            /// more. An empty buffer after fetching ends the enumeration.
            /// </summary>
            public bool MoveNext() {
                if (resutlsList.Count > 0)
                    resutlsList.RemoveAt(0);
                if (resutlsList.Count == 0) {
                    FetchResults();

                    if (resutlsList.Count == 0)
                        return false;
                }
                return true;
            }



            /// <summary>
            /// The enumerator consumes its buffer as it goes, so it can't be restarted.
            /// </summary>
            public void Reset() {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The object is its own enumerator, so the join can be enumerated only once; a second
            /// foreach continues from where the first stopped.
            /// </summary>
            public IEnumerator<IntersectionItem> GetEnumerator() { return this; }

            IEnumerator IEnumerable.GetEnumerator() { return this; }
        }

        /// <summary>
        /// One distance-join match. Distance is -1 when no distance within range was measured, and
        /// an index of -1 marks a missing side.
        /// </summary>
        public struct DistanceItem {
            public string LeftID;
            public string RightID;

            public double Distance;
            public int LeftIndex;
            public int rightIndex;
        }

        /// <summary>
        /// Returns the value of the first Geometry-typed column, or null when there is no such
        /// column or the value isn't a Geometry.
        /// </summary>
        public static Geometry GetGeometry(DataRow dr) {
            Geometry geo = null;
            foreach (DataColumn dc in dr.Table.Columns) {
                if (dc.DataType == typeof(Geometry)) {
                    geo = dr[dc] as Geometry;
                    break;
                }
            }
            return geo;
        }

        /// <summary>
        /// Starts from an empty box and grows it by every row's bounds. Every row needs a geometry,
        /// since Bounds() is called on GetGeometry's result directly.
        /// </summary>
        public static BoundingBox GetTableBounds(DataTable dt) {
            BoundingBox ret = new BoundingBox();
            ret.Empty = true;
            foreach (DataRow dr in dt.Rows) {
                Geometry g = GetGeometry(dr);
                ret.UnionWithBox(g.Bounds());
            }
            return ret;
        }

        /// <summary>
        /// Joins several tables by folding them pairwise, keeping intersections and both sides'
        /// remainders at every step.
        /// </summary>
        public static DataTable HandleIntersectionJoinWithMultipleTables(DataTable[] tables, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs workerArgs) {
            List<DataTable> items = new List<DataTable>(tables);
            // Largest first. For example, tables of 10, 500 and 40 rows are joined as 500 with 40,
            // then that result with 10.
            items.Sort((a, b) => b.Rows.Count.CompareTo(a.Rows.Count));

            // Fewer than two tables gives null rather than a copy of the single table.
            if (items.Count < 2)
                return null;
            var ret = items[0];
            for (int i = 1; i < items.Count; i++) {
                // Each step starts at (i - 1) * 100 / count and divides its raw progress by count,
                // so with 4 tables the second step reports from 25 to 50.
                DataTable iv = HandleIntersectionJoinWithTables(ret, items[i], true, true, true, worker, workerArgs, (i - 1) * 100 / items.Count, items.Count);
                // The previous step's table is disposed once joined, which on the first step is
                // the largest input table. If a step was cancelled and returned null, every later
                // step also returns null.
                ret.Dispose();
                ret = iv;
            }
            return ret;
        }

        /// <summary>
        /// Scales a step's 0 to 100 progress into its slice. For example, amt 83 with base 25 and
        /// div 4 reports 25 + 83 / 4 = 45 using integer division.
        /// </summary>
        private static void ReportPartialProgress(System.ComponentModel.BackgroundWorker w, int amt, int progressBase, int progressDiv) {
            w.ReportProgress(progressBase + amt / progressDiv);
        }

        /// <summary>
        /// Overlays topTable on bottomTable. The output has both tables' attribute columns and one
        /// Geometry column holding an intersection, a bottom remainder or a top remainder per row,
        /// and it returns null when cancelled or when either input is null.
        /// </summary>
        public static DataTable HandleIntersectionJoinWithTables(DataTable bottomTable, DataTable topTable, bool includeIntersections, bool includeBottomRemainders, bool includeTopRemainders, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs workerArgs, int progressBase = 0, int progressDiv = 1) {
            if (bottomTable == null || topTable == null)
                return null;
            // Output attribute columns are named with each table's prefix, so values are copied
            // back later by prefix plus the source column name.
            string leftPrefix = DataSetExtensions.GetColumnPrefix(bottomTable);
            string rightPrefix = DataSetExtensions.GetColumnPrefix(topTable);
            DataTable ret = new DataTable();
            foreach (DataColumn col in bottomTable.Columns) {
                if (worker != null && worker.CancellationPending && workerArgs != null) {
                    workerArgs.Cancel = true;
                    return null;
                }
                if (col.DataType != typeof(Geometry))
                    if (!IgnorableColumn(col.ColumnName))
                        ret.Columns.Add(new DataColumn(leftPrefix + col.ColumnName, col.DataType));
            }
            if (worker != null)
                if (worker.WorkerReportsProgress)
                    ReportPartialProgress(worker, 3, progressBase, progressDiv);
            // The clash check uses the top column's unprefixed name. When it matches an existing
            // output column, the new column gets a _Right suffix, and the copy step below looks
            // for that suffix first.
            foreach (DataColumn col in topTable.Columns) {
                if (worker != null && worker.CancellationPending && workerArgs != null) {
                    workerArgs.Cancel = true;
                    return null;
                }
                if (col.DataType != typeof(Geometry))
                    if (!IgnorableColumn(col.ColumnName))
                        if (!ret.Columns.Contains(col.ColumnName))
                            ret.Columns.Add(new DataColumn(rightPrefix + col.ColumnName, col.DataType));
                        else
                            ret.Columns.Add(new DataColumn(rightPrefix + col.ColumnName + "_Right", col.DataType));
            }

            if (worker != null)
                if (worker.WorkerReportsProgress)
                    ReportPartialProgress(worker, 6, progressBase, progressDiv);
            // The output's single geometry column, added after every attribute column.
            ret.Columns.Add(new DataColumn("Geometry", typeof(Geometry)));
            List<IntersectionItem> items = new List<IntersectionItem>();
            // Only the top table is indexed, sized from the bounds of all its rows; the bottom
            // table is walked row by row.
            Octree<SpatialRecord> octree = new Octree<SpatialRecord>(GetTableBounds(topTable));

            for (int i = 0; i < topTable.Rows.Count; i++) {
                var tr = topTable.Rows[i];
                // Deleted or detached rows and invisible geometries are not indexed, so they never
                // intersect and never appear as top remainders.
                if (tr.RowState != DataRowState.Deleted && tr.RowState != DataRowState.Detached) {
                    if (worker != null && worker.CancellationPending && workerArgs != null) {
                        workerArgs.Cancel = true;
                        return null;
                    }

                    Geometry r = GetGeometry(tr);
                    if (r.Visible)
                        octree.Add(r.Bounds(), new SpatialRecord(r, i));
                }
            }
            if (worker != null)
                if (worker.WorkerReportsProgress)
                    ReportPartialProgress(worker, 11, progressBase, progressDiv);
            for (int i = 0; i < bottomTable.Rows.Count; i++) {
                var lr = bottomTable.Rows[i];
                // The bottom loop reports 11 to 83. For example, row 50 of 100 gives 11 + 72 * 50
                // / 100 = 47.
                int p = Convert.ToInt32(11d + 72d * i / bottomTable.Rows.Count);
                if (worker != null) {
                    if (worker.CancellationPending && workerArgs != null) {
                        workerArgs.Cancel = true;
                        return null;
                    }
                    if (worker.WorkerReportsProgress)
                        ReportPartialProgress(worker, p, progressBase, progressDiv);
                }
                Geometry l = GetGeometry(lr);
                if (l.Visible) {

                    // The bottom remainder starts as a full clone. Unlike the query joins, a
                    // visible bottom row with no overlaps therefore yields its whole geometry as a
                    // remainder when includeBottomRemainders is set.
                    Geometry remainder = l.Clone();
                    foreach (var e in octree.TouchingBounds(l.Bounds())) {
                        if (worker != null && worker.CancellationPending && workerArgs != null) {
                            workerArgs.Cancel = true;
                            return null;
                        }

                        // gtg() is the indexed top geometry and awz() its top row index; only
                        // non-empty intersections go on.
                        Geometry inter = l.Intersection(e.gtg());
                        if (inter.IsEmpty() != SqlBoolean.True) {
                            if (includeIntersections) {
                                IntersectionItem item = new IntersectionItem() { Geometry = inter, LeftIndex = i, rightIndex = e.awz() };
                                items.Add(item);
                            }

                            // Each intersection is cut from the bottom remainder, and
                            // FilterDistanceInPlace(0.0001) is applied to the result after every
                            // cut.
                            if (includeBottomRemainders) {
                                remainder = remainder.Difference(inter);
                                remainder.FilterDistanceInPlace(0.0001);
                            }
                            // The value read by axa() starts as a clone of the top geometry on its
                            // first overlap and is replaced by its difference with each
                            // intersection, so it accumulates across all bottom rows.
                            if (includeTopRemainders) {
                                if (e.axa() == null)
                                    e.awz(e.gtg().Clone());
                                e.awz(e.axa().Difference(inter));
                                e.axa().FilterDistanceInPlace(0.0001);
                            }
                        }
                    }
                    // A remainder that became empty, such as when the bottom geometry is fully
                    // covered, produces no row.
                    if (includeBottomRemainders && remainder.IsEmpty() == SqlBoolean.False) {
                        IntersectionItem item = new IntersectionItem() { Geometry = remainder, LeftIndex = i, rightIndex = -1 };
                        items.Add(item);
                    }
                }
            }
            if (worker != null)
                if (worker.WorkerReportsProgress)
                    ReportPartialProgress(worker, 83, progressBase, progressDiv);
            // After every bottom row has been processed, each top entry yields its non-empty
            // remainder. An entry whose axa() is still null never overlapped and is output whole;
            // a fully covered entry yields nothing.
            if (includeTopRemainders)
                foreach (var j in octree.AllEntries) {
                    if (worker != null && worker.CancellationPending && workerArgs != null) {
                        workerArgs.Cancel = true;
                        return null;
                    }
                    if (j.axa() != null && j.axa().IsEmpty() == SqlBoolean.False) {
                        IntersectionItem item = new IntersectionItem() { Geometry = j.axa(), rightIndex = j.awz(), LeftIndex = -1 };
                        items.Add(item);
                    } else if (j.axa() == null) {
                        IntersectionItem item = new IntersectionItem() { Geometry = j.gtg(), rightIndex = j.awz(), LeftIndex = -1 };
                        items.Add(item);
                    }
                }
            if (worker != null)
                if (worker.WorkerReportsProgress)
                    ReportPartialProgress(worker, 91, progressBase, progressDiv);
            // Turns each collected item into an output row, copying attribute values by row index
            // and leaving the side marked -1 as nulls.
            foreach (IntersectionItem item in items) {
                if (worker != null && worker.CancellationPending && workerArgs != null) {
                    workerArgs.Cancel = true;
                    return null;
                }

                DataRow dr = ret.NewRow();
                dr["Geometry"] = item.Geometry;
                if (item.LeftIndex != -1) {
                    DataRow drLeft = bottomTable.Rows[item.LeftIndex];
                    foreach (DataColumn dc in drLeft.Table.Columns) {
                        if (dc.DataType != typeof(Geometry))
                            if (worker != null && worker.CancellationPending && workerArgs != null) {
                                workerArgs.Cancel = true;
                                return null;
                            } else {
                                string cName = leftPrefix + dc.ColumnName;
                                // Values are copied only where the prefixed column exists with the
                                // same type; ignorable Geometry-named columns have no output
                                // column and are skipped.
                                if (ret.Columns.Contains(cName) && dc.DataType == ret.Columns[cName].DataType)
                                    dr[cName] = drLeft[dc.ColumnName];
                            }
                    }
                }
                if (item.rightIndex != -1) {
                    DataRow drRight = topTable.Rows[item.rightIndex];
                    foreach (DataColumn dc in drRight.Table.Columns) {
                        if (dc.DataType != typeof(Geometry))
                            if (worker != null && worker.CancellationPending && workerArgs != null) {
                                workerArgs.Cancel = true;
                                return null;
                            } else {
                                string cName = rightPrefix + dc.ColumnName;
                                string cNameRight = rightPrefix + dc.ColumnName + "_Right";
                                // A _Right column means the name clashed at schema time, so it
                                // takes precedence over the plain prefixed name.
                                if (ret.Columns.Contains(cNameRight)) {
                                    if (dc.DataType == ret.Columns[cNameRight].DataType)
                                        dr[cNameRight] = drRight[dc.ColumnName];
                                } else if (ret.Columns.Contains(cName)) {
                                    if (dc.DataType == ret.Columns[cName].DataType)
                                        dr[cName] = drRight[dc.ColumnName];
                                }
                            }
                    }
                }
                ret.Rows.Add(dr);
            }
            if (worker != null)
                if (worker.WorkerReportsProgress)
                    ReportPartialProgress(worker, 100, progressBase, progressDiv);
            return ret;
        }

        /// <summary>
        /// Names equal to Geometry or starting with Geometry_, compared case-insensitively, are
        /// left out of the join outputs. For example, geometry_2 is dropped.
        /// </summary>
        private static bool IgnorableColumn(string name) {
            if (System.String.Compare(name, "Geometry", StringComparison.CurrentCultureIgnoreCase) == 0)
                return true;
            if (name.StartsWith("Geometry_", StringComparison.CurrentCultureIgnoreCase))
                return true;
            return false;
        }



        /// <summary>
        /// Pairs left rows with right rows whose geometries lie within distance and returns a table
        /// of both sides' attributes, the left geometry and the measured Distance. Unlike the
        /// overlay join, column names carry no prefix.
        /// </summary>
        public static DataTable HandleDistanceJoinWithTables(DataTable leftTable, DataTable rightTable, bool includeInRange, bool includeAllLeft, bool includeAllRight, double distance, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e) {
            if (leftTable == null || rightTable == null)
                return null;
            DataTable ret = new DataTable();
            foreach (DataColumn col in leftTable.Columns) {
                if (worker != null && worker.CancellationPending && e != null) {
                    e.Cancel = true;
                    return null;
                }
                if (col.DataType != typeof(Geometry))
                    if (!IgnorableColumn(col.ColumnName))
                        ret.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
            }
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(3);
            foreach (DataColumn col in rightTable.Columns) {
                if (worker != null && worker.CancellationPending && e != null) {
                    e.Cancel = true;
                    return null;
                }
                if (col.DataType != typeof(Geometry))
                    if (!IgnorableColumn(col.ColumnName))
                        if (!ret.Columns.Contains(col.ColumnName))
                            ret.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
                        else
                            ret.Columns.Add(new DataColumn(col.ColumnName + "_Right", col.DataType));
            }

            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(6);
            // leftIdx and distIdx record the positions of the Geometry and Distance columns so the
            // row loop can write them by index.
            int leftIdx = ret.Columns.Count;
            ret.Columns.Add(new DataColumn("Geometry", typeof(Geometry)));
            int distIdx = ret.Columns.Count;
            ret.Columns.Add(new DataColumn("Distance", typeof(double)));

            List<DistanceItem> items = new List<DistanceItem>();
            // Every right row is indexed, with no visibility or row-state check, so each must hold
            // a geometry.
            Octree<SpatialRecord> octree = new Octree<SpatialRecord>(GetTableBounds(rightTable));
            for (int i = 0; i < rightTable.Rows.Count; i++) {
                var rr = rightTable.Rows[i];
                if (worker != null && worker.CancellationPending && e != null) {
                    e.Cancel = true;
                    return null;
                }
                Geometry r = GetGeometry(rr);
                octree.Add(r.Bounds(), new SpatialRecord(r, i));
            }
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(11);

            for (int i = 0; i < leftTable.Rows.Count; i++) {
                var lr = leftTable.Rows[i];
                int p = Convert.ToInt32(11d + 72d * i / leftTable.Rows.Count);
                if (worker != null) {
                    if (worker.CancellationPending && e != null) {
                        e.Cancel = true;
                        return null;
                    }
                    if (worker.WorkerReportsProgress)
                        worker.ReportProgress(p);
                }

                Geometry l = GetGeometry(lr);
                // The left bounds are grown by distance before querying, so anything within range
                // is among the candidates.
                var qq = octree.TouchingBounds(l.Bounds().Expand(distance));
                foreach (var j in qq) {
                    if (worker != null && worker.CancellationPending && e != null) {
                        e.Cancel = true;
                        return null;
                    }
                    bool found = false;
                    // The distance between bounding boxes is never more than the true distance, so
                    // it is used to skip the costly exact check. For example, boxes 5 apart with
                    // distance 3 are rejected without calling Distance.
                    double dist = l.Bounds().Distance(j.gtg().Bounds());
                    if (dist <= distance) {
                        dist = l.Distance(j.gtg());
                        if (dist <= distance)
                            found = true;
                    }
                    if (found) {
                        // j.awz(l) is called for each match; the includeAllRight pass below emits
                        // only entries whose axa() is still null.
                        j.awz(l);
                        if (includeInRange) {
                            DistanceItem item = new DistanceItem() { Distance = dist, LeftIndex = i, rightIndex = j.awz() };
                            items.Add(item);
                        }
                    } else if (includeAllLeft) {
                        DistanceItem item = new DistanceItem() { Distance = -1, LeftIndex = i, rightIndex = j.awz() };
                        items.Add(item);
                    }
                }
            }
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(83);
            // Right rows are added with LeftIndex -1 and Distance -1; their Geometry column stays
            // empty because only the left geometry is ever copied.
            if (includeAllRight)
                foreach (var j in octree.AllEntries) {
                    if (worker != null && worker.CancellationPending && e != null) {
                        e.Cancel = true;
                        return null;
                    }
                    if (j.axa() == null) {
                        DistanceItem item = new DistanceItem() { rightIndex = j.awz(), Distance = -1, LeftIndex = -1 };
                        items.Add(item);
                    }
                }
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(91);
            // Builds output rows from the collected items in the order found: left matches first,
            // then right-only rows.
            foreach (DistanceItem item in items) {
                if (worker != null && worker.CancellationPending && e != null) {
                    e.Cancel = true;
                    return null;
                }
                DataRow dr = ret.NewRow();
                dr[distIdx] = item.Distance;
                if (item.LeftIndex != -1) {
                    DataRow drLeft = leftTable.Rows[item.LeftIndex];
                    foreach (DataColumn dc in drLeft.Table.Columns) {
                        if (worker != null && worker.CancellationPending && e != null) {
                            e.Cancel = true;
                            return null;
                        }
                        // The left geometry is cloned into each output row, so several rows for
                        // one left row don't share one Geometry instance.
                        if (dc.DataType == typeof(Geometry))
                            dr[leftIdx] = (drLeft[dc] as Geometry).Clone();
                        else
                            if (ret.Columns.Contains(dc.ColumnName) && dc.DataType == ret.Columns[dc.ColumnName].DataType)
                            dr[dc.ColumnName] = drLeft[dc.ColumnName];
                    }
                }
                if (item.rightIndex != -1) {
                    DataRow drRight = rightTable.Rows[item.rightIndex];
                    foreach (DataColumn dc in drRight.Table.Columns) {
                        if (dc.DataType != typeof(Geometry))
                            if (worker != null && worker.CancellationPending && e != null) {
                                e.Cancel = true;
                                return null;
                            } else {
                                if (ret.Columns.Contains(dc.ColumnName + "_Right")) {
                                    if (dc.DataType == ret.Columns[dc.ColumnName + "_Right"].DataType)
                                        dr[dc.ColumnName + "_Right"] = drRight[dc.ColumnName];
                                } else if (ret.Columns.Contains(dc.ColumnName)) {
                                    if (dc.DataType == ret.Columns[dc.ColumnName].DataType)
                                        dr[dc.ColumnName] = drRight[dc.ColumnName];
                                }
                            }
                    }
                }

                ret.Rows.Add(dr);
            }
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress(100);
            return ret;
        }


        /// <summary>
        /// Unboxes an IntersectionItem into its ids and geometry. obj must be a boxed
        /// IntersectionItem; a null or any other type throws on the cast.
        /// </summary>
        public static void IntersectionJoinValues(object obj, out string leftID, out string rightID, out Geometry intersection) {
            IntersectionItem ii = (IntersectionItem)obj;
            leftID = ii.LeftID;
            rightID = ii.RightID;
            intersection = ii.Geometry;
        }

        /// <summary>
        /// Clips every row of layerData by one geometry by overlaying it as a one-row top table.
        /// Only intersections are kept, with layerData's columns and the one-row table's Index
        /// column copied into each row.
        /// </summary>
        public static DataTable ClipDataTableWithGeometry(Geometry clipGeometry, DataTable layerData, System.ComponentModel.BackgroundWorker worker = null, System.ComponentModel.DoWorkEventArgs e = null) {
            DataTable dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));
            dt.Columns.Add("Index", typeof(int));
            DataRow dr = dt.NewRow();
            dr["Geometry"] = clipGeometry;
            dr["Index"] = 0;
            dt.Rows.Add(dr);
            // The clip geometry takes the SRID of the first row's geometry, so layerData must have
            // at least one row. Without a break, the last Geometry value in that row wins, and the
            // passed clipGeometry is itself changed.
            foreach (object o in layerData.Rows[0].ItemArray)
                if (o is Geometry o1) {
                    clipGeometry.SRID = o1.SRID;
                }
            // layerData is the bottom table and the clip table the top, so only the single clip
            // geometry is put in the octree.
            return HandleIntersectionJoinWithTables(layerData, dt, true, false, false, worker, e);
        }
    }
}
