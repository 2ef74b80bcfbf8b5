/*
 * Loads map tiles for a layer from a SQLite database, where a configuration table gives the
 * extents, tile size and number of zoom levels, and a tile table holds geometry keyed by quad key.
 * StartLoad runs OnBWDo on a BackgroundWorker, and Load runs it on the calling thread. Both read
 * the configuration once and build one TileLevel cache per zoom level. Each load picks the level
 * that matches the first scene's view scale and turns the requested bounds into a tile rectangle.
 * It then drops cached rows outside that rectangle, queries only the missing quad keys and hands
 * that level's table to the layer, while a view change onto another level resets the layer's
 * covered bounds.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Threading;
using Community.CsharpSqlite.SQLiteClient;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU.FilesOfInterest;
using BrireLix.Spatial.VU.Shaping;
using BrireLix.Spatial.VU.UI;
using BrireLix.Spatial.VU.Drawing;
using BrireLix.Spatial.VU.Maths;
using BrireLix.Spatial.VU.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.Extensions.NSSM;
using BrireLix.Spatial.VU.UI.UISupport;

namespace BrireLix.Spatial.LayerLoaders
{
    public partial class SqliteTileLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Worker started by the latest StartLoad; OnBWEnded compares the completing sender against
        /// it and sets it to null once that worker completes.
        /// </summary>
        private BackgroundWorker bw;
        private Layer layer;
        /// <summary>
        /// Backing delegate of the Loaded event, changed only through the compare-and-swap loops in
        /// the event accessors.
        /// </summary>
        private EventHandler loaded;
        /// <summary>
        /// Last load failure; the background path stores it rather than throwing it, so callers
        /// read it after Loaded fires.
        /// </summary>
        private Exception error;
        private long elapsedMilliseconds;
        /// <summary>
        /// Upper limit on the number of missing tiles a single load may request, enforced in
        /// OnBWDo.
        /// </summary>
        private int maxTilesToLoad = 128;

        /// <summary>
        /// Extents and tile side length read from the configuration row; GetTileXYFromLongLat
        /// clamps to these extents and divides by their span.
        /// </summary>
        private double originLongitude, originLatitude, maxLatitude, maxLongitude, tileSize;
        /// <summary>
        /// Refreshed from the layer on every load, so a changed connection or filter applies to the
        /// next load even though the zoom levels are built only once.
        /// </summary>
        private string connectionString;
        private string commandText;
        private string uiSaveConnectionString;
        private string uiSaveCommandText;
        private sealed partial class TileLevel
        {
            /// <summary>
            /// Level number passed in by primLoadInitialSqliteTileData, which uses 1 up to the
            /// configured maximum zoom level.
            /// </summary>
            private int level;
            private double worldLongitude;
            private double worldLatitude;
            private DataTable data;
            /// <summary>
            /// Bounds requested by the last load at this level; OnBWDo sets it and ClearCacheing
            /// resets it to BoundingBox.Null.
            /// </summary>
            public BoundingBox coveredBounds = BoundingBox.Null;
            public TileLevel(int Level, double WorldLongitude, double WorldLatitude)
            {
                data = new DataTable();
                data.Columns.Add("Data", typeof(Geometry));
                data.Columns.Add("TileX", typeof(int));
                data.Columns.Add("TileY", typeof(int));
                data.Columns.Add("ZoomLevel", typeof(int));
                data.Columns.Add("QuadKey", typeof(string));
                // Column 4 is QuadKey, so the primary key lets Rows.Find look tiles up by quad
                // key, and adding a row whose quad key is already present throws a
                // ConstraintException.
                data.PrimaryKey = new DataColumn[] { data.Columns[4] };
                this.worldLongitude = WorldLongitude;
                this.worldLatitude = WorldLatitude;
                this.level = Level;
            }
        }
        /// <summary>
        /// One cache per zoom level, with index i holding level i + 1. It stays null until the
        /// configuration row has been read and is never rebuilt afterwards, because ClearCacheing
        /// only empties the tables.
        /// </summary>
        private TileLevel[] zoomLevels;
        /// <summary>
        /// Level chosen during the latest load; engine_OnViewChanged compares the level for the
        /// current view scale against it to detect a switch.
        /// </summary>
        private TileLevel currentZoomLevel;

        public SqliteTileLayerLoader()
        {
        }

        #region ILayerLoader Members

        public string Name
        {
            get { return "SqliteTile"; }
        }

        public Layer Layer
        {
            get { return layer; }
            // Moves the view-change subscription from the previous layer's engine to the new one;
            // each step happens only when that engine already has a scene, and the handler reads
            // SceneList[0].
            set
            {
                // remove existing event handler
                if ((layer != null) && (layer.Engine.SceneList.Count > 0))
                {
                    layer.Engine.OnViewChanged -= new BrireLix.Spatial.VU.SceneManager.ViewEventDelegate(engine_OnViewChanged);
                }

                layer = value;

                if (layer == null)
                {
                    return; // nothing to do
                }

                // Runs on every non-null assignment, so the flags below overwrite whatever the
                // layer held before.
                InitSettings();

                if (layer.Engine.SceneList.Count > 0)
                {
                    // new view has been added so add it's event handler
                    layer.Engine.OnViewChanged -= new BrireLix.Spatial.VU.SceneManager.ViewEventDelegate(engine_OnViewChanged);
                    // Removing before adding keeps a single subscription when the same layer is
                    // assigned again, since delegates for the same method and target compare
                    // equal.
                    layer.Engine.OnViewChanged += new BrireLix.Spatial.VU.SceneManager.ViewEventDelegate(engine_OnViewChanged);
                }
            }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public void InitSettings()
        {
            if (layer == null)
            {
                return;
            }

            layer.Volatile = false;
            layer.AutoLoad = false;
            layer.DynamicLoad = true;
            layer.Dimension = 2;
            layer.DefaultColour = SVUColor.DarkGray;
            layer.BorderWidth = 0.0;
        }

        /// <summary>
        /// currentZoomLevel changes only when a load runs, so after a level switch every later view
        /// change keeps clearing the covered bounds until the next load catches up. Before the
        /// first load both sides are null, and nothing is cleared.
        /// </summary>
        void engine_OnViewChanged(SpatialVUScene p)
        {

            if (currentZoomLevel != GetZoomData(zoomLevels, layer.Engine.SceneList[0].ViewScale))
            {
                // clear cache if switching zoom levels
                layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        public int MaxTilesToLoad
        {
            get { return maxTilesToLoad; }
            set { maxTilesToLoad = value; }
        }


        public void RefreshSource()
        {
            // do nothing
        }

        /// <summary>
        /// Each call creates a new worker and passes the worker as its own argument. The previous
        /// worker is not awaited, and OnBWEnded later ignores its completion because bw no longer
        /// refers to it.
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            this.error = null;
            this.elapsedMilliseconds = 0;

            bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(OnBWStart);
            bw.ProgressChanged += new ProgressChangedEventHandler(OnBWProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBWEnded);
            bw.RunWorkerAsync(bw);
        }

        /// <summary>
        /// Only the current worker's completion is reported: it clears bw, so IsCancellationPending
        /// reports false afterwards, and forwards the completion arguments to Loaded subscribers.
        /// </summary>
        void OnBWEnded(object sender, RunWorkerCompletedEventArgs e)
        {
            if (bw != sender)
            {
                return; // superceded
            }

            bw = null;

            if (loaded != null)
            {
                loaded(this, e);
            }
        }

        void OnBWProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }


        void OnBWStart(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = sender as BackgroundWorker;
            // The thread is named only when it has no name yet, so a reused pool thread keeps the
            // name from its first job.
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = "Worker Thread for " + layer.Description;
            }
            try
            {
                this.error = null;
                OnBWDo(w, e);
            }
            catch (Exception ex)
            {
                // The exception is stored and not rethrown, so the completion arguments carry no
                // error and callers must read Error; the layer's covered bounds are also reset to
                // BoundingBox.Null.
                this.error = ex;
                this.layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        /// <summary>
        /// True if busy
        /// </summary>
        public bool Busy
        {
            get { return false; }
        }

        /// <summary>
        /// Both accessors swap the delegate with Interlocked.CompareExchange and retry when another
        /// thread changed loaded between the read and the swap, so concurrent subscriptions are not
        /// lost.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler initialHandler = loaded;
                EventHandler computedHandler;

                do
                {
                    computedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Combine(computedHandler, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loaded, newHandler, computedHandler);
                } while (initialHandler != computedHandler);
            }
            remove
            {
                EventHandler initialHandler = loaded;
                EventHandler computedHandler;

                do
                {
                    computedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Remove(computedHandler, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loaded, newHandler, computedHandler);
                } while (initialHandler != computedHandler);
            }
        }

        /// <summary>
        /// Cancel any load/save sequence
        /// </summary>
        public void Cancel()
        {
        }

        public FieldList GetFieldList()
        {
            return null; // use default
        }


        public Exception Error
        {
            get { return this.error; }
            set { this.error = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return this.elapsedMilliseconds; }
        }
        #endregion

        /// <summary>
        /// Returns the first level whose view-scale range contains viewScale. Otherwise, a scale
        /// above the first level's maximum falls back to the first level and any other scale falls
        /// back to the last one. A null array gives null, which makes OnBWDo return without
        /// loading.
        /// </summary>
        private static TileLevel GetZoomData(TileLevel[] zoomLevels, double viewScale)
        {
            if (zoomLevels == null)
            {
                return null;
            }

            foreach (var zml in zoomLevels)
            {

                if ((zml.ViewScaleMinimum() <= viewScale) && (viewScale <= zml.ViewScaleMaximum()))
                {
                    return zml; //best zoom level
                }
            }
            if (viewScale > zoomLevels[0].ViewScaleMaximum())
            {
                return zoomLevels[0]; // use biggest
            }
            return zoomLevels[zoomLevels.Length - 1]; // use smallest
        }

        /// <summary>
        /// Called from OnBWDo while it already holds the lock on this; C# locks are reentrant, so
        /// the nested lock does not block.
        /// </summary>
        private void primLoadInitialSqliteTileData()
        {
            lock (this) // don't let multiple threads attempt a load at the same time
            {
                this.connectionString = layer.MappedConnectionString;
                this.commandText = layer.SubstitutedCommandText().Trim();
                // The configuration is read only on the first load; later loads reuse the levels
                // and only recompute currentZoomLevel.
                if (this.zoomLevels == null)
                {
                    // load initial zoom data
                    using (var conn = new SqliteConnection(connectionString))
                    {
                        conn.Open();
                        string query = "Select * from configuration";
                        // A non-empty command text filters the configuration rows; only the first
                        // row returned is used.
                        if (!string.IsNullOrWhiteSpace(commandText))
                        {
                            query += " where " + commandText;
                        }
                        using (var dr = new SqliteCommand(query, conn).ExecuteReader())
                        {
                            // No matching row throws, and the callers store the exception in
                            // Error.
                            if (!dr.Read())
                            {
                                throw new SpatialVUException("Not able to load configuration from database for filter [" + commandText + "]");
                            }

                            // With no filter given, the configured tile column name becomes the
                            // command text and is written back to the layer, so it is also the
                            // condition in the TileTable query.
                            if (string.IsNullOrWhiteSpace(commandText))
                            {
                                commandText = dr["TileColumnName"].ToString();
                                layer.CommandText = commandText;
                            }

                            originLongitude = Convert.ToDouble(dr["MinLong"]);
                            originLatitude = Convert.ToDouble(dr["MinLat"]);
                            maxLongitude = Convert.ToDouble(dr["MaxLong"]);
                            maxLatitude = Convert.ToDouble(dr["MaxLat"]);
                            tileSize = Convert.ToDouble(dr["TileSideLength"]);
                            int MaxZoom = Convert.ToInt32(dr["MaxZoomLevel"]);
                            layer.ProjectionWKT = dr["ProjectionWKT"].ToString();
                            this.zoomLevels = new TileLevel[MaxZoom];

                            double worldTileSize = tileSize * 1.5;
                            for (int i = 0; i < MaxZoom; i++)
                            {
                                // For i = 0 this builds level 1 with world sizes worldTileSize / 2
                                // and worldTileSize. For i = 2 it builds level 3 with
                                // worldTileSize / 8 and worldTileSize / 4, so each level halves
                                // both sizes of the one before it.
                                this.zoomLevels[i] = new TileLevel(i + 1, worldTileSize / (1 << (i + 1)), worldTileSize / (1 << i));
                            }

                            // Static bounds span the configured extents with zero Z.
                            layer.StaticBounds = new BoundingBox(
                                originLongitude, originLatitude, 0,
                                maxLongitude, maxLatitude, 0);
                        }
                    }
                }

                // Runs on every load, so currentZoomLevel follows the view scale at the time of
                // the latest load.
                this.currentZoomLevel = GetZoomData(zoomLevels, layer.Engine.SceneList[0].ViewScale);
            }
        }

        /// <summary>
        /// Builds one digit per level, from the most significant bit down; each digit is 0 to 3,
        /// adding 1 for the X bit and 2 for the Y bit. Example: tileX 3 (011), tileY 5 (101) at
        /// zoom 3 give masks 4, 2 and 1 with digits 2, 1 and 3, so the key is "213". Bits of tileX
        /// or tileY above zoomLevel are ignored.
        /// </summary>
        public static string TileXYToQuadKey(int tileX, int tileY, int zoomLevel)
        {
            StringBuilder quadKey = new StringBuilder();
            for (int i = zoomLevel; i > 0; i--)
            {
                char digit = '0';
                int mask = 1 << (i - 1);
                if ((tileX & mask) != 0)
                {
                    digit++;
                }
                if ((tileY & mask) != 0)
                {
                    digit++;
                    digit++;
                }
                quadKey.Append(digit);
            }
            return quadKey.ToString();
        }

        /// <summary>
        /// Clamps the point into the configured extents, scales it onto a 2^zoomLevel grid and
        /// floors it, with tileY counting upward from the origin latitude. A point on the maximum
        /// edge would give 2^zoomLevel, one past the last tile, so both indices are capped at
        /// 2^zoomLevel - 1. Example: extents 0 to 100 at zoom 2 turn longitude 30 into floor(1.2) =
        /// 1, and longitude 100 into 4, capped to 3.
        /// </summary>
        private void GetTileXYFromLongLat(double longitude, double latitude, int zoomLevel, out int tileX, out int tileY)
        {
            longitude = Math.Max(longitude, originLongitude);
            latitude = Math.Max(latitude, originLatitude);
            longitude = Math.Min(longitude, maxLongitude);
            latitude = Math.Min(latitude, maxLatitude);

            int mapSize = 1 << zoomLevel;
            tileX = (int)Math.Floor((longitude - originLongitude) / (maxLongitude - originLongitude) * mapSize);
            tileY = (int)Math.Floor((latitude - originLatitude) / (maxLatitude - originLatitude) * mapSize);
            mapSize--;
            tileX = Math.Min(tileX, mapSize);
            tileY = Math.Min(tileY, mapSize);
        }

        /// <summary>
        /// Rejects layers with a load filter script. The lock on this lets only one load at a time
        /// prune and extend the caches.
        /// </summary>
        private void OnBWDo(BackgroundWorker backgroundWorker, System.ComponentModel.DoWorkEventArgs e)
        {
            // now load the data
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
                throw new SpatialVUException("Load Filters not supported for " + this.Name + "! Contact BrireLix for other snap on components you may need.");
            }

            lock (this) // don't let multiple threads attempt a load at the same time
            {
                error = null;
                primLoadInitialSqliteTileData();

                var cachedData = GetZoomData(zoomLevels, layer.Engine.SceneList[0].ViewScale);
                if (cachedData == null)
                {
                    return; // no zoom level at current view scale
                }

                int tlX = 0, tlY = 0;
                // Lower yields the smallest and Upper the largest tile indices, so the rectangle
                // from (tlX, tlY) to (brX, brY) is inclusive at both ends. Clamping keeps it
                // inside the grid even for bounds beyond the extents.
                GetTileXYFromLongLat(layer.BoundsToLoad.Lower.X, layer.BoundsToLoad.Lower.Y, cachedData.GetLevel(), out tlX, out tlY);
                int brX = 0, brY = 0;
                GetTileXYFromLongLat(layer.BoundsToLoad.Upper.X, layer.BoundsToLoad.Upper.Y, cachedData.GetLevel(), out brX, out brY);

                // Recorded before any row work, so it stays set even if the load later stops on
                // cancellation or on the tile limit.
                cachedData.coveredBounds = layer.BoundsToLoad;
                
                DataTable data = cachedData.GetData();
                // Locking the table itself keeps ClearCacheing, which takes the same lock, from
                // clearing it mid-update.
                lock (data) // so other threads can't access while in transition
                {
                    // first acknowledge that tiles not in cached area any more by deleting those that don't exist
                    foreach (DataRow dataRow in data.Rows)
                    {
                        // Cancellation is checked only on a worker; Load passes null for both
                        // arguments, so a synchronous load never cancels.
                        if ((backgroundWorker != null) && backgroundWorker.CancellationPending)
                        {
                            if (e != null)
                            {
                                e.Cancel = true;
                            }
                            return;
                        }
                        // Rows were accepted at the end of the previous load, so Delete only marks
                        // them and the enumeration over Rows stays valid until AcceptChanges
                        // removes them.
                        int rowTY = Convert.ToInt32(dataRow["TileY"]);
                        int rowTX = Convert.ToInt32(dataRow["TileX"]);

                        if ((rowTX < tlX) || (rowTX > brX))
                        {
                            // no longer in screen area
                            dataRow.Delete();
                            continue;
                        }

                        int rowZoomLevel = Convert.ToInt32(dataRow["ZoomLevel"]);
                        if ((rowTY < tlY) || (rowTY > brY))
                        {
                            // no longer in screen area
                            dataRow.Delete();
                        }
                    }
                    // Commits the deletions, so the removed rows leave the table and Rows.Find
                    // below no longer finds them.
                    data.AcceptChanges();

                    // now identify missing tiles that are in the screen area
                    List<string> missingTiles = new List<string>();
                    // Every cell of the rectangle is checked against the cache. The limit is
                    // tested before each cell, so the error appears once more than maxTilesToLoad
                    // keys are collected and another cell remains. Example: with the default 128,
                    // a 12 by 12 rectangle with nothing cached stops after 129 keys.
                    for (int x = tlX; x <= brX; x++)
                    {
                        for (int y = tlY; y <= brY; y++)
                        {
                            if (error != null) // drawing has gone nuts, stop
                            {
                                return;
                            }
                            if (missingTiles.Count > maxTilesToLoad)
                            {
                                // The error is stored, not thrown, so the caller's catch is
                                // bypassed and this load does not reassign the layer's data.
                                error = new Exception("Layer requests too many tiles");
                                return;
                            }

                            if ((backgroundWorker != null) && backgroundWorker.CancellationPending)
                            {
                                if (e != null)
                                {
                                    e.Cancel = true;
                                }
                                return;
                            }
                            string quadKey = SqliteTileLayerLoader.TileXYToQuadKey(x, y, cachedData.GetLevel());
                            // probably a more efficient way to do this
                            if (data.Rows.Find(quadKey) == null)
                            {
                                missingTiles.Add(quadKey);
                            }

                        }
                    }

                    using (var conn = new SqliteConnection(connectionString))
                    {
                        conn.Open();
                        // The IN list holds each missing key in single quotes, joined by commas,
                        // and adds to the command text as a further condition. Example: keys 021
                        // and 023 give quadkey in ('021','023').
                        var sb = new StringBuilder("SELECT TileColumn, tilex, tiley, quadkey, zoomlevel FROM TileTable where " + this.commandText + " and quadkey in (");
                        for (int i = 0; i < missingTiles.Count; i++)
                        {
                            if (i > 0)
                            {
                                sb.Append(',');
                            }
                            sb.Append('\'');
                            sb.Append(missingTiles[i]);
                            sb.Append('\'');
                        }
                        sb.Append(')');
                        using (var dr = new SqliteCommand(sb.ToString(), conn).ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The reader returns tile, x, y, quad key and zoom, while the
                                // cache order is Data, TileX, TileY, ZoomLevel, QuadKey, hence
                                // dr[4] before dr[3].
                                data.Rows.Add(Geometry.FromBinary(dr[0] as byte[]), Convert.ToInt32(dr[1]), Convert.ToInt32(dr[2]), Convert.ToInt32(dr[4]), dr[3].ToString());
                            }
                        }
                        // Accepting the new rows leaves them unchanged, so the next load's Delete
                        // only marks them instead of removing them while the rows are being
                        // enumerated.
                        data.AcceptChanges();
                    }
                }

                // The table is the same cached instance the layer may already hold, so clearing
                // first makes the second assignment go from null to the table rather than
                // assigning the same reference again.
                layer.Data = null;
                layer.Data = data;

                // if we have world data, set it up as a summary layer
                if (zoomLevels[0].GetData().Rows.Count > 0)
                {
                    // zoomLevels[0] is level 1; once any rows were loaded while viewing at that
                    // level, they serve as the summary even when another level is current.
                    layer.SummaryData = zoomLevels[0].GetData();
                }
                else
                {
                    layer.SummaryData = null;
                }
            }
        }

        /// <summary>
        /// Syncronously load the layer
        /// </summary>
        public void Load()
        {
            this.error = null;

            try
            {
                OnBWDo(null, null); // we're already running this on a background thread
            }
            catch (Exception e)
            {
                this.error = e;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // CanSave is false; the call only records a NotSupportedException and does not throw.
            this.error = new NotSupportedException();
        }


        /// <summary>
        /// cleat any load error
        /// </summary>
        public void ClearErrors()
        {
            error = null;
        }

        public object LoadSchema()
        {
            // Same columns as each level's cache, but without the QuadKey primary key, returned as
            // a new empty table.
            return new DataTable() { Columns = { { "Data", typeof(Geometry) }, { "TileX", typeof(int) }, { "TileY", typeof(int) }, { "ZoomLevel", typeof(int) }, { "QuadKey", typeof(string) } } };
        }

        public bool IsCancellationPending
        {
            get
            {
                // False when no worker exists, which includes synchronous loads through Load.
                if (bw == null)
                {
                    return false;
                }

                return bw.CancellationPending;
            }
        }

        /// <summary>
        /// Empties every level under the same table lock that OnBWDo uses and resets its covered
        /// bounds. The levels themselves stay, so the next load refills tiles without rereading the
        /// configuration table.
        /// </summary>
        public void ClearCacheing()
        {
            if (zoomLevels != null)
            {
                foreach (var zml in zoomLevels)
                {
                    lock (zml.GetData())
                    {
                        zml.GetData().Clear();
                    }
                    zml.coveredBounds = BoundingBox.Null;
                }
            }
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

        public bool CanBrowseData
        {
            get { return true; }
        }
    }
}
