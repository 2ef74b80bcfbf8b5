/*
 * Converts angles between decimal degrees and degrees-minutes-seconds, both as separate parts and
 * as text. Degrees, Minutes and Seconds split a value after rounding it to the nearest whole arc
 * second. The Set methods rebuild a value with one part replaced. FormatDms writes text of the
 * form D.MMSS, and ParseDms reads that form and also D:M:S.
 */
using System;
using BrireLix.Instruments;

/// <summary>
/// Conversion between decimal degrees and degrees-minutes-seconds notation.
/// </summary>
internal static class AngleConversion
{
    /// <summary>
    /// Decimal places applied to the result of Seconds.
    /// </summary>
    public static int RoundingDigits = 6;

    /// <summary>
    /// Rounds to the nearest whole arc second, so 10.99999 becomes 39600 / 3600 = 11 and the carry
    /// reaches the degrees.
    /// </summary>
    public static double RoundToSecond(double value)
    {
        return Math.Round(value * 3600d) / 3600d;
    }

    /// <summary>
    /// Returns the whole degrees of the magnitude after second rounding: 12.3456 gives 12, and
    /// -12.3456 also gives 12.
    /// </summary>
    public static int Degrees(this double value)
    {
        if (value >= 0d)
            return (int)Math.Truncate(RoundToSecond(value));
        return -(int)Math.Truncate(RoundToSecond(value));
    }

    /// <summary>
    /// Works on the total whole seconds of the magnitude. For 12.3456 that is 44444 seconds; 44444
    /// / 60 = 740.73, and 740.73 mod 60 truncates to 20.
    /// </summary>
    public static int Minutes(this double value)
    {
        double seconds = Math.Round(Math.Abs(value) * 3600d);
        return (int)Math.Truncate(seconds / 60d % 60d);
    }

    /// <summary>
    /// Seconds left after the whole minutes; for 12.3456 this is 44444 mod 60 = 44.
    /// </summary>
    public static double Seconds(this double value)
    {
        double seconds = Math.Round(Math.Abs(value) * 3600d);
        return Math.Round(seconds % 60d, RoundingDigits);
    }

    /// <summary>
    /// Keeps the fraction of the magnitude and takes the sign from degrees alone. So 12.5 with -3
    /// gives -3.5, and -12.5 with 3 gives 3.5.
    /// </summary>
    public static double SetWholeDegrees(this double value, int degrees)
    {
        double absolute = Math.Abs(value);
        double fraction = absolute - Math.Truncate(absolute);
        if (degrees >= 0)
            return degrees + fraction;
        return -(-degrees + fraction);
    }

    /// <summary>
    /// Keeps the whole degrees and the part below a minute, then adds the new minutes. 12.3456
    /// holds 20.736 minutes, so minutes 5 gives 12 + 5.736 / 60 = 12.0956. Minutes over 59 are not
    /// wrapped, and the sign of value is kept.
    /// </summary>
    public static double SetMinutes(this double value, int minutes)
    {
        double absolute = Math.Abs(value);
        double whole = Math.Truncate(absolute);
        double fraction = (absolute - whole) * 60d;
        fraction -= Math.Truncate(fraction);
        double result = whole + (minutes + fraction) / 60d;
        if (value < 0d)
            result = -result;
        return result;
    }

    /// <summary>
    /// Keeps the whole degrees and whole minutes and replaces everything below them: 12.3456 with
    /// 30 gives 12 + 20/60 + 30/3600 = 12.341667.
    /// </summary>
    public static double SetSeconds(this double value, double seconds)
    {
        double absolute = Math.Abs(value);
        double whole = Math.Truncate(absolute);
        double minutes = Math.Truncate((absolute - whole) * 60d);
        double result = whole + minutes / 60d + seconds / 3600d;
        if (value < 0d)
            result = -result;
        return result;
    }

    /// <summary>
    /// Null gives an empty string. Otherwise the text is degrees, a dot, then two-digit minutes and
    /// seconds, so 12.3456 becomes 12.2044.
    /// </summary>
    public static string FormatDms(double? value)
    {
        if (!value.HasValue)
            return string.Empty;
        double angle = value.Value;
        return Degrees(angle).ToString() + "." + Minutes(angle).ToString("00") + Seconds(angle).ToString("00");
    }

    /// <summary>
    /// Null or blank text gives null, and any part that fails to parse counts as zero.
    /// </summary>
    public static double? ParseDms(string text)
    {
        if (text == null)
            return null;
        text = text.Trim();
        if (text == string.Empty)
            return null;

        // Colon form D:M:S with integer parts, so 12:20:44 is 12.345556. A minus on the degrees
        // part makes the whole angle negative, so -0:30:00 is -0.5.
        if (text.IndexOf(":") >= 0)
        {
            string[] parts = text.Split(new char[] { ':' });
            int degrees = 0;
            int minutes = 0;
            int seconds = 0;
            if (parts.Length > 0)
                int.TryParse(parts[0], out degrees);
            if (parts.Length > 1)
                int.TryParse(parts[1], out minutes);
            if (parts.Length > 2)
                int.TryParse(parts[2], out seconds);
            if (degrees < 0 || parts[0].Trim().StartsWith("-", StringComparison.Ordinal))
                return -(-degrees + minutes / 60d + seconds / 3600d);
            return degrees + minutes / 60d + seconds / 3600d;
        }

        // Dotted form D.MMSSfff: two digits of minutes, two of seconds, and any further digits as
        // a fraction of a second, so 12.2044 is 12 + 20/60 + 44/3600. With fewer than two digits
        // after the dot the minutes stay 0, and text after a second dot is ignored.
        string[] pieces = text.Split(new char[] { '.' });
        int wholeDegrees = 0;
        int wholeMinutes = 0;
        int wholeSeconds = 0;
        double secondFraction = 0d;
        if (pieces.Length > 0)
            int.TryParse(pieces[0], out wholeDegrees);
        if (pieces.Length > 1)
        {
            string digits = pieces[1];
            if (digits.Length >= 2)
                int.TryParse(digits.Substring(0, 2), out wholeMinutes);
            if (digits.Length >= 4)
                int.TryParse(digits.Substring(2, 2), out wholeSeconds);
            if (digits.Length > 4)
                NumberFormatter.TryParse("0." + digits.Substring(4), out secondFraction);
        }
        // The sign comes from the degrees or a leading minus, so "-0.3000" parses as -0.5.
        if (wholeDegrees < 0 || text.StartsWith("-", StringComparison.Ordinal))
            return -(-wholeDegrees + wholeMinutes / 60d + (wholeSeconds + secondFraction) / 3600d);
        return wholeDegrees + wholeMinutes / 60d + (wholeSeconds + secondFraction) / 3600d;
    }
}
