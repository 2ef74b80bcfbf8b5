using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using BrireLix.Spatial.Dashboard;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.DashBoard;
using BrireLix.Spatial.VU.Scene;
using Xunit;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// The dashboard designer's layer data, as its data loading hands it to the dashboard (the scene's picture source and
	/// the designer window need a licensed scene, which refuses here; this part lies behind it): a layer's rows follow
	/// the scene's filter.
	/// </summary>
	public class DashboardTests
	{
		private static PolygonZ ReportingSquare(double x) =>
			new PolygonZ(new LineStringZ(new[] { new SPoint3D(x, 0, 0), new SPoint3D(x + 10, 0, 0), new SPoint3D(x + 10, 10, 0), new SPoint3D(x, 10, 0), new SPoint3D(x, 0, 0) }));

		[Fact]
		public void DashboardLayerDataFollowsTheScenesFilter()
		{
			var manager = new SceneManager();
			var table = new DataTable("pits");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Name", typeof(string));
			foreach (var (x, name) in new[] { (0.0, "north"), (20.0, "middle"), (40.0, "south") })
				table.Rows.Add(ReportingSquare(x), name);
			new Layer(manager, "pits-2024", manager.LayerSet, true) { Data = table };
			((Geometry)table.Rows[1]["Shape"]).Visible = false;
			((Geometry)table.Rows[2]["Shape"]).Highlighted = true;

			// The dashboard names its layer sources by the encoded layer key.
			string source = frmDashboardDesigner.EncodeKey("pits-2024");
			var visible = (DataTable)frmDashboardDesigner.GetDataFromSource(source, manager, false);
			Assert.Equal(new[] { "north", "south" }, visible.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
			var selected = (DataTable)frmDashboardDesigner.GetDataFromSource(source, manager, true);
			Assert.Equal(new[] { "south" }, selected.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
			// A source that is not one of the scene's gets no data.
			Assert.Null(frmDashboardDesigner.GetDataFromSource("pits-2024", manager, false));
		}

		/// <summary>A scene's settings begun behind their licence check: the constructor sets the defaults and refuses here, and
		/// what it would have set after the check is set as it does.</summary>
		private static SceneSettings Settings(SceneManager manager)
		{
			var settings = (SceneSettings)FormatterServices.GetUninitializedObject(typeof(SceneSettings));
			var refused = Assert.Throws<TargetInvocationException>(() => typeof(SceneSettings).GetConstructor(Type.EmptyTypes).Invoke(settings, null));
			Assert.IsType<System.ComponentModel.LicenseException>(refused.InnerException);
			settings.Engine = manager;
			typeof(SceneSettings).GetMethod("SetRenderProps", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, new object[] { new RenderProperties() });
			settings.Legend = new Legend(settings);
			settings.ScaleBar = new ScaleBar(settings);
			return settings;
		}

		[Fact]
		public void SceneSavedWithTwoDashboardsReopensWithBoth()
		{
			var manager = new SceneManager();
			manager.DashBoards.Add(new DashBoardItem { Name = "Pits", Xml = "<Dashboard><Title Text=\"Pits\" /></Dashboard>" });
			manager.DashBoards.Add(new DashBoardItem { Name = "Sel", Xml = "<Dashboard><Title Text=\"Sel\" /></Dashboard>", FilterOnSelected = true });
			// The scene is written without its layers: reading layers back needs the licence.
			var text = new StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(text)) Settings(manager).WriteXML(xw, null);
			var doc = new XmlDocument();
			doc.LoadXml(text.ToString());

			var back = new SceneManager();
			Settings(back).ReadXML(doc.DocumentElement);
			Assert.Equal(new[] { "Pits", "Sel" }, back.DashBoards.Select(d => d.Name));
			Assert.Equal(new[] { false, true }, back.DashBoards.Select(d => d.FilterOnSelected));
			Assert.Equal("<Dashboard><Title Text=\"Sel\" /></Dashboard>", back.DashBoards[1].Xml);
		}
	}
}
