using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Leica progress UI.
    /// </summary>
    public partial class LeicaFlexlineProgressUI : UserControl
    {
         EventHandler downloadClicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrireLix.Instruments.LeicaFlexlineProgressUI"/> class.
        /// </summary>
        public LeicaFlexlineProgressUI()
        {

            InitializeComponent();


        }


        /// <summary>
        /// Helper for late binding method calls.
        /// </summary>
        /// <param name='a'>
        /// A.
        /// </param>
        void RunInView(Action a)
        {
            // BeginInvoke is asynchronous, so state threads never block on the UI thread, but the
            // update may run after the caller has returned.
            if (this.InvokeRequired) this.BeginInvoke(a);
            else a();
        }

        /// <summary>
        /// Status the specified txt.
        /// </summary>
        /// <param name='txt'>
        /// Text.
        /// </param>
        public void Status(string txt)
        {
            RunInView(() => { lbl_Status.Text = txt; });
        }

        void UserControl1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gets or sets the job list.
        /// </summary>
        /// <value>
        /// The job list.
        /// </value>
        public IList<string> JobList
        {
            set
            {
                // The list object is captured by reference and enumerated later on the UI thread;
                // clearing or adding to it before the update runs changes what is shown.
                RunInView(() =>
                {
                    lb_Jobs.Items.Clear();
                    foreach (var s in value) lb_Jobs.Items.Add(s);
                    lbl_Status.Text = "Finished";
                });
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected job.
        /// </summary>
        /// <value>
        /// The index of the selected job.
        /// </value>
        public int SelectedJobIndex
        {
            get
            {
                int ret = -1;
                // When called off the UI thread this returns -1, because BeginInvoke has not run
                // the lambda yet. OnDownloadClicked reads it from the click handler, which runs on
                // the UI thread, so it gets the real index there.
                RunInView(() => { ret = lb_Jobs.SelectedIndex; });
                return ret;
            }
            set
            {
                RunInView(() => { lb_Jobs.SelectedIndex = value; });
            }
        }

        /// <summary>
        /// Occurs when user clikcs download button - ie waits for user to select job to download
        /// </summary>
        public event EventHandler OnDownloadClicked
        {
            add
            {
                downloadClicked = (EventHandler)EventHandler.Combine(downloadClicked, value);
            }
            remove
            {
                downloadClicked = (EventHandler)EventHandler.Remove(downloadClicked, value);
            }
        }

        void btn_DownloadJob_Click(object sender, EventArgs e)
        {

            // Without a selection, the handler would send job index 0.
            if (lb_Jobs.SelectedIndex == -1) {
                MessageBox.Show("Please select a job from the list.");
                return;
            }
            if (this.downloadClicked != null)
            {
                this.downloadClicked(this, new EventArgs());
            }
        }
    }
}
