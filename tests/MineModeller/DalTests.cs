using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerDAL;
using Xunit;

namespace BrireLix.Tests.MineModeller
{
	/// <summary>The Mine Modeller's data access layer (025) as the program joins it.</summary>
	[Collection("WinForms")]
	public class DalTests
	{
		/// <summary>The Oracle insert that Update sends for a table with a database-made key (peg jobs): every placeholder it
		/// names is a parameter of the command.</summary>
		[Fact]
		public void OracleInsertBindsEveryPlaceholderItNames()
		{
			var insert = OracleDataAccess.BuildInsertCmd(new MineModellerData().PegJob);
			var names = insert.Parameters.Select(p => p.ParameterName.ToUpperInvariant()).ToList();
			foreach (Match placeholder in Regex.Matches(insert.CommandText, @":\w+"))
				Assert.Contains(placeholder.Value.ToUpperInvariant(), names);
		}

		/// <summary>The SQLite panel's create button, its file dialog cancelled: no database is made on the file entered before.</summary>
		[Fact]
		public void CancellingTheCreateDialogCreatesNoDatabase()
		{
			string file = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N") + ".sqlite");
			var dal = new SQLiteDataAccess { ConnectionString = "Data Source=file=" + file };
			var cancel = new Timer { Interval = 100 };
			cancel.Tick += (s, e) =>
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) dialog.Close();
			};
			using (var panel = (ucSQLiteUI)dal.GetUI())
			{
				cancel.Start();
				try { typeof(ucSQLiteUI).GetMethod("btnMigrate_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(panel, new object[] { panel, EventArgs.Empty }); }
				finally { cancel.Dispose(); }
			}
			Assert.False(File.Exists(file));
		}
	}
}
