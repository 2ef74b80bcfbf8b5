/*
 * Hosts a JavaScript editor supplied from outside inside panel1, beside a drop-down of suggested
 * expressions on the right edge. Setting Layer asks DataSourceComputedValue for possible
 * expressions and feeds them to both the drop-down and the editor's menus. Picking an entry from
 * the drop-down inserts it at the editor's selection. The text lives in m_strValue while no editor
 * is hosted, and in the editor once one is, with the SetText callback copying edits back into
 * m_strValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucDataExpressionEdit : UserControl
    {
        private ScriptEditHelpers.JSSyntaxEditor m_objSyntaxEditor = null;
        /// <summary>
        /// Holds the expression while no editor sits in panel1; the SetText callback keeps it in
        /// step once one does.
        /// </summary>
        private string m_strValue = System.String.Empty;
        private Layer m_objLayer = null;
        private string[] m_strSuggestions;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LookUpEdit lookUpEdit1;
        private System.Windows.Forms.Panel panel1;

        public ucDataExpressionEdit()
        {
            InitializeComponent();
        }

        public ScriptEditHelpers.JSSyntaxEditor SyntaxEditor {
            get { return m_objSyntaxEditor; }
            set {
                // The incoming editor's Save runs before it is reparented, and its text is then
                // replaced by the stored value; the suggestions are still null if Layer has not
                // been set.
                if (value != null) value.Save();
                m_objSyntaxEditor = value;
                if (m_objSyntaxEditor != null) {
                    m_objSyntaxEditor.Editor.Parent = panel1;
                    m_objSyntaxEditor.Editor.Scrolling.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
                    ScriptEditHelpers.SetEditorMenus(m_objSyntaxEditor.Editor, "$", "${1}${2}", m_strSuggestions);
                    m_objSyntaxEditor.SetText(this.m_strValue, new Action<string>((e) => { m_strValue = e; }));
                }
            }
        }

        public Layer Layer {
            get { return m_objLayer; }
            set { m_objLayer = value; RebuildMenu(); }
        }

        public string Value {
            // Reads the editor only while it is parented to panel1, so an editor moved to another
            // host no longer supplies this control's value.
            get { return (m_objSyntaxEditor?.Editor?.Parent == panel1) ? m_objSyntaxEditor.GetText() : m_strValue; }
            set { if (m_objSyntaxEditor?.Editor?.Parent == panel1) { m_objSyntaxEditor.SetText(value, new Action<string>((e) => { m_strValue = e; })); } m_strValue = value; }
        }

        private void RebuildMenu()
        {
            // A null layer leaves the earlier suggestions in place.
            if (m_objLayer == null) return;
            Cursor.Current = Cursors.WaitCursor;
            try {
                var dataSource = new DataSourceComputedValue(m_objLayer);
                m_strSuggestions = dataSource.PossibleExpressions().ToArray();
                if (m_objSyntaxEditor != null) {
                    ScriptEditHelpers.SetEditorMenus(m_objSyntaxEditor.Editor, "$", "${1}${2}", m_strSuggestions);
                }
                lookUpEdit1.Properties.DataSource = m_strSuggestions;
            }
            catch (System.Exception ex1) {
                // Failures while building suggestions are shown rather than thrown, and the
                // finally block restores the cursor in either case.
                System.Windows.Forms.MessageBox.Show("Error: " + ex1.Message);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnResize(object sender, EventArgs e)
        {
            // Pins the drop-down to the right edge and gives the panel the remaining width; at the
            // designed width of 1120 with a 69-wide drop-down, the panel gets 1051 and the
            // drop-down's left edge is 1051.
            panel1.Width = this.Width - lookUpEdit1.Width;
            panel1.Height = this.Height;
            lookUpEdit1.Left = this.Width - lookUpEdit1.Width;
            lookUpEdit1.Height = this.Height;
        }

        private void OnAddToExpression(object sender, EventArgs e)
        {
            if (lookUpEdit1.EditValue != null) {
                if (m_objSyntaxEditor != null) {
                    m_objSyntaxEditor.Editor.Selection.SelectedText = lookUpEdit1.EditValue?.ToString() ?? String.Empty;
                }
                // Resetting to null raises EditValueChanged again, and the null check above makes
                // that second call do nothing; with no editor hosted, the choice is discarded.
                lookUpEdit1.EditValue = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lookUpEdit1 = new DevExpress.XtraEditors.LookUpEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lookUpEdit1
            // 
            this.lookUpEdit1.Location = new System.Drawing.Point(1051, -2);
            this.lookUpEdit1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.lookUpEdit1.Name = "lookUpEdit1";
            this.lookUpEdit1.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.lookUpEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lookUpEdit1.Properties.HideSelection = false;
            this.lookUpEdit1.Properties.PopupWidthMode = DevExpress.XtraEditors.PopupWidthMode.UseEditorWidth;
            this.lookUpEdit1.Size = new System.Drawing.Size(69, 48);
            this.lookUpEdit1.TabIndex = 1;
            this.lookUpEdit1.EditValueChanged += new System.EventHandler(this.OnAddToExpression);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(3, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1050, 60);
            this.panel1.TabIndex = 2;
            // 
            // ucDataExpressionEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lookUpEdit1);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ucDataExpressionEdit";
            this.Size = new System.Drawing.Size(1120, 60);
            this.Resize += new System.EventHandler(this.OnResize);
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
