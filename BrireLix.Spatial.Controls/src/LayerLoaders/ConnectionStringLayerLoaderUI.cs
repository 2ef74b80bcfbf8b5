/*
 * Edits a shape-file layer loader through two text boxes, each with a browse button: a folder
 * shown as the connection string and a filter file kept as CommandText. The ConnectionString
 * setter asks the layer to look up the given value. When the lookup returns a result, the control
 * shows that result, locks the folder controls and keeps the original value in m_connState, so the
 * getter returns the original instead of the shown text. SetLayerLoader must store the loader
 * before it assigns ConnectionString, because the lookup is skipped while the loader is null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;

using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    internal sealed class ConnectionStringLayerLoaderUI : System.Windows.Forms.UserControl, ILayerLoaderUI
    {
        #region Private Class Members
        private IContainer components;

        private ILayerLoader agsLayerLoader = null;

        /// <summary>
        /// Non-null only while the folder box shows a looked-up value; it holds the value that was
        /// looked up and also serves as the flag that disables the folder controls.
        /// </summary>
        private string m_connState = null;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.TextBox txtFolder;
        private DevExpress.XtraEditors.SimpleButton btnBrowseShapeFile;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox txtCommandText;
        private DevExpress.XtraEditors.SimpleButton btnBrowseShapeFilter;
        #endregion
        /// <summary>
        /// InitializeComponent must run first because SetLayerLoader writes to the text boxes it
        /// creates.
        /// </summary>
        public ConnectionStringLayerLoaderUI(ILayerLoader agsLayerLoader)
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

            if (this.agsLayerLoader == null)
            {
                // With no loader, the lookup is skipped, so m_connState is reset to null and the
                // folder controls are enabled again.
                this.txtCommandText.Text = string.Empty;
                this.ConnectionString = string.Empty;
                return;
            }

            this.ConnectionString = this.agsLayerLoader.Layer.ConnectionString;
            // Command text goes through the same whitespace cleanup as the connection string.
            this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(this.agsLayerLoader.Layer.CommandText);
        }

        private void btnBrowseShapeFile_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFolder("Select SHP file location", this.agsLayerLoader.Layer, this.txtFolder);
        }

        private void btnBrowseShapeFilter_Click(object sender, EventArgs e)
        {
            FileBrowseHandler.BrowseFile("Select SHP file", "ARC SHAPE file (*.shp)|*.shp", this.agsLayerLoader.Layer, this.txtCommandText, this.txtFolder);
        }

        /// <summary>
        /// Uses the ConnectionString getter, so a looked-up value is saved as the value originally
        /// looked up, not as the text on screen.
        /// </summary>
        public bool Save()
        {
            //Write new values
            this.agsLayerLoader.Layer.CommandText = this.txtCommandText.Text;
            this.agsLayerLoader.Layer.ConnectionString = this.ConnectionString;

            return true;
        }

        public bool Validate()
        {
            return true;
        }

        #endregion

        #region ILayerLoaderUI Members

        public string ConnectionString
        {
            get
            {
                if (this.m_connState != null)
                {
                    return this.m_connState;
                }
                else
                {
                    return this.txtFolder.Text;
                }
            }
            set
            {
                string connectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
                // Example: if the layer resolves "Parcels" to a folder path P, the box shows P,
                // m_connState holds "Parcels", and Save later stores "Parcels".
                string newConnectionString = (this.agsLayerLoader == null) ? null : this.agsLayerLoader.Layer.LookupConnectionString(connectionString);
                if (newConnectionString != null)
                {
                    this.m_connState = connectionString;
                    newConnectionString = StringUtils.RemoveUnNeededWhiteSpace(newConnectionString);
                }
                else
                {
                    // When there is no lookup result or no loader, the cleaned value is shown
                    // as-is and the folder stays editable.
                    this.m_connState = null;
                    newConnectionString = connectionString;
                }

                this.txtFolder.Text = newConnectionString;

                SetConnectionStringState();
            }
        }

        /// <summary>
        /// The folder box and its browse button are enabled only when the shown text is the stored
        /// connection string itself, so a looked-up result cannot be edited in place.
        /// </summary>
        private void SetConnectionStringState()
        {
            this.txtFolder.Enabled = (this.m_connState == null);
            this.btnBrowseShapeFile.Enabled = (this.m_connState == null);
        }

        /// <summary>
        /// Write-only; it hides or shows the filter label, text box and browse button together.
        /// </summary>
        public bool EditCommandText
        {
            set
            {
                this.txtCommandText.Visible = value;
                this.btnBrowseShapeFilter.Visible = value;
                this.lblFilter.Visible = value;
            }
        }

        /// <summary>
        /// Passes text through unchanged; unlike SetLayerLoader, this setter applies no whitespace
        /// cleanup.
        /// </summary>
        public string CommandText
        {
            get
            {
                return this.txtCommandText.Text;
            }
            set
            {
                this.txtCommandText.Text = value;
            }
        }

        #endregion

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
            this.lblFileName = new System.Windows.Forms.Label();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseShapeFile = new DevExpress.XtraEditors.SimpleButton();
            this.lblFilter = new System.Windows.Forms.Label();
            this.txtCommandText = new System.Windows.Forms.TextBox();
            this.btnBrowseShapeFilter = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(3, 18);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(109, 13);
            this.lblFileName.TabIndex = 0;
            this.lblFileName.Text = "Shape File Directory:";
            // 
            // txtFolder
            // 
            this.txtFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFolder.Location = new System.Drawing.Point(128, 15);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new System.Drawing.Size(197, 20);
            this.txtFolder.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtFolder, "Enter the file name or blank to load all shape files");
            // 
            // btnBrowseShapeFile
            // 
            this.btnBrowseShapeFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseShapeFile.Location = new System.Drawing.Point(331, 13);
            this.btnBrowseShapeFile.Name = "btnBrowseShapeFile";
            this.btnBrowseShapeFile.Size = new System.Drawing.Size(27, 23);
            this.btnBrowseShapeFile.TabIndex = 2;
            this.btnBrowseShapeFile.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseShapeFile, "Find SHP File");
            this.btnBrowseShapeFile.Click += new System.EventHandler(this.btnBrowseShapeFile_Click);
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(3, 44);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(75, 13);
            this.lblFilter.TabIndex = 3;
            this.lblFilter.Text = "Shape Filter File:";
            // 
            // txtCommandText
            // 
            this.txtCommandText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommandText.Location = new System.Drawing.Point(128, 41);
            this.txtCommandText.Name = "txtCommandText";
            this.txtCommandText.Size = new System.Drawing.Size(197, 20);
            this.txtCommandText.TabIndex = 4;
            this.toolTip1.SetToolTip(this.txtCommandText, "Pass thrus, a UIProcess/Method Name or a DataSet/PrimaryTable/SpatialColumn strin" +
                    "g");
            // 
            // btnBrowseShapeFilter
            // 
            this.btnBrowseShapeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseShapeFilter.Location = new System.Drawing.Point(331, 39);
            this.btnBrowseShapeFilter.Name = "btnBrowseShapeFilter";
            this.btnBrowseShapeFilter.Size = new System.Drawing.Size(27, 23);
            this.btnBrowseShapeFilter.TabIndex = 5;
            this.btnBrowseShapeFilter.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseShapeFilter, "Find SHP File");
            this.btnBrowseShapeFilter.Click += new System.EventHandler(this.btnBrowseShapeFilter_Click);
            // 
            // FileLayerLoaderUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnBrowseShapeFilter);
            this.Controls.Add(this.txtCommandText);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.btnBrowseShapeFile);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.lblFileName);
            this.Name = "FileLayerLoaderUI";
            this.Size = new System.Drawing.Size(364, 75);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
