/*
 * Collects tiling settings across four tabs, previews the tile grid on the map, and writes one row
 * per generated tile into a SQLite or SQL Server table. Every settings edit goes through
 * updateScale into the shared MultiTiler, which both the DrawDynamics overlay and the two write
 * methods read. btnOK_Click starts a run: it locks the UI with EnableControls, picks the writer
 * from cmbOutputType, and unlocks the UI in its finally block. Cancelling works by cooperation:
 * the status-strip button sets a flag, ShowStatus pumps messages so the click is delivered, and
 * Increment throws on the next tile. The handlers that call _scene.Refresh expect Scene to have
 * been assigned.
 */
using Community.CsharpSqlite.SQLiteClient;
using BrireLix.Spatial.Controls.Properties;
using BrireLix.Spatial.Controls.UserControls;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
  public class frmTile : Form
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    private TabPage tabSettings;
    private NumericUpDown nudSRID;
    private Label label23;
    private CheckBox ckOverwrite;
    private TextBox txtLayerName;
    private Label label21;
    private TabPage tabTiles;
    private DevExpress.XtraEditors.SimpleButton btnZoomTogetherY;
    private DevExpress.XtraEditors.SimpleButton btnZoomTogetherX;
    private Label lblXRange;
    private Label lblYRange;
    private NumericUpDown nudYMax;
    private NumericUpDown nudXMax;
    private NumericUpDown nudYMin;
    private NumericUpDown nudXMin;
    private Label label12;
    private Label label11;
    private Label label10;
    private Label lblTop;
    private TabPage tabOutput;
    private NumericUpDown nudYCaptureCount;
    private Label label14;
    private NumericUpDown nudXCaptureCount;
    private Label label13;
    private CheckBox ckTransparent;
    private NumericUpDown nudDPI;
    private Label label15;
    private ComboBox cmbImageFormat;
    private Label label17;
    private ComboBox cmbScale;
    private Label label16;
    private TabPage tabImage;
    private Label label7;
    private NumericUpDown nudYOverlap;
    private NumericUpDown nudXOverlap;
    private Label label9;
    private NumericUpDown nudTileHeight;
    private NumericUpDown nudTileWidth;
    /// <summary>
    /// Read as imageSize, the first argument to NumberOfTiles and GenerateTiles and the source of
    /// lblStartScale. InitializeComponent limits it to 1 through 32.
    /// </summary>
    private NumericUpDown nudBottomScale;
    private Label label8;
    /// <summary>
    /// Read as viewScale, the second argument to NumberOfTiles and GenerateTiles and the source of
    /// lblEndScale. Like nudBottomScale, it ranges from 1 to 32.
    /// </summary>
    private NumericUpDown nudAspect;
    private Label label6;
    private TabControl tabMain;
    private NumericUpDown nudImageQuality;
    private Label label5;
    private Label label4;
    private Label lblStartScale;
    private Label lblEndScale;
    private ucSqlConnection ucSqlConnection;
    private ucSqliteConnection ucSqliteConnection;
    private CheckBox ckTilesLatLong;
    private DevExpress.XtraEditors.SimpleButton btnOK;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private Label lblCaption;
    private Label lblNumTiles;
    private DevExpress.XtraEditors.SimpleButton btnSave;
    private DevExpress.XtraEditors.SimpleButton btnLoad;
    private Panel panel2;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripStatusLabel1;
    private ToolStripProgressBar toolStripProgressBar1;
    /// <summary>
    /// The cancel button. EnableControls shows it and EnableControls2 hides it, so it is visible
    /// only while a run is in progress.
    /// </summary>
    private ToolStripButton toolStripButton1;
    /// <summary>
    /// Its SelectedIndex is saved in the user settings. It chooses both the writer in btnOK_Click
    /// and which connection control is visible.
    /// </summary>
    private ComboBox cmbOutputType;
    private Panel panel3;
    private Panel panel4;
    private Panel panel5;

    /// <summary>
    /// Holds the tiling settings. Every edit is copied into it by updateScale, and both the preview
    /// overlay and the tile writers read from it.
    /// </summary>
    private MultiTiler _multiTiler = new MultiTiler();
    
    /// <summary>
    /// Reset just before tile generation starts. ShowStatus divides progress by the seconds since
    /// this time to get a rate, and the Done message reports the elapsed time from it.
    /// </summary>
    private DateTime _startTime = DateTime.Now;

    public frmTile()
    {
      InitializeComponent();
      // Gives updateScale a selected image format, because it calls SelectedItem.ToString() on
      // this combo. Index 0 is JPG.
      cmbImageFormat.SelectedIndex = 0;
      // Index 0 is SQLite and index 1 is SQL Server. The saved connection string goes only to the
      // control that matches the saved index.
      cmbOutputType.SelectedIndex = Settings.Default.TilerOutputIndex;
      // Assigning SelectedIndex raises SelectedIndexChanged, which already shows only the matching
      // connection control.
      if (cmbOutputType.SelectedIndex == 0)
        ucSqliteConnection.ConnectionString = Settings.Default.TilerOutputConnectionString;
      else
        ucSqlConnection.ConnectionString = Settings.Default.TilerOutputConnectionString;
    }

    /// <summary>
    /// When the scene is replaced, the overlay handler moves from the old engine to the new one.
    /// Removing the handler before adding it keeps a scene that is set twice from drawing the
    /// overlay twice.
    /// </summary>
    public SpatialVUScene Scene
    {
      get => _scene;
      set
      {
        if (_scene != null)
        {
          _scene.Engine.DrawDynamics -= Engine_DrawDynamics;
        }
        _scene = value;
        // The tiler holds its own reference to the scene, so it sees the replacement before
        // updateScale recomputes the labels.
        _multiTiler.Scene = _scene;
        // If cmbScale holds no parsable number, this returns false and the tiler keeps its earlier
        // settings.
        updateScale();
        if (_scene != null)
        {
          _scene.Engine.DrawDynamics -= Engine_DrawDynamics;
          _scene.Engine.DrawDynamics += Engine_DrawDynamics;
        }
      }
    }

    private void frmTile_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (_scene != null)
      {
        _scene.Engine.DrawDynamics -= Engine_DrawDynamics;
      }
    }


    /// <summary>
    /// Closing goes through frmOutputImage_FormClosing, which keeps the form open while _canCancel
    /// is set.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Runs validation, then the UI lockdown, then the progress setup, then the write. The finally
    /// block re-enables the form whether the run completes, fails or is cancelled.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      ShowStatus("Validating settings...");
      if (txtLayerName.Text.Trim() == string.Empty)
      {
        MessageBox.Show("You must enter a name for the output layer");
        tabMain.SelectedTab = tabSettings;
        txtLayerName.Focus();
        return;
      }
      // A scale text that cannot be parsed returns false, and the run stops without a message.
      if (!updateScale())
        return;
      // From here on the settings are locked and _canCancel is true, so the form cannot close
      // until the finally block runs.
      EnableControls();
      // The same viewScale and imageSize pair goes to NumberOfTiles, GenerateTiles and the labels,
      // so the progress maximum and the tile loop use identical arguments.
      var viewScale = (int) nudAspect.Value;
      var imageSize = (int) nudBottomScale.Value;
      // The progress maximum is the total tile count. Increment adds one per tile, so ShowStatus
      // can estimate the remaining time from Value and Maximum.
      toolStripProgressBar1.Maximum = (int) _multiTiler.NumberOfTiles(imageSize, viewScale, ckTilesLatLong.Checked);
      toolStripProgressBar1.Value = 0;
      try
      {
        // Any index other than 1, including -1, goes to SQLite.
        if (cmbOutputType.SelectedIndex == 1)
          WriteDatabase(viewScale, imageSize);
        else
          writeSQLite(viewScale, imageSize);
      }
      catch (Exception ex)
      {
        // The message joins the outer message, one level of inner exception, and the stack trace.
        // A user cancel also arrives here, as the exception that Increment throws.
        var msg = ex.Message;
        if (ex.InnerException != null)
        {
          msg += Environment.NewLine;
          msg += "Inner Exception: " + ex.InnerException.Message;
        }
        msg += Environment.NewLine;
        msg += ex.StackTrace;
        MessageBox.Show("Error: " + msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        // Resetting the bar to 0 makes ShowStatus skip its time estimate, which needs a Value
        // above zero.
        toolStripProgressBar1.Value = 0;
        ShowStatus(string.Empty);
      }
      finally
      {
        // Clears the lock that the write methods set for the duration of tile generation.
        _scene.UpdateLocked = false;
        EnableControls2();
      }
    }

    /// <summary>
    /// Brackets a name for use as a SQL identifier and doubles any closing bracket. For example,
    /// a]b becomes [a]]b], and null becomes [].
    /// </summary>
    private static string QuoteIdentifier(string name)
    {
      return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Doubles single quotes for use inside a '...' literal. For example, O'Neil becomes O''Neil,
    /// and null becomes an empty string.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
      return (value ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// Writes to SQL Server in this order: optional drop, LAYER_OPTIONS creation, tile table
    /// creation with its options row, then one insert per tile.
    /// </summary>
    private void WriteDatabase(int viewScale, int imageSize)
    {
      // The using block closes the connection even when a statement or a cancel throws partway
      // through.
      using (var connection = new SqlConnection(ucSqlConnection.ConnectionString))
      {
        ShowStatus("Connecting to target database...");
        // A bad connection string or an unreachable server throws here, and btnOK_Click reports
        // it.
        connection.Open();
        if (ckOverwrite.Checked)
        {
          ShowStatus("Dropping table if it exists...");
          var layerName = txtLayerName.Text;
          // The existence checks let the overwrite run against a database that has no earlier
          // layer.
          using (var cmd = new SqlCommand(
                   $"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '{EscapeLiteral(layerName)}') DROP TABLE {QuoteIdentifier(layerName)}",
                   connection))
          {
            cmd.ExecuteNonQuery();
          }
          // Removes the layer's view and its options row. The row is deleted only if LAYER_OPTIONS
          // exists, so a fresh database does not fail.
          using (var cmd = new SqlCommand(
                   $"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_NAME = '{EscapeLiteral(layerName + "_VIEW")}') DROP VIEW {QuoteIdentifier(layerName + "_VIEW")}; " +
                   $"IF EXISTS(SELECT * FROM SYS.TABLES WHERE NAME = 'LAYER_OPTIONS') DELETE FROM LAYER_OPTIONS WHERE LAYER_NAME = '{EscapeLiteral(layerName)}'",
                   connection))
          {
            cmd.ExecuteNonQuery();
          }
        }
        ShowStatus("Creating new database table...");
        // LAYER_OPTIONS must exist before the INSERT below. It is created only when missing, so
        // earlier rows are kept.
        using (var cmd = new SqlCommand(
                 "IF NOT EXISTS (SELECT * FROM SYS.TABLES WHERE NAME = 'LAYER_OPTIONS') CREATE TABLE LAYER_OPTIONS(LAYER_NAME varchar(100), OPTIONS_TEXT NVARCHAR(max))",
                 connection))
        {
          cmd.ExecuteNonQuery();
        }
        ShowStatus("Writing layer info...");
        // OPTIONS_TEXT is one comma-separated string: XMin, YMin, ActualXMax, ActualYMax,
        // TopScale, viewScale, then the projection WKT. Without overwrite, an existing table of
        // the same name makes CREATE TABLE throw.
        using (var cmd = new SqlCommand(
                 "CREATE TABLE " + QuoteIdentifier(txtLayerName.Text) + "(Features geometry, ZOOM_LEVEL int, NX int, NY int, QUADKEY varchar(100)); INSERT INTO LAYER_OPTIONS VALUES('" +
                 EscapeLiteral(txtLayerName.Text) + "', '" + NumberFormatter.ToString(_multiTiler.XMin) + ", " + NumberFormatter.ToString(_multiTiler.YMin) + ", " +
                 NumberFormatter.ToString(_multiTiler.ActualXMax) + ", " + NumberFormatter.ToString(_multiTiler.ActualYMax) + ", " +
                 NumberFormatter.ToString(_multiTiler.TopScale) + ", " + NumberFormatter.ToString((double) viewScale) + ", " +
                 EscapeLiteral(_scene.Engine.ProjectionWKT) + "')",
                 connection))
        {
          cmd.ExecuteNonQuery();
        }
        // Counts the tiles written. It also numbers the status messages and gives the total in the
        // final message.
        var sid = 0;
        // One command is reused for every tile. Only the parameter values change, and they are set
        // by index in the same order as the Add calls.
        using (var cmd = new SqlCommand("INSERT INTO " + QuoteIdentifier(txtLayerName.Text) + " VALUES (geometry::STGeomFromWKB(@features, @srid), @zoomLevel, @nx, @ny, @quadkey)",
                 connection))
        {
          // @features carries the WKB bytes as a binary value, and @quadkey is VarChar with no
          // size set.
          cmd.Parameters.Add("@features", SqlDbType.Image);
          cmd.Parameters.Add("@zoomLevel", SqlDbType.Int);
          cmd.Parameters.Add("@nx", SqlDbType.Int);
          cmd.Parameters.Add("@ny", SqlDbType.Int);
          cmd.Parameters.Add("@quadkey", SqlDbType.VarChar);
          // The SRID stays the same for the whole run, so it gets its value once through
          // AddWithValue instead of once per tile.
          cmd.Parameters.AddWithValue("@srid", _multiTiler.Srid);
          _scene.UpdateLocked = true;
          // Restarting the clock here keeps connection and table setup out of the rate that
          // ShowStatus computes.
          _startTime = DateTime.Now;
          foreach (var tile in _multiTiler.GenerateTiles(imageSize, viewScale, ckTilesLatLong.Checked))
          {
            // Increment runs before the insert. A cancel therefore stops ahead of the next row,
            // and the progress bar counts tiles started.
            Increment();
            sid++;
            // Updates the status text for the first tile and then every tenth tile, which limits
            // how often ShowStatus pumps messages.
            if (sid % 10 == 0 || sid == 1)
            {
              // The #,##0 format adds group separators, so 1234 shows as 1,234 under a culture
              // that uses commas.
              ShowStatus("Capturing tile at zoomlevel " + tile.ZoomLevel.ToString() + " sid: " + sid.ToString("#,##0"));
            }
            // SQL Server receives plain well-known binary, while the SQLite path stores the
            // SRID-carrying form.
            cmd.Parameters[0].Value = tile.Geometry.AsBinary().Buffer;
            cmd.Parameters[1].Value = tile.ZoomLevel;
            cmd.Parameters[2].Value = tile.Nx;
            cmd.Parameters[3].Value = tile.Ny;
            cmd.Parameters[4].Value = tile.QuadKey;
            cmd.ExecuteNonQuery();
          }
        }
        // Cleared before the final status so that ShowStatus appends no remaining-time estimate to
        // the "Done" message.
        _canCancel = false;
        var elapsedTime = DateTime.Now - _startTime;
        // For example, 95 seconds gives "1 minute", because TimeToString drops the leftover
        // seconds.
        ShowStatus("Done writing " + sid.ToString("#,##0") + " tiles in " + TimeToString(elapsedTime));
      }
    }

    /// <summary>
    /// Runs one statement, or a batch, with no result, and detaches the command from the connection
    /// before disposal.
    /// </summary>
    static internal void ExecuteSqliteStatement(SqliteConnection sqLiteConnection, string sql)
    {
      using (var cmd = new SqliteCommand(sql, sqLiteConnection))
      {
        cmd.ExecuteNonQuery();
        cmd.Connection = null;
        cmd.Dispose();
      }
    }

    /// <summary>
    /// Writes to SQLite in this order: LAYER_OPTIONS creation, optional drop, tile table creation
    /// with its options row, then one insert per tile. It differs from WriteDatabase in three ways:
    /// it creates LAYER_OPTIONS before the drop, it transforms the extent in lat/long mode, and it
    /// stores each geometry with its SRID.
    /// </summary>
    private void writeSQLite(int viewScale, int imageSize)
    {
      using (var connection = new SqliteConnection(ucSqliteConnection.ConnectionString))
      {
        ShowStatus("Connecting to target database...");
        connection.Open();
        var layerName = txtLayerName.Text;
        // Creating LAYER_OPTIONS first, unlike WriteDatabase, means the DELETE in the overwrite
        // batch always has a table to act on.
        ExecuteSqliteStatement(connection, "CREATE TABLE IF NOT EXISTS LAYER_OPTIONS(LAYER_NAME varchar(100), OPTIONS_TEXT text)");

        if (ckOverwrite.Checked)
        {
          ShowStatus("Dropping table if it exists...");
          // The table, view, layer index and options row are dropped in one batch. The IF EXISTS
          // clauses make a first run succeed.
          var sql = $"DROP TABLE IF EXISTS {QuoteIdentifier(layerName)}; DROP VIEW IF EXISTS {QuoteIdentifier(layerName + "_VIEW")}; DROP INDEX IF EXISTS {QuoteIdentifier(layerName + "_IDX")}; " +
                    $"DELETE FROM LAYER_OPTIONS WHERE LAYER_NAME = '{EscapeLiteral(txtLayerName.Text)}'";
          ExecuteSqliteStatement(connection, sql);

          ShowStatus("Dropping index if it exists...");
          // Also drops the shared LAYER_OPTIONS_IDX on overwrite.
          ExecuteSqliteStatement(connection, "DROP INDEX IF EXISTS LAYER_OPTIONS_IDX");
        }

        ShowStatus("Creating new database table...");
        // The extent starts from ActualXMax and ActualYMax, the same maximums the SQL Server path
        // records, rather than from XMax and YMax.
        var xMin = _multiTiler.XMin;
        var yMin = _multiTiler.YMin;
        var xMax = _multiTiler.ActualXMax;
        var yMax = _multiTiler.ActualYMax;
        // In lat/long mode the stored extent is converted from the projection. The upper-left
        // corner (XMin, YMax) and the lower-right corner (XMax, YMin) are transformed separately,
        // and each result fills the matching min and max.
        if (ckTilesLatLong.Checked)
        {
          var transformation = new CoordinateTransformation(_scene.Engine.ProjectionWKT, CoordinateTransformation.LatLongWKT);
          var upperLeft = transformation.Transform2D(new SPoint2D(xMin, yMax));
          xMin = upperLeft.X;
          yMax = upperLeft.Y;
          var lowerRight = transformation.Transform2D(new SPoint2D(xMax, yMin));
          xMax = lowerRight.X;
          yMin = lowerRight.Y;
        }
        // Same OPTIONS_TEXT layout as the SQL Server path, but it uses the possibly transformed
        // extent and viewScale as a plain integer.
        var sqlText = "CREATE TABLE " + QuoteIdentifier(layerName) + "(Features geometry, ZOOM_LEVEL int, NX int, NY int, QUADKEY varchar(100)); INSERT INTO LAYER_OPTIONS VALUES('" +
                      EscapeLiteral(layerName) + "', '" + NumberFormatter.ToString(xMin) + ", " + NumberFormatter.ToString(yMin) + ", " +
                      NumberFormatter.ToString(xMax) + ", " + NumberFormatter.ToString(yMax) + ", " +
                      NumberFormatter.ToString(_multiTiler.TopScale) + ", " + viewScale.ToString() + ", " +
                      EscapeLiteral(_scene.Engine.ProjectionWKT) + "')";
        // CREATE TABLE and the options INSERT run as one batch. Without overwrite, an existing
        // table of that name makes CREATE TABLE fail.
        ExecuteSqliteStatement(connection, sqlText);

        var sid = 0;
        // There is no SRID parameter, because the SRID travels inside the geometry bytes from
        // AsBinaryWithSRID.
        using (var cmd = new SqliteCommand("INSERT INTO " + QuoteIdentifier(txtLayerName.Text) + " VALUES (@features, @zoomLevel, @nx, @ny, @quadkey)", connection))
        {
          // Each parameter is declared in the same order as the VALUES list, and the loop fills
          // them by index 0 to 4.
          cmd.Parameters.Add("@features", SqlDbType.Image);
          cmd.Parameters.Add("@zoomLevel", SqlDbType.Int);
          cmd.Parameters.Add("@nx", SqlDbType.Int);
          cmd.Parameters.Add("@ny", SqlDbType.Int);
          cmd.Parameters.Add("@quadkey", SqlDbType.VarChar);
          _scene.UpdateLocked = true;
          _startTime = DateTime.Now;
          foreach (var tile in _multiTiler.GenerateTiles(imageSize, viewScale, ckTilesLatLong.Checked))
          {
            Increment();
            sid++;
            if (sid % 10 == 0 || sid == 1)
            {
              // Unlike the SQL Server path, this shows sid without group separators.
              ShowStatus("Capturing tile at zoomlevel " + tile.ZoomLevel.ToString() + " sid: " + sid.ToString());
            }
            cmd.Parameters[0].Value = tile.Geometry.AsBinaryWithSRID().Buffer;
            cmd.Parameters[1].Value = tile.ZoomLevel;
            cmd.Parameters[2].Value = tile.Nx;
            cmd.Parameters[3].Value = tile.Ny;
            cmd.Parameters[4].Value = tile.QuadKey;
            cmd.ExecuteNonQuery();
          }
          // Detaches the command the same way ExecuteSqliteStatement does, before the using block
          // disposes it again.
          cmd.Connection = null;
          cmd.Dispose();
        }
        _canCancel = false;
        var elapsedTime = DateTime.Now - _startTime;
        ShowStatus("Done writing " + sid.ToString("#,##0") + " tiles in " + TimeToString(elapsedTime));
        // The connection is closed and disposed here, ahead of the collection below. The using
        // block then disposes it once more.
        connection.Close();
        connection.Dispose();
      }
      
      // Collects garbage and waits for finalizers after the connection has been closed and
      // disposed.
      GC.Collect();
      GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// Despite the name, this locks the settings UI for a run. It also resets the cancel flag and
    /// marks the run as cancellable, which ShowStatus and FormClosing rely on.
    /// </summary>
    private void EnableControls()
    {
      // A cancel left over from an earlier run would otherwise stop this run at its first tile.
      _cancel = false;
      _canCancel = true;
      toolStripProgressBar1.Visible = true;
      tabMain.Enabled = false;
      panel2.Enabled = false;
      toolStripButton1.Visible = true;
    }
    /// <summary>
    /// Undoes EnableControls and ends the cancellable state so the form can close again.
    /// </summary>
    private void EnableControls2()
    {
      tabMain.Enabled = true;
      panel2.Enabled = true;
      toolStripButton1.Visible = false;
      // The bar is hidden only while its hosted ProgressBar still exists.
      if (toolStripProgressBar1.ProgressBar != null)
        toolStripProgressBar1.Visible = false;
      _canCancel = false;
    }

    /// <summary>
    /// Refreshes the three read-only labels from the tiler using the current zoom-range inputs. It
    /// copies nothing into the tiler.
    /// </summary>
    private void UpdateUI()
    {
      // NumberOfTiles gets the same arguments as in btnOK_Click, so this label shows the count
      // that the progress bar will use as its maximum.
      lblNumTiles.Text = _multiTiler.NumberOfTiles((int) nudBottomScale.Value, (int) nudAspect.Value, ckTilesLatLong.Checked).ToString("#,##0");
      lblStartScale.Text = _multiTiler.ScaleAt((int) nudBottomScale.Value, ckTilesLatLong.Checked).ToString("#,##0");
      lblEndScale.Text = _multiTiler.ScaleAt((int) nudAspect.Value, ckTilesLatLong.Checked).ToString("#,##0");
    }

    /// <summary>
    /// Copies every control value into the tiler between BeginInit and EndInit, then refreshes the
    /// tile count and scale labels. During an XML load it does nothing and returns true, because
    /// the tiler already holds the loaded values.
    /// </summary>
    private bool updateScale()
    {
      if (_loading)
        return true;
      double altitude;
      // cmbScale is free text, and list entries such as "1,024" contain group separators, so
      // parsing goes through NumberFormatter. An empty entry fails and leaves the tiler unchanged.
      if (!NumberFormatter.TryParse(cmbScale.Text, out altitude))
      {
        return false;
      }
      // BeginInit and EndInit bracket all fifteen assignments below, and the labels are refreshed
      // only after EndInit.
      _multiTiler.BeginInit();
      _multiTiler.TopScale = altitude;
      _multiTiler.Dpi = (double) nudDPI.Value;
      _multiTiler.XMin = (double) nudXMin.Value;
      _multiTiler.XMax = (double) nudXMax.Value;
      _multiTiler.YMin = (double) nudYMin.Value;
      _multiTiler.YMax = (double) nudYMax.Value;
      _multiTiler.TileWidth = (int) nudTileWidth.Value;
      _multiTiler.TileHeight = (int) nudTileHeight.Value;
      _multiTiler.XCaptureCount = (int) nudXCaptureCount.Value;
      _multiTiler.YCaptureCount = (int) nudYCaptureCount.Value;
      _multiTiler.XOverlapPixels = (int) nudXOverlap.Value;
      _multiTiler.YOverlapPixels = (int) nudYOverlap.Value;
      _multiTiler.Srid = (int) nudSRID.Value;
      _multiTiler.Transparent = ckTransparent.Checked;
      // SelectedItem must not be null here, or ToString throws. The constructor and Load both set
      // index 0.
      _multiTiler.ImageType = cmbImageFormat.SelectedItem.ToString();
      _multiTiler.EndInit();
      UpdateUI();
      return true;
    }

    /// <summary>
    /// Called once per tile. A pending cancel throws, which abandons the generator loop and the
    /// open command. Rows inserted so far stay in the database.
    /// </summary>
    private void Increment()
    {
      if (_cancel)
      {
        // This message reaches the MessageBox in btnOK_Click as the run's error text.
        throw new Exception("User cancelled");
      }
      toolStripProgressBar1.Increment(1);
    }

    /// <summary>
    /// Appends an estimate while a run is active. For example, 100 tiles in 50 s gives 2 tiles/s;
    /// with 900 left that is 450 s, shown as "7 minutes".
    /// </summary>
    private void ShowStatus(string status)
    {
      if (_canCancel && toolStripProgressBar1.Value > 0)
      {
        // Value counts the tiles started since _startTime, so for example 200 tiles in 40 s gives
        // a rate of 5 per second.
        var rate = toolStripProgressBar1.Value / (DateTime.Now - _startTime).TotalSeconds;
        var remain = toolStripProgressBar1.Maximum - toolStripProgressBar1.Value;
        if (rate > 0)
        {
          var remainSecs = remain / rate;
          // The remaining time is cut to whole seconds before it is formatted.
          var ts = new TimeSpan(0, 0, (int) remainSecs);
          status = status + " ; " + TimeToString(ts) + " remaining";
        }
      }
      toolStripStatusLabel1.Text = status;
      toolStripStatusLabel1.Invalidate();
      // Pumps messages so the label repaints and the cancel button click is processed inside the
      // long write loop.
      Application.DoEvents();
    }

    /// <summary>
    /// Produces a coarse duration. For example, 2 days 1 hour gives "2 days 1 hr", 1 hour 40
    /// minutes gives "1.5 hrs", 1 hour 10 minutes gives "1 hr", and 45 seconds gives "&lt; 60
    /// seconds". Seconds are dropped from the minute case.
    /// </summary>
    private static string TimeToString(TimeSpan time)
    {
      string result;
      if (time.Days > 0)
      {
        result = time.Days.ToString() + " day";
        if (time.Days > 1)
          result += "s";
        // Hours still appear when they are zero, so 1 day and 20 minutes gives "1 day 0 hr".
        result += " " + time.Hours.ToString() + " hr";
        if (time.Hours > 1)
          result += "s";
      }
      else if (time.Hours > 0)
      {
        result = time.Hours.ToString();
        // 30 to 59 minutes add ".5", and 0 to 29 minutes are dropped.
        if (time.Minutes > 29)
          result += ".5";
        result += " hr";
        // The plural is used for more than one hour or for any half hour, so 1 hour 30 minutes
        // reads "1.5 hrs" and 1 hour 5 minutes reads "1 hr".
        if (time.Hours > 1 || time.Minutes > 29)
          result += "s";
      }
      else if (time.Minutes > 0)
      {
        result = time.Minutes.ToString() + " minute";
        if (time.Minutes > 1)
          result += "s";
      }
      else
      {
        result = "< 60 seconds";
      }
      return result;
    }

    /// <summary>
    /// Seeds the extent and top scale from the current view. Each assignment raises ValueChanged,
    /// which calls updateScale again.
    /// </summary>
    private void frmOutputImage_Load(object sender, EventArgs e)
    {
      if (_scene != null)
      {
        // Each ViewBounds value is cast to decimal and must lie within the ±1,000,000,000 range
        // set in InitializeComponent, or NumericUpDown throws.
        nudXMin.Value = (decimal) _scene.ViewBounds.Lower.X;
        nudXMax.Value = (decimal) _scene.ViewBounds.Upper.X;
        nudYMin.Value = (decimal) _scene.ViewBounds.Lower.Y;
        nudYMax.Value = (decimal) _scene.ViewBounds.Upper.Y;
        lblXRange.Text = "Xrange = " + Math.Round(nudXMax.Value - nudXMin.Value, 3);
        lblYRange.Text = "Yrange = " + Math.Round(nudYMax.Value - nudYMin.Value, 3);
        // Setting the text raises TextChanged, which calls updateScale and refreshes the scene.
        cmbScale.Text = _scene.ViewScale.ToString();
        // The handler is removed before it is added, so a handler already attached by the Scene
        // setter is not doubled.
        _scene.Engine.DrawDynamics -= Engine_DrawDynamics;
        _scene.Engine.DrawDynamics += Engine_DrawDynamics;
        updateScale();
      }
      cmbImageFormat.SelectedIndex = 0;
    }

    /// <summary>
    /// Draws the preview on the map. The red outline is the requested extent, and the blue outline
    /// is the area the tiles actually cover.
    /// </summary>
    private void Engine_DrawDynamics(SpatialVUScene scene, Graphics g)
    {
      if (scene != _scene)
        return;
      var c = new List<SPoint2D>();
      // Tile sizes below are read at zoom level 1, the coarsest grid.
      _multiTiler.CurrentZoomLevel = 1;
      // Five points close the rectangle, because DrawLines does not join the last point back to
      // the first.
      c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMin));
      c.Add(new SPoint2D(_multiTiler.XMax, _multiTiler.YMin));
      c.Add(new SPoint2D(_multiTiler.XMax, _multiTiler.YMax));
      c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMax));
      c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMin));
      using (var redPen = new Pen(Color.FromArgb(128, Color.Red), 3))
        g.DrawLines(redPen, _scene.WorldCoordsToScreen(c));
      c.Clear();
      // The blue rectangle starts at the same lower-left corner but takes its size from
      // TileAreaWidth and TileAreaHeight rather than from XMax and YMax.
      c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMin));
      c.Add(new SPoint2D(_multiTiler.XMin + _multiTiler.TileAreaWidth, _multiTiler.YMin));
      c.Add(new SPoint2D(_multiTiler.XMin + _multiTiler.TileAreaWidth, _multiTiler.YMin + _multiTiler.TileAreaHeight));
      c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMin + _multiTiler.TileAreaHeight));
      c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMin));
      using (var bluePen = new Pen(Color.FromArgb(128, Color.Blue), 5))
        g.DrawLines(bluePen, _scene.WorldCoordsToScreen(c));
      // The grid lines are skipped when either axis has 50 or more tiles, which keeps repaints
      // cheap.
      if (_multiTiler.NumXTiles < 50 && _multiTiler.NumYTiles < 50)
      {
        // The loop uses <= because n tiles need n+1 boundary lines.
        for (var i = 0; i <= _multiTiler.NumXTiles; i++)
        {
          c.Clear();
          // Vertical lines fall every WorldTileWidth from XMin. For example, XMin 0,
          // WorldTileWidth 100 and three tiles give lines at 0, 100, 200 and 300.
          c.Add(new SPoint2D(_multiTiler.XMin + (i*_multiTiler.WorldTileWidth),
                            _multiTiler.YMin));
          c.Add(new SPoint2D(_multiTiler.XMin + (i*_multiTiler.WorldTileWidth),
                            _multiTiler.YMin + _multiTiler.TileAreaHeight));
          // DrawLines needs at least two points, so a line is drawn only when the screen
          // conversion returns two.
          if (_scene.WorldCoordsToScreen(c).Length >= 2)
            using (var grayPen = new Pen(Color.Gray, 1))
              g.DrawLines(grayPen, _scene.WorldCoordsToScreen(c));
        }
        for (var i = 0; i <= _multiTiler.NumYTiles; i++)
        {
          c.Clear();
          // Horizontal lines step up from YMin by WorldTileHeight and span TileAreaWidth,
          // mirroring the vertical loop.
          c.Add(new SPoint2D(_multiTiler.XMin, _multiTiler.YMin + (i*_multiTiler.WorldTileHeight)));
          c.Add(new SPoint2D(_multiTiler.XMin + _multiTiler.TileAreaWidth,
                            _multiTiler.YMin + (i*_multiTiler.WorldTileHeight)));
          if (_scene.WorldCoordsToScreen(c).Length >= 2)
            using (var grayPen = new Pen(Color.Gray, 1))
              g.DrawLines(grayPen, _scene.WorldCoordsToScreen(c));
        }
      }
    }

    /// <summary>
    /// For example, XMin 0, XMax 100 and YMin 50 give YMax 150, so both ranges become 100.
    /// </summary>
    private void btnZoomTogetherY_Click(object sender, EventArgs e)
    {
      // Makes the Y range equal the X range by moving YMax and keeping YMin.
      nudYMax.Value = nudYMin.Value + nudXMax.Value - nudXMin.Value;
      lblYRange.Text = "Yrange = " + Math.Round(nudYMax.Value - nudYMin.Value, 3);
      // Setting nudYMax.Value already ran updateScale through ValueChanged, so this repaint shows
      // the updated overlay.
      _scene.Refresh();
    }

    /// <summary>
    /// For example, YMin 10, YMax 40 and XMin 5 give XMax 35, so both ranges become 30.
    /// </summary>
    private void btnZoomTogetherX_Click(object sender, EventArgs e)
    {
      // Makes the X range equal the Y range by moving XMax and keeping XMin.
      nudXMax.Value = nudXMin.Value + nudYMax.Value - nudYMin.Value;
      lblXRange.Text = "Xrange = " + Math.Round(nudXMax.Value - nudXMin.Value, 3);
      _scene.Refresh();
    }

    /// <summary>
    /// Each extent box copies every setting into the tiler and repaints the map, so the overlay
    /// follows the edit.
    /// </summary>
    private void nudXMax_ValueChanged(object sender, EventArgs e)
    {
      updateScale();
      _scene.Refresh();
    }

    private void nudXMin_ValueChanged(object sender, EventArgs e)
    {
      updateScale();
      _scene.Refresh();
    }

    private void nudYMin_ValueChanged(object sender, EventArgs e)
    {
      updateScale();
      _scene.Refresh();
    }

    private void nudYMax_ValueChanged(object sender, EventArgs e)
    {
      updateScale();
      _scene.Refresh();
    }

    /// <summary>
    /// Shared by the tile size, tile count and overlap boxes.
    /// </summary>
    private void nudLayout_ValueChanged(object sender, EventArgs e)
    {
      updateScale();
      _scene.Refresh();
    }

    /// <summary>
    /// Stores the output type and the connection string of the visible connection control for the
    /// next session.
    /// </summary>
    private void frmOutputImage_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (_scene != null)
      {
        _scene.Engine.DrawDynamics -= Engine_DrawDynamics;
        // With the handler already detached, this repaint clears the overlay from the map.
        _scene.Refresh();
      }
      Settings.Default.TilerOutputIndex = cmbOutputType.SelectedIndex;
      if (cmbOutputType.SelectedIndex == 0)
        Settings.Default.TilerOutputConnectionString = ucSqliteConnection.ConnectionString;
      else
        Settings.Default.TilerOutputConnectionString = ucSqlConnection.ConnectionString;
      Settings.Default.Save();
    }

    /// <summary>
    /// Only the labels change, because the zoom range is passed to the tiler on each call instead
    /// of being stored in it.
    /// </summary>
    private void nudBottomScale_ValueChanged(object sender, EventArgs e)
    {
      UpdateUI();
    }

    private void nudAspect_ValueChanged(object sender, EventArgs e)
    {
      UpdateUI();
    }

    /// <summary>
    /// Saves the tiler rather than the controls, so the file holds the settings as of the last
    /// successful updateScale.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
      var dlg = new SaveFileDialog();
      dlg.DefaultExt = "XML";
      dlg.Filter = "XML Files(*.XML)|*.XML";
      if (dlg.ShowDialog(this) == DialogResult.OK)
      {
        try
        {
          // XmlWriter.Create replaces any existing file at the chosen path.
          using (var xtw = XmlWriter.Create(dlg.FileName))
          {
            _multiTiler.WriteXML(xtw);
          }
        }
        catch (Exception xx)
        {
          MessageBox.Show("Problem loading file: " + xx.Message);
        }
      }
    }

    /// <summary>
    /// Reads a TILER element into the tiler, then copies each tiler property back to its control.
    /// </summary>
    private void btnLoad_Click(object sender, EventArgs e)
    {
      var dlg = new OpenFileDialog();
      dlg.DefaultExt = "XML";
      dlg.Filter = "XML Files(*.XML)|*.XML";
      if (dlg.ShowDialog(this) == DialogResult.OK)
      {
        var xmldoc = new XmlDocument();
        try
        {
          // Suppresses updateScale while the fields are filled one by one, so the half-loaded
          // control values are not copied back over the tiler.
          _loading = true;
          // A malformed file throws here and is reported by the catch, and the finally still
          // clears _loading.
          xmldoc.Load(dlg.FileName);
          // The root element must be TILER. Any other root is rejected before the tiler is
          // touched.
          var tiler = xmldoc.SelectSingleNode("TILER");
          if (tiler == null)
          {
            MessageBox.Show("Invalid image output definition format");
            // The return still runs the finally block, so _loading is reset.
            return;
          }
          // ReadXML fills the tiler first. The control assignments below then raise ValueChanged
          // handlers, which skip updateScale because _loading is set but still repaint the scene.
          _multiTiler.ReadXML(tiler);
          nudXMin.Value = (decimal) _multiTiler.XMin;
          nudXMax.Value = (decimal) _multiTiler.XMax;
          nudYMin.Value = (decimal) _multiTiler.YMin;
          nudYMax.Value = (decimal) _multiTiler.YMax;
          lblXRange.Text = "Xrange = " + Math.Round(nudXMax.Value - nudXMin.Value, 3);
          lblYRange.Text = "Yrange = " + Math.Round(nudYMax.Value - nudYMin.Value, 3);
          cmbScale.Text = _multiTiler.TopScale.ToString();
          nudDPI.Value = (decimal) _multiTiler.Dpi;
          nudSRID.Value = (decimal) _multiTiler.Srid;
          nudTileWidth.Value = (decimal) _multiTiler.TileWidth;
          nudTileHeight.Value = (decimal) _multiTiler.TileHeight;
          nudXCaptureCount.Value = (decimal) _multiTiler.XCaptureCount;
          nudYCaptureCount.Value = (decimal) _multiTiler.YCaptureCount;
          nudXMin.Value = (decimal) _multiTiler.XMin;
          nudXMax.Value = (decimal) _multiTiler.XMax;
          nudYMin.Value = (decimal) _multiTiler.YMin;
          nudYMax.Value = (decimal) _multiTiler.YMax;
          nudXOverlap.Value = (decimal) _multiTiler.XOverlapPixels;
          nudYOverlap.Value = (decimal) _multiTiler.YOverlapPixels;
          ckTransparent.Checked = _multiTiler.Transparent;
          cmbImageFormat.SelectedItem = _multiTiler.ImageType;
          // updateScale is not called, so the labels reflect the tiler exactly as the file filled
          // it.
          UpdateUI();
        }
        catch (Exception xx)
        {
          MessageBox.Show("Problem loading file: " + xx.Message);
        }
        finally
        {
          // Cleared only after every control is set, so later edits are copied into the tiler
          // again.
          _loading = false;
        }
      }
    }

    /// <summary>
    /// Runs on every keystroke. Partial text that does not parse leaves the tiler unchanged but
    /// still repaints the map.
    /// </summary>
    private void cmbScale_TextChanged(object sender, EventArgs e)
    {
      updateScale();
      _scene.Refresh();
    }

    /// <summary>
    /// Enter applies the value immediately rather than waiting for the control to commit it.
    /// </summary>
    private void nudKeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        updateScale();
        _scene.Refresh();
      }
    }

    /// <summary>
    /// Wired to cmbOutputType. Index 1 shows the SQL Server control, index 0 shows the SQLite one,
    /// and any other index hides both.
    /// </summary>
    private void cmbSourceType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ucSqlConnection.Visible = cmbOutputType.SelectedIndex == 1;
      ucSqliteConnection.Visible = cmbOutputType.SelectedIndex == 0;
    }

    /// <summary>
    /// Closing is refused while tiles are being written. The cancel button must end the run first.
    /// </summary>
    private void frmOutputImage_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (_canCancel)
        e.Cancel = true;
      else if (_scene != null)
        _scene.Engine.DrawDynamics -= Engine_DrawDynamics;
    }

    /// <summary>
    /// Only sets the flag. The run stops when Increment is called for the next tile.
    /// </summary>
    private void toolStripButton1_Click(object sender, EventArgs e)
    {
      _cancel = true;
    }

    /// <summary>
    /// Set by the cancel button and checked by Increment on each tile. EnableControls resets it to
    /// false.
    /// </summary>
    private bool _cancel;
    /// <summary>
    /// True from EnableControls until a run ends. It blocks closing and turns on the time estimate
    /// in ShowStatus.
    /// </summary>
    private bool _canCancel;
    /// <summary>
    /// True only while btnLoad_Click fills the controls from a file.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Set through the Scene property, and the tiler is given the same reference.
    /// </summary>
    private SpatialVUScene _scene;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTile));
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.nudSRID = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.ckOverwrite = new System.Windows.Forms.CheckBox();
            this.txtLayerName = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ucSqliteConnection = new BrireLix.Spatial.Controls.UserControls.ucSqliteConnection();
            this.ucSqlConnection = new BrireLix.Spatial.Controls.UserControls.ucSqlConnection();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cmbOutputType = new System.Windows.Forms.ComboBox();
            this.tabTiles = new System.Windows.Forms.TabPage();
            this.ckTilesLatLong = new System.Windows.Forms.CheckBox();
            this.btnZoomTogetherY = new DevExpress.XtraEditors.SimpleButton();
            this.btnZoomTogetherX = new DevExpress.XtraEditors.SimpleButton();
            this.lblYRange = new System.Windows.Forms.Label();
            this.lblXRange = new System.Windows.Forms.Label();
            this.nudYMax = new System.Windows.Forms.NumericUpDown();
            this.nudXMax = new System.Windows.Forms.NumericUpDown();
            this.nudYMin = new System.Windows.Forms.NumericUpDown();
            this.nudXMin = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblTop = new System.Windows.Forms.Label();
            this.tabImage = new System.Windows.Forms.TabPage();
            this.lblStartScale = new System.Windows.Forms.Label();
            this.lblEndScale = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.nudImageQuality = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.nudAspect = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudBottomScale = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.ckTransparent = new System.Windows.Forms.CheckBox();
            this.nudDPI = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.cmbImageFormat = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbScale = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tabOutput = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.nudYOverlap = new System.Windows.Forms.NumericUpDown();
            this.nudXOverlap = new System.Windows.Forms.NumericUpDown();
            this.lblCaption = new System.Windows.Forms.Label();
            this.nudYCaptureCount = new System.Windows.Forms.NumericUpDown();
            this.nudXCaptureCount = new System.Windows.Forms.NumericUpDown();
            this.nudTileHeight = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.nudTileWidth = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.label4 = new System.Windows.Forms.Label();
            this.lblNumTiles = new System.Windows.Forms.Label();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnLoad = new DevExpress.XtraEditors.SimpleButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tabSettings.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSRID)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabTiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudYMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXMin)).BeginInit();
            this.tabImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAspect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBottomScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDPI)).BeginInit();
            this.tabOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYOverlap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXOverlap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudYCaptureCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXCaptureCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTileHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTileWidth)).BeginInit();
            this.tabMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.panel3);
            this.tabSettings.Controls.Add(this.panel4);
            this.tabSettings.Controls.Add(this.panel5);
            this.tabSettings.Location = new System.Drawing.Point(10, 48);
            this.tabSettings.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabSettings.Size = new System.Drawing.Size(1305, 633);
            this.tabSettings.TabIndex = 3;
            this.tabSettings.Text = "Settings";
            this.tabSettings.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.nudSRID);
            this.panel3.Controls.Add(this.label23);
            this.panel3.Controls.Add(this.ckOverwrite);
            this.panel3.Controls.Add(this.txtLayerName);
            this.panel3.Controls.Add(this.label21);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(8, 497);
            this.panel3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1289, 129);
            this.panel3.TabIndex = 15;
            // 
            // nudSRID
            // 
            this.nudSRID.Location = new System.Drawing.Point(141, 69);
            this.nudSRID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudSRID.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudSRID.Name = "nudSRID";
            this.nudSRID.Size = new System.Drawing.Size(200, 38);
            this.nudSRID.TabIndex = 9;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(29, 74);
            this.label23.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(88, 32);
            this.label23.TabIndex = 8;
            this.label23.Text = "SRID: ";
            // 
            // ckOverwrite
            // 
            this.ckOverwrite.AutoSize = true;
            this.ckOverwrite.Checked = true;
            this.ckOverwrite.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckOverwrite.Location = new System.Drawing.Point(584, 12);
            this.ckOverwrite.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ckOverwrite.Name = "ckOverwrite";
            this.ckOverwrite.Size = new System.Drawing.Size(216, 36);
            this.ckOverwrite.TabIndex = 7;
            this.ckOverwrite.Text = "Over-write existing";
            this.ckOverwrite.UseVisualStyleBackColor = true;
            // 
            // txtLayerName
            // 
            this.txtLayerName.Location = new System.Drawing.Point(141, 7);
            this.txtLayerName.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtLayerName.Name = "txtLayerName";
            this.txtLayerName.Size = new System.Drawing.Size(393, 38);
            this.txtLayerName.TabIndex = 6;
            this.txtLayerName.Text = "LAYER_CACHE";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(27, 14);
            this.label21.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(94, 32);
            this.label21.TabIndex = 5;
            this.label21.Text = "Layer Name";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.ucSqliteConnection);
            this.panel4.Controls.Add(this.ucSqlConnection);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(8, 88);
            this.panel4.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1289, 538);
            this.panel4.TabIndex = 14;
            // 
            // ucSqliteConnection
            // 
            this.ucSqliteConnection.ConnectionString = "Data Source=C:\\Program Files (x86)\\BrireLix\\BrireLix.Spatial\\Example Dat" +
    "a\\Shapes.s3db";
            this.ucSqliteConnection.DatabasePath = "";
            this.ucSqliteConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucSqliteConnection.Location = new System.Drawing.Point(0, 0);
            this.ucSqliteConnection.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
            this.ucSqliteConnection.Name = "ucSqliteConnection";
            this.ucSqliteConnection.Size = new System.Drawing.Size(1289, 83);
            this.ucSqliteConnection.TabIndex = 12;
            // 
            // ucSqlConnection
            // 
            this.ucSqlConnection.ConnectionString = "Server=(local); AttachDbFilename=; Database=samples; Integrated Security=SSPI";
            this.ucSqlConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSqlConnection.Location = new System.Drawing.Point(0, 0);
            this.ucSqlConnection.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
            this.ucSqlConnection.Name = "ucSqlConnection";
            this.ucSqlConnection.Size = new System.Drawing.Size(1289, 538);
            this.ucSqlConnection.TabIndex = 10;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.cmbOutputType);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(8, 7);
            this.panel5.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1289, 81);
            this.panel5.TabIndex = 13;
            // 
            // cmbOutputType
            // 
            this.cmbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputType.FormattingEnabled = true;
            this.cmbOutputType.Items.AddRange(new object[] {
            "SQLite",
            "Sql Server"});
            this.cmbOutputType.Location = new System.Drawing.Point(24, 14);
            this.cmbOutputType.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmbOutputType.Name = "cmbOutputType";
            this.cmbOutputType.Size = new System.Drawing.Size(321, 39);
            this.cmbOutputType.TabIndex = 11;
            this.cmbOutputType.SelectedIndexChanged += new System.EventHandler(this.cmbSourceType_SelectedIndexChanged);
            // 
            // tabTiles
            // 
            this.tabTiles.Controls.Add(this.ckTilesLatLong);
            this.tabTiles.Controls.Add(this.btnZoomTogetherY);
            this.tabTiles.Controls.Add(this.btnZoomTogetherX);
            this.tabTiles.Controls.Add(this.lblYRange);
            this.tabTiles.Controls.Add(this.lblXRange);
            this.tabTiles.Controls.Add(this.nudYMax);
            this.tabTiles.Controls.Add(this.nudXMax);
            this.tabTiles.Controls.Add(this.nudYMin);
            this.tabTiles.Controls.Add(this.nudXMin);
            this.tabTiles.Controls.Add(this.label12);
            this.tabTiles.Controls.Add(this.label11);
            this.tabTiles.Controls.Add(this.label10);
            this.tabTiles.Controls.Add(this.lblTop);
            this.tabTiles.Location = new System.Drawing.Point(10, 48);
            this.tabTiles.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabTiles.Name = "tabTiles";
            this.tabTiles.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabTiles.Size = new System.Drawing.Size(1305, 633);
            this.tabTiles.TabIndex = 2;
            this.tabTiles.Text = "Tiling Extent";
            this.tabTiles.UseVisualStyleBackColor = true;
            // 
            // ckTilesLatLong
            // 
            this.ckTilesLatLong.AutoSize = true;
            this.ckTilesLatLong.Location = new System.Drawing.Point(24, 262);
            this.ckTilesLatLong.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ckTilesLatLong.Name = "ckTilesLatLong";
            this.ckTilesLatLong.Size = new System.Drawing.Size(432, 36);
            this.ckTilesLatLong.TabIndex = 22;
            this.ckTilesLatLong.Text = "Tile in Longitude/Latitude space (as opposed to the world projection space)";
            this.ckTilesLatLong.UseVisualStyleBackColor = true;
            // 
            // btnZoomTogetherY
            // 
            this.btnZoomTogetherY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoomTogetherY.Location = new System.Drawing.Point(-12275, -5330);
            this.btnZoomTogetherY.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnZoomTogetherY.Name = "btnZoomTogetherY";
            this.btnZoomTogetherY.Size = new System.Drawing.Size(280, 55);
            this.btnZoomTogetherY.TabIndex = 20;
            this.btnZoomTogetherY.Text = "Scale X,Y Proportionally";
            this.btnZoomTogetherY.Click += new System.EventHandler(this.btnZoomTogetherX_Click);
            // 
            // btnZoomTogetherX
            // 
            this.btnZoomTogetherX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoomTogetherX.Location = new System.Drawing.Point(-12627, -5330);
            this.btnZoomTogetherX.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnZoomTogetherX.Name = "btnZoomTogetherX";
            this.btnZoomTogetherX.Size = new System.Drawing.Size(280, 55);
            this.btnZoomTogetherX.TabIndex = 20;
            this.btnZoomTogetherX.Text = "Scale X,Y Proportionally";
            this.btnZoomTogetherX.Click += new System.EventHandler(this.btnZoomTogetherY_Click);
            // 
            // lblYRange
            // 
            this.lblYRange.AutoSize = true;
            this.lblYRange.Location = new System.Drawing.Point(875, 122);
            this.lblYRange.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblYRange.Name = "lblYRange";
            this.lblYRange.Size = new System.Drawing.Size(108, 32);
            this.lblYRange.TabIndex = 17;
            this.lblYRange.Text = "Y: 200";
            // 
            // lblXRange
            // 
            this.lblXRange.AutoSize = true;
            this.lblXRange.Location = new System.Drawing.Point(875, 55);
            this.lblXRange.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblXRange.Name = "lblXRange";
            this.lblXRange.Size = new System.Drawing.Size(108, 32);
            this.lblXRange.TabIndex = 16;
            this.lblXRange.Text = "X: 100";
            // 
            // nudYMax
            // 
            this.nudYMax.DecimalPlaces = 8;
            this.nudYMax.Location = new System.Drawing.Point(520, 117);
            this.nudYMax.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudYMax.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudYMax.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.nudYMax.Name = "nudYMax";
            this.nudYMax.Size = new System.Drawing.Size(336, 38);
            this.nudYMax.TabIndex = 15;
            this.nudYMax.ValueChanged += new System.EventHandler(this.nudYMax_ValueChanged);
            // 
            // nudXMax
            // 
            this.nudXMax.DecimalPlaces = 8;
            this.nudXMax.Location = new System.Drawing.Point(168, 117);
            this.nudXMax.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudXMax.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudXMax.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.nudXMax.Name = "nudXMax";
            this.nudXMax.Size = new System.Drawing.Size(336, 38);
            this.nudXMax.TabIndex = 14;
            this.nudXMax.ValueChanged += new System.EventHandler(this.nudXMax_ValueChanged);
            // 
            // nudYMin
            // 
            this.nudYMin.DecimalPlaces = 8;
            this.nudYMin.Location = new System.Drawing.Point(520, 55);
            this.nudYMin.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudYMin.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudYMin.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.nudYMin.Name = "nudYMin";
            this.nudYMin.Size = new System.Drawing.Size(336, 38);
            this.nudYMin.TabIndex = 13;
            this.nudYMin.ValueChanged += new System.EventHandler(this.nudYMin_ValueChanged);
            // 
            // nudXMin
            // 
            this.nudXMin.DecimalPlaces = 8;
            this.nudXMin.Location = new System.Drawing.Point(168, 55);
            this.nudXMin.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudXMin.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudXMin.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.nudXMin.Name = "nudXMin";
            this.nudXMin.Size = new System.Drawing.Size(336, 38);
            this.nudXMin.TabIndex = 12;
            this.nudXMin.ValueChanged += new System.EventHandler(this.nudXMin_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 122);
            this.label12.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(144, 32);
            this.label12.TabIndex = 11;
            this.label12.Text = "Max X, Max Y:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 60);
            this.label11.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(137, 32);
            this.label11.TabIndex = 10;
            this.label11.Text = "Min X,Min Y:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(651, 7);
            this.label10.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(33, 32);
            this.label10.TabIndex = 9;
            this.label10.Text = "Y:";
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Location = new System.Drawing.Point(291, 7);
            this.lblTop.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(33, 32);
            this.lblTop.TabIndex = 8;
            this.lblTop.Text = "X:";
            // 
            // tabImage
            // 
            this.tabImage.Controls.Add(this.lblStartScale);
            this.tabImage.Controls.Add(this.lblEndScale);
            this.tabImage.Controls.Add(this.label14);
            this.tabImage.Controls.Add(this.nudImageQuality);
            this.tabImage.Controls.Add(this.label17);
            this.tabImage.Controls.Add(this.nudAspect);
            this.tabImage.Controls.Add(this.label5);
            this.tabImage.Controls.Add(this.nudBottomScale);
            this.tabImage.Controls.Add(this.label8);
            this.tabImage.Controls.Add(this.ckTransparent);
            this.tabImage.Controls.Add(this.nudDPI);
            this.tabImage.Controls.Add(this.label15);
            this.tabImage.Controls.Add(this.cmbImageFormat);
            this.tabImage.Controls.Add(this.label6);
            this.tabImage.Controls.Add(this.cmbScale);
            this.tabImage.Controls.Add(this.label16);
            this.tabImage.Location = new System.Drawing.Point(10, 48);
            this.tabImage.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabImage.Name = "tabImage";
            this.tabImage.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabImage.Size = new System.Drawing.Size(1305, 633);
            this.tabImage.TabIndex = 1;
            this.tabImage.Text = "Images";
            this.tabImage.UseVisualStyleBackColor = true;
            // 
            // lblStartScale
            // 
            this.lblStartScale.AutoSize = true;
            this.lblStartScale.Location = new System.Drawing.Point(208, 165);
            this.lblStartScale.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblStartScale.Name = "lblStartScale";
            this.lblStartScale.Size = new System.Drawing.Size(86, 32);
            this.lblStartScale.TabIndex = 26;
            this.lblStartScale.Text = "0";
            // 
            // lblEndScale
            // 
            this.lblEndScale.AutoSize = true;
            this.lblEndScale.Location = new System.Drawing.Point(384, 165);
            this.lblEndScale.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblEndScale.Name = "lblEndScale";
            this.lblEndScale.Size = new System.Drawing.Size(86, 32);
            this.lblEndScale.TabIndex = 25;
            this.lblEndScale.Text = "0";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 165);
            this.label14.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(108, 32);
            this.label14.TabIndex = 24;
            this.label14.Text = "Bottom Tile Scale:";
            // 
            // nudImageQuality
            // 
            this.nudImageQuality.Location = new System.Drawing.Point(816, 222);
            this.nudImageQuality.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudImageQuality.Name = "nudImageQuality";
            this.nudImageQuality.Size = new System.Drawing.Size(160, 38);
            this.nudImageQuality.TabIndex = 23;
            this.nudImageQuality.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.nudImageQuality.Visible = false;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(531, 231);
            this.label17.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(265, 32);
            this.label17.TabIndex = 22;
            this.label17.Text = "Image Quality / Smooth:";
            this.label17.Visible = false;
            // 
            // nudAspect
            // 
            this.nudAspect.Location = new System.Drawing.Point(392, 100);
            this.nudAspect.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudAspect.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudAspect.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAspect.Name = "nudAspect";
            this.nudAspect.Size = new System.Drawing.Size(101, 38);
            this.nudAspect.TabIndex = 21;
            this.nudAspect.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAspect.ValueChanged += new System.EventHandler(this.nudAspect_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(333, 105);
            this.label5.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 32);
            this.label5.TabIndex = 20;
            this.label5.Text = "to";
            // 
            // nudBottomScale
            // 
            this.nudBottomScale.Location = new System.Drawing.Point(216, 100);
            this.nudBottomScale.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudBottomScale.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudBottomScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBottomScale.Name = "nudBottomScale";
            this.nudBottomScale.Size = new System.Drawing.Size(101, 38);
            this.nudBottomScale.TabIndex = 19;
            this.nudBottomScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBottomScale.ValueChanged += new System.EventHandler(this.nudBottomScale_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 105);
            this.label8.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(184, 32);
            this.label8.TabIndex = 18;
            this.label8.Text = "# Zoom levels (more = more cached tiles)";
            // 
            // ckTransparent
            // 
            this.ckTransparent.AutoSize = true;
            this.ckTransparent.Checked = true;
            this.ckTransparent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckTransparent.Location = new System.Drawing.Point(216, 353);
            this.ckTransparent.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ckTransparent.Name = "ckTransparent";
            this.ckTransparent.Size = new System.Drawing.Size(409, 36);
            this.ckTransparent.TabIndex = 10;
            this.ckTransparent.Text = "Produce transparent PNG/Gif Tiles";
            this.ckTransparent.UseVisualStyleBackColor = true;
            // 
            // nudDPI
            // 
            this.nudDPI.Location = new System.Drawing.Point(216, 291);
            this.nudDPI.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudDPI.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudDPI.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDPI.Name = "nudDPI";
            this.nudDPI.Size = new System.Drawing.Size(141, 38);
            this.nudDPI.TabIndex = 9;
            this.nudDPI.Value = new decimal(new int[] {
            96,
            0,
            0,
            0});
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 296);
            this.label15.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(68, 32);
            this.label15.TabIndex = 8;
            this.label15.Text = "DPI: (more or less = bigger text)";
            // 
            // cmbImageFormat
            // 
            this.cmbImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImageFormat.FormattingEnabled = true;
            this.cmbImageFormat.Items.AddRange(new object[] {
            "JPG",
            "PNG",
            "GIF",
            "TIF",
            "BMP"});
            this.cmbImageFormat.Location = new System.Drawing.Point(208, 224);
            this.cmbImageFormat.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmbImageFormat.Name = "cmbImageFormat";
            this.cmbImageFormat.Size = new System.Drawing.Size(300, 39);
            this.cmbImageFormat.TabIndex = 7;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 231);
            this.label6.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(170, 32);
            this.label6.TabIndex = 6;
            this.label6.Text = "Image format:";
            // 
            // cmbScale
            // 
            this.cmbScale.FormattingEnabled = true;
            this.cmbScale.Items.AddRange(new object[] {
            "",
            "0.5",
            "1",
            "1.5",
            "2",
            "4",
            "8",
            "16",
            "32",
            "64",
            "128",
            "256",
            "512",
            "1,024",
            "2,048",
            "4,096",
            "8192"});
            this.cmbScale.Location = new System.Drawing.Point(211, 31);
            this.cmbScale.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmbScale.Name = "cmbScale";
            this.cmbScale.Size = new System.Drawing.Size(377, 39);
            this.cmbScale.TabIndex = 5;
            this.cmbScale.TextChanged += new System.EventHandler(this.cmbScale_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(16, 38);
            this.label16.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(94, 32);
            this.label16.TabIndex = 4;
            this.label16.Text = "Top Tile Scale:";
            // 
            // tabOutput
            // 
            this.tabOutput.Controls.Add(this.label7);
            this.tabOutput.Controls.Add(this.nudYOverlap);
            this.tabOutput.Controls.Add(this.nudXOverlap);
            this.tabOutput.Controls.Add(this.lblCaption);
            this.tabOutput.Controls.Add(this.nudYCaptureCount);
            this.tabOutput.Controls.Add(this.nudXCaptureCount);
            this.tabOutput.Controls.Add(this.nudTileHeight);
            this.tabOutput.Controls.Add(this.label13);
            this.tabOutput.Controls.Add(this.nudTileWidth);
            this.tabOutput.Controls.Add(this.label9);
            this.tabOutput.Location = new System.Drawing.Point(10, 48);
            this.tabOutput.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabOutput.Name = "tabOutput";
            this.tabOutput.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabOutput.Size = new System.Drawing.Size(1305, 633);
            this.tabOutput.TabIndex = 0;
            this.tabOutput.Text = "Layout";
            this.tabOutput.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(717, 26);
            this.label7.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(114, 32);
            this.label7.TabIndex = 17;
            this.label7.Text = "Tile Y:";
            // 
            // nudYOverlap
            // 
            this.nudYOverlap.Location = new System.Drawing.Point(725, 138);
            this.nudYOverlap.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudYOverlap.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudYOverlap.Name = "nudYOverlap";
            this.nudYOverlap.Size = new System.Drawing.Size(176, 38);
            this.nudYOverlap.TabIndex = 16;
            this.nudYOverlap.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudYOverlap.ValueChanged += new System.EventHandler(this.nudLayout_ValueChanged);
            // 
            // nudXOverlap
            // 
            this.nudXOverlap.Location = new System.Drawing.Point(725, 74);
            this.nudXOverlap.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudXOverlap.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudXOverlap.Name = "nudXOverlap";
            this.nudXOverlap.Size = new System.Drawing.Size(176, 38);
            this.nudXOverlap.TabIndex = 15;
            this.nudXOverlap.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudXOverlap.ValueChanged += new System.EventHandler(this.nudLayout_ValueChanged);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(483, 26);
            this.lblCaption.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(198, 32);
            this.lblCaption.TabIndex = 14;
            this.lblCaption.Text = "Tile Count X:";
            // 
            // nudYCaptureCount
            // 
            this.nudYCaptureCount.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudYCaptureCount.Location = new System.Drawing.Point(491, 138);
            this.nudYCaptureCount.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudYCaptureCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudYCaptureCount.Name = "nudYCaptureCount";
            this.nudYCaptureCount.Size = new System.Drawing.Size(176, 38);
            this.nudYCaptureCount.TabIndex = 13;
            this.nudYCaptureCount.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudYCaptureCount.ValueChanged += new System.EventHandler(this.nudLayout_ValueChanged);
            // 
            // nudXCaptureCount
            // 
            this.nudXCaptureCount.Location = new System.Drawing.Point(491, 74);
            this.nudXCaptureCount.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudXCaptureCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudXCaptureCount.Name = "nudXCaptureCount";
            this.nudXCaptureCount.Size = new System.Drawing.Size(176, 38);
            this.nudXCaptureCount.TabIndex = 12;
            this.nudXCaptureCount.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudXCaptureCount.ValueChanged += new System.EventHandler(this.nudLayout_ValueChanged);
            // 
            // nudTileHeight
            // 
            this.nudTileHeight.Increment = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudTileHeight.Location = new System.Drawing.Point(237, 138);
            this.nudTileHeight.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudTileHeight.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.nudTileHeight.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudTileHeight.Name = "nudTileHeight";
            this.nudTileHeight.Size = new System.Drawing.Size(176, 38);
            this.nudTileHeight.TabIndex = 11;
            this.nudTileHeight.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.nudTileHeight.ValueChanged += new System.EventHandler(this.nudLayout_ValueChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 143);
            this.label13.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(207, 32);
            this.label13.TabIndex = 10;
            this.label13.Text = "Tile height: (pixels)";
            // 
            // nudTileWidth
            // 
            this.nudTileWidth.Increment = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudTileWidth.Location = new System.Drawing.Point(237, 74);
            this.nudTileWidth.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.nudTileWidth.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.nudTileWidth.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudTileWidth.Name = "nudTileWidth";
            this.nudTileWidth.Size = new System.Drawing.Size(176, 38);
            this.nudTileWidth.TabIndex = 9;
            this.nudTileWidth.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.nudTileWidth.ValueChanged += new System.EventHandler(this.nudLayout_ValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 79);
            this.label9.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(197, 32);
            this.label9.TabIndex = 8;
            this.label9.Text = "Tile width: (pixels)";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabOutput);
            this.tabMain.Controls.Add(this.tabImage);
            this.tabMain.Controls.Add(this.tabTiles);
            this.tabMain.Controls.Add(this.tabSettings);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1325, 691);
            this.tabMain.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(960, 14);
            this.btnOK.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(171, 55);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Create Tiles...";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(1147, 14);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(152, 55);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 26);
            this.label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(152, 32);
            this.label4.TabIndex = 3;
            this.label4.Text = "Number of Tiles:";
            // 
            // lblNumTiles
            // 
            this.lblNumTiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNumTiles.Location = new System.Drawing.Point(197, 26);
            this.lblNumTiles.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblNumTiles.Name = "lblNumTiles";
            this.lblNumTiles.Size = new System.Drawing.Size(747, 29);
            this.lblNumTiles.TabIndex = 4;
            this.lblNumTiles.Text = "0";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(960, 83);
            this.btnSave.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(339, 55);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(608, 86);
            this.btnLoad.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(317, 50);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnLoad);
            this.panel2.Controls.Add(this.btnSave);
            this.panel2.Controls.Add(this.lblNumTiles);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 691);
            this.panel2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1325, 150);
            this.panel2.TabIndex = 9;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(275, 38);
            this.toolStripStatusLabel1.Text = "...";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(333, 64);
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBar1.ToolTipText = "Click to cancel operation";
            this.toolStripProgressBar1.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripButton1,
            this.toolStripProgressBar1});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip1.Location = new System.Drawing.Point(0, 841);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(3, 0, 37, 0);
            this.statusStrip1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(1325, 51);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 0;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(58, 75);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Visible = false;
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // frmTile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1325, 892);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "frmTile";
            this.Text = "Output Map Image";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOutputImage_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOutputImage_FormClosed);
            this.Load += new System.EventHandler(this.frmOutputImage_Load);
            this.tabSettings.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSRID)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.tabTiles.ResumeLayout(false);
            this.tabTiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudYMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXMin)).EndInit();
            this.tabImage.ResumeLayout(false);
            this.tabImage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAspect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBottomScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDPI)).EndInit();
            this.tabOutput.ResumeLayout(false);
            this.tabOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYOverlap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXOverlap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudYCaptureCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXCaptureCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTileHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTileWidth)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion
  }
}
