/*
 * Loads a GPX file into a layer's data table, either on a BackgroundWorker through StartLoad or on
 * the calling thread through Load. StartLoad replaces any running worker, and the loader then
 * ignores that older worker: its completion raises no Loaded event, and its data and error are
 * discarded. The worker's DoWork records itself in a thread-static field so the shared private
 * Load can check, under loadLock, whether it is still the current worker before assigning
 * layer.Data and the timing. Error and ElapsedMilliseconds report the outcome instead of
 * exceptions escaping.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using BrireLix.Spatial.GPX;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class GpxLayerLoader : ILayerLoader
    {
        public GpxLayerLoader()
        {

        }

        /// <summary>
        /// The current worker, or null when none has started or once the current worker's
        /// completion has been handled; the handlers compare it by reference to tell the current
        /// worker from one that has been replaced.
        /// </summary>
        private BackgroundWorker bw;
        private Layer layer;
        private EventHandler loadedEvent;
        private Exception error;
        /// <summary>
        /// Stays 0 from StartLoad until a load that is still current assigns its data, and then
        /// holds the milliseconds from the start of Load to that assignment, including parsing.
        /// </summary>
        private Int64 sTime;
        private String loadFilePath;
        /// <summary>
        /// Guards replacing bw and the worker's writes of layer.Data, sTime and error, so a
        /// replaced worker can't write after it is checked.
        /// </summary>
        private readonly Object loadLock = new Object();
        /// <summary>
        /// Each thread has its own copy; it is non-null only while DoWork runs on that thread, so a
        /// synchronous Load() sees null and always writes its result.
        /// </summary>
        [ThreadStatic]
        private static BackgroundWorker loadingWorker;

        private String sSaveConnectionString;
        private String sSaveCommandText;

        #region LayerLoader Members

        public string Name
        {
            get { return "gpx"; }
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

        public void RefreshSource()
        {
        }
        public Boolean HasLoadableProjection()
        {
            // Needs Layer to be set first; true only when the layer carries non-blank projection
            // WKT.
            return !String.IsNullOrWhiteSpace(layer.ProjectionWKT);
        }
        public void StartLoad()
        {
            // CancelAsync only sets a flag, so the previous worker may still be running when it is
            // replaced below.
            this.Cancel();

            sTime = 0;

            // Disposing the old worker does not stop its DoWork, but once superseded it no longer
            // writes layer.Data or error.
            if (bw != null)
                bw.Dispose();

            lock (loadLock)
                bw = new BackgroundWorker();

            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_Event);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_Event);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_Event);
            // The worker passes itself as the argument, but DoWork identifies itself through
            // sender.
            bw.RunWorkerAsync(bw);
        }

        void bw_Event(Object sender, RunWorkerCompletedEventArgs ev)
        {
            // Raises Loaded only for the latest StartLoad; clearing bw first means Busy reads
            // false inside Loaded handlers.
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
        void bw_Event(Object sender, DoWorkEventArgs ev)
        {
            loadingWorker = (BackgroundWorker)sender;
            try
            {
                this.Load(layer);
                lock (loadLock) { if (bw == sender) error = null; }
            }
            catch (Exception e)
            {
                lock (loadLock) { if (bw == sender) error = e; }
            }
            finally
            {
                // Cleared so a pooled thread reused later doesn't appear to be running this
                // worker.
                loadingWorker = null;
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

            // Checked before the path is resolved, so a layer with a filter script fails with this
            // message even if the file is missing.
            if (!String.IsNullOrWhiteSpace(l.LoadFilterScript))
                throw new SpatialVUException("the " + this.Name + " layer type doesn't support loadfilters");

            UpdateFilePath(l);

            if (l.DynamicLoad)
            {
                throw new SpatialVUException("can't load " + this.Name + " layers dynamically.");
            }

            GPXLib gpxLib = new GPXLib();
            gpxLib.LoadFromFile(loadFilePath);

            var data = gpxLib.LoadIntoTable();

            lock (loadLock)
            {
                // A replaced worker returns here without touching layer.Data or sTime; the parse
                // work is discarded.
                if (loadingWorker != null && loadingWorker != bw)
                    return;

                l.Data = data;

                sTime = sw.ElapsedMilliseconds;
            }
        }

        public void Load()
        {
            try
            {
                this.Load(layer);
                // On this synchronous path error is written without loadLock.
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        /// <summary>
        /// Doesn't throw; the caller has to read Error to see that nothing was saved.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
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
        public bool CanSave => true;

        public object LoadSchema()
        {
            return GPXLib.TableSchema();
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
