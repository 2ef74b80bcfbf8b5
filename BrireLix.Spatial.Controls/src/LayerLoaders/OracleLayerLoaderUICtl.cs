/*
 * Edits an Oracle layer's connection and SQL command for the layer loader it is given. Setting
 * Loader copies the layer's connection string and command into the controls, and Save copies them
 * back. The ConnectionString setter accepts either a raw "key=value;" string or a name the layer
 * can resolve. When it gets a name, it remembers the name, fills the fields from the resolved
 * string and disables them. Test and Query Builder resolve the current value the same way before
 * connecting, while Geometry Extraction briefly puts the unsaved text onto the layer to read its
 * field names.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

using DevExpress.Data;
using DevExpress.Data.Filtering;

using Oracle.ManagedDataAccess.Client;
using Veldevik.Syntax.Parsers.Advanced;
using Veldevik.Syntax.Parsers;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    partial class OracleLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        BrireLix.Spatial.VU.ILayerLoader _Loader;
        MSSQLParser scriptParser;
        /// <summary>
        /// Non-null only when the last value given to the ConnectionString setter resolved through
        /// the layer. While set, the getter returns this name and EnableControls locks the
        /// connection fields.
        /// </summary>
        string connectionName;

        public OracleLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the Loader setter writes into the text box,
            // combo and check box.
            Loader = loader;
            ScriptEditHelpers.SetEditorMenus(txtCommand, "SQL files", "sql", null);

            AddCodeSnippets();

            scriptParser = new Veldevik.Syntax.Parsers.Advanced.MSSQLParser();
            txtCommand.Lexer = scriptParser;
        }

        void AddCodeSnippets()
        {
            // The {rectanglecoords} token is inserted as literal text, and nothing in this control
            // replaces it.
            ScriptEditHelpers.AddSnippet(txtCommand, "2D Geometry filter", "SDO_RELATE(GEOMETRY, mdsys.sdo_geometry(2003,NULL,NULL,mdsys.sdo_elem_info_array(1,1003,3),mdsys.sdo_ordinate_array({rectanglecoords})),'mask=ANYINTERACT querytype=WINDOW') = 'TRUE'");
        }

        public string ConnectionString
        {
            get
            {
                // Returning the name keeps Save storing the reference rather than the resolved
                // string with its password.
                if (connectionName != null)
                    return connectionName;

                // Example: database "Server/orcl", unchecked, user "u", password "p" gives "data
                // source=Server/orcl;user id=u;Password=p". Values are not escaped, so a ';' typed
                // in a field is written out as is.
                return "data source=" + cbDatabase.Text + (chkIntegrated.Checked ? ";integrated security=true" : ";user id=" + txtUsername.Text + ";Password=" + txtPassword.Text); 
            }
            set
            {
                // With no loader, or when the lookup yields null, the value is parsed as a raw
                // connection string.
                var conn = _Loader != null ? _Loader.Layer.LookupConnectionString(value) : null;
                if (conn != null)
                {
                    connectionName = value;
                }
                else
                {
                    connectionName = null;
                    conn = value;
                }

                conn = conn.Replace("\r", "");
                conn = conn.Replace("\n", "");
                string[] items = conn.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // An empty string selects integrated security. Otherwise the box is cleared, and a
                // later "integrated security=true" item can set it again.
                if (conn.Trim() == "")
                    chkIntegrated.Checked = true;
                else
                    chkIntegrated.Checked = false;

                foreach (string item in items)
                {
                    // Only pairs that split into exactly two parts are used. "password=a=b" gives
                    // three parts and is skipped, and fields with no matching item keep their
                    // previous text.
                    string[] elements = item.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (elements.Length == 2)
                    {
                        // Keys are trimmed and compared case-insensitively, but values are stored
                        // untrimmed.
                        if(string.Compare(elements[0].Trim(), "data source", true) == 0)
                            cbDatabase.Text = elements[1];
                        else if (string.Compare(elements[0].Trim(), "user id", true) == 0)
                            txtUsername.Text = elements[1];
                        else if (string.Compare(elements[0].Trim(), "password", true) == 0)
                            txtPassword.Text = elements[1];
                        else if (string.Compare(elements[0].Trim(), "integrated security", true) == 0)
                            chkIntegrated.Checked = string.Compare(elements[1].Trim(), "true", true) == 0;
                    }
                }
                // Needed because neither a change of connectionName nor setting Checked to its
                // current value raises CheckedChanged.
                EnableControls();
            }
        }

        private void chkIntegrated_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        void EnableControls()
        {
            cbDatabase.Enabled = connectionName == null;
            chkIntegrated.Enabled = connectionName == null;
            // User ID and password stay disabled under integrated security as well as for a named
            // connection.
            txtPassword.Enabled = (connectionName == null) && !chkIntegrated.Checked;
            txtUsername.Enabled = (connectionName == null) && !chkIntegrated.Checked;
        }

        private void cmdTest_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // A named connection is resolved first, and otherwise the layer's substitution is
                // applied to the raw string. The connection is opened and disposed at once, only
                // to prove it works.
                var connStr = _Loader.Layer.LookupConnectionString(ConnectionString );
                if (connStr == null)
                {
                    connStr = _Loader.Layer.SubstitutedText(ConnectionString);
                }
                using (OracleConnection conn = new OracleConnection(connStr ))
                {
                    conn.Open();
                }
                MessageBox.Show("Connection successful");
            }
            catch (Exception ex)
            {
                // The inner exception's message is added on a new line when there is one.
                MessageBox.Show("Connection failed: " + ex.Message + (ex.InnerException != null ? "\r\n" + ex.InnerException.Message : ""));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public BrireLix.Spatial.VU.ILayerLoader Loader
        {
            get { return _Loader; }

            set
            {
                _Loader = value;
                // Clearing the connection string also checks integrated security, through the
                // empty-string rule in the setter.
                if (_Loader == null)
                {
                    txtCommand.Text = "";
                    this.ConnectionString = "";
                }
                else
                {
                    this.ConnectionString = _Loader.Layer.ConnectionString;
                    this.CommandText = _Loader.Layer.CommandText;

                }
            }
        }

        /// <summary>
        /// Stores the getter's value, which is the name for a named connection. It needs a non-null
        /// Loader and returns true in every case, as does Validate.
        /// </summary>
        public bool Save()
        {
            _Loader.Layer.CommandText = txtCommand.Text;
            _Loader.Layer.ConnectionString = ConnectionString;
            return true;
        }

        public bool Validate()
        {
            return true;
        }

        private void cmdQueryBuilder_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var connStr = _Loader.Layer.LookupConnectionString(ConnectionString);
                if (connStr == null)
                {
                    connStr = _Loader.Layer.SubstitutedText(ConnectionString);
                }
                using (frmQueryBuilder frm = new frmQueryBuilder(connStr, "Oracle"))
                {
                    frm.SQL = txtCommand.Text;

                    // The wait cursor is dropped before the modal dialog opens, and only an OK
                    // result copies its SQL back into the editor.
                    Cursor.Current = Cursors.Default;
                    if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        txtCommand.Text = frm.SQL;
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Unable to view in designer: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmdGeoColumns_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                using (var frm = new frmGeoColumnSpecs())
                {
                    // The layer's saved values are kept so that the unsaved edits can be applied
                    // just while the field names are read. The finally block restores them even
                    // when reading fails, so closing the dialog leaves the layer's command and
                    // connection unchanged.
                    var conn = _Loader.Layer.ConnectionString;
                    var comm = _Loader.Layer.CommandText;
                    _Loader.Layer.CommandText = this.CommandText ;
                    _Loader.Layer.ConnectionString = ConnectionString;
                    try
                    {
                        frm.SetAllowedColumns(
                            new DataSourceComputedValue(_Loader.Layer)
                                .FieldNames(true, false, false, false)
                                .Select(c => c.Item1).ToList());

                        frm.SetLayers(_Loader.Layer.Engine.LayerSet);
                    }
                    finally
                    {
                        _Loader.Layer.CommandText = comm;
                        _Loader.Layer.ConnectionString = conn;
                    }
                    // Set after the restore, so the dialog receives the layer's own ColumnSpecs.
                    frm.ColumnSpecs = _Loader.Layer.ColumnSpecs;

                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to read columns: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Write-only. It shows or hides the command editor and its two buttons, and the connection
        /// fields are left visible.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                txtCommand.Visible =  value;
                lblCommand.Visible = value;
                cmdQueryBuilder.Visible = value;
                cmdGeoColumns.Visible = value;
            }
        }

        public string CommandText
        {
            get { return txtCommand.Text; }

            set
            {
                txtCommand.Text = value;
            }
        }

        private void cmdSnippets_Click(object sender, EventArgs e)
        {
        }

    }
}
