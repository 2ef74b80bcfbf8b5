/*
 * Edits a SQL layer's connection and command text, keeping edits in the controls until Save copies
 * them onto the loader's layer. Setting Loader fills the controls from the layer. The
 * ConnectionString setter decides whether the value is a named connection the layer can resolve,
 * kept in connectionName with the connection sub-control disabled, or a literal string shown in
 * that sub-control. The query builder, geometry-column and test handlers resolve that value back
 * to a real connection string before using it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Parsers.Advanced;
using Veldevik.Syntax.Lexer;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
  partial class SqlLayerLoaderUICtl : UserControl, BrireLix.Spatial.Controls.LayerLoaders.ILayerLoaderUI
  {
    #region ILayerLoaderUI Members

    /// <summary>
    /// Save and the button handlers read _Loader.Layer directly, so they need a non-null loader.
    /// </summary>
    ILayerLoader _Loader;
    MSSQLParser scriptParser;
    /// <summary>
    /// Non-null only while the current connection value is a name the layer resolves; the
    /// ConnectionString getter then returns this name instead of the sub-control's text.
    /// </summary>
    string connectionName;

    public ILayerLoader Loader
    {
      get { return _Loader; }
      set
      {
        // Assigned before the controls are filled because the ConnectionString setter consults
        // _Loader to decide whether a value is a named connection.
        _Loader = value;
        if (_Loader == null)
        {
          // With no loader, the empty connection string takes the setter's literal branch,
          // clearing connectionName and re-enabling the sub-control.
          txtCommand.Text = "";
          ConnectionString = "";
        }
        else
        {
          ConnectionString = _Loader.Layer.ConnectionString;
          CommandText = _Loader.Layer.CommandText;
        }
      }
    }

    public bool Save()
    {
      _Loader.Layer.CommandText = txtCommand.Text;
      _Loader.Layer.ConnectionString = ConnectionString;
      // A result of -1 leaves the layer's current Dimension unchanged.
      int dim = _Loader.Layer.ColumnSpecs.GetDimension();
      if (dim != -1) _Loader.Layer.Dimension = dim;

      return true;
    }

    public bool Validate()
    {
      return true;
    }
    #endregion

    public SqlLayerLoaderUICtl(ILayerLoader loader)
    {
      InitializeComponent();
      Loader = loader;
      ucSqlConnection1.TestClicked += new EventHandler(ucSqlConnection1_TestClicked);
      ScriptEditHelpers.SetEditorMenus(txtCommand, "SQL files", "sql", null);
      AddCodeSnippets();
      scriptParser = new MSSQLParser();
      txtCommand.Lexer = scriptParser;
    }

    private void AddCodeSnippets()
    {
      ScriptEditHelpers.AddSnippet(txtCommand, "Geometry index filter", "geometry.STIntersects(Geometry::STGeomFromText('{polygon}', 4001)) = 1");
      ScriptEditHelpers.AddSnippet(txtCommand, "Use index", "with (index(geoindex))");
      ScriptEditHelpers.AddSnippet(txtCommand, "GeometryPlus index filter", " stindex in (select * from st.IndexValuesIntersecting('tablename', '{bounds}')) and st.Bounds(geometry).Intersects('{bounds}') = 1 ");
      ScriptEditHelpers.AddSnippet(txtCommand, "Binary geo index filter", "stindex in (select * from st.IndexValuesIntersecting('tablename', '{bounds}')) and st.Bounds(geometry).Intersects('{bounds}') = 1");
    }

    public string ConnectionString
    {
      get
      {
        if (connectionName != null) return connectionName;
        return ucSqlConnection1.ConnectionString;
      }
      set
      {
        // A value counts as a named connection only when a loader exists and its layer resolves
        // it; with no loader, even a resolvable name is shown as a literal string.
        if (_Loader == null || _Loader.Layer.LookupConnectionString(value) == null)
        {
          //Not found so defaults to supplied connection string
          connectionName = null;
          ucSqlConnection1.ConnectionString = value;
        }
        else
        {
          //Store the name to use at runtime
          connectionName = value;
        }
        // The sub-control is editable only for literal strings, so a named connection cannot be
        // overwritten in place.
        ucSqlConnection1.SetControlsEnabled(connectionName == null);
      }
    }

    private void cmdQueryBuilder_Click(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // A named connection is resolved through the layer; a literal string instead goes through
        // SubstitutedText before reaching the query builder.
        string connString = _Loader.Layer.LookupConnectionString(ConnectionString);
        if (connString == null)
        {
          connString = _Loader.Layer.SubstitutedText(ConnectionString);
        }
        using (frmQueryBuilder frm = new frmQueryBuilder(connString, "SqlServer"))
        {
          frm.SQL = txtCommand.Text;

          // The wait cursor is cleared before the modal dialog opens; the finally block resets it
          // again if the lookup or dialog construction threw.
          Cursor.Current = Cursors.Default;
          if (frm.ShowDialog(this) == DialogResult.OK)
          {
            // Only an OK result replaces the editor text; cancelling keeps the existing command.
            txtCommand.Text = frm.SQL;
          }
        }
      }
      catch (Exception ex)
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
        using (frmGeoColumnSpecs frm = new frmGeoColumnSpecs())
        {
          // The layer's stored values are kept so the unsaved editor text and connection can be
          // placed on the layer briefly, since the field names are read from the layer itself.
          var oldConnStr = _Loader.Layer.ConnectionString;
          var oldCommandText = _Loader.Layer.CommandText;
          try
          {
            _Loader.Layer.CommandText = txtCommand.Text;
            _Loader.Layer.ConnectionString = ConnectionString;

            frm.SetAllowedColumns(new DataSourceComputedValue(_Loader.Layer).FieldNames(true, false, false, false).Select(i => i.Item1).ToList());

            frm.SetLayers(_Loader.Layer.Engine.LayerSet);
          }
          finally
          {
 
            // Restored in finally so a failed column read leaves the layer as it was, and Save
            // stays the only path that commits the editor's values.
            _Loader.Layer.CommandText = oldCommandText;
            _Loader.Layer.ConnectionString = oldConnStr;
          }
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

    private void ucSqlConnection1_TestClicked(object sender, EventArgs e)
    {
      // Only named connections are tested by this handler; for a literal string it returns at
      // once.
      if (connectionName == null) return;
      string connectionString = _Loader.Layer.LookupConnectionString(connectionName);
      if (connectionString == null)
      {
        connectionString = _Loader.Layer.SubstitutedText(connectionName);
      }
      if (connectionString == null) return;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // Opening and disposing a connection is the whole test; any exception becomes the failure
        // message.
        using (var connection = new Microsoft.Data.SqlClient.SqlConnection(connectionString))
          connection.Open();
        MessageBox.Show("Connection successful");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Connection failed: " + ex.Message);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }

    }

    /// <summary>
    /// Write-only; shows or hides the command editor, its label and both buttons, leaving the
    /// connection sub-control visible.
    /// </summary>
    public bool EditCommandText
    {
      set
      {
        txtCommand.Visible = value;
        lblCommand.Visible = value;
        cmdQueryBuilder.Visible = value;
        cmdGeoColumns.Visible = value;

      }
    }

    public string CommandText
    {
      get
      {
        return txtCommand.Text;
      }
      set
      {
        txtCommand.Text = value;
      }
    }
  }
}
