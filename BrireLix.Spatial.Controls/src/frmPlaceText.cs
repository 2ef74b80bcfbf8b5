// The window the text commands (Draw2Text, Draw3Text) open beside the scene (exists nowhere else): it edits the text
// element being placed (its text, font, size vectors, placement) and tells the command of each change, which then
// updates the tracked preview; every click places a copy of it.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Controls
{
    public class frmPlaceText : Form
    {
        private readonly PropertyGrid properties = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        private Geometry element;

        public frmPlaceText()
        {
            Text = "Place Text";
            Width = 320;
            Height = 360;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Controls.Add(properties);
            properties.PropertyValueChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
        }

        public SceneManager Manager { get; set; }

        /// <summary>The text element (GraphicText or GraphicTextZ) edited here.</summary>
        public Geometry Element
        {
            get { return element; }
            set { element = value; properties.SelectedObject = value; }
        }

        /// <summary>Raised after each edit of the element.</summary>
        public event EventHandler Changed;
    }
}
