/*
 * Loads a shapefile into a DataTable and saves such a table back. The shapefile is made of .shp
 * geometry, .dbf attributes and an optional .wkt projection, and the table has a Geometry column
 * followed by the selected attribute columns. A static load reads every shape and record and then
 * closes both files. A dynamic load keeps the files open between calls, fills the shape index
 * bounds once, and adds only records whose bounds intersect the layer's BoundsToLoad.
 * extractFileName parses the command text into a path and column names, and setUsedColumnIndexes
 * maps those names to .dbf field indexes for every load path. StartLoad runs the load on a
 * BackgroundWorker, and an AutoResetEvent lets Cancel block until that worker ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using BrireLix.Spatial.VU;
using System.Data;
using System.IO;
using System.Threading;
using System.Diagnostics;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU.Properties;

namespace BrireLix.Spatial.LayerLoaders
{//This is the loader for shape files
    public class ShapeFileLayerLoader : ILayerLoader, IDisposable
    {
        /// <summary>
        /// The current worker. The completed handler compares it with the sender so that a replaced
        /// worker's completion is ignored.
        /// </summary>
        BackgroundWorker bckGround;
        Layer lyr;
        /// <summary>
        /// Together with dbase, this holds files that stay open between dynamic loads; clearCaches
        /// closes both and sets them to null.
        /// </summary>
        ShapeFile shp;
        DBaseFile dbase;
        /// <summary>
        /// StartLoad resets this event and DoWork's finally sets it, so Cancel's WaitOne returns
        /// once the worker has finished, even when the load failed.
        /// </summary>
        AutoResetEvent complete = new AutoResetEvent(false);
        /// <summary>
        /// Lower-cased column names taken from the command text; an empty list means all fields.
        /// </summary>
        List<string> usedColumns = new List<string>();
        /// <summary>
        /// .dbf field indexes in the same order as usedColumns; row slot j+1 is filled from field
        /// usedColumnIndexes[j].
        /// </summary>
        List<int> usedColumnIndexes = new List<int>();
        int maxDynamicRecords = 200000;

        public ShapeFileLayerLoader()
        {
        }

        /// <summary>
        /// Read from settings once when the type is initialised and shared by every instance. Files
        /// longer than this are switched to dynamic loading by EnsureDynamicLoadBounds.
        /// </summary>
        static int shapeFileMaxStaticLoadSizeBytes = Settings.Default.ShapeFileMaxStaticLoadSizeBytes;
        private EventHandler loaded;
        private Exception error;
        private long elapsedMilliseconds;
        private string filePath;
        private string revConnectionString;
        private string revCommandText;

        public string Name
        {
            get
            {
                return "ShapeFile";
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

        public bool CanSave
        {
            get { return true; }
        }

        public void RefreshSource()
        {


        }

        public void StartLoad()
        {
            // Blocks until any earlier worker has ended. Reset then clears the event that Cancel
            // re-signalled, so only the new worker's finally can signal it.
            Cancel();
            complete.Reset();
            elapsedMilliseconds = 0;
            if (bckGround != null)
            {
                bckGround.Dispose();
            }
            bckGround = new BackgroundWorker();
            bckGround.WorkerSupportsCancellation = true;

            bckGround.DoWork += new DoWorkEventHandler(shapeFile_DoWork);
            bckGround.ProgressChanged += new ProgressChangedEventHandler(shapeFile_ProgressChanged);
            bckGround.RunWorkerCompleted += new RunWorkerCompletedEventHandler(shapeFile_RunWorkerCompleted);
            bckGround.RunWorkerAsync(bckGround);
        }

        void shapeFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (bckGround != sender)
            {
                return;
            }
            bckGround = null;
            // A cancelled run raises no Loaded event. Because doLoad skips the assignment while
            // cancellation is pending, the layer keeps its previous data.
            if (!e.Cancelled)
            if (loaded != null)
            {
                loaded(this, e);
            }
                
        }

        void shapeFile_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        void shapeFile_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                if (System.Threading.Thread.CurrentThread.Name == null)
                    System.Threading.Thread.CurrentThread.Name = "Dynamic load for layer " + lyr.Description;
                doLoad(worker, e);
                error = null;
            }
            catch (Exception ex)
            {
                this.error = ex;

                // A failed load clears the layer's covered bounds.
                lyr.CurrentlyCoveredBounds = BoundingBox.Null;
            }
            finally
            {
                complete.Set();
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

        /// <summary>
        /// Waits until the worker has stopped. The bounds are cleared because a cancelled load
        /// covers no area.
        /// </summary>
        public void Cancel()
        {
            if (bckGround == null) return;
            bckGround.CancelAsync();
            complete.WaitOne();
            // WaitOne consumed the auto-reset signal, so it is set again to keep a later wait from
            // blocking before the next StartLoad resets it.
            complete.Set();
            if (lyr != null)
            {
                lyr.CurrentlyCoveredBounds = BoundingBox.Null;
            }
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
        /// The command text is "file, col1, col2, ...". For example, "roads.shp, Name , TYPE" gives
        /// the path for roads.shp and the columns "name" and "type". A bare file name leaves
        /// usedColumns empty, which means all fields.
        /// </summary>
        private void extractFileName()
        {
            //contains filename then field
            string[] pars = lyr.SubstitutedCommandText().Trim().Split(',');
            filePath = lyr.GetFullFilePath(lyr.MappedConnectionString.Trim(), pars[0].Trim());
            usedColumns.Clear();
            for (int i = 1; i < pars.Length; i++)
            {
                string usedColumn = pars[i].Trim().ToLower();
         
                usedColumns.Add(usedColumn);
            }
        }
        public int MaximumDynamicLoad
        {
            get { return maxDynamicRecords; }
            set { maxDynamicRecords = value; }
        }
        private DataTable makeTable()
        {
            return new DataTable();
        }

        /// <summary>
        /// For a static load, clearCaches runs before and after, even on failure; a dynamic load
        /// keeps its files for the next call. The new table replaces the layer's data unless the
        /// worker has a pending cancellation; Load passes a null worker, so its result is always
        /// assigned.
        /// </summary>
        private void doLoad(BackgroundWorker bckGround, DoWorkEventArgs e)
        {
            Stopwatch watch = Stopwatch.StartNew();
            DataTable dataTable = makeTable();

            if (lyr.DynamicLoad)
            {
                doDynamicLoad( bckGround,  e, dataTable);
            }
            else
            {
                clearCaches();
                try
                {
                    doStaticLoad(dataTable
                        );
                }
                finally
                {
                    clearCaches();
                }
            }
            if (bckGround ==null || !bckGround.CancellationPending)
            lyr.Data = dataTable; 
            elapsedMilliseconds = watch.ElapsedMilliseconds;
        }

        /// <summary>
        /// Recomputes the path and the projection before reading the shapefile settings, because
        /// the scale rule below uses the layer's ProjectionWKT.
        /// </summary>
        public bool EnsureDynamicLoadBounds()
        {

            extractFileName();
            setProjectionWKT();
            var settings = ShapeFile.GetSettings(Path.ChangeExtension(filePath, "shp"));
            return EnsureDynamicLoadBounds(settings);
        }
        public static int ShapeFileMaxStaticLoadSizeBytes
        {
            get { return ShapeFileLayerLoader.shapeFileMaxStaticLoadSizeBytes; }
            set { ShapeFileLayerLoader.shapeFileMaxStaticLoadSizeBytes = value; }
        }
        /// <summary>
        /// Returns true only when it lowers the layer's maximum scale. Any file longer than the
        /// static limit sets DynamicLoad, even when false is returned. For example, a length of
        /// 250,000,000 with a limit of 100,000,000 gives a ratio of 3. Bounds size 91,000 × scale
        /// factor 1 / 3 / screen size 0.3 gives 101,111, which floors to 101,000. A MaximumScale of
        /// 500,000 is then lowered to 101,000.
        /// </summary>
        public bool EnsureDynamicLoadBounds(ShapeFile sf)
        {
            //assigned will be non null if the library has been opened, then dynamic loaded
            if (sf != null)
            {
                //set the dimensionality of the layer from the shape itself
                lyr.Dimension = sf.Dimension;
               
                if (sf.FileLength > shapeFileMaxStaticLoadSizeBytes)
                {
                    double estimatedDensitySizeRatio = Math.Ceiling((double)sf.FileLength / (double)shapeFileMaxStaticLoadSizeBytes);
                    //calc the current size and area of the layer
                    double scaleSize = sf.Bounds.Size() * CoordinateTransformation.GetInfo(lyr.ProjectionWKT).GetInputScalefactor() / estimatedDensitySizeRatio / Settings.Default.AvgScreenSizeMetres;
                    //we want a sensible number
                    scaleSize = Math.Floor(scaleSize / 1000) * 1000;
                    lyr.DynamicLoad = true;
                    if (lyr.MaximumScale > scaleSize)
                    {
                        lyr.MaximumScale = scaleSize;
                        lyr.MaximumScaleText = scaleSize;
                        return true;
                    }
                }
            }
            else
            {
                // A null settings object leaves the dimension at 0 and returns false.
                lyr.Dimension = 0;
            }
             return false;
           
        }

        private void doStaticLoad(DataTable dataTable)
        {
            extractFileName();

            dbase = new DBaseFile();
            // Only the requested columns are handed to the .dbf reader before it opens the file.
            dbase.UsedColumns = usedColumns;
            dbase.OpenRead(Path.ChangeExtension(filePath, "dbf"));

            shp = new ShapeFile();
            shp.OpenRead(Path.ChangeExtension(filePath, "shp"), 32000);

            lyr.StaticBounds = shp.Bounds;

            setUsedColumnIndexes(dbase);
            setProjectionWKT();

            int i, j;
            // rowData is reused for every row, with geometry in slot 0 and attributes in the slots
            // after it. The ArrayWrapper runs the load filter script against this array, and
            // Rows.Add builds a new row from its values.
            object[] rowData = new object[usedColumnIndexes.Count + 1];
            dataTable.Columns.Add("Geometry", typeof(Geometry));
            dbase.AddColumns(dataTable, usedColumnIndexes.ToArray());

            List<Geometry> shapes;
            int count, h;
            Geometry shape;

            BrireLix.Spatial.VU.Layer.ArrayWrapper wrap = new Layer.ArrayWrapper(dataTable);
            wrap.Script = lyr.LoadFilterScript;
            wrap.Array = rowData;

            // Shapes are read in file order, up to the .dbf record count, and reading stops early
            // when ReadNext returns null. The i-th shape is then paired with the i-th record, so
            // the code relies on both files listing features in the same order.
            shapes = new List<Geometry>(shp.NumShapes());
            count = dbase.RecordCount;
            for (h = 0; h < count; h++)
            {
                shape = shp.ReadNext();
                if (shape == null) break;
                shapes.Add(shape);
            }

            count = shapes.Count;

            // BeginLoadData suspends notifications, index maintenance and constraints during the
            // bulk add. AcceptChanges then marks the rows as unchanged, so later row states
            // reflect only edits made after loading.
            dataTable.BeginLoadData();

            for (i = 0; i < count; i++)
            {
                dbase.RecordNumber = i;
                // A record flagged as deleted in the .dbf is skipped together with its shape.
                if (dbase.Deleted) continue;
                rowData[0] = shapes[i];
                for (j = 0; j < usedColumnIndexes.Count; j++)
                {
                        rowData[j + 1] = dbase.Fields[usedColumnIndexes[j]].Value;
                    
                }
                if (wrap.EvaluateBool())
                {
                    dataTable.Rows.Add(rowData);
                }
            }
            dataTable.EndLoadData();
            dataTable.AcceptChanges();

            dbase.Close();
            shp.Close();
            shp = null;
            dbase = null;

        }


        /// <summary>
        /// Reads the sibling .wkt file only when the layer has no projection text; existing text is
        /// kept.
        /// </summary>
        private void setProjectionWKT()
        {
            if (lyr.ProjectionWKT == string.Empty)
            {
                string wktPath = Path.ChangeExtension(filePath, "wkt");
                if (File.Exists(wktPath))
                {
                    lyr.ProjectionWKT = File.ReadAllText(wktPath);
                }
            }
        }

        /// <summary>
        /// With no current layer data, the cached files are closed so that they are reopened.
        /// Otherwise the files and shape index bounds from an earlier dynamic load are reused. Each
        /// call builds a fresh table holding only the features that intersect lyr.BoundsToLoad.
        /// </summary>
        private void doDynamicLoad(BackgroundWorker bckGround, DoWorkEventArgs e, DataTable dataTable)
        {
            if (lyr.Data == null)
            {
                clearCaches();
            }
            if (dbase == null || dbase.IsClosed()
                || shp == null || shp.IsClosed())
            {
                clearCaches();
                extractFileName();
              
                dbase = new DBaseFile();
                dbase.OpenRead(Path.ChangeExtension(filePath, "dbf"));
                setUsedColumnIndexes(dbase);
                    shp = new ShapeFile();
                    shp.OpenRead(Path.ChangeExtension(filePath, "shp"), 32000);

                    lyr.StaticBounds = shp.Bounds;

                if (lyr.ProjectionWKT == string.Empty)
                {
                    var wktPath = Path.ChangeExtension(filePath,"wkt");
                    if (File.Exists(wktPath))
                    {
                        lyr.ProjectionWKT = File.ReadAllText(wktPath);
                    }
                }
                setUsedColumnIndexes(dbase);
                
                // Filling the index bounds can be cancelled through the worker. In that case the
                // method returns before adding any columns, and e.Cancel marks the run as
                // cancelled.
                shp.PopulateSHXBounds(bckGround);
                if (bckGround != null && bckGround.CancellationPending && e!=null)
                {
                    e.Cancel = true;
                    return;
                }

            }
            object[] rowData = new object[usedColumnIndexes.Count + 1];

            dataTable.Columns.Add("Geometry", typeof(Geometry));
            dbase.AddColumns(dataTable, usedColumnIndexes.ToArray());
            Geometry geom;
            BrireLix.Spatial.VU.Layer.ArrayWrapper wrap = new Layer.ArrayWrapper(dataTable);
            wrap.Script = lyr.LoadFilterScript;
            wrap.Array = rowData;
            int rows = 0;
            BoundingBox toLoad = lyr.BoundsToLoad;
            PagedArray<ShapeFile.SHXEntry> shxEntries = shp.ShxEntries;
            int numRecords = shxEntries.Length;
            int i;
            dataTable.BeginLoadData();
            // Index entry i corresponds to .dbf record i. Geometry is read only for intersecting
            // entries, by seeking to the offset stored in the entry.
            for (i = 0; i < numRecords; i++)
            {
                ShapeFile.SHXEntry shx = shxEntries[i];
                if (bckGround != null && bckGround.CancellationPending && e != null)
                {
                    e.Cancel = true;
                    break;
                }
                // The check is strict, so up to MaxDynamicRecords + 1 rows are added; with a limit
                // of 3, the loop stops after the fourth row is added.
                if (rows > lyr.MaxDynamicRecords) break;
                if (shx.Bounds.Intersects(toLoad))
                {
                    shp.SetPosition((long)shx.RecordOffset);
                    geom = shp.Read();
                    if (geom != null)
                    {
                        rowData[0] = geom;
                        dbase.RecordNumber = i;
                        // Deleted records are skipped after their geometry has been read, and they
                        // do not count towards the row limit.
                        if (dbase.Deleted) continue;
                        for (int j = 0; j < usedColumnIndexes.Count; j++)
                        {
                            rowData[j + 1] = dbase.Fields[usedColumnIndexes[j]].Value;
                        }
                        if (wrap.EvaluateBool())
                        {
                            dataTable.Rows.Add(rowData);
                            rows++;
                        }
                        if (rows > lyr.MaxDynamicRecords)
                        {
                            break;
                        }
                    }
                }
            }
            dataTable.EndLoadData();
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// With no requested columns, every field is used in file order and the Active flags are
        /// left unchanged. Otherwise all fields are first deactivated, then each requested name is
        /// looked up and reactivated. A missing name throws, and a name listed twice adds its index
        /// twice.
        /// </summary>
        private void setUsedColumnIndexes(DBaseFile dbase)
        {
                usedColumnIndexes.Clear();

            if (usedColumns.Count == 0)
            {
                for (int i = 0; i < dbase.Fields.Count; i++)
                {
                    usedColumnIndexes.Add(i);
                }
                return;
            }

            for (int i = 0; i < dbase.Fields.Count; i++)
            {
                dbase.Fields[i].Active = false;
            }

            for (int i = 0; i < usedColumns.Count; i++)
            {
                string requried = usedColumns[i];
                int index = dbase.FieldIndex(requried);
                if (index == -1)
                {
                    throw new SpatialVUException("Field " + usedColumns[i] + " required by layer is not found");
                }
                dbase.Fields[index].Active = true;
                usedColumnIndexes.Add(index);
            }
        }


        public void Load()
        {
            try
            {
                doLoad(null, null);
                error = null;
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }

        /// <summary>
        /// Ignores the arguments and writes to the last computed path with a .shp extension. Each
        /// non-geometry column adds "name,code;" to the pattern; for example, Name (string) and
        /// Count (int) give "Name,C;Count,I;". double, DateTime and decimal all map to D. An
        /// unsupported type throws before the accessor creates any file, and the exception is
        /// caught into Error.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            error = null;
            try
            {
                DataTable dataTable = lyr.Data as DataTable;
                if (dataTable == null)
                {
                    return;
                }
                using (ShapeFileAccessor shapeFileAccessor = new ShapeFileAccessor())
                {
                    StringBuilder fieldPattern = new StringBuilder();
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        if (col.DataType == typeof(Geometry))
                        {
                        }
                        else
                        {
                            fieldPattern.Append(col.ColumnName);
                            fieldPattern.Append(',');
                            if (col.DataType == typeof(string))
                            {
                                fieldPattern.Append("C");
                            }
                            else if (col.DataType == typeof(int))
                            {
                                fieldPattern.Append("I");
                            }
                            else if (col.DataType == typeof(short))
                            {
                                fieldPattern.Append("S");
                            }
                            else if (col.DataType == typeof(byte))
                            {
                                fieldPattern.Append("B");
                            }
                            else if (col.DataType == typeof(double))
                            {
                                fieldPattern.Append("D");
                            }
                            else if (col.DataType == typeof(bool))
                            {
                                fieldPattern.Append("L");
                            }
                            else if (col.DataType == typeof(DateTime))
                            {
                                fieldPattern.Append("D");
                            }
                            else if (col.DataType == typeof(decimal))
                            {
                                fieldPattern.Append("D");
                            }
                            else
                            {
                                throw new SpatialVUException("The layer has columns that cannot be saved to a shapefile given its .Net datatype ( " + col.DataType.Name);
                            }
                            fieldPattern.Append(";");
                        }
                    }
                    shapeFileAccessor.Create(Path.ChangeExtension(filePath, "shp"), fieldPattern.ToString(), lyr.ProjectionWKT);

                    foreach (DataRow row in dataTable.Rows)
                    {
                        // Rows that are deleted or detached are not written.
                        if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) continue;

                        // Column 0 is read as the geometry and converted from scene coordinates to
                        // layer-source coordinates. The other columns are copied by position, so
                        // the accessor's row layout has to match the table's column order.
                        shapeFileAccessor.CurrentRow[0] = lyr.FromSceneToLayerSource(row[0] as Geometry);
                        for (int i = 1; i < dataTable.Columns.Count; i++)
                        {
                            shapeFileAccessor.CurrentRow[i] = row[i];
                        }
                        shapeFileAccessor.Write();
                    }
                    shapeFileAccessor.SaveProjection(filePath);
                    shapeFileAccessor.Close();
                    // Changes are accepted only when the layer auto-loads; otherwise the rows keep
                    // their edited states after the save.
                    if (lyr.AutoLoad)
                    {
                        dataTable.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }
        /// <summary>
        /// Always return null as all the work of this class is static, so if a new  layer is loadded it is done with new loader
        /// </summary>
        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Opens only the .dbf file and returns an empty table with the same columns a load would
        /// produce. The file is closed even when a required field is missing, and exceptions
        /// propagate to the caller instead of going to Error.
        /// </summary>
        public object LoadSchema()
        {
            DataTable dataTable = new DataTable();
            DBaseFile db = new DBaseFile();
            try
            {
                extractFileName();
                
                db.UsedColumns = usedColumns;
                db.OpenRead(Path.ChangeExtension(filePath, "dbf"));
                setUsedColumnIndexes(db);
                dataTable.Columns.Add("Geometry", typeof(Geometry));
                db.AddColumns(dataTable, usedColumnIndexes.ToArray());
                return dataTable;
            }
            finally
            {
                db.Close();
            }
        }

        public bool HasLoadableProjection()
        {
            extractFileName();
            return lyr.ProjectionWKT != string.Empty || File.Exists(Path.ChangeExtension(filePath, "wkt"));
        }
        /// <summary>
        /// Blocks until any running worker has stopped, then closes the cached files; Dispose does
        /// the same.
        /// </summary>
        public void Close()
        {
            Cancel();
            clearCaches();
        }


        private void clearCaches()
        {
            if (dbase != null)
            {
                dbase.Close();
                dbase = null;
            }
            if (shp != null)
            {
                shp.Close();
                shp = null;
            }
        }

        public bool IsCancellationPending
        {
            get {
                // Returns false once a completed run has cleared the worker.
                if (bckGround == null) return false;
                return bckGround.CancellationPending; }
        }

        public void Dispose()
        {
            Close();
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

        public bool CanBrowseData
        {
            get
            {
                return true;
            }
        }
    }
}
