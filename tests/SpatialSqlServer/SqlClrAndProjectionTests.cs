using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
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
