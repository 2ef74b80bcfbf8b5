/*
 * Runs one of three circle-drawing commands on the scene manager, chosen by the combo box and the
 * 3D check box, while Draw is checked. Each change of type, 3D, arc, fill or Draw calls
 * StartEndDraw, which builds a new command and makes it the manager's current one, or clears the
 * current one. While a command runs, each scene mouse move copies the command's radius into the
 * text box. Radii are shown and typed in metres; when the projection is not projected, they are
 * converted to and from degrees with MetersPerDegree. The last type and a parsable radius are
 * saved to Settings when the form closes.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.Properties;

namespace BrireLix.Spatial.Controls
{
    public partial class frmAddCircle : Form
    {
        SceneManager _Manager;

        /// <summary>
        /// Moves the MouseMove subscription from the old manager to the new one, so only one
        /// manager feeds the radius box.
        /// </summary>
        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                if (_Manager != null)
                {
                    _Manager.MouseMove -= _Scene_MouseMove;
                }
                _Manager = value;
                if (_Manager != null)
                {
                    _Manager.MouseMove += _Scene_MouseMove;
                }
            }
        }

        /// <summary>
        /// Shows the running command's radius in metres with two decimals, for example 3.14159
        /// shows as "3.14".
        /// </summary>
        void _Scene_MouseMove(object sender, MouseEventArgs e)
        {
            if (cmd != null)
            {
                double radius = cmd.Radius;
                if (!Manager.ProjectionData.IsProjected)
                {
                    radius *= CoordinateTransformation.MetersPerDegree;
                }
                txtRadius.Text = radius.ToString("0.00");
            }
        }

        DrawCircleCommandBase cmd;

        public enum CircleTypeEnum
        {
            /// <summary>
            /// The values match the combo box item order, so a cast to and from SelectedIndex gives
            /// the same mode.
            /// </summary>
            Left_Mid_Right = 0,
            Center_Radius = 1,
            LeftRightMid = 2
        }

        public CircleTypeEnum CircleType
        {
            get
            {
                return (CircleTypeEnum)cbCircleType.SelectedIndex;
            }
            set
            {
                cbCircleType.SelectedIndex = (int)value;
            }
        }

        public frmAddCircle()
        {
            this.InitializeComponent();
            // This fires SelectedIndexChanged and so StartEndDraw, but Draw is unchecked and cmd
            // is null, so Manager, which is still unset here, is not touched.
            this.CircleType = (CircleTypeEnum)Settings.Default.LastCircleType;
            txtRadius.SelectAllOnFocus();
            txtRadius.Text = NumberFormatter.ToString(Settings.Default.LastCircleRadius);
        }

        /// <summary>
        /// Always builds a new command instead of changing the running one, so a change to fill,
        /// arc or 3D takes effect on the next draw.
        /// </summary>
        private void StartEndDraw()
        {
            if (chkDraw.Checked)
            {
                switch (CircleType)
                {
                    case CircleTypeEnum.Center_Radius:
                        if (chk3D.Checked)
                        {
                            cmd = new DrawCircleCenterRadiusCommand();
                        }
                        else
                        {
                            cmd = new DrawCircleCenterRadius2DCommand() {Fill = chkFill.Checked};
                        }

                        break;
                    case CircleTypeEnum.Left_Mid_Right:
                        if (chk3D.Checked)
                        {
                            cmd = new DrawCircle3PointsCommand();
                        }
                        else
                        {
                            cmd = new DrawCircle3Points2DCommand() { Fill = chkFill.Checked };
                        }
                        
                        break;
                    case CircleTypeEnum.LeftRightMid:
                        if (chk3D.Checked)
                        {
                            cmd = new DrawCirclePointPointMidCommand();
                        }
                        else
                        {
                            cmd = new DrawCirclePointPointMid2DCommand() { Fill = chkFill.Checked };
                        }

                        break;
                }

                if (null != cmd)
                {
                    cmd.RadiusLocked = chkLockRadius.Checked;
                    if (chkLockRadius.Checked)
                    {
                        // A locked radius is taken from the text box at start; an unlocked one is
                        // left to the command.
                        cmd.Radius = GetEnteredRadius();
                    }

                    cmd.MakeCircle = !chkArc.Checked;
                    // Clears cmd before unchecking Draw: the uncheck calls StartEndDraw again,
                    // which then finds cmd null and does nothing more.
                    cmd.OnEnded += delegate(object s, EventArgs e)
                    {
                        // A command replaced by an option change ends too; it leaves the new one be.
                        if (s != cmd) return;
                        cmd = null;
                        Manager.CurrentCommand = null;
                        chkDraw.Checked = false;
                    };
                    Manager.CurrentCommand = cmd;
                }
                else
                {
                    Manager.CurrentCommand = null;
                }

            }
            else
            {
                if (null != cmd)
                {
                    Manager.CurrentCommand = null;
                }
            }
        }

        private void cbCircleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            StartEndDraw();
        }

        private void chkDraw_CheckedChanged(object sender, EventArgs e)
        {
            StartEndDraw();
        }

        private void chkLockRadius_CheckedChanged(object sender, EventArgs e)
        {
            if (null != cmd)
            {
                cmd.RadiusLocked = chkLockRadius.Checked;
                if (chkLockRadius.Checked)
                {
                    cmd.Radius = GetEnteredRadius();
                }
            }
        }

        /// <summary>
        /// Converts the typed metres into scene units, for example 50 typed in a projected scene
        /// gives 50, and in an unprojected one gives 50 / MetersPerDegree degrees. If parsing
        /// fails, the method returns whatever value TryParse left in radius.
        /// </summary>
        private double GetEnteredRadius()
        {
            double radius = 0;
            if (NumberFormatter.TryParse(txtRadius.Text, out radius))
            {
                if (!Manager.ProjectionData.IsProjected)
                {
                    return radius / CoordinateTransformation.MetersPerDegree;
                }
                return radius;
            }
            return radius;
        }

        private void txtRadius_Leave(object sender, EventArgs e)
        {
            // A typed radius reaches the command only when the radius is locked. Otherwise the
            // command keeps the radius it sets while drawing.
            if (null != cmd && cmd.RadiusLocked)
            {
                cmd.Radius = GetEnteredRadius();
            }
        }

        private void chk3D_CheckedChanged(object sender, EventArgs e)
        {
            StartEndDraw();
        }

        private void chkArc_CheckedChanged(object sender, EventArgs e)
        {
            StartEndDraw();
        }

        private void chkFill_CheckedChanged(object sender, EventArgs e)
        {
            StartEndDraw();
        }

        private void frmAddCircle_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The type is always saved, but the radius only when the text parses, so an unparsable
            // entry keeps the previously stored radius.
            Settings.Default.LastCircleType = (int)this.CircleType;
            double radius;
            if (NumberFormatter.TryParse(txtRadius.Text, out radius))
            {
                Settings.Default.LastCircleRadius = radius;
            }
        }
    }
}
