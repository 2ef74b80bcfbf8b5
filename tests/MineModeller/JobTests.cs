/*
 * Tests each survey job type end to end: a test fills in readings, checks the computed values
 * against numbers worked by hand, then reloads the job from its own XML and checks key results
 * again. RoundTrip is the shared save-and-load path. Some tests pass its result on through
 * SurveyJob.FromXmlString, so the static loader that picks the job type is also covered. Small
 * builders set up pegs, level readings, surfaces and gyro swings so each expected value stays easy
 * to trace. Where a test calls Calculate, it does so before reading results, and several tests
 * calculate again after reloading.
 */
using System;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;

namespace BrireLix.Tests.MineModeller
{
    /// <summary>Each survey job computes its result from a few readings and comes back from its XML.</summary>
    public class JobTests
    {
        /// <summary>
        /// Saves the job with ToString and loads the text into a fresh T with FromString. Setting
        /// Surveyor first and asserting it afterwards proves the shared SurveyJob fields survive as
        /// well as the job's own. The reloaded copy is returned so callers can check their own
        /// values on it.
        /// </summary>
        static T RoundTrip<T>(T job) where T : SurveyJob, new()
        {
            job.Surveyor = "ann";
            var back = new T();
            back.FromString(job.ToString());
            Assert.Equal("ann", back.Surveyor);
            return back;
        }

        /// <summary>
        /// Builds a named peg through its Location, so every peg in these tests comes from one
        /// three-coordinate point.
        /// </summary>
        static Peg At(string name, double x, double y, double z)
        {
            return new Peg { Name = name, Location = new SPoint3D(x, y, z) };
        }

        [Fact]
        public void PolarPegJob()
        {
            var job = new PolarPegJob();
            // A single item: the setup peg is at elevation 100, with HA 90, VA 90, SD 10 and both
            // heights given.
            job.List.Add(new PolarPegItem { SetupPeg = At("S", 1000, 2000, 100), NewPegName = "N", HA = 90, VA = 90, SD = 10, InstrumentHeight = 1.5, ReflectorHeight = 1.2 });

            var item = job.List[0];
            // With VA 90 the whole SD of 10 comes through as HD. The new peg lands 10 below the
            // setup's X of 1000 and on the same Y of 2000.
            Assert.Equal(10, item.HD.Value, 6);
            Assert.Equal(990, item.NewPegLocation.Value.X, 6);
            Assert.Equal(2000, item.NewPegLocation.Value.Y, 6);
            Assert.Equal(102.7, item.NewZ.Value, 6);

            // The text from RoundTrip goes through the static FromXmlString as well, so both load
            // paths must keep the item's NewZ.
            var back = (PolarPegJob)SurveyJob.FromXmlString(RoundTrip(job).ToString());
            Assert.Equal(102.7, back.List.Single().NewZ.Value, 6);
        }

        [Fact]
        public void JoinJob()
        {
            // The ends differ by 30 and 40 in plan and by 50 in height.
            var job = new JoinJob { StartPoint = new SPoint3D(0, 0, 0), EndPoint = new SPoint3D(30, 40, 50) };

            // The plan distance is √(30² + 40²) = 50. It equals the rise of 50, which gives the 45
            // asserted for VA.
            Assert.Equal(45, job.VA, 6);
            Assert.Equal(50, job.HD, 6);
            Assert.Equal(50, job.VD, 6);
            // 53.130102 is the angle in degrees whose tangent is 40/30.
            Assert.Equal(53.130102, job.HA, 5);

            var back = RoundTrip(job);
            Assert.Equal(45, back.VA, 6);
            Assert.Equal(50, back.HD, 6);
        }

        [Fact]
        public void LineSetupPegJob()
        {
            // The backsight is 50 due south of the setup at the same elevation of 100. The face
            // readings 90 and -90, with zero heights, make the back check a level 50 m sight.
            var job = new LineSetupPegJob { SetupPeg = At("S", 0, 0, 100), BackSightPeg = At("B", 0, -50, 100), BackCheckLeftVA = 90, BackCheckRightVA = -90, BackCheckSD = 50, BackCheckBtnHeight = 0, InstrumentHeight = 0 };
            job.List.Add(new PolarPegItem { NewPegName = "N", HA = 0, VA = 90, SD = 5 });
            // The item was added after the initializer set SetupPeg, so the property is assigned
            // again for the item to receive it.
            job.SetupPeg = job.SetupPeg; // hands the setup peg on to the listed item

            // The distance from the peg coordinates and the measured back check both come to 50,
            // with no change in elevation.
            Assert.Equal(50, job.BackCheckDBHD.Value, 6);
            Assert.Equal(50, job.BackCheckHD.Value, 6);
            Assert.Equal(0, job.BackCheckElevationDelta.Value, 6);
            // The corrected distance is the 50 m scaled by the sea-level factor for the setup
            // elevation of 100.
            Assert.Equal(50 * Corrections.SeaLevelCorrectionFactor(100), job.BackCheckHDCorrected.Value, 6);

            var back = RoundTrip(job);
            Assert.Equal(50, back.BackCheckHD.Value, 6);
            Assert.Equal(5, back.List.Single().SD);
        }
        [Fact]
        public void OffsetJob()
        {
            // The points are 10 apart, but the taped positions run from 0 to 10.01.
            var job = new OffsetJob { StartPoint = new SPoint3D(0, 0, 10), EndPoint = new SPoint3D(10, 0, 10), StartPos = 0, EndPos = 10.01 };
            var entry = job.Offsets.AddNew();
            entry.DX = 5;
            entry.DYL = 2;
            entry.DZL = 1;

            // The offset sits 5 along the line, 2 to one side and 1 above it. Only the size of YL
            // is checked, so either side passes. ZL is the start Z of 10 plus DZL of 1.
            Assert.Equal(5, entry.XL.Value, 6);
            Assert.Equal(2, Math.Abs(entry.YL.Value), 6);
            Assert.Equal(11, entry.ZL.Value, 6);
            // 0.001 is the 0.01 excess over the 10 m between the points, divided by those 10 m.
            Assert.Equal(0.001, job.TapeError, 6);

            var back = RoundTrip(job);
            Assert.Equal(5, back.Offsets.Single().XL.Value, 6);
            Assert.Equal(11, back.Offsets.Single().ZL.Value, 6);

            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(job.ToString());
            // Loads through OffsetJob.FromXml from an XmlDocument rather than a string. IsType
            // fails unless that loader returns an OffsetJob.
            var loaded = Assert.IsType<OffsetJob>(BrireLix.Survey.MineModellerSurveyCalcs.OffsetJob.FromXml(doc));
            Assert.Equal(11, loaded.Offsets.Single().ZL.Value, 6);
        }

        [Fact]
        public void ResectionJob()
        {
            // Two pegs either side of a station at the origin, sighted level at 10 m.
            var job = new ResectionJob { Peg1 = At("P1", 10, 0, 2), Peg2 = At("P2", -10, 0, 2), InstrumentHeight = 0, Peg1PrismHeight = 0, Peg2PrismHeight = 0,
                HAPeg1 = 30, VAPeg1 = 0, DistanceToPeg1 = 10, HAPeg2 = 210, VAPeg2 = 0, DistanceToPeg2 = 10 };
            job.Calculate();

            // The pegs lie 10 either side of the origin. The readings 30 and 210 are 180 apart and
            // each distance is 10, so the station comes out at the origin, level with the pegs at
            // Z 2.
            Assert.Equal(0, job.NewPeg.X, 6);
            Assert.Equal(0, job.NewPeg.Y, 6);
            Assert.Equal(2, job.NewPeg.Z, 6);

            var back = RoundTrip(job);
            // Distances are stored values and come back exactly. NewPeg is only checked after
            // Calculate runs again on the reloaded job.
            Assert.Equal(10, back.DistanceToPeg2);
            back.Calculate();
            Assert.Equal(2, back.NewPeg.Z, 6);
        }

        [Fact]
        public void ResectionFindsTheStation()
        {
            // Pegs where the file's own Polar3D puts each reading from a station at (100,190,50), in the survey frame the
            // job reads pegs in; set up as the free station's resection screen does, worked on two pegs, then three.
            var s = At("S", 100, 190, 50);
            // Each row holds an HA and a VA in degrees, then a distance, in that order. Rows 0 and
            // 1 are used first, and row 2 is added for the three-peg pass.
            double[][] o = { new[] { 180, 0, 10.0 }, new[] { 225, -3, 14.142 }, new[] { 300, 5, 20.0 } };
            Func<int, Peg> peg = i =>
            {
                // Places each peg where Polar3D says the reading from station s lands, with angles
                // turned to radians. A correct resection must then return s itself.
                var q = Resections.Polar3D(new SPoint3D(s.SX, s.SY, s.Z), o[i][2], o[i][0] * Math.PI / 180, o[i][1] * Math.PI / 180, 0, 0);
                return new Peg { Name = "P" + i, SX = q.X, SY = q.Y, Z = q.Z };
            };
            var job = new ResectionJob { Peg1 = peg(0), Peg2 = peg(1), InstrumentHeight = 0, Peg1PrismHeight = 0, Peg2PrismHeight = 0,
                HAPeg1 = o[0][0], VAPeg1 = o[0][1], DistanceToPeg1 = o[0][2], HAPeg2 = o[1][0], VAPeg2 = o[1][1], DistanceToPeg2 = o[1][2] };
            // The first pass works on two pegs. The second adds Peg3 and its reading and must land
            // on the same station.
            for (int pegs = 2; pegs <= 3; pegs++)
            {
                if (pegs == 3) { job.Peg3 = peg(2); job.HAPeg3 = o[2][0]; job.VAPeg3 = o[2][1]; job.DistanceToPeg3 = o[2][2]; job.Peg3PrismHeight = 0; }
                // NewPeg is read straight after AllWithinTolerance, with no separate Calculate
                // call.
                Assert.True(job.AllWithinTolerance());
                Assert.Equal(100, job.NewPeg.X, 6);
                Assert.Equal(190, job.NewPeg.Y, 6);
                Assert.Equal(50, job.NewPeg.Z, 6);
            }
        }

        [Fact]
        public void ResectionTakesTheInstrumentHeight()
        {
            // Station (100,190,50) in the survey frame, instrument 1.5 m up, prisms of height 0 on marks level with the station.
            double va = Math.Atan(0.15) * 180 / Math.PI, sd = Math.Sqrt(102.25);
            // va has tangent 0.15, that is a 1.5 m drop over a 10 m plan distance, and sd² = 10² +
            // 1.5² = 102.25. P1 is 10 north of the station and P2 is 10 east, read at HA 90 and 0.
            // The station Z of 50 therefore holds only if InstrumentHeight is taken off.
            var job = new ResectionJob { Peg1 = new Peg { Name = "P1", SX = 100, SY = 200, Z = 50 }, Peg2 = new Peg { Name = "P2", SX = 110, SY = 190, Z = 50 },
                InstrumentHeight = 1.5, Peg1PrismHeight = 0, Peg2PrismHeight = 0,
                HAPeg1 = 90, VAPeg1 = va, DistanceToPeg1 = sd, HAPeg2 = 0, VAPeg2 = va, DistanceToPeg2 = sd };
            job.Calculate();

            Assert.Equal(100, job.NewPeg.SX, 3);
            Assert.Equal(190, job.NewPeg.SY, 3);
            Assert.Equal(50, job.NewPeg.Z, 3);
        }

        [Fact]
        public void FreeStationTrilateration()
        {
            // All three pegs are 10 from the origin, and both the Direct and the Trans distances
            // say 10, so the origin is the only consistent station.
            var job = new FreeStationTrilateration { Peg1 = At("P1", 10, 0, 0), Peg2 = At("P2", 0, 10, 0), Peg3 = At("P3", -10, 0, 0),
                DistanceToPeg1Direct = 10, DistanceToPeg2Direct = 10, DistanceToPeg3Direct = 10, DistanceToPeg1Trans = 10, DistanceToPeg2Trans = 10, DistanceToPeg3Trans = 10 };
            job.Calculate();

            Assert.Equal(0, job.NewPeg.X, 6);
            Assert.Equal(0, job.NewPeg.Y, 6);

            var back = RoundTrip(job);
            back.Calculate();
            Assert.Equal(0, back.NewPeg.X, 6);
            Assert.Equal(10, back.DistanceToPeg3Trans);
        }

        [Fact]
        public void SingleSetupButtonJob()
        {
            var job = new SingleSetupButtonJob { SetupPeg = At("S", 0, 0, 0), BackSightPeg = At("B", 0, 100, 0), NewPeg = new Peg { Name = "N" },
                Button1LeftVA = 80, Button1RightVA = -80, SetupToNewSD = 20, SetupToNewBobHt = 0.5, SetupToNewInstHt = 1.5,
                Arc1LeftToBack = 0, Arc1LeftToNew = 90, Arc1RightToBack = 180, Arc1RightToNew = 270,
                Arc2LeftToBack = 10, Arc2LeftToNew = 100, Arc2RightToBack = 190, Arc2RightToNew = 280 };

            // VA 80 and -80 are 10 degrees from 90. This gives 20·cos 10° for SetupToNewHD.
            double hd = 20 * Math.Cos(10 * Math.PI / 180);
            // Every arc pair turns 90, whether 0 to 90, 180 to 270, 10 to 100 or 190 to 280, so
            // their mean is 90.
            Assert.Equal(90, job.ArcMeanAngle.Value, 6);
            Assert.Equal(hd, job.SetupToNewHD.Value, 6);
            // The extra 2 equals SetupToNewBobHt 0.5 plus SetupToNewInstHt 1.5.
            Assert.Equal(20 * Math.Sin(10 * Math.PI / 180) + 2, job.SetupToNewVD.Value, 6);
            var p = job.NewPegLocation.Value;
            // Only the plan distance of the new peg from the setup at the origin is checked. It is
            // HD scaled by the sea-level factor at elevation 0, whatever direction it lies in.
            Assert.Equal(hd * Corrections.SeaLevelCorrectionFactor(0), Math.Sqrt(p.X * p.X + p.Y * p.Y), 6);
            Assert.Equal(job.SetupToNewVD.Value, p.Z, 6);

            var back = RoundTrip(job);
            Assert.Equal(job.NewPegLocation.Value.X, back.NewPegLocation.Value.X, 6);
            Assert.Equal(job.NewPegLocation.Value.Z, back.NewPegLocation.Value.Z, 6);
        }

        [Fact]
        public void PillarFactorsJob()
        {
            // A 10 × 10 pillar of area 100 sits inside a 20 × 20 planned polygon of area 400.
            var pillar = new BrireLix.Survey.MineModellerSurveyCalcs.PillarFactorsJob.PillarFactors { ID = 7, Geometry = Geometry.FromWKT("POLYGON((0 0,10 0,10 10,0 10,0 0))") };
            pillar.Planned.Add(Geometry.FromWKT("POLYGON((0 0,20 0,20 20,0 20,0 0))"));
            var job = new PillarFactorsJob { DepthToFloor = 1000, PillarCentre1Distance = 20, PillarCentre2Distance = 20, PillarHeight = 2 };
            job.Pillars.Add(pillar);
            job.Calculate();

            // The expected value is built from the pillar side of 10 over PillarHeight 2.
            Assert.Equal(4300 * (0.64 + 0.36 * 10 / 2) / 100000, pillar.BieniawskiSafety, 9);
            // 25 matches the pillar's 100 as a share of the planned 400.
            Assert.Equal(25, job.ExtractionPercentage, 9);

            var back = RoundTrip(job);
            back.Calculate();
            Assert.Equal(7, back.Pillars.Single().ID);
            Assert.Equal(pillar.SalamonSafety, back.Pillars.Single().SalamonSafety, 9);
        }

        [Fact]
        public void SurveyGyroJob()
        {
            var job = new SurveyGyroJob { SetupPeg = At("S", 0, 0, 0), ReferencePeg = At("R", 10, 0, 0), ObservervedAzimuth = 12.5, Recorder = "bob" };

            // The reference lies 10 along +X from the setup, so the bearing measured from +Y comes
            // out at 90.
            Assert.Equal(90, job.CalculatedBearingToReference, 9);

            var back = RoundTrip(job);
            Assert.Equal(12.5, back.ObservervedAzimuth);
            Assert.Equal("bob", back.Recorder);
            Assert.Equal(90, back.CalculatedBearingToReference, 9);
        }

        [Fact]
        public void CalibrateSchulerMeansGyroJob()
        {
            // Turning points W1 E1 W2 E2: left mean from W1 E1 W2, right mean from E1 W2 E2.
            var job = new CalibrateSchulerMeansGyroJob { ObservervedAzimuth = 1 };
            // The Schuler mean counts the middle turning point twice. Left: (10 + 2·19.9 + 10.2)/4
            // = 15. Right: (19.9 + 2·10.2 + 19.7)/4 = 15.
            job.Items.Add(new SchulerMeansItem { West = 10, East = 19.9 });
            job.Items.Add(new SchulerMeansItem { West = 10.2, East = 19.7 });
            job.Calculate();

            Assert.Equal(15, job.Items[1].MeanLeft.Value, 9);
            Assert.Equal(15, job.Items[1].MeanRight.Value, 9);
            // -14 is ObservervedAzimuth 1 minus the mean of 15.
            Assert.Equal(-14, job.MeanGyroAngleToReference.Value, 9);

            Assert.Equal(15, RoundTrip(job).Mean.Value, 9);
        }

        [Fact]
        public void CalculateSchulerMeansGyroJob()
        {
            // Turning points W1 E1 W2 E2: left mean from W1 E1 W2, right mean from E1 W2 E2.
            var job = new CalculateSchulerMeansGyroJob { ObservervedAzimuth = 50, AzimuthGyroIndicatedNorth = 2 };
            job.Items.Add(new SchulerMeansItem { West = 10, East = 19.9 });
            job.Items.Add(new SchulerMeansItem { West = 10.2, East = 19.7 });
            job.Calculate();

            Assert.Equal(15, job.Items[1].MeanLeft.Value, 9);
            Assert.Equal(15, job.Items[1].MeanRight.Value, 9);
            Assert.Equal(15, job.Mean.Value, 9);
            // 35 is ObservervedAzimuth 50 minus the mean of 15. AzimuthToReference then adds
            // AzimuthGyroIndicatedNorth 2 to reach 37.
            Assert.Equal(35, job.MeanGyroAngleToReference.Value, 9);
            Assert.Equal(37, job.AzimuthToReference.Value, 9);

            var back = RoundTrip(job);
            Assert.Equal(37, back.AzimuthToReference.Value, 9);
        }

        /// <summary>
        /// Reads the values as pairs of transit time and amplitude, adding one swing item for each
        /// pair. An odd count would index past the end.
        /// </summary>
        static void AddSwings(TransitGyroItemList items, params double[] timeAndAmplitude)
        {
            for (int i = 0; i < timeAndAmplitude.Length; i += 2)
                items.Add(new TransitGyroItem { TransitTime = timeAndAmplitude[i], Amplitude = timeAndAmplitude[i + 1] });
        }

        [Fact]
        public void CalculateTransitGyroJob()
        {
            var job = new CalculateTransitGyroJob { Azimuth = 100, C = 0.01, ObservervedAzimuth = 130, AzimuthGyroIndicatedNorth = 5 };
            // Three swings at times 0, 100 and 210, with amplitudes 10, -10 and 9.
            AddSwings(job.Items, 0, 10, 100, -10, 210, 9);
            job.Calculate();

            // The two intervals are 100 and 110, which differ by 10. The amplitude mean averages
            // the outer 10 and 9 to 9.5, then averages that with the middle 10 to get 9.75.
            Assert.Equal(10, job.TimeDifferenceMean.Value, 9);
            Assert.Equal(9.75, job.AmplitudeMean.Value, 9);
            // 100.975 = Azimuth 100 + C 0.01 × 10 × 9.75.
            Assert.Equal(100.975, job.MeanGyroTheodolitReading.Value, 9);
            Assert.Equal(35, job.AzimuthToReference.Value, 9);

            var back = RoundTrip(job);
            Assert.Equal(100.975, back.MeanGyroTheodolitReading.Value, 9);
        }

        [Fact]
        public void CalibrateTransitGyroJob()
        {
            var job = new CalibrateTransitGyroJob { LeftAzimuth = 10, RightAzimuth = 10.5 };
            // Left swings: intervals 100 and 102 differ by 2, with amplitude 1. Right swings:
            // intervals 100 and 103 differ by 3, with amplitude ((1 + 1)/2 + 2)/2 = 1.5.
            AddSwings(job.LeftItems, 0, 1, 100, -1, 202, 1);
            AddSwings(job.RightItems, 0, 1, 100, -2, 203, 1);
            job.Calculate();

            // left: time difference 2, amplitude 1; right: time difference 3, amplitude 1.5
            Assert.Equal(0.5 / (2 * 1 + 3 * 1.5), job.C.Value, 9);
            // The 0.5 between the right and left azimuths over 2·1 + 3·1.5 = 6.5 gives C. The mean
            // is the left azimuth plus C times the left product of 2.
            Assert.Equal(10 + job.C.Value * 2, job.Mean.Value, 9);

            Assert.Equal(job.Mean.Value, RoundTrip(job).Mean.Value, 9);
        }
        [Fact]
        public void DoubleSetupButtonJob()
        {
            // Reciprocal readings: 10 degrees up from the setup, 10 degrees down from the new peg.
            var job = new DoubleSetupButtonJob { IsDoubleSetup = true, SetupPeg = At("S", 0, 0, 0), BackSightPeg = At("B", 0, 100, 0), NewPeg = new Peg { Name = "N" },
                Button1LeftVA = 80, Button1RightVA = -80, SetupToNewSD = 20, SetupToNewBobHt = 0.5, SetupToNewInstHt = 1.5,
                Button2LeftVA = 100, Button2RightVA = -100, NewTosetupSD = 20, NewToSetupBobHt = 0.5, NewToSetupInstHt = 1.5,
                Arc1LeftToBack = 0, Arc1LeftToNew = 90, Arc1RightToBack = 180, Arc1RightToNew = 270,
                Arc2LeftToBack = 10, Arc2LeftToNew = 100, Arc2RightToBack = 190, Arc2RightToNew = 280 };

            // Both setups use a 10-degree slope and SD 20. Unlike the single setup, the asserted
            // MeanVD carries no added heights.
            Assert.Equal(20 * Math.Cos(10 * Math.PI / 180), job.MeanHD.Value, 6);
            Assert.Equal(20 * Math.Sin(10 * Math.PI / 180), job.MeanVD.Value, 6);
            var p = job.NewPegLocation.Value;
            // The plan radius of the new peg from the origin must equal MeanHDCorrected, and its Z
            // must equal MeanVD.
            Assert.Equal(job.MeanHDCorrected.Value, Math.Sqrt(p.X * p.X + p.Y * p.Y), 6);
            Assert.Equal(job.MeanVD.Value, p.Z, 6);

            var back = (DoubleSetupButtonJob)SurveyJob.FromXmlString(RoundTrip(job).ToString());
            Assert.True(back.IsDoubleSetup);
            Assert.Equal(p.X, back.NewPegLocation.Value.X, 6);
            Assert.Equal(p.Z, back.NewPegLocation.Value.Z, 6);
        }

        /// <summary>Level face-left and face-right readings (both arcs) that turn the angle clockwise from the backsight, SD both ways.</summary>
        static DoubleSetupButtonJob Turn(DoubleSetupButtonJob job, double angle, double sd)
        {
            // VA 90 and -90 on both setups, with every height at zero, keep the sight level, so HD
            // equals sd and the new peg stays at the setup's Z.
            job.IsDoubleSetup = true;
            job.Button1LeftVA = job.Button2LeftVA = 90;
            job.Button1RightVA = job.Button2RightVA = -90;
            job.SetupToNewSD = job.NewTosetupSD = sd;
            job.SetupToNewBobHt = job.SetupToNewInstHt = job.NewToSetupBobHt = job.NewToSetupInstHt = 0;
            // Both arcs read 0 on the backsight face left and 180 face right. The new peg is read
            // the same angle further round on each face, so every arc pair turns exactly that
            // angle.
            job.Arc1LeftToBack = job.Arc2LeftToBack = 0;
            job.Arc1LeftToNew = job.Arc2LeftToNew = angle;
            job.Arc1RightToBack = job.Arc2RightToBack = 180;
            job.Arc1RightToNew = job.Arc2RightToNew = 180 + angle;
            return job;
        }

        /// <summary>
        /// Compares only X and Y to 6 places and leaves Z unchecked.
        /// </summary>
        static void AssertAt(double x, double y, SPoint3D p)
        {
            Assert.Equal(x, p.X, 6);
            Assert.Equal(y, p.Y, 6);
        }

        [Fact]
        public void SetupsAndTraverseTurnFromTheBacksightsCompassBearing()
        {
            // Backsight due south of A: 180 goes straight on (north), 90 clockwise turns west, 270 east.
            foreach (var (angle, x, y) in new[] { (180.0, 0.0, 50.0), (90.0, -50.0, 0.0), (270.0, 50.0, 0.0) })
                AssertAt(x, y, Turn(new DoubleSetupButtonJob { SetupPeg = At("A", 0, 0, 0), BackSightPeg = At("BS", 0, -100, 0), NewPeg = new Peg { Name = "N" } }, angle, sd: 50).NewPegLocation.Value);

            // The traverse as its screen builds it: each station's new peg places the next station, which then backsights it.
            var job = new TraverseJob();
            // AddNew adds one leg per station, in order A, B, C. Only the first leg gets an
            // explicit backsight.
            foreach (var name in new[] { "A", "B", "C" })
                job.Legs.AddNew().StationName = name;
            job.Legs[0].BackSightPeg = At("BS", 0, -100, 0);
            Turn(job.Legs[0].SetupJob, 180, 50);
            // Leg B backsights A, which lies due south of it, and turns 90 with a 30 m sight. That
            // sends C west to (-30, 50).
            Turn(job.Legs[1].SetupJob, 90, 30);
            job.Calculate();

            // Leg A's straight-on turn of 50 places B due north at (0, 50).
            AssertAt(0, 50, job.Legs[1].Peg.Location);
            AssertAt(-30, 50, job.Legs[2].Peg.Location);
        }

        [Fact]
        public void TraverseJob()
        {
            // A closed loop A-B-C-A that comes back 0.1 m off in X and Y.
            var job = new TraverseJob();
            // The fourth row comes back to A at (0.1, 0.1) instead of the origin. This leaves a
            // misclose of 0.1 in both X and Y.
            foreach (var (name, x, y) in new[] { ("A", 0.0, 0.0), ("B", 10.0, 0.0), ("C", 10.0, 10.0), ("A", 0.1, 0.1) })
            {
                var leg = job.Legs.AddNew();
                leg.StationName = name;
                leg.X = x;
                leg.Y = y;
            }
            job.Calculate();

            // The legs are A-B 10, B-C 10 and C-A′ √(9.9² + 9.9²), which add up to the traverse
            // length.
            double total = 20 + Math.Sqrt(2 * 9.9 * 9.9);
            // Leg B's DX is its share, 10/total, of the -0.1 X misclose.
            Assert.Equal(-0.1 * 10 / total, job.Legs[1].DX, 9);
            // After correction the closing leg lands back on the origin.
            Assert.Equal(0, job.Legs[3].CorrectedLocation.X, 9);
            Assert.Equal(0, job.Legs[3].CorrectedLocation.Y, 9);

            var back = (TraverseJob)SurveyJob.FromXmlString(RoundTrip(job).ToString());
            back.Calculate();
            Assert.Equal(4, back.Legs.Count);
            Assert.Equal("C", back.Legs[2].StationName);
            Assert.Equal(job.Legs[1].DX, back.Legs[1].DX, 9);
        }
        /// <summary>A 100 x 100 strip from (0,0) to (100,100), rising from z0 at y = 0 to z1 at y = 100.</summary>
        static TinZ Surface(double z0, double z1)
        {
            return new TinZ(new LineStringZ(new SPoint3D(0, 0, z0), new SPoint3D(100, 0, z0)), new LineStringZ(new SPoint3D(0, 100, z1), new SPoint3D(100, 100, z1)));
        }

        [Fact]
        public void AreaReportJob()
        {
            // Perimeter 20 × 10 = 200, less the pillar 5 × 4 = 20, gives 180. Times FixedHeight 2
            // gives 360, and times Density 2.7 gives 972.
            var job = new AreaReportJob { FixedHeight = 2, Density = 2.7 };
            job.Perimeters.Add(new AreaReportJob.MeasureItem { Geometry = Geometry.FromWKT("POLYGON((0 0,20 0,20 10,0 10,0 0))") });
            job.Pillars.Add(new AreaReportJob.MeasureItem { Geometry = Geometry.FromWKT("POLYGON((5 5,10 5,10 9,5 9,5 5))") });

            Assert.Equal(180, job.RemainingArea.Value, 9);
            Assert.Equal(360, job.RemainingVolume.Value, 9);
            Assert.Equal(972, job.Mass.Value, 9);

            var back = RoundTrip(job);
            Assert.Equal(180, back.RemainingArea.Value, 9);
            Assert.Equal(2, back.Height.Value, 9);
        }

        [Fact]
        public void ContourJob()
        {
            // Three levels starting at 25 and spaced 25 apart, cut across a surface rising from 0
            // to 100 along Y.
            var job = new ContourJob { Direction = new SPoint3D(0, 0, 1), StartLevel = 25, Interval = 25, GenerationCount = 3, Tension = 1 };
            job.Surfaces.Add(Surface(0, 100));
            job.Calculate();

            Assert.Equal(new[] { 25.0, 50.0, 75.0 }, job.Contours.Select(c => c.Level));
            // Each level crosses the full 100 width in X.
            Assert.All(job.Contours, c => Assert.Equal(100, c.Contour.Length(), 6));
        }

        /// <summary>The plane z = x / 2 over a square of the given side, from its corners and middle point, as the contours window joins loose points.</summary>
        static TinZ HalfSlope(double side)
        {
            // Four corners and the centre all lie on z = x/2. BuildFromPoints joins them into four
            // facets around the centre.
            var points = new MultiPointZ(new[] { new PointZ(new SPoint3D(0, 0, 0)), new PointZ(new SPoint3D(side, 0, side / 2)), new PointZ(new SPoint3D(side, side, side / 2)), new PointZ(new SPoint3D(0, side, 0)), new PointZ(new SPoint3D(side / 2, side / 2, side / 4)) });
            return TinZ.BuildFromPoints(points, points.PlaneNormal());
        }

        [Fact]
        public void ContourJobTracesEachContourOnceOnAFourFacetPlane()
        {
            var job = new ContourJob { Direction = new SPoint3D(0, 0, 1), StartLevel = 10, Interval = 10, GenerationCount = 3, Tension = 1 };
            job.Surfaces.Add(HalfSlope(100));
            job.Calculate();

            Assert.Equal(new[] { 100.0, 100, 100 }, job.Contours.Select(c => Math.Round(c.Contour.Length(), 6)));
            // The plane y = 3 cuts the 10-side square along a 10 m run with a 5 m rise, giving
            // length √125.
            Assert.Equal(Math.Sqrt(125), HalfSlope(10).Contour(new SPoint3D(0, 1, 0), 3).Length(), 6);
        }

        [Fact]
        public void FilledContourJobBandsHoldOnlyTheirStrip()
        {
            var job = new ContourJob { Direction = new SPoint3D(0, 0, 1), StartLevel = 10, Interval = 10, GenerationCount = 3, Tension = 1, Filled = true };
            job.Surfaces.Add(HalfSlope(100));
            job.Calculate();

            // Contours at 10, 20 and 30 leave two bands. Each band spans 20 in X and 100 in Y on a
            // slope of 1/2, so its area is 20·√1.25·100 ≈ 2236.068.
            Assert.Equal(new[] { 2236.068, 2236.068 }, job.Contours.Select(c => Math.Round(c.Area, 3)));
        }

        [Fact]
        public void ProfileJob()
        {
            // The line runs along x = 50 from y 0 to y 100. On Surface(0, 100) the height there
            // equals y.
            var job = new ProfileJob { Start = new SPoint3D(50, 0, 0), End = new SPoint3D(50, 100, 0) };
            var item = new ProfileJob.ProfileItem { Surface = Surface(0, 100) };
            job.Profiles.Add(item);

            var points = item.Profile(job.Start, job.End);
            Assert.NotEmpty(points);
            // The test expects each returned point's X to equal its Y.
            Assert.All(points, p => Assert.Equal(p.X, p.Y, 6));
            // A profile job is saved, not loaded again.
            Assert.Contains("<End x=\"50\" y=\"100\"", job.ToString());
        }

        [Fact]
        public void CutAndFillJob()
        {
            var job = new CutAndFillJob { CellSize = 5 };
            job.NewSurfaces.Add(new CutAndFillJob.CutAndFillItem { Surface = Surface(10, 10) });
            job.BaseSurfaces.Add(new CutAndFillJob.CutAndFillItem { Surface = Surface(0, 0) });
            job.Calculate();

            // A 100 × 100 area, 10 above the base, gives 100000 of cut and fill combined.
            Assert.Equal(100000, job.TotalFill + job.TotalCut, 0);

            var back = RoundTrip(job);
            Assert.Equal(5, back.CellSize);
            Assert.Equal(job.Levels.Count, back.Levels.Count);
        }
        [Fact]
        public void TapeJob()
        {
            var job = new TapeJob();
            // The tape runs 30 east and 40 north from the origin.
            var tape = new GeoTape { Name = "T1", StartPointX = 0, StartPointY = 0, StartPointZ = 0, EndPointX = 30, EndPointY = 40, EndPointZ = 0 };
            job.Tapes.Add(tape);

            // 36.869898 is the angle in degrees whose tangent is 30/40, measured from +Y.
            Assert.Equal(36.869898, tape.AzimuthDegrees, 5);
            // The tape keeps its default 60 m length along that direction: 0.8 x 60 north.
            Assert.Equal(48, job.Bounds().Upper.Y, 9);

            var back = RoundTrip(job);
            Assert.Equal("T1", back.Tapes.Single().Name);
            Assert.Equal(48, back.Bounds().Upper.Y, 9);
        }
    }
}
