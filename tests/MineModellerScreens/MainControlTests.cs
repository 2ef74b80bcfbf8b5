/*
 * Drives the main control and the main window against a SQLite Mine Modeller database that the
 * test builds, and reaches that database only through the program's settings. WithMainControl
 * points the settings' DAL and connection string at the test database. It then hosts ucMain on a
 * form, loads its metadata, chooses group G1 and hands the control to a test, putting both
 * settings back afterwards. Private fields are read through MainField. While a test runs, a
 * WinForms timer closes any message box, because these boxes are modal and would otherwise wait
 * for a click.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>
    /// The main control (ucMain) on a SQLite Mine Modeller database made in the test: it reaches the database through its
    /// settings (DAL name and connection string), as the program does.
    /// </summary>
    [Collection("WinForms")]
    public class MainControlTests
    {
        /// <summary>
        /// Holds the title and string fields of each message box the closer timer caught during the
        /// current test, in the order they were closed.
        /// </summary>
        readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        static object MainField(object owner, string name)
        {
            // Reads a private instance field by name. A misspelt name makes GetField return null
            // and the GetValue call throw, so the test fails at once.
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Opens ucMain on the container's database, chooses group G1 and restores the settings afterwards.</summary>
        void WithMainControl(ScreensContainer db, Action<ucMain> test)
        {
            var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
            // The current values are kept so the finally block can put them back even when the
            // test fails.
            string dal = settings.DAL, connection = settings.ConnectionString;
            settings.DAL = new SQLiteDataAccess().Description;
            settings.ConnectionString = db.ConnectionString;
            try
            {
                // The control is placed on a form that is shown, so it gets a handle and lays
                // itself out as it would in the program.
                using (var form = new Form())
                using (var closer = new Timer { Interval = 100 })
                {
                    // A message box is modal: each one is recorded and closed, so a refusal cannot hang the run.
                    closer.Tick += (s, e) =>
                    {
                        // ToList copies the open forms first, because closing a form changes
                        // Application.OpenForms during the loop.
                        foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                        {
                            // A message box keeps its text in private string fields, so every such
                            // field is joined into the record.
                            Messages.Add(box.Text + ": " + string.Join(" ", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
                            box.Close();
                        }
                    };
                    // This WinForms timer ticks on the UI thread, so it runs only while a message
                    // loop pumps, and a modal message box runs its own loop.
                    closer.Start();
                    var main = new ucMain { Dock = DockStyle.Fill, AppName = "Mine Modeller" };
                    form.Controls.Add(main);
                    form.Show();
                    // Metadata is loaded first so the groups from the test database are known
                    // before one is chosen.
                    main.LoadMetaData();
                    main.CurrentGroup = "G1";
                    test(main);
                }
            }
            finally
            {
                settings.DAL = dal;
                settings.ConnectionString = connection;
            }
        }

        [Fact]
        public void MainControlListsThePegsOfTheChosenGroup()
        {
            using (var db = new ScreensContainer())
            {
                // The two pegs lie 10 apart in X in the container's group G1, with arguments given
                // as name, X, Y and Z.
                db.AddPegs(ScreensContainer.NewPeg("A", 100, 200, 50), ScreensContainer.NewPeg("B", 110, 200, 50));

                WithMainControl(db, main =>
                {
                    var pegs = (ucPegs)MainField(main, "peg1");
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)MainField(pegs, "gridView");
                    Assert.Equal("G1", main.CurrentGroup);
                    // The test does not rely on the grid's row order: the peg IDs are sorted
                    // before the comparison.
                    Assert.Equal(new[] { "A", "B" }, Enumerable.Range(0, view.RowCount)
                        .Select(i => ((MineModellerData.PegRow)view.GetDataRow(i)).PegID).OrderBy(n => n).ToArray());
                });
            }
        }

        [Fact]
        public void QuitAnsweredYesToSaveStoresTheChangesAndClosesTheWindow()
        {
            var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
            string dal = settings.DAL, connection = settings.ConnectionString;
            using (var db = new ScreensContainer())
            using (var yes = new Timer { Interval = 100 })
            {
                settings.DAL = new SQLiteDataAccess().Description;
                settings.ConnectionString = db.ConnectionString;
                try
                {
                    // The window is created only after the settings point at the test database.
                    var form = new frmMain(null);
                    form.Show();
                    ((Timer)MainField(form, "m_Timer")).Stop(); // the deferred start-up load is not needed here
                    var main = (ucMain)MainField(form, "ucMain");
                    main.LoadMetaData();
                    // The new group row exists only in memory, so only the save offered on quit
                    // can write it to the database.
                    var group = main.Data.PegGroup.NewPegGroupRow();
                    group.PegGroupCode = "G2";
                    group.PegGroupName = "Level 2";
                    main.Data.PegGroup.AddPegGroupRow(group);
                    // Exit is confirmed and the save question answered Yes.
                    yes.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
                    yes.Start();
                    // AppQuit is private and is called by reflection. It returns only after the
                    // timer has answered its message boxes, so the checks below see the outcome.
                    form.GetType().GetMethod("AppQuit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);

                    Assert.True(form.IsDisposed);
                    var stored = new MineModellerData();
                    // A fresh data set is filled through the DAL, so the check reads the database
                    // rather than the control's memory.
                    db.GetDAL().LoadMetaData(stored);
                    Assert.NotNull(stored.PegGroup.FindByPegGroupCode("G2"));
                }
                finally
                {
                    // The closing window saved the settings: the restored ones are saved back.
                    settings.DAL = dal;
                    settings.ConnectionString = connection;
                    settings.Save();
                }
            }
        }
    }
}
