using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;


namespace BrireLix.Spatial.Controls.UserControls
{
    partial class ucColumnExpression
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
            this.components = new System.ComponentModel.Container();
            this.gbExpression = new System.Windows.Forms.GroupBox();
            this.txtExpression = new Veldevik.Editor.SyntaxEdit(this.components);
            this.cmdCheckExpression = new DevExpress.XtraEditors.SimpleButton();
            this.ddOperator = new DevExpress.XtraEditors.DropDownButton();
            this.ddColumns = new DevExpress.XtraEditors.DropDownButton();
            this.gbExpression.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbExpression
            // 
            this.gbExpression.Controls.Add(this.txtExpression);
            this.gbExpression.Controls.Add(this.cmdCheckExpression);
            this.gbExpression.Controls.Add(this.ddOperator);
            this.gbExpression.Controls.Add(this.ddColumns);
            this.gbExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbExpression.Location = new System.Drawing.Point(0, 0);
            this.gbExpression.Name = "gbExpression";
            this.gbExpression.Size = new System.Drawing.Size(626, 264);
            this.gbExpression.TabIndex = 2;
            this.gbExpression.TabStop = false;
            this.gbExpression.Text = "Initial Value Expression";
            // 
            // txtExpression
            // 
            this.txtExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExpression.BackColor = System.Drawing.SystemColors.Window;
            this.txtExpression.Location = new System.Drawing.Point(10, 50);
            this.txtExpression.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.Size = new System.Drawing.Size(604, 196);
            this.txtExpression.TabIndex = 3;
            this.txtExpression.Text = "let x = Row.xco\n\nlet y = Row.yco\n\nif (true)\n{\n   let z = Row.Length___1 + Row.Length__";
            // 
            // cmdCheckExpression
            // 
            this.cmdCheckExpression.Location = new System.Drawing.Point(292, 19);
            this.cmdCheckExpression.Name = "cmdCheckExpression";
            this.cmdCheckExpression.Size = new System.Drawing.Size(75, 23);
            this.cmdCheckExpression.TabIndex = 2;
            this.cmdCheckExpression.Text = "Check";
            this.cmdCheckExpression.Click += new System.EventHandler(this.cmdCheckExpression_Click);
            // 
            // ddOperator
            // 
            this.ddOperator.Location = new System.Drawing.Point(151, 19);
            this.ddOperator.Name = "ddOperator";
            this.ddOperator.Size = new System.Drawing.Size(135, 23);
            this.ddOperator.TabIndex = 1;
            this.ddOperator.Text = "Insert Calculation";
            // 
            // ddColumns
            // 
            this.ddColumns.Location = new System.Drawing.Point(10, 19);
            this.ddColumns.Name = "ddColumns";
            this.ddColumns.Size = new System.Drawing.Size(135, 23);
            this.ddColumns.TabIndex = 0;
            this.ddColumns.Text = "Insert Column";
            // 
            // ucColumnExpression
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbExpression);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "ucColumnExpression";
            this.Size = new System.Drawing.Size(626, 264);
            this.gbExpression.ResumeLayout(false);
            this.ResumeLayout(false);
            
        }

        #endregion

        private System.Windows.Forms.GroupBox gbExpression;
        private SimpleButton cmdCheckExpression;
        private DropDownButton ddOperator;
        private DropDownButton ddColumns;
        private Veldevik.Editor.SyntaxEdit txtExpression;
    }
}
