/*
 * Edits the settings of an OpenStreetMap layer, all held in its command text: a flag for using a
 * tile server, plus the server, username and password. The CommandText getter writes them as a
 * comma separated string with a leading empty field and quoted values. The setter reads that same
 * layout back through StringParser. The panel with the server and login boxes is shown only while
 * the check box is ticked. There is no connection string: the getter returns empty and the setter
 * ignores its value.
 */
using System;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using System.Text;

/// <summary>
/// This control is the user interface for editing the command text for
/// the OSM layer loader.
/// </summary>
internal sealed class OpenStreetMapsLayerLoaderControl : UserControl, ILayerLoaderUI
{
    /// <summary>
    /// The id of the connection to be defined.
    /// </summary>
    private ILayerLoader loader;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip ttControlTips;
    private System.Windows.Forms.Label labUserName;
    private System.Windows.Forms.TextBox tbUsername;
    private System.Windows.Forms.Label labPassword;
    private System.Windows.Forms.TextBox tbPassword;
    private System.Windows.Forms.Label labServer;
    private System.Windows.Forms.TextBox tbServer;
    private System.Windows.Forms.CheckBox cbNewCopyrightStyle;
    private System.Windows.Forms.Panel spUsingNon;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public OpenStreetMapsLayerLoaderControl(ILayerLoader loader)
    {
        /*
         * Initialise the control.
         */
        InitializeComponent();

        /*
         * Set the connections.
         */
        BindLayer(loader);
    }

    // Interface specification...
    public ILayerLoader GetLayer()
    {
        return loader;
    }

    // Interface specification...
    public void BindLayer(ILayerLoader loader)
    {
        this.loader = loader;

        // With no loader the boxes keep whatever they held before.
        if (loader != null)
        {
            CommandText = this.loader.Layer.CommandText;
        }
    }

    // Interface specification...
    public bool Save()
    {
        var settings = this.loader as OpenStreetMapsLayerLoader;

        this.loader.Layer.CommandText = CommandText;

        // InitSettings runs only when the loader is an OpenStreetMapsLayerLoader; any other loader
        // just receives the command text.
        if (settings != null)
        {
            settings.InitSettings();
        }

        return true;
    }

    // Interface specification...
    public bool Validate()
    {
        return true;
    }

    // Interface specification...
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

    // Interface specification...
    public bool EditCommandText
    {
        set
        {
            // Only the check box is toggled; the panel keeps following the check state.
            this.cbNewCopyrightStyle.Visible = value;
        }
    }

    // Interface specification...
    public string CommandText
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(",");
            // bool.ToString writes "True" or "False". The setter reads any value other than empty
            // or "false", in any letter case, as ticked.
            sb.Append(this.cbNewCopyrightStyle.Checked.ToString());
            sb.Append(",");

            sb.Append('"');
            // Embedded quotes are doubled. For example, server a"b, user u and password p give
            // ,True,"a""b","u","p".
            sb.Append(tbServer.Text.Replace("\"", "\"\""));
            sb.Append('"');
            sb.Append(",");
            sb.Append('"');
            sb.Append(tbUsername.Text.Replace("\"", "\"\""));
            sb.Append('"');
            sb.Append(",");
            sb.Append('"');
            sb.Append(tbPassword.Text.Replace("\"", "\"\""));
            sb.Append('"');

            return sb.ToString();
        }

        set
        {
            StringParser sp = new StringParser(value);

            // This skips the leading field, which the getter always writes empty.
            sp.PassString(',');

            string usesNewCopyrightStyle = sp.PassString(',');

            if (usesNewCopyrightStyle == null || usesNewCopyrightStyle == string.Empty || string.Compare(usesNewCopyrightStyle, "false", true) == 0)
            {
                cbNewCopyrightStyle.Checked = false;
            }
            else
            {
                cbNewCopyrightStyle.Checked = true;
            }

            // Visibility is set here as well as in the CheckedChanged handler, because assigning
            // an unchanged Checked value raises no event.
            spUsingNon.Visible = cbNewCopyrightStyle.Checked;

            string server = string.Empty;
            // Parsing stops at the first field that is not a quoted string, leaving that box and
            // the later ones as they were.
            if (!sp.PassQuotedString(ref server))
            {
                return;
            }

            tbServer.Text = server;

            sp.Pass(",");

            string username = string.Empty;
            if (!sp.PassQuotedString(ref username))
            {
                return;
            }
            tbUsername.Text = username;

            sp.Pass(",");
            string password = string.Empty;
            if (!sp.PassQuotedString(ref password))
            {
                return;
            }
            tbPassword.Text = password;
        }
    }

    private void cbNewCopyrightStyle_CheckedChanged(object sender, EventArgs e)
    {
        spUsingNon.Visible = cbNewCopyrightStyle.Checked;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the check box above a panel holding the server, username and masked
    /// password rows, with the check box's CheckedChanged handler wired up.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.ttControlTips = new System.Windows.Forms.ToolTip(this.components);
        this.labServer = new System.Windows.Forms.Label();
        this.tbServer = new System.Windows.Forms.TextBox();
        this.labUserName = new System.Windows.Forms.Label();
        this.tbUsername = new System.Windows.Forms.TextBox();
        this.tbPassword = new System.Windows.Forms.TextBox();
        this.labPassword = new System.Windows.Forms.Label();
        this.cbNewCopyrightStyle = new System.Windows.Forms.CheckBox();
        this.spUsingNon = new System.Windows.Forms.Panel();
        this.spUsingNon.SuspendLayout();
        this.SuspendLayout();
        // 
        // labServer
        // 
        this.labServer.AutoSize = true;
        this.labServer.Location = new System.Drawing.Point(5, 6);
        this.labServer.Name = "labConnectionString";
        this.labServer.Size = new System.Drawing.Size(76, 13);
        this.labServer.TabIndex = 8;
        this.labServer.Text = "Tile server:";
        // 
        // tbServer
        // 
        this.tbServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.tbServer.Location = new System.Drawing.Point(87, 3);
        this.tbServer.Name = "tbServer";
        this.tbServer.Size = new System.Drawing.Size(224, 20);
        this.tbServer.TabIndex = 9;
        // 
        // labUserName
        // 
        this.labUserName.AutoSize = true;
        this.labUserName.Location = new System.Drawing.Point(5, 33);
        this.labUserName.Name = "labUserName";
        this.labUserName.Size = new System.Drawing.Size(58, 13);
        this.labUserName.TabIndex = 10;
        this.labUserName.Text = "Username:";
        // 
        // tbUsername
        // 
        this.tbUsername.Location = new System.Drawing.Point(87, 30);
        this.tbUsername.Name = "tbUsername";
        this.tbUsername.Size = new System.Drawing.Size(103, 20);
        this.tbUsername.TabIndex = 11;
        // 
        // tbPassword
        // 
        this.tbPassword.Location = new System.Drawing.Point(87, 56);
        this.tbPassword.Name = "tbPassword";
        this.tbPassword.PasswordChar = '*';
        this.tbPassword.Size = new System.Drawing.Size(103, 20);
        this.tbPassword.TabIndex = 12;
        // 
        // labPassword
        // 
        this.labPassword.AutoSize = true;
        this.labPassword.Location = new System.Drawing.Point(5, 59);
        this.labPassword.Name = "labPassword";
        this.labPassword.Size = new System.Drawing.Size(56, 13);
        this.labPassword.TabIndex = 13;
        this.labPassword.Text = "Password:";
        // 
        // cbNewCopyrightStyle
        // 
        this.cbNewCopyrightStyle.AutoSize = true;
        this.cbNewCopyrightStyle.Location = new System.Drawing.Point(58, 36);
        this.cbNewCopyrightStyle.Name = "cbNewCopyrightStyle";
        this.cbNewCopyrightStyle.Size = new System.Drawing.Size(105, 17);
        this.cbNewCopyrightStyle.TabIndex = 14;
        this.cbNewCopyrightStyle.Text = "Use a tile server";
        this.cbNewCopyrightStyle.UseVisualStyleBackColor = true;
        this.cbNewCopyrightStyle.CheckedChanged += new System.EventHandler(this.cbNewCopyrightStyle_CheckedChanged);
        // 
        // spUsingNon
        // 
        this.spUsingNon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.spUsingNon.Controls.Add(this.tbServer);
        this.spUsingNon.Controls.Add(this.labServer);
        this.spUsingNon.Controls.Add(this.labPassword);
        this.spUsingNon.Controls.Add(this.labUserName);
        this.spUsingNon.Controls.Add(this.tbPassword);
        this.spUsingNon.Controls.Add(this.tbUsername);
        this.spUsingNon.Location = new System.Drawing.Point(6, 59);
        this.spUsingNon.Name = "spUsingNon";
        this.spUsingNon.Size = new System.Drawing.Size(314, 97);
        this.spUsingNon.TabIndex = 15;
        // 
        // OpenStreetMapsLayerLoaderControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.spUsingNon);
        this.Controls.Add(this.cbNewCopyrightStyle);
        this.Name = "OpenStreetMapsLayerLoaderControl";
        this.Size = new System.Drawing.Size(328, 162);
        this.spUsingNon.ResumeLayout(false);
        this.spUsingNon.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
