using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BrireLix.QubeXL.Objects
{
	/// <summary>
	/// The object matcher sets up a pattern match for objects. It can look
	/// at the qualified names in a model to try to match an object pattern to
	/// the set of objects that exist in the model. A match object is passed to the
	/// API to assist in effecting bulk changes such as bindings or events on large
	/// sets of objects.
	/// </summary>
	public partial class ObjectMatcher
	{
		#region Special private classes

		private sealed partial class Match
		{
			/// <summary>
			/// Every name and value pattern defaults to the plain identifier regex.
			/// </summary>
			private string m_namePattern;
			private Regex m_name = ObjectMatcher.IsMatchRegex;
			private string m_tablePattern = string.Empty;
			private string m_sqlNamePattern;
			private Regex m_tablePatternRegex = ObjectMatcher.IsMatchRegex;
			private string m_sqlTablePattern = string.Empty;
			private List<NameValueMatch> m_nameValuePair = new List<NameValueMatch>();
			private List<NameValueMatch> m_tableNameValuePair = new List<NameValueMatch>();
			public bool m_descendent;

		}

		private sealed partial class NameValueMatch
		{
			private Regex m_name = ObjectMatcher.IsMatchRegex;
			private string m_valuePattern = string.Empty;
			private Regex m_valuePatternRegex = ObjectMatcher.IsMatchRegex;
			private string m_sqlValuePattern;
		}

		#endregion



		#region Constructors and Matching Regex

		/// <summary>
		/// Patterns come in three forms: a plain qualified name, "Name[Table]", or a wildcard
		/// pattern with objects and formulas split by ".." or "!".
		/// </summary>
		public ObjectMatcher(string pattern)
		{
			// Special cases, direct table and direct child
			if (pattern.IndexOfAny(new char[] { '*', '?', '!', '{', '@' }) < 0 && pattern.IndexOf("..") < 0)
			{
				int p = pattern.IndexOf(']');
				if (p == -1)
				{
					m_directMatchString = pattern;
					return;
				}
				// "A.B[T]" gives direct name "A.B" and table "T"; brackets not at the end fall
				// through to full parsing.
				if (p == pattern.Length - 1)
				{
					m_directMatchString = pattern.Substring(0, pattern.IndexOf('['));
					m_directMatchTableString = pattern.Substring(m_directMatchString.Length + 1);
					m_directMatchTableString = m_directMatchTableString.Substring(0, m_directMatchTableString.Length - 1);
					return;
				}
			}

			m_anyDescendent = false;
			// ".." splits off a formula part that may sit at any depth; failing that, "!" splits
			// off one for direct children only.
			string[] parts = pattern.Split(new string[] { ".." }, StringSplitOptions.None);
			if (parts.GetLength(0) == 1)
			{
				parts = pattern.Split(new char[] { '!' });
			}
			else
			{
				m_anyDescendent = true;
			}
			// Only one object part and one formula part are allowed.
			if (parts.GetLength(0) > 2)
				throw new Exception("Pattern contains two or more formula part separators ..  " + pattern);

			ScanPattern(parts[0], m_matches);
			if (parts.GetLength(0) > 1)
			{
				ScanPattern(parts[1], m_formulaMatches);
				// Only the first formula step inherits the any-depth flag from "..".
				if (m_formulaMatches.Count > 0)
					m_formulaMatches[0].m_descendent = m_anyDescendent;
			}
		}

		/// <summary>
		/// A valid identifier
		/// </summary>
		internal static Regex IsMatchRegex = new Regex(@"^[A-Za-z\x80-\xFF_][A-Za-z\x80-\xFF0-9_ ]*$");

		/// <summary>
		/// The literal pattern matcher
		/// </summary>
		public static Regex PatternMatcher = new Regex(@"(\@)|(\.\.)|(\!)|((\{)(\s*([A-Za-z\x80-\xFF_][A-Za-z\x80-\xFF0-9_ ]*)(\s*(=)\s*(\'[^\']*\')\s*)?(\&*))*\})|([A-Za-z\x80-\xFF_][A-Za-z\x80-\xFF0-9_ ]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

		/// <summary>
		/// Scan a bracketed table pattern for its length, BEGINNING at the open bracket
		/// and including both brackets, to accommodate tokenization in the caller.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		private static int ScanLiteral(string text, int offset)
		{
			// Returns 0 when there is no bracket here, otherwise the length including both
			// brackets: "[T]" gives 3.
			if (offset >= text.Length)
				return 0;

			int p = offset;

			// From the current offset, look for an open bracket
			if (text[p] != '[')
				return 0;

			// Scan for the terminating bracket
			while (p < text.Length && text[p] != ']')
				p = p + 1;
			if (p >= text.Length)
				throw new Exception(MakeParseExpression("table pattern is missing close bracket", text, offset));

			return p - offset + 1;

		}

		/// <summary>
		/// Quickly scan for a token of characters
		/// </summary>
		/// <param name="text"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		private static int ScanName(string text, int offset)
		{
			if (offset >= text.Length)
				return 0;

			int p = offset;

			// A name can't start with a table bracket or a dot
			if (text[p] == '[')
				return 0;
			// A leading dot means the separator was not consumed, so a zero length marks an empty
			// name.
			if (text[p] == '.') 
				return 0;

			// Scan up to the next separator
			while (p < text.Length)
			{
				// The name ends at a dot, a table bracket or a property brace.
				if (text[p] == '.' || text[p] == '[' || text[p] == '{')
					break;
				p = p + 1;
			}
			return p - offset;
		}

		/// <summary>
		/// Quickly scan for any . characters
		/// </summary>
		/// <param name="text"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		private static int ScanDot(string text, int offset)
		{
			int p = offset;
			while (p < text.Length && text[p] == '.') p++;
			return p - offset;
		}

		/// <summary>
		/// Parses "{name='value'&amp;name2}" into the list; a value is optional and entries are
		/// joined by "&amp;".
		/// </summary>
		private static void ScanPropertyMatch(string text, ref int offset, List<NameValueMatch> match)
		{
			// Detect name/value dictionary
			if (offset >= text.Length) return;
			if (text[offset] != '{') return;

			// Skip over open brace
			offset++;
			// Loop
			while (true)
			{
				int p = offset;
				while (p < text.Length && text[p] != '=' && text[p] != ',' && text[p] != '}' && text[p] != '&') p++;
				if (p == offset)
					throw new Exception(MakeParseExpression("name is missing from name=value pattern match (or open a property voice bracket unintentionally)", text, offset));
				NameValueMatch m = new NameValueMatch();
				m.SetNamePattern(text.Substring(offset, p-offset));
				offset = p;
				if (offset < text.Length && text[offset] == '=')
				{
					offset++;
					if (offset >= text.Length || text[offset] != '\'')
						throw new Exception(MakeParseExpression("value is missing from name=value pattern match", text, offset));
					offset++;
					p = offset;
					while (p < text.Length && text[p] != '\'') p++;
					if (p >= text.Length)
						throw new Exception(MakeParseExpression("value is missing close quote from name=value pattern match", text, offset));
					m.SetValuePattern(text.Substring(offset, p - offset));
					// Skips past the closing quote.
					offset = p + 1;
				}
				match.Add(m);
				if (offset >= text.Length || text[offset] != '&')
					break;
				offset++;
			}

			// The closing brace is required after the last entry.
			if (offset >= text.Length || text[offset] != '}')
				throw new Exception(MakeParseExpression("incomplete or missing close bracket from name=value pattern match", text, offset));
			offset++;
		}

		private static void ScanPattern(string text, List<Match> match)
		{
			match.Clear();
			int p = 0;
			while (p < text.Length)
			{
				// One dot steps to a direct child and two dots to any descendant; three or more
				// are rejected.
				int d = ScanDot(text, p);
				p = p + d;
				if (d > 2)
					throw new Exception(MakeParseExpression("Expected to see no more than two dots for hierarchy operator", text, p));
				// scan objname
				int matchLength = ScanName(text, p);
				if (matchLength == 0)
				{ 
					throw new Exception(MakeParseExpression("pattern length is zero length", text, p));
				}
				Match m = new Match();
				m.SetNamePattern(text.Substring(p, matchLength));
				p += matchLength;
				ScanPropertyMatch(text, ref p, m.GetNameValuePairs());

				// Detect table if there is a match for it
				int n = ScanLiteral(text, p);
				if (n > 0)
				{
					// Takes the text between the brackets: "[T]" at p gives "T".
					m.SetTablePattern(text.Substring(p+1, n - 2)); // Minus exclusive
					p += n;
					ScanPropertyMatch(text, ref p, m.GetTableNameValuePairs());
				}

				// Lookup two dots means descendent
				if (d > 1)
					m.m_descendent = true;
				match.Add(m);
			}
		}

		private static string MakeParseExpression(string msg, string text, int offset)
		{
			// The message marks the failing position in the text, as in "ab<--cd" for offset 2.
			return msg + "\r\nHere --> " + text.Substring(0, offset) + "<--" + text.Substring(offset) + ". Please use only A-Za-z0-9_.";
		}
		#endregion



		#region Public Methods

		public string DirectMatchString
		{
			get { return m_directMatchString; }
		}

		public string DirectMatchTableString
		{
			get { return m_directMatchTableString; }
		}

		/// <summary>
		/// Matches the object parts from the last one backwards, walking up the parent chain; index
		/// counts down to the first part.
		/// </summary>
		private bool PositiveMatchRecursive(QubeXLObject obj, int index)
		{
			if (index < 0)
			{
				// Past the first part, a match needs the chain to have run out exactly.
				if (obj == null)
					return true;
				return false;
			}
			// Seeking descendent, so if we match this level, we look down the tree
			if (m_matches[index].m_descendent)
			{
				if (m_matches[index].IsMatch(obj))
				{
					// Case (matching last pattern): We have reached a match for the last pattern in the list
					// right at the edge of our tree
					if (index == 0)
						return true;
					// Case: See if the current pattern matches any descendant object
					for (QubeXLObject parent = obj.Parent; parent != null; parent = parent.Parent)
					{
						if (PositiveMatchRecursive(parent, index - 1))
							return true;
					}
					return false;
				}
				return false;
			}
			// Not seeking descendent, so we need a one-to-one match with the pattern, or fail
			if (m_matches[index].IsMatch(obj))
			{
				// Case (matching last pattern): Just a basic mapping of last pattern to current obj, so positive
				if (index == 0 && obj.Parent == null)
					return true;
				// Case: We have reached the end of the tree for the model, but can't possibly
				// match against anything else, so we declare failure so upstream functions
				// can keep trying.
				if (obj.Parent == null)
					return false;
				// Case (matching last formula): Just a basic mapping of last pattern to current obj, so positive
				if (index == 0)
					return false;
				return PositiveMatchRecursive(obj.Parent, index - 1);
			}
			return false;
		}

		/// <summary>
		/// Matches the formula parts forwards, walking down through children or, for an any-depth
		/// step, all descendants.
		/// </summary>
		private bool FormulaMatchRecursive(QubeXLObject obj, int index)
		{
			//
			// If there is no formula to match against, we default to positive because some callers expect match on
			// that condition.
			//
			if (m_formulaMatches.Count == 0 && m_anyDescendent)
				return true;
			//
			// There is a formula to check against, but it's empty, so this is a fail because some callers really
			// want the condition to be having child formulas if the pattern demands it.
			//
			if (index >= m_formulaMatches.Count)
			{
				if (obj.Children.Count > 0)
					return false;
				return true;
			}
			// Seeking descendent, so if we match this level, we look down the tree
			if (m_formulaMatches[index].m_descendent)
			{
				foreach (QubeXLObject child in obj.Descendents)
				{
					if (m_formulaMatches[index].IsMatch(child))
					{
						if (FormulaMatchRecursive(child, index + 1))
							return true;
					}
				}
				return false;
			}
			// Not seeking descendent, so we need a one-to-one match with the pattern, or fail
			foreach (QubeXLObject child in obj.Children)
			{
				if (m_formulaMatches[index].IsMatch(child))
				{
					if (FormulaMatchRecursive(child, index + 1))
						return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Given a qubexl object, return true if the qualified name matches
		/// our matcher
		/// </summary>
		/// <returns></returns>
		public bool IsMatch(QubeXLObject obj)
		{
			if (m_directMatchString != null)
			{
				// The direct name is compared ignoring case.
				bool directMatch = string.Compare(obj.FullName(), m_directMatchString, true) == 0;
				if (m_directMatchTableString != null)
				{
					directMatch = directMatch && obj.Tables.Contains(m_directMatchTableString);
				}
				return directMatch;
			}
			// Match the positive parts of the pattern recursively
			if (!FormulaMatchRecursive(obj, 0))
				return false;
			if (!PositiveMatchRecursive(obj, m_matches.Count - 1))
				return false;
			return true;
		}

		/// <summary>
		/// Given a table , return true if the qualified name matches the pattern
		/// </summary>
		/// <returns></returns>
		public bool IsMatch(Table table)
		{
			// The direct table name is compared with case, unlike the direct object name.
			if (m_directMatchTableString != null)
				return string.Compare(table.Name, m_directMatchTableString) == 0;
			// A pattern with no object parts matches every table.
			if (m_matches.Count == 0)
				return true;
			return m_matches[m_matches.Count - 1].IsMatch(table);
		}

		#endregion



		#region Private Members

		private bool m_anyDescendent = false;
		private string m_directMatchString = null;
		private string m_directMatchTableString = null;
		private List<Match> m_matches = new List<Match>();
		private List<Match> m_formulaMatches = new List<Match>();

		#endregion

	}
}
