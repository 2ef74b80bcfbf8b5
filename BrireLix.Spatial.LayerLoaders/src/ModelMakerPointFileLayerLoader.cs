/*
 * Loads a ModelMaker point file into a layer as the data returned by ModelMakerTotFile.LoadPoints,
 * either synchronously through Load or on a BackgroundWorker started by StartLoad, which raises
 * Loaded when the worker completes. Worker runs are serialised by a lock held for the whole load,
 * and errors are stored in Error rather than thrown. Load filter scripts are rejected, saving and
 * projections are unsupported, and LoadSchema returns a fixed geometry, elevation and label layout
 * without opening the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using BrireLix.Spatial.VU;
using Saving = BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	public class ModelMakerPointFileLayerLoader : ILayerLoader
    {
		private BackgroundWorker loadWorker = null;
		/// <summary>
		/// Taken by DoWork around each load, so two workers never run LoadWork on the layer at the
		/// same time.
		/// </summary>
		private readonly object loadLock = new object();
		private Layer layer;
		private Exception lastError;
		private long ElapsedMillisecs;
		private string FileName;
		List<string> UsedColumns = new List<string>();
        private string UIConnString;//for saving
        private string UICommText;//for saving

		public ModelMakerPointFileLayerLoader() { }
		public string Name
		{
			get { return "ModelMaker Point XYZ File Layer Loader"; }
		}
		public Layer Layer
		{
			get { return layer; }
			set { layer = value; }
		}

        public bool CanSave { get { return false; } }
        public bool HasLoadableProjection()
        {
            return false;//not supported for these file types yet
        }
		public void RefreshSource() { }//do nothing

		public void StartLoad()
		{
			// Only requests cancellation and does not wait; the new load then waits in DoWork until
			// the old one has ended.
			this.Cancel();
			ElapsedMillisecs = 0;
			// The old worker is disposed but may still be running; its completion is ignored
			// because loadWorker no longer refers to it.
			if (null != this.loadWorker) this.loadWorker.Dispose();
			this.loadWorker = new BackgroundWorker();
			this.loadWorker.WorkerSupportsCancellation = true;
			this.loadWorker.DoWork += new DoWorkEventHandler(loadWorker_DoWork);
			this.loadWorker.ProgressChanged += new ProgressChangedEventHandler(loadWorker_ProgressChanged);
			this.loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loadWorker_RunWorkerCompleted);
			this.loadWorker.RunWorkerAsync(this.loadWorker);
		}

		void loadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (this.loadWorker != sender) return;//a subsequent loader must have taken over.
			// Clearing the field makes Busy and IsCancellationPending report false; Loaded is
			// raised even for a failed load, with the exception kept in Error.
			this.loadWorker = null;
			if (this.Loaded != null) this.Loaded(this, e);
		}

        void loadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //do nothing
        }
        void loadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // e.Cancel is never set here, so RunWorkerCompleted sees every run as not cancelled.
            lock (loadLock)
            {
                try
                {
                    this.LoadWork(this.layer);
                    this.lastError = null;
                }
                catch (Exception err)
                {
                    this.lastError = err;
                }
            }
        }

		public bool Busy
		{
			get{ 
				if (null == this.loadWorker) return false;
				return this.loadWorker.IsBusy;
			}
		}

		public event EventHandler Loaded;

		public void Cancel()
		{
			if (null == loadWorker) return;
			this.loadWorker.CancelAsync();
		}
		public Exception Error { get { return this.lastError; } set { this.lastError = value; } }

		public long ElapsedMilliseconds { get { return this.ElapsedMillisecs; } }
		
		private void ParseLoadCommandText(Layer theLayer)
		{
			string[] args = theLayer.SubstitutedCommandText().Trim().Split(',');
			// The first comma-separated item is the file path, resolved against the layer's mapped
			// connection string; later items become lower-cased column names, e.g. "points, Elev"
			// gives UsedColumns ["elev"].
			this.FileName = theLayer.GetFullFilePath(theLayer.MappedConnectionString, args[0]);
            UsedColumns.Clear();
            for (int i = 1; i < args.Length; i++) UsedColumns.Add(args[i].Trim().ToLower());
		}

		private void LoadWork(Layer theLayer)
		{
            Stopwatch sw = Stopwatch.StartNew();
            // Any non-blank filter script fails the load with a SpatialVUException, which the
            // callers record in Error.
            if (!String.IsNullOrWhiteSpace(theLayer.LoadFilterScript)) throw new SpatialVUException("Load filter script is not supported in loader/layer type \"" + Name + "\".");
            ParseLoadCommandText(theLayer);
            ModelMakerTotFile model = new ModelMakerTotFile();
            theLayer.Data = model.LoadPoints(FileName);
            this.ElapsedMillisecs = sw.ElapsedMilliseconds;
		}

		public void Load()
		{
			try
			{
				// Synchronous path; it reads the Layer property and does not take loadLock.
				LoadWork(Layer);
				this.lastError = null;
			}
			catch(Exception e)
			{
				this.lastError = e;
			}
		}

        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            // NotImplementedException is recorded up front and replaced only when Layer.Data is
            // not a DataTable, so Save never writes anything.
            this.lastError = new NotImplementedException();
            try
            {
                if (!(Layer.Data is DataTable))
                    throw new SpatialVUException("Layer data must be loaded before save");
            }
            catch (Exception e)
            {
                this.lastError = e;
            }
        }

        public Saving.FieldList GetFieldList() { return null; }

        public void ClearErrors() { this.lastError = null; }

		public object LoadSchema()
		{
            System.Data.DataTable schema = new DataTable();
            // Layout built without touching the file: geometry first, then ELEVATION and LABEL as
            // strings.
            schema.Columns.Add(BaseSpatialLayerLoader.DefaultDisplayColumnName, typeof(Geometry));
            schema.Columns.Add("ELEVATION", typeof(string));
            schema.Columns.Add("LABEL", typeof(string));
            return schema;
		}

		public bool IsCancellationPending
		{
			get {
				// False when no worker exists, including after a run has completed.
				if (null == this.loadWorker) return false;
				return this.loadWorker.CancellationPending;
			}
		}

        public bool CanBrowseData { get { return true; } }
        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString
        {
            get { return UIConnString; }
            set { UIConnString = value; }
        }
        public string UISaveCommandText
        {
            get { return UICommText; }
            set { UICommText = value; }
        }
    }
}
