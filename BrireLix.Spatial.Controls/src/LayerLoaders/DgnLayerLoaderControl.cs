using System;
using System.Windows.Forms;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// User control for editting the properties of DGN file layers.
	/// </summary>
	internal sealed class DgnLayerLoaderControl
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


		/// <summary>
		/// Create an instance of the UI
		/// </summary>
		public DgnLayerLoaderControl(ILayerLoader loader)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Called after InitializeComponent because the setters write into the designer-created
			// boxes and the combo box.
			SetLayerLoader(loader);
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
				_shapefileControl.Text = string.Empty;
				ConnectionString = string.Empty;
				return;
			}

			// Make connection string appear in connection string control
			ConnectionString = _loader.Layer.ConnectionString;

			// CommandText here splits out the file name and the load type, so it must run after
			// the combo box exists.
			CommandText = _loader.Layer.CommandText.RemoveUnNeededWhiteSpace();
		}

		/// <summary>
		/// Store the UI's values in the layer.
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			// CommandText joins the file name with the load type when the type is not Default, so
			// that choice is stored with the file name.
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
				if ( _connectionString != null )
					return _connectionString;

				return _connectionStringControl.Text;
			}
			set
			{
				// A null value would throw here; the no-loader path passes string.Empty.
				string stringArgument = value.RemoveUnNeededWhiteSpace();

				// Colapse the connection string into something the user sees
				string displayArgument = _loader != null ? _loader.Layer.LookupConnectionString( stringArgument ) : null;
				// A known alias is kept raw for saving while the box shows its looked-up text, and
				// both browse and edit are disabled.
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
			_browseConnectionString.Enabled = _connectionString == null;
		}


		/// <summary>
		/// Occurs when [new connection string].
		/// </summary>
		private void OnNewConnectionString( object sender, EventArgs e )
		{
			FileBrowseHandler.BrowseFolder(
				"Choose DGN file",
				_loader.Layer,
				_connectionStringControl );
		}

		/// <summary>
		/// Occurs when [new command text].
		/// </summary>
		private void OnNewShapefile( object sender, EventArgs e )
		{
			FileBrowseHandler.BrowseFile(
				"Choose DGN file to load...",
				"DGN files (*.dgn)|*.dgn|All files (*.*)|*.*",
				_loader.Layer, _shapefileControl, _connectionStringControl );
		}

		#region Properties
		/// <summary>
		/// Hiding the command text also hides the load-type combo, since the load type is stored
		/// inside the command text.
		/// </summary>
		public bool EditCommandText
		{
			set
			{
				_shapefileControlLabel.Visible = value;
				_shapefileControl.Visible = value;
				_browseShapefileButton.Visible = value;
				_heighTypeControlLabel.Visible = value;
				_heightTypeControl.Visible = value;
			}
		}

		#endregion

		#region CommandText management

		public DGNFileLayerLoader.LoadTypeEnum GetLoadType()
		{
			// The combo item order must match the enum's numeric values, because the selected
			// index is cast straight to the enum.
			return (DGNFileLayerLoader.LoadTypeEnum) _heightTypeControl.SelectedIndex;
		}

		public void SetLoadType(DGNFileLayerLoader.LoadTypeEnum loadType)
		{
			// A value outside the three combo items makes SelectedIndex throw.
			_heightTypeControl.SelectedIndex = (int) loadType;
		}

		/// <summary>
		/// Gets or sets the command text
		/// </summary>
		public string CommandText
		{
			get
			{
				// Default is left off so a plain file name round-trips unchanged; any other type
				// is appended as ", Name".
				if (GetLoadType() != DGNFileLayerLoader.LoadTypeEnum.Default )
					return _shapefileControl.Text + " , " + GetLoadType();
				return _shapefileControl.Text ;
			}
			set
			{
				// The text after the last comma is the load type and the text before it is the
				// file name, which keeps any spaces. For example "a.dgn ,
				// SlopeDistance" gives ["a.dgn", "SlopeDistance"].
				int comma = value.LastIndexOf( ',' );
				string [] parameters = comma < 0
					? new string [] { value.Trim() }
					: new string [] { value.Substring( 0, comma ).Trim(), value.Substring( comma + 1 ).Trim() };
				if ( parameters.Length == 0)
				{
					_shapefileControl.Text = string.Empty;
					SetLoadType(DGNFileLayerLoader.LoadTypeEnum.Default);
				}
				else
				{
					// The first piece is the file name.
					_shapefileControl.Text = parameters[ 0 ];
					if ( parameters.Length > 1 )
					{
						// An unknown type name makes Enum.Parse throw; the catch drops through to
						// Default instead of failing.
						try
						{
							SetLoadType((DGNFileLayerLoader.LoadTypeEnum) Enum.Parse( typeof(DGNFileLayerLoader.LoadTypeEnum), parameters[ 1 ] ));
							return;
						}
						catch
						{
						}
					}
					// Reached when there is no second piece or it did not parse.
					SetLoadType(DGNFileLayerLoader.LoadTypeEnum.Default);
				}
			}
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
		private System.Windows.Forms.Label _shapefileControlLabel;
		private System.Windows.Forms.TextBox _shapefileControl;
		private DevExpress.XtraEditors.SimpleButton _browseShapefileButton;
		private System.Windows.Forms.ComboBox _heightTypeControl;
		private System.Windows.Forms.Label _heighTypeControlLabel;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._browseConnectionString = new DevExpress.XtraEditors.SimpleButton();
			this._browseShapefileButton = new DevExpress.XtraEditors.SimpleButton();
			this._connectionStringControl = new System.Windows.Forms.TextBox();
			this._shapefileControl = new System.Windows.Forms.TextBox();
			this._connectionStringLabel = new System.Windows.Forms.Label();
			this._shapefileControlLabel = new System.Windows.Forms.Label();
			this._heightTypeControl = new System.Windows.Forms.ComboBox();
			this._heighTypeControlLabel = new System.Windows.Forms.Label();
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
			this._toolTip.SetToolTip(this._browseConnectionString, "Browse for DGN file (*.dgn) ");
			this._browseConnectionString.Click += new System.EventHandler(this.OnNewConnectionString);
			// 
			// _browseShapefileButton
			// 
			this._browseShapefileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._browseShapefileButton.Location = new System.Drawing.Point(331, 39);
			this._browseShapefileButton.Name = "_newCommandTextButton";
			this._browseShapefileButton.Size = new System.Drawing.Size(27, 23);
			this._browseShapefileButton.TabIndex = 5;
			this._browseShapefileButton.Text = "...";
			this._toolTip.SetToolTip(this._browseShapefileButton, "Choose DGN file to load...");
			this._browseShapefileButton.Click += new System.EventHandler(this.OnNewShapefile);
			// 
			// _connectionStringControl
			// 
			this._connectionStringControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._connectionStringControl.Location = new System.Drawing.Point(128, 15);
			this._connectionStringControl.Name = "_connectionStringControl";
			this._connectionStringControl.Size = new System.Drawing.Size(197, 20);
			this._connectionStringControl.TabIndex = 1;
			this._toolTip.SetToolTip(this._connectionStringControl, "URL to DGN file.");
			// 
			// _shapefileControl
			// 
			this._shapefileControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._shapefileControl.Location = new System.Drawing.Point(128, 41);
			this._shapefileControl.Name = "_commandTextControl";
			this._shapefileControl.Size = new System.Drawing.Size(197, 20);
			this._shapefileControl.TabIndex = 4;
			this._toolTip.SetToolTip(this._shapefileControl, "Name of DGN file");
			// 
			// _connectionStringLabel
			// 
			this._connectionStringLabel.AutoSize = true;
			this._connectionStringLabel.Location = new System.Drawing.Point(3, 18);
			this._connectionStringLabel.Name = "_connectionStringLabel";
			this._connectionStringLabel.Size = new System.Drawing.Size(112, 13);
			this._connectionStringLabel.TabIndex = 0;
			this._connectionStringLabel.Text = "DGN folder";
			// 
			// _shapefileControlLabel
			// 
			this._shapefileControlLabel.AutoSize = true;
			this._shapefileControlLabel.Location = new System.Drawing.Point(3, 44);
			this._shapefileControlLabel.Name = "_shapefileControlLabel";
			this._shapefileControlLabel.Size = new System.Drawing.Size(78, 13);
			this._shapefileControlLabel.TabIndex = 3;
			this._shapefileControlLabel.Text = "DGN file";
			// 
			// _heightTypeControl
			// 
			this._heightTypeControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._heightTypeControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._heightTypeControl.FormattingEnabled = true;
			this._heightTypeControl.Items.AddRange(new object[] {
            "Constant 3D Distance",
            "Slope Distance",
            "2D Distance"});
			this._heightTypeControl.Location = new System.Drawing.Point(128, 67);
			this._heightTypeControl.Name = "_heightTypeControl";
			this._heightTypeControl.Size = new System.Drawing.Size(197, 21);
			this._heightTypeControl.TabIndex = 9;
			// 
			// _heighTypeControlLabel
			// 
			this._heighTypeControlLabel.AutoSize = true;
			this._heighTypeControlLabel.Location = new System.Drawing.Point(3, 70);
			this._heighTypeControlLabel.Name = "_heighTypeControlLabel";
			this._heighTypeControlLabel.Size = new System.Drawing.Size(48, 13);
			this._heighTypeControlLabel.TabIndex = 8;
			this._heighTypeControlLabel.Text = "3D Passthru";
			// 
			// DgnLayerLoaderControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._heightTypeControl);
			this.Controls.Add(this._heighTypeControlLabel);
			this.Controls.Add(this._browseShapefileButton);
			this.Controls.Add(this._shapefileControl);
			this.Controls.Add(this._shapefileControlLabel);
			this.Controls.Add(this._browseConnectionString);
			this.Controls.Add(this._connectionStringControl);
			this.Controls.Add(this._connectionStringLabel);
			this.Name = "DgnLayerLoaderControl";
			this.Size = new System.Drawing.Size(364, 105);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
