/*
 * Represents a parsed SELECT statement and turns it back into SQL text or into the list of tables
 * it reads. SelectColumn pairs a column expression with an optional alias, and SelectNode holds
 * the select list, FROM tree, WHERE, GROUP BY, HAVING and ORDER BY parts. GetTables walks the FROM
 * tree through CollectQueryTables, resolving each table reference against an SQLSource and
 * creating query relations from the comparisons in each join's ON condition. ToStringWithFilter
 * rebuilds the statement text, optionally combining an extra filter with the WHERE condition.
 */
using System;
using System.Collections;
using System.Collections.Generic; // List
using System.Text;

namespace BrireLix.SQL.Engine {
	/// <summary>
	/// Summary description for SelectData.
	/// </summary>
	public class SelectColumn {
		private string alias;
		private ParseNode value;

		public SelectColumn(ParseNode value, string alias) {
			this.value = value;
			this.alias = alias;
		}

		public string Alias {
			get { return alias; }
		}

		public ParseNode Value {
			get { return value; }
		}
	}

	/// <summary>
	/// Parse structure
	/// </summary>
	public partial class SelectNode : ParseNode {
		private List<SelectColumn> columns = new List<SelectColumn>();
		private List<ParseNode> groupBy = new List<ParseNode>();
		private List<OrderItem> orderBy = new List<OrderItem>();
		private bool distinct;
		private ParseNode tables;
		private ParseNode whereClause;
		private ParseNode having;
		public SelectNode() {
		}
		public bool Distinct {
			get { return distinct; }
			set { distinct = value; }
		}
		public IList<SelectColumn> Columns {
			get { return columns; }
		}
		public ParseNode Tables {
			get { return tables; }
			set { tables = value; }
		}
		public ParseNode WhereClause {
			get { return whereClause; }
			set { whereClause = value; }
		}
		public IList<ParseNode> GroupBy {
			get { return groupBy; }
		}
		public ParseNode Having {
			get { return having; }
			set { having = value; }
		}
		public IList<OrderItem> OrderBy {
			get { return orderBy; }
		}
		/// <summary>
		/// Parse node type
		/// </summary>
		public override ParseNode.ParseNodeID ID {
			get { return ParseNodeID.Select; }
		}
		public override IEnumerable<ParseNode> Arguments {
			get { return new ParseNodeEnumerator(this); }
		}
		public override int ArgumentCount {
			get { return 1; }
		}
		/// <summary>
		/// Indexing forwards to the FROM node, so this[i] returns argument i of Tables.
		/// </summary>
		public override ParseNode this[int index] {
			get {
				return tables[index];
			}
		}
		/// <summary>
		/// Depth-first walk that appends each table-reference leaf's reference in argument order
		/// and only descends into other nodes.
		/// </summary>
		private static void CollectTableReferences(List<TableReference> list, ParseNode node) {
			if ( node.ID == ParseNodeID.TableReference ) {
				list.Add((node as LeafNode).Reference2());
			}
			else {
				foreach ( ParseNode argument in node.Arguments ) {
					CollectTableReferences(list, argument);
				}
			}
		}
		/// <summary>
		/// Appends tables in FROM-tree order, left side before right, so at a join the left list's
		/// last entry and the right list's first entry are the two tables meeting there. A null
		/// node adds nothing, a nested select throws SQLEngineException, and any other node kind
		/// adds no tables.
		/// </summary>
		private static void CollectQueryTables(List<SQLQueryTable> tableList, SQLSource source, ParseNode node) {
			if ( node == null ) return;
			switch ( node.ID ) {
				case ParseNode.ParseNodeID.TableReference: {
						LeafNode trn = node as LeafNode;
						SQLTable tbl = source.Locate(trn.Reference2());
						SQLQueryTable sqt = new SQLQueryTable(tbl, trn.Alias);
						// An unresolved reference still yields an entry, holding a null table and
						// the unresolved reference.
						if ( tbl == null ) {
							sqt.UnknownTableReference = trn.Reference2();
						}
						tableList.Add(sqt);
					}
					break;
				case ParseNode.ParseNodeID.Select:
					throw new SQLEngineException(StringTable.fz(-511720074));
				case ParseNode.ParseNodeID.Join: {
						ExpressionPairNode jn = node as ExpressionPairNode;
						List<SQLQueryTable> leftList = new List<SQLQueryTable>();
						List<SQLQueryTable> rightList = new List<SQLQueryTable>();
						// Each side is collected into its own list so the criteria below can tell
						// which side a column belongs to before both lists are merged.
						CollectQueryTables(leftList, source, jn[0]);
						CollectQueryTables(rightList, source, jn[1]);
						ParseNode criteria = jn.ex();
						if ( criteria == null ) {
							tableList.AddRange(leftList);
							tableList.AddRange(rightList);
							return;
						}
						List<ParseNode> andList = new List<ParseNode>();
						// A binary criterion is split into its AND-ed terms; any other criterion
						// is a single term.
						if ( criteria.ID == ParseNode.ParseNodeID.BinaryOp ) {
							(criteria as BinaryOpNode).ExtractAnds(andList);
						}
						else {
							andList.Add(criteria);
						}
						foreach ( ParseNode criterion in andList ) {
							// Criteria that are not binary operations add no relation.
							if ( criterion.ID == ParseNode.ParseNodeID.BinaryOp ) {
								BinaryOpNode bon = criterion as BinaryOpNode;
								switch ( bon.Operator ) {
									case OperatorCode.Equals:
									case OperatorCode.GreaterThanOrEquals:
									case OperatorCode.GreaterThan:
									case OperatorCode.LessThanOrEquals:
									case OperatorCode.LessThan:
									case OperatorCode.NotEquals: {
											// Only a comparison of two column references gets
											// column indexes; each reference is searched on the
											// left side first, then the right.
											if ( bon.Left.ID == ParseNode.ParseNodeID.Reference && bon.Right.ID == ParseNode.ParseNodeID.Reference ) {
												ColumnReferenceNode refLeft = bon.Left as ColumnReferenceNode;
												ColumnReferenceNode refRight = bon.Right as ColumnReferenceNode;
												SQLQueryTable leftTable = null;
												SQLQueryTable rightTable = null;
												int leftColumnIndex = -1;
												int rightColumnIndex = -1;
												// An unresolved left column falls back to the last
												// left-side table, and an unresolved right column to
												// the first right-side table.
												if ( !refLeft.Column2().FindSource(leftList, out leftTable, out leftColumnIndex) &&
													!refLeft.Column2().FindSource(rightList, out leftTable, out leftColumnIndex) ) {
													leftTable = leftList[leftList.Count - 1];
												}
												if ( !refRight.Column2().FindSource(leftList, out rightTable, out rightColumnIndex) &&
													!refRight.Column2().FindSource(rightList, out rightTable, out rightColumnIndex) ) {
													rightTable = rightList[0];
												}
												// The relation keeps the join's sides, whichever way round the ON expression names them.
												if ( rightList.Contains(leftTable) && leftList.Contains(rightTable) ) {
													SQLQueryTable swapTable = leftTable; leftTable = rightTable; rightTable = swapTable;
													int swapIndex = leftColumnIndex; leftColumnIndex = rightColumnIndex; rightColumnIndex = swapIndex;
												}
												SQLQueryRelation sqr = new SQLQueryRelation(leftTable, rightTable, bon.ToString());
												sqr.LeftColumnIndex = leftColumnIndex;
												sqr.RightColumnIndex = rightColumnIndex;
												// Full sets both flags, Left only AllLeft, Right
												// only AllRight; other join types set neither.
												sqr.AllLeft = (jn.ev() == JoinType.Full || jn.ev() == JoinType.Left);
												sqr.AllRight = (jn.ev() == JoinType.Full || jn.ev() == JoinType.Right);
												sqr.ExpressionNode = bon;
											}
											else {
												// Comparisons not between two column references
												// relate the two adjacent tables at this join, with
												// no column indexes set.
												SQLQueryRelation sqr = new SQLQueryRelation(leftList[leftList.Count - 1], rightList[0], bon.ToString());
												sqr.AllLeft = (jn.ev() == JoinType.Full || jn.ev() == JoinType.Left);
												sqr.AllRight = (jn.ev() == JoinType.Full || jn.ev() == JoinType.Right);
												sqr.ExpressionNode = bon;
											}
										}
										break;
									default: {
											// Operators other than the six comparisons also relate
											// the adjacent tables without column indexes.
											SQLQueryRelation sqr = new SQLQueryRelation(leftList[leftList.Count - 1], rightList[0], bon.ToString());
											sqr.AllLeft = (jn.ev() == JoinType.Full || jn.ev() == JoinType.Left);
											sqr.AllRight = (jn.ev() == JoinType.Full || jn.ev() == JoinType.Right);
											sqr.ExpressionNode = bon;
										}
										break;
								}
							}
						}
						// Both sides' tables are listed once, however many criteria the join has.
						tableList.AddRange(leftList);
						tableList.AddRange(rightList);
					}
					break;
			}
		}
		/// <summary>
		/// Returns a new list on each call; a null Tables node gives an empty list.
		/// </summary>
		public IList<SQLQueryTable> GetTables(SQLSource src) {
			List<SQLQueryTable> r = new List<SQLQueryTable>();
			CollectQueryTables(r, src, tables);
			return r;
		}

		public override string ToString() {
			return ToStringWithFilter(string.Empty, null);
		}

		/// <summary>
		/// Goes to the base ParseNode implementation, not to ToStringWithFilter.
		/// </summary>
		public override string ToString(ISQLDialect dialect) {
			return base.ToString(dialect);
		}

		public string ToStringWithFilter(string filter) {
			return ToStringWithFilter(filter, null);
		}

		/// <summary>
		/// The dialect affects only the alias separator, alias normalization and the FROM text;
		/// WHERE, GROUP BY, HAVING and ORDER BY use their parameterless ToString.
		/// </summary>
		public string ToStringWithFilter(string filter, ISQLDialect dialect) {
			StringBuilder sb = new StringBuilder(StringTable.fz(-511720045));
			if ( distinct ) {
				sb.Append(StringTable.fz(-511720063));
			}
			for ( int n = 0; n < columns.Count; n++ ) {
				if ( n > 0 ) sb.Append(',');
				sb.Append(columns[n].Value.ToString());
				if ( columns[n].Alias != null && columns[n].Alias != string.Empty ) {
					// A null dialect gets the same StringTable separator as dialects that support
					// it; other dialects get a single space.
					if ( dialect == null || dialect.SupportsAsForColumns() ) {
						sb.Append(StringTable.fz(-511721233));
					}
					else {
						sb.Append(' ');
					}
					sb.Append(ObjectNames.Normalize(columns[n].Alias, dialect));
				}
			}
			if ( tables != null ) {
				sb.Append(StringTable.fz(-511720015));
				sb.Append(tables.ToString(dialect));
			}
			if ( whereClause != null ) {
				sb.Append(StringTable.fz(-511720032));
				// With both a WHERE condition and a filter, the condition is opened with '(' and
				// followed by a StringTable separator and then the filter; a filter alone becomes
				// the whole condition.
				if ( filter != string.Empty ) {
					sb.Append('(');
					sb.Append(whereClause.ToString());
					sb.Append(StringTable.fz(-511719984));
					sb.Append(filter);
				}
				else {
					sb.Append(whereClause.ToString());
				}
			}
			else if ( filter != string.Empty ) {
				sb.Append(StringTable.fz(-511720032));
				sb.Append(filter);
			}
			if ( groupBy.Count > 0 ) {
				sb.Append(StringTable.fz(-511719995));
				for ( int n = 0; n < groupBy.Count; n++ ) {
					if ( n > 0 ) sb.Append(',');
					sb.Append(groupBy[n].ToString());
				}
			}
			if ( having != null ) {
				sb.Append(StringTable.fz(-511719945));
				sb.Append(having.ToString());
			}
			if ( orderBy.Count > 0 ) {
				sb.Append(StringTable.fz(-511719961));
				for ( int n = 0; n < orderBy.Count; n++ ) {
					if ( n > 0 ) sb.Append(',');
					sb.Append(orderBy[n].ToString());
				}
			}
			return sb.ToString();
		}
	}
}
