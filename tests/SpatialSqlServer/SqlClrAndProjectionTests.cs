using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class SqlClrAndProjectionTests
    {
        // The functions and aggregates are called as SQL Server calls them: static methods taking
        // SqlTypes, and aggregates through Init / Accumulate / Merge / Terminate.
        [Fact]
        public void SqlClrFunctionsAndAggregates()
        {
            Assert.Equal("POINT(1 2)", FunctionalMethods.MakePoint(1, 2).ToString());
            SqlBytes wkb = Geometry.Parse("POLYGON((0 0,4 0,4 3,0 3,0 0))").AsBinary();
            Assert.Equal("0,0,0,4,3,0", FunctionalMethods.Bounds(wkb).CoordsToString());

            var a = new BuildLineString();
            a.Init();
            a.Accumulate(Geometry.Parse("POINT(0 0)"));
            a.Accumulate(Geometry.Parse("POINT(3 4)"));
            var b = new BuildLineString();
            b.Init();
            b.Accumulate(Geometry.Parse("POINT(6 8)"));
            a.Merge(b);
            Assert.Equal(10.0, a.Terminate().Length(), 6);

            var h = new ComputeHistogram();
            h.Init();
            foreach (double v in new[] { 0.5, 2.5, 2.7 })
                h.Accumulate(v, 0, 10, 5);
            var h2 = new ComputeHistogram();
            h2.Init();
            h2.Accumulate(2.2, 0, 10, 5);
            h.Merge(h2);
            Histogram result = h.Terminate();
            int total = 0;
            for (int i = 0; i < result.Count; i++) total += result.Bucket(i).Count;
            Assert.Equal(4, total);
        }

        // Squares [0,4] and [1,5] in one group, [0,3] in another, and a group that saw no rows.
        [Fact]
        public void IntersectionAggregateOfParallelGroupsIsTheCommonSquare()
        {
            var a = new IntersectionAggregate();
            a.Init();
            a.Accumulate(Geometry.Parse("POLYGON((0 0,4 0,4 4,0 4,0 0))"));
            a.Accumulate(Geometry.Parse("POLYGON((1 1,5 1,5 5,1 5,1 1))"));
            var b = new IntersectionAggregate();
            b.Init();
            b.Accumulate(Geometry.Parse("POLYGON((0 0,3 0,3 3,0 3,0 0))"));
            var empty = new IntersectionAggregate();
            empty.Init();
            a.Merge(b);
            a.Merge(empty);
            Assert.Equal(4.0, a.Terminate().Area(), 6);
        }

        // Lags 1 and 3 (tolerance 0.5) and 9 (tolerance 5); values 1, 3, 6 at x = 0, 1, 3 in two groups.
        // Distance 2 and a point with itself fall in no lag; each pair counts both ways.
        [Fact]
        public void ComputeVariogramPutsEachPairInTheLagWhoseToleranceHoldsItsDistance()
        {
            var ms = new System.IO.MemoryStream();
            var w = new System.IO.BinaryWriter(ms);
            w.Write(0); w.Write(2); w.Write(2.0); w.Write(0.5); w.Write(1); w.Write(10.0); w.Write(5.0);
            w.Write(1); w.Write(0.0); w.Write(360.0); w.Write(180.0);
            w.Write(1); w.Write(-90.0); w.Write(180.0); w.Write(90.0); w.Write(0.0);
            VariogramSpec spec = VariogramSpec.FromBinary(ms.ToArray());
            var a = new ComputeVariogram();
            a.Init();
            a.Accumulate(spec, new LocatedVariable(new SPoint3D(0, 0, 0), 1.0));
            a.Accumulate(spec, new LocatedVariable(new SPoint3D(1, 0, 0), 3.0));
            var b = new ComputeVariogram();
            b.Init();
            b.Accumulate(spec, new LocatedVariable(new SPoint3D(3, 0, 0), 6.0));
            a.Merge(b);
            Variogram v = a.Terminate();
            Assert.Equal(new[] { 2, 2, 0 }, new[] { 0, 1, 2 }.Select(i => v.Bucket(i, 0, 0).Count));
            Assert.Equal(new[] { 8.0, 50.0, 0.0 }, new[] { 0, 1, 2 }.Select(i => v.Bucket(i, 0, 0).SumX2[0]));
        }

        // The default lags, one direction and one dip: written as XML and parsed back, the variogram keeps its buckets.
        [Fact]
        public void VariogramXmlParsesBackIntoTheSameBuckets()
        {
            var ms = new System.IO.MemoryStream();
            var w = new System.IO.BinaryWriter(ms);
            w.Write(0); w.Write(5); w.Write(1.0); w.Write(0.5); w.Write(5); w.Write(10.0); w.Write(5.0);
            w.Write(1); w.Write(0.0); w.Write(360.0); w.Write(180.0);
            w.Write(1); w.Write(-90.0); w.Write(180.0); w.Write(90.0); w.Write(0.0);
            VariogramSpec spec = VariogramSpec.FromBinary(ms.ToArray());
            var a = new ComputeVariogram();
            a.Init();
            foreach (var x in new[] { 0.0, 1.0, 3.0 })
                a.Accumulate(spec, new LocatedVariable(new SPoint3D(x, 0, 0), x * x));
            Variogram v = a.Terminate();
            Variogram back = Variogram.Parse(v.ToString());
            Assert.Equal(v.ToString(), back.ToString());
            Assert.Equal(new[] { 2, 4, 4, 2, 0 }, Enumerable.Range(0, 5).Select(i => back.Bucket(i, 0, 0).Count));
        }

        // Inside SQL Server VerifyLicense hands the stored key to Parameters.CheckLicense: the validator refuses it, and from then on
        // every geometry made (VerifyLicense(null)) throws. Own domain: the refusal holds for the rest of the process.
        [Fact]
        public void LicenceCheckIsRefusedAndGeometriesThenThrow()
        {
            var domain = AppDomain.CreateDomain("SqlServerLicence", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(CheckLicenceInOwnDomain);
                Assert.Equal(true, domain.GetData("checked"));
                Assert.False(string.IsNullOrEmpty((string)domain.GetData("reason")));
                Assert.Equal(typeof(LicenseException).FullName, domain.GetData("thrown"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void CheckLicenceInOwnDomain()
        {
            Geometry.Parse("POINT(1 2)"); // unchecked: no connection, no check yet
            Parameters p = Parameters.TheParameters;
            p.LicenseType = Parameters.LicenseTypeEnum.File;
            p.CheckLicense(new byte[] { 1, 2, 3, 4 }, null);
            AppDomain.CurrentDomain.SetData("checked", p.Checked);
            AppDomain.CurrentDomain.SetData("reason", p.Reason);
            try { Geometry.Parse("POINT(1 2)"); }
            catch (Exception ex) { AppDomain.CurrentDomain.SetData("thrown", ex.GetType().FullName); }
        }

        [Fact]
        public void TransformBetweenTwoSystemsOfTheSridTable()
        {
            Dictionary<int, string> srids = CoordinateTransformation.GetdefaultSpatialReferenceSystemsDictionary();
            var ct = new CoordinateTransformation(srids[4326], srids[32633]);
            // 15 E is the central meridian of UTM zone 33: easting 500000 there.
            SPoint2D p = ct.Transform2D(new SPoint2D(15, 45));
            Assert.Equal(500000.0, p.X, 3);
            Assert.InRange(p.Y, 4980000, 4990000);
            SPoint2D back = ct.InverseTransform2D(p);
            Assert.Equal(45.0, back.Y, 6);
        }
    }
}
