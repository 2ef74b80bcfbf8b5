/*
 * Expandable object converter whose four conversion overrides return the ExpandableObjectConverter
 * result unchanged, so conversion support and output match the base type exactly.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal sealed class DelegatingExpandableConverter : ExpandableObjectConverter
{
    public DelegatingExpandableConverter()
    {
    }

    /// <summary>
    /// Each override forwards all arguments to the base, so any context, culture or value the base
    /// rejects is rejected here the same way.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,
        object value)
    {
        return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
        Type destinationType)
    {
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
