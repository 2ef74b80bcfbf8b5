/*
 * Lets the component model convert SPoint3D values to and from strings. Strings are parsed by
 * SPoint3D.Parse after being wrapped in a SqlString, and output uses SPoint3D.ToString. Other
 * types are handed to the ExpandableObjectConverter base.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Globalization;
using BrireLix.Spatial;

internal sealed class Point3DConverter : ExpandableObjectConverter
{
	public Point3DConverter()
	{
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
	}

	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		if (value.GetType() == typeof(string))
		{
			return SPoint3D.Parse((SqlString)value.ToString());
		}
		return base.ConvertFrom(context, culture, value);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == typeof(string))
		{
			// A null value is shown as an empty string.
			if (value == null)
			{
				return "";
			}
			// A string asked for as a string is parsed and formatted again, so the text comes back
			// in SPoint3D's own format.
			if (value is string)
			{
				return SPoint3D.Parse(new SqlString(value.ToString())).ToString();
			}
			return ((SPoint3D)value).ToString();
		}
		else
		{
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
