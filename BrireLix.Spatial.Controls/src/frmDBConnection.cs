/*
 * A connection dialog that lets the user pick a layer loader and fill in that loader's settings
 * control. Manager must be set first, because its setter creates the private tempLayer that every
 * later step uses. Selecting a loader attaches it to tempLayer and swaps its settings UI into
 * pnlSettingsHost. Connect asks that UI to save and closes with OK only if the save succeeds.
 * ConnectionString, Loader and LoaderEncodedConnectionString then read the result back from
 * tempLayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
namespace BrireLix.Spatial.Controls
{	
	public class frmDBConnection : Form
	{
        /// <summary>
        /// Holds the chosen loader and connection string; only the Manager setter creates it, so it
        /// stays null until then.
        /// </summary>
        private Layer tempLayer = null;
		private IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton cmdConnect;
		private System.Windows.Forms.Panel pnlSettingsHost;
		private ComboBox cbLoader;
		private DevExpress.XtraLayout.LayoutControl frmDBConnectionlayoutControl1ConvertedLayout;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraLayout.LayoutControlItem cbLoaderitem;
		private DevExpress.XtraLayout.LayoutControlItem pnlSettingsHostitem;
		private DevExpress.XtraLayout.LayoutControlItem cmdConnectitem;
		public frmDBConnection()
		{
			InitializeComponent();		
		}
				
		private void cmdConnect_Click(object sender, System.EventArgs e)
		{
			if(cbLoader.SelectedItem != null)
			{
				if(SaveCurrent())
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				
			}
			else
			{
				MessageBox.Show("Please choose a connection type");
				cbLoader.Focus();
			}
		}

		public SceneManager Manager
		{
			get
			{
                // Returns null before any manager is assigned, since the engine is read from the
                // scratch layer.
                if(tempLayer == null)return null;
                return tempLayer.Engine;
			}
			set
			{
                tempLayer = new Layer(value);
			}
		}

		private void cbLoader_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Delete current settings control
			ILayerLoader l = cbLoader.SelectedItem as ILayerLoader;
            // Links loader and layer both ways; SaveCurrent later relies on tempLayer.Loader being
            // set here.
            l.Layer =tempLayer;
            tempLayer.Loader = l;
			// Only one settings control is hosted at a time, because SaveCurrent reads it as
			// Controls[0].
			for(int i = pnlSettingsHost.Controls.Count - 1; i >= 0; i--)
				pnlSettingsHost.Controls[i].Dispose();
			pnlSettingsHost.Controls.Clear();	

			Control ctl = LayerLoaderUIMaps.GetUI(l) as Control;
			if(ctl!= null)
			{
				(ctl as ILayerLoaderUI).EditCommandText = false;				
			}
			// A loader with no mapped UI falls back to the default settings control, also with
			// command-text editing turned off.
			if(ctl == null)
			{
                ctl = new DefaultLayerLoaderUICtl(l){ EditCommandText = false };
			}
			
			ctl.Dock = DockStyle.Fill;
			ctl.Parent = pnlSettingsHost;
		}

		public IEnumerable<ILayerLoader> Loaders
		{
			set
			{
				cbLoader.Items.Clear();
				
				foreach(ILayerLoader l in value)
				{
					// Each entry is a fresh instance built through the type's public parameterless
					// constructor, so every loader type needs one and settings edited here do not
					// touch the passed-in objects.
					cbLoader.Items.Add(l.GetType().GetConstructor(new System.Type[]{}).Invoke(new object[]{}) as ILayerLoader);
				}
			}
		}	

		private bool SaveCurrent()
		{
            // Returns false, which keeps the dialog open, when no loader is attached or the hosted
            // control is not an ILayerLoaderUI; otherwise the UI's Save result decides.
            if(tempLayer.Loader != null)
			{
				ILayerLoaderUI ctl = pnlSettingsHost.Controls[0] as ILayerLoaderUI;
				if(ctl != null)
				{
					return ctl.Save();
				}
			}
			return false;		
		}	

		public string ConnectionString {get {return tempLayer.ConnectionString;}}
		public ILayerLoader Loader {get {return tempLayer.Loader;}}
		public string LoaderEncodedConnectionString 
		{
			// A loader must be attached, because its Name is merged into the returned string.
			get{return tempLayer.MergLoaderIntoConnectionString(tempLayer.Loader.Name, tempLayer.ConnectionString);}
			set
			{
				tempLayer.ConnectionString = tempLayer.GetConnectionString(value);
				string lname = tempLayer.GetConnectionStringLoaderName(value);
				// A string with no loader name selects the entry named "None". Matching ignores
				// case, and if nothing matches the selection stays unchanged while the connection
				// string is still stored.
				if(lname == "")lname = "None";
				for(int i =0; i < cbLoader.Items.Count; i ++)
				{
					if(string.Compare((cbLoader.Items[i] as ILayerLoader).Name, lname, true) == 0)
					{
						cbLoader.SelectedIndex = i;
						return;
					}
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDBConnection));
            this.pnlSettingsHost = new System.Windows.Forms.Panel();
            this.cbLoader = new System.Windows.Forms.ComboBox();
            this.cmdConnect = new DevExpress.XtraEditors.SimpleButton();
            this.frmDBConnectionlayoutControl1ConvertedLayout = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.cbLoaderitem = new DevExpress.XtraLayout.LayoutControlItem();
            this.pnlSettingsHostitem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cmdConnectitem = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.frmDBConnectionlayoutControl1ConvertedLayout)).BeginInit();
            this.frmDBConnectionlayoutControl1ConvertedLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLoaderitem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSettingsHostitem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdConnectitem)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSettingsHost
            // 
            this.pnlSettingsHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSettingsHost.Location = new System.Drawing.Point(8, 35);
            this.pnlSettingsHost.Name = "pnlSettingsHost";
            this.pnlSettingsHost.Size = new System.Drawing.Size(457, 307);
            this.pnlSettingsHost.TabIndex = 2;
            // 
            // cbLoader
            // 
            this.cbLoader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLoader.DisplayMember = "Name";
            this.cbLoader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLoader.FormattingEnabled = true;
            this.cbLoader.Location = new System.Drawing.Point(85, 10);
            this.cbLoader.Name = "cbLoader";
            this.cbLoader.Size = new System.Drawing.Size(380, 21);
            this.cbLoader.TabIndex = 1;
            this.cbLoader.SelectedIndexChanged += new System.EventHandler(this.cbLoader_SelectedIndexChanged);
            // 
            // cmdConnect
            // 
            this.cmdConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdConnect.Location = new System.Drawing.Point(8, 346);
            this.cmdConnect.Name = "cmdConnect";
            this.cmdConnect.Size = new System.Drawing.Size(457, 25);
            this.cmdConnect.TabIndex = 6;
            this.cmdConnect.Text = "Connect";
            this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
            // 
            // frmDBConnectionlayoutControl1ConvertedLayout
            // 
            this.frmDBConnectionlayoutControl1ConvertedLayout.Controls.Add(this.cbLoader);
            this.frmDBConnectionlayoutControl1ConvertedLayout.Controls.Add(this.pnlSettingsHost);
            this.frmDBConnectionlayoutControl1ConvertedLayout.Controls.Add(this.cmdConnect);
            this.frmDBConnectionlayoutControl1ConvertedLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frmDBConnectionlayoutControl1ConvertedLayout.Location = new System.Drawing.Point(0, 0);
            this.frmDBConnectionlayoutControl1ConvertedLayout.Margin = new System.Windows.Forms.Padding(2);
            this.frmDBConnectionlayoutControl1ConvertedLayout.Name = "frmDBConnectionlayoutControl1ConvertedLayout";
            this.frmDBConnectionlayoutControl1ConvertedLayout.Root = this.layoutControlGroup1;
            this.frmDBConnectionlayoutControl1ConvertedLayout.Size = new System.Drawing.Size(473, 381);
            this.frmDBConnectionlayoutControl1ConvertedLayout.TabIndex = 7;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.cbLoaderitem,
            this.pnlSettingsHostitem,
            this.cmdConnectitem});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(473, 381);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // cbLoaderitem
            // 
            this.cbLoaderitem.Control = this.cbLoader;
            this.cbLoaderitem.Location = new System.Drawing.Point(0, 0);
            this.cbLoaderitem.Name = "cbLoaderitem";
            this.cbLoaderitem.Size = new System.Drawing.Size(459, 25);
            this.cbLoaderitem.Text = "Database type:";
            this.cbLoaderitem.TextLocation = DevExpress.Utils.Locations.Left;
            this.cbLoaderitem.TextSize = new System.Drawing.Size(75, 13);
            // 
            // pnlSettingsHostitem
            // 
            this.pnlSettingsHostitem.Control = this.pnlSettingsHost;
            this.pnlSettingsHostitem.Location = new System.Drawing.Point(0, 25);
            this.pnlSettingsHostitem.Name = "pnlSettingsHostitem";
            this.pnlSettingsHostitem.Size = new System.Drawing.Size(459, 311);
            this.pnlSettingsHostitem.TextSize = new System.Drawing.Size(0, 0);
            this.pnlSettingsHostitem.TextVisible = false;
            // 
            // cmdConnectitem
            // 
            this.cmdConnectitem.Control = this.cmdConnect;
            this.cmdConnectitem.Location = new System.Drawing.Point(0, 336);
            this.cmdConnectitem.Name = "cmdConnectitem";
            this.cmdConnectitem.Size = new System.Drawing.Size(459, 29);
            this.cmdConnectitem.TextSize = new System.Drawing.Size(0, 0);
            this.cmdConnectitem.TextVisible = false;
            // 
            // frmDBConnection
            // 
            this.AcceptButton = this.cmdConnect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 381);
            this.Controls.Add(this.frmDBConnectionlayoutControl1ConvertedLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(440, 270);
            this.Name = "frmDBConnection";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect to database";
            ((System.ComponentModel.ISupportInitialize)(this.frmDBConnectionlayoutControl1ConvertedLayout)).EndInit();
            this.frmDBConnectionlayoutControl1ConvertedLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLoaderitem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSettingsHostitem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdConnectitem)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
