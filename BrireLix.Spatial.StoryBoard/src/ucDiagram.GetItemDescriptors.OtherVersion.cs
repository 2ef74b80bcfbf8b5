/*
 * Lazily yields one descriptor per diagram item, pairing the item's position in the control's item
 * collection with the text returned by GetItemText.
 */
using DevExpress.XtraDiagram;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.StoryBoard
{
    public partial class ucDiagram : UserControl
    {
        private IEnumerable<ItemDescriptor> GetItemDescriptors()
        {
            foreach (DiagramItem item in diagramControl.Items)
            {
                ItemDescriptor descriptor = new ItemDescriptor();
                // IndexOf searches the collection again for every item, so building all
                // descriptors costs time proportional to the square of the item count.
                descriptor.Index = diagramControl.Items.IndexOf(item);
                descriptor.Text = GetItemText(item);
                yield return descriptor;
            }
        }
    }
}
