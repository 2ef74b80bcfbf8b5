/*
 * Loads a Surfer grid file into a layer as a GridZ, either on a BackgroundWorker through StartLoad
 * or on the calling thread through Load. Both paths run OnBWDo, which parses the layer's command
 * text into a file path and field names, loads the grid, and sets the layer's data and static
 * bounds from it. The background path serializes loads on loadLock and ignores both the work and
 * the completion of any worker that a later StartLoad has replaced. Failures on either path are
 * kept in Error rather than thrown.
 */
using System;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Controls;
using BrireLix.Spatial.VU.Drawing;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU.Maths;
using BrireLix.Spatial.VU.Shaping;
using BrireLix.Spatial.VU.FilesOfInterest;
using BrireLix.Spatial.VU.UI;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU.VeryEarlyUse;


namespace BrireLix.Spatial.LayerLoaders
{
    public class SurferGridLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Worker started by the latest StartLoad; OnBWStart and OnBWEnded ignore any other sender,
        /// and OnBWEnded sets it to null.
        /// </summary>
        private BackgroundWorker bw;
        private Layer layer;
        private EventHandler loaded;
        private Exception error;
        private long elapsedMilliseconds;
        private string fileName;
        /// <summary>
        /// Lower-cased names taken from the items after the first comma-separated item of the
        /// command text, rebuilt on every load.
        /// </summary>
        private List<string> fieldNames = new List<string>();
        private List<int> maxInstancesFilterFields = new List<int>();
        /// <summary>
        /// Held for the whole of a background load, so two workers never load at the same time.
        /// </summary>
        private readonly object loadLock = new object();

        private string uiSaveConnectionString;
        private string uiSaveCommandText;

        public SurferGridLayerLoader()
        {
        }

        #region ILayerLoader Members

        public string Name
        {
            get { return "SurferGrid"; }
        }

        public Layer Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public bool CanSave
        {
            get { return false; }
        }

        public void RefreshSource()
        {
            // do nothing
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        /// <summary>
        /// Requests cancellation of the previous worker and disposes it before creating the next
        /// one, which passes itself as the work argument.
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            elapsedMilliseconds = 0;

            if (bw != null)
            {
                bw.Dispose();
            }

            bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(OnBWStart);
            bw.ProgressChanged += new ProgressChangedEventHandler(OnBWProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBWEnded);
            bw.RunWorkerAsync(bw);
        }

        /// <summary>
        /// Only the current worker's completion clears bw and is forwarded to Loaded subscribers.
        /// </summary>
        void OnBWEnded(object sender, RunWorkerCompletedEventArgs e)
        {
            if (bw != sender)
            {
                return; // superceded
            }

            bw = null;

            if (loaded != null)
            {
                loaded(this, e);
            }
        }

        void OnBWProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }


        /// <summary>
        /// A worker that reaches the lock after StartLoad has replaced it returns without loading.
        /// error is cleared only after OnBWDo succeeds, so a failure stays in Error, and because it
        /// is not rethrown the completion arguments carry none.
        /// </summary>
        void OnBWStart(object sender, DoWorkEventArgs e)
        {
            lock (loadLock)
            {
                if (bw != sender)
                {
                    return; // superceded
                }

                try
                {
                    OnBWDo();
                    error = null;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }
        }

        /// <summary>
        /// True if busy
        /// </summary>
        public bool Busy
        {
            // Reports IsBusy of the current worker, and false once OnBWEnded has cleared it.
            get
            {
                if (bw == null)
                {
                    return false;
                }

                return bw.IsBusy;
            }
        }

        /// <summary>
        /// Same compare-and-swap retry as the tile loader, so concurrent subscriptions to Loaded
        /// are not lost.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler initialHandler = loaded;
                EventHandler computedHandler;

                do
                {
                    computedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Combine(computedHandler, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loaded, newHandler, computedHandler);
                } while (initialHandler != computedHandler);
            }
            remove
            {
                EventHandler initialHandler = loaded;
                EventHandler computedHandler;

                do
                {
                    computedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Remove(computedHandler, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loaded, newHandler, computedHandler);
                } while (initialHandler != computedHandler);
            }
        }

        /// <summary>
        /// Cancel any load/save sequence
        /// </summary>
        public void Cancel()
        {
            // Only sets the cancellation request on the current worker; with no worker nothing
            // happens.
            if (bw == null)
            {
                return;
            }
            bw.CancelAsync();
        }

        public Exception Error
        {
            get { return error; }
            set { error = value; }

        }

        public long ElapsedMilliseconds
        {
            get { return this.elapsedMilliseconds; }
        }

        /// <summary>
        /// Splits the substituted command text on commas: the first item is resolved into a full
        /// path against the mapped connection string, and the rest become trimmed, lower-cased
        /// field names. Example: "survey.grd, Depth ,Temp" gives the full path for "survey.grd" and
        /// the names depth and temp.
        /// </summary>
        private void ExtractDetailsFromLayer(Layer layer)
        {
            var parameters = layer.SubstitutedCommandText().Trim().Split(new char[] { ',' });
            fileName = layer.GetFullFilePath(layer.MappedConnectionString, parameters[0]);

            fieldNames.Clear();
            for (int i = 1; i < parameters.Length; i++)
            {
                fieldNames.Add(parameters[i].Trim().ToLower());
            }
        }

        /// <summary>
        /// The elapsed time is recorded only when the grid loads and is assigned; after an
        /// exception the value stays as StartLoad reset it or as an earlier load left it.
        /// </summary>
        private void OnBWDo()
        {
            // measure how long it takes
            var sw = Stopwatch.StartNew();

            // now load the data
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
                throw new SpatialVUException("Load Filters not supported for " + this.Name + "! Contact BrireLix for other snap on components you may need.");
            }

            this.ExtractDetailsFromLayer(layer);

            GridZ data = GridZ.LoadSurferGRD(this.fileName);

            // The grid replaces the layer's data, and the grid's own bounds become the static
            // bounds.
            layer.Data = data;
            layer.StaticBounds = data.Bounds();

            this.elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Syncronously load the layer
        /// </summary>
        public void Load()
        {
            try
            {
                // Runs on the calling thread without taking loadLock or checking the current
                // worker.
                OnBWDo();
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        /// <summary>
        /// CanSave is false. error starts as NotImplementedException and is replaced by a
        /// SpatialVUException only when the layer's data is not a DataTable; a DataTable leaves the
        /// NotImplementedException in place.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            error = new NotImplementedException();
            try
            {
                if (!(layer.Data is DataTable))
                {
                    throw new SpatialVUException("Must be a DataTable");
                }
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        public FieldList GetFieldList()
        {
            return null; // use default
        }

        /// <summary>
        /// cleat any load error
        /// </summary>
        public void ClearErrors()
        {
            error = null;
        }

        public object LoadSchema()
        {
            // Schema of a geometry column paired with a double Z value, returned as a new empty
            // table on each call.
            return new DataTable() { Columns = { { "Data", typeof(Geometry) }, { "Z", typeof(double) } } };
        }

        /// <summary>
        /// False when no worker exists, which includes after completion and during a synchronous
        /// Load.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (bw == null)
                {
                    return false;
                }

                return bw.CancellationPending;
            }
        }

        /// <summary>
        /// Clear any local short term caches - used for big data sources such as web and tile type layers
        /// </summary>
        public void ClearCacheing()
        {
            //do nothing
        }

        // This is the connection string to use when trying to save 
        // items to a database from the VU user interface.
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

        // This is the command text to use at the same time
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
        public bool CanBrowseData
        {
            get { return true; }
        }
        #endregion
    }
}
