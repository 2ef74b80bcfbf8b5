using System.Windows;

namespace BrireLix.Instruments.InstrumentIQ {
    /// <summary>
    /// Interaction logic for winSplash.xaml
    /// </summary>
    public sealed partial class winSplash : Window {
        /// <summary>
        /// Shown by the main window before its own controls are created and closed by it once
        /// they are ready; the splash itself does nothing.
        /// </summary>
        public winSplash() => InitializeComponent();
    }
}
