// frmResults (exists nowhere): the window the script layer panels (JavaScript, PowerShell) open after a test run of their
// script, showing the data it returned in a read-only grid (a table, a list, or else the one value).
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	public class frmResults : Form
	{
		private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
		private object data;

		public frmResults()
		{
			Text = "Results";
			Size = new Size(640, 400);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(grid);
		}

		public object Data
		{
			get { return data; }
			set
			{
				data = value;
				grid.DataSource = value is IList || value is IListSource ? value : new[] { new { Value = value } };
			}
		}
	}
}
