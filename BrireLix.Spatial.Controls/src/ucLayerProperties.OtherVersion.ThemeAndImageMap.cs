/*
 * Copies the editor's control values into the current layer's theme and handles the editor's
 * events for colour themes, the image map, the text preview, data loaders, chart providers and
 * named themes. CommitThemeSettings is the single place where control values reach
 * currentLayer.CurrentTheme. The other handlers only change controls, the layer's mappers or the
 * layer's loader, and their control values reach the theme when CommitThemeSettings runs. The
 * image-map grid uses four columns: key (0), preview image (1), path (2) and proportion (3).
 * EditImageCell, UpdateImagePreviewCell and PopulateStringRows fill that grid, and
 * CommitThemeSettings reads it back. Shared state is currentLayer, activeChartProvider (picked in
 * ChartProviderChanged, stored on commit), storedTextFive (a remembered typed connection string)
 * and isLoadingLayer (which stops loader rebuilds while the control is being filled).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.Controls.Charts;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using GridZ;
using BrireLix.Spatial.VU.Aggregation;
#nullable disable
namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : UserControl
    {
        /// <summary>
        /// Writes every editor control into the layer's current theme in one pass, with no
        /// validation step. It throws part way through if a placement button's text is not an
        /// integer or if styleCombo has no selected item that names an AggregationEnum member.
        /// Settings assigned before the throw stay on the theme.
        /// </summary>
        private void CommitThemeSettings()
        {
            LayerTheme theme = currentLayer.CurrentTheme;
            theme.TextBorderColor = colorPickThree.Color;
            theme.TextBackgroundColor = colorPickFour.Color;
            theme.TextBorderWidth = (int)dataSizeSpin.Value;
            theme.TextPadding = (int)dataScaleSpin.Value;
            theme.TextHaloWidth = (int)splashSpin.Value;
            theme.TextHaloColour = splashColorPick.Color;
            theme.UseThemeColourForTextBackGround = eventsCheckOne.Checked;
            theme.TextPlacements = currentLayer.TextPlacements;
            theme.TextFormat = extraTextBox.Text;
            theme.Font = generalLabelThree.Font;
            theme.FontColour = generalLabelThree.ForeColor;
            // Numeric spin values are decimals, so they are converted to the double or float type
            // each theme property takes.
            theme.LineWidth = Convert.ToDouble(chartSpinFive.Value);
            theme.LineSpaceLength = Convert.ToSingle(fontSpinFour.Value);
            theme.LinePatternLength = Convert.ToSingle(fontSpinThree.Value);
            theme.BorderDashLength = Convert.ToSingle(masterSpin.Value);
            theme.BorderDashSpaceLength = Convert.ToSingle(fontSpinTwo.Value);
            theme.LinePattern = XmlHelper.LinePatternFromString(fontComboTwo.Text);
            theme.BorderPattern = XmlHelper.LinePatternFromString(fontComboOne.Text);
            theme.MinimumThemeScale = Convert.ToDouble(projectionSpinTwo.Value);
            theme.MaximumThemeScale = Convert.ToDouble(projectionSpinOne.Value);
            theme.MinimumScale = Convert.ToDouble(generalSpinTwo.Value);
            theme.MaximumScale = Convert.ToDouble(generalSpinOne.Value);
            theme.MinimumScaleText = Convert.ToDouble(generalSpinFour.Value);
            theme.MaximumScaleText = Convert.ToDouble(generalSpinThree.Value);
            // Picker colours are converted with ColourExtensions.SVUColor before storing, while
            // the text and border colours above and below are stored as picker colours directly.
            theme.DefaultColour = ColourExtensions.SVUColor(colorPickTwo.Color);
            theme.SelectedColour = ColourExtensions.SVUColor(colorPickOne.Color);
            theme.SelectedThickness = (double)chartSpinFour.Value;
            theme.FillSelected = propertyCheck.Checked;
            // The track bar works in tenths, so a track value of 7 becomes a Transparency of 0.7.
            theme.Transparency = projectionZoomTrack.Value / 10f;
            theme.BorderWidth = Convert.ToDouble(fontSpinOne.Value);
            theme.BorderColor = splashColorPickTwo.Color;
            theme.ColourColumn = expressionEditOne.Value;
            theme.TextColumn = expressionEditFour.Value;
            theme.TextVisible = projectionCheckThree.Checked;
            theme.ImageColumn = expressionEditTwo.Value;
            theme.ImageGap = (double)chartSpinThree.Value;
            theme.UseImageAsFill = chartCheckThree.Checked;
            theme.AlignImageAlongObject = chartCheckFour.Checked;
            theme.ShowEndImageIfClosed = chartCheckSeven.Checked;
            theme.AlignEndImage = chartCheckSix.Checked;
            theme.AlignStartImage = chartCheckFive.Checked;
            theme.NumberColourMapperFormatString = styleComboTwo.Text;
            // Descriptions and icons are regenerated after the format string is assigned, so the
            // regenerated mapper follows the newly set format.
            theme.NumberColourMapper.RegenerateDescriptions();
            theme.NumberColourMapper.RegenerateIcons();
            // The combo indexes are cast straight to PresentationStyles, so the combo items must
            // stay in the enum's declared order.
            theme.GridDisplay = (PresentationStyles)fontComboFour.SelectedIndex;
            theme.SelectedGridDisplay = (PresentationStyles)fontComboThree.SelectedIndex;

            // Each of the four image slots is created on first use and only has its Path updated
            // afterwards. Proportion is then set in both cases, so an existing ImageWrapper object
            // is kept across commits.
            if (theme.DefaultImage == null)
                theme.DefaultImage = new ImageWrapper(chartTextBoxTwo.Text);
            else
                theme.DefaultImage.Path = chartTextBoxTwo.Text;
            theme.DefaultImage.Proportion = (float)expressionSpinSix.Value;

            if (theme.SelectedImage == null)
                theme.SelectedImage = new ImageWrapper(chartTextBox.Text);
            else
                theme.SelectedImage.Path = chartTextBox.Text;
            theme.SelectedImage.Proportion = (float)expressionSpinFive.Value;

            if (theme.StartImage == null)
                theme.StartImage = new ImageWrapper(chartTextBoxFive.Text);
            else
                theme.StartImage.Path = chartTextBoxFive.Text;
            theme.StartImage.Proportion = (float)expressionSpinEight.Value;

            if (theme.EndImage == null)
                theme.EndImage = new ImageWrapper(chartTextBoxFour.Text);
            else
                theme.EndImage.Path = chartTextBoxFour.Text;
            theme.EndImage.Proportion = (float)expressionSpinSeven.Value;

            theme.ShowSceneTip = extraCheck.Checked;

            // The image map is rebuilt from the grid each time, so rows removed from the grid
            // disappear from the theme.
            theme.ImageMap.Clear();
            // The loop stops one short of Rows.Count, so the grid's final row is never read.
            for (int i = 0; i < chartDataGrid.Rows.Count - 1; i++)
            {
                LayerThemeItem item = new LayerThemeItem(currentLayer);
                // An empty key cell becomes the empty-string key, and an empty path cell becomes
                // an empty path.
                object key = chartDataGrid.Rows[i].Cells[0].Value ?? string.Empty;
                object path = chartDataGrid.Rows[i].Cells[2].Value ?? string.Empty;
                // An empty proportion cell falls back to "1". Text that float.TryParse rejects,
                // such as "abc", also ends up as a proportion of 1.
                object proportionValue = chartDataGrid.Rows[i].Cells[3].Value ?? "1";
                float proportion;
                if (!float.TryParse(proportionValue.ToString(), out proportion))
                    proportion = 1f;
                item.StringMapped = key.ToString();
                item.ImageWrapper = new ImageWrapper(path.ToString()) { Proportion = proportion };
                item.Description = item.StringMapped;
                // The indexer assignment means that when two rows share a key, the later row
                // replaces the earlier one.
                theme.ImageMap[item.StringMapped] = item;
            }

            // The placement combos are cast by index, so their item order must match the
            // VerticalPlacement and HorizontalPlacement enum orders.
            theme.VerticalPlacement = (VerticalPlacement)chartComboThree.SelectedIndex;
            theme.HorizontalPlacement = (HorizontalPlacement)chartComboFour.SelectedIndex;
            theme.AlignText = splashCheckOne.Checked;
            theme.UniqueTextLabels = splashCheckTwo.Checked;
            theme.AnnotationPriority = Convert.ToInt32(layersSpin.Value);
            // The nine placement buttons display a priority number as their text. int.Parse turns
            // that text into a PositioningPriority, and these writes go to the TextPlacements
            // object assigned to the theme earlier in this method.
            theme.TextPlacements.TopLeft = (PositioningPriority)int.Parse(splashButtonSix.Text);
            theme.TextPlacements.TopCenter = (PositioningPriority)int.Parse(splashButtonEight.Text);
            theme.TextPlacements.TopRight = (PositioningPriority)int.Parse(splashButtonTwelve.Text);
            theme.TextPlacements.MiddleLeft = (PositioningPriority)int.Parse(splashButtonTen.Text);
            theme.TextPlacements.MiddleCenter = (PositioningPriority)int.Parse(splashButtonThirteen.Text);
            theme.TextPlacements.MiddleRight = (PositioningPriority)int.Parse(splashButtonEleven.Text);
            theme.TextPlacements.BottomLeft = (PositioningPriority)int.Parse(splashButtonFourteen.Text);
            theme.TextPlacements.BottomCenter = (PositioningPriority)int.Parse(splashButtonNine.Text);
            theme.TextPlacements.BottomRight = (PositioningPriority)int.Parse(splashButtonSeven.Text);

            theme.ChartWidth = (int)scriptsSpinTwo.Value;
            theme.ChartHeight = (int)scriptsSpin.Value;
            // activeChartProvider is the instance chosen or cloned in ChartProviderChanged, so any
            // settings made through the chart UI travel with it.
            theme.ChartProvider = activeChartProvider;
            theme.ChartVisible = scriptsCheck.Checked;

            theme.ThicknessColumn = expressionEdit.Value;
            theme.ThicknessMinValue = (double)expressionSpinFour.Value;
            theme.ThicknessMaxValue = (double)expressionSpinThree.Value;
            theme.MinThickness = (float)expressionSpinTwo.Value;
            theme.MaxThickness = (float)expressionSpinOne.Value;

            theme.ImageSizeColumn = expressionEditThree.Value;
            theme.ImageScaleMinValue = (double)extraSpin.Value;
            theme.ImageScaleMaxValue = (double)extraSpinFour.Value;
            theme.ImageScaleFrom = (float)extraSpinThree.Value;
            theme.ImageScaleTo = (float)extraSpinTwo.Value;

            theme.HeatMapColumn = propertyExpressionEdit.Value;
            // The aggregation is found by parsing the selected combo text as an AggregationEnum
            // member name.
            theme.HeatMapAggregation = (AggregationEnum)Enum.Parse(typeof(AggregationEnum), styleCombo.SelectedItem.ToString());
            theme.HeatMapXCells = (int)styleSpinTwo.Value;
            theme.HeatMapYCells = (int)styleSpinOne.Value;
            // The first heat-map colour is labelled "Low" and the last "High". With a single
            // colour only "Low" is applied, and with none nothing changes.
            if (theme.HeatMapColours.Count > 0)
                theme.HeatMapColours[0].Description = "Low";
            if (theme.HeatMapColours.Count > 1)
                theme.HeatMapColours[theme.HeatMapColours.Count - 1].Description = "High";
        }

        /// <summary>
        /// Paint handler that draws the text sample sized to generalLabelThree's current client
        /// dimensions.
        /// </summary>
        private void PaintPreview(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int w = generalLabelThree.Width;
            int h = generalLabelThree.Height;
            DrawPreviewText(g, w, h);
        }

        /// <summary>
        /// Draws a fixed sample string centred in the given area. The background box goes first,
        /// then either plain text or an outlined path, so the text stays on top.
        /// </summary>
        private void DrawPreviewText(Graphics g, int w, int h)
        {
            string txt = "AaBbCcDdEeFfGgHh";
            SizeF sz = g.MeasureString(txt, generalLabelThree.Font);
            // Centring example: a 200-wide area with a 120-wide measured string gives x = 40.
            float x = (w - sz.Width) / 2f;
            float y = (h - sz.Height) / 2f;
            using SolidBrush halo = new SolidBrush(this.colorPickThree.Color);
            DrawPreviewBackground(g, sz, x, y, halo, (int)dataScaleSpin.Value);
            // A halo width of zero draws ordinary text. Any other width builds the text as a path
            // so that it can be stroked.
            if (splashSpin.Value == 0)
            {
                using (SolidBrush textBrush = new SolidBrush( generalLabelThree.ForeColor))
                    g.DrawString(txt, generalLabelThree.Font, textBrush, x, y);
            }
            else
            {
                GraphicsPath gp = new GraphicsPath();
                try
                {
                    using (SolidBrush fill = new SolidBrush(generalLabelThree.ForeColor))
                    using (Pen pen = new Pen(splashColorPick.Color, ((int)splashSpin.Value / 96.0f) * g.DpiX) { LineJoin = LineJoin.Round })
                    {
                        // AddString takes the em size in device units, so points are converted
                        // with SizeInPoints/72*DpiX. For example, 12 pt at 96 dpi becomes 16.
                        gp.AddString(txt, generalLabelThree.Font.FontFamily, (int)generalLabelThree.Font.Style, generalLabelThree.Font.SizeInPoints / 72.0f * g.DpiX, new PointF(x, y), new StringFormat());
                        // The outline is drawn before the fill, so the fill covers the inner half
                        // of the pen and only the outer halo shows.
                        g.DrawPath(pen, gp);
                        g.FillPath(fill, gp);
                    }
                } finally { gp.Dispose(); }
            }
        }
        
        /// <summary>
        /// Fills the padded background box and optionally outlines it. The box starts 2 + buffer
        /// left of and above the text and is text size + 3 + 2*buffer across. A buffer of 4
        /// therefore starts 6 pixels out and adds 11 to each dimension.
        /// </summary>
        private void DrawPreviewBackground(Graphics g, SizeF sz, float x, float y, SolidBrush halo, int buffer)
        {
            using (SolidBrush back = new SolidBrush(colorPickFour.Color))
                g.FillRectangle(back, x - 2 - buffer, y - 2 - buffer, sz.Width + 3 + buffer*2, sz.Height + 3 + buffer*2);
            
            // The border is drawn only for a positive width. Its pen uses the halo brush's colour,
            // which is the same picker committed as TextBorderColor.
            if( dataSizeSpin.Value > 0)
                using (Pen border = new Pen(halo, Convert.ToSingle(dataSizeSpin.Value)))
                    g.DrawRectangle(border, x - 2 - buffer, y - 2 - buffer, sz.Width + 3 + buffer*2, sz.Height + 3 + buffer*2);
        }

        /// <summary>
        /// Invalidate queues a repaint of the preview label, so the next paint uses the current
        /// control values.
        /// </summary>
        private void RefreshPreviewPanel(object sender, EventArgs e)
        {
            generalLabelThree.Invalidate();
        }

        /// <summary>
        /// Builds a string colour theme from the column in expressionEditOne and reports any error
        /// the layer returns.
        /// </summary>
        private void ApplyStringColourTheme(object sender, EventArgs e)
        {
            if (String.IsNullOrWhiteSpace(expressionEditOne.Value))
            {
                MessageBox.Show("Please specify the column to theme by.", "Apply Theme", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The column is set on the layer before RefreshStringTheme, so the refresh works on
            // the chosen expression.
            currentLayer.ColourColumn = expressionEditOne.Value;
            try
            {
                splashManager.ShowWaitForm();

                string error = currentLayer.RefreshStringTheme();

                if (error != null)
                {
                    MessageBox.Show(error, "Error Generating Theme Set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            finally
            {
                // The finally block closes the wait form on the error path as well as after
                // success.
                splashManager.CloseWaitForm();
            }
            // Clear the number  mapper.
            currentLayer.NumberColourMapper.Items.Clear();
            // The warning comes after the theme is already built, so the large mapper remains on
            // the layer.
            if (currentLayer.StringColourMapper.Count > 1000)
            {
                MessageBox.Show(
                    "The string mapper has more than 1,000 values. Consider using value mapper (IIF), or a number scheme!");
                return;
            }
        }

        
        /// <summary>
        /// Clears the layer's data only when the layer is not dependent and has either a loader
        /// other than NullLayerLoader or a connection string.
        /// </summary>
        private void ClearLayerData(object sender, EventArgs e)
        {
            if (currentLayer.IsDependent)
            {
                MessageBox.Show("Cannot clear the layer data because it is dependent on it's parent.");
                return;
            }
            if (currentLayer.Loader is NullLayerLoader && String.IsNullOrWhiteSpace(currentLayer.ConnectionString))
            {
                MessageBox.Show("Connection string is empty and no file is defined.");
                return;
            }
            // When DataDirty is set, only an explicit Yes continues. No and Cancel both leave the
            // data in place.
            if (currentLayer.DataDirty)
                if (MessageBox.Show("WARNING! The connection has failed - this might remove the theme set you have " +
                                    "currently applied!", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;
            currentLayer.ClearData();
        }

        /// <summary>
        /// Lets the user pick the default image file, starting the dialog at the current path text.
        /// Cancelling leaves the text unchanged.
        /// </summary>
        private void BrowseDefaultImageFile(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select the background image";
            ofd.Filter = "Portable Network Graphic (*.PNG)|*.png|JPEG (*.JPG)|*.jpg|All Files|*.*";
            ofd.FileName = chartTextBoxTwo.Text;
            ofd.CheckFileExists = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                chartTextBoxTwo.Text = ofd.FileName;
            }
        }

        /// <summary>
        /// Same file picker as the default image, but for the selected-state image path in
        /// chartTextBox.
        /// </summary>
        private void BrowseSelectedImageFile(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select the background image";
            ofd.Filter = "Portable Network Graphic (*.PNG)|*.png|JPEG (*.JPG)|*.jpg|All Files|*.*";
            ofd.CheckFileExists = true;
            ofd.FileName = chartTextBox.Text;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                chartTextBox.Text = ofd.FileName;
            }
        }


        /// <summary>
        /// Clicking any cell from column 1 onward on a data row opens the image properties dialog
        /// seeded with that row's path. Clicks on the key column and on header cells are ignored.
        /// </summary>
        private void EditImageCell(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 1)
            {
                string path = chartDataGrid.Rows[e.RowIndex].Cells[2].Value == null ? String.Empty : chartDataGrid.Rows[e.RowIndex].Cells[2].Value.ToString();
                using frmImageProps fip = new frmImageProps();
                fip.Path = path;
                if (fip.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK the path cell and the preview image cell are updated together, so the
                    // row's image matches its path.
                    chartDataGrid.Rows[e.RowIndex].Cells[2].Value = fip.Path;
                    chartDataGrid.Rows[e.RowIndex].Cells[1].Value = (new ImageWrapper(fip.Path)).Image;
                    chartDataGrid.Refresh();
                }
            }
        }

        /// <summary>
        /// Keeps the preview column in step with the path column. A change to column 2 rebuilds the
        /// image, while edits to other columns do nothing here.
        /// </summary>
        private void UpdateImagePreviewCell(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                
                string path = chartDataGrid.Rows[e.RowIndex].Cells[2].Value == null ? String.Empty : chartDataGrid.Rows[e.RowIndex].Cells[2].Value.ToString();
                ImageWrapper iw = new ImageWrapper(path);
                chartDataGrid.Rows[e.RowIndex].Cells[1].Value = iw.Image;
            }
        }

        /// <summary>
        /// Builds a fresh ImageWrapper from the default image path text and shows its Image in
        /// chartPictureTwo.
        /// </summary>
        private void ShowDefaultImagePreview(object sender, EventArgs e)
        {
            ImageWrapper i = new ImageWrapper(chartTextBoxTwo.Text);
            chartPictureTwo.Image = i.Image;
        }

        /// <summary>
        /// Same preview as the default image, but for the selected-state path, shown in
        /// chartPictureOne.
        /// </summary>
        private void ShowSelectedImagePreview(object sender, EventArgs e)
        {
            ImageWrapper i = new ImageWrapper(chartTextBox.Text);
            chartPictureOne.Image = i.Image;
        }

        /// <summary>
        /// Edits the default image path through frmChooseChar instead of a file dialog. The text
        /// changes only on OK.
        /// </summary>
        private void PickDefaultImagePath(object sender, EventArgs e)
        {
            frmChooseChar f = new frmChooseChar();
            f.Path = chartTextBoxTwo.Text;
            if (f.ShowDialog() == DialogResult.OK)
            {
                chartTextBoxTwo.Text = f.Path;
            }
        }

        /// <summary>
        /// frmChooseChar variant for the selected-state image path.
        /// </summary>
        private void PickSelectedImagePath(object sender, EventArgs e)
        {
            frmChooseChar f = new frmChooseChar();
            f.Path = chartTextBox.Text;
            if (f.ShowDialog() == DialogResult.OK)
            {
                chartTextBox.Text = f.Path;
            }
        }

        /// <summary>
        /// Fills the image-size value range from the data by compiling the expression in
        /// expressionEditThree and asking for its numeric minimum and maximum.
        /// </summary>
        private void ComputeScaleRange(object sender, EventArgs e)
        {
            if (expressionEditThree.Value.Trim() == string.Empty)
            {
                MessageBox.Show("No fill scheme column specified!");
                return;
            }
            DataSourceComputedValue cc = new DataSourceComputedValue(currentLayer);
            cc.Expression = expressionEditThree.Value;
            if (!cc.Compile())
            {
                MessageBox.Show("The expression wasn't valid for the following reason:" + cc.ErrorString);
                return;
            }
            if (cc.HasData == false)
            {
                MessageBox.Show("Cannot find any data!");
                return;
            }
            // The bounds start at the opposite extremes, so any value read from the data replaces
            // both.
            double min = double.MaxValue;
            double max = double.MinValue;
            int count;
            cc.GetNumericRange(ref min, ref max, out count);
            // These two spins are the ones CommitThemeSettings stores as ImageScaleMinValue and
            // ImageScaleMaxValue.
            SetClampedValue(extraSpin, min);
            SetClampedValue(extraSpinFour, max);
        }

        /// <summary>
        /// Builds a number colour theme from the fill column, passing chartSpin's value to
        /// RefreshNumberTheme.
        /// </summary>
        private void ApplyNumberTheme(object sender, EventArgs e)
        {
            if (expressionEditOne.Value.Trim() == string.Empty)
            {
                MessageBox.Show("No fill scheme column specified!");
                return;
            }
            currentLayer.ColourColumn = expressionEditOne.Value;
            string error = currentLayer.RefreshNumberTheme((int) chartSpin.Value);
            if (error != null)
            {
                MessageBox.Show("An error occurred while creating the theme. The error was:\r\n" + error);
                return;
            }
            // The colour column display uses the same format string that CommitThemeSettings
            // stores as NumberColourMapperFormatString.
            colorColumnThree.DisplayFormat.FormatString = styleComboTwo.Text;
            // The string mapper is cleared only after success, so a failed number theme leaves an
            // existing string theme in place.
            currentLayer.StringColourMapper.Clear();
        }

        /// <summary>
        /// Uses the same column check as ApplyNumberTheme, but builds the colours through
        /// ThemeHelpers.SetBestFitColors. It then clears the string mapper in the same way.
        /// </summary>
        private void ApplyBestFitColours(object sender, EventArgs e)
        {
            if (expressionEditOne.Value.Trim() == string.Empty)
            {
                MessageBox.Show("No fill scheme column specified!");
                return;
            }

            ThemeHelpers.SetBestFitColors(currentLayer, expressionEditOne.Value, (int)chartSpin.Value);
            colorColumnThree.DisplayFormat.FormatString = styleComboTwo.Text;
            currentLayer.StringColourMapper.Clear();
        }

        /// <summary>
        /// File picker for the start image path in chartTextBoxFive.
        /// </summary>
        private void BrowseStartImageFile(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select the background image";
            ofd.Filter = "Portable Network Graphic (*.PNG)|*.png|JPEG (*.JPG)|*.jpg|All Files|*.*";
            ofd.CheckFileExists = true;
            ofd.FileName = chartTextBoxFive.Text;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                chartTextBoxFive.Text = ofd.FileName;
            }
        }

        /// <summary>
        /// File picker for the end image path in chartTextBoxFour.
        /// </summary>
        private void BrowseEndImageFile(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select the background image";
            ofd.Filter = "Portable Network Graphic (*.PNG)|*.png|JPEG (*.JPG)|*.jpg|All Files|*.*";
            ofd.CheckFileExists = true;
            ofd.FileName = chartTextBoxFour.Text;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                chartTextBoxFour.Text = ofd.FileName;
            }
        }

        /// <summary>
        /// frmChooseChar variant for the start image path.
        /// </summary>
        private void PickStartImagePath(object sender, EventArgs e)
        {
            frmChooseChar f = new frmChooseChar();
            f.Path = chartTextBoxFive.Text;
            if (f.ShowDialog() == DialogResult.OK)
            {
                chartTextBoxFive.Text = f.Path;
            }
        }

        /// <summary>
        /// frmChooseChar variant for the end image path.
        /// </summary>
        private void PickEndImagePath(object sender, EventArgs e)
        {
            frmChooseChar f = new frmChooseChar();
            f.Path = chartTextBoxFour.Text;
            if (f.ShowDialog() == DialogResult.OK)
            {
                chartTextBoxFour.Text = f.Path;
            }
        }

        /// <summary>
        /// Shows the start image built from chartTextBoxFive in chartPictureFour.
        /// </summary>
        private void ShowStartImagePreview(object sender, EventArgs e)
        {
            ImageWrapper i = new ImageWrapper(chartTextBoxFive.Text);
            chartPictureFour.Image = i.Image;
        }

        /// <summary>
        /// Shows the end image built from chartTextBoxFour in chartPictureThree.
        /// </summary>
        private void ShowEndImagePreview(object sender, EventArgs e)
        {
            ImageWrapper i = new ImageWrapper(chartTextBoxFour.Text);
            chartPictureThree.Image = i.Image;
        }

        /// <summary>
        /// Adds a grid row for each distinct value of the image column expression that the grid
        /// does not yet contain. Each new row gets the next path from LayerDefaults.GetChar, and
        /// existing rows are left untouched.
        /// </summary>
        private void PopulateStringRows(object sender, EventArgs e)
        {
            if (expressionEditTwo.Value.Trim() == string.Empty)
            {
                MessageBox.Show("No image scheme column specified!");
                return;
            }

            DataSourceComputedValue dcv = new DataSourceComputedValue(currentLayer);
            dcv.Expression = expressionEditTwo.Value;
            // Data is read and the result discarded before compiling, so whatever the property
            // getter does happens before Compile and HasData are checked.
            _ = currentLayer.Data;

            if (!dcv.Compile())
            {
                MessageBox.Show("The expression wasn't valid for the following reason:" + dcv.ErrorString);
                return;
            }
            if (dcv.HasData == false)
            {
                MessageBox.Show("Cannot find any data!");
                return;
            }
            // A SortedList keeps the keys unique and ordered, so new rows are appended in key
            // order, not in data order.
            SortedList<string, LayerThemeItem> lc = new SortedList<string, LayerThemeItem>();
            string sValue;
            // first copy the old contents
            for (int i = 0; i < chartDataGrid.Rows.Count - 1; i++)
            {
                // Existing rows are entered with a non-null value, either their Tag item or a new
                // item, so only null entries count as new later.
                var fieldValue = (chartDataGrid.Rows[i].Cells[0].Value ?? string.Empty).ToString();
                if (!lc.ContainsKey(fieldValue)) lc.Add(fieldValue, chartDataGrid.Rows[i].Tag as LayerThemeItem ?? new LayerThemeItem(currentLayer));
            }

            foreach (object dr in dcv.GetValues())
            {
                sValue = string.Empty;
                // Null and DBNull values become the empty-string key, the same key
                // CommitThemeSettings uses for an empty key cell.
                if (dr != null && dr != DBNull.Value) sValue = dr.ToString();

                
                if (!lc.ContainsKey(sValue))
                {
                    lc.Add(sValue, null);

                    // The 10,000 limit counts existing grid keys as well as new data values.
                    // Hitting it returns before any row is added.
                    if (lc.Count > 10000)
                    {
                        MessageBox.Show("Cannot generate image map because there are too many unique values i.e. >10,000.");
                        return;
                    }
                }
            }

            // now add in the values that are missing
            LayerDefaults defaults = new LayerDefaults();
            // Only the null-valued keys get rows. With 3 existing keys and 2 new values, 2 rows
            // are appended.
            for (int i = 0; i < lc.Count; i++)
            {
                if (lc.Values[i] == null)
                {
                    int id = chartDataGrid.Rows.Add(new Object[] { lc.Keys[i] });
                    string path = defaults.GetChar();
                    if (path != null)
                    {
                        ImageWrapper iw = new ImageWrapper(path);
                        chartDataGrid.Rows[id].Cells[1].Value = iw.Image;
                        chartDataGrid.Rows[id].Cells[2].Value = iw.Path;
                    }
                    else
                    {
                        // Rows added before GetChar returned null stay in the grid after this
                        // abort.
                        MessageBox.Show("Image map generation aborted. No more unique characters are available.");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Invalidates the same preview label as RefreshPreviewPanel.
        /// </summary>
        private void RefreshMapPreview(object sender, EventArgs e)
        {
            generalLabelThree.Invalidate();
        }

        /// <summary>
        /// Removes every entry from the layer's string colour mapper.
        /// </summary>
        private void ClearStringColourMapper(object sender, EventArgs e)
        {
             currentLayer.StringColourMapper.Clear();
        }

        /// <summary>
        /// Removes every item from the layer's number colour mapper, keeping the mapper object
        /// itself.
        /// </summary>
        private void ClearNumberItems(object sender, EventArgs e)
        {
            currentLayer.NumberColourMapper.Items.Clear();
        }

        /// <summary>
        /// Empties the image-map grid, and the next commit then saves an empty image map.
        /// </summary>
        private void ClearImageRows(object sender, EventArgs e)
        {
            chartDataGrid.Rows.Clear();
        }

        /// <summary>
        /// Removes the selected image-map rows after a Yes confirmation. No and Cancel both keep
        /// the rows.
        /// </summary>
        private void RemoveSelectedRows(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection drc = chartDataGrid.SelectedRows;
            if (drc.Count > 0)
            {
                if (MessageBox.Show("Remove the selected mapping(s)?", "Remove Mapping", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;
                foreach (DataGridViewRow dr in drc)
                {
                    // The grid's new-row placeholder cannot be removed, so it is skipped even when
                    // selected.
                    if (!dr.IsNewRow)
                        chartDataGrid.Rows.Remove(dr);
                }
            }
        }

        /// <summary>
        /// Returns the loader chosen in the combo. When the layer already has a loader of that same
        /// type, the layer's own instance is returned instead so its settings carry over.
        /// </summary>
        private ILayerLoader GetSelectedLoader()
        {
            ILayerLoader _return = loaderComboBox.SelectedItem as ILayerLoader;
            if (_return != null && currentLayer.Loader != null && currentLayer.Loader.GetType() == _return.GetType()) return currentLayer.Loader;
            return _return;
        }

        /// <summary>
        /// Creates the first exported class in the assembly that implements ILayerLoader and whose
        /// full name equals the given string. The comparison is case-sensitive, and null is
        /// returned when nothing matches.
        /// </summary>
        private static ILayerLoader FindLoaderByName(string type, Assembly l)
        {
            foreach (Type t in l.GetExportedTypes())
            {
                // The matching type must have a public parameterless constructor for this call to
                // return a loader.
                if (typeof (ILayerLoader).IsAssignableFrom(t) && t.IsClass && String.Compare(type, t.FullName) == 0)
                    return t.GetConstructor(new Type[0]).Invoke(new Object[0]) as ILayerLoader;
            }
            return null;
        }

        /// <summary>
        /// Picks a black background when the preview text is white and a white one otherwise, so
        /// the sample stays readable.
        /// </summary>
        private void ToggleBackColour(object sender, EventArgs e)
        {
            if (generalLabelThree.ForeColor == Color.White)
            {
                generalLabelThree.BackColor = Color.Black;
            }
            else
            {
                generalLabelThree.BackColor =  Color.FromKnownColor( KnownColor.White);
            }
        }

        /// <summary>
        /// Replaces the layer's number mapper with a step mapper for combo index 1 and a linear
        /// mapper for any other index. The current Items are handed over, and nothing happens if
        /// the mapper is already that kind.
        /// </summary>
        private void SwitchNumberColourMapper(object sender, EventArgs e)
        {
            INumberColourMapper mapper;
            if (chartComboTwo.SelectedIndex == 1)
            {
                if (currentLayer.NumberColourMapper is StepColourMapper) return;
                mapper = new StepColourMapper(currentLayer);
                mapper.Items = currentLayer.NumberColourMapper.Items;

            }
            else
            {
                if (currentLayer.NumberColourMapper is LinearColourMapper) return;
                mapper = new LinearColourMapper(currentLayer);
                mapper.Items = currentLayer.NumberColourMapper.Items;
            }
            currentLayer.NumberColourMapper = mapper;
        }

        /// <summary>
        /// Ignores combo changes made while isLoadingLayer is set, because a rebuild would replace
        /// the layer's loader and blank its CommandText.
        /// </summary>
        private void HandleLoaderSelectionChanged(object sender, EventArgs e)
        {
            if (isLoadingLayer) return;
            RebuildLoaderUI();
        }

        /// <summary>
        /// Attaches the selected loader to the layer and shows its settings UI in dataOptionsGroup.
        /// The loader's own UI is used when LayerLoaderUIMaps has one, and DefaultLayerLoaderUICtl
        /// otherwise.
        /// </summary>
        private void RebuildLoaderUI()
        {
            ILayerLoader loader = GetSelectedLoader();
            // The previous loader UI is removed first, so the group holds at most one editor after
            // a rebuild.
            dataOptionsGroup.Controls.Clear();

            if (loader != null)
            {

                // The loader and layer are linked in both directions, and the command text is
                // reset for the newly chosen loader.
                loader.Layer = currentLayer;
                currentLayer.Loader = loader;
                currentLayer.CommandText = string.Empty;

                Control u = LayerLoaderUIMaps.GetUI(loader) as Control;
                if (u != null)
                {
                    (u as ILayerLoaderUI).EditCommandText = true;
                }
                if (u == null)
                {
                    u = new DefaultLayerLoaderUICtl(loader);
                }
                u.Dock = DockStyle.Fill;
                // Setting Parent adds the control to the group, and Dock fills the group with it.
                u.Parent = dataOptionsGroup;

            }
        }

        /// <summary>
        /// Applies the chosen stored connection string to the loader UI. Choosing the empty entry
        /// restores the string the user last typed.
        /// </summary>
        private void SyncConnectionString(object sender, EventArgs e)
        {
            string s = dataOptionsCombo.SelectedItem.ToString();
            if (GetSelectedLoader() != null)
            {
                // Controls[0] is the editor that RebuildLoaderUI placed in the group when a loader
                // was selected.
                DefaultLayerLoaderUICtl c = dataOptionsGroup.Controls[0] as DefaultLayerLoaderUICtl;
                if (c != null)
                {
                    string cs = c.ConnectionString;
                    // A string that LookupConnectionString does not recognise is treated as typed
                    // by the user and saved in storedTextFive before being overwritten.
                    if (currentLayer.LookupConnectionString(cs) == null)
                        storedTextFive = cs;
                    if (s == string.Empty) { c.ConnectionString = storedTextFive; }
                    else c.ConnectionString = s;

                }
                else
                {
                    // Non-default editors are reached through GetLoaderUI and the ILayerLoaderUI
                    // interface, with the same save-then-replace steps.
                    ILayerLoaderUI l = GetLoaderUI();
                    string cs = l.ConnectionString;
                    if (currentLayer.LookupConnectionString(cs) == null)
                        storedTextFive = cs;
                    if (s == string.Empty) { l.ConnectionString = storedTextFive; }
                    else l.ConnectionString = s;
                }
            }
        }

        /// <summary>
        /// Turning dataOptionThreeCheck on clears dataOptionOneCheck, and turning it off clears
        /// dataOptionTwoCheck, so Two never stays on without Three.
        /// </summary>
        private void OnPrimaryCheckChanged(object sender, EventArgs e)
        {
            if (dataOptionThreeCheck.Checked)
            {
                dataOptionOneCheck.Checked = false;
            }
            else
            {
                dataOptionTwoCheck.Checked = false;

            }

        }

        /// <summary>
        /// Checking Two forces Three on, which together with the handler above makes Two depend on
        /// Three.
        /// </summary>
        private void OnSecondaryCheckChanged(object sender, EventArgs e)
        {
            if (dataOptionTwoCheck.Checked)
            {
                dataOptionThreeCheck.Checked = true;
            }
        }

        /// <summary>
        /// Checking One forces Three off, so One and Three are never both on. The projection label
        /// and spin show only while One is checked.
        /// </summary>
        private void OnTertiaryCheckChanged(object sender, EventArgs e)
        {
            if (dataOptionOneCheck.Checked)
            {
                dataOptionThreeCheck.Checked = false;
            }
            projectionLabelFive.Visible = projectionSpinThree.Visible = dataOptionOneCheck.Checked;
        }

        /// <summary>
        /// Shows the settings UI for the chosen chart provider in scriptsPanel and records the
        /// provider in activeChartProvider for the next commit.
        /// </summary>
        private void ChartProviderChanged(object sender, EventArgs e)
        {
            IChartProvider iCP = chartTypeCombo.SelectedItem as IChartProvider;
            scriptsPanel.Controls.Clear();
            if (iCP == null)
            {
                activeChartProvider = null;
                return;
            }
            // A provider of the layer's current type reuses the layer's instance and keeps its
            // settings, while any other type gets a fresh CloneType copy.
            if (currentLayer.ChartProvider?.GetType() == iCP.GetType())
                activeChartProvider = currentLayer.ChartProvider;
            else
                activeChartProvider = iCP.CloneType();
            // The mapped control must implement IChartEditUI, because it receives the layer and
            // provider before being docked into the panel.
            Control c = ChartProviderUIMaps.GetUI(activeChartProvider) as Control;
            (c as IChartEditUI).Layer = currentLayer;
            (c as IChartEditUI).Provider = activeChartProvider;
            c.Dock = DockStyle.Fill;
            scriptsPanel.Controls.Add(c);
        }

        /// <summary>
        /// Adds a copy of the current theme under a new unique name and makes the copy current.
        /// </summary>
        private void AddNewTheme(object sender, EventArgs e)
        {
            if (IsLayerSetReadOnly()) return;

            string themeName;
            // The name prompt repeats until the name is not already a theme key. Cancelling at any
            // point adds nothing.
            for(;;)
            {
                using var dialog = new frmThemeName();
                if (dialog.ShowDialog(this) != DialogResult.OK) return;

                themeName = dialog.ThemeName;
                if (!currentLayer.Themes.ContainsKey(themeName)) break;
                MessageBox.Show("There is already a theme called " + themeName + ". Rename and try again!");
            }
            var themeCopy = new LayerTheme(currentLayer, themeName, null);
            // The copy is made by serialising the current theme to a string and reading it back.
            themeCopy.FromString(currentLayer.CurrentTheme.ToString());
            // Name is set again after FromString, so the copy keeps the new name whatever the
            // copied text contains.
            themeCopy.Name = themeName;
            currentLayer.Themes.Add(themeCopy);
            currentLayer.CurrentTheme = themeCopy;
            // The grid's DataSource is nulled and then set again so the grid rebinds to the same
            // Themes object and shows the new theme.
            filterGrid.DataSource = null;
            filterGrid.DataSource = currentLayer.Themes;
            PopulateStyleControls();
            
        }

        /// <summary>
        /// Shows a message and returns true when the layer set is read-only, so callers only need
        /// to return.
        /// </summary>
        private bool IsLayerSetReadOnly()
        {
            if (currentLayer.Engine.LayerSet.IsReadOnly)
            {
                MessageBox.Show("Current scene is Read-Only");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the connections dialog for the layer's children with every item from the loader
        /// combo. Items that are not loaders become null entries in the list.
        /// </summary>
        private void ShowLayerConnections(object sender, EventArgs e)
        {
            frmLayerConnections f = new frmLayerConnections();
            f.LayerSet = currentLayer.Children;
            List<ILayerLoader> l = new List<ILayerLoader>();
            foreach (object o in loaderComboBox.Items)
            {
                l.Add(o as ILayerLoader);
            }
            f.Loaders = l;
            f.ShowDialog(this);
        }
    }
}
