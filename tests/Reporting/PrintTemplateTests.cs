using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.Spatial.Reporting;
using SceneManager = BrireLix.Spatial.VU.SceneManager;
using BrireLix.Spatial.VU.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using Xunit;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// A print template as the designer keeps it: a scene picture with a legend, north arrow and scale bar that find their scene
	/// by name. Drawing them needs a licensed scene (the scene settings refuse here); what they draw from is the linked scene's
	/// view, checked here.
	/// </summary>
	[Collection("WinForms")]
	public partial class PrintTemplateTests
	{
		/// <summary>The template saved and opened as the designer does it (DXPrintDesigner.DesignerXml: SaveLayout, then its panel's OpenReport).</summary>
		private static XtraReport ReportingReload(XtraReport report)
		{
			var ms = new MemoryStream();
			report.SaveLayout(ms);
			ms.Position = 0;
			using (var panel = new XRDesignPanel())
			{
				panel.OpenReport(ms);
				return panel.Report;
			}
		}

		[Fact]
		public void TemplateWithScenePictureLegendArrowAndScaleBarIsSavedAndReloaded()
		{
			var report = new XtraReport { DisplayName = "Pit plan" };
			var detail = report.Bands.OfType<DetailBand>().First();
			var scene = new Scene { Name = "planView", ViewScale = 2500, ViewRotation = 30, ViewCenterX = 1200, ViewCenterY = 800, ViewIndex = 0, ViewDepth = 250, UseDepth = true };
			var scaleBar = new ScaleBar { Name = "bar", SceneName = "planView", ScaleBarWidthMM = 40 };
			var arrow = new NorthArrow { Name = "arrow", SceneName = "planView", Symbol = ' ' };
			var legend = new Legend { Name = "legend", SceneName = "planView", LegendTitle = "Pits" };
			detail.Controls.AddRange(new XRControl[] { scene, scaleBar, arrow, legend });

			XtraReport reloaded = ReportingReload(report);

			Assert.Equal("Pit plan", reloaded.DisplayName);
			var scene2 = reloaded.AllControls<Scene>().Single();
			Assert.Equal(new[] { 2500d, 1200d, 800d }, new[] { scene2.ViewScale, scene2.ViewCenterX, scene2.ViewCenterY });
			Assert.Equal(30, scene2.ViewRotation, 6);
			Assert.True(scene2.UseDepth);
			Assert.Equal(250, scene2.ViewDepth);
			var bar2 = reloaded.AllControls<ScaleBar>().Single();
			var arrow2 = reloaded.AllControls<NorthArrow>().Single();
			Assert.Equal(40, bar2.ScaleBarWidthMM);
			Assert.Equal(' ', arrow2.Symbol);
			// The legend comes back as a legend.
			Assert.Single(reloaded.AllControls<Legend>());
			// The scale bar and north arrow draw from the scene they name: its scale and rotation, as the reloaded template holds them.
			Assert.Same(scene2, bar2.Scene);
			Assert.Same(scene2, arrow2.Scene);
			scene2.ViewScale = 10000;
			scene2.ViewRotation = 90;
			Assert.Equal(10000, bar2.Scene.ViewScale);
			Assert.Equal(90, arrow2.Scene.ViewRotation, 6);
		}

		[Fact]
		public void SceneWithADesignedTemplateIsWrittenAsReadableXml()
		{
			var manager = new SceneManager();
			BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
			var item = new PrintTemplateItem { Name = "Pit plan" };
			manager.PrintTemplates.Add(item);
			// The scene writes its print templates with each template's layout raw inside.
			XmlDocument Written()
			{
				var text = new StringBuilder();
				using (XmlWriter xw = XmlWriter.Create(text)) manager.PrintTemplates.WriteXML(xw);
				var doc = new XmlDocument();
				doc.LoadXml(text.ToString());
				return doc;
			}

			// The panel's EDIT opens the designer: the template keeps its new page at once, and the layout again on closing.
			DXPrintDesigner.ShowForm(manager, item);
			try { Assert.NotNull(Written().SelectSingleNode("//XtraReport")); }
			finally { DXPrintDesigner.GetForm(item).Close(); }
			Assert.Equal("Pit plan", Written().SelectSingleNode("//XtraReport/@DisplayName").Value);
		}
	}
}
