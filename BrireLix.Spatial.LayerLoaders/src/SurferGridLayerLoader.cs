/*
 * Loads a Golden Software Surfer grid file as a layer's data, either on the caller's thread
 * through Load or on a BackgroundWorker through StartLoad. Both paths reach LoadSynchronous. It
 * splits the command text at commas and resolves the first word against the mapped connection
 * string as the file path. It then reads the grid with GridZ.LoadSurferGRD and sets the layer's
 * data and bounds. Failures are kept in Error rather than thrown, and Loaded fires only when the
 * held worker completes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.ComponentModel;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU;
using BrireLix.Spatial;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// This source can load a Golden Surfer GRD file
    /// </summary>
    public class SurferGridLayerLoader : ILayerLoader
    {
        public SurferGridLayerLoader()
        {
        }

        // implement ILayerLoader

        /// <summary>
        /// For the subsystem to show '{0} cancelled'
        /// </summary>
        public string Name { get { return "Golden Software Surfer GRD File"; } }
        /// <summary>
        /// Must be set before any load or save; LoadSynchronous and Save read it without a null
        /// check.
        /// </summary>
        Layer lyr;

        /// <summary>
        /// The layer
        /// </summary>
        public Layer Layer { get { return lyr; } set { lyr = value; } }

        /// <summary>
        /// Will return false
        /// </summary>
        /// <returns></returns>
        public bool HasLoadableProjection() { return false; }

        /// <summary>
        /// Returns false, no data write implemented yet
        /// </summary>
        public bool CanSave { get { return false; } }

        /// <summary>
        /// Causes a source refresh before the next load
        /// </summary>
        public void RefreshSource()
        {
            // nothing
        }

        /// <summary>
        /// Only the latest worker is held; Busy, Cancel and IsCancellationPending refer to it
        /// alone.
        /// </summary>
        BackgroundWorker worker;

        // Serialises background loads so a replaced worker cannot interleave with the current one.
        readonly object loadLock = new object();

        

        /// <summary>
        /// initiates BackgroundWorker load.
        /// always cleans up any existing BackgroundWorkers before the start of a new load
        /// </summary>
        public void StartLoad()
        {
            // Any running worker is asked to cancel, then disposed and replaced; once replaced,
            // its completion fails the sender check and raises no Loaded.
            Cancel();
            elapsedms = 0;

            if (worker != null)
            {
                worker.Dispose();
            }
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync(worker);
        }

        /// <summary>
        /// the background worker run complete event.
        /// removes this worker from the background process list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (worker != sender) return;
            worker = null;
            if (Loaded != null) Loaded(this, e);
        }

        /// <summary>
        /// the background worker progress changed event.
        /// used to report progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// the background dowork event, which is the actual background worker.
        /// it passes control to LoadSynchronous
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A successful load clears the error left by any earlier one.
            lock (loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending) { e.Cancel = true; return; }
                try { LoadSynchronous(); error = null; }
                catch (Exception x) { error = x; }
            }
        }

        /// <summary>
        /// Returns true if a background load is being performed
        /// </summary>
        public bool Busy
        {
            get
            {
                // Reports the held worker's IsBusy; false once the completed handler has dropped
                // it.
                if (worker == null) return false;
                return worker.IsBusy;
            }
        }

        /// <summary>
        /// When adding listeners to this event, push changes to the front of the delegate list
        /// so that it fires last
        /// </summary>
        public event System.EventHandler Loaded;

        /// <summary>
        /// Cancels a BackgroundWorker load
        /// </summary>
        public void Cancel()
        {
            // Only sets the held worker's cancellation flag, which IsCancellationPending then
            // reports.
            if (worker == null) return;
            worker.CancelAsync();
        }

        Exception error = null;

        /// <summary>
        /// Returns the last exception (null if no exceptions)
        /// </summary>
        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }

        

        /// <summary>
        /// StartLoad resets this to 0 and only a load that reaches the end of LoadSynchronous sets
        /// it, so a failed load leaves 0 or the previous time.
        /// </summary>
        long elapsedms = 0;
        /// <summary>
        /// Returns the elapsed time in milliseconds
        /// </summary>
        public long ElapsedMilliseconds { get { return elapsedms; } }

        // the source file name
        string sourcefile;
        /// <summary>
        /// Trimmed, lower-cased names that follow the file name in the command text.
        /// </summary>
        List<string> fieldnames = new List<string>();
        
        List<int> fieldcols = new List<int>();

        /// <summary>
        /// Example: command text 'terrain.grd, Elev, Slope' gives the file word 'terrain.grd' and
        /// field names 'elev' and 'slope'. Blank command text still yields one empty word for the
        /// file.
        /// </summary>
        void LoadSource(Layer lyr)
        {
            var words = lyr.SubstitutedCommandText().Trim().Split(',');
            sourcefile = lyr.GetFullFilePath(lyr.MappedConnectionString, words[0]);
            fieldnames.Clear();
            for (int i = 1; i < words.Length; i++)
                fieldnames.Add(words[i].Trim().ToLower());
        }

        void LoadSynchronous()
        {
            // The timer spans the filter check, file resolution, grid read and layer update.
            var sw = System.Diagnostics.Stopwatch.StartNew();

            if (!string.IsNullOrWhiteSpace(lyr.LoadFilterScript))
                throw new SpatialVUException("the " + Name + " cannot (yet) filter by load script");

            LoadSource(lyr);

            // A failed read throws out to Load or DoWork, which store the exception in Error.
            var srf = GridZ.LoadSurferGRD(sourcefile);

            lyr.Data = srf;

            // Bounds come from the grid itself, not from the layer's load bounds.
            lyr.StaticBounds = srf.Bounds();

            elapsedms = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Runs on the caller's thread; like the background path, it clears Error on success and
        /// stores any exception.
        /// </summary>
        public void Load()
        {
            try { LoadSynchronous(); error = null; }
            catch (Exception x) { error = x; }
        }

        /// <summary>
        /// Not implemented; sets Error to a NotImplementedException,
        /// or to the error found when the layer source is not a data table
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Error starts as NotImplementedException and becomes a SpatialVUException only when
            // the layer's data is not a DataTable; nothing is written either way.
            error = new System.NotImplementedException();
            try
            {
                if (!(lyr.Data is DataTable))
                    throw new SpatialVUException("Error while writing grid.  The layer source table must be a data table object.");
            }
            catch (Exception x) { error = x; }
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Returns an empty data table that reflects no more nor no less than
        /// the table schema that would be returned by a load 
        /// </summary>
        /// <returns></returns>
        public object LoadSchema()
        {
            // A geometry column and a double 'Z Value' column.
            return new DataTable()
            {
                Columns = { { "data", typeof(Geometry) }, { "Z Value", typeof(double) } }
            };
        }

        /// <summary>
        /// Indicates whether a cancel was requested
        /// </summary>
        public bool IsCancellationPending { get { if (worker == null) return false; return worker.CancellationPending; } }

        /// <summary>
        /// Nothing is cached by this loader
        /// </summary>
        public void ClearCacheing()
        {
        }

        string uiSaveConnectionString;
        /// <summary>
        /// Connection string required for the save method
        /// </summary>
        public string UISaveConnectionString { get { return uiSaveConnectionString; } set { uiSaveConnectionString = value; } }

        string uiSaveCommandText;
        /// <summary>
        /// Command text required for the save method
        /// </summary>
        public string UISaveCommandText { get { return uiSaveCommandText; } set { uiSaveCommandText = value; } }

        /// <summary>
        /// Gets whether the browse data option will work
        /// </summary>
        public bool CanBrowseData { get { return true; } }
    }
}
