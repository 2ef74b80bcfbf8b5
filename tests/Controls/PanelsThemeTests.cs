using System.Data;
using System.Linq;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The layer panel's theme helper, begun behind the scene licence check: a layer of a SceneManager
	/// made here gets its number-to-colour ranges from a column's values.
	/// </summary>
	public class PanelsThemeTests
	{
		[Fact]
		public void BestFitColoursFillTheNumberThemeWithRisingRanges()
		{
			var manager = new SceneManager();
			var table = new DataTable("grades");
			table.Columns.Add("Grade", typeof(double));
			for (int i = 0; i <= 100; i++)
				table.Rows.Add((double)i);
			var layer = new Layer(manager, "grades", manager.LayerSet, true) { Data = table };
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = -1, Colour = SVUColor.Black });

			// Scripts name the row by a hidden string of 031 (StringTable.apa(-488139289)), which stands as its marker.
			string row = "_" + unchecked((uint)-488139289);
			ThemeHelpers.SetBestFitColors(layer, row + "[\"Grade\"]", 5);

			var items = layer.NumberColourMapper.Items.ToList();
			// The old entry is replaced; breaks rise from the low end, coloured from light green towards red.
			Assert.True(items.Count >= 3, "ranges: " + items.Count);
			Assert.DoesNotContain(items, t => t.NumberMapped == -1);
			Assert.Equal(0, items[0].NumberMapped);
			for (int i = 1; i < items.Count; i++)
				Assert.True(items[i].NumberMapped > items[i - 1].NumberMapped);
			Assert.Equal(SVUColor.LightGreen.ToArgb(), items[0].Colour.ToArgb());
			Assert.True(items[items.Count - 1].Colour.R > items[0].Colour.R);
			Assert.All(items, t => Assert.Equal(t.NumberMapped, System.Math.Round(t.NumberMapped.Value)));
		}
	}
}
