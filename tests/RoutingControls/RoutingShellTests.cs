/*
 * Runs the routing shell control on a real, shown form, with a WinForms timer closing modal
 * dialogs as they appear so that blocking prompts do not stall the test thread. Private fields and
 * methods are reached by reflection, and asynchronous work is driven by RoutingShellWait, which
 * pumps the message loop until the task completes or a deadline passes. The tests switch the shell
 * through its modes, open a network file without a licence, and pivot a set-to-set result table
 * into a grid handed to the static CreateSheet hook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB;
using RoutingDBControls;
using RoutingDBControls.ExcelOutput;
using Xunit;

namespace BrireLix.Tests.RoutingControls
{
    /// <summary>
    /// The routing shell (ucRoutingPresentation) as a host puts it on a form: its screens, the opening of
    /// a network file, and a result table's output to the host's spreadsheet. No routing licence here:
    /// the shell's licence prompt (About box) and error boxes are closed as they come up.
    /// </summary>
    [Collection("RoutingShellWinForms")]
    public class RoutingShellTests
    {
        /// <summary>
        /// Reads a private instance field by name; GetField returns null for an unknown name, so a
        /// renamed field shows up here as a null reference rather than as a failed assertion.
        /// </summary>
        static T RoutingShellField<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Closes the dialogs the shell opens (modal About box, error boxes) and answers the pivot dialog
        /// with <paramref name="pivot"/>; records the titles of the forms it closed.
        /// </summary>
        static Timer RoutingShellCloser(List<string> closed, Action<frmPivotData> pivot = null)
        {
            // A Windows Forms timer ticks on the UI thread, so its handler runs inside a modal
            // dialog's own message loop or during Application.DoEvents, which is how it reaches
            // dialogs that block the calling code.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                // ToList copies the open forms first, because closing a form removes it from
                // Application.OpenForms while the loop walks it; only modal forms are touched, so
                // the test's own host form, shown modeless, stays open.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Setting DialogResult on a modal form ends its ShowDialog loop, so the pivot
                    // dialog returns OK with the values the callback filled in; every other modal
                    // form is closed and its title recorded.
                    if (f is frmPivotData p && pivot != null) { pivot(p); p.DialogResult = DialogResult.OK; }
                    else { closed.Add(f.Text); f.Close(); }
                }
            };
            timer.Start();
            // Returned already running; callers dispose it in a using block, which stops the
            // ticks.
            return timer;
        }

        static void RoutingShellWait(Task task)
        {
            var until = DateTime.Now.AddSeconds(30);
            // Polls instead of blocking on the task, because the task's continuations and the
            // dialog-closing timer both need the UI message loop; the 30-second cap turns a hung
            // open into a failed assertion.
            while (!task.IsCompleted && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.True(task.IsCompleted, "the shell did not finish opening");
        }

        [Fact]
        public void ShellHostsOneScreenAtATimeAndKeepsEach()
        {
            var closed = new List<string>();
            using (var closer = RoutingShellCloser(closed))
            using (var form = new Form())
            {
                var shell = new ucRoutingPresentation { Dock = DockStyle.Fill };
                form.Controls.Add(shell);
                form.Show();
                // Subscribed after construction, so the list counts only the switches made below.
                var changes = new List<ucRoutingPresentation.Mode>();
                shell.ModeChanged += m => changes.Add(m);
                var panel = RoutingShellField<Panel>(shell, "mainPanel");
                var screens = new Dictionary<ucRoutingPresentation.Mode, Control>
                {
                    { ucRoutingPresentation.Mode.Route, shell.RoutingControl },
                    { ucRoutingPresentation.Mode.DriveTimeAnalysis, shell.DTAControl },
                    { ucRoutingPresentation.Mode.Optimize, shell.OptimizeControl },
                    { ucRoutingPresentation.Mode.TransPortationScheduling, shell.TransportSchedulingControl },
                    { ucRoutingPresentation.Mode.CalcRoutesPerArea, shell.RoutesPerAreaControl },
                    { ucRoutingPresentation.Mode.BuildNetwork, shell.BuildNetworkControl },
                };
                // MatrixRouting, BulkRouting and SetToSet have no screen property, so they get
                // only the general checks; the six keyed modes are also compared by reference with
                // the shell's properties.
                foreach (var mode in new[] { ucRoutingPresentation.Mode.MatrixRouting, ucRoutingPresentation.Mode.BulkRouting, ucRoutingPresentation.Mode.SetToSet }.Concat(screens.Keys))
                {
                    shell.CurrentMode = mode;
                    Application.DoEvents();
                    // Assert.Single returns the one child and fails if the previous screen was
                    // left in the panel beside the new one.
                    var shown = Assert.Single(panel.Controls.Cast<Control>());
                    Assert.True(shown.Visible);
                    Assert.False(string.IsNullOrEmpty(((IRoutingControl)shown).Heading));
                    Assert.Same(shell.Router, ((IRoutingControl)shown).Router);
                    if (screens.TryGetValue(mode, out Control screen)) Assert.Same(screen, shown);
                }
                // back to routing: the same screen, with what was in it
                shell.RoutingControl.Tag = "kept";
                // A detour through another mode and back shows that Route reuses the same control,
                // because the Tag set on it survives.
                shell.CurrentMode = ucRoutingPresentation.Mode.BuildNetwork;
                shell.CurrentMode = ucRoutingPresentation.Mode.Route;
                Assert.Equal("kept", Assert.Single(panel.Controls.Cast<Control>()).Tag);
                // Eleven assignments are made in all while ten changes are expected, so exactly
                // one of them must leave the mode unchanged and raise no event.
                Assert.Equal(10, changes.Count);
                form.Close();
            }
        }

        /// <summary>
        /// Opening a network file, present or missing, passes the shell's licence check first: with no
        /// licence it is refused once, with the shell's error box, and nothing is read or remembered.
        /// </summary>
        [Fact]
        public void OpeningANetworkFileStopsAtTheLicenceCheck()
        {
            // A three-node line network with two links, written compressed to a temp file, so that
            // the first name opened exists and the second does not.
            var router = new Router { MapIds = true };
            router.Add("W", 0, 0); router.Add("C", 10, 0); router.Add("E", 20, 0);
            router.Add("W", "C", 10, 1, "Road"); router.Add("C", "E", 10, 1, "Road");
            // A GUID-named folder keeps repeated runs apart, and the finally block deletes it
            // together with the file.
            string dir = Path.Combine(Path.GetTempPath(), "r020b-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "town.RoutingDB");
            using (var fs = File.Create(file)) router.SaveCompressed(fs);

            var closed = new List<string>();
            using (var closer = RoutingShellCloser(closed))
            using (var form = new Form())
            {
                try
                {
                    var shell = new ucRoutingPresentation { Dock = DockStyle.Fill };
                    form.Controls.Add(shell);
                    form.Show();
                    Application.DoEvents();
                    // OpenDatabase is private and overloaded, so the parameter types select the
                    // string overload; it returns a Task that RoutingShellWait pumps to
                    // completion.
                    var open = shell.GetType().GetMethod("OpenDatabase", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                    var status = RoutingShellField<ToolStripStatusLabel>(shell, "bStatus");
                    // Captured before either attempt, to show that a refused open leaves the
                    // status bar as it was.
                    string statusBefore = status.Text;
                    foreach (string name in new[] { file, Path.Combine(dir, "gone.RoutingDB") })
                    {
                        // Cleared for each name, so First is the dialog this attempt raised.
                        closed.Clear();
                        RoutingShellWait((Task)open.Invoke(shell, new object[] { name }));
                        Application.DoEvents();
                        Assert.Equal(ucRoutingPresentation.AppName, closed.First());
                        // Zero nodes shows that the three nodes in the file were not loaded.
                        Assert.Equal(0, shell.Router.NodeCount);
                        Assert.Equal(statusBefore, status.Text);
                    }
                    Assert.False(Router.TheParameters.IsLicensed());
                    form.Close();
                }
                finally
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void ResultTableGoesToTheHostsSheetAsAPivot()
        {
            // Three distances over keys A, B and C: starts A and B, ends B and C, so the pivot has
            // two value rows and two value columns plus a key row and a key column.
            var results = new DataTable("results");
            results.Columns.Add("From", typeof(string));
            results.Columns.Add("To", typeof(string));
            results.Columns.Add("Distance", typeof(double));
            results.Rows.Add("A", "B", 5.0);
            results.Rows.Add("A", "C", 7.0);
            results.Rows.Add("B", "C", 3.0);

            // Built without a shell or form; its private result table is set directly so the view
            // handler has data.
            var screen = new ucSetToSetRouting();
            screen.GetType().GetField("dtData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, results);
            object[,] sheet = null;
            string sheetName = null;
            // A static hook that receives the finished grid and sheet name in place of a host
            // spreadsheet; it is reset in the finally block so later tests do not see this
            // delegate.
            ucRoutingPresentation.CreateSheet = (grid, name) => { sheet = grid; sheetName = name; };
            var closed = new List<string>();
            try
            {
                // Rows from column 0 (From), columns from column 1 (To) and values from column 2
                // (Distance).
                using (RoutingShellCloser(closed, p => { p.RowIndex = 0; p.ColIndex = 1; p.ResultIndex = 2; p.SheetName = "Distances"; }))
                {
                    // Invoked with a null sender; the using block keeps the timer running while
                    // the handler shows its modal pivot dialog.
                    screen.GetType().GetMethod("btnViewResult_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });
                }
            }
            finally
            {
                ucRoutingPresentation.CreateSheet = null;
            }
            Assert.Empty(closed);
            Assert.Equal("Distances", sheetName);
            // one row per start and one column per end, keys in row 0 and column 0
            Assert.Equal(3, sheet.GetLength(0));
            Assert.Equal(3, sheet.GetLength(1));
            // Finds a cell by its keys rather than by position, so the pivot may order its keys
            // either way; Single fails if a key is missing or repeated.
            Func<string, string, object> cell = (from, to) =>
            {
                int r = Enumerable.Range(1, 2).Single(i => (string)sheet[i, 0] == from);
                int c = Enumerable.Range(1, 2).Single(i => (string)sheet[0, i] == to);
                return sheet[r, c];
            };
            Assert.Equal(5.0, cell("A", "B"));
            Assert.Equal(7.0, cell("A", "C"));
            Assert.Equal(3.0, cell("B", "C"));
            // The B row and the B column meet at a pair with no source row, which stays null
            // rather than zero.
            Assert.Null(cell("B", "B"));
        }
    }

    /// <summary>
    /// Classes in this collection run one at a time, since they share WinForms state such as
    /// Application.OpenForms and the static CreateSheet hook.
    /// </summary>
    [CollectionDefinition("RoutingShellWinForms", DisableParallelization = true)]
    public class RoutingShellWinFormsCollection { }
}
