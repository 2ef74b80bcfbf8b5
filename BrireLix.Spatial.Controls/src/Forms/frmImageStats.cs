// The statistics window the image loader panel (ImageFileLayerLoaderUICtl) opens for one image file:
// per band the least, greatest and mean value and the standard deviation, from the loader's histogram.
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.LayerLoaders;

namespace BrireLix.Spatial.Controls.Forms
{
	public class frmImageStats : Form
	{
		private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		private ImageFileLayerLoader.InfoRecord infoRecord;

		public frmImageStats()
		{
			Text = "Image statistics";
			Size = new Size(460, 260);
			foreach (string c in new[] { "Band", "Min", "Max", "Mean", "StdDev" }) grid.Columns.Add(c, c);
			Controls.Add(grid);
		}

		public ImageFileLayerLoader.InfoRecord InfoRecord
		{
			get => infoRecord;
			set
			{
				infoRecord = value;
				grid.Rows.Clear();
				if (value == null) return;
				Text = "Image statistics - " + System.IO.Path.GetFileName(value.Path);
				for (int band = 0; band < value.Bands; band++)
				{
					value.Histogram(band, out double min, out double max, out double mean, out double stdDev, false, 256);
					grid.Rows.Add(band + 1, min, max, mean, stdDev);
				}
			}
		}
	}
}
