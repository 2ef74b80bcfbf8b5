/*
 * Shows a colour set in a DevExpress grid whose columns are all unbound, so one handler reads
 * every cell from the set and writes every edit back, while the swatch column is drawn by hand.
 * Red, green and blue edits rebuild the colour with one channel replaced. Hue, saturation and
 * lightness edits go through the ColorMine Hsl model and back to RGB. Mouse-down remembers a left
 * press on a row, a move past the system drag size starts a drag of that colour, and mouse-up
 * forgets it. The drop handler uses that remembered press to tell a reorder within the grid from a
 * colour dropped in from elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ColorMine.ColorSpaces;

using BrireLix.Spatial.VU.Colours;
using DevExpress.XtraEditors.Repository;

namespace BrireLix.Spatial.Controls
{
   public class ucColourGrid : UserControl, IucColour
   {
      /// <summary>
      /// The list the grid binds to; every unbound read and write indexes into it by the row's
      /// source index.
      /// </summary>
      private ColorSet _colors;
      /// <summary>
      /// Hit info of the row pressed for a possible drag, or null. It stays set while the blocking
      /// DoDragDrop runs, so a drop onto this same grid still sees it and reorders instead of
      /// inserting.
      /// </summary>
      private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo _dragIndex;
      private System.ComponentModel.IContainer components;
      private DevExpress.XtraGrid.GridControl grColours;
      private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
      private DevExpress.XtraGrid.Columns.GridColumn colSwatch;
      private DevExpress.XtraGrid.Columns.GridColumn colRed;
      private DevExpress.XtraGrid.Columns.GridColumn colGreen;
      private DevExpress.XtraGrid.Columns.GridColumn colBlue;
      private RepositoryItemSpinEdit repositoryItemTextEdit1;
      private DevExpress.XtraGrid.Columns.GridColumn colName;
      private DevExpress.XtraGrid.Columns.GridColumn colHue;
      private RepositoryItemSpinEdit repositoryItemTextEdit2;
      private DevExpress.XtraGrid.Columns.GridColumn colSaturation;
      private RepositoryItemSpinEdit repositoryItemTextEdit3;
      private DevExpress.XtraGrid.Columns.GridColumn colLightness;
      private RepositoryItemSpinEdit repositoryItemTextEdit4;

      public ucColourGrid()
      {
         InitializeComponent();
      }

      public ColorSet Colors
      {
         get => _colors;
         set
         {
            // The grid is bound to the set itself, so its rows follow the set, but cell values
            // still come from ColComboBox_CustomUnboundColumnData.
            _colors = value;
            grColours.DataSource = _colors;
         }
      }

      /// <summary>
      /// Converts between the view's focused row handle and the row's index in the set, so callers
      /// can index the set directly whatever order the grid shows.
      /// </summary>
      public int ActiveIndex
      {
         get => gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
         set => gridView1.FocusedRowHandle = gridView1.GetRowHandle(value);
      }

      /// <summary>
      /// Serves both reads (IsGetData) and writes for the unbound columns, keyed by
      /// ListSourceRowIndex; a column not matched here, such as the swatch, is given no value.
      /// </summary>
      private void ColComboBox_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
      {
         int idx = e.ListSourceRowIndex;

         if (e.IsGetData)
         {
            if (e.Column == colBlue)
            {
               e.Value = _colors[idx].B;
            }
            else if (e.Column == colGreen)
            {
               e.Value = _colors[idx].G;
            }
            else if (e.Column == colRed)
            {
               e.Value = _colors[idx].R;
            }
            else if (e.Column == colName)
            {
               e.Value = _colors[idx].SVUColor().Name;
            }
            else if (e.Column == colHue)
            {
               e.Value = _colors[idx].GetHue();
            }
            else if (e.Column == colSaturation)
            {
               e.Value = _colors[idx].GetSaturation();
            }
            else if (e.Column == colLightness)
            {
               e.Value = _colors[idx].GetBrightness();
            }
         }
         else
         {
            // Color is an immutable struct, so each write builds a new value from the stored one
            // and puts it back. The channel and HSL branches carry alpha over, while the name
            // branch takes whatever FromString yields.
            Color colSrc = _colors[idx];

            if (e.Column == colBlue)
            {
               _colors[idx] = Color.FromArgb(colSrc.A, colSrc.R, colSrc.G, (int)e.Value);
            }
            else if (e.Column == colGreen)
            {
               _colors[idx] = Color.FromArgb(colSrc.A, colSrc.R, (int)e.Value, colSrc.B);
            }
            else if (e.Column == colRed)
            {
               _colors[idx] = Color.FromArgb(colSrc.A, (int)e.Value, colSrc.G, colSrc.B);
            }
            else if (e.Column == colName)
            {
               _colors[idx] = SVUColor.FromString(e.Value?.ToString() ?? string.Empty).Color();
            }
            else if (e.Column == colHue)
            {
               // Only hue changes. Saturation and lightness are read from the stored colour as 0
               // to 1 fractions and scaled by 100 for the Hsl model. The RGB result is truncated
               // by the int casts, so a channel of 127.9 becomes 127.
               IRgb rgb = new Hsl { H = Convert.ToDouble(e.Value), S = colSrc.GetSaturation() * 100, L = colSrc.GetBrightness() * 100 }.ToRgb();

               _colors[idx] = Color.FromArgb(colSrc.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
            }
            else if (e.Column == colSaturation)
            {
               // The edited value is a 0 to 1 fraction, matching the spin editor's maximum of 1,
               // so entering 0.5 gives S = 50.
               IRgb rgb = new Hsl { H = colSrc.GetHue(), S = Convert.ToDouble(e.Value) * 100, L = colSrc.GetBrightness() * 100 }.ToRgb();

               _colors[idx] = Color.FromArgb(colSrc.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
            }
            else if (e.Column == colLightness)
            {
               IRgb rgb = new Hsl { H = colSrc.GetHue(), S = colSrc.GetSaturation() * 100, L = Convert.ToDouble(e.Value) * 100 }.ToRgb();

               _colors[idx] = Color.FromArgb(colSrc.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
            }
         }
      }

      private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
      {
         // Negative row handles, such as the new-item row, keep the grid's normal drawing.
         if (e.Column == colSwatch)
         {
            if (e.RowHandle >= 0)
            {
               Color c = _colors[gridView1.GetDataSourceRowIndex(e.RowHandle)];

               e.Graphics.FillRectangle(System.Drawing.Brushes.White, e.Bounds);

               Rectangle rect = e.Bounds;

               // Shrinking by 3 pixels on each side leaves a white margin, so a 60×20 cell gives a
               // 54×14 swatch.
               rect.Inflate(-3, -3);

               using (SolidBrush brush = new SolidBrush(c))
               {
                  e.Graphics.FillRectangle(brush, rect);
               }
               e.Graphics.DrawRectangle(System.Drawing.Pens.Black, rect);
               // Setting Handled stops the grid from drawing its own content over the swatch.
               e.Handled = true;
            }
         }
      }

      private void grdColours_MouseDown(object sender, MouseEventArgs e)
      {
         DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

         // Cleared first, so a press that doesn't qualify can't leave a stale drag source behind.
         _dragIndex = null;

         // Get the row at the current mouse position
         DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

         // Check for modifier keys
         if (Control.ModifierKeys != Keys.None)
         {
            // A press with any modifier held is left to the grid, for example for multi-row
            // selection, and never starts a drag.
            return;
         }

         // Remember the row if the left mouse button is pressed
         if (e.Button == MouseButtons.Left && hitInfo.InRow && hitInfo.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle)
         {
            _dragIndex = hitInfo;
         }
      }

      private void grdColours_MouseMove(object sender, MouseEventArgs e)
      {
         DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

         // Check for mouse down
         if (e.Button == MouseButtons.Left && _dragIndex is not null)
         {
            // Get the drag size
            System.Drawing.Size dragSize = SystemInformation.DragSize;

            // A drag-size rectangle centred on the press point. A 4×4 drag size around (100, 50)
            // spans (98, 48) to (102, 52), and the drag starts once the pointer leaves it.
            System.Drawing.Rectangle rgnDrag = new System.Drawing.Rectangle(new System.Drawing.Point(_dragIndex.HitPoint.X - (dragSize.Width / 2), _dragIndex.HitPoint.Y - (dragSize.Height / 2)), dragSize);

            if (!rgnDrag.Contains(new System.Drawing.Point(e.X, e.Y)))
            {
               // Begin a drag
               grColours.DoDragDrop(_colors[view.GetDataSourceRowIndex(_dragIndex.RowHandle)], DragDropEffects.All);

               // Reset the drag index
               _dragIndex = null;
            }
         }
      }

      private void grdColours_MouseUp(object sender, MouseEventArgs e)
      {
         // A press that ends without a drag leaves nothing for a later drop to treat as a reorder.
         _dragIndex = null;
      }

      private void grdColours_DragOver(object sender, DragEventArgs e)
      {
         // Data without a colour leaves the effect at None, so the drop is refused.
         if (ColorSet.HasColour(e.Data))
         {
            e.Effect = DragDropEffects.All;
         }
      }

      private void grdColours_DragDrop(object sender, DragEventArgs e)
      {
         if (sender is DevExpress.XtraGrid.GridControl grdTo)
         {
            DevExpress.XtraGrid.Views.Grid.GridView view = grdTo.MainView as DevExpress.XtraGrid.Views.Grid.GridView;

            // Get the row at the current mouse position
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(grdTo.PointToClient(new System.Drawing.Point(e.X, e.Y)));

            // Drop the colour
            if (hitInfo.InRow && hitInfo.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle)
            {
               // With no remembered press, the colour came from outside this grid and goes in
               // before the target row.
               if (_dragIndex is null) // If dragging a colour in
               {
                  _colors.Insert(view.GetDataSourceRowIndex(hitInfo.RowHandle), ColorSet.GetColour(e.Data));
               }
               else // Dragging colour around in the list
               {
                  int from = view.GetDataSourceRowIndex(_dragIndex.RowHandle);
                  int to = view.GetDataSourceRowIndex(hitInfo.RowHandle);

                  // Removing first shifts every later row up by one, so a target after the source
                  // drops by one. Moving row 1 onto row 4 inserts at 3, just before the colour
                  // that was in row 4, and moving row 4 onto row 1 inserts at 1.
                  _colors.RemoveAt(from);

                  if (from < to)
                  {
                     to--;
                  }

                  // The inserted value is the dragged colour read back from the drop data.
                  _colors.Insert(to, ColorSet.GetColour(e.Data));
               }
            }
         }
      }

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
      /// Initialises the designer.
      /// </summary>
      private void InitializeComponent()
      {
         this.grColours = new DevExpress.XtraGrid.GridControl();
         this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
         this.colSwatch = new DevExpress.XtraGrid.Columns.GridColumn();
         this.colBlue = new DevExpress.XtraGrid.Columns.GridColumn();
         this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.colGreen = new DevExpress.XtraGrid.Columns.GridColumn();
         this.colRed = new DevExpress.XtraGrid.Columns.GridColumn();
         this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
         this.colHue = new DevExpress.XtraGrid.Columns.GridColumn();
         this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.colSaturation = new DevExpress.XtraGrid.Columns.GridColumn();
         this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.colLightness = new DevExpress.XtraGrid.Columns.GridColumn();
         this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         ((System.ComponentModel.ISupportInitialize)(this.grColours)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
         this.SuspendLayout();
         // 
         // grColours
         // 
         this.grColours.AllowDrop = true;
         this.grColours.Dock = System.Windows.Forms.DockStyle.Fill;
         this.grColours.Location = new System.Drawing.Point(0, 0);
         this.grColours.MainView = this.gridView1;
         this.grColours.Name = "grColours";
         this.grColours.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemTextEdit4});
         this.grColours.Size = new System.Drawing.Size(1535, 1007);
         this.grColours.TabIndex = 0;
         this.grColours.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
         this.grColours.DragDrop += new System.Windows.Forms.DragEventHandler(this.grdColours_DragDrop);
         this.grColours.DragOver += new System.Windows.Forms.DragEventHandler(this.grdColours_DragOver);
         // 
         // gridView1
         // 
         this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSwatch,
            this.colRed,
            this.colGreen,
            this.colBlue,
            this.colName,
            this.colHue,
            this.colSaturation,
            this.colLightness});
         this.gridView1.GridControl = this.grColours;
         this.gridView1.Name = "gridView1";
         this.gridView1.NewItemRowText = "Click here to add a new colour";
         this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
         this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
         this.gridView1.OptionsSelection.MultiSelect = true;
         this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
         this.gridView1.OptionsView.ShowGroupPanel = false;
         this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
         this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.ColComboBox_CustomUnboundColumnData);
         this.gridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdColours_MouseDown);
         this.gridView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.grdColours_MouseMove);
         this.gridView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdColours_MouseUp);
         // 
         // colSwatch
         // 
         this.colSwatch.Caption = "Color";
         this.colSwatch.FieldName = "Color";
         this.colSwatch.Name = "colSwatch";
         this.colSwatch.OptionsColumn.AllowEdit = false;
         this.colSwatch.Visible = true;
         this.colSwatch.VisibleIndex = 0;
         // 
         // colBlue
         // 
         this.colBlue.Caption = "Blue";
         this.colBlue.ColumnEdit = this.repositoryItemTextEdit1;
         this.colBlue.FieldName = "Blue";
         this.colBlue.Name = "colBlue";
         this.colBlue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
         this.colBlue.Visible = true;
         this.colBlue.VisibleIndex = 3;
         // 
         // repositoryItemTextEdit1
         // 
         this.repositoryItemTextEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
         this.repositoryItemTextEdit1.AutoHeight = false;
         this.repositoryItemTextEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.repositoryItemTextEdit1.IsFloatValue = false;
         this.repositoryItemTextEdit1.Mask.EditMask = "N00";
         this.repositoryItemTextEdit1.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
         this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
         // 
         // colGreen
         // 
         this.colGreen.Caption = "Green";
         this.colGreen.ColumnEdit = this.repositoryItemTextEdit1;
         this.colGreen.FieldName = "Green";
         this.colGreen.Name = "colGreen";
         this.colGreen.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
         this.colGreen.Visible = true;
         this.colGreen.VisibleIndex = 2;
         // 
         // colRed
         // 
         this.colRed.Caption = "Red";
         this.colRed.ColumnEdit = this.repositoryItemTextEdit1;
         this.colRed.FieldName = "Red";
         this.colRed.Name = "colRed";
         this.colRed.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
         this.colRed.Visible = true;
         this.colRed.VisibleIndex = 1;
         // 
         // colName
         // 
         this.colName.Caption = "Colour Name";
         this.colName.FieldName = "ColorName";
         this.colName.Name = "ColorName";
         this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
         this.colName.Visible = true;
         this.colName.VisibleIndex = 4;
         // 
         // colHue
         // 
         this.colHue.Caption = "Hue";
         this.colHue.ColumnEdit = this.repositoryItemTextEdit2;
         this.colHue.FieldName = "Hue";
         this.colHue.Name = "colHue";
         this.colHue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
         // 
         // repositoryItemTextEdit2
         // 
         this.repositoryItemTextEdit2.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
         this.repositoryItemTextEdit2.AutoHeight = false;
         this.repositoryItemTextEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.repositoryItemTextEdit2.DisplayFormat.FormatString = "n2";
         this.repositoryItemTextEdit2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
         this.repositoryItemTextEdit2.MaxValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
         this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
         // 
         // colSaturation
         // 
         this.colSaturation.Caption = "Saturation";
         this.colSaturation.ColumnEdit = this.repositoryItemTextEdit3;
         this.colSaturation.FieldName = "Saturation";
         this.colSaturation.Name = "colSaturation";
         this.colSaturation.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
         // 
         // repositoryItemTextEdit3
         // 
         this.repositoryItemTextEdit3.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
         this.repositoryItemTextEdit3.AutoHeight = false;
         this.repositoryItemTextEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.repositoryItemTextEdit3.DisplayFormat.FormatString = "p0";
         this.repositoryItemTextEdit3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
         this.repositoryItemTextEdit3.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
         // 
         // colLightness
         // 
         this.colLightness.Caption = "Lightness";
         this.colLightness.ColumnEdit = this.repositoryItemTextEdit4;
         this.colLightness.FieldName = "Lightness";
         this.colLightness.Name = "Lightness";
         this.colLightness.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
         // 
         // repositoryItemTextEdit4
         // 
         this.repositoryItemTextEdit4.AutoHeight = false;
         this.repositoryItemTextEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.repositoryItemTextEdit4.DisplayFormat.FormatString = "p0";
         this.repositoryItemTextEdit4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
         this.repositoryItemTextEdit4.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
         // 
         // ucColourGrid
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.grColours);
         this.Name = "ucColourGrid";
         this.Size = new System.Drawing.Size(1535, 1007);
         ((System.ComponentModel.ISupportInitialize)(this.grColours)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      /// <summary>
      /// Explicit interface member that forwards to the control's own repaint.
      /// </summary>
      void IucColour.Invalidate()
      {
         Invalidate();
      }

   }
}
