/*
 * WinForms tests that open the QubeXL workspace form over a model filled from a small CSV file.
 * They check node selection, regex search, pasting a tab-separated table from the clipboard, and
 * the viewer add-in command that opens the workspace. The class belongs to the WinForms
 * collection, so xUnit does not run it in parallel with other classes of that collection. After
 * Show, each test pumps the message loop with QubeXLWorkspacePump so the form can finish loading.
 * Dispose disposes any workspace forms still open before deleting the temporary folder, and the
 * add-in test depends on this because it finds its workspace among Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.QubeXL.Addin;
using BrireLix.QubeXL.Addin.Commands;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace BrireLix.Tests.QubeXLWorkspace
{
    /// <summary>
    /// The QubeXL workspace (011) over a model made here from a CSV file, and the viewer add-in's command (033) that opens it.
    /// The workspace's own licence check runs when it loads (no key here: the model tree stays disabled); the tests look at
    /// what it shows behind it.
    /// </summary>
    [Collection("WinForms")]
    public class QubeXLWorkspaceTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form gives each test instance a folder name of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "qubexlws-" + Guid.NewGuid().ToString("N"));

        public QubeXLWorkspaceTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // ToList copies the open forms first, because disposing a form removes it from
            // Application.OpenForms while that collection is being enumerated.
            foreach (var f in Application.OpenForms.OfType<frmQubeXLWorkSpace>().ToList())
                f.Dispose();
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        private static void QubeXLWorkspacePump()
        {
            // Pending window messages are processed twenty times over, so work queued by Show or
            // by a command has run before the asserts.
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        /// <summary>An object "Sales" holding a table "Orders" loaded from a CSV file written here.</summary>
        private Table QubeXLWorkspaceOrders(Model model)
        {
            var csv = Path.Combine(_dir, "orders.csv");
            // The file holds two rows, North 2 and South 3, separated by semicolons; every call
            // rewrites the same file in the test's folder.
            File.WriteAllText(csv, "region;qty\nNorth;2\nSouth;3\n");
            var sales = new QubeXLObject("Sales");
            model.Objects.Add(sales);
            var orders = new Table("Orders");
            sales.Tables.Add(orders);
            orders.LoadCsv(csv, ';');
            return orders;
        }

        [Fact]
        public void WorkspaceOpensAndShowsTheNodesOfItsModel()
        {
            using (var workspace = new frmQubeXLWorkSpace())
            {
                // The table is added to the workspace's model before Show, so it is already
                // present when the form loads.
                var orders = QubeXLWorkspaceOrders(workspace.Model);
                workspace.Show();
                QubeXLWorkspacePump();

                workspace.SelectItem(orders.Columns["qty"]);
                Assert.Same(orders.Columns["qty"], workspace.SelectedItem<Column>());
                // The column's table may sit directly above it in the tree or one level further
                // up, so either lookup is accepted.
                Assert.Same(orders, workspace.SelectedItemParent<Table>() ?? workspace.SelectedItemParentsParent<Table>());

                workspace.SelectItem(orders);
                Assert.Same(orders, workspace.SelectedItem<Table>());
                // The table holds the two CSV rows.
                Assert.Equal(2, workspace.SelectedItem<Table>().RowCount);
            }
        }

        [Fact]
        public void CaseInsensitiveRegexSearchKeepsItsEscapeClasses()
        {
            using (var workspace = new frmQubeXLWorkSpace())
            {
                var orders = QubeXLWorkspaceOrders(workspace.Model);
                workspace.Show();
                QubeXLWorkspacePump();

                // Letters only: a non-digit class that must not turn into a digit class when case is ignored.
                workspace.DoSearch(@"^\D+$", true, true);
                // Single fails unless exactly one search form is open; the using block disposes
                // that form afterwards.
                using (var search = Application.OpenForms.OfType<frmSearch>().Single())
                {
                    // resultsGrid is private, so reflection reads the field, then the grid's
                    // DataSource property, which holds the matching model items.
                    var grid = (Control)typeof(frmSearch).GetField("resultsGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(search);
                    var found = ((IEnumerable<IDependencyItem>)grid.GetType().GetProperty("DataSource").GetValue(grid)).ToList();
                    // Orders and region contain no digit, so they match ^\D+$ only as long as \D
                    // keeps its meaning when case is ignored.
                    Assert.Contains(orders, found);
                    Assert.Contains(orders.Columns["region"], found);
                }
            }
        }

        [Fact]
        public void TabSeparatedRowsPastedAfterASettingsSaveGiveATableOfThreeRows()
        {
            using (var workspace = new frmQubeXLWorkSpace())
            {
                // The new object has no tables, so the pasted table becomes its only table.
                var mine = new QubeXLObject("Mine");
                workspace.Model.Objects.Add(mine);
                workspace.Show();
                QubeXLWorkspacePump();
                // The workspace's settings saved before the clipboard separator is read, and read back as the next session reads them.
                BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.Save();
                BrireLix.QubeXL.Windows.Forms.Properties.Settings.Default.Reload();
                // A header row and three data rows, separated by tabs, each ending in a newline.
                Clipboard.SetText("pit\tqty\nA\t100\nB\t250\nC\t10\n");
                frmPasteTable answered = null;
                // ShowDialog runs its own message loop, so this handler fires on idle passes while
                // the paste dialog is open.
                EventHandler confirm = (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<frmPasteTable>().FirstOrDefault(f => f.Visible);
                    // Idle passes before the dialog is visible, and passes over a dialog already
                    // answered, are ignored.
                    if (dialog == null || dialog == answered)
                        return;
                    dialog.TableName = "Ore";
                    // Confirmed once; the dialog shown again after a failed paste is cancelled.
                    dialog.DialogResult = answered == null ? DialogResult.OK : DialogResult.Cancel;
                    answered = dialog;
                };
                // The handler is attached before the call, because the call blocks inside the
                // modal dialog until the handler sets its DialogResult.
                Application.Idle += confirm;
                // PasteFromClipboard is private and is invoked by reflection with a sender and
                // EventArgs; the menu item's Tag carries the object that receives the table.
                typeof(frmQubeXLWorkSpace).GetMethod("PasteFromClipboard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(workspace, new object[] { new DevExpress.Utils.Menu.DXMenuItem("Open Excel File") { Tag = mine }, EventArgs.Empty });
                // Detaching the handler keeps later idle passes from touching any dialogs.
                Application.Idle -= confirm;

                var ore = mine.Tables.Single();
                // Three rows, with the header excluded, and the columns pit and qty in clipboard
                // order.
                Assert.Equal(3, ore.RowCount);
                Assert.Equal(new[] { "pit", "qty" }, ore.Columns.Keys);
            }
        }

        /// <summary>A host made here: the viewer's scene manager (no scene: a scene needs the viewer's licence).</summary>
        private sealed class QubeXLWorkspaceHost : ISpatialUIHost
        {
            /// <summary>
            /// Besides this SceneManager, only BarManager, Addins and AddBarManagerCategory give
            /// new objects; the other members return null, false, OK or an empty string, or do
            /// nothing, and HostName keeps whatever is set.
            /// </summary>
            public SceneManager SceneManager { get; } = new SceneManager();
            /// <summary>
            /// Messages are answered with OK without showing anything, so no message box can block
            /// the test.
            /// </summary>
            public DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk) => DialogResult.OK;
            public DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Warning) => DialogResult.OK;
            public void SetProgressPercentage(int perc) { }
            public string HostName { get; set; }
            public ucLayerSet LayerControl => null;
            public BarManager BarManager { get; } = new BarManager();
            public DockManager DockManager => null;
            public object ExternalHost => null;
            public void StatusMessage(string text) { }
            public IList<AddinEntry> Addins { get; } = new List<AddinEntry>();
            public bool AddLayer(Layer layer, Layer associated = null, bool addUnder = false, bool prompt = true, bool addBottom = false) => false;
            public BarManagerCategory AddBarManagerCategory(string name) => new BarManagerCategory(name);
            public void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex) { }
            public Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top) => null;
            public BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script) => null;
            public BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public BarButtonItem AddSubItemButton(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public void AddItemToRibbonPage(string pageName, string groupName, BarItem item) { }
            public void AddItemToRibbonQuickToolbar(BarItem item) { }
            public void InsertItemToRibbonQuickToolbar(BarItem item, int position) { }
            public string LayoutRegistryKey => string.Empty;
        }

        [Fact]
        public void AddinCommandOpensOneWorkspaceWhoseTablesTheAddinServes()
        {
            // Only the host's SceneManager is used here, to run the command.
            var host = new QubeXLWorkspaceHost();
            var addin = new QubeXLAddin();
            var command = new OpenQubeXLCommand(addin);
            bool ended = false;
            // The flag lets the test check that the command has ended after opening the form.
            command.OnEnded += (s, e) => ended = true;

            // Setting CurrentCommand runs the command; the pump then lets the workspace it opened
            // finish loading.
            host.SceneManager.CurrentCommand = command;
            QubeXLWorkspacePump();

            // Exactly one workspace form must be open.
            var workspace = Application.OpenForms.OfType<frmQubeXLWorkSpace>().Single();
            Assert.True(ended);
            // A workspace opened through the add-in has a group named VusIntegrationStuff on its
            // first ribbon page.
            Assert.Contains(workspace.Ribbon.Pages[0].Groups.Cast<DevExpress.XtraBars.Ribbon.RibbonPageGroup>(), g => g.Name == "VusIntegrationStuff");

            var orders = QubeXLWorkspaceOrders(workspace.Model);
            // A table added to the workspace's model after the form has opened is found by the
            // add-in through its full name and listed among its tables.
            Assert.Same(orders, addin.LookupTable(orders.FullName()));
            Assert.Contains(orders, addin.Tables());

            // A second command on the same add-in must not open another workspace, so exactly one
            // form stays open.
            host.SceneManager.CurrentCommand = new OpenQubeXLCommand(addin);
            Assert.Single(Application.OpenForms.OfType<frmQubeXLWorkSpace>());
        }
    }
}
