using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.About;
using BrireLix.Spatial.SqlServer;
using RoutingDBControls;

namespace RoutingDemo
{
	/// <summary>
	/// Puts the routing shell on a form as a host program does and shows it. The shell's About box
	/// shows the router's licence status (printed and closed here). The example then opens each screen, gives the routing screen a two-road network and two
	/// points, and routes to a table: the router refuses (no licence) and the screen shows why in the
	/// status bar.
	/// Usage: RoutingDemo [--screenshot file.png]
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			int s = Array.IndexOf(args, "--screenshot");
			string screenshot = s >= 0 && s + 1 < args.Length ? args[s + 1] : null;

			Application.EnableVisualStyles();
			var form = new Form { Text = "BrireLix routing demo", ClientSize = new Size(1100, 700) };
			var modes = new Queue<ucRoutingPresentation.Mode>(Enum.GetValues(typeof(ucRoutingPresentation.Mode)).Cast<ucRoutingPresentation.Mode>()
				.Where(m => m != ucRoutingPresentation.Mode.None));
			int step = 0, refused = 0;
			ucRoutingPresentation shell = null;
			// the About box (at start, the licence refusal) is closed by its own timer: a timer's tick is not
			// raised again while its handler is inside the dialog
			var closer = new Timer { Interval = 300 };
			closer.Tick += (o, e) =>
			{
				var about = Application.OpenForms.OfType<frmAbout>().FirstOrDefault();
				if (about != null)
				{
					Console.WriteLine("About box: " + about.StatusText.Replace("\r\n", " / "));
					about.Close();
				}
			};
			closer.Start();
			var timer = new Timer { Interval = 300 };
			timer.Tick += (o, e) =>
			{
				if (shell == null || !shell.Enabled || Application.OpenForms.Count > 1) return;
				if (step++ == 0)
				{
					// the ribbon's About button: the licence status of the router
					try { shell.ShowAbout(); }
					catch (Exception x) { Console.WriteLine("About box did not open: " + x.Message); }
					return;
				}
				if (modes.Count > 0)
				{
					var mode = modes.Dequeue();
					shell.CurrentMode = mode;
					var screen = Descendants(shell).OfType<IRoutingControl>().FirstOrDefault();
					Console.WriteLine($"Screen {mode}: " + (screen == null ? "(not built)" : screen.GetType().Name + " '" + screen.Heading + "'"));
				}
				else if (step == 100)
				{
					shell.CurrentMode = ucRoutingPresentation.Mode.Route;
					// a small network: a west-east road and a road north from its middle; route from its west end to a table of points
					var router = shell.Router;
					router.Add("W", 0, 100); router.Add("C", 100, 100); router.Add("E", 200, 100); router.Add("N", 100, 200);
					foreach (var road in new[] { "W C", "C E", "C N" })
					{
						var ends = road.Split(' ');
						router.Add(ends[0], ends[1], 100, 10, "Road");
						router.Add(ends[1], ends[0], 100, 10, "Road");
					}
					shell.RoutingControl.SetNextCoordinate(new SPoint3D(0, 100, 0));
					shell.RoutingControl.SetNextCoordinate(new SPoint3D(200, 100, 0));
					var points = new DataTable("points");
					points.Columns.Add("Id", typeof(string));
					points.Columns.Add("Shape", typeof(Geometry));
					points.Rows.Add("A", new PointZ(new SPoint3D(100, 200, 0)));
					shell.BulkRoute(false, true, true, points, true, false);
				}
				else if (refused == 0 && (step > 100 && shell.RoutingControl.GetStatusText().Length > 0 && shell.RoutingControl.GetProgress() == 0 || step > 140))
				{
					Console.WriteLine("Routing: " + shell.RoutingControl.GetStatusText());
					refused = step;
				}
				else if (refused > 0 && step > refused + 2)
				{
					// the shell's status bar has shown the screen's status by now
					timer.Stop();
					closer.Stop();
					if (screenshot != null) Screenshot(form, screenshot);
					form.Close();
				}
				else if (modes.Count == 0 && step < 100) step = 99;
			};
			// started first: the shell may check the licence (and show its About box) as it is created
			timer.Start();
			shell = new ucRoutingPresentation { Dock = DockStyle.Fill };
			form.Controls.Add(shell);
			Application.Run(form);
			return 0;
		}

		static IEnumerable<Control> Descendants(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in Descendants(child)) yield return d;
			}
		}

		static void Screenshot(Form form, string file)
		{
			form.Refresh();
			Application.DoEvents();
			Rectangle r = form.RectangleToScreen(form.ClientRectangle);
			using (var bm = new Bitmap(r.Width, r.Height))
			{
				using (Graphics g = Graphics.FromImage(bm)) g.CopyFromScreen(r.Location, System.Drawing.Point.Empty, r.Size);
				bm.Save(file);
			}
			Console.WriteLine("Screenshot " + file);
		}
	}
}
