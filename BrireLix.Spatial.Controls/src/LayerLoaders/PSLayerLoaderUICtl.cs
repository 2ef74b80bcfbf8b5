/*
 * Edits a layer whose data comes from a PowerShell script: a script file path (or a named
 * connection) plus inline script text. Setting Loader fills both text boxes from the layer and
 * Save writes them back. The Test button prepares the layer's base parameters, then executePS
 * joins the file's contents and the substituted inline text into one script and runs it. It runs
 * in a runspace created on the first test and reused by later ones, and turns the output into a
 * DataTable, an ArrayList of Geometry, or null. The connectionName field decides whether
 * ConnectionString reports a connection name or the file box text, and whether the file controls
 * are enabled.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// PowerShell script layer loader
    /// </summary>
    internal partial class PSLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        /// <summary>
        /// May be null; Save, browsing and testing all dereference it without checking.
        /// </summary>
        private ILayerLoader _Loader = null;

        // Whether we are using a connection string
        private string connectionName = null;

        // PowerShell runspace, created on first execution
        private Runspace runspace = null;

        /// <summary>
        /// Layer loader
        /// </summary>
        public ILayerLoader Loader
        {
            get
            {
                return _Loader;
            }
            set
            {
                _Loader = value;
                // A null loader clears both boxes; the ConnectionString setter tolerates a null
                // _Loader and leaves connectionName null.
                if (_Loader == null)
                {
                    this.txtScript.Text = "";
                    this.ConnectionString = "";
                    return;
                }
                // _Loader is assigned first because the ConnectionString setter resolves names
                // through _Loader.Layer.
                ConnectionString = _Loader.Layer.ConnectionString;
                CommandText = _Loader.Layer.CommandText.TrimWhiteSpace();
            }
        }

        /// <summary>
        /// Save out
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // The script is stored untrimmed. When a named connection was matched,
            // ConnectionString yields the name, so the layer keeps the name rather than the
            // resolved value.
            _Loader.Layer.CommandText = this.txtScript.Text;
            _Loader.Layer.ConnectionString = this.ConnectionString;
            return true;
        }

        /// <summary>
        /// Validate 
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // No checks are made; any input is accepted.
            return true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loader"></param>
        public PSLayerLoaderUICtl(ILayerLoader loader)
        {
            // Must precede the Loader assignment, whose setter writes to the text boxes.
            InitializeComponent();
            Loader = loader;
        }

        /// <summary>
        /// Connection string for database
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (this.connectionName != null)
                    return this.connectionName;

                return this.txtScriptFile.Text;
            }
            set
            {
                string connStr = value.RemoveUnNeededWhiteSpace();
                // A non-null lookup means connStr is a known connection name. Its resolved value
                // is shown, and the name is kept for the getter. Otherwise the text itself is
                // shown and treated as the script path.
                string connectionVal = _Loader == null ? null : _Loader.Layer.LookupConnectionString(connStr);
                
                if (connectionVal !=null)
                {
                    this.connectionName = connStr;
                    connectionVal = connectionVal.RemoveUnNeededWhiteSpace();
                }
                else
                {
                    connectionName = null;
                    connectionVal = connStr;
                }

                this.txtScriptFile.Text = connectionVal;
                EnableControls();
            }
        }

        /// <summary>
        /// Enable or isable ocntrols depending on whether we have basepath or connectionstring key
        /// </summary>
        private void EnableControls()
        {
            // A resolved connection value cannot be edited or browsed over; clearing the name
            // re-enables both.
            this.txtScriptFile.Enabled = this.connectionName == null;
            this.cmdBrowse.Enabled = this.connectionName == null;
        }


        /// <summary>
        /// Browse for basepath
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdBrowseFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Browse for Powershell script file";
            // The dialog starts at the expanded form of the stored path, and the chosen file is
            // stored back in the layer's contracted form.
            ofd.FileName = _Loader.Layer.ExpandPath(this.txtScriptFile.Text);
            ofd.Filter = "Powershell scripts (*.ps1)|*.ps1|All Files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                this.txtScriptFile.Text = _Loader.Layer.ContractPath(ofd.FileName);
            }
        }

        /// <summary>
        /// Insert reference to basepath in the script
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdInsertBasePath_Click(object sender, EventArgs e)
        {
            // Collapsing the selection first makes the token insert at the selection start instead
            // of replacing the selected text. With "abc" selected, the token goes in before "abc".
            if (txtScript.SelectionLength > 0)
                txtScript.SelectionLength = 0;

            txtScript.SelectedText = "{{basepath}}";
        }

        /// <summary>
        /// Test script
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdTest_Click(object sender, EventArgs e)
        {
            object result = null;
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _Loader.Layer.SetBaseParameters();
                // Exceptions from reading the script file, opening the runspace or running the
                // script all end in the catch below.
                result = executePS();

                // Null comes back only when the script emitted no objects at all.
                if (result == null)
                {
                    MessageBox.Show("Execution Succeeded but no results were returned");
                }
                else
                {
                    frmResults frm = new frmResults();
                    frm.Data = result;
                    frm.ShowDialog(this);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Execution failed: " + ex.Message);
            }
            finally
            {
                // Restores the cursor whether execution succeeded or threw.
                Cursor.Current = Cursors.Default;
            }
        }

        // Execute
        private object executePS()
        {
            // The snap-in is added once, when the runspace is created. Its warning is ignored.
            if (runspace == null)
            {
                RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                PSSnapInException warning;
                runspaceConfiguration.AddPSSnapIn("SpatialVUSnapin", out warning);
                runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                runspace.Open();
            }

            using (Pipeline pipeline = runspace.CreatePipeline())
            {
                // Build commands
                string cmd = "";
                
                // Script file
                string filename = _Loader.Layer.ExpandPath(this.txtScriptFile.Text);

                // An empty expanded path skips the file, so only the inline text runs.
                if (filename != "")
                {
                    string str = System.IO.File.ReadAllText(filename);
                    cmd = str;
                }

                // Script text
                cmd = cmd + "\r\n" + _Loader.Layer.SubstitutedText(this.txtScript.Text);

                // File text comes first, then a line break, then the inline text, so the inline
                // part runs after everything the file defines.
                pipeline.Commands.AddScript(cmd);

                System.Collections.ObjectModel.Collection<PSObject> results = pipeline.Invoke();
                pipeline.Stop();

                // Two DataTables, for example, match neither table nor row case and fall through
                // to the geometry list, which then comes back empty.
                if (results.Count == 0)
                {
                    return null;
                }
                else if (results.Count==1 && results[0].BaseObject is DataTable)
                {
                    return results[0].BaseObject;
                }
                else if (results[0].BaseObject is DataRow)
                {
                    DataRow dr = results[0].BaseObject as DataRow;
                    // Clone copies only the schema. Each DataRow output is added by its value
                    // array, and non-row outputs are skipped. Three DataRow results give a
                    // three-row table.
                    DataTable dt = dr.Table.Clone();
                    foreach (PSObject po in results)
                    {
                        dr = po.BaseObject as DataRow;
                        if (dr != null)
                            dt.Rows.Add(dr.ItemArray);
                    }

                    return dt;


                }
                {
                    // Reached when no branch above returned; output objects that are not Geometry
                    // are dropped.
                    ArrayList geomList = new ArrayList();

                    foreach (PSObject po in results)
                    {
                        Geometry geom = po.BaseObject as Geometry;
                        if (geom != null)
                            geomList.Add(geom);
                    }
                    return geomList;
                }
            }
        }

        /// <summary>
        /// Whether to enable editing of CommandText
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                // Hides or shows every child control, the script file controls included.
                foreach (Control ctl in this.Controls)
                    ctl.Visible = value;
            }
        }

        
        /// <summary>
        /// Command Text (may be same as connect)
        /// </summary>
        public string CommandText
        {
            get
            {
                // Raw text box contents, untrimmed.
                return this.txtScript.Text;
            }
            set
            {
                this.txtScript.Text = value;
            }
        }


    }
}
