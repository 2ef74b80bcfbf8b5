/*
 * Reads primitive values from a stream through a byte buffer, refilling the buffer from the stream
 * when a read would run past its end. strOff is the stream offset of buffer[0], so the logical
 * position is strOff + buffPos. Every seek outside the buffer, and every change of stream, empties
 * the buffer so that the next read refills it.
 */
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
	public class FastBinaryReader
	{
		Stream str;
		byte[] buffer;
		long strOff;
		int buffPos;
		int buffAvailable;

		public FastBinaryReader(Stream str, int bufferSize = 32000)
		{
			buffer = new byte[bufferSize];
			BaseStream = str;
		}

		bool test(int a)
		{
			// Refills when the read would reach the buffer end. For example, with size 32000,
			// buffPos 31996 and a = 8, the stream is repositioned to strOff + 31996 and that byte
			// lands in buffer[0].
			if (buffPos + a >= buffAvailable || buffAvailable == 0)
            {
				strOff += buffPos;
				str.Position = strOff;
				buffAvailable = str.Read(buffer, 0, buffer.Length);
				buffPos = 0;
				return buffAvailable >= a;
			}
			return true;
        }

		public long Position
        {
			get { return strOff + buffPos; }
			set
            {
				if (value < strOff)
                {
					str.Position = value;
					buffAvailable = 0;
					buffPos = 0;
					strOff = value;
                }
				else if (value >= strOff+buffAvailable)
                {
					str.Position = value;
					buffAvailable = 0;
					buffPos = 0;
					strOff = value;
				}
                else
                {
					// The target lies inside the buffered window, so only the index moves and no
					// stream I/O happens.
					buffPos = (int)(value - strOff);
                }
            }
        }

		public Stream BaseStream
        {
			get { return str; }
			set
            {
				str = value;
				strOff = str.Position;
				buffAvailable = 0;
				buffPos = 0;
            }
			
        }

		public void Skip(int bytesToSkip)
        {
			Position = Position + bytesToSkip;
        }

		public unsafe double ReadDouble()
        {
			if (!test(8)) throw new EndOfStreamException();
			// Pins the buffer and reinterprets eight bytes in the machine's byte order.
			fixed (byte* pbyte = &buffer[buffPos])
            {
				buffPos += 8;
				return *((double*)pbyte);
            }
        }

		public unsafe int ReadInt32()
        {
			if (!test(4)) throw new EndOfStreamException();
			fixed (byte* pbyte = &buffer[buffPos])
			{
				buffPos += 4;
				return *((int*)pbyte);
			}
		}

		public int ReadBigEndianInt()
		{
			if (!test(4)) throw new EndOfStreamException();
			int val = (((buffer[buffPos] * 256 + buffer[buffPos + 1])*256 + buffer[buffPos + 2])*256 + buffer[buffPos + 3]);
			buffPos += 4;
			return val;
		}

		public int ReadByte()
        {
			if (!test(1)) throw new EndOfStreamException();
			byte result = buffer[buffPos];
			buffPos++;
			return (int)result;
        }

		public void Close()
        {
			str.Close();
        }
	}
}
