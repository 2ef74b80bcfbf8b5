/*
 * Starts viewer commands by assigning them to the manager's CurrentCommand and checks what
 * follows: Z and plain points made into a polygon, a move or rectangle drawing ended by another
 * command or by closing its window, two commands that end on their own, and the DGN loader panel
 * keeping its load type on save. Private controls are reached by reflection through Field.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's commands and windows as the viewer starts them, on a SceneManager made here (the scene behind its licence check, as
	/// SceneTrackingTests begins it): points of mixed dimension, commands that end by another way than their window, and the
	/// DGN panel's load type.
	/// </summary>
	[Collection("WinForms")]
	public class FormsAndCommandsTests
	{
		/// <summary>
		/// One geometry column, one row per WKT string; with no WKT the layer is an empty target
		/// for new objects.
		/// </summary>
		private static Layer NewLayer(SceneManager manager, string key, params string[] wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			foreach (string w in wkt) table.Rows.Add(Geometry.Parse(w));
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key, AllowGraphicEditing = true };
		}

		/// <summary>
		/// Reads a private instance field; a renamed field makes the call throw.
		/// </summary>
		private static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		[Fact]
		public void PointsOfMixedDimensionMakeAPolygonOfTheirZPoints()
		{
			var manager = new SceneManager();
			// The four Z corners outline a 10 by 10 square at height 1; the fifth point has no Z.
			Layer corners = NewLayer(manager, "corners", "POINT Z(0 0 1)", "POINT Z(10 0 1)", "POINT Z(10 10 1)", "POINT Z(0 10 1)", "POINT(5 5)");
			foreach (Geometry g in corners.AllGeometries) g.Highlighted = true;
			Layer made = NewLayer(manager, "made");
			manager.NewObjectlayer = made;
			manager.CurrentCommand = new LineOrPolyFromPointsCommand { Type = LineOrPolyFromPointsCommand.GeoType.Polygon };
			// Assigning the command runs it at once; exactly one polygon is expected on the new
			// objects layer.
			Geometry polygon = made.AllGeometries.Single();
			Assert.Equal(GeometryTypeCode.POLYGON_Z, polygon.GeometryCode);
			// The square of side 10 gives area 100.
			Assert.Equal(100.0, polygon.Area(), 6);
		}

		[Fact]
		public void MoveEndedByAnotherCommandLeavesNoHiddenWindow()
		{
			var manager = new SceneManager();
			NewLayer(manager, "wells", "POINT(1 2)").AllGeometries.Single().Highlighted = true;
			// Starting the move opens exactly one point window.
			manager.CurrentCommand = new MoveGeometries();
			Assert.Single(Application.OpenForms.OfType<frmPlacePoint>());
			// Ending the command must remove the point window entirely, not leave it hidden.
			manager.CurrentCommand = null;
			Assert.Empty(Application.OpenForms.OfType<frmPlacePoint>());
		}

		[Fact]
		public void ClosingTheRectangleWindowWhileDrawingEndsTheDrawing()
		{
			var manager = new SceneManager();
			manager.CurrentCommand = new ShowDrawRectangleCommand();
			var form = Application.OpenForms.OfType<frmDrawRectangle>().Single();
			// Lock is off, so the length box is off too.
			Assert.False(Field<NumericUpDown>(form, "numLength").Enabled);
			// Ticking Draw makes the rectangle drawing the current command.
			Field<CheckBox>(form, "chkDraw").Checked = true;
			Assert.IsType<DrawRectangleCommand>(manager.CurrentCommand);
			form.Close();
			// Closing the window must end the drawing command, not leave it current.
			Assert.IsNotType<DrawRectangleCommand>(manager.CurrentCommand);
		}

		[Theory]
		[InlineData(typeof(SelectSelectedInGridsCommand))]
		[InlineData(typeof(SetViewCenterCommand))]
		public void CommandEndsOnceItsWorkIsDone(Type type)
		{
			// Nothing is highlighted for the grid selection; the view centre's window stays open on its own.
			var manager = new SceneManager();
			BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
			var command = (CommandHandlerBase)Activator.CreateInstance(type);
			bool ended = false;
			// The flag is only set if the command raises OnEnded.
			command.OnEnded += (s, e) => ended = true;
			manager.CurrentCommand = command;
			// Only the view centre command leaves a window open; closing it is what should end
			// that command.
			foreach (Form f in Application.OpenForms.OfType<frmSetViewCenter>().ToList()) f.Close();
			Assert.True(ended);
		}

		[Fact]
		public void DgnPanelKeepsTheLoadTypeOfALayerWithNoFileYet()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "plan");
			// Nothing before the bar, and ByLayer after it; the panel must read this load type and
			// write the same text back.
			layer.CommandText = "|ByLayer";
			using (var panel = Assert.IsType<DGNFileLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(new DGNFileLayerLoader { Layer = layer })))
			{
				Assert.Equal(DGNFileLayerLoader.LoadTypeEnum.ByLayer, panel.LoadType);
				Assert.True(panel.Save());
				Assert.Equal("|ByLayer", layer.CommandText);
			}
		}
	}
}
