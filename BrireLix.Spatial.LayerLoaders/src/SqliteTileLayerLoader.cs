/*
 * Serves map tiles from an SQLite file, where a 'Parameters' row describes the tile set and a
 * table named by the layer's command text holds the tiles. LoadSource reads that row once and
 * builds one TileLevel per zoom level, each with its own scale range and DataTable.
 * LoadSynchronous runs in the background or on the caller's thread. It picks the level for the
 * first scene's ViewScale, turns BoundsToLoad into a tile range and quadkeys, selects those tiles
 * into the level's table and hands that table to the layer. A view-change handler clears the
 * covered bounds when the scale moves to another level.
 */
using Community.CsharpSqlite.SQLiteClient;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Threading;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// This layer sources its data via an SQLite or similar database.
    /// It requires that tiles for supported view scales are stored in the db.
    /// </summary>
    public class SqliteTileLayerLoader : BrireLix.Spatial.VU.ILayerLoader
    {
        #region Properties

        /// <summary>
        /// For the subsystem to show '{0} cancelled'
        /// </summary>
        public string Name { get { return "SQLite (.db) - tile source"; } }

        /// <summary>
        /// Setting Layer unhooks the view-change handler from the old engine, applies InitSettings,
        /// and hooks the handler only when the new engine already has a scene; removing before
        /// adding stops a double subscription. Loads read this field without a null check.
        /// </summary>
        BrireLix.Spatial.VU.Layer lyr;
        /// <summary>
        /// The layer
        /// </summary>
        public BrireLix.Spatial.VU.Layer Layer { get { return lyr; } set { if (lyr != null && lyr.Engine.SceneList.Count > 0) lyr.Engine.OnViewChanged -= lyr_OnViewChanged; lyr = value; if (lyr == null) return; InitSettings(); if (lyr.Engine.SceneList.Count > 0) { lyr.Engine.OnViewChanged -= lyr_OnViewChanged; lyr.Engine.OnViewChanged += lyr_OnViewChanged; } } }

        /// <summary>
        /// Will return false
        /// </summary>
        /// <returns></returns>
        public bool HasLoadableProjection() { return false; }

        /// <summary>
        /// Will return false
        /// </summary>
        public bool CanSave { get { return false; } }

        #endregion
        #region Initialisation

        /// <summary>
        /// Sets initial settings required by this loader
        /// </summary>
        public void InitSettings()
        {
            if (lyr == null) return;
            lyr.Volatile = false;  // dont reload on scene detail level change, or viewpoint change
            lyr.AutoLoad = false;   // do not advertise all scene detail levels to the user.
            lyr.DynamicLoad = true; // load considering current extents in load bounds
            lyr.Dimension = 2;      // 3D is not supported, as yet.
            lyr.DefaultColour = SVUColor.DarkGray;  // will be used to show non-pictorial points or lines
            lyr.BorderWidth = 0;
        }

        /// <summary>
        /// Event handler, for checking if the tile levels have changed for the scene view
        /// If so, then the layer needs reloading
        /// </summary>
        /// <param name="p"></param>
        void lyr_OnViewChanged(BrireLix.Spatial.VU.SpatialVUScene p)
        {
            // TileLevelInfo returns objects from one array, so a reference comparison is enough. A
            // scale in a different level than the last LoadSource chose leaves no area counted as
            // loaded. Before any load both sides are null and nothing is reset.
            if (TileLevelInfo(sourceTileLevels, lyr.Engine.SceneList[0].ViewScale) != sourceTileLevel)
                lyr.CurrentlyCoveredBounds = BoundingBox.Null;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Defaults to 128; LoadSynchronous stops gathering quadkeys once its list grows past this
        /// value.
        /// </summary>
        int maxtilestoload = 128;
        /// <summary>
        /// The maximum number of tiles a single load may request
        /// </summary>
        public int MaxTilesToLoad { get { return maxtilestoload; } set { maxtilestoload = value; } }

        #endregion
        #region Load Support Methods

        /// <summary>
        /// Causes a source refresh before the next load
        /// </summary>
        public void RefreshSource()
        {
        }

        /// <summary>
        /// Holds only the most recent worker; the completed handler ignores earlier ones.
        /// </summary>
        BackgroundWorker ldworker;

        /// <summary>
        /// initiates BackgroundWorker load.
        /// always cleans up any existing BackgroundWorkers before the start of a new load
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            error = null;
            ElapsedMs = 0;

            ldworker = new BackgroundWorker();
            ldworker.WorkerSupportsCancellation = true;
            ldworker.DoWork += ldworker_DoWork;
            ldworker.ProgressChanged += ldworker_ProgressChanged;
            ldworker.RunWorkerCompleted += ldworker_RunWorkerCompleted;
            ldworker.RunWorkerAsync(ldworker);
        }

        /// <summary>
        /// the background worker run complete event.
        /// removes this worker from the background process list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ldworker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A worker replaced by a later StartLoad can still finish; this check keeps it from
            // clearing the current worker or raising Loaded for a superseded load.
            if (ldworker != sender) return;
            ldworker = null;
            // DoWork catches exceptions from LoadSynchronous, so listeners find failures in Error;
            // e.Cancelled reflects a cancellation request honoured by the load.
            if (Loaded != null) Loaded(this, e);
        }

        /// <summary>
        /// the background worker progress changed event.
        /// used to report progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ldworker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// the background dowork event, which is the actual background worker.
        /// it sets the thread name and passes control to LoadSynchronous
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ldworker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (System.Threading.Thread.CurrentThread.Name == null)
                System.Threading.Thread.CurrentThread.Name = "INIS:{Kp" + lyr.Description;
            try { LoadSynchronous(worker, e); }
            catch (Exception x)
            {
                error = x;
                // A failed load leaves no part of the view counted as covered.
                lyr.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        #endregion
        #region Load Methods

        /// <summary>
        /// Always returns false
        /// </summary>
        public bool Busy { get { return false; } }
        
        /// <summary>
        /// When adding listeners to this event, push changes to the front of the delegate list
        /// so that it fires last
        /// </summary>
        public event EventHandler Loaded;
        
        /// <summary>
        /// Cancels a BackgroundWorker load
        /// </summary>
        public void Cancel()
        {
        }

        public FieldList GetFieldList() { return null; }

        /// <summary>
        /// Returns the last exception (null if no exceptions)
        /// </summary>
        public System.Exception Error { get { return error; } set { error = value; } }

        /// <summary>
        /// Returns the elapsed time in milliseconds
        /// </summary>
        public long ElapsedMilliseconds { get { return ElapsedMs; } }

        long ElapsedMs = 0;
        System.Exception error = null;

        /// <summary>
        /// Returns the first level whose inclusive range holds scale, so a shared boundary goes to
        /// the earlier, coarser level. Above the first level's maximum gives the first level; any
        /// other miss gives the last. Null levels give null, while an empty array reaches levels[0]
        /// and throws. Example with SceneSize 1000: ranges 1500–3000, 750–1500, 375–750, so 1500
        /// and 5000 give zoom 1 and 100 gives zoom 3.
        /// </summary>
        TileLevel TileLevelInfo(TileLevel[] levels, double scale)
        {
            if (levels == null) return null;

            foreach (var level in levels)
            {
                if (level.MinimumScale <= scale && scale <= level.MaximumScale) return level;
            }
            if (scale > levels[0].MaximumScale) return levels[0];
            return levels[levels.Length - 1];
        }

        string datasource;
        string commandtext;
        /// <summary>
        /// Built once from the Parameters row and kept for the loader's life; each level owns the
        /// DataTable its tiles load into.
        /// </summary>
        TileLevel[] sourceTileLevels;
        TileLevel sourceTileLevel; // the last used one
        /// <summary>
        /// Source extent in model units and scene size; ConvertModelToTileXY clamps to the extent,
        /// and level scales derive from SceneSize.
        /// </summary>
        double Left, Bottom, Right, Top, SceneSize;

        void LoadSource()
        {
            lock (this)
            {
                datasource = lyr.MappedConnectionString;
                commandtext = lyr.SubstitutedCommandText().Trim();

                // Only the first call reads the Parameters row; ClearCacheing keeps the levels, so
                // it causes no re-read.
                if (sourceTileLevels == null)
                {
                    using (var conn = new SqliteConnection(datasource))
                    {
                        conn.Open();

                        var cmd = "select * from 'Parameters'";
                        // With command text, the row whose Name matches is chosen, quotes doubled
                        // to stay inside the SQL literal; without it, the first row returned is
                        // used.
                        if (!string.IsNullOrWhiteSpace(commandtext))
                            cmd += " where Name = '" + commandtext.Replace("'", "''") + "'";

                        var reader = new SqliteCommand(cmd, conn).ExecuteReader();
                        // No matching row ends the load with an exception naming the requested
                        // description.
                        if (!reader.Read()) throw new SpatialVUException("Source tile data description '" + commandtext + "' not found.");

                        if (string.IsNullOrWhiteSpace(commandtext))
                        {
                            // The chosen row's Name is written back to the layer so later loads
                            // ask for the same tile set and table.
                            commandtext = reader["Name"].ToString();
                            lyr.CommandText = commandtext;
                        }

                        Left = Convert.ToDouble(reader["left"]);
                        Bottom = Convert.ToDouble(reader["bottom"]);
                        Right = Convert.ToDouble(reader["right"]);
                        Top = Convert.ToDouble(reader["top"]);
                        SceneSize = Convert.ToDouble(reader["size"]);

                        var zoomlevels = Convert.ToInt32(reader["zoomlevels"]);

                        lyr.ProjectionWKT = reader["projection_wkt"].ToString();

                        sourceTileLevels = new TileLevel[zoomlevels];
                        // Level i (zoom i+1) gets MinimumScale size/2^i, PixelSize size/2^(i+1)
                        // and MaximumScale twice the minimum. Example: SceneSize 1000 gives size
                        // 1500, so zoom 1 covers 1500–3000 with PixelSize 750 and zoom 2 covers
                        // 750–1500; the ranges touch without gaps.
                        double size = SceneSize * 1.5;
                        for (int i = 0; i < zoomlevels; i++)
                        {
                            sourceTileLevels[i] = new TileLevel(i + 1, size / (1 << (i + 1)), size / (1 << i));
                        }

                        lyr.StaticBounds = new BoundingBox(Left, Bottom, 0, Right, Top, 0);
                    }
                }
                // Refreshed on every call, even with levels already built, so the view-change
                // check compares against the latest load's level.
                sourceTileLevel = TileLevelInfo(sourceTileLevels, lyr.Engine.SceneList[0].ViewScale);
            }
        }

        /// <summary>
        /// Builds one digit per zoom level, highest bit first; a set X bit adds 1 and a set Y bit
        /// adds 2. Example: tileX 3, tileY 5, zoom 3 gives '2', then '1', then '3', so "213". Zero
        /// or negative zoom gives an empty string.
        /// </summary>
        public static string TileXYToQuadKey(int tileX, int tileY, int zoomLevel)
        {
            StringBuilder stringbuilder = new StringBuilder();
            for (int index = zoomLevel; index > 0; --index)
            {
                char ch = '0';
                // Subtraction binds tighter than the shift, so this is 1 << (index - 1).
                int num = 1 << index - 1;
                if ((tileX & num) != 0)
                    ++ch;
                if ((tileY & num) != 0)
                {
                    ++ch;
                    ++ch;
                }
                stringbuilder.Append(ch);
            }
            return stringbuilder.ToString();
        }

        /// <summary>
        /// Maps a model point to its tile at the given zoom, with 2^zoom columns and 2^zoom rows
        /// across the extent and row 0 at Bottom.
        /// </summary>
        void ConvertModelToTileXY(double modelX, double modelY, int zoom, out int tileX, out int tileY)
        {
            // Points outside the source extent are pulled onto its edge, so any bounds give valid
            // tile numbers.
            modelX = Math.Max(modelX, Left);
            modelY = Math.Max(modelY, Bottom);
            modelX = Math.Min(modelX, Right);
            modelY = Math.Min(modelY, Top);

            int tiles = 1 << zoom;

            // Example: Left 0, Right 100, zoom 2 gives 4 columns; x 30 gives floor(1.2) = 1, and x
            // 100 gives 4, which the cap below turns into 3.
            tileX = (int)Math.Floor(((modelX - Left) / (Right - Left)) * tiles);
            tileY = (int)Math.Floor(((modelY - Bottom) / (Top - Bottom)) * tiles);

            // Points on the Right or Top edge would land one past the last tile; capping at 2^zoom
            // - 1 keeps them in range.
            tiles--;

            tileX = Math.Min(tileX, tiles);
            tileY = Math.Min(tileY, tiles);
        }

        /// <summary>
        /// The whole load runs under the loader's lock, so a background load and a direct Load
        /// never run together. Cancellation, a recorded error or too many quadkeys return before
        /// lyr.Data is reassigned.
        /// </summary>
        void LoadSynchronous(BackgroundWorker worker, DoWorkEventArgs arg)
        {
            if (!string.IsNullOrWhiteSpace(lyr.LoadFilterScript))
                throw new SpatialVUException("the " + Name + " cannot (yet) filter by load script");

            lock (this)
            {
                error = null;

                LoadSource();

                var tileLevel = TileLevelInfo(sourceTileLevels, lyr.Engine.SceneList[0].ViewScale);
                if (tileLevel == null) return;

                int minx = 0, miny = 0, maxx = 0, maxy = 0;

                // The lower corner of BoundsToLoad gives the first column and row, the upper
                // corner the last. Example: bounds wider than the source at zoom 2 give 0–3 both
                // ways, 16 tiles.
                ConvertModelToTileXY(lyr.BoundsToLoad.Lower.X, lyr.BoundsToLoad.Lower.Y, tileLevel.ZoomLevel, out minx, out miny);
                ConvertModelToTileXY(lyr.BoundsToLoad.Upper.X, lyr.BoundsToLoad.Upper.Y, tileLevel.ZoomLevel, out maxx, out maxy);

                tileLevel.LastBounds = lyr.BoundsToLoad;

                // Each level has its own table, and ClearCacheing locks the same object, so
                // clearing and loading a level cannot overlap.
                var dt = tileLevel.AsDataTable();
                // iterate removing old rows

                lock (dt)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (worker != null && worker.CancellationPending)
                        {
                            if (arg != null) arg.Cancel = true;
                            return;
                        }
                        var z = Convert.ToInt32(dr["TileY"]);
                        var x = Convert.ToInt32(dr["TileX"]);

                        if (x < minx || x > maxx)
                            dr.Delete();
                        else
                        {
                            var y = Convert.ToInt32(dr["TileY"]);

                            if (y < miny || y > maxy)
                                dr.Delete();
                        }
                    }
                    dt.AcceptChanges();

                    var quadkeys = new List<string>();

                    for (int X = minx; X <= maxx; X++)
                    {
                        for (int Y = miny; Y <= maxy; Y++)
                        {
                            // check if an error has occured
                            if (error != null) return;

                            // check for max tiles to load
                            if (quadkeys.Count > maxtilestoload)
                            {
                                error = new Exception("Maximum number of tiles exceeded");
                                return;
                            }

                            // Setting arg.Cancel makes the completed handler report a cancelled
                            // load; a direct Load passes null for both and never stops here.
                            if (worker != null && worker.CancellationPending)
                            {
                                if (arg != null) arg.Cancel = true;
                                return;
                            }

                            var quadkey = TileXYToQuadKey(X, Y, tileLevel.ZoomLevel);


                            // Find looks the key up through the QuadKey primary key set in
                            // TileLevel, so only keys without a row are queried.
                            if (dt.Rows.Find(quadkey) == null)
                            {
                                quadkeys.Add(quadkey);
                            }
                        }
                    }
                    using (var conn = new SqliteConnection(datasource))
                    {
                        conn.Open();

                        // The tile table is named by the quote-doubled command text; quadkeys are
                        // inlined as they are because they hold only the digits 0 to 3.
                        var sb = new StringBuilder("select * from '" + commandtext.Replace("'", "''") + "' where quadkey in (", 128);

                        for (int i = 0; i < quadkeys.Count; i++)
                        {
                            if (i > 0) sb.Append(',');
                            sb.Append('\'');
                            sb.Append(quadkeys[i]);
                            sb.Append('\'');
                        }
                        sb.Append(')');

                        var reader = new SqliteCommand(sb.ToString(), conn).ExecuteReader();
                        while (reader.Read())
                        {
                            // Columns are read by position and must arrive as geometry blob,
                            // TileX, TileY, ZoomLevel, QuadKey. A QuadKey already in the table
                            // breaks the primary key and throws.
                            dt.Rows.Add(new object[]
                                    {
                                        Geometry.FromBinary(reader[0] as byte[]),
                                        Convert.ToInt32(reader[1]),
                                        Convert.ToInt32(reader[2]),
                                        Convert.ToInt32(reader[3]),
                                        reader[4].ToString(),
                                    });
                        }
                        dt.AcceptChanges();
                    }
                }

                // dt is the same object on every load at this level, so Data is cleared first and
                // then set again rather than set to the object it may already hold.
                lyr.Data = null;

                lyr.Data = dt;

                // The first, coarsest level's table serves as summary data whenever it holds
                // tiles, whichever level is shown.
                if (sourceTileLevels[0].AsDataTable().Rows.Count > 0)
                    lyr.SummaryData = sourceTileLevels[0].AsDataTable();
                else lyr.SummaryData = null;
            }
        }

        /// <summary>
        /// Loads synchronously using this thread
        /// could take a long time
        /// </summary>
        public void Load()
        {
            error = null;
            try { LoadSynchronous(null, null); }
            catch (Exception x) { error = x; }
        }

        /// <summary>
        /// Sets Error to a NotSupportedException
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            error = new NotSupportedException();
        }

        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Returns an empty data table that reflects no more nor no less than
        /// the table schema that would be returned by a load 
        /// </summary>
        /// <returns></returns>
        public object LoadSchema()
        {
            return new DataTable()
            {
                Columns = { { "data", typeof(Geometry) }, 
                    { "TileX", typeof(int) }, { "TileY", typeof(int) }, { "ZoomLevel", typeof(int) },
                    { "QuadKey", typeof(string) } }
            };
        }

        /// <summary>
        /// Indicates whether a cancel was requested
        /// </summary>
        public bool IsCancellationPending { get { if (ldworker == null) return false; return ldworker.CancellationPending; } }

        /// <summary>
        /// Clears the cached tiles
        /// </summary>
        public void ClearCacheing()
        {
            // Each table is cleared under the lock a load holds on it, so this waits for a load
            // filling that level; the levels stay, so Parameters is not read again.
            if (sourceTileLevels != null)
                foreach (var tl in sourceTileLevels)
                {
                    lock (tl.AsDataTable())
                    {
                        tl.AsDataTable().Clear();
                    }
                    tl.LastBounds = BoundingBox.Null;
                }
        }

        string uiSaveConnectionString;
        /// <summary>
        /// Connection string required for the save method
        /// </summary>
        public string UISaveConnectionString { get { return uiSaveConnectionString; } set { uiSaveConnectionString = value; } }

        string uiSaveCommandText;
        /// <summary>
        /// Command text required for the save method
        /// </summary>
        public string UISaveCommandText { get { return uiSaveCommandText; } set { uiSaveCommandText = value; } }

        /// <summary>
        /// Gets whether the browse data option will work
        /// </summary>
        public bool CanBrowseData { get { return true; } }

        #endregion
        #region TileLevel class
        /// <summary>
        /// A single tile level, with a ZoomLevel name, readonly
        /// </summary>
        sealed class TileLevel
        {
            int zoomLevel;
            double pixelSize;
            double minimumScale;
            DataTable zoomLevelDataTable;

            /// <summary>
            /// A tile must only cover a single zoom level.
            /// Zero is all tiles, but not supported.
            /// 1..base (nb zero)
            /// </summary>
            public int ZoomLevel { get { return zoomLevel; } }
            /// <summary>
            /// Size in model units, before expansion by 1.5 maximum per tile, 1 minimum per tile.
            /// </summary>
            public double PixelSize { get { return pixelSize; } }
            /// <summary>
            /// MinimumScale is the maximum zoom scale at which this zoom level will be selected for loading.
            /// The PixelSize could calculate this, but instead calculating the other way around removed the
            /// need to keep any sort of scaling inforamtion at all, where less information is better.
            /// </summary>
            public double MinimumScale { get { return minimumScale; } }
            /// <summary>
            /// This computes the largest zoom, assuming a PixelSize of 1
            /// </summary>
            public double MaximumScale { get { return minimumScale * 2; } }
            public DataTable AsDataTable() { return zoomLevelDataTable; }
            public BoundingBox LastBounds = BoundingBox.Null;
            public TileLevel(int index, double p, double m)
            {
                zoomLevelDataTable = new DataTable();
                zoomLevelDataTable.Columns.Add("data", typeof(Geometry));
                zoomLevelDataTable.Columns.Add("TileX", typeof(int));
                zoomLevelDataTable.Columns.Add("TileY", typeof(int));
                zoomLevelDataTable.Columns.Add("ZoomLevel", typeof(int));
                zoomLevelDataTable.Columns.Add("QuadKey", typeof(string));
                // QuadKey, the fifth column, is the primary key; Rows.Find relies on it, and it
                // rejects a second tile with the same key.
                zoomLevelDataTable.PrimaryKey = new DataColumn[] { zoomLevelDataTable.Columns[4] };

                minimumScale = m;
                pixelSize = p;
                zoomLevel = index;
            }
        }
        #endregion
    }
}
