/*
 * Builds one table row per triangle record from two files: a triangle file and a separate point
 * file. Each triangle's three one-based vertex numbers are looked up in the point file and become
 * a one-facet TinZ in the Geom column, next to the triangle record's other columns. StartLoad runs
 * LoadString on a BackgroundWorker and Load runs it directly. In both cases ReadConnection first
 * sets the two file paths, and LoadStringAsTable then reads both files. The open point accessor
 * and its coordinate ordinals are kept in fields so that ReadPoint can use them inside the
 * triangle loop. LoadAsTable does the same read for explicit paths through one shared static
 * instance.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// This class is used to load Datamine wireframe files.
    /// Note: if these are large files, then things can slow down as the BackgroundWorker thread loads
    /// the data, but then the VectorU3DControl thread has to render it. There is a mechanism where the
    /// control will move terrain into a "Client" (running on another thread), leaving the client able to
    /// load another, but the client is limited to the number of available threads. For really large problems
    /// (a few million vertices), you'd need to create lots of clients, but on many machines this would
    /// then exhaust the threads you have available. It would be best to figure out some way of decimating
    /// the Wireframe in this case.
	/// </summary>
	public class DatamineWireframeFileLayerLoader: ILayerLoader
	{
		#region Variables
		/// <summary>
		/// Holds the worker for the current background load. It is set back to null on completion,
		/// after which Busy and IsCancellationPending report false.
		/// </summary>
		private BackgroundWorker bw;
		private Layer layer;
        private EventHandler loaded;
        private Exception error;
        private long elapsedMilliseconds;

        /// <summary>
        /// Set by ReadConnection, or directly by LoadAsTable: the point file and the triangle file.
        /// </summary>
        private string fileNamePoints;
        private string fileNameTriangles;
        /// <summary>
        /// The point file while LoadStringAsTable runs. ReadPoint reads from it, and the using
        /// block that opens it also disposes it once the triangle loop is done.
        /// </summary>
        private DatamineAccessor dtp;

        /// <summary>
        /// Ordinals of the coordinate columns in the point file, set by LoadStringAsTable. They
        /// stay -1 when the point file has no such column.
        /// </summary>
        private int pointXEastingColIndex = -1;
        private int pointYNorthingColIndex = -1;
        private int pointZLevelColIndex = -1;

        private string uiSaveConnectionString;
        private string uiSaveCommandText;

        /// <summary>
        /// The worker that a per-load instance created by Bw_DoWork runs on; null otherwise.
        /// </summary>
        private BackgroundWorker runWorker;

        #endregion Variables

        #region Static methods
        // Reusable instance for static method
        private static DatamineWireframeFileLayerLoader staticLoader;
        private static readonly object staticLoaderLock = new object();
        // Guards cancellation against storing a worker's result
        private static readonly object resultLock = new object();
        #endregion

        #region Constructor
        public DatamineWireframeFileLayerLoader()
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
                // This value also appears in the exception message when a LoadFilterScript is set.
                return "path";
            }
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


        public bool CanSave { get { return false; } }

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
        /// Creates the background worker process used to load the layer
        /// </summary>
        public void StartLoad()
        {
            // Any earlier worker is asked to stop and is disposed. Its completion is ignored
            // because Bw_RunWorkerCompleted checks the sender against the new bw.
            this.Cancel();

            this.elapsedMilliseconds = 0l;

            if (this.bw != null)
                this.bw.Dispose();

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

            // Cleared before Loaded is raised, so Busy already reports false inside the Loaded
            // handlers.
            this.bw = null;

            if (loaded != null)
                loaded(this, e);
        }

        private void Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // LoadString builds the triangle table here. Failures are stored in Error, so the
            // worker always completes normally and handlers need to read Error.
            // Each worker reads through its own instance, so an earlier worker that is still
            // running keeps its own paths, point accessor and ordinals.
            DatamineWireframeFileLayerLoader run = new DatamineWireframeFileLayerLoader();
            run.runWorker = (BackgroundWorker)sender;
            Exception runError = null;
            try
            {
                run.LoadString(this.layer);
            }
            catch (Exception ex)
            {
                runError = ex;
            }
            lock (resultLock)
            {
                if (run.runWorker.CancellationPending)
                    return;
                this.error = runError;
                this.elapsedMilliseconds = run.elapsedMilliseconds;
            }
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

            // Only sets the flag exposed by IsCancellationPending. The triangle loop checks it
            // and stops, leaving Layer.Data and Error as they were.
            lock (resultLock)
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

        /// <summary>
        /// Sets up the filename
        /// </summary>
        /// <param name="l"></param>
        private void ReadConnection(Layer l)
        {
            // The command text must have exactly two comma-separated items, point file first, each
            // resolved against the mapped connection string. "pts.dm, tr.dm" passes; a single item
            // or three items throw a SpatialVUException.
            string[] connStr = l.SubstitutedCommandText().Trim().Split(new char[] { ',' });
            if (connStr == null || connStr.Length != 2)
                throw new SpatialVUException("No connection to Datamine file: there should be two field names specified separated by a comma");
            fileNamePoints = l.GetFullFilePath(l.MappedConnectionString.Trim(), connStr[0].Trim());
            fileNameTriangles = l.GetFullFilePath(l.MappedConnectionString.Trim(), connStr[1].Trim());
        }

        private SPoint3D ReadPoint(int rowNumber1)
        {
            System.Data.DataRow dataRow;
            object east; object north; object level;
            dtp.RecordNumber = rowNumber1 - 1;
            dataRow = dtp.CurrentRow;
            east = dataRow[pointXEastingColIndex];
            north = dataRow[pointYNorthingColIndex];
            level = dataRow[pointZLevelColIndex];
            return new SPoint3D(Convert.ToDouble(east), Convert.ToDouble(north), Convert.ToDouble(level));
        }

        private DataTable Empty()
        {
            DataTable t = new DataTable();
            return t;
        }

        /// <summary>
        /// Read a datamine wireframe file>
        /// </summary>
        /// <param name="l"></param>
        private void LoadString(Layer l)
        {
            Stopwatch sw = Stopwatch.StartNew();

            if (!string.IsNullOrWhiteSpace(l.LoadFilterScript))
                throw new SpatialVUException("Layer uses a " + this.Name + " and a LoadFilterScript");

            // Must run before LoadStringAsTable, which reads only the fileNamePoints and
            // fileNameTriangles fields.
            ReadConnection(l);

            // Layer.Data is assigned only after both files were read in full; any exception leaves
            // it unchanged.
            DataTable t = LoadStringAsTable();

            lock (resultLock)
            {
                if (this.runWorker != null && this.runWorker.CancellationPending)
                    throw new OperationCanceledException();
                l.Data = t;
            }
            this.elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        private DataTable LoadStringAsTable()
        {
            DataTable t = Empty();

            int ctrColEasting, ctrColNorthing, ctrColLevel;

            // Assigning dtp in the using header keeps the point file open for the whole triangle
            // loop, which ReadPoint needs.
            using (this.dtp = new DatamineAccessor())
            {
                this.dtp.Open(fileNamePoints, true);
                // Only the coordinate ordinals are taken from the point file; none of its other
                // columns reach the result.
                foreach (DataColumn c in dtp.DataTable.Columns)
                {
                    if ((string.Compare(c.ColumnName, "XEasting", true) == 0))
                    {
                        this.pointXEastingColIndex = c.Ordinal;
                    }
                    else if (string.Compare(c.ColumnName, "YNorthing", true) == 0)
                    {
                        this.pointYNorthingColIndex = c.Ordinal;
                    }
                    else if (string.Compare(c.ColumnName, "ZLevel", true) == 0)
                    {
                        this.pointZLevelColIndex = c.Ordinal;
                    }
                }

                using (DatamineAccessor dtt = new DatamineAccessor())
                {
                    dtt.Open(fileNameTriangles, true);
                    t.Columns.Add("Geom", typeof(Geometry));

                    // These counters are reused to hold the Vertex1, Vertex2 and Vertex3 ordinals,
                    // which is what the error message below refers to.
                    ctrColEasting = -1;
                    ctrColNorthing = -1;
                    ctrColLevel = -1;
                    int ctrColStatus = -1;
                    // Both the colour column and a feature column set ctrColStatus. When a file
                    // has both, the one that comes later in column order supplies the colour. Both
                    // are still copied as ordinary columns.
                    foreach (DataColumn c in dtt.DataTable.Columns)
                    {
                        if (string.Compare(c.ColumnName, "Vertex1", true) == 0)
                        {
                            ctrColEasting = c.Ordinal;
                        }
                        else if (string.Compare(c.ColumnName, "Vertex2", true) == 0)
                        {
                            ctrColNorthing = c.Ordinal;
                        }
                        else if (string.Compare(c.ColumnName, "Vertex3", true) == 0)
                        {
                            ctrColLevel = c.Ordinal;
                        }
                        else if (string.Compare(c.ColumnName, DatamineColours.DefaultDatamineCommonColourFieldName, true) == 0)
                        {
                            ctrColStatus = c.Ordinal;
                            t.Columns.Add(c.ColumnName, c.DataType);
                        }
                        else if (string.Compare(c.ColumnName, "feature", true) == 0)
                        {
                            ctrColStatus = c.Ordinal;
                            t.Columns.Add(c.ColumnName, c.DataType);
                        }
                        else
                        {
                            t.Columns.Add(c.ColumnName, c.DataType);
                        }
                    }
                    if (ctrColEasting == -1 || ctrColNorthing == -1 || ctrColLevel == -1)
                        throw new SpatialVUException("Easting, Northing, or Level column not found in Datamine wireframe filename");


                    Object[] row;
                    // One buffer is reused for every record. Rows.Add copies its values, so the
                    // next record does not overwrite earlier rows.
                    row = new Object[t.Columns.Count];
                    TinZ current;

                    t.BeginLoadData();

                    for (int rowIndex = 0; rowIndex < dtt.RecordCount; rowIndex++)
                    {
                        if (this.runWorker != null && this.runWorker.CancellationPending)
                            throw new OperationCanceledException();
                        DataRow dataRow;
                        Object vertexAddress1; Object vertexAddress2; Object vertexAddress3;
                        dtt.RecordNumber = rowIndex;
                        dataRow = dtt.CurrentRow;
                        vertexAddress1 = dataRow[ctrColEasting];
                        vertexAddress2 = dataRow[ctrColNorthing];
                        vertexAddress3 = dataRow[ctrColLevel];
                        // A record with any missing vertex number still produces a row, holding an
                        // empty Geometry and no colour, so triangle records and output rows stay
                        // one to one.
                        if (vertexAddress1 == DBNull.Value || vertexAddress2 == DBNull.Value || vertexAddress3 == DBNull.Value)
                        {
                            row[0] = new Geometry();
                        }
                        else
                        {
                            // Each record gets its own TinZ, so a wireframe becomes many one-facet
                            // surfaces rather than one shared mesh.
                            current = new TinZ();
                            int i1 = Convert.ToInt32(vertexAddress1);
                            int i2 = Convert.ToInt32(vertexAddress2);
                            int i3 = Convert.ToInt32(vertexAddress3);
                            // A zero or negative vertex number leaves the TinZ with no vertices or
                            // facet. It is still coloured and stored in row[0].
                            if (i1 >= 1 && i2 >= 1 && i3 >= 1)  // It's one-based in file
                            {
                                TinZ.Vertex v1 = current.AddVertex(ReadPoint(i1));
                                TinZ.Vertex v2 = current.AddVertex(ReadPoint(i2));
                                TinZ.Vertex v3 = current.AddVertex(ReadPoint(i3));
                                // A facet is added only when the three vertices returned by
                                // AddVertex compare unequal. Otherwise the TinZ keeps its vertices
                                // without a facet.
                                if (v1 != v2 && v2 != v3 && v3 != v1)
                                    current.AddFacet(v1, v2, v3);
                            }
                            // The colour comes from the colour or feature column. A missing value
                            // becomes 1, and Lookup turns the number into render attributes.
                            if (ctrColStatus != -1)
                            {
                                Object statusColumn = dataRow[ctrColStatus];
                                if (statusColumn == DBNull.Value || statusColumn == null)
                                    statusColumn = 1; // Safest default in Datamine
                                int datamineColour = Convert.ToInt32(statusColumn);
                                current.SourceRenderAttributes = DatamineColours.Lookup(datamineColour);
                            }

                            row[0] = current;
                        }
                        // Copies every column except the three vertex columns into slot 1 onward,
                        // in file order, which is the order they were added to t. This is done
                        // even for records with missing vertices.
                        int j = 1;
                        for (int i1 = 0; i1 < dtt.DataTable.Columns.Count; i1++)
                        {
                            if (i1 != ctrColEasting && i1 != ctrColNorthing && i1 != ctrColLevel)
                            {
                                row[j] = dataRow[i1];
                                j++;
                            }
                        }
                        t.Rows.Add(row);
                    }
                    dtt.Close();
                }
                // The point file is closed only after the triangle loop, because ReadPoint reads
                // from it for every triangle.
                this.dtp.Close();
            }

            // EndLoadData brings back the notifications and constraint checks turned off by
            // BeginLoadData, and AcceptChanges marks every row as unchanged.
            t.EndLoadData();
            t.AcceptChanges();
            return t;
        }

        /// <summary>
        /// Loads from explicit paths without a Layer, so there is no LoadFilterScript check, no
        /// timing and no Layer.Data assignment. Exceptions reach the caller instead of Error.
        /// </summary>
        public static DataTable LoadAsTable(string pointPath, string trianglePath)
        {
            lock (staticLoaderLock)
            {
                if (DatamineWireframeFileLayerLoader.staticLoader == null)
                    DatamineWireframeFileLayerLoader.staticLoader = new DatamineWireframeFileLayerLoader();
                staticLoader.fileNamePoints = pointPath;
                staticLoader.fileNameTriangles = trianglePath;
                return staticLoader.LoadStringAsTable();
            }
        }


        /// <summary>
        /// Runs the same read on the caller's thread with the same error capture. It does not touch
        /// bw or raise Loaded.
        /// </summary>
        public void Load()
        {
            try
            {
                this.LoadString(this.layer);
                this.error = null;
            }
            catch (Exception ex)
            {
                this.error = ex;
            }
        }


        /// <summary>
        /// Not implemented; and this is never likely to be implemented since
        /// we never set Datamine wireframe files to editable.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            this.error = new NotImplementedException();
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
        /// ReadConnection still enforces the two-item command text, but only the triangle file is
        /// opened. The result has no rows: Geom plus every column except Vertex1, Vertex2 and
        /// Vertex3.
        /// </summary>
        public object LoadSchema()
        {
            DataTable t = new DataTable();
            ReadConnection(this.layer);

            using (DatamineAccessor dt = new DatamineAccessor())
            {
                dt.Open(fileNameTriangles, true);
                t.Columns.Add("Geom", typeof(Geometry));

                foreach (DataColumn c in dt.DataTable.Columns)
                {
                    if ((string.Compare(c.ColumnName, "Vertex1", true) == 0))
                    {
                    }
                    else if (string.Compare(c.ColumnName, "Vertex2", true) == 0)
                    {
                    }
                    else if (string.Compare(c.ColumnName, "Vertex3", true) == 0)
                    {
                    }
                    else
                    {
                        t.Columns.Add(c.ColumnName, c.DataType);
                    }
                }
            }
            return t;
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
        /// Force the cache to save out to the disk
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
