using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU.Colours;
using DevExpress.XtraTab;
using Xunit;

namespace BrireLix.Tests.SpatialControls7
{
	/// <summary>026's palette window (frmColours over ucColourList): the user's palettes outlive the window through the part's settings.</summary>
	[Collection("WinForms")]
	public class SpatialControls7PaletteTests
	{
		private const BindingFlags SpatialControls7Private = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void PaletteEditedInTheWindowIsThereAgainWhenTheWindowReopens()
		{
			var settings = BrireLix.Spatial.Controls.Properties.Settings.Default;
			string before = settings.LastPaletteSet;
			try
			{
				settings.LastPaletteSet = string.Empty;
				using (var first = new frmColours())
				{
					first.Show();
					var palette = new ColorSet { Name = "Survey" };
					palette.Add(Color.FromArgb(255, 10, 20, 30));
					typeof(frmColours).GetMethod("AddPalette", SpatialControls7Private).Invoke(first, new object[] { palette, "" });
					typeof(frmColours).GetMethod("insertColourToolStripMenuItem_Click", SpatialControls7Private).Invoke(first, new object[] { null, EventArgs.Empty });
					first.Close();
				}
				using (var second = new frmColours())
				{
					second.Show();
					var tabs = (XtraTabControl)typeof(frmColours).GetField("xtraTabPalettes", SpatialControls7Private).GetValue(second);
					XtraTabPage page = tabs.TabPages.Cast<XtraTabPage>().Single(p => p.Text == "Survey");
					Assert.Same(page, tabs.SelectedTabPage);
					Assert.Equal(new[] { Color.FromArgb(255, 10, 20, 30).ToArgb(), Color.White.ToArgb() }, second.CurrentList.Colors.Select(c => c.ToArgb()));
					second.Close();
				}
			}
			finally
			{
				settings.LastPaletteSet = before;
				settings.Save();
			}
		}
	}
}
