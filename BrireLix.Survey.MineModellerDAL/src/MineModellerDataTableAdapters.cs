/*
 * Saves the pending changes in a MineModellerData set to SQL Server, one adapter per table. The
 * manager walks the set adapters in a fixed list order, once for each of the added and modified
 * row states, then walks them backwards for deleted rows. Each adapter picks out the rows of its
 * table in the requested state and hands only those to a SqlDataAdapter. The number of rows
 * affected across every pass is summed and returned.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BrireLix.Survey.MineModellerDAL.MineModellerDataTableAdapters
{
    /// <summary>
    /// Writes one table of MineModellerData to the SQL Server table of the same name, with the
    /// insert, update and delete commands a command builder derives from the table's key.
    /// </summary>
    public abstract class TableAdapter
    {
        protected abstract DataTable Table(MineModellerData data);

        internal int Update(MineModellerData data, SqlConnection connection, DataViewRowState state)
        {
            DataTable table = Table(data);
            // With no filter or sort, only rows in the given state come back, so each pass writes
            // one kind of change.
            DataRow[] rows = table.Select(null, null, state);
            // An empty selection returns before any adapter or command builder is created.
            if (rows.Length == 0) return 0;
            // The command builder reads the key schema through this SELECT to build its commands,
            // so the table needs a primary key for updates and deletes.
            using (var da = new SqlDataAdapter("SELECT * FROM [" + table.TableName + "]", connection))
            using (var cb = new SqlCommandBuilder(da))
                return da.Update(rows);
        }
    }

    public class PegJobTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.PegJob; } }
    public class PegTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.Peg; } }
    public class PegJobResultTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.PegJobResult; } }
    public class PointJobTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.PointJob; } }
    public class PegGroupTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.PegGroup; } }
    public class PegTypeTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.PegType; } }
    public class WorkplaceTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.Workplace; } }
    public class SettingsTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.Settings; } }
    public class TemplateTableAdapter : TableAdapter { protected override DataTable Table(MineModellerData d) { return d.Template; } }

    /// <summary>Saves the tables whose adapters are set, parents first for inserts and updates, children first for deletes.</summary>
    public class TableAdapterManager
    {
        public enum UpdateOrderOption { InsertUpdateDelete, UpdateInsertDelete }

        public SqlConnection Connection { get; set; }
        public UpdateOrderOption UpdateOrder { get; set; }
        public PegJobTableAdapter PegJobTableAdapter { get; set; }
        public PegTableAdapter PegTableAdapter { get; set; }
        public PegJobResultTableAdapter PegJobResultTableAdapter { get; set; }
        public PointJobTableAdapter PointJobTableAdapter { get; set; }
        public PegGroupTableAdapter PegGroupTableAdapter { get; set; }
        public PegTypeTableAdapter PegTypeTableAdapter { get; set; }
        public WorkplaceTableAdapter WorkplaceTableAdapter { get; set; }
        public SettingsTableAdapter SettingsTableAdapter { get; set; }
        public TemplateTableAdapter TemplateTableAdapter { get; set; }

        public int UpdateAll(MineModellerData data)
        {
            var adapters = new List<TableAdapter> { WorkplaceTableAdapter, PegGroupTableAdapter, PegTypeTableAdapter, SettingsTableAdapter, TemplateTableAdapter,
                PegJobTableAdapter, PointJobTableAdapter, PegTableAdapter, PegJobResultTableAdapter };
            // An adapter left null is dropped, so its table is skipped rather than causing an
            // error.
            adapters.RemoveAll(a => a == null);
            // An unset UpdateOrder is InsertUpdateDelete, the enum's first value. Example: with
            // two adapters set, there are two state passes of two calls, then two delete calls,
            // six in all.
            var states = UpdateOrder == UpdateOrderOption.InsertUpdateDelete
                ? new[] { DataViewRowState.Added, DataViewRowState.ModifiedCurrent }
                : new[] { DataViewRowState.ModifiedCurrent, DataViewRowState.Added };
            int count = 0;
            foreach (var state in states)
                foreach (var a in adapters) count += a.Update(data, Connection, state);
            // Iterating backwards reverses the list order, so deletes reach the later tables
            // before the earlier ones.
            for (int i = adapters.Count - 1; i >= 0; i--) count += adapters[i].Update(data, Connection, DataViewRowState.Deleted);
            return count;
        }
    }
}
