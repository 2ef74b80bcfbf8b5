/*
 * Binds a FieldList to a grid in which each row maps a source expression to a target column name,
 * and mirrors the list's save options in checkboxes that write straight back to it. Assigning
 * TargetFields is the entry point. It fills the source combo with the data source's possible
 * expressions and records each one's type, which is later copied onto a row when its source cell
 * changes. The buttons change the list itself and then refresh the grid, since the grid only reads
 * the list. Rows whose target is not editable are drawn bold and cannot be deleted or moved.
 * Sorting and grouping are turned off, so grid row handles are treated as list indexes throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using System.Drawing;

namespace BrireLix.Spatial.Controls
{
    public partial class ucColumnMap : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The list every handler works on. The checkbox, validate, delete and move handlers use it
        /// without a null check, so they assume a list has been assigned.
        /// </summary>
        private FieldList _TargetFields;
        /// <summary>
        /// Maps each possible expression's text to its value type. It is rebuilt only when a
        /// non-null list is assigned and is read when a source cell changes.
        /// </summary>
        Dictionary<string, Type> possibleExpressionAndTypes;
        /// <summary>
        /// Bold font shared by all rows whose target is not editable.
        /// </summary>
        private Font _boldFont;


        public ucColumnMap()
        {
            InitializeComponent();
            this.Disposed += (s, e) => _boldFont?.Dispose();
        }

        public FieldList TargetFields
        {
            get { return _TargetFields; }
            set
            {
                // The combo is cleared before the null check, so assigning null leaves no stale
                // source choices.
                _TargetFields = value;
                gcColumns.DataSource = _TargetFields;
                repCbSource.Items.Clear();
                if (_TargetFields == null) return;
                var possibleExpressions = new DataSourceComputedValue(_TargetFields.DataSource).PossibleExpressions().ToList();
                foreach (var possibleExpression in possibleExpressions)
                {
                    repCbSource.Items.Add(possibleExpression.Item1);
                }

                // ToDictionary throws ArgumentException if two possible expressions have the same
                // text.
                possibleExpressionAndTypes = possibleExpressions.ToDictionary(x => x.Item1, x => x.Item2);

                // Setting Checked raises CheckedChanged when the value differs, and that handler
                // writes the same value back into the list. The update-layer box keeps its loaded
                // state even when it is disabled.
                cmdAddAll.Enabled = _TargetFields.AllowNew;
                chkSaveSelectedOnly.Checked = _TargetFields.SaveOnlySelected;
                chkSaveVisibleOnly.Checked = _TargetFields.SaveOnlyVisible;
                chkUpdateLayer.Checked = _TargetFields.UpdateLayer;
                chkUpdateLayer.Enabled = _TargetFields.AllowUpdateLayer;
            }
        }

        public bool ShowPrimaryKey
        {
            get { return gcPrimaryKey.Visible; }
            set { gcPrimaryKey.Visible = value; }
        }

        /// <summary>
        /// Unwraps an expression of the form Row['x']. For example, "Row['Name']" has length 11, so
        /// Substring(5, 11 - 5 - 2) gives "Name". Any other text, such as "[Name]", is returned
        /// unchanged.
        /// </summary>
        private string RemoveExpression(string source)
        {
            const string rowOpen = "Row['";
            const string rowClose = "']";

            if (source.StartsWith(rowOpen) && source.EndsWith(rowClose))
            {
                return source.Substring(rowOpen.Length, source.Length - rowOpen.Length - rowClose.Length);
            }
            return source;
        }

        private void gvColumns_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Absolute index 0 is gcSource, the first column added in the designer, so only source
            // edits are handled here.
            if (e.Column.AbsoluteIndex == 0)
            {
                var field = gvColumns.GetRow(e.RowHandle) as Field;
                // Only an empty target is filled from the source. A typed target is kept, and a
                // null target is not equal to "", so it is not filled.
                if (field != null
                    && field.TargetField == "")
                {// No target, so we'll make it the same as the source
                    field.TargetField = RemoveExpression(field.SourceField);
                }

                if (field != null)
                {
                    // A source typed freely into the combo that is not one of the listed
                    // expressions gets the string type.
                    if (possibleExpressionAndTypes.ContainsKey(field.SourceField))
                    {
                        field.Type = possibleExpressionAndTypes[field.SourceField];
                    }
                    else
                    {
                        field.Type = typeof(string);
                    }
                }
            }
        }

        /// <summary>
        /// Runs for every cell, so a row with a non-editable target is bold across all its columns.
        /// </summary>
        private void gvColumns_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            var field = gvColumns.GetRow(e.RowHandle) as Field;
            if (field != null && !field.TargetEditable)
            {
                if (_boldFont == null)
                {
                    _boldFont = new Font(e.Appearance.Font, FontStyle.Bold);
                }
                e.Appearance.Font = _boldFont;
            }
        }

        /// <summary>
        /// Recomputes the button states from the focused row. Up also requires the row above to be
        /// editable, so editable rows can never move above a fixed row. Down checks only the
        /// focused row's own flag and AllowEdit.
        /// </summary>
        private void gvColumns_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            var field = gvColumns.GetRow(e.FocusedRowHandle) as Field;
            if (field != null)
            {
                cmdDelete.Enabled = field.TargetEditable && _TargetFields.AllowRemove;
                cmdDown.Enabled = field.TargetEditable && _TargetFields.AllowEdit;
                if (field.TargetEditable)
                {
                    if (e.FocusedRowHandle > 0)
                    {
                        var newRow = gvColumns.GetRow(e.FocusedRowHandle - 1) as Field;
                        if (newRow != null && newRow.TargetEditable)
                        {
                            cmdUp.Enabled = true;
                        }
                        else
                        {
                            cmdUp.Enabled = false;
                        }
                    }
                    else
                    {
                        cmdUp.Enabled = false;
                    }
                }
                else
                {
                    cmdUp.Enabled = false;
                }
            }
            else
            {
                cmdDelete.Enabled = false;
                cmdUp.Enabled = false;
                cmdDown.Enabled = false;
            }
        }

        /// <summary>
        /// Returns true when the list validates. Otherwise it shows the list's message and focuses
        /// the row at the list's error index, which is used directly as a row handle.
        /// </summary>
        public bool ValidateFields()
        {
            if (_TargetFields.Validate())
            {
                return true;
            }
            else
            {
                MessageBox.Show(_TargetFields.ValidationError);
                gvColumns.FocusedRowHandle = _TargetFields.ValidationErrorIndex;
                return false;
            }
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            ClearColumns();
        }

        /// <summary>
        /// Reset runs before SetDefaults, so the default fields are added to an emptied list.
        /// Without a list nothing happens.
        /// </summary>
        private void ClearColumns()
        {
            if (_TargetFields != null)
            {
                _TargetFields.Reset();
                _TargetFields.SetDefaults();
                gcColumns.RefreshDataSource();
            }
        }

        private void cmdAddAll_Click(object sender, EventArgs e)
        {
            AddAllFields();
        }

        /// <summary>
        /// Drops everything up to and including the first "]." in the name. For example, in
        /// "[Link].Name" the "]." is found at position 5, so the result is "Name".
        /// </summary>
        static string StripLinkName(string name)
        {
            var pos = name.IndexOf("].");
            if (pos >= 0)
            {
                return name.Substring(pos + 2);
            }
            return name;
        }

        /// <summary>
        /// Lazily yields candidate target names, and the caller stops at the first free one. The
        /// sequence is the stripped name cut to maxLength, then suffixes 1 to 9, then 01 to 99,
        /// giving 109 candidates at most. For maxLength 10, "[L].LongFieldName" gives "LongFieldN",
        /// then "LongField1".."LongField9", then "LongFiel01".."LongFiel99". A short name such as
        /// "Id" keeps its full text: "Id", "Id1".., "Id01"..
        /// </summary>
        public static IEnumerable<string> PossibleNames(string baseName, int maxLength)
        {
            string rc = StripLinkName(baseName);
            if (rc.Length > maxLength)
            {
                rc = rc.Substring(0, maxLength);
            }
            yield return rc;

            // Trims one character only when the name is already at the limit, so the one-digit
            // candidate fits within maxLength.
            if (rc.Length >= maxLength)
                rc = rc.Substring(0, maxLength - 1);

            for (int i = 1; i <= 9; i++)
            {
                yield return rc + i.ToString();
            }


            // The name is trimmed again so that a two-digit suffix also fits.
            if (rc.Length >= maxLength - 1)
                rc = rc.Substring(0, maxLength - 2);

            for (int i = 1; i <= 99; i++)
            {
                yield return rc + i.ToString("00");
            }
        }

        /// <summary>
        /// Adds one row for each source field whose type is not Geometry, using the first candidate
        /// name not already taken. Fields already mapped are added again under a new name, and a
        /// field whose 109 candidates are all taken is skipped. This does nothing unless the list
        /// allows new rows.
        /// </summary>
        private void AddAllFields()
        {
            // Lets a name count as taken when it is stored in brackets. For example, "Name"
            // becomes "[Name]", and "[Name]" is returned unchanged.
            string AddBrackets(string st)
            {
                if (st.StartsWith("[")
                    && st.EndsWith("]"))
                {
                    return st;
                }
                else
                {
                    return "[" + st + "]";
                }
            }

            if (_TargetFields != null
                && _TargetFields.AllowNew)
            {
                var fields = _TargetFields.SourceFields();
                for (int i = 0; i < fields.Count; i++)
                {
                    var len = _TargetFields.MaxLength(fields[i].Item1);
                    var fieldType = _TargetFields.GetType(fields[i].Item1);
                    if (fieldType != typeof(Geometry))
                    {
                        foreach (var possibility in PossibleNames(fields[i].Item1,
                            _TargetFields.MaxFieldnameLength))
                        {
                            if (!_TargetFields.ContainsTarget(possibility)
                            && !_TargetFields.ContainsTarget(AddBrackets(possibility)))
                            {
                                // A GridZ data source maps the raw field name. Every other source
                                // is wrapped as a Row['name'] expression, which RemoveExpression
                                // reverses when the target is derived.
                                if (_TargetFields.DataSource?.Data is GridZ)
                                {
                                    // MaxLength returns -1 when there is no limit, and the row
                                    // then keeps its own default length.
                                    if (len != -1)
                                    {
                                        _TargetFields.Add(new Field()
                                        {
                                            SourceField = fields[i].Item1,
                                            Type = fieldType,
                                            TargetField = possibility,
                                            MaxLength = len
                                        });
                                    }
                                    else
                                    {
                                        _TargetFields.Add(new Field()
                                        {
                                            SourceField = fields[i].Item1,
                                            Type = fieldType,
                                            TargetField = possibility
                                        });
                                    }
                                    // Stops after the first free name, so each source field gets
                                    // exactly one row.
                                    break;
                                }
                                else
                                {
                                    if (len != -1)
                                    {
                                        _TargetFields.Add(new Field()
                                        {
                                            SourceField = $"Row['{fields[i].Item1}']",
                                            Type = fieldType,
                                            TargetField = possibility,
                                            MaxLength = len
                                        });
                                    }
                                    else
                                    {
                                        _TargetFields.Add(new Field()
                                        {
                                            SourceField = $"Row['{fields[i].Item1}']",
                                            Type = fieldType,
                                            TargetField = possibility
                                        });
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // The grid does not see list changes on its own, so it is refreshed once after all
                // fields are added.
                gcColumns.RefreshDataSource();
            }
        }

        /// <summary>
        /// Whether the focused row may be removed is already decided by the button's enabled state.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            var field = gvColumns.GetFocusedRow() as Field;
            if (field != null)
            {
                _TargetFields.Remove(field);
                gcColumns.RefreshDataSource();
            }
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            var field = gvColumns.GetFocusedRow() as Field;
            if (field != null)
            {
                // Remove followed by Insert at pos - 1 swaps the row with the one above. For
                // example, a row at index 3 ends up at index 2, and focus follows it.
                var pos = _TargetFields.IndexOf(field);
                if (pos > 0)
                {
                    _TargetFields.Remove(field);
                    _TargetFields.Insert(pos - 1, field);
                    gcColumns.RefreshDataSource();
                    gvColumns.FocusedRowHandle = pos - 1;
                }
            }
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            var field = gvColumns.GetFocusedRow() as Field;
            if (field != null)
            {
                // After Remove, inserting at pos + 1 places the row after its former neighbour.
                // For example, in A,B,C moving B gives A,C and then A,C,B.
                var pos = _TargetFields.IndexOf(field);
                if (pos < _TargetFields.Count - 1)
                {
                    _TargetFields.Remove(field);
                    _TargetFields.Insert(pos + 1, field);
                    gcColumns.RefreshDataSource();
                    gvColumns.FocusedRowHandle = pos + 1;
                }
            }
        }

        /// <summary>
        /// The three checkboxes write their state straight into the list, with no further check.
        /// </summary>
        private void chkSaveSelectedOnly_CheckedChanged(object sender, EventArgs e)
        {
            _TargetFields.SaveOnlySelected = chkSaveSelectedOnly.Checked;
        }

        private void chkSaveVisibleOnly_CheckedChanged(object sender, EventArgs e)
        {
            _TargetFields.SaveOnlyVisible = chkSaveVisibleOnly.Checked;
        }

        private void chkUpdateLayer_CheckedChanged(object sender, EventArgs e)
        {
            _TargetFields.UpdateLayer = chkUpdateLayer.Checked;
        }
    }
}
