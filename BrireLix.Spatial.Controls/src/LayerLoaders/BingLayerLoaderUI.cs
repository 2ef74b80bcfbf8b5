/*
 * Edits a Bing map layer loader through a scenery drop-down, a logo check box and three text
 * fields that are shown in a panel only while the check box is ticked. SetLayerLoader fills the
 * controls by parsing the layer's CommandText. Save writes the same controls back as one
 * comma-separated string and, when the loader is a BingLayerLoader, also sets its scenery and
 * calls InitSettings. The CommandText getter and setter mirror each other, so any change to field
 * order or quoting must be made in both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.LayerLoaders;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    internal sealed class BingLayerLoaderUI : System.Windows.Forms.UserControl, ILayerLoaderUI
    {
        #region Private Class Members
        private IContainer components;

        /// <summary>
        /// Loader being edited; it may be null, and then only the scenery choice is changed from
        /// the designer defaults.
        /// </summary>
        private ILayerLoader agsLayerLoader = null;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblScenery;
        /// <summary>
        /// Item order matters: the CommandText setter picks index 0 or 1 by name, and Save casts
        /// the index straight to BingLayerLoader.SceneryType.
        /// </summary>
        private System.Windows.Forms.ComboBox cbSchenery;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox BingAppIDText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox BingWorkSpaceIDText;
        private System.Windows.Forms.TextBox BingWorkSpaceText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbBingLogos;
        private System.Windows.Forms.Panel panel1;
        #endregion

        /// <summary>
        /// InitializeComponent must run first because SetLayerLoader writes to the controls it
        /// creates.
        /// </summary>
        public BingLayerLoaderUI(ILayerLoader agsLayerLoader)
        {
            InitializeComponent();

            //Set the layer being edited
            this.SetLayerLoader(agsLayerLoader);
        }

        #region Public Properties
        public ILayerLoader GetLayerLoader()
        {
            return this.agsLayerLoader;
        }

        public void SetLayerLoader(ILayerLoader agsLayerLoader)
        {
            this.agsLayerLoader = agsLayerLoader;

            // With no loader, index 1 (the "Road" item) is selected and the other controls stay as
            // designed.
            if (this.agsLayerLoader == null)
            {
                this.cbSchenery.SelectedIndex = 1;
                return;
            }

            // The CommandText setter does the parsing and fills every control it can read.
            this.CommandText = this.agsLayerLoader.Layer.CommandText;
        }

        /// <summary>
        /// Always reports success; the layer's CommandText is rebuilt from the controls even when
        /// the loader is not a BingLayerLoader.
        /// </summary>
        public bool Save()
        {
            //Write new values
            this.agsLayerLoader.Layer.CommandText = this.CommandText;

            //Try and cast and set the scenery
            BingLayerLoader layerLoader = this.agsLayerLoader as BingLayerLoader;
            if (layerLoader != null)
            {
                // Index 0 or 1 becomes the enum value with the same number, so the enum order has
                // to match the drop-down items.
                layerLoader.Scenery = (BingLayerLoader.SceneryType)cbSchenery.SelectedIndex;
                layerLoader.InitSettings();
            }

            return true;
        }

        public bool Validate()
        {
            return true;
        }

        #endregion

        #region ILayerLoaderUI Members

        /// <summary>
        /// This loader keeps all of its settings in CommandText, so the connection string is always
        /// empty and assignments are ignored.
        /// </summary>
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
        /// Write-only; it hides or shows the scenery and logo controls, while the panel's fields
        /// still follow the check box.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                this.lblScenery.Visible = value;
                this.cbSchenery.Visible = value;
                this.cbBingLogos.Visible = value;
            }
        }

        public string CommandText
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // Produces scenery,logos,"appId","workId","workText". For example, Aerial, a
                // ticked box and app ID ab"c with the other fields empty give
                // Aerial,True,"ab""c","","".
                builder.Append(this.cbSchenery.SelectedItem.ToString());
                builder.Append(',');
                builder.Append(this.cbBingLogos.Checked.ToString());
                builder.Append(',');
                builder.Append('"');
                // Doubling embedded quotes stops a quote inside a value from ending its quoted
                // field early.
                builder.Append(this.BingAppIDText.Text.Replace("\"", "\"\""));
                builder.Append('"');
                builder.Append(',');
                builder.Append('"');
                builder.Append(this.BingWorkSpaceIDText.Text.Replace("\"", "\"\""));
                builder.Append('"');
                builder.Append(',');
                builder.Append('"');
                builder.Append(this.BingWorkSpaceText.Text.Replace("\"", "\"\""));
                builder.Append('"');
                return builder.ToString();
            }
            set
            {
                StringParser parse = new StringParser(value);

                //Pass the scenery
                string scenery = parse.PassString(',');
                // A missing value selects Aerial, and any text other than a case-insensitive
                // "Aerial" (such as "Road") selects Road.
                if (scenery == null || string.Compare(scenery, "Aerial", true) == 0)
                {
                    cbSchenery.SelectedIndex = 0;
                }
                else
                {
                    cbSchenery.SelectedIndex = 1;
                }

                //Bing Logos
                string scenery1 = parse.PassString(',');
                // Only a case-insensitive "true" ticks the box, so the "True" written by the
                // getter reads back as ticked, and anything else, including empty, clears it.
                if (scenery1 == null || scenery1 == string.Empty || string.Compare(scenery1, "true", true) != 0)
                {
                    cbBingLogos.Checked = false;
                }
                else
                {
                    cbBingLogos.Checked = true;
                }
                // Set here as well as in the CheckedChanged handler, because assigning Checked
                // raises no event when the value does not change.
                panel1.Visible = cbBingLogos.Checked;

                //Get Bing App ID
                string appID = string.Empty;
                // If a quoted field cannot be read, parsing stops, and this text box and the later
                // ones keep whatever they already held.
                if (!parse.PassQuotedString(ref appID))
                {
                    return;
                }
                BingAppIDText.Text = appID;
                // Consumes the comma that separates this quoted field from the next.
                parse.Pass(",");

                //Get Bing Work space ID
                string wsID = string.Empty;
                if (!parse.PassQuotedString(ref wsID))
                {
                    return;
                }
                BingWorkSpaceIDText.Text = wsID;
                parse.Pass(",");

                //Get Bing Work space text
                string ws = string.Empty;
                if (!parse.PassQuotedString(ref ws))
                {
                    return;
                }
                BingWorkSpaceText.Text = ws;
            }
        }
        #endregion

        /// <summary>
        /// Keeps the credential fields visible only while logos are enabled.
        /// </summary>
        private void cbBingLogos_CheckedChanged(object sender, EventArgs e)
        {
            this.panel1.Visible = this.cbBingLogos.Checked;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblScenery = new System.Windows.Forms.Label();
            this.cbSchenery = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BingWorkSpaceText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.BingAppIDText = new System.Windows.Forms.TextBox();
            this.BingWorkSpaceIDText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbBingLogos = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblScenery
            // 
            this.lblScenery.AutoSize = true;
            this.lblScenery.Location = new System.Drawing.Point(3, 9);
            this.lblScenery.Name = "lblScenery";
            this.lblScenery.Size = new System.Drawing.Size(49, 13);
            this.lblScenery.TabIndex = 6;
            this.lblScenery.Text = "Scenery:";
            // 
            // cbSchenery
            // 
            this.cbSchenery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSchenery.FormattingEnabled = true;
            this.cbSchenery.Items.AddRange(new object[] {
            "Aerial",
            "Road"});
            this.cbSchenery.Location = new System.Drawing.Point(58, 6);
            this.cbSchenery.Name = "cbSchenery";
            this.cbSchenery.Size = new System.Drawing.Size(121, 21);
            this.cbSchenery.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Bing App. ID:";
            // 
            // BingWorkSpaceText
            // 
            this.BingWorkSpaceText.Location = new System.Drawing.Point(87, 56);
            this.BingWorkSpaceText.Name = "BingWorkSpaceText";
            this.BingWorkSpaceText.PasswordChar = '*';
            this.BingWorkSpaceText.Size = new System.Drawing.Size(103, 20);
            this.BingWorkSpaceText.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Bing Work Text:";
            // 
            // BingAppIDText
            // 
            this.BingAppIDText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BingAppIDText.Location = new System.Drawing.Point(87, 3);
            this.BingAppIDText.Name = "BingAppIDText";
            this.BingAppIDText.Size = new System.Drawing.Size(224, 20);
            this.BingAppIDText.TabIndex = 9;
            // 
            // BingWorkSpaceIDText
            // 
            this.BingWorkSpaceIDText.Location = new System.Drawing.Point(87, 30);
            this.BingWorkSpaceIDText.Name = "BingWorkSpaceIDText";
            this.BingWorkSpaceIDText.Size = new System.Drawing.Size(103, 20);
            this.BingWorkSpaceIDText.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Bing Work ID:";
            // 
            // cbBingLogos
            // 
            this.cbBingLogos.AutoSize = true;
            this.cbBingLogos.Location = new System.Drawing.Point(58, 36);
            this.cbBingLogos.Name = "cbBingLogos";
            this.cbBingLogos.Size = new System.Drawing.Size(105, 17);
            this.cbBingLogos.TabIndex = 14;
            this.cbBingLogos.Text = "Bing Logos?";
            this.cbBingLogos.UseVisualStyleBackColor = true;
            this.cbBingLogos.CheckedChanged += new System.EventHandler(this.cbBingLogos_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.BingAppIDText);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.BingWorkSpaceText);
            this.panel1.Controls.Add(this.BingWorkSpaceIDText);
            this.panel1.Location = new System.Drawing.Point(6, 59);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(314, 97);
            this.panel1.TabIndex = 15;
            // 
            // BingLayerLoaderUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cbBingLogos);
            this.Controls.Add(this.cbSchenery);
            this.Controls.Add(this.lblScenery);
            this.Name = "BingLayerLoaderUI";
            this.Size = new System.Drawing.Size(328, 162);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
