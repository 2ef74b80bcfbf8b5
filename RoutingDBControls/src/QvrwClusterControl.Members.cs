using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using RoutingDBControls.Routing.Cluster;

namespace RoutingDBControls
{
    /// <summary>
    /// Names the vehicle-routing screen uses for its status texts, its empty combo entry and the
    /// problem's property-bag keys of its layouts.
    /// </summary>
    internal static class Naming
    {
        public const string NameNone = "(none)";
        public const string NamePass = "PASS: ";
        public const string NameFail = "FAIL: ";
        public const string NameLoading = "Loading...";
        public const string NameQVRWLayoutPoints = "QVRWLayoutPoints";
        public const string NameQVRWLayoutBase = "QVRWLayoutPivot";
        public const string NameQVRWLayoutResultsGrid = "QVRWLayoutResultsGrid";
        public const string NameRange = "Range";
    }

    // The vehicle-routing screen's state and the helpers its code calls (not in the first commit).
    public partial class QvrwClusterControl
    {
        private SceneManager sceneManager;
        private BrireLix.Spatial.Controls.Addins.ISpatialUIHost spatialHost;
        private SpatialVUScene scene;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashManager;
        private UserControl autoClusterControl;
        private Timer refreshTimer;
        private Stopwatch elapsedWatch;
        private string cellErrorMessage;
        private int selectedIndex, frameCount, clusterProgressValue;
        private bool isLoading, isRefreshing, isDirty, isInitialized, isBusy, cancelVisible;

        /// <summary>Ends the edits open in the grids and the sheet, so their values are in the problem.</summary>
        private void CommitPendingEdits()
        {
            spreadsheet.CloseCellEditor(null);
            pointGridView.CloseEditor();
            vehicleGrid.CloseEditor();
            clusterGridView.CloseEditor();
        }

        /// <summary>After a new or loaded problem: its input workbook, history, points, results and clusters.</summary>
        private void ReloadSheets()
        {
            LoadInputSheetData();
            ClearHistory();
            LoadDynamicTabs();
        }

        /// <summary>Editors from the problem (true) or the problem from the editors (false).</summary>
        private void UpdateEditors(bool fromProblem)
        {
            if (fromProblem)
                LoadData(false);
            else
                SetInputSheet();
        }

        /// <summary>The cluster selectors' values and the cluster table after cluster values changed.</summary>
        private void RefreshClusterColumns()
        {
            RefreshPointClusters();
            UpdateClusterStats();
            pointGrid.RefreshDataSource();
        }

        private void RefreshResultColumns()
        {
            vehicleGrid.RefreshData();
        }

        /// <summary>
        /// A solve of cluster sets in the background: each packed cluster value (all of them when
        /// Items is null) is solved on its own with the vehicles of the cluster's pool (every vehicle
        /// when it has none); depots are start and end points, not stops. The UI timer shows progress
        /// and then the results.
        /// </summary>
        private sealed class SelectionContext
        {
            public QvrwClusterControl Owner;
            public IEnumerable<string> Items;
            /// <summary>Set when the run has ended.</summary>
            public volatile bool IsEnabled;
            /// <summary>The error of a failed run.</summary>
            public string Label;
            /// <summary>The packed cluster being solved.</summary>
            public string Key;
            List<Result> results = new List<Result>();

            public void Run()
            {
                try
                {
                    QvrwProblem problem = Owner.problem;
                    HashSet<int> depots = problem.DepotRowIndices();
                    foreach (string key in (Items ?? problem.GetPackedClusterValuesSet()).ToList())
                    {
                        Key = key;
                        var rows = problem.PointTable.Rows.Cast<DataRow>().Where((r, i) => !depots.Contains(i) && QvrwProblem.Pack(problem.GetClusterValues(r)) == key);
                        QvrwProblem.Subset points = problem.GetSubset(problem.PointTable, rows);
                        if (points.Count == 0)
                            continue;
                        foreach (Result r in problem.Solve(points, problem.GetPoolSet(problem.Clusters.Pool(key))))
                        {
                            problem.SetClusters(r, QvrwProblem.Unpack(key));
                            results.Add(r);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Label = ex.Message;
                }
                IsEnabled = true;
            }

            public void OnTimerTick(object sender, EventArgs e)
            {
                if (!IsEnabled)
                    return;
                Owner.refreshTimer.Stop();
                Owner.SetBusy(false);
                if (Label != null)
                {
                    Owner.SetInputStatus(Label, true);
                    Owner.SetStatus(Label, 0);
                    return;
                }
                QvrwProblem problem = Owner.problem;
                problem.Results.Clear();
                foreach (Result r in results)
                    problem.Results.Add(r);
                Owner.SetResults(problem.Results, problem.ResultsAsDataTable());
                Owner.WriteVehicleColumns();
                Owner.SetStatus(results.Count + " stops solved in " + Owner.elapsedWatch.Elapsed.TotalSeconds.ToString("0.0") + " s", 0);
            }
        }

        /// <summary>
        /// An auto-cluster run in the background over the chosen points; ReportProgress, Run and
        /// OnTimerTick are its progress report, its body and its timer tick. At the end the cluster
        /// column goes to the sheet and the screen.
        /// </summary>
        private sealed class ClusterRunState
        {
            public QvrwClusterControl Owner;
            public IAutoClusterCtl ClusterControl;
            public QvrwProblem.Subset FirstSubset, SecondSubset;
            public Stopwatch Clock;
            public bool IsAutomatic;
            public string ProblemName;
            string status = string.Empty;
            int progress;
            Exception error;
            volatile bool finished;

            public void ReportProgress(string text, int value)
            {
                status = text;
                progress = value;
            }

            public void Run()
            {
                try
                {
                    FirstSubset = ClusterControl.AutoCluster.Process(SecondSubset);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finished = true;
            }

            public void OnTimerTick(object sender, EventArgs e)
            {
                Owner.SetStatus(status, progress);
                if (!finished)
                    return;
                Owner.refreshTimer.Stop();
                Owner.SetBusy(false);
                if (error != null)
                {
                    Owner.ShowException(error);
                    return;
                }
                Owner.WriteColumnToSheet(StringTable.gf(-1931729299), ClusterControl.AutoCluster.ClusterColumn);
                Owner.RefreshClusterColumns();
                Owner.SetStatus("Clustered in " + Clock.Elapsed.TotalSeconds.ToString("0.0") + " s", 0);
            }
        }
    }

    /// <summary>The strategies the solver may use, each switched on or off with its timeout.</summary>
    public class frmOptAdvanced : Form
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill };

        public frmOptAdvanced()
        {
            Text = "Advanced options";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public StrategyItemList Items
        {
            get { return grid.DataSource as StrategyItemList; }
            set { grid.DataSource = value; }
        }
    }
}
