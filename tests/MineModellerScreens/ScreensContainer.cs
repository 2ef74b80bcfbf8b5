/*
 * Hosts the Mine Modeller screens in tests over a SQLite database kept in a temp file, answering
 * the host interface mostly with fixed values. The constructor clears the shared cache, creates
 * the tables, loads metadata and seeds peg group G1 and peg type T. AddPegs then stores and
 * approves pegs through PegServices and reloads Data from the database. Dispose clears the cache
 * again and deletes the file. LoadPegData replaces Data with a new instance, so a screen holding
 * the earlier Data object does not see the reload.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerBLL;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>
    /// The screens' host over a SQLite Mine Modeller database made in a temp file: the main control (ucMain) that
    /// hosts them in the program is out of the build (it opens screens that exist nowhere), so the tests host them.
    /// </summary>
    internal sealed class ScreensContainer : IEditContainer, IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no hyphens) gives each container its own database
        /// file, so containers never share rows.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "mms-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Stays null when the container is built without a database, so AddPegs, LoadMetaData and
        /// LoadPegData need the database form.
        /// </summary>
        private readonly SQLiteDataAccess dal;

        public ScreensContainer(bool withDatabase = true)
        {
            // Clears the cache before any loading, so entries from an earlier container cannot
            // show through.
            Cacheing.Cache.Clear();
            Data = new MineModellerData();
            if (!withDatabase)
                return;
            dal = new SQLiteDataAccess();
            dal.ConnectionString = "Data Source=file=" + file;
            // A false return stops construction here rather than letting later loads run against
            // missing tables.
            if (!dal.CreateTables())
                throw new InvalidOperationException("tables not made");
            dal.LoadMetaData(Data);
            // The group code G1 and type code T seeded here are the codes NewPeg, CurrentGroup and
            // LookupApprovedPeg rely on.
            var group = Data.PegGroup.NewPegGroupRow();
            group.PegGroupCode = "G1";
            group.PegGroupName = "Level 1";
            Data.PegGroup.AddPegGroupRow(group);
            var type = Data.PegType.NewPegTypeRow();
            type.PegTypeCode = "T";
            Data.PegType.AddPegTypeRow(type);
            // Writes the seeded rows to the file, so the reload in LoadPegData finds them again.
            dal.Update(Data);
        }

        /// <summary>Stores approved pegs through the BLL, as a survey job would.</summary>
        public void AddPegs(params Peg[] pegs)
        {
            // One job covers every peg passed in a call: they are created in group G1 under it,
            // then approved through it.
            var job = new PolarPegJob { Surveyor = "ann" };
            var services = new PegServices(Data, dal);
            services.CreateOrUpdatePeg(new System.Collections.Generic.List<Peg>(pegs), job, "G1", true);
            services.ApprovePeg(job, "boss");
            // Reloads so Data holds the rows as stored, not the in-memory rows PegServices worked
            // on.
            LoadPegData();
        }

        /// <summary>The database's connection string, for a host that opens it through its settings.</summary>
        public string ConnectionString => "Data Source=file=" + file;

        /// <summary>
        /// Uses the seeded group and type codes, so the pegs it builds fit rows that exist in the
        /// database.
        /// </summary>
        public static Peg NewPeg(string name, double x, double y, double z)
        {
            return new Peg { Name = name, PegGroup = "G1", PegType = "T", Workplace = "W1", Location = new SPoint3D(x, y, z) };
        }

        public void Dispose()
        {
            Cacheing.Cache.Clear();
            File.Delete(file);
        }

        /// <summary>
        /// From here on the host answers with fixed values: no current editor, never dirty, never
        /// cancelled, admin always granted and every peg treated as approved.
        /// </summary>
        public void ClearData() { }
        public UserControl CurrentEditor => null;
        public MineModellerData Data { get; private set; }
        public IMineModellerDataAccess GetDAL() => dal;
        public bool DataDirty() => false;
        /// <summary>The drawing surface the screens draw on; none unless a test hands one in.</summary>
        public IGraphics Graphics { get; set; }
        public void LoadMetaData() { dal.LoadMetaData(Data); }
        public void LoadSettings() { }
        public void LoadTemplates() { }
        public void LoadPegData() { Data = new MineModellerData(); dal.LoadMetaData(Data); dal.LoadPegData(Data, "G1"); }
        public string AppName => "Mine Modeller";
        public ErrorTolerances GetErrorTolerances() => new ErrorTolerances();
        public AppSettings GetSettings() => new AppSettings();
        public bool SetCurrentEditor(UserControl uc) => true;
        public void StatusMsg(string text) { }
        public void SetProgressPercentage(int percentage) { }
        public string CurrentGroup => "G1";
        public string CurrentGroupProjectionWKT => string.Empty;
        public BrireLix.Spatial.CoordinateTransformation PegToDesignTransform => null;
        public bool IsAdmin(WindowsIdentity wi = null) => true;
        public bool TryAdmin(WindowsIdentity wi = null) => true;
        public string AdminGroup => string.Empty;
        /// <summary>
        /// Looks the peg up by its key of group G1 plus peg ID in the current Data, so it only
        /// finds pegs loaded by the last LoadPegData.
        /// </summary>
        public MineModellerData.PegRow LookupApprovedPeg(string pegID) => Data.Peg.FindByPegGroupCodePegID("G1", pegID);
        public bool IsPegApproved(MineModellerData.PegRow pr) => true;
        public bool CheckCancel() => false;
        public void ResetCancel() { }
        public void ShowCancel() { }
        public void Print() { }
        public bool ViewPegJob(SurveyJob job) => false;
        public bool ViewOffsetJob(SurveyJob job) => false;
    }
}
