/*
 * Loads an HSF file into a layer as a one-column DataTable of geometries, either on a
 * BackgroundWorker through StartLoad or on the calling thread through Load. Both paths run the
 * private Load, which rejects load filters and dynamic loading, reads each geometry into a row of
 * the SHAPE column and records the elapsed time. StartLoad asks any running worker to cancel and
 * replaces it; the completion handler raises Loaded only for the current worker. Failures are kept
 * in Error instead of being thrown, and saving and projections aren't supported.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using BrireLix.Spatial.Hoops;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class HsfFileLayerLoader : ILayerLoader
    {
        public HsfFileLayerLoader() { }

        /// <summary>
        /// The current worker, or null before any StartLoad and once its completion has been
        /// handled; Busy and IsCancellationPending read false while it is null.
        /// </summary>
        private BackgroundWorker bw;
        private Layer layer;
        private EventHandler loadedEvent;
        private Exception error;
        /// <summary>
        /// 0 from StartLoad until a load finishes; then the milliseconds from the start of Load to
        /// assigning layer.Data.
        /// </summary>
        private Int64 sTime;
	    private String loadFilePath;

        private String sSaveConnectionString;
        private String sSaveCommandText;

        #region LayerLoader Members

        public String Name
        {
            get { return "hsf"; }
        }

        public Layer Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }

        public Boolean HasLoadableProjection()
        {
            // Always false, whatever projection the layer carries.
            return false;
        }

        public Boolean CanSave => false;

        public void RefreshSource()
        {
        }

        public void StartLoad()
        {
            // Only requests cancellation; the old worker keeps running and may still finish its
            // load.
            this.Cancel();

            sTime = 0;

            if (bw != null)
                bw.Dispose();

            bw = new BackgroundWorker();

            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_Event);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_Event);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_Event);
            bw.RunWorkerAsync(bw);
        }

        void bw_Event(Object sender, RunWorkerCompletedEventArgs ev)
        {
            // A completion from a replaced worker is ignored; bw is cleared before Loaded fires,
            // so handlers see Busy as false.
            if (bw == sender)
            {
                bw = null;

                if (loadedEvent != null)
                    loadedEvent(this, ev);
            }
        }
        void bw_Event(Object sender, ProgressChangedEventArgs ev)
        {
        }
        /// <summary>
        /// Whatever Load throws on the worker thread is stored in error instead of propagating.
        /// </summary>
        void bw_Event(Object sender, DoWorkEventArgs ev)
        {
            try
            {
                this.Load(layer);
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        public Boolean Busy
        {
            get
            {
                if (bw == null)
                    return false;

                return bw.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                loadedEvent = (EventHandler)Delegate.Combine(loadedEvent, value);
            }
            remove
            {
                loadedEvent = (EventHandler)Delegate.Remove(loadedEvent, value);
            }
        }

        public void Cancel()
        {
            if (bw == null)
                return;

            bw.CancelAsync();
        }

        public Exception Error
        {
            get
            {
                return error;
            }
            set
            {
                this.error = value;
            }
        }

        public Int64 ElapsedMilliseconds
        {
            get { return sTime; }
        }

        /// <summary>
        /// assumes layer.MappedConnectionString, layer.MappedCommandText are already updated correctly
        /// </summary>
        private void UpdateFilePath(Layer l)
        {
            loadFilePath = l.GetFullFilePath(l.MappedConnectionString, l.SubstitutedCommandText());
        }

        private void Load(Layer l)
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Tested before the path is resolved, so a layer with a filter script fails with this
            // message regardless of its file.
            if (!String.IsNullOrWhiteSpace(l.LoadFilterScript))
                throw new SpatialVUException("the " + this.Name + " layer type doesn't support loadfilters");

            UpdateFilePath(l);

            if (l.DynamicLoad)
            {
                throw new SpatialVUException("can't load " + this.Name + " layers dynamically.");
            }

            // The table layout here matches LoadSchema: a single SHAPE column of Geometry.
            DataTable dt = new DataTable();
            dt.Columns.Add("SHAPE", typeof(Geometry));

            // BeginLoadData turns off notifications, index maintenance and constraints while rows
            // are added in bulk; an HSF file with no geometries yields an empty table.
            dt.BeginLoadData();
            foreach (Geometry g in ImportExport.ReadHsf(loadFilePath))
            {
                dt.Rows.Add(g);
            }
            dt.EndLoadData();
            // Marks every added row Unchanged so the loaded data isn't reported as pending
            // additions.
            dt.AcceptChanges();

            l.Data = dt;

            sTime = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                this.Load(layer);
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Records NotImplementedException in Error rather than throwing, so callers must check
            // Error.
            this.error = new NotImplementedException();
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            this.error = null;
        }

        public object LoadSchema()
        {
            // An empty table with the same single SHAPE column that Load fills.
            return new DataTable { Columns = { { "SHAPE", typeof(Geometry) } } };
        }

        #endregion

        public Boolean IsCancellationPending
        {
            get
            {
                if (bw == null)
                    return false;

                return bw.CancellationPending;
            }
        }

        public void ClearCacheing() { }

        public string UISaveConnectionString
        {
            get { return sSaveConnectionString; }
            set { sSaveConnectionString = value; }
        }

        public string UISaveCommandText
        {
            get { return sSaveCommandText; }
            set { sSaveCommandText = value; }
        }

        public bool CanBrowseData
        {
            get { return true; }
        }

    }
}
