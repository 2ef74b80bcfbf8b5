/*
 * Moves values between NumericUpDown's decimal Value and double or int, and selects a box's whole
 * text when it gets focus.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	public static class ControlExtensions
	{
		//Extension methods to let use set a Numeric up-down to display a double value
		//The NumericUpDown.Value property is an decimal which can lead to rounding issues
		//We store our values as doubles (where possible) to maintain precision.
		//Use these methods instead of the Value to stop rounding errors
		public static double GetValue(this NumericUpDown ctl)
		{
			var x = (decimal?)ctl.Value;
			return (double)x;
		}

		public static int GetIntValue(this NumericUpDown ctl)
		{
			// The decimal-to-int cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2.
			return (int)ctl.Value;
		}

		public static void SetValue(this NumericUpDown ctl, double value)
		{
			// The double-to-decimal cast throws OverflowException for NaN or out-of-range values,
			// and the Value setter throws outside Minimum and Maximum.
			var x = (decimal)value;
			ctl.Value = x;
		}

		public static void SetIntValue(this NumericUpDown ctl, int value)
		{
			var x = (decimal)value;
			ctl.Value = x;

		}

		public static void SelectAllOnFocus(this NumericUpDown ctl)
		{
			// Selects the whole text.
			ctl.Enter += (s, e) => ctl.Select(0, ctl.Text.Length);
		}

		public static void SelectAllOnFocus(this TextBox ctl)
		{
			ctl.Enter += (s, e) => ctl.Select(0,ctl.TextLength);
		}
	}

}
