/*
 * Lazily yields candidate column names built from the prefix-stripped name: first the name cut to
 * the given length, then shorter stems with a number appended.
 */
using System.Collections.Generic;
using System.Windows.Forms;
namespace BrireLix.Spatial.Controls
{
    public partial class ucColumnMap : UserControl
    {
        static IEnumerable<string> ColumnNameVariants(string name, int number)
        {
            string baseString = StripPrefix(name);

            if (baseString.Length > number)
                baseString = baseString.Substring(0, number);

            yield return baseString;

            // For example, with stripped name ABCDEFGH and number 6, this yields ABCDEF, then
            // ABCDE1 to ABCDE9, then ABCD followed by 1 to 99 in the StringTable format.
            if (baseString.Length >= number)
                baseString = baseString.Substring(0, number - 1);

            for (int i = 1; i <= 9; i++)
                yield return string.Concat(baseString, i);

            if (baseString.Length >= number - 1)
                baseString = baseString.Substring(0, number - 2);

            for (int i = 1; i <= 99; i++)
                yield return string.Concat(baseString, i.ToString(StringTable.alp(-136091918)));
        }
    }
}
