/*
 * Provides a panel for editing a JavaScript expression, with two drop-down menus that insert text
 * at the editor's selection and a Check button. Setting Table rebuilds both menus: one lists the
 * table's columns as Row['name'] references, and the other offers ready-made geometry
 * calculations. Choosing a calculation inserts its script and then raises SuggestColumnName with
 * that entry's key. Check only parses the text with Acornima and reports the result in a message
 * box.
 */
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using BrireLix.Spatial;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucColumnExpression : UserControl
    {
        DataTable _Table;

        public ucColumnExpression()
        {
            InitializeComponent();
            ScriptEditHelpers.SetEditorMenus(txtExpression, "Javascript files", "js");
            // The lexer and reference highlighting are attached only at run time, so in the
            // designer the editor stays a plain text box.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                txtExpression.Lexer = ScriptEditHelpers.GetJSParser();
                txtExpression.HighlightReferences = true;
            }
        }

        /// <summary>
        /// Each assignment rebuilds both menus, and a null table still produces the calculation
        /// menu.
        /// </summary>
        public DataTable Table { get => _Table; set { _Table = value; SetupMenus(); } }
        public string Expression { get => txtExpression.Text; set => txtExpression.Text = value; }

        private void SetupMenus()
        {
            // A fresh popup replaces the previous one, so items from an earlier table are dropped
            // rather than added to.
            var ddColMenu = new DXPopupMenu();
            ddColumns.DropDownControl = ddColMenu;


            if (_Table != null)
            {
                foreach (DataColumn c in _Table.Columns)
                {
                    // The caption is also the text that gets inserted. For example, a column named
                    // Depth gives Row['Depth'].
                    var mnuExp = new DXMenuItem("Row['" + c.ColumnName + "']");
                    mnuExp.Click += (s, e) => 
                    { 
                        // This replaces the current selection, or inserts at the caret when
                        // nothing is selected. The padding spaces keep the reference from running
                        // into the tokens next to it.
                        txtExpression.Selection.SelectedText = " " + mnuExp.Caption + " "; 
                    };
                    ddColMenu.Items.Add(mnuExp);
                }
            }

            var ddOpMenu = new DXPopupMenu();
            ddOperator.DropDownControl = ddOpMenu;

            // Each entry holds a key passed to SuggestColumnName, a menu caption, and the script
            // to insert. The Distance script reads x and y, which the user's script must define,
            // and col1 and col2 are placeholders.
            var operators = new Tuple<string, string, string>[]
            {
                Tuple.Create("Selected", "Selected", "Row.Geometry.Highlighted"),
                Tuple.Create("Visible", "Visible", "Row.Geometry.Visible"),
                Tuple.Create("Length_m", "Length (m)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Length()"),
                Tuple.Create("Length_km", "Length (km)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Length() / 1000"),
                Tuple.Create("Area_m2", "Area (m2)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Area()"),
                Tuple.Create("Area_km2", "Area (km2)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Area() / 1000 / 1000"),
                Tuple.Create("Volume_m3", "Volume (m3)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Volume()"),
                Tuple.Create("Distance_m", "Distance (m)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Distance(Manager.ProjectionData.ToCartesian(BrireLix.Spatial.Geometry.MakePoint(x,y)))"),
                Tuple.Create("VertexCount", "VertexCount", "Row.Geometry.VertexCount"),
                Tuple.Create("IsClosed", "IsClosed", "Row.Geometry.IsClosed()"),
                Tuple.Create("GeometryType", "GeometryType", "Row.Geometry.GeometryType"),
                Tuple.Create("Dip", "Dip (degrees)", "90 - Row.Geometry.PlaneNormal().ZenithDegrees()"),
                Tuple.Create("Direction", "Direction (degrees)", "Row.Geometry.PlaneNormal().AzimuthDegrees()"),
                Tuple.Create("DirectionString", "Direction (N, NE, E etc)", "Row.Geometry.DirectionString"),
                Tuple.Create("Maximum column", "Maximum column", "Row.Geometry.GetMaxDoubleField(['col1','col2'])"),
                Tuple.Create("Maximum value", "Maximum value", "Row.Geometry.GetMaxDoubleValue(['col1','col2'])"),
                Tuple.Create("Minimum column rename", "Minimum column rename", "Row.Geometry.GetMinDoubleFieldRename(['col1','new1', 'col2', 'new2'])"),
                Tuple.Create("Minimum value", "Minimum value", "Row.Geometry.GetMinDoubleValue(['col1','col2'])"),
            };



            foreach (var o in operators)
            {
                var mnuExp = new DXMenuItem(o.Item2);
                // The script is kept in Tag because the caption shown differs from the inserted
                // text.
                mnuExp.Tag = o.Item3;
                // Each click handler captures the key of its own entry.
                string name = o.Item1;
                mnuExp.Click += (s, e) =>
                {
                    txtExpression.Selection.SelectedText = " " + mnuExp.Tag.ToString() + " ";
                    // The event is raised after the text is inserted, and it is skipped when there
                    // are no subscribers.
                    SuggestColumnName?.Invoke(this, name);
                };
                ddOpMenu.Items.Add(mnuExp);
            }
        }

        public event EventHandler<string> SuggestColumnName;

        private void cmdCheckExpression_Click(object sender, EventArgs e)
        {
            try
            {
                // A successful parse shows only that the text is valid syntax. Nothing is run, so
                // names such as Row or undefined columns are not checked.
                var _parser = new Acornima.Parser();
                var script = _parser.ParseScript(txtExpression.Text);

                MessageBox.Show("Succeeded", "Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Acornima.ParseErrorException ex)
            {
                MessageBox.Show("Failed: " + ex.Message, "Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message, "Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
