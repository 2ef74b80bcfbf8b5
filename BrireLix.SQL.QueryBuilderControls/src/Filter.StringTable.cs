/*
 * Provides a WinForms control for one node of a tree of WHERE-clause conditions. A leaf node holds
 * a column, a comparison operator and its values in an embedded FilterComparisonValue. A group
 * node holds child Filter controls in a FilterList, which are shown inside flpChildren.
 * GetSQLClause walks the tree recursively to build the SQL text, and ReadXML and WriteXML store
 * the same tree as nested "filter" elements. Every change to Children is copied into the child
 * panel by children_ListChanged. AlignControls then resizes the node and climbs to each ancestor,
 * while DesignTime and Tables are taken from the nearest ancestor that sets them, found through
 * ParentFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.QueryBuilderControls {
    /// <summary>
    /// A filter condition - combines three component lists of columns, operators and comparison values.
    /// The list of  operators and list of relational operators are fixed but the list of columns and list
    /// of comparison values are editable
    /// </summary>
    public class Filter : UserControl, IXmlAccessible {
        /// <summary>
        /// Set only on the node that owns the table list, normally the root; other nodes leave it
        /// null and find it through Tables.
        /// </summary>
        private IList<SQLQueryTable> queryTables;
        /// <summary>
        /// The column this node uses; the setter also hands a non-null column to the comparison
        /// control.
        /// </summary>
        private Column filterColumn;
        private LogicalOperatorType logicalOperator;
        private bool isLeaf;
        /// <summary>
        /// Cleared by ReadXML and moved through the tree by the Dirty property.
        /// </summary>
        private bool dirty;
        private IContainer components;
        private TableLayoutPanel tlpMain;
        private Button btnExpander;
        private Panel pnlHeader;
        private CheckBox chkEnabled;
        private ComboBox cmbLogicalOperator;
        private FlowLayoutPanel flpChildren;
        private Label lblFilter;
        private ContextMenuStrip cmsFilterDetails;
        private ToolStripMenuItem miAddCondition;
        private ToolStripMenuItem miDeleteCondition;
        private ToolStripMenuItem miEditDetails;
        private ToolStripSeparator miSeparator1;
        private ToolStripSeparator miSeparator2;
        private Label lblEmpty;
        private ContextMenuStrip cmsEmpty;
        private ToolStripMenuItem miAddFirstCondition;
        private ToolStripMenuItem miInsertNode;
        private ToolStripMenuItem miCollapse;
        private FilterComparisonValue comparison;
        /// <summary>
        /// Nullable so the DesignTime getter can fall back to an ancestor; it starts as true and
        /// the setter always stores a bool.
        /// </summary>
        private bool? designTime = true;
        private bool filterEditable = true;
        private bool filterVisible = true;
        /// <summary>
        /// Changes to this list raise ListChanged, which keeps flpChildren in step with it.
        /// </summary>
        private FilterList children = new FilterList();

        public bool DesignTime {
            // Uses this node's own value if it has one, otherwise the first ancestor that has one;
            // with no such ancestor it returns true.
            get {
                if (designTime.HasValue) {
                    return designTime.Value;
                }
                Filter parent = ParentFilter;
                while (parent != null && !parent.designTime.HasValue) {
                    parent = parent.ParentFilter;
                }
                if (parent == null) {
                    return true;
                }
                return parent.designTime.Value;
            }
            set { designTime = value; }
        }

        #region --== Public types ==--

        /// <summary>
        /// Structure containing column name and associated SQLColumn
        /// </summary>
        public class Column : IComparable<Column> {
            private string name;
            private SQLColumn sqlColumn;

            public Column(string name, SQLColumn sqlColumn) {
                this.name = name;
                this.sqlColumn = sqlColumn;
            }

            #region IComparable<Column> Members

            public int CompareTo(Column other) {
                return name.CompareTo(other.Name);
            }

            #endregion

            public string Name {
                get { return name; }
            }

            public SQLColumn SqlColumn {
                get { return sqlColumn; }
                set { sqlColumn = value; }
            }

            public Type Type {
                get { return sqlColumn.Type; }
            }
        }

        /// <summary>
        /// The boolean operator with which this filter condition is combined 
        /// with the previous filter condition
        /// </summary>
        public enum LogicalOperatorType {
            And,
            Or,
            AndNot,
            OrNot
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The source of column and value data for the filter condition (this is a prime parent)
        /// </summary>
        public IList<SQLQueryTable> Tables {
            get {
                // The first non-null list found on this node or up its ancestors wins; if none has
                // one, the result is null.
                if (queryTables != null) {
                    // this is the main one
                    return queryTables;
                } else {
                    Filter parent = ParentFilter;
                    while (parent != null && parent.queryTables == null) {
                        parent = parent.ParentFilter;
                    }
                    if (parent != null) {
                        return parent.queryTables;
                    }
                }
                return null;
            }
            set { queryTables = value; }
        }

        /// <summary>
        /// The column selected in this filter
        /// </summary>
        public Column FilterColumn {
            get { return filterColumn; }
            // A null column is stored here but is not passed on, so the comparison control keeps
            // its previous column; WriteXML reads the column from the comparison control, not from
            // this field.
            set {
                filterColumn = value;
                if (filterColumn != null) {
                    comparison.FilterColumn = filterColumn;
                }
            }
        }

        /// <summary>
        /// is the filter condition enabled
        /// </summary>
        public bool FilterEnabled {
            // No field backs this flag; the checkbox's Checked state is the only store, and it
            // starts checked.
            get { return chkEnabled.Checked; }
            set { chkEnabled.Checked = value; }
        }
        /// <summary>
        /// Is the filter condition editable - once created it can only been edited if this flag is true
        /// </summary>
        public bool FilterEditable {
            get { return filterEditable; }
            set { filterEditable = value; }
        }

        /// <summary>
        /// Is the filter condition visible.
        /// </summary>
        public bool FilterVisible {
            get { return filterVisible; }
            // Realigning at run time applies the flag to Visible; in design mode the node stays
            // shown and only its label turns italic.
            set {
                filterVisible = value;
                AlignControls();
            }
        }

        /// <summary>
        /// A caption for the filter condition - used in place of the column name as display
        /// </summary>
        private string FilterCaption() {
            return this.lblFilter.Text;
        }

        private void FilterCaption(string value) {
            this.lblFilter.Text = value;
        }
        /// <summary>
        /// Get or set the way this filter condition is combined with 
        /// the preceeding filter condition
        /// </summary>
        public LogicalOperatorType LogicalOperator {
            get { return logicalOperator; }
            // Rebuilding the operator list sets SelectedIndex, which can fire the change handler;
            // on a node with no predecessor that handler maps the two-entry list back to And or
            // AndNot.
            set { logicalOperator = value; SetLogicalOperators(ParentFilter); }
        }

        /// <summary>
        /// Get the children of this filter node
        /// </summary>
        public FilterList Children {
            get { return children; }
        }

        /// <summary>
        /// Is this filter a leaf condition, or did someone forget to hit the right-hand mouse-button...
        /// </summary>
        public bool Leaf {
            get {
                return isLeaf;
            }
            // Realigning shows or hides the checkbox, label and comparison editor, which are shown
            // only for leaves.
            set {
                isLeaf = value;
                AlignControls();
            }
        }

        /// <summary>
        /// Is the node expanded, containing the sub-conditions - only valid for non-leaf nodes
        /// </summary>
        public bool NodeOpen {
            get {
                // The open state has no field of its own: it is the expander's text, with "v" for
                // open and ">" for closed, and the designer starts it closed.
                return btnExpander.Text == "v";
            }
            set {
                // For a leaf, the open state shows or hides the comparison editor; for a group, it
                // decides whether the child heights count.
                if (value) {
                    btnExpander.Text = "v";
                } else {
                    btnExpander.Text = ">";
                }
                AlignControls();
            }
        }

        #endregion

        /// <summary>
        /// Create a new filter control
        /// </summary>
        public Filter() {
            // The designer code must run first, because the combo box and the children panel are
            // created there; the handler is attached before any child is added.
            InitializeComponent();
            cmbLogicalOperator.SelectedIndex = 0;
            children.ListChanged += new EventHandler(children_ListChanged);
            AlignControls();
        }

        #region SQLClause
        /// <summary>
        /// Returns this item (and its child items) as SQL to use in a WHERE clause
        /// </summary>
        /// <returns>
        /// String containing SQL to use in a WHERE clause
        /// </returns>
        public string GetSQLClause() {
            // Leaves produce "[NOT ]column op-template-with-values"; groups join their children's
            // clauses.
            StringBuilder sb = new StringBuilder();
            if (isLeaf) {
                // A disabled leaf returns an empty string, and its parent then skips it entirely.
                if (!FilterEnabled) {
                    return string.Empty;
                }
				// Both negated operators put NOT before the leaf; whether the condition joins with
				// AND or OR is decided by the parent.
				if ( LogicalOperator == LogicalOperatorType.AndNot || LogicalOperator == LogicalOperatorType.OrNot ) {
					sb.Append( "NOT " );
				}
                sb.Append(filterColumn.Name);
                sb.Append(' ');
                // OperatorSQL holds a template for each operator, indexed by the enum value;
                // SQLHelper.Source, and for Between also SQLHelper.ToSource, mark where the
                // formatted values go.
                string op = comparison.OperatorSQL[(int)comparison.Operator];
                // The dialect is reached through the column's table, schema, database and source,
                // so a leaf without a column fails here.
                ISQLDialect dialect = filterColumn.SqlColumn.Table.Schema.Database.Source.Dialect;
                object value = comparison.Value;
				object toValue = comparison.ToValue;
                switch (comparison.Operator) {
                    case FilterComparisonValue.OperatorType.Between:
						sb.Append(op.Replace(SQLHelper.Source, dialect.FormatForSQL(value)).Replace(SQLHelper.ToSource, dialect.FormatForSQL(toValue)));
						break;
                    case FilterComparisonValue.OperatorType.Contains:
						// The wildcard is added before formatting, so the dialect quotes it with
						// the text: with a wildcard of %, a value of abc becomes
						// FormatForSQL("%abc%").
						sb.Append(op.Replace(SQLHelper.Source, dialect.FormatForSQL(dialect.WildcardChar().ToString() + value.ToString() + dialect.WildcardChar().ToString())));
						break;
                    case FilterComparisonValue.OperatorType.EndsWith:
						sb.Append(op.Replace(SQLHelper.Source, dialect.FormatForSQL(dialect.WildcardChar().ToString() + value.ToString())));
						break;
                    case FilterComparisonValue.OperatorType.StartsWith:
						sb.Append(op.Replace(SQLHelper.Source, dialect.FormatForSQL(value.ToString() + dialect.WildcardChar().ToString())));
						break;
                    case FilterComparisonValue.OperatorType.Like:
						// Users type * as the wildcard, and it is swapped for the dialect's
						// character: with %, a value of a*b is formatted as a%b.
						sb.Append(op.Replace(SQLHelper.Source, dialect.FormatForSQL(value.ToString().Replace('*', dialect.WildcardChar()))));
						break;
                    case FilterComparisonValue.OperatorType.In:
                        StringBuilder sbIn = new StringBuilder();
                        // Each selected choice is formatted on its own and the results are joined
                        // with commas; with no choices, the placeholder is replaced by an empty
                        // string.
                        for (int i = 0; i < comparison.SelectedChoices.Count; i++) {
                            if (i > 0) {
                                sbIn.Append(',');
                            }
                            sbIn.Append(dialect.FormatForSQL(comparison.SelectedChoices[i]));
                        }
						sb.Append(op.Replace(SQLHelper.Source, sbIn.ToString()));
                        break;
                    default:
						sb.Append(op.Replace(SQLHelper.Source, dialect.FormatForSQL(value)));
						break;
                }
            } else {
				// An empty group returns an empty string, so its own parent skips it just as it
				// skips a disabled leaf.
				if (children.Count > 0) {
					StringBuilder sbChildren = new StringBuilder();
					int subCount = 0;
					for (int i = 0; i < children.Count; i++) {
						// The child clause is built before the enabled check, and an empty clause
						// from a disabled leaf or an empty group is dropped.
						string childClause = children[i].GetSQLClause();
						if (children[i].FilterEnabled && childClause.Length > 0) {
							// Only the conditions after the first included one get a joining word,
							// taken from that child's own operator; the first included child adds
							// at most the NOT inside its own clause.
							if (subCount > 0) {
								if (children[i].LogicalOperator == LogicalOperatorType.AndNot || children[i].LogicalOperator == LogicalOperatorType.And) {
									sbChildren.Append( " AND " );
								} else {
									sbChildren.Append(" OR ");
								}
							}
							sbChildren.Append( childClause );
							subCount++;
						}
					}
					if (subCount > 0 ) {
						// Example: children a (And), b (Or) and c (AndNot) give "(a = 1 OR b = 2
						// AND NOT c = 3)". A negated group gets NOT before the parenthesis.
						if (LogicalOperator == LogicalOperatorType.AndNot || LogicalOperator == LogicalOperatorType.OrNot) {
							sb.Append("NOT ");
						}
						// Parentheses are added only when at least two child clauses are joined; a
						// single clause is passed through as it is.
						if (subCount > 1) { 
							sb.Append( "(" ); 
						}
						sb.Append(sbChildren.ToString());
						if (subCount > 1) {
							sb.Append( ")" );
						}
					}
				}
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Keep the child panel in step with the list of child filters
        /// </summary>
        private void children_ListChanged(object sender, EventArgs e) {
            // The controls are copied into an array first, because setting Parent to null removes
            // a control from flpChildren.Controls while the loop runs; each entry is cast to
            // Filter.
            Control[] currentControls = new Control[flpChildren.Controls.Count];
            flpChildren.Controls.CopyTo(currentControls, 0);
            foreach (Filter child in currentControls) {
                if (!children.Contains(child)) {
                    child.Parent = null;
                }
            }
            // A child whose Parent is set to flpChildren is added at the end of that panel's
            // control collection.
            foreach (Filter child in children) {
                if (!flpChildren.Controls.Contains(child)) {
                    child.Parent = flpChildren;
                }
            }
            AlignControls();
            // Every child refreshes its operator list after a change, because an insert or removal
            // can change which child is first and so has no predecessor.
            foreach (Filter child in children) {
                child.SetLogicalOperators(this);
            }
        }

        /// <summary>
        /// Height of this filter including its visible children
        /// </summary>
        private int CalculateHeight() {
            // The 5 pixels are extra space for each node. Example: a header of 56 gives 61 when
            // collapsed, and an open group with two collapsed children gives 61 + 61 + 61 = 183.
            int height = pnlHeader.Height + 5;
            if (isLeaf || !NodeOpen) {
                return height;
            }
            int total = height;
            foreach (Filter child in children) {
                total += child.CalculateHeight();
            }
            return total;
        }

        /// <summary>
        /// Width of this filter including its visible children
        /// </summary>
        private int CalculateWidth() {
            // The indent is the width of the first table column: 0 for the root and 20 otherwise,
            // as set by AlignControls.
            int indent = (int)tlpMain.ColumnStyles[0].Width;
            int width = indent + pnlHeader.Width;
            if (isLeaf || !NodeOpen) {
                return width;
            }
            int widest = width;
            foreach (Filter child in children) {
                // Each child's width gets this node's indent added. Example: a child header of 278
                // with an indent of 20 gives 298, which beats a parent header of 278.
                widest = Math.Max(child.CalculateWidth() + indent, widest);
            }
            return widest;
        }

        /// <summary>
        /// Height of the visible children only
        /// </summary>
        private int CalculateChildrenHeight() {
            // This matches CalculateHeight minus this node's own header, and is used to size
            // flpChildren.
            if (isLeaf || !NodeOpen) {
                return 0;
            }
            int total = 0;
            foreach (Filter child in children) {
                total += child.CalculateHeight();
            }
            return total;
        }

        /// <summary>
        /// Show, hide and size the controls according to the state of this filter, then realign the parent
        /// </summary>
        private void AlignControls() {
            // At run time the context menus are removed and FilterVisible decides Visible; in
            // design mode the menus are put back and Visible is left as it is.
            if (!DesignTime) {
                lblFilter.ContextMenuStrip = null;
                cmbLogicalOperator.ContextMenuStrip = null;
                this.Visible = filterVisible;
            } else {
                lblFilter.ContextMenuStrip = cmsFilterDetails;
                cmbLogicalOperator.ContextMenuStrip = cmsFilterDetails;
            }
            // The inherited design-time state is pushed down to the comparison control on every
            // realignment.
            comparison.DesignTime = DesignTime;
            cmbLogicalOperator.Enabled = DesignTime;
            Filter parent = ParentFilter;
            cmbLogicalOperator.Visible = parent != null;
            SetLogicalOperators(parent);
            chkEnabled.Visible = isLeaf;
            lblFilter.Visible = isLeaf;
            // A new font is made on each call. The old one is disposed unless it is the header
            // panel's font, which the label inherits until it first gets a font of its own and
            // which must not be disposed.
            Font oldFilterFont = lblFilter.Font;
            lblFilter.Font = new Font(oldFilterFont, filterVisible ? FontStyle.Regular : FontStyle.Italic);
            if (oldFilterFont != pnlHeader.Font) {
                oldFilterFont.Dispose();
            }
            comparison.Visible = isLeaf && NodeOpen;
            // The "empty" label, whose menu offers adding the first condition, appears only on a
            // root that has no children yet.
            lblEmpty.Visible = parent == null && children.Count == 0;
            if (parent == null) {
                tlpMain.ColumnStyles[0].Width = 0f;
            } else {
                tlpMain.ColumnStyles[0].Width = 20f;
            }
            btnExpander.Visible = parent != null;
            // The heights are computed recursively from the children, not from their current
            // Height values.
            this.Height = CalculateHeight();
            flpChildren.Height = CalculateChildrenHeight();
            this.Width = CalculateWidth();
            // The call climbs to every ancestor, so one change resizes the whole chain up to the
            // root.
            if (parent != null) {
                parent.AlignControls();
            }
        }

        /// <summary>
        /// Fill the logical operator list - the first condition of a group only offers a negation
        /// </summary>
        private void SetLogicalOperators(Filter parent) {
            // A node has a predecessor when it is not the first entry in its parent's Children;
            // the root never has one.
            bool hasPredecessor = parent != null && parent.Children.IndexOf(this) > 0;
            cmbLogicalOperator.Items.Clear();
            if (isLeaf) {
                if (hasPredecessor) {
                    // With a predecessor, all four operators are offered in enum order; the
                    // display texts come from the StringTable entries.
                    cmbLogicalOperator.Items.AddRange(new string[] { "And", StringTable.cq(853449125), StringTable.cq(853449138), StringTable.cq(853449148) });
                } else {
                    // The first condition of a group gets only two entries, index 0 for no
                    // negation and index 1 for negation, because there is nothing before it to
                    // join with.
                    cmbLogicalOperator.Items.AddRange(new string[] { string.Empty, StringTable.cq(853449161) });
                }
            } else {
                if (hasPredecessor) {
                    cmbLogicalOperator.Items.AddRange(new string[] { StringTable.cq(853449175), StringTable.cq(853449187), StringTable.cq(853449198), StringTable.cq(853449214) });
                } else {
                    cmbLogicalOperator.Items.AddRange(new string[] { StringTable.cq(853448969), StringTable.cq(853448977) });
                }
            }
            if (hasPredecessor) {
                // The enum value is used directly as the index into the four-entry list.
                cmbLogicalOperator.SelectedIndex = (int)logicalOperator;
            } else if (logicalOperator == LogicalOperatorType.And || logicalOperator == LogicalOperatorType.Or) {
                cmbLogicalOperator.SelectedIndex = 0;
            } else {
                cmbLogicalOperator.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Take over the logical operator chosen in the list
        /// </summary>
        private void cmbLogicalOperator_SelectedIndexChanged(object sender, EventArgs e) {
            // A list of more than two entries maps its index straight to the enum; otherwise index
            // 0 gives And and any other index gives AndNot, including -1 while the list is empty.
            if (cmbLogicalOperator.Items.Count > 2) {
                logicalOperator = (LogicalOperatorType)cmbLogicalOperator.SelectedIndex;
            } else if (cmbLogicalOperator.SelectedIndex == 0) {
                logicalOperator = LogicalOperatorType.And;
            } else {
                logicalOperator = LogicalOperatorType.AndNot;
            }
        }

        /// <summary>
        /// Reference to parent Filter - NOTE: you need to look two levels
        /// up to get to the parent.
        /// </summary>
        public Filter ParentFilter {
            // A child's Parent is the flpChildren panel, whose Parent is tlpMain, whose Parent is
            // the owning Filter; the result is null when that chain is shorter or does not end at
            // a Filter.
            get {
                if (Parent == null) {
                    return null;
                }
                if (Parent.Parent == null) {
                    return null;
                }
                return Parent.Parent.Parent as Filter;
            }
        }

        /// <summary>
        /// Force realignment of controls if resized.
        /// </summary>
        private void comparison_SizeChanged(object sender, EventArgs e) {
            // The first pass sizes the control; DoEvents lets pending layout and paint messages
            // run, which may also run other queued handlers; the second pass uses the settled
            // sizes.
            AlignControls();
            Application.DoEvents();
            AlignControls();
        }

        /// <summary>
        /// Edit an existing condition - selecting an attribute, comparison operator and name
        /// </summary>
        private void btnEditDetails_Click(object sender, System.EventArgs e) {
            // The dialog is loaded with the current settings and the columns found through Tables;
            // nothing changes unless the user clicks OK.
            frmFilterProperties frm = new frmFilterProperties();
            frm.Columns = GetAvailableColumns();
            frm.Column = filterColumn;
            frm.Caption = FilterCaption();
			frm.FilterEditable = filterEditable;
			frm.FilterVisible = filterVisible;

			frm.Value = comparison.Value;
			frm.ToValue = comparison.ToValue;
			frm.Operator = comparison.Operator;
            if( frm.ShowDialog(this) == DialogResult.OK) {
                // set properties
                FilterColumn = frm.Column;
                FilterCaption(frm.Caption);
				FilterVisible = frm.FilterVisible;
				FilterEditable = frm.FilterEditable;
				
				comparison.Value = frm.Value;
				comparison.ToValue = frm.ToValue;
				comparison.Operator = frm.Operator;
            }
        }

        /// <summary>
        /// Create a new condition, either below for a leaf, or to the right for a tree
        /// </summary>
        private void btnAddCondition_Click(object sender, System.EventArgs e) {
            // Both the details menu and the empty-root menu use this handler.
            frmFilterProperties frm = new frmFilterProperties();
            frm.Text = "New Filter Clause";
            frm.Columns = GetAvailableColumns();
            frm.FilterEditable = true;
			frm.FilterVisible = true;
            if( frm.ShowDialog(this) == DialogResult.OK) {
                Filter child = new Filter();
                // Leaf is set first, so that later realignments lay the new node out as a leaf.
                child.Leaf = true;
                child.FilterCaption(frm.Caption);
                child.FilterColumn = frm.Column;
                child.FilterEditable = frm.FilterEditable;
                child.FilterVisible = frm.FilterVisible;
					
                child.comparison.Value = frm.Value;
				child.comparison.ToValue = frm.ToValue;
				child.comparison.Operator = frm.Operator;
                child.FilterEnabled = true;
                
                // add filter as appropriate - as sibling to current filter or first child
                if (isLeaf) {
                    ParentFilter.Children.Add(child);
                } else {
                    Children.Add(child);
                    NodeOpen = true;
                }
            }
        }

        /// <summary>
        /// Delete the current control from the Parent node.
        /// </summary>
        private void btnDeleteCondition_Click(object sender, System.EventArgs e) {
            if (isLeaf) {
                // Only Yes goes ahead; No, Cancel and closing the box leave the tree as it is.
                if (MessageBox.Show("Are you sure you want to delete this filter condition?", "Delete?", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) {
                    return;
                }
            } else {
                if (MessageBox.Show("The node contains child conditions - deleting the node will also delete the child conditions.\r\n\r\nAre you sure you want to delete this node?", "Delete Filter Group?", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) {
                    return;
                }
            }
            // Removing from the list fires ListChanged on the parent, which detaches this control
            // from the panel; ParentFilter must be non-null here.
            ParentFilter.Children.Remove(this);
        }

        /// <summary>
        /// Expand or contract a node depending on its state, and also adjust the height of the user control.
        /// If we contract a node, it will hide any child controls, and shrink to
        /// the height of the top display
        /// </summary>
        private void btnChangeExpander_Click(object sender, System.EventArgs e) {
            NodeOpen = !NodeOpen;
        }

        /// <summary>
        /// Realign controls on force
        /// </summary>
        private void FilterComparison_ParentChanged(object sender, System.EventArgs e) {
            AlignControls();
        }

        /// <summary>
        /// Decide which context-menu items are available depending on whether we
        /// are a leaf or not, and whether we should show the delete context item.
        /// </summary>
        private void cmsFilterDetails_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            // Editing the details is offered only for leaves; removing a group level is offered
            // only for non-root groups. The other menu items are always enabled.
            miEditDetails.Enabled = isLeaf;
            Filter parent = ParentFilter;
            miCollapse.Enabled = parent != null && !isLeaf;
        }

        /// <summary>
        /// Take an existing leaf node and insert an intermediate conditional node before it
        /// </summary>
        private void miInsertNode_Click(object sender, System.EventArgs e) {
            // The new group gets no table list of its own and takes it from its ancestors once it
            // is attached.
            Filter newParent = new Filter();
            newParent.Leaf = false;

            Filter oldParent = ParentFilter;
            int pos = oldParent.Children.IndexOf(this);
            
            // Removing before inserting keeps pos valid. Example: [A, X, B] becomes [A, G, B] with
            // X moved under G. Adding X to G fires ListChanged on G, which moves the control into
            // G's panel.
            oldParent.Children.RemoveAt(pos);
            oldParent.Children.Insert(pos, newParent);
            newParent.Children.Add(this);
            newParent.NodeOpen = true;
        }

        /// <summary>
        /// Remove the intermediate node by deleting it and anchoring children up one level instead
        /// </summary>
        private void RemoveNode_Click(object sender, System.EventArgs e) {
            // Example: a parent with [A, G, D], where G holds [B, C], becomes [A, B, C, D]. The
            // children keep their own operators, and G's operator is dropped.
            Filter parent = ParentFilter;
            int pos = parent.Children.IndexOf(this);
            parent.Children.RemoveAt(pos);
            // Inserting a child moves its control to the parent's panel but does not change this
            // node's children list, so the loop goes on safely.
            foreach (Filter child in children) {
                parent.Children.Insert(pos, child);
                pos++;
            }
        }

        /// <summary>
        /// Get the available columns for this filter - depends on the context within we build a WHERE
        /// clause, but in this simple test implementation we only ever pick from the main table selection
        /// </summary>
        /// <returns>
        /// A list of columns
        /// </returns>
        public IList<Column> GetAvailableColumns() {
            // For each table, the first KnownColumnCount entries pair ColumnReference(i) with
            // Table.Columns[i], so both must use the same order. With no tables the list is empty,
            // and new Column objects are made on every call.
            List<Column> temp = new List<Column>();
            if (Tables != null) {
                foreach (SQLQueryTable qt in Tables) {
                    for (int i = 0; i < qt.KnownColumnCount; i++) {
                        temp.Add(new Column(qt.ColumnReference(i), qt.Table.Columns[i]));
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Read the filter; the table list is required because we need to look up objects
        /// </summary>
        /// <param name="xn">XmlNode</param>
        public void ReadXML(XmlNode xn) {
            if (xn.Name == "filter") {
                // A missing leaf attribute counts as a leaf. The fields are set directly, so the
                // layout is not redone until the AlignControls call at the end of the leaf branch.
                isLeaf = XmlHelper.AttributeBool(xn, "leaf", true);
                if (isLeaf) {
					// Enum.Parse throws on a name that is not a member, so the stored names must
					// match the enum members exactly.
					this.logicalOperator = (LogicalOperatorType)Enum.Parse(typeof(LogicalOperatorType), XmlHelper.Attribute(xn, "boolOp", "And"));
					comparison.Operator = (FilterComparisonValue.OperatorType)Enum.Parse(typeof(FilterComparisonValue.OperatorType), XmlHelper.Attribute(xn, "compareOp", "Equals"));
					this.filterEditable = XmlHelper.AttributeBool(xn, "editable", true);
					this.filterVisible = XmlHelper.AttributeBool(xn, "visible", true);
					FilterEnabled = XmlHelper.AttributeBool(xn, "enabled", true);
                    FilterCaption(XmlHelper.Attribute(xn, "caption", string.Empty));
                    string name = XmlHelper.Attribute(xn, "column", string.Empty);
                    string column = XmlHelper.Attribute(xn, "table_column", string.Empty);
                    string table = XmlHelper.Attribute(xn, "table", string.Empty);
                    string schema = XmlHelper.Attribute(xn, "schema", string.Empty);
					string database = XmlHelper.Attribute(xn, "database", string.Empty);

                    // Tables must resolve, either on this node or through its ancestors, for the
                    // loop to run. Table, schema and database names match without regard to case,
                    // and the first matching table wins.
                    foreach (SQLQueryTable qt in Tables) {
                        if ((string.Compare(table, qt.Table.Name, true) == 0) && (string.Compare(schema, qt.Table.Schema.Name, true) == 0) && (string.Compare(database, qt.Table.Schema.Database.Name, true) == 0)) {
                            SQLColumn sqlColumn = qt.Table.Columns[column];
                            // A matching table without the named column stops the load with an
                            // exception; if no table matches, FilterColumn is left as it was.
                            if (sqlColumn == null) {
                                throw new SQLEngineException("Column not found: " + database + '.' + schema + '.' + table + '.' + column);
                            }
                            FilterColumn = new Column(name, sqlColumn);
                            break;
                        }
                    }
                    // The values are optional elements; when one is missing, the comparison keeps
                    // its current value.
                    XmlNode valueNode = xn.SelectSingleNode("value");
                    if (valueNode != null) {
                        comparison.Value = XmlHelper.ReadObject(valueNode);
                    }
					XmlNode toValueNode = xn.SelectSingleNode("to_value");
					if (toValueNode != null) {
						comparison.ToValue = XmlHelper.ReadObject(toValueNode);
					}
					AlignControls();
                } else {
                    // The existing children are cleared first, so reading replaces the subtree
                    // instead of adding to it.
                    children.Clear();
					this.logicalOperator = (LogicalOperatorType)Enum.Parse(typeof(LogicalOperatorType), XmlHelper.Attribute(xn, "boolOp", "And"));
					NodeOpen = XmlHelper.AttributeBool(xn, "nodeOpen", true);
                    foreach (XmlNode chn in xn.SelectNodes("filter")) {
                        // Each child is added before it is read, so that ListChanged attaches it
                        // and its ReadXML can reach the inherited table list through ParentFilter.
                        Filter newChild = new Filter();
                        children.Add(newChild);
                        newChild.ReadXML(chn);
                    }
                }
				// The field is set directly, so this node is marked clean without touching its
				// parent or children.
				dirty = false;
            } else {
                throw new SQLEngineException("Invalid tag encountered, expected 'filter'");
            }
        }

        /// <summary>
        /// Write ourselves to a Writer; each sub-item will be responsible for writing its own
        /// child elements - this is probably far more efficient anyway.
        /// </summary>
        /// <param name="xw">XmlWriter</param>
        public void WriteXML(XmlWriter xw) {
            // The attribute names match those read by ReadXML; bool values are written through
            // ToString.
            if (isLeaf) {
                xw.WriteStartElement("filter");
                xw.WriteAttributeString("leaf", "true");
				xw.WriteAttributeString("boolOp", logicalOperator.ToString());
                xw.WriteAttributeString("visible", filterVisible.ToString());
				xw.WriteAttributeString("editable", filterEditable.ToString());
                xw.WriteAttributeString("compareOp", comparison.Operator.ToString());
                // The column details come from the comparison control's column, so a leaf without
                // one fails here.
                xw.WriteAttributeString("column", comparison.FilterColumn.Name);
                xw.WriteAttributeString("table_column", comparison.FilterColumn.SqlColumn.Name);
                xw.WriteAttributeString("table", comparison.FilterColumn.SqlColumn.Table.Name);
                xw.WriteAttributeString("schema", comparison.FilterColumn.SqlColumn.Table.Schema.Name);
				xw.WriteAttributeString("database", comparison.FilterColumn.SqlColumn.Table.Schema.Database.Name);
                xw.WriteAttributeString("enabled", FilterEnabled.ToString());
                xw.WriteAttributeString("caption", FilterCaption());
                XmlHelper.WriteObject(xw, comparison.Value, "value");
				XmlHelper.WriteObject(xw, comparison.ToValue, "to_value");
                xw.WriteEndElement();
            } else {
                xw.WriteStartElement("filter");
                xw.WriteAttributeString("leaf", "false");
				xw.WriteAttributeString("boolOp", logicalOperator.ToString());
				xw.WriteAttributeString("nodeOpen", NodeOpen.ToString());
                // The children are written in list order, each writing its own nested element and
                // any descendants.
                foreach (Filter childFilter in children) {
                    childFilter.WriteXML(xw);
                }
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Gets or sets the dirty flag
        /// </summary>
        public bool Dirty {
            get {
                return dirty;
            }
            set {
                // Setting the flag to true marks every ancestor up to the root; setting it to
                // false clears every descendant. Example: marking a leaf dirty sets its groups and
                // the root, while clearing the root clears the whole tree.
                dirty = value;
                if (dirty) {
                    Filter parent = ParentFilter;
                    if (parent != null) {
                        parent.Dirty = value;
                    }
                } else {
                    foreach (Filter filter in children) {
                        filter.Dirty = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The context menus were created with the components container, so disposing it
            // disposes them too.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout: a two-by-two table whose first column holds the expander and sets the
        /// indent, with the header panel and its editors on the right and the children panel below
        /// it. It also wires the expander, context menu, combo box, size and parent-changed
        /// handlers, and loads the comparison's default choices from resources.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Filter));
            this.tlpMain = new TableLayoutPanel();
            this.btnExpander = new Button();
            this.pnlHeader = new Panel();
            this.comparison = new FilterComparisonValue();
            this.lblFilter = new Label();
            this.cmsFilterDetails = new ContextMenuStrip(this.components);
            this.miEditDetails = new ToolStripMenuItem();
            this.miSeparator1 = new ToolStripSeparator();
            this.miAddCondition = new ToolStripMenuItem();
            this.miDeleteCondition = new ToolStripMenuItem();
            this.miSeparator2 = new ToolStripSeparator();
            this.miInsertNode = new ToolStripMenuItem();
            this.miCollapse = new ToolStripMenuItem();
            this.chkEnabled = new CheckBox();
            this.cmbLogicalOperator = new ComboBox();
            this.lblEmpty = new Label();
            this.cmsEmpty = new ContextMenuStrip(this.components);
            this.miAddFirstCondition = new ToolStripMenuItem();
            this.flpChildren = new FlowLayoutPanel();
            this.tlpMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.cmsFilterDetails.SuspendLayout();
            this.cmsEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpMain.BackColor = SystemColors.Control;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.Controls.Add(this.btnExpander, 0, 0);
            this.tlpMain.Controls.Add(this.pnlHeader, 1, 0);
            this.tlpMain.Controls.Add(this.flpChildren, 1, 1);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new Point(0, 0);
            this.tlpMain.Margin = new Padding(0);
            this.tlpMain.Name = StringTable.cq(853449493);
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.Size = new Size(295, 231);
            this.tlpMain.TabIndex = 0;
            // 
            // btnExpander
            // 
            this.btnExpander.FlatAppearance.BorderSize = 0;
            this.btnExpander.FlatStyle = FlatStyle.Flat;
            this.btnExpander.Location = new Point(3, 3);
            this.btnExpander.Name = StringTable.cq(853449509);
            this.btnExpander.Size = new Size(14, 24);
            this.btnExpander.TabIndex = 0;
            this.btnExpander.Text = ">";
            this.btnExpander.UseVisualStyleBackColor = true;
            this.btnExpander.Click += new EventHandler(this.btnChangeExpander_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.AutoSize = true;
            this.pnlHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlHeader.BackColor = SystemColors.Control;
            this.pnlHeader.Controls.Add(this.comparison);
            this.pnlHeader.Controls.Add(this.lblFilter);
            this.pnlHeader.Controls.Add(this.chkEnabled);
            this.pnlHeader.Controls.Add(this.cmbLogicalOperator);
            this.pnlHeader.Controls.Add(this.lblEmpty);
            this.pnlHeader.Location = new Point(20, 0);
            this.pnlHeader.Margin = new Padding(0);
            this.pnlHeader.Name = StringTable.cq(853449528);
            this.pnlHeader.Padding = new Padding(3, 0, 0, 0);
            this.pnlHeader.Size = new Size(278, 56);
            this.pnlHeader.TabIndex = 1;
            // 
            // comparison
            // 
            this.comparison.DesignTime = true;
            this.comparison.FilterColumn = null;
            this.comparison.Location = new Point(22, 23);
            this.comparison.Name = StringTable.cq(853449544);
            this.comparison.Operator = FilterComparisonValue.OperatorType.Equals;
            this.comparison.SelectedChoices = (IList<object>)resources.GetObject(StringTable.cq(853449562));
            this.comparison.Size = new Size(253, 30);
            this.comparison.TabIndex = 16;
            this.comparison.ToValue = string.Empty;
            this.comparison.Value = string.Empty;
            this.comparison.SizeChanged += new EventHandler(this.comparison_SizeChanged);
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.ContextMenuStrip = this.cmsFilterDetails;
            this.lblFilter.Location = new Point(110, 6);
            this.lblFilter.Name = StringTable.cq(853449588);
            this.lblFilter.Size = new Size(57, 13);
            this.lblFilter.TabIndex = 14;
            this.lblFilter.Text = StringTable.cq(853449871);
            // 
            // cmsFilterDetails
            // 
            this.cmsFilterDetails.Items.AddRange(new ToolStripItem[] {
                this.miEditDetails,
                this.miSeparator1,
                this.miAddCondition,
                this.miDeleteCondition,
                this.miSeparator2,
                this.miInsertNode,
                this.miCollapse});
            this.cmsFilterDetails.Name = StringTable.cq(853449887);
            this.cmsFilterDetails.Size = new Size(138, 126);
            this.cmsFilterDetails.Opening += new CancelEventHandler(this.cmsFilterDetails_Opening);
            // 
            // miEditDetails
            // 
            this.miEditDetails.Name = StringTable.cq(853449902);
            this.miEditDetails.Size = new Size(137, 22);
            this.miEditDetails.Text = StringTable.cq(853449942);
            this.miEditDetails.Click += new EventHandler(this.btnEditDetails_Click);
            // 
            // miSeparator1
            // 
            this.miSeparator1.Name = StringTable.cq(853449959);
            this.miSeparator1.Size = new Size(134, 6);
            // 
            // miAddCondition
            // 
            this.miAddCondition.Name = StringTable.cq(853449981);
            this.miAddCondition.Size = new Size(137, 22);
            this.miAddCondition.Text = StringTable.cq(853449764);
            this.miAddCondition.Click += new EventHandler(this.btnAddCondition_Click);
            // 
            // miDeleteCondition
            // 
            this.miDeleteCondition.Name = StringTable.cq(853449781);
            this.miDeleteCondition.Size = new Size(137, 22);
            this.miDeleteCondition.Text = StringTable.cq(853449827);
            this.miDeleteCondition.Click += new EventHandler(this.btnDeleteCondition_Click);
            // 
            // miSeparator2
            // 
            this.miSeparator2.Name = StringTable.cq(853449836);
            this.miSeparator2.Size = new Size(134, 6);
            // 
            // miInsertNode
            // 
            this.miInsertNode.Name = StringTable.cq(853450122);
            this.miInsertNode.Size = new Size(137, 22);
            this.miInsertNode.Text = StringTable.cq(853450148);
            this.miInsertNode.Click += new EventHandler(this.miInsertNode_Click);
            // 
            // miCollapse
            // 
            this.miCollapse.Name = StringTable.cq(853450164);
            this.miCollapse.Size = new Size(137, 22);
            this.miCollapse.Text = StringTable.cq(853450199);
            this.miCollapse.Click += new EventHandler(this.RemoveNode_Click);
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Checked = true;
            this.chkEnabled.CheckState = CheckState.Checked;
            this.chkEnabled.Location = new Point(6, 3);
            this.chkEnabled.Name = StringTable.cq(853450212);
            this.chkEnabled.Size = new Size(15, 14);
            this.chkEnabled.TabIndex = 9;
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // cmbLogicalOperator
            // 
            this.cmbLogicalOperator.ContextMenuStrip = this.cmsFilterDetails;
            this.cmbLogicalOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLogicalOperator.FlatStyle = FlatStyle.Flat;
            this.cmbLogicalOperator.FormattingEnabled = true;
            this.cmbLogicalOperator.Items.AddRange(new object[] {
                StringTable.cq(853450229),
                StringTable.cq(853449987),
                StringTable.cq(853449992),
                StringTable.cq(853450010)});
            this.cmbLogicalOperator.Location = new Point(26, 0);
            this.cmbLogicalOperator.Name = StringTable.cq(853450023);
            this.cmbLogicalOperator.Size = new Size(78, 21);
            this.cmbLogicalOperator.TabIndex = 13;
            this.cmbLogicalOperator.SelectedIndexChanged += new EventHandler(this.cmbLogicalOperator_SelectedIndexChanged);
            // 
            // lblEmpty
            // 
            this.lblEmpty.AutoSize = true;
            this.lblEmpty.ContextMenuStrip = this.cmsEmpty;
            this.lblEmpty.Font = new Font(StringTable.cq(853450047), 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.lblEmpty.ForeColor = SystemColors.ControlDark;
            this.lblEmpty.Location = new Point(3, 3);
            this.lblEmpty.Name = StringTable.cq(853450074);
            this.lblEmpty.Size = new Size(121, 13);
            this.lblEmpty.TabIndex = 15;
            this.lblEmpty.Text = StringTable.cq(853450084);
            // 
            // cmsEmpty
            // 
            this.cmsEmpty.Items.AddRange(new ToolStripItem[] {
                this.miAddFirstCondition});
            this.cmsEmpty.Name = StringTable.cq(853449887);
            this.cmsEmpty.Size = new Size(126, 26);
            // 
            // miAddFirstCondition
            // 
            this.miAddFirstCondition.Name = StringTable.cq(853450378);
            this.miAddFirstCondition.Size = new Size(125, 22);
            this.miAddFirstCondition.Text = StringTable.cq(853449764);
            this.miAddFirstCondition.Click += new EventHandler(this.btnAddCondition_Click);
            // 
            // flpChildren
            // 
            this.flpChildren.AutoSize = true;
            this.flpChildren.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpChildren.BackColor = SystemColors.Control;
            this.flpChildren.Dock = DockStyle.Fill;
            this.flpChildren.FlowDirection = FlowDirection.TopDown;
            this.flpChildren.Location = new Point(20, 56);
            this.flpChildren.Margin = new Padding(0);
            this.flpChildren.Name = StringTable.cq(853450415);
            this.flpChildren.Size = new Size(278, 175);
            this.flpChildren.TabIndex = 2;
            // 
            // Filter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tlpMain);
            this.Margin = new Padding(0);
            this.Name = StringTable.cq(853450428);
            this.Size = new Size(295, 231);
            this.ParentChanged += new EventHandler(this.FilterComparison_ParentChanged);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.cmsFilterDetails.ResumeLayout(false);
            this.cmsEmpty.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
