/*
 * Shows map tiles from a web tile server as a two-dimensional image layer. The tiles are cached in
 * one table per zoom level. A load first parses the layer's command text for the URL template and
 * proxy settings, and picks the zoom level from the focused scene's view scale. It then drops
 * cached rows outside the visible tile range and sends an asynchronous request for each missing
 * tile. Each response callback decodes the image, adds a row to its level's table and, if that
 * level is still current, hands the table back to the layer and raises Loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial;
using System.ComponentModel;
using System.Drawing;
using System.CodeDom.Compiler;
using System.Threading;
using System.Net;
using System.Threading.Tasks;

namespace BrireLix.Spatial.LayerLoaders
{
    public class WebTileLayerLoader : ILayerLoader
    {
        public WebTileLayerLoader()
        {
        }

        public string Name => "Web Tile Layer Loader";

        public void RefreshSource()
        {
        }

        Layer _Content;
        /// <summary>
        /// Assigning a layer moves the view-change subscription from the old layer's engine to the
        /// new one, and applies this loader's fixed layer settings.
        /// </summary>
        public Layer Layer
        {
            get { return _Content; }
            set
            {
                if (_Content?.Engine.SceneList.Count > 0) _Content.Engine.OnViewChanged -= SpatialVUSceneManager_OnViewChanged;
                _Content = value;
                if (_Content == null) { return; }
                InitSettings();
                if (_Content.Engine.SceneList.Count > 0)
                {
                    // The handler is removed before it is added, so assigning the same layer twice
                    // still leaves only one subscription.
                    _Content.Engine.OnViewChanged -= SpatialVUSceneManager_OnViewChanged;
                    _Content.Engine.OnViewChanged += SpatialVUSceneManager_OnViewChanged;
                }
            }
        }
        public bool HasLoadableProjection() => false;
        public bool CanSave => false;

        public void InitSettings()
        {
            if (_Content == null) { return; }
            _Content.ProjectionWKT = LayerLoaderUtils.ProjectionToWKT(Cs2Cs.SphericalMercator);
            _Content.Volatile = false;
            _Content.AutoLoad = false;
            _Content.DynamicLoad = true;
            _Content.Description = "Sample";
            _Content.Dimension = 2;
            _Content.DefaultColour = SVUColor.DarkGray;
            _Content.BorderWidth = 0;
            _Content.Selectable = false;
            _Content.Snapable = false;
            // The bounds run 85.05112878 degrees north and south, the latitude limit of spherical
            // Mercator, which is the projection set above.
            _Content.StaticBounds = new BoundingBox(-180, -85.05112878, 0, 180, 85.05112878, 0);
        }
        /// <summary>
        /// The active zoom level is compared with the one chosen at the last parse. When they
        /// differ, the layer's covered bounds are cleared, so the area no longer counts as loaded
        /// at the right detail.
        /// </summary>
        private void SpatialVUSceneManager_OnViewChanged(SpatialVUScene p) { if (SelectActiveLOD() != _CurrentLOD) { _Content.CurrentlyCoveredBounds = BoundingBox.Null; } }

        /// <summary>
        /// Caps how many tile requests one load may issue before it stops with an error.
        /// </summary>
        int _MaxTilesToLoad = 128;
        public int MaxTilesToLoad
        {
            get { return _MaxTilesToLoad; }
            set { _MaxTilesToLoad = value; }
        }

        public void StartLoad() => LoadAsyncBackgroundWorker();
        /// <summary>
        /// No Loaded event is raised if cancellation was requested on the current token source.
        /// </summary>
        private void PrivateLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsCancellationPending) return;
            if (Loaded != null) Loaded(this, e);
        }

        private void PrivateLoad_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void PrivateLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            // The thread is named only if it has no name yet, because .NET lets a thread's name be
            // set only once.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "WebTileLayerLoader " + _Content.Description;
            try
            {
                DoLoadBackgroundWorker(null, e);
                _LoadException = null;
            }
            catch (Exception ex)
            {
                // When a load fails, the covered bounds are cleared as well as the error being
                // recorded.
                _LoadException = ex;
                _Content.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        public bool Busy
        {
            get
            {
                if (_busyTask == null)
                {
                    return false;
                }
                return !_busyTask.IsCompleted;
            }
        }

        public event EventHandler Loaded;

        /// <summary>
        /// Requests cancellation of the token, waits up to one second for the task and then forgets
        /// it. Any exception from the wait is swallowed.
        /// </summary>
        public void Cancel()
        {
            if (_busyTask == null)
            {
                return;
            }

            try
            {
                _cancelTokenSource.Cancel();
                _busyTask.Wait(1000);
                _busyTask = null;
            }
            catch { }
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        Exception _LoadException = null;
        public Exception Error { get { return _LoadException; } set { _LoadException = value; } }
        long _ElapsedMilliseconds = 0;
        public long ElapsedMilliseconds { get { return _ElapsedMilliseconds; } }

        string _WebProxyAddress = string.Empty;
        public string Proxy { get { return _WebProxyAddress; } set { _WebProxyAddress = value; } }
        string _WebProxyUserName = string.Empty;
        public string UserName { get { return _WebProxyUserName; } set { _WebProxyUserName = value; } }
        string _WebProxyUserPassword = string.Empty;
        public string Password { get { return _WebProxyUserPassword; } set { _WebProxyUserPassword = value; } }

        /// <summary>
        /// Spreads tiles over servers. For example, x=3, y=2, max=4 gives (3+4)%4 = 3.
        /// </summary>
        protected static int GetServerNum(int x, int y, int max = 4) => (x + 2 * y) % max;

        string _TileUrl = @"http://{abc:s,OpenStreetMap Server 1|http://a.tile.openstreetmap.org/|OpenStreetMap Server 2|http://b.tile.openstreetmap.org/|OpenStreetMap Server 3|http://c.tile.openstreetmap.org/}/{zoom}/{x}/{y}.png";
        /// <summary>
        /// Builds a tile URL by plain text replacement of the {server}, {zoom}, {x}, {y}, {r2} and
        /// {abc} tokens. {abc} receives the quadkey, and {r2} receives GetServerNum of the tile.
        /// </summary>
        private string TileUrl(string quadKey, int zoom, int x, int y, int server) => _TileUrl.Replace("{server}", server.ToString()).Replace("{zoom}", zoom.ToString()).Replace("{x}", x.ToString()).Replace("{y}", y.ToString()).Replace("{r2}", GetServerNum(x, y, 4).ToString()).Replace("{abc}", quadKey);
        /// <summary>
        /// One zoom level: its level number, the view-scale range it serves, its tile cache table
        /// and the bounds last loaded for it.
        /// </summary>
        class ZoomLevel
        {
            int _LOD;
            double _Lower, _Upper;
            DataTable _Tiles; public BoundingBox CoveredBounds = BoundingBox.Null;
            public ZoomLevel(int lod, double lower, double upper)
            {
                _Tiles = new DataTable();
                _Tiles.Columns.Add("Geometry", typeof(Geometry));
                _Tiles.Columns.Add("QuadKey", typeof(string));
                _Tiles.Columns.Add("x", typeof(int));
                _Tiles.Columns.Add("y", typeof(int));
                _Tiles.Columns.Add("Zoom", typeof(int));
                // The QuadKey column is the primary key. This lets Rows.Find look tiles up, and
                // makes LoadDataRow update a row with an existing key instead of adding a
                // duplicate.
                _Tiles.PrimaryKey = new DataColumn[] { _Tiles.Columns[1] };
                _Lower = lower;
                _Upper = upper;
                _LOD = lod;
            }
            public int LOD => _LOD;
            public double LowerScale => _Lower;
            public double UpperScale => _Upper;
            public DataTable Tiles => _Tiles;
        }
        /// <summary>
        /// Carries a web request, its tile's quadkey and the zoom level the tile belongs to, into
        /// the response callback.
        /// </summary>
        sealed class TileRequest
        {
            WebRequest _WebRqst;
            string _QuadKey;
            ZoomLevel _LOD;
            public TileRequest(WebRequest webRqst, string quadKey, ZoomLevel lod)
            {
                _QuadKey = quadKey;
                _WebRqst = webRqst;
                _LOD = lod;
            }
            public WebRequest WebRqst => _WebRqst;
            public string QuadKey => _QuadKey;
            public ZoomLevel LOD => _LOD;
        }
        ZoomLevel[] _LODs = null; ZoomLevel _CurrentLOD = null;
        /// <summary>
        /// Returns the first level whose scale range holds the focused scene's view scale. For
        /// example, a scale of 1.0e6 falls in 8.67188e5 to 1.734375e6 and gives level 9. A scale on
        /// a shared boundary goes to the earlier, coarser level. With no engine or focused scene,
        /// the scale 2.22e8 gives level 1. A negative scale gives null. The level array is built on
        /// first use and then reused.
        /// </summary>
        private ZoomLevel SelectActiveLOD()
        {
            double Scale = (_Content.Engine != null && _Content.Engine.FocusedScene != null) ? _Content.Engine.FocusedScene.ViewScale : 2.22e+008;
            if (_LODs == null) { _LODs = new ZoomLevel[] { new ZoomLevel(1, 2.22e+008, double.MaxValue), new ZoomLevel(2, 1.11e+008, 2.22e+008), new ZoomLevel(3, 5.55e+007, 1.11e+008), new ZoomLevel(4, 2.775e+007, 5.55e+007), new ZoomLevel(5, 1.3875e+007, 2.775e+007), new ZoomLevel(6, 6.9375e+006, 1.3875e+007), new ZoomLevel(7, 3.46875e+006, 6.9375e+006), new ZoomLevel(8, 1.734375e+006, 3.46875e+006), new ZoomLevel(9, 8.671880e+005, 1.734375e+006), new ZoomLevel(10, 4.335940e+005, 8.671880e+005), new ZoomLevel(11, 2.167970e+005, 4.335940e+005), new ZoomLevel(12, 1.083980e+005, 2.167970e+005), new ZoomLevel(13, 5.419900e+004, 1.083980e+005), new ZoomLevel(14, 2.710000e+004, 5.419900e+004), new ZoomLevel(15, 6.000000e+003, 2.710000e+004), new ZoomLevel(16, 4.000000e+003, 6.000000e+003), new ZoomLevel(17, 3.000000e+003, 4.000000e+003), new ZoomLevel(18, 1.694000e+003, 3.000000e+003), new ZoomLevel(19, 8.470000e+002, 1.694000e+003), new ZoomLevel(20, 4.230000e+002, 8.470000e+002), new ZoomLevel(21, 2.120000e+002, 4.230000e+002), new ZoomLevel(22, 1.060000e+002, 2.120000e+002), new ZoomLevel(23, 0.000000e+000, 1.060000e+002) }; }
            foreach (ZoomLevel lod in _LODs) { if (lod.LowerScale <= Scale && Scale <= lod.UpperScale) { return lod; } }
            return null;
        }

        /// <summary>
        /// Reads up to five comma-separated fields from the command text, in this order. An empty
        /// first field keeps the current URL template. A second field that is missing or equals "No
        /// Proxy", in any letter case, turns the proxy off, and any other value turns it on. The
        /// proxy address, user name and password are quoted strings, and each is read only if the
        /// one before it was present.
        /// </summary>
        void ParseEmbeddedCommand()
        {
            StringParser sp = new StringParser(_Content.SubstitutedCommandText().Trim());
            string urlTemplate = sp.PassString(',');
            if ((urlTemplate != null) && (urlTemplate != string.Empty)) { _TileUrl = urlTemplate; }

            string useProxString = sp.PassString(','); if ((useProxString == null) || string.Compare(useProxString, "No Proxy", true) == 0) { _UseProxy = false;} else { _UseProxy = true; }

            _WebProxyAddress = string.Empty; _WebProxyUserName = string.Empty; _WebProxyUserPassword = string.Empty;
            string pAddr = string.Empty; if (sp.PassQuotedString(ref pAddr))
            {
                _WebProxyAddress = pAddr; sp.Pass(",");
                string pUName = string.Empty; if (sp.PassQuotedString(ref pUName))
                {
                    _WebProxyUserName = pUName; sp.Pass(",");
                    string pUPass = string.Empty; if (sp.PassQuotedString(ref pUPass))
                    { _WebProxyUserPassword = pUPass; }
                }
            }
            // Records the current level, which the view-change handler and the tile callbacks
            // compare against.
            _CurrentLOD = SelectActiveLOD();
        }
        bool _UseProxy = false;
        /// <summary>
        /// Runs once per tile response, on a thread the web request chooses. It appends the decoded
        /// tile to its level's table under that table's lock, then publishes the table if the level
        /// is still current and raises Loaded.
        /// </summary>
        protected void LoadTileCallBack(IAsyncResult result)
        {
            var rqst = result.AsyncState as TileRequest;
            try
            {
                // The response and its stream are disposed once read, freeing the connection for
                // the host's next tile; the image keeps a copy of the bytes it is drawn from.
                var bytes = new MemoryStream();
                using (var response = rqst.WebRqst.EndGetResponse(result)) using (var stream = response.GetResponseStream()) { stream.CopyTo(bytes); }
                System.Drawing.Image nImg = Image.FromStream(bytes);
                BingTileSystem.QuadKeyToTopLeftLatLong(rqst.QuadKey, out var lat, out var lon, out var latSpan, out var lonSpan);
                var imgShp = ImageExtensions.LoadImage(ImageHelper.GetImageFormat(nImg), new SPoint2D(lon, lat - lonSpan), new SPoint2D(latSpan * 1.01, 0), new SPoint2D(0, lonSpan * 1.01), nImg, 0);
                BingTileSystem.QuadKeyToTileXY(rqst.QuadKey, out var x, out var y, out var zoom);
                object[] row = new object[] { imgShp, rqst.QuadKey, x, y, zoom };
                // The table is locked because several callbacks and the loading thread can touch
                // it at the same time.
                lock (rqst.LOD.Tiles) { rqst.LOD.Tiles.LoadDataRow(row, true); }
            }
            catch (WebException we)
            {
                var responseStatus = (we.Response as HttpWebResponse)?.StatusCode;
                we.Response?.Close();
                // Cancelled requests, protocol errors and HTTP 500 or 400 responses only cause
                // that tile to be skipped. Any other web failure is stored as the load error,
                // which stops the request loop at its next check.
                if (we.Status != WebExceptionStatus.RequestCanceled && we.Status != WebExceptionStatus.ProtocolError && responseStatus != HttpStatusCode.InternalServerError && responseStatus != HttpStatusCode.BadRequest) _LoadException = we;
            }
            catch (Exception e) { _LoadException = e; }

            if (rqst != null && rqst.LOD == _CurrentLOD && _Content != null)
            {
                // Data is cleared before the table is reassigned, so the same table object is
                // assigned afresh rather than set to itself.
                _Content.Data = null;
                _Content.Data = rqst.LOD.Tiles;
            }

            // Loaded is raised after every response, including failed ones.
            if (Loaded != null) Loaded(this, new EventArgs());
        }

        /// <summary>
        /// Works out the tile range covering the frustum's ground-plane points at the active level,
        /// prunes cached tiles outside that range and requests the missing tiles. It returns
        /// without waiting for responses, and the callbacks fill the table later.
        /// </summary>
        private void DoLoadBackgroundWorker(BackgroundWorker bw, DoWorkEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(_Content.LoadFilterScript)) throw new SpatialVUException("Layer Loader " + Name + ", does not support Load Filter");
            _LoadException = null; ParseEmbeddedCommand(); ZoomLevel activeLOD = SelectActiveLOD();
            BoundingBox2D View = new BoundingBox2D();
            View.Empty = true;
            View.UnionWith(_Content.FrustrumToLoad.ZeroHorzPlanePoints);
            // Tile y grows southwards, so the north-west corner gives the minimum x and y, and the
            // south-east corner gives the maximum. A range of x 10..12 and y 5..6, for example,
            // covers 3 × 2 = 6 tiles.
            BingTileSystem.LatLongToTileXY(View.Upper.Y, View.Lower.X, activeLOD.LOD, out var minX, out var minY);
            BingTileSystem.LatLongToTileXY(View.Lower.Y, View.Upper.X, activeLOD.LOD, out var maxX, out var maxY);
            activeLOD.CoveredBounds = _Content.BoundsToLoad;
            var tileTable = activeLOD.Tiles;

            lock (tileTable)
            {
                foreach (DataRow r in tileTable.Rows) 
                {
                    if (bw != null && bw.CancellationPending) { if (e != null) e.Cancel = true; return; }
                    int X = Convert.ToInt32(r["x"]);
                    int Y = Convert.ToInt32(r["y"]);
                    // Delete only marks a row. AcceptChanges then removes the marked rows after
                    // the loop, so the enumeration is not disturbed.
                    if (X < minX || X > maxX) { r.Delete(); }
                    else { if (Y < minY || Y > maxY) r.Delete(); }
                }
                tileTable.AcceptChanges();
            }

            int idxSrvr = 0;
            List<TileRequest> webRquxs = new List<TileRequest>();
            for (var x = minX; x <= maxX; x++)
            {
                if (_LoadException != null) return;
                for (var y = minY; y <= maxY; y++)
                {
                    if (_LoadException != null) return;
                    // The check runs before each new tile is considered, counting the requests
                    // issued so far in this load.
                    if (webRquxs.Count > _MaxTilesToLoad) { _LoadException = new Exception("Max Tile Count Exceeded"); return; }
                    if (bw != null && bw.CancellationPending) { if (e != null) e.Cancel = true; return; }
                    var quadKey = BingTileSystem.TileXYToQuadKey(x, y, activeLOD.LOD);
                    // Tiles already in the cache are not requested again. The callbacks add rows
                    // meanwhile, so the table is read under their lock.
                    bool missing; lock (tileTable) { missing = tileTable.Rows.Find(quadKey) == null; }
                    if (missing)
                    {
                        TileRequest req = null;
                        try
                        {
                            var webRqst = WebRequest.Create(TileUrl(quadKey, activeLOD.LOD, x, y, idxSrvr)) as HttpWebRequest;
                            webRqst.UserAgent = "BrireLix Spatial Map Engine";
                            if (_UseProxy)
                            {
                                NetworkCredential webProxyCreds = new NetworkCredential(_WebProxyUserName, _WebProxyUserPassword);
                                webRqst.Proxy = new WebProxy(new Uri(_WebProxyAddress), true, new string[0], webProxyCreds);
                            }
                            // Rotates through server indexes 0 to 3 for each request created.
                            idxSrvr = (idxSrvr + 1) % 4;
                            req = new TileRequest(webRqst, quadKey, activeLOD);
                            webRquxs.Add(req);
                            webRqst.BeginGetResponse(LoadTileCallBack, req);
                        }
                        catch (Exception ex) { _LoadException = ex; _Content.Data = null; _Content.SummaryData = null; return; }
                    }
                }
            }
            // The table is published now with the cached tiles. Tiles still in flight appear as
            // their callbacks run.
            _Content.Data = null;
            _Content.Data = tileTable;
            // Summary data is always the level-1 table.
            _Content.SummaryData = _LODs[0].Tiles;
        }

        Task _busyTask = null;
        CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Cancels any earlier load, starts a fresh token source and runs the load on the thread
        /// pool, then raises the completion handler once the task finishes. Exceptions from the
        /// await are swallowed.
        /// </summary>
        async void LoadAsyncBackgroundWorker()
        {
            Cancel();
            _LoadException = null;
            _ElapsedMilliseconds = 0;
            _cancelTokenSource = new CancellationTokenSource();

            try
            {
                _busyTask = Task.Run(() => DoLoadWork(), _cancelTokenSource.Token);

                if (_busyTask != null)
                {
                    await _busyTask;
                }
                PrivateLoad_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));
            }
            catch
            {
            }
        }

        private void DoLoadWork()
        {
            PrivateLoad_DoWork(null, null);
        }

        /// <summary>
        /// Runs the request phase on the calling thread and stores any exception in Error instead
        /// of throwing it.
        /// </summary>
        public void Load()
        {
            _LoadException = null;
            try { DoLoadBackgroundWorker(null, null); }
            catch (Exception e) { _LoadException = e; }
        }

        /// <summary>
        /// Saving is not supported. The call only records a NotSupportedException as the error.
        /// </summary>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            _LoadException = new NotSupportedException();
        }

        public void ClearErrors()
        {
            _LoadException = null;
        }

        /// <summary>
        /// Returns an empty table with the same columns as each zoom level's tile cache.
        /// </summary>
        public object LoadSchema()
        {
            return new DataTable()
            {
                Columns =
                {
                    { "Geometry", typeof(Geometry) },
                    { "QuadKey", typeof(String) },
                    { "x", typeof(Int32) },
                    { "y", typeof(Int32) },
                    { "Zoom", typeof(Int32) }
                }
            };
        }
        public bool IsCancellationPending => _cancelTokenSource.IsCancellationRequested;

        /// <summary>
        /// Empties every level's tile table under its lock and resets each level's covered bounds.
        /// It does nothing before the levels have been built.
        /// </summary>
        public void ClearCacheing()
        {
            if (_LODs != null)
            {
                foreach (ZoomLevel lod in _LODs)
                {
                    lock (lod.Tiles) { lod.Tiles.Clear(); }
                    lod.CoveredBounds = BoundingBox.Null;
                }
            }
        }

        string _UISaveConnectionString = null; public string UISaveConnectionString { get { return _UISaveConnectionString; } set { _UISaveConnectionString = value; } }
        string _UISaveCommandText = null; public string UISaveCommandText { get { return _UISaveCommandText; } set { _UISaveCommandText = value; } }

        public Boolean CanBrowseData { get { return false; } }
    }
}
