/*
 * Parses tokens from an in-memory string by moving an index, with one saved location used to
 * rewind failed number and geocode attempts. Reads past the end return -1 instead of a char. Most
 * helpers skip whitespace (space, CR, LF, tab) first, and that whitespace stays consumed even when
 * the token does not match. The two PassString overloads record which delimiter ended the field,
 * exposed through Delimeter.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public sealed class StringParser
    {
        private string sourceString;
        private int currIndex;
        /// <summary>
        /// A single slot that each SetStartLocation overwrites, so only the most recent start can
        /// be restored.
        /// </summary>
        private int savedLocation;
        /// <summary>
        /// Set only when a PassString overload stops on a delimiter; it keeps its old value when a
        /// field runs to the end of the string.
        /// </summary>
        private char delim;

        public StringParser(string st)
        {
            sourceString = st;
        }

        private void SetStartLocation()
        {
            savedLocation = currIndex;
        }

        private void ResetStartLocation()
        {
            currIndex = savedLocation;
        }

        /// <summary>
        /// Return EOS flag
        /// </summary>
        public bool EOS { get { return currIndex >= sourceString.Length; } }

        /// <summary>
        /// The setter is not range-checked; values at or beyond the length make EOS true, and a
        /// negative value makes the next CurrChar or NextChar index out of range.
        /// </summary>
        public int Position
        {
            get { return currIndex; }
            set { currIndex = value; }
        }

        /// <summary>
        /// Return next character (advancing the position)
        /// </summary>
        public int NextChar()
        {
            // Returning -1 lets callers tell the end apart from any real char.
            if (EOS)
                return -1;
            return sourceString[currIndex++];
        }

        /// <summary>
        /// Return current char (without advancing position)
        /// </summary>
        public int CurrChar()
        {
            if (EOS)
                return -1;
            return sourceString[currIndex];
        }

        /// <summary>
        /// Attempt to read next section as a double
        /// </summary>
        /// <param name="result">Value found</param>
        /// <returns>true if found okay</returns>
        public bool PassDouble(ref System.Double result)
        {
            PassSpace();
            SetStartLocation();
            while ("1234567890+-.eE".IndexOf((char)CurrChar()) >= 0)
                NextChar();
            if (!NumberFormatter.TryParse(sourceString.Substring(savedLocation, currIndex - savedLocation), out result)) {
                ResetStartLocation();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Attempt to read next section as an int
        /// </summary>
        /// <param name="result">Value found</param>
        /// <returns>true if found okay</returns>
        public bool PassInt(ref System.Int32 result)
        {
            // The run may mix digits and '-' anywhere; "4-2" fails int.TryParse and the position
            // returns to '4'.
            PassSpace();
            SetStartLocation();
            while ("1234567890-".IndexOf((char)CurrChar()) >= 0)
                NextChar();
            if (!System.Int32.TryParse(sourceString.Substring(savedLocation, currIndex - savedLocation), out result)) {
                ResetStartLocation();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares case-insensitively with the current culture and consumes st only on a match.
        /// The length check keeps the comparison inside the string.
        /// </summary>
        public bool Pass(string st)
        {
            PassSpace();
            if (currIndex + st.Length > sourceString.Length)
                return false;
            if (string.Compare(st, 0, sourceString, currIndex, st.Length, true) == 0) {
                currIndex += st.Length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pass any white space
        /// </summary>
        public void PassSpace()
        {
            while (" \r\n\t".IndexOf((char)CurrChar()) >= 0)
                NextChar();
        }

        /// <summary>
        /// Can be used for parsing Geocodes unambiguously
        /// It handles algorithms which also start with 2 letters followed by a space and then another letter.  
        /// e.g. "NZ2K Jerusalem Local Grid"
        /// </summary>
        /// <returns></returns>
        public string PeekGeoCode()
        {
            // Builds a word of letters and digits. If whitespace and then a letter follow, it
            // appends a space, that letter and one more letter if there is one; the position is
            // then restored. Example: "NZ2K Jerusalem Local Grid" returns "NZ2K Je". NextChar also
            // consumes the char that ends the word, so ch holds the char after it.
            PassSpace();
            SetStartLocation();
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            System.Int32 ch;
            while ((ch = NextChar()) != -1) {
                char c = (char)ch;
                if (!char.IsLetterOrDigit(c))
                    break;
                st.Append(c);
            }

            if (st.Length > 0 && char.IsWhiteSpace((char)ch)) {
                while (ch != -1 && char.IsWhiteSpace((char)ch))
                    ch = NextChar();

                if (ch != -1) {
                    char c = (char)ch;
                    if (char.IsLetter(c)) {
                        st.Append(' ');
                        st.Append(c);
                        ch = NextChar();
                        if (ch != -1) {
                            c = (char)ch;
                            if (char.IsLetter(c))
                                st.Append(c);
                        }
                    }
                }
            }

            ResetStartLocation();
            return st.ToString();
        }
        /// <summary>
        /// Pass a word, allowing for parsing problems that geo-codes have
        /// </summary>
        /// <param name="typeString"></param>
        /// <returns></returns>
        public bool PassGeoCode(string typeString)
        {
            // Builds the same text as PeekGeoCode but advances through CurrChar, so on a
            // case-insensitive match the position sits just after the last char used. Example: for
            // "UTM 33", typeString "UTM" matches and the space is consumed (position at '3'); for
            // "UTM Zone" the text is "UTM Zo", so it fails and rewinds.
            PassSpace();
            SetStartLocation();
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            System.Int32 ch;
            while ((ch = CurrChar()) != -1) {
                char c = (char)ch;
                if (!char.IsLetterOrDigit(c))
                    break;
                st.Append(c);
                NextChar();
            }

            if (st.Length > 0 && char.IsWhiteSpace((char)CurrChar())) {
                while (CurrChar() != -1 && char.IsWhiteSpace((char)CurrChar()))
                    NextChar();

                if (CurrChar() != -1) {
                    char c = (char)CurrChar();
                    if (char.IsLetter(c)) {
                        st.Append(' ');
                        st.Append(c);
                        NextChar();
                        if (CurrChar() != -1) {
                            c = (char)CurrChar();
                            if (char.IsLetter(c)) {
                                st.Append(c);
                            }
                        }
                    }
                }
            }
            if (string.Compare(st.ToString(), typeString, true) == 0) {
                return true;
            }
            ResetStartLocation();
            return false;
        }

        /// <summary>
        /// Return true if given character could be the first character of a variable name
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static bool IsFirstVariableNameChar(System.Char ch)
        {
            return char.IsLetter(ch) || ch == '_' || ch == '$';
        }

        /// <summary>
        /// Return true if the character could exist anywhere after the first char of a variable name
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static bool IsSubsequentVariableNameChar(System.Char ch)
        {
            return char.IsLetterOrDigit(ch) || ch == '_' || ch == '$';
        }

        /// <summary>
        /// "[...]" returns the text between the brackets, any chars allowed, and throws if no ']'
        /// follows. Otherwise it reads an identifier that starts with a letter, '_' or '$'. Returns
        /// false, consuming only whitespace, when neither form is present.
        /// </summary>
        public bool PassVariableName(ref string name)
        {
            PassSpace();

            if (Pass("[")) {
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                System.Int32 chnum;
                while ((chnum = NextChar()) != -1) {
                    char ch = (char)chnum;
                    if (ch == ']')
                        break;
                    str.Append(ch);
                }
                if (chnum == -1)
                    throw new SpatialVUException("Unterminated quoted variable name");
                name = str.ToString();
                return true;
            }
            if (!IsFirstVariableNameChar((char)CurrChar()))
                return false;
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            st.Append((char)NextChar());
            System.Int32 ch2;
            while ((ch2 = CurrChar()) != -1) {
                char c = (char)ch2;
                if (!IsSubsequentVariableNameChar(c))
                    break;
                NextChar();
                st.Append(c);
            }

            name = st.ToString();
            return true;
        }

        /// <summary>
        /// Backslash escapes work as noted below: \r and \n become CR and LF, and any other escaped
        /// char is kept. Throws if the string ends after a backslash or before the closing quote;
        /// str is assigned only on success.
        /// </summary>
        public bool PassQuotedString(ref string str)
        {
            PassSpace();
            if (!Pass("\""))
                return false; // Quote mark is required, it begins the string.
            System.Text.StringBuilder st = new System.Text.StringBuilder();

            // Escape \" found
            // Escape \\ found
            // \n found
            // \r found

            System.Int32 chnum;
            while ((chnum = NextChar()) != -1) {
                char ch = (char)chnum;
                if (ch == '"')
                    break;
                if (ch == '\\') {
                    chnum = NextChar();
                    if (chnum == -1)
                        throw new SpatialVUException("Unterminated string");
                    ch = (char)chnum;
                    if (ch == 'r')
                        st.Append('\r');
                    else if (ch == 'n')
                        st.Append('\n');
                    else
                        st.Append(ch);
                } else {
                    st.Append(ch);
                }
            }
            if (chnum == -1)
                throw new SpatialVUException("Unterminated string");

            str = st.ToString();
            return true;
        }

        /// <summary>
        /// Same rules as PassQuotedString, but the string is opened and closed with a single quote.
        /// </summary>
        public bool PassSingleQuotedString(ref string str)
        {
            PassSpace();
            if (!Pass("'"))
                return false; // Quote mark is required, it begins the string.
            System.Text.StringBuilder st = new System.Text.StringBuilder();

            // Escape \" found
            // Escape \\ found
            // \n found
            // \r found

            System.Int32 chnum;
            while ((chnum = NextChar()) != -1) {
                char ch = (char)chnum;
                if (ch == '\'')
                    break;
                if (ch == '\\') {
                    chnum = NextChar();
                    if (chnum == -1)
                        throw new SpatialVUException("Unterminated string");
                    ch = (char)chnum;
                    if (ch == 'r')
                        st.Append('\r');
                    else if (ch == 'n')
                        st.Append('\n');
                    else
                        st.Append(ch);
                } else {
                    st.Append(ch);
                }
            }
            if (chnum == -1)
                throw new SpatialVUException("Unterminated string");

            str = st.ToString();
            return true;
        }

        /// <summary>
        /// Consumes the delimiter and records it in Delimeter. Spaces before the delimiter stay in
        /// the result, e.g. "a , b" with ',' returns "a " with the position at " b". With no
        /// delimiter, the rest of the string is returned.
        /// </summary>
        public string PassString(char delimeter)
        {
            PassSpace();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            System.Int32 chnum;
            while ((chnum = NextChar()) != -1) {
                char ch = (char)chnum;
                if (ch == delimeter) {
                    delim = ch;
                    break;
                }
                str.Append(ch);
            }
            return str.ToString();
        }

        public char Delimeter { get { return delim; } }

        /// <summary>
        /// Same as the char overload, but stops at the first char that appears in the list.
        /// </summary>
        public string PassString(IList<char> delimeter)
        {
            PassSpace();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            System.Int32 chnum;
            while ((chnum = NextChar()) != -1) {
                char ch = (char)chnum;
                if (delimeter.Contains(ch)) {
                    delim = ch;
                    break;
                }
                str.Append(ch);
            }
            return str.ToString();
        }

        /// <summary>
        /// Leaves the delimiter unconsumed and does not update Delimeter, so the caller can inspect
        /// it with CurrChar.
        /// </summary>
        public string PassStringWoDelim(IList<char> delimeter)
        {
            PassSpace();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            System.Int32 chnum;
            while ((chnum = CurrChar()) != -1) {
                char ch = (char)chnum;
                if (delimeter.Contains(ch)) {
                    break;
                }
                NextChar();
                str.Append(ch);
            }
            return str.ToString();
        }
    }
}
