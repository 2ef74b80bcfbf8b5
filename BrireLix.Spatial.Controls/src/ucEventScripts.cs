/*
 * Hosts one shared script editor over four tab pages, one per event script, and keeps each
 * script's text in its own field. Switching tabs loads that tab's field into the editor with a
 * callback that writes edits back to the same field, then moves the editor onto the selected page.
 * Test data, either a DataTable or an IRowSet, decides which column references the Insert Column
 * menu offers and which row wrapper the check binds as Row. The check runs the current editor text
 * in a fresh script engine and reports parse errors, script errors or the result in a message box.
 * An editor must be assigned through SyntaxEditor before the tabs or menu items can use it.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Control for editing the event scripts of a layer's rows.
    /// </summary>
    public partial class ucEventScripts : UserControl
    {
        /// <summary>
        /// Single editor instance reused for every tab; which script it shows depends on the
        /// selected tab, as set in SetupEditor.
        /// </summary>
        private ScriptEditHelpers.JSSyntaxEditor syntaxEditor;
        /// <summary>
        /// Per-tab script texts; each is updated through the callback handed to the editor in
        /// SetupEditor, not by reading the editor directly.
        /// </summary>
        private string rowChangedEventScript;
        private string rowNewEventScript;
        private string rowBeforeEditScript;
        private string loadFilterScript;
        /// <summary>
        /// Holds a schema-only copy of a DataTable, an IRowSet as given, or null; read by
        /// SetupMenus and by the syntax check.
        /// </summary>
        private object _TestData;

        /// <summary>
        /// Creates a new instance of the control
        /// </summary>
        public ucEventScripts()
        {
            InitializeComponent();
            // No test data exists yet, so this first pass fills only the Insert Calculation menu;
            // the column menu stays empty until TestData is set.
            SetupMenus();
        }

        #region Properties

        /// <summary>
        /// The syntax editor
        /// </summary>
        public ScriptEditHelpers.JSSyntaxEditor SyntaxEditor
        {
            get => syntaxEditor;
            set
            {
                if (value != null)
                    value.Save();

                this.syntaxEditor = value;

                if (syntaxEditor != null)
                {
                    // Scroll bars in both directions so long script lines and long scripts can be
                    // reached.
                    syntaxEditor.Editor.Scrolling.ScrollBars = RichTextBoxScrollBars.Both;
                    // Loads the script of the currently selected tab into the new editor and
                    // places the editor on that page.
                    SetupEditor();
                }
            }
        }

        /// <summary>
        /// Save the active editor
        /// </summary>
        public void Save()
        {
            // Nothing to save until an editor has been assigned.
            if (this.syntaxEditor != null)
            {
                this.syntaxEditor.Save();
            }
        }

        /// <summary>
        /// The script for the row changed event
        /// </summary>
        public string RowChangedEventScript
        {
            get => rowChangedEventScript;
            set => rowChangedEventScript = value;
        }

        /// <summary>
        /// The script for the row new event
        /// </summary>
        public string RowNewEventScript
        {
            get => rowNewEventScript;
            set => rowNewEventScript = value;
        }

        /// <summary>
        /// The script executed before editing occurs
        /// </summary>
        public string RowBeforeEditScript
        {
            get => rowBeforeEditScript;
            set => rowBeforeEditScript = value;
        }

        /// <summary>
        /// The script for the load filter
        /// </summary>
        public string LoadFilterScript
        {
            get => loadFilterScript;
            set => loadFilterScript = value;
        }

        #endregion

        private void ucEventScripts_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Data to use to test the scripts
        /// </summary>
        public object TestData
        {
            set
            {
                // DataTable.Clone copies the columns but no rows, so only the schema is kept for
                // the menus and checks.
                if (value is System.Data.DataTable dataTable)
                    _TestData = dataTable.Clone();

                else if (value is Tabular.IRowSet table)
                    _TestData = table;

                else
                    _TestData = null;

                // The column list depends on the test data, so the menus are rebuilt whenever it
                // changes.
                this.SetupMenus();
            }
        }

        private void SetupMenus()
        {
            // Clearing first lets this run on every tab switch and data change without duplicating
            // items.
            tsInsertColumn.DropDownItems.Clear();
            tsInsertCalculation.DropDownItems.Clear();

            if (_TestData is System.Data.DataTable dt)
            {
                {
                    // Row.Geometry always heads the column list, followed by one Row['name'] entry
                    // per column; for example, a column Depth becomes Row['Depth'].
                    var it = tsInsertColumn.DropDownItems.Add(@"Row.Geometry");
                    // Each handler reads its own item's text and replaces the editor selection
                    // with it, padded by spaces so it does not fuse with neighbouring tokens.
                    it.Click += (s, e) => { syntaxEditor.Editor.Selection.SelectedText = $" {it.Text} "; };
                }

                foreach (System.Data.DataColumn dc in dt.Columns)
                {
                    var it = tsInsertColumn.DropDownItems.Add($"Row['{dc.ColumnName}']");
                    it.Click += (s, e) => { syntaxEditor.Editor.Selection.SelectedText = $" {it.Text} "; };
                }
            }
            else if (_TestData is Tabular.IRowSet tbl)
            {
                {
                    var it = tsInsertColumn.DropDownItems.Add(@"Row.Geometry");
                    it.Click += (s, e) => { syntaxEditor.Editor.Selection.SelectedText = $" {it.Text} "; };
                }

                // Builds the same menu as the DataTable branch, but takes the column names from
                // the row set's table.
                foreach (Tabular.IColumn col in tbl.Table.Columns)
                {
                    var it = tsInsertColumn.DropDownItems.Add($"Row['{col.Name}']");
                    it.Click += (s, e) => { syntaxEditor.Editor.Selection.SelectedText = $" {it.Text} "; };
                }
            }

            {
                // Item1 is the menu text and Item3 the expression inserted; the 'col1'/'col2'
                // names in the min/max entries are inserted literally as written. Area_km2 divides
                // square metres by 1000 twice, so 2,500,000 m2 yields 2.5. Dip is 90 minus the
                // normal's zenith, so a zenith of 30 gives 60.
                var l = new Tuple<string, string, string>[]{
                        new Tuple<string, string, string>("Selected", "Selected", "Row.Geometry.Highlighted"),
                        new Tuple<string, string, string>("Visible", "Visible", "Row.Geometry.Visible"),
                        new Tuple<string, string, string>("Length_m", "Length (m)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Length()"),
                        new Tuple<string, string, string>("Length_km", "Length (km)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Length() / 1000"),
                        new Tuple<string, string, string>("Area_m2", "Area (m2)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Area()"),
                        new Tuple<string, string, string>("Area_km2", "Area (km2)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Area() / 1000 / 1000"),
                        new Tuple<string, string, string>("Volume_m3", "Volume (m3)", "Row.Geometry.Volume"),
                        new Tuple<string, string, string>("VertexCount", "VertexCount", "Row.Geometry.VertexCount"),
                        new Tuple<string, string, string>("IsClosed", "IsClosed", "Row.Geometry.IsClosed()"),
                        new Tuple<string, string, string>("GeometryType", "GeometryType", "Row.Geometry.GeometryType"),
                        new Tuple<string, string, string>("Dip", "Dip (degrees)", "90 - Row.Geometry.PlaneNormal().ZenithDegrees()"),
                        new Tuple<string, string, string>("Direction", "Direction (degrees)", "Row.Geometry.PlaneNormal().AzimuthDegrees()"),
                        new Tuple<string, string, string>("DirectionString", "Direction (N, NE, E etc)", "Row.Geometry.DirectionString"),
                        new Tuple<string, string, string>("Maximum column", "Maximum column", "Row.Geometry.GetMaxDoubleField(['col1','col2'])"),
                        new Tuple<string, string, string>("Maximum value", "Maximum value", "Row.Geometry.GetMaxDoubleValue(['col1','col2'])"),
                        new Tuple<string, string, string>("Minimum column rename", "Minimum column rename", "Row.Geometry.GetMinDoubleFieldRename(['col1','new1', 'col2', 'new2'])"),
                        new Tuple<string, string, string>("Minimum value", "Minimum value", "Row.Geometry.GetMinDoubleValue(['col1','col2'])"),
                    };

                for (int i = 0; i < l.Length; i++)
                {
                    // Copying l[i] into a per-iteration local matters here: otherwise the lambda
                    // would capture the shared loop variable i, which equals l.Length after the
                    // loop and would index past the array on click.
                    var get = l[i];
                    var it = tsInsertCalculation.DropDownItems.Add(get.Item1);
                    it.Click += (s, e) => { syntaxEditor.Editor.Selection.SelectedText = $" {get.Item3} "; };
                }
            }
        }

        private void tsBtnCheck_Click(object sender, EventArgs e)
        {
            // A fresh engine per click keeps values bound by an earlier check from carrying into
            // this one.
            var engine = Layer.CreateScriptEngine();

            if (this.tabMain.SelectedTab == this.tpRowNewScript)
            {
                try
                {
                    // Row wraps a null row of the matching kind, so the script runs without real
                    // row values; with no test data, Row stays unbound.
                    if (_TestData is System.Data.DataTable)
                        engine.SetValue("Row", new Layer.DataRowWrapper(null as System.Data.DataRow));

                    else if (_TestData is Tabular.IRowSet)
                        engine.SetValue("Row", new Layer.TableRowWrapper(null as Tabular.IRow));

                    // Only the new-row check binds Manager, which is built from the test data.
                    engine.SetValue("Manager", (Layer.FromObject(_TestData)).Engine);

                    // Execute runs the script for its effects only; no result is shown.
                    engine.Execute(syntaxEditor.GetText());

                    MessageBox.Show("Tests ok");
                }
                catch (Acornima.ParseErrorException pe)
                {
                    // Moves the caret to the parse error's index, or to the start when the error
                    // carries no position.
                    syntaxEditor.Editor.Selection.SelectionStart = pe.Error?.Index ?? 0;
                    MessageBox.Show($"Syntax Error: {pe.Message}");
                }
                catch (Jint.Runtime.JavaScriptException je)
                {
                    // ToString gives the full exception text rather than only the message.
                    MessageBox.Show("Execution Error: " + je.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Execution Error: " + ex.Message);
                }
            }
            else if (this.tabMain.SelectedTab == this.tpRowChangedScript)
            {
                try
                {
                    if (this._TestData is System.Data.DataTable)
                        engine.SetValue("Row", new Layer.DataRowWrapper(null as System.Data.DataRow));

                    else if (this._TestData is Tabular.IRowSet)
                        engine.SetValue("Row", new Layer.TableRowWrapper(null as Tabular.IRow));

                    // The row-changed check binds only Row, not Manager.
                    engine.Execute(syntaxEditor.GetText());

                    MessageBox.Show("Tests ok");
                }
                catch (Acornima.ParseErrorException pe)
                {
                    syntaxEditor.Editor.Selection.SelectionStart = pe.Error?.Index ?? 0;
                    MessageBox.Show($"Syntax Error: {pe.Message}");
                }
                catch (Jint.Runtime.JavaScriptException je)
                {
                    MessageBox.Show("Execution Error: " + je.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Execution Error: " + ex.Message);
                }
            }
            else
            {
                // Before-edit and load-filter scripts land here. Evaluate returns the script's
                // completion value, which is shown so the user can see, for example, whether a
                // before-edit script returns false; its tab tooltip says that prevents editing.
                try
                {
                    if (this._TestData is System.Data.DataTable)
                        engine.SetValue("Row", new Layer.DataRowWrapper(null as System.Data.DataRow));

                    else if (this._TestData is Tabular.IRowSet)
                        engine.SetValue("Row", new Layer.TableRowWrapper(null as Tabular.IRow));

                    var result = engine.Evaluate(syntaxEditor.GetText());

                    MessageBox.Show($"Tests ok, return value: {result}");
                }
                catch (Acornima.ParseErrorException pe)
                {
                    syntaxEditor.Editor.Selection.SelectionStart = pe.Error?.Index ?? 0;
                    MessageBox.Show($"Syntax Error: {pe.Message}");
                }
                catch (Jint.Runtime.JavaScriptException je)
                {
                    MessageBox.Show("Execution Error: " + je.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Execution Error: " + ex.Message);
                }
            }
        }

        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // On every tab change, the menus are rebuilt and the newly selected tab's script is
            // loaded into the shared editor.
            SetupMenus();
            SetupEditor();
        }

        private void SetupEditor()
        {
            if (syntaxEditor != null)
            {
                // Each branch hands the editor the tab's current text plus a setter, so edits made
                // on this tab go back only to that tab's field.
                if (this.tabMain.SelectedTab == tpBeforeEditScript)
                    syntaxEditor.SetText(rowBeforeEditScript, (s) => rowBeforeEditScript = s);

                else if (this.tabMain.SelectedTab == tpRowChangedScript)
                    syntaxEditor.SetText(rowChangedEventScript, (s) => rowChangedEventScript = s);

                else if (this.tabMain.SelectedTab == tpRowNewScript)
                    syntaxEditor.SetText(rowNewEventScript, (s) => rowNewEventScript = s);

                else if (this.tabMain.SelectedTab == tpLoadFilterScript)
                    syntaxEditor.SetText(loadFilterScript, (s) => loadFilterScript = s);

                // Reparenting moves the one editor control onto the selected page, so it is
                // visible on whichever tab is active.
                syntaxEditor.Editor.Parent = this.tabMain.SelectedTab;
            }
        }
    }
}
