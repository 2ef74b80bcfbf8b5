using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Tests.MineModellerScreens;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace BrireLix.Tests.Screens
{
	/// <summary>
	/// Screens opened as their callers open them (a command handed the scene manager, the layer grid's Properties menu, the
	/// Mine Modeller main control's handlers, the scene's title bar), shown and painted: a fault in a window procedure or a
	/// message box counts against the screen. The scene stays behind its licence check: the one the title bar is set to is
	/// begun past it.
	/// </summary>
	[Collection("WinForms")]
	public class StandInScreensTests
	{
		/// <summary>Runs the job and pumps the windows it opens; gives back the faults thrown in window procedures and the texts of
		/// the message boxes shown (each closed). Modal windows of the given types are closed once they have been shown.</summary>
		static List<string> Faults(Action job, params Type[] modal)
		{
			closedModal.Clear();
			var faults = new List<string>();
			ThreadExceptionEventHandler fault = (s, e) => faults.Add(e.Exception.ToString());
			using (var closer = new Timer { Interval = 300 })
			{
				closer.Tick += (s, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") || modal.Contains(f.GetType())).ToList())
					{
						if (f.GetType().Name.Contains("MessageBox"))
							faults.Add(string.Join(" ", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
						else closedModal.Add(f.GetType());
						f.Close();
					}
				};
				Application.ThreadException += fault;
				closer.Start();
				try
				{
					job();
					foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Refresh();
					Application.DoEvents();
				}
				finally { Application.ThreadException -= fault; }
			}
			return faults;
		}

		/// <summary>The modal windows the last <see cref="Faults"/> closed after they were shown.</summary>
		static readonly List<Type> closedModal = new List<Type>();

		static void CloseAll<T>() where T : Form
		{
			foreach (var f in Application.OpenForms.OfType<T>().ToList()) { f.Close(); f.Dispose(); }
		}

		static Layer ShapesLayer(SceneManager manager)
		{
			var table = new DataTable("shapes");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Depth", typeof(double));
			table.Rows.Add(Geometry.Parse("POINT(1 2)"), 10.0);
			table.Rows.Add(Geometry.Parse("POINT(3 4)"), 20.0);
			return new Layer(manager, "shapes", manager.LayerSet, true) { Data = table, Description = "shapes", AllowGraphicEditing = true };
		}

		/// <summary>The Mine Modeller main control on a database made here, reached through its settings, group G1 chosen.</summary>
		internal static void WithMainControl(Action<ucMain> test)
		{
			var settings = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance();
			string dal = settings.DAL, connection = settings.ConnectionString;
			using (var db = new ScreensContainer())
			using (var form = new Form { Width = 1024, Height = 768 })
			{
				db.AddPegs(ScreensContainer.NewPeg("A", 100, 200, 50), ScreensContainer.NewPeg("B", 110, 200, 50));
				settings.DAL = new SQLiteDataAccess().Description;
				settings.ConnectionString = db.ConnectionString;
				try
				{
					// The host hands the main control the drawing surface of a viewer with one scene.
					var manager = new SceneManager();
					BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
					var main = new ucMain { Dock = DockStyle.Fill, AppName = "Mine Modeller", Graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(manager)) };
					form.Controls.Add(main);
					form.Show();
					main.LoadMetaData();
					main.CurrentGroup = "G1";
					test(main);
				}
				finally
				{
					settings.DAL = dal;
					settings.ConnectionString = connection;
				}
			}
		}

		[Fact]
		public void ScreensOnTheStandInsOpenFromTheirCallers()
		{
			var manager = new SceneManager();
			var layer = ShapesLayer(manager);
			manager.CurrentLayer = layer;
			manager.NewObjectlayer = layer;
			try
			{
				// The layer statistics window (chart) and the excavation instructions (ribbon with edit items), from their commands.
				Assert.Empty(Faults(() => new StatsCommand().Manager = manager));
				Assert.Single(Application.OpenForms.OfType<frmLayerStats>());
				Assert.Empty(Faults(() => new ExcavationInstructionCommand().Manager = manager));
				Assert.Single(Application.OpenForms.OfType<frmExcavationInstructions>());

				// The geometry properties (checked list), from the layer grid's Properties menu: modal, closed once shown.
				using (var form = new Form())
				{
					var grid = new ucGrid { Dock = DockStyle.Fill, Manager = manager };
					form.Controls.Add(grid);
					form.Show();
					grid.Layer = layer;
					Application.DoEvents();
					Assert.Empty(Faults(() => grid.ShowProperties(), typeof(frmGeometryProperties)));
					Assert.Contains(typeof(frmGeometryProperties), closedModal);
				}

				// The scene's title bar (its wireframe images and selector), set to a scene as the scene controls are made.
				using (var form = new Form())
				{
					var scene = BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
					Assert.Empty(Faults(() => { scene.CreateTitleBar(form); form.Show(); }));
					Assert.Same(scene, form.GetSceneTitleBar().Scene);
				}
			}
			finally
			{
				CloseAll<frmLayerStats>();
				CloseAll<frmExcavationInstructions>();
			}

			// The Mine Modeller's contours (chart) and traverse (grid with its new-item row, painted), from the main control.
			WithMainControl(main =>
			{
				Assert.Empty(Faults(() => main.HandleContours()));
				Assert.IsType<ucContours>(main.CurrentEditor);
				Assert.Empty(Faults(() => main.HandleTraverse()));
				Assert.IsType<ucTraverse>(main.CurrentEditor);
			});
		}

		[Fact]
		public void ExcavationPointsTypedGiveTheItemsOfThePointsPicked()
		{
			var manager = new SceneManager();
			var layer = ShapesLayer(manager);
			manager.NewObjectlayer = layer;
			try
			{
				Faults(() => new ExcavationInstructionCommand().Manager = manager);
				var form = Application.OpenForms.OfType<frmExcavationInstructions>().Single();
				var instruction = JobScreenTests.Field<ExcavationInstruction>(form, "instruction");
				void Press(string item) => JobScreenTests.Field<DevExpress.XtraBars.BarItem>(form, item).PerformClick();
				void Type(string item, string text) => JobScreenTests.Field<DevExpress.XtraBars.BarEditItem>(form, item).EditValue = text;
				// The sides, each highlighted and chosen: lines 3 left and 4 right of the way from (5 1) to (5 11).
				foreach (var side in new[] { "1 LINESTRING(2 0,2 12)", "2 LINESTRING(9 0,9 12)" })
				{
					var line = Geometry.Parse(side.Substring(2));
					layer.AddGeometry(line);
					line.Highlighted = true;
					Press("barBtnChooseSide" + side[0]);
				}
				string Generated()
				{
					// Auto Generate, answered Yes.
					using (var yes = new Timer { Interval = 50 })
					{
						yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.DialogResult = DialogResult.Yes; };
						yes.Start();
						Press("batBtnAutoGenerate");
					}
					return string.Join("; ", instruction.Items.Select(i => $"{i.DistanceAlong} {i.AngleDegrees} {i.Offset1} {i.Offset2}"));
				}
				// The base point typed before the direction meets the drawing's note that the direction is not set yet (as a base
				// point picked first does); the typed texts themselves are read without a fault.
				Assert.Equal(new[] { "No base and direction points have been set up" },
					Faults(() => { Type("barEditBasePoint", "5 1 0"); Type("barEdtDirection", "5 11 0"); }).Select(f => f.Trim()));
				var typed = Generated();
				// Picked: the point is set, then its text shown.
				Assert.Empty(Faults(() =>
				{
					instruction.Point1 = new SPoint3D(5, 1, 0);
					Type("barEditBasePoint", instruction.Point1.ToString());
					instruction.Point2 = new SPoint3D(5, 11, 0);
					Type("barEdtDirection", instruction.Point2.ToString());
				}));
				var picked = Generated();
				// Six items 2 apart from the base point, each 3 from the left side and 4 from the right.
				Assert.Equal("0 0 3 4; 2 0 3 4; 2 0 3 4; 2 0 3 4; 2 0 3 4; 2 0 3 4", picked);
				Assert.Equal(picked, typed);
			}
			finally { CloseAll<frmExcavationInstructions>(); }
		}

		[Fact]
		public void CreateSurfaceBuildsATinOnTheSelectedPoints()
		{
			WithMainControl(main =>
			{
				var points = main.Graphics.Layers.AddLayer("points");
				foreach (var wkt in new[] { "POINT Z(0 0 10)", "POINT Z(10 0 10)", "POINT Z(10 10 20)", "POINT Z(0 10 20)" })
					main.Graphics.CreateElement(Geometry.Parse(wkt), points).AsGeometry().Highlighted = true;
				// The surface dialog, given a new layer and accepted once shown.
				using (var ok = new Timer { Interval = 100 })
				{
					ok.Tick += (s, e) => Application.OpenForms.OfType<frmCreateSurface>().ToList().ForEach(f => { JobScreenTests.Field<ComboBox>(f, "comboLayer").Text = "surface"; f.AcceptButton.PerformClick(); });
					ok.Start();
					Assert.Empty(Faults(() => main.HandleCreateSurface()));
				}
				var tin = main.Graphics.GetElementsInBounds(new BoundingBox(-1, -1, 0, 11, 11, 30)).Select(e => e.AsGeometry()).OfType<TinZ>().Single();
				Assert.Equal(2, tin.Facets.Count);
				var at = new SPoint3D();
				Assert.True(tin.IntersectRay(new SPoint3D(3, 6, 100), new SPoint3D(3, 6, -100), ref at));
				Assert.Equal(16, at.Z, 6);
			});
		}

		[Fact]
		public void JoinScreenHandsTheTypedStartToItsJob()
		{
			WithMainControl(main =>
			{
				Assert.Empty(Faults(() => main.HandleJoin()));
				var join = Assert.IsType<ucJoin>(main.CurrentEditor);
				JobScreenTests.Field<NumericUpDown>(join, "startXUpDown").Value = 12.5m;
				JobScreenTests.Field<NumericUpDown>(join, "startYUpDown").Value = 7m;
				JobScreenTests.Field<NumericUpDown>(join, "startZUpDown").Value = 3m;
				Assert.Equal(new[] { 12.5, 7, 3 }, new[] { join.Job.SStartX, join.Job.SStartY, join.Job.StartZ });
			});
		}

		[Fact]
		public void OffsetsScreenOpensOnANewJobAndHandsItTheTypedLine()
		{
			WithMainControl(main =>
			{
				Assert.Empty(Faults(() => main.HandleOffsets()));
				var offsets = Assert.IsType<ucOffsets>(main.CurrentEditor);
				// The first row is the line's start (its tape reading beside it), the second its end.
				JobScreenTests.Field<NumericUpDown>(offsets, "numEndX").Value = 5m;
				JobScreenTests.Field<NumericUpDown>(offsets, "numEndJoinTape").Value = 1m;
				JobScreenTests.Field<NumericUpDown>(offsets, "numEndJoinX").Value = 25m;
				JobScreenTests.Field<NumericUpDown>(offsets, "numEndTape").Value = 21m;
				var job = offsets.OffsetJob;
				Assert.Equal(new[] { 5.0, 1, 25, 21 }, new[] { job.StartX, job.StartPos, job.EndX, job.EndPos });
				Assert.Equal(20, job.TapeDistance);
			});
		}

		[Fact]
		public void LayerStatisticsShowTheColumnsFigures()
		{
			var manager = new SceneManager();
			var layer = ShapesLayer(manager);
			((DataTable)layer.Data).Rows.Add(Geometry.Parse("POINT(5 6)"), 35.0);
			((DataTable)layer.Data).Rows.Add(Geometry.Parse("POINT(7 8)"), 15.0);
			manager.CurrentLayer = layer;
			try
			{
				Assert.Empty(Faults(() => new StatsCommand().Manager = manager));
				var form = Application.OpenForms.OfType<frmLayerStats>().Single();
				Assert.Empty(Faults(() => JobScreenTests.Field<ComboBox>(form, "columnComboBox").SelectedItem = "Depth"));
				var grid = JobScreenTests.Field<Control>(JobScreenTests.Field<ucStats>(form, "histogramView"), "vgStats").Controls.OfType<DataGridView>().Single();
				var shown = grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => r.Cells[0].Value.ToString().Trim(), r => double.Parse(r.Cells[1].Value.ToString()));
				Assert.Equal(new[] { 4, 20, Math.Round(Math.Sqrt(87.5), 2), 4 }, new[] { shown["Count"], shown["Mean"], shown["StdDev"], shown["Distinct"] }.Select(v => Math.Round(v, 2)));
			}
			finally { CloseAll<frmLayerStats>(); }
		}

		[Fact]
		public void PrintDesignerOpensFromItsCommandAndClosesBackToTheSelectionTool()
		{
			try
			{
				// Its new template shows the active scene's view; once it is closed the selection tool is current, in move mode.
				var manager = new SceneManager();
				var scene = BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
				Assert.Empty(Faults(() => scene.CurrentCommand = new BrireLix.Spatial.Presentation.Commands.PrintDesignerCommand()));
				var designer = Application.OpenForms.OfType<BrireLix.Spatial.Reporting.DXPrintDesigner>().Single();
				Assert.True(designer.Visible);
				Assert.Empty(Faults(() => designer.Close()));
				Assert.Same(manager.SelectionCommand, manager.CurrentCommand);
				Assert.Equal(BrireLix.Spatial.VU.Commands.MouseMode.Move, manager.SelectionCommand.MouseMode);
			}
			finally { CloseAll<BrireLix.Spatial.Reporting.DXPrintDesigner>(); }
		}
	}
}
