// Stand-in for the Veldevik editor's AsyncSyntaxHighlighterRefresher (outside code): asks a parser to parse its text again
// (026 ScriptEditHelpers' "Refresh Syntax" menu). Own code from the caller.
namespace Veldevik.Editor
{
    public class AsyncSyntaxHighlighterRefresher
    {
        private readonly Veldevik.Syntax.SyntaxParser parser;

        public AsyncSyntaxHighlighterRefresher(Veldevik.Syntax.SyntaxParser parser) { this.parser = parser; }

        public void Refresh() { parser.ReparseText(); }
    }
}
