/*
 * Edits one GeoColumnSpecs object, which describes how a table's rows become geometry. The host
 * fills the combo boxes with SetAllowedColumns and SetLayers, then assigns ColumnSpecs, which
 * copies every stored value into the controls. Choosing an entry in cbGeometryCreation makes
 * EnableControls show only that type's tab page. Save copies back only the fields of the selected
 * type into the same object, then records the type. Combo boxes are found by their Tag ("Column"
 * or "Layer"). The list index is cast straight to GeoTypeEnum, so the enum order must match the
 * order of the designer's items, from 0 (Default) to 16 (Script).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class ucGeoColumnSpecs : UserControl
    {
        public ucGeoColumnSpecs()
        {
            InitializeComponent();
            // The editor menus are set up once here with no columns, and again by SetupScriptMenus
            // once the columns are known.
            ScriptEditHelpers.SetEditorMenus(txtScript, "Javascript files", "js");
            // LicenseManager reports Designtime inside the forms designer, so the JavaScript lexer
            // is attached only when the control runs in the application.
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
            {
                txtScript.Lexer = ScriptEditHelpers.GetJSParser();
                txtScript.HighlightReferences = true;
            }
        }

        /// <summary>
        /// Builds the script tab's Insert Column and Insert Calculation menus from the table's
        /// column names.
        /// </summary>
        private void SetupScriptMenus(List<string> columns)
        {
            // Both drop-downs are cleared first, so calling SetAllowedColumns again replaces the
            // items instead of adding duplicates.
            tsInsertColumn.DropDownItems.Clear();
            tsInsertCalculation.DropDownItems.Clear();

            foreach (string column in columns)
            {
                // The menu text is itself the script expression, so a column "Depth" appears as
                // Row['Depth'] and the click handler inserts exactly that text.
                ToolStripItem i = tsInsertColumn.DropDownItems.Add("Row['" + column + "']");
                // Each foreach iteration has its own i, so every handler inserts its own item's
                // text. Assigning SelectedText replaces the current selection, or inserts at the
                // caret, with the text padded by one space on each side.
                i.Click += (s, e) => { txtScript.Selection.SelectedText = " " + i.Text + " "; };
            }

            // Item1 is the menu caption and Item3 is the JavaScript expression that gets inserted.
            // The area entries divide by 1000 twice to turn square metres into square kilometres,
            // for example 2,500,000 m2 becomes 2.5 km2.
            Tuple<string, string, string>[] templates = new Tuple<string, string, string>[]
            {
                Tuple.Create("Selected", "Selected", "Row.Geometry.Highlighted"),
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
                Tuple.Create("DirectionString", "Direction (N, NE, E etc)", "Row.Geometry.DirectionString"),
                Tuple.Create("Maximum Column", "Maximum column", "Row.Geometry.GetMaxDoubleField(['col1','col2'])"),
                Tuple.Create("Maximum Value", "Maximum value", "Row.Geometry.GetMaxDoubleValue(['col1','col2'])"),

            };

            foreach (var template in templates)
            {
                // The lambda captures the loop variable template, so each menu item inserts its
                // own Item3 expression.
                tsInsertCalculation.DropDownItems.Add(template.Item1).Click += (s, e) =>
                {
                    txtScript.Selection.SelectedText = " " + template.Item3 + " ";
                };
            }

            // Passes the columns to the editor helper as an array, built by the collection
            // expression.
            ScriptEditHelpers.SetEditorMenus(txtScript, "Javascript files", "js", [.. columns]);

        }

        /// <summary>
        /// Checks syntax only. Acornima parses the script text and the resulting tree is discarded,
        /// so nothing in the script is run.
        /// </summary>
        private void tsBtnCheck_Click(object sender, EventArgs e)
        {
            try
            {
                Acornima.Parser parser = new Acornima.Parser();
                var script = parser.ParseScript(txtScript.Text);
                MessageBox.Show("Tests ok");
            }
            catch (Acornima.ParseErrorException p)
            {
                // Selects the character where the parser stopped, so the user sees the error
                // position. If Error is null, the selection starts at 0.
                txtScript.Selection.SelectionStart = p.Error?.Index ?? 0;
                txtScript.Selection.SelectionLength = 1;
                MessageBox.Show("Syntax Error: " + p.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is reported in a message box, so a failed check never leaves
                // this handler.
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills every combo box tagged "Column" with the table's column names. The linked ID
        /// combos have an empty Tag and are skipped here, because they list fields of the linked
        /// layer instead.
        /// </summary>
        public void SetAllowedColumns(List<string> columns)
        {
            // Only pages currently in tabMain are visited. The designer adds all pages, but
            // EnableControls removes all except one. So this must run before a geometry type is
            // selected, which includes before ColumnSpecs is assigned, or the hidden pages keep
            // their old lists.
            foreach (TabPage page in tabMain.TabPages)
            {
                // Each page is expected to hold one container as its first child, with the combo
                // boxes inside it. The script page's first child is the editor, which holds no
                // combo boxes.
                foreach (Control control in page.Controls[0].Controls)
                {
                    if (control is ComboBox c)
                    {
                        if (c.Tag?.ToString() == "Column")
                        {
                            c.Items.Clear();
                            // The items are replaced, not merged, so a second call with fewer
                            // columns drops the missing names from the lists.
                            c.Items.AddRange([.. columns]);
                        }
                    }
                }
            }

            // The script menus are rebuilt from the same column list.
            SetupScriptMenus(columns);
        }

        /// <summary>
        /// Fills every combo box tagged "Layer" with Layer objects. Like SetAllowedColumns, it
        /// reaches only the pages currently in tabMain, so it must also run before ColumnSpecs is
        /// assigned.
        /// </summary>
        public void SetLayers(LayerSet layers)
        {
            foreach (TabPage page in tabMain.TabPages)
            {
                foreach (Control control in page.Controls[0].Controls)
                {
                    if (control is ComboBox c)
                    {
                        if (c.Tag?.ToString() == "Layer")
                        {
                            c.Items.Clear();
                            // Stores the Layer objects themselves and shows their
                            // IndentedDescription. SetCBLayerChoice and Save rely on this when
                            // they cast items back to Layer to read Key.
                            c.DisplayMember = "IndentedDescription";

                            // With null layers, each layer combo is left empty, so any stored
                            // linked layer cannot be selected and Save writes an empty key.
                            if (layers != null)
                            {
                                // Every layer returned by ItemsPlusDescendents is listed, in that
                                // order.
                                foreach (Layer l in layers.ItemsPlusDescendents)
                                {
                                    c.Items.Add(l);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the object being edited. Save writes into this same instance, so callers see the
        /// changes through the reference they passed in.
        /// </summary>
        private GeoColumnSpecs _ColumnSpecs;
        public GeoColumnSpecs ColumnSpecs
        {
            get
            {
                return _ColumnSpecs;
            }
            set
            {
                // A null value is stored but the controls keep whatever they showed before. Save
                // then needs a non-null object, because it writes to _ColumnSpecs without a check.
                _ColumnSpecs = value;

                if (_ColumnSpecs == null)
                    return;

                // Setting SelectedIndex raises SelectedIndexChanged, which runs EnableControls, so
                // the matching tab appears before the fields are filled.
                cbGeometryCreation.SelectedIndex = (int)_ColumnSpecs.GeoType;

                // Several pages read the same property: PointXColumn fills the point, surface,
                // radial, circle and block pages alike. Every page starts with the same value, but
                // Save takes it back only from the page of the selected type.
                cbPointX.Text = _ColumnSpecs.PointXColumn;
                cbPointY.Text = _ColumnSpecs.PointYColumn;
                cbPointZ.Text = _ColumnSpecs.PointZColumn;

                cbLineX1.Text = _ColumnSpecs.LinePoint1XColumn;
                cbLineY1.Text = _ColumnSpecs.LinePoint1YColumn;
                cbLineZ1.Text = _ColumnSpecs.LinePoint1ZColumn;
                cbLineX2.Text = _ColumnSpecs.LinePoint2XColumn;
                cbLineY2.Text = _ColumnSpecs.LinePoint2YColumn;
                cbLineZ2.Text = _ColumnSpecs.LinePoint2ZColumn;

                cbTriangleX1.Text = _ColumnSpecs.TrianglePoint1XColumn;
                cbTriangleY1.Text = _ColumnSpecs.TrianglePoint1YColumn;
                cbTriangleZ1.Text = _ColumnSpecs.TrianglePoint1ZColumn;
                cbTriangleX2.Text = _ColumnSpecs.TrianglePoint2XColumn;
                cbTriangleY2.Text = _ColumnSpecs.TrianglePoint2YColumn;
                cbTriangleZ2.Text = _ColumnSpecs.TrianglePoint2ZColumn;
                cbTriangleX3.Text = _ColumnSpecs.TrianglePoint3XColumn;
                cbTriangleY3.Text = _ColumnSpecs.TrianglePoint3YColumn;
                cbTriangleZ3.Text = _ColumnSpecs.TrianglePoint3ZColumn;

                // CustomColumn feeds both the WKT and the geodatabase column boxes.
                cbWkt.Text = _ColumnSpecs.CustomColumn;

                cbGeodatabaseColumn.Text = _ColumnSpecs.CustomColumn;

                // ObjectIDColumn is also shown on the borehole, segment and radial pages.
                cbTSIDcolumn.Text = _ColumnSpecs.ObjectIDColumn;
                cbTSxCol.Text = _ColumnSpecs.PointXColumn;
                cbTSyCol.Text = _ColumnSpecs.PointYColumn;
                cbTSzCol.Text = _ColumnSpecs.PointZColumn;

                cbBHCollarID.Text = _ColumnSpecs.LinkedObjectIDColumn;
                cbBHID.Text = _ColumnSpecs.ObjectIDColumn;
                // Index 0 is "Degrees" and 1 is "Radians", so any value of UseDegrees other than
                // true shows Radians.
                cbBHDegrees.SelectedIndex = _ColumnSpecs.UseDegrees == true ? 0 : 1;
                cbBHDepth.Text = _ColumnSpecs.DepthColumn;
                cbBHDip.Text = _ColumnSpecs.DipColumn;
                cbBHDirection.Text = _ColumnSpecs.DirectionColumn;
                chkBHDipIncreasUp.Checked = _ColumnSpecs.DipIncreasesUp;
                chkBHDirClockwise.Checked = _ColumnSpecs.DirectionClockwise;
                // NumericUpDown rejects values outside its Minimum and Maximum with an exception.
                // The designer limits the dip to -90..90 and the direction to -360..360, so a
                // stored HorDipValue of 100 would throw here.
                numBHDipHorz.Value = (decimal)_ColumnSpecs.HorDipValue;
                numBHDirEast.Value = (decimal)_ColumnSpecs.EastDirValue;
                // Selecting a layer here raises that combo's SelectedIndexChanged, which rebuilds
                // the linked ID list from the layer's fields.
                SetCBLayerChoice(cbBHCollarLayer, _ColumnSpecs.LinkedLayer);

                cbSegDepth.Text = _ColumnSpecs.DepthColumn;
                cbSegDepthTo.Text = _ColumnSpecs.DepthToColumn;
                // Index 1 is "Length:" and 0 is "Depth To:". When DepthToCalculated is true, the
                // second depth column holds a length rather than an end depth.
                cbSegDepthLength.SelectedIndex = _ColumnSpecs.DepthToCalculated == true ? 1 : 0;
                SetCBLayerChoice(cbSegLinkedLayer, _ColumnSpecs.LinkedLayer);
                cbSegLinkedID.Text = _ColumnSpecs.LinkedObjectIDColumn;
                cbSegID.Text = _ColumnSpecs.ObjectIDColumn;

                SetCBLayerChoice(cbRadialLinkedLayer, _ColumnSpecs.LinkedLayer);
                cbRadialLinkedID.Text = _ColumnSpecs.LinkedObjectIDColumn;

                cbRadialID.Text = _ColumnSpecs.ObjectIDColumn;
                cbRadialX.Text = _ColumnSpecs.PointXColumn;
                cbRadialY.Text = _ColumnSpecs.PointYColumn;
                cbRadialZ.Text = _ColumnSpecs.PointZColumn;

                cbCircleRadius.Text = _ColumnSpecs.RadiusColumn;
                cbCirclePointX.Text = _ColumnSpecs.PointXColumn;
                cbCirclePointY.Text = _ColumnSpecs.PointYColumn;

                cbCentreX.Text = _ColumnSpecs.PointXColumn;
                cbCentreY.Text = _ColumnSpecs.PointYColumn;
                cbCentreZ.Text = _ColumnSpecs.PointZColumn;
                cbXSize.Text = _ColumnSpecs.SizeXColumn;
                cbYSize.Text = _ColumnSpecs.SizeYColumn;
                cbZSize.Text = _ColumnSpecs.SizeZColumn;

                // The script is loaded whatever the geometry type, so switching to Script later
                // shows the stored text.
                txtScript.Text = _ColumnSpecs.Script;
            }
        }

        /// <summary>
        /// Selects the first item whose Layer Key equals key. If no item matches, or the combo is
        /// empty, the selection is left as it was.
        /// </summary>
        private void SetCBLayerChoice(ComboBox cb, string key)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                // Assumes every item is a Layer, as SetLayers adds them.
                if ((cb.Items[i] as Layer).Key == key)
                {
                    cb.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the selected type's controls back into _ColumnSpecs. Fields of other types keep
        /// their stored values. It always returns true.
        /// </summary>
        public bool Save()
        {
            // A SelectedIndex of -1, with nothing chosen, becomes an enum value that matches no
            // case, so only GeoType is written. The same happens for index 0 (Default), which has
            // no case.
            GeoColumnSpecs.GeoTypeEnum gt = (GeoColumnSpecs.GeoTypeEnum)cbGeometryCreation.SelectedIndex;

            switch (gt)
            {
                case GeoColumnSpecs.GeoTypeEnum.Line:
                    _ColumnSpecs.LinePoint1XColumn = cbLineX1.Text;
                    _ColumnSpecs.LinePoint1YColumn = cbLineY1.Text;
                    _ColumnSpecs.LinePoint1ZColumn = cbLineZ1.Text;
                    _ColumnSpecs.LinePoint2XColumn = cbLineX2.Text;
                    _ColumnSpecs.LinePoint2YColumn = cbLineY2.Text;
                    _ColumnSpecs.LinePoint2ZColumn = cbLineZ2.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.Point:
                    _ColumnSpecs.PointXColumn = cbPointX.Text;
                    _ColumnSpecs.PointYColumn = cbPointY.Text;
                    _ColumnSpecs.PointZColumn = cbPointZ.Text;
                    break;
                // trianglelist, trianglepolygon and trianglelinestring all read the same nine
                // triangle controls, because EnableControls shows one shared page for indexes 3 to
                // 5.
                case GeoColumnSpecs.GeoTypeEnum.Triangle:
                    _ColumnSpecs.TrianglePoint1XColumn = cbTriangleX1.Text;
                    _ColumnSpecs.TrianglePoint1YColumn = cbTriangleY1.Text;
                    _ColumnSpecs.TrianglePoint1ZColumn = cbTriangleZ1.Text;
                    _ColumnSpecs.TrianglePoint2XColumn = cbTriangleX2.Text;
                    _ColumnSpecs.TrianglePoint2YColumn = cbTriangleY2.Text;
                    _ColumnSpecs.TrianglePoint2ZColumn = cbTriangleZ2.Text;
                    _ColumnSpecs.TrianglePoint3XColumn = cbTriangleX3.Text;
                    _ColumnSpecs.TrianglePoint3YColumn = cbTriangleY3.Text;
                    _ColumnSpecs.TrianglePoint3ZColumn = cbTriangleZ3.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.TrianglePolygon:
                    _ColumnSpecs.TrianglePoint1XColumn = cbTriangleX1.Text;
                    _ColumnSpecs.TrianglePoint1YColumn = cbTriangleY1.Text;
                    _ColumnSpecs.TrianglePoint1ZColumn = cbTriangleZ1.Text;
                    _ColumnSpecs.TrianglePoint2XColumn = cbTriangleX2.Text;
                    _ColumnSpecs.TrianglePoint2YColumn = cbTriangleY2.Text;
                    _ColumnSpecs.TrianglePoint2ZColumn = cbTriangleZ2.Text;
                    _ColumnSpecs.TrianglePoint3XColumn = cbTriangleX3.Text;
                    _ColumnSpecs.TrianglePoint3YColumn = cbTriangleY3.Text;
                    _ColumnSpecs.TrianglePoint3ZColumn = cbTriangleZ3.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.TriangleLineString:
                    _ColumnSpecs.TrianglePoint1XColumn = cbTriangleX1.Text;
                    _ColumnSpecs.TrianglePoint1YColumn = cbTriangleY1.Text;
                    _ColumnSpecs.TrianglePoint1ZColumn = cbTriangleZ1.Text;
                    _ColumnSpecs.TrianglePoint2XColumn = cbTriangleX2.Text;
                    _ColumnSpecs.TrianglePoint2YColumn = cbTriangleY2.Text;
                    _ColumnSpecs.TrianglePoint2ZColumn = cbTriangleZ2.Text;
                    _ColumnSpecs.TrianglePoint3XColumn = cbTriangleX3.Text;
                    _ColumnSpecs.TrianglePoint3YColumn = cbTriangleY3.Text;
                    _ColumnSpecs.TrianglePoint3ZColumn = cbTriangleZ3.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.WKT:
                    _ColumnSpecs.CustomColumn = cbWkt.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.GeoDatabase:
                    _ColumnSpecs.CustomColumn = cbGeodatabaseColumn.Text;
                    break;
                // The surface points, Linestring and Polygon cases read the same four controls,
                // matching the page that EnableControls reuses for indexes 8 to 10.
                case GeoColumnSpecs.GeoTypeEnum.TriangulatedSurfacePoints:
                    _ColumnSpecs.ObjectIDColumn = cbTSIDcolumn.Text;
                    _ColumnSpecs.PointXColumn = cbTSxCol.Text;
                    _ColumnSpecs.PointYColumn = cbTSyCol.Text;
                    _ColumnSpecs.PointZColumn = cbTSzCol.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.LineString:
                    _ColumnSpecs.ObjectIDColumn = cbTSIDcolumn.Text;
                    _ColumnSpecs.PointXColumn = cbTSxCol.Text;
                    _ColumnSpecs.PointYColumn = cbTSyCol.Text;
                    _ColumnSpecs.PointZColumn = cbTSzCol.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.Polygon:
                    _ColumnSpecs.ObjectIDColumn = cbTSIDcolumn.Text;
                    _ColumnSpecs.PointXColumn = cbTSxCol.Text;
                    _ColumnSpecs.PointYColumn = cbTSyCol.Text;
                    _ColumnSpecs.PointZColumn = cbTSzCol.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.BoreholeDesurvey:
                    _ColumnSpecs.LinkedObjectIDColumn = cbBHCollarID.Text;
                    _ColumnSpecs.ObjectIDColumn = cbBHID.Text;
                    // Index 0 ("Degrees") stores true, and 1 ("Radians") stores false.
                    _ColumnSpecs.UseDegrees = cbBHDegrees.SelectedIndex == 0 ? true : false;
                    _ColumnSpecs.DepthColumn = cbBHDepth.Text;
                    _ColumnSpecs.DipColumn = cbBHDip.Text;
                    _ColumnSpecs.DirectionColumn = cbBHDirection.Text;
                    _ColumnSpecs.DipIncreasesUp = chkBHDipIncreasUp.Checked;
                    _ColumnSpecs.DirectionClockwise = chkBHDirClockwise.Checked;
                    _ColumnSpecs.HorDipValue = (double)numBHDipHorz.Value;
                    _ColumnSpecs.EastDirValue = (double)numBHDirEast.Value;
                    // The linked layer is stored by its Key. An empty string is written when no
                    // layer is selected, and SetCBLayerChoice then finds no match when the specs
                    // are loaded again.
                    Layer collarLayer = cbBHCollarLayer.SelectedItem as Layer;
                    if (collarLayer != null) _ColumnSpecs.LinkedLayer = collarLayer.Key;
                    else _ColumnSpecs.LinkedLayer = "";
                    break;
                case GeoColumnSpecs.GeoTypeEnum.SegmentExtraction:
                    _ColumnSpecs.LinkedObjectIDColumn = cbSegLinkedID.Text;
                    _ColumnSpecs.ObjectIDColumn = cbSegID.Text;
                    // Index 1 ("Length:") stores true, matching the mapping used when the specs
                    // are loaded.
                    _ColumnSpecs.DepthToCalculated = cbSegDepthLength.SelectedIndex == 1 ? true : false;
                    _ColumnSpecs.DepthColumn = cbSegDepth.Text;
                    _ColumnSpecs.DepthToColumn = cbSegDepthTo.Text;
                    Layer segmentLinkedLayer = cbSegLinkedLayer.SelectedItem as Layer;
                    if (segmentLinkedLayer != null) _ColumnSpecs.LinkedLayer = segmentLinkedLayer.Key;
                    else _ColumnSpecs.LinkedLayer = "";
                    break;
                case GeoColumnSpecs.GeoTypeEnum.RadialLines:
                    _ColumnSpecs.LinkedObjectIDColumn = cbRadialLinkedID.Text;
                    _ColumnSpecs.ObjectIDColumn = cbRadialID.Text;
                    _ColumnSpecs.PointXColumn = cbRadialX.Text;
                    _ColumnSpecs.PointYColumn = cbRadialY.Text;
                    _ColumnSpecs.PointZColumn = cbRadialZ.Text;
                    Layer radialLinkedLayer = cbRadialLinkedLayer.SelectedItem as Layer;
                    if (radialLinkedLayer != null) _ColumnSpecs.LinkedLayer = radialLinkedLayer.Key;
                    else _ColumnSpecs.LinkedLayer = "";
                    break;
                case GeoColumnSpecs.GeoTypeEnum.Block:
                    _ColumnSpecs.PointXColumn = cbCentreX.Text;
                    _ColumnSpecs.PointYColumn = cbCentreY.Text;
                    _ColumnSpecs.PointZColumn = cbCentreZ.Text;
                    _ColumnSpecs.SizeXColumn = cbXSize.Text;
                    _ColumnSpecs.SizeYColumn = cbYSize.Text;
                    _ColumnSpecs.SizeZColumn = cbZSize.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.Circle:
                    _ColumnSpecs.PointXColumn = cbCirclePointX.Text;
                    _ColumnSpecs.PointYColumn = cbCirclePointY.Text;
                    _ColumnSpecs.RadiusColumn = cbCircleRadius.Text;
                    break;
                case GeoColumnSpecs.GeoTypeEnum.Script:
                    _ColumnSpecs.Script = txtScript.Text;
                    break;
            }

            // The type is written after its fields, from the index read at the start of Save.
            _ColumnSpecs.GeoType = gt;

            return true;
        }
        /// <summary>
        /// Shows only the tab page for the selected geometry index. The removed pages stay alive as
        /// fields, so their controls keep their values and can be added back later.
        /// </summary>
        private void EnableControls()
        {
            // Clearing first leaves exactly one page. An index outside 0 to 16 leaves no page at
            // all.
            tabMain.TabPages.Clear();

            switch (cbGeometryCreation.SelectedIndex)
            {
                case 0:
                    tabMain.TabPages.Add(tpDefault);
                    break;
                case 1:
                    tabMain.TabPages.Add(tpPoints);
                    break;
                case 2:
                    tabMain.TabPages.Add(tpLines);
                    break;
                case 3:
                    tabMain.TabPages.Add(tpTriangles);
                    // One page serves three triangle types. Only its caption changes, and Save
                    // reads the same controls for all three.
                    tpTriangles.Text = "Triangles";
                    break;
                case 4:
                    tabMain.TabPages.Add(tpTriangles);
                    tpTriangles.Text = "Triangle Polygon";
                    break;
                case 5:
                    tabMain.TabPages.Add(tpTriangles);
                    tpTriangles.Text = "Triangle LineString";
                    break;
                case 6:
                    tabMain.TabPages.Add(tpWKT);
                    break;
                case 7:
                    tabMain.TabPages.Add(tpGeoDatabase);
                    break;
                case 8:
                    tabMain.TabPages.Add(tpTriangulatedSurfacePoints);
                    // Indexes 8, 9 and 10 share the ID/X/Y/Z page. Its caption is set to the
                    // chosen type each time.
                    tpTriangulatedSurfacePoints.Text = "Triangulated Surface";
                    break;
                case 9:
                    tabMain.TabPages.Add(tpTriangulatedSurfacePoints);
                    tpTriangulatedSurfacePoints.Text = "Linestring";
                    break;
                case 10:
                    tabMain.TabPages.Add(tpTriangulatedSurfacePoints);
                    tpTriangulatedSurfacePoints.Text = "Polygon";
                    break;
                case 11:
                    tabMain.TabPages.Add(tpBorehole);
                    break;
                case 12:
                    tabMain.TabPages.Add(tpSegmentExtraction);
                    break;
                case 13:
                    tabMain.TabPages.Add(tpBlocks);
                    break;
                case 14:
                    tabMain.TabPages.Add(tpCircle);
                    break;
                case 15:
                    tabMain.TabPages.Add(tpRadialLines);
                    break;
                case 16:
                    tabMain.TabPages.Add(tpScript);
                    break;
            }
        }

        /// <summary>
        /// Runs both for user changes and when the ColumnSpecs setter sets SelectedIndex.
        /// </summary>
        private void cbGeometryCreation_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        /// <summary>
        /// Rebuilds the collar ID list from the fields of the newly selected collar layer. Any
        /// earlier items are removed first.
        /// </summary>
        private void cbBHCollarLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Layer l = cbBHCollarLayer.SelectedItem as Layer;

            cbBHCollarID.Items.Clear();
            cbBHCollarID.Items.AddRange(new DataSourceComputedValue(l).FieldNames(true, false, false, false).ToArray());
        }

        /// <summary>
        /// Does the same for the segment page: its linked ID list follows the chosen linked layer.
        /// </summary>
        private void cbSegLinkedLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Layer l = cbSegLinkedLayer.SelectedItem as Layer;

            cbSegLinkedID.Items.Clear();
            cbSegLinkedID.Items.AddRange(new DataSourceComputedValue(l).FieldNames(true, false, false, false).ToArray());
        }

        /// <summary>
        /// Does the same for the radial lines page: its linked ID list is refilled from the chosen
        /// linked layer.
        /// </summary>
        private void cbRadialLinkedLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Layer l = cbRadialLinkedLayer.SelectedItem as Layer;

            cbRadialLinkedID.Items.Clear();
            cbRadialLinkedID.Items.AddRange(new DataSourceComputedValue(l).FieldNames(true, false, false, false).ToArray());
        }
    }
}
