// The Datamine import dialog that ucMain opens; the first commit lacks it. The plainest working form from its caller:
// the file (and for wireframes the triangle file), what it holds and its projection. The layer is the DataMineImportLayer setting.
using System;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModeller
{
    public class frmImportDatamine : Form
    {
        /// <summary>
        /// The type list holds these enum values themselves, so ImportType can cast SelectedItem
        /// straight back.
        /// </summary>
        public enum ImportTypeEnum { Points, Strings, Wireframe }

        private IEditContainer _ic;
        /// <summary>
        /// This is a drop-down list with index 0 selected in the constructor, so a type is always
        /// chosen and Points is the starting one.
        /// </summary>
        private readonly ComboBox comboType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
        private readonly TextBox txtFilename = new TextBox { Width = 250 }, txtTriangles = new TextBox { Width = 250 };
        /// <summary>
        /// The box is editable, so a layer name not yet in the drawing can be typed.
        /// </summary>
        private readonly ComboBox comboLayer = new ComboBox { Width = 250 };
        private readonly ucShowProjection ucProjection = new ucShowProjection();

        public frmImportDatamine()
        {
            Text = "Import Datamine file";
            AutoSize = true;
            comboType.Items.AddRange(new object[] { ImportTypeEnum.Points, ImportTypeEnum.Strings, ImportTypeEnum.Wireframe });
            comboType.SelectedIndex = 0;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            void Row(string text, Control c) { table.Controls.Add(new Label { Text = text, AutoSize = true }); table.Controls.Add(c); }
            Row("Type", comboType);
            Row("File", txtFilename);
            Row("Triangle file", txtTriangles);
            Row("Layer", comboLayer);
            Row("Projection", ucProjection);
            var btnOK = new Button { Text = "OK" };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += BtnOK_Click;
            Row("", btnOK);
            Row("", btnCancel);
            Controls.Add(table);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Prefills the layer from the saved DataMineImportLayer setting, which OK updates, so
            // each dialog starts on the layer the last accepted import used.
            comboLayer.Text = Properties.Settings.GetInstance().DataMineImportLayer;
        }

        public void SetContainer(IEditContainer ic) { _ic = ic; }

        /// <summary>
        /// Offers the drawing's layer names in index order as suggestions. It clears the list first
        /// and selects nothing.
        /// </summary>
        public void SetLayers(IGraphics graphics)
        {
            comboLayer.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
                comboLayer.Items.Add(graphics.Layers[i].Name);
        }

        public ImportTypeEnum ImportType { get { return (ImportTypeEnum)comboType.SelectedItem; } }
        public string FileName { get { return txtFilename.Text; } set { txtFilename.Text = value; } }
        /// <summary>
        /// The wireframe's triangle file. The dialog takes it for any type and does not check it.
        /// </summary>
        public string TriangleFileName { get { return txtTriangles.Text; } set { txtTriangles.Text = value; } }
        public string ProjectionWKT { get { return ucProjection.ProjectionWKT; } set { ucProjection.ProjectionWKT = value; } }

        /// <summary>
        /// A blank layer shows a message and keeps the dialog open. The caption comes from the
        /// container and is null when SetContainer was not called.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(comboLayer.Text))
            {
                MessageBox.Show("You must specify the layer to import the file into", _ic?.AppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The layer is stored, and the settings saved at once, only on OK. Cancel keeps the
            // old value.
            Properties.Settings.GetInstance().DataMineImportLayer = comboLayer.Text;
            Properties.Settings.GetInstance().Save();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
