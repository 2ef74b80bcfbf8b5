// Stand-in for the Veldevik editor (outside code): scrolls a position into view (011 workspace's script error jump) and saves its text (011 script editor). Own code from the caller.
namespace Veldevik.Editor
{
    public partial class SyntaxEdit
    {
        /// <summary>Moves the caret to p (X column, Y line) and scrolls it into view.</summary>
        public void MakeVisible(System.Drawing.Point p) { Position = p; ScrollToCaret(); }

        /// <summary>Writes the text to a file in the given encoding.</summary>
        public void SaveFile(string fileName, System.Text.Encoding encoding) => System.IO.File.WriteAllText(fileName, Text, encoding);
    }
}
