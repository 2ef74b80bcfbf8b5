/*
 * Declares two type converters whose every override passes straight to ExpandableObjectConverter,
 * so both behave like that base class. A property grid shows the object's properties as expandable
 * children, and conversions follow the base TypeConverter rules.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal sealed class ExpandableConverter : ExpandableObjectConverter
{
    public ExpandableConverter()
    {
    }

    /// <summary>
    /// Each override only forwards its arguments, so any change in behavior has to be written into
    /// these bodies.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

/// <summary>
/// Uses the same forwarding pattern as the converter above, giving a second, separately named type
/// with the same behavior.
/// </summary>
internal sealed class ExpandableConverterBase : ExpandableObjectConverter
{
    public ExpandableConverterBase()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
