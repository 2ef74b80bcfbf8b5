/*
 * Lets a layer read a cell range from a workbook. The connection string is either the workbook
 * path or the name of a connection the layer can look up, and the command text takes the form
 * Sheet!Start[:End]. Setting Loader loads both into the controls, connection first, so the parsed
 * range is applied after any sheet selection that loading the workbook causes. When the query box
 * is checked, the workbook is opened to fill the sheet list, and picking a sheet fills the start
 * and end cells from its used range. Save writes both strings back to the layer, and the geometry
 * button saves before opening its dialog.
 */
using BrireLix.Spatial.Families;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.OfficeTools;
using DevExpress.XtraSplashScreen;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    public class ExternalExcelLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {


        private BrireLix.Spatial.VU.ILayerLoader _Loader;

        public BrireLix.Spatial.VU.ILayerLoader Loader
        {
            get { return _Loader; }
            set
            {
                _Loader = value;
                if (_Loader == null)
                {
                    ConnectionString = "";
                    return;
                }
                ConnectionString = _Loader.Layer.ConnectionString;
                CommandText = _Loader.Layer.CommandText;
            }
        }



        /// <summary>
        /// Non-null only when the connection string matched a connection the layer can look up;
        /// while it is set, ConnectionString returns it and the path controls are locked.
        /// </summary>
        private string connectionName;
        /// <summary>
        /// Last workbook loaded; it is kept so LoadWorkbook reopens a file only when the expanded
        /// path changes, and each replacement disposes the previous one.
        /// </summary>
        private Workbook wb = new Workbook();

        private IContainer components;
        private ToolTip ttMain;
        private SimpleButton cmdBrowse;
        private TextBox txtWorkbookFile;
        private SimpleButton cmdGeoColumns;
        private Label label1;
        private Label label2;
        private ComboBox cbSheet;
        private TextBox txtStartCell;
        private Label label4;
        private TextBox txtEndCell;
        private Label label5;
        private CheckBox chkQueryWokbook;
        private SplashScreenManager splashMain;

        public ExternalExcelLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
        {
            InitializeComponent();
            // The saved query preference is restored before Loader is set, so any workbook loaded
            // while the connection string is set is loaded before the stored range is applied.
            chkQueryWokbook.Checked = Spatial.Controls.Properties.Settings.Default.AutoQueryExcel;
            Loader = loader;
        }

        public bool EditCommandText { set { } }

        public bool Save()
        {
            string cmdText = GetCommandText();
            _Loader.Layer.CommandText = cmdText;
            _Loader.Layer.ConnectionString = ConnectionString;
            return true;
        }

        private string GetCommandText()
        {
            // The end cell is added after a colon only when one is given: Data, A1 and D100 give
            // Data!A1:D100, while Data and A1 with an empty end give Data!A1.
            string commandText = String.Format("{0}!{1}", cbSheet.Text, txtStartCell.Text);
            if (txtEndCell.Text.Length > 0)
                commandText = commandText + ":" + txtEndCell.Text;
            return commandText;
        }

        public bool Validate()
        {
            return true;
        }



        public string ConnectionString
        {
            get
            {
                // A named connection takes precedence over whatever path the text box shows.
                if (connectionName != null)
                    return connectionName;
                return txtWorkbookFile.Text;
            }
            set
            {
                // The value goes through RemoveUnNeededWhiteSpace before the lookup, and a matched
                // connection's resolved string goes through it again before it is displayed.
                var conn_Candidate = VU.StringUtils.RemoveUnNeededWhiteSpace(value);
                // See if this string is a connection in the list.
                // If so, set the connection name field otherwise
                // set the connection string
                var inLayer = _Loader == null ? null : _Loader.Layer.LookupConnectionString(conn_Candidate);
                if (inLayer != null)
                {
                    connectionName = conn_Candidate;
                    inLayer = VU.StringUtils.RemoveUnNeededWhiteSpace(inLayer);
                }
                else
                {
                    connectionName = null;
                    inLayer = conn_Candidate;
                }
                // Show the connection string to the user.
                txtWorkbookFile.Text = inLayer;
                // Setting the text box has already raised TextChanged, which calls LoadWorkbook
                // too; the path check inside LoadWorkbook keeps a repeated call from reopening the
                // same file.
                if (chkQueryWokbook.Checked)
                {
                    LoadWorkbook();
                }
                // Enable/disable connection-type related controls
                EnableControls();


            }
        }

        public string CommandText
        {
            get { return GetCommandText(); }
            set
            {
                ParseRangeSpec(value);
            }
        }

        private void EnableControls()
        {
            // While a named connection is in use, the path can be neither typed nor browsed.
            txtWorkbookFile.Enabled = (connectionName == null);
            cmdBrowse.Enabled = (connectionName == null);
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog();
            dlg.Title = "Browse for Excel workbook";
            // The stored path goes through the layer's ExpandPath before the dialog sees it, and
            // the chosen file goes back through ContractPath, so the text box keeps the layer's
            // form of the path.
            dlg.FileName = _Loader.Layer.ExpandPath(txtWorkbookFile.Text);
            dlg.Filter = "Excel workbooks (*.xls;*.xlsx;*.xlsm)|*.xls;*.xlsx;*.xlsm|All Files (*.*)|*.*";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtWorkbookFile.Text = _Loader.Layer.ContractPath(dlg.FileName);
                LoadWorkbook();
            }
        }

        private void LoadWorkbook()
        {
            // Returns without opening anything when querying is off, there is no loader, or the
            // expanded path is blank, so typing in the path box with querying off never touches files.
            if (!chkQueryWokbook.Checked || _Loader == null)
                return;
            var wsPath = _Loader.Layer.ExpandPath(txtWorkbookFile.Text);
            if (String.IsNullOrWhiteSpace(wsPath))
                return;
            try
            {
                splashMain.ShowWaitForm();
                // This runs on every change of the path box, so only a path different from the
                // loaded workbook's reopens the file.
                if (wb.Path != wsPath)
                {
                    try
                    {
                        // The old workbook is disposed before it is replaced. If loading fails, a
                        // message is shown and the sheet list is still rebuilt, from the new
                        // workbook that did not load the file.
                        wb.Dispose();
                        wb = new Workbook();
                        wb.LoadDocument(wsPath);
                    }
                    catch (Exception msg)
                    {
                        MessageBox.Show("Unable to load workbook: " + wsPath + Environment.NewLine + "Details: " + msg.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    cbSheet.Items.Clear();
                    foreach (Worksheet sheet in wb.Worksheets)
                    {
                        cbSheet.Items.Add(sheet.Name);
                    }
                    // Selecting the first sheet raises SelectedIndexChanged, which overwrites the
                    // start and end cells with that sheet's used range.
                    cbSheet.SelectedIndex = 0;
                }
            }
            finally
            {
                // The wait form is closed even when an exception escapes the inner handler, for
                // example while filling the sheet list.
                splashMain.CloseWaitForm();
            }
        }

        private void cmdGeoColumns_Click(object sender, EventArgs e)
        {
            try
            {
                // Show geo dlg
                var dlg = new frmGeoColumnSpecs();
                // Save runs first so the layer's command text and connection string match the
                // panel before its field names are read for the allowed columns.
                Save();
                // Only the first item of each field tuple is handed to the dialog as a column
                // name.
                dlg.SetAllowedColumns((new DataSourceComputedValue(_Loader.Layer).FieldNames(true, false, false, false)).Select(c => c.Item1).ToList());
                dlg.SetLayers(_Loader.Layer.Engine.LayerSet);
                dlg.ColumnSpecs = _Loader.Layer.ColumnSpecs;
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cbSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!chkQueryWokbook.Checked)
                return;
            // Both cells are reset to A1 first, so a sheet name missing from the loaded workbook
            // leaves a one-cell range rather than the previous sheet's range.
            txtStartCell.Text = "A1";
            txtEndCell.Text = "A1";
            if (cbSheet.SelectedItem == null)
                return;
            if (wb.Worksheets.Contains(cbSheet.SelectedItem.ToString()))
            {
                var wc = wb.Worksheets[cbSheet.SelectedItem.ToString()].GetUsedRange();
                // ExcelReference.CellRef turns the used range's top-left and bottom-right row and
                // column indexes into the two cell references.
                txtStartCell.Text = ExcelReference.CellRef(wc.TopRowIndex , wc.LeftColumnIndex);
                txtEndCell.Text = ExcelReference.CellRef(wc.BottomRowIndex, wc.RightColumnIndex);
            }
        }

        private void ParseRangeSpec(string cmd)
        {
            var trimmed = cmd.Trim();
            if (string.IsNullOrWhiteSpace(trimmed))
                return;
            // The text must split into exactly one sheet part and one range part around the
            // exclamation mark. Anything else, including a sheet name that itself contains one,
            // leaves the controls unchanged.
            var sheetName_rangeSpec = trimmed.Split('!');
            if (sheetName_rangeSpec == null || sheetName_rangeSpec.Length != 2)
                return;
            var sheetName = sheetName_rangeSpec[0];
            var rangeSpec = sheetName_rangeSpec[1];
            cbSheet.Text = sheetName;
            var startEnd = rangeSpec.Split(':');
            if (startEnd == null)
                return;
            // A range with no colon sets only the start cell and keeps the previous end cell; with
            // more than one colon the start cell is still set but the end cell is not.
            if (startEnd.Length > 0)
                txtStartCell.Text = startEnd[0];
            if (startEnd.Length == 2)
                txtEndCell.Text = startEnd[1];
        }

        private void chkQueryWokbook_CheckedChanged(object sender, EventArgs e)
        {
            // The preference is saved to the settings at once, so the next panel created starts
            // with the same choice.
            Spatial.Controls.Properties.Settings.Default.AutoQueryExcel = chkQueryWokbook.Checked;
            Spatial.Controls.Properties.Settings.Default.Save();
            if (chkQueryWokbook.Checked)
            {
                LoadWorkbook();
            }
        }

        private void txtWorkbookFile_TextChanged(object sender, EventArgs e)
        {
            // Fires on every text change; the enabled and path checks inside LoadWorkbook keep it
            // from reopening files needlessly. While the user types, only an existing file is loaded.
            if (txtWorkbookFile.Focused && _Loader != null && !System.IO.File.Exists(_Loader.Layer.ExpandPath(txtWorkbookFile.Text)))
                return;
            LoadWorkbook();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
                wb.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.ttMain = new ToolTip(this.components);
            this.cmdBrowse = new SimpleButton();
            this.txtWorkbookFile = new TextBox();
            this.txtStartCell = new TextBox();
            this.txtEndCell = new TextBox();
            this.cmdGeoColumns = new SimpleButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.cbSheet = new ComboBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.chkQueryWokbook = new CheckBox();
            this.splashMain = new SplashScreenManager(this, typeof(WaitForm1), true, true, typeof(UserControl));
            this.SuspendLayout();
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdBrowse.Location = new Point(776, 23);
            this.cmdBrowse.Margin = new Padding(6, 6, 6, 6);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new Size(54, 44);
            this.cmdBrowse.TabIndex = 11;
            this.cmdBrowse.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowse, "Browse for workbook file");
            this.cmdBrowse.Click += new EventHandler(this.cmdBrowse_Click);
            // 
            // txtWorkbookFile
            // 
            this.txtWorkbookFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtWorkbookFile.Location = new Point(190, 27);
            this.txtWorkbookFile.Margin = new Padding(6, 6, 6, 6);
            this.txtWorkbookFile.Name = "txtWorkbookFile";
            this.txtWorkbookFile.Size = new Size(570, 31);
            this.txtWorkbookFile.TabIndex = 10;
            this.ttMain.SetToolTip(this.txtWorkbookFile, "Path to workbook. Leave blank to refer to current workbook");
            this.txtWorkbookFile.TextChanged += new EventHandler(this.txtWorkbookFile_TextChanged);
            // 
            // txtStartCell
            // 
            this.txtStartCell.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtStartCell.Location = new Point(190, 129);
            this.txtStartCell.Margin = new Padding(6, 6, 6, 6);
            this.txtStartCell.Name = "txtStartCell";
            this.txtStartCell.Size = new Size(362, 31);
            this.txtStartCell.TabIndex = 18;
            this.ttMain.SetToolTip(this.txtStartCell, "Range from which to map graphics. For example: sheet1!a1:d1000");
            // 
            // txtEndCell
            // 
            this.txtEndCell.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEndCell.Location = new Point(190, 179);
            this.txtEndCell.Margin = new Padding(6, 6, 6, 6);
            this.txtEndCell.Name = "txtEndCell";
            this.txtEndCell.Size = new Size(362, 31);
            this.txtEndCell.TabIndex = 20;
            this.ttMain.SetToolTip(this.txtEndCell, "Range from which to map graphics. For example: sheet1!a1:d1000");
            // 
            // cmdGeoColumns
            // 
            this.cmdGeoColumns.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdGeoColumns.Location = new Point(568, 175);
            this.cmdGeoColumns.Margin = new Padding(6, 6, 6, 6);
            this.cmdGeoColumns.Name = "cmdGeoColumns";
            this.cmdGeoColumns.Size = new Size(260, 44);
            this.cmdGeoColumns.TabIndex = 14;
            this.cmdGeoColumns.Text = "Geometry Extraction";
            this.cmdGeoColumns.Click += new EventHandler(this.cmdGeoColumns_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 33);
            this.label1.Margin = new Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(167, 25);
            this.label1.TabIndex = 9;
            this.label1.Text = "WorkBook Path:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 83);
            this.label2.Margin = new Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(74, 25);
            this.label2.TabIndex = 15;
            this.label2.Text = "Sheet:";
            // 
            // cbSheet
            // 
            this.cbSheet.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbSheet.FormattingEnabled = true;
            this.cbSheet.Location = new Point(190, 77);
            this.cbSheet.Margin = new Padding(6, 6, 6, 6);
            this.cbSheet.Name = "cbSheet";
            this.cbSheet.Size = new Size(570, 33);
            this.cbSheet.TabIndex = 16;
            this.cbSheet.SelectedIndexChanged += new EventHandler(this.cbSheet_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 135);
            this.label4.Margin = new Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(106, 25);
            this.label4.TabIndex = 17;
            this.label4.Text = "Start Cell:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(6, 185);
            this.label5.Margin = new Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(99, 25);
            this.label5.TabIndex = 19;
            this.label5.Text = "End Cell:";
            // 
            // chkQueryWokbook
            // 
            this.chkQueryWokbook.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkQueryWokbook.AutoSize = true;
            this.chkQueryWokbook.Location = new Point(603, 131);
            this.chkQueryWokbook.Margin = new Padding(6, 6, 6, 6);
            this.chkQueryWokbook.Name = "chkQueryWokbook";
            this.chkQueryWokbook.Size = new Size(205, 29);
            this.chkQueryWokbook.TabIndex = 21;
            this.chkQueryWokbook.Text = "Query Workbook";
            this.ttMain.SetToolTip(this.chkQueryWokbook, "When checked loads workbook to get list of sheets and sheet ranges");
            this.chkQueryWokbook.UseVisualStyleBackColor = true;
            this.chkQueryWokbook.CheckedChanged += new EventHandler(this.chkQueryWokbook_CheckedChanged);
            // 
            // ExternalExcelLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkQueryWokbook);
            this.Controls.Add(this.txtEndCell);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtStartCell);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbSheet);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdGeoColumns);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.txtWorkbookFile);
            this.Controls.Add(this.label1);
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = "ExternalExcelLayerLoaderUICtl";
            this.Size = new Size(842, 238);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
