/*
 * Edits a tile-layer command text held as one comma-separated string: a tile server name, a flag,
 * then three double-quoted values for referer, agent and key. SetLoader pulls the layer's command
 * text into the controls through the CommandText setter, and Save writes the getter's result back
 * to the layer. The flag checkbox also decides whether the panel holding the three quoted fields
 * is visible.
 */
#region Using Directives


using System;
using System.Text;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

#endregion

internal sealed partial class LayerCommandTextEditor : UserControl, ILayerLoaderUI
{
    private ILayerLoader layerLoader;

    public LayerCommandTextEditor(ILayerLoader layerLoader)
	{
        this.InitializeComponent();

		this.SetLoader(layerLoader);
        // The combo keeps its default free-text style, so a loaded server name shows even when it
        // is not one of these listed items.
        this.cboTileServer.Items.AddRange(new object[] { Resources.AmsterdamOpenTopoMap, Resources.MTBMap, Resources.OpenStreetMap, Resources.OpenSeaMap, Resources.OpenAerialMap });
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
            this.cboTileServer.Text = string.Empty;
        }
        else
        {
            this.CommandText = this.layerLoader.Layer.CommandText;
        }
    }



	public bool Save()
	{
		this.layerLoader.Layer.CommandText = this.CommandText;
        // InitSettings is called only after the new text is stored on the layer, so that call
        // works from the edited value.
        if(this.layerLoader is WebTileLayerLoader)
			((WebTileLayerLoader)this.layerLoader).InitSettings();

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
			return string.Empty;
		}
		set
		{
		}
	}

	/// <summary>
	/// Only the server row and the checkbox are hidden; the panel's visibility stays tied to the
	/// checkbox.
	/// </summary>
	public bool EditCommandText
	{
		set
		{
			this.lblText.Visible = value;
            this.cboTileServer.Visible = value;
            this.chkTransparent.Visible = value;
        }
	}

	/// <summary>
	/// For example, server X, box checked, referer a\b, and empty agent and key give
	/// X,True,"a\\b","","". Backslashes inside the quoted fields are doubled.
	/// </summary>
	public string CommandText
	{
		get
		{
            StringBuilder cT = new StringBuilder();

            cT.Append(this.cboTileServer.Text);
            cT.Append(',');
            cT.Append(this.chkTransparent.Checked.ToString());
            cT.Append(',');
            cT.Append('"');
            cT.Append(this.txtReferer.Text.Replace(@"\", @"\\"));
            cT.Append('"');
            cT.Append(',');
            cT.Append('"');
            cT.Append(this.txtUserAgent.Text.Replace(@"\", @"\\"));
            cT.Append('"');
            cT.Append(',');
            cT.Append('"');
            cT.Append(this.txtKey.Text.Replace(@"\", @"\\"));
            cT.Append('"');

            return cT.ToString();
        }
		set
		{
            StringParser parser = new StringParser(value);
            this.cboTileServer.Text = parser.PassString(',');
            string strTransparent = parser.PassString(',');
            // bool.ToString writes "True", so the comparison ignores case; anything else,
            // including a missing field, leaves the box unchecked.
            if (strTransparent == null || strTransparent == string.Empty || string.Compare(strTransparent, "true", true) != 0)
                this.chkTransparent.Checked = false;
            else
                this.chkTransparent.Checked = true;
            // The panel is set here as well because assigning Checked its current value raises no
            // CheckedChanged event.
            this.pnlWMTS.Visible = this.chkTransparent.Checked;
            string val = string.Empty;
            // If a quoted field cannot be read, the setter stops, and the later text boxes keep
            // whatever they held before.
            if (!parser.PassQuotedString(ref val))
                return;
            this.txtReferer.Text = val;
            parser.Pass(",");
            string ua = string.Empty;
            if (!parser.PassQuotedString(ref ua))
                return;
            this.txtUserAgent.Text = ua;
            parser.Pass(",");
            string key = string.Empty;
            if (!parser.PassQuotedString(ref key))
                return;
            this.txtKey.Text = key;
        }
    }

    private void chkTransparent_CheckedChanged(object sender, EventArgs e)
    {
        this.pnlWMTS.Visible = this.chkTransparent.Checked;
    }

    #endregion
}
