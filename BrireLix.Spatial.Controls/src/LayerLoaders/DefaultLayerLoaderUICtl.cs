/*
 * Edits a layer loader's connection string and command text. Setting Loader fills the text box and
 * combo from the loader's layer, or clears both when the loader is null. Save copies the values
 * back. The connection setter asks the layer to resolve the value. When it resolves, the value is
 * kept as a key and reported by the getter and by Save, so the text shown can differ from what is
 * stored.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Editor for a layer's connection and command text.
    /// </summary>
    public class DefaultLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private VU.ILayerLoader loader;

        /// <summary>
        /// Null while the combo holds literal text; otherwise it holds the value the layer
        /// resolved, which then takes precedence over the combo's text.
        /// </summary>
        private string connKey;

        private System.ComponentModel.IContainer components = null;

        private ComboBox cboConnections;

        private TextBox txtCommandText;

        private Label commandTextLabel;

        private Label connectionLabel;

        public DefaultLayerLoaderUICtl(VU.ILayerLoader loader)
        {
            InitializeComponent();
            // The assignment must come after InitializeComponent, since the setter writes straight
            // into the text box and combo.
            Loader = loader;
        }

        public BrireLix.Spatial.VU.ILayerLoader Loader
        {
            get
            {
                return this.loader;
            }
            set
            {
                this.loader = value;
                if (this.loader == null) 
                {
                    this.txtCommandText.Text=string.Empty;
                    // With the loader already null, the setter's lookup yields null, so the empty
                    // string is taken as literal text and the combo is re-enabled.
                    this.ConnectionString=string.Empty;
                    return;
                }
                // The command text is trimmed when shown, but Save writes back whatever the box
                // then holds.
                this.CommandText=this.loader.Layer.CommandText.Trim();
                this.ConnectionString=this.loader.Layer.ConnectionString;
            }
        }

        public string CommandText
        {
            get { return this.txtCommandText.Text; }
            set
            {
                this.txtCommandText.Text = value;
            }
        }

        public string ConnectionString
        {
            get
            {
                // When a known connection key was matched, the key is reported instead of the text
                // shown.
                if (this.connKey != null) return this.connKey;
                return this.cboConnections.Text;
            }
            set
            {
                // A value that resolves to a named connection keeps the key and locks the combo;
                // any other value is treated as literal text and left editable.
                string connValue = this.loader?.Layer.LookupConnectionString(value);
                if (connValue != null)
                {
                    this.connKey = value;
                    // Disabling the combo matters because the getter would ignore any text typed
                    // into it while a key is held.
                    this.cboConnections.Enabled=false; 
                }
                else
                {
                    this.connKey = null;
                    connValue = value;
                    this.cboConnections.Enabled=true;
                }
                // The reference marker and boundary characters are stripped so only the plain text
                // is shown.
                this.cboConnections.Text = connValue.Replace(FileFunctions.QUERY_REF_CHARACTER,string.Empty).Replace(FileFunctions.QUERY_REF_BOUNDARY,string.Empty).Trim();
            }
        }

        /// <summary>
        /// Every call reports success and overwrites both layer values from the controls, even when
        /// they are unchanged.
        /// </summary>
        public bool Save()
        {
            this.loader.Layer.CommandText = this.txtCommandText.Text;
            // Save writes the stored key when one was matched, else the combo text.
            this.loader.Layer.ConnectionString = this.ConnectionString;
            return true;
        }

        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Hiding the box does not stop Save from writing its contents back to the layer.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                this.txtCommandText.Visible = value;
                this.commandTextLabel.Visible = value;
            }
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
            this.cboConnections = new System.Windows.Forms.ComboBox();
            this.txtCommandText = new System.Windows.Forms.TextBox();
            this.commandTextLabel = new System.Windows.Forms.Label();
            this.connectionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboConnections
            // 
            this.cboConnections.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboConnections.FormattingEnabled = true;
            this.cboConnections.Location = new System.Drawing.Point(69, 6);
            this.cboConnections.Name = "cboConnections";
            this.cboConnections.Size = new System.Drawing.Size(432, 21);
            this.cboConnections.TabIndex = 7;
            // 
            // txtCommandText
            // 
            this.txtCommandText.AcceptsReturn = true;
            this.txtCommandText.AcceptsTab = true;
            this.txtCommandText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCommandText.Location = new System.Drawing.Point(69, 33);
            this.txtCommandText.Multiline = true;
            this.txtCommandText.Name = "txtCommandText";
            this.txtCommandText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtCommandText.Size = new System.Drawing.Size(432, 216);
            this.txtCommandText.TabIndex = 9;
            // 
            // commandTextLabel
            // 
            this.commandTextLabel.AutoSize = true;
            this.commandTextLabel.Location = new System.Drawing.Point(-1, 33);
            this.commandTextLabel.Name = "commandTextLabel";
            this.commandTextLabel.Size = new System.Drawing.Size(57, 13);
            this.commandTextLabel.TabIndex = 8;
            this.commandTextLabel.Text = "Command:";
            // 
            // connectionLabel
            // 
            this.connectionLabel.AutoSize = true;
            this.connectionLabel.Location = new System.Drawing.Point(-1, 8);
            this.connectionLabel.Name = "connectionLabel";
            this.connectionLabel.Size = new System.Drawing.Size(64, 13);
            this.connectionLabel.TabIndex = 6;
            this.connectionLabel.Text = "Connection:";
            // 
            // DefaultLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboConnections);
            this.Controls.Add(this.txtCommandText);
            this.Controls.Add(this.commandTextLabel);
            this.Controls.Add(this.connectionLabel);
            this.Name = "DefaultLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(517, 266);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
