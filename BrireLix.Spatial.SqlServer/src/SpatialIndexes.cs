namespace BrireLix.Spatial.SqlServer
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.SqlTypes;
	using System.Text;
	using System.Reflection;
	using Microsoft.SqlServer.Server;
	
	/// <summary>
	/// This class implemetns a set of user defined functions and stored procedures that implement spatial indexing for
	/// the data base being constrcuted by the SpatialExtender for SQL Server
	/// </summary>
	public static class SpatialIndexes
	{
		/// <summary>
		/// The leading comma lets a search for "," + type + "," (with a comma appended to the list)
		/// match whole names only, so ",GEOMETRY," never matches GEOMETRYPLUS.
		/// </summary>
		internal static readonly string SpatialTypeList = ",GEOMETRYPLUS,GEOMETRY,GEOGRAPHY";
		/// <summary>
		/// This text is attached to the computed index column as its "Comment" property.
		/// </summary>
		private const string CREATE_INDEX_COLUMN_COMMENT = "SpatialExtender Index Column";

		/// <summary>
		/// Gets the version of the software
		/// </summary>
		/// <returns>string containing the version of the SpatialExtender</returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
		public static string GetVersion()
		{
			// The context connection runs inside the calling session, so the licence check sees
			// the caller's database.
			using (var conn = new SqlConnection("context connection=true"))
			{
				try
				{
					conn.Open();
					// The licence is checked before anything is reported, so an invalid licence
					// stops the call instead of returning a version string.
					SqlGeometry.VerifyLicense(conn);
				}
				finally
				{
					conn.Dispose();
				}
			}

			// A machine value of "*" is shown as "(any)" in the report.
			string machine = Parameters.TheParameters.Machine;
			if (machine == "*")
				machine = "(any)";

			// This is the fallback when the assembly carries no file version attribute.
			string version = "1.0";
			object[] versionAttributes = typeof(Geometry).Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
			if (null != versionAttributes && versionAttributes.GetLength(0) > 0)
				version = ((AssemblyFileVersionAttribute)versionAttributes[0]).Version;

			return "SpatialBase " + Parameters.TheParameters.Edition + " " + version + " Licensed to " + Parameters.TheParameters.Company + " for Machine '" + machine + "' Expires " + Parameters.TheParameters.Expiry.ToString() + ", Serial# " + Parameters.TheParameters.Serial;
		}


		/// <summary>
		/// Gets the edition of the spatial base
		/// </summary>
		/// <returns></returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
		public static string GetEdition()
		{
			return Parameters.TheParameters.Edition;
		}

		/// <summary>
		/// Returns the name of the column that is the spatial index
		/// </summary>
		/// <returns>The name of the spatial index column.</returns>
		private static string IndexColumnName()
		{
			// This is the fixed name of the computed column that holds each row's index key. The
			// SQL text in AnalyzeSpatialIndex and HasSpatialIndexConnection uses the same name.
			return "SVUIndex";
		}

		/// <summary>
		/// Returns the name of the spatial index column for the specifiec table.
		/// </summary>
		/// <param name="Table">The name of the table</param>
		/// <returns>The name of the spatial index column</returns>
		private static string IndexColumnName(string Table)
		{
			// Only the last part of a multi-part name is used. For example, "dbo.[Road-Map]"
			// becomes "SVU_Road_Map_Index".
			string[] nameElements = Table.Split('.');
			Table = nameElements[nameElements.GetLength(0) - 1];

			// Hyphens and spaces become underscores so that the clustered index name stays a plain
			// identifier.
			Table = Table.Replace('-', '_');
			Table = Table.Replace(' ', '_');
			// Brackets are removed only when they are the first or last character of the last
			// part.
			if (Table.StartsWith("["))
				Table = Table.Substring(1);
			if (Table.EndsWith("]"))
				Table = Table.Substring(0, Table.Length - 1);
			return "SVU_" + Table + "_Index";
		}

		/// <summary>
		/// Wraps a single name in brackets for use as an identifier in a SQL statement.
		/// </summary>
		/// <param name="name">The unquoted name</param>
		/// <returns>The bracketed identifier</returns>
		private static string QuoteIdentifier(string name)
		{
			// A closing bracket inside the name is doubled so that it stays part of the
			// identifier. For example, a]b becomes [a]]b].
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Brackets each part of a (possibly multi-part, possibly already bracketed) object name.
		/// </summary>
		/// <param name="name">The object name</param>
		/// <returns>The bracketed multi-part name</returns>
		private static string QuoteName(string name)
		{
			// This splits the name on dots that are outside brackets, unescapes "]]" inside
			// brackets, and then quotes each part again. For example, dbo.[my]]tab] becomes
			// [dbo].[my]]tab].
			List<string> parts = new List<string>();
			StringBuilder part = new StringBuilder();
			bool bracketed = false;
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				// Inside brackets, "]]" is an escaped bracket, so one ']' is kept and the second
				// character is skipped.
				if (bracketed && c == ']' && i + 1 < name.Length && name[i + 1] == ']')
				{
					part.Append(']');
					i++;
				}
				else if (bracketed && c == ']')
					bracketed = false;
				else if (!bracketed && c == '[')
					bracketed = true;
				else if (!bracketed && c == '.')
				{
					// An empty part, as in "db..table", stays empty so that the default schema is
					// still used.
					parts.Add(part.Length > 0 ? QuoteIdentifier(part.ToString()) : "");
					part.Length = 0;
				}
				else
					part.Append(c);
			}
			// The text after the last dot is always added, so a name with no dots gives exactly
			// one part.
			parts.Add(part.Length > 0 ? QuoteIdentifier(part.ToString()) : "");
			return string.Join(".", parts.ToArray());
		}

		/// <summary>
		/// Internal function to create the spatial index
		/// </summary>
		/// <param name="connection">The connection to use</param>
		/// <param name="table">The table to create the index for</param>
		/// <param name="columns">the columns that make up the index</param>
		private static void InternalCreateSpatialIndex(SqlConnection connection, string table, string[] columns)
		{
			// The column entries arrive already quoted and carrying any ASC or DESC suffix, so
			// they are joined without further quoting.
			StringBuilder colList = new StringBuilder();
			for (int Index = 0; Index < columns.Length; Index++)
			{
				if (colList.Length > 0)
					colList.Append(',');
				colList.Append(columns[Index]);
			}

			//	Create the clustered index on the specified columns
			SqlCommand cmd = new SqlCommand(
				"CREATE CLUSTERED INDEX " + QuoteIdentifier(IndexColumnName(table)) + " ON " + QuoteName(table) + "  ( \t" + colList.ToString() + "  )WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF) ON [PRIMARY]",
				connection);
			// This fails if the table already has a clustered index. CreateSpatialIndexConnection
			// checks for that first.
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Drops the spatial index on a given column if it exists.
		/// </summary>
		/// <param name="connection">The database connection to use</param>
		/// <param name="table">the table for which to drop the spatial index</param>
		private static void InternalDropSpatialIndex(SqlConnection connection, string table)
		{
			// The existence check makes the drop a no-op when there is no index, so it can run
			// before every create.
			SqlCommand cmd = new SqlCommand(
				"IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(@table) AND name = @indexName)" +
				"  DROP INDEX " + QuoteIdentifier(IndexColumnName(table)) + " ON " + QuoteName(table) + " WITH ( ONLINE = OFF ) ",
				connection);
			// OBJECT_ID resolves the name as given, bracketed or not, which lets it match the name
			// of the index.
			cmd.Parameters.AddWithValue("@table", (object)table ?? DBNull.Value);
			cmd.Parameters.AddWithValue("@indexName", IndexColumnName(table));
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Adds the spatial index column to a given table
		/// </summary>
		/// <param name="connection">The connection to use</param>
		/// <param name="table">The table to add the spatial index to</param>
		/// <param name="geometryColumn">The geometry column to be used for the spatial index</param>
		/// <param name="depth">The depth of the spatial index</param>
		/// <param name="yMin">The lower bound of the spatial index on the y axis</param>
		/// <param name="xMin">The lower bound of the spatial index on the x axis</param>
		/// <param name="yMax">The upper bound of the spatial index on the y axis</param>
		/// <param name="xMax">The upper bound of the spatial index on the x axis</param>
		/// <param name="zMin">Te lower bound of the spatial index on the z axis</param>
		/// <param name="zMax">The upper bound of the spatial index on the z axis</param>
		/// <param name="geoType">The geometry type for the geo column</param>
		private static void AddSpatialIndexColumn(SqlConnection connection, string table, string geometryColumn,
			int depth, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax, string geoType)
		{
			string addCommand;
			string quotedTable = QuoteName(table);
			string quotedColumn = QuoteName(geometryColumn);
			// The computed expression depends on the column type. VARBINARY is passed to ST.Bounds
			// directly, GEOMETRYPLUS has its own Bounds method, and GEOMETRY or GEOGRAPHY are
			// first converted with STAsBinary.
			if (geoType == "VARBINARY")
				addCommand =
					"ALTER TABLE " + quotedTable + " ADD \t" + IndexColumnName() + " AS (ST.Bounds(" + quotedColumn +
					").ComputeIndex(" + depth.ToString() + ", " + NumberFormatter.ToString(xMin) + ", " +
					NumberFormatter.ToString(yMin) + ", " +
					NumberFormatter.ToString(zMin) + ", " + NumberFormatter.ToString(xMax) + ", " +
					NumberFormatter.ToString(yMax) + ", " +
					NumberFormatter.ToString(zMax) + ")) PERSISTED";
			else if (geoType == "GEOMETRYPLUS")
				addCommand =
					"ALTER TABLE " + quotedTable + " ADD \t" + IndexColumnName() + " AS (" + quotedColumn +
					".Bounds().ComputeIndex(" + depth.ToString() + ", " + NumberFormatter.ToString(xMin) + ", " +
					NumberFormatter.ToString(yMin) + ", " + NumberFormatter.ToString(zMin) + ", " +
					NumberFormatter.ToString(xMax) + ", " + NumberFormatter.ToString(yMax) + ", " +
					NumberFormatter.ToString(zMax) + ")) PERSISTED";
			else
				addCommand =
					"ALTER TABLE " + quotedTable + " ADD \t" + IndexColumnName() + " AS (ST.Bounds(" + quotedColumn +
					".STAsBinary()" +
					").ComputeIndex(" + depth.ToString() + ", " + NumberFormatter.ToString(xMin) + ", " +
					NumberFormatter.ToString(yMin) + ", " +
					NumberFormatter.ToString(zMin) + ", " + NumberFormatter.ToString(xMax) + ", " +
					NumberFormatter.ToString(yMax) + ", " +
					NumberFormatter.ToString(zMax) + ")) PERSISTED";
			// The bounds and depth are written into the column definition as literals.
			// NumberFormatter is used so the SQL text does not depend on the server culture.
			SqlCommand cmd = new SqlCommand(addCommand, connection);
			cmd.ExecuteNonQuery();
			// The comment is set on the column after it exists. A failure at this point leaves the
			// column in place without the comment.
			SpatialSqlHelper.SetColumnProperty(connection, table, IndexColumnName(), "Comment", CREATE_INDEX_COLUMN_COMMENT);
		}

		/// <summary>
		/// Drops the spatial index column
		/// </summary>
		/// <param name="connection">The database connection</param>
		/// <param name="table">The table to be dropped</param>
		private static void DropSpatialIndexColumn(SqlConnection connection, string table)
		{
			// A column that is part of an index cannot be dropped. Callers therefore drop the
			// clustered index first.
			SqlCommand cmd = new SqlCommand(
				"ALTER TABLE " + QuoteName(table) + " drop column \t" + IndexColumnName(), connection);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Creates the spatial index on a given table
		/// </summary>
		/// <param name="table">THe table to be indexed</param>
		/// <param name="columns">The l8st of columns to be indexed</param>
		/// <param name="depth">The depth of the index (up to 15)</param>
		/// <param name="xMin">Lower bound of the index on the x axis</param>
		/// <param name="yMin">Lower bound of the index on the y axis</param>
		/// <param name="xMax">Upper bound of the index on the x axis</param>
		/// <param name="yMax">Upper bound of the index on the y axis</param>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void CreateSpatialIndex(string table, string columns, [System.ComponentModel.DefaultValue(0)]int depth, [System.ComponentModel.DefaultValue(0)]double xMin, [System.ComponentModel.DefaultValue(0)]double yMin, [System.ComponentModel.DefaultValue(0)]double xMax, [System.ComponentModel.DefaultValue(0)]double yMax)
		{
			// Each dot-separated part that does not already start with a bracket gets wrapped in
			// brackets. Dots inside a bracketed part are still treated as separators here.
			string[] nameElements = table.Split('.');
			for (int Index = 0; Index < nameElements.GetLength(0); Index++)
			{
				if (!nameElements[Index].StartsWith("["))
					nameElements[Index] = "[" + nameElements[Index] + "]";
			}

			StringBuilder nb = new StringBuilder();
			for (int Index = 0; Index < nameElements.GetLength(0); Index++)
			{
				if (nb.Length > 0)
					nb.Append('.');
				nb.Append(nameElements[Index]);
			}
			table = nb.ToString();

			// The z bounds are passed as 0 and 0, so z is always worked out from the data whenever
			// x and y are also left equal.
			using (var conn = new SqlConnection("context connection=true"))
			{
				try
				{
					conn.Open();
					CreateSpatialIndexConnection(table, columns, depth, xMin, yMin, 0, xMax, yMax, 0, conn);
				}
				finally
				{
					conn.Dispose();
				}
			}
		}
		/// <summary>
		/// This holds the shared create logic for the procedure and for UpGradeGeometryTable, using
		/// the connection the caller supplies. The columns argument is a comma-separated list in
		/// which each entry may end with " ASC" or " DESC".
		/// </summary>
		public static void CreateSpatialIndexConnection(string table, string columns, int depth, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax, SqlConnection connection)
		{

			// The list is split on commas only, so a column name that contains a comma is not
			// supported.
			string[] colsToIndex = columns.Trim().Split(',');

			//	Find a valid geometry or varbinary(max) column to build the index on.
			string geometryColumn = null;
			if (SqlContext.IsAvailable)
				SqlContext.Pipe.Send("Creating Spatial Index on " + table + "(" + columns + ")\r\n");

			SqlGeometry.VerifyLicense(connection);

			// Another clustered index blocks creation. An index that already has this spatial
			// index's own name is allowed, so running the procedure again rebuilds it.
			string existingClusteredIndex = SpatialSqlHelper.GetPrimaryIndexName(connection, table);
			if (existingClusteredIndex != "" && string.Compare(existingClusteredIndex, IndexColumnName(table), true) != 0)
				throw new SpatialVUException("Table already has a clustered index. Spatial indexes require that the table has no other clustered indexes");

			String geoType = null;
			for (int Index = 0; Index < colsToIndex.GetLength(0); Index++)
			{
				string col = colsToIndex[Index];
				string direction = "";
				// The sort direction is removed before the type lookup and added back after
				// quoting.
				if (col.EndsWith(" ASC", StringComparison.CurrentCultureIgnoreCase))
				{
					col = col.Substring(0, col.Length - 4);
					direction = " ASC";
				}
				else if (col.EndsWith(" DESC", StringComparison.CurrentCultureIgnoreCase))
				{
					col = col.Substring(0, col.Length - 5);
					direction = " DESC";
				}
				col = col.Trim();
				colsToIndex[Index] = QuoteName(col) + direction;

				string colType = SpatialSqlHelper.GetColumnType(connection, table, col);
				if (colType == "")
					throw new SpatialVUException("Column " + col + " not found in table " + table + " or the table does not exist");

				// Only varbinary(max) (max length of -1) or one of the types in SpatialTypeList
				// counts as the geometry column. Other columns stay in the key as ordinary
				// columns.
				if ((colType == "VARBINARY" && SpatialSqlHelper.GetColumnMaxLength(connection, table, col) == -1) || (SpatialTypeList + ",").IndexOf("," + colType + ",") != -1)
				{
					// Exactly one geometry column is allowed. A second one raises an error.
					if (geometryColumn != null)
						throw new SpatialVUException("Only one geometry column can participate in a spatial index");
					geometryColumn = col;
					// The geometry column is replaced in the key list by the computed index
					// column, always in ascending order, at the same position.
					colsToIndex[Index] = IndexColumnName() + " ASC";
					geoType = colType;
				}
			}

			//	If we did not find a geometry column, bail out!
			if (geometryColumn == null)
				throw new SpatialVUException("Column(s) " + columns + " in table " + table + " do not have supportable types for spatial indexing.\r\nAt least one type must be one of varbinary(max)" + SpatialTypeList);

			geoType = geoType.ToUpper();

			// The old clustered index must go before the index column is dropped further down.
			InternalDropSpatialIndex(connection, table);

			// Depth is limited to 1..15. A depth of 0, a negative depth, or anything above 15
			// becomes 15.
			if (depth <= 0 || depth > 15)
				depth = 15;

			//	If no extents are given, then figure them out dynamically...
			try
			{
				// The bounds are worked out from the data only when all three axes have equal
				// minimum and maximum. Otherwise the given values are used as they are.
				if (xMax == xMin && yMax == yMin && zMax == zMin)
				{
					SqlCommand extent;
					if (geoType == "VARBINARY")
						extent = new SqlCommand("select ST.MBRBinary(" + QuoteName(geometryColumn) + ") from " + QuoteName(table), connection);
					else if (geoType == "GEOMETRYPLUS")
						extent = new SqlCommand("select ST.MBR(" + QuoteName(geometryColumn) + ") from " + QuoteName(table), connection);
					else
						extent = new SqlCommand("select ST.MBRBinary(" + QuoteName(geometryColumn) + ".STAsBinary()) from " + QuoteName(table), connection);
					object obj = extent.ExecuteScalar();
					// An empty table produces no bounding box, so the bounds cannot be worked out
					// and an error is raised.
					if (obj == DBNull.Value || obj == null)
						throw new SpatialVUException("No records found");

					// The conversion assumes the MBR functions return a BoundingBox. Any failure
					// here is reported by the catch below as an extents error.
					BoundingBox maxExtent = (BoundingBox)obj;
					// Only an axis whose bounds are still equal takes the value from the data.
					if (xMin == xMax)
					{
						xMin = maxExtent.Lower.X;
						xMax = maxExtent.Upper.X;
					}

					if (yMin == yMax)
					{
						yMin = maxExtent.Lower.Y;
						yMax = maxExtent.Upper.Y;
					}

					if (zMin == zMax)
					{
						zMin = maxExtent.Lower.Z;
						zMax = maxExtent.Upper.Z;
					}

					//	If one is not specified, just make it up...
					if (xMin == xMax)
					{
						// When the data has no spread on an axis, that axis is widened to ±1 so
						// the indexed area never has zero width.
						xMin -= 1.0;
						xMax += 1.0;
					}
					else
					{
						// Otherwise the range is widened by a tenth on each side. For example, a
						// range of 0..100 gives delta 10 and becomes -10..110.
						double delta = (xMax - xMin) / 10.0;
						xMin -= delta;
						xMax += delta;
					}

					//	If one is not specified, just make it up...
					if (yMin == yMax)
					{
						yMin -= 1.0;
						yMax += 1.0;
					}
					else
					{
						double delta = (yMax - yMin) / 10.0;
						yMin -= delta;
						yMax += delta;
					}

					//	If one is not specified, just make it up...
					if (zMin == zMax)
					{
						zMin -= 1.0;
						zMax += 1.0;
					}
					else
					{
						double delta = (zMax - zMin) / 10.0;
						zMin -= delta;
						zMax += delta;
					}
				}
			}
			catch (Exception e)
			{
				// Every failure in the extent step, including "No records found", is reported as
				// this single message, with the original exception kept as the inner exception.
				throw new SpatialVUException("Unable to determine extents of data automatically. Please specify extents for the data area you wish to index: " + e.Message, e);
			}

			if (SqlContext.IsAvailable)
			{
				// These messages use the current culture, unlike the values stored in the table
				// properties.
				SqlContext.Pipe.Send("   Using bounds (" + xMin.ToString() + ", " + yMin.ToString() + ", " + zMin.ToString() + ") - (" + xMax.ToString() + ", " + yMax.ToString() + ", " + zMax.ToString() + ")\r\n");
				SqlContext.Pipe.Send("   Using depth " + depth.ToString() + "\r\n");
			}

			//	Remove an existing index, and the spatial index column
			if (SpatialSqlHelper.GetColumnType(connection, table, IndexColumnName()) != "")
				DropSpatialIndexColumn(connection, table);

			//	Add the new spatial index column
			AddSpatialIndexColumn(connection, table, geometryColumn, depth, xMin, yMin, zMin, xMax, yMax, zMax, geoType);
			if (SqlContext.IsAvailable)
				SqlContext.Pipe.Send("   Added new spatial index column\r\n");

			//	Now we need to insert the bounds and depth into the reserved area of the table
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUxMin", NumberFormatter.ToString(xMin));
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUyMin", NumberFormatter.ToString(yMin));
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUzMin", NumberFormatter.ToString(zMin));
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUxMax", NumberFormatter.ToString(xMax));
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUyMax", NumberFormatter.ToString(yMax));
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUzMax", NumberFormatter.ToString(zMax));
			// The depth is stored as text from a double.
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUDepth", NumberFormatter.ToString((double)depth));
			// The original column list, with directions, is kept so that UpGradeGeometryTable can
			// rebuild the index with the same columns.
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUColumn", columns);
			// The clustered index is created last, after the computed column it covers exists.
			InternalCreateSpatialIndex(connection, table, colsToIndex);
			if (SqlContext.IsAvailable)
				SqlContext.Pipe.Send("Spatial Index created successfully\r\n");
		}

		/// <summary>
		/// Implementaqtion of the SQLProcedure that removes the spatial index from a table
		/// </summary>
		/// <param name="table">The table to remove the spatial index from</param>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void DropSpatialIndex(string table)
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				try
				{
					conn.Open();
					DropSpatialIndexConnection(table, conn);
				}
				finally
				{
					conn.Dispose();
				}
			}
		}

		public static void DropSpatialIndexConnection(string table, SqlConnection connection)
		{
			// A missing table raises an error. A table that exists but has no spatial index goes
			// through the drops below without error.
			if (!SpatialSqlHelper.TableExists(connection, table))
				throw new SpatialVUException("Table " + table + " does not exist");

			SqlContext.Pipe.Send("Dropping spatial index on " + table);
			//	Remove an existing index, and the spatial index column
			InternalDropSpatialIndex(connection, table);
			// The index is dropped before the column, because a column that is part of an index
			// cannot be dropped.
			if (SpatialSqlHelper.GetColumnType(connection, table, IndexColumnName()) != "")
				DropSpatialIndexColumn(connection, table);

			// All eight properties written by CreateSpatialIndexConnection are removed.
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUxMin");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUyMin");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUzMin");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUxMax");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUyMax");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUzMax");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUDepth");
			SpatialSqlHelper.DropTableProperty(connection, table, "SVUColumn");
			SqlContext.Pipe.Send("Spatial Index on " + table + " dropped successfully\r\n");
		}

		/// <summary>
		/// Implementation of the SQLProcedure that analyzes the spatial index of a given table
		/// </summary>
		/// <param name="table">The table to analyze the spatial index of</param>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void AnalyzeSpatialIndex(string table)
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();

				SqlGeometry.VerifyLicense(conn);

				//	Verify that the table has a spatial index
				if (SpatialSqlHelper.GetColumnType(conn, table, IndexColumnName()) == "")
					throw new SpatialVUException("Table does not have a valid spatial index");

				SqlContext.Pipe.Send("Spatial index on " + table + "\r\n");
				SqlContext.Pipe.Send("   Indexed column(s): .  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUColumn") + "\r\n");
				SqlContext.Pipe.Send("   Depth: ...  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUDepth") + "\r\n");
				SqlContext.Pipe.Send("\r\n");
				SqlContext.Pipe.Send("   Indexed area:\r\n");
				SqlContext.Pipe.Send("   X Minimum:  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUxMin") + "\r\n");
				SqlContext.Pipe.Send("   Y Minimum:  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUyMin") + "\r\n");
				SqlContext.Pipe.Send("   Z Minimum:  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUzMin") + "\r\n");
				SqlContext.Pipe.Send("   X Maximum:  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUxMax") + "\r\n");
				SqlContext.Pipe.Send("   Y Maximum:  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUyMax") + "\r\n");
				SqlContext.Pipe.Send("   Z Maximum:  " + SpatialSqlHelper.GetTableProperty(conn, table, "SVUzMax") + "\r\n");
				SqlContext.Pipe.Send("\r\n");

				// The first character of an index key gives its position against the indexed area:
				// 'X' is outside, 'L' is partly below, 'U' is partly above, and 'A' is inside.
				SqlCommand cmd = new SqlCommand(
					"select " +
					"\tsum(case when substring(SVUIndex, 1, 1) = 'X' then 1 else 0 end) as Outside, " +
					"\tsum(case when substring(SVUIndex, 1, 1) = 'L' then 1 else 0 end) as BottomOut, " +
					"\tsum(case when substring(SVUIndex, 1, 1) = 'U' then 1 else 0 end) as TopOut, " +
					"\tsum(case when substring(SVUIndex, 1, 1) = 'A' then 1 else 0 end) as Inside " +
					" from " + QuoteName(table), conn);

				// An aggregate query with no GROUP BY always returns one row, and the sums are
				// NULL on an empty table.
				SqlDataReader rdr = cmd.ExecuteReader();
				if (rdr.Read() && !rdr.IsDBNull(0))
				{
					SqlContext.Pipe.Send("   Records outside index area: ...................." + rdr.GetInt32(0).ToString() + "\r\n");
					SqlContext.Pipe.Send("   Records partialy outside and below index area:. " + rdr.GetInt32(1).ToString() + "\r\n");
					SqlContext.Pipe.Send("   Records partialy outside and above index area:. " + rdr.GetInt32(2).ToString() + "\r\n");
					SqlContext.Pipe.Send("   Records inside index area:..................... " + rdr.GetInt32(3).ToString() + "\r\n");
				}
				else
				{
					SqlContext.Pipe.Send("   No records in table\r\n");
				}

				rdr.Close();

				SqlContext.Pipe.Send("\r\n");
				// For keys inside the area, the key length is the depth at which a record was
				// placed. Each depth is shown as a count and as a share of all rows.
				SqlCommand c2 = new SqlCommand(
					"select " +
					"\tcount(*) as Number, " +
					"\tconvert(float, Count(*) * 100) /  " +
					"\t\t(select count(*) from " + QuoteName(table) + "\t\t\t) as Percentage, " +
					"\tlen(SVUIndex) as Depth from " + QuoteName(table) + " where " +
					"\tsubstring(SVUIndex, 1, 1) = 'A'  group by " +
					"\tlen(SVUIndex) order by " +
					"\tDepth", conn);

				rdr = c2.ExecuteReader();
				while (rdr.Read())
				{
					SqlContext.Pipe.Send("   Records at depth " + rdr.GetInt32(2).ToString() + ": ..." + rdr.GetInt32(0).ToString() + " (" + rdr.GetDouble(1).ToString("0.0") + "%)\r\n");
				}
				rdr.Close();
			}
		}
		/// <summary>
		/// Determines if a given area intersects multiple octants
		/// </summary>
		/// <param name="areaToCheck">THe area to check</param>
		/// <param name="container">The containing bounding box</param>
		/// <param name="areaToCheckBox">Returns a list of bounding boxes that define the intersection area for each octant</param>
		/// <param name="containerBox">Returns a list of bounding boxes that define the octant bounds</param>
		/// <returns>True if the areaToCheck intersects more then one octant.</returns>
		static bool IntersectsSubBoxes(BoundingBox areaToCheck, BoundingBox container, List<BoundingBox> areaToCheckBox, List<BoundingBox> containerBox)
		{
			// The two output lists are cleared first and then filled in parallel: one entry per
			// octant that the area touches.
			containerBox.Clear();
			areaToCheckBox.Clear();

			//	Check each octant and see how the area to check box intersects it.
			for (int Index = 0; Index < 8; Index++)
			{
				BoundingBox bb = container.Octant(Index);
				BoundingBox bb1 = bb.Intersect(areaToCheck);

				//	If the record intersects this octant build an index for this octant based on the records bounding box
				if (!bb1.Empty)
				{
					areaToCheckBox.Add(bb1);
					containerBox.Add(bb);
				}
			}

			//	Return true if the area to check intersects multiple octants.
			return (areaToCheckBox.Count != 8);
		}

		/// <summary>
		/// Determines if there is a spatial index on a given table
		/// </summary>
		/// <param name="tableName">The table to check</param>
		/// <returns>True if the table has a spatial index.</returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
		public static bool HasSpatialIndex(string tableName)
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				return HasSpatialIndexConnection(tableName, conn);
			}
		}

		public static bool HasSpatialIndexConnection(string tableName, SqlConnection connection)
		{
			SqlGeometry.VerifyLicense(connection);
			var cmd = new SqlCommand("select count(*) from sys.columns where object_id = object_id(@tableName) and name = 'svuindex' and is_computed = 1", connection);
			cmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);

			return cmd.ExecuteScalar().ToString() != "0";
		}

		/// <summary>
		/// Returns the name of the geometry column, or null if there is not one defined in the table
		/// </summary>
		/// <param name="tableName">The table in question</param>
		/// <returns>The name of the geometry column on the table..</returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
		public static string GeometryColumn(string tableName)
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				return GeometryColumnConnection(tableName, conn);
			}
		}

		public static string GeometryColumnConnection(string tableName, SqlConnection connection)
		{
			SqlGeometry.VerifyLicense(connection);
			var cmd = new SqlCommand("select sys.columns.name as colName from sys.columns inner join sys.objects on sys.columns.object_id = sys.objects.object_id and sys.objects.type = 'U' where OBJECT_ID(@tableName) = sys.columns.object_id and (select name from sys.types where sys.types.user_type_id =  sys.columns.user_type_id) = 'GeometryPlus'", connection);
			cmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
			var retVal = cmd.ExecuteScalar();
			if (retVal == null || retVal == DBNull.Value)
				return null;
			return retVal.ToString();
		}

		/// <summary>
		/// Returns the bounds of a spatial index value
		/// </summary>
		/// <param name="table">The table in question</param>
		/// <param name="indexValue"> the index value to retrieve.</param>
		/// <returns>A bounding box that defines the spatial index</returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read, IsDeterministic = false)]
		public static BoundingBox GetIndexEntryBounds(string table, string indexValue)
		{
			using (var connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				SqlGeometry.VerifyLicense(connection);

				return InternalGetIndexEntryBounds(connection, table, indexValue);
			}
		}

		/// <summary>
		/// Iplement retrieving the IndexEntryBounds
		/// </summary>
		/// <param name="connection">The database connection to use</param>
		/// <param name="table">The table to retrieve the spatial index from</param>
		/// <param name="indexValue">The index value to retrieve</param>
		/// <returns></returns>
		private static BoundingBox InternalGetIndexEntryBounds(SqlConnection connection, string table, string indexValue)
		{
			double xMin = NumberFormatter.StringToDouble(SpatialSqlHelper.GetTableProperty(connection, table, "SVUxMin"));
			double xMax = NumberFormatter.StringToDouble(SpatialSqlHelper.GetTableProperty(connection, table, "SVUxMax"));
			double yMin = NumberFormatter.StringToDouble(SpatialSqlHelper.GetTableProperty(connection, table, "SVUyMin"));
			double yMax = NumberFormatter.StringToDouble(SpatialSqlHelper.GetTableProperty(connection, table, "SVUyMax"));
			double zMin = NumberFormatter.StringToDouble(SpatialSqlHelper.GetTableProperty(connection, table, "SVUzMin"));
			double zMax = NumberFormatter.StringToDouble(SpatialSqlHelper.GetTableProperty(connection, table, "SVUzMax"));

			return BoundingBox.BoundingBoxFromIndex(indexValue, xMin, yMin, zMin, xMax, yMax, zMax);
		}

		/// <summary>
		/// Generates a list of spatial indexes that are contained in/intersect a given area and the entries for the parent nodes of those indexes
		/// </summary>
		/// <param name="connection">The database connection to use</param>
		/// <param name="table">The table to look in</param>
		/// <param name="bounds">The bounds to look for.</param>
		/// <param name="includeParents">True if the list of index values should include the parent nodes of the indexes entries</param>
		/// <returns>A select statement that returns all index entries that are contained in/intersect the specified area</returns>
		private static string InternalIndexValuesIn(SqlConnection connection, string table, BoundingBox bounds, bool includeParents)
		{
			List<string> likeIndexes = new List<string>();
			List<string> inIndexes = new List<string>();
			if (includeParents)
			{
				inIndexes.Add("U");
				inIndexes.Add("L");
			}

			// An empty depth property means the table has no spatial index metadata.
			string depthStr = SpatialSqlHelper.GetTableProperty(connection, table, "SVUDepth");
			if (depthStr == "")
				throw new SpatialVUException("Table " + table + " does not have a spatial index, or the spatial index is corrupt");

			// int.Parse uses the current culture and fails on text it cannot read as a whole
			// number.
			int maxDepth = int.Parse(depthStr);

			//	Get the index key
			double xMin = (double)SpatialSqlHelper.GetTablePropertyAsDouble(connection, table, "SVUxMin");
			double xMax = (double)SpatialSqlHelper.GetTablePropertyAsDouble(connection, table, "SVUxMax");
			double yMin = (double)SpatialSqlHelper.GetTablePropertyAsDouble(connection, table, "SVUyMin");
			double yMax = (double)SpatialSqlHelper.GetTablePropertyAsDouble(connection, table, "SVUyMax");
			double zMin = (double)SpatialSqlHelper.GetTablePropertyAsDouble(connection, table, "SVUzMin");
			double zMax = (double)SpatialSqlHelper.GetTablePropertyAsDouble(connection, table, "SVUzMax");

			//	Make sure the bounds intersect with the indexed area
			BoundingBox indexedArea = new BoundingBox(new SPoint3D(xMin, yMin, zMin), new SPoint3D(xMax, yMax, zMax));
			// The search area is clipped to the indexed area, so keys are computed only for the
			// part that can be indexed.
			bounds.IntersectWith(indexedArea);

			//	Divide and conquer
			List<BoundingBox> areaBoxes = new List<BoundingBox>();
			List<BoundingBox> containerBoxes = new List<BoundingBox>();

			//	The index of the whole search area, and its parent nodes
			string boundsIndex = bounds.ComputeIndex(maxDepth, xMin, yMin, zMin, xMax, yMax, zMax);
			inIndexes.Add(boundsIndex);
			if (includeParents)
			{
				for (int ch = 1; ch < boundsIndex.Length; ch++)
					inIndexes.Add(boundsIndex.Substring(0, ch));
			}

			//	Check each record and assign an index based on it's bounding area (to the max depth)
			for (int Index = 0; Index < maxDepth; Index++)
			{
				areaBoxes.Clear();
				containerBoxes.Clear();

				for (int Octant = 0; Octant < 8; Octant++)
				{
					BoundingBox bb = indexedArea.Octant(Octant);
					BoundingBox b1 = bb.Intersect(bounds);

					//	If the record intersects this octant build an index for this octant based on the records bounding box
					if (!b1.Empty)
					{
						areaBoxes.Add(b1);
						containerBoxes.Add(bb);
					}
				}

				//	if more then one octant is intersected, build our list of index entries (do not include bit parent nodes at
				//	this time...
				if (areaBoxes.Count > 1)
					break;

				//	Only one octant was intersected.  Adjust things to use the containing node and continue
				if (areaBoxes.Count == 1)
					indexedArea = containerBoxes[0];
			}

			List<BoundingBox> foundInOctant = new List<BoundingBox>();

			//	Divide and conquer until we have at most 14 octants to match.  This will allow us to generate a list
			//	of in (..) and like criteria.
			while (areaBoxes.Count < 16 - foundInOctant.Count && areaBoxes.Count > 0)
			{
				List<BoundingBox> subBoxes = new List<BoundingBox>();
				List<BoundingBox> outerBox = new List<BoundingBox>();
				int Box = 0;
				while (Box < areaBoxes.Count)
				{
					//	If this box intersects more then one subbox, it is broken into more boxes
					if (IntersectsSubBoxes(areaBoxes[Box], containerBoxes[Box], subBoxes, outerBox))
					{
						//	Remove the main record, and insert the sub boxes
						areaBoxes.RemoveAt(Box);
						containerBoxes.RemoveAt(Box);

						areaBoxes.InsertRange(Box, subBoxes);
						containerBoxes.InsertRange(Box, outerBox);

						// The index skips past the inserted sub-boxes, so they are not examined
						// again until the next pass.
						Box += subBoxes.Count;
					}
					//	If it does not intersect, add the index and remove the bounding box.
					else
					{
						// After RemoveAt, the next box moves to the same index, so Box is not
						// advanced here.
						foundInOctant.Add(areaBoxes[Box]);
						areaBoxes.RemoveAt(Box);
						containerBoxes.RemoveAt(Box);
					}
					subBoxes.Clear();
					outerBox.Clear();
				}
			}

			//	Combine the left over boxes with those found in an octant
			areaBoxes.AddRange(foundInOctant);

			//	Compute the like clause values
			for (int Index = 0; Index < areaBoxes.Count; Index++)
			{
				// Each remaining box becomes a LIKE prefix that matches its key and every key
				// below it. Parent prefixes are matched exactly with IN.
				string octval = areaBoxes[Index].ComputeIndex(maxDepth, xMin, yMin, zMin, xMax, yMax, zMax);
				likeIndexes.Add(octval);
				if (includeParents)
				{
					for (int ch = 1; ch < octval.Length; ch++)
						inIndexes.Add(octval.Substring(0, ch));
				}
			}

			//	Build the SQL query and return it
			string sql = "select distinct " + IndexColumnName() + " from " + QuoteName(table);
			if (inIndexes.Count > 0 || likeIndexes.Count > 0)
				sql += " where ";

			bool first = true;
			if (inIndexes.Count > 0)
			{
				sql += " " + IndexColumnName() + " in (";
				for (int item = 0; item < inIndexes.Count; item++)
				{
					if (item > 0)
						sql += ",";
					// The key values come from ComputeIndex and are inserted into the SQL text as
					// literals.
					sql += "'" + inIndexes[item] + "'";
				}
				sql += ")";
				first = false;
			}

			//	Build the like clause
			for (int Index = 0; Index < likeIndexes.Count; Index++)
			{
				if (!first)
					sql += " or ";
				sql += " " + IndexColumnName() + " like '" + likeIndexes[Index] + "%'";
				first = false;
			}
			return sql;
		}

		/// <summary>
		/// Returns a list of index values that are contained in a given area
		/// </summary>
		/// <param name="table">The table to lookup the index values for</param>
		/// <param name="bounds">The bounds which the index values must fit within</param>
		/// <returns>A list of index values</returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, FillRowMethodName = "GetIndexValues", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.Read, TableDefinition = "indexValue nvarchar(20)")]
		public static IEnumerable IndexValuesContainedIn(string table, BoundingBox bounds)
		{
			List<string> retVal = new List<string>();
			using (var connection = new SqlConnection("context connection=true"))
			{
				connection.Open();

				SqlGeometry.VerifyLicense(connection);
				SqlCommand cmd = new SqlCommand(InternalIndexValuesIn(connection, table, bounds, false), connection);
				SqlDataReader rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					retVal.Add(rdr.GetString(0));
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns a lis of index values that intersect a given area
		/// </summary>
		/// <param name="table">The table to check</param>
		/// <param name="bounds">The bounding box to check for</param>
		/// <returns>A list of index values that intersect the specified area</returns>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, FillRowMethodName = "GetIndexValues", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.Read, TableDefinition = "indexValue nvarchar(20)")]
		public static IEnumerable IndexValuesIntersecting(string table, BoundingBox bounds)
		{
			List<string> retVal = new List<string>();
			using (var connection = new SqlConnection("context connection=true"))
			{
				connection.Open();

				SqlGeometry.VerifyLicense(connection);
				SqlCommand cmd = new SqlCommand(InternalIndexValuesIn(connection, table, bounds, true), connection);
				SqlDataReader rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					retVal.Add(rdr.GetString(0));
				}
			}
			return retVal;
		}

		/// <summary>
		/// This is the fill-row method for both index-value functions. It turns each list item into
		/// the single output column.
		/// </summary>
		public static void GetIndexValues(object obj, out string ind)
		{
			ind = Convert.ToString(obj);
		}

		/// <summary>
		/// Returns a list of geometry tables in a database
		/// </summary>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, FillRowMethodName = "GetPairValues", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.Read, TableDefinition = "TableName nvarchar(256), ColumnName nvarchar(256)")]
		public static IEnumerable GeometryTables()
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				SqlGeometry.VerifyLicense(conn);
				return InternalGeometryTables(conn);
			}
		}

		private static IEnumerable InternalGeometryTables(SqlConnection conn)
		{
			List<Pair<string>> retVal = new List<Pair<string>>();
			// This lists every column of type GeometryPlus in the user tables of the current
			// database, one row per column.
			String findDowngradedTables = "select OBJECT_NAME(sys.columns.object_id) as TableName, sys.columns.name as colName from sys.columns inner join sys.objects on sys.columns.object_id = sys.objects.object_id and sys.objects.type = 'U' where  (select name from sys.types where sys.types.user_type_id =  sys.columns.user_type_id) = 'GeometryPlus'";

			using (var cmd = new SqlCommand(findDowngradedTables, conn))
			{
				using (var rdr = cmd.ExecuteReader())
				{
					while (rdr.Read())
					{
						retVal.Add(new Pair<string>(rdr.GetString(0), rdr.GetString(1)));
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns a set of tables that have not yet been converted to NET 4 geometry
		/// </summary>
		[Microsoft.SqlServer.Server.SqlFunction(DataAccess = DataAccessKind.Read, FillRowMethodName = "GetStringValues", IsDeterministic = true, SystemDataAccess = SystemDataAccessKind.Read, TableDefinition = "TableName nvarchar(256)")]
		public static IEnumerable DownGradedTables()
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				SqlGeometry.VerifyLicense(conn);
				return InternalDownGradedTables(conn);
			}
		}

		private static IEnumerable InternalDownGradedTables(SqlConnection conn)
		{
			List<string> retVal = new List<string>();
			// A column named __geoback__ marks a table left behind by
			// DownGradeGeometryTableConnection.
			using (SqlCommand cmd = new SqlCommand("select OBJECT_NAME(sys.columns.object_id), *  from sys.columns inner join sys.objects on sys.columns.object_id = sys.objects.object_id where sys.columns.name = '__geoback__' and sys.objects.type='U'", conn))
			{
				using (var dataReader = cmd.ExecuteReader())
				{
					while (dataReader.Read())
					{
						retVal.Add(dataReader.GetString(0));
					}
				}
			}
			return retVal;
		}

		public static void GetStringValues(object obj, out string table)
		{
			table = obj as string;
		}
		public static void GetPairValues(object obj, out string table, out string col)
		{
			Pair<string> retVal = obj as Pair<string>;
			table = retVal.Left;
			col = retVal.Right;
		}

		/// <summary>
		/// This copies one table property to another property name. A missing source property is
		/// copied as whatever GetTableProperty returns for it.
		/// </summary>
		private static void CopyComment(SqlConnection conn, string table, string toCol, string fromCol)
		{
			SpatialSqlHelper.SetTableProperty(conn, table, toCol, SpatialSqlHelper.GetTableProperty(conn, table, fromCol));
		}

		/// <summary>
		/// Downgrade a geometry table so it will be compatiable with V3 of SpatialBase
		/// </summary>
		/// <param name="table">The table to downgrade</param>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void DownGradeGeometryTable(string table)
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				SqlGeometry.VerifyLicense(conn);
				DownGradeGeometryTableConnection(table, conn);
			}
		}

		public static void DownGradeGeometryTableConnection(string table, SqlConnection connection)
		{
			//	find the geometry column:
			string geocol = GeometryColumnConnection(table, connection);
			if (geocol == null)
			{
				SqlContext.Pipe.Send("Table " + table + " does not have a geometry column\r\n");
				return;
			}

			// The index settings are saved under the SVUOld names before the drop, because
			// DropSpatialIndexConnection removes the SVU properties.
			if (HasSpatialIndexConnection(table, connection))
			{
				CopyComment(connection, table, "SVUOldIndexColumn", "SVUColumn");
				CopyComment(connection, table, "SVUOldDepth", "SVUDepth");
				CopyComment(connection, table, "SVUOldxMin", "SVUxMin");
				CopyComment(connection, table, "SVUOldxMax", "SVUxMax");
				CopyComment(connection, table, "SVUOldyMin", "SVUyMin");
				CopyComment(connection, table, "SVUOldyMax", "SVUyMax");
				CopyComment(connection, table, "SVUOldzMin", "SVUzMin");
				CopyComment(connection, table, "SVUOldzMax", "SVUzMax");
				DropSpatialIndexConnection(table, connection);
			}

			// The geometry is copied as binary with its SRID into __geoback__. The original column
			// is then dropped, and its name is kept in the SVUOldGeoColumn property.
			string addCommand = string.Format("\r\n\t                alter table {0} add __geoback__ varbinary(max);\t\r\n                ", QuoteName(table));

			string updateCommand = string.Format("\r\n\t                update {0} set __geoback__ = {1}.AsBinaryWithSRID();\r\n\t                alter table {0} drop column {1};\r\n                ", QuoteName(table), QuoteIdentifier(geocol));

			SqlContext.Pipe.Send("Downgrading " + table + "...");
			//	Execute the above two commands
			SqlCommand cmd = new SqlCommand(addCommand, connection);
			// The column must exist before the update that fills it, so the two batches must run
			// in this order.
			cmd.ExecuteNonQuery();
			cmd.CommandText = updateCommand;
			cmd.ExecuteNonQuery();

			//	Stow away the current geo column for when we upgrade
			SpatialSqlHelper.SetTableProperty(connection, table, "SVUOldGeoColumn", geocol);
			SqlContext.Pipe.Send("Done\r\n");
		}

		/// <summary>
		/// Upgrades a table such that it will work with NET 4.0 Spatial
		/// </summary>
		/// <param name="table">the table to upgrade</param>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void UpGradeGeometryTable(string table)
		{
			using (var conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				SqlGeometry.VerifyLicense(conn);
				UpGradeGeometryTable(table, conn);
			}
		}

		private static void UpGradeGeometryTable(string table, SqlConnection conn)
		{

			string geometryColumn = SpatialSqlHelper.GetTableProperty(conn, table, "SVUOldGeoColumn");
			// Without SVUOldGeoColumn the table was not downgraded and is left unchanged.
			if (geometryColumn == "")
			{
				SqlContext.Pipe.Send("Table " + table + " is not a downgraded table\r\n");
				return;
			}

			// The column is re-created under its saved name with the ST.GeometryPlus type, and it
			// is filled from __geoback__ before that column is dropped.
			string addCommand = string.Format("\r\n\t                alter table {0} add {1} ST.GeometryPlus;\r\n                ", QuoteName(table), QuoteIdentifier(geometryColumn));

			string updateCommand = string.Format("\r\n\t                update {0} set {1} = __geoback__;\r\n\t                alter table {0} drop column __geoback__;\r\n                ", QuoteName(table), QuoteIdentifier(geometryColumn));

			SqlContext.Pipe.Send("Upgrading " + table + "...");
			//	Execute the above two commands
			SqlCommand cmd = new SqlCommand(addCommand, conn);
			cmd.ExecuteNonQuery();
			cmd.CommandText = updateCommand;
			cmd.ExecuteNonQuery();

			//	Get rid of the temp comment
			SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldGeoColumn");

			//	Check for an existing spatial index:
			string columns = SpatialSqlHelper.GetTableProperty(conn, table, "SVUOldIndexColumn");
			// The index is rebuilt only if one existed before the downgrade, using the saved
			// columns, depth and bounds.
			if (columns != "")
			{
				// The depth is parsed with int.Parse, so it must be a whole number in the current
				// culture.
				string depth1 = SpatialSqlHelper.GetTableProperty(conn, table, "SVUOldDepth");
				if (depth1 == "")
					throw new SpatialVUException("Table " + table + " does not have a spatial index, or the spatial index is corrupt");

				int depth = int.Parse(depth1);
				double xMin = (double)SpatialSqlHelper.GetTablePropertyAsDouble(conn, table, "SVUOldxMin");
				double xMax = (double)SpatialSqlHelper.GetTablePropertyAsDouble(conn, table, "SVUOldxMax");
				double yMin = (double)SpatialSqlHelper.GetTablePropertyAsDouble(conn, table, "SVUOldyMin");
				double yMax = (double)SpatialSqlHelper.GetTablePropertyAsDouble(conn, table, "SVUOldyMax");
				double zMin = (double)SpatialSqlHelper.GetTablePropertyAsDouble(conn, table, "SVUOldzMin");
				double zMax = (double)SpatialSqlHelper.GetTablePropertyAsDouble(conn, table, "SVUOldzMax");

				//	Recreate the spatial index
				CreateSpatialIndexConnection(table, columns, depth, xMin, yMin, zMin, xMax, yMax, zMax, conn);

				//	Drop the temp comments
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldIndexColumn");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldDepth");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldxMin");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldxMax");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldyMin");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldyMax");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldzMin");
				SpatialSqlHelper.DropTableProperty(conn, table, "SVUOldzMax");
			}

			SqlContext.Pipe.Send("Done\r\n");
		}

		/// <summary>
		/// This downgrades every table listed by InternalGeometryTables. A table with two
		/// GeometryPlus columns appears twice.
		/// </summary>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void DownGradeAllGeometryTables()
		{
			using (SqlConnection conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				SqlGeometry.VerifyLicense(conn);

				List<string> done = new List<string>();
				foreach (object t in InternalGeometryTables(conn))
				{
					string name = ((Pair<string>)t).Left;
					if (done.Contains(name))
						continue;
					done.Add(name);
					DownGradeGeometryTableConnection(name, conn);
				}
			}
		}

		/// <summary>
		/// This upgrades every table that still has a __geoback__ column.
		/// </summary>
		[Microsoft.SqlServer.Server.SqlProcedure]
		public static void UpgradeAllGeometryTables()
		{
			using (SqlConnection connection = new SqlConnection("context connection=true"))
			{
				connection.Open();
				SqlGeometry.VerifyLicense(connection);

				foreach (object table in InternalDownGradedTables(connection))
				{
					UpGradeGeometryTable((string)table, connection);
				}
			}
		}
	}
}
