/*
 * Wraps a UIntPtr as a serialized value of kind 20 and can clone itself or take its value from
 * other serialized kinds, always carrying the source's tag along.
 */
using System;

internal sealed class NativeIntValue : SerializedValue
{
    private UIntPtr _value;

    public NativeIntValue()
        : base(20)
    {
    }

    public UIntPtr NativeValue
    {
        get { return _value; }
        set { _value = value; }
    }

    public override SerializedValue Clone()
    {
        NativeIntValue clone = new NativeIntValue();
        clone.NativeValue = _value;
        clone.SetTag(GetTag());
        return clone;
    }

    public override object Value
    {
        get { return NativeValue; }
        // The setter unboxes, so only a boxed UIntPtr is accepted; any other boxed type throws
        // InvalidCastException.
        set { NativeValue = (UIntPtr)value; }
    }

    public override SerializedValue AssignFrom(SerializedValue other)
    {
        // The tag is copied before the kind switch, so an unsupported kind still overwrites the
        // tag before ArgumentOutOfRangeException is thrown, while the held value stays unchanged.
        SetTag(other.GetTag());
        switch (other.GetKind())
        {
            case 20:
                NativeValue = ((NativeIntValue)other).NativeValue;
                break;
            case 12:
                NativeValue = (UIntPtr)(uint)((Int16Value)other).GetValue();
                break;
            case 1:
                NativeValue = (UIntPtr)(ulong)((Int32Value)other).GetValue();
                break;
            case 16:
                NativeValue = (UIntPtr)(uint)((SingleNode)other).GetValue();
                break;
            case 3:
                NativeValue = (UIntPtr)((UIntValue)other).Value;
                break;
            case 13:
                NativeValue = (UIntPtr)(ulong)((Int64Value)other).GetValue();
                break;
            case 14:
                NativeValue = (UIntPtr)((UInt64Node)other).GetValue();
                break;
            case 7:
                NativeValue = (UIntPtr)(ulong)((BoolValue)other).GetValue();
                break;
            case 22:
                NativeValue = (UIntPtr)(ulong)((SingleValue)other).Value;
                break;
            case 19:
                // Convert.ToUInt64 rounds half to even and throws OverflowException for negative
                // or too large values; 2.5m gives 2 and 3.5m gives 4.
                NativeValue = new UIntPtr(Convert.ToUInt64(((DecimalValue)other).GetValue()));
                break;
            case 8:
                NativeValue = (UIntPtr)(ulong)((CharValue)other).GetValue();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
