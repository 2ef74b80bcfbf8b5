/*
 * Keeps only the top eight bits of an Int32, zeroing the low 24.
 */
using System;
static class BitMasks{
public static Int32 HighByteMask(Int32 i)
{
return i & (~0x00ffffff);
}
}
