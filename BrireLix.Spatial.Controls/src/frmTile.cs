/*
 * Copies the dialog's controls into one MultiTiler, draws that tiler's extent and tile grid over
 * the map, and writes the tiles it generates to a database table. Every edit to extent, scale,
 * tile size or overlap goes through SetTiler, which refreshes the tile count and scale labels. The
 * Generate button checks the table name, sizes the progress bar from the tiler's tile count, then
 * writes one extent row into tileTables and one row per tile into SQL Server or SQLite. Inside the
 * tile loop, Step and StsText pump the UI thread so the cancel button and status text stay live.
 * The loading flag stops SetTiler from overwriting the tiler while a settings file fills the
 * controls, and the output choice and connection string are kept in application settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Community.CsharpSqlite.SQLiteClient;
using Microsoft.Data.SqlClient;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;


namespace BrireLix.Spatial.Controls
{
    public partial class frmTile : Form
    {
        /// <summary>
        /// Setting the scene moves the DrawDynamics handler from the old engine to the new one and
        /// hands the scene to the tiler before SetTiler rereads the controls.
        /// </summary>
        public SpatialVUScene Scene
        {
            get => _Scene;

            set
            {
                if (_Scene != null)
                    _Scene.Engine.DrawDynamics -= DrawDynamics;

                _Scene = value;
                tiler.Scene = _Scene;
                SetTiler();

                if (_Scene != null)
                {
                    // Removing before adding keeps the handler from being attached twice when the
                    // same scene is assigned again.
                    _Scene.Engine.DrawDynamics -= DrawDynamics;
                    _Scene.Engine.DrawDynamics += DrawDynamics;
                }
            }
        } private SpatialVUScene _Scene = null;

        /// <summary>
        /// The one tiler whose settings mirror the controls; tile counting, overlay drawing and
        /// generation all read it.
        /// </summary>
        MultiTiler tiler = new MultiTiler();
        /// <summary>
        /// True from DisableControls until the run ends; StsText uses it to add a time estimate and
        /// frmTile_FormClosing uses it to refuse closing.
        /// </summary>
        private bool _BusyTiling = false;
        /// <summary>
        /// Reset just before the tile loop, so the rate in StsText leaves out connection and table
        /// setup time.
        /// </summary>
        DateTime _StartTime = DateTime.Now;
        /// <summary>
        /// While true, SetTiler returns at once, so control events raised during a settings load do
        /// not push half-loaded values into the tiler.
        /// </summary>
        bool loading = false;
        
        public frmTile()
        {
            InitializeComponent();
            cbImageType.SelectedIndex = 0;
            // Index 0 is Sqlite and 1 is Sql Server, matching the cbOutputType items; the saved
            // connection string goes to the control for that index.
            cbOutputType.SelectedIndex = Properties.Settings.Default.TilerOutputIndex;

            if (cbOutputType.SelectedIndex == 0) ctlSqlite.ConnectionString = Properties.Settings.Default.TilerOutputConnectionString;
            else ctlSQL.ConnectionString = Properties.Settings.Default.TilerOutputConnectionString;
            
        }

        /// <summary>
        /// Detaches the overlay handler so the engine stops calling into this form.
        /// </summary>
        private void FrmTile_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Scene != null) Scene.Engine.DrawDynamics -= DrawDynamics;
        }


        #region Generate Tiles

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Any exception, including the one Step throws on cancel, ends up in the message box with
        /// its inner message and stack trace; the finally block unlocks scene updates and
        /// re-enables the controls either way.
        /// </summary>
        private void cmdGenerate_Click(object sender, EventArgs e)
        {

            StsText("Loading Graphics...");
            
            if (txtTable.Text.Trim() == "")
            {
                MessageBox.Show("Please enter a table name");
                tabMain.SelectedTab = this.tpOutput;
                txtTable.Focus();
                return;
            }

            // SetTiler returns false when the scale text is not a number, and generation then
            // stops without a message.
            if (!SetTiler()) return;

            DisableControls();


            int zoomLevelStart = (int)numZoomLevelsEnd.Value;
            int zoomLevelCount = (int)numZoomLevels.Value;

            // The expected tile total becomes the progress maximum; Step adds one per tile, and
            // StsText derives tiles left from Maximum minus Value.
            tsProgress.Maximum = (int) tiler.NumberOfTiles(zoomLevelCount, zoomLevelStart, chkWholeWorld.Checked);
            tsProgress.Value = 0;


            try
            {
                // Only index 1 selects SQL Server; every other index goes to SQLite.
                if (cbOutputType.SelectedIndex == 1)
                    GenerateSql(zoomLevelStart, zoomLevelCount);
                else
                    GenerateSqlite(zoomLevelStart, zoomLevelCount);
            }

            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMsg += Environment.NewLine;
                    errorMsg = errorMsg + "Inner exception:" + ex.InnerException.Message;
                }
                errorMsg += Environment.NewLine;
                errorMsg += ex.StackTrace;

                MessageBox.Show("Error generating tiles: " + errorMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                tsProgress.Value = 0;
                StsText("");
            }
            finally
            {
                Scene.UpdateLocked = false;
                EnableControls();
            }
        }

        /// <summary>
        /// Wraps the name in brackets and doubles any closing bracket, so a]b becomes [a]]b] and
        /// cannot end the identifier early.
        /// </summary>
        private static string QuoteSqlName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Wraps the name in double quotes and doubles any quote inside, so my"t becomes "my""t".
        /// </summary>
        private static string QuoteSqliteName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Opens the connection, rebuilds the tile table when Create Table is checked, ensures the
        /// tileTables registry exists, replaces this table's registry row and then inserts one row
        /// per generated tile.
        /// </summary>
        void GenerateSql(int numLevels, int startLevel)
        {
            using (SqlConnection conn = new SqlConnection(ctlSQL.ConnectionString))
            {
                StsText("Connecting...");
                conn.Open();

                if (chkCreateTable.Checked)
                {
                    StsText("Creating table...");
                    string table = txtTable.Text;

                    // The existence check passes the raw name as a parameter; only the DROP uses
                    // the bracket-quoted name.
                    using (SqlCommand cmd = new SqlCommand("IF EXISTS (SELECT * FROM sys.tables WHERE name = @table) BEGIN DROP TABLE " + QuoteSqlName(table) + " END", conn))
                    {
                        cmd.Parameters.AddWithValue("@table", table);
                        cmd.ExecuteNonQuery();
                    }

                    // A single batch creates the tile table and an index on quadkey named after
                    // the table plus _index.
                    using (SqlCommand cmd = new SqlCommand("create table " + QuoteSqlName(table) +
                        "(geometry varbinary(max), zoomLevel int, nx int, ny int, quadkey varchar(25))" +
                        "create index " + QuoteSqlName(table + "_index") + " on " + QuoteSqlName(table) + "(quadkey);"
                        ,
                        conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }

                StsText("Creating tile tables...");
                // The registry is created only when missing, so rows describing other tile tables
                // are kept.
                using (SqlCommand cmd = new SqlCommand(
                   "IF NOT EXISTS (SELECT * from sys.tables where name = 'TileTables') BEGIN " +
                   "CREATE TABLE tileTables (TableName varchar(32), xmin float, ymin float, xmax float, ymax float, topScale float, numLevels int, projectionWKT varchar(4000)) END"
                   , conn))
                    cmd.ExecuteNonQuery();

                StsText("Updating tilestable...");
                // Delete then insert keeps one registry row per table name; the numbers are
                // embedded as text from NumberFormatter, while the name and projection WKT go in
                // as parameters, and a null WKT is stored as an empty string.
                using (SqlCommand cmd = new SqlCommand(
                    "delete from tiletables where tablename = @table;insert into tiletables " +
                    "values (@table, " +
                    NumberFormatter.ToString(tiler.XMin) + ", " +
                    NumberFormatter.ToString(tiler.YMin) + ", " +
                    NumberFormatter.ToString(tiler.ActualXMax) + "," +
                    NumberFormatter.ToString(tiler.ActualYMax) + ", " +
                    NumberFormatter.ToString(tiler.TopScale) + ", " +
                    NumberFormatter.ToString(numLevels) + ", @wkt);"
                  , conn))
                {
                    cmd.Parameters.AddWithValue("@table", txtTable.Text);
                    cmd.Parameters.AddWithValue("@wkt", Scene.Engine.ProjectionWKT ?? "");
                    cmd.ExecuteNonQuery();
                }

                int currentTile = 0;
                // One prepared command is reused for every tile; only the parameter values change,
                // and they are addressed by position in the order they were added.
                using (SqlCommand cmd = new SqlCommand("insert into " + QuoteSqlName(txtTable.Text) + " values (@geo, @zoomLevel, @nx, @ny, @quadKey)", conn))
                {
                    cmd.Parameters.Add("@geo", SqlDbType.Image);
                    cmd.Parameters.Add("@zoomLevel", SqlDbType.Int);
                    cmd.Parameters.Add("@nx", SqlDbType.Int);
                    cmd.Parameters.Add("@ny", SqlDbType.Int);
                    cmd.Parameters.Add("@quadKey", SqlDbType.VarChar);
                    // Scene updates stay locked for the whole loop; cmdGenerate_Click's finally
                    // block clears the lock.
                    Scene.UpdateLocked = true;
                    _StartTime = DateTime.Now;

                    foreach (TileItem tile in tiler.GenerateTiles(startLevel, numLevels, chkWholeWorld.Checked))
                    {
                        Step();

                        currentTile++;
                        // Status text is updated on the first tile and then every tenth (1, 10,
                        // 20, …), which limits the DoEvents calls in StsText; "#,#" shows 1234 as
                        // 1,234 under comma grouping.
                        if (currentTile % 10 == 0 || currentTile == 1)
                            StsText("Level " + tile.ZoomLevel + " - " + currentTile.ToString("#,#"));

                        // Geometry is stored as the AsBinary buffer; the SQLite path uses
                        // AsBinaryWithSRID.
                        cmd.Parameters[0].Value = tile.Geometry.AsBinary().Buffer;
                        cmd.Parameters[1].Value = tile.ZoomLevel;
                        cmd.Parameters[2].Value = tile.Nx;
                        cmd.Parameters[3].Value = tile.Ny;
                        cmd.Parameters[4].Value = tile.QuadKey;
                        cmd.ExecuteNonQuery();
                    }

                }
            
                // Clearing the busy flag first means the completion message gets no time-left
                // suffix from StsText.
                _BusyTiling = false;
                TimeSpan elapsedTime = DateTime.Now - _StartTime;
                StsText("Completed tiling " + currentTile.ToString("#,#") + " tiles in " + GetTimeStatus(elapsedTime));
            }
        }

        /// <summary>
        /// Follows the same steps as GenerateSql, except that Create Table also rebuilds the
        /// tileTables registry, and whole-world runs store the extent in lat/long.
        /// </summary>
        void GenerateSqlite(int numLevels, int startLevel)
        {
            // Runs a whole semicolon-separated batch through one command and detaches it from the
            // connection before disposal.
            void ExecCmd(SqliteConnection connection, string sqlText)
            {
                using (SqliteCommand cmd = new SqliteCommand(sqlText, connection))
                {
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    cmd.Dispose();
                }
            }

            using (SqliteConnection conn = new SqliteConnection(ctlSqlite.ConnectionString))
            {
                StsText("Connecting...");
                conn.Open();

                string table = txtTable.Text;

                // When checked, both the tile table and tileTables are dropped and recreated, so
                // registry rows for other tables in the same database go too; when unchecked, both
                // tables must already exist.
                if (chkCreateTable.Checked)
                {
                    StsText("Creating table ...");
                    string sql = "DROP TABLE IF EXISTS " + QuoteSqliteName(table) + ";create table " + QuoteSqliteName(table) +
                          "(geometry varbinary, zoomLevel int, nx int, ny int, quadkey varchar(25));" +
                          "create index " + QuoteSqliteName(table + "_index") + " on " + QuoteSqliteName(txtTable.Text) + "(quadkey);";

                    ExecCmd(conn, sql);

                    StsText("Creating tiler table...");
                    string sql2 = @"DROP TABLE IF EXISTS tileTables;create table tileTables (
                                    TableName text, 
                                    xmin double, 
                                    ymin double, 
                                    xmax double, 
                                    ymax double, 
                                    topScale double, 
                                    numLevels integer,
                                    projectionWKT text);";

                    ExecCmd(conn, sql2);
                }

                StsText("Updating tiletables...");
                double xMin = tiler.XMin;
                double yMin = tiler.YMin;
                double xMax = tiler.ActualXMax;
                double yMax = tiler.ActualYMax;


                // The top-left (xMin, yMax) and bottom-right (xMax, yMin) corners are transformed
                // from the scene projection into lat/long, so the stored extent is in that system
                // rather than map units.
                if (chkWholeWorld.Checked)
                {
                    CoordinateTransformation tran = new CoordinateTransformation(Scene.Engine.ProjectionWKT, CoordinateTransformation.LatLongWKT);
                    SPoint2D p = tran.Transform2D(new SPoint2D(xMin, yMax));
                    xMin = p.X;
                    yMax = p.Y;

                    SPoint2D p2 = tran.Transform2D(new SPoint2D(xMax, yMin));
                    xMax = p2.X;
                    yMin = p2.Y;
                }

                // InvariantCulture always writes '.' as the decimal separator, so 1,5 under a
                // comma-decimal culture is embedded as 1.5.
                string sql3 = "delete from tiletables where tablename = @table;insert into tiletables " +
                             "values (@table, " +
                             xMin.ToString(CultureInfo.InvariantCulture) + ", " +
                             yMin.ToString(CultureInfo.InvariantCulture) + ", " +
                             xMax.ToString(CultureInfo.InvariantCulture) + "," +
                             yMax.ToString(CultureInfo.InvariantCulture) + ", " +
                             tiler.TopScale.ToString(CultureInfo.InvariantCulture) + ", " +
                             numLevels.ToString() + ", @wkt);";

                using (SqliteCommand cmd = new SqliteCommand(sql3, conn))
                {
                    cmd.Parameters.Add("@table", table);
                    cmd.Parameters.Add("@wkt", Scene.Engine.ProjectionWKT ?? "");
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                }

                int currentTile = 0;
                using (SqliteCommand cmd = new SqliteCommand("insert into " + QuoteSqliteName(txtTable.Text) + " values (@geo, @zoomLevel, @nx, @ny, @quadKey)", conn))
                {
                    cmd.Parameters.Add("@geo", SqlDbType.Image);
                    cmd.Parameters.Add("@zoomLevel", SqlDbType.Int);
                    cmd.Parameters.Add("@nx", SqlDbType.Int);
                    cmd.Parameters.Add("@ny", SqlDbType.Int);
                    cmd.Parameters.Add("@quadKey", SqlDbType.VarChar);
                    Scene.UpdateLocked = true;
                    _StartTime = DateTime.Now;
                    // Same per-tile loop as the SQL Server path: Step can throw to cancel before
                    // the tile is inserted.
                    foreach (TileItem tile in tiler.GenerateTiles(startLevel, numLevels, chkWholeWorld.Checked))
                    {
                        Step();

                        currentTile++;
                        if (currentTile % 10 == 0 || currentTile == 1)
                            StsText("Level " + tile.ZoomLevel + " - " + currentTile.ToString());

                        cmd.Parameters[0].Value = tile.Geometry.AsBinaryWithSRID().Buffer;
                        cmd.Parameters[1].Value = tile.ZoomLevel;
                        cmd.Parameters[2].Value = tile.Nx;
                        cmd.Parameters[3].Value = tile.Ny;
                        cmd.Parameters[4].Value = tile.QuadKey;
                        cmd.ExecuteNonQuery();
                    }

                    cmd.Connection = null;
                    cmd.Dispose();
                }

                _BusyTiling = false;
                TimeSpan elapsedTime = DateTime.Now - _StartTime;
                StsText("Completed tiling " + currentTile.ToString("#,#") + " tiles in " + GetTimeStatus(elapsedTime));

                conn.Close();
                conn.Dispose();
            }


            //error if reader not disposed n file handle kept, so we terminate explicitly
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }


        /// <summary>
        /// Clears any earlier cancel request so a new run is not stopped at once, and disables the
        /// tabs and bottom panel so settings cannot change mid-run.
        /// </summary>
        private void DisableControls()
        {
            _CancelTiling = false;
            _BusyTiling = true;
            tsProgress.Visible = true;
            tabMain.Enabled = false;
            pnlBottom.Enabled = false;
            btnCancel.Visible = true;
        }

        /// <summary>
        /// Undoes DisableControls whether the run finished, failed or was cancelled.
        /// </summary>
        private void EnableControls()
        {
            tabMain.Enabled = true;
            pnlBottom.Enabled = true;
            btnCancel.Visible = false;
            
            // The progress item is hidden only when its hosted ProgressBar exists.
            if (tsProgress.ProgressBar != null) tsProgress.Visible = false;

            _BusyTiling = false;
        }


        /// <summary>
        /// Reads counts and scales from the tiler's current settings using both zoom boxes; zoom
        /// changes call only this, without re-pushing other settings.
        /// </summary>
        private void SetCount()
        {
            lblTileCount.Text = tiler.NumberOfTiles((int) numZoomLevels.Value, (int) numZoomLevelsEnd.Value, chkWholeWorld.Checked).ToString("#,#");
            lblStartScale.Text = tiler.ScaleAt((int) numZoomLevels.Value, chkWholeWorld.Checked).ToString("#,#.0");
            lblFinalScale.Text = tiler.ScaleAt((int) numZoomLevelsEnd.Value, chkWholeWorld.Checked).ToString("#,#.0");
        }
        /// <summary>
        /// BeginInit and EndInit bracket the batch of property sets; the method returns true
        /// without touching the tiler while loading, and false when the scale text does not parse,
        /// which leaves the previous settings in place.
        /// </summary>
        private bool SetTiler()
        {
            if (loading) return true;

            if (!NumberFormatter.TryParse(cbScale.Text, out double scale)) return false;

            tiler.BeginInit();

            tiler.TopScale = scale;
            tiler.Dpi = (double) this.numDPI.Value;
            tiler.XMin = (double) numXMin.Value;
            tiler.XMax = (double) numXMax.Value;
            tiler.YMin = (double) this.numYMin.Value;
            tiler.YMax = (double) this.numYMax.Value;
            tiler.TileWidth = (int) numWidth.Value;
            tiler.TileHeight = (int) numHeight.Value;
            tiler.XCaptureCount = (int) numXCount.Value;
            tiler.YCaptureCount = (int) numYCount.Value;
            tiler.XOverlapPixels = (int) numXOverlap.Value;
            tiler.YOverlapPixels = (int) numYOverlap.Value;
            tiler.Srid = (int) numSRID.Value;
            tiler.Transparent = chkTransparent.Checked;
            tiler.ImageType = cbImageType.SelectedItem.ToString();

            tiler.EndInit();

            SetCount();

            return true;
        }

        /// <summary>
        /// Set by the cancel button and read by Step on the next tile.
        /// </summary>
        private bool _CancelTiling = false;

        /// <summary>
        /// Cancellation works by throwing "Tiling canceled." out of the loop; cmdGenerate_Click
        /// catches it and reports it like any other error.
        /// </summary>
        private void Step()
        {
            if (_CancelTiling) throw new Exception("Tiling canceled.");

            tsProgress.Increment(1);
        }

        /// <summary>
        /// Example: with Value 200 after 40 s the rate is 5 tiles/s; with Maximum 1,400, 1,200
        /// tiles remain, giving 240 s and ", 4 minutes left.". DoEvents then lets the label repaint
        /// and a cancel click get processed.
        /// </summary>
        private void StsText(string msg)
        {
            if (_BusyTiling && tsProgress.Value > 0)
            {
                double tilesPerSecond = tsProgress.Value / (DateTime.Now - _StartTime).TotalSeconds;
                int tilesLeft = tsProgress.Maximum - tsProgress.Value;

                if (tilesPerSecond > 0)
                {
                    double secondsLeft = tilesLeft / tilesPerSecond;
                    // The cast drops fractional seconds before building the TimeSpan.
                    TimeSpan ts = new TimeSpan(0, 0, (int) secondsLeft);

                    msg += ", " + GetTimeStatus(ts) + " left.";
                }
            }

            tsStsLabel.Text = msg;
            tsStsLabel.Invalidate();
            Application.DoEvents();
        }


        /// <summary>
        /// Produces a coarse duration: 1 day 3 hours gives "1 day 3 hours", 45 minutes gives "45
        /// minutes", and anything under a minute gives " &lt; 1 minute" with a leading space.
        /// </summary>
        private static string GetTimeStatus(TimeSpan ts)
        {
            string timeStatus;

            if (ts.Days > 0)
            {
                timeStatus = ts.Days + " day";
                if (ts.Days > 1) timeStatus += "s";

                timeStatus = timeStatus + " " + ts.Hours + " hour";
                if (ts.Hours > 1) timeStatus += "s";
            }
            else if (ts.Hours > 0)
            {
                timeStatus = ts.Hours.ToString();
                // 30 minutes or more rounds to a half hour: 2 h 40 m gives "2.5 hours", 1 h 10 m
                // gives "1 hour".
                if (ts.Minutes > 29) timeStatus += ".5";
                timeStatus += " hour";
                if (ts.Hours > 1 || ts.Minutes > 29) timeStatus += "s";
            }
            else if (ts.Minutes > 0)
            {
                timeStatus = ts.Minutes + " minute";
                if (ts.Minutes > 1) timeStatus += "s";
            }
            else
                timeStatus = " < 1 minute";

            return timeStatus;
        }

        /// <summary>
        /// Seeds the extent boxes from the current view bounds and the scale from the view scale;
        /// each assignment raises ValueChanged, whose handlers call SetTiler and Scene.Refresh, and
        /// a bound outside the boxes' ±1e9 range makes the Value setter throw.
        /// </summary>
        private void frmTile_Load(object sender, EventArgs e)
        {
            if (Scene != null)
            {
                numXMin.Value = (decimal) Scene.ViewBounds.Lower.X;
                numXMax.Value = (decimal) Scene.ViewBounds.Upper.X;
                numYMin.Value = (decimal) Scene.ViewBounds.Lower.Y;
                numYMax.Value = (decimal) Scene.ViewBounds.Upper.Y;

                lblWidth.Text = "Width: " + Math.Round(numXMax.Value - numXMin.Value, 3).ToString();
                lblHeight.Text = "Height: " + Math.Round(numYMax.Value - numYMin.Value, 3).ToString();

                cbScale.Text = Scene.ViewScale.ToString();
                Scene.Engine.DrawDynamics += DrawDynamics;
                SetTiler();
            }

            cbImageType.SelectedIndex = 0;
        }

        /// <summary>
        /// Draws a red outline of the extent, a blue outline of the level-1 tile area from
        /// XMin/YMin and a gray tile grid; it sets CurrentZoomLevel to 1 on the shared tiler before
        /// reading sizes.
        /// </summary>
        private void DrawDynamics(SpatialVUScene scene, Graphics g)
        {
            if (scene != _Scene) return;

            List<SPoint2D> points = new List<SPoint2D>();
            tiler.CurrentZoomLevel = 1;

            points.Add(new SPoint2D(tiler.XMin, tiler.YMin));
            points.Add(new SPoint2D(tiler.XMax, tiler.YMin));
            points.Add(new SPoint2D(tiler.XMax, tiler.YMax));
            points.Add(new SPoint2D(tiler.XMin, tiler.YMax));
            points.Add(new SPoint2D(tiler.XMin, tiler.YMin));

            using (Pen redPen = new Pen(Color.FromArgb(128, Color.Red), 3)) g.DrawLines(redPen, Scene.WorldCoordsToScreen(points));

            points.Clear();

            points.Add(new SPoint2D(tiler.XMin, tiler.YMin));
            points.Add(new SPoint2D(tiler.XMin + tiler.TileAreaWidth, tiler.YMin));
            points.Add(new SPoint2D(tiler.XMin + tiler.TileAreaWidth, tiler.YMin + tiler.TileAreaHeight));
            points.Add(new SPoint2D(tiler.XMin, tiler.YMin + tiler.TileAreaHeight));
            points.Add(new SPoint2D(tiler.XMin, tiler.YMin));

            using (Pen bluePen = new Pen(Color.FromArgb(128, Color.Blue), 5)) g.DrawLines(bluePen, Scene.WorldCoordsToScreen(points));

            // The grid is drawn only below 50 tiles each way, which caps the drawing cost; the
            // loops use <=, so 4 tiles across give 5 vertical lines.
            if (tiler.NumXTiles < 50 && tiler.NumYTiles < 50)
            {
                for (int i = 0; i <= tiler.NumXTiles; i++)
                {
                    points.Clear();

                    points.Add(new SPoint2D(tiler.XMin + i * tiler.WorldTileWidth, tiler.YMin));
                    points.Add(new SPoint2D(tiler.XMin + i * tiler.WorldTileWidth, tiler.YMin + tiler.TileAreaHeight));
                    // Lines are drawn only when the conversion returns at least two screen points,
                    // since DrawLines needs two.
                    if (Scene.WorldCoordsToScreen(points).Length >= 2) 
                        using (Pen grayPen = new Pen(Color.Gray, 1)) g.DrawLines(grayPen, Scene.WorldCoordsToScreen(points));
                }

                for (int j = 0; j <= tiler.NumYTiles; j++)
                {
                    points.Clear();
                    points.Add(new SPoint2D(tiler.XMin, tiler.YMin + j * tiler.WorldTileHeight));
                    points.Add(new SPoint2D(tiler.XMin + tiler.TileAreaWidth, tiler.YMin + j * tiler.WorldTileHeight));
                    if (Scene.WorldCoordsToScreen(points).Length >= 2) 
                        using (Pen grayPen = new Pen(Color.Gray, 1)) g.DrawLines(grayPen, Scene.WorldCoordsToScreen(points));
                }
            }
        }

        /// <summary>
        /// Makes the Y span equal the X span by moving YMax: X from 0 to 100 with YMin 10 gives
        /// YMax 110; the ValueChanged event of numYMax then resyncs the tiler.
        /// </summary>
        private void cmdSameWidth_Click(object sender, EventArgs e)
        {
            numYMax.Value = numYMin.Value + numXMax.Value - numXMin.Value;
            lblHeight.Text = "Height: " + Math.Round(numYMax.Value - numYMin.Value, 3).ToString();
            Scene.Refresh();
        }
        /// <summary>
        /// Mirror of cmdSameWidth_Click: moves XMax so the X span equals the Y span.
        /// </summary>
        private void cmdSameHeight_Click(object sender, EventArgs e)
        {
            numXMax.Value = numXMin.Value + numYMax.Value - numYMin.Value;
            lblWidth.Text = "Width: " + Math.Round(numXMax.Value - numXMin.Value, 3).ToString();
            Scene.Refresh();
        }
        /// <summary>
        /// Each extent edit resyncs the tiler and redraws the map overlay.
        /// </summary>
        private void numXMax_ValueChanged(object sender, EventArgs e)
        {
            SetTiler();
            Scene.Refresh();
        }
        private void numXMin_ValueChanged(object sender, EventArgs e)
        {
            SetTiler();
            Scene.Refresh();
        }
        private void numYMin_ValueChanged(object sender, EventArgs e)
        {
            SetTiler();
            Scene.Refresh();
        }
        private void numYMax_ValueChanged(object sender, EventArgs e)
        {
            SetTiler();
            Scene.Refresh();
        }
        /// <summary>
        /// Shared by the tile size, capture count and overlap boxes.
        /// </summary>
        private void TileSize_ValueChanged(object sender, EventArgs e)
        {
            SetTiler();
            Scene.Refresh();
        }


        /// <summary>
        /// Saves only the connection string of the control selected by the current output index,
        /// then writes the user settings.
        /// </summary>
        private void frmTile_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Scene != null)
            {
                Scene.Engine.DrawDynamics -= DrawDynamics;
                Scene.Refresh();
            }

            Properties.Settings.Default.TilerOutputIndex = cbOutputType.SelectedIndex;

            if (cbOutputType.SelectedIndex == 0)
                Properties.Settings.Default.TilerOutputConnectionString = ctlSqlite.ConnectionString;
            else
                Properties.Settings.Default.TilerOutputConnectionString = ctlSQL.ConnectionString;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// A zoom change only recounts; the tiler's other settings are unchanged.
        /// </summary>
        private void numZoomLevels_ValueChanged(object sender, EventArgs e)
        {
            SetCount();
        }


        #endregion

        private void numZoomLevelsEnd_ValueChanged(object sender, EventArgs e)
        {
            SetCount();

        }

        /// <summary>
        /// Writes the tiler's own state through WriteXML, so it reflects the last successful
        /// SetTiler rather than scale text that does not yet parse.
        /// </summary>
        private void cmdSaveTilerSettings_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "tiler";
            dlg.Filter = "Tiler files (*.tiler)|*.tiler|All Files (*.*)|*.*";

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    using (XmlWriter wr = XmlWriter.Create(dlg.FileName))
                    {
                        tiler.WriteXML(wr);
                    }
                }
                catch (Exception ex) { MessageBox.Show("Unale to save settings: " + ex.Message); }
            }
        }

        /// <summary>
        /// The file must have a multitiler root element; the loading flag stays set while the
        /// controls are refilled from the tiler, and the finally block clears it even after the
        /// early return.
        /// </summary>
        private void cmdLoadTilerSettings_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = "tiler";
            dlg.Filter = "Tiler files (*.tiler)|*.tiler|All Files (*.*)|*.*";
            
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                XmlDocument tilerDoc = new XmlDocument();
                // With no resolver, external DTDs and entities in the file are not fetched.
                tilerDoc.XmlResolver = null;

                try
                {
                    loading = true;

                    tilerDoc.Load(dlg.FileName);
                    XmlNode tilerNode = tilerDoc.SelectSingleNode("MultiTiler");
                    if (tilerNode == null)
                    {
                        MessageBox.Show("No multitiler nodes found in document");
                        return;
                    }

                    tiler.ReadXML(tilerNode);

                    numXMin.Value = (decimal)tiler.XMin;
                    numXMax.Value = (decimal)tiler.XMax;
                    numYMin.Value = (decimal)tiler.YMin;
                    numYMax.Value = (decimal)tiler.YMax;

                    lblWidth.Text = "Width: " + Math.Round(numXMax.Value - numXMin.Value, 3).ToString();
                    lblHeight.Text = "Height: " + Math.Round(numYMax.Value - numYMin.Value, 3).ToString();
                    // Setting the text raises TextChanged, which is wired to
                    // cbScale_SelectedIndexChanged; SetTiler returns early there because loading
                    // is set.
                    cbScale.Text = tiler.TopScale.ToString();

                    numDPI.Value = (decimal)tiler.Dpi;
                    numSRID.Value = (decimal) tiler.Srid;
                    numWidth.Value = (decimal)tiler.TileWidth;
                    numHeight.Value = (decimal)tiler.TileHeight;
                    numXCount.Value = (decimal)tiler.XCaptureCount;
                    numYCount.Value = (decimal)tiler.YCaptureCount;
                    numXMin.Value = (decimal)tiler.XMin;
                    numXMax.Value = (decimal)tiler.XMax;
                    numYMin.Value = (decimal)tiler.YMin;
                    numYMax.Value = (decimal)tiler.YMax;
                    numXOverlap.Value = (decimal)tiler.XOverlapPixels;
                    numYOverlap.Value = (decimal)tiler.YOverlapPixels;

                    chkTransparent.Checked = tiler.Transparent;
                    cbImageType.SelectedItem = tiler.ImageType;
                    SetCount();

                }

                catch (Exception ex)
                {
                    MessageBox.Show("Load Tiler Settings failed: " + ex.Message);
                }
                finally
                {
                    loading = false;

                }
            
            }
        }

        /// <summary>
        /// The designer wires this to TextChanged, so it runs on every keystroke; text that does
        /// not parse leaves the tiler unchanged.
        /// </summary>
        private void cbScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTiler();
            Scene.Refresh();
        }

        /// <summary>
        /// Enter also applies the scale and redraws.
        /// </summary>
        private void cbScale_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                SetTiler();
                Scene.Refresh();
            }
        }

        /// <summary>
        /// Only the visible connection control is read at generation and saved at close.
        /// </summary>
        private void cbOutputType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ctlSQL.Visible = cbOutputType.SelectedIndex == 1;
            ctlSqlite.Visible = cbOutputType.SelectedIndex == 0;
        }

        /// <summary>
        /// Closing is refused while a run is in progress, since the tile loop runs on this form's
        /// thread through DoEvents.
        /// </summary>
        private void frmTile_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_BusyTiling) { e.Cancel = true; return; }
            if (Scene != null) Scene.Engine.DrawDynamics -= DrawDynamics;            

        }

        /// <summary>
        /// Only raises the flag; the run stops at the next Step call.
        /// </summary>
        private void btnCancel_ButtonClick(object sender, EventArgs e)
        {
            _CancelTiling = true;
        }
    }
}
