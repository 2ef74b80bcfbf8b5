/*
 * Lets the user choose where a layer is saved in SQL Server: login, server, database, table and
 * geometry type. The ConnectionString setter parses a connection string into the boxes, and the
 * getter rebuilds one from them. Each login, server or database edit writes the rebuilt string
 * straight to the loader's UISaveConnectionString, and each table-name edit writes
 * UISaveCommandText. The server, database and table lists are filled through SMO on drop-down. A
 * server or database edit sets flags so the next drop-down of each dependent list queries again.
 */
using Microsoft.SqlServer.Management.Smo;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

internal sealed partial class SqlLayerSaveEditor : ILayerLoaderSaveUI
{
    public SqlLayerSaveEditor(ILayerLoader layerLoader)
    {
        InitializeComponent();
        SetLayerLoader(layerLoader);
    }

    public ILayerLoader GetLayerLoader()
    {
        return _layerLoader;
    }

    /// <summary>
    /// With a null loader the ConnectionString setter skips the stored-name lookup and the change
    /// handlers skip writing back, so the null path only clears the boxes.
    /// </summary>
    public void SetLayerLoader(ILayerLoader layerLoader)
    {
        _layerLoader = layerLoader;
        if (_layerLoader == null)
        {
            ConnectionString = string.Empty;
            return;
        }

        // Assigning the boxes raises their change handlers, so the loader's saved connection
        // string may be rewritten several times during parsing.
        ConnectionString = _layerLoader.UISaveConnectionString;
        CommandText = _layerLoader.UISaveCommandText;
        // The enum value is used as a list position, so cbGeoType's items must stay in the order
        // of SqlLayerLoader.SaveGeoType. The loader must also be a SqlLayerLoader.
        cbGeoType.SelectedIndex = (int)(_layerLoader as SqlLayerLoader).SaveType;
    }

    /// <summary>
    /// Pushes the same two values the change handlers already keep current, and always reports
    /// success.
    /// </summary>
    public bool ApplyChanges()
    {
        // Rest done when updated
        _layerLoader.UISaveCommandText = comboBoxTableName.Text;
        _layerLoader.UISaveConnectionString = ConnectionString;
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
            if (_baseConnectionString != null)
                return _baseConnectionString;

            // Example: server "srv1", database "gis" and Windows login checked give
            // "server=srv1;Database=gis;Integrated Security=SSPI". Unchecked, with user "u" and
            // password "p", the end becomes ";User Id=u;Password=p".
            return "server=" + tbServers.Text + ";Database=" + tbDatabases.Text
                + (cbUseWindowsIdentification.Checked 
                    ? ";Integrated Security=SSPI" 
                    : ";User Id=" + tbUserId.Text + ";Password=" + tbPassword.Text);
        }

        set
        {
            string[] split;
            // If the layer resolves the value, the raw value is kept and returned by the getter,
            // while the boxes show the parsed resolved string.
            string connectionString = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(value) : null;
            if (connectionString != null)
            {
                _baseConnectionString = value;
            }
            else
            {
                _baseConnectionString = null;
                connectionString = value;
            }

            // Renaming the "data source" key turns "Data Source=srv1" into "server=srv1", so either
            // key fills the server box.
            connectionString = connectionString.Replace("data source", "server");
            connectionString = connectionString.Replace("Data Source", "server");
            // Empty entries are dropped, so a trailing or doubled semicolon adds nothing.
            string[] args = connectionString.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            tbDatabases.Text = string.Empty;
            tbUserId.Text = string.Empty;
            tbPassword.Text = string.Empty;
            // An empty string defaults to Windows login. Any other string starts unchecked, and
            // only an explicit integrated security pair checks the box.
            if (connectionString.Trim() == string.Empty)
            { 
                tbServers.Text = string.Empty;
                cbUseWindowsIdentification.Checked = true;
            }
            else
            {
                tbServers.Text = string.Empty;
                cbUseWindowsIdentification.Checked = false;
            }

            foreach (string arg in args)
            {
                // Only pieces that split into exactly two parts count, so "Password=" or a value
                // that holds another '=' is skipped. Keys are trimmed and compared without case;
                // values are kept untrimmed.
                split = arg.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (split.Length == 2)
                {
                    if (string.Compare(split[0].Trim(), "server", true) == 0)
                    {
                        tbServers.Text = split[1];
                    }
                    else if (string.Compare(split[0].Trim(), "database", true) == 0)
                    {
                        tbDatabases.Text = split[1];
                    }
                    else if (string.Compare(split[0].Trim(), "user id", true) == 0)
                    {
                        tbUserId.Text = split[1];
                    }
                    else if (string.Compare(split[0].Trim(), "database name", true) == 0)
                    {
                        tbDatabases.Text = split[1];
                    }
                    else if (string.Compare(split[0].Trim(), "password", true) == 0)
                    {
                        tbPassword.Text = split[1];
                    }
                    else if (string.Compare(split[0].Trim(), "integrated security", true) == 0)
                    {
                        // Only "sspi" checks the box. Example: "Integrated Security=true" leaves
                        // it unchecked.
                        cbUseWindowsIdentification.Checked = string.Compare(split[1].Trim(), "sspi", true) == 0;
                    }
                }
            }
            Enable();
        }
    }

    #region change handlers

    private void cbUseWindowsIdentification_CheckedChanged(object sender, EventArgs e)
    {
        Enable();
        if (_layerLoader != null)
            _layerLoader.UISaveConnectionString = ConnectionString;
    }

    /// <summary>
    /// A resolved value locks every connection field. Otherwise login and password are editable
    /// only without Windows login.
    /// </summary>
    private void Enable()
    {
        tbServers.Enabled = _baseConnectionString == null;
        tbDatabases.Enabled = _baseConnectionString == null;
        cbUseWindowsIdentification.Enabled = _baseConnectionString == null;
        tbPassword.Enabled = _baseConnectionString == null && !cbUseWindowsIdentification.Checked;
        tbUserId.Enabled = _baseConnectionString == null && !cbUseWindowsIdentification.Checked;
    }
    
    private void tbDatabases_DropDown(object sender, EventArgs e)
    {
        if (_fillDatabases)
        {
            // The flag is cleared before querying, so a failed query isn't retried until the
            // server text changes again. Errors are ignored, and whatever was added so far stays
            // in the list.
            _fillDatabases = false;
            tbDatabases.Items.Clear();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Server server = new Server(tbServers.Text);
                foreach (Database d in server.Databases)
                {
                    tbDatabases.Items.Add(d.Name);
                }
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }

    private void comboBoxTableName_DropDown(object sender, EventArgs e)
    {
        if (_fillTables)
        {
            _fillTables = false;
            comboBoxTableName.Items.Clear();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Server server = new Server(tbServers.Text);
                // The indexer returns null for an unknown database name, which leaves the list
                // empty. Entries look like "dbo.parcels".
                Database database = server.Databases[tbDatabases.Text];
                if (database != null)
                    foreach (Table t in database.Tables)
                    {
                        comboBoxTableName.Items.Add(t.Schema + "." + t.Name);
                    }

            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }

    private void tbServers_TextChanged(object sender, EventArgs e)
    {
        // A new server invalidates both the database list and the table list.
        _fillDatabases = true;
        _fillTables = true;
        if (_layerLoader != null)
            _layerLoader.UISaveConnectionString = ConnectionString;
    }

    private void tbDatabases_TextChanged(object sender, EventArgs e)
    {
        // A new database invalidates only the table list.
        _fillTables = true;
        if (_layerLoader != null)
            _layerLoader.UISaveConnectionString = ConnectionString;
    }

    private void btnTestConnection_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // Tries the layer's lookup of the current value first and falls back to the rebuilt
            // string itself.
            string connectionString = _layerLoader.Layer.LookupConnectionString(ConnectionString);
            if (connectionString == null)
                connectionString = ConnectionString;

            // The connection is disposed even when Open throws; any error from lookup or Open ends
            // in the failure message box.
            SqlConnection connection = new SqlConnection(connectionString);
            try
            {
                connection.Open();
            }
            finally
            {
                connection.Dispose();
            }

            MessageBox.Show("Connection OK");
        }
        catch (Exception ex)
        {
            MessageBox.Show("Failed to connect with error: " + ex.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void tbServers_DropDown(object sender, EventArgs e)
    {
        // The list is filled only while empty. Enumeration runs before the blank first entry is
        // added, so a failed enumeration leaves the list empty and the next drop-down tries again.
        if (tbServers.Items.Count == 0)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Data.DataTable servers = SmoApplication.EnumAvailableSqlServers(false);
                tbServers.Items.Add(string.Empty);
                foreach (System.Data.DataRow server in servers.Rows)
                {
                    tbServers.Items.Add(server["ServerName"].ToString());
                }
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }

    /// <summary>
    /// The table name doubles as the command text.
    /// </summary>
    public string CommandText
    {
        get
        { 
            return comboBoxTableName.Text;
        }

        set
        {
            comboBoxTableName.Text = value;
        }
    }

    private void comboBoxTableName_TextChanged(object sender, EventArgs e)
    {
        // Each edit of the table name goes straight to the loader.
        _layerLoader.UISaveCommandText = CommandText;
    }

    private void tbUserId_TextChanged(object sender, EventArgs e)
    {
        if (_layerLoader != null)
            _layerLoader.UISaveConnectionString = ConnectionString;
    }

    private void tbPassword_TextChanged(object sender, EventArgs e)
    {
        if (_layerLoader != null)
            _layerLoader.UISaveConnectionString = ConnectionString;
    }

    #endregion

    /// <summary>
    /// The reverse of the mapping in SetLayerLoader: the list position becomes the SaveGeoType
    /// value.
    /// </summary>
    private void cbGeoType_SelectedIndexChanged(object sender, EventArgs e)
    {
        (_layerLoader as SqlLayerLoader).SaveType = (SqlLayerLoader.SaveGeoType)cbGeoType.SelectedIndex;
    }

}
