/*
 * Connects the ribbon, grid and map events of a cluster-and-route editor to one shared problem
 * object held in the `problem` field. Files are saved and loaded through that object behind a wait
 * form, and the recent-files list in the application settings is updated only after success.
 * Solving runs either at once for the current map selection and pool, through
 * GraphicSelectionChange, or for cluster sets through StartStatusRun; the results are copied into
 * problem.Results and pushed to grids and map layers by refilling each layer's DataTable. Cluster
 * assignment writes the editor values onto highlighted, visible, non-depot point rows and then
 * refreshes columns, layers and scenes. Most handlers call CommitPendingEdits first, so open grid
 * edits reach the problem before it is validated, saved or solved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using Layer = BrireLix.Spatial.VU.Layer;
using WaitCursor = BrireLix.Spatial.VU.WaitCursor;

namespace RoutingDBControls
{
    public partial class QvrwClusterControl : UserControl, IRoutingControl
    {
        #region DataAccess

        /// <summary>
        /// Saves to the given path; only on success does the path become the current file and move
        /// to the front of the recent list. Pending grid edits are committed and SaveInputsToQVRW
        /// runs before problem.Save, so both are part of the written file. Any exception shows its
        /// message with a failure status. The wait form is closed in finally on every path, and
        /// DoEvents lets the control repaint once it is gone.
        /// </summary>
        private void SaveProblemAs( string fileName )
        {
            CommitPendingEdits();
            var shortName = Path.GetFileName( fileName );

            try
            {
                splashManager.ShowWaitForm();
                splashManager.SetWaitFormDescription( Common.RM.GetString( "SavingFileNamecolon" ) + shortName );
                SaveInputsToQVRW();

                problem.Save( fileName );

                // routeStatusText holds the current file path; SaveCurrentProblem saves to it when
                // it is set and falls back to DemandsExport when it is blank.
                routeStatusText = fileName;
                SetStatus( StringTable.gf( -1931727804 ), 0 );
                UpdateRecentFiles( fileName );
            }
            catch( Exception x )
            {
                MessageBox.Show( Common.RM.GetString( "ErrorSaving" ) + x.Message );
                SetStatus( Common.RM.GetString( "TU14" ), 0 );
            }
            finally
            {
                splashManager.CloseWaitForm();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns true only when problem.Validate returns without throwing. Any exception is shown
        /// to the user and becomes false, so callers simply stop. Every caller in this file passes
        /// false.
        /// </summary>
        private bool ValidateProblem( bool disallowEmptyFields )
        {
            CommitPendingEdits();

            try
            {
                problem.Validate( disallowEmptyFields );
                return true;
            }
            catch( Exception ex )
            {
                MessageBox.Show( Common.RM.GetString( "TU39" ) + ex.Message );
            }

            return false;
        }

        /// <summary>
        /// Supplies values for the unbound columns of the results grid from the Result row and the
        /// problem's per-point and per-vehicle lookups. Only get requests are answered, and nothing
        /// is supplied while no point table is loaded.
        /// </summary>
        private void PopulateCustomColumn( object sender, CustomColumnDataEventArgs e )
        {
            if( e.IsGetData )
            {
                if( problem?.PointTable == null )
                    return;

                if( e.Row is Result vr )
                {
                    if( e.Column.Tag != null )
                    {
                        // The sign of the tag selects the source. A tag n of zero or more reads
                        // Cluster[n]. A negative tag -k reads vehicle key k - 1: tag -1 gives
                        // index 0, the first key, and tag -3 gives index 2. An index outside
                        // either array leaves the cell empty.
                        var index = Convert.ToInt32( e.Column.Tag );

                        if( index >= 0 )
                        {
                            if( vr.Cluster != null && index < vr.Cluster.Length)
                                e.Value = vr.Cluster[index];
                        }
                        else
                        {
                            index = -index - 1;
                            string[] vehicleKeys = problem.GetVehicleKeys( vr.VehicleIndex );

                            if( index >= 0 && index < vehicleKeys.Length )
                                e.Value = vehicleKeys[index];
                        }
                    }
                    else if( e.Column == summaryColumn4 ) // Demand
                    {
                            // Demand is shown per visit: the point's demand divided by its number
                            // of visits, so a demand of 12 over 3 visits shows 4.
                            e.Value = problem.GetDemand( vr.PointIndex ) / problem.GetPointVisits( vr.PointIndex );
                    }
                    else if( e.Column == summaryColumn5 ) // Delay
                    {
                            e.Value = problem.GetDelay( vr.PointIndex );
                    }
                    else if( e.Column == routeColumn6 ) // Vehicle Pool
                    {
                            e.Value = problem.GetVehiclePool( vr.VehicleIndex );
                    }
                    else if( e.Column == summaryColumn2 ) // Point Key
                    {
                            e.Value = problem.GetPointKey( vr.PointIndex );
                    }
                    else if( e.Column == routeColumn7 )
                    {
                            e.Value = problem.GetX( vr.PointIndex );
                    }
                    else if( e.Column == routeColumn8 )
                    {
                            e.Value = problem.GetY( vr.PointIndex );
                    }
                    else if( e.Column == summaryColumn8 ) // Distance
                    {
                        // The first stop has no incoming leg, so its cell stays empty.
                        if( vr.Sequence > 1 )
                        {
                            // The previous stop is taken as the entry of problem.Results at
                            // ListSourceRowIndex - 1, so the value holds only while the grid rows
                            // line up one to one, in route order, with problem.Results.
                            Result dr = problem.Results[e.ListSourceRowIndex - 1];
                            e.Value = problem.Distances[dr.PointIndex, vr.PointIndex];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The pool chosen in the ribbon editor, or an empty string when nothing is chosen.
        /// </summary>
        public string CurrentPool => ribbonEditItem2.EditValue?.ToString() ?? string.Empty;

        /// <summary>
        /// Mirrors ribbonCheck1. While it is on, GraphicSelectionChange solves again on each call.
        /// </summary>
        public bool DynamicOptimize
        {
            get { return ribbonCheck1.Checked; }
            set { ribbonCheck1.Checked = value; }
        }

        /// <summary>
        /// Solves for the selected points with the current pool, but only while dynamic
        /// optimization is on; otherwise it does nothing. isInitialized works as a reentrancy
        /// guard: it is set before the solve and cleared in finally, so a call made while a solve
        /// is running returns at once.
        /// </summary>
        public void GraphicSelectionChange()
        {
            if( DynamicOptimize )
            {
                if( isInitialized )
                    return;

                // Status and results are cleared before validation, so a problem that fails
                // validation shows no stale routes.
                SetInputStatus( string.Empty, false );
                SetResults( null, null );

                Problem.Results.Clear();

                if( !ValidateProblem( false ) )
                    return;

                try
                {
                    BindingList<Result> results;
                    QvrwProblem.Subset pointSet, poolSet;

                    using( var waitCursor = new WaitCursor( (Control) null ) )
                    {
                        isInitialized = true;

                        splashManager.ShowWaitForm();
                        splashManager.SetWaitFormDescription( Common.RM.GetString( "TU13" ) );

                        pointSet = GetSelectedAsSubset();
                        poolSet = problem.GetPoolSet( CurrentPool );

                        // A selection with no vehicles in the pool is reported and stops here; the
                        // finally block still closes the wait form and refreshes the toggled
                        // layers.
                        if( pointSet.Count > 0 && poolSet.Count == 0 )
                        {
                            SetInputStatus( Common.RM.GetString( "TU23" ), true );
                            return;
                        }

                        // A solve needs both sets to be non-empty; an empty selection with a
                        // non-empty pool only clears the results.
                        if( pointSet.Count > 0 && poolSet.Count > 0 )
                        {
                            results = problem.Solve( pointSet, poolSet );

                            // The solver's list is copied into problem.Results item by item, so
                            // the stored results that layers, saving and the distance column read
                            // match what is shown.
                            problem.Results.Clear();

                            foreach( Result result in results )
                                problem.Results.Add( result );

                            SetResults( results, problem.ToDataTable( results, null, false, null, true ) );

                            WriteVehicleColumns();

                            Logging.Log( string.Empty, string.Format( Common.RM.GetString( "TU28" ), results.Count ) );

                            // An empty solution is logged with its count of zero and then reported
                            // as an input status.
                            if( results.Count() == 0 )
                            {
                                SetInputStatus( Common.RM.GetString( "TU22" ), true );
                                return;
                            }
                        }
                        else
                        {
                            SetResults( null, null );
                        }
                    }
                    // Returning inside try still runs the finally block below.
                    return;
                }
                catch( Exception ex )
                {
                    Logging.Log( string.Empty, Common.RM.GetString( "TU42" ) + FormatExceptionChain( ex ) );
                    SetInputStatus( Common.RM.GetString( "TU27" ) + FormatExceptionChain( ex ), true );
                    return;
                }
                finally
                {
                    // Runs after success, after each early return and after an exception. Each
                    // layer is rebuilt only when its ribbon toggle is checked.
                    if( ribbonCheck3.Checked )
                    {
                        RefreshResultsLayer();
                        Logging.Log( string.Empty, Common.RM.GetString( "TU95" ) );
                    }

                    if( ribbonCheck5.Checked )
                    {
                        RefreshClusterLayer();
                        Logging.Log( string.Empty, Common.RM.GetString( "TU81" ) );
                    }

                    splashManager.CloseWaitForm();
                    Logging.Log( string.Empty, Common.RM.GetString( "TU18" ) );
                    // Clearing the guard lets the next call solve again.
                    isInitialized = false;
                }
            }
        }

        /// <summary>
        /// Joins the messages of the exception and of each inner exception, outermost first, each
        /// followed by " --&gt; ". An outer "A" with inner "B" gives "A --&gt; B --&gt; ". The loop
        /// reads ex.Message before any null test, so a null argument throws.
        /// </summary>
        private static string FormatExceptionChain( Exception ex )
        {
            var messages = new StringBuilder();

            do
            {
                messages.Append( ex.Message );
                messages.Append( " --> " );
                ex = ex.InnerException;
            }
            while( ex != null );

            return messages.ToString();
        }

        /// <summary>
        /// Rebuilds the route layer's data from the current results. When the layer already holds a
        /// DataTable, its rows are replaced in place, so the same table object and its columns are
        /// kept; BeginLoadData and EndLoadData suspend notifications, index upkeep and constraints
        /// while the rows are copied. When BuildResultsTable returns null, the existing table is
        /// left with no rows. Scenes are refreshed even when no route layer exists, and any error
        /// is shown along with its inner message.
        /// </summary>
        private void RefreshResultsLayer()
        {
            try
            {
                Layer layer = FindRouteLayer();

                if( layer != null )
                {
                    if( layer.Data is DataTable dt )
                    {
                        dt.BeginLoadData();
                        dt.Rows.Clear();

                        DataTable table;

                        if( ( table = BuildResultsTable() ) != null )
                        {
                            foreach( DataRow r in table.Rows )
                                dt.Rows.Add( r.ItemArray );
                        }

                        dt.EndLoadData();
                        layer.Data = dt;
                    }
                    else
                    {
                        // Without an existing DataTable the layer receives the newly built table
                        // itself.
                        layer.Data = BuildResultsTable();
                    }
                }

                sceneManager?.RefreshScenes();
            }
            catch( Exception ex )
            {
                MessageBox.Show( Common.RM.GetString( "TU38" ) + ex.Message + "\r\n" + ex.InnerException?.Message );
            }
        }

        /// <summary>
        /// Same refill pattern as RefreshResultsLayer, for the cluster layer. It has no catch of
        /// its own, so errors reach the caller: GraphicSelectionChange's finally block or
        /// AssignSelectedToCluster's catch.
        /// </summary>
        private void RefreshClusterLayer()
        {
            Layer layer = FindClusterLayer();

            if( layer != null )
            {
                if( layer.Data is DataTable dt )
                {
                    dt.BeginLoadData();
                    dt.Rows.Clear();

                    DataTable table;

                    if( ( table = BuildClustersTable() ) != null )
                    {
                        foreach( DataRow r in table.Rows )
                            dt.Rows.Add( r.ItemArray );
                    }

                    dt.EndLoadData();
                    layer.Data = dt;
                }
                else
                {
                    layer.Data = BuildClustersTable();
                }
            }

            sceneManager?.RefreshScenes();
        }

        private System.Data.DataTable BuildResultsTable()
        {
            // The second argument is the inverse of ribbonCheck2's checked state; the engine's
            // projection and the engine itself are passed along with it.
            return problem.ResultsAsDataTable( routerEngine.ProjectionWKT, !this.ribbonCheck2.Checked, routerEngine );
        }

        private System.Data.DataTable BuildClustersTable()
        {
            double v;

            if( sceneManager.ProjectionData.IsProjected )
                v = Convert.ToDouble( ribbonEditItem1.EditValue );
            else
                v = Convert.ToDouble( ribbonEditItem1.EditValue ) / CoordinateTransformation.MetersPerDegree;

            return problem.GetClustersTable( routerEngine.ProjectionWKT, v, problem.Results );
        }

        private void OnVehicleKeyChanged( object sender, EventArgs e )
        {
            // An empty selection is stored as an empty string rather than null; the columns are
            // rebuilt afterwards so the grids pick up the new key column.
            problem.VehicleKeyColumn = checkedComboBox2.EditValue?.ToString() ?? string.Empty;
            AddVehicleIDColumnsUI();
            RefreshResultColumns();
        }

        /// <summary>
        /// The enable and disable filter handlers both call CopyGridToClipboard for vehicleGrid and
        /// differ only in the flag they pass.
        /// </summary>
        private void OnEnableAnyFilter( object sender, EventArgs e )
        {
            CopyGridToClipboard( vehicleGrid, true );
        }

        private void OnDisableAnyFilter( object sender, EventArgs e )
        {
            CopyGridToClipboard( vehicleGrid, false );
        }

        private void ExportResultsCsv( object sender, EventArgs e )
        {
            // The table is built with null projection, false and null router arguments, unlike
            // BuildResultsTable.
            SaveCsv( problem.ResultsAsDataTable( null, false, null ), Common.RM.GetString( "TU51" ) );
        }

        /// <summary>
        /// Fills the "Point.PointHighlighted" column from the highlight flag of the point row's
        /// geometry, matched by list source row index. Indices past the end of the table, deleted
        /// rows and rows without geometry leave the cell empty.
        /// </summary>
        private void PopulateGeometryHighlight( object sender, CustomColumnDataEventArgs e )
        {
            if( e.IsGetData && e.Column.FieldName == "Point.PointHighlighted" )
            {
                if( problem.PointTable != null && e.ListSourceRowIndex < problem.PointTable.Rows.Count )
                {
                    DataRow pointRow = problem.PointTable.Rows[e.ListSourceRowIndex];

                    if( pointRow.RowState != DataRowState.Deleted )
                    {
                        Geometry geometry = pointRow.GetGeometry();

                        if( geometry != null )
                            e.Value = geometry.Highlighted;
                    }
                }
            }
        }

        private bool IsRowVisible( int rowIndex )
        {
            if( rowIndex < 0 )
                return true;

            // rowIndex is a zero-based offset inside the named table's data range, so it is shifted
            // by the range's top row to reach the worksheet row. A negative index counts as visible.
            CellRange range = FindTableByName( Common.RM.GetString( "TU3" ) ).DataRange;
            return range.Worksheet.Rows[range.TopRowIndex + rowIndex].Visible;
        }

        /// <summary>
        /// Only "Yes" resets; "No" and "Cancel" do nothing. The problem is cleared, a new
        /// spreadsheet is created and the sheets are reloaded. The current path is forgotten, so
        /// the next save goes through DemandsExport.
        /// </summary>
        private void NewDocument( object sender, ItemClickEventArgs e )
        {
            if( MessageBox.Show( Common.RM.GetString( "TU32" ), Application.ProductName, MessageBoxButtons.YesNoCancel ) == DialogResult.Yes )
            {
                Problem.Clear();

                spreadsheet.CreateNewDocument();
                ReloadSheets();

                routeStatusText = null;

                SetStatus( Common.RM.GetString( "TU10" ), 0 );
                UpdateFileCaption();
            }
        }

        /// <summary>
        /// Caption and tooltip are reset first, so with no current file the caption stays blank.
        /// Otherwise the caption shows the file name and the tooltip title shows the full path.
        /// </summary>
        private void UpdateFileCaption()
        {
            ( (BarItem)ribbonStaticItem ).Caption = string.Empty;
            ( (BarItem)ribbonStaticItem ).ResetSuperTip();

            if( !string.IsNullOrEmpty( routeStatusText ) )
            {
                ( (BarItem)ribbonStaticItem ).Caption = Path.GetFileName( routeStatusText );
                ( (BarItem)ribbonStaticItem ).SuperTip = new SuperToolTip();
                ( (BarItem)ribbonStaticItem ).SuperTip.Items.AddTitle( routeStatusText ?? Common.RM.GetString( "DefaultScenarioFileName" ) );
            }
        }

        /// <summary>
        /// Rebuilds the submenu from the recent-files setting in list order. Because
        /// UpdateRecentFiles inserts at index 0, the most recent file comes first.
        /// </summary>
        private void RebuildRecentFilesMenu()
        {
            ( (BarCustomContainerItem)ribbonSubItem ).ItemLinks.Clear();

            foreach( string recentFile in RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles )
            {
                // The path is copied into a local, so each item's click handler captures its own
                // file name.
                string fileName = recentFile;

                var item = new BarButtonItem
                {
                    Caption = fileName,
                    Tag = fileName
                };

                item.ItemClick += ( a, b ) => LoadProblemFrom( fileName );

                ( (BarCustomContainerItem)ribbonSubItem ).ItemLinks.Add( item );
            }
        }

        private void UpdateRecentFiles( string fileName )
        {
            // Removing the name first keeps each path in the list at most once. With [a, b, c] and
            // NumMRUFiles 3, saving b gives [b, a, c]; saving d after that trims c and gives [d,
            // b, a].
            RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles.Remove( fileName );

            // At most one entry is trimmed, before the insert. A list already at NumMRUFiles
            // therefore keeps that length, and a list shrunk by a lowered setting only
            // shrinks by one each time.
            if( RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles.Count > 0 &&
                RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles.Count >=
                RoutingDBControls.Properties.Settings.GetInstance().NumMRUFiles )
            {
                RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles.RemoveAt(
                    RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles.Count - 1 );
            }

            RoutingDBControls.Properties.Settings.GetInstance().MRUQvrFiles.Insert( 0, fileName );
            // The setting is saved and the menu rebuilt on each call, so the submenu always
            // matches the stored list.
            RoutingDBControls.Properties.Settings.GetInstance().Save();

            RebuildRecentFilesMenu();
        }

        private void OpenProblem( object sender, ItemClickEventArgs e )
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = Common.RM.GetString( "TU10" ),
                DefaultExt = Common.RM.GetString( "TU11" ),
                Filter = Common.RM.GetString( "TU12VehicleRoutingScenarioFilesQVRDSEqualsQvrFilesAllFilesStarequalsStarpointAllF" )
            };

            // The dialog starts on the current file, if any; only OK loads anything.
            openFileDialog.FileName = routeStatusText;

            if( openFileDialog.ShowDialog() == DialogResult.OK )
            {
                string fileName = openFileDialog.FileName;
                LoadProblemFrom( fileName );
            }
        }

        /// <summary>
        /// Loads the file and then refreshes sheets, layouts, editors, cluster columns and the
        /// point layer, in that order. isRefreshing stays true during the whole load, so
        /// OnClusterColumnChanged ignores the change events raised while the editors are refilled;
        /// it is cleared in finally.
        /// </summary>
        private void LoadProblemFrom( string fileName )
        {
            string shortName = Path.GetFileName( fileName );

            try
            {
                isRefreshing = true;
                splashManager.ShowWaitForm();
                splashManager.SetWaitFormDescription( Common.RM.GetString( "OpeningFileNamecolon" ) + shortName );

                problem.Load( fileName );

                ReloadSheets();
                LoadLayouts();
                UpdateEditors( true );
                RefreshClusterColumns();
                RefreshPointLayer();

                // All five layer and optimization toggles are turned off after a load; any
                // exception raised while unchecking them is discarded so the load still completes.
                try
                {
                    ribbonCheck5.Checked = false;
                    ribbonCheck2.Checked = false;
                    ribbonCheck1.Checked = false;
                    ribbonCheck4.Checked = false;
                    ribbonCheck3.Checked = false;
                }
                catch
                {
                }

                // The path becomes current and enters the recent list only after every step above
                // has succeeded; on failure the previous path is kept.
                routeStatusText = fileName;

                SetStatus( Common.RM.GetString( "TU15Tyvek" ), 0 );

                UpdateFileCaption();

                UpdateRecentFiles( fileName );
            }
            catch( Exception ex )
            {
                MessageBox.Show( Common.RM.GetString( "ErrorOpeningFileEquals" ) + ex.Message );
                SetStatus( Common.RM.GetString( "TU14Tyvek" ), 0 );
            }
            finally
            {
                isRefreshing = false;
                splashManager.CloseWaitForm();
            }
        }

        private void SaveProblem( object sender, ItemClickEventArgs e )
        {
            SaveCurrentProblem();
        }

        /// <summary>
        /// A path that is null, empty or only whitespace falls back to DemandsExport, the same
        /// action as Save As; otherwise the file is overwritten at its current path.
        /// </summary>
        private void SaveCurrentProblem()
        {
            if( string.IsNullOrWhiteSpace( routeStatusText ) )
                DemandsExport();
            else
                SaveProblemAs( routeStatusText );
        }

        private void SaveProblemAsItem( object sender, ItemClickEventArgs e )
        {
            DemandsExport();
        }

        private void ValidateAndReport( object sender, ItemClickEventArgs e )
        {
            // Failures have already been shown by ValidateProblem, so only success is reported
            // here.
            if( ValidateProblem( false ) )
            {
                MessageBox.Show( Common.RM.GetString( "TU14Tyvek" ) );
                SetStatus( Common.RM.GetString( "TU14Tyvek" ), 0 );
            }
        }

        private void RunWeightCalculation( object sender, ItemClickEventArgs e )
        {
            // A router with no nodes has not been built, so the weights are not calculated.
            if( Router.NodeCount == 0 )
            {
                MessageBox.Show( Common.RM.GetString( "BuildRouterMessage" ) );
                return;
            }

            CalculateWeights();
        }

        /// <summary>
        /// Collects the distinct packed cluster-value strings of the visible points; the HashSet
        /// makes each combination appear once, so each is solved once. Points without geometry or
        /// hidden points are skipped, and the result is empty when no point table is loaded.
        /// </summary>
        private IEnumerable<string> GetUniquePackedClusters()
        {
            HashSet<string> packedClusters = new HashSet<string>();

            if( problem.PointTable != null )
            {
                foreach( DataRow drA in problem.PointTable.Rows )
                {
                    Geometry gA = drA.GetGeometry();

                    if( gA != null && gA.Visible )
                        packedClusters.Add( QvrwProblem.Pack( problem.GetClusterValues( drA ) ) );
                }
            }

            return packedClusters;
        }

        private void SolveUniqueClusters( object sender, ItemClickEventArgs e )
        {
            SolveForClusterSets( GetUniquePackedClusters() );
        }

        private void SolveAll( object sender, ItemClickEventArgs e )
        {
            // Passes null in place of a list of cluster sets.
            SolveForClusterSets( null );
        }

        /// <summary>
        /// The time and distance matrices must both exist and the problem must validate before the
        /// run starts; the status, busy state and StartStatusRun are set up in that order.
        /// </summary>
        private void SolveForClusterSets( IEnumerable<string> clusterSets )
        {
            if( problem.Times == null || problem.Distances == null )
            {
                MessageBox.Show( Common.RM.GetString( "TU40" ) );
                return;
            }

            if( !ValidateProblem( false ) )
                return;

            SetStatus( Common.RM.GetString( "TU13ColonTWO" ), 1 );
            SetBusy( true );
            StartStatusRun( clusterSets );
        }

        private void OnSolveClicked( object sender, ItemClickEventArgs e )
        {
            // Reuses GraphicSelectionChange, so this button solves only while dynamic optimization
            // is on.
            GraphicSelectionChange();
        }

        /// <summary>
        /// Handles a change of ribbonCheck1. When it is turned on, a failed validation unchecks it
        /// again. isBusy is set while the point layer is ensured, so ToggleClustersLayer, which
        /// returns at once while isBusy is true, does no work when ribbonCheck4 changes here. The
        /// selection is then solved at once. When it is turned off, the stored problem.Results are
        /// shown again. In both cases the route layer is refilled if its toggle is on.
        /// </summary>
        private void ToggleDynamicOptimize( object sender, ItemClickEventArgs e )
        {
            if( ribbonCheck1.Checked )
            {
                if( !ValidateProblem( false ) )
                {
                    ribbonCheck1.Checked = false;
                    return;
                }

                try
                {
                    isBusy = true;

                    if( !EnsurePointLayer() )
                    {
                        MessageBox.Show( Common.RM.GetString( "RouterMustBeBuilt" ) );
                        ribbonCheck4.Checked = false;
                    }
                    else
                    {
                        ribbonCheck4.Checked = true;
                    }
                }
                finally
                {
                    isBusy = false;
                }

                SetResults( null, null );
                GraphicSelectionChange();
            }
            else
            {
                SetResults( problem.Results, problem.ResultsAsDataTable() );
            }

            if( ribbonCheck3.Checked )
            {
                CommitPendingEdits();

                if( !EnsureRouteLayer() )
                {
                    MessageBox.Show( Common.RM.GetString( "RouterMustBeBuilt" ) );
                    ribbonCheck3.Checked = false;
                    return;
                }

                RefreshResultsLayer();
            }
        }

        private void OnRefreshResultsLayer( object sender, ItemClickEventArgs e )
        {
            RefreshResultsLayer();
        }

        /// <summary>
        /// Turning the route layer on needs it to be created or found, and unchecks the toggle if
        /// that fails; turning it off saves its themes. Scenes refresh either way.
        /// </summary>
        private void ToggleResultsLayer( object sender, ItemClickEventArgs e )
        {
            if( ribbonCheck3.Checked )
            {
                CommitPendingEdits();

                if( !EnsureRouteLayer() )
                {
                    MessageBox.Show( Common.RM.GetString( "RouterMustBeBuilt" ) );
                    ribbonCheck3.Checked = false;
                }
                else
                {
                    RefreshResultsLayer();
                }
            }
            else
            {
                SaveRouteThemes();
            }

            sceneManager?.RefreshScenes();
        }

        private void ToggleClustersLayer( object sender, ItemClickEventArgs e )
        {
            // Skipped while isBusy is set, so ToggleDynamicOptimize can set ribbonCheck4 without
            // running this handler's work.
            if( !isBusy )
            {
                if( ribbonCheck4.Checked )
                {
                    CommitPendingEdits();

                    if( !EnsurePointLayer() )
                    {
                        MessageBox.Show( Common.RM.GetString( "RouterMustBeBuilt" ) );
                        ribbonCheck4.Checked = false;
                    }
                }
                else
                {
                    SavePointThemes();
                }

                sceneManager?.RefreshScenes();
            }
        }

        /// <summary>
        /// Returns one value per cluster editor, in editor order; an empty editor gives a null
        /// entry. The length always equals variableItems.Count.
        /// </summary>
        private string[] GetClusterColumnValues()
        {
            string[] values = new string[variableItems.Count];

            for( int iC = 0; iC < variableItems.Count; iC++ )
            {
                BarEditItem bi = variableItems[iC];
                values[iC] = bi.EditValue?.ToString();
            }

            return values;
        }

        /// <summary>
        /// Writes the editor values as the cluster of each highlighted, visible, non-depot point,
        /// after up to two confirmations. The first loop stops at the first such point that already
        /// has a complete cluster, with no blank value, and asks once before overwriting; any
        /// answer but "Yes" ends the method before anything changes.
        /// </summary>
        private void AssignSelectedToCluster( object sender, ItemClickEventArgs e )
        {
            string[] sV = GetClusterColumnValues();

            if( sV.Length == 0 )
            {
                MessageBox.Show( Common.RM.GetString( "TU56" ) );
                return;
            }

            try
            {
                var depots = problem.DepotRowIndices();
                for( int iB = 0; iB < problem.PointTable.Rows.Count; iB++ )
                {
                    DataRow dr = problem.PointTable.Rows[iB];

                    if( !depots.Contains( iB ) )
                    {
                        Geometry g = dr.GetGeometry();
                        if( g != null && g.Highlighted && g.Visible )
                        {
                            string[] cs = problem.GetClusterValues( dr );
                            bool hasBlank = false;

                            for( int iA = 0; iA < cs.Length; iA++ )
                            {
                                if( string.IsNullOrWhiteSpace( cs[iA] ) )
                                {
                                    hasBlank = true;
                                    break;
                                }
                            }

                            if( !hasBlank )
                            {
                                if( MessageBox.Show(
                                    Common.RM.GetString( "TU53" ) + QvrwProblem.Pack( cs ),
                                    Common.RM.GetString( "TU43" ), MessageBoxButtons.YesNoCancel ) !=
                                    DialogResult.Yes )
                                    return;

                                break;
                            }
                        }
                    }
                }

                // A second confirmation is asked when the same packed combination already exists
                // in the problem's clusters.
                if( problem.GetPackedClusterValuesSet().Contains( QvrwProblem.Pack( sV ) ) )
                {
                    if( MessageBox.Show( QvrwProblem.Pack( sV ) + Common.RM.GetString( "TU54" ), Common.RM.GetString( "TU37" ),
                            MessageBoxButtons.YesNoCancel ) != DialogResult.Yes )
                        return;
                }

                // The pool is read once, so every point and the new cluster entry get the same
                // pool.
                string pool = CurrentPool;

                foreach( DataRow dr in problem.PointTable.Rows )
                {
                    if( !depots.Contains( problem.PointTable.Rows.IndexOf( dr ) ) )
                    {
                        Geometry g = dr.GetGeometry();
                        if( g != null && g.Highlighted && g.Visible )
                        {
                            problem.SetClusters( dr, sV );
                        }
                    }
                }

                // A new cluster entry is added even when the combination already existed and the
                // user confirmed, before the clusters are reindexed.
                problem.Clusters.Add( new Cluster { Values = sV, Pool = pool } );

                problem.Clusters.ReIndex( true );
                RefreshClusterColumns();
                FindPointLayer()?.RefreshSource();

                if( problem.Results != null )
                {
                    // Only the stored results for the highlighted points are relabelled with the
                    // new cluster values.
                    foreach( Result r in problem.Results )
                    {
                        // r.PointIndex is used directly as the row index in the point table, so
                        // results must refer to current point rows.
                        Geometry g = problem.PointTable.Rows[r.PointIndex].GetGeometry();
                        if( !depots.Contains( r.PointIndex ) && g != null && g.Highlighted && g.Visible )
                            r.Cluster = sV;
                    }

                    RefreshResultColumns();
                }

                // The cluster columns are written and the point layer's visibility is updated
                // before the cluster layer is rebuilt and the scenes refresh.
                WriteClusterColumns();
                Layer layer = FindPointLayer();

                if( layer != null )
                    BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility( layer );

                RefreshClusterLayer();

                sceneManager?.FireFilteredChanged();
                sceneManager.RefreshScenes();
            }
            catch( Exception ex )
            {
                MessageBox.Show( Common.RM.GetString( "TU41" ) + ex.Message );
            }
        }

        /// <summary>
        /// Needs at least one cluster editor and a "Yes". All cluster entries are removed and every
        /// point row, depots included, gets an array of nulls with one slot per editor; the
        /// selection is then cleared and the point layer refreshed.
        /// </summary>
        private void ClearClusters( object sender, ItemClickEventArgs e )
        {
            if( variableItems.Count == 0 )
            {
                MessageBox.Show( Common.RM.GetString( "TU56" ) );
                return;
            }

            if( MessageBox.Show( Common.RM.GetString( "TU33" ), Common.RM.GetString( "TU47" ), MessageBoxButtons.YesNoCancel ) != DialogResult.Yes )
                return;

            try
            {
                problem.Clusters.Clear();

                foreach( DataRow r in problem.PointTable.Rows )
                    problem.SetClusters( r, new string[variableItems.Count] );

                RefreshClusterColumns();
                sceneManager.UnSelectAll();
                FindPointLayer()?.RefreshSource();

                Layer layer = FindPointLayer();

                if( layer != null )
                    BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility( layer );

                sceneManager.RefreshScenes();
            }
            catch( Exception ex )
            {
                MessageBox.Show( Common.RM.GetString( "TU58" ) + ex.Message );
            }
        }

        private void ChooseProjection( object sender, ItemClickEventArgs e )
        {
            // The dialog starts from the problem's and the scene's projection text; only OK
            // changes the problem's projection.
            frmChooseProjection _frmChooseProjection = new frmChooseProjection
            {
                Text = Common.RM.GetString( "TU57" ),
                Prompt = Common.RM.GetString( "TU56Colon" ),
                ProjectionWKT = problem.ProjectionWKT,
                SceneProjectionWkt = sceneManager.ProjectionWKT
            };

            if( _frmChooseProjection.ShowDialog() == DialogResult.OK )
            {
                problem.ProjectionWKT = _frmChooseProjection.ProjectionWKT;
            }

            _frmChooseProjection.Dispose();
        }

        /// <summary>
        /// Builds the results table and, when a scene manager exists, creates a layer with it that
        /// is passed a new GUID string, so each click adds a separate layer. The layer list and
        /// scenes are refreshed and a message confirms the addition.
        /// </summary>
        private void AddResultsLayer( object sender, ItemClickEventArgs e )
        {
            DataTable dt = BuildResultsTable();

            if( sceneManager != null )
            {
                Layer Layer = new Layer( sceneManager, Guid.NewGuid().ToString(), sceneManager.LayerSet, false )
                {
                    Description = Common.RM.GetString( "TU92" ),
                    Data = dt
                };

                spatialHost.LayerControl.RefreshData();
                sceneManager.RefreshScenes();

                SetStatus( Common.RM.GetString( "TU75" ), 0 );

                MessageBox.Show( Common.RM.GetString( "TU94" ) );
            }
        }

        private void ToggleClusterLayer( object sender, ItemClickEventArgs e )
        {
            // Same pattern as ToggleResultsLayer, for the cluster layer controlled by
            // ribbonCheck5.
            if( ribbonCheck5.Checked )
            {
                CommitPendingEdits();

                if( !EnsureClusterLayer() )
                {
                    MessageBox.Show( Common.RM.GetString( "RouterMustBeBuilt" ) );
                    ribbonCheck5.Checked = false;
                }
                else
                {
                    RefreshClusterLayer();
                }
            }
            else
            {
                SaveClusterThemes();
            }

            sceneManager?.RefreshScenes();
        }

        private void OnClusterLayerChanged( object sender, EventArgs e )
        {
            RefreshClusterLayer();
        }

        private void OnMaxTripsChanged( object sender, EventArgs e )
        {
            // Convert.ToInt32 returns 0 for a null value and throws on text that is not a number.
            problem.MaxTrips = Convert.ToInt32( ribbonEditItem3.EditValue );
        }

        private void OnFormClosing( object sender, FormClosingEventArgs e )
        {
            // Themes are saved first, so a change to layer styling alone marks the problem dirty
            // and leads to the save prompt.
            SaveThemeSettings();

            // After "No", Dirty is cleared and the close goes ahead. After "Yes", a successful
            // save is expected to clear Dirty, and the close is cancelled only if it stays dirty.
            if( problem.Dirty )
            {
                if( MessageBox.Show( Common.RM.GetString( "TU34" ), Common.RM.GetString( "TU50" ), MessageBoxButtons.YesNo ) == DialogResult.Yes )
                {
                    SaveCurrentProblem();
                    e.Cancel = problem.Dirty;
                }
                else
                {
                    problem.Dirty = false;
                }
            }
        }

        /// <summary>
        /// Serializes the themes of the point, route and cluster layers and stores each one only
        /// when it differs from the stored text. Dirty is set only on a real change, so closing
        /// with unchanged themes does not prompt. Layers that are not found are skipped.
        /// </summary>
        private void SaveThemeSettings() // Saves Grid/Map configuration to Scenario.
        {
            if( problem != null )
            {
                Layer pointLayer = FindPointLayer();

                if( pointLayer != null )
                {
                    string themes = pointLayer.Themes.ToString();

                    if( problem.PointThemeSettings != themes )
                    {
                        problem.PointThemeSettings = themes;
                        problem.Dirty = true;
                    }
                }

                Layer routeLayer = FindRouteLayer();

                if( routeLayer != null )
                {
                    string themes = routeLayer.Themes.ToString();

                    if( problem.RouteThemeSettings != themes )
                    {
                        problem.RouteThemeSettings = themes;
                        problem.Dirty = true;
                    }
                }

                Layer clusterLayer = FindClusterLayer();

                if( clusterLayer != null )
                {
                    string themes = clusterLayer.Themes.ToString();

                    if( problem.ClusterThemeSettings != themes )
                    {
                        problem.ClusterThemeSettings = themes;
                        problem.Dirty = true;
                    }
                }
            }
        }

        private void OnParentFormChanged( object sender, EventArgs e )
        {
            Form parentForm = ParentForm;

            // The handler is removed before it is added, so reparenting to the same form does not
            // attach it again.
            if( parentForm != null )
            {
                parentForm.FormClosing -= new FormClosingEventHandler( OnFormClosing );
                parentForm.FormClosing += new FormClosingEventHandler( OnFormClosing );
            }
        }
        #endregion DataAccess

        #region EventsCluster

        /// <summary>
        /// Only "Yes" clears the stored results; the cluster and route layers are then rebuilt from
        /// the empty list.
        /// </summary>
        private void ClearResultsOnConfirm( object sender, EventArgs e )
        {
            if( MessageBox.Show( Common.RM.GetString( "TU30" ), Common.RM.GetString( "TU46" ), MessageBoxButtons.YesNoCancel ) == DialogResult.Yes )
            {
                problem.Results.Clear();
                RefreshClusterLayer();
                RefreshResultsLayer();
            }
        }

        /// <summary>
        /// Binds the view-mapping list, creates the auto-cluster control, builds the recent-files
        /// menu and shows the stored deep-logging setting on its toggle.
        /// </summary>
        private void OnLoadSettings( object sender, EventArgs e )
        {
            actionComboBox1.DataSource = clusterViewMappings;

            CreateAutoClusterControl();
            RebuildRecentFilesMenu();

            ribbonToggleItem.Checked = RoutingDBControls.Properties.Settings.GetInstance().DeepQvrLogging;
        }

        private void SaveSettings( object sender, ItemClickEventArgs e )
        {
            // The toggle is written both to the stored setting and to the static logging flag,
            // then the settings are saved.
            RoutingDBControls.Properties.Settings.GetInstance().DeepQvrLogging = ribbonToggleItem.Checked;
            QvrwProblem.DeepLogging = ribbonToggleItem.Checked;
            RoutingDBControls.Properties.Settings.GetInstance().Save();
        }

        private void RefreshResultsGrid( object sender, EventArgs e )
        {
            pointGridView.RefreshData();
        }

        private void ClearMatrix( object sender, ItemClickEventArgs e )
        {
            // Only "Yes" clears the matrix; the point grid's data source is then refreshed.
            if( MessageBox.Show( Common.RM.GetString( "ClearDistanceMatrixQuestion" ), Common.RM.GetString( "TU87" ),
                    MessageBoxButtons.YesNoCancel ) == DialogResult.Yes )
            {
                problem.ClearMatrix();
                pointGrid.RefreshDataSource();
            }
        }

        private void OnClusterColumnChanged( object sender, EventArgs e )
        {
            // Ignored during LoadProblemFrom, so refilling the editors does not overwrite the
            // cluster column just loaded.
            if( isRefreshing )
                return;

            problem.ClusterColumn = checkedComboBox.EditValue?.ToString();
            AddClusterColumnUI();
            RefreshClusterColumns();
        }

        private void OnRowChanged( object sender, RowObjectEventArgs e )
        {
            RefreshPools();
        }

        private void OnVehiclePoolChanged( object sender, EventArgs e )
        {
            // With nothing selected, the pool column is set to null before the pools are
            // refreshed.
            problem.VehiclePoolColumn = gridComboBox7.SelectedItem?.ToString();
            RefreshPools();
        }
        #endregion

        /// <summary>
        /// Reads and writes cluster values for the cluster grid; the column tag is the index into
        /// Values. Writes store the text of the value, and null becomes an empty string. Rows that
        /// are not clusters, untagged columns and indices out of range are ignored.
        /// </summary>
        private void PopulateClusterValue( object sender, CustomColumnDataEventArgs e )
        {
            if( e.Row is Cluster cluster && e.Column.Tag != null )
            {
                int tag = Convert.ToInt32( e.Column.Tag );

                if( tag >= 0 && tag < cluster.Values.Length )
                {
                    if( e.IsGetData )
                        e.Value = cluster.Values[tag];
                    else
                        cluster.Values[tag] = e.Value?.ToString() ?? string.Empty;
                }
            }
        }

        private void DeleteSelectedClusters( object sender, EventArgs e )
        {
            if( MessageBox.Show( Common.RM.GetString( "TU36" ), Common.RM.GetString( "TU49" ), MessageBoxButtons.YesNoCancel ) != DialogResult.Yes )
                return;

            // Clusters are first collected from the selected row handles and removed afterwards,
            // because removing them while reading would shift the rows that the later handles
            // refer to.
            int[] iss = clusterGridView.GetSelectedRows();
            List<Cluster> css = new List<Cluster>();

            foreach( int i in iss )
                if( clusterGridView.GetRow( i ) is Cluster cl )
                    css.Add( cl );

            foreach( Cluster c in css )
                problem.Clusters.Remove( c );
        }
    }
}
