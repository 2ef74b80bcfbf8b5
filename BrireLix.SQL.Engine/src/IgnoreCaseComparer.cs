/*
 * Compares strings without regard to case, and hashes the lowercased text so that strings it calls
 * equal share a hash.
 */
using System;
using System.Collections.Generic;

internal sealed class IgnoreCaseComparer : IEqualityComparer<string>
{
    #region IEqualityComparer<string> Members

    public bool Equals(string x, string y)
    {
        return string.Compare(x, y, true) == 0;
    }

    public int GetHashCode(string obj)
    {
        // A null argument throws at the ToLower call.
        return obj.ToLower().GetHashCode();
    }

    #endregion
}
