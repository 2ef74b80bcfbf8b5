using System;
using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Case-insensitive comparison of QubeXL names (tables, columns, layouts, map keys).
    /// </summary>
    public class StringIgnoreCaseComparer : IEqualityComparer<string>, IComparer<string>
    {
        public bool Equals(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public int GetHashCode(string a) => a == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(a);

        public int Compare(string a, string b) => string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Names of projected columns in a row set.</summary>
    public class QubeXLNameComparer : StringIgnoreCaseComparer { }

    /// <summary>Column names of a data view and row calculations.</summary>
    public class StringCaseInvariant : StringIgnoreCaseComparer { }

    /// <summary>Annotation keys.</summary>
    public class CaseInsensitiveEqualityComparer : StringIgnoreCaseComparer { }

    /// <summary>Property bag keys.</summary>
    public class StringComparer : StringIgnoreCaseComparer
    {
        public static System.StringComparer CurrentCultureIgnoreCase => System.StringComparer.CurrentCultureIgnoreCase;
        public static System.StringComparer OrdinalIgnoreCase => System.StringComparer.OrdinalIgnoreCase;
        public static System.StringComparer InvariantCultureIgnoreCase => System.StringComparer.InvariantCultureIgnoreCase;
    }
}
