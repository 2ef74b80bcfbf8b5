// Text tidying that the loader editors (026) and loaders (040, 034) call on connection strings,
// commands and scripts, as StringUtils.X(text) or text.X().
namespace BrireLix.Spatial.VU
{
	public static class StringUtils
	{
		/// <summary>Separators between the parts of a comma-delimited command ("file,columns").</summary>
		public const string COMMA_SEPARATORS = ",";

		/// <summary>The text without leading or trailing white space or line breaks, and without the blanks around
		/// the commas between a command's parts ("roads , Lines" gives "roads,Lines"); quoted text is kept; null gives "".</summary>
		public static string RemoveUnNeededWhiteSpace(this string text)
		{
			var result = new System.Text.StringBuilder();
			char quote = '\0';
			foreach (char c in text == null ? string.Empty : text.Trim())
			{
				if (quote != '\0')
					quote = c == quote ? '\0' : quote;
				else if (c == '\'' || c == '"')
					quote = c;
				else if (c == ',')
					result.Length = result.ToString().TrimEnd().Length;
				else if (char.IsWhiteSpace(c) && result.Length > 0 && result[result.Length - 1] == ',')
					continue;
				result.Append(c);
			}
			return result.ToString();
		}

		/// <summary>A script or command without the blank space around it; null gives "".</summary>
		public static string TrimWhiteSpace(this string text) => text == null ? string.Empty : text.Trim();
	}
}

namespace BrireLix.Spatial.VU
{
	/// <summary>Character sets the loader editors split their command text on.</summary>
	public static class VUConstantsEx
	{
		public static readonly char[] CommaWithWhiteSpaceChars = { ',', ' ', '\t', '\r', '\n' };
	}

	/// <summary>The shape kinds a file layer editor offers, as GeoDataDimension values.</summary>
	public enum ShapeDimension
	{
		Point = GeoDataDimension.Point,
		Line = GeoDataDimension.Line,
		Surface = GeoDataDimension.Surface,
	}
}
