/*
 * Copies the metadata tables of a MineModellerData into a new instance; CloneWithMetadata imports
 * every row of five tables and leaves the copy's other tables as a new instance has them.
 */
using System.Data;

namespace BrireLix.Survey.MineModellerDAL
{
    public static class Utilities
    {
        /// <summary>
        /// ImportRow keeps each row's values and row state.
        /// </summary>
        private static void CopyTable(DataTable src, DataTable dst)
        {
            foreach (DataRow row in src.Rows)
            {
                dst.ImportRow(row);
            }
        }

        public static MineModellerData CloneWithMetadata(MineModellerData data)
        {
            var data2 = new MineModellerData();
            CopyTable(data.Workplace, data2.Workplace);
            CopyTable(data.PegGroup, data2.PegGroup);
            CopyTable(data.PegType, data2.PegType);
            CopyTable(data.PointGroup, data2.PointGroup);
            CopyTable(data.Settings, data2.Settings);
            return data2;
        }
    }
}
