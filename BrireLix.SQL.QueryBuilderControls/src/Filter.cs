/*
 * Each Filter control is either a leaf that compares one column through its embedded
 * FilterComparisonValue editor, or a group whose Children list is mirrored into a top-down flow
 * panel of nested Filter controls. GetSQLClause recurses down the tree, while ParentFilter climbs
 * three control levels up so that Tables and DesignTime can be taken from an ancestor. Every list
 * change reparents child controls and calls UpdateDisplay, which resizes this control and then
 * repeats on each ancestor up to the root. ReadXML and WriteXML round-trip the same nested
 * "filter" elements, and a child must be added to its parent before it reads its XML.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing;

using BrireLix.SQL.Engine;

namespace BrireLix.SQL.QueryBuilderControls
{
	public class Filter : UserControl, IXmlAccessible
	{
		public Filter()
		{
			InitializeComponent();
			// Selecting index 0 raises SelectedIndexChanged, which with the four designer items
			// stores And as the starting operator.
			m_cboLogicalControl.SelectedIndex = 0;
			// Hooked before the first UpdateDisplay so that any later change to Children reparents
			// and resizes the nested controls.
			m_children.ListChanged += new EventHandler( m_children_ListChanged);
			UpdateDisplay();
		}

		#region SQL Generation
		/// <summary>
		/// Leaves return the column name followed by the operator's text; groups join the clauses
		/// of their enabled children, so a disabled leaf or a group with no enabled children yields
		/// an empty string.
		/// </summary>
		public string GetSQLClause()
		{
			StringBuilder result = new StringBuilder();
			if ( m_isLeaf)
			{	if ( ! FilterEnabled)
					return string.Empty;

				// prepend not operator
				if ( this.LogicalOperator == LogicalOperatorType.AndNot || this.LogicalOperator == LogicalOperatorType.OrNot)
					result.Append( " not ");

				// write column name
				result.Append( m_column.Name);
				result.Append( ' ');

				// add format string and insert constant value
				string format = m_filter.OperatorSQL[ (int)m_filter.Operator];
				ISQLDialect dial = m_column.SqlColumn.Table.Schema.Database.Source.Dialect;
				object value = m_filter.Value;
				object toValue = m_filter.ToValue;
				switch ( m_filter.Operator)
				{	case FilterComparisonValue.OperatorType.Between:
						result.Append( format.Replace( "{0}", dial.FormatForSQL( value)).Replace( "{1}", dial.FormatForSQL( toValue)));
						break;

					case FilterComparisonValue.OperatorType.Contains:
						// With wildcard w and value abc, the literal passed to FormatForSQL is
						// wabcw; EndsWith and StartsWith below add the wildcard on one side only.
						result.Append( format.Replace( "{0}", dial.FormatForSQL( (object)( dial.WildcardChar().ToString() + value.ToString() + dial.WildcardChar().ToString()))));
						break;

					case FilterComparisonValue.OperatorType.EndsWith:
						result.Append( format.Replace( "{0}", dial.FormatForSQL( (object)( dial.WildcardChar().ToString() + value.ToString()))));
						break;

					case FilterComparisonValue.OperatorType.StartsWith:
						result.Append( format.Replace( "{0}", dial.FormatForSQL( (object)( value.ToString() + dial.WildcardChar().ToString()))));
						break;

					case FilterComparisonValue.OperatorType.Like:
						// Asterisks typed by the user become the dialect's wildcard, so a*b
						// becomes awb for wildcard w.
						result.Append( format.Replace( "{0}", dial.FormatForSQL( (object)value.ToString().Replace( '*', dial.WildcardChar()))));
						break;

					// Every selected choice is formatted separately and joined with commas, e.g.
					// choices 1, 2 and 3 give 1,2,3 in place of {0}; Value is not used here.
					case FilterComparisonValue.OperatorType.In:
						StringBuilder inNames = new StringBuilder();
						for ( int i = 0; i < m_filter.SelectedChoices.Count; i++)
						{	if ( i > 0)
								inNames.Append(',');
							inNames.Append( dial.FormatForSQL( m_filter.SelectedChoices[i]));
						}
						result.Append( format.Replace( "{0}", inNames.ToString()));
						break;

					default:
						result.Append( format.Replace( "{0}", dial.FormatForSQL( value)));
						break;
				}
			}
			else
			{	if ( m_children.Count > 0)
				{
					StringBuilder child = new StringBuilder();
					int activeChildren = 0;
					// The connective comes from the child being appended, so the first enabled
					// child's operator never picks and or or; enabled children A, B (Or) and C
					// (And) give (A OR B AND C).
					for ( int i = 0; i < m_children.Count; i++)
					{	string childClause = m_children[i].GetSQLClause();
						if ( m_children[i].FilterEnabled && childClause.Length > 0)
						{	if ( activeChildren > 0)
							{	if ( m_children[i].LogicalOperator == LogicalOperatorType.AndNot || m_children[i].LogicalOperator == LogicalOperatorType.And)
									child.Append(" AND ");
								else
									child.Append(" OR ");
							}
							child.Append( childClause);
							activeChildren++;
						}
					}
					if ( activeChildren > 0)
					{	// prepend node operator
						// Only the not half of this group's operator is written here, since the
						// and/or half is emitted by the parent when it joins this clause.
						if ( this.LogicalOperator == LogicalOperatorType.AndNot || this.LogicalOperator == LogicalOperatorType.OrNot)
							result.Append( " not ");	// and/or gets prepended by the parent
						// add parentheses if more than one child
						if ( activeChildren > 1)
							result.Append( '(');
						// add child sql
						result.Append( child.ToString());
						// close parentheses
						if ( activeChildren > 1)
							result.Append( ')');
					}
				}
			}

			return result.ToString();
		}
		#endregion

		#region Design Properties
		IList<SQLQueryTable> m_tables;
		/// <summary>
		/// Returns the first non-null table list found on this filter or its ancestors, or null
		/// when none has one, so only the root needs it set.
		/// </summary>
		public IList<SQLQueryTable> Tables
		{	/// <remarks>
			/// Child filter has returned null tables list.  If tables list is not initialised for the top filter
			/// return null.
			/// </remarks>
			get
			{	if ( m_tables != null)
					return m_tables;
				Filter f = ParentFilter;
				while ( f != null && f.m_tables == null)
					f = f.ParentFilter;
				if ( f != null)
					return f.m_tables;
				return null;
			}
			set
			{	m_tables = value;
			}
		}

		bool? m_designTime = null;
		public bool DesignTime
		{	get
			{	if ( m_designTime != null)
					return m_designTime.Value;

				Filter f = ParentFilter;
				while ( f != null && f.m_designTime == null)
					f = f.ParentFilter;
				return f == null ? true : f.m_designTime.Value;
			}
			set
			{	m_designTime = value;
			}
		}

		/// <summary>
		/// Pairs a display name with the SQLColumn it filters; Type reads through SqlColumn, so it
		/// throws while SqlColumn is null.
		/// </summary>
		public class Column : IComparable<Column>
		{
			private string m_name;
			private SQLColumn m_sqlColumn;

			public Column( string name, SQLColumn sqlColumn)
			{	m_name = name;
				m_sqlColumn = sqlColumn;
			}

			public string Name
			{	get
				{	return m_name;
				}
			}

			public SQLColumn SqlColumn
			{	get
				{	return m_sqlColumn;
				}
				set
				{	m_sqlColumn = value;
				}
			}

			public Type Type
			{	get
				{	return m_sqlColumn.Type;
				}
			}

			/// <summary>
			/// Orders columns by display name only, using culture-sensitive string comparison.
			/// </summary>
			public int CompareTo( Column other)
			{	return m_name.CompareTo( other.Name);
			}
		}

		Column m_column = null;
		public Column FilterColumn
		{	get
			{	return m_column;
			}
			// A null value clears this filter's column but leaves the column already held by the
			// comparison editor in place.
			set
			{	m_column = value;
				if ( m_column != null)
					m_filter.FilterColumn = m_column;
			}
		}

		private string CaptionText
		{	get
			{	return m_lblCaption.Text;
			}
			set
			{	m_lblCaption.Text = value;
			}
		}

		public bool FilterEnabled
		{	get
			{	return m_chkFilterOn.Checked;
			}
			set
			{	m_chkFilterOn.Checked = value;
			}
		}

		bool m_editable = true;
		public bool FilterEditable
		{	get
			{	return m_editable;
			}
			set
			{	m_editable = value;
			}
		}

		bool m_visible = true;
		/// <summary>
		/// At run time a false value hides the whole control; at design time the control stays
		/// visible with an italic caption.
		/// </summary>
		public bool FilterVisible
		{	get
			{	return m_visible;
			}
			set
			{	m_visible = value;
				UpdateDisplay();
			}
		}

		LogicalOperatorType m_logicalControl = LogicalOperatorType.And;
		public LogicalOperatorType LogicalOperator
		{	get
			{	return m_logicalControl;
			}
			set
			{	m_logicalControl = value;
				SetLogicalControl( ParentFilter);
			}
		}

		/// <summary>
		/// The numeric order matters: SetLogicalControl treats values below AndNot as the plain
		/// and/or choices.
		/// </summary>
		public enum LogicalOperatorType : int
		{	And,
			Or,
			AndNot,
			OrNot
		};

		FilterList m_children = new FilterList();

		public FilterList Children
		{	get { return m_children;}
		}

		bool m_isLeaf = false;
		public bool Leaf
		{	get
			{	return m_isLeaf;
			}
			set
			{	m_isLeaf = value;
				UpdateDisplay();
			}
		}

		/// <summary>
		/// The expand button's text holds the open state, "-" for open and "+" for closed, so nodes
		/// start closed as the designer creates them.
		/// </summary>
		public bool NodeOpen
		{	get
			{	return m_openCloseButton.Text == "-";
			}
			set
			{	if ( value)
					m_openCloseButton.Text = "-";
				else
					m_openCloseButton.Text = "+";
				UpdateDisplay();
			}
		}
		#endregion Design Properties

		#region Event Wiring
		/// <summary>
		/// Removes any control in the child panel that is not a listed Filter, adds listed filters
		/// that are missing, then rebuilds each child's operator list because adds and removes
		/// change which child is first.
		/// </summary>
		void m_children_ListChanged( object sender, System.EventArgs e)
		{	Control[] current = new Control[ m_tableLayoutPanel2.Controls.Count];
			m_tableLayoutPanel2.Controls.CopyTo( current, 0);
			foreach ( Control c in current)
			{	if ( ! m_children.Contains( c as Filter))
					c.Parent = null;
			}
			foreach ( Filter f in m_children)
			{	if ( ! m_tableLayoutPanel2.Controls.Contains( f))
					f.Parent = m_tableLayoutPanel2;
			}
			UpdateDisplay();
			foreach ( Filter f in m_children)
				f.SetLogicalControl( this);
		}
		#endregion Event Wiring

		#region Display
		/// <summary>
		/// Header height plus 5, plus the full height of every child when this is an open group;
		/// e.g. a 56-pixel header with two closed children of 61 each gives 61 + 122 = 183.
		/// </summary>
		private int FilterHeight()
		{	int h = this.m_pnlHeader.Height + 5;

			if ( m_isLeaf)
				return h;

			if ( !NodeOpen)
				return h;

			int result = h;
			
			// for each child component
			foreach ( Filter f in m_children)
				result += f.FilterHeight();

			return result;
		}

		/// <summary>
		/// Width is the indent column plus the header, widened to the widest child plus the indent
		/// for an open group; e.g. indent 20 and children 250 and 300 wide give at least 320.
		/// </summary>
		private int FilterWidth()
		{	int w = (int)(m_tableLayoutPanel1.ColumnStyles[0].Width) + m_pnlHeader.Width;

			if ( m_isLeaf)
				return w;

			if ( !NodeOpen)
				return w;

			int result = w;
			
			// for each child component
			foreach ( Filter f in m_children)
				result = Math.Max( f.FilterWidth() + (int)(m_tableLayoutPanel1.ColumnStyles[0].Width), result);

			return result;
		}

		private int ChildHeight()
		{	if ( m_isLeaf)
				return 0;

			if ( !NodeOpen)
				return 0;

			int result = 0;
			
			// for each child component
			foreach ( Filter f in m_children)
				result += f.FilterHeight();

			return result;
		}

		/// <summary>
		/// Runs after every structural or visibility change and ends by calling itself on the
		/// parent, so one change resizes every ancestor up to the root.
		/// </summary>
		private void UpdateDisplay()
		{
			if ( DesignTime)
			{	m_lblCaption.ContextMenuStrip = m_ctxMenuCaption;
				m_cboLogicalControl.ContextMenuStrip = m_ctxMenuCaption;
			}
			else
			{	m_lblCaption.ContextMenuStrip = null;
				m_cboLogicalControl.ContextMenuStrip = null;
				this.Visible = m_visible;
			}

			m_filter.DesignTime = this.DesignTime;
			
			m_cboLogicalControl.Enabled = this.DesignTime;
			Filter parent = ParentFilter;
			m_cboLogicalControl.Visible = parent != null;
			
			SetLogicalControl( parent);

			m_chkFilterOn.Visible = m_isLeaf;
			m_lblCaption.Visible = m_isLeaf;
			FontStyle captionStyle = m_visible ? FontStyle.Regular : FontStyle.Italic;
			if ( m_lblCaption.Font.Style != captionStyle)
				m_lblCaption.Font = new Font( m_lblCaption.Font, captionStyle );

			// A leaf shows its comparison editor only while open, so a closed leaf shows just its
			// header row.
			m_filter.Visible = m_isLeaf && NodeOpen;

			m_lblNodeDefaultCaption.Visible = parent == null && m_children.Count == 0;

			// The root has no expand button or operator box, so its indent column collapses to
			// zero; nested filters indent by 20 pixels.
			if ( parent == null)
				m_tableLayoutPanel1.ColumnStyles[0].Width = 0;
			else
				m_tableLayoutPanel1.ColumnStyles[0].Width = 20;

			m_openCloseButton.Visible = parent != null;

			this.Height = FilterHeight();
			int childHeight = ChildHeight();

			m_tableLayoutPanel2.Height = childHeight;

			// resize to required minimum width
			this.Width = FilterWidth();

			if ( parent != null)
				parent.UpdateDisplay();
		}

		/// <summary>
		/// form logical control caption from logical control value.  If this filter is the first item
		/// then logicaloperator should be hidden - should have a blank caption
		/// </summary>
		private void SetLogicalControl( Filter parent)
		{
			// Refilling the list and then setting SelectedIndex raises SelectedIndexChanged, which
			// writes the choice back into m_logicalControl; a first child, or a filter not in its
			// parent's list (IndexOf 0 or -1), gets only two choices.
			if ( m_isLeaf)
			{	m_cboLogicalControl.Items.Clear();
				if ( parent != null && parent.Children.IndexOf( this) > 0)
				{	m_cboLogicalControl.Items.AddRange( new object[] { "and", "or", "and not", "or not"});
					m_cboLogicalControl.SelectedIndex = (int)m_logicalControl;
				}
				else
				{	m_cboLogicalControl.Items.AddRange( new object[] { string.Empty, "andnot" });
					// With two choices Or collapses to And and OrNot to AndNot: Or is below
					// AndNot, so index 0 is selected and the change handler stores And.
					m_cboLogicalControl.SelectedIndex = m_logicalControl < LogicalOperatorType.AndNot ? 0 : 1;
				}
			}
			else
			{	// not leaf, node - initial caption - and, and not
				m_cboLogicalControl.Items.Clear();
				if ( parent != null && parent.Children.IndexOf( this) > 0)
				{	m_cboLogicalControl.Items.AddRange( new object[] { "And", "Or", "And Not", "Or Not"});
					m_cboLogicalControl.SelectedIndex = (int)m_logicalControl;
				}
				else
				{	m_cboLogicalControl.Items.AddRange( new object[] { "And", "AndNot" } );
					m_cboLogicalControl.SelectedIndex = m_logicalControl < LogicalOperatorType.AndNot ? 0 : 1;
				}
			}
		}
		#endregion Display

		#region Events
		private void Filter_Resize( object sender, EventArgs e)
		{
		}

		/// <summary>
		/// With more than two items the index is cast straight to LogicalOperatorType; with two,
		/// index 0 means And and any other index means AndNot.
		/// </summary>
		private void m_cboLogicalControl_SelectedIndexChanged( object sender, EventArgs e)
		{
			// if 4 items then all operators are available
			if ( m_cboLogicalControl.Items.Count > 2)
				m_logicalControl = (LogicalOperatorType)m_cboLogicalControl.SelectedIndex;
			else
				if ( m_cboLogicalControl.SelectedIndex == 0)
					m_logicalControl = LogicalOperatorType.And;
				else
					m_logicalControl = LogicalOperatorType.AndNot;
		}

		/// <summary>
		/// A nested Filter sits in its parent's flow panel, which sits in the parent's table layout
		/// panel, so the parent is three levels up; null comes back when that ancestor is missing
		/// or is not a Filter, as for the root.
		/// </summary>
		public Filter ParentFilter
		{	get
			{	if ( this.Parent == null)
					return null;

				if ( this.Parent.Parent == null)
					return null;

				return this.Parent.Parent.Parent as Filter;
			}
		}

		/// <summary>
		/// The first pass uses the editor's new size, Application.DoEvents lets queued layout
		/// messages run, and the second pass measures again with the settled sizes.
		/// </summary>
		private void m_filter_SizeChanged( object sender, EventArgs e)
		{	// indicate a resize when our child changes size (its size has already been updated)
			UpdateDisplay();
			Application.DoEvents();
			UpdateDisplay();
		}

		/// <summary>
		/// Copies the current settings into the dialog and writes them back only when it closes
		/// with OK; FilterColumn is set through the property so the comparison editor receives the
		/// new column.
		/// </summary>
		private void mnuFilterProperties_Click( object sender, EventArgs e)
		{	frmFilterProperties frm = new frmFilterProperties();
			frm.Columns = GetAvailableColumns();
			frm.Column = m_column;
			frm.Caption = this.CaptionText;
			frm.FilterEditable = m_editable;
			frm.FilterVisible = m_visible;
			frm.Value = m_filter.Value;
			frm.ToValue = m_filter.ToValue;
			frm.Operator = m_filter.Operator;
			if ( frm.ShowDialog( this) == DialogResult.OK)
			{	this.FilterColumn = frm.Column;
				this.CaptionText = frm.Caption;
				this.FilterVisible = frm.FilterVisible;
				this.FilterEditable = frm.FilterEditable;
				m_filter.Value = frm.Value;
				m_filter.ToValue = frm.ToValue;
				m_filter.Operator = frm.Operator;
			}
			frm.Dispose();
		}

		private void mnuInsertFilter_Click( object sender, EventArgs e)
		{	frmFilterProperties frm = new frmFilterProperties();
			frm.Text = "New filter";
			frm.Columns = GetAvailableColumns();
			frm.FilterEditable = true;
			frm.FilterVisible = true;
			if ( frm.ShowDialog( this) == DialogResult.OK)
			{	Filter f = new Filter();
				f.Leaf = true;
				f.CaptionText = frm.Caption;
				f.FilterColumn = frm.Column;
				f.FilterEditable = frm.FilterEditable;
				f.FilterVisible = frm.FilterVisible;
				f.m_filter.Value = frm.Value;
				f.m_filter.ToValue = frm.ToValue;
				f.m_filter.Operator = frm.Operator;
				f.FilterEnabled = true;

				// A leaf cannot hold children, so the new filter is appended to the end of the
				// leaf's parent's list; for a group it is appended and the group is opened to show
				// it.
				if ( m_isLeaf)
					this.ParentFilter.Children.Add( f);
				else
				{	this.Children.Add( f);
					this.NodeOpen = true;
				}
			}
			frm.Dispose();
		}

		/// <summary>
		/// Any answer other than Yes, including Cancel, leaves the tree unchanged; removal from the
		/// parent's list lets the parent's ListChanged handler detach this control.
		/// </summary>
		private void mnuDeleteFilter_Click( object sender, EventArgs e)
		{	if ( m_isLeaf)
			{	if ( MessageBox.Show( "Are you sure you wish to delete this filter?", "Delete filter?", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;
			}
			else
				if ( MessageBox.Show( "This group may contain multiple filters.  Are you sure you wish to delete this group and all subordinate filters?", "Confirm group deletion", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;

			ParentFilter.Children.Remove( this);
		}

		private void m_openCloseButton_Click( object sender, EventArgs e)
		{	NodeOpen = !NodeOpen;
		}

		private void Filter_ParentChanged( object sender, EventArgs e)
		{	// update caption for expand/shrink button
			UpdateDisplay();
		}

		/// <summary>
		/// Properties applies only to leaves, and Remove group only to groups that have a parent,
		/// since the root group has nowhere to move its children.
		/// </summary>
		private void m_ctxMenuCaption_Opening( object sender, System.ComponentModel.CancelEventArgs e)
		{	m_mnuFilterProperties.Enabled = m_isLeaf;
			Filter parent = this.ParentFilter;
			m_mnuRemoveGroup.Enabled = parent == null ? false : ! m_isLeaf;
		}

		/// <summary>
		/// The new group takes this filter's index in the parent's list and this filter becomes its
		/// only child; the removal comes first so this filter ends up listed only under the new
		/// group.
		/// </summary>
		private void mnuInsertGroup_Click( object sender, EventArgs e)
		{	// new group - leaf = false
			Filter f = new Filter();
			f.Leaf = false;

			// move this filter into the group - not as member of children collection then add new group inserted at same position
			Filter parent = this.ParentFilter;
			int index = parent.Children.IndexOf( this);
			parent.Children.RemoveAt( index);
			parent.Children.Insert( index, f);

			// add this to children
			f.Children.Add( this);

			// open/close group to update filters display
			f.NodeOpen = true;
		}

		/// <summary>
		/// The group's children are inserted in order at the group's old index, e.g. a group at
		/// index 2 with children X and Y leaves X at 2 and Y at 3.
		/// </summary>
		private void mnuRemoveGroup_Click( object sender, EventArgs e)
		{	Filter parent = this.ParentFilter;
			int index = parent.Children.IndexOf( this);
			parent.Children.RemoveAt( index);

			// move children into the parent at the group's position
			foreach ( Filter f in m_children)
			{	parent.Children.Insert( index, f);
				index++;
			}
		}
		#endregion Events

		#region IXmlAccessible Members

		/// <summary>
		/// Builds one Column per known column of each query table, naming it with the table's
		/// column reference and pairing it with the table column at the same index; with no Tables
		/// the list is empty.
		/// </summary>
		public IList<Column> GetAvailableColumns()
		{
			List<Column> columns = new List<Column>();

			if ( Tables != null)
			{
				foreach ( SQLQueryTable route in Tables)
				{	for ( int i = 0; i < route.KnownColumnCount; i++)
						columns.Add( new Column( route.ColumnReference( i), route.Table.Columns[i]));
				}
			}
			return columns;
		}

		/// <summary>
		/// Only "filter" elements are accepted, and leaf defaults to true when the attribute is
		/// missing; leaf fields are assigned directly, so no display refresh runs until the
		/// UpdateDisplay call at the end.
		/// </summary>
		public void ReadXML( XmlNode xn)
		{
			if ( xn.Name == "filter")
			{	m_isLeaf = XmlHelper.AttributeBool( xn, "leaf", true);

				if ( m_isLeaf)
				{	m_logicalControl = (LogicalOperatorType)Enum.Parse( typeof( LogicalOperatorType), XmlHelper.Attribute( xn, "logicalcontrol", "and"), true);
					m_filter.Operator = (FilterComparisonValue.OperatorType)Enum.Parse( typeof( FilterComparisonValue.OperatorType), XmlHelper.Attribute( xn, "op", "in"));
					m_editable = XmlHelper.AttributeBool( xn, "editable", true);
					m_visible = XmlHelper.AttributeBool( xn, "visible", true);
					this.FilterEnabled = XmlHelper.AttributeBool( xn, "enabled", true);
					this.CaptionText = XmlHelper.Attribute( xn, "caption", string.Empty);
					string filterName = XmlHelper.Attribute( xn, "filtername", string.Empty);
					string columnName = XmlHelper.Attribute( xn, "columnname", string.Empty);
					string tableName = XmlHelper.Attribute( xn, "tablename", string.Empty);
					string schemaName = XmlHelper.Attribute( xn, "schemaname", string.Empty);
					string databaseName = XmlHelper.Attribute( xn, "databasename", string.Empty);
					// Tables must be reachable here, so the filter has to be in its parent's list
					// before reading; the first table whose table, schema and database names match
					// case-insensitively supplies the column, and no match leaves FilterColumn
					// unchanged.
					foreach ( SQLQueryTable route in this.Tables)
					{	if ( string.Compare( tableName, route.Table.Name, true) == 0 && string.Compare( schemaName, route.Table.Schema.Name, true) == 0 && string.Compare( databaseName, route.Table.Schema.Database.Name, true) == 0)
						{	SQLColumn sqlColumn = route.Table.Columns[columnName];
							if ( sqlColumn == null)
								throw new SQLEngineException( "Could not find column " + databaseName + "." + schemaName + "." + tableName + "." + columnName + " in table list");
							this.FilterColumn = new Column( filterName, sqlColumn);
							break;
						}
					}
					// Both value elements are optional; a missing one leaves the editor's current
					// value.
					XmlNode xValue = xn.SelectSingleNode( "value");
					if ( xValue != null)
						m_filter.Value = XmlHelper.ReadObject( xValue);
					XmlNode xToValue = xn.SelectSingleNode( "tovalue");
					if ( xToValue != null)
						m_filter.ToValue = XmlHelper.ReadObject( xToValue);

					UpdateDisplay();
				}
				else
				{	m_children.Clear();

					m_logicalControl = (LogicalOperatorType)Enum.Parse( typeof( LogicalOperatorType), XmlHelper.Attribute( xn, "logicalcontrol", "and"), true);
					this.NodeOpen = XmlHelper.AttributeBool( xn, "nodeopen", true);

					foreach ( XmlNode subNode in xn.SelectNodes( "filter"))
					{	Filter f = new Filter();
						// Adding the child before its ReadXML gives it a ParentFilter, so the
						// leaves inside it can find the inherited Tables.
						m_children.Add( f);
						f.ReadXML( subNode);
					}
				}

				// Loading leaves the tree clean; only this node's flag is reset here, each child
				// having reset its own during its ReadXML.
				m_dirty = false;
			}
			else
				throw new SQLEngineException( "Unknown filter type");
		}


		/// <summary>
		/// A leaf needs a column with a full table, schema and database chain; a group writes its
		/// attributes and then each child as a nested element in list order.
		/// </summary>
		public void WriteXML( XmlWriter xw)
		{
			if ( m_isLeaf)
			{	xw.WriteStartElement( "filter");
				xw.WriteAttributeString( "leaf", "true");
				xw.WriteAttributeString( "logicalcontrol", m_logicalControl.ToString());
				xw.WriteAttributeString( "visible", m_visible.ToString());
				xw.WriteAttributeString( "editable", m_editable.ToString());
				xw.WriteAttributeString( "op", m_filter.Operator.ToString());
				xw.WriteAttributeString( "filtername", m_filter.FilterColumn.Name);
				xw.WriteAttributeString( "columnname", m_filter.FilterColumn.SqlColumn.Name);
				xw.WriteAttributeString( "tablename", m_filter.FilterColumn.SqlColumn.Table.Name);
				xw.WriteAttributeString( "schemaname", m_filter.FilterColumn.SqlColumn.Table.Schema.Name);
				xw.WriteAttributeString( "databasename", m_filter.FilterColumn.SqlColumn.Table.Schema.Database.Name);
				xw.WriteAttributeString( "enabled", this.FilterEnabled.ToString());
				xw.WriteAttributeString( "caption", this.CaptionText);
				XmlHelper.WriteObject( xw, m_filter.Value, "value");
				XmlHelper.WriteObject( xw, m_filter.ToValue, "tovalue");
				xw.WriteEndElement();
			}
			else
			{	xw.WriteStartElement( "filter");
				xw.WriteAttributeString( "leaf", "false");
				xw.WriteAttributeString( "logicalcontrol", m_logicalControl.ToString());
				xw.WriteAttributeString( "nodeopen", NodeOpen.ToString());

				foreach ( Filter f in m_children)
					f.WriteXML( xw);

				xw.WriteEndElement();
			}
		}
		#endregion

		#region Dirty
		bool m_dirty = false;
		/// <summary>
		/// Setting true marks every ancestor up to the root, while setting false clears every
		/// descendant, e.g. clearing the root clears the whole tree but clearing a leaf leaves its
		/// ancestors marked.
		/// </summary>
		public bool Dirty
		{	get
			{	return m_dirty;
			}
			set
			{	m_dirty = value;
				if ( m_dirty)
				{	Filter parent = this.ParentFilter;
					if ( parent != null)
						parent.Dirty = value;
				}
				else
					foreach ( Filter child in m_children)
						child.Dirty = value;
			}
		}
		#endregion Dirty

		#region Designer
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel m_tableLayoutPanel1;
		private Button m_openCloseButton;
		private Panel m_pnlHeader;
		private CheckBox m_chkFilterOn;
		private ComboBox m_cboLogicalControl;
		/// <summary>
		/// Holds the nested child Filter controls, stacked top to bottom.
		/// </summary>
		private FlowLayoutPanel m_tableLayoutPanel2;
		private Label m_lblCaption;
		private ContextMenuStrip m_ctxMenuCaption;
		private ToolStripMenuItem m_mnuInsertFilter;
		private ToolStripMenuItem m_mnuDeleteFilter;
		private ToolStripMenuItem m_mnuFilterProperties;
		private ToolStripSeparator m_mnuSeparator1;
		private ToolStripSeparator m_mnuSeparator2;
		private Label m_lblNodeDefaultCaption;
		private ContextMenuStrip m_ctxMenuDefault;
		private ToolStripMenuItem m_mnuDefaultInsertFilter;
		private ToolStripMenuItem m_mnuInsertGroup;
		private ToolStripMenuItem m_mnuRemoveGroup;
		/// <summary>
		/// The comparison editor of a leaf, holding the operator, values and selected choices that
		/// GetSQLClause reads.
		/// </summary>
		private FilterComparisonValue m_filter;

		protected override void Dispose( bool disposing)
		{	if ( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing);
		}

		/// <summary>
		/// Nodes start closed ("+") and enabled (checkbox checked); the default context menu,
		/// holding only Insert filter, belongs to the hint label shown on an empty root.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( Filter));
			this.m_tableLayoutPanel1 = new TableLayoutPanel();
			this.m_openCloseButton = new Button();
			this.m_pnlHeader = new Panel();
			this.m_filter = new FilterComparisonValue();
			this.m_lblCaption = new Label();
			this.m_ctxMenuCaption = new ContextMenuStrip( this.components);
			this.m_mnuFilterProperties = new ToolStripMenuItem();
			this.m_mnuSeparator1 = new ToolStripSeparator();
			this.m_mnuInsertFilter = new ToolStripMenuItem();
			this.m_mnuDeleteFilter = new ToolStripMenuItem();
			this.m_mnuSeparator2 = new ToolStripSeparator();
			this.m_mnuInsertGroup = new ToolStripMenuItem();
			this.m_mnuRemoveGroup = new ToolStripMenuItem();
			this.m_chkFilterOn = new CheckBox();
			this.m_cboLogicalControl = new ComboBox();
			this.m_lblNodeDefaultCaption = new Label();
			this.m_ctxMenuDefault = new ContextMenuStrip( this.components);
			this.m_mnuDefaultInsertFilter = new ToolStripMenuItem();
			this.m_tableLayoutPanel2 = new FlowLayoutPanel();
			this.m_tableLayoutPanel1.SuspendLayout();
			this.m_pnlHeader.SuspendLayout();
			this.m_ctxMenuCaption.SuspendLayout();
			this.m_ctxMenuDefault.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tableLayoutPanel1
			// 
			this.m_tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tableLayoutPanel1.BackColor = SystemColors.Control;
			this.m_tableLayoutPanel1.ColumnCount = 2;
			this.m_tableLayoutPanel1.ColumnStyles.Add( new ColumnStyle( SizeType.Absolute, 20F));
			this.m_tableLayoutPanel1.ColumnStyles.Add( new ColumnStyle());
			this.m_tableLayoutPanel1.Controls.Add( this.m_openCloseButton, 0, 0);
			this.m_tableLayoutPanel1.Controls.Add( this.m_pnlHeader, 1, 0);
			this.m_tableLayoutPanel1.Controls.Add( this.m_tableLayoutPanel2, 1, 1);
			this.m_tableLayoutPanel1.Dock = DockStyle.Fill;
			this.m_tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			this.m_tableLayoutPanel1.Location = new Point( 0, 0);
			this.m_tableLayoutPanel1.Margin = new Padding( 0);
			this.m_tableLayoutPanel1.Name = "m_tableLayoutPanel1";
			this.m_tableLayoutPanel1.RowCount = 2;
			this.m_tableLayoutPanel1.RowStyles.Add( new RowStyle());
			this.m_tableLayoutPanel1.RowStyles.Add( new RowStyle());
			this.m_tableLayoutPanel1.Size = new Size( 295, 231);
			this.m_tableLayoutPanel1.TabIndex = 0;
			// 
			// m_openCloseButton
			// 
			this.m_openCloseButton.FlatAppearance.BorderSize = 0;
			this.m_openCloseButton.FlatStyle = FlatStyle.Flat;
			this.m_openCloseButton.Location = new Point( 3, 3);
			this.m_openCloseButton.Name = "m_openCloseButton";
			this.m_openCloseButton.Size = new Size( 14, 24);
			this.m_openCloseButton.TabIndex = 0;
			this.m_openCloseButton.Text = "+";
			this.m_openCloseButton.UseVisualStyleBackColor = true;
			this.m_openCloseButton.Click += new EventHandler( this.m_openCloseButton_Click);
			// 
			// m_pnlHeader
			// 
			this.m_pnlHeader.AutoSize = true;
			this.m_pnlHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_pnlHeader.BackColor = SystemColors.Control;
			this.m_pnlHeader.Controls.Add( this.m_filter);
			this.m_pnlHeader.Controls.Add( this.m_lblCaption);
			this.m_pnlHeader.Controls.Add( this.m_chkFilterOn);
			this.m_pnlHeader.Controls.Add( this.m_cboLogicalControl);
			this.m_pnlHeader.Controls.Add( this.m_lblNodeDefaultCaption);
			this.m_pnlHeader.Location = new Point( 20, 0);
			this.m_pnlHeader.Margin = new Padding( 0);
			this.m_pnlHeader.Name = "m_pnlHeader";
			this.m_pnlHeader.Padding = new Padding( 3, 0, 0, 0);
			this.m_pnlHeader.Size = new Size( 278, 56);
			this.m_pnlHeader.TabIndex = 1;
			// 
			// m_filter
			// 
			this.m_filter.DesignTime = true;
			this.m_filter.FilterColumn = null;
			this.m_filter.Location = new Point( 22, 23);
			this.m_filter.Name = "m_filter";
			this.m_filter.Operator = FilterComparisonValue.OperatorType.Equals;
			this.m_filter.SelectedChoices = (IList<object>)resources.GetObject( "m_filter.SelectedChoices");
			this.m_filter.Size = new Size( 253, 30);
			this.m_filter.TabIndex = 16;
			this.m_filter.ToValue = string.Empty;
			this.m_filter.Value = string.Empty;
			this.m_filter.SizeChanged += new EventHandler( this.m_filter_SizeChanged);
			// 
			// m_lblCaption
			// 
			this.m_lblCaption.AutoSize = true;
			this.m_lblCaption.ContextMenuStrip = this.m_ctxMenuCaption;
			this.m_lblCaption.Location = new Point( 110, 6);
			this.m_lblCaption.Name = "m_lblCaption";
			this.m_lblCaption.Size = new Size( 57, 13);
			this.m_lblCaption.TabIndex = 14;
			this.m_lblCaption.Text = "Filter name";
			// 
			// m_ctxMenuCaption
			// 
			this.m_ctxMenuCaption.Items.AddRange( new ToolStripItem[] {
				this.m_mnuFilterProperties,
				this.m_mnuSeparator1,
				this.m_mnuInsertFilter,
				this.m_mnuDeleteFilter,
				this.m_mnuSeparator2,
				this.m_mnuInsertGroup,
				this.m_mnuRemoveGroup});
			this.m_ctxMenuCaption.Name = "m_ctxMenuCaption";
			this.m_ctxMenuCaption.Size = new Size( 138, 126);
			this.m_ctxMenuCaption.Opening += new CancelEventHandler( this.m_ctxMenuCaption_Opening);
			// 
			// m_mnuFilterProperties
			// 
			this.m_mnuFilterProperties.Name = "m_mnuFilterProperties";
			this.m_mnuFilterProperties.Size = new Size( 137, 22);
			this.m_mnuFilterProperties.Text = "Properties...";
			this.m_mnuFilterProperties.Click += new EventHandler( this.mnuFilterProperties_Click);
			// 
			// m_mnuSeparator1
			// 
			this.m_mnuSeparator1.Name = "m_mnuSeparator1";
			this.m_mnuSeparator1.Size = new Size( 134, 6);
			// 
			// m_mnuInsertFilter
			// 
			this.m_mnuInsertFilter.Name = "m_mnuInsertFilter";
			this.m_mnuInsertFilter.Size = new Size( 137, 22);
			this.m_mnuInsertFilter.Text = "Insert filter...";
			this.m_mnuInsertFilter.Click += new EventHandler( this.mnuInsertFilter_Click);
			// 
			// m_mnuDeleteFilter
			// 
			this.m_mnuDeleteFilter.Name = "m_mnuDeleteFilter";
			this.m_mnuDeleteFilter.Size = new Size( 137, 22);
			this.m_mnuDeleteFilter.Text = "Delete";
			this.m_mnuDeleteFilter.Click += new EventHandler( this.mnuDeleteFilter_Click);
			// 
			// m_mnuSeparator2
			// 
			this.m_mnuSeparator2.Name = "m_mnuSeparator2";
			this.m_mnuSeparator2.Size = new Size( 134, 6);
			// 
			// m_mnuInsertGroup
			// 
			this.m_mnuInsertGroup.Name = "m_mnuInsertGroup";
			this.m_mnuInsertGroup.Size = new Size( 137, 22);
			this.m_mnuInsertGroup.Text = "Insert group";
			this.m_mnuInsertGroup.Click += new EventHandler( this.mnuInsertGroup_Click);
			// 
			// m_mnuRemoveGroup
			// 
			this.m_mnuRemoveGroup.Name = "m_mnuRemoveGroup";
			this.m_mnuRemoveGroup.Size = new Size( 137, 22);
			this.m_mnuRemoveGroup.Text = "Remove group";
			this.m_mnuRemoveGroup.Click += new EventHandler( this.mnuRemoveGroup_Click);
			// 
			// m_chkFilterOn
			// 
			this.m_chkFilterOn.AutoSize = true;
			this.m_chkFilterOn.Checked = true;
			this.m_chkFilterOn.CheckState = CheckState.Checked;
			this.m_chkFilterOn.Location = new Point( 6, 3);
			this.m_chkFilterOn.Name = "m_chkFilterOn";
			this.m_chkFilterOn.Size = new Size( 15, 14);
			this.m_chkFilterOn.TabIndex = 9;
			this.m_chkFilterOn.UseVisualStyleBackColor = true;
			// 
			// m_cboLogicalControl
			// 
			this.m_cboLogicalControl.ContextMenuStrip = this.m_ctxMenuCaption;
			this.m_cboLogicalControl.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cboLogicalControl.FlatStyle = FlatStyle.Flat;
			this.m_cboLogicalControl.FormattingEnabled = true;
			this.m_cboLogicalControl.Items.AddRange( new object[] { "and", "and not", "or", "or not"});
			this.m_cboLogicalControl.Location = new Point( 26, 0);
			this.m_cboLogicalControl.Name = "m_cboLogicalControl";
			this.m_cboLogicalControl.Size = new Size( 78, 21);
			this.m_cboLogicalControl.TabIndex = 13;
			this.m_cboLogicalControl.SelectedIndexChanged += new EventHandler( this.m_cboLogicalControl_SelectedIndexChanged);
			// 
			// m_lblNodeDefaultCaption
			// 
			this.m_lblNodeDefaultCaption.AutoSize = true;
			this.m_lblNodeDefaultCaption.ContextMenuStrip = this.m_ctxMenuDefault;
			this.m_lblNodeDefaultCaption.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblNodeDefaultCaption.ForeColor = SystemColors.ControlDark;
			this.m_lblNodeDefaultCaption.Location = new Point( 3, 3);
			this.m_lblNodeDefaultCaption.Name = "m_lblNodeDefaultCaption";
			this.m_lblNodeDefaultCaption.Size = new Size( 121, 13);
			this.m_lblNodeDefaultCaption.TabIndex = 15;
			this.m_lblNodeDefaultCaption.Text = "Right click to add filters";
			// 
			// m_ctxMenuDefault
			// 
			this.m_ctxMenuDefault.Items.AddRange( new ToolStripItem[] {
				this.m_mnuDefaultInsertFilter});
			this.m_ctxMenuDefault.Name = "m_ctxMenuCaption";
			this.m_ctxMenuDefault.Size = new Size( 126, 26);
			// 
			// m_mnuDefaultInsertFilter
			// 
			this.m_mnuDefaultInsertFilter.Name = "m_mnuDefaultInsertFilter";
			this.m_mnuDefaultInsertFilter.Size = new Size( 125, 22);
			this.m_mnuDefaultInsertFilter.Text = "Insert filter...";
			this.m_mnuDefaultInsertFilter.Click += new EventHandler( this.mnuInsertFilter_Click);
			// 
			// m_tableLayoutPanel2
			// 
			this.m_tableLayoutPanel2.AutoSize = true;
			this.m_tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tableLayoutPanel2.BackColor = SystemColors.Control;
			this.m_tableLayoutPanel2.Dock = DockStyle.Fill;
			this.m_tableLayoutPanel2.FlowDirection = FlowDirection.TopDown;
			this.m_tableLayoutPanel2.Location = new Point( 20, 56);
			this.m_tableLayoutPanel2.Margin = new Padding( 0);
			this.m_tableLayoutPanel2.Name = "m_tableLayoutPanel2";
			this.m_tableLayoutPanel2.Size = new Size( 278, 175);
			this.m_tableLayoutPanel2.TabIndex = 2;
			// 
			// Filter
			// 
			this.AutoScaleDimensions = new SizeF( 6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add( this.m_tableLayoutPanel1);
			this.Margin = new Padding( 0);
			this.Name = "Filter";
			this.Size = new Size( 295, 231);
			this.ParentChanged += new EventHandler( this.Filter_ParentChanged);
			this.Resize += new EventHandler( this.Filter_Resize);
			this.m_tableLayoutPanel1.ResumeLayout( false);
			this.m_tableLayoutPanel1.PerformLayout();
			this.m_pnlHeader.ResumeLayout( false);
			this.m_pnlHeader.PerformLayout();
			this.m_ctxMenuCaption.ResumeLayout( false);
			this.m_ctxMenuDefault.ResumeLayout( false);
			this.ResumeLayout( false);
		}
		#endregion Designer
	}
}
