/*
 * Loads map tiles for a layer. On each load it parses the layer's command text, picks a zoom level
 * from the first scene's view scale, works out the range of tiles covering the load frustum,
 * prunes cached rows outside that range and sends an asynchronous web request for each tile not
 * yet cached. Each response callback decodes the image, places it and upserts a row into that
 * level's table, then refreshes the layer's data if the level is still current and raises Loaded.
 * The per-level tables persist between loads as a cache until ClearCacheing empties them.
 * StartLoad runs the load on a task and Load runs it on the calling thread, with load failures
 * kept in Error.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// This is an Asynchronous Layer Data retriever for maps. it uses Bing URL Template
    /// </summary>
    public class BingLayerLoader : BrireLix.Spatial.VU.ILayerLoader
    {
        #region vars
        private Layer _Layer;
        /// <summary>
        /// Load sets an error and stops sending requests once the list of requests made for
        /// uncached tiles in one load exceeds this count; tiles already cached do not count toward
        /// it.
        /// </summary>
        private int _MaxTilesToLoad = 128; // boundaries are defined for zoom levels 1-23 so we should not need more than 92 tiles (4*23)
        #endregion

        #region Constructors
        public BingLayerLoader()
        {
        }
        #endregion

        #region ILayerLoader Members

        public string Name
        {
            get { return "Bing"; }
        }

        public Layer Layer
        {
            get
            {
                return this._Layer;
            }
            set
            {
                if (this._Layer != null)
                {
                    if (this._Layer.Engine.SceneList.Count > 0)
                        this._Layer.Engine.OnViewChanged -= new SceneManager.ViewEventDelegate(_OnViewChanged);
                }
                this._Layer = value;
                if (this._Layer == null)
                    return;
                // InitSettings overwrites the new layer's projection, flags, bounds and
                // attribution, so anything set on the layer before assignment is replaced.
                InitSettings();
                // Removing before adding means assigning the same layer twice still leaves one
                // subscription, since removing a handler that was never added does nothing.
                this._Layer.Engine.OnViewChanged -= new SceneManager.ViewEventDelegate(_OnViewChanged);
                this._Layer.Engine.OnViewChanged += new SceneManager.ViewEventDelegate(_OnViewChanged);
            }
        }

        public bool HasLoadableProjection()
        {
            return true;
        }

        /// <summary>
        /// Refresh can be called automatically at certain times by the layer manager.
        /// This stops the LOD being lost.
        /// </summary>
        public void RefreshSource()
        {
        }

        public bool CanSave
        { get { return false; } }

        /// <summary>
        /// Initialise the settings suitable for this type of layer
        /// </summary>
        public void InitSettings()
        {
            if (_Layer == null)
                return;

            // Tiles are placed in latitude and longitude, so the projection is fixed to the
            // lat-long WKT.
            _Layer.ProjectionWKT = CoordinateTransformation.LatLongWKT;

            _Layer.Volatile = false;
            _Layer.AutoLoad = false;
            // Dynamic loading suits Load, which fetches only the tiles inside the layer's current
            // frustum each time.
            _Layer.DynamicLoad = true;
            // This uses _Scenery as it is when the layer is set, which is Satellite by default
            // until ParseParameters has read the command text.
            _Layer.Description = "Bing Layer - " + _Scenery.ToString();
            _Layer.Dimension = 2;
            _Layer.DefaultColour = SVUColor.DarkGray;
            _Layer.BorderWidth = 0;
            _Layer.Selectable = false;
            _Layer.Snapable = false;
            // The static bounds span all longitudes and the band from -85.05112878 to 85.05112878
            // latitude, with zero height.
            _Layer.StaticBounds = new BoundingBox(-180, -85.05112878, 0, 180, 85.05112878, 0);
            _Layer.Attribution = "Copyright © Microsoft Corporation. All rights reserved. Image courtesy of NASA.";
            _Layer.LayerImage = ImageResources.GetIconBitmap();
        }

        /// <summary>
        /// GetLOD always returns elements of one cached array, so a reference comparison shows
        /// whether the zoom level has changed since ParseParameters last recorded it. Before the
        /// first load _CurrentLOD is null, so any matching level counts as a change. GetLOD reads
        /// SceneList[0], so the engine must have a scene when this runs.
        /// </summary>
        private void _OnViewChanged(SpatialVUScene scene)
        {
            if (GetLOD() != _CurrentLOD)
            {
                _Layer.CurrentlyCoveredBounds = BoundingBox.Null;   // remove cacheing indicator
            }
        }

        public int MaxTilesToLoad
        {
            get { return _MaxTilesToLoad; }
            set { _MaxTilesToLoad = value; }
        }

        /// <summary>
        /// Start the process off by setting up the delegate and statics and then spinning forget an inital 
        /// load of the data. We then have to wait for a refresh from the engine.
        /// </summary>
        public async void StartLoad()
        {
            // Cancelling first stops and forgets any earlier task before a fresh token source is
            // made, so IsCancellationPending reports on this load only.
            Cancel();

            this._Error = null;
            _ElapsedMilliseconds = 0;
            _BackgroundWorker = new CancellationTokenSource();
            try
            {
                // The token is only handed to Task.Run; the load itself runs in RunLoad and
                // reports failures through _Error.
                _Task = Task.Run(RunLoad, _BackgroundWorker.Token);
                await _Task;
                // This runs after the task finishes, on the context StartLoad was awaited from,
                // and raises Loaded unless this load was cancelled in the meantime.
                _Load_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));
            }
            catch (Exception)
            {   // we need to donothing here so that we can comlete the workers if the task complete very quickly.

            }
        }

        /// <summary>
        /// Raises Loaded once the whole task ends, in addition to the per-tile Loaded calls from
        /// PrepareLoad. A cancelled load raises nothing here.
        /// </summary>
        private void _Load_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsCancellationPending)
                return;

            if (_Loaded != null)
                _Loaded(this, e);
        }

        private void _Load_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // not needed
        }

        /// <summary>
        /// Body of the task. It names the pool thread if it has no name, runs Load without a
        /// worker, and turns any exception into _Error while clearing the layer's covered bounds.
        /// </summary>
        void _Load_DoWork(object sender, DoWorkEventArgs e)
        {
            if (System.Threading.Thread.CurrentThread.Name == null)
                System.Threading.Thread.CurrentThread.Name = "Bing Worker Thread: " + _Layer.Description;
            try
            {
                // With a null worker the cancellation checks inside Load are skipped, so on this
                // path cancellation only suppresses the final Loaded.
                Load((BackgroundWorker)null, (DoWorkEventArgs)e);
                this._Error = null;
            }
            catch (Exception x)
            {
                this._Error = x;
                _Layer.CurrentlyCoveredBounds = BoundingBox.Null;   // remove cacheing indicator
            }
        }

        private void RunLoad()
        {
            _Load_DoWork(null, null);
        }

        /// <summary>
        /// True from StartLoad until the task finishes; a Cancel whose wait succeeds sets _Task to
        /// null, which also makes this false.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (_Task == null)
                    return false;
                return !_Task.IsCompleted;
            }
        }
        /// <summary>
        /// Chooses the tile type letter in ImageSourceURL: Satellite gives "A" and Roads gives "r".
        /// </summary>
        public enum SceneryType
        {
            Roads,
            Satellite
        }

        /// <summary>
        /// This is fired when the load has complete.
        /// </summary>
        public event EventHandler Loaded
        {
            add { _Loaded += value; }
            remove { _Loaded -= value; }
        }

        /// <summary>
        /// Cancel any outstanding load
        /// </summary>
        public void Cancel()
        {
            // With no task started, or after an earlier Cancel, there is nothing to stop.
            if (_Task == null)
                return;

            try
            {
                _BackgroundWorker.Cancel();
                // The wait lasts at most one second. If it throws, for example because the task
                // faulted or was cancelled, the catch swallows the exception and _Task is kept.
                _Task.Wait(1000);
                _Task = null;
            }
            catch
            {
            }
        }

        public FieldList GetFieldList()
        {
            return null;
        }
        /// <summary>
        /// Holds an exception if one has occurred.
        /// </summary>
        public Exception Error
        {
            get { return this._Error; }
            set { this._Error = value; }
        }

        /// <summary>
        /// returns how long the last database load took
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return _ElapsedMilliseconds; }
        }
        public SceneryType Scenery
        {
            get { return _Scenery; }
            set { _Scenery = value; }
        }
        public string Proxy
        {
            get { return this._Proxy; }
            set { this._Proxy = value; }
        }
        public string UserName
        {
            get { return this._UserName; }
            set { this._UserName = value; }
        }
        public string Password
        {
            get { return this._Password; }
            set { this._Password = value; }
        }

        /// <summary>
        /// Fills every placeholder in _RequestURL, because string.Replace replaces all occurrences.
        /// For quadkey "0231", server 2 and Satellite scenery, {TYPE} becomes "A" in both places,
        /// {ACHAR} becomes "2" and {QUADKEY} becomes "0231".
        /// </summary>
        private string ImageSourceURL(string QuadKey, int server)
        {
            string tile = this._Scenery == SceneryType.Satellite ? "A" : "r";
            return this._RequestURL.Replace("{QUADKEY}", QuadKey).Replace("{ACHAR}", server.ToString()).Replace("{TYPE}", tile);
        }

        /// <summary>
        /// Find the LOD strategy based on the current scale
        /// </summary>
        /// <returns></returns>
        private TileLevel GetLOD()
        {
            // Only the first scene's scale is used, so the engine needs at least one scene.
            double hscale = _Layer.Engine.SceneList[0].ViewScale;

            // The 23 levels are built once and reused, so each TileLevel's table serves as that
            // level's tile cache across loads. For levels 1 to 14, each range is half the one
            // before it.
            if (_LODStratergies == null)
                _LODStratergies = new TileLevel[] {
                    new TileLevel(1, 222000000.0, double.MaxValue),
                    new TileLevel(2, 111000000.0, 222000000.0),
                    new TileLevel(3, 55500000.0, 111000000.0),
                    new TileLevel(4, 27750000.0, 55500000.0),
                    new TileLevel(5, 13875000.0, 27750000.0),
                    new TileLevel(6, 6937500.0, 13875000.0),
                    new TileLevel(7, 3468750.0, 6937500.0),
                    new TileLevel(8, 1734375.0, 3468750.0),

                    new TileLevel(9, 867188.0, 1734375.0),
                    new TileLevel(10, 433594.0, 867188.0),
                    new TileLevel(11, 216797.0, 433594.0),
                    new TileLevel(12, 108398.0, 216797.0),
                    new TileLevel(13, 54199.0, 108398.0),
                    new TileLevel(14, 27100.0, 54199.0),

                    new TileLevel(15, 6000.0, 27100.0),
                    new TileLevel(16, 4000.0, 6000.0),
                    new TileLevel(17, 3000.0, 4000.0),
                    new TileLevel(18, 1694.0, 3000.0),
                    new TileLevel(19, 847.0, 1694.0),
                    new TileLevel(20, 423.0, 847.0),
                    new TileLevel(21, 212.0, 423.0),
                    new TileLevel(22, 106.0, 212.0),
                    new TileLevel(23, 0.0, 106.0)};

            // The ranges share their end points and are tested from level 1 upward, so a boundary
            // scale goes to the lower level: 222000000 gives level 1, not 2. A scale of 500000
            // falls in 433594 to 867188 and gives level 10. A scale that fits no range, such as a
            // negative one, returns null.
            foreach (TileLevel lod in _LODStratergies)
            {
                if (lod.Low <= hscale && hscale <= lod.High)
                {
                    return lod;
                }
            }
            return null;
        }

        private void ParseParameters(Layer layer)
        {
            //	type, 0/1, "username","password"
            StringParser Parser = new StringParser(layer.SubstitutedCommandText().Trim());
            // The first field selects the scenery. A missing field or "Roads" in any case gives
            // Roads, and any other text gives Satellite.
            string stype = Parser.PassString(',');

            if (stype == null || String.Compare(stype, "Roads", true) == 0)
                this._Scenery = SceneryType.Roads;
            else
                this._Scenery = SceneryType.Satellite;

            string sauth = Parser.PassString(',');
            // Authentication is on when the second field is missing or is "On" in any case, and
            // off for any other text.
            if (sauth == null || String.Compare(sauth, "On", true) == 0)
                this._UseAuthentication = true;
            else
                this._UseAuthentication = false;

            // Proxy, user name and password are reset so that values from an earlier load do not
            // carry over when fewer quoted fields are given.
            this._Proxy = string.Empty;
            this._UserName = string.Empty;
            this._Password = string.Empty;

            string sv = String.Empty;
            // Each quoted field is read only if the one before it was present: proxy, then user
            // name, then password.
            if (Parser.PassQuotedString(ref sv))
            {
                this._Proxy = sv;
                Parser.Pass(",");
                string su = String.Empty;
                if (Parser.PassQuotedString(ref su))
                {
                    this._UserName = su;
                    Parser.Pass(",");
                    string sp = String.Empty;
                    if (Parser.PassQuotedString(ref sp))
                    {
                        this._Password = sp;
                    }
                }
            }
            // Recording the level here lets PrepareLoad and _OnViewChanged compare against the
            // level this load used.
            _CurrentLOD = GetLOD();
        }

        /// <summary>
        /// Callback for each tile response. It runs on whichever thread completes the request, so
        /// it can run alongside Load and other callbacks, and that is why the table is written
        /// under its lock. It reads the whole body into memory, decodes it as an image and places
        /// it using the values BingTileSystem returns for the quadkey.
        /// </summary>
        private void PrepareLoad(IAsyncResult ar)
        {
            TileRequest request = ar.AsyncState as TileRequest;
            try
            {
                var bytes = new MemoryStream();
                using (var response = request.Request.EndGetResponse(ar)) using (var stream = response.GetResponseStream()) { stream.CopyTo(bytes); }
                Image im = Image.FromStream(bytes);

                double soundings;
                Image2D iv;

                BingTileSystem.QuadKeyToTopLeftLatLong(request.QuadKey, out double latlong1, out double latlong2, out double latlong3, out soundings);
                // The origin is (latlong2, latlong1 - soundings), and both extent vectors are
                // scaled by 1.01, so each image is placed 1% larger than those values.
                iv = ImageExtensions.LoadImage(ImageHelper.GetImageFormat(im),
                                             new SPoint2D(latlong2, latlong1 - soundings),
                                             new SPoint2D(latlong3 * 1.01, 0.0),
                                             new SPoint2D(0.0, soundings * 1.01), im, 0);

                BingTileSystem.QuadKeyToTileXY(request.QuadKey, out int TileX, out int TileY, out int LevelOfDetail);

                // The values follow the table's column order: ID, quadkey, x, y, zoom.
                object[] rowVals = new object[] { iv, request.QuadKey, TileX, TileY, LevelOfDetail };
                DataTable dt = request.Level.ZoomTable;
                // LoadDataRow with true looks up the quadkey primary key, so a tile fetched twice
                // updates its existing row instead of adding a duplicate, and the row is accepted
                // at once. Load enumerates and prunes the same table under this lock.
                lock (dt)
                    dt.LoadDataRow(rowVals, true);
            }
            catch (WebException ex)
            {
                // A cancelled request and an HTTP 500 reply leave _Error untouched; any other web
                // failure is recorded.
                if (ex.Status != WebExceptionStatus.RequestCanceled)
                    if (ex.Status != WebExceptionStatus.ProtocolError || ((HttpWebResponse)ex.Response).StatusCode != HttpStatusCode.InternalServerError)
                        // means that there is no new data for this tile.
                        _Error = ex;
            }
            catch (Exception ex)
            {
                _Error = ex;
            }

            // finished loading data so refresh
            if (request != null && request.Level == _CurrentLOD)
            {
                _Layer.Data = null;
                _Layer.Data = request.Level.ZoomTable;
            }
            // Loaded fires for every response, whether or not it failed and whichever level it
            // belongs to.
            if (_Loaded != null)
                _Loaded(this, new EventArgs());
        }

        /// <summary>
        /// Load the data to approximate the rectangle
        /// </summary>
        private void Load(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Load filter scripts are rejected before any parsing or requests take place.
            if (!string.IsNullOrWhiteSpace(_Layer.LoadFilterScript))
                throw new SpatialVUException("Bing Layers cannot be loaded with a load filter script. Use Layer '" + Name + "' instead.");

            this._Error = null;

            // Parsing runs on every load, so changes to the command text take effect on the next
            // load; it also updates _CurrentLOD.
            ParseParameters(_Layer);
            DataTable console = null;

            // find out what LOD to use.
            TileLevel lod = GetLOD();

            // get the bounds to load
            BoundingBox2D bounds = new BoundingBox2D() { Empty = true };
            // The bounds cover the points where the load frustum meets the zero horizontal plane.
            bounds.UnionWith(_Layer.FrustrumToLoad.ZeroHorzPlanePoints);

            // Find the tile to focus on
            BingTileSystem.LatLongToTileXY(bounds.Upper.Y, bounds.Lower.X, lod.Level, out int tXL, out int tYL);
            // The north-west corner (upper latitude, lower longitude) gives the smallest tile X
            // and Y and the south-east corner gives the largest, since tile Y grows southward. The
            // loops below include both ends.
            BingTileSystem.LatLongToTileXY(bounds.Lower.Y, bounds.Upper.X, lod.Level, out int tXU, out int tYU);

            // Work out what data table and store the boundary being loaded
            lod.bounds = _Layer.BoundsToLoad;
            console = lod.ZoomTable;

            // Delete off rows that are invalid now
            lock (console)
            {
                // Rows whose tile x or y lies outside the new range are only marked as deleted,
                // which keeps the enumeration valid, and AcceptChanges then removes them. Rows
                // stored by PrepareLoad are already accepted, so Delete does not remove them at
                // once.
                foreach (DataRow d in console.Rows)
                {
                    // These checks act only when a worker is passed, and both callers here pass
                    // null.
                    if (worker != null && worker.CancellationPending)
                    {
                        if (e != null) e.Cancel = true;
                        return;
                    }

                    int tr = Convert.ToInt32(d["x"]);

                    if (tr < tXL || tr > tXU)
                    {
                        d.Delete();
                    }
                    else
                    {
                        int tqk = Convert.ToInt32(d["y"]);
                        if (tqk < tYL || tqk > tYU)
                        {
                            d.Delete();
                        }
                    }
                }
                console.AcceptChanges();
            }

            // The server index rotates 0, 1, 2, 3, 0 over the requests sent, so the first five
            // uncached tiles use servers 0, 1, 2, 3 and 0.
            int server = 0;
            List<TileRequest> ReqQueue = new List<TileRequest>();
            for (int tX = tXL; tX <= tXU; tX++)
            {
                // An error from a tile callback or an earlier step ends the loops, while requests
                // already sent keep running.
                if (this._Error != null)
                    return;
                for (int tY = tYL; tY <= tYU; tY++)
                {
                    if (this._Error != null)
                        return;
                    // Only uncached tiles are added to the list. For a view of 10 by 14 tiles with
                    // none cached, the default limit of 128 is passed partway through, and the
                    // load stops with LoadTilesFailed.
                    if (ReqQueue.Count > this._MaxTilesToLoad)
                    {
                        this._Error = new Exception(SpatialVUProperties.LoadTilesFailed);
                        return;
                    }
                    if (worker != null && worker.CancellationPending)
                    {
                        if (e != null) e.Cancel = true;
                        return;
                    }

                    string qk = BingTileSystem.TileXYToQuadKey(tX, tY, lod.Level);

                    // The primary key on quadkey is restored if it was lost, because Rows.Find
                    // needs it. Tile callbacks add rows meanwhile, so both are done under the
                    // table lock they take.
                    bool cached;
                    lock (console)
                    {
                        if (console.PrimaryKey.Length == 0)
                            console.PrimaryKey = new DataColumn[] { console.Columns["quadkey"] };
                        cached = console.Rows.Find(qk) != null;
                    }

                    if (!cached)
                    {
                        TileRequest ZThread = null;
                        try
                        {
                            WebRequest httpReq = WebRequest.Create(ImageSourceURL(qk, server));
                            // The proxy bypasses local addresses, has no bypass list and carries
                            // the parsed user name and password. An empty or malformed proxy
                            // string makes new Uri throw, and the catch below records that.
                            if (_UseAuthentication)
                            {
                                NetworkCredential Proxycred = new NetworkCredential(_UserName, _Password);
                                httpReq.Proxy = new WebProxy(new Uri(_Proxy), true, new string[0], Proxycred);
                            }
                            // The index advances only after the request is created, so the URL
                            // just built used the previous value.
                            server = (server + 1) % 4;
                            ZThread = new TileRequest(httpReq, qk, lod);
                            ReqQueue.Add(ZThread);
                            // PrepareLoad handles the response later and receives this TileRequest
                            // back as the async state.
                            httpReq.BeginGetResponse(new AsyncCallback(PrepareLoad), ZThread);
                        }
                        catch (Exception ex)
                        {
                            // A failure creating or starting a request clears the layer's data and
                            // summary data and stops further requests.
                            this._Error = ex;
                            this._Layer.Data = null;
                            this._Layer.SummaryData = null;
                            return;
                        }
                    }
                }
            }
            // The layer is pointed at the pruned table now, before most tiles arrive, and each
            // PrepareLoad for this level reassigns it as tiles land. SummaryData is always the
            // level 1 table.
            this._Layer.Data = null;
            this._Layer.Data = console;
            this._Layer.SummaryData = _LODStratergies[0].ZoomTable;
        }

        /// <summary>
        /// Load the data (Without threading)
        /// </summary>
        public void Load()
        {
            // Runs the whole load on the calling thread. Tile replies still arrive asynchronously
            // through PrepareLoad, and exceptions go to _Error.
            this._Error = null;
            try
            {
                Load(null, null);
            }
            catch (Exception x)
            {
                this._Error = x;
            }
        }

        /// <summary>
        /// Saving is not supported
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Records the error instead of throwing.
            this._Error = new NotSupportedException();
        }

        /// <summary>
        /// Clear any errors
        /// </summary>
        public void ClearErrors()
        {
            this._Error = null;
        }

        /// <summary>
        /// Has the same columns as each TileLevel table, but without the quadkey primary key.
        /// </summary>
        public object LoadSchema()
        {
            DataTable schema = new DataTable();
            schema.Columns.Add("ID", typeof(Geometry));
            schema.Columns.Add("quadkey", typeof(string));
            schema.Columns.Add("x", typeof(int));
            schema.Columns.Add("y", typeof(int));
            schema.Columns.Add("zoom", typeof(int));
            return schema;
        }
        #endregion

        #region Inner classes

        /// <summary>
        /// Describes one zoom level: its number, the inclusive view-scale range that GetLOD matches
        /// against, the last bounds Load stored for it, and the table that caches its tiles by
        /// quadkey.
        /// </summary>
        private class TileLevel
        {
            public BoundingBox bounds = BoundingBox.Null;
            private int _Level;
            private DataTable ZoomLevel;
            private double _High;
            private double _Low;

            public int Level
            {
                get { return _Level; }
            }

            public double Low
            {
                get { return _Low; }
            }

            public double High
            {
                get { return _High; }
            }

            public DataTable ZoomTable
            {
                get { return ZoomLevel; }
            }

            public TileLevel(int level, double low, double high)
            {
                ZoomLevel = new DataTable();
                ZoomLevel.Columns.Add("ID", typeof(Geometry));
                ZoomLevel.Columns.Add("quadkey", typeof(string));
                ZoomLevel.Columns.Add("x", typeof(int));
                ZoomLevel.Columns.Add("y", typeof(int));
                ZoomLevel.Columns.Add("zoom", typeof(int));
                // Column 1 is quadkey. The key lets Load find tiles with Rows.Find and lets
                // LoadDataRow in PrepareLoad update a row instead of duplicating it.
                ZoomLevel.PrimaryKey = new DataColumn[] { ZoomLevel.Columns[1] };

                this._Low = low;
                this._High = high;
                this._Level = level;
            }
        }

        #endregion

        /// <summary>
        /// The level chosen by the latest ParseParameters, compared by reference in PrepareLoad and
        /// _OnViewChanged.
        /// </summary>
        private TileLevel _CurrentLOD;
        private Task _Task;
        // Events
        private EventHandler _Loaded = null;
        // Error encountered loading
        private Exception _Error = null;
        private long _ElapsedMilliseconds = 0;
        /// <summary>
        /// StartLoad replaces this on each start; Cancel and IsCancellationPending use the current
        /// one.
        /// </summary>
        private CancellationTokenSource _BackgroundWorker = new CancellationTokenSource();

        private SceneryType _Scenery = SceneryType.Satellite;
        private bool _UseAuthentication = false;
        private string _Proxy = string.Empty;
        private string _UserName = string.Empty;
        private string _Password = string.Empty;
        private string _UISaveConnectionString = null;
        private string _UISaveCommandText = null;
        // LOD Stratergies
        private TileLevel[] _LODStratergies = null;
        /// <summary>
        /// ImageSourceURL fills the placeholders {TYPE}, {ACHAR} and {QUADKEY}; {TYPE} appears
        /// twice.
        /// </summary>
        private string _RequestURL = @"http://{TYPE}{ACHAR}.ortho.tiles.virtualearth.net/tiles/{TYPE}{QUADKEY}.jpeg?g=50";

        /// <summary>
        /// Async state for one tile request. It carries the request so PrepareLoad can end it, the
        /// quadkey used to place and store the tile, and the level chosen when the request was
        /// sent, so a late reply still goes to that level's table.
        /// </summary>
        class TileRequest
        {
            private WebRequest _Req;
            private string _QK;
            private TileLevel _Lod;

            public TileRequest(WebRequest req, string qk, TileLevel lod)
            {
                _QK = qk;
                _Req = req;
                _Lod = lod;
            }

            public WebRequest Request
            {
                get { return _Req; }
            }

            public string QuadKey
            {
                get { return _QK; }
            }

            public TileLevel Level
            {
                get { return _Lod; }
            }
        }


        #region ILayerLoader public stubs

        /// <summary>
        /// True once Cancel has run for the current load; StartLoad replaces the source, so a new
        /// load starts out false.
        /// </summary>
        public bool IsCancellationPending { get { return _BackgroundWorker.IsCancellationRequested; } }
        /// <summary>
        /// Empties each level's table under the same lock the callbacks use and clears its stored
        /// bounds, keeping the schema and key. Nothing happens before GetLOD has built the levels.
        /// </summary>
        public void ClearCacheing()
        {
            if (_LODStratergies != null)
            {
                foreach (TileLevel b in _LODStratergies)
                {
                    lock (b.ZoomTable)
                    {
                        b.ZoomTable.Clear();
                    }
                    b.bounds = BoundingBox.Null;
                }
            }
        }

        public string UISaveConnectionString
        {
            get
            {
                return _UISaveConnectionString;
            }
            set
            {
                _UISaveConnectionString = value;
            }
        }
        public string UISaveCommandText
        {
            get
            {
                return _UISaveCommandText;
            }
            set
            {
                _UISaveCommandText = value;
            }
        }

        /// <summary>
        /// Bing Loader CANNOT browse the source
        /// </summary>
        public bool CanBrowseData
        {
            get { return false; }
        }
        #endregion
    }
}
