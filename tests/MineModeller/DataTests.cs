/*
 * Integration tests of Mine Modeller data stored in SQLite. Pegs, groups, jobs and points are
 * written through PegServices or SQLiteDataAccess.Update. Each check reads them back through a
 * fresh MineModellerData filled by Load, so assertions see what reached the file rather than rows
 * still in memory. ProjectWithPegsInG1 builds a shared starting project. Each file test uses a new
 * temporary file name and deletes the file in finally. The last two tests cover the XML round trip
 * of peg plot parameters and filling an RTF template from a job's properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.TemplateManager;
using Xunit;

namespace BrireLix.Tests.MineModeller
{
    public class DataTests
    {
        /// <summary>
        /// Defaults to group "G1", type "T" and workplace "W1", with no backsight, so tests pass
        /// only the name, the location and anything that differs.
        /// </summary>
        static Peg NewPeg(string name, double x, double y, double z, string backsight = null, string group = "G1")
        {
            return new Peg { Name = name, PegGroup = group, PegType = "T", Workplace = "W1", Location = new SPoint3D(x, y, z), BacksightPegID = backsight };
        }

        /// <summary>
        /// Metadata is loaded before the pegs of a single group. As the point test's separate reads
        /// of G1 and G2 show, LoadPegData fills rows for the named group only.
        /// </summary>
        static MineModellerData Load(SQLiteDataAccess dal, string group = "G1")
        {
            var data = new MineModellerData();
            dal.LoadMetaData(data);
            dal.LoadPegData(data, group);
            return data;
        }

        /// <summary>A new file with groups G1 and G2 and pegs A, B, C saved in G1.</summary>
        static SQLiteDataAccess ProjectWithPegsInG1(string file)
        {
            var dal = (SQLiteDataAccess)DALLoader.DALS["Dcs file SQLite access"];
            dal.ConnectionString = "Data Source=file=" + file;
            // Makes the schema in the new file. The group rows below are added to the in-memory
            // data that PegServices is then built on.
            dal.CreateTables();
            var data = Load(dal);
            data.PegGroup.Rows.Add("G1");
            data.PegGroup.Rows.Add("G2");
            // Creates pegs A, B and C at X 100, 110 and 120 in G1 under one new job.
            new PegServices(data, dal).CreateOrUpdatePeg(new List<Peg> { NewPeg("A", 100, 200, 50), NewPeg("B", 110, 200, 50), NewPeg("C", 120, 200, 50) }, new PolarPegJob(), "G1", true);
            return dal;
        }

        [Fact]
        public void SQLiteStoresPegsGroupsAndJobsThroughPegServices()
        {
            string file = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                var dal = (SQLiteDataAccess)DALLoader.DALS["Dcs file SQLite access"];
                dal.ConnectionString = "Data Source=file=" + file;
                Assert.True(dal.CreateTables());
                // A null result is what the test takes as a valid Mine Modeller database.
                Assert.Null(dal.IsValidMineModellerDatabase());

                var data = Load(dal);
                var group = data.PegGroup.NewPegGroupRow();
                group.PegGroupCode = "G1";
                group.PegGroupName = "Level 1";
                data.PegGroup.AddPegGroupRow(group);
                var services = new PegServices(data, dal);

                // create: the workplace is added on the way, pegs are written in traverse order
                var job = new PolarPegJob { Surveyor = "ann" };
                // B comes first in the list although its backsight is A, so the order in which
                // pegs are written cannot simply be the list order.
                services.CreateOrUpdatePeg(new List<Peg> { NewPeg("B", 110, 200, 50, "A"), NewPeg("A", 100, 200, 50) }, job, "G1", true);
                // The job receives its ID only when the pegs are saved.
                Assert.NotNull(job.JobID);

                data = Load(dal);
                Assert.Equal("Level 1", data.PegGroup.FindByPegGroupCode("G1").PegGroupName);
                Assert.NotNull(data.Workplace.FindByWorkPlaceID("W1"));
                Assert.Equal(2, data.Peg.Rows.Count);
                var stored = PegServices.FromRow(data.Peg.FindByPegGroupCodePegID("G1", "B"));
                Assert.Equal(110, stored.Location.X);
                Assert.Equal("A", stored.BacksightPegID);
                // The job's data is stored as XML, and reading it back through
                // SurveyJob.FromXmlString brings back the surveyor.
                Assert.Equal("ann", ((PolarPegJob)SurveyJob.FromXmlString(data.PegJob.FindByJobID(job.JobID.Value).JobData)).Surveyor);

                // update, then approve the job
                services = new PegServices(data, dal);
                var update = new PolarPegJob();
                // Moves B to 111, 201, 51 under a second job, then approves the first job.
                services.UpdatePeg(new List<Peg> { NewPeg("B", 111, 201, 51, "A") }, update);
                services.ApprovePeg(job, "boss");

                // delete one peg of the group: the other stays
                data = Load(dal);
                services = new PegServices(data, dal);
                // Only the name is used to pick the peg to delete, since the location passed is
                // zeros.
                services.DeletePegs(new List<Peg> { NewPeg("A", 0, 0, 0) }, new PolarPegJob());

                data = Load(dal);
                Assert.Single(data.Peg.Rows.Cast<MineModellerData.PegRow>());
                Assert.Equal(111, data.Peg.FindByPegGroupCodePegID("G1", "B").X);
                Assert.Equal("boss", data.PegJob.FindByJobID(job.JobID.Value).ApprovedBy);
                // Three jobs were saved: create, update and delete.
                Assert.Equal(3, data.PegJob.Rows.Count);
                // Four results match one per peg per job: 2 from the create, 1 from the update and
                // 1 from the delete.
                Assert.Equal(4, data.PegJobResult.Rows.Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void JobCreatedInThisSessionIsApprovedWithoutReloading()
        {
            string file = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                var dal = (SQLiteDataAccess)DALLoader.DALS["Dcs file SQLite access"];
                dal.ConnectionString = "Data Source=file=" + file;
                Assert.True(dal.CreateTables());
                var data = Load(dal);
                var group = data.PegGroup.NewPegGroupRow();
                group.PegGroupCode = "G1";
                data.PegGroup.AddPegGroupRow(group);
                var services = new PegServices(data, dal);
                var job = new PolarPegJob();
                services.CreateOrUpdatePeg(new List<Peg> { NewPeg("A", 100, 200, 50) }, job, "G1", true);

                // the new job row has no rowid yet: the update must not write one
                services.ApprovePeg(job, "boss");

                // A fresh Load shows that the approval reached the file.
                Assert.Equal("boss", Load(dal).PegJob.FindByJobID(job.JobID.Value).ApprovedBy);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SQLiteSavesAChangedAndADeletedPointOfOneGroupOnly()
        {
            string file = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                var dal = (SQLiteDataAccess)DALLoader.DALS["Dcs file SQLite access"];
                dal.ConnectionString = "Data Source=file=" + file;
                dal.CreateTables();
                var data = Load(dal);
                // The values are the group, the point ID, then X, Y and Z. Three points go in G1
                // and one in G2.
                data.Point.Rows.Add("G1", "P1", 1.0, 0.0, 0.0);
                data.Point.Rows.Add("G1", "P2", 4.0, 0.0, 0.0);
                data.Point.Rows.Add("G1", "P3", 7.0, 0.0, 0.0);
                data.Point.Rows.Add("G2", "Q1", 9.0, 0.0, 0.0);
                // The first Update inserts all four rows.
                dal.Update(data);

                data = Load(dal);
                data.Point.Rows.Find(new object[] { "G1", "P2" })["X"] = 40.0;
                data.Point.Rows.Find(new object[] { "G1", "P3" }).Delete();
                // The second Update must send one changed row and one deleted row.
                dal.Update(data);

                var g1 = Load(dal).Point.Rows.Cast<DataRow>();
                // Doubles print without decimals here (1.0 shows as "1"), and the sorted text
                // gives "P1 1" then "P2 40". P3 is gone.
                Assert.Equal(new[] { "P1 1", "P2 40" }, g1.Select(r => r["PointID"] + " " + r["X"]).OrderBy(t => t));
                // The G2 point must be untouched by the G1 changes.
                Assert.Equal("Q1", Assert.Single(Load(dal, "G2").Point.Rows.Cast<DataRow>())["PointID"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PegsMadeInASecondGroupKeepTheirResults()
        {
            string file = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                var dal = ProjectWithPegsInG1(file);

                // Loads G2, which still has no pegs, while G1 already holds A, B and C.
                var data = Load(dal, "G2");
                new PegServices(data, dal).CreateOrUpdatePeg(new List<Peg> { NewPeg("X1", 0, 0, 0, null, "G2"), NewPeg("X2", 5, 0, 0, "X1", "G2") }, new PolarPegJob(), "G2", true);

                data = Load(dal, "G2");
                Assert.Equal(new[] { "X1", "X2" }, data.Peg.Rows.Cast<MineModellerData.PegRow>().Select(p => p.PegID).OrderBy(n => n));
                // Both new pegs keep a result row when read back through G2.
                Assert.Equal(2, data.PegJobResult.Rows.Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PegMovedAndDeletedAfterAnotherGroupsJob()
        {
            string file = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                var dal = ProjectWithPegsInG1(file);
                // A job saved in G2 first means that later G1 jobs follow another group's job.
                new PegServices(Load(dal, "G2"), dal).CreateOrUpdatePeg(new List<Peg> { NewPeg("X1", 0, 0, 0, null, "G2") }, new PolarPegJob(), "G2", true);

                var services = new PegServices(Load(dal), dal);
                services.UpdatePeg(new List<Peg> { NewPeg("C", 300, 200, 50) }, new PolarPegJob());
                Assert.Equal(300, Load(dal).Peg.FindByPegGroupCodePegID("G1", "C").X);

                services = new PegServices(Load(dal), dal);
                services.DeletePegs(new List<Peg> { NewPeg("C", 300, 200, 50) }, new PolarPegJob());
                // After C is moved to X 300 and then deleted, only A and B remain in G1.
                Assert.Equal(new[] { "A", "B" }, Load(dal).Peg.Rows.Cast<MineModellerData.PegRow>().Select(p => p.PegID).OrderBy(n => n));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PegPlotTypeParametersRoundTripAsXml()
        {
            var pars = new PegPlotTypeParameters { SymbolSize = 2.5, NumCircles = 3, LeftBorder = true, Layer = "Pegs" };
            pars.LeftColumns.Add(new PegPlotTypeParameters.ColumnData { Name = "PegID", Layer = "Left" });
            pars.RightColumns.Add(new PegPlotTypeParameters.ColumnData { Name = "Z", Layer = "Right" });

            // Serialize and Deserialize must bring back scalar settings as well as both column
            // lists.
            var back = PegPlotTypeParameters.Deserialize(pars.Serialize());

            Assert.Equal(2.5, back.SymbolSize);
            Assert.Equal(3, back.NumCircles);
            Assert.True(back.LeftBorder);
            Assert.Equal("Pegs", back.Layer);
            Assert.Equal("PegID", back.LeftColumns.Single().Name);
            Assert.Equal("Z", back.RightColumns.Single().Name);
        }

        [Fact]
        public void TemplateIsFilledFromAJobsProperties()
        {
            // A start and end 30 and 40 apart in X and Y are 50 apart, a 3-4-5 triangle, and the
            // filled text is expected to contain that 50.
            var job = new JoinJob { Surveyor = "ann", StartPoint = new SPoint3D(0, 0, 0), EndPoint = new SPoint3D(30, 40, 0) };
            var template = TemplateFiller.GetSampleDoc(typeof(JoinJob));

            string text = new TemplateFiller(template).GetRtfText(job);

            Assert.Contains("ann", text);
            Assert.Contains("50", text);
            // The placeholder must be replaced, not left in the text beside the value.
            Assert.DoesNotContain("«Surveyor»", text);
        }
    }
}
