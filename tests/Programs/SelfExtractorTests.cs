/*
 * Round-trips folders through self-extracting bundles. A bundle is built from a folder, from a
 * command file, or from an existing bundle with one file appended. It is then unpacked with
 * Extract or by running the bundle itself, and the unpacked files are compared. Two tests damage a
 * bundle, by flipping a byte or by appending a name containing "..", and expect Extract to throw
 * without writing the file. Each test works under its own temp folder, which Dispose removes.
 */
using System;
using System.Diagnostics;
using System.IO;
using BrireLix.SelfExtractor;
using Xunit;

namespace BrireLix.Tests.Programs
{
	public class SelfExtractorTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "sfx-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Lays out in/a.txt holding "alpha" and in/sub/b.txt holding "beta", and returns the in
		/// folder.
		/// </summary>
		private string MakeFolder()
		{
			Directory.CreateDirectory(Path.Combine(dir, "in", "sub"));
			File.WriteAllText(Path.Combine(dir, "in", "a.txt"), "alpha");
			File.WriteAllText(Path.Combine(dir, "in", "sub", "b.txt"), "beta");
			return Path.Combine(dir, "in");
		}

		[Fact]
		public void FolderBundleExtractsTheSameFiles()
		{
			// An AnyCPU program is bundled for every platform.
			File.Copy(typeof(SelfExtractorUtils).Assembly.Location, Path.Combine(MakeFolder(), "tool.exe"));
			// The bundle holds the copied assembly as tool.exe beside the text files, and Extract
			// keeps the sub folder layout.
			SelfExtractorUtils.CreateSFX(Path.Combine(dir, "in"), Path.Combine(dir, "bundle.exe"));
			SelfExtractorUtils.Extract(Path.Combine(dir, "out"), Path.Combine(dir, "bundle.exe"));
			Assert.Equal("alpha", File.ReadAllText(Path.Combine(dir, "out", "a.txt")));
			Assert.Equal("beta", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "out", "tool.exe")));
		}

		[Fact]
		public void CommandFileRenamesAndExcludes()
		{
			MakeFolder();
			// The command file has a # comment line, a file command taking a quoted source path
			// and a new name, and a folder command naming the folder in followed by sub. Getting
			// a.txt and renamed.txt but no b.txt shows that sub was left out while the rest of in
			// was taken.
			File.WriteAllText(Path.Combine(dir, "cmd.txt"), "# bundle\nfile \"in/a.txt\" renamed.txt\nfolder in sub\n");
			SelfExtractorUtils.CreateSFXFromCommandFile(Path.Combine(dir, "cmd.txt"), Path.Combine(dir, "bundle.exe"));
			SelfExtractorUtils.Extract(Path.Combine(dir, "out"), Path.Combine(dir, "bundle.exe"));
			var names = Array.ConvertAll(Directory.GetFiles(Path.Combine(dir, "out"), "*", SearchOption.AllDirectories), Path.GetFileName);
			Array.Sort(names);
			Assert.Equal(new[] { "a.txt", "renamed.txt" }, names);
		}

		[Fact]
		public void CommandWordIsMatchedWhole()
		{
			MakeFolder();
			// "files" is not "file": a command word that only starts with a known command is
			// rejected.
			File.WriteAllText(Path.Combine(dir, "cmd.txt"), "files in/a.txt\n");
			var ex = Assert.ThrowsAny<Exception>(() => SelfExtractorUtils.CreateSFXFromCommandFile(Path.Combine(dir, "cmd.txt"), Path.Combine(dir, "bundle.exe")));
			Assert.Equal("Unknown command", ex.Message);
		}

		[Fact]
		public void AppendedFileIsExtractedWithTheOthers()
		{
			SelfExtractorUtils.CreateSFX(MakeFolder(), Path.Combine(dir, "bundle.exe"));
			// Writes a new bundle, published.exe, with a.txt added under the name scenefile.hvc;
			// the bundle's original files stay in it.
			SelfExtractorUtils.AppendSFX(Path.Combine(dir, "bundle.exe"), Path.Combine(dir, "in", "a.txt"), "scenefile.hvc", Path.Combine(dir, "published.exe"));
			SelfExtractorUtils.Extract(Path.Combine(dir, "out"), Path.Combine(dir, "published.exe"));
			Assert.Equal("alpha", File.ReadAllText(Path.Combine(dir, "out", "scenefile.hvc")));
			Assert.Equal("beta", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.txt")));
		}

		[Fact]
		public void BundleRunAsExeListsAndExtractsItself()
		{
			SelfExtractorUtils.CreateSFX(MakeFolder(), Path.Combine(dir, "bundle.exe"));
			Directory.CreateDirectory(Path.Combine(dir, "out"));
			// --list prints one path per line. Backslashes are turned into slashes so the
			// comparison holds with either separator.
			var names = Run("--list").Replace('\\', '/').Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Array.Sort(names);
			Assert.Equal(new[] { "a.txt", "sub/b.txt" }, names);
			// With no arguments, the bundle extracts itself into its working directory, out.
			Run("");
			Assert.Equal("beta", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.txt")));
		}

		/// <summary>
		/// Runs the bundle with out as its working directory, returns its standard output and
		/// requires exit code 0. Reading the output before WaitForExit keeps a full pipe from
		/// stalling the child.
		/// </summary>
		private string Run(string args)
		{
			var start = new ProcessStartInfo(Path.Combine(dir, "bundle.exe"), args) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.Combine(dir, "out") };
			using (var p = Process.Start(start))
			{
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
				return output;
			}
		}

		[Fact]
		public void DamagedBundleIsRefused()
		{
			SelfExtractorUtils.CreateSFX(MakeFolder(), Path.Combine(dir, "bundle.exe"));
			byte[] data = File.ReadAllBytes(Path.Combine(dir, "bundle.exe"));
			// Flipping every bit of the byte 20 from the end damages the bundle's tail; Extract
			// must throw before writing sub/b.txt.
			data[data.Length - 20] ^= 0xff;
			File.WriteAllBytes(Path.Combine(dir, "bundle.exe"), data);
			Assert.ThrowsAny<Exception>(() => SelfExtractorUtils.Extract(Path.Combine(dir, "out"), Path.Combine(dir, "bundle.exe")));
			Assert.False(File.Exists(Path.Combine(dir, "out", "sub", "b.txt")));
		}

		[Fact]
		public void NameLeavingTheTargetFolderIsRefused()
		{
			SelfExtractorUtils.CreateSFX(MakeFolder(), Path.Combine(dir, "bundle.exe"));
			// The appended name ../escaped.txt would land in dir, beside out, if it were honoured.
			SelfExtractorUtils.AppendSFX(Path.Combine(dir, "bundle.exe"), Path.Combine(dir, "in", "a.txt"), "../escaped.txt", Path.Combine(dir, "bad.exe"));
			var ex = Assert.ThrowsAny<Exception>(() => SelfExtractorUtils.Extract(Path.Combine(dir, "out"), Path.Combine(dir, "bad.exe")));
			Assert.Contains("Invalid file name", ex.Message);
			Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
		}
	}
}
