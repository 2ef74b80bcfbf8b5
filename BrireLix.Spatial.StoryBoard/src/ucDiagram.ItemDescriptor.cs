/*
 * Nested helpers and members of ucDiagram. ItemDescriptor pairs a text with a stencil type kept as
 * an integer. ViewDrop takes the view type from a view name. RefreshTick is a timer handler: while
 * the diagram control has a parent, it brings all items into view, reapplies the layout and
 * presentation mode, and reselects the storyboard's selected node. Afterwards it stops the timer
 * and raises changeHandler. GetItemText reads a shape's content or a container's header.
 */
using DevExpress.XtraDiagram;
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using System;
using System.Xml.Serialization;
using System.Linq;
using System.Xml.Schema;
using BrireLix.Spatial.VU;
using System.Windows.Forms;

namespace BrireLix.Spatial.StoryBoard
{
    public partial class ucDiagram : UserControl
    {
        public class ItemDescriptor
        {
            public ItemDescriptor()
            {
            }

            public ItemDescriptor(string text, StencilType type)
            {
                Text = text;
                // Only the enum's underlying integer is kept, so the stencil type is recovered by
                // casting Index back.
                Index = (int)type;
            }

            public int Index;

            private string textValue;
            public string Text { get { return textValue; } set { textValue = value; } }
        }

        private void RefreshTick(object sender, EventArgs e)
        {
            try
            {
                // With no parent the refresh work is skipped, but the timer is still stopped and
                // changeHandler is still raised below.
                if (diagramControl.Parent != null)
                {
                    diagramControl.BringItemsIntoView(diagramControl.Items.ToList(), BringIntoViewMode.MinimalChange);
                    ApplyLayout();
                    RefreshPresentationMode();
                    // The bounds check means a negative or out-of-range index selects nothing.
                    if (storyBoard.SelectedNodeIndex >= 0 && storyBoard.SelectedNodeIndex < diagramControl.Items.Count)
                    {
                        diagramControl.SelectItems(new DiagramItem[] { diagramControl.Items[storyBoard.SelectedNodeIndex] });
                    }
                }
            }
            catch
            {
            }

            // These steps run whatever happened in the try block, so each start of the timer leads
            // to a single refresh.
            refreshTimer.Stop();
            refreshTimer.Enabled = false;
            changeHandler?.Invoke(this, EventArgs.Empty);
        }

        public class ViewDrop
        {
            public ViewDrop() { }

            private string viewNameValue;
            public string ViewName { get { return viewNameValue; } set { viewNameValue = value; } }

            public string ViewType
            { get {
                    // The text before the first colon is the type, so "Map:North" gives "Map". A
                    // name with no colon is returned whole.
                    int i = ViewName.IndexOf(':');
                    if (i >= 0)
                    {
                        return ViewName.Substring(0, i);
                    }
                    else
                    {
                        return ViewName;
                    }
                } 
            }
        }

        internal static string GetItemText( DiagramItem s)
        {
            if (s is DiagramShape _shape)
            {
                return _shape.Content;
            }
            else if (s is DiagramContainer _container)
            {
                return _container.Header;
            }
            // Items that are neither shapes nor containers give an empty string, not null.
            return string.Empty;
        }
    }
}
