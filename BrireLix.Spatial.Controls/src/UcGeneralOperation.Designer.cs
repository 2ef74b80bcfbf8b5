namespace BrireLix.Spatial.Controls
{
    partial class ucGeneralOperation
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbGeneralOp = new System.Windows.Forms.GroupBox();
            this.txtExpression = new Veldevik.Editor.SyntaxEdit(this.components);
            this.cmdCheckExpression = new DevExpress.XtraEditors.SimpleButton();
            this.ddCalculation = new DevExpress.XtraEditors.DropDownButton();
            this.ddAccessColumns = new DevExpress.XtraEditors.DropDownButton();
            this.panelFill = new DevExpress.XtraEditors.PanelControl();
            this.gbGeneralOp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelFill)).BeginInit();
            this.panelFill.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGeneralOp
            // 
            this.gbGeneralOp.Controls.Add(this.txtExpression);
            this.gbGeneralOp.Controls.Add(this.cmdCheckExpression);
            this.gbGeneralOp.Controls.Add(this.ddCalculation);
            this.gbGeneralOp.Controls.Add(this.ddAccessColumns);
            this.gbGeneralOp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbGeneralOp.Location = new System.Drawing.Point(3, 3);
            this.gbGeneralOp.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.gbGeneralOp.Name = "gbGeneralOp";
            this.gbGeneralOp.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.gbGeneralOp.Size = new System.Drawing.Size(1478, 585);
            this.gbGeneralOp.TabIndex = 0;
            this.gbGeneralOp.TabStop = false;
            this.gbGeneralOp.Text = "General Operation";
            // 
            // txtExpression
            // 
            this.txtExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExpression.BackColor = System.Drawing.SystemColors.Window;
            this.txtExpression.Location = new System.Drawing.Point(27, 121);
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.Size = new System.Drawing.Size(1426, 440);
            this.txtExpression.TabIndex = 5;
            this.txtExpression.Text = "";
            // 
            // cmdCheckExpression
            // 
            this.cmdCheckExpression.Location = new System.Drawing.Point(1160, 45);
            this.cmdCheckExpression.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdCheckExpression.Name = "cmdCheckExpression";
            this.cmdCheckExpression.Size = new System.Drawing.Size(200, 55);
            this.cmdCheckExpression.TabIndex = 2;
            this.cmdCheckExpression.Text = "Check";
            this.cmdCheckExpression.Click += new System.EventHandler(this.cmdCheckExpression_Click);
            // 
            // ddCalculation
            // 
            this.ddCalculation.Location = new System.Drawing.Point(414, 45);
            this.ddCalculation.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ddCalculation.Name = "ddCalculation";
            this.ddCalculation.Size = new System.Drawing.Size(360, 55);
            this.ddCalculation.TabIndex = 1;
            this.ddCalculation.Text = "Insert Calculation";
            // 
            // ddAccessColumns
            // 
            this.ddAccessColumns.Location = new System.Drawing.Point(27, 45);
            this.ddAccessColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ddAccessColumns.Name = "ddAccessColumns";
            this.ddAccessColumns.Size = new System.Drawing.Size(360, 55);
            this.ddAccessColumns.TabIndex = 0;
            this.ddAccessColumns.Text = "Access Column";
            // 
            // panelFill
            // 
            this.panelFill.Controls.Add(this.gbGeneralOp);
            this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFill.Location = new System.Drawing.Point(0, 0);
            this.panelFill.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panelFill.Name = "panelFill";
            this.panelFill.Size = new System.Drawing.Size(1484, 591);
            this.panelFill.TabIndex = 9;
            // 
            // ucGeneralOperation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFill);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "ucGeneralOperation";
            this.Size = new System.Drawing.Size(1484, 591);
            this.gbGeneralOp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelFill)).EndInit();
            this.panelFill.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbGeneralOp;
        private DevExpress.XtraEditors.DropDownButton ddCalculation;
        private DevExpress.XtraEditors.DropDownButton ddAccessColumns;
        private DevExpress.XtraEditors.PanelControl panelFill;
        private DevExpress.XtraEditors.SimpleButton cmdCheckExpression;
        private Veldevik.Editor.SyntaxEdit txtExpression;
    }
}
