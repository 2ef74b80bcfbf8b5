using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// The nodes and links that Model.GetAllDependentItems lays out in the calculation list before
    /// a calculation: table and column filters, the row, external and column dependency tables of
    /// a column, and the rows a formula object expands. Each node runs its own script.
    /// </summary>
    public class DependencyNode : IDependencyItem
    {
        private readonly List<IDependencyItem> _dependedOn = new List<IDependencyItem>();
        private Exception _exception;

        public DependencyNode(string name, IDependencyItem parentItem)
        {
            Name = name;
            ParentItem = parentItem;
        }

        public int Index { get; set; }
        public int NewIndex { get; set; }
        public bool Changed { get; set; }
        public string Name { get; }
        public string FullParentName => ParentItem == null ? string.Empty : ParentItem.FullParentName + "." + ParentItem.Name;
        public Script Script { get; set; } = new Script();
        public IDependencyItem ParentItem { get; }
        public bool ReadOnly { get; set; }
        public string Source { get; set; } = string.Empty;
        public Exception CalculationException => _exception;

        /// <summary>The table the node belongs to.</summary>
        public Table Parent { get; set; }

        /// <summary>The items this node reads, as added by AddDependent.</summary>
        public IEnumerable<IDependencyItem> ItemsDependedOn => _dependedOn;

        public void AddDependent(IDependencyItem item)
        {
            if (item != null && item != this && !_dependedOn.Contains(item))
                _dependedOn.Add(item);
        }

        public void Calculate()
        {
            try
            {
                _exception = null;
                Script.Calculate();
            }
            catch (Exception exc)
            {
                _exception = exc;
            }
        }

        public override string ToString() => FullParentName + "." + Name;
    }

    /// <summary>A row that a formula object expands, with the columns its expression reads.</summary>
    public class ExpandDependentRow : DependencyNode
    {
        private readonly List<Column> _columns = new List<Column>();
        private readonly List<Column> _externalColumns = new List<Column>();

        public ExpandDependentRow(string name, IDependencyItem parentItem, string expression = null) : base(name, parentItem)
        {
            Expression = expression;
            Script.Code = expression ?? string.Empty;
        }

        public string Expression { get; }

        public void AddDependentColumn(Column column) { _columns.Add(column); AddDependent(column); }

        public void AddExternalDependentColumn(Column column) { _externalColumns.Add(column); AddDependent(column); }

        /// <summary>How many of the items read are not columns of the row's own table.</summary>
        public int NonTableDependents => _externalColumns.Count;
    }

    /// <summary>A result computed before the object that uses it (a table's filter before its object).</summary>
    public class PreResult : DependencyNode
    {
        public PreResult(string name, IDependencyItem parentItem) : base(name, parentItem) { }
    }

    /// <summary>A variable set from a script (Model.SetScriptVariable).</summary>
    public class ScriptVariable : DependencyNode
    {
        public ScriptVariable(string name, IDependencyItem parentItem) : base(name, parentItem) { }
    }

    /// <summary>
    /// The expanded form of a column's formula: the rows it expands and the objects it combines.
    /// </summary>
    public class FormulaObject
    {
        public List<ExpandDependentRow> DependentRows { get; } = new List<ExpandDependentRow>();

        public List<QubeXLObject> ObjectsCombined { get; } = new List<QubeXLObject>();

        public void ClearDependencies()
        {
            foreach (var row in DependentRows)
                row.Script.MarkNeedsCompile();
        }

        /// <summary>Calculates the arguments in order; the values they give are collected.</summary>
        public void Evaluate(List<IDependencyItem> arguments, List<decimal> values)
        {
            foreach (var argument in arguments)
            {
                argument.Calculate();
                if (argument.Script?.ExeContext != null && decimal.TryParse(Convert.ToString(argument.Script.ExeContext.GetThreadContext().Calculate()), out var value))
                    values.Add(value);
            }
        }
    }

    /// <summary>An object whose tables are all parameter tables.</summary>
    public class ParameterSet : QubeXLObject
    {
        public ParameterSet(string name) : base(name) { }

        public IEnumerable<Table> AllColumnTables => Tables.Cast<Table>();
    }

    /// <summary>
    /// The items a model object, table or column reads, as GetAllDependentItems links them.
    /// </summary>
    public static class DependencyLinks
    {
        private static readonly ConditionalWeakTable<IDependencyItem, List<IDependencyItem>> Links =
            new ConditionalWeakTable<IDependencyItem, List<IDependencyItem>>();

        public static void AddDependent(this IDependencyItem item, IDependencyItem dependent)
        {
            if (item is DependencyNode node)
            {
                node.AddDependent(dependent);
                return;
            }
            var list = Links.GetOrCreateValue(item);
            if (dependent != null && dependent != item && !list.Contains(dependent))
                list.Add(dependent);
        }

        public static IEnumerable<IDependencyItem> DependedOn(this IDependencyItem item) =>
            Links.TryGetValue(item, out var list) ? list : Enumerable.Empty<IDependencyItem>();
    }

    public partial class Model
    {
        /// <summary>
        /// Gives <paramref name="item"/> the next index of the calculation list (when
        /// <paramref name="assign"/>), returns the counter after it and puts the index in <paramref name="index"/>.
        /// </summary>
        private int out_GetIndex(int counter, out int index, IDependencyItem item, bool assign = true)
        {
            index = counter;
            if (assign)
                item.Index = counter;
            return counter + 1;
        }
    }
}
