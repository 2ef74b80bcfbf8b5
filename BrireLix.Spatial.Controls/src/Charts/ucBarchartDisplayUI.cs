/*
 * Edits a bar chart provider for a map layer. The Provider setter copies the provider's values
 * into the chart controls, fills the bar list from the provider's items and draws the preview.
 * After that, each control change goes through SaveChart or SaveBar, which write the controls back
 * to the provider and redraw through GenerateChartExample. The index of each entry in lbBars
 * matches the index in _Provider.Items, and adding or removing a bar updates both. Layer must be
 * set before Provider, because the preview takes its size from the layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Colours;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;

namespace BrireLix.Spatial.Controls.Charts
{
    public partial class ucBarchartDisplayUI : UserControl, IChartEditUI
    {
        private Layer _Layer;

        public Layer Layer
        {
            get
            {
                return _Layer;
            }
            set
            {
                _Layer = value;
                // With no layer the whole control is disabled, since both the preview size and the
                // expression lookups read from the layer.
                if (_Layer == null)
                    this.Enabled = false;
                else
                    this.Enabled = true;


            }
        }

        private BarChartDisplay _Provider;

        public IChartProvider Provider
        {
            get { return _Provider; }
            set
            {
                // Any provider that is not a BarChartDisplay throws InvalidCastException here.
                _Provider = (BarChartDisplay)value;

                // Without this, each control assignment below would fire a ValueChanged handler,
                // and SaveChart would write half-loaded control values back into the provider.
                handleChangedEvents = false;

                // chart level properties
                cpChartBackColour.Color = _Provider.BackgroundColor;
                cpChartBorderColour.Color = _Provider.BorderColor;
                numChartBorderWidth.Value = Convert.ToDecimal(_Provider.BorderWidth);
                numChartBottomMargin.Value = _Provider.BottomMargin;
                numChartTopmargin.Value = Convert.ToDecimal(_Provider.TopMargin);

                numChartItemSpace.Value = Convert.ToDecimal(_Provider.ItemSpace);

                handleChangedEvents = true;


                // Entries are added in Items order so that list index i always means provider item
                // i.
                lbBars.Items.Clear();
                foreach (BarChartDisplay.ChartDisplayItem it in _Provider.Items)
                {
                    lbBars.Items.Add(it.ColumnName);
                }
                GenerateChartExample();
            }
        }

        /// <summary>
        /// New bars take their fill colour from this palette, indexed by how many bars already
        /// exist.
        /// </summary>
        private ColorSet cols = ColorSet.BoldColours();
        /// <summary>
        /// While false, SaveChart and SaveBar return at once; it is cleared only while values are
        /// loaded into controls.
        /// </summary>
        private bool handleChangedEvents = true;
        public ucBarchartDisplayUI()
        {
            InitializeComponent();
        }

        private void cmdAddBar_Click(object sender, EventArgs e)
        {
            // Trimming makes an expression of only spaces count as blank.
            string col = cbColumns.Text.Trim();
            if (col == "")
            {
                MessageBox.Show("Please choose or enter a non blank expression");
                return;
            }

            BarChartDisplay.ChartDisplayItem it = new BarChartDisplay.ChartDisplayItem();
            it.ColumnName = col;
            it.BorderColor = Color.Black;
            // The count is read before the Add, so with two bars already present the new bar gets
            // cols[2].
            it.FillColor = cols[_Provider.Items.Count];

            _Provider.Items.Add(it);

            lbBars.Items.Add(col);

            // Selecting the new entry fires lbBars_SelectedIndexChanged, which loads the bar's
            // settings into the bar controls.
            lbBars.SelectedIndex = lbBars.Items.Count - 1;

            GenerateChartExample();

        }

        private void lbBars_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbBars.SelectedIndex == -1)
                return;

            var it = _Provider.Items[lbBars.SelectedIndex];

            // Without the guard, setting numBarBorderWidth would call SaveBar, which would copy
            // the previous bar's maximum, minimum and colours onto this bar before they are
            // loaded.
            handleChangedEvents = false;

            numBarBorderWidth.Value = Convert.ToDecimal(it.BorderWidth);
            numBarMax.Value = Convert.ToDecimal(it.RangeMaximum);
            numBarMin.Value = Convert.ToDecimal(it.RangeMinimum);

            cpBarBorderColour.Color = it.BorderColor;
            cpBarFillColour.Color = it.FillColor;

            handleChangedEvents = true;


        }

        /// <summary>
        /// Copies every bar control to the selected item in one go, not just the one that changed,
        /// then redraws.
        /// </summary>
        private void SaveBar()
        {
            if (!handleChangedEvents)
                return;

            if (lbBars.SelectedIndex == -1)
                return;

            var it = _Provider.Items[lbBars.SelectedIndex];

            it.BorderWidth = (float)numBarBorderWidth.Value;
            it.RangeMaximum = (double)numBarMax.Value;
            it.RangeMinimum = (double)numBarMin.Value;

            it.BorderColor = cpBarBorderColour.Color;
            it.FillColor = cpBarFillColour.Color;

            GenerateChartExample();


        }

        /// <summary>
        /// Writes every chart-level control to the provider on each change, then redraws.
        /// </summary>
        private void SaveChart()
        {
            if (!handleChangedEvents)
                return;

            _Provider.BackgroundColor = cpChartBackColour.Color;
            _Provider.BorderColor = cpChartBorderColour.Color;
            _Provider.BorderWidth = (float)numChartBorderWidth.Value;
            _Provider.BottomMargin = (int) numChartBottomMargin.Value;
            _Provider.TopMargin = (int)numChartTopmargin.Value;

            _Provider.ItemSpace = (int)numChartItemSpace.Value;


            GenerateChartExample();

        }

        /// <summary>
        /// All four colour pickers share this handler, so it saves both levels, and each save
        /// rewrites its full set of values from the controls.
        /// </summary>
        private void UpdatePreview(object sender, EventArgs e)
        {
            SaveChart();
            SaveBar();
        }

        private void numChartBorderWidth_ValueChanged(object sender, EventArgs e)
        {
            SaveChart();
        }

        private void numChartTopmargin_ValueChanged(object sender, EventArgs e)
        {
            SaveChart();
        }

        private void numChartSidemargin_ValueChanged(object sender, EventArgs e)
        {
            SaveChart();
        }

        private void numChartItemSpace_ValueChanged(object sender, EventArgs e)
        {
            SaveChart();
        }

        private void numChartBottomMargin_ValueChanged(object sender, EventArgs e)
        {
            SaveChart();
        }

        private void numBarBorderWidth_ValueChanged(object sender, EventArgs e)
        {
            SaveBar();
        }

        private void numBarMax_ValueChanged(object sender, EventArgs e)
        {
            SaveBar();
        }

        private void numBarMin_ValueChanged(object sender, EventArgs e)
        {
            SaveBar();
        }

        private void cmdRemoveBar_Click(object sender, EventArgs e)
        {
            if (lbBars.SelectedIndex == -1)
            {
                return;
            }

            // Only an explicit Yes removes the bar; No and Cancel both leave it.
            if (MessageBox.Show("Are you sure you want to remove the selected bar?", "", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;

            // The provider item is removed first, while SelectedIndex still points at it, because
            // removing the list entry changes the selection.
            _Provider.Items.RemoveAt(lbBars.SelectedIndex);
            lbBars.Items.RemoveAt(lbBars.SelectedIndex);

            GenerateChartExample();
        }

        private void GenerateChartExample()
        {
            
            // Dividing by 10 and by 2.54 treats ChartWidth as millimetres and turns it into
            // inches, and the screen DPI turns that into pixels; for example, 25.4 at 96 dpi gives 96
            // pixels.
            float pixWidth = CreateGraphics().DpiX * _Layer.ChartWidth / 10 / 2.54f;
            float pixHeight = CreateGraphics().DpiX * _Layer.ChartHeight / 10 / 2.54f;

         
            // The extra two pixels leave a one-pixel margin on each side, so a 96 by 96 chart is
            // drawn into Rectangle(1, 1, 96, 96) on a 98 by 98 bitmap.
            var b = new Bitmap((int) pixWidth + 2, (int) pixHeight + 2);
            using (var gfx = Graphics.FromImage(b))
            {
                _Provider.Render(gfx, new Rectangle(1, 1, b.Width - 2, b.Height - 2), null);
                var old = pbPreview.Image;
                pbPreview.Image = b;
                if (old != null)
                    old.Dispose();
            }
        }

        private void GetRange(string column, out double min, out double max)
        {
            // These start values act as "not found" markers; if the expression fails to compile
            // they come back unchanged, and cmdCalculate_Click tests for them.
            min = Double.MaxValue;
            max = Double.MinValue;
            var e = new DataSourceComputedValue(_Layer);
            e.Expression = column;
            if (!e.Compile())
            {
                MessageBox.Show("Bar expression is invalid:" + e.ErrorString);
                return;
            }
            int count;
            e.GetNumericRange(ref min, ref max, out count);
        }

        private void cmdCalculate_Click(object sender, EventArgs e)
        {
            if (lbBars.SelectedIndex == -1)
            {
                return;
            }
            double min, max;
            var it = _Provider.Items[lbBars.SelectedIndex];
            Cursor.Current = Cursors.WaitCursor;
            GetRange(it.ColumnName, out min, out max);
            Cursor.Current = Cursors.Default;
            // Each bound is written only when it was found; each write fires ValueChanged, so
            // SaveBar stores it on the selected bar and redraws.
            if (min != Double.MaxValue)
            {
                numBarMin.Value = (decimal)min;
            }
            if (max != Double.MinValue)
            {
                numBarMax.Value = (decimal)max;
            }
        }



        /// <summary>
        /// Retrieve the lists of columns and load them to the combo.
        /// </summary>
        /// <param name="cb"></param>
        private void LoadColumnsToCombo(ComboBox cb)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                //Get the compilation of possible expressions and retrieve the symbols.
                var dsci = new DataSourceComputedValue(_Layer);
                // Only the first tuple element is used as the entry shown in the combo.
                var syms = dsci.PossibleExpressions().Select(it => it.Item1);

                //put them into the combo.
                object[] data = syms.ToArray();
                // The list is cleared only after the expressions were fetched, so if fetching
                // throws, the previous entries stay in the combo.
                cb.Items.Clear();
                cb.Items.AddRange(data);

            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to retrieve allowable columns: " + e.Message);
            }
            finally
            {
                // The cursor is restored even when fetching the list fails.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The combo is refilled on every drop-down, so its list reflects the layer's current data;
        /// text typed without opening the list is still accepted by cmdAddBar_Click.
        /// </summary>
        private void cbColumns_DropDown(object sender, EventArgs e)
        {
            LoadColumnsToCombo(cbColumns);
        }

	}
}
