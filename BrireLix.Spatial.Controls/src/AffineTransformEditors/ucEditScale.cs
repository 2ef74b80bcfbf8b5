/*
 * Edits the three diagonal entries of a shared AffineTransform as scale factors for X, Y and Z.
 * Setting Xform copies Rows[0][0], Rows[1][1] and Rows[2][2] into three boxes with
 * _shouldApplyChanges off. Each later box change goes to ValChanged, which writes all three
 * factors back. A null transform is stored but never read or written.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial;
using WinformsControls;

namespace BrireLix.Spatial.Controls.AffineTransformEditors
{
	/// <summary>
	/// Control to facilitate editing a scale/reflection.
	/// </summary>
	public class ucEditScale : System.Windows.Forms.UserControl, IXformEditor
	{
		private AffineTransform						xform;
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.NumericUpDown	nudScaleX;
		private System.Windows.Forms.Label			lblScaleX;
		private System.Windows.Forms.NumericUpDown	nudScaleY;
		private System.Windows.Forms.Label			lblScaleY;
		private System.Windows.Forms.NumericUpDown	nudScaleZ;
		private System.Windows.Forms.Label			lblScaleZ;
		/// <summary>
		/// Cleared only during the Xform load and restored in a finally, so a failed load does not
		/// stop later edits from being applied.
		/// </summary>
		private bool _shouldApplyChanges = true;

		public ucEditScale()
		{
			InitializeComponent();

			ControlExtensions.SelectAllOnFocus(nudScaleX);
			ControlExtensions.SelectAllOnFocus(nudScaleY);
			ControlExtensions.SelectAllOnFocus(nudScaleZ);
		}
		public AffineTransform.TransformType HandledType { get { return AffineTransform.TransformType.Scale; } }
		/// <summary>
		/// Only the diagonal is loaded. Off-diagonal terms and offsets are neither shown nor
		/// changed.
		/// </summary>
		public AffineTransform Xform { 
			get { return xform; } 
			set 
			{
				xform = value;
				if (xform != null)
				{
					// This stops the three Value assignments below from writing partial values
					// back through ValChanged.
					_shouldApplyChanges = false;
					try
					{
					// A diagonal value outside ±1e9 makes this Value setter throw, and the boxes
					// after it keep their old values.
					nudScaleX.Value = (decimal)xform.Rows[0][0];
					nudScaleY.Value = (decimal)xform.Rows[1][1];
					nudScaleZ.Value = (decimal)xform.Rows[2][2];
					}
					finally
					{
					_shouldApplyChanges = true;
					}
				}
			} 
		}

		public string Description { get { return "Scale/Reflection"; } }

		/// <summary>
		/// Writes only the diagonal, so any rotation or offset already in the transform is kept. A
		/// negative factor reflects that axis, and zero collapses it.
		/// </summary>
		private void ValChanged(object sender, EventArgs e)
		{
			if (!_shouldApplyChanges) return;
			if (xform != null)
			{
				// All three factors are read before any is written, so one edit also rewrites the
				// other two diagonal entries from their boxes; for example, changing X to 2 with Y
				// and Z at 1 gives a diagonal of 2, 1, 1.
				double sx = (double)nudScaleX.Value;
				double sy = (double)nudScaleY.Value;
				double sz = (double)nudScaleZ.Value;
				xform.Rows[0][0] = sx;
				xform.Rows[1][1] = sy;
				xform.Rows[2][2] = sz;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out three boxes with a ±1e9 range and four decimals, and routes each box's
		/// ValueChanged to ValChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.nudScaleX = new System.Windows.Forms.NumericUpDown();
			this.lblScaleX = new System.Windows.Forms.Label();
			this.nudScaleY = new System.Windows.Forms.NumericUpDown();
			this.lblScaleY = new System.Windows.Forms.Label();
			this.nudScaleZ = new System.Windows.Forms.NumericUpDown();
			this.lblScaleZ = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudScaleX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScaleY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScaleZ)).BeginInit();
			this.SuspendLayout();
			// 
			// nudScaleX
			// 
			this.nudScaleX.DecimalPlaces = 4;
			this.nudScaleX.Location = new System.Drawing.Point(69, 19);
			this.nudScaleX.Maximum = new decimal(new int[] {
															   1000000000,
															   0,
															   0,
															   0});
			this.nudScaleX.Minimum = new decimal(new int[] {
															   1000000000,
															   0,
															   0,
															   -2147483648});
			this.nudScaleX.Name = "nudScaleX";
			this.nudScaleX.Size = new System.Drawing.Size(120, 20);
			this.nudScaleX.TabIndex = 3;
			this.nudScaleX.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblScaleX
			// 
			this.lblScaleX.AutoSize = true;
			this.lblScaleX.Location = new System.Drawing.Point(13, 21);
			this.lblScaleX.Name = "lblScaleX";
			this.lblScaleX.Size = new System.Drawing.Size(47, 13);
			this.lblScaleX.TabIndex = 2;
			this.lblScaleX.Text = "Scale X";
			// 
			// nudScaleY
			// 
			this.nudScaleY.DecimalPlaces = 4;
			this.nudScaleY.Location = new System.Drawing.Point(69, 45);
			this.nudScaleY.Maximum = new decimal(new int[] {
															   1000000000,
															   0,
															   0,
															   0});
			this.nudScaleY.Minimum = new decimal(new int[] {
															   1000000000,
															   0,
															   0,
															   -2147483648});
			this.nudScaleY.Name = "nudScaleY";
			this.nudScaleY.Size = new System.Drawing.Size(120, 20);
			this.nudScaleY.TabIndex = 5;
			this.nudScaleY.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblScaleY
			// 
			this.lblScaleY.AutoSize = true;
			this.lblScaleY.Location = new System.Drawing.Point(13, 47);
			this.lblScaleY.Name = "lblScaleY";
			this.lblScaleY.Size = new System.Drawing.Size(47, 13);
			this.lblScaleY.TabIndex = 4;
			this.lblScaleY.Text = "Scale Y";
			// 
			// nudScaleZ
			// 
			this.nudScaleZ.DecimalPlaces = 4;
			this.nudScaleZ.Location = new System.Drawing.Point(69, 71);
			this.nudScaleZ.Maximum = new decimal(new int[] {
															   1000000000,
															   0,
															   0,
															   0});
			this.nudScaleZ.Minimum = new decimal(new int[] {
															   1000000000,
															   0,
															   0,
															   -2147483648});
			this.nudScaleZ.Name = "nudScaleZ";
			this.nudScaleZ.Size = new System.Drawing.Size(120, 20);
			this.nudScaleZ.TabIndex = 7;
			this.nudScaleZ.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblScaleZ
			// 
			this.lblScaleZ.AutoSize = true;
			this.lblScaleZ.Location = new System.Drawing.Point(13, 73);
			this.lblScaleZ.Name = "lblScaleZ";
			this.lblScaleZ.Size = new System.Drawing.Size(47, 13);
			this.lblScaleZ.TabIndex = 6;
			this.lblScaleZ.Text = "Scale Z";
			// 
			// ucEditScale
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.nudScaleZ);
			this.Controls.Add(this.lblScaleZ);
			this.Controls.Add(this.nudScaleY);
			this.Controls.Add(this.lblScaleY);
			this.Controls.Add(this.nudScaleX);
			this.Controls.Add(this.lblScaleX);
			this.Name = "ucEditScale";
			this.Size = new System.Drawing.Size(226, 244);
			((System.ComponentModel.ISupportInitialize)(this.nudScaleX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScaleY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScaleZ)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion		

	}
}
