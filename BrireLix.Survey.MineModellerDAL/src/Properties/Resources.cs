namespace BrireLix.Survey.MineModellerDAL.Properties
{
    /// <summary>
    /// SQL the SQLite back end runs when it upgrades a file whose jobs still stand in the old
    /// tJob table: the new tJob, then the group and job tables where missing.
    /// </summary>
    internal static class Resources
    {
        internal const string SQLiteCreatejGroup = "CREATE TABLE [tJob] ([Name] TEXT NOT NULL, [JobType] TEXT)";
        internal const string SQLiteCreatejPegGroup = "CREATE TABLE IF NOT EXISTS [PegGroup] ([PegGroupCode] TEXT NOT NULL PRIMARY KEY, [PegGroupName] TEXT, [ProjectionWKT] TEXT)";
        internal const string SQLiteCreatejPegJob = "CREATE TABLE IF NOT EXISTS [PegJob] ([JobID] INT PRIMARY KEY, [PegGroupCode] TEXT, [JobType] TEXT, [JobDescription] TEXT, [JobDate] DATETIME, [Surveyor] TEXT, [ApprovedBy] TEXT, [JobData] TEXT)";
        internal const string SQLiteCreatejPointJob = "CREATE TABLE IF NOT EXISTS [PointJob] ([JobID] INT PRIMARY KEY, [PegGroupCode] TEXT, [JobType] TEXT, [JobDescription] TEXT, [JobDate] DATETIME, [Surveyor] TEXT, [ApprovedBy] TEXT, [JobData] TEXT)";
    }
}
