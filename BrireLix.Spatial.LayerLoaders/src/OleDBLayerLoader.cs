/*
 * Loads a layer's query results into a DataTable through an OleDbDataAdapter, either directly
 * through Load or on a BackgroundWorker started by StartLoad, and raises Loaded when the current
 * worker finishes. Load, Save and the worker do not throw: they catch failures into the shared
 * error field that Error exposes. Cancel reaches a running query through the adapter field that
 * Load and LoadSchema hold while filling. Save writes the layer's DataTable back over the layer's
 * own connection. Geometry columns become byte-array columns, an existing table gets the changed
 * rows through a command builder, and a missing table is created from the column types.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	public class OleDBLayerLoader : ILayerLoader
	{
		#region constructor

		public OleDBLayerLoader()
		{
		}

		#endregion

		#region ILayerLoader member

		public string Name
		{
			get
			{
				return "Local Database (OleDB)";
			}
		}

		public Layer Layer
		{
			get
			{
				return _layer;
			}
			set
			{
				_layer = value;
			}
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		public bool CanSave
		{
			get
			{
				return true;
			}
		}

		public void RefreshSource()
		{
			// NOTE: Does nothing, this is invalid for this layer, there is no concept of partially refreshing a query
		}

		public void StartLoad()
		{
			// Stops any running query and flags the old worker before it is replaced; that
			// worker's late completion is then dropped in w_RunWorkerCompleted.
			Cancel();
			_elapsedMilliseconds = 0;

			if (m_worker != null)
			{
				m_worker.Dispose();
			}

			m_worker = new BackgroundWorker();
			m_worker.WorkerSupportsCancellation = true;
			m_worker.DoWork += new DoWorkEventHandler(w_DoWork);
			m_worker.ProgressChanged += new ProgressChangedEventHandler(w_ProgressChanged);
			m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(w_RunWorkerCompleted);
			m_worker.RunWorkerAsync(m_worker);
		}

		/// <summary>
		/// Clearing m_worker here makes Busy and IsCancellationPending return false before Loaded
		/// handlers run.
		/// </summary>
		void w_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// NOTE: Ignore events from old workers
			if (m_worker != sender)
			{
				return;
			}

			m_worker = null;

			if (m_loaded != null)
			{
				m_loaded(this, e);
			}
		}

		void w_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		/// <summary>
		/// Load's exceptions are caught here, so the completion args carry no error and handlers
		/// must read Error instead.
		/// </summary>
		void w_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				Load(_layer);
				_error = null;
			}
			catch (Exception ex)
			{
				_error = ex;
			}
		}

		public bool Busy
		{
			get
			{
				if (m_worker == null)
				{
					return false;
				}
				return m_worker.IsBusy;
			}
		}

		public event EventHandler Loaded
		{
			// Lock-free subscribe: if another thread changes m_loaded between the read and
			// CompareExchange, the exchange returns that newer value and the loop combines again
			// from it.
			add
			{
				EventHandler initialHandler = this.m_loaded;
				EventHandler newHandler;
				EventHandler currentHandler;
				do
				{
					currentHandler = initialHandler;
					newHandler = (EventHandler)Delegate.Combine(currentHandler, value);
					initialHandler = System.Threading.Interlocked.CompareExchange(ref this.m_loaded, newHandler, currentHandler);
				}
				while (initialHandler != currentHandler);
			}
			remove
			{
				EventHandler initialHandler = this.m_loaded;
				EventHandler newHandler;
				EventHandler currentHandler;
				do
				{
					currentHandler = initialHandler;
					newHandler = (EventHandler)Delegate.Remove(currentHandler, value);
					initialHandler = System.Threading.Interlocked.CompareExchange(ref this.m_loaded, newHandler, currentHandler);
				}
				while (initialHandler != currentHandler);
			}
		}

		public void Cancel()
		{
			if (m_worker == null)
			{
				return;
			}

			// Reads the field once into a local because Load sets m_da to null on the worker
			// thread, which could happen between the check and the Cancel call.
			OleDbDataAdapter da = m_da;
			if (da != null)
			{
				OleDbCommand cmd = da.SelectCommand;
				if (cmd != null)
				{
					cmd.Cancel();
				}
			}

			// CancelAsync only sets CancellationPending, exposed through IsCancellationPending;
			// cancelling the select command is what interrupts a Fill already in progress.
			m_worker.CancelAsync();
		}

		public System.Exception Error
		{
			get
			{
				return _error;
			}
			set
			{
				_error = value;
			}
		}

		public long ElapsedMilliseconds
		{
			get
			{
				return _elapsedMilliseconds;
			}
		}

		DataTable GetTable()
		{
			return new DataTable();
		}

		/// <summary>
		/// Takes the first run of word characters after FROM. For example, "SELECT * FROM roads
		/// WHERE id=1" gives "roads", which later names the table that Save looks up or creates.
		/// </summary>
		static string TableName(string sql)
		{
			Regex re = new Regex(@"FROM\s+(\w+)", RegexOptions.IgnoreCase);
			Match m = re.Match(sql);
			if (m != null && m.Groups.Count > 1)
			{
				return m.Groups[1].Value;
			}
			return null;
		}

		private void Load(Layer layer)
		{
			Stopwatch sw = Stopwatch.StartNew();

			// Filter scripts are rejected before any connection is opened.
			if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
			{
				throw new SpatialVUException("Layer Type combination on Layer: " + Name + " does not support Filter Script");
			}

			string sql = layer.SubstitutedCommandText();

			bool dynamicLoad = layer.DynamicLoad;

			// m_da is published for Cancel for the lifetime of the fill; CommandTimeout is in
			// seconds, so 600 allows ten minutes.
			try
			{
				using (OleDbDataAdapter da = m_da = new OleDbDataAdapter(sql, layer.MappedConnectionString))
				{
					m_da.SelectCommand.CommandTimeout = 600;

					DataTable dtl = GetTable();

					m_da.Fill(dtl);
					dtl.TableName = TableName(sql);

					layer.Data = dtl;
				}
			}
			finally
			{
				m_da = null;
			}
			// Only a successful load sets the time; after a failure it stays at the 0 that
			// StartLoad set.
			_elapsedMilliseconds = sw.ElapsedMilliseconds;
		}

		public void Load()
		{
			try
			{
				Load(_layer);

				_error = null;
			}
			catch (Exception ex)
			{
				_error = ex;
			}
		}

		public void Save(string connectionString, FieldList fields, string tableName)
		{
			_error = null;
			try
			{
				if (!(_layer.Data is DataTable))
				{
					throw new SpatialVUException("Only DataTables are supported");
				}

				// Only an empty or null connection string leads to a write, and that write goes
				// through the layer's mapped connection.
				if (connectionString == null || connectionString == string.Empty)
				{
					OleDb(_layer);
				}
				else
				{
					using (OleDbConnection con = new OleDbConnection(connectionString))
					{
					}
				}
			}
			catch (Exception ex)
			{
				_error = ex;
			}
		}

		public FieldList GetFieldList()
		{
			return null;
		}

		/// <summary>
		/// Builds one statement of the form "CREATE TABLE name ([col] TYPE options, ...)". For
		/// example, a non-null auto-increment int column Id gives "[Id] INT AUTOINCREMENT". An
		/// unmapped type throws before anything is sent to the database.
		/// </summary>
		void CreateTable(OleDbConnection con, DataTable dt)
		{
			StringBuilder sb = new StringBuilder("CREATE TABLE ");

			sb.Append(dt.TableName);
			sb.Append(" (");

			for (int pair = 0; pair < dt.Columns.Count; ++pair)
			{
				DataColumn column = dt.Columns[pair];
				if (pair > 0)
				{
					sb.Append(",");
				}
				sb.Append("[");
				sb.Append(column.ColumnName);
				sb.Append("] ");

				if (column.DataType == typeof(int))
				{
					sb.Append("INT");
				}
				else if (column.DataType == typeof(double))
				{
					sb.Append("DOUBLE");
				}
				else if (column.DataType == typeof(decimal))
				{
					sb.Append("DOUBLE");
				}
				else if (column.DataType == typeof(float))
				{
					sb.Append("FLOAT");
				}
				else if (typeof(Geometry).IsAssignableFrom(column.DataType))
				{
					sb.Append("BLOB");
				}
				else if (column.DataType == typeof(string))
				{
					sb.Append("VARCHAR(");
					// MaxLength is -1 on a DataColumn unless set, so such string columns get 50.
					if (column.MaxLength >= 0)
					{
						sb.Append(column.MaxLength);
					}
					else
					{
						sb.Append("50");
					}
					sb.Append(")");
				}
				else if (column.DataType == typeof(byte[]))
				{
					sb.Append("Binary(");
					if (column.MaxLength >= 0)
					{
						sb.Append(column.MaxLength);
					}
					else
					{
						sb.Append("50");
					}
					sb.Append(")");
				}
				else if (column.DataType == typeof(DateTime))
				{
					sb.Append("DATE");
				}
				else if (column.DataType == typeof(bool))
				{
					sb.Append("INT");
				}
				else if (column.DataType == typeof(short))
				{
					sb.Append("SMALLINT");
				}
				else if (column.DataType == typeof(byte))
				{
					sb.Append("BYTE");
				}
				else
				{
					throw new SpatialVUException("Unrecognised data type: " + column.DataType.ToString());
				}

				// AllowDBNull defaults to true, so columns that never set it get " WITH NULL".
				if (column.AllowDBNull)
				{
					sb.Append(" WITH NULL");
				}

				if (column.AutoIncrement)
				{
					sb.Append(" AUTOINCREMENT");
				}

				if (column.Unique)
				{
					sb.Append(" UNIQUE");
				}
			}

			sb.Append(")");

			using (OleDbCommand cmd = new OleDbCommand(sb.ToString(), con))
			{
				cmd.ExecuteNonQuery();
			}
		}

		void OleDb(Layer layer)
		{
			if (layer != null)
			{
				System.Data.DataTable dt = layer.Data as System.Data.DataTable;
				if (dt != null)
				{
					using (OleDbConnection con = new OleDbConnection(layer.MappedConnectionString))
					{
						con.Open();

						// A table with no name takes the layer description, with one pair of
						// surrounding double quotes removed; for example "\"Roads\"" becomes
						// "Roads".
						if (dt.TableName == string.Empty || dt.TableName == null)
						{
							dt.TableName = layer.Description;
							if (dt.TableName.StartsWith("\"") && dt.TableName.EndsWith("\""))
							{
								dt.TableName = dt.TableName.Substring(1, dt.TableName.Length - 2);
							}
						}
						bool tableReallyExists = TableExists(dt.TableName, con);

						DataTable dt4Update;

						if (tableReallyExists)
						{
							// GetChanges returns null when nothing was edited, which skips the
							// write and goes straight to AcceptChanges.
							dt4Update = dt.GetChanges();
						}
						else
						{
							// For a new table, every row is copied with the schema so the original
							// DataTable keeps its geometry columns.
							dt4Update = dt.Clone();
							dt4Update.Merge(dt);
						}

						if (dt4Update != null)
						{
							#region FIXUP GEOMETRY FIELDS (hack)

							// NOTE: First clone the current schema so we don't ship geometry types across
							List<DataColumn> geometryColumns = new List<DataColumn>();
							List<DataColumn> byteArrayColumns = new List<DataColumn>();
							foreach (DataColumn column in dt4Update.Columns)
							{
								if (typeof(Geometry).IsAssignableFrom(column.DataType))
								{
									geometryColumns.Add(column);
								}
							}
							foreach (DataColumn column in geometryColumns)
							{
								// Example: a geometry column "Shape" at ordinal 2 gets a temporary
								// byte[] column "__EXTRAGEOMFIELD_2". After the loop below it is
								// renamed "Shape" and now sits last in column order.
								DataColumn newColumn = dt4Update.Columns.Add("__EXTRAGEOMFIELD_" + column.Ordinal.ToString(), typeof(byte[]));
								byteArrayColumns.Add(newColumn);
							}

							// NOTE: Deleted rows won't convert because they're not created
							foreach (DataRow row in dt4Update.Rows)
							{
								// Reading values of a deleted row throws, so deleted rows are
								// skipped; their byte column stays empty.
								if (row.RowState != DataRowState.Deleted)
								{
									for (int c = 0; c < geometryColumns.Count; ++c)
									{
										row[byteArrayColumns[c]] = (byte[])(row[geometryColumns[c]] as Geometry);
									}
								}
							}

							// The geometry column must be removed before the rename, or the new
							// column name would clash with it.
							for (int c = 0; c < geometryColumns.Count; ++c)
							{
								dt4Update.Columns.Remove(geometryColumns[c]);
								byteArrayColumns[c].ColumnName = geometryColumns[c].ColumnName;
							}

							#endregion

							//============================================
							//            SAVE DATA TO DATABASE
							//============================================
							if (tableReallyExists)
							{
								#region UPDATE

								using (OleDbDataAdapter da = new OleDbDataAdapter(layer.SubstitutedCommandText(), con))
								// The command builder derives the insert, update and delete
								// commands from the layer's select. It needs that select to return
								// a primary key or a unique column.
								using (OleDbCommandBuilder builder = new OleDbCommandBuilder(da)) // NOTE: Do NOT remove this line, it makes it autogenerate the Insert and Update commands
								{
									da.Update(dt4Update);
								}

								#endregion
							}
							else
							{
								#region INSERT

								CreateTable(con, dt4Update);

								// Every copied row is sent as an insert into the new table.
								dt4Update.AcceptChanges();
								foreach (DataRow row in dt4Update.Rows)
								{
									row.SetAdded();
								}
								using (OleDbDataAdapter da = new OleDbDataAdapter("SELECT * FROM " + dt4Update.TableName, con))
								using (OleDbCommandBuilder builder = new OleDbCommandBuilder(da))
								{
									da.Update(dt4Update);
								}

								#endregion
							}
						}

						// Marks all rows unchanged, so the next save to an existing table sends
						// only edits made after this one.
						dt.AcceptChanges();
					}
				}
			}
		}

		/// <summary>
		/// Counts entries of type 'table' with this name in the sqlite_master catalog. The name is
		/// passed as a positional ? parameter, with null sent as DBNull.
		/// </summary>
		private static bool TableExists(string tableName, OleDbConnection con)
		{
			bool exists = false;

			using (OleDbCommand cmd = new OleDbCommand("SELECT count(*) "
				+ "FROM   sqlite_master WHERE  type='table' AND name=?",
				con))
			{
				cmd.Parameters.AddWithValue("@name", (object)tableName ?? DBNull.Value);

				if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
				{
					exists = true;
				}
			}

			return exists;
		}

		public void ClearErrors()
		{
			_error = null;
		}

		public object LoadSchema()
		{
			string sql = _layer.SubstitutedCommandText();

			DataTable dtl = new DataTable();

			// Sets m_da like Load does, so Cancel can reach this fill while a worker is running;
			// only the column schema of the result is needed from the returned table.
			using (OleDbDataAdapter da = m_da = new OleDbDataAdapter(sql, _layer.MappedConnectionString))
			{
				m_da.SelectCommand.CommandTimeout = 600;

				m_da.FillSchema(dtl, SchemaType.Mapped);
			}
			m_da = null;

			return dtl;
		}

		public bool IsCancellationPending
		{
			get
			{
				if (m_worker == null)
				{
					return false;
				}
				return m_worker.CancellationPending;
			}
		}

		public void ClearCacheing()
		{
		}

		public string UISaveConnectionString
		{
			get
			{
				return _UISaveConnectionString;
			}
			set
			{
				_UISaveConnectionString = value;
			}
		}

		public string UISaveCommandText
		{
			get
			{
				return _UISaveCommand_Text;
			}
			set
			{
				_UISaveCommand_Text = value;
			}
		}

		public bool CanBrowseData
		{
			get
			{
				return true;
			}
		}
		#endregion

		/// <summary>
		/// The worker whose completion raises Loaded; it is replaced on each StartLoad and set to
		/// null when it finishes.
		/// </summary>
		BackgroundWorker m_worker;
		string _UISaveConnectionString;
		string _UISaveCommand_Text;
		private Layer _layer;
		EventHandler m_loaded;

		/// <summary>
		/// Shared by Load, Save, the worker and ClearErrors; the last operation to run decides its
		/// value.
		/// </summary>
		private Exception _error;
		private long _elapsedMilliseconds;
		private OleDbDataAdapter m_da;
	}
}
