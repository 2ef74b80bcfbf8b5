/*
 * Checks two windows through their private controls. The save panel that LayerLoaderUIMaps gives
 * for the loader splits a saved connection string into server, user and password boxes, and
 * empties the user and password boxes when a connection string without those parts is set. The
 * script window's status caption is expected to go empty when focus moves back to a script that
 * ran without error.
 */
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.Controls.Scripting;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's Oracle save panel (as LayerLoaderUIMaps gives it) and the script window.</summary>
	[Collection("WinForms")]
	public class EditorsAndScriptingTests
	{
		/// <summary>
		/// Reads a private instance field by name; a renamed field makes GetField return null and
		/// the call throw.
		/// </summary>
		private static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		/// <summary>
		/// Texts of the server, user and password boxes, in that order.
		/// </summary>
		private static string[] Boxes(Control panel)
			=> new[] { Field<Control>(panel, "comboBoxServer").Text, Field<Control>(panel, "textBoxUserId").Text, Field<Control>(panel, "textBoxPassword").Text };

		[Fact]
		public void OracleSavePanelReadsServerUserAndPasswordOfEachSavedConnection()
		{
			Layer layer = LayerPropertiesTests.NewLayer(new SceneManager(), "holes");
			var loader = new OracleLayerLoader { Layer = layer, UISaveConnectionString = "Data Source=orcl;User Id=scott;Password=tiger" };
			using (var panel = (Control)LayerLoaderUIMaps.GetSaveUI(loader))
			{
				Assert.Equal(new[] { "orcl", "scott", "tiger" }, Boxes(panel));
				((ILayerLoaderSaveUI)panel).ConnectionString = "Data Source=test";
				// The new connection string has only a data source, so the user and password boxes
				// are expected to be emptied.
				Assert.Equal(new[] { "test", "", "" }, Boxes(panel));
			}
		}

		[Fact]
		public void ScriptWindowClearsTheErrorWhenTheFocusMovesToAScriptThatRanWell()
		{
			var scripts = new ScriptItemList { new ScriptItem { Name = "fine", Script = "var a = 1;" }, new ScriptItem { Name = "broken", Script = "undefinedFunction();" } };
			var executor = new JavaScriptExecutor(new SceneManager());
			// The first script runs without error, while the second throws, so the executor holds
			// results of both kinds.
			executor.Execute(scripts[0]);
			Assert.Throws<ScriptExecutionException>(() => executor.Execute(scripts[1]));
			using (var form = new frmScripts { Scripts = scripts, Languages = new IScriptExecute[] { executor } })
			{
				form.Show();
				Application.DoEvents();
				var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(form, "gridViewScripts");
				// Focus moves to the failing script first, which shows its error, and then back to
				// the one that ran well.
				view.FocusedRowHandle = 1;
				view.FocusedRowHandle = 0;
				Assert.Equal(string.Empty, Field<DevExpress.XtraBars.BarStaticItem>(form, "barStaticItemInfo").Caption);
			}
		}
	}
}
