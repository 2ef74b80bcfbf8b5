using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// User control for editting the properties of xml text layers.
	/// </summary>
	internal sealed class FileLayerLoaderControl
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
		private string _substitutedConnectionString ;


		/// <summary>
		/// Create an instance of the UI
		/// </summary>
		public FileLayerLoaderControl(ILayerLoader loader)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent since the setters write into the designer-created
			// boxes.
			SetLayerLoader( loader );
		}

		/// <summary>
		/// Gets the loader.
		/// </summary>
		/// <value>The loader.</value>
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
			if ( _loader == null )
			{
				_layerNameControl.Text = string.Empty;
				ConnectionString = string.Empty;
				return;
			}

			ConnectionString = _loader.Layer.ConnectionString;
			// Unlike the other panels, whitespace is trimmed in the CommandText setter, so text
			// set from anywhere is normalised.
			CommandText = _loader.Layer.CommandText;
		}

		/// <summary>
		/// Store the UI's values in the layer.
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			// Save assumes a loader is set; with none it throws on _loader.Layer.
			_loader.Layer.CommandText = CommandText;

			// Store the last active connection string
			_loader.Layer.ConnectionString = ConnectionString;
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

		/// <summary>
		/// Gets or sets the connection string
		/// </summary>
		public string ConnectionString
		{
			get
			{
				// A known alias wins over the box text, so the raw stored string is saved back
				// unchanged rather than the displayed form.
				if ( _substitutedConnectionString != null )
					return _substitutedConnectionString;

				return _connectionStringControl.Text;
			}
			set
			{
				// A null value would throw here; the no-loader path passes string.Empty.
				string stringArgument = value.RemoveUnNeededWhiteSpace();

				// Colapse the connection string into something the user sees
				string displayArgument = _loader != null ? _loader.Layer.LookupConnectionString( stringArgument ) : null;
				// A non-null lookup marks the string as a stored alias; the raw form is kept for
				// saving and the box gets the readable form.
				if ( displayArgument != null )
				{
					// Connection string found has been stored
					_substitutedConnectionString = stringArgument;
					displayArgument = displayArgument.RemoveUnNeededWhiteSpace();
				}
				else					
				{
					// Connection string didnt get substituted so ....
					_substitutedConnectionString = null;
					displayArgument = stringArgument;
				}

				// Store temporary connection string
				_connectionStringControl.Text = displayArgument;

				// Must follow the field assignment, since the enabled state is derived from the
				// field being null.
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
			_connectionStringControl.Enabled = _substitutedConnectionString == null;
			// Aliases are read-only, so the box and its browse button are disabled while one is
			// shown.
			_connectionStringButton.Enabled = _substitutedConnectionString == null;
		}


		/// <summary>
		/// Occurs when [new connection string].
		/// </summary>
		private void OnNewConnectionString( object sender, EventArgs e )
		{
			FileBrowseHandler.BrowseFolder(
				"Choose XmlText folder",
				_loader.Layer,
				_connectionStringControl );
		}

		/// <summary>
		/// Occurs when [new command text].
		/// </summary>
		private void OnNewCommandText( object sender, EventArgs e )
		{
			// The folder box is passed too, so choosing a file can update the folder shown.
			FileBrowseHandler.BrowseFile(
				"Choose XmlText file",
				"XmlText files (*.xyz)|*.xyz|All files (*.*)|*.*",
				_loader.Layer, _layerNameControl, _connectionStringControl );
		}

		/// <summary>
		/// Shows or hides the command text controls.
		/// </summary>
		public bool EditCommandText
		{
			set
			{
				_layerNameControl.Visible = value;
				_layerNameButton.Visible = value;
				_layerNameLabel.Visible = value;
			}
		}


		/// <summary>
		/// Gets or sets the command text
		/// </summary>
		public string CommandText
		{
			get
			{
				return _layerNameControl.Text;
			}
			set
			{
				_layerNameControl.Text = value.RemoveUnNeededWhiteSpace();
			}
		}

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
		private System.Windows.Forms.TextBox _connectionStringControl;
		private System.Windows.Forms.Label _layerNameLabel;
		private System.Windows.Forms.Label _connectionStringLabel;
		private DevExpress.XtraEditors.SimpleButton _connectionStringButton;
		private System.Windows.Forms.TextBox _layerNameControl;
		private DevExpress.XtraEditors.SimpleButton _layerNameButton;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._connectionStringButton = new DevExpress.XtraEditors.SimpleButton();
			this._layerNameButton = new DevExpress.XtraEditors.SimpleButton();
			this._connectionStringControl = new System.Windows.Forms.TextBox();
			this._layerNameControl = new System.Windows.Forms.TextBox();
			this._connectionStringLabel = new System.Windows.Forms.Label();
			this._layerNameLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _connectionStringButton
			// 
			this._connectionStringButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._connectionStringButton.Location = new System.Drawing.Point(392, 13);
			this._connectionStringButton.Name = "_browseConnectionString";
			this._connectionStringButton.Size = new System.Drawing.Size(27, 23);
			this._connectionStringButton.TabIndex = 2;
			this._connectionStringButton.Text = "...";
			this._toolTip.SetToolTip(this._connectionStringButton, "Browse for xmlText folder");
			this._connectionStringButton.Click += new System.EventHandler(this.OnNewConnectionString);
			// 
			// _layerNameButton
			// 
			this._layerNameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._layerNameButton.Location = new System.Drawing.Point(392, 39);
			this._layerNameButton.Name = "_newCommandTextButton";
			this._layerNameButton.Size = new System.Drawing.Size(27, 23);
			this._layerNameButton.TabIndex = 5;
			this._layerNameButton.Text = "...";
			this._toolTip.SetToolTip(this._layerNameButton, "Browse for xmlText file");
			this._layerNameButton.Click += new System.EventHandler(this.OnNewCommandText);
			// 
			// _connectionStringControl
			// 
			this._connectionStringControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._connectionStringControl.Location = new System.Drawing.Point(141, 15);
			this._connectionStringControl.Name = "_connectionStringControl";
			this._connectionStringControl.Size = new System.Drawing.Size(246, 20);
			this._connectionStringControl.TabIndex = 1;
			this._toolTip.SetToolTip(this._connectionStringControl, "URL to xmlText file. Use %CommonDir to specify the common data folder.");
			// 
			// _layerNameControl
			// 
			this._layerNameControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._layerNameControl.Location = new System.Drawing.Point(141, 41);
			this._layerNameControl.Name = "_commandTextControl";
			this._layerNameControl.Size = new System.Drawing.Size(246, 20);
			this._layerNameControl.TabIndex = 4;
			this._toolTip.SetToolTip(this._layerNameControl, "Name of layer to load (*.xyz)");
			// 
			// _connectionStringLabel
			// 
			this._connectionStringLabel.AutoSize = true;
			this._connectionStringLabel.Location = new System.Drawing.Point(3, 18);
			this._connectionStringLabel.Name = "_connectionStringLabel";
			this._connectionStringLabel.Size = new System.Drawing.Size(132, 13);
			this._connectionStringLabel.TabIndex = 0;
			this._connectionStringLabel.Text = "XmlText folder";
			// 
			// _layerNameLabel
			// 
			this._layerNameLabel.AutoSize = true;
			this._layerNameLabel.Location = new System.Drawing.Point(3, 44);
			this._layerNameLabel.Name = "_commandTextControlLabel";
			this._layerNameLabel.Size = new System.Drawing.Size(98, 13);
			this._layerNameLabel.TabIndex = 3;
			this._layerNameLabel.Text = "XmlText file";
			// 
			// FileLayerLoaderControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._layerNameButton);
			this.Controls.Add(this._layerNameControl);
			this.Controls.Add(this._layerNameLabel);
			this.Controls.Add(this._connectionStringButton);
			this.Controls.Add(this._connectionStringControl);
			this.Controls.Add(this._connectionStringLabel);
			this.Name = "FileLayerLoaderControl";
			this.Size = new System.Drawing.Size(425, 106);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}
