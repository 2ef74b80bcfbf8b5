/*
 * Edits a layer's connection string and command text through form controls and writes both back to
 * the layer on Save. SetLayerLoader sets ConnectionString before CommandText. The command text is
 * packed as table name, conversion method and optional connection text joined by " , ", and its
 * setter splits it apart again. A connection string that the layer can look up is held in a field,
 * and its resolved text is shown in a disabled box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;

internal sealed partial class FileLayerEditor2 : System.Windows.Forms.UserControl, ILayerLoaderUI
{
    private ILayerLoader layerLoader;
    /// <summary>
    /// Non-null only when the layer resolved the typed connection string through
    /// LookupConnectionString; it then holds the unresolved value that ConnectionString returns.
    /// </summary>
    private string connectionString = null;

    public FileLayerEditor2(ILayerLoader layerLoader)
    {
        InitializeComponent();
        // Item 3 is only the default: SetLayerLoader runs after it, so the method parsed from the
        // layer's command text is kept.
        ConversionMethod.SelectedIndex = 3;
        SetLayerLoader(layerLoader);
    }

    public ILayerLoader GetLayerLoader() { return layerLoader; }
    public void SetLayerLoader(ILayerLoader value)
    {
        layerLoader = value;
        // With no loader every field is cleared; ConnectionString's setter also runs with a null
        // loader, so it skips the lookup and leaves DatabaseName empty and enabled.
        if (layerLoader == null)
        {
            TableName.Text = string.Empty;
            ConnectionText.Text = string.Empty;
            ConnectionString = string.Empty;
            ConversionMethod.SelectedIndex = 0;
            return;
        }

        ConnectionString = layerLoader.Layer.ConnectionString;
        CommandText = layerLoader.Layer.CommandText;
    }

    public bool Save()
    {
        // Requires a loader. The conversion method index picks the Dimension: indexes 0 and 2 give
        // Point, 1 and 3 give Line, and any other index leaves Dimension unchanged.
        layerLoader.Layer.CommandText = CommandText;
        layerLoader.Layer.ConnectionString = ConnectionString;
        switch(ConversionMethod.SelectedIndex)
        {
            case 0: layerLoader.Layer.Dimension = (int)ShapeDimension.Point; break;
            case 1: layerLoader.Layer.Dimension = (int)ShapeDimension.Line; break;
            case 2: layerLoader.Layer.Dimension = (int)ShapeDimension.Point; break;
            case 3: layerLoader.Layer.Dimension = (int)ShapeDimension.Line; break;
        }

        return true;
    }

    public bool Validate()
    {
        // Accepts every state of the controls, so Save is never blocked here.
        return true;
    }

    public string ConnectionString
    {
        get
        {
            if (connectionString != null)
                return connectionString;
            else
                return DatabaseName.Text;
        }
        set
        {
            // The cleaned value is what gets looked up and, when nothing is found, what is shown;
            // on a lookup hit the cleaned key is stored and the cleaned lookup result is displayed
            // instead.
            string v = StringUtils.RemoveUnNeededWhiteSpace(value);
            string substituted = layerLoader == null ? null : layerLoader.Layer.LookupConnectionString(v);
            if (substituted != null)
            {
                // Substituted
                connectionString = v;
                substituted = StringUtils.RemoveUnNeededWhiteSpace(substituted);

            }
            else
            {
                connectionString = null;
                substituted = v;
            }
            DatabaseName.Text = substituted;
            ConnectionStringChanged();
        }
    }

    private void ConnectionStringChanged()
    {
        // The path box and browse button are enabled only while no looked-up connection string is
        // in effect, because the getter otherwise ignores the box text.
        DatabaseName.Enabled = connectionString == null;
        browseDatabase.Enabled = connectionString == null;
    }

    private void browseDatabase_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("Specify Database File Path and Name", layerLoader.Layer, DatabaseName);
    }

    private void browseTable_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Specify Table File Path and Layer Name", "Spatial Table(*.shapelite)|*.shapelite", layerLoader.Layer, TableName, DatabaseName);
    }
    /// <summary>
    /// Hides or shows the controls that allow for editing of the command text
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            // Turning command text editing off leaves only the database row visible.
            ConnectionText.Visible = value;
            TableName.Visible = value;
            browseTable.Visible = value;
            ConnectionStringLabel.Visible = value;
            TableNameLabel.Visible = value;
            ConversionMethodLabel.Visible = value;
            ConversionMethod.Visible = value;
        }
    }

    public string CommandText
    {
        get 
        {
            string commandText = TableName.Text;
            // Example: table "roads", selected item M and blank connection text give "roads , M";
            // non-blank connection text appends " , " and that text.
            commandText += " , " + ConversionMethod.SelectedItem.ToString(); 
            if ( ConnectionText.Text.Trim() != string.Empty )
                commandText += " , " + ConnectionText.Text;
            return commandText; 
        }
        set 
        {
            int index;
            string v = StringUtils.RemoveUnNeededWhiteSpace(value);

            TableName.Text = string.Empty;
            ConnectionText.Text = string.Empty;
            // Splits at the first character from CommaWithWhiteSpaceChars. Text before it is the
            // table name, and the rest is split once more into the method and the connection text,
            // which keeps any later separators.
            index = v.IndexOfAny(VUConstantsEx.CommaWithWhiteSpaceChars);
            if ( index >= 0 )
            {
                TableName.Text = v.Substring(0, index);
                string expression = v.Substring(index + 1);
                index = expression.IndexOfAny(VUConstantsEx.CommaWithWhiteSpaceChars);
                string method;
                if (index >= 0)

                {
                    ConnectionText.Text = expression.Substring(index + 1);
                    method = expression.Substring(0, index).Trim();
                }
                else
                {
                    method = expression.Trim();
                    ConnectionText.Text = string.Empty;
                }
 
                // Find the right location in the combo box
                for (int i = 0; i < ConversionMethod.Items.Count; ++i)
                {
                    // Matching ignores case and the first matching item is chosen. With no match
                    // the previous selection stays, which on first load is the constructor's item
                    // 3.
                    if (string.Compare(ConversionMethod.Items[i].ToString(), method, true) == 0)
                    {
                        ConversionMethod.SelectedIndex = i;
                        return;
                    }
                }
                return;
            }
            // With no separator the whole value is the table name and the first conversion method
            // is chosen.
            TableName.Text = v;
            ConnectionText.Text = string.Empty;
            ConversionMethod.SelectedIndex = 0;
        }
    }

}
