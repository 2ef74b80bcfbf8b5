namespace BrireLix.Spatial.Controls
{
    partial class ucPlacePoint
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBase = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDirection = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDistance = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBearing = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtElevation = new System.Windows.Forms.TextBox();
            this.txtCoordinates = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkPickCoordinates = new System.Windows.Forms.CheckBox();
            this.chkPickBase = new System.Windows.Forms.CheckBox();
            this.cmdFinishVertexEdit = new DevExpress.XtraEditors.SimpleButton();
            this.cbStep = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Base Point:";
            // 
            // txtBase
            // 
            this.txtBase.Location = new System.Drawing.Point(134, 31);
            this.txtBase.Name = "txtBase";
            this.txtBase.Size = new System.Drawing.Size(191, 20);
            this.txtBase.TabIndex = 2;
            this.ttMain.SetToolTip(this.txtBase, "Coordinates relative to which distance and direction are calculated. Use mouse wheel to animate");
            this.txtBase.Validating += new System.ComponentModel.CancelEventHandler(this.txtBase_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Direction from base point:";
            // 
            // txtDirection
            // 
            this.txtDirection.Location = new System.Drawing.Point(134, 57);
            this.txtDirection.Name = "txtDirection";
            this.txtDirection.Size = new System.Drawing.Size(191, 20);
            this.txtDirection.TabIndex = 4;
            this.ttMain.SetToolTip(this.txtDirection, "Direction vector from base to coordinates. Use mouse wheel to animate");
            this.txtDirection.Validating += new System.ComponentModel.CancelEventHandler(this.txtDirection_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(127, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Distance from base point:";
            // 
            // txtDistance
            // 
            this.txtDistance.Location = new System.Drawing.Point(134, 84);
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.Size = new System.Drawing.Size(86, 20);
            this.txtDistance.TabIndex = 5;
            this.ttMain.SetToolTip(this.txtDistance, "Distance of coordinates from base point. Mousewheel to animate");
            this.txtDistance.Validating += new System.ComponentModel.CancelEventHandler(this.txtDistance_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(226, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Bearing:";
            // 
            // txtBearing
            // 
            this.txtBearing.Location = new System.Drawing.Point(278, 84);
            this.txtBearing.Name = "txtBearing";
            this.txtBearing.Size = new System.Drawing.Size(86, 20);
            this.txtBearing.TabIndex = 6;
            this.ttMain.SetToolTip(this.txtBearing, "Azimuth in degrees of coordinates from base point. Use mouse wheel to animate");
            this.txtBearing.Validating += new System.ComponentModel.CancelEventHandler(this.txtBearing_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(370, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Zenith:";
            // 
            // txtElevation
            // 
            this.txtElevation.Location = new System.Drawing.Point(430, 84);
            this.txtElevation.Name = "txtElevation";
            this.txtElevation.Size = new System.Drawing.Size(86, 20);
            this.txtElevation.TabIndex = 7;
            this.ttMain.SetToolTip(this.txtElevation, "Zenith angle in degrees of coordinates fro basepoint. Use mouse wheel to animate");
            this.txtElevation.Validating += new System.ComponentModel.CancelEventHandler(this.txtElevation_Validating);
            // 
            // txtCoordinates
            // 
            this.txtCoordinates.Location = new System.Drawing.Point(134, 5);
            this.txtCoordinates.Name = "txtCoordinates";
            this.txtCoordinates.Size = new System.Drawing.Size(191, 20);
            this.txtCoordinates.TabIndex = 0;
            this.ttMain.SetToolTip(this.txtCoordinates, "X Y and Z coordinates of the centroid of the selected objects. Use mouse wheel to animate");
            this.txtCoordinates.Validating += new System.ComponentModel.CancelEventHandler(this.txtCoordinates_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Coordinates of Centroid:";
            // 
            // chkPickCoordinates
            // 
            this.chkPickCoordinates.AutoSize = true;
            this.chkPickCoordinates.Location = new System.Drawing.Point(332, 7);
            this.chkPickCoordinates.Name = "chkPickCoordinates";
            this.chkPickCoordinates.Size = new System.Drawing.Size(47, 17);
            this.chkPickCoordinates.TabIndex = 1;
            this.chkPickCoordinates.Text = "Pick";
            this.ttMain.SetToolTip(this.chkPickCoordinates, "Choose from scene");
            this.chkPickCoordinates.UseVisualStyleBackColor = true;
            this.chkPickCoordinates.CheckedChanged += new System.EventHandler(this.chkPickCoordinates_CheckedChanged);
            // 
            // chkPickBase
            // 
            this.chkPickBase.AutoSize = true;
            this.chkPickBase.Location = new System.Drawing.Point(332, 34);
            this.chkPickBase.Name = "chkPickBase";
            this.chkPickBase.Size = new System.Drawing.Size(47, 17);
            this.chkPickBase.TabIndex = 3;
            this.chkPickBase.Text = "Pick";
            this.ttMain.SetToolTip(this.chkPickBase, "Choose from scene");
            this.chkPickBase.UseVisualStyleBackColor = true;
            this.chkPickBase.CheckedChanged += new System.EventHandler(this.chkPickBase_CheckedChanged);
            // 
            // cmdFinishVertexEdit
            // 
            this.cmdFinishVertexEdit.Location = new System.Drawing.Point(430, 3);
            this.cmdFinishVertexEdit.Name = "cmdFinishVertexEdit";
            this.cmdFinishVertexEdit.Size = new System.Drawing.Size(97, 23);
            this.cmdFinishVertexEdit.TabIndex = 11;
            this.cmdFinishVertexEdit.Text = "End Edit";
            this.cmdFinishVertexEdit.Visible = false;
            this.cmdFinishVertexEdit.Click += new System.EventHandler(this.cmdFinishEdit_Click);
            // 
            // cbStep
            // 
            this.cbStep.FormattingEnabled = true;
            this.cbStep.Items.AddRange(new object[] {
            "0.1",
            "1",
            "10",
            "100",
            "1000",
            "10000"});
            this.cbStep.Location = new System.Drawing.Point(395, 57);
            this.cbStep.Name = "cbStep";
            this.cbStep.Size = new System.Drawing.Size(121, 21);
            this.cbStep.TabIndex = 12;
            this.cbStep.Text = "1";
            this.ttMain.SetToolTip(this.cbStep, "Step to use when animating coordinate values with mouse wheel");
            this.cbStep.Validating += new System.ComponentModel.CancelEventHandler(this.cbStep_Validating);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(344, 60);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Step:";
            // 
            // ucPlacePoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbStep);
            this.Controls.Add(this.cmdFinishVertexEdit);
            this.Controls.Add(this.chkPickBase);
            this.Controls.Add(this.chkPickCoordinates);
            this.Controls.Add(this.txtCoordinates);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtElevation);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtBearing);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtDistance);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDirection);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtBase);
            this.Controls.Add(this.label1);
            this.Name = "ucPlacePoint";
            this.Size = new System.Drawing.Size(534, 115);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBase;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDirection;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDistance;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBearing;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtElevation;
        private System.Windows.Forms.TextBox txtCoordinates;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkPickCoordinates;
        private System.Windows.Forms.CheckBox chkPickBase;
        private DevExpress.XtraEditors.SimpleButton cmdFinishVertexEdit;
        private System.Windows.Forms.ComboBox cbStep;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ToolTip ttMain;
    }
}
