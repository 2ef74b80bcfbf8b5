/*
 * Edits one map layer through a tabbed panel. Assigning Layer records the loader, loader name,
 * column specs, input transform, projection and display flag as they stood, then fills every
 * control through RefreshControlFromLayerProperties, which ends by calling
 * RefreshControlFromTheme. SaveChanges checks the colour maps and line patterns, then compares the
 * controls and the loader editor against those recorded values to decide whether loaded data must
 * be dropped. It writes the controls back through LoadLayerFromControl and SaveLoader, and clears
 * input data last. The loader editor is always the single child of gbLoaderProperties, and
 * CancelChanges puts back only the recorded loader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid.Designer;

using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : UserControl
    {
        /// <summary>
        /// Cycles a placement button's text through 0, 1, 2, 3 and back to 0. Text that does not
        /// parse leaves tmp at 0, so it becomes 1; for example "3" gives (3 + 1) % 4 = 0.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        { var ctrl = (Control)(SimpleButton)sender;
            int tmp = 0;
            Int32.TryParse(ctrl.Text, out tmp);
            tmp = (tmp + 1)%4;
            ctrl.Text = tmp.ToString(); ;
        }
        /// <summary>
        /// Mirrors the label text, which RefreshControlFromTheme sets from the layer's current
        /// theme name.
        /// </summary>
        public string CurrentThemeName
        {
            get { return lblCurrentTheme.Text; }
            set { lblCurrentTheme.Text = value; }
        }

        public Layer Layer
        {
            get { return _Layer; }
            set
            {
                // The field is stored even when null, but a null layer skips the snapshot and the
                // refresh, so the controls keep showing the previous layer.
                this._Layer = value;
                if (this._Layer == null) return;
               
                // These recorded values are the baseline SaveChanges compares against. They hold
                // the transform and column specs as text, the loader object for CancelChanges, the
                // loader's name (blank when there is none), the projection text and whether the
                // layer was displayed.
                originalInputTx = _Layer.InputTransform.ToString();
                originalGeoColumns = _Layer.ColumnSpecs.ToString();
                originalLoader = _Layer.Loader;
                if (_Layer.Loader != null)
                {
                    originalLoaderName = _Layer.Loader.Name;
                }
                else
                {
                    originalLoaderName = "";
                }
                originalProjection = _Layer.ProjectionWKT;
                wasDisplay = this._Layer.Display;

                // Controls are filled before the tab pages are set up and before the property grid
                // and drape grid are bound to the layer.
                RefreshControlFromLayerProperties();

                SetupTabPagesUsed();

                pgMain.SelectedObject = _Layer;
                gdDrapeImages.DataSource = _Layer.DrapeSet;
            }
        }

        /// <summary>
        /// Disables each direct child of the page; in Windows Forms, nested controls follow their
        /// parent's Enabled state.
        /// </summary>
        private void DisableChildren(XtraTabPage ctl)
        {
            foreach (var childCtl in ctl.Controls)
            {
                ((Control) childCtl).Enabled = false;
            }
        }
        /// <summary>
        /// Removes the first page whose caption matches ignoring case; an unmatched name changes
        /// nothing. Removing a page shifts the indexes of the pages after it, which matters to
        /// callers of the index overload or CurrentTabPageIndex.
        /// </summary>
        public void MakeTabPageInvisible(string tabPageName)
        {
            XtraTabPage toRemove = null;
            foreach (XtraTabPage tabPage in tabMain.TabPages)
            {
                if (tabPage.Text.ToLower() == tabPageName.ToLower())
                {
                    toRemove = tabPage;
                    break;
                }
            }
            if (toRemove != null)
            {
                tabMain.TabPages.Remove(toRemove);
            }
        }

        /// <summary>
        /// An index outside 0..Count-1 is ignored rather than throwing.
        /// </summary>
        public void MakeTabPageInvisible(int tabPageIndex)
        {
            if (tabPageIndex >= 0 && tabPageIndex < tabMain.TabPages.Count)
            {
                tabMain.TabPages.RemoveAt(tabPageIndex);
            }
        }

        public int CurrentTabPageIndex
        {
            get { return tabMain.SelectedTabPageIndex; }
            set { tabMain.SelectedTabPageIndex = value; }
        }

        public string CurrentTabPageName
        {
            // Null when no page is selected.
            get { return tabMain.SelectedTabPage?.Text; }
            set
            {
                // Matches by caption prefix ignoring case, so "Them" selects a page captioned
                // "Thematics". The first match in tab order wins, and no match keeps the current
                // page.
                foreach (XtraTabPage tabPage in tabMain.TabPages)
                {
                    if (tabPage.Text.StartsWith(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        tabMain.SelectedTabPage = tabPage;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Works only when the selected page's first child is itself a tab control; otherwise the
        /// getter returns "" and the setter does nothing. The setter matches the sub page by
        /// caption prefix, ignoring case, as CurrentTabPageName does.
        /// </summary>
        public string CurrentSubTabPageName
        {
            get
            {
                var page = tabMain.SelectedTabPage;
                if (page == null) return "";
                var subCtl = page.Controls[0] as XtraTabControl;
                if (subCtl == null) return "";
                return subCtl.SelectedTabPage?.Text;
            }
            set
            {
                var page = tabMain.SelectedTabPage;
                if (page == null) return;
                var subCtl = page.Controls[0] as XtraTabControl;
                if (subCtl == null) return;
                foreach (XtraTabPage tabPage in subCtl.TabPages)
                {
                    if (tabPage.Text.StartsWith(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        subCtl.SelectedTabPage = tabPage;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the general, event script, error, projection, transform and loader controls, then
        /// hands over to RefreshControlFromTheme for the display settings.
        /// </summary>
        private void RefreshControlFromLayerProperties()
        {
            // Joins the loader error's message with each inner exception's message, one per line,
            // outermost first. It is only called after the loader and its error are known to be
            // non-null.
            string FullMessage()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                Exception theException = _Layer.Loader.Error;
                while (theException != null)
                {
                    sb.Append(theException.Message);
                    sb.Append(Environment.NewLine);
                    theException = theException.InnerException;
                }
                return sb.ToString();
            }

            // When the top-level layer set is read-only, the four read-only and publish checkboxes
            // are locked, though RefreshControlFromTheme still loads their checked state.
            chkSettingsReadOnly.Enabled = !_Layer.TopLevelLayerSetReadonly;
            chkDataReadOnly.Enabled = !_Layer.TopLevelLayerSetReadonly;
            chkPublishSettingsReadonly.Enabled = !_Layer.TopLevelLayerSetReadonly;
            chkPublishDataReadOnly.Enabled = !_Layer.TopLevelLayerSetReadonly;

            // The maximum-record count shows only for dynamically loaded layers.
            lblMaxDynamicRec.Visible = numUDMaxDynamicRecs.Visible = _Layer.DynamicLoad;
            numUDMaxDynamicRecs.Value = (decimal)_Layer.MaxDynamicRecords;

            picLayerImage.Image = _Layer.LayerImage;
            numDimension.Value = _Layer.Dimension;
            txtDescription.Text = _Layer.Description;
            chkIncludeInLegend.Checked = _Layer.ShowInLegend;
            chkDisplay.Checked = _Layer.Display;
            chkIsBackground.Checked = _Layer.IsBackgroundLayer;
            ctlEventScripts.RowChangedEventScript = _Layer.RowChangedScript;
            ctlEventScripts.RowNewEventScript = _Layer.RowNewScript;
            ctlEventScripts.RowBeforeEditScript = _Layer.RowBeforeEditScript;
            ctlEventScripts.LoadFilterScript = _Layer.LoadFilterScript;
            ctlEventScripts.TestData = _Layer.Data;

            if (_Layer.Loader != null && _Layer.Loader.Error != null)
            {
                txtErrorText.Text = FullMessage();
                txtErrorText.Visible = true;
                lblLastError.Visible = true;
            }
            else
            {
                txtErrorText.Text = "";
                txtErrorText.Visible = false;
                lblLastError.Visible = false;
            }
            projMain.ProjectionWKT = _Layer.ProjectionWKT;
            projMain.SRID = _Layer.SRID;
            projMain.ContextLayer = _Layer;
            // The transform editor receives a clone, so edits stay off the layer until
            // LoadLayerFromControl assigns the group back. SaveChanges also compares this group's
            // text with the recorded original.
            ucTxGroup.XformGroup = _Layer.InputTransform.Clone();
            // Emptied so that the loader editor added below becomes Controls[0], which is where
            // SaveLoader and GetCurrentLoaderUI look for it.
            gbLoaderProperties.Controls.Clear();
            // autoSelecting is raised only while the loader combo is set from code and is lowered
            // right after.
            autoSelecting = true;

            for (int i = 0; i < cbLoader.Items.Count; i++)
            {
                // Matches on the exact runtime type of the layer's loader. With no loader the
                // right side is null, no item matches and the previous selection stays.
                if (cbLoader.Items[i].GetType() == _Layer.Loader?.GetType())
                {
                    cbLoader.SelectedIndex = i;
                    break;
                }
            }
            autoSelecting = false;
            {
                // A registered editor for the loader gets command-text editing turned on. A loader
                // with no registered editor gets the default editor built around it.
                Control ctl = LayerLoaderUIMaps.GetUI(_Layer.Loader) as Control;
                if (ctl != null)
                {
                    (ctl as ILayerLoaderUI).EditCommandText = true;
                }
                if (ctl == null)
                {
                    var defCtlt = new DefaultLayerLoaderUICtl(_Layer.Loader);
                    ctl = defCtlt;
                }
                ctl.Dock = DockStyle.Fill;

                ctl.Parent = gbLoaderProperties;
                cbPredefinedConnections.Items.Clear();
                // Index 0 is a blank entry, and it stays selected unless the layer's connection
                // string is found among the known ones.
                cbPredefinedConnections.Items.Add("");
                foreach (string s in _Layer.ContextConnectionStrings)
                {
                    cbPredefinedConnections.Items.Add(s);
                }
                if (_Layer.LookupConnectionString(_Layer.ConnectionString) != null)
                {
                    cbPredefinedConnections.SelectedItem = _Layer.ConnectionString;
                }
                else
                {
                    cbPredefinedConnections.SelectedIndex = 0;
                }

                chkEditable.Checked = _Layer.AllowGraphicEditing;
                // Graphic editing can't be toggled on a locked layer, though its current value is
                // still shown.
                chkEditable.Enabled = !_Layer.Locked;

                numEditColumns.Value = _Layer.EditorColumns;

                chkShowDialogWhenAdding.Checked = _Layer.ShowDialogOnCreate;

                UpdateVisibilityForDisplayProp();

                RefreshControlFromTheme();


            }
        }

        /// <summary>
        /// Fills the combo with the expressions DataSourceComputedValue offers for the layer. If
        /// retrieving them fails, the message is shown and the combo keeps its old items, because
        /// Clear runs only after retrieval succeeds. The wait cursor is restored in finally either
        /// way.
        /// </summary>
        private void LoadColumnsToCombo(ComboBox cb)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                object[] available = new DataSourceComputedValue(_Layer).PossibleExpressions().ToArray();
                cb.Items.Clear();
                cb.Items.AddRange(available);
            }
            catch (Exception er)
            {
                MessageBox.Show("Unable to retrieve allowable columns: " + er.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads the theme, label, line, colour, image, chart, placement, thickness and heat map
        /// settings from the layer into their controls.
        /// </summary>
        private void RefreshControlFromTheme()
        {
            // Clearing the data source first makes the grid rebind even when Themes is the same
            // list object.
            gridThemes.DataSource = null;
            gridThemes.DataSource = _Layer.Themes;
            CurrentThemeName = _Layer.CurrentTheme.Name;
            lblFontExample.Font = _Layer.Font;
            lblFontExample.ForeColor = _Layer.FontColour;
            lblFontDesc.Text = _Layer.Font.ToString();
            cpTextHaloColour.Color = _Layer.TextHaloColour;
            numHaloWidth.Value = (decimal) _Layer.TextHaloWidth;
            cpTextBackColour.Color = _Layer.TextBackgroundColor;
            cpTextBorderColour.Color = _Layer.TextBorderColor;
            numPadding.Value = (decimal)_Layer.TextPadding;
            numBW.Value = (decimal)_Layer.TextBorderWidth;
            TextBackgroundUseThemeColourCheckBox.Checked = _Layer.UseThemeColourForTextBackGround;
            txtTextFormat.Text = _Layer.TextFormat;
            // Transparency is shown in tenths and clamped to 0..10. For example, 0.37 becomes 3
            // after truncation, and 1.5 becomes 15 and is clamped to 10.
            zcTransparency.Value = Math.Max(Math.Min((int) (_Layer.Transparency*10), 10), 0);
            numLineWidth.Value = (decimal) _Layer.LineWidth;
            numUpDownThemFrom.Value = Convert.ToDecimal(_Layer.CurrentTheme.MinimumThemeScale);
            numUpDownThemTo.Value = Convert.ToDecimal(_Layer.CurrentTheme.MaximumThemeScale);
            numScaleFrom.Value = Convert.ToDecimal(_Layer.MinimumScale);
            numScaleTo.Value = Convert.ToDecimal(_Layer.MaximumScale);
            numTextScaleFrom.Value = Convert.ToDecimal(_Layer.MinimumScaleText);
            numTextScaleTo.Value = Convert.ToDecimal(_Layer.MaximumScaleText);

            numSpaceLength.Value = Convert.ToDecimal(_Layer.LineSpaceLength);
            numDashLength.Value = Convert.ToDecimal(_Layer.LineDashLength);

            // Both pattern lists hold the LinePattern enum names. The text is set through
            // XmlHelper, and SaveChanges parses it back with the matching reader to check it.
            cbLinePattern.Items.Clear();
            cbLinePattern.Items.AddRange(Enum.GetNames(typeof(LinePattern)));
            cbLinePattern.Text = XmlHelper.LinePatternToString(_Layer.LinePattern);

            cbBorderPattern.Items.Clear();
            cbBorderPattern.Items.AddRange(Enum.GetNames(typeof(LinePattern)));
            cbBorderPattern.Text = XmlHelper.LinePatternToString(_Layer.BorderPattern);

            ctlDataExpressionImageColumn.Layer = _Layer;
            ctlDataExpressionImageColumn.Value = _Layer.ImageColumn;
            // The layer's Transparency is held at 0 while the default and selected colours and the
            // settings down to the border colour are read. The saved value is put back once the
            // border colour has been read.
            float origTransparency = _Layer.Transparency;
            _Layer.Transparency = 0;
            cpDefault.Color = ColourExtensions.Color((_Layer.DefaultColour));
            cpSelected.Color = ColourExtensions.Color((_Layer.SelectedColour));
            numSelectedThickness.Value = (decimal) _Layer.SelectedThickness;
            chkFillSelected.Checked = _Layer.FillSelected;
            numImageGap.Value = (int) _Layer.ImageGap;
            chkAlignImageAlongObject.Checked = _Layer.AlignImageAlongObject;
            chkUseImageAsFill.Checked = _Layer.UseImageAsFill;
            chkAlignStart.Checked = _Layer.AlignStartImage;
            chkAlignEnd.Checked = _Layer.AlignEndImage;
            chkShowEndImage.Checked = _Layer.ShowEndImageIfClosed;

            cbSelectable.Checked = _Layer.Selectable;
            chkSnapable.Checked = _Layer.Snapable;
            chkSettingsReadOnly.Checked = _Layer.IsReadOnly;
            chkDataReadOnly.Checked = _Layer.IsDataReadOnly;
            chkPublishSettingsReadonly.Checked = _Layer.PublishReadOnly;
            chkPublishDataReadOnly.Checked = _Layer.PublishDataReadOnly;
            chkPublish.Checked = _Layer.Publish;

            numLineBorderWidth.Value = Convert.ToDecimal(_Layer.BorderWidth);
            numBorderDash.Value = Convert.ToDecimal(_Layer.BorderDashLength);
            numBorderSpace.Value = Convert.ToDecimal(_Layer.BorderDashSpaceLength);
            cpBorderColour.Color = _Layer.BorderColor;

            _Layer.Transparency = origTransparency;
            // The grid display values are used directly as combo indexes, so the combo items must
            // follow the enum order.
            cbGridDisplay.SelectedIndex = (int) _Layer.GridDisplay;
            cbSelectedGridDisplay.SelectedIndex = (int)_Layer.SelectedGridDisplay;

            UpdateControlsBasedOnNumberMapper();

            // The numeric colour tab is brought forward when the number mapper has items;
            // otherwise the text-based tab is shown.
            if (Layer.NumberColourMapper.Items.Count > 0)
            {
                tabColourMaps.SelectedTabPageIndex = 1;
            }
            else
            {
                tabColourMaps.SelectedTabPageIndex = 0;
            }

            ctlDataExpressionColourColumn.Layer = _Layer;
            ctlDataExpressionColourColumn.Value = _Layer.ColourColumn;
            ctlDataExpressionTextColumn.Layer = _Layer;
            ctlDataExpressionTextColumn.Value = _Layer.TextColumn;
            chkVisibility.Checked = _Layer.TextVisible;

            ctlDataExpressionImageColumn.Layer = _Layer;
            ctlDataExpressionImageColumn.Value = _Layer.ImageColumn;
            ctlExpressionThickness.Layer = _Layer;
            ctlExpressionThickness.Value = _Layer.ThicknessColumn;
            ctlDataExpressionImageSizeColumn.Layer = _Layer;
            ctlDataExpressionImageSizeColumn.Value = _Layer.ImageSizeColumn;

            gcNumberTheme.DataSource = _Layer.NumberColourMapper.Items;
            gcStringTheme.DataSource = _Layer.StringColourMapper;
            cmbHeatMapColumn.Layer = _Layer;
            cmbHeatMapColumn.Value = Layer.HeatMapColumn;

            UpdateDisplayOfImageMap();

            // Each image's path, picture and proportion is loaded, and each proportion is clamped
            // into its spinner's range.
            if (!string.IsNullOrEmpty(_Layer.DefaultImage.Path))
            {
                txtDefaultImage.Text = _Layer.DefaultImage.Path;
            }
            else
            {
                txtDefaultImage.Text = "";
            }
            pbDefaultImage.Image = _Layer.DefaultImage.Image;
            SetNumericUpdownSafeValue(numDefltImageScale, _Layer.DefaultImage.Proportion);

            if (_Layer.SelectedImage != null)
            {
                txtSelectedImage.Text = _Layer.SelectedImage.Path;
            }
            else
            {
                txtSelectedImage.Text = "";
            }
            pbSelectedImage.Image = _Layer.SelectedImage?.Image;
            SetNumericUpdownSafeValue(numSelImageScale, _Layer.SelectedImage?.Proportion ?? 1f);

            if (_Layer.StartImage != null)
            {
                txtStartImage.Text = _Layer.StartImage.Path;
            }
            else
            {
                txtStartImage.Text = "";
            }
            pbStartImage.Image = _Layer.StartImage?.Image;
            SetNumericUpdownSafeValue(numStartImageScale, _Layer.StartImage?.Proportion ?? 1f);

            if (_Layer.EndImage != null)
            {
                txtEndImage.Text = _Layer.EndImage.Path;
            }
            else
            {
                txtEndImage.Text = "";
            }
            pbEndImage.Image = _Layer.EndImage?.Image;
            SetNumericUpdownSafeValue(numEndImageScale, _Layer.EndImage?.Proportion ?? 1f);

            // cbLoader ends up showing the loader's full type name, or nothing when there is no
            // loader. SaveChanges treats blank text as removing the loader.
            if (_Layer.Loader == null)
            {
                cbLoader.Text = null;
            }
            else
            {
                cbLoader.Text = _Layer.Loader.GetType().FullName;
            }

            chkShowSceneTips.Checked = _Layer.ShowSceneTip;
            chkChartVisible.Checked = _Layer.ChartVisible;
            numChartHeight.Value = (decimal) _Layer.ChartHeight;
            numChartWidth.Value = (decimal) _Layer.ChartWidth;
            // Reset first, so that when no chart type matches the layer's provider, no type is
            // selected and currentChartProvider stays null.
            currentChartProvider = null;
            cbChartType.SelectedIndex = -1;
            if (_Layer.ChartProvider != null)
            {
                for (int i = 0; i < cbChartType.Items.Count; i++)
                {
                    // The matching entry's CloneType gives a new provider of the same type. The
                    // layer's provider is written to XML and read into it, so the panel edits this
                    // copy rather than the layer's own provider.
                    if (_Layer.ChartProvider.GetType() == cbChartType.Items[i].GetType())
                    {
                        var ct = ((IChartProvider) cbChartType.Items[i]).CloneType();
                        XmlDocument tempDoc = new XmlDocument();
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        using (XmlWriter writer = System.Xml.XmlWriter.Create(sb))
                        {
                            _Layer.ChartProvider.WriteXML(writer);
                            writer.Close();
                        }
                        tempDoc.LoadXml(sb.ToString());
                        ct.ReadXML(tempDoc.DocumentElement);
                        currentChartProvider = ct;
                        cbChartType.SelectedIndex = i;
                        break;
                    }
                }
            }

            chkAlineAlong.Checked = _Layer.AlignText;
            chkUniquelbl.Checked = _Layer.UniqueTextLabels;
            // Placement values map directly to combo indexes.
            cbHorizontal.SelectedIndex = (int) _Layer.HorizontalPlacement;
            cbVertical.SelectedIndex = (int) _Layer.VerticalPlacement;
            numAnnotationPriority.Value = Convert.ToDecimal(_Layer.AnnotationPriority);

            cbAutoLoad.Checked = _Layer.AutoLoad;
            
            cbFitOnAutoLoad.Checked = _Layer.FitOnAutoLoad;
            cbDynamicLoad.Checked = _Layer.DynamicLoad;
            chkDynamicLoadTheme.Checked = _Layer.DynamicLoadTheme;

            // Each of the nine buttons shows its placement value as text, and button_Click cycles
            // these values between 0 and 3.
            button1.Text = Convert.ToDecimal(_Layer.TextPlacements.TopLeft).ToString();
            button2.Text = Convert.ToDecimal(_Layer.TextPlacements.TopCenter).ToString();
            button3.Text = Convert.ToDecimal(_Layer.TextPlacements.TopRight).ToString();
            button4.Text = Convert.ToDecimal(_Layer.TextPlacements.MiddleLeft).ToString();
            button5.Text = Convert.ToDecimal(_Layer.TextPlacements.MiddleCenter).ToString();
            button6.Text = Convert.ToDecimal(_Layer.TextPlacements.MiddleRight).ToString();
            button7.Text = Convert.ToDecimal(_Layer.TextPlacements.BottomLeft).ToString();
            button8.Text = Convert.ToDecimal(_Layer.TextPlacements.BottomCenter).ToString();
            button9.Text = Convert.ToDecimal(_Layer.TextPlacements.BottomRight).ToString();

            // Layer values outside a spinner's range are clamped in rather than throwing.
            SetNumericUpdownSafeValue(numMinThicknessValue, _Layer.ThicknessMinValue);
            SetNumericUpdownSafeValue(numMaxThicknessValue, _Layer.ThicknessMaxValue);
            SetNumericUpdownSafeValue(numMinThickness, _Layer.MinThickness);
            SetNumericUpdownSafeValue(numMaxThickness, _Layer.MaxThickness);
            SetNumericUpdownSafeValue(numMinImageScalingValue, _Layer.ImageScaleMinValue);
            SetNumericUpdownSafeValue(numMaxImageScalingValue, _Layer.ImageScaleMaxValue);
            SetNumericUpdownSafeValue(numScaleImageFrom, _Layer.ImageScaleFrom);
            SetNumericUpdownSafeValue(numScaleImageTo, _Layer.ImageScaleTo);

            cmbThemeNumberFormat.Text = _Layer.NumberColourMapperFormatString;

            cmbHeatMapAggregation.SelectedIndex = (int)_Layer.HeatMapAggregation;
            SetNumericUpdownSafeValue(numHeatMapXCells, _Layer.HeatMapXCells);
            SetNumericUpdownSafeValue(numHeatMapYCells, _Layer.HeatMapYCells);
            gdHeatMapColours.DataSource = _Layer.HeatMapColours;
        }

        /// <summary>
        /// Rebuilds the grid from the image map with one row per entry: key, image, path, and the
        /// proportion to one decimal place, so 2 shows as "2.0". A null map leaves the grid empty.
        /// </summary>
        private void UpdateDisplayOfImageMap()
        {
            dgImageMap.Rows.Clear();
            if (_Layer.ImageMap != null)
            {
                foreach (var key in _Layer.ImageMap)
                {
                    var idx = dgImageMap.Rows.Add();
                    dgImageMap.Rows[idx].Cells[0].Value = key.Key;
                    dgImageMap.Rows[idx].Cells[1].Value = key.Value.ImageWrapper.Image;
                    dgImageMap.Rows[idx].Cells[2].Value = key.Value.ImageWrapper.Path;
                    dgImageMap.Rows[idx].Cells[3].Value = key.Value.ImageWrapper.Proportion.ToString("0.0");
                }
            }
        }

        /// <summary>
        /// A step mapper selects index 1 and a linear mapper index 0; any other mapper type leaves
        /// the map-type combo where it was. The grid is unbound and then rebound so it picks up the
        /// mapper's current item list.
        /// </summary>
        private void UpdateControlsBasedOnNumberMapper()
        {
            if (_Layer.NumberColourMapper is StepColourMapper)
            {
                cbMapType.SelectedIndex = 1;
            }
            else if (_Layer.NumberColourMapper is LinearColourMapper)
            {
                cbMapType.SelectedIndex = 0;
            }

            gcNumberTheme.DataSource = null;
            gcNumberTheme.DataSource = _Layer.NumberColourMapper.Items;
        }

        /// <summary>
        /// Clamps into the spinner's Minimum..Maximum before assigning, because NumericUpDown.Value
        /// throws outside that range. With a range of 0..100, 250 becomes 100 and -3 becomes 0.
        /// </summary>
        private void SetNumericUpdownSafeValue(NumericUpDown ud, double value)
        {
            ud.Value =
                (decimal) Math.Min(Math.Max((decimal) value, (decimal) ud.Minimum), (decimal) (decimal) ud.Maximum);
        }
        /// <summary>
        /// Only the preview label changes here. The dialog starts from the label's font and colour,
        /// so a second edit continues from the first.
        /// </summary>
        private void cmdFont_Click(object sender, EventArgs e)
        {
            FontDialog FDL = new FontDialog();
            FDL.ShowColor = true;
            FDL.ShowEffects = true;
            FDL.Font = lblFontExample.Font;
            FDL.Color = lblFontExample.ForeColor;
            if (FDL.ShowDialog(this) == DialogResult.OK)
            {
                lblFontExample.ForeColor = FDL.Color;
                lblFontExample.Font = FDL.Font;
                lblFontDesc.Text = FDL.Font.ToString();
            }
            FDL.Dispose();
        }
        /// <summary>
        /// Puts back only the loader recorded when Layer was assigned; any other setting already
        /// written by SaveChanges stays.
        /// </summary>
        public void CancelChanges()
        {
            _Layer.Loader = originalLoader;
        }
        /// <summary>
        /// Every path returns true. A missing or read-only layer, or no current loader, leaves the
        /// loader untouched. Otherwise the new loader is set on the layer, the hosted editor saves
        /// into it, and the loader is then given the layer.
        /// </summary>
        private bool SaveLoader()
        {
            
            if (_Layer == null || _Layer.IsReadOnly) return true;
            var newL = GetCurrentLoader();
            if (newL == null) return true;
            _Layer.Loader = newL;
            if (gbLoaderProperties.Controls.Count > 0)
            {
                ILayerLoaderUI ctl = gbLoaderProperties.Controls[0] as ILayerLoaderUI;
                if (ctl != null)
                {
                    ctl.Save();
                }
            }
            newL.Layer = _Layer;
            return true;
        }

        /// <summary>
        /// Null when no editor is hosted or when the hosted control is not an ILayerLoaderUI.
        /// </summary>
        private ILayerLoaderUI GetCurrentLoaderUI()
        {
            if (gbLoaderProperties.Controls.Count > 0)
            {
                return gbLoaderProperties.Controls[0] as ILayerLoaderUI;
            }
            return null;
        }

        /// <summary>
        /// Returns false and leaves the layer unwritten when validation fails or the user declines
        /// to lose unsaved data; otherwise writes everything and returns true.
        /// </summary>
        public bool SaveChanges()
        {
            // Both mappers are reindexed before their counts are checked.
            _Layer.StringColourMapper.ReIndex();
            _Layer.NumberColourMapper.Items.ReIndex();

            // A colour column may drive only one kind of map. Both maps filled with a column set
            // is rejected, and either map filled with no column is rejected.
            if (_Layer.StringColourMapper.Count > 0 && _Layer.NumberColourMapper.Items.Count > 0 && ctlDataExpressionColourColumn.Value.Trim()!="")
            {
                MessageBox.Show(
                    "Please use only a string or number colour map in the Thematics->Themes->Colours tab, or clear the colour column",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (_Layer.StringColourMapper.Count > 0 || _Layer.NumberColourMapper.Items.Count > 0)
            {
                if (ctlDataExpressionColourColumn.Value.Trim() == "")
                {
                    MessageBox.Show(
                        "Please select a colour column in the Thematics->Themes->Colours->Colours based on text tab, or clear the numeric map",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            // Index 2 of the map-type combo is refused while numeric map items exist.
            if (_Layer.NumberColourMapper.Items.Count>0 && cbMapType.SelectedIndex==2)
            {
                MessageBox.Show(
                        "Please select a map type in the Thematics->Themes->Colours->Colours based on numeric value tab, or clear the numeric map",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            try
            {
                // Parsed only to check the text, and the value is discarded. An invalid pattern
                // sends the user to the first tab with the combo focused.
                XmlHelper.LinePatternFromString(cbLinePattern.Text);
            }
            catch
            {
                MessageBox.Show("Invalid Line patterrn");
                tabMain.SelectedTabPageIndex = 0;
                cbLinePattern.Focus();
                return false;
            }
            try
            {
                XmlHelper.LinePatternFromString(cbBorderPattern.Text);
            }
            catch
            {
                MessageBox.Show("Invalid Border line patterrn");
                tabMain.SelectedTabPageIndex = 0;
                cbBorderPattern.Focus();
                return false;
            }
            
            // These scripts are saved before the reload check. The load filter script is handled
            // later because its change is part of that check.
            syntaxEditor.Save();
            _Layer.RowChangedScript = ctlEventScripts.RowChangedEventScript;
            _Layer.RowNewScript = ctlEventScripts.RowNewEventScript;
            _Layer.RowBeforeEditScript = ctlEventScripts.RowBeforeEditScript;

            bool reloadDataRequired = false;

            // Until LoadLayerFromControl runs, the layer still holds its old values, so each
            // comparison below sets the old value against what the controls now show.
            if (_Layer.Loader != null)
            {
                reloadDataRequired = reloadDataRequired || originalLoaderName != _Layer.Loader.Name;
            }

            var l = GetCurrentLoader();
            if (l != null)
            {
                var ui = GetCurrentLoaderUI();
                // Command text and connection string are compared trimmed and ignoring case, so
                // "Select *" against "select * " counts as unchanged.
                bool cmdTextChanged = String.Compare(ui.CommandText.Trim(), _Layer.CommandText.Trim(), true) != 0;
                // A changed command on a NullLayerLoader turns graphic editing on. Because this
                // runs before LoadLayerFromControl, the flag reaches the layer.
                if (cmdTextChanged && l is NullLayerLoader)
                {
                    chkEditable.Checked = true;
                }
                reloadDataRequired |= cmdTextChanged;
                reloadDataRequired = reloadDataRequired || String.Compare(ui.ConnectionString.Trim(), _Layer.ConnectionString.Trim(), true) != 0;
            }

            reloadDataRequired = reloadDataRequired || String.Compare(originalGeoColumns.Trim(), _Layer.ColumnSpecs.ToString().Trim(), true) != 0;
            // Spaces are removed from the recorded projection only; the editor's text is compared
            // as it stands, ignoring case.
            reloadDataRequired = reloadDataRequired || String.Compare(originalProjection.Replace(" ", ""),
                                   projMain.ProjectionWKT, true) != 0;
            reloadDataRequired = reloadDataRequired || String.Compare(originalInputTx.Replace(" ", ""), ucTxGroup.XformGroup.ToString(), true) != 0;
            reloadDataRequired = reloadDataRequired || wasDisplay != chkDisplay.Checked;
            // Compared before being assigned on the next line; swapping the two lines would always
            // see no change.
            reloadDataRequired = reloadDataRequired || ctlEventScripts.LoadFilterScript != _Layer.LoadFilterScript;
            _Layer.LoadFilterScript = ctlEventScripts.LoadFilterScript;

            if (reloadDataRequired)
            {
                // Dirty data needs a Yes to continue, and No or Cancel returns before anything is
                // written. A NullLayerLoader skips the question.
                if (_Layer.DataDirty)
                {
                    if (_Layer.Loader?.GetType() != typeof(NullLayerLoader))
                    {
                        if (MessageBox.Show("There are unsaved changes to the data in this layer. If you proceed they will be lost. Are you sure you want to continue saving the layer settings?",
                            "",MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                        return false;
                    }
                }
            }
            
            // Settings are written first, so SaveLoader sees the read-only flag just taken from
            // chkSettingsReadOnly; a layer marked read-only here keeps its old loader.
            LoadLayerFromControl();
            // A blank loader combo removes the loader.
            if (cbLoader.Text.Trim() == "")
            {
                _Layer.Loader = null;
            }
            else if (!SaveLoader())
            { 
                return false;
            }
            
            if (reloadDataRequired)
            {
                // Input data is cleared only after all settings and the loader are written.
                _Layer.ClearInputData();
            }

            return true;
        }
        
        /// <summary>
        /// Copies the general, publishing, loading, projection and editor controls onto the layer,
        /// then calls LoadThemeFromControl.
        /// </summary>
        private void LoadLayerFromControl()
        {
            _Layer.Description = txtDescription.Text;
            _Layer.Dimension = Convert.ToInt32(numDimension.Value);
            _Layer.LayerImage = picLayerImage.Image;
            _Layer.Selectable = cbSelectable.Checked;
            _Layer.Snapable = chkSnapable.Checked;
            _Layer.IsBackgroundLayer = chkIsBackground.Checked;
            _Layer.AllowGraphicEditing =  chkEditable.Checked;
            _Layer.Display = chkDisplay.Checked;
            _Layer.Publish = chkPublish.Checked;
            _Layer.PublishDataReadOnly = chkPublishDataReadOnly.Checked;
            _Layer.PublishReadOnly = chkPublishSettingsReadonly.Checked;
            _Layer.IsReadOnly = chkSettingsReadOnly.Checked;
            _Layer.IsDataReadOnly = chkDataReadOnly.Checked;
            _Layer.AutoLoad = cbAutoLoad.Checked;
            
            _Layer.FitOnAutoLoad = cbFitOnAutoLoad.Checked;
            _Layer.DynamicLoad = cbDynamicLoad.Checked;
            _Layer.DynamicLoadTheme = chkDynamicLoadTheme.Checked;
            _Layer.MaxDynamicRecords = Convert.ToInt32(numUDMaxDynamicRecs.Value);
            _Layer.ShowInLegend = chkIncludeInLegend.Checked;
            _Layer.ProjectionWKT = projMain.ProjectionWKT;
            _Layer.SRID = projMain.SRID;
            // The group edited in the panel becomes the layer's transform, and its result is
            // computed straight away.
            _Layer.InputTransform = ucTxGroup.XformGroup;
            _Layer.InputTransform.ComputeResult();
            _Layer.EditorColumns = Convert.ToInt32(numEditColumns.Value);
            _Layer.ShowDialogOnCreate = chkShowDialogWhenAdding.Checked;
            LoadThemeFromControl();
            // A dynamically loaded layer has its covered bounds reset to BoundingBox.Null and its
            // data dropped, so loading starts again from nothing.
            if (_Layer.DynamicLoad)
            {
                _Layer.CurrentlyCoveredBounds = BoundingBox.Null;
                _Layer.Data = null;
            }
            
        }
    }
}
