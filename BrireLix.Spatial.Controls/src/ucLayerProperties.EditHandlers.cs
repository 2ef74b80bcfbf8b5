/*
 * Drives a layer-properties panel whose event handlers push edits straight into the shared _Layer
 * object and its colour mappers, theme list and heat map colour list. Several groups of check
 * boxes and columns are kept mutually exclusive by handlers that clear or set one another, and
 * those handlers run in chains through each other's change events. A family of static swathe
 * builders renders small preview bitmaps from the current colour maps, images and styling
 * controls, and the palette windows opened by the palette buttons are handed this control.
 * DrawGeometryExample is shared by the live preview label and the styling swathe, so both always
 * draw the same layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.Controls.Charts;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Scripting;
using Process = System.Diagnostics.Process;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils.Drawing;
using BrireLix.Spatial.Controls.Pallette;
using static BrireLix.Spatial.VU.SceneManager;
using DevExpress.Utils;


namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : UserControl
    {
        #region ucLayerProperties
        /// <summary>
        /// Swaps the loader UI's connection string for a predefined one, or restores the user's own
        /// string when the empty entry is picked. Example: the user typed custom string X and then
        /// picks predefined A; X is remembered and A is shown. Picking the empty entry restores X.
        /// Picking A again leaves X remembered, because A is found by LookupConnectionString.
        /// </summary>
        private void cbPredefinedConnections_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string cs = cbPredefinedConnections.SelectedItem.ToString();
            var loader = GetCurrentLoader();
            if (loader != null)
            {
                // Either the first control in the properties group is a DefaultLayerLoaderUICtl,
                // or the loader UI comes from GetCurrentLoaderUI. Both branches apply the same
                // remember-and-replace rule.
                DefaultLayerLoaderUICtl uictl = this.gbLoaderProperties.Controls[0] as DefaultLayerLoaderUICtl;

                string old;
                if (uictl != null)
                {
                    old = uictl.ConnectionString;
                    // Only a string the layer cannot look up is treated as custom. This keeps a
                    // predefined string from overwriting the remembered custom one.
                    if (_Layer.LookupConnectionString(old) == null)
                    {
                        currentCustomConnectionString = old;
                    }
                    if (cs == "")
                    {
                        uictl.ConnectionString = currentCustomConnectionString;
                    }
                    else
                    {
                        uictl.ConnectionString = cs;
                    }
                }
                else
                {
                    var ldrUi = GetCurrentLoaderUI();
                    old = ldrUi.ConnectionString;
                    if (_Layer.LookupConnectionString(old) == null)
                    {
                        currentCustomConnectionString = old;
                    }
                    if (cs == "")
                    {
                        ldrUi.ConnectionString = currentCustomConnectionString;
                    }
                    else
                    {
                        ldrUi.ConnectionString = cs;
                    }
                }
            }
        }

        /// <summary>
        /// Auto load and dynamic load exclude each other, and fit-on-auto-load needs auto load.
        /// Setting one box fires the other boxes' handlers, so the rules cascade. For example,
        /// checking dynamic load clears auto load, and that in turn clears fit-on-auto-load.
        /// </summary>
        private void cbAutoLoad_CheckedChanged(object sender, EventArgs e)
        {
            if (cbAutoLoad.Checked)
            {
                cbDynamicLoad.Checked = false;
            }
            else
            {
                cbFitOnAutoLoad.Checked = false;
            }
        }

        private void cbFitOnAutoLoad_CheckedChanged(object sender, EventArgs e)
        {
            if (cbFitOnAutoLoad.Checked)
            {
                cbAutoLoad.Checked = true;
            }
        }

        private void cbDynamicLoad_CheckedChanged(object sender, EventArgs e)
        {
            if (cbDynamicLoad.Checked)
            {
                cbAutoLoad.Checked = false;
            }
            // The record limit only applies to dynamic loading, so its label and spinner follow
            // that box.
            lblMaxDynamicRec.Visible = numUDMaxDynamicRecs.Visible = cbDynamicLoad.Checked;
        }

        /// <summary>
        /// Rebuilds the settings panel for the chosen chart provider. The panel is cleared first so
        /// it only ever holds one editor.
        /// </summary>
        private void cbChartProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            IChartProvider p = cbChartType.SelectedItem as IChartProvider;
            pnlSettings.Controls.Clear();
            if (p == null)
            {
                currentChartProvider = null;
            }
            else
            {
                //don't clone if it's they layer chartprovider because we're just viewing/modifying it
                if (_Layer.ChartProvider?.GetType() == p.GetType())
                {
                    // Edits go directly to the layer's own provider instance when the types match.
                    // Any other type gets a fresh CloneType copy, which leaves the list entry
                    // itself untouched.
                    currentChartProvider = _Layer.ChartProvider;
                }
                else
                {
                    currentChartProvider = p.CloneType();
                }

                // The UI returned for the provider is used both as a Control and as an
                // IChartEditUI, with Layer assigned before Provider.
                Control ctl = ChartProviderUIMaps.GetUI(currentChartProvider) as Control;
                (ctl as IChartEditUI).Layer = _Layer;
                (ctl as IChartEditUI).Provider = currentChartProvider;
                ctl.Dock = DockStyle.Fill;
                pnlSettings.Controls.Add(ctl);
            }
        }

        /// <summary>
        /// Asks for a theme name until it is unused or the dialog is cancelled. A cancel returns
        /// before anything on the layer changes.
        /// </summary>
        private void btnNewTheme_Click(object sender, EventArgs e)
        {
            if (WarnReadOnly())
            {
                return;
            }
            string nm = "";
            LayerTheme t;
            while (true)
            {
                frmThemeName f = new frmThemeName();
                if (f.ShowDialog(this) != DialogResult.OK)
                {
                    f.Dispose();
                    return;
                }
                nm = f.ThemeName;
                f.Dispose();
                if (_Layer.Themes.ContainsKey(nm))
                {
                    MessageBox.Show("The theme name '" + nm + "' is already in use");
                }
                else
                {
                    break;
                }
            }
            t = new LayerTheme(_Layer, nm, null); //this creates a new theme
            //so that it can be applied, we force a FromString
            t.FromString(_Layer.CurrentTheme.ToString());
            t.Name = nm;
            _Layer.Themes.Add(t); //finally we add it to the set of themes
            _Layer.CurrentTheme = t;
            // Clearing DataSource before rebinding makes the grid read the theme collection again,
            // so the added theme appears.
            gridThemes.DataSource = null;
            gridThemes.DataSource = _Layer.Themes;
            RefreshControlFromTheme();
        }

        /// <summary>
        /// Returns true after telling the user when the engine's layer set is read only. Callers
        /// must return at once on true.
        /// </summary>
        private bool WarnReadOnly()
        {
            if (_Layer.Engine.LayerSet.IsReadOnly)
            {
                MessageBox.Show("This data is read only");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the connections dialog the layer's child set and every entry from the loader
        /// combo. Any entry that is not an ILayerLoader becomes a null in the list.
        /// </summary>
        private void cmdConnections_Click(object sender, EventArgs e)
        {
            frmLayerConnections f = new frmLayerConnections();
            f.LayerSet = _Layer.Children;
            List<ILayerLoader> lst = new List<ILayerLoader>();
            foreach (var i in cbLoader.Items)
            {
                lst.Add(i as ILayerLoader);
            }
            f.Loaders = lst;
            f.ShowDialog(this);
        }

        /// <summary>
        /// Replaces the numeric colour map with a new StepColourMapper that fills its own items
        /// through SetDataMineColourMap. Confirmation is asked only when the map already has items,
        /// and both No and Cancel abort.
        /// </summary>
        private void cmdDataMineColours_Click(object sender, System.EventArgs e)
        {
            if (_Layer.NumberColourMapper.Items.Count > 0)
            {
                if (MessageBox.Show("Are you sure you want to replace the current colour map?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    return;
                }
            }
            cbMapType.SelectedIndex = 1; //step mapper
            _Layer.NumberColourMapper.Items.Clear();
            StepColourMapper m = new StepColourMapper(_Layer);
            m.SetDataMineColourMap();
            _Layer.NumberColourMapper = m;
            // The grid is rebound to the new mapper's item list, because the old list has been
            // cleared and is no longer the layer's mapper.
            gcNumberTheme.DataSource = m.Items;
        }
        #endregion

        #region cbTheme
        private void luTextFormat_EditValueChanged(object sender, System.EventArgs e)
        {
            // Copies the chosen lookup value into the free text box, where the format can still be
            // edited by hand.
            txtTextFormat.Text = luTextFormat.EditValue.ToString();
        }

        #region CustomColourBoxes
        /// <summary>
        /// Opens the scene tip editor, giving it an empty DataTable that is used only for its
        /// columns. There is one text column per possible computed expression, in tuple order (name
        /// first), plus any image-typed columns from the layer's data when that data is a
        /// DataTable.
        /// </summary>
        private void cmdEditSceneTip_Click(object sender, EventArgs e)
        {
            frmSceneTip f = new frmSceneTip();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                List<Tuple<string, Type>> exprs = new DataSourceComputedValue(_Layer).PossibleExpressions();
                exprs.Sort();
                System.Data.DataTable t = new System.Data.DataTable();
                foreach (var e2 in exprs)
                {
                    t.Columns.Add(e2.Item1);
                }
                DataTable table = _Layer.Data as System.Data.DataTable;
                if (table != null)
                {
                    foreach (System.Data.DataColumn e2 in table.Columns)
                    {
                        if (e2.DataType == typeof(System.Drawing.Image))
                        {
                            // Only image columns are copied from the layer table, and they keep
                            // their Image type. If one shares a name with an expression column,
                            // Columns.Add throws and the catch below reports it.
                            t.Columns.Add(e2.ColumnName, typeof(System.Drawing.Image));
                        }
                    }
                }
                f.DataSource = t;
                f.RTFText = _Layer.SceneTip;
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // The layer's scene tip is written only when the dialog returns OK.
                    _Layer.SceneTip = f.RTFText;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to show scene tips dialog: " + ex.Message);
            }
            finally
            {
                // The wait cursor is restored in finally, so it is reset even when building the
                // table or showing the dialog fails.
                Cursor.Current = Cursors.Default;
                f.Dispose();
            }
        }
        #endregion

        #region txtDiameter
        /// <summary>
        /// Shared change handler that makes the font sample label repaint with the current text
        /// settings.
        /// </summary>
        private void RefreshTextDisplay(object sender, EventArgs e)
        {
            lblFontExample.Invalidate();
        }
        #endregion

        #region stringsdropdown
        private void cmdStringSortAscending_Click(object sender, EventArgs e)
        {
            // Sorts the string colour map with no sort property, in the direction named by the
            // button.
            _Layer.StringColourMapper.ApplySort(null, ListSortDirection.Ascending);
        }

        private void cmdStringSortDescending_Click(object sender, EventArgs e)
        {
            _Layer.StringColourMapper.ApplySort(null, ListSortDirection.Descending);
        }

        /// <summary>
        /// On Delete, the selected rows are first resolved to their items and only then removed.
        /// Removing during the first loop would shift the row handles still being read.
        /// </summary>
        private void gcStringTheme_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                List<LayerThemeItem> selectedItems = new List<LayerThemeItem>();
                foreach (int row in gvStringTheme.GetSelectedRows())
                {
                    LayerThemeItem item = gvStringTheme.GetRow(row) as LayerThemeItem;
                    selectedItems.Add(item);
                }
                foreach (LayerThemeItem item in selectedItems)
                {
                    _Layer.StringColourMapper.Remove(item);
                }
            }
        }
        #endregion

        #region numbersdropdown
        /// <summary>
        /// Same two-pass delete as for the string map, but the items are removed from the numeric
        /// mapper's Items list.
        /// </summary>
        private void gcNumberTheme_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                List<LayerThemeItem> selectedItems = new List<LayerThemeItem>();
                foreach (int row in gvNumberTheme.GetSelectedRows())
                {
                    LayerThemeItem item = gvNumberTheme.GetRow(row) as LayerThemeItem;
                    selectedItems.Add(item);
                }
                foreach (LayerThemeItem item in selectedItems)
                {
                    _Layer.NumberColourMapper.Items.Remove(item);
                }
            }
        }

        private void cmdNumbersSortAsc_Click(object sender, EventArgs e)
        {
            // The ascending button passes false and the descending button passes true to
            // Items.Sort.
            _Layer.NumberColourMapper.Items.Sort(false);
        }

        private void cmdNumbersSortDsc_Click(object sender, EventArgs e)
        {
            _Layer.NumberColourMapper.Items.Sort(true);
        }

        /// <summary>
        /// Reverses the colours while keeping each item in its position, by swapping colours from
        /// both ends toward the middle. With 5 items, pairs (0,4) and (1,3) swap and item 2 keeps
        /// its colour.
        /// </summary>
        private void cmdNumbersFlipColours_Click(object sender, EventArgs e)
        {
            // The copy only gives indexed access. The items themselves are shared, so setting
            // Color changes the mapper's items.
            List<LayerThemeItem> lst = new List<LayerThemeItem>(_Layer.NumberColourMapper.Items);
            for (int i = 0; i < lst.Count / 2; i++)
            {
                Color t = lst[i].Color;
                lst[i].Color = lst[lst.Count - i - 1].Color;
                lst[lst.Count - i - 1].Color = t;
            }
            // Only item properties changed, not the list, so the grid is told to re-read its data.
            gcNumberTheme.RefreshDataSource();
        }
        #endregion
        #endregion

        #region Basic Stuff
        /// <summary>
        /// Loads the layer image shown in the picture box. SVG files, matched case-insensitively,
        /// are rendered to a bitmap at scale 1 through the DevExpress SVG classes. Other formats
        /// load through Image.FromFile, and any load error is shown to the user.
        /// </summary>
        private void cmdChangeLayerImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Choose layer image";
            dlg.CheckFileExists = true;
            dlg.Filter = "Image files|*.bmp;*.ico;*.png;*.gif;*.jpg;*.svg";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    if (dlg.FileName.EndsWith(".svg", StringComparison.CurrentCultureIgnoreCase))
                    {
                        picLayerImage.Image = new DevExpress.Utils.Svg.SvgBitmap(DevExpress.Utils.Svg.SvgImage.FromFile(dlg.FileName)).Render(null, 1, DefaultBoolean.Default, DefaultBoolean.Default);
                    }
                    else
                    {
                        picLayerImage.Image = System.Drawing.Image.FromFile(dlg.FileName);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to set layer image: " + ex.Message);
                }
            }
        }

        private void cmdLayerImageClear_Click(object sender, EventArgs e)
        {
            // Only a Yes answer clears the image. No and Cancel leave it as it is.
            if (MessageBox.Show("Are you sure?", "Clear Layer Image", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                picLayerImage.Image = null;
            }
        }

        private void chkBorder_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hides the display-only settings and rebuilds the tab set from the box state before the
        /// value is stored on the layer.
        /// </summary>
        private void chkDisplay_CheckedChanged(object sender, EventArgs e)
        {
            UpdateVisibilityForDisplayProp();
            SetupTabPagesUsed();
            _Layer.Display = chkDisplay.Checked;
        }

        private void UpdateVisibilityForDisplayProp()
        {
            bool show = chkDisplay.Checked;
            lblDimension.Visible = show;
            numDimension.Visible = show;
            lblDisplayFrom.Visible = show;
            lblDisplayTo.Visible = show;
            numScaleFrom.Visible = show;
            numScaleTo.Visible = show;
            zcTransparency.Visible = show;
            lblTransparency.Visible = show;
            chkSnapable.Visible = show;
            cbSelectable.Visible = show;
        }

        /// <summary>
        /// Rebuilds the tab pages from allTabs each time, so repeated calls never add a page twice.
        /// When display is off, only pages whose Tag text is "Common" are added, and pages with no
        /// Tag are left out.
        /// </summary>
        private void SetupTabPagesUsed()
        {
            tabMain.TabPages.Clear();
            if (chkDisplay.Checked)
            {
                tabMain.TabPages.AddRange(allTabs.ToArray()); 
            }
            else
            {
                tabMain.TabPages.AddRange(allTabs.FindAll(tp => tp.Tag?.ToString()  == "Common").ToArray());
            }

            // Dependent layers hide the data, projection and input transform pages by name after
            // the rebuild.
            if (_Layer.IsDependent)
            {
                this.MakeTabPageInvisible("Data");
                this.MakeTabPageInvisible("Projection");
                this.MakeTabPageInvisible("Input Transform");
            }
            // For read-only layers, the controls on these pages are disabled rather than the pages
            // being removed.
            if (_Layer.IsReadOnly)
            {
                foreach (DevExpress.XtraTab.XtraTabPage p in new DevExpress.XtraTab.XtraTabPage[] {tpGeneral, tpData, tpProjection, tpStyling, tpText, tpThematics, tpInputTransform})
                {
                    DisableChildren(p);
                }
            }
        }
        #endregion

        #region Thematics
        #region HeatMap
        private void chkHeatMapAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            pnlHeatMapAdvanced.Visible = chkHeatMapAdvanced.Checked;
        }
        #endregion

        #region clear settings buttons
        /// <summary>
        /// An empty string means no column is chosen; the three buttons below do the same for their
        /// own fields.
        /// </summary>
        private void cmdClearImageSizeColumn_Click(object sender, EventArgs e)
        {
            ctlDataExpressionImageSizeColumn.Value = "";
        }

        private void cmdClearImageColumn_Click(object sender, EventArgs e)
        {
            ctlDataExpressionImageColumn.Value = "";
        }

        private void cmdHeatMapClearColumn_Click(object sender, EventArgs e)
        {
            cmbHeatMapColumn.Value = "";
        }

        private void cmdClearColourColumn_Click(object sender, EventArgs e)
        {
            ctlDataExpressionColourColumn.Value = "";
        }

        /// <summary>
        /// Unlike the numeric flip, this reverses the order of the items themselves. It copies
        /// them, reverses the copy, then clears the layer list and adds them back in reversed
        /// order.
        /// </summary>
        private void cmdHeatMapFlipColours_Click(object sender, EventArgs e)
        {
            List<LayerThemeItem> colours = new List<LayerThemeItem>(_Layer.HeatMapColours);
            colours.Reverse();
            _Layer.HeatMapColours.Clear();
            foreach (LayerThemeItem col in colours)
            {
                _Layer.HeatMapColours.Add(col);
            }
        }

        private void cmdClearHeatMapColours_Click(object sender, EventArgs e)
        {
            _Layer.HeatMapColours.Clear();
        }

        /// <summary>
        /// Resets the heat map colours through the current theme rather than the layer list
        /// directly.
        /// </summary>
        private void cmdHeatMapDefaultColours_Click(object sender, EventArgs e)
        {
            _Layer.CurrentTheme.SetDefaultHeatMapColours();
        }
        #endregion

        #region screentip
        /// <summary>
        /// A heat map column and a colour column are mutually exclusive. Choosing a heat map column
        /// clears the colour column and empties both colour mappers. A blank or whitespace value
        /// changes nothing.
        /// </summary>
        private void cmbHeatMapColumn_Validated(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(cmbHeatMapColumn.Value))
            {
                ctlDataExpressionColourColumn.Value = "";
                _Layer.StringColourMapper.Clear();
                _Layer.NumberColourMapper.Items.Clear();
            }
        }

        /// <summary>
        /// Choosing a colour column only clears the heat map column. The heat map colour list is
        /// kept.
        /// </summary>
        private void cbColourColumn_Validated(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(ctlDataExpressionColourColumn.Value))
            {
                cmbHeatMapColumn.Value = "";
            }
        }
        #endregion

        #region Pallette Utils
        /// <summary>
        /// Splits the bitmap into equal vertical bands, one per map item, and lets the mapper draw
        /// each thumbnail. Example: width 100 with 3 items gives bands 33 wide at x = 0, 33 and 66.
        /// An empty map returns a blank bitmap of the requested size.
        /// </summary>
        private static Bitmap GetSwathe(INumberColourMapper mapper, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            int count = mapper.Items.Count;
            if (count != 0)
            {
                int each = width / count;
                using (Graphics ig = Graphics.FromImage(ret))
                {
                    for (int i = 0; i < count; i++)
                    {
                        mapper.DrawThumbnail(ig, i, each * i, 0, each, ret.Height);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Same banding as the numeric swathe, but each item's thumbnail is rebuilt from its colour
        /// at band size before being drawn. Building the swathe therefore replaces the items'
        /// stored thumbnails.
        /// </summary>
        private static Bitmap GetSwathe(StringThemeMapper mapper, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            int count = mapper.Count;
            if (count != 0)
            {
                int each = width / count;
                using (Graphics ig = Graphics.FromImage(ret))
                {
                    for (int i = 0; i < count; i++)
                    {
                        mapper[i].MakeThumbnailFromColour(mapper[i].Color, each, ret.Height);
                        ig.DrawImage(mapper[i].ThumbNail, i * each, 0, each, ret.Height);
                    }
                }
            }
            return ret;
        }

        #region numStringThemePallette
        private void cmdThematicColoursPallette_Click(object sender, EventArgs e)
        {
            // The string palette is used only when the strings tab is selected. Every other tab
            // gets the numeric palette.
            if (tabColourMaps.SelectedTabPage == tpColourMapStrings)
            {
                frmPallette.Show(this.ParentForm, new ThematicColourTextPallete(this), "");
            }
            else
            {
                frmPallette.Show(this.ParentForm, new ThematicColourNumberPallete(this), "");
            }
        }
        #endregion

        #region cbHeatColoursPallette
        /// <summary>
        /// Fills one solid band per heat map colour, in list order, using the same width/count
        /// banding.
        /// </summary>
        static Bitmap GetSwathe(BindingList<LayerThemeItem> hm, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            int count = hm.Count;
            if (count != 0)
            {
                int each = width / count;
                using (Graphics ig = Graphics.FromImage(ret))
                {
                    for (int i = 0; i < count; i++)
                    {
                        using (SolidBrush b = new SolidBrush(hm[i].Color))
                        {
                            ig.FillRectangle(b, i * each, 0, each, ret.Height);
                        }
                    }
                }
            }
            return ret;
        }

        private void cmdHeatColoursPallette_Click(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ThematicHeatMapPallete(this), "");
        }
        #endregion

        #region cbThemeImageMapPallette
        /// <summary>
        /// Walks the dictionary values in enumeration order. A font glyph is drawn in black at its
        /// natural size, starting at its band. An image is stretched to fill its band.
        /// </summary>
        static Bitmap GetSwathe(IDictionary<string, LayerThemeItem> map, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            int count = map.Count;
            if (count != 0)
            {
                int each = width / count;
                int i = 0;
                using (Graphics ig = Graphics.FromImage(ret))
                {
                    foreach (LayerThemeItem itm in map.Values)
                    {
                        if (itm.ImageWrapper.IsFont())
                        {
                            ig.DrawString(new string(itm.ImageWrapper.Ch, 1), itm.ImageWrapper.Font, Brushes.Black, i * each, 0);
                        }
                        else
                        {
                            ig.DrawImage(itm.ImageWrapper.Image, i * each, 0, each, ret.Height);
                        }
                        i++;
                    }
                }
            }
            return ret;
        }

        private void cmdThemeImageMapPallette_Click(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ThematicImagePallete(this), "");
        }
        #endregion

        #region cmbThemeEffectsPallette
        /// <summary>
        /// Draws the text sample into a new bitmap through the same routine the control uses, so
        /// the palette preview matches what is shown.
        /// </summary>
        static Bitmap GetTextSwathe(ucLayerProperties lp, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            using (Graphics ig = Graphics.FromImage(ret))
            {
                lp.DrawTextSample(ig, width, height);
            }
            return ret;
        }

        private void cmdThemeTextEffectsPallette_Click(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ThematicTextPallete(this), "");
        }
        #endregion

        #region cmbStylingPallette
        /// <summary>
        /// Uses DrawGeometryExample, the same drawing as the live preview label, at the requested
        /// size.
        /// </summary>
        static Bitmap GetGeometrySwathe(ucLayerProperties lp, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            using (Graphics ig = Graphics.FromImage(ret))
            {
                lp.DrawGeometryExample(ig, width, height);
            }
            return ret;
        }

        private void cmdStylingPallette_Click(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new BasicStylingPallette(this), "");
        }
        #endregion

        #region cbThemesPallette
        /// <summary>
        /// Puts the geometry swathe in the left half and the text swathe in the right half. Both
        /// are built at half width and drawn unscaled.
        /// </summary>
        static Bitmap GetThemeSwathe(ucLayerProperties lp, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            using (Graphics ig = Graphics.FromImage(ret))
            {
                using (Bitmap geo = GetGeometrySwathe(lp, width / 2, height))
                {
                    ig.DrawImageUnscaled(geo, new Point(0, 0));
                }
                using (Bitmap txt = GetTextSwathe(lp, width / 2, height))
                {
                    ig.DrawImageUnscaled(txt, new Point(width / 2, 0));
                }
            }
            return ret;
        }

        private void cmdThemesPallette_Click(object sender, EventArgs e)
        {
            if (WarnReadOnly())
            {
                return;
            }
            // Checks read-only first. This is the only palette given a non-empty third argument,
            // the question about replacing the current theme, while the others pass an empty
            // string.
            frmPallette.Show(this.ParentForm, new ThemePallette(this), "Are you sure you want to replace the current theme with the selected item");
        }
        #endregion

        #region cbLineImages
        /// <summary>
        /// Draws the start image at the left edge and the end image from the middle, both unscaled
        /// and each only when present.
        /// </summary>
        static Bitmap GetLineImageSwathe(ucLayerProperties lp, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            using (Graphics ig = Graphics.FromImage(ret))
            {
                if (lp.pbStartImage.Image != null)
                {
                    ig.DrawImageUnscaled(lp.pbStartImage.Image, new Point(0, 0));
                }
                if (lp.pbEndImage.Image != null)
                {
                    ig.DrawImageUnscaled(lp.pbEndImage.Image, new Point(width / 2, 0));
                }
            }
            return ret;
        }

        /// <summary>
        /// Shows the layer's current start and end images through the Layer property.
        /// </summary>
        private void UpdateDisplayOfLineImages()
        {
            pbStartImage.Image = Layer.StartImage.Image;
            pbEndImage.Image = Layer.EndImage.Image;
        }

        private void cmdLineImagesPallette_Click(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new LineImagesPallete(this), "");
        }
        #endregion

        #region cmbImagesAndIconsPallette
        /// <summary>
        /// Draws the default image at the left edge and the selected image from the middle,
        /// unscaled, skipping any missing image.
        /// </summary>
        static Bitmap GetImageIconSwathe(ucLayerProperties lp, int width, int height)
        {
            Bitmap ret = new Bitmap(width, height);
            using (Graphics ig = Graphics.FromImage(ret))
            {
                if (lp.pbDefaultImage.Image != null)
                {
                    ig.DrawImageUnscaled(lp.pbDefaultImage.Image, new Point(0, 0));
                }
                if (lp.pbSelectedImage.Image != null)
                {
                    ig.DrawImageUnscaled(lp.pbSelectedImage.Image, new Point(width / 2, 0));
                }
            }
            return ret;
        }

        private void cmdImagesAndIconsPallette_Click(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ImageIconPallete(this), "");
        }
        #endregion
        #endregion

        #region cbAdvanced
        /// <summary>
        /// Paints the live preview at the label's current size, using the shared drawing routine.
        /// </summary>
        private void lblGeometryExample_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int w = lblGeometryExample.Width;
            int h = lblGeometryExample.Height;
            DrawGeometryExample(g, w, h);
        }

        /// <summary>
        /// Shared change handler for the styling inputs. Invalidating the label makes its Paint
        /// handler redraw the example.
        /// </summary>
        private void RefreshGeometry(object sender, EventArgs e)
        {
            lblGeometryExample.Invalidate();
        }

        /// <summary>
        /// Draws, from left to right, a point centred at w/8, a short line from w/4 + w/12 running
        /// w/12 long, a filled ellipse at w/2 + w/12, and a selected point at 7w/8. Example with w
        /// = 240, h = 40, line width 2, border width 1: line from x 80 to 100 at y 20, ellipse at
        /// (140,10) sized 20x20, selected point at x 210.
        /// </summary>
        void DrawGeometryExample(Graphics g, int w, int h)
        {
            int bw = (int)numLineBorderWidth.Value;
            int lw = (int)numLineWidth.Value;
            float[] dash1 = new float[] { (float)numDashLength.Value, (float)numSpaceLength.Value };
            float[] dash2 = new float[] { (float)numBorderDash.Value, (float)numBorderSpace.Value };

            // The border pass runs first and uses wider strokes, so the normal pass painted over
            // it leaves the border showing as an outline. With border 1 and line width 2, the
            // border point is 6 wide and the border pen is 4 wide.
            if (bw > 0)
            {
                using (var bFill = new SolidBrush(cpBorderColour.Color))
                {
                    using (var fp = new Pen(cpBorderColour.Color, (lw + bw * 2)))
                    {
                        BrireLix.Spatial.VU.Layer.SetPenStyle(fp, XmlHelper.LinePatternFromString(cbBorderPattern.Text), dash2[0], dash2[1]);
                        int d = (bw + lw) * 2;
                        g.FillEllipse(bFill, w / 8f - d / 2f, h / 2f - d / 2f, d, d);
                        int x = w / 4 + w / 12;
                        int dx = w / 12;
                        g.DrawLine(fp, x, h / 2, x + dx, h / 2);
                    }
                }
            }

            using (var fp = new SolidBrush(cpDefault.Color))
            {
                using (var p = new Pen(cpDefault.Color, lw))
                {
                    BrireLix.Spatial.VU.Layer.SetPenStyle(p, XmlHelper.LinePatternFromString(cbLinePattern.Text), dash1[0], dash1[1]);
                    // The point is drawn twice as wide as the line width, centred on the same spot
                    // as the border point.
                    int d = lw * 2;
                    g.FillEllipse(fp, w / 8f - d / 2f, h / 2f - d / 2f, d, d);
                    int x = w / 4 + w / 12;
                    int dx = w / 12;
                    g.DrawLine(p, x, h / 2, x + dx, h / 2);
                    int x1 = w / 2 + w / 12;
                    int dx1 = (w) / 12;
                    int y1 = (h) / 4;
                    int dy1 = h / 2;
                    g.FillEllipse(fp, x1, y1, dx1, dy1);
                    if (bw > 0)
                    {
                        // The ellipse outline uses the border colour and width but the main line
                        // pattern and dash settings.
                        using (var p2 = new Pen(cpBorderColour.Color, (float)bw))
                        {
                            BrireLix.Spatial.VU.Layer.SetPenStyle(p2, XmlHelper.LinePatternFromString(cbLinePattern.Text), dash1[0], dash1[1]);
                            g.DrawEllipse(p2, x1, y1, dx1, dy1);
                        }
                    }
                    float sx = (w) * (3 / 4.0f) + w / 8f;
                    // The selected marker's size comes from the selected-thickness spinner,
                    // centred vertically on h/2.
                    int len = (int)numSelectedThickness.Value;
                    using (var fp2 = new SolidBrush(cpSelected.Color))
                    {
                        g.FillEllipse(fp2, sx, h / 2f - len / 2f, len, len);
                    }
                }
            }
        }
        #endregion

        #region ColourMaps
        /// <summary>
        /// Any edited cell makes the numeric items re-index, so order-dependent state follows the
        /// new values.
        /// </summary>
        private void gvNumberTheme_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Layer.NumberColourMapper.Items.ReIndex();
        }

        private void gvNumberTheme_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Sets DisplayError so that rejected input in the numeric grid is shown to the user as
            // an error.
            e.ExceptionMode = ExceptionMode.DisplayError;
        }

        private void cmbThemeNumberFormat_TextChanged(object sender, EventArgs e)
        {
            // The value column's display format follows the typed format text on every change.
            gcNumberValue.DisplayFormat.FormatString = cmbThemeNumberFormat.Text;
        }

        /// <summary>
        /// Inserts a blank item before the focused row of the visible map. With no focused row
        /// (index -1) it inserts at the top, and tabs other than the two maps do nothing.
        /// </summary>
        private void tsColourMapMenuInsert_Click(object sender, EventArgs e)
        {
            if (tabColourMaps.SelectedTabPage == tpColourMapNumbers)
            {
                int index = gvNumberTheme.GetFocusedDataSourceRowIndex();
                if (index == -1)
                {
                    index = 0;
                }
                _Layer.NumberColourMapper.Items.Insert(index, new LayerThemeItem(_Layer));
            }
            else
            {
                if (tabColourMaps.SelectedTabPage == tpColourMapStrings)
                {
                    int index = gvStringTheme.GetFocusedDataSourceRowIndex();
                    if (index == -1)
                    {
                        index = 0;
                    }
                    _Layer.StringColourMapper.Insert(index, new LayerThemeItem(_Layer));
                }
            }
        }
        #endregion
        #endregion
    }
}
