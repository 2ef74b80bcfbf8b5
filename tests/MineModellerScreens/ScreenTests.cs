/*
 * Runs single Mine Modeller screens and functions against a test container and checks what they
 * store, compute, draw or write. Field and Call reach private controls and handlers by reflection.
 * While a call runs, CloseMessageBoxes closes and records message boxes, since they are modal.
 * PolarPegScreen sets up the polar peg screen that the saving and refusing tests share. The key
 * request test starts a local service that refuses requests and runs the request form in a
 * separate application domain, passing its inputs and results through domain data.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;

namespace BrireLix.Tests.MineModellerScreens
{
    public class ScreenTests
    {
        static T Field<T>(object owner, string name) where T : class
        {
            // A wrong name makes GetField return null and the cast call throw, so a renamed
            // control fails the test at once.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static void Call(object owner, string name, params object[] args)
        {
            // Only non-public instance methods are found. The arguments must match the method's
            // parameters: a null sender and EventArgs.Empty for the handlers here, and none for
            // Calculate.
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>Closes each message box the screen shows (they are modal), so a refusal cannot hang the run.</summary>
        static Timer CloseMessageBoxes(System.Collections.Generic.List<string> shown)
        {
            // A WinForms timer ticks on the UI thread while a modal box pumps its own message
            // loop, and that is when the boxes are found and closed.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Open forms are copied with ToList before closing, because closing a form changes
                // the collection.
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    shown.Add(f.Text);
                    f.Close();
                }
            };
            timer.Start();
            // The timer is returned already started. Disposing it, as the callers' using blocks
            // do, stops it once the call is done.
            return timer;
        }

        static ucPolarPegCreate PolarPegScreen(ScreensContainer container, Form form, string newPegName)
        {
            // The setup peg S is stored in the database and is also given to the job, so the
            // screen finds it there.
            container.AddPegs(ScreensContainer.NewPeg("S", 1000, 2000, 100));
            var screen = new ucPolarPegCreate();
            form.Controls.Add(screen);
            screen.SetContainer(container);
            form.Show();
            var job = new PolarPegJob();
            // The new peg is measured from S with HA 90, VA 90, SD 10 and the two heights. The
            // name comes from the caller, so an empty one can be tried.
            job.List.Add(new PolarPegItem { SetupPeg = ScreensContainer.NewPeg("S", 1000, 2000, 100), NewPegName = newPegName, HA = 90, VA = 90, SD = 10, InstrumentHeight = 1.5, ReflectorHeight = 1.2 });
            screen.Job = job;
            // Workplace and peg type are chosen as a user would choose them before saving.
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cb_Workplace").SelectedItem = "W1";
            Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cb_PegType").SelectedItem = "T";
            return screen;
        }

        [Fact]
        public void PolarPegScreenStoresTheNewPegThroughTheBll()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = PolarPegScreen(container, form, "N");

                // int_Save is the private save handler, called here with a null sender.
                Call(screen, "int_Save", null, EventArgs.Empty);

                container.LoadPegData();
                var stored = container.Data.Peg.FindByPegGroupCodePegID("G1", "N");
                Assert.NotNull(stored);
                // Against S at (1000 2000 100), the stored peg's X is 10 less, Y is unchanged and
                // Z is 2.7 higher.
                Assert.Equal(990, stored.X, 6);
                Assert.Equal(2000, stored.Y, 6);
                Assert.Equal(102.7, stored.Z, 3);
                // The new peg takes S as its backsight.
                Assert.Equal("S", stored.BackSightPegID);
                Assert.Equal(2, container.Data.PegJob.Rows.Count);
            }
        }

        [Fact]
        public void PolarPegScreenRefusesAnEmptyPegName()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = PolarPegScreen(container, form, "");
                var shown = new System.Collections.Generic.List<string>();

                // The using block disposes the timer as soon as the save returns.
                using (CloseMessageBoxes(shown))
                    Call(screen, "int_Save", null, EventArgs.Empty);

                // Refused before anything is stored: only the setup peg stands, and the job got no id.
                container.LoadPegData();
                Assert.Single(container.Data.Peg.Rows);
                Assert.Null(screen.Job.JobID);
            }
        }

        [Fact]
        public void PegScreenStoresAndApprovesTheTypedPegs()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = new ucPegEditCreate();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                screen.List = new PegList { ScreensContainer.NewPeg("P9", 5, 6, 7) };
                Field<CheckBox>(screen, "chk_peg_safe").Checked = true; // its workplace W1 is new: added with the peg
                var shown = new System.Collections.Generic.List<string>();

                using (CloseMessageBoxes(shown))
                    Call(screen, "btn_save_Click", null, EventArgs.Empty);

                // No message box appeared during the save.
                Assert.Empty(shown);
                container.LoadPegData();
                var stored = container.Data.Peg.FindByPegGroupCodePegID("G1", "P9");
                Assert.Equal(6, stored.Y, 6);
                // The peg's job row was approved during the save, so its ApprovedBy is filled.
                Assert.False(string.IsNullOrEmpty(container.Data.PegJob.FindByJobID(stored.JobID).ApprovedBy));
            }
        }

        [Fact]
        public void ResectionScreenComputesTheNewPegFromTwoStoredPegs()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                // The pegs are 20 apart on the X axis, both with Z 2.
                container.AddPegs(ScreensContainer.NewPeg("P1", 10, 0, 2), ScreensContainer.NewPeg("P2", -10, 0, 2));
                var screen = new BrireLix.Survey.MineModeller.Controls.ucResection();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                // Two pegs either side of a station at the origin, sighted level at 10 m.
                screen.Job = new ResectionJob { Peg1 = ScreensContainer.NewPeg("P1", 10, 0, 2), Peg2 = ScreensContainer.NewPeg("P2", -10, 0, 2),
                    HAPeg1 = 30, VAPeg1 = 0, DistanceToPeg1 = 10, HAPeg2 = 210, VAPeg2 = 0, DistanceToPeg2 = 10 };
                // After the name is set, the job is assigned to itself so the setter runs again
                // and the screen reads the job afresh.
                screen.Job.NewPeg.Name = "R1";
                screen.Job = screen.Job;
                // Zero instrument and prism heights keep the new peg at the pegs' own level.
                Field<TextBox>(screen, "txtInstHeight").Text = "0";
                Field<TextBox>(screen, "txtPegPrismHeight1").Text = "0";
                Field<TextBox>(screen, "txtPegPrismHeight2").Text = "0";

                Call(screen, "Calculate");

                // Both pegs are 10 from the station and 20 from each other, so the station can
                // only be their midpoint, the origin. With zero heights and level sights, its Z is
                // their 2.
                Assert.Equal("0", Field<TextBox>(screen, "txtNewPegX").Text);
                Assert.Equal("0", Field<TextBox>(screen, "txtNewPegY").Text);
                Assert.Equal("2", Field<TextBox>(screen, "txtNewPegZ").Text);
                // The first peg becomes the new peg's backsight.
                Assert.Equal("P1", screen.Job.NewPeg.BacksightPegID);
            }
        }

        [Fact]
        public void TraverseScreenSpreadsTheMisclosureAndDrawsBothLines()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                // A closed traverse A -> B -> C, whose last station C is found 0.4 m east of A where it should close.
                container.AddPegs(ScreensContainer.NewPeg("A", 1000, 2000, 100), ScreensContainer.NewPeg("B", 1030, 2040, 100), ScreensContainer.NewPeg("C", 1000.4, 2000, 100));
                var manager = new BrireLix.Spatial.VU.SceneManager();
                // The graphics run on a scene manager whose work layer is read back below.
                container.Graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(manager));
                var screen = new ucTraverse();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                // Three legs of a closed traverse are created, and their pegs are chosen next in
                // the grid.
                var job = new TraverseJob { Closed = true };
                for (int i = 0; i < 3; i++)
                    job.Legs.AddNew();
                screen.Traverse = job;
                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(screen, "legsView");
                var toPeg = Field<DevExpress.XtraGrid.Columns.GridColumn>(screen, "colToPeg");

                // As the surveyor picks each leg's to-peg in the grid.
                view.SetRowCellValue(0, toPeg, "A");
                view.SetRowCellValue(1, toPeg, "B");
                view.SetRowCellValue(2, toPeg, "C");

                // A to B is √(30² + 40²) = 50.
                Assert.Equal(50, job.Legs[0].HD.Value, 6);
                Assert.Equal("A", job.Legs[1].SetupJob.BackSightPeg.Name);
                // Bowditch: B moves by its share of the length (50 of 99.76 m), C all the way back onto A (the store keeps ~4 decimals).
                double share = 50 / (50 + Math.Sqrt(29.6 * 29.6 + 40 * 40));
                // With B to C √(29.6² + 40²) ≈ 49.76, share ≈ 50 / 99.76 ≈ 0.501. So B moves west
                // by about 0.2, to X ≈ 1029.80.
                Assert.Equal(1030 - 0.4 * share, job.Legs[1].CorrectedX, 4);
                Assert.Equal(1000, job.Legs[2].CorrectedX, 6);
                // The screen shows the measured line (red) and the corrected line (green) on the graphics, each drawn once.
                var lines = manager.WorkLayer.AllGeometries.Cast<BrireLix.Spatial.SqlServer.LineStringZ>().ToList();
                // Exactly two lines means neither line was drawn twice while the three grid edits
                // came in.
                Assert.Equal(2, lines.Count);
                // The measured line ends at C's stored X of 1000.4. The corrected line ends back
                // on A's 1000, with B moved as traced above.
                Assert.Equal(1000.4, lines[0][lines[0].NumPoints() - 1].X, 4);
                Assert.Equal(1000, lines[1][lines[1].NumPoints() - 1].X, 6);
                Assert.Equal(1030 - 0.4 * share, lines[1][1].X, 4);
            }
        }

        [Fact]
        public void StoredTemplateIsFoundByNameAndFilledFromAJob()
        {
            using (var container = new ScreensContainer(false))
            {
                // A sample Word document made for JoinJob is saved as DOCX bytes and stored in the
                // template table under the name Join.
                var stream = new MemoryStream();
                BrireLix.Survey.TemplateManager.TemplateFiller.GetSampleDoc(typeof(JoinJob)).Save(stream, Syncfusion.DocIO.FormatType.Docx);
                var row = container.Data.Template.NewTemplateRow();
                row.Name = "Join";
                row.Document = stream.ToArray();
                container.Data.Template.AddTemplateRow(row);

                // GetTemplate looks the row up by name, and an unknown name gives null.
                var doc = TemplateFunctions.GetTemplate(container, "Join");
                // The filled text is checked for the surveyor value that the job carries.
                string text = new BrireLix.Survey.TemplateManager.TemplateFiller(doc).GetRtfText(new JoinJob { Surveyor = "ann" });

                Assert.Contains("ann", text);
                Assert.Contains("Surveyor", TemplateFunctions.GetTemplateVariables(container, "Join"));
                Assert.Null(TemplateFunctions.GetTemplate(container, "no such template"));
            }
        }

        [Fact]
        public void CsvExportWritesTheSelectedPegsWithTheirBacksights()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var a = ScreensContainer.NewPeg("A", 100, 200, 50);
                var b = ScreensContainer.NewPeg("B", 110, 200, 50);
                // Each peg names the one before it as backsight: C names B, and B names A.
                b.BacksightPegID = "A";
                var c = ScreensContainer.NewPeg("C", 120, 200, 50);
                c.BacksightPegID = "B";
                container.AddPegs(a, b, c);
                var grid = new DevExpress.XtraGrid.GridControl { Dock = DockStyle.Fill };
                var view = new DevExpress.XtraGrid.Views.Grid.GridView();
                grid.MainView = view;
                form.Controls.Add(grid);
                grid.DataSource = container.Data.Peg;
                form.Show();
                view.PopulateColumns();
                // Only C is selected, so any other row in the file comes from the backsight chain.
                view.ClearSelection();
                for (int i = 0; i < view.RowCount; i++)
                    if (((BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow)view.GetDataRow(i)).PegID == "C")
                        view.SelectRow(i);
                // A unique file name in the temp folder keeps runs apart, and the finally block
                // deletes the file.
                string file = Path.Combine(Path.GetTempPath(), "mms-" + Guid.NewGuid().ToString("N") + ".csv");
                try
                {
                    Export.ExportToCsv(view, new[] { "PegID", "X" }, true, ",", file, false, 1);

                    // Quotes are stripped, so the check does not depend on whether the exporter
                    // quotes its values.
                    var lines = File.ReadAllLines(file).Select(l => l.Replace("\"", "")).ToArray();
                    // C comes with B, which it names as backsight, but not with A, which only B
                    // names.
                    Assert.Equal(new[] { "PegID,X", "C,120", "B,110" }, lines);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void KeyRequestIsRefusedByTheLicenceServer()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped at
            // once so the refusing service can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/RequestService.svc/";
            listener.Stop();
            // The refusing service answers at that address for as long as the domain runs.
            using (new LicenseRequestService.RefusingRequestService(url))
            {
                // The new domain takes the current domain's setup, so it has the same base
                // directory and configuration.
                var domain = AppDomain.CreateDomain("MineModellerKeyRequest", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    // Objects are not shared between domains, so the URL goes in and the results
                    // come out as domain data.
                    domain.SetData("url", url);
                    // DoCallBack runs RequestKey inside the new domain and returns when it
                    // finishes.
                    domain.DoCallBack(RequestKey);
                    Assert.Equal("Abort", domain.GetData("result"));
                    Assert.True(string.IsNullOrEmpty((string)domain.GetData("key")));
                    Assert.False(string.IsNullOrEmpty((string)domain.GetData("error")));
                }
                finally
                {
                    // The domain is unloaded in finally, so it goes away even when an assertion
                    // fails.
                    AppDomain.Unload(domain);
                }
            }
        }

        /// <summary>
        /// Runs the key request form in the domain it is called in, against the licence server the domain's "url" names.
        /// Mono's WCF client, once it has failed to open a WSHttpBinding channel, leaves SQLite files of the process locked,
        /// so the test runs it in a domain of its own.
        /// </summary>
        static void RequestKey()
        {
            var domain = AppDomain.CurrentDomain;
            // The address is set in the settings before the form is made.
            BrireLix.Survey.MineModeller.Properties.Settings.Default.LicenseServerURL = (string)domain.GetData("url");
            using (var form = new KeyRequestForm("MineModeller"))
            {
                form.Show(); // its Load asks the service for a key; the answer closes the form with the outcome
                // The loop waits at most 30 seconds for an answer and pumps messages so the form's
                // Load and the reply can run.
                var until = DateTime.Now.AddSeconds(30);
                while (form.DialogResult == DialogResult.None && DateTime.Now < until)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                // The outcome is stored as text, and the key and error message as strings, for the
                // calling domain to read.
                domain.SetData("result", form.DialogResult.ToString());
                domain.SetData("key", form.GetLicenseKey());
                domain.SetData("error", form.GetErrorMessage());
            }
        }
    }
}
