using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows;

namespace BrireLix.Instruments.InstrumentIQ {
    /// <summary>
    /// Interaction logic for winLogin.xaml
    /// </summary>
    public sealed partial class winLogin : Window {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        private WindowsIdentity _identity;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public winLogin() {
            InitializeComponent();
            DomainBox.Text = Environment.UserDomainName;
        }

        /// <summary>
        /// The identity Windows logged on, or null when no logon succeeded; the main window decides
        /// from its group membership whether it is an administrator.
        /// </summary>
        public WindowsIdentity GetIdentity() => _identity;

        /// <summary>
        /// Windows checks the user name, domain and password; a refused logon keeps the dialog open
        /// with DialogResult unset, so the user can try again.
        /// </summary>
        private void OK_OnClick(object sender, RoutedEventArgs e) {
            if (!LogonUser(UserNameBox.Text, DomainBox.Text, PasswordBox.Password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out IntPtr token)) {
                MessageBox.Show(@"Login failed: " + new Win32Exception(Marshal.GetLastWin32Error()).Message);
                return;
            }

            try {
                // The identity takes its own copy of the token, so the handle is closed here.
                _identity = new WindowsIdentity(token);
            }
            finally {
                CloseHandle(token);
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
