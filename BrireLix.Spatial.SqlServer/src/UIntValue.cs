/*
 * Holds a UInt32 as serialized value type 3. Content narrows the common numeric types with plain
 * casts and sends anything else through Convert.ToUInt32; AssignFrom converts from the listed
 * value kinds by type code and throws ArgumentOutOfRangeException for others.
 */
using System;
sealed class UIntValue:SerializedValue{
System.UInt32 _value;
public UIntValue(): base(3)        
{
}

public System.UInt32 Value()
{
return this._value;
}

public void Value(System.UInt32 value)
{
this._value=value;
}                
#pragma warning disable CA1200
[global::System.Runtime.CompilerServices.SpecialName]
public override object Content()
#pragma warning restore CA1200
{
return this.Value();
}
#pragma warning disable CA1200
[global::System.Runtime.CompilerServices.SpecialName]
public override void Content(object _x)
#pragma warning restore CA1200
{
// In the default unchecked context these casts wrap rather than throw: Int32 -1 gives 4294967295
// and Int64 4294967301 gives 5, while floating values drop their fraction, so 3.9 gives 3. The
// final Convert.ToUInt32 instead throws OverflowException when the value is out of range and
// InvalidCastException for objects that are not convertible.
if(_x is System.Int16)Value((System.UInt32)((System.Int16)_x));
else if(_x is System.Int32)Value((System.UInt32)((System.Int32)_x));
else if(_x is System.Int64)Value((System.UInt32)((System.Int64)_x));
else if(_x is System.UInt64)Value((System.UInt32)((System.UInt64)_x));
else if(_x is System.Single)Value((System.UInt32)((System.Single)_x));
else if(_x is System.Double)Value((System.UInt32)((System.Double)_x));
else Value(System.Convert.ToUInt32(_x));
}
public override SerializedValue Clone()
{
UIntValue newClone=new UIntValue();
newClone.Value(this._value);
newClone.VariantType(this.GetSystemType());
return newClone;}
public override SerializedValue AssignFrom(SerializedValue fromVariant)
{
this.VariantType(fromVariant.GetSystemType());
switch(fromVariant.VariantType())
{
case 15: Value((UInt32)System.Convert.ToByte(((ByteValue)(object)fromVariant).GetByte())); break;
case 12: Value((UInt32)((Int16Value)(object)fromVariant).GetInt16()); break;
case 26: Value((UInt32)((Int16Node)(object)fromVariant).GetValue()); break;
case 1: Value((UInt32)((Int32Value)(object)fromVariant).GetChar()); break;
case 17: Value((UInt32)((SByteValue)(object)fromVariant).GetValue()); break;
case 16: Value((UInt32)((SingleNode)(object)fromVariant).GetUInt32()); break;
case 3:Value(((UIntValue)(object)fromVariant).Value());break;
case 13: Value((UInt32)((Int64Value)(object)fromVariant).GetValue()); break;
case 14: Value((UInt32)((UInt64Node)(object)fromVariant).GetValue()); break;
// Convert rounds decimals to the nearest integer with halves to even, so 2.5 gives 2 and 3.5 gives
// 4, and negatives throw.
case 19: Value(System.Convert.ToUInt32(((DecimalValue)(object)fromVariant).GetDecimal())); break;
case 7:Value(System.Convert.ToUInt32(((BoolValue)(object)fromVariant).GetUInt64()));break;
// Goes through Int32 first and then reinterprets, so an IntPtr holding -1 becomes 4294967295.
case 0: Value((UInt32)(Int32)(IntPtr)((IntPtrValue)(object)fromVariant).GetIntPtr()); break;
case 20: Value((UInt32)(UIntPtr)((NativeIntValue)(object)fromVariant).NativeValue()); break;
case 22: Value((UInt32)((SingleValue)(object)fromVariant).Value()); break;
case 8: Value((UInt32)((CharValue)(object)fromVariant).GetSByte()); break;
default:
throw new ArgumentOutOfRangeException();
}
return this;
}}
