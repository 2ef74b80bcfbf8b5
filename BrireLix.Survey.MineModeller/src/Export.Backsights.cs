using System.Collections.Generic;
using PegRow = BrireLix.Survey.MineModellerDAL.MineModellerData.PegRow;

namespace BrireLix.Survey.MineModeller
{
    public static partial class Export
    {
        /// <summary>
        /// The station's backsights that the CSV export writes with it, which the first commit calls and does not hold:
        /// up to count pegs, following each peg's BackSightPegID within its peg group; the chain stops at a peg without
        /// a backsight, one not loaded, or one already met.
        /// </summary>
        private static IEnumerable<PegRow> GetBacksights(PegRow peg, int count)
        {
            var seen = new HashSet<string> { peg.PegID };
            var table = (BrireLix.Survey.MineModellerDAL.MineModellerData.PegDataTable)peg.Table;
            for (int i = 0; i < count && !peg.IsBackSightPegIDNull(); i++)
            {
                peg = table.FindByPegGroupCodePegID(peg.PegGroupCode, peg.BackSightPegID);
                if (peg == null || !seen.Add(peg.PegID))
                    yield break;
                yield return peg;
            }
        }
    }
}
