/*
 * Reads a shape file and its attribute table into a DataTable, with a geometry column first and
 * the selected attribute columns after it. The command text names the file, optionally followed by
 * comma-separated column names; if no names follow, all columns are loaded. A static load reads
 * the whole file and then closes it. A dynamic load keeps both files open and, using an index of
 * record bounds, reads only the records that intersect the layer's BoundsToLoad.
 * EnsureDynamicLoadBounds switches large files to dynamic loading and caps the layer's visible
 * scale. Save rebuilds a field definition from the table's column types and writes the rows back
 * out.
 */
namespace BrireLix.Spatial.LayerLoaders
{
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.Saving;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// ILayerLoader that streams the shape information from a local shape file
    /// </summary>
    public class ShapeFileLayerLoader :
        ILayerLoader
    {
        /// <summary>
        /// The current background worker; null when idle. OnRunWorkerCompleted uses it to ignore
        /// workers that have been superseded.
        /// </summary>
        private BackgroundWorker _bw;
        private Layer _Layer;
        /// <summary>
        /// The shape and attribute readers. A dynamic load leaves them open between loads; null or
        /// closed means the next dynamic load must reopen them.
        /// </summary>
        private ShapeFile _ShapeFile;
        private DBaseFile _DBaseFile;
        /// <summary>
        /// Reset by StartLoad and set in OnDoWork's finally block. Cancel waits on it until the
        /// worker has stopped.
        /// </summary>
        private AutoResetEvent _Waiter = new AutoResetEvent(false);
        private EventHandler _Loaded;
        private Exception _Error;
        private long _Duration;
        private string _UIFilePath;
        /// <summary>
        /// Lower-cased column names from the command text; an empty list means every column.
        /// _RequiredColumnIndexes holds the matching field positions in the same order, and output
        /// column j + 1 holds field _RequiredColumnIndexes[j].
        /// </summary>
        private System.Collections.Generic.List<string> _RequiredColumns = new System.Collections.Generic.List<string>();
        private System.Collections.Generic.List<int> _RequiredColumnIndexes = new System.Collections.Generic.List<int>();

        private string _UISaveConnectionString;
        private string _UISaveCommandText;

        private int _MaximumDynamicLoad = 200000;

        /// <summary>
        /// Default constructor for ShapeFileLayerLoader
        /// </summary>
        public ShapeFileLayerLoader()
        {
        }

        public string Name { get { return z.El(Y.ShapeFileBasedTablesShpDbf); } }

        public Layer Layer
        {
            get { return this._Layer; }
            set { this._Layer = value; }
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void RefreshSource()
        {
        }

        /// <summary>
        /// Starts the Load of the data in an asynchronous call
        /// </summary>
        public void StartLoad()
        {
            // Cancel may block while the previous worker stops. The waiter is
            // reset after that, so the next Cancel waits on the new worker.
            this.Cancel();
            this._Waiter.Reset();
            this._Duration = 0L;

            if (_bw != null)
                _bw.Dispose();
            _bw = new BackgroundWorker();
            _bw.WorkerSupportsCancellation = true;
            _bw.DoWork += new System.ComponentModel.DoWorkEventHandler(OnDoWork);
            _bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(OnProgressChanged);
            _bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnRunWorkerCompleted);
            _bw.RunWorkerAsync(_bw);
        }

        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_bw == sender)
            {
                _bw = null;
                // Unlike the grid loader, Loaded is not raised for a cancelled load. Failures
                // still raise it, with the exception stored in Error.
                if (!e.Cancelled && this._Loaded != null)
                {
                    _Loaded(this, e);
                }
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
                if (Thread.CurrentThread.Name == null)
                    Thread.CurrentThread.Name = z.El(Y.LoadThreadNamePrefix) + this._Layer.Description;
                this.LoadData(worker, e);
                _Error = null;
            }
            catch (Exception ex)
            {
                _Error = ex;
                // This dereferences _Layer without a null check, unlike Cancel.
                this._Layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
            finally
            {
                // Set on success, failure and cancellation alike, so that Cancel's wait always
                // ends.
                _Waiter.Set();
            }
        }

        /// <summary>
        /// Flag to indicate when the file is being loaded
        /// </summary>
        public bool Busy
        {
            get
            {
                return this._bw == null ? false : _bw.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                EventHandler handler = this._Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this._Loaded, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this._Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this._Loaded, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Requests a stop and waits until the worker has finished. The covered bounds are then
        /// reset.
        /// </summary>
        public void Cancel()
        {
            if (this._bw == null) return;
            this._bw.CancelAsync();
            _Waiter.WaitOne();
            _Waiter.Set();

            if (this._Layer != null)
                this._Layer.CurrentlyCoveredBounds = BoundingBox.Null;
        }

        public Exception Error
        {
            get { return this._Error; }
            set { this._Error = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return this._Duration; }
        }
        /// <summary>
        /// For example, the command text "roads, Name ,TYPE" resolves "roads" against the trimmed
        /// connection string and gives the required columns "name" and "type". Every load path and
        /// schema read calls this first, so the fields it sets always match the current command
        /// text.
        /// </summary>
        private void ParseCommandText()
        {
            string[] fileColumns = this._Layer.SubstitutedCommandText().Trim().Split(',');
            this._UIFilePath = this._Layer.GetFullFilePath(this._Layer.MappedConnectionString.Trim(), fileColumns[0].Trim());
            this._RequiredColumns.Clear();
            for (int i = 1; i < fileColumns.Length; i++)
            {
                this._RequiredColumns.Add(fileColumns[i].Trim().ToLower());
            }
        }
        /// <summary>
        /// Static and read once from settings, so a change through ShapeFileMaxStaticLoadSizeBytes
        /// affects every loader instance.
        /// </summary>
        private static int _MaximumStaticLoad = BrireLix.Spatial.VU.Properties.Settings.Default.ShapeFileMaxStaticLoadSizeBytes;


        public int MaximumDynamicLoad
        {
            get { return this._MaximumDynamicLoad; }
            set { this._MaximumDynamicLoad = value; }
        }

        /// <summary>
        /// Starts with no columns; the load methods add the geometry column and the attribute
        /// columns.
        /// </summary>
        private DataTable CreateTargetTable()
        {
            DataTable targetTable = new DataTable();

            return targetTable;
        }

        /// <summary>
        /// The layer's DynamicLoad flag picks the load path. Data is replaced only when the worker
        /// was not cancelled, so a cancelled load keeps the previous table.
        /// </summary>
        private void LoadData(System.ComponentModel.BackgroundWorker worker,
            DoWorkEventArgs e)
        {
            Stopwatch sw = Stopwatch.StartNew();
            DataTable targetTable = this.CreateTargetTable();
            if (this._Layer.DynamicLoad)
            {
                this.LoadDynamic(worker, e, targetTable);
            }
            else
            {
                this.LoadStatic(targetTable);
            }
            if (worker == null || !worker.CancellationPending)
                this._Layer.Data = targetTable;
            this._Duration = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// The projection must be loaded before the overload below is called, because the scale
        /// calculation depends on ProjectionWKT.
        /// </summary>
        public bool EnsureDynamicLoadBounds()
        {
            this.ParseCommandText();
            this.EnsureProjection();
            return this.EnsureDynamicLoadBounds(ShapeFile.GetSettings(Path.ChangeExtension(this._UIFilePath, z.El(Y.SHP))));
        }

        public static int ShapeFileMaxStaticLoadSizeBytes
        {
            get { return _MaximumStaticLoad; }
            set { _MaximumStaticLoad = value; }
        }

        /// <summary>
        /// A file over the static limit is switched to dynamic loading. Worked example: a file of
        /// 250 MB against a limit of 100 MB gives parts = 3. With Bounds.Size() of 30000, a scale
        /// factor of 1 and AvgScreenSizeMetres of 0.3, 30000 / 3 / 0.3 = 33333.3, which is floored
        /// to 33000. If the layer's MaximumScale is 50000, it is lowered to 33000 and the method
        /// returns true. Otherwise it returns false, even though DynamicLoad has been set. A null
        /// file sets Dimension to 0.
        /// </summary>
        public bool EnsureDynamicLoadBounds(ShapeFile sf)
        {
            if (sf != null)
            {
                this._Layer.Dimension = sf.Dimension;

                if (sf.FileLength > _MaximumStaticLoad)
                {
                    // The size threshold and this divisor both use the static field.
                    double parts = Math.Ceiling(sf.FileLength / (double)
                            _MaximumStaticLoad);
                    double avgMetersPerScreenInch = BrireLix.Spatial.VU.Properties.Settings.Default.AvgScreenSizeMetres;
                    double screenScaleDenominator = (sf.Bounds.Size() *
                        CoordinateTransformation.GetInfo(this._Layer.ProjectionWKT).GetInputScalefactor())
                        / parts / avgMetersPerScreenInch;

                    //Always round down to the next 1000
                    screenScaleDenominator = Math.Floor(screenScaleDenominator / 1000) * 1000;
                    this._Layer.DynamicLoad = true;
                    if (this._Layer.MaximumScale > screenScaleDenominator)
                    {
                        this._Layer.MaximumScale = screenScaleDenominator;
                        this._Layer.MaximumScaleText = screenScaleDenominator;
                        return true;
                    }
                }
            }
            else
            {
                this._Layer.Dimension = 0;
            }

            return false;
        }

        /// <summary>
        /// Reads geometries in file order, up to the attribute record count, then pairs record i
        /// with geometry i. Deleted records and rows rejected by the filter are skipped. Both files
        /// are closed and set to null at the end, so a later dynamic load reopens them.
        /// </summary>
        private void LoadStatic(DataTable dataSource)
        {
            this.ParseCommandText();

            this.CloseFiles();
            this._DBaseFile = new DBaseFile();
            this._DBaseFile.UsedColumns = this._RequiredColumns;
            this._DBaseFile.OpenRead(Path.ChangeExtension(this._UIFilePath, z.El(Y.DBF)));
            this._ShapeFile = new ShapeFile();
            this._ShapeFile.OpenRead(Path.ChangeExtension(this._UIFilePath, z.El(Y.SHP)), 32000);
            this._Layer.StaticBounds = this._ShapeFile.Bounds;

            // Throws before any rows are read if a named column is missing from the attribute
            // file.
            try
            {
                this.ResolveRequiredColumns(this._DBaseFile);
            }
            catch
            {
                this.CloseFiles();
                throw;
            }

            this.EnsureProjection();

            int j;

            // One buffer is reused for every record: slot 0 holds the geometry and the remaining
            // slots hold the attributes. The filter wrapper shares this same array, so its script
            // sees the record being loaded.
            object[] prepped = new object[this._RequiredColumnIndexes.Count + 1];

            dataSource.Columns.Add(z.El(Y.Geom), typeof(Geometry));
            this._DBaseFile.AddColumns(dataSource, this._RequiredColumnIndexes.ToArray());
            Layer.ArrayWrapper wrapper = new Layer.ArrayWrapper(dataSource) { Script = this._Layer.LoadFilterScript, Array = prepped };
            System.Collections.Generic.List<Geometry> geoms =
                new System.Collections.Generic.List<Geometry>(this._ShapeFile.NumShapes());

            int nosRecs = this._DBaseFile.RecordCount;

            for (int i = 0; i < nosRecs; i++)
            {
                Geometry geom = this._ShapeFile.ReadNext();
                if (geom == null) break;
                geoms.Add(geom);
            }

            // If the shape file runs out of geometries early, the trailing attribute records are
            // never visited.
            nosRecs = geoms.Count;

            // Bulk-adds the rows with notifications suspended. AcceptChanges then marks every row
            // Unchanged, so later edits show up as changes.
            dataSource.BeginLoadData();
            for (int i = 0; i < nosRecs; i++)
            {
                this._DBaseFile.RecordNumber = i;
                if (this._DBaseFile.Deleted)
                    continue;
                prepped[0] = geoms[i];
                for (j = 0; j < this._RequiredColumnIndexes.Count; j++)
                {
                    prepped[j + 1] = this._DBaseFile.Fields[this._RequiredColumnIndexes[j]].Value;
                }
                // Rows for which the filter script returns false are not added.
                if (!wrapper.EvaluateBool())
                    continue;
                dataSource.Rows.Add(prepped);
            }
            dataSource.EndLoadData();
            dataSource.AcceptChanges();

            this._DBaseFile.Close();
            this._ShapeFile.Close();
            this._ShapeFile = null;
            this._DBaseFile = null;
        }

        // Reads the projection from the .prj file beside the shape file when the layer has none
        private void EnsureProjection()
        {
            if (this._Layer.ProjectionWKT == string.Empty)
            {
                string prjPath = Path.ChangeExtension(this._UIFilePath, z.El(Y.ProjExt));
                if (File.Exists(prjPath))
                    this._Layer.ProjectionWKT = File.ReadAllText(prjPath);
            }
        }

        /// <summary>
        /// Clearing the layer's Data closes the files and forces a reopen, which parses the command
        /// text, loads the projection and builds the record-bounds index. After that, the index is
        /// scanned entry by entry, and record i in the shape index is matched to attribute record
        /// i. The files stay open afterwards for the next load.
        /// </summary>
        private void LoadDynamic(System.ComponentModel.BackgroundWorker worker,
            DoWorkEventArgs e, DataTable dataSource)
        {
            if (this._Layer.Data == null)
            {
                this.CloseFiles();
            }

            int j;

            if (this._DBaseFile == null || this._DBaseFile.IsClosed()
                || this._ShapeFile == null || this._ShapeFile.IsClosed())
            {
                this.ParseCommandText();

                this._DBaseFile = new DBaseFile();
                this._DBaseFile.OpenRead(Path.ChangeExtension(this._UIFilePath, z.El(Y.DBF)));
                this.ResolveRequiredColumns(this._DBaseFile);

                this._ShapeFile = new ShapeFile();
                this._ShapeFile.OpenRead(Path.ChangeExtension(this._UIFilePath, z.El(Y.SHP)), 32000);
                this._Layer.StaticBounds = this._ShapeFile.Bounds;
                if (this._Layer.ProjectionWKT == string.Empty)
                {
                    string prjPath = Path.ChangeExtension(this._UIFilePath, z.El(Y.ProjExt));
                    if (File.Exists(prjPath))
                        this._Layer.ProjectionWKT = File.ReadAllText(prjPath);
                }

                this.ResolveRequiredColumns(this._DBaseFile);

                // Building the index can take a long time, and it receives the worker;
                // cancellation is checked straight afterwards. In a synchronous Load, e is null
                // and cancellation is never reported.
                this._ShapeFile.PopulateSHXBounds(worker);
                if (worker != null && worker.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    return;
                }
            }

            object[] prepped = new object[this._RequiredColumnIndexes.Count + 1];

            dataSource.Columns.Add(z.El(Y.Geom), typeof(Geometry));
            this._DBaseFile.AddColumns(dataSource, this._RequiredColumnIndexes.ToArray());
            Geometry item;
            Layer.ArrayWrapper wrapper = new Layer.ArrayWrapper(dataSource) { Script = this._Layer.LoadFilterScript, Array = prepped };
            int rows = 0;
            BoundingBox extents = this._Layer.BoundsToLoad;
            PagedArray<ShapeFile.SHXEntry> headers = this._ShapeFile.ShxEntries;

            int nosRecs = headers.Length;

            dataSource.BeginLoadData();
            for (int i = 0; i < nosRecs; i++)
            {
                ShapeFile.SHXEntry entry = headers[i];
                if (worker != null && worker.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    break;
                }

                // Because both checks use >, up to MaxDynamicRecords + 1 rows are added: with a
                // limit of 1000, the loop stops only after the 1001st row.
                if (rows > this._Layer.MaxDynamicRecords)
                    break;

                //Pick records
                if (!entry.Bounds.Intersects(extents))
                    continue;

                // Seeks to the record's offset from the index before reading, because matching
                // records are not read in sequence.
                this._ShapeFile.SetPosition((long)entry.RecordOffset);
                item = this._ShapeFile.Read();
                if (item == null) continue;

                prepped[0] = item;
                this._DBaseFile.RecordNumber = i;
                if (this._DBaseFile.Deleted)
                    continue;
                for (j = 0; j < this._RequiredColumnIndexes.Count; j++)
                {
                    prepped[j + 1] = this._DBaseFile.Fields[this._RequiredColumnIndexes[j]].Value;
                }
                if (!wrapper.EvaluateBool())
                    continue;
                dataSource.Rows.Add(prepped);
                rows += 1;

                if (rows > this._Layer.MaxDynamicRecords)
                    break;
            }
            dataSource.EndLoadData();
            dataSource.AcceptChanges();
        }

        /// <summary>
        /// With no named columns, every field index is used and the Active flags are left as they
        /// are. Otherwise, every field is deactivated and only the named ones are reactivated, in
        /// command-text order. For example, "type","name" over fields [ID, NAME, TYPE] gives the
        /// indexes [2, 1]. A missing name throws a SpatialVUException.
        /// </summary>
        private void ResolveRequiredColumns(DBaseFile df)
        {
            _RequiredColumnIndexes.Clear();
            if (_RequiredColumns.Count == 0)
            {
                for (int i = 0; i < df.Fields.Count; i++)
                {
                    _RequiredColumnIndexes.Add(i);
                }
            }
            else
            {
                for (int i = 0; i < df.Fields.Count; i++)
                {
                    df.Fields[i].Active = false;
                }
                for (int i = 0; i < _RequiredColumns.Count; i++)
                {
                    int idx = df.FieldIndex(_RequiredColumns[i]);
                    if (idx == -1)
                        throw new SpatialVUException(z.El(Y.The_file_has_no_attribute_column) + _RequiredColumns[i] + z.El(Y.Boom));
                    df.Fields[idx].Active = true;
                    _RequiredColumnIndexes.Add(idx);
                }
            }
        }

        /// <summary>
        /// Loads the layer synchronously
        /// </summary>
        public void Load()
        {
            try
            {
                this.LoadData(null, null);
                this._Error = null;
            }
            catch (Exception ex)
            {
                this._Error = ex;
            }
        }

        // SAVE

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            this._Error = null;
            try
            {
                DataTable table = this._Layer.Data as DataTable;
                if (table == null)
                    return;

                StringBuilder definition = new StringBuilder();
                foreach (DataColumn dc in table.Columns)
                {
                    if (dc.DataType == typeof(Geometry))
                        continue;
                    definition.Append(dc.ColumnName);
                    definition.Append(',');
                    if (dc.DataType == typeof(string))
                        definition.Append('C');
                    else if (dc.DataType == typeof(int))
                        definition.Append('N');
                    else if (dc.DataType == typeof(short))
                        definition.Append('N');
                    else if (dc.DataType == typeof(byte))
                        definition.Append('N');
                    else if (dc.DataType == typeof(double))
                        definition.Append('F');
                    else if (dc.DataType == typeof(bool))
                        definition.Append('L');
                    else if (dc.DataType == typeof(DateTime))
                        definition.Append('D');
                    else if (dc.DataType == typeof(decimal))
                        definition.Append('F');
                    else
                        throw new SpatialVUException(z.El(Y.Cannot_create_field_type_) + dc.DataType.Name);

                    definition.Append(';');
                }

                using (ShapeFileAccessor sfSave = new ShapeFileAccessor())
                {
                    sfSave.Create(Path.ChangeExtension(this._UIFilePath, z.El(Y.SHP)),
                        definition.ToString(), this._Layer.ProjectionWKT);
                    foreach (DataRow dr in table.Rows)
                    {
                        if (((dr.RowState != DataRowState.Deleted) && (dr.RowState != DataRowState.Detached)))
                        {
                            // Assumes the geometry is in column 0 and copies the other columns by
                            // position, so the table's column order must match the definition
                            // built above.
                            sfSave.CurrentRow[0] = this._Layer.FromSceneToLayerSource(dr[0] as Geometry);
                            for (int i = 1; i < table.Columns.Count; i++)
                            {
                                sfSave.CurrentRow[i] = dr[i];
                            }
                            sfSave.Write();
                        }
                    }
                    sfSave.SaveProjection(this._UIFilePath);
                    sfSave.Close();

                    // Rows are marked unchanged only for auto-loaded layers.
                    if (this._Layer.AutoLoad)
                        table.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            _Error = null;
        }

        /// <summary>
        /// Builds the column layout that a load would produce, without reading any rows. The
        /// attribute file is closed even when a named column is missing.
        /// </summary>
        public object LoadSchema()
        {
            DataTable targetTable = new DataTable();
            DBaseFile dbf = new DBaseFile();
            try
            {
                this.ParseCommandText();
                dbf.UsedColumns = _RequiredColumns;
                dbf.OpenRead(Path.ChangeExtension(this._UIFilePath, z.El(Y.DBF)));
                this.ResolveRequiredColumns(dbf);
                targetTable.Columns.Add(z.El(Y.Geom), typeof(Geometry));
                dbf.AddColumns(targetTable, _RequiredColumnIndexes.ToArray());
                return targetTable;
            }
            finally
            {
                dbf.Close();
            }
        }

        /// <summary>
        /// Determines whether a projection is available, either on the layer or as a .prj file beside the shape file
        /// </summary>
        public bool HasLoadableProjection()
        {
            this.ParseCommandText();
            return this._Layer.ProjectionWKT != string.Empty || File.Exists(Path.ChangeExtension(this._UIFilePath, z.El(Y.ProjExt)));
        }

        /// <summary>
        /// May block in Cancel before releasing the files. Dispose calls this.
        /// </summary>
        public void Close()
        {
            this.Cancel();
            this.CloseFiles();
        }

        /// <summary>
        /// Setting the readers to null makes the next dynamic load reopen both files.
        /// </summary>
        private void CloseFiles()
        {
            if (this._DBaseFile != null)
            {
                this._DBaseFile.Close();
                this._DBaseFile = null;
            }
            if (this._ShapeFile != null)
            {
                this._ShapeFile.Close();
                this._ShapeFile = null;
            }
        }

        public bool IsCancellationPending
        {
            get { return this._bw == null ? false : _bw.CancellationPending; }
        }

        public void Dispose()
        {
            Close();
        }

        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString { get { return this._UISaveConnectionString; } set { this._UISaveConnectionString = value; } } // not applicable as this saving (and loading) is not a database table/connection type
        public string UISaveCommandText { get { return this._UISaveCommandText; } set { this._UISaveCommandText = value; } } // should be the table name but here is not applicable

        public bool CanBrowseData { get { return true; } }
    }
}
