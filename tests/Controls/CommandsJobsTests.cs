/*
 * Runs commands the way the viewer starts them, by assigning Manager or CurrentCommand, and checks
 * what follows: which window opens, whether one already open is reused, when OnEnded fires, and
 * which rows a polygon command writes. Application.OpenForms is shared by the whole process, so
 * tests that leave modeless windows open close them in finally blocks.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// 026's commands started as the viewer starts them (by handing them the scene manager), behind
	/// the scene licence check: no scene exists here, so the windows they open have no owner.
	/// </summary>
	[Collection("ControlsWindows")]
	public class CommandsJobsTests
	{
		[Fact]
		public void JoinCommandShowsTheJoinDialogOnItsManagerAndEndsWhenItCloses()
		{
			var manager = new SceneManager();
			var command = new JoinLayerCommand();
			bool ended = false;
			command.OnEnded += (s, e) => ended = true;
			frmJoin shown = null;
			// A WinForms timer ticks only while a message loop runs, and nothing else in the test
			// pumps messages, so the tick that finds the dialog comes from inside the Manager
			// assignment while the dialog is open.
			var close = new Timer { Interval = 50 };
			close.Tick += (s, e) =>
			{
				shown = Application.OpenForms.OfType<frmJoin>().FirstOrDefault();
				if (shown != null)
				{
					close.Stop();
					// The command must still be running while its dialog is open.
					Assert.False(ended);
					shown.Close();
				}
			};
			close.Start();

			command.Manager = manager;

			Assert.NotNull(shown);
			Assert.Same(manager, shown.Manager);
			Assert.True(ended);
		}

		[Fact]
		public void ConsolidateCommandOpensOneWindowAndReusesIt()
		{
			var manager = new SceneManager();
			try
			{
				new ConsolidateLayerCommand().Manager = manager;
				// The second command must find the first one's window instead of opening another.
				new ConsolidateLayerCommand().Manager = manager;

				var forms = Application.OpenForms.OfType<ConsolidateLayerForm>().ToList();
				Assert.Single(forms);
				Assert.Same(manager, forms[0].Manager);
				Assert.True(forms[0].Visible);
			}
			finally
			{
				// ToList copies the forms first, because closing a form removes it from OpenForms
				// during the loop.
				foreach (var f in Application.OpenForms.OfType<ConsolidateLayerForm>().ToList())
					f.Close();
			}
		}

		[Fact]
		public void SetViewOrientationCommandEndsWhetherItOpensOrReusesItsWindow()
		{
			var manager = new SceneManager();
			try
			{
				for (int run = 0; run < 2; run++)
				{
					var command = new SetViewOrientationCommand("0.00");
					bool ended = false;
					command.OnEnded += (s, e) => ended = true;
					command.Manager = manager;
					// Checked on both runs: the first opens the window, the second finds it
					// already open, and each ends at once.
					Assert.True(ended);
				}
				Assert.Single(Application.OpenForms.OfType<frmGetOrientation>());
			}
			finally
			{
				foreach (var f in Application.OpenForms.OfType<frmGetOrientation>().ToList())
					f.Close();
			}
		}

		[Fact]
		public void SharedPieceOfGroupsNamedPit1AndPit10IsLabelledWithBoth()
		{
			var manager = new SceneManager();
			var points = new DataTable("points");
			points.Columns.Add("Shape", typeof(Geometry));
			points.Columns.Add("Group", typeof(string));
			// The two 10 by 10 squares overlap in the square from (5, 5) to (10, 10), so disjoint
			// polygons give three pieces; Pit1 is a prefix of Pit10, and the labels must still
			// keep the groups apart.
			foreach (string w in new[] { "POINT(0 0)", "POINT(10 0)", "POINT(10 10)", "POINT(0 10)" })
				points.Rows.Add(Geometry.Parse(w), "Pit1");
			foreach (string w in new[] { "POINT(5 5)", "POINT(15 5)", "POINT(15 15)", "POINT(5 15)" })
				points.Rows.Add(Geometry.Parse(w), "Pit10");
			var pits = new Layer(manager, "pits", manager.LayerSet, true) { Data = points, Description = "pits" };
			foreach (Geometry g in pits.AllGeometries) g.Highlighted = true;
			var made = new DataTable("made");
			made.Columns.Add("Shape", typeof(Geometry));
			made.Columns.Add("Description", typeof(string));
			var layer = new Layer(manager, "made", manager.LayerSet, true) { Data = made, Description = "made", AllowGraphicEditing = true };
			manager.NewObjectlayer = layer;

			// Assigning the command runs it; its polygons land in the made layer set as
			// NewObjectlayer, whose rows are read next.
			manager.CurrentCommand = new LineOrPolyFromPointsCommand { Type = LineOrPolyFromPointsCommand.GeoType.Polygon, Column = "Group", MakeDisjoint = true };

			Assert.Equal(new[] { "Pit1", "Pit10", "Pit10,Pit1" }, ((DataTable)layer.Data).Rows.Cast<DataRow>().Select(r => (string)r["Description"]).OrderBy(d => d));
		}
	}
}
