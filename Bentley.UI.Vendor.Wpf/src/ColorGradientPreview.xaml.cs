/*
 * Declares a user control whose constructor only loads its XAML-defined content for previewing a
 * colour gradient.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Interaction logic for ColorGradientPreview.xaml
    /// </summary>
    public partial class ColorGradientPreview : UserControl
    {
        public ColorGradientPreview()
        {
            InitializeComponent();
        }
    }
}
