using System;
using System.IO;

namespace BrireLix.SelfExtractor
{
	/// <summary>
	/// Reads the PE header fields that SelfExtractorUtils.FileType asks for: whether a file is a PE
	/// image, its machine, whether it holds a CLR header, and which kind of image a managed file is
	/// (Plus for PE32+, Required32Bit for a 32-bit-only PE32, else Normal).
	/// </summary>
	internal sealed class PeHeaderReader
	{
		public enum ImageKind
		{
			Normal,
			Plus,
			Required32Bit
		}

		public enum MachineType : ushort
		{
			IntelI386 = 0x14c,
			AMD64 = 0x8664,
			ARM64 = 0xaa64
		}

		private readonly byte[] data;
		private readonly int pe = -1;	// offset of the "PE\0\0" signature

		public PeHeaderReader(string filePath)
		{
			data = File.ReadAllBytes(filePath);
			if (data.Length >= 64 && data[0] == 'M' && data[1] == 'Z')
			{
				int offset = BitConverter.ToInt32(data, 0x3c);
				if (offset >= 0 && ReadUInt32(offset) == 0x4550 && ReadUInt16(offset + 24) != 0)
				{
					pe = offset;
				}
			}
		}

		public bool IsValidPEFile()
		{
			return pe >= 0;
		}

		public MachineType Machine()
		{
			return (MachineType)ReadUInt16(pe + 4);
		}

		public bool IsManagedCode()
		{
			return ClrHeaderRva() != 0;
		}

		public ImageKind EntryPointExtension()
		{
			if (IsPlus())
			{
				return ImageKind.Plus;
			}

			// COR20 header flags: 0x2 = 32BITREQUIRED, 0x20000 = 32BITPREFERRED (AnyCPU that prefers 32 bits).
			uint flags = ReadUInt32(ToFileOffset(ClrHeaderRva()) + 16);
			return (flags & 0x2) != 0 && (flags & 0x20000) == 0 ? ImageKind.Required32Bit : ImageKind.Normal;
		}

		private int OptionalHeader()
		{
			return pe + 24;
		}

		private bool IsPlus()
		{
			return ReadUInt16(OptionalHeader()) == 0x20b;
		}

		// Data directory 14 of the optional header is the CLR runtime header.
		private uint ClrHeaderRva()
		{
			return ReadUInt32(OptionalHeader() + (IsPlus() ? 112 : 96) + 14 * 8);
		}

		private int ToFileOffset(uint rva)
		{
			int sections = OptionalHeader() + ReadUInt16(pe + 20);
			for (int i = 0; i < ReadUInt16(pe + 6); i++)
			{
				int section = sections + i * 40;
				uint address = ReadUInt32(section + 12);
				if (rva >= address && rva < address + Math.Max(ReadUInt32(section + 8), ReadUInt32(section + 16)))
				{
					return (int)(rva - address + ReadUInt32(section + 20));
				}
			}

			return -1;
		}

		private uint ReadUInt32(int offset)
		{
			return offset >= 0 && offset <= data.Length - 4 ? BitConverter.ToUInt32(data, offset) : 0;
		}

		private ushort ReadUInt16(int offset)
		{
			return offset >= 0 && offset <= data.Length - 2 ? BitConverter.ToUInt16(data, offset) : (ushort)0;
		}
	}
}
