/*
 * Lets the user choose the file, delimiter, header option, zero filling, backsight count and an
 * ordered list of columns for a CSV export. Two name lists hold the state: allowedColumnNames
 * holds each offered column, and chosenColumnNames holds the chosen ones in order. RefreshLists
 * rebuilds both list boxes from these lists after every change, so the lists, not the boxes, are
 * the source of truth. Callers set AllowedColumns and ChosenColumns, show the form, and read the
 * properties once it returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller.Forms
{
    public partial class frmExportCsv : Form
    {

        List<string> allowedColumnNames = new List<string>();
        List<string> chosenColumnNames = new List<string>();

        public frmExportCsv()
        {
            InitializeComponent();
        }

        public string FileName
        {
            get { return fileNameTextBox.Text; }
            set { fileNameTextBox.Text = value; }
        }

        public bool Headers
        {
            get { return headersCheckBox.Checked; }
            set { headersCheckBox.Checked = value; }
        }

        public bool OutputZerosForMissing
        {
            get { return zerosCheckBox.Checked; }
            set { zerosCheckBox.Checked = value; }
        }

        public string Delimeter
        {
            // Convert.ToString of null gives an empty string, so this is empty when nothing is
            // selected.
            get { return Convert.ToString(delimiterComboBox.SelectedItem); }
            set { delimiterComboBox.SelectedItem = value; }
        }

        public int NumBacksights
        {
            get { return (int)backsightsUpDown.Value; }
            // A value outside the designer's 0 to 9 range makes NumericUpDown throw
            // ArgumentOutOfRangeException.
            set { backsightsUpDown.Value = value; }
        }

        public IEnumerable<string> AllowedColumns
        {
            get { return allowedColumnNames; }
            set
            {
                allowedColumnNames.Clear();
                allowedColumnNames.AddRange(value);
                RefreshLists();
            }
        }
        public IEnumerable<string> ChosenColumns
        {
            get { return chosenColumnNames; }
            set
            {
                chosenColumnNames.Clear();
                chosenColumnNames.AddRange(value);
                RefreshLists();
            }
        }

        /// <summary>
        /// The allowed box lists only names not yet chosen, so each allowed name shows in one box
        /// or the other; the chosen box keeps list order, which becomes the export column order.
        /// </summary>
        void RefreshLists()
        {
            allowedListBox.Items.Clear();
            chosenListBox.Items.Clear();

            foreach (string s in allowedColumnNames)
            {
                if (chosenColumnNames.Contains(s) == false)
                    allowedListBox.Items.Add(s);
            }

            foreach (string s in chosenColumnNames)
            {
                chosenListBox.Items.Add(s);
            }
        }



        void BrowseFile(object sender, EventArgs e)
        {
            var dlg = new SaveFileDialog()
            {
                Title = "Save Report to file",
                DefaultExt = ".csv",
                Filter = "CSV file (*.csv)|*.csv",
                
                
            };

            dlg.FileName = fileNameTextBox.Text;

            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                fileNameTextBox.Text = dlg.FileName;
            }

            dlg.Dispose();
        }

        void AddSelected(object sender, EventArgs e)
        {
            if (allowedListBox.SelectedItem != null)
            {
                chosenColumnNames.Add(allowedListBox.SelectedItem.ToString());
                RefreshLists();

                // The name just added is last because Add appends to the chosen list, so this
                // selects it.
                chosenListBox.SelectedIndex = chosenListBox.Items.Count - 1;
            }
        }

        void RemoveSelected(object sender, EventArgs e)
        {
            if (chosenListBox.SelectedItem != null)
            {
                string s = chosenListBox.SelectedItem.ToString();
                // List.Remove drops only the first match; the name then reappears in the allowed
                // box and is reselected there.
                chosenColumnNames.Remove(s);
                RefreshLists();
                allowedListBox.SelectedItem = s;
            }
        }

        void AddAll(object sender, EventArgs e)
        {
            chosenColumnNames.Clear();
            // This replaces rather than appends, so the chosen order becomes the allowed order and
            // any earlier ordering is lost.
            chosenColumnNames.AddRange(allowedColumnNames);
            RefreshLists();
        }


        void ClearChosen(object sender, EventArgs e)
        {
            chosenColumnNames.Clear();
            RefreshLists();
        }

        private void ConfirmExport(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FileName))
            {
                MessageBox.Show("Please specify a file to save data to");
                return;
            }

            if (chosenColumnNames.Count == 0)
            {
                MessageBox.Show("Please select a column to export");
                return;
            }

            // Setting DialogResult is what makes ShowDialog return OK; the checks above keep the
            // form open when the file name is empty or no column is chosen.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
    }
}
