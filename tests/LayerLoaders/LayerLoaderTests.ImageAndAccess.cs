/*
 * Tests that the image loader writes a changed image row's placement to the image's location file
 * and marks the row saved. Also tests that the Access loader removes its bracketed local reference
 * marker from a connection string.
 */
using System;
using System.Data;
using System.IO;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>
	/// The image loader saves a moved image's placement, and the Access loader resolves its
	/// local reference marker.
	/// </summary>
	public partial class LayerLoaderTests
	{
		[Fact]
		public void MovedImageRowIsSavedToItsLocationFileOnce()
		{
			string image = Path.Combine(dir, "pit.png");
			var loader = new ImageFileLayerLoader();
			Layer layer = LoaderLayer(loader, string.Empty, string.Empty);
			var table = new DataTable();
			table.Columns.Add("Image", typeof(Geometry));
			table.Columns.Add("Path", typeof(string));
			// A base point and two edge vectors: the image spans 100 units in x and 80 in y from
			// (100, 420, 0).
			var moved = new Image3D { BasePoint3D = new SPoint3D(100, 420, 0), Vx3D = new SPoint3D(100, 0, 0), Vy3D = new SPoint3D(0, 80, 0) };
			DataRow row = table.Rows.Add(moved, image);
			table.AcceptChanges();
			layer.Data = table;
			// As the register-image form marks the row after moving the image.
			row.SetModified();

			loader.Save(null, null, null);

			Assert.Null(loader.Error);
			SPoint3D p = new SPoint3D(), vx = new SPoint3D(), vy = new SPoint3D();
			// The placement is read back for the image path, although pit.png itself is never
			// created.
			Assert.True(ImageFileLayerLoader.ExtractSvuLocation(image, ref p, ref vx, ref vy));
			Assert.Equal(new[] { moved.BasePoint3D, moved.Vx3D, moved.Vy3D }, new[] { p, vx, vy });
			// Unchanged after the save means the row's change was accepted, so another save would
			// not write it again.
			Assert.Equal(DataRowState.Unchanged, row.RowState);
		}

		[Fact]
		public void AccessLocalReferenceMarkerIsCutWhole()
		{
			var loader = new MsAccessLayerLoader();
			LoaderLayer(loader, string.Empty, string.Empty);

			string connection = loader.ReplaceLocalref(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=[LocalRef]\roads.mdb");

			Assert.DoesNotContain("LocalRef", connection);
			Assert.StartsWith("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=", connection);
			Assert.EndsWith(@"\roads.mdb", connection);
		}
	}
}
