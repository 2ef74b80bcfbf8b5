/*
 * Edits a list of script items: a grid shows each item's fields and a syntax editor shows the code
 * of the focused row. Callers hand in the list and the combo choices for category, page and
 * language through properties, and ReadOnly locks the ribbon, the grid and the editor together.
 * Focusing a row copies that item's script into the editor, and each text change copies it back,
 * so the editor always stands for the focused item. Ribbon commands import, export, delete, list
 * event handlers and check syntax, and Check Syntax needs Languages to be set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Scripting;
using DevExpress.XtraGrid.Views.Base;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Lexer;
using Veldevik.Common.TypeScript.Interfaces;
using System.Xml;

namespace BrireLix.Spatial.Controls.Scripting
{
    public partial class frmScripts : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private const string ScriptsFileExt = "scripts";
        private const string ScriptsFileFilters = "Scripts files (*.scripts)|*.scripts|All files (*.*)|*.*";

        /// <summary>
        /// The list bound to the grid; import, export and delete all act on this same instance.
        /// </summary>
        ScriptItemList _Scripts;
        string[] _Categories;
        string[] _Pages;
        IScriptExecute[] _Languages;
        bool _ReadOnly;

        public frmScripts()
        {
            InitializeComponent();

            ScriptEditHelpers.SetEditorMenus(ftScript, "Javascript files", "js", null);

            // The lexer and reference highlighting are set only at run time, so the form designer
            // does not need the parser.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                ftScript.Lexer = ScriptEditHelpers.GetJSParser(null);

                ftScript.HighlightReferences = true;
            }
        }

        public BrireLix.Spatial.Scripting.ScriptItemList Scripts
        {
            get { return _Scripts; }
            set
            {
                _Scripts = value;
                // Binding the list makes rows added through the grid's new-item row go straight
                // into it.
                gdScripts.DataSource = _Scripts;
            }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                _ReadOnly = value;
                // Disabling the whole ribbon turns off Import, Export, Delete, Events and Check
                // Syntax in one step.
                ribMain.Enabled = !_ReadOnly;
                gvScripts.OptionsBehavior.ReadOnly = value;
                ftScript.ReadOnly = value;
            }
        }

        public string[] Categories
        {
            get { return _Categories; }
            set 
            {
                _Categories = value;
                // AddRange appends, so setting the property twice leaves both sets of choices in
                // the combo.
                repositoryItemCBCategory.Items.AddRange(_Categories);
            }
        }

        public string[] Pages
        {
            get { return _Pages; }
            set {
                _Pages = value;
                repositoryItemCBPage.Items.AddRange(_Pages);
            }
        }

        public IScriptExecute[] Languages
        {
            get { return _Languages; }
            set { _Languages = value;
            // Only each executor's Language string goes into the combo, and Check Syntax later
            // matches on that same string.
            repositoryItemCBLanguage.Items.AddRange(_Languages.Select(L => L.Language).ToArray());
            }
        }

        private void gvScripts_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var script = gvScripts.GetFocusedRow() as ScriptItem;
            if(script != null)
            {
                // This fires TextChanged, which writes the same text back to the row that is now
                // focused.
                ftScript.Text = script.Script;
                if (script.LastException != null) barStsMsg.Caption = "Last Error: " + script.LastException.Message;
                else barStsMsg.Caption = string.Empty;
            }
        }

        private void barButtonItemExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var sd = new SaveFileDialog() { Title = "Export selected scripts", DefaultExt = ScriptsFileExt, Filter = ScriptsFileFilters };
            if (sd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    using (var xml = XmlWriter.Create(sd.FileName))
                    {
                        // The whole bound list is written, and a failure in the dialog's path or
                        // the writer only shows a message box.
                        _Scripts.ToXml(xml);
                        xml.Close();
                    }
                }
                catch (Exception ex) 
                {
                    MessageBox.Show("Failed: " + ex.Message);
                }
            }
 
        }

        private void barBtnImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var sd = new OpenFileDialog() { Title = "Import scripts", DefaultExt = ScriptsFileExt, Filter = ScriptsFileFilters };
            if (sd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    XmlDocument xml = new XmlDocument();
                    xml.Load(sd.FileName);
                    // Reading into a new list first means a file that fails to parse adds nothing
                    // to the grid.
                    ScriptItemList sil = new ScriptItemList();
                    sil.FromXml(xml.DocumentElement as XmlNode);
                    foreach (var si in sil) _Scripts.Add(si);
                }
                catch (Exception ex) 
                {
                    MessageBox.Show("Failed: " + ex.Message);
                }
            }
        }

        private void barButtonItemDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var idxSel = gvScripts.GetSelectedRows();
            List<ScriptItem> items = new List<ScriptItem>();
            foreach (var idx in idxSel) if (gvScripts.GetRow(idx) is ScriptItem row) items.Add(row);

            // Any answer but Yes, including Cancel, stops the delete, and with no selected rows
            // the prompt is skipped and nothing is removed.
            if (items.Count > 0 && MessageBox.Show(string.Format("Are you sure you want to delete the selected {0} script(s) ", items.Count), "Delete Scripts", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

            foreach (var si in items)
            {
                var bt = si.Button as DevExpress.XtraBars.BarButtonItem;
                if (bt != null)
                {
                    // Links are cleared and the item is taken out of its bar manager so the
                    // script's button leaves the user interface along with the row.
                    bt.Links.Clear();
                    bt.Manager.Items.Remove(bt);
                }
                _Scripts.Remove(si);
            }
        }

        private void barButtonItemEvents_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var si = gvScripts.GetFocusedRow() as ScriptItem;
            if (si != null)
            {
                // The environment is null until the script has created one, and then there are no
                // handlers to show.
                var env = si.Environment as JavaScriptEnvironment;
                if (env == null)
                {
                    MessageBox.Show("No events created yet for this script");
                    return;
                }
                using (var frm = new frmHandlers() { Env = env }) frm.ShowDialog(this);
            }
        }

        private void barButtonItemValidate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var si = gvScripts.GetFocusedRow() as ScriptItem;
            if (si != null)
            {
                // Matching is case-insensitive, so "javascript" finds an executor named
                // "JavaScript"; with no match the command does nothing.
                var env = _Languages.FirstOrDefault(L => String.Compare(L.Language, si.Language, true) == 0);
                if (env != null)
                {
                    var ex = env.Validate(si);
                    if (ex.Count() == 0) MessageBox.Show("Success");
                    else
                    {
                        var sb = new StringBuilder();
                        foreach (var i in ex)
                        {
                            // The caret is moved for each error in turn, so the editor is left on
                            // the last error reported, with X as column and Y as line.
                            ftScript.Selection.SelectionRect = new Rectangle(i.Column, i.Line, 1, 1);
                            ftScript.MakeVisible(new Point(i.Column, i.Line));
                            sb.Append(string.Format("{0}: {1}", i.Line, i.Message));
                            sb.Append(Environment.NewLine);
                        }
                        MessageBox.Show("Failed: " + sb.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Moves the caret to the line and column stored with the focused script's last exception,
        /// the same one shown in the status bar.
        /// </summary>
        private void barStsMsg_ItemDoubleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var si = gvScripts.GetFocusedRow() as ScriptItem;
            if (si != null)
            {
                if (si.LastException != null)
                {
                    ftScript.Selection.SelectionRect = new Rectangle(si.LastException.Column, si.LastException.Line, 1, 1);
                    ftScript.MakeVisible(new Point(si.LastException.Column, si.LastException.Line));
                }
            }
        }

        private void ftScript_SelectionChanged(object sender, EventArgs e)
        {
            // Top is the line and Left the column, so the caption reads "line / column", for
            // example "12 / 4".
            barStsRowCol.Caption = string.Format("{0} / {1}", ftScript.Selection.SelectionRect.Top, ftScript.Selection.SelectionRect.Left);
        }

        /// <summary>
        /// Keeps the focused item's Script in step with every edit, so there is no separate save
        /// step.
        /// </summary>
        private void ftScript_TextChanged(object sender, EventArgs e)
        {
            var si = gvScripts.GetFocusedRow() as ScriptItem;
            if (si != null)
            {
                si.Script = ftScript.Text;
            }
        }
    }
}
