using System;
using System.IO;

namespace BrireLix.QubeXL.Objects;


/// <summary>
/// Generic Value Formula, that is using input parameters by piping their value to the formula.
/// </summary>
public partial class Formula : INamed, IDependencyItem, IDocumentable, IBinarySerialize
{
    /// <summary>
    /// Calculation Script.
    /// </summary>
    private readonly Script _calculationScript = new();

    /// <summary>
    /// If the formula is readonly.
    /// </summary>
    private bool readonly_;

    /// <summary>
    /// Returns a calculation exception in the last calculation did result in an exception, otherwise it returns <see langword="null"/>..
    /// </summary>
    public Exception? CalculationException { get; private set; }

    /// <summary>
    /// Calculation Script.
    /// </summary>
    public Script Script => _calculationScript;

    /// <summary>
    /// Raw result value.
    /// </summary>
    private object? value;

    /// <summary>
    /// Formula Value.
    /// </summary>
    public object? Value
    {
        get
        {
            // Register dependency
            if (Model.TheCalculationContext == null)
                Model.TheCalculationContext = new CalculationContext(Parent.Parent.Model);

            // The dependency is recorded before calculating, so it is registered on every read,
            // cached or not.
            Model.TheCalculationContext.AddDependencyToCurrent(this);

            // A cached result is returned without recalculating; any other state runs Calculate,
            // which may throw on a circular dependency.
            if (_calculationScript.CalculationState != Script.CalculationStateEnum.Calculated)
                Calculate();

            return value;
        }
    }

    /// <summary>
    /// Returns if the formula is tagged as readonly, so it should not be calculated in an edit form.
    /// </summary>
    public bool ReadOnly
    {
        get { return readonly_; }
        set { readonly_ = value; }
    }

    /// <summary>
    /// Parent of the parameter/
    /// </summary>
    private Table parent;

    /// <summary>
    /// Parent Table. This is the table the parameter is defined in.
    /// </summary>
    /// <value>The parent.</value>
    public Table Parent => parent;

    /// <summary>
    /// Parameterized Formula.
    /// </summary>
    /// <param name="parent">Parent table.</param>
    public Formula(Table parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Sets the parent table of the formula.
    /// </summary>
    /// <param name="parent">Parent table.</param>
    internal void SetParent(Table parent)
    {
        this.parent = parent;
    }

    // < INamed
    /// <summary>
    /// Name of the the expression.
    /// </summary>
    public string Name
    {
        // The name is held by the script, so renaming the formula renames the script and raises
        // the script's NameChanged event.
        get => ((INamed)_calculationScript).Name;
        set => _calculationScript.Name = value;
    }

    /// <summary>
    /// Event that is triggered when the name changes.
    /// </summary>
    public event NameChangedDelegate NameChanged
    {
        add => ((INamed)_calculationScript).NameChanged += value;

        remove => ((INamed)_calculationScript).NameChanged -= value;
    }
    //End INamed ->

    // <Documentation RTF

    private string documentationRtf = string.Empty;

    private string source = string.Empty;

    /// <summary>
    /// Calculate the result of the formula.
    /// </summary>
    public void Calculate()
    {
        // The lock is taken on the script and is re-entrant on the same thread, so a
        // self-reference reaches the Calculating check instead of blocking.
        lock (_calculationScript)
        {
            if (_calculationScript.CalculationState == Script.CalculationStateEnum.Calculated)
            {
                return;
            }

            // Reaching Calculating again inside the same lock means this formula's evaluation read
            // its own Value, directly or through other formulas; the state is only Calculating
            // while its own script runs.
            if (_calculationScript.CalculationState == Script.CalculationStateEnum.Calculating)
            {
                CalculationException = new Exception("Circular Dependency! while executing formula '" + _calculationScript.Name + "' in '" + (Parent?.Name ?? "Null"));

                // Throwing here, unlike the catch below, unwinds into the outer formula's
                // Calculate, which stores the exception and leaves that formula NotCalculated, so
                // every formula on the loop records the failure.
                throw CalculationException;
            }

            try
            {
                // The same timing key is used to start here and end in finally, so the two must
                // stay identical.
                Parent?.Parent.Model.StartTiming(FullParentName + "::" + Name + ":calculation");
                this.CalculationException = null;

                _calculationScript.CalculationState = Script.CalculationStateEnum.Calculating;

                // Pushing this formula before running the script makes each Value read during the
                // run register as a dependency of this formula.
                Model.TheCalculationContext.PushCurrentDependencyObject(this);
                _calculationScript.ExeContext.Rows = Parent?.Rows;
                _calculationScript.ExeContext.ThisTable = Parent;

                // The script reads Rows and ThisTable from its execution context, so both are set
                // just before this call; with no parent both become null.
                value = _calculationScript.ExeContext.GetThreadContext().Calculate();

                // Changed is only set here and never cleared by this class.
                Changed = true;
                _calculationScript.CalculationState = Script.CalculationStateEnum.Calculated;
            }
            catch (Exception e)
            {
                CalculationException = e;
                // On failure the state returns to NotCalculated, so the next read of Value runs
                // the script again; value keeps whatever the last good run or load left in it.
                _calculationScript.CalculationState = Script.CalculationStateEnum.NotCalculated;
            }
            finally
            {
                // The pop sits in finally so the dependency stack stays balanced on every path
                // into the try, success or failure alike.
                Model.TheCalculationContext.PopCurrentDependencyObject();
                Parent?.Parent.Model.EndTiming(FullParentName + "::" + Name + ":calculation");
            }
        }
    }

    /// <summary>Gets the full name of the parent table.</summary>
    /// <returns>The name.</returns>
    public string FullParentName => Parent.FullName();

    /// <summary>
    /// Convert the formula to a string representation.
    /// </summary>
    /// <returns>String representation.</returns>
    public override string ToString()
    {
        return FullParentName + "::" + Name + " '" + _calculationScript.Code + "'";
    }

// <Serialization

    /// <summary>
    /// Read the contents of the parameter from the <see cref="BinaryReader"/>.
    /// </summary>
    /// <param name="r">Binary Reader stream.</param>
    public void Read(BinaryReader r)
    {
        // Fields are read in write order and each one is gated by the version of the stream being
        // read, so older files that lack a field leave it at its current value.
        if (parent.Parent.Model.ReadVersion >= 8)
            Index = r.ReadInt32();

        if (parent.Parent.Model.ReadVersion >= 10)
            ReadOnly = r.ReadBoolean();

        this.Script.Read(r);
        DocumentationRtf = r.ReadString();

        if (parent.Parent.Model.ReadVersion >= 22)
        {
            // Reading a stored value does not set the script to Calculated, so the loaded value is
            // only returned until the first read that recalculates.
            value = BinaryCompliantType.Read(r);
        }

        if (parent.Parent.Model.ReadVersion >= 24)
        {
            Source = r.ReadString();
        }
    }

    /// <summary>
    /// Write the contents of the parameters to the <see cref="BinaryWriter"/>
    /// </summary>
    /// <param name="w">Binary Writer.</param>
    public void Write(BinaryWriter w)
    {
        // Write always emits every field in the newest layout; the order must match Read.
        w.Write(Index);
        w.Write(ReadOnly);
        this.Script.Write(w);
        w.Write(DocumentationRtf);
        // The value is written through the handler table, so it must be null or one of the listed
        // primitive types.
        BinaryCompliantType.Write(value, w);
        w.Write(Source);
    }

    ///<summary>
    ///Index of the formula used in indexing them.
    ///</summary>
    public int Index { get; set; }

    ///<summary>
    ///Index of the formula used in indexing them.
    ///</summary>
    public int NewIndex { get; set; }

    public bool Changed { get; set; }

    /// <summary>
    /// Documentation RTF.
    /// </summary>
    public string DocumentationRtf
    {
        get => documentationRtf;
        set => documentationRtf = value;
    }

    public bool DocumentationReadOnly => false;

// <IDependencyItem
    public IDependencyItem ParentItem => parent;

    public string Source
    {
        get => source;
        set => source = value;
    }

    /// <summary>
    /// Binary serialization of the supported primitive value types.
    /// </summary>
    private sealed partial class BinaryCompliantType
    {
        /// <summary>
        /// Supported types with their writer and reader.
        /// </summary>
        private static TypeHandler[] handlers =
        {
            new TypeHandler { Type = null, Writer = (o, w) => { }, Reader = r => null },
            new TypeHandler { Type = typeof(int), Writer = (o, w) => w.Write((int)o), Reader = r => r.ReadInt32() },
            new TypeHandler { Type = typeof(uint), Writer = (o, w) => w.Write((uint)o), Reader = r => r.ReadUInt32() },
            new TypeHandler { Type = typeof(short), Writer = (o, w) => w.Write((short)o), Reader = r => r.ReadInt16() },
            new TypeHandler { Type = typeof(ushort), Writer = (o, w) => w.Write((ushort)o), Reader = r => r.ReadUInt16() },
            new TypeHandler { Type = typeof(long), Writer = (o, w) => w.Write((long)o), Reader = r => r.ReadInt64() },
            new TypeHandler { Type = typeof(ulong), Writer = (o, w) => w.Write((ulong)o), Reader = r => r.ReadUInt64() },
            new TypeHandler { Type = typeof(byte), Writer = (o, w) => w.Write((byte)o), Reader = r => r.ReadByte() },
            new TypeHandler { Type = typeof(sbyte), Writer = (o, w) => w.Write((sbyte)o), Reader = r => r.ReadSByte() },
            new TypeHandler { Type = typeof(string), Writer = (o, w) => w.Write((string)o), Reader = r => r.ReadString() },
            new TypeHandler { Type = typeof(DateTime), Writer = (o, w) => w.Write(((DateTime)o).ToBinary()), Reader = r => DateTime.FromBinary(r.ReadInt64()) },
            new TypeHandler { Type = typeof(TimeSpan), Writer = (o, w) => w.Write(((TimeSpan)o).Ticks), Reader = r => new TimeSpan(r.ReadInt64()) },
            new TypeHandler { Type = typeof(double), Writer = (o, w) => w.Write((double)o), Reader = r => r.ReadDouble() },
            new TypeHandler { Type = typeof(float), Writer = (o, w) => w.Write((float)o), Reader = r => r.ReadSingle() },
            new TypeHandler { Type = typeof(decimal), Writer = (o, w) => w.Write((decimal)o), Reader = r => r.ReadDecimal() },
        };

        /// <summary>
        /// Writer and reader of a single type.
        /// </summary>
        internal sealed class TypeHandler
        {
            public Type? Type { get; set; }

            public Action<object, BinaryWriter> Writer { get; set; } = null!;

            public Func<BinaryReader, object?> Reader { get; set; } = null!;
        }
    }

    //End<Formula
}
