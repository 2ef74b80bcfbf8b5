/*
 * Wraps a table for use in a query: either a known SQLTable or an opaque TableReference, an
 * optional alias, and the relations that join it to other query tables. The instance methods
 * produce the text for the table and its columns in different clauses, choosing between alias and
 * full name. The static GenerateFromClause walks the relations of a set of query tables and joins
 * them into one from clause, grouping connected tables into join chains separated by commas and
 * appending unrelated tables at the end, relying on each relation being listed in both of its
 * tables and on its Visited flag.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Used with methods to build queries from multiple tables, 
  /// this encapsulates an SQLTable object, an alias, and
  /// a list of relations with other SQLQueryTables.
  /// </summary>
  public class SQLQueryTable
  {
    private SQLTable m_Table;
    /// <summary>
    /// Empty means no alias; the constructors assign whatever they are given, including null.
    /// </summary>
    private string m_Alias = string.Empty;
    private SQLQueryRelationList m_Relations = new SQLQueryRelationList();
    /// <summary>
    /// Only consulted when m_Table is null.
    /// </summary>
    private TableReference m_UnknownTableReference;
    private object m_Tag;

    /// <summary>
    /// Constructs an SQLQueryTable from a known SQLTable object and an alias.
    /// </summary>
    /// <param name="table">a table object that exists in an SQL database</param>
    /// <param name="alias">the table alias to use in an SQL query, (if required)</param>
    public SQLQueryTable(SQLTable table, string alias)
    {
      m_Table = table;
      m_Alias = alias;
      // Gives the relation list its back link before any relation is added.
      m_Relations.SetParent(this);
    }

    /// <summary>
    /// Constructs an SQLQueryTable from an unknown table reference.
    /// </summary>
    /// <param name="unknownTableName">a string representing the table object in an SQL database</param>
    /// <param name="alias">the table alias to use in an SQL query, (if required)</param>
    public SQLQueryTable(string unknownTableName, string alias)
    {
      // The table stays null, so Reference and ToString fall back to UnknownTableReference, which
      // holds the given name.
      m_Table = null;
      m_UnknownTableReference = new TableReference(unknownTableName);
      m_Alias = alias;
      m_Relations.SetParent(this);
    }


    /// <summary>
    /// Gets or sets the table object associated with this query table.
    /// This may be null if a table alias is used for the query, however
    /// at least one SQLQueryTable must be associated with a table object.
    /// </summary>
    public SQLTable Table
    {
      get { return m_Table; }
      // Replacing the table does not touch relations or alias.
      set { m_Table = value; }
    }

    /// <summary>
    /// Gets or sets the table alias that shall be used to reference this
    /// table in all parts of the query.  If null, then the original table
    /// name is used in the query.
    /// </summary>
    public string Alias
    {
      get { return m_Alias; }
      set { m_Alias = value; }
    }

    /// <summary>
    /// Gets or sets the string representation used to access this table in an SQL statement.
    /// This only has an affect when the Table property is null, but the Alias property is
    /// not.  Use the Reference or AliasReference methods to return a string value representing
    /// this table in an SQL statement.
    /// </summary>
    public TableReference UnknownTableReference
    {
      get { return m_UnknownTableReference; }
      set { m_UnknownTableReference = value; }
    }

    /// <summary>
    /// Returns the relations associated with this table.
    /// </summary>
    public SQLQueryRelationList Relations
    {
      get { return m_Relations; }
    }

    /// <summary>
    /// Sets or gets user data for this instance.
    /// </summary>
    public object Tag
    {
      get { return m_Tag; }
      set { m_Tag = value; }
    }

    /// <summary>
    /// Returns the alias, if one is set, or a string representation
    /// of the table object.  This method should be used when referring
    /// to the table in all parts of an sql query except for the from-clause.
    /// </summary>
    /// <returns>the alias or the table name</returns>
    public string AliasReference()
    {
      // With no alias the full table text is used, from the known table first, else from the
      // unknown reference.
      if (String.IsNullOrEmpty(Alias))
      {
        if (m_Table != null)
          return m_Table.ToString();
        else
          return m_UnknownTableReference.ToString();
      }

      return Alias;
    }

    /// <summary>
    /// Returns the raw table name (not the alias) in an SQL string.
    /// </summary>
    /// <returns>the SQL represntation of the table</returns>
    public string Reference()
    {
      if (m_Table != null)
        return m_Table.ToString();
      else if (m_UnknownTableReference != null)
        return m_UnknownTableReference.ToString();

      // Returned when neither a table nor an unknown reference is set, so the text shows a
      // placeholder instead of failing.
      return "<UNKNOWN>";
    }

    /// <summary>
    /// Defines the number of columns in this table containing known
    /// information (i.e. not generic names like "Column(0)").
    /// </summary>
    /// <returns>if m_Table is set, the number of columns, otherwise 0</returns>
    public int KnownColumnCount
    {
      get
      {
        // Zero for an unknown table, so column indexes are only valid below this count.
        if (m_Table != null)
          return m_Table.Columns.Count;
        else
          return 0;
      }
    }

    /// <summary>
    /// Returns an SQL string reference for the specified (zero based) column in this table reference.
    /// This method should only be used for the select, where, distinct, group by and having clause.
    /// </summary>
    /// <param name="index">the zero based column index</param>
    /// <returns>a reference appropriate for an sql query</returns>
    public string ColumnReference(int index)
    {
      // check whether this is an all columns for table reference
      if (index < 0)
      {
        // A negative index asks for all columns: with alias A this gives A.*, with a known table T
        // it gives T.*, and for an unknown table without alias the reference text alone.
        if (String.IsNullOrEmpty(Alias))
        {
          if (m_Table != null)
            return m_Table.ToString() + ".*";
          else
            return m_UnknownTableReference.ToString();
        }
        else
          return Alias + ".*";
      }

      // if there is no alias set, return the reference to the column
      if (Alias == string.Empty || Alias == null)
        return m_Table.Columns[index].ToString();

      // postgresql uses double qutoes around aliases and column names
      if (m_Table.Schema.Database.Source.Dialect is PostgreSQLDialect)
        return Alias + "\"." + m_Table.Columns[index].Name + '\"';
      else
        return Alias + '.' + m_Table.Columns[index].Name;
    }

    /// <summary>
    /// Returns an SQL string reference for the specified (zero based) column in this table reference.
    /// This method should only be used for being a list of expressions as part of the group by clause.
    /// </summary>
    /// <param name="index">the zero based column index</param>
    /// <returns>a reference appropriate for an sql query</returns>
    public string SimpleColumnReference(int index)
    {
      // check whether this is an all columns for table reference
      if (index < 0)
      {
        // Ignores alias and table name entirely for all columns.
        return "*";
      }

      // Uses the column's own ToString, which is qualified by the table name rather than the
      // alias.
      return m_Table.Columns[index].ToString();
    }



    /// <summary>
    /// Returns a string representing the query table as either (table), or (table as alias).
    /// </summary>
    /// <returns>a user readable query table</returns>
    public override string ToString()
    {
      // A table T with alias A shows as A ( T ); an alias without any table or reference shows as
      // A ( SELECT <UNKNOWN> ).
      if (m_Table != null)
      {
        if (!String.IsNullOrEmpty(Alias))
          return Alias + " ( " + m_Table.ToString() + " )";
        else
          return m_Table.ToString();
      }
      else if (UnknownTableReference != null)
      {
        if (Alias != string.Empty && Alias != null)
          return Alias + " ( " + m_UnknownTableReference.ToString() + " )";
        else
          return m_UnknownTableReference.ToString();
      }
      else if(Alias!=string.Empty)
        return Alias + " ( SELECT <UNKNOWN> )";
      else
        return "<UNKNOWN>";
    }

    #region static methods
    /// <summary>
    /// Iterates the specified tables and their corrosponding relations as constructed
    /// as a single enumerable list as a single item.
    /// </summary>
    /// <param name="tables">the tables object to iterate</param> 
    /// <returns>an enumerable list of SQLQueryRelations</returns>
    private static IEnumerable<SQLQueryRelation> InternalIterator(IEnumerable<SQLQueryTable> tables)
    {
      // Lazily yields each table's relations in turn, so a relation linking two listed tables
      // comes out twice; callers rely on Visited to skip the repeat.
      foreach (SQLQueryTable d in tables)
        foreach (SQLQueryRelation r in d.Relations)
          yield return r;
    }

    /// <summary>
    /// Generates an sql string from an array of query tables.
    /// </summary>
    /// <param name="tables">the tables to generate the SQL string from</param>
    /// <param name="dialect">the SQL dialect to use in formatting the statement</param>
    /// <returns>an sql string for the specified tables and relations</returns>
    public static string GenerateFromClause(IEnumerable<SQLQueryTable> tables, ISQLDialect dialect)
    {
      // StringBuilder to constuct the from clause
      StringBuilder sb = new StringBuilder();
      // stores the tables referenced within the from-clause
      List<SQLQueryTable> inJoinTables = new List<SQLQueryTable>();

      // set the visited to false by default
      foreach (SQLQueryRelation r in InternalIterator(tables))
        r.Visited = false;

      // keep joining tables until all tables within a collection
      // are sql references
      while (true)
      {
        // visited records whether this pass wrote anything, found whether any unvisited relation
        // remained. Each pass scans all relations once, so a relation whose tables are not yet
        // joined is left for a later pass.
        bool visited = false;
        bool found = false;
        foreach (SQLQueryRelation r in InternalIterator(tables))
        {
          if (!r.Visited)
          {
            found = true;

            // An empty join set starts a new chain from the first unvisited relation, writing both
            // tables. Example: relations A-B with only AllRight and B-C with neither flag give A
            // left join B on e1 join C on e2 in one pass.
            if (inJoinTables.Count == 0)
            {
              sb.Append(r.LeftTable.Reference());
              // Aliases follow the reference; a null dialect is treated like one without as
              // support, giving just a space.
              if (!String.IsNullOrEmpty(r.LeftTable.Alias))
              {
                // add a as for the alias if required
                if (dialect != null && dialect.SupportsAsForTables())
                  sb.Append(" as ");
                else
                  sb.Append(' ');
                sb.Append(r.LeftTable.Alias);
              }

              if (r.AllLeft)
                if (r.AllRight)
                  sb.Append(" full join ");
                else
                  sb.Append(" right join ");
              else
                if (r.AllRight)
                sb.Append(" left join ");
              else
                sb.Append(" join ");

              sb.Append(r.RightTable.Reference());
              if (!String.IsNullOrEmpty(r.RightTable.Alias))
              {
                // add as for the alias if supported by the dialect
                if (dialect != null && dialect.SupportsAsForTables())
                  sb.Append(" as ");
                else
                  sb.Append(' ');
                sb.Append(r.RightTable.Alias);
              }

              sb.Append(" on ");
              sb.Append(r.Expression);

              // Both tables enter the join set so later relations touching either can extend this
              // chain.
              inJoinTables.Add(r.LeftTable);
              inJoinTables.Add(r.RightTable);
              visited = true;
              r.Visited = true;
            }
            else if (inJoinTables.Contains(r.LeftTable))
            {
              // Both tables are already joined, so the expression is appended after the last on
              // clause with and instead of joining a table twice.
              if (inJoinTables.Contains(r.RightTable))
              {
                sb.Append(" and ");
                sb.Append(r.Expression);
              }
              else
              {
                if (r.AllLeft)
                  if (r.AllRight)
                    sb.Append(" full join ");
                  else
                    sb.Append(" right join ");
                else
                  if (r.AllRight)
                  sb.Append(" left join ");
                else
                  sb.Append(" join ");
                sb.Append(r.RightTable.Reference());
                if (!String.IsNullOrEmpty(r.RightTable.Alias))
                {
                  // add as for the alias if supported by the dialect
                  if (dialect != null && dialect.SupportsAsForTables())
                    sb.Append(" as ");
                  else
                    sb.Append(' ');
                  sb.Append(r.RightTable.Alias);
                }
                sb.Append(" on ");
                sb.Append(r.Expression);

                inJoinTables.Add(r.RightTable);
              }
              // Marked visited in both sub-cases, including the and case, so a redundant condition
              // is written only once.
              r.Visited = true;
              visited = true;
            }
            else if (inJoinTables.Contains(r.RightTable))
            {
              // Here the known table is on the right, so the relation's left table is appended;
              // the one-sided join keywords are swapped relative to the branches above so that the
              // same flag still preserves the same table.
              if (r.AllLeft)
                if (r.AllRight)
                  sb.Append(" full join ");
                else
                  sb.Append(" left join ");
              else
                if (r.AllRight)
                sb.Append(" right join ");
              else
                sb.Append(" join ");
              sb.Append(r.LeftTable.Reference());
              if (!String.IsNullOrEmpty(r.LeftTable.Alias))
              {
                // add as for the alias if supported by the dialect
                if (dialect != null && dialect.SupportsAsForTables())
                  sb.Append(" as ");
                else
                  sb.Append(' ');
                sb.Append(r.LeftTable.Alias);
              }
              sb.Append(" on ");
              sb.Append(r.Expression);

              inJoinTables.Add(r.LeftTable);
              r.Visited = true;
              visited = true;
            }
          }
        }

        // we didn't find any unvisited relations, so get out of here
        if (!found)
          break;

        // If we haven't added any relations to the sql text, then we must be dealing
        // with another separate block of relations.  Clear the join tables and
        // move on.
        if (!visited)
        {
          // A pass that found unvisited relations but wrote none means the rest are not connected
          // to the current chain. Example: with A-B and C-D, the first pass writes A join B, the
          // second writes nothing and adds a comma, and the third starts C join D.
          inJoinTables.Clear();
          sb.Append(", ");
        }
      }

      // the remaining tables are independent
      foreach (SQLQueryTable t in tables)
      {
        // Only tables with no relations at all are listed here; a table whose relations were all
        // written above is already in the text, even if its partner is not in the given
        // collection.
        if (t.Relations.Count == 0)
        {
          // The first entry needs no leading comma; when the collection is empty the result is an
          // empty string.
          if (sb.Length > 0)
            sb.Append(", ");
          sb.Append(t.Reference());
          if (!String.IsNullOrEmpty(t.Alias))
          {
            // add as for the alias if supported by the dialect
            if (dialect != null && dialect.SupportsAsForTables())
              sb.Append(" as ");
            else
              sb.Append(' ');
            sb.Append(t.Alias);
          }
        }
      }

      // convert the stringbuffer to a string
      return sb.ToString();
    }
    #endregion
  }
}
