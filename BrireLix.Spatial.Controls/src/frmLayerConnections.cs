/*
 * Edits the named connection strings of a LayerSet. The list box shows their names, and the panel
 * beside it shows the settings UI of the loader chosen for the selected connection. Assign
 * LayerSet and Loaders before the form is shown. When the selection moves, SaveLastLoader first
 * writes the previous entry's loader settings back into its connection string. The new entry's
 * stored string is then split into a connection string and a loader name, and these fill the
 * panel.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
	public class frmLayerConnections : Form
	{
		#region Private fields definitions

		/// <summary>
		/// Scratch layer that the loader UI edits; it holds the connection string and loader of
		/// whichever entry is selected.
		/// </summary>
		private Layer m_layer;
		private LayerSet m_layerset;

		/// <summary>
		/// Index of the list entry whose settings the panel is editing, or -1 when SaveLastLoader
		/// must write nothing back.
		/// </summary>
		private int m_lastConnectionIndex = -1;

		private IContainer components;
		private ListBox lstConnections;
		private Label label1;
		private Label label2;
		private Panel pnlNamesAndConnectionString;
		private DevExpress.XtraEditors.SimpleButton btnAdd;
		private DevExpress.XtraEditors.SimpleButton btnDelete;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private Panel pnlMain;
		private ComboBox cbBoxLoaderNames;
		private Label label3;
		private DevExpress.XtraEditors.SimpleButton btnRename;

		#endregion

		public frmLayerConnections()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Asks for a name until it is unused or the dialog is cancelled, then adds the connection
		/// with a fixed default string and selects it, which loads it into the panel.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			frmNewConnectionName name;
			while (true)
			{
				name = new frmNewConnectionName();

				name.Text = "New connection name";

				if (name.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}
				else if (m_layerset.ConnectionStrings.ContainsKey(name.ConnectionName))
				{
					MessageBox.Show("Connection named '" + name.ConnectionName + "' already exists.");
				}
				else
				{
					break;
				}
			}

			m_layerset.ConnectionStrings.Add(name.ConnectionName, "Server=.\\sqlexpress;Database=Tanzania;Integrated Security=SSPI;");
			lstConnections.Items.Add(name.ConnectionName);

			lstConnections.SelectedIndex = lstConnections.Items.Count - 1;
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (lstConnections.SelectedIndex != -1)
			{
				if (MessageBox.Show("Are you sure you want to delete this connection?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;

				// Cleared first so that the SaveLastLoader call made when SelectedIndex is set
				// below returns without writing to the removed entry.
				m_lastConnectionIndex = -1;

				// The connection is removed by its name, the list box entry by its position.
				m_layerset.ConnectionStrings.Remove(lstConnections.SelectedItem.ToString());
				lstConnections.Items.RemoveAt(lstConnections.SelectedIndex);

				if (lstConnections.Items.Count > 0)
				{
					lstConnections.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// The stored string is kept, but the old entry is removed and the new one appended, so the
		/// renamed connection moves to the end of the list and is reselected there.
		/// </summary>
		private void btnRename_Click(object sender, EventArgs e)
		{
			if (lstConnections.SelectedIndex == -1)
				return;

			frmNewConnectionName name;
			while (true)
			{
				name = new frmNewConnectionName();

				name.Text = "New connection name";
				name.ConnectionName = lstConnections.SelectedItem.ToString();

				if (name.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}
				else if (string.Compare(name.ConnectionName, lstConnections.SelectedItem.ToString(), true) == 0)
				{
					return;
				}
				else if (m_layerset.ConnectionStrings.ContainsKey(name.ConnectionName))
				{
					MessageBox.Show("Connection named '" + name.ConnectionName + "' already exists.");
				}
				else
				{
					break;
				}
			}

			// Cleared for the same reason as in delete, because the entry at the old index is
			// about to be removed before the reselection below.
			m_lastConnectionIndex = -1;

			int index = lstConnections.SelectedIndex;
			string conString = m_layerset.ConnectionStrings[lstConnections.Items[index].ToString()];
			m_layerset.ConnectionStrings.Remove(lstConnections.Items[index].ToString());
			lstConnections.Items.RemoveAt(index);

			m_layerset.ConnectionStrings.Add(name.ConnectionName, conString);
			lstConnections.Items.Add(name.ConnectionName);

			lstConnections.SelectedIndex = lstConnections.Items.Count - 1;
		}

		/// <summary>
		/// Stores the panel's edits into the selected entry before closing.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			SaveLastLoader();
			Close();
		}

		/// <summary>
		/// Binds the chosen loader and the scratch layer to each other, then replaces the panel
		/// content with the loader's mapped UI, or with a DefaultLayerLoaderUICtl when GetUI gives
		/// no control; in both cases command text editing is turned off.
		/// </summary>
		private void cbBoxLoaderNames_SelectedIndexChanged(object sender, EventArgs e)
		{
			ILayerLoader loader = cbBoxLoaderNames.SelectedItem as ILayerLoader;

			loader.Layer = m_layer;
			m_layer.Loader = loader;

			pnlMain.Controls.Clear();

			Control ctl = LayerLoaderUIMaps.GetUI(loader) as Control;
			
			if (ctl != null)
				(ctl as ILayerLoaderUI).EditCommandText = false;

			if (ctl == null)
				ctl = new DefaultLayerLoaderUICtl(loader) { EditCommandText = false };

			ctl.Dock = DockStyle.Fill;

			ctl.Parent = pnlMain;
		}

		/// <summary>
		/// Setting this rebuilds the list from the set's names and creates a new scratch layer on
		/// the set's engine.
		/// </summary>
		public LayerSet LayerSet
		{
			get { return m_layerset; }
			set
			{
				m_layerset = value;
				m_layer = new Layer(m_layerset.Engine);

				lstConnections.Items.Clear();

				if (m_layerset == null)
					return;

				foreach (string item in m_layerset.ConnectionStrings.Keys)
				{
					lstConnections.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Fills the combo with fresh instances made through each loader type's public
		/// parameterless constructor, so edits go to these instances rather than to the passed
		/// ones; a type without such a constructor makes GetConstructor return null and the call
		/// fails.
		/// </summary>
		public IEnumerable<ILayerLoader> Loaders
		{
			set
			{
				cbBoxLoaderNames.Items.Clear();

				foreach (var loader in value)
				{
					cbBoxLoaderNames.Items.Add(loader.GetType().GetConstructor(new Type[] { }).Invoke(new object[] { }) as ILayerLoader);
				}
			}
		}

		/// <summary>
		/// Asks the panel's loader UI to save into the loader, then stores the merged loader name
		/// and connection string under the name at m_lastConnectionIndex.
		/// </summary>
		private void SaveLastLoader()
		{
			if (m_lastConnectionIndex == -1)
				return;

			if (m_layer.Loader != null)
			{
				if (pnlMain.Controls[0] is ILayerLoaderUI loaderUI)
					loaderUI.Save();
			}

			m_layerset.ConnectionStrings[lstConnections.Items[m_lastConnectionIndex].ToString()] =
					m_layer.MergLoaderIntoConnectionString(m_layer.Loader.Name, m_layer.ConnectionString);
		}

		private void lstConnections_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Order matters: the old entry is saved before m_lastConnectionIndex moves to the new
			// one.
			SaveLastLoader();

			m_lastConnectionIndex = lstConnections.SelectedIndex;

			if (lstConnections.SelectedIndex == -1)
			{
				pnlNamesAndConnectionString.Enabled = false;
				return;
			}

			pnlNamesAndConnectionString.Enabled = true;

			// The stored string carries both the loader name and the connection string, and each
			// is extracted from it separately.
			m_layer.ConnectionString = m_layer.GetConnectionString(m_layerset.ConnectionStrings[lstConnections.Items[m_lastConnectionIndex].ToString()]);

			string loaderName = m_layer.GetConnectionStringLoaderName(m_layerset.ConnectionStrings[lstConnections.Items[m_lastConnectionIndex].ToString()]);
			
			// A missing loader name falls back to the default; a name that matches no combo entry,
			// compared ignoring case, leaves the current combo selection unchanged.
			if (loaderName == string.Empty)
				loaderName = Spatial.VU.LayerLoaders.LoaderMaps.DefaultLayerName;

			for (int index = 0; index < cbBoxLoaderNames.Items.Count; index++)
			{
				if (string.Compare((cbBoxLoaderNames.Items[index] as ILayerLoader).Name, loaderName, true) == 0)
				{
					cbBoxLoaderNames.SelectedIndex = index;
					break;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout and event wiring; the connection panel starts disabled until an entry is
		/// selected.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLayerConnections));
			lstConnections = new ListBox();
			label1 = new Label();
			label2 = new Label();
			pnlNamesAndConnectionString = new Panel();
			pnlMain = new Panel();
			cbBoxLoaderNames = new ComboBox();
			label3 = new Label();
			btnAdd = new DevExpress.XtraEditors.SimpleButton();
			btnDelete = new DevExpress.XtraEditors.SimpleButton();
			btnOK = new DevExpress.XtraEditors.SimpleButton();
			btnRename = new DevExpress.XtraEditors.SimpleButton();
			pnlNamesAndConnectionString.SuspendLayout();
			SuspendLayout();
			
			lstConnections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			lstConnections.FormattingEnabled = true;
			lstConnections.Location = new System.Drawing.Point(12, 25);
			lstConnections.Name = "lstConnections";
			lstConnections.Size = new System.Drawing.Size(127, 303);
			lstConnections.TabIndex = 0;
			lstConnections.SelectedIndexChanged += new System.EventHandler(lstConnections_SelectedIndexChanged);
			
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(9, 7);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(95, 13);
			label1.TabIndex = 1;
			label1.Text = "Saved Connections:";
			
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(146, 7);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(102, 13);
			label2.TabIndex = 2;
			label2.Text = "Namns and Data:";
			
			pnlNamesAndConnectionString.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlNamesAndConnectionString.Controls.Add(pnlMain);
			pnlNamesAndConnectionString.Controls.Add(cbBoxLoaderNames);
			pnlNamesAndConnectionString.Controls.Add(label3);
			pnlNamesAndConnectionString.Enabled = false;
			pnlNamesAndConnectionString.Location = new System.Drawing.Point(149, 25);
			pnlNamesAndConnectionString.Name = "pnlNamesAndConnectionString";
			pnlNamesAndConnectionString.Size = new System.Drawing.Size(421, 305);
			pnlNamesAndConnectionString.TabIndex = 3;
			
			pnlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlMain.Location = new System.Drawing.Point(0, 31);
			pnlMain.Name = "pnlMain";
			pnlMain.Size = new System.Drawing.Size(421, 274);
			pnlMain.TabIndex = 2;
			
			cbBoxLoaderNames.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cbBoxLoaderNames.DisplayMember = "Name";
			cbBoxLoaderNames.DropDownStyle = ComboBoxStyle.DropDownList;
			cbBoxLoaderNames.FormattingEnabled = true;
			cbBoxLoaderNames.Location = new System.Drawing.Point(54, 4);
			cbBoxLoaderNames.Name = "cbBoxLoaderNames";
			cbBoxLoaderNames.Size = new System.Drawing.Size(364, 21);
			cbBoxLoaderNames.TabIndex = 1;
			cbBoxLoaderNames.SelectedIndexChanged += new System.EventHandler(cbBoxLoaderNames_SelectedIndexChanged);
			
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(5, 7);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(43, 13);
			label3.TabIndex = 0;
			label3.Text = "Loader:";
			
			btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnAdd.Location = new System.Drawing.Point(12, 346);
			btnAdd.Name = "btnAdd";
			btnAdd.Size = new System.Drawing.Size(75, 23);
			btnAdd.TabIndex = 4;
			btnAdd.Text = "&Add";
			btnAdd.Click += new System.EventHandler(btnAdd_Click);
			
			btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnDelete.Location = new System.Drawing.Point(93, 346);
			btnDelete.Name = "btnDelete";
			btnDelete.Size = new System.Drawing.Size(75, 23);
			btnDelete.TabIndex = 5;
			btnDelete.Text = "Delete";
			btnDelete.Click += new System.EventHandler(btnDelete_Click);
			
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Location = new System.Drawing.Point(495, 346);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(75, 23);
			btnOK.TabIndex = 6;
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(btnOK_Click);
			
			btnRename.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnRename.Location = new System.Drawing.Point(174, 346);
			btnRename.Name = "btnRename";
			btnRename.Size = new System.Drawing.Size(75, 23);
			btnRename.TabIndex = 8;
			btnRename.Text = "Rename";
			btnRename.Click += new System.EventHandler(btnRename_Click);
			
			AcceptButton = btnOK;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(582, 381);
			Controls.Add(btnRename);
			Controls.Add(btnOK);
			Controls.Add(btnDelete);
			Controls.Add(btnAdd);
			Controls.Add(pnlNamesAndConnectionString);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(lstConnections);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MinimumSize = new System.Drawing.Size(440, 271);
			Name = "frmLayerConnections";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Layer Connections";
			pnlNamesAndConnectionString.ResumeLayout(false);
			pnlNamesAndConnectionString.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
