/*
 * Represents one table occurrence in a query, either a known SQLTable or a name that could not be
 * resolved, together with its alias and the joins that touch it. The reference methods build the
 * text used for the table and its columns, preferring the alias when one is set.
 * GenerateFromClause walks the relation lists of a set of these tables and chains connected joins
 * into groups. It separates unconnected groups with commas and finally appends the tables that
 * have no relations.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
    public partial class SQLQueryTable
    {
        /// <summary>
        /// Both constructors set its parent to this table.
        /// </summary>
        private SQLQueryRelationList relations = new SQLQueryRelationList();
        private SQLTable table = null;
        private string alias = String.Empty;
        private TableReference unknownTableReference = null;
        private object tag = null;

        public SQLQueryTable(SQLTable table, string alias)
        {
            this.table = table;
            this.alias = alias;
            relations.SetParent(this);
        }

        /// <summary>
        /// Used when a table name has no match in the model: table stays null and the name is kept
        /// as a TableReference, so column counts and column lookups see no known columns.
        /// </summary>
        public SQLQueryTable(string unknownTableName, string alias)
        {
            table = null;
            unknownTableReference = new TableReference(unknownTableName);
            this.alias = alias;
            relations.SetParent(this);
        }

        public SQLTable Table
        {
            get
            {
                return table;
            }
            set
            {
                table = value;
            }
        }

        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        public TableReference UnknownTableReference
        {
            get
            {
                return unknownTableReference;
            }
            set
            {
                unknownTableReference = value;
            }
        }

        public SQLQueryRelationList Relations
        {
            get { return relations; }
        }

        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Returns the alias when one is set, else the known table's text, else the unresolved
        /// reference; an empty alias counts as unset.
        /// </summary>
        public string AliasReference()
        {
            if (String.IsNullOrEmpty(Alias))
            {
                if (table != null)
                {
                    return table.ToString();
                }
                else
                {
                    return unknownTableReference.ToString();
                }
            }
            return Alias;
        }

        /// <summary>
        /// Gives the table itself and ignores the alias, trying the known table, then the
        /// unresolved reference, then the literal UNKNOWN TABLE.
        /// </summary>
        public string Reference()
        {
            if (table != null)
            {
                return table.ToString();
            }
            if (unknownTableReference != null)
            {
                return unknownTableReference.ToString();
            }
            return "UNKNOWN TABLE";
        }

        /// <summary>
        /// Zero for an unresolved table, so valid column indexes run from 0 to this count minus
        /// one.
        /// </summary>
        public int KnownColumnCount
        {
            get
            {
                if (table != null)
                {
                    return table.Columns.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// A negative index means every column: with alias "o" it gives "o.*", and without an alias
        /// it gives the table's text followed by ".*". A non-negative index needs a known table and
        /// must be below KnownColumnCount.
        /// </summary>
        public string ColumnReference(int index)
        {
            if (index < 0)
            {
                if (String.IsNullOrEmpty(Alias))
                {
                    if (table != null)
                    {
                        return table.ToString() + ".*";
                    }
                    else
                    {
                        return Reference() + ".*";
                    }
                }
                return Alias + ".*";
            }
            if (Alias == String.Empty || Alias == null)
            {
                // Without an alias, the column's own ToString is used, which prefixes the text of
                // the table the column belongs to.
                return table.Columns[index].ToString();
            }
            // With an alias, the bare column name is qualified by it; alias "o" and column "id"
            // give "o.id".
            if (table.Schema.Database.Source.Dialect is PostgreSQLDialect)
            {
                return Alias + @"." + table.Columns[index].Name;
            }
            return Alias + "." + table.Columns[index].Name;
        }

        /// <summary>
        /// Like ColumnReference but ignores the alias: a negative index gives "*", and any other
        /// index needs a known table.
        /// </summary>
        public string SimpleColumnReference(int index)
        {
            if (index < 0)
            {
                return "*";
            }
            return table.Columns[index].ToString();
        }

        /// <summary>
        /// A display form rather than FROM-clause SQL; with alias "o" on table t it reads "o
        /// (SELECT * FROM t)".
        /// </summary>
        public override string ToString()
        {
            if (table != null)
            {
                if (!String.IsNullOrEmpty(Alias))
                {
                    return Alias + " (SELECT * FROM " + table.ToString()+")";
                }
                return table.ToString();
            }
            if (unknownTableReference != null)
            {
                if (Alias != String.Empty && Alias != null)
                {
                    return Alias + " (SELECT * FROM " + unknownTableReference.ToString() + ")";
                }
                return unknownTableReference.ToString();
            }
            if (Alias != String.Empty)
            {
                return Alias + " (UNKNOWN TABLE)";
            }
            return "UNKNOWN TABLE";
        }

        /// <summary>
        /// Flattens the relation lists of the given tables; a relation joining two of those tables
        /// is produced once for each of them, so callers rely on Visited to handle it only once.
        /// </summary>
        private static IEnumerable<SQLQueryRelation> EnumerateRelations(IEnumerable<SQLQueryTable> relations)
        {
            foreach (SQLQueryTable residentTable in relations)
            {
                foreach (SQLQueryRelation cookieRelation in residentTable.Relations)
                {
                    yield return cookieRelation;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no table is given; a null dialect makes each alias follow a
        /// single space instead of AS.
        /// </summary>
        public static string GenerateFromClause(IEnumerable<SQLQueryTable> tables, ISQLDialect dialect)
        {
            StringBuilder sb = new StringBuilder();

            List<SQLQueryTable> loadedTables = new List<SQLQueryTable>();

            // Clear Visited flag
            foreach (SQLQueryRelation r in EnumerateRelations(tables))
            {
                // Visited may be left over from an earlier call, so it must be reset before the
                // passes below rely on it.
                r.Visited = false;
            }

            // Each pass scans every unvisited relation. A pass that handles at least one relation
            // repeats, so relations skipped earlier can connect to newly loaded tables. A pass
            // that finds unvisited relations but can handle none of them starts a new
            // comma-separated group.
            while (true)
            {

                // On each pass, see if we've found a connecting relation.
                bool foundConnector = false;

                // Track whether any relation is still not visited.
                bool foundSomeFirst = false;

                foreach (SQLQueryRelation r in EnumerateRelations(tables))
                {
                    if (!r.Visited)
                    {
                        foundSomeFirst = true;

                        // The first relation of a group writes both tables; relation r1 from A to
                        // B with condition A.id = B.aid and no flags gives "A JOIN B ON A.id =
                        // B.aid", and A and B become loaded.
                        if (loadedTables.Count == 0)
                        {
                            // Only for the first table
                            sb.Append(r.LeftTable.Reference());
                            if (!String.IsNullOrEmpty(r.LeftTable.Alias))
                            {
                                if (dialect != null && dialect.SupportsAsForTables())
                                {
                                    sb.Append(@" AS ");
                                }
                                else
                                {
                                    sb.Append(' ');
                                }
                                sb.Append(r.LeftTable.Alias);
                            }

                            if (r.AllLeft)
                            {
                                if (r.AllRight)
                                {
                                    sb.Append(@" FULL OUTER JOIN ");
                                }
                                else
                                {
                                    sb.Append(@" LEFT OUTER JOIN ");
                                }
                            }
                            else
                            {
                                if (r.AllRight)
                                {
                                    sb.Append(@" RIGHT OUTER JOIN ");
                                }
                                else
                                {
                                    sb.Append(@" JOIN ");
                                }
                            }

                            sb.Append(r.RightTable.Reference());
                            if (!String.IsNullOrEmpty(r.RightTable.Alias))
                            {
                                if (dialect != null && dialect.SupportsAsForTables())
                                {
                                    sb.Append(@" AS ");
                                }
                                else
                                {
                                    sb.Append(' ');
                                }
                                sb.Append(r.RightTable.Alias);
                            }
                            sb.Append(@" ON ");
                            sb.Append(r.Expression);

                            loadedTables.Add(r.LeftTable);
                            loadedTables.Add(r.RightTable);

                            foundConnector = true;
                            r.Visited = true;
                        }
                        else if (loadedTables.Contains(r.LeftTable))
                        {
                            // Both sides are already joined, so the condition is appended with AND
                            // to whichever ON clause was written last.
                            if (loadedTables.Contains(r.RightTable))
                            {
                                sb.Append(@" AND ");
                                sb.Append(r.Expression);
                            }
                            else
                            {
                                // Only the right table is new, so the flags map directly; after
                                // r1, a relation from B to C with only AllRight set appends "
                                // RIGHT OUTER JOIN C ON ..." and C becomes loaded.
                                if (r.AllLeft)
                                {
                                    if (r.AllRight)
                                    {
                                        sb.Append(@" FULL OUTER JOIN ");
                                    }
                                    else
                                    {
                                        sb.Append(@" LEFT OUTER JOIN ");
                                    }
                                }
                                else
                                {
                                    if (r.AllRight)
                                    {
                                        sb.Append(@" RIGHT OUTER JOIN ");
                                    }
                                    else
                                    {
                                        sb.Append(@" JOIN ");
                                    }
                                }

                                sb.Append(r.RightTable.Reference());
                                if (!String.IsNullOrEmpty(r.RightTable.Alias))
                                {
                                    if (dialect != null && dialect.SupportsAsForTables())
                                    {
                                        sb.Append(@" AS ");
                                    }
                                    else
                                    {
                                        sb.Append(' ');
                                    }
                                    sb.Append(r.RightTable.Alias);
                                }
                                sb.Append(@" ON ");
                                sb.Append(r.Expression);

                                loadedTables.Add(r.RightTable);
                            }
                            r.Visited = true;
                            foundConnector = true;
                        }
                        else if (loadedTables.Contains(r.RightTable))
                        {
                            // Here the left table is the new one and is written after the join
                            // keyword, so LEFT and RIGHT swap: AllLeft alone gives RIGHT OUTER
                            // JOIN, which keeps the left table's rows, and AllRight alone gives
                            // LEFT OUTER JOIN.
                            if (r.AllLeft)
                            {
                                if (r.AllRight)
                                {
                                    sb.Append(@" FULL OUTER JOIN ");
                                }
                                else
                                {
                                    sb.Append(@" RIGHT OUTER JOIN ");
                                }
                            }
                            else
                            {
                                if (r.AllRight)
                                {
                                    sb.Append(@" LEFT OUTER JOIN ");
                                }
                                else
                                {
                                    sb.Append(@" JOIN ");
                                }
                            }

                            sb.Append(r.LeftTable.Reference());
                            if (!String.IsNullOrEmpty(r.LeftTable.Alias))
                            {
                                if (dialect != null && dialect.SupportsAsForTables())
                                {
                                    sb.Append(@" AS ");
                                }
                                else
                                {
                                    sb.Append(' ');
                                }
                                sb.Append(r.LeftTable.Alias);
                            }
                            sb.Append(@" ON ");
                            sb.Append(r.Expression);

                            loadedTables.Add(r.LeftTable);

                            r.Visited = true;
                            foundConnector = true;
                        }
                    }
                }

                // Relations with neither table loaded were left unvisited in this pass; the loop
                // ends only once a pass finds no unvisited relation at all.
                if (!foundSomeFirst)
                {
                    // We've loaded all of the relations, so done building the join structure
                    break;
                }

                // With a separate relation from D to E after r1, a pass handles nothing, so the
                // loaded tables are cleared and a comma is appended; the next pass opens a new
                // group and the text reads "...,D JOIN E ON ...".
                if (!foundConnector)
                {
                    // Didn't find a connection between tables we've loaded and 
                    // remaining relations.  Table disconnect = restart
                    loadedTables.Clear();
                    sb.Append(@",");
                }
            }

            // Tables with no relations never appear in a join, so each is appended afterwards as
            // its own comma-separated entry, with no comma when it would lead the text.
            foreach (SQLQueryTable dcolumn in tables)
            {
                if (dcolumn.Relations.Count == 0)
                {
                    // This table isn't connected so disconnect it
                    if (sb.Length > 0)
                    {
                        sb.Append(@",");
                    }
                    sb.Append(dcolumn.Reference());
                    if (!String.IsNullOrEmpty(dcolumn.Alias))
                    {
                        if (dialect != null && dialect.SupportsAsForTables())
                        {
                            sb.Append(@" AS ");
                        }
                        else
                        {
                            sb.Append(' ');
                        }
                        sb.Append(dcolumn.Alias);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
