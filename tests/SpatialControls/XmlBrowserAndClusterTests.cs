using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.Controls.Xml;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's XML browser window loading one file after another, and the auto cluster and circle windows as their
	/// commands open them on a SceneManager and layers made here.
	/// </summary>
	[Collection("WinForms")]
	public class XmlBrowserAndClusterTests
	{
		private static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		/// <summary>Opens the auto cluster window with its command, picks the layer and the cluster column, runs Count at two
		/// features a cluster and answers the message boxes.</summary>
		private static void ClusterByCount(SceneManager manager, Layer layer, DataColumn clusterColumn)
		{
			var closer = new Timer { Interval = 50 };
			closer.Tick += (s, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.Close();
			};
			closer.Start();
			new AutoClusterCommand { Manager = manager };
			using (frmAutoCluster form = Application.OpenForms.OfType<frmAutoCluster>().Single())
			{
				form.SelectedLayer = layer;
				Field<ComboBox>(form, "cbField").SelectedItem = clusterColumn;
				Field<ComboBox>(form, "cbAggregation").SelectedIndex = 1;
				form.AggregationLimit = 2;
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<Control>(form, "cmdCompute"), new object[] { EventArgs.Empty });
				Application.DoEvents();
			}
			closer.Dispose();
		}

		private static Layer WellsLayer(SceneManager manager)
		{
			var table = new DataTable("wells");
			table.Columns.Add("Shape", typeof(Geometry));
			foreach (string w in new[] { "POINT(0 0)", "POINT(10 10)", "POINT(0.01 0)", "POINT(10.01 10)" }) table.Rows.Add(Geometry.Parse(w));
			return new Layer(manager, "wells", manager.LayerSet, true) { Data = table, Description = "wells", AllowGraphicEditing = true };
		}

		/// <summary>A layer with no numeric column (the cluster column is text, as the window adds it): Count needs no
		/// aggregate field, and the features get their clusters.</summary>
		[Fact]
		public void CountClustersALayerWithoutANumericColumn()
		{
			var manager = new SceneManager();
			Layer wells = WellsLayer(manager);
			var table = (DataTable)wells.Data;
			ClusterByCount(manager, wells, table.Columns.Add("Cluster", typeof(string)));

			object[] clusters = table.Rows.Cast<DataRow>().Select(r => r["Cluster"]).ToArray();
			Assert.DoesNotContain(DBNull.Value, clusters);
			Assert.Equal(clusters[0], clusters[2]);
			Assert.NotEqual(clusters[0], clusters[1]);
		}

		/// <summary>A date column chosen as the cluster column cannot take the numbers: the run fails, and the table answers
		/// its change events again afterwards.</summary>
		[Fact]
		public void AFailedClusterWriteLeavesTheTableAnsweringEvents()
		{
			var manager = new SceneManager();
			Layer wells = WellsLayer(manager);
			var table = (DataTable)wells.Data;
			table.Columns.Add("Depth", typeof(double));
			ClusterByCount(manager, wells, table.Columns.Add("Surveyed", typeof(DateTime)));

			Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal(DBNull.Value, r["Surveyed"]));
			Assert.True(table.RespondToEvents());
		}

		/// <summary>A small file opened, then a large one before the first is loaded: the browser is enabled only with the
		/// large file wholly loaded.</summary>
		[Fact]
		public void TheBrowserShowsOnlyTheWholeDocumentOfTheFileOpenedLast()
		{
			string small = Path.GetTempFileName(), large = Path.GetTempFileName();
			var context = System.Threading.SynchronizationContext.Current;
			try
			{
				File.WriteAllText(small, "<holes><hole/><hole/></holes>");
				var xml = new StringBuilder("<pits>");
				for (int i = 0; i < 10000; i++) xml.Append("<pit/>");
				File.WriteAllText(large, xml.Append("</pits>").ToString());
				using (var form = new frmXmlBrowser())
				{
					form.Show();
					// The workers' completions come back to this thread, in order, as the window's own would.
					System.Threading.SynchronizationContext.SetSynchronizationContext(new WinFormsFormContext(form));
					ucXmlBrowser browser = form.Controls.OfType<ucXmlBrowser>().Single();
					form.OpenFile(small);
					form.OpenFile(large);
					var watch = System.Diagnostics.Stopwatch.StartNew();
					while (!browser.Enabled && watch.Elapsed < TimeSpan.FromSeconds(30))
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(5);
					}
					Assert.Equal("pits", form.Doc.Root.Name);
					Assert.Equal(10000, form.Doc.Root.Children.Count);
				}
			}
			finally
			{
				System.Threading.SynchronizationContext.SetSynchronizationContext(context);
				File.Delete(small);
				File.Delete(large);
			}
		}

		/// <summary>A radius typed in the circle window, as its command opens it with Draw on, then Lock ticked: the running
		/// circle command takes the typed radius.</summary>
		[Fact]
		public void TickingLockGivesTheCommandTheTypedRadius()
		{
			var settings = BrireLix.Spatial.Controls.Properties.Settings.Default;
			double keptRadius = settings.LastCircleRadius;
			int keptType = settings.LastCircleType;
			var manager = new SceneManager();
			manager.CurrentCommand = new ShowDrawCircleCommand();
			frmAddCircle form = Application.OpenForms.OfType<frmAddCircle>().Single();
			try
			{
				Field<CheckBox>(form, "chkDraw").Checked = true;
				Field<TextBox>(form, "txtRadius").Text = "30";
				Field<CheckBox>(form, "chkLockRadius").Checked = true;
				// The window shows the running command's radius as the mouse moves.
				manager.RaiseMouseMove(manager, new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
				Assert.Equal("30.00", Field<TextBox>(form, "txtRadius").Text);
			}
			finally
			{
				form.Close();
				form.Dispose();
				settings.LastCircleRadius = keptRadius;
				settings.LastCircleType = keptType;
			}
		}
	}
}
