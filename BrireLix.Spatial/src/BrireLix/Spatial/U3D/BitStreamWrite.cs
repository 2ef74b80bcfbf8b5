/*
 * Encodes values into a growable array of 32-bit words with an adaptive arithmetic coder over a
 * 16-bit low/high interval, mirroring BitStreamRead. Each byte becomes one context-0 symbol via
 * WriteSymbol. Wider integers, floats, strings and transforms are split into bytes, low byte
 * first. The WriteCompressed methods code values in a chosen context and fall back to an escape
 * plus the raw value. Bits leave the interval once low and high agree in their top bit and are
 * packed into words least-significant bit first. Finalize comes last: it pads to a byte and
 * returns the internal array with the used byte count.
 */
using System;
using System.Text;
using System.IO;

namespace BrireLix.Spatial.U3D {
    public class BitStreamWrite {
        private IContextManager contextManager;
        private uint high;
        private uint low;
        private uint underflow;
        private bool compressed;
        private uint[] data;
        private int dataPosition;
        private uint dataLocal;
        private uint dataLocalNext;
        private int dataBitOffset;

        public BitStreamWrite() {
            contextManager = new ContextManager();
            high = 65535;
            // The initial capacity is 9208 words; CheckPosition grows the array by the same amount
            // whenever the cursor comes within two words of its end.
            data = new uint[9208];
            compressed = false;
        }

        ~BitStreamWrite() {
        }

        public void WriteU8(byte uValue) {
            uint symbol = uValue;

            SwapBits8(ref symbol);
            // The escape flag is ignored here; no raw value follows a byte written in context 0.
            WriteSymbol(0u, symbol, out bool escape);
        }
        public void WriteU16(ushort uValue) {
            WriteU8((byte)(0x00FF & uValue));
            WriteU8((byte)((0xFF00 & uValue) >> 8));
        }
        public void WriteU32(uint uValue) {
            WriteU16((ushort)(0x0000FFFF & uValue));
            WriteU16((ushort)((0xFFFF0000 & uValue) >> 16));
        }
        public void WriteU64(ulong uValue) {
            WriteU32((uint)(0x00000000FFFFFFFF & uValue));
            WriteU32((uint)((0xFFFFFFFF00000000 & uValue) >> 32));
        }
        public void WriteI32(int iValue) {
            WriteU32((uint)iValue);
        }
        public void WriteF32(float fValue) {
            // Float bits are carried as an unsigned integer, so ReadF32 recovers the same bit
            // pattern.
            uint bits = System.BitConverter.ToUInt32(System.BitConverter.GetBytes(fValue), 0);
            WriteU32(bits);
        }
        public void WriteF64(double fValue) {
            ulong bits = System.BitConverter.ToUInt64(System.BitConverter.GetBytes(fValue), 0);
            WriteU64(bits);
        }

        public void WriteTransform(PerspectiveTransform px) {
            WriteF32((float)(px.X00));
            WriteF32((float)(px.X01));
            WriteF32((float)(px.X02));
            WriteF32((float)(px.X03));

            WriteF32((float)(px.X10));
            WriteF32((float)(px.X11));
            WriteF32((float)(px.X12));
            WriteF32((float)(px.X13));

            WriteF32((float)(px.X20));
            WriteF32((float)(px.X21));
            WriteF32((float)(px.X22));
            WriteF32((float)(px.X23));

            WriteF32((float)(px.X30));
            WriteF32((float)(px.X31));
            WriteF32((float)(px.X32));
            WriteF32((float)(px.X33));
        }
        public void WriteString(string value) {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);

            // The prefix is the UTF-8 byte count, not the character count; "é" is written with
            // length 2.
            WriteU16((ushort)bytes.Length);

            foreach (byte b in bytes) {
                WriteU8(b);
            }
        }
        public void WriteCompressedU32(uint context, uint uValue) {
            // The flag is set even when the value goes out uncompressed, and it makes Finalize
            // append a trailing zero U32.
            compressed = true;

            if (context == 0 || context >= 17407) {
                WriteU32(uValue);
                return;
            }

            WriteSymbol(context, uValue, out bool escape);
            // An escape means this context has not yet counted value + 1. The raw value is written
            // and then added, so the next occurrence codes directly, in the same order
            // ReadCompressedU32 follows.
            if (escape) {
                WriteU32(uValue);
                contextManager.AddSymbol(context, (uValue + 1u));
            }
        }
        public void WriteCompressedU16(uint context, ushort uValue) {
            compressed = true;

            if (context == 0 || context >= 17407) {
                WriteU16(uValue);
                return;
            }
            WriteSymbol(context, (uint)uValue, out bool escape);
            if (escape) {
                WriteU16(uValue);
                contextManager.AddSymbol(context, (uint)(uValue + 1));
            }
        }
        public void WriteCompressedU8(uint context, byte uValue) {
            compressed = true;

            if (context == 0 || context >= 17407) {
                WriteU8(uValue);
                return;
            }
            WriteSymbol(context, (uint)uValue, out bool escape);
            if (escape) {
                WriteU8(uValue);
                contextManager.AddSymbol(context, (uint)(uValue + 1));
            }
        }

        public void Finalize(out uint[] buffer, out uint byteCount) {
            if (compressed) {
                // This runs only after at least one WriteCompressed call; the zero goes through
                // the ordinary context-0 byte path.
                WriteU32(0);
            }

            AlignToByte();
            // Bytes used after alignment; word 3 at offset 16 gives 3 * 4 + 2 = 14.
            uint count = (uint)((dataPosition << 2) + (dataBitOffset >> 3));
            // PutLocal stores the partly filled word that IncrementPosition has not yet written
            // back. The returned buffer is the internal array itself, usually longer than
            // byteCount.
            PutLocal();

            byteCount = count;
            buffer = data;
        }
        public void AlignToByte() {
            int bitCount = 0;
            GetBitCount(ref bitCount);
            // Pads up to the next multiple of 8: position 13 gives (8 - 5) & 7 = 3, position 16
            // gives 0. Skipped bits are not written and keep whatever dataLocal held.
            bitCount = (8 - (bitCount & 0x7)) & 0x7;

            dataBitOffset += bitCount;
            if (dataBitOffset >= 32) {
                dataBitOffset -= 32;
                IncrementPosition();
            }
        }
        public void AlignTo4Byte() {
            // Moves to the next word boundary only when part of the current word is used.
            if (dataBitOffset > 0) {
                dataBitOffset = 0;
                IncrementPosition();
            }
        }

        private void WriteSymbol(uint context, uint symbol, out bool escape) {
            // arithmetic encode value - 0 is the escape symbol
            symbol++;
            escape = false;
            uint cumulativeFrequency, symbolFrequency;

            uint totalFrequency = 0;
            cumulativeFrequency = 0;
            symbolFrequency = 0;

            totalFrequency = contextManager.GetTotalSymbolFrequency(context);
            cumulativeFrequency = contextManager.GetCumulativeSymbolFrequency(context, symbol);
            symbolFrequency = contextManager.GetSymbolFrequency(context, symbol);

            // A symbol this context has never counted has frequency 0 and cannot be coded, so the
            // escape symbol 0 is coded instead, using its own frequencies.
            if (symbolFrequency == 0) {
                symbol = 0;
                cumulativeFrequency = contextManager.GetCumulativeSymbolFrequency(context, symbol);
                symbolFrequency = contextManager.GetSymbolFrequency(context, symbol);
            }

            if (symbol == 0) {
                escape = true;
            }

            uint bit;
            uint range = (high - low) + 1u;

            // When low is 0, low - 1 wraps and the sum wraps back; full range, cumulative 1,
            // frequency 2 and total 4 give high 49151 and low 16384.
            high = (low - (1u)) + ((((cumulativeFrequency + symbolFrequency) * range) / totalFrequency));
            low = low + ((cumulativeFrequency * range) / totalFrequency);
            // Counting the coded symbol after the interval update, escape included, matches the
            // order ReadSymbol uses.
            contextManager.AddSymbol(context, symbol);

            // output expelled bits
            bit = low >> 15;

            // While the top bits of low and high agree, that bit is settled. It is emitted,
            // followed by the pending underflow bits as its complement, and both ends shift left
            // with a 1 entering high.
            while ((high & 32768u) == (low & 32768u)) {
                high &= (~32768u);
                high = high + high + 1u;

                WriteBit(bit);

                while (underflow > 0) {
                    underflow--;
                    WriteBit(((~bit) & 0x00000001));
                }

                low &= (~32768u);
                low = low + low;
                bit = low >> 15;
            }

            // mid-range expansion
            while ((high & 16384u) == 0 && 16384u == (low & 16384u)) {
                // Here low is 01... and high is 10..., so the second bit is removed from both, top
                // bits kept, and its output deferred as one more underflow bit. For example, low
                // 0x4000 and high 0xBFFF become 0x0000 and 0xFFFF with underflow 1.
                high &= (~32768u);
                high <<= 1;
                low <<= 1;

                high |= 32768u;
                high |= 1u;

                low &= (~32768u);
                underflow++;
            }
        }

        private void SwapBits8(ref uint value) {
            value = (uint)((Constants.Swap8[value & 0xF]) << 4 | Constants.Swap8[value >> 4]);
        }
        private void WriteBit(uint bit) {
            uint mask = 0x00000001;

            bit &= mask;

            // The target bit is cleared before it is set, so stale bits are overwritten; bits fill
            // each word from bit 0 upward.
            dataLocal &= ~(mask << dataBitOffset);
            dataLocal |= (bit << dataBitOffset);
            dataBitOffset++;

            if (dataBitOffset >= 32) {
                dataBitOffset -= 32;
                IncrementPosition();
            }
        }
        private void IncrementPosition() {
            dataPosition++;
            // Growth is checked before the store, so both data[dataPosition - 1] and
            // data[dataPosition + 1] are valid indices.
            CheckPosition();
            data[dataPosition - 1] = dataLocal;

            dataLocal = dataLocalNext;
            // The next word is reloaded from the array, which holds zeros in freshly allocated
            // space.
            dataLocalNext = data[dataPosition + 1];
        }
        private void PutLocal() {
            // Writes without advancing; CheckPosition has already kept dataPosition + 1 in range.
            data[dataPosition] = dataLocal;
            data[dataPosition + 1] = dataLocalNext;
        }
        private void CheckPosition() {
            if (dataPosition + 2 > data.Length) {
                // Grows to two words past the cursor plus 9208 spare and copies every old word;
                // position 9207 in a 9208-word array gives 18417.
                AllocateBuffer(dataPosition + 2 + 9208);
            }
        }
        private void AllocateBuffer(int size) {
            if (data != null) {
                uint[] oldData = data;
                data = new uint[size];

                for (int i = 0; i < oldData.Length; i++) {
                    data[i] = oldData[i];
                }
            }
            else {
                data = new uint[size];
            }
        }
        private void GetBitCount(ref int bitCount) {
            bitCount = (dataPosition << 5) + dataBitOffset;
        }

        public Stream GetStream() {
            return new BitStreamWriterStream(this);
        }
        sealed private class BitStreamWriterStream : System.IO.Stream {
            BitStreamWrite writer;
            public BitStreamWriterStream(BitStreamWrite writer) {
                this.writer = writer;
            }

            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override void Flush() {/* Not applicable */ }
            public override long Length => throw new InvalidOperationException();
            public override long Position {
                get => throw new InvalidOperationException();
                set => throw new InvalidOperationException();
            }

            public override int Read(byte[] buffer, int offset, int count) {
                throw new InvalidOperationException();
            }
            public override long Seek(long offset, SeekOrigin origin) {
                throw new InvalidOperationException();
            }
            public override void SetLength(long value) {
                throw new InvalidOperationException();
            }

            public override void Write(byte[] buffer, int offset, int count) {
                for (int i = offset; i < (offset + count); i++) {
                    // Every byte is encoded through WriteU8 in context 0, the path that
                    // BitStreamRead's stream decodes.
                    writer.WriteU8(buffer[i]);
                }
            }
        }
    }
}
