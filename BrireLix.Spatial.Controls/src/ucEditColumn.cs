/*
 * Edits one DataTable column's schema settings together with its look-up and display properties.
 * Callers assign Table first and then EditColumnIndex: the index setter reads the table to load
 * the column into the controls, or resets them for a new column when the table is null or the
 * index is out of range. Results are read back through the typed properties and the
 * ColumnProperties getter, which writes the control state into the columnProperties instance held
 * by the control. Event handlers show the auto-increment panel for integer types, show the look-up
 * section when its box is ticked, and fill the value and display column lists from the chosen
 * look-up layer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.Data;
using DevExpress.XtraLayout;
using DevExpress.Utils;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Columns;

namespace BrireLix.Spatial.Controls
{
    public partial class ucEditColumn : UserControl
    {
        /// <summary>
        /// -1, like any index outside the table's columns, makes the EditColumnIndex setter take
        /// its new-column branch.
        /// </summary>
        private int editColumnIndex = -1;

        private System.Data.DataTable table = null;

        /// <summary>
        /// Binds the type list to the type editor so each popup row shows ColType.Name and
        /// EditValue holds the matching .NET Type, which DataType reads and writes directly.
        /// </summary>
        public ucEditColumn()
        {
            InitializeComponent();

            GridLookUpEditType.Properties.DataSource = ucColumnTypes;

            GridLookUpEditType.Properties.DisplayMember = "Name";

            GridLookUpEditType.Properties.ValueMember = "Type";
        }

        /// <summary>
        /// Choices offered in the type editor; only the Int32, Int64 and Int16 entries show the
        /// auto-increment panel and let AutoIncrement return true.
        /// </summary>
        ColType[] ucColumnTypes = new[] {
                                   new ColType("Geometry", "Geometry", typeof(Geometry)),
                                   new ColType("Image", "Image", typeof(System.Drawing.Image)),
                                   new ColType("String", "String", typeof(string)),
                                   new ColType("Character", "Character", typeof(System.Char)),
                                   new ColType("Integer", "Integer (Int32)", typeof(System.Int32)),
                                   new ColType("Long Integer", "Long Integer (Int64)", typeof(System.Int64)),
                                   new ColType("Short Integer", "Integer (Int32)", typeof(System.Int16)),
                                   new ColType("Byte", "Byte", typeof(System.Byte)),
                                   new ColType("Decimal", "Decimal", typeof(System.Decimal)),
                                   new ColType("Double", "Double", typeof(System.Double)),
                                   new ColType("Float", "Float", typeof(System.Single)),
                                   new ColType("Boolean", "Boolean", typeof(System.Boolean)),
                                   new ColType("Date", "Date", typeof(System.DateTime)),
                                   new ColType("Time", "Time Span", typeof(System.TimeSpan))};

        class ColType
        {
            public ColType(string name, string description, Type type)
            {
                Name = name;
                Description = description;
                Type = type;
            }

            public string Name { get; set; }

            public string Description { get; set; }

            public Type Type { get; set; }

        }

        /// <summary>
        /// When the table belongs to a layer, the look-up layer list is filled with every item of
        /// that layer's set and their descendents, shown by "StoryLine"; the expression editor gets
        /// the same table.
        /// </summary>
        public DataTable Table
        {
            get { return table; }
            set
            {
                table = value;

                InitializeEditors();

                if (table != null)
                {
                    Layer layer = Layer.FromObject(table);
                    if (layer != null)
                    {
                        ComboBoxLookupLayer.DisplayMember = "StoryLine";
                        ComboBoxLookupLayer.DataSource = layer.Engine.LayerSet.ItemsPlusDescendents.ToArray();
                    }
                }
                ucColumnExpression1.Table = value;
            }
        }
        
        void InitializeEditors()
        {
        }

        public string ColumnName
        {
            get { return TextBoxColumnName.Text; }
            set { TextBoxColumnName.Text = value; }
        }

        public string InitialExpression
        {
            get { return ucColumnExpression1.Expression; }
            set { ucColumnExpression1.Expression = value; }
        }

        public Type DataType
        {
            get { return GridLookUpEditType.EditValue as Type; }
            set { GridLookUpEditType.EditValue = value; }
        }

        /// <summary>
        /// Assigning a value outside the spinner's Minimum–Maximum range throws
        /// ArgumentOutOfRangeException, so the designer range must cover every MaxLength a loaded
        /// column can report.
        /// </summary>
        public int MaxLength
        {
            get { return Convert.ToInt32(NumericUpDownMaxlen.Value); }
            set { NumericUpDownMaxlen.Value = (value); }
        }

        public bool Readonly
        {
            get { return CheckBoxReadonly.Checked; }
            set { CheckBoxReadonly.Checked = value; }
        }

        public bool Unique
        {
            get { return CheckBoxUnique.Checked; }
            set { CheckBoxUnique.Checked = value; }
        }

        public bool Key
        {
            get { return CheckBoxKey.Checked; }
            set { CheckBoxKey.Checked = value; }
        }

        public bool Required
        {
            get { return CheckBoxRequired.Checked; }
            set { CheckBoxRequired.Checked = value; }
        }

        /// <summary>
        /// Writes the current control state into the same columnProperties instance and returns it,
        /// so every read returns one shared object; that field is only created by the
        /// EditColumnIndex setter, which must run first.
        /// </summary>
        public ColumnProperties ColumnProperties
        {
            get
            {
                columnProperties.ColumnName = ColumnName;

                if (CheckBoxLookup.Checked)
                {
                    // A missing selection becomes an empty string, so with look-up ticked but no
                    // value column picked, ValueColumnName is "".
                    columnProperties.DisplayColumnName = ComboBoxDisplayColumn.SelectedItem != null ? ComboBoxDisplayColumn.SelectedItem.ToString() : string.Empty;
                    columnProperties.ValueColumnName = ComboBoxValueColumn.SelectedItem != null ? ComboBoxValueColumn.SelectedItem.ToString() : string.Empty;
                    columnProperties.LookupLayer = ComboBoxLookupLayer.SelectedItem as Layer;
                }
                else
                {
                    columnProperties.DisplayColumnName = string.Empty;
                    columnProperties.ValueColumnName = string.Empty;
                    columnProperties.LookupLayer = null;
                    // This empties the list the literal look-up grid is bound to, so unticking
                    // look-up and then reading this property discards the rows entered in the
                    // grid.
                    columnProperties.LookupList.Clear();
                }

                // Taken from the combo's Text, so a typed format string is kept even when it is
                // not one of the listed entries.
                columnProperties.Format = ComboboxDisplayFormat.Text;

                columnProperties.Visible = CheckBoxVisible.Checked;

                return columnProperties;
            }
        }

        /// <summary>
        /// Replaced on each EditColumnIndex assignment; the literal look-up grid is bound to its
        /// LookupList, so grid edits and deletes change this object directly.
        /// </summary>
        ColumnProperties columnProperties;

        public int EditColumnIndex
        {
            get { return editColumnIndex; }
            set
            {
                editColumnIndex = value;
                if (table != null && 0 <= editColumnIndex && editColumnIndex < table.Columns.Count)
                {
                    DataColumn dc = table.Columns[editColumnIndex];
                    ColumnName = dc.ColumnName;
                    DataType = dc.DataType;
                    MaxLength = dc.MaxLength;
                    Readonly = dc.ReadOnly;
                    // Required is the inverse of AllowDBNull: a column that accepts DBNull shows
                    // Required unticked.
                    Required = !dc.AllowDBNull;
                    Unique = dc.Unique;
                    // Key is ticked only when the column is one of the owning table's primary key
                    // columns.
                    Key = dc.Table.PrimaryKey.Contains(dc);
                    // Setting the checkbox raises its CheckedChanged handler, which enables or
                    // disables the seed and step spinners to match.
                    AutoIncrement = dc.AutoIncrement;
                    AutoIncrementSeed = dc.AutoIncrementSeed;
                    AutoIncrementStep = dc.AutoIncrementStep;

                    // Start from blank properties and look-up controls; stored properties below
                    // replace them when present.
                    columnProperties = new ColumnProperties();
                    CheckBoxVisible.Checked = columnProperties.Visible;
                    gridControl1.DataSource = columnProperties.LookupList;
                    ComboBoxLookupLayer.SelectedIndex = -1;
                    ComboboxDisplayFormat.Text = columnProperties.Format;
                    CheckBoxLookup.Checked = false;

                    Layer layer = Layer.FromObject(table);
                    if (layer != null)
                    {
                        // Stored properties are looked up by the column's name.
                        ColumnProperties colProps = layer.ColumnProperties[dc.ColumnName];
                        // For a layer column without stored properties, the blank properties set
                        // above are kept.
                        if (colProps != null)
                        {
                            // Create local copy of the colProp and put in the bound control.
                            columnProperties = new ColumnProperties();
                            columnProperties.Copy(colProps);

                            // Setup the controls for editing colProps.
                            CheckBoxVisible.Checked = columnProperties.Visible;
                            // Selecting the layer first fires SelectedValueChanged, which fills
                            // the value and display column lists; the two selections below need
                            // those lists filled to find their names.
                            ComboBoxLookupLayer.SelectedItem = columnProperties.LookupLayer;
                            ComboBoxValueColumn.SelectedItem = columnProperties.ValueColumnName;
                            ComboBoxDisplayColumn.SelectedItem = columnProperties.DisplayColumnName;
                            // Rebinding makes the grid show and edit the local properties' list,
                            // the same list the ColumnProperties getter returns.
                            gridControl1.DataSource = columnProperties.LookupList;
                            ComboboxDisplayFormat.Text = columnProperties.Format;

                            // For example, no look-up layer and three literal items: look-up is
                            // ticked and the Literal Lookup List tab is shown; a layer, if
                            // present, takes priority over the list.
                            if (columnProperties.LookupLayer == null && columnProperties.LookupList.Count == 0)
                            {
                                // There is no look-up so switch it off.
                                CheckBoxLookup.Checked = false;
                            }
                            else
                            {
                                // Turn on look-up
                                CheckBoxLookup.Checked = true;

                                // If there is a layer then switch to that else switch to list
                                if (columnProperties.LookupLayer != null)
                                    tabControl1.SelectedTab = tabPage2;
                                else if (columnProperties.LookupList.Count > 0)
                                    tabControl1.SelectedTab = tabPage3;
                            }
                        }
                    }
                }
                else
                {
                    // Create new colProp to make a new column.
                    columnProperties = new ColumnProperties();
                    CheckBoxVisible.Checked = columnProperties.Visible;
                    gridControl1.DataSource = columnProperties.LookupList;

                    ComboBoxLookupLayer.SelectedIndex = -1;
                    ColumnName = string.Empty;
                    // New columns start as String, which also hides the auto-increment panel
                    // through the type editor's change handler.
                    DataType = typeof(string);
                }
            }
        }

        public bool AutoIncrement
        {
            get
            {
                // For example, with the box ticked but the type switched to Double, this returns
                // false, so a stale tick from an integer type is never reported.
                if (DataType != typeof(int) && DataType != typeof(long) && DataType != typeof(short))
                {
                    return false;
                }
                return CheckEditAutoIncrement.Checked;
            }
            set { CheckEditAutoIncrement.Checked = value; }
        }

        public long AutoIncrementSeed
        {
            get
            {
                // The spinners are set with long values but read through Convert.ToInt64, so any
                // numeric EditValue type the editor stores is accepted.
                return Convert.ToInt64(SpinEditSeed.EditValue);
            }
            set { SpinEditSeed.EditValue = value; }
        }

        public long AutoIncrementStep
        {
            get
            {
                return Convert.ToInt64(SpinEditStep.EditValue);
            }
            set { SpinEditStep.EditValue = value; }
        }

        void GridLookUpEditType_EditValueChanged(object sender, EventArgs e)
        {
            Type selectedType = GridLookUpEditType.EditValue as Type;
            // With no Type selected the panel keeps its current visibility.
            if (selectedType == null)
            {
                return;
            }
            bool canHaveAuto = (selectedType == typeof(int) || selectedType == typeof(long) || selectedType == typeof(short));
            // Only hides the panel; the auto-increment tick itself is left as it is and filtered
            // by the AutoIncrement getter.
            PanelControl2.Visible = canHaveAuto;
        }

        void CheckEditAutoIncrement_CheckedChanged(object sender, EventArgs e)
        {
            bool isAuto = CheckEditAutoIncrement.Checked;
            // Disabled spinners still hold values, and AutoIncrementSeed and AutoIncrementStep
            // return them either way.
            SpinEditSeed.Enabled = isAuto;
            SpinEditStep.Enabled = isAuto;
        }

        private void CheckBoxLookup_CheckedChanged(object sender, EventArgs e)
        {
            Panel1.Visible = CheckBoxLookup.Checked;
        }

        private void ComboBoxLookupLayer_SelectedValueChanged(object sender, EventArgs e)
        {
            // No ValueMember is set on this combo, so SelectedValue is the selected item itself,
            // here a Layer.
            Layer lookupLayer = ComboBoxLookupLayer.SelectedValue as Layer;
            // Clearing first means a new layer or a cleared selection never leaves column names
            // from the previous layer.
            ComboBoxDisplayColumn.Items.Clear();
            ComboBoxValueColumn.Items.Clear();
            // If a lookup layer is supplied then fill the display and value columns with these columns from the lookup layer.
            if (lookupLayer != null)
            {
                System.Data.DataTable lookupTable = lookupLayer.Data as System.Data.DataTable;
                // Lists stay empty when the layer's Data is not a DataTable.
                if (lookupTable != null)
                {
                    // Both lists get the same names in the look-up table's column order.
                    foreach (System.Data.DataColumn lookupColumn in lookupTable.Columns)
                    {
                        ComboBoxValueColumn.Items.Add(lookupColumn.ColumnName);
                        ComboBoxDisplayColumn.Items.Add(lookupColumn.ColumnName);
                    }
                }
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] handles = gridView1.GetSelectedRows();

            if (handles.Length == 0) return;

            // Only Yes deletes; No and Cancel both leave the list unchanged.
            if (MessageBox.Show("Delete selected rows?", "Delete", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

            // Handles are resolved to row objects and materialised before any removal, because
            // removing an item renumbers the handles of the rows after it.
            foreach (LookupItem s in handles.Select(h => gridView1.GetRow(h) as LookupItem).ToList())
            {
                // The cast yields null for rows that are not LookupItem objects, and these are
                // skipped.
                if (s != null && columnProperties != null)
                    columnProperties.LookupList.Remove(s);
            }
            // Makes the grid redraw after items are removed from the list behind it.
            gridControl1.RefreshDataSource();

        }

        void ucColumnExpression1_SuggestColumnName(object sender, string e)
        {
            // A suggested name only fills an empty name box, so a name the user typed is never
            // overwritten.
            if (TextBoxColumnName.Text == string.Empty)
            {
                TextBoxColumnName.Text = e;
            }
        }

    }

}
