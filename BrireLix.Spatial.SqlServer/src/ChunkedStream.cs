/*
 * Buffers bytes into fixed-size chunks and hands them to a WriteChunk callback, or pulls chunks
 * from a ReadChunk callback and serves reads across chunk boundaries. The Writer and NodeList
 * properties connect those callbacks to XML, one base64 "block" element per chunk. Ptr is shared
 * by reading and writing and marks the next byte within the buffer, while ValidBytes counts the
 * buffer bytes that hold read data. A writer must call Flush to emit the final partial chunk.
 */
using System;
using System.IO;
using System.Xml;

namespace BrireLix.Spatial.SqlServer {
    public class ChunkedStream : Stream {
        byte[] buffer;
        int Ptr;
        int ValidBytes;
        int MaxLookAhead;
        public Action<byte[], int> WriteChunk;
        public Func<Pair<byte[], int>> ReadChunk;
        /// <summary>
        /// The buffer is MaxLookAhead bytes larger than a chunk, so Position can keep an unread
        /// tail shorter than MaxLookAhead and still append a whole chunk after it.
        /// </summary>
        public ChunkedStream(int chunkSize = 1024000, int maxlookahead = 16) {     
            buffer = new byte[chunkSize+maxlookahead];
            Ptr = 0;
            ValidBytes = 0;
            MaxLookAhead = maxlookahead;
        }
        public override bool CanRead {
            get { return (ReadChunk !=null); }
        }
        public override bool CanSeek {
            get { return true; }
        }
        public override bool CanWrite {
            get { return (WriteChunk != null); }
        }
        public override long Length {
            get { return ValidBytes; }
        }
        public override long Position {
            get {
                // Reading Position can refill: when fewer than MaxLookAhead unread bytes remain,
                // they move to the front and the next chunk is appended. Example: ValidBytes 100,
                // Ptr 90 and look-ahead 16 leave 10 bytes at 0..9; a 50-byte chunk then makes
                // ValidBytes 60, and 0 is returned. The value is therefore an offset within the
                // buffer, not within the whole stream.
                if (ReadChunk != null && Ptr <= ValidBytes && (ValidBytes - Ptr) < MaxLookAhead) {
                    Array.Copy(buffer, Ptr, buffer, 0, ValidBytes - Ptr);
                    ValidBytes -= Ptr;
                    Ptr = 0;
                    var info = ReadChunk();
                    if (info.Right != 0) {
                        Array.Copy(info.Left, 0, buffer, ValidBytes, info.Right);
                        Ptr = 0;
                        ValidBytes += info.Right;
                    }
                }
                return Ptr;
            }
            set { Ptr = (int)value;}
        }
        public override long Seek(long offset, SeekOrigin origin) {
          switch (origin) {
            case SeekOrigin.Begin:
              Ptr = (int)offset;
              break;
            case SeekOrigin.Current:
              Ptr += (int)offset;
              break;
            case SeekOrigin.End:
              throw new NotSupportedException();
          }
          return Ptr;
        }
        public override void SetLength(long value) { throw new NotSupportedException(); }
        /// <summary>
        /// Writes only the Ptr bytes filled since the last full chunk; Ptr is reset even when no
        /// WriteChunk is set.
        /// </summary>
        public override void Flush() {
            if (Ptr > 0) { 
                WriteChunk?.Invoke(buffer,Ptr);
                Ptr = 0;
            }
        }
        public override int Read(byte[] buffer, int offset, int count) {
            var bytesRead = 0;
            while (bytesRead < count) {
                // A new chunk replaces the buffer contents only after every buffered byte is
                // consumed; a zero-length chunk ends the read early and returns the count read so
                // far.
                if (Ptr == ValidBytes) {
                    var info = ReadChunk(); // readahead into blockbuffer
                    if (info.Right == 0) return bytesRead;
                    Array.Copy(info.Left, this.buffer, info.Right);
                    Ptr = 0;
                    ValidBytes = info.Right;
                }
                var actual = ValidBytes - Ptr;
                if (actual > (count - bytesRead)) actual = count - bytesRead;
                Array.Copy(this.buffer, Ptr, buffer, offset, actual);
                offset += actual;
                bytesRead += actual;
                Ptr += actual;
            }
            return bytesRead;
        }
        int maxBuffer() { return buffer.Length-MaxLookAhead;}
        public override void Write(byte[] buffer, int offset, int count) {
            var actual = count;
            var max = maxBuffer();
            while (actual > 0) {
                int C = actual; 
                // Example: with a 10-byte chunk, writing 25 bytes emits two full chunks of 10 and
                // leaves 5 bytes in the buffer until Flush.
                if (C > (max - Ptr)) C = max - Ptr;
                Array.Copy(buffer, offset, this.buffer, Ptr, C);
                offset += C; Ptr += C; actual -= C;
                if (max==Ptr) {
                    WriteChunk(this.buffer, max);
                    Ptr = 0;
                }
            }
        }
        
        XmlWriter Xwriter;
        public XmlWriter Writer {
            get { return Xwriter; }
            set {
                Xwriter = value; 
                // Setting the writer also replaces any WriteChunk callback with WriteBlock.
                WriteChunk = WriteBlock;
            }
        }

        private void WriteBlock(byte[] b, int count) {
            Xwriter.WriteStartElement("block");
            Xwriter.WriteBase64(b, 0, count);
            Xwriter.WriteEndElement();
        }

        XmlNodeList nodes;
        int nodeIndex;
        public XmlNodeList NodeList {
            get { return nodes; }
            set { 
                nodes = value;
                nodeIndex = 0;
                ReadChunk = ReadBlock;
            }
        }

        Pair<byte[], int> nextBlock = new Pair<byte[],int>(null,0);
        private Pair<byte[], int> ReadBlock() {
          // Each call returns the same Pair instance holding a fresh array, so callers must copy
          // out of it before the next call, as Read and Position do.
          if (nodeIndex < nodes.Count) {
            nextBlock.Left = Convert.FromBase64String(nodes[nodeIndex].InnerText);
            nextBlock.Right = nextBlock.Left.Length;
            nodeIndex++;
          }
          else nextBlock.Right = 0;
          return nextBlock;
        }
    }
}
