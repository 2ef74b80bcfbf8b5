/*
 * Shows progress for work that runs elsewhere, with a UI timer that polls every 500 ms. The worker
 * sets ProgressPercentage and ActionComplete, both guarded by a lock on the form. On each tick the
 * percentage is copied to the bar, and once ActionComplete is true the timer stops and
 * ActionCompleted runs. Start must be called to reset both values, show the form and begin
 * polling. Cancel and closing both stop polling, call CancelClicked and hide the form.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmBackGroundWorker : Form
    {
        public frmBackGroundWorker()
        {
            this.InitializeComponent();
        }

        public void SetText(string text)
        {
            lblLoaderText.Text = text;
        }

        public void Start()
        {
            this._ProgressPercentage = 0;
            this.Visible = true;
            this._ActionComplete = false;
            // Polling starts only after the flags are reset, so a stale ActionComplete from an
            // earlier run cannot end this one.
            this.tmrPoll.Enabled = true;
        }

        private int _ProgressPercentage;

        public System.Action ActionCompleted;
        public System.Action CancelClicked;

        public int ProgressPercentage
        {
            get
            {
                // Both properties lock the form itself, so a worker thread's writes and the
                // timer's reads share one lock.
                lock (this)
                {
                    return this._ProgressPercentage;
                }
            }
            set
            {
                lock (this)
                {
                    this._ProgressPercentage = value;
                }
            }
        }

        private bool _ActionComplete;

        public bool ActionComplete
        {
            get
            {
                lock (this)
                {
                    return this._ActionComplete;
                }
            }
            set
            {
                lock (this)
                {
                    this._ActionComplete = value;
                }
            }
        }

        /// <summary>
        /// The timer is stopped before CancelClicked runs, so no tick can report completion during
        /// or after a cancel. Closing goes through this too, even after the work has finished.
        /// </summary>
        private void CancelOperation()
        {
            tmrPoll.Enabled = false;
            if (CancelClicked != null)
            {
                CancelClicked();
            }
            this.Visible = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelOperation();
        }

        private void frmBackGroundWorker_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
            CancelOperation();
        }

        private void btnCancel_MouseEnter(object sender, EventArgs e)
        {
            // The form shows a wait cursor everywhere except over the Cancel button.
            this.Cursor = Cursors.Default;
        }

        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
        }

        private void tmrPoll_Tick(object sender, EventArgs e)
        {
            this.progressWorker.Position = this.ProgressPercentage;
            this.progressWorker.Update();
            if (this.ActionComplete)
            {
                tmrPoll.Enabled = false;
                if (this.ActionCompleted != null)
                {
                    // The form hides itself only when a completion handler is set. Otherwise it
                    // stays visible with polling stopped.
                    this.ActionCompleted();
                    this.Visible = false;
                }
            }
        }
    }
}
