using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.OfficeTools;
using BrireLix.Spatial.VU;
using Excel = Microsoft.Office.Interop.Excel;

namespace SpatialXL
{
    /// <summary>
    /// Copies a layer's records (a layer not read from Excel) to a worksheet of the workbook: an existing sheet chosen
    /// from the list (its cells are written over after the user agrees) or a new sheet under the name typed.
    /// </summary>
    public class frmMoveToWorksheet : Form
    {
        private readonly ComboBox cboSheet = new ComboBox { Dock = DockStyle.Top };

        public Layer Layer { get; set; }
        public Excel.Workbook WorkBook { get; set; }

        public frmMoveToWorksheet()
        {
            Text = "Copy layer to worksheet";
            Width = 320;
            Height = 120;
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            Controls.Add(cboSheet);
            Controls.Add(ok);
            AcceptButton = ok;
            ok.Click += (s, e) =>
            {
                if (CopyToSheet(cboSheet.Text, name => MessageBox.Show(this, "Sheet " + name + " holds data. Overwrite it?", "SpatialXL",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                    DialogResult = DialogResult.OK;
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cboSheet.Items.Clear();
            foreach (Excel.Worksheet ws in WorkBook.Worksheets) cboSheet.Items.Add(ws.Name);
            cboSheet.Text = SheetName(Layer?.Description);
        }

        /// <summary>
        /// Writes the layer's table, headers first, from A1 of the named sheet (made when missing); a sheet that holds data is
        /// written over only when overwrite agrees. False when nothing was written.
        /// </summary>
        public bool CopyToSheet(string sheetName, Func<string, bool> overwrite)
        {
            if (!(Layer?.Data is DataTable dt))
            {
                MessageBox.Show(this, "The layer holds no table of records.", "SpatialXL", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            sheetName = SheetName(sheetName);
            var sheet = WorkBook.Worksheets.Cast<Excel.Worksheet>().FirstOrDefault(w => string.Equals(w.Name, sheetName, StringComparison.CurrentCultureIgnoreCase));
            if (sheet == null)
            {
                sheet = (Excel.Worksheet)WorkBook.Worksheets.Add();
                sheet.Name = sheetName;
            }
            else if (sheet.UsedRange.Count > 1 || sheet.UsedRange.Value2 != null)
            {
                if (!overwrite(sheet.Name)) return false;
            }
            ExcelTools.DisplayTable(sheet, dt, true);
            return true;
        }

        /// <summary>Excel's sheet names: at most 31 characters, none of : \ / ? * [ ].</summary>
        private static string SheetName(string name)
        {
            name = new string((name ?? string.Empty).Where(c => ":\\/?*[]".IndexOf(c) < 0).ToArray()).Trim();
            if (name.Length == 0) name = "Layer";
            return name.Length > 31 ? name.Substring(0, 31) : name;
        }
    }
}
