/*
 * Moves spatial data between SQL Server tables and files: string and DTM files, grids,
 * DMBinaryFile records, DXF, BNA, shapefile pairs and SVU files. Each [SqlProcedure] entry opens
 * the in-process context connection and hands off to a matching ...Connection method that works
 * with any open SqlConnection. The shapefile and SVU exports go one step further, to ...DataReader
 * methods that DataTable callers also reach. Most imports read their file record by record, create
 * the target table first unless appending, and queue insert text in a StringBuilder that runs in
 * batches and once more at the end. Exports take a query or a bare table name, look for a single
 * geometry column on the first row, and create their output files only then. File readers and
 * writers are closed in finally blocks, and most methods return the number of rows or records
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Server;

using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{

    /// <summary>
    /// All members apart from the empty constructor are static and keep their parsers, buffers and
    /// counters in locals, so calls share no state and no instance is needed to run an import or
    /// export.
    /// </summary>
    public class ImportExport
    {
        public ImportExport()
        {
        }

        /// <summary>
        /// SQL CLR entry point that runs inside the calling session on the context connection; the
        /// count of rows queued for insert becomes the procedure's integer return value. The worker
        /// method takes the open connection as a parameter, so it can equally be called with an
        /// ordinary client connection.
        /// </summary>
        [SqlProcedure]
		public static int ImportSurpacStringFile(string path, int srid, string tableName, int numDescriptionFields, bool useMultiStrings, bool append, string type)
		{
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ImportSurpacStringFileConnection(path, srid, tableName, numDescriptionFields, useMultiStrings, append, connection, type);
			}
		}

        /// <summary>
        /// Reads one vertex per record as string number, Y, X, Z and optional descriptions, and
        /// turns runs of vertices into geometry rows. With useMultiStrings false, each stretch
        /// between zero records becomes one LineStringZ row tagged with the string number of its
        /// last vertex. With it true, stretches sharing a string number become parts of one
        /// MultiLineStringZ row, written when the number changes or at END. The return value counts
        /// insert statements, not vertices or file lines.
        /// </summary>
        public static int ImportSurpacStringFileConnection(string path, int srid, string tableName, int numDescriptionFields, bool useMultiStrings, bool append, SqlConnection connection, string type)
		{
            // The type string used in the DDL and in every geometry literal is the value
            // ValidateImportType returns, not the caller's raw argument.
            type = SpatialSqlHelper.ValidateImportType(connection, type);
			// The reader is opened before the try, so a missing file throws before any table
			// exists. From here on, the finally block closes it even when a parse error or a SQL
			// error aborts the import.
			StreamReader fileReader = File.OpenText(path);
			StreamParser parser = new StreamParser(fileReader, 512000);
			try
			{

            // The first line is the title sent to the client. The second line is skipped unread.
            string line = parser.PassLine();
            parser.PassLine();
			// A null first line stops the import with an error before any DDL is sent, leaving the
			// database untouched.
			if (line == null)
				throw new SpatialVUException("Invalid SURPAC string file");

			// SqlContext is available only when the code runs inside SQL Server. There the
			// progress message reaches the client, and it is skipped when the method is called
			// over a client connection.
			if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
				Microsoft.SqlServer.Server.SqlContext.Pipe.Send("Importing " + line);
            
			// An empty table name falls back to the file name without its extension.
			if (tableName == "")
				tableName = System.IO.Path.GetFileNameWithoutExtension(path);
            
			// retVal rises by one with each AppendInsertStatement call, so it counts rows even
			// while some of them are still only queued text.
			int retVal = 0;

			// One command object carries the create statement and then every batch, with
			// CommandText replaced each time.
			SqlCommand command = new SqlCommand("", connection);

			if (!append)
			{
				// Description columns are created as varchar(512). Their count must match
				// numDescriptionFields because the inserts are positional.
				string createCommand = "create table [" + tableName.Replace("]", "]]") + "] (StringNo int not null, Geometry " + type;
				// For numDescriptionFields = 2 the DDL ends with ", Description1 varchar(512),
				// Description2 varchar(512))"; with 0 the table has only StringNo and Geometry.
				for (int fieldNo = 0; fieldNo < numDescriptionFields; fieldNo++)
				{
					createCommand += ", Description" + (fieldNo + 1).ToString();
					createCommand += " varchar(512)";
				}
				createCommand += ")";
				command.CommandText = createCommand;
				command.ExecuteNonQuery();
			}
        
			// Pending inserts accumulate here across records. AppendInsertStatement renders each
			// geometry to text at once, so later changes to the geometry objects do not alter
			// statements already queued.
			StringBuilder commandText = new StringBuilder();

			int currentStringNo = 0;
			int stringNo = 0;
			// The array is sized once and reused. Whenever descriptions are read, every slot is
			// overwritten, and the same values go into each row until the next read. With zero
			// description fields nothing is read and inserts carry just two values.
			string[] descriptions = new string[numDescriptionFields];
			// multiLine always starts out holding currentLine, the part being filled. In
			// single-string mode that one LineStringZ is cleared and reused, so NumGeometries
			// stays at 1; in multi-string mode new parts are added and the collection is reset
			// after each row.
			MultiLineStringZ multiLine = new MultiLineStringZ();
			LineStringZ currentLine = new LineStringZ();
			multiLine.Add(currentLine);
			multiLine.SRID = srid;
			currentLine.SRID = srid;

			while (!parser.End)
			{
				// Each record must begin with an integer string number. Anything else aborts the
				// import with an error, though batches sent earlier have already been executed.
				if (!parser.PassInt(ref stringNo))
					throw new SpatialVUException("Unexpected data in String file");

				// A string number of 0 marks a separator record. It closes the current segment in
				// single mode, or opens a new part of the same row in multi mode.
				if (stringNo == 0)
				{
					// A zero record with no pending vertices, such as the second of two zero
					// records in a row, inserts nothing. Example: records 5, 5, 5 followed by 0
					// give one row with StringNo 5 and three vertices.
					if (currentLine.VertexCount > 0 && !useMultiStrings)
					{
						retVal++;
						AppendInsertStatement(tableName, commandText, currentStringNo, descriptions, currentLine, type);
						// Clearing after the insert is queued is harmless because the geometry
						// text was already appended; the same LineStringZ then collects the next
						// segment.
						currentLine.Clear();
					}

					// A zero record after vertices closes that part and opens an empty one in the
					// same row. Records 7, 7, 0, 7, 7 therefore build one row whose
					// MultiLineStringZ has two parts of two vertices each.
					if (useMultiStrings && currentLine.VertexCount > 0)
					{
						currentLine = new LineStringZ();
						currentLine.SRID = srid;
						multiLine.Add(currentLine);
					}

					// A separator carries three fields that are skipped. The fourth field equal to
					// END terminates the file and flushes any pending multi-string row.
					parser.PassDelimeted(',');  // description
					parser.PassDelimeted(',');  // class
					parser.PassDelimeted(',');  // survey date
					// Only the fourth field is inspected. It is trimmed, so " END" matches, while
					// a null field is left as is and does not match.
					string end = parser.PassDelimeted(',');  // "END"
					if (end != null)
						end = end.Trim();
					if (end == "END")
					{
						// When the last part had vertices, the separator step above has just
						// opened an empty part for this END record itself, so that part is removed
						// here before the row is written.
						if (useMultiStrings && currentLine.VertexCount == 0)
							multiLine.Remove(currentLine);
						if (useMultiStrings && multiLine.NumGeometries() > 0)
						{
							retVal++;
							AppendInsertStatement(tableName, commandText, currentStringNo, descriptions, multiLine, type);
						}
						// Leaving the loop on END means any text after it is never parsed.
						break;
					}
					// A separator that is not END has the rest of its line skipped, so the next
					// pass of the loop starts on a fresh record.
					parser.PassLine();
				}
				else
				{
					// Only multi-string mode ends a row when the string number changes. In
					// single-string mode a new number just continues the current line until a zero
					// record.
					if (stringNo != currentStringNo && currentStringNo != 0)
					{
						// switching to a new string
						if (useMultiStrings)
						{
							// A trailing line that was opened by a zero record but never received
							// vertices is removed, so no empty part is inserted.
							if (currentLine.VertexCount == 0)
								multiLine.Remove(currentLine);
							if (multiLine.NumGeometries() > 0)
							{
								// The pending row is queued before this record's descriptions are
								// read further down. It is therefore written with the descriptions
								// of its own string, not those of the new one.
								retVal++;
								AppendInsertStatement(tableName, commandText, currentStringNo, descriptions, multiLine, type);
								// After an insert the collection restarts with one fresh line,
								// which keeps the count at 1 for the description check above.
								multiLine.Clear();
								currentLine = new LineStringZ();
								multiLine.Add(currentLine);
								currentLine.SRID = srid;
							}
						}
					}

					double x = 0;
					double y = 0;
					double z = 0;

					// Coordinates come in the order Y, X, Z: the record "3, 200.5, 100.25, 12.0"
					// adds the point (100.25, 200.5, 12.0) to string 3. Each missing comma or
					// number aborts with its own message.
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after string number");
					if (!parser.PassDouble(ref y))
						throw new SpatialVUException("Expected Y coordinate after ,");
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after Y coordinate");
					if (!parser.PassDouble(ref x))
						throw new SpatialVUException("Expected X coordinate after ,");
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after X coordinate");
					if (!parser.PassDouble(ref z))
						throw new SpatialVUException("Expected Z coordinate after ,");

					// Descriptions are read only at the first vertex of a row's first line. In
					// single-string mode the collection always holds one line, so this happens at
					// the first vertex of every string.
					if (multiLine.NumGeometries() == 1 && currentLine.VertexCount == 0)
					{
						// Each slot whose leading comma is missing is set to an empty string,
						// which keeps every slot non-null for the quoting done in
						// AppendInsertStatement.
						for (int i = 0; i < descriptions.GetLength(0); i++)
						{
							if (parser.Pass(",", false))
								descriptions[i] = parser.PassDelimeted(',');
							else
								descriptions[i] = "";
						}
					}
					// Fields beyond the coordinates and the expected descriptions are skipped with
					// the rest of the line. On vertices other than the first of a row, any
					// description text is skipped here too.
					parser.PassLine();
					// currentStringNo is updated only after the change check above, so the next
					// record compares against this one. It starts at 0, so the first vertex never
					// triggers a row switch.
					currentStringNo = stringNo;
					currentLine.Add(new SPoint3D(x, y, z));
				}

				// Inserts are queued as CRLF-separated statements and sent in batches once the
				// text passes 128000 characters. The remainder is flushed after the loop.
				if (commandText.Length > 128000)
				{
					command.CommandText = commandText.ToString();
					command.ExecuteNonQuery();
					commandText.Length = 0;
				}

			}

			// Statements still below the batch threshold when the loop ends are sent in one final
			// command.
			if (commandText.Length > 0)
			{
				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
				commandText.Length = 0;
			}

			return retVal;
			}
			finally
			{
				fileReader.Close();
			}
		}

		/// <summary>
		/// Builds a positional insert: the string number, the geometry, then each description as a
		/// quoted literal with single quotes doubled.
		/// </summary>
		private static void AppendInsertStatement(string tableName, StringBuilder commandText, int stringNo, string[] descriptions, Geometry geom, string type)
		{
			// Table names are bracket-quoted with any ] doubled, so a name such as a]b is written
			// as [a]]b]. The same quoting is used in every create and insert statement in this
			// class.
			commandText.Append("insert into [");
			commandText.Append(tableName.Replace("]", "]]"));
			commandText.Append("] values (");
			// No column list is given, so the values must line up with the StringNo, Geometry,
			// Description1..n order used when the table was created.
			commandText.Append(stringNo);
			commandText.Append(',');
			SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom);
			for (int i = 0; i < descriptions.GetLength(0); i++)
			{
				commandText.Append(",'");
				// Every slot of descriptions must be non-null here, or Replace throws.
				commandText.Append(descriptions[i].Replace("'", "''"));
				commandText.Append('\'');
			}
			commandText.Append(")\r\n");
		}
        
		/// <summary>
		/// Connection handling matches the public entry points, but the method is private and has
		/// no SqlProcedure attribute, so callers outside this class reach the DTM import through
		/// ImportSurpacDTMFileConnection.
		/// </summary>
		private static int ImportSurpacDTMFile(string pathPrefix, int srid, string tableName, bool append, string type)
		{
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ImportSurpacDTMFileConnection(pathPrefix, srid, tableName, append, connection, type);
			}
        }

        /// <summary>
        /// Builds a positional insert of object number, trisolation number, then geometry.
        /// </summary>
        private static void AppendInsertStatement(string tableName, StringBuilder commandText, int objNo, int triNo, Geometry geom, string type)
		{
			commandText.Append("insert into [");
			commandText.Append(tableName.Replace("]", "]]"));
			commandText.Append("] values (");
			commandText.Append(NumberFormatter.ToString(objNo));
			commandText.Append(',');
			commandText.Append(NumberFormatter.ToString(triNo));
			commandText.Append(',');
			SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom); 
			commandText.Append(")\r\n");
		}

		/// <summary>
		/// Builds one TinZ for each pair of object and trisolation numbers. Vertex coordinates come
		/// from the companion string file, while the DTM file supplies OBJECT and TRISOLATION
		/// headers and facet lines that name three vertices by list position. Each time a header
		/// arrives, or input ends, the facets gathered so far become one row keyed by the current
		/// numbers. The return value is the number of rows. For pathPrefix "pit" the files read are
		/// pit.str and pit.dtm.
		/// </summary>
		public static int ImportSurpacDTMFileConnection(string pathPrefix, int srid, string tableName, bool append, SqlConnection connection, string type)
		{
			type = SpatialSqlHelper.ValidateImportType(connection, type);
            // The DTM's vertices come from a string file with the same path and the extension
            // changed to .str.
            string stringFile = Path.ChangeExtension(pathPrefix, "str");
            string dtmFile = Path.ChangeExtension(pathPrefix, "dtm");

            // All vertices are loaded before the DTM file is opened, so a bad string file aborts
            // the import before any table is created.
            List<SPoint3D> vertices = LoadVertices(stringFile);
            StreamReader fileReader = File.OpenText(dtmFile);
            StreamParser parser = new StreamParser(fileReader, 512000);
            try
            {

            // As with the string import, the first line is the title echoed to the client and the
            // second is skipped unread.
            string line = parser.PassLine();
            parser.PassLine();
            if (line == null)
                throw new SpatialVUException("Invalid SURPAC DTM file");

            if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
                Microsoft.SqlServer.Server.SqlContext.Pipe.Send("Importing DTM " + line);

            if (tableName == "")
                tableName = System.IO.Path.GetFileNameWithoutExtension(pathPrefix);
            
            int retVal = 0;

            SqlCommand command = new SqlCommand("", connection);

			if (!append)
			{
				// One row is written per trisolation, keyed by object number and trisolation
				// number.
				string createCommand = "create table [" + tableName.Replace("]", "]]") + "] (ObjectNo int not null, TrisolationNo int not null, Geometry " + type + ")";
                command.CommandText = createCommand;
                command.ExecuteNonQuery();
            }
        
            StringBuilder commandText = new StringBuilder();

            // objectNo and trisolationNo start at 0, so facets that appear before any header are
            // written under object 0, trisolation 0.
            int objectNo = 0;
            int trisolationNo = 0;
            int facetNo = 0;
            TinZ currentTin = new TinZ();
            currentTin.SRID = srid;
            while(!parser.End)
            {
                // OBJECT and TRISOLATION headers both flush the surface accumulated so far under
                // the previous object and trisolation numbers before reading the new number.
                if (parser.Pass("END", false))
                    break;
                else if(parser.Pass("OBJECT", false))
                {
                    // Facets gathered under the previous header are queued before the new number
                    // is parsed, because the insert uses objectNo and trisolationNo as they stand
                    // at this moment.
                    if (currentTin.Facets.Count > 0)
                    {
                        AppendInsertStatement(tableName, commandText, objectNo, trisolationNo, currentTin, type);
                        currentTin.Clear();
                        retVal++;
                    }

                    if (!parser.Pass(",", false))
                        throw new SpatialVUException("Expected , after OBJECT");

                    if (!parser.PassInt(ref objectNo))
                        throw new SpatialVUException("Expected a number after OBJECT,");
                    // Any text after the number on a header line is skipped.
                    parser.PassLine();
                }
                else if (parser.Pass("TRISOLATION", false))
                {
                    if (currentTin.Facets.Count > 0)
                    {
                        AppendInsertStatement(tableName, commandText, objectNo, trisolationNo, currentTin, type);
                        currentTin.Clear();
                        retVal++;
                    }

                    if (!parser.Pass(",", false))
                        throw new SpatialVUException("Expected , after TRISOLATION");

                    if (!parser.PassInt(ref trisolationNo))
                        throw new SpatialVUException("Expected a number after TRISOLATION,");
                    parser.PassLine();
                }
                else if(parser.PassInt(ref facetNo))
                {
                    int node1 = 0;
                    int node2 = 0;
                    int node3 = 0;

					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after facet number");
					if (!parser.PassInt(ref node1))
						throw new SpatialVUException("Expected vertex number coordinate after ,");
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after vertex number");
					if (!parser.PassInt(ref node2))
						throw new SpatialVUException("Expected vertex number after ,");
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after vertex number");
					if (!parser.PassInt(ref node3))
						throw new SpatialVUException("Expected vertex number after ,");

                    parser.PassLine();

                    // Node numbers are 0-based positions in the list LoadVertices built. Every
                    // record after the first line of the string file adds one entry, including
                    // zero records, and an out-of-range node throws from the list indexer.
                    currentTin.AddFacet(vertices[node1], vertices[node2], vertices[node3]);
                }
                else
                    throw new SpatialVUException("Expected a facet number in DTM file");
                
				if (commandText.Length > 128000)
				{
					command.CommandText = commandText.ToString();
					command.ExecuteNonQuery();
					commandText.Length = 0;
				}

			}

			// The last surface has no header after it, so it is written here whether the loop
			// stopped at END or at the end of input; a file with no facets writes no rows.
			if (currentTin.Facets.Count > 0)
			{
				AppendInsertStatement(tableName, commandText, objectNo, trisolationNo, currentTin, type);
				currentTin.Clear();
				retVal++;
			}

			if (commandText.Length > 0)
			{
				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
				commandText.Length = 0;
			}

			return retVal;
			}
			finally
			{
				fileReader.Close();
			}
		}

		/// <summary>
		/// Returns the coordinates of a string file as points in file order. The title is echoed to
		/// the client. Unlike ImportSurpacStringFileConnection, this reader does not skip the
		/// second line, and fields after Z, such as END or descriptions, are dropped by PassLine.
		/// </summary>
		private static List<SPoint3D> LoadVertices(string name)
		{
			StreamReader fileReader = File.OpenText(name);
			StreamParser parser = new StreamParser(fileReader, 512000);
			try
			{

            string line = parser.PassLine();
            if (line == null)
                throw new SpatialVUException("Invalid SURPAC string file");

            if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
                Microsoft.SqlServer.Server.SqlContext.Pipe.Send("Importing vertices from " + line);

            List<SPoint3D> vertices = new List<SPoint3D>();

            double x = 0;
            double y = 0;
            double z = 0;

            int stringNo = 0;
            // Records are not split by string number here. Each record, whatever its string
            // number, becomes the next vertex, so list position is the only identity a vertex has.
            while (!parser.End)
            {
                if (!parser.PassInt(ref stringNo))
                    throw new SpatialVUException("Unexpected data in String file");
                x = 0;
                y = 0;
                z = 0;
                if (!parser.Pass(",", false))
                    throw new SpatialVUException("Expected a , after string number");
                if (!parser.PassDouble(ref y))
                    throw new SpatialVUException("Expected Y coordinate after ,");
                if (!parser.Pass(",", false))
                    throw new SpatialVUException("Expected a , after Y coordinate");
                if (!parser.PassDouble(ref x))
                    throw new SpatialVUException("Expected X coordinate after ,");
                if (!parser.Pass(",", false))
                    throw new SpatialVUException("Expected a , after X coordinate");
                if (!parser.PassDouble(ref z))
                    throw new SpatialVUException("Expected Z coordinate after ,");

                parser.PassLine();
                // Coordinates were read as Y, X, Z and are stored here in X, Y, Z order.
                vertices.Add(new SPoint3D(x,y,z));
            }

            return vertices;
            }
            finally
            {
                fileReader.Close();
            }
        }

		/// <summary>
		/// Runs the grid import on the context connection; threeD and polygons together decide what
		/// kind of geometry the grid reader produces.
		/// </summary>
		[SqlProcedure]
		public static int ImportGRDFile(string path, int srid, string tableName, string fieldNamesCommaDelimeted, bool threeD, bool polygons, string type)
        {
            using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ImportGRDFileConnection(path, srid, tableName, fieldNamesCommaDelimeted, threeD, polygons, connection, type);
			}
		}

        /// <summary>
        /// Reads a grid file through GrdFile, which yields one geometry and a list of field values
        /// per record, and writes each record as a row. There is no append flag, so the table is
        /// always created, but only after the first record has been read. The return value is the
        /// number of records inserted.
        /// </summary>
        public static int ImportGRDFileConnection(string path, int srid, string tableName, string fieldNamesCommaDelimeted, bool threeD, bool polygons, SqlConnection connection, string type)
		{
            type = SpatialSqlHelper.ValidateImportType(connection, type);
            int retVal = 0;
            // The grid file is disposed by the using block even when an insert throws.
            using (GrdFile grdFile = new GrdFile())
            {
                GrdFile.GridTypeEnum gridType;
                // threeD chooses between the pair Polygons/Points and the pair
                // Polygons2D/Points2D, and polygons chooses within the pair. For example, threeD
                // false with polygons true selects Polygons2D.
                if (threeD)
                {
                    if (polygons)
                        gridType = GrdFile.GridTypeEnum.Polygons;
                    else
                        gridType = GrdFile.GridTypeEnum.Points;
                }
                else
                {
                    if (polygons)
                        gridType = GrdFile.GridTypeEnum.Polygons2D;
                    else
                        gridType = GrdFile.GridTypeEnum.Points2D;
                }

                grdFile.Open(path, gridType);

				if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
					Microsoft.SqlServer.Server.SqlContext.Pipe.Send("Importing " + path);

                // A grid with no records returns before any table is created.
                if(!grdFile.Read())
                     return retVal;

                if (tableName == "")
                    tableName = System.IO.Path.GetFileNameWithoutExtension(path);

                int number = 0;

                SqlCommand command = new SqlCommand("", connection);

                // StringNo is an identity column, so the positional inserts built by the grid
                // overload of AppendInsertStatement supply no value for it and start with the
                // geometry.
                string createCommand = "create table [" + tableName.Replace("]", "]]") + "] (StringNo int identity not null, Geometry " + type;
                // Empty entries are dropped, so "a,,b" yields two names, not three.
                List<string> fieldNames = new List<string>(fieldNamesCommaDelimeted.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries));
                // When fewer names are given than the grid has fields, the missing ones are named
                // Column{i}. For 2 names and 4 fields the last two become Column2 and Column3.
                for (int i = fieldNames.Count; i < grdFile.Fields.Count; i++)
                    fieldNames.Add("Column" + i.ToString());
                for (int fieldNo = 0; fieldNo < fieldNames.Count; fieldNo++)
                {
                    // Grid field columns are created as real.
                    createCommand += ", [" + fieldNames[fieldNo].Replace("]", "]]");
                    createCommand += "] real";
                }
                createCommand += ")";
                command.CommandText = createCommand;
                command.ExecuteNonQuery();
        
                StringBuilder commandText = new StringBuilder();
                // A do-while is used because the Read call that guarded table creation has already
                // loaded the first record; a plain while would skip it.
                do
                {
                    // The SRID is applied to each record's geometry just before that geometry is
                    // written into the insert text.
                    grdFile.Geometry.SRID = srid;
                    AppendInsertStatement(tableName, commandText, grdFile, type);
                    number++;

                    if (commandText.Length > 128000)
                    {
                        command.CommandText = commandText.ToString();
                        command.ExecuteNonQuery();
                        commandText.Length = 0;
                    }

                } while (grdFile.Read());

                if (commandText.Length > 0)
                {
                    command.CommandText = commandText.ToString();
                    command.ExecuteNonQuery();
                    commandText.Length = 0;
                }

                // The count is copied out before the using block disposes the grid file.
                retVal = number;
            }

			return retVal;
		}

        /// <summary>
        /// Values are positional: the geometry first, then each grid field formatted by
        /// NumberFormatter.
        /// </summary>
        private static void AppendInsertStatement(string tableName, StringBuilder commandText, GrdFile file, string type)
		{
			commandText.Append("insert into [");
			commandText.Append(tableName.Replace("]", "]]"));
			commandText.Append("] values (");
			SpatialSqlHelper.AppendGeometryLiteral(type, commandText, file.Geometry);
			// One value for each grid field follows the geometry, in the same order as the real
			// columns created from fieldNames.
			for (int i = 0; i < file.Fields.Count; i++)
			{
				commandText.Append(',');
				commandText.Append(NumberFormatter.ToString(file.Fields[i]));
			}
			commandText.Append(")\r\n");
		}
        
		[SqlProcedure]
		public static int ImportDatamineBinaryFile(string path, string tableName, bool append)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ImportDatamineBinaryFileConnection(path, tableName, append, connection);
			}
		}

		/// <summary>
		/// Copies every record of a DMBinaryFile into a table, one row per record, with no geometry
		/// column or SRID. Unless appending, the columns come from the file's own field definitions
		/// in field order. Each insert lists its values in that same order, without a column list.
		/// The return value is the file's record count.
		/// </summary>
		public static int ImportDatamineBinaryFileConnection(string path, string tableName, bool append, SqlConnection connection)
        {
			StringBuilder commandText;
            DMBinaryFile dmFile = new DMBinaryFile();

			dmFile.Open(path, true);
			try
			{
			// Once Open has succeeded, the finally block below closes the file whatever happens
			// during the import.
			if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
				Microsoft.SqlServer.Server.SqlContext.Pipe.Send("Importing " + dmFile.Name + " - " + dmFile.Description);

            if (tableName == "")
                tableName = System.IO.Path.GetFileNameWithoutExtension(path);

			string createCommand;
			int fieldNo;

			SqlCommand command = new SqlCommand("", connection);

			if (!append)
			{
				createCommand = "create table [" + tableName.Replace("]", "]]") + "] (";
				// For fields X (number) and ROCK (text), the DDL is "create table [t] ([X] real,
				// [ROCK] varchar(200))".
				for (int i = 0; i < dmFile.GetFieldCount(); i++)
				{
					if (i > 0)
						createCommand += ", ";
					DMBinaryFile.Field field = dmFile.AccessField(i);
					createCommand += "[" + field.Name.Replace("]", "]]") + "]";
					createCommand += " ";
					// Real fields map to SQL real. Every other field type becomes varchar(200).
					if (field.FieldType == DMBinaryFile.FieldTypeCode.TypeNumber)
						createCommand += "real";
					else
						createCommand += "varchar(200)";
				}
				createCommand += ")";

				command.CommandText = createCommand;
				command.ExecuteNonQuery();
			}

			commandText = new StringBuilder();

			for (int lineNo = 0; lineNo < dmFile.RecordCount; lineNo++)
			{
				// Setting RecordNumber selects the record the field getters read from.
				dmFile.RecordNumber = lineNo;
				commandText.Append("insert into [");
				commandText.Append(tableName.Replace("]", "]]"));
				commandText.Append("] values (");
				for (fieldNo = 0; fieldNo < dmFile.GetFieldCount(); fieldNo++)
				{
					if (fieldNo > 0)
						commandText.Append(',');
					// The field type is looked up again for each value. Numbers go in unquoted
					// through NumberFormatter, and text goes in quoted with single quotes doubled,
					// turning it's into 'it''s'.
					if (dmFile.AccessField(fieldNo).FieldType == DMBinaryFile.FieldTypeCode.TypeNumber)
					{
						commandText.Append(NumberFormatter.ToString(dmFile.GetFloatFieldValue(fieldNo)));
					}
					else
					{
						commandText.Append('\'');
						commandText.Append(dmFile.GetStringFieldValue(fieldNo).Replace("'", "''"));
						commandText.Append('\'');
					}
				}
				commandText.Append(")\r\n");

				if (commandText.Length > 128000)
				{
					command.CommandText = commandText.ToString();
					command.ExecuteNonQuery();
					commandText.Length = 0;
				}

			}

			if (commandText.Length > 0)
			{
				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
			}

			// The count returned is the file's record count, read before the file is closed.
			int retVal = dmFile.RecordCount;
			return retVal;
			}
			finally
			{
				dmFile.Close();
			}
		}
        
		[SqlProcedure]
		public static int ImportDXFFile(string path, int srid, string tableName, bool append, string type)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ImportDXFFileConnection(path, srid, tableName, append, connection, type);
			}
		}

        /// <summary>
        /// Reads DXF entities one at a time until Read returns false. Each entity yields a geometry
        /// and a layer name and becomes one row, with SQL Server filling the ID column.
        /// </summary>
        public static int ImportDXFFileConnection(string path, int srid, string tableName, bool append, SqlConnection connection, string type)
		{
			type = SpatialSqlHelper.ValidateImportType(connection, type);
			DXFFile dxfFile = new DXFFile();

			dxfFile.Open(path);
			try
			{
			// Once Open has succeeded, the finally block closes the DXF file even if an insert
			// batch fails.
			if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
				Microsoft.SqlServer.Server.SqlContext.Pipe.Send("Importing " + path);

            if (tableName == "")
                tableName = System.IO.Path.GetFileNameWithoutExtension(path);

            SqlCommand command = new SqlCommand("", connection);

			if (!append)
			{
				// ID is an identity column, so inserts name the Geometry and layer columns
				// explicitly.
				string createCommand = "create table [" + tableName.Replace("]", "]]") + "] (ID int identity not null, layer varchar(256), Geometry " + type + ")";
                command.CommandText = createCommand;
                command.ExecuteNonQuery();
            }
        
            StringBuilder commandText = new StringBuilder();
            while (dxfFile.Read())
            {
                AppendInsertStatement(tableName, commandText, dxfFile.Geometry, dxfFile.Layer, type);

                if (commandText.Length > 128000)
                {
                    command.CommandText = commandText.ToString();
                    command.ExecuteNonQuery();
                    commandText.Length = 0;
                }
            }

			if (commandText.Length > 0)
			{
				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
			}

			// The count returned is the DXF reader's record number after the last read.
			return dxfFile.RecordNumber;
			}
			finally
			{
				dxfFile.Close();
			}
		}

        /// <summary>
        /// Produces "insert into [t] (Geometry, layer) values (&lt;geometry&gt;, '&lt;layer&gt;')".
        /// The layer is quoted with single quotes doubled, and it must not be null, because Replace
        /// is called on it.
        /// </summary>
        private static void AppendInsertStatement(string tableName, StringBuilder commandText, Geometry geom, string layer, string type)
		{
			commandText.Append("insert into [");
			commandText.Append(tableName.Replace("]", "]]"));
			commandText.Append("] (Geometry, layer) values (");
			SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom);
			commandText.Append(", '");
			commandText.Append(layer.Replace("'", "''"));
			commandText.Append("')\r\n");
		}

		[SqlProcedure]
		public static int ImportANDBNA(string path, int srid, string tableName, bool append, string type)
		{
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ImportANDBNAFileConnection(path, srid, tableName, append, connection, type);
			}
		}

        /// <summary>
        /// Reads BNA records. Each is a header line with a quoted primary name, an optional quoted
        /// secondary name and a vertex count, followed by that many X, Y lines. The vertices are
        /// cut into closed rings that form one MultiPolygon per record, and each record is inserted
        /// and executed at once. The return value is the number of records.
        /// </summary>
        public static int ImportANDBNAFileConnection(string path, int srid, string tableName, bool append, SqlConnection connection, string type)
		{
            type = SpatialSqlHelper.ValidateImportType(connection, type);
            StreamReader fileReader = File.OpenText(path);
            StreamParser parser = new StreamParser(fileReader, 512000);
            try
            {

            if (tableName == "")
                tableName = System.IO.Path.GetFileNameWithoutExtension(path);

			int retVal = 0;
			LineString lineString;
            StringBuilder commandText = new StringBuilder();

            SqlCommand command = new SqlCommand("", connection);
			if (!append)
			{
				// The columns are PrimaryName, SecondaryName and Geometry in that order, matching
				// the positional values of the BNA overload of AppendInsertStatement.
				string createCommand = "create table [" + tableName.Replace("]", "]]") + "] (PrimaryName nvarchar(255), SecondaryName nvarchar(255), Geometry " + type;
				createCommand += ")";
				command.CommandText = createCommand;
				command.ExecuteNonQuery();
			}

			string primaryName;
			string secondaryName;
			primaryName = "";
			secondaryName = "";
			int numVertices = 0;
			// A record starts with a quoted primary name. The loop ends at the first line that
			// does not start with a quoted string.
			while (parser.PassQuotedString(ref primaryName, false))
			{
				if (!parser.Pass(",", false))
					throw new SpatialVUException("Expected a , after name in AND BNA file");
				secondaryName = "";
				// The secondary name is optional. When it is absent it stays empty and the vertex
				// count follows the primary name directly.
				if (parser.PassQuotedString(ref secondaryName, false))
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after secondary name in AND BNA file");
				if (!parser.PassInt(ref numVertices))
					throw new SpatialVUException("Expected a valid vertex count in AND BNA file");
				// Any text after the vertex count on the header line is an error, as is any text
				// after Y on a vertex line below.
				if (!parser.EndOfLine)
					throw new SpatialVUException("Unexpected characters at end of line in starter record in AND BNA file");
				parser.PassLine();
				// A new MultiPolygon is built for each record, so rings never carry over from one
				// record to the next.
				MultiPolygon multiPolygon = new MultiPolygon();
				multiPolygon.SRID = srid;
				lineString = new LineString();
				// Exactly numVertices coordinate lines are consumed, whatever rings they form.
				// Vertices after the last closing vertex form no ring and are not added, and a
				// record with no closed ring is inserted with an empty MultiPolygon.
				for (int vertexNo = 0; vertexNo < numVertices; vertexNo++)
				{
					double x = 0;
					double y = 0;
					if (!parser.PassDouble(ref x))
						throw new SpatialVUException("Expected X coordinate in AND BNA starter record file");
					if (!parser.Pass(",", false))
						throw new SpatialVUException("Expected a , after X coordinate in AND BNA file");
					if (!parser.PassDouble(ref y))
						throw new SpatialVUException("Expected Y coordinate in AND BNA starter record file");
					if (!parser.EndOfLine)
						throw new SpatialVUException("Unexpected characters at end of line in AND BNA file");
					parser.PassLine();
                    SPoint2D point = new SPoint2D(x, y);
                    lineString.LineVertices.Add(point);
					// A ring counts as finished once a vertex after the first closes the line. The
					// vertices after it start a new ring, so one record can hold several rings in
					// sequence.
					if (vertexNo > 0 && lineString.IsClosed() == 1)
					{
						// We have Polygon
						if (multiPolygon.NumGeometries() == 0)
						{
							// The first closed ring always becomes the outer ring of the first
							// polygon and is oriented to a positive signed area.
							if (lineString.SignedArea() < 0)
								lineString.Reverse();
							Polygon p = new Polygon(lineString);
							p.SRID = srid;
							multiPolygon.Add(p);
						}
						else if (lineString.SignedArea() < 0)
						{
							lineString.Reverse();
							Polygon p = new Polygon(lineString);
							p.SRID = srid;
							multiPolygon.Add(p);
						}
						else
						{
							lineString.Reverse();
							multiPolygon[0].InteriorRings.Add(lineString);
						}
						// A fresh LineString is started after each closed ring, because the
						// finished one now belongs to a polygon or to its interior rings.
						lineString = new LineString();
					}
				}
				retVal++;
				AppendInsertStatement(tableName, commandText, primaryName, secondaryName, multiPolygon, type);
				// Each BNA record is executed as soon as it is built rather than batched, so the
				// final flush below normally finds the buffer empty.
				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
				commandText.Length = 0;
			}

			if (commandText.Length > 0)
			{
				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
				commandText.Length = 0;
			}

			return retVal;
            }
            finally
            {
                fileReader.Close();
            }
		}

        /// <summary>
        /// Writes the two names as quoted literals with single quotes doubled, then the geometry,
        /// in the column order of the BNA table.
        /// </summary>
        private static void AppendInsertStatement(string tableName, StringBuilder commandText, string primaryName, string secondaryName, Geometry geom, string type)
		{
			commandText.Append("insert into [");
			commandText.Append(tableName.Replace("]", "]]"));
			commandText.Append("] values (");
			commandText.Append('\'');
			commandText.Append(primaryName.Replace("'", "''"));
			commandText.Append('\'');
			commandText.Append(',');
			commandText.Append('\'');
			commandText.Append(secondaryName.Replace("'", "''"));
			commandText.Append('\'');
			commandText.Append(',');
			SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom);
			commandText.Append(")\r\n");
		}
		
		[SqlProcedure]
		public static int ImportShapeFile(string path, int srid, string tableName, bool append, string type, double filterFactor)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				// Append mode creates no table and inserts positionally. The target must have the
				// geometry first, then the dBase fields in file order.
				if (append)
					return AppendFromShapeFileConnection(path, srid, tableName, connection, type, filterFactor);
				else
					return ImportShapeFileConnection(path, srid, tableName, connection, type, filterFactor);
			}
		}

        /// <summary>
        /// Creates a table from a shapefile pair: a GEOMETRY column followed by one column per
        /// dBase field. It then fills the table with one row per dBase record, each paired with the
        /// next shape from the .shp file. The dBase definitions, the shape type and the SRID are
        /// kept as column extended properties. The return value is the dBase record count.
        /// </summary>
        public static int ImportShapeFileConnection(string pathPrefix, int srid, string tableName, SqlConnection connection, string type, double filterFactor)
        {
            type = SpatialSqlHelper.ValidateImportType(connection, type);
            DBaseFile dBaseFile = new DBaseFile();
			ShapeFile shapeFile = new ShapeFile();
            int recordCount;

			try
			{
				// Both files are derived from pathPrefix, so "roads" or "roads.shp" opens
				// roads.dbf and roads.shp.
				dBaseFile.OpenRead(Path.ChangeExtension(pathPrefix, "dbf"));
				shapeFile.OpenRead(Path.ChangeExtension(pathPrefix, "shp"), 32000);

				if (tableName == "")
					tableName = System.IO.Path.GetFileNameWithoutExtension(pathPrefix);

				string createCommand = "create table [" + tableName.Replace("]", "]]") + "](";

				createCommand = createCommand + "GEOMETRY " + type;

				// esriTypes maps each final column name to its dBase definition. Besides feeding
				// the extended properties, it is the set checked for duplicate names.
				Dictionary<string, string> esriTypes = new Dictionary<string, string>();
				foreach (DBaseFile.Field field in dBaseFile.Fields)
				{
					// Duplicate dBase field names get "1" appended until unique, so NAME, NAME
					// becomes NAME, NAME1. The renamed field is used for the column and its
					// extended property.
					while (esriTypes.ContainsKey(field.Name))
						field.Name += "1";
					// A third NAME becomes NAME11, because NAME1 is already taken when the loop
					// appends another 1.
					createCommand += ", [" + field.Name.Replace("]", "]]") + "] ";
					string commandType = "";
					// A C field keeps its width, so a C field of length 20 becomes nvarchar(20).
					// An unsupported type throws before any DDL runs, because the statement is
					// executed only after every field has been mapped.
					switch (field.Type)
					{
						case 'C':
							commandType = "nvarchar(" + field.Length.ToString() + ")";
							break;
						case 'N':
							// N fields use numeric with the maximum precision of 38 and the file's
							// own decimal count.
							commandType = "numeric(" + 38.ToString() + "," + field.DecimalCount.ToString() + ")";
							break;
						case 'O':
							commandType = "float";
							break;
						case 'D':
							commandType = "datetime";
							break;
						case 'L':
							commandType = "bit";
							break;
						case 'F':
							commandType = "float";
							break;
						default:
							throw new Exception("Unsupported DBase File type: " + field.Type.ToString());
					}
                    createCommand += commandType;
					// Each column keeps its dBase definition as "type,length,decimals", for
					// example "N,10,2", and it is stored as an extended property below.
					esriTypes.Add(field.Name, field.Type.ToString() + "," + field.Length.ToString() + "," + field.DecimalCount.ToString());
				}

				createCommand += ")";

				// The command is created with the DDL and then reused for the insert batches
				// below.
				SqlCommand command = new SqlCommand(createCommand, connection);
				command.ExecuteNonQuery();
				// The shape type and SRID are stored as extended properties on the Geometry
				// column.
				ExecuteSetExtendedProperty(connection, tableName, "Geometry", "ESRIType", shapeFile.ShapeType.ToString());
				ExecuteSetExtendedProperty(connection, tableName, "Geometry", "SRID", srid.ToString());
				foreach (KeyValuePair<string, string> f in esriTypes)
					ExecuteSetExtendedProperty(connection, tableName, f.Key, "ESRIType", f.Value);

				StringBuilder commandText = new StringBuilder();

				int retVal;
				for (retVal = 0; retVal < dBaseFile.RecordCount; retVal++)
				{
					commandText.Append("insert into [");
					commandText.Append(tableName.Replace("]", "]]"));
					commandText.Append("] values (");
					// Shapes are read strictly in sequence with ReadNext, so extra shapes beyond
					// the dBase record count are left unread.
					Geometry geom = shapeFile.ReadNext();
					// The .shp must hold at least as many shapes as the .dbf has records.
					if (geom == null)
						throw new Exception("Premature end of shape file");
					geom.SRID = srid;
					// A filter factor of 0 writes the geometry as read. Any other value thins it
					// first.
					if (filterFactor == 0f)
						SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom); 
					else
						SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom.Thin(filterFactor));
					// Shape and dBase records are paired by position, so the record number follows
					// the shape just read.
					dBaseFile.RecordNumber = retVal;
					foreach(DBaseFile.Field field in dBaseFile.Fields)
					{
						commandText.Append(", ");
						// Floating values go in as a formatted string wrapped in convert(float,
						// ...). Every other value is inserted as a quoted string literal.
						if (field.Value.GetType() == typeof(double))
						{
							commandText.Append("convert(float, '");
							commandText.Append(NumberFormatter.ToString(field.Value));
							commandText.Append("')");
						}
						else if (field.Value.GetType() == typeof(float))
						{
							commandText.Append("convert(float, '");
							commandText.Append(NumberFormatter.ToString(field.Value));
							commandText.Append("')");
						}
						else
						{
							commandText.Append('\'');
							commandText.Append(field.Value.ToString().Replace("'", "''"));
							commandText.Append('\'');
						}
					}
					// No line break follows the closing parenthesis, so consecutive inserts sit
					// end to end in the batch text; T-SQL still parses each as its own statement.
					commandText.Append(')');
			        
					if (commandText.Length > 128000)
					{
						command.CommandText = commandText.ToString();
						command.ExecuteNonQuery();
						commandText.Length = 0;
					}

				}

				if (commandText.Length > 0)
				{
					command.CommandText = commandText.ToString();
					command.ExecuteNonQuery();
				}
				// The count is read inside the try, before the finally block closes the dBase
				// file.
				recordCount = dBaseFile.RecordCount;
			}
			finally
			{
				dBaseFile.Close();
				shapeFile.Close();
			}
            return recordCount;
		}
        
		/// <summary>
		/// Inserts a shapefile pair into an existing table, pairing dBase records and shapes as
		/// ImportShapeFileConnection does, but without DDL or extended properties.
		/// </summary>
		public static int AppendFromShapeFileConnection(string pathPrefix, int srid, string tableName, SqlConnection connection, string type, double filterFactor)
		{
            type = SpatialSqlHelper.ValidateImportType(connection, type);
			DBaseFile dBaseFile = new DBaseFile();
			ShapeFile shapeFile = new ShapeFile();
			int recordCount;

			try
			{
				dBaseFile.OpenRead(Path.ChangeExtension(pathPrefix, "dbf"));
				shapeFile.OpenRead(Path.ChangeExtension(pathPrefix, "shp"), 32000);

				if (tableName == "")
					tableName = System.IO.Path.GetFileNameWithoutExtension(pathPrefix);

				SqlCommand command = new SqlCommand();
				command.Connection = connection;

				StringBuilder commandText = new StringBuilder();

				int retVal;
				for (retVal = 0; retVal < dBaseFile.RecordCount; retVal++)
				{
					commandText.Append("insert into [");
					commandText.Append(tableName.Replace("]", "]]"));
					commandText.Append("] values (");
					Geometry geom = shapeFile.ReadNext();
					if (geom == null)
						throw new Exception("Premature end of shape file");
					geom.SRID = srid;
					SpatialSqlHelper.AppendGeometryLiteral(type, commandText, geom);
					dBaseFile.RecordNumber = retVal;
					foreach (DBaseFile.Field field in dBaseFile.Fields)
					{
						commandText.Append(", ");
						// Double and float values share one branch here; both are wrapped in
						// convert(float, '...') around the text from NumberFormatter.
						if (field.Value.GetType() == typeof(double) || field.Value.GetType() == typeof(float))
						{
							commandText.Append("convert(float, '");
							commandText.Append(NumberFormatter.ToString(field.Value));
							commandText.Append("')");
						}
						else
						{
							commandText.Append('\'');
							commandText.Append(field.Value.ToString().Replace("'", "''"));
							commandText.Append('\'');
						}
					}
					commandText.Append(')');

					if (commandText.Length > 128000)
					{
						command.CommandText = commandText.ToString();
						command.ExecuteNonQuery();
						commandText.Length = 0;
					}

				}

				if (commandText.Length > 0)
				{
					command.CommandText = commandText.ToString();
					command.ExecuteNonQuery();
				}
				recordCount = dBaseFile.RecordCount;
			}
			finally
			{
				dBaseFile.Close();
				shapeFile.Close();
			}
			return recordCount;
		}

		[SqlProcedure]
		public static int ExportSurpacStringFile(string sql, string path)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ExportSurpacStringFileConnection(sql, path, connection);
			}
		}

		/// <summary>
		/// Writes query results as a string file. The file holds a title line containing the query,
		/// a zero record, and then the vertices of each geometry part for every row, numbered by
		/// part, with a zero record closing each row and a final END record at the end. The
		/// geometry column is chosen from the first row only. The return value is the number of
		/// rows written.
		/// </summary>
		public static int ExportSurpacStringFileConnection(string sql, string path, SqlConnection connection)
		{
			// The query is trimmed before the space test, so " roads " becomes "select * from
			// roads"; "dbo.roads" is wrapped too, since it has no space.
			sql = sql.Trim();
			// A single word with no space is taken as a table name and wrapped in select *.
			if (sql.IndexOf(' ') == -1)
				sql = "select * from " + sql;

			// writer stays null until the first row arrives, which is what the finally block and
			// the END check below test.
			StreamWriter writer = null;
			int retVal = 0;
            try
            {
                SqlCommand command = new SqlCommand(sql, connection);
                SqlDataReader reader = command.ExecuteReader();

                int geomField = -1;
                bool byteType = false;
                Geometry geom;

				while (reader.Read())
				{
					if (retVal == 0)
					{
						for (int i = 0; i < reader.FieldCount; i++)
						{
							// The geometry column is found only on the first row. A byte[] column
							// counts only if it parses as a geometry, and parse failures are
							// ignored so plain binary columns are skipped.
							geom = reader.GetValue(i) as Geometry;
							if (geom != null)
							{
								if (geomField != -1)
									throw new Exception("Unable to export if there are more than one Geometry columns per row");
								byteType = false;
								geomField = i;
							}
							else if (reader.GetFieldType(i) == typeof(byte[]))
							{
                                try
                                {
									geom = Geometry.FromBinary(reader.GetValue(i) as byte[]);
                                }
                                catch{}
								if (geom != null)
								{
									if (geomField != -1)
										throw new Exception("Unable to export if there are more than one Geometry columns per row");
									byteType = true;
									geomField = i;
								}
							}
						}
						// The output file is created only once a first row exists.
						writer = File.CreateText(path);
						// Commas in the query are replaced by semicolons because the header line
						// itself is comma-delimited.
						writer.Write(sql.Replace(',', ';'));
						writer.Write(",");
						writer.Write(DateTime.Now.ToString());
						writer.Write(",");
						writer.WriteLine("Exported by SpatialVUEngine");
						// The second header line is a zero record with six zero values.
						writer.WriteLine("0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000");
					}

					if (byteType)
						geom = Geometry.FromBinary(reader.GetValue(geomField) as byte[]);
					else
						geom = reader.GetValue(geomField) as Geometry;

					List<Geometry> geoms = new List<Geometry>();
					int curPoly;
					// A geometry collection is split into its parts, and anything else is a single
					// part. A three-part MultiLineString therefore writes strings 1, 2 and 3 for
					// its row, and numbering restarts at 1 on the next row.
					GeometryCollection multiGeometry = geom as GeometryCollection;
					if(multiGeometry != null)
					{
						foreach (Geometry part in multiGeometry)
							geoms.Add(part);
					}
					else
					{
						geoms.Add(geom);
					}

					for(curPoly = 0; curPoly < geoms.Count; curPoly++)
					{
						int i;
						bool firstVertex = true;

						// Parts that expose 3D vertices are written with their own Z. Others fall
						// back to 2D vertices below, and a part that offers neither writes no
						// records.
						if(geoms[curPoly] is IVertexEnumerable)
						{
							foreach (SPoint3D pt in ((IVertexEnumerable)geoms[curPoly]).Vertices)
							{
								// Each part of a collection is written as its own string, numbered
								// from 1. Y is written before X, in the same order the import
								// reads.
								writer.Write((curPoly + 1).ToString());
								writer.Write(", ");
								writer.Write(pt.Y.ToString());
								writer.Write(", ");
								writer.Write(pt.X.ToString());
								writer.Write(", ");
								writer.Write(pt.Z.ToString());

								// The other column values are appended only to the first vertex of
								// each part.
								if (firstVertex)
								{
									for (i = 0; i < reader.FieldCount; i++)
									{
										if (i != geomField)
										{
											writer.Write(", ");
											// For SQL NULL, reader[i] is DBNull rather than null,
											// and DBNull's ToString is empty, so a NULL column
											// still leaves an empty field between the commas.
											if (reader[i] != null)
												writer.Write(reader[i].ToString());
										}
									}
								}
								writer.WriteLine();
								firstVertex = false;
							}
						}
						else if(geoms[curPoly] is IVertexEnumerable2D)
						{
							foreach (SPoint2D pt in ((IVertexEnumerable2D)geoms[curPoly]).Vertices2D)
							{
								writer.Write((curPoly + 1).ToString());
								writer.Write(", ");
								writer.Write(pt.Y.ToString());
								writer.Write(", ");
								writer.Write(pt.X.ToString());
								// 2D vertices are written with Z = 0.00.
								writer.Write(", 0.00");

								if (firstVertex)
								{
									for (i = 0; i < reader.FieldCount; i++)
									{
										if (i != geomField)
										{
											writer.Write(", ");
											if (reader[i] != null)
												writer.Write(reader[i].ToString());
										}
									}
								}
								writer.WriteLine();
								firstVertex = false;
							}
						}
					}

					// A zero record closes each row's strings. The final zero record with END
					// closes the file.
					writer.WriteLine("0, 0.0, 0.0, 0.0");
					retVal++;
				}
                // With no rows, the writer was never created, so no file and no END line are
                // produced and 0 is returned.
                if (writer != null)
                    writer.WriteLine("0, 0.0, 0.0, 0.0, END");
                reader.Close();
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}

			return retVal;
		}

        /// <summary>
        /// Returns the 1-based position of the facet across this edge, or 0 when the edge has no
        /// neighbour and lies on the surface boundary.
        /// </summary>
        private static int GetTriNumber(TinZ tin, TinZ.Edge edge)
        {
            // If edge.Other.Facet is not in tin.Facets, IndexOf returns -1 and the result is 0 as
            // well.
            if (edge.Other == null)
                return 0;
            else
                return tin.Facets.IndexOf(edge.Other.Facet) + 1;
        }

        [SqlProcedure]
        public static int ExportSurpacDTMFile(string sql, string path)
        {
            using (SqlConnection connection = new SqlConnection("context connection=true"))
            {
                connection.Open();
                return ExportSurpacDTMFileConnection(sql, path, connection);
            }
        }

        /// <summary>
        /// Writes TIN surfaces as a DTM pair. path.str holds the vertices of every surface under
        /// one running numbering. path.dtm holds one TRISOLATION block per row, listing each
        /// facet's three vertex numbers and three neighbour facet numbers. The geometry column is
        /// found on the first row, and every row must hold a TinZ. The return value is the number
        /// of surfaces written.
        /// </summary>
        public static int ExportSurpacDTMFileConnection(string sql, string path, SqlConnection connection)
        {
            sql = sql.Trim();
            if (sql.IndexOf(' ') == -1)
                sql = "select * from " + sql;

            StreamWriter stirngWriter = null;
            StreamWriter dtmWriter = null;

            int retVal = 0;
            int vertexCount = 0;

            try
            {
                SqlCommand command = new SqlCommand(sql, connection);
                SqlDataReader reader = command.ExecuteReader();

                int geomField = -1;
                bool byteType = false;
                Geometry geom;

                while (reader.Read())
                {
                    if (retVal == 0)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            geom = reader.GetValue(i) as Geometry;
                            if (geom != null)
                            {
                                if (geomField != -1)
                                    throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                byteType = false;
                                geomField = i;
                            }
                            else if (reader.GetFieldType(i) == typeof(byte[]))
                            {
                                try
                                {
                                    geom = Geometry.FromBinary(reader.GetValue(i) as byte[]);
                                }
                                catch { }
                                if (geom != null)
                                {
                                    if (geomField != -1)
                                        throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                    byteType = true;
                                    geomField = i;
                                }
                            }
                        }
                        // Two files are written: path.str for the vertices and path.dtm for the
                        // triangles, which names the .str file in its header.
                        stirngWriter = File.CreateText(path + ".str");
                        dtmWriter = File.CreateText(path + ".dtm");

                        // The DTM header names its string file by file name only, so the name
                        // written does not depend on the directory that path points to.
                        dtmWriter.Write(Path.GetFileName(path) + ".str");
                        dtmWriter.Write(",");
                        dtmWriter.Write(DateTime.Now.ToString());
                        dtmWriter.Write(",");
                        dtmWriter.WriteLine("Exported by SpatialVU");
                        // A single OBJECT 1 header is written once, so every row's surface becomes
                        // a trisolation under object 1.
                        dtmWriter.WriteLine("0, 0.000, 0.000, 0.000, END");
                        dtmWriter.WriteLine("OBJECT, 1,");
                        stirngWriter.Write(Path.GetFileName(path));
                        stirngWriter.Write(",");
                        stirngWriter.Write(DateTime.Now.ToString());
                        stirngWriter.Write(",");
                        stirngWriter.WriteLine("Exported by SpatialVU");
                        stirngWriter.WriteLine("0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000");
                    }

                    if (byteType)
                        geom = Geometry.FromBinary(reader.GetValue(geomField) as byte[]);
                    else
                        geom = reader.GetValue(geomField) as Geometry;

                    TinZ tin = geom as TinZ;
                    // Every row must hold a TIN surface or the export stops.
                    if (tin == null)
                        throw new SpatialVUException("Surpac DTM export encountered a geometry that was not a Triangulated surface");

                    int baseVertex = vertexCount;
                    foreach (TinZ.Vertex vertex in tin.Vertices)
                    {
                        // Each vertex line carries its running index, then Y, X and Z, the
                        // coordinate order the string import reads.
                        stirngWriter.Write(vertexCount.ToString());
                        stirngWriter.Write(", ");
                        stirngWriter.Write(vertex.Position.Y.ToString());
                        stirngWriter.Write(", ");
                        stirngWriter.Write(vertex.Position.X.ToString());
                        stirngWriter.Write(", ");
                        stirngWriter.WriteLine(vertex.Position.Z.ToString());
                        vertexCount++;
                    }
                    dtmWriter.Write("TRISOLATION, ");
                    // The trisolation number is the 0-based row index.
                    dtmWriter.WriteLine(retVal.ToString() + ", ");
                    
                    {
                        // numTris restarts at 1 for each surface, matching GetTriNumber, which
                        // numbers neighbours by their position in the same tin's facet list plus
                        // one.
                        int numTris = 1;
                        foreach(TinZ.Facet facet in tin.Facets)
                        {
                            dtmWriter.Write(numTris.ToString());
                            dtmWriter.Write(", ");
                            // Vertex numbers run on across every surface in the shared string
                            // file, so each surface's local index is offset by the vertices
                            // already written. If the first TIN has 4 vertices (0..3), vertex 0 of
                            // the second TIN is written as 4.
                            dtmWriter.Write((tin.Vertices.IndexOf(facet.Vertex1) + baseVertex).ToString());
                            dtmWriter.Write(", ");
                            dtmWriter.Write((tin.Vertices.IndexOf(facet.Vertex2) + baseVertex).ToString());
                            dtmWriter.Write(", ");
                            dtmWriter.Write((tin.Vertices.IndexOf(facet.Vertex3) + baseVertex).ToString());
                            dtmWriter.Write(", ");
                            // The three neighbour numbers follow the vertex numbers, one for each
                            // edge, and use the same 1-based facet numbering as numTris.
                            dtmWriter.Write(GetTriNumber(tin, facet.Edge1).ToString());
                            dtmWriter.Write(", ");
                            dtmWriter.Write(GetTriNumber(tin, facet.Edge2).ToString());
                            dtmWriter.Write(", ");
                            dtmWriter.Write(GetTriNumber(tin, facet.Edge3).ToString());
                            dtmWriter.WriteLine();
                            numTris++;
                        }
                        retVal++;
                    }
                }

                // The END lines are added only when the files were created, that is, when at least
                // one row was read.
                if (dtmWriter != null)
                    dtmWriter.WriteLine("END");
                if (stirngWriter != null)
                    stirngWriter.WriteLine("0, 0.0, 0.0, 0.0, END");

                reader.Close();
            }
            finally
            {
                if (dtmWriter != null)
                    dtmWriter.Close();
                if (stirngWriter != null)
                    stirngWriter.Close();
            }

            return retVal;
        }

		[SqlProcedure]
		public static int ExportDataMineBinaryFile(string sql, string path, bool doublePrecision)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ExportDataMineBinaryFileConnection(sql, path, connection, doublePrecision);
			}
		}

		/// <summary>
		/// Writes query results to a DMBinaryFile. The first row decides the field list: one field
		/// per non-geometry column, typed from the reader's schema, plus XP, YP and ZP when there
		/// is a geometry column. A row with geometry produces one record per 3D vertex, repeating
		/// its attributes; a row without one produces a single record.
		/// </summary>
		public static int ExportDataMineBinaryFileConnection(string sql, string path, SqlConnection connection, bool doublePrecision)
        {
            sql = sql.Trim();
			if (sql.IndexOf(' ') == -1)
				sql = "select * from " + sql;

			SqlDataReader reader;
			DMBinaryFile dmFile = new DMBinaryFile();
            dmFile.Description = "Exported from SpatialVU on " + DateTime.Now.ToString();
            dmFile.IsExtendedPrecision = doublePrecision;
            int recordNumber = 0;
            try
            {
                SqlCommand command = new SqlCommand(sql, connection);
                reader = command.ExecuteReader();

                int geomField = -1;

                bool byteType = false;
                List<bool> numeric = new List<bool>();

                Geometry geom;

                int retVal = 0;

                DataRow row;
                Type type;

                int fieldNumber;

				while (reader.Read())
				{
                    if (retVal == 0)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            geom = reader.GetValue(i) as Geometry;
                            if (geom != null)
                            {
                                if (geomField != -1)
                                    throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                byteType = false;
                                geomField = i;
                            }
                            else if (reader.GetFieldType(i) == typeof(byte[]))
                            {
                                try
                                {
                                    geom = Geometry.FromBinary(reader.GetValue(i) as byte[]);
                                }
                                catch { }
                                if (geom != null)
                                {
                                    if (geomField != -1)
                                        throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                    byteType = true;
                                    geomField = i;
                                }
                            }
                        }


                        DataTable schemaTable = reader.GetSchemaTable();

                        // Schema rows come in column order, so fieldNumber matches the reader
                        // ordinal from which geomField was taken.
                        for (fieldNumber = 0; fieldNumber < schemaTable.Rows.Count; fieldNumber++)
                        {
                            if (fieldNumber != geomField)
                            {
                                row = schemaTable.Rows[fieldNumber];
                                type = row["DataType"] as Type;
                                // Text and the numeric types listed below are the only column
                                // types accepted. A date or bit column throws before the file is
                                // created, because Create runs only after this loop.
                                if (type == typeof(string))
                                {
                                    // Text fields take their width from the column's reported
                                    // size.
                                    dmFile.AddField((row["ColumnName"] as string), Convert.ToInt32(row["ColumnSize"]), false);
                                    // The numeric list holds one flag per exported non-geometry
                                    // column, in order. The write loops below index it the same
                                    // way.
                                    numeric.Add(false);
                                }
                                else if (type == typeof(double))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else if (type == typeof(float))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else if (type == typeof(decimal))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else if (type == typeof(int))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else if (type == typeof(long))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else if (type == typeof(short))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else if (type == typeof(byte))
                                {
                                    dmFile.AddField((row["ColumnName"] as string), false);
                                    numeric.Add(true);
                                }
                                else
                                {
                                    throw new SpatialVUException("Unsupported column data type: " + type.ToString());
                                }
                            } 
                        }
                        if (geomField != -1)
                        {
                            // XP, YP and ZP are appended last, after all attribute fields.
                            dmFile.AddField("XP", false);
                            dmFile.AddField("YP", false);
                            dmFile.AddField("ZP", false);
                        }
                        dmFile.Create(path);
                    }

                    if (geomField != -1)
                    {
                        if (byteType)
                            geom = Geometry.FromBinary(reader.GetValue(geomField) as byte[]);
                        else
                            geom = reader.GetValue(geomField) as Geometry;
                        // The geometry must expose 3D vertices; a geometry with only 2D vertices
                        // stops the export.
                        IVertexEnumerable verts = geom as IVertexEnumerable;
                        if (verts == null)
                            throw new SpatialVUException("Geometry exported to DataMine must have 3D vertices");
                        // Each vertex becomes its own record with the row's attributes repeated. A
                        // 3-vertex line therefore writes 3 records.
                        foreach (SPoint3D pt in verts.Vertices)
                        {
                            // RecordNumber is set before any SetFieldValue call, which selects the
                            // record the values go into, and recordNumber advances once per
                            // vertex.
                            dmFile.RecordNumber = recordNumber;
                            recordNumber++;

                            int index = 0;
                            // index counts only non-geometry columns, so it stays in step with the
                            // numeric flags and the field order; after the loop it points at XP.
                            for (fieldNumber = 0; fieldNumber < reader.FieldCount; fieldNumber++)
                            {
                                if (fieldNumber != geomField)
                                {
                                    if (numeric[index])
                                        dmFile.SetFieldValue(index, Convert.ToSingle(reader[fieldNumber]));
                                    else
                                    {
                                        string text = "";
                                        if (reader[fieldNumber] != null)
                                            text = reader[fieldNumber].ToString();
                                        dmFile.SetFieldValue(index, text);
                                    }
                                    index++;
                                }
                            }
                            // XP, YP and ZP are the three fields added last; with two attribute
                            // columns they sit at indexes 2, 3 and 4. The casts narrow the
                            // coordinates to float.
                            dmFile.SetFieldValue(index, (float)pt.X);
                            index++;
                            dmFile.SetFieldValue(index, (float)pt.Y);
                            index++;
                            dmFile.SetFieldValue(index, (float)pt.Z);
                        }
                    }
                    else
                    {
						// Without a geometry column no column is skipped, so index always equals
						// fieldNumber and one record is written per row.
						dmFile.RecordNumber = recordNumber;
						recordNumber++;

						int index = 0;
						for (fieldNumber = 0; fieldNumber < reader.FieldCount; fieldNumber++)
							{
								if (numeric[index])
									dmFile.SetFieldValue(index, Convert.ToSingle(reader[fieldNumber]));
								else
								{
									string text = "";
									if (reader[fieldNumber] != null)
										text = reader[fieldNumber].ToString();
									dmFile.SetFieldValue(index, text);
								}
								index++;
							}
					}
					retVal++;
				}
				reader.Close();
			}
			finally
			{
				dmFile.Close();
			}

			// Returns the number of records written, which exceeds the row count when geometries
			// have several vertices.
			return recordNumber;
		}

		[SqlProcedure]
		public static int ExportDXFFile(string sql, string path)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ExportDXFFileConnection(sql, path, connection);
			}
		}

		/// <summary>
		/// Writes each row's geometry to a DXF file on a layer named from one column. The geometry
		/// and layer columns are fixed by the first row, and the file is created only then. Each
		/// row is written with Write after Geometry and Layer are set. The return value is the
		/// writer's RecordNumber.
		/// </summary>
		public static int ExportDXFFileConnection(string sql, string path, SqlConnection connection)
		{
			sql = sql.Trim();
			if (sql.IndexOf(' ') == -1)
				sql = "select * from " + sql;

			DXFFile dxfFile = null;
			SqlDataReader reader = null;
			int numRecords = 0;
			try
			{
				SqlCommand command = new SqlCommand(sql, connection);
				reader = command.ExecuteReader();

				int geomField = -1;
				bool byteType = false;
                // layerField is the first column that is neither a Geometry nor of type byte[]. A
                // byte[] column that fails to parse is never taken as the layer.
                int layerField = -1;

                Geometry geom;

                int retVal = 0;

                // At least two columns are required, for the geometry and the layer.
                if (reader.FieldCount < 2)
                    throw new SpatialVUException("When exporting to DXF, the table or query must have at least two columns for the geometry and level");

				while (reader.Read())
				{
					if (retVal == 0)
					{
						for (int i = 0; i < reader.FieldCount; i++)
						{
							geom = reader.GetValue(i) as Geometry;
							if (geom != null)
							{
								if (geomField != -1)
									throw new SpatialVUException("Unable to export if there are more than one Geometry columns per row");
								byteType = false;
								geomField = i;
							}
                            else if (reader.GetFieldType(i) == typeof(byte[]))
                            {
                                try
                                {
                                    geom = Geometry.FromBinary(reader.GetValue(i) as byte[]);
                                }
                                catch { }
                                if (geom != null)
                                {
                                    if (geomField != -1)
                                        throw new SpatialVUException("Unable to export if there are more than one Geometry columns per row");
                                    byteType = true;
                                    geomField = i;
                                }
                            }
                            else if (layerField == -1)
                                layerField = i;
						}
                        // A query with no geometry column stops here, before the DXF file is
                        // created.
                        if (geomField == -1)
                            throw new SpatialVUException("Unable to export if there is no geometry column");
						dxfFile = new DXFFile();
						dxfFile.Create(path);
					}

					if (byteType)
						geom = Geometry.FromBinary(reader.GetValue(geomField) as byte[]);
					else
						geom = reader.GetValue(geomField) as Geometry;
                    // Rows get layer "1" when there is no layer column, and an empty layer when
                    // the layer value is null.
                    string layerName = "1";
                    if (layerField != -1)
                    {
                        object layerValue = reader.GetValue(layerField);
                        if (layerValue != null &&  layerValue != DBNull.Value )
                            layerName = reader.GetValue(layerField).ToString();
                        else
                            layerName = "";
                    }

					dxfFile.Geometry = geom;
					dxfFile.Layer = layerName;
					dxfFile.Write();
					retVal++;
				}
				reader.Close();
			}
			finally
			{
                // With no rows, dxfFile stays null, nothing is closed, and 0 is returned.
                if(dxfFile != null)
                {
                    // The count is read from the DXF writer before it is closed.
                    numRecords = dxfFile.RecordNumber;
				    dxfFile.Close();
                }
			}
            return numRecords;
		}

		[SqlProcedure]
		public static int ExportShapeFile(string sql, string path)
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ExportShapeFileConnection(sql, path, connection);
			}
		}

        /// <summary>
        /// Runs the query and streams its reader into ExportShapeFileDataReader, which closes the
        /// reader after the last row.
        /// </summary>
        public static int ExportShapeFileConnection(string sql, string pathPrefix, SqlConnection connection)
		{
			sql = sql.Trim();
			if (sql.IndexOf(' ') == -1)
				sql = "select * from " + sql;

			SqlCommand command = new SqlCommand(sql, connection);
			SqlDataReader reader = command.ExecuteReader();
            return ExportShapeFileDataReader(pathPrefix, reader);
        }

        /// <summary>
        /// A DataTable is exported through its own data reader, disposed by the using block, so
        /// table exports and query exports share one code path.
        /// </summary>
        public static int ExportShapeFileDataTable(string pathPrefix, DataTable dt)
        {
            using (IDataReader reader = dt.CreateDataReader())
            {
                return ExportShapeFileDataReader(pathPrefix, reader);
            }
        }
        /// <summary>
        /// Writes rows to a shapefile pair and an optional .prj file. On the first row it finds the
        /// geometry column, sets the shape type from that geometry's code, builds one dBase field
        /// for each other column from the schema, and creates the files. Each row then writes one
        /// dBase record and one shape. The return value is the number of rows.
        /// </summary>
        public static int ExportShapeFileDataReader(string pathPrefix, IDataReader dr, string projectionWKT = "")
        {
            int geomField = -1;
            bool byteType = false;
            Geometry geom = null;
            Geometry fieldGeom;

            DBaseFile dBaseFile = new DBaseFile();
            ShapeFile shapeFile = new ShapeFile();

            int numRecords = 0;

            try
            {
                while (dr.Read())
                {
                    if (numRecords == 0)
                    {
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            // A column that is DBNull on the first row is not recognised as
                            // geometry, since detection looks only at that row's values.
                            if (dr.GetValue(i) == DBNull.Value)
                                fieldGeom = null;
                            else
                                fieldGeom = dr.GetValue(i) as Geometry;
                            if (fieldGeom != null)
                            {
                                if (geomField != -1)
                                    throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                byteType = false;
                                geomField = i;
                                geom = fieldGeom;
                            }
                            else if (dr.GetFieldType(i) == typeof(byte[]))
                            {
                                try
                                {
                                    fieldGeom = Geometry.FromBinary(dr.GetValue(i) as byte[]);
                                }
                                catch { }
                                if (fieldGeom != null)
                                {
                                    if (geomField != -1)
                                        throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                    byteType = true;
                                    geomField = i;
                                    geom = fieldGeom;
                                }
                            }
                        }

                        // Set the Shapefile type on the basis of the first record.
                        switch (geom.GeometryCode)
                        {
                            case GeometryTypeCode.LINESTRING: case GeometryTypeCode.MULTILINESTRING: case GeometryTypeCode.ARC: 
                                shapeFile.ShapeType = ShapeType.PolyLine;
                                break;
                            case GeometryTypeCode.LINESTRING_Z: case GeometryTypeCode.MULTILINESTRING_Z: case GeometryTypeCode.ARC_Z: 
                                shapeFile.ShapeType = ShapeType.PolyLineZ;
                                break;
                            case GeometryTypeCode.MULTIPOINT: 
                                shapeFile.ShapeType = ShapeType.MultiPoint;
                                break;
                            case GeometryTypeCode.MULTIPOINT_Z: 
                                shapeFile.ShapeType = ShapeType.MultiPointZ;
                                break;
                            case GeometryTypeCode.POINT: 
                                shapeFile.ShapeType = ShapeType.Point;
                                break;
                            case GeometryTypeCode.POINT_Z: 
                                shapeFile.ShapeType = ShapeType.PointZ;
                                break;
                            case GeometryTypeCode.POLYGON: case GeometryTypeCode.MULTIPOLYGON: case GeometryTypeCode.ELLIPSE:
                                shapeFile.ShapeType = ShapeType.Polygon;
                                break;
                            case GeometryTypeCode.POLYGON_Z: case GeometryTypeCode.MULTIPOLYGON_Z:
                                shapeFile.ShapeType = ShapeType.PolygonZ;
                                break;
                            default:
                                shapeFile.ShapeType = ShapeType.PointZ;
                                break;
                        }


                        DataTable schemaTable = dr.GetSchemaTable();

                        DBaseFile.Field newField;
                        foreach (DataRow row in schemaTable.Rows)
                        {
                            // The geometry column is skipped by ordinal, so the dBase fields keep
                            // the order of the remaining columns.
                            if (Convert.ToInt32(row["ColumnOrdinal"]) != geomField)
                            {
                                newField = new DBaseFile.Field();
                                newField.Name = row["ColumnName"].ToString();
                                Type type = row["DataType"] as Type;
                                if (type == typeof(string))
                                {
                                    newField.Type = 'C';
                                    object stringLength = row["ColumnSize"];
                                    // String widths default to 50 when unknown and are clamped to
                                    // 1..255.
                                    if (stringLength == DBNull.Value || stringLength == null)
                                        stringLength = 50;
                                    newField.Length = Convert.ToInt32(stringLength);
                                    if (newField.Length > 255 || newField.Length <= 0)
                                        newField.Length = 255;
                                    newField.DecimalCount = 0;
                                }
                                else if (type == typeof(double))
                                {
                                    // Floating and integer columns become N fields with fixed
                                    // widths, for example 29 digits with 10 decimals for double.
                                    newField.Type = 'N';
                                    newField.Length = 29;
                                    newField.DecimalCount = 10;
                                }
                                else if (type == typeof(float))
                                {
                                    newField.Type = 'N';
                                    newField.Length = 19;
                                    newField.DecimalCount = 10;
                                }
                                else if (type == typeof(decimal))
                                {
                                    newField.Type = 'N';
                                    // A decimal(10,2) column becomes an N field of length 10 with
                                    // 2 decimals; missing precision or scale defaults to 38 and 0.
                                    object precision = row["NumericPrecision"];
                                    if (precision == DBNull.Value || precision == null)
                                        precision = 38;
                                    newField.Length = Convert.ToInt32(precision);
                                    object scale = row["NumericScale"];
                                    if (scale == DBNull.Value || scale == null)
                                        scale = 0;
                                    newField.DecimalCount = Convert.ToInt32(scale);
                                }
                                else if (type == typeof(DateTime))
                                {
                                    newField.Type = 'D';
                                    newField.Length = 8;
                                    newField.DecimalCount = 0;
                                }
                                else if (type == typeof(int))
                                {
                                    newField.Type = 'N';
                                    newField.Length = 19;
                                    newField.DecimalCount = 0;
                                }
                                else if (type == typeof(long))
                                {
                                    newField.Type = 'N';
                                    newField.Length = 38;
                                    newField.DecimalCount = 0;
                                }
                                else if (type == typeof(short))
                                {
                                    newField.Type = 'N';
                                    newField.Length = 5;
                                    newField.DecimalCount = 0;
                                }
                                else if (type == typeof(byte))
                                {
                                    newField.Type = 'N';
                                    newField.Length = 3;
                                    newField.DecimalCount = 0;
                                }
                                else if (type == typeof(bool))
                                {
                                    newField.Type = 'L';
                                    newField.Length = 1;
                                    newField.DecimalCount = 0;
                                }
                                else
                                {
                                    // An unsupported type, such as a Guid column or a non-geometry
                                    // byte[] column, throws before either file is created, because
                                    // Create runs only after every field is mapped.
                                    throw new Exception("Unsupported column data type: " + type.ToString());
                                }
                                dBaseFile.Fields.Add(newField);
                            }
                        }
                        dBaseFile.Create(Path.ChangeExtension(pathPrefix, "dbf"));
                        shapeFile.Create(Path.ChangeExtension(pathPrefix, "shp"));
                        // A .prj file is written only when projection WKT is supplied.
                        if (!string.IsNullOrEmpty(projectionWKT))
                        {
                            File.WriteAllText(Path.ChangeExtension(pathPrefix, "prj"), projectionWKT);
                        }
                    }

                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        if (i < geomField)
                        {
                            object val = dr.GetValue(i);
                            // Null attributes are written as empty strings.
                            if (val == null || val == DBNull.Value)
                                val = "";
                            // Columns before the geometry map to the dBase field with the same
                            // ordinal.
                            dBaseFile.Fields[i].Value = val;
                        }
                        else if (i == geomField)
                        {
                            object val = dr.GetValue(i);
                            // A NULL geometry becomes an empty new Geometry rather than null, so a
                            // shape is still written for the row.
                            if (val == null || val == DBNull.Value)
                                geom = new Geometry();
                            else if (byteType)
                                geom = Geometry.FromBinary(val as byte[]);
                            else
                                geom = val as Geometry;
                        }
                        else
                        {
                            object val = dr.GetValue(i);
                            if (val == null || val == DBNull.Value)
                                val = "";
                            // The geometry column has no dBase field, so columns after it shift
                            // down by one. For columns (ID, Geometry, Name), Name at i = 2 goes to
                            // Fields[1].
                            dBaseFile.Fields[i - 1].Value = val;
                        }
                    }
                    // Both records are written for every row, so the n-th dBase record and the
                    // n-th shape describe the same row.
                    dBaseFile.Write();
                    shapeFile.Write(geom);
                    numRecords++;
                }
                dr.Close();
            }
            finally
            {
                dBaseFile.Close();
                shapeFile.Close();
            }
            return numRecords;
        }
        /// <summary>
        /// Splits a dotted table name into schema and name. One part gets schema dbo, two parts are
        /// schema.name, and for three parts the leading database part is ignored, so "db.s.t" gives
        /// s and t.
        /// </summary>
        private static void FixName(string table, out string schema, out string name)
        {
            // A name with more than three parts, such as "a.b.c.d", throws.
            string[] parts = table.Split('.');
            if (parts.Length == 1)
            {
                schema = "dbo";
                name = parts[0];
            }
            else if (parts.Length == 2)
            {
                schema = parts[0];
                name = parts[1];
            }
            else if (parts.Length == 3)
            {
                schema = parts[1];
                name = parts[2];
            }
            else
                throw new Exception("Invalid table specification: " + table);
        }

        /// <summary>
        /// Sets one extended property on a column of tableName. FixName splits out the schema and
        /// table, so "roads" resolves to schema dbo, table roads.
        /// </summary>
        private static void ExecuteSetExtendedProperty(SqlConnection connection, string tableName, string columnName, string propertyName, string value)
        {
            string schemaName;
            string baseTableName;
            FixName(tableName, out schemaName, out baseTableName);
            // An existing property is dropped before it is added, so repeated imports overwrite
            // the value.
            string cmdText = "if (select value from fn_listextendedproperty " +
                "(@propertyName, 'schema', @schemaName, 'table', @baseTableName, 'column', @columnName)) is not null " +
                " begin " +
                "	EXEC sp_dropextendedproperty @propertyName, 'schema', @schemaName, 'table', @baseTableName, 'column', @columnName" +
                " end " + 
                " EXEC sp_addextendedproperty @propertyName, @value, 'schema', @schemaName, 'table', @baseTableName, 'column', @columnName ";
            SqlCommand command = new SqlCommand(cmdText, connection);
            // All five values go in as parameters, so names and values containing quotes need no
            // escaping in the command text.
            command.Parameters.AddWithValue("@propertyName", propertyName);
            command.Parameters.AddWithValue("@value", value);
            command.Parameters.AddWithValue("@schemaName", schemaName);
            command.Parameters.AddWithValue("@baseTableName", baseTableName);
            command.Parameters.AddWithValue("@columnName", columnName);
            command.ExecuteNonQuery();
        }

        [SqlProcedure]
		public static int ExportSVUFile(string sql, string path, BoundingBox bounds, string projectionWKT = "")
        {
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				return ExportSVUFileConnection(sql, path, connection, bounds, projectionWKT);
			}
		}

        /// <summary>
        /// Runs the query and passes its reader, together with the bounds and the projection text,
        /// to ExportSVUFileDataReader.
        /// </summary>
        public static int ExportSVUFileConnection(string sql, string pathPrefix, SqlConnection connection, BoundingBox bounds, string projectionWKT = "")
		{
			sql = sql.Trim();
			if (sql.IndexOf(' ') == -1)
				sql = "select * from " + sql;

			SqlCommand command = new SqlCommand(sql, connection);
			SqlDataReader reader = command.ExecuteReader();
            return ExportSVUFileDataReader(pathPrefix, reader, bounds, projectionWKT);
        }

        public static int ExportSVUFileDataTable(string pathPrefix, DataTable dt, BoundingBox bounds, string projectionWKT = "")
        {
            using (IDataReader reader = dt.CreateDataReader())
            {
                return ExportSVUFileDataReader(pathPrefix, reader, bounds, projectionWKT);
            }
        }

        /// <summary>
        /// Writes rows to an SVU file whose bounds and projection are set up front. The first row
        /// decides the geometry column and the field list, with one field per other column typed
        /// from the schema, and the file is created then. Each row sets the field values and writes
        /// its geometry. The return value is the number of rows.
        /// </summary>
        public static int ExportSVUFileDataReader(string pathPrefix, IDataReader dr, BoundingBox bounds, string projectionWKT = "")
        {
            SVUFile svuFile = new SVUFile();
            svuFile.ProjectionWKT = projectionWKT;

            int geomField = -1;
            bool byteType = false;
            Geometry geom = null;

            int numRecords = 0;

            try
            {
                List<SVUFile.Field> fields = new List<SVUFile.Field>();
                while (dr.Read())
                {
                    if (numRecords == 0)
                    {
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            if (dr.GetValue(i) == DBNull.Value)
                                geom = null;
                            else
                                geom = dr.GetValue(i) as Geometry;
                            if (geom != null)
                            {
                                if (geomField != -1)
                                    throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                byteType = false;
                                geomField = i;
                            }
                            else if (dr.GetFieldType(i) == typeof(byte[]))
                            {
                                try
                                {
                                    geom = Geometry.FromBinary(dr.GetValue(i) as byte[]);
                                }
                                catch { }
                                if (geom != null)
                                {
                                    if (geomField != -1)
                                        throw new Exception("Unable to export if there are more than one Geometry columns per row");
                                    byteType = true;
                                    geomField = i;
                                }
                            }
                        }

                        DataTable schemaTable = dr.GetSchemaTable();

                        foreach (DataRow row in schemaTable.Rows)
                        {
                            if (Convert.ToInt32(row["ColumnOrdinal"]) != geomField)
                            {
                                SVUFile.Field field = new SVUFile.Field(row["ColumnName"].ToString(), row["DataType"] as Type);
                                fields.Add(field);
                            }
                        }
                        svuFile.Create(pathPrefix, bounds, fields);
                    }

                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        if (i < geomField)
                        {
                            object val = dr.GetValue(i);
                            // Values are passed as read, DBNull included; unlike the shapefile
                            // export, no empty string is substituted.
                            svuFile.Fields[i].Value = val;
                        }
                        else if (i == geomField)
                        {
                            if (byteType)
                                geom = Geometry.FromBinary(dr.GetValue(i) as byte[]);
                            else
                                geom = dr.GetValue(i) as Geometry;
                        }
                        else
                        {
                            object val = dr.GetValue(i);
                            // The geometry column has no SVU field, so columns after it map to i -
                            // 1, the same shift as in the shapefile export.
                            svuFile.Fields[i - 1].Value = val;
                        }
                    }
                    svuFile.Write(geom);
                    numRecords++;
                }
                dr.Close();

                // The spatial index is saved only after every record has been written.
                svuFile.SaveIndex();
            }
            finally
            {
                svuFile.Close(true);
            }
            return numRecords;
        }

        /// <summary>
        /// Converts a shapefile pair straight to an SVU file without a database. shapeFields picks
        /// which dBase fields to carry, by name and in the listed order. The SVU file takes its
        /// bounds from the shape file, and each shape is added with the values of the dBase record
        /// at the same position.
        /// </summary>
        public static void SaveSVU(string shapeFile, IList<string> shapeFields, string fileName)
        {
            List<int> fieldIndexes;
            int fieldNo;

            SVUFile svuFile = new SVUFile();
            DBaseFile dBaseFile = new DBaseFile();
            ShapeFile geomFile = new ShapeFile();

            List<SVUFile.Field> fields = new List<SVUFile.Field>();
            try
            {
                dBaseFile.OpenRead(Path.ChangeExtension(shapeFile, "dbf"));

                geomFile.OpenRead(Path.ChangeExtension(shapeFile, "shp"), 32000);

                fieldIndexes = new List<int>();
                // A null or empty field list exports every dBase field. Names not found in the
                // file are silently dropped.
                if (shapeFields == null || shapeFields.Count == 0)
                {
                    for (fieldNo = 0; fieldNo < dBaseFile.Fields.Count; fieldNo++)
                        fieldIndexes.Add(fieldNo);
                }
                else
                {
                    int index;
                    foreach (string s in shapeFields)
                    {
                        index = dBaseFile.FieldIndex(s);
                        if (index >= 0)
                            fieldIndexes.Add(index);
                    }
                }
                foreach(int index in fieldIndexes)
                {
                    DBaseFile.Field field = dBaseFile.Fields[index];
                    Type type = field.SystemType;
                    // Only the selected fields are marked active.
                    field.Active = true;
                    fields.Add(new SVUFile.Field(field.Name, type));
                }
                // The bounds come from the .shp reader rather than being computed from the shapes.
                svuFile.Create(fileName, geomFile.Bounds, fields);

                // The shape reader is rewound to its first shape before the loop, and NumShapes,
                // not the dBase record count, sets how many records are written.
                geomFile.MoveToFirstShape();
                // Shapes and dBase records are paired by position.
                for (int recordNo = 0; recordNo < geomFile.NumShapes(); recordNo++)
                {
                    Geometry g = geomFile.ReadNext();

                    dBaseFile.RecordNumber = recordNo;

                    for(fieldNo = 0; fieldNo < fields.Count; fieldNo++)
                        svuFile.Fields[fieldNo].Value = dBaseFile.Fields[fieldIndexes[fieldNo]].Value;

                    svuFile.Add(g);
                }

            }
            finally
            {
                // All three files are closed in finally, the SVU file last.
                dBaseFile.Close();
                geomFile.Close();
                svuFile.Close(true);
            }

            return;

        }
    }
}
