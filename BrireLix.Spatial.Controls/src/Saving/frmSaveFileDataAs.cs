// The field form of the save-as flow (Saving.PromptAndSaveAsData): lists the target's fields (source
// column, written name and type) for editing and confirms them; OK closes only when they validate.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The grid edits the target's FieldList directly. The form closes with OK only after the list
    /// validates.
    /// </summary>
    public class frmSaveFileDataAs : Form
    {
        private readonly DataGridView gridFields = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = true };
        private readonly Button cmdOK = new Button { Text = "OK", Dock = DockStyle.Right };
        private readonly Button cmdCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        private FieldList targetFields;
        private bool showPrimaryKey = true;

        public frmSaveFileDataAs()
        {
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(cmdOK);
            buttons.Controls.Add(cmdCancel);
            // The grid is added before the panel, so the panel docks first and the grid fills only
            // the space above it.
            Controls.Add(gridFields);
            Controls.Add(buttons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            Width = 560;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            cmdOK.Click += cmdOK_Click;
            // Columns exist only after binding, so the PrimaryKey visibility is reapplied each
            // time binding completes. This means setting ShowPrimaryKey before TargetFields still
            // takes effect.
            gridFields.DataBindingComplete += (s, e) => ShowPrimaryKeyColumn();
        }

        /// <summary>The fields the save writes; the grid edits them in place.</summary>
        public FieldList TargetFields
        {
            get { return targetFields; }
            set { targetFields = value; gridFields.DataSource = value; }
        }

        public bool ShowPrimaryKey
        {
            get { return showPrimaryKey; }
            set { showPrimaryKey = value; ShowPrimaryKeyColumn(); }
        }

        private void ShowPrimaryKeyColumn()
        {
            if (gridFields.Columns.Contains("PrimaryKey"))
                gridFields.Columns["PrimaryKey"].Visible = showPrimaryKey;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so Validate sees its latest value.
            gridFields.EndEdit();
            // With no TargetFields the form confirms without checking anything. When validation
            // fails, the list's own error is shown and the form stays open.
            if (targetFields != null && !targetFields.Validate())
            {
                MessageBox.Show(this, targetFields.ValidationError);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
