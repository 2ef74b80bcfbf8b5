/*
 * Gives lazy views over the panel's child controls: the Table controls, their SQLTable objects,
 * and relations filtered by their left table. Each property re-reads Controls whenever it is
 * enumerated, so results track tables added or removed since.
 */
using BrireLix.SQL.Engine;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.SQL.QueryBuilderControls
{
    public class QueryDesignSurface : Panel
    {
        IEnumerable<SQLQueryTable> SQLQueryTables
        {
            get
            {
                // Child controls that are not Table are skipped.
                foreach (var table in Controls)
                    if (table is Table t)
                        yield return t.SQLTable;
            }
        }
        IEnumerable<Table> Tables
        {
            get
            {
                foreach (var table in Controls)
                    if (table is Table t)
                        yield return t;
            }
        }
        IEnumerable<SQLQueryRelation> Relations
        {
            get
            {
                foreach (var table in Tables)
                    foreach (var relation in table.Relations)
                        if (relation.LeftTable == table)
                            yield return relation;
            }
        }
    }
}
