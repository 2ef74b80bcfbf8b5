/*
 * Shows the nine entries of a transform's three rows as numeric fields and keeps them in step with
 * that transform both ways. The Xform setter copies each row's X, Y and Z into the matching field
 * while change handling is off. After that, any field edit runs numValueChanged, which rebuilds
 * all three rows from the nine fields. Edits go straight into the object the caller passed in.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.AffineTransformEditors
{
    /// <summary>
    /// Reports the General type under the name "General", and rows 0, 1 and 2 of the transform
    /// appear as the labelled groups 1, 2 and 3, each listed X, Y, Z from top to bottom.
    /// </summary>
    public class ucEditGeneral : UserControl, IEditTransform
    {
        /// <summary>
        /// Stays null until the Xform setter runs, and while it is null field edits are not written
        /// anywhere.
        /// </summary>
        AffineTransform _Xform = null;
        /// <summary>
        /// Read by numValueChanged; it is false only while the Xform setter fills the fields.
        /// </summary>
        bool processChanges = true;
        /// <summary>
        /// The first letter after num picks the row (X is 0, Y is 1, Z is 2) and the second picks
        /// the component, so numYX holds Rows[1].X.
        /// </summary>
        NumericUpDown numXZ;
        NumericUpDown numXY;
        NumericUpDown numXX;
        NumericUpDown numYZ;
        NumericUpDown numYY;
        NumericUpDown numYX;
        NumericUpDown numZZ;
        NumericUpDown numZY;
        NumericUpDown numZX;
        /// <summary>
        /// Only Dispose reads this, and it skips it when null.
        /// </summary>
        System.ComponentModel.IContainer components;
        Label label1;
        Label label2;
        Label label3;
        Label label4;
        Label label5;
        Label label6;
        Label label7;
        Label label8;
        Label label9;

        public ucEditGeneral()
        {
            // Must run before the calls below, because they dereference the fields that
            // InitializeComponent creates.
            this.InitializeComponent();

            this.numXX.SelectAllOnFocus();
            this.numXY.SelectAllOnFocus();
            this.numXZ.SelectAllOnFocus();
            this.numYX.SelectAllOnFocus();
            this.numYY.SelectAllOnFocus();
            this.numYZ.SelectAllOnFocus();
            this.numZX.SelectAllOnFocus();
            this.numZY.SelectAllOnFocus();
            this.numZZ.SelectAllOnFocus();
        }

        /// <summary>
        /// Always General, whatever transform has been assigned.
        /// </summary>
        public AffineTransform.TransformType HandledType
        {
            get
            {
                return AffineTransform.TransformType.General;
            }
        }

        public string Description
        {
            get
            {
                return "General";
            }
        }

        public AffineTransform Xform
        {
            get
            {
                return _Xform;
            }
            // The value must not be null, since its Rows are read at once. Each entry must also
            // fit the fields' range of ±1,000,000,000, or setting Value throws.
            set
            {
                _Xform = value;
                // Without this, each of the nine assignments would fire numValueChanged and write
                // back rows that mix new entries with the previous transform's values.
                processChanges = false;
                // The finally block turns change handling back on even when an assignment throws,
                // so later user edits are still written back.
                try
                {
                // Each double is cast to decimal before it is assigned, and that cast throws
                // OverflowException for NaN or infinite entries.
                this.numXX.Value = (decimal)_Xform.Rows[0].X;
                this.numXY.Value = (decimal)_Xform.Rows[0].Y;
                this.numXZ.Value = (decimal)_Xform.Rows[0].Z;
                this.numYX.Value = (decimal)_Xform.Rows[1].X;
                this.numYY.Value = (decimal)_Xform.Rows[1].Y;
                this.numYZ.Value = (decimal)_Xform.Rows[1].Z;
                this.numZX.Value = (decimal)_Xform.Rows[2].X;
                this.numZY.Value = (decimal)_Xform.Rows[2].Y;
                this.numZZ.Value = (decimal)_Xform.Rows[2].Z;
                }
                finally
                {
                processChanges = true;
                }
            }
        }

        /// <summary>
        /// All nine fields call this handler and it ignores sender, so it behaves the same
        /// whichever field changed.
        /// </summary>
        private void numValueChanged(object sender, EventArgs e)
        {
            if (!this.processChanges)
            {
                return;
            }

            // Rows is changed in place, so any other holder of this same AffineTransform sees the
            // new rows at once.
            if (_Xform != null)
            {
                // Every edit rewrites all three rows. For example, editing numYZ to 2.5 sets
                // Rows[1] to (numYX, numYY, 2.5) and sets rows 0 and 2 again unchanged.
                _Xform.Rows[0] = new SPoint3D((double)this.numXX.Value, (double)this.numXY.Value, (double)this.numXZ.Value);
                // The decimal-to-double conversion gives the nearest double, so an entry of 0.1 is
                // stored as the double closest to 0.1.
                _Xform.Rows[1] = new SPoint3D((double)this.numYX.Value, (double)this.numYY.Value, (double)this.numYZ.Value);
                _Xform.Rows[2] = new SPoint3D((double)this.numZX.Value, (double)this.numZY.Value, (double)this.numZZ.Value);
            }
        }


        /// <summary>
        /// The child controls are released by the base Dispose, and components is disposed first
        /// only if it was ever assigned.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All nine fields use four decimal places and a range of -1,000,000,000 to 1,000,000,000,
        /// and they share numValueChanged as their handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.numXZ = new System.Windows.Forms.NumericUpDown();
            this.numXY = new System.Windows.Forms.NumericUpDown();
            this.numXX = new System.Windows.Forms.NumericUpDown();
            this.numYZ = new System.Windows.Forms.NumericUpDown();
            this.numYY = new System.Windows.Forms.NumericUpDown();
            this.numYX = new System.Windows.Forms.NumericUpDown();
            this.numZZ = new System.Windows.Forms.NumericUpDown();
            this.numZY = new System.Windows.Forms.NumericUpDown();
            this.numZX = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numXZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZX)).BeginInit();
            this.SuspendLayout();
            // 
            // numXZ
            // 
            this.numXZ.DecimalPlaces = 4;
            this.numXZ.Location = new System.Drawing.Point(31, 60);
            this.numXZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numXZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numXZ.Name = "numXZ";
            this.numXZ.Size = new System.Drawing.Size(120, 20);
            this.numXZ.TabIndex = 16;
            this.numXZ.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numXY
            // 
            this.numXY.DecimalPlaces = 4;
            this.numXY.Location = new System.Drawing.Point(31, 34);
            this.numXY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numXY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numXY.Name = "numXY";
            this.numXY.Size = new System.Drawing.Size(120, 20);
            this.numXY.TabIndex = 15;
            this.numXY.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numXX
            // 
            this.numXX.DecimalPlaces = 4;
            this.numXX.Location = new System.Drawing.Point(31, 8);
            this.numXX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numXX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numXX.Name = "numXX";
            this.numXX.Size = new System.Drawing.Size(120, 20);
            this.numXX.TabIndex = 14;
            this.numXX.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numYZ
            // 
            this.numYZ.DecimalPlaces = 4;
            this.numYZ.Location = new System.Drawing.Point(31, 150);
            this.numYZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numYZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numYZ.Name = "numYZ";
            this.numYZ.Size = new System.Drawing.Size(120, 20);
            this.numYZ.TabIndex = 19;
            this.numYZ.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numYY
            // 
            this.numYY.DecimalPlaces = 4;
            this.numYY.Location = new System.Drawing.Point(31, 124);
            this.numYY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numYY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numYY.Name = "numYY";
            this.numYY.Size = new System.Drawing.Size(120, 20);
            this.numYY.TabIndex = 18;
            this.numYY.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numYX
            // 
            this.numYX.DecimalPlaces = 4;
            this.numYX.Location = new System.Drawing.Point(31, 98);
            this.numYX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numYX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numYX.Name = "numYX";
            this.numYX.Size = new System.Drawing.Size(120, 20);
            this.numYX.TabIndex = 17;
            this.numYX.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numZZ
            // 
            this.numZZ.DecimalPlaces = 4;
            this.numZZ.Location = new System.Drawing.Point(31, 238);
            this.numZZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numZZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numZZ.Name = "numZZ";
            this.numZZ.Size = new System.Drawing.Size(120, 20);
            this.numZZ.TabIndex = 22;
            this.numZZ.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numZY
            // 
            this.numZY.DecimalPlaces = 4;
            this.numZY.Location = new System.Drawing.Point(31, 212);
            this.numZY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numZY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numZY.Name = "numZY";
            this.numZY.Size = new System.Drawing.Size(120, 20);
            this.numZY.TabIndex = 21;
            this.numZY.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // numZX
            // 
            this.numZX.DecimalPlaces = 4;
            this.numZX.Location = new System.Drawing.Point(31, 186);
            this.numZX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numZX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numZX.Name = "numZX";
            this.numZX.Size = new System.Drawing.Size(120, 20);
            this.numZX.TabIndex = 20;
            this.numZX.ValueChanged += new System.EventHandler(this.numValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "1 X:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 24;
            this.label2.Text = "1 Y:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 62);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(26, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "1 Z:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 152);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "2 Z:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(26, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "2 Y:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 100);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(26, 13);
            this.label6.TabIndex = 26;
            this.label6.Text = "2 X:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 240);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(26, 13);
            this.label7.TabIndex = 31;
            this.label7.Text = "3 Z:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 214);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(26, 13);
            this.label8.TabIndex = 30;
            this.label8.Text = "3 Y:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 188);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 13);
            this.label9.TabIndex = 29;
            this.label9.Text = "3 X:";
            // 
            // ucEditGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numZZ);
            this.Controls.Add(this.numZY);
            this.Controls.Add(this.numZX);
            this.Controls.Add(this.numYZ);
            this.Controls.Add(this.numYY);
            this.Controls.Add(this.numYX);
            this.Controls.Add(this.numXZ);
            this.Controls.Add(this.numXY);
            this.Controls.Add(this.numXX);
            this.Name = "ucEditGeneral";
            this.Size = new System.Drawing.Size(226, 273);
            ((System.ComponentModel.ISupportInitialize)(this.numXZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZX)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
