/*
 * A dialog that collects a template name, a paper size and a page orientation for a new report
 * template. The constructor builds the controls. On load, the printer combo is filled with a
 * "Generic" entry and then the installed printers. Each printer selection swaps the paper grid's
 * data source between the built-in size array and that printer's own sizes. Accept checks the
 * name, then the paper size, before closing with OK, while Cancel closes with Cancel. The public
 * properties read and write the controls directly, so the form keeps no separate copy of the
 * user's choices.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Reporting
{
    /// <summary>
    /// Reports its outcome through DialogResult, which Accept sets to OK only after validation
    /// succeeds.
    /// </summary>
    public class frmNewTemplate : Form
    {
        /// <summary>
        /// Owns the tooltip, so disposing this container in Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTemplateName;
        private System.Windows.Forms.TextBox txtTemplateName;
        private System.Windows.Forms.Label lblPaper;
        private System.Windows.Forms.Label lblOrientation;
        /// <summary>
        /// Holds exactly two items, Portrait at index 0 and Landscape at index 1. Because it is a
        /// drop-down list, no free text can be typed into it.
        /// </summary>
        private System.Windows.Forms.ComboBox cboPortrait;
        private DevExpress.XtraEditors.SimpleButton btnAccept;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        /// <summary>
        /// PaperSize reads this editor's EditValue as a DXPaperSize. InitializeComponent sets no
        /// ValueMember or DisplayMember for it.
        /// </summary>
        private DevExpress.XtraEditors.GridLookUpEdit selPaper;
        private DevExpress.XtraGrid.Views.Grid.GridView selPaperView;
        private DevExpress.XtraGrid.Columns.GridColumn colPaperName;
        private DevExpress.XtraGrid.Columns.GridColumn colKind;
        private DevExpress.XtraGrid.Columns.GridColumn colWidth;
        private DevExpress.XtraGrid.Columns.GridColumn colHeight;
        private System.Windows.Forms.Label lblPrinter;
        /// <summary>
        /// Item 0 is the "Generic" string, and any later items are installed printer names.
        /// </summary>
        private System.Windows.Forms.ComboBox cboPrinter;
        private System.Windows.Forms.ToolTip toolTip;

        public frmNewTemplate()
        {
            // Must run before cboPortrait is used, because it creates the controls.
            InitializeComponent();

            // Portrait is the default, so Portrait reads true until the user or caller changes it.
            this.cboPortrait.SelectedIndex = 0;

        }

        /// <summary>
        /// Reads and writes the textbox as typed, without trimming. Accept rejects only null, empty
        /// or whitespace-only text.
        /// </summary>
        public String TemplateName
        { get { return this.txtTemplateName.Text; } set { this.txtTemplateName.Text = value; } }

        public Boolean Portrait 
        { 
            // Any index other than 0, including -1 for no selection, reads as landscape.
            get { return this.cboPortrait.SelectedIndex == 0; }
            // True selects index 0 and false selects index 1, so the setter never leaves the combo
            // without a selection.
            set { this.cboPortrait.SelectedIndex = value == true ? 0 : 1;  }
        }

        public DevExpress.Drawing.Printing.DXPaperSize PaperSize
        {
            // Null when nothing is chosen or the edit value is not a DXPaperSize; Accept relies on
            // this to block confirmation.
            get { return this.selPaper.EditValue as DevExpress.Drawing.Printing.DXPaperSize; }
            // Setting null clears the selection, which makes Accept refuse to close the dialog.
            set { this.selPaper.EditValue = value; }
        }

        /// <summary>
        /// Used whenever "Generic" is selected; it is bound as the grid data source, so rows appear
        /// in this array's order.
        /// </summary>
        private DevExpress.Drawing.Printing.DXPaperSize[] standardSizes = new DevExpress.Drawing.Printing.DXPaperSize[]
        {
            new DevExpress.Drawing.Printing.DXPaperSize("A3", 3310, 4680),
            new DevExpress.Drawing.Printing.DXPaperSize("A4", 2340, 3310),
            new DevExpress.Drawing.Printing.DXPaperSize("A5", 1650, 2340),
            new DevExpress.Drawing.Printing.DXPaperSize("A6", 1170, 1650),
            new DevExpress.Drawing.Printing.DXPaperSize("A7", 830, 1170),
            new DevExpress.Drawing.Printing.DXPaperSize("A8", 580, 830),
            new DevExpress.Drawing.Printing.DXPaperSize("A2", 4680, 6620),
            new DevExpress.Drawing.Printing.DXPaperSize("A1", 6620, 8360),
            new DevExpress.Drawing.Printing.DXPaperSize("A0", 3940, 5570),
            new DevExpress.Drawing.Printing.DXPaperSize("B0", 2780, 3940),
            new DevExpress.Drawing.Printing.DXPaperSize("B1", 2830, 4020),
            new DevExpress.Drawing.Printing.DXPaperSize("B2", 1970, 2780),
            new DevExpress.Drawing.Printing.DXPaperSize("B3", 2050, 2830),
            new DevExpress.Drawing.Printing.DXPaperSize("B4", 1390, 1970),
            new DevExpress.Drawing.Printing.DXPaperSize("B5", 980, 1390),
            new DevExpress.Drawing.Printing.DXPaperSize("B6", 690, 980),
            new DevExpress.Drawing.Printing.DXPaperSize("B8", 850, 1100),
            new DevExpress.Drawing.Printing.DXPaperSize("B7", 1100, 1700),
            new DevExpress.Drawing.Printing.DXPaperSize("B5Envelope", 1700, 2200),
            new DevExpress.Drawing.Printing.DXPaperSize("B4Envelope", 2200, 3400),
            new DevExpress.Drawing.Printing.DXPaperSize("B3Envelope", 3400, 4400),
            new DevExpress.Drawing.Printing.DXPaperSize("C3Envelope", 900, 1200),
            new DevExpress.Drawing.Printing.DXPaperSize("C5Envelope", 1200, 1800),
            new DevExpress.Drawing.Printing.DXPaperSize("C6Envelope", 1800, 2400),
            new DevExpress.Drawing.Printing.DXPaperSize("C65Envelope", 2400, 3600),
            new DevExpress.Drawing.Printing.DXPaperSize("C4Envelope", 3600, 4800),
            new DevExpress.Drawing.Printing.DXPaperSize("B4JisRotated", 3000, 4200),
            new DevExpress.Drawing.Printing.DXPaperSize("B5JisRotated", 2600, 3800),
            new DevExpress.Drawing.Printing.DXPaperSize("B6JisRotated", 2700, 3900),
            new DevExpress.Drawing.Printing.DXPaperSize("JapanesePostcard", 850, 1100),
            new DevExpress.Drawing.Printing.DXPaperSize("JapanesePostcardRotated", 850, 1400),

        };

        /// <summary>
        /// Wired to btnCancel.Click. The button is also the form's CancelButton, so pressing Escape
        /// runs this handler too.
        /// </summary>
        private void Cancel(Object sender, EventArgs e)
        {
            // DialogResult is set explicitly before Close so callers of ShowDialog see Cancel even
            // when the button is clicked rather than Escape pressed.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void Accept(Object sender, EventArgs e)
        {

            // The name is checked before the paper size, so only the first missing field is
            // reported and focused.
            if (String.IsNullOrWhiteSpace(this.TemplateName))
            {

                MessageBox.Show("Please enter a template name");
                // The message box is modal, so focus moves to the textbox only after the box is
                // dismissed.
                this.txtTemplateName.Focus();

                return;

            }

            // Reached only once the name has passed its check.
            if (this.PaperSize == null)
            {

                MessageBox.Show("Please select a report size");
                this.selPaper.Focus();

                return;

            }

            // OK is returned only after both the name and paper size checks pass; any failed check
            // returns early and leaves the dialog open.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Load fires once, after the constructor, so the printer entries are added only once. If
        /// no printers are installed, "Generic" is the only entry.
        /// </summary>
        private void Form_Load(Object sender, EventArgs e)
        {
            // "Generic" must be added before the installed printers so that it sits at index 0,
            // which the selection handler and the Portrait-style index checks depend on.
            this.cboPrinter.Items.Add("Generic");

            // Each item added here is a printer name string, which cboPrinter_SelectedIndexChanged
            // later reads back with an "as String" cast.
            foreach (Object printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                this.cboPrinter.Items.Add(printer);
            }

            // This text shows in the editor while no paper size is selected.
            this.selPaper.Properties.NullText = "Select report size...";
            // Setting the index after the items are filled raises SelectedIndexChanged, which
            // loads the first paper list; without it the grid would have no data source.
            this.cboPrinter.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the paper list whenever the printer selection changes, including the first
        /// selection made in Form_Load.
        /// </summary>
        private void cboPrinter_SelectedIndexChanged(Object sender, EventArgs e)
        {
           
            // Index 0 is always the "Generic" entry added first in Form_Load, so it shows the
            // built-in list; -1 (nothing selected) does the same.
            if (this.cboPrinter.SelectedIndex <= 0)
            {
                this.selPaper.Properties.DataSource = this.standardSizes;
                return;
            }

            // A new PrinterSettings is created for each selection, and setting PrinterName points
            // its PaperSizes at that printer.
            System.Drawing.Printing.PrinterSettings printer = new System.Drawing.Printing.PrinterSettings();
            // Only string items reach here, since every entry after index 0 comes from
            // InstalledPrinters, which yields printer names as strings.
            printer.PrinterName = this.cboPrinter.SelectedItem as String;

            // Sizes keep the order in which the printer reports them.
            System.Collections.Generic.List<DevExpress.Drawing.Printing.DXPaperSize> sizes = new System.Collections.Generic.List<DevExpress.Drawing.Printing.DXPaperSize>();
            // Each System.Drawing PaperSize becomes a DXPaperSize carrying only its name, width
            // and height. The source size's Kind is not passed to the constructor.
            foreach (System.Drawing.Printing.PaperSize size in printer.PaperSizes)
            {

                // PaperSize reports Width and Height in hundredths of an inch, and they are passed
                // on unchanged; for example 827 by 1169 stays 827 by 1169.
                sizes.Add(new DevExpress.Drawing.Printing.DXPaperSize(size.PaperName, size.Width, size.Height));

            }

            // Replacing the data source gives a fresh list for each printer, so a size chosen for
            // an earlier printer may not match any row in the new one.
            this.selPaper.Properties.DataSource = sizes;

        }

        /// <summary>
        /// Disposes the components container only when called from Dispose rather than from a
        /// finalizer, then lets the base Form dispose its controls.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires Accept, Cancel, Form_Load and
        /// cboPrinter_SelectedIndexChanged to their events. BeginInit and EndInit bracket the
        /// DevExpress editor and view setup, so their properties are applied together. AcceptButton
        /// makes Enter run Accept. The minimum and maximum sizes limit how far the resizable tool
        /// window can be stretched.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTemplateName = new System.Windows.Forms.Label();
            this.txtTemplateName = new System.Windows.Forms.TextBox();
            this.lblPaper = new System.Windows.Forms.Label();
            this.lblOrientation = new System.Windows.Forms.Label();
            this.cboPortrait = new System.Windows.Forms.ComboBox();
            this.btnAccept = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.selPaper = new DevExpress.XtraEditors.GridLookUpEdit();
            this.selPaperView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPaperName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colKind = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHeight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblPrinter = new System.Windows.Forms.Label();
            this.cboPrinter = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.selPaper.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selPaperView)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AutoSize = true;
            this.lblTemplateName.Location = new System.Drawing.Point(16, 20);
            this.lblTemplateName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTemplateName.Name = "lblTemplateName";
            this.lblTemplateName.Size = new System.Drawing.Size(97, 32);
            this.lblTemplateName.TabIndex = 0;
            this.lblTemplateName.Text = "Name:";
            // 
            // txtTemplateName
            // 
            this.txtTemplateName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTemplateName.Location = new System.Drawing.Point(191, 16);
            this.txtTemplateName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtTemplateName.Name = "txtTemplateName";
            this.txtTemplateName.Size = new System.Drawing.Size(671, 38);
            this.txtTemplateName.TabIndex = 1;
            this.txtTemplateName.Text = "";
            this.toolTip.SetToolTip(this.txtTemplateName, "The name of the new template");
            // 
            // lblPaper
            // 
            this.lblPaper.AutoSize = true;
            this.lblPaper.Location = new System.Drawing.Point(16, 133);
            this.lblPaper.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPaper.Name = "lblPaper";
            this.lblPaper.Size = new System.Drawing.Size(152, 32);
            this.lblPaper.TabIndex = 4;
            this.lblPaper.Text = "Paper size:";
            // 
            // lblOrientation
            // 
            this.lblOrientation.AutoSize = true;
            this.lblOrientation.Location = new System.Drawing.Point(16, 193);
            this.lblOrientation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOrientation.Name = "lblOrientation";
            this.lblOrientation.Size = new System.Drawing.Size(237, 32);
            this.lblOrientation.TabIndex = 6;
            this.lblOrientation.Text = "Page orientation:";
            // 
            // cboPortrait
            // 
            this.cboPortrait.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPortrait.FormattingEnabled = true;
            this.cboPortrait.Items.AddRange(new Object[] { "Portrait", "Landscape" });
            this.cboPortrait.Location = new System.Drawing.Point(291, 190);
            this.cboPortrait.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboPortrait.Name = "cboPortrait";
            this.cboPortrait.Size = new System.Drawing.Size(339, 39);
            this.cboPortrait.TabIndex = 7;
            this.toolTip.SetToolTip(this.cboPortrait, "The page orientation of the template");
            // 
            // btnAccept
            // 
            this.btnAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnAccept.Location = new System.Drawing.Point(525, 270);
            this.btnAccept.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(112, 45);
            this.btnAccept.TabIndex = 8;
            this.btnAccept.Text = "OK";
            this.btnAccept.Click += new System.EventHandler(this.Accept);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(699, 270);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(164, 45);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.Cancel);
            // 
            // selPaper
            // 
            this.selPaper.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.selPaper.Location = new System.Drawing.Point(191, 128);
            this.selPaper.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.selPaper.Name = "selPaper";
            this.selPaper.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.selPaper.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.selPaper.Properties.PopupFormMinSize = new System.Drawing.Size(400, 372);
            this.selPaper.Properties.PopupFormSize = new System.Drawing.Size(800, 372);
            this.selPaper.Properties.PopupView = this.selPaperView;
            this.selPaper.Properties.ViewType = DevExpress.XtraEditors.Repository.GridLookUpViewType.GridView;
            this.selPaper.Size = new System.Drawing.Size(672, 48);
            this.selPaper.TabIndex = 5;
            this.selPaper.ToolTip = "The paper size of the template";
            // 
            // selPaperView
            // 
            this.selPaperView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.colPaperName,
                this.colKind,
                this.colWidth,
                this.colHeight});
            this.selPaperView.DetailHeight = 434;
            this.selPaperView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.selPaperView.Name = "selPaperView";
            this.selPaperView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.selPaperView.OptionsView.ShowGroupPanel = false;
            // 
            // colPaperName
            // 
            this.colPaperName.Caption = "Name";
            this.colPaperName.FieldName = "PaperName";
            this.colPaperName.MinWidth = 27;
            this.colPaperName.Name = "colPaperName";
            this.colPaperName.Visible = true;
            this.colPaperName.VisibleIndex = 0;
            this.colPaperName.Width = 100;
            // 
            // colKind
            // 
            this.colKind.Caption = "Kind";
            this.colKind.FieldName = "Kind";
            this.colKind.MinWidth = 27;
            this.colKind.Name = "colKind";
            this.colKind.Visible = true;
            this.colKind.VisibleIndex = 1;
            this.colKind.Width = 100;
            // 
            // colWidth
            // 
            this.colWidth.Caption = "Width";
            this.colWidth.FieldName = "Width";
            this.colWidth.MinWidth = 27;
            this.colWidth.Name = "colWidth";
            this.colWidth.Visible = true;
            this.colWidth.VisibleIndex = 2;
            this.colWidth.Width = 100;
            // 
            // colHeight
            // 
            this.colHeight.Caption = "Height";
            this.colHeight.FieldName = "Height";
            this.colHeight.MinWidth = 27;
            this.colHeight.Name = "colHeight";
            this.colHeight.Visible = true;
            this.colHeight.VisibleIndex = 3;
            this.colHeight.Width = 100;
            // 
            // lblPrinter
            // 
            this.lblPrinter.AutoSize = true;
            this.lblPrinter.Location = new System.Drawing.Point(16, 77);
            this.lblPrinter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Size = new System.Drawing.Size(106, 32);
            this.lblPrinter.TabIndex = 2;
            this.lblPrinter.Text = "Printer:";
            // 
            // cboPrinter
            // 
            this.cboPrinter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboPrinter.FormattingEnabled = true;
            this.cboPrinter.Location = new System.Drawing.Point(191, 66);
            this.cboPrinter.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboPrinter.Name = "cboPrinter";
            this.cboPrinter.Size = new System.Drawing.Size(671, 39);
            this.cboPrinter.TabIndex = 3;
            this.toolTip.SetToolTip(this.cboPrinter, "The printer whose paper sizes are listed");
            this.cboPrinter.SelectedIndexChanged += new System.EventHandler(this.cboPrinter_SelectedIndexChanged);
            // 
            // frmNewTemplate
            // 
            this.AcceptButton = this.btnAccept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(891, 332);
            this.Controls.Add(this.cboPrinter);
            this.Controls.Add(this.lblPrinter);
            this.Controls.Add(this.selPaper);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.cboPortrait);
            this.Controls.Add(this.lblOrientation);
            this.Controls.Add(this.lblPaper);
            this.Controls.Add(this.txtTemplateName);
            this.Controls.Add(this.lblTemplateName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximumSize = new System.Drawing.Size(1589, 550);
            this.MinimumSize = new System.Drawing.Size(923, 420);
            this.Name = "frmNewTemplate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New Template";
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.selPaper.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selPaperView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
