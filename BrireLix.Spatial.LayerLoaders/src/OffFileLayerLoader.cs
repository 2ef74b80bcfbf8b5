/*
 * Loads an OFF mesh file into a layer as a single TinZ parsed by TinZ.FromOffFile, and stores it
 * in a DataTable with one row and only a Geometry column. StartLoad runs PerformLoad on a new
 * BackgroundWorker and raises Loaded when the newest worker finishes, while Load does the same
 * work on the caller's thread. Either way, failures go to Error instead of being thrown. The file
 * path is resolved into the objFileName field right before it is read. Saving is not supported and
 * only records an error.
 */
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

namespace BrireLix.Spatial.LayerLoaders
{
    public class OffFileLayerLoader : ILayerLoader
    {
        private BackgroundWorker backgroundWorker;
        private Layer layer;
        private EventHandler loadedEvent;
        private Exception error;
        private long elapsedMilliseconds;
        private string _LayerLoader_UISaveConnectionString;
        private string _LayerLoader_UISaveCommandText;

        /// <summary>
        /// Resolved path of the file to read; LoadObjFile sets it just before PerformLoad reads it.
        /// </summary>
        private string objFileName;

        public OffFileLayerLoader()
        {
        }

        #region ILayerLoader Members

        public string Name => "Off File";

        public Layer Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public void RefreshSource()
        {
            // nothing
        }

        /// <summary>
        /// Cancels any running load, then starts a fresh worker without waiting for the old one to
        /// finish.
        /// </summary>
        public void StartLoad()
        {
            Cancel(); // cancel anything outstanding
            elapsedMilliseconds = 0;

            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
            }

            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_ProgressCompleted);
            backgroundWorker.RunWorkerAsync(backgroundWorker);
        }

        /// <summary>
        /// The completion of a replaced worker is ignored. The current worker is cleared before
        /// Loaded fires, so listeners see Busy as false.
        /// </summary>
        private void backgroundWorker_ProgressCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (backgroundWorker != sender)
            {
                return; // disposed, don't handle
            }

            backgroundWorker = null;

            if (loadedEvent != null)
            {
                loadedEvent(this, e);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Every worker that finishes writes Error, so the last one to finish sets it. Exceptions
        /// are caught so the worker completes normally and the Loaded args carry no error.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PerformLoad(layer);
                error = null;
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }

        /// <summary>
        /// False both before any load and once the completion handler has cleared the worker.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (backgroundWorker == null)
                {
                    return false;
                }

                return backgroundWorker.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                loadedEvent += value;
            }
            remove
            {
                loadedEvent -= value;
            }
        }

        /// <summary>
        /// Only sets the worker's cancellation flag. The load never checks that flag, so a read
        /// already under way still finishes.
        /// </summary>
        public void Cancel()
        {
            if (backgroundWorker == null)
            {
                return;
            }

            backgroundWorker.CancelAsync();
        }

        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return elapsedMilliseconds; }
        }

        /// <summary>
        /// Resolves the file path from the layer's connection string and command text without
        /// reading the file.
        /// </summary>
        private void LoadObjFile(Layer l)
        {
            objFileName = l.GetFullFilePath(l.MappedConnectionString, l.SubstitutedCommandText());
        }

        /// <summary>
        /// Rejects load filters and then dynamic loading before the file is opened, and replaces
        /// the layer's data only once the mesh has been read.
        /// </summary>
        private void PerformLoad(Layer l)
        {
            Stopwatch sw;
            sw = Stopwatch.StartNew();

            if (!string.IsNullOrWhiteSpace(l.LoadFilterScript))
            {
                throw new SpatialVUException("Layer load filters are not supported by the " + this.Name + " data connector.");
            }

            LoadObjFile(l);

            if (l.DynamicLoad)
            {
                throw new SpatialVUException("The " + this.Name + " data connector does not support dynamic paging.");
            }

            TinZ tin;

            tin = TinZ.FromOffFile(objFileName);

            DataTable dt;
            dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));

            dt.BeginLoadData();
            // The whole mesh goes into one row of the single Geometry column, the same shape
            // LoadSchema reports without reading the file.
            dt.Rows.Add(new object[] { tin });
            dt.EndLoadData();

            // Marks the row as unchanged so the loaded mesh is not treated as an edit.
            dt.AcceptChanges();

            l.Data = dt;

            elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                PerformLoad(layer);
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        /// <summary>
        /// Writes nothing; the call only sets Error, in line with CanSave returning false.
        /// </summary>
        public void Save(string connectionString, VU.Saving.FieldList fields, string tableName)
        {
            error = new NotImplementedException(); // not supported
        }

        public VU.Saving.FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            error = null;
        }

        public object LoadSchema()
        {
            return new DataTable
            {
                Columns =
                {
                    { "Geometry", typeof(Geometry) }
                }
            };
        }

        /// <summary>
        /// False when no worker exists; otherwise it reports the flag set by Cancel.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (backgroundWorker == null)
                {
                    return false;
                }

                return backgroundWorker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString { get { return _LayerLoader_UISaveConnectionString; } set { _LayerLoader_UISaveConnectionString = value; } }
        public string UISaveCommandText { get { return _LayerLoader_UISaveCommandText; } set { _LayerLoader_UISaveCommandText = value; } }
        public bool CanBrowseData { get { return true; } }


        #endregion
    }
}
