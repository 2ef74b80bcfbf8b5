/*
 * Event handlers and drawing helpers let a user edit the current layer's colour themes, filters,
 * scene tip, images, heat map colours and line style through WinForms and DevExpress editors. Most
 * handlers read a control and write the value straight to currentLayer or to its string or number
 * colour mapper, and the grids show those mappers' item lists. The static render methods each
 * return a new thumbnail bitmap of the requested size, and the palette handlers open frmPallette
 * with a host object built around this control. DrawLegendSymbols serves both the on-screen line
 * preview and the line legend thumbnail, so the two share one layout. The display checkbox decides
 * which controls and tab pages are shown, and the tab pages are rebuilt from the stored tabPages
 * list on every toggle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using System.ComponentModel;

using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls.Pallette;
using BrireLix.Spatial.VU;

using spatial = BrireLix.Spatial;

using DevExpress.Utils;
using DevExpress.Utils.Colors;

using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : System.Windows.Forms.UserControl
    {
        private void ApplyDataMineColourMap(object sender, EventArgs e)
        {
            // Confirmation is asked only when the number mapper already has items. Both No and
            // Cancel abort, so only an explicit Yes overwrites the palette.
            if(this.currentLayer.NumberColourMapper.Items.Count > 0)
            {
                if (MessageBox.Show("Are you sure you want to overwrite the existing colour pallette?", string.Empty, MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes) return;
            }

            this.chartComboTwo.SelectedIndex = 1;

            // The old mapper's items are cleared before the mapper is replaced. The grid is then
            // rebound to the new mapper's Items so it stops showing the discarded list.
            this.currentLayer.NumberColourMapper.Items.Clear();

            StepColourMapper cm = new StepColourMapper(this.currentLayer);
            cm.SetDataMineColourMap();
            this.currentLayer.NumberColourMapper = cm;
            this.colorGridTwo.DataSource = cm.Items;
        }

        private void ShowEditValueAsText(object sender, EventArgs e)
        {
            this.extraTextBox.Text = ((DevExpress.XtraEditors.BaseEdit)this.lookUpLayerType).EditValue.ToString();
        }        

        private void EditSceneTip(object sender, EventArgs e)
        {
            // The editor form is created outside the try so that the finally block can always
            // dispose it, even when building the field table throws.
            frmSceneTip frm = new spatial.Controls.Forms.frmSceneTip();
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // An empty table is built with one column per possible expression, in sorted
                // order, plus each Image-typed column of the layer's data. It carries no rows and
                // only gives the scene-tip editor a schema to offer fields from.
                List<string> possibles = new DataSourceComputedValue(this.currentLayer).PossibleExpressions();
                possibles.Sort();
                DataTable dt = new DataTable();
                foreach(string s in possibles)
                {
                    // DataTable.Columns.Add throws on a duplicate column name, for example an
                    // image column named like an expression. The catch below reports that as
                    // "Error adding fields".
                    dt.Columns.Add(s);
                }
                DataTable dtSource = this.currentLayer.Data as DataTable;
                // Layer data that is not a DataTable adds no image columns, and only the
                // expression columns are offered.
                if(dtSource != null)
                {
                    foreach(DataColumn dc in dtSource.Columns)
                    {
                        if (dc.DataType == typeof(System.Drawing.Image))
                            dt.Columns.Add(dc.ColumnName, typeof(System.Drawing.Image));
                    }
                }

                frm.DataSource = dt;

                frm.RTFText = this.currentLayer.SceneTip;
                // The layer's SceneTip is written back only when the dialog closes with OK.
                // Cancelling keeps the text it had before.
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    this.currentLayer.SceneTip = frm.RTFText;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error adding fields " + ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the wait cursor is always cleared and the
                // form disposed.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                frm.Dispose();
            }
           
        }

        private void RefreshPreview(object sender, EventArgs e)
        {            
            this.generalLabelThree.Invalidate();
        }


        private void SortStringsAscending(object sender, EventArgs e)
        {
            this.currentLayer.StringColourMapper.ApplySort(null, ListSortDirection.Ascending);
        }

        private void SortStringsDescending(object sender, EventArgs e)
        {
            this.currentLayer.StringColourMapper.ApplySort(null, ListSortDirection.Descending);
        }
        private void DeleteSelectedStringThemes(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {

                // The selected items are collected before any removal. Removing while walking
                // GetSelectedRows would shift the row handles and fetch the wrong items. No
                // confirmation is asked on the Delete key.
                List<LayerThemeItem> list = new List<LayerThemeItem>();
                foreach(int row in this.colorGridView.GetSelectedRows())
                {
                    LayerThemeItem item = this.colorGridView.GetRow(row) as LayerThemeItem;
                    list.Add(item);
                }
                foreach (LayerThemeItem item in list)
                    this.currentLayer.StringColourMapper.Remove(item);
            }
        }
        private void DeleteSelectedNumberThemes(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Same collect-then-remove order as the string grid, applied to the number
                // mapper's item list.
                List<LayerThemeItem> list = new List<LayerThemeItem>();
                foreach (int row in this.colorGridViewTwo.GetSelectedRows())
                {
                    LayerThemeItem item = this.colorGridViewTwo.GetRow(row) as LayerThemeItem;
                    list.Add(item);
                }
                foreach (LayerThemeItem item in list)
                    this.currentLayer.NumberColourMapper.Items.Remove(item);
            }
        }

        private void SortNumberThemesAscending(object sender, EventArgs e)
        {
            this.currentLayer.NumberColourMapper.Items.Sort(false);
        }

        private void SortNumberThemesDescending(object sender, EventArgs e)
        {
            this.currentLayer.NumberColourMapper.Items.Sort(true);
        }

        private void ReverseThemeColours(object sender, EventArgs e)
        {
            // The copied list holds the same LayerThemeItem objects as the mapper, since Color is
            // assigned through the indexer and that only compiles for a class. Swapping colours
            // here therefore changes the mapper's items, while their order stays as it is. With 5
            // items the loop runs for i = 0 and 1, swapping 0 with 4 and 1 with 3, and item 2
            // keeps its colour.
            List<LayerThemeItem> list = new List<LayerThemeItem>(this.currentLayer.NumberColourMapper.Items);
            for(int i = 0; i < list.Count/2; i++)
            {
                Color c = list[i].Color;
                list[i].Color = list[list.Count - i - 1].Color;
                list[list.Count - i - 1].Color = c;
            }
            // The grid is refreshed explicitly because only property values changed, not the list
            // itself.
            colorGridTwo.RefreshDataSource();

        }

        private void BrowseImageFile(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select Image";
            dlg.CheckFileExists = true;
            dlg.Filter = "JPEG File (*.jpg; *.jpeg) | *.jpg; *.jpeg| Bitmap Picture File (*.bmp) | *.bmp| All Picture Files (*.jpg; *.jpeg; *.bmp; *.gif; *.svg) |  *.jpg; *.jpeg; *.bmp; *.gif; *.tif; *.tiff; *.svg";
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Files ending in .svg, in any letter case, are rendered by DevExpress at
                    // scale 1 into a bitmap. Every other file is loaded with Image.FromFile. A
                    // load failure is reported and the picture box keeps its previous image.
                    if (dlg.FileName.EndsWith(".svg", StringComparison.CurrentCultureIgnoreCase))
                    {
                        var svgImage = DevExpress.Utils.Svg.SvgImage.FromFile(dlg.FileName);
                        var bitmap = new DevExpress.Utils.Svg.SvgBitmap(svgImage).Render((DevExpress.Utils.Design.ISvgPaletteProvider)null, 1d, DefaultBoolean.Default, DefaultBoolean.Default);
                        this.colorPicture.Image = bitmap;
                    }
                    else
                        this.colorPicture.Image = Image.FromFile(dlg.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error resadin image file " + ex.Message);
                }
            }

        }

        private void ClearImage(object sender, EventArgs e)
        {
            // Only Yes clears the image. No and Cancel both leave it set.
            if (MessageBox.Show("Unset the image for this theme?", "Warning" , MessageBoxButtons.YesNoCancel) == System.Windows.Forms.DialogResult.Yes)
                this.colorPicture.Image = null;
        }

        private void NoOpHandler(object sender, EventArgs e)
        {
        }

        private void ApplyDisplayToggle(object sender, EventArgs e)
        {
            // Controls and tabs are updated from the checkbox before the layer's Display flag is
            // set. UpdateTabPages reads the checkbox, not the layer flag.
            SetControlsVisibility();
            UpdateTabPages();
            this.currentLayer.Display = this.eventsCheckTwo.Checked;
        }

        private void SetControlsVisibility()
        {
            bool checkedval = this.eventsCheckTwo.Checked;
            this.dataLabelFour.Visible = checkedval;
            this.dataSpinOne.Visible = checkedval;
            this.generalLabelTwo.Visible = checkedval;
            this.generalLabelOne.Visible = checkedval;
            this.generalSpinTwo.Visible = checkedval;
            this.generalSpinOne.Visible = checkedval;
            this.projectionZoomTrack.Visible = checkedval;
            this.projectionLabelOne.Visible = checkedval;
            this.chartCheckOne.Visible = checkedval;
            this.chartCheckTwo.Visible = checkedval;
        }

        private void UpdateTabPages()
        {
            // The tab collection is cleared and refilled from tabPages on each call. Pages hidden
            // or filtered on an earlier call come back when the state allows them. With the
            // display box unchecked, only pages that pass IsAlwaysShownTabPage are added.
            this.mainTabs.TabPages.Clear();
            if (this.eventsCheckTwo.Checked)
                this.mainTabs.TabPages.AddRange(this.tabPages.ToArray());
            else
                this.mainTabs.TabPages.AddRange(this.tabPages.FindAll(IsAlwaysShownTabPage).ToArray());

            // Dependent layers lose the display, cartography and legend tabs, whatever the
            // checkbox state.
            if (this.currentLayer.IsDependent)
            {
                MakeTabPageInvisible("display_tab");
                MakeTabPageInvisible("cartography_tab");
                MakeTabPageInvisible("legend_tab");
            }

            // Read-only layers keep these pages visible, but their controls are disabled.
            if (this.currentLayer.IsReadOnly)
            {
                foreach (XtraTabPage page in new XtraTabPage[] { this.generalTabPage,
                                                                 this.dataTabPage,
                                                                 this.projectionTabPage,
                                                                 this.scriptsTabPage,
                                                                 this.scriptTabPage,
                                                                 this.scriptsSubPage,
                                                                 this.transformTabPage })
                {
                    this.DisableTabPageControls(page);
                }
            }
        }

        private void ToggleExtraPanelVisibility(object sender, EventArgs e)
        {
            this.stylePanel.Visible = this.styleCheck.Checked;
        }

        private void ClearFirstFilter(object sender, EventArgs e)
        {
            this.expressionEditThree.Value = string.Empty;
        }

        private void ClearSecondFilter(object sender, EventArgs e)
        {
            this.expressionEditTwo.Value = string.Empty;
        }

        private void ClearThirdFilter(object sender, EventArgs e)
        {
            this.propertyExpressionEdit.Value = string.Empty;
        }

        private void ClearFourthFilter(object sender, EventArgs e)
        {
            this.expressionEditOne.Value = string.Empty;
        }

        private void SuppressInvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // DevExpress is told to use its DisplayError handling for the rejected value.
            e.ExceptionMode = ExceptionMode.DisplayError;
        }

        private void ReverseHeatMapColours(object sender, EventArgs e)
        {
            // The heat map list is copied, reversed, then cleared and refilled. This keeps the
            // original list object, with its items in reverse order.
            List<LayerThemeItem> colours = new List<LayerThemeItem>(this.currentLayer.HeatMapColours);
            colours.Reverse();
            this.currentLayer.HeatMapColours.Clear();
            foreach (LayerThemeItem item in colours)
            {
                this.currentLayer.HeatMapColours.Add(item);
            }
        }
        private void ClearHeatMapColours(object sender, EventArgs e)
        {
            this.currentLayer.HeatMapColours.Clear();

        }
        private void ResetDefaultHeatMap(object sender, EventArgs e)
        {
            this.currentLayer.CurrentTheme.SetDefaultHeatMapColours();
        }

        private void ClearMappersOnFilterInput(object sender, EventArgs e)
        {
            // The two filter fields exclude each other. Entering a non-blank property filter
            // blanks the other filter and empties both colour mappers. Whitespace-only input
            // counts as blank and changes nothing.
            if (!string.IsNullOrWhiteSpace(this.propertyExpressionEdit.Value))
            {
                this.expressionEditOne.Value = string.Empty;
                this.currentLayer.StringColourMapper.Clear();
                this.currentLayer.NumberColourMapper.Items.Clear();
            }
        }

        private void ClearOtherFilter(object sender, EventArgs e)
        {
            // The reverse direction only blanks the property filter and leaves the mappers alone.
            if (!string.IsNullOrWhiteSpace(this.expressionEditOne.Value))
            {
                this.propertyExpressionEdit.Value = string.Empty;
            }
        }

        private static Bitmap RenderNumberLegend(INumberColourMapper mapper, int thumbnail_width, int thumbnail_height)
        {
            // Returns a blank bitmap when the mapper has no items.
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            int count = mapper.Items.Count;
            if (count != 0)
            {
                // Swatch width uses integer division. For example, 100 pixels across 3 items gives
                // 33 each, so the swatches cover 99 pixels and the last column stays blank. More
                // items than pixels gives a width of 0.
                int item_width = thumbnail_width / count;
                using (Graphics g = Graphics.FromImage(bm))
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each item draws its own thumbnail through the mapper at x = item_width *
                        // i, over the full bitmap height.
                        mapper.DrawThumbnail(g, i, item_width * i, 0, item_width, bm.Height);
                    }
                }
            }
            return bm;
        }

        private static Bitmap RenderStringLegend(StringThemeMapper sm, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            int count = sm.Count;
            if (count != 0)
            {
                int item_width = thumbnail_width / count;
                using (Graphics g = Graphics.FromImage(bm))
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each item's ThumbNail is regenerated from its colour at the swatch size
                        // before it is drawn, so this call also replaces the thumbnail stored on
                        // the item.
                        sm[i].MakeThumbnailFromColour(sm[i].Color, item_width, bm.Height);
                        g.DrawImage(sm[i].ThumbNail, (i * item_width), 0, item_width, bm.Height);
                    }
                }
            }
            return bm;
        }

        private void ShowStringOrNumberPalette(object sender, EventArgs e)
        {
            // The string palette opens while the string sub-page is selected. Any other page gets
            // the number palette.
            if (this.chartTabControl.SelectedTabPage == this.chartSubPage)
            {
                frmPallette.Show(this.ParentForm, new StringColourMapperPallet(this), string.Empty);
                return;
            }
            frmPallette.Show(this.ParentForm, new NumberColourMapperPallet(this), string.Empty);
        }

        private static Bitmap RenderListLegend(BindingList<LayerThemeItem> colours, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            int count = colours.Count;
            if (count != 0)
            {
                // The swatch width is worked out as in the other legends. Each brush here is
                // created per swatch and disposed after use.
                int item_width = thumbnail_width / count;
                using (Graphics g = Graphics.FromImage(bm))
                {
                    for (int i = 0; i < count; i++)
                    {
                        using (SolidBrush brush = new SolidBrush(colours[i].Color))
                            g.FillRectangle(brush, (i * item_width), 0, item_width, bm.Height);
                    }
                }
            }
            return bm;
        }

        private void ShowColourPalette(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new HeatMapPallet(this), string.Empty);
        }

        private static Bitmap RenderDictionaryLegend(IDictionary<string, LayerThemeItem> themes, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            int count = themes.Count;
            if (count != 0)
            {
                int item_width = thumbnail_width / count;
                int i = 0;
                using (Graphics g = Graphics.FromImage(bm))
                {
                    foreach (LayerThemeItem theme in themes.Values)
                    {
                        // Font-based themes draw their single character in black at natural size
                        // from the swatch's left edge. Image themes are stretched to fill the
                        // swatch. Swatches follow the order of the dictionary's Values.
                        if (theme.ImageWrapper.IsFont())
                        {
                            using (SolidBrush brush = new SolidBrush(Color.Black))
                                g.DrawString(new string(theme.ImageWrapper.Ch, 1), theme.ImageWrapper.Font, brush, i * item_width, 0);
                        }
                        else
                        {
                            g.DrawImage(theme.ImageWrapper.Image, i * item_width, 0, item_width, bm.Height);
                        }
                        ++i;
                    }
                }
            }
            return bm;
        }

        private void ShowDictionaryPalette(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new DictionaryPaletteHost(this), string.Empty);
        }

        private static Bitmap RenderComposedLegend(ucLayerProperties nm, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                nm.DrawPreviewText(g, thumbnail_width, thumbnail_height);
            }
            return bm;
        }

        private void ShowComposedLegendPalette(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ComposedLegendPaletteHost(this), string.Empty);
        }

        private static Bitmap RenderLineLegend(ucLayerProperties lp, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                lp.DrawLegendSymbols(g, thumbnail_width, thumbnail_height);
            }
            return bm;
        }

        private void ShowLinePalette(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ColourStylePallet(this), string.Empty);
        }

        private static Bitmap RenderSplitLegend(ucLayerProperties lp, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                // Each half is rendered at thumbnail_width / 2 and copied unscaled. With an odd
                // width such as 101, both halves are 50 wide, the right half starts at x = 50, and
                // the last pixel column stays blank.
                using (Bitmap left = RenderLineLegend(lp, thumbnail_width / 2, thumbnail_height))
                    g.DrawImageUnscaled(left, new Point(0, 0));
                using (Bitmap right = RenderComposedLegend(lp, thumbnail_width / 2, thumbnail_height))
                    g.DrawImageUnscaled(right, new Point(thumbnail_width / 2, 0));
            }
            return bm;
        }

        private void ShowImagePalette(object sender, EventArgs e)
        {
            // The image palette is not opened at all when the layer set is read-only.
            if (IsLayerSetReadOnly()) return;
            frmPallette.Show(this.ParentForm, new ImagePaletteHost(this), "Images");
        }

        private static Bitmap RenderImageLegend(ucLayerProperties lp, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                // The start picture goes at the left edge and the end picture at the horizontal
                // midpoint. Both are drawn at native size, so anything larger than its area is
                // clipped or overlaps the other image.
                if (lp.chartPictureFour.Image != null)
                    g.DrawImageUnscaled(lp.chartPictureFour.Image, new Point(0, 0));

                if (lp.chartPictureThree.Image != null)
                    g.DrawImageUnscaled(lp.chartPictureThree.Image, new Point(thumbnail_width / 2, 0));
            }
            return bm;
        }

        private void LoadStartEndImages()
        {
            // Fills the two picture boxes that RenderImageLegend draws from.
            this.chartPictureFour.Image = Layer.StartImage.Image;
            this.chartPictureThree.Image = Layer.EndImage.Image;
        }

        private void ShowStartEndImagePalette(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new OptionsPallet(this), string.Empty);
        }

        private static Bitmap RenderPatternLegend(ucLayerProperties lp, int thumbnail_width, int thumbnail_height)
        {
            Bitmap bm = new Bitmap(thumbnail_width, thumbnail_height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                // Same layout as the image legend: chartPictureTwo at the left edge and
                // chartPictureOne at the midpoint, both unscaled.
                if (lp.chartPictureTwo.Image != null)
                    g.DrawImageUnscaled(lp.chartPictureTwo.Image, new Point(0, 0));

                if (lp.chartPictureOne.Image != null)
                    g.DrawImageUnscaled(lp.chartPictureOne.Image, new Point(thumbnail_width / 2, 0));
            }
            return bm;
        }

        private void ShowPatternPalette(object sender, EventArgs e)
        {
            frmPallette.Show(this.ParentForm, new ImageSettingsPallet(this), string.Empty);
        }

        private void OnPreviewPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The preview is drawn at the label's current size, and InvalidatePreview forces this
            // paint again after a setting changes.
            int width = this.fontLabelEight.Width;
            int height = this.fontLabelEight.Height;

            DrawLegendSymbols(g, width, height);
        }
        private void InvalidatePreview(object sender, EventArgs e)
        {
            this.fontLabelEight.Invalidate();
        }
        private void DrawLegendSymbols(Graphics g, int width, int height)
        {
            // Spin values are truncated to whole pixels for the thickness and halo. The dash
            // values stay fractional. The halo line uses fontComboOne with masterSpin and
            // fontSpinTwo, while the main symbols use fontComboTwo with fontSpinThree and
            // fontSpinFour.
            int halo_thickness = (int)this.fontSpinOne.Value;
            int thickness = (int)this.chartSpinFive.Value;
            float[] pattern = new float[]
            {
                (float)this.fontSpinThree.Value,
                (float)this.fontSpinFour.Value
            };
            float[] cap_pattern = new float[]
            {
                (float)this.masterSpin.Value,
                (float)this.fontSpinTwo.Value
            };

            // The halo is drawn first so the main symbols cover its middle. Its pen width is
            // thickness + 2 * halo, and its dot diameter is (halo + thickness) * 2. For thickness
            // 2 and halo 1, that is a 4-pixel pen and a 6-pixel dot behind a 2-pixel line and a
            // 4-pixel dot.
            if (halo_thickness > 0)
            {
                Graphics grDraw = g;
                using (SolidBrush brush = new SolidBrush(this.splashColorPickTwo.Color))
                {
                    using (Pen p = new Pen(this.splashColorPickTwo.Color, (float)(thickness + halo_thickness * 2)))
                    {
                        Layer.SetPenStyle(p, XmlHelper.LinePatternFromString(this.fontComboOne.Text), cap_pattern[0], cap_pattern[1]);
                        int d = (halo_thickness + thickness) * 2;
                        g.FillEllipse(brush, width / 8f - d / 2f, height / 2f - d / 2f, d, d);
                        // The layout is in twelfths and eighths of the width. For width 240 and
                        // height 40, the point is centred at (30, 20), and the line runs from x 80
                        // to 100 at y 20.
                        int start = width / 4 + width / 12, run = width / 12;
                        grDraw.DrawLine(p, start, height / 2, start + run, height / 2);
                    }
                }
            }

            using (SolidBrush brush = new SolidBrush(this.colorPickTwo.Color))
            {
                using (Pen p = new Pen(this.colorPickTwo.Color, thickness))
                {
                    Layer.SetPenStyle(p, XmlHelper.LinePatternFromString(this.fontComboTwo.Text), pattern[0], pattern[1]);
                    int d = thickness * 2;
                    g.FillEllipse(brush, width / 8f - d / 2f, height / 2f - d / 2f, d, d);
                    int start = width / 4 + width / 12, run = width / 12;
                    g.DrawLine(p, start, height / 2, start + run, height / 2);

                    // The filled ellipse sits to the right of the midpoint. At width 240 and
                    // height 40, it starts at x 140 with width 20, top 10 and height 20.
                    start = width / 2 + width / 12;
                    run = width / 12;
                    int top = height / 4, rise = height / 2;

                    g.FillEllipse(brush, start, top, run, rise);
                    // The ellipse halo is drawn over the fill as an outline the width of the halo,
                    // using the main line's pattern.
                    if (halo_thickness > 0)
                    {
                        using (Pen halo_p = new Pen(this.splashColorPickTwo.Color, halo_thickness))
                        {
                            Layer.SetPenStyle(halo_p, XmlHelper.LinePatternFromString(this.fontComboTwo.Text), pattern[0], pattern[1]);
                            g.DrawEllipse(halo_p, start, top, run, rise);
                        }
                    }

                    // width * 3 is computed as an integer before the float division, so the end
                    // marker's left edge is 7/8 of the width, 210 at width 240. Its diameter is
                    // the chartSpinFour value, centred vertically.
                    float end = width * 3 / 4f + width / 8f;
                    int stop_dia = (int)this.chartSpinFour.Value;

                    using (SolidBrush endBrush = new SolidBrush(this.colorPickOne.Color))
                    {
                        g.FillEllipse(endBrush, end, (height / 2f) - (stop_dia / 2f), stop_dia, stop_dia);
                    }
                }
            }
        }

        private void ReIndexNumberThemes(object sender, CellValueChangedEventArgs e)
        {
            // Numbering is rebuilt after any cell edit in the number grid.
            this.Layer.NumberColourMapper.Items.ReIndex();
        }

        private void ApplyDisplayFormat(object sender, EventArgs e)
        {
            this.colorColumnThree.DisplayFormat.FormatString = this.styleComboTwo.Text;
        }

        private void AddThemeItem(object sender, EventArgs e)
        {
            if (this.chartTabControl.SelectedTabPage == this.chartTabPage)
            {
                // The new item is inserted at the focused row, which pushes the focused item down.
                // With no focused row (-1), it goes to the top.
                int currentrow = this.colorGridViewTwo.GetFocusedDataSourceRowIndex();
                if (currentrow == -1)
                    currentrow = 0;
                this.currentLayer.NumberColourMapper.Items.Insert(currentrow, new LayerThemeItem(currentLayer));
            }
            else if (this.chartTabControl.SelectedTabPage == this.chartSubPage)
            {
                int currentrow = this.colorGridView.GetFocusedDataSourceRowIndex();
                if (currentrow == -1)
                    currentrow = 0;
                this.currentLayer.StringColourMapper.Insert(currentrow, new LayerThemeItem(currentLayer));
            }
        }

        private void RemoveSelectedThemes(object sender, EventArgs e)
        {
            if (this.chartTabControl.SelectedTabPage == this.chartTabPage)
            {
                // The selected items are gathered first, so removal doesn't disturb the row
                // handles. Nothing is removed when the selection is empty, and only Yes proceeds.
                int[] selectedrows = this.colorGridViewTwo.GetSelectedRows();
                List<LayerThemeItem> selected = new List<LayerThemeItem>();
                foreach (int i in selectedrows)
                {
                    selected.Add(this.colorGridViewTwo.GetRow(i) as LayerThemeItem);
                }
                if (selected.Count > 0)
                {
                    if (MessageBox.Show("Are you sure you wish to remove the selected items?", string.Format("Removing {0} items", selected.Count), MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes) return;

                    foreach (LayerThemeItem s in selected)
                        this.currentLayer.NumberColourMapper.Items.Remove(s);
                }
            }
            else if (this.chartTabControl.SelectedTabPage == this.chartSubPage)
            {
                int[] selectedrows = this.colorGridView.GetSelectedRows();
                List<LayerThemeItem> selected = new List<LayerThemeItem>();
                foreach (int i in selectedrows)
                {
                    selected.Add(this.colorGridView.GetRow(i) as LayerThemeItem);
                }
                if (selected.Count > 0)
                {
                    if (MessageBox.Show("Are you sure you wish to remove the selected items?", string.Format("Removing {0} items", selected.Count), MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes) return;
                    foreach (LayerThemeItem s in selected)
                        this.currentLayer.StringColourMapper.Remove(s);
                }
            }

        }
        private void RenameTheme(object sender, CellValueChangedEventArgs e)
        {

            // Only edits in the name column are handled. A null value becomes an empty name. A
            // false result from ChangeName throws, so CurrentThemeName is refreshed only after the
            // rename succeeds.
            if (e.Column == filterColumn)
            {
                string new_name = e.Value != null ? e.Value.ToString() : string.Empty;
                if(!currentLayer.Themes.ChangeName(e.RowHandle, new_name))
                    throw new Exception("No change");
                this.CurrentThemeName = currentLayer.CurrentTheme.Name;
            }
        }

        private void AddGridContextMenuItems(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // Nothing is added to any menu while the layer set is read-only.
            if (this.currentLayer.Engine.LayerSet.IsReadOnly) return;
            // Group menus get two items, and user menus get one. Each item is built fresh on every
            // popup, with its icon and Click handler attached before it joins the submenu.
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Group)
            {
                DevExpress.Utils.Menu.DXMenuItem rename_menu = new DevExpress.Utils.Menu.DXMenuItem("New Theme");
                rename_menu.Image = global::ImageResources.GetBitmap185();
                rename_menu.Click += new EventHandler(SortThemesAscending);
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(rename_menu);

                //Delete menu item
                DevExpress.Utils.Menu.DXMenuItem delete_menu = new DevExpress.Utils.Menu.DXMenuItem("Delete Theme");
                delete_menu.Image = global::ImageResources.GetBitmap186();
                delete_menu.Click += new EventHandler(SortThemesDescending);
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(delete_menu);
            }
            else if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.User)
            {
                DevExpress.Utils.Menu.DXMenuItem new_menu_item = new DevExpress.Utils.Menu.DXMenuItem("Add Horizontal Alignment Rule");
                new_menu_item.Image = global::ImageResources.GetBitmap152();
                new_menu_item.Click += new EventHandler(RemoveSelectedThemes2);
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(new_menu_item);
            }
        }
        private void DisallowMasterRowExpand(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowCanExpandEventArgs e)
        {
            // Detail rows can never be expanded in this grid.
            e.Allow = false;
        }
        private void SelectFocusedTheme(object sender, EventArgs e)
        {
            // CommitThemeSettings runs while CurrentTheme is still the previous theme. Only then
            // does the focused theme become current and the style controls reload. A focused row
            // that is not a LayerTheme, such as a group row, leaves the current theme unchanged,
            // but the controls are still reloaded.
            CommitThemeSettings();
            LayerTheme theme = this.filterGridView.GetFocusedRow() as LayerTheme;
            if (theme != null)
                this.currentLayer.CurrentTheme = theme;
            PopulateStyleControls();
        }
        private void StyleCurrentThemeRow(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // Reference equality picks out the current theme's row for bold. HighPriority keeps
            // this font from being overridden by other appearance settings.
            if ((object)this.filterGridView.GetRow(e.RowHandle) == (object)this.currentLayer.CurrentTheme)
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
            else
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Regular);
            e.HighPriority = true;
        }
        private void OnHeaderButtonClick(object sender, DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventArgs e)
        {
            // Only the predefined Glyph header button opens the colours window. Other header
            // buttons are ignored.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
            {
                frmColours.ShowColours(this);
            }
        }
        private void WireColourPickDragDrop(ColorPickEdit item)
        {
            item.AllowDrop = true;
            // The anonymous handlers capture item, so each picker receives dropped colours into
            // its own Color.
            item.DragDrop += new DragEventHandler(delegate (object sender, DragEventArgs e)
            {
                if (e.Data.GetDataPresent(typeof(Color)))
                {
                    item.Color = (Color)e.Data.GetData(typeof(Color));
                }
            });
            item.DragOver +=
                new DragEventHandler
                (delegate (Object sender, DragEventArgs e)
                {
                    // The Move effect is offered only for Color data. Any other data keeps the
                    // effect the event arrived with, and the drop handler ignores it.
                    if (e.Data.GetDataPresent(typeof(Color)))
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                });
        }
    }
}
