/*
 * Tests the layer panel, the select-by-location form, the buffer and smooth operations, copying
 * layer data to the clipboard, and the add-in list XML. Layers come from LayerSetPanelLayer with
 * one row per WKT string on a fresh SceneManager. Forms are shown and their controls found by
 * walking the control tree with LayerSetPanelAll. Work is waited on with LayerSetPanelPump, and
 * modal dialogs and message boxes are answered by 50 ms timers. Where a handler awaits, a
 * WinFormsFormContext is installed for the click and the previous context is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The layer panel (ucLayerSet), select by location (frmSelectByLocation) and the add-in list, on a
	/// SceneManager made here: the scene stays behind its licence check, so no SpatialVUScene is made.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class LayerSetPanelTests
	{
		/// <summary>
		/// Each WKT string is parsed into its own row, in order; Description is the key.
		/// </summary>
		private static Layer LayerSetPanelLayer(SceneManager manager, string key, params string[] wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			foreach (string w in wkt) table.Rows.Add(Geometry.Parse(w));
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key };
		}

		/// <summary>
		/// Yields lazily, depth first, each control before its children.
		/// </summary>
		private static IEnumerable<Control> LayerSetPanelAll(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in LayerSetPanelAll(child)) yield return d;
			}
		}

		/// <summary>
		/// Pumps without sleeping and stops silently after ten seconds.
		/// </summary>
		private static void LayerSetPanelPump(Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10)) Application.DoEvents();
		}

		[Fact]
		public void LayerPanelShowsTheLayersOfItsManager()
		{
			var manager = new SceneManager();
			Layer roads = LayerSetPanelLayer(manager, "roads", "POINT(0 0)");
			Layer rivers = LayerSetPanelLayer(manager, "rivers", "POINT(1 1)");
			using (var form = new Form())
			{
				var panel = new ucLayerSet { Dock = DockStyle.Fill };
				form.Controls.Add(panel);
				panel.Manager = manager;
				form.Show();
				Application.DoEvents();

				// Each top-level node's data record is a Layer; non-layer records are dropped by
				// OfType.
				TreeList tree = LayerSetPanelAll(panel).OfType<TreeList>().First();
				var shown = tree.Nodes.Cast<TreeListNode>().Select(n => tree.GetDataRecordByNode(n)).OfType<Layer>().ToList();
				Assert.Contains(roads, shown);
				Assert.Contains(rivers, shown);

				// A layer added to the set appears in the panel.
				Layer wells = LayerSetPanelLayer(manager, "wells", "POINT(2 2)");
				Application.DoEvents();
				shown = tree.Nodes.Cast<TreeListNode>().Select(n => tree.GetDataRecordByNode(n)).OfType<Layer>().ToList();
				Assert.Contains(wells, shown);
			}
		}

		[Fact]
		public void SelectByLocationHighlightsTheInputFeaturesNearTheCheckedLayers()
		{
			var manager = new SceneManager();
			// The scene is unprojected: the typed metres become degrees (about 111 km each).
			Layer wells = LayerSetPanelLayer(manager, "wells", "POINT(0 0)", "POINT(1 1)", "POINT(0.0001 0.0001)");
			// The lease point is about 0.0000707 degrees, or about 7.9 m, from both POINT(0 0) and
			// POINT(0.0001 0.0001). The 20 m typed below is about 0.00018 degrees, so only POINT(1
			// 1) is out of reach.
			LayerSetPanelLayer(manager, "lease", "POINT(0.00005 0.00005)");
			using (var form = new frmSelectByLocation())
			{
				form.Mananger = manager;
				form.SelectedLayer = wells;
				form.Show();
				Application.DoEvents();
				var controls = LayerSetPanelAll(form).ToList();
				TreeList tree = controls.OfType<TreeList>().First();
				foreach (TreeListNode node in tree.Nodes)
					node.Checked = (tree.GetDataRecordByNode(node) as Layer)?.Key == "lease";
				// Without a checked layer the form shows a message box, which would block here.
				Assert.Contains(tree.Nodes.Cast<TreeListNode>(), n => n.Checked);
				var comparison = controls.OfType<ComboBox>().First(c => c.Name == "comparisonBox");
				// Takes the first comparison option that uses a distance.
				comparison.SelectedIndex = comparison.Items.Cast<frmSelectByLocation.ComparisonOption>().ToList().FindIndex(o => o.UsesDistance);
				controls.OfType<NumericUpDown>().First().Value = 20;
				var run = controls.OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Name == "runButton");

				run.PerformClick();
				// The wait ends when the button reads "Go" again and the wells layer has
				// highlights.
				LayerSetPanelPump(() => run.Text == "Go" && wells.HighlightedGeometries().Any());

				var picked = wells.HighlightedGeometries().Select(g => g.ToString()).ToList();
				Assert.Equal(2, picked.Count);
				// The one point with centre X above 0.5 is POINT(1 1), which must not be picked.
				Assert.DoesNotContain(wells.AllGeometries.First(g => g.Bounds().Center().X > 0.5), wells.HighlightedGeometries());
			}
		}

		[Fact]
		public void BufferMakesANewLayerOfDiscsAroundTheFeatures()
		{
			var manager = new SceneManager();
			Layer wells = LayerSetPanelLayer(manager, "wells", "POINT(0 0)", "POINT(1 1)");
			var ops = new LayerOperations { Layer = wells, Manager = manager };
			// The operation form is left open without blocking, so it is found among the open
			// forms.
			ops.NewLayerWithinBufferDistance();
			using (var form = Application.OpenForms.OfType<frmLayerOperations>().Single())
			{
				Application.DoEvents();
				var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				// 1113.2 m in the unprojected scene: 0.01 degrees.
				((NumericUpDown)typeof(frmLayerOperations).GetField("numDistance", flags).GetValue(form)).Value = (decimal)(0.01 * CoordinateTransformation.MetersPerDegree);
				// The new layer passes through its properties dialog, accepted here.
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
					// The handler awaits the buffer work, which is why the context is set first
					// and the set is pumped until the new layer appears.
					typeof(frmLayerOperations).GetMethod("btnOK_Click", flags).Invoke(form, new object[] { form, EventArgs.Empty });
					LayerSetPanelPump(() => manager.LayerSet.Count() > 1);
				}
				finally
				{
					System.Threading.SynchronizationContext.SetSynchronizationContext(context);
					accept.Stop();
				}
			}

			Layer buffered = manager.LayerSet.Single(l => l != wells);
			var discs = buffered.AllGeometries.ToList();
			Assert.Equal(2, discs.Count);
			foreach (Geometry disc in discs)
			{
				BoundingBox b = disc.Bounds();
				// A 0.01 degree radius gives each disc a width and height of 0.02, checked to
				// three decimals.
				Assert.Equal(0.02, b.Width(), 3);
				Assert.Equal(0.02, b.Height(), 3);
			}
		}

		[Fact]
		public void SmoothReplacesTheHighlightedLineWithASmootherOne()
		{
			var manager = new SceneManager();
			Layer roads = LayerSetPanelLayer(manager, "roads", "LINESTRING(0 0,10 10,20 0,30 10)");
			// Only editable, highlighted geometries are smoothed, so both flags are set before the
			// form runs.
			roads.AllowGraphicEditing = true;
			Geometry road = roads.AllGeometries.Single();
			string before = road.ToString();
			road.Highlighted = true;
			// With nothing to smooth the form shows a message box, which would block here.
			Assert.Single(manager.GetHighlightedEditableGeometries());
			using (var form = new frmSmooth { Manager = manager })
			{
				form.Show();
				Application.DoEvents();
				var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				// The handler works on the highlighted line directly; the check compares the
				// line's text before and after.
				typeof(frmSmooth).GetMethod("m_CommandSmooth_Click", flags).Invoke(form, new object[] { form, EventArgs.Empty });
			}
			Assert.NotEqual(before, roads.AllGeometries.Single().ToString());
		}

		[Fact]
		public void LayerDataWithARowWithoutGeometryIsCopiedToTheClipboard()
		{
			var manager = new SceneManager();
			var table = new DataTable("wells");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add(Geometry.Parse("POINT(1 2)"), "north");
			// The second row has no geometry; the copy must still include it.
			table.Rows.Add(DBNull.Value, "unsurveyed");
			Layer wells = new Layer(manager, "wells", manager.LayerSet, true) { Data = table, Description = "wells" };
			var messages = new List<string>();
			using (var form = new Form())
			{
				var panel = new ucLayerSet { Dock = DockStyle.Fill };
				form.Controls.Add(panel);
				panel.Manager = manager;
				form.Show();
				Application.DoEvents();
				panel.SelectedLayer = wells;
				// The handler acts on the panel's selected layer, so the selection is checked
				// first.
				Assert.Same(wells, panel.SelectedLayer);

				// The column chooser is accepted with all columns ticked; the closing message box is closed.
				var answer = new Timer { Interval = 50 };
				answer.Tick += (s, e) =>
				{
					// Only visible forms are handled: the chooser gets OK, and each message box is
					// recorded and closed.
					foreach (var open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
					{
						if (open is frmChooseColumns chooser)
							chooser.DialogResult = DialogResult.OK;
						else if (open.GetType().Name.Contains("MessageBox"))
						{
							messages.Add(open.Text);
							open.Close();
						}
					}
				};
				answer.Start();
				typeof(ucLayerSet).GetMethod("saveLayerDataToClip_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(panel, new object[] { panel, EventArgs.Empty });
				answer.Stop();
			}

			// Exactly one message box was shown, and the clipboard text holds both rows.
			Assert.Single(messages);
			string copied = Clipboard.GetText();
			Assert.Contains("north", copied);
			Assert.Contains("unsurveyed", copied);
		}

		[Fact]
		public void AddinListKeepsWhichAddinsAreEnabled()
		{
			// Mine is left at its default, which reads back as false; the list is keyed by add-in
			// name.
			var entries = new[] { new AddinEntry(new LayerSetPanelAddin("Survey")) { Enabled = true }, new AddinEntry(new LayerSetPanelAddin("Mine")) };
			Dictionary<string, bool> read = AddinEntry.ReadListXml(AddinEntry.GetListXml(entries));
			Assert.True(read["Survey"]);
			Assert.False(read["Mine"]);
			// Truncated XML gives an empty dictionary rather than an exception.
			Assert.Empty(AddinEntry.ReadListXml("<Addins><Addin Name="));
		}

		/// <summary>
		/// Only Name is used by the add-in list; the start-up methods report success and shutting
		/// down does nothing.
		/// </summary>
		private sealed class LayerSetPanelAddin : ISpatialVUAddin
		{
			public LayerSetPanelAddin(string name) { Name = name; }
			public string Name { get; }
			public bool Startup(ISpatialUIHost host) => true;
			public bool AllStartedUp(ISpatialUIHost host) => true;
			public void ShutDown() { }
		}
	}
}
