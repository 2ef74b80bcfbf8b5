/*
 * Checks that a palette added and edited in one frmColours window comes back in a second window
 * opened after the first is closed, with its colours and as the selected tab. The palettes go
 * through the LastPaletteSet user setting. That setting is cleared first so the run starts empty,
 * then put back and saved in finally so the user's palettes stay as they were.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU.Colours;
using DevExpress.XtraTab;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's palette window (frmColours over ucColourList): the user's palettes outlive the window through the part's settings.</summary>
	[Collection("WinForms")]
	public class PaletteTests
	{
		private const BindingFlags NonPublicInstance = BindingFlags.Instance | BindingFlags.NonPublic;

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
					// Both private members are called by reflection as the form would call them;
					// the assertion below shows the insert adds White after the palette's own
					// colour.
					typeof(frmColours).GetMethod("AddPalette", NonPublicInstance).Invoke(first, new object[] { palette, "" });
					typeof(frmColours).GetMethod("insertColourToolStripMenuItem_Click", NonPublicInstance).Invoke(first, new object[] { null, EventArgs.Empty });
					first.Close();
				}
				using (var second = new frmColours())
				{
					second.Show();
					var tabs = (XtraTabControl)typeof(frmColours).GetField("xtraTabPalettes", NonPublicInstance).GetValue(second);
					XtraTabPage page = tabs.TabPages.Cast<XtraTabPage>().Single(p => p.Text == "Survey");
					// The reopened window selects the Survey tab; colours are compared as ARGB
					// ints because Color equality also compares whether a colour is named, and
					// Color.White is named.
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
