/*
 * Builds and reads self-extracting executables: each output is a byte copy of the running
 * assembly, then an 8-byte marker, then a gzip block. The gzip block holds an MD5 length, the MD5
 * hash and a payload of file entries. Builders collect (source path, stored name) pairs, turn each
 * into a payload entry with WriteFileData, and pass the finished payload to
 * WriteDataToFileStreamWithHash. Readers find the marker with GetEmbeddedDataStream, rebuild and
 * check the payload with ExtractAndVerifyData, then walk its entries. Every payload entry is a
 * length-prefixed name, a platform byte, an Int32 size and the raw bytes, and an empty name ends
 * the list.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace BrireLix.SelfExtractor
{
	public partial class SelfExtractorUtils
	{
		/// <summary>
		/// Shown callers pass 0 to 100 as percent, except AppendSFX, which passes the fixed values
		/// 33 and 66.
		/// </summary>
		public delegate void ProgressHandler(string file, int percent);
		/// <summary>
		/// This constant is never written or searched for as it stands; the marker is always
		/// ComputeSig of it.
		/// </summary>
		private const long signature = 1311768467294899695L;
		/// <summary>
		/// Stored as one byte per entry, so Extract can skip files built for the other bitness.
		/// </summary>
		private enum TargetPlatform : byte
		{
			Normal,
			x86Only,
			x64Only
		}

		/// <summary>
		/// Each non-comment line is either "file source [target]" or "folder path [excludeRegex]".
		/// Any other command, a missing name, or extra text throws before anything is written.
		/// </summary>
		public static void CreateSFXFromCommandFile(string cmdFile, string outExe)
		{
			File.Delete(outExe);
			var files = new List<Tuple<string, string>>();
			string[] lines = File.ReadAllLines(cmdFile);
			// Relative paths in the command file resolve against the command file's own directory,
			// not the working directory.
			string baseFolder = Path.GetDirectoryName(cmdFile) ?? string.Empty;

			foreach (string line in lines)
			{
				CommandLineReader reader = new CommandLineReader(line);
				reader.SkipWhitespace();

				// empty lines and comments are ignored...
				if (reader.AtEnd() || reader.Match("#"))
				{
					continue;
				}

				if (reader.Match("file"))
				{
					string sourceFile = string.Empty;
					string targetName = string.Empty;
					if (!reader.ReadArgument(ref sourceFile))
					{
						throw new Exception("Missing file name");
					}

					// The target name is optional, so a false return here is not an error.
					reader.ReadArgument(ref targetName);
					if (!reader.AtEnd())
					{
						throw new Exception("Unexpected text in line: " + line);
					}

					// With no target, only the file name is stored, so "sub\a.txt" is stored as
					// "a.txt".
					if (targetName == string.Empty)
					{
						targetName = Path.GetFileName(sourceFile);
					}

					sourceFile = Path.Combine(baseFolder, sourceFile);
					files.Add(new Tuple<string, string>(sourceFile, targetName));
				}
				else if (reader.Match("folder"))
				{
					string folder = string.Empty;
					if (!reader.ReadArgument(ref folder))
					{
						throw new Exception("Missing folder name");
					}

					folder = Path.Combine(baseFolder, folder);
					folder = Path.GetFullPath(folder);

					string excludeFilter = string.Empty;
					reader.ReadArgument(ref excludeFilter);
					reader.SkipWhitespace();
					if (!reader.AtEnd())
					{
						throw new Exception("Unexpected text in line: " + line);
					}

					// The exclude regex is tested against each full path, case-insensitively, so
					// it can match folder parts as well as file names.
					string[] folderFiles = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);

					if (excludeFilter != string.Empty)
					{
						var regex = new Regex(excludeFilter, RegexOptions.IgnoreCase);
						List<string> filtered = new List<string>();

						foreach (var file in folderFiles)
						{
							if (!regex.IsMatch(file))
							{
								filtered.Add(file);
							}
						}

						folderFiles = filtered.ToArray();
					}

					// The trailing separator makes the Substring cut remove the folder and its
					// separator, e.g. "C:\data\sub\a.txt" becomes "sub\a.txt".
					if (!folder.EndsWith("\\"))
					{
						folder += "\\";
					}

					foreach (var file in folderFiles)
					{
						files.Add(new Tuple<string, string>(file, file.Substring(folder.Length)));
					}
				}
				else
				{
					throw new Exception("Unknown command");
				}
			}

			CreateSFX(files, outExe);
		}

		/// <summary>
		/// Lists the entries of the archive attached to the running assembly, adding the platform
		/// to names that are not Normal, e.g. "a.dll (x64Only)".
		/// </summary>
		public static string[] List()
		{
			var names = new List<string>();

			using (Stream gz = GetEmbeddedDataStream(typeof(SelfExtractorUtils).Assembly.Location))
			{
				if (gz == null)
				{
					throw new Exception("Odd... No embedded data found");
				}

				// Verification runs over the whole payload first, so a corrupt archive throws
				// before any name is returned.
				var ms = ExtractAndVerifyData(gz);
				ms.Position = 0;

				var br = new BinaryReader(ms);

				string fileName;
				while ((fileName = br.ReadString()) != string.Empty)
				{
					TargetPlatform type = (TargetPlatform)br.ReadByte();
					int size = br.ReadInt32();

					if (type == TargetPlatform.Normal)
					{
						names.Add(fileName);
					}
					else
					{
						names.Add(fileName + " (" + type.ToString() + ")");
					}

					// skip the data...
					br.ReadBytes(size);
				}

				gz.Close();
			}

			return names.ToArray();
		}

		/// <summary>
		/// Negating the constant yields the marker value; both writing and searching go through
		/// this method.
		/// </summary>
		private static long ComputeSig(long sig)
		{
			return -sig;
		}

		private sealed partial class CommandLineReader
		{
			private string s;
			private int start = 0;
			private int len = 0;

			public CommandLineReader(string line)
			{
				s = line;
			}
		}

		/// <summary>
		/// Returns a decompressing stream positioned just after the first marker, or null after
		/// closing the file when there is none. The caller owns the stream, and disposing it also
		/// closes the file.
		/// </summary>
		public static Stream GetEmbeddedDataStream(string fileName)
		{
			FileStream fs = File.OpenRead(fileName);
			BinaryReader br = new BinaryReader(fs);

			long computedSignature = ComputeSig(signature);

			bool bFound = false;
			// Reads consecutive 8-byte values from offset 0, so only a marker that starts at a
			// multiple of 8 is matched.
			while (fs.Position <= fs.Length - 8)
			{
				if (br.ReadInt64() == computedSignature)
				{
					bFound = true;
					break;
				}
			}

			if (bFound)
			{
				// found embedded archived data...
				return new GZipStream(fs, CompressionMode.Decompress);
			}
			else
			{
				fs.Close();
				return null;
			}
		}

		#region Stub

		/// <summary>
		/// Same as the command file's folder command: every file under filesFolder, minus regex
		/// matches on the full path, stored under its path relative to the folder.
		/// </summary>
		public static void CreateSFX(string filesFolder, string output, string excludeFilter = "")
		{
			filesFolder = Path.GetFullPath(filesFolder);
			string[] files = Directory.GetFiles(filesFolder, "*.*", SearchOption.AllDirectories);

			if (excludeFilter != string.Empty)
			{
				var regex = new Regex(excludeFilter, RegexOptions.IgnoreCase);
				List<string> filtered = new List<string>();

				foreach (var file in files)
				{
					if (!regex.IsMatch(file))
					{
						filtered.Add(file);
					}
				}

				files = filtered.ToArray();
			}

			if (!filesFolder.EndsWith("\\"))
			{
				filesFolder += "\\";
			}

			var folders = new List<Tuple<string, string>>();
			foreach (var file in files)
			{
				folders.Add(new Tuple<string, string>(file, file.Substring(filesFolder.Length)));
			}

			CreateSFX(folders, output);
		}

		#endregion

		/// <summary>
		/// Deletes and recreates output. Files are written in list order, and an empty list gives
		/// an archive with only the terminator.
		/// </summary>
		public static void CreateSFX(List<Tuple<string, string>> files, string output)
		{
			File.Delete(output);
			using (var outFileStream = File.Create(output))
			{
				BinaryWriter bw = new BinaryWriter(outFileStream);
				// Copying the running assembly makes the output carry this same code, which later
				// finds its own data through Assembly.Location.
				byte[] meBytes = File.ReadAllBytes(typeof(SelfExtractorUtils).Assembly.Location);
				bw.Write(meBytes);
				bw.Write(ComputeSig(signature));
				bw.Flush();

				MemoryStream dataStream = new MemoryStream();
				bw = new BinaryWriter(dataStream);
				int index = 0;
				foreach (var file in files)
				{
					index++;
					// Integer division spreads progress over the files, e.g. 3 files report 33, 66
					// and 100. An empty list never enters the loop, so there is no division by
					// zero.
					FireProgress(file.Item1, index * 100 / files.Count);
					WriteFileData(file.Item1, file.Item2, bw);
				}

				bw.Write(string.Empty);	// empty file name signals end of attachments...

				bw.Flush();

				// compute the MD5 hash before we write anything to the output...
				WriteDataToFileStreamWithHash(outFileStream, dataStream);
				outFileStream.Close();
			}
		}

		/// <summary>
		/// Hashes the uncompressed payload, then compresses the hash length, the hash and the
		/// payload into one gzip block appended at the stream's current position.
		/// </summary>
		private static void WriteDataToFileStreamWithHash(FileStream outFileStream, MemoryStream dataStream)
		{
			byte[] result = dataStream.ToArray();
			HashAlgorithm hash = MD5.Create();
			byte[] hashBytes = hash.ComputeHash(result);

			// leaveOpen is true so the output file survives disposing the gzip stream. Disposing
			// is what flushes the last compressed block.
			GZipStream gz = new GZipStream(outFileStream, CompressionMode.Compress, true);
			try
			{
				BinaryWriter bw = new BinaryWriter(gz);

				// write hash byte length
				bw.Write(hashBytes.Length);

				// write hash bytes
				bw.Write(hashBytes);

				bw.Write(result);
			}
			finally
			{
				((IDisposable)gz).Dispose();
			}
		}

		/// <summary>
		/// Non-PE files count as Normal. Native PE files are x86Only for IntelI386 and x64Only for
		/// any other machine.
		/// </summary>
		private static TargetPlatform FileType(string filePath)
		{
			PeHeaderReader pe = new PeHeaderReader(filePath);

			if (pe.IsValidPEFile())
			{
				if (pe.IsManagedCode())
				{
					// Managed images map Normal to Normal, Plus to x64Only and any other kind to
					// x86Only.
					if (pe.EntryPointExtension() == PeHeaderReader.ImageKind.Normal)
					{
						return TargetPlatform.Normal;
					}
					else if (pe.EntryPointExtension() == PeHeaderReader.ImageKind.Plus)
					{
						return TargetPlatform.x64Only;
					}
					else
					{
						return TargetPlatform.x86Only;
					}
				}
				else
				{
					if (pe.Machine() == PeHeaderReader.MachineType.IntelI386)
					{
						return TargetPlatform.x86Only;
					}
					else
					{
						return TargetPlatform.x64Only;
					}
				}
			}
			else
			{
				return TargetPlatform.Normal;
			}
		}

		#region Stub

		/// <summary>
		/// The source path also becomes the stored name. A rooted name makes Path.Combine in
		/// Extract return it unchanged, so Extract throws unless it lies under the target folder.
		/// </summary>
		public static void AppendSFX(string sfxFileName, string fileToAdd, string output)
		{
			var files = new List<Tuple<string, string>>();
			files.Add(new Tuple<string, string>(fileToAdd, fileToAdd));
			AppendSFX(sfxFileName, files, output);
		}

		public static void AppendSFX(string sfxFileName, string fileToAdd, string newFileName, string output)
		{
			var files = new List<Tuple<string, string>>();
			files.Add(new Tuple<string, string>(fileToAdd, newFileName));
			AppendSFX(sfxFileName, files, output);
		}

		#endregion

		/// <summary>
		/// Writes a new executable holding the same stub and marker as sfxFileName, with the new
		/// files first and the existing entries after them. Without a marker it falls back to
		/// CreateSFX, so the stub then comes from the running assembly.
		/// </summary>
		public static void AppendSFX(string sfxFileName, List<Tuple<string, string>> filesToAdd, string output)
		{
			FileStream fs = File.OpenRead(sfxFileName);
			BinaryReader br = new BinaryReader(fs);
			BinaryWriter output_bw;

			long computedSignature = ComputeSig(signature);

			// no attachment found...
			long cutPosition = 0;
			while (fs.Position <= fs.Length - 8)
			{
				if (br.ReadInt64() == computedSignature)
				{
					cutPosition = fs.Position;
					break;
				}
			}

			// A found marker always ends at offset 8 or later, so 0 can only mean "not found".
			if (cutPosition == 0)
			{
				// new...
				fs.Close();
				CreateSFX(filesToAdd, output);
				return;
			}

			File.Delete(output);
			using (FileStream outFileStream = File.Create(output))
			{
				fs.Position = 0;
				// cutPosition is just past the marker, so the copied prefix already includes it
				// and no new marker is written.
				byte[] meBytes = br.ReadBytes((int)cutPosition);
				fs.Close();

				BinaryWriter bw = new BinaryWriter(outFileStream);
				bw.Write(meBytes);
				bw.Flush();

				var dataStream = new MemoryStream();

				output_bw = new BinaryWriter(dataStream);

				// Duplicate names are not removed. Extract writes entries in order, so an existing
				// entry that shares a name with a new one overwrites it on extraction.
				foreach (var f in filesToAdd)
				{
					FireProgress(f.Item2, 33);
					WriteFileData(f.Item1, f.Item2, output_bw);
				}

				MemoryStream ms = new MemoryStream();
				using (Stream gz = GetEmbeddedDataStream(sfxFileName))
				{
					if (gz != null)
					{
						ms = ExtractAndVerifyData(gz);
					}
				}
				ms.Position = 0;

				br = new BinaryReader(ms);
				string fileName;
				// Old entries are copied byte for byte with their stored platform byte, so
				// FileType is not run on them again.
				while ((fileName = br.ReadString()) != string.Empty)
				{
					byte fileType = br.ReadByte();
					int fileSize = br.ReadInt32();
					byte[] data = br.ReadBytes(fileSize);

					output_bw.Write(fileName);
					output_bw.Write(fileType);
					output_bw.Write(fileSize);
					output_bw.Write(data);
					FireProgress(fileName, 66);
				}

				output_bw.Write(string.Empty);	// signal end...
				output_bw.Flush();

				WriteDataToFileStreamWithHash(outFileStream, dataStream);
				outFileStream.Close();
			}
		}

		/// <summary>
		/// The platform byte comes from inspecting the source file, not the stored name.
		/// </summary>
		private static void WriteFileData(string fileToAdd, string newFileName, BinaryWriter bw)
		{
			byte[] meBytes = File.ReadAllBytes(fileToAdd);
			bw.Write(newFileName);
			bw.Write((byte)FileType(fileToAdd));
			bw.Write(meBytes.Length);
			bw.Write(meBytes);
		}

		/// <summary>
		/// Unpacks the archive attached to file into folder, skipping entries for the other
		/// bitness. It throws on any name that resolves outside folder.
		/// </summary>
		public static void Extract(string folder, string file)
		{
			bool bIs64 = Environment.Is64BitProcess;

			folder = Path.GetFullPath(folder);
			// The root ends with a separator so a sibling such as "C:\out2" does not pass the
			// prefix check for "C:\out".
			string folderRoot = folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;

            using (Stream gz = GetEmbeddedDataStream(file))
			{
				if (gz == null)
				{
					throw new Exception("Odd... No embedded data found");
				}

				var ms = ExtractAndVerifyData(gz);
				ms.Position = 0;

				var br = new BinaryReader(ms);

				string fileName;
				bool isGZ = gz as GZipStream != null;
				while ((fileName = br.ReadString()) != string.Empty)
				{
					if (isGZ)
					{
						// The percent is the payload position after reading the name over the
						// payload length.
						FireProgress(fileName, (int)(ms.Position * 100 / ms.Length));
					}

					TargetPlatform type = (TargetPlatform)br.ReadByte();
					// The size is read before the platform check because skipped entries still
					// have to be consumed.
					int size = br.ReadInt32();

					// validate Environment
					if ((bIs64 && type == TargetPlatform.x86Only) ||
						(!bIs64 && type == TargetPlatform.x64Only))
					{
						// data to skip...
						br.ReadBytes(size);
						continue;
					}

					// GetFullPath resolves ".." segments, e.g. "..\x.txt" under "C:\out" becomes
					// "C:\x.txt" and fails the prefix check.
					string outFile = Path.GetFullPath(Path.Combine(folder, fileName));
					if (!outFile.StartsWith(folderRoot, StringComparison.OrdinalIgnoreCase))
					{
						throw new Exception("Invalid file name in embedded data: " + fileName);
					}

					Directory.CreateDirectory(Path.GetDirectoryName(outFile));

					// An existing file at outFile is overwritten.
					File.WriteAllBytes(outFile, br.ReadBytes(size));
				}

				gz.Close();
			}
		}

		/// <summary>
		/// Re-encodes each entry into a new stream, terminator included, so the bytes match what
		/// the builder hashed. Entries are read whole, so a truncated stream fails while reading.
		/// </summary>
		private static MemoryStream ExtractAndVerifyData(Stream fs)
		{
			BinaryReader br = new BinaryReader(fs);

			// get the hashed sig
			int hashedBytesLength = br.ReadInt32();
			byte[] hashedSig = br.ReadBytes(hashedBytesLength);

			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);

			string fileName;
			while ((fileName = br.ReadString()) != string.Empty)
			{
				bw.Write(fileName);
				bw.Write(br.ReadByte());
				int fileSize = br.ReadInt32();
				bw.Write(fileSize);
				bw.Write(br.ReadBytes(fileSize));
			}

			bw.Write(string.Empty);
			bw.Flush();

			// now compute the hash and validate it...
			var hashed = ms.ToArray();
			HashAlgorithm hash = MD5.Create();
			byte[] computed = hash.ComputeHash(hashed);
			// A length mismatch or any differing byte throws, and the message carries the index of
			// the first differing byte.
			if (hashedSig.Length != computed.Length)
			{
				throw new Exception("Invalid");
			}

			for (int i = 0; i < hashedSig.Length; i++)
			{
				if (hashedSig[i] != computed[i])
				{
					throw new Exception("Invalid " + i.ToString() + " ");
				}
			}

			// The stream is left at its end, and every caller resets Position to 0 before reading
			// entries.
			return ms;
		}

		/// <summary>
		/// The event is static, so one handler set receives progress from every build, append and
		/// extract call.
		/// </summary>
		public static event ProgressHandler Progress;

		/// <summary>
		/// Handlers run on the calling thread before the method continues.
		/// </summary>
		private static void FireProgress(string file, int percent)
		{
			if (Progress != null)
			{
				Progress(file, percent);
			}
		}
	}
}
