/*
 * Loads a point map file into a layer's DataTable, either on the calling thread through Load or on
 * a BackgroundWorker started by StartLoad, which raises Loaded when a run is not cancelled. Both
 * paths parse the layer's command text into a file path and column list, read rows through
 * MapFileAccessor, and keep each row only when the layer's load filter script evaluates true. A
 * projection is taken from a .wkt file beside the map file when the layer has none. LoadSchema
 * describes columns from the .dbf file beside it, and errors go to Error instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Data;
using System.Drawing;
using BrireLix.Spatial.VU;
using Saving = BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	public class MapFileLayerLoader : ILayerLoader, IDisposable
	{
		/// <summary>
		/// Current worker, set by StartLoad and cleared on completion, so a completion from an
		/// older worker can be recognised and ignored.
		/// </summary>
		private BackgroundWorker loadWorker = null;
		/// <summary>
		/// Signalled in DoWork's finally so Cancel can wait for a running load to stop; StartLoad
		/// resets it before each run.
		/// </summary>
		AutoResetEvent loadWaitHandle = new AutoResetEvent(false);
		private Layer layer;
		private Exception lastError;
		private long ElapsedMillisecs;
		private string FileName;
		/// <summary>
		/// Lower-cased column names that follow the file path in the command text; an empty list
		/// means every dbf field is used.
		/// </summary>
		List<string> UsedColumns = new List<string>();
        List<int> UsedColumnsIndices = new List<int>();
        private string UIConnString;//for saving
        private string UICommText;//for saving

		public MapFileLayerLoader() { }
		public string Name
		{
			get { return "Windows Point Map File Layer Loader"; }
		}
		public Layer Layer
		{
			get { return layer; }
			set { layer = value; }
        }

        /// <summary>
        /// Parses the command text first so FileName is current; true when the layer already holds
        /// WKT or a .wkt file sits beside the map file.
        /// </summary>
        public bool HasLoadableProjection()
        {
            ParseLoadCommandText();
            if (layer.ProjectionWKT != string.Empty)
                return true;
            return File.Exists(Path.ChangeExtension(FileName, ".wkt"));//if wkt file with map
        }

        public bool CanSave { get { return false; } }

		public void RefreshSource() { }//do nothing

		/// <summary>
		/// Cancel waits up to 500 ms for a running load, then the handle is reset so a leftover
		/// signal cannot satisfy a later wait; a fresh worker each run lets stale completions be
		/// told apart.
		/// </summary>
		public void StartLoad()
		{
			this.Cancel();
			this.loadWaitHandle.Reset();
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
			// A cancelled run ends silently; Loaded is raised for completed and failed runs alike,
			// with any exception left in Error.
			if(e.Cancelled) return;
			if (this.Loaded != null) this.Loaded(this, e);
		}

        void loadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //do nothing
        }

        void loadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Pool threads can be reused and a thread's name can be set only once, so the name
				// is assigned only when none exists.
				if (Thread.CurrentThread.Name == null)
					Thread.CurrentThread.Name = "File layer loader: " + this.layer.Description;
				this.LoadWork(sender as BackgroundWorker, e);
				this.lastError = null;
			}
			catch (Exception err)
			{
				this.lastError = err;
                this.layer.CurrentlyCoveredBounds = BoundingBox.Null;//reset in case data exists from previous load
            }
			finally
			{
				this.loadWaitHandle.Set();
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
			// Bounded wait: after 500 ms Cancel returns even if the load is still reading.
			this.loadWaitHandle.WaitOne(500);
            this.layer.CurrentlyCoveredBounds = BoundingBox.Null;//reset in case data exists from previous load
        }
		public Exception Error { get { return this.lastError; } set { this.lastError = value; } }

		public long ElapsedMilliseconds { get { return this.ElapsedMillisecs; } }
		
		private void ParseLoadCommandText()
		{
			// Example: " points.map, Name ,ID" gives FileName resolved from "points.map" against
			// the layer's mapped connection string, and UsedColumns ["name", "id"].
			string[] args = this.layer.SubstitutedCommandText().Trim().Split(',');
			this.FileName = Layer.GetFullFilePath(Layer.MappedConnectionString, args[0].Trim());
            UsedColumns.Clear();
            for (int i = 1; i < args.Length; i++) UsedColumns.Add(args[i].Trim().ToLower());
		}
        private DataTable LoadKeysWork()
		{
            return new DataTable();
        }

		private void LoadWork(BackgroundWorker p, DoWorkEventArgs x)
		{
            Stopwatch sw = Stopwatch.StartNew();
            DataTable dtabl = LoadDataTable();
            // p is null for the synchronous Load, so the data is always assigned and x is never
            // touched; on the worker, cancellation is checked only after the whole file has been
            // read.
            if (p == null || !p.CancellationPending)
                this.layer.Data = dtabl;
            else
                x.Cancel = true;
            this.ElapsedMillisecs = sw.ElapsedMilliseconds;
		}

        private DataTable LoadDataTable()
        {
            ParseLoadCommandText();
            MapFileAccessor mfa = new MapFileAccessor();
            mfa.Open(this.FileName);
            LoadProjection();
            // Clone copies the accessor's columns but no rows, giving an empty table of the same
            // shape to fill.
            DataTable dtabl = mfa.DataTable.Clone();
            Layer.ArrayWrapper wrapper = new Layer.ArrayWrapper(dtabl) { Script = this.layer.LoadFilterScript };
            dtabl.BeginLoadData();
            while (true)
            {
                if (null == mfa.Read())
                    break;
                object[] row = mfa.CurrentRow.ItemArray;
                wrapper.Array = row;
                // The wrapper exposes the current row's values to the load filter script; a row is
                // added only when it evaluates true.
                if (wrapper.EvaluateBool()) dtabl.Rows.Add(row);
            }
            dtabl.EndLoadData();
            dtabl.AcceptChanges();
            mfa = null;
            return dtabl;
        }
        private void LoadProjection()
        {
            // An existing WKT on the layer is kept; the sibling file is read only when none is
            // set.
            if (layer.ProjectionWKT == string.Empty)
            {
                string csFile = Path.ChangeExtension(FileName, ".wkt");
                if (File.Exists(csFile)) layer.ProjectionWKT = File.ReadAllText(csFile);
            }
        }

        /// <summary>
        /// Fills UsedColumnsIndices with the dbf field indices to expose, in command-text order,
        /// and leaves only those fields active; a named column missing from the dbf throws.
        /// </summary>
        private void BuildColumnIndexList(DBaseFile dbf)
        {
            this.UsedColumnsIndices.Clear();
            if (UsedColumns.Count == 0)//special case for compatibility with original implementation
            {
                for (int i = 0; i < dbf.Fields.Count; i++) UsedColumnsIndices.Add(i);
                return;
            }
            //else only use specified columns.
            //first make them all inactive
            for (int i = 0; i < dbf.Fields.Count; i++) dbf.Fields[i].Active = false;
            for (int i = 0; i < UsedColumns.Count; i++)
            {
                int chkIndex = dbf.FieldIndex(UsedColumns[i]);
                if (chkIndex == -1) throw new SpatialVUException("Field " + UsedColumns[i] + " from markup layer setup is not present in the dbf file.");
                dbf.Fields[chkIndex].Active = true;
                UsedColumnsIndices.Add(chkIndex);
            }
        }


        public void Load()
		{
			try
			{
				LoadWork(null, null);
				this.lastError = null;
			}
			catch(Exception e)
			{
				this.lastError = e;
			}
		}

        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            this.lastError = null;
        }

        public Saving.FieldList GetFieldList() { return null; }

        public void ClearErrors() { this.lastError = null; }

		public object LoadSchema()
		{
            //for now, this means column names and types of data
            //that is all attributes for the layer
            System.Data.DataTable schema = new DataTable();
            DBaseFile dbf = new DBaseFile();
            try
            {
                ParseLoadCommandText();
                dbf.UsedColumns = this.UsedColumns;
                dbf.OpenRead(Path.ChangeExtension(FileName, ".dbf"));
                BuildColumnIndexList(dbf);

                schema.Columns.Add(BaseSpatialLayerLoader.DefaultDisplayColumnName, typeof(Geometry));
                dbf.AddColumns(schema, UsedColumnsIndices.ToArray());
                return schema;
            }
            finally
            {
                // Closes the dbf even when parsing, opening or the column check throws.
                dbf.Close();
            }
		}

		public void Close()
		{
			// Cancel may block for up to 500 ms while a load is running.
			Cancel();
			this.CloseFiles();
		}

		private void CloseFiles()
		{
		}

		public bool IsCancellationPending
		{
			get {
				if (null == this.loadWorker) return false;
				return this.loadWorker.CancellationPending;
			}
		}

		public void Dispose()
		{
			Close();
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
        public bool CanBrowseData { get { return true; } }
        public void ClearCacheing()
        {
        }

    }
}
