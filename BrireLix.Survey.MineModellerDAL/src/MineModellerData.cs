/*
 * Builds a typed ADO.NET DataSet by hand: each table derives from TypedTable, which adds columns
 * from alternating name and type pairs, sets the primary key and makes the table create its own
 * row class through a factory delegate. Rows derive from TypedRow, whose Get and Set map DBNull to
 * an exception on read and null to DBNull on write. The two job tables share their columns through
 * JobTable, and Peg and PegJobResult share PegRowBase.PegColumns, so both peg tables carry
 * identical peg columns. The constructor adds every table before any relation because a relation
 * can only join tables already in the DataSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrireLix.Survey.MineModellerDAL
{
    /// <summary>
    /// The Mine Modeller schema: workplaces, peg groups and types, pegs and the jobs that made
    /// them, points, settings, plot templates and surfaces. Each table is keyed as its Find
    /// methods read; the relations tie pegs and job results to their job and pegs to their type.
    /// </summary>
    public partial class MineModellerData : DataSet
    {
        /// <summary>
        /// The tables already exist here because property initializers run before the constructor
        /// body, so each MineModellerData instance gets its own fourteen tables.
        /// </summary>
        public MineModellerData()
        {
            DataSetName = "MineModellerData";
            // Must come before the Relations.Add calls below: a relation whose tables are not in
            // this DataSet's Tables collection is rejected.
            Tables.AddRange(new DataTable[] { Workplace, PegGroup, PegType, PointGroup, Settings, Template, PegJob, PegImport, Peg, PegJobResult, PointJob, PointImport, Point, Surface });
            // The false argument creates no unique or foreign key constraints, so a Peg may hold a
            // JobID with no PegJob row; its PegJobRow property then returns null, and deleting a
            // job leaves its pegs in place.
            Relations.Add(new DataRelation("PegJob_Peg", PegJob.Columns["JobID"], Peg.Columns["JobID"], false));
            Relations.Add(new DataRelation("PegJob_PegJobResult", PegJob.Columns["JobID"], PegJobResult.Columns["PegJobID"], false));
            Relations.Add(new DataRelation("PegType_Peg", PegType.Columns["PegTypeCode"], Peg.Columns["PegTypeCode"], false));
            Relations.Add(new DataRelation("PointJob_Point", PointJob.Columns["JobID"], Point.Columns["JobID"], false));
        }

        /// <summary>
        /// Get-only properties initialized once, so the table objects never change for the life of
        /// the DataSet and callers may hold on to them.
        /// </summary>
        public WorkplaceDataTable Workplace { get; } = new WorkplaceDataTable();
        public PegGroupDataTable PegGroup { get; } = new PegGroupDataTable();
        public PegTypeDataTable PegType { get; } = new PegTypeDataTable();
        public PointGroupDataTable PointGroup { get; } = new PointGroupDataTable();
        public SettingsDataTable Settings { get; } = new SettingsDataTable();
        public TemplateDataTable Template { get; } = new TemplateDataTable();
        public PegJobDataTable PegJob { get; } = new PegJobDataTable();
        public PegImportDataTable PegImport { get; } = new PegImportDataTable();
        public PegDataTable Peg { get; } = new PegDataTable();
        public PegJobResultDataTable PegJobResult { get; } = new PegJobResultDataTable();
        public PointJobDataTable PointJob { get; } = new PointJobDataTable();
        public PointImportDataTable PointImport { get; } = new PointImportDataTable();
        public PointDataTable Point { get; } = new PointDataTable();
        public SurfaceDataTable Surface { get; } = new SurfaceDataTable();

        /// <summary>Common part of the typed tables: columns, key, typed rows, their indexer and enumeration.</summary>
        public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Row factory used by NewRowFromBuilder; it is the only way rows of this table are
            /// built, which is what makes the casts to TRow in the derived tables hold.
            /// </summary>
            readonly Func<DataRowBuilder, TRow> make;
            /// <summary>
            /// columns must alternate a string name and a Type, so an odd count throws on the last
            /// pair; for example ("X", typeof(double), "Y", typeof(double)) is read at i = 0 and i
            /// = 2 and adds two double columns.
            /// </summary>
            protected TypedTable(string name, Func<DataRowBuilder, TRow> make, string[] key, params object[] columns)
            {
                TableName = name;
                this.make = make;
                for (int i = 0; i < columns.Length; i += 2)
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                // Every key name must be one of the columns added above; setting PrimaryKey also
                // makes those columns unique and non-null, so adding a row with a duplicate or
                // missing key throws.
                PrimaryKey = Array.ConvertAll(key, k => Columns[k]);
            }
            /// <summary>
            /// Indexes by position in Rows, not by key; use the Find methods to look up a row by
            /// its key.
            /// </summary>
            public TRow this[int index] { get { return (TRow)Rows[index]; } }
            /// <summary>
            /// DataTable calls this from NewRow and from Rows.Add with a value array, so every row
            /// in the table is a TRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return make(builder); }
            protected override Type GetRowType() { return typeof(TRow); }
            /// <summary>
            /// Key values must be given in PrimaryKey order, for example group code then peg ID for
            /// Peg; returns null when no row matches.
            /// </summary>
            protected TRow Find(params object[] key) { return (TRow)Rows.Find(key); }
            /// <summary>
            /// Lazily wraps the live Rows collection, so adding or removing rows while enumerating
            /// throws.
            /// </summary>
            public IEnumerator<TRow> GetEnumerator() { return Rows.Cast<TRow>().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        /// <summary>Common part of the typed rows: a DBNull read throws, as typed rows do.</summary>
        public abstract class TypedRow : DataRow
        {
            protected TypedRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// The unboxing cast needs T to match the column type exactly: Get&lt;int&gt; works on
            /// an int column, while Get&lt;double&gt; on that same column throws
            /// InvalidCastException.
            /// </summary>
            protected T Get<T>(string column)
            {
                object v = this[column];
                // Callers that allow empty columns check the matching IsXNull method first, as a
                // DBNull value never reaches the cast.
                if (v == DBNull.Value) throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
                return (T)v;
            }
            /// <summary>
            /// Passing null clears the column; for double and int properties, which cannot pass
            /// null, the SetXNull methods serve instead.
            /// </summary>
            protected void Set(string column, object value) { this[column] = value ?? DBNull.Value; }
        }

        public class WorkplaceDataTable : TypedTable<WorkplaceRow>
        {
            public WorkplaceDataTable() : base("Workplace", b => new WorkplaceRow(b), new[] { "WorkPlaceID" }, "WorkPlaceID", typeof(string), "WorkPlaceName", typeof(string)) { }
            public WorkplaceRow NewWorkplaceRow() { return (WorkplaceRow)NewRow(); }
            public void AddWorkplaceRow(WorkplaceRow row) { Rows.Add(row); }
            /// <summary>
            /// Values are taken in column order, ID then name; the returned row comes from
            /// NewRowFromBuilder, so the cast holds, and a repeated ID throws.
            /// </summary>
            public WorkplaceRow AddWorkplaceRow(string workPlaceID, string workPlaceName) { return (WorkplaceRow)Rows.Add(workPlaceID, workPlaceName); }
            public WorkplaceRow FindByWorkPlaceID(string workPlaceID) { return Find(workPlaceID); }
        }
        public class WorkplaceRow : TypedRow
        {
            internal WorkplaceRow(DataRowBuilder rb) : base(rb) { }
            public string WorkPlaceID { get { return Get<string>("WorkPlaceID"); } set { Set("WorkPlaceID", value); } }
            public string WorkPlaceName { get { return Get<string>("WorkPlaceName"); } set { Set("WorkPlaceName", value); } }
        }

        public class PegGroupDataTable : TypedTable<PegGroupRow>
        {
            /// <summary>
            /// ProjectionWKT holds the group's coordinate system definition and may be empty; check
            /// IsProjectionWKTNull before reading it.
            /// </summary>
            public PegGroupDataTable() : base("PegGroup", b => new PegGroupRow(b), new[] { "PegGroupCode" }, "PegGroupCode", typeof(string), "PegGroupName", typeof(string), "ProjectionWKT", typeof(string)) { }
            public PegGroupRow NewPegGroupRow() { return (PegGroupRow)NewRow(); }
            public void AddPegGroupRow(PegGroupRow row) { Rows.Add(row); }
            public PegGroupRow FindByPegGroupCode(string pegGroupCode) { return Find(pegGroupCode); }
        }
        public class PegGroupRow : TypedRow
        {
            internal PegGroupRow(DataRowBuilder rb) : base(rb) { }
            public string PegGroupCode { get { return Get<string>("PegGroupCode"); } set { Set("PegGroupCode", value); } }
            public string PegGroupName { get { return Get<string>("PegGroupName"); } set { Set("PegGroupName", value); } }
            public string ProjectionWKT { get { return Get<string>("ProjectionWKT"); } set { Set("ProjectionWKT", value); } }
            public bool IsPegGroupNameNull() { return IsNull("PegGroupName"); }
            public bool IsProjectionWKTNull() { return IsNull("ProjectionWKT"); }
        }

        public class PegTypeDataTable : TypedTable<PegTypeRow>
        {
            public PegTypeDataTable() : base("PegType", b => new PegTypeRow(b), new[] { "PegTypeCode" }, "PegTypeCode", typeof(string), "PegTypeDescription", typeof(string), "PegTypePlotPars", typeof(string)) { }
            public PegTypeRow NewPegTypeRow() { return (PegTypeRow)NewRow(); }
            public void AddPegTypeRow(PegTypeRow row) { Rows.Add(row); }
            public PegTypeRow FindByPegTypeCode(string pegTypeCode) { return Find(pegTypeCode); }
        }
        public class PegTypeRow : TypedRow
        {
            internal PegTypeRow(DataRowBuilder rb) : base(rb) { }
            public string PegTypeCode { get { return Get<string>("PegTypeCode"); } set { Set("PegTypeCode", value); } }
            public string PegTypeDescription { get { return Get<string>("PegTypeDescription"); } set { Set("PegTypeDescription", value); } }
            /// <summary>The peg plot parameters as PegPlotTypeParameters XML; null when not set.</summary>
            public string PegTypePlotPars { get { return IsNull("PegTypePlotPars") ? null : (string)this["PegTypePlotPars"]; } set { Set("PegTypePlotPars", value); } }
        }

        public class PointGroupDataTable : TypedTable<PointGroupRow>
        {
            /// <summary>
            /// Keyed by PointGroupCode; PointGroupName is a column without a typed accessor and is
            /// read through the row indexer.
            /// </summary>
            public PointGroupDataTable() : base("PointGroup", b => new PointGroupRow(b), new[] { "PointGroupCode" }, "PointGroupCode", typeof(string), "PointGroupName", typeof(string)) { }
        }
        public class PointGroupRow : TypedRow
        {
            internal PointGroupRow(DataRowBuilder rb) : base(rb) { }
            public string PointGroupCode { get { return Get<string>("PointGroupCode"); } set { Set("PointGroupCode", value); } }
        }

        public class SettingsDataTable : TypedTable<SettingsRow>
        {
            /// <summary>
            /// One row per named settings set, keyed by SettingsName; AppSettings and ErrorSettings
            /// may be DBNull.
            /// </summary>
            public SettingsDataTable() : base("Settings", b => new SettingsRow(b), new[] { "SettingsName" }, "SettingsName", typeof(string), "AppSettings", typeof(string), "ErrorSettings", typeof(string)) { }
            public SettingsRow NewSettingsRow() { return (SettingsRow)NewRow(); }
            public void AddSettingsRow(SettingsRow row) { Rows.Add(row); }
        }
        public class SettingsRow : TypedRow
        {
            internal SettingsRow(DataRowBuilder rb) : base(rb) { }
            public string SettingsName { get { return Get<string>("SettingsName"); } set { Set("SettingsName", value); } }
            public string AppSettings { get { return Get<string>("AppSettings"); } set { Set("AppSettings", value); } }
            public string ErrorSettings { get { return Get<string>("ErrorSettings"); } set { Set("ErrorSettings", value); } }
            public bool IsAppSettingsNull() { return IsNull("AppSettings"); }
            public bool IsErrorSettingsNull() { return IsNull("ErrorSettings"); }
        }

        public class TemplateDataTable : TypedTable<TemplateRow>
        {
            /// <summary>
            /// Document is stored as raw bytes; Get&lt;byte[]&gt; returns the array held in the
            /// row.
            /// </summary>
            public TemplateDataTable() : base("Template", b => new TemplateRow(b), new[] { "Name" }, "Name", typeof(string), "Document", typeof(byte[])) { }
            public TemplateRow NewTemplateRow() { return (TemplateRow)NewRow(); }
            public void AddTemplateRow(TemplateRow row) { Rows.Add(row); }
            public TemplateRow FindByName(string name) { return Find(name); }
        }
        public class TemplateRow : TypedRow
        {
            internal TemplateRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
            public byte[] Document { get { return Get<byte[]>("Document"); } set { Set("Document", value); } }
            public bool IsDocumentNull() { return IsNull("Document"); }
        }

        /// <summary>Jobs are keyed by JobID, counted up from the highest loaded.</summary>
        public abstract class JobTable<TRow> : TypedTable<TRow> where TRow : JobRow
        {
            /// <summary>
            /// PegJob and PointJob get these same eight columns in this order, keyed by JobID.
            /// </summary>
            protected JobTable(string name, Func<DataRowBuilder, TRow> make) : base(name, make, new[] { "JobID" },
                "JobID", typeof(int), "PegGroupCode", typeof(string), "JobType", typeof(string), "JobDescription", typeof(string),
                "JobDate", typeof(DateTime), "Surveyor", typeof(string), "ApprovedBy", typeof(string), "JobData", typeof(string))
            {
                // New rows get the next ID without the caller setting one; with seed 1 and an
                // empty table the first two new jobs get 1 and 2, and loaded rows with larger IDs
                // move the counter past them.
                Columns["JobID"].AutoIncrement = true;
                Columns["JobID"].AutoIncrementSeed = 1;
            }
            public TRow FindByJobID(int jobID) { return Find(jobID); }
        }
        public abstract partial class JobRow : TypedRow
        {
            protected JobRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Pegs and points link to a job through this value; see the PegJob_Peg and
            /// PointJob_Point relations.
            /// </summary>
            public int JobID { get { return Get<int>("JobID"); } set { Set("JobID", value); } }
            public string PegGroupCode { get { return Get<string>("PegGroupCode"); } set { Set("PegGroupCode", value); } }
            public string JobType { get { return Get<string>("JobType"); } set { Set("JobType", value); } }
            public string JobDescription { get { return Get<string>("JobDescription"); } set { Set("JobDescription", value); } }
            /// <summary>
            /// JobDate is a value type, so reading it from a DBNull column throws rather than
            /// returning a default date.
            /// </summary>
            public DateTime JobDate { get { return Get<DateTime>("JobDate"); } set { Set("JobDate", value); } }
            public string Surveyor { get { return Get<string>("Surveyor"); } set { Set("Surveyor", value); } }
            public string ApprovedBy { get { return Get<string>("ApprovedBy"); } set { Set("ApprovedBy", value); } }
            public string JobData { get { return Get<string>("JobData"); } set { Set("JobData", value); } }
        }

        public class PegJobDataTable : JobTable<PegJobRow>
        {
            public PegJobDataTable() : base("PegJob", b => new PegJobRow(b)) { }
            public PegJobRow NewPegJobRow() { return (PegJobRow)NewRow(); }
            public void AddPegJobRow(PegJobRow row) { Rows.Add(row); }
        }
        /// <summary>
        /// Adds nothing to JobRow; the separate class gives PegRow.PegJobRow its own row type.
        /// </summary>
        public class PegJobRow : JobRow { internal PegJobRow(DataRowBuilder rb) : base(rb) { } }

        public class PointJobDataTable : JobTable<PointJobRow>
        {
            public PointJobDataTable() : base("PointJob", b => new PointJobRow(b)) { }
            public PointJobRow NewPointJobRow() { return (PointJobRow)NewRow(); }
            public void AddPointJobRow(PointJobRow row) { Rows.Add(row); }
        }
        public class PointJobRow : JobRow { internal PointJobRow(DataRowBuilder rb) : base(rb) { } }

        /// <summary>A peg as stored (Peg) or as a job left it (PegJobResult).</summary>
        public abstract class PegRowBase : TypedRow
        {
            protected PegRowBase(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Alternating name and type pairs read by both the Peg and PegJobResult constructors,
            /// so changing this array changes both tables together.
            /// </summary>
            internal static readonly object[] PegColumns = { "PegGroupCode", typeof(string), "PegID", typeof(string), "PegTypeCode", typeof(string),
                "WorkplaceID", typeof(string), "BackSightPegID", typeof(string), "X", typeof(double), "Y", typeof(double), "Z", typeof(double),
                "FloorElevation", typeof(double), "GradeElevation", typeof(double), "ReefElevation", typeof(double) };
            public string PegGroupCode { get { return Get<string>("PegGroupCode"); } set { Set("PegGroupCode", value); } }
            public string PegID { get { return Get<string>("PegID"); } set { Set("PegID", value); } }
            public string PegTypeCode { get { return Get<string>("PegTypeCode"); } set { Set("PegTypeCode", value); } }
            public string WorkplaceID { get { return Get<string>("WorkplaceID"); } set { Set("WorkplaceID", value); } }
            public string BackSightPegID { get { return Get<string>("BackSightPegID"); } set { Set("BackSightPegID", value); } }
            public double X { get { return Get<double>("X"); } set { Set("X", value); } }
            public double Y { get { return Get<double>("Y"); } set { Set("Y", value); } }
            public double Z { get { return Get<double>("Z"); } set { Set("Z", value); } }
            public double FloorElevation { get { return Get<double>("FloorElevation"); } set { Set("FloorElevation", value); } }
            public double GradeElevation { get { return Get<double>("GradeElevation"); } set { Set("GradeElevation", value); } }
            public double ReefElevation { get { return Get<double>("ReefElevation"); } set { Set("ReefElevation", value); } }
            public bool IsWorkplaceIDNull() { return IsNull("WorkplaceID"); }
            public bool IsBackSightPegIDNull() { return IsNull("BackSightPegID"); }
            public bool IsFloorElevationNull() { return IsNull("FloorElevation"); }
            public bool IsGradeElevationNull() { return IsNull("GradeElevation"); }
            public bool IsReefElevationNull() { return IsNull("ReefElevation"); }
            /// <summary>
            /// These are how a caller empties an elevation, since the double properties cannot be
            /// given null.
            /// </summary>
            public void SetFloorElevationNull() { this["FloorElevation"] = DBNull.Value; }
            public void SetGradeElevationNull() { this["GradeElevation"] = DBNull.Value; }
            public void SetReefElevationNull() { this["ReefElevation"] = DBNull.Value; }
        }

        public class PegDataTable : TypedTable<PegRow>
        {
            /// <summary>
            /// The composite key lets the same PegID exist in different peg groups; JobID is
            /// appended after the peg columns, so it is the last column.
            /// </summary>
            public PegDataTable() : base("Peg", b => new PegRow(b), new[] { "PegGroupCode", "PegID" }, PegRowBase.PegColumns) { Columns.Add("JobID", typeof(int)); }
            public PegRow NewPegRow() { return (PegRow)NewRow(); }
            public void AddPegRow(PegRow row) { Rows.Add(row); }
            /// <summary>
            /// Arguments go in key order, group code first, then peg ID.
            /// </summary>
            public PegRow FindByPegGroupCodePegID(string pegGroupCode, string pegID) { return Find(pegGroupCode, pegID); }
        }
        public class PegRow : PegRowBase
        {
            internal PegRow(DataRowBuilder rb) : base(rb) { }
            public int JobID { get { return Get<int>("JobID"); } set { Set("JobID", value); } }
            /// <summary>
            /// Navigates PegJob_Peg by JobID, returning null when no job matches; the setter copies
            /// the job's JobID into this row, and needs the table to sit in a DataSet holding that
            /// relation.
            /// </summary>
            public PegJobRow PegJobRow { get { return (PegJobRow)GetParentRow("PegJob_Peg"); } set { SetParentRow(value, Table.DataSet.Relations["PegJob_Peg"]); } }
            /// <summary>
            /// Same pattern via PegType_Peg on PegTypeCode, so assigning a PegTypeRow overwrites
            /// this row's PegTypeCode.
            /// </summary>
            public PegTypeRow PegTypeRow { get { return (PegTypeRow)GetParentRow("PegType_Peg"); } set { SetParentRow(value, Table.DataSet.Relations["PegType_Peg"]); } }
        }

        public class PegJobResultDataTable : TypedTable<PegJobResultRow>
        {
            /// <summary>
            /// Column order is ResultID, PegJobID, then the shared peg columns, which is the order
            /// Rows.Add with a value array expects.
            /// </summary>
            public PegJobResultDataTable() : base("PegJobResult", b => new PegJobResultRow(b), new[] { "ResultID" }, "ResultID", typeof(int), "PegJobID", typeof(int))
            {
                // Each result gets its own counter-based ID, so one job may leave several results
                // for the same peg.
                Columns["ResultID"].AutoIncrement = true;
                Columns["ResultID"].AutoIncrementSeed = 1;
                // Repeats the base constructor's pair loop, since these columns come after the two
                // declared above.
                for (int i = 0; i < PegRowBase.PegColumns.Length; i += 2) Columns.Add((string)PegRowBase.PegColumns[i], (Type)PegRowBase.PegColumns[i + 1]);
            }
            public PegJobResultRow NewPegJobResultRow() { return (PegJobResultRow)NewRow(); }
            public void AddPegJobResultRow(PegJobResultRow row) { Rows.Add(row); }
        }
        public class PegJobResultRow : PegRowBase
        {
            internal PegJobResultRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Matches PegJob.JobID through the PegJob_PegJobResult relation.
            /// </summary>
            public int PegJobID { get { return Get<int>("PegJobID"); } set { Set("PegJobID", value); } }
        }

        /// <summary>Imported files of pegs or points, per group.</summary>
        public class PegImportDataTable : TypedTable<PegImportRow>
        {
            /// <summary>
            /// ImportID counts up like JobID; PegGroupCode ties the import to a group.
            /// </summary>
            public PegImportDataTable() : base("PegImport", b => new PegImportRow(b), new[] { "ImportID" },
                "ImportID", typeof(int), "PegGroupCode", typeof(string), "FileName", typeof(string), "ImportDate", typeof(DateTime), "Tag", typeof(string))
            { Columns["ImportID"].AutoIncrement = true; Columns["ImportID"].AutoIncrementSeed = 1; }
        }
        /// <summary>
        /// No typed accessors; columns are read and written by name through the DataRow indexer.
        /// </summary>
        public class PegImportRow : TypedRow { internal PegImportRow(DataRowBuilder rb) : base(rb) { } }

        public class PointImportDataTable : TypedTable<PointImportRow>
        {
            public PointImportDataTable() : base("PointImport", b => new PointImportRow(b), new[] { "ImportID" },
                "ImportID", typeof(int), "PegGroupCode", typeof(string), "FileName", typeof(string), "ImportDate", typeof(DateTime), "Tag", typeof(string))
            { Columns["ImportID"].AutoIncrement = true; Columns["ImportID"].AutoIncrementSeed = 1; }
        }
        public class PointImportRow : TypedRow { internal PointImportRow(DataRowBuilder rb) : base(rb) { } }

        public class PointDataTable : TypedTable<PointRow>
        {
            /// <summary>
            /// Keyed like Peg by group and ID; JobID matches PointJob.JobID through PointJob_Point.
            /// </summary>
            public PointDataTable() : base("Point", b => new PointRow(b), new[] { "PegGroupCode", "PointID" },
                "PegGroupCode", typeof(string), "PointID", typeof(string), "X", typeof(double), "Y", typeof(double), "Z", typeof(double), "Label", typeof(string), "JobID", typeof(int)) { }
        }
        public class PointRow : TypedRow { internal PointRow(DataRowBuilder rb) : base(rb) { } }

        public class SurfaceDataTable : TypedTable<SurfaceRow>
        {
            /// <summary>
            /// Keyed by Name, so two surfaces cannot share a name; all other columns are plain
            /// strings read by name.
            /// </summary>
            public SurfaceDataTable() : base("Surface", b => new SurfaceRow(b), new[] { "Name" },
                "Name", typeof(string), "Description", typeof(string), "GridName", typeof(string), "NamingConvention", typeof(string),
                "QAPlan", typeof(string), "HardnessScale", typeof(string), "Datum", typeof(string)) { }
        }
        public class SurfaceRow : TypedRow { internal SurfaceRow(DataRowBuilder rb) : base(rb) { } }
    }
}
