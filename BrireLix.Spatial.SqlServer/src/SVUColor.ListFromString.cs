using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Xml.Serialization;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;


/// <summary>
/// A colour value that may be null
/// </summary>
public partial struct SVUColor : IBinarySerialize, INullable
{
    /// <summary>
    /// Creates an enumerator from a string list
    /// </summary>
    /// <param name="str">The string description</param>
    /// <returns>The enumerable object</returns>
    public static IEnumerable<SVUColor> ListFromString(string str)
    {
        // Entries may be split by CR, LF, tab or semicolon, and empty pieces are dropped, so
        // "a;;b" gives two entries. A null input throws on Split.
        foreach (var s in str.Split(new char[] { '\r', '\n', '\t',';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var c = FromString(s);
            // Entries that parse to an empty colour are left out instead of being yielded.
            if (!c.IsEmpty)
                yield return c;
        }
    }
}
