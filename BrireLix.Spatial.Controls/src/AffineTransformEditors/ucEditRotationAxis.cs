/*
 * Edits a rotation about one coordinate axis through an axis combo box and an angle box in
 * degrees. Setting Xform tries to recognise the axis from the matrix rows and fills both controls
 * with _shouldApplyChanges off, so those changes do not write back. Any later change to either
 * control goes to ValChanged, which overwrites the shared transform with the rotation that
 * RotateAboutAxisDegrees builds from the combo index and the angle.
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
	/// Control to facilitate editing a rotation about an axis.
	/// </summary>
	public class ucEditRotationAxis : System.Windows.Forms.UserControl, IXformEditor
	{
		private AffineTransform						xform;
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.Label			lblAxis;
		private System.Windows.Forms.ComboBox		cmbAxis;
		private System.Windows.Forms.Label			lblAngle;
		private System.Windows.Forms.NumericUpDown	nudAngle;
		/// <summary>
		/// Turned off by the Xform setter while it fills the combo and the angle, so their change
		/// events are ignored.
		/// </summary>
		private bool _shouldApplyChanges = true;

		public ucEditRotationAxis()
		{
			InitializeComponent();

			ControlExtensions.SelectAllOnFocus(nudAngle);
		}
		public AffineTransform.TransformType HandledType { get { return AffineTransform.TransformType.AxisRotation; } }
		public string Description { get { return "Axial Rotation (degrees)"; } }
		/// <summary>
		/// This infers the axis from whichever row is within 0.0001 of a unit vector; X is tested
		/// first. If no row matches, the combo and angle keep their previous values.
		/// </summary>
		public AffineTransform Xform { 
			get { return xform; } 
			set 
			{
				xform = value;
				if (xform != null)
				{
					_shouldApplyChanges = false;
					// Only the first matching row decides the axis; an identity matrix matches
					// here, so it loads as X.
					if (xform.Rows[0].PracticallyEqual(new SPoint3D(1,0,0),0.0001))
					{
						cmbAxis.SelectedIndex = (int)AffineTransformHelpers.Axis.X;
						// Example: Rows[0] = (0.866, 0.5, 0) on the Z branch gives atan2(0.5,
						// 0.866) ≈ 30°. Atan2 stays within ±180, so the result fits the ±360
						// range.
						nudAngle.Value = (decimal)((Math.Atan2(xform.Rows[1][2],xform.Rows[1][1])/Math.PI)*180.0);
					}
					else if (xform.Rows[1].PracticallyEqual(new SPoint3D(0,1,0),0.0001))
					{
						cmbAxis.SelectedIndex = (int)AffineTransformHelpers.Axis.Y;
						// For Y the angle is atan2(Rows[0][2], Rows[0][0]); for example, Rows[0] =
						// (0, 0, 1) gives atan2(1, 0), which is 90°.
						nudAngle.Value = (decimal)((Math.Atan2(xform.Rows[0][2],xform.Rows[0][0])/Math.PI)*180.0);
					}
					else if (xform.Rows[2].PracticallyEqual(new SPoint3D(0,0,1),0.0001))
					{
						cmbAxis.SelectedIndex = (int)AffineTransformHelpers.Axis.Z;
						nudAngle.Value = (decimal)((Math.Atan2(xform.Rows[0][1],xform.Rows[0][0])/Math.PI)*180.0);
					}
					_shouldApplyChanges = true;
				}
			} 
		}

		/// <summary>
		/// Handles both the axis and the angle. The whole transform is replaced with a pure
		/// rotation, so any offset or scale it held is lost.
		/// </summary>
		private void ValChanged(object sender, EventArgs e)
		{
			// The combo index doubles as the axis number, and the setter sets it from
			// AffineTransformHelpers.Axis, so the combo item order must match that enum.
			if (_shouldApplyChanges && xform != null) xform.AssignFrom(AffineTransform.RotateAboutAxisDegrees(cmbAxis.SelectedIndex,(double)nudAngle.Value));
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
		/// Sets the angle box to ±360 with three decimals and wires both the combo's
		/// SelectedIndexChanged and the angle's ValueChanged to ValChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblAxis = new System.Windows.Forms.Label();
			this.cmbAxis = new System.Windows.Forms.ComboBox();
			this.lblAngle = new System.Windows.Forms.Label();
			this.nudAngle = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudAngle)).BeginInit();
			this.SuspendLayout();
			// 
			// lblAxis
			// 
			this.lblAxis.AutoSize = true;
			this.lblAxis.Location = new System.Drawing.Point(12, 13);
			this.lblAxis.Name = "lblAxis";
			this.lblAxis.Size = new System.Drawing.Size(29, 13);
			this.lblAxis.TabIndex = 0;
			this.lblAxis.Text = "Axis";
			// 
			// cmbAxis
			// 
			this.cmbAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAxis.FormattingEnabled = true;
			this.cmbAxis.Items.AddRange(new object[] {
														 "X-Axis",
														 "Y-Axis",
														 "Z-Axis"});
			this.cmbAxis.Location = new System.Drawing.Point(68, 10);
			this.cmbAxis.Name = "cmbAxis";
			this.cmbAxis.Size = new System.Drawing.Size(45, 21);
			this.cmbAxis.TabIndex = 1;
			this.cmbAxis.SelectedIndexChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblAngle
			// 
			this.lblAngle.AutoSize = true;
			this.lblAngle.Location = new System.Drawing.Point(12, 39);
			this.lblAngle.Name = "lblAngle";
			this.lblAngle.Size = new System.Drawing.Size(37, 13);
			this.lblAngle.TabIndex = 2;
			this.lblAngle.Text = "Angle";
			// 
			// nudAngle
			// 
			this.nudAngle.DecimalPlaces = 3;
			this.nudAngle.Location = new System.Drawing.Point(68, 39);
			this.nudAngle.Maximum = new decimal(new int[] {
															  360,
															  0,
															  0,
															  0});
			this.nudAngle.Minimum = new decimal(new int[] {
															  360,
															  0,
															  0,
															  -2147483648});
			this.nudAngle.Name = "nudAngle";
			this.nudAngle.Size = new System.Drawing.Size(65, 20);
			this.nudAngle.TabIndex = 3;
			this.nudAngle.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// ucEditRotationAxis
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.nudAngle);
			this.Controls.Add(this.lblAngle);
			this.Controls.Add(this.cmbAxis);
			this.Controls.Add(this.lblAxis);
			this.Name = "ucEditRotationAxis";
			((System.ComponentModel.ISupportInitialize)(this.nudAngle)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion		

	}
}
