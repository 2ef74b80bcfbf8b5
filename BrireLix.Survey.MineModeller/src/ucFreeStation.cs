// The free station screen that ucMain opens (the first commit lacks it): it hosts the calculator ucMain gives it
// (ucTrilateration or ucResection) and hands the editor calls on to it.
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    public class ucFreeStation : UserControl, IEditorDocument
    {
        private IEditContainer container;
        private UserControl calculator;

        /// <summary>Set when the screen reopens a stored job.</summary>
        public bool IsSavedJob { get; set; }

        /// <summary>The calculation screen shown; a new free station starts with a resection.</summary>
        public UserControl Calculator
        {
            get { return calculator; }
            set
            {
                if (calculator != null)
                    Controls.Remove(calculator);
                calculator = value;
                if (calculator != null)
                {
                    calculator.Dock = DockStyle.Fill;
                    Controls.Add(calculator);
                    if (container != null)
                        Document.SetContainer(container);
                }
            }
        }

        private IEditorDocument Document
        {
            get
            {
                if (calculator == null)
                    Calculator = new Controls.ucResection();
                return (IEditorDocument)calculator;
            }
        }

        public void SetContainer(IEditContainer container)
        {
            this.container = container;
            Document.SetContainer(container);
        }

        public bool Close() { return Document.Close(); }
        public bool Save() { return Document.Save(); }
        public bool CanClose() { return Document.CanClose(); }
        public void Print() { Document.Print(); }
    }
}
