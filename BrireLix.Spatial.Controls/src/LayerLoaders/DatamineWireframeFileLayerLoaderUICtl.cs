/*
 * Edits a Datamine wireframe layer's settings: a base folder or named connection, plus a
 * point-file and triangle-file path. The Loader setter fills the controls from the layer, and Save
 * writes them back and marks the layer three-dimensional. ConnectionString resolves a name through
 * the layer's LookupConnectionString, and CommandText packs both paths into one comma-joined
 * string.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.LayerLoaders;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// Summary description for DatamineWireframeFileLayerLoaderUICtl.
	/// </summary>
	internal partial class DatamineWireframeFileLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
	{
		private VU.ILayerLoader _Loader = null;		

		/// <summary>
		/// Loader for this UI
		/// </summary>
		public VU.ILayerLoader Loader
		{
			set
			{
				_Loader = value;
				// A null loader clears all three fields instead of reading a layer.
				if(_Loader == null)
				{
					txtPointPath.Text = "";
					// With _Loader already null, the setter skips the lookup, so the base folder
					// is emptied and left enabled.
					this.ConnectionString = "";
					this.txtTrianglePath.Text = "";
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
			// Wireframe layers are saved with dimension 3 whatever the layer held before.
			_Loader.Layer.Dimension = 3;
			return true;
		}

		/// <summary>
		/// Validate the contents of this UI
		/// </summary>
		public bool Validate()
		{
			return true;
		}

		public DatamineWireframeFileLayerLoaderUICtl(VU.ILayerLoader loader)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Loader = loader;
		}

		/// <summary>
		/// Holds the name when the last value resolved through LookupConnectionString; null means
		/// the base-folder text is itself the connection string.
		/// </summary>
		string connectionName = null;
		/// <summary>
		/// Gets or sets the current connection string from a textbox.
		/// </summary>
		public string ConnectionString
		{
			get
			{
                // Returns the name rather than the resolved string, so Save writes the name back
                // to the layer.
                if (connectionName != null) return connectionName;
				return txtBaseFolder.Text;
			}
			set
			{
				string connectionNameCandidate = VU.StringUtils.RemoveUnNeededWhiteSpace(value);
				// If "Mine" resolves, the textbox shows its resolved string and "Mine" is kept; if
				// not, the text itself is shown.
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

		/// <summary>
		/// The folder box and button are editable only when no named connection is in use.
		/// </summary>
		void EnableControls()
		{
			txtBaseFolder.Enabled = connectionName == null;
			cmdBrowseFolder.Enabled = connectionName == null;
		}

		private void cmdBrowseFolder_Click(object sender, System.EventArgs e)
		{
            FileBrowseHandler.BrowseFolder("Browse for base Datamine file folder", _Loader.Layer, txtBaseFolder);
		}

        private void cmdBrowseFile_Click(object sender, System.EventArgs e)
        {
			FileBrowseHandler.BrowseFile("Browse for Datamine point file",
				"Datamine Files (*.dm)|*.dm|All Files (*.*)|*.*", _Loader.Layer, txtPointPath, txtBaseFolder);
        }

		private void cmdBrowseTriangleFile_Click(object sender, System.EventArgs e)
		{
            FileBrowseHandler.BrowseFile("Browse for Datamine triangle file",
                "Datamine Files (*.dm)|*.dm|All Files (*.*)|*.*", _Loader.Layer, txtTrianglePath, txtBaseFolder);
		}

        public bool EditCommandText
        {
            set
            {
                // Only the point-file row is hidden; the triangle row stays visible.
                txtPointPath.Visible = value;
                cmdBrowseFile.Visible = value;
                lblPath.Visible = value;
            }
        }
        public string CommandText
        {
            // For "a.dm" and "b.dm" this gives "a.dm,b.dm"; two empty boxes give ",".
            get { return txtPointPath.Text + "," + txtTrianglePath.Text; }
            set
            {
                // A value with no comma fills only the point path and clears the triangle path;
                // parts after the second are dropped.
                string[] cmds = VU.StringUtils.RemoveUnNeededWhiteSpace(value).Split(",".ToCharArray());
                if(cmds != null && cmds.Length > 0)
                    txtPointPath.Text = cmds[0];
                else
                    txtPointPath.Text = "";
                if(cmds != null && cmds.Length > 1)
                    txtTrianglePath.Text = cmds[1];
                else
                    txtTrianglePath.Text = "";
            }
        }

	}
}
