using System;
using DevExpress.Utils;

namespace BrireLix.Spatial.Controls
{
    partial class ucProjection
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucProjection));
            this.cmdValidateProjection = new DevExpress.XtraEditors.SimpleButton();
            this.cmddeleteCurrentPredefined = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAddToPredefinedProjections = new DevExpress.XtraEditors.SimpleButton();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.numSRID = new System.Windows.Forms.NumericUpDown();
            this.chkWellKnownText = new System.Windows.Forms.CheckBox();
            this.gdLookup = new DevExpress.XtraEditors.GridLookUpEdit();
            this.gvLookup = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcAuthority = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCentralmeridian = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcIsProjected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPrimeMeridian = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcRemarks = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSemiMajor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSemiMinor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcUserDefined = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSRID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtProjectionWKT = new Veldevik.Editor.SyntaxEdit(this.components);
            this.psrWkt = new Veldevik.Syntax.Parser(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numSRID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLookup)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdValidateProjection
            // 
            this.cmdValidateProjection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdValidateProjection.Location = new System.Drawing.Point(1015, 25);
            this.cmdValidateProjection.Name = "cmdValidateProjection";
            this.cmdValidateProjection.Size = new System.Drawing.Size(164, 19);
            this.cmdValidateProjection.TabIndex = 7;
            this.cmdValidateProjection.Text = "Validate";
            this.ttMain.SetToolTip(this.cmdValidateProjection, "Validate current projection");
            this.cmdValidateProjection.Click += new System.EventHandler(this.cmdValidateProjection_Click);
            // 
            // cmddeleteCurrentPredefined
            // 
            this.cmddeleteCurrentPredefined.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmddeleteCurrentPredefined.Location = new System.Drawing.Point(847, 25);
            this.cmddeleteCurrentPredefined.Name = "cmddeleteCurrentPredefined";
            this.cmddeleteCurrentPredefined.Size = new System.Drawing.Size(162, 19);
            this.cmddeleteCurrentPredefined.TabIndex = 6;
            this.cmddeleteCurrentPredefined.Text = "Delete";
            this.ttMain.SetToolTip(this.cmddeleteCurrentPredefined, "Delete currently selected predefined projection");
            this.cmddeleteCurrentPredefined.Click += new System.EventHandler(this.cmdDeleteCurrentPredefined_Click);
            // 
            // cmdAddToPredefinedProjections
            // 
            this.cmdAddToPredefinedProjections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdAddToPredefinedProjections.Location = new System.Drawing.Point(425, 25);
            this.cmdAddToPredefinedProjections.Name = "cmdAddToPredefinedProjections";
            this.cmdAddToPredefinedProjections.Size = new System.Drawing.Size(416, 19);
            this.cmdAddToPredefinedProjections.TabIndex = 5;
            this.cmdAddToPredefinedProjections.Text = "Add  predefined";
            this.ttMain.SetToolTip(this.cmdAddToPredefinedProjections, "Add current projection to predefined list");
            this.cmdAddToPredefinedProjections.Click += new System.EventHandler(this.cmdAddToPredefinedProjections_Click);
            // 
            // numSRID
            // 
            this.numSRID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numSRID.Location = new System.Drawing.Point(1137, 1);
            this.numSRID.Margin = new System.Windows.Forms.Padding(1);
            this.numSRID.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numSRID.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.numSRID.Name = "numSRID";
            this.numSRID.Size = new System.Drawing.Size(44, 20);
            this.numSRID.TabIndex = 10;
            this.ttMain.SetToolTip(this.numSRID, "The Spatial Reference ID of this projection. Specify 0 if it is not needed");
            // 
            // chkWellKnownText
            // 
            this.chkWellKnownText.AutoSize = true;
            this.chkWellKnownText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkWellKnownText.Location = new System.Drawing.Point(1, 23);
            this.chkWellKnownText.Margin = new System.Windows.Forms.Padding(1);
            this.chkWellKnownText.Name = "chkWellKnownText";
            this.chkWellKnownText.Size = new System.Drawing.Size(420, 23);
            this.chkWellKnownText.TabIndex = 11;
            this.chkWellKnownText.Text = "Well known text";
            this.ttMain.SetToolTip(this.chkWellKnownText, "Show the Well Known Text of the projection, and allow editing of it.");
            this.chkWellKnownText.UseVisualStyleBackColor = true;
            this.chkWellKnownText.CheckedChanged += new System.EventHandler(this.chkWellKnownText_CheckedChanged);
            // 
            // gdLookup
            // 
            this.gdLookup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.gdLookup, 2);
            this.gdLookup.Location = new System.Drawing.Point(1, 1);
            this.gdLookup.Margin = new System.Windows.Forms.Padding(1);
            this.gdLookup.Name = "gdLookup";
            this.gdLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.gdLookup.Properties.DisplayMember = "Name";
            this.gdLookup.Properties.NullText = "[No projection specified]";
            this.gdLookup.Properties.PopupFormMinSize = new System.Drawing.Size(500, 208);
            this.gdLookup.Properties.PopupView = this.gvLookup;
            this.gdLookup.Properties.ValueMember = "Value";
            this.gdLookup.Size = new System.Drawing.Size(842, 20);
            this.gdLookup.TabIndex = 12;
            this.gdLookup.EditValueChanged += new System.EventHandler(this.gdLookup_EditValueChanged);
            // 
            // gvLookup
            // 
            this.gvLookup.ColumnPanelRowHeight = 0;
            this.gvLookup.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcName,
            this.gcAuthority,
            this.gcCentralmeridian,
            this.gcIsProjected,
            this.gcPrimeMeridian,
            this.gcRemarks,
            this.gcSemiMajor,
            this.gcSemiMinor,
            this.gcUserDefined,
            this.gcSRID});
            this.gvLookup.DetailHeight = 182;
            this.gvLookup.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gvLookup.FooterPanelHeight = 0;
            this.gvLookup.GroupRowHeight = 0;
            this.gvLookup.LevelIndent = 0;
            this.gvLookup.Name = "gvLookup";
            this.gvLookup.OptionsBehavior.ReadOnly = true;
            this.gvLookup.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvLookup.OptionsView.EnableAppearanceEvenRow = true;
            this.gvLookup.OptionsView.EnableAppearanceOddRow = true;
            this.gvLookup.OptionsView.ShowAutoFilterRow = true;
            this.gvLookup.OptionsView.ShowGroupPanel = false;
            this.gvLookup.PreviewIndent = 0;
            this.gvLookup.RowHeight = 0;
            this.gvLookup.ViewCaptionHeight = 0;
            // 
            // gcName
            // 
            this.gcName.Caption = "Name";
            this.gcName.FieldName = "Name";
            this.gcName.MinWidth = 10;
            this.gcName.Name = "gcName";
            this.gcName.Visible = true;
            this.gcName.VisibleIndex = 0;
            this.gcName.Width = 37;
            // 
            // gcAuthority
            // 
            this.gcAuthority.Caption = "Authority";
            this.gcAuthority.FieldName = "Authority";
            this.gcAuthority.MinWidth = 10;
            this.gcAuthority.Name = "gcAuthority";
            this.gcAuthority.Visible = true;
            this.gcAuthority.VisibleIndex = 1;
            this.gcAuthority.Width = 37;
            // 
            // gcCentralmeridian
            // 
            this.gcCentralmeridian.Caption = "Central meridian";
            this.gcCentralmeridian.DisplayFormat.FormatString = "0.0";
            this.gcCentralmeridian.DisplayFormat.FormatType = FormatType.Numeric;
            this.gcCentralmeridian.FieldName = "CentralMeridian";
            this.gcCentralmeridian.MinWidth = 10;
            this.gcCentralmeridian.Name = "gcCentralmeridian";
            this.gcCentralmeridian.Visible = true;
            this.gcCentralmeridian.VisibleIndex = 2;
            this.gcCentralmeridian.Width = 37;
            // 
            // gcIsProjected
            // 
            this.gcIsProjected.Caption = "Projected";
            this.gcIsProjected.FieldName = "IsProjected";
            this.gcIsProjected.MinWidth = 10;
            this.gcIsProjected.Name = "gcIsProjected";
            this.gcIsProjected.Visible = true;
            this.gcIsProjected.VisibleIndex = 3;
            this.gcIsProjected.Width = 37;
            // 
            // gcPrimeMeridian
            // 
            this.gcPrimeMeridian.Caption = "Prime meridian";
            this.gcPrimeMeridian.DisplayFormat.FormatString = "0.0";
            this.gcPrimeMeridian.DisplayFormat.FormatType = FormatType.Numeric;
            this.gcPrimeMeridian.FieldName = "PrimeMeridian";
            this.gcPrimeMeridian.MinWidth = 10;
            this.gcPrimeMeridian.Name = "gcPrimeMeridian";
            this.gcPrimeMeridian.Visible = true;
            this.gcPrimeMeridian.VisibleIndex = 4;
            this.gcPrimeMeridian.Width = 37;
            // 
            // gcRemarks
            // 
            this.gcRemarks.Caption = "Remarks";
            this.gcRemarks.FieldName = "Remarks";
            this.gcRemarks.MinWidth = 10;
            this.gcRemarks.Name = "gcRemarks";
            this.gcRemarks.Visible = true;
            this.gcRemarks.VisibleIndex = 5;
            this.gcRemarks.Width = 37;
            // 
            // gcSemiMajor
            // 
            this.gcSemiMajor.Caption = "Semimajor axis";
            this.gcSemiMajor.DisplayFormat.FormatString = "0.00";
            this.gcSemiMajor.DisplayFormat.FormatType = FormatType.Numeric;
            this.gcSemiMajor.FieldName = "SemiMajorAxis";
            this.gcSemiMajor.MinWidth = 10;
            this.gcSemiMajor.Name = "gcSemiMajor";
            this.gcSemiMajor.Visible = true;
            this.gcSemiMajor.VisibleIndex = 6;
            this.gcSemiMajor.Width = 37;
            // 
            // gcSemiMinor
            // 
            this.gcSemiMinor.Caption = "Semiminor axis";
            this.gcSemiMinor.DisplayFormat.FormatString = "0.00";
            this.gcSemiMinor.DisplayFormat.FormatType = FormatType.Numeric;
            this.gcSemiMinor.FieldName = "SemiMinorAxis";
            this.gcSemiMinor.MinWidth = 10;
            this.gcSemiMinor.Name = "gcSemiMinor";
            this.gcSemiMinor.Visible = true;
            this.gcSemiMinor.VisibleIndex = 7;
            this.gcSemiMinor.Width = 37;
            // 
            // gcUserDefined
            // 
            this.gcUserDefined.Caption = "Userdefined";
            this.gcUserDefined.FieldName = "UserDefined";
            this.gcUserDefined.MinWidth = 10;
            this.gcUserDefined.Name = "gcUserDefined";
            this.gcUserDefined.Visible = true;
            this.gcUserDefined.VisibleIndex = 8;
            this.gcUserDefined.Width = 37;
            // 
            // gcSRID
            // 
            this.gcSRID.Caption = "SRID";
            this.gcSRID.FieldName = "SRID";
            this.gcSRID.MinWidth = 10;
            this.gcSRID.Name = "gcSRID";
            this.gcSRID.Visible = true;
            this.gcSRID.VisibleIndex = 9;
            this.gcSRID.Width = 37;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(845, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(166, 22);
            this.label2.TabIndex = 9;
            this.label2.Text = "SRID:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35.71429F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35.71429F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutPanel1.Controls.Add(this.cmdValidateProjection, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmddeleteCurrentPredefined, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.gdLookup, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdAddToPredefinedProjections, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkWellKnownText, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numSRID, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtProjectionWKT, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1182, 534);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // txtProjectionWKT
            // 
            this.txtProjectionWKT.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.txtProjectionWKT, 4);
            this.txtProjectionWKT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProjectionWKT.Lexer = this.psrWkt;
            this.txtProjectionWKT.Location = new System.Drawing.Point(1, 48);
            this.txtProjectionWKT.Margin = new System.Windows.Forms.Padding(1);
            this.txtProjectionWKT.Name = "txtProjectionWKT";
            this.txtProjectionWKT.Size = new System.Drawing.Size(1180, 485);
            this.txtProjectionWKT.TabIndex = 13;
            this.txtProjectionWKT.Text = "";
            this.txtProjectionWKT.WordWrap = true;
            this.txtProjectionWKT.TextChanged += new System.EventHandler(this.txtProjectionWKT_TextChanged);
            // 
            // psrWkt
            // 
            this.psrWkt.XmlScheme = resources.GetString("psrWkt.XmlScheme");
            // 
            // ucProjection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucProjection";
            this.Size = new System.Drawing.Size(1182, 534);
            this.Load += new System.EventHandler(this.ucProjection_Load);
            this.Resize += new System.EventHandler(this.ucProjection_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.numSRID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLookup)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton cmdValidateProjection;
        private DevExpress.XtraEditors.SimpleButton cmddeleteCurrentPredefined;
        private DevExpress.XtraEditors.SimpleButton cmdAddToPredefinedProjections;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.NumericUpDown numSRID;
        private System.Windows.Forms.CheckBox chkWellKnownText;
        private DevExpress.XtraEditors.GridLookUpEdit gdLookup;
        private DevExpress.XtraGrid.Views.Grid.GridView gvLookup;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraGrid.Columns.GridColumn gcAuthority;
        private DevExpress.XtraGrid.Columns.GridColumn gcCentralmeridian;
        private DevExpress.XtraGrid.Columns.GridColumn gcIsProjected;
        private DevExpress.XtraGrid.Columns.GridColumn gcPrimeMeridian;
        private DevExpress.XtraGrid.Columns.GridColumn gcRemarks;
        private DevExpress.XtraGrid.Columns.GridColumn gcSemiMajor;
        private DevExpress.XtraGrid.Columns.GridColumn gcSemiMinor;
        private DevExpress.XtraGrid.Columns.GridColumn gcUserDefined;
        private DevExpress.XtraGrid.Columns.GridColumn gcSRID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Veldevik.Editor.SyntaxEdit txtProjectionWKT;
        private Veldevik.Syntax.Parser psrWkt;
    }
}
