/*
 * Builds a circle-drawing command from the form's options and makes it the SceneManager's current
 * command, rebuilding it whenever the type list or an option box changes. Ticking the command box
 * calls action, which picks one of six command classes from the circle type and the 3D box, copies
 * the lock, radius and line options onto it and subscribes drw_OnEnded. While a command exists,
 * the manager's MouseMove writes its live radius back into the text box, and leaving the box
 * pushes a typed radius into a locked command. Radius text is in metres; getRadius and
 * mgr_MouseMove convert to and from degrees on unprojected scenes, so Manager must be set before
 * the command box is ticked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Commands;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Tool window that starts a circle-drawing command on the scene from the chosen type, radius
    /// lock, fill, 3D and line options, and keeps the last type and radius in settings.
    /// </summary>
    public class frmAddCircle : Form
    {
        /// <summary>
        /// The scene manager that receives the command and raises MouseMove; action, getRadius and
        /// mgr_MouseMove read it without a null check.
        /// </summary>
        private SceneManager mgr;
        /// <summary>
        /// The command built by the last action call, or null after drw_OnEnded; mgr_MouseMove and
        /// the lock and leave handlers act on it.
        /// </summary>
        private DrawCircleCommandBase drw;

        private IContainer components = null;
        private Label label1;
        private ComboBox cboCircleType;
        private CheckBox chkCircleRadius3D;
        private CheckBox chkLockRadius;
        private Label label2;
        private CheckBox chkCircleCommand;
        private TextBox txtCircleRadius;
        private CheckBox chkCircleToLines;
        private Label label3;
        private CheckBox chkCirleFill;

        public frmAddCircle()
        {
            // InitializeComponent wires the handlers first, so setting CircleType below raises
            // SelectedIndexChanged and runs action; the command box is still unticked and drw is
            // null, so nothing happens even though Manager is unset.
            InitializeComponent();
            // The saved index is cast directly, so it must be a valid combo index.
            CircleType = (CircleTypeEnum)Properties.Settings.Default.LastCircleType;
            ControlExtensions.SelectAllOnFocus(txtCircleRadius);
            txtCircleRadius.Text = NumberFormatter.ToString(Properties.Settings.Default.LastCircleRadius);
        }

        public SceneManager Manager
        {
            get
            {
                return mgr;
            }
            set
            {
                // Unhook the old manager so it stops updating this form's radius box.
                if (mgr != null)
                {
                    mgr.MouseMove -= mgr_MouseMove;
                }
                mgr = value;
                if (mgr != null)
                {
                    mgr.MouseMove += mgr_MouseMove;
                }
            }
        }


        /// <summary>
        /// Mirrors the live command radius in the box in metres; an unprojected scene works in
        /// degrees, so it is scaled by MetersPerDegree.
        /// </summary>
        private void mgr_MouseMove(object sender, MouseEventArgs e)
        {
            if (drw != null)
            {
                double r = drw.Radius;
                if (!Manager.ProjectionData.IsProjected)
                {
                    r *= CoordinateTransformation.MetersPerDegree;
                }
                // The box shows one decimal, so a radius of 12.345 m appears as 12.3.
                txtCircleRadius.Text = r.ToString("0.0");
            }
        }

        public CircleTypeEnum CircleType
        {
            get
            {
                // The enum order must match the combo item order, since the index is cast both
                // ways.
                return (CircleTypeEnum)cboCircleType.SelectedIndex;
            }
            set
            {
                cboCircleType.SelectedIndex = (int)value;
            }
        }

        /// <summary>
        /// Rebuilds the command from all current options whenever one changes; an unchecked command
        /// box only clears the manager's command.
        /// </summary>
        private void action()
        {
            if (chkCircleCommand.Checked)
            {
                switch (CircleType)
                {
                    case CircleTypeEnum.Center_Radius:
                        // Each circle type maps to a 3D command or a 2D one; for example
                        // Center_Radius with 3D unticked gives a DrawCircleCenterRadius2DCommand
                        // whose Fill comes from the fill box.
                        if (chkCircleRadius3D.Checked)
                        {
                            drw = new DrawCircleCenterRadiusCommand();
                        }
                        else
                        {
                            // Only the 2D commands take the fill option.
                            drw = new DrawCircleCenterRadius2DCommand() { Fill = chkCirleFill.Checked };
                        }
                        break;


                    case CircleTypeEnum.Left_Mid_Right:
                        if (chkCircleRadius3D.Checked)
                        {
                            drw = new DrawCircle3PointsCommand();
                        }
                        else
                        {
                            drw = new DrawCircle3Points2DCommand() { Fill = chkCirleFill.Checked };
                        }
                        break;


                    case CircleTypeEnum.LeftRightMid:
                        if (chkCircleRadius3D.Checked)
                        {
                            drw = new DrawCirclePointPointMidCommand();
                        }
                        else
                        {
                            drw = new DrawCirclePointPointMid2DCommand() { Fill = chkCirleFill.Checked };
                        }
                        break;
                }
                if (drw != null)
                {
                    // Radius and line output are set before the command is handed to the manager.
                    drw.RadiusLocked = chkLockRadius.Checked;
                    // An unlocked command keeps its own radius; only a locked one takes the typed
                    // value, converted by getRadius.
                    if (chkLockRadius.Checked)
                    {
                        drw.Radius = getRadius();
                    }
                    // Ticking the lines box turns MakeCircle off.
                    drw.MakeCircle = !chkCircleToLines.Checked;
                    // Each rebuilt command gets its own subscription, so ending it runs
                    // drw_OnEnded.
                    drw.OnEnded += new EventHandler(drw_OnEnded);
                    Manager.CurrentCommand = drw;
                }
                else
                {
                    // Reached only when no case matched and no earlier command exists.
                    Manager.CurrentCommand = null;
                }
            }
            else
            {
                // Unticking with a command present only clears the manager's current command; drw
                // itself is cleared in drw_OnEnded.
                if (drw != null)
                {
                    Manager.CurrentCommand = null;
                }
            }
        }

        private void chkCircleCommand_CheckedChanged(object sender, EventArgs e)
        {
            action();
        }

        private void anything_CheckedChanged(object sender, EventArgs e)
        {
            action();
        }

        /// <summary>
        /// Unlike the other boxes, the lock box changes the existing command in place instead of
        /// rebuilding it; unticking only clears the flag and the command keeps its radius.
        /// </summary>
        private void chkLockRadius_CheckedChanged(object sender, EventArgs e)
        {
            if (drw != null)
            {
                drw.RadiusLocked = chkLockRadius.Checked;
                if (chkLockRadius.Checked)
                {
                    drw.Radius = getRadius();
                }
            }
        }

        /// <summary>
        /// Turns the typed metres into scene units; unparsable text gives 0. On an unprojected
        /// scene it is divided into degrees, e.g. 1000 m / MetersPerDegree.
        /// </summary>
        private double getRadius()
        {
            double r = 0;
            if (NumberFormatter.TryParse(txtCircleRadius.Text, out r))
            {
                // The projection is read at call time, so the same text becomes degrees or metres
                // depending on the scene.
                if (!Manager.ProjectionData.IsProjected)
                {
                    return r / CoordinateTransformation.MetersPerDegree;
                }
                else
                {
                    return r;
                }
            }
            else
            {
                return r;
            }
        }

        /// <summary>
        /// A locked radius picks up the typed value when the box loses focus.
        /// </summary>
        private void txtCircleRadius_Leave(object sender, EventArgs e)
        {
            if (drw != null && drw.RadiusLocked)
            {
                drw.Radius = getRadius();
            }
        }

        /// <summary>
        /// Hooked to FormClosing, so the type and radius are stored in settings before the form
        /// closes; nothing here calls Save.
        /// </summary>
        private void frmAddCircle_FormClosed(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.LastCircleType = (int)CircleType;
            double r;
            // An unparsable radius keeps the previously saved value.
            if (NumberFormatter.TryParse(txtCircleRadius.Text, out r))
            {
                Properties.Settings.Default.LastCircleRadius = r;
            }
        }

        private void cboCircleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            action();
        }

        private void chkCircleToLines_CheckedChanged(object sender, EventArgs e)
        {
            action();
        }

        private void chkCirleFill_CheckedChanged(object sender, EventArgs e)
        {
            action();
        }

        /// <summary>
        /// Members take the values 0, 1 and 2 in this order, and that integer is what
        /// LastCircleType stores, so reordering them changes what a saved setting restores.
        /// </summary>
        public enum CircleTypeEnum
        {
            Left_Mid_Right,
            Center_Radius,
            LeftRightMid
        }

        /// <summary>
        /// Clears the command and unticks the box; that unchecked change calls action again, which
        /// sees drw as null and does nothing.
        /// </summary>
        private void drw_OnEnded(object sender, EventArgs e)
        {
            drw = null;
            Manager.CurrentCommand = null;
            chkCircleCommand.Checked = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires each handler; the 3D box uses the shared
        /// anything_CheckedChanged, and the closing handler is attached to FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAddCircle));
            label1 = new Label();
            cboCircleType = new ComboBox();
            chkCircleRadius3D = new CheckBox();
            chkLockRadius = new CheckBox();
            label2 = new Label();
            chkCircleCommand = new CheckBox();
            txtCircleRadius = new TextBox();
            chkCircleToLines = new CheckBox();
            label3 = new Label();
            chkCirleFill = new CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 9);
            label1.Name = StringTable.alp(-136127094);
            label1.Size = new Size(62, 13);
            label1.TabIndex = 0;
            label1.Text = StringTable.alp(-136055059);
            // 
            // cboCircleType
            // 
            cboCircleType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCircleType.FormattingEnabled = true;
            cboCircleType.Items.AddRange(new object[] { StringTable.alp(-136055044), StringTable.alp(-136055531), StringTable.alp(-136055520) });
            cboCircleType.Location = new Point(82, 6);
            cboCircleType.Name = StringTable.alp(-136055495);
            cboCircleType.Size = new Size(121, 21);
            cboCircleType.TabIndex = 1;
            cboCircleType.SelectedIndexChanged += new EventHandler(cboCircleType_SelectedIndexChanged);
            // 
            // chkCircleRadius3D
            // 
            chkCircleRadius3D.AutoSize = true;
            chkCircleRadius3D.Location = new Point(209, 9);
            chkCircleRadius3D.Name = StringTable.alp(-136143020);
            chkCircleRadius3D.Size = new Size(40, 17);
            chkCircleRadius3D.TabIndex = 4;
            chkCircleRadius3D.Text = StringTable.alp(-136143016);
            chkCircleRadius3D.UseVisualStyleBackColor = true;
            chkCircleRadius3D.CheckedChanged += new EventHandler(anything_CheckedChanged);
            // 
            // chkLockRadius
            // 
            chkLockRadius.AutoSize = true;
            chkLockRadius.Location = new Point(165, 38);
            chkLockRadius.Name = StringTable.alp(-136055478);
            chkLockRadius.Size = new Size(15, 14);
            chkLockRadius.TabIndex = 3;
            chkLockRadius.UseVisualStyleBackColor = true;
            chkLockRadius.CheckedChanged += new EventHandler(chkLockRadius_CheckedChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 38);
            label2.Name = StringTable.alp(-136055450);
            label2.Size = new Size(60, 13);
            label2.TabIndex = 2;
            label2.Text = StringTable.alp(-136055438);
            // 
            // chkCircleCommand
            // 
            chkCircleCommand.AutoSize = true;
            chkCircleCommand.ImageAlign = ContentAlignment.MiddleLeft;
            chkCircleCommand.Location = new Point(182, 69);
            chkCircleCommand.Name = StringTable.alp(-136142989);
            chkCircleCommand.Size = new Size(51, 17);
            chkCircleCommand.TabIndex = 8;
            chkCircleCommand.Text = StringTable.alp(-136122666);
            chkCircleCommand.TextImageRelation = TextImageRelation.ImageBeforeText;
            chkCircleCommand.UseVisualStyleBackColor = true;
            chkCircleCommand.CheckedChanged += new EventHandler(chkCircleCommand_CheckedChanged);
            // 
            // txtCircleRadius
            // 
            txtCircleRadius.Location = new Point(82, 34);
            txtCircleRadius.Name = StringTable.alp(-136055412);
            txtCircleRadius.Size = new Size(77, 20);
            txtCircleRadius.TabIndex = 3;
            txtCircleRadius.Leave += new EventHandler(txtCircleRadius_Leave);
            // 
            // chkCircleToLines
            // 
            chkCircleToLines.AutoSize = true;
            chkCircleToLines.Location = new Point(209, 28);
            chkCircleToLines.Name = StringTable.alp(-136055396);
            chkCircleToLines.Size = new Size(42, 17);
            chkCircleToLines.TabIndex = 5;
            chkCircleToLines.Text = StringTable.alp(-136055389);
            chkCircleToLines.UseVisualStyleBackColor = true;
            chkCircleToLines.CheckedChanged += new EventHandler(chkCircleToLines_CheckedChanged);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(3, 68);
            label3.Name = StringTable.alp(-136127604);
            label3.Size = new Size(139, 13);
            label3.TabIndex = 7;
            label3.Text = StringTable.alp(-136055371);
            // 
            // chkCirleFill
            // 
            chkCirleFill.AutoSize = true;
            chkCirleFill.Location = new Point(209, 46);
            chkCirleFill.Name = StringTable.alp(-136055337);
            chkCirleFill.Size = new Size(38, 17);
            chkCirleFill.TabIndex = 6;
            chkCirleFill.Text = StringTable.alp(-136055323);
            chkCirleFill.UseVisualStyleBackColor = true;
            chkCirleFill.CheckedChanged += new EventHandler(chkCirleFill_CheckedChanged);
            // 
            // frmAddCircle
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(255, 93);
            this.Controls.Add(chkCirleFill);
            this.Controls.Add(label3);
            this.Controls.Add(chkCircleToLines);
            this.Controls.Add(chkCircleCommand);
            this.Controls.Add(txtCircleRadius);
            this.Controls.Add(label2);
            this.Controls.Add(chkLockRadius);
            this.Controls.Add(chkCircleRadius3D);
            this.Controls.Add(cboCircleType);
            this.Controls.Add(label1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)resources.GetObject(StringTable.alp(-136130261));
            this.Name = StringTable.alp(-136055314);
            this.StartPosition = FormStartPosition.Manual;
            this.Text = StringTable.alp(-136055301);
            this.FormClosing += new FormClosingEventHandler(frmAddCircle_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
