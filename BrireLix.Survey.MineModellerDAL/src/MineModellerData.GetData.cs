namespace BrireLix.Survey.MineModellerDAL
{
    public partial class MineModellerData
    {
        /// <summary>A new, empty Mine Modeller data set; the main screen fills it through its data access layer.</summary>
        public static MineModellerData GetData()
        {
            return new MineModellerData();
        }

        public abstract partial class JobRow
        {
            public bool IsApprovedByNull() { return IsNull("ApprovedBy"); }
        }
    }
}
