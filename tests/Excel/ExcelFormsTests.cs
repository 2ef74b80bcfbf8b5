/*
 * Drives the add-in's task pane host and two of its forms. The host holds one user control and
 * moves it between a custom task pane and a floating HostForm as CurrentViewType changes. Handlers
 * of BeforeViewChanged can veto a change through their ref flag. GetXML and SetProperties carry
 * the view, dock position and width from one host to another. The other tests check the expiry
 * warning's text and that the colour dialog's choice outlives the form through the add-in's
 * settings.
 */
using System.Windows.Forms;
using BrireLix.OfficeTools;
using Microsoft.Office.Tools;
using SpatialXL;
using Xunit;
using Office = Microsoft.Office.Core;

namespace BrireLix.Tests.Excel
{
    /// <summary>The Excel tests that create WinForms forms run one at a time, apart from other tests.</summary>
    [CollectionDefinition("ExcelWinForms", DisableParallelization = true)]
    public class ExcelWinFormsCollection { }

    [Collection("ExcelWinForms")]
    public class ExcelFormsTests
    {
        [Fact]
        public void HostedControlMovesBetweenThePaneAndTheFloatingWindow()
        {
            // Each test owns its pane collection and disposes it in finally, so it is released
            // even when an assertion fails.
            var panes = new CustomTaskPaneCollection();
            var map = new UserControl();
            var host = TaskPaneHost.CreateTaskPaneHost("SpatialXL", map, panes, null, "SpatialXL - Book1");
            try
            {
                // Going floating reparents the control onto a HostForm and hides the task pane, so
                // the control is shown in one place at a time.
                host.CurrentViewType = TaskPaneHost.ViewType.Floating;
                Assert.IsType<HostForm>(map.Parent);
                Assert.False(host.TaskPane.Visible);

                bool cancel = true;
                // The handler copies the captured variable into the ref flag, so flipping cancel
                // later changes its answer without a second subscription; while it is true, the
                // request to dock is refused and the control stays on the HostForm.
                host.BeforeViewChanged += (TaskPaneHost.ViewType v, ref bool c) => c = cancel;
                host.CurrentViewType = TaskPaneHost.ViewType.Docked;
                Assert.IsType<HostForm>(map.Parent);

                cancel = false;
                // With cancel false, ShowTaskPane moves the control back into a ucTaskPane, shows
                // the pane and reports the view as Pane rather than Docked.
                host.ShowTaskPane();
                Assert.IsType<ucTaskPane>(map.Parent);
                Assert.True(host.TaskPane.Visible);
                Assert.Equal(TaskPaneHost.ViewType.Pane, host.CurrentViewType);
            }
            finally
            {
                panes.Dispose();
            }
        }

        [Fact]
        public void CancelledViewChangeKeepsTheViewThatIsShown()
        {
            var panes = new CustomTaskPaneCollection();
            var host = TaskPaneHost.CreateTaskPaneHost("SpatialXL", new UserControl(), panes, null);
            try
            {
                host.ShowWindow();
                // The view is already Window when the veto is added, so the switch to the pane is
                // blocked and both CurrentViewType and the XML from GetXML still name Window.
                host.BeforeViewChanged += (TaskPaneHost.ViewType v, ref bool c) => c = true;
                host.ShowTaskPane();

                Assert.Equal(TaskPaneHost.ViewType.Window, host.CurrentViewType);
                Assert.Contains("currentWindow=\"Window\"", host.GetXML());
            }
            finally
            {
                panes.Dispose();
            }
        }

        [Fact]
        public void PaneLayoutSavedAsXmlRestoresViewDockAndSize()
        {
            var panes = new CustomTaskPaneCollection();
            var saved = TaskPaneHost.CreateTaskPaneHost("SpatialXL", new UserControl(), panes, null);
            var restored = TaskPaneHost.CreateTaskPaneHost("SpatialXL", new UserControl(), panes, null);
            try
            {
                // Dock position, width and view are set on one host and read back from a second
                // host made separately, so they travel through the XML text; AppName comes from
                // the second host's own creation.
                saved.TaskPane.DockPosition = Office.MsoCTPDockPosition.msoCTPDockPositionLeft;
                saved.TaskPane.Width = 420;
                saved.CurrentViewType = TaskPaneHost.ViewType.Floating;
                string xml = saved.GetXML();

                restored.SetProperties(xml);

                Assert.Equal(TaskPaneHost.ViewType.Floating, restored.CurrentViewType);
                Assert.Equal(Office.MsoCTPDockPosition.msoCTPDockPositionLeft, restored.TaskPane.DockPosition);
                Assert.Equal(420, restored.TaskPane.Width);
                Assert.Equal("SpatialXL", restored.AppName);
            }
            finally
            {
                panes.Dispose();
            }
        }

        [Fact]
        public void ExpiryWarningShowsTheDaysLeft()
        {
            // ExpiryDays is set before Show, and the label is expected to carry the number 12 once
            // the form is shown.
            using (var form = new frmWarnExpiry { ExpiryDays = 12 })
            {
                form.Show();
                Assert.Equal("Your SpatialXL License will expire in 12 days.", form.Controls.Find("lblMessage", true)[0].Text);
            }
        }

        [Fact]
        public void ColourChosenForExcelIsRememberedForTheNextTime()
        {
            var settings = global::SpatialXL.Properties.Settings.Default;
            // Both remembered settings are saved here and put back in finally, because the dialog
            // writes them and they would otherwise carry over into later runs.
            var (colour, none) = (settings.LastColourInExcel, settings.LastColourInExcelNone);
            try
            {
                using (var form = new frmColourSelectedInExcel())
                {
                    form.Show();
                    var text = (CheckBox)form.Controls.Find("chkColourText", true)[0];
                    var back = (CheckBox)form.Controls.Find("chkColourBackground", true)[0];
                    // Ticking both boxes leaves only the background ticked: the two areas exclude
                    // each other and the later tick wins.
                    text.Checked = true;
                    back.Checked = true;
                    Assert.False(text.Checked);
                    Assert.Equal(frmColourSelectedInExcel.ColourAreaEnum.Background, form.ColourArea);

                    form.ColourToSet = System.Drawing.Color.Red;
                    ((Button)form.Controls.Find("cmdSelect", true)[0]).PerformClick();
                    // Clicking Select closes the dialog with OK and stores the colour, so the next
                    // dialog starts from red while its own result is still Cancel.
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                using (var next = new frmColourSelectedInExcel())
                {
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), next.ColourToSet.ToArgb());
                    Assert.Equal(DialogResult.Cancel, next.DialogResult);
                }
            }
            finally
            {
                settings.LastColourInExcel = colour;
                settings.LastColourInExcelNone = none;
            }
        }
    }
}
