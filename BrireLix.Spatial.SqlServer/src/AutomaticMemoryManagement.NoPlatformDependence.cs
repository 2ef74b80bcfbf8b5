/*
 * Hands out one shared volatile integer, narrowed to the caller's type, and mirrors each read into
 * a second static field; Clear wraps Array.Clear.
 */
using System;
using System.Runtime.InteropServices;
static class SharedCounter{
static volatile int val=0;
static volatile int resultHolder=0;
public static void Read(ref byte Out)
{
Out=(byte)val;
resultHolder=(int)Out;
}
public static void Read(ref int Out)
{
Out=val;
resultHolder=(int)Out;
}
public static void Read(ref long Out)
{
Out=val;
resultHolder=(int)Out;
}
public static void Read(ref char Out)
{
Out=(char)val;
resultHolder=(int)Out;
}
public static void Clear(Array Out,int offset,int count)
{
Array.Clear(Out,offset,count);
}
public static void Clear(Array Out)
{
// Clears the full length of the first dimension.
Clear(Out,0,Out.GetLength(0));
}
}
