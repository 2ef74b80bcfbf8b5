/*
 * Shows a Document in a virtual-mode tree list, supplying child nodes and cell text from event
 * handlers. Setting Doc makes the document the data source, and the child-node handler returns its
 * root and then each node's children. A fixed first column shows each node's text, and each
 * NodeNavigator in the column set adds a column showing its value for the node. The column set is
 * edited in a dialog opened from the column header menu, and the columns are rebuilt afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.FastXml;
using BrireLix.Spatial.Controls.Forms.Xml;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucXmlBrowser : UserControl
    {
        Document doc;

        /// <summary>
        /// Navigators that define the extra columns; each one becomes a column whose Tag points
        /// back to it.
        /// </summary>
        private NodeNavigatorSet _Columns = new NodeNavigatorSet();

        public ucXmlBrowser()
        {
            InitializeComponent();
        }

        private void _Columns_ListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateColumns();
        }

        public Document Doc
        {
            get { return doc; }
            set
            {

                doc = value;
                this.tlMain.DataSource = doc;

                if (tlMain.Nodes.Count > 0)
                {
                    this.tlMain.Nodes[0].Expanded = true;
                }

            }
        }

        public NodeNavigatorSet Columns
        {
            get { return this._Columns; }
        }

        private void UpdateColumns()
        {

            tlMain.BeginUpdate();
            // Keeps only the fixed first column and removes every extra column before re-adding
            // one per navigator.
            while (tlMain.Columns.Count > 1)
            {
                tlMain.Columns.RemoveAt(tlMain.Columns.Count - 1);
            }

            foreach (NodeNavigator nav in _Columns)
            {
                DevExpress.XtraTreeList.Columns.TreeListColumn col = tlMain.Columns.Add();
                col.Visible = true;
                col.FieldName = nav.Name;
                col.Caption = nav.Name;
                // The cell-value handler reads this Tag to find the navigator that computes the
                // cell.
                col.Tag = nav;
                col.OptionsColumn.AllowSort = false;
            }
            tlMain.EndUpdate();
            // Makes the tree ask for cell values again so the new columns get filled.
            tlMain.RefreshDataSource();
        }

        private void tlMain_VirtualTreeGetCellValue(object sender, DevExpress.XtraTreeList.VirtualTreeGetCellValueInfo e)
        {
            Node node = e.Node as Node;
            NodeNavigator nav = e.Column.Tag as NodeNavigator;

            // A column with no navigator tag, such as the fixed first column, shows the node's own
            // text.
            if (nav == null)
            {
                e.CellData = node.ToString();
                return;
            }

            e.CellData = nav.Value(node);
        }

        private void tlMain_VirtualTreeGetChildNodes(object sender, DevExpress.XtraTreeList.VirtualTreeGetChildNodesInfo e)
        {
            Node node = e.Node as Node;
            if (node != null)
            {
                e.Children = node.Children;
                return;
            }

            Document doc = e.Node as Document;
            if (doc != null)
            {
                // The document gives a single child, its root, which becomes the only top-level
                // node.
                e.Children = new Node[] { doc.Root };
                return;
            }

        }

        private void tlMain_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            if (e.Menu.MenuType == DevExpress.XtraTreeList.Menu.TreeListMenuType.Column)
            {
                e.Menu.Items.Add(new DXMenuItem("Manage Columns", manageColumns_Click));
            }
        }

        private void manageColumns_Click(object sender, EventArgs args)
        {
            using (frmXmlNavigatorColumns frm = new frmXmlNavigatorColumns())
            {
                frm.Columns = _Columns;
                frm.ShowDialog(this);
            }
            // The columns are rebuilt after the modal dialog closes, whichever way it was closed.
            UpdateColumns();
        }
    }
}
