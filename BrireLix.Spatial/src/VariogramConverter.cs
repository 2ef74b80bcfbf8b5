/*
 * Converts Variogram to and from strings and byte arrays for the component model. Input uses
 * Variogram's explicit conversions from string or byte[]. Output uses ToString for strings and
 * AsBinary for byte arrays, and other target types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BrireLix.Spatial;

internal sealed class VariogramConverter : ExpandableObjectConverter
{
	public VariogramConverter()
	{
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		// Null input stays null here, whereas GeometryConverter builds a new Geometry.
		if (value == null)
		{
			return null;
		}
		if (value.GetType() == typeof(string))
		{
			return (Variogram)(value as string);
		}
		if (value.GetType() == typeof(byte[]))
		{
			return (Variogram)(value as byte[]);
		}
		// An input of any other type also returns null instead of reaching the base converter.
		return null;
	}

	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		return destinationType == typeof(string) || destinationType == typeof(byte[]) || base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == typeof(string))
		{
			// On output, null gives an empty string for text and a null array for bytes.
			if (value == null)
			{
				return "";
			}
			return ((Variogram)value).ToString();
		}
		else
		{
			if (destinationType == typeof(byte[]))
			{
				if (value == null)
				{
					return null;
				}
				return ((Variogram)value).AsBinary();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
