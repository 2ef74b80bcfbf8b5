/*
 * Equates strings by their current-culture lowercase forms and hashes that same form, so equal
 * strings always hash alike.
 */
using System;
using System.Collections.Generic;

internal sealed class CaseInsensitiveComparer : IEqualityComparer<string>
{
    #region IEqualityComparer<string> Members
    public bool Equals(string x, string y)
    {
        return x.ToLower() == y.ToLower();
    }

    public int GetHashCode(string obj)
    {
        return obj.ToLower().GetHashCode();
    }
    #endregion
}
