namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// Represents zero-based text line and character positions.
    /// </summary>
    public class LineAndCharacter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineAndCharacter" /> class.
        /// </summary>
        /// <param name="line">The zero-based line position.</param>
        /// <param name="character">The zero-based character position.</param>
        public LineAndCharacter(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; }

        public int Character { get; }

        /// <summary>
        /// Reads the script object's "line" and "character" members dynamically; a missing member
        /// or a value that cannot be cast to int throws at run time.
        /// </summary>
        public static LineAndCharacter FromJs(object o)
        {
            dynamic value = o;
            return new LineAndCharacter((int)value.line, (int)value.character);
        }

        /// <summary>
        /// Formats as line and character joined by a semicolon, for example line 3, character 7
        /// gives "3;7".
        /// </summary>
        public override string ToString() => Line.ToString() + ";" +
            Character.ToString();
    }
}
