/*
 * Packs many named, separately growing byte streams into one underlying stream cut into fixed-size
 * blocks, and serves whichever one is selected through the Stream API. A Header sits at offset 0,
 * and blocks numbered from 0 start at FirstBlockOffset. The first blocks hold the allocation
 * table, whose 12-byte entries link each stream's blocks into a doubly linked chain. The list of
 * StreamHeaders is itself stored as one more chained stream, the directory stream, described
 * inside the Header. Opening reads header, table and directory in that order; reads and writes go
 * through a Block Cache, and Flush writes everything back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace BrireLix.Spatial.StreamFile
{
	public class File : Stream, IDisposable, IBlockAccess
	{
		/// <summary>
		/// Leading record at offset 0: signature, version, busy flag, block size, first block
		/// offset, number of allocation entries and the directory stream's header. Write always
		/// emits the literal signature and version 100, whatever Signature and Version hold.
		/// </summary>
		public class Header
		{
			string _Signature = "BrireLix.MultiFileStream";
			bool _Busy;
			bool _Dirty = false;
			int _Version = 100;
			int _BlockSize = 4096;
			int _FirstBlockOffset = 4096;
			int _NumBlocks;
			StreamHeader _DirectoryStream = new StreamHeader();
			public Header() { }
			public string Signature { get { return _Signature; } set { _Signature = value; _Dirty = true; } }
			public int Version { get { return _Version; } set { _Version = value; _Dirty = true; } }
			public int FirstBlockOffset { get { return _FirstBlockOffset; } set { _FirstBlockOffset = value; _Dirty = true; } }
			public bool Dirty { get { return _Dirty; } set { _Dirty = value; } }
			public int NumBlocks { get { return _NumBlocks; } set { _NumBlocks = value; _Dirty = true; } }
			public bool Busy { get { return _Busy; } set { _Busy = value; _Dirty = true; } }
			public StreamHeader DirectoryStream { get { return _DirectoryStream; } }
			public int BlockSize { get { return _BlockSize; } set { _BlockSize = value; } }
			/// <summary>
			/// Number of blocks the allocation table spans: NumBlocks divided by entries per block,
			/// rounded up. With 4096-byte blocks there are 341 entries per block, so 341 entries
			/// need 1 block and 342 need 2.
			/// </summary>
			public int NumAllocationBlocks()
			{
				int l_Result;
				int l_BPUE = AllocationEntriesPerBlock, l_TUBlks;
				l_TUBlks = _NumBlocks / l_BPUE;
				if (_NumBlocks % l_BPUE != 0)
					l_TUBlks++;
				l_Result = l_TUBlks;
				return l_Result;
			}
			/// <summary>
			/// Each entry is three Int32s, 12 bytes, and entries never straddle a block, so with
			/// 4096-byte blocks the last 4096 % 12 = 4 bytes of each table block stay unused.
			/// </summary>
			public int AllocationEntriesPerBlock
			{ get { return _BlockSize / 12; } }
		    /// <summary>
		    /// Rejects a foreign signature, negative offsets or counts, and a block size under 12,
		    /// which would make AllocationEntriesPerBlock zero and break the divisions that use it.
		    /// Fields are assigned only after validation; the directory stream header follows
		    /// directly.
		    /// </summary>
		    public void Read(BinaryReader br)
			{
				Signature = br.ReadString();
				if (Signature != "BrireLix.MultiFileStream")
					throw new Exception("Invalid multi stream file");
				_Version = br.ReadInt32();
				_Busy = br.ReadBoolean();
				int l_BlockSize = br.ReadInt32();
				int l_FirstBlockOffset = br.ReadInt32();
				int l_NumBlocks = br.ReadInt32();
				if (l_BlockSize < 12 || l_FirstBlockOffset < 0 || l_NumBlocks < 0)
					throw new Exception("Invalid multi stream file");
				_BlockSize = l_BlockSize;
				_FirstBlockOffset = l_FirstBlockOffset;
				_NumBlocks = l_NumBlocks;
				_DirectoryStream.Read(br);
				_Dirty = false;
			}
			public void Write(BinaryWriter bw)
			{
				bw.Write("BrireLix.MultiFileStream");
				bw.Write(100);
				bw.Write(_Busy);
				bw.Write(_BlockSize);
				bw.Write(FirstBlockOffset);
				bw.Write(_NumBlocks);
				_DirectoryStream.Write(bw);
				_Dirty = false;
			}
		}
		/// <summary>
		/// Describes one stream: its name, its logical Length, and the first and last block numbers
		/// of its chain, -1 when it has no blocks. Position and CurrentBlock live only in memory
		/// and are not serialized, so each stream keeps its own position while another one is
		/// selected.
		/// </summary>
		public class StreamHeader
		{
			static int _HeaderSize;
			/// <summary>
			/// Measures the serialized size of a default header by writing one to memory, with the
			/// name padded to 255 characters.
			/// </summary>
			static StreamHeader()
			{
				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);
				new StreamHeader().Write(bw);
				_HeaderSize = (int)ms.Length;
				bw.Close();
			}
			public static int HeaderSize { get { return _HeaderSize; } }
			string _Name = "";
			bool _Compressed;
			int _Length;
			int _FirstBlockNo = -1;
            int _LastBlockNo = -1;
            int _NumBlocks;
			bool _Dirty = false;
			Block _CurrMemBlock;
			int _Position;
			/// <summary>
			/// Names longer than 255 characters are cut to 255, so the padding in Write never has
			/// to go past that width.
			/// </summary>
			public string Name { get { return _Name; } set { _Name = value; if (_Name != null && _Name.Length > 255) _Name = _Name.Substring(0, 255); _Dirty = true; } }
			public bool Compressed { get { return _Compressed; } set { _Compressed = value; _Dirty = true; } }
			public int Length { get { return _Length; } set { _Length = value; _Dirty = true; } }
			public int FirstBlockNo { get { return _FirstBlockNo; } set { _FirstBlockNo = value; _Dirty = true; } }
			public int NumBlocks { get { return _NumBlocks; } set { _NumBlocks = value; _Dirty = true; } }
			public bool Dirty { get { return _Dirty; } set { _Dirty = value; } }
			public int LastBlockNo { get { return _LastBlockNo; } set { _LastBlockNo = value; _Dirty = true; } }
			public Block CurrentBlock { get { return _CurrMemBlock; } set { _CurrMemBlock = value; } }
			public int Position { get { return _Position; } set { _Position = value; } }
			public void Write(BinaryWriter bw)
			{
				// BinaryWriter stores the string with a length prefix; Read trims the padding back
				// off.
				bw.Write(_Name.PadRight(255));
				bw.Write(_Length);
				bw.Write(_FirstBlockNo);
				bw.Write(_LastBlockNo);
				bw.Write(_NumBlocks);
				bw.Write(_Compressed);
				_Dirty = false;
			}
			public void Read(BinaryReader br)
			{
				_Name = br.ReadString().Trim();
				_Length = br.ReadInt32();
				_FirstBlockNo = br.ReadInt32();
                _LastBlockNo = br.ReadInt32();
                _NumBlocks = br.ReadInt32();
				_Compressed = br.ReadBoolean();
				_Dirty = false;
			}
		}
		/// <summary>
		/// One entry per block number. StreamIndex is an index into Streams for a data block, -1
		/// for the directory stream, -2 for a free block GetFreeBlockNo may reuse, and -3 for an
		/// entry not open to reuse, such as an allocation table block or a freshly appended entry
		/// AddBlock has not claimed yet. NextNlockNo and PrevBlockNo link the owner's chain, -1 at
		/// either end.
		/// </summary>
		public class AllocationEntry
		{
			int _StreamIndex;
			int _NextNlockNo;
			int _PrevBlockNo;
			public AllocationEntry() { }
			public int StreamIndex { get { return _StreamIndex; } set { _StreamIndex = value; } }
			public int NextNlockNo { get { return _NextNlockNo; } set { _NextNlockNo = value; } }
			public int PrevBlockNo { get { return _PrevBlockNo; } set { _PrevBlockNo = value; } }
			public void Read(BinaryReader br)
			{
				_StreamIndex = br.ReadInt32();
				_NextNlockNo = br.ReadInt32();
				_PrevBlockNo = br.ReadInt32();
			}
			public void Write(BinaryWriter bw)
			{
				bw.Write(_StreamIndex);
				bw.Write(_NextNlockNo);
				bw.Write(_PrevBlockNo);
			}
		}
		/// <summary>
		/// In-memory copy of one block. Setting Dirty also stamps LastAccess, the clock the Cache
		/// evicts by; setting BlockNo marks the block dirty, so a numbered block that was never
		/// read from disk gets written out.
		/// </summary>
		public class Block
		{
			public Block(int size)
			{
				_Data = new byte[size];
			}
			int _Length;
			public int Length { get { return _Length; } set { _Length = value; Dirty = true; } }
			bool _Dirty;
			public bool Dirty { get { return _Dirty; } set { _Dirty = value; _LastAccess = DateTime.Now; } }
			int _BlockNo = -1;
			public int BlockNo { get { return _BlockNo; } set { _BlockNo = value; Dirty = true; } }
			byte[] _Data;
			public byte[] Data { get { return _Data; } set { _Data = value; Dirty = true; } }
			DateTime _LastAccess = DateTime.Now;
			public DateTime LastAccess { get { return _LastAccess; } set { _LastAccess = value; } }
			public int BlockSize { get { return _Data.Length; } }
			public void Write(BinaryWriter bw)
			{
				if (_Data != null)
					bw.Write(_Data, 0, _Data.Length);
				Dirty = false;
			}
			public void Read(BinaryReader br)
			{
				if (_Data != null)
					br.Read(_Data, 0, _Data.Length);
				Dirty = false;
			}

		}
		/// <summary>
		/// Bounded map from block number to Block. Misses are loaded through IBlockAccess; when
		/// more than MaxCount blocks are held, those with the oldest LastAccess are evicted, and
		/// dirty ones are written back first.
		/// </summary>
		public class Cache : IDictionary<int, Block>
		{
			int _MaxCount;
			IBlockAccess _BlockAccess;
			Dictionary<int, Block> _BlockMap = new Dictionary<int, Block>();
			public Cache(IBlockAccess access, int maxCount = 200)
			{
				_BlockAccess = access;
				_MaxCount = maxCount;
			}
			public void Flush()
			{
				foreach (Block b in this.Values)
					if (b.Dirty)
						_BlockAccess.WriteBlock(b);
			}

			/// <summary>
			/// On a miss the new block gets its number, which marks it dirty, and ReadBlock fills
			/// it only if the underlying stream already reaches that position. A block past the end
			/// stays zeroed and dirty, so it is written on flush or eviction. A hit returns the
			/// cached instance without touching LastAccess.
			/// </summary>
			public Block GetBlock(int index)
			{
				Block result;
				if (TryGetValue(index, out result))
					return result;
				result = BlockAccess.CreateBlock();
				result.BlockNo = index;
				_BlockAccess.ReadBlock(result);
				this.Add(result.BlockNo, result);
				PurgeCache();
				return result;
			}
			private void PurgeCache()
			{
				if (this.Count > _MaxCount)
				{
					List<Block> l_BlockList = this.Values.ToList();
					l_BlockList.Sort((x, y) => { return x.LastAccess.CompareTo(y.LastAccess); });
					// Example: MaxCount 200 and 203 cached blocks, sorted by LastAccess, drop the
					// 3 oldest.
					int l_ToRemove = this.Count - _MaxCount;
					for (int l_Cnt = 0; l_Cnt < l_ToRemove; l_Cnt++)
					{
						Block l_Block = l_BlockList[l_Cnt];
						if (l_Block.Dirty)
							BlockAccess.WriteBlock(l_Block);
						this.Remove(l_Block.BlockNo);
					}
				}
			}
			public Block this[int key] { get { return _BlockMap[key]; } set { _BlockMap[key] = value; } }
			public int Count { get { return _BlockMap.Count; } }
			public bool IsReadOnly { get { return false; } }
			public ICollection<int> Keys { get { return _BlockMap.Keys; } }
			public ICollection<Block> Values { get { return _BlockMap.Values; } }
			public IBlockAccess BlockAccess { get { return _BlockAccess; } set { _BlockAccess = value; } }
			public int MaxCount
			{
				get { return _MaxCount; }
				set
				{
					// Never below 5; lowering the limit evicts at once.
					_MaxCount = Math.Max(value, 5);
					PurgeCache();
				}
			}
			public void Add(KeyValuePair<int, Block> item) { _BlockMap.Add(item.Key, item.Value); }
			public void Add(int key, Block value) { _BlockMap.Add(key, value); }
			public void Clear() { _BlockMap.Clear(); }
			public bool Contains(KeyValuePair<int, Block> item) { return _BlockMap.Contains(item); }
			public bool ContainsKey(int key) { return _BlockMap.ContainsKey(key); }
			public void CopyTo(KeyValuePair<int, Block>[] array, int arrayIndex) { ((ICollection<KeyValuePair<int, Block>>)_BlockMap).CopyTo(array, arrayIndex); }
			public IEnumerator<KeyValuePair<int, Block>> GetEnumerator() { return _BlockMap.GetEnumerator(); }
			public bool Remove(KeyValuePair<int, Block> item) { return _BlockMap.Remove(item.Key); }
			public bool Remove(int key) { return _BlockMap.Remove(key); }
			public bool TryGetValue(int key, out Block value) { return _BlockMap.TryGetValue(key, out value); }
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _BlockMap.GetEnumerator(); }
		}
		/// <summary>
		/// _Allocation is indexed by block number. _CurrStream is the stream that Read, Write,
		/// Length and Position act on, and stays null until SetStream or AddStream selects one.
		/// </summary>
		bool _Readonly = false;
        Stream _Stream;
        Cache _BlockCache;
		Header _Header = new Header();
		StreamHeader _CurrStream;
		List<StreamHeader> _Streams = new List<StreamHeader>();
		List<AllocationEntry> _Allocation = new List<AllocationEntry>();
		public File()
		{
            // The cache loads and stores blocks through this object's ReadBlock and WriteBlock.
            _BlockCache = new Cache(this);
        }
		public int BlockSize { get { return _Header.BlockSize; } }
        public int CacheSize { get { return _BlockCache.MaxCount; } set { _BlockCache.MaxCount = value; } }
		public int Version { get { return _Header.Version; } }
		public List<StreamHeader> Streams { get { return _Streams; } }
		/// <summary>
		/// These need Create or Open to have set the underlying stream first.
		/// </summary>
		public override bool CanRead { get { return _Stream.CanRead; } }
		public override bool CanSeek { get { return _Stream.CanSeek; } }
		public override bool CanWrite { get { return _Stream.CanWrite; } }
		public override long Length { get {CheckStream(); return _CurrStream.Length; } }
		public override long Position
		{
			get
			{
				CheckStream();
				return _CurrStream.Position;
			}
			// This setter is where Length grows: moving past Length raises Length to the new
			// position, so writes and forward seeks extend the stream. Moving into another block
			// clears CurrentBlock, so the next access resolves the block again.
			set
			{
				CheckStream();
				if (_CurrStream.Position / _Header.BlockSize == value / _Header.BlockSize)
					_CurrStream.Position = (int)value;
				else
				{
					// Example with 4096-byte blocks, 1 block allocated and value 9000: 9000 / 4096
					// = 2, so one block is added, giving 2. The block holding offset 9000 is
					// appended later by Write or WriteByte, when GetBlockIndex returns -1.
					if (value > _CurrStream.NumBlocks * _Header.BlockSize)
					{
						int l_Dif = (int)value / _Header.BlockSize - _CurrStream.NumBlocks;
						for (int l_Cnt = 0; l_Cnt < l_Dif; l_Cnt++)
							AddBlock(_CurrStream);
					}
					_CurrStream.CurrentBlock = null;
					_CurrStream.Position = (int)value;
				}
				if (_CurrStream.Position > _CurrStream.Length)
					_CurrStream.Length = _CurrStream.Position;
			}
		}
		public override int ReadByte()
		{
			CheckStream();
			// Returns -1 at the end of the current stream, as Stream.ReadByte expects.
			if (_CurrStream.Position >= _CurrStream.Length)
				return -1;
			if (_CurrStream.CurrentBlock == null)
			{
				int l_BlockNo = GetBlockIndex(_CurrStream, _CurrStream.Position);
				if (l_BlockNo == -1)
					throw new EndOfStreamException();
				_CurrStream.CurrentBlock = _BlockCache.GetBlock(l_BlockNo);
			}
			byte l_Result = _CurrStream.CurrentBlock.Data[_CurrStream.Position % _Header.BlockSize];
			IncPosition();
			return l_Result;
		}
		/// <summary>
		/// Putting the block back into the cache matters when the stream's CurrentBlock was evicted
		/// in the meantime: the edited instance is registered again, so Flush or a later eviction
		/// writes it.
		/// </summary>
		private void SetCurrentBlockDirty()
		{
			Block l_Block = _CurrStream.CurrentBlock;
			l_Block.Dirty = true;
			_BlockCache[l_Block.BlockNo] = l_Block;
		}
		private void IncPosition()
		{
			Position += 1;
			// Position's setter already drops CurrentBlock when the block changes; this also
			// clears it whenever the new position lands exactly on a block boundary.
			if (_CurrStream.Position % _Header.BlockSize == 0)
				_CurrStream.CurrentBlock = null;
		}
		/// <summary>
		/// Follows pos / BlockSize links from FirstBlockNo and returns -1 if the chain is shorter.
		/// Example: with 4096-byte blocks, pos 9000 follows two links from the first block. The
		/// cost grows linearly with the block position.
		/// </summary>
		private int GetBlockIndex(StreamHeader sh, int pos)
		{
			int l_Result;
			int l_BlockPos = pos / _Header.BlockSize;
			int l_BlockNo = sh.FirstBlockNo;
			for (int l_Cnt = 0; l_Cnt < l_BlockPos; l_Cnt++)
			{
				if (l_BlockNo == -1)
					break;
				l_BlockNo = _Allocation[l_BlockNo].NextNlockNo;
			}
			l_Result = l_BlockNo;
			return l_Result;
		}
		public override void WriteByte(byte value)
		{
			CheckStream();
			if (_CurrStream.CurrentBlock == null)
			{
				// A missing block is appended at the end of the chain, which is the block the
				// position needs when it lies just past the last allocated one.
				int l_BlockNo = GetBlockIndex(_CurrStream, _CurrStream.Position);
				if (l_BlockNo == -1)
					l_BlockNo = AddBlock(_CurrStream);
				_CurrStream.CurrentBlock = _BlockCache.GetBlock(l_BlockNo);
			}
			_CurrStream.CurrentBlock.Data[_CurrStream.Position % _Header.BlockSize] = value;
			SetCurrentBlockDirty();
			IncPosition();
		}
		 void CheckStream()
		{
			if (_CurrStream == null)
				throw new SpatialVUException("No current stream");
		}
		/// <summary>
		/// Frees the stream's last block; FreeBlock updates LastBlockNo and NumBlocks.
		/// </summary>
		private void RemoveBlock(StreamHeader sh)
		{
			if (sh.LastBlockNo != -1)
				FreeBlock(sh.LastBlockNo);
		}
		/// <summary>
		/// Appends a block to the end of sh's chain and returns its number. The directory stream is
		/// not in Streams, so IndexOf yields -1, which is its StreamIndex marker.
		/// </summary>
		private int AddBlock(StreamHeader sh)
		{
			int result = GetFreeBlockNo();
			AllocationEntry l_UsedBlock = _Allocation[result];
			if (sh.FirstBlockNo == -1) // no content
			{
				sh.FirstBlockNo = result;
				sh.LastBlockNo = result;
				sh.NumBlocks = 1;
				l_UsedBlock.NextNlockNo = -1;
				l_UsedBlock.PrevBlockNo = -1;
				l_UsedBlock.StreamIndex = _Streams.IndexOf(sh);
				return result;
			}
			// Read only after GetFreeBlockNo, because that call may relocate blocks and change
			// sh.LastBlockNo.
			AllocationEntry l_LastBlock = _Allocation[sh.LastBlockNo];
			l_UsedBlock.PrevBlockNo = sh.LastBlockNo;
			l_LastBlock.NextNlockNo = result;
			l_UsedBlock.NextNlockNo = -1;
			sh.LastBlockNo = result;
			sh.NumBlocks++;
			l_UsedBlock.StreamIndex = _Streams.IndexOf(sh);
			return result;
		}
		public void WriteBlock(Block blk)
		{
			// Block n lives at FirstBlockOffset + n × BlockSize; with the defaults, block 2 starts
			// at 4096 + 2 × 4096 = 12288.
			_Stream.Position = BlockPosition(blk.BlockNo);
			blk.Write(new BinaryWriter(_Stream));
		}
		public void ReadBlock(Block blk)
		{
			long l_BlkPos = BlockPosition(blk.BlockNo);
			// Blocks past the end of the underlying stream keep the zero-filled data they were
			// created with.
			if (l_BlkPos < _Stream.Length)
			{
				_Stream.Position = l_BlkPos;
				blk.Read(new BinaryReader(_Stream));
			}
		}
		public Block CreateBlock() { return new Block(_Header.BlockSize); }
		private void SetPosition(int blkNo) { _Stream.Position = BlockPosition(blkNo); }
		private int BlockPosition(int blkNo) { return _Header.FirstBlockOffset + blkNo * _Header.BlockSize; }
		private int GetNumberOfStreamBlocks()
		{
			// Example: an underlying length of 4096 + 5000 with 4096-byte blocks gives 5000 / 4096
			// = 1, plus 1 for the remainder, so 2.
			long l_StreamSize = _Stream.Length - _Header.FirstBlockOffset;
			if (l_StreamSize % _Header.BlockSize == 0)
				return (int)(l_StreamSize / _Header.BlockSize);
			else
				return (int)(l_StreamSize / _Header.BlockSize) + 1;
		}
		/// <summary>
		/// Moves the block at indx out of the way so indx can hold an allocation table block. Its
		/// entry is copied to the first free entry after indx, or to a new entry at the end. Its
		/// neighbours and owner are relinked to the new number, and the old entry becomes -3.
		/// Entries that are free or reserved are left as they are.
		/// </summary>
		private void DefragEntry(int indx)
		{
			AllocationEntry l_AE = _Allocation[indx];
			if (l_AE.StreamIndex == -2 || l_AE.StreamIndex == -3)
				return;
			int l_FreeEntry = -1;
			for (int l_Cnt = indx + 1; l_Cnt < _Allocation.Count; l_Cnt++)
				if (_Allocation[l_Cnt].StreamIndex == -2)
				{
					l_FreeEntry = l_Cnt;
					break;
				}
			if (l_FreeEntry == -1)
			{
				l_FreeEntry = _Allocation.Count;
				_Allocation.Add(new AllocationEntry());
			}
			AllocationEntry l_FreeAE = _Allocation[l_FreeEntry];
			l_FreeAE.PrevBlockNo = l_AE.PrevBlockNo;
			l_FreeAE.NextNlockNo = l_AE.NextNlockNo;
			l_FreeAE.StreamIndex = l_AE.StreamIndex;
			if (l_AE.PrevBlockNo == -1)
			{
				if (l_AE.StreamIndex == -1)
				{
					_Header.DirectoryStream.FirstBlockNo = l_FreeEntry;
				}
				else
					_Streams[l_AE.StreamIndex].FirstBlockNo = l_FreeEntry;
			}
			else
				_Allocation[l_AE.PrevBlockNo].NextNlockNo = l_FreeEntry;
			if (l_AE.NextNlockNo == -1)
			{
				if (l_AE.StreamIndex == -1)
					_Header.DirectoryStream.LastBlockNo = l_FreeEntry;
				else
					_Streams[l_AE.StreamIndex].LastBlockNo = l_FreeEntry;
			}
			else
				_Allocation[l_AE.NextNlockNo].PrevBlockNo = l_FreeEntry;
			l_AE.StreamIndex = -3;
			l_AE.NextNlockNo = -1;
			l_AE.PrevBlockNo = -1;
			_Header.NumBlocks = _Allocation.Count;
			// The data is loaded from its old position and removed from the cache, so Flush will
			// not write it over the table block at indx. It is then renumbered and marked dirty,
			// so it is saved at its new place.
			Block l_FreeBlock = _BlockCache.GetBlock(indx);
			_BlockCache.Remove(indx);
			l_FreeBlock.BlockNo = l_FreeEntry;
			l_FreeBlock.Dirty = true;
			_BlockCache[l_FreeEntry] = l_FreeBlock;
			// A stream whose current block was evicted still holds the old copy; it moves on to the relocated one.
			StreamHeader l_Owner = l_FreeAE.StreamIndex == -1 ? _Header.DirectoryStream : _Streams[l_FreeAE.StreamIndex];
			if (l_Owner.CurrentBlock != null && l_Owner.CurrentBlock.BlockNo == indx)
				l_Owner.CurrentBlock = l_FreeBlock;
		}
		/// <summary>
		/// Entry i sits in table block i / AllocationEntriesPerBlock. At the first entry of each
		/// table block the reader seeks to that block's start, skipping the unused tail of the
		/// previous one.
		/// </summary>
		private void ReadAllocationTable()
		{
			_Allocation.Clear();
			BinaryReader br = new BinaryReader(_Stream);
			for (int i = 0; i < _Header.NumBlocks; i++)
			{
				if (i % _Header.AllocationEntriesPerBlock == 0)
					SetPosition(i / _Header.AllocationEntriesPerBlock);
				AllocationEntry l_Entry = new AllocationEntry();
				l_Entry.Read(br);
				_Allocation.Add(l_Entry);
			}
		}
		/// <summary>
		/// Mirrors ReadAllocationTable: each run of AllocationEntriesPerBlock entries starts at the
		/// next table block, 0, 1, 2 and so on.
		/// </summary>
		private void WriteAllocationTable()
		{
			BinaryWriter bw = new BinaryWriter(_Stream);
			int numAlc = 0;
			for (int i = 0; i < _Allocation.Count; i++)
			{
				if (i % _Header.AllocationEntriesPerBlock == 0)
				{
					SetPosition(numAlc);
					numAlc++;
				}
				_Allocation[i].Write(bw);
			}
		}
		/// <summary>
		/// Reads the directory through this object's own Read by making the directory stream
		/// current, so the allocation table must already be loaded. Headers are read until the
		/// directory's Length is used up, and no stream is selected afterwards.
		/// </summary>
		private void ReadStreamDirectory()
		{
			_CurrStream = _Header.DirectoryStream; 
			_Streams.Clear();
			Position = 0L;
			using (BinaryReader br = new BinaryReader(this))
				while (Position < Length)
				{
					StreamHeader sh = new StreamHeader();
					sh.Read(br);
					_Streams.Add(sh);
				}
			_CurrStream = null;
		}
		/// <summary>
		/// Rewrites every StreamHeader into the directory stream from offset 0, then truncates it
		/// to what was written, so entries left over from deleted streams drop off. The previously
		/// selected stream is restored at the end.
		/// </summary>
		private void WriteStreamDirectory()
		{
			StreamHeader l_WasStream = _CurrStream;
			_CurrStream = _Header.DirectoryStream;
            Position = 0L;
            using (BinaryWriter bw = new BinaryWriter(this))
                foreach (StreamHeader h in _Streams)
                    h.Write(bw);
			SetLength(Position);
			_CurrStream = l_WasStream;
		}
		/// <summary>
		/// Reuses the lowest free entry if there is one. Otherwise it appends an entry, first
		/// reserving entry 0 as the first table block when the table is empty. If the longer table
		/// needs more blocks, DefragEntry clears each new table block index. Example: 4096-byte
		/// blocks hold 341 entries, so appending entry 341 makes 342 entries and 2 table blocks,
		/// and whatever occupies block 1 is moved.
		/// </summary>
		private int GetFreeBlockNo()
		{
			for (int l_Cnt = 0; l_Cnt < _Allocation.Count; l_Cnt++)
				if (_Allocation[l_Cnt].StreamIndex == -2)
					return l_Cnt;
			if (_Allocation.Count == 0)
				_Allocation.Add(new AllocationEntry() { NextNlockNo = -1, PrevBlockNo = -1, StreamIndex = -3});
			int l_NumOrgBlocks, l_NumNewBlocks, l_NewBlockIndx;
			l_NewBlockIndx = _Allocation.Count;
			_Allocation.Add(new AllocationEntry(){ NextNlockNo = -1, PrevBlockNo = -1, StreamIndex = -3});
			// Taken before NumBlocks is updated, so it counts the table blocks for the old number
			// of entries.
			l_NumOrgBlocks = _Header.NumAllocationBlocks();
			_Header.NumBlocks = _Allocation.Count;
			l_NumNewBlocks = _Header.NumAllocationBlocks();
			if (l_NumOrgBlocks != l_NumNewBlocks)
			{
				for (int l_Cnt = l_NumOrgBlocks; l_Cnt < l_NumNewBlocks; l_Cnt++)
					DefragEntry(l_Cnt);
			}
			return l_NewBlockIndx;
		}
		private Block GetFreeBlock()
		{
			Block result = CreateBlock();
			result.BlockNo = GetFreeBlockNo();
			return result;
		}
		/// <summary>
		/// Unlinks the block from its owner's doubly linked chain, moves the FirstBlockNo or
		/// LastBlockNo of the owning stream or directory when the block is at an end, and marks it
		/// free. Its own links are left as they were; AddBlock resets them on reuse.
		/// </summary>
		private void FreeBlock(int blockNo)
		{
			AllocationEntry l_AE = _Allocation[blockNo];
			if (l_AE.StreamIndex == -2)
				throw new SpatialVUException("Attempt tp free a free block");
			if (l_AE.PrevBlockNo == -1) // first block so we need to update the stream or dir sream
			{
				if (l_AE.StreamIndex == -1)
                {
					_Header.DirectoryStream.FirstBlockNo = l_AE.NextNlockNo;
                }
				else
					_Streams[l_AE.StreamIndex].FirstBlockNo = l_AE.NextNlockNo;
			}
			else
				_Allocation[l_AE.PrevBlockNo].NextNlockNo = l_AE.NextNlockNo;
			if (l_AE.NextNlockNo == -1) // last block so we need to update the stream or dir sream
            {
				if (l_AE.StreamIndex == -1)
                {
					_Header.DirectoryStream.LastBlockNo = l_AE.PrevBlockNo;
                }
				else
					_Streams[l_AE.StreamIndex].LastBlockNo = l_AE.PrevBlockNo;
            } 
			else
				_Allocation[l_AE.NextNlockNo].PrevBlockNo = l_AE.PrevBlockNo;
			(l_AE.StreamIndex == -1 ? _Header.DirectoryStream : _Streams[l_AE.StreamIndex]).NumBlocks--;
			l_AE.StreamIndex = -2; // free
		}
		/// <summary>
		/// Writes the Header, which also carries the directory stream's header, at offset 0.
		/// </summary>
		private void WriteBlockAllocationTable()
		{
			_Stream.Position = 0L;
            _Header.Write(new BinaryWriter(_Stream));
		}
		/// <summary>
		/// Names are compared without regard to case, and the first match wins.
		/// </summary>
		int FindStream(string name)
		{
			for (int l_Cnt = 0; l_Cnt < _Streams.Count; l_Cnt++)
				if (string.Compare(_Streams[l_Cnt].Name, name, true) == 0)
					return l_Cnt;
			return -1;
		}
		/// <summary>
		/// Same search as FindStream, returning the header itself, or null when nothing matches.
		/// </summary>
		StreamHeader GetStream(string name)
		{
			foreach (StreamHeader h in _Streams)
				if (string.Compare(h.Name, name, true) == 0)
					return h;
			return null;
		}
		private void CheckReadonly()
		{
			if (_Readonly)
				throw new SpatialVUException("File is readonly");
		}
		/// <summary>
		/// An existing stream with the same name is returned instead of a duplicate.
		/// </summary>
		private StreamHeader CreateStream(string name)
		{
			CheckReadonly();
			StreamHeader l_StreamHeader = GetStream(name);
			if (l_StreamHeader == null)
			{
				l_StreamHeader = new StreamHeader() { Name = name };
				_Streams.Add(l_StreamHeader);
			}
			return l_StreamHeader;
		}
		/// <summary>
		/// Marks the stream's blocks free, then lowers by one the StreamIndex of entries owned by
		/// later streams, so they still match their positions after RemoveAt. The directory on disk
		/// changes only at the next Flush.
		/// </summary>
		private void DeleteStream(int streamIndex)
		{
			CheckReadonly();
			int l_BkNo = _Streams[streamIndex].FirstBlockNo;
			while (l_BkNo != -1)
			{
				AllocationEntry l_Alc = _Allocation[l_BkNo];
				l_Alc.StreamIndex = -2;
				l_BkNo = l_Alc.NextNlockNo;
			}
			foreach (AllocationEntry ae in _Allocation)
				if (ae.StreamIndex >= streamIndex)
					ae.StreamIndex--;
			_Streams.RemoveAt(streamIndex);
		}
		public void Create(string fileName, int blockSize = 4096) { Create(System.IO.File.Create(fileName), blockSize); }
		/// <summary>
		/// Nothing is written here; the header, table and directory reach the stream at Flush. The
		/// block size must be set before any block is created.
		/// </summary>
		public void Create(Stream stream, int blockSize = 4096)
		{
			_Readonly = false;
			_Stream = stream;
			BinaryWriter bw = new BinaryWriter(_Stream);
			_Header.BlockSize = blockSize;
			_Header.NumBlocks = 0;
		}
		public void Open(string fileName) { Open(System.IO.File.Open(fileName, FileMode.Open, FileAccess.ReadWrite)); }
		/// <summary>
		/// The order matters: the directory is itself a chained stream, so it can be read only
		/// after the header gives its first block and the allocation table gives the links.
		/// </summary>
		public void Open(Stream stream)
		{
			_Readonly = false;
			_Stream = stream;
			_Header.Read(new BinaryReader(_Stream));
			ReadAllocationTable();
			ReadStreamDirectory();
		}
		public void OpenRead(string fileName) { 
			// Same as Open but read-only: Flush and Close then write nothing, and CreateStream and
			// DeleteStream throw.
			_Readonly = true;
			_Stream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read);
			_Header.Read(new BinaryReader(_Stream));
			ReadAllocationTable();
			ReadStreamDirectory();
		}
		public void OpenRead(Stream stream) {
			_Readonly = true;
			_Stream = stream;
			_Header.Read(new BinaryReader(_Stream));
			ReadAllocationTable();
			ReadStreamDirectory();
		}
		/// <summary>
		/// Selects an existing stream by case-insensitive name. An unknown name returns false and
		/// leaves the selection unchanged.
		/// </summary>
		public bool SetStream(string name)
		{
			StreamHeader l_Header = GetStream(name);
			if (l_Header != null)
			{
				_CurrStream = l_Header;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Selects the named stream, creating an empty one if none exists.
		/// </summary>
		public void AddStream(string name)
		{
			_CurrStream = CreateStream(name);
		}
		public bool DeleteStream(string name)
		{
			int l_Indx = FindStream(name);
			if (l_Indx == -1)
				return false;
			DeleteStream(l_Indx);
			return true;
		}
		/// <summary>
		/// Writing the directory may append blocks and so change the allocation table and header,
		/// which is why those are written after it; the dirty cached blocks go last. Does nothing
		/// on a read-only file or before Create or Open.
		/// </summary>
		public override void Flush()
		{
			if (!_Readonly)
				if (_Stream != null)
				{
					WriteStreamDirectory();
					WriteAllocationTable();
					WriteBlockAllocationTable();
					_BlockCache.Flush();
				}
		}
		/// <summary>
		/// Flushes first when writable, then closes the underlying stream. _Stream is null
		/// afterwards, so a second Close does nothing.
		/// </summary>
		public void Close()
		{
			if (_Readonly)
			{
				if (_Stream != null)
					_Stream.Close();
			}
			else
			{
				if (_Stream != null)
				{
					Flush();
					_Stream.Close();
				}
			}
			_Stream = null;
		}
		public void Dispose() { Close(); }
		/// <summary>
		/// Every origin goes through the Position setter, so seeking past the end extends Length
		/// and may allocate blocks.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					Position += offset;
					break;
				case SeekOrigin.End:
					Position = Length + offset;
					break;
			}
			return Position;
		}
		/// <summary>
		/// Keeps the block count in step with the new length. Growing example with 4096-byte
		/// blocks: Length 0 to 5000 gives 5000 / 4096 − (0 − 1) = 2 blocks added. Shrinking
		/// example: Length 9000 to 5000 gives 8999 / 4096 − 5000 / 4096 = 2 − 1 = 1 block freed
		/// from the end.
		/// </summary>
		public override void SetLength(long value)
		{
			CheckStream();
			if (value > _CurrStream.Length) // increase the blocks used
			{
				int l_Dif = (int)value / _Header.BlockSize - ((_CurrStream.Length + _Header.BlockSize - 1) / _Header.BlockSize - 1);
				for (int l_Cnt = 0; l_Cnt < l_Dif; l_Cnt++)
					AddBlock(_CurrStream);
				_CurrStream.CurrentBlock = null;
				_CurrStream.Length = (int)value;
			}
			else if (value < _CurrStream.Length) // decrease the number of blocks used
			{
				int l_Dif = (_CurrStream.Length - 1) / _Header.BlockSize - (int)value / _Header.BlockSize;
				for (int l_Cnt = 0; l_Cnt < l_Dif; l_Cnt++)
					RemoveBlock(_CurrStream);
				if (l_Dif > 0)
					_CurrStream.CurrentBlock = null;
				_CurrStream.Length = (int)value;
			}
		}
		/// <summary>
		/// Each pass copies as much as fits in both the current block and the stream's remaining
		/// Length. Moving Position past a block boundary clears CurrentBlock, so the next pass
		/// fetches the following block. Returns the byte count, which is 0 at the end. Example with
		/// 4096-byte blocks, Position 4000, Length 5000 and count 500: 96 bytes come from the first
		/// block, then 404 from the next.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			CheckStream();
			int l_Result;
			l_Result = 0;
			while (count > 0 && _CurrStream.Position < _CurrStream.Length)
			{
				if (_CurrStream.CurrentBlock == null)
				{
					int l_BlockNo = GetBlockIndex(_CurrStream, _CurrStream.Position);
					if (l_BlockNo == -1)
						throw new EndOfStreamException();
					_CurrStream.CurrentBlock = _BlockCache.GetBlock(l_BlockNo);
				}
				int l_BlockPos = _CurrStream.Position % _Header.BlockSize;
				int l_StrmPos = _CurrStream.Length - _CurrStream.Position;
				int l_ToRead = Math.Min(count, _Header.BlockSize - l_BlockPos);
				l_ToRead = Math.Min(l_ToRead, l_StrmPos);
				Array.Copy(_CurrStream.CurrentBlock.Data, l_BlockPos, buffer, offset, l_ToRead);
				count -= l_ToRead;
				l_Result += l_ToRead;
				offset += l_ToRead;
				Position += l_ToRead;
			}
			return l_Result;
		}
		/// <summary>
		/// Crosses block boundaries the same way Read does, appending blocks when the chain runs
		/// out. Length grows through the Position setter rather than here.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			CheckStream();
			while (count > 0)
			{
				if (_CurrStream.CurrentBlock == null)
				{
					int l_BlockNo = GetBlockIndex(_CurrStream, _CurrStream.Position);
					if (l_BlockNo == -1)
						l_BlockNo = AddBlock(_CurrStream);
					_CurrStream.CurrentBlock = _BlockCache.GetBlock(l_BlockNo);
				}
				int l_BlockPos = _CurrStream.Position % _Header.BlockSize;
				int l_ToWrite = Math.Min(count, _Header.BlockSize - l_BlockPos);
				Array.Copy(buffer, offset, _CurrStream.CurrentBlock.Data, l_BlockPos, l_ToWrite);
				SetCurrentBlockDirty();
				count -= l_ToWrite;
				Position += l_ToWrite;
				offset += l_ToWrite;
			}
		}
	}
}
