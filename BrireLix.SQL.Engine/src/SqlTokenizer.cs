/*
 * Scans a SQL string from left to right with a single cursor and offers try-read methods for
 * numbers, quoted strings, literals, keywords, identifiers and dotted names. Each try method
 * either consumes its token or restores the cursor from one saved mark. Reserved words sit in a
 * case-insensitive dictionary so that ReadIdentifier can refuse them, and the dialect set through
 * SetDialect supplies the name quote and the normalisation for every name read.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class SqlTokenizer
{
	private string		_buffer;
	private int			_pos;
	/// <summary>
	/// The single saved mark used by Remember and Reset; any method that calls Remember overwrites
	/// the mark its caller set.
	/// </summary>
	private int			_mytest;
	private ISQLDialect	_dialect;
	/// <summary>
	/// Delimiters that may follow a keyword in MatchKeyword; SkipWhitespace always uses the fixed
	/// set of space, tab, CR and LF instead.
	/// </summary>
	private string		_whitespace=" \t\r\n";
	private Dictionary<string,string>	_reserved=new Dictionary<string,string>(new SqlTokenizer.KeywordComparer());

	public SqlTokenizer(string buffer)
	{
		_buffer=buffer;

		_reserved.Add(Keyword.As,Keyword.As);
		_reserved.Add(Keyword.Between,Keyword.Between);
		_reserved.Add(Keyword.Case,Keyword.Case);
		_reserved.Add(Keyword.Desc,Keyword.Desc);
		_reserved.Add(Keyword.Distinct,Keyword.Distinct);
		_reserved.Add(Keyword.Having,Keyword.Having);
		_reserved.Add(Keyword.Inner,Keyword.Inner);
		_reserved.Add(Keyword.Intersect,Keyword.Intersect);
		_reserved.Add(Keyword.Left,Keyword.Left);
		_reserved.Add(Keyword.Like,Keyword.Like);
		_reserved.Add(Keyword.Natural,Keyword.Natural);
		_reserved.Add(Keyword.Right,Keyword.Right);
		_reserved.Add(Keyword.Where,Keyword.Where);
	}

	private void Remember()
	{
		_mytest=_pos;
	}

	///	Reset position to the beginning of the last token
	private void Reset()
	{
		_pos=_mytest;
	}

	public bool IsAtEnd()
	{
		return _pos>=_buffer.Length;
	}

	public int GetPosition()
	{
		return _pos;
	}

	public int ReadChar()
	{
		if (IsAtEnd())
			return -1;

		return _buffer[_pos++];
	}

	public int PeekChar()
	{
		if (IsAtEnd())
			return -1;

		return _buffer[_pos];
	}

	public bool TryReadDouble(ref double d)
	{
		// The mark is taken before whitespace is skipped, so the parsed text includes leading
		// blanks, which NumberStyles.Float accepts; "  -1.5e3" is parsed whole and d becomes
		// -1500.
		Remember();
		SkipWhitespace();

		if ((char)PeekChar()=='+' || (char)PeekChar()=='-')				// Sign
			ReadChar();

		SkipWhitespace();

		while (@"0123456789".IndexOf((char)PeekChar())>=0)					// Int
			ReadChar();

		if ((char)PeekChar()=='.')											// Mantissa
		{
			ReadChar();
			while (@"0123456789".IndexOf((char)PeekChar())>=0)
				ReadChar();
		}
											
		if ((char)PeekChar()=='e' || (char)PeekChar()=='E')				
		{
			ReadChar();

			if ((char)PeekChar()=='+' || (char)PeekChar()=='-')			// Exponent sign
				ReadChar();

			while (@"0123456789".IndexOf((char)PeekChar())>=0)				// Exponent
				ReadChar();
		}
		
		if (!double.TryParse(_buffer.Substring(_mytest,_pos-_mytest),NumberStyles.Float,CultureInfo.InvariantCulture,out d))
		{
			// Where nothing numeric was read, as at "abc", only blanks remain, the parse fails and
			// the cursor returns to the mark.
			Reset();
			return false;
		}

		return true;
	}

	/// <summary>
	/// Reads unsigned digits only; at "42x" it returns 42 and stops before x, and a run too large
	/// for int fails the parse and restores the cursor.
	/// </summary>
	public bool TryReadInt(ref int d)
	{
		Remember();
		SkipWhitespace();

		while (@"0123456789".IndexOf((char)PeekChar())>=0)					// Int
			ReadChar();

		if (!int.TryParse(_buffer.Substring(_mytest,_pos-_mytest),out d))
		{
			Reset();
			return false;
		}

		return true;
	}

	public bool TryReadDigits(ref int d)
	{
		Remember();
		SkipWhitespace();

		while (@"0123456789".IndexOf((char)PeekChar())>=0)					// Int
			ReadChar();

		if (!int.TryParse(_buffer.Substring(_mytest,_pos-_mytest),out d))
		{
			Reset();
			return false;
		}

		return true;
	}

	public string GetDelimiters()
	{
		return _whitespace;
	}

	public void SetDelimiters(string ws)
	{
		_whitespace=ws;
	}

	///	Read given token. Returns false if next token is not given string, unchanged position
	public bool MatchKeyword(string s)
	{
		Remember();
		SkipWhitespace();

		for (int i=0;i<s.Length;i++)
		{
			if (char.ToUpper((char)ReadChar())!=char.ToUpper(s[i]))
			{
				Reset();
				return false;
			}
		}

		// The match must end at the end of the text or at a delimiter, so MatchKeyword("AS")
		// accepts "as x" but rejects "ASC" and restores the cursor.
		if (PeekChar()==-1 || _whitespace.IndexOf((char)PeekChar())>=0)
			return true;

		Reset();
		return false;
	}

	public bool MatchText(string s)
	{
		Remember();
		SkipWhitespace();

		for (int i=0;i<s.Length;i++)
		{
			if (char.ToUpper((char)ReadChar())!=char.ToUpper(s[i]))
			{
				Reset();
				return false;
			}
		}
		return true;
	}

	///	Skip white space
	public void SkipWhitespace()
	{
		while (" \t\r\n".IndexOf((char)PeekChar())>=0)
			ReadChar();
	}

	/// <summary>
	/// Reads a double-quoted string: backslash-r and backslash-n become CR and LF, and a backslash
	/// before any other character keeps that character, so a\"b yields a"b. Running out of text
	/// before the closing quote throws.
	/// </summary>
	public bool TryReadString(ref string s)
	{
		Remember();

		if (!MatchText(@""""))
			return false;

		StringBuilder	b=new StringBuilder();
		int				c;

		while ((c=ReadChar())!=-1)
		{
			char	th=(char)c;

			if (th=='"')
				break;
			else if (th=='\\')
			{
				c=ReadChar();

				if (c==-1)
					ThrowError("Unexpected end of string encountered in quote");

				th=(char)c;

				if (th=='r')
					b.Append('\r');
				else if (th=='n')
					b.Append('\n');
				else
					b.Append(th);
			}
			else
				b.Append(th);
		}

		if (c==-1)
			ThrowError("Unexpected end of string encountered in quote");

		s=b.ToString();
		return true;
	}

	/// <summary>
	/// The literal ends at the first single quote and no escape is recognised, so 'abc' yields abc;
	/// an unterminated literal throws.
	/// </summary>
	public bool TryReadLiteral(ref string s)
	{
		SkipWhitespace();

		if (!MatchText(@"'"))
			return false;

		Remember();

		StringBuilder	b=new StringBuilder();
		int				c;

		while ((c=ReadChar())!=-1)
		{
			char	th=(char)c;

			if (th=='\'')
				break;

			b.Append(th);
		}

		if (c==-1)
			ThrowError("Unexpected end of string encountered in quote");

		s=b.ToString();
		return true;
	}

	/// <summary>
	/// Skips leading blanks and returns the text before c, consuming c itself; if c never appears,
	/// it returns null with the cursor back before the blanks.
	/// </summary>
	public string ReadUntil(char c)
	{
		Remember();
		SkipWhitespace();

		StringBuilder	b=new StringBuilder();
		bool			found=false;
		int				ch;

		while ((ch=ReadChar())!=-1)
		{
			char	th=(char)ch;

			if (th==c)
			{
				found=true;
				break;
			}

			b.Append(th);
		}

		if (found)
			return b.ToString();

		Reset();
		return null;
	}

	public ISQLDialect GetDialect()
	{
		return _dialect;
	}

	public void SetDialect(ISQLDialect dialect)
	{
		_dialect=dialect;
	}

	/// <summary>
	/// Reads up to four dot-separated parts, each an identifier or *, and picks the ObjectName
	/// constructor by the number of parts, so dbo.Orders.Id becomes schema dbo, table Orders and
	/// column Id.
	/// </summary>
	public ObjectName ReadObjectName()
	{
		int				save=_pos;
		string			name0=ReadIdentifier();

		if (name0==null)
		{
			// A * only matches when followed by the end of the text or a delimiter, as
			// MatchKeyword requires.
			if (!MatchKeyword(@"*"))
				return null;

			name0=@"*";
		}

		SkipWhitespace();
	
		if (PeekChar()!='.')
			return new ObjectName(ObjectNames.Normalize(name0,_dialect));

		if (name0==@"*")
			ThrowError("Bad table column");

		_pos++;
		
		string name1=ReadIdentifier();
	
		if (name1==null)
		{
			if (MatchKeyword(@"*"))
				name1=@"*";
			else
			{
				// A dot not followed by a name or * rewinds to the start of the whole name and
				// returns null.
				_pos=save;
				return null;
			}
		}

		SkipWhitespace();
		
		if (PeekChar()!='.')
			return new ObjectName(ObjectNames.Normalize(name0,_dialect),ObjectNames.Normalize(name1,_dialect));

		if (name1==@"*")
			ThrowError("Bad table column");

		_pos++;
		
		string name2=ReadIdentifier();
	
		if (name2==null)
		{
			if (MatchKeyword(@"*"))
				name2=@"*";
			else
			{
				_pos=save;
				return null;
			}
		}

		SkipWhitespace();
		
		if (PeekChar()!='.')
			return new ObjectName(ObjectNames.Normalize(name0,_dialect),ObjectNames.Normalize(name1,_dialect),ObjectNames.Normalize(name2,_dialect));

		if (name2==@"*")
			ThrowError("Bad table column");

		_pos++;
		
		string name3=ReadIdentifier();
	
		if (name3==null)
		{
			if (MatchKeyword(@"*"))
				name3=@"*";
			else
			{
				_pos=save;
				return null;
			}
		}

		return new ObjectName(ObjectNames.Normalize(name0,_dialect),ObjectNames.Normalize(name1,_dialect),ObjectNames.Normalize(name2,_dialect),ObjectNames.Normalize(name3,_dialect));
	}

	public TableReference ReadTableReference()
	{
		int		save=_pos;
		string	name0=ReadIdentifier();

		if (name0==null)
			return null;

		SkipWhitespace();
	
		if (PeekChar()!='.')
			return new TableReference(ObjectNames.Normalize(name0,_dialect));

		_pos++;
		
		string name1=ReadIdentifier();
	
		if (name1==null)
		{
			_pos=save;
			return null;
		}

		SkipWhitespace();
		
		if (PeekChar()!='.')
			return new TableReference(ObjectNames.Normalize(name0,_dialect),ObjectNames.Normalize(name1,_dialect));

		_pos++;
		
		string name2=ReadIdentifier();
	
		if (name2==null)
		{
			_pos=save;
			return null;
		}

		return new TableReference(ObjectNames.Normalize(name0,_dialect),ObjectNames.Normalize(name1,_dialect),ObjectNames.Normalize(name2,_dialect));
	}

	private bool IsValidStartOfIdentifier(int c)
	{
		return (char.IsLetter((char)c) || c=='_' || c=='$');
	}

	private bool IsValidInIdentifier(int c)
	{
		return (char.IsLetterOrDigit((char)c) || c=='_' || c=='$' );
	}

	public string ReadIdentifier()
	{
		SkipWhitespace();

		// A name starting with the dialect's start quote is read up to the next end quote and
		// skips the reserved-word check; SetDialect must have been called first.
		if (PeekChar()==_dialect.StartNameQuote()[0])
		{
			int			end=_buffer.IndexOf(_dialect.EndNameQuote()[0],_pos+1);
			string		s=(end>=0) ? _buffer.Substring(_pos,end-_pos) : null;

			if (end>=0)
				_pos=end+1;

				if (s!=null)
					s=s.Substring(1);

			return s;
		}

		// Unquoted names start with a letter, _ or $ and continue with letters, digits, _ or $.
		if (!IsValidStartOfIdentifier(PeekChar()))
			return null;

		// Try and read
		int		start=_pos;

		while (IsValidInIdentifier(PeekChar()))
			ReadChar();

		string token=_buffer.Substring(start,_pos-start);

		// A reserved word, matched without regard to case, is not a name: the cursor goes back to
		// its start and null is returned, leaving the word unread for the caller.
		if (_reserved.ContainsKey(token))
		{
			_pos=start;
			return null;
		}

		return token;
	}

	/// <summary>
	/// Returns the live dictionary, so changes made through it affect ReadIdentifier.
	/// </summary>
	public IDictionary<string,string> GetKeywords()
	{
		return _reserved;
	}

	public bool TryReadKeyword(string s)
	{
		int		save=_pos;

		if (!MatchKeyword(s))
			return false;

		if (!MatchText(""))
		{
			_pos=save;
			return false;
		}

		return true;
	}

	private void ThrowError(string message)
	{
		throw new StatementParseException(message,_buffer,_pos);
	}

	/// <summary>
	/// Treats keywords as equal regardless of case, hashing the lower-cased text so that equal keys
	/// share a hash.
	/// </summary>
	private sealed class KeywordComparer : IEqualityComparer<string>
	{
		public KeywordComparer()
		{
		}

		public bool Equals(string x, string y)
		{
			return string.Compare(x,y,true)==0;
		}

		public int GetHashCode(string s)
		{
			return s.ToLower().GetHashCode();
		}
	}
}
