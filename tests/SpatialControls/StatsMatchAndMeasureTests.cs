using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's point matching and measuring windows, opened by their commands on a SceneManager made here: the match keeps the
	/// best reference row, saved work keeps its rules, and a finished measurement stays drawn.
	/// </summary>
	[Collection("WinForms")]
	public class StatsMatchAndMeasureTests
	{
		private static Layer NewLayer(SceneManager manager, string key, string column, params (string wkt, object value)[] rows)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add(column, typeof(string));
			foreach (var (wkt, value) in rows) table.Rows.Add(Geometry.Parse(wkt), value ?? DBNull.Value);
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key };
		}

		private static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		/// <summary>Opens the match window for a North Shaft well and a register whose first record near it has no title.</summary>
		private static frmMatchPoints MatchWindow()
		{
			// The match measures distances on the earth, so the scene has a projection (WGS 84, unprojected).
			var manager = new SceneManager { ProjectionWKT = BrireLix.Spatial.CoordinateTransformation.LatLongWKT };
			Layer wells = NewLayer(manager, "wells", "Name", ("POINT(0 0)", "North Shaft"));
			Layer register = NewLayer(manager, "register", "Title", ("POINT(0.001 0)", null), ("POINT(0.002 0)", "shaft north"));
			new MatchPointsCommand().Manager = manager;
			var form = Application.OpenForms.OfType<frmMatchPoints>().Single();
			Field<ucLayerChoices>(form, "cbLayerToMatchFrom").SelectedLayer = wells;
			Field<ucLayerChoices>(form, "cbUsingBaseLayer").SelectedLayer = register;
			Field<System.ComponentModel.BindingList<frmMatchPoints.MatchItem>>(form, "items")
				.Add(new frmMatchPoints.MatchItem { InMatchColumns = "Name", BaseMatchColumns = "Title", IgnoreChars = "-" });
			return form;
		}

		[Fact]
		public void MatchKeepsTheBestReferenceRowAfterOneWithNoWords()
		{
			using (frmMatchPoints form = MatchWindow())
			{
				// The untitled record scores 0 and the one sharing both words 100, whichever the search meets first.
				typeof(frmMatchPoints).GetMethod("cmdMatch_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
				DataTable results = null;
				var watch = System.Diagnostics.Stopwatch.StartNew();
				while ((results = Field<DevExpress.XtraGrid.GridControl>(form, "gdResults").DataSource as DataTable) == null && watch.Elapsed < TimeSpan.FromSeconds(10))
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(10);
				}
				Assert.NotNull(results);
				Assert.Equal("shaft north", results.Rows[0]["Title"]);
				Assert.Equal(100.0, results.Rows[0]["Score"]);
			}
		}

		[Fact]
		public void MatchWorkSavedBeforeAnyRunKeepsItsRules()
		{
			using (frmMatchPoints form = MatchWindow())
			{
				// Nothing matched yet: the work file holds the settings and rules only.
				var text = new StringWriter();
				using (XmlWriter writer = XmlWriter.Create(text))
					form.WriteXml(writer);
				var saved = new XmlDocument();
				saved.LoadXml(text.ToString());
				var rule = new frmMatchPoints.MatchItem();
				rule.ReadXml((XmlElement)saved.DocumentElement.SelectSingleNode(frmMatchPoints.MatchItem.RootElementName));
				Assert.Equal(new[] { "Name", "Title" }, new[] { rule.InMatchColumns, rule.BaseMatchColumns });
			}
		}

		private static void Mouse(SpatialVUScene scene, string handler, MouseButtons button, double x, double y, int clicks = 1)
		{
			System.Drawing.Point p = scene.WorldCoordsToScreen(new SPoint3D(x, y, 0));
			typeof(SpatialVUScene).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, new object[] { new MouseEventArgs(button, clicks, p.X, p.Y, 0) });
		}

		[Fact]
		public void FinishedMeasurementStaysDrawnOnTheMap()
		{
			var manager = new SceneManager { ProjectionWKT = BrireLix.Spatial.CoordinateTransformation.LatLongWKT };
			SpatialVUScene scene = BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
			manager.CurrentCommand = new MeasureCommand();
			frmMeasure form = Application.OpenForms.OfType<frmMeasure>().Single();
			try
			{
				foreach (double x in new[] { 1.0, 9.0 })
				{
					Mouse(scene, "OnMouseMove", MouseButtons.None, x, 5);
					Mouse(scene, "OnMouseDown", MouseButtons.Left, x, 5);
					Mouse(scene, "OnMouseClick", MouseButtons.Left, x, 5);
				}
				// A left double click ends measuring; the measured line stays drawn (half-transparent red) over the map.
				Mouse(scene, "OnMouseDoubleClick", MouseButtons.Left, 9, 5, 2);
				using (var map = new Bitmap(scene.Width, scene.Height))
				{
					using (Graphics g = Graphics.FromImage(map))
						((Delegate)typeof(SceneManager).GetField("DrawDynamics", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager))?.DynamicInvoke(scene, g);
					System.Drawing.Point middle = scene.WorldCoordsToScreen(new SPoint3D(5, 5, 0));
					Assert.True(map.GetPixel(middle.X, middle.Y).R > 0);
				}
			}
			finally { form.Close(); }
		}
	}
}
