/*
 * One table on the QueryDesignSurface: a caption with the table's alias and a close button over a
 * checked list whose first item is the whole table ("*", column reference -1) and whose item i + 1
 * is column i. Checking an item raises ColumnCheckChanged with the item index; dragging an item onto
 * an item of another table (or of this one) joins the two columns and raises RelationAdded; dragging
 * the caption moves the table on the surface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.QueryBuilderControls
{
    public class Table : UserControl
    {
        public delegate void CloseClickedDelegate(SQLQueryTable table);
        public delegate void ColumnCheckChangedDelegate(SQLQueryTable table, int index, bool isChecked);
        public delegate void RelationAddedDelegate(SQLQueryRelation relation);

        public event CloseClickedDelegate CloseClicked;
        public event ColumnCheckChangedDelegate ColumnCheckChanged;
        public event RelationAddedDelegate RelationAdded;

        private readonly Label caption = new Label();
        private readonly Button closeButton = new Button();
        private readonly CheckedListBox columns = new CheckedListBox();
        private SQLQueryTable sqlTable;
        private Point moveStart;

        /// <summary>Column dragged from one table to another.</summary>
        private sealed class ColumnDrag
        {
            public Table Source;
            public int Index;
        }

        public Table()
        {
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = SystemColors.Window;
            caption.Dock = DockStyle.Top;
            caption.Height = 20;
            caption.BackColor = Color.SteelBlue;
            caption.ForeColor = Color.White;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.MouseDown += (s, e) => moveStart = e.Location;
            caption.MouseMove += Caption_MouseMove;
            closeButton.Text = "x";
            closeButton.Size = new Size(18, 18);
            closeButton.FlatStyle = FlatStyle.Flat;
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.Padding = Padding.Empty;
            closeButton.Font = new Font(FontFamily.GenericSansSerif, 7f);
            closeButton.Dock = DockStyle.Right;
            closeButton.Click += (s, e) => CloseClicked?.Invoke(sqlTable);
            caption.Controls.Add(closeButton);
            columns.Dock = DockStyle.Fill;
            columns.BorderStyle = BorderStyle.None;
            columns.CheckOnClick = true;
            columns.IntegralHeight = false;
            columns.AllowDrop = true;
            columns.ItemCheck += (s, e) => ColumnCheckChanged?.Invoke(sqlTable, e.Index, e.NewValue == CheckState.Checked);
            columns.MouseDown += Columns_MouseDown;
            columns.DragOver += Columns_DragOver;
            columns.DragDrop += Columns_DragDrop;
            Controls.Add(columns);
            Controls.Add(caption);
        }

        public SQLQueryTable SQLTable
        {
            get { return sqlTable; }
            set
            {
                sqlTable = value;
                caption.Text = value == null ? string.Empty : string.IsNullOrEmpty(value.Alias) ? value.Reference() : value.Alias;
                columns.Items.Clear();
                if (value == null)
                    return;
                columns.Items.Add("*");
                for (int i = 0; i < value.KnownColumnCount; i++)
                    columns.Items.Add(value.Table.Columns[i].Name);
            }
        }

        /// <summary>Marked tables are removed by QueryDesignSurface.RemoveMarked.</summary>
        public bool Marked { get; set; }

        public void ClearChecks()
        {
            for (int i = 0; i < columns.Items.Count; i++)
                columns.SetItemChecked(i, false);
        }

        /// <summary>Checks the item whose column reference is text (case-insensitive).</summary>
        public void SetChecked(string text, bool check)
        {
            for (int i = 0; i < columns.Items.Count; i++)
                if (string.Compare(sqlTable.ColumnReference(i - 1), text, true) == 0)
                    columns.SetItemChecked(i, check);
        }

        /// <summary>
        /// Sizes the table to its items: the width fits the longest item unless keepWidth, and the
        /// height is capped at maxHeight.
        /// </summary>
        public void FitToContents(bool keepWidth, int maxHeight)
        {
            if (!keepWidth)
            {
                int width = TextRenderer.MeasureText(caption.Text, caption.Font).Width + closeButton.Width;
                foreach (object item in columns.Items)
                    width = Math.Max(width, TextRenderer.MeasureText(item.ToString(), columns.Font).Width + 24);
                Width = width + 8;
            }
            int height = caption.Height + columns.ItemHeight * Math.Max(1, columns.Items.Count) + 6;
            Height = Math.Min(height, maxHeight);
        }

        /// <summary>Point on the surface at the right edge of a column's row (column -1: the "*" row).</summary>
        public Point RightPosition(int columnIndex)
        {
            return new Point(Right, RowY(columnIndex));
        }

        /// <summary>Point on the surface at the left edge of a column's row.</summary>
        public Point LeftPosition(int columnIndex)
        {
            return new Point(Left, RowY(columnIndex));
        }

        private int RowY(int columnIndex)
        {
            int item = Math.Max(0, columnIndex + 1);
            int y = (item - columns.TopIndex) * columns.ItemHeight + columns.ItemHeight / 2;
            y = Math.Max(0, Math.Min(y, columns.Height));
            return Top + columns.Top + y;
        }

        /// <summary>
        /// Joins column sourceIndex of this table (left) to column targetIndex of target (right):
        /// the relation registers itself with both tables, then RelationAdded is raised.
        /// </summary>
        internal SQLQueryRelation AddRelation(Table target, int sourceIndex, int targetIndex)
        {
            SQLQueryTable left = sqlTable, right = target.sqlTable;
            SQLQueryRelation relation = new SQLQueryRelation(left, right,
                left.ColumnReference(sourceIndex) + " = " + right.ColumnReference(targetIndex));
            relation.LeftColumnIndex = sourceIndex;
            relation.RightColumnIndex = targetIndex;
            Parent?.Invalidate();
            RelationAdded?.Invoke(relation);
            return relation;
        }

        private void Caption_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            Location = new Point(Left + e.X - moveStart.X, Top + e.Y - moveStart.Y);
            Parent?.Invalidate();
        }

        private void Columns_MouseDown(object sender, MouseEventArgs e)
        {
            int index = columns.IndexFromPoint(e.Location);
            // Column items (not "*") can be dragged; the check box area keeps its click.
            if (e.Button == MouseButtons.Left && index > 0 && e.X > 16)
                columns.DoDragDrop(new ColumnDrag { Source = this, Index = index - 1 }, DragDropEffects.Link);
        }

        private void Columns_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(ColumnDrag)) ? DragDropEffects.Link : DragDropEffects.None;
        }

        private void Columns_DragDrop(object sender, DragEventArgs e)
        {
            ColumnDrag drag = e.Data.GetData(typeof(ColumnDrag)) as ColumnDrag;
            int index = columns.IndexFromPoint(columns.PointToClient(new Point(e.X, e.Y)));
            if (drag == null || index <= 0 || (drag.Source == this && drag.Index == index - 1))
                return;
            drag.Source.AddRelation(this, drag.Index, index - 1);
        }
    }
}
