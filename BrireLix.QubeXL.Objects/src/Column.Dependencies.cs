using System.Collections.Generic;
using System.Linq;

namespace BrireLix.QubeXL.Objects
{
    public partial class Column
    {
        private DependencyNode _filter;
        private DependencyNode _externalDependencyTable;
        private DependencyNode _columnDependencyTable;
        private DependencyNode _rowDependencyTable;

        /// <summary>The column's formula: the code of its script.</summary>
        public string Formula => Script.Code;

        /// <summary>The formulae of the column's table.</summary>
        public IEnumerable<Formula> Formulae => _parentTable?.Formulae ?? Enumerable.Empty<Formula>();

        /// <summary>Compiles the column's script before the calculation list is laid out.</summary>
        public void Prepare()
        {
            if (!Script.Compiled && !string.IsNullOrWhiteSpace(Script.Code))
                Script.Compile();
        }

        /// <summary>The column's row filter, calculated before the column.</summary>
        public DependencyNode Filter => _filter ??= new DependencyNode("Filter", this);

        /// <summary>The filters that the column's formula object evaluates.</summary>
        public IDependencyItem[] DependentScripts { get; set; } = new IDependencyItem[0];

        /// <summary>The rows of the column's own table that its formula reads.</summary>
        public DependencyNode RowDependencyTable => _rowDependencyTable ??= new DependencyNode("RowDependencies", this) { Parent = _parentTable };

        /// <summary>The columns of other tables that its formula reads.</summary>
        public DependencyNode ExternalDependencyTable => _externalDependencyTable ??= new DependencyNode("ExternalDependencies", this);

        /// <summary>The columns of its own table that its formula reads.</summary>
        public DependencyNode ColumnDependencyTable => _columnDependencyTable ??= new DependencyNode("ColumnDependencies", this);

        /// <summary>The expanded formula, while the calculation list is laid out.</summary>
        public FormulaObject FormulaObject { get; set; }

        public string FormulaObjectCode { get; set; }
    }

    public partial class Table
    {
        private DependencyNode _filter;
        private DependencyNode _rowDependencyTable;

        /// <summary>The table's row filter, calculated before the table.</summary>
        public DependencyNode Filter => _filter ??= new DependencyNode("Filter", this) { Parent = this };

        public DependencyNode RowDependencyTable => _rowDependencyTable ??= new DependencyNode("RowDependencies", this) { Parent = this };
    }

    public partial class QubeXLObject
    {
        /// <summary>The object's descendants, depth first.</summary>
        public IEnumerable<QubeXLObject> AllChildren
        {
            get
            {
                foreach (QubeXLObject child in Children)
                {
                    yield return child;
                    foreach (var grandChild in child.AllChildren)
                        yield return grandChild;
                }
            }
        }
    }

    public partial class Row
    {
        public Row(Table table, int index) : this(table, index, null) { }

        /// <summary>The row's value in the named column.</summary>
        public object GetValue(string columnName) => Item[columnName];
    }

    public partial class Script
    {
        /// <summary>Runs the script on this thread's context.</summary>
        public object Calculate() => ExeContext.GetThreadContext().Calculate();

        public partial class Context
        {
            private readonly List<IDependencyItem> _itemsDependedOn = new List<IDependencyItem>();

            /// <summary>The items the script read while it ran; none are recorded by the engine here.</summary>
            public IEnumerable<IDependencyItem> ItemsDependedOn => _itemsDependedOn;

            /// <summary>Takes the next item read (null when all are taken).</summary>
            public IDependencyItem GetNextItem()
            {
                if (_itemsDependedOn.Count == 0)
                    return null;
                var item = _itemsDependedOn[0];
                _itemsDependedOn.RemoveAt(0);
                return item;
            }

            /// <summary>Takes the next column read, after <paramref name="after"/> when given.</summary>
            public Column GetNextColumn(Column after)
            {
                var column = _itemsDependedOn.OfType<Column>().SkipWhile(c => after != null && c != after).Skip(after == null ? 0 : 1).FirstOrDefault();
                if (column != null)
                    _itemsDependedOn.Remove(column);
                return column;
            }
        }
    }
}
