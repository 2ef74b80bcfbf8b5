namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// A document the parser holds: its file name and text.
    /// </summary>
    public class Document
    {
        public Document(string fileName, string text)
        {
            FileName = fileName;
            Text = text;
        }

        public string FileName { get; }

        public string Text { get; }

        public static Document FromJs(dynamic o)
        {
            return new Document((string)o.fileName, (string)o.text);
        }
    }
}
