/*
 * Hosts an editor for a per-row JavaScript expression, with two dropdown menus that type snippets
 * into it and a button that checks its syntax. The constructor sets up the editor. Both menus are
 * built only by SetupMenus, which runs each time Table is assigned, so neither dropdown has a menu
 * until Table has been set, even to null. Expression reads and writes the editor text directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Veldevik.Editor;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Scripting;
using DevExpress.Utils.Menu;

namespace BrireLix.Spatial.Controls
{
    public partial class ucGeneralOperation : UserControl
    {
        public ucGeneralOperation()
        {
            InitializeComponent();
            ScriptEditHelpers.SetEditorMenus(txtExpression, "Javascript files", "js", null);
            // The JavaScript lexer and reference highlighting are skipped in design mode, so the
            // designer can host the control without them.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                txtExpression.Lexer = ScriptEditHelpers.GetJSParser(null);
                txtExpression.HighlightReferences = true;
            }
        }

        private DataTable _Table;

        public DataTable Table
        {
            get { return _Table; }
            // Every assignment rebuilds both menus from scratch, so column items always match the
            // current table.
            set
            {
                _Table = value;
                SetupMenus();
            }
        }

        void SetupMenus()
        {
            // A new popup replaces whatever menu the previous call attached.
            var rowmenu = new DXPopupMenu();
            ddAccessColumns.DropDownControl = rowmenu;
            // With a null table the column menu stays empty, while the calculation menu below is
            // still built.
            if(_Table!=null)
            {
                var it = new DXMenuItem("Row.Geometry");
                it.Click += (s, e) => { txtExpression.Selection.SelectedText = " " + it.Caption + " "; };
                rowmenu.Items.Add(it);
                it = new DXMenuItem("Row.Geometry");
                it.Click += (s, a) => { txtExpression.Selection.SelectedText = " " + it.Caption + " = "; };
                foreach (DataColumn c in _Table.Columns)
                {
                    var ci = new DXMenuItem("Row['" + c.ColumnName + "']");
                    ci.Click += (s, e) => { txtExpression.Selection.SelectedText = " " + ci.Caption + " "; };
                    rowmenu.Items.Add(ci);
                    var cs = new DXMenuItem("Row['" + c.ColumnName + "']");
                    cs.Click += (s, a) => { txtExpression.Selection.SelectedText = " " + cs.Caption + " "; };
                }
            }

            var calcmenu = new DXPopupMenu();
            ddCalculation.DropDownControl = calcmenu;
            var g = new Geometry();
            // Item2 is the menu caption and Item3 the script text to insert. Angle-bracket
            // placeholders such as <double upWards> are inserted as literal text for the user to
            // replace. Unit conversions are done in the script: Area (km2) divides by 1000 twice,
            // so 2,500,000 m2 becomes 2.5. Dip is 90 minus the normal's zenith, so a zenith of 30
            // gives a dip of 60.
            var items = new List<Tuple<string, string, string>>
            {
                Tuple.Create("Centroid", "Centroid", "Row.Geometry.Centroid()"),
                Tuple.Create("Buffer", "Buffer", "Row.Geometry.Buffer(dist)"),
                Tuple.Create("Extrude", "Extrude", "Row.Geometry.Extrude(<SPoint3D dir>, <double downWards>, <double upWards>, <bool closeTop>, <bool closeBottom>)"),
                Tuple.Create("Visible", "Visible", "Row.Geometry.Visible"),
                Tuple.Create("Length_m", "Length (m)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Length()"),
                Tuple.Create("Length_km", "Length (km)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Length() / 1000"),
                Tuple.Create("Area_m2", "Area (m2)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Area()"),
                Tuple.Create("Area_km2", "Area (km2)", "Manager.ProjectionData.ToCartesian(Row.Geometry).Area() / 1000 / 1000"),
                Tuple.Create("Volume_m3", "Volume (m3)", "Row.Geometry.Volume"),
                Tuple.Create("VertexCount", "VertexCount", "Row.Geometry.VertexCount"),
                Tuple.Create("IsClosed", "IsClosed", "Row.Geometry.IsClosed()"),
                Tuple.Create("GeometryType", "GeometryType", "Row.Geometry.GeometryType"),
                Tuple.Create("Dip", "Dip (degrees)", "90 - Row.Geometry.PlaneNormal().ZenithDegrees()"),
                Tuple.Create("Direction", "Direction (degrees)", "Row.Geometry.PlaneNormal().AzimuthDegrees()"),
            };
            foreach (var i in items)
            {
                var it = new DXMenuItem(i.Item2);
                it.Tag = i.Item3;
                // Because it is declared inside the loop, each handler reads its own item's Tag
                // and writes it into the editor's selection with a space on each side.
                it.Click += (s, a) => { txtExpression.Selection.SelectedText = " " + it.Tag.ToString() + " "; };
                calcmenu.Items.Add(it);
            }
        }

        public string Expression
        {
            get { return txtExpression.Text; }
            set { txtExpression.Text = value; }
        }

        /// <summary>
        /// Only parses the text, so names the script refers to are never resolved. A misspelling
        /// such as Row.Geomtry still reports success.
        /// </summary>
        private void cmdCheckExpression_Click(object sender, EventArgs e)
        {
            try
            {
                var parser = new Acornima.Parser();
                parser.ParseScript(txtExpression.Text);
                MessageBox.Show("Succeeded", "Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Acornima.ParseErrorException pex)
            {
                // Parse errors also report the line number; any other exception falls through to
                // the general message below.
                MessageBox.Show($"Failed: {pex.Message} Line: {pex.LineNumber}", "Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message, "Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
