using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Reporting;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BrickExporters;
using DevExpress.XtraReports.UI;
using Xunit;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// The print template's north arrow as the printing system draws it: its brick's exporter (named by the brick's
	/// BrickExporter attribute) turns the arrow's picture by the rotation of the scene picture the arrow names.
	/// </summary>
	[Collection("WinForms")]
	public class ReportingNorthArrowTests
	{
		[Fact]
		public void NorthArrowIsDrawnTurnedByItsScenesRotation()
		{
			var report = new XtraReport();
			var detail = report.Bands.OfType<DetailBand>().First();
			var scene = new Scene { Name = "planView", ViewRotation = 90 };
			var up = new Bitmap(20, 20);
			using (Graphics g = Graphics.FromImage(up))
			{
				g.FillRectangle(Brushes.Red, 0, 0, 20, 10);
				g.FillRectangle(Brushes.Blue, 0, 10, 20, 10);
			}
			detail.Controls.AddRange(new XRControl[] { scene, new NorthArrow { Name = "arrow", SceneName = "planView", Symbol = ' ' } });
			// The template as the designer opens it.
			var layout = new System.IO.MemoryStream();
			report.SaveLayout(layout);
			layout.Position = 0;
			var opened = new XtraReport();
			opened.LoadLayout(layout);
			NorthArrow arrow = opened.AllControls<NorthArrow>().Single();
			arrow.Image = up;

			var brick = new NorthArrowBrick(arrow);
			Type exporterType = ((BrickExporterAttribute)Attribute.GetCustomAttribute(typeof(NorthArrowBrick), typeof(BrickExporterAttribute))).ExporterType;
			var saved = Scene.SceneManager;
			Scene.SceneManager = new BrireLix.Spatial.VU.SceneManager();
			// The exporter's font (NorthArrow_Polk.ttf) is not shipped: the box that says so is closed as it shows.
			var close = new Timer { Interval = 100 };
			close.Tick += (s, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
					box.Close();
			};
			close.Start();
			try
			{
				var exporter = (BrickExporter)Activator.CreateInstance(exporterType);
				close.Stop();
				exporter.Brick = brick;
				using (var page = new Bitmap(20, 20))
				{
					using (Graphics g = Graphics.FromImage(page))
					{
						g.Clear(Color.White);
						exporter.Draw(g, new RectangleF(0, 0, 20, 20));
					}
					// Turned a quarter clockwise: north (red) points right.
					Assert.Equal(Color.Red.ToArgb(), page.GetPixel(16, 10).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(3, 10).ToArgb());
				}
			}
			finally
			{
				close.Dispose();
				Scene.SceneManager = saved;
			}
		}
	}
}
