/*
 * Shows a colour set in a DevExpress grid whose columns are all unbound, so every cell is read
 * from and written back to the set through one handler, and the swatch column is painted by hand.
 * Editing an R, G or B cell rebuilds that colour with one channel changed. Editing H, S or
 * brightness goes through the ColorMine HSB model and back to RGB. A left press on a row followed
 * by a move past the system drag size starts a drag of that colour. The drop handler uses the
 * stored press to tell a move within the grid from a colour dropped in from elsewhere.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ColorMine.ColorSpaces;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using GridControl = DevExpress.XtraGrid.GridControl;

namespace BrireLix.Spatial.Controls
{
    public class ucColourGrid : UserControl, IucColour
    {
        /// <summary>
        /// The list the grid is bound to; every cell read and write indexes into it.
        /// </summary>
        private VU.Colours.ColorSet _Colors;
        /// <summary>
        /// The row pressed for a possible drag. It stays set during the blocking DoDragDrop call,
        /// so a drop that lands on this grid is treated as a move, not an insert.
        /// </summary>
        private GridHitInfo gridHitInfo;

        private IContainer components;
        private GridControl gdMain;
        private GridView gvMain;
        private GridColumn gcColour;
        private GridColumn gcRed;
        private GridColumn gcGreen;
        private GridColumn gcBlue;
        private RepositoryItemSpinEdit repositoryItemRGBEdit;
        private GridColumn gcName;
        private GridColumn gcHue;
        private RepositoryItemSpinEdit repositoryItemHue;
        private GridColumn gcSaturation;
        private RepositoryItemSpinEdit repositoryItemSat;
        private GridColumn gcValue;
        private RepositoryItemSpinEdit repositoryItemValue;

        public ucColourGrid()
        {
            InitializeComponent();
        }

        public VU.Colours.ColorSet Colors
        {
            get => _Colors;
            set
            {
                // The grid is bound to the set itself, but its columns are unbound, so values
                // still come from gvMain_CustomUnboundColumnData.
                _Colors = value;
                gdMain.DataSource = _Colors;
            }

        }

        /// <summary>
        /// The focused row's index in the set, which callers index the set with; a negative value
        /// means no data row is focused.
        /// </summary>
        public int ActiveIndex
        {
            get => gvMain.GetDataSourceRowIndex(gvMain.FocusedRowHandle);
            set => gvMain.FocusedRowHandle = gvMain.GetRowHandle(value);
        }

        /// <summary>
        /// Serves both reads (IsGetData) and writes for every unbound column, keyed by the row's
        /// index in the source list.
        /// </summary>
        private void gvMain_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            int rowIndex = e.ListSourceRowIndex;
            if (e.IsGetData)
            {
                if (e.Column == gcBlue)
                    e.Value = _Colors[rowIndex].B;
                else if (e.Column == gcGreen)
                    e.Value = _Colors[rowIndex].G;
                else if (e.Column == gcRed)
                    e.Value = _Colors[rowIndex].R;
                else if (e.Column == gcName)
                    e.Value = _Colors[rowIndex].SVUColor().Name;
                else if (e.Column == gcHue)
                    e.Value = _Colors[rowIndex].GetHue();
                else if (e.Column == gcSaturation)
                    e.Value = _Colors[rowIndex].GetSaturation();
                else if (e.Column == gcValue)
                    e.Value = _Colors[rowIndex].GetBrightness();
            }
            else
            {
                // Color is an immutable struct, so each edit builds a new value from the current
                // one and stores it back in the list. Alpha is always carried over.
                var eValue = _Colors[rowIndex];
                if (e.Column == gcBlue)
                    _Colors[rowIndex] = Color.FromArgb(eValue.A, eValue.R, eValue.G, (int)e.Value);
                else if (e.Column == gcGreen)
                    _Colors[rowIndex] = Color.FromArgb(eValue.A, eValue.R, (int)e.Value, eValue.B);
                else if (e.Column == gcRed)
                    _Colors[rowIndex] = Color.FromArgb(eValue.A, (int)e.Value, eValue.G, eValue.B);
                else if (e.Column == gcName)
                    _Colors[rowIndex] = SVUColor.FromString(e.Value?.ToString() ?? "").Color();
                else if (e.Column == gcHue)
                {
                    // Only hue changes; saturation and brightness are taken from the stored
                    // colour, and ColorMine converts the result back to RGB.
                    var hsv = HslToHsb(Convert.ToDouble(e.Value), eValue.GetSaturation(), eValue.GetBrightness());
                    var rgb = hsv.ToRgb();
                    _Colors[rowIndex] = Color.FromArgb(eValue.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
                }
                else if (e.Column == gcSaturation)
                {
                    var hsv = HslToHsb(eValue.GetHue(), Convert.ToDouble(e.Value), eValue.GetBrightness());
                    var rgb = hsv.ToRgb();
                    _Colors[rowIndex] = Color.FromArgb(eValue.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
                }
                else if (e.Column == gcValue)
                {
                    var hsv = HslToHsb(eValue.GetHue(), eValue.GetSaturation(), Convert.ToDouble(e.Value));
                    var rgb = hsv.ToRgb();
                    _Colors[rowIndex] = Color.FromArgb(eValue.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
                }
            }
        }

        private static Hsb HslToHsb(double h, double s, double l)
        {
            double b = l + s * Math.Min(l, 1 - l);
            return new Hsb(h, b == 0 ? 0 : 2 * (1 - l / b), b);
        }

        /// <summary>
        /// Paints the swatch column itself. Negative row handles, such as the new-item row, are
        /// left to the grid's normal drawing.
        /// </summary>
        private void gvMain_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == gcColour && e.RowHandle >= 0)
            {
                Color col = _Colors[gvMain.GetDataSourceRowIndex(e.RowHandle)];
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                Rectangle rect = e.Bounds;
                // Shrinking by 3 pixels on each side leaves a white margin around the swatch. For
                // example, a 60×20 cell gives a 54×14 swatch.
                rect.Inflate(-3, -3);
                using (SolidBrush brush = new SolidBrush(col))
                    e.Graphics.FillRectangle(brush, rect);
                e.Graphics.DrawRectangle(Pens.Black, rect);
                // Setting Handled stops the grid from drawing its own content over the swatch.
                e.Handled = true;
            }
        }

        private void gvMain_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            // Clearing first means a press that doesn't qualify can't reuse a stale drag source.
            gridHitInfo = null;
            GridHitInfo hit = view.CalcHitInfo(new Point(e.X, e.Y));
            // A press with Ctrl or Shift held is left to the grid, for example for multi-row
            // selection, and never starts a drag.
            if (ModifierKeys != Keys.None) return;
            // The new-item row has no colour in the set behind it, so it can't be dragged.
            if (e.Button == MouseButtons.Left && hit.InRow && hit.RowHandle != GridControl.NewItemRowHandle)
                gridHitInfo = hit;
        }

        private void gvMain_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.Button == MouseButtons.Left && gridHitInfo != null)
            {
                // Get the dragging 'zone'
                Size dragSize = SystemInformation.DragSize;
                // Rectangle of the system drag size centred on the press point. For example, a 4×4
                // drag size around (100, 50) gives the rectangle (98, 48) to (102, 52).
                Rectangle dragRect = new Rectangle(new Point(
                    gridHitInfo.HitPoint.X - dragSize.Width / 2,
                    gridHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                // If the user has dragged the cell outside the drag rectangle...
                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    // Carries the Color value itself, so any drop target that accepts colours can
                    // take it.
                    view.GridControl.DoDragDrop(_Colors[view.GetDataSourceRowIndex(gridHitInfo.RowHandle)], DragDropEffects.All);
                    // Runs only after the drag ends, because DoDragDrop blocks until the drop
                    // completes.
                    gridHitInfo = null;
                }
            }
        }

        // A press that ends without a drag leaves no drag source behind for a later drop.
        private void gvMain_MouseUp(object sender, MouseEventArgs e) => gridHitInfo = null;

        private void gdMain_DragOver(object sender, DragEventArgs e)
        {
            // Anything without a colour leaves the effect at None, so the drop is refused.
            if (VU.Colours.ColorSet.HasColour(e.Data))  e.Effect = DragDropEffects.All;
        }

        private void gdMain_DragDrop(object sender, DragEventArgs e)
        {
            GridControl control = sender as GridControl;
            GridView gvControl = control.MainView as GridView;
            GridHitInfo downHitInfo = gvControl.CalcHitInfo(control.PointToClient(new Point(e.X, e.Y)));
            // Drops below the last row, on headers or on the new-item row are ignored.
            if (!downHitInfo.InRow || downHitInfo.RowHandle == GridControl.NewItemRowHandle) return;
            // No drag source was recorded, so the colour came from outside this grid and is
            // inserted before the target row.
            if (gridHitInfo == null)
            {
                _Colors.Insert(gvControl.GetDataSourceRowIndex(downHitInfo.RowHandle), VU.Colours.ColorSet.GetColour(e.Data));
            }
            else
            {
                var sourceIndex = gvControl.GetDataSourceRowIndex(gridHitInfo.RowHandle);
                var targetIndex = gvControl.GetDataSourceRowIndex(downHitInfo.RowHandle);
                _Colors.RemoveAt(sourceIndex);
                // Adjust target index because we removed a source item:
                if (sourceIndex < targetIndex) targetIndex--;
                // Add it back in at  appropriate place.
                _Colors.Insert(targetIndex, VU.Colours.ColorSet.GetColour(e.Data));
            }

        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gdMain = new DevExpress.XtraGrid.GridControl();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcRed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemRGBEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcGreen = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcBlue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcHue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHue = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcSaturation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSat = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemValue = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRGBEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemValue)).BeginInit();
            this.SuspendLayout();
            // 
            // gdMain
            // 
            this.gdMain.AllowDrop = true;
            this.gdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdMain.Location = new System.Drawing.Point(0, 0);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Name = "gdMain";
            this.gdMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemRGBEdit,
            this.repositoryItemHue,
            this.repositoryItemSat,
            this.repositoryItemValue});
            this.gdMain.Size = new System.Drawing.Size(1535, 1007);
            this.gdMain.TabIndex = 0;
            this.gdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            this.gdMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.gdMain_DragDrop);
            this.gdMain.DragOver += new System.Windows.Forms.DragEventHandler(this.gdMain_DragOver);
            // 
            // gvMain
            // 
            this.gvMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcColour,
            this.gcRed,
            this.gcGreen,
            this.gcBlue,
            this.gcName,
            this.gcHue,
            this.gcSaturation,
            this.gcValue});
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.Name = "gvMain";
            this.gvMain.NewItemRowText = "Type in values for a new colour entry";
            this.gvMain.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsSelection.MultiSelect = true;
            this.gvMain.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gvMain_CustomDrawCell);
            this.gvMain.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvMain_CustomUnboundColumnData);
            this.gvMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gvMain_MouseDown);
            this.gvMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gvMain_MouseMove);
            this.gvMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gvMain_MouseUp);
            // 
            // gcColour
            // 
            this.gcColour.Caption = "Colour";
            this.gcColour.FieldName = "Colour";
            this.gcColour.Name = "gcColour";
            this.gcColour.OptionsColumn.AllowEdit = false;
            this.gcColour.Visible = true;
            this.gcColour.VisibleIndex = 0;
            // 
            // gcRed
            // 
            this.gcRed.Caption = "R";
            this.gcRed.ColumnEdit = this.repositoryItemRGBEdit;
            this.gcRed.FieldName = "Red";
            this.gcRed.Name = "gcRed";
            this.gcRed.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.gcRed.Visible = true;
            this.gcRed.VisibleIndex = 1;
            // 
            // repositoryItemRGBEdit
            // 
            this.repositoryItemRGBEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repositoryItemRGBEdit.AutoHeight = false;
            this.repositoryItemRGBEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemRGBEdit.IsFloatValue = false;
            this.repositoryItemRGBEdit.Mask.EditMask = "N00";
            this.repositoryItemRGBEdit.MaxValue = new decimal(new int[] {255, 0, 0, 0});
            this.repositoryItemRGBEdit.Name = "repositoryItemRGBEdit";
            // 
            // gcGreen
            // 
            this.gcGreen.Caption = "G";
            this.gcGreen.ColumnEdit = this.repositoryItemRGBEdit;
            this.gcGreen.FieldName = "Green";
            this.gcGreen.Name = "gcGreen";
            this.gcGreen.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.gcGreen.Visible = true;
            this.gcGreen.VisibleIndex = 2;
            // 
            // gcBlue
            // 
            this.gcBlue.Caption = "B";
            this.gcBlue.ColumnEdit = this.repositoryItemRGBEdit;
            this.gcBlue.FieldName = "Blue";
            this.gcBlue.Name = "gcBlue";
            this.gcBlue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.gcBlue.Visible = true;
            this.gcBlue.VisibleIndex = 3;
            // 
            // gcName
            // 
            this.gcName.Caption = "Name";
            this.gcName.FieldName = "gcName";
            this.gcName.Name = "gcName";
            this.gcName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gcName.Visible = true;
            this.gcName.VisibleIndex = 4;
            // 
            // gcHue
            // 
            this.gcHue.Caption = "H";
            this.gcHue.ColumnEdit = this.repositoryItemHue;
            this.gcHue.FieldName = "Hue";
            this.gcHue.Name = "gcHue";
            this.gcHue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // repositoryItemHue
            // 
            this.repositoryItemHue.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repositoryItemHue.AutoHeight = false;
            this.repositoryItemHue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemHue.DisplayFormat.FormatString = "0.0";
            this.repositoryItemHue.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemHue.MaxValue = new decimal(new int[] {360, 0, 0, 0});
            this.repositoryItemHue.Name = "repositoryItemHue";
            // 
            // gcSaturation
            // 
            this.gcSaturation.Caption = "S";
            this.gcSaturation.ColumnEdit = this.repositoryItemSat;
            this.gcSaturation.FieldName = "Saturation";
            this.gcSaturation.Name = "gcSaturation";
            this.gcSaturation.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // repositoryItemSat
            // 
            this.repositoryItemSat.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repositoryItemSat.AutoHeight = false;
            this.repositoryItemSat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSat.DisplayFormat.FormatString = "0.000";
            this.repositoryItemSat.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSat.MaxValue = new decimal(new int[] {1, 0, 0, 0});
            this.repositoryItemSat.Name = "repositoryItemSat";
            // 
            // gcValue
            // 
            this.gcValue.Caption = "Br";
            this.gcValue.ColumnEdit = this.repositoryItemValue;
            this.gcValue.FieldName = "Value";
            this.gcValue.Name = "gcValue";
            this.gcValue.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // repositoryItemValue
            // 
            this.repositoryItemValue.AutoHeight = false;
            this.repositoryItemValue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemValue.DisplayFormat.FormatString = "0.000";
            this.repositoryItemValue.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemValue.MaxValue = new decimal(new int[] {1, 0, 0, 0});
            this.repositoryItemValue.Name = "repositoryItemValue";
            // 
            // ucColourGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gdMain);
            this.Name = "ucColourGrid";
            this.Size = new System.Drawing.Size(1535, 1007);
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRGBEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemValue)).EndInit();
            this.ResumeLayout(false);

        }



        #endregion

        /// <summary>
        /// Explicit interface implementation that forwards to the control's own repaint.
        /// </summary>
        void IucColour.Invalidate() => Invalidate();
    }

}
