using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// User control for editting the properties of 3D file layers.
	/// </summary>
	internal sealed class ThreeDFileLayerLoaderControl
		: UserControl,
			ILayerLoaderUI
	{
		/// <summary>
		/// The layer that we're editing
		/// </summary>
		private ILayerLoader _loader;

		// Stores the currently valid connection string
		// or null if its not the one stored in the layer.
		// Default is null.
		private string _connectionString ;


		#region Constructor

		/// <summary>
		/// Create an instance of the UI
		/// </summary>
		/// <param name="loader">The layer loader to edit.</param>
		public ThreeDFileLayerLoaderControl(ILayerLoader loader)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent because the ConnectionString and CommandText setters
			// write to the text boxes, which do not exist before it.
			SetLayerLoader(loader);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the connection string
		/// </summary>
		public string ConnectionString
		{
			get
			{
				if ( _connectionString != null )
					return _connectionString;

				// With no stored alias in use, whatever the user typed or browsed is the value,
				// read fresh from the box.
				return _connectionStringControl.Text;
			}
			set
			{
				// The setter dereferences value, so callers pass string.Empty rather than null, as
				// SetLayerLoader does when there is no loader.
				string stringArgument = value.RemoveUnNeededWhiteSpace();

				// Colapse the connection string into something the user sees
				string displayArgument = _loader != null ? _loader.Layer.LookupConnectionString( stringArgument ) : null;
				// A non-null lookup means the stored string is a known alias: the raw string is
				// kept in the field for saving, and the box shows only the looked-up text.
				if ( displayArgument != null )
				{
					// Connection string found has been stored
					_connectionString = stringArgument;
					displayArgument = displayArgument.RemoveUnNeededWhiteSpace();
				}
				else					
				{
					// Connection string didnt get substituted so ....
					_connectionString = null;
					displayArgument = stringArgument;
				}

				// Store temporary connection string
				_connectionStringControl.Text = displayArgument;

				// Must come after the field is set, since the enabled state is derived from
				// whether the field is null.
				OnConnectionStringChanged();
			}
		}

		/// <summary>
		/// When the validity of the connection string changes for this 
		/// layer loader then do this.
		/// </summary>
		private void OnConnectionStringChanged()
		{
			// Make sure connection string element is visible/enabled 
			// only when connection string isnt the stored variable	

			_connectionStringControl.Enabled = _connectionString == null;
			// An alias cannot be browsed or edited, so both the box and its browse button are
			// disabled while the field holds one.
			_browseConnectionString.Enabled = _connectionString == null;
		}


		/// <summary>
		/// Gets or sets the command text
		/// </summary>
		public string CommandText
		{
			get
			{
				return _commandTextControl.Text;
			}
			set
			{
				_commandTextControl.Text = value;
			}
		}

		/// <summary>
		/// Shows or hides the command text controls.
		/// </summary>
		public bool EditCommandText
		{
			set
			{
				_commandTextControl.Visible = value;
				_newCommandTextButton.Visible = value;
				_commandTextControlLabel.Visible = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Gets the layer loader being edited.
		/// </summary>
		public ILayerLoader GetLayerLoader()
		{
			return _loader;
		}

		/// <summary>
		/// Prepare the UI to edit a particular layer.
		/// </summary>
		/// <param name="loader">The layer to edit</param>
		public void SetLayerLoader(ILayerLoader loader)
		{
			_loader = loader;
			// With no loader the panel is cleared; the ConnectionString setter then skips the
			// lookup and leaves the field null.
			if ( _loader == null )
			{
				_commandTextControl.Text = string.Empty;
				ConnectionString = string.Empty;
				return;
			}

			// Make connection string appear in connection string control
			ConnectionString = _loader.Layer.ConnectionString;
			// Order matters: ConnectionString is set first so the alias state is known before the
			// command text is shown.
			CommandText = _loader.Layer.CommandText.RemoveUnNeededWhiteSpace();
		}

		/// <summary>
		/// Store the UI's values in the layer.
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			// Save assumes a loader is set; with none it throws on _loader.Layer.
			_loader.Layer.CommandText = CommandText;
			_loader.Layer.ConnectionString = ConnectionString;

			// 3D layer
			_loader.Layer.Dimension = 3;
			return true;
		}

		/// <summary>
		/// Determine whether the specified parameters are valid.
		/// And set things up.
		/// </summary>
		/// <returns></returns>
		public bool Validate()
		{
			return true;
		}

		#endregion

		#region UI event handling

		/// <summary>
		/// Occurs when [new command text].
		/// </summary>
		private void OnNewCommandText( object sender, EventArgs e )
		{
			// The file browse also receives the folder box, so choosing a file can affect the
			// folder shown.
			FileBrowseHandler.BrowseFile(
				"Choose file to load...",
				"data shapefiles (*.shp)|*.shp|All files (*.*)|*.*",
				_loader.Layer, _commandTextControl, _connectionStringControl );
		}


		/// <summary>
		/// Occurs when [new connection string].
		/// </summary>
		private void OnNewConnectionString( object sender, EventArgs e )
		{
			FileBrowseHandler.BrowseFolder(
				"Choose Folder",
				_loader.Layer,
				_connectionStringControl );
		}

		#endregion

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip _toolTip;
		private System.Windows.Forms.Label _connectionStringLabel;
		private System.Windows.Forms.TextBox _connectionStringControl;
		private DevExpress.XtraEditors.SimpleButton _browseConnectionString;
		private System.Windows.Forms.Label _commandTextControlLabel;
		private System.Windows.Forms.TextBox _commandTextControl;
		private DevExpress.XtraEditors.SimpleButton _newCommandTextButton;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._browseConnectionString = new DevExpress.XtraEditors.SimpleButton();
			this._newCommandTextButton = new DevExpress.XtraEditors.SimpleButton();
			this._connectionStringControl = new System.Windows.Forms.TextBox();
			this._commandTextControl = new System.Windows.Forms.TextBox();
			this._connectionStringLabel = new System.Windows.Forms.Label();
			this._commandTextControlLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _browseConnectionString
			// 
			this._browseConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._browseConnectionString.Location = new System.Drawing.Point(331, 13);
			this._browseConnectionString.Name = "_browseConnectionString";
			this._browseConnectionString.Size = new System.Drawing.Size(27, 23);
			this._browseConnectionString.TabIndex = 2;
			this._browseConnectionString.Text = "...";
			this._toolTip.SetToolTip(this._browseConnectionString, "Browse for data source");
			this._browseConnectionString.Click += new System.EventHandler(this.OnNewConnectionString);
			// 
			// _newCommandTextButton
			// 
			this._newCommandTextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._newCommandTextButton.Location = new System.Drawing.Point(331, 39);
			this._newCommandTextButton.Name = "_newCommandTextButton";
			this._newCommandTextButton.Size = new System.Drawing.Size(27, 23);
			this._newCommandTextButton.TabIndex = 5;
			this._newCommandTextButton.Text = "...";
			this._toolTip.SetToolTip(this._newCommandTextButton, "Choose file to load...");
			this._newCommandTextButton.Click += new System.EventHandler(this.OnNewCommandText);
			// 
			// _connectionStringControl
			// 
			this._connectionStringControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._connectionStringControl.Location = new System.Drawing.Point(156, 15);
			this._connectionStringControl.Name = "_connectionStringControl";
			this._connectionStringControl.Size = new System.Drawing.Size(169, 20);
			this._connectionStringControl.TabIndex = 1;
			this._toolTip.SetToolTip(this._connectionStringControl, "URL to Shapefile folder. Use %CommonDir to specify common data folder %CommonPath" +
					"ath to specify full common data path.");
			// 
			// _commandTextControl
			// 
			this._commandTextControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._commandTextControl.Location = new System.Drawing.Point(156, 41);
			this._commandTextControl.Name = "_commandTextControl";
			this._commandTextControl.Size = new System.Drawing.Size(169, 20);
			this._commandTextControl.TabIndex = 4;
			this._toolTip.SetToolTip(this._commandTextControl, "Name of *.land layer");

			this._connectionStringLabel.AutoSize = true;
			this._connectionStringLabel.Location = new System.Drawing.Point(3, 18);
			this._connectionStringLabel.Name = "_connectionStringLabel";
            this._connectionStringLabel.Size = new System.Drawing.Size(147, 13);
            this._connectionStringLabel.TabIndex = 0;
			this._connectionStringLabel.Text = "Shapefile folder";
			// 
			// _commandTextControlLabel
			// 
			this._commandTextControlLabel.AutoSize = true;
			this._commandTextControlLabel.Location = new System.Drawing.Point(3, 44);
			this._commandTextControlLabel.Name = "_commandTextControlLabel";
            this._commandTextControlLabel.Size = new System.Drawing.Size(135, 13);
            this._commandTextControlLabel.TabIndex = 3;
			this._commandTextControlLabel.Text = "Shapefile";
			// 
			// ThreeDFileLayerLoaderControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._newCommandTextButton);
			this.Controls.Add(this._commandTextControl);
			this.Controls.Add(this._commandTextControlLabel);
			this.Controls.Add(this._browseConnectionString);
			this.Controls.Add(this._connectionStringControl);
			this.Controls.Add(this._connectionStringLabel);
			this.Name = "ThreeDFileLayerLoaderControl";
			this.Size = new System.Drawing.Size(364, 76);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}

}
