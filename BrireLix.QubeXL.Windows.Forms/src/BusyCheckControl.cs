/*
 * Interface for a control tied to a TreeListNode, offering a data refresh, text highlighting with
 * a Regex, and a read-only Isbusy flag.
 */
using System.Text.RegularExpressions;
using DevExpress.XtraTreeList.Nodes;

internal interface BusyCheckControl
{
    TreeListNode TreeNode { get; set; }

    void RefreshData();

    void Highlight(string text, Regex pattern);

    bool Isbusy { get; }
}
