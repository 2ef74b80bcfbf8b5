/*
 * Modal picker that lists scriptlet templates by name and hands back the chosen one through
 * SelectedValue when the dialog result is true.
 */
using BrireLix.Spatial.VU;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BrireLix.Spatial.Controls.WPF
{
    /// <summary>
    /// Interaction logic for winScriptletList.xaml
    /// </summary>
    public partial class winScriptletList : Window
    {
        public winScriptletList()
        {
            InitializeComponent();
        }

        private IList<Scriptlet> _ScriptLets;
        public IList<Scriptlet> ScriptLets
        {
            get { return _ScriptLets; }
            set
            {
                _ScriptLets = value;
                lstMain.ItemsSource = _ScriptLets;
                lstMain.DisplayMemberPath = "Name";
            }
        }

        /// <summary>
        /// No SelectedValuePath is set, so the list's selected value is the Scriptlet item itself.
        /// </summary>
        public Scriptlet SelectedValue
        {
            get { return lstMain.SelectedValue as Scriptlet; }
            set { lstMain.SelectedValue = value; }
        }

        private void Use_Clicked(object sender, RoutedEventArgs e)
        {
            // Use keeps the window open until a template is selected, so a true result always
            // comes with a non-null SelectedValue.
            if (SelectedValue == null)
            {
                MessageBox.Show("Please select a template");
            }
            else
            {
                DialogResult = true;
                Close();
            }

        }

        private void CancelClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
