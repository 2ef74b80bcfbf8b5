/*
 * A cursor over an in-memory string with small readers for fixed-width numbers, literals, numbers,
 * quoted strings and words. CurrChar and NextChar return -1 at the end instead of throwing, and
 * most readers skip space, tab, CR and LF first. One private mark lets the number readers back out
 * on a failed parse.
 */
#region Using Directives

using System;
using System.Text;


#endregion

namespace BrireLix.Instruments
{
	#region Class StringParser

	public sealed class StringParser
	{
		string _st;
		int _pos, _markedpos;

		public StringParser(string st)
		{
			_st = st;
		}

		private void MarkPosition()
		{
			_markedpos = _pos;
		}

		private void RestoreMarkedPosition()
		{
			_pos = _markedpos;
		}

		public bool EOS
		{
			get { return _pos >= _st.Length; }
		}

		public int Position
		{
			get
			{
				return _pos;
			}
		}

		public int NextChar()
		{
			if (EOS)
				return -1;
			return _st[_pos++];
		}

		public int CurrChar()
		{
			if (EOS)
				return -1;
			return _st[_pos];
		}

		public void Next()
		{
			if (!EOS)
				_pos++;
		}

		public double PassFixed(int width, int decimals)
		{
			// Reads width chars as digits with implied decimals: "-01234" with width 6 and
			// decimals 2 takes the sign (width drops to 5), builds 1234 and divides by 10 twice,
			// giving -12.34. The caller must make sure width chars remain and that they are digits
			// after an optional sign; leading blanks are not skipped.
			bool neg = false;
			double d = 0;
			if (_st[_pos] == '-')
			{
				neg = true;
				_pos++;
				width--;
			}
			else if (_st[_pos] == '+')
			{
				_pos++;
				width--;
			}

			for (int i = 0; i < width; i++)
			{
				d = 10 * d + (_st[_pos++] - '0');
			}
			for (int i = 0; i < decimals; i++) d /= 10.0;
			if (neg)
				d = -d;
			return d;
		}

		public bool Pass(string st, bool ignoreWhiteSpace = true)
		{
			// Compares case-insensitively and consumes st only on a match, but skipped whitespace
			// stays consumed.
			if (ignoreWhiteSpace)
			{
				PassSpace();
			}

			if (_pos + st.Length > _st.Length)
				return false;

			if (string.Compare(st, 0, _st, _pos, st.Length, true) == 0)
			{
				_pos += st.Length;
				return true;
			}
			return false;
		}

		public bool PassDouble(ref double result)
		{
			// Parses the run of number chars with the invariant culture; "3.5e2;" gives 350 and
			// stops before ';'. On failure the position goes back to the start of the run.
			PassSpace();
			MarkPosition();
			string invalidChar = @"-+0123456789.eE";
			while (invalidChar.IndexOf((char)CurrChar()) >= 0)
				NextChar();
			if (!double.TryParse(_st.Substring(_markedpos, _pos - _markedpos), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				RestoreMarkedPosition();
				return false;
			}
			return true;
		}

		public void PassSpace()
		{
			string invalidChar = "\t \r\n";
			while (invalidChar.IndexOf((char)CurrChar()) >= 0)
				NextChar();
		}

		public bool PassInt(ref int result)
		{
			// After a failed parse, result is 0 and the position is back at the start of the run.
			PassSpace();
			MarkPosition();
			string invalidChar = "0123456789-";
			while (invalidChar.IndexOf((char)CurrChar()) >= 0)
				NextChar();
			if (!int.TryParse(_st.Substring(_markedpos, _pos - _markedpos), out result))
			{
				RestoreMarkedPosition();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Passes character until delimiter
		/// </summary>
		/// <param name="delimeter"></param>
		/// <returns></returns>
		public string PassString(char delimeter)
		{
			// The delimiter is consumed but not returned; without a delimiter, the rest of the
			// string is returned.
			PassSpace();
			var sb = new StringBuilder();
			int n;
			while ((n = NextChar()) != -1)
			{
				char ch = (char)n;
				if (ch == delimeter)
					break;
				else
					sb.Append(ch);
			}
			return sb.ToString();
		}

		public bool PassQuotedString(ref string str)
		{
			PassSpace();
			// An unterminated quote throws; backslash-r and backslash-n map to CR and LF, and
			// other escaped chars are taken as they are.
			if (!Pass("\"", true))
				return false;
			var sb = new StringBuilder();
			int n;
			while ((n = NextChar()) != -1)
			{
				char ch = (char)n;
				if (ch == '"')
					break;
				else
					if (ch == '\\')
					{
						n = NextChar();
						if (n == -1)
						{
							throw new Exception("Unexpected end of stream");
						}
						ch = (char)n;
						if (ch == 'r')
							sb.Append('\r');
						else if (ch == 'n')
							sb.Append('\n');
						else
							sb.Append(ch);
					}
					else
						sb.Append(ch);
			}
			if (n == -1)
				throw new Exception("Unexpected end of stream");
			str = sb.ToString();
			return true;
		}

		public string PassWord()
		{
			PassSpace();
			string q = string.Empty;
			if (PassQuotedString(ref q))
				return q;

			var sb = new StringBuilder();
			int n;

			// The whitespace, comma or semicolon that ends the word is consumed, so "abc, d"
			// returns "abc" with the position after the comma.
			while ((n = NextChar()) != -1 && !(char.IsWhiteSpace((char)n) || ((char)n == ',' || (char)n == ';')))
			{
				sb.Append((char)n);
			}

			return sb.ToString();
		}

		public string PassNumString()
		{
			// The first char must be a digit or '.', so "-5" gives ""; after that exponent and
			// sign chars are accepted, so "1.2e-3x" gives "1.2e-3". The stop char is not consumed
			// and the text is not checked as a number.
			PassSpace();
			var sb = new StringBuilder();
			int n;
			while ((n = CurrChar()) != -1)
			{
				char ch = (char)n;
				if (sb.Length == 0)
				{
					if ("0123456789.".IndexOf(ch) == -1)
						break;
				}
				else
					if ("0123456789.eE-+".IndexOf(ch) == -1)
						break;

				sb.Append(ch);
				NextChar();
			}
			return sb.ToString();
		}
	}
	#endregion
}
