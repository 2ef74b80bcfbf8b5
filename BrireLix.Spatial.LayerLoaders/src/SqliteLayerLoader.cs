/*
 * Loads a layer's rows from SQLite into a DataTable and writes edits back. StartLoad runs
 * LoadAsync on a BackgroundWorker, while Load runs it on the caller's thread. Both record any
 * exception in loadError instead of throwing, and the Loaded event fires when the worker
 * completes. activeAdapter holds the adapter of the query in flight so Cancel can stop it from
 * another thread. Save picks one of two paths. SaveLayerDataTable pushes the table's pending
 * changes to the layer's own database through a command builder. SaveToConnection drops and
 * recreates a named table and inserts the chosen fields. Both store geometries as binary with
 * their SRID.
 */
namespace BrireLix.Spatial.LayerLoaders
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics;
	using System.Text;
	using System.Text.RegularExpressions;

	using Community.CsharpSqlite;
	using Community.CsharpSqlite.SQLiteClient;
	using System.ComponentModel;
	using System.IO;

	using BrireLix.Spatial;
	using BrireLix.Spatial.VU;
	using BrireLix.Spatial.VU.Saving;


	/// <summary>SQLite layer loader</summary>
	public class SqliteLayerLoader : ILayerLoader
	{
		#region Fields
		/// <summary>The background worker doing the work</summary>
		BackgroundWorker	worker;

		/// <summary>Associated Layer</summary>
		Layer				layer;

		/// <summary>Raised when a load has completed</summary>
		EventHandler		eventLoaded;

		/// <summary>error experienced during the load</summary>
		Exception			loadError;

		/// <summary>length of the load</summary>
		long				elapsedTimeMS;

		/// <summary>Adapter of the currently running query</summary>
		SqliteDataAdapter	activeAdapter;

		/// <summary>Connection string used for saving from the UI</summary>
		string				uiSaveConnectionString = string.Empty;

		/// <summary>Command text used for saving from the UI</summary>
		string				uiSaveCommandText = string.Empty;

		#endregion

		#region Constructors
		/// <summary>Creates a new loader</summary>
		public SqliteLayerLoader()
		{
		}

		#endregion

		#region Properties
		#region Public
		/// <summary>Name of the loader</summary>
		public string Name { get { return "Sqlite Layer Loader"; } }

		/// <summary>Sets the required layer</summary>
		public Layer Layer 
		{ 
			get { return layer; }
			// Every load, save and schema call reads this. If it is unset, Load and Save record a
			// NullReferenceException in Error, while LoadSchema throws it.
			set { layer = value; }
		}
		#endregion

		#endregion

		#region Methods
		#region Public
		/// <summary>Whether a projection can be loaded</summary>
		/// <returns>always false</returns>
		public bool HasLoadableProjection()
		{
			return false;
		}

		/// <summary>Whether the loader can save</summary>
		public bool CanSave { get { return true; } }

		/// <summary>Refreshes the source</summary>
		public void RefreshSource()
		{
			
		}

		/// <summary>Starts loading in the background</summary>
		public void StartLoad()
		{
			// Cancel runs first so a query from the worker being replaced is stopped. That
			// worker's completion is later ignored in worker_RunWorkerCompleted because the field
			// no longer points at it.
			Cancel();

			// reset the elapsed time
			elapsedTimeMS = 0;

			// cleanup existing load thread
			if (worker != null)
			{
				worker.Dispose();
			}

			// start a new load thread
			worker = new BackgroundWorker();
			worker.WorkerSupportsCancellation	= true;
			worker.DoWork						+= new DoWorkEventHandler(worker_DoWork);
			worker.ProgressChanged				+= new ProgressChangedEventHandler(worker_ProgressChanged);
			worker.RunWorkerCompleted			+= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			// The worker passes itself as the argument, but DoWork does not read it; it loads from
			// the layer field.
			worker.RunWorkerAsync(worker);
		}

		void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Completions from a worker that StartLoad has already replaced are dropped, so only
			// the latest load clears worker and raises Loaded.
			if (worker != sender) return;
			worker				= null;
			// Listeners get the RunWorkerCompletedEventArgs, but its Error is empty because DoWork
			// catches everything. A failed load is seen only through this loader's Error property.
			if (eventLoaded != null) eventLoaded(this, e);
		}

		void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Do nothing
		}

		/// <summary>
		/// Runs on a thread-pool thread, so LoadAsync replaces the layer's Data off the thread that
		/// called StartLoad.
		/// </summary>
		void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				LoadAsync(layer);
				loadError			= null; // clear the last error, no error has occured
			}
			catch (Exception ex)
			{
				// Failures are stored, not rethrown, so the worker always completes normally. A
				// worker replaced by StartLoad (its query cancelled) leaves Error to the current one.
				if (sender == worker) loadError = ex;
			}
		}

		/// <summary>Is this loader currently busy?</summary>
		public bool Busy
		{
			get 
			{
				// worker is set to null on completion, so a finished or never-started load reads
				// as not busy.
				if (worker == null) return false;
				return worker.IsBusy;
			}
		}

		/// <summary>Raised when a load has completed</summary>
		public event EventHandler Loaded
		{
			add
			{
				// Adds without a lock. It combines the handler with the snapshot c and publishes
				// only if eventLoaded still equals c. If another thread changed it in between,
				// CompareExchange returns the newer value and the loop retries with it.
				EventHandler v; 
				EventHandler c;
				v = eventLoaded;
				do
				{
					c = v;
					EventHandler n = (EventHandler)Delegate.Combine(c, value);
					v = System.Threading.Interlocked.CompareExchange(ref eventLoaded, n, c);
				} while (v != c);
			}
			remove
			{
				// Same retry loop as add, using Delegate.Remove. Removing a handler that is not in
				// the list leaves the list as it was.
				EventHandler v; 
				EventHandler c;
				v = eventLoaded;
				do
				{
					c = v;
					EventHandler n = (EventHandler)Delegate.Remove(c, value);
					v = System.Threading.Interlocked.CompareExchange(ref eventLoaded, n, c);
				} while (v != c);
			}
		}

		/// <summary>Cancels the current load</summary>
		public void Cancel()
		{
			// Only a background load can be cancelled. With no worker (before any StartLoad, after
			// completion, or during a synchronous Load) this does nothing.
			if (worker == null) return;

			// Cancel any current SQL load operations
			SqliteDataAdapter adapter	= activeAdapter;
			if (adapter != null)
			{
				if (adapter.SelectCommand != null)
				{
					adapter.SelectCommand.Cancel();
				}
			}

			// cancel the background task
			worker.CancelAsync();
		}
		
		/// <summary>Last error</summary>
		public Exception Error
		{
			get { return loadError; }
			set { loadError = value; }
		}

		/// <summary>Length of the last load</summary>
		public long ElapsedMilliseconds
		{
			get { return elapsedTimeMS; }
		}

		/// <summary>Creates a new empty table</summary>
		/// <returns>the table</returns>
		private DataTable CreateDataTable()
		{
			return new System.Data.DataTable();
		}	

		/// <summary>Replaces the local reference marker with the layer's directory</summary>
		/// <param name="connStr">the connection string</param>
		/// <returns>the resolved connection string</returns>
		public string ReplaceLocalref(string connStr)
		{
			// if we are dealing with a local database
			// then swap the "LOCALREF" string for the
			// absolute path of the layer's position
			int localRefIndex = connStr.IndexOf("LOCALREF");
			// Only the first occurrence of the marker is considered.
			if (localRefIndex >= 0)
			{
				// AssociatedPath is reduced to its directory so the marker resolves relative to
				// the folder holding the layer.
				string path		= layer.AssociatedPath();
				if (path != null && path != string.Empty)
				{
					path		= Path.GetDirectoryName(path);
				}
				// A trailing backslash is guaranteed so the text that follows joins as a path
				// segment.
				if (path != null && !path.EndsWith("\\"))
				{
					path += "\\";
				}

				// A backslash right after the marker position is consumed too, since the inserted
				// directory already ends with one.
				int skipChars	= "LOCALREF".Length;
				if ((localRefIndex+skipChars) < connStr.Length && connStr[localRefIndex+skipChars] == '\\')
				{
					skipChars++;
				}
				connStr			= connStr.Substring(0, localRefIndex) + path + connStr.Substring(localRefIndex+skipChars);
			}

			return connStr;
		}

		private void LoadAsync(Layer pLayer)
		{
			// start the stopwatch
			Stopwatch watch		= Stopwatch.StartNew();

			// A non-blank filter script aborts the load before any connection is opened; the
			// exception ends up in Error.
			if (!string.IsNullOrWhiteSpace(pLayer.LoadFilterScript))
			{
				// Security check...
				throw new SpatialVUException("Currently you cannot use a filter script with the: " + Name + " layer loader.");
			}

			string commandText = pLayer.SubstitutedCommandText();
			DataTable dt;
			// The adapter is stored in activeAdapter before Fill so Cancel on another thread can
			// reach its SelectCommand during the query. LOCALREF in the connection string is
			// resolved first.
			SqliteDataAdapter adapter = activeAdapter = new SqliteDataAdapter(commandText, ReplaceLocalref(pLayer.MappedConnectionString));
			try
			{
				// 600 is in seconds, following the ADO.NET CommandTimeout convention.
				adapter.SelectCommand.CommandTimeout = 600;
				dt				= CreateDataTable();
				// Blocks until all rows are read or the command is cancelled or times out.
				adapter.Fill(dt);

				// Set name of table
				dt.TableName	= DetermineTableName(commandText);

				// Assign layer return value
				pLayer.Data			= dt;
			}
			finally
			{
				if (adapter != null)
				{
					adapter.Dispose();
				}
			}
			// Reached only when Fill succeeds. On an exception, elapsedTimeMS keeps its earlier
			// value.
			activeAdapter = null;

			elapsedTimeMS = watch.ElapsedMilliseconds;
		}

		/// <summary>Loads the layer synchronously</summary>
		public void Load()
		{
			try
			{
				// Same as worker_DoWork, but on the calling thread, which blocks until the query
				// ends.
				LoadAsync(layer);
				loadError			= null; // clear the last error, no error has occured
			}
			catch (Exception ex)
			{
				loadError			= ex;
			}
		}

		private string DetermineTableName(string commandText)
		{
			// Takes the first FROM followed by whitespace and a run of letters, digits,
			// underscore, hyphen, slashes or dots. Example: "SELECT * FROM roads WHERE id=1" gives
			// roads.
			Regex fromPattern	= new Regex(@"FROM\s+([A-Za-z_\-0-9\\/.]+)", RegexOptions.IgnoreCase);
			Match fromMatch		= fromPattern.Match(commandText);
			if (fromMatch != null)
			{
				if (fromMatch.Groups.Count > 1)
				{
					return fromMatch.Groups[1].Value;
				}
			}

			// Return null and We will require that they enter a table name in the layer property manually
			return null;
		}

		/// <summary>Saves the layer data</summary>
		public void Save(string connectionString, FieldList fields, string saveCmdText)
		{
			// Set the last error to null
			loadError		= null;

			try
			{
				// ensure the layer has data to work off
				if (this.Layer.Data is DataTable == false)
				{
					// Thrown inside the try so it lands in Error like every other save failure.
					throw new SpatialVUException("Unable to save layer, The Layer does not have valid data to save back.");
				}

				// Determine connection string
				if (string.IsNullOrWhiteSpace(connectionString))
				{
					// With no connection string, pending changes go back to the layer's own
					// database and table.
					SaveLayerDataTable();
				}
				else 
				{
					// Otherwise the selected fields are copied into saveCmdText as a freshly
					// created table on that connection.
					SaveToConnection(connectionString, fields, saveCmdText);
				}
			}
			catch (Exception ex)
			{
				loadError	= ex;
			}
		}

		/// <summary>Returns the fields of the UI save table</summary>
		public FieldList GetFieldList()
		{
			FieldList list;
			try
			{
				using (SqliteConnection conn	= new SqliteConnection(this.UISaveConnectionString))
				{
					list					= new FieldList();
					list.AllowEdit			= true;
					list.AllowRemove		= true;

					// Blank command text gives null rather than an empty list. A null command text
					// throws here and also ends as null through the catch.
					if (this.UISaveCommandText.Trim() == string.Empty)
					{
						return null;
					}

					// The command text is a bare table name here; for example, roads becomes
					// SELECT * FROM roads.
					string schemaQuery		= "SELECT * FROM " + this.UISaveCommandText;

					DataTable schemaTable	= new DataTable();
					SqliteDataAdapter adapt	= activeAdapter = new SqliteDataAdapter(schemaQuery, conn);
					try
					{
						// Reads at most one row, since only the column names and types are wanted.
						adapt.Fill(0, 1, schemaTable);
					}
					finally
					{
						if (adapt != null)
						{
							adapt.Dispose();
						}
					}
					activeAdapter			= null;

					foreach (DataColumn col in schemaTable.Columns)
					{
						// Each column becomes a field whose target name is fixed and whose source
						// defaults to the same column name.
						list.Add(new Field(){
							TargetField		= col.ColumnName,
							Type			= col.DataType,
							SourceDefault	= col.ColumnName,
							TargetEditable	= false,
							SourceEditable	= true
						});
					}
					conn.Close();
				}
			}
			catch (Exception)
			{
				// Any failure, such as a missing table or a bad connection string, yields null.
				return null;
			}
			return list;
		}

		/// <summary>Creates a new table in the specified SqliteConnection with the supplied name</summary>
		/// <param name="conn">An open SqliteConnection to create the new table in</param>
		/// <param name="dt">the DataTable Specifiying the structure of the new table</param>
		/// <param name="uniqueColumns">An extra list of columns that should be made unique</param>
		private void CreateSqliteTable(SqliteConnection conn, DataTable dt, IList<string> uniqueColumns)
		{
			// Builds a single statement, "create table <name>(...)". It holds
			// the column definitions, an optional key clause and the closing parenthesis, and runs
			// on the caller's already open connection.
			StringBuilder sb = new StringBuilder("create table ");
			sb.Append(dt.TableName);
			sb.Append("(");

			#region Add each column to create statement
			for (int i = 0 ; i < dt.Columns.Count ; i++)
			{
				DataColumn col = dt.Columns[i];
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append('[');
				sb.Append(col.ColumnName);
				sb.Append("] ");

				// Maps each CLR column type to a declared type name. A type not in this chain
				// throws before anything is executed.
				if (col.DataType == typeof(Int32))
				{
					sb.Append("integer");
				}
				else if (col.DataType == typeof(Int64))
				{
					sb.Append("long");
				}
				else if (col.DataType == typeof(Double))
				{
					sb.Append("double");
				}
				else if (col.DataType == typeof(Decimal))
				{
					sb.Append("decimal");
				}
				else if (col.DataType == typeof(Single))
				{
					sb.Append("float");
				}
				else if (typeof(Geometry).IsAssignableFrom(col.DataType))
				{
					// set up to save back a WKB
					sb.Append("blob");
				}
				else if (col.DataType == typeof(System.String))
				{
					sb.Append("varchar(");
					// MaxLength is -1 when unset, which gives the largest length (SQLite knows no
					// MAX); a MaxLength of 50 gives varchar(50).
					if (col.MaxLength >= 0)
					{
						sb.Append(col.MaxLength);
					}
					else
					{
						sb.Append(int.MaxValue);
					}
					sb.Append(')');
				}
				// Special cases for byte array
				else if (col.DataType == typeof(System.Byte[]))
				{
					// set up to save back a WKB
					sb.Append("blob");
					if (col.MaxLength >= 0)
					{
						sb.Append('(');
						sb.Append(col.MaxLength);
						sb.Append(')');
					}
				}
				else if (col.DataType == typeof(System.DateTime))
				{
					sb.Append("datetime");
				}
				else if (col.DataType == typeof(System.Boolean))
				{
					sb.Append("bit");
				}
				else if (col.DataType == typeof(System.Int16))
				{
					sb.Append("smallint");
				}
				else if (col.DataType == typeof(System.Byte))
				{
					sb.Append("tinyint");
				}
				else
				{
					throw new SpatialVUException("Unrecognised column type for a rtree column, Column type is: " + col.DataType.ToString());
				}

				// if in unique list, set it up
				if (uniqueColumns.Contains(col.ColumnName))
				{
					// Columns in uniqueColumns get NOT NULL instead of NULL because they form the
					// composite key.
					sb.Append(" NOT NULL");
				}
				else if (col.AllowDBNull)
				{
					// check for allow db null
					sb.Append(" NULL");
				}

				// Check for auto increment columns 
				if (col.AutoIncrement)
				{
					sb.Append(" IDENTITY");
				}

				// Check for column uniqueness
				if (col.Unique && uniqueColumns.Count == 0)
				{
					// A column-level PRIMARY KEY is written only when no key list is given.
					// SaveLayerDataTable passes an empty list, so there DataColumn.Unique decides.
					sb.Append(" PRIMARY KEY");
				}
			}
			#endregion

			// if the unique column list has atleast one item in it, create a unique index for it
			if (uniqueColumns.Count > 0)
			{
				// Example: uniqueColumns of id and part appends " PRIMARY KEY(id,part)" right
				// after the last column definition.
				sb.Append(" PRIMARY KEY(");
				for (int i = 0 ; i < uniqueColumns.Count ; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					sb.Append(uniqueColumns[i]);
				}
				sb.Append(')');
			}

			sb.Append(')');

			SqliteCommand cmd = new SqliteCommand(sb.ToString(), conn);
			cmd.ExecuteNonQuery();
		}

		private object GetBinaryValueFromGeometry(Geometry geom)
		{
			// Returns the raw buffer of the geometry's binary form with its SRID. A null geometry
			// is stored as NULL.
			if (geom == null) return DBNull.Value;
			return geom.AsBinaryWithSRID().Buffer;
		}

		/// <summary>Saves the specified fields inside a DataTable to a table within the specified connection</summary>
		/// <param name="connStr">the connection string to use to connect to the database</param>
		/// <param name="fields">the fields to extract from the DataTable</param>
		/// <param name="saveCommandText">the name of the table to write to</param>
		private void SaveToConnection(string connStr, FieldList fields, string saveCommandText)
		{
			if (this.layer != null)
			{
				DataTable source = this.layer.Data as DataTable;
				if (source != null)
				{
					using (SqliteConnection conn = new SqliteConnection(connStr))
					{
						conn.Open();

						// drop the existing table
						TableExists(saveCommandText, conn);
						// Positions in fields of the geometry fields, so the row loop below
						// converts just those to binary.
						List<int> geomFieldIndexList = new List<int>();
						
						// The target table is dropped unconditionally, so its previous rows are
						// lost and the new schema comes only from fields.
						SqliteCommand cmd = new SqliteCommand
						{
							Connection = conn,
							CommandText = "DROP TABLE IF EXISTS " + saveCommandText
						};
						cmd.ExecuteNonQuery();

						// now create a new table
						StringBuilder sb = new StringBuilder();
						List<string> primaryKeyColumns = new List<string>();
						sb.Append("CREATE TABLE " + saveCommandText + "(");
						DataTable newTable = new DataTable();

						bool firstColumn = true;
						for (int colIndex = 0 ; colIndex < fields.Count ; colIndex++)
						{
							if (!firstColumn)
							{
								sb.Append(',');
							}

							Field field = fields[colIndex] as Field;
							if (typeof(Geometry).IsAssignableFrom(field.Type))
							{
								// feature fields saved down as binary
								geomFieldIndexList.Add(colIndex);

								if (firstColumn) firstColumn = false;
								sb.Append(field.TargetField);

								// when saving down a geomtry pretend the defined type is a byte array
								field.Type = typeof(byte[]);
								// field.Type is overwritten on the caller's FieldList so newTable
								// gets a byte[] column matching the binary values. Any later use
								// of the same list sees byte[].
								sb.Append(" varbinary");
							}
							else
							{
								if (firstColumn) firstColumn = false;
								sb.Append(field.TargetField);
								// Types outside this chain, such as long or bool, get no declared
								// type, which SQLite accepts.
								if (field.Type == typeof(int))
								{
									sb.Append(" integer");
								}
								else if (field.Type == typeof(string))
								{
									sb.Append(" nvarchar");
								}
								else if (field.Type == typeof(double) || 
									field.Type == typeof(float) ||
									field.Type == typeof(decimal))
								{
									sb.Append(" double");
								}
								else if (field.Type == typeof(DateTime))
								{
									sb.Append(" datetime");
								}
								else if (field.Type == typeof(byte[]))
								{
									sb.Append(" varbinary");
								}
							}

							// it's a primary key - so write back this info
							if (field.PrimaryKey)
							{
								primaryKeyColumns.Add(field.TargetField);
								// Key fields are declared together in one table-level PRIMARY KEY below.
							}

							// add it to the table
							newTable.Columns.Add(field.TargetField, field.Type);
						}
						if (primaryKeyColumns.Count > 0)
						{
							sb.Append(",PRIMARY KEY(" + string.Join(",", primaryKeyColumns) + ")");
						}
						sb.Append(')');

						cmd = new SqliteCommand
						{
							Connection = conn,
							CommandText = sb.ToString()
						};
						cmd.ExecuteNonQuery();

						// Rows are walked by index in the fields' data source. ShouldSave filters
						// which rows are written, and GetValue reads each field for that row.
						for (int rowIndex = 0 ; rowIndex < fields.DataSource.RecordCount() ; rowIndex++)
						{
							if (fields.ShouldSave(rowIndex))
							{
								DataRow drow = newTable.NewRow();
								for (int i = 0 ; i < fields.Count ; i++)
								{
									if (geomFieldIndexList.Contains(i))
									{
										Geometry geom = (fields[i] as Field).GetValue(rowIndex) as Geometry;
										drow[(fields[i] as Field).TargetField] = GetBinaryValueFromGeometry(geom);
									}
									else
									{
										drow[(fields[i] as Field).TargetField] = (fields[i] as Field).GetValue(rowIndex);
									}
								}
								// Rows.Add marks each row Added, which is the state SaveUsingCmd
								// selects for inserting.
								newTable.Rows.Add(drow);
							}
						}

						cmd	= new SqliteCommand();
						cmd.Connection	= conn;
						// Inserts every staged row through one reused parameterised command.
						SaveUsingCmd(cmd, saveCommandText, newTable);
					}
					// Runs after the connection is disposed. It clears pending change states on
					// the layer's own table, not on newTable.
					source.AcceptChanges();
				}
			}
		}

		/// <summary>Saves all new Datarows in the specified datatable to a database table</summary>
		/// <param name="adapter">A command on the connection of the table you wish to write to</param>
		/// <param name="insertString">The name of the table to insert into</param>
		/// <param name="dt">A DataTable with new rows (identified with a row state of 'Added')</param>
		private void SaveUsingCmd(SqliteCommand adapter, string insertString, DataTable dt)
		{
			// get all new rows from the original Data Table
			DataRow[] newRows	= dt.Select(null, null, DataViewRowState.Added);
			// Only Added rows are counted; rows in other states are left to SaveUsingUpdate and
			// SaveUsingDelete.
			int numNewRows		= newRows.GetLength(0);

			if (numNewRows == 0) return;	// no work to do?

			// ok, we need to create a sql insert string based on all unhidden columns
			List<string> insertableColumns	= new List<string>();
			for (int i = 0 ; i < dt.Columns.Count ; i++)
			{
				// Computed columns (non-empty Expression) are excluded because their values derive
				// from other columns.
				if (string.IsNullOrEmpty(dt.Columns[i].Expression))
				{
					insertableColumns.Add(dt.Columns[i].ColumnName);
				}
			}

			// ok, first we insert all the new rows..
			StringBuilder sb	= new StringBuilder();
			adapter.Parameters.Clear();
			// Example: columns id (int) and name (string) give "insert into roads(id,name)
			// values(@id,@name)".
			sb.Append("insert into " + insertString + "(" );
			
			// add the columns to the insert operation
			for (int i = 0 ; i < insertableColumns.Count ; i++)
			{
				if (i != 0)
				{
					sb.Append(',');	// seperate columns by a comma
				}
				sb.Append(insertableColumns[i]);
			}

			// done with column, move onto values
			sb.Append(") values(");

			for (int i = 0 ; i < insertableColumns.Count ; i++)
			{
				// Parameter names are @ plus the column name, so they match the placeholders
				// appended to the text below.
				string colName		= "@" + insertableColumns[i];

				// set the column data type for the parameter list
				if (dt.Columns[i].DataType == typeof(Int32))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.Int32));
				}
				else if (dt.Columns[i].DataType == typeof(Int64))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.Int64));
				}
				else if (dt.Columns[i].DataType == typeof(System.String))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.String));
				}
				else if (dt.Columns[i].DataType == typeof(System.Double))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.Double));
				}
				else if (dt.Columns[i].DataType == typeof(System.Single))
				{
					// Single columns are bound as Double.
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.Double));
				}
				else if (dt.Columns[i].DataType == typeof(System.Decimal))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.Decimal));
				}
				else if (dt.Columns[i].DataType == typeof(System.DateTime))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.DateTime));
				}
				else if (dt.Columns[i].DataType == typeof(byte[]))
				{
					adapter.Parameters.Add(new SqliteParameter(colName, DbType.Binary));
				}

				if (i != 0)
				{
					sb.Append(',');	// seperate columns by a comma
				}
				sb.Append(colName);		// append column insert string to insert...
			}
			sb.Append(')');
			// The text is set once; for each row below, only the parameter values change before
			// executing.
			adapter.CommandText = sb.ToString();

			// insert each new row
			Exception firstInsertError = null;
			for (int r = 0 ; r < numNewRows ; r++)
			{
				// populate parameters
				for (int i = 0 ; i < insertableColumns.Count ; i++)
				{
					string colName	= "@" + insertableColumns[i];
					object val		= newRows[r][insertableColumns[i]];
					
					// set the column data type for the parameter list
					if (val == DBNull.Value)
					{
						adapter.Parameters[colName].Value	= DBNull.Value;
					}
					else if (dt.Columns[i].DataType == typeof(Int32))
					{
						adapter.Parameters[colName].Value	= (int)val;
					}
					else if (dt.Columns[i].DataType == typeof(Int64))
					{
						adapter.Parameters[colName].Value	= (long)val;
					}
					else if (dt.Columns[i].DataType == typeof(System.String))
					{
						adapter.Parameters[colName].Value	= (string)newRows[r][insertableColumns[i]];
					}
					else if (dt.Columns[i].DataType == typeof(System.Double) || dt.Columns[i].DataType == typeof(System.Single))
					{
						adapter.Parameters[colName].Value	= Convert.ToDouble(val);
					}
					else if (dt.Columns[i].DataType == typeof(System.Decimal))
					{
						adapter.Parameters[colName].Value	= (decimal)val;
					}
					else if (dt.Columns[i].DataType == typeof(System.DateTime))
					{
						adapter.Parameters[colName].Value	= (DateTime)newRows[r][insertableColumns[i]];
					}
					else if (dt.Columns[i].DataType == typeof(byte[]))
					{
						adapter.Parameters[colName].Value	= (byte[])val;
					}
				}

				// A failing insert is caught per row, so the remaining rows are still attempted; the
				// first failure is thrown once all are tried.
				try
				{
					adapter.ExecuteNonQuery();
				}
				catch (Exception exc)
				{
					string foo = exc.Message;
					if (firstInsertError == null) firstInsertError = exc;
				}
			}
			if (firstInsertError != null) throw firstInsertError;
		}

		/// <summary>Saves all modified datarows of the specified DataTable</summary>
		/// <param name="adapter">command on the target connection</param>
		/// <param name="dt">the table holding the modified rows</param>
		/// <param name="updateString">the name of the table to update</param>
		private void SaveUsingUpdate(SqliteCommand adapter, DataTable dt, string updateString)
		{
			// now look for updated rows
			DataTable tblUpdates	= new DataView(dt, null, null, DataViewRowState.ModifiedCurrent).ToTable();
			// The ModifiedCurrent and ModifiedOriginal views list the same modified rows in the
			// same order. Row r of tblOriginal therefore holds the pre-edit values of row r in
			// tblUpdates.
			DataTable tblOriginal	= new DataView(dt, null, null, DataViewRowState.ModifiedOriginal).ToTable();

			// ok, we need to create a sql updatestring based on all unhidden columns
			List<string> updateColumns	= new List<string>();
			for (int i = 0 ; i < dt.Columns.Count ; i++)
			{
				if (string.IsNullOrEmpty(dt.Columns[i].Expression))
				{
					updateColumns.Add(dt.Columns[i].ColumnName);
				}
			}

			// and update
			int numUpdates		= tblUpdates.Rows.Count;
			for (int r = 0 ; r < numUpdates ; r++)
			{
				// Parameters and text are rebuilt for every row because which columns get a NULL
				// literal varies per row.
				adapter.Parameters.Clear();
				string s = "update " + updateString + " set ";
				for (int i = 0 ; i < updateColumns.Count ; i++)
				{
					// Every value is sent in its string form, so 3.5 becomes "3.5" and a DBNull
					// becomes an empty string.
					string val		= tblUpdates.Rows[r][updateColumns[i]].ToString();
					
					if (i != 0) 
						s += ",";

					s += updateColumns[i] + "=";

					// Empty values in numeric columns become the NULL literal instead of a
					// parameter; in other columns they stay empty strings.
					if (IsNumericType(dt.Columns[i]) && string.IsNullOrEmpty(val))
					{
						s	+= "NULL";
					}
					else
					{
						string paramName		= "@p" + i;
						s	+= paramName;
						SqliteParameter param	= new SqliteParameter(paramName, DbType.String);
						param.Value				= val;
						adapter.Parameters.Add(param);
					}
				}
				// The first non-computed column acts as the key and is matched on its original
				// value, so a row whose key was edited is still found. Example: id 5 edited to 6
				// gives "update roads set id=@p0,... where id=@key" with @p0 "6" and @key "5".
				s += " where " + updateColumns[0] + "=@key";
				SqliteParameter keyParam	= new SqliteParameter("@key", DbType.String);
				keyParam.Value				= tblOriginal.Rows[r][updateColumns[0]].ToString();
				adapter.Parameters.Add(keyParam);
				adapter.CommandText = s;
				adapter.ExecuteNonQuery();
			}
		}

		/// <summary>Deletes all deleted datarows of the specified DataTable</summary>
		/// <param name="adapter">command on the target connection</param>
		/// <param name="dt">the table holding the deleted rows</param>
		/// <param name="deleteString">the name of the table to delete from</param>
		private void SaveUsingDelete(SqliteCommand adapter, DataTable dt, string deleteString)
		{
			// now look for deleted rows
			DataTable tblDeletions = new DataView(dt, null, null, DataViewRowState.Deleted).ToTable();

			// assume first column is where column
			string lookupCol		= dt.Columns[0].ColumnName;

			// and delete
			int numDeletions		= tblDeletions.Rows.Count;
			// ToTable on the Deleted view copies the rows' original values, which keeps the key
			// readable even though the source rows are deleted.
			for (int r = 0 ; r < numDeletions ; r++)
			{
				adapter.Parameters.Clear();
				string s = "delete from " + deleteString + " ";
				s += "where " + lookupCol + "=@key";
				SqliteParameter keyParam	= new SqliteParameter("@key", DbType.String);
				// The key is compared as a string; for example, id 5 is sent as "5".
				keyParam.Value				= tblDeletions.Rows[r][lookupCol].ToString();
				adapter.Parameters.Add(keyParam);
				adapter.CommandText = s;
				adapter.ExecuteNonQuery();
			}
		}

		/// <summary>Saves all modified datarows present in the datatable back to the database</summary>
		/// <param name="adapter">command on the target connection</param>
		/// <param name="dt">the datatable to save</param>
		/// <param name="updateItem">the name of the target table</param>
		private void SaveDataTable(SqliteCommand adapter, DataTable dt, string updateItem)
		{
			// save any new rows
			SaveUsingCmd (adapter, updateItem, dt);

			// save any updates
			SaveUsingUpdate (adapter, dt, updateItem);

			// save any deletes
			SaveUsingDelete(adapter, dt, updateItem);

			// accept the changes
			dt.AcceptChanges ();
		}

		/// <summary>Determines if the specified column is numerical</summary>
		/// <param name="c">the column to query</param>
		/// <returns>true if the column is numerical, false otherwise</returns>
		private static bool IsNumericType(DataColumn c)
		{
			// A null column counts as non-numeric.
			if (c == null) return false;

			// Covers the integral and floating types, signed and unsigned. bool, DateTime and
			// string are not included.
			List<System.Type> list = new List<System.Type> { typeof(byte), typeof(decimal), typeof(double), typeof(System.Int16), typeof(System.Int32),
			typeof(System.Int64), typeof(System.SByte), typeof(System.Single), typeof(System.UInt16), typeof(System.UInt32), typeof(System.UInt64) };
			return list.Contains(c.DataType);
		}

		/// <summary>Saves the contents of the existing datatable back to the associated connection database</summary>
		private void SaveLayerDataTable()
		{
			if (this.layer != null)
			{
				DataTable source = this.layer.Data as DataTable;
				if (source != null)
				{
					using (SqliteConnection conn = new SqliteConnection(ReplaceLocalref(layer.MappedConnectionString)))
					{
						conn.Open();

						// ensure this datatable has a table name...
						if (source.TableName == string.Empty || source.TableName == null)
						{
							// try tog et tablename from layer
							source.TableName = DetermineTableName(layer.CommandText);
							// A missing name is derived from the layer's command text. If that
							// gives null, the save is aborted.
							if (source.TableName == null)
							{
								throw new SpatialVUException("This DataTable does not have a valid TableName assigned to it, operation cannot complete");
							}

							// remove any [] things if there is any...
							if (source.TableName.StartsWith("[") && source.TableName.EndsWith("]"))
							{
								// Example: [roads] becomes roads.
								source.TableName	= source.TableName.Substring(1, source.TableName.Length-2);
							}
						}

						// check if the table exists or not
						bool exists		= TableExists(source.TableName, conn);

						// determine if any changes need to be saved
						DataTable dt;
						// For a new table, Clone copies the schema and Merge copies every row of
						// source, each marked Added so that all are inserted. For an existing table,
						// GetChanges keeps only added, modified and deleted rows, and returns null
						// when nothing changed.
						if (!exists)
						{
							dt = source.Clone();
							dt.Merge(source);
							dt.AcceptChanges();
							foreach (DataRow r in dt.Rows)
								r.SetAdded();
						}
						else
						{
							dt	= source.GetChanges();
						}

						// When dt is null no statements run, but source still accepts its changes
						// below.
						if (dt != null)
						{
							List<DataColumn> toConvert		= new List<DataColumn>();
							List<DataColumn> newCols		= new List<DataColumn>();

							// Add byte typed columns and save them..
							foreach (DataColumn col in dt.Columns)
							{
								if (typeof(Geometry).IsAssignableFrom(col.DataType))
								{
									toConvert.Add(col);
								}
							}
							foreach (DataColumn col in toConvert)
							{
								// One byte[] column is added per geometry column, named from its
								// ordinal; a geometry column at ordinal 3 gets __byte_3 until it
								// is renamed below.
								DataColumn dc	= dt.Columns.Add("__byte_" + col.Ordinal.ToString(), typeof(byte[]));
								newCols.Add(dc);
							}

							// Transform point
							layer.InputTransform.Result.Inverse();

							// convert geom columns to byte arrays
							foreach (DataRow row in dt.Rows)
							{
								// Deleted rows are skipped because their current values cannot be
								// read.
								if (row.RowState != DataRowState.Deleted)
								{
									for (int i = 0 ; i < toConvert.Count ; i++)
									{
										Geometry geom	= row[toConvert[i]] as Geometry;
										// Apply inverse transform
										geom			= layer.FromSceneToLayerSource(geom);

										// Each geometry is mapped from scene coordinates back to
										// the layer's source before it is stored as binary.
										row[newCols[i]] = GetBinaryValueFromGeometry(geom);
									}
								}
							}

							// remove geom columns and rename generated byte columns 
							for (int i = 0 ; i < toConvert.Count ; i++)
							{
								// Remove must come before the rename, or two columns would share
								// one name. The binary column keeps its place at the end of the
								// column order.
								dt.Columns.Remove(toConvert[i]);
								newCols[i].ColumnName		= toConvert[i].ColumnName;
							}

							if (exists)
							{
								// ok, get the information about the changed data..
								using (SqliteDataAdapter adapter = new SqliteDataAdapter(layer.SubstitutedCommandText(), conn))
								{
									// SqliteCommandBuilder derives insert, update and delete
									// commands from the layer's select, and Update applies each
									// row according to its RowState, finding it by its key alone: a converted
									// geometry column holds no original bytes to compare.
									SqliteCommandBuilder builder	= new SqliteCommandBuilder();
									builder.ConflictOption			= ConflictOption.OverwriteChanges;
									builder.DataAdapter				= adapter;
									adapter.Update(dt);
								}
							}
							else
							{
								// ok, we cant use the builder, we need to have dynamicly generated the table
								// create an empty place holder for an unique columns
								CreateSqliteTable(conn, dt, new string[0]);
								// The table is created from dt's columns first so the builder's
								// select has a table to describe.
								using (SqliteDataAdapter adapter = new SqliteDataAdapter(layer.SubstitutedCommandText(), conn))
								{
									SqliteCommandBuilder builder	= new SqliteCommandBuilder();
									builder.DataAdapter				= adapter;
									adapter.Update(dt);
								}
							}
						}

						// accept the saved changes
						source.AcceptChanges();
					}
				}
			}
		}

		/// <summary>
		/// Checks if a table with the current name exists
		/// </summary>
		/// <param name="name">name of the table to check for existance</param>
		/// <param name="conn">the connection in which to search for the table</param>
		/// <returns>true iff the table exists in the connection database</returns>
		public static bool TableExists(string name, SqliteConnection conn)
		{
			// sqlite_master lists tables, indexes, views and triggers, so a match on any of them
			// counts.
			using (SqliteCommand cmd = new SqliteCommand("select * from sqlite_master where name = @name", conn))
			{
				SqliteParameter nameParam	= new SqliteParameter("@name", DbType.String);
				nameParam.Value				= name;
				cmd.Parameters.Add(nameParam);
				DbDataReader rdr = cmd.ExecuteReader();
				// True when at least one row matched.
				bool ret = rdr.HasRows;
				rdr.Close();
				return ret;
			}
		}

		/// <summary>Clear error condition.</summary>
		/// <remarks>
		/// Has no effect when there is no error to clear.
		/// </remarks>
		public void ClearErrors()
		{
			loadError				= null;
		}

		/// <summary>Force the underlying layer to load and return its associated schema</summary>
		public object LoadSchema()
		{
			layer.SetBaseParameters();
			layer.SetDefaultParameters();

			string commandText = layer.SubstitutedCommandText();
			DataTable dt	= new System.Data.DataTable();
			// Blank command text returns an empty table without touching the database.
			if (commandText.Trim() != string.Empty)
			{
				SqliteDataAdapter adapter = activeAdapter = new SqliteDataAdapter(commandText, layer.MappedConnectionString);
				try
				{
					adapter.SelectCommand.CommandTimeout = 600;
					adapter.Fill(0, 0, dt);
					adapter.SelectCommand = null;
				}
				finally
				{
					if (adapter != null)
					{
						adapter.Dispose();
					}
				}
				activeAdapter = null;
			}
			return dt;
		}	

		/// <summary>Whether cancellation of the current load is pending</summary>
		public bool IsCancellationPending
		{
			get
			{
				if (worker == null) return false;
				return worker.CancellationPending;
			}
		}

		/// <summary>Clear cache - required for storage load.</summary>
		public void ClearCacheing()
		{
			// Do nothing
		}

		/// <summary>Returns connectionstring for ui save</summary>
		public string UISaveConnectionString
		{
			// Read by GetFieldList as the connection for the table whose columns it lists.
			get { return uiSaveConnectionString; }
			set { uiSaveConnectionString = value; }
		}

		/// <summary>Returns command text for ui save</summary>
		public string UISaveCommandText
		{
			// Holds a table name, not a full statement; GetFieldList puts SELECT * FROM in front
			// of it.
			get { return uiSaveCommandText; }
			set { uiSaveCommandText = value; }
		}

		/// <summary>Whether the data can be browsed</summary>
		public bool CanBrowseData
		{
			get { return true; }
		}
		#endregion
		#endregion
	}
}
