/*
 * Holds a named setting as a string and converts it on demand to a boolean, integer, number or
 * choice according to its type, with Validate checking the required, range and choice constraints.
 * The typed setters write back into the same string, so StringValue is the single stored value.
 * When the parameter belongs to a ParameterSet, renaming keeps that set's name-keyed Items index
 * consistent, and Clone copies everything except that membership.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Represents a named parameter whose value is held as a string.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Parameter
	{
		/// <summary>
		/// Owning set, or null; while set, Name changes are mirrored in its Items index.
		/// </summary>
		internal ParameterSet parameterSet;
		private string name;
		private string stringValue;
		private ParameterType type;
		private double? minimum;
		private double? maximum;
		private bool required;
		private List<string> choices = new List<string>();

		public Parameter()
		{
		}

		public Parameter(string name, string value)
		{
			this.name = name;
			this.stringValue = value;
		}

		/// <summary>
		/// Get or set the name; renaming keeps the owning set's index up to date.
		/// </summary>
		public string Name
		{
			get { return name; }
			set
			{
				if (parameterSet != null)
				{
					// The old key is removed first so that renaming to the current name does not
					// count as a clash.
					parameterSet.Items.Remove(name);

					if (parameterSet.Items.ContainsKey(value))
					{
						// On a clash the parameter is re-added under its old name before throwing,
						// which leaves the set unchanged.
						parameterSet.Items.Add(name, this);
						throw new SpatialVUException("Parameter already exists in the collection");
					}

					name = value;
					parameterSet.Items.Add(name, this);
					return;
				}

				name = value;
			}
		}

		public string StringValue
		{
			get { return stringValue; }
			set { stringValue = value; }
		}

		public ParameterType Type
		{
			get { return type; }
			set { type = value; }
		}

		public string TypeName
		{
			get { return type.ToString(); }
			// An unrecognised name makes TryParse store the enum's default value.
			set { Enum.TryParse<ParameterType>(value, out type); }
		}

		public double? Minimum
		{
			get { return minimum; }
			set { minimum = value; }
		}

		public double? Maximum
		{
			get { return maximum; }
			set { maximum = value; }
		}

		public bool Required
		{
			get { return required; }
			set { required = value; }
		}

		/// <summary>
		/// Returns the live list, so additions made through it change this parameter.
		/// </summary>
		public IList<string> Choices
		{ get { return choices; } }

		public string[] ChoicesArray
		{
			get { return choices.ToArray(); }
			set
			{
				choices.Clear();
				choices.AddRange(value);
			}
		}

		/// <summary>
		/// Get or set the value converted according to the parameter type.
		/// </summary>
		public object Value
		{
			get
			{
				// Choice and String return the raw string; the nullable typed getters box to null
				// when the string is empty.
				switch (type)
				{
					case ParameterType.Boolean:		return BooleanValue;
					case ParameterType.Choice:		return StringValue;
					case ParameterType.Integer:		return IntegerValue;
					case ParameterType.Number:		return NumberValue;
					case ParameterType.String:		return StringValue;
					default:						return null;
				}
			}
			set
			{
				// Types not listed here leave the stored string untouched.
				switch (type)
				{
					case ParameterType.Boolean:		BooleanValue = Convert.ToBoolean(value); break;
					case ParameterType.Choice:		StringValue = value.ToString(); break;
					case ParameterType.Integer:		IntegerValue = Convert.ToInt32(value); break;
					case ParameterType.Number:		NumberValue = Convert.ToDouble(value); break;
					case ParameterType.String:		StringValue = value != null ? value.ToString() : null; break;
				}
			}
		}

		public double? NumberValue
		{
			get
			{
				if (string.IsNullOrEmpty(stringValue))
					return null;

				double number;

				if (NumberFormatter.TryParse(stringValue, out number))
					return number;

				// NaN tells a present but unparsable value apart from a missing one, which returns
				// null.
				return double.NaN;
			}
			set { stringValue = NumberFormatter.ToString(value); }
		}

		public int? IntegerValue
		{
			get
			{
				if (string.IsNullOrEmpty(stringValue))
					return null;

				int number;

				if (int.TryParse(stringValue, out number))
					return number;

				// Unparsable text reads as 0, not null.
				return 0;
			}
			set
			{
				if (!value.HasValue)
				{
					// An empty string makes the getter return null again.
					stringValue = "";
					return;
				}

				stringValue = NumberFormatter.ToString((object)value.Value);
			}
		}

		public bool? BooleanValue
		{
			get
			{
				if (string.IsNullOrEmpty(stringValue))
					return null;

				// Any non-empty text other than "true" in any letter case reads as false, so "yes"
				// gives false.
				return string.Compare(stringValue, "true", true) == 0;
			}
			set
			{
				if (!value.HasValue)
				{
					stringValue = "";
					return;
				}

				stringValue = value.Value ? "True" : "False";
			}
		}

		/// <summary>
		/// Check the value against the parameter's constraints.
		/// </summary>
		/// <returns>An error message, or an empty string if the value is valid.</returns>
		public string Validate()
		{
			if (required && string.IsNullOrEmpty(stringValue))
				return "A value is required";

			// Only the branch for the current type runs; a Choice value passes when it matches any
			// entry ignoring case, and any value passes when the choices list is empty.
			if (type == ParameterType.Number)
			{
				double? number = NumberValue;

				// An unparsable number (NaN) is treated as out of range when a limit is set.
				if (number.HasValue &&
					((minimum.HasValue && !(number.Value >= minimum.Value)) || (maximum.HasValue && !(number.Value <= maximum.Value))))
					return string.Format("Out of range: {0} - {1}", minimum, maximum);
			}
			else if (type == ParameterType.Integer)
			{
				int? integer = IntegerValue;

				// For example, minimum 1, maximum 10 and "12" gives "Out of range: 1 - 10";
				// unparsable text reads as 0, so it fails only when 0 lies outside the limits.
				if (integer.HasValue &&
					((minimum.HasValue && integer.Value < minimum.Value) || (maximum.HasValue && integer.Value > maximum.Value)))
					return string.Format("Out of range: {0} - {1}", minimum, maximum);
			}
			else if (type == ParameterType.Choice && !string.IsNullOrEmpty(stringValue) && choices.Count > 0 &&
				choices.FindIndex(c => new CaseInsensitiveComparer().Compare(c, stringValue) == 0) < 0)
				return "Invalid value";

			return "";
		}

		public Parameter Clone()
		{
			// The clone gets its own choices list and no owning set, so it can be edited or added
			// elsewhere without affecting this instance.
			Parameter clone = new Parameter(name, stringValue)
			{
				Maximum = maximum,
				Minimum = minimum,
				Required = required,
				Type = type
			};

			foreach (string choice in Choices)
				clone.Choices.Add(choice);

			return clone;
		}

		private sealed class CaseInsensitiveComparer : IComparer<string>
		{
			public int Compare(string x, string y)
			{
				return string.Compare(x, y, true);
			}
		}
	}
}
