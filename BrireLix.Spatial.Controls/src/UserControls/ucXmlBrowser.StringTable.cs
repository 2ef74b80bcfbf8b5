/*
 * Shows a FastXml Document in a DevExpress TreeList that works as a virtual tree. The tree asks
 * for child nodes and cell values through events, and the handlers answer from the document's
 * nodes. The first column shows each node's own text. Every further column is built from one
 * NodeNavigator in the navigators set. The column header menu opens a dialog that edits that set
 * in place, and the columns are rebuilt after it closes. Setting Doc binds the tree and expands
 * the top node.
 */
using BrireLix.Spatial.FastXml;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using BrireLix.Spatial.Controls.Forms.Xml;

namespace BrireLix.Spatial.Controls.UserControls
{
	public class ucXmlBrowser : global::System.Windows.Forms.UserControl
	{
		private global::BrireLix.Spatial.FastXml.Document document;

		/// <summary>
		/// The same set object is exposed through Columns and handed to the edit dialog, so
		/// RebuildColumns always reads the latest edits from it.
		/// </summary>
		private global::BrireLix.Spatial.FastXml.NodeNavigatorSet navigators = new global::BrireLix.Spatial.FastXml.NodeNavigatorSet();

		private global::System.ComponentModel.IContainer components;

		private global::DevExpress.XtraTreeList.TreeList treeList;

		private global::DevExpress.XtraTreeList.Columns.TreeListColumn nodeColumn;

		public ucXmlBrowser()
		{
			this.InitializeComponent();
		}

		private void OnNavigatorsListChanged(object sender, global::System.ComponentModel.ListChangedEventArgs e)
		{
			this.RebuildColumns();
		}

		public global::BrireLix.Spatial.FastXml.Document Doc
		{
			get
			{
				return this.document;
			}
			set
			{
				this.document = value;
				// Binding makes the tree call OnVirtualTreeGetChildNodes with the Document, which
				// returns its Root as the only child, so Nodes[0] is the root element.
				this.treeList.DataSource = this.document;
				// A null or empty document yields no nodes, so the expand is skipped.
				if (this.treeList.Nodes.Count > 0)
				{
					this.treeList.Nodes[0].Expanded = true;
				}
			}
		}

		public global::BrireLix.Spatial.FastXml.NodeNavigatorSet Columns
		{
			get
			{
				return this.navigators;
			}
		}

		private void RebuildColumns()
		{
			this.treeList.BeginUpdate();
			// Column 0 is nodeColumn from InitializeComponent; trimming from the end keeps it and
			// drops every navigator column, e.g. with 4 columns it removes indices 3, 2 and 1.
			while (this.treeList.Columns.Count > 1)
			{
				this.treeList.Columns.RemoveAt(this.treeList.Columns.Count - 1);
			}
			foreach (global::BrireLix.Spatial.FastXml.NodeNavigator navigator in this.navigators)
			{
				global::DevExpress.XtraTreeList.Columns.TreeListColumn column = this.treeList.Columns.Add();
				column.Visible = true;
				column.FieldName = navigator.Name;
				column.Caption = navigator.Name;
				// The navigator in Tag is how OnVirtualTreeGetCellValue finds it from e.Column.
				column.Tag = navigator;
				column.OptionsColumn.AllowSort = false;
			}
			this.treeList.EndUpdate();
			// Forces the virtual tree to ask for cell values again so the new columns get filled.
			this.treeList.RefreshDataSource();
		}

		private void OnVirtualTreeGetCellValue(object sender, global::DevExpress.XtraTreeList.VirtualTreeGetCellValueInfo e)
		{
			global::BrireLix.Spatial.FastXml.Node node = e.Node as global::BrireLix.Spatial.FastXml.Node;
			global::BrireLix.Spatial.FastXml.NodeNavigator navigator = e.Column.Tag as global::BrireLix.Spatial.FastXml.NodeNavigator;
			// Only nodeColumn has no Tag, so a missing navigator means the first column, which
			// shows the node's ToString.
			if (navigator == null)
			{
				e.CellData = node.ToString();
				return;
			}
			e.CellData = navigator.Value(node, null);
		}

		private void OnVirtualTreeGetChildNodes(object sender, global::DevExpress.XtraTreeList.VirtualTreeGetChildNodesInfo e)
		{
			global::BrireLix.Spatial.FastXml.Node node = e.Node as global::BrireLix.Spatial.FastXml.Node;
			if (node != null)
			{
				// Element nodes supply their own Children; the Document is handled below as the
				// virtual root.
				e.Children = node.Children;
				return;
			}
			global::BrireLix.Spatial.FastXml.Document doc = e.Node as global::BrireLix.Spatial.FastXml.Document;
			if (doc != null)
			{
				e.Children = new global::BrireLix.Spatial.FastXml.Node[]
				{
					doc.Root
				};
			}
		}

		private void OnPopupMenuShowing(object sender, global::DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
		{
			// The edit item is added only to column header menus, not to row or footer menus.
			if (e.Menu.MenuType == TreeListMenuType.Column)
			{
				((DXSubMenuItem)e.Menu).Items.Add(new DXMenuItem(StringTable.alp(-136065788), new global::System.EventHandler(this.OnEditColumnsClick)));
			}
		}

		private void OnEditColumnsClick(object sender, global::System.EventArgs e)
		{
			using (frmXmlNavigatorColumns form = new frmXmlNavigatorColumns
			{
				Columns = this.navigators
			})
			{
				form.ShowDialog(this);
			}
			// Runs whatever the dialog result was, because the dialog changes the shared
			// navigators set directly.
			this.RebuildColumns();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up a read-only, docked tree with filtering, an always-visible find panel and
		/// multi-select, and wires the three tree event handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeList = new global::DevExpress.XtraTreeList.TreeList();
			this.nodeColumn = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeList.BeginInit();
			base.SuspendLayout();
			this.treeList.Columns.AddRange(new global::DevExpress.XtraTreeList.Columns.TreeListColumn[]
			{
				this.nodeColumn
			});
			this.treeList.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.treeList.Location = new global::System.Drawing.Point(0, 0);
			this.treeList.Name = StringTable.alp(-136065773);
			this.treeList.OptionsBehavior.Editable = false;
			this.treeList.OptionsBehavior.EnableFiltering = true;
			this.treeList.OptionsBehavior.ReadOnly = true;
			this.treeList.OptionsBehavior.ResizeNodes = false;
			this.treeList.OptionsFilter.FilterMode = global::DevExpress.XtraTreeList.FilterMode.Extended;
			this.treeList.OptionsFind.AllowFindPanel = true;
			this.treeList.OptionsFind.AlwaysVisible = true;
			this.treeList.OptionsSelection.MultiSelect = true;
			this.treeList.OptionsView.ShowSummaryFooter = true;
			this.treeList.Size = new global::System.Drawing.Size(336, 329);
			this.treeList.TabIndex = 5;
			this.treeList.PopupMenuShowing += new PopupMenuShowingEventHandler(this.OnPopupMenuShowing);
			this.treeList.VirtualTreeGetChildNodes += new global::DevExpress.XtraTreeList.VirtualTreeGetChildNodesEventHandler(this.OnVirtualTreeGetChildNodes);
			this.treeList.VirtualTreeGetCellValue += new global::DevExpress.XtraTreeList.VirtualTreeGetCellValueEventHandler(this.OnVirtualTreeGetCellValue);
			this.nodeColumn.Caption = StringTable.alp(-136065754);
			this.nodeColumn.FieldName = StringTable.alp(-136127484);
			this.nodeColumn.Name = StringTable.alp(-136065752);
			this.nodeColumn.OptionsColumn.AllowSort = false;
			this.nodeColumn.Visible = true;
			this.nodeColumn.VisibleIndex = 0;
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.treeList);
			base.Name = StringTable.alp(-136065729);
			base.Size = new global::System.Drawing.Size(336, 329);
			this.treeList.EndInit();
			base.ResumeLayout(false);
		}
	}
}
