// The named-connection dialogs' pieces that the part names and nothing defines: the name prompt of
// frmLayerConnections, and a named connection that keeps the loader it was made with (frmLayerConnections,
// frmDBConnection): "Loader=<loader name>" on the first line, the connection string after it.
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
	/// <summary>Asks for a connection's name.</summary>
	public class frmNewConnectionName : Form
	{
		private readonly TextBox txtName = new TextBox { Dock = DockStyle.Top };

		public frmNewConnectionName()
		{
			Size = new Size(320, 110);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnOk);
			Controls.Add(txtName);
			Controls.Add(buttons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
		}

		public string ConnectionName { get => txtName.Text.Trim(); set => txtName.Text = value; }
	}

	public static class LayerConnectionLoaders
	{
		private const string LoaderPrefix = "Loader=";

		/// <summary>The connection string with the loader's name kept before it.</summary>
		public static string MergLoaderIntoConnectionString(this Layer layer, string loaderName, string connectionString)
			=> string.IsNullOrEmpty(loaderName) ? connectionString ?? string.Empty : LoaderPrefix + loaderName + "\n" + (connectionString ?? string.Empty);

		/// <summary>The connection string of a stored connection, without its loader line.</summary>
		public static string GetConnectionString(this Layer layer, string stored)
		{
			stored = stored ?? string.Empty;
			int nl = stored.IndexOf('\n');
			return stored.StartsWith(LoaderPrefix, StringComparison.Ordinal) && nl >= 0 ? stored.Substring(nl + 1) : stored;
		}

		/// <summary>The loader name of a stored connection, or empty when it keeps none.</summary>
		public static string GetConnectionStringLoaderName(this Layer layer, string stored)
		{
			stored = stored ?? string.Empty;
			int nl = stored.IndexOf('\n');
			return stored.StartsWith(LoaderPrefix, StringComparison.Ordinal) && nl >= 0 ? stored.Substring(LoaderPrefix.Length, nl - LoaderPrefix.Length) : string.Empty;
		}
	}
}

namespace BrireLix.Spatial.VU.LayerLoaders
{
	/// <summary>The loader a stored connection without a loader name is opened with (the SQL Server loader, whose connections the dialog starts with).</summary>
	public static class LoaderMaps
	{
		public static string DefaultLayerName => new BrireLix.Spatial.LayerLoaders.SqlLayerLoader().Name;
	}
}
