/*
 * Wraps a numeric up-down editor and a button-style lock check box in a DevExpress layout,
 * exposing the editor's value and range as doubles converted to and from decimal. Pressing any key
 * in the editor turns the lock on. Each change of the lock state swaps the button image and raises
 * LockedChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucLockableNumEdit : UserControl
    {

        public ucLockableNumEdit()
        {
            InitializeComponent();

            numEdit.KeyDown += NumEdit_KeyDown;
            numEdit.SelectAllOnFocus();
        }

        /// <summary>
        /// Runs for any key, not only digits; when the box is already checked, CheckedChanged does
        /// not fire again.
        /// </summary>
        private void NumEdit_KeyDown(object sender, KeyEventArgs e)
        {
            lockChk.Checked = true;
        }

        public double Value
        {
            get
            { 
                return (double)numEdit.Value;
            }
            // The cast throws OverflowException for NaN, infinities or values beyond decimal's
            // range, and NumericUpDown throws ArgumentOutOfRangeException outside Minimum to
            // Maximum.
            set
            { 
                numEdit.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Fires for user clicks, key presses and the Locked setter alike, but only when the state
        /// actually changes.
        /// </summary>
        private void lockChk_CheckedChanged(object sender, EventArgs e)
        {
            lockChk.Image = lockChk.Checked ? ImageResources.GetBitmap112() : ImageResources.GetBitmap205();
            if (LockedChanged != null) LockedChanged(this, e);
        }

        /// <summary>
        /// The getter reports true only for Always; any other visibility reads as false.
        /// </summary>
        public bool LockVisible
        {
            get
            {
                return layoutControlItem1.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            set
            {
                layoutControlItem1.Visibility = value ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
        }

        public bool Locked
        {
            get
            {
                return lockChk.Checked;
            }
            set
            {
                lockChk.Checked = value;
            }
        }

        public event EventHandler LockedChanged;

        /// <summary>
        /// NumericUpDown raises Maximum when a new Minimum exceeds it and clamps Value into the new
        /// range, so set the range before Value.
        /// </summary>
        public double Minimum
        {
            get
            { 
                return (double)numEdit.Minimum;
            }
            set
            {
                numEdit.Minimum = (decimal)value;
            }
        }
        public double Maximum
        {
            get
            {
                return (double)numEdit.Maximum;
            }
            set
            {
                numEdit.Maximum = (decimal)value;
            }
        }

        public double Increment
        {
            get
            {
                return (double)numEdit.Increment;
            }
            set
            {
                numEdit.Increment = (decimal)value;
            }
        }

        public int DecimalPlaces
        {
            get
            { 
                return numEdit.DecimalPlaces;
            }
            set
            {
                numEdit.DecimalPlaces = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            numEdit = new System.Windows.Forms.NumericUpDown();
            lockChk = new System.Windows.Forms.CheckBox();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)numEdit).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            SuspendLayout();
            // 
            // numEdit
            // 
            numEdit.DecimalPlaces = 2;
            numEdit.Location = new Point(4, 4);
            numEdit.Margin = new Padding(6, 6, 6, 6);
            numEdit.Maximum = new decimal(new int[] { -727379968, 232, 0, 0 });
            numEdit.Minimum = new decimal(new int[] { -727379968, 232, 0, int.MinValue });
            numEdit.Name = "numEdit";
            numEdit.Size = new Size(302, 29);
            numEdit.TabIndex = 3;
            // 
            // lockChk
            // 
            lockChk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lockChk.Appearance = Appearance.Button;
            lockChk.CheckAlign = ContentAlignment.MiddleCenter;
            lockChk.Image = ImageResources.GetBitmap205();
            lockChk.Location = new Point(314, 4);
            lockChk.Margin = new Padding(6, 6, 6, 6);
            lockChk.Name = "lockChk";
            lockChk.Size = new Size(36, 35);
            lockChk.TabIndex = 4;
            lockChk.TabStop = false;
            lockChk.UseVisualStyleBackColor = true;
            lockChk.CheckedChanged += lockChk_CheckedChanged;
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(lockChk);
            layoutControl1.Controls.Add(numEdit);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Margin = new Padding(6, 6, 6, 6);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(508, 133, 650, 400);
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new Size(354, 44);
            layoutControl1.TabIndex = 5;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1, layoutControlItem2 });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            layoutControlGroup1.Size = new Size(354, 44);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = lockChk;
            layoutControlItem1.Location = new Point(310, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(44, 44);
            layoutControlItem1.TextSize = new Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = numEdit;
            layoutControlItem2.Location = new Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(310, 44);
            layoutControlItem2.TextSize = new Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // ucLockableNumEdit
            // 
            AutoScaleDimensions = new SizeF(11F, 24F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Margin = new Padding(6, 6, 6, 6);
            Name = "ucLockableNumEdit";
            Size = new Size(354, 44);
            ((System.ComponentModel.ISupportInitialize)numEdit).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox lockChk;
        private System.Windows.Forms.NumericUpDown numEdit;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
    }
}
