using System;
using System.Windows.Forms;
using BrireLix.Spatial.LayerLoaders;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// Summary description for DGNFileLayerLoaderUICtl.
	/// </summary>
	internal partial class DGNFileLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
	{
		private VU.ILayerLoader _Loader = null;		

		/// <summary>
		/// Loader for this UI
		/// </summary>
		public VU.ILayerLoader Loader
		{
			set
			{
				// Set before ConnectionString below, whose setter looks the name up through this
				// loader.
				_Loader = value;
				if(_Loader == null)
				{
					// Only the path and folder are cleared; the load type keeps its current
					// selection.
					txtPath.Text = "";
					this.ConnectionString = "";
					return;
				}
				ConnectionString = _Loader.Layer.ConnectionString;
				CommandText = VU.StringUtils.RemoveUnNeededWhiteSpace(_Loader.Layer.CommandText);
			}
            get { return _Loader; }
		}

		/// <summary>
		/// Save the contents of this UI.
		/// </summary>
		public bool Save()
		{
			_Loader.Layer.CommandText = CommandText;
			_Loader.Layer.ConnectionString = ConnectionString;	
			return true;
		}

		/// <summary>
		/// Validate the contents of this UI
		/// </summary>
		public bool Validate()
		{
			return true;
		}

		public DGNFileLayerLoaderUICtl(VU.ILayerLoader loader)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Loader = loader;
		}

		string connectionName = null;
		/// <summary>
		/// Gets or sets the current connection string from a textbox.
		/// </summary>
		public string ConnectionString
		{
			get
			{
                // A named connection is returned by name, so Save writes the name, not the
                // resolved folder, back to the layer.
                if (connectionName != null) return connectionName;
				return txtBaseFolder.Text;
			}
			set
			{
				string connectionNameCandidate = VU.StringUtils.RemoveUnNeededWhiteSpace(value);
				string connStr = _Loader == null ? null : _Loader.Layer.LookupConnectionString(connectionNameCandidate);
				if(connStr != null)
				{
					this.connectionName = connectionNameCandidate;
					connStr = VU.StringUtils.RemoveUnNeededWhiteSpace(connStr);
				}
				else
				{
					this.connectionName = null;
					connStr = connectionNameCandidate;
				}
				this.txtBaseFolder.Text = connStr;
				EnableControls();
			}
        }

		void EnableControls()
		{
			// A resolved connection name locks the folder box and its browse button.
			txtBaseFolder.Enabled = connectionName == null;
			cmdBrowseFolder.Enabled = connectionName == null;
		}

		private void cmdBrowseFolder_Click(object sender, System.EventArgs e)
		{
            FileBrowseHandler.BrowseFolder("Browse for base DGN file folder", _Loader.Layer, txtBaseFolder);
		}

        private void cmdBrowseFile_Click(object sender, System.EventArgs e)
        {
            FileBrowseHandler.BrowseFile("Browse for DGN file", "DGN Files (*.dgn)|*.dgn|All Files (*.*)|*.*",
                _Loader.Layer, txtPath, txtBaseFolder);
        }

        public bool EditCommandText
        {
            set
            {
                lblFile.Visible = value;
                txtPath.Visible = value;
                cmdBrowseFile.Visible = value;
                lblLoadAs.Visible = value;
                cbLoadAs.Visible = value;
            }
        }

        public DGNFileLayerLoader.LoadTypeEnum LoadType
        {
            // The combo item order must match the enum values, because the selected index is cast
            // straight to the enum.
            get { return (DGNFileLayerLoader.LoadTypeEnum)cbLoadAs.SelectedIndex; }
            set { cbLoadAs.SelectedIndex = (int)value; }
        }

        public string CommandText
        {
            // Single layer stores the bare path, e.g. "a.dgn"; any other type appends a bar and
            // the enum name (the loader's "path|LoadType").
            get { return txtPath.Text + (LoadType == DGNFileLayerLoader.LoadTypeEnum.Flat ? "" : ("|" + LoadType.ToString())); }
            set
            {
                // Empty parts are kept, so "|ByLayer" keeps an empty path with its load type, and
                // "a.dgn|" reads as the path alone with single layer.
                string[] cmds = value.Split("|".ToCharArray(), StringSplitOptions.None);
                if(cmds.Length > 0)
                {
                    txtPath.Text = cmds[0];
                    if(cmds.Length > 1)
                    {
                        try
                        {
                            LoadType = (DGNFileLayerLoader.LoadTypeEnum)Enum.Parse(typeof(DGNFileLayerLoader.LoadTypeEnum), cmds[1]);
                        }
                        catch
                        {
                            // A load type name that does not parse falls back to single layer
                            // rather than failing.
                            LoadType = DGNFileLayerLoader.LoadTypeEnum.Flat;
                        }
                    }
                    else LoadType = DGNFileLayerLoader.LoadTypeEnum.Flat;
                }
                else
                {
                    txtPath.Text = "";
                    LoadType = DGNFileLayerLoader.LoadTypeEnum.Flat;
                }
            }
        }
	}
}
