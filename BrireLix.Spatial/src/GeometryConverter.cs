/*
 * Converts Geometry to and from strings and byte arrays for the component model. Input uses
 * Geometry's explicit conversions from string or byte[], and output uses ToString or
 * AsBinaryWithSRID. Other target types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BrireLix.Spatial;

internal sealed class GeometryConverter : ExpandableObjectConverter
{
	public GeometryConverter()
	{
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		// A null input becomes a new Geometry, not null.
		if (value == null)
		{
			return new Geometry();
		}
		if (value.GetType() == typeof(string))
		{
			return (Geometry)(value as string);
		}
		// byte[] input is handled here even though CanConvertFrom reports only string.
		if (value.GetType() == typeof(byte[]))
		{
			return (Geometry)(value as byte[]);
		}
		// An input of any other type returns null instead of reaching the base converter.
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
			if (value == null)
			{
				return "";
			}
			return ((Geometry)value).ToString();
		}
		else
		{
			if (destinationType == typeof(byte[]))
			{
				// A null value gives a null array, while the string path above gives an empty
				// string.
				if (value == null)
				{
					return null;
				}
				return ((Geometry)value).AsBinaryWithSRID();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
