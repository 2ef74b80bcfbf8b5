/*
 * Lays out and hit-tests a grid of colour cells and tells the painter which colour each cell
 * shows. Cells are numbered row by row, with columnCount cells in each row. The first 48 indexes
 * map to the fixed table below, and later indexes map into the owner's custom colour array. The
 * painter calls GetCellRect and GetCellColor for each index, GetCellIndex turns a point into an
 * index, and the popup takes its size from GetBestSize.
 */
using System;
using System.Drawing;

using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace BrireLix.Spatial.Controls
{
    public class SVUColorCellsControlViewInfo : BaseControlViewInfo {
        public SVUColor[] fCustomColors; 
        /// <summary>
        /// Pixel gap between neighbouring cells and between the outer cells and the bounds, so each
        /// cell takes a 22 pixel step (19 + 3).
        /// </summary>
        public const int CellsInternval = 3;
        /// <summary>
        /// Index of the highlighted cell, using the same row-by-row numbering as GetCellRect; it
        /// starts at the first cell and is not range checked here.
        /// </summary>
        int selectedCellIndex;
        int columnCount, rowCount;
        public SVUColorCellsControlViewInfo(SVUColorCellsControl owner, int columnCount, int rowCount) : base(owner) {
            this.fCustomColors = null;
            this.selectedCellIndex = 0;
            this.columnCount = columnCount;
            this.rowCount = rowCount;
        }
        protected override void UpdateFromOwner() {
            Appearance = OwnerControl.Properties.Appearance;
            UpdatePaintAppearance();
        }
        /// <summary>
        /// Divides the offset by the 22 pixel step to pick a column and a row, then checks that the
        /// point lies inside that cell, so a click in a gap returns -1. With Bounds at the origin,
        /// x 50 gives column (50 - 3) / 22 = 2, whose cell spans 47 to 65; x 68 also gives column 2
        /// but falls in the gap. Integer division rounds toward zero, so x 1 gives column 0 and
        /// only the Contains test rejects it.
        /// </summary>
        public int GetCellIndex(Point pt) {
            int columnIndex = (pt.X - CellsInternval) / (CellSize.Width + CellsInternval);
            int rowIndex = (pt.Y - CellsInternval) / (CellSize.Height + CellsInternval);
            if(columnIndex < 0 || columnIndex > columnCount - 1 || rowIndex < 0 || rowIndex > rowCount - 1) return -1;
            Rectangle cellRect = GetCellRect(columnCount * (rowIndex) + columnIndex);
            if(cellRect.Contains(pt)) return columnCount * (rowIndex) + columnIndex;
            return -1;
        }
        public Rectangle GetCellRect(int index) {
            // left receives the row (index / columnCount) and right the column; with 8 columns,
            // index 10 gives row 1, column 2, at Bounds.Left + 47, Bounds.Top + 25.
            int left = (index) / columnCount; int right = index - left * columnCount;
            return new Rectangle(Bounds.Left + CellsInternval + right * (CellsInternval + CellSize.Width),
                Bounds.Top + CellsInternval + left * (CellsInternval + CellSize.Height),
                CellSize.Width, CellSize.Height);
        }
        /// <summary>
        /// 48 fixed colours, eight to a row for an 8-column grid; they are numbered before any
        /// custom colours.
        /// </summary>
        static SVUColor[] cellColors = new SVUColor[] {
				SVUColor.FromArgb(255, 255, 255), 
                SVUColor.FromArgb(255, 192, 192),
                SVUColor.FromArgb(255, 224, 192),
                SVUColor.FromArgb(255, 255, 192),
                SVUColor.FromArgb(192, 255, 192), 
                SVUColor.FromArgb(192, 255, 255), 
                SVUColor.FromArgb(192, 192, 255), 
                SVUColor.FromArgb(255, 192, 255), 
                SVUColor.FromArgb(224, 224, 224), 
                SVUColor.FromArgb(255, 128, 128),
                SVUColor.FromArgb(255, 192, 128),
                SVUColor.FromArgb(255, 255, 128),
                SVUColor.FromArgb(128, 255, 128), 
                SVUColor.FromArgb(128, 255, 255), 
                SVUColor.FromArgb(128, 128, 255), 
                SVUColor.FromArgb(255, 128, 255), 
                SVUColor.FromArgb(192, 192, 192), 
                SVUColor.FromArgb(255, 0, 0), 
                SVUColor.FromArgb(255, 128, 0),
                SVUColor.FromArgb(255, 255, 0),
                SVUColor.FromArgb(0, 255, 0), 
                SVUColor.FromArgb(0, 255, 255), 
                SVUColor.FromArgb(0, 0, 255), 
                SVUColor.FromArgb(255, 0, 255), 
                SVUColor.FromArgb(128, 128, 128), 
                SVUColor.FromArgb(192, 0, 0), 
                SVUColor.FromArgb(192, 64, 0),
                SVUColor.FromArgb(192, 192, 0),
                SVUColor.FromArgb(0, 192, 0), 
                SVUColor.FromArgb(0, 192, 192), 
                SVUColor.FromArgb(0, 0, 192), 
                SVUColor.FromArgb(192, 0, 192), 
                SVUColor.FromArgb(64, 64, 64), 
                SVUColor.FromArgb(128, 0, 0), 
                SVUColor.FromArgb(128, 64, 0),
                SVUColor.FromArgb(128, 128, 0),
                SVUColor.FromArgb(0, 128, 0), 
                SVUColor.FromArgb(0, 128, 128), 
                SVUColor.FromArgb(0, 0, 128), 
                SVUColor.FromArgb(128, 0, 128), 
                SVUColor.FromArgb(0, 0, 0), 
                SVUColor.FromArgb(64, 0, 0),
                SVUColor.FromArgb(128, 64, 64),
                SVUColor.FromArgb(64, 64, 0),
                SVUColor.FromArgb(0, 64, 0), 
                SVUColor.FromArgb(0, 64, 64), 
                SVUColor.FromArgb(0, 0, 64), 
                SVUColor.FromArgb(64, 0, 64), 
        };

       public static SVUColor[] CellColors {
            get { return cellColors; }
        }
        public SVUColor GetCellColor(int cellIndex) {
            // With the 48 fixed colours, index 50 returns custom colour 2.
            if(cellIndex < CellColors.Length) return CellColors[cellIndex];
            return GetCustomColor(cellIndex - CellColors.Length);
        }
        protected virtual SVUColor GetCustomColor(int index) {
            // Without custom colours, every index past the table paints as Empty; otherwise the
            // index must lie within the custom array.
            if(CustomColors == null) return SVUColor.Empty;
            return CustomColors[index];
        }
        internal Size GetBestSize() {
            // 8 columns give 8 × 19 + 9 × 3 = 179 pixels, the same as BestSize for an 8 × 8 grid.
            return new Size(columnCount * CellSize.Width + (columnCount + 1) * CellsInternval,
                rowCount * CellSize.Height + (rowCount + 1) * CellsInternval);
        }
        protected SVUColorCellsControl OwnerControl { get { return base.OwnerControl as SVUColorCellsControl; } }
        public BorderPainter CellBorderPainter { get { return OwnerControl.LookAndFeel.Painter.Border; } }
        public static Size CellSize { get { return new Size(19, 19); } }
        public static Size BestSize { get { return new Size(8 * CellSize.Width + 27, 8 * CellSize.Height + 27); } }
        public int SelectedCellIndex { get { return selectedCellIndex; } set { selectedCellIndex = value; } }
        /// <summary>
        /// Read from the owner's properties on each access, so changes there show without
        /// rebuilding this object.
        /// </summary>
        public SVUColor[] CustomColors { get { return OwnerControl.Properties.CustomColors; } }
    }
}
