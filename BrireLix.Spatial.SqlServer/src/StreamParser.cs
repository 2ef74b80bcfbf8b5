/*
 * Reads characters from a StreamReader into a char buffer twice the requested lookahead size, and
 * offers token helpers (numbers, words, quoted strings, CSV fields, lines) plus reading of DXF
 * group-code/value pairs. NextChar, Match and EndOfLine first call ImproveLookahead, which moves
 * the unread tail to index zero and refills once fewer than lookaheadBufferSize chars remain;
 * helpers that advance through GetChar see only what is already buffered. MarkPosition and
 * RestoreMarkedPosition give one level of backtracking inside the buffer, and every refill drops
 * the mark because buffer indexes shift. Lines are counted only when NextChar returns '\n'.
 */
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public sealed class StreamParser
    {
        private StreamReader rdr;
        /// <summary>
        /// Valid data lies in [0, currBufferCount); currBufferPos is the index of the next unread
        /// char.
        /// </summary>
        private char[] lookaheadBuffer;
        /// <summary>
        /// Refill threshold; the buffer is twice this size, so after shifting fewer than this many
        /// unread chars to the front, each refill has room for more than this many new chars.
        /// </summary>
        private int lookaheadBufferSize;
        private int currBufferPos;
        private int currBufferCount;
        /// <summary>
        /// Starts at 0 and is bumped only by NextChar; chars taken through GetChar or skipped by
        /// setting Position are not counted.
        /// </summary>
        private int currlineNumber;
        /// <summary>
        /// -1 means no mark; ImproveLookahead and RestoreMarkedPosition both reset it.
        /// </summary>
        private int markedPosition = -1;

        /// <summary>
        /// With the default of 500*1024 = 512000 the buffer holds 1024000 chars; the first fill
        /// happens here, so End and CurrChar are meaningful right after construction.
        /// </summary>
        public StreamParser(StreamReader rdr, int bufferSize=500*1024)
        {
            lookaheadBufferSize = bufferSize;
            this.rdr = rdr;
            lookaheadBuffer = new char[lookaheadBufferSize*2];
            ImproveLookahead();
        }

        public int LookaheadSize { get { return lookaheadBufferSize; } }

        /// <summary>
        /// If true, the lookahead mode can be used to set the position to an earlier point in the stream
        /// </summary>
        public bool SupportsSetPosition { get { return rdr.BaseStream.CanSeek; } }

        /// <summary>
        /// Index into the current buffer, not an offset in the stream; after a refill the same
        /// value refers to different characters.
        /// </summary>
        public long Position
        {
            get { return currBufferPos; }
            // The cast keeps only the low 32 bits, and no range check is made against
            // currBufferCount.
            set { currBufferPos = (int)value; }
        }

        /// <summary>
        /// If SupportsSetPosition is true then this returns the amount of lookahead that this object can do.
        /// I.e. how far back you can set the position back to 
        /// </summary>
        public int MaxBufferForReposition { get { return lookaheadBufferSize; } }

        private void ImproveLookahead()
        {
            // Example with size 4 (buffer 8): count 8, pos 6 leaves 2 unread, which is under 4, so
            // those 2 chars move to indexes 0 and 1 and up to 6 more are read after them.
            if (currBufferCount - currBufferPos < lookaheadBufferSize && !rdr.EndOfStream)
            {
                // Move the currently unused bit of the buffer down.
                System.Array.Copy(lookaheadBuffer, currBufferPos, lookaheadBuffer, 0, currBufferCount - currBufferPos);
                // currBufferCount now equals the number of unread chars, which is where the new
                // block is written.
                currBufferCount -= currBufferPos;
                // Fill up the buffer, we'll have shifted currPos to zero.
                currBufferCount += rdr.ReadBlock(lookaheadBuffer, currBufferCount, lookaheadBuffer.GetLength(0) - currBufferCount);
                currBufferPos = 0;
                // Not allowed to look back.
                markedPosition = -1;
            }
        }

        /// <summary>
        /// Get a string of the buffered input from the current position
        /// </summary>
        public string LookAheadData
        {
            get { return new string(lookaheadBuffer, currBufferPos, currBufferCount - currBufferPos); }
        }

        /// <summary>
        /// Return the 'end of stream' state.
        /// </summary>
        public bool End { get { return currBufferPos >= currBufferCount; } }

        /// <summary>
        /// Return the current line number
        /// </summary>
        public int LineNumber { get { return currlineNumber; } }

        public char NextChar()
        {
            // Because a refill clears the mark, a MarkPosition followed by NextChar can leave
            // RestoreMarkedPosition with nothing to restore, and it then throws.
            ImproveLookahead();
            char ch = GetChar();
            if (ch == '\n')
                currlineNumber++;
            return ch;
        }

        /// <summary>
        /// Advances without refilling or counting lines; at the end of buffered data it returns
        /// '\0' and leaves the position unchanged.
        /// </summary>
        private char GetChar()
        {
            if (currBufferPos >= currBufferCount)
                return (char)0;
            return lookaheadBuffer[currBufferPos++];
        }

        /// <summary>
        /// Returns '\0' at the end of buffered data, so a real '\0' in the input looks the same as
        /// the end.
        /// </summary>
        public char CurrChar()
        {
            if (currBufferPos >= currBufferCount)
                return (char)0;
            return lookaheadBuffer[currBufferPos];
        }

        public void MarkPosition()
        {
            markedPosition = currBufferPos;
        }

        public void RestoreMarkedPosition()
        {
            // The mark is used once: restoring clears it, so a second call throws.
            if (markedPosition == -1)
                throw new System.InvalidOperationException("No marked position to restore to");
            currBufferPos = markedPosition;
            markedPosition = -1;
        }

        /// <summary>
        /// Skips spaces and tabs, then consumes the run of chars from the set below and hands it to
        /// NumberFormatter.TryParse; if that fails the position goes back to the first char after
        /// the whitespace, which stays consumed.
        /// </summary>
        public bool PassDouble(ref double result)
        {
            PassSpace();
            MarkPosition();
            // Only lowercase 'e' counts as an exponent here. Example: "12.5e3," consumes "12.5e3"
            // and stops at ','.
            while ("1234567890+-.e".IndexOf(CurrChar()) >= 0)
                GetChar();
            // markedPosition can serve as the substring start because GetChar never refills, so
            // the buffer has not moved since the mark.
            if (!NumberFormatter.TryParse(new string(lookaheadBuffer, markedPosition, currBufferPos - markedPosition), out result))
            {
                RestoreMarkedPosition();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: "-42x" consumes "-42"; "4-2" is consumed whole, int.TryParse rejects it, and
        /// the position is restored.
        /// </summary>
        public bool PassInt(ref int result)
        {
            PassSpace();
            MarkPosition();
            while ("1234567890-".IndexOf(CurrChar()) >= 0)
                GetChar();
            if (!int.TryParse(new string(lookaheadBuffer, markedPosition, currBufferPos - markedPosition), out result))
            {
                RestoreMarkedPosition();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Skips spaces and tabs (tabs are not skipped when passSpacesOnly is true), then matches
        /// st char by char, ignoring case for ASCII; on a mismatch it rewinds to the first
        /// non-blank char, not to where the call began.
        /// </summary>
        public bool Pass(string st, bool passSpacesOnly = false)
        {
            while (true) {
                char c = CurrChar();
                if (c != ' ' && (passSpacesOnly || c != '\t'))
                    break;
                NextChar();
            }
            // Set directly instead of through MarkPosition; later reads use GetChar, so the buffer
            // cannot shift under this index.
            markedPosition = currBufferPos;
            for (int i = 0; i < st.Length; i++)
            {
                char currCh = GetChar();
                char ch1 = st[i];
                // tbl covers only codes 0 to 126, so it is consulted only when both chars are
                // below 127; otherwise the chars must be identical. At the end of data GetChar
                // returns '\0', which fails against any non-zero char of st.
                if ((currCh >= 127 || ch1 >= 127 || !tbl[currCh,ch1]) && currCh != ch1)
                {
                    RestoreMarkedPosition();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Skips spaces, then consumes one field separator (tab, comma or semicolon) and reports
        /// whether one was there.
        /// </summary>
        public bool CanPassJustCSV()
        {
            while (CurrChar() == ' ')
                NextChar();

            switch (CurrChar()) {
                case '\t':
                case ',':
                case ';':
                    NextChar();
                    return true;
            }
            return false;
        }

        // Case-insensitive equality table for ASCII characters
        static readonly bool[,] tbl;

        /// <summary>
        /// Fills tbl[i,j] with whether chars i and j have the same lowercase form, e.g.
        /// tbl['A','a'] is true.
        /// </summary>
        static StreamParser()
        {
            tbl = new bool[127,127];
            for (int i = 0; i < 127; i++)
            {
                for (int j = 0; j < 127; j++)
                {
                    tbl[i,j] = (char.ToLower((char)i) == char.ToLower((char)j));
                }
            }
        }
        // Match the characters, ignoring capitalisation
        public bool Match(string st)
        {
            // Does not consume anything; it returns false if fewer than st.Length chars are
            // buffered, and compares case-insensitively through string.Compare using the current
            // culture.
            ImproveLookahead();
            if (currBufferCount - currBufferPos < st.Length)
                return false;
            return string.Compare(st, new string(lookaheadBuffer, currBufferPos, st.Length), true) == 0;
        }

        /// <summary>
        /// Skips spaces and tabs; PassSpaceOnly below skips spaces only.
        /// </summary>
        public void PassSpace()
        {
            while (true)
            {
                char c = CurrChar();
                if (c != ' ' && c != '\t')
                    break;
                NextChar();
            }
        }

        public void PassSpaceOnly()
        {
            while (CurrChar() == ' ')
                NextChar();
        }

        /// <summary>
        /// A lone '\r' does not count as a line end unless it is the last char; "\r\n" and '\n' do.
        /// </summary>
        public bool EndOfLine
        {
            // Nothing is consumed. Refilling first lets the two-char "\r\n" test see a '\n' that
            // would otherwise fall just past the buffered data.
            get
            {
                ImproveLookahead();
                if (currBufferPos >= currBufferCount)
                    return true;
                if(currBufferCount-currBufferPos < 2)
                    return lookaheadBuffer[currBufferPos] == '\n' || lookaheadBuffer[currBufferPos] == '\r';
                return (lookaheadBuffer[currBufferPos] == '\r' && lookaheadBuffer[currBufferPos+1]=='\n') 
                    || lookaheadBuffer[currBufferPos] == 10;
            }
        }

        /// <summary>
        /// Returns null when only spaces remain before a line end. Otherwise it reads up to the
        /// line end or a separator and leaves the separator for CanPassJustCSV. Trailing spaces
        /// stay in the field, e.g. "a b ,c" gives "a b ".
        /// </summary>
        public string PassCSV(bool tabOnly = false)
        {
            PassSpaceOnly();
            if (EndOfLine) {
                return null;
            }
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            if (tabOnly) {
                while (!EndOfLine && CurrChar() != '\t') {
                    str.Append(NextChar());
                }
            } else {
                while (!EndOfLine) {
                    char ch = CurrChar();
                    if (ch ==',' || ch=='\t' || ch==';')
                        break;
                    str.Append(NextChar());
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Like PassCSV but with caller-chosen delimiters; the delimiter found is left unconsumed.
        /// </summary>
        public string PassDelimeted(string delimeters)
        {
            PassSpaceOnly();
            if (EndOfLine) {
                return null;
            }
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            while (!EndOfLine && delimeters.IndexOf(CurrChar()) < 0) {
                str.Append(NextChar());
            }
            return str.ToString();
        }

        /// <summary>
        /// Unlike the string overload, it skips tabs as well as spaces before the field.
        /// </summary>
        public string PassDelimeted(char delimeter)
        {
            PassSpace();
            if (EndOfLine) {
                return null;
            }
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            while (!EndOfLine && CurrChar() != delimeter) {
                str.Append(NextChar());
            }
            return str.ToString();
        }

        /// <summary>
        /// Consumes up to and including a line break, and after a '\r' or '\n' also consumes one
        /// more '\r' or '\n'. So "ab\n\ncd" returns "ab" and leaves the position at "cd". At the
        /// end of data it returns "" rather than null.
        /// </summary>
        public string PassLine()
        {
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            while(!this.End) {
                char ch = this.NextChar();
                if (ch == '\r' || ch == '\n') {
                    ch = this.CurrChar();
                    if (ch == '\r' || ch=='\n')
                        this.NextChar();
                    break;
                }
                st.Append(ch);
            }
            return st.ToString();
        }

        /// <summary>
        /// Each Pass attempt first skips spaces and tabs, then consumes the break if it matches;
        /// otherwise one char is consumed and the loop tries again.
        /// </summary>
        public void SkipLine()
        {
            while(!this.End) {
                if (this.Pass("\r\n") || this.Pass("\r") || this.Pass("\n"))
                    break;
                this.NextChar();
            }
        }

        /// <summary>
        /// Collects letters, digits, '$' and '_'. The char that ends the word is also consumed, so
        /// "abc def" returns "abc" with the position at 'd'.
        /// </summary>
        public string PassWord()
        {
            PassSpace();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            for(;;) {
                int i = GetChar();
                char ch = (char)i;
                if (char.IsLetterOrDigit(ch) || ch == '$' || ch == '_') {
                    str.Append(ch);
                } else {
                    break;
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Accepts only letters and digits (no '$' or '_') and rewinds to the word start, but the
        /// whitespace skipped before it stays consumed.
        /// </summary>
        public string PeekWord()
        {
            PassSpace();
            MarkPosition();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            for(;;) {
                int i = GetChar();
                char ch = (char)i;
                if (char.IsLetterOrDigit(ch)) {
                    str.Append(ch);
                } else {
                    break;
                }
            }
            RestoreMarkedPosition();
            return str.ToString();
        }

        /// <summary>
        /// Returns false if no opening quote follows the whitespace. Backslash escapes turn \r and
        /// \n into CR and LF and keep any other escaped char as is, so \" gives " and \\ gives \.
        /// str is assigned only on success.
        /// </summary>
        public bool PassQuotedString(ref string str, bool passSpacesOnly = false)
        {
            if (passSpacesOnly)
                PassSpaceOnly();
            else
                PassSpace();

            if (!Pass("\"", passSpacesOnly))
                return false; // Quote mark is required, it begins the string.)
            MarkPosition();

            System.Text.StringBuilder st = new System.Text.StringBuilder();

            // Escape \" found
            // Escape \\ found
            // \n found
            // \r found

            int i;
            for (;;) {
                // Maps the end of buffered data to -1 so the loop can exit and report an
                // unterminated string.
                i = End ? -1 : GetChar();
                if (i == -1)
                    break;
                char ch = (char)i;
                if (ch == '"')
                    break;
                if (ch == '\\') {
                    i = NextChar();
                    if (i == -1)
                        throw new System.InvalidOperationException("Unterminated string");
                    ch = (char)i;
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
            // Reached when the data runs out before a closing quote.
            if (i == -1)
                throw new System.InvalidOperationException("Unterminated string");

            str = st.ToString();
            return true;
        }
        /// <summary>
        /// Reads two lines, a code and a value, each trimmed. Returns false when the code line is
        /// empty, which includes the end of data because PassLine returns "" there. A non-integer
        /// code throws. Example: "  10\n1.5\n" gives number 10 and value "1.5".
        /// </summary>
        public bool PassPair(ref int number, ref string value)
        {
            string num = this.PassLine().Trim();
            if(num == "")
                return false;
            if (!int.TryParse(num, out number))
                throw new System.IO.InvalidDataException("Expected an integer in file");
            value = this.PassLine().Trim();
            return true;
        }

        /// <summary>
        /// sectionDepth counts SECTION markers minus ENDSEC markers. A match needs the pair right
        /// after SECTION to be code 2 with exactly sectionName (case-sensitive) at depth 1. Example
        /// looking for ENTITIES: (0,SECTION)(2,HEADER)…(0,ENDSEC)(0,SECTION)(2,ENTITIES) takes
        /// depth 1, 0, 1 and returns true positioned just after the name pair. A (0,EOF) pair or
        /// running out of pairs returns false.
        /// </summary>
        public bool SkipToSection(string sectionName)
        {
            int sectionDepth=0;
            int curCode =0;
            string curContent="";
            while(true) {
                if(!this.PassPair(ref curCode,ref curContent))
                    return false;
                if(curCode == 0 && curContent == "SECTION") {
                    sectionDepth++;
                    if(!this.PassPair(ref curCode,ref curContent))
                        return false;
                    if(curCode != 2)
                        continue;
                    if(curContent != sectionName)
                        continue;
                    if(sectionDepth > 1)
                        continue;
                    return true;
                } else if(curCode == 0 && curContent == "ENDSEC") {
                    sectionDepth--;
                } else if(curCode==0 && curContent=="EOF") {
                    break;
                }
            }
            return false;
        }

        // Holds the values of selected DXF group codes, each with a default value
        public class DXFItems
        {
            /// <summary>
            /// Maps each registered group code to its current and default value; codes not added
            /// here are ignored by SetItem.
            /// </summary>
            private System.Collections.Generic.Dictionary<int,DxfEntry> itms = new System.Collections.Generic.Dictionary<int,DxfEntry>();

            /// <summary>
            /// Value is overwritten by SetItem, and DefaultValue is what Init puts back.
            /// </summary>
            internal sealed class DxfEntry
            {
                public string Value;
                public string DefaultValue;
                public DxfEntry(string defaultValue)
                {
                    Value = defaultValue;
                    DefaultValue = defaultValue;
                }
            }

            public DXFItems()
            {
            }
            /// <summary>
            /// Add an item to look for
            /// </summary>
            /// <param name="key">Item code</param>
            /// <param name="deflt">Default value</param>
            public void Add(int key, string deflt)
            {
                // Dictionary.Add throws on a duplicate key, so each code can be registered only
                // once.
                itms.Add(key, new DxfEntry(deflt));
            }

            public bool Contains(int key)
            {
                return itms.ContainsKey(key);
            }

            public void Remove(int key)
            {
                itms.Remove(key);
            }

            /// <summary>
            /// Call before each PassDXF so codes missing from the next entity show their defaults
            /// instead of values left from the previous one.
            /// </summary>
            public void Init()
            {
                foreach (DxfEntry item in itms.Values) {
                    item.Value = item.DefaultValue;
                }
            }

            /// <summary>
            /// Throws if the code was never added or its current value is not accepted by
            /// NumberFormatter.TryParse.
            /// </summary>
            public double GetDouble(int key)
            {
                if (!itms.ContainsKey(key))
                    throw new SpatialVUException("Key '" + key.ToString() + "' not found in DXF Items list");
                double val = 0.0;
                if (!NumberFormatter.TryParse(itms[key].Value, out val))
                    throw new SpatialVUException("Expected a valid double value for code " + key.ToString());
                return val;
            }
            public string GetString(int key)
            {
                if (!itms.ContainsKey(key))
                    throw new SpatialVUException("Key '" + key.ToString() + "' not found in DXF Items list");
                return itms[key].Value;
            }

            public int GetInt(int key)
            {
                if (!itms.ContainsKey(key))
                    throw new SpatialVUException("Key '" + key.ToString() + "' not found in DXF Items list");
                int res = 0;
                if (!int.TryParse(itms[key].Value, out res))
                    throw new SpatialVUException("Expected a valid integer value for code " + key.ToString());
                return res;
            }

            /// <summary>
            /// Unregistered codes are dropped silently, so PassDXF keeps only codes added through
            /// Add.
            /// </summary>
            public void SetItem(int key, string value)
            {
                if (!itms.ContainsKey(key))
                    return;
                itms[key].Value = value;
            }
        }

        /// <summary>
        /// Stores every pair up to the next pair with code 0 and returns that pair's value, which
        /// starts the next item. Example: (10,"1.5")(20,"2.0")(0,"LINE") sets codes 10 and 20 if
        /// registered and returns "LINE".
        /// </summary>
        public string PassDXF(DXFItems items)
        {
            int curCode = -1;
            string curVal = "";
            while (this.PassPair(ref curCode, ref curVal) && curCode != 0) {
                items.SetItem(curCode,curVal);
            }
            // curCode stays non-zero when PassPair fails, either -1 if no pair was read or the
            // last code read, so running out of pairs before a code 0 throws.
            if (curCode != 0)
                throw new SpatialVUException("Unexpected end of DXF file");

            // Code is zero, that means we went to the next item.
            return curVal;
        }
    }
}
