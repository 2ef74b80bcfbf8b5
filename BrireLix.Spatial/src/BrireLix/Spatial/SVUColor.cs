/*
 * Parses a delimited text list into colours lazily, one entry per piece.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Xml.Schema;

namespace BrireLix.Spatial
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Serializable]
    public partial struct SVUColor : IBinarySerialize, INullable
    {
        public static IEnumerable<SVUColor> FromList(string list)
        {
            // Returns, newlines, tabs and semicolons all separate entries, and empty pieces are
            // dropped, so "x;;y" gives two pieces.
            string[] split = list.Split(new char[] {'\r', '\n', '\t', ';'}, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < split.Length; i++)
            {
                SVUColor s = FromString(split[i]);
                // Pieces that FromString reads as empty are skipped.
                if (!s.IsEmpty)
                    yield return s;
            }
            yield break;
        }
    }
}
