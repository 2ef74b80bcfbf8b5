using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.XtraDiagram;
using Xunit;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// The story board window over a scene (the viewer control that implements IStoryBoard is not built yet, so a
	/// small scene of the test's own stands in its place): scene steps are added and replayed; pages are saved and reloaded.
	/// </summary>
	public class StoryBoardTests
	{
		/// <summary>A scene whose whole state is one string; the story board reads it and sets it back.</summary>
		private sealed class ReportingTestScene : IStoryBoard
		{
			public string State = string.Empty;
			public List<string> Applied = new List<string>();
			public StoryBoardList Saved = new StoryBoardList();
			public string AppName => "Scene";
			public IEnumerable<IViewState> OpenViews => Enumerable.Empty<IViewState>();
			public ViewStateItemList AllViewItems { get; } = new ViewStateItemList { new ViewStateItem { Name = "Layers" } };
			public string GetViewDescription(string viewName) => viewName;
			public Image GetViewThumbnail(string viewName, bool transparentBg = false) => GetAppThumbnail();
			public Image GetAppThumbnail() => new Bitmap(40, 30);
			public void SetViewState(string viewName, string state) { }
			public void SetViewPosition(string viewName, string positionString) { }
			public void SetAppState(string state) { State = state; Applied.Add(state); }
			public string GetViewState(string viewName, ViewStateItem item) => State;
			public string GetViewPosition(string viewName) => string.Empty;
			public string GetAppState(ViewStateItemList items) => State;
			public System.Xml.Serialization.IXmlSerializable LoadStoryBoardState() => Saved;
			public void SaveStoryBoardState(System.Xml.Serialization.IXmlSerializable state) => Saved = (StoryBoardList)state;
			public event EventHandler ViewsChanged { add { } remove { } }
		}

		private static ucDiagram Diagram(frmStoryBoard form) => (ucDiagram)form.TabFormControl.SelectedPage.ContentContainer.Controls[0];

		private static DiagramControl Canvas(ucDiagram uc) => uc.Controls.OfType<DiagramControl>().Single();

		private static BarItem RibbonItem(ucDiagram uc, string caption) =>
			uc.Controls.OfType<DevExpress.XtraBars.Ribbon.RibbonControl>().Single().Pages.SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks).Select(l => l.Item).First(i => i.Caption == caption);

		[Fact]
		public void SceneStepsReplayTheSceneInPresentationMode()
		{
			var scene = new ReportingTestScene();
			using (var form = new frmStoryBoard())
			{
				form.StoryBoardApp = scene;
				ucDiagram uc = Diagram(form);
				// Two steps, each a snapshot of the scene as it was when the step was inserted.
				foreach (string state in new[] { "view=north;scale=500", "view=south;scale=2000" })
				{
					scene.State = state;
					RibbonItem(uc, "Insert View").PerformClick();
				}
				DiagramControl canvas = Canvas(uc);
				Assert.Equal(new[] { "view=north;scale=500", "view=south;scale=2000" }, canvas.Items.Select(i => ((PropertyBag)i.Tag)["ModelState"]));
				Assert.IsType<DiagramImage>(((DiagramContainer)canvas.Items[0]).Items.Single());

				// Selecting a step in presentation mode sets the scene back to that step.
				scene.State = "view=west";
				scene.Saved.PresentationMode = true;
				canvas.SelectItem(canvas.Items[0]);
				Assert.Equal("view=north;scale=500", scene.State);
				// Outside presentation mode a selection leaves the scene alone.
				scene.Saved.PresentationMode = false;
				canvas.SelectItem(canvas.Items[1]);
				Assert.Equal(new[] { "view=north;scale=500" }, scene.Applied);
			}
		}

		/// <summary>
		/// Pages, their names, backgrounds and the presentation flag come back from the saved text. (A page's steps carry
		/// their scene state in the viewer's property bag, whose text form is hidden: saving a page with steps stops there.)
		/// </summary>
		[Fact]
		public void StoryBoardPagesAreSavedAndReloaded()
		{
			var scene = new ReportingTestScene();
			string xml;
			using (var form = new frmStoryBoard())
			{
				form.StoryBoardApp = scene;
				var background = new Bitmap(8, 6);
				background.SetPixel(2, 3, Color.Red);
				((BarEditItem)RibbonItem(Diagram(form), "Background")).EditValue = background;
				form.TabFormControl.AddNewPage();
				scene.Saved.PresentationMode = true;
				var sb = new System.Text.StringBuilder();
				using (XmlWriter xw = XmlWriter.Create(sb))
					((StoryBoardList)form.StoryBoardData()).WriteXml(xw);
				xml = sb.ToString();
			}

			var reloaded = new StoryBoardList();
			reloaded.FromString(xml);
			Assert.True(reloaded.PresentationMode);
			Assert.Equal(new[] { "Site Plan", "New Page" }, reloaded.Select(b => b.Name));
			var image = (Bitmap)reloaded[0].BackgroundImage;
			Assert.Equal(Color.Red.ToArgb(), image.GetPixel(2, 3).ToArgb());
			Assert.Null(reloaded[1].BackgroundImage);

			// The reloaded list opens as the window's pages again.
			using (var form = new frmStoryBoard())
			{
				form.StoryBoardApp = new ReportingTestScene { Saved = reloaded };
				Assert.Equal(new[] { "Site Plan", "New Page" }, form.TabFormControl.Pages.Select(p => p.Text));
			}
		}
	}
}
