/*
 * Abstract base for values of a given kind that subclasses read, write and compare with other
 * typed values; ElementType is a settable Type with no checks.
 */
using System;

internal abstract class TypedValue : ObjectNode2
{
    private Type _elementType;

    public abstract object ReadValue();

    public abstract void WriteValue(object value);

    public abstract bool Matches(TypedValue other);

    public TypedValue(int kind)
        : base(kind)
    {
    }

    public Type ElementType
    {
        get { return _elementType; }
        set { _elementType = value; }
    }
}
