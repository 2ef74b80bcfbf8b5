/*
 * Loads an XML file into a Document on a background worker and shows it in the embedded browser
 * when loading ends. OpenFile creates the Document, makes it the current one in doc and starts the
 * worker, whose DoWork calls DO to open the file, publish the stream and its length, and load it.
 * While that runs, the timer turns the stream position into the progress bar value. The completed
 * handler shows the document only if the form is still open and the load is still the current one.
 * The fields doc, isClosed, str, sx and cx are shared between the UI thread and the worker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.FastXml;
using System.ComponentModel;

namespace BrireLix.Spatial.Controls.Xml
{
    /// <summary>
    /// Window that loads an XML Document on a background worker, shows progress from a timer and
    /// stops loading when closed.
    /// </summary>
    public class frmXmlBrowser : Form
    {
        /// <summary>
        /// The Document of the latest OpenFile call; progress callbacks, the worker and the
        /// completed handler compare against it to tell the current load from a superseded one.
        /// </summary>
        private Document doc;
        /// <summary>
        /// Length in bytes of the current file, written on the worker thread and used by the timer
        /// as the divisor.
        /// </summary>
        private long sx = 0;
        /// <summary>
        /// The stream the current load reads, published so the timer can poll its Position; it is
        /// never reset after loading.
        /// </summary>
        private System.IO.Stream str = null;
        /// <summary>
        /// Error from the current load, written on the worker thread and shown in the status bar by
        /// the completed handler.
        /// </summary>
        private Exception cx;
        private bool isClosed = false;

        private IContainer components = null;
        private ToolStripPanel BottomToolStripPanel;
        private ToolStripPanel TopToolStripPanel;
        private ToolStripPanel RightToolStripPanel;
        private ToolStripPanel LeftToolStripPanel;
        private ToolStripContentPanel ContentPanel;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private Timer timer1;
        private BrireLix.Spatial.Controls.UserControls.ucXmlBrowser ucXmlBrowser1;

        public frmXmlBrowser()
        {
            InitializeComponent();
        }

        public Document Doc
        {
            get
            {
                return doc;
            }
            set
            {
                doc = value;
                // The setter hands the document straight to the browser, with no loading or
                // progress display.
                ucXmlBrowser1.Doc = doc;
            }
        }

        /// <summary>
        /// Each call starts a fresh Document and worker; the browser stays disabled and empty until
        /// RunWorkerCompleted runs.
        /// </summary>
        public void OpenFile(string fileName)
        {
            isClosed = false;
            cx = null;
            ucXmlBrowser1.Doc = null;
            ucXmlBrowser1.Enabled = false;
            toolStripStatusLabel1.Text = "Loading file...";
            toolStripProgressBar1.Visible = true;
            Document d = new Document();
            doc = d;
            // Each handler captures its own d, so once a newer OpenFile replaces doc, an older
            // load's callback returns false and that load stops.
            d.LoadProgress += (fn, pct) => doc_LoadProgress(fn, pct) && doc == d;
            BackgroundWorker b = new BackgroundWorker() { WorkerSupportsCancellation = true };
            b.DoWork += b_DoWork;
            b.RunWorkerCompleted += b_RunWorkerCompleted;
            timer1.Enabled = true;
            // The file name and document travel as a two-element array that b_DoWork unpacks by
            // position.
            b.RunWorkerAsync(new object[] { fileName, d });
        }

        /// <summary>
        /// Returning false once the form is closing tells the loader to stop, so closing the window
        /// cancels a load.
        /// </summary>
        private bool doc_LoadProgress(string filename, int percent)
        {
            return !isClosed;
        }

        /// <summary>
        /// Runs once DO returns, on the thread that started the worker; the Result check drops a
        /// load that a later OpenFile has superseded.
        /// </summary>
        void b_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After close the controls may be gone, so nothing is touched.
            if (isClosed || e.Result != doc)
            {
                return;
            }
            timer1.Enabled = false;
            ucXmlBrowser1.Enabled = true;
            ucXmlBrowser1.Doc = doc;
            toolStripStatusLabel1.Text = "Ready";
            toolStripProgressBar1.Visible = false;
            // Ready is written first and then replaced when an error was recorded, so a failed
            // load still enables the browser with the Document as it stands.
            if (cx != null)
            {
                toolStripStatusLabel1.Text = "Error loading file: " + cx.Message;
            }
        }

        void b_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] a = (object[])e.Argument;
            Document d = (Document)a[1];
            // Result is set before loading so that the completed handler can match it against doc
            // even when DO fails.
            e.Result = d;
            DO(a[0].ToString(), d);
        }

        /// <summary>
        /// Runs on the worker thread; any failure is kept in cx for the completed handler instead
        /// of escaping the worker.
        /// </summary>
        private void DO(string f, Document d)
        {
            try
            {
                using (System.IO.Stream s = System.IO.File.OpenRead(f))
                {
                    // Only the current load publishes its stream and length, so an older worker
                    // still running cannot drive the progress bar.
                    if (d == doc)
                    {
                        str = s;
                        // Total length, used by the timer as the 100% mark.
                        sx = s.Length;
                    }
                    d.Load(s);
                    s.Close();
                }
            }
            catch (Exception ex)
            {
                // An error from a superseded load is dropped so it cannot overwrite the current
                // load's status.
                if (d == doc)
                {
                    cx = ex;
                }
            }
        }

        /// <summary>
        /// Polls the stream position every 500 ms; for example 3,000 bytes read of 12,000 gives 25.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (str != null)
                {
                    // An empty file makes sx zero and the division throws; the empty catch drops
                    // that and any read of a closed stream.
                    int pct = (int)((str.Position * 100) / sx);
                    toolStripProgressBar1.Value = pct;
                }
            }
            catch { }
        }

        private void frmXmlBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            isClosed = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmXmlBrowser));
            BottomToolStripPanel = new ToolStripPanel();
            TopToolStripPanel = new ToolStripPanel();
            RightToolStripPanel = new ToolStripPanel();
            LeftToolStripPanel = new ToolStripPanel();
            ContentPanel = new ToolStripContentPanel();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            timer1 = new Timer(components);
            ucXmlBrowser1 = new BrireLix.Spatial.Controls.UserControls.ucXmlBrowser();
            statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BottomToolStripPanel
            // 
            BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
            BottomToolStripPanel.Name = StringTable.alp(-136055201);
            BottomToolStripPanel.Orientation = Orientation.Horizontal;
            BottomToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            BottomToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // TopToolStripPanel
            // 
            TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
            TopToolStripPanel.Name = StringTable.alp(-136055184);
            TopToolStripPanel.Orientation = Orientation.Horizontal;
            TopToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            TopToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // RightToolStripPanel
            // 
            RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
            RightToolStripPanel.Name = StringTable.alp(-136055160);
            RightToolStripPanel.Orientation = Orientation.Horizontal;
            RightToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            RightToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftToolStripPanel
            // 
            LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
            LeftToolStripPanel.Name = StringTable.alp(-136055134);
            LeftToolStripPanel.Orientation = Orientation.Horizontal;
            LeftToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            LeftToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // ContentPanel
            // 
            ContentPanel.Size = new System.Drawing.Size(493, 339);
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, toolStripProgressBar1 });
            statusStrip1.Location = new System.Drawing.Point(0, 436);
            statusStrip1.Name = StringTable.alp(-136126115);
            statusStrip1.Size = new System.Drawing.Size(501, 22);
            statusStrip1.TabIndex = 5;
            statusStrip1.Text = StringTable.alp(-136161319);
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = StringTable.alp(-136161302);
            toolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
            toolStripStatusLabel1.Text = StringTable.alp(-136161285);
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Name = StringTable.alp(-136161777);
            toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            toolStripProgressBar1.Visible = false;
            // 
            // timer1
            // 
            timer1.Interval = 500;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // ucXmlBrowser1
            // 
            ucXmlBrowser1.Doc = null;
            ucXmlBrowser1.Dock = DockStyle.Fill;
            ucXmlBrowser1.Location = new System.Drawing.Point(0, 0);
            ucXmlBrowser1.Name = StringTable.alp(-136055099);
            ucXmlBrowser1.Size = new System.Drawing.Size(501, 436);
            ucXmlBrowser1.TabIndex = 6;
            // 
            // frmXmlBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 458);
            this.Controls.Add(ucXmlBrowser1);
            this.Controls.Add(statusStrip1);
            this.Icon = (System.Drawing.Icon)resources.GetObject(StringTable.alp(-136130261));
            this.Name = StringTable.alp(-136055087);
            this.Text = StringTable.alp(-136119991);
            this.FormClosing += new FormClosingEventHandler(frmXmlBrowser_FormClosing);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
