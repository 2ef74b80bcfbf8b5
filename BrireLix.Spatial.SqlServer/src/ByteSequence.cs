using System;
using System.Collections.Generic;

/// <summary>
/// A list of bytes that are stored in encoded form.
/// </summary>
internal sealed partial class ByteSequence : IByteAccessor, IDisposable
{
    #region <Member Variables>

    private List<byte> _target = new List<byte>();

    #endregion

    public ByteSequence()
    {
    }

    /// <summary>
    /// The number of datums stored in this byte array so far.
    /// </summary>
    public int Count
    {
        get { return _target.Count; }
    }

    /// <summary>
    /// Recreates this object in its pre-initialized state.
    /// </summary>
    public void Clear()
    {
        _target.Clear();
    }

    public IByteAccessor Create()
    {
        return new ByteSequence();
    }

    public void Dispose()
    {
        Clear();
        _target = null;
    }

    /// <summary>
    /// Returns the decoded value of the byte at a position.
    /// </summary>
    /// <param name="pos">The position of the byte</param>
    /// <param name="value">The value of the byte</param>
    public void GetByte(int pos, out byte value)
    {
        // Decoding takes the position as input, so a byte read back at a different index than it
        // was stored at will not decode to the same value.
        value = extractValue(_target[pos], pos);
    }

    /// <summary>
    /// Encodes a byte and stores it at a position, padding any gap with encoded zeros.
    /// </summary>
    /// <param name="pos">The position of the byte</param>
    /// <param name="value">The value of the byte we will encode</param>
    public void UpdateByte(int pos, ref byte value)
    {
        // Positions past the end are filled with encoded zeros first, so after the loop count
        // equals pos whenever pos was beyond the end.
        int count = _target.Count;
        while (count < pos)
        {
            _target.Add(embedValue(0, count));
            count++;
        }

        // An existing slot is overwritten in place; otherwise pos equals Count and the value is
        // appended.
        if (count > pos)
            _target[pos] = embedValue(value, pos);
        else
            _target.Add(embedValue(value, count));
    }
}
