namespace BrireLix.Spatial.Controls
{
    partial class frmSetViewCenter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetViewCenter));
            this._txtX = new System.Windows.Forms.TextBox();
            this._txtY = new System.Windows.Forms.TextBox();
            this._txtZ = new System.Windows.Forms.TextBox();
            this._nudGrowth = new System.Windows.Forms.NumericUpDown();
            this._lblArrowStep = new System.Windows.Forms.Label();
            this._btnPosX = new DevExpress.XtraEditors.SimpleButton();
            this._btnPosY = new DevExpress.XtraEditors.SimpleButton();
            this._btnNegY = new DevExpress.XtraEditors.SimpleButton();
            this._btnNegX = new DevExpress.XtraEditors.SimpleButton();
            this._btnPosZ = new DevExpress.XtraEditors.SimpleButton();
            this._btnNegZ = new DevExpress.XtraEditors.SimpleButton();
            this._timStartMotion = new System.Windows.Forms.Timer(this.components);
            this._timStartRepeating = new System.Windows.Forms.Timer(this.components);
            this._btnSetCenter = new DevExpress.XtraEditors.SimpleButton();
            this._btnPaste = new DevExpress.XtraEditors.SimpleButton();
            this._btnCopy = new DevExpress.XtraEditors.SimpleButton();
            this._chkPickCenter = new System.Windows.Forms.CheckBox();
            this._chkSetBy3Points = new System.Windows.Forms.CheckBox();
            this._btnCopyFromCenter = new DevExpress.XtraEditors.SimpleButton();
            this._ttpSetViewCenter = new System.Windows.Forms.ToolTip(this.components);
            this._btnSetEastingNorthing = new DevExpress.XtraEditors.SimpleButton();
            this._btnSetNorthingEasting = new DevExpress.XtraEditors.SimpleButton();
            this._btnCopyNorthingEastingFromCenter = new DevExpress.XtraEditors.SimpleButton();
            this._btnCopyNorthingEasting = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this._nudGrowth)).BeginInit();
            this.SuspendLayout();
            // 
            // _txtX
            // 
            this._txtX.Location = new System.Drawing.Point(12, 12);
            this._txtX.Name = "_txtX";
            this._txtX.Size = new System.Drawing.Size(112, 20);
            this._txtX.TabIndex = 0;
            this._txtX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _txtY
            // 
            this._txtY.Location = new System.Drawing.Point(130, 12);
            this._txtY.Name = "_txtY";
            this._txtY.Size = new System.Drawing.Size(112, 20);
            this._txtY.TabIndex = 1;
            this._txtY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _txtZ
            // 
            this._txtZ.Location = new System.Drawing.Point(248, 12);
            this._txtZ.Name = "_txtZ";
            this._txtZ.Size = new System.Drawing.Size(112, 20);
            this._txtZ.TabIndex = 2;
            this._txtZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _nudGrowth
            // 
            this._nudGrowth.DecimalPlaces = 3;
            this._nudGrowth.Location = new System.Drawing.Point(289, 42);
            this._nudGrowth.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this._nudGrowth.Name = "_nudGrowth";
            this._nudGrowth.Size = new System.Drawing.Size(89, 20);
            this._nudGrowth.TabIndex = 5;
            this._nudGrowth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _lblArrowStep
            // 
            this._lblArrowStep.AutoSize = true;
            this._lblArrowStep.Location = new System.Drawing.Point(214, 45);
            this._lblArrowStep.Name = "_lblArrowStep";
            this._lblArrowStep.Size = new System.Drawing.Size(70, 13);
            this._lblArrowStep.TabIndex = 4;
            this._lblArrowStep.Text = "Arrow Step:";
            // 
            // _btnPosX
            // 
            this._btnPosX.AutoSize = true;
            this._btnPosX.Image = global::ImageResources.GetBitmap092();
            this._btnPosX.Location = new System.Drawing.Point(274, 101);
            this._btnPosX.Name = "_btnPosX";
            this._btnPosX.Size = new System.Drawing.Size(37, 35);
            this._btnPosX.TabIndex = 7;
            this._btnPosX.Text = " ";
            this._btnPosX.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseDown);
            this._btnPosX.MouseUp += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseUp);
            // 
            // _btnPosY
            // 
            this._btnPosY.AutoSize = true;
            this._btnPosY.Image = global::ImageResources.GetBitmap093();
            this._btnPosY.Location = new System.Drawing.Point(351, 103);
            this._btnPosY.Name = "_btnPosY";
            this._btnPosY.Size = new System.Drawing.Size(35, 33);
            this._btnPosY.TabIndex = 10;
            this._btnPosY.Text = " ";
            this._btnPosY.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseDown);
            this._btnPosY.MouseUp += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseUp);
            // 
            // _btnNegY
            // 
            this._btnNegY.AutoSize = true;
            this._btnNegY.Image = global::ImageResources.GetBitmap091();
            this._btnNegY.Location = new System.Drawing.Point(312, 136);
            this._btnNegY.Name = "_btnNegY";
            this._btnNegY.Size = new System.Drawing.Size(37, 32);
            this._btnNegY.TabIndex = 11;
            this._btnNegY.Text = " ";
            this._btnNegY.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseDown);
            this._btnNegY.MouseUp += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseUp);
            // 
            // _btnNegX
            // 
            this._btnNegX.AutoSize = true;
            this._btnNegX.Image = global::ImageResources.GetBitmap094();
            this._btnNegX.Location = new System.Drawing.Point(312, 68);
            this._btnNegX.Name = "_btnNegX";
            this._btnNegX.Size = new System.Drawing.Size(37, 35);
            this._btnNegX.TabIndex = 6;
            this._btnNegX.Text = " ";
            this._btnNegX.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseDown);
            this._btnNegX.MouseUp += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseUp);
            // 
            // _btnPosZ
            // 
            this._btnPosZ.Location = new System.Drawing.Point(331, 103);
            this._btnPosZ.Name = "_btnPosZ";
            this._btnPosZ.Size = new System.Drawing.Size(19, 32);
            this._btnPosZ.TabIndex = 9;
            this._btnPosZ.Text = "Z+";
            this._btnPosZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseDown);
            this._btnPosZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseUp);
            // 
            // _btnNegZ
            // 
            this._btnNegZ.Location = new System.Drawing.Point(312, 103);
            this._btnNegZ.Name = "_btnNegZ";
            this._btnNegZ.Size = new System.Drawing.Size(19, 32);
            this._btnNegZ.TabIndex = 8;
            this._btnNegZ.Text = "Z-";
            this._btnNegZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseDown);
            this._btnNegZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this._btnArrows_MouseUp);
            // 
            // _timStartMotion
            // 
            this._timStartMotion.Interval = 500;
            this._timStartMotion.Tick += new System.EventHandler(this._timStartMotion_Tick);
            // 
            // _timStartRepeating
            // 
            this._timStartRepeating.Tick += new System.EventHandler(this._timStartRepeating_Tick);
            // 
            // _btnSetCenter
            // 
            this._btnSetCenter.Location = new System.Drawing.Point(368, 11);
            this._btnSetCenter.Name = "_btnSetCenter";
            this._btnSetCenter.Size = new System.Drawing.Size(36, 23);
            this._btnSetCenter.TabIndex = 3;
            this._btnSetCenter.Text = "Set";
            this._btnSetCenter.Click += new System.EventHandler(this._btnSetCenter_Click);
            // 
            // _btnPaste
            // 
            this._btnPaste.Location = new System.Drawing.Point(13, 38);
            this._btnPaste.Name = "_btnPaste";
            this._btnPaste.Size = new System.Drawing.Size(66, 23);
            this._btnPaste.TabIndex = 12;
            this._btnPaste.Text = "Paste XYZ";
            this._ttpSetViewCenter.SetToolTip(this._btnPaste, "Paste center as easting northing");
            this._btnPaste.Click += new System.EventHandler(this._btnPaste_Click);
            // 
            // _btnCopy
            // 
            this._btnCopy.Location = new System.Drawing.Point(12, 66);
            this._btnCopy.Name = "_btnCopy";
            this._btnCopy.Size = new System.Drawing.Size(67, 23);
            this._btnCopy.TabIndex = 13;
            this._btnCopy.Text = "Copy UTM";
            this._ttpSetViewCenter.SetToolTip(this._btnCopy, "Copy center as ProjectedSpatialCoordinate 2D and place in the clipboard.");
            this._btnCopy.Click += new System.EventHandler(this._btnCopy_Click);
            // 
            // _chkPickCenter
            // 
            this._chkPickCenter.AutoSize = true;
            this._chkPickCenter.Location = new System.Drawing.Point(13, 151);
            this._chkPickCenter.Name = "_chkPickCenter";
            this._chkPickCenter.Size = new System.Drawing.Size(102, 17);
            this._chkPickCenter.TabIndex = 14;
            this._chkPickCenter.Text = "Pick Center XYZ";
            this._ttpSetViewCenter.SetToolTip(this._chkPickCenter, "Select this option if you want to pick the center from a 3D point on one window a" +
        "nd set the center on another window.");
            this._chkPickCenter.UseVisualStyleBackColor = true;
            this._chkPickCenter.CheckedChanged += new System.EventHandler(this._chkPickCenter_CheckedChanged);
            // 
            // _chkSetBy3Points
            // 
            this._chkSetBy3Points.AutoSize = true;
            this._chkSetBy3Points.Location = new System.Drawing.Point(130, 151);
            this._chkSetBy3Points.Name = "_chkSetBy3Points";
            this._chkSetBy3Points.Size = new System.Drawing.Size(110, 17);
            this._chkSetBy3Points.TabIndex = 15;
            this._chkSetBy3Points.Text = "Set Using 3 Points";
            this._ttpSetViewCenter.SetToolTip(this._chkSetBy3Points, "This allows you to pick three points of a polygon which is in the same plane as y" +
        "ou want to view normal to. ");
            this._chkSetBy3Points.UseVisualStyleBackColor = true;
            this._chkSetBy3Points.CheckedChanged += new System.EventHandler(this._chkSetBy3Points_CheckedChanged);
            // 
            // _btnCopyFromCenter
            // 
            this._btnCopyFromCenter.Location = new System.Drawing.Point(13, 95);
            this._btnCopyFromCenter.Name = "_btnCopyFromCenter";
            this._btnCopyFromCenter.Size = new System.Drawing.Size(66, 23);
            this._btnCopyFromCenter.TabIndex = 16;
            this._btnCopyFromCenter.Text = "Copy Parts";
            this._ttpSetViewCenter.SetToolTip(this._btnCopyFromCenter, "Copy center as parts but without actual X Y Z center coordinates.");
            this._btnCopyFromCenter.Click += new System.EventHandler(this._btnCopyFromCenter_Click);
            // 
            // _btnSetEastingNorthing
            // 
            this._btnSetEastingNorthing.Location = new System.Drawing.Point(85, 38);
            this._btnSetEastingNorthing.Name = "_btnSetEastingNorthing";
            this._btnSetEastingNorthing.Size = new System.Drawing.Size(109, 23);
            this._btnSetEastingNorthing.TabIndex = 17;
            this._btnSetEastingNorthing.Text = "Set Easting Northing";
            this._ttpSetViewCenter.SetToolTip(this._btnSetEastingNorthing, "Paste center as easting northing");
            this._btnSetEastingNorthing.Click += new System.EventHandler(this._btnSetEastingNorthing_Click);
            // 
            // _btnSetNorthingEasting
            // 
            this._btnSetNorthingEasting.Location = new System.Drawing.Point(85, 66);
            this._btnSetNorthingEasting.Name = "_btnSetNorthingEasting";
            this._btnSetNorthingEasting.Size = new System.Drawing.Size(109, 23);
            this._btnSetNorthingEasting.TabIndex = 18;
            this._btnSetNorthingEasting.Text = "Set Northing Easting";
            this._ttpSetViewCenter.SetToolTip(this._btnSetNorthingEasting, "Paste center as northing and easting");
            this._btnSetNorthingEasting.Click += new System.EventHandler(this._btnCopyEastingNorthing_Click);
            // 
            // _btnCopyNorthingEastingFromCenter
            // 
            this._btnCopyNorthingEastingFromCenter.Location = new System.Drawing.Point(85, 95);
            this._btnCopyNorthingEastingFromCenter.Name = "_btnCopyNorthingEastingFromCenter";
            this._btnCopyNorthingEastingFromCenter.Size = new System.Drawing.Size(109, 23);
            this._btnCopyNorthingEastingFromCenter.TabIndex = 19;
            this._btnCopyNorthingEastingFromCenter.Text = "Copy Northing Easting";
            this._ttpSetViewCenter.SetToolTip(this._btnCopyNorthingEastingFromCenter, "Copy center as northing and easting without actual X Y Z center coordinates.");
            this._btnCopyNorthingEastingFromCenter.Click += new System.EventHandler(this._btnCopyEastingNorthingFromCenter_Click);
            // 
            // _btnCopyNorthingEasting
            // 
            this._btnCopyNorthingEasting.Location = new System.Drawing.Point(200, 66);
            this._btnCopyNorthingEasting.Name = "_btnCopyNorthingEasting";
            this._btnCopyNorthingEasting.Size = new System.Drawing.Size(61, 23);
            this._btnCopyNorthingEasting.TabIndex = 20;
            this._btnCopyNorthingEasting.Text = "Copy All";
            this._ttpSetViewCenter.SetToolTip(this._btnCopyNorthingEasting, "Copy center as full XYZ with northing and easting");
            this._btnCopyNorthingEasting.Click += new System.EventHandler(this._btnCrossHair_Click);
            // 
            // frmSetViewCenter
            // 
            this.AcceptButton = this._btnSetCenter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(411, 177);
            this.Controls.Add(this._btnCopyNorthingEasting);
            this.Controls.Add(this._btnCopyNorthingEastingFromCenter);
            this.Controls.Add(this._btnSetNorthingEasting);
            this.Controls.Add(this._btnSetEastingNorthing);
            this.Controls.Add(this._btnCopyFromCenter);
            this.Controls.Add(this._chkSetBy3Points);
            this.Controls.Add(this._chkPickCenter);
            this.Controls.Add(this._btnCopy);
            this.Controls.Add(this._btnPaste);
            this.Controls.Add(this._btnSetCenter);
            this.Controls.Add(this._btnNegZ);
            this.Controls.Add(this._btnPosZ);
            this.Controls.Add(this._btnPosX);
            this.Controls.Add(this._btnPosY);
            this.Controls.Add(this._btnNegY);
            this.Controls.Add(this._btnNegX);
            this.Controls.Add(this._lblArrowStep);
            this.Controls.Add(this._nudGrowth);
            this.Controls.Add(this._txtZ);
            this.Controls.Add(this._txtY);
            this.Controls.Add(this._txtX);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSetViewCenter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Set View Center";
            ((System.ComponentModel.ISupportInitialize)(this._nudGrowth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox _txtX;
        private System.Windows.Forms.TextBox _txtY;
        private System.Windows.Forms.TextBox _txtZ;
        private System.Windows.Forms.NumericUpDown _nudGrowth;
        private System.Windows.Forms.Label _lblArrowStep;
        private DevExpress.XtraEditors.SimpleButton _btnPosX;
        private DevExpress.XtraEditors.SimpleButton _btnPosY;
        private DevExpress.XtraEditors.SimpleButton _btnNegY;
        private DevExpress.XtraEditors.SimpleButton _btnNegX;
        private DevExpress.XtraEditors.SimpleButton _btnPosZ;
        private DevExpress.XtraEditors.SimpleButton _btnNegZ;
        private System.Windows.Forms.Timer _timStartMotion;
        private System.Windows.Forms.Timer _timStartRepeating;
        private DevExpress.XtraEditors.SimpleButton _btnSetCenter;
        private DevExpress.XtraEditors.SimpleButton _btnPaste;
        private DevExpress.XtraEditors.SimpleButton _btnCopy;
        private System.Windows.Forms.CheckBox _chkPickCenter;
        private System.Windows.Forms.CheckBox _chkSetBy3Points;
        private DevExpress.XtraEditors.SimpleButton _btnCopyFromCenter;
        private System.Windows.Forms.ToolTip _ttpSetViewCenter;
        private DevExpress.XtraEditors.SimpleButton _btnSetEastingNorthing;
        private DevExpress.XtraEditors.SimpleButton _btnSetNorthingEasting;
        private DevExpress.XtraEditors.SimpleButton _btnCopyNorthingEastingFromCenter;
        private DevExpress.XtraEditors.SimpleButton _btnCopyNorthingEasting;
    }
}
