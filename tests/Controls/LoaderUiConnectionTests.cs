using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.UserControls;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>The loader UIs' connection panels: a connection string read into the fields and written back from them.</summary>
	[Collection("PanelsWinForms")]
	public class LoaderUiConnectionTests
	{
		private static T LoaderUiField<T>(object control, string name) =>
			(T)control.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);

		[Fact]
		public void SqlConnectionPanelReadsAndWritesItsConnectionString()
		{
			using (var ui = new ucSqlConnection())
			{
				ui.ConnectionString = "Server=db1;\r\nDatabase=Maps;User Id=bob;Password=pw;TrustServerCertificate=True";
				Assert.Equal("server=db1;database=Maps;user id=bob;Password=pw;trustservercertificate=true", ui.ConnectionString);
				Assert.True(LoaderUiField<TextBox>(ui, "txtUsername").Enabled);

				// Integrated login drops the user and password and locks their fields; fields the text does not name keep their values.
				ui.ConnectionString = "server=db2;integrated security=TRUE";
				Assert.Equal("server=db2;database=Maps;integrated security=true;trustservercertificate=true", ui.ConnectionString);
				Assert.False(LoaderUiField<TextBox>(ui, "txtUsername").Enabled);

				// An empty text starts a new connection on the local server; a pair without a value is skipped.
				ui.ConnectionString = "";
				Assert.StartsWith("server=(local);database=Maps;integrated security=true", ui.ConnectionString);
				ui.ConnectionString = "server=db3;database=";
				Assert.Equal("server=db3;database=Maps;user id=bob;Password=pw;trustservercertificate=true", ui.ConnectionString);
			}
		}

		[Fact]
		public void SqliteConnectionPanelKeepsTheDatabasePath()
		{
			using (var ui = new ucSqliteConnection())
			{
				ui.ConnectionString = "Data Source=file:///tmp/survey.db;Version=3";
				Assert.Equal("/tmp/survey.db", ui.DatabasePath);
				Assert.Equal("data source=file:///tmp/survey.db", ui.ConnectionString);
			}
		}
	}
}
