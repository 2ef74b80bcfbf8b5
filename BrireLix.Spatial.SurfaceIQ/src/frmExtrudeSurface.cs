// The extrude tool SurfaceIQAddin opens (its form is not in the sources; written plainly from the add-in's calls, in the manner of
// frmContour): direction and limit point of the extrusion, the Close and Flatten options, and an Extrude button that turns into
// Cancel while the add-in works.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.SurfaceIQ
{
    public class frmExtrudeSurface : Form
    {
        private readonly ISpatialUIHost host;
        private readonly NumericUpDown[] numDirection = new NumericUpDown[3];
        private readonly NumericUpDown[] numLimit = new NumericUpDown[3];
        private readonly CheckBox chkClose = new CheckBox { Text = "Close", AutoSize = true };
        private readonly CheckBox chkFlatten = new CheckBox { Text = "Flatten", AutoSize = true };
        private readonly Button cmdExtrude = new Button { Text = "Extrude" };
        private readonly Label lblPrompt = new Label { AutoSize = true };

        /// <summary>Fired when the user clicks Extrude (not Cancel).</summary>
        public event EventHandler ExtrudeClicked;

        public frmExtrudeSurface(ISpatialUIHost host)
        {
            this.host = host;
            Text = "Extrude surface";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, AutoSize = true };
            table.Controls.Add(new Label { Text = "Direction", AutoSize = true }, 0, 0);
            table.Controls.Add(new Label { Text = "Limit point", AutoSize = true }, 0, 1);
            for (int i = 0; i < 3; i++)
            {
                numDirection[i] = NewNumber();
                numLimit[i] = NewNumber();
                table.Controls.Add(numDirection[i], i + 1, 0);
                table.Controls.Add(numLimit[i], i + 1, 1);
            }
            table.Controls.Add(chkClose, 1, 2);
            table.Controls.Add(chkFlatten, 2, 2);
            table.Controls.Add(cmdExtrude, 3, 2);
            table.Controls.Add(lblPrompt, 0, 3);
            table.SetColumnSpan(lblPrompt, 4);
            Controls.Add(table);
            ClientSize = new System.Drawing.Size(360, 120);
            cmdExtrude.Click += OnExtrudeClicked;
        }

        private static NumericUpDown NewNumber() =>
            new NumericUpDown { DecimalPlaces = 3, Minimum = decimal.MinValue, Maximum = decimal.MaxValue, Width = 80 };

        public SPoint3D Direction
        {
            get { return new SPoint3D((double)numDirection[0].Value, (double)numDirection[1].Value, (double)numDirection[2].Value); }
            set { numDirection[0].Value = (decimal)value.X; numDirection[1].Value = (decimal)value.Y; numDirection[2].Value = (decimal)value.Z; }
        }

        public SPoint3D LimitPoint
        {
            get { return new SPoint3D((double)numLimit[0].Value, (double)numLimit[1].Value, (double)numLimit[2].Value); }
            set { numLimit[0].Value = (decimal)value.X; numLimit[1].Value = (decimal)value.Y; numLimit[2].Value = (decimal)value.Z; }
        }

        public bool Close => chkClose.Checked;

        public bool Flatten => chkFlatten.Checked;

        /// <summary>Set by Cancel while the add-in extrudes; the add-in resets nothing, so a new Extrude clears it.</summary>
        public bool Cancelled { get; set; }

        /// <summary>True while Enable(false) is in effect.</summary>
        public bool Busy => !chkClose.Enabled;

        public void SetStatusText(string text)
        {
            lblPrompt.Text = text;
            lblPrompt.Update();
            Application.DoEvents();
        }

        /// <summary>Disables the options and turns Extrude into Cancel; Enable(true) undoes both.</summary>
        public void Enable(bool enable)
        {
            cmdExtrude.Text = enable ? "Extrude" : "Cancel";
            foreach (Control c in new Control[] { chkClose, chkFlatten }) c.Enabled = enable;
            foreach (var n in numDirection) n.Enabled = enable;
            foreach (var n in numLimit) n.Enabled = enable;
        }

        private void OnExtrudeClicked(object sender, EventArgs e)
        {
            if (Busy)
            {
                Cancelled = true;
                return;
            }
            Cancelled = false;
            ExtrudeClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
