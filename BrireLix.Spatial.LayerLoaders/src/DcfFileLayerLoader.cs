/*
 * Reads a drawing file through VDraw, which returns one DataTable per drawing table, and keeps
 * only the tables that have rows. A single such table becomes the layer's own data. Several become
 * dependent child layers, reusing existing children with the same table name and removing
 * dependent children that no longer have a table. In that case the parent gets an empty table with
 * only a Geom column. StartLoad runs FullLoad on a BackgroundWorker and Load runs it directly,
 * both storing exceptions in Error.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using Saving = BrireLix.Spatial.VU.Saving;
using SpatialVUDGN;
using Exception = System.Exception;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// This class is used to load VTools DCF Engineering Drawing files
	/// </summary>
	public class DcfFileLayerLoader: ILayerLoader
	{
		#region Variables
		private BackgroundWorker bw;
		private Layer layer;
        /// <summary>
        /// Set by GetFilename at the start of every FullLoad.
        /// </summary>
        private string fileName;
        private EventHandler loaded;
        private Exception error;
        private long elapsedMilliseconds;
        private readonly object loadLock = new object();

        private string uiSaveConnectionString;
        private string uiSaveCommandText;

        #endregion Variables

        #region Constructor
        public DcfFileLayerLoader()
            : base()
		{
		}
		#endregion Constructor
		#region Properties
		/// <summary>
		/// Gets the Name of this loader
		/// </summary>
		public string Name
		{
			get 
            { 
                return "DcfFileLayerLoader";
            }
		}
        public bool HasLoadableProjection()
        {
            return false;
        }

        /// <summary>
        /// Refreshes the source file (re-opens it to check the type).
        /// </summary>
        public void RefreshSource()
        {
        }

        /// <summary>
        /// Gets and sets the Layer to be loaded from
        /// </summary>
        public Layer Layer
        {
            get { return this.layer; }
            set { this.layer = value; }
        }
        #endregion Properties
        #region Methods
        public bool CanSave { get { return true; } }

        /// <summary>
        /// Creates the background worker process used to load the layer
        /// </summary>
        public void StartLoad()
        {
            // The previous worker is asked to cancel and then replaced without being disposed. Its
            // completion is ignored because sender no longer matches bw.
            this.Cancel();

            this.elapsedMilliseconds = 0l;
            this.bw = new BackgroundWorker();

            // Set up the workers properties
            this.bw.WorkerSupportsCancellation = true;

            this.bw.DoWork += this.Bw_DoWork;
            this.bw.ProgressChanged += this.Bw_ProgressChanged;
            this.bw.RunWorkerCompleted += this.Bw_RunWorkerCompleted;

            this.bw.RunWorkerAsync(this.bw);
        }

        // Called after the Background worker process has completed
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Check this is the current Async Worker ( could be an old one after Begin has been called lots of times)
            if (this.bw != sender)
                return;

            // Cleared before Loaded is raised, so Busy already reports false inside handlers.
            // Failures are found in Error, not in the event arguments.
            this.bw = null;

            if (loaded != null)
                loaded(this, e);
        }

        private void Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            lock (this.loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                try
                {
                    this.FullLoad();
                    this.error = null;
                }
                catch (Exception ex)
                {
                    this.error = ex;
                }
            }
        }

        private void GetFilename()
        {
            // The whole command text is the file name, resolved against the mapped connection
            // string; no column list is read.
            this.fileName = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), layer.SubstitutedCommandText().Trim());
        }

        /// <summary>
        /// Do the actual load. Currently only full load is available; it doesn't do dynamic loading
        /// </summary>
        private void FullLoad()
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Dynamic loading and load filter scripts are both refused with an exception, so only
            // a full read of the file is possible.
            if (this.layer.DynamicLoad)
            {
                throw new SpatialVUException("There is no dynamic loader for DcfFileLayerLoader");
            }
            if (!string.IsNullOrWhiteSpace(this.layer.LoadFilterScript))
                throw new SpatialVUException("Layer uses a " + this.Name + " and a LoadFilterScript");

            this.GetFilename();
            VDraw draw = new VDraw();
            // Where is deferred, so Count, First and the foreach below each enumerate the returned
            // sequence again.
            IEnumerable<DataTable> datatables = draw.LoadDcfIntoDataTable(fileName).Where(x => x.Rows.Count > 0);
            // With exactly one non-empty table, the layer takes it directly, using the table name
            // as its description. With zero tables the other branch runs: it adds no children,
            // removes every dependent child and leaves the parent an empty Geom table.
            if (datatables.Count() == 1)
            {
                DataTable d = datatables.First();
                this.layer.Description = d.TableName;
                this.layer.Data = d;
                this.layer.Children.ClearDependentChildren();
            }
            else
            {
                List<Layer> retainedTables = new List<Layer>();
                foreach (DataTable d in datatables)
                {
                    Layer childLayer;
                    // Children are matched by table name, so reloading the same file refreshes the
                    // existing child layers instead of adding new ones.
                    if (this.layer.Children.ContainsKey(d.TableName))
                    {
                        childLayer = this.layer.Children[d.TableName];
                    }
                    else
                    {
                        childLayer = this.layer.Children.Add(d.TableName, true);
                    }

                    // The cleanup loop below tests this flag, so every child set here can be
                    // removed by a later load that no longer returns its table.
                    childLayer.IsDependent = true;

                    childLayer.Description = d.TableName;
                    childLayer.Data = d;

                    retainedTables.Add(childLayer);
                }

                // Remove dependent childLayers that don't have data
                for (int i = 0; i < this.layer.Children.Count; )
                {
                    Layer childLayer = this.layer.Children[i];
                    if (childLayer.IsDependent && (!retainedTables.Contains(childLayer)))
                    {
                        this.layer.Children.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }

                // The parent keeps a table with only a Geom column, so its Data is still a
                // DataTable while the drawing content sits in the children.
                DataTable empty = new DataTable();
                empty.Columns.Add("Geom", typeof(Geometry));
                this.layer.Data = empty;
            }

            this.elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public bool Busy
        {
            get
            {
                if (this.bw == null)
                    return false;

                return this.bw.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add { this.loaded += value; }
            remove { this.loaded -= value; }
        }

        public void Cancel()
        {
            if (this.bw == null)
                return;

            this.bw.CancelAsync();
        }

        public Exception Error
        {
            get
            {
                return this.error;
            }
            set
            {
                this.error = value;
            }
        }

        public long ElapsedMilliseconds
        {
            get
            {
                return this.elapsedMilliseconds;
            }
        }

        public void Load()
        {
            try
            {
                this.FullLoad();
                this.error = null;
            }
            catch (System.Exception ex)
            {
                this.error = ex;
            }
        }


        /// <summary>
        /// Error is cleared first. If Layer.Data is not a DataTable the method returns at once;
        /// otherwise it calls AcceptChanges on the table, marking all its pending edits as
        /// accepted.
        /// </summary>
        public void Save(string connectionString, Saving.FieldList fields, string fileName)
        {
            this.error = null;
            try
            {
                using (DGNAccess dgn = new DGNAccess())
                {
                    DataTable dt = layer.Data as DataTable;
                    if (dt == null) return;

                    if (!string.IsNullOrWhiteSpace(connectionString) && !string.IsNullOrWhiteSpace(fileName))
                    {
                        string expandedFilename = layer.GetFullFilePath(connectionString, fileName);
                    }

                    dt.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                this.error = ex;
            }
        }


        public Saving.FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Returns a table with no columns at all, not even Geom.
        /// </summary>
        public object LoadSchema()
        {
            return new DataTable();
        }

        /// <summary>
        /// Is a cancellation pending?
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (this.bw == null)
                    return false;

                return this.bw.CancellationPending;
            }
        }

        /// <summary>
        /// Is used to force the cache to save out to the disk
        /// </summary>
        public void ClearCacheing()
        {
        }

        #region CanWrite

        public string UISaveConnectionString
        {
            get
            {
                return uiSaveConnectionString;
            }
            set
            {
                uiSaveConnectionString = value;
            }
        }

        public string UISaveCommandText
        {
            get
            {
                return uiSaveCommandText;
            }
            set
            {
                uiSaveCommandText = value;
            }
        }

        #endregion CanWrite

        public bool CanBrowseData => true;

        #endregion Methods
    }
}
