/*
 * Fetches map images from a Web Map Service and turns them into tile geometries in a layer's data
 * table. StartLoad runs the private load on a BackgroundWorker, and Load runs it on the caller's
 * thread. The load parses the layer's command text into a server address and query pairs, sizes
 * the request to half the first scene, clips the area to the layer's static bounds and hands it to
 * a WmsTileLoader. Tiles come back through LoadResponseReceived, which fills the table of the
 * scale band they were requested for and raises Loaded. The view scale picks one of 23 bands;
 * selectedChunk remembers the band last requested.
 */
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Threading;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Contains the logic for requesting and loading a Web Map Service data source.
    /// </summary>
    public class WMSLayerLoader : ILayerLoader, IDisposable
    {
        #region Attributes

        /// <summary>
        /// The worker from the latest StartLoad call; completion events from any other worker are
        /// ignored, and it is reset to null when its own work completes.
        /// </summary>
        private BackgroundWorker loadThread;
        private Layer sourceLayer;
        private Uri serverAddress;
        /// <summary>
        /// Created lazily by the private StartLoad under retrieverLock and kept across loads until
        /// ClearCacheing or Dispose discards it, so credentials are only passed to it when it is
        /// created.
        /// </summary>
        private WmsTileLoader mapRetriever;
        /// <summary>
        /// Passed to ImageExtensions.LoadImage for every tile converted in ProcessResponseReceived.
        /// </summary>
        private int loadTimeoutMillisec;
        /// <summary>
        /// Shared by the worker, the tile loader's callbacks and callers of Error; each new failure
        /// overwrites the previous one.
        /// </summary>
        private Exception currentException;
        /// <summary>
        /// Time from the start of the private StartLoad until RequestTiles returned, not until
        /// tiles arrive.
        /// </summary>
        private long elapsedMilliseconds;

        private string username = string.Empty;
        private string password = string.Empty;
        /// <summary>
        /// Separates the server address from the query pairs in the layer's command text, e.g.
        /// "&lt;server uri&gt;~:END:~WIDTH=1&amp;HEIGHT=1".
        /// </summary>
        public const string SplitString = "~:END:~";
        private string uiSaveConnectionString;
        private string uiSaveCommandText;
        /// <summary>
        /// The band the last request was made for; compared by reference with the current band to
        /// decide whether arriving tiles become the layer's data.
        /// </summary>
        private WMSScaleData selectedChunk;
        /// <summary>
        /// Built once by GetChunkedData; each band keeps its own table, so tiles of one band are
        /// never mixed with another's.
        /// </summary>
        private WMSScaleData[] chunkedData;
        /// <summary>
        /// Guards only the creation of mapRetriever, so two concurrent loads do not each build a
        /// tile loader.
        /// </summary>
        private readonly object retrieverLock = new object();

        #endregion

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public WMSLayerLoader()
        {
            // This assignment is process-wide: it replaces the protocol setting for every later
            // ServicePointManager connection in the application, not just for this loader.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Reports whether this layer has a loadable projection.
        /// </summary>
        /// <returns>Always false.</returns>
        public bool HasLoadableProjection()
        {
            return false;
        }

        /// <summary>
        /// Returns the constant string: "BrireLix.WMSLayerLoader".
        /// </summary>
        public string Name
        {
            get { return "BrireLix.WMSLayerLoader"; }
        }

        /// <summary>
        /// Gets or sets the user name for the service, blank if none.
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Gets or sets the password for the service, blank if none.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the layer to be loaded.
        /// </summary>
        public Layer Layer
        {
            get { return sourceLayer; }
            set
            {
                // The old layer's engine is only unsubscribed when it has scenes, matching the
                // condition under which a layer is subscribed below.
                if (sourceLayer != null && sourceLayer.Engine.SceneList.Count > 0)
                {
                    sourceLayer.Engine.OnViewChanged -= Engine_OnViewChanged;
                }
                sourceLayer = value;
                if (sourceLayer != null)
                {
                    // Fixes the layer's loading behaviour to dynamic, flat two-dimensional image
                    // tiles; any values set on the layer before assignment are overwritten.
                    sourceLayer.Volatile = false;
                    sourceLayer.AutoLoad = false;
                    sourceLayer.DynamicLoad = true;
                    sourceLayer.Dimension = 2;
                    sourceLayer.BorderWidth = 0.0;
                    sourceLayer.DefaultColour = SVUColor.DarkGray;
                    if (sourceLayer.Engine.SceneList.Count > 0)
                    {
                        // Removing before adding means assigning the same layer twice still leaves
                        // one subscription, since removing a handler that is not attached does
                        // nothing.
                        sourceLayer.Engine.OnViewChanged -= Engine_OnViewChanged;
                        sourceLayer.Engine.OnViewChanged += Engine_OnViewChanged;
                    }
                }
            }
        }

        private void Engine_OnViewChanged(SpatialVUScene p)
        {
            // When the view scale moves into another band than the one last requested, the covered
            // area is reset to empty so the layer no longer counts any region as loaded at the new
            // scale.
            if (GetScaleData() != selectedChunk)
            {
                sourceLayer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        /// <summary>
        /// Causes the service to be reexamined in case the available data sets have changed.
        /// </summary>
        public void RefreshSource()
        {
            //Do Nothing
        }

        /// <summary>
        /// Starts loading the layer.
        /// </summary>
        public void StartLoad()
        {
            // Marks any existing tile loader dirty before a new worker starts; the previous worker
            // is not stopped, only left without influence through the sender check on completion.
            Cancel();

            currentException = null;
            elapsedMilliseconds = 0;
            loadThread = new BackgroundWorker();
            loadThread.WorkerSupportsCancellation = true;
            loadThread.DoWork += LoadThread_DoWork;
            loadThread.ProgressChanged += LoadThread_ProgressChanged;
            loadThread.RunWorkerCompleted += LoadThread_RunWorkerCompleted;
            // The worker passes itself as the argument; DoWork reads the worker from sender
            // instead.
            loadThread.RunWorkerAsync(loadThread);
        }

        void LoadThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker started by an earlier StartLoad may finish after a newer one began; without
            // this check it would clear the newer worker and raise Loaded out of turn.
            if (loadThread != sender)
            {
                return;
            }
            loadThread = null;
            if (Loaded != null)
            {
                Loaded(this, e);
            }
        }

        void LoadThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //Not required
        }

        void LoadThread_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // Pool threads are reused and on .NET Framework a thread's Name can be assigned only
            // once, so a thread that already has a name keeps it.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "SpatialVU load: " + sourceLayer.Description;
            }
            try
            {
                StartLoad(sourceLayer, worker, e);
                currentException = null;
            }
            catch (Exception ex)
            {
                currentException = ex;
                // A failed load leaves the layer with no covered area, so none of it is treated as
                // loaded.
                sourceLayer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the load is busy.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (loadThread == null) { return false; }
                return loadThread.IsBusy;
            }
        }

        /// <summary>
        /// Event raised when some available data are ready to be appended to the layer.
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// Cancels the asynchronous load.
        /// </summary>
        public void Cancel()
        {
            if (mapRetriever != null)
            {
                try
                {
                    // Exceptions from the tile loader are swallowed so that Cancel, which
                    // StartLoad also calls, never throws.
                    mapRetriever.MarkDirty();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// If an exception is thrown in a worker thread, the exception is stored here.
        /// </summary>
        public Exception Error {
            get
            {
                return currentException;
            }
            set
            {
                currentException = value;
            }
        }

        /// <summary>
        /// Gets the number of milliseconds it took to load the layer.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return elapsedMilliseconds; }
        }

        private void StartLoad(Layer loadableLayer, BackgroundWorker sender, DoWorkEventArgs e)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Any non-blank load filter script fails the load with an exception, which the callers
            // store in Error.
            if (!String.IsNullOrWhiteSpace(loadableLayer.LoadFilterScript))
            {
                throw new SpatialVUException("The " + Name + " does not support load scripts.");
            }

            // Also sets serverAddress, Username and Password as side effects; a command text that
            // does not split into exactly two parts yields null and the load ends without an
            // error.
            Dictionary<string, string> commandTextPairs = LoadUrlAndCollectStringPairs(loadableLayer);

            if (serverAddress == null || commandTextPairs == null)
            {
                return;
            }

            // The request image is half the first scene's size, e.g. a 1024 by 768 scene gives 512
            // by 384; SceneList must hold at least one scene here.
            WMSImageSize is1 = new WMSImageSize(loadableLayer.Engine.SceneList[0].Width / 2, loadableLayer.Engine.SceneList[0].Height / 2);

            // Only existing WIDTH and HEIGHT pairs are overwritten; if either is absent the load
            // returns without requesting anything and without recording an error.
            if (commandTextPairs.ContainsKey("WIDTH") && commandTextPairs.ContainsKey("HEIGHT"))
            {
                commandTextPairs["WIDTH"] = is1.Width.ToString();
                commandTextPairs["HEIGHT"] = is1.Height.ToString();
            }
            else
            {
                return;
            }

            lock (retrieverLock)
            {
            if (mapRetriever == null)
            {
                string tempFileDirectory = sourceLayer.Description;
                // Characters that cannot appear in Windows file names are removed from the
                // description to form the tile loader's cache folder, e.g. "Roads: A/B" becomes
                // "Roads AB" and the folder "SpatialVU/WMS/Roads AB".
                char[] invalidChars = new char[] { '"', '\\', '/', ':', '*', '?', '<', '>', '|' };
                int tempIndex = tempFileDirectory.IndexOfAny(invalidChars);
                while (tempIndex > -1)
                {
                    tempIndex = tempFileDirectory.IndexOfAny(invalidChars);
                    tempFileDirectory = tempFileDirectory.Remove(tempIndex, 1);
                    tempIndex = tempFileDirectory.IndexOfAny(invalidChars);
                }
                mapRetriever = new WmsTileLoader("SpatialVU/WMS/" + tempFileDirectory);
                mapRetriever.SetUsername(Username);
                mapRetriever.SetPassword(Password);
                mapRetriever.RemoveMessageHandler(new WmsTileLoader.MessageHandler(ErrorOccurred));
                mapRetriever.AddMessageHandler(new WmsTileLoader.MessageHandler(ErrorOccurred));
                mapRetriever.RemoveImageReadyHandler(new WmsTileLoader.ImageReadyHandler(LoadResponseReceived));
                mapRetriever.AddImageReadyHandler(new WmsTileLoader.ImageReadyHandler(LoadResponseReceived));
            }
            }

            // The band is chosen from the view scale at request time and recorded in selectedChunk
            // before the request, so responses can be matched against the band the view is in when
            // they arrive.
            WMSScaleData scaleRow = GetScaleData();
            DataTable table = scaleRow.Table;

            selectedChunk = scaleRow;
            BoundingBox boundingBox;
            // An area of the data to ask the server for must be nominated. This area must be
            // within the layer's `static bounds' because the server only stores data within
            // this area.
            BoundingBox layerRequestArea = loadableLayer.BoundsToLoad;
            // The request area is flattened to zero height on both corners, since WMS images are
            // two-dimensional.
            layerRequestArea.Lower.Z = 0.0;
            layerRequestArea.Upper.Z = 0.0;
            // To ask the server for a valid area, we need to ensure the requested
            // area lies within the static bounds.
            if (layerRequestArea.Upper.X > (boundingBox = loadableLayer.StaticBounds).Upper.X)
            {
                layerRequestArea.Upper.X = (boundingBox = loadableLayer.StaticBounds).Upper.X;
            }
            if (layerRequestArea.Upper.Y > (boundingBox = loadableLayer.StaticBounds).Upper.Y)
            {
                layerRequestArea.Upper.Y = (boundingBox = loadableLayer.StaticBounds).Upper.Y;
            }
            if (layerRequestArea.Lower.X < (boundingBox = loadableLayer.StaticBounds).Lower.X)
            {
                layerRequestArea.Lower.X = (boundingBox = loadableLayer.StaticBounds).Lower.X;
            }
            if (layerRequestArea.Lower.Y < (boundingBox = loadableLayer.StaticBounds).Lower.Y)
            {
                layerRequestArea.Lower.Y = (boundingBox = loadableLayer.StaticBounds).Lower.Y;
            }
            WMSImageParameters imageParams = new WMSImageParameters(serverAddress, commandTextPairs, scaleRow, loadableLayer.StaticBounds, layerRequestArea);

            // Tiles are delivered to LoadResponseReceived through the handler registered when the
            // tile loader was created.
            mapRetriever.RequestTiles(imageParams, sourceLayer.Engine.SceneList[0]);
            elapsedMilliseconds = sw.ElapsedMilliseconds;
            // The layer's summary table is always the table of band 1, whatever band was
            // requested.
            loadableLayer.SummaryData = GetChunkedData()[0].Table;
        }

        private void LoadResponseReceived(WMSImageParameters result)
        {
            ProcessResponseReceived(result);
        }

        private void ErrorOccurred(string p)
        {
            // Messages from the tile loader become the current error, replacing any earlier one;
            // the load itself carries on.
            currentException = new Exception(p);
        }

        private void ProcessResponseReceived(WMSImageParameters imageParams)
        {
            // Responses with no band attached are dropped without raising Loaded.
            if (imageParams.ScaleData == null)
            {
                return;
            }
            DataTable layerOutput = imageParams.ScaleData.Table;
            List<object[]> newRows = new List<object[]>();
            foreach (WMSTile currentTile in imageParams.TileSet.Values)
            {
                if (currentTile.Image != null)
                {
                    // Each image is cloned before use; tiles whose image is null, or whose clone
                    // is not an Image, produce no row.
                    System.Drawing.Image image = currentTile.Image.Clone() as System.Drawing.Image;
                    if (image != null)
                    {
                        Geometry tileGeometry = ImageExtensions.LoadImage(imageParams.Format, new SPoint2D(currentTile.XMin, currentTile.YMin), new SPoint2D(currentTile.Width, 0.0), new SPoint2D(0.0, currentTile.Height), image, loadTimeoutMillisec);
                        object[] rowValues = new object[]
                        {
                            tileGeometry,
                            currentTile.BoundString,
                            currentTile.XMin,
                            currentTile.YMin,
                            currentTile.Width,
                            currentTile.Height
                        };
                        newRows.Add(rowValues);
                    }
                }
            }
            // Rows are built before locking, so the lock shared with ClearCacheing is held only
            // for the swap; the band's table is emptied and refilled with just this response's
            // tiles.
            lock (layerOutput)
            {
                layerOutput.Clear();
                layerOutput.BeginLoadData();
                foreach (var row in newRows)
                {
                    // BoundString is the primary key, so two tiles with equal bounds in one
                    // response end up as one row, the later values replacing the earlier.
                    layerOutput.LoadDataRow(row, true);
                }
                layerOutput.EndLoadData();
            }
            // Tiles for a band the view has since left still fill that band's table but are not
            // shown; Loaded is raised in both cases.
            if (imageParams.ScaleData == selectedChunk)
            {
                sourceLayer.Data = layerOutput;
            }
            if (Loaded != null)
            {
                Loaded(this, new EventArgs());
            }
        }

        private Dictionary<string, string> LoadUrlAndCollectStringPairs(Layer layer)
        {
            // The trimmed command text must split into exactly two non-empty parts on SplitString,
            // address then query; one or three parts make the method return null without touching
            // serverAddress or the credentials.
            string[] strArr = layer.SubstitutedCommandText().Trim().Split(new string[] { SplitString }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length != 2)
            {
                return null;
            }
            // A malformed address throws UriFormatException, which reaches the caller's catch and
            // is stored as the error.
            serverAddress = new Uri(strArr[0]);
            string[] connectionStringStringPairs;
            Dictionary<string, string> strStr = new Dictionary<string,string>();
            foreach (string pair in strArr[1].Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Pairs without exactly one non-empty key and value are skipped, e.g. "A=" and
                // "A=b=c" are both dropped; a repeated key makes Dictionary.Add throw.
                connectionStringStringPairs = pair.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                if (connectionStringStringPairs.Length == 2)
                {
                    strStr.Add(connectionStringStringPairs[0], connectionStringStringPairs[1]);
                }
            }
            // The connection string holds the user name and password separated by "~", e.g.
            // "user~pass"; an empty string gives an empty user name and password, and parts after
            // the second are ignored.
            string[] strArr2 = layer.ConnectionString.Split(new string[] { "~" }, StringSplitOptions.None);
            Username = string.Empty;
            Password = string.Empty;
            if (strArr2.Length > 0)
            {
                Username = strArr2[0];
            }
            if (strArr2.Length > 1)
            {
                Password = strArr2[1];
            }
            return strStr;
        }

        /// <summary>
        /// Loads (blocks).
        /// </summary>
        public void Load()
        {
            currentException = null;
            try
            {
                // Runs on the caller's thread with no worker; failures are stored in Error rather
                // than thrown.
                StartLoad(sourceLayer, null, null);
            }
            catch (Exception ex)
            {
                currentException = ex;
            }
        }

        /// <summary>
        /// Records an error, since WMS layers cannot be saved.
        /// </summary>
        /// <param name="connectionString">Ignored.</param>
        /// <param name="fields">Ignored.</param>
        /// <param name="tableName">Ignored.</param>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            currentException = new SpatialVUException("WMS layers cannot be saved.");
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        /// <returns>Null.</returns>
        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            return null;
        }

        /// <summary>
        /// Clears any error flags.
        /// </summary>
        public void ClearErrors()
        {
            currentException = null;
        }

        /// <summary>
        /// Loads the schema of fields <see cref="Layer.Data"/> that can be introspected with no side effects.
        /// <para>This function may always return null.</para>
        /// </summary>
        /// <returns>The introspected field schema, or null if introspection is not possible.</returns>
        public Object LoadSchema()
        {
            System.Data.DataTable newTable = new DataTable();

            // Called for its side effects on serverAddress, Username and Password; the returned
            // table matches the first two columns of each band's table.
            LoadUrlAndCollectStringPairs(sourceLayer);

            newTable.Columns.Add("SHAPE", typeof(Geometry));
            newTable.Columns.Add("BoundString", typeof(string));
            return newTable;
        }

        /// <summary>
        /// Reports whether cancellation work pending.
        /// </summary>
        /// <returns>true if cancellation is pending.</returns>
        public bool IsCancellationPending
        {
            get
            {
                if (loadThread == null)
                {
                    return false;
                }
                return loadThread.CancellationPending;
            }
        }

        /// <summary>
        /// Clears all internal memory being used for performance in less memory constrained environments.
        /// </summary>
        public void ClearCacheing()
        {
            // The tile loader is detached and disposed, so the next load creates a new one with
            // the credentials then current.
            if (mapRetriever != null)
            {
                mapRetriever.ClearImages();
                mapRetriever.RemoveMessageHandler(new WmsTileLoader.MessageHandler(ErrorOccurred));
                mapRetriever.RemoveImageReadyHandler(new WmsTileLoader.ImageReadyHandler(LoadResponseReceived));
                mapRetriever.Dispose();
                mapRetriever = null;
            }
            if (chunkedData != null)
            {
                foreach (WMSScaleData row in chunkedData)
                {
                    DataTable table = row.Table;
                    // Takes the same table lock as ProcessResponseReceived, so a response being
                    // written cannot interleave with the clear.
                    lock (table)
                    {
                        table.Clear();
                    }
                }
            }
            // With no band selected, the next view change that lands in any band resets the
            // layer's covered bounds.
            selectedChunk = null;
        }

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

        private WMSScaleData[] GetChunkedData()
        {
            if (chunkedData == null)
            {
                // Bands run from coarsest to finest view scale and share their boundary values;
                // down to band 14 each lower limit is half the one above, and the last band
                // reaches zero.
                chunkedData = new WMSScaleData[]
                {
                    new WMSScaleData(1,     2.22E8,     double.MaxValue),
                    new WMSScaleData(2,     1.11E8,     2.22E8),
                    new WMSScaleData(3,     5.55E7,     1.11E8),
                    new WMSScaleData(4,     2.775E7,    5.55E7),
                    new WMSScaleData(5,     1.3875E7,   2.775E7),
                    new WMSScaleData(6,     6.9375E6,   1.3875E7),
                    new WMSScaleData(7,     3.46875E6,  6.9375E6),
                    new WMSScaleData(8,     1.734375E6, 3.46875E6),
                    new WMSScaleData(9,     867188.0,   1.734375E6),
                    new WMSScaleData(10,    433594,     867188.0),
                    new WMSScaleData(11,    216797,     433594),
                    new WMSScaleData(12,    108398,     216797),
                    new WMSScaleData(13,    54199,      108398),
                    new WMSScaleData(14,    27100,      54199),
                    new WMSScaleData(15,    6000,       27100),
                    new WMSScaleData(16,    4000,       6000),
                    new WMSScaleData(17,    3000,       4000),
                    new WMSScaleData(18,    1694,       3000),
                    new WMSScaleData(19,    847,        1694),
                    new WMSScaleData(20,    423,        847),
                    new WMSScaleData(21,    212,        423),
                    new WMSScaleData(22,    106,        212),
                    new WMSScaleData(23,    0.00,       106)
                };
            }
            return chunkedData;
        }

        private WMSScaleData GetScaleData()
        {
            double scale = sourceLayer.Engine.SceneList[0].ViewScale;
            // Bands are tested in order with both limits inclusive, so a scale on a shared
            // boundary takes the earlier band, e.g. 1.11E8 matches band 2, not band 3, and 5E7
            // matches band 4.
            foreach (WMSScaleData row in GetChunkedData())
            {
                if (row.ScaleFrom <= scale)
                {
                    if (scale <= row.ScaleTo)
                    {
                        return row;
                    }
                }
            }
            // Reached only for a scale outside every band, such as a negative value or NaN.
            return null;
        }

        public void Dispose()
        {
            if (sourceLayer != null)
            {
                // Detaches from the engine regardless of scene count, unlike the Layer setter.
                sourceLayer.Engine.OnViewChanged -= Engine_OnViewChanged;
            }
            if (mapRetriever != null)
            {
                mapRetriever.Dispose();
            }
            mapRetriever = null;
            if (chunkedData != null)
            {
                foreach (WMSScaleData row in chunkedData)
                {
                    // Each band's table is disposed and the array dropped; a later GetChunkedData
                    // call builds new bands with empty tables.
                    row.Table.Dispose();
                }
                chunkedData = null;
            }
        }
        public bool CanBrowseData
        {
            get { return true; }
        }
    }

    /// <summary>
    /// One band of view scales, from ScaleFrom to ScaleTo inclusive, with the table that holds the
    /// tiles loaded for it.
    /// </summary>
    public class WMSScaleData
    {
        private int index;
        private double scaleFrom;
        private double scaleTo;
        private System.Data.DataTable table;

        public WMSScaleData(int scaleIndex, double scaleFrom, double scaleTo)
        {
            this.scaleFrom = scaleFrom;
            this.scaleTo = scaleTo;
            this.index = scaleIndex;
            this.table = new System.Data.DataTable();
            this.table.Columns.Add("SHAPE", typeof(Geometry));
            this.table.Columns.Add("BoundString", typeof(string));
            this.table.Columns.Add("XMin", typeof(double));
            this.table.Columns.Add("YMin", typeof(double));
            this.table.Columns.Add("Width", typeof(double));
            this.table.Columns.Add("Height", typeof(double));
            // Rows are keyed on BoundString, so each tile extent appears at most once in a band's
            // table.
            this.table.PrimaryKey = new DataColumn[] { this.table.Columns[1] };
        }

        public int ScaleIndex
        {
            get
            {
                return this.index;
            }
        }

        public double ScaleFrom
        {
            get
            {
                return this.scaleFrom;
            }
        }

        public double ScaleTo
        {
            get
            {
                return this.scaleTo;
            }
        }

        public DataTable Table
        {
            get
            {
                return this.table;
            }
        }
    }

    /// <summary>
    /// One rectangle of the request area, the image received for it and a request counter.
    /// </summary>
    public class WMSTile
    {
        private BoundingBox bounds;
        private System.Drawing.Image image;
        private int requestCount;

        public WMSTile(BoundingBox bounds)
        {
            this.bounds = bounds;
        }

        public BoundingBox Bounds
        {
            get
            {
                return this.bounds;
            }
        }

        public double XMin
        {
            get
            {
                return this.bounds.Lower.X;
            }
        }

        public double Width
        {
            get
            {
                return this.bounds.Width();
            }
        }

        public double YMin
        {
            get
            {
                return this.bounds.Lower.Y;
            }
        }

        public double Height
        {
            get
            {
                return this.bounds.Height();
            }
        }

        public string BoundString
        {
            get
            {
                // Joins lower X, lower Y, upper X and upper Y with "~", each number passed through
                // NumberFormatter; it serves as the tile's key in the band tables.
                return NumberFormatter.ToString(this.bounds.Lower.X) + "~" + NumberFormatter.ToString(this.bounds.Lower.Y) + "~" + NumberFormatter.ToString(this.bounds.Upper.X) + "~" + NumberFormatter.ToString(this.bounds.Upper.Y);
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }

        public int RequestCount
        {
            get 
            {
                return this.requestCount; 
            }
            set
            {
                this.requestCount = value;
            }
        }

        public override string ToString()
        {
            // Appends "True" or "False" after the bounds text to show whether an image has been
            // received.
            return this.bounds.AsText() + "~" + (this.image != null).ToString();
        }
    }

    /// <summary>
    /// Tile retriever whose request address and image format come from a WMSImageParameters object.
    /// </summary>
    public class WMSTileRetriever : MapRetriever
    {
        private WMSImageParameters imageParameters;

        public WMSTileRetriever(System.Windows.Forms.Control owner)
            : base(owner)
        {
        }

        public WMSImageParameters ImageParameters
        {
            get
            {
                return this.imageParameters;
            }
            set
            {
                imageParameters = value;
                // Setting null keeps the previous RequestUri and Format on the base retriever;
                // only a non-null value copies the download address and format.
                if (imageParameters != null)
                {
                    this.RequestUri = imageParameters.DownloadUri;
                    this.Format = imageParameters.Format;
                }
            }
        }
    }
}
