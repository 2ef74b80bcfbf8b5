/*
 * Exercises the peg, polar peg, point job and tape screens, each hosted on a plain form with a
 * test container or data table. Private controls are reached through the Field helper of
 * JobScreenTests and private handlers through reflection, so each test acts as a user's click
 * would. The backsight walk runs on a separate thread with a time limit, so a loop between pegs
 * fails the case instead of stalling the run.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;
using static BrireLix.Tests.MineModellerScreens.JobScreenTests;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>The peg, polar peg, point job and tape screens: their buttons, the backsight walk and a change of job.</summary>
    [Collection("WinForms")]
    public class PegsPointsTapesTests
    {
        [Fact]
        public void PolarPegSaveButtonStoresTheNewPeg()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                container.AddPegs(ScreensContainer.NewPeg("S", 1000, 2000, 100));
                var screen = new ucPolarPegCreate();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                var job = new PolarPegJob();
                // The setup peg matches the stored peg S. The new peg N is described by its
                // measured angles, distance and heights.
                job.List.Add(new PolarPegItem { SetupPeg = ScreensContainer.NewPeg("S", 1000, 2000, 100), NewPegName = "N", HA = 90, VA = 90, SD = 10, InstrumentHeight = 1.5, ReflectorHeight = 1.2 });
                screen.Job = job;
                Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cb_Workplace").SelectedItem = "W1";
                Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cb_PegType").SelectedItem = "T";

                // PerformClick runs the same handler that a user's click would, including the save
                // to the database.
                Field<Button>(screen, "btn_Save").PerformClick();

                // Peg data is reloaded so the check sees what the save stored, not only the
                // screen's own list.
                container.LoadPegData();
                Assert.NotNull(container.Data.Peg.FindByPegGroupCodePegID("G1", "N"));
            }
        }

        [Fact]
        public void PegsForAJobStopWhereTwoPegsNameEachOtherAsBacksight()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                container.AddPegs(ScreensContainer.NewPeg("A", 100, 200, 50), ScreensContainer.NewPeg("B", 110, 200, 50));
                container.LoadPegData();
                // Each peg names the other as backsight, which forms a two-peg cycle the walk has
                // to stop on.
                container.Data.Peg.FindByPegGroupCodePegID("G1", "A").BackSightPegID = "B";
                container.Data.Peg.FindByPegGroupCodePegID("G1", "B").BackSightPegID = "A";
                var pegs = new ucPegs();
                form.Controls.Add(pegs);
                pegs.SetContainer(container);
                pegs.Data = container.Data.Peg;
                form.Show();
                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(pegs, "gridView");
                // A row is focused before the menu handler runs, as it would be after a user picks
                // a peg.
                view.FocusedRowHandle = 0;
                var click = pegs.GetType().GetMethod("showPegsForJobMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);

                // Run aside so a walk that never ends fails the case instead of hanging the run.
                Exception error = null;
                // A background thread cannot keep the process alive if the walk never returns. Any
                // exception is carried back through error and checked after the join.
                var walk = new Thread(() => { try { click.Invoke(pegs, new object[] { null, EventArgs.Empty }); } catch (Exception e) { error = e; } }) { IsBackground = true };
                walk.Start();
                // Join waits at most 10 seconds (10000 ms) before the case fails.
                Assert.True(walk.Join(10000), "the backsight walk did not end");
                Assert.Null(error);
                Assert.Contains("'B'", view.ActiveFilterString);
            }
        }

        [Fact]
        public void PointJobsGridShowsThePointNames()
        {
            using (var form = new Form())
            {
                var table = new BrireLix.Survey.MineModellerDAL.MineModellerData.PointJobDataTable();
                // The column is added to the table here, and the grid's colName column reads from
                // it.
                table.Columns.Add("Point Name");
                var row = table.NewPointJobRow();
                row["Point Name"] = "P1";
                table.AddPointJobRow(row);
                var jobs = new ucPointJobs();
                form.Controls.Add(jobs);
                jobs.Data = table;
                form.Show();

                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(jobs, "gridView1");
                Assert.Equal("P1", view.GetRowCellValue(0, Field<DevExpress.XtraGrid.Columns.GridColumn>(jobs, "colName")));
            }
        }

        [Fact]
        public void TapesOfThePreviousJobStayWhenAnotherJobIsShown()
        {
            using (var tapes = new ucTapes())
            {
                var first = new TapeJob();
                first.TapeSet.Tapes.Add(new GeoTape { Name = "T1", Length = 10 });
                tapes.TapeJob = first;

                // The check below shows that assigning another job leaves the first job's tape
                // list untouched.
                tapes.TapeJob = new TapeJob();

                Assert.Equal("T1", Assert.Single(first.TapeSet.Tapes).Name);
            }
        }
    }
}
