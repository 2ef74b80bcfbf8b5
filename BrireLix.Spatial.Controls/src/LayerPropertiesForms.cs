// The small dialogs the layer properties panel (ucLayerProperties) and its projection page open, which the
// part names and nothing defines: the preset palette window, the scene-tip editor, the image path dialog,
// the layer-set projections list, and the loader panels' wait form.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Pallette;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
	/// <summary>
	/// A palette of presets of one kind (IPallet.Name, kept in its own file under the default palette folder):
	/// adds the panel's current settings as a preset and applies a chosen preset back to the panel.
	/// </summary>
	public class frmPallette : Form
	{
		private readonly IPallet pallet;
		private readonly string confirmText;
		private readonly ListBox lstItems = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };

		internal PallatteItemList Items { get; } = new PallatteItemList();

		public frmPallette(IPallet pallet, string confirmText)
		{
			this.pallet = pallet;
			this.confirmText = confirmText;
			Items.Name = pallet.Name;
			Items.Extension = pallet.Extension;
			Items.Load(null);
			Text = pallet.Name;
			Size = new Size(320, 360);
			var btnAdd = new Button { Text = "Add current", Dock = DockStyle.Right, Width = 90 };
			var btnApply = new Button { Text = "Apply", Dock = DockStyle.Left, Width = 90 };
			var btnDelete = new Button { Text = "Delete", Dock = DockStyle.Right, Width = 90 };
			var top = new Panel { Dock = DockStyle.Top, Height = 26 };
			top.Controls.Add(txtName);
			top.Controls.Add(btnAdd);
			var bottom = new Panel { Dock = DockStyle.Bottom, Height = 28 };
			bottom.Controls.Add(btnApply);
			bottom.Controls.Add(btnDelete);
			Controls.Add(lstItems);
			Controls.Add(top);
			Controls.Add(bottom);
			btnAdd.Click += (s, e) => AddCurrent(txtName.Text);
			btnApply.Click += (s, e) => ApplyItem(lstItems.SelectedIndex, true);
			lstItems.DoubleClick += (s, e) => ApplyItem(lstItems.SelectedIndex, true);
			btnDelete.Click += (s, e) => DeleteItem(lstItems.SelectedIndex);
			RefreshList();
		}

		/// <summary>Opens the palette of the pallet's kind beside the owner.</summary>
		public static void Show(IWin32Window owner, IPallet pallet, string confirmText)
		{
			new frmPallette(pallet, confirmText).Show(owner);
		}

		private void RefreshList()
		{
			lstItems.Items.Clear();
			foreach (PalletteItem item in Items)
				lstItems.Items.Add(string.IsNullOrEmpty(item.Description) ? item.Name : item.Name + " - " + item.Description);
		}

		/// <summary>Keeps the panel's current values as a new preset and saves the palette.</summary>
		internal void AddCurrent(string name)
		{
			var item = new PalletteItem { Name = string.IsNullOrWhiteSpace(name) ? pallet.Name + " " + (Items.Count + 1) : name.Trim() };
			pallet.GetValues(item);
			Items.Add(item);
			Items.Save(null);
			RefreshList();
		}

		/// <summary>Applies the preset at index to the panel (after the confirmation, when there is one).</summary>
		internal bool ApplyItem(int index, bool ask)
		{
			if (index < 0 || index >= Items.Count)
				return false;
			if (ask && !string.IsNullOrEmpty(confirmText) && MessageBox.Show(this, confirmText, Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
				return false;
			bool done = pallet.SetValues(Items[index]);
			if (!done && ask)
				MessageBox.Show(this, "The preset could not be applied.", Text);
			return done;
		}

		private void DeleteItem(int index)
		{
			if (index < 0 || index >= Items.Count)
				return;
			Items.RemoveAt(index);
			Items.Save(null);
			RefreshList();
		}
	}

	/// <summary>Edits a layer's scene tip (rich text); the fields of DataSource are listed and inserted as [name].</summary>
	public class frmSceneTip : Form
	{
		private readonly RichTextBox rtb = new RichTextBox { Dock = DockStyle.Fill };
		private readonly ListBox lstFields = new ListBox { Dock = DockStyle.Right, Width = 150, IntegralHeight = false };
		private object dataSource;

		public frmSceneTip()
		{
			Text = "Scene tip";
			Size = new Size(560, 380);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnOk);
			Controls.Add(rtb);
			Controls.Add(lstFields);
			Controls.Add(buttons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			lstFields.DoubleClick += (s, e) => { if (lstFields.SelectedItem != null) rtb.SelectedText = "[" + lstFields.SelectedItem + "]"; };
		}

		/// <summary>The fields the tip may show: the columns of a DataTable.</summary>
		public object DataSource
		{
			get => dataSource;
			set
			{
				dataSource = value;
				lstFields.Items.Clear();
				if (value is DataTable t)
					foreach (DataColumn c in t.Columns) lstFields.Items.Add(c.ColumnName);
			}
		}

		public string RTFText
		{
			get => rtb.Rtf;
			set { if (string.IsNullOrEmpty(value)) rtb.Clear(); else if (value.TrimStart().StartsWith(@"{\rtf")) rtb.Rtf = value; else rtb.Text = value; }
		}
	}

	/// <summary>Picks an image file for a theme item: the path, a browse button and a preview.</summary>
	public class frmImageProps : Form
	{
		private readonly TextBox txtPath = new TextBox { Dock = DockStyle.Fill };
		private readonly PictureBox picPreview = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

		public frmImageProps()
		{
			Text = "Image";
			Size = new Size(380, 300);
			var top = new Panel { Dock = DockStyle.Top, Height = 26 };
			var btnBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 32 };
			top.Controls.Add(txtPath);
			top.Controls.Add(btnBrowse);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnOk);
			Controls.Add(picPreview);
			Controls.Add(top);
			Controls.Add(buttons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			btnBrowse.Click += (s, e) =>
			{
				using (var dlg = new OpenFileDialog { Filter = "Images|*.png;*.bmp;*.jpg;*.jpeg;*.gif;*.ico;*.tif;*.tiff|All files|*.*" })
					if (dlg.ShowDialog(this) == DialogResult.OK) Path = dlg.FileName;
			};
			txtPath.TextChanged += (s, e) => picPreview.Image = System.IO.File.Exists(txtPath.Text) ? new ImageWrapper(txtPath.Text).Image : null;
		}

		public string Path { get => txtPath.Text; set => txtPath.Text = value ?? string.Empty; }
	}

	/// <summary>The named projections of a layer's set (name and definition), edited in a grid and kept on OK.</summary>
	public class frmLayerProjections : Form
	{
		private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		private Layer layer;

		public frmLayerProjections()
		{
			Size = new Size(560, 340);
			grid.Columns.Add("Name", "Name");
			grid.Columns.Add("Projection", "Projection");
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnOk);
			Controls.Add(grid);
			Controls.Add(buttons);
			CancelButton = btnCancel;
			btnOk.Click += (s, e) => SaveProjections();
		}

		public Layer Layer
		{
			get => layer;
			set
			{
				layer = value;
				grid.Rows.Clear();
				if (layer?.ParentSet != null)
					foreach (var p in layer.ParentSet.Projections) grid.Rows.Add(p.Key, p.Value);
			}
		}

		/// <summary>Writes the grid's named rows back as the set's projections.</summary>
		internal void SaveProjections()
		{
			if (layer?.ParentSet == null)
				return;
			grid.EndEdit();
			Dictionary<string, string> projections = layer.ParentSet.Projections;
			projections.Clear();
			foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
			{
				string name = Convert.ToString(row.Cells[0].Value)?.Trim();
				if (!string.IsNullOrEmpty(name))
					projections[name] = Convert.ToString(row.Cells[1].Value) ?? string.Empty;
			}
		}
	}
}

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>The wait form the loader panels show while they fetch values.</summary>
	public class WaitForm1 : DevExpress.XtraSplashScreen.DefaultWaitForm
	{
	}
}
