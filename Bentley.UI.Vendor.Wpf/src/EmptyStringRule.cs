/*
 * A WPF validation rule that fails input that is null, whitespace, or only the current culture's
 * negative sign. The failure message is formatted with MinimumValue and MaximumValue, but the rule
 * itself never checks the range.
 */
using System.Windows.Controls;
using System.Globalization;

using Bentley.UI.Vendor.Wpf.Properties;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Used to ensure that text box fields are non-empy
	/// </summary>
	public class EmptyStringRule : ValidationRule
	{
		public int MinimumValue { get; set; }
		public int MaximumValue { get; set; }

		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// A lone negative sign, such as "-" typed before the digits, counts as empty.
			bool isEmpty = null == value || string.IsNullOrWhiteSpace(value.ToString()) || value.ToString() == NumberFormatInfo.CurrentInfo.NegativeSign;

			if (isEmpty)
			{
			    string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.EmptyStringRule, MinimumValue, MaximumValue);

				return new ValidationResult(false, errorMessage);
			}

			return ValidationResult.ValidResult;
		}
	}
}
