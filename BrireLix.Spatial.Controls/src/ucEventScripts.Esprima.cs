/*
 * Hosts one shared JavaScript editor that is moved between four tab pages, each page standing for
 * one stored script string: row changed, row new, row before edit and load filter. Switching tabs,
 * or assigning an editor, hands the editor the selected page's script with a setter lambda for the
 * matching field and reparents the editor into that page. Assigning test data rebuilds the toolbar
 * menus that paste row and column references and utility method calls into the editor. The Syntax
 * Check button runs the current text in a fresh script engine, binding row and sheet values
 * according to the selected page, and reports the outcome in a message box.
 */
using Jint;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class ucEventScripts : UserControl
    {
        /// <summary>
        /// The single editor shared by all four tabs; it is null until SyntaxEditor is set, and the
        /// menu pastes and the syntax check all act on it.
        /// </summary>
        private ScriptEditHelpers.JSSyntaxEditor _javascriptEditor;
        private string _rowChangedEventScript;
        private string _rowNewEventScript;
        private string _rowBeforeEditScript;
        private string _loadFilterScript;
        /// <summary>
        /// Holds a schema-only DataTable copy, an IRowSet, or null; it decides which Copy Column
        /// entries exist and which row wrapper the syntax check binds.
        /// </summary>
        private object _testData;

        private IContainer components;
        private ToolTip toolTip;
        private TabControl tbcErrorScripts;
        private TabPage tbpRowChangedEvent;
        private TabPage tbpRowNewEvent;
        private ToolStrip tsScripts;
        private ToolStripButton btnSyntaxCheck;
        private TabPage tbpRowBeforeEditEvent;
        private ToolStripDropDownButton mnuCopyColumn;
        private ToolStripDropDownButton mnuUtilityMethods;
        private TabPage tbpLoadFilter;

        /// <summary>
        /// Creates an instance of the ucEventScripts user control.
        /// </summary>
        public ucEventScripts()
        {
            InitializeComponent();
            // Runs after InitializeComponent because that creates the menus; with no test data
            // yet, only the Utility Methods menu gets items.
            RefreshColumns();
        }

        /// <summary>
        /// Gets or sets the JavaScript syntax editor used for event scripting.
        /// </summary>
        public ScriptEditHelpers.JSSyntaxEditor SyntaxEditor
        {
            get { return _javascriptEditor; }
            set
            {
                // The outgoing editor is saved before the new one is attached, so any text it still
                // holds is flushed first.
                if (_javascriptEditor != null) _javascriptEditor.Save();
                _javascriptEditor = value;
            
                if (_javascriptEditor != null)
                {
                    _javascriptEditor.Editor.Scrolling.ScrollBars = RichTextBoxScrollBars.Both;
                    // Loads the selected tab's script into the new editor and moves the editor
                    // onto that page, the same step a tab switch performs.
                    RowBeforeEditScript_Leave(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Saves all edit scripts.
        /// </summary>
        public void Save()
        {
            // With no editor attached there is nothing to flush, so the call does nothing.
            if (_javascriptEditor != null)
                _javascriptEditor.Save();
        }

        /// <summary>
        /// Gets the RowChanged event script.
        /// </summary>
        public string RowChangedEventScript
        {
            get { return _rowChangedEventScript; }
            // Setting any of the four script properties while its tab is shown does not change the
            // editor text; the editor reads the field only on the next tab switch or editor
            // assignment.
            set { _rowChangedEventScript = value; }
        }

        /// <summary>
        /// Gets the RowNew event script.
        /// </summary>
        public string RowNewEventScript
        {
            get { return _rowNewEventScript; }
            set { _rowNewEventScript = value; }
        }

        /// <summary>
        /// Gets the RowBeforeEdit event script.
        /// </summary>
        public string RowBeforeEditScript
        {
            get { return _rowBeforeEditScript; }
            set { _rowBeforeEditScript = value; }
        }

        /// <summary>
        /// Gets the load filter script.
        /// </summary>
        public string LoadFilterScript
        {
            get { return _loadFilterScript; }
            set { _loadFilterScript = value; }
        }

        private void RefreshColumns(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the demonstration data for testing the script.
        /// </summary>
        public object TestData
        {
            set 
            {
                // A DataTable is cloned, which copies its columns but none of its rows, while an
                // IRowSet is kept as the same reference; any other value, including null, clears
                // the test data.
                if (value as DataTable != null)
                {
                    _testData = (value as DataTable).Clone();
                }
                else if (value as Tabular.IRowSet != null)
                {
                    _testData = (Tabular.IRowSet)value;
                }
                else
                {
                    _testData = null;
                }
                
                // Rebuilds the menus at once so Copy Column matches the new columns.
                RefreshColumns(); 
            }
        }

        private void RefreshColumns()
        {
            // Both menus are emptied first, so repeated calls replace the items and their click
            // handlers instead of adding duplicates.
            mnuCopyColumn.DropDownItems.Clear();
            mnuUtilityMethods.DropDownItems.Clear();

            if (_testData is DataTable)
            {
                var dt = _testData as DataTable;
                var mnuCopyRow = mnuCopyColumn.DropDownItems.Add("Complete Row");
                mnuCopyRow.Click += (s, a) =>
                {
                    // The format call always yields args.Row.toArray(), since "Row" is a fixed
                    // argument.
                    _javascriptEditor.Editor.Paste(string.Format("args.{0}.toArray()", "Row"));
                };
                foreach (DataColumn dc in dt.Columns)
                {
                    // Each column gets an item labelled with its name in braces: for a column
                    // named Title the label is {Title} and a click pastes args.Row.Title. The
                    // lambda captures dc from this iteration, so each item pastes its own column.
                    var mnuCopyCol = mnuCopyColumn.DropDownItems.Add("{" + dc.ColumnName + "}");
                    mnuCopyCol.Click += (s, a) =>
                    {
                        _javascriptEditor.Editor.Paste(string.Format("args.{0}.{1}", "Row", dc.ColumnName));
                    };
                }
            }
            else if (_testData as Tabular.IRowSet != null)
            {
                var rs = _testData as Tabular.IRowSet;
                var mnuCopyRow = mnuCopyColumn.DropDownItems.Add("Complete Row");
                mnuCopyRow.Click += (s, a) =>
                {
                    _javascriptEditor.Editor.Paste(string.Format("args.{0}.toArray()", "Row"));
                };
                // Same menu as the DataTable branch, but the column names come from the row set's
                // table.
                foreach (Tabular.IColumn tc in rs.Table.Columns)
                {
                    var mnuCopyCol = mnuCopyColumn.DropDownItems.Add("{" + tc.Name + "}");
                    mnuCopyCol.Click += (s, a) =>
                    {
                        _javascriptEditor.Editor.Paste(string.Format("args.{0}.{1}", "Row", tc.Name));
                    };
                }
            }

            // Each tuple holds a menu label, the text pasted on click, and a block of usage text.
            foreach (var method in new Tuple<string, string, string>[] {
                Tuple.Create<string, string, string>("info", "info()", @"    {
        Value: 'value',
        Text: 'text',
        JsonInfo: '{ value:\'value\', text:\'text\' }'
    }
"),
                Tuple.Create<string, string, string>("json", "json()", @"    {
        _name: 'someFeature'
    }
"),
                Tuple.Create<string, string, string>("set", "set()", @""),
                Tuple.Create<string, string, string>("get", "get(propertyName)", @""),
                Tuple.Create<string, string, string>("show", "show(propertyName)", @""),
                Tuple.Create<string, string, string>("hide", "hide(propertyName)", @""),
                Tuple.Create<string, string, string>("linkTo", "linkTo(sheetId, filterColumn, filterValue)", @"    sheetName.ps
        * sheetId = sheet.item(
                'sheetName'
            )
        * filterColumn 
        
Filters spatial data for a specificied worksheet 
to a specified value. filterValue will accept an 
expression and part of the expression formula can 
reference the current row e.g.:

    linkTo(
        sheet.item('Titles'),
        'Title Number',
        row.Cells.item('Title Number').Value)
    
"),
                Tuple.Create<string, string, string>("boundaryPath", "boundaryPath(buffer)", @"    true
        * boundary (Feature)
        * buffer (Number)
        
stackoverflow.comx"),
                Tuple.Create<string, string, string>("clone", "clone(excludeGeometry)", @"    true
        * excludeGeometry (Boolean)
    
"),
                Tuple.Create<string, string, string>("cloneAndRetainGeometry", "cloneAndRetainGeometry()", @""),
                Tuple.Create<string, string, string>("layer", "layer()", @""),
                Tuple.Create<string, string, string>(".engine", ".engine", @""),
                Tuple.Create<string, string, string>("JSON.parse", "JSON.parse(<json>)", @"    parsedJSON
        * json (String)
        
Converts natural JSON (JavaScript Object Notation) 
structures to proper JavaScript types suitable for 
use in SpatialWorkspace (in the above example 
from text to Object)"),
            })
            {
                var mnuHelpItem = mnuUtilityMethods.DropDownItems.Add(method.Item1);
                mnuHelpItem.Click += (s, a) =>
                {
                    // Pastes the call template, for example linkTo(sheetId, filterColumn,
                    // filterValue), not the usage text.
                    _javascriptEditor.Editor.Paste(method.Item2);
                };
            }
        }

        private void btnSyntaxCheck_Click(object sender, EventArgs e)
        {
            // A new engine per click keeps globals defined by an earlier check out of the next
            // one.
            Engine jsEngine = Layer.CreateScriptEngine();

            // The Row New page binds both row and sheet; the script is executed, not only parsed,
            // so runtime errors are reported as well as syntax errors.
            if (tbcErrorScripts.SelectedTab == tbpRowNewEvent)
            {
                try
                {
                    // The wrapper is built around a null row, so the script sees a row object
                    // without row data; with no test data, row is left unbound.
                    if (_testData is DataTable) jsEngine.SetValue("row", new Layer.DataRowWrapper((DataRow)null));
                    else if (_testData is Tabular.IRowSet) jsEngine.SetValue("row", new Layer.TableRowWrapper((Tabular.IRow)null));

                    jsEngine.SetValue("sheet", Layer.FromObject(_testData).Engine);
                    jsEngine.Execute(_javascriptEditor.GetText());
                    MessageBox.Show("Validation Complete");
                }
                catch (Esprima.ParserException pe)
                {
                    // Moves the caret to the character index the parser reported, placing the user
                    // at the error.
                    _javascriptEditor.Editor.Selection.SelectionStart = pe.Index;
                    MessageBox.Show("Error: " + pe.Message );
                }
                catch (Jint.Runtime.JavaScriptException jse)
                {
                    // ToString is used instead of Message, so the shown text also carries the
                    // exception type and stack information.
                    MessageBox.Show("Error: " + jse.ToString());
                }
                catch (Exception ex)
                {
                    // Any other failure, such as one raised while binding values, is shown by its
                    // message only.
                    MessageBox.Show("Error: " + ex.Message);
                }
            }
            else if (tbcErrorScripts.SelectedTab == tbpRowChangedEvent)
            {
                // The Row Changed page binds row but no sheet value before executing.
                try
                {
                    if (_testData is DataTable) jsEngine.SetValue("row", new Layer.DataRowWrapper((DataRow)null));
                    else if (_testData is Tabular.IRowSet) jsEngine.SetValue("row", new Layer.TableRowWrapper((Tabular.IRow)null));

                    jsEngine.Execute(_javascriptEditor.GetText());
                    MessageBox.Show("Validation Complete");
                }
                catch (Esprima.ParserException pe)
                {
                    _javascriptEditor.Editor.Selection.SelectionStart = pe.Index;
                    MessageBox.Show("Error: " + pe.Message);
                }
                catch (Jint.Runtime.JavaScriptException jse)
                {
                    MessageBox.Show("Error: " + jse.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);
                }
            }
            else
            {
                // Row Before Edit and Load Filter land here: Evaluate returns the script's
                // completion value, so a script of 1 + 1 shows Validation Complete: 2.
                try
                {
                    if (_testData is DataTable) jsEngine.SetValue("row", new Layer.DataRowWrapper((DataRow)null));
                    else if (_testData is Tabular.IRowSet) jsEngine.SetValue("row", new Layer.TableRowWrapper((Tabular.IRow)null));

                    var result = jsEngine.Evaluate(_javascriptEditor.GetText());
                    MessageBox.Show(string.Format("Validation Complete: {0}", result));
                }
                catch (Esprima.ParserException pe)
                {
                    _javascriptEditor.Editor.Selection.SelectionStart = pe.Index;
                    MessageBox.Show("Error: " + pe.Message);
                }
                catch (Jint.Runtime.JavaScriptException jse)
                {
                    MessageBox.Show("Error: " + jse.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);
                }
            }
        }

        private void tbcErrorScripts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds both menus, then swaps the editor onto the newly selected page with that
            // page's script.
            RefreshColumns();
            RowBeforeEditScript_Leave(sender, e);
        }

        /// <summary>
        /// Despite its name, this runs on every tab switch and on editor assignment; each SetText
        /// call passes the stored script plus a lambda that assigns the matching field, so that
        /// field changes only when the editor invokes the lambda.
        /// </summary>
        private void RowBeforeEditScript_Leave(object sender, EventArgs e)
        {
            if (_javascriptEditor != null)
            {
                if (tbcErrorScripts.SelectedTab == tbpRowBeforeEditEvent)
                    _javascriptEditor.SetText(_rowBeforeEditScript, rowBeforeEditScript => _rowBeforeEditScript = rowBeforeEditScript);
                else if (tbcErrorScripts.SelectedTab == tbpRowChangedEvent)
                    _javascriptEditor.SetText(_rowChangedEventScript, rowChangedEventScript => _rowChangedEventScript = rowChangedEventScript);
                else if (tbcErrorScripts.SelectedTab == tbpRowNewEvent)
                    _javascriptEditor.SetText(_rowNewEventScript, rowNewEventScript => _rowNewEventScript = rowNewEventScript);
                else if (tbcErrorScripts.SelectedTab == tbpLoadFilter)
                    _javascriptEditor.SetText(_loadFilterScript, loadFilterScript => _loadFilterScript = loadFilterScript);

                // Reparenting the one editor control makes it appear inside the selected page,
                // leaving the other pages without it.
                _javascriptEditor.Editor.Parent = tbcErrorScripts.SelectedTab;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The tool tip was created with components as its container, so disposing
                // components releases it too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order the tab pages are added sets their indices, so Row Changed comes first and is
        /// selected at start. The tab control is added to Controls before the tool strip, so the
        /// strip, docked at the top by default, is laid out first and the filled tab control takes
        /// the remaining area.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucEventScripts));
            toolTip = new ToolTip(components);
            tbpRowBeforeEditEvent = new TabPage();
            tbcErrorScripts = new TabControl();
            tbpRowChangedEvent = new TabPage();
            tbpRowNewEvent = new TabPage();
            tbpLoadFilter = new TabPage();
            tsScripts = new ToolStrip();
            btnSyntaxCheck = new ToolStripButton();
            mnuCopyColumn = new ToolStripDropDownButton();
            mnuUtilityMethods = new ToolStripDropDownButton();
            tbcErrorScripts.SuspendLayout();
            tsScripts.SuspendLayout();
            SuspendLayout();
            // 
            // tbpRowBeforeEditEvent
            // 
            tbpRowBeforeEditEvent.Location = new Point(4, 43);
            tbpRowBeforeEditEvent.Margin = new Padding(8, 7, 8, 7);
            tbpRowBeforeEditEvent.Name = "tbpRowBeforeEditEvent";
            tbpRowBeforeEditEvent.Padding = new Padding(8, 7, 8, 7);
            tbpRowBeforeEditEvent.Size = new Size(1243, 588);
            tbpRowBeforeEditEvent.TabIndex = 2;
            tbpRowBeforeEditEvent.Text = "Row Before Edit";
            toolTip.SetToolTip(tbpRowBeforeEditEvent, "Script run before a row is edited");
            tbpRowBeforeEditEvent.UseVisualStyleBackColor = true;
            // 
            // tbcErrorScripts
            // 
            tbcErrorScripts.Appearance = TabAppearance.FlatButtons;
            tbcErrorScripts.Controls.Add(tbpRowChangedEvent);
            tbcErrorScripts.Controls.Add(tbpRowNewEvent);
            tbcErrorScripts.Controls.Add(tbpRowBeforeEditEvent);
            tbcErrorScripts.Controls.Add(tbpLoadFilter);
            tbcErrorScripts.Dock = DockStyle.Fill;
            tbcErrorScripts.Location = new Point(0, 52);
            tbcErrorScripts.Margin = new Padding(8, 7, 8, 7);
            tbcErrorScripts.Name = "tbcErrorScripts";
            tbcErrorScripts.SelectedIndex = 0;
            tbcErrorScripts.Size = new Size(1251, 635);
            tbcErrorScripts.TabIndex = 10;
            tbcErrorScripts.SelectedIndexChanged += new EventHandler(tbcErrorScripts_SelectedIndexChanged);
            // 
            // tbpRowChangedEvent
            // 
            tbpRowChangedEvent.Location = new Point(4, 43);
            tbpRowChangedEvent.Margin = new Padding(8, 7, 8, 7);
            tbpRowChangedEvent.Name = "tbpRowChangedEvent";
            tbpRowChangedEvent.Padding = new Padding(8, 7, 8, 7);
            tbpRowChangedEvent.Size = new Size(1243, 588);
            tbpRowChangedEvent.TabIndex = 0;
            tbpRowChangedEvent.Text = "Row Changed";
            tbpRowChangedEvent.UseVisualStyleBackColor = true;
            // 
            // tbpRowNewEvent
            // 
            tbpRowNewEvent.Location = new Point(4, 43);
            tbpRowNewEvent.Margin = new Padding(8, 7, 8, 7);
            tbpRowNewEvent.Name = "tbpRowNewEvent";
            tbpRowNewEvent.Padding = new Padding(8, 7, 8, 7);
            tbpRowNewEvent.Size = new Size(1243, 588);
            tbpRowNewEvent.TabIndex = 1;
            tbpRowNewEvent.Text = "Row New";
            tbpRowNewEvent.UseVisualStyleBackColor = true;
            // 
            // tbpLoadFilter
            // 
            tbpLoadFilter.Location = new Point(4, 43);
            tbpLoadFilter.Margin = new Padding(8, 7, 8, 7);
            tbpLoadFilter.Name = "tbpLoadFilter";
            tbpLoadFilter.Padding = new Padding(8, 7, 8, 7);
            tbpLoadFilter.Size = new Size(1243, 588);
            tbpLoadFilter.TabIndex = 3;
            tbpLoadFilter.Text = "Load Filter";
            tbpLoadFilter.UseVisualStyleBackColor = true;
            // 
            // tsScripts
            // 
            tsScripts.ImageScalingSize = new Size(32, 32);
            tsScripts.Items.AddRange(new ToolStripItem[] { btnSyntaxCheck, mnuCopyColumn, mnuUtilityMethods });
            tsScripts.Location = new Point(0, 0);
            tsScripts.Name = "tsScripts";
            tsScripts.Padding = new Padding(0, 0, 5, 0);
            tsScripts.Size = new Size(1251, 52);
            tsScripts.TabIndex = 11;
            tsScripts.Text = "tsScripts";
            // 
            // btnSyntaxCheck
            // 
            btnSyntaxCheck.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btnSyntaxCheck.Image = (Image)resources.GetObject("btnSyntaxCheck.Image");
            btnSyntaxCheck.ImageTransparentColor = Color.Magenta;
            btnSyntaxCheck.Name = "btnSyntaxCheck";
            btnSyntaxCheck.Size = new Size(197, 45);
            btnSyntaxCheck.Text = "Syntax Check";
            btnSyntaxCheck.Click += new EventHandler(btnSyntaxCheck_Click);
            // 
            // mnuCopyColumn
            // 
            mnuCopyColumn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            mnuCopyColumn.Image = (Image)resources.GetObject("mnuCopyColumn.Image");
            mnuCopyColumn.ImageTransparentColor = Color.Magenta;
            mnuCopyColumn.Name = "mnuCopyColumn";
            mnuCopyColumn.Size = new Size(230, 45);
            mnuCopyColumn.Text = "Copy Column";
            mnuCopyColumn.TextImageRelation = TextImageRelation.TextBeforeImage;
            // 
            // mnuUtilityMethods
            // 
            mnuUtilityMethods.DisplayStyle = ToolStripItemDisplayStyle.Text;
            mnuUtilityMethods.Image = (Image)resources.GetObject("mnuUtilityMethods.Image");
            mnuUtilityMethods.ImageTransparentColor = Color.Magenta;
            mnuUtilityMethods.Name = "mnuUtilityMethods";
            mnuUtilityMethods.Size = new Size(272, 45);
            mnuUtilityMethods.Text = "Utility Methods";
            // 
            // ucEventScripts
            // 
            AutoScaleDimensions = new SizeF(16F, 31F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tbcErrorScripts);
            Controls.Add(tsScripts);
            Margin = new Padding(8, 7, 8, 7);
            Name = "ucEventScripts";
            Size = new Size(1251, 687);
            Load += new EventHandler(RefreshColumns);
            tbcErrorScripts.ResumeLayout(false);
            tsScripts.ResumeLayout(false);
            tsScripts.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
