/*
 * Fetches map tile images from a tile server for the view shown in a layer's engine and caches
 * them per zoom level as DataTable rows. StartLoad cancels any earlier run and runs OnLoadWork on
 * a pool thread; that method reads the layer's command text, picks a zoom level from the first
 * scene's scale, drops cached rows outside the visible tile range and starts one asynchronous web
 * request per uncached tile. Each response arrives in StoreWebDrawables, which decodes the image,
 * adds a row to its level's table under a lock on that table and republishes the table if that
 * level is still current. Shared state is the _error field, the current zoomLevel field and the
 * lazily built zoomLevels array, whose tables are reached from the loading thread and from the
 * callbacks at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BrireLix.Spatial.VU;
using GLUtility;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
   public class OpenStreetMapsLayerLoader : ILayerLoader
    {
        /// <summary>
        /// The running load started by StartLoad; Cancel sets it back to null and Busy reads it.
        /// </summary>
        Task _backgroundTask;
        EventHandler _loadedEvent;
        /// <summary>
        /// Set by the loading thread and by every tile callback; OnLoadWork checks it between tiles
        /// and stops issuing requests once it is set.
        /// </summary>
        Exception _error;
        long _elapsedms;
        /// <summary>
        /// Replaced on each StartLoad, so IsCancellationPending always refers to the newest run.
        /// </summary>
        CancellationTokenSource _cts = new CancellationTokenSource();

        public OpenStreetMapsLayerLoader()
        {

        }
        public string Name => "Open Street Maps";

        public void RefreshSource()
        {
            
        }

        Layer layer;
        /// <summary>
        /// Upper bound on requests per load; the check in OnLoadWork runs before each tile cell, so
        /// loading stops once more than this many requests have been made.
        /// </summary>
        int maxTilesToLoad = 128;

        public Layer Layer
        {
            get
            {
                return layer;
            }
            set
            {
                // The old layer is unsubscribed under the same scene-count condition that was used
                // to subscribe it.
                if (layer != null && layer.Engine.SceneList.Count > 0) layer.Engine.OnViewChanged -= Engine_OnViewChanged;

                layer = value;
                if (layer == null)
                    return;

                InitSettings();

                if (layer.Engine.SceneList.Count > 0)
                {
                    // Removing before adding keeps a single subscription when the same layer is
                    // assigned more than once.
                    layer.Engine.OnViewChanged -= Engine_OnViewChanged;
                    layer.Engine.OnViewChanged += Engine_OnViewChanged;                    
                }

                

            }
        }

        public bool HasLoadableProjection()
        {
            return true;
        }

        public bool CanSave => false;


        /// <summary>
        ///     Initialises the Layer Settings
        /// </summary>
        public void InitSettings()
        {
            if (layer == null)
                return;

            // Tiles are in Web Mercator, so the static bounds below stop at the projection's
            // latitude limit of about ±85.0511 degrees rather than ±90.
            layer.ProjectionWKT = BrireLix.Spatial.Spd.Projection.ProjCS_WGS_1984_WEB_Mercator;
            layer.Volatile = false;
            layer.AutoLoad = false;
            layer.DynamicLoad = true;
            layer.Description = "Open Street Maps";
            layer.Dimension = 2;
            layer.DefaultColour = SVUColor.DarkGray;
            layer.BorderWidth = 0;
            layer.Selectable = false;
            layer.Snapable = false;
            layer.StaticBounds = new BoundingBox(-180, -85.05112878, 0, 180, 85.05112878, 0);
            layer.Attribution = "Published by OpenStreetMap";
            layer.LayerImage = (System.Drawing.Image)ImageResources.GetSplashBitmap();

        }

        /// <summary>
        /// Compares by reference against the level recorded by the last load; both come from the
        /// cached zoomLevels array. When the scale moves into another band, the layer's covered
        /// bounds are reset to Null.
        /// </summary>
        void Engine_OnViewChanged(SpatialVUScene s)
        {
            if (GetZoomLevel() != zoomLevel)
                layer.CurrentlyCoveredBounds = BoundingBox.Null;
        }

        public int MaxTilesToLoad
        {
            get { return maxTilesToLoad; }
            set { maxTilesToLoad = value; }
        }

        /// <summary>
        ///     The Asynchronous Loading routine
        /// </summary>
        public async void StartLoad()
        {
            // Any earlier run is stopped first, waiting up to one second, before its task field
            // and token source are replaced.
            this.Cancel();
            _error = null;
            this._elapsedms = 0;
            _cts = new CancellationTokenSource();
            // The method group resolves to the parameterless OnLoadWork, which routes into
            // OnLoadArgsDoWork; its exceptions are caught there and stored in _error.
            try { _backgroundTask = Task.Run(this.OnLoadWork, this._cts.Token); if (_backgroundTask != null) await _backgroundTask; }
            catch { }
            // Reported with no error and no cancellation whatever happened; callers read failures
            // through Error. Tile requests may still be pending when this Loaded fires, and each
            // one raises Loaded again.
            this.OnLoadArgsCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));
        }

        private void OnLoadArgsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Check that this task hasn't been canceled since, at that point, it wouldn't be the right task any more
            // and we would already have started up a new background loading task.
            if (!this.IsCancellationPending && this._loadedEvent != null)
                this._loadedEvent(this, e);
        }

        private void OnLoadArgsProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void OnLoadArgsDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Name = "SpatialVUControl Shape Loading Thread is " + this.layer.Description;
            try
            {
                this.OnLoadWork(null, e);
                this._error = null;
            }
            catch (Exception er)
            {
                _error = er;
                // On failure the covered bounds are reset to Null, so the layer is not treated as
                // covering any area.
                layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        public bool Busy
        {
            get
            {
                // Read once into a local so a concurrent Cancel that nulls the field cannot change
                // it between the null check and IsCompleted.
                Task? t = this._backgroundTask;
                if (t == null)
                {
                    return false;
                }
                else
                {
                    return !t.IsCompleted;
                }
            }
        }


        public event EventHandler Loaded
        {
            add
            {
                EventHandler h = this._loadedEvent;
                EventHandler h1;

                // Lock-free update: if another thread replaced the delegate between the read and
                // CompareExchange, the loop retries with the newer value, so no concurrent
                // subscription is lost.
                do
                {
                    h1 = h;
                    EventHandler h2 = (EventHandler)System.Delegate.Combine(h1, value);
                    h = System.Threading.Interlocked.CompareExchange(ref _loadedEvent, h2, h1);
                }
                while (h != h1);
            }

            remove
            {
                EventHandler h = this._loadedEvent;
                EventHandler h1;
                // Same retry loop as add, using Delegate.Remove.
                do
                {
                    h1 = h;
                    EventHandler h2 = (EventHandler)System.Delegate.Remove(h1, value);
                    h = System.Threading.Interlocked.CompareExchange(ref _loadedEvent, h2, h1);
                }
                while (h != h1);
            }
        }


        /// <summary>
        ///  Attempts to Cancel the load
        /// </summary>
        public void Cancel()
        {
            if (this._backgroundTask == null) return;
            try
            {
                // Only signals the token and waits up to one second; tile web requests already
                // started keep running and still call StoreWebDrawables.
                this._cts.Cancel();
                _backgroundTask.Wait(1000);
                _backgroundTask = null;
            }
            catch { }
        }

        public FieldList GetFieldList() { return null; }

        public Exception Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public long ElapsedMilliseconds
        {
            get
            {
                return _elapsedms;
            }
        }

        string proxy = string.Empty;
        string userName = string.Empty;
        string password = string.Empty;

        public string Proxy { get { return proxy; } set { proxy = value; } }
        public string UserName { get { return userName; } set { userName = value; } }
        public string Password { get { return password; } set { password = value; } }

        string template = "http://h.tile.openstreetmap.org/z/x/y.png";
        string[] subdomains = new string[] { "a", "b", "c" };

        private string ConstructWebUrl(string quadKey, int x, int y, int zoomLevel, int mirror)
        {
            // Plain sequential replacements, so the letters x, y and z may appear in the template
            // only as placeholders. With x=3, y=5, zoom 4 and mirror 1 the path becomes 4/3/5.png
            // and the host prefix "h." becomes "b.".
            string result= template.Replace("x", x.ToString()).Replace("y",y.ToString()).Replace("z", zoomLevel.ToString()).Replace("//h.", "//" + subdomains[mirror] + ".");
            return result;
         }

        ZoomLevel zoomLevel;
        /// <summary>
        /// Built once, on the first GetZoomLevel call, and kept for the loader's lifetime, so each
        /// level's tile table persists across loads as a cache.
        /// </summary>
        ZoomLevel[] zoomLevels;

        ZoomLevel GetZoomLevel()
        {
            // The first scene's ViewScale is read as metres per pixel; the Layer setter subscribes
            // to view changes only when such a scene exists.
            double mpp = layer.Engine.SceneList[0].ViewScale;

            if (zoomLevels == null)
            {
                zoomLevels = new ZoomLevel[]{
     new(1,222000000,double.MaxValue),
      new(2,111000000,222000000),
      new(3,55500000,111000000),
      new(4,27750000,55500000),
      new(5,13875000,27750000),
      new(6,6937500,13875000),
      new(7,3468750,6937500),
      new(8,1734375,3468750),
      new(9,867188,1734375),
      new(10,433594,867188),
      new(11,216797,433594),
      new(12,108398,216797),
      new(13,54199,108398),
      new(14,27100,54199),
      new(15,6000,27100),
      new(16,4000,6000),
      new(17,3000,4000),
      new(18,1694,3000),
      new(19,847,1694),
      new(20,423,847),
      new(21,212,423),
      new(22,106,212),
      new(23,0,106)
    };
            }
            // Bands are contiguous and both ends are inclusive, so a boundary value goes to the
            // earlier, coarser level: 222000000 picks level 1, and 5000 picks level 16. Null is
            // returned only for negative, NaN or infinite scales.
            foreach (ZoomLevel zl in zoomLevels)
                if (mpp >= zl.MinMetresPerPixel && mpp <= zl.MaxMetresPerPixel)
                    return zl;

            return null;
        }

        bool autoSave = false;

        void GetConfigurationParameters(Layer p)
        {
            // Command text is comma separated: the first field is skipped, the second is a flag,
            // then optional quoted proxy, user name and password fields, each read only if the one
            // before it was present.
            StringParser sp = new StringParser(p.SubstitutedCommandText().Trim());

            sp.PassString(',');

            string autoSaveString = sp.PassString(',');
            // The proxy below is applied only when autoSave is true, which here means the second
            // field, the panel's "Use a tile server" flag, is neither empty nor "false" in any case.
            if (string.IsNullOrEmpty(autoSaveString) || string.Compare(autoSaveString, "false", true) == 0)
                autoSave = false;
            else
                autoSave = true;

            // Reset before parsing so values from an earlier command text don't survive when the
            // new one omits them.
            proxy = string.Empty;
            userName = string.Empty;
            password = string.Empty;

            string proxyText = string.Empty;
            if (sp.PassQuotedString(ref proxyText))
            {
                proxy = proxyText;
                sp.Pass(",");

                string userNameText = string.Empty;
                if (sp.PassQuotedString(ref userNameText))
                {
                    userName = userNameText;
                    sp.Pass(",");

                    string passwordText = string.Empty;
                    if (sp.PassQuotedString(ref passwordText))
                        password = passwordText;
                }
            }

            // Recorded as the current level; callbacks and Engine_OnViewChanged compare against
            // it.
            zoomLevel = GetZoomLevel();
        }

        private void StoreWebDrawables(IAsyncResult asynchronousResult)
        {
            TileRequest state = asynchronousResult.AsyncState as TileRequest;
            try
            {              
                var bytes = new MemoryStream();
                // The whole response is buffered before decoding, and the response and its stream
                // are disposed as soon as the copy ends.
                using (var response = state.Request.EndGetResponse(asynchronousResult)) using (var stream = response.GetResponseStream()) { stream.CopyTo(bytes); }
                Image image= Image.FromStream(bytes);

                BingTileSystem.QuadKeyToTopLeftLatLong(state.QuadKey,out double topleftLat, out double topleftLong, out double minlong,out double max);
                // The third and fourth outputs of the quad-key conversion are stretched by one
                // percent to form the image's axis vectors, and the origin is the top-left point
                // lowered by the fourth.
                Image2D image2d = ImageExtensions.LoadImage(ImageHelper.GetImageFormat(image), new SPoint2D(topleftLong, topleftLat-max), new SPoint2D(minlong * 1.01, 0), new SPoint2D(0,max*1.01), image,0);
                
                 BingTileSystem.QuadKeyToTileXY(state.QuadKey, out int tileX, out int tileY, out int levelofdetail);

                // Order matches the table's columns: Geom, QuadKey, tilex, tiley, levelofdetail.
                object[] values = new object[] { image2d, state.QuadKey, tileX, tileY, levelofdetail };
                DataTable worldData = state.ZoomLevel.GetData();

                // Callbacks run on pool threads alongside OnLoadWork, which locks the same table.
                // LoadDataRow with acceptChanges true updates an existing row with the same quad
                // key instead of adding a duplicate.
                lock(worldData)
                {
                    worldData.LoadDataRow(values, true);
                }
                  
            }
           
            catch (WebException ecp)
            {
                // Cancelled requests and HTTP 500 responses are ignored; any other web failure is
                // recorded and stops OnLoadWork from issuing further requests.
                if (ecp.Status != WebExceptionStatus.RequestCanceled)
                {
                    if (ecp.Status != WebExceptionStatus.ProtocolError || ((HttpWebResponse)ecp.Response).StatusCode != HttpStatusCode.InternalServerError)
                        _error = ecp;
                }
            }
            catch (Exception er)
            {
                _error = er;
            }

            // Tiles from a level that is no longer current stay in that level's cache but are not
            // shown. Data is set to null first, so the next assignment is not of the value it
            // already holds.
            if (state!=null  && state.ZoomLevel== zoomLevel)
            {
                layer.Data = null;
                layer.Data = state.ZoomLevel.GetData();
            }

            // Raised once per finished tile, whether it succeeded or failed.
            if (this._loadedEvent != null)
                this._loadedEvent(this, new EventArgs());
        }


        private void OnLoadWork(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException("Filter Script is not supported by the layer loader : " + this.Name + ".");

            _error = null;
            GetConfigurationParameters(layer);

            // A local of the same name as the field; both come from GetZoomLevel on the same
            // scale, so they normally refer to the same cached instance.
            ZoomLevel zoomLevel = GetZoomLevel();


            // The frustum's points on the zero horizontal plane are unioned into an initially
            // empty box to get the 2D extent to cover.
            BoundingBox2D tilesToLoad = new BoundingBox2D();
            tilesToLoad.Empty = true;
            tilesToLoad.UnionWith(layer.FrustrumToLoad.ZeroHorzPlanePoints);

            // Uses the corner with the largest Y and smallest X, then the opposite corner, so the
            // two results bound the inclusive tile ranges that the loops below walk.
            BingTileSystem.LatLongToTileXY(tilesToLoad.Upper.Y, tilesToLoad.Lower.X, zoomLevel.Level,  out int minxtileyy, out int minytilexx);
            BingTileSystem.LatLongToTileXY(tilesToLoad.Lower.Y,tilesToLoad.Upper.X,zoomLevel.Level, out int maxxtileyy, out int maxytilexx);

            zoomLevel.coveredBounds = layer.BoundsToLoad;

            DataTable dt = zoomLevel.GetData();

            lock (dt)
            {
                // Rows loaded with accepted changes are only marked by Delete, so enumerating
                // while deleting is allowed; AcceptChanges below removes them.
                foreach (DataRow r in dt.Rows)
                {
                    if (worker != null)
                        if (worker.CancellationPending)
                        {
                            if (e != null) e.Cancel = true;
                            return;
                        }

                    int tilex = Convert.ToInt32(r["tilex"]);
                    Convert.ToInt32(r["levelofdetail"]);
                    // Cached tiles outside the current column or row range are removed, so the
                    // table holds only tiles that the visible area still needs.
                    if (tilex < minxtileyy || tilex > maxxtileyy)
                    {
                        r.Delete();
                        continue;
                    }
                    else
                    {
                        int tiley = Convert.ToInt32(r["tiley"]);
                        if (tiley < minytilexx || tiley > maxytilexx)
                        {
                            r.Delete();
                            continue;
                        }
                    }
                }

                dt.AcceptChanges();
            }

            int mirror = 0;
            List<TileRequest> tileRequests = new List<TileRequest>();

            for (int desiredtilexx = minxtileyy; desiredtilexx <= maxxtileyy; desiredtilexx++)
            {
                // A callback may already have recorded an error; no further requests are issued
                // once one exists.
                if (_error != null)
                    return;

                for (int desiredtileyy = minytilexx; desiredtileyy <= maxytilexx; desiredtileyy++)
                {
                    if (_error != null)
                        return;

                    if (tileRequests.Count > maxTilesToLoad)
                    {
                        _error = new Exception("Only " + maxTilesToLoad + " tiles will be loaded at any one time. Please zoom in for further tiles to load.");
                        return;
                    }

                    if (worker != null)
                    {
                        if (worker.CancellationPending)
                        {
                            if (e != null) e.Cancel = true;
                            return;
                        }
                    }

                    // The quad key is the table's primary key, so Find tells whether this tile is
                    // already cached. Tile callbacks add rows meanwhile, so Find takes their lock.
                    string quadKey = BingTileSystem.TileXYToQuadKey(desiredtilexx, desiredtileyy, zoomLevel.Level);

                    bool cached;
                    lock (dt)
                        cached = dt.Rows.Find(quadKey) != null;
                    if (!cached)
                    {
                        TileRequest state = null;
                        try
                        {
                            // Requests rotate across the three subdomains in turn through mirror.
                            WebRequest request = WebRequest.Create(ConstructWebUrl(quadKey, desiredtilexx, desiredtileyy, zoomLevel.Level, mirror));
                            if (this.autoSave)
                            {
                                NetworkCredential credential = new NetworkCredential(userName, password);
                                // new Uri throws on an empty or malformed proxy string; the catch
                                // below then records the error and clears the layer's data.
                                request.Proxy = new WebProxy(new Uri(proxy), true, new string[] { }, credential);
                            }

                            mirror = (mirror + 1) % 3;

                            state = new TileRequest(request, quadKey, zoomLevel);
                            tileRequests.Add(state);
                            // Returns at once; the tile's row is added later in StoreWebDrawables,
                            // on another thread.
                            request.BeginGetResponse(new AsyncCallback(StoreWebDrawables), state);

                        }
                        catch (Exception er)
                        {
                            _error = er;
                            layer.Data = null;
                            layer.SummaryData = null;
                            return;
                        }
                    }
                }
            }

            layer.Data = null;
            // Set immediately to the level's table, which callbacks keep filling; SummaryData is
            // always the coarsest level's table.
            layer.Data = dt;
            layer.SummaryData = zoomLevels[0].GetData();
        }

        /// <summary>
        /// Runs the whole request pass on the calling thread with exceptions stored in Error; tile
        /// responses still arrive asynchronously afterwards.
        /// </summary>
        public void Load()
        {
            _error = null;
            try
            {
                this.OnLoadWork(null, null);
            }
            catch (Exception er)
            {
                _error = er;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _error = new NotSupportedException();
        }

        public void ClearErrors()
        {
            _error = null;
        }

        public object LoadSchema()
        {
            // Same columns as each ZoomLevel table, but with no primary key set.
            return new DataTable
            {
                Columns = {
          {   "Geom",         typeof( Geometry)},
          {   "QuadKey",      typeof(string)},
          {   "tilex",      typeof(int)},
          {   "tiley",      typeof(int)},
          {   "levelofdetail",     typeof(int)}}
            };
        }

        public bool IsCancellationPending => _cts.IsCancellationRequested;

        /// <summary>
        /// Empties each level's cache under the same lock the loader and callbacks use, and resets
        /// its covered bounds; it does nothing before the zoom table has been built.
        /// </summary>
        public void ClearCacheing()
        {
            if (zoomLevels != null)
            {
                foreach (ZoomLevel zl in zoomLevels)
                {
                    lock (zl.GetData())
                    {
                        zl.GetData().Clear();
                    }
                    zl.coveredBounds = BoundingBox.Null;
                }
            }
        }

        string uiSaveConnectionString;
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

        string uiSaveCommandText;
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

        public bool CanBrowseData => true;

        private void OnLoadWork()
        {
            this.OnLoadArgsDoWork(null, null);
        }



        /// <summary>
        /// One scale band from the zoom table together with its own tile cache, keyed by QuadKey,
        /// the second column, so Rows.Find can look up a tile by its quad key.
        /// </summary>
        sealed class ZoomLevel
        {
            private int zl;
            private double minMetresPerPixel;
            private double maxMetresPerPixel;
            DataTable dt;
            /// <summary>
            /// Set by OnLoadWork to the bounds last requested at this level; ClearCacheing resets
            /// it to Null.
            /// </summary>
            public BoundingBox coveredBounds = BoundingBox.Null;
            public ZoomLevel(int i, double mmpp, double mxmpp)
            {
                dt = new DataTable();
                dt.Columns.Add("Geom", typeof(Geometry));
                dt.Columns.Add("QuadKey", typeof(string));
                dt.Columns.Add("tilex", typeof(int));
                dt.Columns.Add("tiley", typeof(int));
                dt.Columns.Add("levelofdetail", typeof(int));

                dt.PrimaryKey = new DataColumn[] { dt.Columns[1] };

                minMetresPerPixel = mmpp;
                maxMetresPerPixel = mxmpp;
                zl = i;
            }

            public int Level => zl;

            public double MinMetresPerPixel => minMetresPerPixel;

            public double MaxMetresPerPixel => maxMetresPerPixel;

            public DataTable GetData()
            {
                return dt;
            }
        }

        /// <summary>
        /// Passed as the async state of each web request, so the callback knows the tile's quad key
        /// and which level's table to fill, and can compare that level with the current one.
        /// </summary>
        sealed class TileRequest
        {
            private WebRequest request;
            private string quadkey;
            private ZoomLevel zoomLevel;

            public TileRequest(WebRequest p, string x, ZoomLevel z)
            {
                quadkey = x;
                request = p;
                zoomLevel = z;
            }

            public WebRequest Request => request;

            public string QuadKey => quadkey;

            public ZoomLevel ZoomLevel => zoomLevel;
        }
    }
}
