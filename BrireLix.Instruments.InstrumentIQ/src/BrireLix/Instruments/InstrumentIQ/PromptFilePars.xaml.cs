using System.Collections.Generic;
using System.Windows;

namespace BrireLix.Instruments.InstrumentIQ {
    /// <summary>
    /// Interaction logic for PromptFilePars.xaml
    /// </summary>
    public sealed partial class PromptFilePars : Window {
        private IInstrumentDataParser _parser;
        private System.Windows.Forms.Control _configUi;
        private IList<string> _settingsHistory = new List<string>();

        public PromptFilePars() {
            InitializeComponent();
            // As in DeviceSettingsWindow, the hosted Windows Forms settings control gets themed
            // rendering.
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        public IInstrumentDataParser GetParser() => _parser;

        /// <summary>
        /// Hosts the parser's own settings control. The CSV settings control keeps its list of
        /// recent parameter files itself, so the history is that list and the caller reads back
        /// what was opened there.
        /// </summary>
        public void SetParser(IInstrumentDataParser value) {
            _parser = value;
            _configUi = value.GetConfigUI();
            ConfigHost.Child = _configUi;
            if (_configUi is ucCsvSettings csvSettings) {
                _settingsHistory = csvSettings.RecentFiles;
            }
        }

        public IList<string> GetSettingsHistory() => _settingsHistory;

        /// <summary>
        /// The file's text is shown in the settings control, so the parameters can be set against
        /// it before parsing.
        /// </summary>
        public void SetSampleText(string text) => _parser.SetConfigUISampleData(_configUi, text);

        /// <summary>
        /// A failing SaveConfigUI keeps the dialog open with DialogResult unset, as in
        /// DeviceSettingsWindow.
        /// </summary>
        private void OK_OnClick(object sender, RoutedEventArgs e) {
            try {
                _parser.SaveConfigUI(_configUi);
            }
            catch (System.Exception ex) {
                MessageBox.Show(@"Error in file parameters: " + ex.Message);
                return;
            }

            DialogResult = true;
            Close();
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }
    }
}
