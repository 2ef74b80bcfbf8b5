/*
 * Builds a generic tree where each node holds a value, a parent link and a ChildList of its
 * children. SetParent and the ChildList methods keep the parent link and the parent's list in
 * step. Adds are skipped for duplicates and removes for nodes that are absent.
 */
using System.Collections.Generic;

internal sealed class TreeNode<T>
{
    private T value;
    private TreeNode<T> parent;
    private TreeNode<T>.ChildList children;

    public TreeNode()
    {
        children = new TreeNode<T>.ChildList(this);
        value = default(T);
    }

    public TreeNode(T value)
    {
        children = new TreeNode<T>.ChildList(this);
        this.value = value;
    }

    public T GetValue()
    {
        return value;
    }

    public void SetValue(T value)
    {
        this.value = value;
    }

    public TreeNode<T> GetParent()
    {
        return parent;
    }

    /// <summary>
    /// Detaches the node from its current parent before attaching it, so re-parenting to the same
    /// node moves it to the end: with children [x, y], x.SetParent(parent) leaves [y, x].
    /// </summary>
    public void SetParent(TreeNode<T> node)
    {
        if (node != null)
        {
            if (parent != null)
            {
                parent.children.RemoveNode(this);
            }
            parent = node;
            if (!parent.children.Contains(this))
            {
                parent.children.AddNode(this);
            }
        }
        else
        {
            if (parent != null)
            {
                parent.children.RemoveNode(this);
            }
            parent = null;
        }
    }

    public TreeNode<T>.ChildList GetChildren()
    {
        return children;
    }

    public sealed class ChildList : List<TreeNode<T>>
    {
        private TreeNode<T> owner;

        public ChildList(TreeNode<T> owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Sets only the node's parent field and does not take the node out of a previous parent's
        /// list, which SetParent does.
        /// </summary>
        public void AddNode(TreeNode<T> node)
        {
            if (!base.Contains(node))
            {
                node.parent = owner;
                base.Add(node);
            }
        }

        public void RemoveNode(TreeNode<T> node)
        {
            if (base.Contains(node))
            {
                node.parent = null;
                base.Remove(node);
            }
        }

        public void ClearNodes()
        {
            // Iterates over a copy because SetParent(null) removes each node from this list, and
            // changing a list inside a foreach over it would throw.
            foreach (TreeNode<T> node in ToArray())
            {
                node.SetParent(null);
            }
            Clear();
        }
    }
}
