/*
 * Edits a PowerShell-backed layer: a script file path, which is the layer's connection string, and
 * script text, which is its command text. A Test button runs them. The test joins the file's
 * contents and the substituted script into one pipeline on a runspace that is created on first
 * use, kept for later tests and disposed with the control. The pipeline output becomes a
 * DataTable, a list of geometries or null, and is shown in a results form.
 */
#region Using Directives


using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Management.Automation.Runspaces;
using System.Windows.Forms;

using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

#endregion

internal sealed partial class PowerShellLayerEditor : UserControl, ILayerLoaderUI
{
    private ILayerLoader layerLoader;
    /// <summary>
    /// Non-null only when the layer resolved the entered value as a named connection; it then holds
    /// that name while the text box shows the resolved value.
    /// </summary>
    private string connectionString;

    /// <summary>
    /// Opened lazily by DataLoaded and reused across tests; released in the Disposed handler.
    /// </summary>
    private Runspace rsShell;

    public PowerShellLayerEditor(ILayerLoader layerLoader)
	{
        this.InitializeComponent();

		this.SetLoader(layerLoader);
		this.Disposed += this.PowerShellLayerEditor_Disposed;
    }

	#region ILayerLoaderUI Members

	public ILayerLoader GetLoader()
	{
        return this.layerLoader;
    }

	public void SetLoader(ILayerLoader layerLoader)
	{
		this.layerLoader = layerLoader;

        if (this.layerLoader == null)
        {
            this.txtCommandText.Text = string.Empty;
            this.ConnectionString = string.Empty;
        }
        else
        {
            this.ConnectionString = this.layerLoader.Layer.ConnectionString;
            this.CommandText = StringUtils.TrimWhiteSpace(this.layerLoader.Layer.CommandText);
        }
    }



	public bool Save()
	{
        // This is the same value the CommandText getter returns.
        this.layerLoader.Layer.CommandText = this.txtCommandText.Text;
		this.layerLoader.Layer.ConnectionString = this.ConnectionString;
		
		return true;
	}

	public bool Validate()
	{
		return true;
	}



	public string ConnectionString
	{
		get
		{
			// Returning the stored name makes Save write the name back, not its resolved text.
			if (this.connectionString != null)
				return this.connectionString;
			return this.txtConnectionString.Text;
		}
		set
		{
			string connStr = StringUtils.RemoveUnNeededWhiteSpace(value);
			// With no loader there is nothing to look up, so the value is treated as a plain path.
			string silentConnStr = this.layerLoader == null ? null : this.layerLoader.Layer.LookupConnectionString(connStr);

			if (silentConnStr != null)
			{
				this.connectionString = connStr;
				silentConnStr = StringUtils.RemoveUnNeededWhiteSpace(silentConnStr);
			}
			else
			{
				this.connectionString = null;
				silentConnStr = connStr;
			}
			this.txtConnectionString.Text = silentConnStr;
			this.RefreshState();
		}
	}

	private void RefreshState()
	{
		// A resolved named connection is read-only here, so both the box and the browse button are
		// disabled.
		this.txtConnectionString.Enabled = (this.connectionString == null);
		this.btnOpen.Enabled = (this.connectionString == null);
	}

	private void PowerShellLayerEditor_Disposed(object sender, EventArgs e)
	{
		if (this.rsShell != null)
		{
			this.rsShell.Dispose();
			this.rsShell = null;
		}
	}

	private void btnOpen_Click(object sender, EventArgs e)
	{
        using (OpenFileDialog open = new OpenFileDialog())
        {
            open.Title = Resources.PSLOpenShell;
            // The stored path is expanded for the dialog, and the chosen file is contracted again
            // before it is shown, so the box keeps the layer's contracted form.
            open.FileName = this.layerLoader.Layer.ExpandPath(this.txtConnectionString.Text);
            open.Filter = Resources.PowerShellConnection;
            
            if (open.ShowDialog(this) == DialogResult.OK)
            {
                this.txtConnectionString.Text = this.layerLoader.Layer.ContractPath(open.FileName);
            }
        }
    }

	private void btnInsertDefaultColumns_Click(object sender, EventArgs e)
	{
        // Collapsing the selection makes the template go in at the caret instead of replacing the
        // selected text.
        if (this.txtCommandText.SelectionLength > 0)
            this.txtCommandText.SelectionLength = 0;
        this.txtCommandText.SelectedText = Resources.PowerShellTemplate;
	}

	private void btnTest_Click(object sender, EventArgs e)
	{
        object data = null;
        
        try
		{
			Cursor.Current = Cursors.WaitCursor;
            // Base parameters are set on the layer before the script is built and run.
            this.layerLoader.Layer.SetBaseParameters();
            
            data = DataLoaded();
            if (data == null)
            {
                MessageBox.Show(Resources.PSLTestNoResults);
            }
            else
            {
                frmResults results = new frmResults();
                results.Data = data;
                results.ShowDialog(this);
            }
        }
		catch (Exception ex)
		{
			// Any failure, including reading the file or running the script, is reported with its
			// message instead of being thrown.
			MessageBox.Show(Resources.PSLTestError + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
    }

    private object DataLoaded()
    {
        object objGeometry = null;

        if (this.rsShell == null)
        {
            RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();
            System.Management.Automation.Runspaces.PSSnapInException warning;
            rsConfig.AddPSSnapIn(Resources.PSLPlugInOne, out warning);

            this.rsShell = RunspaceFactory.CreateRunspace(rsConfig);
            this.rsShell.Open();
        }

        using (System.Management.Automation.Runspaces.Pipeline scriptPipeline = this.rsShell.CreatePipeline())
        {
            string script = string.Empty;
            string fileName = this.layerLoader.Layer.ExpandPath(this.txtConnectionString.Text);
            if (fileName != string.Empty)
            {
                script = File.ReadAllText(fileName);
            }
            // The file's text comes first, so functions it defines exist before the command text
            // calls them. With no file path, only the substituted command text runs.
            script = script + "\r\n" + this.layerLoader.Layer.SubstitutedText(this.txtCommandText.Text);

            scriptPipeline.Commands.AddScript(script);

            System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> psObjects = scriptPipeline.Invoke();
            scriptPipeline.Stop();

            // No output gives null, which the test reports as no results; a single DataTable is
            // passed through unchanged.
            if (psObjects.Count == 0)
            {
                objGeometry = null;
            }
            else if (psObjects.Count == 1 && psObjects[0].BaseObject is DataTable)
            {
                objGeometry = (DataTable)psObjects[0].BaseObject;
            }
            else
            {
                // When the first output is a DataRow, rows are copied into a clone of its table's
                // schema and later outputs that are not rows are skipped. For example, DataRow,
                // DataRow, string gives a two-row table.
                DataRow row = psObjects[0].BaseObject as DataRow;
                if (row != null)
                {
                    DataTable table = row.Table.Clone();
                    foreach (System.Management.Automation.PSObject psObject in psObjects)
                    {
                        row = psObject.BaseObject as DataRow;
                        if (row != null)
                            table.Rows.Add(row.ItemArray);
                    }
                    objGeometry = table;
                }
                else
                {
                    // Otherwise only Geometry outputs are kept; the list can be empty but is not
                    // null, so the results form still opens.
                    ArrayList alGeometry = new ArrayList();
                    foreach (System.Management.Automation.PSObject psObject in psObjects)
                    {
                        BrireLix.Spatial.Geometry geometry = psObject.BaseObject as BrireLix.Spatial.Geometry;
                        if (geometry != null)
                            alGeometry.Add(geometry);
                    }
                    objGeometry = alGeometry;
                }
            }
        }

        return objGeometry;
    }

    #endregion

	public bool EditCommandText
	{
		set
		{
			// Unlike the tile editor, this hides or shows every child control.
			foreach (Control c in this.Controls)
				c.Visible = value;
		}
	}

	public string CommandText
	{
		get
		{
			return this.txtCommandText.Text;
		}
		set
		{
            this.txtCommandText.Text = value;
        }
    }
}
