using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// For simple methods of scanning script calls
    /// </summary>
    public class StringParser
    {
        /// <summary>
        /// Current string
        /// </summary>        
        string str = string.Empty;

        /// <summary>
        /// Our offset in the string
        /// </summary>
        int iPos;

        /// <summary>
        /// Backup
        /// </summary>
        int backupPos;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text"></param>
        public StringParser(string text)
        {
            str = text;
        }

        static Regex regSpaceEOL = new Regex(@"[\s]*",
            RegexOptions.Compiled | RegexOptions.Multiline);

        static Regex regComment2 = new Regex(@"/\*((\*[^/])|[^\*])*(\*/|$)",
            RegexOptions.Compiled | RegexOptions.Multiline);

        static Regex quoteRegexp = new Regex("\"(\\\\.|[^\\\\\"])*(\"|$)",
            RegexOptions.Compiled | RegexOptions.Multiline);

        static Regex variableNameReg = new Regex(@"[a-zA-Z_][a-zA-Z0-9_]*",
                    RegexOptions.Compiled | RegexOptions.Multiline);

        /// <summary>
        /// Gets/Sets the text
        /// </summary>
        public string Text
        {
            get { return str; }
            set
            {
                str = value;
            }
        }

        /// <summary>
        /// String Position
        /// </summary>
        public int Position
        {
            get { return iPos; }
        }        

        /// <summary>
        /// Back up one deep
        /// </summary>
        void Backup()
        {
            backupPos = iPos;
        }

        /// <summary>
        /// Returns to the backed up position
        /// </summary>
        void Restore()
        {
            iPos = backupPos;
        }

        /// <summary>
        /// Tries to pass 'ch'. If char is not the next significant character,
        /// it will return false
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public bool Pass(char ch)
        {
            PassSpace();

            if (iPos >= str.Length)
                return false;

            if (str[iPos] == ch)
            {
                iPos++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns whether we're at the end of a string
        /// </summary>
        public bool EOS
        {
            get { return iPos >= str.Length; }
        }

        /// <summary>
        /// Gets the next character. Advances iPos. Returns -1 if at end of string 
        /// </summary>
        /// <returns></returns>
        public int NextChar()
        {
            if (EOS)
                return -1;

            return str[iPos++];
        }

        /// <summary>
        /// Gets the next character without advancing iPos. Returns -1 if at end of string 
        /// </summary>
        /// <returns></returns>
        public int CurrChar()
        {
            if (EOS)
                return -1;

            return str[iPos];
        }


        /// <summary>
        /// Returns the number of chars ahead this regular expression matched.
        /// 0 in case it did not match at all, or is implicitly 0 length	
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        public int Match(Regex reg)
        {
            PassSpace();
            Match match = reg.Match(str, iPos);
            return match.Index == iPos ? match.Length : 0;
        }

        /// <summary>
        /// Returns whether the text at the current position matches str, ignoring case
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool Match(string str)
        {
            if (iPos + str.Length > this.str.Length)
                return false;

            return string.Compare(this.str.Substring(iPos, str.Length), str, true) == 0;
        }

        /// <summary>
        /// Gets the character at the specified character position in the buffer
        /// </summary>
        public char this[int index]
        {
            get { return str[index]; }
        }

        /// <summary>
        /// Passes the regular expression. Any number of spaces/comments
        /// before the match is passed onward
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        public string Pass(Regex reg)
        {
            PassSpace();
            Match match = reg.Match(str, iPos);

            if (match.Length == 0 || match.Index != iPos)
                return null;

            iPos += match.Length;
            return match.Value;
        }

        /// <summary>
        /// Tries to pass the entire string st. If the string does not match,
        /// we will return false
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        public bool Pass(string st)
        {
            PassSpace();

            int i = 0;
            // Compares character by character, ignoring case through ToUpper, and stops at the end
            // of the text, so a partial match at the end returns false.
            for (; i < st.Length && iPos + i < str.Length && Char.ToUpper(st[i]) == Char.ToUpper(str[iPos + i]); i++) ;

            if (i == st.Length)
            {
                iPos += i;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Length of the text
        /// </summary>
        public int Length
        {
            get { return str.Length; }
        }

        /// <summary>
        /// Skips past white space and comments
        /// </summary>
        public void PassSpace()
        {
            bool inspace = true;

            while (inspace)
            {
                inspace = false;

                while (iPos < str.Length && Char.IsWhiteSpace(str[iPos]))
                {
                    iPos++;
                    inspace = true;
                }

                // Skip comments
                Match match = regComment2.Match(str, iPos);
                int commentLength = match.Index == iPos ? match.Length : 0;
                iPos += commentLength;

                inspace |= (commentLength > 0);
            }
        }

        /// <summary>
        /// Passes a quoted string
        /// </summary>
        public string PassQuotedString()
        {
            PassSpace();
            string quoted = Pass(quoteRegexp);

            if (quoted == null)
                return quoted;

            // An unterminated quote matched up to the end of the text keeps its final character
            // here.
            int closing = quoteRegexp.Match(quoted).Groups[2].Length;
            return quoted.Substring(1, quoted.Length - 1 - closing);
        }

        /// <summary>
        /// Extracts a quoted expression from the input string
        /// from within start and end
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public string PassQuoted(string start, string end)
        {
            PassSpace();

            if (!Pass(start))
                return null;

            StringBuilder code = new StringBuilder();
            bool found = false;
            while (iPos < str.Length)
            {
                if (Match(end))
                {
                    iPos += end.Length;
                    found = true;
                    break;
                }

                code.Append(str[iPos]);
                iPos++;
            }

            if (!found)
                return null;

            return code.ToString();
        }

        /// <summary>
        /// Passes a script variable name
        /// </summary>
        /// <returns></returns>
        public bool PassVariableName(ref string ws)
        {
            PassSpace();
            ws = Pass(variableNameReg);

            if (ws == null)
                return false;            

            return true;            
        }

        /// <summary>
        /// Passes a number, restoring the position if it cannot be parsed
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool PassDouble(ref double result)
        {
            PassSpace();
            Backup();

            string test = "0.0123456789";
            while ( test.IndexOf((char)this.CurrChar()) >= 0)
                this.NextChar();

            // Parsing uses the invariant culture, so '.' is always the decimal
            // separator. An empty run fails to parse and the
            // position is restored.
            if ( ! double.TryParse(str.Substring(backupPos, iPos - backupPos), NumberStyles.Float, CultureInfo.InvariantCulture, out result ) )
            {
                Restore();
                return false;
            }

            return true;            
        }
    }
}
