/*
 * A Windows Forms page that edits a layer's pie chart display and shows a live preview of it.
 * Setting Layer fills the Expression choices from the layer's data source and redraws, and setting
 * Provider binds the display's Items to the master grid and redraws. The preview is drawn only
 * once both have been set, so they can be assigned in either order. The grid's detail level takes
 * each master item's own Items list as its rows, and any cell edit redraws the preview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Charts
{
    /// <summary>
    /// Editor page for a layer's pie chart display: a master grid of items, a detail grid of each
    /// item's child items, and a preview image redrawn after every edit.
    /// </summary>
    public class ucPiechartDisplayUI : System.Windows.Forms.UserControl, IChartEditUI
    {
        /// <summary>
        /// Supplies the chart size for the preview and the data source for the expression list.
        /// </summary>
        private Layer _CurrentLayer;
        /// <summary>
        /// Its Items list is both the master grid's data source and the list the detail lookup
        /// indexes into.
        /// </summary>
        private PieChartDisplay _CurrentDisplay;

        /// <summary>
        /// No layer or display is set yet, so the preview stays empty until both properties are
        /// assigned.
        /// </summary>
        public ucPiechartDisplayUI()
        {
            this.InitializeComponent();
        }

        public Layer Layer
        {
            get { return _CurrentLayer; }
            set
            {
                _CurrentLayer = value;
                // A null layer disables the whole page, so no handler runs against a missing
                // layer; field population only happens for a real layer.
                if ((_CurrentLayer == null))
                {
                    this.Enabled = false;
                    return;
                }

                this.Enabled = true;
                // Expression choices are rebuilt for each new layer, replacing the previous
                // layer's list.
                PopulateFields();
                refreshChart();
            }
        }

        /// <summary>
        /// Gets/Sets the chart display rules that will be edited on this page.
        /// </summary>
        public IChartProvider Provider
        {
            get { return _CurrentDisplay; }
            set
            {
                // Only PieChartDisplay providers are accepted here; any other IChartProvider
                // throws InvalidCastException, while null clears the grid.
                _CurrentDisplay = (PieChartDisplay)value;
                // The null-conditional unbinds the grid when the provider is cleared, instead of
                // throwing.
                this.gridControl1.DataSource = _CurrentDisplay?.Items;
                // If Layer has not been set yet this draws nothing; the preview appears when the
                // layer arrives.
                refreshChart();
            }
        }

        private void refreshChart()
        {
            // The preview needs both the layer's chart size and the display rules; until both are
            // set this is a no-op.
            if (_CurrentLayer == null || _CurrentDisplay == null)
                return;

            // Chart size is converted millimetres to centimetres to inches to pixels. Example: at
            // 96 DPI a width of 50 gives 96 * 50 / 10 / 2.54 ≈ 189 px.
            float h_px = this.CreateGraphics().DpiX * _CurrentLayer.ChartWidth / 10 / 2.54f;
            float v_px = this.CreateGraphics().DpiX * _CurrentLayer.ChartHeight / 10 / 2.54f;

            // Two extra pixels leave a one-pixel margin on each side, matching the render
            // rectangle offset at (1, 1) and shrunk by 2.
            Bitmap bm = new Bitmap((int)h_px + 2, (int)v_px + 2);
            using (var gr = Graphics.FromImage(bm))
            {
                _CurrentDisplay.Render(gr, new Rectangle(1, 1, bm.Width - 2, bm.Height - 2), null);
                // The old image is disposed only after the picture box holds the new bitmap, so
                // the box never shows a disposed image.
                var oldImage = pictureBox1.Image;
                pictureBox1.Image = bm;
                oldImage?.Dispose();
            }
        }

        private void PopulateFields()
        {
            // The wait cursor is restored in finally, so a failing expression lookup still resets
            // it.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // These expressions become the choices of the child level's Expression column,
                // which uses this combo editor.
                var expressions = new DataSourceComputedValue(_CurrentLayer).PossibleExpressions();
                // AddRange takes object[], so the expressions are copied into an array first.
                object[] myres_ = expressions.ToArray();
                riceChartExpressionEditor.Items.Clear();
                riceChartExpressionEditor.Items.AddRange(myres_);
            }
            catch (Exception ex)
            {
                // The exception is shown and not rethrown, so the Layer setter still goes on to
                // redraw the chart.
                MessageBox.Show("There was a problem populating the fields: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The row handle is mapped to its data source index before indexing Items, because the
        /// grid's handles and the list's positions need not match.
        /// </summary>
        private void ResultView1_MasterRowGetChildList(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventArgs e)
        {
            // The detail grid shows the child items of the master row's item, looked up by the
            // row's data source index in the same Items list bound to the grid.
            e.ChildList = _CurrentDisplay.Items[ResultView1.GetDataSourceRowIndex(e.RowHandle)].Items;
        }

        private void ViewChildren_MasterRowGetLevelDefaultView(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventArgs e)
        {
            // Every expanded master row gets ViewChildren, the view set as the template of the
            // single "Child Items" level.
            e.DefaultView = ViewChildren;
        }

        /// <summary>
        /// Edits in either grid level, and the range checkbox, all redraw the preview so it stays
        /// in step with the data.
        /// </summary>
        private void ChildraView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            refreshChart();
        }

        private void ResultView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            refreshChart();
        }

        private void ckRange_CheckedChanged(object sender, EventArgs e)
        {
            refreshChart();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            ViewChildren = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            riceChartExpressionEditor = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            riceSVUColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            riceSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            gridControl1 = new DevExpress.XtraGrid.GridControl();
            ResultView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            groupBox1 = new System.Windows.Forms.GroupBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)ViewChildren).BeginInit();
            ((System.ComponentModel.ISupportInitialize)riceChartExpressionEditor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)riceSVUColorEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)riceSpinEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ResultView1).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // ViewChildren
            // 
            ViewChildren.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumn5, gridColumn7, gridColumn10, gridColumn11 });
            ViewChildren.GridControl = gridControl1;
            ViewChildren.Name = "ViewChildren";
            ViewChildren.OptionsDetail.ShowDetailTabs = false;
            ViewChildren.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            ViewChildren.OptionsView.ShowGroupPanel = false;
            ViewChildren.CellValueChanged += ChildraView_CellValueChanged;
            // 
            // gridColumn5
            // 
            gridColumn5.Caption = "Expression";
            gridColumn5.ColumnEdit = riceChartExpressionEditor;
            gridColumn5.FieldName = "Expression";
            gridColumn5.Name = "gridColumn5";
            gridColumn5.Visible = true;
            gridColumn5.VisibleIndex = 0;
            // 
            // riceChartExpressionEditor
            // 
            riceChartExpressionEditor.AutoHeight = false;
            riceChartExpressionEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            riceChartExpressionEditor.Name = "riceChartExpressionEditor";
            // 
            // gridColumn7
            // 
            gridColumn7.Caption = "Border";
            gridColumn7.ColumnEdit = riceSVUColorEdit1;
            gridColumn7.FieldName = "BorderColor";
            gridColumn7.Name = "gridColumn7";
            gridColumn7.Visible = true;
            gridColumn7.VisibleIndex = 1;
            // 
            // riceSVUColorEdit1
            // 
            riceSVUColorEdit1.AutoHeight = false;
            riceSVUColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            riceSVUColorEdit1.Name = "riceSVUColorEdit1";
            // 
            // gridColumn10
            // 
            gridColumn10.Caption = "Color";
            gridColumn10.ColumnEdit = riceSVUColorEdit1;
            gridColumn10.FieldName = "Color";
            gridColumn10.Name = "gridColumn10";
            gridColumn10.Visible = true;
            gridColumn10.VisibleIndex = 2;
            // 
            // gridColumn11
            // 
            gridColumn11.Caption = "Explode";
            gridColumn11.ColumnEdit = riceSpinEdit1;
            gridColumn11.FieldName = "ExplodeOffsetPercent";
            gridColumn11.Name = "gridColumn11";
            gridColumn11.Visible = true;
            gridColumn11.VisibleIndex = 3;
            // 
            // riceSpinEdit1
            // 
            riceSpinEdit1.AutoHeight = false;
            riceSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            riceSpinEdit1.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
            riceSpinEdit1.Name = "riceSpinEdit1";
            // 
            // gridControl1
            // 
            tableLayoutPanel1.SetColumnSpan(gridControl1, 2);
            gridControl1.Dock = DockStyle.Fill;
            gridLevelNode1.LevelTemplate = ViewChildren;
            gridLevelNode1.RelationName = "Child Items";
            gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { gridLevelNode1 });
            gridControl1.Location = new Point(3, 3);
            gridControl1.MainView = ResultView1;
            gridControl1.Name = "gridControl1";
            gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { riceSpinEdit1, riceSVUColorEdit1, riceChartExpressionEditor });
            gridControl1.Size = new Size(396, 288);
            gridControl1.TabIndex = 0;
            gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ResultView1, ViewChildren });
            // 
            // ResultView1
            // 
            ResultView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumn1, gridColumn2, gridColumn3 });
            ResultView1.GridControl = gridControl1;
            ResultView1.Name = "ResultView1";
            ResultView1.OptionsDetail.AllowExpandEmptyDetails = true;
            ResultView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            ResultView1.OptionsView.ShowGroupPanel = false;
            ResultView1.MasterRowGetLevelDefaultView += ViewChildren_MasterRowGetLevelDefaultView;
            ResultView1.MasterRowGetChildList += ResultView1_MasterRowGetChildList;
            ResultView1.CellValueChanged += ResultView1_CellValueChanged;
            // 
            // gridColumn1
            // 
            gridColumn1.Caption = "Value";
            gridColumn1.ColumnEdit = riceSpinEdit1;
            gridColumn1.FieldName = "InitialValue";
            gridColumn1.Name = "gridColumn1";
            gridColumn1.Visible = true;
            gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            gridColumn2.Caption = "Color";
            gridColumn2.ColumnEdit = riceSVUColorEdit1;
            gridColumn2.FieldName = "Color";
            gridColumn2.Name = "gridColumn2";
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            gridColumn3.Caption = "Explode";
            gridColumn3.ColumnEdit = riceSpinEdit1;
            gridColumn3.FieldName = "ExplodeOffsetPercent";
            gridColumn3.Name = "gridColumn3";
            gridColumn3.Visible = true;
            gridColumn3.VisibleIndex = 2;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(pictureBox1);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(216, 294);
            groupBox1.TabIndex = 6;
            groupBox1.TabStop = false;
            groupBox1.Text = "Preview";
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Fill;
            pictureBox1.Location = new Point(3, 16);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(210, 275);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel2;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(groupBox1);
            splitContainer1.Size = new Size(622, 294);
            splitContainer1.SplitterDistance = 402;
            splitContainer1.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(gridControl1, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(402, 294);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // ucPiechartDisplayUI
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Name = "ucPiechartDisplayUI";
            Size = new Size(622, 294);
            ((System.ComponentModel.ISupportInitialize)ViewChildren).EndInit();
            ((System.ComponentModel.ISupportInitialize)riceChartExpressionEditor).EndInit();
            ((System.ComponentModel.ISupportInitialize)riceSVUColorEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)riceSpinEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ResultView1).EndInit();
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        private IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView ResultView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        /// <summary>
        /// This spin editor is shared by the Value and Explode columns at both grid levels, with an
        /// upper limit of 1000.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riceSpinEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        /// <summary>
        /// This colour editor is shared by the master Color column and the child Border and Color
        /// columns.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit riceSVUColorEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewChildren;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        /// <summary>
        /// Its Items are replaced by PopulateFields whenever a layer is set.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox riceChartExpressionEditor;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
    }
}
