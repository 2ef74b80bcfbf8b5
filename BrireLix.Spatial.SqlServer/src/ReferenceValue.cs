/*
 * Holds another SerializedValue as value type 2. AssignFrom accepts only another type-2 value and
 * throws ArgumentOutOfRangeException otherwise; Clone copies the payload reference, so the
 * original and the clone share one nested value rather than separate copies.
 */
using System;
using System.Reflection.Emit;
using Microsoft.SqlServer.Server;
sealed class ReferenceValue:ObjectNode2{
SerializedValue _value;
public ReferenceValue(): base(2)        
{
}

public SerializedValue Payload()
{
return this._value;
}

public void Payload(SerializedValue value)
{
this._value=value;
}                
public override SerializedValue AssignFrom(SerializedValue fromVariant)
{
this.VariantType(fromVariant.GetSystemType());
switch(fromVariant.VariantType())
{
case 2: 
#pragma warning disable CA1416
Payload(((ReferenceValue)(object)fromVariant).Payload());
#pragma warning restore CA1416
 break;
default:
throw new ArgumentOutOfRangeException();
}
return this;
}
public override SerializedValue Clone()
{
ReferenceValue newClone=new ReferenceValue();
newClone.Payload(this.Payload());
newClone.VariantType(this.GetSystemType());
return newClone;}
}
