/*
 * A text box that confines typing to a signed decimal number and keeps its text formatted. Each
 * WM_CHAR keystroke is turned into the text it would produce, and it reaches the base control only
 * if TryParseValue accepts that text, while the plus and minus keys edit the text directly. On
 * leaving the control the text is read back with ReadValue and rewritten by FormatValue, so it
 * ends up clamped to the range and shown with the set number of decimal places. Entering the
 * control selects all its text. The range bounds and decimalPlaces are plain fields shared by the
 * parser, the formatter and the key filter, and a range applies only when the two bounds differ.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Drawing2D;

using BrireLix.Spatial;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Numeric Textbox.
    /// </summary>
    sealed class NumericTextBox : TextBox
    {
        #region Data

        int decimalPlaces;
        /// <summary>
        /// Static, so every instance shares it; parsing and formatting both use it, so text
        /// round-trips with the same decimal separator whatever the current culture is.
        /// </summary>
        static NumberFormatInfo numberFormat = new NumberFormatInfo() { NumberDecimalSeparator = StringTable.ip(-1571690327) };

        /// <summary>
        /// When both bounds are equal, including the default of 0 and 0, no range is enforced by
        /// FormatValue or TryParseValue.
        /// </summary>
        double maxValue, minValue;

        bool autoSelect = true;

        #endregion

        #region Constructors / destructors

        public NumericTextBox()
        {
            this.Leave += new EventHandler(HandleLeave);
            this.Enter += new EventHandler(HandleEnter);
        }

        #endregion

        #region Event handlers

        void HandleEnter( object sender, EventArgs e )
        {
            // Selecting the whole text lets the first keystroke replace the current value.
            this.Select( 0, this.Text.Length );
        }

        void HandleLeave( object sender, EventArgs e )
        {
            // Round-trips the text: empty stays empty, text that fails to parse becomes 0, and any
            // number is clamped and reformatted.
            this.Text = FormatValue( ReadValue() );
        }

        #endregion

        #region Properties

        public bool GetAutoSelect()
        {
            return autoSelect;
        }
        public void SetAutoSelect( bool value )
        {
            autoSelect = value;
        }

        public int GetDecimalPlaces()
        {
            return decimalPlaces;
        }

        public void SetDecimalPlaces( int value )
        {
            decimalPlaces = value;
        }

        public double GetMaxValue()
        {
            return maxValue;
        }

        public void SetMaxValue( double value )
        {
            maxValue = value;
        }

        public double GetMinValue()
        {
            return minValue;
        }

        public void SetMinValue( double value )
        {
            minValue = value;
        }

        /// <summary>
        /// Returns null only for empty text; otherwise the TryParse result is returned unchecked,
        /// so text that does not parse gives 0, and no clamping is done here.
        /// </summary>
        public double? ReadValue()
        {
            if ( this.Text == string.Empty )
                return null;

            double result = 0;
            double.TryParse( this.Text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, numberFormat, out result );
            return result;
        }

        public void WriteValue( double? value )
        {
            this.Text = FormatValue( value );
        }

        /// <summary>
        /// Clamps when a range is set, writes the sign by hand, then formats the magnitude with a
        /// format string from the table, extended by one '0' for each decimal place, so 2 decimal
        /// places append two zero digits to the pattern.
        /// </summary>
        public string FormatValue( double? value )
        {
            if ( value.HasValue == false )
                return string.Empty;
            double number = value.Value;
            // Do clamping to numeric range, but only if range is valid!
            if (maxValue!=minValue)
            {
                // Min then Max: with min 0 and max 10, 12.5 becomes 10 and -3 becomes 0.
                number = Math.Min( number, maxValue );
                number = Math.Max( number, minValue );
            }
            StringBuilder builder = new StringBuilder();
            // The sign is emitted separately and the magnitude is negated, so the format pattern
            // only ever sees non-negative numbers.
            if ( number < 0.0 )
            {
                builder.Append( '-' );
                number = - number;
            }
            if ( decimalPlaces == 0 )
            {
                builder.Append( number.ToString( StringTable.ip(-1571689919), numberFormat ) );
            }
            else
            {
                builder.Append( number.ToString( StringTable.ip(-1571692019) + new string( '0', decimalPlaces ), numberFormat ) );
            }
            return builder.ToString();
        }

        /// <summary>
        /// Decides whether a candidate text may stand while typing. Empty text is allowed and
        /// yields null, so the field can be cleared. Two fixed strings from the table count as 0,
        /// so those partial entries are not blocked. Any other text must parse and, when a range is
        /// set, lie inside it.
        /// </summary>
        bool TryParseValue( string text, out double? value )
        {
            value = null;
            if ( text == string.Empty )
                return true;
            if ( text == StringTable.ip(-1571689661) || text == StringTable.ip(-1571689637) )
            {
                value = 0.0;
                return true;
            }

            double parsed;
            if ( double.TryParse( text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, numberFormat, out parsed ) == false )
                return false;
            if ( maxValue != minValue )
            {
                // Out-of-range text is rejected rather than clamped, so a keystroke that would
                // leave the value outside the range is dropped; with max 100, typing another 9
                // after 99 gives 999 and is refused.
                if ( parsed < minValue || parsed > maxValue )
                    return false;
            }

            value = parsed;
            return true;
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// A WM_CHAR reaches the base control only when accept is set and the resulting text passes
        /// TryParseValue. Every other message, and every message while Ctrl is held, goes straight
        /// to the base.
        /// </summary>
        protected override void WndProc( ref Message message )
        {
            // Restrict input to either cursor movement or numeric character
            if ( ( Control.ModifierKeys & Keys.Control ) == Keys.None )
            {
                if ( message.Msg == 0x102 ) // = WM_CHAR
                {
                    // The text and selection are captured before any change, so the candidate text
                    // below is built from the state the keystroke applies to.
                    string text = this.Text;
                    int selectionStart = this.SelectionStart;
                    int selectionLength = this.SelectionLength;
                    int charCode = message.WParam.ToInt32();
                    bool accept = false;

                    // Character codes 48 to 57 are the digits.
                    if ( charCode >= 48 && charCode <= 57 )
                    {
                        accept = true;
                    }
                    else if ( charCode == 8 ) // Backspace
                    {
                        accept = true;
                    }
                    else if ( charCode == 46 ) // Decimal point
                    {
                        accept = true;
                    }
                    else if ( charCode == 43 ) // '+' character
                    {
                        // The plus key never inserts itself. It only drops the first character
                        // when the text begins with the table string, and the keystroke is then
                        // swallowed because accept stays false.
                        if ( this.Text.StartsWith( StringTable.ip(-1571689661) ) )
                            this.Text = this.Text.Substring( 1 );
                    }
                    else if ( charCode == 45 ) // '-' character
                    {
                        // With no selection, the minus key changes the text instead of being
                        // typed: a leading table prefix is removed, a leading string of the second
                        // kind is replaced by that prefix, or the prefix is prepended, and the
                        // caret moves to stay beside the same digit. Text 12 with the caret at 1
                        // becomes the prefix plus 12, with the caret at 2.
                        if ( selectionLength == 0 )
                        {
                            if ( this.Text.StartsWith( StringTable.ip(-1571689661) ) )
                            {
                                this.Text = this.Text.Substring( 1 );
                                if ( selectionStart > 0 )
                                    this.Select( selectionStart - 1, 0 );
                            }
                            else if ( this.Text.StartsWith( StringTable.ip(-1571689637) ) )
                            {
                                this.Text = StringTable.ip(-1571689661) + this.Text.Substring(1);
                                if ( selectionStart > 0 )
                                    this.Select( selectionStart, 0 );
                            }
                            else
                            {
                                this.Text = StringTable.ip(-1571689661) + this.Text;
                                this.Select( selectionStart + 1, 0 );
                            }
                        }
                        else if ( selectionStart == 0 )
                        {
                            // A selection that starts at the first character lets the minus key
                            // replace it like an ordinary character, subject to the parse check
                            // below.
                            accept = true;
                        }
                    }

                    if ( accept )
                    {
                        string newText;
                        if ( charCode == 8 )
                        {
                            // Backspace deletes the selection if there is one, otherwise the
                            // character before the caret; at position 0 with no selection the text
                            // is unchanged.
                            if ( selectionLength > 0 )
                            {
                                newText = text.Substring( 0, selectionStart ) + text.Substring( selectionStart + selectionLength );
                            }
                            else if ( selectionStart > 0 )
                            {
                                newText = text.Substring( 0, selectionStart - 1 ) + text.Substring( selectionStart + selectionLength );
                            }
                            else
                            {
                                newText = text;
                            }
                        }
                        else
                        {
                            // Any other accepted character replaces the selection or is inserted
                            // at the caret; text 12 with the 2 selected and 5 typed gives 15.
                            newText = text.Substring( 0, selectionStart ) + new string( (char)charCode, 1 ) + text.Substring( selectionStart + selectionLength );
                        }

                        double? parsedValue;
                        // The predicted text is parsed here, and when it fails the keystroke is
                        // discarded.
                        if ( TryParseValue( newText, out parsedValue ) )
                        {
                            base.WndProc( ref message );
                        }
                    }
                }
                else
                {
                    base.WndProc( ref message );
                }
            }
            else
            {
                base.WndProc( ref message );
            }

            return;
        }
        #endregion
    }
}
