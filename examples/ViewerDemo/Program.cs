using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Presentation;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU;

namespace ViewerDemo
{
	/// <summary>
	/// Makes a small shapefile (three squares and two points) and a CSV of their names and values,
	/// loads them into a layer of a SceneManager themed by value, puts a SpatialVUScene for that
	/// manager on a form and shows it. The scene is licensed through the product licence: without
	/// one the form shows the refusal. Then it registers the SurfaceIQ add-in (BrireLix.Spatial.SurfaceIQ.dll beside
	/// the demo) under the key the viewer control dxSpatialScene reads, and puts that control on the form to load it;
	/// the control's views are licensed the same way, so without a licence it refuses before any add-in loads.
	/// Usage: ViewerDemo [outputFolder] [--screenshot file.png]
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string dir = args.FirstOrDefault(a => !a.StartsWith("--")) ?? Path.Combine(Path.GetTempPath(), "viewerdemo");
			int s = Array.IndexOf(args, "--screenshot");
			string screenshot = s >= 0 && s + 1 < args.Length ? args[s + 1] : null;
			Directory.CreateDirectory(dir);

			var manager = new SceneManager();
			Layer layer = LoadLayer(manager, MakeData(dir));
			Console.WriteLine($"Layer '{layer.Key}': {layer.RecordCount()} records, bounds {layer.Bounds().Lower} - {layer.Bounds().Upper}");

			Application.EnableVisualStyles();
			var form = new Form { Text = "BrireLix viewer demo", ClientSize = new Size(960, 600) };
			var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			form.Controls.Add(split);
			try
			{
				var scene = new SpatialVUScene { Engine = manager, Dock = DockStyle.Fill };
				split.Panel1.Controls.Add(scene);
				form.Shown += (o, e) => scene.ZoomFit(layer);
			}
			catch (System.ComponentModel.LicenseException ex)
			{
				Console.WriteLine("SpatialVUScene refused: " + ex.Message);
				split.Panel1.Controls.Add(new Label { Text = "SpatialVUScene refused: " + ex.Message, Dock = DockStyle.Fill, Padding = new Padding(12) });
			}
			string addinKey = RegisterSurfaceIQAddin();
			try
			{
				var viewer = new dxSpatialScene { Dock = DockStyle.Fill };
				split.Panel2.Controls.Add(viewer);
				viewer.LoadAddins();
				Console.WriteLine("dxSpatialScene add-ins: " + string.Join(", ", viewer.Addins.Select(a => $"{a.Name} (loaded {a.Loaded})")));
			}
			catch (System.ComponentModel.LicenseException ex)
			{
				Console.WriteLine("dxSpatialScene refused: " + ex.Message + " (no add-in loaded)");
				split.Panel2.Controls.Add(new Label { Text = "dxSpatialScene refused: " + ex.Message + " (no add-in loaded)", Dock = DockStyle.Fill, Padding = new Padding(12) });
			}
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
					form.Close();
				};
			}
			Application.Run(form);
			// The demo leaves no add-in registered behind it.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(addinKey, false);
			return 0;
		}

		/// <summary>
		/// Registers BrireLix.Spatial.SurfaceIQ.dll (beside the demo) as the add-in "SurfaceIQ" under the current user's
		/// SOFTWARE\&lt;CompanyName&gt;\&lt;ProductName&gt;\Addins, value Location, as dxSpatialScene.LoadAddins reads it. The names are
		/// those of the control's assembly; Mono's Control.CompanyName is one fixed name, so there it is read from a plain control.
		/// Returns the add-in's key.
		/// </summary>
		private static string RegisterSurfaceIQAddin()
		{
			Assembly control = typeof(dxSpatialScene).Assembly;
			string company = Type.GetType("Mono.Runtime") != null ? new Control().CompanyName : control.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
			string key = $@"SOFTWARE\{company}\{control.GetCustomAttribute<AssemblyProductAttribute>().Product}\Addins\SurfaceIQ";
			string location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrireLix.Spatial.SurfaceIQ.dll");
			using (var addin = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
				addin.SetValue("Location", location);
			Console.WriteLine($@"Add-in registered: HKCU\{key} Location={location} (exists {File.Exists(location)})");
			return key;
		}

		/// <summary>Writes shapes.shp and shapes.csv (name and value per shape, in shape order); returns the folder.</summary>
		private static string MakeData(string dir)
		{
			var shapes = new Geometry[]
			{
				Square(0, 0, 10), Square(15, 0, 10), Square(7, 15, 10),
				new PointZ(new SPoint3D(2, 30, 0)), new PointZ(new SPoint3D(28, 30, 0)),
			};
			using (var shp = new ShapeFile())
			{
				shp.Create(Path.Combine(dir, "shapes.shp"));
				foreach (Geometry g in shapes) shp.Write(g);
				shp.Close();
			}
			File.WriteAllLines(Path.Combine(dir, "shapes.csv"), new[] { "name,value", "low,2", "middle,12", "high,25", "well A,5", "well B,30" });
			return dir;
		}

		private static Geometry Square(double x, double y, double size)
		{
			return new PolygonZ(new LineStringZ(new[] { new SPoint3D(x, y, 0), new SPoint3D(x + size, y, 0), new SPoint3D(x + size, y + size, 0), new SPoint3D(x, y + size, 0), new SPoint3D(x, y, 0) }));
		}

		/// <summary>Reads the shapefile and CSV into a table with a geometry column and makes it the data of a new layer, coloured by value ranges.</summary>
		private static Layer LoadLayer(SceneManager manager, string dir)
		{
			var table = new DataTable("shapes");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Value", typeof(double));
			string[] csv = File.ReadAllLines(Path.Combine(dir, "shapes.csv"));
			using (var shp = new ShapeFile())
			{
				shp.OpenRead(Path.Combine(dir, "shapes.shp"));
				Geometry g;
				for (int i = 1; (g = shp.ReadNext()) != null; i++)
				{
					string[] f = csv[i].Split(',');
					table.Rows.Add(g, f[0], double.Parse(f[1], CultureInfo.InvariantCulture));
				}
			}
			var layer = new Layer(manager, "shapes", manager.LayerSet, true) { Data = table, Description = "Shapes" };
			layer.ColourColumn = "Value";
			layer.DefaultRenderAttributes = new RenderAttributes(SVUColor.Gray, 6f);
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 0, Colour = SVUColor.Green, Description = "0 - 10" });
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 10, Colour = SVUColor.Orange, Description = "10 - 20" });
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 20, Colour = SVUColor.Red, Description = "20 and more" });
			return layer;
		}
	}
}
