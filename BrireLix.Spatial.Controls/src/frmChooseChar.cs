/*
 * Shows the 256 character codes in a grid, drawn in a chosen font, size, unit and colour, and
 * turns the choice into a comma-separated spec and back. Setting Path parses a spec and pushes the
 * unit, size, font and colour into the editors and the grid, then selects the cell for the
 * character. Reading Path writes out the grid's font name, the size and unit, the selected cell's
 * code and, unless Transparent is checked, the grid's fore colour. The grid's Font and ForeColor
 * are the shared state: the editors' change handlers rewrite them, and Path reads them back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Character picker whose Path is a comma-separated spec: font name, size with a unit word,
    /// character code, and, unless transparent, a colour.
    /// </summary>
    public class frmChooseChar : Form
    {
        private IContainer components;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        /// <summary>
        /// Its Font and ForeColor hold the current choice, and its selected cell holds the
        /// character code that Path writes.
        /// </summary>
        private DataGridView dgvMapChars;
        private DataGridViewTextBoxColumn column1;
        private DataGridViewTextBoxColumn column2;
        private DataGridViewTextBoxColumn column3;
        private DataGridViewTextBoxColumn column4;
        private DataGridViewTextBoxColumn column5;
        private DataGridViewTextBoxColumn column6;
        private DataGridViewTextBoxColumn column7;
        private DataGridViewTextBoxColumn column8;
        private FontEdit cbFonts;
        private ColorEdit cbColors;
        private Label label1;
        private Label label2;
        /// <summary>
        /// When checked, Path leaves out the colour part, and the colour editor is disabled.
        /// </summary>
        private CheckBox chkTransparent;
        private Label label3;
        /// <summary>
        /// It starts at 1 with a minimum of 1. Fractions are kept here but dropped when the
        /// handlers build a font.
        /// </summary>
        private NumericUpDown nudSize;
        /// <summary>
        /// Its item order (mm, px, pt) is what GetUnit and SetUnit rely on.
        /// </summary>
        private ComboBox cbUnit;

        public frmChooseChar()
        {
            this.InitializeComponent();
            // Fills 256 cells row by row across the 8 columns, which gives 32 rows; code 65 lands
            // in row 8, column 1.
            for (int index = 0; index < 0x100; index++)
            {
                char[] chars = new char[1];
                chars[0] = (char)index;
                // A row is added only when the index reaches a multiple of the column count, so it
                // exists before its first cell is written. For example, index 8 adds row 1 and
                // fills column 0.
                if ((index % this.dgvMapChars.Columns.Count) == 0)
                {
                    this.dgvMapChars.Rows.Add();
                }
                this.dgvMapChars.Rows[index / this.dgvMapChars.Columns.Count].Cells[index % this.dgvMapChars.Columns.Count].Value = new string(chars);
            }
        }

        /// <summary>
        /// The indexes follow the item order of cbUnit (mm, px, pt). The switch maps index 1 to
        /// Pixel and index 2 to Point, and SetUnit uses the same pairing. Any other index,
        /// including -1 for no selection, gives Point.
        /// </summary>
        private GraphicsUnit GetUnit()
        {
            switch (this.cbUnit.SelectedIndex)
            {
                case 0:
                    return GraphicsUnit.Millimeter;

                case 1:
                    return GraphicsUnit.Pixel;

                case 2:
                    return GraphicsUnit.Point;
            }
            return GraphicsUnit.Point;
        }

        /// <summary>
        /// A unit other than Pixel, Millimeter or Point leaves the current selection as it is.
        /// </summary>
        private void SetUnit(GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Pixel:
                    this.cbUnit.SelectedIndex = 1;
                    return;

                case GraphicsUnit.Millimeter:
                    this.cbUnit.SelectedIndex = 0;
                    return;

                case GraphicsUnit.Point:
                    this.cbUnit.SelectedIndex = 2;
                    return;
            }
        }

        /// <summary>
        /// Example result: "Arial, 12 Point, 65, Red" or "Arial, 12 Point, 65, 255,10,20,30", as
        /// ImageWrapper.Parse reads it. The colour part is left off when Transparent is checked.
        /// </summary>
        public string Path
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // The name comes from the grid font, not from cbFonts, so it matches what is
                // drawn.
                builder.Append(this.dgvMapChars.Font.Name);
                builder.Append(", ");
                // The decimal is written as it stands. With 12 in nudSize and "pt" selected, the
                // text so far is "Arial, 12 Point".
                builder.Append(this.nudSize.Value);
                switch (this.GetUnit())
                {
                    case GraphicsUnit.Pixel:
                        builder.Append(" Pixel");
                        break;

                    case GraphicsUnit.Point:
                        builder.Append(" Point");
                        break;

                    case GraphicsUnit.Millimeter:
                        builder.Append(" Millimeter");
                        break;
                }
                builder.Append(", ");
                // The character code is rebuilt as row * 8 + column, the inverse of the layout in
                // the constructor. It needs a selected cell, or SelectedCells[0] throws.
                builder.Append((this.dgvMapChars.SelectedCells[0].RowIndex * this.dgvMapChars.Columns.Count) + this.dgvMapChars.SelectedCells[0].ColumnIndex);
                if (!this.chkTransparent.Checked)
                {
                    builder.Append(", ");
                    // Named colours are written by name and all others as A,R,G,B bytes.
                    if (this.dgvMapChars.ForeColor.IsNamedColor)
                    {
                        builder.Append(this.dgvMapChars.ForeColor.ToKnownColor().ToString());
                    }
                    else
                    {
                        builder.Append(this.dgvMapChars.ForeColor.A);
                        builder.Append(',');
                        builder.Append(this.dgvMapChars.ForeColor.R);
                        builder.Append(',');
                        builder.Append(this.dgvMapChars.ForeColor.G);
                        builder.Append(',');
                        builder.Append(this.dgvMapChars.ForeColor.B);
                    }
                }
                return builder.ToString();
            }
            set
            {
                Font font;
                char character;
                Color color = Color.Empty;
                // An empty spec defaults to 12 pt Times New Roman with '=' and Color.Empty, which
                // marks the spec as transparent.
                if (string.IsNullOrEmpty(value))
                {
                    font = new Font("Times New Roman", 12f);
                    character = '=';
                }
                else
                {
                    // Parse supplies the font, character and colour through out parameters.
                    ImageWrapper.Parse(value, out font, out character, out color);
                }
                // Setting the unit, size and font fires their change handlers. Those handlers
                // rebuild the grid font with the size cut to an integer, and the later assignment
                // of the parsed font replaces that result.
                this.SetUnit(font.Unit);
                // A size outside nudSize's range makes this assignment throw. The range runs from
                // 1 up to the control's default maximum, since none is set.
                this.nudSize.Value = (decimal)font.Size;
                this.cbFonts.EditValue = font.Name;
                this.dgvMapChars.Font = font;
                // The grid and the editor both get the colour, so the editor shows what Path will
                // write.
                this.dgvMapChars.ForeColor = color;
                this.cbColors.Color = color;
                // Changing this raises chkTransparent_CheckedChanged, which enables or disables
                // the colour editor to match.
                this.chkTransparent.Checked = color == Color.Empty;
                // Cells are sized from the parsed font, because the handlers sized them from the
                // truncated font.
                this.SetCellSize(font.Height);
                // Selection relies on the character code being below 256, since only 32 rows
                // exist.
                int row = character / this.dgvMapChars.Columns.Count;
                int column = character % this.dgvMapChars.Columns.Count;
                // Path reads this back through SelectedCells[0]. For code 65, this is row 8,
                // column 1, and 8 * 8 + 1 gives 65 again.
                this.dgvMapChars.Rows[row].Cells[column].Selected = true;
            }
        }

        /// <summary>
        /// Cells are square: font height plus 4 px of padding in both directions.
        /// </summary>
        private void SetCellSize(int size)
        {
            // This covers every row the constructor added, 32 in all.
            for (int row = 0; row < this.dgvMapChars.Rows.Count; row++)
            {
                this.dgvMapChars.Rows[row].Height = size + 4;
            }
            for (int column = 0; column < this.dgvMapChars.Columns.Count; column++)
            {
                this.dgvMapChars.Columns[column].Width = size + 4;
            }
        }

        private void frmChooseChar_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult before Close makes ShowDialog return OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// There is no CancelButton on this form, so this handler is the only path that sets Cancel
        /// explicitly.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// This keeps the grid colour in step with the editor, since Path reads the colour from the
        /// grid.
        /// </summary>
        private void cbColors_EditValueChanged(object sender, EventArgs e)
        {
            this.dgvMapChars.ForeColor = this.cbColors.Color;
        }

        /// <summary>
        /// With no font chosen (EditValue null), the grid font is left unchanged.
        /// </summary>
        private void cbFonts_EditValueChanged(object sender, EventArgs e)
        {
            if (this.cbFonts.EditValue != null)
            {
                // The (int) cast drops any fraction from the size before the font is built.
                this.dgvMapChars.Font = new Font(this.cbFonts.EditValue.ToString(), (int)this.nudSize.Value, this.GetUnit());
                // Height here is the line height of the new font. For example, if it were 19, each
                // cell would be 23 px square.
                this.SetCellSize(this.dgvMapChars.Font.Height);
            }
        }

        /// <summary>
        /// This only enables or disables the editor. Its colour is kept, so unchecking brings the
        /// same colour back into Path.
        /// </summary>
        private void chkTransparent_CheckedChanged(object sender, EventArgs e)
        {
            this.cbColors.Enabled = !this.chkTransparent.Checked;
        }

        /// <summary>
        /// This rebuilds the font the same way as the font and size handlers, so a change to any of
        /// the three gives the same result. Picking "mm" with size 3 gives a 3 mm font.
        /// </summary>
        private void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbFonts.EditValue != null)
            {
                this.dgvMapChars.Font = new Font(this.cbFonts.EditValue.ToString(), (int)this.nudSize.Value, this.GetUnit());
                this.SetCellSize(this.dgvMapChars.Font.Height);
            }
        }

        /// <summary>
        /// A size of 12.7 with "pt" selected builds a 12 pt font, because the value is cast to int.
        /// </summary>
        private void nudSize_ValueChanged(object sender, EventArgs e)
        {
            if (this.cbFonts.EditValue != null)
            {
                this.dgvMapChars.Font = new Font(this.cbFonts.EditValue.ToString(), (int)this.nudSize.Value, this.GetUnit());
                this.SetCellSize(this.dgvMapChars.Font.Height);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds the eight character columns, the unit list and a size box with a minimum of
        /// 1, and it wires the change handlers. The Begin/EndInit pairs hold off initialisation of
        /// those controls until all their properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChooseChar));
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.dgvMapChars = new DataGridView();
            this.column1 = new DataGridViewTextBoxColumn();
            this.column2 = new DataGridViewTextBoxColumn();
            this.column3 = new DataGridViewTextBoxColumn();
            this.column4 = new DataGridViewTextBoxColumn();
            this.column5 = new DataGridViewTextBoxColumn();
            this.column6 = new DataGridViewTextBoxColumn();
            this.column7 = new DataGridViewTextBoxColumn();
            this.column8 = new DataGridViewTextBoxColumn();
            this.cbFonts = new FontEdit();
            this.cbColors = new ColorEdit();
            this.label1 = new Label();
            this.label2 = new Label();
            this.chkTransparent = new CheckBox();
            this.label3 = new Label();
            this.nudSize = new NumericUpDown();
            this.cbUnit = new ComboBox();
            ((ISupportInitialize) this.dgvMapChars).BeginInit();
            ((ISupportInitialize) this.cbFonts.Properties).BeginInit();
            ((ISupportInitialize) this.cbColors.Properties).BeginInit();
            ((ISupportInitialize) this.nudSize).BeginInit();
            base.SuspendLayout();
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.Location = new Point(0x143, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(0x4b, 0x17);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(0x143, 0x23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.dgvMapChars.AllowUserToAddRows = false;
            this.dgvMapChars.AllowUserToDeleteRows = false;
            this.dgvMapChars.AllowUserToResizeColumns = false;
            this.dgvMapChars.AllowUserToResizeRows = false;
            this.dgvMapChars.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvMapChars.BackgroundColor = SystemColors.Control;
            this.dgvMapChars.BorderStyle = BorderStyle.Fixed3D;
            this.dgvMapChars.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMapChars.ColumnHeadersVisible = false;
            this.dgvMapChars.Columns.AddRange(new DataGridViewColumn[] { this.column1, this.column2, this.column3, this.column4, this.column5, this.column6, this.column7, this.column8 });
            this.dgvMapChars.Location = new Point(12, 90);
            this.dgvMapChars.MultiSelect = false;
            this.dgvMapChars.Name = "dgvMapChars";
            this.dgvMapChars.ReadOnly = true;
            this.dgvMapChars.RowHeadersVisible = false;
            this.dgvMapChars.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvMapChars.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvMapChars.Size = new Size(0x182, 0x12a);
            this.dgvMapChars.TabIndex = 6;
            this.column1.HeaderText = "";
            this.column1.Name = "Column1";
            this.column1.ReadOnly = true;
            this.column1.Resizable = DataGridViewTriState.True;
            this.column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column1.Width = 0x2c;
            this.column2.HeaderText = "";
            this.column2.Name = "Column2";
            this.column2.ReadOnly = true;
            this.column2.Resizable = DataGridViewTriState.True;
            this.column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column2.Width = 0x2d;
            this.column3.HeaderText = "";
            this.column3.Name = "Column3";
            this.column3.ReadOnly = true;
            this.column3.Resizable = DataGridViewTriState.True;
            this.column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column3.Width = 0x2c;
            this.column4.HeaderText = "";
            this.column4.Name = "Column4";
            this.column4.ReadOnly = true;
            this.column4.Resizable = DataGridViewTriState.True;
            this.column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column4.Width = 0x2d;
            this.column5.HeaderText = "";
            this.column5.Name = "Column5";
            this.column5.ReadOnly = true;
            this.column5.Resizable = DataGridViewTriState.True;
            this.column5.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column5.Width = 0x2c;
            this.column6.HeaderText = "";
            this.column6.Name = "Column6";
            this.column6.ReadOnly = true;
            this.column6.Resizable = DataGridViewTriState.True;
            this.column6.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column6.Width = 0x2c;
            this.column7.HeaderText = "";
            this.column7.Name = "Column7";
            this.column7.ReadOnly = true;
            this.column7.Resizable = DataGridViewTriState.True;
            this.column7.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column7.Width = 0x2d;
            this.column8.HeaderText = "";
            this.column8.Name = "Column8";
            this.column8.ReadOnly = true;
            this.column8.Resizable = DataGridViewTriState.True;
            this.column8.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.column8.Width = 0x2c;
            this.cbFonts.Location = new Point(0x3f, 12);
            this.cbFonts.Name = "cbFonts";
            this.cbFonts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.cbFonts.Size = new Size(170, 20);
            this.cbFonts.TabIndex = 7;
            this.cbFonts.EditValueChanged += new EventHandler(this.cbFonts_EditValueChanged);
            this.cbColors.EditValue = Color.Empty;
            this.cbColors.Location = new Point(0x40, 0x40);
            this.cbColors.Name = "cbColors";
            this.cbColors.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.cbColors.Size = new Size(120, 20);
            this.cbColors.TabIndex = 8;
            this.cbColors.EditValueChanged += new EventHandler(this.cbColors_EditValueChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 0x11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x1f, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Font";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 0x43);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Color";
            this.chkTransparent.AutoSize = true;
            this.chkTransparent.Location = new Point(190, 0x42);
            this.chkTransparent.Name = "chkTransparent";
            this.chkTransparent.Size = new Size(0x4e, 0x11);
            this.chkTransparent.TabIndex = 11;
            this.chkTransparent.Text = "Transparent";
            this.chkTransparent.UseVisualStyleBackColor = true;
            this.chkTransparent.CheckedChanged += new EventHandler(this.chkTransparent_CheckedChanged);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 40);
            this.label3.Name = "label3";
            this.label3.Size = new Size(30, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Size:";
            this.nudSize.Location = new Point(0x3f, 0x26);
            int[] bits = new int[4];
            bits[0] = 1;
            this.nudSize.Minimum = new decimal(bits);
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new Size(0x26, 20);
            this.nudSize.TabIndex = 13;
            int[] bits2 = new int[4];
            bits2[0] = 1;
            this.nudSize.Value = new decimal(bits2);
            this.nudSize.ValueChanged += new EventHandler(this.nudSize_ValueChanged);
            this.cbUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbUnit.FormattingEnabled = true;
            this.cbUnit.Items.AddRange(new object[] { "mm", "px", "pt" });
            this.cbUnit.Location = new Point(0x70, 0x25);
            this.cbUnit.Name = "cbUnit";
            this.cbUnit.Size = new Size(0x48, 0x15);
            this.cbUnit.TabIndex = 14;
            this.cbUnit.SelectedIndexChanged += new EventHandler(this.cbUnit_SelectedIndexChanged);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(410, 400);
            base.Controls.Add(this.cbUnit);
            base.Controls.Add(this.nudSize);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.chkTransparent);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.cbColors);
            base.Controls.Add(this.cbFonts);
            base.Controls.Add(this.dgvMapChars);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "frmChooseChar";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Character Map";
            base.Load += new EventHandler(this.frmChooseChar_Load);
            ((ISupportInitialize) this.dgvMapChars).EndInit();
            ((ISupportInitialize) this.cbFonts.Properties).EndInit();
            ((ISupportInitialize) this.cbColors.Properties).EndInit();
            ((ISupportInitialize) this.nudSize).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
