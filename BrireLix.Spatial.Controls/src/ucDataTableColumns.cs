/*
 * The column list of a new, empty layer (NullLayerLoaderUICtl and LayerCommandEditor): one row per
 * column with its name, .NET type and auto-increment settings. DataColumns hands out fresh
 * DataColumns built from the rows and takes a set of columns to show. Rows can be added, changed
 * and removed only while AllowEdits is set; every change raises Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class ucDataTableColumns : UserControl
    {
        /// <summary>One column as shown and edited.</summary>
        public class ColumnRow
        {
            public string Name { get; set; } = "Column";
            public string Type { get; set; } = typeof(string).FullName;
            public bool AutoIncrement { get; set; }
            public long Seed { get; set; }
            public long Step { get; set; } = 1;
        }

        private readonly BindingList<ColumnRow> rows = new BindingList<ColumnRow>();
        private readonly DataGridView grid = new DataGridView();

        public ucDataTableColumns()
        {
            grid.Dock = DockStyle.Fill;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.DataSource = rows;
            Controls.Add(grid);
            rows.ListChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
            AllowEdits = false;
        }

        public event EventHandler Changed;

        public bool AllowEdits
        {
            get { return !grid.ReadOnly; }
            set
            {
                grid.ReadOnly = !value;
                grid.AllowUserToAddRows = value;
                grid.AllowUserToDeleteRows = value;
            }
        }

        public int ColumnCount => rows.Count;

        /// <summary>
        /// The columns as new DataColumns; a row whose type name no loaded assembly resolves throws.
        /// </summary>
        public IEnumerable<DataColumn> DataColumns
        {
            get
            {
                return rows.Select(r =>
                {
                    var type = System.Type.GetType(r.Type, false, true) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(r.Type, false, true)).FirstOrDefault(t => t != null);
                    if (type == null)
                        throw new ArgumentException("Unknown column type " + r.Type);
                    return new DataColumn(r.Name, type) { AutoIncrement = r.AutoIncrement, AutoIncrementSeed = r.Seed, AutoIncrementStep = r.Step };
                }).ToArray();
            }
            set
            {
                rows.RaiseListChangedEvents = false;
                rows.Clear();
                foreach (var c in value ?? Enumerable.Empty<DataColumn>())
                    rows.Add(new ColumnRow { Name = c.ColumnName, Type = c.DataType.FullName, AutoIncrement = c.AutoIncrement, Seed = c.AutoIncrementSeed, Step = c.AutoIncrementStep });
                rows.RaiseListChangedEvents = true;
                rows.ResetBindings();
            }
        }
    }
}
