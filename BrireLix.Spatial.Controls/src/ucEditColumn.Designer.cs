using DevExpress.XtraGrid.Views.Base;

using System.Linq;
using System.Collections.Generic;

using BrireLix.Spatial.VU.Columns;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.UserControls;
using DevExpress.XtraLayout.Utils;
using System.ComponentModel;

namespace BrireLix.Spatial.Controls
{
    partial class ucEditColumn
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Control generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Label3 = new System.Windows.Forms.Label();
            this.TextBoxColumnName = new System.Windows.Forms.TextBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.GridLookUpEditType = new DevExpress.XtraEditors.GridLookUpEdit();
            this.GridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.PanelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.CheckBoxUnique = new System.Windows.Forms.CheckBox();
            this.CheckBoxKey = new System.Windows.Forms.CheckBox();
            this.CheckBoxRequired = new System.Windows.Forms.CheckBox();
            this.CheckBoxVisible = new System.Windows.Forms.CheckBox();
            this.CheckBoxReadonly = new System.Windows.Forms.CheckBox();
            this.ComboboxDisplayFormat = new System.Windows.Forms.ComboBox();
            this.LabelDisplayFormat = new System.Windows.Forms.Label();
            this.NumericUpDownMaxlen = new System.Windows.Forms.NumericUpDown();
            this.LabelMaxLength = new System.Windows.Forms.Label();
            this.CheckBoxLookup = new System.Windows.Forms.CheckBox();
            this.PanelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.TableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.LabelAutoIncrement = new DevExpress.XtraEditors.LabelControl();
            this.SpinEditStep = new DevExpress.XtraEditors.SpinEdit();
            this.CheckEditAutoIncrement = new DevExpress.XtraEditors.CheckEdit();
            this.SpinEditSeed = new DevExpress.XtraEditors.SpinEdit();
            this.LabelSeed = new DevExpress.XtraEditors.LabelControl();
            this.LabelStep = new DevExpress.XtraEditors.LabelControl();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.Label6 = new System.Windows.Forms.Label();
            this.ComboBoxDisplayColumn = new System.Windows.Forms.ComboBox();
            this.ComboBoxLookupLayer = new System.Windows.Forms.ComboBox();
            this.Label5 = new System.Windows.Forms.Label();
            this.Label7 = new System.Windows.Forms.Label();
            this.ComboBoxValueColumn = new System.Windows.Forms.ComboBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDisplayValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ucColumnExpressionTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.ucColumnExpression1 = new ucColumnExpression();
            ((System.ComponentModel.ISupportInitialize)(this.GridLookUpEditType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelControl1)).BeginInit();
            this.PanelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMaxlen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelControl2)).BeginInit();
            this.PanelControl2.SuspendLayout();
            this.TableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpinEditStep.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEditAutoIncrement.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpinEditSeed.Properties)).BeginInit();
            this.Panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.ucColumnExpressionTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(9, 14);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(76, 13);
            this.Label3.TabIndex = 0;
            this.Label3.Text = "Column name:";
            // 
            // TextBoxColumnName
            // 
            this.TextBoxColumnName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxColumnName.Location = new System.Drawing.Point(91, 11);
            this.TextBoxColumnName.Name = "TextBoxColumnName";
            this.TextBoxColumnName.Size = new System.Drawing.Size(583, 21);
            this.TextBoxColumnName.TabIndex = 1;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Location = new System.Drawing.Point(9, 41);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(35, 13);
            this.Label4.TabIndex = 2;
            this.Label4.Text = "Type:";
            // 
            // GridLookUpEditType
            // 
            this.GridLookUpEditType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridLookUpEditType.Location = new System.Drawing.Point(91, 37);
            this.GridLookUpEditType.Name = "GridLookUpEditType";
            this.GridLookUpEditType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.GridLookUpEditType.Properties.PopupView = this.GridView1;
            this.GridLookUpEditType.Size = new System.Drawing.Size(584, 20);
            this.GridLookUpEditType.TabIndex = 3;
            this.GridLookUpEditType.EditValueChanged += new System.EventHandler(this.GridLookUpEditType_EditValueChanged);
            // 
            // GridView1
            // 
            this.GridView1.ColumnPanelRowHeight = 0;
            this.GridView1.DetailHeight = 182;
            this.GridView1.FixedLineWidth = 1;
            this.GridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.GridView1.FooterPanelHeight = 0;
            this.GridView1.GroupRowHeight = 0;
            this.GridView1.LevelIndent = 0;
            this.GridView1.Name = "GridView1";
            this.GridView1.OptionsEditForm.PopupEditFormWidth = 300;
            this.GridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.GridView1.OptionsView.ShowGroupPanel = false;
            this.GridView1.PreviewIndent = 0;
            this.GridView1.RowHeight = 0;
            this.GridView1.ViewCaptionHeight = 0;
            // 
            // PanelControl1
            // 
            this.PanelControl1.Controls.Add(this.CheckBoxUnique);
            this.PanelControl1.Controls.Add(this.CheckBoxKey);
            this.PanelControl1.Controls.Add(this.CheckBoxRequired);
            this.PanelControl1.Controls.Add(this.CheckBoxVisible);
            this.PanelControl1.Controls.Add(this.CheckBoxReadonly);
            this.PanelControl1.Controls.Add(this.ComboboxDisplayFormat);
            this.PanelControl1.Controls.Add(this.LabelDisplayFormat);
            this.PanelControl1.Controls.Add(this.NumericUpDownMaxlen);
            this.PanelControl1.Controls.Add(this.LabelMaxLength);
            this.PanelControl1.Controls.Add(this.CheckBoxLookup);
            this.PanelControl1.Controls.Add(this.GridLookUpEditType);
            this.PanelControl1.Controls.Add(this.Label4);
            this.PanelControl1.Controls.Add(this.TextBoxColumnName);
            this.PanelControl1.Controls.Add(this.Label3);
            this.PanelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelControl1.Location = new System.Drawing.Point(3, 3);
            this.PanelControl1.Name = "PanelControl1";
            this.PanelControl1.Size = new System.Drawing.Size(687, 162);
            this.PanelControl1.TabIndex = 0;
            // 
            // CheckBoxUnique
            // 
            this.CheckBoxUnique.AutoSize = true;
            this.CheckBoxUnique.Location = new System.Drawing.Point(361, 117);
            this.CheckBoxUnique.Name = "CheckBoxUnique";
            this.CheckBoxUnique.Size = new System.Drawing.Size(59, 17);
            this.CheckBoxUnique.TabIndex = 13;
            this.CheckBoxUnique.Text = "Distinct";
            this.CheckBoxUnique.UseVisualStyleBackColor = true;
            // 
            // CheckBoxKey
            // 
            this.CheckBoxKey.AutoSize = true;
            this.CheckBoxKey.Location = new System.Drawing.Point(311, 117);
            this.CheckBoxKey.Name = "CheckBoxKey";
            this.CheckBoxKey.Size = new System.Drawing.Size(44, 17);
            this.CheckBoxKey.TabIndex = 12;
            this.CheckBoxKey.Text = "Identifier";
            this.CheckBoxKey.UseVisualStyleBackColor = true;
            // 
            // CheckBoxRequired
            // 
            this.CheckBoxRequired.AutoSize = true;
            this.CheckBoxRequired.Location = new System.Drawing.Point(236, 117);
            this.CheckBoxRequired.Name = "CheckBoxRequired";
            this.CheckBoxRequired.Size = new System.Drawing.Size(69, 17);
            this.CheckBoxRequired.TabIndex = 11;
            this.CheckBoxRequired.Text = "Required";
            this.CheckBoxRequired.UseVisualStyleBackColor = true;
            // 
            // CheckBoxVisible
            // 
            this.CheckBoxVisible.AutoSize = true;
            this.CheckBoxVisible.Location = new System.Drawing.Point(173, 117);
            this.CheckBoxVisible.Name = "CheckBoxVisible";
            this.CheckBoxVisible.Size = new System.Drawing.Size(55, 17);
            this.CheckBoxVisible.TabIndex = 10;
            this.CheckBoxVisible.Text = "Visible";
            this.CheckBoxVisible.UseVisualStyleBackColor = true;
            // 
            // CheckBoxReadonly
            // 
            this.CheckBoxReadonly.AutoSize = true;
            this.CheckBoxReadonly.Location = new System.Drawing.Point(91, 117);
            this.CheckBoxReadonly.Name = "CheckBoxReadonly";
            this.CheckBoxReadonly.Size = new System.Drawing.Size(76, 17);
            this.CheckBoxReadonly.TabIndex = 9;
            this.CheckBoxReadonly.Text = "Read Only";
            this.CheckBoxReadonly.UseVisualStyleBackColor = true;
            // 
            // ComboboxDisplayFormat
            // 
            this.ComboboxDisplayFormat.FormattingEnabled = true;
            this.ComboboxDisplayFormat.Items.AddRange(new object[] {
            "",
            "d2",
            "c2",
            "D",
            "T",
            "yyyy-MM",
            "ddd yyyyy-MMM",
            "yyyy-MMM",
            "ddd MMM d, yyyy",
            "dddd, MMMM d, yyyy",
            "d",
            "d MMMM",
            "yyyy",
            "yyyy-MM-dd",
            "ddd, d MMM yyyy HH\':\'mm tt",
            "ddd, d MMM yyyy HH\':\'mm\':\'ss",
            "t",
            "HH\':\'mm\':\'ss",
            "HH\':\'mm",
            "M",
            "f",
            "F"});
            this.ComboboxDisplayFormat.Location = new System.Drawing.Point(91, 89);
            this.ComboboxDisplayFormat.Name = "ComboboxDisplayFormat";
            this.ComboboxDisplayFormat.Size = new System.Drawing.Size(160, 21);
            this.ComboboxDisplayFormat.TabIndex = 8;
            // 
            // LabelDisplayFormat
            // 
            this.LabelDisplayFormat.AutoSize = true;
            this.LabelDisplayFormat.Location = new System.Drawing.Point(9, 92);
            this.LabelDisplayFormat.Name = "LabelDisplayFormat";
            this.LabelDisplayFormat.Size = new System.Drawing.Size(45, 13);
            this.LabelDisplayFormat.TabIndex = 7;
            this.LabelDisplayFormat.Text = "Format:";
            // 
            // NumericUpDownMaxlen
            // 
            this.NumericUpDownMaxlen.Location = new System.Drawing.Point(91, 63);
            this.NumericUpDownMaxlen.Maximum = new decimal(new int[] {
            0,
            1,
            0,
            0});
            this.NumericUpDownMaxlen.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.NumericUpDownMaxlen.Name = "NumericUpDownMaxlen";
            this.NumericUpDownMaxlen.Size = new System.Drawing.Size(52, 21);
            this.NumericUpDownMaxlen.TabIndex = 6;
            this.NumericUpDownMaxlen.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // LabelMaxLength
            // 
            this.LabelMaxLength.AutoSize = true;
            this.LabelMaxLength.Location = new System.Drawing.Point(9, 65);
            this.LabelMaxLength.Name = "LabelMaxLength";
            this.LabelMaxLength.Size = new System.Drawing.Size(39, 13);
            this.LabelMaxLength.TabIndex = 5;
            this.LabelMaxLength.Text = "Length";
            // 
            // CheckBoxLookup
            // 
            this.CheckBoxLookup.AutoSize = true;
            this.CheckBoxLookup.Location = new System.Drawing.Point(91, 140);
            this.CheckBoxLookup.Name = "CheckBoxLookup";
            this.CheckBoxLookup.Size = new System.Drawing.Size(184, 17);
            this.CheckBoxLookup.TabIndex = 4;
            this.CheckBoxLookup.Text = "Provide look-up list of valid values";
            this.CheckBoxLookup.UseVisualStyleBackColor = true;
            this.CheckBoxLookup.CheckedChanged += new System.EventHandler(this.CheckBoxLookup_CheckedChanged);
            // 
            // PanelControl2
            // 
            this.PanelControl2.Controls.Add(this.TableLayoutPanel2);
            this.PanelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelControl2.Location = new System.Drawing.Point(3, 165);
            this.PanelControl2.Name = "PanelControl2";
            this.PanelControl2.Size = new System.Drawing.Size(687, 100);
            this.PanelControl2.TabIndex = 8;
            this.PanelControl2.Visible = false;
            // 
            // TableLayoutPanel2
            // 
            this.TableLayoutPanel2.ColumnCount = 2;
            this.TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel2.Controls.Add(this.LabelAutoIncrement, 0, 0);
            this.TableLayoutPanel2.Controls.Add(this.SpinEditStep, 1, 2);
            this.TableLayoutPanel2.Controls.Add(this.CheckEditAutoIncrement, 1, 0);
            this.TableLayoutPanel2.Controls.Add(this.SpinEditSeed, 1, 1);
            this.TableLayoutPanel2.Controls.Add(this.LabelSeed, 0, 1);
            this.TableLayoutPanel2.Controls.Add(this.LabelStep, 0, 2);
            this.TableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel2.Location = new System.Drawing.Point(2, 2);
            this.TableLayoutPanel2.Name = "TableLayoutPanel2";
            this.TableLayoutPanel2.RowCount = 3;
            this.TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.TableLayoutPanel2.Size = new System.Drawing.Size(683, 96);
            this.TableLayoutPanel2.TabIndex = 1;
            // 
            // LabelAutoIncrement
            // 
            this.LabelAutoIncrement.Location = new System.Drawing.Point(3, 3);
            this.LabelAutoIncrement.Name = "LabelAutoIncrement";
            this.LabelAutoIncrement.Size = new System.Drawing.Size(75, 13);
            this.LabelAutoIncrement.TabIndex = 3;
            this.LabelAutoIncrement.Text = "Auto Increment:";
            // 
            // SpinEditStep
            // 
            this.SpinEditStep.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SpinEditStep.Enabled = false;
            this.SpinEditStep.Location = new System.Drawing.Point(84, 67);
            this.SpinEditStep.Name = "SpinEditStep";
            this.SpinEditStep.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SpinEditStep.Properties.IsFloatValue = false;
            this.SpinEditStep.Properties.Mask.EditMask = "N00";
            this.SpinEditStep.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.SpinEditStep.Properties.MinValue = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.SpinEditStep.Size = new System.Drawing.Size(100, 20);
            this.SpinEditStep.TabIndex = 2;
            // 
            // CheckEditAutoIncrement
            // 
            this.CheckEditAutoIncrement.Location = new System.Drawing.Point(84, 3);
            this.CheckEditAutoIncrement.Name = "CheckEditAutoIncrement";
            this.CheckEditAutoIncrement.Properties.Caption = "";
            this.CheckEditAutoIncrement.Size = new System.Drawing.Size(75, 20);
            this.CheckEditAutoIncrement.TabIndex = 0;
            this.CheckEditAutoIncrement.CheckedChanged += new System.EventHandler(this.CheckEditAutoIncrement_CheckedChanged);
            // 
            // SpinEditSeed
            // 
            this.SpinEditSeed.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.SpinEditSeed.Enabled = false;
            this.SpinEditSeed.Location = new System.Drawing.Point(84, 35);
            this.SpinEditSeed.Name = "SpinEditSeed";
            this.SpinEditSeed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SpinEditSeed.Properties.IsFloatValue = false;
            this.SpinEditSeed.Properties.Mask.EditMask = "N00";
            this.SpinEditSeed.Properties.MaxValue = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.SpinEditSeed.Properties.MinValue = new decimal(new int[] {
            1410065407,
            2,
            0,
            -2147483648});
            this.SpinEditSeed.Size = new System.Drawing.Size(100, 20);
            this.SpinEditSeed.TabIndex = 1;
            // 
            // LabelSeed
            // 
            this.LabelSeed.Location = new System.Drawing.Point(3, 35);
            this.LabelSeed.Name = "LabelSeed";
            this.LabelSeed.Size = new System.Drawing.Size(24, 13);
            this.LabelSeed.TabIndex = 4;
            this.LabelSeed.Text = "Start";
            // 
            // LabelStep
            // 
            this.LabelStep.Location = new System.Drawing.Point(3, 67);
            this.LabelStep.Name = "LabelStep";
            this.LabelStep.Size = new System.Drawing.Size(49, 13);
            this.LabelStep.TabIndex = 5;
            this.LabelStep.Text = "Increment";
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.tabControl1);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel1.Location = new System.Drawing.Point(3, 265);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(687, 227);
            this.Panel1.TabIndex = 2;
            this.Panel1.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(687, 227);
            this.tabControl1.TabIndex = 6;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.Label6);
            this.tabPage2.Controls.Add(this.ComboBoxDisplayColumn);
            this.tabPage2.Controls.Add(this.ComboBoxLookupLayer);
            this.tabPage2.Controls.Add(this.Label5);
            this.tabPage2.Controls.Add(this.Label7);
            this.tabPage2.Controls.Add(this.ComboBoxValueColumn);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(679, 201);
            this.tabPage2.TabIndex = 0;
            this.tabPage2.Text = "Column Mapping";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // Label6
            // 
            this.Label6.AutoSize = true;
            this.Label6.Location = new System.Drawing.Point(6, 12);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(75, 13);
            this.Label6.TabIndex = 0;
            this.Label6.Text = "Lookup Layer:";
            // 
            // ComboBoxDisplayColumn
            // 
            this.ComboBoxDisplayColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComboBoxDisplayColumn.FormattingEnabled = true;
            this.ComboBoxDisplayColumn.Location = new System.Drawing.Point(96, 63);
            this.ComboBoxDisplayColumn.Name = "ComboBoxDisplayColumn";
            this.ComboBoxDisplayColumn.Size = new System.Drawing.Size(566, 21);
            this.ComboBoxDisplayColumn.TabIndex = 5;
            // 
            // ComboBoxLookupLayer
            // 
            this.ComboBoxLookupLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComboBoxLookupLayer.FormattingEnabled = true;
            this.ComboBoxLookupLayer.Location = new System.Drawing.Point(96, 9);
            this.ComboBoxLookupLayer.Name = "ComboBoxLookupLayer";
            this.ComboBoxLookupLayer.Size = new System.Drawing.Size(566, 21);
            this.ComboBoxLookupLayer.TabIndex = 1;
            this.ComboBoxLookupLayer.SelectedValueChanged += new System.EventHandler(this.ComboBoxLookupLayer_SelectedValueChanged);
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Location = new System.Drawing.Point(6, 66);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(82, 13);
            this.Label5.TabIndex = 4;
            this.Label5.Text = "Display Column:";
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Location = new System.Drawing.Point(6, 39);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(75, 13);
            this.Label7.TabIndex = 2;
            this.Label7.Text = "Value Column:";
            // 
            // ComboBoxValueColumn
            // 
            this.ComboBoxValueColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComboBoxValueColumn.FormattingEnabled = true;
            this.ComboBoxValueColumn.Location = new System.Drawing.Point(96, 36);
            this.ComboBoxValueColumn.Name = "ComboBoxValueColumn";
            this.ComboBoxValueColumn.Size = new System.Drawing.Size(566, 21);
            this.ComboBoxValueColumn.TabIndex = 3;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.gridControl1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(679, 203);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "Literal Lookup List";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // gridControl1
            // 
            this.gridControl1.ContextMenuStrip = this.contextMenuStrip1;
            this.gridControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(3, 3);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(673, 197);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // gridView1
            // 
            this.gridView1.ColumnPanelRowHeight = 0;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colValue,
            this.colDisplayValue,
            this.colComment});
            this.gridView1.DetailHeight = 182;
            this.gridView1.FixedLineWidth = 1;
            this.gridView1.FooterPanelHeight = 0;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.GroupRowHeight = 0;
            this.gridView1.LevelIndent = 0;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsEditForm.PopupEditFormWidth = 300;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.PreviewIndent = 0;
            this.gridView1.RowHeight = 0;
            this.gridView1.ViewCaptionHeight = 0;
            // 
            // colValue
            // 
            this.colValue.Caption = "Value";
            this.colValue.FieldName = "Value";
            this.colValue.MinWidth = 10;
            this.colValue.Name = "colValue";
            this.colValue.ToolTip = "Enter a value that will be stored for this item.";
            this.colValue.Visible = true;
            this.colValue.VisibleIndex = 0;
            this.colValue.Width = 37;
            // 
            // colDisplayValue
            // 
            this.colDisplayValue.Caption = "Display";
            this.colDisplayValue.FieldName = "Display";
            this.colDisplayValue.MinWidth = 10;
            this.colDisplayValue.Name = "colDisplayValue";
            this.colDisplayValue.ToolTip = "Enter a value that will be displayed to users of this item.";
            this.colDisplayValue.Visible = true;
            this.colDisplayValue.VisibleIndex = 1;
            this.colDisplayValue.Width = 37;
            // 
            // colComment
            // 
            this.colComment.Caption = "Comment";
            this.colComment.FieldName = "Comment";
            this.colComment.MinWidth = 10;
            this.colComment.Name = "colComment";
            this.colComment.ToolTip = "Any comments.";
            this.colComment.Visible = true;
            this.colComment.VisibleIndex = 2;
            this.colComment.Width = 37;
            // 
            // ucColumnExpressionTabControl
            // 
            this.ucColumnExpressionTabControl.Controls.Add(this.tabPage1);
            this.ucColumnExpressionTabControl.Controls.Add(this.tabPage4);
            this.ucColumnExpressionTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucColumnExpressionTabControl.Location = new System.Drawing.Point(0, 0);
            this.ucColumnExpressionTabControl.Name = "ucColumnExpressionTabControl";
            this.ucColumnExpressionTabControl.SelectedIndex = 0;
            this.ucColumnExpressionTabControl.Size = new System.Drawing.Size(701, 521);
            this.ucColumnExpressionTabControl.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.Panel1);
            this.tabPage1.Controls.Add(this.PanelControl2);
            this.tabPage1.Controls.Add(this.PanelControl1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(693, 495);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Display";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.ucColumnExpression1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage4.Size = new System.Drawing.Size(693, 495);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "Expression";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // ucColumnExpression1
            // 
            this.ucColumnExpression1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucColumnExpression1.Expression = "";
            this.ucColumnExpression1.Location = new System.Drawing.Point(2, 2);
            this.ucColumnExpression1.Margin = new System.Windows.Forms.Padding(1);
            this.ucColumnExpression1.Name = "ucColumnExpression1";
            this.ucColumnExpression1.Size = new System.Drawing.Size(689, 491);
            this.ucColumnExpression1.TabIndex = 0;
            this.ucColumnExpression1.Table = null;
            this.ucColumnExpression1.SuggestColumnName += new System.EventHandler<string>(this.ucColumnExpression1_SuggestColumnName);
            // 
            // ucEditColumn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucColumnExpressionTabControl);
            this.Name = "ucEditColumn";
            this.Size = new System.Drawing.Size(701, 521);
            ((System.ComponentModel.ISupportInitialize)(this.GridLookUpEditType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelControl1)).EndInit();
            this.PanelControl1.ResumeLayout(false);
            this.PanelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMaxlen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelControl2)).EndInit();
            this.PanelControl2.ResumeLayout(false);
            this.TableLayoutPanel2.ResumeLayout(false);
            this.TableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpinEditStep.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEditAutoIncrement.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpinEditSeed.Properties)).EndInit();
            this.Panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ucColumnExpressionTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Member Variables
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.TextBox TextBoxColumnName;
        private System.Windows.Forms.Label Label4;
        private DevExpress.XtraEditors.GridLookUpEdit GridLookUpEditType;
        private DevExpress.XtraGrid.Views.Grid.GridView GridView1;
        private DevExpress.XtraEditors.PanelControl PanelControl1;
        private DevExpress.XtraEditors.PanelControl PanelControl2;
        private System.Windows.Forms.CheckBox CheckBoxLookup;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel2;
        private DevExpress.XtraEditors.LabelControl LabelAutoIncrement;
        private DevExpress.XtraEditors.SpinEdit SpinEditStep;
        private DevExpress.XtraEditors.SpinEdit SpinEditSeed;
        private DevExpress.XtraEditors.LabelControl LabelSeed;
        private DevExpress.XtraEditors.LabelControl LabelStep;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.ComboBox ComboboxDisplayFormat;
        private System.Windows.Forms.Label LabelDisplayFormat;
        private System.Windows.Forms.NumericUpDown NumericUpDownMaxlen;
        private System.Windows.Forms.Label LabelMaxLength;
        private System.Windows.Forms.CheckBox CheckBoxReadonly;
        private DevExpress.XtraEditors.CheckEdit CheckEditAutoIncrement;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label Label6;
        private System.Windows.Forms.ComboBox ComboBoxDisplayColumn;
        private System.Windows.Forms.ComboBox ComboBoxLookupLayer;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Label Label7;
        private System.Windows.Forms.ComboBox ComboBoxValueColumn;
        private System.Windows.Forms.TabPage tabPage3;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraGrid.Columns.GridColumn colDisplayValue;
        private DevExpress.XtraGrid.Columns.GridColumn colComment;
        private System.Windows.Forms.CheckBox CheckBoxKey;
        private System.Windows.Forms.CheckBox CheckBoxUnique;
        private System.Windows.Forms.CheckBox CheckBoxRequired;
        private System.Windows.Forms.CheckBox CheckBoxVisible;
        private System.Windows.Forms.TabControl ucColumnExpressionTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage4;
        private ucColumnExpression ucColumnExpression1;
        #endregion
    }
}
