/*
 * Implements a WinForms user control for designing SELECT queries. It keeps three views in step: a
 * surface of tables and joins, a grid of output columns with sort and criteria settings, and an
 * SQL text editor, alongside a data-source tree and a filter. Edits on the surface or grid go
 * through GenerateSQL_Handler, which rebuilds the SQL text. Text assigned to the SQL property goes
 * the other way through ParseSQL_Handler, which rebuilds the surface tables and grid rows from the
 * parsed statement. ReadXML and WriteXML store the sources, the SQL and the filter under one
 * QueryBuilder element.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Collections;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrireLix.SQL.Engine;
using System.ComponentModel;
using System.Xml;
using DevExpress.XtraEditors;
using Veldevik.Syntax.Parsers.Advanced;

namespace BrireLix.SQL.QueryBuilderControls
{
	/// <summary>
	/// Wires its child controls together in the constructor, so event handlers here are the only
	/// glue between surface, grid, tree, filter and editor.
	/// </summary>
	public class QueryBuilder : System.Windows.Forms.UserControl, IXmlAccessible 
	{
		/// <summary>
		/// True while ParseSQL_Handler rebuilds the surface and grid, so GenerateSQL_Handler
		/// returns early instead of overwriting the text being parsed.
		/// </summary>
		private bool _generatingSQL;
		/// <summary>
		/// Holds only this control's part of the dirty state; the Dirty property combines it with
		/// the filter's own flag.
		/// </summary>
		private bool _dirty;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SplitContainerControl splitContainer1;
		private DevExpress.XtraEditors.SplitContainerControl splitContainer2;
		private QueryDesignSurface surface;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private DataSourceTree dataSourceTree;
		private QueryDesignGrid queryDesignGrid1;
		private System.Windows.Forms.ContextMenuStrip menuCtrlSurface;
		private System.Windows.Forms.ToolStripMenuItem menuCtrlSurfaceItemClear;
		private System.Windows.Forms.ToolStripMenuItem menuCtrlSurfaceItemProperties;
		private System.Windows.Forms.SplitContainer splitContainer4;
		private Filter filter1;
		private System.Windows.Forms.Panel pnlFilter;
		private System.Windows.Forms.ContextMenuStrip menuCtrlTable;
		private System.Windows.Forms.ToolStripMenuItem menuCtrlTableItemBrowseData;
		private System.Windows.Forms.ToolStripMenuItem menuCtrlTableItemAdd;
		private Veldevik.Editor.SyntaxEdit txtSQL;

		#region Private Functions
		/// <summary>
		/// Parser instance handed to the SQL editor as its lexer in the constructor.
		/// </summary>
		private MSSQLParser _parser;

		public QueryBuilder()
		{
			InitializeComponent();

			// Handlers are attached after InitializeComponent because the surface, grid and tree
			// only exist once it has run.
			surface.TableAdded += new QueryDesignSurface.TableEventDelegate(surface_TableAdded);
			surface.TableRemoved += new QueryDesignSurface.TableEventDelegate(surface_TableRemoved);
			surface.RelationAdded += new QueryDesignSurface.RelationEventDelegate(surface_RelationChanged);
			queryDesignGrid1.GridChanged += new QueryDesignGrid.GridChangedDelegate(this.Dirty_Handler);
			this.SourceTree.SourceAdded += new EventHandler(this.SourceTree_SourceAdded);
			_parser = new MSSQLParser();
			this.txtSQL.Lexer = _parser;
            Helpers.SetEditorMenus(this.txtSQL, "SQLEdit", "SQL", null);
		}

		// Properties exposed so tools can access them

		public QueryDesignSurface DesignSurface
		{
			get
			{
				return this.surface;
			}
		}
		public DataSourceTree SourceTree
		{
			get
			{
				return this.dataSourceTree;
			}
		}
		public Filter Filter
		{
			get
			{
				return this.filter1;
			}
		}

			/// <summary>
			/// Starts true, matching the designer layout where the filter panel is shown.
			/// </summary>
			private bool _showFilter = true;
			public bool ShowFilter
			{
				get
				{
					return _showFilter;
				}

				set
				{
					_showFilter = value;
					// Panel1 of splitContainer4 holds the filter panel, so collapsing it hides the
					// filter and leaves the grid.
					if (_showFilter)
						splitContainer4.Panel1Collapsed = false;
					else
						splitContainer4.Panel1Collapsed = true;
				}
			}

		public string SQL
		{
			get
			{
				return this.txtSQL.Text;
			}

			set
			{
				// Parsing the new text rebuilds surface and grid, then Dirty is cleared so loading
				// SQL does not count as a user change.
				this.txtSQL.Text = value;
				ParseSQL_Handler(txtSQL.Text);
				Dirty = false;
			}
		}

		/// <summary>
		/// This function resets the dialect used by the design grid
		/// </summary>
		private void SourceTree_SourceAdded(object sender, EventArgs e)
		{
			// Keeps the grid's dialect equal to the Dialect property, which comes from the first
			// source in the tree.
			queryDesignGrid1.Dialect = this.Dialect;
		}

		/// <summary>
		/// Handles all events relative to the dirty flag
		/// </summary>
		private void Dirty_Handler()
		{
			// Re-syncs surface check marks before regenerating SQL, so both reflect the grid as it
			// stands after the change.
			CheckColumns_Handler();
			GenerateSQL_Handler();
			Dirty = true;
		}
		
		private void CheckColumns_Handler()
		{
			// Uncheck all columns
			surface.ClearAllChecks();

			// Go through the grid and look for "column" and "table.column" entries
			// and check corresponding columns on surface.
			foreach (QueryDesignGrid.QueryRow row in queryDesignGrid1.Items)
			{
				// Every check is first cleared, then each grid row's expression is checked again,
				// so columns removed from the grid end up unchecked.
				surface.SetColumnCheck(row.Expression, true);
			}
		}
		
		private void surface_RelationChanged(SQLQueryRelation relation)
		{
			GenerateSQL_Handler();
			Dirty = true;
		}

		private void surface_TableAdded(SQLQueryTable table)
		{
			UpdateColumns_Handler();
			GenerateSQL_Handler();
			Dirty = true;
		}

		private void surface_TableRemoved(SQLQueryTable table)
		{
			UpdateColumns_Handler(table);
			UpdateColumns_Handler();
			GenerateSQL_Handler();
			Dirty = true;
		}

		private void UpdateColumns_Handler(SQLQueryTable table, int ordinal, bool selected)
		{
			// Ordinal is shifted down by one, so ordinal 0 maps to reference index -1 and ordinal
			// 1 to column 0, matching the -1-based loop in the parameterless overload.
			string expr = table.ColumnReference(ordinal - 1);

			int column = queryDesignGrid1.FindColumn(expr);

			// Unselecting removes the matching row if FindColumn found one; selecting appends a
			// new output row carrying the current dialect.
			if (!selected)
			{
				if (column >= 0)
					queryDesignGrid1.Items.RemoveAt(column);
			}
			else
			{
				QueryDesignGrid.QueryRow row = new QueryDesignGrid.QueryRow();
				row.Dialect = this.Dialect;
				row.Expression = expr;
				row.Output = true;
				queryDesignGrid1.Items.Add(row);
			}

			queryDesignGrid1.RefreshItems();

			GenerateSQL_Handler();
			Dirty = true;
		}

		/// <summary>
		/// Makes sure that query grid columns on is up to date with
		/// Query surface. Called whenever query surface is changed.
		/// </summary>
		private void UpdateColumns_Handler()
		{
			queryDesignGrid1.ExpressionItems.Clear();
			foreach (SQLQueryTable table in surface.Tables)
			{
				// Starts at -1 so each table contributes one extra reference before its known
				// columns; a table with 3 known columns adds 4 entries, for indices -1, 0, 1 and
				// 2.
				for (int i = -1; i < table.KnownColumnCount; i++)
				{
					queryDesignGrid1.ExpressionItems.Add(table.ColumnReference(i));
				}
			}

			// The filter receives a new list copied from the surface tables.
			filter1.Tables = new List<SQLQueryTable>(surface.Tables);
		}

		/// <summary>
		/// Removes rows from QueryDesignGrid that reference the
		/// given table.
		/// </summary>
		private void UpdateColumns_Handler(SQLQueryTable table)
		{
			// Matching rows are collected first and removed in a second pass, after enumeration of
			// Items has finished.
			List<QueryDesignGrid.QueryRow> delRows = new List<QueryDesignGrid.QueryRow>();

			// Without an underlying table only reference -1 is searched; otherwise references -1
			// through Columns.Count - 1 are tried. A row matches when its expression or first
			// criteria contains the text, ignoring case.
			if (table.Table == null)
			{
				string text = table.ColumnReference(-1);
				// Go through all the rows in query design grid and
				// find any references.
				foreach (QueryDesignGrid.QueryRow row in queryDesignGrid1.Items)
				{
					if (row.Expression.IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
						row.Criteria[0].IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
						delRows.Add(row);
				}
			}
			else
			{
				// For each column in the table
				// Go through all the rows in query design grid and
				// find any references.
				int i;
				for (i = -1; i < table.Table.Columns.Count; i++)
				{
					string text = table.ColumnReference(i);

					foreach (QueryDesignGrid.QueryRow row in queryDesignGrid1.Items)
					{
						if (row.Expression.IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
						   row.Criteria[0].IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
							delRows.Add(row);
					}
				}
			}

			// Remove the rows from grid
			foreach (QueryDesignGrid.QueryRow row in delRows)
			{
				queryDesignGrid1.Items.Remove(row);
			}
		}

		private void surface_RemoveTable_Handler(SQLQueryTable table)
		{
			surface.RemoveTable(table);
			UpdateColumns_Handler();
			UpdateColumns_Handler(table);
			Dirty = true;
		}
		
		private void menuCtrlSurfaceItemClear_Click(object sender, EventArgs e)
		{
			// Both ends of the highlighted join are set to null; the SQL is regenerated whether or
			// not a join was highlighted.
			SQLQueryRelation rel = surface.HighlightedRelation;
			if (rel != null)
			{
				rel.RightTable = null;
				rel.LeftTable = null;
				surface.Refresh();
				Dirty = true;
			}

            GenerateSQL_Handler();
		}

		private void menuCtrlSurfaceItemProperties_Click(object sender, EventArgs e)
		{
			frmRelationProperties f = new frmRelationProperties();

			f.SetTables(this.surface.Tables);

			f.Relation = this.surface.HighlightedRelation;

			// Surface, SQL and dirty flag are updated only when the dialog returns OK; the dialog
			// is disposed in either case.
			if (f.ShowDialog(this) == DialogResult.OK)
			{
				surface.Refresh();
                GenerateSQL_Handler();
				Dirty = true;
			}
			f.Dispose();
				
		}

		
		public BrireLix.SQL.Engine.ISQLDialect Dialect
		{
			get
			{
				// Returns null when the tree has no sources, and callers pass this null on as the
				// dialect.
				if (this.SourceTree.SourceCount > 0)
					return this.SourceTree.GetSource(0).Dialect;
				else
					return null;
			}
		}

		private void GenerateSQL_Handler()
		{
			// Skipped while parsing, because grid and surface updates made by ParseSQL_Handler
			// would otherwise replace the text being parsed.
			if (_generatingSQL)
				return;

			StringBuilder stb = new StringBuilder("SELECT ");

			// SELECT
			stb.Append(queryDesignGrid1.GenerateSelectColumns());

			// FROM query surface
			string s = surface.GetSQL(this.Dialect);
			// Each clause is appended only when its generator returns a non-empty string; grid
			// columns "a, b" and surface text "T" with nothing else give "SELECT a, b" and "FROM
			// T" on two lines.
			if (s != string.Empty)
			{
				stb.Append("\r\nFROM ");
				stb.Append(s);
			}

			// WHERE
			string where = queryDesignGrid1.GenerateWhere();
			if (where != string.Empty)
			{
				stb.Append("\r\nWHERE ");
				stb.Append(where);
			}

			// GROUP BY
			string groupbycolumns = queryDesignGrid1.GenerateGroupByColumns();
			if (groupbycolumns != string.Empty)
			{
				stb.Append("\r\nGROUP BY ");
				stb.Append(groupbycolumns);
			}

			// HAVING
			string having = queryDesignGrid1.GenerateHaving();
			if (having != string.Empty)
			{
				stb.Append("\r\nHAVING ");
				stb.Append(having);
			}

			// ORDER BY
			string ordercolumns = queryDesignGrid1.GenerateOrderColumns();
			if (ordercolumns != string.Empty)
			{
				stb.Append("\r\nORDER BY ");
				stb.Append(ordercolumns);
			}

			this.txtSQL.Text = stb.ToString();
		}

		private void txtSQL_TextChanged(object sender, EventArgs e)
		{
			string s = txtSQL.Text.Trim();
			ParseSQL_Handler(s);
		}

		/// <summary>
		/// Parses the given updated SQL and computes new values for design surface and grid
		/// </summary>
		private void ParseSQL_Handler(string s)
		{
			// Whitespace-only text counts as empty and clears only the surface; grid rows are left
			// as they are.
			if (s.Trim() != string.Empty)
			{
				Statement stmt = new Statement(s);
				stmt.Dialect = this.Dialect;
				
				// Set before parsing and reset in finally, so the guard is lifted on success, on a
				// caught parse error, and on any exception passed to the caller.
				_generatingSQL = true;

				try
				{
					stmt.ParseStatement();

					// These SQLEngineExceptions are not caught by the StatementParseException
					// handler below, so they reach the caller.
					if (stmt.ParseNode.ID != ParseNode.ParseNodeID.SELECT)
					{
						if (stmt.ParseNode.ID == ParseNode.ParseNodeID.INSERT)
							throw new SQLEngineException("Invalid SQL. Perhaps you forgot a comma between the column names.");

						throw new SQLEngineException("This control only parses SELECT statements");
					}

					SelectNode select = stmt.ParseNode as SelectNode;
					List<SQLSource> sources = new List<SQLSource>(SourceTree.Sources);
					// Ensures sources[0] exists for GetTables when the tree has no sources.
					if (sources.Count == 0)
						sources.Add(new SQLSource("", ""));
					
					// Get all tables from the stmt
					IList<SQLQueryTable> tables = select.GetTables(sources[0]);
					// Set the referenced tables in filter
					this.filter1.Tables = tables;

					// Mark all tables on query surface as non-existent
					this.surface.MarkTables();
					// Surface tables are marked before each parsed table is passed to
					// ReplaceTable, and RemoveMarked runs only afterwards; this order decides
					// which tables remain.
					foreach (SQLQueryTable table in tables)
					{
						this.surface.ReplaceTable(table);
					}

					// Remove marked tables
					surface.RemoveMarked();

					// Now add columns in Column List
					this.queryDesignGrid1.Items.Clear();
					// The grid is cleared first, so its rows are rebuilt from the SELECT list in
					// order; a column with null Value gets a row with only its alias set.
					foreach (SelectColumn col in select.Columns)
					{
						QueryDesignGrid.QueryRow row = new QueryDesignGrid.QueryRow();
						row.Dialect = this.Dialect;
						row.Alias = col.Alias;
						row.Output = true;
						if (col.Value != null)
						{
							// An aggregate column is split into the aggregate type and the inner
							// expression, so the grid stores the function and its argument
							// separately.
							if (col.Value.ID  == ParseNode.ParseNodeID.AGGREGATE)
							{
								AggregateNode agg = col.Value as AggregateNode;

								row.Aggregate = agg.AggregateType;
								row.Expression = agg.Node.ToString();
							}
							else
								row.Expression = col.Value.ToString();

						}
						
						this.queryDesignGrid1.Items.Add(row);
					}

					int i;
					// Counts only ORDER BY items that have an expression, so ORDER BY x, y gives x
					// priority 0 and y priority 1.
					i = 0; // Used for sort priority

					// Set up order by clause
					foreach (OrderItem oi in select.OrderBy)
					{
						if (oi.Expression != null)
						{
							QueryDesignGrid.QueryRow row = null; ;
							if (oi.Expression.ID == ParseNode.ParseNodeID.AGGREGATE)
							{
								AggregateNode agg = oi.Expression as AggregateNode;

								// The lookup includes the aggregate type, so an aggregated
								// expression and the same plain expression are matched as
								// different rows.
								int pos = queryDesignGrid1.FindColumn(agg.Node.ToString(), agg.AggregateType);
								if (pos >= 0)
									row = this.queryDesignGrid1.Items[pos];
								else
								{
									row = new QueryDesignGrid.QueryRow();
									row.Aggregate = agg.AggregateType;
									row.Expression = agg.Node.ToString();
									this.queryDesignGrid1.Items.Add(row);
								}
							}
							else
							{
								int pos = queryDesignGrid1.FindColumn(oi.Expression.ToString());
								if (pos >= 0)
									row = this.queryDesignGrid1.Items[pos];
								else
								{
									row = new QueryDesignGrid.QueryRow();
									row.Expression = oi.Expression.ToString();
									this.queryDesignGrid1.Items.Add(row);
								}
							}

							row.Sort = oi.OrderType;
							row.SortPriority = i;
							i++;
						}
					}
						
					// Set up where clause
					if (select.WhereClause != null)
					{
						// First canonicalize predicate so ORs are at topmost level.
						IList<IList<ParseNode>> c1Pred = select.WhereClause.CanonicalizePredicate();

						// The outer list index becomes the grid's criteria column: for WHERE a = 1
						// OR b = 2, a's criterion goes in column 0 and b's in column 1.
						for (int rowIndex = 0; rowIndex < c1Pred.Count; rowIndex++)
						{
							foreach (ParseNode node in c1Pred[rowIndex])
							{
								BinaryOpNode bin = node as BinaryOpNode;

								if (bin != null)
								{
									QueryDesignGrid.QueryRow row = null;
									// Find the left column of the comparison bin node in Design Grid
									int pos = queryDesignGrid1.FindColumn(bin.Left.ToString());
									if (pos >= 0)
										row = this.queryDesignGrid1.Items[pos];
									else
									{
										row = new QueryDesignGrid.QueryRow();
										row.Expression = bin.Left.ToString();
										this.queryDesignGrid1.Items.Add(row);
									}

									// Criteria text is the operator string, a space, then the
									// right operand's text, set on the row for the left operand.
									row.SetCriteria(rowIndex, bin.OperatorString() + " " + bin.Right.ToString());

								}
								// we don't yet support NOT or AND operators in logical conditions.
								else
								{
									// Non-binary predicate parts only make sure a row for their
									// expression exists; no criteria are recorded for them.
									QueryDesignGrid.QueryRow row = null;
									// Find the left column of the comparison bin node in Design Grid
									int pos = queryDesignGrid1.FindColumn(node.ToString());
									if (pos >= 0)
										row = this.queryDesignGrid1.Items[pos];
									else
									{
										row = new QueryDesignGrid.QueryRow();
										row.Expression = node.ToString();
										this.queryDesignGrid1.Items.Add(row);
									}
								
								}
							}
						}
					}

					// Set up having clause
					if (select.Having != null)
					{
						// First canonicalize predicate so ORs are at topmost level.
						IList<IList<ParseNode>> c1Pred = select.Having.CanonicalizePredicate();

						for (int rowIndex = 0; rowIndex < c1Pred.Count; rowIndex++)
						{

							foreach (ParseNode node in c1Pred[rowIndex])
							{
								BinaryOpNode bin = node as BinaryOpNode;

								if (bin != null)
								{
									QueryDesignGrid.QueryRow row = null;
									// An aggregate on the left side is matched or created by
									// expression and aggregate type, as in the ORDER BY handling.
									if (bin.Left.ID == ParseNode.ParseNodeID.AGGREGATE)
									{
										AggregateNode agg = bin.Left as AggregateNode;

										int pos = queryDesignGrid1.FindColumn(agg.Node.ToString(), agg.AggregateType);
										if (pos >= 0)
											row = this.queryDesignGrid1.Items[pos];
										else
										{
											row = new QueryDesignGrid.QueryRow();
											row.Aggregate = agg.AggregateType;
											row.Expression = agg.Node.ToString();
											this.queryDesignGrid1.Items.Add(row);
										}
									}
									else
									{
										int pos = queryDesignGrid1.FindColumn(bin.Left.ToString());
										if (pos >= 0)
											row = this.queryDesignGrid1.Items[pos];
										else
										{
											row = new QueryDesignGrid.QueryRow();
											row.Expression = bin.Left.ToString();
											this.queryDesignGrid1.Items.Add(row);
										}
									}

									row.SetCriteria(rowIndex, bin.OperatorString() + " " + bin.Right.ToString());

								}
								else
								{
									QueryDesignGrid.QueryRow row = null;
									// A bare aggregate predicate is looked up by the whole node's
									// text with its aggregate type, unlike the binary case, which
									// uses the inner node.
									if (node.ID == ParseNode.ParseNodeID.AGGREGATE)
									{
										AggregateNode agg = node as AggregateNode;

										int pos = queryDesignGrid1.FindColumn(node.ToString(), agg.AggregateType);
										if (pos >= 0)
											row = this.queryDesignGrid1.Items[pos];
										else
										{
											row = new QueryDesignGrid.QueryRow();
											row.Aggregate = agg.AggregateType;
											row.Expression = node.ToString();
											this.queryDesignGrid1.Items.Add(row);
										}
									}
									else
									{
										// Find the left column of the comparison bin node in Design Grid
										int pos = queryDesignGrid1.FindColumn(node.ToString());
										if (pos >= 0)
											row = this.queryDesignGrid1.Items[pos];
										else
										{
											row = new QueryDesignGrid.QueryRow();
											row.Expression = node.ToString();
											this.queryDesignGrid1.Items.Add(row);
										}
									}
								}
							}
						}
					}

					// Grid refresh and check marks happen only after all rows exist; the return
					// still runs the finally block that clears the guard.
					queryDesignGrid1.RefreshItems();
					CheckColumns_Handler();
					return;
				}
				catch (BrireLix.SQL.Engine.StatementParseException exc)
				{
					// Focus moves to the editor and the caret is placed at the parser's reported
					// error offset after the message is closed.
					this.txtSQL.Focus();
					MessageBox.Show("Error parsing SQL: " + exc.Message);
					this.txtSQL.Selection.SelectionStart = exc.ErrorOffset;
				}
				finally
				{
					_generatingSQL = false;
				}
			}
			else
			{
				// No SQL to parse. Clear the surface.
				this.surface.Clear();
			}

		}

		public void ReadXML(XmlNode xn)
		{
			// Only an element named QueryBuilder is accepted, the name WriteXML writes.
			if (xn.Name != "QueryBuilder")
				throw new SQLEngineException("Invalid xml");

			// Accepts DataBase elements directly under the root or inside Sources; when none exist
			// the current source tree is left unchanged.
			XmlNodeList nl = xn.SelectNodes("DataBase | Sources/DataBase");
			if (nl != null && nl.Count > 0)
			{
				SourceTree.Clear();

				foreach (XmlNode db in nl)
				{
					string dialect = XmlHelper.Attribute(db, "dialect", "ANSISQL");
					string connection = XmlHelper.Attribute(db, "connection", String.Empty);
					string description = XmlHelper.Attribute(db, "description", String.Empty);
					string restriction = XmlHelper.Attribute(db, "restriction", String.Empty);
					// A dialect missing from DBLoader.List stops the read with an exception, after
					// any earlier sources have already been added.
					if (!DBLoader.List.ContainsKey(dialect))
					{
						throw new SQLEngineException("Cannot read query.  Dialect '" + dialect + "' is not licensed");
					}
					SQLSource source = DBLoader.List[dialect].Load(connection, description, restriction);
					SourceTree.AddSource(source);
				}
			
			}

			// Assigned after the sources are loaded so parsing has a dialect, and before the
			// filter is read so the filter's state is not reset by the setter's Dirty = false.
			SQL = XmlHelper.InnerText(xn, "SQL", String.Empty);

			XmlNode filter = xn.SelectSingleNode("Filter");
			if(filter != null)
				this.filter1.ReadXML(filter);
		}

		public void WriteXML(XmlWriter xw)
		{
			xw.WriteStartElement("QueryBuilder");
			// Stamps the export with the local time in the current culture's format.
			xw.WriteAttributeString("exported", DateTime.Now.ToString());

			List<SQLSource> sources = new List<SQLSource>(this.SourceTree.Sources);

			xw.WriteStartElement("Sources");
				foreach (SQLSource s in sources)
				{
					xw.WriteStartElement("DataBase");
					xw.WriteAttributeString("dialect", s.SqlDialectName);
					xw.WriteAttributeString("connection", s.ConnectionString);
					xw.WriteAttributeString("description", s.Description);
					xw.WriteAttributeString("restriction", s.Restriction);
					xw.WriteEndElement();
				}
				xw.WriteEndElement();

			// The SQL and the filter's XML are written after Sources, inside the same QueryBuilder
			// element that ReadXML expects.
			xw.WriteElementString("SQL", this.SQL);

			this.Filter.WriteXML(xw);
			xw.WriteEndElement();
		}
		public bool Dirty
		{
			get
			{
				// Reads as dirty when either this control or the filter has pending changes; the
				// setter writes both flags.
				return _dirty || filter1.Dirty;
			}
			set
			{
				_dirty = value;
				filter1.Dirty = value;
			}
		}

		private void menuCtrlTable_Properties_Click(object sender, EventArgs e)
		{
			// Opens a non-modal browse window for the table selected in the tree, using that
			// table's source connection.
			SQLTable table = dataSourceTree.SelectedObject as SQLTable;
			if (table != null)
			{
				frmBrowseData f = new frmBrowseData();
				f.TableToBrowse = table;
				f.ConnectionString = table.Schema.Database.Source.ConnectionString;
				f.DBDataQuery = table.Schema.Database.Source.ValueQuery;
				f.Text = table.ToString();
				f.Show(this);
			}
		}

		private void menuCtrlTable_Add_Click(object sender, EventArgs e)
		{
			SQLTable table = dataSourceTree.SelectedObject as SQLTable;
			if (table != null)
				this.surface.AddTable(table);
		}
		
		public void ExecuteQuery(string sql, int maxRecords)
		{
			SQLSource source = null;

			// The connection comes from the first surface table that has an underlying table; with
			// none the method returns without showing anything.
			foreach (SQLQueryTable qTable in surface.Tables)
			{
				if (qTable.Table != null)
				{
					source = qTable.Table.Schema.Database.Source;
					break;
				}
			}

			if (source == null)
				return;

			frmBrowseData f = new frmBrowseData();
			// A null or empty argument falls back to the editor's current SQL.
			if (sql == null || sql == string.Empty)
				sql = this.SQL;
			
			f.SQLToExecute = sql;
			f.ConnectionString = source.ConnectionString;
			f.DBDataQuery = source.ValueQuery;
			f.Text = "SQL Results";

			// Shown modally and disposed once closed.
			f.ShowDialog();
			f.Dispose();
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
		/// Builds the layout: splitContainer1 stacks the designer above the SQL editor;
		/// splitContainer2 stacks the surface and tree row above the filter and grid row. It also
		/// wires the surface's CloseClicked and ColumnCheckChanged events and the two context
		/// menus.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            splitContainer1 = new DevExpress.XtraEditors.SplitContainerControl();
            splitContainer2 = new DevExpress.XtraEditors.SplitContainerControl();
            splitContainer3 = new System.Windows.Forms.SplitContainer();
            surface = new QueryDesignSurface();
            menuCtrlSurface = new System.Windows.Forms.ContextMenuStrip(components);
            menuCtrlSurfaceItemClear = new System.Windows.Forms.ToolStripMenuItem();
            menuCtrlSurfaceItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            dataSourceTree = new DataSourceTree();
            menuCtrlTable = new System.Windows.Forms.ContextMenuStrip(components);
            menuCtrlTableItemBrowseData = new System.Windows.Forms.ToolStripMenuItem();
            menuCtrlTableItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            splitContainer4 = new System.Windows.Forms.SplitContainer();
            pnlFilter = new System.Windows.Forms.Panel();
            filter1 = new Filter();
            queryDesignGrid1 = new QueryDesignGrid();
            txtSQL = new Veldevik.Editor.SyntaxEdit(components);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1.Panel1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1.Panel2).BeginInit();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer2.Panel1).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2.Panel2).BeginInit();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            menuCtrlSurface.SuspendLayout();
            menuCtrlTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer4).BeginInit();
            splitContainer4.Panel1.SuspendLayout();
            splitContainer4.Panel2.SuspendLayout();
            splitContainer4.SuspendLayout();
            pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainer1.Horizontal = false;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1.Text = "Panel1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.txtSQL);
            this.splitContainer1.Panel2.Text = "Panel2";
            this.splitContainer1.Size = new System.Drawing.Size(761, 438);
            this.splitContainer1.SplitterPosition = 84;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.Text = "splitContainerControl1";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainer2.Horizontal = false;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel1.Text = "Panel1";
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer2.Panel2.Text = "Panel2";
            this.splitContainer2.Size = new System.Drawing.Size(761, 344);
            this.splitContainer2.SplitterPosition = 60;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.Text = "splitContainerControl2";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.surface);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.dataSourceTree);
            this.splitContainer3.Size = new System.Drawing.Size(761, 274);
            this.splitContainer3.SplitterDistance = 438;
            this.splitContainer3.TabIndex = 1;
            // 
            // surface
            // 
            this.surface.AllowDrop = true;
            this.surface.AutoScroll = true;
            this.surface.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.surface.DefaultMenu = null;
            this.surface.Dock = System.Windows.Forms.DockStyle.Fill;
            this.surface.HighlightedLineBorderPen = null;
            this.surface.HighlightedRelation = null;
            this.surface.LineBorderPen = null;
            this.surface.Location = new System.Drawing.Point(0, 0);
            this.surface.Name = "surface";
            this.surface.RelationMenu = menuCtrlSurface;
            this.surface.Size = new System.Drawing.Size(438, 274);
            this.surface.TabIndex = 0;
            this.surface.CloseClicked += new QueryDesignSurface.CloseClickedDelegate(this.surface_RemoveTable_Handler);
            this.surface.ColumnCheckChanged += new QueryDesignSurface.ColumnCheckChangedDelegate(this.UpdateColumns_Handler);
            // 
            // menuCtrlSurface
            // 
            this.menuCtrlSurface.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.menuCtrlSurface.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCtrlSurfaceItemClear,
            this.menuCtrlSurfaceItemProperties});
            this.menuCtrlSurface.Name = "menuCtrlSurface";
            this.menuCtrlSurface.Size = new System.Drawing.Size(128, 48);
            // 
            // menuCtrlSurfaceItemClear
            // 
            this.menuCtrlSurfaceItemClear.Name = "menuCtrlSurfaceItemClear";
            this.menuCtrlSurfaceItemClear.Size = new System.Drawing.Size(127, 22);
            this.menuCtrlSurfaceItemClear.Text = "Remove Join";
            this.menuCtrlSurfaceItemClear.Click += new System.EventHandler(this.menuCtrlSurfaceItemClear_Click);
            // 
            // menuCtrlSurfaceItemProperties
            // 
            this.menuCtrlSurfaceItemProperties.Name = "menuCtrlSurfaceItemProperties";
            this.menuCtrlSurfaceItemProperties.Size = new System.Drawing.Size(127, 22);
            this.menuCtrlSurfaceItemProperties.Text = "Properties...";
            this.menuCtrlSurfaceItemProperties.Click += new System.EventHandler(this.menuCtrlSurfaceItemProperties_Click);
            // 
            // dataSourceTree
            // 
            this.dataSourceTree.ColumnMenu = null;
            this.dataSourceTree.DataBaseMenu = null;
            this.dataSourceTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSourceTree.Location = new System.Drawing.Point(0, 0);
            this.dataSourceTree.Margin = new System.Windows.Forms.Padding(6);
            this.dataSourceTree.Name = "dataSourceTree";
            this.dataSourceTree.SchemaMenu = null;
            this.dataSourceTree.Size = new System.Drawing.Size(319, 274);
            this.dataSourceTree.SourceMenu = null;
            this.dataSourceTree.TabIndex = 0;
            this.dataSourceTree.TableMenu = menuCtrlTable;
            // 
            // menuCtrlTable
            // 
            this.menuCtrlTable.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.menuCtrlTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCtrlTableItemBrowseData,
            this.menuCtrlTableItemAdd});
            this.menuCtrlTable.Name = "menuCtrlTable";
            this.menuCtrlTable.Size = new System.Drawing.Size(156, 80);
            // 
            // menuCtrlTableItemBrowseData
            // 
            this.menuCtrlTableItemBrowseData.Image = (System.Drawing.Image)ImageResources.GetImageTen();
            this.menuCtrlTableItemBrowseData.Name = "menuCtrlTableItemBrowseData";
            this.menuCtrlTableItemBrowseData.Size = new System.Drawing.Size(155, 38);
            this.menuCtrlTableItemBrowseData.Text = "Browse Table";
            this.menuCtrlTableItemBrowseData.Click += new System.EventHandler(this.menuCtrlTable_Properties_Click);
            // 
            // menuCtrlTableItemAdd
            // 
            this.menuCtrlTableItemAdd.Image = (System.Drawing.Image)ImageResources.GetImageOne();
            this.menuCtrlTableItemAdd.Name = "menuCtrlTableItemAdd";
            this.menuCtrlTableItemAdd.Size = new System.Drawing.Size(155, 38);
            this.menuCtrlTableItemAdd.Text = "Add to Query";
            this.menuCtrlTableItemAdd.Click += new System.EventHandler(this.menuCtrlTable_Add_Click);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.AutoScroll = true;
            this.splitContainer4.Panel1.Controls.Add(this.pnlFilter);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.queryDesignGrid1);
            this.splitContainer4.Size = new System.Drawing.Size(761, 60);
            this.splitContainer4.SplitterDistance = 160;
            this.splitContainer4.TabIndex = 1;
            // 
            // pnlFilter
            // 
            this.pnlFilter.AutoScroll = true;
            this.pnlFilter.Controls.Add(this.filter1);
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFilter.Location = new System.Drawing.Point(0, 0);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(160, 60);
            this.pnlFilter.TabIndex = 1;
            // 
            // filter1
            // 
            this.filter1.AutoScroll = true;
            this.filter1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.filter1.DesignTime = true;
            this.filter1.Dirty = false;
            this.filter1.FilterColumn = null;
            this.filter1.FilterEditable = true;
            this.filter1.FilterEnabled = false;
            this.filter1.FilterVisible = true;
            this.filter1.Leaf = false;
            this.filter1.Location = new System.Drawing.Point(2, 3);
            this.filter1.LogicalOperator = Filter.LogicalOperatorType.And;
            this.filter1.Margin = new System.Windows.Forms.Padding(0);
            this.filter1.Name = "filter1";
            this.filter1.NodeOpen = false;
            this.filter1.Size = new System.Drawing.Size(156, 57);
            this.filter1.TabIndex = 0;
            this.filter1.Tables = null;
            // 
            // queryDesignGrid1
            // 
            this.queryDesignGrid1.Dialect = null;
            this.queryDesignGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryDesignGrid1.Location = new System.Drawing.Point(0, 0);
            this.queryDesignGrid1.Margin = new System.Windows.Forms.Padding(6);
            this.queryDesignGrid1.Name = "queryDesignGrid1";
            this.queryDesignGrid1.Size = new System.Drawing.Size(597, 60);
            this.queryDesignGrid1.TabIndex = 0;
            // 
            // txtSQL
            // 
            this.txtSQL.BackColor = System.Drawing.SystemColors.Window;
            this.txtSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSQL.Location = new System.Drawing.Point(0, 0);
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.Size = new System.Drawing.Size(761, 84);
            this.txtSQL.TabIndex = 0;
            this.txtSQL.Text = "";

            // 
            // QueryBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "QueryBuilder";
            this.Size = new System.Drawing.Size(761, 438);
            ((System.ComponentModel.ISupportInitialize)splitContainer1.Panel1).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1.Panel2).EndInit();
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer2.Panel1).EndInit();
            splitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer2.Panel2).EndInit();
            splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            menuCtrlSurface.ResumeLayout(false);
            menuCtrlTable.ResumeLayout(false);
            splitContainer4.Panel1.ResumeLayout(false);
            splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer4).EndInit();
            splitContainer4.ResumeLayout(false);
            pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion Private Functions
	}
}
