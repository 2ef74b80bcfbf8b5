/*
 * Edits the column mappings and CSV options of a CSVParser and previews how sample text parses
 * under them. SetSampleData keeps the text and ReParse opens it as an ASCII stream on the parser's
 * CsvFile. Reset then sizes the virtual mapping grid, copies the file options into the checkboxes,
 * reads every row into the preview table and fills the field-name choices from the columns found.
 * Parser must be set before the control loads, because Load calls Reset, which reads it. Open and
 * Save move the parser's Parameters text to and from disk and keep a most-recent-first list of at
 * most six paths behind the Recent menu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    public partial class ucCsvSettings : UserControl
    {
        private CSVParser m_Parser;
        private List<string> m_Recent = new List<string>();
        /// <summary>
        /// True only while Reset writes the checkboxes, so their CheckedChanged handlers do not
        /// close and reparse the file for changes made by code.
        /// </summary>
        private bool m_Ignore = false;
        /// <summary>
        /// Last text given to SetSampleData; the checkbox handlers reparse it after changing a
        /// CsvFile option.
        /// </summary>
        private string m_SampleData = string.Empty;

        /// <summary>
        /// Instantiates a new instance of the <see cref="ucCsvSettings" /> control.
        /// </summary>
        public ucCsvSettings()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The list of recently opened parameter files.
        /// </summary>
        public IList<string> RecentFiles
        {
            get
            {
                // The live list is returned, so paths a caller adds appear in the Recent menu when
                // UpdateRecent next runs, as it does on Load.
                return this.m_Recent;
            }
        }

        /// <summary>
        /// Gets or sets the underlying <see cref="CSVParser"/> being configured.
        /// </summary>
        public CSVParser Parser
        {
            get { return this.m_Parser; }
            set { this.m_Parser = value; }
        }

        /// <summary>
        /// Sets the data to display in the data view tabl.
        /// </summary>
        /// <param name="data">The data to display.</param>
        public void SetSampleData(string data)
        {
            m_SampleData = data;
            ReParse();
        }

        private void ReParse()
        {
            // Encoding.ASCII turns any non-ASCII character into '?' before the CsvFile sees it.
            MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(m_SampleData));
            this.m_Parser.CsvParameters.CsvFile.Open(stream, 512000);
        }

        /// <summary>
        /// Called when the control is loaded.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event parameters.</param>
        private void ctrlCsvSettings_Load(object sender, EventArgs e)
        {
            this.Reset();
            this.UpdateRecent();
        }

        private void UpdateRecent()
        {
            this.RecentToolStrip.DropDownItems.Clear();

            foreach (string path in this.m_Recent)
            {
                // The item text is the path itself, which OnRecentClick reads back as the file to
                // open.
                this.RecentToolStrip.DropDownItems.Add(path).Click += this.OnRecentClick;
            }
        }

        private void OnRecentClick(object sender, EventArgs e)
        {
            try
            {
                // Read and parse errors are shown in a message box instead of leaving the click
                // handler.
                Open((sender as ToolStripItem).Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot open parameters file.\n\t" + ex.Message);
            }
        }

       
        /// <summary>
        /// Opens the file.
        /// </summary>
        private void Open(string path)
        {
            // The path is recorded only after reading, reparsing and Reset succeed, so a file that
            // throws never enters the recent list.
            this.m_Parser.Parameters = File.ReadAllText(path);
            this.ReParse();
            this.Reset();
            this.NoteRecent(path);
            this.FileNameBox.Text = path;
        }

        /// <summary>
        /// Reset the form.
        /// </summary>
        private void Reset()
        {
            // In virtual mode this count alone decides the rows; MappingsValueNeeded supplies
            // their cells by row index.
            this.CsvMappings.RowCount = this.m_Parser.CsvParameters.Count;
            this.SetupStationBox.Text = this.m_Parser.SetupStationValue;
            this.MappingsColumnColumn.Items.Clear();
            this.m_Ignore = true;
            this.HeaderCheckBox.Checked = this.m_Parser.CsvParameters.CsvFile.HasHeader;
            this.BlankLinesCheckBox.Checked = this.m_Parser.CsvParameters.CsvFile.AllowBlankLines;
            this.m_Ignore = false;
            // The preview is read before the field-name list is built, so columns the parser adds
            // while reading rows are offered too.
            this.UpdateDataView();

            // The empty first choice lets a mapping point at no column.
            this.MappingsColumnColumn.Items.Add(string.Empty);

            foreach (DataColumn col in this.m_Parser.CsvParameters.CsvFile.DataTable.Columns)
            {
                this.MappingsColumnColumn.Items.Add(col.ColumnName);
            }
        }

        private void UpdateDataView()
        {
            CsvFile parser = this.m_Parser.CsvParameters.CsvFile;
            // Clone copies only the schema, so the preview table starts with the parser's columns
            // and no rows.
            DataTable table = parser.DataTable.Clone();
            DataRow row;

            while ((row = parser.Read()) != null)
            {
                // The parser's table can gain columns while rows are read; with 3 columns in the
                // clone and 5 after a read, columns 3 and 4 are added first so that the row's item
                // array fits.
                for (int i = table.Columns.Count; i < parser.DataTable.Columns.Count; i++)
                {
                    table.Columns.Add(new DataColumn(parser.DataTable.Columns[i].ColumnName, parser.DataTable.Columns[i].DataType));
                }

                table.Rows.Add(row.ItemArray);
            }

            this.dataGridView1.DataSource = table;
        }

        /// <summary>
        /// Save the settings back to the underlying data store.
        /// </summary>
        public void Save()
        {
            // Only the setup station text is copied here; mapping and checkbox edits already go
            // straight into the parser through their handlers.
            this.m_Parser.SetupStationValue = this.SetupStationBox.Text;
        }

        private void NoteRecent(string path)
        {
            // Removing first moves an existing path to the front instead of listing it twice; with
            // six paths, a seventh goes first and the last one is dropped.
            this.m_Recent.Remove(path);
            this.m_Recent.Insert(0, path);
            while (this.m_Recent.Count > 6)
            {
                this.m_Recent.RemoveAt(this.m_Recent.Count - 1);
            }

            this.UpdateRecent();
        }

        private void OpenTools_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.Title = "Select File";
            dialog.Filter = "GISA Parser Files (*.csv.xml)|*.csv.xml|Comma Separated Value files (*.csv)|*.csv";

            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog(this))
            {
                try
                {
                    this.Open(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to open file.\n\t" + ex.Message);
                }
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            // The front of the recent list is the current file, because both Open and Save put
            // their path there; with no path yet the user is asked for one.
            if (this.m_Recent.Count == 0)
            {
                // Just treat it as a save as dialog.
                this.SaveAs_Click(sender, e);
                return;
            }

            try
            {
                this.Save(this.m_Recent[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save the file.\n\t" + ex.Message);
            }
        }

        private void SaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();

            dialog.Title = "Select File";
            dialog.Filter = "GISA Parser Files (*.csv.xml)|*.csv.xml|Comma Separated Value files (*.csv)|*.csv";

            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog(this))
            {
                try
                {
                    this.Save(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to save the file.\n\t" + ex.Message);
                }
            }
        }

        private void Save(string path)
        {
            // The parser's Parameters text is written whichever filter was chosen in the dialog.
            File.WriteAllText(path, this.m_Parser.Parameters);
            this.FileNameBox.Text = path;
            this.NoteRecent(path);
        }

        private void MappingsValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            switch (e.ColumnIndex)
            {
                case 0:
                    // RowCount comes from CsvParameters.Count in Reset, which keeps e.RowIndex
                    // inside the parameter list.
                    e.Value = this.m_Parser.CsvParameters[e.RowIndex].Property;
                    break;

                case 1:
                    e.Value = this.m_Parser.CsvParameters[e.RowIndex].ColumnName;
                    break;

                case 2:
                    e.Value = this.m_Parser.CsvParameters[e.RowIndex].IsDms;
                    break;

                default:
                    break;
            }
        }

        private void MappingsValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            switch (e.ColumnIndex)
            {
                case 1:
                    // A null value, such as from the empty choice, is stored as an empty column
                    // name.
                    this.m_Parser.CsvParameters[e.RowIndex].ColumnName = (e.Value == null ? string.Empty : e.Value.ToString());
                    break;

                case 2:
                    e.Value = this.m_Parser.CsvParameters[e.RowIndex].IsDms = (bool)e.Value;
                    break;

                default:
                    break;
            }
        }

        private void HeaderCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_Ignore)
            {
                return;
            }

            // The file is closed before HasHeader changes, then reopened on the same sample text,
            // and Reset rebuilds the grid, preview and field names, since a header row changes the
            // column names.
            this.m_Parser.CsvParameters.CsvFile.Close();
            this.m_Parser.CsvParameters.CsvFile.HasHeader = this.HeaderCheckBox.Checked;

            this.SetSampleData(this.m_SampleData);
            this.Reset();
        }

        private void BlankLinesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_Ignore)
            {
                return;
            }

            // Same sequence as the header option: close, change AllowBlankLines, reopen the sample
            // text and rebuild the form.
            this.m_Parser.CsvParameters.CsvFile.Close();
            this.m_Parser.CsvParameters.CsvFile.AllowBlankLines = this.BlankLinesCheckBox.Checked;

            this.SetSampleData(this.m_SampleData);
            this.Reset();

        }

        /// <summary>
        /// Handling DataError stops the grid from showing its default error dialog, for example
        /// when a stored column name is not among the combo choices.
        /// </summary>
        private void MappingsDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            return;
        }
    }
}
