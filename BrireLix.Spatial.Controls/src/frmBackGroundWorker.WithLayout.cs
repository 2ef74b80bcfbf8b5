/*
 * Shows progress for work running on another thread. Start resets the shared progress and
 * completion fields, shows the form and enables the timer. The worker then writes
 * ProgressPercentage and, when finished, ActionComplete. Each tick copies the percentage into the
 * bar and, once completion is seen, stops the timer and invokes ActionCompleted. The Cancel button
 * and closing the window both go through Cancel, which stops the timer, invokes CancelClicked and
 * hides the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Progress window driven by a 500 ms timer: a worker thread writes ProgressPercentage and
    /// ActionComplete, and the UI thread polls them on each tick.
    /// </summary>
    public class frmBackGroundWorker : Form
    {
        private int progressPercentage;
        private bool actionComplete;
        /// <summary>
        /// ActionCompleted and CancelClicked are plain public delegate fields rather than events,
        /// so assigning one replaces any handler set before. ActionCompleted runs on the UI thread,
        /// from the timer tick.
        /// </summary>
        public Action ActionCompleted;
        public Action CancelClicked;
        private IContainer components;
        private SimpleButton btnCancel;
        private Label msg;
        private ProgressBarControl progressBar;
        private Timer timer;

        public frmBackGroundWorker()
        {
            this.InitializeComponent();
        }

        public void SetText(string text)
        {
            this.msg.Text = text;
        }

        public void Start()
        {
            // Both shared fields are reset before the timer is enabled. Without this, a completion
            // flag left over from an earlier run would end the new run on its first tick.
            this.progressPercentage = 0;
            this.Visible = true;
            this.actionComplete = false;
            this.timer.Enabled = true;
        }

        public int ProgressPercentage
        {
            get
            {
                // Locking on the form keeps the worker's writes and the timer's reads of the
                // shared fields in step.
                lock (this)
                {
                    return this.progressPercentage;
                }
            }
            set
            {
                lock (this)
                {
                    this.progressPercentage = value;
                }
            }
        }

        public bool ActionComplete
        {
            get
            {
                lock (this)
                {
                    return this.actionComplete;
                }
            }
            set
            {
                lock (this)
                {
                    this.actionComplete = value;
                }
            }
        }

        /// <summary>
        /// The timer is stopped before CancelClicked runs, so a tick cannot raise ActionCompleted
        /// after a cancel.
        /// </summary>
        private void Cancel()
        {
            this.timer.Enabled = false;
            if (this.CancelClicked != null)
            {
                this.CancelClicked();
            }
            // The form is hidden rather than closed, so the same instance can be started again.
            this.Visible = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Cancel();
        }

        /// <summary>
        /// Closing the window counts as a cancel, so CancelClicked is raised here as well as from
        /// the button.
        /// </summary>
        private void frmBackGroundWorker_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user is cancelled, so the form is only hidden. For other close
            // reasons the close goes ahead, but Cancel still runs and raises CancelClicked.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
            this.Cancel();
        }

        /// <summary>
        /// The form shows a wait cursor; while the pointer is over Cancel the normal cursor is
        /// shown instead.
        /// </summary>
        private void btnCancel_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            this.progressBar.Position = this.ProgressPercentage;
            // Update repaints the bar at once rather than waiting for the next paint message.
            this.progressBar.Update();
            // Progress is polled, so completion is noticed up to one interval late. The form is
            // hidden only when ActionCompleted has a handler; with no handler it stays visible.
            if (this.ActionComplete)
            {
                this.timer.Enabled = false;
                if (this.ActionCompleted != null)
                {
                    this.ActionCompleted();
                    this.Visible = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is created inside components, so Dispose also disposes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBackGroundWorker));
            this.btnCancel = new SimpleButton();
            this.msg = new Label();
            this.progressBar = new ProgressBarControl();
            this.timer = new Timer(this.components);
            this.progressBar.Properties.BeginInit();
            this.SuspendLayout();
            this.btnCancel.Location = new Point(82, 0x3e);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnCancel.MouseEnter += new EventHandler(this.btnCancel_MouseEnter);
            this.btnCancel.MouseLeave += new EventHandler(this.btnCancel_MouseLeave);
            this.msg.AutoSize = true;
            this.msg.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.msg.Location = new Point(13, 13);
            this.msg.Name = "msg";
            this.msg.Size = new Size(0x2d, 13);
            this.msg.TabIndex = 1;
            this.msg.Text = "Label1";
            this.progressBar.EditValue = 50;
            this.progressBar.Location = new Point(12, 0x26);
            this.progressBar.Name = "progressBar";
            this.progressBar.Properties.EndColor = Color.FromArgb(220, 220, 0xff);
            this.progressBar.Properties.ShowTitle = true;
            this.progressBar.Properties.StartColor = Color.FromArgb(220, 220, 0xff);
            this.progressBar.Size = new Size(0xe7, 0x12);
            this.progressBar.TabIndex = 2;
            this.timer.Interval = 500;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0xff, 0x61);
            base.Controls.Add(this.progressBar);
            base.Controls.Add(this.msg);
            base.Controls.Add(this.btnCancel);
            base.Cursor = Cursors.WaitCursor;
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmBackGroundWorker";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Loading / Processing ...";
            base.FormClosing += new FormClosingEventHandler(this.frmBackGroundWorker_FormClosing);
            this.progressBar.Properties.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
