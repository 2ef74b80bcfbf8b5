/*
 * Lets the user set up and drive a rectangle-drawing command in the scene. The constructor loads
 * the last-used values from application settings into the controls, and closing the form writes
 * them back. Checking Draw builds a DrawRectangleCommand from the current control values and makes
 * it the manager's current command. While that command exists, each control's change handler
 * copies its new value into it. The command ending, or Draw being unchecked, clears both the field
 * and the manager's current command.
 */
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms
{
    /// <summary>
    /// frmDrawRectangle
    /// </summary>
    public class frmDrawRectangle : Form
    {
        /// <summary>
        /// Must be assigned before the user checks Draw, because the draw handler and the command's
        /// end handler use it without a null check.
        /// </summary>
        private SceneManager _Manager;

        /// <summary>
        /// Non-null only while a drawing is active; every change handler treats null as nothing to
        /// update.
        /// </summary>
        private DrawRectangleCommand cmd;

        /// <summary>
        /// constructor
        /// </summary>
        public frmDrawRectangle()
        {
            InitializeComponent();
            // Each saved value must lie within the control's Minimum to Maximum range or the
            // setter throws; the ValueChanged handlers fire here but do nothing, since no command
            // exists yet.
            LeftOffset = Spatial.Controls.Properties.Settings.Default.LastLeftOffset;
            RightOffset = Spatial.Controls.Properties.Settings.Default.LastRightOffset;
            Is3D = Spatial.Controls.Properties.Settings.Default.LastRect3D;
            // Checking one radio button unchecks its siblings in the same container, so if several
            // saved flags are true the last one set wins; setting a flag to false checks nothing
            // else.
            DrawPolygon = Spatial.Controls.Properties.Settings.Default.LastRectDrawPolygon;
            DrawClosed = Spatial.Controls.Properties.Settings.Default.LastRectDrawClosed;
            Draw2Lines = Spatial.Controls.Properties.Settings.Default.LastRectDraw2Lines;
            Draw3Lines = Spatial.Controls.Properties.Settings.Default.LastRectDraw3Lines;

            numLeft.SelectAllOnFocus();
            numRight.SelectAllOnFocus();
            numLength.SelectAllOnFocus();
            UpdateUI();
        }

        public SceneManager Manager
        {
            get { return _Manager; }
            set { _Manager = value; }
        }

        public double LeftOffset
        {
            get { return (double)numLeft.Value; }
            set { numLeft.Value = (decimal)value; }
        }

        public double RightOffset
        {
            get { return (double)numRight.Value; }
            set { numRight.Value = (decimal)value; }
        }

        public double Length
        {
            get { return (double)numLength.Value; }
            set { numLength.Value = (decimal)value; }
        }

        public bool Is3D
        {
            get { return chk3D.Checked; }
            set { chk3D.Checked = value; }
        }

        public bool DrawPolygon
        {
            get { return rbPolygon.Checked; }
            set { rbPolygon.Checked = value; }
        }

        public bool DrawClosed
        {
            get { return rbClosed.Checked; }
            set { rbClosed.Checked = value; }
        }

        public bool Draw2Lines
        {
            get { return rb2Lines.Checked; }
            set { rb2Lines.Checked = value; }
        }

        public bool Draw3Lines
        {
            get { return rb3Lines.Checked; }
            set { rb3Lines.Checked = value; }
        }

        /// <summary>
        /// frmDrawRectangle_FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDrawRectangle_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every close, so whatever the controls hold at that moment becomes the
            // default next time the form opens.
            Spatial.Controls.Properties.Settings.Default.LastLeftOffset = LeftOffset;
            Spatial.Controls.Properties.Settings.Default.LastRightOffset = RightOffset;
            Spatial.Controls.Properties.Settings.Default.LastRect3D = Is3D;
            Spatial.Controls.Properties.Settings.Default.LastRectDrawPolygon = DrawPolygon;
            Spatial.Controls.Properties.Settings.Default.LastRectDrawClosed = DrawClosed;
            Spatial.Controls.Properties.Settings.Default.LastRectDraw2Lines = Draw2Lines;
            Spatial.Controls.Properties.Settings.Default.LastRectDraw3Lines = Draw3Lines;
            Spatial.Controls.Properties.Settings.Default.Save();
            // Unchecking Draw ends any drawing still in progress before the form goes away.
            chkDraw.Checked = false;
        }


        /// <summary>
        /// chkDraw_CheckedChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkDraw_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDraw.Checked)
            {
                // Stops a second command being created if Checked is set to true while one is
                // already active.
                if (cmd == null)
                {
                    // The command is seeded from the controls at this moment; later edits reach it
                    // only through the individual change handlers.
                    cmd = new DrawRectangleCommand()
                    {
                        LeftOffset = LeftOffset,
                        RightOffset = RightOffset,
                        Is3D = Is3D,
                        DrawPolygon = DrawPolygon,
                        DrawClosed = DrawClosed,
                        Draw3Lines = Draw3Lines,
                        Draw2Lines = Draw2Lines,
                        FixedLength = chkFixedLength.Checked,
                        Length = Length
                    };
                    // Setting chkDraw.Checked to false re-enters this handler through the else
                    // branch, but cmd is already null by then, so nothing is cleared twice.
                    cmd.OnEnded += (s, ee) =>
                    {
                        cmd = null;
                        Manager.CurrentCommand = null;
                        chkDraw.Checked = false;
                    };

                    // Writing Length raises numLength_ValueChanged, which pushes the value back to
                    // the command only while Lock is checked.
                    cmd.LengthChanged += (s, ee) =>
                    {
                        Length = cmd.Length;
                    };

                    // Assigning the command to the manager is what starts the drawing.
                    Manager.CurrentCommand = cmd;
                }
            }
            else
            {
                if (cmd != null)
                {
                    // Cancels a drawing in progress when the user unchecks Draw.
                    Manager.CurrentCommand = null;
                    cmd = null;
                }
            }
        }

        private void chkFixedLength_CheckedChanged(object sender, EventArgs e)
        {
            // UpdateUI runs whether or not a command exists, so the length box is enabled or
            // disabled even when nothing is being drawn.
            if (cmd != null)
            {
                cmd.FixedLength = chkFixedLength.Checked;
            }
            UpdateUI();
        }

        private void chk3D_CheckedChanged(object sender, EventArgs e)
        {
            if (cmd != null)
            {
                cmd.Is3D = chk3D.Checked;
            }
        }

        /// <summary>
        /// Shared by all four radio buttons, so it fires for the button being unchecked and for the
        /// one being checked; copying all four flags each time keeps the command in step whatever
        /// order the two events arrive in.
        /// </summary>
        private void rbDraw_CheckedChanged(object sender, EventArgs e)
        {
            if (cmd != null)
            {
                cmd.DrawPolygon = rbPolygon.Checked;
                cmd.DrawClosed = rbClosed.Checked;
                cmd.Draw2Lines = rb2Lines.Checked;
                cmd.Draw3Lines = rb3Lines.Checked;
            }
        }

        /// <summary>
        /// numLeft_ValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numLeft_ValueChanged(object sender, EventArgs e)
        {
            if (cmd != null)
            {
                cmd.LeftOffset = LeftOffset;
            }
        }

        /// <summary>
        /// numRight_ValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numRight_ValueChanged(object sender, EventArgs e)
        {
            if (cmd != null)
            {
                cmd.RightOffset = RightOffset;
            }
        }

        /// <summary>
        /// numLength_ValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numLength_ValueChanged(object sender, EventArgs e)
        {
            // When Lock is unchecked, the length box only mirrors the length reported by the
            // command and does not drive it.
            if (cmd != null && chkFixedLength.Checked)
            {
                cmd.Length = Length;
            }
        }

        /// <summary>
        /// UpdateUI
        /// </summary>
        void UpdateUI()
        {
            // The length box can be edited only while the length is locked.
            numLength.Enabled = chkFixedLength.Checked;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip, so disposing it here frees that tooltip along with the
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numLeft = new System.Windows.Forms.NumericUpDown();
            this.numRight = new System.Windows.Forms.NumericUpDown();
            this.chk3D = new System.Windows.Forms.CheckBox();
            this.chkDraw = new System.Windows.Forms.CheckBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.numLength = new System.Windows.Forms.NumericUpDown();
            this.chkFixedLength = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rbPolygon = new System.Windows.Forms.RadioButton();
            this.rbClosed = new System.Windows.Forms.RadioButton();
            this.rb2Lines = new System.Windows.Forms.RadioButton();
            this.rb3Lines = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLength)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 9);
            this.label1.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Left Offset:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 34);
            this.label2.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Right Offset:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numLeft
            // 
            this.numLeft.DecimalPlaces = 5;
            this.numLeft.Location = new System.Drawing.Point(75, 8);
            this.numLeft.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.numLeft.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numLeft.Name = "numLeft";
            this.numLeft.Size = new System.Drawing.Size(106, 20);
            this.numLeft.TabIndex = 2;
            this.ttMain.SetToolTip(this.numLeft, "Left offset from centreline of rectangle");
            this.numLeft.ValueChanged += new System.EventHandler(this.numLeft_ValueChanged);
            // 
            // numRight
            // 
            this.numRight.DecimalPlaces = 5;
            this.numRight.Location = new System.Drawing.Point(75, 33);
            this.numRight.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.numRight.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numRight.Name = "numRight";
            this.numRight.Size = new System.Drawing.Size(106, 20);
            this.numRight.TabIndex = 3;
            this.ttMain.SetToolTip(this.numRight, "Right offset from centreline of polygon");
            this.numRight.ValueChanged += new System.EventHandler(this.numRight_ValueChanged);
            // 
            // chk3D
            // 
            this.chk3D.AutoSize = true;
            this.chk3D.Location = new System.Drawing.Point(99, 86);
            this.chk3D.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.chk3D.Name = "chk3D";
            this.chk3D.Size = new System.Drawing.Size(40, 17);
            this.chk3D.TabIndex = 5;
            this.chk3D.Text = "3D";
            this.ttMain.SetToolTip(this.chk3D, "Create 3D");
            this.chk3D.UseVisualStyleBackColor = true;
            this.chk3D.CheckedChanged += new System.EventHandler(this.chk3D_CheckedChanged);
            // 
            // chkDraw
            // 
            this.chkDraw.AutoSize = true;
            this.chkDraw.Location = new System.Drawing.Point(194, 86);
            this.chkDraw.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.chkDraw.Name = "chkDraw";
            this.chkDraw.Size = new System.Drawing.Size(51, 17);
            this.chkDraw.TabIndex = 6;
            this.chkDraw.Text = "Draw";
            this.ttMain.SetToolTip(this.chkDraw, "Click to start drawing");
            this.chkDraw.UseVisualStyleBackColor = true;
            this.chkDraw.CheckedChanged += new System.EventHandler(this.chkDraw_CheckedChanged);
            // 
            // numLength
            // 
            this.numLength.DecimalPlaces = 5;
            this.numLength.Location = new System.Drawing.Point(75, 57);
            this.numLength.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.numLength.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numLength.Name = "numLength";
            this.numLength.Size = new System.Drawing.Size(106, 20);
            this.numLength.TabIndex = 8;
            this.ttMain.SetToolTip(this.numLength, "Length of rectangle");
            this.numLength.ValueChanged += new System.EventHandler(this.numLength_ValueChanged);
            // 
            // chkFixedLength
            // 
            this.chkFixedLength.AutoSize = true;
            this.chkFixedLength.Location = new System.Drawing.Point(194, 57);
            this.chkFixedLength.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.chkFixedLength.Name = "chkFixedLength";
            this.chkFixedLength.Size = new System.Drawing.Size(50, 17);
            this.chkFixedLength.TabIndex = 9;
            this.chkFixedLength.Text = "Lock";
            this.ttMain.SetToolTip(this.chkFixedLength, "Lock length");
            this.chkFixedLength.UseVisualStyleBackColor = true;
            this.chkFixedLength.CheckedChanged += new System.EventHandler(this.chkFixedLength_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 57);
            this.label3.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Length:";
            // 
            // rbPolygon
            // 
            this.rbPolygon.AutoSize = true;
            this.rbPolygon.Location = new System.Drawing.Point(7, 85);
            this.rbPolygon.Name = "rbPolygon";
            this.rbPolygon.Size = new System.Drawing.Size(63, 17);
            this.rbPolygon.TabIndex = 10;
            this.rbPolygon.TabStop = true;
            this.rbPolygon.Text = "Polygon";
            this.ttMain.SetToolTip(this.rbPolygon, "Draw a filled polygon");
            this.rbPolygon.UseVisualStyleBackColor = true;
            this.rbPolygon.CheckedChanged += new System.EventHandler(this.rbDraw_CheckedChanged);
            // 
            // rbClosed
            // 
            this.rbClosed.AutoSize = true;
            this.rbClosed.Location = new System.Drawing.Point(7, 108);
            this.rbClosed.Name = "rbClosed";
            this.rbClosed.Size = new System.Drawing.Size(57, 17);
            this.rbClosed.TabIndex = 11;
            this.rbClosed.TabStop = true;
            this.rbClosed.Text = "Closed";
            this.ttMain.SetToolTip(this.rbClosed, "Draw a closed linestring");
            this.rbClosed.UseVisualStyleBackColor = true;
            this.rbClosed.CheckedChanged += new System.EventHandler(this.rbDraw_CheckedChanged);
            // 
            // rb2Lines
            // 
            this.rb2Lines.AutoSize = true;
            this.rb2Lines.Location = new System.Drawing.Point(75, 108);
            this.rb2Lines.Name = "rb2Lines";
            this.rb2Lines.Size = new System.Drawing.Size(59, 17);
            this.rb2Lines.TabIndex = 12;
            this.rb2Lines.TabStop = true;
            this.rb2Lines.Text = "2 Lines";
            this.ttMain.SetToolTip(this.rb2Lines, "Draw two lines one on left and one on right");
            this.rb2Lines.UseVisualStyleBackColor = true;
            this.rb2Lines.CheckedChanged += new System.EventHandler(this.rbDraw_CheckedChanged);
            // 
            // rb3Lines
            // 
            this.rb3Lines.AutoSize = true;
            this.rb3Lines.Location = new System.Drawing.Point(141, 108);
            this.rb3Lines.Name = "rb3Lines";
            this.rb3Lines.Size = new System.Drawing.Size(59, 17);
            this.rb3Lines.TabIndex = 13;
            this.rb3Lines.TabStop = true;
            this.rb3Lines.Text = "3 Lines";
            this.ttMain.SetToolTip(this.rb3Lines, "Draw 3 lines one on left, one on right and one from start to end");
            this.rb3Lines.UseVisualStyleBackColor = true;
            this.rb3Lines.CheckedChanged += new System.EventHandler(this.rbDraw_CheckedChanged);
            // 
            // frmDrawRectangle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(253, 133);
            this.Controls.Add(this.rb3Lines);
            this.Controls.Add(this.rb2Lines);
            this.Controls.Add(this.rbClosed);
            this.Controls.Add(this.rbPolygon);
            this.Controls.Add(this.chkFixedLength);
            this.Controls.Add(this.numLength);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkDraw);
            this.Controls.Add(this.chk3D);
            this.Controls.Add(this.numRight);
            this.Controls.Add(this.numLeft);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "frmDrawRectangle";
            this.Text = "Draw Rectangle";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDrawRectangle_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components;
        private Label label1;
        private Label label2;
        private NumericUpDown numLeft;
        private NumericUpDown numRight;
        private CheckBox chk3D;
        private ToolTip ttMain;
        private CheckBox chkDraw;
        private Label label3;
        private NumericUpDown numLength;
        private CheckBox chkFixedLength;
        private RadioButton rbPolygon;
        private RadioButton rbClosed;
        private RadioButton rb2Lines;
        private RadioButton rb3Lines;
    }
}
