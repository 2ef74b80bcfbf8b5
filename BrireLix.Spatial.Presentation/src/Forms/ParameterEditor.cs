/*
 * Shows a ParameterSet as a single-record vertical grid with one row per entry in Names, and picks
 * each row's editor from its parameter type. Edits are written straight back into the mapper as
 * each cell value changes. Mapper and Names must both be set before the form loads. When the grid
 * is left, every parameter is validated; any failure keeps focus and moves to the failing row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Presentation.Forms
{
    public partial class ParameterEditor: Form
    {
        /// <summary>
        /// Edited in place: there is no copy to roll back to, so values changed in the grid stay
        /// changed however the dialog closes.
        /// </summary>
        private ParameterSet mapper;
        private IEnumerable < String > names;
         #region Controls
        private VGridControl grid;
        private RepositoryItemTextEdit rteName;
        private RepositoryItemComboBox rcbChoices;
        #endregion
         public ParameterEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both properties are set in the initializer before ShowDialog, so Load sees them. The
        /// call blocks until the form closes and then disposes it.
        /// </summary>
        public static void Invoke(string title, ParameterSet mapper, IEnumerable<String> names)
        {
             ParameterEditor pe = new ParameterEditor(){Text = title, Mapper = mapper, Names = names};
             pe.ShowDialog();
             pe.Dispose();
         }

        #region Accessors

        public ParameterSet Mapper
        {
            get { return mapper; }
            set { mapper = value; }
        }

        public IEnumerable<string> Names
        {
            get { return names; }
            set { names = value; }
        }

        #endregion
        private void ParameterEditor_Load(object sender, EventArgs e)
        {
            grid.Rows.Clear();

            foreach (String name in names)
            {

                // Force evaluation in case of lazy evaluation
                mapper[name] = mapper[name];
                
                // The constructor argument becomes the row's FieldName, which the value-changed
                // and validating handlers use to find the matching parameter.
                EditorRow row = new EditorRow(name);

                switch (mapper.Parameter(name).Type)
                {
                    case ParameterType.Boolean:
                        row.Properties.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
                        break;

                    case ParameterType.Choice:
                        row.Properties.UnboundType = DevExpress.Data.UnboundColumnType.String;
                        row.Properties.RowEdit = rcbChoices;
                        break;
                        
                    case ParameterType.Integer:
                        row.Properties.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
                        break;

                    case ParameterType.Number:
                        row.Properties.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                        break;

                    case ParameterType.String:

                        row.Properties.UnboundType = DevExpress.Data.UnboundColumnType.String;
                        // The match ignores case, so a name such as "DbPassword" gets the masked
                        // text editor.
                        if (name.ToLower().IndexOf("password") >= 0)
                        {
                            row.Properties.RowEdit = rteName;                             
                        }
                        break;
                }
                   
                row.Properties.Value = mapper[name];
                row.Properties.Caption = name;
                grid.Rows.Add(row);
            }

            grid.BestFit();
        }

        private void grid_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            mapper[e.Row.Properties.FieldName] = e.Value;
        }

        private void ParameterEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Commits any edit still open in a cell so that its value reaches CellValueChanged,
            // and so the mapper, before the form goes away.
            grid.CloseEditor();
        }

        /// <summary>
        /// Each invalid parameter shows its own message. If several fail, focus ends on the last
        /// one found.
        /// </summary>
        private void ParameterEditor_Validating(object sender, CancelEventArgs e)
        {
            // Index i addresses mapper; the matching grid row is looked up by field name.
            for (int i = 0; i < mapper.Count; i++)
            {
                string s = mapper[i].Validate();

                if (!string.IsNullOrEmpty(s))
                {
                    MessageBox.Show("The value of " + mapper[i].Name + " is invalid: " + s);
                    e.Cancel = true;
                    BaseRow row = grid.Rows.GetRowByFieldName(mapper[i].Name);
                    if (row != null)
                        grid.FocusedRow = row;
                }
            }
        }

        private void grid_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            // The row's index is used as a position in Names. This holds only because Load adds
            // the rows in Names order.
            int i = grid.Rows.IndexOf(e.Row);
            String name = Names.ToList()[i];

            if (mapper.Exists(name) && mapper.Parameter(name).Type == ParameterType.Choice)
            {
                // All Choice rows share one combo repository item, so its list is reloaded with
                // the focused parameter's choices.
                rcbChoices.Items.Clear();
                rcbChoices.Items.AddRange(mapper.Parameter(name).Choices.ToArray());

            }
        }
    }
}
