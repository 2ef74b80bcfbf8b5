/*
 * Binds the pie-chart provider's rings to a two-level grid, where each ring row expands into its
 * slice items, and redraws a preview bitmap whenever a cell at either level changes. Setting Layer
 * fills the slice column drop-down with the layer's possible expressions. Setting Provider binds
 * the grid and draws the preview, which needs both Layer and Provider, so assigning Layer first
 * makes the preview appear at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Charts
{
    public partial class ucPiechartDisplayUI : UserControl, IChartEditUI
    {
        #region Class Variables

        Layer _Layer;
        PieChartDisplay _Provider;

        #endregion

        #region Class Properties

        public Layer Layer
        {
            get { return _Layer; }
            set
            {
                _Layer = value;
                if (_Layer == null)
                    Enabled = false;
                else
                {
                    Enabled = true;
                    LoadColumnsToCombo();
                }
            }
        }

        public IChartProvider Provider
        {
            get { return _Provider; }
            set
            {
                // The cast throws for any provider that is not a PieChartDisplay; null passes
                // through and leaves the grid with no data source.
                _Provider = (PieChartDisplay)value;
                gdChart.DataSource = _Provider?.Items;
                GenerateChartExample();
            }
        }

        #endregion

        #region Constructor

        public ucPiechartDisplayUI()
        {
            InitializeComponent();
        }

        #endregion

        #region Class Functions

        void GenerateChartExample()
        {
            if (_Layer == null || _Provider == null)
                return;

            //create a chart of the right size
            float w = this.CreateGraphics().DpiX * _Layer.ChartWidth / 10 / 2.54f;
            // ChartWidth and ChartHeight go from millimetres to inches and then to pixels: at 96
            // DPI, 25.4 gives 96 * 25.4 / 10 / 2.54 = 96 pixels.
            float h = this.CreateGraphics().DpiX * _Layer.ChartHeight / 10 / 2.54f;
            
            // The bitmap is two pixels larger than the chart, so the render rectangle sits inside
            // a one-pixel margin.
            Bitmap img = new Bitmap((int)w + 2, (int)h + 2);
            using (Graphics g = Graphics.FromImage(img))
            {
                _Provider.Render(g, new Rectangle(1, 1, img.Width - 2, img.Height - 2), null);
                // Only the Graphics is disposed; the bitmap stays alive as the preview image.
                Image old = pbPreview.Image;
                pbPreview.Image = img;
                old?.Dispose();
            }
        }

        void LoadColumnsToCombo()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                //get the list of possible expression
                var keys = new DataSourceComputedValue(_Layer).PossibleExpressions().Select(it => it.Item1).ToArray();
                var cols = keys.ToArray();
                // Clearing first stops entries from an earlier layer staying in the list.
                repositoryItemColumnEdit.Items.Clear();
                repositoryItemColumnEdit.Items.AddRange(cols);
            }
            catch (Exception ex)
            {
                // PossibleExpressions fails before Clear, so the drop-down keeps its earlier
                // items.
                MessageBox.Show("Unable to retrieve allowable columns: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region Event Handlers

        private void gvChart_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            //get one of the graph items
            e.ChildList = _Provider.Items[gvChart.GetDataSourceRowIndex(e.RowHandle)].Items;
        }

        private void gvChart_MasterRowGetLevelDefaultView(object sender, MasterRowGetLevelDefaultViewEventArgs e)
        {
            e.DefaultView = gvPies;
        }


        private void gvChart_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            GenerateChartExample();
        }

        private void gvPies_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            GenerateChartExample();
        }


        private void numInnerRadius_ValueChanged(object sender, EventArgs e)
        {
            GenerateChartExample();
        }

        #endregion
    }
}
