/*
 * Loads a layer's data from one binary grid file into a GridZ and writes it back. Load does this
 * synchronously, while StartLoad does it on a BackgroundWorker and raises Loaded when the worker
 * completes. extractFileName builds the file path from the layer's mapped connection string and
 * substituted command text, and HasLoadableProjection and doLoad both call it; Save reuses
 * whichever path was computed last. Load, background loads and Save catch their exceptions and
 * store them in Error instead of throwing. A load filter script or dynamic loading is rejected
 * with a SpatialVUException before the file is opened.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Data;
using System.Diagnostics;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class SVUGridFileLayerLoader : ILayerLoader, IDisposable
    {

        /// <summary>
        /// The current worker. It is set to null when its completion is handled, and it is compared
        /// with the sender so that completions from replaced workers are ignored.
        /// </summary>
        BackgroundWorker bckGround;
        Layer lyr;
        private EventHandler loaded;
        private Exception error;
        private long elapsedMilliseconds;
        /// <summary>
        /// Only extractFileName sets this, so Save writes to the path from the last load or
        /// projection check.
        /// </summary>
        private string filePath;
        private string revConnectionString;
        private string revCommandText;
        public SVUGridFileLayerLoader()
        {
        }

        public string Name
        {
            get
            {
                return "SVU grid file";
            }
        }

        public Layer Layer
        {
            get
            {
                return lyr;

            }
            set
            {
                lyr = value;
            }
        }

        /// <summary>
        /// Computes the file path as a side effect. It then returns true when the layer already has
        /// projection text or a sibling .wkt file exists; for example, a grid at data/dem.bin is
        /// checked against data/dem.wkt.
        /// </summary>
        public bool HasLoadableProjection()
        {
            extractFileName(lyr);

            return lyr.ProjectionWKT != string.Empty || File.Exists(Path.ChangeExtension(filePath, "wkt"));
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void RefreshSource()
        {


        }

        public void StartLoad()
        {
            // Cancel only signals the old worker and does not wait, so the old worker may still be
            // running when the new one starts; the completed handler's sender check covers this.
            Cancel();
            error = null;
            elapsedMilliseconds = 0;
            if (bckGround != null)
            {
                bckGround.Dispose();
            }
            bckGround = new BackgroundWorker();
            bckGround.WorkerSupportsCancellation = true;

            bckGround.DoWork += new DoWorkEventHandler(bckGround_DoWork);
            bckGround.ProgressChanged += new ProgressChangedEventHandler(bckGround_ProgressChanged);
            bckGround.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bckGround_RunWorkerCompleted);
            bckGround.RunWorkerAsync(bckGround);
        }

        void bckGround_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A completion from a worker that has since been replaced is dropped, so only the
            // latest load raises Loaded.
            if (bckGround != sender)
            {
                return;
            }
            bckGround = null;
            if (loaded != null)
            {
                // Handlers receive the RunWorkerCompletedEventArgs. Its Error is always null
                // because DoWork catches every exception, so handlers must read this loader's
                // Error property instead.
                loaded(this, e);
            }
        }

        void bckGround_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        void bckGround_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // A thread's name can be set only once, so the thread is named after the layer only
            // when it has no name yet.
            if (System.Threading.Thread.CurrentThread.Name == null)
                System.Threading.Thread.CurrentThread.Name = "Dynamic load for layer " + lyr.Description;
            try
            {
                doLoad(worker, e);
                this.error = null;
            }
            catch (Exception ex)
            {
                this.error = ex;
                if (lyr != null)
                {
                    // After a failure the layer's covered bounds are reset, so the layer reports
                    // that it covers no area.
                    lyr.CurrentlyCoveredBounds = BoundingBox.Null;
                }
            }
        }

        public bool Busy
        {
            get
            {
                if (bckGround == null) return false;
                return bckGround.IsBusy;
            }
        }

        /// <summary>
        /// Adds and removes without a lock. Each pass computes the new delegate from a snapshot and
        /// retries when CompareExchange shows that another thread changed the field in the
        /// meantime.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler original;
                EventHandler comparand;
                do
                {
                    original = loaded;
                    var newValue = System.Delegate.Combine(original, value) as EventHandler;
                    comparand = System.Threading.Interlocked.CompareExchange(ref loaded, newValue, original);
                }
                while (comparand != original);
            }
            remove
            {
                EventHandler original;
                EventHandler comparand;
                do
                {
                    original = loaded;
                    var newValue = System.Delegate.Remove(original, value) as EventHandler;
                    comparand = System.Threading.Interlocked.CompareExchange(ref loaded, newValue, original);
                }
                while (comparand != original);
            }
        }

        public void Cancel()
        {
            if (bckGround == null) return;
            bckGround.CancelAsync();
        }

        public Exception Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
            }
        }



        public long ElapsedMilliseconds
        {
            get { return elapsedMilliseconds; }
        }

        /// <summary>
        /// Combines the layer's mapped connection string with its trimmed, substituted command text
        /// through GetFullFilePath.
        /// </summary>
        private void extractFileName(Layer lyr)
        {
            string cmd = lyr.SubstitutedCommandText().Trim();
            filePath = lyr.GetFullFilePath(lyr.MappedConnectionString, cmd);
        }

        private DataTable makeTable()
        {
            return new DataTable();
        }

        /// <summary>
        /// Neither parameter is read, so Load can pass nulls. The elapsed time is recorded only for
        /// loads that succeed, because the assignment comes last.
        /// </summary>
        private void doLoad(BackgroundWorker bckGround, DoWorkEventArgs e)
        {
            Stopwatch watch = Stopwatch.StartNew();
            if (!string.IsNullOrWhiteSpace(lyr.LoadFilterScript))
            {
                throw new SpatialVUException("Layer " + this.Name + " has a DynamicLoadScript but is not of a supported type");
            }

            GridZ grid = new GridZ();
        
            if (lyr.DynamicLoad)
            {
                throw new SpatialVUException("Grid file does not support dynamic loading");
            }

            extractFileName(lyr);

            // The using on the FileStream closes the file that the BinaryReader reads from.
            using (FileStream out2 = File.OpenRead(filePath))
            {
                BinaryReader r = new BinaryReader(out2);
                grid.Read(r);
            }

            // The layer's data is replaced only after the whole grid has been read, so a failed
            // read leaves the previous data in place.
            lyr.Data = grid; 
            elapsedMilliseconds = watch.ElapsedMilliseconds;
        }

        public void Load()
        {
            error = null;
            try
            {
                doLoad(null, null);
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }

        /// <summary>
        /// Ignores all three arguments. It overwrites the file at the path from the last
        /// extractFileName call and does nothing, leaving Error null, when the layer's data is not
        /// a GridZ.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            error = null;
            try
            {
                GridZ grid = lyr.Data as GridZ;
                if (grid == null)
                {
                    return;
                }
                using (FileStream file = File.Create(filePath))
                {
                    BinaryWriter w = new BinaryWriter(file);
                    grid.Write(w);
                    w.Flush();
                    file.Close();
                    

                }
               
                // The .wkt file is written only when the layer has projection text; otherwise any
                // existing .wkt file is left untouched.
                if (!string.IsNullOrWhiteSpace(lyr.ProjectionWKT))
                {
                    File.WriteAllText(Path.ChangeExtension(filePath, "wkt"), lyr.ProjectionWKT);
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }
        /// <summary>
        /// If not supported will always return null. Should only return null if the table no longer exists.
        /// </summary>
        public FieldList GetFieldList()
        {
            return null;
        }
        private void tryCloseTableStream(Layer p)
        {
            if (p != null)
            {
                object table = p.Data;
            }
        }
        public void ClearErrors()
        {
            error = null;
        }

        public object LoadSchema()
        {
            // Returns a table with no columns.
            return new DataTable();
        }
        public bool IsCancellationPending
        {
            get
            {
                // Returns false when no worker exists, including after a completed load has
                // cleared it.
                if (bckGround == null) return false;
                return bckGround.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
            
        }

        public string UISaveConnectionString
        {
            get { return revConnectionString; }
            set { revConnectionString = value; }
        }

        public string UISaveCommandText
        {
            get { return revCommandText; }
            set { revCommandText = value; }
        }
        public virtual void Dispose()
        {
        }

        public bool CanBrowseData
        {
            get
            {
                return true;
            }
        }
    }
}
