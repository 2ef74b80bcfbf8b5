/*
 * Dialog for picking one Scriptlet from a list. OK closes with a true DialogResult only when an
 * item is selected and otherwise shows a message and stays open. Cancel closes with false.
 */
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
	/// Interaction logic for winScriptletList.xaml
	/// </summary>
	public partial class winScriptletList : global::System.Windows.Window
{

        private IList<Scriptlet> scriptlets;

		public winScriptletList()
		{
			this.InitializeComponent();
		}

		public IList<Scriptlet> ScriptLets
		{
			get
			{
                return this.scriptlets;
			}
			set
			{
                this.scriptlets = value;
                // The list box shows the caller's own list object, labelled by the member named in
                // DisplayMemberPath.
                this.ScriptletListBox.ItemsSource = this.scriptlets;

                this.ScriptletListBox.DisplayMemberPath = StringTable.alp(-136127484);
			}
		}

		public global::BrireLix.Spatial.Controls.WPF.Scriptlet SelectedValue
		{
			get
			{
				return this.ScriptletListBox.SelectedValue as global::BrireLix.Spatial.Controls.WPF.Scriptlet;
			}
			set
			{
                this.ScriptletListBox.SelectedValue = value;
			}
		}

		private void OnOkClick(object sender, global::System.Windows.RoutedEventArgs e)
		{
			// With nothing selected the dialog stays open, so a caller that gets true can rely on
			// SelectedValue being set.
			if (this.SelectedValue == null)
			{
                MessageBox.Show(StringTable.alp(-136065579));
				return;
			}
			// Setting DialogResult ends the modal ShowDialog call and becomes its return value.
			this.DialogResult = new bool?(true);
			this.Close();
		}

		private void OnCancelClick(object sender, global::System.Windows.RoutedEventArgs e)
		{
			this.DialogResult = new bool?(false);
			this.Close();
		}
    }
}
