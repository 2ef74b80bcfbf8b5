/*
 * Edits one calculated column of a layer through a name box, a type lookup, a format combo box and
 * an embedded expression editor, each exposed as a property. A caller sets Table first and then
 * EditColumnIndex. That setter copies the chosen column's name, type, script and format from the
 * layer found for the table into the fields, or blanks them. Reading ColumnName, DataType,
 * Expression and Format afterwards returns the edited values. The expression editor shares the
 * same table and can fill an empty name box through its suggestion event.
 */
namespace BrireLix.Spatial.Controls
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid.Views.Grid;
    using BrireLix.Spatial.VU.Layers;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    public class ucEditCalcColumn : UserControl
    {
        /// <summary>
        /// EditColumnIndex reads this to find the layer, so it has to be set before the index for a
        /// column to load.
        /// </summary>
        private DataTable table;
        private IContainer components;
        private Label label1;
        private TextBox txtColumnName;
        private Label label2;
        private GridLookUpEdit lkpType;
        private GridView gvType;
        private PanelControl panelControl1;
        private PanelControl panelControl2;
        private ComboBox cboFormat;
        private Label label3;
        private BrireLix.Spatial.Controls.UserControls.ucColumnExpression ucColumnExpression1;
        /// <summary>
        /// Starts at -1, which is outside any column list, and keeps that value until a caller sets
        /// an index.
        /// </summary>
        private int editColumnIndex = -1;
        /// <summary>
        /// Display order of the type list; each entry's Type is the value written into the lookup.
        /// </summary>
        private ColType[] columnTypes = new ColType[] { new ColType("Integer", "Integer", CalculatedColumn.ColumnTypeEnum.Integer), new ColType("String", "Text", CalculatedColumn.ColumnTypeEnum.String), new ColType("Date", "Date Time", CalculatedColumn.ColumnTypeEnum.DateTime), new ColType("Decimal", "Decimal", CalculatedColumn.ColumnTypeEnum.Number), new ColType("Float", "Float", CalculatedColumn.ColumnTypeEnum.Number), new ColType("GUID", "GUID", CalculatedColumn.ColumnTypeEnum.String) };

        public ucEditCalcColumn()
        {
            this.InitializeComponent();
            // The data source, display member and value member are set after InitializeComponent
            // so the lookup lists Name and stores the enum Type.
            this.lkpType.Properties.DataSource = this.columnTypes;
            this.lkpType.Properties.DisplayMember = "Name";
            this.lkpType.Properties.ValueMember = "Type";
        }

        /// <summary>
        /// InitializeComponent wires this handler to the expression editor's SuggestColumnName
        /// event.
        /// </summary>
        private void ucColumnExpression1_SuggestColumnName(object sender, string suggestedName)
        {
            // A suggested name only fills an empty box and never overwrites a name the user has
            // typed.
            if (this.txtColumnName.Text == string.Empty)
            {
                this.txtColumnName.Text = suggestedName;
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose; the base class releases the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a top panel holding the name, type and format rows, and a second panel below it
        /// that fills the rest with the expression editor. Each BeginInit and SuspendLayout here is
        /// paired with an EndInit or ResumeLayout at the end, so the settings in between are
        /// applied together.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtColumnName = new TextBox();
            this.label2 = new Label();
            this.lkpType = new GridLookUpEdit();
            this.gvType = new GridView();
            this.panelControl1 = new PanelControl();
            this.cboFormat = new ComboBox();
            this.label3 = new Label();
            this.panelControl2 = new PanelControl();
            this.ucColumnExpression1 = new BrireLix.Spatial.Controls.UserControls.ucColumnExpression();
            (this.lkpType.Properties as ISupportInitialize).BeginInit();
            (this.gvType as ISupportInitialize).BeginInit();
            (this.panelControl1 as ISupportInitialize).BeginInit();
            this.panelControl1.SuspendLayout();
            (this.panelControl2 as ISupportInitialize).BeginInit();
            this.panelControl2.SuspendLayout();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x4c, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Column Name";
            this.txtColumnName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtColumnName.Location = new System.Drawing.Point(0x5b, 0xb);
            this.txtColumnName.Name = "txtColumnName";
            this.txtColumnName.Size = new System.Drawing.Size(0x255, 0x15);
            this.txtColumnName.TabIndex = 0;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 0x29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x23, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Type";
            this.lkpType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lkpType.EditValue = "0";
            this.lkpType.Location = new System.Drawing.Point(0x5b, 0x25);
            this.lkpType.Name = "lkpType";
            this.lkpType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.lkpType.Properties.PopupView = this.gvType;
            this.lkpType.Size = new System.Drawing.Size(0x255, 20);
            this.lkpType.TabIndex = 3;
            this.gvType.DetailHeight = 0xb6;
            this.gvType.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.gvType.LevelIndent = 0;
            this.gvType.Name = "gvType";
            this.gvType.OptionsEditForm.PopupEditFormWidth = 400;
            this.gvType.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvType.OptionsView.ShowGroupPanel = false;
            this.gvType.PreviewIndent = 0;
            this.panelControl1.Controls.Add(this.cboFormat);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.lkpType);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtColumnName);
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Dock = DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(0x2bd, 0x5f);
            this.panelControl1.TabIndex = 0;
            this.cboFormat.FormattingEnabled = true;
            this.cboFormat.Items.AddRange(new object[] { "#,##0.0000", "#,##0.000", "#,##0.00", "#,##0.0", "#,##0", "#,##0.00%", "#,##0.00USD", "#0", "#0.00", "#0.00%", "#0.00USD", "yyyy-MM-dd", "yyyy-MM-dd H:mm:ss", "yyyy-MM-dd hh:mm:ss", "yyyy-MM-dd HH:mm:ss", "dd MMMM yyyy", "hh:mm:ss", "0", "0.00", "dd/MM/yyyy", "MM/dd/yyyy", "HH:mm" });
            this.cboFormat.Location = new System.Drawing.Point(0x5b, 0x40);
            this.cboFormat.Name = "cboFormat";
            this.cboFormat.Size = new System.Drawing.Size(160, 0x15);
            this.cboFormat.TabIndex = 5;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 0x43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0x2d, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Format";
            this.panelControl2.Controls.Add(this.ucColumnExpression1);
            this.panelControl2.Dock = DockStyle.Fill;
            this.panelControl2.Location = new System.Drawing.Point(0, 0x5f);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(0x2bd, 0x1aa);
            this.panelControl2.TabIndex = 9;
            this.ucColumnExpression1.Dock = DockStyle.Fill;
            this.ucColumnExpression1.Expression = string.Empty;
            this.ucColumnExpression1.Location = new System.Drawing.Point(2, 2);
            this.ucColumnExpression1.Margin = new Padding(1);
            this.ucColumnExpression1.Name = "ucColumnExpression1";
            this.ucColumnExpression1.Size = new System.Drawing.Size(0x2b9, 0x1a6);
            this.ucColumnExpression1.TabIndex = 0;
            this.ucColumnExpression1.Table = null;
            this.ucColumnExpression1.SuggestColumnName += new EventHandler<string>(this.ucColumnExpression1_SuggestColumnName);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panelControl2);
            base.Controls.Add(this.panelControl1);
            base.Name = "ucEditCalcColumn";
            base.Size = new System.Drawing.Size(0x2bd, 0x209);
            (this.lkpType.Properties as ISupportInitialize).EndInit();
            (this.gvType as ISupportInitialize).EndInit();
            (this.panelControl1 as ISupportInitialize).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            (this.panelControl2 as ISupportInitialize).EndInit();
            this.panelControl2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Holding the table does not reload the fields; only setting EditColumnIndex does that.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return this.table;
            }
            set
            {
                this.table = value;
                // The expression editor gets the same table so it can offer that table's columns.
                this.ucColumnExpression1.Table = value;
            }
        }

        /// <summary>
        /// Returns the combo box text whether it was picked or typed, so it may be a pattern
        /// outside the listed ones.
        /// </summary>
        public string Format
        {
            set
            {
                this.cboFormat.Text = value;
            }
            get
            {
                return this.cboFormat.Text;
            }
        }

        public string ColumnName
        {
            set
            {
                this.txtColumnName.Text = value;
            }
            get
            {
                return this.txtColumnName.Text;
            }
        }

        /// <summary>
        /// Passes straight through to the expression editor, with no check made here.
        /// </summary>
        public string Expression
        {
            get
            {
                return this.ucColumnExpression1.Expression;
            }
            set
            {
                this.ucColumnExpression1.Expression = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalculatedColumn.ColumnTypeEnum DataType
        {
            get
            {
                object editValue = this.lkpType.EditValue;
                if (editValue == null)
                {
                    // An empty lookup reads as Decimal, matching the default used when the fields
                    // are cleared.
                    return CalculatedColumn.ColumnTypeEnum.Number;
                }
                // The lookup's ValueMember is the enum Type, so EditValue is normally an enum
                // boxed value or the designer's "0" string; Convert.ToInt32 handles both before
                // the cast back.
                return (CalculatedColumn.ColumnTypeEnum) Convert.ToInt32(editValue);
            }
            // Writes the enum directly. Decimal and Float both carry Number, and GUID and String
            // both carry String, so a value loaded from a column cannot show which entry of each
            // pair was chosen.
            set
            {
                this.lkpType.EditValue = value;
            }
        }

        public int EditColumnIndex
        {
            get
            {
                return this.editColumnIndex;
            }
            // Setting the same index again reloads the fields from the layer and discards any
            // unsaved edits.
            set
            {
                // The index is stored even when it is out of range, so the getter returns what the
                // caller set, not whether it loaded.
                this.editColumnIndex = value;
                // With no table set, only the index is stored and the fields are left untouched,
                // so setting Table after EditColumnIndex does not load the column.
                if (this.table != null)
                {
                    // The layer is looked up again on each set, so the column count checked below
                    // reflects the layer at that moment.
                    BrireLix.Spatial.VU.Layer layer = BrireLix.Spatial.VU.Layer.FromObject(this.table);
                    // Only loads a definition when the table maps to a layer and the index is
                    // inside 0..Count-1; a negative, too-large or stale index, or a table with no
                    // layer, resets every field to blanks and Decimal instead of keeping what was
                    // typed.
                    if ((layer != null) && ((0 <= this.editColumnIndex) && (this.editColumnIndex < layer.CalculatedColumns.Count)))
                    {
                        // For example, with three calculated columns, index 2 loads the third
                        // column, while 3 or -1 takes the else branch.
                        CalculatedColumn column = layer.CalculatedColumns[this.editColumnIndex];
                        this.ColumnName = column.Name;
                        // DataType is written through its setter, so the lookup shows whichever
                        // entry holds the column's enum value.
                        this.DataType = column.ColumnType;
                        this.Expression = column.Script;
                        this.Format = column.Format;
                    }
                    else
                    {
                        this.ColumnName = string.Empty;
                        this.DataType = CalculatedColumn.ColumnTypeEnum.Number;
                        this.Expression = string.Empty;
                        this.Format = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Row type for the lookup popup: Name is the displayed text and Type is the stored value.
        /// No code in this control reads Description.
        /// </summary>
        private class ColType
        {
            public ColType(string name, string description, CalculatedColumn.ColumnTypeEnum type)
            {
                this.Name = name;
                this.Description = description;
                this.Type = type;
            }

            public string Name { get; set; }

            public string Description { get; set; }

            public CalculatedColumn.ColumnTypeEnum Type { get; set; }
        }
    }
}
