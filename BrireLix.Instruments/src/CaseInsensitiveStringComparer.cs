/*
 * Equates strings ignoring case and hashes their upper-cased text, so equal keys share a hash
 * code; a null key cannot be hashed.
 */
using System;
using System.Collections.Generic;

public sealed class CaseInsensitiveStringComparer : IEqualityComparer<string>
{
    public CaseInsensitiveStringComparer()
    {
    }

    public bool Equals(string x, string y)
    {
        return string.Compare(x, y, true) == 0;
    }

    public int GetHashCode(string value)
    {
        return value.ToUpper().GetHashCode();
    }
}
