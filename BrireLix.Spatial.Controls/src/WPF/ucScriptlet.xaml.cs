/*
 * Edits one Scriptlet in place: the name and script text boxes write back to the bound object on
 * every change, and the parameter grid is bound directly to its Parameters collection. A caller
 * sets EditScriptlet to load an object, and sets PredefinedList and AllowSaveToPredefined to
 * decide whether the Browse and Save buttons appear. Browse copies a chosen template into the
 * edited object, and Save copies the edited object into the template list, matching by name.
 * EditParameterValues switches the control between defining parameters and only filling in their
 * values.
 */
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BrireLix.Spatial.Controls.WPF
{
    /// <summary>
    /// Interaction logic for ucScriptLet.xaml
    /// </summary>
    public partial class ucScriptlet : UserControl
    {

        private Scriptlet _EditScriptlet;
        public Scriptlet EditScriptlet
        {
            get
            {
                return _EditScriptlet;
            }
            set
            {
                // The field is set before the text boxes so that the TextChanged handlers they
                // fire write into the new object rather than the old one; value must not be null,
                // since its members are read at once.
                _EditScriptlet = value;
                txtName.Text = _EditScriptlet.Name;
                txtScript.Text = _EditScriptlet.Script;
                grdParameters.ItemsSource = _EditScriptlet.Parameters;
            }
        }

        private IList<Scriptlet> _PredefinedList;
        public IList<Scriptlet> PredefinedList
        {
            get { return _PredefinedList; }
            set
            {
                _PredefinedList = value;
                SetControlStates();
            }
        }

        private Boolean _AllowSaveToPredefined;
        public Boolean AllowSaveToPredefined
        {
            get { return _AllowSaveToPredefined; }
            set
            {
                _AllowSaveToPredefined = value;
                SetControlStates();
            }
        }

        /// <summary>
        /// Browse needs a list to pick from, and Save needs both a list and permission, so Save is
        /// shown only when the list is non-null and AllowSaveToPredefined is true.
        /// </summary>
        private void SetControlStates()
        {
            if (_PredefinedList == null)
            {
                cmdBrowse.Visibility = Visibility.Collapsed;
                cmdSave.Visibility = Visibility.Collapsed;
            }
            else
            {
                cmdBrowse.Visibility = Visibility.Visible;
                if (_AllowSaveToPredefined)
                {
                    cmdSave.Visibility = Visibility.Visible;
                }
                else
                {
                    cmdSave.Visibility = Visibility.Collapsed;
                }
            }
        }

        private bool editParameterValues = false;
        public Boolean EditParameterValues
        {
            get { return editParameterValues; }
            set
            {
                editParameterValues = value;
                // In value mode no new rows can be added, the Value column binds to
                // EditValueString instead of ValueString, and the name, type, scriptlet name and
                // script are all read-only.
                if (editParameterValues)
                {
                    (grdParameters.View as DevExpress.Xpf.Grid.TableView).NewItemRowPosition = DevExpress.Xpf.Grid.NewItemRowPosition.None;
                    gcValue.FieldName = "EditValueString";
                    gcName.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    gcType.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    txtName.IsReadOnly = true;
                    txtScript.IsReadOnly = true;
                }
                else
                {
                    (grdParameters.View as DevExpress.Xpf.Grid.TableView).NewItemRowPosition = DevExpress.Xpf.Grid.NewItemRowPosition.Top;
                    gcValue.FieldName = "ValueString";
                    gcName.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    gcType.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    txtName.IsReadOnly = false;
                    txtScript.IsReadOnly = false;
                }
            }
        }


        public ucScriptlet()
        {
            InitializeComponent();
            // Each supported-type entry shows its Left member in the Type drop-down and stores its
            // Right member in the parameter's Type field.
            lookupTypes.ItemsSource = ParameterDefinition.SupportedTypeList;
            lookupTypes.DisplayMember = "Left";
            lookupTypes.ValueMember = "Right";
            // No list is assigned yet, so both buttons start hidden until PredefinedList is set.
            SetControlStates();
        }

        private void NameChanged(object sender, TextChangedEventArgs e)
        {
            // Text can change before any scriptlet is bound, so edits are ignored until
            // EditScriptlet has been set.
            if (_EditScriptlet != null)
            {
                _EditScriptlet.Name = txtName.Text;
            }
        }

        private void ScriptChanged(object sender, TextChangedEventArgs e)
        {
            if (_EditScriptlet != null)
            {
                _EditScriptlet.Script = txtScript.Text;
            }
        }

        private void Browse_Clicked(object sender, RoutedEventArgs e)
        {
            winScriptletList frm = new winScriptletList();
            frm.ScriptLets = _PredefinedList;
            if (frm.ShowDialog().GetValueOrDefault())
            {
                // The template is copied into the existing object, so a caller holding the same
                // reference sees the change; reassigning the property then refreshes the text
                // boxes and grid.
                _EditScriptlet.Name = frm.SelectedValue.Name;
                _EditScriptlet.Script = frm.SelectedValue.Script;
                _EditScriptlet.Parameters.CloneFrom(frm.SelectedValue.Parameters);
                EditScriptlet = _EditScriptlet;
            }
        }

        private void Save_Clicked(object sender, RoutedEventArgs e)
        {
            Scriptlet matching = null;
            // Names are compared ignoring case and the first hit wins, so saving "Buffer"
            // overwrites an entry named "buffer" and keeps that entry's spelling.
            foreach (Scriptlet sl in _PredefinedList)
            {
                if (String.Compare(sl.Name, _EditScriptlet.Name, true) == 0)
                {
                    matching = sl;
                    break;
                }
            }
            // With no match, a new entry is appended to the caller's list, which must therefore
            // accept Add.
            if (matching == null)
            {
                matching = new Scriptlet();
                matching.Name = _EditScriptlet.Name;
                _PredefinedList.Add(matching);
            }
            matching.Script = _EditScriptlet.Script;
            matching.Parameters.CloneFrom(_EditScriptlet.Parameters);
        }
    }
}
