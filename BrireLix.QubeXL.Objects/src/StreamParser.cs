using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Used to 'parse' through a stream of commands
    /// </summary>
    public class StreamParser
    {
        /// <summary>
        /// Input Stram
        /// </summary>
        TextReader inputText;            

        /// <summary>
        /// Text currently held for parsing
        /// </summary>
        string context = string.Empty;

        /// <summary>
        /// Current Line
        /// </summary>
        int currLine;

        /// <summary>
        /// Current Offset
        /// </summary>
        int currOffset;

        /// <summary>
        /// How much context we should read
        /// </summary>
        int maxContext = 32 * 1024;

        /// <summary>
        /// Stream Has Ended?
        /// </summary>
        bool eos;

        /// <summary>
        /// Characters read from the stream
        /// </summary>
        int charRead;

        /// <summary>
        /// Buffer
        /// </summary>
        char[] buffer;

        /// <summary>
        /// Constructor
        /// </summary>
        public StreamParser(TextReader str)
        {
            // The buffer holds two windows' worth of characters, so each refill can read up to 2 *
            // maxContext characters.
            this.buffer = new char[2 * maxContext];

            inputText = str;
        }

        static Regex regSpaceEOL = new Regex(@"[\s]*", RegexOptions.Compiled | RegexOptions.Multiline);
        static Regex regComment2 = new Regex(@"\G/\*((\*[^/])|[^\*])*(\*/|$)", RegexOptions.Compiled | RegexOptions.Multiline);
        static Regex quoteRegexp = new Regex("\\G\"(\\\\.|[^\\\\\"])*(\"|$)", RegexOptions.Compiled | RegexOptions.Multiline);

        /// <summary>
        /// Current Line
        /// </summary>
        public int Line { get { return currLine; } }

        /// <summary>
        /// Parsing position
        /// </summary>
        public int Position { get { return currOffset + charRead - context.Length; } }


        /// <summary>
        /// How many characters to read from context window
        /// </summary>
        public int MaxLookAhead
        {
            get { return maxContext; }
            set
            {
                // Replaces the buffer but keeps any text already held in context.
                maxContext = value;
                this.buffer = new char[2 * maxContext];
            }
        }

        /// <summary>
        /// Reads from inner stream
        /// </summary>
        void readFromStream()
        {
            // Refills only when fewer than maxContext characters remain ahead. The unread tail is
            // kept and new text is appended after it, so currOffset restarts at 0.
            if (context.Length - currOffset < maxContext)
            {
                int charsRead = 0;
                int n;
                while (charsRead < 2 * maxContext && (n = inputText.Read(buffer, charsRead, 2 * maxContext - charsRead)) > 0)
                    charsRead += n;
                // The buffer is filled until the reader is exhausted, so a short total marks end of
                // stream.
                if (charsRead < 2 * maxContext)
                    eos = true;

                charRead += charsRead;

                context = context.Substring(currOffset) + new string(buffer, 0, charsRead);
                currOffset = 0;
            }
        }

        /// <summary>
        /// Gets whether inner stream end
        /// </summary>
        public bool EndOfStream
        {
            // End of stream means the reader is exhausted and every buffered character has been
            // consumed.
            get { return eos && currOffset == context.Length; }
        }


        /// <summary>
        /// Gets the text being parsed
        /// </summary>
        public string Context
        {
            get { return context; }
        }

        /// <summary>
        /// Gets the offset in the context window
        /// </summary>
        public int ContextPosition
        {
            get { return currOffset; }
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

            // Pass(char) checks one character and does not count newlines, because a single
            // matched character other than a newline cannot add a line.
            if (currOffset >= context.Length)
                return false;

            if (context[currOffset] == ch)
            {
                currOffset++;
                return true;
            }

            return false;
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
            // The match is not anchored at currOffset, so a match found further ahead still
            // reports its length. Patterns should begin with \G to force an anchored match.
            Match match = reg.Match(context, currOffset);
            return match.Length;
        }

        /// <summary>
        /// Returns whether the text at the current position matches str, ignoring case
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool Match(string str)
        {
            if (currOffset + str.Length > context.Length)
                return false;

            return string.Compare(context.Substring(currOffset, str.Length), str, true) == 0;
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
            Match match = reg.Match(context, currOffset);

            // A zero-length match counts as failure, so optional-only patterns can never pass.
            if (match.Length == 0)
                return null;

            TrackLines(currOffset, currOffset + match.Length);
            currOffset += match.Length;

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

            if (st.Length + currOffset > context.Length)
                return false;

            // Case-insensitive comparison, so "SELECT" passes "select".
            if (string.Compare(context, currOffset, st, 0, st.Length, true) == 0)
            {
                currOffset += st.Length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skips past white space and comments
        /// </summary>
        public void PassSpace()
        {
            // Only PassSpace refills the window. The other Pass methods depend on it being called
            // first so they never run past the buffered text.
            readFromStream();

            bool inspace = true;

            while (inspace)
            {
                inspace = false;

                while (currOffset < context.Length && Char.IsWhiteSpace(context[currOffset]))
                {
                    // Keep track of the number of lines we passed
                    if (context[currOffset] == '\n')
                        currLine++;

                    currOffset++;
                    inspace = true;
                }

                Match match = regComment2.Match(context, currOffset);
                TrackLines(currOffset, currOffset + match.Length);
                currOffset += match.Length;

                inspace |= (match.Length > 0);
            }
        }

        /// <summary>
        /// Track the number of lines we've read
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        void TrackLines(int startPos, int endPos)
        {
            for (int i = startPos; i < endPos; i++)
            {
                if (context[i] == '\n')
                    currLine++;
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

            // The quote pattern also accepts a string with no closing quote, and in that case only
            // the opening quote is dropped.
            bool closed = quoteRegexp.Match(quoted).Groups[2].Length > 0;
            return quoted.Substring(1, quoted.Length - (closed ? 2 : 1));
        }

        /// <summary>
        /// Extracts a quoted expression from the input stream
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
            // Scans only the current window and never refills it. A terminator beyond the buffered
            // text gives null, with the position left after the consumed text.
            while (currOffset < context.Length)
            {
                if (Match(end))
                {
                    currOffset += end.Length;
                    found = true;
                    break;
                }

                if (context[currOffset] == '\n')
                    currLine++;

                code.Append(context[currOffset]);
                currOffset++;
            }

            if (!found)
                return null;

            return code.ToString();
        }
    }
}
