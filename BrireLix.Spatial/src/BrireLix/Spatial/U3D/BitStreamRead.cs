/*
 * Decodes values from an array of 32-bit words that an adaptive arithmetic coder filled while
 * keeping a 16-bit low/high interval. Every typed read funnels into ReadSymbol. ReadU8 decodes one
 * symbol in context 0; wider integers, floats, strings and 4x4 transforms are built from bytes,
 * low byte first; the ReadCompressed methods use caller-chosen contexts with an escape to a raw
 * value. The interval, the pending underflow count and the context manager's adaptive frequencies
 * carry over from call to call. Values must therefore be read after SetData, in exactly the order
 * and with the same contexts the writer used.
 */
using System;
using System.Text;

namespace BrireLix.Spatial.U3D {
    public class BitStreamRead {
        private IContextManager contextManager;
        private uint high;
        private uint low;
        private uint underflow;
        private uint code;
        private uint[] data;
        private uint dataPosition;
        private uint dataLocal;
        private uint dataLocalNext;
        private int dataBitOffset;
        /// <summary>
        /// Indexed by the number n (0 to 4) of shared leading bits, each entry keeps only the low
        /// 16 - n bits, so the later left shift by n stays within 16 bits.
        /// </summary>
        private static readonly uint[] RangeMasks = { 65535, 32767, 16383, 8191, 4095 };
        /// <summary>
        /// Maps the XOR of the top four bits of low and high to how many of those bits agree: index
        /// 0 gives 4, 1 gives 3, 2-3 give 2, 4-7 give 1 and 8-15 give 0.
        /// </summary>
        private static readonly uint[] ShiftCounts = { 4, 3, 2, 2, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0 };

        public BitStreamRead() {
            contextManager = new ContextManager();
            // The interval starts as the full 16-bit range, low 0 and high 65535, the same
            // starting state as BitStreamWrite.
            high = 65535;
        }

        ~BitStreamRead() {
        }

        public void ReadU8(out byte rValue) {
            uint symbol = 0;
            ReadSymbol(0, out symbol);
            // The writer adds one to every symbol so that 0 can mean escape, and subtracting it
            // restores the value; then the nibble mapping that the writer applied before encoding
            // is applied here after decoding.
            symbol--;
            SwapBits8(ref symbol);
            rValue = (byte)(symbol);
        }
        public void ReadU16(out ushort rValue) {
            byte lowByte = 0;
            byte highByte = 0;

            ReadU8(out lowByte);
            ReadU8(out highByte);

            // Little-endian: the first byte read is the low byte, mirroring WriteU16.
            rValue = (ushort)((lowByte) | (highByte << 8));
        }
        public void ReadU32(out uint rValue) {
            ushort lowWord = 0;
            ushort highWord = 0;

            ReadU16(out lowWord);
            ReadU16(out highWord);

            rValue = ((uint)lowWord) | ((uint)highWord << 16);
        }
        public void ReadU64(out ulong rValue) {
            uint lowPart = 0;
            uint highPart = 0;

            ReadU32(out lowPart);
            ReadU32(out highPart);

            rValue = (ulong)lowPart | ((ulong)highPart << 32);
        }
        public void ReadI32(out int rValue) {
            uint value = 0;

            ReadU32(out value);
            rValue = (int)value;
        }
        public void ReadF32(out float rValue) {
            uint value = 0;

            ReadU32(out value);
            // The 32 bits are reinterpreted as an IEEE single, not converted numerically; for
            // example, bits 0x3F800000 yield 1.0f.
            rValue = System.BitConverter.ToSingle(System.BitConverter.GetBytes(value), 0);
        }
        public void ReadF64(out double rValue) {
            ulong value = 0;

            ReadU64(out value);
            rValue = System.BitConverter.ToDouble(System.BitConverter.GetBytes(value), 0);
        }
        public void ReadTransform(out PerspectiveTransform px) {
            px = new PerspectiveTransform();
            float element;

            ReadF32(out element); px.X00 = element;
            ReadF32(out element); px.X01 = element;
            ReadF32(out element); px.X02 = element;
            ReadF32(out element); px.X03 = element;

            ReadF32(out element); px.X10 = element;
            ReadF32(out element); px.X11 = element;
            ReadF32(out element); px.X12 = element;
            ReadF32(out element); px.X13 = element;

            ReadF32(out element); px.X20 = element;
            ReadF32(out element); px.X21 = element;
            ReadF32(out element); px.X22 = element;
            ReadF32(out element); px.X23 = element;

            ReadF32(out element); px.X30 = element;
            ReadF32(out element); px.X31 = element;
            ReadF32(out element); px.X32 = element;
            ReadF32(out element); px.X33 = element;
        }
        public void ReadString(out string value) {
            ushort length;

            // The length prefix counts UTF-8 bytes, not characters, and a zero length yields an
            // empty string.
            ReadU16(out length);

            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++) {
                ReadU8(out bytes[i]);
            }

            value = System.Text.Encoding.UTF8.GetString(bytes);
        }

        public void ReadCompressedU32(uint context, out uint rValue) {
            uint symbol;

            // Context 0 and contexts 17407 and above bypass the caller's context and read the
            // value as four plain context-0 bytes, exactly as the writer stores them for those
            // contexts.
            if (context == 0 || context >= 17407) {
                ReadU32(out rValue);
                return;
            }

            ReadSymbol(context, out symbol);
            // A nonzero symbol is the value plus one, so symbol 8 decodes to 7.
            if (symbol != 0) {
                rValue = symbol - 1;
                return;
            }

            // Symbol 0 is the escape, and the value follows uncoded. Adding value + 1 to the
            // context afterwards keeps this model in step with the writer, which adds the same
            // symbol after its escape, so the next 7 in this context arrives as symbol 8.
            ReadU32(out rValue);
            contextManager.AddSymbol(context, (rValue + 1));
        }
        public void ReadCompressedU16(uint context, out ushort rValue) {
            uint symbol;

            if (context == 0 || context >= 17407) {
                ReadU16(out rValue);
                return;
            }

            ReadSymbol(context, out symbol);
            if (symbol != 0) {
                rValue = (ushort)(symbol - 1);
                return;
            }

            ReadU16(out rValue);
            contextManager.AddSymbol(context, (uint)(rValue + 1));
        }
        public void ReadCompressedU8(uint context, out byte rValue) {
            uint symbol;

            if (context == 0 || context >= 17407) {
                ReadU8(out rValue);
                return;
            }

            ReadSymbol(context, out symbol);
            if (symbol != 0) {
                rValue = (byte)(symbol - 1);
                return;
            }

            ReadU8(out rValue);
            contextManager.AddSymbol(context, (uint)(rValue + 1));
        }

        public void SetData(uint[] data) {
            this.data = data;

            // Decoding restarts at bit 0 of word 0, but the interval, underflow count and context
            // statistics are not reset here. GetLocal indexes data[0] directly, so the array needs
            // at least one word.
            dataPosition = 0;
            dataBitOffset = 0;

            GetLocal();
        }

        private void SwapBits8(ref uint value) {
            // Each 4-bit half is mapped through Constants.Swap8 and the two halves trade places;
            // BitStreamWrite performs the identical mapping.
            value = (uint)((Constants.Swap8[value & 0xF]) << 4 | Constants.Swap8[value >> 4]);
        }
        private void ReadSymbol(uint context, out uint symbol) {
            uint result;

            symbol = 0;

            // The absolute bit position is saved before peeking. The first bit, the skipped
            // underflow bits and the 15 bits after them are only inspected, and SeekToBit rewinds,
            // so the stream advances solely by the shift count computed below.
            GetBitCount(out uint bitCount);
            ReadBit(out code);
            // Pending underflow bits sit between the first bit and the rest of the code window, so
            // they are stepped over here without being consumed for good.
            dataBitOffset += (int)underflow;
            while (dataBitOffset >= 32) {
                dataBitOffset -= 32;
                IncrementPosition();
            }

            Read15Bits(out uint bits);
            // code becomes a 16-bit window, with the first bit on top and the next 15 bits below
            // it.
            code <<= 15;
            code |= bits;

            SeekToBit(bitCount);

            uint totalFrequency = contextManager.GetTotalSymbolFrequency(context);

            // calculate range scale
            uint range = ((high - low) + 1u);

            // calculate next symbol
            uint frequency = (uint)(((((code - low) + 1u) * totalFrequency) - 1u) / range);
            // The scaled position of code within the interval picks the symbol; for example, low
            // 0, high 65535, total 4 and code 30000 give ((30001 * 4) - 1) / 65536 = 1.
            result = contextManager.GetSymbolFromFrequency(context, frequency);

            // calculate cumulative frequency range
            uint cumulativeFrequency = contextManager.GetCumulativeSymbolFrequency(context, result);
            uint symbolFrequency = contextManager.GetSymbolFrequency(context, result);

            // set new range.
            uint newLow = low;
            uint newHigh = high;

            uint highScaled = (cumulativeFrequency + symbolFrequency) * range;
            uint lowScaled = cumulativeFrequency * range;
            // This is the writer's interval update. When low is 0, low - 1 wraps to 0xFFFFFFFF and
            // the addition wraps back, so cumulative 1, frequency 2 and total 4 over the full
            // range give high 49151 and low 16384.
            newHigh = (uint)((newLow - 1) + (highScaled / totalFrequency));
            newLow = (uint)(newLow + (lowScaled / totalFrequency));

            // The decoded symbol is counted here, escape 0 included, just as WriteSymbol counts
            // it, so both models evolve identically.
            contextManager.AddSymbol(context, result);

            // look up the number of leading bits shared by low and high.
            int shiftCount = (int)ShiftCounts[(((newLow >> 12) ^ (newHigh >> 12)) & 0xF)];

            // mask off the shared bits.
            newLow &= RangeMasks[shiftCount];
            newHigh &= RangeMasks[shiftCount];

            // left shift by the shift count.
            newHigh <<= shiftCount;
            newLow <<= shiftCount;
            // The vacated low bits of high are filled with ones, matching the 1 the writer shifts
            // into high for each emitted bit; a shift of 4 ORs in 15.
            newHigh |= ((uint)1 << shiftCount) - 1;

            uint lowTopBit = newLow & 0x8000;
            uint highTopBit = newHigh & 0x8000;

            // Beyond the four bits the table checks, shifting continues one bit at a time while
            // both top bits are equal, and each extra bit is added to shiftCount.
            while ((lowTopBit | highTopBit) == 0 || (lowTopBit == 0x8000 && highTopBit == 0x8000)) {
                newLow = newLow & 0x7FFF;
                newLow = newLow + newLow;

                newHigh = newHigh & 0x7FFF;
                newHigh = newHigh + newHigh;
                newHigh = newHigh | 1;

                lowTopBit = newLow & 0x8000;
                highTopBit = newHigh & 0x8000;
                ++shiftCount;
            }

            uint savedLowTopBit = lowTopBit;
            uint savedHighTopBit = highTopBit;

            // Underflow bits owed from earlier symbols are consumed only together with a real
            // shift, which is when the writer emits them after its settled bit.
            if (shiftCount > 0) {
                shiftCount += (int)underflow;
                underflow = 0;
            }

            uint underflowCount = 0;
            // While low starts 01 and high starts 10, the second bit is dropped from both and
            // counted as underflow instead of advancing the stream. For example, low 0x4000 and
            // high 0xBFFF become 0x0000 and 0xFFFF with underflow 1 once the saved top bits are
            // restored.
            while ((newLow & 0x4000) == 0x4000 && (newHigh & 0x4000) == 0x0000) {
                newLow = newLow & 0x3FFF;
                newLow = newLow + newLow;

                newHigh = newHigh & 0x3FFF;
                newHigh = newHigh + newHigh;
                newHigh = newHigh | 1;

                underflowCount++;
            }
            underflow += underflowCount;

            newLow = newLow | savedLowTopBit;
            newHigh = newHigh | savedHighTopBit;

            low = newLow;
            high = newHigh;

            // Only now does the stream move forward, by the bits shifted out of the interval plus
            // any underflow just released.
            dataBitOffset += shiftCount;
            while (dataBitOffset >= 32) {
                dataBitOffset -= 32;
                IncrementPosition();
            }

            symbol = result;
        }
        private void GetBitCount(out uint count) {
            // The absolute bit index is the word index times 32 plus the offset; word 2, offset 5
            // is bit 69.
            count = (uint)((dataPosition << 5) + (uint)dataBitOffset);
        }
        private void ReadBit(out uint bit) {
            uint value = 0;
            // Bits are taken least-significant first within each word.
            value = dataLocal >> dataBitOffset;
            value &= 0x00000001;

            dataBitOffset++;
            if (dataBitOffset >= 32) {
                dataBitOffset -= 32;
                IncrementPosition();
            }

            bit = value;
        }
        private void Read15Bits(out uint bits) {
            uint value = (dataLocal >> dataBitOffset);

            // From offset 18 on, fewer than 15 bits remain in the current word, so the missing
            // high bits come from the next word.
            if (dataBitOffset > 17) {
                value |= (dataLocalNext << (32 - dataBitOffset));
            }

            // Doubling leaves a zero in bit 0. Only the low 16 bits survive the nibble masks
            // below, and each nibble is mapped through Constants.Swap8 and laid out in reverse
            // nibble order.
            value = (value + value);
            value = (uint)(((Constants.Swap8[value >> 12 & 0xF]) | (Constants.Swap8[value >> 8 & 0xF] << 4) |
              (Constants.Swap8[value >> 4 & 0xF] << 8) | (Constants.Swap8[value & 0xF] << 12)));

            bits = value;

            dataBitOffset += 15;
            if (dataBitOffset >= 32) {
                dataBitOffset -= 32;
                IncrementPosition();
            }
        }

        private void IncrementPosition() {
            dataPosition++;

            // Past the end of data both cached words read as zero, so decoding beyond the buffer
            // yields zero bits instead of throwing.
            if (data.Length > (dataPosition)) {
                dataLocal = data[dataPosition];
            }
            else {
                dataLocal = 0;
            }

            if (data.Length > (dataPosition + 1)) {
                dataLocalNext = data[dataPosition + 1];
            }
            else {
                dataLocalNext = 0;
            }
        }
        private void SeekToBit(uint bitCount) {
            // Position is rebuilt from the absolute bit count; 69 gives word 2, offset 5.
            dataPosition = bitCount >> 5;
            dataBitOffset = (int)(bitCount & 0x0000001F);

            GetLocal();
        }
        private void GetLocal() {
            // Unlike IncrementPosition, this indexes directly and throws when dataPosition is
            // outside data. dataLocalNext keeps its previous value when there is no following
            // word.
            dataLocal = data[dataPosition];

            if (data.Length > (dataPosition + 1)) {
                dataLocalNext = data[dataPosition + 1];
            }
        }

        public int DataSize { get { return data.Length; } }
        /// <summary>
        /// Counts whole 32-bit words consumed; CLODMesh compares it with DataSize to decide whether
        /// bone data follows.
        /// </summary>
        public uint DataPosition { get { return dataPosition; } }
        public int DataBitOffset { get { return dataBitOffset; } }

        public System.IO.Stream GetStream() {
            return new BitStreamReaderStream(this);
        }

        /// <summary>
        /// Adapts the decoder to System.IO.Stream for byte-wise consumers; it is forward-only and
        /// read-only.
        /// </summary>
        sealed private class BitStreamReaderStream : System.IO.Stream {
            BitStreamRead reader;
            public BitStreamReaderStream(BitStreamRead reader) {
                this.reader = reader;
            }
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override void Flush() {
            }
            public override long Length {
                get => throw new System.InvalidOperationException();
            }
            public override long Position {
                get => throw new System.InvalidOperationException();
                set => throw new System.InvalidOperationException();
            }
            public override int Read(byte[] buffer, int offset, int count) {
                // Each byte is decoded with ReadU8 in context 0. Read always returns count, so
                // this stream never signals end of data, and callers must know how many bytes to
                // take.
                for (int i = offset; i < count + offset; i++) {
                    reader.ReadU8(out buffer[i]);
                }

                return count;
            }
            public override long Seek(long offset, System.IO.SeekOrigin origin) {
                throw new InvalidOperationException();
            }
            public override void SetLength(long value) {
                throw new InvalidOperationException();
            }
            public override void Write(byte[] buffer, int offset, int count) {
                throw new InvalidOperationException();
            }
        }
    }
}
