using System;
using System.IO;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>040's SVU file loader on a file that fails to open: the failure is kept in Error and the file is closed.</summary>
	public class SvuOpenFailureTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "svufail-" + Guid.NewGuid().ToString("N"));

		public SvuOpenFailureTests() { Directory.CreateDirectory(dir); }

		public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

		[Fact]
		public void FileThatIsNoSvuFileIsClosedAfterTheFailedLoad()
		{
			string path = Path.Combine(dir, "notes.svu");
			using (var writer = new BinaryWriter(File.Create(path)))
				writer.Write("not a SpatialVU data file");
			var manager = new SceneManager();
			var loader = new SVUFileLayerLoader { Layer = new Layer(manager, "notes", manager.LayerSet, true) { ConnectionString = dir, CommandText = "notes.svu" } };
			loader.Layer.Loader = loader;

			loader.Load();

			Assert.IsType<SpatialVUException>(loader.Error);
			using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { } // no handle of the failed load left
		}
	}
}
