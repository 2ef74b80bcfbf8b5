/*
 * Edits an SQL layer: a database file path that becomes the DATABASE entry of the connection
 * string, and the SQL command text in a syntax-highlighting editor with an MSSQLParser lexer.
 * SetLayerLoader loads the connection string, then the command text. Save writes both back and
 * takes Dimension from the layer's column specs. Buttons open a query builder on the resolved
 * connection string and a column specifications dialog that sees the unsaved editor text.
 */
using System;
using BrireLix.Spatial.VU;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using Veldevik.Syntax.Parsers.Advanced;
using BrireLix.Spatial.Controls;
using Veldevik.Editor;

internal sealed partial class SqlLayerEditor4 : UserControl, ILayerLoaderUI
{
    private ILayerLoader layerLoader;
    private MSSQLParser mssql;
    /// <summary>
    /// Non-null only when LookupConnectionString found the assigned value; the getter then returns
    /// it unchanged instead of rebuilding it from the path box.
    /// </summary>
    private string connectionString = null;

    public SqlLayerEditor4(ILayerLoader layerLoader)
    {
        InitializeComponent();
        SetLayerLoader(layerLoader);
        // Editor menus and the lexer are attached after SetLayerLoader, so the initial text is
        // already in the editor when the lexer is set.
        ScriptEditHelpers.SetEditorMenus(textEditor, VECode.Tool_CommandTextMenu, VECode.Tool_CommandTextSyntaxMenu, null);
        mssql = new MSSQLParser();
        textEditor.Lexer = mssql;
    }

    public ILayerLoader GetLayerLoader() { return layerLoader; }
    public void SetLayerLoader(ILayerLoader value)
    {
        layerLoader = value;
        if (layerLoader == null)
        {
            textEditor.Text = string.Empty;
            ConnectionString = string.Empty;
            return;
        }

        ConnectionString = layerLoader.Layer.ConnectionString;
        CommandText = layerLoader.Layer.CommandText;
    }

    public bool Save()
    {
        // Saves the editor text directly; GetDimension returning -1 leaves the layer's Dimension
        // as it was.
        layerLoader.Layer.CommandText = textEditor.Text;
        layerLoader.Layer.ConnectionString = ConnectionString;
        int dimension = layerLoader.Layer.ColumnSpecs.GetDimension();
        if (dimension != -1)
            layerLoader.Layer.Dimension = dimension;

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
            if (connectionString != null)
                return connectionString;
            else
                return "DATABASE=" + GetLayerLoader().Layer.ExpandPath(DatabaseName.Text);
        }
        set
        {
            // Unlike the other editors, the value is not whitespace-cleaned and the path box is
            // never disabled for a looked-up value.
            string substituted = layerLoader == null ? null : layerLoader.Layer.LookupConnectionString(value);
            if (substituted != null)
            {
                // Substituted
                connectionString = value;
            }
            else
            {
                connectionString = null;
                substituted = value;
            }
            substituted = substituted.Replace(VEConstants.REPLACE_NEW_LINE, string.Empty);
            substituted = substituted.Replace(VEConstants.REPLACE_CRLF, string.Empty);
            char[] delimeter = new char[1] { ';' };
            // Example: "Version=3;DATABASE=c:\a.db" yields DatabaseName "c:\a.db". Pieces with
            // other keys, or that split into other than two non-empty parts, are skipped. The
            // value is not trimmed, a later DATABASE piece overrides an earlier one, and with none
            // the box keeps its old text.
            foreach (string piece in substituted.Split(delimeter, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] names = piece.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                if (names.Length == 2 && string.Compare(names[0].Trim(), "DATABASE", true) == 0)
                {
                    DatabaseName.Text = names[1];
                    // A leading "{Layer." placeholder is expanded through the layer, so
                    // "{Layer.Path}\a.db" shows as the full path.
                    if (DatabaseName.Text.StartsWith("{Layer.", StringComparison.CurrentCultureIgnoreCase))
                        DatabaseName.Text = layerLoader != null ? layerLoader.Layer.ExpandPath(DatabaseName.Text) : DatabaseName.Text;
                }

            }
        }
    }

    private void SpecifyTextClicked(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;

            // A looked-up connection string is resolved for the query builder; otherwise the
            // layer's substitution is applied to the text.
            string cs = layerLoader.Layer.LookupConnectionString(ConnectionString);

            if (cs == null)
                cs = layerLoader.Layer.SubstitutedText(ConnectionString);

            using (frmQueryBuilder frmQueryBuilder = new frmQueryBuilder(cs, "Query Builder"))
            {
                frmQueryBuilder.SQL = textEditor.Text;
                // The wait cursor is cleared before the dialog opens, and the finally block clears
                // it again when an exception skips this line.
                Cursor.Current = Cursors.Default;

                if (frmQueryBuilder.ShowDialog(this) == DialogResult.OK)
                {
                    // Only OK copies the builder's SQL into the editor; the layer itself is not
                    // changed until Save.
                    textEditor.Text = frmQueryBuilder.SQL;
                }
            }
        }
        catch(Exception err)
        {
            MessageBox.Show("Execute has encountered an error: " + err.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private void SpecifyColumnSpecsClick(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;

            using (frmGeoColumnSpecs colspecsDialog = new frmGeoColumnSpecs())
            {

            // The layer is changed for a moment so the field list reflects the unsaved editor
            // text. It is put back before the dialog opens, so Cancel leaves the layer as it was.
            // The restore also runs when an exception is thrown between the two steps.
            string connectionString_save = layerLoader.Layer.ConnectionString;
            string commandText_save = layerLoader.Layer.CommandText;

            // Set command text to ensure the DataSourceComputedValue evaluates using the most current command text values
            try
            {
                layerLoader.Layer.CommandText = textEditor.Text;
                layerLoader.Layer.ConnectionString = ConnectionString;
                colspecsDialog.SetAllowedColumns(new DataSourceComputedValue(layerLoader.Layer).FieldNames(true, false, false, false));
                colspecsDialog.SetLayers(layerLoader.Layer.Engine.LayerSet);
            }
            finally
            {
                // Return command text to original vales
                layerLoader.Layer.CommandText = commandText_save;
                layerLoader.Layer.ConnectionString = connectionString_save;
            }

            // The dialog receives the layer's ColumnSpecs after the restore, and its dialog result
            // is not inspected here.
            colspecsDialog.ColumnSpecs = layerLoader.Layer.ColumnSpecs;
            colspecsDialog.ShowDialog(this);
            }
        }
        catch(Exception err)
        {
            // Errors from the lookup, the layer swap or the dialogs are reported in a message box
            // instead of propagating.
            MessageBox.Show("Execute has encountered an error: " + err.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    public bool EditCommandText
    {
        set
        {
            // Turning command text editing off leaves only the database row visible.
            textEditor.Visible = value;
            TextLabel.Visible = value;
            SpecifyText.Visible = value;
            SpecifyColumnSpecs.Visible = value;
        }
    }

    public string CommandText
    {
        get { return textEditor.Text; }
        set { textEditor.Text = value; }
    }

    private void PickDatabase_Click(object sender, EventArgs e)
    {
        // The dialog filter offers only *.db files.
        FileBrowseHandler.BrowseFile("Pick Database", "SQLite3 DB (*.db)|*.db", layerLoader.Layer, DatabaseName);
    }


}
