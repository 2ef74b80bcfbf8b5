/*
 * Lets the user pick an XML file, scans it against the match paths edited in the grid, and shows
 * the hits one at a time in the browser. The grid is bound to doc.MatchTests, so rows added there
 * are the tests that Scan uses. Start builds a fresh enumerator over the scan results. Each Next
 * click advances that enumerator by one and wraps the hit's bottom node in a new Document for
 * display.
 */
namespace BrireLix.Spatial.Controls.UserControls
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Views.Grid;
    using BrireLix.Spatial.FastXml;

    public partial class ucScanXML : UserControl
    {
        public ucScanXML()
        {
            InitializeComponent();

            grdMatches.DataSource = doc.MatchTests;
        }

        private void cmdOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Open Xml File for scanning";
            ofd.DefaultExt = "xml";
            ofd.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
            ofd.FileName = txtScanFile.Text;
            var result = ofd.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                txtScanFile.Text = ofd.FileName;
                // Choosing a file resets the walk at once, but the first hit appears only after
                // Next is clicked.
                Start();
            }
        }

        private void Start()
        {
            cmdNext.Enabled = true;
            ctlBrowser.Doc = null;

            try
            {
                // A new enumerator replaces the old one, so the walk starts again from the first
                // match.
                results = doc.Scan(txtScanFile.Text).GetEnumerator();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Scan failed: " + ex.Message);
                cmdNext.Enabled = false;
            }
        }

        private void cmdRestart_Click(object sender, EventArgs e)
        {
            Start();
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (doc.MatchTests.Count == 0)
            {
                MessageBox.Show("No Matches added. Add some matches first");
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The browser is cleared and disabled while the next hit is sought, and the
                // finally block re-enables it whether or not a hit was found.
                ctlBrowser.Enabled = false;
                ctlBrowser.Doc = null;

                // When MoveNext returns false the scan is exhausted, and Next stays disabled until
                // Start runs again.
                if (results.MoveNext())
                {
                    ctlBrowser.Doc = new Document(results.Current.BottomNode);
                }
                else
                {
                    cmdNext.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Move next failed: " + ex.Message);
                cmdNext.Enabled = false;
                ctlBrowser.Doc = null;
            }
            finally
            {
                ctlBrowser.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
