using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using BrireLix.SQL.Engine;

/// <summary>
/// A utility class that providing functionality to parse conceptual names from a sql statement.
/// </summary>
internal sealed class SqlScanner
{
    private string text;
    private int pos;
    private int savedPos;
    private ISQLDialect dialect;
    /// <summary>
    /// The trailing (char)0 also lets NUL end a name; an end of text is handled separately through
    /// PeekChar returning -1.
    /// </summary>
    private string nameEndChars = ",\r\n\t ()" + (char)0;
    /// <summary>
    /// Keyword lookup ignores case, so "and" and "And" are both rejected as names.
    /// </summary>
    private Dictionary<string, string> keywords = new Dictionary<string, string>(new KeywordComparer());

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlScanner"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    public SqlScanner(string text)
    {
        this.text = text;
        this.keywords.Add("ALL", "ALL");
        this.keywords.Add("ALTER", "ALTER");
        this.keywords.Add("AND", "AND");
        this.keywords.Add("ANY", "ANY");
        this.keywords.Add("ARRAY", "ARRAY");
        this.keywords.Add("AS", "AS");
        this.keywords.Add("ASENSITIVE", "ASENSITIVE");
        this.keywords.Add("AUTHORIZATION", "AUTHORIZATION");
        this.keywords.Add("BEGIN", "BEGIN");
        this.keywords.Add("BETWEEN", "BETWEEN");
        this.keywords.Add("BIGINT", "BIGINT");
        this.keywords.Add("BINARY", "BINARY");
        this.keywords.Add("BIT", "BIT");
        // The words the statement parser matches as keywords are no names either.
        this.keywords.Add("ASC", "ASC");
        this.keywords.Add("BY", "BY");
        this.keywords.Add("CASE", "CASE");
        this.keywords.Add("CROSS", "CROSS");
        this.keywords.Add("DESC", "DESC");
        this.keywords.Add("DISTINCT", "DISTINCT");
        this.keywords.Add("ELSE", "ELSE");
        this.keywords.Add("END", "END");
        this.keywords.Add("EXCEPT", "EXCEPT");
        this.keywords.Add("FROM", "FROM");
        this.keywords.Add("FULL", "FULL");
        this.keywords.Add("GROUP", "GROUP");
        this.keywords.Add("HAVING", "HAVING");
        this.keywords.Add("IN", "IN");
        this.keywords.Add("INNER", "INNER");
        this.keywords.Add("JOIN", "JOIN");
        this.keywords.Add("LEFT", "LEFT");
        this.keywords.Add("LIKE", "LIKE");
        this.keywords.Add("MINUS", "MINUS");
        this.keywords.Add("NOT", "NOT");
        this.keywords.Add("ON", "ON");
        this.keywords.Add("OR", "OR");
        this.keywords.Add("ORDER", "ORDER");
        this.keywords.Add("OUTER", "OUTER");
        this.keywords.Add("RIGHT", "RIGHT");
        this.keywords.Add("SELECT", "SELECT");
        this.keywords.Add("THEN", "THEN");
        this.keywords.Add("UNION", "UNION");
        this.keywords.Add("WHEN", "WHEN");
        this.keywords.Add("WHERE", "WHERE");
    }

    /// <summary>
    /// Save this instance.
    /// </summary>
    private void Save()
    {
        savedPos = pos;
    }

    /// <summary>
    /// Restore this instance.
    /// </summary>
    private void Restore()
    {
        pos = savedPos;
    }

    /// <summary>
    /// Determines whether the end of the text has been reached.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if the end of the text has been reached; otherwise, <c>false</c>.
    /// </returns>
    public bool AtEnd()
    {
        return pos >= text.Length;
    }

    /// <summary>
    /// Gets the pos.
    /// </summary>
    /// <returns></returns>
    public int Position()
    {
        return pos;
    }

    /// <summary>
    /// Gets the char at pos and advances it.
    /// </summary>
    /// <returns></returns>
    public int ReadChar()
    {
        if (AtEnd())
            return -1;
        return text[pos++];
    }

    /// <summary>
    /// Gets the char at pos.
    /// </summary>
    /// <returns></returns>
    public int PeekChar()
    {
        if (AtEnd())
            return -1;
        return text[pos];
    }

    /// <summary>
    /// Parses a double value.
    /// </summary>
    /// <param name="Value">The value to receive the parsed double value.</param>
    public bool ReadDouble(ref double Value)
    {
        // There is a single save slot, so any helper that calls Save overwrites the position this
        // method restores.
        Save();
        SkipWhitespace();

        if (PeekChar() == '+' || PeekChar() == '-')
            ReadChar();

        // Whitespace between the sign and the digits is skipped, so "- 5" is read as a number.
        SkipWhitespace();

        while ("1234567890".IndexOf((char)PeekChar()) >= 0)
            ReadChar();

        if (PeekChar() == '.')
        {
            ReadChar();
            while ("1234567890".IndexOf((char)PeekChar()) >= 0)
                ReadChar();
        }

        if (PeekChar() == 'e' || PeekChar() == 'E')
        {
            ReadChar();
            if (PeekChar() == '+' || PeekChar() == '-')
                ReadChar();
            while ("1234567890".IndexOf((char)PeekChar()) >= 0)
                ReadChar();
        }

        // TryParse uses the invariant culture, and the substring includes the leading whitespace and
        // sign. For " -1.5e3" the value is -1500.
        if (!double.TryParse(text.Substring(savedPos, pos - savedPos), NumberStyles.Float, CultureInfo.InvariantCulture, out Value))
        {
            Restore();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Parses the int.
    /// </summary>
    /// <param name="Value">The value.</param>
    /// <returns></returns>
    public bool ReadInt(ref int Value)
    {
        Save();
        SkipWhitespace();

        // An optional leading minus sign is accepted, followed by digits only.
        if (PeekChar() == '-')
            ReadChar();
        while ("1234567890".IndexOf((char)PeekChar()) >= 0)
            ReadChar();

        if (!int.TryParse(text.Substring(savedPos, pos - savedPos), out Value))
        {
            Restore();
            return false;
        }
        return true;
    }
    public bool ReadInteger(ref int Value)
    {
        Save();
        SkipWhitespace();

        // Digits only, with no sign, and leading whitespace is allowed.
        while ("1234567890".IndexOf((char)PeekChar()) >= 0)
            ReadChar();
        if (!int.TryParse(text.Substring(savedPos, pos - savedPos), out Value))
        {
            Restore();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Gets the name end chars.
    /// </summary>
    /// <returns></returns>
    public string Terminators()
    {
        return nameEndChars;
    }

    /// <summary>
    /// Sets the name end chars.
    /// </summary>
    /// <param name="value">The value.</param>
    public void Terminators(string value)
    {
        nameEndChars = value;

    }

    /// <summary>
    /// Compares the and skip.
    /// </summary>
    /// <param name="pattern">The pattern.</param>
    /// <returns></returns>
    public bool MatchKeyword(string pattern)
    {
        Save();
        SkipWhitespace();

        for (int i = 0; i < pattern.Length; ++i)
        {
            if (char.ToUpper((char)ReadChar()) != char.ToUpper(pattern[i]))
            {
                Restore();
                return false;
            }
        }

        //next char after the pattern must be a valid character
        if (PeekChar() != -1 && Terminators().IndexOf((char)PeekChar()) < 0)
        {
            Restore();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Compares the no matter what and skip.
    /// </summary>
    /// <param name="pattern">The pattern.</param>
    /// <returns></returns>
    public bool MatchText(string pattern)
    {
        Save();
        SkipWhitespace();

        for (int i = 0; i < pattern.Length; ++i)
        {
            if (char.ToUpper((char)ReadChar()) != char.ToUpper(pattern[i]))
            {
                Restore();
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Skips the white space.
    /// </summary>
    public void SkipWhitespace()
    {
        //space, carriage return, line feed, tab
        while (" \r\n\t".IndexOf((char)PeekChar()) >= 0)
            ReadChar();
    }

    /// <summary>
    /// Parses the string.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public bool ReadQuotedString(ref string value)
    {
        Save();
        // The opening quote may be followed directly by the text of the string.
        if (!MatchText("\""))
            return false;

        StringBuilder sb = new StringBuilder();
        int c;
        while ((c = ReadChar()) != -1)
        {
            char ch = (char)c;
            if (ch == '"')
                break;
            if (ch == '\\')
            {
                c = ReadChar();
                if (c == -1)
                    Fail("Statement invalid");
                ch = (char)c;
                // Only \r and \n are translated; any other escaped character, including a quote or
                // a backslash, is kept as is.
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

        // A string with no closing quote throws a StatementParseException instead of returning
        // false.
        if (c == -1)
            Fail("Statement invalid");

        value = sb.ToString();
        return true;
    }
    /// <summary>
    /// Parses the string.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public bool ReadSingleQuotedString(ref string value)
    {
        SkipWhitespace();

        if (!MatchText("'"))
            return false;

        Save();
        StringBuilder sb = new StringBuilder();
        int c;
        while ((c = ReadChar()) != -1)
        {
            char ch = (char)c;
            // A doubled quote stands for one quote inside the string, so 'it''s' reads it's.
            if (ch == '\'' && PeekChar() != '\'')
                break;
            else
                sb.Append(ch == '\'' ? (char)ReadChar() : ch);
        }

        if (c == -1)
            Fail("Statement invalid");

        value = sb.ToString();
        return true;
    }

    /// <summary>
    /// Parses the precise string.
    /// </summary>
    /// <param name="match">The match.</param>
    /// <returns></returns>
    public string ReadUntil(char match)
    {
        Save();
        SkipWhitespace();

        StringBuilder sb = new StringBuilder();
        bool found = false;
        int c;
        while ((c = ReadChar()) != -1)
        {
            char ch = (char)c;
            if (ch == match)
            {
                found = true;
                break;
            }
            else
                sb.Append(ch);
        }

        // If the delimiter never appears, the position is restored and null is returned; the
        // delimiter itself is consumed and not included.
        if (found)
            return sb.ToString();
        Restore();
        return null;
    }

    /// <summary>
    /// Gets the dialect.
    /// </summary>
    /// <returns></returns>
    public ISQLDialect Dialect()
    {
        return dialect;
    }

    /// <summary>
    /// Sets the dialect.
    /// </summary>
    /// <param name="value">The value.</param>
    public void Dialect(ISQLDialect value)
    {
        dialect = value;
    }

    /// <summary>
    /// Parses a column name.
    /// </summary>
    /// <returns>The parsed name, or null if no name was found.</returns>
    public QualifiedName ReadColumnName()
    {
        // Parse the left-most name part (catalog, schema, table, or column)
        int savedPos = pos;
        string part1 = ReadName();
        if (part1 == null)
        {
            // A bare * is allowed only as the last part of the name, as in "*" or "t.*".
            if (!MatchKeyword("*"))
            {
                return null;
            }
            part1 = "*";
        }
        SkipWhitespace();

        // Look for a "." for a catalog.schema.table name part
        if (PeekChar() != '.')
        {
            return new QualifiedName(ObjectNames.Normalize(part1, dialect));
        }

        // Parse the second name part
        if (part1 == "*")
            Fail("SQL statement is invalid");
        ReadChar();
        string part2 = ReadName();
        if (part2 == null)
        {
            if (MatchKeyword("*"))
            {
                part2 = "*";
            }
            else
            {
                // When a part after a dot is missing, the method rewinds to the start of the whole
                // name and returns null.
                pos = savedPos;
                return null;
            }
        }
        SkipWhitespace();

        // Look for a "."
        if (PeekChar() != '.')
        {
            return new QualifiedName(ObjectNames.Normalize(part1, dialect), ObjectNames.Normalize(part2, dialect));
        }

        // Parse the third name part
        if (part2 == "*")
            Fail("SQL statement is invalid");
        ReadChar();
        string part3 = ReadName();
        if (part3 == null)
        {
            if (MatchKeyword("*"))
            {
                part3 = "*";
            }
            else
            {
                pos = savedPos;
                return null;
            }
        }
        SkipWhitespace();

        // Look for a "."
        if (PeekChar() != '.')
        {
            return new QualifiedName(
                ObjectNames.Normalize(part1, dialect),
                ObjectNames.Normalize(part2, dialect),
                ObjectNames.Normalize(part3, dialect));
        }

        // Parse the forth name part
        if (part3 == "*")
            Fail("SQL statement is invalid");
        ReadChar();
        string part4 = ReadName();
        if (part4 == null)
        {
            if (MatchKeyword("*"))
            {
                part4 = "*";
            }
            else
            {
                pos = savedPos;
                return null;
            }
        }

        // Return the name value
        return new QualifiedName(
            ObjectNames.Normalize(part1, dialect),
            ObjectNames.Normalize(part2, dialect),
            ObjectNames.Normalize(part3, dialect),
            ObjectNames.Normalize(part4, dialect));
    }

    /// <summary>
    /// Parses a table reference name.
    /// </summary>
    /// <returns>The table reference, or null if no name was found.</returns>
    public TableReference ReadTableReference()
    {
        // Parse the left-most name part (catalog, schema, table, or column)
        int savedPos = pos;
        string part1 = ReadName();
        if (part1 == null)
        {
            return null;
        }
        SkipWhitespace();

        // Look for a "." for a catalog.schema.table name part
        if (PeekChar() != '.')
        {
            return new TableReference(ObjectNames.Normalize(part1, dialect));
        }

        // Parse the second name part
        ReadChar();
        string part2 = ReadName();
        if (part2 == null)
        {
            pos = savedPos;
            return null;
        }
        SkipWhitespace();

        // Look for a "."
        if (PeekChar() != '.')
        {
            return new TableReference(ObjectNames.Normalize(part1, dialect), ObjectNames.Normalize(part2, dialect));
        }

        // Parse the third name part
        ReadChar();
        string part3 = ReadName();
        if (part3 == null)
        {
            pos = savedPos;
            return null;
        }

        // Return the name value
        return new TableReference(
            ObjectNames.Normalize(part1, dialect),
            ObjectNames.Normalize(part2, dialect),
            ObjectNames.Normalize(part3, dialect)
        );
    }

    /// <summary>
    /// Determines whether char is a valid name first char.
    /// </summary>
    /// <param name="ch">The char to check.</param>
    /// <returns>
    /// 	<c>true</c> if the specified ch is valid name first char; otherwise, <c>false</c>.
    /// </returns>
    private bool IsValidNameFirstChar(int ch)
    {
        // The dialect must be set before this is called, because ReadName dereferences it.
        return Char.IsLetter((char)ch) || ch == '_' || ch == '$';
    }

    /// <summary>
    /// Determines whether char is a valid name char.
    /// </summary>
    /// <param name="ch">The char to check.</param>
    /// <returns>
    /// 	<c>true</c> if the specified ch is valid name char; otherwise, <c>false</c>.
    /// </returns>
    private bool IsValidNameChar(int ch)
    {
        return Char.IsLetterOrDigit((char)ch) || ch == '_' || ch == '$';
    }

    /// <summary>
    /// Parse a database name with dialect-specific beginning and ending quote.
    /// </summary>
    /// <returns>Name.</returns>
    public string ReadName()
    {
        SkipWhitespace();

        // First look for a quoting name
        if (PeekChar() == dialect.StartNameQuote()[0])
        {
            // The opening quote is consumed first and the text between the quotes is returned: for
            // "[My Col]" the result is "My Col".
            int quoteStart = pos;
            ReadChar();
            string name = ReadUntil(dialect.EndNameQuote()[0]);
            if (name != null)
                name = text.Substring(quoteStart + 1, pos - quoteStart - 2);
            else
                pos = quoteStart;
            return name;
        }

        // Look for anything from A-Z
        if (!IsValidNameFirstChar(PeekChar()))
            return null;
        int start = pos;
        while (IsValidNameChar(PeekChar()))
            ReadChar();

        var name2 = text.Substring(start, pos - start);
        // A keyword is refused as a bare name and the position is put back; bracketed keywords are
        // still accepted.
        if (keywords.ContainsKey(name2))
        {
            pos = start;
            return null;
        }

        return name2;
    }

    /// <summary>
    /// Gets the keywords that are not accepted as names.
    /// </summary>
    /// <returns></returns>
    public IDictionary<string, string> Keywords()
    {
        return keywords;
    }

    /// <summary>
    /// Matches a keyword followed by its fixed suffix.
    /// </summary>
    /// <param name="pattern">The keyword.</param>
    /// <returns></returns>
    public bool MatchPrefix(string pattern)
    {
        int saved = pos;
        if (!MatchKeyword(pattern))
            return false;
        // An opening parenthesis must follow the keyword; otherwise the position rewinds to before
        // the keyword.
        if (!MatchText("("))
        {
            pos = saved;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fails the specified message.
    /// </summary>
    /// <param name="msg">The message.</param>
    private void Fail(string msg)
    {
        // The exception carries the full text and the current position, which points to where
        // scanning stopped.
        throw new StatementParseException(msg, text, pos);
    }

    private sealed class KeywordComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return string.Compare(x, y, true) == 0;
        }

        public int GetHashCode(string obj)
        {
            return obj.ToLower().GetHashCode();
        }
    }
}
