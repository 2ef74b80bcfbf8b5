/*
 * Declares the abstract node base: an integer id fixed at construction, plus abstract get, set,
 * merge and clone operations.
 */
using System;

internal abstract partial class ValueNode
{
    private readonly int decoratorId;
    private System.Type type;

    protected ValueNode(int decoratorId)
    {
        this.decoratorId = decoratorId;
    }

    public abstract object GetValue();

    public abstract void SetValue(object value);

    public abstract ValueNode Merge(ValueNode other);

    public abstract ValueNode Clone();
}
