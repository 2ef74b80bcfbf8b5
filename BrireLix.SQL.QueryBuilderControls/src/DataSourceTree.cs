/*
 * Exposes the tree view's contents as lazily built sequences: the SQLSource of each top-level
 * node, and every node at any depth.
 */
using BrireLix.SQL.Engine;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.SQL.QueryBuilderControls
{
    public partial class DataSourceTree : UserControl
    {
        internal IEnumerable<SQLSource> NodeSources
        {
            get
            {
                // Only top-level nodes are visited, and a node whose Tag is not an SQLSource
                // yields null instead of being skipped.
                foreach (TreeNode node in treeView.Nodes)
                    yield return node.Tag as SQLSource;
            }
        }
        IEnumerable<TreeNode> EnumerateNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Each parent comes before its children, so the recursive walk is depth-first
                // pre-order.
                yield return node;
                foreach (TreeNode child in EnumerateNodes(node.Nodes))
                    yield return child;
            }
        }
    }
}
