/*
 * Edits an ILayerLoader's layer connection string and command text, the connection string being
 * either a stored name that the layer resolves by lookup or text composed from the table,
 * geometry-column and file-path fields. SetLayerLoader copies the layer's values into the controls
 * through the ConnectionString setter, which also parses them, and Save writes the controls back
 * to the layer. _connString is shared state: while it holds a looked-up name, the getter returns
 * that name and EnableControls locks the editing fields. The test, query-builder and geometry
 * buttons each resolve the current connection before using it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using Veldevik;
using Veldevik.Syntax;
using Veldevik.Syntax.Lexer;
using Veldevik.Editor;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;

/// <summary>Layer loader User Interface for loading layers from an Oracle database.</summary>
internal sealed partial class SqlLayerEditor3 : System.Windows.Forms.UserControl, ILayerLoaderUI
{
    private ILayerLoader _loader;
    /// <summary>
    /// Created after SetLayerLoader and then set as the editor's lexer, so command text loaded
    /// earlier is shown with this highlighting.
    /// </summary>
    private Veldevik.Syntax.Parsers.Advanced.MSSQLParser _syntaxParser;
    /// <summary>
    /// Non-null only when the layer's lookup recognised the value given to the ConnectionString
    /// setter; it then holds that unresolved value.
    /// </summary>
    private string _connString;

    /// <summary>Initially construct the control</summary>
    public SqlLayerEditor3(ILayerLoader loader)
    {
        // Must run before SetLayerLoader, which writes into the controls this creates.
        InitializeComponent();
        SetLayerLoader(loader);
        ScriptEditHelpers.SetEditorMenus(edtCommandText, StringTable.alp(-136155039), StringTable.alp(-136155023), null);
        AddCommaSnippet();

        _syntaxParser = new Veldevik.Syntax.Parsers.Advanced.MSSQLParser();
        edtCommandText.Lexer = _syntaxParser;
    }

    /// <summary>Get the assocated loader. This will likely be a parant to the layer
    /// that this gui Control is editing.</summary>
    public ILayerLoader GetLayerLoader() { return _loader; }

    public void SetLayerLoader(ILayerLoader loader)
    {
        _loader = loader;

        // A null loader clears both fields; the ConnectionString setter then skips the lookup and
        // checks Standard, because the text is empty.
        if (_loader == null)
        {
            edtCommandText.Text = string.Empty;
            ConnectionString = string.Empty;
            return;
        }
        // Copy the control information
        ConnectionString = _loader.Layer.ConnectionString;
        // _loader is assigned first so that the ConnectionString setter above can use it for its
        // lookup.
        CommandText = _loader.Layer.CommandText;
    }

    /// <summary>Perform the save for the Form that is hosting this control, This gives
    /// the Control a chance to tidiy up what information it has in the controls to 
    /// the Form's user input data model</summary>
    public bool Save()
    {
        _loader.Layer.CommandText = edtCommandText.Text;
        // Writes the stored lookup name if there is one, otherwise the text composed from the
        // fields.
        _loader.Layer.ConnectionString = ConnectionString;
        return true;
    }

    /// <summary>Perform Validation on the data entered in this control</summary>
    public bool Validate() { return true; }

    private void AddCommaSnippet()
    {
        ScriptEditHelpers.AddSnippet(edtCommandText, "comma separated text file", "TABLE=MyTable;FILEPATH=c:\\MyFile.txt;DELIMITER=comma;TYPE=DELIMITED;HEADER=yes");
    }

    public string ConnectionString
    {
        get
        {
            if (_connString != null) return _connString;
            // For example table "Roads", Standard unchecked, geometry "GEOM" and path "c:\data"
            // give "TABLE=Roads;FIELDGEOM=GEOM;FILEPATH=c:\data".
            return "TABLE=" + cmbTable.Text + (chkStandard.Checked ? StringTable.alp(-136156908) : ";FIELDGEOM=" + txtGeometryColumnName.Text + ";FILEPATH=" + txtFileTablePath.Text);
        }
        set
        {

            // When the lookup succeeds, the resolved text is parsed into the fields for display,
            // while the original value is what is kept.
            string tmp = _loader != null ? _loader.Layer.LookupConnectionString(value) : null;
            if (tmp != null) _connString = value; else { _connString = null; tmp = value; }
            tmp = tmp.Replace(StringTable.alp(-136165840), string.Empty);
            tmp = tmp.Replace(StringTable.alp(-136165832), string.Empty);
            var substrings = tmp.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Empty or all-whitespace text checks Standard; a later STANDARD key can still
            // override it.
            if (tmp.Trim()==string.Empty)
                chkStandard.Checked = true ;
                    else
                chkStandard.Checked = false ;

            foreach (string st in substrings)
            {
                string[] text = st.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Keys match case-insensitively and unknown keys are skipped; a value that
                // contains '=' splits into more than two parts and is ignored. Fields whose key is
                // absent keep their earlier text.
                if (text.Length == 2)
                {
                    if (string.Compare(text[0].Trim(), "TABLE", true) == 0)
                        cmbTable.Text = text[1];
                    else if (string.Compare(text[0].Trim(), "FIELDGEOM", true) == 0)
                        txtGeometryColumnName.Text = text[1];
                    else if (string.Compare(text[0].Trim(), "FILEPATH", true) == 0)
                        txtFileTablePath.Text = text[1];
                    else if (string.Compare(text[0].Trim(), "STANDARD", true) == 0)
                        chkStandard.Checked = string.Compare(text[1].Trim(), "YES", true) == 0;
                }
            }
            EnableControls();
        }
    }

    private void chkStandard_CheckedChanged(object sender, EventArgs e)
    {
        EnableControls();
    }

    private void EnableControls()
    {
        cmbTable.Enabled = _connString == null ;
        chkStandard.Enabled = _connString == null;
        // The path and geometry fields are only editable for a non-standard layout and when no
        // lookup name is in use.
        txtFileTablePath.Enabled = _connString == null && ! chkStandard.Checked;
        txtGeometryColumnName.Enabled = _connString == null && ! chkStandard.Checked;
    }

    private void btnTest_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            string cnxt = _loader.Layer.LookupConnectionString(ConnectionString);
            // Falls back to the layer's substitution when the text is not a known name; the
            // connection is opened and disposed only as a test.
            if (cnxt == null) cnxt = _loader.Layer.SubstitutedText(ConnectionString);
            using (OracleConnection cnn = new OracleConnection(cnxt))
            {
                cnn.Open();
            }
            MessageBox.Show("Succesfully Connected");
            return;
        }
        catch (System.Exception ex)
        {
            MessageBox.Show("Connection Test failed " + ex.Message + (ex.InnerException != null ? "\r\nInner: " + ex.InnerException.Message : string.Empty));
            return;
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void btnQueryBuilder_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            string cnxt = _loader.Layer.LookupConnectionString(ConnectionString);
            if (cnxt == null) cnxt = _loader.Layer.SubstitutedText(ConnectionString);
            using (frmQueryBuilder frm = new frmQueryBuilder(cnxt, "SPATIAL_DB"))
            {
                frm.SQL =edtCommandText.Text;
                // The cursor is reset before the modal dialog opens; the finally block resets it
                // again when an exception occurs.
                Cursor.Current = Cursors.Default;
                if (frm.ShowDialog(this) == DialogResult.OK)
                    edtCommandText.Text = frm.SQL;
            }

        }
        catch (System.Exception ex)
        {
            MessageBox.Show("Query Builder failed  " + ex.Message);
            return;
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }

    }

    private void btnGeometry_Click(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            using (frmGeoColumnSpecs frm = new frmGeoColumnSpecs())
            {
                string olds = _loader.Layer.ConnectionString;
                string oldc = _loader.Layer.CommandText;
                // The layer briefly takes the unsaved editor values so that
                // DataSourceComputedValue reads field names from the pending source; the inner
                // finally restores the old values even if this throws.
                _loader.Layer.CommandText = edtCommandText.Text;
                _loader.Layer.ConnectionString = ConnectionString;
                try
                {
                    DataSourceComputedValue dscv = new DataSourceComputedValue(_loader.Layer);

                    frm.SetAllowedColumns(dscv.FieldNames(true,false,false,false));
                    frm.SetLayers(_loader.Layer.Engine.LayerSet);
                }
                finally
                {
                    _loader.Layer.CommandText = oldc;
                    _loader.Layer.ConnectionString = olds;
                }
                frm.ColumnSpecs = _loader.Layer.ColumnSpecs;
                frm.ShowDialog(this);
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show("Geometry failed  " + ex.Message);
            return;
        }
        finally 
        {
            Cursor.Current = Cursors.Default;
        }

    }
    public bool EditCommandText
    {
        // Shows or hides the command editor together with its label and the two buttons that work
        // on it.
        set
        {
            edtCommandText.Visible = value;
            lblCommand.Visible = value;
            btnQueryBuilder.Visible = value;
            btnGeometry.Visible = value;
        }
    }
    public string CommandText
    {
        get { return edtCommandText.Text; }
        set {  edtCommandText.Text = value; }
    }
}
