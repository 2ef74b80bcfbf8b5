/*
 * Hosts a Windows Forms control inside a WPF user control and shows a splash window that is hidden
 * two seconds after the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;

using System.Timers;

namespace BrireLix.MineModeller.Connect.Views {
    /// <summary>
    /// Interaction logic for WinHost.xaml
    /// </summary>
    public partial class WinHost : UserControl {
        private Timer timer = new Timer(2000);

        public WinHost() {
            InitializeComponent();

            var slashScreen = new SplashScreen();
            slashScreen.Show();
            timer.Elapsed += (X, Y) => {
                timer.Stop();
                // The System.Timers timer raises Elapsed on a pool thread, so hiding the window
                // goes through the Dispatcher to the UI thread.
                Dispatcher.BeginInvoke(new System.Action(() => slashScreen.Hide()));
            };
            this.Loaded += (X, Y)=>{
                timer.Start();
            };
        }

        public System.Windows.Forms.Control GuestControl {
            get{ 
                return FormsHost.Child; 
            }
            set{ 
                FormsHost.Child = value;
            }
        }
    }
}
