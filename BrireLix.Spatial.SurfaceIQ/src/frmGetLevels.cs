// The level dialog frmCutAndFill opens for "Auto set" (not in the sources; written plainly from that caller): a range From..To split
// into LevelCount levels of Interval width. With CalcInterval the interval follows from the range and the count.
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurfaceIQ
{
	public class frmGetLevels : Form
	{
		private readonly NumericUpDown numFrom = NewNumber(), numTo = NewNumber(), numInterval = NewNumber();
		private readonly NumericUpDown numCount = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 10 };
		private readonly CheckBox chkCalcInterval = new CheckBox { Text = "Interval from range and count", AutoSize = true };

		public frmGetLevels()
		{
			Text = "Levels";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			string[] captions = { "From", "To", "Levels", "Interval" };
			Control[] editors = { numFrom, numTo, numCount, numInterval };
			for (int i = 0; i < editors.Length; i++)
			{
				table.Controls.Add(new Label { Text = captions[i], AutoSize = true }, 0, i);
				table.Controls.Add(editors[i], 1, i);
			}
			table.Controls.Add(chkCalcInterval, 1, editors.Length);
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			table.Controls.Add(ok, 0, editors.Length + 1);
			table.Controls.Add(cancel, 1, editors.Length + 1);
			Controls.Add(table);
			ClientSize = new System.Drawing.Size(300, 190);
			AcceptButton = ok;
			CancelButton = cancel;
			chkCalcInterval.CheckedChanged += (s, e) => { numInterval.Enabled = !chkCalcInterval.Checked; };
		}

		private static NumericUpDown NewNumber() =>
			new NumericUpDown { DecimalPlaces = 3, Minimum = decimal.MinValue, Maximum = decimal.MaxValue, Width = 120 };

		public double From { get { return (double)numFrom.Value; } set { numFrom.Value = (decimal)value; } }

		public double To { get { return (double)numTo.Value; } set { numTo.Value = (decimal)value; } }

		public int LevelCount { get { return (int)numCount.Value; } set { numCount.Value = value; } }

		public bool CalcInterval { get { return chkCalcInterval.Checked; } set { chkCalcInterval.Checked = value; } }

		/// <summary>Width of each level: (To - From) / LevelCount when CalcInterval is set, else the value entered.</summary>
		public double Interval
		{
			get { return CalcInterval ? (To - From) / LevelCount : (double)numInterval.Value; }
			set { numInterval.Value = (decimal)value; }
		}
	}
}
