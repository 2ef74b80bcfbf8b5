/*
 * Compares strings by lowercased form and hashes that same form, so equal strings share hashes.
 */
using System.Collections.Generic;

internal sealed class IgnoreCaseComparer : IEqualityComparer<string>
{
	public IgnoreCaseComparer()
	{
	}

	public bool Equals(string x, string y)
	{
		// compare without case
		return x.ToLower() == y.ToLower();
	}

	public int GetHashCode(string value)
	{
		return value.ToLower().GetHashCode();
	}
}
