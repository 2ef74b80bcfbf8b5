/*
 * Wraps the calculated-column editor control and passes each property straight through to it. OK
 * rejects a blank name or one already used by a table column. When the column being edited is
 * renamed, it also rejects a name held by another calculated column on the layer. It closes with
 * OK only after these checks pass.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Layers;

namespace BrireLix.Spatial.Controls
{
	public partial class frmEditCalcColumn : Form
	{
		public frmEditCalcColumn()
		{
			InitializeComponent();
		}

		public System.Data.DataTable Table
		{
			get
			{
				return ucEc.Table;
			}
			set
			{
				ucEc.Table = value;
			}
		}

		public string ColumnName
		{
			get
			{
				return ucEc.ColumnName;
			}
			set
			{
				ucEc.ColumnName = value;
			}
		}

		public string Expression
		{
			get
			{
				return ucEc.Expression;
			}
			set
			{
				ucEc.Expression = value;
			}
		}

		public CalculatedColumn.ColumnTypeEnum DataType
		{
			get
			{
				return ucEc.DataType;
			}
			set
			{
				ucEc.DataType = value;
			}
		}

		public string Format
		{
			get
			{
				return ucEc.Format;
			}
			set
			{
				ucEc.Format = value;
			}
		}

		public int EditColumnIndex
		{
			get
			{
				return ucEc.EditColumnIndex;
			}
			set
			{
				ucEc.EditColumnIndex = value;
			}
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			if (String.IsNullOrWhiteSpace(ColumnName))
			{
				MessageBox.Show("Invalid column name");
				return;
			}
			if (Table != null)
			{
				// Any existing table column with this name blocks it, whether the dialog is adding
				// or editing.
				if (Table.Columns.Contains(ColumnName))
				{
					MessageBox.Show("Column name is already in use");
					return;
				}
				var l = Layer.FromObject(Table);
				// The calculated-column check runs only for a valid edit index whose name changed
				// ignoring case, so renaming "Area" to "area" skips it.
				if (l != null && EditColumnIndex >= 0 && EditColumnIndex < l.CalculatedColumns.Count && string.Compare(ColumnName, l.CalculatedColumns[EditColumnIndex].Name,true) != 0)
				{
					if (l.CalculatedColumns.Contains(ColumnName))
					{
						MessageBox.Show("Column name is already in use");
						return;
					}
				}
			}
				
			// Setting DialogResult here lets the caller read the edited properties after
			// ShowDialog returns OK.
			DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
