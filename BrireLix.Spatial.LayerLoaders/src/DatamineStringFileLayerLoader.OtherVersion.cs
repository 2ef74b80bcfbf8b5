/*
 * Turns a file with one row per point into a table with one row per line. Consecutive points that
 * share the same String value become one LineStringZ in the Geom column, and the row also keeps
 * the other column values from that line's first point. StartLoad runs LoadString on a
 * BackgroundWorker and Load runs it directly. Both store any exception in Error instead of
 * throwing, and a successful read replaces Layer.Data. Each load calls ReadConnection first,
 * because it fills the shared fileName and usedColumns fields from the layer's command text.
 * LoadSchema opens the same file only to build an empty table with the same kind of layout.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// This class is used to load Datamine string files.
    /// Note: if these are large files, then things can slow down as the BackgroundWorker thread loads
    /// the data, but then the VectorU3DControl thread has to render it. There is a mechanism where the
    /// control will move terrain into a "Client" (running on another thread), leaving the client able to
    /// load another, but the client is limited to the number of available threads. For really large problems
    /// (a few million vertices), you'd need to create lots of clients, but on many machines this would
    /// then exhaust the threads you have available. It would be best to figure out some way of decimating
    /// the string in this case.
    /// Datamine string files originally had a column for each point, but this is no longer the case; now it's
    /// one row per point, without size constraints. Only needed columns are loaded into memory, so using a 
    /// DatamineString file with many columns is not going to be slow at loading.
	/// </summary>
	public class DatamineStringFileLayerLoader: ILayerLoader
	{
		#region Variables
		/// <summary>
		/// Holds the worker for the current background load. Bw_RunWorkerCompleted sets it back to
		/// null, and Busy and IsCancellationPending then report false.
		/// </summary>
		private BackgroundWorker bw;
		private Layer layer;
        private EventHandler loaded;
        /// <summary>
        /// Holds the last load or save exception. A successful load clears it, and so does
        /// ClearErrors. It is never thrown to the caller.
        /// </summary>
        private Exception error;
        private long elapsedMilliseconds;
        private readonly object loadLock = new object();

        /// <summary>
        /// Set by ReadConnection: the resolved file path, and the lower-cased column names that
        /// LoadString hands to the accessor as UsedColumns.
        /// </summary>
        private string fileName;
        private List<string> usedColumns = new List<String>();

        private string uiSaveConnectionString;
        private string uiSaveCommandText;
		#endregion Variables
		#region Constructor
		public DatamineStringFileLayerLoader()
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
                return "DatamineStringFileLayerLoader";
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
        public bool HasLoadableProjection()
        {
            return false;
        }


        public bool CanSave { get { return false; } }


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
            // Any earlier worker is only asked to stop and is then disposed. Its completion event
            // is ignored because Bw_RunWorkerCompleted checks the sender against the new bw.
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

            // The worker is passed as its own argument, but Bw_DoWork does not read it; it loads
            // from the layer field instead.
            this.bw.RunWorkerAsync(this.bw);
        }

        // Called after the Background worker process has completed
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Check this is the current Async Worker (could be an old one after Begin has been called lots of times)
            if (this.bw != sender)
                return;

            // Clearing the field before raising Loaded makes Busy already report false inside the
            // Loaded handlers.
            this.bw = null;

            // Handlers get the RunWorkerCompletedEventArgs. Bw_DoWork catches every exception, so
            // its Error stays null, and handlers need to read this loader's Error property
            // instead.
            if (loaded != null)
                loaded(this, e);
        }

        private void Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Failures are stored rather than rethrown, so the worker always completes normally
            // and Error carries the outcome.
            lock (this.loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                    return;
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

            // CancelAsync only sets the flag that IsCancellationPending exposes. The point loop in
            // LoadString does not read that flag.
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
            // The command text is a comma-separated list. The first item is the file name,
            // resolved against the mapped connection string, and the rest are column names. For
            // example, "pts.dm, XEasting, String" gives file pts.dm and used columns xeasting and
            // string.
            string[] connStr = l.SubstitutedCommandText().Trim().Split(new char[] { ',' });
            fileName = l.GetFullFilePath(l.MappedConnectionString.Trim(), connStr[0].Trim());
            usedColumns.Clear();
            for (int i = 1; i < connStr.Length; i++)
                usedColumns.Add(connStr[i].Trim().ToLower());
        }

        private DataTable Empty()
        {
            DataTable t = new DataTable();
            return t;
        }

        /// <summary>
        /// Read a datamine string file>
        /// </summary>
        /// <param name="l"></param>
        private void LoadString(Layer l)
        {
            Stopwatch sw = Stopwatch.StartNew();
            DataTable t;
            int ctrColEasting, ctrColNorthing, ctrColLevel, ctrColString, ctrColStatus;

            // A load filter script is rejected with an exception rather than ignored.
            if (!string.IsNullOrWhiteSpace(l.LoadFilterScript))
                throw new SpatialVUException("Layer uses a " + this.Name + " and a LoadFilterScript");

            t = Empty();
            this.ReadConnection(l);

            using (DatamineAccessor dt = new DatamineAccessor())
            {
                dt.UsedColumns = usedColumns;
                dt.Open(fileName, true);
                // Geom is always column 0, which row[0] relies on. XEasting, YNorthing and ZLevel
                // are never added to t, so the table has fewer columns than the file.
                t.Columns.Add("Geom", typeof(Geometry));

                ctrColEasting = -1;
                ctrColNorthing = -1;
                ctrColLevel = -1;
                ctrColString = -1;
                ctrColStatus = -1;

                // Names are matched case-insensitively, and only the first XEasting, YNorthing,
                // ZLevel or String column is used. The colour column, if present, is noted in
                // ctrColStatus and also copied as an ordinary column.
                foreach (DataColumn c in dt.DataTable.Columns)
                {
                    if ((string.Compare(c.ColumnName, "XEasting", true) == 0))
                    {
                        if (ctrColEasting == -1) 
                            ctrColEasting = c.Ordinal;
                    }
                    else if (string.Compare(c.ColumnName, "YNorthing", true) == 0)
                    {
                        if (ctrColNorthing == -1)
                            ctrColNorthing = c.Ordinal;
                    }
                    else if (string.Compare(c.ColumnName, "ZLevel", true) == 0)
                    {
                        if (ctrColLevel == -1)
                            ctrColLevel = c.Ordinal;
                    }
                    else if (string.Compare(c.ColumnName, "String", true) == 0)
                    {
                        if (ctrColString == -1)
                            ctrColString = c.Ordinal;

                        t.Columns.Add(c.ColumnName, c.DataType);
                    }
                    else if (string.Compare(c.ColumnName, DatamineColours.DefaultDatamineCommonColourFieldName, true) == 0)
                    {
                        ctrColStatus = c.Ordinal;
                        t.Columns.Add(c.ColumnName, c.DataType);
                    }
                    else
                    {
                        t.Columns.Add(c.ColumnName, c.DataType);
                    }
                }
                // String is required as well as the three coordinates, because a change in its
                // value is what ends one line and starts the next.
                if (ctrColEasting == -1 || ctrColNorthing == -1 || ctrColLevel == -1 || ctrColString == -1)
                    throw new SpatialVUException("Easting, Northing, Level, or String column not found in Datamine file");


                Object[] row;
                // One buffer is reused for every output row. Rows.Add copies its values into a new
                // DataRow, so overwriting the buffer for the next line leaves rows already added
                // unchanged.
                row = new Object[t.Columns.Count];
                // Starting from Double.MaxValue makes the first valid point begin a new line.
                double prevString = Double.MaxValue;
                LineStringZ current = null;

                // BeginLoadData turns off notifications, index upkeep and constraint checks until
                // EndLoadData, which speeds up adding many rows.
                t.BeginLoadData();

                for (int rowIndex = 0; rowIndex < dt.RecordCount; rowIndex++)
                {
                    DataRow dataRow;
                    Object east; Object north; Object level; Object theString;
                    double theStringDouble;
                    dt.RecordNumber = rowIndex;
                    dataRow = dt.CurrentRow;
                    east = dataRow[ctrColEasting];
                    north = dataRow[ctrColNorthing];
                    level = dataRow[ctrColLevel];
                    theString = dataRow[ctrColString];
                    // A point missing any coordinate or its String value is skipped: it neither
                    // starts nor extends a line.
                    if ((east != DBNull.Value && north != DBNull.Value && level != DBNull.Value && theString != DBNull.Value))
                    {
                        SPoint3D p3d = new SPoint3D(
                            Convert.ToDouble(east), Convert.ToDouble(north), Convert.ToDouble(level));
                        theStringDouble = Convert.ToDouble(theString);

                        // A new line starts whenever String differs from the previous valid point,
                        // so a line's points must be consecutive in the file. For example, String
                        // values 1,1,1,2,2,1 give three lines of 3, 2 and 1 points.
                        if (theStringDouble != prevString)
                        {
                            // At this point the buffer still holds the previous line, so it is
                            // added before being overwritten.
                            if (current != null)
                            {
                                // Save as a record
                                t.Rows.Add(row);
                            }
                            
                            prevString = theStringDouble;

                            // row[0] holds this same object, so points appended later through
                            // current are already in it when the row is finally added.
                            current = new LineStringZ(new [] { p3d });

                            // The colour code is taken from the line's first point only. Lookup
                            // turns the code into render attributes, and a value that
                            // Convert.ToInt32 cannot convert throws and fails the whole load.
                            if (ctrColStatus != -1)
                            {
                                Object statusColumn = dataRow[ctrColStatus];
                                if (statusColumn == DBNull.Value || statusColumn == null)
                                    statusColumn = 1; // Safest default in Datamine
                                int datamineColour = Convert.ToInt32(statusColumn);
                                current.SourceRenderAttributes = DatamineColours.Lookup(datamineColour);
                            }

                            row[0] = current;
                            int j = 1;
                            // Copies every non-coordinate column into slot 1 onward, in file
                            // order, which matches the order the columns were added to t. The
                            // String and colour values are copied too.
                            for (int i1 = 0; i1 < dt.DataTable.Columns.Count; i1++)
                            {
                                if (i1 != ctrColEasting && i1 != ctrColNorthing && i1 != ctrColLevel)
                                {
                                    row[j] = dataRow[i1];
                                    j++;
                                }
                            }
                        }
                        else
                        {
                            current.Add(p3d);
                        }
                    }
                }
                // The last line is never followed by a change of String, so it is added here. When
                // no point was valid, current stays null and t is left with columns but no rows.
                if (current != null && current.VertexCount > 0)
                {
                    t.Rows.Add(row);
                }

                dt.Close();
            }

            // AcceptChanges marks the loaded rows as unchanged, so only later edits show up as
            // changes.
            t.EndLoadData();
            t.AcceptChanges();

            // The layer gets the table only after the whole file was read, so an exception
            // anywhere earlier leaves Layer.Data as it was.
            l.Data = t;
            this.elapsedMilliseconds = sw.ElapsedMilliseconds;
        }


        /// <summary>
        /// Runs the same read on the caller's thread with the same error capture. It does not use
        /// bw and does not raise Loaded.
        /// </summary>
        public void Load()
        {
            lock (this.loadLock)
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
        }


        /// <summary>
        /// Nothing is written. Error ends up as a NotImplementedException, or as a
        /// SpatialVUException when Layer.Data is not a DataTable.
        /// </summary>
        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            this.error = new NotImplementedException();

            try
            {
                if (!(this.layer.Data is System.Data.DataTable))
                    throw new SpatialVUException("Data is not a DataTable");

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
        /// Returns a table with no rows: Geom first, then every file column except XEasting,
        /// YNorthing and ZLevel. Unlike LoadString, it does not pass usedColumns to the accessor
        /// and does not require a String column.
        /// </summary>
        public object LoadSchema()
        {
            DataTable t = new DataTable();
            ReadConnection(this.layer);

            using (DatamineAccessor dt = new DatamineAccessor())
            {
                dt.Open(fileName, true);
                t.Columns.Add("Geom", typeof(Geometry));

                foreach (DataColumn c in dt.DataTable.Columns)
                {
                    if ((string.Compare(c.ColumnName, "XEasting", true) == 0)
                    || (string.Compare(c.ColumnName, "YNorthing", true) == 0)
                    || (string.Compare(c.ColumnName, "ZLevel", true) == 0))
                    {
                        // Don't add these columns
                    }
                    else if (string.Compare(c.ColumnName, "String", true) == 0)
                    {
                        t.Columns.Add(c.ColumnName, c.DataType);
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
