/*
 * Shows web map tiles as a raster layer. The layer's command text selects the scenery and proxy
 * settings, the focused scene's view scale selects one of 23 zoom levels, and the frustum being
 * loaded selects a range of tile X/Y indices. Each zoom level keeps its own DataTable of tile
 * images keyed by QuadKey, which acts as a cache: tiles that leave the view are deleted and only
 * missing tiles are requested. Requests run asynchronously, and each response callback decodes the
 * image, adds a row, republishes the table if its level is still current and raises Loaded.
 * StartLoad runs the load on a Task, and Cancel flags its token and waits briefly.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using Saving = BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class GoogleLayerLoader : ILayerLoader
    {
        #region Local class

        /// <summary>
        /// One zoom level: its level of detail, the view-scale band it serves and the cache table
        /// of tiles fetched for it. The QuadKey primary key lets LoadData find cached tiles with
        /// Rows.Find and makes LoadDataRow replace a row rather than add a second one for the same
        /// tile.
        /// </summary>
        private sealed class ZoomLevel
        {
            private int iLOD;
            private double scaleTop;
            private double scaleBtm;

            private DataTable table;
            /// <summary>
            /// Set to the bounds being loaded by LoadData and reset to Null by ClearCacheing.
            /// </summary>
            public BoundingBox Bounds = BoundingBox.Null;

            public ZoomLevel(int _LOD, double _scaleBtm, double _scaleTop)
            {
                table = new DataTable();

                lock (table)
                {
                    table.Columns.Add("SpatialObjects", typeof(Geometry));
                    table.Columns.Add("QuadKey", typeof(string));
                    table.Columns.Add("TileX", typeof(int));
                    table.Columns.Add("TileY", typeof(int));
                    table.Columns.Add("TileZ", typeof(int));

                    table.PrimaryKey = new DataColumn[] { table.Columns["QuadKey"] };

                    scaleBtm = _scaleBtm;
                    scaleTop = _scaleTop;
                    iLOD = _LOD;
                }
            }

            public int LevelOfDetail => iLOD;
            public double ScaleBottom => scaleBtm;
            public double ScaleTop => scaleTop;
            public DataTable Table => table;
        }

        #endregion

        #region public enum SceneryType
        public enum SceneryType
        {
            Roads,
            Satellite,
            OverlayRoads,
            OverlaySatellite
        } 
        #endregion

        #region Local variables

        private Layer layer;
        /// <summary>
        /// Tile URL pattern. {lyrs} is filled per scenery when the fields below are initialised,
        /// while {3} (the server number), {x}, {y} and {z} are filled for each tile in
        /// FormatGoogleBingUri.
        /// </summary>
        private static string tileURLTemplate = "http://mt{3}.google.com/vt/lyrs={lyrs}&hl=en&opts=r&s=Gal&x={x}&y={y}&z={z}";
        private static string tileURLRoad = tileURLTemplate.Replace("{lyrs}", "m@104");
        private string tileURLSatellite = tileURLTemplate.Replace("{lyrs}", "s@104");
        private string tileURLOverlayRoads = tileURLTemplate.Replace("{lyrs}", "h@104");
        private string tileURLOverlaySatellite = tileURLTemplate.Replace("{lyrs}", "y");
        private Task task;

        /// <summary>
        /// Created fresh by each StartLoad. IsCancellationPending reads it, so after Cancel it
        /// stays cancelled until the next start.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();

        private EventHandler loadedEvent;
        private Exception error;
        private long elapsed;
        private SceneryType Scene;
        /// <summary>
        /// Cap on tile requests per load, exposed as MaxTilesToLoad. LoadData stops with an error
        /// once the request count goes past it.
        /// </summary>
        private int maxAbsoluteZ = 128;

        private bool uiUseProxy;
        private string uiProxy = string.Empty;
        private string uiUser = string.Empty;
        private string uiPass = string.Empty;
        /// <summary>
        /// Zoom level that was active when the command text was last parsed. Tile callbacks only
        /// republish tables of this level, and view changes are compared against it.
        /// </summary>
        private ZoomLevel currentScale;
        /// <summary>
        /// All zoom levels, built once on the first read of ActiveScale and then kept, so their
        /// tile caches survive between loads until ClearCacheing.
        /// </summary>
        private ZoomLevel[] gscales; 
        private string uiCS;
        private string uiCT;

        #endregion

        #region public GoogleLayerLoader()
        public GoogleLayerLoader()
        {

        }
        #endregion

        #region ILayerLoader Members

        public string Name
        {
            get { return "Google Layer Loader"; }
        }

        public void RefreshSource()
        {
            
        }

        public Layer Layer
        {
            get { return layer; }
            set
            {
                // The handler is detached from the old layer's engine before switching, so view
                // changes of a layer no longer served stop reaching this loader.
                if (layer != null)
                {
                    if (layer.Engine.SceneList.Count > 0)
                    {
                        layer.Engine.OnViewChanged -= engine_OnViewChanged;
                    }
                }
                layer = value;
                if (layer == null)
                    return;

                // Every assignment overwrites the layer's projection, loading flags, bounds and
                // styling with the fixed values of InitSettings.
                InitSettings();

                if (layer.Engine.SceneList.Count > 0)
                {
                    // Removing before adding keeps a single subscription when the same layer, or
                    // another layer on the same engine, is assigned again.
                    layer.Engine.OnViewChanged -= engine_OnViewChanged;
                    layer.Engine.OnViewChanged += engine_OnViewChanged;
                }
            }
        }

        public bool HasLoadableProjection()
        {
            return true;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public void InitSettings()
        {
            if (layer == null)
                return;
            // For Google/Bing aerial imagery. Google Maps uses an unusual projection, available in PostGIS as 3857.
            layer.ProjectionWKT = "PROJCS[\"WGS 84 / Pseudo-Mercator\",GEOGCS[\"Popular Visualization CRS\",DATUM[\"Popular_Visualization_Datum\",SPHEROID[\"Popular Visualisation Sphere\",6378137,0,AUTHORITY[\"EPSG\",\"7059\"]],TOWGS84[0,0,0,0,0,0,0],AUTHORITY[\"EPSG\",\"6055\"]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4055\"]],PROJECTION[\"Mercator_1SP\"],PARAMETER[\"central_meridian\",0],PARAMETER[\"scale_factor\",1],PARAMETER[\"false_easting\",0],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1,AUTHORITY[\"EPSG\",\"9001\"]],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH],EXTENSION[\"PROJ4\",\"+proj=merc +a=6378137 +b=6378137 +lat_ts=0 +lon_0=0 +x_0=0 +y_0=0 +k=1 +units=m +nadgrids=@null +wktext  +no_defs\"],AUTHORITY[\"EPSG\",\"900913\"]]";
            layer.Volatile = false;
            layer.AutoLoad = false;
            // DynamicLoad is switched on; LoadData uses the layer's FrustrumToLoad to choose which
            // tiles to fetch.
            layer.DynamicLoad = true;
            // Scene is still the default Roads here unless it was set through Scenery, because the
            // command text is parsed only when loading.
            layer.Description = "Google Layer " + Scene.ToString();
            layer.Dimension = 2;
            layer.DefaultColour = SVUColor.DarkGray;
            layer.BorderWidth = 0;
            layer.Selectable = false;
            layer.Snapable = false;
            // Yes - this looks odd     - the Y bounds are correct    - do not touch
            layer.StaticBounds = new BoundingBox(-180, -85.05112878, 0, 180, 85.05112878, 0); 
            layer.Attribution = "Google Imagery (via Bing)";
            layer.LayerImage = (Image)global::ImageResources.GetLogoBitmap();
        }

        private void engine_OnViewChanged(SpatialVUScene scene)
        {
            // Levels are compared as objects, so CurrentlyCoveredBounds is reset only when the
            // view scale moves into another band. Example: zooming from view scale 500000 (level
            // 10) to 300000 (level 11) resets it, while 500000 to 450000 stays in level 10 and
            // does not.
            if (this.ActiveScale != currentScale)
                layer.CurrentlyCoveredBounds = BoundingBox.Null;

        }

        public int MaxTilesToLoad
        {
            get { return maxAbsoluteZ; }
            set { maxAbsoluteZ = value; }
        }

        /// <summary>
        /// Cancel waits up to a second for the previous task before a new token source and task
        /// replace it. LoadData catches its own exceptions into Error, so Loaded is raised once the
        /// task ends unless cancellation was requested meanwhile.
        /// </summary>
        public async void StartLoad()
        {
            Cancel();

            error = null;
            elapsed = 0;
            cts = new CancellationTokenSource();

            try
            {
                // The token only keeps the task from starting if it is already cancelled. Once the
                // task is running, LoadData notices cancellation through IsCancellationPending.
                task = Task.Run(new Action(LoadData), cts.Token);
                if (task != null)
                    await task;

                WorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));
            }
            catch { }
        }

        private void WorkerCompleted(object p, RunWorkerCompletedEventArgs x)
        {
            // Loaded is suppressed when the current token source has been cancelled, so a
            // cancelled load reports nothing.
            if (!IsCancellationPending)
            {
                loadedEvent?.Invoke(this, x);
            }
        }

        private void OnWorkerProgressChanged(object p, ProgressChangedEventArgs x)
        {
            // Not supported
        }

        /// <summary>
        /// Runs a load with no worker or event args. An exception is stored in Error, and
        /// CurrentlyCoveredBounds is reset to Null.
        /// </summary>
        private void OnLoadProc(object p, DoWorkEventArgs x)
        {
            Thread.CurrentThread.Name = "Google " + layer.Description;

            try
            {
                LoadData(null, x);
                error = null;
            }
            catch (Exception y)
            {
                error = y;
                layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        public bool Busy => (task == null ? false : !task.IsCompleted);

        public event EventHandler Loaded
        {
            // A handler added concurrently on another thread is not lost, because CompareExchange
            // rejects a combination built on a stale value and the loop rebuilds it.
            add
            {
                EventHandler OriginalValue;
                EventHandler ModifiedValue;

                do
                {
                    OriginalValue = loadedEvent;
                    ModifiedValue = (EventHandler)Delegate.Combine(OriginalValue, value);
                } while (System.Threading.Interlocked.CompareExchange(ref loadedEvent, ModifiedValue, OriginalValue) != OriginalValue);
            }

            remove
            {
                EventHandler OriginalValue;
                EventHandler ModifiedValue;

                do
                {
                    OriginalValue = loadedEvent;
                    ModifiedValue = (EventHandler)Delegate.Remove(OriginalValue, value);
                } while (System.Threading.Interlocked.CompareExchange(ref loadedEvent, ModifiedValue, OriginalValue) != OriginalValue);
            }
        }

        public void Cancel()
        {
            if (task == null)
                return;
            try
            {
                // Requests cancellation, then blocks for up to 1000 ms. When the wait ends, by
                // completion or by timeout, the field is cleared, so Busy reports false even if
                // the task is still running.
                cts.Cancel();
                task.Wait(1000);
                task = null;
            }
            catch { }
        }
    
        public Saving.FieldList GetFieldList()
        {
            return null;
        }

        public Exception Error { get => error; set => error = value; }

        public long ElapsedMilliseconds { get => elapsed; }

        public SceneryType Scenery { get => Scene; set => Scene = value; }

        public string Proxy { get => uiProxy; set => uiProxy = value; }

        public string UserName { get => uiUser; set => uiUser = value; }

        public string Password { get => uiPass; set => uiPass = value; }

        /// <summary>
        /// Spreads tiles across numbered tile servers. Example: x=3, y=5, max=4 gives (3 + 10) % 4
        /// = 1, so the URL uses server 1.
        /// </summary>
        protected static int GetServerNum(int x, int y, int max)
        {
            return (x + 2 * y) % max;
        }

        /// <summary>
        /// Fills the URL chosen by Scene with the tile X, the tile Y, the level of detail and a
        /// server number from GetServerNum.
        /// </summary>
        private string FormatGoogleBingUri(string quadKey, int levelOfDetail, int tileX, int tileY, int serverIndex)
        {
            switch (Scene)
            {
                case SceneryType.Satellite:
                    return tileURLSatellite.Replace("{x}", tileX.ToString())
                        .Replace("{y}", tileY.ToString()).Replace("{z}", levelOfDetail.ToString())
                        .Replace("{3}", GetServerNum(tileX, tileY, 4).ToString());
                case SceneryType.Roads:
                    return tileURLRoad.Replace("{x}", tileX.ToString())
                        .Replace("{y}", tileY.ToString()).Replace("{z}", levelOfDetail.ToString())
                        .Replace("{3}", GetServerNum(tileX, tileY, 4).ToString());
                case SceneryType.OverlayRoads:
                    return tileURLOverlayRoads.Replace("{x}", tileX.ToString())
                        .Replace("{y}", tileY.ToString()).Replace("{z}", levelOfDetail.ToString())
                        .Replace("{3}", GetServerNum(tileX, tileY, 4).ToString());
                case SceneryType.OverlaySatellite:
                    return tileURLOverlaySatellite.Replace("{x}", tileX.ToString())
                        .Replace("{y}", tileY.ToString()).Replace("{z}", levelOfDetail.ToString())
                        .Replace("{3}", GetServerNum(tileX, tileY, 4).ToString());
                default:
                    // Reached only for a Scene value outside the four named members.
                    throw new SpatialVUException("Invalid Google Layer Type");
            }
        }

        private ZoomLevel ActiveScale
        {
            get
            {
                // With no engine or no focused scene the scale defaults to 222000000, which
                // selects level 1.
                double viewScale = layer.Engine != null && layer.Engine.FocusedScene != null ? layer.Engine.FocusedScene.ViewScale : 222000000;

                if (gscales == null)
                {
                    gscales = new ZoomLevel[]
                    {
                        new ZoomLevel(1,222000000,double.MaxValue),
                        new ZoomLevel(2,111000000,222000000),
                        new ZoomLevel(3,55500000,111000000),
                        new ZoomLevel(4,27750000,55500000),
                        new ZoomLevel(5,13875000,27750000),
                        new ZoomLevel(6,6937500,13875000),
                        new ZoomLevel(7,3468750,6937500),
                        new ZoomLevel(8,1734375,3468750),
                        new ZoomLevel(9,867188,1734375),
                        new ZoomLevel(10,433594,867188),
                        new ZoomLevel(11,216797,433594),
                        new ZoomLevel(12,108398,216797),
                        new ZoomLevel(13,54199,108398),
                        new ZoomLevel(14,27100,54199),
                        new ZoomLevel(15,6000,27100),
                        new ZoomLevel(16,4000,6000),
                        new ZoomLevel(17,3000,4000),
                        new ZoomLevel(18,1694,3000),
                        new ZoomLevel(19,847,1694),
                        new ZoomLevel(20,423,847),
                        new ZoomLevel(21,212,423),
                        new ZoomLevel(22,106,212),
                        new ZoomLevel(23,0,106),
                    };
                }
                // Bands share their edges and the first match wins, so a scale exactly on a
                // boundary picks the coarser level: 111000000 falls in both level 2 and level 3
                // and returns level 2. A negative scale matches nothing and yields null, which
                // makes LoadData return without loading.
                foreach(ZoomLevel scale in gscales)
                {
                    if (scale.ScaleBottom <= viewScale && viewScale <= scale.ScaleTop)
                        return scale;
                }
                return null;
            }
        }

        private void ParseCommandText()
        {
            // The command text is read as scenery, then a use-proxy flag, then up to three quoted
            // strings for proxy address, user name and password. Example: Overlay
            // Roads,true,"proxyhost","me","pw" gives OverlayRoads with the proxy on.
            StringParser sp = new StringParser(layer.SubstitutedCommandText().Trim());

            // First get layer type e.g. Roads, Satellite, Overlay Roads, Overlay Satellite
            string scenery = sp.PassString(',');
            // An empty or missing scenery field means Roads, and any unrecognised text, such as
            // Hybrid, falls through to OverlaySatellite.
            if (scenery == null || scenery == string.Empty || string.Compare(scenery, "Roads", true) == 0)
            {
                Scene = SceneryType.Roads;
            }
            else if (string.Compare(scenery, "Satellite", true) == 0)
            {
                Scene = SceneryType.Satellite;
            }
            else if (string.Compare(scenery, "Overlay Roads", true) == 0)
            {
                Scene = SceneryType.OverlayRoads;
            }
            else
            {
                Scene = SceneryType.OverlaySatellite;
            }

            // Next, whether to use a proxy
            string strUseProxy = sp.PassString(',');
            // Only "True", as the loader panel writes for a ticked proxy box, turns the proxy on;
            // a missing field or any other value leaves it off.
            if (string.Compare(strUseProxy, "True", true) == 0)
            {
                uiUseProxy = true;
            }
            else
            {
                uiUseProxy = false;
            }

            // rest will be of the form {"proxy","username","password"}
            uiProxy = string.Empty;
            uiUser = string.Empty;
            uiPass = string.Empty;

            // The three proxy fields were just cleared, so a shorter command text keeps no values
            // from an earlier parse. Each quoted field is read only if the one before it was
            // found.
            string tmp = string.Empty;
            if (sp.PassQuotedString(ref tmp))
            {
                uiProxy = tmp;
                sp.Pass(",");
                string tmp2 = string.Empty;
                if (sp.PassQuotedString(ref tmp2))
                {
                    uiUser = tmp2;
                    sp.Pass(",");
                    string tmp3 = string.Empty;
                    if (sp.PassQuotedString(ref tmp3))
                    {
                        uiPass = tmp3;
                    }
                }
            }
            // The active level is captured here, at the start of each load, for the tile callbacks
            // and the view-change check to compare against.
            currentScale = ActiveScale;
        }

        /// <summary>
        /// Runs on a web request thread for each tile. It reads the whole response, decodes it as
        /// an image, places it by its QuadKey and adds it to the requesting level's table under
        /// that table's lock. Loaded is raised after every tile, whether it succeeded or failed, so
        /// listeners see the layer fill in tile by tile.
        /// </summary>
        private void WorkerCompleted(IAsyncResult ar)
        {
            TileRequest state = ar.AsyncState as TileRequest;

            try
            {
                // The body is copied into a MemoryStream before the response is disposed, because
                // Image.FromStream needs its stream to stay readable for the image's lifetime.
                var bytes = new System.IO.MemoryStream();
                using (var response = state.Request.EndGetResponse(ar)) using (var stream = response.GetResponseStream()) { stream.CopyTo(bytes); }
                Image image = Image.FromStream(bytes);

                double scl;
                double imgMin, imgMax, imgBtm;
                // The values from the quadkey position the image, and the two extent values passed
                // to LoadImage are both multiplied by 1.01.
                VU.BingTileSystem.QuadKeyToTopLeftLatLong(state.QuadKey, out imgBtm, out imgMin, out imgMax, out scl);
                // Ensure x co-ords can be read L->R
                Image2D thisImage = ImageExtensions.LoadImage(ImageHelper.GetImageFormat(image), new SPoint2D(imgMin, imgBtm - scl), new SPoint2D(imgMax * 1.01, 0), new SPoint2D(0, scl * 1.01), image, 0);

                int TileX, TileY, TileZ;
                BingTileSystem.QuadKeyToTileXY(state.QuadKey, out TileX, out TileY, out TileZ);

                object[] row = new object[]
                {
                    thisImage,
                    state.QuadKey,
                    TileX,
                    TileY,
                    TileZ,
                };

                DataTable t = state.Scale.Table;
                // LoadDataRow with acceptChanges true updates the row when the QuadKey is already
                // present, so a tile delivered twice stays one row.
                lock (t)
                    t.LoadDataRow(row, true);
            }
            catch (WebException e)
            {
                // Could get cancelations or 500 / 400 if outside bounds - ignore those
                if (e.Status != WebExceptionStatus.RequestCanceled && e.Status != WebExceptionStatus.ProtocolError
                    && ((HttpWebResponse)e.Response)?.StatusCode != HttpStatusCode.InternalServerError
                    && ((HttpWebResponse)e.Response)?.StatusCode != HttpStatusCode.BadRequest)
                {
                    // Any other network failure is kept in Error. LoadData checks Error before
                    // each tile, so it stops issuing requests once Error is set.
                    error = e;
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            // Only tiles of the level captured at parse time are republished. A late response for
            // a level the view has since left stays cached in that level's own table.
            if (state != null && state.Scale == currentScale && layer != null)
            {
                layer.Data = null;
                layer.Data = state.Scale.Table;
            }

            if (this.loadedEvent != null)
                loadedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Works in three steps: it resolves the level and tile range for the frustum, prunes
        /// cached rows outside that range, and then requests tiles not yet cached. It publishes the
        /// level's table immediately, before the responses arrive.
        /// </summary>
        private void LoadData(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException("LoadFilterScript is not supported in layer " + this.Name + ".");

            error = null;
            ParseCommandText();

            DataTable schema;

            ZoomLevel googleScale = ActiveScale;
            if (googleScale == null)
                return;

            BoundingBox2D frustrumBounds = new BoundingBox2D() { Empty = true };
            frustrumBounds.UnionWith(layer.FrustrumToLoad.ZeroHorzPlanePoints);

            int minX, minY, maxX, maxY;
            // Tile Y grows southward, so the north-west corner gives the smallest X and Y and the
            // south-east corner the largest.
            BingTileSystem.LatLongToTileXY(frustrumBounds.Upper.Y, frustrumBounds.Lower.X, googleScale.LevelOfDetail, out minX, out minY);
            BingTileSystem.LatLongToTileXY(frustrumBounds.Lower.Y, frustrumBounds.Upper.X, googleScale.LevelOfDetail, out maxX, out maxY);

            googleScale.Bounds = layer.BoundsToLoad;

            schema = googleScale.Table;
            // Delete only marks these unchanged rows, so iterating Rows stays valid until
            // AcceptChanges removes them. A cached tile survives only if both its X and its Y lie
            // in the new range.
            lock (schema)
            {
                foreach (DataRow r in schema.Rows)
                {
                    if (worker != null && IsCancellationPending)
                    {
                        if (e != null)
                            e.Cancel = true;
                        return;
                    }

                    int TileX = Convert.ToInt32(r["TileX"]);
                    Convert.ToInt32(r["TileZ"]);

                    // First delete the rows no longer in the view
                    // not bothered about Z aspects as that's all within this layer
                    if (TileX < minX || TileX > maxX)
                    {
                        r.Delete();
                        continue;
                    }
                    int TileY = Convert.ToInt32(r["TileY"]);
                    if (TileY < minY || TileY > maxY)
                    {
                        r.Delete();
                        continue;
                    }
                }
                schema.AcceptChanges();
            }

            // Now build the new row(s) 
            int proxyServerCount = 0;

            List<TileRequest> requests = new List<TileRequest>();

            for (int x = minX; x <= maxX; x++)
            {
                if (error != null)
                    return;

                for (int y = minY; y <= maxY; y++)
                {
                    if (error != null)
                    {
                        return;
                    }
                    // Only issued requests count; cached tiles do not. Example: with
                    // MaxTilesToLoad 128, once 129 requests have been issued, the next tile
                    // position stops the load with an error.
                    if (requests.Count > maxAbsoluteZ)
                    {
                        error = new Exception("Too many tiles to load");
                        return;
                    }

                    if (IsCancellationPending)
                    {
                        if (e != null)
                            e.Cancel = true;
                        return;
                    }

                    string quadKey = BingTileSystem.TileXYToQuadKey(x, y, googleScale.LevelOfDetail);

                    // Tile callbacks add rows meanwhile, so the key and the cache are read under
                    // the table lock they take.
                    bool cached;
                    lock (schema)
                    {
                        try
                        {
                            // Some tables are missing this on layers that were imported before v6.0
                            if (schema.PrimaryKey == null || schema.PrimaryKey.Length == 0)
                            {
                                schema.PrimaryKey = new DataColumn[] { schema.Columns["QuadKey"] };
                            }
                        }
                        catch
                        {
                            // Returning here ends this load with nothing published and no error
                            // recorded.
                            return; // Merge error - try again
                        }
                        cached = schema.Rows.Find(quadKey) != null;
                    }

                    if (!cached)
                    {
                        TileRequest state = null;
                        try
                        {
                            HttpWebRequest request = WebRequest.Create(FormatGoogleBingUri(quadKey, googleScale.LevelOfDetail, x, y, proxyServerCount)) as HttpWebRequest;
                            request.UserAgent = "Mozilla/5.0 (Windows NT 5.1; rv:25.0) Gecko/20100101 Firefox/25.0";

                            // With the proxy on, every request goes through uiProxy with the
                            // parsed user name and password. uiProxy must then be an absolute URI,
                            // or the Uri constructor throws and the load ends through the catch
                            // below.
                            if (uiUseProxy)
                            {
                                NetworkCredential myProxyCredentials = new NetworkCredential(uiUser, uiPass);
                                request.Proxy = new WebProxy(new Uri(uiProxy), true, new string[] { }, myProxyCredentials);
                            }

                            proxyServerCount = (proxyServerCount + 1) % 4;

                            state = new TileRequest(request, quadKey, googleScale);
                            requests.Add(state);

                            // The callback receives the TileRequest through AsyncState and writes
                            // into googleScale's table even if the view changes meanwhile.
                            request.BeginGetResponse(new AsyncCallback(WorkerCompleted), state);
                        }
                        catch (Exception ex)
                        {
                            error = ex;

                            // A failed request setup clears both Data and SummaryData rather than
                            // leaving a partial layer.
                            layer.Data = null;
                            layer.SummaryData = null;
                            return;
                        }
                    }
                }
            }

            // Published straight away with the cached tiles; rows for the requested tiles arrive
            // later through the callbacks, which republish the table. SummaryData always gets the
            // level 1 table.
            layer.Data = null;
            layer.Data = schema;
            layer.SummaryData = gscales[0].Table;

        }

        /// <summary>
        /// Synchronous load on the caller's thread, with errors kept in Error. Tile responses still
        /// arrive asynchronously after it returns.
        /// </summary>
        public void Load()
        {
            error = null;

            try
            {
                this.LoadData(null, null);
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            error = new NotSupportedException();
        }
        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Builds a new empty table with the tile columns each time, without the QuadKey primary
        /// key that the zoom level tables carry.
        /// </summary>
        public object LoadSchema()
        {
            // Default is no spatial data
            return new DataTable()
                {
                    Columns =
                {
                    { "SpatialObjects",typeof(Geometry)},
                    { "QuadKey", typeof(string) },
                    { "TileX", typeof(int) },
                    { "TileY", typeof(int) },
                    { "TileZ", typeof(int) }
                }
                };
        }

        /// <summary>
        /// Reads the current token source, so it answers only for the latest StartLoad.
        /// </summary>
        public bool IsCancellationPending { get => cts.IsCancellationRequested; }
        
        /// <summary>
        /// Empties every level's cache under that table's lock, so the next load requests all tiles
        /// in view again.
        /// </summary>
        public void ClearCacheing()
        {
            if (gscales != null)
            {
                foreach (ZoomLevel g in gscales)
                {
                    lock (g.Table)
                        g.Table.Clear();
                    g.Bounds = BoundingBox.Null;
                }
            }
        }

        public string UISaveConnectionString { get => uiCS; set => uiCS = value; }
        public string UISaveCommandText { get => uiCT; set => uiCT = value; }

        public bool CanBrowseData => false;

        /// <summary>
        /// Entry point that StartLoad hands to Task.Run.
        /// </summary>
        private void LoadData()
        {
            OnLoadProc(null, null);
        }

        #endregion

        #region Local class

        /// <summary>
        /// Carries the web request, the tile quadkey and the zoom level through BeginGetResponse to
        /// the callback, so the callback knows which table the tile belongs in without reading
        /// shared state.
        /// </summary>
        private sealed class TileRequest
        {
            private WebRequest request;
            private string quadKey;
            private ZoomLevel scale;

            public TileRequest(WebRequest _request, string _quadKey, ZoomLevel _tile)
            {
                quadKey = _quadKey;
                request = _request;
                scale = _tile;
            }

            public WebRequest Request => request;
            public string QuadKey => quadKey;
            public ZoomLevel Scale => scale;
        }

        #endregion
    }
}
