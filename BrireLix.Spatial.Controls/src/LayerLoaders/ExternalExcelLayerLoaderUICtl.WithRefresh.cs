/*
 * Edits a layer whose source is a workbook file: the path box holds the connection string, and the
 * sheet combo and the from and to cell boxes make up the command text. Setting Loader fills the
 * boxes from the layer, and Save writes them back. When the query box is checked, path changes
 * load the workbook into the shared book field and list its sheets. Picking a sheet then fills the
 * cell boxes with that sheet's used range. The connKey field and the path box together hold the
 * connection, and the ConnectionString getter prefers connKey.
 */
using System;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using BrireLix.OfficeTools;
using BrireLix.Spatial.Controls.Properties;
using BrireLix.Spatial.VU;
using DevExpress.XtraSplashScreen;
using Settings = BrireLix.Spatial.Controls.Properties.Settings;

#pragma warning disable 612

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Editor for a layer whose source is a workbook: the connection is the file path and the
    /// command text has the form Sheet!From[:To].
    /// </summary>
    public class ExternalExcelLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        /// <summary>
        /// The layer being edited; Save, browsing, refreshing and the column spec dialog all read
        /// its Layer. It is null only when the Loader setter was given null.
        /// </summary>
        private VU.ILayerLoader loader;

        /// <summary>
        /// Key of a named connection when LookupConnectionString resolved the layer's connection
        /// string, otherwise null; while set, the getter returns it instead of the displayed path
        /// and the path box is locked.
        /// </summary>
        private string connKey;

        private System.ComponentModel.IContainer components = null;

        private ToolTip toolTip;

        private SimpleButton browseButton;

        private TextBox filePathText;

        private SimpleButton columnSpecsButton;

        private Label filePathLabel;

        private Label sheetLabel;

        private ComboBox sheetsCombo;

        private TextBox fromRefText;

        private Label fromRefLabel;

        private TextBox toRefText;

        private Label toRefLabel;

        private CheckBox autoQueryCheck;

        private SplashScreenManager splashScreenManager;

        public ExternalExcelLayerLoaderUICtl(VU.ILayerLoader loader)
        {
            InitializeComponent();
            // Read before Loader is set, so a workbook loaded while the connection string is set
            // is loaded before the layer's own sheet and range are applied.
            this.autoQueryCheck.Checked = Settings.Default.AutoQueryExcel;
            Loader = loader;
        }

        public ILayerLoader Loader
        {
            get
            {
                return this.loader;
            }
            set
            {
                this.loader = value;
                if (this.loader == null)
                {
                    // With no loader the lookup is skipped, so connKey ends null, and refresh
                    // returns early because the expanded path is null.
                    this.ConnectionString = string.Empty;
                    return;
                }
                this.ConnectionString = this.loader.Layer.ConnectionString;
                // Applied after the connection string because loading the workbook selects sheet
                // 0, whose handler overwrites the cell boxes; parsing afterwards restores the
                // layer's own sheet and range.
                this.CommandText = this.loader.Layer.CommandText;
            }
        }

        /// <summary>
        /// The sheet and cell boxes stay visible whatever value is passed.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
            }
        }

        /// <summary>
        /// Command text is written before the connection string, and the result is always true.
        /// </summary>
        public bool Save()
        {
            string commandText = this.composeCommandText();
            this.loader.Layer.CommandText = commandText;
            this.loader.Layer.ConnectionString = this.ConnectionString;
            return true;
        }

        private string composeCommandText()
        {
            // For sheet "Data", from "A1" and to "C10" this gives "Data!A1:C10"; an empty to cell
            // leaves "Data!A1".
            string cmdText = string.Format("{0}!{1}", this.sheetsCombo.Text, this.fromRefText.Text);
            if (this.toRefText.Text.Length > 0) cmdText += (":" + this.toRefText.Text);
            return cmdText;
        }

        public bool Validate()
        {
            return true;
        }

        public string ConnectionString
        {
            get
            {
                // A named connection saves its key, not the resolved path shown in the box.
                if (this.connKey != null) return this.connKey;
                return this.filePathText.Text;
            }
            set
            {
                // Whitespace is normalised before lookup, so the stored key is the normalised
                // form.
                string exValue = StringUtils.RemoveUnNeededWhiteSpace(value);
                // A non-null result means the normalised value is a known connection key; the box
                // then shows the resolved text and the key is kept for saving.
                string connValue = this.loader?.Layer.LookupConnectionString(exValue);
                if (connValue != null)
                {
                    this.connKey = exValue;
                    connValue = StringUtils.RemoveUnNeededWhiteSpace(connValue);
                }
                else
                {
                    this.connKey = null;
                    connValue = exValue;
                }
                this.filePathText.Text = connValue;
                // Setting the path text already raises TextChanged, which refreshes too; this call
                // is a second refresh.
                if (this.autoQueryCheck.Checked)
                {
                    this.refreshButton_Click(null,null);
                }
                setEnabledFlags();
            }
        }

        public string CommandText
        {
            get { return this.composeCommandText(); }
            set
            {
                this.parseCommandText(value);
            }
        }

        private void setEnabledFlags()
        {
            // A path that came from a named connection is not edited here.
            this.filePathText.Enabled = this.connKey == null;
            this.browseButton.Enabled = this.connKey == null;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog g = new OpenFileDialog())
            {
                g.Title = "Select workbook file";
                // The box may hold the layer's contracted path form, so it is expanded to open the
                // dialog at the real file.
                g.FileName = this.loader.Layer.ExpandPath(this.filePathText.Text);
                g.Filter = "Excel files|*.xls;*.xlsx;*.xlsm";
                if (g.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen file is stored in the layer's contracted path form and expanded again
                    // when browsing.
                    this.filePathText.Text = this.loader.Layer.ContractPath(g.FileName);
                    this.refreshButton_Click(null, null);
                }
            }
        }

        private DevExpress.Spreadsheet.Workbook book = new DevExpress.Spreadsheet.Workbook();

        private void refreshButton_Click(object sender, EventArgs e)
        {
            // Nothing is read from the workbook unless automatic querying is on.
            if (!this.autoQueryCheck.Checked) return;

            // The null-conditional yields null when there is no loader, and the next check treats
            // that like an empty path.
            string bookPath = this.loader?.Layer.ExpandPath(this.filePathText.Text);
            if (string.IsNullOrWhiteSpace(bookPath)) return;
            try
            {
                // The finally block closes the wait form even when listing the sheets throws.
                this.splashScreenManager.ShowWaitForm();
                // A workbook is reloaded only when the expanded path differs from the one already
                // open.
                if (this.book.Path != bookPath)
                {
                    try
                    {
                        // The old workbook is disposed before its replacement is made, so after a
                        // failed load book is a new empty workbook rather than the previous one.
                        this.book.Dispose();
                        this.book = new Workbook();
                        this.book.LoadDocument(bookPath);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Failed to load book: " + bookPath + Environment.NewLine + "Reason: " + ex.Message,
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // The sheet list is rebuilt even after a failed load, from whatever the
                    // current workbook holds.
                    this.sheetsCombo.Items.Clear();
                    foreach (Worksheet sheet in this.book.Worksheets)
                    {
                        this.sheetsCombo.Items.Add(sheet.Name);
                    }
                    // Selecting the first sheet fires sheetsCombo_SelectedIndexChanged, which
                    // replaces the cell boxes with that sheet's used range when querying is on.
                    this.sheetsCombo.SelectedIndex = 0;
                }
            }
            finally
            {
                this.splashScreenManager.CloseWaitForm();
            }
        }

        private void columnSpecsButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmGeoColumnSpecs specDialog = new frmGeoColumnSpecs())
                {
                    // The current entries are saved into the layer first so the column list reflects
                    // the chosen sheet and range.
                    this.Save();
                    specDialog.SetAllowedColumns(new DataSourceComputedValue(this.loader.Layer).FieldNames(true, false, false, false));
                    specDialog.SetLayers(this.loader.Layer.Engine.LayerSet);
                    // The dialog gets the layer's own ColumnSpecs object, and nothing here copies
                    // a result back after the dialog closes.
                    specDialog.ColumnSpecs = this.loader.Layer.ColumnSpecs;
                    specDialog.ShowDialog(this);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void sheetsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.autoQueryCheck.Checked) return;

            // Reset to "A1" before any early return, so a missing sheet leaves a one-cell range.
            fromRefText.Text = "A1";
            toRefText.Text = "A1";
            if (this.sheetsCombo.SelectedItem == null) return;
            // The combo text may name a sheet the current workbook lacks, for example one restored
            // from the command text; the range then stays A1 to A1.
            if (!this.book.Worksheets.Contains(this.sheetsCombo.SelectedItem.ToString()))
                return;
            // The suggested range covers the sheet's used cells, e.g. top-left row 0, column 0 to
            // "A1".
            CellRange range = this.book.Worksheets[this.sheetsCombo.SelectedItem.ToString()].GetUsedRange();
            fromRefText.Text =
                ExcelReference.CellRef(range.TopRowIndex, range.LeftColumnIndex);
            toRefText.Text =
                ExcelReference.CellRef(range.BottomRowIndex, range.RightColumnIndex);
        }

        private void parseCommandText(string cmdText)
        {
            string cmdTextTrim = cmdText.Trim();
            // Empty or blank command text leaves the sheet and both cell boxes unchanged.
            if (string.IsNullOrWhiteSpace(cmdTextTrim)) return;
            // Text without exactly one "!" is ignored and the fields keep their old values.
            string[] parts = cmdTextTrim.Split('!');
            // "Data!A1!B2" splits into three parts and is ignored, as is "A1:C10" with no "!".
            if (parts == null  || parts.Length != 2) return;

            // The sheet is set before the cells; if this selects a listed item and the selection
            // handler overwrites the cell boxes, the parsed cells below still win.
            this.sheetsCombo.Text = parts[0];
            string[] subparts = parts[1].Split(':');
            if (subparts == null) return;
            // Split always returns at least one piece, so the from cell is always set: "A1:C10"
            // sets both boxes, while "A1:B2:C3" sets only "A1" and leaves the to cell as it was.
            if (subparts.Length>0) 
                this.fromRefText.Text = subparts[0];
            // With no ":" part the to cell keeps its previous text.
            if (subparts.Length == 2) 
                this.toRefText.Text = subparts[1];
        }

        private void autoQueryCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The choice is saved at once so new editors start with the same setting.
            Settings.Default.AutoQueryExcel = this.autoQueryCheck.Checked;
            Settings.Default.Save();
            // Turning querying on refreshes at once, so the sheet list matches the current path
            // without retyping it.
            if (this.autoQueryCheck.Checked)
            {
                refreshButton_Click(null, null);
            }
        }

        private void filePathText_TextChanged(object sender, EventArgs e)
        {
            // While the user types, only an existing file is loaded.
            if (this.filePathText.Focused && this.loader != null && !System.IO.File.Exists(this.loader.Layer.ExpandPath(this.filePathText.Text)))
                return;
            this.refreshButton_Click(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The workbook is not held in components, so it is disposed here separately.
                this.book?.Dispose();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.browseButton = new DevExpress.XtraEditors.SimpleButton();
            this.filePathText = new System.Windows.Forms.TextBox();
            this.fromRefText = new System.Windows.Forms.TextBox();
            this.toRefText = new System.Windows.Forms.TextBox();
            this.columnSpecsButton = new DevExpress.XtraEditors.SimpleButton();
            this.filePathLabel = new System.Windows.Forms.Label();
            this.sheetLabel = new System.Windows.Forms.Label();
            this.sheetsCombo = new System.Windows.Forms.ComboBox();
            this.fromRefLabel = new System.Windows.Forms.Label();
            this.toRefLabel = new System.Windows.Forms.Label();
            this.autoQueryCheck = new System.Windows.Forms.CheckBox();
            this.splashScreenManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), true, true, typeof(System.Windows.Forms.UserControl));
            this.SuspendLayout();
            // 
            // browseButton
            // 
            this.browseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.browseButton.Location = new System.Drawing.Point(776, 23);
            this.browseButton.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(54, 44);
            this.browseButton.TabIndex = 11;
            this.browseButton.Text = "...";
            this.toolTip.SetToolTip(this.browseButton, "Browse for a workbook file");
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // filePathText
            // 
            this.filePathText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.filePathText.Location = new System.Drawing.Point(190, 27);
            this.filePathText.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.filePathText.Name = "filePathText";
            this.filePathText.Size = new System.Drawing.Size(570, 31);
            this.filePathText.TabIndex = 10;
            this.toolTip.SetToolTip(this.filePathText, "Path of the workbook file");
            this.filePathText.TextChanged += new System.EventHandler(this.filePathText_TextChanged);
            // 
            // fromRefText
            // 
            this.fromRefText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fromRefText.Location = new System.Drawing.Point(190, 129);
            this.fromRefText.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.fromRefText.Name = "fromRefText";
            this.fromRefText.Size = new System.Drawing.Size(362, 31);
            this.fromRefText.TabIndex = 18;
            this.toolTip.SetToolTip(this.fromRefText, "Cell reference, e.g. A1");
            // 
            // toRefText
            // 
            this.toRefText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.toRefText.Location = new System.Drawing.Point(190, 179);
            this.toRefText.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.toRefText.Name = "toRefText";
            this.toRefText.Size = new System.Drawing.Size(362, 31);
            this.toRefText.TabIndex = 20;
            this.toolTip.SetToolTip(this.toRefText, "Cell reference, e.g. A1");
            // 
            // columnSpecsButton
            // 
            this.columnSpecsButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.columnSpecsButton.Location = new System.Drawing.Point(568, 175);
            this.columnSpecsButton.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.columnSpecsButton.Name = "columnSpecsButton";
            this.columnSpecsButton.Size = new System.Drawing.Size(260, 44);
            this.columnSpecsButton.TabIndex = 14;
            this.columnSpecsButton.Text = "Column Specs...";
            this.columnSpecsButton.Click += new System.EventHandler(this.columnSpecsButton_Click);
            // 
            // filePathLabel
            // 
            this.filePathLabel.AutoSize = true;
            this.filePathLabel.Location = new System.Drawing.Point(6, 33);
            this.filePathLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.filePathLabel.Name = "filePathLabel";
            this.filePathLabel.Size = new System.Drawing.Size(167, 25);
            this.filePathLabel.TabIndex = 9;
            this.filePathLabel.Text = "Workbook file:";
            // 
            // sheetLabel
            // 
            this.sheetLabel.AutoSize = true;
            this.sheetLabel.Location = new System.Drawing.Point(6, 83);
            this.sheetLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.sheetLabel.Name = "sheetLabel";
            this.sheetLabel.Size = new System.Drawing.Size(74, 25);
            this.sheetLabel.TabIndex = 15;
            this.sheetLabel.Text = "Sheet:";
            // 
            // sheetsCombo
            // 
            this.sheetsCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.sheetsCombo.FormattingEnabled = true;
            this.sheetsCombo.Location = new System.Drawing.Point(190, 77);
            this.sheetsCombo.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.sheetsCombo.Name = "sheetsCombo";
            this.sheetsCombo.Size = new System.Drawing.Size(570, 33);
            this.sheetsCombo.TabIndex = 16;
            this.sheetsCombo.SelectedIndexChanged += new System.EventHandler(this.sheetsCombo_SelectedIndexChanged);
            // 
            // fromRefLabel
            // 
            this.fromRefLabel.AutoSize = true;
            this.fromRefLabel.Location = new System.Drawing.Point(6, 135);
            this.fromRefLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.fromRefLabel.Name = "fromRefLabel";
            this.fromRefLabel.Size = new System.Drawing.Size(106, 25);
            this.fromRefLabel.TabIndex = 17;
            this.fromRefLabel.Text = "From cell:";
            // 
            // toRefLabel
            // 
            this.toRefLabel.AutoSize = true;
            this.toRefLabel.Location = new System.Drawing.Point(6, 185);
            this.toRefLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.toRefLabel.Name = "toRefLabel";
            this.toRefLabel.Size = new System.Drawing.Size(99, 25);
            this.toRefLabel.TabIndex = 19;
            this.toRefLabel.Text = "To cell:";
            // 
            // autoQueryCheck
            // 
            this.autoQueryCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.autoQueryCheck.AutoSize = true;
            this.autoQueryCheck.Location = new System.Drawing.Point(603, 131);
            this.autoQueryCheck.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.autoQueryCheck.Name = "autoQueryCheck";
            this.autoQueryCheck.Size = new System.Drawing.Size(205, 29);
            this.autoQueryCheck.TabIndex = 21;
            this.autoQueryCheck.Text = "Query workbook";
            this.toolTip.SetToolTip(this.autoQueryCheck, "Read sheets and ranges from the workbook automatically");
            this.autoQueryCheck.UseVisualStyleBackColor = true;
            this.autoQueryCheck.CheckedChanged += new System.EventHandler(this.autoQueryCheck_CheckedChanged);
            // 
            // ExternalExcelLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.autoQueryCheck);
            this.Controls.Add(this.toRefText);
            this.Controls.Add(this.toRefLabel);
            this.Controls.Add(this.fromRefText);
            this.Controls.Add(this.fromRefLabel);
            this.Controls.Add(this.sheetsCombo);
            this.Controls.Add(this.sheetLabel);
            this.Controls.Add(this.columnSpecsButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.filePathText);
            this.Controls.Add(this.filePathLabel);
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "ExternalExcelLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(842, 238);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
