/*
 * Loads a Wavefront OBJ mesh into a layer as a one-row table whose Shape column holds a single
 * TinZ. The load runs either on the caller's thread through Load or on a BackgroundWorker through
 * StartLoad. DoLoad resolves the file path from the layer, parses the file with ObjFile, copies
 * every vertex while growing a bounding box, and then fans each face into facets. Errors from both
 * paths are stored in Error instead of thrown, and Loaded fires only after an async load. Save
 * always reports NotImplementedException through Error.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Security.Permissions;
using JeremyAnsel.Media.WavefrontObj;

using BrireLix.Spatial.VU;
using BrireLix.Spatial;


namespace BrireLix.Spatial.LayerLoaders
    {
    /// <summary>
    /// Obj file layer loader
    /// </summary>
    public class ObjFileLayerLoader : ILayerLoader
        {
        #region Member data
        BackgroundWorker				worker;             // worker thread
        Layer                           layer;              // the layer
        EventHandler                    onAsyncLoadFinished;// event handler to notify caller when finished loading
        Exception                       error;              // last error
        readonly object                 loadLock = new object(); // serialises background loads

		long                            elapsedMilliseconds;

        /// <summary>
        /// Set by DoExpand at the start of every load, so it only holds a value once a load has
        /// begun.
        /// </summary>
        string                          fileName;           // expanded output filename
        string                          uISaveConnectionString;    // UI saved property (not part of serialisation
        string                          uISaveCommandText;         // UI saved property (not part of serialisation

        #endregion Member data

        public ObjFileLayerLoader()
			{
			}

			#region Properties
			public string Name
				{
				get { return "Obj File Loader"; }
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
				// The earlier worker only gets a cancellation request, so its parse keeps running,
				// but its completion is ignored by the sender check in the completed handler.
				Cancel();

				elapsedMilliseconds					= 0;
                if(worker != null)
                    worker.Dispose();
				worker								= new BackgroundWorker();
				worker.WorkerSupportsCancellation	= true;
				// The three events bind to DoWork overloads chosen by delegate type.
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
				// Drops completions from workers that a later StartLoad has replaced.
				if(this.worker != sender)
					return;

				// Cleared before Loaded fires, so Busy is already false inside the handlers.
				this.worker			= null;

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
				// Catching here keeps failures out of RunWorkerCompletedEventArgs.Error; callers
				// read the loader's Error instead.
				lock(loadLock)
					{
					if(((BackgroundWorker)sender).CancellationPending)
						{
						e.Cancel			= true;
						return;
						}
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
				// The compare-and-swap loop keeps concurrent subscriptions from overwriting each
				// other.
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
				// Same retry loop as add, with Delegate.Remove; removing an absent handler changes
				// nothing.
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

					// Only sets CancellationPending; a parse already in progress runs to the end.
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
            // The layer combines its mapped connection string and substituted command text into
            // the full file path.
            fileName			= layer.GetFullFilePath(layer.MappedConnectionString, layer.SubstitutedCommandText());
            }

        /// <summary>
		/// Do the real work
        /// </summary>
        /// <param name="layer">Layer to be loaded into</param>
		void DoLoad(Layer layer)
			{
            Stopwatch watch         = Stopwatch.StartNew();

            // Filter scripts and dynamic loading are both rejected; either exception ends the load
            // before the file is opened.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException(@"Filter script not applicable to " + this.Name + "!");

            DoExpand(layer);
            bool dynamicLoad        = layer.DynamicLoad ;

            if(dynamicLoad)
                throw new SpatialVUException("Dynamic loading not supported for Obj files!");

            // Parses the whole file into memory before any geometry is built.
            ObjFile f               = ObjFile.FromFile(fileName);
            TinZ tinz               = new TinZ();

            // Starts out empty; each UnionWithSPoint3D call below grows it to take in one more
            // vertex.
            BoundingBox				bounds = new BoundingBox()
                {
                Empty               = true,
                };

            // Vertices keep file order, so list index i holds OBJ vertex number i + 1, which the
            // facet indices below depend on.
            for(int i = 0; i < f.Vertices.Count; ++i)
                {
                var objVertex       = f.Vertices[i];
                var pos             = objVertex.Position;
                bounds.UnionWithSPoint3D(new SPoint3D(pos.X, pos.Y, pos.Z));
                tinz.Vertices.AddNoCheck(new SPoint3D(pos.X, pos.Y, pos.Z));
                }

            // Assigned once, after the loop, so the box covers every vertex.
            tinz.Vertices.Bounds    = bounds;

            foreach(var facet in f.Faces)
                {
                // OBJ indices start at 1, hence the -1, so a face '3 4 5' becomes facet (2, 3, 4).
                // Each polygon is split into a fan of triangles around its first corner, and a
                // face with fewer than three corners adds nothing.
                for(int k = 1; k + 1 < facet.Vertices.Count; ++k)
                    tinz.AddFacet(facet.Vertices[0].Vertex-1, facet.Vertices[k].Vertex-1, facet.Vertices[k+1].Vertex-1);
                }

			// Load into table
			DataTable result    = new DataTable();
            // One column and one row, because the whole mesh is a single geometry value; this
            // matches LoadSchema.
            result.Columns.Add(@"Shape", typeof(Geometry));
            result.BeginLoadData();
            result.Rows.Add(new object[] { tinz });
            result.EndLoadData();
            // Leaves the row Unchanged so that it does not count as a pending edit.
            result.AcceptChanges();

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
				// The synchronous path uses the same catch-and-store as DoWork, without raising
				// Loaded or touching worker.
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
			// Reports the failure through Error instead of throwing, in keeping with CanSave being
			// false.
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
			// Returns the same single Shape column that DoLoad produces, without opening the file.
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
				// False whenever no async load is being tracked.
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
                // Stored for the UI only; loading never reads it.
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
