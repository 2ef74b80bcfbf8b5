/*
 * Reads primitive values, UTF-8 text and raw bytes from a ByteSource. Strings and 7-bit integers
 * follow the BinaryReader layout, while the multi-byte integer and floating-point readers take
 * their bytes in fixed shuffled orders rather than plain little-endian. Fixed-size values pass
 * through the shared _buffer via FillBuffer, characters go through one stateful Decoder, and
 * floats and decimals are rearranged in a reused scratch array before conversion. After Close or
 * Dispose the source is released, and reads that call EnsureOpen throw.
 */
using System;
using System.IO;
using System.Text;

internal sealed class PrimitiveReader : IDisposable
{
    /// <summary>
    /// Largest chunk of encoded bytes decoded per step by ReadString and the char readers.
    /// </summary>
    private const int MaxCharBytesSize = 128;

    private ByteSource _source;
    private byte[] _buffer;
    private Decoder _decoder;
    private byte[] _charBytes;
    private char[] _singleChar;
    private char[] _charBuffer;
    private int _maxCharsSize;
    private bool _is2BytesPerChar;
    private bool _isByteBuffer;
    private byte[] _scratch;
    private MemoryStream _scratchStream;
    private BinaryReader _scratchReader;

    /// <summary>
    /// Public construction always uses UTF-8, so _is2BytesPerChar is false for every instance made
    /// here.
    /// </summary>
    public PrimitiveReader(ByteSource source)
        : this(source, new UTF8Encoding())
    {
    }

    private PrimitiveReader(ByteSource source, Encoding encoding)
    {
        if (source == null)
            throw new ArgumentNullException();
        if (encoding == null)
            throw new ArgumentNullException();
        if (!source.CanRead)
            throw new ArgumentException();

        _source = source;
        _decoder = encoding.GetDecoder();
        // Taken from GetMaxCharCount so that decoding one full 128-byte chunk fits in _charBuffer.
        _maxCharsSize = encoding.GetMaxCharCount(MaxCharBytesSize);
        int minBufferSize = encoding.GetMaxByteCount(1);
        // At least 16 bytes, which FillBuffer(16) in ReadDecimal relies on; UTF-8's own minimum
        // here is only 6.
        if (minBufferSize < 16)
            minBufferSize = 16;
        _buffer = new byte[minBufferSize];
        _charBuffer = null;
        _charBytes = null;
        _is2BytesPerChar = encoding is UnicodeEncoding;
        // Lets InternalReadChars and ReadInt32 use ByteBuffer's own members instead of generic
        // reads.
        _isByteBuffer = _source is ByteBuffer;
    }

    public ByteSource GetSource()
    {
        return _source;
    }

    public void Close()
    {
        Dispose(true);
    }

    /// <summary>
    /// Closes the source once and drops all buffers; a second call finds _source null and closes
    /// nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            ByteSource source = _source;
            _source = null;
            if (source != null)
                source.Close();
        }

        _source = null;
        _buffer = null;
        _decoder = null;
        _charBytes = null;
        _singleChar = null;
        _charBuffer = null;
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Despite its name it reads one decoded character and seeks back; it returns -1 for a
    /// non-seekable source as well as at end of data.
    /// </summary>
    public int PeekByte()
    {
        EnsureOpen();
        if (!_source.CanSeek)
            return -1;

        long position = _source.Position;
        int result = ReadCharCode();
        _source.Position = position;
        return result;
    }

    public int ReadCharCode()
    {
        EnsureOpen();
        return InternalReadOneChar();
    }

    public bool ReadBoolean()
    {
        FillBuffer(1);
        // Any nonzero byte reads as true.
        return _buffer[0] != 0;
    }

    public byte ReadByte()
    {
        EnsureOpen();
        int value = _source.ReadByte();
        // End of data raises a plain Exception rather than returning -1.
        if (value == -1)
            throw new Exception();
        return (byte)value;
    }

    public sbyte ReadSByte()
    {
        FillBuffer(1);
        return (sbyte)_buffer[0];
    }

    public char ReadChar()
    {
        int value = ReadCharCode();
        if (value == -1)
            throw new Exception();
        return (char)value;
    }

    /// <summary>
    /// The sign comes from bit 31 of flags and the scale from bits 16-23; the decimal constructor
    /// throws ArgumentOutOfRangeException for a scale above 28.
    /// </summary>
    private static decimal DecimalFromInts(int lo, int mid, int hi, int flags)
    {
        bool isNegative = (flags & int.MinValue) != 0;
        byte scale = (byte)(flags >> 16);
        return new decimal(lo, mid, hi, isNegative, scale);
    }

    /// <summary>
    /// Reads four little-endian ints from bytes 0-15 as lo, mid, hi and flags, the layout of
    /// decimal.GetBits.
    /// </summary>
    internal static decimal DecimalFromBytes(byte[] bytes)
    {
        int lo = bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24;
        int mid = bytes[4] | bytes[5] << 8 | bytes[6] << 16 | bytes[7] << 24;
        int hi = bytes[8] | bytes[9] << 8 | bytes[10] << 16 | bytes[11] << 24;
        int flags = bytes[12] | bytes[13] << 8 | bytes[14] << 16 | bytes[15] << 24;
        return DecimalFromInts(lo, mid, hi, flags);
    }

    /// <summary>
    /// The prefix is a byte count, not a char count. Bytes are read in chunks of at most 128, and
    /// the Decoder carries partial multibyte sequences across chunks, so a 300-byte string is read
    /// as 128, 128 and 44 bytes. A read returning 0 before the count is reached throws.
    /// </summary>
    public string ReadString()
    {
        int currentPosition = 0;
        EnsureOpen();

        int stringLength = Read7BitEncodedInt();
        if (stringLength < 0)
            throw new IOException();
        if (stringLength == 0)
            return string.Empty;

        if (_charBytes == null)
            _charBytes = new byte[MaxCharBytesSize];
        if (_charBuffer == null)
            _charBuffer = new char[_maxCharsSize];

        StringBuilder builder = null;
        do
        {
            int remaining = stringLength - currentPosition;
            int readLength = remaining > MaxCharBytesSize ? MaxCharBytesSize : remaining;

            int bytesRead = _source.Read(_charBytes, 0, readLength);
            if (bytesRead == 0)
                throw new Exception();

            int charsRead = _decoder.GetChars(_charBytes, 0, bytesRead, _charBuffer, 0);
            // Fast path when the first read returns the whole string, skipping the StringBuilder.
            if (currentPosition == 0 && bytesRead == stringLength)
                return new string(_charBuffer, 0, charsRead);

            if (builder == null)
                builder = new StringBuilder(stringLength);
            builder.Append(_charBuffer, 0, charsRead);
            currentPosition += bytesRead;
        } while (currentPosition < stringLength);

        return builder.ToString();
    }

    public int ReadChars(char[] buffer, int index, int count)
    {
        if (buffer == null)
            throw new ArgumentNullException("Q", "ArgumentNull_Buffer");
        if (index < 0)
            throw new ArgumentOutOfRangeException();
        if (count < 0)
            throw new ArgumentOutOfRangeException();
        if (buffer.Length - index < count)
            throw new ArgumentException();

        EnsureOpen();
        return InternalReadChars(buffer, index, count);
    }

    /// <summary>
    /// Each pass asks for as many bytes as chars still wanted (twice that for two-byte encodings),
    /// capped at 128. A multibyte UTF-8 character yields fewer chars than bytes, so the loop
    /// repeats until count chars are produced or the source returns nothing, in which case the
    /// chars produced so far are counted and returned.
    /// </summary>
    private int InternalReadChars(char[] buffer, int index, int count)
    {
        int remaining = count;

        if (_charBytes == null)
            _charBytes = new byte[MaxCharBytesSize];

        while (remaining > 0)
        {
            int numBytes = remaining;
            if (_is2BytesPerChar)
                numBytes <<= 1;
            if (numBytes > MaxCharBytesSize)
                numBytes = MaxCharBytesSize;

            int charsRead;
            if (_isByteBuffer)
            {
                // ByteBuffer bytes are decoded in place from its backing array, starting at the
                // position saved before ReserveBytes.
                ByteBuffer byteBuffer = (ByteBuffer)_source;
                int position = byteBuffer.GetPosition();
                numBytes = byteBuffer.ReserveBytes(numBytes);
                if (numBytes == 0)
                    return count - remaining;
                charsRead = _decoder.GetChars(byteBuffer.GetBuffer(), position, numBytes, buffer, index);
            }
            else
            {
                numBytes = _source.Read(_charBytes, 0, numBytes);
                if (numBytes == 0)
                    return count - remaining;
                charsRead = _decoder.GetChars(_charBytes, 0, numBytes, buffer, index);
            }

            remaining -= charsRead;
            index += charsRead;
        }

        return count;
    }

    /// <summary>
    /// Feeds the decoder one byte at a time (two for two-byte encodings) until it emits a char, so
    /// a three-byte UTF-8 character takes three passes; returns -1 when no byte is left.
    /// </summary>
    private int InternalReadOneChar()
    {
        int charsRead = 0;
        long savedPosition = 0L;

        if (_source.CanSeek)
            savedPosition = _source.Position;

        if (_charBytes == null)
            _charBytes = new byte[MaxCharBytesSize];
        if (_singleChar == null)
            _singleChar = new char[1];

        while (charsRead == 0)
        {
            int numBytes = _is2BytesPerChar ? 2 : 1;

            int value = _source.ReadByte();
            _charBytes[0] = (byte)value;
            if (value == -1)
                numBytes = 0;

            // If the second byte of a two-byte unit is missing, the first is decoded alone.
            if (numBytes == 2)
            {
                value = _source.ReadByte();
                _charBytes[1] = (byte)value;
                if (value == -1)
                    numBytes = 1;
            }

            if (numBytes == 0)
                return -1;

            try
            {
                charsRead = _decoder.GetChars(_charBytes, 0, numBytes, _singleChar, 0);
            }
            catch
            {
                // On a decoding error a seekable source is moved back to where this call started
                // before the exception propagates.
                if (_source.CanSeek)
                    _source.Seek(savedPosition - _source.Position, SeekOrigin.Current);
                throw;
            }
        }

        return _singleChar[0];
    }

    /// <summary>
    /// Returns a shorter array when the source ends early; BlockCopy counts bytes, hence 2 per
    /// char.
    /// </summary>
    public char[] ReadCharArray(int count)
    {
        EnsureOpen();
        if (count < 0)
            throw new ArgumentOutOfRangeException();

        char[] chars = new char[count];
        int charsRead = InternalReadChars(chars, 0, count);
        if (charsRead != count)
        {
            char[] copy = new char[charsRead];
            Buffer.BlockCopy(chars, 0, copy, 0, 2 * charsRead);
            chars = copy;
        }

        return chars;
    }

    /// <summary>
    /// A single Read call, so fewer than count bytes may arrive; the return value says how many.
    /// </summary>
    public int ReadRawBytes(byte[] buffer, int index, int count)
    {
        if (buffer == null)
            throw new ArgumentNullException();
        if (index < 0)
            throw new ArgumentOutOfRangeException();
        if (count < 0)
            throw new ArgumentOutOfRangeException();
        if (buffer.Length - index < count)
            throw new ArgumentException();

        EnsureOpen();
        return _source.Read(buffer, index, count);
    }

    private void EnsureOpen()
    {
        if (_source == null)
            throw new Exception();
    }

    /// <summary>
    /// Loops until count bytes arrive or the source returns 0, then trims, so end of data yields a
    /// short array rather than an exception.
    /// </summary>
    public byte[] ReadBytes(int count)
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException();

        EnsureOpen();
        byte[] result = new byte[count];
        int totalRead = 0;
        do
        {
            int bytesRead = _source.Read(result, totalRead, count);
            if (bytesRead == 0)
                break;
            totalRead += bytesRead;
            count -= bytesRead;
        } while (count > 0);

        if (totalRead != result.Length)
        {
            byte[] copy = new byte[totalRead];
            Buffer.BlockCopy(result, 0, copy, 0, totalRead);
            result = copy;
        }

        return result;
    }

    /// <summary>
    /// numBytes must not exceed the 16 bytes of _buffer; unlike ReadBytes, running out of data
    /// throws.
    /// </summary>
    private void FillBuffer(int numBytes)
    {
        EnsureOpen();
        int bytesRead = 0;
        int n;

        if (numBytes == 1)
        {
            n = _source.ReadByte();
            if (n == -1)
                throw new Exception();
            _buffer[0] = (byte)n;
            return;
        }

        do
        {
            n = _source.Read(_buffer, bytesRead, numBytes - bytesRead);
            if (n == 0)
                throw new Exception();
            bytesRead += n;
        } while (bytesRead < numBytes);
    }

    /// <summary>
    /// Little-endian groups of 7 bits, a set high bit meaning more follow: 0xAC 0x02 gives 44 +
    /// 2×128 = 300. A sixth byte throws FormatException.
    /// </summary>
    internal int Read7BitEncodedInt()
    {
        int result = 0;
        int shift = 0;
        byte value;
        do
        {
            if (shift == 35)
                throw new FormatException();
            value = ReadByte();
            result |= (value & 127) << shift;
            shift += 7;
        } while ((value & 128) != 0);

        return result;
    }

    public int ReadInt32()
    {
        // ByteBuffer sources use ByteBuffer.ReadInt32 instead of the byte order below.
        if (_isByteBuffer)
            return ((ByteBuffer)_source).ReadInt32();

        FillBuffer(4);
        // Bytes 0, 2, 1, 3 fill bits 0, 8, 16 and 24, so 01 02 03 04 reads as 0x04020301.
        return _buffer[0] | _buffer[3] << 24 | _buffer[1] << 16 | _buffer[2] << 8;
    }

    public uint ReadUInt32()
    {
        FillBuffer(4);
        // Bytes 1, 0, 3, 2 fill bits 0, 8, 16 and 24, so 01 02 03 04 reads as 0x03040102.
        return (uint)_buffer[3] << 16 | _buffer[1] | (uint)_buffer[0] << 8 | (uint)_buffer[2] << 24;
    }

    public long ReadInt64()
    {
        FillBuffer(8);
        byte[] b = _buffer;
        // Low word from bytes 0, 7, 1, 2 and high word from 4, 3, 6, 5, each listed from bit 0 up;
        // the low word is cast to uint so its top bit is not sign-extended into the high word.
        return (uint)(b[7] << 8 | b[2] << 24 | b[0] | b[1] << 16) |
               (long)(b[5] << 24 | b[6] << 16 | b[4] | b[3] << 8) << 32;
    }

    public ulong ReadUInt64()
    {
        FillBuffer(8);
        byte[] b = _buffer;
        // Low word from bytes 6, 4, 2, 5 and high word from 0, 3, 1, 7, each listed from bit 0 up.
        return (uint)(b[2] << 16 | b[5] << 24 | b[4] << 8 | b[6]) |
               (ulong)(b[1] << 16 | b[0] | b[7] << 24 | b[3] << 8) << 32;
    }

    public short ReadInt16()
    {
        FillBuffer(2);
        byte[] b = _buffer;
        // Big-endian: 0x12 0x34 reads as 0x1234.
        return (short)(b[0] << 8 | b[1]);
    }

    public ushort ReadUInt16()
    {
        FillBuffer(2);
        byte[] b = _buffer;
        // Same big-endian order as ReadInt16, without sign.
        return (ushort)(b[1] | b[0] << 8);
    }

    /// <summary>
    /// One 16-byte array reused by the float and decimal readers, so each call overwrites the last
    /// contents.
    /// </summary>
    private byte[] GetScratchBuffer()
    {
        byte[] scratch = _scratch;
        if (scratch == null)
            _scratch = scratch = new byte[16];
        return scratch;
    }

    public float ReadSingle2()
    {
        FillBuffer(4);
        byte[] source = _buffer;
        byte[] target = GetScratchBuffer();
        // Source bytes 3, 1, 2, 0 become float bytes 0-3, which BinaryReader.ReadSingle reads as
        // little-endian.
        target[1] = source[1];
        target[3] = source[0];
        target[2] = source[2];
        target[0] = source[3];
        return GetScratchReader(target).ReadSingle();
    }

    public double ReadDouble2()
    {
        FillBuffer(8);
        byte[] source = _buffer;
        byte[] target = GetScratchBuffer();
        // Target bytes 0-7 take source bytes 2, 5, 4, 3, 6, 1, 7, 0 before BinaryReader.ReadDouble
        // reads them as little-endian.
        target[5] = source[1];
        target[2] = source[4];
        target[0] = source[2];
        target[3] = source[3];
        target[7] = source[0];
        target[4] = source[6];
        target[1] = source[5];
        target[6] = source[7];
        return GetScratchReader(target).ReadDouble();
    }

    public decimal ReadDecimal()
    {
        FillBuffer(16);
        byte[] source = _buffer;
        byte[] target = GetScratchBuffer();
        // Permutes all 16 bytes into the decimal.GetBits layout that DecimalFromBytes expects.
        target[14] = source[11];
        target[5] = source[12];
        target[7] = source[9];
        target[6] = source[1];
        target[10] = source[8];
        target[11] = source[10];
        target[8] = source[3];
        target[0] = source[14];
        target[4] = source[15];
        target[3] = source[13];
        target[1] = source[2];
        target[2] = source[6];
        target[15] = source[7];
        target[9] = source[4];
        target[12] = source[0];
        target[13] = source[5];
        return DecimalFromBytes(target);
    }

    /// <summary>
    /// Writes the whole 16-byte scratch array into one reused MemoryStream from position 0 and
    /// rewinds it, so the returned reader sees the new bytes first.
    /// </summary>
    private BinaryReader GetScratchReader(byte[] bytes)
    {
        MemoryStream stream = _scratchStream;
        BinaryReader reader = _scratchReader;
        if (stream == null)
        {
            _scratchStream = stream = new MemoryStream(8);
            _scratchReader = reader = new BinaryReader(stream);
        }
        else
        {
            reader.BaseStream.Position = 0L;
        }

        stream.Write(bytes, 0, bytes.Length);
        stream.Position = 0L;
        return reader;
    }
}
