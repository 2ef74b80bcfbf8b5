// The colour picker frmColorPicker hosts, which the part names and nothing defines: the distinct colours
// as a swatch list (ucColourList); a pressed swatch is the picked colour, a double click picks and confirms.
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Colours;

namespace BrireLix.Spatial.Controls
{
	public class ucColorPicker : UserControl
	{
		private readonly ucColourList swatches = new ucColourList { Dock = DockStyle.Fill };
		private Color color = Color.White;

		public event EventHandler ColorDoubleClicked;

		public ucColorPicker()
		{
			swatches.Colors = ColorSet.UniqueColours();
			swatches.DoubleClick += (s, e) => { if (swatches.ActiveIndex >= 0) ColorDoubleClicked?.Invoke(this, EventArgs.Empty); };
			Controls.Add(swatches);
		}

		/// <summary>The pressed swatch's colour; a colour given that is no swatch is kept as it is.</summary>
		public Color Color
		{
			get => swatches.ActiveIndex >= 0 && swatches.ActiveIndex < swatches.Colors.Count ? swatches.Colors[swatches.ActiveIndex] : color;
			set
			{
				color = value;
				int index = -1;
				for (int i = 0; i < swatches.Colors.Count && index < 0; i++)
					if (swatches.Colors[i].ToArgb() == value.ToArgb()) index = i;
				swatches.ActiveIndex = index;
			}
		}
	}
}
