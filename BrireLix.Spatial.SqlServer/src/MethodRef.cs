/*
 * Wraps a reflected MethodBase as serialized value type 21, exposing it through typed accessors
 * and the untyped Content pair. AssignFrom and Clone copy the reference, so copies share one
 * MethodBase object.
 */
using System;
using System.Reflection;
sealed class MethodRef:SerializedValue{
System.Reflection.MethodBase _value;
public MethodRef(): base(21)        
{
}

public System.Reflection.MethodBase Method()
{
return this._value;
}

public void Method(System.Reflection.MethodBase value)
{
this._value=value;
}                
public IntPtr FunctionPointer()
{
MethodBase mr=this.Method();
// Throws NullReferenceException when no method has been set.
return mr.MethodHandle.GetFunctionPointer();}
#pragma warning disable CA1200
[global::System.Runtime.CompilerServices.SpecialName]
public override object Content()
#pragma warning restore CA1200
{
return this.Method();
}
#pragma warning disable CA1200
[global::System.Runtime.CompilerServices.SpecialName]
public override void Content(object _x)
#pragma warning restore CA1200
{
this.Method((System.Reflection.MethodBase)_x);
}
public override SerializedValue AssignFrom(SerializedValue fromVariant)
{
// The system type is copied before the switch, so it changes even when an unsupported source then
// throws.
this.VariantType(fromVariant.GetSystemType());
switch(fromVariant.VariantType())
{
case 21: 
#pragma warning disable CA1416
Method(((MethodRef)(object)fromVariant).Method());
#pragma warning restore CA1416
 break;
default:
throw new ArgumentOutOfRangeException();
}
return this;
}
public override SerializedValue Clone()
{
MethodRef newClone=new MethodRef();
newClone.Method(this._value);
newClone.VariantType(this.GetSystemType());
return newClone;}
}
