/*
 * Places a JavaScript editor, supplied from outside, inside pnlEdit, with a lookup list on its
 * right of the expressions allowed for the current Layer. Picking an item inserts it into the
 * editor. While the editor is not parented here, the text lives in editValue. The callback passed
 * to SetText writes edits back into editValue.
 */
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Caption;
using BrireLix.Spatial.VU.StyleElements;
using BrireLix.Utils;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucDataExpressionEdit : UserControl
    {
        private ScriptEditHelpers.JSSyntaxEditor syntaxEditor;
        private BrireLix.Spatial.VU.Layer _Layer;
        /// <summary>
        /// This stays null until a Layer is loaded. It feeds both the lookup list and the editor
        /// menus.
        /// </summary>
        private string[] cols;

        private string editValue = "";


        public ucDataExpressionEdit()
        {
            InitializeComponent();
        }


        public ScriptEditHelpers.JSSyntaxEditor SyntaxEditor 
        { 
            get => syntaxEditor; 
            set
            {
                // The incoming editor's Save is called before it is moved into this panel.
                if (value != null)
                    value.Save();

                syntaxEditor = value;

                if (syntaxEditor != null)
                {
                    syntaxEditor.Editor.Parent = pnlEdit;
                    syntaxEditor.Editor.Scrolling.ScrollBars = RichTextBoxScrollBars.None;

                    ScriptEditHelpers.SetEditorMenus(syntaxEditor.Editor, "Javascript files", "js", cols);

                    // The editor is loaded with this control's stored text, and its edits flow
                    // back into editValue.
                    syntaxEditor.SetText(editValue, s => editValue = s);

                }
            }
        }

        public Layer Layer
        {
            get => _Layer;
            set
            {
                _Layer = value;
                LoadGrid();
            }
        }

        public string Value
        {
            get
            {
                // The live editor is read only while it sits in pnlEdit; once it is moved
                // elsewhere, the stored copy is returned.
                if (syntaxEditor?.Editor?.Parent == pnlEdit)
                    return syntaxEditor.GetText();
                else
                    return editValue;
            }
            set
            {
                if (syntaxEditor?.Editor?.Parent == pnlEdit)
                    syntaxEditor.SetText(value, s => editValue = s);

                // The value is always stored, so it survives when the editor is not attached here.
                editValue = value;
            }
        }

        private void LoadGrid()
        {
            if (_Layer == null) return;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var genLayer = new DataSourceComputedValue(_Layer);
                cols = genLayer.PossibleExpressions().Select(c => c.Item1).ToArray();

                // If no editor is attached yet, the SyntaxEditor setter applies cols later.
                if (syntaxEditor != null)
                    ScriptEditHelpers.SetEditorMenus(syntaxEditor.Editor, "Javascript files", "js", cols);


                luMain.Properties.DataSource = cols;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to retrieve allowable columns: " + ex.Message);
            }
            finally { Cursor.Current = Cursors.Default; }
        }

        private void ucDataExpressionEdit_Resize(object sender, EventArgs e)
        {
            // With a control width of 1120 and a lookup width of 69, the panel is 1051 wide and
            // the lookup starts at x = 1051.
            pnlEdit.Width = this.Width - luMain.Width;
            pnlEdit.Height = this.Height;

            luMain.Left = this.Width - luMain.Width;
            luMain.Height = this.Height;
        }

        private void luMain_EditValueChanged(object sender, EventArgs e)
        {
            if (luMain.EditValue != null)
            { 
                if (syntaxEditor != null)
                    syntaxEditor.Editor.Selection.SelectedText = luMain.EditValue?.ToString() ?? "";

                // Clearing the lookup lets the same item be picked again. The nested change to
                // null is ignored by the check above.
                luMain.EditValue = null;
            }
        }
    }
}
