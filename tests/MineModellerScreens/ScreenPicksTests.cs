/*
 * Drives screens the way the main control opens them, through its Handle methods, and feeds them
 * clicks on the drawing. A screen arms a click handler on the graphics through EnablePointEvents.
 * Armed reads that handler from a private field, and Pick calls it with a point, so each pick goes
 * where a real click would. The tests cover which pick boxes stay checked together, what the picks
 * compute and draw, and a few stored values. Most tests run inside
 * StandInScreensTests.WithMainControl, which supplies the main control.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;
using static BrireLix.Tests.MineModellerScreens.JobScreenTests;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>Mine Modeller screens driven as the main control opens them: their pick boxes, picks and calculations.</summary>
    [Collection("WinForms")]
    public class ScreenPicksTests
    {
        /// <summary>The handler a screen armed through EnablePointEvents for the next click on the drawing.</summary>
        static PointEventDelegate Armed(IGraphics graphics) => (PointEventDelegate)graphics.GetType().GetField("clickHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(graphics);

        /// <summary>Clicks the drawing at a point.</summary>
        static void Pick(IGraphics graphics, double x, double y, double z)
        {
            var handler = Armed(graphics);
            // Checking the handler first makes a screen that armed nothing fail here with a clear
            // message, not with a call on null.
            Assert.NotNull(handler);
            handler(graphics, new PointEventArgs(x, y, z));
        }

        [Fact]
        public void GradeSlopeModeShowsSlopeAndKeepsAFlatGradeLevel()
        {
            using (var grade = new ucGrade())
            {
                var calcType = Field<ComboBox>(grade, "ddlCalcType");
                // A setup grade elevation switches the panel to slope calculation.
                grade.SetupGradeElevation = 100;
                Assert.Equal("Slope", calcType.Text);
                // Setting CalcType changes the combo box text with it, in both directions.
                grade.CalcType = ucGrade.CalcTypeEnum.Offset;
                Assert.Equal("Offset", calcType.Text);

                // A flat slope (0°) over 20 m keeps the grade level.
                grade.CalcType = ucGrade.CalcTypeEnum.Slope;
                grade.SlopeType = ucGrade.SlopeTypeEnum.Degrees;
                Field<TextBox>(grade, "numSlopeAngle").Text = "0";
                grade.HD = 20;
                // At 0° the rise is zero whatever the horizontal distance, so the new grade
                // elevation stays at 100.
                Assert.Equal(grade.SetupGradeElevation, grade.NewGradeElevation);
            }
        }

        [Fact]
        public void ContoursLevelsPickBelowTheStartReachesThePick()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                main.HandleContours();
                var screen = (ucContours)main.CurrentEditor;
                // The direction starts upward (Z = 1), with contours every 10 from level 100.
                screen.UIDirection = new SPoint3D(0, 0, 1);
                screen.UIStartLevel = 100;
                screen.UIInterval = 10;
                Field<CheckBox>(screen, "_levels").Checked = true;

                // A pick at 65 lies 35 below the start: the direction turns down and four contours reach past it.
                Pick(main.Graphics, 0, 0, 65);

                Assert.Equal(-1, screen.UIDirection.Z);
                Assert.Equal(-100, screen.UIStartLevel);
                // Below 100 the contours fall at 90, 80, 70 and 60, and 60 is the first past 65.
                // So 35 / 10 = 3.5 is rounded up to a count of 4.
                Assert.Equal(4, screen.UICount);
            });
        }

        [Fact]
        public void JoinPickBoxesTakeTurnsAndThePickRedrawsTheLine()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                main.HandleJoin();
                var join = (ucJoin)main.CurrentEditor;
                CheckBox start = Field<CheckBox>(join, "startMouse"), end = Field<CheckBox>(join, "endMouse");
                // End is checked first and start second. Checking start clears end, so only one
                // box waits for a pick at a time.
                end.Checked = true;
                start.Checked = true;
                Assert.True(start.Checked);
                Assert.False(end.Checked);

                // The first pick fills the start point at (3 4 5). End is then checked again so
                // the second pick fills it.
                Pick(main.Graphics, 3, 4, 5);
                end.Checked = true;
                Pick(main.Graphics, 13, 4, 5);

                var drawn = Field<IGraphicElement>(join, "joinLine");
                Assert.NotNull(drawn);
                var line = (LineStringZ)drawn.AsGeometry();
                Assert.Equal(new[] { join.Job.StartPoint, join.Job.EndPoint }, new[] { line[0], line[1] });
                // The two picks differ only in X, by 13 - 3 = 10.
                Assert.Equal(10, join.Job.StartPoint.DistanceTo(join.Job.EndPoint), 6);
            });
        }

        [Fact]
        public void GyroPickBoxesTakeTurns()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                main.HandleCalculateTransitMethod();
                var gyro = Field<ucGyroCommon>(main.CurrentEditor, "ucGyroCommon");
                CheckBox setup = Field<CheckBox>(gyro, "CheckBoxSetupPlanet"), reference = Field<CheckBox>(gyro, "checkBoxPickReferenceFromPlan");
                // As with the join boxes, the box checked last stays checked, the other is
                // cleared, and a click handler is armed for the pick.
                reference.Checked = true;
                setup.Checked = true;
                Assert.True(setup.Checked);
                Assert.False(reference.Checked);
                Assert.NotNull(Armed(main.Graphics));
            });
        }

        [Fact]
        public void PillarCellsLieOnThePickedSideWithTheBoxesAsTheyAre()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                main.HandleMakePillarsFromGrid();
                var screen = (ucMakePillars)main.CurrentEditor;
                // Centres 5 apart along an axis 10 long give two cells, 0..5 and 5..10 in X.
                Field<NumericUpDown>(screen, "centerToCenterBox").Value = 5;
                Field<NumericUpDown>(screen, "roadwayCountBox").Value = 1;
                // With pick mode on, the next three clicks set the two ends of the axis and then
                // the side.
                Field<CheckBox>(screen, "pickModeCheck").Checked = true;
                // The axis (0 0)-(10 0), then a pick 5 north of it.
                Pick(main.Graphics, 0, 0, 0);
                Pick(main.Graphics, 10, 0, 0);
                Pick(main.Graphics, 5, 5, 0);
                // Two roadways, chosen after the picks.
                Field<NumericUpDown>(screen, "roadwayCountBox").Value = 2;

                // The cells Create tests the selected points against.
                var cells = ((System.Collections.Generic.IEnumerable<Geometry>)screen.GetType().GetMethod("GetPillarRings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null))
                    .Select(g => g.Bounds()).OrderBy(b => b.Lower.X).ToList();
                // The cells come from the boxes' values at the time GetPillarRings runs, which is
                // after the roadway count changed. They lie from Y 0 to 5, on the side of the pick
                // at Y 5.
                Assert.Equal(2, cells.Count);
                Assert.Equal(new[] { 0.0, 0, 5, 5 }, new[] { cells[0].Lower.X, cells[0].Lower.Y, cells[0].Upper.X, cells[0].Upper.Y });
                Assert.Equal(new[] { 5.0, 0, 10, 5 }, new[] { cells[1].Lower.X, cells[1].Lower.Y, cells[1].Upper.X, cells[1].Upper.Y });
            });
        }

        [Fact]
        public void PegScreenStoresTheChosenCreationDate()
        {
            using (var container = new ScreensContainer())
            using (var form = new Form())
            {
                var screen = new ucPegEditCreate();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                // The screen's list holds one typed peg, P9, which is stored under group G1.
                screen.List = new PegList { ScreensContainer.NewPeg("P9", 5, 6, 7) };
                Field<CheckBox>(screen, "chk_peg_safe").Checked = true;
                // Only the date part is compared below, so the time of day set here plays no part.
                Field<DateTimePicker>(screen, "dtp_create_date").Value = new DateTime(2019, 5, 6, 7, 8, 9);

                screen.GetType().GetMethod("btn_save_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });

                container.LoadPegData();
                var stored = container.Data.Peg.FindByPegGroupCodePegID("G1", "P9");
                // The date is read from the peg's job row, which is found through the JobID that
                // the stored peg carries.
                Assert.Equal(new DateTime(2019, 5, 6), container.Data.PegJob.FindByJobID(stored.JobID).JobDate.Date);
            }
        }

        [Fact]
        public void GroupWithoutANameIsListedByItsCode()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                var group = main.Data.PegGroup.NewPegGroupRow();
                group.PegGroupCode = "G2";
                // The new group has a code but no name.
                main.Data.PegGroup.AddPegGroupRow(group);
                // The blank name is reported in a message box, closed here.
                using (var closer = new Timer { Interval = 100 })
                {
                    // ToList copies the open forms before any of them is closed.
                    closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList().ForEach(f => f.Close());
                    closer.Start();
                    // ReloadGroups shows the message box and waits until the timer closes it, then
                    // the drop-down is read.
                    main.ReloadGroups();
                }

                var groups = Field<ToolStripDropDownButton>(main, "cmbGroups").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text);
                // The list is sorted because the drop-down's order is not what is being checked.
                Assert.Equal(new[] { "G1", "G2" }, groups.OrderBy(g => g).ToArray());
            });
        }
    }
}
