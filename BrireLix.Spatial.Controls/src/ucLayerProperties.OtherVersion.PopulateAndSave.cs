/*
 * Lets a designer edit a Layer's properties. Assigning the Layer property snapshots a few values,
 * then fills every tab's controls from the layer. SaveChanges validates the edited values, detects
 * whether tabular or loader settings changed, and asks before replacing existing data. It then
 * writes the controls back through ApplyControlsToLayer and ApplyLoaderSelection, and clears input
 * data if anything tracked changed. The loader editing control is always placed as the first child
 * of dataOptionsGroup, and GetLoaderUI and ApplyLoaderSelection find it there. The storedText
 * fields and suppressEvents are set only by the Layer setter and read later by SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.Tabular;
using DevExpress.XtraGrid.Columns;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Scripting;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;

namespace BrireLix.Spatial.Controls
{

    /// <summary>
    /// Provides a user interface to allow the design-time editing of Layer properties
    /// </summary>
    public partial class ucLayerProperties : UserControl
    {
        /// <summary>
        /// The layer being edited. Setting it records the baseline values SaveChanges compares
        /// against, then fills the controls, tab pages, property grid and drape grid.
        /// </summary>
        public BrireLix.Spatial.VU.Layer Layer
        {
            get
            {
                return currentLayer;
            }
            set
            {
                currentLayer = value;

                // A null layer is stored, but the controls keep whatever they showed before;
                // nothing is cleared.
                if (currentLayer == null)
                    return;

                // The four storedText fields and suppressEvents are captured before any control is
                // filled, so they hold the layer's values as they were at assignment. SaveChanges
                // compares the edited values against them to decide whether data must be reloaded.
                storedTextFour = currentLayer.InputTransform.ToString();

                storedTextTwo = (currentLayer.ColumnSpecs as object).ToString();
                // Kept so CancelChanges can put this loader back if SaveChanges has already
                // replaced currentLayer.Loader.
                activeLayerLoader = currentLayer.Loader;
                if (currentLayer.Loader != null) storedTextOne = currentLayer.Loader.Name; else storedTextOne = string.Empty;
                storedTextThree = currentLayer.ProjectionWKT;
                // suppressEvents holds the layer's Display flag at assignment; SaveChanges
                // compares it with eventsCheckTwo to spot a change in display.
                suppressEvents = currentLayer.Display;

                PopulateControlsFromLayer();

                UpdateTabPages();

                propertyGrid.SelectedObject = currentLayer;
                innerGrid.DataSource = currentLayer.DrapeSet;
            }
        }

        #region Helper Functions

        /// <summary>
        /// Disables all components on a tab page
        /// </summary>
        /// <param name="tabPage">The tabpage containing the components to disable</param>
        private void DisableTabPageControls(XtraTabPage tabPage)
        {
            // Only direct children of the page are disabled; Enabled on a parent also affects what
            // it contains, but nested children keep their own flag.
            foreach (Control control in tabPage.Controls)
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Makes a specific tab page invisible, by removing it.
        /// </summary>
        /// <param name="tabPageName">The name of the tabpage to hide</param>
        public void MakeTabPageInvisible(string tabPageName)
        {
            XtraTabPage tabPage = null;
            // The comparison lowercases both texts, so it ignores case. The first matching page is
            // removed; if no page matches, nothing happens.
            foreach (XtraTabPage t in mainTabs.TabPages)
            {
                if (t.Text.ToLower() == tabPageName.ToLower())
                {
                    tabPage = t;
                    break;
                }
            }

            if (tabPage != null)
                mainTabs.TabPages.Remove(tabPage);
        }

        /// <summary>
        /// Makes a specific tab page invisible, by removing it.
        /// </summary>
        /// <param name="tabPageIndex">The index of the tabpage to hide</param>
        public void MakeTabPageInvisible(int tabPageIndex)
        {
            {
                // An index outside 0..Count-1 is ignored rather than thrown on.
                if (tabPageIndex >= 0 && tabPageIndex < mainTabs.TabPages.Count)
                    mainTabs.TabPages.RemoveAt(tabPageIndex);
            }
        }

        public int CurrentTabPageIndex
        {
            get
            {
                return mainTabs.SelectedTabPageIndex;
            }
            set
            {
                mainTabs.SelectedTabPageIndex = value;
            }
        }

        public string CurrentTabPageName
        {
            get
            {
                return mainTabs.SelectedTabPage?.Text;
            }
            set
            {
                // Matches by case-insensitive prefix, and the first page in tab order wins. For
                // example, "sty" selects a page titled "Style". If no page matches, the selection
                // is unchanged.
                foreach (XtraTabPage tp in mainTabs.TabPages)
                {
                    if (tp.Text.StartsWith(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        mainTabs.SelectedTabPage = tp;
                        break;
                    }
                }
            }
        }

        public string CurrentSubTabPageName
        {
            get
            {
                XtraTabPage _tp = mainTabs.SelectedTabPage;
                if (_tp == null)
                    return string.Empty;

                // Treats the first control of the selected page as a nested tab control. Pages
                // whose first control is something else yield an empty name.
                XtraTabControl _xtc = _tp.Controls[0] as XtraTabControl;
                if (_xtc == null)
                    return string.Empty;

                return _xtc.SelectedTabPage?.Text;
            }
            set
            {
                XtraTabPage _tp = mainTabs.SelectedTabPage;
                if (_tp == null)
                    return;

                // Same lookup as the getter; the value selects the first nested page whose text
                // starts with it, ignoring case.
                XtraTabControl _xtc = _tp.Controls[0] as XtraTabControl;
                if (_xtc == null)
                    return;

                foreach (XtraTabPage tp in _xtc.TabPages)
                {
                    if (tp.Text.StartsWith(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _xtc.SelectedTabPage = tp;
                        break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Updates the form based on the currently selected layer
        /// </summary>
        private void PopulateControlsFromLayer()
        {
            // general
            optionCheckFour.Enabled = !currentLayer.TopLevelLayerSetReadonly;
            // The four read-only checkboxes are locked when the top-level layer set is read-only,
            // so their stored values are shown but cannot be edited.
            optionCheckTwo.Enabled = !currentLayer.TopLevelLayerSetReadonly;
            optionCheckThree.Enabled = !currentLayer.TopLevelLayerSetReadonly;
            optionCheckOne.Enabled = !currentLayer.TopLevelLayerSetReadonly;
            // The record limit and its label are only visible for dynamically loaded layers.
            projectionLabelFive.Visible = projectionSpinThree.Visible = currentLayer.DynamicLoad;
            projectionSpinThree.Value = currentLayer.MaxDynamicRecords;
            colorPicture.Image = currentLayer.LayerImage;
            dataSpinOne.Value = currentLayer.Dimension;
            dataNameTextBox.Text = currentLayer.Description;
            extraCheckTwo.Checked = currentLayer.ShowInLegend;
            eventsCheckTwo.Checked = currentLayer.Display;
            styleCheckTwo.Checked = currentLayer.IsBackgroundLayer;


            // data
            eventScriptsControl.RowChangedEventScript = currentLayer.RowChangedScript;
            eventScriptsControl.RowNewEventScript = currentLayer.RowNewScript;
            eventScriptsControl.RowBeforeEditScript = currentLayer.RowBeforeEditScript;

            eventScriptsControl.LoadFilterScript = currentLayer.LoadFilterScript;

            eventScriptsControl.TestData = currentLayer.Data;


            // database
            if (currentLayer.Loader?.Error != null)
            {
                // A loader with no Error, or no loader at all through the null-conditional, takes
                // the else branch and hides the error box and label.
                chartTextBoxThree.Text = GetLoaderErrors();
                chartTextBoxThree.Visible = chartLabelEleven.Visible = true;
            }
            else
            {
                chartTextBoxThree.Text = string.Empty;
                chartTextBoxThree.Visible = chartLabelEleven.Visible = false;
            }

            // projection
            projectionControl.ProjectionWKT = currentLayer.ProjectionWKT;
            // The projection control receives both WKT and SRID; ApplyControlsToLayer reads both
            // back from it.
            projectionControl.SRID = currentLayer.SRID;

            // translation
            projectionControl.ContextLayer = currentLayer;
            // The transform control gets the result of Clone() rather than the layer's own object.
            // ApplyControlsToLayer assigns the control's group back to InputTransform.
            transformGroupControl.XformGroup = currentLayer.InputTransform.Clone();
            // Cleared here so the loader control added below becomes Controls[0]; GetLoaderUI and
            // ApplyLoaderSelection read only that index.
            dataOptionsGroup.Controls.Clear();

            // The flag is true only while the loop below picks the combo entry for the layer's
            // loader.
            isLoadingLayer = true;
            for (int i = 0; i < loaderComboBox.Items.Count; i++)
            {
                // Entries match on exact runtime type. With no loader the right side is null,
                // nothing matches, and the selection is left as it was.
                if (loaderComboBox.Items[i].GetType() == currentLayer.Loader?.GetType())
                {
                    loaderComboBox.SelectedIndex = i;
                    break;
                }
            }
            isLoadingLayer = false;

            {
                // GetUI's result is cast with as, so a null or non-Control result falls through to
                // DefaultLayerLoaderUICtl. Command-text editing is switched on only for controls
                // that implement ILayerLoaderUI.
                Control _control = LayerLoaderUIMaps.GetUI(currentLayer.Loader) as Control;
                if (_control is ILayerLoaderUI)
                {
                    (_control as ILayerLoaderUI).EditCommandText = true;
                }

                if (_control == null)
                {
                    _control = new BrireLix.Spatial.Controls.LayerLoaders.DefaultLayerLoaderUICtl(currentLayer.Loader);
                }

                _control.Dock = DockStyle.Fill;
                // Setting Parent adds the control to dataOptionsGroup, making it the group's
                // single child.
                _control.Parent = dataOptionsGroup;

                dataOptionsCombo.Items.Clear();
                // The empty first entry stands for no context connection and is selected whenever
                // the layer's string is not found.
                dataOptionsCombo.Items.Add(string.Empty);

                foreach (string _conn in currentLayer.ContextConnectionStrings)
                {
                    dataOptionsCombo.Items.Add(_conn);
                }

                // The layer's connection string is selected only when LookupConnectionString
                // resolves it; otherwise index 0, the empty entry, is chosen.
                if (currentLayer.LookupConnectionString(currentLayer.ConnectionString) != null)
                {
                    dataOptionsCombo.SelectedItem = currentLayer.ConnectionString;
                }
                else
                    dataOptionsCombo.SelectedIndex = 0;


                // general
                projectionCheck.Checked = currentLayer.AllowGraphicEditing;
                // A locked layer shows its graphic-editing setting but the box cannot be changed.
                projectionCheck.Enabled = !currentLayer.Locked;

                eventsSpin.Value = currentLayer.EditorColumns;
                eventsCheck.Checked = currentLayer.ShowDialogOnCreate;

                // Both helpers run after all general and loader controls are set, so they see the
                // values assigned above.
                SetControlsVisibility();
                PopulateStyleControls();

                filterGrid.DataSource = currentLayer.Themes;
            }
        }

        private void LoadExpressionItems(ComboBox cbo)
        {
            // The wait cursor is restored in finally, whether or not the expressions could be
            // listed.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                object[] _objArr;
                // The combo's items are replaced only when PossibleExpressions succeeds. On an
                // exception the old items stay and the message is shown.
                IList<string> _colNames = new DataSourceComputedValue(currentLayer).PossibleExpressions();
                _objArr = _colNames.ToArray();

                cbo.Items.Clear();
                cbo.Items.AddRange(_objArr);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to determine column names from loader: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void PopulateStyleControls()
        {
            // Setting DataSource to null first forces the grid to rebind even when Themes is the
            // same object as before.
            filterGrid.DataSource = null;
            filterGrid.DataSource = currentLayer.Themes;

            CurrentThemeName = currentLayer.CurrentTheme.Name;

            // text
            generalLabelThree.Font = currentLayer.Font;
            // The label acts as the font preview. OnFontButtonClick changes it, and its Font and
            // ForeColor hold the edited text style.
            generalLabelThree.ForeColor = currentLayer.FontColour;
            splashLabelFour.Text = currentLayer.Font.ToString();

            splashColorPick.Color = currentLayer.TextHaloColour;
            splashSpin.Value = (decimal)currentLayer.TextHaloWidth;
            colorPickFour.Color = currentLayer.TextBackgroundColor;
            colorPickThree.Color = currentLayer.TextBorderColor;
            dataScaleSpin.Value = (decimal)currentLayer.TextPadding;
            dataSizeSpin.Value = (decimal)currentLayer.TextBorderWidth;
            eventsCheckOne.Checked = currentLayer.UseThemeColourForTextBackGround;
            extraTextBox.Text = currentLayer.TextFormat;

            // look
            projectionZoomTrack.Value = Math.Max(Math.Min((int)(currentLayer.Transparency * 10), 10), 0);
            chartSpinFive.Value = Convert.ToDecimal(currentLayer.LineWidth);

            // scales
            projectionSpinTwo.Value = Convert.ToDecimal(currentLayer.CurrentTheme.MinimumThemeScale);
            projectionSpinOne.Value = Convert.ToDecimal(currentLayer.CurrentTheme.MaximumThemeScale);

            generalSpinTwo.Value = Convert.ToDecimal(currentLayer.MinimumScale);
            generalSpinOne.Value = Convert.ToDecimal(currentLayer.MaximumScale);
            generalSpinFour.Value = Convert.ToDecimal(currentLayer.MinimumScaleText);
            generalSpinThree.Value = Convert.ToDecimal(currentLayer.MaximumScaleText);

            //line signatures

            fontSpinFour.Value = Convert.ToDecimal(currentLayer.LineSpaceLength);
            fontSpinThree.Value = Convert.ToDecimal(currentLayer.LineDashLength);
            fontComboTwo.Items.Clear();
            // Both pattern combos list the LinePattern enum names, but their text stays editable.
            // SaveChanges rejects text that LinePatternFromString cannot parse.
            fontComboTwo.Items.AddRange(Enum.GetNames(typeof(LinePattern)));
            fontComboTwo.Text = XmlHelper.LinePatternToString(currentLayer.LinePattern);


            //border signatures

            fontComboOne.Items.Clear();
            // Border pattern uses the same enum list and conversion as the line pattern above.
            fontComboOne.Items.AddRange(Enum.GetNames(typeof(LinePattern)));
            fontComboOne.Text = XmlHelper.LinePatternToString(currentLayer.BorderPattern);

            expressionEditTwo.Layer = currentLayer;
            expressionEditTwo.Value = currentLayer.ImageColumn;

            // colors
            float _transparency = currentLayer.Transparency;
            currentLayer.Transparency = 0;

            colorPickTwo.Color = currentLayer.DefaultColour.Color();
            colorPickOne.Color = currentLayer.SelectedColour.Color();

            chartSpinFour.Value = (decimal)currentLayer.SelectedThickness;
            propertyCheck.Checked = currentLayer.FillSelected;

            chartSpinThree.Value = (int)currentLayer.ImageGap;
            chartCheckFour.Checked = currentLayer.AlignImageAlongObject;
            chartCheckThree.Checked = currentLayer.UseImageAsFill;

            chartCheckFive.Checked = currentLayer.AlignStartImage;
            chartCheckSix.Checked = currentLayer.AlignEndImage;
            chartCheckSeven.Checked = currentLayer.ShowEndImageIfClosed;

            chartCheckTwo.Checked = currentLayer.Selectable;
            chartCheckOne.Checked = currentLayer.Snapable;
            optionCheckFour.Checked = currentLayer.IsReadOnly;
            optionCheckTwo.Checked = currentLayer.IsDataReadOnly;

            optionCheckThree.Checked = currentLayer.PublishReadOnly;
            optionCheckOne.Checked = currentLayer.PublishDataReadOnly;
            optionCheckFive.Checked = currentLayer.Publish;


            //border signature

            fontSpinOne.Value = Convert.ToDecimal(currentLayer.BorderWidth);
            masterSpin.Value = Convert.ToDecimal(currentLayer.BorderDashLength);
            fontSpinTwo.Value = Convert.ToDecimal(currentLayer.BorderDashSpaceLength);
            splashColorPickTwo.Color = currentLayer.BorderColor;



            // Restores the value saved before the colour controls were filled; skipping this would
            // leave the layer fully opaque.
            currentLayer.Transparency = _transparency;

            // Both combos are indexed by the numeric value of the enum, so their item order must
            // match the enum's declaration order.
            fontComboFour.SelectedIndex = (int)currentLayer.GridDisplay;
            fontComboThree.SelectedIndex = (int)currentLayer.SelectedGridDisplay;

            PopulateColourMapperChoice();

            // The number-range tab, index 1, is shown when the number mapper has items; otherwise
            // the string tab, index 0, is shown.
            if (Layer.NumberColourMapper.Items.Count > 0)
                tabColourControl.SelectedTabPageIndex = 1;
            else
                tabColourControl.SelectedTabPageIndex = 0;

            // columns
            expressionEditOne.Layer = currentLayer;
            expressionEditOne.Value = currentLayer.ColourColumn;

            expressionEditFour.Layer = currentLayer;
            expressionEditFour.Value = currentLayer.TextColumn;

            projectionCheckThree.Checked = currentLayer.TextVisible;

            expressionEditTwo.Layer = currentLayer;
            expressionEditTwo.Value = currentLayer.ImageColumn;

            expressionEdit.Layer = currentLayer;
            expressionEdit.Value = currentLayer.ThicknessColumn;

            expressionEditThree.Layer = currentLayer;
            expressionEditThree.Value = currentLayer.ImageSizeColumn;

            // Both colour grids are bound directly to the layer's mapper collections, so edits in
            // them go straight into the layer. SaveChanges reindexes and validates them.
            colorGridTwo.DataSource = currentLayer.NumberColourMapper.Items;
            colorGrid.DataSource = currentLayer.StringColourMapper;

            propertyExpressionEdit.Layer = currentLayer;
            propertyExpressionEdit.Value = Layer.HeatMapColumn;

            // Refills the image map grid from the layer; RebuildImageMapFromGrid performs the
            // reverse direction.
            PopulateImageMapGrid();

            // preset icons

            if (!string.IsNullOrEmpty(currentLayer.DefaultImage.Path))
                chartTextBoxTwo.Text = currentLayer.DefaultImage.Path;
            else
                chartTextBoxTwo.Text = string.Empty;

            // DefaultImage is read without null checks, unlike the selected, start and end images
            // below.
            chartPictureTwo.Image = currentLayer.DefaultImage.Image;
            SetClampedValue(expressionSpinSix, (double)currentLayer.DefaultImage.Proportion);

            if (currentLayer.SelectedImage != null)
                chartTextBox.Text = currentLayer.SelectedImage.Path;
            else
                chartTextBox.Text = string.Empty;

            chartPictureOne.Image = currentLayer.SelectedImage?.Image;
            // A missing selected image shows a proportion of 1, clamped to the spinner's range.
            SetClampedValue(expressionSpinFive, (double)(currentLayer.SelectedImage?.Proportion ?? 1f));


            if (currentLayer.StartImage != null)
                chartTextBoxFive.Text = currentLayer.StartImage.Path;
            else
                chartTextBoxFive.Text = string.Empty;

            chartPictureFour.Image = currentLayer.StartImage?.Image;
            // The start and end images follow the same pattern: empty path, no picture and
            // proportion 1 when absent.
            SetClampedValue(expressionSpinEight, (double)(currentLayer.StartImage?.Proportion ?? 1f));


            if (currentLayer.EndImage != null)
                chartTextBoxFour.Text = currentLayer.EndImage.Path;
            else
                chartTextBoxFour.Text = string.Empty;

            chartPictureThree.Image = currentLayer.EndImage?.Image;
            SetClampedValue(expressionSpinSeven, (double)(currentLayer.EndImage?.Proportion ?? 1f));


            // The combo text becomes the loader's full type name. SaveChanges treats blank text as
            // "no loader" and sets Loader to null.
            if (currentLayer.Loader == null)
                loaderComboBox.Text = null;
            else
                loaderComboBox.Text = currentLayer.Loader.GetType().FullName;

            //scene tips
            extraCheck.Checked = currentLayer.ShowSceneTip;


            // chart

            scriptsCheck.Checked = currentLayer.ChartVisible;
            // The chart size values are cast to decimal without clamping, unlike the
            // SetClampedValue calls.
            scriptsSpin.Value = (decimal)currentLayer.ChartHeight;
            scriptsSpinTwo.Value = (decimal)currentLayer.ChartWidth;

            // The provider and combo selection are reset first, so a layer without a provider, or
            // with one whose type is not listed, ends with no chart type selected.
            activeChartProvider = null;
            chartTypeCombo.SelectedIndex = -1;
            if (currentLayer.ChartProvider != null)
            {

                for (int i = 0; i < chartTypeCombo.Items.Count; i++)
                {
                    BrireLix.Spatial.VU.IChartProvider _cp;
                    if (currentLayer.ChartProvider.GetType() == chartTypeCombo.Items[i].GetType())
                    {
                        // CloneType supplies a separate instance of the matching type. The layer's
                        // provider is then written to XML and read into that instance, so
                        // activeChartProvider carries the same settings without being the layer's
                        // own object.
                        _cp = (chartTypeCombo.Items[i] as VU.IChartProvider).CloneType();

                        System.Xml.XmlDocument _doc = new System.Xml.XmlDocument();

                        StringBuilder _sb = new StringBuilder();
                        using (System.Xml.XmlWriter _xw = System.Xml.XmlWriter.Create(_sb))
                        {
                            currentLayer.ChartProvider.WriteXML(_xw);
                            // Closing flushes the writer so the StringBuilder holds the complete
                            // document before LoadXml reads it.
                            _xw.Close();
                        }

                        _doc.LoadXml(_sb.ToString());
                        _cp.ReadXML(_doc.DocumentElement);
                        activeChartProvider = _cp;
                        chartTypeCombo.SelectedIndex = i;
                        break;
                    }
                }
            }

            //label / text placement
            splashCheckOne.Checked = currentLayer.AlignText;
            // The placement combos are indexed by the enum values, as with the grid display combos
            // above.
            splashCheckTwo.Checked = currentLayer.UniqueTextLabels;
            chartComboFour.SelectedIndex = (int)currentLayer.HorizontalPlacement;
            chartComboThree.SelectedIndex = (int)currentLayer.VerticalPlacement;
            layersSpin.Value = Convert.ToDecimal(currentLayer.AnnotationPriority);

            // load

            dataOptionThreeCheck.Checked = currentLayer.AutoLoad;
            // AutoLoad, FitOnAutoLoad and the two dynamic-load flags are written back unchanged by
            // ApplyControlsToLayer.
            dataOptionTwoCheck.Checked = currentLayer.FitOnAutoLoad;
            dataOptionOneCheck.Checked = currentLayer.DynamicLoad;
            projectionCheckTwo.Checked = currentLayer.DynamicLoadTheme;

            // placements
            splashButtonSix.Text = Convert.ToDecimal(currentLayer.TextPlacements.TopLeft).ToString();
            splashButtonEight.Text = Convert.ToDecimal(currentLayer.TextPlacements.TopCenter).ToString();
            splashButtonTwelve.Text = Convert.ToDecimal(currentLayer.TextPlacements.TopRight).ToString();
            splashButtonTen.Text = Convert.ToDecimal(currentLayer.TextPlacements.MiddleLeft).ToString();
            splashButtonThirteen.Text = Convert.ToDecimal(currentLayer.TextPlacements.MiddleCenter).ToString();
            splashButtonEleven.Text = Convert.ToDecimal(currentLayer.TextPlacements.MiddleRight).ToString();
            splashButtonFourteen.Text = Convert.ToDecimal(currentLayer.TextPlacements.BottomLeft).ToString();
            splashButtonNine.Text = Convert.ToDecimal(currentLayer.TextPlacements.BottomCenter).ToString();
            splashButtonSeven.Text = Convert.ToDecimal(currentLayer.TextPlacements.BottomRight).ToString();

            // options
            SetClampedValue(expressionSpinFour, currentLayer.ThicknessMinValue);
            // Each spinner is clamped to its own Minimum and Maximum so an out-of-range stored
            // value cannot throw when assigned.
            SetClampedValue(expressionSpinThree, currentLayer.ThicknessMaxValue);
            SetClampedValue(expressionSpinTwo, (double)currentLayer.MinThickness);
            SetClampedValue(expressionSpinOne, (double)currentLayer.MaxThickness);

            SetClampedValue(extraSpin, currentLayer.ImageScaleMinValue);
            SetClampedValue(extraSpinFour, currentLayer.ImageScaleMaxValue);
            SetClampedValue(extraSpinThree, (double)currentLayer.ImageScaleFrom);
            SetClampedValue(extraSpinTwo, (double)currentLayer.ImageScaleTo);

            styleComboTwo.Text = (string)currentLayer.NumberColourMapperFormatString;
            // The aggregation combo, like the other enum-backed combos, relies on item order
            // matching the enum.
            styleCombo.SelectedIndex = (int)currentLayer.HeatMapAggregation;
            SetClampedValue(styleSpinTwo, (double)currentLayer.HeatMapXCells);
            SetClampedValue(styleSpinOne, (double)currentLayer.HeatMapYCells);

            styleGridControl.DataSource = currentLayer.HeatMapColours;

        }

        private void PopulateImageMapGrid()
        {
            // Each ImageMap entry becomes one row: key, image, path and proportion in cells 0 to
            // 3. A null map leaves the grid empty.
            chartDataGrid.Rows.Clear();
            if (currentLayer.ImageMap != null)
            {
                foreach (KeyValuePair<string, LayerThemeItem> _img in currentLayer.ImageMap)
                {
                    int _idx = chartDataGrid.Rows.Add();
                    chartDataGrid.Rows[_idx].Cells[0].Value = _img.Key;
                    chartDataGrid.Rows[_idx].Cells[1].Value = _img.Value.ImageWrapper.Image;
                    chartDataGrid.Rows[_idx].Cells[2].Value = _img.Value.ImageWrapper.Path;
                    // The "#.00" format drops a leading zero, so a proportion of 0.5 shows as
                    // ".50" and 1.25 as "1.25".
                    chartDataGrid.Rows[_idx].Cells[3].Value = _img.Value.ImageWrapper.Proportion.ToString("#.00");
                }
            }
        }

        private void PopulateColourMapperChoice()
        {
            // A step mapper selects index 1 and a linear mapper index 0. Other mapper types leave
            // the combo as it was. SaveChanges reads index 2 as ranges being disallowed.
            if (currentLayer.NumberColourMapper is StepColourMapper)
            {
                chartComboTwo.SelectedIndex = 1;
            }
            else if (currentLayer.NumberColourMapper is LinearColourMapper)
            {
                chartComboTwo.SelectedIndex = 0;
            }

            // Nulling DataSource before rebinding forces the grid to pick up the current mapper's
            // items.
            colorGridTwo.DataSource = null;
            colorGridTwo.DataSource = currentLayer.NumberColourMapper.Items;

        }

        private void SetClampedValue(NumericUpDown nud, double val)
        {
            // Clamps into the control's range before assigning, because NumericUpDown rejects
            // values outside it. For example, with Minimum 0 and Maximum 100, 250 becomes 100 and
            // -5 becomes 0.
            nud.Value = Math.Min(Math.Max((decimal)val, nud.Minimum), nud.Maximum);
        }


        /// <summary>
        /// Allows the user to modify the current label font
        /// </summary>
        private void OnFontButtonClick(object sender, EventArgs e)
        {
            FontDialog _fd = new FontDialog();

            _fd.ShowColor = true;
            _fd.ShowEffects = true;
            // The dialog starts from the preview label, not from the layer, so repeated edits
            // build on the last choice.
            _fd.Font = generalLabelThree.Font;
            _fd.Color = generalLabelThree.ForeColor;


            if (_fd.ShowDialog(this) == DialogResult.OK)
            {
                // Only the preview label and its description text change; a cancelled dialog
                // leaves both untouched.
                generalLabelThree.ForeColor = _fd.Color;
                generalLabelThree.Font = _fd.Font;

                splashLabelFour.Text = _fd.Font.ToString();
            }
            _fd.Dispose();
        }

        public void CancelChanges()
        {
            // Puts back the loader captured by the Layer setter, undoing a replacement made by
            // ApplyLoaderSelection during an earlier save.
            currentLayer.Loader = activeLayerLoader;
        }


        private bool ApplyLoaderSelection()
        {
            // Read-only layers and a missing selection leave the loader alone. Every path shown
            // returns true.
            if (currentLayer == null || currentLayer.IsReadOnly)
                return true;

            BrireLix.Spatial.VU.ILayerLoader _ld = GetSelectedLoader();

            if (_ld == null)
                return true;

            // The loader is attached before the configuration control saves, and the layer is
            // assigned to the loader after that save.
            currentLayer.Loader = _ld;

            //loader configuration
            if (dataOptionsGroup.Controls.Count > 0)
            {
                ILayerLoaderUI _loader = dataOptionsGroup.Controls[0] as ILayerLoaderUI;

                if (_loader != null)
                    _loader.Save();
            }
            _ld.Layer = currentLayer;


            return true;
        }

        private ILayerLoaderUI GetLoaderUI()
        {
            if (dataOptionsGroup.Controls.Count > 0)
            {
                // The loader control is always the first child of dataOptionsGroup; a control
                // without ILayerLoaderUI yields null.
                ILayerLoaderUI _ui = dataOptionsGroup.Controls[0] as ILayerLoaderUI;
                return _ui;
            }
            return null;
        }


        public bool SaveChanges()
        {
            // Both mappers are reindexed before the counts below are checked.
            currentLayer.StringColourMapper.ReIndex();
            currentLayer.NumberColourMapper.Items.ReIndex();

            // The checks run in order, and the first failure shows a warning and returns false
            // before anything is written. Both string and number mappings with a colour column are
            // refused, any mapping without a colour column is refused, and number ranges with the
            // "disallow" mapper choice (index 2) are refused.
            if (currentLayer.StringColourMapper.Count > 0 && currentLayer.NumberColourMapper.Items.Count > 0 && expressionEditOne.Value.Trim() != string.Empty)
            {
                MessageBox.Show("You cannot have mapping based on number ranges and string values at the same time. If you specify ranges, the value in the \"Colour Column\" will be ignored. If you specify strings on the left, the ranges will be ignored", "Discrepancy", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (currentLayer.StringColourMapper.Count > 0 || currentLayer.NumberColourMapper.Items.Count > 0)
            {
                if (expressionEditOne.Value.Trim() == string.Empty)
                {
                    MessageBox.Show("You cannot have mapping based on number ranges or string values without specifying a colour column. If you specify ranges, the value in the \"Colour Column\" will be ignored. If you specify strings on the left, the ranges will be ignored", "Discrepancy", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

            }

            if (currentLayer.NumberColourMapper.Items.Count > 0 && chartComboTwo.SelectedIndex == 2)
            {
                MessageBox.Show("You are attempting to colour the layer using number ranges yet and disallow them from being created. You must either \"Enable\" the ranges or remove them from the range list", "Discrepancy", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                // Parsing is only a check; a pattern that throws sends the user to the first tab,
                // focuses the combo and aborts the save.
                XmlHelper.LinePatternFromString(fontComboTwo.Text);
            }
            catch
            {
                MessageBox.Show("The value for line pattern is incorrect. It must be one of the values that are pre-defined");
                mainTabs.SelectedTabPageIndex = 0;
                fontComboTwo.Focus();
                return false;
            }


            try
            {
                XmlHelper.LinePatternFromString(fontComboOne.Text);
            }
            catch
            {
                MessageBox.Show("The value for border pattern is incorrect. It must be one of the values that are pre-defined");
                mainTabs.SelectedTabPageIndex = 0;
                fontComboOne.Focus();
                return false;
            }

            // From here the layer is modified. The scripts are written even if the save is later
            // aborted at the prompt.
            syntaxEditor.Save();

            currentLayer.RowChangedScript = eventScriptsControl.RowChangedEventScript;
            currentLayer.RowNewScript = eventScriptsControl.RowNewEventScript;
            currentLayer.RowBeforeEditScript = eventScriptsControl.RowBeforeEditScript;

            // _hasChanged collects every tracked difference against the Layer setter's snapshots.
            // When true, it triggers the replace-data prompt and ClearInputData at the end.
            bool _hasChanged = false;

            if (currentLayer.Loader != null)
                _hasChanged = _hasChanged || storedTextOne != currentLayer.Loader.Name;

            ILayerLoader _ld = GetSelectedLoader();

            if (_ld != null)
            {
                ILayerLoaderUI _loaderUI = GetLoaderUI();

                // Command text and connection string are compared trimmed and case-insensitively,
                // so "Select *" and "select * " count as unchanged.
                bool _cmdTextHasChanged = string.Compare(_loaderUI.CommandText.Trim(), currentLayer.CommandText.Trim(), true) != 0;
                if (_cmdTextHasChanged && _ld is NullLayerLoader)
                {
                    // A changed command text on a NullLayerLoader ticks the graphic-editing box,
                    // and ApplyControlsToLayer then writes it to AllowGraphicEditing.
                    projectionCheck.Checked = true;
                }

                _hasChanged = _hasChanged || _cmdTextHasChanged;
                _hasChanged = _hasChanged || string.Compare(_loaderUI.ConnectionString.Trim(), currentLayer.ConnectionString.Trim(), true) != 0;
            }

            _hasChanged = _hasChanged || string.Compare(storedTextTwo.Trim(), currentLayer.ColumnSpecs.ToString().Trim(), true) != 0;

            // The "DEFAULT__" text is removed from the stored WKT and transform before the
            // case-insensitive comparison, so a stored "DEFAULT__abc" matches an edited "ABC".
            _hasChanged = _hasChanged || string.Compare(storedTextThree.Replace("DEFAULT__", string.Empty), projectionControl.ProjectionWKT, true) != 0;
            _hasChanged = _hasChanged || string.Compare(storedTextFour.Replace("DEFAULT__", string.Empty), transformGroupControl.XformGroup.ToString(), true) != 0;
            _hasChanged = _hasChanged || suppressEvents != eventsCheckTwo.Checked;
            // The load-filter script counts as a change and is then written, before the prompt
            // decides whether the save continues.
            _hasChanged = _hasChanged || eventScriptsControl.LoadFilterScript != currentLayer.LoadFilterScript;

            currentLayer.LoadFilterScript = eventScriptsControl.LoadFilterScript;


            if (_hasChanged)
            {
                // The prompt appears only when the layer has dirty data and no NullLayerLoader. Any
                // answer other than Yes aborts the save, after the scripts and load filter above
                // are already written.
                if (currentLayer.DataDirty)
                    if (currentLayer.Loader?.GetType() != typeof(NullLayerLoader))
                    {
                        if (MessageBox.Show("You have modified tabular properties which change the way the layer is drawn, and replace the layers existing data. Continue?",
                            string.Empty, MessageBoxButtons.YesNoCancel) !=
                            DialogResult.Yes)
                            return false;
                    }
            }

            // Control values are applied before the loader, so ApplyLoaderSelection sees the
            // updated layer settings such as IsReadOnly.
            ApplyControlsToLayer();

            // A blank loader combo removes the loader; otherwise the selected loader and its UI
            // settings are applied.
            if (loaderComboBox.Text.Trim() == string.Empty)
            {
                currentLayer.Loader = null;
            }
            else if (!ApplyLoaderSelection())
                return false;

            if (_hasChanged)
            {
                // Input data is cleared only after all settings are written, so any reload uses
                // the new loader, projection and transform.
                currentLayer.ClearInputData();
            }

            return true;
        }

        private void ApplyControlsToLayer()
        {
            currentLayer.Description = dataNameTextBox.Text;
            // Convert.ToInt32 rounds decimal spinner values to the nearest integer, with halves
            // going to the even neighbour.
            currentLayer.Dimension = Convert.ToInt32(dataSpinOne.Value);
            currentLayer.LayerImage = colorPicture.Image;

            currentLayer.Selectable = chartCheckTwo.Checked;
            currentLayer.Snapable = chartCheckOne.Checked;
            currentLayer.IsBackgroundLayer = styleCheckTwo.Checked;

            currentLayer.AllowGraphicEditing = projectionCheck.Checked;
            currentLayer.Display = eventsCheckTwo.Checked;
            currentLayer.Publish = optionCheckFive.Checked;
            currentLayer.PublishDataReadOnly = optionCheckOne.Checked;
            currentLayer.PublishReadOnly = optionCheckThree.Checked;
            currentLayer.IsReadOnly = optionCheckFour.Checked;
            currentLayer.IsDataReadOnly = optionCheckTwo.Checked;

            currentLayer.AutoLoad = dataOptionThreeCheck.Checked;
            currentLayer.FitOnAutoLoad = dataOptionTwoCheck.Checked;
            currentLayer.DynamicLoad = dataOptionOneCheck.Checked;
            currentLayer.DynamicLoadTheme = projectionCheckTwo.Checked;
            currentLayer.MaxDynamicRecords = Convert.ToInt32(projectionSpinThree.Value);
            currentLayer.ShowInLegend = extraCheckTwo.Checked;

            currentLayer.ProjectionWKT = projectionControl.ProjectionWKT;
            currentLayer.SRID = projectionControl.SRID;

            // The group from the transform control replaces the layer's transform, and
            // ComputeResult is called on it right away.
            currentLayer.InputTransform = transformGroupControl.XformGroup;
            currentLayer.InputTransform.ComputeResult();

            currentLayer.EditorColumns = Convert.ToInt32(eventsSpin.Value);
            currentLayer.ShowDialogOnCreate = eventsCheck.Checked;

            // Theme-related settings are committed by CommitThemeSettings after the general
            // properties above.
            CommitThemeSettings();

            // Switching to dynamic loading drops the covered bounds and current data, so later
            // loads start from nothing.
            if (currentLayer.DynamicLoad)
            {
                currentLayer.CurrentlyCoveredBounds = BoundingBox.Null;
                currentLayer.Data = null;
            }
        }

        private void RebuildImageMapFromGrid()
        {
            // The grid replaces the current theme's ImageMap entirely. Each row's key becomes
            // StringMapped and Description, and its image comes from the path in cell 2. The
            // picture in cell 1 and the proportion in cell 3 are not read.
            currentLayer.CurrentTheme.ImageMap.Clear();
            // The last row is skipped; in a DataGridView that lets users add rows, it is the empty
            // new-row entry.
            for (int i = 0; i < chartDataGrid.Rows.Count - 1; i++)
            {
                LayerThemeItem _ti = new LayerThemeItem(currentLayer);
                object _lookup = chartDataGrid.Rows[i].Cells[0].Value;
                // Empty key or path cells become empty strings rather than null.
                if (_lookup == null)
                    _lookup = string.Empty;
                object _img = chartDataGrid.Rows[i].Cells[2].Value;
                if (_img == null)
                    _img = string.Empty;
                _ti.StringMapped = _lookup.ToString();

                _ti.ImageWrapper = new ImageWrapper(_img.ToString());
                _ti.Description = _ti.StringMapped;

                // Rows with the same key overwrite one another, so the last such row wins.
                currentLayer.CurrentTheme.ImageMap[_ti.StringMapped] = _ti;
            }
        }
    }
}
