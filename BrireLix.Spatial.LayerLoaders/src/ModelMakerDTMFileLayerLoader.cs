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
	/// <summary>
	/// Loads a terrain model file as a single-row table holding one geometry.
	/// </summary>
	public class ModelMakerDTMFileLayerLoader : ILayerLoader
    {
		private BackgroundWorker loadWorker = null;
		private Layer layer;
		private Exception lastError;
		private readonly object loadLock = new object();
		private long ElapsedMillisecs;
		private string FileName;
		List<string> UsedColumns = new List<string>();
        private string UIConnString;//for saving
        private string UICommText;//for saving

		public ModelMakerDTMFileLayerLoader() { }
		public string Name
		{
			get { return "ModelMaker Digital Terrain Model File Layer Loader"; }
		}
		public Layer Layer
		{
			get { return layer; }
			set { layer = value; }
		}
        public bool HasLoadableProjection()
        {
            return false;//not supported for these tin models yet.
        }
        public bool CanSave { get { return false; } }
        public void RefreshSource() { }//do nothing

		public void StartLoad()
		{
			// CancelAsync only requests a stop; no wait follows, so the new worker waits in DoWork
			// until the previous one has finished writing layer data.
			this.Cancel();
			ElapsedMillisecs = 0;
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
			this.loadWorker = null;
			// Loaded is raised even for cancelled runs, unlike the map file loader.
			if (this.Loaded != null) this.Loaded(this, e);
		}

        void loadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //do nothing
        }

        void loadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)sender;
			lock (loadLock)
			{
				if (worker.CancellationPending) { e.Cancel = true; return; }
				try
				{
					// Cancellation is not checked once the work has started, so a cancelled load
					// still replaces the layer data before the next load runs.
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
			this.FileName = theLayer.GetFullFilePath(theLayer.MappedConnectionString, args[0].Trim());
            UsedColumns.Clear();
            for (int i = 1; i < args.Length; i++) UsedColumns.Add(args[i].Trim().ToLower());
		}
        private DataTable LoadKeysWork()
		{
			return new DataTable();
		}

		private void LoadWork(Layer theLayer)
		{
            Stopwatch sw = Stopwatch.StartNew();
            // Load filter scripts are rejected instead of ignored, so a layer never shows
            // unfiltered data as though it were filtered.
            if (!String.IsNullOrWhiteSpace(theLayer.LoadFilterScript)) throw new SpatialVUException("Load filter script is not supported in loader/layer type \"" + Name + "\".");
            ParseLoadCommandText(theLayer);
            DataTable table = new DataTable();
            table.Columns.Add(BaseSpatialLayerLoader.DefaultDisplayColumnName, typeof(Geometry));
            // Every model becomes exactly one row in the geometry column.
            table.Rows.Add(new ModelMakerTotFile().LoadDTM(FileName));
            table.AcceptChanges();
            theLayer.Data = table;
 			this.ElapsedMillisecs = sw.ElapsedMilliseconds;
		}

		public void Load()
		{
			try
			{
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
            // Error is set before the check, so Save always ends with an error even when data is
            // loaded.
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
            //this is used for schema operations, preformed ony by "Field Manager" edit.
            //the Field manager could(?) then omit the "Shape" column, as may well need to.
            //the point is to reduce cost of the operation by not loading no needed data for it.
            System.Data.DataTable derived = new DataTable();
            // The schema has only the geometry column, matching the single column LoadWork builds.
            derived.Columns.Add(BaseSpatialLayerLoader.DefaultDisplayColumnName, typeof(Geometry));
            return derived;
		}

		public bool IsCancellationPending
		{
			get {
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
