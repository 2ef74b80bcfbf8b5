using System.Collections.Specialized;
using BrireLix.Spatial.Controls;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The projection panel (026 ucProjection, which the scene settings panel and frmChooseProjection host): text given to
	/// it is matched by coordinate-system name against the saved systems, and the matching entry brings its SRID along.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class PanelsPropsProjectionTests
	{
		private const string PanelsPropsWgs84 =
			"GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",\"7030\"]],AUTHORITY[\"EPSG\",\"6326\"]]," +
			"PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",\"8901\"]],UNIT[\"degree\",0.0174532925199433,AUTHORITY[\"EPSG\",\"9122\"]],AUTHORITY[\"EPSG\",\"4326\"]]";

		[Fact]
		public void ProjectionPanelPicksTheSavedSystemOfTheGivenTextAndKeepsItForUnreadableText()
		{
			var saved = BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs;
			var kept = new string[saved?.Count ?? 0];
			saved?.CopyTo(kept, 0);
			BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs = new StringCollection { "4326;" + PanelsPropsWgs84 };
			try
			{
				using (var panel = new ucProjection())
				{
					panel.ProjectionWKT = PanelsPropsWgs84;
					Assert.Equal(4326, panel.SelectedSRID);
					Assert.Equal(4326, panel.SRID);
					Assert.Equal(PanelsPropsWgs84.Replace(" ", ""), panel.ProjectionWKT);
					Assert.True(panel.ValidateProjection());

					// Text that names no coordinate system is kept as typed, without spaces; the selection stays.
					panel.ProjectionWKT = "not a projection";
					Assert.Equal("notaprojection", panel.ProjectionWKT);
					Assert.Equal(4326, panel.SelectedSRID);
				}
			}
			finally
			{
				var restored = new StringCollection();
				restored.AddRange(kept);
				BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs = restored;
			}
		}
	}
}
