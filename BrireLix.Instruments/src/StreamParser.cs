/*
 * Reads text from a StreamReader through a char buffer twice the lookahead size and offers token
 * reads for CSV-like and DXF input. NextChar, Match and EndOfLine refill the buffer whenever fewer
 * unread chars than the lookahead size remain, moving the unread data to the front. CurrChar and
 * the internal eat step use only what is already buffered and report char 0 at its end. A single
 * marked position lets number and literal reads back out on a mismatch, but each refill clears it,
 * so a restore must follow its mark with no refill in between. DXF reading pairs a group-code line
 * with a value line and stores the chosen codes in DXFItems.
 */
#region Using Directives

using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

#endregion

namespace BrireLix.Instruments
{
	#region Class StreamParser

	public sealed class StreamParser
	{
		private StreamReader _rdr;
		private char[] _str;
		private int _pos, _endpos, _markedpos = -1, _lookaheadSize = 512000, _lineNumber;

		public StreamParser(StreamReader rdr, int bufferSize = 512000)
		{
			_lookaheadSize = bufferSize;
			_rdr = rdr;
			// Twice the lookahead, so a refill can keep up to one lookahead of unread data and
			// still read at least one more lookahead of new data behind it.
			_str = new char[_lookaheadSize * 2];
			InternalFillBuffer();
		}

		/// <summary>
		/// After a refill at least this many chars are buffered ahead, unless the stream ends
		/// first.
		/// </summary>
		public int LookaheadSize
		{
			get
			{
				return _lookaheadSize;
			}
		}

		public bool SupportsSetPosition
		{
			get
			{
				return _rdr.BaseStream.CanSeek;
			}
		}
		/// <summary>
		/// An index into the current buffer, not a stream offset; each refill resets it to 0, and
		/// setting it moves only within buffered data.
		/// </summary>
		public long Position
		{
			get { return _pos; }
			set { _pos = (int)value; }
		}

		public int MaxBufferForReposition
		{
			get { return _lookaheadSize; }
		}

#region Buffer
		private static readonly bool[,] _comparemap;  // cache for character comparisons

		static StreamParser()
		{
			// Case-insensitive equality for every pair of chars 0 to 126, so Pass compares ASCII
			// text with one lookup; for example ['a','A'] is true.
			_comparemap = new bool[127, 127];
			for (int i = 0; i < 127; i++)
				for (int j = 0; j < 127; j++)
					_comparemap[i, j] = (char.ToLower((char)i) == char.ToLower((char)j));
		}

		private void InternalFillBuffer()
		{
			// Refills only when unread data is below the lookahead and the stream has more; the
			// copy keeps the unread chars, and the mark is cleared because every index shifts by
			// _pos.
			if (_endpos - _pos < _lookaheadSize && !_rdr.EndOfStream)
			{
				Array.Copy(_str, _pos, _str, 0, _endpos - _pos);  // move unread data to start of buffer
				_endpos -= _pos; // adjust buffer data
				_endpos += _rdr.ReadBlock(_str, _endpos, _str.GetLength(0) - _endpos); // fill rest of buffer
				_pos = 0;
				_markedpos = -1; // reset marked position
			}

		}

		public string LookAheadData
		{
			// Copies all buffered unread chars, which can be up to twice the lookahead size.
			get { return new string(_str, _pos, _endpos - _pos); }
		}

		public bool End
		{
			get { return _pos >= _endpos; }
		}

		public int LineNumber
		{
			get
			{
				return _lineNumber;
			}
		}

		public char NextChar()
		{
			InternalFillBuffer();
			char res = InternalEatChar();

			// Only chars read through NextChar advance the line count, so line breaks crossed by
			// the internal eat step are not counted.
			if (res == '\n')
				_lineNumber++;
			return res;
		}

		private char InternalEatChar()
		{
			// The end of buffered data reads as char 0, without a refill.
			if (_pos >= _endpos)
				return (char)0;

			return _str[_pos++];
		}

		public char CurrChar()
		{
			if (_pos >= _endpos)
				return (char)0;
			return _str[_pos];
		}

		#endregion

		#region Mark/Restore Position

		public void MarkPosition()
		{
			_markedpos = _pos;
		}

		public void RestoreMarkedPosition()
		{
			// Throws when no mark is set or a refill has cleared it; a restore uses up the mark.
			if (_markedpos == -1)
				throw new InvalidOperationException("No marked position");
			_pos = _markedpos;
			_markedpos = -1;
		}

		#endregion

		#region Pass values

		public bool PassDouble(ref double result)
		{
			PassSpace();
			MarkPosition();
			// Takes the longest run of sign, digit, dot and exponent chars and hands it to
			// NumberFormatter.TryParse; "12.5e3,x" gives the run "12.5e3" and stops before the
			// comma. On failure the position goes back to the start of the run, after the skipped
			// blanks.
			string invalidChar = @"-+0123456789.eE";
			while (invalidChar.IndexOf(CurrChar()) >= 0)
				InternalEatChar();
			var d = NumberFormatter.TryParse(new string(_str, _markedpos, _pos - _markedpos), out result);
			if (!d)
			{
				RestoreMarkedPosition();
				return false;
			}
			return true;
		}

		public bool PassInt(ref int result)
		{
			PassSpace();
			MarkPosition();
			// Integers follow the same scheme: "12-3" is taken whole, fails int.TryParse, and
			// leaves the position at its start with result set to 0. An empty run also fails.
			string invalidChar = "0123456789-";
			while (invalidChar.IndexOf(CurrChar()) >= 0)
				InternalEatChar();
			if (!int.TryParse(new string(_str, _markedpos, _pos - _markedpos), out result))
			{
				RestoreMarkedPosition();
				return false;
			}
			return true;
		}

		public bool Pass(string st, bool passSpacesOnly = false)
		{
			// Leading blanks stay consumed even on a mismatch; only the chars matched against st
			// are given back.
			for (;;)
			{
				char ch = CurrChar();

				if ((( !passSpacesOnly && ch =='\t' )) || ch == ' ')
					NextChar();
				else
					break;
			}

			// The comparisons below never refill, so this mark lasts until the restore; the end of
			// buffered data gives char 0, which fails against any non-zero char of st.
			_markedpos = _pos;
			for (int i = 0; i < st.Length; i++)
			{
				char c1 = InternalEatChar();
				Char c2 = st[i];
				// ASCII chars use the case-insensitive table; others must match exactly.
				if ((c1 >= 127 || c2 >= 127) ? c1 != c2 : !_comparemap[c1, c2])
				{
					RestoreMarkedPosition();
					return false;
				}
			}
			return true;
		}

    public bool CanPassJustCSV()
    {
      // Skips spaces, then consumes one tab, comma or semicolon and returns true; the spaces stay
      // consumed when it returns false.
      for(;;)
      {
        if( CurrChar()==' ' )
          NextChar();
        else
          break;
      }
      switch( CurrChar() )
      {
        case '\t':
        case ',' :
        case ';' :
        {
          NextChar();
          return true; 
        }
  
        default:
          break;
      }
      return false;
    }
    
		public bool Match(string st)
		{
			// Looks at the next chars case-insensitively without consuming them; returns false
			// when fewer than st.Length chars remain after the refill.
			InternalFillBuffer();
			if (_endpos - _pos < st.Length)
			{
				return false;
			}
			return string.Compare(st, new string(_str, _pos, st.Length), true) == 0;
		}

		public void PassSpace()
		{
			for(;;)
			{
  			char ch = CurrChar();

				if ( ch == ' '  || ch =='\t' )
          NextChar();
				else
					break;
			}
		}

		public void PassSpaceOnly()
		{
			for ( ; ; )
			{
				if ( CurrChar() == ' ' )
					NextChar();
				else
					break;
			}
		}
		
		public bool EndOfLine
		{
			get
			{
				// True at the end of data, at "\n" and at "\r\n"; a lone "\r" followed by anything
				// else is not a line end. Nothing is consumed.
				InternalFillBuffer();
				if (_pos >= _endpos)
					return true;
				if (_endpos - _pos < 2)
					return _str[_pos] == '\n';
				return (_str[_pos] == '\r' && _str[_pos + 1] == '\n') ||
					(_str[_pos] == '\n');
			}
		}

		public string PassCSV(bool tabOnly = false)
		{
			// Returns null only when the line, after spaces, is already at its end; an empty field
			// between two separators gives "". The separator and the line break are left for the
			// caller, and trailing blanks stay in the value, so "ab ,c" yields "ab ". With tabOnly
			// set, commas and semicolons become part of the value.
			PassSpaceOnly();

			if (EndOfLine)
				return null;

			var sb = new StringBuilder();
			if (tabOnly)
			{
				while (!EndOfLine && CurrChar() != '\t')
					sb.Append(NextChar());
				
			}
			else
			{
				while (!EndOfLine && CurrChar() != ',' && CurrChar() != '\t' && CurrChar() != ';')
					sb.Append(NextChar());
			}
			return sb.ToString();
		}

		public string PassDelimeted(string delimeters)
		{
			// Stops before any char of delimeters without consuming it, and skips only spaces
			// first; the char overload below also skips tabs before reading.
			PassSpaceOnly();
			if (EndOfLine)
				return null;
			var sb = new StringBuilder();
			while (!EndOfLine && delimeters.IndexOf((char)CurrChar()) < 0)
			{
				sb.Append(NextChar());
			}
			return sb.ToString();
		}

		public string PassDelimeted(char delimeter)
		{
			PassSpace();
			if (EndOfLine)
				return null;
			var sb = new StringBuilder();
			while (!EndOfLine && CurrChar() != delimeter)
			{
				sb.Append(NextChar());
			}
			return sb.ToString();
		}

		public string PassLine()
		{
			var sb = new StringBuilder();
			while (!End)
			{
				// Consumes one line end; "\r\n" and "\n\r" are swallowed as a single break.
				char ch = NextChar();
				if (ch == '\r' || ch == '\n')
				{
					char next = CurrChar();
					// Two equal breaks such as "\n\n" are not merged, so the second gives an empty
					// line on the next call; at the end of data "" is returned, the same as for an
					// empty line.
					if ((next == '\r' || next == '\n') && next != ch)
						NextChar();
					break;
				}
				sb.Append(ch);
			}
			return sb.ToString();
		}

		public void SkipLine()
		{
			while (!End)
			{
				// Each Pass call skips spaces and tabs before matching, so the loop stops right
				// after the first comma or semicolon, or at the end of data; line breaks are
				// stepped over like any other char.
				if(  Pass(",") || Pass("\t") || Pass(";") )
          break;
        NextChar();
			}
		}

		public string PassWord()
		{
			// Reads letters, digits, '$' and '_'; the char that ends the word is consumed too, so
			// "ab,c" returns "ab" with the position after the comma.
			PassSpace();
			var sb = new StringBuilder();
			int n;
			while( (n = InternalEatChar()) != -1)
			{
				char ch = (char)n;
				if( char.IsLetterOrDigit(ch) || ch == '$' || ch == '_')
					sb.Append(ch);
				else
					break;
			}
			return sb.ToString();
		}

		public string PeekWord()
		{
			// Reads only letters and digits, with no '$' or '_', and restores the position
			// afterwards, but the leading blanks stay consumed.
			PassSpace();
			MarkPosition();
			var sb = new StringBuilder();
			int n;
			while((n = InternalEatChar()) != -1)
			{
				char ch = (char)n;
				if (char.IsLetterOrDigit(ch))
					sb.Append(ch);
				else
					break;
			}
			RestoreMarkedPosition();
			return sb.ToString();
		}

		public bool PassQuotedString(ref string str, bool passSpacesOnly = false)
		{
			if(passSpacesOnly)
        PassSpaceOnly();
      else
        PassSpace();
        
			// Text runs to the next quote; backslash-r and backslash-n become CR and LF, and any
			// other escaped char is taken as it is, so a backslash before a quote yields a quote.
			// Reaching char 0 before the closing quote, which includes the end of buffered data,
			// throws InvalidOperationException.
			if (!Pass("\"", passSpacesOnly))
				return false;
			MarkPosition();
			var sb = new StringBuilder();
			int n;

			while ((n = InternalEatChar()) != 0)
			{
				char ch = (char)n;
				if (ch == '"')
					break;
				else
					if (ch == '\\')
					{
						n = NextChar();
						if (n == -1)
							throw new InvalidOperationException("Unexpected end of stream");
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
			if (n == 0)
				throw new InvalidOperationException("Unexpected end of stream");
			str = sb.ToString();
			return true;
		}

		public bool PassPair(ref int number, ref string value)
		{
			// Reads one DXF group: a trimmed integer code line, then a trimmed value line. An
			// empty code line, which is also what the end of data gives, returns false; a
			// non-numeric one throws InvalidDataException.
			string s = PassLine().Trim();
			if (s == string.Empty)
			{
				return false;
			}

			if (!int.TryParse(s, out number))
			{
				throw new InvalidDataException("expecting numeric");
			}

			value = PassLine().Trim();
			return true;

		}

		public bool SkipToSection(string sectionName)
		{
			// Looks for a code-0 SECTION whose following code-2 name equals sectionName at nesting
			// level 1, and stops after that name group. ENDSEC lowers the level, and a code-0 EOF
			// or the end of data returns false. For example, SECTION/HEADER (level 1, no match),
			// then ENDSEC (level 0), then SECTION/ENTITIES (level 1) finds ENTITIES.
			int nestLevel = 0;
			int number = 0;
			string s1 = string.Empty;
			while (PassPair(ref number, ref s1))
			{
				if (number == 0 && s1 == "SECTION")
				{
					nestLevel++;
					if (!PassPair(ref number, ref s1))
					{
						return false;
					}

					if (number != 2)
					{
						continue;
					}

					if (s1 != sectionName)
					{
						continue;
					}

					if (nestLevel > 1)
					{
						continue;
					}

					return true;
				}

				if (number == 0 && s1 == "ENDSEC")
				{
					nestLevel--;
				}
				else if (number == 0 && s1 == "EOF")
				{
					break;
				}
			}

			return false;
		}

		public string PassDXF(DXFItems items)
		{
			// Stores every group before the next code-0 group into items, which ignores
			// unregistered codes, and returns the value of that code-0 group. Running out of
			// groups first throws, because number is then not 0.
			int number = -1;
			string section = string.Empty;
			while (PassPair(ref number, ref section) && number != 0)
			{
				items.SetItem(number, section);
			}
			if (number != 0)
			{
				throw new Exception("Invalid group");
			}
			return section;
		}
		#endregion

		#region Nested Types

		/// <summary>
		/// Registered DXF group codes with their defaults. Init puts every default back, so calling
		/// it before PassDXF keeps values from the previous entity out. Add throws on a duplicate
		/// code, and the getters throw on an unregistered code or on text that cannot be parsed.
		/// </summary>
		public class DXFItems
		{
			private Dictionary<int, DxfEntry> items = new Dictionary<int, DxfEntry>();

			#region Nested Types

			internal sealed class DxfEntry
			{
				public string Value;
				public string DefaultValue;
				public DxfEntry(string s)
				{
					Value = s;
					DefaultValue = s;
				}

				public void Init()
				{
					this.Value = this.DefaultValue;
				}
			}
			#endregion
			public DXFItems()
			{
			}

			public void Add(int key, string deflt)
			{
				this.items.Add(key, new DxfEntry(deflt));
			}

			public bool Contains(int key)
			{
				return this.items.ContainsKey(key);
			}

			public void Remove(int key)
			{
				this.items.Remove(key);
			}

			public void Init()
			{
				Dictionary<int, DxfEntry>.ValueCollection.Enumerator items = this.items.Values.GetEnumerator();
				while (items.MoveNext())
				{
					items.Current.Init();
				}
			}

			public double GetDouble(int key)
			{
				if (!this.items.ContainsKey(key))
				{
					throw new Exception(String.Concat(new object[] { "key ", key, " doesn't exist" }));
				}

				double result = 0;
				if (!NumberFormatter.TryParse(this.items[key].Value, out result))
				{
					throw new Exception("item " + key);
				}

				return result;
			}

			public string GetString(int key)
			{
				if (!this.items.ContainsKey(key))
				{
					throw new Exception(String.Concat(new object[] { "key ", key, " doesn't exist" }));
				}

				return this.items[key].Value;
			}

			public int GetInt(int key)
			{
				if (!this.items.ContainsKey(key))
				{
					throw new Exception(String.Concat(new object[] { "key ", key, " doesn't exist" }));
				}
				int result = 0;
				if (!int.TryParse(this.items[key].Value, out result))
				{
					throw new Exception("Int value expected for DXFData " + key);
				}

				return result;
			}

			public void SetItem(int key, string value)
			{
				if (!this.items.ContainsKey(key))
				{
					return;
				}
				this.items[key].Value = value;
			}
		}
		#endregion
	}
	#endregion
}
