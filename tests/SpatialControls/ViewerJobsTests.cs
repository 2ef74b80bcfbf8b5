/*
 * Drives viewer commands and their windows on a SceneManager built in memory, with layers whose
 * data are DataTables made from WKT. A test either sets CurrentCommand, which opens the command's
 * window, or creates a form itself, then finds the window through Application.OpenForms. Private
 * controls and click handlers are reached by reflection through the Field and InvokeHandler
 * helpers, with no user input. Results are checked on layer geometries, the scene centre, the
 * script list or the layer description, often after the window has been disposed, which shows the
 * change was written back to those objects.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.Scripting;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// The viewer's commands and windows of 026 that 044's viewer control starts (thin, add record, line/polygon from points,
	/// the layer properties dialog, the script list), on a SceneManager and layers made here: the scene stays behind its
	/// licence check, so no SpatialVUScene is made (the view centre's is begun behind it, as SceneTrackingTests does) and
	/// the windows open without an owner.
	/// </summary>
	[Collection("WinForms")]
	public class ViewerJobsTests
	{
		/// <summary>
		/// The table is named after the key and has a Geometry "Shape" column and a "Description"
		/// column. Each WKT string becomes one row whose description is the key, so passing no WKT
		/// gives an empty layer that can receive features. The layer is also marked for graphic
		/// editing.
		/// </summary>
		private static Layer NewLayer(SceneManager manager, string key, params string[] wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Description", typeof(string));
			foreach (string w in wkt) table.Rows.Add(Geometry.Parse(w), key);
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key, AllowGraphicEditing = true };
		}

		/// <summary>
		/// GetField returns null for an unknown name, so a misspelt control name fails here with a
		/// NullReferenceException rather than a clear message.
		/// </summary>
		private static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		/// <summary>
		/// The owner is passed as both target and sender with EventArgs.Empty, so the handler must
		/// take an (object, EventArgs) pair. Exceptions thrown inside the handler arrive wrapped in
		/// a TargetInvocationException.
		/// </summary>
		private static void InvokeHandler(object owner, string handler)
			=> owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });

		[Fact]
		public void ThinCommandOpensItsWindowWhichThinsTheHighlightedLine()
		{
			var manager = new SceneManager();
			// The inner vertices sit at most 0.01 off the chord from (0 0) to (6 0), well under
			// the 0.5 set below, so thinning keeps only the two ends.
			Layer roads = NewLayer(manager, "roads", "LINESTRING(0 0,1 0.01,2 0,3 0.01,4 0,5 0.01,6 0)");
			roads.AllGeometries.Single().Highlighted = true;
			// Assigning the command is what opens frmThin; the Single call below fails if the
			// window did not open or opened twice.
			manager.CurrentCommand = new ThinCommand();
			using (var form = Application.OpenForms.OfType<frmThin>().Single())
			{
				Assert.Same(manager, form.Manager);
				Field<NumericUpDown>(form, "numDistance").Value = 0.5m;
				InvokeHandler(form, "cmdFilter_Click");
			}
			// This is checked after the form is disposed, so the thinned line must already be
			// stored on the layer.
			Assert.Equal("LINESTRING(0 0,6 0)", roads.AllGeometries.Single().ToString());
		}

		[Fact]
		public void ThinMergesTinVerticesUpToTheWholeDistanceApart()
		{
			// A 10 x 10 square TIN with an extra vertex (0.3 0 0) on its lower side, thinned by 0.5: the square's two facets.
			var manager = new SceneManager();
			var tin = new TinZ();
			// The vertex bounds are set before any facet is added and cover every vertex used
			// below.
			tin.Vertices.Bounds = new BoundingBox(0, 0, -1, 10, 10, 1);
			// Area check: the sliver (0 0),(0.3 0),(0 10) is 1.5, the next facet is 0.5*9.7*10 =
			// 48.5 and the last is 0.5*10*10 = 50, which totals 100. Merging (0.3 0 0) into (0 0
			// 0), which is 0.3 away, collapses the sliver and leaves two facets on four corners
			// with the same 100.
			tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(0.3, 0, 0), new SPoint3D(0, 10, 0));
			tin.AddFacet(new SPoint3D(0.3, 0, 0), new SPoint3D(10, 0, 0), new SPoint3D(10, 10, 0));
			tin.AddFacet(new SPoint3D(0.3, 0, 0), new SPoint3D(10, 10, 0), new SPoint3D(0, 10, 0));
			var table = new DataTable("surfaces");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Rows.Add(tin);
			var surfaces = new Layer(manager, "surfaces", manager.LayerSet, true) { Data = table, AllowGraphicEditing = true };
			surfaces.AllGeometries.Single().Highlighted = true;
			manager.CurrentCommand = new ThinCommand();
			using (var form = Application.OpenForms.OfType<frmThin>().Single())
			{
				Field<NumericUpDown>(form, "numDistance").Value = 0.5m;
				InvokeHandler(form, "cmdFilter_Click");
			}
			var thinned = (TinZ)surfaces.AllGeometries.Single();
			Assert.Equal(new[] { 2, 4 }, new[] { thinned.Facets.Count, thinned.VertexCount });
			Assert.Equal(100, thinned.Area(), 6);
		}

		[Fact]
		public void TessellationCutsTheHighlightedSquareIntoTheFourNamedCellsItMeets()
		{
			// The manager gets the world Mercator projection before the tessellation form reads
			// it.
			var manager = new SceneManager { ProjectionWKT = CoordinateTransformation.WorldMercatorWKT };
			Layer squares = NewLayer(manager, "squares", "POLYGON((5 5,15 5,15 15,5 15,5 5))");
			squares.AllGeometries.Single().Highlighted = true;
			using (var form = new BrireLix.Spatial.Controls.Forms.Draw.TessellationForm { Manager = manager })
			{
				// Reading Handle creates the window handle without showing the form, so the
				// handlers can run.
				Assert.NotEqual(IntPtr.Zero, form.Handle);
				// Rectangle, 10 x 10 cells from (0,0) on the plan axes.
				foreach (string axis in new[] { "XAxisXNumericUpDown", "YAxisYNumericUpDown", "ZAxisZNumericUpDown" })
					Field<NumericUpDown>(form, axis).Value = 1;
				// With 10 x 10 cells from the origin, the square from 5 to 15 on each axis meets
				// the four cells covering 0..20 by 0..20, and each cell has area 100.
				Field<NumericUpDown>(form, "WidthNumericUpDown").Value = 10;
				Field<NumericUpDown>(form, "HeightNumericUpDown").Value = 10;
				InvokeHandler(form, "DrawTessellationButton_Click");
				Layer cells = Field<Layer>(form, "_TesselationLayer");
				// The cell layer can join the layer set only after queued messages run, so
				// messages are pumped until it appears or 20 seconds pass.
				for (DateTime until = DateTime.Now.AddSeconds(20); !manager.LayerSet.Contains(cells) && DateTime.Now < until;)
					Application.DoEvents();
				InvokeHandler(form, "CancelButton_Click");
				// Only the four cells the square meets are rows, named A0, A1, B0 and B1 in that
				// order.
				Assert.Equal(new[] { "A0", "A1", "B0", "B1" }, ((DataTable)cells.Data).Rows.Cast<DataRow>().Select(r => (string)r["ID"]));
				Assert.All(cells.AllGeometries, g => Assert.Equal(100.0, g.Area(), 6));
			}
		}

		[Fact]
		public void AddRecordMovesTheHighlightedFeatureIntoTheCurrentLayer()
		{
			var manager = new SceneManager();
			Layer holes = NewLayer(manager, "holes", "POINT(1 2)", "POINT(3 4)");
			Layer picked = NewLayer(manager, "picked");
			holes.AllGeometries.First().Highlighted = true;
			// The current layer must be set before the command is assigned, because assigning it
			// runs the move at once, as the next asserts show.
			manager.CurrentLayer = picked;
			// With Keep false the feature leaves its source layer: "holes" goes from two points to
			// one.
			manager.CurrentCommand = new AddRecordCommand { Keep = false };
			Assert.Equal("POINT(1 2)", picked.AllGeometries.Single().ToString());
			Assert.Equal("POINT(3 4)", holes.AllGeometries.Single().ToString());
		}

		[Fact]
		public void PointsBecomeOnePolygonPerGroupOnTheNewObjectLayer()
		{
			var manager = new SceneManager();
			Layer corners = NewLayer(manager, "corners", "POINT(0 0)", "POINT(10 0)", "POINT(10 10)", "POINT(0 10)");
			foreach (Geometry g in corners.AllGeometries) g.Highlighted = true;
			Layer made = NewLayer(manager, "made");
			// The target layer is set before the command runs; the command's Geometries holds the
			// same instance that was added there.
			manager.NewObjectlayer = made;
			var command = new LineOrPolyFromPointsCommand { Type = LineOrPolyFromPointsCommand.GeoType.Polygon };
			manager.CurrentCommand = command;
			Geometry polygon = made.AllGeometries.Single();
			Assert.Same(polygon, command.Geometries.Single());
			Assert.Equal(GeometryTypeCode.POLYGON, polygon.GeometryCode);
			// Four corners of a 10 x 10 square give one polygon of area 100.
			Assert.Equal(100.0, polygon.Area(), 6);
		}

		[Fact]
		public void PolygonFromPointsOutlinesTheSelectedPoints()
		{
			var manager = new SceneManager();
			// The fifth point (5 5) lies inside the square, so the outline area stays 10*10 = 100.
			Layer corners = NewLayer(manager, "corners", "POINT(0 0)", "POINT(10 0)", "POINT(10 10)", "POINT(0 10)", "POINT(5 5)");
			foreach (Geometry g in corners.AllGeometries) g.Highlighted = true;
			Layer made = NewLayer(manager, "made");
			manager.NewObjectlayer = made;
			manager.CurrentCommand = new PolygonFromPointsCommand();
			using (var form = Application.OpenForms.OfType<frmPolyFromPoints>().Single())
			{
				// Every edge kept: the outline of the points' triangulation.
				Field<DevExpress.XtraEditors.ZoomTrackBarControl>(form, "trackEdgeLimit").Value = 100;
				InvokeHandler(form, "btnMakePolygons_Click");
			}
			// The outline comes back as a MultiPolygon and not as a single Polygon.
			var outline = Assert.IsType<MultiPolygon>(made.AllGeometries.Single());
			Assert.Equal(100.0, outline.Area(), 6);
		}

		[Fact]
		public void SetViewCenterReadsDegreesMinutesSecondsWithTheirSign()
		{
			var manager = new SceneManager();
			// Uses the scene helper from the scene tracking tests, so this test has a scene whose
			// Center it can read.
			SpatialVUScene scene = BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
			manager.CurrentCommand = new SetViewCenterCommand();
			using (var form = Application.OpenForms.OfType<frmSetViewCenter>().Single())
			{
				Field<TextBox>(form, "_txtX").Text = "12 30 45";
				Field<TextBox>(form, "_txtY").Text = "45 15 0";
				InvokeHandler(form, "_btnSetCenter_Click");
				// 12 30 45 gives 12 + 30/60 + 45/3600 = 12.5125, and 45 15 0 gives 45.25.
				Assert.Equal(12.5125, scene.Center.X, 6);
				Assert.Equal(45.25, scene.Center.Y, 6);
				Field<TextBox>(form, "_txtX").Text = "-12 30 0";
				InvokeHandler(form, "_btnSetCenter_Click");
				// The minus sign applies to the whole value, giving -(12 + 0.5) = -12.5 rather
				// than -12 + 0.5 = -11.5.
				Assert.Equal(-12.5, scene.Center.X, 6);
			}
		}

		[Fact]
		public void LayerPropertiesDialogOpensOnTheAskedPageAndWritesItsPagesOnOk()
		{
			var manager = new SceneManager();
			Layer holes = NewLayer(manager, "holes", "POINT(1 2)");
			using (var dialog = new frmLayerProperties { Layer = holes, CurrentTabPageName = "Them" })
			{
				// The dialog is shown and messages are pumped so that its load code picks the
				// asked page before the check.
				dialog.Show();
				Application.DoEvents();
				Assert.StartsWith("Them", dialog.CurrentTabPageName);
				var pages = Field<ucLayerProperties>(dialog, "ucLayerProperties1");
				Field<TextBox>(pages, "txtDescription").Text = "drill holes";
				dialog.AcceptButton.PerformClick();
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
			// The new description reaches the layer only through the OK path and is checked after
			// disposal.
			Assert.Equal("drill holes", holes.Description);
		}

		[Fact]
		public void ScriptWindowEditsTheFocusedScriptOfTheList()
		{
			var scripts = new ScriptItemList { new ScriptItem { Name = "first", Script = "var a = 1;" }, new ScriptItem { Name = "second", Script = "var b = 2;" } };
			using (var form = new frmScripts { Scripts = scripts })
			{
				form.Show();
				Application.DoEvents();
				// Focusing row 1 loads the second script into the editor. The edit below must go
				// to that item only, as the asserts after disposal check.
				Field<DevExpress.XtraGrid.Views.Grid.GridView>(form, "gridViewScripts").FocusedRowHandle = 1;
				var editor = Field<Control>(form, "scriptEdit");
				Assert.Equal("var b = 2;", editor.Text);
				editor.Text = "var b = 3;";
			}
			Assert.Equal("var b = 3;", scripts[1].Script);
			Assert.Equal("var a = 1;", scripts[0].Script);
		}

		[Fact]
		public void ScriptWindowShowsTheErrorOfTheFocusedScriptsLastRun()
		{
			var scripts = new ScriptItemList { new ScriptItem { Name = "fine", Script = "var a = 1;" }, new ScriptItem { Name = "broken", Script = "var a = 1;\nundefinedFunction();" } };
			var executor = new JavaScriptExecutor(new SceneManager());
			executor.Execute(scripts[0]);
			Assert.Throws<ScriptExecutionException>(() => executor.Execute(scripts[1]));
			Assert.Null(scripts[0].LastException);
			Assert.Equal(2, ((ScriptExecutionException)scripts[1].LastException).Line);
			// The executor is passed as a language so the window has it when the failed item is
			// focused.
			using (var form = new frmScripts { Scripts = scripts, Languages = new IScriptExecute[] { executor } })
			{
				form.Show();
				Application.DoEvents();
				Field<DevExpress.XtraGrid.Views.Grid.GridView>(form, "gridViewScripts").FocusedRowHandle = 1;
				Assert.StartsWith("Last Error: ", Field<DevExpress.XtraBars.BarStaticItem>(form, "barStaticItemInfo").Caption);
			}
		}

		[Fact]
		public void PivotCommandOpensOnePivotWindowOverTheCurrentLayersData()
		{
			var manager = new SceneManager();
			Layer holes = NewLayer(manager, "holes", "POINT(1 2)", "POINT(3 4)");
			manager.CurrentLayer = holes;
			manager.CurrentCommand = new ViewLayerPivotCommand();
			using (var pivot = Application.OpenForms.OfType<BrireLix.Spatial.Controls.Forms.frmPivot>().Single())
			{
				Assert.Same(holes, pivot.Layer);
				Assert.Equal(2, ((DataTable)pivot.Data).Rows.Count);
				// Running the command again with a pivot window already open reuses that window
				// instead of opening a second one.
				manager.CurrentCommand = new ViewLayerPivotCommand();
				Assert.Same(pivot, Application.OpenForms.OfType<BrireLix.Spatial.Controls.Forms.frmPivot>().Single());
			}
		}
	}
}
