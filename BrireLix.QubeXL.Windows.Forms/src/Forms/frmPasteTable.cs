/*
 * Keeps import settings per source kind in private fields, but shows them through one shared
 * separator box and one shared guess-rows box. Choosing a source calls ShowSettings, which reloads
 * the shared boxes from the new kind's fields. Edits in the boxes are written back only to the
 * fields of the kind shown at that moment. Property setters store a value and then refresh the
 * boxes, so callers may set them in any order.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// Settings of a table import (pasted text, CSV, Parquet or Excel file): the table's name, and the separator and the
    /// number of rows read to guess column types for each kind.
    /// </summary>
    public class frmPasteTable : Form
    {
        public enum PasteTypeEnum { Clipboard, Csv, Parquet, Excel }

        private readonly TextBox nameBox = new TextBox();
        /// <summary>
        /// The Type getter falls back to Clipboard when no item is selected.
        /// </summary>
        private readonly ComboBox typeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(PasteTypeEnum)) };
        private readonly TextBox separatorBox = new TextBox();
        private readonly NumericUpDown guessRowsBox = new NumericUpDown { Minimum = 0, Maximum = 1000000 };
        /// <summary>
        /// Excel and Parquet have no separator field; Parquet also has no guess-rows field.
        /// </summary>
        private string clipSeparator = "\t", csvSeparator = ",";
        private int clipGuessRows = 100, csvGuessRows = 100, excelGuessRows = 100;

        public frmPasteTable()
        {
            Text = "Import Table";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            void Row(string label, Control c) { grid.Controls.Add(new Label { Text = label, AutoSize = true }); c.Dock = DockStyle.Fill; grid.Controls.Add(c); }
            Row("Name", nameBox);
            Row("Source", typeBox);
            Row("Separator", separatorBox);
            Row("Rows to guess types", guessRowsBox);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            grid.Controls.Add(ok);
            grid.Controls.Add(cancel);
            Controls.Add(grid);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(340, 150);
            typeBox.SelectedIndexChanged += (s, e) => ShowSettings();
            // When Excel or Parquet is shown, ShowSettings blanks the box. Those kinds are ignored
            // here, so that blank text never overwrites a stored separator.
            separatorBox.TextChanged += (s, e) => { if (Type == PasteTypeEnum.Clipboard) clipSeparator = separatorBox.Text; else if (Type == PasteTypeEnum.Csv) csvSeparator = separatorBox.Text; };
            guessRowsBox.ValueChanged += (s, e) =>
            {
                // The box's range of 0 to 1,000,000 fits in an int, so this cast never overflows.
                int v = (int)guessRowsBox.Value;
                // Parquet is not handled, so changes made while it is shown are discarded.
                if (Type == PasteTypeEnum.Clipboard) clipGuessRows = v; else if (Type == PasteTypeEnum.Csv) csvGuessRows = v; else if (Type == PasteTypeEnum.Excel) excelGuessRows = v;
            };
        }

        /// <summary>Shows the separator and guess rows of the chosen kind (Parquet has neither, Excel no separator).</summary>
        private void ShowSettings()
        {
            separatorBox.Enabled = Type == PasteTypeEnum.Clipboard || Type == PasteTypeEnum.Csv;
            guessRowsBox.Enabled = Type != PasteTypeEnum.Parquet;
            // Setting the text fires TextChanged, which writes the same value back to the current
            // kind's field.
            separatorBox.Text = Type == PasteTypeEnum.Clipboard ? clipSeparator : Type == PasteTypeEnum.Csv ? csvSeparator : string.Empty;
            // For Parquet the else branch shows excelGuessRows in the disabled box. Stored values
            // must lie within 0 to 1,000,000, or assigning Value throws.
            guessRowsBox.Value = Type == PasteTypeEnum.Clipboard ? clipGuessRows : Type == PasteTypeEnum.Csv ? csvGuessRows : excelGuessRows;
        }

        /// <summary>
        /// The name is trimmed on read, so "  Sales " returns "Sales"; setting null gives an empty
        /// box.
        /// </summary>
        public string TableName { get { return nameBox.Text.Trim(); } set { nameBox.Text = value ?? string.Empty; } }

        public PasteTypeEnum Type
        {
            get { return typeBox.SelectedItem is PasteTypeEnum t ? t : PasteTypeEnum.Clipboard; }
            set { typeBox.SelectedItem = value; ShowSettings(); }
        }

        /// <summary>The clipboard separator; the word <c>tab</c> (the setting's default) or nothing is the tab character.</summary>
        public string ClipSeparator { get { return clipSeparator == "tab" || string.IsNullOrEmpty(clipSeparator) ? "\t" : clipSeparator; } set { clipSeparator = value; ShowSettings(); } }

        /// <summary>
        /// Setting a kind that is not shown still calls ShowSettings, which only reloads the shown
        /// kind's values.
        /// </summary>
        public int ClipGuessRows { get { return clipGuessRows; } set { clipGuessRows = value; ShowSettings(); } }

        public string CsvSeparator { get { return csvSeparator; } set { csvSeparator = value; ShowSettings(); } }

        public int CsvGuessRows { get { return csvGuessRows; } set { csvGuessRows = value; ShowSettings(); } }

        public int ExcelGuessRows { get { return excelGuessRows; } set { excelGuessRows = value; ShowSettings(); } }
    }
}
