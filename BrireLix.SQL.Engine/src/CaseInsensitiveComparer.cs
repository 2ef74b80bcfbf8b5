/*
 * Treats strings that differ only in case as equal keys, hashing them by the same culture-aware,
 * case-insensitive rule so that equal keys share a hash.
 */
using System;
using System.Collections.Generic;

internal sealed class CaseInsensitiveComparer : IEqualityComparer<string>
{
	public CaseInsensitiveComparer()
	{
	}

	public bool Equals(string x, string y)
	{
		return string.Compare(x,y,true)==0;
	}

	public int GetHashCode(string s)
	{
		return StringComparer.CurrentCultureIgnoreCase.GetHashCode(s);
	}
}
