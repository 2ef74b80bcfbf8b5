using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BrireLix.QubeXL.Windows.Forms.Forms;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraDiagram;
using Xunit;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// The story board window as the QubeXL workspace opens it from its own button, with the workspace as its application:
	/// steps hold the workspace's state and ask it back; pages are saved into the workspace and reloaded from it.
	/// </summary>
	[Collection("WinForms")]
	public class StoryBoardTests
	{
		private static T Field<T>(frmQubeXLWorkSpace workspace, string name) =>
			(T)typeof(frmQubeXLWorkSpace).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(workspace);

		/// <summary>Shows the workspace and clicks its story board button; the window it opens.</summary>
		private static frmStoryBoard OpenStoryBoard(frmQubeXLWorkSpace workspace)
		{
			workspace.Show();
			Field<BarButtonItem>(workspace, "AboutButton").PerformClick();
			Application.DoEvents();
			return Field<frmStoryBoard>(workspace, "StoryBoardForm");
		}

		private static ucDiagram Diagram(frmStoryBoard form) => (ucDiagram)form.TabFormControl.SelectedPage.ContentContainer.Controls[0];

		private static DiagramControl Canvas(ucDiagram uc) => uc.Controls.OfType<DiagramControl>().Single();

		private static BarItem RibbonItem(ucDiagram uc, string caption) =>
			uc.Controls.OfType<DevExpress.XtraBars.Ribbon.RibbonControl>().Single().Pages.SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks).Select(l => l.Item).First(i => i.Caption == caption);

		/// <summary>The visibility of the workspace's script panel in a state the workspace gave (its dock layout, escaped).</summary>
		private static string ScriptPanelVisibility(string state) =>
			System.Text.RegularExpressions.Regex.Match(state, @"dockPanelOutput[^>]*?Visibility=\W*(\w+)").Groups[1].Value;

		[Fact]
		public void StepsHoldTheWorkspaceStateAndAskItBackInPresentationMode()
		{
			using (var workspace = new frmQubeXLWorkSpace())
			using (frmStoryBoard form = OpenStoryBoard(workspace))
			{
				ucDiagram uc = Diagram(form);
				// Two steps, each a snapshot of the workspace's layout as it was when the step was inserted.
				var panel = Field<DockPanel>(workspace, "ScriptPanel");
				foreach (DockVisibility visibility in new[] { DockVisibility.Hidden, DockVisibility.Visible })
				{
					panel.Visibility = visibility;
					RibbonItem(uc, "Insert View").PerformClick();
				}
				DiagramControl canvas = Canvas(uc);
				Assert.Equal(new[] { "Hidden", "Visible" }, canvas.Items.Select(i => ScriptPanelVisibility(((PropertyBag)i.Tag)["ModelState"])));
				Assert.IsType<DiagramImage>(((DiagramContainer)canvas.Items[0]).Items.Single());

				// Outside presentation mode a selection leaves the workspace alone. (Mono's message box keeps its text in a private field.)
				string message = null;
				var reader = new Timer { Interval = 100 };
				reader.Tick += (s, e) =>
				{
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					message = (string)box?.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) ?? message;
					box?.Close();
				};
				reader.Start();
				canvas.SelectItem(canvas.Items[0]);
				Assert.Null(message);

				// The workspace's present button puts the open window in presentation mode: selecting a step asks the workspace
				// to set that state back. It cannot read it here (031's PropertyBag hides its separators, README), and the story
				// board says so.
				Field<BarButtonItem>(workspace, "ResetLayoutButton").PerformClick();
				Assert.True(form.PresentationMode);
				canvas.SelectItem(canvas.Items[1]);
				reader.Dispose();
				Assert.StartsWith("Failed to change application to requested state", message);
			}
		}

		/// <summary>
		/// Pages, their names, backgrounds and the presentation flag are saved into the workspace (its model's story board
		/// data) and come back from the saved text. (A page's steps carry their state in the viewer's property bag, whose
		/// text form is hidden: saving a page with steps stops there.)
		/// </summary>
		[Fact]
		public void StoryBoardPagesAreSavedAndReloaded()
		{
			string xml;
			using (var workspace = new frmQubeXLWorkSpace())
			using (frmStoryBoard form = OpenStoryBoard(workspace))
			{
				var background = new Bitmap(8, 6);
				background.SetPixel(2, 3, Color.Red);
				((BarEditItem)RibbonItem(Diagram(form), "Background")).EditValue = background;
				form.TabFormControl.AddNewPage();
				form.PresentationMode = true;
				workspace.SaveStoryBoard();
				Assert.Same(workspace.StoryBoards, workspace.Model.StoryboardData);
				var sb = new System.Text.StringBuilder();
				using (XmlWriter xw = XmlWriter.Create(sb))
					((StoryBoardList)workspace.LoadStoryBoardState()).WriteXml(xw);
				xml = sb.ToString();
			}

			var reloaded = new StoryBoardList();
			reloaded.FromString(xml);
			Assert.True(reloaded.PresentationMode);
			Assert.Equal(new[] { "Site Plan", "New Page" }, reloaded.Select(b => b.Name));
			var image = (Bitmap)reloaded[0].BackgroundImage;
			Assert.Equal(Color.Red.ToArgb(), image.GetPixel(2, 3).ToArgb());
			Assert.Null(reloaded[1].BackgroundImage);

			// Handed back to a workspace, the reloaded list opens as its story board's pages again.
			using (var workspace = new frmQubeXLWorkSpace())
			{
				workspace.SaveStoryBoardState(reloaded);
				using (frmStoryBoard form = OpenStoryBoard(workspace))
					Assert.Equal(new[] { "Site Plan", "New Page" }, form.TabFormControl.Pages.Select(p => p.Text));
			}
		}

		[Fact]
		public void ClearingTheLayoutBoxLeavesThePageLayout()
		{
			using (var workspace = new frmQubeXLWorkSpace())
			using (frmStoryBoard form = OpenStoryBoard(workspace))
			{
				ucDiagram uc = Diagram(form);
				var layout = (BarEditItem)RibbonItem(uc, "Layout");
				layout.EditValue = ImageLayout.Stretch;
				layout.EditValue = null;
				Assert.Equal(ImageLayout.Stretch, uc.StoryBoard.BackgroundImageLayout);
			}
		}
	}
}
