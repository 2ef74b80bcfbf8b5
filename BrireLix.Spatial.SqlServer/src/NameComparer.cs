using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>Compares colour names ignoring case and spaces, so "Alice Blue" finds "AliceBlue".</summary>
    internal sealed class NameComparer : IEqualityComparer<string>
    {
        static string Key(string s) { return s == null ? null : s.Replace(" ", "").ToUpperInvariant(); }

        public bool Equals(string x, string y) { return string.Equals(Key(x), Key(y), StringComparison.Ordinal); }

        public int GetHashCode(string s) { return s == null ? 0 : Key(s).GetHashCode(); }
    }
}
