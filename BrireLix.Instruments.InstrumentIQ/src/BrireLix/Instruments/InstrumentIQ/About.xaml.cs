/*
 * A small dialog window: the constructor loads its XAML layout, one handler closes it, and three
 * mouse-button handlers each pass a fixed web address to Process.Start.
 */
using System.Diagnostics;
using System.Windows;

namespace BrireLix.Instruments.InstrumentIQ {
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public sealed partial class About : Window {
        public About() => InitializeComponent();
        
        /// <summary>
        /// Closes without setting DialogResult, so a caller using ShowDialog gets a null result.
        /// </summary>
        private void CloseDlg(object sender, RoutedEventArgs e) => Close();
        
        private void OpenSite(object sender, System.Windows.Input.MouseButtonEventArgs e) => Process.Start("http://mybrirelix.com/contact");
        
        private void OpenWikipedia(object sender, System.Windows.Input.MouseButtonEventArgs e) => Process.Start("http://www.wikipedia.com/");

        private void OpenFaceBook(object sender, System.Windows.Input.MouseButtonEventArgs e) => Process.Start("https://www.facebook.com/mybrirelix/");
    }
}
