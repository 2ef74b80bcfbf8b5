// The projection dialog that ucMain, ucPegGroups and ucShowProjection open (the first commit lacks it): this part's ucProjection
// with OK and Cancel. The plainest working form from its callers.
using System;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    public class frmProjection : Form
    {
        private readonly ucProjection projection = new ucProjection { Dock = DockStyle.Fill };
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public frmProjection()
        {
            Text = "Coordinate system";
            Size = new System.Drawing.Size(420, 320);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(projection);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string ProjectionWKT
        {
            get { return projection.ProjectionWKT; }
            set { projection.ProjectionWKT = value; }
        }

        /// <summary>When false the projection can be looked at but not changed: OK is off.</summary>
        public bool AllowSave
        {
            get { return btnOK.Enabled; }
            set { btnOK.Enabled = value; }
        }
    }
}
