/*
 * Edits the settings of an online imagery layer: a scenery style plus an optional proxy address,
 * user name and password. All of this state round-trips through the layer's command text. The
 * CommandText getter builds that text from the controls, and the setter parses it back into them.
 * Setting Loader fills the controls from the layer. Save writes the text back and, for the
 * matching loader type, pushes the chosen scenery into the loader before asking it to
 * reinitialise. The connection string is not used.
 */
using ColorMine.ColorSpaces;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    internal class GoogleLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private BrireLix.Spatial.VU.ILayerLoader _Loader;

        private IContainer components;
        private ToolTip ttMain;
        private Label lblType;
        private ComboBox cbScenery;
        private Label label1;
        private TextBox txtProxy;
        private Label label2;
        private TextBox txtUsername;
        private TextBox txtPassword;
        private Label label3;
        private CheckBox chkProxy;
        private Panel pnlProxy;

        public BrireLix.Spatial.VU.ILayerLoader Loader
        {
            get
            {
                return _Loader;
            }
            set
            {
                _Loader = value;
                // With no loader there is no command text to parse, so the scenery falls back to
                // the second item, Satellite.
                if (_Loader == null)
                {
                    cbScenery.SelectedIndex = 1;
                    return;
                }
                CommandText = _Loader.Layer.CommandText;
            }
        }

        public bool Save()
        {
            // The command text is stored first, so the layer keeps the proxy settings even when
            // the loader is not the GoogleLayerLoader type.
            _Loader.Layer.CommandText = this.CommandText;
            Spatial.LayerLoaders.GoogleLayerLoader loader = _Loader as Spatial.LayerLoaders.GoogleLayerLoader;
            if (loader != null)
            {
                // The cast turns the item position into a SceneryType value, so the combo items
                // Roads, Satellite, Roads only and Satellite only must stay in the enum's order.
                loader.Scenery = (Spatial.LayerLoaders.GoogleLayerLoader.SceneryType)cbScenery.SelectedIndex;
                loader.InitSettings();
            }
            return true;
        }

        public bool Validate()
        {
            return true;
        }

        public GoogleLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
        {
            InitializeComponent();
            Loader = loader;
        }

        /// <summary>
        /// Always returns an empty string and ignores assignments; all settings live in
        /// CommandText.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return "";
            }
            set
            {
                // We don't do nuthin!
            }
        }


        /// <summary>
        /// Only the scenery label, combo and proxy check box are hidden; the proxy panel keeps
        /// following the check box state.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                lblType.Visible = value;
                cbScenery.Visible = value;
                chkProxy.Visible = value;
            }
        }

        public string CommandText
        {
            get
            {
                // Builds five comma-separated fields: the scenery label, the proxy flag, then the
                // quoted address, user name and password with inner quotes escaped as
                // backslash-quote, e.g. Satellite,True,"host:8080","u","".
                StringBuilder sb = new StringBuilder();
                sb.Append(cbScenery.SelectedItem.ToString());
                sb.Append(",");
                sb.Append(this.chkProxy.Checked.ToString());
                sb.Append(",");
                sb.Append("\"");
                sb.Append(this.txtProxy.Text.Replace("\"", "\\\""));
                sb.Append("\"");
                sb.Append(",");
                sb.Append("\"");
                sb.Append(this.txtUsername.Text.Replace("\"", "\\\""));
                sb.Append("\"");
                sb.Append(",");
                sb.Append("\"");
                sb.Append(this.txtPassword.Text.Replace("\"", "\\\""));
                sb.Append("\"");
                return sb.ToString();
            }
            set
            {
                StringParser sp = new StringParser(value);
                string scnName = sp.PassString(',');
                // An empty or missing name selects Roads, and any name not matched (ignoring case)
                // lands on the last item, so Satellite only is reached through this fallback.
                if (scnName == null || scnName == "" || String.Compare(scnName, "roads", true) == 0)
                    cbScenery.SelectedIndex = 0;
                else if (String.Compare(scnName, "satellite", true) == 0)
                    cbScenery.SelectedIndex = 1;
                else if (String.Compare(scnName, "roads only", true) == 0)
                    cbScenery.SelectedIndex = 2;
                else
                    cbScenery.SelectedIndex = 3;
                string proxy = sp.PassString(',');
                // Only a field equal to true, ignoring case, checks the box, which matches the
                // True that bool.ToString writes in the getter.
                if (proxy == null || proxy == "" || string.Compare(proxy, "true", true) != 0)
                    chkProxy.Checked = false;
                else
                    chkProxy.Checked = true;
                pnlProxy.Visible = chkProxy.Checked;
                // Proxy address
                string str = "";
                // Each quoted field is optional: parsing stops at the first one missing, leaving
                // that text box and the ones after it unchanged.
                if (!sp.PassQuotedString(ref str))
                    return;
                this.txtProxy.Text = str;
                sp.Pass(",");
                // User name
                str = "";
                if (!sp.PassQuotedString(ref str))
                    return;
                this.txtUsername.Text = str;
                sp.Pass(",");
                // password
                str = "";
                if (!sp.PassQuotedString(ref str))
                    return;
                this.txtPassword.Text = str;

            }
        }

        /// <summary>
        /// Shows the address and credential fields only while the proxy is in use.
        /// </summary>
        private void chkProxy_CheckedChanged(object sender, EventArgs e)
        {
            pnlProxy.Visible = chkProxy.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.ttMain = new ToolTip(this.components);
            this.lblType = new Label();
            this.cbScenery = new ComboBox();
            this.label1 = new Label();
            this.txtProxy = new TextBox();
            this.label2 = new Label();
            this.txtUsername = new TextBox();
            this.txtPassword = new TextBox();
            this.label3 = new Label();
            this.chkProxy = new CheckBox();
            this.pnlProxy = new Panel();
            this.pnlProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(6, 17);
            this.lblType.Margin = new Padding(6, 0, 6, 0);
            this.lblType.Name = "lblType";
            this.lblType.Size = new Size(97, 25);
            this.lblType.TabIndex = 6;
            this.lblType.Text = "Scenery:";
            // 
            // cbScenery
            // 
            this.cbScenery.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbScenery.FormattingEnabled = true;
            this.cbScenery.Items.AddRange(new object[] {
            "Roads",
            "Satellite",
            "Roads only",
            "Satellite only"});
            this.cbScenery.Location = new Point(116, 12);
            this.cbScenery.Margin = new Padding(6);
            this.cbScenery.Name = "cbScenery";
            this.cbScenery.Size = new Size(272, 33);
            this.cbScenery.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 12);
            this.label1.Margin = new Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(156, 25);
            this.label1.TabIndex = 8;
            this.label1.Text = "Proxy address:";
            // 
            // txtProxy
            // 
            this.txtProxy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProxy.Location = new Point(174, 6);
            this.txtProxy.Margin = new Padding(6);
            this.txtProxy.Name = "txtProxy";
            this.txtProxy.Size = new Size(444, 31);
            this.txtProxy.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 63);
            this.label2.Margin = new Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(116, 25);
            this.label2.TabIndex = 10;
            this.label2.Text = "Username:";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new Point(174, 58);
            this.txtUsername.Margin = new Padding(6);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new Size(202, 31);
            this.txtUsername.TabIndex = 11;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(174, 108);
            this.txtPassword.Margin = new Padding(6);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(202, 31);
            this.txtPassword.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 113);
            this.label3.Margin = new Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(112, 25);
            this.label3.TabIndex = 13;
            this.label3.Text = "Password:";
            // 
            // chkProxy
            // 
            this.chkProxy.AutoSize = true;
            this.chkProxy.Location = new Point(116, 69);
            this.chkProxy.Margin = new Padding(6);
            this.chkProxy.Name = "chkProxy";
            this.chkProxy.Size = new Size(207, 29);
            this.chkProxy.TabIndex = 14;
            this.chkProxy.Text = "Use proxy server";
            this.chkProxy.UseVisualStyleBackColor = true;
            this.chkProxy.CheckedChanged += new EventHandler(this.chkProxy_CheckedChanged);
            // 
            // pnlProxy
            // 
            this.pnlProxy.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlProxy.Controls.Add(this.txtProxy);
            this.pnlProxy.Controls.Add(this.label1);
            this.pnlProxy.Controls.Add(this.label3);
            this.pnlProxy.Controls.Add(this.label2);
            this.pnlProxy.Controls.Add(this.txtPassword);
            this.pnlProxy.Controls.Add(this.txtUsername);
            this.pnlProxy.Location = new Point(12, 113);
            this.pnlProxy.Margin = new Padding(6);
            this.pnlProxy.Name = "pnlProxy";
            this.pnlProxy.Size = new Size(628, 187);
            this.pnlProxy.TabIndex = 15;
            // 
            // GoogleLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlProxy);
            this.Controls.Add(this.chkProxy);
            this.Controls.Add(this.cbScenery);
            this.Controls.Add(this.lblType);
            this.Margin = new Padding(6);
            this.Name = "GoogleLayerLoaderUICtl";
            this.Size = new Size(656, 312);
            this.pnlProxy.ResumeLayout(false);
            this.pnlProxy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
