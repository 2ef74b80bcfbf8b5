/*
 * Each test builds a scene manager, stack, table, scene or temporary file of its own and checks
 * one behaviour against it. PointsLayer supplies three committed point rows at (1,1), (2,2) and
 * (3,3) for the undo and highlight tests. SceneWithSettings gives a tracked scene the settings
 * that scene state reads and applies. The colour table test writes raw bytes to a temporary file
 * and removes it afterwards, even when an assertion fails.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Utils;
using Xunit;

namespace BrireLix.Tests.SpatialVU
{
	/// <summary>
	/// The scene manager's undo, work layer and highlight jobs, the scene state that a view keeps, and the
	/// colour table reader, begun behind the scene licence check as in SceneTrackingTests.
	/// </summary>
	[Collection("WinForms")]
	public class SceneManagerDrawerTests
	{
		static Layer PointsLayer(SceneManager manager)
		{
			var table = new DataTable("points");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("RowNo", typeof(int));
			for (int i = 1; i <= 3; i++) table.Rows.Add(new PointZ(new SPoint3D(i, i, 0)), i);
			// AcceptChanges leaves every row Unchanged, so the edits and deletes the tests make
			// start from a committed state.
			table.AcceptChanges();
			return new Layer(manager, "points", manager.LayerSet, true) { Data = table, Description = "points" };
		}

		[Fact]
		public void UndoOfARowEditRestoresTheRow()
		{
			var manager = new SceneManager();
			DataRow row = ((DataTable)PointsLayer(manager).Data).Rows[0];
			// The undo entry is recorded before the shape is replaced, so undoing brings back the
			// point at (1,1), whose lower X is 1.
			manager.SetUndoRow(UndoItem.State.Modified, row, "move");
			row["Shape"] = new PointZ(new SPoint3D(50, 50, 0));
			manager.UndoStack.Undo();
			Assert.Equal(1, ((Geometry)row["Shape"]).Bounds().Lower.X, 6);
		}

		[Fact]
		public void RemovingTheLastUndoneEntryLeavesTheOthersRedoable()
		{
			var table = new DataTable("t");
			table.Columns.Add("RowNo", typeof(int));
			DataRow row = table.Rows.Add(1);
			var stack = new UndoStack();
			stack.Add(UndoItem.State.Ignored, row, "first");
			stack.Add(UndoItem.State.Ignored, row, "second");
			// Both entries are undone, and removing the last undone one leaves only "first"
			// redoable, listed with its item count.
			stack.Undo(2);
			stack.RemoveLastUndo();
			Assert.Equal(new[] { "first (1 items)" }, stack.GetRedoableItems());
		}

		[Fact]
		public void ClearingTheWorkLayerForAnAppDeletesOnlyItsNewRows()
		{
			var manager = new SceneManager();
			var data = (DataTable)manager.WorkLayer.Data;
			// Each row holds a geometry, a number and the stamp read back as svu_objectstamp;
			// after clearing for "a", only the row stamped "b" should remain.
			data.Rows.Add(new PointZ(new SPoint3D(1, 1, 0)), 1, "a");
			data.Rows.Add(new PointZ(new SPoint3D(2, 2, 0)), 2, "b");
			data.Rows.Add(new PointZ(new SPoint3D(3, 3, 0)), 3, "a");
			manager.ClearWorkLayer("a");
			Assert.Equal("b", (string)data.Rows.Cast<DataRow>().Single()["svu_objectstamp"]);
		}

		[Fact]
		public void UnHighlightingRangesPassesOverADeletedRow()
		{
			var manager = new SceneManager();
			var table = (DataTable)PointsLayer(manager).Data;
			foreach (DataRow r in table.Rows) r.GetGeometry().Highlighted = true;
			// A deleted row of a committed table stays in Rows with the Deleted state, so the call
			// must pass over it while it clears the highlights on the other two rows.
			table.Rows[0].Delete();
			manager.UnHighlightRanges(new List<int> { 1, 3 }, table, 1);
			Assert.False(table.Rows[1].GetGeometry().Highlighted);
			Assert.False(table.Rows[2].GetGeometry().Highlighted);
		}

		[Fact]
		public void SceneStateCarriesTheGridToAnotherScene()
		{
			var manager = new SceneManager();
			SpatialVUScene from = SceneWithSettings(manager);
			from.EnableGrid = true;
			var state = new SceneState();
			state.FromScene(from);
			SpatialVUScene to = SceneWithSettings(manager);
			state.Apply(to);
			Assert.True(to.EnableGrid);
		}

		/// <summary>
		/// The legend, scale bar and display grid are set before SceneState reads a scene or
		/// applies itself to one.
		/// </summary>
		static SpatialVUScene SceneWithSettings(SceneManager manager)
		{
			SpatialVUScene scene = SceneTrackingTests.Scene(manager);
			scene.SceneSettings.Legend = new Legend(scene.SceneSettings);
			scene.SceneSettings.ScaleBar = new ScaleBar(scene.SceneSettings);
			scene.SceneSettings.DisplayGrid = new DisplayGrid();
			return scene;
		}

		[Fact]
		public void ColourTableReaderReadsTheColoursAndReleasesTheFile()
		{
			string path = Path.GetTempFileName();
			try
			{
				// These six bytes are read as two RGB triples, (10, 20, 30) and (255, 0, 128),
				// which gives the count of 2.
				File.WriteAllBytes(path, new byte[] { 10, 20, 30, 255, 0, 128 });
				var colours = new MicrostationColorTableReader().GetColors(path);
				Assert.Equal(new[] { 10, 20, 30 }, new[] { (int)colours[0].R, colours[0].G, colours[0].B });
				Assert.Equal(2, colours.Count);
				// Opening with FileShare.None throws an IOException if the reader still holds the
				// file, so this line shows that the file was released.
				using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
