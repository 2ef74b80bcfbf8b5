/*
 * Provides an editor for a JavaScript column expression, with a Columns drop-down built from a
 * DataTable, a Functions drop-down of ready-made call snippets, and a Test button that only checks
 * whether the text parses. Setting Table rebuilds both drop-downs. Picking a function replaces the
 * editor's current selection with its snippet. Picking a column inserts nothing itself and instead
 * raises SuggestColumnName with a ${row["name"]} reference for the host to handle. Expression
 * reads and writes the editor text directly, so no copy of the text is kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Esprima;
using DevExpress.XtraEditors;
using DevExpress.Utils.Menu;
using Veldevik.Editor;

using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucColumnExpression : UserControl
    {
        private System.Data.DataTable _dataTable = null;
        /// <summary>
        /// Backing delegate for SuggestColumnName; it is null until a handler is added, and the
        /// ?.Invoke in the column menu clicks allows for that.
        /// </summary>
        private EventHandler<string> m_objSuggestColumnNameEventHandler = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.SimpleButton btnTest;
        private DevExpress.XtraEditors.DropDownButton drpOperators;
        private DevExpress.XtraEditors.DropDownButton drpColumns;
        private Veldevik.Editor.SyntaxEdit SyntaxEdit1;

        public ucColumnExpression()
        {
            InitializeComponent();
            ScriptEditHelpers.SetEditorMenus(SyntaxEdit1, "$", "${1}${2}", null);
            // The lexer and reference highlighting are set only at run time, so a designer hosting
            // the control never builds the JavaScript parser.
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
            {
                SyntaxEdit1.Lexer = ScriptEditHelpers.GetJSParser(null);
                SyntaxEdit1.HighlightReferences = true;
            }
        }

        public System.Data.DataTable Table {
            get { return _dataTable; }
            set {
                _dataTable = value;
                // Every assignment rebuilds both menus, including null or the same table again.
                RebuildMenus();
            }
        }

        public string Expression {
            get { return SyntaxEdit1.Text; }
            set { SyntaxEdit1.Text = value; }
        }

        /// <summary>
        /// Replaces both drop-down menus with new ones on each call, so items from an earlier table
        /// do not linger; with no table the Columns menu is empty, and the Functions menu is
        /// rebuilt from the same fixed list every time.
        /// </summary>
        void RebuildMenus()
        {
            DXPopupMenu popupMenu = new DXPopupMenu(null);
            drpColumns.DropDownControl = popupMenu;
            if (_dataTable != null) {
                foreach (DataColumn col in _dataTable.Columns) {
                    // The anonymous object is declared inside the loop, so each Click lambda
                    // captures its own item; for a column Name the caption is ${row["Name"]}, and
                    // that caption is the string the event passes on.
                    var menu = new {
                        c = this,
                        subMenu = new DXMenuItem("${row[\"" + col.ColumnName + "\"]}"),
                    };
                    menu.subMenu.Click += (s, a) => { menu.c.m_objSuggestColumnNameEventHandler?.Invoke(menu.c, menu.subMenu.Caption); };
                    popupMenu.Items.Add(menu.subMenu);
                }
            }
            DXPopupMenu jsMenu = new DXPopupMenu(null);
            drpOperators.DropDownControl = jsMenu;
            foreach (var js in new[] {
                Tuple.Create("isNaN", "isNaN", "isNaN(num)"),
                Tuple.Create("Math.abs", "Math.abs", "Math.abs(x)"),
                Tuple.Create("JavaScript numbers and math", "Math.ceil", "Math.ceil(x)"),
                Tuple.Create("JavaScript numbers and math", "Math.floor", "Math.floor(x)"),
                Tuple.Create("JavaScript numbers and math", "Math.pow", "Math.pow(x, y)"),
                Tuple.Create("JavaScript numbers and math", "Math.random", "Math.random()"),
                Tuple.Create("JavaScript numbers and math", "Math.sin", "Math.sin(x)"),
                Tuple.Create("JavaScript numbers and math", "Math.sqrt", "Math.sqrt(x)"),
                Tuple.Create("geom.area", "geom.area", "geom.area('0')"),
                Tuple.Create("geom.buffer", "geom.buffer", "geom.buffer('0',0)"),
                Tuple.Create("geom.calculateDouglasPeuckerData", "geom.calculateDouglasPeuckerData", "geom.calculateDouglasPeuckerData('0')"),
                Tuple.Create("spatial computed column functions", "geom.calculateDouglasPeuckerLine", "geom.calculateDouglasPeuckerLine('0',42)"),
                Tuple.Create("spatial computed column functions", "geom.centroid", "geom.centroid('0')"),
                Tuple.Create("spatial computed column functions", "geom.coord.lat", "geom.coord.lat('0')"),
                Tuple.Create("geom.coord.lon", "geom.coord.lon", "geom.coord.lon('0')"),
                Tuple.Create("geom.coord.x", "geom.coord.x", "geom.coord.x('0')"),
                Tuple.Create("geom.coord.y", "geom.coord.y", "geom.coord.y('0')"),
                Tuple.Create("geom.createCoordinate", "geom.createCoordinate", "geom.createCoordinate(42,42)"),
            }) {
                var menu = new {
                    c = this,
                    subMenu = new DXMenuItem(js.Item2),
                    category = js.Item1
                };
                // The caption shows the function name while the Tag holds the snippet inserted on
                // click, e.g. Math.pow inserts Math.pow(x, y) in place of the selected text.
                menu.subMenu.Tag = js.Item3;
                menu.subMenu.Click += (s, a) => { menu.c.SyntaxEdit1.Selection.SelectedText = menu.subMenu.Tag.ToString(); };
                jsMenu.Items.Add(menu.subMenu);
            }
        }

        public event EventHandler<string> SuggestColumnName {
            add { m_objSuggestColumnNameEventHandler = (EventHandler<string>)System.Delegate.Combine(m_objSuggestColumnNameEventHandler, value); }
            remove { m_objSuggestColumnNameEventHandler = (EventHandler<string>)System.Delegate.Remove(m_objSuggestColumnNameEventHandler, value); }
        }

        /// <summary>
        /// Checks syntax only: Esprima parses the script but nothing runs it, so names such as row
        /// or geom are never resolved and any parseable text reports OK.
        /// </summary>
        private void OnTestButton(object sender, EventArgs e) {
            try {
                var parser = new Esprima.JavaScriptParser();
                var tree = parser.ParseScript(SyntaxEdit1.Text);
                System.Windows.Forms.MessageBox.Show("OK", "Test", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Esprima.ParserException pex1)
            {
                // Parser errors show Esprima's message; any other exception from parsing is
                // reported the same way, so the click never throws into the form.
                System.Windows.Forms.MessageBox.Show("Error: " + pex1.Message, "Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception ex1) {
                System.Windows.Forms.MessageBox.Show("Error: " + ex1.Message, "Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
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

        /// <summary>
        /// Places the Columns, Functions and Test buttons in a row above the editor; the editor is
        /// anchored on all four sides, so it grows with the docked group box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnTest = new DevExpress.XtraEditors.SimpleButton();
            this.drpOperators = new DevExpress.XtraEditors.DropDownButton();
            this.drpColumns = new DevExpress.XtraEditors.DropDownButton();
            this.SyntaxEdit1 = new Veldevik.Editor.SyntaxEdit(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SyntaxEdit1);
            this.groupBox1.Controls.Add(this.btnTest);
            this.groupBox1.Controls.Add(this.drpOperators);
            this.groupBox1.Controls.Add(this.drpColumns);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.groupBox1.Size = new System.Drawing.Size(1669, 630);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Expression";
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(779, 46);
            this.btnTest.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(200, 55);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "Test";
            this.btnTest.Click += new System.EventHandler(this.OnTestButton);
            // 
            // drpOperators
            // 
            this.drpOperators.Location = new System.Drawing.Point(403, 46);
            this.drpOperators.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.drpOperators.Name = "drpOperators";
            this.drpOperators.Size = new System.Drawing.Size(360, 55);
            this.drpOperators.TabIndex = 1;
            this.drpOperators.Text = "Functions";
            // 
            // drpColumns
            // 
            this.drpColumns.Location = new System.Drawing.Point(27, 46);
            this.drpColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.drpColumns.Name = "drpColumns";
            this.drpColumns.Size = new System.Drawing.Size(360, 55);
            this.drpColumns.TabIndex = 0;
            this.drpColumns.Text = "Columns";
            // 
            // SyntaxEdit1
            // 
            this.SyntaxEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SyntaxEdit1.BackColor = System.Drawing.SystemColors.Window;
            this.SyntaxEdit1.Location = new System.Drawing.Point(27, 120);
            this.SyntaxEdit1.Name = "SyntaxEdit1";
            this.SyntaxEdit1.Size = new System.Drawing.Size(1631, 500);
            this.SyntaxEdit1.TabIndex = 3;
            this.SyntaxEdit1.Text = "";
            // 
            // ucColumnExpression
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ucColumnExpression";
            this.Size = new System.Drawing.Size(1669, 630);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
