/*
 * Holds a byte array range and a UTC creation time, stamped one tick past construction.
 */
using System;

internal sealed class BufferSlot
{
    public byte[] Data;
    public int Offset;
    public int Count;
    public DateTime CreatedUtc = DateTime.UtcNow.AddTicks(1L);

    public BufferSlot()
    {
    }
}
