/*
 * A WinForms TextBox for an angle, shown either as degrees:minutes:seconds when angles is true or
 * as a decimal number in a chosen format. WndProc filters typed characters. In DMS mode a
 * keystroke reaches the base control only if the text it would produce still passes ParseText.
 * getAngle turns the text into a nullable double, and FormatValue turns a value back into text;
 * leaving the box rewrites the text from its parsed value. A private ValueChanged event, reached
 * through AddValueChanged and RemoveValueChanged, fires whenever an edit or SetValue changes the
 * parsed value or whether it is null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraBars.Navigation;
using BrireLix.Survey.MineModellerBLL;

internal sealed class DegreeTextBox : TextBox
{
    /// <summary>
    /// This Windows message is sent for each typed character, and WParam carries the character
    /// code.
    /// </summary>
    private const int WM_CHAR = 0x0102;

    /// <summary>
    /// Kept private; subscribers go through AddValueChanged and RemoveValueChanged.
    /// </summary>
    private event EventHandler ValueChanged;

    /// <summary>
    /// True means degrees:minutes:seconds text; false means decimal text formatted with format.
    /// </summary>
    private bool angles = true;
    private bool allownegative = true;
    /// <summary>
    /// Used only in decimal mode; "F" with numInfo gives two decimals, so 12.5 shows as "12.50".
    /// </summary>
    private string format = "F";
    /// <summary>
    /// Seconds are always read and written with "." as the decimal mark, whatever the current
    /// culture. Decimal mode reads and writes its numbers with the same "." decimal mark.
    /// </summary>
    private System.Globalization.NumberFormatInfo numInfo = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };
    
    public DegreeTextBox():base()
    {
        this.Leave += new System.EventHandler(onLeave);
        this.Enter += new System.EventHandler(onEnter);
    }

    /// <summary>
    /// Selecting all the text on entry makes the first keystroke replace the whole value.
    /// </summary>
    void onEnter(object sender, EventArgs e)
    {
        this.Select(0, this.Text.Length);
    }

    /// <summary>
    /// Normalises the text on exit: in DMS mode "12:30" becomes "12:30:0", and in decimal mode "3"
    /// becomes "3.00". Empty text stays empty.
    /// </summary>
    void onLeave(object sender, EventArgs e)
    {
        this.Text = FormatValue(GetValue());
    }
    
    public bool GetAllowNegative()
    {
        return allownegative;
    }
    
    public void SetAllowNegative(bool value)
    {
        allownegative = value;
    }

    public bool GetUseDms()
    {
        return angles;
    }
    
    /// <summary>
    /// The value is read under the old mode before switching, then the text is rewritten in the new
    /// mode, so 12.5 shown as "12.50" becomes "12:30:0". No ValueChanged is raised here.
    /// </summary>
    public void SetUseDms(bool value)
    {
        double? val = GetValue();
        angles = value;
        this.Text = FormatValue(val);
    }
    
    public string GetNumberFormat()
    {
        return format;
    }
    
    /// <summary>
    /// Uses the same read-then-reformat order as SetUseDms; in DMS mode the format has no visible
    /// effect.
    /// </summary>
    public void SetNumberFormat(string value)
    {
        double? val = GetValue();
        format = value;
        this.Text = FormatValue(val);
    }
    
    /// <summary>
    /// Adds the handler without a lock. Interlocked.CompareExchange is retried until ValueChanged
    /// still holds the delegate it was combined from, so adds made at the same time on other
    /// threads are not lost.
    /// </summary>
    public void AddValueChanged(EventHandler handler)
    {
        EventHandler orgHandler = this.ValueChanged;
        EventHandler prevHandler;
        do
        {
            prevHandler = orgHandler;
            EventHandler newHandler = (EventHandler)System.Delegate.Combine(prevHandler, handler);
            orgHandler = System.Threading.Interlocked.CompareExchange(ref this.ValueChanged,
                newHandler, prevHandler);
        } while ((object)orgHandler != (object)prevHandler);
    }

    /// <summary>
    /// Mirrors AddValueChanged but uses Delegate.Remove; removing a handler that was never added
    /// leaves the list as it was.
    /// </summary>
    public void RemoveValueChanged(EventHandler handler)
    {
        EventHandler orgHandler = this.ValueChanged;
        EventHandler prevHandler;
        do
        {
            prevHandler = orgHandler;
            EventHandler newHandler = (EventHandler)System.Delegate.Remove(prevHandler, handler);
            orgHandler = System.Threading.Interlocked.CompareExchange(ref this.ValueChanged,
                newHandler, prevHandler);
        } while ((object)orgHandler != (object)prevHandler);

    }

    /// <summary>
    /// Callers pass true only when the value changed, and the event is raised only then and only if
    /// a handler is attached.
    /// </summary>
    private void _onValueChanged(bool conditional)
    {
        if (this.ValueChanged != null && conditional)
        {
            this.ValueChanged(this, EventArgs.Empty);
        }
    }
    public double? GetValue()
    {
        return getAngle(this.Text);
    }
    
    /// <summary>
    /// The comparison uses the value read back from the new text, not the argument, so 370 shown as
    /// "10:0:0" compares as 10. A change between null and 0 still counts, because HasValue differs
    /// even though both defaults are 0.
    /// </summary>
    public void SetValue(double? value)
    {
        double? orig = GetValue();
        this.Text = FormatValue(value);
        double? current = GetValue();
        _onValueChanged(!(orig.GetValueOrDefault() == current.GetValueOrDefault() &
                (orig.HasValue == current.HasValue)));
    }
    
    /// <summary>
    /// Empty text gives null; whitespace-only text is not treated as empty and is parsed.
    /// </summary>
    private double? getAngle(string text)
    {
        if (text == string.Empty)
        {
            return null;
        }
        int d;
        int m;
        double s;
        bool neg;
        
        if (angles)
        {
            // The return value of ParseText is not checked; the angle is built from whatever d, m
            // and s it left behind.
            ParseText(text, out d, out m, out s, out neg);
            if (neg)
            {
                // Example: "-12:30:36" gives -(12 + 30/60 + 36/3600) = -12.51.
                return -(d + m / 60.0 + s / 3600.0);
            }
            else
            {
                return d + m / 60.0 + s / 3600.0;
            }                
        }
        else
        {
            double val;
            // Accepts a sign, an exponent and "," group separators, with "." as the decimal mark.
            // Text that fails, such as "-" on its own, reads as 0.0 rather than null.
            if (double.TryParse(text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, numInfo, out val))
            {
                return val;
            }
            else
            {
                return 0.0;
            }
        }
    }
    
    /// <summary>
    /// DMS example: 12.51 gives deg 12; 60 × 0.51 = 30.6 gives min 30; 0.6 × 60 = 36 gives sec 36;
    /// the result is "12:30:36". Decimal mode uses format with numInfo.
    /// </summary>
    public string FormatValue(double? value)
    {
        if (!value.HasValue)
        {
            return string.Empty;
        }

        else if (angles)
        {
            double temp = (double)value;
            // % keeps the sign, so 370 becomes 10 and -370 becomes -10; the result already lies
            // strictly between -360 and 360 before the loops.
            temp %= 360;
            while (temp >= 360)
            {
                temp -= 360;
            }
            while (temp <= -360)
            {
                temp += 360;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            double deg, min, sec;
            // The sign is written once and then the magnitude is split, so -10.5 shows as
            // "-10:30:0".
            if (temp < 0)
            {
                sb.Append('-');
                temp = -temp;
            }
            deg = Math.Truncate(temp);
            temp = 60.0 * (temp - deg);
            min = Math.Truncate(temp);
            // Seconds rounded to 4 places can reach 60. For example, 12.99999999 gives 59.999964
            // seconds, which rounds to 60 and carries through to "13:0:0".
            sec = Math.Round((temp - min) * 60.0, 4);
            if (sec == 60)
            {
                sec = 0;
                min++;
                if (min == 60)
                {
                    min = 0;
                    deg++;
                }
            }
            // Degrees and minutes have no leading zeros, so 5° 3' shows as "5:3:0".
            sb.Append(deg.ToString("F0"));
            sb.Append(':');
            sb.Append(min.ToString("F0"));
            sb.Append(':');
            // Whole seconds print with no decimals; otherwise they print with four decimals and
            // "." as the decimal mark, so 36.5 shows as "36.5000".
            if (Math.Truncate(sec) == sec)
            {
                sb.Append(sec.ToString("F0"));
            }
            else
            {
                sb.Append(sec.ToString("N4", numInfo));
            }
            return sb.ToString();
        }
        else
        {
            return ((double)value).ToString(format, numInfo);
        }
    }
    
    /// <summary>
    /// Returns true for complete input and also for partial input with empty parts, such as "12:"
    /// or "", so it can vet text while it is being typed. Any of ':', ',', ' ' or ';' separates
    /// degrees, minutes and seconds, and more than three parts is rejected.
    /// </summary>
    private bool ParseText(string valuestring, out int d, out int m, out double s, out bool neg)
    {
        d = 0;
        m = 0;
        s = 0;
        neg = false;
        string[] parts = valuestring.Split(new char[] { ':', ',', ' ', ';' });
        if (parts.Length > 3)
        {
            return false;
        }
        else if (parts.Length == 0)
        {
            return true;
        }
        string part = parts[0];
        // One leading + or - is stripped from the degrees, and - is refused when negatives are
        // turned off. Degrees must then be an integer below 360.
        if (part != string.Empty)
        {
            if (part[0] == '+')
            {
                part = part.Substring(1);
            }
            else if (part[0] == '-')
            {
                if (!allownegative)
                {
                    return false;
                }
                neg = true;
                part = part.Substring(1);
            }
            if (part != string.Empty)
            {
                if (!int.TryParse(part, out d))
                {
                    return false;
                }
                if (d >= 360)
                {
                    return false;
                }
            }
        }
        // Minutes must be an integer from 0 to 59, so "12:60" fails.
        if (parts.Length > 1 && parts[1] != string.Empty)
        {
            if (!int.TryParse(parts[1], out m))
            {
                return false;
            }
            if (m < 0 || m >= 60)
            {
                return false;
            }
        }
        if (parts.Length > 2 && parts[2] != string.Empty)
        {
            // Seconds accept only digits and a "." with no sign, and must be under 60:
            // "12:30:59.9" passes and "12:30:60" fails.
            if (!double.TryParse(parts[2], System.Globalization.NumberStyles.AllowDecimalPoint, numInfo, out s))
            {
                return false;
            }
            if (s < 0 || s >= 60)
            {
                return false;
            }
        }
        return true;
    }
    
    protected override void WndProc(ref Message m)
    {
        // While Ctrl is held, every message goes straight to the base control with no filtering
        // and no ValueChanged.
        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == 0)
        {
            int d;
            bool neg;
            string text;
            int pos, poslength; 
            
            // DMS mode vets the resulting text with ParseText; decimal mode only limits which
            // characters are allowed and how many '.' there may be.
            if (angles)
            {
                if (m.Msg == WM_CHAR)
                {
                    text = this.Text;
                    pos = this.SelectionStart;
                    poslength = this.SelectionLength;
                    // Characters not listed below, such as letters, leave processed false and
                    // never reach the base control, so they are dropped.
                    d = (int)m.WParam;
                    bool processed = false;
                    if (d >= '0' && d <= '9')
                    {
                        processed = true;
                    }
                    else if (d == (int)Keys.Back)
                    {
                        processed = true;
                    }
                    else if (d == (int)':')
                    {
                        processed = true;
                    }
                    else if (d == (int)',')
                    {
                        processed = true;
                    }
                    else if (d == (int)'.')
                    {
                        processed = true;
                    }
                    else if (d == (int)';')
                    {
                        processed = true;
                    }
                    else if (d == (int)' ')
                    {
                        processed = true;
                    }
                    else if (d == (int)'+')
                    {
                        if (this.Text.StartsWith("-"))
                        {
                            this.Text = this.Text.Substring(1);
                        }
                    }
                    else if (d == (int)'-')
                    {
                        if (poslength == 0)
                        {
                            if (this.Text.StartsWith("-"))
                            {
                                this.Text = this.Text.Substring(1);
                                if (pos > 0)
                                {
                                    this.Select(pos - 1, 0);
                                }
                            }
                            else if (this.Text.StartsWith("+"))
                            {
                                this.Text = "-" + this.Text.Substring(1);
                                if (pos > 0)
                                {
                                    this.Select(pos, 0);
                                }
                            }
                            else
                            {
                                this.Text = "-" + this.Text;
                                this.Select(pos + 1, 0);
                            }
                        }
                        else if (pos == 0)
                        {
                            processed = true;
                        }
                    }
                    if (processed)
                    {
                        string newtext;
                        // Builds the text the keystroke would produce: Backspace deletes the
                        // selection or the character before the caret, and any other character
                        // replaces the selection. For example, "12:3" with the caret at 4 and '0'
                        // typed gives "12:30".
                        if (d == (int)Keys.Back)
                        {
                            if (poslength > 0)
                            {
                                newtext = text.Substring(0, pos) + text.Substring(pos + poslength);
                            }
                            else if (pos > 0)
                            {
                                newtext = text.Substring(0, pos - 1) + text.Substring(pos + poslength);
                            }
                            else
                            {
                                newtext = text;
                            }
                        }
                        else
                        {
                            newtext = text.Substring(0, pos) + new string((char)d, 1) + text.Substring(pos + poslength);
                        }
                        int tmpd, tmpm;
                        double tmps;
                        // The message is passed on only if that text parses; otherwise it is
                        // swallowed and the text stays as it was.
                        if (ParseText(newtext, out tmpd, out tmpm, out tmps, out neg))
                        {
                            double? org = GetValue();
                            base.WndProc(ref m);
                            double? orig = org;
                            double? current = GetValue();
                            _onValueChanged(!(orig.GetValueOrDefault() == current.GetValueOrDefault() &
                                (orig.HasValue == current.HasValue)));
                            return;
                        }
                    }
                }
                else
                {
                    base.WndProc(ref m);
                    return;
                }
            }
            else
            {
                if (m.Msg == WM_CHAR)
                {
                    text = this.Text;
                    pos = this.SelectionStart;
                    poslength = this.SelectionLength;
                    d = (int)m.WParam;
                    bool processed = false;
                    if (d >= '0' && d <= '9')
                    {
                        processed = true;
                    }
                    else if (d == (int)Keys.Back)
                    {
                        processed = true;
                    }
                    else if (d == (int)'.')
                    {
                        // Only one '.' is allowed in decimal mode; digits and Backspace are passed
                        // on with no parse check.
                        if (this.Text.IndexOf('.') < 0)
                        {
                            processed = true;
                        }
                    }
                    else if (d == (int)'+')
                    {
                        if (this.Text.StartsWith("-"))
                        {
                            this.Text = this.Text.Substring(1);
                        }
                    }
                    else if (d == (int)'-')
                    {
                        if (poslength == 0)
                        {
                            if (this.Text.StartsWith("-"))
                            {
                                this.Text = this.Text.Substring(1);
                                if (pos > 0)
                                {
                                    this.Select(pos - 1, 0);
                                }
                            }
                            else if (this.Text.StartsWith("+"))
                            {
                                this.Text = "-" + this.Text.Substring(1);
                                if (pos > 0)
                                {
                                    this.Select(pos, 0);
                                }
                            }
                            else
                            {
                                this.Text = "-" + this.Text;
                                this.Select(pos + 1, 0);
                            }
                        }
                        else if (pos == 0)
                        {
                            processed = true;
                        }
                    }
                    if (processed)
                    {
                        double? orig = GetValue();
                        base.WndProc(ref m);
                        double? current = GetValue();
                        _onValueChanged(!(orig.GetValueOrDefault() == current.GetValueOrDefault() &
                            (orig.HasValue == current.HasValue)));
                        return;
                    }
                }
                else
                {
                    base.WndProc(ref m);
                    return;
                }
            }
            // Reached when a keystroke was swallowed or handled by the sign code above. The value
            // of the text captured before the keystroke is compared with the current value, so a
            // sign toggle on "12:30" raises ValueChanged and a dropped letter does not.
            double? signOrig = getAngle(text);
            double? signCurrent = GetValue();
            _onValueChanged(!(signOrig.GetValueOrDefault() == signCurrent.GetValueOrDefault() &
                (signOrig.HasValue == signCurrent.HasValue)));
        }
        else
        {
            base.WndProc(ref m);
        }
    }
}
