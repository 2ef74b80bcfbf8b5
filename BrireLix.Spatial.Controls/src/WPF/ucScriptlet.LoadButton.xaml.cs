/*
 * Edits one Scriptlet through a name box, a script box and a parameter grid, and writes text
 * changes straight back into that scriptlet. An optional predefined list turns on a Load button,
 * which copies a scriptlet picked in winScriptletList into the current one. It also turns on a
 * Save button when AllowSaveToPredefined is set, which updates the entry with the same name or
 * appends a new one. EditParameterValues switches between defining parameters and only entering
 * their values.
 */
using BrireLix.Spatial.FastXml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MediaBrush = System.Windows.Media.Brush;
using MediaColor = System.Windows.Media.Color;
using MediaBrushes = System.Windows.Media.Brushes;
using Rectangle = System.Windows.Shapes.Rectangle;
using Path = System.Windows.Shapes.Path;
namespace BrireLix.Spatial.Controls.WPF
{
	/// <summary>
	/// Interaction logic for ucScriptlet.xaml
	/// </summary>
	public partial class ucScriptlet : global::System.Windows.Controls.UserControl
{

		/// <summary>
		/// The current scriptlet being edited
		/// </summary>
		private Scriptlet eScriptlet;
		/// <summary>
		/// When null, both the Load and Save buttons stay collapsed.
		/// </summary>
		private global::System.Collections.Generic.IList<global::BrireLix.Spatial.Controls.WPF.Scriptlet> predefinedList;
		private bool allowSaveToPredefined;
		private bool editParameterValues;

		/// <summary>
		/// Gets/Sets the Scriptlet being edited
		/// </summary>
		public Scriptlet EditScriptlet
		{
			get
			{
				return this.eScriptlet;
			}
			set
			{
				// Assigned before the boxes are filled, so the TextChanged handlers they raise
				// write the same values back into this scriptlet; value must not be null because
				// its members are read.
				this.eScriptlet = value;
                this.NameBox.Text = this.eScriptlet.Name;
                this.ScriptBox.Text = this.eScriptlet.Script;
                this.ParameterGrid.ItemsSource = this.eScriptlet.Parameters;
			}
		}

		public global::System.Collections.Generic.IList<global::BrireLix.Spatial.Controls.WPF.Scriptlet> PredefinedList
		{
			get
			{
				return this.predefinedList;
			}
			set
			{
				this.predefinedList = value;
				this.UpdateButtonVisibility();
			}
		}

		public bool AllowSaveToPredefined
		{
			get
			{
				return this.allowSaveToPredefined;
			}
			set
			{
				this.allowSaveToPredefined = value;
				this.UpdateButtonVisibility();
			}
		}

		/// <summary>
		/// Rules: no list collapses both buttons; a list shows Load; Save shows only when the list
		/// is set and saving is allowed, e.g. list set with saving off gives Load visible and Save
		/// collapsed.
		/// </summary>
		private void UpdateButtonVisibility()
		{
			if (this.predefinedList == null)
			{
				this.LoadPredefinedButton.Visibility = global::System.Windows.Visibility.Collapsed;
				this.SavePredefinedButton.Visibility = global::System.Windows.Visibility.Collapsed;
				return;
			}
			this.LoadPredefinedButton.Visibility = global::System.Windows.Visibility.Visible;
			if (this.allowSaveToPredefined)
			{
				this.SavePredefinedButton.Visibility = global::System.Windows.Visibility.Visible;
				return;
			}
			this.SavePredefinedButton.Visibility = global::System.Windows.Visibility.Collapsed;
		}

        public bool EditParameterValues
        {
            get { return this.editParameterValues; }
            set { 
                this.editParameterValues = value;
                // True locks the scriptlet's definition: no new parameter rows, name, type and
                // both boxes read-only, and ValueColumn bound to another field; false restores
                // full editing with the new-item row at the top.
                if (this.editParameterValues)
                {
                    (this.ParameterGrid.View as global::DevExpress.Xpf.Grid.TableView).NewItemRowPosition = global::DevExpress.Xpf.Grid.NewItemRowPosition.None;
                    this.ValueColumn.FieldName = StringTable.alp(-136065695);
                    this.NameColumn.AllowEditing = global::DevExpress.Utils.DefaultBoolean.False;
                    this.TypeColumn.AllowEditing = global::DevExpress.Utils.DefaultBoolean.False;
                    this.NameBox.IsReadOnly = true;
                    this.ScriptBox.IsReadOnly = true;
                }
                else
                {
                    (this.ParameterGrid.View as global::DevExpress.Xpf.Grid.TableView).NewItemRowPosition = global::DevExpress.Xpf.Grid.NewItemRowPosition.Top;
                    this.ValueColumn.FieldName = StringTable.alp(-136065665);
                    this.NameColumn.AllowEditing = global::DevExpress.Utils.DefaultBoolean.True;
                    this.TypeColumn.AllowEditing = global::DevExpress.Utils.DefaultBoolean.True;
                    this.NameBox.IsReadOnly = false;
                    this.ScriptBox.IsReadOnly = false;
                }
            }
        }


		public ucScriptlet()
		{
			this.InitializeComponent();
			// The parameter type column picks from ParameterDefinition.SupportedTypeList.
			this.TypeLookUpSettings.ItemsSource = ParameterDefinition.SupportedTypeList;
            this.TypeLookUpSettings.DisplayMember = StringTable.alp(-136065720);
			this.TypeLookUpSettings.ValueMember = StringTable.alp(-136065699);
			// The list is still null here, so both buttons start collapsed.
			this.UpdateButtonVisibility();
		}

		private void OnNameTextChanged(object sender, global::System.Windows.Controls.TextChangedEventArgs e)
		{
			// Text events can fire before any scriptlet is assigned.
			if (this.eScriptlet != null)
			{
                this.eScriptlet.Name = this.NameBox.Text;
			}
		}

		private void OnScriptTextChanged(object sender, global::System.Windows.Controls.TextChangedEventArgs e)
		{
			if (this.eScriptlet != null)
			{
                this.eScriptlet.Script = this.ScriptBox.Text;
			}
		}

		private void OnLoadPredefinedClick(object sender, global::System.Windows.RoutedEventArgs e)
		{
			winScriptletList winScriptletList = new winScriptletList();
			winScriptletList.ScriptLets = this.predefinedList;
			// A null result counts as false; the dialog returns true only with a selection, so
			// SelectedValue is set inside this branch.
			if (winScriptletList.ShowDialog().GetValueOrDefault())
			{
                this.eScriptlet.Name = winScriptletList.SelectedValue.Name;
                this.eScriptlet.Script = winScriptletList.SelectedValue.Script;
                // Copies into the current object instead of replacing it, so anyone holding the
                // same scriptlet sees the loaded values.
                this.eScriptlet.Parameters.CloneFrom(winScriptletList.SelectedValue.Parameters);
                // Reassigning refreshes the boxes and rebinds the grid to the updated scriptlet.
                this.EditScriptlet = this.eScriptlet;
			}
		}

		private void OnSavePredefinedClick(object sender, global::System.Windows.RoutedEventArgs e)
		{
			global::BrireLix.Spatial.Controls.WPF.Scriptlet scriptlet = null;
			foreach (global::BrireLix.Spatial.Controls.WPF.Scriptlet current in this.predefinedList)
			{
                // Names match without regard to case, so "Clip" updates an entry named "clip"; the
                // first match wins.
                if (global::System.String.Compare(current.Name, this.eScriptlet.Name, true) == 0)
				{
					scriptlet = current;
					break;
				}
			}
			// With no match a new entry carrying the current name is appended; either way script
			// and parameters are then copied into it.
			if (scriptlet == null)
			{
				scriptlet = new global::BrireLix.Spatial.Controls.WPF.Scriptlet();
                scriptlet.Name = this.eScriptlet.Name;
				this.predefinedList.Add(scriptlet);
			}
            scriptlet.Script = this.eScriptlet.Script;
            scriptlet.Parameters.CloneFrom(this.eScriptlet.Parameters);
		}
	}

}
