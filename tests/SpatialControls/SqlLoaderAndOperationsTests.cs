/*
 * Checks the SQL Server save panel from LayerLoaderUIMaps.GetSaveUI and the frmLayerOperations
 * window that LayerOperations opens. The save panel rewrites the loader's UISaveConnectionString
 * as soon as it is built, and again on each checkbox change. Each operation test opens the window
 * through a LayerOperations call. It then hands the window to SqlLoaderAndOperationsRun, which
 * fills the fields, presses OK and pumps messages until a condition holds. Meanwhile, timers
 * answer the dialogs that appear.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's SQL Server save panel (as LayerLoaderUIMaps gives it) and the layer operations window (as the layer menu starts it).</summary>
	[Collection("WinForms")]
	public class SqlLoaderAndOperationsTests
	{
		private static T Field<T>(object owner, string name) => LayerPropertiesTests.Field<T>(owner, name);

		[Fact]
		public void SqlSavePanelHandsTheLoaderTheStoredIntegratedLoginAndTrust()
		{
			var manager = new SceneManager();
			var loader = new SqlLayerLoader { Layer = LayerPropertiesTests.NewLayer(manager, "pits") };
			loader.UISaveConnectionString = "server=gis;database=mine;Integrated Security=SSPI;TrustServerCertificate=true";
			using (var panel = (Control)LayerLoaderUIMaps.GetSaveUI(loader))
			{
				// Every edit reaches the loader at once, Save or not.
				Assert.Equal("server=gis;database=mine;integrated security=true;TrustServerCertificate=true", loader.UISaveConnectionString);
				// Clearing this box drops the TrustServerCertificate key; SSPI was already stored
				// as integrated security=true when the panel was built.
				Field<CheckBox>(panel, "chkTrustServerCertificate").Checked = false;
				Assert.Equal("server=gis;database=mine;integrated security=true", loader.UISaveConnectionString);
			}
		}

		/// <summary>Runs the operation window's OK as the user does, accepting the new layer's properties dialog.</summary>
		private static void SqlLoaderAndOperationsRun(Action<frmLayerOperations> fill, Func<bool> done)
		{
			// The window was opened by the LayerOperations call before this helper runs; Single
			// checks that only one is open, and using disposes it at the end.
			using (var form = Application.OpenForms.OfType<frmLayerOperations>().Single())
			{
				Application.DoEvents();
				fill(form);
				// Each tick accepts any open layer properties dialog, so the operation can finish
				// making its new layer.
				var accept = new Timer { Interval = 50 };
				accept.Tick += (s, e) =>
				{
					foreach (var dialog in Application.OpenForms.OfType<frmLayerProperties>().ToList())
						dialog.DialogResult = DialogResult.OK;
				};
				accept.Start();
				// btnOK_Click runs with a WinFormsFormContext for this form as the thread's
				// synchronization context; the earlier context is kept and put back in finally.
				var context = System.Threading.SynchronizationContext.Current;
				System.Threading.SynchronizationContext.SetSynchronizationContext(new WinFormsFormContext(form));
				try
				{
					typeof(frmLayerOperations).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
					// Pumps messages until done returns true or 10 seconds pass; the caller's
					// assertions then check the outcome.
					var watch = Stopwatch.StartNew();
					while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10)) Application.DoEvents();
				}
				finally
				{
					System.Threading.SynchronizationContext.SetSynchronizationContext(context);
					accept.Stop();
				}
			}
		}

		[Fact]
		public void ScriptOnTheSelectionMakesALayerOfUnselectedCopies()
		{
			var manager = new SceneManager();
			Layer holes = LayerPropertiesTests.NewLayer(manager, "holes");
			// The first geometry is highlighted, so with chkSelected checked the script runs on it
			// alone.
			Geometry picked = holes.AllGeometries.First();
			picked.Highlighted = true;
			// Opens the operations window for holes, which the helper then finds in OpenForms.
			new LayerOperations { Layer = holes, Manager = manager }.NewLayerFromOperation();
			SqlLoaderAndOperationsRun(form =>
			{
				form.OperationScript = "var grade = 1;";
				Field<CheckBox>(form, "chkSelected").Checked = true;
			}, () => manager.LayerSet.Count() > 1);

			// The new layer holds one geometry, a copy rather than the picked object, and the copy
			// is not highlighted.
			Geometry made = manager.LayerSet.Single(l => l != holes).AllGeometries.Single();
			Assert.NotSame(picked, made);
			Assert.False(made.Highlighted);
		}

		[Fact]
		public void ContoursFromAboveTheirEndAreRefused()
		{
			var manager = new SceneManager();
			Layer holes = LayerPropertiesTests.NewLayer(manager, "holes");
			new LayerOperations { Layer = holes, Manager = manager }.ContourAVariable();
			string message = null;
			// A second timer reads and closes the message box, and the wait condition below ends
			// once its text has been read.
			var reader = new Timer { Interval = 100 };
			reader.Tick += (s, e) =>
			{
				// Mono's message box keeps its text in a private field.
				var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				message = (string)box?.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) ?? message;
				box?.Close();
			};
			reader.Start();
			try
			{
				SqlLoaderAndOperationsRun(form =>
				{
					// From 8 to 2 with interval 1 runs downward, so no contour level lies in range
					// and the window reports it without making a layer.
					Field<ComboBox>(form, "cbContourVariable").Text = "Row[\"Grade\"]";
					Field<NumericUpDown>(form, "numContourFrom").Value = 8;
					Field<NumericUpDown>(form, "numContourTo").Value = 2;
					Field<NumericUpDown>(form, "numContourInterval").Value = 1;
				}, () => message != null || manager.LayerSet.Count() > 1);
			}
			finally
			{
				reader.Dispose();
			}
			// Only holes is left, so the refused run added no layer.
			Assert.Single(manager.LayerSet);
			Assert.Contains("No contours", message);
		}
	}
}
