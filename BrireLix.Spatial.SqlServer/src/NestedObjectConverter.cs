/*
 * Type converter that adds nothing to ExpandableObjectConverter: each override passes its
 * arguments to the base and returns its result unchanged, so conversions and the expandable
 * property listing behave exactly as in the base class.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.Globalization;
sealed class NestedObjectConverter:ExpandableObjectConverter{
public NestedObjectConverter()
:base()
{
}

/// <summary>
/// Because these overrides only forward, removing them would not change what the converter accepts
/// or returns.
/// </summary>
public override bool CanConvertFrom(global::System.ComponentModel.ITypeDescriptorContext context,global::System.Type sourceType)
{
return base.CanConvertFrom(context,sourceType);
}
public override bool CanConvertTo(global::System.ComponentModel.ITypeDescriptorContext context,global::System.Type destinationType)
{
return base.CanConvertTo(context,destinationType);
}
public override global::System.Object ConvertFrom(global::System.ComponentModel.ITypeDescriptorContext context,global::System.Globalization.CultureInfo culture,global::System.Object value)
{
return base.ConvertFrom(context,culture,value);
}
public override global::System.Object ConvertTo(global::System.ComponentModel.ITypeDescriptorContext context,global::System.Globalization.CultureInfo culture,global::System.Object value,global::System.Type destinationType)
{
return base.ConvertTo(context,culture,value,destinationType);
}
}
