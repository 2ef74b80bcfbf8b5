/*
 * A single shared progress panel shows a message in a centered box and raises Canceled when its
 * Cancel button is clicked. Text updates may come from any thread and are marshalled to the
 * control's thread.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Presentation {
    public partial class ucProgress : UserControl {
        /// <summary>
        /// Created lazily on the first read of Instance and reused after that.
        /// </summary>
        private static ucProgress _instance = null;
        private EventHandler _invoke;

        private ucProgress() {
            InitializeComponent();
        }

        public static ucProgress Instance {
            get {
                if (_instance == null) {
                    _instance = new ucProgress();
                }
                return _instance;
            }
        }

        public string ProgressText {
            set {
                // Invoke runs the update on the thread that owns the control and waits for it to
                // finish.
                if (this.InvokeRequired) {
                    this.Invoke(new Action(delegate { this._labelProgress.Text = value; }));
                }
                else {
                    this._labelProgress.Text = value;
                }
            }
        }

        /// <summary>
        /// Subscribers are kept in _invoke, which the Cancel button raises.
        /// </summary>
        public event EventHandler Canceled {
            add { _invoke += value; }
            remove { _invoke -= value; }
        }

        private void _cancelBtn_Click(object sender, System.EventArgs e) {
            // With no subscribers, clicking Cancel does nothing.
            if (_invoke != null) {
                _invoke(this, new EventArgs());
            }
        }
    }
}
