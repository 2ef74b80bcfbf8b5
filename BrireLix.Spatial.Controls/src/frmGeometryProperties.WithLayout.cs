/*
 * Shows and edits the properties of one geometry, or of a list of geometries paged with Previous
 * and Next. SetGeometry is the hub: it stores the geometry, fills the property grid, the read-only
 * measurement grid, the record editor and the image-column list, then calls HandleGridUpdate so
 * only the visible tab receives the geometry, and finally raises OnGeometryChanged. CurrentIndex
 * and Geometries drive paging by calling SetGeometry. The Visible and Highlighted toggles, and the
 * picture editor guarded by updatingCustomControls, write changes back to the geometry or its
 * DataRow. Profile options persist through user settings, and the bar layout persists through the
 * registry keys given to HandleCustomizations.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls {
	
    public partial class frmGeometryProperties : ToolbarForm, IGeometryPropertiesHandler {

        /// <summary>
        /// Manager must be assigned before SetGeometry, because SetGeometry reads
        /// Manager.ProjectionData for any non-null geometry. The Prev and Next buttons stay
        /// disabled until a list is assigned through Geometries.
        /// </summary>
        public frmGeometryProperties(Geometry obj = null, SceneManager manager = null) {
            // Must run first, because every later line reaches controls that are only created
            // here.
            InitializeComponent();

            // The constructor never assigns Geometries, so both buttons stay off until the
            // Geometries setter runs CurrentIndex.
            this.barButtonItemNext.Enabled = false;
            this.barButtonItemPrev.Enabled = false;

            // This menu is built in code rather than in InitializeComponent. Its single item
            // copies the measurement grid through vGridControlEx1_Copy.
            System.Windows.Forms.ContextMenuStrip c = new System.Windows.Forms.ContextMenuStrip();
            c.Items.Add(("Copy Text to Clipboard"), global::ImageResources.GetBitmap052(), new System.EventHandler(this.vGridControlEx1_Copy));

            this.vGridControlEx1.ContextMenuStrip = c;

            // Going through the property also hands the manager, even a null one, to the vertex
            // grid.
            this.Manager = manager;
            // With the default null argument, SetGeometry clears every view and disables both
            // toggles.
            this.SetGeometry(obj);
        }

        /// <summary>
        /// Gets or sets the <see cref="SceneManager"/> object that this
        /// component uses to modify the scene.
        /// </summary>
        public SceneManager Manager {
            get => sceneManager;
            set {
                // The vertex grid keeps its own reference, so the manager must be replaced through
                // this setter. The closing handler clears only the grid's copy, not this field.
                sceneManager = value;
                this.xtraUserControlVertexGrid1.SceneManager = sceneManager;
            }
        }

        /// <summary>
        /// Written only by SetGeometry. The layer getter, the handlers and the tab updates all read
        /// this field rather than a parameter.
        /// </summary>
        Geometry geometry;
        /// <summary>
        /// Backing field for Manager. The handlers use the field directly, so it may be null
        /// whenever no manager was given.
        /// </summary>
        SceneManager sceneManager;

        /// <summary>
        /// The current geometry being shown on the form.
        /// </summary>
        public Geometry CurrentGeometry => this.geometry;

        /// <summary>
        /// The <see cref="Layer"/> that the geometry belongs to.
        /// </summary>
        public Layer layer {
            // Resolves the layer from the geometry's Tag. A DataRow is tried first and an IRow
            // second, each through its Table. Returns null when there is no geometry or the Tag is
            // neither.
            get {
                if (this.geometry != null) {
                    DataRow r = this.geometry.Tag as System.Data.DataRow;
                    if (r != null) {
                        return Layer.FromObject(r.Table);
                    } else {
                        IRow r2 = this.geometry.Tag as IRow;
                        if (r2 != null) {
                            return Layer.FromObject(r2.Table);
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Raises OnCustomize and then restores the bar layout stored under regKey. Any failure in
        /// either step is swallowed, so the form still opens with its default layout.
        /// </summary>
        public void HandleCustomizations(string regKey) {

            try {
                if (this.OnCustomize != null) {
                    this.OnCustomize(this, new EventArgs());
                }

                // OnCustomize handlers run before the saved layout is read, so anything they
                // change on the bar manager is already in place when the layout is applied.
                barManager1.RestoreLayoutFromRegistry(regKey);
            } catch {
            }

            // Each call adds another FormClosing handler, and every handler saves the layout under
            // the regKey it was given.
            FormClosing += (sender, e) => {
                // Saving happens on every close, even when the restore above threw.
                barManager1.SaveLayoutToRegistry(regKey);
            };
        }

        /// <summary>
        /// Raised only from HandleCustomizations, with this form as sender and empty EventArgs.
        /// </summary>
        public event EventHandler OnCustomize;

        /// <summary>
        /// May hold a value outside the list, because the CurrentIndex setter stores the value
        /// before checking it.
        /// </summary>
        int currentIndex;
        /// <summary>
        /// The list is held by reference. Changes the caller makes to it show up at the next
        /// navigation, since Count and the items are read again each time.
        /// </summary>
        System.Collections.Generic.IList<Geometry> geometries;

        /// <summary>
        /// Gets or sets the current index being shown.
        /// </summary>
        public int CurrentIndex {
            // Setting the index redisplays the geometry. Without a non-empty list, the title loses
            // its counter and both navigation buttons are disabled. An index outside 0..Count-1
            // keeps the counter but clears the display. For example, index 2 of 5 shows "3 of 5"
            // with both buttons enabled.
            get => currentIndex;
            set {
                // Stored before validation, so the getter returns an out-of-range value such as -1
                // exactly as it was given.
                this.currentIndex = value;
                if ((this.geometries != null) && (this.geometries.Count > 0)) {
                    this.Text = ("3D Node Properties -  ") + ((this.currentIndex + 1)).ToString() +
                        (" of ") + (this.geometries.Count).ToString();
                    if (((this.currentIndex >= 0) && (this.currentIndex < this.geometries.Count))) {
                        this.SetGeometry(this.geometries[this.currentIndex]);
                        // For example, index 4 of 5 disables Next and enables Previous, and index
                        // 0 of a one-item list disables both.
                        this.barButtonItemNext.Enabled = (this.currentIndex < (this.geometries.Count - 1));
                        this.barButtonItemPrev.Enabled = (this.currentIndex > 0);
                    } else {
                        this.barButtonItemNext.Enabled = false;
                        this.barButtonItemPrev.Enabled = false;
                        // Clearing the display runs the whole SetGeometry path with null, which
                        // also detaches the record editor.
                        this.SetGeometry(null);
                    }
                } else {
                    this.Text = "3D Node Properties";
                    this.barButtonItemNext.Enabled = false;
                    this.barButtonItemPrev.Enabled = false;
                    this.SetGeometry(null);
                }
            }
        }

        /// <summary>
        /// Exposes the same bar manager whose layout HandleCustomizations restores and saves.
        /// </summary>
        public BarManager BarManager => this.barManager1;

        public System.Collections.Generic.IList<Geometry> Geometries {
            get => this.geometries;
            // Assigning a list always jumps to the first item and clears the status caption.
            set {
                // Clears the "Filtering" caption that ShowBusy leaves behind. Nothing else resets
                // it.
                this.barStaticItem5.Caption = "  ";
                this.geometries = value;
                // Assigning 0 runs the setter even when the index is already 0, so a null or empty
                // list still clears the display.
                this.CurrentIndex = 0;
            }
        }

        /// <summary>
        /// DoEvents lets the "Filtering" caption paint before the caller continues with blocking
        /// work on the UI thread.
        /// </summary>
        public bool ShowBusy {
            set {
                // The assigned value is ignored, so assigning false also shows "Filtering".
                this.barStaticItem5.Caption = ("Filtering");
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Exports the vertical grid as Unicode text with "|" between columns, then decodes the
        /// stream back to a string for the clipboard.
        /// </summary>
        void vGridControlEx1_Copy(
            object sender,
            System.EventArgs e) {
            // GetBuffer returns the stream's internal array, which can be longer than the written
            // data. That is why the decode below is limited to f.Length bytes.
            System.IO.MemoryStream f = new System.IO.MemoryStream();
            // The grid is exported in UTF-16 and decoded below with the same encoding. Any other
            // pairing would garble the text.
            this.vGridControlEx1.ExportToText(f, new DevExpress.XtraPrinting.TextExportOptions(("|"), System.Text.Encoding.Unicode, DevExpress.XtraPrinting.TextExportMode.Text));
            Clipboard.SetText((System.Text.Encoding.Unicode.GetString(f.GetBuffer(), 0, (int)f.Length)));
        }

        /// <summary>
        /// Appends one read-only display row. formatString applies only when formatType is not
        /// None.
        /// </summary>
        void AddRow(string caption, object value, DevExpress.Utils.FormatType formatType, string formatString) {
            // Rows.Add returns the new row's position, which the following lines use to reach that
            // row and set its properties.
            int index = this.vGridControlEx1.Rows.Add(new DevExpress.XtraVerticalGrid.Rows.EditorRow());
            this.vGridControlEx1.Rows[index].Properties.Caption = caption;
            this.vGridControlEx1.Rows[index].Properties.Value = value;
            this.vGridControlEx1.Rows[index].Properties.Format.FormatType = formatType;
            this.vGridControlEx1.Rows[index].Properties.Format.FormatString = formatString;
        }

        /// <summary>
        /// Rebuilds every view for geo, which may be null. The profile control is pushed only when
        /// its tab is showing; HandleGridUpdate covers the other tabs. OnGeometryChanged fires
        /// last, after all views hold the new geometry.
        /// </summary>
        void SetGeometry(Geometry geo) {
            // Stored first, because the layer getter, HandleGridUpdate and the toggle handlers all
            // read this field during the rest of the method.
            this.geometry = geo;

            // A null geo leaves the property grid empty.
            this.propertyGridControl1.SelectedObject = geo;

            // When the profile tab is showing, HandleGridUpdate later assigns the same geometry a
            // second time.
            if (this.xtraTabControl1.SelectedTab == this.xtraTabPageProfile) {
                this.xtraUserControlLinestringProfile1.Geometry = this.geometry;
            }

            // The custom tab control loses all its pages on every geometry change, with or without
            // a geometry.
            this.xtraTabControlCustom.TabPages.Clear();

            // Row changes are batched between BeginDataUpdate and EndDataUpdate; the End call
            // comes after both branches so the pair always matches.
            this.vGridControlEx1.BeginDataUpdate();
            // AddRow only appends, so without this clear the rows of every earlier geometry would
            // pile up.
            this.vGridControlEx1.Rows.Clear();

            if (this.layer != null) {
                // For a non-null geometry this enabled state is set again further down, so it
                // lasts only when geo is null and the else branch then disables it anyway.
                this.barToggleSwitchItem2.Enabled = this.layer.Selectable;
            }

            if (geo != null) {

                // Added as a top-level row. The AddRow rows follow it as siblings, not as
                // children.
                this.vGridControlEx1.Rows.Add(
                    new DevExpress.XtraVerticalGrid.Rows.CategoryRow(
                        ("Spatial Properties")));

                DevExpress.Utils.FormatType n = DevExpress.Utils.FormatType.Numeric;
                // N2 shows two decimals with thousands separators, so 1234.5 displays as
                // "1,234.50".
                string o = ("N2");

                // Starts as the original geometry, so in a projected scene the measurements use
                // scene coordinates directly.
                Geometry geocv = geo;
                string unitName;

                // In an unprojected scene, measurements come from a Cartesian copy, and the unit
                // is the ellipsoid axis unit, or blank if that unit is null. At 100000 vertices or
                // more the conversion is skipped and an empty Geometry is measured instead. In
                // projected scenes the first unit's name is used.
                if (!this.Manager.ProjectionData.IsProjected) {
                    if (geo.VertexCount < 100000) {
                        geocv = this.Manager.ProjectionData.ToCartesian(geo);
                    } else {
                        geocv = new Geometry();
                    }
                    unitName = this.Manager.ProjectionData.EllipsoidAxisUnit ?? string.Empty;
                } else {
                    unitName = this.Manager.ProjectionData.Units[0].Name;
                }

                // With a unit name of m, the captions read "Length (m)", "Area (m2)" and "Volume
                // (m3)". A blank unit gives "Length ()".
                AddRow(("Length (") + unitName + (")"), geocv.Length(), n, o);
                AddRow(("Area (") + unitName + ("2)"), geocv.Area(), n, o);
                AddRow(("Volume (") + unitName + ("3)"), geocv.Volume(), n, o);

                // The centroid, normal and counts use the original geometry, not the converted
                // copy, so they stay in scene coordinates.
                Geometry cent = geo.Centroid();
                // Centroid returns a Geometry, and only its X, Y and Z are shown.
                AddRow(("X Center"), cent.X, n, o);
                AddRow(("Y Center"), cent.Y, n, o);
                AddRow(("Z Center"), cent.Z, n, o);

                SPoint3D normal = geo.PlaneNormal();
                // "0.00°" rounds to two decimals and appends the degree sign, so 45.678 shows as
                // "45.68°".
                AddRow(("Normal Azimuth"), normal.AzimuthDegrees(), n, ("0.00°"));
                // Elevation is the complement of the zenith angle. A normal with a zenith of 30°
                // shows an elevation of 60°; a vertical normal, with a zenith of 0°, shows 90°.
                AddRow(("Normal Elevation"), (90 - normal.ZenithDegrees()), n, ("0.00°"));

                // With "#,#", 12345 shows as "12,345", while a count of 0 shows as an empty cell,
                // because both digit placeholders are optional.
                AddRow(("Node Count"), geo.VertexCount, n, ("#,#"));
                AddRow(("Geometry Count"), geo.NumGeometries(), n, ("#,#"));

                // Shown as plain text, with no numeric format applied.
                AddRow(("3D Extents"), geo.Bounds().ToString(),
                    DevExpress.Utils.FormatType.None, string.Empty);
                AddRow(("Is Valid"), geo.IsValid(), DevExpress.Utils.FormatType.None, string.Empty);
                AddRow(("Is Closed"), geo.IsClosed(), DevExpress.Utils.FormatType.None, string.Empty);

                // The description box is read-only, so this text is display only.
                this.textEditDescription.Text = (this.layer != null) ? this.layer.Description : string.Empty;

                DataRow r = geo.Tag as DataRow;
                if (r != null) {

                    DataTable t = r.Table;

                    this.xtraUserControlEditRecord1.Layer = this.layer;
                    // This is the row's position in the table's Rows collection. A row that is not
                    // in that collection gives -1.
                    this.xtraUserControlEditRecord1.CurrentRecordIndex = t.Rows.IndexOf(r);


                    // Remembers the checked image column by name, so that paging to another record
                    // of the same table keeps showing the same image field.
                    CheckedListBoxControl.CheckedItemCollection cii = this.checkedListBoxControl1.CheckedItems;

                    string currentImage = string.Empty;

                    if (cii.Count > 0) {
                        // The list is in single-check mode, so the first checked item is the only
                        // one. Its text is the column name, because items are added as strings.
                        currentImage = cii[0].ToString();
                    }

                    // Only columns typed as System.Drawing.Image are listed. If the remembered
                    // name is not among them, the first listed column is checked. If there are
                    // none, nothing is checked.
                    this.checkedListBoxControl1.Items.Clear();
                    foreach (DataColumn c in t.Columns) {
                        if (c.DataType == typeof(System.Drawing.Image)) {
                            // Add returns the new item's position, which is used to check that
                            // same item when its name matches.
                            int ic = this.checkedListBoxControl1.Items.Add(c.ColumnName);
                            if (c.ColumnName == currentImage) {
                                this.checkedListBoxControl1.Items[ic].CheckState = System.Windows.Forms.CheckState.Checked;
                            }
                        }
                    }

                    if (this.checkedListBoxControl1.CheckedItems.Count == 0 && this.checkedListBoxControl1.Items.Count > 0) {
                        // Fallback when the remembered column is gone. For example, moving to a
                        // table whose only image column is "Photo" checks "Photo".
                        this.checkedListBoxControl1.Items[0].CheckState = System.Windows.Forms.CheckState.Checked;
                    }

                } else {
                    // IRow records get the record editor, but the image list is not rebuilt, so it
                    // keeps whatever the previous DataRow left in it.
                    IRow r2 = geo.Tag as IRow;

                    if (r2 != null) {

                        ITable t = r2.Table;

                        this.xtraUserControlEditRecord1.Layer = this.layer;
                        // The IRow supplies its own index instead of a lookup in the table.
                        this.xtraUserControlEditRecord1.CurrentRecordIndex = r2.Index;
                    }

                }

                // Setting Checked here raises the CheckedChanged handlers, which write the same
                // values back to the geometry and refresh the scene.
                this.barToggleSwitchItem1.Checked = geo.Visible;
                this.barToggleSwitchItem2.Checked = geo.Highlighted;

                // Visible is enabled for every shown geometry. Highlighted is enabled only when
                // there is no layer or the layer is selectable.
                this.barToggleSwitchItem1.Enabled = true;
                this.barToggleSwitchItem2.Enabled = (this.layer == null) || this.layer.Selectable;
            } else {
                // Unchecking here raises CheckedChanged as well, but the geometry field is already
                // null, so those handlers return without writing anything.
                this.barToggleSwitchItem1.Checked = false;
                this.barToggleSwitchItem2.Checked = false;

                this.barToggleSwitchItem1.Enabled = false;
                this.barToggleSwitchItem2.Enabled = false;

                // With no geometry the record editor is detached and index -1 marks that no record
                // is current.
                this.xtraUserControlEditRecord1.Layer = null;
                // -1 tells the record editor that no record is current.
                this.xtraUserControlEditRecord1.CurrentRecordIndex = -1;
                // Cleared here because the description is only set when there is a geometry.
                this.textEditDescription.Text = string.Empty;
            }

            this.vGridControlEx1.EndDataUpdate();

            // Runs after EndDataUpdate, so the tab refresh sees the finished rows and the new
            // geometry.
            this.HandleGridUpdate();

            // Fires for a null geometry too, so subscribers must handle CurrentGeometry being
            // null.
            if (OnGeometryChanged != null) {
                OnGeometryChanged(this, new EventArgs());
            }
        }

        public event EventHandler OnGeometryChanged;

        void copyToClipboardRing_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            // Copies the geometry's text form. Clipboard errors are reported to the user instead
            // of propagating.
            if (this.geometry == null) { return; }

            try {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // ToStringBuilder appends the geometry's text into the builder. The builder is
                // placed on the clipboard only after the whole text is written.
                this.geometry.ToStringBuilder(sb);
                System.Windows.Forms.Clipboard.SetText(sb.ToString());
            } catch (System.Exception ex) {
                System.Windows.Forms.MessageBox.Show(("Could not place the shape into the clipboard. Windows returned the following error: ") + ex.Message);
            }
        }

        void editFeatureBarItem_ItemClick(
            object sender,
            ItemClickEventArgs e) {

            // A missing layer does not block editing; only a layer that disallows graphic editing
            // does. Editing starts by making an EditGeometryCommand the manager's current command.
            Layer l = this.layer;

            if (l != null && !l.AllowGraphicEditing) {
                System.Windows.Forms.MessageBox.Show(("The Layer ") + l.Description + (" does not allow for the graphic nodes to be edited."));
                return;
            }

            // With no manager or no geometry, the click does nothing and shows no message.
            if (this.Manager != null && this.geometry != null) {
                this.Manager.CurrentCommand =
                    new EditGeometryCommand(this.geometry);
            }
        }

        void xtraTabControl1_SelectedIndexChanged(
            object sender,
            System.EventArgs e) {
            // Switching tabs feeds the current geometry to the newly shown tab, which makes up for
            // the updates skipped while it was hidden.
            this.HandleGridUpdate();
        }

        /// <summary>
        /// Feeds the geometry only to the tab that is showing, so hidden tabs do no work. The
        /// Conduit ribbon group is shown only on the Profile tab.
        /// </summary>
        void HandleGridUpdate() {
            if (this.xtraTabControl1.SelectedTab == this.xtraTabPageProfile) {
                this.xtraUserControlLinestringProfile1.Geometry = this.geometry;
            }

            if (this.xtraTabControl1.SelectedTab == this.xtraTabPageAttributes) {
                // The vertex grid is fed only on the Attributes tab, so it can hold an older
                // geometry while another tab is showing.
                this.xtraUserControlVertexGrid1.Geometry = this.geometry;
            }

            this.ribbonPageGroup4.Visible = this.xtraTabControl1.SelectedTab == this.xtraTabPageProfile;

            // Runs on every refresh, but returns at once unless the Images tab is selected.
            this.DateCustomControls();
        }

        /// <summary>
        /// Runs only while the Images tab is selected. The updatingCustomControls flag stays set
        /// until the finally block, so pictureEditCustom_EditValueChanged does not write these
        /// loads back into the row.
        /// </summary>
        private void DateCustomControls() {
            if (this.xtraTabControl1.SelectedTab == this.xtraTabPageCustom) {

                try {
                    this.updatingCustomControls = true;

                    if (this.layer != null) {
                        // Without a layer, ReadOnly keeps its previous value.
                        this.pictureEditCustom.ReadOnly = !this.layer.AllowGraphicEditing;
                    }

                    CheckedListBoxControl.CheckedItemCollection e =
                        this.checkedListBoxControl1.CheckedItems;

                    // Cleared first, so a missing column or a non-image value leaves the editor
                    // empty rather than showing the previous shape's picture.
                    this.pictureEditCustom.EditValue = null;

                    // With nothing checked, the editor stays cleared.
                    if (e.Count > 0) {
                        string s = e[0].ToString();
                        // The null-conditional returns null when there is no geometry, and the
                        // check below then skips the load.
                        DataRow dr = this.geometry?.GetData();

                        // The column list can be left over from an earlier table, since IRow
                        // geometries do not rebuild it, so the name is checked against this row's
                        // table.
                        if (dr != null && dr.Table.Columns.Contains(s)) {
                            // The as cast gives null for DBNull or non-image values, so the editor
                            // then shows its "Drop Image Here.." text.
                            System.Drawing.Image i = dr[s] as System.Drawing.Image;
                            if (i != null) {
                                // The editor receives a clone, so changes made in the editor do
                                // not alter the image object held in the row.
                                i = i.Clone() as System.Drawing.Image;
                            }
                            this.pictureEditCustom.EditValue = i;
                        }
                    }

                } finally {
                    // Reset in finally, so an exception while loading still allows later edits to
                    // be written back.
                    this.updatingCustomControls = false;
                }

            }

        }

        /// <summary>
        /// Profile display options are read from user settings on load and written back on closing,
        /// so they persist between sessions.
        /// </summary>
        void frmGeometryProperties_Load(
            object sender,
            System.EventArgs e) {

            // These defaults replace the designer values, so the form opens with the options saved
            // at the last close.
            this.xtraUserControlLinestringProfile1.Use3DDistance = Properties.Settings.Default.DefaultProfileDistanceType3D;
            this.xtraUserControlLinestringProfile1.LayoutSettings = Properties.Settings.Default.ProfileGridSettings;
            this.xtraUserControlLinestringProfile1.Interval = Properties.Settings.Default.ProfileInterval;
            this.xtraUserControlLinestringProfile1.ShowAngle = Properties.Settings.Default.ProfileAngle;
            this.xtraUserControlLinestringProfile1.ShowAngleDegrees = Properties.Settings.Default.ProfileAngleDegrees;
            this.xtraUserControlLinestringProfile1.ShowSlope = Properties.Settings.Default.ProfileSlope;
            this.xtraUserControlLinestringProfile1.ShowElevation = Properties.Settings.Default.ProfileElevation;

        }

        void frmGeometryProperties_FormClosing(
            object sender,
            System.Windows.Forms.FormClosingEventArgs e) {

            // Saves the same seven options that the Load handler reads, in the same order. An
            // option added to one list must also be added to the other.
            Properties.Settings.Default.DefaultProfileDistanceType3D = this.xtraUserControlLinestringProfile1.Use3DDistance;
            Properties.Settings.Default.ProfileGridSettings = this.xtraUserControlLinestringProfile1.LayoutSettings;
            Properties.Settings.Default.ProfileInterval = this.xtraUserControlLinestringProfile1.Interval;
            Properties.Settings.Default.ProfileAngle = this.xtraUserControlLinestringProfile1.ShowAngle;
            Properties.Settings.Default.ProfileAngleDegrees = this.xtraUserControlLinestringProfile1.ShowAngleDegrees;
            Properties.Settings.Default.ProfileSlope = this.xtraUserControlLinestringProfile1.ShowSlope;
            Properties.Settings.Default.ProfileElevation = this.xtraUserControlLinestringProfile1.ShowElevation;

            // The closing handler detaches the data, scene manager and geometry from the child
            // controls after saving the settings.
            Properties.Settings.Default.Save();

            // Detached after saving, so the profile values were already read from live controls.
            this.xtraUserControlEditRecord1.Data = null;
            this.xtraUserControlVertexGrid1.SceneManager = null;
            this.xtraUserControlVertexGrid1.Geometry = null;
        }

        /// <summary>
        /// Called by the Isolate and Pan buttons with the current layer, which may be null.
        /// </summary>
        public System.Action<BrireLix.Spatial.VU.Layer> IsolateLayer;

        void barButtonItemRingClipboardHeader_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            // Both profile copy handlers call CopyToClipBoard and differ only in this flag.
            this.xtraUserControlLinestringProfile1.CopyToClipBoard(true);
        }

        void copyCompleteProfileToClipboard_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            this.xtraUserControlLinestringProfile1.CopyToClipBoard(false);
        }

        /// <summary>
        /// Runs on click and re-reads Highlighted from the geometry, after CheckedChanged has
        /// already written it, then redraws.
        /// </summary>
        void barToggleSwitchItem2_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            if ((this.geometry != null)) {
                // Reads the geometry back into the toggle, so the switch shows the state that
                // CheckedChanged stored.
                this.barToggleSwitchItem2.Checked = this.geometry.Highlighted;
                this.sceneManager.RefreshScenes();
            }
        }

        void barButtonItem2_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            // The layer becomes the manager's current layer before the callback runs, so the
            // callback sees it as current.
            if (this.geometry != null && this.sceneManager != null) {
                // The layer is null when the geometry's Tag is neither a DataRow nor an IRow, and
                // that null is still assigned and passed on.
                this.sceneManager.CurrentLayer = this.layer;
                this.IsolateLayer?.Invoke(this.layer);
            }
        }

        void barButtonItemPrev_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            // Navigation goes through CurrentIndex, so the redisplay and button states are handled
            // by its setter.
            if ((this.geometries != null) && (this.CurrentIndex > 0)) {
                // The decrement goes through the setter, which redisplays the geometry and updates
                // both buttons.
                this.CurrentIndex--;
            }
        }

        void barButtonItemNext_ItemClick(
            object sender,
            ItemClickEventArgs e) {
            // Count - 1 is the last valid index, so Next stops there. For a 5-item list, clicks at
            // index 4 do nothing.
            if ((this.geometries != null) && this.CurrentIndex < this.geometries.Count - 1) {
                this.CurrentIndex++;
                return;
            }
        }

        /// <summary>
        /// Writes the toggle to the geometry. The manager is checked for null here but not in the
        /// Visible handler, which reaches sceneManager whenever a geometry is shown.
        /// </summary>
        void barToggleSwitchItem2_CheckedChanged(
            object sender,
            ItemClickEventArgs e) {
            if ((this.geometry != null)) {
                // FireHighlightedChanged runs before RefreshScenes, so listeners can update before
                // the scenes redraw.
                this.geometry.Highlighted = this.barToggleSwitchItem2.Checked;
                if (this.sceneManager != null) {
                    this.sceneManager.FireHighlightedChanged();
                    this.sceneManager.RefreshScenes();
                }
            }
        }

        void barToggleSwitchItem1_CheckedChanged(
            object sender,
            ItemClickEventArgs e) {
            if ((this.geometry != null)) {
                // Visibility changes are reported as a filter change, and the scenes are redrawn
                // after that.
                this.geometry.Visible = this.barToggleSwitchItem1.Checked;
                this.sceneManager.FireFilteredChanged();
                this.sceneManager.RefreshScenes();
            }
        }

        /// <summary>
        /// Switching the checked column reloads the picture for that column.
        /// </summary>
        void checkedListBoxControl1_ItemCheck(
            object sender,
            DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            // The picture is reloaded through the same path as a tab change, under the
            // updatingCustomControls guard.
            this.DateCustomControls();
        }

        /// <summary>
        /// Set only by DateCustomControls around its own loads, so that programmatic EditValue
        /// changes are not written back to the row.
        /// </summary>
        bool updatingCustomControls = false;
        /// <summary>
        /// Stores a picture that was dropped or edited into the checked image column of the
        /// geometry's DataRow. It does nothing while the Images tab is hidden or while
        /// DateCustomControls is loading.
        /// </summary>
        void pictureEditCustom_EditValueChanged(
            object sender,
            EventArgs e) {
            if (this.xtraTabControl1.SelectedTab == this.xtraTabPageCustom) {
                if (this.updatingCustomControls) return;
                // we need to update the row
                DevExpress.XtraEditors.CheckedListBoxControl.CheckedItemCollection cico = this.checkedListBoxControl1.CheckedItems;
                if (cico.Count > 0) {
                    string currentImage = cico[0].ToString();
                    DataRow dr = this.geometry?.GetData();

                    if (dr != null && dr.Table.Columns.Contains(currentImage)) {
                        // Stores the editor's current value, which after a load is the clone
                        // handed to the editor, not the original image object.
                        dr[currentImage] = this.pictureEditCustom.EditValue;
                    }
                }
            }
        }

#region Layering
        protected override void Dispose(bool disposing) {
            // The container holds the bar manager and the toolbar form manager, which were created
            // with it in InitializeComponent.
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
#endregion

#region layering

        private IContainer components;

        /// <summary>
        /// The main tab control. Its SelectedIndexChanged event drives HandleGridUpdate.
        /// </summary>
        private TabControl xtraTabControl1;
        /// <summary>
        /// Titled "Node Properties". It hosts the property grid and its description panel.
        /// </summary>
        private TabPage xtraTabPageVertices;
        /// <summary>
        /// Titled "Tabular Data". It hosts the record editor and the layer description.
        /// </summary>
        private TabPage xtraTabPageSphericalProperties;

        private Label label1;
        private TextBox textEditDescription;
        /// <summary>
        /// Titled "Spatial Properties". It hosts the measurement grid that SetGeometry rebuilds.
        /// </summary>
        private TabPage xtraTabPageNodes;
        
        private global::BrireLix.Spatial.Controls.UserControls.ucVertexEdit xtraUserControlVertexGrid1;

        private global::DevExpress.XtraBars.BarManager barManager1;
        private global::DevExpress.XtraBars.BarDockControl barDockControlTop;
        private global::DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private global::DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private global::DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemTabularData;
        private DevExpress.XtraBars.BarButtonItem barButtonItemProfile;
        private TabPage xtraTabPageProfile;
        private ucLinestringProfile xtraUserControlLinestringProfile1;
        private SplitContainerControl splitControl1;
        private PropertyGridControl propertyGridControl1;
        private PropertyDescriptionControl propertyDescriptionControl1;
        private System.Windows.Forms.Panel xtraPanelToolbars;
        private VGridControl vGridControlEx1;

        private BarSubItem barSubItem2;
        private BarButtonItem barButtonItemCopyRecord;
        private BarButtonItem barButtonItemPasteRecord;
        private ucEditRecord xtraUserControlEditRecord1;
        /// <summary>
        /// Titled "Images". DateCustomControls and the picture editor act only while this tab is
        /// selected.
        /// </summary>
        private TabPage xtraTabPageCustom;
        private TabControl xtraTabControlCustom;
        private TabPage xtraTabPageAttributes;
        private BarButtonItem barButtonItemEditFeature;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControlLC;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageLoadWhatIf;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupDataContents;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFilter;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.ToolbarForm.ToolbarFormControl toolbarFormControl1;
        private DevExpress.XtraBars.ToolbarForm.ToolbarFormManager toolbarFormManager1;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        /// <summary>
        /// The "Highlighted" toggle. It has both a CheckedChanged handler and an ItemClick handler.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barToggleSwitchItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPanToSelected;
        private DevExpress.XtraBars.BarButtonItem barButtonItemZoomToSelected;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        /// <summary>
        /// The "Conduit" group, which HandleGridUpdate shows only on the Profile tab.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNext;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrev;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupNavigation;
        /// <summary>
        /// The "Visible" toggle, wired only to CheckedChanged.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barToggleSwitchItem1;
        /// <summary>
        /// The status bar item for the "Filtering" caption, blanked when a list is assigned.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem barStaticItem5;

        private TabPage xtraTabPage1;
        private PictureEdit pictureEditCustom;
        private SplitContainerControl splitContainerControl1;
        /// <summary>
        /// Lists image-typed columns in single-check mode, so at most one column is checked at a
        /// time.
        /// </summary>
        private CheckedListBoxControl checkedListBoxControl1;

        /// <summary>
        /// Creates the controls and wires their handlers. Several items share a handler: the Pan
        /// button runs barButtonItem2_ItemClick like Isolate, barButtonItemProfile and
        /// barButtonItemEditFeature both start editing, barButtonItemZoomToSelected shares the
        /// header copy with barButtonItemCopyRecord, and barButtonItemTabularData and
        /// barButtonItem1 both copy the geometry text.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeometryProperties));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            this.xtraTabControl1 = new System.Windows.Forms.TabControl();
            this.xtraTabPageSphericalProperties = new System.Windows.Forms.TabPage();
            this.xtraUserControlEditRecord1 = new global::BrireLix.Spatial.Controls.ucEditRecord();
            this.textEditDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.xtraTabPage1 = new System.Windows.Forms.TabPage();
            this.xtraTabControlCustom = new System.Windows.Forms.TabControl();
            this.xtraTabPageNodes = new System.Windows.Forms.TabPage();
            this.vGridControlEx1 = new DevExpress.XtraVerticalGrid.VGridControl();
            this.xtraTabPageVertices = new System.Windows.Forms.TabPage();
            this.splitControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.propertyGridControl1 = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.propertyDescriptionControl1 = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            this.xtraTabPageProfile = new System.Windows.Forms.TabPage();
            this.xtraUserControlLinestringProfile1 = new global::BrireLix.Spatial.Controls.ucLinestringProfile();
            this.xtraTabPageAttributes = new System.Windows.Forms.TabPage();
            this.xtraUserControlVertexGrid1 = new global::BrireLix.Spatial.Controls.UserControls.ucVertexEdit();
            this.xtraTabPageCustom = new System.Windows.Forms.TabPage();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.pictureEditCustom = new DevExpress.XtraEditors.PictureEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemTabularData = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemProfile = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemCopyRecord = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPasteRecord = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.checkedListBoxControl1 = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.xtraPanelToolbars = new System.Windows.Forms.Panel();
            this.ribbonControlLC = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditFeature = new DevExpress.XtraBars.BarButtonItem();
            this.barToggleSwitchItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItemPanToSelected = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemZoomToSelected = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNext = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPrev = new DevExpress.XtraBars.BarButtonItem();
            this.barToggleSwitchItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barStaticItem5 = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonPageLoadWhatIf = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupDataContents = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupFilter = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupNavigation = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.toolbarFormControl1 = new DevExpress.XtraBars.ToolbarForm.ToolbarFormControl();
            this.toolbarFormManager1 = new DevExpress.XtraBars.ToolbarForm.ToolbarFormManager(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPageSphericalProperties.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPageNodes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlEx1)).BeginInit();
            this.xtraTabPageVertices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitControl1)).BeginInit();
            this.splitControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl1)).BeginInit();
            this.xtraTabPageProfile.SuspendLayout();
            this.xtraTabPageAttributes.SuspendLayout();
            this.xtraTabPageCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditCustom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControl1)).BeginInit();
            this.xtraPanelToolbars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControlLC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Controls.Add(this.xtraTabPageSphericalProperties);
            this.xtraTabControl1.Controls.Add(this.xtraTabPage1);
            this.xtraTabControl1.Controls.Add(this.xtraTabPageNodes);
            this.xtraTabControl1.Controls.Add(this.xtraTabPageVertices);
            this.xtraTabControl1.Controls.Add(this.xtraTabPageProfile);
            this.xtraTabControl1.Controls.Add(this.xtraTabPageAttributes);
            this.xtraTabControl1.Controls.Add(this.xtraTabPageCustom);
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedIndex = 0;
            this.xtraTabControl1.Size = new System.Drawing.Size(1468, 584);
            this.xtraTabControl1.TabIndex = 1;
            this.xtraTabControl1.SelectedIndexChanged += new System.EventHandler(this.xtraTabControl1_SelectedIndexChanged);
            // 
            // xtraTabPageSphericalProperties
            // 
            this.xtraTabPageSphericalProperties.Controls.Add(this.xtraUserControlEditRecord1);
            this.xtraTabPageSphericalProperties.Controls.Add(this.textEditDescription);
            this.xtraTabPageSphericalProperties.Controls.Add(this.label1);
            this.xtraTabPageSphericalProperties.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPageSphericalProperties.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageSphericalProperties.Name = "xtraTabPageSphericalProperties";
            this.xtraTabPageSphericalProperties.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageSphericalProperties.Size = new System.Drawing.Size(1452, 537);
            this.xtraTabPageSphericalProperties.TabIndex = 2;
            this.xtraTabPageSphericalProperties.Text = "Tabular Data";
            this.xtraTabPageSphericalProperties.UseVisualStyleBackColor = true;
            // 
            // xtraUserControlEditRecord1
            // 
            this.xtraUserControlEditRecord1.AddingMode = false;
            this.xtraUserControlEditRecord1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.xtraUserControlEditRecord1.Data = null;
            this.xtraUserControlEditRecord1.Layer = null;
            this.xtraUserControlEditRecord1.Location = new System.Drawing.Point(12, 62);
            this.xtraUserControlEditRecord1.Manager = null;
            this.xtraUserControlEditRecord1.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.xtraUserControlEditRecord1.Name = "xtraUserControlEditRecord1";
            this.xtraUserControlEditRecord1.Size = new System.Drawing.Size(1418, 456);
            this.xtraUserControlEditRecord1.TabIndex = 0;
            // 
            // textEditDescription
            // 
            this.textEditDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditDescription.Location = new System.Drawing.Point(104, 12);
            this.textEditDescription.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textEditDescription.Name = "textEditDescription";
            this.textEditDescription.ReadOnly = true;
            this.textEditDescription.Size = new System.Drawing.Size(1322, 33);
            this.textEditDescription.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 17);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 25);
            this.label1.TabIndex = 2;
            this.label1.Text = "Description";
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.xtraTabControlCustom);
            this.xtraTabPage1.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPage1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPage1.Size = new System.Drawing.Size(1452, 543);
            this.xtraTabPage1.TabIndex = 3;
            this.xtraTabPage1.Text = "Custom Controls";
            this.xtraTabPage1.UseVisualStyleBackColor = true;
            // 
            // xtraTabControlCustom
            // 
            this.xtraTabControlCustom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlCustom.Location = new System.Drawing.Point(6, 6);
            this.xtraTabControlCustom.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabControlCustom.Name = "xtraTabControlCustom";
            this.xtraTabControlCustom.SelectedIndex = 0;
            this.xtraTabControlCustom.Size = new System.Drawing.Size(1440, 531);
            this.xtraTabControlCustom.TabIndex = 0;
            // 
            // xtraTabPageNodes
            // 
            this.xtraTabPageNodes.Controls.Add(this.vGridControlEx1);
            this.xtraTabPageNodes.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPageNodes.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageNodes.Name = "xtraTabPageNodes";
            this.xtraTabPageNodes.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageNodes.Size = new System.Drawing.Size(1452, 543);
            this.xtraTabPageNodes.TabIndex = 0;
            this.xtraTabPageNodes.Text = "Spatial Properties";
            this.xtraTabPageNodes.UseVisualStyleBackColor = true;
            // 
            // vGridControlEx1
            // 
            this.vGridControlEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGridControlEx1.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vGridControlEx1.Location = new System.Drawing.Point(6, 6);
            this.vGridControlEx1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.vGridControlEx1.Name = "vGridControlEx1";
            this.vGridControlEx1.OptionsBehavior.Editable = false;
            this.vGridControlEx1.OptionsBehavior.ResizeRowHeaders = false;
            this.vGridControlEx1.OptionsBehavior.ResizeRowValues = false;
            this.vGridControlEx1.OptionsView.MinRowAutoHeight = 19;
            this.vGridControlEx1.RecordWidth = 30;
            this.vGridControlEx1.RowHeaderWidth = 170;
            this.vGridControlEx1.Size = new System.Drawing.Size(1440, 531);
            this.vGridControlEx1.TabIndex = 0;
            // 
            // xtraTabPageVertices
            // 
            this.xtraTabPageVertices.Controls.Add(this.splitControl1);
            this.xtraTabPageVertices.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPageVertices.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageVertices.Name = "xtraTabPageVertices";
            this.xtraTabPageVertices.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageVertices.Size = new System.Drawing.Size(1452, 543);
            this.xtraTabPageVertices.TabIndex = 1;
            this.xtraTabPageVertices.Text = "Node Properties";
            this.xtraTabPageVertices.UseVisualStyleBackColor = true;
            // 
            // splitControl1
            // 
            this.splitControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitControl1.Horizontal = false;
            this.splitControl1.Location = new System.Drawing.Point(6, 6);
            this.splitControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.splitControl1.Name = "splitControl1";
            // 
            // splitControl1.Panel1
            // 
            this.splitControl1.Panel1.Controls.Add(this.propertyGridControl1);
            this.splitControl1.Panel1.Text = "Panel1";
            // 
            // splitControl1.Panel2
            // 
            this.splitControl1.Panel2.Controls.Add(this.propertyDescriptionControl1);
            this.splitControl1.Panel2.Text = "Panel2";
            this.splitControl1.Size = new System.Drawing.Size(1440, 531);
            this.splitControl1.SplitterPosition = 40;
            this.splitControl1.TabIndex = 0;
            this.splitControl1.Text = "splitContainerControl1";
            // 
            // propertyGridControl1
            // 
            this.propertyGridControl1.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(250)))));
            this.propertyGridControl1.Appearance.Category.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(153)))), ((int)(((byte)(182)))));
            this.propertyGridControl1.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(164)))), ((int)(((byte)(188)))));
            this.propertyGridControl1.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.propertyGridControl1.Appearance.Category.ForeColor = System.Drawing.Color.Black;
            this.propertyGridControl1.Appearance.Category.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.propertyGridControl1.Appearance.Category.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.Category.Options.UseBorderColor = true;
            this.propertyGridControl1.Appearance.Category.Options.UseFont = true;
            this.propertyGridControl1.Appearance.Category.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.propertyGridControl1.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.propertyGridControl1.Appearance.CategoryExpandButton.ForeColor = System.Drawing.Color.Black;
            this.propertyGridControl1.Appearance.CategoryExpandButton.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
            this.propertyGridControl1.Appearance.CategoryExpandButton.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.Empty.BackColor = System.Drawing.Color.White;
            this.propertyGridControl1.Appearance.Empty.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.propertyGridControl1.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.propertyGridControl1.Appearance.ExpandButton.ForeColor = System.Drawing.Color.Black;
            this.propertyGridControl1.Appearance.ExpandButton.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.ExpandButton.Options.UseBorderColor = true;
            this.propertyGridControl1.Appearance.ExpandButton.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyGridControl1.Appearance.FocusedRecord.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(180)))), ((int)(((byte)(191)))));
            this.propertyGridControl1.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.propertyGridControl1.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.propertyGridControl1.Appearance.FocusedRow.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.FocusedRow.Options.UseFont = true;
            this.propertyGridControl1.Appearance.FocusedRow.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(219)))), ((int)(((byte)(226)))));
            this.propertyGridControl1.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.propertyGridControl1.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(131)))), ((int)(((byte)(161)))));
            this.propertyGridControl1.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.HideSelectionRow.Options.UseFont = true;
            this.propertyGridControl1.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(164)))), ((int)(((byte)(188)))));
            this.propertyGridControl1.Appearance.HorzLine.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.RecordValue.BackColor = System.Drawing.Color.White;
            this.propertyGridControl1.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
            this.propertyGridControl1.Appearance.RecordValue.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.RecordValue.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.propertyGridControl1.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.propertyGridControl1.Appearance.RowHeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.propertyGridControl1.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.propertyGridControl1.Appearance.RowHeaderPanel.Options.UseBackColor = true;
            this.propertyGridControl1.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
            this.propertyGridControl1.Appearance.RowHeaderPanel.Options.UseFont = true;
            this.propertyGridControl1.Appearance.RowHeaderPanel.Options.UseForeColor = true;
            this.propertyGridControl1.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(164)))), ((int)(((byte)(188)))));
            this.propertyGridControl1.Appearance.VertLine.Options.UseBackColor = true;
            this.propertyGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridControl1.Location = new System.Drawing.Point(0, 0);
            this.propertyGridControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.propertyGridControl1.Name = "propertyGridControl1";
            this.propertyGridControl1.OptionsBehavior.ResizeRowHeaders = false;
            this.propertyGridControl1.OptionsView.MinRowAutoHeight = 19;
            this.propertyGridControl1.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.Default;
            this.propertyGridControl1.Size = new System.Drawing.Size(1440, 471);
            this.propertyGridControl1.TabIndex = 0;
            // 
            // propertyDescriptionControl1
            // 
            this.propertyDescriptionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyDescriptionControl1.Location = new System.Drawing.Point(0, 0);
            this.propertyDescriptionControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.propertyDescriptionControl1.Name = "propertyDescriptionControl1";
            this.propertyDescriptionControl1.PropertyGrid = this.propertyGridControl1;
            this.propertyDescriptionControl1.Size = new System.Drawing.Size(1440, 40);
            this.propertyDescriptionControl1.TabIndex = 0;
            this.propertyDescriptionControl1.TabStop = false;
            // 
            // xtraTabPageProfile
            // 
            this.xtraTabPageProfile.Controls.Add(this.xtraUserControlLinestringProfile1);
            this.xtraTabPageProfile.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPageProfile.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageProfile.Name = "xtraTabPageProfile";
            this.xtraTabPageProfile.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageProfile.Size = new System.Drawing.Size(1452, 543);
            this.xtraTabPageProfile.TabIndex = 4;
            this.xtraTabPageProfile.Text = "Profile";
            this.xtraTabPageProfile.UseVisualStyleBackColor = true;
            // 
            // xtraUserControlLinestringProfile1
            // 
            this.xtraUserControlLinestringProfile1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraUserControlLinestringProfile1.Interval = 1D;
            this.xtraUserControlLinestringProfile1.LayoutSettings = resources.GetString("xtraUserControlLinestringProfile1.LayoutSettings");
            this.xtraUserControlLinestringProfile1.Location = new System.Drawing.Point(6, 6);
            this.xtraUserControlLinestringProfile1.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.xtraUserControlLinestringProfile1.Name = "xtraUserControlLinestringProfile1";
            this.xtraUserControlLinestringProfile1.ShowAngle = false;
            this.xtraUserControlLinestringProfile1.ShowAngleDegrees = false;
            this.xtraUserControlLinestringProfile1.ShowElevation = false;
            this.xtraUserControlLinestringProfile1.ShowSlope = false;
            this.xtraUserControlLinestringProfile1.Size = new System.Drawing.Size(1440, 531);
            this.xtraUserControlLinestringProfile1.TabIndex = 0;
            this.xtraUserControlLinestringProfile1.Use3DDistance = false;
            // 
            // xtraTabPageAttributes
            // 
            this.xtraTabPageAttributes.Controls.Add(this.xtraUserControlVertexGrid1);
            this.xtraTabPageAttributes.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPageAttributes.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageAttributes.Name = "xtraTabPageAttributes";
            this.xtraTabPageAttributes.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageAttributes.Size = new System.Drawing.Size(1452, 543);
            this.xtraTabPageAttributes.TabIndex = 5;
            this.xtraTabPageAttributes.Text = "Attributes";
            this.xtraTabPageAttributes.ToolTipText = "Geometry Attributes";
            this.xtraTabPageAttributes.UseVisualStyleBackColor = true;
            // 
            // xtraUserControlVertexGrid1
            // 
            this.xtraUserControlVertexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraUserControlVertexGrid1.Geometry = null;
            this.xtraUserControlVertexGrid1.Location = new System.Drawing.Point(6, 6);
            this.xtraUserControlVertexGrid1.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.xtraUserControlVertexGrid1.Name = "xtraUserControlVertexGrid1";
            this.xtraUserControlVertexGrid1.SceneManager = null;
            this.xtraUserControlVertexGrid1.Size = new System.Drawing.Size(1440, 531);
            this.xtraUserControlVertexGrid1.TabIndex = 0;
            // 
            // xtraTabPageCustom
            // 
            this.xtraTabPageCustom.Controls.Add(this.splitContainerControl1);
            this.xtraTabPageCustom.Location = new System.Drawing.Point(8, 39);
            this.xtraTabPageCustom.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageCustom.Name = "xtraTabPageCustom";
            this.xtraTabPageCustom.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraTabPageCustom.Size = new System.Drawing.Size(1452, 543);
            this.xtraTabPageCustom.TabIndex = 6;
            this.xtraTabPageCustom.Text = "Images";
            this.xtraTabPageCustom.ToolTipText = "Geometry Images or Custom Attributes";
            this.xtraTabPageCustom.UseVisualStyleBackColor = true;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Location = new System.Drawing.Point(6, 6);
            this.splitContainerControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.pictureEditCustom);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.checkedListBoxControl1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(1440, 531);
            this.splitContainerControl1.SplitterPosition = 200;
            this.splitContainerControl1.TabIndex = 1;
            // 
            // pictureEditCustom
            // 
            this.pictureEditCustom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureEditCustom.Location = new System.Drawing.Point(0, 0);
            this.pictureEditCustom.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.pictureEditCustom.MenuManager = this.barManager1;
            this.pictureEditCustom.Name = "pictureEditCustom";
            this.pictureEditCustom.Properties.NullText = "Drop Image Here..";
            this.pictureEditCustom.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pictureEditCustom.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.True;
            this.pictureEditCustom.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.True;
            this.pictureEditCustom.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pictureEditCustom.Size = new System.Drawing.Size(1220, 531);
            this.pictureEditCustom.TabIndex = 0;
            this.pictureEditCustom.EditValueChanged += new System.EventHandler(this.pictureEditCustom_EditValueChanged);
            // 
            // barManager1
            // 
            this.barManager1.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("Profile View", new System.Guid("d90a2ea6-f673-4bc8-a159-2020e77e7da8")),
            new DevExpress.XtraBars.BarManagerCategory("Tabular Data", new System.Guid("89ac449e-2c91-4d76-8063-f2c3241b4783")),
            new DevExpress.XtraBars.BarManagerCategory("Filter", new System.Guid("f4a00e53-3e92-4d4a-9941-0e043c079dcc"))});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItem1,
            this.barButtonItemTabularData,
            this.barButtonItemProfile,
            this.barSubItem2,
            this.barButtonItemCopyRecord,
            this.barButtonItemPasteRecord,
            this.barButtonItem2});
            this.barManager1.MaxItemId = 10;
            this.barManager1.OptionsLayout.LayoutVersion = "20.2";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 62);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControlTop.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 944);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControlBottom.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 62);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 882);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1468, 62);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 882);
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "Create Table Files";
            this.barSubItem1.CategoryGuid = new System.Guid("f4a00e53-3e92-4d4a-9941-0e043c079dcc");
            this.barSubItem1.Id = 0;
            this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemTabularData),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemProfile)});
            this.barSubItem1.Name = "barSubItem1";
            // 
            // barButtonItemTabularData
            // 
            this.barButtonItemTabularData.Caption = "Copy to Clipboard";
            this.barButtonItemTabularData.CategoryGuid = new System.Guid("89ac449e-2c91-4d76-8063-f2c3241b4783");
            this.barButtonItemTabularData.Id = 1;
            this.barButtonItemTabularData.ImageOptions.Image = global::ImageResources.GetBitmap060();
            this.barButtonItemTabularData.Name = "barButtonItemTabularData";
            toolTipTitleItem1.Text = "Copy to Clipboard";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Copies the geometry as text to the clipboard.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonItemTabularData.SuperTip = superToolTip1;
            this.barButtonItemTabularData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.copyToClipboardRing_ItemClick);
            // 
            // barButtonItemProfile
            // 
            this.barButtonItemProfile.Caption = "Copy Header and Contents";
            this.barButtonItemProfile.CategoryGuid = new System.Guid("89ac449e-2c91-4d76-8063-f2c3241b4783");
            this.barButtonItemProfile.Id = 2;
            this.barButtonItemProfile.ImageOptions.Image = global::ImageResources.GetBitmap074();
            this.barButtonItemProfile.Name = "barButtonItemProfile";
            toolTipTitleItem2.Text = "Create Table Files";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Edits the nodes of the geometry in the 3D scene.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonItemProfile.SuperTip = superToolTip2;
            this.barButtonItemProfile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.editFeatureBarItem_ItemClick);
            // 
            // barSubItem2
            // 
            this.barSubItem2.Caption = "Tabular Data";
            this.barSubItem2.CategoryGuid = new System.Guid("d90a2ea6-f673-4bc8-a159-2020e77e7da8");
            this.barSubItem2.Id = 3;
            this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopyRecord),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPasteRecord)});
            this.barSubItem2.Name = "barSubItem2";
            // 
            // barButtonItemCopyRecord
            // 
            this.barButtonItemCopyRecord.Caption = "Copy Record";
            this.barButtonItemCopyRecord.CategoryGuid = new System.Guid("d90a2ea6-f673-4bc8-a159-2020e77e7da8");
            this.barButtonItemCopyRecord.Id = 4;
            this.barButtonItemCopyRecord.ImageOptions.Image = global::ImageResources.GetBitmap058();
            this.barButtonItemCopyRecord.Name = "barButtonItemCopyRecord";
            this.barButtonItemCopyRecord.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRingClipboardHeader_ItemClick);
            // 
            // barButtonItemPasteRecord
            // 
            this.barButtonItemPasteRecord.Caption = "Paste Record";
            this.barButtonItemPasteRecord.CategoryGuid = new System.Guid("d90a2ea6-f673-4bc8-a159-2020e77e7da8");
            this.barButtonItemPasteRecord.Id = 5;
            this.barButtonItemPasteRecord.ImageOptions.Image = global::ImageResources.GetBitmap059();
            this.barButtonItemPasteRecord.Name = "barButtonItemPasteRecord";
            this.barButtonItemPasteRecord.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.copyCompleteProfileToClipboard_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Isolate";
            this.barButtonItem2.Id = 9;
            this.barButtonItem2.ImageOptions.Image = ((global::System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.barButtonItem2.ImageOptions.LargeImage = ((global::System.Drawing.Image)(resources.GetObject("resource.LargeImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            toolTipTitleItem3.Text = "Isolate";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Centers the selected geometries in the 3D scene.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barButtonItem2.SuperTip = superToolTip3;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // checkedListBoxControl1
            // 
            this.checkedListBoxControl1.CheckMode = DevExpress.XtraEditors.CheckMode.Single;
            this.checkedListBoxControl1.CheckOnClick = true;
            this.checkedListBoxControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxControl1.Location = new System.Drawing.Point(0, 0);
            this.checkedListBoxControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.checkedListBoxControl1.Name = "checkedListBoxControl1";
            this.checkedListBoxControl1.Size = new System.Drawing.Size(200, 531);
            this.checkedListBoxControl1.TabIndex = 0;
            this.checkedListBoxControl1.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.checkedListBoxControl1_ItemCheck);
            // 
            // xtraPanelToolbars
            // 
            this.xtraPanelToolbars.Controls.Add(this.xtraTabControl1);
            this.xtraPanelToolbars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraPanelToolbars.Location = new System.Drawing.Point(0, 306);
            this.xtraPanelToolbars.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.xtraPanelToolbars.Name = "xtraPanelToolbars";
            this.xtraPanelToolbars.Size = new System.Drawing.Size(1468, 584);
            this.xtraPanelToolbars.TabIndex = 2;
            // 
            // ribbonControlLC
            // 
            this.ribbonControlLC.AutoSaveLayoutToXmlPath = "";
            this.ribbonControlLC.ExpandCollapseItem.Id = 0;
            this.ribbonControlLC.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControlLC.ExpandCollapseItem,
            this.ribbonControlLC.SearchEditItem,
            this.barButtonItem1,
            this.barButtonItemEditFeature,
            this.barToggleSwitchItem2,
            this.barButtonItemPanToSelected,
            this.barButtonItemZoomToSelected,
            this.barButtonItem3,
            this.barButtonItemNext,
            this.barButtonItemPrev,
            this.barToggleSwitchItem1,
            this.barStaticItem5});
            this.ribbonControlLC.Location = new System.Drawing.Point(0, 62);
            this.ribbonControlLC.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ribbonControlLC.MaxItemId = 11;
            this.ribbonControlLC.Name = "ribbonControlLC";
            this.ribbonControlLC.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageLoadWhatIf});
            this.ribbonControlLC.SearchItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control))));
            this.ribbonControlLC.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControlLC.ShowPageHeadersInFormCaption = DevExpress.Utils.DefaultBoolean.True;
            this.ribbonControlLC.ShowSearchItem = true;
            this.ribbonControlLC.Size = new System.Drawing.Size(1468, 244);
            this.ribbonControlLC.StatusBar = this.ribbonStatusBar;
            this.ribbonControlLC.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Copy Text to Clipboard";
            this.barButtonItem1.Id = 1;
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.copyToClipboardRing_ItemClick);
            // 
            // barButtonItemEditFeature
            // 
            this.barButtonItemEditFeature.Caption = "Copy Feature";
            this.barButtonItemEditFeature.Id = 2;
            this.barButtonItemEditFeature.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemEditFeature.ImageOptions.SvgImage")));
            this.barButtonItemEditFeature.Name = "barButtonItemEditFeature";
            this.barButtonItemEditFeature.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.editFeatureBarItem_ItemClick);
            // 
            // barToggleSwitchItem2
            // 
            this.barToggleSwitchItem2.Caption = "Highlighted";
            this.barToggleSwitchItem2.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.barToggleSwitchItem2.Id = 3;
            this.barToggleSwitchItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barToggleSwitchItem2.ImageOptions.SvgImage")));
            this.barToggleSwitchItem2.Name = "barToggleSwitchItem2";
            this.barToggleSwitchItem2.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barToggleSwitchItem2_CheckedChanged);
            this.barToggleSwitchItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barToggleSwitchItem2_ItemClick);
            // 
            // barButtonItemPanToSelected
            // 
            this.barButtonItemPanToSelected.Caption = "Pan";
            this.barButtonItemPanToSelected.Id = 4;
            this.barButtonItemPanToSelected.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemPanToSelected.ImageOptions.SvgImage")));
            this.barButtonItemPanToSelected.Name = "barButtonItemPanToSelected";
            this.barButtonItemPanToSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barButtonItemZoomToSelected
            // 
            this.barButtonItemZoomToSelected.Caption = "Paste Feature";
            this.barButtonItemZoomToSelected.Id = 5;
            this.barButtonItemZoomToSelected.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemZoomToSelected.ImageOptions.SvgImage")));
            this.barButtonItemZoomToSelected.Name = "barButtonItemZoomToSelected";
            this.barButtonItemZoomToSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRingClipboardHeader_ItemClick);
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "barButtonItem3";
            this.barButtonItem3.Id = 6;
            this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barButtonItemNext
            // 
            this.barButtonItemNext.Caption = "Next";
            this.barButtonItemNext.Id = 7;
            this.barButtonItemNext.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemNext.ImageOptions.SvgImage")));
            this.barButtonItemNext.Name = "barButtonItemNext";
            this.barButtonItemNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNext_ItemClick);
            // 
            // barButtonItemPrev
            // 
            this.barButtonItemPrev.Caption = "Previous";
            this.barButtonItemPrev.Id = 8;
            this.barButtonItemPrev.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemPrev.ImageOptions.SvgImage")));
            this.barButtonItemPrev.Name = "barButtonItemPrev";
            this.barButtonItemPrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPrev_ItemClick);
            // 
            // barToggleSwitchItem1
            // 
            this.barToggleSwitchItem1.Caption = "Visible";
            this.barToggleSwitchItem1.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.barToggleSwitchItem1.Id = 9;
            this.barToggleSwitchItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barToggleSwitchItem1.ImageOptions.SvgImage")));
            this.barToggleSwitchItem1.Name = "barToggleSwitchItem1";
            this.barToggleSwitchItem1.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barToggleSwitchItem1_CheckedChanged);
            // 
            // barStaticItem5
            // 
            this.barStaticItem5.Caption = "FilteredCount";
            this.barStaticItem5.Id = 10;
            this.barStaticItem5.Name = "barStaticItem5";
            // 
            // ribbonPageLoadWhatIf
            // 
            this.ribbonPageLoadWhatIf.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupDataContents,
            this.ribbonPageGroupFilter,
            this.ribbonPageGroup4,
            this.ribbonPageGroupNavigation});
            this.ribbonPageLoadWhatIf.Name = "ribbonPageLoadWhatIf";
            this.ribbonPageLoadWhatIf.Text = "Editing";
            // 
            // ribbonPageGroupDataContents
            // 
            this.ribbonPageGroupDataContents.ItemLinks.Add(this.barButtonItem1);
            this.ribbonPageGroupDataContents.ItemLinks.Add(this.barButtonItemEditFeature);
            this.ribbonPageGroupDataContents.Name = "ribbonPageGroupDataContents";
            this.ribbonPageGroupDataContents.Text = "Data";
            // 
            // ribbonPageGroupFilter
            // 
            this.ribbonPageGroupFilter.ItemLinks.Add(this.barToggleSwitchItem2);
            this.ribbonPageGroupFilter.ItemLinks.Add(this.barToggleSwitchItem1);
            this.ribbonPageGroupFilter.ItemLinks.Add(this.barButtonItemPanToSelected);
            this.ribbonPageGroupFilter.Name = "ribbonPageGroupFilter";
            this.ribbonPageGroupFilter.Text = "Visibility";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonItemZoomToSelected);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonItem3);
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            this.ribbonPageGroup4.Text = "Conduit";
            // 
            // ribbonPageGroupNavigation
            // 
            this.ribbonPageGroupNavigation.ItemLinks.Add(this.barButtonItemPrev);
            this.ribbonPageGroupNavigation.ItemLinks.Add(this.barButtonItemNext);
            this.ribbonPageGroupNavigation.Name = "ribbonPageGroupNavigation";
            this.ribbonPageGroupNavigation.Text = "Navigation";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.barStaticItem5);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 890);
            this.ribbonStatusBar.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbonControlLC;
            this.ribbonStatusBar.Size = new System.Drawing.Size(1468, 54);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // toolbarFormControl1
            // 
            this.toolbarFormControl1.Location = new System.Drawing.Point(0, 0);
            this.toolbarFormControl1.Manager = this.toolbarFormManager1;
            this.toolbarFormControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.toolbarFormControl1.Name = "toolbarFormControl1";
            this.toolbarFormControl1.Size = new System.Drawing.Size(1468, 62);
            this.toolbarFormControl1.TabIndex = 9;
            this.toolbarFormControl1.TabStop = false;
            this.toolbarFormControl1.ToolbarForm = this;
            // 
            // toolbarFormManager1
            // 
            this.toolbarFormManager1.DockControls.Add(this.barDockControl1);
            this.toolbarFormManager1.DockControls.Add(this.barDockControl2);
            this.toolbarFormManager1.DockControls.Add(this.barDockControl3);
            this.toolbarFormManager1.DockControls.Add(this.barDockControl4);
            this.toolbarFormManager1.Form = this;
            this.toolbarFormManager1.OptionsLayout.LayoutVersion = "20.2";
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 62);
            this.barDockControl1.Manager = this.toolbarFormManager1;
            this.barDockControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControl1.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 944);
            this.barDockControl2.Manager = this.toolbarFormManager1;
            this.barDockControl2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControl2.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 62);
            this.barDockControl3.Manager = this.toolbarFormManager1;
            this.barDockControl3.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControl3.Size = new System.Drawing.Size(0, 882);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(1468, 62);
            this.barDockControl4.Manager = this.toolbarFormManager1;
            this.barDockControl4.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.barDockControl4.Size = new System.Drawing.Size(0, 882);
            // 
            // frmGeometryProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1468, 944);
            this.Controls.Add(this.xtraPanelToolbars);
            this.Controls.Add(this.ribbonControlLC);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Controls.Add(this.toolbarFormControl1);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmGeometryProperties.IconOptions.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MinimizeBox = false;
            this.Name = "frmGeometryProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "3D Node Properties";
            this.ToolbarFormControl = this.toolbarFormControl1;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGeometryProperties_FormClosing);
            this.Load += new System.EventHandler(this.frmGeometryProperties_Load);
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPageSphericalProperties.ResumeLayout(false);
            this.xtraTabPageSphericalProperties.PerformLayout();
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPageNodes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlEx1)).EndInit();
            this.xtraTabPageVertices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitControl1)).EndInit();
            this.splitControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl1)).EndInit();
            this.xtraTabPageProfile.ResumeLayout(false);
            this.xtraTabPageAttributes.ResumeLayout(false);
            this.xtraTabPageCustom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControl1)).EndInit();
            this.xtraPanelToolbars.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControlLC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
#endregion
    }
}
