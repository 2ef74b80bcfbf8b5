/*
 * Shows a grid with three columns (a Selected check box, the column name and a Layer combo box) so
 * the user can pick columns, give each a layer and reorder rows by dragging. Setting ColumnList or
 * AllColumns rebuilds the grid through SetAllColumnsList, but only once AllColumns is non-null.
 * Layers is read only during that rebuild, so assign it before the other two. Reading ColumnList
 * walks the rows in their current display order and returns the checked ones. The mouse, drag and
 * drop handlers share the press rectangle and row index fields.
 */
using DevExpress.Mvvm.Native;
using static BrireLix.Survey.MineModellerDAL.PegPlotTypeParameters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    public class ucChooseColumns : UserControl
    {
        /// <summary>
        /// Area around the press point that the pointer must leave before a drag starts;
        /// Rectangle.Empty means no drag is pending.
        /// </summary>
        private Rectangle _dragBoxFromMouseDown;
        private int _rowIndexFromMouseDown;
        private int _rowIndexOfItemUnderMouseToDrop;

        /// <summary>
        /// The same list instance is kept from the ColumnList setter and refilled in place by the
        /// getter, so a list handed in is overwritten on the next read.
        /// </summary>
        private List<ColumnData> _columns;
        private List<ColumnData> _allColumns;
        private BindingList<string> _layers;

        private DataGridViewComboBoxColumn AllColumns_comboboxCell;

        private IContainer components = null;
        private DataGridView dgvColumns;

        public ucChooseColumns()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ColumnData> ColumnList
        {
            // Builds the result from the grid, not from the list passed in. Example: AllColumns A,
            // B, C with ColumnList {B on layer L1} gives rows (true, B, L1), (false, A, ""),
            // (false, C, ""). Reading back without edits returns [B/L1].
            get
            {
                if (_columns == null)
                {
                    _columns = new List<ColumnData>();
                }
                else
                {
                    _columns.Clear();
                }

                foreach (DataGridViewRow row in dgvColumns.Rows)
                {
                    var name = row.Cells[1].Value.ToString();
                    var layer = row.Cells[2].Value?.ToString() ?? string.Empty;
                    // The check box value is compared as text, so a bool true ("True") matches.
                    // Only the first checked row with a given name is kept.
                    if ((row.Cells[0].Value.ToString().ToLower() == "true") && (!_columns.Exists(c => (c.Name == name))))
                    {
                        _columns.Add(new ColumnData() {Name = name, Layer = layer});
                    }
                }

                return _columns;
            }

            set
            {
                _columns = value;
                SetAllColumnsList();
            }
        }

        public List<ColumnData> AllColumns
        {
            get
            {
                return _allColumns;
            }

            set
            {
                _allColumns = value;
                SetAllColumnsList();
            }
        }

        public BindingList<string> Layers 
        { 
            get
            {
                return _layers; 
            }

            set
            {
                _layers = value;
            }
        }

        /// <summary>
        /// Clears and recreates all three grid columns. It adds the chosen columns first as checked
        /// rows, then every other column from AllColumns as an unchecked row with an empty layer.
        /// </summary>
        private void SetAllColumnsList()
        {
            if(_allColumns == null)
            {
                return;
            }

            if (_columns == null)
            {
                _columns = new List<ColumnData>();
            }

            dgvColumns.Columns.Clear();
            dgvColumns.Rows.Clear();

            DataGridViewCheckBoxColumn selectCell = new DataGridViewCheckBoxColumn();
            selectCell.HeaderText = "Selected";
            selectCell.Resizable = DataGridViewTriState.False;
            selectCell.Selected = false;
            selectCell.Width = 60;
            selectCell.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
           
            DataGridViewTextBoxColumn otherScheduleCell = new DataGridViewTextBoxColumn();
            otherScheduleCell.HeaderText = "Column";
            otherScheduleCell.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;          

            AllColumns_comboboxCell = new DataGridViewComboBoxColumn();
            AllColumns_comboboxCell.HeaderText = "Layer";
            AllColumns_comboboxCell.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
            AllColumns_comboboxCell.ReadOnly = false;

            // Combo items start as a copy of Layers. Adding to Layers later does not change the
            // open grid.
            _layers.ForEach(l => AllColumns_comboboxCell.Items.Add(l));
            dgvColumns.Columns.Add(selectCell);
            dgvColumns.Columns.Add(otherScheduleCell);
            dgvColumns.Columns.Add(AllColumns_comboboxCell);

            if(_columns != null)
            {
                for (int i = 0; i < _columns.Count; i++)
                {
                    var name = _columns[i].Name;
                    var layer = _columns[i].Layer ?? string.Empty;

                    // A combo box cell only accepts a value found in its column's items. Each
                    // row's layer, or the empty string for unchecked rows, is therefore added
                    // before the row goes in.
                    if (!AllColumns_comboboxCell.Items.Contains(layer))
                    {
                        AllColumns_comboboxCell.Items.Add(layer);
                    }

                    dgvColumns.Rows.Add(true, name, layer);
                }
            }

            for (int i = 0; i < _allColumns.Count; i++)
            {
                var name = _allColumns[i].Name;

                if ((_columns == null) || (!_columns.Exists(c => (c.Name == name))))
                {
                    if (!AllColumns_comboboxCell.Items.Contains(string.Empty))
                    {
                        AllColumns_comboboxCell.Items.Add(string.Empty);
                    }

                    dgvColumns.Rows.Add(false, name, string.Empty);
                }
            }
        }

        void dgv_Parameters_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag begins only while the left button is held and the pointer has moved outside
            // the press box.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if ((_dragBoxFromMouseDown != Rectangle.Empty) && (!_dragBoxFromMouseDown.Contains(e.X, e.Y)))
                {
                    dgvColumns.DoDragDrop(dgvColumns.Rows[_rowIndexFromMouseDown], DragDropEffects.Move);
                }
            }
        }

        void dgv_Parameters_DragDrop(object sender, DragEventArgs e)
        {
            // Drag coordinates are in screen space and must be converted before hit testing. A
            // drop outside any row does nothing.
            Point clientPoint = dgvColumns.PointToClient(new Point(e.X, e.Y));
            _rowIndexOfItemUnderMouseToDrop = dgvColumns.HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            if (_rowIndexOfItemUnderMouseToDrop < 0)
            {
                return;
            }

            if (e.Effect == DragDropEffects.Move)
            {
                DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;

                // The removal happens first, so later rows shift up. Example: rows A, B, C, D with
                // A dragged onto C become B, C, A, D.
                dgvColumns.Rows.RemoveAt(_rowIndexFromMouseDown);
                dgvColumns.Rows.Insert(_rowIndexOfItemUnderMouseToDrop, row);
            }
        }

        void dgv_Parameters_MouseDown(object sender, MouseEventArgs e)
        {
            // A press on no row gives -1 and clears the box, which disables dragging. Example:
            // with a 4 by 4 drag size, a press at (100, 50) gives a box from (98, 48).
            _rowIndexFromMouseDown = dgvColumns.HitTest(e.X, e.Y).RowIndex;
            if (_rowIndexFromMouseDown != -1)
            {
                Size dragSize = SystemInformation.DragSize;
                _dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
            {
                _dragBoxFromMouseDown = Rectangle.Empty;
            }
        }

        void dgv_Parameters_DragOver(object sender, DragEventArgs e)
        {
            // Only a DataGridViewRow payload is accepted as a move. Any other payload leaves the
            // effect at None, so the drop handler skips it.
            e.Effect = e.Data.GetDataPresent(typeof(DataGridViewRow)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        void dgv_Parameters_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox cb = e.Control as ComboBox;
            if (cb != null)
            {
                // DropDown style lets the user type a layer that is not yet in the list.
                cb.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }

        void dgv_Parameters_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // A typed layer is added to the column's items and set on the cell, so the combo cell
            // accepts it. The items are shared by all rows, so the new layer becomes a choice
            // everywhere, though it is not added to Layers.
            if (e.ColumnIndex == AllColumns_comboboxCell.Index)
            {
                //this is the combobox column
                var value = e.FormattedValue;
                if (!AllColumns_comboboxCell.Items.Contains(value))
                {
                    AllColumns_comboboxCell.Items.Add(value);
                    dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value;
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

        /// <summary>
        /// Docks the grid to fill the control, allows drops, blocks adding or deleting rows by the
        /// user, selects single full rows and wires the drag and edit handlers.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.dgvColumns = new DataGridView();
            ((ISupportInitialize)(this.dgvColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvColumns
            // 
            this.dgvColumns.AllowDrop = true;
            this.dgvColumns.AllowUserToAddRows = false;
            this.dgvColumns.AllowUserToDeleteRows = false;
            this.dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font(StringTable.ip(-1571724460), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvColumns.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font(StringTable.ip(-1571724460), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvColumns.DefaultCellStyle = defaultCellStyle;
            this.dgvColumns.Dock = DockStyle.Fill;
            this.dgvColumns.Location = new Point(0, 0);
            this.dgvColumns.MultiSelect = false;
            this.dgvColumns.Name = StringTable.ip(-1571724440);
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font(StringTable.ip(-1571686377), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvColumns.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dgvColumns.ScrollBars = ScrollBars.Vertical;
            this.dgvColumns.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvColumns.Size = new Size(196, 79);
            this.dgvColumns.TabIndex = 0;
            this.dgvColumns.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgv_Parameters_CellValidating);
            this.dgvColumns.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgv_Parameters_EditingControlShowing);
            this.dgvColumns.DragDrop += new DragEventHandler(this.dgv_Parameters_DragDrop);
            this.dgvColumns.DragOver += new DragEventHandler(this.dgv_Parameters_DragOver);
            this.dgvColumns.MouseDown += new MouseEventHandler(this.dgv_Parameters_MouseDown);
            this.dgvColumns.MouseMove += new MouseEventHandler(this.dgv_Parameters_MouseMove);
            // 
            // ucChooseColumns
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgvColumns);
            this.Name = StringTable.ip(-1571724423);
            this.Size = new Size(196, 79);
            ((ISupportInitialize)(this.dgvColumns)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
