namespace BrireLix.Spatial.Controls.UserControls
{
    partial class ucLockableNumEdit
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.numValue = new System.Windows.Forms.NumericUpDown();
            this.chkLocked = new System.Windows.Forms.CheckBox();
            this.ucLockableNumEditlayoutControl1ConvertedLayout = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.chkLockeditem = new DevExpress.XtraLayout.LayoutControlItem();
            this.numValueitem = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucLockableNumEditlayoutControl1ConvertedLayout)).BeginInit();
            this.ucLockableNumEditlayoutControl1ConvertedLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLockeditem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValueitem)).BeginInit();
            this.SuspendLayout();
            // 
            // numValue
            // 
            this.numValue.DecimalPlaces = 2;
            this.numValue.Location = new System.Drawing.Point(4, 4);
            this.numValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.numValue.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.numValue.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.numValue.Name = "numValue";
            this.numValue.Size = new System.Drawing.Size(302, 29);
            this.numValue.TabIndex = 3;
            // 
            // chkLocked
            // 
            this.chkLocked.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkLocked.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkLocked.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkLocked.Image = global::BrireLix.Spatial.Controls.Properties.Resources.unlock;
            this.chkLocked.Location = new System.Drawing.Point(314, 4);
            this.chkLocked.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.chkLocked.Name = "chkLocked";
            this.chkLocked.Size = new System.Drawing.Size(36, 35);
            this.chkLocked.TabIndex = 4;
            this.chkLocked.TabStop = false;
            this.chkLocked.UseVisualStyleBackColor = true;
            this.chkLocked.CheckedChanged += new System.EventHandler(this.chkLocked_CheckedChanged);
            // 
            // ucLockableNumEditlayoutControl1ConvertedLayout
            // 
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Controls.Add(this.chkLocked);
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Controls.Add(this.numValue);
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Location = new System.Drawing.Point(0, 0);
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Name = "ucLockableNumEditlayoutControl1ConvertedLayout";
            this.ucLockableNumEditlayoutControl1ConvertedLayout.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(508, 133, 650, 400);
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Root = this.layoutControlGroup1;
            this.ucLockableNumEditlayoutControl1ConvertedLayout.Size = new System.Drawing.Size(354, 44);
            this.ucLockableNumEditlayoutControl1ConvertedLayout.TabIndex = 5;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.chkLockeditem,
            this.numValueitem});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(354, 44);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // chkLockeditem
            // 
            this.chkLockeditem.Control = this.chkLocked;
            this.chkLockeditem.Location = new System.Drawing.Point(310, 0);
            this.chkLockeditem.Name = "chkLockeditem";
            this.chkLockeditem.Size = new System.Drawing.Size(44, 44);
            this.chkLockeditem.TextSize = new System.Drawing.Size(0, 0);
            this.chkLockeditem.TextVisible = false;
            // 
            // numValueitem
            // 
            this.numValueitem.Control = this.numValue;
            this.numValueitem.Location = new System.Drawing.Point(0, 0);
            this.numValueitem.Name = "numValueitem";
            this.numValueitem.Size = new System.Drawing.Size(310, 44);
            this.numValueitem.TextSize = new System.Drawing.Size(0, 0);
            this.numValueitem.TextVisible = false;
            // 
            // ucLockableNumEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucLockableNumEditlayoutControl1ConvertedLayout);
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "ucLockableNumEdit";
            this.Size = new System.Drawing.Size(354, 44);
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucLockableNumEditlayoutControl1ConvertedLayout)).EndInit();
            this.ucLockableNumEditlayoutControl1ConvertedLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLockeditem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValueitem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox chkLocked;
        private System.Windows.Forms.NumericUpDown numValue;
        public event System.EventHandler LockedChanged;
        private DevExpress.XtraLayout.LayoutControl ucLockableNumEditlayoutControl1ConvertedLayout;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem chkLockeditem;
        private DevExpress.XtraLayout.LayoutControlItem numValueitem;
    }
}
