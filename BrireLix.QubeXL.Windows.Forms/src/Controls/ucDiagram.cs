using System;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    /// <summary>
    /// The workspace's model diagram: a diagram control whose items carry model objects in their Tag;
    /// a double click asks the workspace to show the item's object.
    /// </summary>
    public class ucDiagram : UserControl
    {
        public ucDiagram()
        {
            Diagram = new DevExpress.XtraDiagram.DiagramControl { Dock = DockStyle.Fill };
            Diagram.DoubleClick += (s, e) =>
            {
                var item = Diagram.PrimarySelection;
                if (item?.Tag != null)
                    ShowRequested?.Invoke(this, item.Tag);
            };
            Controls.Add(Diagram);
        }

        public DevExpress.XtraDiagram.DiagramControl Diagram { get; }

        public event EventHandler<object> ShowRequested;

        public void ZoomFit() => Diagram.FitToDrawing();
    }
}
