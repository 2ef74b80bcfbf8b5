/*
 * Equal means the same reference (two nulls included) or the same length and elements; one null
 * alone is unequal.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
static class IntArrayEquality{
public static Boolean ArraysEqual(Int32[] a,Int32[] b)
{
if (a == b)
return true;
if (a == null || b == null)
return false;
if (a.Length != b.Length)
return false;
for (int i = 0; i < a.Length; i++)
{
if (a[i] != b[i])
return false;
}
return true;
}
}
