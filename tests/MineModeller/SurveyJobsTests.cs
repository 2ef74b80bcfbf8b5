using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.TemplateManager;
using Xunit;

namespace BrireLix.Tests.MineModeller
{
    /// <summary>The survey jobs (027) and the template filler (028) as the Mine Modeller joins them.</summary>
    public class SurveyJobsTests
    {
        static T Reload<T>(T job) where T : SurveyJob, new()
        {
            var back = new T();
            back.FromString(job.ToString());
            return back;
        }

        static Peg At(string name, double x, double y, double z)
        {
            return new Peg { Name = name, Location = new SPoint3D(x, y, z) };
        }

        static void InCulture(string name, Action check)
        {
            CultureInfo was = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try { check(); }
            finally { Thread.CurrentThread.CurrentCulture = was; }
        }

        /// <summary>A saved area report takes its height from its text fields again, and a perimeter saved without geometry is passed over.</summary>
        [Fact]
        public void ReloadedAreaReportKeepsItsTextHeightsAndSkipsEmptyPerimeters()
        {
            var job = new AreaReportJob();
            job.Perimeters.Add(new AreaReportJob.MeasureItem { Geometry = Geometry.FromWKT("POLYGON((0 0,20 0,20 10,0 10,0 0))") });
            job.Perimeters.Add(new AreaReportJob.MeasureItem());
            job.TextFields.Add(new AreaReportJob.MeasureItem { Geometry = new GraphicText { Text = "2.5" } });
            Assert.Equal(2.5, job.Height.Value, 9);

            var back = Reload(job);
            Assert.Equal(2.5, back.Height.Value, 9);
            Assert.Equal(500, back.RemainingVolume.Value, 9);
            Assert.True(back.WithinPerimeters(Geometry.FromWKT("POLYGON((5 5,10 5,10 9,5 9,5 5))")));
        }

        /// <summary>The transit calibration's angle from gyro north to the reference, added to gyro north's bearing, gives the bearing to the reference.</summary>
        [Fact]
        public void TransitCalibrationAngleToReferenceMeetsTheBearing()
        {
            var job = new CalibrateTransitGyroJob { SetupPeg = At("S", 0, 0, 0), ReferencePeg = At("R", 10, 0, 0), ObservervedAzimuth = 40, LeftAzimuth = 10, RightAzimuth = 10.5 };
            foreach (var (items, swings) in new[] { (job.LeftItems, new[] { 0, 1, 100, -1, 202, 1.0 }), (job.RightItems, new[] { 0, 1, 100, -2, 203, 1.0 }) })
                for (int i = 0; i < swings.Length; i += 2)
                    items.Add(new TransitGyroItem { TransitTime = swings[i], Amplitude = swings[i + 1] });
            job.Calculate();

            Assert.Equal(job.CalculatedBearingToReference, job.BearingGyroIndicatedNorth.Value + job.MeanGyroAngleToReference.Value, 9);
        }

        /// <summary>Contour labels: a label inside one segment lies along it, and the last label on a line stays on the line.</summary>
        [Fact]
        public void ContourLabelsLieAlongTheirLine()
        {
            var job = new ContourJob();
            job.LabelPosition(10, 1, new LineStringZ(new SPoint3D(0, 0, 0), new SPoint3D(100, 0, 0)), 20, AffineTransform.Identity, out SPoint3D pos, out AffineTransform draw);
            Assert.Equal(2, pos.Y, 9);

            var line = new LineStringZ(new SPoint3D(0, 0, 0), new SPoint3D(0.1, 0, 0), new SPoint3D(3.4, 0, 0), new SPoint3D(4.5, 0, 0));
            job.LabelPosition(1, 1, line, 10, AffineTransform.Identity, out pos, out draw);
            Assert.Equal(3.4, pos.X, 9);
        }

        static TinZ Square(double side, double z)
        {
            return new TinZ(new LineStringZ(new SPoint3D(0, 0, z), new SPoint3D(side, 0, z)), new LineStringZ(new SPoint3D(0, side, z), new SPoint3D(side, side, z)));
        }

        /// <summary>A loaded cut and fill job with an empty surface still calculates, and cells cover the surfaces' far edges.</summary>
        [Fact]
        public void CutAndFillCoversItsSurfaces()
        {
            var job = new CutAndFillJob { CellSize = 35 };
            job.NewSurfaces.Add(new CutAndFillJob.CutAndFillItem { Surface = Square(100, 10) });
            job.NewSurfaces.Add(new CutAndFillJob.CutAndFillItem());
            job.BaseSurfaces.Add(new CutAndFillJob.CutAndFillItem { Surface = Square(100, 0) });

            var back = Reload(job);
            back.Calculate();

            // 100 by 100 at a depth of 10: three cells of 35 a side each way reach the edges, two would stop at 70.
            Assert.Equal(9 * 35 * 35 * 10, back.TotalCut + back.TotalFill, 6);
        }

        static SingleSetupButtonJob Level(SingleSetupButtonJob job, double arc1, double arc2)
        {
            job.SetupPeg = At("A", 0, 0, 0);
            job.BackSightPeg = At("BS", 0, -100, 0);
            job.NewPeg = new Peg { Name = "N" };
            job.Button1LeftVA = 90;
            job.Button1RightVA = -90;
            job.SetupToNewSD = 50;
            job.SetupToNewBobHt = job.SetupToNewInstHt = 0;
            job.Arc1LeftToBack = job.Arc2LeftToBack = 0;
            job.Arc1RightToBack = job.Arc2RightToBack = 180;
            job.Arc1LeftToNew = arc1;
            job.Arc2LeftToNew = arc2;
            job.Arc1RightToNew = 180 + arc1;
            job.Arc2RightToNew = 180 + arc2;
            return job;
        }

        static DoubleSetupButtonJob Level(DoubleSetupButtonJob job, double arc1, double arc2)
        {
            job.IsDoubleSetup = true;
            job.SetupPeg = At("A", 0, 0, 0);
            job.BackSightPeg = At("BS", 0, -100, 0);
            job.NewPeg = new Peg { Name = "N" };
            job.Button1LeftVA = job.Button2LeftVA = 90;
            job.Button1RightVA = job.Button2RightVA = -90;
            job.SetupToNewSD = job.NewTosetupSD = 50;
            job.SetupToNewBobHt = job.SetupToNewInstHt = job.NewToSetupBobHt = job.NewToSetupInstHt = 0;
            job.Arc1LeftToBack = job.Arc2LeftToBack = 0;
            job.Arc1RightToBack = job.Arc2RightToBack = 180;
            job.Arc1LeftToNew = arc1;
            job.Arc2LeftToNew = arc2;
            job.Arc1RightToNew = 180 + arc1;
            job.Arc2RightToNew = 180 + arc2;
            return job;
        }

        /// <summary>Arcs read just either side of zero average to zero: the new peg lies back towards the backsight, on both setups.</summary>
        [Fact]
        public void ArcsEitherSideOfZeroTurnTowardsTheBacksight()
        {
            foreach (var p in new[] { Level(new SingleSetupButtonJob(), 359.9, 0.1).NewPegLocation.Value, Level(new DoubleSetupButtonJob(), 359.9, 0.1).NewPegLocation.Value })
            {
                Assert.Equal(0, p.X, 6);
                Assert.True(p.Y < -49, "the new peg went the other way: " + p.Y);
            }
        }

        /// <summary>A rise equal to the corrected distance is a grade of 45 degrees on both setups.</summary>
        [Fact]
        public void GradeIsReportedInDegrees()
        {
            var single = Level(new SingleSetupButtonJob(), 90, 90);
            single.SetupPeg.GradeElevation = 0;
            single.NewPeg.GradeElevation = single.SetupToNewHDCorrected;
            var dbl = Level(new DoubleSetupButtonJob(), 90, 90);
            dbl.SetupPeg.GradeElevation = 0;
            dbl.NewPeg.GradeElevation = dbl.MeanHDCorrected;

            Assert.Equal(45, single.GradeDegrees.Value, 6);
            Assert.Equal(45, dbl.GradeDegrees.Value, 6);
        }

        /// <summary>A back check that closes: the setup level worked back from the backsight agrees with the setup peg on both setups.</summary>
        [Fact]
        public void ClosingBackCheckGivesNoStationElevationDelta()
        {
            double a = Math.Atan(0.1) * 180 / Math.PI, sd = Math.Sqrt(100 * 100 + 10 * 10);
            var single = Level(new SingleSetupButtonJob(), 90, 90);
            single.BackSightPeg = At("BS", 0, -100, 10);
            single.BackCheckLeftVA = 90 - a;
            single.BackCheckRightVA = a - 90;
            single.BackCheckSD = sd;
            single.BackCheckBtnHeight = 0;
            var dbl = Level(new DoubleSetupButtonJob(), 90, 90);
            dbl.BackSightPeg = At("BS", 0, -100, 10);
            dbl.BackCheckLeftVA = 90 - a;
            dbl.BackCheckRightVA = a - 90;
            dbl.BackCheckSD = sd;
            dbl.BackCheckBtnHeight = 0;

            Assert.Equal(0, single.BackSightElevationDeltaStation.Value, 6);
            Assert.Equal(0, dbl.BackSightElevationDeltaStation.Value, 6);
        }

        /// <summary>A reloaded join gives its bearing and distances before anything else is read.</summary>
        [Fact]
        public void ReloadedJoinGivesItsBearingAndDistances()
        {
            var back = Reload(new JoinJob { StartPoint = new SPoint3D(0, 0, 0), EndPoint = new SPoint3D(30, 40, 0) });

            Assert.Equal(53.130102, back.HA, 5);
            Assert.Equal(50, back.SD, 6);
            Assert.Equal(50, back.HD, 6);
        }

        /// <summary>Blast damage lowers a pillar's Salamon safety factor.</summary>
        [Fact]
        public void BlastDamageWeakensThePillar()
        {
            double Salamon(double depth)
            {
                var pillar = new PillarFactorsJob.PillarFactors { Geometry = Geometry.FromWKT("POLYGON((0 0,10 0,10 10,0 10,0 0))") };
                var job = new PillarFactorsJob { DepthToFloor = 1000, PillarCentre1Distance = 20, PillarCentre2Distance = 20, PillarHeight = 2, BlastDamageDepth = depth };
                job.Pillars.Add(pillar);
                job.Calculate();
                return pillar.SalamonSafety;
            }

            Assert.Equal(Salamon(0) * Math.Pow(0.9, 2.46), Salamon(0.5), 9);
        }

        /// <summary>New comments on a job that had none are saved.</summary>
        [Fact]
        public void NewCommentsOnAJobWithoutCommentsAreSaved()
        {
            var back = Reload(new JoinJob { SurveyorNewComments = "roof loose" });

            Assert.Contains("roof loose", back.SurveyorComments);
        }

        /// <summary>A traverse row not yet in an empty traverse has no vector.</summary>
        [Fact]
        public void NewTraverseRowHasNoVector()
        {
            Assert.Null(new TraverseEntry(new TraverseJob()).Vector);
        }

        /// <summary>Saved numbers read back under a culture with the other decimal mark.</summary>
        [Fact]
        public void NumbersReadBackWithEitherDecimalMark()
        {
            foreach (var (written, read) in new[] { ("en-US", "de-DE"), ("de-DE", "en-US") })
            {
                string xml = null;
                InCulture(written, () => xml = new CutAndFillJob { CellSize = 1.5 }.ToString());
                InCulture(read, () =>
                {
                    var back = new CutAndFillJob();
                    back.FromString(xml);
                    Assert.Equal(1.5, back.CellSize, 9);
                });
            }
        }

        /// <summary>Two axis transforms joined, one swapping and one not, map a point as the right one and then the left one do.</summary>
        [Fact]
        public void JoinedSwappingAndPlainAxisTransformsMapAPointAsOneAfterTheOther()
        {
            foreach (var (leftSwaps, rightSwaps) in new[] { (true, false), (false, true) })
            {
                var left = new FlipTransform { Swap = leftSwaps, XFactor = 2, YFactor = 3 };
                var right = new FlipTransform { Swap = rightSwaps, XFactor = 5, YFactor = 7 };
                double x = right.AppliedX(1, 10), y = right.AppliedY(1, 10);
                var joined = left * right;

                Assert.Equal(left.AppliedX(x, y), joined.AppliedX(1, 10), 9);
                Assert.Equal(left.AppliedY(x, y), joined.AppliedY(1, 10), 9);
            }
        }

        /// <summary>A job's point list is offered in the sample template, and dates are filled month/day/year with slashes.</summary>
        [Fact]
        public void TemplatesListPointsAndWriteDatesWithSlashes()
        {
            var names = new List<string>();
            TemplateFiller.GetPropertyNames(typeof(TapeJob), string.Empty, names);
            Assert.Contains(names, n => n.StartsWith("Points."));

            InCulture("de-DE", () =>
            {
                var job = new JoinJob { DateCreated = new DateTime(2024, 3, 5) };
                Assert.Contains("03/05/2024", new TemplateFiller(TemplateFiller.GetSampleDoc(typeof(JoinJob))).GetRtfText(job));
            });
        }
    }
}
