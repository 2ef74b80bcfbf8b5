/*
 * Lets the user edit a list of script items: the grid is bound to Scripts, focusing a row loads
 * that item's script into the editor, and every edit in the editor is written back into the
 * focused item. Ribbon buttons append items parsed from an XML file, save the whole list to XML,
 * delete the selected rows along with any bar buttons they own, open a handler dialog for
 * JavaScript environments, and validate the focused script with the executor for its language.
 * Categories, Pages and Languages only fill the combo boxes. Scripts must be set before Open, Save
 * or Delete is used, and Languages before Validate, because those handlers read the backing fields
 * directly.
 */
using DevExpress.XtraBars;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace BrireLix.Spatial.Controls.Scripting
{
    /// <summary>
    /// Represents the Form that hosts the RibbonControl.
    /// </summary>
    public partial class frmScripts : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// InitializeComponent has to run first because the editor menus are attached to
        /// scriptEdit, which it creates.
        /// </summary>
        public frmScripts()
        {
            InitializeComponent();
            ScriptEditHelpers.SetEditorMenus(scriptEdit, "Copy Map ID", "Copy Map Coordinate ID", null);

            // The lexer and reference highlighting are set only at run time, so the designer keeps
            // the editor's defaults.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                scriptEdit.Lexer = ScriptEditHelpers.GetJSParser(null);
                scriptEdit.HighlightReferences = true;
            }
        }

        private ScriptItemList _Scripts;
        /// <summary>
        /// The grid is bound to this same list object, so the Open and Delete handlers act on the
        /// rows the grid shows.
        /// </summary>
        public ScriptItemList Scripts
        {
            get { return _Scripts; }
            set 
            {
                _Scripts = value;
                gridControlScripts.DataSource = _Scripts;
            }
        }

        private bool _ReadOnly;
        /// <summary>
        /// Disabling the ribbon blocks all its buttons at once, while the grid and editor are
        /// locked separately.
        /// </summary>
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set 
            {
                _ReadOnly = value;
                ribbon.Enabled = ! _ReadOnly;
                gridViewScripts.OptionsBehavior.ReadOnly = value;
                scriptEdit.ReadOnly = value;
            }
        }

        private string[] _Categories;
        /// <summary>
        /// Values are appended to the combo items without clearing them, so setting this again
        /// lists the new values after the old ones.
        /// </summary>
        public string[] Categories
        {
            get { return _Categories; }
            set 
            {
                _Categories = value;
                this.repositoryItemComboBoxCategory.Items.AddRange(_Categories);
            }
        }

        private string[] _Pages;
        public string[] Pages
        {
            get { return _Pages; }
            set
            {
                _Pages = value;
                this.repositoryItemComboBoxPage.Items.AddRange(_Pages);
            }
        }

        private IScriptExecute[] _Languages;
        /// <summary>
        /// Only the Language strings go into the combo box; the executors themselves are kept for
        /// Validate, which looks one up by that string.
        /// </summary>
        public IScriptExecute[] Languages
        {
            get { return _Languages; }
            set
            {
                _Languages = value;
                this.repositoryItemComboBoxLanguage.Items.AddRange(_Languages.Select(l => l.Language).ToArray());
            }
        }

        /// <summary>
        /// When the focused row is not a ScriptItem, the editor and the status caption are left as
        /// they were, so they still show the previous item.
        /// </summary>
        private void gridViewScripts_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ScriptItem item = this.gridViewScripts.GetFocusedRow() as ScriptItem;
            if (item != null)
            {
                this.scriptEdit.Text = item.Script;
                if (item.LastException != null)
                {
                    this.barStaticItemInfo.Caption = "Last Error: " + item.LastException.Message;
                }
                else
                {
                    this.barStaticItemInfo.Caption = string.Empty;
                }
            }
        }

        /// <summary>
        /// The whole list is written through ToXml; any failure is reported in a message box and
        /// not rethrown, so the form stays open.
        /// </summary>
        private void barButtonItemSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog fd = new SaveFileDialog();

            fd.Title = "Save Ribbon Definition";
            fd.DefaultExt = "xml";
            fd.Filter = "XML Definition Files |*.xml";

            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    using (XmlWriter writer = XmlWriter.Create(fd.FileName))
                    {
                        _Scripts.ToXml(writer);
                        writer.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show("Error on Ribbon Save" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Parsed items are appended to the current list, not swapped in, so opening the same file
        /// twice adds its scripts twice.
        /// </summary>
        private void barButtonItemOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();

            fd.Title = "Open Ribbon Definition";
            fd.DefaultExt = "xml";
            fd.Filter = "XML Definition Files |*.xml";

            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities
                    // referenced by the file.
                    doc.XmlResolver = null;
                    doc.Load(fd.FileName);

                    // Parsing into a separate list means that if FromXml throws, no items have yet
                    // been added to _Scripts.
                    ScriptItemList list = new ScriptItemList();
                    list.FromXml(doc.DocumentElement);

                    foreach (ScriptItem item in list)
                    {
                        _Scripts.Add(item);
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show("Error on Ribbon Save" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Selected items are collected before any removal, so removing one does not change which
        /// rows the remaining handles point to.
        /// </summary>
        private void barButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] rows = this.gridViewScripts.GetSelectedRows();

            List<ScriptItem> items = new List<ScriptItem>();

            foreach (int i in rows)
            {
                ScriptItem rowItem = gridViewScripts.GetRow(i) as ScriptItem;
                if (rowItem != null)
                {
                    items.Add(rowItem);
                }
            }

            // Any answer but Yes, including Cancel, aborts; with nothing selected there is no
            // prompt and the removal loop has nothing to do.
            if (items.Count > 0)
            {
                if (MessageBox.Show("Delete " + items.Count + " selected items?", "Confirm Delete", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    return;
                }
            }

            foreach (ScriptItem i in items)
            {
                // If the item owns a BarButtonItem, its links are cleared and it is removed from
                // its manager, so it leaves every bar that showed it before the item leaves the
                // list.
                BarButtonItem button = i.Button as BarButtonItem;
                if (button != null)
                {
                    button.Links.Clear();
                    button.Manager.Items.Remove(button);
                }
                _Scripts.Remove(i);
            }
        }

        private void barButtonItemHandlers_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScriptItem item = this.gridViewScripts.GetFocusedRow() as ScriptItem;
            if (item != null)
            {
                // Only JavaScript environments have handlers to show; any other environment type
                // gets a message and no dialog.
                JavaScriptEnvironment jsEnv = item.Environment as JavaScriptEnvironment;

                if (jsEnv == null)
                {
                    MessageBox.Show("This is only compatible with Java script");
                    return;
                }
                using (frmHandlers frm = new frmHandlers())
                {
                    frm.Env = jsEnv;
                    frm.ShowDialog(this);
                }
            }
        }

        private void barButtonItemExecute_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScriptItem item = this.gridViewScripts.GetFocusedRow() as ScriptItem;
            if (item != null)
            {
                // The language is matched by exact string equality with Language; if no
                // executor matches, the click does nothing.
                IScriptExecute exec = this._Languages.FirstOrDefault(l => l.Language == item.Language);

                if (exec != null)
                {
                    IList<ScriptExecutionException> errors = exec.Validate(item);
                    if (errors.Count() == 0)
                    {
                        MessageBox.Show("Script is valid");
                    }
                    else
                    {
                        StringBuilder errorMessages = new StringBuilder();
                        foreach (ScriptExecutionException ex in errors)
                        {
                            this.scriptEdit.Selection.SelectionRect = new System.Drawing.Rectangle(ex.Column, ex.Line, 1, 1);
                            this.scriptEdit.MakeVisible(new System.Drawing.Point(ex.Column, ex.Line));
                            errorMessages.Append(string.Format("Line {0} : {1}", ex.Line, ex.Message));
                            errorMessages.Append(Environment.NewLine);
                        }
                        MessageBox.Show("Error on Ribbon Save" + errorMessages.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Only a LastException of type ScriptExecutionException carries a position; for other
        /// exception types the caption still shows the error but a double-click does nothing.
        /// </summary>
        private void barStaticItemInfo_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            ScriptItem item = this.gridViewScripts.GetFocusedRow() as ScriptItem;
            if (item != null && item.LastException is ScriptExecutionException lastException)
            {
                this.scriptEdit.Selection.SelectionRect = new System.Drawing.Rectangle(lastException.Column, lastException.Line, 1, 1);
                this.scriptEdit.MakeVisible(new System.Drawing.Point(lastException.Column, lastException.Line));
            }
        }

        /// <summary>
        /// Top is shown as the line and Left as the character, the same mapping that the error
        /// navigation uses when it builds the selection rectangle.
        /// </summary>
        private void scriptEdit_SelectionChanged(object sender, EventArgs e)
        {
            this.barStaticItemCurrentLine.Caption = string.Format("Line {0}, Char {1}", scriptEdit.Selection.SelectionRect.Top, scriptEdit.Selection.SelectionRect.Left);
        }

        /// <summary>
        /// Every change is copied into the focused item at once, so there is no separate apply step
        /// and the text reaches the file on the next Save.
        /// </summary>
        private void scriptEdit_TextChanged(object sender, EventArgs e)
        {
            ScriptItem item = this.gridViewScripts.GetFocusedRow() as ScriptItem;
            if (item != null)
            {
                item.Script = scriptEdit.Text;
            }
        }
    }
}
