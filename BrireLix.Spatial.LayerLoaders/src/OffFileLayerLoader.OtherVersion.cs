/*
 * Loads an OFF mesh file into a layer as a one-row table whose Shape column holds the TinZ built
 * by TinZ.FromOffFile. StartLoad runs the load on a BackgroundWorker and raises Loaded when it
 * completes, while Load runs it on the caller's thread. Both paths call DoLoad, which resolves the
 * file path through the layer, rejects filter scripts and dynamic loading, parses the mesh and
 * replaces Layer.Data. Failures are kept in Error rather than thrown, and Save only records
 * NotImplementedException.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Security.Permissions;
using Ionic.Zip;

using BrireLix.Spatial.VU;
using BrireLix.Spatial;


namespace BrireLix.Spatial.LayerLoaders
    {
    /// <summary>
    /// Off file layer loader.
    /// </summary>
    /// <seealso href="http://segeval.cs.princeton.edu/public/off_format.html"/>
    public class OffFileLayerLoader : ILayerLoader
        {
        #region Member data
        BackgroundWorker				worker;             // worker thread
        Layer                           layer;              // the layer
        EventHandler                    onAsyncLoadFinished;// event handler to notify caller when finished loading
        Exception                       error;              // last error

		long                            elapsedMilliseconds;

        /// <summary>
        /// Filled by DoExpand when a load starts and read by DoLoad straight afterwards.
        /// </summary>
        string                          fileName;           // expanded output filename
        string                          uISaveConnectionString;    // UI saved property (not part of serialisation
        string                          uISaveCommandText;         // UI saved property (not part of serialisation

        #endregion Member data

        /// <summary>
        /// Default constructor
        /// </summary>
        public OffFileLayerLoader()
			{
			}

			#region Properties
			public string Name
				{
				get { return "Off File Loader"; }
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
			/// (ILayerLoader) Can save? = false
			/// </summary>
			public bool CanSave { get { return false; } }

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
				// Any running worker is asked to stop, but DoLoad does not poll for it; the older
				// completion is filtered out by the sender check.
				Cancel();

				elapsedMilliseconds					= 0;
                if(worker != null)
                    worker.Dispose();
				// A new worker for each load, so subscriptions from an earlier one never fire
				// twice.
				worker								= new BackgroundWorker();
				worker.WorkerSupportsCancellation	= true;
				worker.DoWork						+= new DoWorkEventHandler(DoWork);
				worker.ProgressChanged				+= new ProgressChangedEventHandler(DoWork);
				worker.RunWorkerCompleted			+= new RunWorkerCompletedEventHandler(DoWork);
				worker.RunWorkerAsync(worker);
				}

			/// <summary>
			/// Shared code to handle background events
			/// </summary>
			void DoWork(object sender, RunWorkerCompletedEventArgs e)
				{
				// Ignores completions from any worker other than the current one.
				if(this.worker != sender)
					return;

				this.worker			= null;

				// Failures are not in e.Error because the DoWork handler caught them; handlers
				// read Error.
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
				// DoLoad exceptions are stored rather than rethrown, and a success clears any
				// earlier error.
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
				// The field is swapped only if it still holds the value that was read; otherwise
				// the loop rebuilds the delegate and tries again.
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
				// Mirror of add, using Delegate.Remove inside the same retry loop.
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
				if(worker == null)
					return;

					// Requests cancellation only; TinZ.FromOffFile is not interrupted.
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
			#endregion ILayerLoader Members

			#region Load

        void DoExpand(Layer layer)
            {
            // The full path is built by the layer from its mapped connection string and
            // substituted command text.
            fileName			= layer.GetFullFilePath(layer.MappedConnectionString, layer.SubstitutedCommandText());
            }

        /// <summary>
		/// Do the real work
        /// </summary>
        /// <param name="layer">Layer to be loaded into</param>
		void DoLoad(Layer layer)
			{
            Stopwatch watch         = Stopwatch.StartNew();

            // Checked before the file is touched, so a misconfigured layer fails fast.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException(@"Filter script not applicable to " + this.Name + "!");

            DoExpand(layer);
            bool dynamicLoad        = layer.DynamicLoad ;

            // Every load reads the whole file; any layer flagged as dynamic is refused.
            if(dynamicLoad)
                throw new SpatialVUException("Dynamic loading not supported for Off files!");

            // All parsing, including vertex indices and facets, is left to TinZ.FromOffFile.
            var tinz               = TinZ.FromOffFile(fileName);

			// Load into table
			DataTable result    = new DataTable();
            // The single Shape column matches the schema that LoadSchema returns.
            result.Columns.Add(@"Shape", typeof(Geometry));
            result.BeginLoadData();
            result.Rows.Add(new object[] { tinz });
            result.EndLoadData();
            // After AcceptChanges the row is Unchanged, so the loaded mesh is not seen as an edit.
            result.AcceptChanges();

			// Replaces whatever data the layer held before.
			layer.Data			= result;

			elapsedMilliseconds		= watch.ElapsedMilliseconds;

			}

		#endregion Load

		#region Load

        /// <summary>
		/// (ILayerLoader) Do a synchronous load
        /// </summary>
		public void Load()
            {
				// Runs on the caller's thread; neither worker nor Loaded is involved.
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
			// Nothing is written; the failure is only reported through Error, in line with CanSave
			// returning false.
			error						= new NotImplementedException();
			}

		/// <summary>
		/// (ILayerLoader) Get the field list of a spatial table.
		/// </summary>
		public Saving.FieldList GetFieldList()
			{
			return null;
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
			// Describes the result without reading the file: one Shape column of type Geometry.
			return new DataTable { Columns= { { "Shape", typeof( Geometry) } } };
			}

			#endregion



		/// <summary>
		/// (ILayerLoader) Accessor for IsCancellationPending
		/// </summary>
		public bool IsCancellationPending
			{
			get
				{
				// Only an async load can be cancelled, so this is false when no worker is tracked.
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
                set
                    {
                    // Kept for the UI between sessions; nothing in the load path reads it.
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
