/*
 * Provides a WinForms editor that binds one GeoColumnSpecs object to combo boxes grouped on
 * per-method tab pages, plus an inline JavaScript page. The host fills the choices first through
 * SetAllowedColumns and SetLayers, then assigns ColumnSpecs, which pushes every stored field into
 * the controls and selects the method index. That index change runs switchOnType, which trims the
 * tab control to a single page. The order matters: layer selection during load can only match
 * items already present, and the fill methods only scan pages still in the tab control. Save later
 * copies the active page's values back into the same object.
 */
namespace BrireLix.Spatial.Controls
{
    using BrireLix.Spatial.VU;
    using Esprima;
    using Veldevik.Editor;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Edits a GeoColumnSpecs. One tab page is shown for the chosen generation method, its combos
    /// are mapped to spec fields, and only that method's fields are written back on Save.
    /// </summary>
    public class ucGeoColumnSpecs : UserControl
    {
        /// <summary>
        /// The object being edited. The setter keeps this reference rather than a copy, and Save
        /// writes into it in place, so the caller sees changes on the object it passed in.
        /// </summary>
        private GeoColumnSpecs columnSpecs;

        /// <summary>
        /// SyntaxEdit1 is constructed with this container, and Dispose disposes the container.
        /// </summary>
        private IContainer components;

        private Label label1;
        /// <summary>
        /// Its item index does three jobs: the setter casts GeoType to it, Save casts it back to
        /// GeoTypeEnum, and switchOnType uses it as the case number. All three rely on the item
        /// order set in InitializeComponent.
        /// </summary>
        private ComboBox ColumnSpecType;
        private Panel panelXYZ;
        private ComboBox PointZColumn_combo;
        private Label label11;
        private ComboBox PointYColumn_combo;
        private Label label2;
        private ComboBox PointXColumn_combo;
        private Label label3;
        private Panel panelDHDD;
        private ComboBox LinePoint2ZColumn_combo;
        private Label label6;
        private ComboBox LinePoint2YColumn_combo;
        private Label label10;
        private ComboBox LinePoint2XColumn_combo;
        private Label label9;
        private ComboBox LinePoint1ZColumn_combo;
        private Label label8;
        private ComboBox LinePoint1YColumn_combo;
        private Label label7;
        private ComboBox LinePoint1XColumn_combo;
        private Label label5;
        private Panel panelPL1PL2PL3;
        private ComboBox TrianglePoint3ZColumn_combo;
        private Label label17;
        private ComboBox TrianglePoint3YColumn_combo;
        private Label label18;
        private ComboBox TrianglePoint3XColumn_combo;
        private Label label19;
        private ComboBox TrianglePoint2ZColumn_combo;
        private Label label14;
        private ComboBox TrianglePoint2YColumn_combo;
        private Label label15;
        private ComboBox TrianglePoint2XColumn_combo;
        private Label label16;
        private ComboBox TrianglePoint1ZColumn_combo;
        private Label label13;
        private ComboBox TrianglePoint1YColumn_combo;
        private Label label12;
        private ComboBox TrianglePoint1XColumn_combo;
        private Label label4;
        private Panel panelCustom;
        private ComboBox CustomColumn_combo;
        private Label label37;
        private TabControl tabControl1;
        private TabPage tabPageXYZ;
        private TabPage tabPageDHDD;
        private TabPage tabPagePL1PL2PL3;
        private TabPage tabPageCustom;
        /// <summary>
        /// The page with the explanatory label, shown for index 0 ("&lt;None&gt;"), which has no
        /// fields to save.
        /// </summary>
        private TabPage tabPage7;
        private Label label20;
        private TabPage tabPageWellCurve;
        private ComboBox WellCurveCustomColumn_combo;
        private Label label21;
        private TabPage tabPageWellPosition;
        private ComboBox WellPosObjectIDColumn_combo;
        private Label label22;
        private ComboBox WellPosZColumn_combo;
        private Label label25;
        private ComboBox WellPosYColumn_combo;
        private Label label24;
        private ComboBox WellPosXColumn_combo;
        private Label label23;
        private Panel panelWellCurveCustom;
        private Panel panelWellPosition;
        private TabPage tabPageSphericalDAT;
        private Label label29;
        private ComboBox DAT_Direction_column;
        private ComboBox DAT_Dip_column;
        private Label label27;
        private ComboBox DAT_Depth_column;
        private Label label28;
        private ComboBox DAT_ObjectID_column;
        private Label label26;
        private Label label30;
        private ComboBox DAT_DegreesRadians_combo;
        private ComboBox DAT_LinkedObjectID_column;
        private Label label38;
        private ComboBox DAT_DatumLayer_combo;
        private Label label36;
        private CheckBox DAT_DipUp_check;
        /// <summary>
        /// The designer sets this control's Minimum and Maximum, which limit both what the user can
        /// enter and what the setter can load.
        /// </summary>
        private NumericUpDown DAT_DipValue_control;
        private Label label39;
        private CheckBox DAT_DirClockwise_check;
        private NumericUpDown DAT_DirValue_control;
        private Label label40;
        private Panel panelSphericalDAT;
        private TabPage tabPageProxyObject;
        private Panel panelProxyObject;
        private ComboBox ProxyObject_DepthTo_method_combo;
        private ComboBox ProxyObject_Depthfrom_combobox;
        private Label label47;
        private ComboBox ProxyObject_ObjectID_combo;
        private Label label48;
        private ComboBox ProxyObject_DepthTo_combobox;
        private ComboBox ProxyObject_ParentObjectID_combo;
        private Label label49;
        private ComboBox ProxyObject_LinkedLayer_combo;
        private Label label50;
        private TabPage tabPageSurfaceBlock;
        private Panel panelSurfaceBlock;
        private ComboBox SurfaceBlock_PosY_combo;
        private ComboBox SurfaceBlock_PosZ_combo;
        private Label label65;
        private Label label66;
        private ComboBox SurfaceBlock_BlockX_combo;
        private Label label75;
        private Label label76;
        private ComboBox SurfaceBlock_BlockY_combo;
        private ComboBox SurfaceBlock_PosX_combo;
        private Label label77;
        private Label label78;
        private ComboBox SurfaceBlock_BlockZ_combo;
        private TabPage tabPageSurfaceRadii;
        private ComboBox SurfaceRadii_RadiusColumn_combo;
        private Label label56;
        private ComboBox SurfaceRadii_PosYColumn_combo;
        private Label label58;
        private ComboBox SurfaceRadii_PosXColumn_combo;
        private Label label57;
        private Panel panelSurfaceRadii;
        private TabPage tabPageSphericalXYZ;
        private ComboBox SphericalPosZColumn_combo;
        private Label label45;
        private ComboBox SphericalPosYColumn_combo;
        private Label label42;
        private ComboBox SphericalPosXColumn_combo;
        private Label label43;
        private Label label44;
        private ComboBox SphericalPosObjectID_combo;
        private ComboBox ProxyObject_TaggedObjectID_combo;
        private Label label54;
        private ComboBox ProxyObject_TaggedObjectLayer_combo;
        private Label label55;
        private Panel panelSphericalXYZ;
        private Label label51;
        private Label label52;
        private Panel panel7;
        private Panel panelMain;
        private TabPage tabPageInlineScript;
        private ToolStrip toolStrip3;
        private ToolStripButton toolStripButton8;
        private ToolStripDropDownButton toolStripButton9;
        private ToolStripDropDownButton toolStripDropDownButton1;
        /// <summary>
        /// Holds the inline script. The setter loads it from Script, and Save writes it back only
        /// for the inline-script method.
        /// </summary>
        private SyntaxEdit SyntaxEdit1;

        public ucGeoColumnSpecs()
        {
            // Must run first, because every statement below reaches SyntaxEdit1, which only exists
            // after InitializeComponent.
            this.InitializeComponent();

            // Set up the code editor
            Helpfiles.ScriptEditHelpers.SetEditorMenus(this.SyntaxEdit1, Helpfiles.ScriptHelpSections.Javascript, Helpfiles.ScriptPrototypeSections.JavascriptByPrefix);

            // The script lexer and reference highlighting are attached only at run time, so the
            // designer can open the control without building the parser.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // The parser comes from the shared helpers, so lexing and highlighting follow the
                // same rules as the other script editors that use them.
                this.SyntaxEdit1.Lexer = Helpfiles.ScriptEditHelpers.GetJSParser();
                this.SyntaxEdit1.HighlightReferences = true;
            }
        }

        /// <summary>
        /// Rebuilds both script drop-downs from scratch on each call, so repeated calls never pile
        /// up stale column entries.
        /// </summary>
        private void PopulateScriptMenus(List<string> columns)
        {
            // Items from an earlier column list would otherwise stay in the menus next to the new
            // ones.
            toolStripDropDownButton1.DropDownItems.Clear();
            toolStripButton9.DropDownItems.Clear();

            foreach (var col in columns)
            {
                // Each column is inserted into the script wrapped in braces, e.g. column Depth
                // becomes {Depth}.
                var ts_item = toolStripButton9.DropDownItems.Add("{" + col + "}");
                // The foreach variable is captured fresh for each pass, so each item inserts its
                // own column name.
                ts_item.Click += delegate(object s, EventArgs e) { this.SyntaxEdit1.Selection.SelectionText = "{" + col + "}"; };
            }

            // Item1 is the menu text, Item2 is the call template placed into the editor, and Item3
            // is a description.
            Tuple<string, string, string>[] default_GeoColumns = new []
            {
                Tuple.Create("register_geocolumns()", "register_geocolumns()", "Register columns for use by this geocolumn specification"),
                Tuple.Create("register_geometry_points()", "register_geometry_points(geometry_type, ObjectID_Column_name, X_Column_name, Y_Column_name, Z_Column_name)", "Register a point geometry set"),
                Tuple.Create("register_geometry_simple_lines()", "register_geometry_simple_lines(geometry_type, ObjectID_Column_name, X1_Column_name, Y1_Column_name, Z1_Column_name, X2_Column_name, Y2_Column_name, Z2_Column_name)", "Regsiter lines defined by simple X,Y,Z columns"),
                Tuple.Create("register_well_geometry_deviations()", "register_well_geometry_deviations(geometry_type, ObjectID_Column_name, X_Column_name, Y_Column_name, Z_Column_name)", "Registr a well geometry from well deviations survey which is referenced by an ObjectID column that is common to the surface points"),
                Tuple.Create("register_sphericalpoints()", "register_sphericalpoints(geometry_type, ObjectID_Column_name, X_Column_name, Y_Column_name, Z_Column_name)", "Register spherical points for a given geometry type"),
                Tuple.Create("register_spherical_xyz()", "register_spherical_xyz(geometry_type, X_Column_name, Y_Column_name, Z_Column_name, ObjectID_Column_name)", "Register X,Y,Z as spherical regardless of where they are positioned"),
                Tuple.Create("register_spherical_dat()", "register_spherical_dat(geometry_type, depth_column_name, dip_column_name, direction_column_name, linked_layer, [LinkedObjectIDColumn_name], Object_ID_column, UseDegrees, DirectionOfDip, DirectionValueRelative, DipIncreasesUp, DirectionIncreasesClockwise, DipValue, DirValue)", "Define a set of vectors defined by depth below datum, dip, and direction. The datum is either a coordinate, or an object in a linked layer, or the collar of a linked layer object"),
                Tuple.Create("register_proxy_object()", "register_proxy_object(geometry_type, linked_layer, ParentObjectID, ObjectID_Column_name, Depth_from, Depth_to, Depth_to_method", "Define an object that is a proxy representation of another object registered as a geometry"),
                Tuple.Create("register_surface_radii()", "register_surface_radii(geometry_type, positioning_mode, ObjectID_Column_name, X_Column_name, Y_Column_name, Z_Column_name, scale_x, scale_y, scale_z)", "Register X,Y and scalar Radii columns as a geometry type"),
                Tuple.Create("register_surface_inline_script()", "register_surface_inline_script(geometry_type, text)", "Register an in-line javascript geometry generator"),
                Tuple.Create("register_surface_block()", "register_surface_block(geometry_type, position_mode, angle_mode, PosX_Column_name, PosY_Column_name, PosZ_Column_name, various paramaters)", "Register an object using X,Y,Z, size in X, Y, Z, and rotation in X,Y,Z"),
            };
            for (int i = 0; i < default_GeoColumns.Length; i++)
            {
                // Copying the element into a local inside the loop gives each click handler its
                // own tuple rather than the shared loop counter.
                var tuple = default_GeoColumns[i];
                // Only Item1 becomes the visible menu text. The click handler below reads Item2.
                var ts_item = toolStripDropDownButton1.DropDownItems.Add(tuple.Item1);
                ts_item.Click += delegate(object s, EventArgs e)
                {
                    // The selection is read before it is replaced, because replacing it changes
                    // the start, length and text.
                    int start = this.SyntaxEdit1.Selection.SelectionStart;
                    int len = this.SyntaxEdit1.Selection.SelectionLength;
                    string txt = this.SyntaxEdit1.Selection.SelectionText;
                    this.SyntaxEdit1.Selection.SelectionText = tuple.Item2;
                    // When text was selected, the caret is moved by the length change. For
                    // example, a selection at 10 of length 4 replaced by a 20-character template
                    // gives 10 + 20 - 4 = 26. With an empty selection the editor's own caret
                    // position is kept.
                    if (txt.Length > 0)
                        this.SyntaxEdit1.Selection.SelectionStart = start + tuple.Item2.Length - len;
                };
            }
            // This is called again with the column names so the editor's prompt menus also offer
            // the current columns.
            Helpfiles.ScriptEditHelpers.SetEditorMenus(this.SyntaxEdit1, Helpfiles.ScriptHelpSections.Javascript, Helpfiles.ScriptPrototypeSections.JavascriptByPrefix, columns.ToArray());
        }

        /// <summary>
        /// Only parses the script to check syntax and never runs it. The result is reported in a
        /// message box.
        /// </summary>
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            // A new parser is made on each click, so no parse state carries over between checks.
            var parser = new JavaScriptParser();

            try
            {
                // The return value is discarded, because only the exception matters here. A script
                // that parses but would fail at run time still reports no errors.
                parser.ParseScript(this.SyntaxEdit1.Text);
                MessageBox.Show("No errors detected.");
            }
            catch (ParserException ex)
            {
                // ParserException.Index puts the caret on the offending character and selects one
                // character so the user can see it.
                this.SyntaxEdit1.Selection.SelectionStart = ex.Index;
                this.SyntaxEdit1.Selection.SelectionLength = 1;
                MessageBox.Show("Error discovered: " + ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failure while attempting to check for errors: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills every combo tagged "columns" with the table's column names. The linked-object ID
        /// combos have an empty Tag, so they are skipped here and filled from the chosen layer
        /// instead.
        /// </summary>
        public void SetAllowedColumns(List<string> columns)
        {
            // TabPages holds only the pages currently added. Before the first method selection
            // that is all thirteen pages from InitializeComponent. After switchOnType has run it
            // is one page, so the combos on every other page keep their earlier items.
            foreach (var iTab in tabControl1.TabPages)
            {
                // Each tab page is expected to hold its container as Controls[0]. Only that
                // container's direct children are scanned, not nested controls.
                foreach (var item in ((TabPage) iTab).Controls[0].Controls)
                {
                    // Labels, check boxes and NumericUpDown controls fail this test and are
                    // skipped, even where they sit on the same panel.
                    if ((item as ComboBox) != null)
                    {
                        // The null-conditional handles controls with no Tag, which simply do not
                        // match.
                        if (((Control) item).Tag?.ToString() == "columns")
                        {
                            ((ComboBox) item).Items.Clear();
                            ((ComboBox) item).Items.AddRange(columns.ToArray());
                        }
                    }
                }
            }

            // The script menus are refreshed from the same list so the editor and the combos offer
            // the same columns.
            this.PopulateScriptMenus(columns);
        }

        /// <summary>
        /// Fills every combo tagged "layers" with the layer objects themselves, not their names.
        /// DisplayName is shown, and the Layer is read back on Save.
        /// </summary>
        public void SetLayers(LayerSet layers)
        {
            // The same page scan as SetAllowedColumns, with the same limit. Layer combos on pages
            // removed by switchOnType are not refilled by a later call.
            foreach (var iTab in tabControl1.TabPages)
            {
                foreach (var item in ((TabPage) iTab).Controls[0].Controls)
                {
                    if ((item as ComboBox) != null)
                    {
                        if (((Control) item).Tag?.ToString() == "layers")
                        {
                            ((ComboBox) item).Items.Clear();
                            ((ComboBox) item).DisplayMember = "DisplayName";
                            // A null layer set leaves the layer combos empty rather than failing.
                            if (layers != null)
                            {
                                // Layers are added in the order ItemsPlusDescendents yields them.
                                // SetLayersComboItemSelection relies on these items being Layer
                                // objects when it reads their Key.
                                foreach (var Layer in layers.ItemsPlusDescendents)
                                {
                                    ((ComboBox) item).Items.Add(Layer);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigning a spec loads every field into every tab, whichever method is active, so
        /// switching method in the UI shows what was stored for it. Assigning null only clears the
        /// reference and leaves the controls as they were.
        /// </summary>
        public GeoColumnSpecs ColumnSpecs
        {
            get
            {
                return this.columnSpecs;
            }
            set
            {
                this.columnSpecs = value;
                // Returning here skips the control updates, so the controls keep the previous
                // spec's values until a new spec is assigned.
                if (this.columnSpecs == null)
                {
                    return;
                }

                // This must be set first. Changing SelectedIndex raises SelectedIndexChanged,
                // which swaps in the matching tab page. The cast relies on GeoTypeEnum values
                // matching the order of the ColumnSpecType items.
                this.ColumnSpecType.SelectedIndex = (int)this.columnSpecs.GeoType;
                // The remaining assignments copy stored names into the combo text, not into the
                // list. A name missing from the current column list still shows and is saved back
                // unchanged.
                this.PointXColumn_combo.Text = this.columnSpecs.PointXColumn;
                this.PointYColumn_combo.Text = this.columnSpecs.PointYColumn;
                this.PointZColumn_combo.Text = this.columnSpecs.PointZColumn;
                this.LinePoint1XColumn_combo.Text = this.columnSpecs.LinePoint1XColumn;
                this.LinePoint1YColumn_combo.Text = this.columnSpecs.LinePoint1YColumn;
                this.LinePoint1ZColumn_combo.Text = this.columnSpecs.LinePoint1ZColumn;
                this.LinePoint2XColumn_combo.Text = this.columnSpecs.LinePoint2XColumn;
                this.LinePoint2YColumn_combo.Text = this.columnSpecs.LinePoint2YColumn;
                this.LinePoint2ZColumn_combo.Text = this.columnSpecs.LinePoint2ZColumn;
                this.TrianglePoint1XColumn_combo.Text = this.columnSpecs.TrianglePoint1XColumn;
                this.TrianglePoint1YColumn_combo.Text = this.columnSpecs.TrianglePoint1YColumn;
                this.TrianglePoint1ZColumn_combo.Text = this.columnSpecs.TrianglePoint1ZColumn;
                this.TrianglePoint2XColumn_combo.Text = this.columnSpecs.TrianglePoint2XColumn;
                this.TrianglePoint2YColumn_combo.Text = this.columnSpecs.TrianglePoint2YColumn;
                this.TrianglePoint2ZColumn_combo.Text = this.columnSpecs.TrianglePoint2ZColumn;
                this.TrianglePoint3XColumn_combo.Text = this.columnSpecs.TrianglePoint3XColumn;
                this.TrianglePoint3YColumn_combo.Text = this.columnSpecs.TrianglePoint3YColumn;
                this.TrianglePoint3ZColumn_combo.Text = this.columnSpecs.TrianglePoint3ZColumn;
                this.CustomColumn_combo.Text = this.columnSpecs.CustomColumn;
                // Several tabs share one spec field. CustomColumn, ObjectIDColumn,
                // PointX/Y/ZColumn, DepthColumn, LinkedObjectIDColumn and LinkedLayer are each
                // shown in more than one tab.
                this.WellCurveCustomColumn_combo.Text = this.columnSpecs.CustomColumn;
                this.WellPosObjectIDColumn_combo.Text = this.columnSpecs.ObjectIDColumn;
                this.WellPosXColumn_combo.Text = this.columnSpecs.PointXColumn;
                this.WellPosYColumn_combo.Text = this.columnSpecs.PointYColumn;
                this.WellPosZColumn_combo.Text = this.columnSpecs.PointZColumn;
                this.DAT_ObjectID_column.Text = this.columnSpecs.ObjectIDColumn;
                // Index 0 is "Degrees" and index 1 is "Radians", matching the item order of that
                // combo.
                this.DAT_DegreesRadians_combo.SelectedIndex = (this.columnSpecs.UseDegrees ? 0 : 1);
                this.DAT_Depth_column.Text = this.columnSpecs.DepthColumn;
                this.DAT_Dip_column.Text = this.columnSpecs.DipColumn;
                this.DAT_Direction_column.Text = this.columnSpecs.DirectionColumn;
                this.DAT_DipUp_check.Checked = this.columnSpecs.DipIncreasesUp;
                this.DAT_DirClockwise_check.Checked = this.columnSpecs.DirectionClockwise;
                // NumericUpDown.Value throws if the value is outside Minimum..Maximum, which is
                // -90..90 for dip. A stored value outside that range stops the load here.
                this.DAT_DipValue_control.Value = (decimal)this.columnSpecs.HorDipValue;
                // The direction control's range is -360..360, with the same exception for stored
                // values outside it.
                this.DAT_DirValue_control.Value = (decimal)this.columnSpecs.EastDirValue;
                // Selecting a layer raises SelectedIndexChanged, which refills that layer's
                // linked-object ID combo.
                this.SetLayersComboItemSelection(DAT_DatumLayer_combo, columnSpecs.LinkedLayer);
                // As with the proxy parent combo below, this text is set only after the datum
                // layer selection has rebuilt this combo's list. If no layer matched the stored
                // key, the old list stays.
                this.DAT_LinkedObjectID_column.Text = this.columnSpecs.LinkedObjectIDColumn;
                this.ProxyObject_Depthfrom_combobox.Text = this.columnSpecs.DepthColumn;
                this.ProxyObject_DepthTo_combobox.Text = this.columnSpecs.DepthToColumn;
                // Index 0 is "Specified" and index 1 is "Calculated by distance". The same mapping
                // is used in Save.
                this.ProxyObject_DepthTo_method_combo.SelectedIndex = (this.columnSpecs.DepthToCalculated ? 1 : 0);
                // The layer is selected before the parent ID text is set on the next line, because
                // the selection handler clears and refills that combo's items.
                this.SetLayersComboItemSelection(ProxyObject_LinkedLayer_combo, columnSpecs.LinkedLayer);
                // If ProxyObject_LinkedLayer_combo has no matching layer, its selection does not
                // change, no refill happens, and this text is still applied.
                this.ProxyObject_ParentObjectID_combo.Text = this.columnSpecs.LinkedObjectIDColumn;
                this.ProxyObject_ObjectID_combo.Text = this.columnSpecs.ObjectIDColumn;
                // Uses the same LinkedLayer key as the other two layer combos, so all three show
                // the same layer whenever the key matches an item.
                this.SetLayersComboItemSelection(ProxyObject_TaggedObjectLayer_combo, columnSpecs.LinkedLayer);
                // Set after the tagged-layer selection above, for the same reason as the proxy
                // parent ID: the layer handler rebuilds this combo's items.
                this.ProxyObject_TaggedObjectID_combo.Text = this.columnSpecs.LinkedObjectIDColumn;
                this.SphericalPosObjectID_combo.Text = this.columnSpecs.ObjectIDColumn;
                this.SphericalPosXColumn_combo.Text = this.columnSpecs.PointXColumn;
                this.SphericalPosYColumn_combo.Text = this.columnSpecs.PointYColumn;
                this.SphericalPosZColumn_combo.Text = this.columnSpecs.PointZColumn;
                this.SurfaceRadii_RadiusColumn_combo.Text = this.columnSpecs.RadiusColumn;
                this.SurfaceRadii_PosXColumn_combo.Text = this.columnSpecs.PointXColumn;
                this.SurfaceRadii_PosYColumn_combo.Text = this.columnSpecs.PointYColumn;
                this.SurfaceBlock_PosX_combo.Text = this.columnSpecs.PointXColumn;
                this.SurfaceBlock_PosY_combo.Text = this.columnSpecs.PointYColumn;
                this.SurfaceBlock_PosZ_combo.Text = this.columnSpecs.PointZColumn;
                this.SurfaceBlock_BlockX_combo.Text = this.columnSpecs.SizeXColumn;
                this.SurfaceBlock_BlockY_combo.Text = this.columnSpecs.SizeYColumn;
                this.SurfaceBlock_BlockZ_combo.Text = this.columnSpecs.SizeZColumn;
                // The script is loaded whatever the method, so switching to the inline page shows
                // whatever Script already held.
                this.SyntaxEdit1.Text = this.columnSpecs.Script;
            }
        }

        /// <summary>
        /// Selects the first item whose Layer.Key equals Key. With no match, including an empty
        /// list, the current selection is left unchanged. Every item is assumed to be a Layer.
        /// </summary>
        private void SetLayersComboItemSelection(ComboBox combo, string Key)
        {
            // With no earlier SetLayers call the list is empty, the loop runs zero times and
            // nothing is selected. A stored key then cannot be shown even if the layer exists.
            for (int i = 0; i < combo.Items.Count; i++)
            {
                // Key is compared with ordinal string equality, so a key differing only in case
                // does not match. A null Key matches only a layer whose Key is also null.
                if ((combo.Items[i] as Layer).Key == Key)
                {
                    combo.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Writes back only the fields used by the selected method. Shared fields are overwritten
        /// by whichever tab is active, and all other fields keep their previous values. Requires
        /// ColumnSpecs to have been set. Always returns true.
        /// </summary>
        public bool Save()
        {
            // Relies on the same order match between combo index and GeoTypeEnum as the setter.
            var geoTypeEnum = (GeoColumnSpecs.GeoTypeEnum) this.ColumnSpecType.SelectedIndex;
            // With no method selected, SelectedIndex is -1. That matches no case, so no field is
            // written, and the -1 value still reaches GeoType below.
            switch (geoTypeEnum)
            {
                // Writes the two end points of a line, six columns in all. These Line fields are
                // not shared with any other method.
                case GeoColumnSpecs.GeoTypeEnum.DeviationHDD:
                    this.columnSpecs.LinePoint1XColumn = this.LinePoint1XColumn_combo.Text;
                    this.columnSpecs.LinePoint1YColumn = this.LinePoint1YColumn_combo.Text;
                    this.columnSpecs.LinePoint1ZColumn = this.LinePoint1ZColumn_combo.Text;
                    this.columnSpecs.LinePoint2XColumn = this.LinePoint2XColumn_combo.Text;
                    this.columnSpecs.LinePoint2YColumn = this.LinePoint2YColumn_combo.Text;
                    this.columnSpecs.LinePoint2ZColumn = this.LinePoint2ZColumn_combo.Text;
                    break;
                // PointX/Y/ZColumn are also written by the well-position, spherical tagged-XYZ and
                // surface methods. Whichever method is saved last decides the stored values.
                case GeoColumnSpecs.GeoTypeEnum.PointXYZ:
                    this.columnSpecs.PointXColumn = this.PointXColumn_combo.Text;
                    this.columnSpecs.PointYColumn = this.PointYColumn_combo.Text;
                    this.columnSpecs.PointZColumn = this.PointZColumn_combo.Text;
                    break;
                // The three triangle-style methods share one tab, so they save the same nine
                // columns.
                case GeoColumnSpecs.GeoTypeEnum.Point1XYZ2XYZ3XYZ:
                    this.columnSpecs.TrianglePoint1XColumn = this.TrianglePoint1XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint1YColumn = this.TrianglePoint1YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint1ZColumn = this.TrianglePoint1ZColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2XColumn = this.TrianglePoint2XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2YColumn = this.TrianglePoint2YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2ZColumn = this.TrianglePoint2ZColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3XColumn = this.TrianglePoint3XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3YColumn = this.TrianglePoint3YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3ZColumn = this.TrianglePoint3ZColumn_combo.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.Point1XYZ2XYZ3XYZWithColour:
                    this.columnSpecs.TrianglePoint1XColumn = this.TrianglePoint1XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint1YColumn = this.TrianglePoint1YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint1ZColumn = this.TrianglePoint1ZColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2XColumn = this.TrianglePoint2XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2YColumn = this.TrianglePoint2YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2ZColumn = this.TrianglePoint2ZColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3XColumn = this.TrianglePoint3XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3YColumn = this.TrianglePoint3YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3ZColumn = this.TrianglePoint3ZColumn_combo.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.ObjectVertexLists:
                    this.columnSpecs.TrianglePoint1XColumn = this.TrianglePoint1XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint1YColumn = this.TrianglePoint1YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint1ZColumn = this.TrianglePoint1ZColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2XColumn = this.TrianglePoint2XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2YColumn = this.TrianglePoint2YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint2ZColumn = this.TrianglePoint2ZColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3XColumn = this.TrianglePoint3XColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3YColumn = this.TrianglePoint3YColumn_combo.Text;
                    this.columnSpecs.TrianglePoint3ZColumn = this.TrianglePoint3ZColumn_combo.Text;
                    break;
                // GeometryImportCustom and WellCurveHHD both write CustomColumn, each from its own
                // tab's combo. The setter loads the same stored value into both combos.
                case GeoColumnSpecs.GeoTypeEnum.GeometryImportCustom:
                    this.columnSpecs.CustomColumn = this.CustomColumn_combo.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.WellCurveHHD:
                    this.columnSpecs.CustomColumn = this.WellCurveCustomColumn_combo.Text;
                    break;
                // This is the first of three identical branches that read the well-position page.
                // The matching cases in switchOnType are 8, 9 and 10.
                case GeoColumnSpecs.GeoTypeEnum.WellGeometry:
                    this.columnSpecs.ObjectIDColumn = this.WellPosObjectIDColumn_combo.Text;
                    this.columnSpecs.PointXColumn = this.WellPosXColumn_combo.Text;
                    this.columnSpecs.PointYColumn = this.WellPosYColumn_combo.Text;
                    this.columnSpecs.PointZColumn = this.WellPosZColumn_combo.Text;
                    break;
                // Three methods share the well-position tab and save identical fields. Only the
                // tab title differs, which is set in switchOnType.
                case GeoColumnSpecs.GeoTypeEnum.PointsOr3DVectors:
                    this.columnSpecs.ObjectIDColumn = this.WellPosObjectIDColumn_combo.Text;
                    this.columnSpecs.PointXColumn = this.WellPosXColumn_combo.Text;
                    this.columnSpecs.PointYColumn = this.WellPosYColumn_combo.Text;
                    this.columnSpecs.PointZColumn = this.WellPosZColumn_combo.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.WellGeometryPosition:
                    this.columnSpecs.ObjectIDColumn = this.WellPosObjectIDColumn_combo.Text;
                    this.columnSpecs.PointXColumn = this.WellPosXColumn_combo.Text;
                    this.columnSpecs.PointYColumn = this.WellPosYColumn_combo.Text;
                    this.columnSpecs.PointZColumn = this.WellPosZColumn_combo.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.SphericalDataDDHDD:
                    this.columnSpecs.LinkedObjectIDColumn = this.DAT_LinkedObjectID_column.Text;
                    this.columnSpecs.ObjectIDColumn = this.DAT_ObjectID_column.Text;
                    // Degrees is stored as true only for index 0. Any other index, including no
                    // selection (-1), is saved as radians.
                    this.columnSpecs.UseDegrees = (this.DAT_DegreesRadians_combo.SelectedIndex == 0);
                    this.columnSpecs.DepthColumn = this.DAT_Depth_column.Text;
                    this.columnSpecs.DipColumn = this.DAT_Dip_column.Text;
                    this.columnSpecs.DirectionColumn = this.DAT_Direction_column.Text;
                    this.columnSpecs.DipIncreasesUp = this.DAT_DipUp_check.Checked;
                    this.columnSpecs.DirectionClockwise = this.DAT_DirClockwise_check.Checked;
                    this.columnSpecs.HorDipValue = (double)this.DAT_DipValue_control.Value;
                    this.columnSpecs.EastDirValue = (double)this.DAT_DirValue_control.Value;
                    // SelectedItem is the Layer object itself, because SetLayers adds layers
                    // rather than strings. A combo with no selection gives null and takes the
                    // empty-key branch.
                    var datum_layer = DAT_DatumLayer_combo.SelectedItem as Layer;
                    // The layer's Key is stored, not its display name, because the setter matches
                    // on Key when reloading.
                    if (datum_layer != null)
                        columnSpecs.LinkedLayer = datum_layer.Key;
                    else
                        columnSpecs.LinkedLayer = string.Empty;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.ProxyObjectRepresentation:
                    this.columnSpecs.LinkedObjectIDColumn = this.ProxyObject_ParentObjectID_combo.Text;
                    this.columnSpecs.ObjectIDColumn = this.ProxyObject_ObjectID_combo.Text;
                    // DepthToCalculated is true only for index 1. No selection (-1) saves as
                    // "Specified".
                    this.columnSpecs.DepthToCalculated = this.ProxyObject_DepthTo_method_combo.SelectedIndex == 1;
                    this.columnSpecs.DepthColumn = this.ProxyObject_Depthfrom_combobox.Text;
                    this.columnSpecs.DepthToColumn = this.ProxyObject_DepthTo_combobox.Text;
                    // Same key-or-empty rule as the datum layer. An unselected layer combo stores
                    // string.Empty, so a later load matches nothing and leaves the layer combo as
                    // it was.
                    var l = ProxyObject_LinkedLayer_combo.SelectedItem as Layer;
                    if (l != null)
                        columnSpecs.LinkedLayer = l.Key;
                    else
                        columnSpecs.LinkedLayer = string.Empty;
                    break;
                // The tagged-object controls carry "ProxyObject_" names but belong to the
                // spherical tagged-XYZ tab.
                case GeoColumnSpecs.GeoTypeEnum.SphericalDataTaggedXYZ:
                    this.columnSpecs.LinkedObjectIDColumn = this.ProxyObject_TaggedObjectID_combo.Text;
                    this.columnSpecs.ObjectIDColumn = this.SphericalPosObjectID_combo.Text;
                    this.columnSpecs.PointXColumn = this.SphericalPosXColumn_combo.Text;
                    this.columnSpecs.PointYColumn = this.SphericalPosYColumn_combo.Text;
                    this.columnSpecs.PointZColumn = this.SphericalPosZColumn_combo.Text;
                    var l2 = ProxyObject_TaggedObjectLayer_combo.SelectedItem as Layer;
                    if (l2 != null)
                        columnSpecs.LinkedLayer = l2.Key;
                    else
                        columnSpecs.LinkedLayer = string.Empty;
                    break;
                // Only X, Y and the radius are written. PointZColumn keeps whatever an earlier
                // save or load left in the spec.
                case GeoColumnSpecs.GeoTypeEnum.SurfaceRadii:
                    this.columnSpecs.PointXColumn = this.SurfaceRadii_PosXColumn_combo.Text;
                    this.columnSpecs.PointYColumn = this.SurfaceRadii_PosYColumn_combo.Text;
                    this.columnSpecs.RadiusColumn = this.SurfaceRadii_RadiusColumn_combo.Text;
                    break;
                // Position uses the shared PointX/Y/ZColumn fields, while the three size columns
                // are stored only by this method.
                case GeoColumnSpecs.GeoTypeEnum.SurfaceBlock:
                    this.columnSpecs.PointXColumn = this.SurfaceBlock_PosX_combo.Text;
                    this.columnSpecs.PointYColumn = this.SurfaceBlock_PosY_combo.Text;
                    this.columnSpecs.PointZColumn = this.SurfaceBlock_PosZ_combo.Text;
                    this.columnSpecs.SizeXColumn = this.SurfaceBlock_BlockX_combo.Text;
                    this.columnSpecs.SizeYColumn = this.SurfaceBlock_BlockY_combo.Text;
                    this.columnSpecs.SizeZColumn = this.SurfaceBlock_BlockZ_combo.Text;
                    break;
                // Script is written only here. Saving under any other method leaves the stored
                // script as it was, even if the editor text changed.
                case GeoColumnSpecs.GeoTypeEnum.SurfaceInlineScript:
                    this.columnSpecs.Script = this.SyntaxEdit1.Text;
                    break;
            }
            // GeoType is set after the fields, whatever the branch. Index 0 has no case, so it
            // only records the type.
            this.columnSpecs.GeoType = geoTypeEnum;
            // No branch validates anything, so callers cannot use the return value to detect a bad
            // spec.
            return true;
        }

        /// <summary>
        /// Shows exactly one tab page, chosen by index. The case numbers must follow the
        /// ColumnSpecType item order. An index with no case, such as -1, leaves the tab control
        /// empty.
        /// </summary>
        private void switchOnType()
        {
            // Clearing removes the pages from the tab control only. The page objects stay in their
            // fields with their controls and values, ready to be added again on a later selection.
            this.tabControl1.TabPages.Clear();
            int selectedIndex = this.ColumnSpecType.SelectedIndex;
            // Example: a spec whose GeoType casts to 11 selects item 11, "Spherical Data - Mode
            // 1", which adds tabPageSphericalDAT. Save reads that page's DAT controls for
            // SphericalDataDDHDD.
            switch (selectedIndex)
            {
                // Index 0 shows only the descriptive page. Save has no case for it, so only the
                // type is recorded.
                case 0:
                    this.tabControl1.TabPages.Add(this.tabPage7);
                    break;
                case 1:
                    this.tabControl1.TabPages.Add(this.tabPageXYZ);
                    break;
                case 2:
                    this.tabControl1.TabPages.Add(this.tabPageDHDD);
                    break;
                case 3:
                    this.tabControl1.TabPages.Add(this.tabPagePL1PL2PL3);
                    // One page is reused for cases 3–5, so its title is reset every time to show
                    // which method is active.
                    this.tabPagePL1PL2PL3.Text = "Triangle XYZ";
                    break;
                case 4:
                    this.tabControl1.TabPages.Add(this.tabPagePL1PL2PL3);
                    this.tabPagePL1PL2PL3.Text = "Triangle XYZ with colour";
                    break;
                case 5:
                    this.tabControl1.TabPages.Add(this.tabPagePL1PL2PL3);
                    this.tabPagePL1PL2PL3.Text = "Vertex List with Object ID";
                    break;
                case 6:
                    this.tabControl1.TabPages.Add(this.tabPageCustom);
                    break;
                case 7:
                    this.tabControl1.TabPages.Add(this.tabPageWellCurve);
                    break;
                case 8:
                    this.tabControl1.TabPages.Add(this.tabPageWellPosition);
                    // Cases 8–10 likewise reuse the well-position page with different titles.
                    this.tabPageWellPosition.Text = "Well geometry deviations";
                    break;
                case 9:
                    this.tabControl1.TabPages.Add(this.tabPageWellPosition);
                    this.tabPageWellPosition.Text = "3D points or geometry";
                    break;
                case 10:
                    this.tabControl1.TabPages.Add(this.tabPageWellPosition);
                    this.tabPageWellPosition.Text = "Well geometry position (ObjectID with X,Y,Z)";
                    break;
                case 11:
                    this.tabControl1.TabPages.Add(this.tabPageSphericalDAT);
                    break;
                case 12:
                    this.tabControl1.TabPages.Add(this.tabPageProxyObject);
                    break;
                case 13:
                    this.tabControl1.TabPages.Add(this.tabPageSurfaceBlock);
                    break;
                case 14:
                    this.tabControl1.TabPages.Add(this.tabPageSurfaceRadii);
                    break;
                case 15:
                    this.tabControl1.TabPages.Add(this.tabPageSphericalXYZ);
                    break;
                case 16:
                    this.tabControl1.TabPages.Add(this.tabPageInlineScript);
                    break;
            }
        }

        /// <summary>
        /// Raised both by the user picking a method and by the ColumnSpecs setter assigning
        /// SelectedIndex. Assigning the index it already has raises nothing, so the page set is not
        /// rebuilt.
        /// </summary>
        private void ColumnSpecType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.switchOnType();
        }

        /// <summary>
        /// Refills the linked-object ID choices from the chosen datum layer's fields. The typed
        /// text is kept separately from the list items.
        /// </summary>
        private void DAT_DatumLayer_combo_change(object sender, EventArgs e)
        {
            // SelectedItem is a Layer because SetLayers adds Layer objects. The as cast gives null
            // rather than throwing for anything else.
            var layer = DAT_DatumLayer_combo.SelectedItem as Layer;
            DAT_LinkedObjectID_column.Items.Clear();
            // The layer may be null when nothing is selected. In that case, what
            // DataSourceComputedValue returns decides the list.
            DAT_LinkedObjectID_column.Items.AddRange(new DataSourceComputedValue(layer).FieldNames(true, false, false, false).ToArray());
        }

        /// <summary>
        /// Same refresh as for the datum layer, for the proxy object's parent ID combo.
        /// </summary>
        private void ProxyObject_LinkedLayer_combo_changed(object sender, EventArgs e)
        {
            // Raised during load by SetLayersComboItemSelection as well as by the user, which is
            // why the setter assigns the parent ID text after selecting the layer.
            var layer = ProxyObject_LinkedLayer_combo.SelectedItem as Layer;
            ProxyObject_ParentObjectID_combo.Items.Clear();
            ProxyObject_ParentObjectID_combo.Items.AddRange(new DataSourceComputedValue(layer).FieldNames(true, false, false, false).ToArray());
        }

        /// <summary>
        /// Same refresh, for the tagged-XYZ tab's linked ID combo.
        /// </summary>
        private void ProxyObject_LinkedLayer_combo2_changed(object sender, EventArgs e)
        {
            // The names come from the tagged layer's field names with the same four flags as the
            // other two handlers, and they replace the whole list.
            var layer = ProxyObject_TaggedObjectLayer_combo.SelectedItem as Layer;
            ProxyObject_TaggedObjectID_combo.Items.Clear();
            ProxyObject_TaggedObjectID_combo.Items.AddRange(new DataSourceComputedValue(layer).FieldNames(true, false, false, false).ToArray());
        }

        /// <summary>
        /// The components container, which includes the editor's container, is released only on an
        /// explicit dispose. A finalizer call with disposing false goes straight to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every page, panel and combo, and sets the Tag values "columns" and "layers" that
        /// SetAllowedColumns and SetLayers search for. It wires the method combo and the three
        /// layer combos to their SelectedIndexChanged handlers. All thirteen tab pages are added
        /// here and stay until the first method selection trims them. The ColumnSpecType item order
        /// set here is what every index cast in the class depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucGeoColumnSpecs));
            this.label1 = new Label();
            this.ColumnSpecType = new ComboBox();
            this.panelXYZ = new Panel();
            this.PointZColumn_combo = new ComboBox();
            this.label11 = new Label();
            this.PointYColumn_combo = new ComboBox();
            this.label2 = new Label();
            this.PointXColumn_combo = new ComboBox();
            this.label3 = new Label();
            this.panelDHDD = new Panel();
            this.LinePoint2ZColumn_combo = new ComboBox();
            this.label6 = new Label();
            this.LinePoint2YColumn_combo = new ComboBox();
            this.label10 = new Label();
            this.LinePoint2XColumn_combo = new ComboBox();
            this.label9 = new Label();
            this.LinePoint1ZColumn_combo = new ComboBox();
            this.label8 = new Label();
            this.LinePoint1YColumn_combo = new ComboBox();
            this.label7 = new Label();
            this.LinePoint1XColumn_combo = new ComboBox();
            this.label5 = new Label();
            this.panelPL1PL2PL3 = new Panel();
            this.TrianglePoint3ZColumn_combo = new ComboBox();
            this.label17 = new Label();
            this.TrianglePoint3YColumn_combo = new ComboBox();
            this.label18 = new Label();
            this.TrianglePoint3XColumn_combo = new ComboBox();
            this.label19 = new Label();
            this.TrianglePoint2ZColumn_combo = new ComboBox();
            this.label14 = new Label();
            this.TrianglePoint2YColumn_combo = new ComboBox();
            this.label15 = new Label();
            this.TrianglePoint2XColumn_combo = new ComboBox();
            this.label16 = new Label();
            this.TrianglePoint1ZColumn_combo = new ComboBox();
            this.label13 = new Label();
            this.TrianglePoint1YColumn_combo = new ComboBox();
            this.label12 = new Label();
            this.TrianglePoint1XColumn_combo = new ComboBox();
            this.label4 = new Label();
            this.panelCustom = new Panel();
            this.CustomColumn_combo = new ComboBox();
            this.label37 = new Label();
            this.tabControl1 = new TabControl();
            this.tabPage7 = new TabPage();
            this.panel7 = new Panel();
            this.label20 = new Label();
            this.tabPageXYZ = new TabPage();
            this.tabPageDHDD = new TabPage();
            this.tabPagePL1PL2PL3 = new TabPage();
            this.tabPageCustom = new TabPage();
            this.tabPageWellCurve = new TabPage();
            this.panelWellCurveCustom = new Panel();
            this.WellCurveCustomColumn_combo = new ComboBox();
            this.label21 = new Label();
            this.tabPageWellPosition = new TabPage();
            this.panelWellPosition = new Panel();
            this.WellPosXColumn_combo = new ComboBox();
            this.WellPosObjectIDColumn_combo = new ComboBox();
            this.label23 = new Label();
            this.label22 = new Label();
            this.label24 = new Label();
            this.WellPosZColumn_combo = new ComboBox();
            this.WellPosYColumn_combo = new ComboBox();
            this.label25 = new Label();
            this.tabPageSphericalDAT = new TabPage();
            this.panelSphericalDAT = new Panel();
            this.DAT_Depth_column = new ComboBox();
            this.DAT_DirClockwise_check = new CheckBox();
            this.label26 = new Label();
            this.DAT_DirValue_control = new NumericUpDown();
            this.DAT_ObjectID_column = new ComboBox();
            this.label40 = new Label();
            this.label28 = new Label();
            this.DAT_DipUp_check = new CheckBox();
            this.label27 = new Label();
            this.DAT_DipValue_control = new NumericUpDown();
            this.DAT_Dip_column = new ComboBox();
            this.label39 = new Label();
            this.DAT_Direction_column = new ComboBox();
            this.DAT_LinkedObjectID_column = new ComboBox();
            this.label29 = new Label();
            this.label38 = new Label();
            this.DAT_DegreesRadians_combo = new ComboBox();
            this.DAT_DatumLayer_combo = new ComboBox();
            this.label30 = new Label();
            this.label36 = new Label();
            this.tabPageProxyObject = new TabPage();
            this.panelProxyObject = new Panel();
            this.ProxyObject_DepthTo_method_combo = new ComboBox();
            this.ProxyObject_Depthfrom_combobox = new ComboBox();
            this.label47 = new Label();
            this.ProxyObject_ObjectID_combo = new ComboBox();
            this.label48 = new Label();
            this.ProxyObject_DepthTo_combobox = new ComboBox();
            this.ProxyObject_ParentObjectID_combo = new ComboBox();
            this.label49 = new Label();
            this.ProxyObject_LinkedLayer_combo = new ComboBox();
            this.label50 = new Label();
            this.tabPageSurfaceBlock = new TabPage();
            this.panelSurfaceBlock = new Panel();
            this.SurfaceBlock_PosY_combo = new ComboBox();
            this.SurfaceBlock_PosZ_combo = new ComboBox();
            this.label65 = new Label();
            this.label66 = new Label();
            this.SurfaceBlock_BlockX_combo = new ComboBox();
            this.label75 = new Label();
            this.label76 = new Label();
            this.SurfaceBlock_BlockY_combo = new ComboBox();
            this.SurfaceBlock_PosX_combo = new ComboBox();
            this.label77 = new Label();
            this.label78 = new Label();
            this.SurfaceBlock_BlockZ_combo = new ComboBox();
            this.tabPageSurfaceRadii = new TabPage();
            this.panelSurfaceRadii = new Panel();
            this.SurfaceRadii_PosYColumn_combo = new ComboBox();
            this.SurfaceRadii_RadiusColumn_combo = new ComboBox();
            this.label57 = new Label();
            this.label56 = new Label();
            this.SurfaceRadii_PosXColumn_combo = new ComboBox();
            this.label58 = new Label();
            this.tabPageSphericalXYZ = new TabPage();
            this.panelSphericalXYZ = new Panel();
            this.label51 = new Label();
            this.label52 = new Label();
            this.SphericalPosXColumn_combo = new ComboBox();
            this.SphericalPosZColumn_combo = new ComboBox();
            this.label55 = new Label();
            this.label45 = new Label();
            this.ProxyObject_TaggedObjectLayer_combo = new ComboBox();
            this.SphericalPosYColumn_combo = new ComboBox();
            this.label54 = new Label();
            this.label42 = new Label();
            this.ProxyObject_TaggedObjectID_combo = new ComboBox();
            this.SphericalPosObjectID_combo = new ComboBox();
            this.label43 = new Label();
            this.label44 = new Label();
            this.tabPageInlineScript = new TabPage();
            this.toolStrip3 = new ToolStrip();
            this.toolStripButton8 = new ToolStripButton();
            this.toolStripButton9 = new ToolStripDropDownButton();
            this.toolStripDropDownButton1 = new ToolStripDropDownButton();
            this.panelMain = new Panel();
            this.SyntaxEdit1 = new SyntaxEdit(this.components);
            this.panelXYZ.SuspendLayout();
            this.panelDHDD.SuspendLayout();
            this.panelPL1PL2PL3.SuspendLayout();
            this.panelCustom.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.panel7.SuspendLayout();
            this.tabPageXYZ.SuspendLayout();
            this.tabPageDHDD.SuspendLayout();
            this.tabPagePL1PL2PL3.SuspendLayout();
            this.tabPageCustom.SuspendLayout();
            this.tabPageWellCurve.SuspendLayout();
            this.panelWellCurveCustom.SuspendLayout();
            this.tabPageWellPosition.SuspendLayout();
            this.panelWellPosition.SuspendLayout();
            this.tabPageSphericalDAT.SuspendLayout();
            this.panelSphericalDAT.SuspendLayout();
            ((ISupportInitialize) this.DAT_DirValue_control).BeginInit();
            ((ISupportInitialize) this.DAT_DipValue_control).BeginInit();
            this.tabPageProxyObject.SuspendLayout();
            this.panelProxyObject.SuspendLayout();
            this.tabPageSurfaceBlock.SuspendLayout();
            this.panelSurfaceBlock.SuspendLayout();
            this.tabPageSurfaceRadii.SuspendLayout();
            this.panelSurfaceRadii.SuspendLayout();
            this.tabPageSphericalXYZ.SuspendLayout();
            this.panelSphericalXYZ.SuspendLayout();
            this.tabPageInlineScript.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 29);
            this.label1.Margin = new Padding(8, 0, 8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(261, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Geometry Generation Method";
            this.ColumnSpecType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ColumnSpecType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ColumnSpecType.FormattingEnabled = true;
            this.ColumnSpecType.Items.AddRange(new object[]
            {
                "<None>",
                "XYZ",
                "Deviation HDD",
                "Triangle XYZ",
                "Triangle XYZ with colour",
                "Object Vertex List",
                "Custom File Definition",
                "Well Curve with Custom Definition",
                "Well Geometry Deviations",
                "3D points or geometry",
                "Well geometry position (ObjectID with X,Y,Z)",
                "Spherical Data - Mode 1 - Dip, Dip Dir, Depth",
                "Proxy Object",
                "Surface Block",
                "Surface Radii with Z",
                "Spherical Data - Mode 2 - Tagged XYZ",
                "Inline Javascript"
            });
            this.ColumnSpecType.Location = new Point(293, 21);
            this.ColumnSpecType.Margin = new Padding(8, 7, 8, 7);
            this.ColumnSpecType.Name = "ColumnSpecType";
            this.ColumnSpecType.Size = new Size(1119, 39);
            this.ColumnSpecType.TabIndex = 1;
            this.ColumnSpecType.SelectedIndexChanged += this.ColumnSpecType_SelectedIndexChanged;
            this.panelXYZ.Controls.Add(this.PointZColumn_combo);
            this.panelXYZ.Controls.Add(this.label11);
            this.panelXYZ.Controls.Add(this.PointYColumn_combo);
            this.panelXYZ.Controls.Add(this.label2);
            this.panelXYZ.Controls.Add(this.PointXColumn_combo);
            this.panelXYZ.Controls.Add(this.label3);
            this.panelXYZ.Dock = DockStyle.Fill;
            this.panelXYZ.Location = new Point(8, 7);
            this.panelXYZ.Margin = new Padding(8, 7, 8, 7);
            this.panelXYZ.Name = "panelXYZ";
            this.panelXYZ.Size = new Size(1353, 1051);
            this.panelXYZ.TabIndex = 2;
            this.PointZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PointZColumn_combo.FormattingEnabled = true;
            this.PointZColumn_combo.Location = new Point(171, 134);
            this.PointZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.PointZColumn_combo.Name = "PointZColumn_combo";
            this.PointZColumn_combo.Size = new Size(1168, 39);
            this.PointZColumn_combo.TabIndex = 5;
            this.PointZColumn_combo.Tag = "columns";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(8, 141);
            this.label11.Margin = new Padding(8, 0, 8, 0);
            this.label11.Name = "label11";
            this.label11.Size = new Size(144, 32);
            this.label11.TabIndex = 4;
            this.label11.Text = "Z_Position";
            this.PointYColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PointYColumn_combo.FormattingEnabled = true;
            this.PointYColumn_combo.Location = new Point(171, 72);
            this.PointYColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.PointYColumn_combo.Name = "PointYColumn_combo";
            this.PointYColumn_combo.Size = new Size(1168, 39);
            this.PointYColumn_combo.TabIndex = 3;
            this.PointYColumn_combo.Tag = "columns";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 79);
            this.label2.Margin = new Padding(8, 0, 8, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(146, 32);
            this.label2.TabIndex = 2;
            this.label2.Text = "Y_Position";
            this.PointXColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PointXColumn_combo.FormattingEnabled = true;
            this.PointXColumn_combo.Location = new Point(171, 10);
            this.PointXColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.PointXColumn_combo.Name = "PointXColumn_combo";
            this.PointXColumn_combo.Size = new Size(1168, 39);
            this.PointXColumn_combo.TabIndex = 1;
            this.PointXColumn_combo.Tag = "columns";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 17);
            this.label3.Margin = new Padding(8, 0, 8, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(146, 32);
            this.label3.TabIndex = 0;
            this.label3.Text = "X_Position";
            this.panelDHDD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelDHDD.Controls.Add(this.LinePoint2ZColumn_combo);
            this.panelDHDD.Controls.Add(this.label6);
            this.panelDHDD.Controls.Add(this.LinePoint2YColumn_combo);
            this.panelDHDD.Controls.Add(this.label10);
            this.panelDHDD.Controls.Add(this.LinePoint2XColumn_combo);
            this.panelDHDD.Controls.Add(this.label9);
            this.panelDHDD.Controls.Add(this.LinePoint1ZColumn_combo);
            this.panelDHDD.Controls.Add(this.label8);
            this.panelDHDD.Controls.Add(this.LinePoint1YColumn_combo);
            this.panelDHDD.Controls.Add(this.label7);
            this.panelDHDD.Controls.Add(this.LinePoint1XColumn_combo);
            this.panelDHDD.Controls.Add(this.label5);
            this.panelDHDD.Location = new Point(8, 7);
            this.panelDHDD.Margin = new Padding(8, 7, 8, 7);
            this.panelDHDD.Name = "panelDHDD";
            this.panelDHDD.Size = new Size(1352, 992);
            this.panelDHDD.TabIndex = 3;
            this.LinePoint2ZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LinePoint2ZColumn_combo.FormattingEnabled = true;
            this.LinePoint2ZColumn_combo.Location = new Point(187, 336);
            this.LinePoint2ZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.LinePoint2ZColumn_combo.Name = "LinePoint2ZColumn_combo";
            this.LinePoint2ZColumn_combo.Size = new Size(1151, 39);
            this.LinePoint2ZColumn_combo.TabIndex = 11;
            this.LinePoint2ZColumn_combo.Tag = "columns";
            this.label6.AutoSize = true;
            this.label6.Location = new Point(8, 343);
            this.label6.Margin = new Padding(8, 0, 8, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(160, 32);
            this.label6.TabIndex = 10;
            this.label6.Text = "P2_Z_Position";
            this.LinePoint2YColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LinePoint2YColumn_combo.FormattingEnabled = true;
            this.LinePoint2YColumn_combo.Location = new Point(187, 274);
            this.LinePoint2YColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.LinePoint2YColumn_combo.Name = "LinePoint2YColumn_combo";
            this.LinePoint2YColumn_combo.Size = new Size(1151, 39);
            this.LinePoint2YColumn_combo.TabIndex = 9;
            this.LinePoint2YColumn_combo.Tag = "columns";
            this.label10.AutoSize = true;
            this.label10.Location = new Point(8, 281);
            this.label10.Margin = new Padding(8, 0, 8, 0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(162, 32);
            this.label10.TabIndex = 8;
            this.label10.Text = "P2_Y_Position";
            this.LinePoint2XColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LinePoint2XColumn_combo.FormattingEnabled = true;
            this.LinePoint2XColumn_combo.Location = new Point(187, 212);
            this.LinePoint2XColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.LinePoint2XColumn_combo.Name = "LinePoint2XColumn_combo";
            this.LinePoint2XColumn_combo.Size = new Size(1151, 39);
            this.LinePoint2XColumn_combo.TabIndex = 7;
            this.LinePoint2XColumn_combo.Tag = "columns";
            this.label9.AutoSize = true;
            this.label9.Location = new Point(8, 219);
            this.label9.Margin = new Padding(8, 0, 8, 0);
            this.label9.Name = "label9";
            this.label9.Size = new Size(162, 32);
            this.label9.TabIndex = 6;
            this.label9.Text = "P2_X_Position";
            this.LinePoint1ZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LinePoint1ZColumn_combo.FormattingEnabled = true;
            this.LinePoint1ZColumn_combo.Location = new Point(187, 134);
            this.LinePoint1ZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.LinePoint1ZColumn_combo.Name = "LinePoint1ZColumn_combo";
            this.LinePoint1ZColumn_combo.Size = new Size(1151, 39);
            this.LinePoint1ZColumn_combo.TabIndex = 5;
            this.LinePoint1ZColumn_combo.Tag = "columns";
            this.label8.AutoSize = true;
            this.label8.Location = new Point(8, 141);
            this.label8.Margin = new Padding(8, 0, 8, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(160, 32);
            this.label8.TabIndex = 4;
            this.label8.Text = "P1_Z_Position";
            this.LinePoint1YColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LinePoint1YColumn_combo.FormattingEnabled = true;
            this.LinePoint1YColumn_combo.Location = new Point(187, 72);
            this.LinePoint1YColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.LinePoint1YColumn_combo.Name = "LinePoint1YColumn_combo";
            this.LinePoint1YColumn_combo.Size = new Size(1151, 39);
            this.LinePoint1YColumn_combo.TabIndex = 3;
            this.LinePoint1YColumn_combo.Tag = "columns";
            this.label7.AutoSize = true;
            this.label7.Location = new Point(8, 79);
            this.label7.Margin = new Padding(8, 0, 8, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(162, 32);
            this.label7.TabIndex = 2;
            this.label7.Text = "P1_Y_Position";
            this.LinePoint1XColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LinePoint1XColumn_combo.FormattingEnabled = true;
            this.LinePoint1XColumn_combo.Location = new Point(187, 10);
            this.LinePoint1XColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.LinePoint1XColumn_combo.Name = "LinePoint1XColumn_combo";
            this.LinePoint1XColumn_combo.Size = new Size(1151, 39);
            this.LinePoint1XColumn_combo.TabIndex = 1;
            this.LinePoint1XColumn_combo.Tag = "columns";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(8, 17);
            this.label5.Margin = new Padding(8, 0, 8, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(162, 32);
            this.label5.TabIndex = 0;
            this.label5.Text = "P1_X_Position";
            this.panelPL1PL2PL3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint3ZColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label17);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint3YColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label18);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint3XColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label19);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint2ZColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label14);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint2YColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label15);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint2XColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label16);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint1ZColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label13);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint1YColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label12);
            this.panelPL1PL2PL3.Controls.Add(this.TrianglePoint1XColumn_combo);
            this.panelPL1PL2PL3.Controls.Add(this.label4);
            this.panelPL1PL2PL3.Location = new Point(0, 0);
            this.panelPL1PL2PL3.Margin = new Padding(8, 7, 8, 7);
            this.panelPL1PL2PL3.Name = "panelPL1PL2PL3";
            this.panelPL1PL2PL3.Size = new Size(1360, 1006);
            this.panelPL1PL2PL3.TabIndex = 4;
            this.TrianglePoint3ZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint3ZColumn_combo.FormattingEnabled = true;
            this.TrianglePoint3ZColumn_combo.Location = new Point(187, 539);
            this.TrianglePoint3ZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint3ZColumn_combo.Name = "TrianglePoint3ZColumn_combo";
            this.TrianglePoint3ZColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint3ZColumn_combo.TabIndex = 17;
            this.TrianglePoint3ZColumn_combo.Tag = "columns";
            this.label17.AutoSize = true;
            this.label17.Location = new Point(8, 546);
            this.label17.Margin = new Padding(8, 0, 8, 0);
            this.label17.Name = "label17";
            this.label17.Size = new Size(160, 32);
            this.label17.TabIndex = 16;
            this.label17.Text = "P3_Z_Position";
            this.TrianglePoint3YColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint3YColumn_combo.FormattingEnabled = true;
            this.TrianglePoint3YColumn_combo.Location = new Point(187, 477);
            this.TrianglePoint3YColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint3YColumn_combo.Name = "TrianglePoint3YColumn_combo";
            this.TrianglePoint3YColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint3YColumn_combo.TabIndex = 15;
            this.TrianglePoint3YColumn_combo.Tag = "columns";
            this.label18.AutoSize = true;
            this.label18.Location = new Point(8, 484);
            this.label18.Margin = new Padding(8, 0, 8, 0);
            this.label18.Name = "label18";
            this.label18.Size = new Size(162, 32);
            this.label18.TabIndex = 14;
            this.label18.Text = "P3_Y_Position";
            this.TrianglePoint3XColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint3XColumn_combo.FormattingEnabled = true;
            this.TrianglePoint3XColumn_combo.Location = new Point(187, 415);
            this.TrianglePoint3XColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint3XColumn_combo.Name = "TrianglePoint3XColumn_combo";
            this.TrianglePoint3XColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint3XColumn_combo.TabIndex = 13;
            this.TrianglePoint3XColumn_combo.Tag = "columns";
            this.label19.AutoSize = true;
            this.label19.Location = new Point(8, 422);
            this.label19.Margin = new Padding(8, 0, 8, 0);
            this.label19.Name = "label19";
            this.label19.Size = new Size(162, 32);
            this.label19.TabIndex = 12;
            this.label19.Text = "P3_X_Position";
            this.TrianglePoint2ZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint2ZColumn_combo.FormattingEnabled = true;
            this.TrianglePoint2ZColumn_combo.Location = new Point(187, 336);
            this.TrianglePoint2ZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint2ZColumn_combo.Name = "TrianglePoint2ZColumn_combo";
            this.TrianglePoint2ZColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint2ZColumn_combo.TabIndex = 11;
            this.TrianglePoint2ZColumn_combo.Tag = "columns";
            this.label14.AutoSize = true;
            this.label14.Location = new Point(8, 343);
            this.label14.Margin = new Padding(8, 0, 8, 0);
            this.label14.Name = "label14";
            this.label14.Size = new Size(160, 32);
            this.label14.TabIndex = 10;
            this.label14.Text = "P2_Z_Position";
            this.TrianglePoint2YColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint2YColumn_combo.FormattingEnabled = true;
            this.TrianglePoint2YColumn_combo.Location = new Point(187, 274);
            this.TrianglePoint2YColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint2YColumn_combo.Name = "TrianglePoint2YColumn_combo";
            this.TrianglePoint2YColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint2YColumn_combo.TabIndex = 9;
            this.TrianglePoint2YColumn_combo.Tag = "columns";
            this.label15.AutoSize = true;
            this.label15.Location = new Point(8, 281);
            this.label15.Margin = new Padding(8, 0, 8, 0);
            this.label15.Name = "label15";
            this.label15.Size = new Size(162, 32);
            this.label15.TabIndex = 8;
            this.label15.Text = "P2_Y_Position";
            this.TrianglePoint2XColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint2XColumn_combo.FormattingEnabled = true;
            this.TrianglePoint2XColumn_combo.Location = new Point(187, 212);
            this.TrianglePoint2XColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint2XColumn_combo.Name = "TrianglePoint2XColumn_combo";
            this.TrianglePoint2XColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint2XColumn_combo.TabIndex = 7;
            this.TrianglePoint2XColumn_combo.Tag = "columns";
            this.label16.AutoSize = true;
            this.label16.Location = new Point(8, 219);
            this.label16.Margin = new Padding(8, 0, 8, 0);
            this.label16.Name = "label16";
            this.label16.Size = new Size(162, 32);
            this.label16.TabIndex = 6;
            this.label16.Text = "P2_X_Position";
            this.TrianglePoint1ZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint1ZColumn_combo.FormattingEnabled = true;
            this.TrianglePoint1ZColumn_combo.Location = new Point(187, 134);
            this.TrianglePoint1ZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint1ZColumn_combo.Name = "TrianglePoint1ZColumn_combo";
            this.TrianglePoint1ZColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint1ZColumn_combo.TabIndex = 5;
            this.TrianglePoint1ZColumn_combo.Tag = "columns";
            this.label13.AutoSize = true;
            this.label13.Location = new Point(8, 141);
            this.label13.Margin = new Padding(8, 0, 8, 0);
            this.label13.Name = "label13";
            this.label13.Size = new Size(160, 32);
            this.label13.TabIndex = 4;
            this.label13.Text = "P1_Z_Position";
            this.TrianglePoint1YColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint1YColumn_combo.FormattingEnabled = true;
            this.TrianglePoint1YColumn_combo.Location = new Point(187, 72);
            this.TrianglePoint1YColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint1YColumn_combo.Name = "TrianglePoint1YColumn_combo";
            this.TrianglePoint1YColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint1YColumn_combo.TabIndex = 3;
            this.TrianglePoint1YColumn_combo.Tag = "columns";
            this.label12.AutoSize = true;
            this.label12.Location = new Point(8, 79);
            this.label12.Margin = new Padding(8, 0, 8, 0);
            this.label12.Name = "label12";
            this.label12.Size = new Size(162, 32);
            this.label12.TabIndex = 2;
            this.label12.Text = "P1_Y_Position";
            this.TrianglePoint1XColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TrianglePoint1XColumn_combo.FormattingEnabled = true;
            this.TrianglePoint1XColumn_combo.Location = new Point(187, 10);
            this.TrianglePoint1XColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.TrianglePoint1XColumn_combo.Name = "TrianglePoint1XColumn_combo";
            this.TrianglePoint1XColumn_combo.Size = new Size(1159, 39);
            this.TrianglePoint1XColumn_combo.TabIndex = 1;
            this.TrianglePoint1XColumn_combo.Tag = "columns";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 17);
            this.label4.Margin = new Padding(8, 0, 8, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(162, 32);
            this.label4.TabIndex = 0;
            this.label4.Text = "P1_X_Position";
            this.panelCustom.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelCustom.Controls.Add(this.CustomColumn_combo);
            this.panelCustom.Controls.Add(this.label37);
            this.panelCustom.Location = new Point(0, 0);
            this.panelCustom.Margin = new Padding(8, 7, 8, 7);
            this.panelCustom.Name = "panelCustom";
            this.panelCustom.Size = new Size(1360, 1006);
            this.panelCustom.TabIndex = 5;
            this.CustomColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomColumn_combo.FormattingEnabled = true;
            this.CustomColumn_combo.Location = new Point(141, 10);
            this.CustomColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.CustomColumn_combo.Name = "CustomColumn_combo";
            this.CustomColumn_combo.Size = new Size(1204, 39);
            this.CustomColumn_combo.TabIndex = 19;
            this.CustomColumn_combo.Tag = "columns";
            this.label37.AutoSize = true;
            this.label37.Location = new Point(5, 17);
            this.label37.Margin = new Padding(8, 0, 8, 0);
            this.label37.Name = "label37";
            this.label37.Size = new Size(120, 32);
            this.label37.TabIndex = 18;
            this.label37.Text = "Custom_ID";
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Controls.Add(this.tabPageXYZ);
            this.tabControl1.Controls.Add(this.tabPageDHDD);
            this.tabControl1.Controls.Add(this.tabPagePL1PL2PL3);
            this.tabControl1.Controls.Add(this.tabPageCustom);
            this.tabControl1.Controls.Add(this.tabPageWellCurve);
            this.tabControl1.Controls.Add(this.tabPageWellPosition);
            this.tabControl1.Controls.Add(this.tabPageSphericalDAT);
            this.tabControl1.Controls.Add(this.tabPageProxyObject);
            this.tabControl1.Controls.Add(this.tabPageSurfaceBlock);
            this.tabControl1.Controls.Add(this.tabPageSurfaceRadii);
            this.tabControl1.Controls.Add(this.tabPageSphericalXYZ);
            this.tabControl1.Controls.Add(this.tabPageInlineScript);
            this.tabControl1.Location = new Point(24, 79);
            this.tabControl1.Margin = new Padding(8, 7, 8, 7);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(1389, 1123);
            this.tabControl1.TabIndex = 5;
            this.tabControl1.Tag = "columns";
            this.tabPage7.Controls.Add(this.panel7);
            this.tabPage7.Location = new Point(10, 48);
            this.tabPage7.Margin = new Padding(8, 7, 8, 7);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new Size(1369, 1065);
            this.tabPage7.TabIndex = 4;
            this.tabPage7.Text = "<None>";
            this.tabPage7.UseVisualStyleBackColor = true;
            this.panel7.Controls.Add(this.label20);
            this.panel7.Dock = DockStyle.Fill;
            this.panel7.Location = new Point(0, 0);
            this.panel7.Margin = new Padding(5, 5, 5, 5);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(1369, 1065);
            this.panel7.TabIndex = 1;
            this.label20.Dock = DockStyle.Fill;
            this.label20.Location = new Point(0, 0);
            this.label20.Margin = new Padding(21, 19, 21, 19);
            this.label20.Name = "label20";
            this.label20.Size = new Size(1369, 1065);
            this.label20.TabIndex = 0;
            this.label20.Text = resources.GetString("label1.Text");
            this.tabPageXYZ.Controls.Add(this.panelXYZ);
            this.tabPageXYZ.Location = new Point(10, 48);
            this.tabPageXYZ.Margin = new Padding(8, 7, 8, 7);
            this.tabPageXYZ.Name = "tabPageXYZ";
            this.tabPageXYZ.Padding = new Padding(8, 7, 8, 7);
            this.tabPageXYZ.Size = new Size(1369, 1065);
            this.tabPageXYZ.TabIndex = 0;
            this.tabPageXYZ.Text = "Point X,Y,Z";
            this.tabPageXYZ.UseVisualStyleBackColor = true;
            this.tabPageDHDD.Controls.Add(this.panelDHDD);
            this.tabPageDHDD.Location = new Point(10, 48);
            this.tabPageDHDD.Margin = new Padding(8, 7, 8, 7);
            this.tabPageDHDD.Name = "tabPageDHDD";
            this.tabPageDHDD.Padding = new Padding(8, 7, 8, 7);
            this.tabPageDHDD.Size = new Size(1369, 1065);
            this.tabPageDHDD.TabIndex = 1;
            this.tabPageDHDD.Text = "Deviation HDD";
            this.tabPageDHDD.UseVisualStyleBackColor = true;
            this.tabPagePL1PL2PL3.Controls.Add(this.panelPL1PL2PL3);
            this.tabPagePL1PL2PL3.Location = new Point(10, 48);
            this.tabPagePL1PL2PL3.Margin = new Padding(8, 7, 8, 7);
            this.tabPagePL1PL2PL3.Name = "tabPagePL1PL2PL3";
            this.tabPagePL1PL2PL3.Size = new Size(1369, 1065);
            this.tabPagePL1PL2PL3.TabIndex = 2;
            this.tabPagePL1PL2PL3.Text = "Triangle XYZ";
            this.tabPagePL1PL2PL3.UseVisualStyleBackColor = true;
            this.tabPageCustom.Controls.Add(this.panelCustom);
            this.tabPageCustom.Location = new Point(10, 48);
            this.tabPageCustom.Margin = new Padding(8, 7, 8, 7);
            this.tabPageCustom.Name = "tabPageCustom";
            this.tabPageCustom.Size = new Size(1369, 1065);
            this.tabPageCustom.TabIndex = 3;
            this.tabPageCustom.Text = "Custom";
            this.tabPageCustom.UseVisualStyleBackColor = true;
            this.tabPageWellCurve.Controls.Add(this.panelWellCurveCustom);
            this.tabPageWellCurve.Location = new Point(10, 48);
            this.tabPageWellCurve.Margin = new Padding(8, 7, 8, 7);
            this.tabPageWellCurve.Name = "tabPageWellCurve";
            this.tabPageWellCurve.Padding = new Padding(8, 7, 8, 7);
            this.tabPageWellCurve.Size = new Size(1369, 1065);
            this.tabPageWellCurve.TabIndex = 5;
            this.tabPageWellCurve.Text = "Well Curve with Custom Definition";
            this.tabPageWellCurve.UseVisualStyleBackColor = true;
            this.panelWellCurveCustom.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelWellCurveCustom.Controls.Add(this.WellCurveCustomColumn_combo);
            this.panelWellCurveCustom.Controls.Add(this.label21);
            this.panelWellCurveCustom.Location = new Point(8, 7);
            this.panelWellCurveCustom.Margin = new Padding(8, 7, 8, 7);
            this.panelWellCurveCustom.Name = "panelWellCurveCustom";
            this.panelWellCurveCustom.Size = new Size(1344, 992);
            this.panelWellCurveCustom.TabIndex = 22;
            this.WellCurveCustomColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.WellCurveCustomColumn_combo.FormattingEnabled = true;
            this.WellCurveCustomColumn_combo.Location = new Point(128, 7);
            this.WellCurveCustomColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.WellCurveCustomColumn_combo.Name = "WellCurveCustomColumn_combo";
            this.WellCurveCustomColumn_combo.Size = new Size(1201, 39);
            this.WellCurveCustomColumn_combo.TabIndex = 21;
            this.WellCurveCustomColumn_combo.Tag = "columns";
            this.label21.AutoSize = true;
            this.label21.Location = new Point(-3, 14);
            this.label21.Margin = new Padding(8, 0, 8, 0);
            this.label21.Name = "label21";
            this.label21.Size = new Size(120, 32);
            this.label21.TabIndex = 20;
            this.label21.Text = "Custom_ID";
            this.tabPageWellPosition.Controls.Add(this.panelWellPosition);
            this.tabPageWellPosition.Location = new Point(10, 48);
            this.tabPageWellPosition.Margin = new Padding(8, 7, 8, 7);
            this.tabPageWellPosition.Name = "tabPageWellPosition";
            this.tabPageWellPosition.Padding = new Padding(8, 7, 8, 7);
            this.tabPageWellPosition.Size = new Size(1369, 1065);
            this.tabPageWellPosition.TabIndex = 6;
            this.tabPageWellPosition.Text = "Well Geometry Deviations";
            this.tabPageWellPosition.UseVisualStyleBackColor = true;
            this.panelWellPosition.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelWellPosition.Controls.Add(this.WellPosXColumn_combo);
            this.panelWellPosition.Controls.Add(this.WellPosObjectIDColumn_combo);
            this.panelWellPosition.Controls.Add(this.label23);
            this.panelWellPosition.Controls.Add(this.label22);
            this.panelWellPosition.Controls.Add(this.label24);
            this.panelWellPosition.Controls.Add(this.WellPosZColumn_combo);
            this.panelWellPosition.Controls.Add(this.WellPosYColumn_combo);
            this.panelWellPosition.Controls.Add(this.label25);
            this.panelWellPosition.Location = new Point(8, 7);
            this.panelWellPosition.Margin = new Padding(8, 7, 8, 7);
            this.panelWellPosition.Name = "panelWellPosition";
            this.panelWellPosition.Size = new Size(1352, 992);
            this.panelWellPosition.TabIndex = 22;
            this.WellPosXColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.WellPosXColumn_combo.FormattingEnabled = true;
            this.WellPosXColumn_combo.Location = new Point(179, 83);
            this.WellPosXColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.WellPosXColumn_combo.Name = "WellPosXColumn_combo";
            this.WellPosXColumn_combo.Size = new Size(1164, 39);
            this.WellPosXColumn_combo.TabIndex = 7;
            this.WellPosXColumn_combo.Tag = "columns";
            this.WellPosObjectIDColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.WellPosObjectIDColumn_combo.FormattingEnabled = true;
            this.WellPosObjectIDColumn_combo.Location = new Point(179, 2);
            this.WellPosObjectIDColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.WellPosObjectIDColumn_combo.Name = "WellPosObjectIDColumn_combo";
            this.WellPosObjectIDColumn_combo.Size = new Size(1164, 39);
            this.WellPosObjectIDColumn_combo.TabIndex = 21;
            this.WellPosObjectIDColumn_combo.Tag = "columns";
            this.label23.AutoSize = true;
            this.label23.Location = new Point(16, 91);
            this.label23.Margin = new Padding(8, 0, 8, 0);
            this.label23.Name = "label23";
            this.label23.Size = new Size(146, 32);
            this.label23.TabIndex = 6;
            this.label23.Text = "X_Position";
            this.label22.AutoSize = true;
            this.label22.Location = new Point(5, 10);
            this.label22.Margin = new Padding(8, 0, 8, 0);
            this.label22.Name = "label22";
            this.label22.Size = new Size(154, 32);
            this.label22.TabIndex = 20;
            this.label22.Text = "LinkedObjectID";
            this.label24.AutoSize = true;
            this.label24.Location = new Point(16, 153);
            this.label24.Margin = new Padding(8, 0, 8, 0);
            this.label24.Name = "label24";
            this.label24.Size = new Size(146, 32);
            this.label24.TabIndex = 8;
            this.label24.Text = "Y_Position";
            this.WellPosZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.WellPosZColumn_combo.FormattingEnabled = true;
            this.WellPosZColumn_combo.Location = new Point(179, 207);
            this.WellPosZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.WellPosZColumn_combo.Name = "WellPosZColumn_combo";
            this.WellPosZColumn_combo.Size = new Size(1164, 39);
            this.WellPosZColumn_combo.TabIndex = 11;
            this.WellPosZColumn_combo.Tag = "columns";
            this.WellPosYColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.WellPosYColumn_combo.FormattingEnabled = true;
            this.WellPosYColumn_combo.Location = new Point(179, 145);
            this.WellPosYColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.WellPosYColumn_combo.Name = "WellPosYColumn_combo";
            this.WellPosYColumn_combo.Size = new Size(1164, 39);
            this.WellPosYColumn_combo.TabIndex = 9;
            this.WellPosYColumn_combo.Tag = "columns";
            this.label25.AutoSize = true;
            this.label25.Location = new Point(16, 215);
            this.label25.Margin = new Padding(8, 0, 8, 0);
            this.label25.Name = "label25";
            this.label25.Size = new Size(144, 32);
            this.label25.TabIndex = 10;
            this.label25.Text = "Z_Position";
            this.tabPageSphericalDAT.Controls.Add(this.panelSphericalDAT);
            this.tabPageSphericalDAT.Location = new Point(10, 48);
            this.tabPageSphericalDAT.Margin = new Padding(8, 7, 8, 7);
            this.tabPageSphericalDAT.Name = "tabPageSphericalDAT";
            this.tabPageSphericalDAT.Padding = new Padding(8, 7, 8, 7);
            this.tabPageSphericalDAT.Size = new Size(1369, 1065);
            this.tabPageSphericalDAT.TabIndex = 7;
            this.tabPageSphericalDAT.Text = "Spherical Data - Mode 1 - Dip, Dip Dir, Depth";
            this.tabPageSphericalDAT.UseVisualStyleBackColor = true;
            this.panelSphericalDAT.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelSphericalDAT.Controls.Add(this.DAT_Depth_column);
            this.panelSphericalDAT.Controls.Add(this.DAT_DirClockwise_check);
            this.panelSphericalDAT.Controls.Add(this.label26);
            this.panelSphericalDAT.Controls.Add(this.DAT_DirValue_control);
            this.panelSphericalDAT.Controls.Add(this.DAT_ObjectID_column);
            this.panelSphericalDAT.Controls.Add(this.label40);
            this.panelSphericalDAT.Controls.Add(this.label28);
            this.panelSphericalDAT.Controls.Add(this.DAT_DipUp_check);
            this.panelSphericalDAT.Controls.Add(this.label27);
            this.panelSphericalDAT.Controls.Add(this.DAT_DipValue_control);
            this.panelSphericalDAT.Controls.Add(this.DAT_Dip_column);
            this.panelSphericalDAT.Controls.Add(this.label39);
            this.panelSphericalDAT.Controls.Add(this.DAT_Direction_column);
            this.panelSphericalDAT.Controls.Add(this.DAT_LinkedObjectID_column);
            this.panelSphericalDAT.Controls.Add(this.label29);
            this.panelSphericalDAT.Controls.Add(this.label38);
            this.panelSphericalDAT.Controls.Add(this.DAT_DegreesRadians_combo);
            this.panelSphericalDAT.Controls.Add(this.DAT_DatumLayer_combo);
            this.panelSphericalDAT.Controls.Add(this.label30);
            this.panelSphericalDAT.Controls.Add(this.label36);
            this.panelSphericalDAT.Location = new Point(8, 7);
            this.panelSphericalDAT.Margin = new Padding(8, 7, 8, 7);
            this.panelSphericalDAT.Name = "panelSphericalDAT";
            this.panelSphericalDAT.Size = new Size(1344, 992);
            this.panelSphericalDAT.TabIndex = 48;
            this.DAT_Depth_column.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DAT_Depth_column.FormattingEnabled = true;
            this.DAT_Depth_column.Location = new Point(277, 107);
            this.DAT_Depth_column.Margin = new Padding(8, 7, 8, 7);
            this.DAT_Depth_column.Name = "DAT_Depth_column";
            this.DAT_Depth_column.Size = new Size(1057, 39);
            this.DAT_Depth_column.TabIndex = 31;
            this.DAT_Depth_column.Tag = "columns";
            this.DAT_DirClockwise_check.AutoSize = true;
            this.DAT_DirClockwise_check.Location = new Point(701, 398);
            this.DAT_DirClockwise_check.Margin = new Padding(8, 7, 8, 7);
            this.DAT_DirClockwise_check.Name = "DAT_DirClockwise_check";
            this.DAT_DirClockwise_check.Size = new Size(180, 36);
            this.DAT_DirClockwise_check.TabIndex = 47;
            this.DAT_DirClockwise_check.Text = "Clockwise (+ve)";
            this.DAT_DirClockwise_check.UseVisualStyleBackColor = true;
            this.label26.AutoSize = true;
            this.label26.Location = new Point(19, 26);
            this.label26.Margin = new Padding(8, 0, 8, 0);
            this.label26.Name = "label26";
            this.label26.Size = new Size(154, 32);
            this.label26.TabIndex = 28;
            this.label26.Text = "LinkedObjectID";
            this.DAT_DirValue_control.Location = new Point(453, 391);
            this.DAT_DirValue_control.Margin = new Padding(8, 7, 8, 7);
            this.DAT_DirValue_control.Maximum = new decimal(new int[]
            {
                360,
                0,
                0,
                0
            });
            this.DAT_DirValue_control.Minimum = new decimal(new int[]
            {
                360,
                0,
                0,
                -2147483648
            });
            this.DAT_DirValue_control.Name = "DAT_DirValue_control";
            this.DAT_DirValue_control.Size = new Size(232, 38);
            this.DAT_DirValue_control.TabIndex = 46;
            this.DAT_ObjectID_column.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DAT_ObjectID_column.FormattingEnabled = true;
            this.DAT_ObjectID_column.Location = new Point(192, 19);
            this.DAT_ObjectID_column.Margin = new Padding(8, 7, 8, 7);
            this.DAT_ObjectID_column.Name = "DAT_ObjectID_column";
            this.DAT_ObjectID_column.Size = new Size(1143, 39);
            this.DAT_ObjectID_column.TabIndex = 29;
            this.DAT_ObjectID_column.Tag = "columns";
            this.label40.AutoSize = true;
            this.label40.Location = new Point(40, 396);
            this.label40.Margin = new Padding(8, 0, 8, 0);
            this.label40.Name = "label40";
            this.label40.Size = new Size(387, 32);
            this.label40.TabIndex = 45;
            this.label40.Text = "Direction constant (or optional column)";
            this.label28.AutoSize = true;
            this.label28.Location = new Point(37, 114);
            this.label28.Margin = new Padding(8, 0, 8, 0);
            this.label28.Name = "label28";
            this.label28.Size = new Size(203, 32);
            this.label28.TabIndex = 30;
            this.label28.Text = "Depth_Below_Datum";
            this.DAT_DipUp_check.AutoSize = true;
            this.DAT_DipUp_check.Location = new Point(653, 262);
            this.DAT_DipUp_check.Margin = new Padding(8, 7, 8, 7);
            this.DAT_DipUp_check.Name = "DAT_DipUp_check";
            this.DAT_DipUp_check.Size = new Size(213, 36);
            this.DAT_DipUp_check.TabIndex = 44;
            this.DAT_DipUp_check.Text = "Increases Upwards";
            this.DAT_DipUp_check.UseVisualStyleBackColor = true;
            this.label27.AutoSize = true;
            this.label27.Location = new Point(40, 334);
            this.label27.Margin = new Padding(8, 0, 8, 0);
            this.label27.Name = "label27";
            this.label27.Size = new Size(240, 32);
            this.label27.TabIndex = 34;
            this.label27.Text = "Direction_From_North";
            this.DAT_DipValue_control.Location = new Point(371, 260);
            this.DAT_DipValue_control.Margin = new Padding(8, 7, 8, 7);
            this.DAT_DipValue_control.Maximum = new decimal(new int[]
            {
                90,
                0,
                0,
                0
            });
            this.DAT_DipValue_control.Minimum = new decimal(new int[]
            {
                90,
                0,
                0,
                -2147483648
            });
            this.DAT_DipValue_control.Name = "DAT_DipValue_control";
            this.DAT_DipValue_control.Size = new Size(232, 38);
            this.DAT_DipValue_control.TabIndex = 43;
            this.DAT_Dip_column.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DAT_Dip_column.FormattingEnabled = true;
            this.DAT_Dip_column.Location = new Point(280, 179);
            this.DAT_Dip_column.Margin = new Padding(8, 7, 8, 7);
            this.DAT_Dip_column.Name = "DAT_Dip_column";
            this.DAT_Dip_column.Size = new Size(1055, 39);
            this.DAT_Dip_column.TabIndex = 33;
            this.DAT_Dip_column.Tag = "columns";
            this.label39.AutoSize = true;
            this.label39.Location = new Point(40, 265);
            this.label39.Margin = new Padding(8, 0, 8, 0);
            this.label39.Name = "label39";
            this.label39.Size = new Size(313, 32);
            this.label39.TabIndex = 42;
            this.label39.Text = "Dip constant (or optional column)";
            this.DAT_Direction_column.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DAT_Direction_column.FormattingEnabled = true;
            this.DAT_Direction_column.Location = new Point(285, 327);
            this.DAT_Direction_column.Margin = new Padding(8, 7, 8, 7);
            this.DAT_Direction_column.Name = "DAT_Direction_column";
            this.DAT_Direction_column.Size = new Size(1049, 39);
            this.DAT_Direction_column.TabIndex = 35;
            this.DAT_Direction_column.Tag = "columns";
            this.DAT_LinkedObjectID_column.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DAT_LinkedObjectID_column.FormattingEnabled = true;
            this.DAT_LinkedObjectID_column.Location = new Point(208, 608);
            this.DAT_LinkedObjectID_column.Margin = new Padding(8, 7, 8, 7);
            this.DAT_LinkedObjectID_column.Name = "DAT_LinkedObjectID_column";
            this.DAT_LinkedObjectID_column.Size = new Size(1127, 39);
            this.DAT_LinkedObjectID_column.TabIndex = 41;
            this.DAT_LinkedObjectID_column.Tag = "";
            this.label29.AutoSize = true;
            this.label29.Location = new Point(40, 186);
            this.label29.Margin = new Padding(8, 0, 8, 0);
            this.label29.Name = "label29";
            this.label29.Size = new Size(170, 32);
            this.label29.TabIndex = 32;
            this.label29.Text = "Dip_Below_North";
            this.label38.AutoSize = true;
            this.label38.Location = new Point(19, 615);
            this.label38.Margin = new Padding(8, 0, 8, 0);
            this.label38.Name = "label38";
            this.label38.Size = new Size(154, 32);
            this.label38.TabIndex = 40;
            this.label38.Text = "LinkedObjectID";
            this.DAT_DegreesRadians_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DAT_DegreesRadians_combo.FormattingEnabled = true;
            this.DAT_DegreesRadians_combo.Items.AddRange(new object[]
            {
                "Degrees",
                "Radians"
            });
            this.DAT_DegreesRadians_combo.Location = new Point(285, 453);
            this.DAT_DegreesRadians_combo.Margin = new Padding(8, 7, 8, 7);
            this.DAT_DegreesRadians_combo.Name = "DAT_DegreesRadians_combo";
            this.DAT_DegreesRadians_combo.Size = new Size(316, 39);
            this.DAT_DegreesRadians_combo.TabIndex = 36;
            this.DAT_DatumLayer_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DAT_DatumLayer_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DAT_DatumLayer_combo.FormattingEnabled = true;
            this.DAT_DatumLayer_combo.Location = new Point(208, 544);
            this.DAT_DatumLayer_combo.Margin = new Padding(8, 7, 8, 7);
            this.DAT_DatumLayer_combo.Name = "DAT_DatumLayer_combo";
            this.DAT_DatumLayer_combo.Size = new Size(1127, 39);
            this.DAT_DatumLayer_combo.TabIndex = 39;
            this.DAT_DatumLayer_combo.Tag = "layers";
            this.DAT_DatumLayer_combo.SelectedIndexChanged += this.DAT_DatumLayer_combo_change;
            this.label30.AutoSize = true;
            this.label30.Location = new Point(37, 460);
            this.label30.Margin = new Padding(8, 0, 8, 0);
            this.label30.Name = "label30";
            this.label30.Size = new Size(193, 32);
            this.label30.TabIndex = 37;
            this.label30.Text = "DegreesRadians";
            this.label36.AutoSize = true;
            this.label36.Location = new Point(19, 551);
            this.label36.Margin = new Padding(8, 0, 8, 0);
            this.label36.Name = "label36";
            this.label36.Size = new Size(175, 32);
            this.label36.TabIndex = 38;
            this.label36.Text = "Datum_Layer";
            this.tabPageProxyObject.Controls.Add(this.panelProxyObject);
            this.tabPageProxyObject.Location = new Point(10, 48);
            this.tabPageProxyObject.Margin = new Padding(8, 7, 8, 7);
            this.tabPageProxyObject.Name = "tabPageProxyObject";
            this.tabPageProxyObject.Padding = new Padding(8, 7, 8, 7);
            this.tabPageProxyObject.Size = new Size(1369, 1065);
            this.tabPageProxyObject.TabIndex = 8;
            this.tabPageProxyObject.Text = "Proxy Object";
            this.tabPageProxyObject.UseVisualStyleBackColor = true;
            this.panelProxyObject.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelProxyObject.Controls.Add(this.ProxyObject_DepthTo_method_combo);
            this.panelProxyObject.Controls.Add(this.ProxyObject_Depthfrom_combobox);
            this.panelProxyObject.Controls.Add(this.label47);
            this.panelProxyObject.Controls.Add(this.ProxyObject_ObjectID_combo);
            this.panelProxyObject.Controls.Add(this.label48);
            this.panelProxyObject.Controls.Add(this.ProxyObject_DepthTo_combobox);
            this.panelProxyObject.Controls.Add(this.ProxyObject_ParentObjectID_combo);
            this.panelProxyObject.Controls.Add(this.label49);
            this.panelProxyObject.Controls.Add(this.ProxyObject_LinkedLayer_combo);
            this.panelProxyObject.Controls.Add(this.label50);
            this.panelProxyObject.Location = new Point(8, 7);
            this.panelProxyObject.Margin = new Padding(8, 7, 8, 7);
            this.panelProxyObject.Name = "panelProxyObject";
            this.panelProxyObject.Size = new Size(1344, 992);
            this.panelProxyObject.TabIndex = 49;
            this.ProxyObject_DepthTo_method_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ProxyObject_DepthTo_method_combo.FormattingEnabled = true;
            this.ProxyObject_DepthTo_method_combo.Items.AddRange(new object[]
            {
                "Specified",
                "Calculated by distance"
            });
            this.ProxyObject_DepthTo_method_combo.Location = new Point(27, 179);
            this.ProxyObject_DepthTo_method_combo.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_DepthTo_method_combo.Name = "ProxyObject_DepthTo_method_combo";
            this.ProxyObject_DepthTo_method_combo.Size = new Size(233, 39);
            this.ProxyObject_DepthTo_method_combo.TabIndex = 42;
            this.ProxyObject_Depthfrom_combobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_Depthfrom_combobox.FormattingEnabled = true;
            this.ProxyObject_Depthfrom_combobox.Location = new Point(304, 107);
            this.ProxyObject_Depthfrom_combobox.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_Depthfrom_combobox.Name = "ProxyObject_Depthfrom_combobox";
            this.ProxyObject_Depthfrom_combobox.Size = new Size(1031, 39);
            this.ProxyObject_Depthfrom_combobox.TabIndex = 31;
            this.ProxyObject_Depthfrom_combobox.Tag = "columns";
            this.label47.AutoSize = true;
            this.label47.Location = new Point(19, 26);
            this.label47.Margin = new Padding(8, 0, 8, 0);
            this.label47.Name = "label47";
            this.label47.Size = new Size(154, 32);
            this.label47.TabIndex = 28;
            this.label47.Text = "LinkedObjectID";
            this.ProxyObject_ObjectID_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_ObjectID_combo.FormattingEnabled = true;
            this.ProxyObject_ObjectID_combo.Location = new Point(192, 19);
            this.ProxyObject_ObjectID_combo.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_ObjectID_combo.Name = "ProxyObject_ObjectID_combo";
            this.ProxyObject_ObjectID_combo.Size = new Size(1143, 39);
            this.ProxyObject_ObjectID_combo.TabIndex = 29;
            this.ProxyObject_ObjectID_combo.Tag = "columns";
            this.label48.AutoSize = true;
            this.label48.Location = new Point(19, 112);
            this.label48.Margin = new Padding(8, 0, 8, 0);
            this.label48.Name = "label48";
            this.label48.Size = new Size(203, 32);
            this.label48.TabIndex = 30;
            this.label48.Text = "Depth_Below_Datum";
            this.ProxyObject_DepthTo_combobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_DepthTo_combobox.FormattingEnabled = true;
            this.ProxyObject_DepthTo_combobox.Location = new Point(304, 179);
            this.ProxyObject_DepthTo_combobox.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_DepthTo_combobox.Name = "ProxyObject_DepthTo_combobox";
            this.ProxyObject_DepthTo_combobox.Size = new Size(1031, 39);
            this.ProxyObject_DepthTo_combobox.TabIndex = 33;
            this.ProxyObject_DepthTo_combobox.Tag = "columns";
            this.ProxyObject_ParentObjectID_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_ParentObjectID_combo.FormattingEnabled = true;
            this.ProxyObject_ParentObjectID_combo.Location = new Point(224, 334);
            this.ProxyObject_ParentObjectID_combo.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_ParentObjectID_combo.Name = "ProxyObject_ParentObjectID_combo";
            this.ProxyObject_ParentObjectID_combo.Size = new Size(1111, 39);
            this.ProxyObject_ParentObjectID_combo.TabIndex = 41;
            this.ProxyObject_ParentObjectID_combo.Tag = "";
            this.label49.AutoSize = true;
            this.label49.Location = new Point(19, 341);
            this.label49.Margin = new Padding(8, 0, 8, 0);
            this.label49.Name = "label49";
            this.label49.Size = new Size(154, 32);
            this.label49.TabIndex = 40;
            this.label49.Text = "LinkedObjectID";
            this.ProxyObject_LinkedLayer_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_LinkedLayer_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ProxyObject_LinkedLayer_combo.FormattingEnabled = true;
            this.ProxyObject_LinkedLayer_combo.Location = new Point(224, 269);
            this.ProxyObject_LinkedLayer_combo.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_LinkedLayer_combo.Name = "ProxyObject_LinkedLayer_combo";
            this.ProxyObject_LinkedLayer_combo.Size = new Size(1111, 39);
            this.ProxyObject_LinkedLayer_combo.TabIndex = 39;
            this.ProxyObject_LinkedLayer_combo.Tag = "layers";
            this.ProxyObject_LinkedLayer_combo.SelectedIndexChanged += this.ProxyObject_LinkedLayer_combo_changed;
            this.label50.AutoSize = true;
            this.label50.Location = new Point(19, 277);
            this.label50.Margin = new Padding(8, 0, 8, 0);
            this.label50.Name = "label50";
            this.label50.Size = new Size(185, 32);
            this.label50.TabIndex = 38;
            this.label50.Text = "Datum_or_Layer";
            this.tabPageSurfaceBlock.Controls.Add(this.panelSurfaceBlock);
            this.tabPageSurfaceBlock.Location = new Point(10, 48);
            this.tabPageSurfaceBlock.Margin = new Padding(8, 7, 8, 7);
            this.tabPageSurfaceBlock.Name = "tabPageSurfaceBlock";
            this.tabPageSurfaceBlock.Padding = new Padding(8, 7, 8, 7);
            this.tabPageSurfaceBlock.Size = new Size(1369, 1065);
            this.tabPageSurfaceBlock.TabIndex = 9;
            this.tabPageSurfaceBlock.Text = "Surface Block";
            this.tabPageSurfaceBlock.UseVisualStyleBackColor = true;
            this.panelSurfaceBlock.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelSurfaceBlock.Controls.Add(this.SurfaceBlock_PosY_combo);
            this.panelSurfaceBlock.Controls.Add(this.SurfaceBlock_PosZ_combo);
            this.panelSurfaceBlock.Controls.Add(this.label65);
            this.panelSurfaceBlock.Controls.Add(this.label66);
            this.panelSurfaceBlock.Controls.Add(this.SurfaceBlock_BlockX_combo);
            this.panelSurfaceBlock.Controls.Add(this.label75);
            this.panelSurfaceBlock.Controls.Add(this.label76);
            this.panelSurfaceBlock.Controls.Add(this.SurfaceBlock_BlockY_combo);
            this.panelSurfaceBlock.Controls.Add(this.SurfaceBlock_PosX_combo);
            this.panelSurfaceBlock.Controls.Add(this.label77);
            this.panelSurfaceBlock.Controls.Add(this.label78);
            this.panelSurfaceBlock.Controls.Add(this.SurfaceBlock_BlockZ_combo);
            this.panelSurfaceBlock.Location = new Point(8, 7);
            this.panelSurfaceBlock.Margin = new Padding(8, 7, 8, 7);
            this.panelSurfaceBlock.Name = "panelSurfaceBlock";
            this.panelSurfaceBlock.Size = new Size(1344, 992);
            this.panelSurfaceBlock.TabIndex = 18;
            this.SurfaceBlock_PosY_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceBlock_PosY_combo.FormattingEnabled = true;
            this.SurfaceBlock_PosY_combo.Location = new Point(293, 72);
            this.SurfaceBlock_PosY_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceBlock_PosY_combo.Name = "SurfaceBlock_PosY_combo";
            this.SurfaceBlock_PosY_combo.Size = new Size(1041, 39);
            this.SurfaceBlock_PosY_combo.TabIndex = 15;
            this.SurfaceBlock_PosY_combo.Tag = "columns";
            this.SurfaceBlock_PosZ_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceBlock_PosZ_combo.FormattingEnabled = true;
            this.SurfaceBlock_PosZ_combo.Location = new Point(293, 134);
            this.SurfaceBlock_PosZ_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceBlock_PosZ_combo.Name = "SurfaceBlock_PosZ_combo";
            this.SurfaceBlock_PosZ_combo.Size = new Size(1041, 39);
            this.SurfaceBlock_PosZ_combo.TabIndex = 17;
            this.SurfaceBlock_PosZ_combo.Tag = "columns";
            this.label65.AutoSize = true;
            this.label65.Location = new Point(19, 212);
            this.label65.Margin = new Padding(8, 0, 8, 0);
            this.label65.Name = "label65";
            this.label65.Size = new Size(209, 32);
            this.label65.TabIndex = 6;
            this.label65.Text = "Object_ID_Column";
            this.label66.AutoSize = true;
            this.label66.Location = new Point(19, 141);
            this.label66.Margin = new Padding(8, 0, 8, 0);
            this.label66.Name = "label66";
            this.label66.Size = new Size(236, 32);
            this.label66.TabIndex = 16;
            this.label66.Text = "Column";
            this.SurfaceBlock_BlockX_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceBlock_BlockX_combo.FormattingEnabled = true;
            this.SurfaceBlock_BlockX_combo.Location = new Point(293, 205);
            this.SurfaceBlock_BlockX_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceBlock_BlockX_combo.Name = "SurfaceBlock_BlockX_combo";
            this.SurfaceBlock_BlockX_combo.Size = new Size(1041, 39);
            this.SurfaceBlock_BlockX_combo.TabIndex = 7;
            this.SurfaceBlock_BlockX_combo.Tag = "columns";
            this.label75.AutoSize = true;
            this.label75.Location = new Point(19, 274);
            this.label75.Margin = new Padding(8, 0, 8, 0);
            this.label75.Name = "label75";
            this.label75.Size = new Size(209, 32);
            this.label75.TabIndex = 8;
            this.label75.Text = "Shape_ID_Column";
            this.label76.AutoSize = true;
            this.label76.Location = new Point(19, 79);
            this.label76.Margin = new Padding(8, 0, 8, 0);
            this.label76.Name = "label76";
            this.label76.Size = new Size(238, 32);
            this.label76.TabIndex = 14;
            this.label76.Text = "Colour_ID_Column (optional)";
            this.SurfaceBlock_BlockY_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceBlock_BlockY_combo.FormattingEnabled = true;
            this.SurfaceBlock_BlockY_combo.Location = new Point(293, 267);
            this.SurfaceBlock_BlockY_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceBlock_BlockY_combo.Name = "SurfaceBlock_BlockY_combo";
            this.SurfaceBlock_BlockY_combo.Size = new Size(1041, 39);
            this.SurfaceBlock_BlockY_combo.TabIndex = 9;
            this.SurfaceBlock_BlockY_combo.Tag = "columns";
            this.SurfaceBlock_PosX_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceBlock_PosX_combo.FormattingEnabled = true;
            this.SurfaceBlock_PosX_combo.Location = new Point(293, 10);
            this.SurfaceBlock_PosX_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceBlock_PosX_combo.Name = "SurfaceBlock_PosX_combo";
            this.SurfaceBlock_PosX_combo.Size = new Size(1041, 39);
            this.SurfaceBlock_PosX_combo.TabIndex = 13;
            this.SurfaceBlock_PosX_combo.Tag = "columns";
            this.label77.AutoSize = true;
            this.label77.Location = new Point(19, 336);
            this.label77.Margin = new Padding(8, 0, 8, 0);
            this.label77.Name = "label77";
            this.label77.Size = new Size(207, 32);
            this.label77.TabIndex = 10;
            this.label77.Text = "Sequence_Column";
            this.label78.AutoSize = true;
            this.label78.Location = new Point(19, 17);
            this.label78.Margin = new Padding(8, 0, 8, 0);
            this.label78.Name = "label78";
            this.label78.Size = new Size(238, 32);
            this.label78.TabIndex = 12;
            this.label78.Text = "ObjectID_Column (optional)";
            this.SurfaceBlock_BlockZ_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceBlock_BlockZ_combo.FormattingEnabled = true;
            this.SurfaceBlock_BlockZ_combo.Location = new Point(293, 329);
            this.SurfaceBlock_BlockZ_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceBlock_BlockZ_combo.Name = "SurfaceBlock_BlockZ_combo";
            this.SurfaceBlock_BlockZ_combo.Size = new Size(1041, 39);
            this.SurfaceBlock_BlockZ_combo.TabIndex = 11;
            this.SurfaceBlock_BlockZ_combo.Tag = "columns";
            this.tabPageSurfaceRadii.Controls.Add(this.panelSurfaceRadii);
            this.tabPageSurfaceRadii.Location = new Point(10, 48);
            this.tabPageSurfaceRadii.Margin = new Padding(8, 7, 8, 7);
            this.tabPageSurfaceRadii.Name = "tabPageSurfaceRadii";
            this.tabPageSurfaceRadii.Padding = new Padding(8, 7, 8, 7);
            this.tabPageSurfaceRadii.Size = new Size(1369, 1065);
            this.tabPageSurfaceRadii.TabIndex = 10;
            this.tabPageSurfaceRadii.Text = "Surface Radii with Z";
            this.tabPageSurfaceRadii.UseVisualStyleBackColor = true;
            this.panelSurfaceRadii.Controls.Add(this.SurfaceRadii_PosYColumn_combo);
            this.panelSurfaceRadii.Controls.Add(this.SurfaceRadii_RadiusColumn_combo);
            this.panelSurfaceRadii.Controls.Add(this.label57);
            this.panelSurfaceRadii.Controls.Add(this.label56);
            this.panelSurfaceRadii.Controls.Add(this.SurfaceRadii_PosXColumn_combo);
            this.panelSurfaceRadii.Controls.Add(this.label58);
            this.panelSurfaceRadii.Dock = DockStyle.Fill;
            this.panelSurfaceRadii.Location = new Point(8, 7);
            this.panelSurfaceRadii.Margin = new Padding(8, 7, 8, 7);
            this.panelSurfaceRadii.Name = "panelSurfaceRadii";
            this.panelSurfaceRadii.Size = new Size(1353, 1051);
            this.panelSurfaceRadii.TabIndex = 12;
            this.SurfaceRadii_PosYColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceRadii_PosYColumn_combo.FormattingEnabled = true;
            this.SurfaceRadii_PosYColumn_combo.Location = new Point(181, 76);
            this.SurfaceRadii_PosYColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceRadii_PosYColumn_combo.Name = "SurfaceRadii_PosYColumn_combo";
            this.SurfaceRadii_PosYColumn_combo.Size = new Size(1162, 39);
            this.SurfaceRadii_PosYColumn_combo.TabIndex = 9;
            this.SurfaceRadii_PosYColumn_combo.Tag = "columns";
            this.SurfaceRadii_RadiusColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceRadii_RadiusColumn_combo.FormattingEnabled = true;
            this.SurfaceRadii_RadiusColumn_combo.Location = new Point(181, 138);
            this.SurfaceRadii_RadiusColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceRadii_RadiusColumn_combo.Name = "SurfaceRadii_RadiusColumn_combo";
            this.SurfaceRadii_RadiusColumn_combo.Size = new Size(1162, 39);
            this.SurfaceRadii_RadiusColumn_combo.TabIndex = 11;
            this.SurfaceRadii_RadiusColumn_combo.Tag = "columns";
            this.label57.AutoSize = true;
            this.label57.Location = new Point(19, 21);
            this.label57.Margin = new Padding(8, 0, 8, 0);
            this.label57.Name = "label57";
            this.label57.Size = new Size(146, 32);
            this.label57.TabIndex = 6;
            this.label57.Text = "X_Position";
            this.label56.AutoSize = true;
            this.label56.Location = new Point(19, 145);
            this.label56.Margin = new Padding(8, 0, 8, 0);
            this.label56.Name = "label56";
            this.label56.Size = new Size(111, 32);
            this.label56.TabIndex = 10;
            this.label56.Text = "Radius";
            this.SurfaceRadii_PosXColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SurfaceRadii_PosXColumn_combo.FormattingEnabled = true;
            this.SurfaceRadii_PosXColumn_combo.Location = new Point(181, 14);
            this.SurfaceRadii_PosXColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.SurfaceRadii_PosXColumn_combo.Name = "SurfaceRadii_PosXColumn_combo";
            this.SurfaceRadii_PosXColumn_combo.Size = new Size(1162, 39);
            this.SurfaceRadii_PosXColumn_combo.TabIndex = 7;
            this.SurfaceRadii_PosXColumn_combo.Tag = "columns";
            this.label58.AutoSize = true;
            this.label58.Location = new Point(19, 83);
            this.label58.Margin = new Padding(8, 0, 8, 0);
            this.label58.Name = "label58";
            this.label58.Size = new Size(146, 32);
            this.label58.TabIndex = 8;
            this.label58.Text = "Y_Position";
            this.tabPageSphericalXYZ.Controls.Add(this.panelSphericalXYZ);
            this.tabPageSphericalXYZ.Location = new Point(10, 48);
            this.tabPageSphericalXYZ.Margin = new Padding(8, 7, 8, 7);
            this.tabPageSphericalXYZ.Name = "tabPageSphericalXYZ";
            this.tabPageSphericalXYZ.Padding = new Padding(8, 7, 8, 7);
            this.tabPageSphericalXYZ.Size = new Size(1369, 1065);
            this.tabPageSphericalXYZ.TabIndex = 11;
            this.tabPageSphericalXYZ.Text = "Spherical Data - Mode 2 - Tagged XYZ";
            this.tabPageSphericalXYZ.UseVisualStyleBackColor = true;
            this.panelSphericalXYZ.Controls.Add(this.label51);
            this.panelSphericalXYZ.Controls.Add(this.label52);
            this.panelSphericalXYZ.Controls.Add(this.SphericalPosXColumn_combo);
            this.panelSphericalXYZ.Controls.Add(this.SphericalPosZColumn_combo);
            this.panelSphericalXYZ.Controls.Add(this.label55);
            this.panelSphericalXYZ.Controls.Add(this.label45);
            this.panelSphericalXYZ.Controls.Add(this.ProxyObject_TaggedObjectLayer_combo);
            this.panelSphericalXYZ.Controls.Add(this.SphericalPosYColumn_combo);
            this.panelSphericalXYZ.Controls.Add(this.label54);
            this.panelSphericalXYZ.Controls.Add(this.label42);
            this.panelSphericalXYZ.Controls.Add(this.ProxyObject_TaggedObjectID_combo);
            this.panelSphericalXYZ.Controls.Add(this.SphericalPosObjectID_combo);
            this.panelSphericalXYZ.Controls.Add(this.label43);
            this.panelSphericalXYZ.Controls.Add(this.label44);
            this.panelSphericalXYZ.Dock = DockStyle.Fill;
            this.panelSphericalXYZ.Location = new Point(8, 7);
            this.panelSphericalXYZ.Margin = new Padding(8, 7, 8, 7);
            this.panelSphericalXYZ.Name = "panelSphericalXYZ";
            this.panelSphericalXYZ.Size = new Size(1353, 1051);
            this.panelSphericalXYZ.TabIndex = 54;
            this.label51.AutoSize = true;
            this.label51.Location = new Point(8, 346);
            this.label51.Margin = new Padding(5, 0, 5, 0);
            this.label51.Name = "label51";
            this.label51.Size = new Size(1054, 32);
            this.label51.TabIndex = 55;
            this.label51.Text = "Linked layer and object used to tag the positions";
            this.label52.AutoSize = true;
            this.label52.Location = new Point(8, 17);
            this.label52.Margin = new Padding(5, 0, 5, 0);
            this.label52.Name = "label52";
            this.label52.Size = new Size(788, 32);
            this.label52.TabIndex = 54;
            this.label52.Text = "Object identity and position columns";
            this.SphericalPosXColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SphericalPosXColumn_combo.FormattingEnabled = true;
            this.SphericalPosXColumn_combo.Location = new Point(189, 153);
            this.SphericalPosXColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.SphericalPosXColumn_combo.Name = "SphericalPosXColumn_combo";
            this.SphericalPosXColumn_combo.Size = new Size(1154, 39);
            this.SphericalPosXColumn_combo.TabIndex = 49;
            this.SphericalPosXColumn_combo.Tag = "columns";
            this.SphericalPosZColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SphericalPosZColumn_combo.FormattingEnabled = true;
            this.SphericalPosZColumn_combo.Location = new Point(189, 277);
            this.SphericalPosZColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.SphericalPosZColumn_combo.Name = "SphericalPosZColumn_combo";
            this.SphericalPosZColumn_combo.Size = new Size(1154, 39);
            this.SphericalPosZColumn_combo.TabIndex = 53;
            this.SphericalPosZColumn_combo.Tag = "columns";
            this.label55.AutoSize = true;
            this.label55.Location = new Point(8, 403);
            this.label55.Margin = new Padding(8, 0, 8, 0);
            this.label55.Name = "label55";
            this.label55.Size = new Size(185, 32);
            this.label55.TabIndex = 44;
            this.label55.Text = "Datum_or_Layer";
            this.label45.AutoSize = true;
            this.label45.Location = new Point(8, 284);
            this.label45.Margin = new Padding(8, 0, 8, 0);
            this.label45.Name = "label45";
            this.label45.Size = new Size(144, 32);
            this.label45.TabIndex = 52;
            this.label45.Text = "Z_Position";
            this.ProxyObject_TaggedObjectLayer_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_TaggedObjectLayer_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ProxyObject_TaggedObjectLayer_combo.FormattingEnabled = true;
            this.ProxyObject_TaggedObjectLayer_combo.Location = new Point(221, 396);
            this.ProxyObject_TaggedObjectLayer_combo.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_TaggedObjectLayer_combo.Name = "ProxyObject_TaggedObjectLayer_combo";
            this.ProxyObject_TaggedObjectLayer_combo.Size = new Size(1122, 39);
            this.ProxyObject_TaggedObjectLayer_combo.TabIndex = 45;
            this.ProxyObject_TaggedObjectLayer_combo.Tag = "layers";
            this.ProxyObject_TaggedObjectLayer_combo.SelectedIndexChanged += this.ProxyObject_LinkedLayer_combo2_changed;
            this.SphericalPosYColumn_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SphericalPosYColumn_combo.FormattingEnabled = true;
            this.SphericalPosYColumn_combo.Location = new Point(189, 215);
            this.SphericalPosYColumn_combo.Margin = new Padding(8, 7, 8, 7);
            this.SphericalPosYColumn_combo.Name = "SphericalPosYColumn_combo";
            this.SphericalPosYColumn_combo.Size = new Size(1154, 39);
            this.SphericalPosYColumn_combo.TabIndex = 51;
            this.SphericalPosYColumn_combo.Tag = "columns";
            this.label54.AutoSize = true;
            this.label54.Location = new Point(8, 467);
            this.label54.Margin = new Padding(8, 0, 8, 0);
            this.label54.Name = "label54";
            this.label54.Size = new Size(154, 32);
            this.label54.TabIndex = 46;
            this.label54.Text = "LinkedObjectID";
            this.label42.AutoSize = true;
            this.label42.Location = new Point(8, 222);
            this.label42.Margin = new Padding(8, 0, 8, 0);
            this.label42.Name = "label42";
            this.label42.Size = new Size(146, 32);
            this.label42.TabIndex = 50;
            this.label42.Text = "Y_Position";
            this.ProxyObject_TaggedObjectID_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProxyObject_TaggedObjectID_combo.FormattingEnabled = true;
            this.ProxyObject_TaggedObjectID_combo.Location = new Point(221, 460);
            this.ProxyObject_TaggedObjectID_combo.Margin = new Padding(8, 7, 8, 7);
            this.ProxyObject_TaggedObjectID_combo.Name = "ProxyObject_TaggedObjectID_combo";
            this.ProxyObject_TaggedObjectID_combo.Size = new Size(1122, 39);
            this.ProxyObject_TaggedObjectID_combo.TabIndex = 47;
            this.ProxyObject_TaggedObjectID_combo.Tag = "";
            this.SphericalPosObjectID_combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SphericalPosObjectID_combo.FormattingEnabled = true;
            this.SphericalPosObjectID_combo.Location = new Point(189, 88);
            this.SphericalPosObjectID_combo.Margin = new Padding(8, 7, 8, 7);
            this.SphericalPosObjectID_combo.Name = "SphericalPosObjectID_combo";
            this.SphericalPosObjectID_combo.Size = new Size(1154, 39);
            this.SphericalPosObjectID_combo.TabIndex = 43;
            this.SphericalPosObjectID_combo.Tag = "columns";
            this.label43.AutoSize = true;
            this.label43.Location = new Point(8, 160);
            this.label43.Margin = new Padding(8, 0, 8, 0);
            this.label43.Name = "label43";
            this.label43.Size = new Size(146, 32);
            this.label43.TabIndex = 48;
            this.label43.Text = "X_Position";
            this.label44.AutoSize = true;
            this.label44.Location = new Point(8, 95);
            this.label44.Margin = new Padding(8, 0, 8, 0);
            this.label44.Name = "label44";
            this.label44.Size = new Size(154, 32);
            this.label44.TabIndex = 42;
            this.label44.Text = "LinkedObjectID";
            this.tabPageInlineScript.Controls.Add(this.SyntaxEdit1);
            this.tabPageInlineScript.Controls.Add(this.toolStrip3);
            this.tabPageInlineScript.Location = new Point(10, 48);
            this.tabPageInlineScript.Margin = new Padding(8, 7, 8, 7);
            this.tabPageInlineScript.Name = "tabPageInlineScript";
            this.tabPageInlineScript.Padding = new Padding(8, 7, 8, 7);
            this.tabPageInlineScript.Size = new Size(1369, 1065);
            this.tabPageInlineScript.TabIndex = 12;
            this.tabPageInlineScript.Text = "Inline Javascript";
            this.tabPageInlineScript.UseVisualStyleBackColor = true;
            this.toolStrip3.ImageScalingSize = new Size(32, 32);
            this.toolStrip3.Items.AddRange(new ToolStripItem[]
            {
                this.toolStripButton8,
                this.toolStripButton9,
                this.toolStripDropDownButton1
            });
            this.toolStrip3.Location = new Point(8, 7);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Padding = new Padding(0, 0, 5, 0);
            this.toolStrip3.Size = new Size(1353, 62);
            this.toolStrip3.TabIndex = 12;
            this.toolStrip3.Text = "toolStrip3";
            this.toolStripButton8.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton8.Image = (Image) resources.GetObject("toolStripButton8.Image");
            this.toolStripButton8.ImageTransparentColor = Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new Size(197, 55);
            this.toolStripButton8.Text = "Verify";
            this.toolStripButton8.Click += this.toolStripButton8_Click;
            this.toolStripButton9.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton9.Image = (Image) resources.GetObject("toolStripButton9.Image");
            this.toolStripButton9.ImageTransparentColor = Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new Size(230, 55);
            this.toolStripButton9.Text = "Rules";
            this.toolStripButton9.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.Image = (Image) resources.GetObject("toolStripDropDownButton1.Image");
            this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new Size(272, 55);
            this.toolStripDropDownButton1.Text = "Geometry";
            this.panelMain.Controls.Add(this.ColumnSpecType);
            this.panelMain.Controls.Add(this.tabControl1);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point(0, 0);
            this.panelMain.Margin = new Padding(5, 5, 5, 5);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(1437, 1223);
            this.panelMain.TabIndex = 6;
            this.SyntaxEdit1.BackColor = SystemColors.Window;
            this.SyntaxEdit1.Dock = DockStyle.Fill;
            this.SyntaxEdit1.Location = new Point(8, 69);
            this.SyntaxEdit1.Name = "SyntaxEdit1";
            this.SyntaxEdit1.Size = new Size(1353, 989);
            this.SyntaxEdit1.TabIndex = 13;
            this.SyntaxEdit1.Text = string.Empty;
            this.AutoScaleDimensions = new SizeF(16f, 31f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Margin = new Padding(8, 7, 8, 7);
            this.Name = "ucGeoColumnSpecs";
            this.Size = new Size(1437, 1223);
            this.panelXYZ.ResumeLayout(false);
            this.panelXYZ.PerformLayout();
            this.panelDHDD.ResumeLayout(false);
            this.panelDHDD.PerformLayout();
            this.panelPL1PL2PL3.ResumeLayout(false);
            this.panelPL1PL2PL3.PerformLayout();
            this.panelCustom.ResumeLayout(false);
            this.panelCustom.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.tabPageXYZ.ResumeLayout(false);
            this.tabPageDHDD.ResumeLayout(false);
            this.tabPagePL1PL2PL3.ResumeLayout(false);
            this.tabPageCustom.ResumeLayout(false);
            this.tabPageWellCurve.ResumeLayout(false);
            this.panelWellCurveCustom.ResumeLayout(false);
            this.panelWellCurveCustom.PerformLayout();
            this.tabPageWellPosition.ResumeLayout(false);
            this.panelWellPosition.ResumeLayout(false);
            this.panelWellPosition.PerformLayout();
            this.tabPageSphericalDAT.ResumeLayout(false);
            this.panelSphericalDAT.ResumeLayout(false);
            this.panelSphericalDAT.PerformLayout();
            ((ISupportInitialize) this.DAT_DirValue_control).EndInit();
            ((ISupportInitialize) this.DAT_DipValue_control).EndInit();
            this.tabPageProxyObject.ResumeLayout(false);
            this.panelProxyObject.ResumeLayout(false);
            this.panelProxyObject.PerformLayout();
            this.tabPageSurfaceBlock.ResumeLayout(false);
            this.panelSurfaceBlock.ResumeLayout(false);
            this.panelSurfaceBlock.PerformLayout();
            this.tabPageSurfaceRadii.ResumeLayout(false);
            this.panelSurfaceRadii.ResumeLayout(false);
            this.panelSurfaceRadii.PerformLayout();
            this.tabPageSphericalXYZ.ResumeLayout(false);
            this.panelSphericalXYZ.ResumeLayout(false);
            this.panelSphericalXYZ.PerformLayout();
            this.tabPageInlineScript.ResumeLayout(false);
            this.tabPageInlineScript.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
