using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;

namespace QueryBuilderDemo
{
	/// <summary>
	/// Makes a SQLite file with two tables (parcel, owner), loads its schema through the SQL engine, puts a
	/// QueryBuilder on a form with the file as its data source and gives it a SELECT that joins, filters and
	/// orders: the builder lays it out on its design surface and grid. With --screenshot the form is saved as a
	/// picture, the query is run through the builder's result window, its rows are printed and the program ends.
	/// Usage: QueryBuilderDemo [outputFolder] [--screenshot file.png]
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string dir = args.FirstOrDefault(a => !a.StartsWith("--")) ?? Path.Combine(Path.GetTempPath(), "querybuilderdemo");
			int s = Array.IndexOf(args, "--screenshot");
			string screenshot = s >= 0 && s + 1 < args.Length ? args[s + 1] : null;
			Directory.CreateDirectory(dir);

			string cs = "Data Source=" + MakeData(Path.Combine(dir, "survey.db"));
			SQLSource source = DBLoader.List[Constants.Sqlite].Load(cs, "survey", string.Empty);
			// SQLite's single database is left unnamed so that tables are referenced by their own names.
			source.Databases[0].Name = string.Empty;

			Application.EnableVisualStyles();
			var form = new Form { Text = "BrireLix query builder demo", ClientSize = new Size(1000, 700) };
			var builder = new QueryBuilder { Dock = DockStyle.Fill };
			form.Controls.Add(builder);
			builder.SourceTree.AddSource(source);
			builder.SQL = "select parcel.name, parcel.area, owner.owner from parcel inner join owner on parcel.id = owner.pid " +
				"where parcel.area > 5 order by parcel.name desc";
			Console.WriteLine("Tables on the design surface: " + string.Join(", ", builder.DesignSurface.Tables.Select(t => t.Table.Name)));
			Console.WriteLine(builder.SQL);

			if (screenshot != null)
			{
				form.Shown += (o, e) =>
				{
					System.Threading.Thread.Sleep(500);
					form.Refresh();
					Application.DoEvents();
					Rectangle r = form.RectangleToScreen(form.ClientRectangle);
					using (var bm = new Bitmap(r.Width, r.Height))
					{
						using (Graphics g = Graphics.FromImage(bm)) g.CopyFromScreen(r.Location, System.Drawing.Point.Empty, r.Size);
						bm.Save(screenshot);
					}
					Console.WriteLine("Screenshot " + screenshot);
					Application.Idle += PrintAndCloseResults;
					builder.ExecuteQuery(null, 100);
					form.Close();
				};
			}
			Application.Run(form);
			return 0;
		}

		/// <summary>Prints the rows of the builder's result window once it shows them, then closes it.</summary>
		private static void PrintAndCloseResults(object sender, EventArgs e)
		{
			frmBrowseData results = Application.OpenForms.OfType<frmBrowseData>().FirstOrDefault();
			if (results == null)
				return;
			Application.Idle -= PrintAndCloseResults;
			if (results.Data != null)
				foreach (DataRow row in results.Data.Rows)
					Console.WriteLine(string.Join(" | ", row.ItemArray));
			results.Close();
		}

		/// <summary>Writes the SQLite file afresh: parcels (id, name, area) and their owners (pid, owner).</summary>
		private static string MakeData(string file)
		{
			File.Delete(file);
			IDBDataQuery q = ValueQueries.List[Constants.Sqlite];
			string cs = "Data Source=" + file;
			q.ExecuteNonQuery(cs, "CREATE TABLE parcel (id INTEGER PRIMARY KEY, name TEXT, area REAL)");
			q.ExecuteNonQuery(cs, "CREATE TABLE owner (pid INTEGER, owner TEXT)");
			q.ExecuteNonQuery(cs, "INSERT INTO parcel (name, area) VALUES ('north', 12.5), ('south', 7.25), ('east', 3.0)");
			q.ExecuteNonQuery(cs, "INSERT INTO owner VALUES (1, 'Ann'), (2, 'Bob'), (3, 'Cy')");
			return file;
		}
	}
}
