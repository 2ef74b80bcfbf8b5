/*
 * Reads a Wavefront OBJ mesh with an OBJ reader library and hands it to the layer as a TinZ inside
 * a DataTable with one row and one column. StartLoad runs PerformLoad on a fresh BackgroundWorker
 * and reports through Loaded and Error, while Load does the same work on the caller's thread.
 * Background loads are serialized by a lock. The file path passes through the objFileName field,
 * which LoadObjFile sets just before PerformLoad reads it. Saving is not supported.
 */
using JeremyAnsel.Media.WavefrontObj;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

namespace BrireLix.Spatial.LayerLoaders
{
    public class ObjFileLayerLoader : ILayerLoader
    {
        private BackgroundWorker backgroundWorker;
        private Layer layer;
        private EventHandler loadedEvent;
        private Exception error;
        /// <summary>
        /// Held for the whole of a background load, so a new worker started by StartLoad waits for
        /// the one it replaced.
        /// </summary>
        private readonly object loadLock = new object();
        private long elapsedMilliseconds;
        private string _LayerLoader_UISaveConnectionString;
        private string _LayerLoader_UISaveCommandText;

        /// <summary>
        /// Full path of the file to read; LoadObjFile sets it and PerformLoad reads it right after.
        /// </summary>
        private string objFileName;

        public ObjFileLayerLoader()
        {
        }

        #region ILayerLoader Members

        public string Name => "Obj File";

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
        /// A replaced worker's completion is dropped so Loaded reports only the newest load. A
        /// worker that found its cancellation before starting reaches this handler with Cancelled
        /// set, and listeners receive that in the args.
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

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Loads run one at a time, and a load cancelled while waiting does not start.
            lock (loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                try
                {
                    PerformLoad(layer);
                    // Every worker that gets past the cancellation check writes Error here, so the
                    // last one to finish sets it.
                    error = null;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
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
        /// Only raises the worker's flag. A load still waiting on the lock then skips its work, but
        /// a load already reading the file runs to the end.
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
        /// Resolves the file path from the layer's connection string and command text; the file
        /// itself is not read here.
        /// </summary>
        private void LoadObjFile(Layer l)
        {
            objFileName = l.GetFullFilePath(l.MappedConnectionString, l.SubstitutedCommandText());
        }

        /// <summary>
        /// The checks run in the order filter, path, dynamic loading, so a layer with both a filter
        /// and dynamic loading reports the filter. The layer's data is replaced only after the
        /// whole mesh has been built.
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

            ObjFile obj;

            obj = ObjFile.FromFile(objFileName);

            TinZ tin;
            tin = new TinZ();

            // The box starts empty and grows with each vertex, so a file without vertices leaves
            // it empty.
            BoundingBox b;
            b = new BoundingBox() { Empty = true };

            for (int i = 0; i < obj.Vertices.Count; i++)
            {
                ObjVertex v;
                v = obj.Vertices[i];
                
                b.UnionWithSPoint3D(new SPoint3D(v.Position.X, v.Position.Y, v.Position.Z));

                // Vertices keep the file's order, which the facet indices below depend on.
                tin.Vertices.AddNoCheck(new SPoint3D(v.Position.X, v.Position.Y, v.Position.Z));
            }

            tin.Vertices.Bounds = b;

            // A face with fewer than three corners yields no facet, because the inner loop needs k
            // + 1 to be below the corner count.
            foreach (ObjFace f in obj.Faces)
            {
                // OBJ vertex indices start at 1 and the TinZ facets use 0-based positions, so for
                // example face "1 2 3" becomes facet 0,1,2. A face of more corners is fanned from
                // its first corner, so "1 2 3 4" gives facets 0,1,2 and 0,2,3.
                for (int k = 1; k + 1 < f.Vertices.Count; k++)
                    tin.AddFacet(f.Vertices[0].Vertex - 1, f.Vertices[k].Vertex - 1, f.Vertices[k + 1].Vertex - 1);
            }

            DataTable dt;
            dt = new DataTable();
            // The single Geometry column holds the whole mesh in one row, the same shape
            // LoadSchema reports.
            dt.Columns.Add("Geometry", typeof(Geometry));

            dt.BeginLoadData();
            dt.Rows.Add(new object[] { tin });
            dt.EndLoadData();

            // Leaves the row unchanged, so the loaded mesh does not count as an edit.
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
        /// Nothing is written; the call only sets Error, in line with CanSave being false.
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

        /// <summary>
        /// Returns the column layout without opening the file.
        /// </summary>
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
