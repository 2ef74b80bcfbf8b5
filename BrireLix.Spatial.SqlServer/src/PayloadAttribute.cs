/*
 * Attribute carrying a byte payload, allowed once per target on many target kinds and not
 * inherited; the single-byte constructor wraps its byte in a one-element array.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[Marker]
internal sealed class PayloadAttribute : Attribute
{
    public readonly byte[] Payload;

    public PayloadAttribute(byte value)
    {
        Payload = new byte[] { value };
    }

    public PayloadAttribute(byte[] value)
    {
        Payload = value;
    }
}
