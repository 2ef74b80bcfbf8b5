using System;

namespace BrireLix.OfficeTools
{
    /// <summary>
    /// A1-style cell references from 0-based row and column indexes and back.
    /// </summary>
    public static class ExcelReference
    {
        /// <summary>0 gives "A", 25 "Z", 26 "AA".</summary>
        public static string ColRef(int col)
        {
            string s = "";
            for (col++; col > 0; col = (col - 1) / 26)
                s = (char)('A' + (col - 1) % 26) + s;
            return s;
        }

        /// <summary>(0, 0) gives "A1".</summary>
        public static string CellRef(int row, int col)
        {
            return ColRef(col) + (row + 1).ToString();
        }

        /// <summary>"B3" (or "$B$3") gives row 2, column 1. False when the reference has no letters or no digits.</summary>
        public static bool GetRowCol(string cellRef, out int row, out int col)
        {
            row = 0;
            col = 0;
            int i = 0;
            string s = cellRef.Replace("$", "").Trim().ToUpperInvariant();
            for (; i < s.Length && char.IsLetter(s[i]); i++)
                col = 26 * col + (s[i] - 'A' + 1);
            bool ok = i > 0 && i < s.Length && int.TryParse(s.Substring(i), out row);
            row--;
            col--;
            return ok;
        }
    }
}
