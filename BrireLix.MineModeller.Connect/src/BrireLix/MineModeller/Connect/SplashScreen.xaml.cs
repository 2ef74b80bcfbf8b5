using System.Windows;
using System.Windows.Controls;

namespace BrireLix.MineModeller.Connect
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            // Until this runs, PrimaryImage and SecondaryImage are null; set them afterwards.
            InitializeComponent();
        }
    }
}
