/*
 * Walks the feature tree with a stack, rebuilds the layers list from checked nodes that carry a
 * Layer, and yields the visible geometries of those layers.
 */
using DevExpress.XtraEditors;
using BrireLix.Spatial.VU;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.Controls
{
    public partial class frmSelectByLocation : Form
    {
        private IEnumerable<Geometry> VisibleGeometries()
        {
            // A stack of node collections replaces recursion; all siblings are handled before any
            // child collection pushed while scanning them.
            var stack = new Stack<TreeListNodes>();

            // The layers list is refilled only as the caller enumerates, so it is complete only
            // after the sequence has been read to the end.
            this.layers.Clear();
            stack.Push(this.featureTree.Nodes);
            while (stack.Count > 0)
            {
                var nodes = stack.Pop();
                foreach (TreeListNode node in nodes)
                {

                    // Children are pushed before the checked test, so children of unchecked nodes
                    // are still visited.
                    if (node.Nodes.Count > 0)
                        stack.Push(node.Nodes);
                    if (!node.Checked)
                        continue;
                    var layer = this.featureTree.GetDataRecordByNode(node) as Layer;
                    if (layer == null)
                        continue;
                    this.layers.Add(layer);
                    foreach (var d in layer.AllGeometries)
                    {
                        if (!d.Visible)
                            continue;
                        yield return d;
                    }

                }
            }
        }


    }
}
