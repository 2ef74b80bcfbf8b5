/*
 * Runs cleanup on every triangulated surface among the host scene's highlighted geometries as a
 * background task, while a timer reports progress. The single button starts a run and then acts as
 * a Cancel toggle. Enable(false) and Enable(true) swap the button caption, show or hide the
 * progress bar and start or stop the timer. The worker advances the shared _current index and
 * checks _cancelled before each surface, while the timer reads _current and _total on the UI
 * thread. Closing is refused while the progress bar is visible, which is what Busy reports.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.SurfaceIQ
{
    public class frmCleanSurface : Form
    {
        private ISpatialUIHost _host;
        private bool _cancelled;
        /// <summary>
        /// Defaults to 100 and is replaced by the surface count when a run starts; together with
        /// _current it drives the progress bar on each timer tick.
        /// </summary>
        private int _total = 100;
        private int _current;
        private string _lastStatus = string.Empty;
        /// <summary>
        /// Caption saved by Enable(false) so that Enable(true) can restore it; while it is null,
        /// Enable(true) leaves the caption unchanged.
        /// </summary>
        private string _previousButtonText;
        private System.ComponentModel.IContainer components;
        private SimpleButton cmdClean;
        private ToolTip toolTip1;
        private StatusStrip stsMain;
        private ToolStripStatusLabel stsLbl;
        private ToolStripProgressBar pgMain;
        private Timer timer1;

        public frmCleanSurface(ISpatialUIHost host)
        {
            _host = host;
            InitializeComponent();
        }

        public void SetStatusText(string text)
        {
            stsLbl.Text = text;
            _host.StatusMessage(text);
            // DoEvents lets the label and host status repaint immediately, even when this is
            // called during long work on the UI thread.
            Application.DoEvents();
        }

        public void SetProgress(int value, int max)
        {
            // A negative value or a non-positive max resets the bar to zero without touching
            // Maximum; a value above max, such as 5 of 3, fills the bar to its current Maximum
            // instead.
            if (value < 0 || max <= 0)
            {
                pgMain.Value = 0;
            }
            else if (value > max)
            {
                pgMain.Value = pgMain.Maximum;
            }
            else
            {
                pgMain.Maximum = max;
                pgMain.Value = value;
            }
            Application.DoEvents();
        }

        public bool Cancelled
        {
            set
            {
                _cancelled = value;
            }
            get
            {
                return _cancelled;
            }
        }

        private async void cmdClean_Click(object e, EventArgs s)
        {
            // The caption decides the button's role: during a run Enable(false) has set it to
            // "Cancel", so a click only raises the flag that the worker loop checks.
            if (cmdClean.Text == "Cancel")
            {
                _cancelled = true;
            }
            else
            {
                _cancelled = false;
                Enable(false);
                Cursor.Current = Cursors.WaitCursor;
                SetStatusText("Cleaning surfaces...");
                try
                {
                    var surfaces = new List<TinZ>();
                    foreach (var geom in _host.SceneManager.HighlightedGeometries())
                    {
                        // Only geometries whose base object is a TinZ are collected; any others
                        // are skipped without notice.
                        if (geom.BaseObject() is TinZ tin)
                        {
                            surfaces.Add(tin);
                        }
                    }
                    if (surfaces.Count == 0)
                    {
                        _host.ShowMessage("No triangulated surfaces selected", MessageBoxIcon.Information);
                        // Returning here still runs the finally block, so the cursor, caption and
                        // progress bar are restored.
                        return;
                    }
                    _total = surfaces.Count;
                    _current = 0;
                    await Task.Run(() =>
                    {
                        // Cancellation is checked between surfaces, so the surface in progress
                        // always finishes; cancelling during the third of five surfaces leaves
                        // _current at 3.
                        for (; _current < surfaces.Count && !_cancelled;)
                        {
                            surfaces[_current].Cleanup(1E-07, 250, 0.0, false, false, false, false);
                            _current++;
                        }
                    });
                    // Reached whether the loop completed or was cancelled, because both paths end
                    // the task normally.
                    _host.SceneManager.RefreshScenes();
                    _host.StatusMessage("Cleaned " + surfaces.Count + " surfaces");
                    Cursor.Current = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    _host.ShowMessage("Clean Surfaces failed: " + ex.Message, MessageBoxIcon.Information);
                    _host.StatusMessage("Clean Surfaces Failed");
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    Enable(true);
                }
            }
        }

        public bool Busy
        {
            // Enable toggles the bar's visibility, so this is true exactly between Enable(false)
            // and Enable(true).
            get { return pgMain.Visible; }
        }

        public void Enable(bool enable)
        {
            if (enable)
            {
                if (_previousButtonText != null)
                {
                    cmdClean.Text = _previousButtonText;
                }
            }
            else
            {
                _previousButtonText = cmdClean.Text;
                cmdClean.Text = "Cancel";
            }

            pgMain.Visible = !enable;
            if (enable)
            {
                timer1.Stop();
                SetStatusText("Ready");
            }
            else
            {
                timer1.Start();
                SetStatusText("Cleaning...");
            }
        }

        private void timer1_Tick(object e, EventArgs s)
        {
            // Ticks every 500 ms and shows _current, which counts the surfaces finished so far.
            SetProgress(_current, _total);
            SetStatusText(string.Format("Cleaning {0}...", _current));
        }

        private void frmCleanSurface_FormClosing(object e, FormClosingEventArgs s)
        {
            if (Busy)
            {
                s.Cancel = true;
                _host.ShowMessage("Please wait for the current operation to complete before closing this dialog.", MessageBoxIcon.Information);
                return;
            }
            // Settings are saved only when the close goes ahead.
            Properties.Settings.Default.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing
                   && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            cmdClean = new SimpleButton();
            toolTip1 = new ToolTip(components);
            stsMain = new StatusStrip();
            stsLbl = new ToolStripStatusLabel();
            pgMain = new ToolStripProgressBar();
            timer1 = new Timer(components);
            stsMain.SuspendLayout();
            SuspendLayout();
            //
            // cmdClean
            //
            cmdClean.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdClean.Location = new System.Drawing.Point(80, 14);
            cmdClean.Name = "cmdClean";
            cmdClean.Size = new System.Drawing.Size(75, 23);
            cmdClean.TabIndex = 14;
            cmdClean.Text = "Clean";
            cmdClean.Click += new EventHandler(cmdClean_Click);
            //
            // stsMain
            //
            stsMain.Items.AddRange(new ToolStripItem[] {
                stsLbl,
                pgMain});
            stsMain.Location = new System.Drawing.Point(0, 49);
            stsMain.Name = "stsMain";
            stsMain.Size = new System.Drawing.Size(167, 22);
            stsMain.TabIndex = 19;
            stsMain.Text = "statusStrip1";

            //
            // stsLbl
            //
            stsLbl.Name = "stsLbl";
            stsLbl.Size = new System.Drawing.Size(39, 17);
            stsLbl.Text = "Ready";

            //
            // pgMain
            //
            pgMain.Name = "pgMain";
            pgMain.Size = new System.Drawing.Size(100, 16);
            pgMain.Visible = false;

            //
            // timer1
            //
            timer1.Interval = 500;
            timer1.Tick += new EventHandler(timer1_Tick);
            //
            // frmCleanSurface
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(167, 71);
            Controls.Add(stsMain);
            Controls.Add(cmdClean);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "frmCleanSurface";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Clean surfaces";
            FormClosing += new FormClosingEventHandler(frmCleanSurface_FormClosing);
            stsMain.ResumeLayout(false);
            stsMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
