/*
 * Shows one geometry at a time out of a list of picked items, spread across measurement, record,
 * property, profile, vertex and image tabs, and pushes the user's edits back into the geometry,
 * its data row and the scene manager. Setting Geometries resets CurrentIndex to 0. The
 * CurrentIndex setter checks the range, sets the caption and the navigation buttons, and calls
 * SetCurrentGeometry. That method rebuilds every view and then lets UpdateTabGeometries load only
 * the controls on the tab that is showing. All handlers share the geo field, and two flags,
 * loading and updatingPicture, stop the form's own writes from coming back through change events.
 * A non-null geometry needs Manager set first, because building the measurements reads
 * _Manager.ProjectionData with no null check.
 */
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmGeometryProperties : DevExpress.XtraBars.ToolbarForm.ToolbarForm, IGeometryPropertiesHandler
    {
        /// <summary>
        /// The geometry on display, which every handler reads or changes; null when nothing is
        /// selected or the index is out of range.
        /// </summary>
        private Geometry geo;
        private SceneManager _Manager;
        /// <summary>
        /// Called by the select-layer buttons with the current item's layer, which can be null.
        /// </summary>
        public Action<Layer> IsolateLayer;

        /// <summary>
        /// The setter also hands the manager to the vertex editor, so vertex edits go to the same
        /// scene this form refreshes.
        /// </summary>
        public SceneManager Manager
        {
            get => _Manager;
            set
            {
                _Manager = value;
                ctlVertexEdit.SceneManager = _Manager;
            }
        }

        public Geometry CurrentGeometry => geo;

        /// <summary>
        /// Worked out fresh on each read from geo.Tag: a DataRow gives its Table and an IRow gives
        /// its Table, each passed to Layer.FromObject; null when geo is null or Tag is neither.
        /// </summary>
        public Layer layer
        {
            get
            {
                if (geo != null)
                {
                    var row = geo.Tag as DataRow;
                    if (row != null)
                    {
                        return Layer.FromObject(row.Table);
                    }
                    var irow = geo.Tag as BrireLix.Spatial.Tabular.IRow;
                    if(irow != null)
                    {
                        return Layer.FromObject(irow.Table);
                    }
                }
                return null;
            }
        }
        
        /// <summary>
        /// Restores the bar layout from the registry and saves it again when the form closes
        /// </summary>
        /// <param name="regKey"></param>
        public void HandleCustomizations(string regKey)
        {
            // OnCustomize is raised before the saved layout is restored, and any exception from
            // either is swallowed, so a missing or bad registry entry leaves the designer layout
            // in place.
            try
            {
                if(OnCustomize != null)
                {
                    OnCustomize(this, new EventArgs());
                }
                barManIdentify.RestoreLayoutFromRegistry(regKey);
            }
            catch
            {

            }

            // Subscribed outside the try, so the layout is saved on close even when restoring
            // failed; each call adds one more save handler.
            FormClosing += (s, e) => {
                barManIdentify.SaveLayoutToRegistry(regKey);
            };
        }

        public event EventHandler OnCustomize;


        public frmGeometryProperties(Geometry obj = null, SceneManager manager = null)
        {
            InitializeComponent();

            barBtnNext.Enabled = false;
            barBtnPrev.Enabled = false;

            // The menu item exports the measurement grid to memory as tab-separated UTF-16 text
            // and puts it on the clipboard as a string.
            var menu = new ContextMenuStrip();
            menu.Items.Add("Copy to clipboard", BrireLix.Spatial.Controls.Properties.Resources.Copy, (s, e) => {
                var stm = new MemoryStream();
                vgMeasurements.ExportToText(stm, new DevExpress.XtraPrinting.TextExportOptions("\t", Encoding.Unicode, DevExpress.XtraPrinting.TextExportMode.Text));
                Clipboard.SetText(Encoding.Unicode.GetString(stm.GetBuffer(), 0, (int)stm.Length));
            });
            vgMeasurements.ContextMenuStrip = menu;

            // Must come before SetCurrentGeometry, because building the measurements reads
            // _Manager.ProjectionData.
            Manager = manager;

            SetCurrentGeometry( obj);
        }

        int currentIndex = 0;
        /// <summary>
        /// Stores any value, even out of range. The caption is 1-based: index 2 in a list of 5
        /// reads "Item Properties 3 of 5". Next is enabled only while index &lt; Count-1, so index
        /// 4 of 5 disables it. An out-of-range index clears the display, and a null or empty list
        /// shows "Nothing Selected".
        /// </summary>
        public int CurrentIndex
        {
            get => currentIndex;
            set {
                currentIndex = value;
                if (_Geometries != null && _Geometries.Count > 0)
                {
                    this.Text = "Item Properties " + (currentIndex + 1).ToString() + " of " + _Geometries.Count.ToString();
                    if (currentIndex >= 0 && currentIndex < _Geometries.Count)
                    {
                        SetCurrentGeometry(_Geometries[currentIndex]);
                        barBtnNext.Enabled = (currentIndex < _Geometries.Count - 1);
                        barBtnPrev.Enabled = (currentIndex > 0);
                    }
                    else
                    {
                        barBtnNext.Enabled = false;
                        barBtnPrev.Enabled = false;
                        SetCurrentGeometry(null);
                    }
                }
                else
                {
                    this.Text = "Item Properties (Nothing Selected)";
                    barBtnNext.Enabled = false;
                    barBtnPrev.Enabled = false;
                    SetCurrentGeometry(null);
                }
            }
        }


        public BarManager BarManager => barManIdentify;

        public IList<Geometry> Geometries
        {
            get => _Geometries;
            // Any new list starts again at the first item and resets the status caption that
            // ShowBusy set to "Inspecting...".
            set
            {
                barStsText.Caption = "Ready";
                _Geometries = value;
                CurrentIndex = 0;
            }

        }
        private IList<Geometry> _Geometries;

        /// <summary>
        /// Write-only, and the value is ignored. Any assignment sets the busy caption, and DoEvents
        /// pumps messages so the caption paints before the caller's long work starts.
        /// </summary>
        public bool ShowBusy
        {
            set {
                barStsText.Caption = "Inspecting...";
                Application.DoEvents();
            }

        }

        /// <summary>
        /// True while SetCurrentGeometry writes the Visible and Selected check items, so their
        /// CheckedChanged handlers don't write back into geo or fire manager events.
        /// </summary>
        bool loading = false;

        /// <summary>
        /// Appends an EditorRow and sets its caption, value and format through the index that
        /// Rows.Add returns.
        /// </summary>
        private void AddMeasRow(string caption, object value, DevExpress.Utils.FormatType formatType, string format)
        {
            var row = vgMeasurements.Rows.Add(new DevExpress.XtraVerticalGrid.Rows.EditorRow());
            vgMeasurements.Rows[row].Properties.Caption = caption;
            vgMeasurements.Rows[row].Properties.Value = value;
            vgMeasurements.Rows[row].Properties.Format.FormatType = formatType;
            vgMeasurements.Rows[row].Properties.Format.FormatString = format;
        }

        /// <summary>
        /// The property grid is always updated. The profile control gets geo here only when its tab
        /// is showing, and the linked-data tabs are cleared and not refilled. The measurement rows
        /// are rebuilt between BeginDataUpdate and EndDataUpdate.
        /// </summary>
        private void SetCurrentGeometry(Geometry obj)
        {
            try
            {
                loading = true;
                geo = obj;

                pgMain.SelectedObject = obj;
                if(tabMain.SelectedTab == tpProfile)
                {
                    ucProfileCtl.Geometry = geo;
                }

                tabLinkedData.TabPages.Clear();

                vgMeasurements.BeginDataUpdate();
                vgMeasurements.Rows.Clear();
                if (layer != null)
                {
                    barChkHighlighted.Enabled = layer.Selectable;
                }

                const string numFormat = "n3";

                if (obj != null)
                {
                    //setup the meaurement view
                    vgMeasurements.Rows.Add(new DevExpress.XtraVerticalGrid.Rows.CategoryRow("Measurements"));

                    var formatType = DevExpress.Utils.FormatType.Numeric;
                    const string format = numFormat;
             
                    // For unprojected data, length, area and volume come from a cartesian
                    // conversion of obj. At 100000 vertices or more the conversion is skipped and
                    // an empty Geometry is measured instead. Units come from the ellipsoid axis
                    // unit (or "" if that is null), or from the first projection unit; "m" gives
                    // "Length (m)", "Area (m2)" and "Volume (m3)".
                    var useCartesian = obj;
                    string units;
                    if(!_Manager.ProjectionData.IsProjected)
                    {
                        if (obj.VertexCount < 100000)
                        {
                            useCartesian = _Manager.ProjectionData.ToCartesian(obj);
                        }
                        else
                        {
                            useCartesian = new Geometry();
                        }
                        units = _Manager.ProjectionData.EllipsoidAxisUnit ?? "";
                    }
                    else
                    {
                        units = _Manager.ProjectionData.Units[0].Name;
                    }                

                    AddMeasRow("Length (" + units + ")", useCartesian.Length(), formatType, format);
                    AddMeasRow("Area (" + units + "2)", useCartesian.Area(), formatType, format);
                    AddMeasRow("Volume (" + units + "3)", useCartesian.Volume(), formatType, format);

                    // The centroid, plane, counts, bounds and validity use the original obj, not
                    // the cartesian copy, so they stay in the source coordinates.
                    var centroid = obj.Centroid();

                    AddMeasRow("Centroid X", centroid.X, formatType, format);
                    AddMeasRow("Centroid Y", centroid.Y, formatType, format);
                    AddMeasRow("Centroid Z", centroid.Z, formatType, format);

                    var plane = obj.PlaneNormal();
                    AddMeasRow("Dip Direction (degrees)", plane.AzimuthDegrees(), formatType, "n4");
                    // Dip is shown as 90 minus the normal's zenith angle, so a zenith of 30 shows
                    // 60.
                    AddMeasRow("Dip (degrees)", 90.0 - plane.ZenithDegrees(), formatType, "n4");
                    AddMeasRow("Vertices", obj.VertexCount, formatType, "0");
                    AddMeasRow("Geometries", obj.NumGeometries(), formatType, "0");

                    AddMeasRow("Bounds", (obj.Bounds()).ToString(), DevExpress.Utils.FormatType.None, "");
                    AddMeasRow("Valid", obj.IsValid(), DevExpress.Utils.FormatType.None, "");
                    AddMeasRow("Closed", obj.IsClosed(), DevExpress.Utils.FormatType.None, "");

                    if (layer != null)
                    {
                        txtLayer.Text = layer.Description;
                    }
                    else
                    {
                        txtLayer.Text = "";
                    }

                    // For a DataRow the record editor gets the row's position from a search with
                    // IndexOf; for an IRow it uses the row's own Index.
                    var row = obj.Tag as DataRow;

                    if (row != null)
                    {
                        //setup the record editor
                        var data = row.Table;

                        ctlEdit.Layer = layer;
                        ctlEdit.CurrentRecordIndex = data.Rows.IndexOf(row);

                        //modify the pictures checked listbox
                        var checkedpics = chkLstPics.CheckedItems;
                        string checkedpicture = "";

                        if (checkedpics.Count > 0)
                        {
                            checkedpicture = checkedpics[0].ToString();
                        }

                        chkLstPics.Items.Clear();

                        foreach (DataColumn c in data.Columns)
                        {
                            // Only columns whose DataType is Image are listed.
                            if (c.DataType == typeof(Image))
                            {
                                var index = chkLstPics.Items.Add(c.ColumnName);
                                if (c.ColumnName == checkedpicture)
                                {
                                    chkLstPics.Items[index].CheckState = CheckState.Checked;
                                }
                            }
                        }

                        if (chkLstPics.CheckedItems.Count == 0 && chkLstPics.Items.Count > 0)
                        {
                            chkLstPics.Items[0].CheckState = CheckState.Checked;
                        }
                    }
                    else
                    {
                        var irow = obj.Tag as IRow;
                        if (irow != null)
                        {
                            var data = irow.Table;

                            ctlEdit.Layer = layer;
                            ctlEdit.CurrentRecordIndex = irow.Index;

                        }

                    }

                    // Safe from write-back because loading is true, so setting these doesn't
                    // change geo or fire manager events.
                    barChkVisible.Checked = obj.Visible;
                    barChkHighlighted.Checked = obj.Highlighted;

                    barChkVisible.Enabled = true;
                    barChkHighlighted.Enabled = layer?.Selectable ?? true;
                }
                else
                {
                    // With nothing to show, the check items are cleared and disabled and the
                    // record editor is detached with index -1.
                    barChkVisible.Checked = false;
                    barChkHighlighted.Checked = false;
                    
                    barChkVisible.Enabled = false;
                    barChkHighlighted.Enabled = false;

                    ctlEdit.Layer = null;
                    ctlEdit.CurrentRecordIndex = -1;
                    txtLayer.Text = "";

                }
                vgMeasurements.EndDataUpdate();
                

                // Runs before OnGeometryChanged, so listeners see the tabs already showing the new
                // geometry; both still run while loading is true.
                UpdateTabGeometries();

                if (OnGeometryChanged != null)
                {
                    OnGeometryChanged(this, new EventArgs());
                }
            }
            finally
            {
                // Resets the flag even when building the measurements throws; the exception still
                // goes to the caller.
                loading = false;
            }
        }
        public event EventHandler OnGeometryChanged;

        /// <summary>
        /// Wired to both copy buttons. It writes the text that geo.ToStringBuilder produces to the
        /// clipboard and shows any failure in a message box.
        /// </summary>
        private void barBtnEditCopy_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (geo == null) return;

            try
            {
                var sb = new StringBuilder();
                geo.ToStringBuilder(sb);
                Clipboard.SetText(sb.ToString());
            }
            catch(Exception ex)
            {
                MessageBox.Show("Unable to copy to clipboard: " + ex.Message);
            }

            

        }

        /// <summary>
        /// Editing is refused only when the layer is known and forbids graphic editing; a geometry
        /// with no resolvable layer is still handed to EditGeometryCommand as the manager's current
        /// command.
        /// </summary>
        private void barBtnEditGeometry_ItemClick(object sender, ItemClickEventArgs e)
        {
            var parent = layer;

            if (parent != null && !parent.AllowGraphicEditing)
            {
                MessageBox.Show("Layer " + parent.Description + " does not allow editing");
                return;
            }

            if (Manager != null && geo != null)
            {
                Manager.CurrentCommand = new EditGeometryCommand(geo);
            }
        }

        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTabGeometries();
        }

        /// <summary>
        /// The profile and vertex controls get geo only while their tab is selected, so a change of
        /// tab is what loads them, and a hidden tab keeps its earlier geometry until it is shown.
        /// The profile ribbon group is visible only on the profile tab.
        /// </summary>
        private void UpdateTabGeometries()
        {
            if(tabMain.SelectedTab == tpProfile)
            {
                ucProfileCtl.Geometry = geo;
            }
            if (tabMain.SelectedTab == tpVertices)
            {
                ctlVertexEdit.Geometry = geo;
            }
            rbpProfile.Visible = tabMain.SelectedTab == tpProfile;

            UpdatePicture();
        }

        /// <summary>
        /// Stops infinite loops
        /// </summary>
        bool updatingPicture = false;

        /// <summary>
        /// Updates the picture control  on the image page.
        /// </summary>
        private void UpdatePicture()
        {
            // Does nothing unless the images tab is selected. updatingPicture stops the EditValue
            // assignments below from being written back to the row through
            // picEdtMain_EditValueChanged.
            if (tabMain.SelectedTab == tpImages)
            {
                try
                {
                    updatingPicture = true;
                    if (layer != null)
                    {
                        // When layer is null, ReadOnly keeps whatever the previous item left.
                        picEdtMain.ReadOnly = !layer.AllowGraphicEditing;
                    }
                    var checkedpics = chkLstPics.CheckedItems;
                    // Cleared first, so a geometry without data or without the checked column
                    // shows the editor's null text instead of the last image.
                    picEdtMain.EditValue = null;
                    if (checkedpics.Count > 0)
                    {
                        var picturecol = checkedpics[0].ToString();

                        var dataRow = geo?.GetData();

                        if (dataRow != null && dataRow.Table.Columns.Contains(picturecol))
                        {
                            // Cast with as, so a non-Image cell value such as DBNull shows as no
                            // image.
                            var image = dataRow[picturecol] as Image;
                            if (image != null)
                            {
                                //make a clone of the image, otherwise we get disposed of resources error
                                image = image.Clone() as Image;
                            }
                            picEdtMain.EditValue = image;
                        }
                    }
                }
                finally
                {
                    updatingPicture = false;
                }
            }
        }

        /// <summary>
        /// The profile preferences read from application settings here are written back and saved
        /// in FormClosing, so they carry over between openings of the form.
        /// </summary>
        private void frmGeometryProperties_Load(object sender, EventArgs e)
        {
            ucProfileCtl.Use3DDistance = BrireLix.Spatial.Controls.Properties.Settings.Default.DefaultProfileDistanceType3D;
            ucProfileCtl.LayoutSettings = BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileGridSettings;
            ucProfileCtl.Interval = BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileInterval;
            ucProfileCtl.ShowAngle = BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileAngle;
            ucProfileCtl.ShowAngleDegrees = BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileAngleDegrees;
            ucProfileCtl.ShowSlope = BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileSlope;
            ucProfileCtl.ShowElevation = BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileElevation;
        }

        private void frmGeometryProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            BrireLix.Spatial.Controls.Properties.Settings.Default.DefaultProfileDistanceType3D = ucProfileCtl.Use3DDistance;
            BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileGridSettings = ucProfileCtl.LayoutSettings;
            BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileInterval = ucProfileCtl.Interval;
            BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileAngle = ucProfileCtl.ShowAngle;
            BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileAngleDegrees = ucProfileCtl.ShowAngleDegrees;
            BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileSlope = ucProfileCtl.ShowSlope;
            BrireLix.Spatial.Controls.Properties.Settings.Default.ProfileElevation = ucProfileCtl.ShowElevation;
            BrireLix.Spatial.Controls.Properties.Settings.Default.Save();
            // Clears the record editor's data and the vertex editor's manager and geometry when
            // the form closes.
            ctlEdit.Data = null;
            ctlVertexEdit.SceneManager = null;
            ctlVertexEdit.Geometry = null;
        }

        private void barBtnProfileCopyClipboard_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucProfileCtl.CopyToClipBoard(true);
        }

        private void barBtnProfileCopyClpboardNoheaders_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucProfileCtl.CopyToClipBoard(false);
        }

        /// <summary>
        /// Wired to ItemClick of the Selected check item. It sets the check from geo.Highlighted
        /// and redraws the scenes, so the check shows the geometry's actual state.
        /// </summary>
        private void barChkSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            //sync the check item with the highlighted state of the current geometry
            if (geo != null)
            {
                barChkHighlighted.Checked = geo.Highlighted;
                if (_Manager != null)
                {
                    _Manager.RefreshScenes();
                }
            }
        }

        private void barBtnSelectLayer_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (geo != null && _Manager != null)
            {
                // Can be null when geo.Tag is not a row; it is still given to CurrentLayer and
                // IsolateLayer.
                var layer = this.layer;  
                
                _Manager.CurrentLayer = layer;
                IsolateLayer?.Invoke(layer);
            }
        }

        private void barBtnPrev_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Geometries != null)
            {
                // Stepping goes through the CurrentIndex setter, which reloads the item and the
                // button states; at either end the click does nothing.
                if (CurrentIndex > 0)
                {
                    CurrentIndex--;
                }
            }
        }

        private void barBtnNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Geometries != null)
            {
                if (CurrentIndex < _Geometries.Count - 1)
                {
                    CurrentIndex++;
                }
            }
        }

        private void barChkHighlighted_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Skips writes made by SetCurrentGeometry; only a user change reaches geo.Highlighted,
            // followed by the highlighted-changed event and a scene refresh.
            if (loading)
            {
                return;
            }
            if (geo != null)
            {
                geo.Highlighted = barChkHighlighted.Checked;
                if (_Manager != null)
                {
                    _Manager.FireHighlightedChanged();
                    _Manager.RefreshScenes();
                }
            }
        }

        private void barChkVisible_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Same guard as the Selected item; a user change sets geo.Visible, raises the
            // filtered-changed event and refreshes the scenes.
            if (loading)
            {
                return;
            }

            if (geo != null)
            {
                geo.Visible = barChkVisible.Checked;
                if (_Manager != null)
                {
                    _Manager.FireFilteredChanged();
                    _Manager.RefreshScenes();
                }
            }

        }

        /// <summary>
        /// User has changed the image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkLstPics_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            UpdatePicture();  
        }

        private void picEdtMain_EditValueChanged(object sender, EventArgs e)
        {
            // Writes the editor's new value, which is null when the picture is cleared, into the
            // checked image column of the geometry's data row. This happens only on the images tab
            // and not while UpdatePicture is loading the editor.
            if (tabMain.SelectedTab == tpImages && !updatingPicture)
            {
                //modify the picture
                var picS = chkLstPics.CheckedItems;
                if (picS.Count > 0)
                {
                    var piccol = picS[0].ToString();
                    var dataRow = geo?.GetData();

                    if (dataRow != null && dataRow.Table.Columns.Contains(piccol))
                    {
                        dataRow[piccol] = picEdtMain.EditValue;
                    }
                }
            }
        }
    }
}
