/*
 * Builds ID values for a layer's table from columns the user checks. Setting Layer fills the ID
 * combo with the table's numeric columns and the checklist with every column except geometry and
 * byte[] columns. Layer must be set before PossibleColumns or SelectedColumns, because its setter
 * rebuilds the checklist. OK passes the checked names, the chosen ID column and 100000 to the
 * table's CreateID and then raises the layer-data-changed event. The new-field button adds an
 * Int32 column and reselects it in the combo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmCreateIDs : Form
	{
		private Layer _Layer;
		private DataTable _Data;
		/// <summary>
		/// Preselected in the combo only when a numeric column has exactly this name, case
		/// included.
		/// </summary>
		private const string STR_DefaultIDCol = "ID";

		public frmCreateIDs()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets the field to be used as the ID
		/// </summary>
		public DataColumn IDColumn
		{
			get
			{
				return cbField.SelectedItem as DataColumn;
			}
		}

		/// <summary>
		/// Replaces all checklist items with the given names, in order.
		/// </summary>
		public IList<string> PossibleColumns
		{
			set
			{
				chklMain.Items.Clear();
				foreach (string strCol in value)
				{
					chklMain.Items.Add(strCol);
				}
			}
		}

		public IList<string> SelectedColumns
		{
			get
			{
				List<string> retVal = new List<string>();
				foreach (string strcol in chklMain.CheckedItems)
				{
					retVal.Add(strcol);
				}
				return retVal;
			}

			// Names match case-insensitively and every unmatched item is unchecked: a value of
			// {"name"} checks an item "NAME" and clears the rest.
			set
			{
				for (int n = 0; n < chklMain.Items.Count; n++)
				{
					string strCol = chklMain.Items[n].ToString();
					bool IsChecked = false;
					foreach (string strTest in value)
					{
						if (String.Compare(strTest, strCol, true) == 0)
						{
							IsChecked = true;
							break;
						}
					}
					chklMain.SetItemChecked(n, IsChecked);
				}
			}
		}

		public Layer Layer
		{
			get
			{
				return _Layer;
			}
			set
			{
				_Layer = value;
				// SetFieldOptions must run first because it sets _Data, which SetAvailableColumns
				// reads.
				SetFieldOptions(STR_DefaultIDCol);
				SetAvailableColumns();
			}
		}

		private void SetAvailableColumns()
		{
			chklMain.Items.Clear();
			if (_Data != null)
			{
				List<string> columnList = new List<string>();
				for (int n = 0; n < _Data.Columns.Count; n++)
				{
					// Geometry and binary columns are left out of the choices.
					if (_Data.Columns[n].DataType != typeof(Geometry) && _Data.Columns[n].DataType != typeof(byte[]))
					{
						columnList.Add(_Data.Columns[n].ColumnName);
					}
				}
				PossibleColumns = columnList;
			}
		}

		private void SetFieldOptions(string idFiels)
		{
			// The old binding is dropped before rebinding, and it stays empty when there is no
			// table.
			cbField.DataSource = null;

			if (_Layer != null)
			{
				// A layer whose Data is not a DataTable gives null here and an empty combo.
				_Data = _Layer.Data as DataTable;
			}
			else
			{
				_Data = null;
			}

			if (_Data != null)
			{
				var blist = new BindingList<DataColumn>();
				for (int n = 0; n < _Data.Columns.Count; n++)
				{
					Type dt = _Data.Columns[n].DataType;
					// Only double, float, Int32, Int64 and decimal columns can hold the ID; other
					// types such as Int16 or string are not offered.
					if (dt == typeof(double) || dt == typeof(float) || dt == typeof(Int32) || dt == typeof(Int64) || dt == typeof(decimal))
					{
						blist.Add(_Data.Columns[n]);
					}
				}
				cbField.DataSource = blist;
				cbField.DisplayMember = nameof(DataColumn.ColumnName);

				var defIDer = blist.FirstOrDefault(c=> c.ColumnName == idFiels);
				if(defIDer != null)
				{
					cbField.SelectedItem = defIDer;
				}
	
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{

			// Read before the wait form appears, while the checklist still has the focus state the
			// user left.
			var strColl = SelectedColumns;

			try
			{
				splshMain.ShowWaitForm();
				splshMain.SetWaitFormDescription("Calculating...");
				// Any exception from here on is shown as a "Failed" message and the dialog stays
				// open.
				_Data.CreateID(strColl, IDColumn.ColumnName, 100000);

				Layer.Engine.FireLayerDataChanged(this.Layer, EventArgs.Empty);
				MessageBox.Show("Done");
				this.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Failed: " + ex.Message);
			}
			finally
			{
				// The wait form is closed on both success and failure.
				splshMain.CloseWaitForm();
			}


		}

		/// <summary>
		/// Yields names lazily from the table's current column collection.
		/// </summary>
		private static IEnumerable<string> ColumnNames(DataTable dt)
		{
			foreach (DataColumn dataColumn in dt.Columns)
			{
				yield return dataColumn.ColumnName;
			}
		}

		private void btnAddIDField_Click(object sender, EventArgs e)
		{

			if (this.Layer == null) return;

			var dT = Layer.Data as DataTable;
			if (dT == null) return;

			using (frmNewColumnName format = new frmNewColumnName())
			{
			// Add used column names to form
			format.UsedColumns = ColumnNames(dT);
			format.Text = "New ID Column";
			if (format.ShowDialog() == DialogResult.OK)
			{
				var newColumnName = format.ColumnName;
				// An Int32 column passes the numeric filter, so SetFieldOptions can preselect it;
				// the checklist is not rebuilt and does not list it.
				dT.Columns.Add(newColumnName, typeof(Int32));
				SetFieldOptions(newColumnName);
			}
			}
		}
	}
}
