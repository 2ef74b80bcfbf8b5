using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's clip (LayerOperations.ClipLayer, as the layer panel's menu starts it) on a SceneManager made here: the scene stays
	/// behind its licence check, so no SpatialVUScene is made and the operations window has no owner.
	/// </summary>
	[Collection("WinForms")]
	public class ControlsClipTests
	{
		private static Layer NewLayer(SceneManager manager, string key, params string[] wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Name", typeof(string));
			for (int i = 0; i < wkt.Length; i++) table.Rows.Add(Geometry.Parse(wkt[i]), key + i);
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key };
		}


		[Fact]
		public void ClipKeepsOnlyThePartsOfTheLayerInsideTheHighlightedPolygon()
		{
			var manager = new SceneManager();
			Layer roads = NewLayer(manager, "roads", "LINESTRING(0 0,20 0)", "LINESTRING(30 30,40 30)");
			Layer zone = NewLayer(manager, "zone", "POLYGON((-1 -1,10 -1,10 1,-1 1,-1 -1))");
			zone.AllGeometries.Single().Highlighted = true;

			new LayerOperations { Layer = roads, Manager = manager }.ClipLayer();
			using (var form = Application.OpenForms.OfType<frmLayerOperations>().Single())
			{
				Application.DoEvents();
				var flags = BindingFlags.Instance | BindingFlags.NonPublic;
				// The one highlighted geometry is offered as the clip shape; the user takes it from the text box's menu.
				typeof(frmLayerOperations).GetMethod("useSelectedGeometryToolStripMenuItem_Click", flags).Invoke(form, new object[] { form, EventArgs.Empty });
				Assert.Contains("POLYGON", ((Control)typeof(frmLayerOperations).GetField("txtClipGeo", flags).GetValue(form)).Text.ToUpperInvariant());
				var accept = new Timer { Interval = 50 };
				accept.Tick += (s, e) =>
				{
					foreach (var dialog in Application.OpenForms.OfType<frmLayerProperties>().ToList())
						dialog.DialogResult = DialogResult.OK;
				};
				accept.Start();
				var context = System.Threading.SynchronizationContext.Current;
				System.Threading.SynchronizationContext.SetSynchronizationContext(new WinFormsFormContext(form));
				try
				{
					typeof(frmLayerOperations).GetMethod("btnOK_Click", flags).Invoke(form, new object[] { form, EventArgs.Empty });
					var watch = Stopwatch.StartNew();
					while (manager.LayerSet.Count() < 3 && watch.Elapsed < TimeSpan.FromSeconds(10)) Application.DoEvents();
				}
				finally
				{
					System.Threading.SynchronizationContext.SetSynchronizationContext(context);
					accept.Stop();
				}
			}

			Layer clipped = manager.LayerSet.Single(l => l != roads && l != zone);
			// The road crossing the zone is cut at its edge; the one outside is dropped.
			Geometry part = clipped.AllGeometries.Single();
			Assert.Equal(10, part.Length(), 6);
			Assert.Equal(0, part.Bounds().Lower.X, 6);
			Assert.Equal(10, part.Bounds().Upper.X, 6);
		}
	}
}
