/*
 * Reads a dBase file's records into a DataTable and assigns it to the layer's Data, either on a
 * BackgroundWorker (StartLoad) or on the caller's thread (Load). The layer's command text supplies
 * the file name and an optional column list. PickConnectionString must run before PickColumns,
 * because PickColumns resolves the names that PickConnectionString stores. The load loop copies
 * each kept record into one shared array that the layer's load filter script also sees. Failures
 * are caught and kept in Error rather than thrown, and Loaded is raised when the background worker
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Diagnostics;
using Microsoft.Data.SqlClient;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Layer Loader for DBASE III and IV files
	/// </summary>
	/// <remarks>
	/// <P>The connection string for this layer loader depends on access method.</P>
	/// <P/>
	/// <P>On reading, the only connection specifier string is the name of the physical file relative to the
	/// root directory of the project.</P>
	/// <P/>
	/// <P>On writing, the name of the table to create is specified as the first text after the '@', I.E. for DBASE files only
	/// the file name.</P>
	/// <P/>
	/// <P>If specific fields follow the file name, separated by commas, only those fields will be extracted.</P>
	/// </remarks>
	public partial class DBaseFileDataLoader : ILayerLoader, IDisposable
	{
		#region Private Variables

		/// <summary>
		/// Current background worker, or null when no load was started or the last one completed;
		/// the completion handler compares against it so events from a replaced worker are ignored.
		/// </summary>
		BackgroundWorker              m_worker;
        Layer                         m_source;
		EventHandler                  m_onLoaded;
		/// <summary>
		/// Shared by both load paths and Save: cleared on success, set to the caught exception on
		/// failure.
		/// </summary>
		Exception                     m_loadError;
		long                          m_msecLoadTime;
		string                        m_file;
		/// <summary>
		/// Lower-cased column names that follow the file name in the command text; an empty list
		/// means every column is loaded.
		/// </summary>
		List <string>                 m_appliedFieldList = new List<string>();
		/// <summary>
		/// Indexes into the reader's Fields, in the same order as the DataTable columns and the
		/// per-record value array.
		/// </summary>
		List <int>                    m_appliedFields = new List<int>();
		/// <summary>
		/// Held in a field only while Load runs, so Close can shut the file during a load.
		/// </summary>
		DBaseFile                     m_reader;
		/// <summary>
		/// Loads and schema reads share the file name and column lists, so they run one at a time.
		/// </summary>
		object                        m_loadLock = new object();
		/// <summary>
		/// Chooses the SQL type name SaveWithSchema writes for geometry columns.
		/// </summary>
		bool                          m_useUDTs = false;
		string                        m_saveConnectionString;
		string                        m_saveCommandText;

		#endregion

		#region Init etc.

		/// <summary>
		/// Default constructor - avoids use of ctors due to factory issues
		/// </summary>
		public DBaseFileDataLoader()
		{}

		/// <summary>
		/// Returns the Name of the loader
		/// </summary>
		public string Name
		{
			get { return "DBaseFileDataLoader"; }
		}

		/// <summary>
		/// The Source object for the loader
		/// </summary>
		public Layer DataSource
		{get{return m_source;}set{m_source=value;}}

		/// <summary>
		/// Returns true if the source has a projection don't bother synthesising one
		/// </summary>
		/// <returns></returns>
		public bool HasLoadableProjection ()
		{
			// The dBase file is never read for a projection, so callers always have to provide
			// one.
			return false;
		}

		/// <summary>
		/// Returns true if the type of Layer Loader support write operations
		/// </summary>
		public bool CanSave
		{
			get {return false;}
		}

		/// <summary>
		/// For future expansion
		/// </summary>
		public void RefreshSource()
		{}

		/// <summary>
		/// Starts loading the layer asynchronously
		/// </summary>
		public void StartLoad()
		{
			// Only requests cancellation of any earlier worker; once m_worker is replaced below,
			// that worker's completion fails the identity check in w_RunWorkerCompleted and is
			// dropped.
			Cancel();
			m_msecLoadTime = 0;
			if (m_worker != null)
				m_worker.Dispose();

			m_worker = new BackgroundWorker();
			m_worker.WorkerSupportsCancellation = true;
			m_worker.DoWork += new DoWorkEventHandler(w_DoWork);
			m_worker.ProgressChanged += new ProgressChangedEventHandler(w_ProgressChanged);
			m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(w_RunWorkerCompleted);

            // The worker is also passed as the argument, but w_DoWork takes it from the sender.
            m_worker.RunWorkerAsync (m_worker);
		}

		/// <summary>
		/// Handles termination of async parts of load
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e"></param>
		private void w_RunWorkerCompleted (object obj, RunWorkerCompletedEventArgs e)
		{
			// Check it's really our worker
			if (m_worker != obj)
				return;

			// Cleared before Loaded fires so Busy reads false inside handlers; a failure shows up
			// in Error, not in the completion args, because w_DoWork catches it.
			m_worker = null;
			if (m_onLoaded != null)
				m_onLoaded (this, e);
		}

		/// <summary>
		/// Progress reporting from asynchronous load - not used
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void w_ProgressChanged (object sender, ProgressChangedEventArgs e)
		{
		}

		/// <summary>
		/// Performs actual asynchronous data read
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e"></param>
		private void w_DoWork (object obj, DoWorkEventArgs e)
		{
			// Extract true caller
			BackgroundWorker worker = obj as BackgroundWorker;

			// Name the thread, unless a reused pool thread already has a name
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = "BrireLix.Spatial.I/T/DBaseFileD " + m_source.Description;
			// The exception is stored instead of rethrown, so the worker always completes normally
			// from its own point of view.
			try
			{
				lock (m_loadLock)
				{
					Load (worker, e);
					m_loadError = null;
				}
			}
			catch (Exception ex)
			{
				m_loadError = ex;
			}

			// Theoretically we should raise Loaded.. but no cross thread pointers.. 
		}

		/// <summary>
		/// Returns true if data is being loaded
		/// </summary>
		public bool Busy
		{
			get
			{
				if (m_worker == null)
					return false;
				// IsBusy stays true until the completed handler runs, which then nulls m_worker.
				return m_worker.IsBusy;
			}
		}

		/// <summary>
		/// Called when future or partial load finishes
		/// </summary>
		public event EventHandler Loaded
		{add{m_onLoaded += value;}remove{m_onLoaded -= value;}}

		/// <summary>
		/// Cancels the current load
		/// </summary>
		public void Cancel()
		{
			if (m_worker==null)
				return;
			// Only sets the worker's cancellation flag; the worker is not stopped here.
			m_worker.CancelAsync();
		}

		/// <summary>
		/// Holds an exception if one occurs in the asynchonous part of the load
		/// </summary>
		public Exception Error
		{
			get {return m_loadError;}
			set {m_loadError = value;}
		}

		/// <summary>
		/// Returns the last read time's duration in milliseconds
		/// </summary>
		public long ElapsedMilliseconds
		{
			get {return m_msecLoadTime;}
		}

		/// <summary>
		/// Interprets the layer's connection string to extract required info from "database" clause 
		/// </summary>
		/// <param name="layer"></param>
		void PickConnectionString (Layer layer)
		{
			// For example, the text "parcels.dbf, Name ,AREA" gives the file "parcels.dbf" and the
			// field list ["name", "area"].
			string [] parts=layer.SubstitutedCommandText().Trim().Split (',');
			// The file name is resolved against the layer's mapped connection string, so relative
			// names depend on that string.
			m_file = m_source.GetFullFilePath (layer.MappedConnectionString, parts [0].Trim());
			m_appliedFieldList.Clear();
			for (int x=1; x<parts.Length; x++)
                m_appliedFieldList.Add (parts[x].Trim().ToLower());
		}

		/// <summary>
		/// This helper method performs the actual reading of the data
		/// </summary>
		/// <param name="worker"></param>
		/// <param name="e"></param>
		private void Load (BackgroundWorker worker, DoWorkEventArgs e)
		{
			// Set up timing
			Stopwatch timer = Stopwatch.StartNew();

			// Create target
			DataTable dt = new DataTable();

			// Pick up connection string parts
			PickConnectionString (m_source);

			// Open source file
			DBaseFile reader = new DBaseFile();
			m_reader = reader;
			try
			{
				reader.UsedColumns = m_appliedFieldList;
				reader.OpenRead (m_file);

				// Pick columns
				PickColumns (reader);

				// Set up data load for all columns - the array will be used later.
				object [] data = new object [m_appliedFields.Count];
				// Columns are added in m_appliedFields order, so data[y] lines up with column y of
				// every row.
				reader.AddColumns (dt, m_appliedFields.ToArray());
					
				// Read data
				int len = reader.RecordCount;
				// The filter holds a reference to the same array that each record is copied into, so
				// its script is evaluated against the current record.
				Layer.ArrayWrapper filter = new Layer.ArrayWrapper(dt){Array=data, Script=m_source.LoadFilterScript};
				for (int x=0; x<len; x++)
				{
					if (worker != null && worker.CancellationPending)
					{
						e.Cancel = true;
						return;
					}
					// Records are addressed by zero-based position; deleted records are skipped before
					// any values are copied.
					reader.RecordNumber = x;
					if (reader.Deleted)
						continue;

					for (int y=0; y<m_appliedFields.Count; y++)
						data [y] = reader.Fields [m_appliedFields [y]].Value;

					if (!filter.EvaluateBool())
						continue;
					// Rows.Add copies the values out of the array, so reusing data for the next record
					// does not alter rows already added.
					dt.Rows.Add (data);
				}
			}
			finally
			{
				// The file is closed whether reading completes, is cancelled or throws.
				reader.Close();
				if (m_reader == reader)
					m_reader = null;
			}

			// Store final table
			dt.AcceptChanges();
			// For a background load this assignment happens on the worker thread.
			m_source.Data = dt;

			// Store time
			m_msecLoadTime = timer.ElapsedMilliseconds;
		}

		/// <summary>
		/// Ensures the correct columns are selected
		/// </summary>
		/// <param name="reader"></param>
		void PickColumns (DBaseFile reader)
		{
			// Rebuilt on every load or schema read from the current name list.
			m_appliedFields.Clear();
			if (m_appliedFieldList.Count==0)
			{
				for (int x=0; x<reader.Fields.Count; x++)
					m_appliedFields.Add (x);
			}
			else
			{
				// All fields are switched off first, then only the named ones are switched back
				// on, keeping the requested order: "area,name" yields area's index first, and a
				// repeated name adds its index twice.
				for (int x=0; x<reader.Fields.Count; x++)
					reader.Fields[x].Active = false;
				for (int x=0; x<m_appliedFieldList.Count; x++)
				{
					int idx = reader.FieldIndex (m_appliedFieldList[x]);
					// FieldIndex gives -1 for a name the file lacks; the exception ends the load,
					// and the caller sees it in Error.
					if (idx == -1)
						throw new SpatialVUException ("7en8krfjupoqr8q324c" + m_appliedFieldList[x] + "iiEnsureFields failed - database does not contain a column named \"3g0qlt61trln\"");
					reader.Fields[idx].Active = true;
					m_appliedFields.Add (idx);
				}
			}
		}

		/// <summary>
		/// Loads all or part of a layer synchronously
		/// </summary>
		public void Load()
		{
			try
			{
				// Runs the same path as the background load, with no worker and no event args.
				Load (null, null);
				m_loadError = null;
			}
			catch (Exception e)
			{
				m_loadError = e;
			}
		}
		/// <summary>
		/// Saves the source layer to it's data loading location
		/// </summary>
		/// <param name="connectionString"></param>
		public void Save(string connectionString)
		{
			// Errors are reported only through Error; Save itself never throws.
			m_loadError = null;

			try
			{
				// If we have no data m_source.Data will be a dataset
				if (!(m_source.Data is DataTable))
					throw new SpatialVUException ("DBaseWriterNoTableToWrite");

					// Default connection override
					if (connectionString == null || connectionString == string.Empty)
						connectionString = m_source.MappedConnectionString;

					// A null or empty connectionString has already fallen back to the layer's
					// mapped connection string; the connection is disposed when the block ends.
					using (SqlConnection connection = new SqlConnection (connectionString))
					{
						// Scan the DataTable
						SaveWithSchema (connection, (DataTable)m_source.Data);
				}
			}
			catch (Exception ex)
			{
				m_loadError = ex;
			}
		}

		/// <summary>
		/// Creates a soft CREATE TABLE clause - ie does not create constraints
		/// </summary>
		/// <param name="con"></param>
		/// <param name="dt"></param>
		private void SaveWithSchema(SqlConnection con, DataTable dt)
		{
			// For example, a table T with an int column "id" and a nullable string column "name"
			// of MaxLength 20 gives "CREATE TABLE T([id] int,[name] nvarchar(20) NULL)"; the table
			// name is appended without brackets.
			StringBuilder commandText = new StringBuilder ("CREATE TABLE ");
			commandText.Append (dt.TableName);
			commandText.Append ("(");

			// Scan through table columns
			for (int x=0; x<dt.Columns.Count; x++)
			{
				DataColumn c = dt.Columns [x];
				if (x>0)
					commandText.Append (',');
				commandText.Append ('[');
				// Doubling ']' keeps the name inside the brackets, so a]b becomes [a]]b].
				commandText.Append (c.ColumnName.Replace ("]", "]]"));
				commandText.Append ("] ");
				if (c.DataType == typeof(int))
					commandText.Append ("int");
				else if (c.DataType == typeof (double))
					commandText.Append ("float");
				else if (c.DataType == typeof(decimal))
					commandText.Append ("decimal");
				else if (c.DataType == typeof(float))
					commandText.Append ("real");
				else if (typeof(Geometry).IsAssignableFrom (c.DataType))
				{
					// False, the default, writes geography; true writes geometry.
					if (!m_useUDTs)
						commandText.Append ("geography");
					else
						commandText.Append ("geometry");
				}
				else if (c.DataType == typeof(string))
				{
					commandText.Append ("nvarchar(");
					// A negative MaxLength, which DataColumn uses for unlimited length, becomes
					// max.
					if (c.MaxLength >= 0)
						commandText.Append (c.MaxLength);
					else
						commandText.Append ("max");
					commandText.Append (')');
				}
				else if (c.DataType == typeof(byte[]))
				{
					commandText.Append ("varbinary(");
					if (c.MaxLength >= 0)
						commandText.Append (c.MaxLength);
					else
						commandText.Append ("max");
					commandText.Append (')');
				}
				else if (c.DataType == typeof(DateTime))
					commandText.Append ("datetime");
				else if (c.DataType == typeof(bool))
					commandText.Append ("bit");
				else if (c.DataType == typeof(short))
					commandText.Append ("smallint");
				else if (c.DataType == typeof(byte))
					commandText.Append ("tinyint");
				else
					throw new SpatialVUException ("wrlhgmeh09w34878mj3b" + c.DataType.ToString());
				if (c.AllowDBNull)
					commandText.Append (" NULL");
				if (c.AutoIncrement)
					commandText.Append (" IDENTITY");
				if (c.Unique)
					commandText.Append (" UNIQUE");
			}
			commandText.Append (')');
			// con must already be open for ExecuteNonQuery to run the statement.
			new SqlCommand (commandText.ToString(), con).ExecuteNonQuery();
		}

		/// <summary>
		/// Returns true if the full caller should use new UDT type specifier of geography and geometry
		/// </summary>
		public bool UseUDTs
		{get{return m_useUDTs;}set{m_useUDTs=value;}}

		/// <summary>
		/// Applies the SQL command to see if the specified table exists
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="con"></param>
		/// <returns></returns>
		private static bool TableExists (string tableName, SqlConnection con)
		{
			// Check if table exists
			bool table_exists = false;
			// Parameterised lookup that returns 1 or 0 and matches the name in any schema.
			SqlCommand command = new SqlCommand ("Select Case When Exists(select * from information_schema.tables where table_name = @tableName) Then 1 Else 0 End", con);
			// A null name becomes DBNull, which matches no row, so the result is false.
			command.Parameters.AddWithValue ("@tableName", (object)tableName ?? DBNull.Value);
			if (Convert.ToInt32 (command.ExecuteScalar())>0)
				table_exists = true;

			return table_exists;
		}

		/// <summary>
		/// Dummy helper
		/// </summary>
		public void ClearErrors ()
		{
			m_loadError = null;
		}

		/// <summary>
		/// Loads just the schema of the data referenced by the connection string from the source
		/// </summary>
		/// <returns></returns>
		public object LoadSchema()
		{
			// Takes the same steps as Load without reading any records, and returns an empty table
			// that has the selected columns; exceptions reach the caller here instead of being
			// stored in Error.
			DataTable dt = new DataTable();

			// Open source file
			DBaseFile reader = new DBaseFile();
			lock (m_loadLock)
			{
				try
				{
					// Pick up connection string parts
					PickConnectionString (m_source);

					// Open source file
					reader.UsedColumns = m_appliedFieldList;
					reader.OpenRead (m_file);

					// Pick columns
					PickColumns (reader);

					// Add columns
					reader.AddColumns (dt, m_appliedFields.ToArray());
					return dt;
				}
				finally
				{
					// The reader is local, not m_reader, so it is closed here even when a column
					// lookup throws.
					reader.Close();
				}
			}
		}

		/// <summary>
		/// Abandons the load
		/// </summary>
		public void Close()
		{
			// Requests cancellation of any background load, then closes the file if a load is
			// still holding it open.
			Cancel();
			if (m_reader != null)
			{
				m_reader.Close();
				m_reader = null;
			}
		}

		/// <summary>
		/// Returns true if cancellation of the async part has been requested
		/// </summary>
		public bool IsCancellationPending
		{
			get
			{
				if (m_worker == null)
					return false;
				// False whenever no worker exists, including after a load has completed.
				return m_worker.CancellationPending;
			}
		}

		/// <summary>
		/// Ensure all normal cleanup rules obeyed 
		/// </summary>
		public void Dispose()
		{
			// Dispose and Close do the same work.
			Close();
		}

		/// <summary>
		/// The Layer being loaded
		/// </summary>
		public Layer Layer
		{
			// Layer and DataSource share m_source, so setting either one changes both.
			get {return m_source;}
			set {m_source = value;}
		}

		/// <summary>
		/// Gets or sets the UI-provided connection string which overrides the one in the layer definition on save
		/// </summary>
		public string UISaveConnectionString
		{
			get {return m_saveConnectionString;}
			set {m_saveConnectionString = value;}
		}

		/// <summary>
		/// Gets or sets the UI-provided command text on save which overrides the one in the layer definition
		/// </summary>
		public string UISaveCommandText
		{
			get {return m_saveCommandText;}
			set {m_saveCommandText = value;}
		}


		/// <summary>
		/// Returns a UI-level list of fields to allow users to overrride selection on save
		/// </summary>
		/// <returns></returns>
		public BrireLix.Spatial.VU.Saving.FieldList GetFieldList ()
		{
			// Always null, so callers get no field list from this loader.
			return null;
		}

        /// <summary>
        /// True if can in principle browse data
        /// </summary>
        public bool CanBrowseData
        {
            // Always true for this loader.
            get { return true; }
        }

        /// <summary>
        /// Saves just the selected list of fields to the current or connection string specified table
        /// </summary>
        /// <remarks>
        /// If field list is empty, all fields will be saved
        /// </remarks>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            
        }

        /// <summary>
        /// Clears the cacheing sytem - reverts to a condition where next load actually reads data from a source
        /// </summary>
        public void ClearCacheing()
        {
        }

		#endregion
	}
}
