using System.Collections.Generic;

/// <summary>
/// Case-insensitive key comparer of the dictionaries keyed by name (U3D metadata and nodes,
/// scriptlets, measurements); written from its callers.
/// </summary>
internal sealed class StringKeyComparer : IEqualityComparer<string>
{
    public bool Equals(string x, string y)
    {
        return string.Compare(x, y, true) == 0;
    }

    public int GetHashCode(string value)
    {
        return value.ToUpper().GetHashCode();
    }
}
