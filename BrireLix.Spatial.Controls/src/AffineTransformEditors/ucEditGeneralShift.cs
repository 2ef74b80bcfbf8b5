/*
 * Shows a general affine transform as twelve NumericUpDown boxes, nine for the three matrix rows
 * and three for the offset, and writes edits straight back into the AffineTransform it was given.
 * Setting Xform loads every box while _shouldApplyChanges is false, so the ValueChanged events
 * raised by that load are ignored. After that, each user edit reaches ValChanged, which rebuilds
 * every row and offset from the boxes. InitializeComponent wires every box to ValChanged, and the
 * constructor runs it before it touches any field. The ±1e9 range and four decimal places of the
 * boxes limit what the control can load and write back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial;

namespace BrireLix.Spatial.Controls.AffineTransformEditors
{
	/// <summary>
	/// Control to facilitate editing a general shift (non-perspective affine transform).
	/// </summary>
	public class ucEditGeneralShift : System.Windows.Forms.UserControl, IXformEditor
	{
		/// <summary>
		/// The transform being edited. It is the caller's object, not a copy. ValChanged skips
		/// writing while it is null.
		/// </summary>
		private AffineTransform						xform;
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.Label			lblR30;
		private System.Windows.Forms.Label			lblR20;
		private System.Windows.Forms.Label			lblR10;
		private System.Windows.Forms.Label			lblR03;
		private System.Windows.Forms.Label			lblR02;
		private System.Windows.Forms.Label			lblR01;
		private System.Windows.Forms.Label			lblR00;
		private System.Windows.Forms.Label			lblR13;
		private System.Windows.Forms.Label			lblR12;
		private System.Windows.Forms.NumericUpDown	nudR12;
		private System.Windows.Forms.NumericUpDown	nudR11;
		private System.Windows.Forms.NumericUpDown	nudR10;
		private System.Windows.Forms.NumericUpDown	nudR03;
		private System.Windows.Forms.NumericUpDown	nudR02;
		private System.Windows.Forms.NumericUpDown	nudR01;
		private System.Windows.Forms.NumericUpDown	nudR30;
		private System.Windows.Forms.NumericUpDown	nudR20;
		private System.Windows.Forms.NumericUpDown	nudR00;
		private System.Windows.Forms.Label			lblOffX;
		private System.Windows.Forms.NumericUpDown	nudOffX;
		private System.Windows.Forms.Label			lblOffY;
		private System.Windows.Forms.NumericUpDown	nudOffY;
		private System.Windows.Forms.NumericUpDown	nudOffZ;
		private System.Windows.Forms.Label			lblOffZ;
		/// <summary>
		/// False only while the Xform setter is loading boxes; ValChanged returns at once while it
		/// is false.
		/// </summary>
		private bool _shouldApplyChanges = true;

		/// <summary>
		/// Focus handling is attached after InitializeComponent, because the fields are null until
		/// it runs.
		/// </summary>
		public ucEditGeneralShift()
		{
			InitializeComponent();

			ControlExtensions.SelectAllOnFocus(nudOffX);
			ControlExtensions.SelectAllOnFocus(nudR00);
			ControlExtensions.SelectAllOnFocus(nudR01);
			ControlExtensions.SelectAllOnFocus(nudR02);
			ControlExtensions.SelectAllOnFocus(nudOffY);
			ControlExtensions.SelectAllOnFocus(nudR10);
			ControlExtensions.SelectAllOnFocus(nudR11);
			ControlExtensions.SelectAllOnFocus(nudR12);
			ControlExtensions.SelectAllOnFocus(nudOffZ);
			ControlExtensions.SelectAllOnFocus(nudR20);
			ControlExtensions.SelectAllOnFocus(nudR30);
			ControlExtensions.SelectAllOnFocus(nudR03);
		}
		public AffineTransform.TransformType HandledType { get { return AffineTransform.TransformType.GeneralShift; } }
		public string Description { get { return "General Shift"; } }
		/// <summary>
		/// Setting this copies the transform into the spin boxes and keeps the reference, so later
		/// edits change that same object.
		/// </summary>
		public AffineTransform Xform { 
			get { return xform; } 
			set 
			{
				xform = value;
				// Each Value assignment raises ValueChanged; without this flag, the first
				// assignment would write a half-loaded matrix back into the transform.
				_shouldApplyChanges = false;
				// The finally restores the flag even if a Value setter throws, so later user edits
				// are still written back.
				try
				{
				// The NumericUpDown range is ±1e9, so a larger component makes the Value setter
				// throw ArgumentOutOfRangeException.
				nudR00.Value = (decimal)xform.Rows[0].X;
				nudR01.Value = (decimal)xform.Rows[0].Y;
				nudR02.Value = (decimal)xform.Rows[0].Z;
				nudR10.Value = (decimal)xform.Rows[1].X;
				nudR11.Value = (decimal)xform.Rows[1].Y;
				nudR12.Value = (decimal)xform.Rows[1].Z;
				nudR20.Value = (decimal)xform.Rows[2].X;
				// The third row is shown in nudR20, nudR30 and nudR03, in that order.
				nudR30.Value = (decimal)xform.Rows[2].Y;
				nudR03.Value = (decimal)xform.Rows[2].Z;
				nudOffX.Value = (decimal)xform.Offset[0];
				nudOffY.Value = (decimal)xform.Offset[1];
				nudOffZ.Value = (decimal)xform.Offset[2];
				}
				finally
				{
				_shouldApplyChanges = true;
				}
			} 
		}

		/// <summary>
		/// Shared by all twelve boxes; any single edit rewrites all three rows and all three
		/// offsets from the current box values.
		/// </summary>
		private void ValChanged(object sender, EventArgs e)
		{
			if (!_shouldApplyChanges) return;
			if (xform != null)
			{
				// Each row is replaced by a new SPoint3D built from three boxes, cast from decimal
				// back to double; for example, boxes reading 1, 0, 0 give Rows[0] = (1, 0, 0).
				xform.Rows[0] = new SPoint3D((double)nudR00.Value,(double)nudR01.Value,(double)nudR02.Value);
				xform.Rows[1] = new SPoint3D((double)nudR10.Value,(double)nudR11.Value,(double)nudR12.Value);
				// This must keep the same box-to-component mapping as the setter, or values would
				// move between cells on each edit.
				xform.Rows[2] = new SPoint3D((double)nudR20.Value,(double)nudR30.Value,(double)nudR03.Value);
				// Offsets are written one component at a time into the existing Offset, which is
				// never replaced here.
				xform.Offset[0] = (double)nudOffX.Value;
				xform.Offset[1] = (double)nudOffY.Value;
				xform.Offset[2] = (double)nudOffZ.Value;
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only for an explicit Dispose call, and only then are the managed
			// components released.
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
		/// Creates the labels and boxes, gives every box the same range and four decimal places,
		/// and subscribes each box's ValueChanged to ValChanged. BeginInit and EndInit bracket the
		/// setup so Minimum and Maximum are applied together.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblR30 = new System.Windows.Forms.Label();
			this.lblR20 = new System.Windows.Forms.Label();
			this.lblR10 = new System.Windows.Forms.Label();
			this.lblR03 = new System.Windows.Forms.Label();
			this.lblR02 = new System.Windows.Forms.Label();
			this.lblR01 = new System.Windows.Forms.Label();
			this.lblR00 = new System.Windows.Forms.Label();
			this.lblR13 = new System.Windows.Forms.Label();
			this.lblR12 = new System.Windows.Forms.Label();
			this.nudR00 = new System.Windows.Forms.NumericUpDown();
			this.nudR01 = new System.Windows.Forms.NumericUpDown();
			this.nudR02 = new System.Windows.Forms.NumericUpDown();
			this.nudR03 = new System.Windows.Forms.NumericUpDown();
			this.nudR10 = new System.Windows.Forms.NumericUpDown();
			this.nudR11 = new System.Windows.Forms.NumericUpDown();
			this.nudR12 = new System.Windows.Forms.NumericUpDown();
			this.nudR20 = new System.Windows.Forms.NumericUpDown();
			this.nudR30 = new System.Windows.Forms.NumericUpDown();
			this.lblOffX = new System.Windows.Forms.Label();
			this.nudOffX = new System.Windows.Forms.NumericUpDown();
			this.lblOffY = new System.Windows.Forms.Label();
			this.nudOffY = new System.Windows.Forms.NumericUpDown();
			this.nudOffZ = new System.Windows.Forms.NumericUpDown();
			this.lblOffZ = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudR00)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR01)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR02)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR03)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR10)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR20)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR30)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffZ)).BeginInit();
			this.SuspendLayout();
			// 
			// lblR30
			// 
			this.lblR30.AutoSize = true;
			this.lblR30.Location = new System.Drawing.Point(10, 242);
			this.lblR30.Name = "lblR30";
			this.lblR30.Size = new System.Drawing.Size(26, 13);
			this.lblR30.TabIndex = 49;
			this.lblR30.Text = "R30";
			// 
			// lblR20
			// 
			this.lblR20.AutoSize = true;
			this.lblR20.Location = new System.Drawing.Point(10, 216);
			this.lblR20.Name = "lblR20";
			this.lblR20.Size = new System.Drawing.Size(26, 13);
			this.lblR20.TabIndex = 48;
			this.lblR20.Text = "R20";
			// 
			// lblR10
			// 
			this.lblR10.AutoSize = true;
			this.lblR10.Location = new System.Drawing.Point(10, 190);
			this.lblR10.Name = "lblR10";
			this.lblR10.Size = new System.Drawing.Size(26, 13);
			this.lblR10.TabIndex = 47;
			this.lblR10.Text = "R10";
			// 
			// lblR03
			// 
			this.lblR03.AutoSize = true;
			this.lblR03.Location = new System.Drawing.Point(10, 154);
			this.lblR03.Name = "lblR03";
			this.lblR03.Size = new System.Drawing.Size(26, 13);
			this.lblR03.TabIndex = 46;
			this.lblR03.Text = "R03";
			// 
			// lblR02
			// 
			this.lblR02.AutoSize = true;
			this.lblR02.Location = new System.Drawing.Point(10, 128);
			this.lblR02.Name = "lblR02";
			this.lblR02.Size = new System.Drawing.Size(26, 13);
			this.lblR02.TabIndex = 45;
			this.lblR02.Text = "R02";
			// 
			// lblR01
			// 
			this.lblR01.AutoSize = true;
			this.lblR01.Location = new System.Drawing.Point(10, 102);
			this.lblR01.Name = "lblR01";
			this.lblR01.Size = new System.Drawing.Size(26, 13);
			this.lblR01.TabIndex = 44;
			this.lblR01.Text = "R01";
			// 
			// lblR00
			// 
			this.lblR00.AutoSize = true;
			this.lblR00.Location = new System.Drawing.Point(10, 64);
			this.lblR00.Name = "lblR00";
			this.lblR00.Size = new System.Drawing.Size(26, 13);
			this.lblR00.TabIndex = 43;
			this.lblR00.Text = "R00";
			// 
			// lblR13
			// 
			this.lblR13.AutoSize = true;
			this.lblR13.Location = new System.Drawing.Point(10, 38);
			this.lblR13.Name = "lblR13";
			this.lblR13.Size = new System.Drawing.Size(26, 13);
			this.lblR13.TabIndex = 42;
			this.lblR13.Text = "R13";
			// 
			// lblR12
			// 
			this.lblR12.AutoSize = true;
			this.lblR12.Location = new System.Drawing.Point(10, 12);
			this.lblR12.Name = "lblR12";
			this.lblR12.Size = new System.Drawing.Size(26, 13);
			this.lblR12.TabIndex = 41;
			this.lblR12.Text = "R12";
			// 
			// nudR00
			// 
			this.nudR00.DecimalPlaces = 4;
			this.nudR00.Location = new System.Drawing.Point(38, 10);
			this.nudR00.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR00.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR00.Name = "nudR00";
			this.nudR00.Size = new System.Drawing.Size(120, 20);
			this.nudR00.TabIndex = 32;
			this.nudR00.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR01
			// 
			this.nudR01.DecimalPlaces = 4;
			this.nudR01.Location = new System.Drawing.Point(38, 36);
			this.nudR01.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR01.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR01.Name = "nudR01";
			this.nudR01.Size = new System.Drawing.Size(120, 20);
			this.nudR01.TabIndex = 33;
			this.nudR01.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR02
			// 
			this.nudR02.DecimalPlaces = 4;
			this.nudR02.Location = new System.Drawing.Point(38, 62);
			this.nudR02.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR02.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR02.Name = "nudR02";
			this.nudR02.Size = new System.Drawing.Size(120, 20);
			this.nudR02.TabIndex = 34;
			this.nudR02.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR03
			// 
			this.nudR03.DecimalPlaces = 4;
			this.nudR03.Location = new System.Drawing.Point(38, 240);
			this.nudR03.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR03.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR03.Name = "nudR03";
			this.nudR03.Size = new System.Drawing.Size(120, 20);
			this.nudR03.TabIndex = 40;
			this.nudR03.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR10
			// 
			this.nudR10.DecimalPlaces = 4;
			this.nudR10.Location = new System.Drawing.Point(38, 100);
			this.nudR10.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR10.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR10.Name = "nudR10";
			this.nudR10.Size = new System.Drawing.Size(120, 20);
			this.nudR10.TabIndex = 35;
			this.nudR10.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR11
			// 
			this.nudR11.DecimalPlaces = 4;
			this.nudR11.Location = new System.Drawing.Point(38, 126);
			this.nudR11.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR11.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR11.Name = "nudR11";
			this.nudR11.Size = new System.Drawing.Size(120, 20);
			this.nudR11.TabIndex = 36;
			this.nudR11.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR12
			// 
			this.nudR12.DecimalPlaces = 4;
			this.nudR12.Location = new System.Drawing.Point(38, 152);
			this.nudR12.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR12.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR12.Name = "nudR12";
			this.nudR12.Size = new System.Drawing.Size(120, 20);
			this.nudR12.TabIndex = 37;
			this.nudR12.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR20
			// 
			this.nudR20.DecimalPlaces = 4;
			this.nudR20.Location = new System.Drawing.Point(38, 188);
			this.nudR20.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR20.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR20.Name = "nudR20";
			this.nudR20.Size = new System.Drawing.Size(120, 20);
			this.nudR20.TabIndex = 38;
			this.nudR20.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudR30
			// 
			this.nudR30.DecimalPlaces = 4;
			this.nudR30.Location = new System.Drawing.Point(38, 214);
			this.nudR30.Maximum = new decimal(new int[] {
															1000000000,
															0,
															0,
															0});
			this.nudR30.Minimum = new decimal(new int[] {
															1000000000,
															0,
															0,
															-2147483648});
			this.nudR30.Name = "nudR30";
			this.nudR30.Size = new System.Drawing.Size(120, 20);
			this.nudR30.TabIndex = 39;
			this.nudR30.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblOffX
			// 
			this.lblOffX.AutoSize = true;
			this.lblOffX.Location = new System.Drawing.Point(179, 12);
			this.lblOffX.Name = "lblOffX";
			this.lblOffX.Size = new System.Drawing.Size(41, 13);
			this.lblOffX.TabIndex = 54;
			this.lblOffX.Text = "Offset X";
			// 
			// nudOffX
			// 
			this.nudOffX.DecimalPlaces = 4;
			this.nudOffX.Location = new System.Drawing.Point(235, 10);
			this.nudOffX.Maximum = new decimal(new int[] {
															 1000000000,
															 0,
															 0,
															 0});
			this.nudOffX.Minimum = new decimal(new int[] {
															 1000000000,
															 0,
															 0,
															 -2147483648});
			this.nudOffX.Name = "nudOffX";
			this.nudOffX.Size = new System.Drawing.Size(120, 20);
			this.nudOffX.TabIndex = 51;
			this.nudOffX.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblOffY
			// 
			this.lblOffY.AutoSize = true;
			this.lblOffY.Location = new System.Drawing.Point(179, 38);
			this.lblOffY.Name = "lblOffY";
			this.lblOffY.Size = new System.Drawing.Size(41, 13);
			this.lblOffY.TabIndex = 52;
			this.lblOffY.Text = "Offset Y";
			// 
			// nudOffY
			// 
			this.nudOffY.DecimalPlaces = 4;
			this.nudOffY.Location = new System.Drawing.Point(235, 36);
			this.nudOffY.Maximum = new decimal(new int[] {
															 1000000000,
															 0,
															 0,
															 0});
			this.nudOffY.Minimum = new decimal(new int[] {
															 1000000000,
															 0,
															 0,
															 -2147483648});
			this.nudOffY.Name = "nudOffY";
			this.nudOffY.Size = new System.Drawing.Size(120, 20);
			this.nudOffY.TabIndex = 53;
			this.nudOffY.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// nudOffZ
			// 
			this.nudOffZ.DecimalPlaces = 4;
			this.nudOffZ.Location = new System.Drawing.Point(235, 62);
			this.nudOffZ.Maximum = new decimal(new int[] {
															 1000000000,
															 0,
															 0,
															 0});
			this.nudOffZ.Minimum = new decimal(new int[] {
															 1000000000,
															 0,
															 0,
															 -2147483648});
			this.nudOffZ.Name = "nudOffZ";
			this.nudOffZ.Size = new System.Drawing.Size(120, 20);
			this.nudOffZ.TabIndex = 55;
			this.nudOffZ.ValueChanged += new System.EventHandler(this.ValChanged);
			// 
			// lblOffZ
			// 
			this.lblOffZ.AutoSize = true;
			this.lblOffZ.Location = new System.Drawing.Point(179, 64);
			this.lblOffZ.Name = "lblOffZ";
			this.lblOffZ.Size = new System.Drawing.Size(41, 13);
			this.lblOffZ.TabIndex = 50;
			this.lblOffZ.Text = "Offset Z";
			// 
			// ucEditGeneralShift
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.nudOffZ);
			this.Controls.Add(this.lblOffX);
			this.Controls.Add(this.nudOffY);
			this.Controls.Add(this.lblOffY);
			this.Controls.Add(this.nudOffX);
			this.Controls.Add(this.lblOffZ);
			this.Controls.Add(this.lblR30);
			this.Controls.Add(this.lblR20);
			this.Controls.Add(this.lblR10);
			this.Controls.Add(this.lblR03);
			this.Controls.Add(this.lblR02);
			this.Controls.Add(this.lblR01);
			this.Controls.Add(this.lblR00);
			this.Controls.Add(this.lblR13);
			this.Controls.Add(this.lblR12);
			this.Controls.Add(this.nudR00);
			this.Controls.Add(this.nudR01);
			this.Controls.Add(this.nudR02);
			this.Controls.Add(this.nudR03);
			this.Controls.Add(this.nudR10);
			this.Controls.Add(this.nudR11);
			this.Controls.Add(this.nudR12);
			this.Controls.Add(this.nudR20);
			this.Controls.Add(this.nudR30);
			this.Name = "ucEditGeneralShift";
			this.Size = new System.Drawing.Size(377, 285);
			((System.ComponentModel.ISupportInitialize)(this.nudR00)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR01)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR02)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR03)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR10)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR20)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudR30)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffZ)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
