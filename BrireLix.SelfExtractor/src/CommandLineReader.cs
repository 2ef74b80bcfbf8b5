namespace BrireLix.SelfExtractor
{
	public partial class SelfExtractorUtils
	{
		/// <summary>
		/// Reads one line of a command file: start is the read position and len the length of the
		/// last word or argument read. Arguments are separated by whitespace; a quoted argument may
		/// hold spaces.
		/// </summary>
		private sealed partial class CommandLineReader
		{
			public void SkipWhitespace()
			{
				while (start < s.Length && char.IsWhiteSpace(s[start]))
				{
					start++;
				}
			}

			public bool AtEnd()
			{
				return start >= s.Length;
			}

			/// <summary>Steps over the word when the line goes on with it as a whole word (case ignored).</summary>
			public bool Match(string word)
			{
				SkipWhitespace();
				if (string.Compare(s, start, word, 0, word.Length, true) != 0 || s.Length - start < word.Length
					|| (s.Length - start > word.Length && char.IsLetterOrDigit(word[word.Length - 1]) && char.IsLetterOrDigit(s[start + word.Length])))
				{
					return false;
				}

				len = word.Length;
				start += len;
				return true;
			}

			/// <summary>Reads the next argument, unquoted, and the whitespace after it; false at the end of the line.</summary>
			public bool ReadArgument(ref string arg)
			{
				SkipWhitespace();
				if (AtEnd())
				{
					return false;
				}

				bool quoted = s[start] == '"';
				int first = quoted ? start + 1 : start;
				int end = quoted ? s.IndexOf('"', first) : first;
				if (quoted && end < 0)
				{
					end = s.Length;
				}

				while (!quoted && end < s.Length && !char.IsWhiteSpace(s[end]))
				{
					end++;
				}

				len = end - first;
				arg = s.Substring(first, len);
				start = quoted ? System.Math.Min(end + 1, s.Length) : end;
				SkipWhitespace();
				return true;
			}
		}
	}
}
