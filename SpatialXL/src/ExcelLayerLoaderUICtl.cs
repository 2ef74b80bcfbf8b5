/*
 * Provides the Windows Forms panel for editing a layer loader's worksheet range and connection,
 * exposed through ILayerLoaderUI. The constructor builds the controls and then assigns Loader,
 * which pulls the layer's connection string and command text into the control. Save later pushes
 * the range text back onto the layer, along with the connection name when one was resolved. A 300
 * ms timer shows the geometry extraction button only while the layer's Display flag is set, and
 * that button opens a modal dialog for the layer's column specs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;

namespace SpatialXL
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class ExcelLayerLoaderUICtl : UserControl, ILayerLoaderUI
    {
        private ILayerLoader _Loader;
        /// <summary>
        /// Holds the whitespace-normalised connection string only when the layer could look it up
        /// as a named connection, and null otherwise. Null makes ConnectionString read as empty and
        /// stops Save from touching the layer's connection string.
        /// </summary>
        private String connectionName = null;
        private ToolTip ttMain;
        private Label label3;
        private TextBox txtRange;
        private Button cmdGeoColumns;
        private System.ComponentModel.IContainer components = null;

        public ILayerLoader Loader
        {
            get { return _Loader; }
            set
            {
                _Loader = value;
                // A null loader clears the connection name but leaves the range text as it was.
                if (_Loader == null)
                {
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
            // Requires a non-null Loader; the range text is always written, while the connection
            // string is written only when a named connection was resolved.
            _Loader.Layer.CommandText = this.txtRange.Text;
            if (connectionName != null)
                _Loader.Layer.ConnectionString = ConnectionString;
            return true;
        }
        public bool Validate()
        {
            return true;
        }

        protected override void Dispose( bool disposing ) 
	    {
		    if( disposing )
		    {
			    if (components != null) 
			    {
				    components.Dispose();
			    }
		    }
		    base.Dispose( disposing );
	    }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.txtRange = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdGeoColumns = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtRange
            // 
            this.txtRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRange.Location = new System.Drawing.Point(95, 7);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(336, 20);
            this.txtRange.TabIndex = 7;
            this.ttMain.SetToolTip(this.txtRange, "Range from which to map graphics. For example: sheet1!a1:d1000");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Range:";
            // 
            // cmdGeoColumns
            // 
            this.cmdGeoColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGeoColumns.Location = new System.Drawing.Point(301, 33);
            this.cmdGeoColumns.Name = "cmdGeoColumns";
            this.cmdGeoColumns.Size = new System.Drawing.Size(130, 23);
            this.cmdGeoColumns.TabIndex = 8;
            this.cmdGeoColumns.Text = "Geometry Extraction";
            this.cmdGeoColumns.UseVisualStyleBackColor = true;
            this.cmdGeoColumns.Click += new System.EventHandler(this.cmdGeoColumns_Click);
            // 
            // ExcelLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdGeoColumns);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.label3);
            this.Name = "ExcelLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(434, 66);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ExcelLayerLoaderUICtl(ILayerLoader loader)
        {
            InitializeComponent();
            Loader = loader;

            // Show the GeoColumns button only while the layer is displayed...
            Timer tmr = new Timer(this.components);
            // The timer is owned by components, so disposing the control disposes it; it polls
            // every 300 ms rather than reacting to layer changes.
            tmr.Interval = 300;
            tmr.Tick += new EventHandler(tmr_Tick);
            tmr.Start();
        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            if (_Loader != null && _Loader.Layer != null)
                cmdGeoColumns.Visible = _Loader.Layer.Display;
        }

        public string ConnectionString
        {
            get
            {
                if (connectionName != null)
                {
                    return connectionName;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                String connStr = StringUtils.RemoveUnNeededWhiteSpace(value);
                // The lookup runs only when a loader is present; a non-null result marks the input
                // as a known connection name.
                String connStrLookup = _Loader == null ? null : _Loader.Layer.LookupConnectionString(connStr);
                if (connStrLookup != null)
                {
                    connectionName = connStr;
                    connStrLookup = StringUtils.RemoveUnNeededWhiteSpace(connStrLookup);
                }
                else
                {
                    connectionName = null;
                    connStrLookup = connStr;
                }
                EnableControls();
            }
        }
        public string CommandText
        {
            get
            {
                return txtRange.Text;
            }
            set
            {
                txtRange.Text = value;
            }
        }
        private void EnableControls()
        {
        }
        public bool EditCommandText
        {
            set
            {
            }
        }

        private void cmdGeoColumns_Click(object sender, EventArgs e)
        {
            try
            {
                frmGeoColumnSpecs frm = new frmGeoColumnSpecs();
                // Allowed columns are the first element of each field-name tuple from the layer's
                // computed-value data source.
                frm.SetAllowedColumns((from s in new DataSourceComputedValue(_Loader.Layer).FieldNames(true, false, false, false) select s.Item1).ToList());
                frm.SetLayers(_Loader.Layer.Engine.LayerSet);
                frm.ColumnSpecs = _Loader.Layer.ColumnSpecs;
                frm.ShowDialog(this);
                frm.Dispose();
            }
            finally
            {
                // Resets the cursor even when building or showing the dialog throws.
                Cursor.Current = Cursors.Default;
            }

        }
    }
}
