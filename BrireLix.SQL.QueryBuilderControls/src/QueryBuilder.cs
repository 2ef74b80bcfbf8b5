/*
 * Hosts a visual query designer made of a table design surface, a data source tree, a design grid,
 * a filter panel and an SQL editor, and keeps the editor text in step with the design in both
 * directions. Changes on the surface or grid rebuild the SELECT text through ReGenerateSQL. SQL
 * assigned through the SQL property is parsed back into surface tables and grid rows. The
 * DisableEvents flag is shared by these two paths so that text being parsed into the design is not
 * rewritten at the same time. The dialect of the first data source drives both parsing and
 * generation, and the query, its sources and its filter are saved to and loaded from a
 * QueryInformation XML element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BrireLix.SQL.Engine;
using Veldevik.Syntax.Parsers.Advanced;

namespace BrireLix.SQL.QueryBuilderControls {
    public class QueryBuilder : UserControl, IXmlAccessible {
        /// <summary>
        /// Lexer that the constructor assigns to the SQL editor.
        /// </summary>
        private MSSQLParser MsSqlParser;
        /// <summary>
        /// Set to true only while textBoxSQL_TextChanged(string) parses text into the design, and
        /// reset in a finally block. While it is set, ReGenerateSQL returns at once, so design
        /// updates made during parsing cannot overwrite the text being parsed.
        /// </summary>
        private bool DisableEvents = false;
        /// <summary>
        /// Change flag for this control's own edits; the Dirty property combines it with the
        /// filter's flag. The SQL setter clears it after loading text.
        /// </summary>
        private bool DirtyFlag = false;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SplitContainerControl _splitContainer1;
        private DevExpress.XtraEditors.SplitContainerControl _splitContainer2;
        private QueryDesignSurface _designSurface;
        private SplitContainer splitContainer1;
        private DataSourceTree _treeSources;
        private QueryDesignGrid _designGrid;
        private ContextMenuStrip tableContextMenu;
        private ToolStripMenuItem showDataMenuItem;
        private ToolStripMenuItem addMenuItem;
        private SplitContainer splitContainer2;
        private Filter filter;
        private Panel filterBoundaryContainer;
        private ContextMenuStrip relationContextMenu;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private Veldevik.Editor.SyntaxEdit textBoxSQL;
        /// <summary>
        /// Backing value of ShowFilter; it starts true, matching the filter panel, which is
        /// expanded by default.
        /// </summary>
        private bool _showFilter1 = true;

        /// <summary>
        /// Wires the surface and grid events after InitializeComponent has created the controls;
        /// CloseClicked and ColumnCheckChanged are wired inside InitializeComponent instead.
        /// SourceAdded reuses the grid handler, so adding a source also pushes the current dialect
        /// into the grid.
        /// </summary>
        public QueryBuilder() {
            this.InitializeComponent();

            _designSurface.TableAdded += _designSurface_TableAdded;
            _designSurface.TableRemoved += _designSurface_TableRemoved;
            _designSurface.RelationAdded += _designSurface_RelationAdded;
            _designGrid.GridChanged += delegate { _designGrid_GridChanged(this, EventArgs.Empty); ReGenerateSQL(); Dirty = true; };
            SourceTree.SourceAdded += _designGrid_GridChanged;

            MsSqlParser = new MSSQLParser();
            textBoxSQL.Lexer = MsSqlParser;

            Helpers.SetEditorMenus(textBoxSQL, "TSQL", "SQL", null);
        }

        ///<summary>
        ///The design surface to display the tables and relations
        ///</summary>
        public QueryDesignSurface DesignSurface {
            get {
                return _designSurface;
            }
        }

        ///<summary>
        ///The datasource tree that displays the instantiated sources
        ///</summary>
        public DataSourceTree SourceTree {
            get {
                return _treeSources;
            }
        }

        ///<summary>
        ///The filter on the query
        ///</summary>
        public Filter Filter {
            get {
                return filter;
            }
        }

        /// <summary>
        /// If false, collapse the filter
        /// </summary>
        public bool ShowFilter {
            get { return _showFilter1; }
            // Collapses or expands the first panel of splitContainer2, which holds the filter's
            // container; the grid in the second panel then takes up the space.
            set {
                _showFilter1 = value;
                if (_showFilter1)
                    splitContainer2.Panel1Collapsed = false;
                else
                    splitContainer2.Panel1Collapsed = true;

            }
        }

        /// <summary>
        /// SQL statement resulting from constructing the query.  This is what will be sent to the server.
        /// </summary>
        public string SQL {
            get {
                return textBoxSQL.Text;
            }
            // Assigning text also parses it into surface tables and grid rows, then clears
            // Dirty, the filter's flag with it, so the loaded query counts as unchanged. The
            // text is passed untrimmed, and the parse path trims it only to
            // test for emptiness.
            set {
                textBoxSQL.Text = value;
                textBoxSQL_TextChanged(textBoxSQL.Text);
                Dirty = false;
            }
        }
        #region Event Handlers

        /// <summary>
        /// Runs on every grid change and whenever a source is added, reassigning the grid's dialect
        /// from the first source; the grid receives null while the tree has no sources.
        /// </summary>
        void _designGrid_GridChanged(object sender, EventArgs e) {
            _designGrid.Dialect = Dialect;
        }

        void _designSurface_TableAdded() {
            DesignSurface_ColumnCheckChanged();
            ReGenerateSQL();
            Dirty = true;
        }

        /// <summary>
        /// Pushes state from the grid to the surface: every check is cleared, then each grid row's
        /// expression is checked again, so the surface shows exactly the rows in the grid. Called
        /// after parsing SQL.
        /// </summary>
        private void DesignSurface_ColumnCheckChanged() {
            _designSurface.ClearAllChecks();
            foreach (QueryDesignGrid.QueryRow r in _designGrid.Items) {
                _designSurface.SetColumnCheck(r.Expression, true);
            }
        }

        /// <summary>
        /// A new relation changes the FROM clause, so the text is rebuilt and the query is marked
        /// changed.
        /// </summary>
        private void _designSurface_RelationAdded(SQLQueryRelation relation) {
            ReGenerateSQL();
            Dirty = true;
        }

        /// <summary>
        /// Rebuilds the grid's expression list and the filter's table list so the new table's
        /// columns can be chosen, then regenerates the SQL.
        /// </summary>
        private void _designSurface_TableAdded(SQLQueryTable table) {
            DesignSurface_TableRemoved();
            ReGenerateSQL();
            Dirty = true;
        }

        /// <summary>
        /// Order matters here. Rows that use the table are removed first. The expression and filter
        /// lists are then rebuilt from the remaining tables. Only after that is the SQL
        /// regenerated, so the text no longer mentions the table.
        /// </summary>
        private void _designSurface_TableRemoved(SQLQueryTable table) {
            DesignSurface_TableRemoved(table);
            DesignSurface_TableRemoved();
            ReGenerateSQL();
            Dirty = true;
        }

        /// <summary>
        /// Keeps the grid in step with a column checkbox on the surface. Unchecking removes the
        /// first grid row with the same expression, if there is one; checking appends a new output
        /// row. In both cases the grid is refreshed and the SQL rebuilt.
        /// </summary>
        private void _designSurface_ColumnCheckChanged(SQLQueryTable table, int columnID, bool newState) {
            // Get the name for the item

            string expression = table.ColumnReference(columnID - 1);

            // Find an existing row for the expression
            int existingItem = _designGrid.FindColumn(expression);

            if (newState == false) {
                // remove item
                if (existingItem >= 0) {
                    _designGrid.Items.RemoveAt(existingItem);
                }
            } else {
                // Add item
                QueryDesignGrid.QueryRow item = new QueryDesignGrid.QueryRow();
                item.Dialect = Dialect;
                item.Expression = expression;
                item.Output = true;
                _designGrid.Items.Add(item);
            }

            _designGrid.RefreshItems();

            ReGenerateSQL();
            Dirty = true;
        }

        /// <summary>
        /// Rebuilds the expression choices the grid offers from every table on the surface. For
        /// each table it adds references from index -1 through KnownColumnCount - 1, so a table
        /// with three known columns adds four entries. The filter then gets a new list holding the
        /// surface's tables, not the surface's own collection.
        /// </summary>
        private void DesignSurface_TableRemoved() {
            _designGrid.ExpressionItems.Clear();

            foreach (SQLQueryTable item in _designSurface.Tables) {
                for (int column = -1; column < item.KnownColumnCount; column++)
                    _designGrid.ExpressionItems.Add(item.ColumnReference(column));
            }
            
            filter.Tables = new List<SQLQueryTable>(_designSurface.Tables);
        }

        /// <summary>
        /// Removes grid rows that refer to the given table. A row matches when its expression or
        /// its first criteria cell contains one of the table's references, compared without case
        /// under the current culture. Matching rows are gathered first and removed once the scan of
        /// Items is over.
        /// </summary>
        private void DesignSurface_TableRemoved(SQLQueryTable table) {
            // Remove uses of the removed table

            // Transfer the things in the rows to a temporary list
            List<QueryDesignGrid.QueryRow> temp = new List<QueryDesignGrid.QueryRow>();

            // With no underlying table object there is no column list, so only the index -1
            // reference is searched; otherwise index -1 and every column of table.Table are
            // searched.
            if (table.Table == null) {
                string tempFind = table.ColumnReference(-1);

                // Check both the output and the aliases
                foreach (QueryDesignGrid.QueryRow row in _designGrid.Items) {
                    // Criteria[0] is read on every row, so each row is expected to carry at least
                    // one criteria entry.
                    if (row.Expression.IndexOf(tempFind, 0, StringComparison.CurrentCultureIgnoreCase) >= 0
                        || row.Criteria[0].IndexOf(tempFind, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        temp.Add(row);
                }
            } else {
                for (int column = -1; column < table.Table.Columns.Count; column++) {
                    string tempFind = table.ColumnReference(column);
                    // Check both the output and the aliases
                    foreach (QueryDesignGrid.QueryRow row in _designGrid.Items) {
                        if (row.Expression.IndexOf(tempFind, 0, StringComparison.CurrentCultureIgnoreCase) >= 0
                            || row.Criteria[0].IndexOf(tempFind, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                            temp.Add(row);
                    }
                }

            }
            // Removal happens here, after every foreach over Items has finished, so Items is not
            // changed while it is being enumerated.
            foreach (QueryDesignGrid.QueryRow item in temp) {
                _designGrid.Items.Remove(item);
            }

        }

        /// <summary>
        /// Handler for the surface's CloseClicked event. The table leaves the surface before the
        /// lists are rebuilt, so the rebuilt expression and filter lists no longer include it. Rows
        /// that use it are removed afterwards.
        /// </summary>
        private void DetachTable(SQLQueryTable table) {
            _designSurface.RemoveTable(table);
            
            DesignSurface_TableRemoved();
            DesignSurface_TableRemoved(table);
           
            Dirty = true;
        }

        /// <summary>
        /// Deletes the highlighted relation by clearing both of its table links, then repaints the
        /// surface. The SQL is rebuilt even when no relation is highlighted, but the query is
        /// marked changed only when one was.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e) {
            SQLQueryRelation relation = _designSurface.HighlightedRelation;

            if (relation != null) {
                relation.RightTable = null;
                relation.LeftTable = null;
                _designSurface.Refresh();
                Dirty = true;
            }

            ReGenerateSQL();
        }

        /// <summary>
        /// Opens the relation properties dialog modally for the highlighted relation and offers it
        /// every surface table. The surface is repainted and the SQL rebuilt only when the dialog
        /// closes with OK.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e) {
            frmRelationProperties rp = new frmRelationProperties();

            rp.SetTables(_designSurface.Tables);
            rp.Relation = _designSurface.HighlightedRelation;
            if (rp.ShowDialog(this) == DialogResult.OK) {
                _designSurface.Refresh();
                ReGenerateSQL();
                Dirty = true;
            }
            rp.Dispose();
        }
        #endregion

        ///<summary>
        ///Dialect that is running the SQL parser
        ///</summary>
        public ISQLDialect Dialect {
            // The first source in the tree decides the dialect, and the result is null when the
            // tree is empty. Callers pass that null on to the grid, the rows, parsed statements
            // and the surface's SQL generation.
            get {
                if (SourceTree.SourceCount > 0) {
                    return SourceTree.GetSource(0).Dialect;
                } else {
                    return null;
                }
            }
        }




        /// <summary>
        /// Builds the SELECT text from the design and writes it into the editor, replacing whatever
        /// was there. Clauses are appended in fixed SQL order, each only when its generator returns
        /// a non-empty string; the SELECT keyword is always written. For example, if the generators
        /// return "a, b" for the columns, "T" for FROM and "a" for order, and nothing else, the
        /// text is "SELECT\r\na, b\r\nFROM T\r\nORDER BY a".
        /// </summary>
        private void ReGenerateSQL() {
            if (DisableEvents == true)
                return;

            StringBuilder statement = new StringBuilder("SELECT\r\n");

            statement.Append(_designGrid.GenerateSelectColumns());

            // The FROM text comes from the surface and is rendered for the current dialect, which
            // may be null.
            string tableFrom = _designSurface.GetSQL(Dialect);

            if (tableFrom != String.Empty) {
                statement.Append("\r\nFROM ");
                statement.Append(tableFrom);
            }

            string criteria = _designGrid.GenerateWhere();

            if (criteria != String.Empty) {
                statement.Append("\r\nWHERE ");
                statement.Append(criteria);
            }

            string groupCols = _designGrid.GenerateGroupByColumns();

            if (groupCols != String.Empty) {
                statement.Append("\r\nGROUP BY ");
                statement.Append(groupCols);
            }

            string having = _designGrid.GenerateHaving();

            if (having != String.Empty) {
                statement.Append("\r\nHAVING ");
                statement.Append(having);
            }

            string orderCriteria = _designGrid.GenerateOrderColumns();

            if (orderCriteria != String.Empty) {
                statement.Append("\r\nORDER BY ");
                statement.Append(orderCriteria);
            }

            textBoxSQL.Text = statement.ToString();
        }

        /// <summary>
        /// Editor event form of the parser: it trims the editor text and hands it to the string
        /// overload.
        /// </summary>
        private void textBoxSQL_TextChanged(object sender, EventArgs e) {
            string sql = textBoxSQL.Text.Trim();
            textBoxSQL_TextChanged(sql);
        }

        /// <summary>
        /// Parses SQL text and rebuilds the design from it. The surface tables come first, then
        /// grid rows for the columns, ORDER BY, WHERE and HAVING, then the surface checkboxes.
        /// Blank or whitespace-only text takes the else branch instead.
        /// </summary>
        private void textBoxSQL_TextChanged(string sql) {
            if (sql.Trim() != string.Empty) {
                Statement st = new Statement(sql);
                st.Dialect = Dialect;
                // Set before parsing and reset in finally, so ReGenerateSQL stays inactive until
                // every return or exception below has passed through the finally block.
                DisableEvents = true;
                try {
                    st.ParseStatement();
                    // Only a plain SELECT goes further; a UNION or any other statement type throws
                    // SQLEngineException.
                    if (st.ParseNode.ID != ParseNode.ParseNodeID.Select) {
                        if (st.ParseNode.ID == ParseNode.ParseNodeID.Union) {
                            throw new SQLEngineException("Unions are not supported");
                        } else {
                            throw new SQLEngineException("Statement is not of SELECT type");
                        }
                    }
                    SelectNode sqlStatement = st.ParseNode as SelectNode;

                    // Process the table information for the datasource
                    List<SQLSource> sources = new List<SQLSource>(SourceTree.Sources);
                    // With no data source loaded, a placeholder source is added so GetTables
                    // always receives one. The list is a copy, so the tree itself is not changed.
                    if (sources.Count == 0)
                        sources.Add(new SQLSource("<blank>", "<blank>"));

                    IList<SQLQueryTable> tables = sqlStatement.GetTables(sources[0]);
                    // The filter receives the parsed table list itself, not a copy.
                    filter.Tables = tables;
                    // The order of calls is required: MarkTables runs before the ReplaceTable
                    // calls and RemoveMarked after them, so RemoveMarked runs only once every
                    // parsed table has been through ReplaceTable.
                    _designSurface.MarkTables();

                    foreach (SQLQueryTable table in tables) {
                        _designSurface.ReplaceTable(table);
                    }
                    _designSurface.RemoveMarked();

                    #region Columns
                    // The grid is rebuilt from scratch, with one output row per select column and
                    // its alias copied over.
                    _designGrid.Items.Clear();
                    foreach (SelectColumn column in sqlStatement.Columns) {
                        QueryDesignGrid.QueryRow r = new QueryDesignGrid.QueryRow();
                        r.Dialect = Dialect;
                        r.Alias = column.Alias;
                        r.Output = true;
                        if (column.Value != null) {
                            // An aggregate column is split: its aggregate type goes to the row's
                            // Aggregate, and only the text of the node inside it becomes the
                            // expression. A column with a null Value still gets a row, with no
                            // expression set.
                            if (column.Value.ID == ParseNode.ParseNodeID.Aggregate) {
                                AggregateNode apply = column.Value as AggregateNode;
                                r.Aggregate = apply.AggregateType;
                                r.Expression = apply.Node.ToString();
                            } else {
                                r.Expression = column.Value.ToString();
                            }
                        }
                        _designGrid.Items.Add(r);
                    }
                    #endregion

                    #region Order By
                    // Rows get SortPriority in ORDER BY sequence: 0 for the first usable item, 1
                    // for the next, and so on. Items with no expression are skipped and use no
                    // number, so "ORDER BY b, a" gives b priority 0 and a priority 1.
                    int sortIndex = 0;
                    foreach (OrderItem item in sqlStatement.OrderBy) {
                        if (item.Expression != null) {
                            QueryDesignGrid.QueryRow r = null;
                            if (item.Expression.ID == ParseNode.ParseNodeID.Aggregate) {
                                AggregateNode apply = item.Expression as AggregateNode;
                                // An existing row is reused only when both the inner expression
                                // and the aggregate type match. Otherwise a new row is appended
                                // without setting Output.
                                int existing = _designGrid.FindColumn(apply.Node.ToString(), apply.AggregateType);
                                if (existing >= 0) {
                                    r = _designGrid.Items[existing];
                                } else {
                                    r = new QueryDesignGrid.QueryRow();
                                    r.Aggregate = apply.AggregateType;
                                    r.Expression = apply.Node.ToString();
                                    _designGrid.Items.Add(r);
                                }
                            } else {
                                // Plain expressions are matched on their text alone.
                                int existing = _designGrid.FindColumn(item.Expression.ToString());
                                if (existing >= 0) {
                                    r = _designGrid.Items[existing];
                                } else {
                                    r = new QueryDesignGrid.QueryRow();
                                    r.Expression = item.Expression.ToString();
                                    _designGrid.Items.Add(r);
                                }
                            }
                            r.Sort = item.OrderType;
                            r.SortPriority = sortIndex;
                            sortIndex++;
                        }
                    }
                    #endregion

                    #region Where
                    if (sqlStatement.WhereClause != null) {
                        // CanonicalizePredicate yields a list of lists. The outer index becomes
                        // the criteria slot passed to SetCriteria, so each node in outer entry 1
                        // goes into slot 1 of its row.
                        IList<IList<ParseNode>> whereItems = sqlStatement.WhereClause.CanonicalizePredicate();
                        for (int orItem = 0; orItem < whereItems.Count; orItem++) {
                            foreach (ParseNode node in whereItems[orItem]) {
                                // For a binary comparison, the left side selects or creates the
                                // row. The operator text followed directly by the right side's
                                // text becomes the criteria, because the "" adds nothing between
                                // them; for example, operator "=" and right side "5" give "=5".
                                // Other nodes only make sure a row with their text exists.
                                BinaryOpNode op = node as BinaryOpNode;
                                if (op != null) {
                                    QueryDesignGrid.QueryRow r = null;
                                    int existing = _designGrid.FindColumn(op.Left.ToString());
                                    if (existing >= 0) {
                                        r = _designGrid.Items[existing];
                                    } else {
                                        r = new QueryDesignGrid.QueryRow();
                                        r.Expression = op.Left.ToString();
                                        _designGrid.Items.Add(r);
                                    }
                                    r.SetCriteria(orItem, op.OperatorString() + "" + op.Right.ToString());
                                } else {
                                    QueryDesignGrid.QueryRow r = null;
                                    int existing = _designGrid.FindColumn(node.ToString());
                                    if (existing >= 0) {
                                        r = _designGrid.Items[existing];
                                    } else {
                                        r = new QueryDesignGrid.QueryRow();
                                        r.Expression = node.ToString();
                                        _designGrid.Items.Add(r);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Having
                    // Same layout as WHERE, except that a left side or node that is an aggregate
                    // is matched together with its aggregate type, and new rows get that type.
                    if (sqlStatement.Having != null) {
                        IList<IList<ParseNode>> havingItems = sqlStatement.Having.CanonicalizePredicate();
                        for (int orItem = 0; orItem < havingItems.Count; orItem++) {
                            foreach (ParseNode node in havingItems[orItem]) {
                                BinaryOpNode op = node as BinaryOpNode;
                                if (op != null) {
                                    QueryDesignGrid.QueryRow r = null;
                                    if (op.Left.ID == ParseNode.ParseNodeID.Aggregate) {
                                        AggregateNode apply = op.Left as AggregateNode;
                                        int existing = _designGrid.FindColumn(apply.Node.ToString(), apply.AggregateType);
                                        if (existing >= 0) {
                                            r = _designGrid.Items[existing];
                                        } else {
                                            r = new QueryDesignGrid.QueryRow();
                                            r.Aggregate = apply.AggregateType;
                                            r.Expression = apply.Node.ToString();
                                            _designGrid.Items.Add(r);
                                        }
                                    } else {
                                        int existing = _designGrid.FindColumn(op.Left.ToString());
                                        if (existing >= 0) {
                                            r = _designGrid.Items[existing];
                                        } else {
                                            r = new QueryDesignGrid.QueryRow();
                                            r.Expression = op.Left.ToString();
                                            _designGrid.Items.Add(r);
                                        }
                                    }
                                    r.SetCriteria(orItem, op.OperatorString() + "" + op.Right.ToString());
                                } else {
                                    QueryDesignGrid.QueryRow r = null;
                                    if (node.ID == ParseNode.ParseNodeID.Aggregate) {
                                        AggregateNode apply = node as AggregateNode;
                                        int existing = _designGrid.FindColumn(node.ToString(), apply.AggregateType);
                                        if (existing >= 0) {
                                            r = _designGrid.Items[existing];
                                        } else {
                                            r = new QueryDesignGrid.QueryRow();
                                            r.Aggregate = apply.AggregateType;
                                            r.Expression = node.ToString();
                                            _designGrid.Items.Add(r);
                                        }
                                    } else {
                                        int existing = _designGrid.FindColumn(node.ToString());
                                        if (existing >= 0) {
                                            r = _designGrid.Items[existing];
                                        } else {
                                            r = new QueryDesignGrid.QueryRow();
                                            r.Expression = node.ToString();
                                            _designGrid.Items.Add(r);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // Once every row exists, the grid is redrawn and the surface checkboxes are
                    // reset to match its expressions.
                    _designGrid.RefreshItems();
                    DesignSurface_ColumnCheckChanged();
                } catch (StatementParseException ex) {
                    // On a parse error the editor gets focus back, the message is shown and the
                    // caret moves to the offset the parser reported. The finally block still
                    // resets DisableEvents after this return.
                    textBoxSQL.Focus();
                    MessageBox.Show("Parse Error:" + ex.Message);
                    textBoxSQL.Selection.SelectionStart = ex.ErrorOffset;
                    return;
                } finally {
                    DisableEvents = false;
                }

            } else {
                // Blank text empties the surface only; grid rows, the expression list and the
                // filter's tables are left as they are.
                _designSurface.Clear();
            }
            return;
        }




        #region IXmlAccessible Members

        /// <summary>
        /// Reads a queryinformation from an XmlNode
        /// </summary>
        /// <param name="xn"></param>
        public void ReadXML(XmlNode xn) {
            // Expects the QueryInformation element itself, not its parent, and throws otherwise.
            if (xn.Name != "QueryInformation")
                throw new SQLEngineException("Requires selection of an outer most QueryInformation node");

            // Get the datasources
            XmlNodeList sourcesNodes = xn.SelectNodes("Sources/Source");
            // Sources are replaced only when at least one Source sits in this element's Sources (as
            // WriteXML writes them); otherwise the current tree is kept. Each source is loaded by the DBLoader
            // entry named in its Database attribute, "SQLServer" when the attribute is missing. An
            // unknown name throws after the tree has already been cleared, leaving only the
            // sources added before it.
            if ((sourcesNodes != null)
                && (sourcesNodes.Count > 0)) {
                SourceTree.Clear();
                foreach (XmlNode node in sourcesNodes) {
                    string dialectName = XmlHelper.Attribute(node, "Database", "SQLServer");
                    string connectionString = XmlHelper.Attribute(node, "ConnectionString", string.Empty);
                    string description = XmlHelper.Attribute(node, "Description", string.Empty);
                    string restriction = XmlHelper.Attribute(node, "Restrictions", string.Empty);

                    if (DBLoader.List.ContainsKey(dialectName) == false) {
                        throw new SQLEngineException("Can't open data source for unsupported Database:" + dialectName + "");
                    }
                    SQLSource src = DBLoader.List[dialectName].Load(connectionString, description, restriction);
                    SourceTree.AddSource(src);
                }
            }

            // Get the SQL statement
            this.SQL = XmlHelper.InnerText(xn, "SQL", string.Empty);


            // Sources are loaded before the SQL text is assigned, so parsing uses their dialect.
            // The filter is read last, after parsing has set its table list.
            XmlNode filterNode = xn.SelectSingleNode("Filter");
            if (filterNode != null) {
                this.filter.ReadXML(filterNode);
            }
        }

        /// <summary>
        /// Writes out the query information to an XmlWriter
        /// </summary>
        /// <param name="xw"></param>
        public void WriteXML(XmlWriter xw) {
            // Writes one QueryInformation element containing, in order: a SavedDate attribute with
            // the local time in the current culture's format, a Sources element with one Source
            // per data source, the SQL text, and the filter's own element.
            xw.WriteStartElement("QueryInformation");
            xw.WriteAttributeString("SavedDate", DateTime.Now.ToString());

            // Write out the datasources
            List<SQLSource> sources = new List<SQLSource>(SourceTree.Sources);
            xw.WriteStartElement("Sources");

            foreach (SQLSource src in sources) {
                xw.WriteStartElement("Source");

                // The attribute names match those ReadXML reads; Database carries the source's
                // dialect name, which ReadXML uses to pick a loader.
                xw.WriteAttributeString("Database", src.SqlDialectName);
                xw.WriteAttributeString("ConnectionString", src.ConnectionString);
                xw.WriteAttributeString("Description", src.Description);
                xw.WriteAttributeString("Restrictions", src.Restriction);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();

            // Write out the SQL statement
            xw.WriteElementString("SQL", this.SQL);


            // Write out the filter information
            this.Filter.WriteXML(xw);

            xw.WriteEndElement();  // QueryInformation
        }

        /// <summary>
        /// Represents whether changes have been made since last save
        /// </summary>
        public bool Dirty {
            // Reports a change when either this control or its filter has one.
            get {
                return DirtyFlag || filter.Dirty;
            }
            // Setting writes the same value to both flags, so clearing Dirty after a save also
            // clears the filter's flag.
            set {
                DirtyFlag = value;
                filter.Dirty = value;
            }
        }

        #endregion

        /// <summary>
        /// Opens a modeless browse window, owned by this control, for the table selected in the
        /// source tree. It uses that table's source connection string and value query. Selections
        /// that are not SQLTable objects do nothing.
        /// </summary>
        private void showDataMenuItem_Click(object sender, EventArgs e) {
            SQLTable table = _treeSources.SelectedObject as SQLTable;
            if (table != null) {
                frmBrowseData form = new frmBrowseData();
                form.TableToBrowse = table;
                form.ConnectionString = table.Schema.Database.Source.ConnectionString;
                form.DBDataQuery = table.Schema.Database.Source.ValueQuery;
                form.Text = table.ToString();
                form.Show(this);
            }
        }

        private void addMenuItem_Click(object sender, EventArgs e) {
            SQLTable table = _treeSources.SelectedObject as SQLTable;
            if (table != null) {
                _designSurface.AddTable(table);
            }
        }

        /// <summary>
        /// Execute the query.  
        /// </summary>
        /// <param name="sql">SQL to execute</param>
        /// <param name="maxRecords">Maximum records to fetch at a time (future)</param>
        public void ExecuteQuery(string sql, int maxRecords) {
            // Shows the query's results in a modal browse form. The connection comes from the
            // first surface table that has an underlying table object; tables without one are
            // skipped. If there is none, the method returns without showing anything. A null or
            // empty sql argument falls back to the editor text.
            SQLSource source = null;

            // Cycle tables until we find one with a source we can use
            foreach (SQLQueryTable item in _designSurface.Tables) {
                if (item.Table != null) {
                    source = item.Table.Schema.Database.Source;
                    break;
                }
            }

            // No source, do nothing
            if (source == null)
                return;

            // Show our data brower, with the supplied query
            frmBrowseData form = new frmBrowseData();

            if (sql == null || sql == string.Empty)
                sql = SQL;
            form.SQLToExecute = sql;
            form.ConnectionString = source.ConnectionString;
            form.DBDataQuery = source.ValueQuery;
            form.Text = "Query Results";
            form.ShowDialog();
            form.Dispose();
        }


        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes the designer's component container, which the two context menus and the SQL
            // editor were created with, before the base control's own cleanup.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this._splitContainer1 = new DevExpress.XtraEditors.SplitContainerControl();
            this._splitContainer2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._designSurface = new QueryDesignSurface();
            this.relationContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._treeSources = new DataSourceTree();
            this.tableContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.filterBoundaryContainer = new System.Windows.Forms.Panel();
            this.filter = new Filter();
            this._designGrid = new QueryDesignGrid();
            this.textBoxSQL = new Veldevik.Editor.SyntaxEdit(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1.Panel1)).BeginInit();
            this._splitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1.Panel2)).BeginInit();
            this._splitContainer1.Panel2.SuspendLayout();
            this._splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2.Panel1)).BeginInit();
            this._splitContainer2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2.Panel2)).BeginInit();
            this._splitContainer2.Panel2.SuspendLayout();
            this._splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.relationContextMenu.SuspendLayout();
            this.tableContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.filterBoundaryContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer1
            // 
            this._splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this._splitContainer1.Horizontal = false;
            this._splitContainer1.Location = new System.Drawing.Point(0, 0);
            this._splitContainer1.Name = "_splitContainer1";
            // 
            // _splitContainer1.Panel1
            // 
            this._splitContainer1.Panel1.Controls.Add(this._splitContainer2);
            this._splitContainer1.Panel1.Text = "Panel1";
            // 
            // _splitContainer1.Panel2
            // 
            this._splitContainer1.Panel2.AutoScroll = true;
            this._splitContainer1.Panel2.Controls.Add(this.textBoxSQL);
            this._splitContainer1.Panel2.Text = "Panel2";
            this._splitContainer1.Size = new System.Drawing.Size(761, 438);
            this._splitContainer1.SplitterPosition = 84;
            this._splitContainer1.TabIndex = 0;
            this._splitContainer1.Text = "splitContainerControl1";
            // 
            // _splitContainer2
            // 
            this._splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this._splitContainer2.Horizontal = false;
            this._splitContainer2.Location = new System.Drawing.Point(0, 0);
            this._splitContainer2.Name = "_splitContainer2";
            // 
            // _splitContainer2.Panel1
            // 
            this._splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this._splitContainer2.Panel1.Text = "Panel1";
            // 
            // _splitContainer2.Panel2
            // 
            this._splitContainer2.Panel2.Controls.Add(this.splitContainer2);
            this._splitContainer2.Panel2.Text = "Panel2";
            this._splitContainer2.Size = new System.Drawing.Size(761, 344);
            this._splitContainer2.SplitterPosition = 60;
            this._splitContainer2.TabIndex = 0;
            this._splitContainer2.Text = "splitContainerControl2";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._designSurface);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._treeSources);
            this.splitContainer1.Size = new System.Drawing.Size(761, 274);
            this.splitContainer1.SplitterDistance = 438;
            this.splitContainer1.TabIndex = 1;
            // 
            // _designSurface
            // 
            this._designSurface.AllowDrop = true;
            this._designSurface.AutoScroll = true;
            this._designSurface.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this._designSurface.DefaultMenu = null;
            this._designSurface.Dock = System.Windows.Forms.DockStyle.Fill;
            this._designSurface.HighlightedLineBorderPen = null;
            this._designSurface.HighlightedRelation = null;
            this._designSurface.LineBorderPen = null;
            this._designSurface.Location = new System.Drawing.Point(0, 0);
            this._designSurface.Name = "_designSurface";
            this._designSurface.RelationMenu = this.relationContextMenu;
            this._designSurface.Size = new System.Drawing.Size(438, 274);
            this._designSurface.TabIndex = 0;
            this._designSurface.CloseClicked += new BrireLix.SQL.QueryBuilderControls.QueryDesignSurface.CloseClickedDelegate(this.DetachTable);
            this._designSurface.ColumnCheckChanged += new QueryDesignSurface.ColumnCheckChangedDelegate(this._designSurface_ColumnCheckChanged);
            // 
            // relationContextMenu
            // 
            this.relationContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.relationContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.relationContextMenu.Name = "relationContextMenu";
            this.relationContextMenu.Size = new System.Drawing.Size(128, 48);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.propertiesToolStripMenuItem.Text = "Properties ...";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // _treeSources
            // 
            this._treeSources.ColumnMenu = null;
            this._treeSources.DataBaseMenu = null;
            this._treeSources.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeSources.Location = new System.Drawing.Point(0, 0);
            this._treeSources.Margin = new System.Windows.Forms.Padding(6);
            this._treeSources.Name = "_treeSources";
            this._treeSources.SchemaMenu = null;
            this._treeSources.Size = new System.Drawing.Size(319, 274);
            this._treeSources.SourceMenu = null;
            this._treeSources.TabIndex = 0;
            this._treeSources.TableMenu = this.tableContextMenu;
            // 
            // tableContextMenu
            // 
            this.tableContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tableContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showDataMenuItem,
            this.addMenuItem});
            this.tableContextMenu.Name = "tableContextMenu";
            this.tableContextMenu.Size = new System.Drawing.Size(156, 80);
            // 
            // showDataMenuItem
            // 
            this.showDataMenuItem.Image = global::BrireLix.SQL.QueryBuilderControls.Properties.Resources.goldkey;
            this.showDataMenuItem.Name = "showDataMenuItem";
            this.showDataMenuItem.Size = new System.Drawing.Size(155, 38);
            this.showDataMenuItem.Text = "Show Data";
            this.showDataMenuItem.Click += new System.EventHandler(this.showDataMenuItem_Click);
            // 
            // addMenuItem
            // 
            this.addMenuItem.Image = global::BrireLix.SQL.QueryBuilderControls.Properties.Resources.mail_new;
            this.addMenuItem.Name = "addMenuItem";
            this.addMenuItem.Size = new System.Drawing.Size(155, 38);
            this.addMenuItem.Text = "Add to Query";
            this.addMenuItem.Click += new System.EventHandler(this.addMenuItem_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.AutoScroll = true;
            this.splitContainer2.Panel1.Controls.Add(this.filterBoundaryContainer);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this._designGrid);
            this.splitContainer2.Size = new System.Drawing.Size(761, 60);
            this.splitContainer2.SplitterDistance = 160;
            this.splitContainer2.TabIndex = 1;
            // 
            // filterBoundaryContainer
            // 
            this.filterBoundaryContainer.AutoScroll = true;
            this.filterBoundaryContainer.Controls.Add(this.filter);
            this.filterBoundaryContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterBoundaryContainer.Location = new System.Drawing.Point(0, 0);
            this.filterBoundaryContainer.Name = "filterBoundaryContainer";
            this.filterBoundaryContainer.Size = new System.Drawing.Size(160, 60);
            this.filterBoundaryContainer.TabIndex = 1;
            // 
            // filter
            // 
            this.filter.AutoScroll = true;
            this.filter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.filter.DesignTime = true;
            this.filter.Dirty = false;
            this.filter.FilterColumn = null;
            this.filter.FilterEditable = true;
            this.filter.FilterEnabled = false;
            this.filter.FilterVisible = true;
            this.filter.Leaf = false;
            this.filter.Location = new System.Drawing.Point(2, 3);
            this.filter.LogicalOperator = BrireLix.SQL.QueryBuilderControls.Filter.LogicalOperatorType.And;
            this.filter.Margin = new System.Windows.Forms.Padding(0);
            this.filter.Name = "filter";
            this.filter.NodeOpen = false;
            this.filter.Size = new System.Drawing.Size(156, 57);
            this.filter.TabIndex = 0;
            this.filter.Tables = null;
            // 
            // _designGrid
            // 
            this._designGrid.Dialect = null;
            this._designGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._designGrid.Location = new System.Drawing.Point(0, 0);
            this._designGrid.Margin = new System.Windows.Forms.Padding(6);
            this._designGrid.Name = "_designGrid";
            this._designGrid.Size = new System.Drawing.Size(597, 60);
            this._designGrid.TabIndex = 0;
            // 
            // textBoxSQL
            // 
            this.textBoxSQL.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxSQL.Location = new System.Drawing.Point(0, 0);
            this.textBoxSQL.Name = "textBoxSQL";
            this.textBoxSQL.Size = new System.Drawing.Size(761, 84);
            this.textBoxSQL.TabIndex = 0;
            this.textBoxSQL.Text = "";
            // 
            // QueryBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._splitContainer1);
            this.Name = "QueryBuilder";
            this.Size = new System.Drawing.Size(761, 438);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1.Panel1)).EndInit();
            this._splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1.Panel2)).EndInit();
            this._splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1)).EndInit();
            this._splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2.Panel1)).EndInit();
            this._splitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2.Panel2)).EndInit();
            this._splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2)).EndInit();
            this._splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.relationContextMenu.ResumeLayout(false);
            this.tableContextMenu.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.filterBoundaryContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
