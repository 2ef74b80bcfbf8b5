/*
 * Edits the column layout of a layer that has no external data source, and optionally a script
 * that fills initial values from another layer. The Loader setter loads the columns into
 * ctlDataColumns, and Save writes them back to the layer's CommandText. Save also packs the source
 * layer, the visible-only flag and the expression into the layer's ConnectionString. SetupMenus
 * rebuilds the insert menus whenever the source layer or the column set changes, so the menus
 * offer the current names. Edit mode is switched through chkAllowEdits, which shows the preset
 * picker and may first ask for confirmation.
 */
using Veldevik.Syntax;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers;
using DevExpress.Utils.Menu;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace BrireLix.Spatial.Controls.LayerLoaders
{
    partial class NullLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        /// <summary>
        /// Pairs the name shown in cbDefaultColumnSets with a column definition string that
        /// cmdCreateDef_Click parses through NullLayerLoader.DataColumnsFromString.
        /// </summary>
        [System.Reflection.Obfuscation(ApplyToMembers = true)]

        private class DefItem
        {
            public DefItem(string name, string cmd)
            {
                Name = name;
                CommandText = cmd;
            }

            public string Name { get; set; }
            public string CommandText { get; set; }

        }

        ILayerLoader _Loader;
        public ILayerLoader Loader
        {
            get
            {
                return _Loader;
            }
            set
            {
                _Loader = value;
                // A blank CommandText falls back to the columns of any DataTable the layer already
                // holds, so a layer created from data still shows its schema.
                string cmdTxt = _Loader.Layer.CommandText;
                if (string.IsNullOrWhiteSpace(cmdTxt))
                {
                    var tbl = _Loader.Layer.Data as DataTable;
                    if (tbl != null)
                    {
                        cmdTxt = NullLayerLoader.DataColumnsToString(tbl);
                    }
                }
                // Goes through the CommandText setter, which swaps in an empty column set if the
                // text does not parse.
                this.CommandText = cmdTxt;

                // Setting this can raise chkAllowEdits_CheckedChanged, which then hides the preset
                // picker and locks the grid.
                chkAllowEdits.Checked = false;

                // The layer chooser lists layers from the same engine as the layer being edited.
                this.ctlLayer.Manager = _Loader?.Layer?.Engine;
            }
        }

        public bool Save()
        {
            // The stored CommandText is always rebuilt from the grid, so it has the same format
            // that the Loader setter reads back.
            _Loader.Layer.CommandText = NullLayerLoader.DataColumnsToString(ctlDataColumns.DataColumns);

            if (this.ctlLayer.SelectedLayer != null && !string.IsNullOrWhiteSpace(txtExpression.Text))
            {
                // Stores three CRLF-separated lines: the source layer key, "True" or "False", then
                // the expression. For example, key Roads, box checked and expression x give
                // "Roads\r\nTrue\r\nx". The expression itself may span further lines.
                _Loader.Layer.ConnectionString = this.ctlLayer.SelectedLayer.Key + "\r\n" + chkVisibleOnly.Checked.ToString() + "\r\n" + txtExpression.Text;
            }
            else
            {
                // Without both a source layer and a non-blank expression, no initialization is
                // stored, even if one of the two was set.
                _Loader.Layer.ConnectionString = "";
            }
            return true;
        }

        public bool Validate()
        {
            return true;
        }

        DefItem[] defItems = new DefItem[] {new DefItem("Simple",@"
""Geometry"",BrireLix.Spatial.Geometry, BrireLix.Spatial, PublicKeyToken=5037cf9cd672b005;
                "),
            new DefItem("With ID",@"
""Geometry"",BrireLix.Spatial.Geometry, BrireLix.Spatial, PublicKeyToken=5037cf9cd672b005;
""ID"",System.Int32, mscorlib, PublicKeyToken=b77a5c561934e089;
                "),
            new DefItem("With Description",@"
""Geometry"",BrireLix.Spatial.Geometry, BrireLix.Spatial, PublicKeyToken=5037cf9cd672b005;
""Description"",System.String, mscorlib, PublicKeyToken=b77a5c561934e089;
                "),
            new DefItem("With ID and Description",@"
""Geometry"",BrireLix.Spatial.Geometry, BrireLix.Spatial, PublicKeyToken=5037cf9cd672b005;
""ID"",System.Int32, mscorlib, PublicKeyToken=b77a5c561934e089;
""Description"",System.String, mscorlib, PublicKeyToken=b77a5c561934e089;
                "),
        };

        public NullLayerLoaderUICtl(ILayerLoader loader)
        {
            InitializeComponent();

            // Loader must be assigned before the column count check below, because that check
            // reads the grid it fills.
            this.Loader = loader;

            cbDefaultColumnSets.DataSource = defItems;
            cbDefaultColumnSets.DisplayMember = "Name";
            // Selects the first preset, so cmdCreateDef_Click always has a selected item to cast.
            cbDefaultColumnSets.SelectedIndex = 0;
            if (this.ctlDataColumns.ColumnCount == 0)
            {
                // Checking the box runs chkAllowEdits_CheckedChanged, which shows the presets and
                // can still prompt if the layer's table has rows.
                chkAllowEdits.Checked = true; // if there are currently no columns then start to specify them
            }
        }

        public string ConnectionString
        {
            // This control keeps its initialization settings in Save instead, so the getter always
            // reports an empty string and the setter ignores its value.
            get
            {
                return "";
            }
            set
            {
            }
        }

        public string CommandText
        {
            get
            {
                return NullLayerLoader.DataColumnsToString(ctlDataColumns.DataColumns);
            }
            set
            {
                try
                {
                    ctlDataColumns.DataColumns = NullLayerLoader.DataColumnsFromString(value);
                }
                catch (Exception)
                {
                    // Any parse failure leaves the grid with zero columns instead of raising an
                    // error into the caller.
                    ctlDataColumns.DataColumns = new DataColumn[0];
                }
            }
        }

        private void chkAllowEdits_CheckedChanged(object sender, EventArgs e)
        {
            // The prompt appears only when editing is being turned on and the layer's DataTable
            // has at least one row.
            if (chkAllowEdits.Checked && _Loader.Layer.Data is DataTable && (_Loader.Layer.Data as DataTable).Rows.Count > 0)
            {
                if (MessageBox.Show("This layer has data. Editing the columns may cause the data to be cleared. Are you sure you want to continue?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    // Unchecking here raises this handler again with Checked false, and that pass
                    // disables editing and hides the preset controls before this call returns.
                    chkAllowEdits.Checked = false;
                    return;
                }
            }
            ctlDataColumns.AllowEdits = chkAllowEdits.Checked;
            cbDefaultColumnSets.Visible = chkAllowEdits.Checked;
            cmdCreateDef.Visible = chkAllowEdits.Checked;
        }

        private void cmdCreateDef_Click(object sender, EventArgs e)
        {
            // An empty grid is replaced without asking.
            if (ctlDataColumns.ColumnCount > 0)
            {
                if (MessageBox.Show("This will replace the current columns. Are you sure you want to continue?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    return;
                }
            }
            ctlDataColumns.DataColumns = NullLayerLoader.DataColumnsFromString((cbDefaultColumnSets.SelectedItem as DefItem).CommandText);
        }

        public bool EditCommandText
        {
            // Assignments have no effect here; column editing is switched only through
            // chkAllowEdits.
            set
            {
            }
        }

        private void NullLayerLoaderUICtl_Load(object sender, EventArgs e)
        {
            ScriptEditHelpers.SetEditorMenus(txtExpression, "Javascript files", "js");
            // Menus are attached in every mode, but the script lexer and reference highlighting
            // are set up only at run time, not inside the designer.
            if (System.ComponentModel.LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                txtExpression.Lexer = ScriptEditHelpers.GetJSParser();
                txtExpression.HighlightReferences = true;
            }
        }

        public string Expression
        {
            get
            {
                return txtExpression.Text;
            }
            set
            {
                txtExpression.Text = value;
            }
        }

        /// <summary>
        /// Builds fresh popup menus on each call and assigns them to the drop-down buttons,
        /// replacing the previous ones. Each item replaces the editor's current selection with its
        /// text, padded by one space on each side.
        /// </summary>
        private void SetupMenus()
        {
            var columnsMenu = new DevExpress.Utils.Menu.DXPopupMenu();
            var setMenu = new DevExpress.Utils.Menu.DXPopupMenu();
            ddColumns.DropDownControl = columnsMenu;
            ddSetColumn.DropDownControl = setMenu;
            var tbl = this.ctlLayer.SelectedLayer?.Data as DataTable;
            if (tbl != null)
            {
                {
                    // Added before the per-column items, so a bare geometry reference is always
                    // the first entry when a source table exists.
                    DevExpress.Utils.Menu.DXMenuItem it1 = new DevExpress.Utils.Menu.DXMenuItem("geometry"); // this is bit of a hack - see the JScript parser extension for declaration of 'geometry'
                    it1.Click += (s, e) =>
                    {
                        txtExpression.Selection.SelectedText = " " + it1.Caption + " ";
                    };
                    columnsMenu.Items.Add(it1);
                }
                foreach (DataColumn col in tbl.Columns)
                {
                    // A column named Name yields the entry geometry.GetValue('Name').
                    DevExpress.Utils.Menu.DXMenuItem it1 = new DevExpress.Utils.Menu.DXMenuItem("geometry.GetValue('" + col.ColumnName + "')");
                    it1.Click += (s, e) =>
                    {
                        txtExpression.Selection.SelectedText = " " + it1.Caption + " ";
                    };
                    columnsMenu.Items.Add(it1);
                }
            }

            // The set-column entries come from this layer's own columns, not from the source
            // layer. Each leaves a blank gap after the comma for the value to be typed in.
            foreach (DataColumn col in ctlDataColumns.DataColumns)
            {
                DevExpress.Utils.Menu.DXMenuItem it1 = new DevExpress.Utils.Menu.DXMenuItem("column.set_Item('" + col.ColumnName + "',        )");
                it1.Click += (s, e) =>
                {
                    txtExpression.Selection.SelectedText = " " + it1.Caption + " ";
                };
                setMenu.Items.Add(it1);
            }
            var calcs = new Tuple<string, string, string>[] {
                    Tuple.Create("Selected", "Selected", "Row.Geometry.Highlighted"),
                    Tuple.Create("Visible", "Visible", "Row.Geometry.Visible"),
                    Tuple.Create("Length_m", "Length (m)", "Manager.ProjectionData.ToCartesian(geometry).Length()"),
                    Tuple.Create("Length_km", "Length (km)", "Manager.ProjectionData.ToCartesian(geometry).Length() / 1000"),
                    Tuple.Create("Area_m2", "Area (m2)", "Manager.ProjectionData.ToCartesian(geometry).Area()"),
                    Tuple.Create("Area_km2", "Area (km2)", "Manager.ProjectionData.ToCartesian(geometry).Area() / 1000 / 1000"),
                    Tuple.Create("Volume_m3", "Volume (m3)", "Row.Geometry.Volume"),
                    Tuple.Create("Avg_Elevation", "Average Elevation", "Row.Geometry.Centroid().Z"),
                    Tuple.Create("VertexCount", "VertexCount", "Row.Geometry.VertexCount"),
                    Tuple.Create("IsClosed", "IsClosed", "Row.Geometry.IsClosed()"),
                    Tuple.Create("GeometryType", "GeometryType", "Row.Geometry.GeometryType"),
                    Tuple.Create("Dip", "Dip (degrees)", "90 - Row.Geometry.PlaneNormal().ZenithDegrees()"),
                    Tuple.Create("Direction", "Direction (degrees)", "Row.Geometry.PlaneNormal().AzimuthDegrees()"),
                    Tuple.Create("DirectionString", "Direction (N, NE, E etc)", "Row.Geometry.DirectionString"),
                    Tuple.Create("Maximum column", "Maximum column", "Row.Geometry.GetMaxDoubleField(['col1','col2'])"),
                    Tuple.Create("Maximum column rename", "Maximum column rename", "Row.Geometry.GetMaxDoubleFieldRename(['col1','new1', 'col2', 'new2'])"),
                    Tuple.Create("Maximum value", "Maximum value", "Row.Geometry.GetMaxDoubleValue(['col1','col2'])"),
                    Tuple.Create("Minimum column", "Minimum column", "Row.Geometry.GetMinDoubleField(['col1','col2'])"),
                    Tuple.Create("Minimum column rename", "Minimum column rename", "Row.Geometry.GetMinDoubleFieldRename(['col1','new1', 'col2', 'new2'])"),
                    Tuple.Create("Minimum value", "Minimum value", "Row.Geometry.GetMinDoubleValue(['col1','col2'])"),
                    Tuple.Create("Skip", "Skip record", "skip = true;\r\n")
                };
            var operatorMenu = new DevExpress.Utils.Menu.DXPopupMenu();
            ddOperator.DropDownControl = operatorMenu;

            foreach (Tuple<string, string, string> item in calcs)
            {
                // Item2 is the caption shown, and Item3, kept in Tag, is the text inserted. The
                // Skip entry inserts a whole statement followed by a line break.
                DevExpress.Utils.Menu.DXMenuItem it1 = new DevExpress.Utils.Menu.DXMenuItem(item.Item2);
                it1.Tag = item.Item3;
                it1.Click += (s, e) =>
                {
                    txtExpression.Selection.SelectedText = " " + it1.Tag.ToString() + " ";
                };
                operatorMenu.Items.Add(it1);
            }

        }

        private void cmdCheckExpression_Click(object sender, EventArgs e)
        {
            try
            {
                // Only parses the script to check its syntax; nothing is run against layer data.
                // Every exception ends in the same failure message box.
                var parser = new Acornima.Parser();
                parser.ParseScript(txtExpression.Text);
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

        /// <summary>
        /// Column access entries depend on the source layer's table, so the menus are rebuilt
        /// whenever the choice changes.
        /// </summary>
        private void ctlLayer_SelectedLayerChanged(object sender, EventArgs e)
        {
            SetupMenus();
        }

        /// <summary>
        /// Set-column entries depend on the grid's columns, so they are rebuilt whenever the
        /// columns change.
        /// </summary>
        private void ctlDataColumns_Changed(object sender, EventArgs e)
        {
            SetupMenus();
        }

        private void cmdGeoColumns_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var frm = new frmGeoColumnSpecs();
                // The layer's ConnectionString and CommandText are saved here and restored once
                // the field names have been read. During that read, ConnectionString holds this
                // control's value, which is always empty.
                var cn = _Loader.Layer.ConnectionString;
                var cmd = _Loader.Layer.CommandText;
                _Loader.Layer.ConnectionString = this.ConnectionString;
                frm.SetAllowedColumns(new BrireLix.Spatial.VU.DataSourceComputedValue(_Loader.Layer).FieldNames(true, false, false, false).Select(c => c.Item1).ToList()); // note that single Layer.Data can provide various shapes (in theory), so we need to define for just this one
                frm.SetLayers(_Loader.Layer.Engine.LayerSet);
                _Loader.Layer.CommandText = cmd;
                _Loader.Layer.ConnectionString = cn;
                // The dialog receives the layer's ColumnSpecs object and is disposed after it
                // closes. The finally block puts the normal cursor back even if building the
                // dialog throws.
                frm.ColumnSpecs = _Loader.Layer.ColumnSpecs;
                frm.ShowDialog(this);
                frm.Dispose();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

    }
}
