using System.Windows;
using System.Windows.Controls;




namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interaction logic for TrueColorEditorSliders.xaml
    /// </summary>
    public partial class TrueColorEditorSliders : UserControl
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrueColorEditorSliders"/> class.
        /// </summary>
        public TrueColorEditorSliders()
            {
            // The sliders and their text boxes are linked only through bindings in the XAML, where
            // each box shows its slider value with no decimals.
            InitializeComponent();
            }
        }
    }
