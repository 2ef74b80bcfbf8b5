/*
 * Drives the free station screens, the degree text box and several report and import dialogs by
 * reflection. Tests type into private text and combo boxes as a user would, then call private
 * handlers such as Calculate directly. Calls that may raise modal message boxes run under a
 * WinForms timer that records each box's text and closes it, so the assertions on refusals can run
 * afterwards. Tests that change the shared application settings or the thread culture save the old
 * values and restore them in finally blocks, so later tests start from the same state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModeller.Controls;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>The free station screens, the angle box and the area report, Schuler means, annotate, plot grid and XYZ import screens.</summary>
    public class ControlsExportTests
    {
        /// <summary>
        /// Reads a non-public instance field by name from the runtime type; a wrong name makes
        /// GetField return null, so the call throws NullReferenceException, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        static T Field<T>(object owner, string name) where T : class
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Invokes a non-public instance method by name with args as its parameters; an overloaded
        /// name throws AmbiguousMatchException, and an exception inside the method arrives wrapped
        /// in TargetInvocationException, failing the test.
        /// </summary>
        static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>Records the text of each message box the screen shows and closes it (they are modal), so a refusal cannot hang the run.</summary>
        static System.Windows.Forms.Timer CloseMessageBoxes(System.Collections.Generic.List<string> shown)
        {
            // A WinForms timer ticks through the UI thread's message loop, and a modal message box
            // runs that loop, so the tick fires while the screen is blocked inside the box.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Forms are matched by type name, and ToList copies them first because closing a
                // form changes OpenForms while it is being enumerated.
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    // Prefers the message box form's private msgbox_text field and falls back to
                    // its caption when that field is absent.
                    shown.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) ?? f.Text);
                    f.Close();
                }
            };
            timer.Start();
            // Returned running, so the caller's using block stops and disposes it once the calls
            // that may show boxes have returned.
            return timer;
        }

        /// <summary>
        /// Adds pegs P1 and P2 to the container and builds the job from the same NewPeg values, so
        /// the job's targets are among the container's pegs; the job is assigned last, as a
        /// reopened job would be.
        /// </summary>
        static ucResection ResectionScreen(ScreensContainer container, Form form)
        {
            container.AddPegs(ScreensContainer.NewPeg("P1", 10, 0, 2), ScreensContainer.NewPeg("P2", -10, 0, 2));
            var screen = new ucResection();
            form.Controls.Add(screen);
            screen.SetContainer(container);
            form.Show();
            // Two pegs either side of a station at the origin, sighted level at 10 m, heights 0: a job as stored.
            var job = new ResectionJob { Peg1 = ScreensContainer.NewPeg("P1", 10, 0, 2), Peg2 = ScreensContainer.NewPeg("P2", -10, 0, 2),
                HAPeg1 = 30, VAPeg1 = 0, DistanceToPeg1 = 10, HAPeg2 = 210, VAPeg2 = 0, DistanceToPeg2 = 10,
                InstrumentHeight = 0, Peg1PrismHeight = 0, Peg2PrismHeight = 0 };
            // The second test looks up R1 in group G1 to prove that a refused save wrote nothing.
            job.NewPeg.Name = "R1";
            screen.Job = job;
            return screen;
        }

        /// <summary>
        /// A job loaded and recalculated as it stands must raise no message box. The expected "2"
        /// is the third value given to both pegs: with level sights and zero instrument and prism
        /// heights, the calculation adds nothing to it.
        /// </summary>
        [Fact]
        public void ResectionScreenRecalculatesAReopenedJobFromItsHeights()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = ResectionScreen(container, form);
                var shown = new System.Collections.Generic.List<string>();

                // Only boxes raised during Calculate are recorded, because the timer stops when
                // this using statement ends.
                using (CloseMessageBoxes(shown))
                    Call(screen, "Calculate");

                Assert.Empty(shown);
                Assert.Equal("2", Field<TextBox>(screen, "txtNewPegZ").Text);
            }
        }

        /// <summary>
        /// One good calculation is followed by three bad states. The screen must refuse to save a
        /// result that no longer matches its entries, and it must answer text that is no number, or
        /// an unknown target, with a message instead of an exception.
        /// </summary>
        [Fact]
        public void ResectionScreenRefusesBadEntriesAndStaleResults()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = ResectionScreen(container, form);
                var instHeight = Field<TextBox>(screen, "txtInstHeight");
                // Zeros are typed to match the job, so the first Calculate succeeds from the text
                // boxes' own values.
                instHeight.Text = "0";
                Field<TextBox>(screen, "txtPegPrismHeight1").Text = "0";
                Field<TextBox>(screen, "txtPegPrismHeight2").Text = "0";
                var shown = new System.Collections.Generic.List<string>();
                using (CloseMessageBoxes(shown))
                {
                    Call(screen, "Calculate");
                    Assert.Empty(shown);

                    // A required field blanked after a good calculation: the old result is not saved.
                    instHeight.Text = "";
                    Assert.False(screen.Save());
                    // Reloading the peg data shows whether Save wrote anything; R1 missing from
                    // group G1 means the store is unchanged.
                    container.LoadPegData();
                    Assert.Null(container.Data.Peg.FindByPegGroupCodePegID("G1", "R1"));

                    // Text that is no number, and a target that is no approved peg, are refused rather than thrown.
                    instHeight.Text = "abc";
                    Call(screen, "Calculate");
                    // Restored so that the next Calculate can fail only because of the unknown
                    // target.
                    instHeight.Text = "0";
                    Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cmbTarget1").Text = "NOPE";
                    Call(screen, "Calculate");
                }
                // Checked after the using block, once the timer has stopped and every box raised
                // has been recorded.
                Assert.Contains("This resection must be calculated before it can be saved", shown);
                Assert.Equal(3, shown.Count(s => s.StartsWith("Could not calculate")));
            }
        }

        /// <summary>
        /// Types the same direct distance into all three direct boxes and the same transit distance
        /// into all three transit boxes. For pegs 10 m across and 5 m above the station, the slant
        /// distance is sqrt(10² + 5²) = sqrt(125) ≈ 11.180.
        /// </summary>
        static ucTrilateration TrilaterationScreen(ScreensContainer container, Form form, double direct, double trans)
        {
            // Three pegs 10 m round a station 5 m below them.
            container.AddPegs(ScreensContainer.NewPeg("A", 10, 0, 0), ScreensContainer.NewPeg("B", -10, 0, 0), ScreensContainer.NewPeg("C", 0, 10, 0));
            var screen = new ucTrilateration();
            form.Controls.Add(screen);
            screen.SetContainer(container);
            form.Show();
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "ceRefPeg1").Text = "A";
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "ceRefPeg2").Text = "B";
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "ceRefPeg3").Text = "C";
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "ceWorkplace").Text = "W1";
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "ceType").Text = "T";
            Field<TextBox>(screen, "txtPeg").Text = "F1";
            foreach (var box in new[] { "txtDirectDistance1", "txtDirectDistance2", "txtDirectDistance3" })
                Field<TextBox>(screen, box).Text = direct.ToString("R");
            foreach (var box in new[] { "txtTransDistance1", "txtTransDistance2", "txtTransDistance3" })
                Field<TextBox>(screen, box).Text = trans.ToString("R");
            return screen;
        }

        /// <summary>
        /// Direct sqrt(125) ≈ 11.180 against transit 13 is a difference of about 1.82 m.
        /// Calculating twice must still leave exactly one "Tolerances Exceeded" line in the
        /// comments, not one line per calculation.
        /// </summary>
        [Fact]
        public void TrilaterationScreenNotesExceededTolerancesOnce()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                // The direct and the transit distances disagree by almost two metres.
                var screen = TrilaterationScreen(container, form, Math.Sqrt(125), 13);

                Call(screen, "HandleCalculateClicked");
                Call(screen, "HandleCalculateClicked");

                string comments = Field<TextBox>(screen, "txtSurveyorComments").Text;
                // Splitting on new lines and dropping empty entries lets Assert.Single count the
                // note as a whole line, whatever line breaks surround it.
                Assert.Single(comments.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries), l => l == "Tolerances Exceeded");
            }
        }

        /// <summary>
        /// Agreeing distances give a clean first calculation. A blanked distance must then block
        /// Save, and a distance that is no number or an unknown reference peg must be reported with
        /// a message rather than thrown.
        /// </summary>
        [Fact]
        public void TrilaterationScreenRefusesBadEntriesAndStaleResults()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = TrilaterationScreen(container, form, Math.Sqrt(125), Math.Sqrt(125));
                var distance = Field<TextBox>(screen, "txtDirectDistance1");
                var shown = new System.Collections.Generic.List<string>();
                using (CloseMessageBoxes(shown))
                {
                    Call(screen, "HandleCalculateClicked");
                    Assert.Empty(shown);

                    distance.Text = "";
                    Assert.False(screen.Save());
                    distance.Text = "abc";
                    Call(screen, "HandleCalculateClicked");
                    distance.Text = Math.Sqrt(125).ToString("R");
                    Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "ceRefPeg2").Text = "NOPE";
                    Call(screen, "HandleCalculateClicked");
                }
                Assert.Contains("Job not filled in completely", shown);
                Assert.Equal(3, shown.Count(s => s == "Some Data is missing or incorrect"));
                // Reloading shows that F1 was never written to group G1 by the refused save.
                container.LoadPegData();
                Assert.Null(container.Data.Peg.FindByPegGroupCodePegID("G1", "F1"));
            }
        }

        /// <summary>
        /// Switching a huge decimal to degrees, minutes and seconds must finish within five
        /// seconds. Decimal entry must also read and write with a point under German culture, whose
        /// decimal mark is a comma.
        /// </summary>
        [Fact]
        public void DegreeTextBoxReadsDecimalsAndHugeAnglesWhateverTheCulture()
        {
            // Switching a huge decimal entry to degrees finishes instead of spinning.
            var huge = Task.Run(() =>
            {
                var box = new DegreeTextBox();
                box.SetUseDms(false);
                box.Text = "100000000000000000000";
                box.SetUseDms(true);
                return box.Text;
            });
            // The conversion runs on a pool thread, so a loop that never ends fails this Wait
            // after 5000 ms instead of hanging the run; the resulting text is not checked.
            Assert.True(huge.Wait(5000));

            var culture = Thread.CurrentThread.CurrentCulture;
            // The culture is set on this thread only; the pool task above has already finished.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var box = new DegreeTextBox();
                box.SetUseDms(false);
                // The box takes only '.' as typed decimal mark: it means the decimal mark, and is written back.
                box.Text = "12.5";
                Assert.Equal(12.5, box.GetValue());
                box.SetValue(2.5);
                // SetValue writes two decimals with a point, so 2.5 becomes "2.50" even under
                // de-DE.
                Assert.Equal("2.50", box.Text);
            }
            finally
            {
                // Restored in finally so that a failed assertion cannot leave later tests running
                // under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// In both the degrees-minutes-seconds mode and the decimal mode, typing '-' with the caret
        /// at the start must negate the value and raise ValueChanged exactly once.
        /// </summary>
        [Fact]
        public void DegreeTextBoxReportsASignToggle()
        {
            using (var form = new Form())
            {
                var box = new DegreeTextBox();
                form.Controls.Add(box);
                form.Show();
                foreach (bool dms in new[] { true, false })
                {
                    box.SetUseDms(dms);
                    box.SetValue(12.5);
                    box.Select(0, 0);
                    int changes = 0;
                    EventHandler count = (s, e) => changes++;
                    // The handler is attached after SetValue, so the setter's own change is not
                    // counted, and it is removed before the next pass sets a value again.
                    box.AddValueChanged(count);
                    // 0x0102 is the Win32 WM_CHAR message with '-' as its character. Sending it
                    // through WndProc by reflection delivers the keystroke without a real
                    // keyboard, and it needs the handle that showing the form created.
                    var args = new object[] { Message.Create(box.Handle, 0x0102, new IntPtr('-'), IntPtr.Zero) };
                    typeof(DegreeTextBox).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, args);
                    box.RemoveValueChanged(count);

                    Assert.Equal(-12.5, box.GetValue());
                    Assert.Equal(1, changes);
                }
            }
        }

        /// <summary>
        /// In the DevExpress grid, a VisibleIndex below zero means the column is hidden; the
        /// column's field name is passed as the message, so a failure names the hidden column.
        /// </summary>
        [Fact]
        public void SchulerMeansScreenOpensWithItsDataColumnsShown()
        {
            using (var screen = new ucCalculateSchulerMeans())
            {
                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(screen, "gridView");

                Assert.All(view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>(), c => Assert.True(c.VisibleIndex >= 0, c.FieldName));
            }
        }

        /// <summary>
        /// LastAreaReportFixedHeight is a saved, shared setting, so it is forced to false for the
        /// constructor to read and then restored in finally.
        /// </summary>
        [Fact]
        public void AreaReportScreenStartsWithOnlyTheHeightLayerWhenHeightIsNotFixed()
        {
            var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
            bool fixedHeight = settings.LastAreaReportFixedHeight;
            settings.LastAreaReportFixedHeight = false;
            try
            {
                using (var screen = new ucAreaReport())
                {
                    Assert.False(Field<NumericUpDown>(screen, "txtHeight").Enabled);
                    Assert.True(Field<ComboBox>(screen, "txtHeightLayer").Enabled);

                    // Copying from the options tab, which lists no rows, copies nothing.
                    var tabs = Field<TabControl>(screen, "tabPages");
                    tabs.SelectedTab = Field<TabPage>(screen, "tabOptions");
                    // With the options tab selected and a null sender, the copy handler must
                    // return without throwing.
                    Call(screen, "printResults_Click", null, EventArgs.Empty);
                }
            }
            finally
            {
                settings.LastAreaReportFixedHeight = fixedHeight;
            }
        }

        /// <summary>
        /// With both AnnotationLayer and SurfaceCreationLayer saved, and Surfaces added first, the
        /// dialog must preselect the annotation layer, Labels.
        /// </summary>
        [Fact]
        public void AnnotateDialogOffersTheSavedAnnotationLayer()
        {
            var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
            string annotation = settings.AnnotationLayer, surface = settings.SurfaceCreationLayer;
            settings.AnnotationLayer = "Labels";
            settings.SurfaceCreationLayer = "Surfaces";
            try
            {
                // The viewer's GAL on a test host and scene manager gives the dialog real layers
                // to list.
                IGraphics graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(new BrireLix.Spatial.VU.SceneManager()));
                graphics.Layers.AddLayer("Surfaces");
                graphics.Layers.AddLayer("Labels");
                using (var dialog = new frmAnnotateItems())
                {
                    dialog.SetLayers(graphics);

                    Assert.Equal("Labels", dialog.Layer);
                }
            }
            finally
            {
                settings.AnnotationLayer = annotation;
                settings.SurfaceCreationLayer = surface;
            }
        }

        /// <summary>
        /// With 10 m intervals, the multiples of 10 inside an area from x -25 to 5 are -20, -10 and
        /// 0; -30 and 10 fall outside it. The test checks that exactly these three vertical lines
        /// are drawn.
        /// </summary>
        [Fact]
        public void PlotGridDrawsTheFirstVerticalLineOfAnAreaLeftOfTheOrigin()
        {
            var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
            double xInterval = settings.PlotGridXInterval, yInterval = settings.PlotGridYInterval;
            bool textShow = settings.PlotGridTextShow;
            string layer = settings.PlotGridLayer;
            settings.PlotGridXInterval = 10;
            settings.PlotGridYInterval = 10;
            // Text is turned off so that no grid labels are drawn into the Grid layer.
            settings.PlotGridTextShow = false;
            settings.PlotGridLayer = "Grid";
            try
            {
                IGraphics graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(new BrireLix.Spatial.VU.SceneManager()));
                using (var dialog = new frmPlotGridParameters(graphics))
                {
                    // An area from x -25 to 5: its vertical grid lines stand at -20, -10 and 0.
                    var ring = new BrireLix.Spatial.SqlServer.LineString(new BrireLix.Spatial.SqlServer.SPoint2D(-25, 0), new BrireLix.Spatial.SqlServer.SPoint2D(5, 0),
                        new BrireLix.Spatial.SqlServer.SPoint2D(5, 30), new BrireLix.Spatial.SqlServer.SPoint2D(-25, 30), new BrireLix.Spatial.SqlServer.SPoint2D(-25, 0));
                    // PlotGrid is called directly with the graphics and the area polygon,
                    // bypassing the dialog's own buttons.
                    Call(dialog, "PlotGrid", graphics, new BrireLix.Spatial.SqlServer.Polygon(ring));
                }

                // Vertical lines are the elements whose bounds have no width and more than 1 unit
                // of height; horizontal lines drop out because their bounds have no height.
                var vertical = graphics.GetElementsInLayer(graphics.GetGraphicsLayer("Grid")).Select(e => e.AsGeometry().Bounds()).Where(b => b.Width() < 1e-6 && b.Height() > 1);
                // Rounding to six places absorbs floating error, and sorting makes the check
                // independent of the order in which lines are drawn.
                Assert.Equal(new[] { -20.0, -10.0, 0.0 }, vertical.Select(b => Math.Round(b.Lower.X, 6)).OrderBy(x => x).ToArray());
            }
            finally
            {
                settings.PlotGridXInterval = xInterval;
                settings.PlotGridYInterval = yInterval;
                settings.PlotGridTextShow = textShow;
                settings.PlotGridLayer = layer;
            }
        }

        /// <summary>
        /// Reading AllPoints must parse both lines and close the file. Opening the file with
        /// FileShare.None while the dialog is still alive succeeds only if no handle is left open
        /// on it.
        /// </summary>
        [Fact]
        public void XyzImportReleasesTheFileOnceItsPointsAreRead()
        {
            // A GUID in the name keeps parallel or repeated runs off each other's files.
            string file = Path.Combine(Path.GetTempPath(), "xyz-" + Guid.NewGuid().ToString("N") + ".xyz");
            File.WriteAllText(file, "1 2 3\r\n4 5 6\r\n");
            try
            {
                using (var dialog = new frmImportXyz { FileName = file, CartesianCoordinates = true })
                {
                    // The third column of each line is read as Z, so the lines "1 2 3" and "4 5 6"
                    // give 3 and 6.
                    Assert.Equal(new[] { 3.0, 6.0 }, dialog.AllPoints.Select(p => p.Z).ToArray());

                    using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                }
            }
            finally
            {
                // Deleted in finally, so the temporary file is removed even when an assertion
                // fails.
                File.Delete(file);
            }
        }
    }
}
