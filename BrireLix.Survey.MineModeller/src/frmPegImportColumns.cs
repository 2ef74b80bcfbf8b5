// The peg import's column dialog that ucPegEditCreate opens (the first commit lacks it): it tells the peg reader which
// file column holds each peg field, and the defaults for pegs that leave a field out. The plainest working form from its caller.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Edits a PegRowReader's column layout in place: SetWorksheet loads it into the boxes and OK
    /// writes them all back.
    /// </summary>
    internal class frmPegImportColumns : Form
    {
        private PegRowReader reader;
        /// <summary>
        /// One spin box per peg field, keyed by the field's label text. Loading, defaults and
        /// saving all use the same keys, so a renamed label must change wherever its key appears.
        /// </summary>
        private readonly Dictionary<string, NumericUpDown> columns = new Dictionary<string, NumericUpDown>();
        private readonly TextBox txtPegType = new TextBox(), txtWorkplace = new TextBox();
        /// <summary>
        /// Range is ±100000 with three decimals. A reader default outside it makes SetWorksheet
        /// throw, because NumericUpDown rejects out-of-range values.
        /// </summary>
        private readonly NumericUpDown numZ = new NumericUpDown { DecimalPlaces = 3, Minimum = -100000, Maximum = 100000 };
        private readonly CheckBox chkXy = new CheckBox { Text = "X/Y coordinates", AutoSize = true };
        /// <summary>
        /// Kept as a field so the shared Row helper can reach it. Field initializers run before the
        /// constructor body, so the table exists when the loop adds rows.
        /// </summary>
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };

        public IEditContainer EditContainer { get; set; }

        public frmPegImportColumns()
        {
            Text = "Peg import columns";
            AutoSize = true;
            // A column number of -1 means the file has no such column.
            foreach (string name in new[] { "Name", "Backsight", "Peg type", "Workplace", "X", "Y", "Z", "Floor", "Grade", "Reef" })
            {
                // Each box runs from -1 to 500 and starts at -1 until SetWorksheet or SetDefaults
                // fills it.
                var n = new NumericUpDown { Minimum = -1, Maximum = 500, Value = -1 };
                columns[name] = n;
                Row(name + " column", n);
            }
            Row("Default peg type", txtPegType);
            Row("Default workplace", txtWorkplace);
            Row("Default Z", numZ);
            Row("", chkXy);
            var btnOK = new Button { Text = "OK" };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += BtnOK_Click;
            Row("", btnOK);
            Row("", btnCancel);
            Controls.Add(table);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void Row(string text, Control c)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true });
            table.Controls.Add(c);
        }

        /// <summary>
        /// Must be called before OK, which writes to the reader kept here. A column number from the
        /// reader below -1 or above 500 throws when set.
        /// </summary>
        public void SetWorksheet(PegRowReader reader)
        {
            this.reader = reader;
            columns["Name"].Value = reader.GetNameColumn();
            columns["Backsight"].Value = reader.GetBacksightColumn();
            columns["Peg type"].Value = reader.GetPegTypeColumn();
            columns["Workplace"].Value = reader.GetWorkplaceColumn();
            columns["X"].Value = reader.GetXColumn();
            columns["Y"].Value = reader.GetYColumn();
            columns["Z"].Value = reader.GetZColumn();
            columns["Floor"].Value = reader.GetFloorColumn();
            columns["Grade"].Value = reader.GetGradeColumn();
            columns["Reef"].Value = reader.GetReefColumn();
            txtPegType.Text = reader.GetDefaultPegType();
            txtWorkplace.Text = reader.GetDefaultWorkplace();
            // The default Z is a double turned into a decimal for the box, and back into a double
            // on OK.
            numZ.Value = (decimal)reader.GetDefaultZ();
            chkXy.Checked = reader.GetUseXyCoordinates();
        }

        /// <summary>The usual layout: name, X, Y, Z in the first four columns, the rest absent.</summary>
        public void SetDefaults()
        {
            // Only the column boxes change; the reader changes only on OK, and the default type,
            // workplace, Z and X/Y flag keep their values. Every field is set to -1 first, so
            // Backsight, Peg type, Workplace, Floor, Grade and Reef end absent.
            foreach (NumericUpDown n in columns.Values)
                n.Value = -1;
            columns["Name"].Value = 0;
            columns["X"].Value = 1;
            columns["Y"].Value = 2;
            columns["Z"].Value = 3;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // All ten columns and the four defaults are written whether or not they changed. The
            // casts lose nothing, since the column boxes hold whole numbers.
            reader.SetNameColumn((int)columns["Name"].Value);
            reader.SetBacksightColumn((int)columns["Backsight"].Value);
            reader.SetPegTypeColumn((int)columns["Peg type"].Value);
            reader.SetWorkplaceColumn((int)columns["Workplace"].Value);
            reader.SetXColumn((int)columns["X"].Value);
            reader.SetYColumn((int)columns["Y"].Value);
            reader.SetZColumn((int)columns["Z"].Value);
            reader.SetFloorColumn((int)columns["Floor"].Value);
            reader.SetGradeColumn((int)columns["Grade"].Value);
            reader.SetReefColumn((int)columns["Reef"].Value);
            reader.SetDefaultPegType(txtPegType.Text);
            reader.SetDefaultWorkplace(txtWorkplace.Text);
            reader.SetDefaultZ((double)numZ.Value);
            reader.SetUseXyCoordinates(chkXy.Checked);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
