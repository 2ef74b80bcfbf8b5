#pragma warning disable CS1591

using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    partial class frmAnnotateItems
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnnotateItems));
            tableLayoutPanel1 = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            label4 = new Label();
            label5 = new Label();
            comboBoxCalculation = new ComboBox();
            fontEditAnnotationFont = new DevExpress.XtraEditors.FontEdit();
            comboBoxFormat = new ComboBox();
            colorEditTextColor = new DevExpress.XtraEditors.ColorEdit();
            label9 = new Label();
            comboBoxLayer = new ComboBox();
            butOK = new Button();
            butCancel = new Button();
            label10 = new Label();
            numericUpDownSize = new NumericUpDown();
            gridControlColours = new DevExpress.XtraGrid.GridControl();
            gridViewColours = new DevExpress.XtraGrid.Views.Grid.GridView();
            label11 = new Label();
            butFillColours = new Button();
            numericUpDownAutoCount = new NumericUpDown();
            comboBoxPlot = new ComboBox();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)fontEditAnnotationFont.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)colorEditTextColor.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownSize).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridControlColours).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewColours).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownAutoCount).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 7;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(label4, 0, 3);
            tableLayoutPanel1.Controls.Add(label5, 0, 4);
            tableLayoutPanel1.Controls.Add(comboBoxCalculation, 1, 0);
            tableLayoutPanel1.Controls.Add(fontEditAnnotationFont, 1, 1);
            tableLayoutPanel1.Controls.Add(comboBoxFormat, 1, 3);
            tableLayoutPanel1.Controls.Add(colorEditTextColor, 1, 4);
            tableLayoutPanel1.Controls.Add(label9, 0, 5);
            tableLayoutPanel1.Controls.Add(comboBoxLayer, 1, 5);
            tableLayoutPanel1.Controls.Add(butOK, 1, 7);
            tableLayoutPanel1.Controls.Add(butCancel, 2, 7);
            tableLayoutPanel1.Controls.Add(label10, 0, 2);
            tableLayoutPanel1.Controls.Add(numericUpDownSize, 1, 2);
            tableLayoutPanel1.Controls.Add(gridControlColours, 2, 0);
            tableLayoutPanel1.Controls.Add(label11, 2, 6);
            tableLayoutPanel1.Controls.Add(butFillColours, 4, 6);
            tableLayoutPanel1.Controls.Add(numericUpDownAutoCount, 3, 6);
            tableLayoutPanel1.Controls.Add(comboBoxPlot, 1, 6);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(472, 223);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = DockStyle.Fill;
            label1.Location = new Point(3, 0);
            label1.Name = "label1";
            label1.Size = new Size(71, 27);
            label1.TabIndex = 0;
            label1.Text = "Calculation";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = DockStyle.Fill;
            label2.Location = new Point(3, 27);
            label2.Name = "label2";
            label2.Size = new Size(71, 26);
            label2.TabIndex = 1;
            label2.Text = "Font";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = DockStyle.Fill;
            label4.Location = new Point(3, 79);
            label4.Name = "label4";
            label4.Size = new Size(71, 27);
            label4.TabIndex = 2;
            label4.Text = "Value format";
            label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Dock = DockStyle.Fill;
            label5.Location = new Point(3, 106);
            label5.Name = "label5";
            label5.Size = new Size(71, 26);
            label5.TabIndex = 3;
            label5.Text = "Text colour";
            label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBoxCalculation
            // 
            comboBoxCalculation.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCalculation.FormattingEnabled = true;
            comboBoxCalculation.Items.AddRange(new object[] { "Length", "Area", "Volume" });
            comboBoxCalculation.Location = new Point(80, 3);
            comboBoxCalculation.Name = "comboBoxCalculation";
            comboBoxCalculation.Size = new Size(151, 21);
            comboBoxCalculation.TabIndex = 4;
            // 
            // fontEditAnnotationFont
            // 
            fontEditAnnotationFont.Location = new Point(80, 30);
            fontEditAnnotationFont.Name = "fontEditAnnotationFont";
            fontEditAnnotationFont.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            fontEditAnnotationFont.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.False;
            fontEditAnnotationFont.Size = new Size(151, 20);
            fontEditAnnotationFont.TabIndex = 5;
            // 
            // comboBoxFormat
            // 
            comboBoxFormat.FormattingEnabled = true;
            comboBoxFormat.Items.AddRange(new object[] { "#,###,###,###,###,###,##0.00000", "+#,###,###,###,###,###,##0.00000;-#,###,###,###,###,###,##0.00000", "#,###,###,##0.00", "#,###,##0.00" });
            comboBoxFormat.Location = new Point(80, 82);
            comboBoxFormat.Name = "comboBoxFormat";
            comboBoxFormat.Size = new Size(151, 21);
            comboBoxFormat.TabIndex = 6;
            // 
            // colorEditTextColor
            // 
            colorEditTextColor.EditValue = Color.Empty;
            colorEditTextColor.Location = new Point(80, 109);
            colorEditTextColor.Name = "colorEditTextColor";
            colorEditTextColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            colorEditTextColor.Size = new Size(151, 20);
            colorEditTextColor.TabIndex = 7;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Dock = DockStyle.Fill;
            label9.Location = new Point(3, 132);
            label9.Name = "label9";
            label9.Size = new Size(71, 27);
            label9.TabIndex = 8;
            label9.Text = "Layer";
            label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBoxLayer
            // 
            comboBoxLayer.FormattingEnabled = true;
            comboBoxLayer.Location = new Point(80, 135);
            comboBoxLayer.Name = "comboBoxLayer";
            comboBoxLayer.Size = new Size(151, 21);
            comboBoxLayer.TabIndex = 9;
            // 
            // butOK
            // 
            butOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            butOK.AutoSize = true;
            butOK.Location = new Point(80, 194);
            butOK.Name = "butOK";
            butOK.Size = new Size(72, 26);
            butOK.TabIndex = 10;
            butOK.Text = "OK";
            butOK.UseVisualStyleBackColor = true;
            butOK.Click += new EventHandler(butOK_Click);
            // 
            // butCancel
            // 
            butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            butCancel.AutoSize = true;
            butCancel.Location = new Point(237, 190);
            butCancel.Name = "butCancel";
            butCancel.Size = new Size(75, 30);
            butCancel.TabIndex = 11;
            butCancel.Text = "Cancel";
            butCancel.UseVisualStyleBackColor = true;
            butCancel.Click += new EventHandler(butCancel_Click);
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Dock = DockStyle.Fill;
            label10.Location = new Point(3, 53);
            label10.Name = "label10";
            label10.Size = new Size(71, 26);
            label10.TabIndex = 12;
            label10.Text = "Size";
            label10.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numericUpDownSize
            // 
            numericUpDownSize.AutoSize = true;
            numericUpDownSize.DecimalPlaces = 1;
            numericUpDownSize.Location = new Point(80, 56);
            numericUpDownSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            numericUpDownSize.Name = "numericUpDownSize";
            numericUpDownSize.Size = new Size(50, 20);
            numericUpDownSize.TabIndex = 13;
            // 
            // gridControlColours
            // 
            tableLayoutPanel1.SetColumnSpan(gridControlColours, 5);
            gridControlColours.Dock = DockStyle.Fill;
            gridControlColours.Location = new Point(237, 3);
            gridControlColours.MainView = gridViewColours;
            gridControlColours.Name = "gridControlColours";
            tableLayoutPanel1.SetRowSpan(gridControlColours, 6);
            gridControlColours.Size = new Size(235, 153);
            gridControlColours.TabIndex = 14;
            gridControlColours.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewColours });
            // 
            // gridViewColours
            // 
            gridViewColours.GridControl = gridControlColours;
            gridViewColours.Name = "gridViewColours";
            gridViewColours.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            gridViewColours.OptionsView.ShowGroupPanel = false;
            gridViewColours.PopupMenuShowing += gridViewColours_PopupMenuShowing;
            // 
            // label11
            // 
            label11.Dock = DockStyle.Fill;
            label11.Location = new Point(237, 159);
            label11.Name = "label11";
            label11.Size = new Size(75, 27);
            label11.TabIndex = 15;
            label11.Text = "Auto Fill Colours";
            label11.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // butFillColours
            // 
            butFillColours.Location = new Point(369, 162);
            butFillColours.Name = "butFillColours";
            butFillColours.Size = new Size(80, 20);
            butFillColours.TabIndex = 17;
            butFillColours.Text = "Fill";
            butFillColours.UseVisualStyleBackColor = true;
            butFillColours.Click += new EventHandler(butFillColours_Click);
            // 
            // numericUpDownAutoCount
            // 
            numericUpDownAutoCount.Location = new Point(318, 162);
            numericUpDownAutoCount.Name = "numericUpDownAutoCount";
            numericUpDownAutoCount.Size = new Size(45, 20);
            numericUpDownAutoCount.TabIndex = 16;
            numericUpDownAutoCount.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // comboBoxPlot
            // 
            comboBoxPlot.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPlot.FormattingEnabled = true;
            comboBoxPlot.Items.AddRange(new object[] { "None", "Annotation", "Element", "Both" });
            comboBoxPlot.Location = new Point(80, 162);
            comboBoxPlot.Name = "comboBoxPlot";
            comboBoxPlot.Size = new Size(151, 21);
            comboBoxPlot.TabIndex = 18;
            // 
            // frmAnnotateItems
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(472, 223);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = ((Icon)(resources.GetObject("frmAnnotateItems.Icon")));
            Name = "frmAnnotateItems";
            Text = "Annotate  Selected Items";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)fontEditAnnotationFont.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)colorEditTextColor.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownSize).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridControlColours).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewColours).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownAutoCount).EndInit();
            ResumeLayout(false);
        }        

        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label4;
        private Label label5;
        private ComboBox comboBoxCalculation;
        private DevExpress.XtraEditors.FontEdit fontEditAnnotationFont;
        private ComboBox comboBoxFormat;
        private DevExpress.XtraEditors.ColorEdit colorEditTextColor;
        private Label label9;
        private ComboBox comboBoxLayer;
        private Button butOK;
        private Button butCancel;
        private Label label10;
        private NumericUpDown numericUpDownSize;
        private DevExpress.XtraGrid.GridControl gridControlColours;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColours;
        private Label label11;
        private Button butFillColours;
        private NumericUpDown numericUpDownAutoCount;
        private ComboBox comboBoxPlot;
    }
}
#pragma warning restore CS1591
