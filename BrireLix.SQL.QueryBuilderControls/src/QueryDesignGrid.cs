/*
 * Provides a WinForms control that shows a DevExpress grid of query rows and turns those rows into
 * SQL clause text. Each QueryRow holds one expression with its output flag, aggregate, alias, sort
 * settings and seventeen criteria slots, and a QueryRowList binds those rows to the grid. Row
 * updates and Delete-key removals raise GridChanged and then show only the criteria columns in use
 * plus one blank; plain cell edits raise GridChanged alone. The Generate methods each read the
 * same rows on their own to build the select list, ORDER BY, GROUP BY, WHERE and HAVING text,
 * without the leading clause keyword.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.QueryBuilderControls
{
	/// <summary>
	/// A datagrid control that represents the selected fields of Sql statement.
	/// The items are abstractly defined as an IBindingList 
	/// </summary>
	public class QueryDesignGrid : UserControl
	{
		/// <summary>
		/// Parameterless callback raised after cell edits, row updates and Delete-key removals, so
		/// listeners must re-read the rows or call the Generate methods themselves.
		/// </summary>
		public delegate void GridChangedDelegate();

		/// <summary>
		/// InitializeComponent must run first because it creates gridControl and the criteria
		/// columns that the binding and AdjustVisibility use.
		/// </summary>
		public QueryDesignGrid()
		{
			InitializeComponent();

			gridControl.DataSource = items;
			AdjustVisibility();
		}

		/// <summary>
		/// One grid row, meaning one expression in the designed query. Its public properties are
		/// the field names that the designer binds to the grid columns, so renaming a property
		/// breaks its column.
		/// </summary>
		public class QueryRow
		{
			private bool output;
			private string expression = String.Empty;
			private ISQLDialect dialect;
			private AggregateTypeCode aggregate;
			private string alias = String.Empty;
			private OrderTypeCode sort;
			private int sortPriority;
			/// <summary>
			/// Seventeen empty slots, one for each of the Or0 to Or16 properties and columns.
			/// SetCriteria can grow the list past this length.
			/// </summary>
			private List<string> criteria = new List<string>(new string[] { string.Empty, string.Empty,
				 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				 string.Empty, string.Empty, string.Empty});

			public QueryRow()
			{
			}

			public bool Output
			{
				get
				{
					return output;
				}
				set
				{
					this.output = value;
				}
			}

			public string Expression
			{
				get
				{
					return expression;
				}
				set
				{
					this.expression = value;
				}
			}

			public ISQLDialect Dialect
			{
				get
				{
					return dialect;
				}
				set
				{
					this.dialect = value;
				}
			}

			public AggregateTypeCode Aggregate
			{
				get
				{
					return aggregate;
				}
				set
				{
					this.aggregate = value;
				}
			}

			/// <summary>
			/// Alias is normalized with whatever row Dialect is set at assignment time, so assign
			/// Dialect before Alias if normalization should depend on it.
			/// </summary>
			public string Alias
			{
				get
				{
					return alias;
				}
				set
				{
					this.alias = ObjectNames.Normalize(value, dialect);
				}
			}

			public OrderTypeCode Sort
			{
				get
				{
					return sort;
				}
				set
				{
					this.sort = value;
				}
			}

			public int SortPriority
			{
				get
				{
					return sortPriority;
				}
				set
				{
					this.sortPriority = value;
				}
			}

			public List<string> Criteria
			{
				get
				{
					return criteria;
				}
			}

			/// <summary>
			/// Scans from the end for the last slot that is not blank after trimming and returns
			/// its index plus one. For example, if only slot 2 holds "&gt; 5", the result is 3. If
			/// every slot is blank, the loop ends with i at -1 and the result is 0.
			/// </summary>
			public int CriteriaCount()
			{
				int i = 0;
				for (i = criteria.Count - 1; i >= 0; i--)
				{
					if (criteria[i].Trim() != String.Empty)
						break;
				}
				return i + 1;
			}

			/// <summary>
			/// An index past the list's end reads as an empty string instead of throwing, which
			/// lets callers probe any index up to the widest row.
			/// </summary>
			public string GetCriteria(int index)
			{
				if (index >= criteria.Count)
					return String.Empty;
				return criteria[index];
			}

			/// <summary>
			/// Pads the list with empty strings until the index exists, so a write never fails on
			/// length. For example, SetCriteria(20, "x") on the 17-slot list adds four entries
			/// first.
			/// </summary>
			public void SetCriteria(int index, string value)
			{
				while (index >= criteria.Count)
					criteria.Add(String.Empty);
				criteria[index] = value;
			}

			/// <summary>
			/// Or0 to Or16 expose the criteria slots as separate properties so that each can be
			/// bound to its own grid column by field name.
			/// </summary>
			public string Or0
			{
				get
				{
					return GetCriteria(0);
				}
				set
				{
					SetCriteria(0, value);
				}
			}

			public string Or1
			{
				get
				{
					return GetCriteria(1);
				}
				set
				{
					SetCriteria(1, value);
				}
			}

			public string Or2
			{
				get
				{
					return GetCriteria(2);
				}
				set
				{
					SetCriteria(2, value);
				}
			}

			public string Or3
			{
				get
				{
					return GetCriteria(3);
				}
				set
				{
					SetCriteria(3, value);
				}
			}

			public string Or4
			{
				get
				{
					return GetCriteria(4);
				}
				set
				{
					SetCriteria(4, value);
				}
			}

			public string Or5
			{
				get
				{
					return GetCriteria(5);
				}
				set
				{
					SetCriteria(5, value);
				}
			}

			public string Or6
			{
				get
				{
					return GetCriteria(6);
				}
				set
				{
					SetCriteria(6, value);
				}
			}

			public string Or7
			{
				get
				{
					return GetCriteria(7);
				}
				set
				{
					SetCriteria(7, value);
				}
			}

			public string Or8
			{
				get
				{
					return GetCriteria(8);
				}
				set
				{
					SetCriteria(8, value);
				}
			}

			public string Or9
			{
				get
				{
					return GetCriteria(9);
				}
				set
				{
					SetCriteria(9, value);
				}
			}

			public string Or10
			{
				get
				{
					return GetCriteria(10);
				}
				set
				{
					SetCriteria(10, value);
				}
			}

			public string Or11
			{
				get
				{
					return GetCriteria(11);
				}
				set
				{
					SetCriteria(11, value);
				}
			}

			public string Or12
			{
				get
				{
					return GetCriteria(12);
				}
				set
				{
					SetCriteria(12, value);
				}
			}

			public string Or13
			{
				get
				{
					return GetCriteria(13);
				}
				set
				{
					SetCriteria(13, value);
				}
			}

			public string Or14
			{
				get
				{
					return GetCriteria(14);
				}
				set
				{
					SetCriteria(14, value);
				}
			}

			public string Or15
			{
				get
				{
					return GetCriteria(15);
				}
				set
				{
					SetCriteria(15, value);
				}
			}

			public string Or16
			{
				get
				{
					return GetCriteria(16);
				}
				set
				{
					SetCriteria(16, value);
				}
			}

		}

		/// <summary>
		/// A minimal IBindingList over List&lt;QueryRow&gt;. Searching, sorting and indexes are
		/// no-ops, and only AddNew raises ListChanged.
		/// </summary>
		public class QueryRowList : List<QueryRow>, IBindingList
		{
			public QueryRowList()
			{
			}

			#region Implementation of IBindingList

			public void AddIndex(
					PropertyDescriptor property
					)
			{
			}

			/// <summary>
			/// Creates a row with Output already checked, appends it, and reports an ItemAdded
			/// change at its new index, which is Count - 1 after the Add.
			/// </summary>
			public Object
			AddNew()
			{
				QueryRow a = new QueryRow();

				a.Output = true;

				Add(a);

				if (ListChanged != null)
					ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, Count - 1));

				return a;
			}

			public bool
			AllowEdit
			{
				get
				{
					return true;
				}
			}

			public bool
			AllowNew
			{
				get
				{
					return true;
				}
			}

			public bool
			AllowRemove
			{
				get
				{
					return true;
				}
			}

			public void
			ApplySort(
			PropertyDescriptor property,
			ListSortDirection direction
			)
			{
			}

			public int
			Find(
			PropertyDescriptor property,
			Object key
			)
			{
				// Searching is not supported, so the list always reports no match.
				return -1;
			}

			public bool
			IsSorted
			{
				get
				{
					return false;
				}
			}

			public event ListChangedEventHandler
			ListChanged;

			public void
			RemoveIndex(
			PropertyDescriptor property
			)
			{
			}

			public void
			RemoveSort()
			{
			}

			public ListSortDirection
			SortDirection
			{
				get
				{
					return ListSortDirection.Ascending;
				}
			}

			public PropertyDescriptor
			SortProperty
			{
				get
				{
					return null;
				}
			}

			public bool
			SupportsChangeNotification
			{
				get
				{
					// The list reports no change notification, even though AddNew still raises
					// ListChanged. RefreshItems is the way to make the grid show changes made from
					// code.
					return false;
				}
			}

			public bool
			SupportsSearching
			{
				get
				{
					return false;
				}
			}

			public bool
			SupportsSorting
			{
				get
				{
					return false;
				}
			}

			#endregion
		}

		[NonSerialized]
		QueryRowList items = new QueryRowList();

		public QueryRowList Items
		{
			get
			{
				return items;
			}
			// Replacing the list rebinds the grid and recomputes which criteria columns show, so
			// callers need not call RefreshItems afterwards.
			set
			{
				items = value;
				gridControl.DataSource = items;
				AdjustVisibility();
			}
		}

		/// <summary>
		/// Returns the index of the first row whose trimmed expression equals the trimmed argument,
		/// ignoring case, or -1 when none matches. For example, " Name" matches "name".
		/// </summary>
		public int FindColumn(string expression)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (String.Compare(items[i].Expression.Trim(), expression.Trim(), true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Same match as the other overload, but the row's aggregate must also be exactly agg, so
		/// one expression may appear once per aggregate.
		/// </summary>
		public int FindColumn(string expression, AggregateTypeCode agg)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (String.Compare(items[i].Expression.Trim(), expression.Trim(), true) == 0
					&& items[i].Aggregate == agg)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Call after changing rows or their criteria from code, so the grid redraws and the
		/// criteria columns are shown again for the new widths.
		/// </summary>
		public void RefreshItems()
		{
			gridControl.RefreshDataSource();
			AdjustVisibility();
		}

		/// <summary>
		/// The drop-down choices offered in the Expression column. Callers fill this collection,
		/// and users may still type other text.
		/// </summary>
		public DevExpress.XtraEditors.Controls.ComboBoxItemCollection ExpressionItems
		{
			get
			{
				return cbExpression.Items;
			}
		}

		/// <summary>
		/// Count of criteria grid columns
		/// </summary>
		private int GetCriteriaCount()
		{
			int result = 0;
			foreach (QueryRow row in items)
			{
				result = Math.Max(result, row.CriteriaCount());
			}
			return result;
		}

		/// <summary>
		/// Shows the criteria columns in use plus one blank column for the next OR group. For
		/// example, if the widest row uses slots 0 to 2, the limit becomes 4 and Or0 to Or3 are
		/// visible. With no criteria, only Or0 shows. The code assumes that colOr0 and the criteria
		/// columns after it are the last columns in gridView.Columns.
		/// </summary>
		private void AdjustVisibility()
		{
			int iLimit = GetCriteriaCount();
			iLimit++;
			int iBase = gridView.Columns.IndexOf(colOr0);
			for (int i = iBase; i < gridView.Columns.Count; i++)
			{
				gridView.Columns[i].Visible = ((i - iBase) < iLimit);
			}
		}

		public event GridChangedDelegate GridChanged;

		/// <summary>
		/// A committed row may add or clear criteria, so visibility is recomputed after listeners
		/// are told.
		/// </summary>
		private void gridView_RowUpdated(object sender, RowObjectEventArgs e)
		{
			if (GridChanged != null)
				GridChanged();
			AdjustVisibility();
		}

		/// <summary>
		/// Deletes every selected row when Delete is pressed, then notifies listeners and
		/// recomputes visibility, since the widest criteria row may be gone.
		/// </summary>
		private void gridControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				foreach (int ch in gridView.GetSelectedRows())
				{
					gridView.DeleteRow(ch);
				}
				if (GridChanged != null)
					GridChanged();
				AdjustVisibility();
			}
		}

		/// <summary>
		/// Unlike row updates, a single cell edit does not recompute column visibility. The new
		/// blank column appears once the row is committed.
		/// </summary>
		private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (GridChanged != null)
				GridChanged();
		}

		/// <summary>
		/// The dialect used by this control. Here it only decides whether an alias is written with
		/// AS. Each QueryRow keeps its own separate Dialect.
		/// </summary>
		private ISQLDialect dialect;

		public ISQLDialect Dialect
		{
			get
			{
				return dialect;
			}
			set
			{
				dialect = value;
			}
		}

		/// <summary>
		/// Joins the rows with Output checked, in list order, separated by commas. An aggregated
		/// row is written as the aggregate text with the expression in parentheses. An alias
		/// follows with " AS " when no dialect is set or the dialect supports it, and otherwise
		/// with a single space.
		/// </summary>
		public string GenerateSelectColumns()
		{
			StringBuilder sb = new StringBuilder();

			foreach (QueryRow row in items)
			{
				if (row.Output)
				{
					if (sb.Length > 0)
						sb.Append(", ");

					string aggregate = SQLDisplay.AggregateToString(row.Aggregate);

					if (!String.IsNullOrEmpty(aggregate))
					{
						sb.Append(aggregate);
						sb.Append('(');
						sb.Append(row.Expression);
						sb.Append(')');
					}
					else
					{
						sb.Append(row.Expression);
					}

					if (!String.IsNullOrEmpty(row.Alias))
					{
						if (dialect == null || dialect.SupportsAsForColumns())
							sb.Append(" AS ");
						else
							sb.Append(' ');
						sb.Append(row.Alias);
					}
				}
			}

			return sb.ToString();
		}


		/// <summary>
		/// Takes the rows whose Sort is not None and orders them by SortPriority. List.Sort is not
		/// stable, so rows with equal priority may not keep their grid order. Ascending rows get no
		/// suffix, and descending rows get " DESC".
		/// </summary>
		public string GenerateOrderColumns()
		{
			StringBuilder sb = new StringBuilder();
			List<QueryRow> toSort = new List<QueryRow>();

			foreach (QueryRow row in items)
			{
				if (row.Sort != OrderTypeCode.None)
					toSort.Add(row);
			}

			toSort.Sort(
				delegate(QueryRow row1, QueryRow row2)
				{
					return row1.SortPriority.CompareTo(row2.SortPriority);
				}
				);

			foreach (QueryRow row in toSort)
			{
				if (sb.Length > 0)
					sb.Append(", ");

				sb.Append(row.Expression);
				if (row.Sort == OrderTypeCode.Descending)
					sb.Append(" DESC");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns empty unless at least one row has an aggregate. In that case it lists the
		/// expression of every row with no aggregate, whether or not Output is checked.
		/// </summary>
		public string GenerateGroupByColumns()
		{
			StringBuilder sb = new StringBuilder();

			bool hasAggregate = false;
			foreach (QueryRow row in items)
			{
				if (row.Aggregate != AggregateTypeCode.None)
				{
					hasAggregate = true;
					break;
				}
			}

			if (!hasAggregate)
				return sb.ToString();

			foreach (QueryRow row in items)
			{
				if (row.Aggregate == AggregateTypeCode.None)
				{
					if (sb.Length > 0)
						sb.Append(", ");

					sb.Append(row.Expression);
				}
			}

			return sb.ToString();
		}

		public string GenerateWhere()
		{
			StringBuilder sb = new StringBuilder();

			bool hasAggregate = false;
			foreach (QueryRow row in items)
			{
				if (row.Aggregate != AggregateTypeCode.None)
				{
					hasAggregate = true;
					break;
				}
			}

			// Criteria are read up to the widest row's CriteriaCount; a shorter row reads as empty there.
			int maxor = GetCriteriaCount();
			// Each criteria index is one OR group. Matching rows within a group are joined with
			// AND, and the first match of a later group is prefixed with OR. SQL binds AND before
			// OR, so rows Price "> 10" and Qty "< 5" in slot 0 plus Price "= 0" in slot 1 give
			// (Price > 10) AND (Qty < 5) OR (Price = 0).
			for (int index = 0; index < maxor; index++)
			{
				int maxand = 0;

				foreach (QueryRow row in items)
				{
					if (row.GetCriteria(index) != String.Empty)
					{
						// When any aggregate is present, only Where rows filter here and the
						// aggregated rows go to HAVING. Without aggregates, None and Where rows
						// both filter here.
						if ((hasAggregate && row.Aggregate == AggregateTypeCode.Where) ||
							(!hasAggregate && (row.Aggregate == AggregateTypeCode.None || row.Aggregate == AggregateTypeCode.Where)))
						{
							if (maxand > 0)
								sb.Append(" AND ");
							else if (index > 0)
								sb.Append(" OR ");

							maxand++;

							// A row with a blank expression writes its criterion alone, so a whole
							// condition can be typed into a criteria cell.
							if (row.Expression.Trim() != String.Empty)
							{
								sb.Append('(');
								sb.Append(row.Expression);
								sb.Append(' ');
								sb.Append(row.GetCriteria(index));
								sb.Append(')');
							}
							else
							{
								sb.Append('(');
								sb.Append(row.GetCriteria(index));
								sb.Append(')');
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Uses the same OR-group and AND layout as GenerateWhere, but only for rows whose
		/// aggregate is neither None nor Where. The expression is wrapped in the aggregate text
		/// before the criterion, so a Sum row with "&gt; 100" gives the aggregate text followed by
		/// (expr) &gt; 100, all in parentheses.
		/// </summary>
		public string GenerateHaving()
		{
			StringBuilder sb = new StringBuilder();

			int maxor = GetCriteriaCount();
			for (int index = 0; index < maxor; index++)
			{
				int maxand = 0;

				foreach (QueryRow row in items)
				{
					if (row.GetCriteria(index) != String.Empty && row.Aggregate != AggregateTypeCode.Where && row.Aggregate != AggregateTypeCode.None)
					{
						if (maxand > 0)
							sb.Append(" AND ");
						else if (index > 0)
							sb.Append(" OR ");

						maxand++;

						string aggregate = SQLDisplay.AggregateToString(row.Aggregate);

						if (row.Expression.Trim() != String.Empty)
						{
							sb.Append('(');
							if (aggregate != String.Empty)
							{
								sb.Append(aggregate);
								sb.Append('(');
							}
							sb.Append(row.Expression);
							if (aggregate != String.Empty)
								sb.Append(')');
							sb.Append(' ');
							sb.Append(row.GetCriteria(index));
							sb.Append(')');
						}
						else
						{
							sb.Append('(');
							sb.Append(row.GetCriteria(index));
							sb.Append(')');
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The grid and its single view. The view's columns and their field names define the
		/// binding to the QueryRow properties.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridControl;
		private GridView gridView;
		private GridColumn colOutput;
		private GridColumn colExpression;
		private GridColumn colSort;
		private GridColumn colAlias;
		private GridColumn colSortPriority;
		/// <summary>
		/// Editors shared through the grid's repository. The sort, aggregate and priority combo
		/// boxes hold fixed item lists, and cbExpression is filled through ExpressionItems.
		/// </summary>
		private RepositoryItemCheckEdit cbOutput;
		private RepositoryItemComboBox cbExpression;
		private RepositoryItemComboBox cbSort;
		private RepositoryItemComboBox cbAggregate;
		private RepositoryItemComboBox cbSortPriority;
		private GridColumn colAggregate;
		/// <summary>
		/// The criteria columns, bound to Or0 to Or16. Only colOr0 is visible at design time, and
		/// AdjustVisibility toggles the rest at run time.
		/// </summary>
		private GridColumn colOr0;
		private GridColumn colOr1;
		private GridColumn colOr2;
		private GridColumn colOr3;
		private GridColumn colOr4;
		private GridColumn colOr5;
		private GridColumn colOr6;
		private GridColumn colOr7;
		private GridColumn colOr8;
		private GridColumn colOr9;
		private GridColumn colOr10;
		private GridColumn colOr11;
		private GridColumn colOr12;
		private GridColumn colOr13;
		private GridColumn colOr14;
		private GridColumn colOr15;
		private GridColumn colOr16;
		/// <summary>
		/// Hosts the grid so the view can be split. The grid is added to Panel1 rather than
		/// straight to the control.
		/// </summary>
		private DevExpress.XtraGrid.GridSplitContainer gridSplitContainer1;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			gridControl = new DevExpress.XtraGrid.GridControl();
			gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			colOutput = new DevExpress.XtraGrid.Columns.GridColumn();
			cbOutput = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			colExpression = new DevExpress.XtraGrid.Columns.GridColumn();
			cbExpression = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			colAggregate = new DevExpress.XtraGrid.Columns.GridColumn();
			cbAggregate = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			colAlias = new DevExpress.XtraGrid.Columns.GridColumn();
			colSort = new DevExpress.XtraGrid.Columns.GridColumn();
			cbSort = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			colSortPriority = new DevExpress.XtraGrid.Columns.GridColumn();
			cbSortPriority = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			colOr0 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr1 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr2 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr3 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr4 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr5 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr6 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr7 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr8 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr9 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr10 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr11 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr12 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr13 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr14 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr15 = new DevExpress.XtraGrid.Columns.GridColumn();
			colOr16 = new DevExpress.XtraGrid.Columns.GridColumn();
			gridSplitContainer1 = new DevExpress.XtraGrid.GridSplitContainer();
			((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
			((System.ComponentModel.ISupportInitialize)cbOutput).BeginInit();
			((System.ComponentModel.ISupportInitialize)cbExpression).BeginInit();
			((System.ComponentModel.ISupportInitialize)cbAggregate).BeginInit();
			((System.ComponentModel.ISupportInitialize)cbSort).BeginInit();
			((System.ComponentModel.ISupportInitialize)cbSortPriority).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridSplitContainer1).BeginInit();
			gridSplitContainer1.SuspendLayout();
			SuspendLayout();
			// 
			// gridControl
			// 
			gridControl.Dock = DockStyle.Fill;
			gridControl.Location = new Point(0, 0);
			gridControl.MainView = gridView;
			gridControl.Name = "gridControl";
			gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { cbOutput, cbExpression, cbSort, cbAggregate, cbSortPriority });
			gridControl.Size = new Size(713, 229);
			gridControl.TabIndex = 1;
			gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
			gridControl.KeyDown += new KeyEventHandler(gridControl_KeyDown);
			// 
			// gridView
			// 
			gridView.Columns.AddRange(new GridColumn[] { colOutput, colExpression, colAggregate, colAlias, colSort, colSortPriority, colOr0, colOr1, colOr2, colOr3, colOr4, colOr5, colOr6, colOr7, colOr8, colOr9, colOr10, colOr11, colOr12, colOr13, colOr14, colOr15, colOr16 });
			gridView.GridControl = gridControl;
			gridView.Name = "gridView";
			gridView.OptionsCustomization.AllowColumnMoving = false;
			gridView.OptionsCustomization.AllowFilter = false;
			gridView.OptionsCustomization.AllowGroup = false;
			gridView.OptionsCustomization.AllowSort = false;
			gridView.OptionsDetail.AllowZoomDetail = false;
			gridView.OptionsDetail.EnableMasterViewMode = false;
			gridView.OptionsDetail.ShowDetailTabs = false;
			gridView.OptionsDetail.SmartDetailExpand = false;
			gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.CellValueChanged += new CellValueChangedEventHandler(gridView_CellValueChanged);
			gridView.RowUpdated += new RowObjectEventHandler(gridView_RowUpdated);
			// 
			// colOutput
			// 
			colOutput.Caption = "Output";
			colOutput.ColumnEdit = cbOutput;
			colOutput.FieldName = "Output";
			colOutput.Name = "colOutput";
			colOutput.OptionsColumn.FixedWidth = true;
			colOutput.Visible = true;
			colOutput.VisibleIndex = 0;
			colOutput.Width = 66;
			// 
			// cbOutput
			// 
			cbOutput.AutoHeight = false;
			cbOutput.Name = "cbOutput";
			// 
			// colExpression
			// 
			colExpression.Caption = "Expression";
			colExpression.ColumnEdit = cbExpression;
			colExpression.FieldName = "Expression";
			colExpression.Name = ".";
			colExpression.Visible = true;
			colExpression.VisibleIndex = 1;
			colExpression.Width = 108;
			// 
			// cbExpression
			// 
			cbExpression.AutoHeight = false;
			cbExpression.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			cbExpression.Name = "cbExpression";
			// 
			// colAggregate
			// 
			colAggregate.Caption = "Aggregate";
			colAggregate.ColumnEdit = cbAggregate;
			colAggregate.FieldName = "Aggregate";
			colAggregate.Name = "colAggregate";
			colAggregate.OptionsColumn.FixedWidth = true;
			colAggregate.Visible = true;
			colAggregate.VisibleIndex = 2;
			colAggregate.Width = 85;
			// 
			// cbAggregate
			// 
			cbAggregate.AutoHeight = false;
			cbAggregate.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			cbAggregate.Items.AddRange(new object[] { "None", "Average", "Count", "Count Distinct", "Maximum", "Minimum", "Stdev", "Sum", "GroupBy", "Expression" });
			cbAggregate.Name = "cbAggregate";
			// 
			// colAlias
			// 
			colAlias.Caption = "Alias";
			colAlias.FieldName = "Alias";
			colAlias.Name = "colAlias";
			colAlias.Visible = true;
			colAlias.VisibleIndex = 3;
			colAlias.Width = 103;
			// 
			// colSort
			// 
			colSort.Caption = "Sort Type";
			colSort.ColumnEdit = cbSort;
			colSort.FieldName = "Sort";
			colSort.Name = "colSort";
			colSort.OptionsColumn.FixedWidth = true;
			colSort.Visible = true;
			colSort.VisibleIndex = 4;
			colSort.Width = 70;
			// 
			// cbSort
			// 
			cbSort.AutoHeight = false;
			cbSort.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			cbSort.Items.AddRange(new object[] { "None", "Ascending", "Descending" });
			cbSort.Name = "cbSort";
			// 
			// colSortPriority
			// 
			colSortPriority.Caption = "Sort Order";
			colSortPriority.ColumnEdit = cbSortPriority;
			colSortPriority.FieldName = "SortPriority";
			colSortPriority.Name = "colSortPriority";
			colSortPriority.OptionsColumn.FixedWidth = true;
			colSortPriority.Visible = true;
			colSortPriority.VisibleIndex = 5;
			colSortPriority.Width = 73;
			// 
			// cbSortPriority
			// 
			cbSortPriority.AutoHeight = false;
			cbSortPriority.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			cbSortPriority.Items.AddRange(new object[] { "0", "1", "2", "3", "4" });
			cbSortPriority.Name = "cbSortPriority";
			// 
			// colOr0
			// 
			colOr0.Caption = "And";
			colOr0.FieldName = "Or0";
			colOr0.Name = "colOr0";
			colOr0.Visible = true;
			colOr0.VisibleIndex = 6;
			colOr0.Width = 118;
			// 
			// colOr1
			// 
			colOr1.Caption = "Or";
			colOr1.FieldName = "Or1";
			colOr1.Name = "colOr1";
			// 
			// colOr2
			// 
			colOr2.Caption = "Or";
			colOr2.FieldName = "Or2";
			colOr2.Name = "colOr2";
			// 
			// colOr3
			// 
			colOr3.Caption = "Or";
			colOr3.FieldName = "Or3";
			colOr3.Name = "colOr3";
			// 
			// colOr4
			// 
			colOr4.Caption = "Or";
			colOr4.FieldName = "Or4";
			colOr4.Name = "colOr4";
			// 
			// colOr5
			// 
			colOr5.Caption = "Or";
			colOr5.FieldName = "Or5";
			colOr5.Name = "colOr5";
			// 
			// colOr6
			// 
			colOr6.Caption = "Or";
			colOr6.FieldName = "Or6";
			colOr6.Name = "colOr6";
			// 
			// colOr7
			// 
			colOr7.Caption = "Or";
			colOr7.FieldName = "Or7";
			colOr7.Name = "colOr7";
			// 
			// colOr8
			// 
			colOr8.Caption = "Or";
			colOr8.FieldName = "Or8";
			colOr8.Name = "colOr8";
			// 
			// colOr9
			// 
			colOr9.Caption = "Or";
			colOr9.FieldName = "Or9";
			colOr9.Name = "colOr9";
			// 
			// colOr10
			// 
			colOr10.Caption = "Or";
			colOr10.FieldName = "Or10";
			colOr10.Name = "colOr10";
			// 
			// colOr11
			// 
			colOr11.Caption = "Or";
			colOr11.FieldName = "Or11";
			colOr11.Name = "colOr11";
			// 
			// colOr12
			// 
			colOr12.Caption = "Or";
			colOr12.FieldName = "Or12";
			colOr12.Name = "colOr12";
			// 
			// colOr13
			// 
			colOr13.Caption = "Or";
			colOr13.FieldName = "Or13";
			colOr13.Name = "colOr13";
			// 
			// colOr14
			// 
			colOr14.Caption = "Or";
			colOr14.FieldName = "Or14";
			colOr14.Name = "colOr14";
			// 
			// colOr15
			// 
			colOr15.Caption = "Or";
			colOr15.FieldName = "Or15";
			colOr15.Name = "colOr15";
			// 
			// colOr16
			// 
			colOr16.Caption = "Or";
			colOr16.FieldName = "Or16";
			colOr16.Name = "colOr16";
			// 
			// gridSplitContainer1
			// 
			gridSplitContainer1.Dock = DockStyle.Fill;
			gridSplitContainer1.Grid = gridControl;
			gridSplitContainer1.Location = new Point(0, 0);
			gridSplitContainer1.Name = "gridSplitContainer1";
			gridSplitContainer1.Panel1.Controls.Add(gridControl);
			gridSplitContainer1.Size = new Size(713, 229);
			gridSplitContainer1.TabIndex = 0;
			// 
			// QueryDesignGrid
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(gridSplitContainer1);
			Name = "QueryDesignGrid";
			Size = new Size(713, 229);
			((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
			((System.ComponentModel.ISupportInitialize)gridView).EndInit();
			((System.ComponentModel.ISupportInitialize)cbOutput).EndInit();
			((System.ComponentModel.ISupportInitialize)cbExpression).EndInit();
			((System.ComponentModel.ISupportInitialize)cbAggregate).EndInit();
			((System.ComponentModel.ISupportInitialize)cbSort).EndInit();
			((System.ComponentModel.ISupportInitialize)cbSortPriority).EndInit();
			((System.ComponentModel.ISupportInitialize)gridSplitContainer1).EndInit();
			gridSplitContainer1.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
