// Stand-in for the FastColoredTextBox code editor (outside code, not served by the registry): a
// multi-line text box without syntax colouring, with the members the routing screens call.
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    public class FastColoredTextBox : TextBox
    {
        public FastColoredTextBox()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
        }

        /// <summary>A text box keeps one undo step, so redo is undoing the undo.</summary>
        public void Redo()
        {
            Undo();
        }
    }
}
