/*
 * Lets the user pick one layer from a list of their descriptions. Items are added in the same
 * order as Entries, so SelectedIndex gives the chosen layer's position in Entries. A single click
 * activates an item, which closes the form with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;

namespace BrireLix.Spatial.Controls
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class frmChooseSource : Form
	{
		private List<Layer> _Entries;

		public frmChooseSource()
		{
			InitializeComponent();
			// Closing the form any other way leaves the result as Cancel.
			this.DialogResult = DialogResult.Cancel;
		}

		public List<Layer> Entries
		{
			get { return _Entries; }
			set
			{
				_Entries = value;
				lvMain.Items.Clear();
				if (_Entries != null)
				{
					foreach (Layer entry in _Entries)
					{
						lvMain.Items.Add(entry.Description);
					}
				}
				else
				{
					lvMain.VirtualListSize = 0;
				}
			}
		}

		public int SelectedIndex
		{
			get
			{
				// The first selected item is used, since the list allows only one selection.
				return lvMain.SelectedItems[0].Index;
			}
		}

		private void lvMain_ItemActivate(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
