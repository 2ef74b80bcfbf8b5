using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common.TypeScript.Native;
using Veldevik.Common.TypeScript.Types;

namespace Veldevik.Common.TypeScript.Compiler
{
	public partial class V8Parser : IDisposable
	{
		/// <summary>
		/// Returns an object which represents a jsdoc comment template for any function within file in specific point
		/// </summary>
		public TextInsertion GetDocCommentTemplateAtPosition(string fileName, Point position)
		{
			try
			{
				// The script side takes line first, then character, so Y goes before X; swapping
				// them would read the wrong caret.
				dynamic result = parser.getDocCommentTemplateAtPosition(fileName, position.Y, position.X);

				// The engine returns Undefined rather than null when no template applies, for
				// example outside a function, so it must be checked before reading members.
				if (result is Microsoft.ClearScript.Undefined)
					return null;

				return new TextInsertion(result.newText, result.caretOffset);
			}
			catch
			{
				// Any engine failure is reported the same way as "no template", so callers only
				// need to handle null.
				return null;
			}
		}

		/// <summary>
		/// Returns a list of diff edit to format a document
		/// </summary>
		public IEnumerable<TextChange> GetFormattingEditsForDocument(string fileName)
		{
			return GetFormattingEditsImplementation(fileName, () => parser.getFormattingEditsForDocument(fileName));
		}

		/// <summary>
		/// Returns a list of diff edit to format a document with overwritten options
		/// </summary>
		public IEnumerable<TextChange> GetFormattingEditsForDocument(string fileName, FormatCodeOptions options)
		{
			// Options are passed to the script side as they are; the no-options overload uses the
			// engine's own defaults.
			return GetFormattingEditsImplementation(fileName, () => parser.getFormattingEditsForDocumentWitOptions(fileName, options));
		}

		/// <summary>
		/// Returns a object with the default format code options.
		/// </summary>
		public FormatCodeOptions GetDefaultFormatCodeOptions()
		{
			dynamic defaultOptions = parser.getDefaultFormatCodeOptions();

			return (FormatCodeOptions)ParserProxyHelpers.GetFormatCodeOptions(defaultOptions);
		}

		/// <summary>
		/// Returns a list of diff edit to format the specify range
		/// </summary>
		public IEnumerable<TextChange> GetFormattingEditsForRange(string fileName, int start, int end)
		{
			try
			{
				return GetFormattingEditsImplementation(fileName, () => parser.getFormattingEditsForRange(fileName, start, end));
			}
			catch
			{
				// A failed range format yields an empty edit list, never an exception, so a caller
				// can apply the result without checks.
				return new List<TextChange>();
			}
		}

		/// <summary>
		/// Returns a list of diff edit to format the specify range with overwritten options
		/// </summary>
		public IEnumerable<TextChange> GetFormattingEditsForRange(string fileName, int start, int end, FormatCodeOptions options)
		{
			try
			{
				return GetFormattingEditsImplementation(fileName, () => parser.getFormattingEditsForRangeWithOptions(fileName, start, end, options));
			}
			catch
			{
				return new List<TextChange>();
			}
		}

		/// <summary>
		/// Returns a index of the char (position) corresponding to the Line and Character
		/// </summary>
		public int GetPositionOfLineAndCharacter(string fileName, Point position)
		{
			try
			{
				dynamic document = parser.getSourceFile(fileName);

				int res = ParserProxyHelpers.GetPositionOfLineAndCharacter(document, position);

				return res;
			}
			catch
			{
				// -1 marks a failure, since a real offset is never negative.
				return -1;
			}
		}

		/// <summary>
		/// Returns the line and character corresponding to the offset
		/// </summary>
		public Point GetLineAndCharacterOfPosition(string fileName, int position)
		{
			// Unlike the reverse conversion, this has no catch, so an engine error reaches the
			// caller.
			dynamic document = parser.getSourceFile(fileName);

			return ParserProxyHelpers.GetLineAndCharacterOfPosition(document, position);
		}

		/// <summary>
		/// Returns a list of diff edit to format the file based on the edit occur on the position with the given key
		/// </summary>
		public IEnumerable<TextChange> GetFormattingEditsAfterKeystroke(string fileName, int position, string key, FormatCodeOptions options)
		{
			try
			{
				// The key is the text just typed at the given offset; failures give an empty edit
				// list.
				return GetFormattingEditsImplementation(fileName, () => parser.getFormattingEditsAfterKeystrokeWithOptions(fileName, position, key, options));
			}
			catch
			{
				return new List<TextChange>();
			}
		}
	}
}
