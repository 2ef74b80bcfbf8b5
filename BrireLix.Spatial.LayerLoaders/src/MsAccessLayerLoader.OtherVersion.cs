/*
 * Loads a layer's table through OLE DB, either on the calling thread through Load or on a
 * BackgroundWorker through StartLoad, and writes edits back to the source through Save. Both load
 * paths run DoLoad, which resolves the connection string with ReplaceLocalref, fills a DataTable
 * from the layer's substituted command text and stores it in Layer.Data. Failures are caught and
 * kept in error rather than thrown, so callers check Error after Load returns or after Loaded
 * fires. The dataAdapter field holds the live adapter while a fill runs, so Cancel can stop its
 * command, and worker is cleared on completion so Busy and IsCancellationPending fall back to
 * false.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Data.OleDb;


using BrireLix.Spatial.VU;


namespace BrireLix.Spatial.LayerLoaders
    {
    /// <summary>
    /// VerticesView layer loading from MS Access 
    /// </summary>
    public class MsAccessLayerLoader : ILayerLoader
        {
        #region Member data
        /// <summary>
        /// Set by StartLoad and cleared by the completed handler; null means no async load is being
        /// tracked.
        /// </summary>
        BackgroundWorker				worker;             // worker thread
        Layer                           layer;              // the layer
        /// <summary>
        /// Invoked from the RunWorkerCompleted handler; the Loaded accessors update it with a
        /// compare-and-swap loop so no lock is needed.
        /// </summary>
        EventHandler                    onAsyncLoadFinished;// event handler to notify caller when finished loading
        /// <summary>
        /// Every load and save overwrites it, leaving null after one that succeeds.
        /// </summary>
        Exception                       error;              // last error
													
		/// <summary>
		/// StartLoad resets it to zero, and DoLoad sets it only when it finishes; a load that
		/// throws leaves the previous value in place.
		/// </summary>
		long                            elapsedMilliseconds;

        /// <summary>
        /// Assigned in the using headers of DoLoad and LoadSchema and set back to null once the
        /// fill returns normally.
        /// </summary>
        OleDbDataAdapter                dataAdapter;        // keeping this so we can call cancel on it
        readonly object                 loadLock = new object();   // serialises background loads
        string                          uISaveConnectionString;    // UI saved property (not part of serialisation
        string                          uISaveCommandText;         // UI saved property (not part of serialisation

			#endregion Member data

			public MsAccessLayerLoader()
			{
			}

			#region Properties
			public string Name
				{
				get { return "Microsoft Access Loader"; }
				}

			public Layer Layer
				{
				get {return layer;}
				set {layer = value;}
				}

			/// <summary>
			/// (ILayerLoader) Not implemented
			/// </summary>
			public bool HasLoadableProjection()
				{
					return false;
				}

			/// <summary>
			/// (ILayerLoader) Can save? = true
			/// </summary>
			public bool CanSave { get { return true; } }

			/// <summary>
			/// (ILayerLoader) Refresh source. No-op.
			/// </summary>
		public void RefreshSource()
			{
			}

			/// <summary>
			/// (ILayerLoader) Start an async load
			/// </summary>
			public void StartLoad()
				{
				// Any earlier worker is asked to cancel first; its completion is then ignored,
				// because the completed handler compares sender with the replacement worker.
				Cancel();

				elapsedMilliseconds					= 0;
                // The old worker is disposed and replaced, never reused, so every load starts with
                // fresh handler subscriptions.
                if(worker != null)
                    worker.Dispose();
				worker								= new BackgroundWorker();
				worker.WorkerSupportsCancellation	= true;
				worker.DoWork						+= new DoWorkEventHandler(DoWork);
				// All three events bind to overloads of DoWork, chosen by delegate type; the
				// progress overload does nothing.
				worker.ProgressChanged				+= new ProgressChangedEventHandler(DoWork);
				worker.RunWorkerCompleted			+= new RunWorkerCompletedEventHandler(DoWork);
				// DoWork runs DoLoad on a thread-pool thread; RunWorkerCompleted is raised through
				// the starting thread's synchronization context when it has one, such as a UI
				// thread.
				worker.RunWorkerAsync(worker);
				}

			/// <summary>
			/// Shared code to handle background events
			/// </summary>
			void DoWork(object sender, RunWorkerCompletedEventArgs e)
				{
				// A completion from a worker that a later StartLoad has replaced is dropped, so
				// callers only hear about the latest load.
				if(this.worker != sender)
					return;

				// Clearing worker before raising Loaded makes Busy report false inside the
				// handlers.
				this.worker			= null;

				// Load failures do not appear in e.Error, because the DoWork handler catches them;
				// handlers must read the loader's Error.
				if (this.onAsyncLoadFinished != null)
					this.onAsyncLoadFinished(this, e);
				}

			/// <summary>
			/// Shared code to handle background events
			/// </summary>
			void DoWork(object sender, ProgressChangedEventArgs e)
				{
				}

			/// <summary>
			/// Shared code to handle background events
			/// </summary>
			void DoWork(object sender, DoWorkEventArgs e)
				{
				// Catching here rather than letting BackgroundWorker capture the exception keeps
				// Error as the single place to look after Loaded.
				lock(loadLock)
					{
					// A worker that a later StartLoad has replaced does not load at all.
					if(this.worker != sender)
						return;
					try
						{
						DoLoad(layer);
						error				= null;
						}
					catch (Exception ex)
						{
						error				= ex;
						}
					}
				}
			#endregion Properties

			#region ILayerLoader Members

			/// <summary>
			/// (ILayerLoader) Return true if we're busy with an async load.
			/// </summary>

			public bool Busy
				{
				get
					{
					if(worker == null)
						return false;
					return worker.IsBusy;
					}
				}

			/// <summary>
			/// (ILayerLoader) Occurs when an asynchronous load is completed.
			/// Arguably this should be a property of the the Loader object.
			/// Since we could have multiple loaders loading asynchronously.  (E.g. NServe point cloud).
			/// That would affect the Layer model ... create a loader for each layer.  Actually.  That's
			/// probably what 4D does ...
			/// </summary>
			public event EventHandler Loaded
				{
				// Read the current delegate, build the combined one, and retry if another thread
				// changed the field between the read and the CompareExchange.
				add
					{
					EventHandler orig;
					EventHandler newDel;
					do
						{
						orig				= onAsyncLoadFinished;
						newDel				= (EventHandler)Delegate.Combine(orig, value);
						} while(orig != System.Threading.Interlocked.CompareExchange<EventHandler>(ref onAsyncLoadFinished,
							newDel, orig));
				}
				// Same retry loop as add, but with Delegate.Remove; removing a handler that was
				// never subscribed leaves the list unchanged.
				remove
					{
					EventHandler orig;
					EventHandler newDel;
					do
						{
						orig				= onAsyncLoadFinished;
						newDel				= (EventHandler)Delegate.Remove(orig, value);
						} while(orig != System.Threading.Interlocked.CompareExchange<EventHandler>(ref onAsyncLoadFinished,
							newDel, orig));
					}
				}

		/// <summary>
		/// (ILayerLoader) Cancel
		/// </summary>
		public void Cancel()
				{
				// With no worker there is nothing to cancel, so a synchronous Load is not
				// interrupted by this call.
				if(worker == null)
					return;

			// Cancelling the select command interrupts a Fill that is already blocking;
			// CancelAsync by itself only sets CancellationPending.
			if (dataAdapter != null)
                    dataAdapter.SelectCommand.Cancel();
					worker.CancelAsync();

				}

			/// <summary>
			/// (ILayerLoader) Error accessor & setter
			/// </summary>
			public Exception Error
				{
				get {return error;}
				set {error = value;}
				}
			/// <summary>
			/// (ILayerLoader) ElapsedMilliseconds accessor
			/// </summary>
			public long ElapsedMilliseconds
				{
				get {return elapsedMilliseconds;}
				}

            /// <summary>
            /// If the connect string contains @ then replace this with the file path of the associated layer's vuz file.
            /// This is necessary to allow arbitrary file specifications in the connection string ...
            /// </summary>
            /// <param name="connStr"></param>
            /// <returns></returns>
            public string ReplaceLocalref(string connStr)
                {
                // Only the first '@' is replaced, and layer must be set when one is present.
                // Example: with the associated file at C:\Maps\site.vuz, 'Data Source=@\roads.mdb'
                // becomes 'Data Source=C:\Maps\roads.mdb'. The directory gets a trailing
                // backslash, and a backslash directly after '@' is skipped so that it is not
                // doubled.
                int length              = connStr.IndexOf("@");
                if (length >= 0)
                    {
                    string path         = layer.AssociatedPath(); // Get the associated VUZ file path
                    if(path != null && path != string.Empty)
                        path            = System.IO.Path.GetDirectoryName(path);

                    // When path is null, string concatenation below treats it as empty, so the '@'
                    // is simply removed.
                    if (path != null && !path.EndsWith(@"\"))
                        path            += @"\";

                    // Counts the characters dropped after the text before '@': the '@' itself,
                    // plus a following backslash when there is one. The bounds check stops a
                    // trailing '@' from reading past the end.
                    int lengthToNext = 1;
                    if (length + 1 < connStr.Length && connStr[length + 1] == '\\')
                        lengthToNext++;

                    connStr             = connStr.Substring(0, length) + path + connStr.Substring(length + lengthToNext);
                    }

                return connStr;
                }

			#endregion ILayerLoader Members

			#region Load

        /// <summary>
        /// Create a new DataTable for an async query result.
        /// </summary>
        DataTable CreateTable()
            {
            // Starts with no columns; Fill creates them from the query's result schema.
            DataTable result        = new DataTable();

            return result;
            }

			/// <summary>
			/// Do the real work (database supports GEOMETRY field)
			/// </summary>
			/// <param name="layer">Layer to be loaded into</param>
			void DoLoad(Layer layer)
				{
                // Started before validation, so the recorded time covers the connection and the
                // whole fill.
                Stopwatch watch         = Stopwatch.StartNew();

                // Load filter scripts are rejected for this source; the exception reaches Error
                // through the callers' catch blocks.
                if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                    throw new SpatialVUException(@"Filter script not applicable to " + this.Name + "!");

                string commandText        = layer.SubstitutedCommandText();
                bool dynamicLoad        = layer.DynamicLoad ;
                
                // Resolves '@' relative to the layer's associated file before the connection is
                // opened.
                string connStr                = ReplaceLocalref(layer.MappedConnectionString);
                    
                // Assigning the field in the using header lets Cancel reach the command while Fill
                // blocks; the adapter is disposed when the block ends.
                using (dataAdapter		= new OleDbDataAdapter(commandText, connStr))
					{
					dataAdapter.SelectCommand.CommandTimeout		= 600; // 10 minutes

					// Load into table
					DataTable result    = CreateTable();

					// Fill opens and closes the connection itself when it is closed, and it adds
					// one row per record returned.
					int count			= dataAdapter.Fill(result);

					// The new table replaces the layer's data, so later saves work from this
					// DataTable and its row states.
					layer.Data			= result;
					}
                dataAdapter             = null;

				elapsedMilliseconds		= watch.ElapsedMilliseconds;

				}

		#endregion Load


		#region Load

        /// <summary>
		/// (ILayerLoader) Do a synchronous load
        /// </summary>
		public void Load()
            {
				// Uses the same catch-and-store pattern as the worker path, but runs on the
				// caller's thread and does not raise Loaded.
				try
					{
					DoLoad(layer);
					error				= null;
					}
				catch (Exception x)
					{
					error				= x;
					}
			}

		#endregion Load

		#region Save

        /// <summary>
		/// (ILayerLoader) Synchronous save
        /// </summary>
		public void Save(string connectionString, Saving.FieldList fields, string tableName)
            {
			// Cleared first so that a save that succeeds leaves no stale error behind.
			error						= null;

			try
				{
                // Only table data can be saved; anything else ends up as the stored error.
                if (! (layer.Data is DataTable))
                    throw new SpatialVUException(@"Saving supported only for a Table!");


                // A null or empty connection string means writing back to the layer's own source.
                if (connectionString == null || connectionString == string.Empty)
					{
                    SaveBackToLayer(layer);
					}
				else
					{
                    using(OleDbConnection conn  = new OleDbConnection(connectionString))
                        {
				        }
                    }
                }
			catch (Exception ex)
				{
				error					= ex;
				}
			}

		/// <summary>
		/// (ILayerLoader) Get the field list of a spatial table.
		/// </summary>
		public Saving.FieldList GetFieldList()
			{
            return null;
			}

        /// <summary>
        /// Shared func to generate table create statement
        /// </summary>
        void CreateTable(OleDbConnection conn, DataTable dt)
            {
            // Builds one statement from the DataTable's name and columns, mapping each column's
            // CLR type to a column type name. An unlisted type throws before anything is executed.
            StringBuilder sb		= new StringBuilder(@"IF NOT EXISTS(SELECT 1 FROM pg_type t WHERE typname = 'table_with_geometry') 
                                                    THEN CREATE TYPE table_with_geometry AS (name text, id integer, shapetype text , geom geometry); 
                                                    END IF;CREATE TABLE ");
            sb.Append(dt.TableName);
            sb.Append(@" (");

            // Example: columns Id (Int32) and Name (string, MaxLength 40) produce '[Id] INT,[Name]
            // NVARCHAR(40)', followed by each column's flag suffixes.
            for (int i = 0; i < dt.Columns.Count; ++i)
                {
                var c                   = dt.Columns[i];
                var dataType            = c.DataType;

                // A comma goes only between columns, so the list has no trailing separator.
                if(i > 0)
                    sb.Append(',');
                // Brackets let through names that contain spaces or reserved words.
                sb.Append('[');
                sb.Append(c.ColumnName);
                sb.Append(@"] ");
                // Types are tested in order; Geometry is matched with IsAssignableFrom so that
                // subclasses map too, while every other branch needs the exact type.
                if (dataType == typeof(Int32))
                    sb.Append(@"INT");
                else if (dataType == typeof(Double))
                    sb.Append(@"DOUBLE");
                else if (dataType == typeof(Decimal))
                    sb.Append(@"DECIMAL");
                else if (dataType == typeof(float))
                    sb.Append(@"FLOAT");
                else if (typeof(Geometry).IsAssignableFrom(dataType))
                    sb.Append(@"GEOMETRY");
                else if (dataType == typeof(string))
                    {
                    sb.Append(@"NVARCHAR(");
                    // A negative MaxLength, -1 being the DataColumn default, means no limit was
                    // set, so the length becomes max.
                    if (c.MaxLength >= 0)
                        sb.Append(c.MaxLength);
                    else
                        sb.Append(@"max");
                    sb.Append(')');
                    }
                else if(dataType == typeof(byte[]))
                    {
                    sb.Append(@"VARBINARY(");
                    if(c.MaxLength >= 0)
                        sb.Append(c.MaxLength);
                    else
                        sb.Append(@"max");
                    sb.Append(')');
                    }
                else if (dataType == typeof(DateTime))
                    sb.Append(@"DATETIME");
                else if (dataType == typeof(bool))
                    sb.Append(@"BIT");
                else if (dataType == typeof(Int16))
                    sb.Append(@"SMALLINT");
                else if (dataType == typeof(Byte))
                    sb.Append(@"TINYINT");
                else
                    throw new SpatialVUException(@"Unknown field type: " + dataType.ToString());

                if(!c.AllowDBNull)
                    sb.Append(@" NOT NULL");
                if(c.AutoIncrement)
                    sb.Append(@" AUTO INCREMENT");
                if(c.Unique)
                    sb.Append(@" UNIQUE");
                }

                sb.Append(')');

            // Runs on the connection that SaveBackToLayer has already opened.
            OleDbCommand cmd        = new OleDbCommand(sb.ToString(), conn);
            cmd.ExecuteNonQuery();

            }

		/// <summary>
		/// Save our changes back to the layer
		/// </summary>
        void SaveBackToLayer(Layer layer)
			{
            // A null layer, or data that is not a DataTable, makes this a no-op.
            if (layer != null)
				{
                DataTable fromDataTable		= layer.Data as DataTable;
				if (fromDataTable != null)
					{
                    using(OleDbConnection conn	= new OleDbConnection(ReplaceLocalref(layer.MappedConnectionString)))
						{
                        // Opened explicitly because TableExists and CreateTable run commands
                        // directly on this connection.
                        conn.Open();

                        // An unnamed table takes the layer's description, with one pair of
                        // enclosing square brackets stripped, so '[Roads]' becomes 'Roads'.
                        if(fromDataTable.TableName == string.Empty || fromDataTable.TableName == null)
                            {
                            fromDataTable.TableName = layer.Description;
                            if(fromDataTable.TableName.StartsWith("[") && fromDataTable.TableName.EndsWith("]"))
                                fromDataTable.TableName = fromDataTable.TableName.Substring(1, fromDataTable.TableName.Length - 2);
                            }

                        #region Bugfix
                        // Check if the table already exists ...

                        bool tableExists    = TableExists(fromDataTable.TableName, conn);

                        // To copy the table we need to copy all the rows. Because the data rows reference the table
                        // rows; creating a new row with things like NewRow() copies the expression and not the
                        // object ... it doesn't work. Therefore, merge the table ...
                        
                        DataTable safeSaveDataTable;
                        // A new table needs every row, so the whole table is copied with Clone
                        // plus Merge. An existing table needs only the rows changed since the last
                        // AcceptChanges. GetChanges returns null when nothing changed, which skips
                        // the write entirely.
                        if(!tableExists)
                            {
                            safeSaveDataTable	= fromDataTable.Clone();
                            safeSaveDataTable.Merge(fromDataTable);
                            }
                        else
                            safeSaveDataTable = fromDataTable.GetChanges();

                        // Does the table exist? If so. GetChanges, otherwise copy

                        if(safeSaveDataTable != null)
                            {
                            // Convert geometry to byte[] and save ...
                            List<DataColumn> geometryColumns	= new List<DataColumn>();
                            // Index-aligned with geometryColumns: byteColumns[i] holds the
                            // serialised copy of geometryColumns[i].
                            List<DataColumn> byteColumns		= new List<DataColumn>();
                            // Geometry columns are collected first, because the collection cannot
                            // be changed while it is being enumerated.
                            foreach(DataColumn dc in safeSaveDataTable.Columns)
                                {
                                if(typeof(Geometry).IsAssignableFrom(dc.DataType))
                                    geometryColumns.Add(dc);
                                }
                            foreach(DataColumn dc in geometryColumns)
                                {
                                // The temporary name comes from the source ordinal, so a geometry
                                // in column 3 gets byteArray3.
                                DataColumn ncol		= safeSaveDataTable.Columns.Add(@"byteArray"+dc.Ordinal.ToString(), typeof(byte[]));
                                byteColumns.Add(ncol);
                                }

                            foreach(DataRow dr in safeSaveDataTable.Rows)
                                {
                                // Deleted rows throw when their values are read, so they are
                                // skipped; they still reach Update as deletes.
                                if(dr.RowState != DataRowState.Deleted)
                                    {
                                    // No auto convert?
                                    for(int i = 0; i < geometryColumns.Count; ++i)
                                        dr[byteColumns[i]] = (byte[])(dr[geometryColumns[i]] as Geometry);
                                    }
                                }

                            // Remove geom columns & rename byteColumns

                            for(int i = 0; i < geometryColumns.Count; ++i)
                                {
                                // Removing the geometry column frees its name for the byte[]
                                // column. The byte[] columns were appended, so they now sit after
                                // all the other columns.
                                safeSaveDataTable.Columns.Remove(geometryColumns[i]);
                                byteColumns[i].ColumnName = geometryColumns[i].ColumnName;
                                }

                            if (tableExists)
                                {
                                // The command builder derives INSERT, UPDATE and DELETE from the
                                // layer's select text, which must return a key column for updates
                                // and deletes to be generated.
                                OleDbDataAdapter da	= new OleDbDataAdapter(layer.SubstitutedCommandText(), conn);
                                OleDbCommandBuilder cb	= new OleDbCommandBuilder(da);
                                da.Update(safeSaveDataTable);
                                }
                            else
                                {
                                CreateTable(conn, safeSaveDataTable);
                                // Every remaining row is inserted into the new table.
                                safeSaveDataTable.AcceptChanges();
                                foreach(DataRow dr in safeSaveDataTable.Rows)
                                    dr.SetAdded();
                                OleDbDataAdapter da	= new OleDbDataAdapter(@"SELECT * FROM [" + safeSaveDataTable.TableName + @"]", conn);
                                OleDbCommandBuilder cb	= new OleDbCommandBuilder(da);
                                da.Update(safeSaveDataTable);
                                }
                            }
                        #endregion Bugfix

                        // Marks the layer's own rows unchanged, so the next save against an
                        // existing table sends only later edits.
                        fromDataTable.AcceptChanges();
                        }
                    }
				}
			}

        /// <summary>
        /// Shared func to determine existence of a table
        /// </summary>
        static bool TableExists(string tableName, OleDbConnection conn)
            {
            bool result             = false;

            OleDbCommand cmd;
                // OLE DB binds '?' placeholders by position, so the parameter name given below is
                // not matched against the text.
                cmd                 = new OleDbCommand(@"SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME=?", conn);
                cmd.Parameters.AddWithValue(@"@tableName", tableName ?? string.Empty);

            // Convert.ToInt32 accepts whatever numeric type the provider returns for COUNT(*).
            if(Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                result				= true;
            return result;
            }


          #endregion Save

		#region ILayerLoader Members


		/// <summary>
		/// (ILayerLoader) Clear error
		/// </summary>
		public void ClearErrors()
			{
			error				= null;
			}

			#endregion ILayerLoader Members

			#region ILayerLoader Members

			// Load a schema without any rows.
        /// <summary>
		/// (ILayerLoader) Load the table schema but no data
        /// </summary>
		public object LoadSchema()
            {
                // Uses the same command text and resolved connection as DoLoad.
                string selectCommandText     = layer.SubstitutedCommandText();
                string conn              = ReplaceLocalref(layer.MappedConnectionString);

            DataTable result     = new DataTable();

            // Assigned to the shared field, as in DoLoad, so that Cancel can interrupt this query.
            using(dataAdapter		= new OleDbDataAdapter(selectCommandText, conn))
                {
                dataAdapter.SelectCommand.CommandTimeout		= 600;

                dataAdapter.FillSchema(result, SchemaType.Source);
                }
            dataAdapter		= null;

            // Returned as object to match the interface; the value is always a DataTable.
            return result;
			}

			#endregion



		/// <summary>
		/// (ILayerLoader) Accessor for IsCancellationPending
		/// </summary>
		public bool IsCancellationPending
			{
			get
				{
				// Reflects only an async load, and is false once the completed handler has cleared
				// worker.
				if(worker == null)
					return false;
				return worker.CancellationPending;
				}
			}

			#region ILayerLoader Members


			/// <summary>
			/// (ILayerLoader) Clear cached results.
			/// </summary>
			public void ClearCacheing()
				{
                }

			#endregion

            #region UISaveString properties

            /// <summary>
            /// Used to persist the connect string between
            /// </summary>
            public string UISaveConnectionString
                {
                // Only stored here; nothing in this class reads it when loading or saving.
                set
                    {
                    uISaveConnectionString    = value;
                    }
                get
                    {
                    return uISaveConnectionString;
                    }
                }

            public string UISaveCommandText
                {
                set
                    {
                    uISaveCommandText         = value;
                    }
                get
                    {
                    return uISaveCommandText;
                    }
                }

            #endregion UISaveString properties

            #region CanBrowseData

            /// <summary>
            /// CanBrowse data?
            /// </summary>
            public bool CanBrowseData {get {return true;}}

            #endregion CanBrowseData
        } // End class

    } // End namespace
