/*
 * Lets the user pick an instrument and edit its settings in a hosted Windows Forms control.
 * SetLoader fills the list from the loader's map, and each item shows its Driver property. Picking
 * an item asks that instrument for its config control and sizes it to fill ConfigHost. OK hands
 * the same hosted control back to the instrument to save. If saving throws, an error is shown and
 * the window stays open; otherwise DialogResult becomes true. SetLoader must be called before the
 * list has anything to show.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrireLix.Instruments.InstrumentIQ {
    /// <summary>
    /// Interaction logic for DeviceSettingsWindow.xaml
    /// </summary>
    public sealed partial class DeviceSettingsWindow : Window {
        private InstrumentLoader _loaders;

        public DeviceSettingsWindow() {
            InitializeComponent();
            // The config controls placed in ConfigHost are Windows Forms controls, so this gives
            // them themed rendering.
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        private void OK_OnClick(object sender, RoutedEventArgs e) {
            IInstrument instrument = this.GetSelectedInstrument();

            if (instrument != null) {
                try {
                    instrument.SaveConfigUI(ConfigHost.Child);
                }
                catch (System.Exception ex) {
                    MessageBox.Show(@"Error configuring device: " + ex.Message);
                    // Returning here skips DialogResult and Close, so the user can correct the
                    // settings and press OK again.
                    return;
                }
            }

            DialogResult = true;
            Close();
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        public InstrumentLoader GetLoader() => _loaders;

        public void SetLoader(InstrumentLoader value) {
            _loaders = value;
            // WPF throws if Items still holds entries when ItemsSource is set, so the list is
            // emptied first.
            DeviceList.Items.Clear();
            DeviceList.DisplayMemberPath = "Driver";
            DeviceList.ItemsSource = _loaders.LoaderMap.Values;
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected item is not an IInstrument.
        /// </summary>
        public IInstrument GetSelectedInstrument() => DeviceList.SelectedItem as IInstrument;

        public void SetSelectedInstrument(IInstrument value) => SetSelect(value);

        private void DeviceComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // An event that only removes a selection leaves the current config control in place.
            if (e.AddedItems.Count > 0) {
                var instrument = e.AddedItems[0] as IInstrument;
                if (instrument == null) {
                    ConfigHost.Child = null;
                }
                else {
                    SetupDeviceConfigWindow(instrument);
                }
            }
        }

        private void SetSelect(IInstrument instrument) => DeviceList.SelectedItem = instrument;

        private void SetupDeviceConfigWindow(IInstrument instrument) {
            if (instrument == null) {
                ConfigHost.Child = null;
                return;
            }

            var configUi = instrument.GetConfigUI();
            ConfigHost.Child = configUi;

            if (configUi != null) {
                configUi.Top = 0;
                configUi.Left = 0;
                // The host's double sizes are truncated, e.g. 300.7 becomes 300.
                configUi.Width = (int)ConfigHost.Width;
                configUi.Height = (int)ConfigHost.Height;
                configUi.Parent.Width = configUi.Width;
                configUi.Parent.Height = configUi.Height;
            }
        }
    }
}
