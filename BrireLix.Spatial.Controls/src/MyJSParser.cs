/*
 * Wraps the JavaScript parser so that reparsing and code completion each install a new Windows
 * Forms synchronization context on the calling thread, then run the base logic unchanged.
 */
namespace BrireLix.Spatial.Controls
{
    class MyJSParser : Veldevik.Syntax.Parsers.TypeScript.JavaScriptParser
    {
        public MyJSParser(Veldevik.Common.TypeScript.ITypeScriptProject project) : base(project) { }

        public override void ReparseText(bool useThread, int first, int last)
        {
            // Replaces this thread's context on every call, so work the base posts through
            // SynchronizationContext.Current goes to the Windows Forms message loop.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            base.ReparseText(useThread, first, last);
        }

        public override void CodeCompletion(string text, Veldevik.Syntax.StringItemInfo[] textData, System.Drawing.Point position, bool useThread, Veldevik.Syntax.CodeCompletionArgs e)
        {
            // Must come before the base call so completion runs with the context.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            base.CodeCompletion(text, textData, position, useThread, e);
        }

    }
}
