/*
 * Carries a parse error message together with the text being parsed and the offset where parsing
 * failed.
 */
using System;

namespace BrireLix.QubeXL.Objects
{
	public class ParseException : System.ApplicationException
	{
		public string Text;
		public int Offset;

		public ParseException(string msg, int offset, string text)
			: base(msg)
		{
			Text = text;
			Offset = offset;
		}
	}
}
