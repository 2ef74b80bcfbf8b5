using System;
using System.Windows.Forms;
using System.ComponentModel;
using BrireLix.SQL.Engine;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BrireLix.SQL.QueryBuilderControls
{
	/// <summary>
	/// A tree-based control that displays SQL Server objects (Source->Database->Schema->Table->Column) in a explorer-like workspace.  The consumer
	/// is responsible for obtaining the metadata - see the Source class for details.
	/// </summary>
	/// <example>
	/// DataSourceTree tree = new DataSourceTree();
	/// 
	/// SQLSource src = new SQLSource();
	/// src.LoadFromString( File.ReadAllText( "source.xml" ) );
	/// tree.AddSource( src );
	/// </example>
	public class DataSourceTree : UserControl
	{
		/// <summary>
		/// Event fired when a source is added.
		/// </summary>
		public event EventHandler SourceAdded;

		private ContextMenuStrip tableMenu;
		private ContextMenuStrip columnMenu;
		private ContextMenuStrip schemaMenu;
		private ContextMenuStrip databaseMenu;
		private ContextMenuStrip sourceMenu;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ImageList imageList;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public DataSourceTree()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds a source the source to the tree.
		/// </summary>
		public void AddSource(
			SQLSource src )
		{
			TreeNode databaseNode = null, node = treeView.Nodes.Add( src.Name, src.Name, "source", "source" );
			node.Tag = src;
			node.ContextMenuStrip = sourceMenu;

			foreach ( SQLDatabase db in src.Databases )
			{
				if ( String.IsNullOrWhiteSpace( db.Name ) )
				{
					databaseNode = node;
				}
				else
				{
					databaseNode = node.Nodes.Add( db.Name, db.Name, "db", "db" );
					databaseNode.Tag = db;
					databaseNode.ContextMenuStrip = databaseMenu;
				}

				foreach ( SQLSchema schema in db.Schemas )
				{
					TreeNode schemaNode;

					if ( String.IsNullOrWhiteSpace( schema.Name ) )
					{
						schemaNode = databaseNode.Nodes.Add( "Tables", "Tables", "tables", "tables" );
						schemaNode.Tag = schema.Database;
					}
					else
					{
						TreeNode folderNode = databaseNode.Nodes.Add( schema.Name, schema.Name, "folder", "folder" );
						folderNode.ContextMenuStrip = schemaMenu;
						folderNode.Tag = schema;

						schemaNode = folderNode.Nodes.Add( "Tables", "Tables", "tables", "tables" );
						schemaNode.Tag = schema.Database;

						if ( schema.Views.Count > 0 )
						{
							var viewsNode = folderNode.Nodes.Add( "Views", "Views", "tables", "tables" );

							foreach ( var view in schema.Views )
							{
								var viewNode = viewsNode.Nodes.Add( view.Name, view.Name, "view", "view" );

								viewNode.Tag = view;
								viewNode.ContextMenuStrip = tableMenu;

								foreach ( SQLColumn column in view.Columns )
								{
									TreeNode columnNode = viewNode.Nodes.Add( column.Name, column.Name + ": (" + column.DBTypeName + ")",
											"column", "column" );
									columnNode.Tag = column;
									columnNode.ContextMenuStrip = columnMenu;
								}
							}

							viewsNode.Expand();
						}

						folderNode.Expand();                                  // the folder node
					}

					foreach ( SQLTable table in schema.Tables )
					{
						TreeNode tableNode = schemaNode.Nodes.Add( table.Name, table.Name, "table", "table" );
						tableNode.Tag = table;
						tableNode.ContextMenuStrip = tableMenu;

						foreach ( SQLColumn column in table.Columns )
						{
							TreeNode columnNode = tableNode.Nodes.Add( column.Name, column.Name + ": (" + column.DBTypeName + ")",
									"column", "column" );
							columnNode.Tag = column;
							columnNode.ContextMenuStrip = columnMenu;
						}
					}

					node.Expand();                                        // the source node
					databaseNode.Expand();                                // the database node
					schemaNode.Expand();                                  // the tables node
				}
			}

			if ( SourceAdded != null )
			{
				SourceAdded( this, new EventArgs() );
			}
		}

		/// <summary>
		/// Removes all information regarding the specified source.
		/// </summary>
		public void RemoveSource(
			SQLSource src )
		{
			TreeNode remove = null;

			foreach ( TreeNode node in treeView.Nodes )
			{
				if ( node.Tag == src )
				{
					remove = node;
					break;
				}
			}

			if ( remove != null )
			{
				treeView.Nodes.Remove( remove );
			}
		}

		/// <summary>
		/// Removes all sources from the tree.
		/// </summary>
		public void Clear()
		{
			treeView.Nodes.Clear();
		}

		/// <summary>
		/// Accessor for the sources currently in the tree.  Order is undefined.
		/// </summary>
		public IEnumerable<SQLSource> Sources
		{
			get
			{
				foreach ( TreeNode node in treeView.Nodes )
				{
					yield return node.Tag as SQLSource;
				}

				yield break;
			}
		}

		/// <summary>
		/// Counts the number of sources added to the tree.
		/// </summary>
		public int SourceCount
		{
			get
			{
				return treeView.Nodes.Count;
			}
		}

		/// <summary>
		/// Retrieves a source by position in the tree.
		/// </summary>
		public SQLSource GetSource(
			int index )
		{
			return treeView.Nodes[index].Tag as SQLSource;
		}

		/// <summary>
		/// Gets the object associated with the currently selected node (SQLSource, SQLDatabase, SQLSchema, SQLTable or SQLColumn).
		/// </summary>
		public object SelectedObject
		{
			get
			{
				TreeNode node = treeView.SelectedNode;
				if ( node == null )
				{
					return null;
				}

				return node.Tag;
			}
		}

		/// <summary>
		/// The context menu to use when right clicking a SQLTable.
		/// </summary>
		public ContextMenuStrip TableMenu
		{
			get
			{
				return tableMenu;
			}
			set
			{
				tableMenu = value;
				ApplyContextMenu( typeof( SQLTable ), value );
			}
		}

		/// <summary>
		/// The context menu to use when right clicking a SQLColumn.
		/// </summary>
		public ContextMenuStrip ColumnMenu
		{
			get
			{
				return columnMenu;
			}
			set
			{
				columnMenu = value;
				ApplyContextMenu( typeof( SQLColumn ), value );
			}
		}

		/// <summary>
		/// The context menu to use when right clicking a SQLSchema.
		/// </summary>
		public ContextMenuStrip SchemaMenu
		{
			get
			{
				return schemaMenu;
			}
			set
			{
				schemaMenu = value;
				ApplyContextMenu( typeof( SQLSchema ), value );
			}
		}

		/// <summary>
		/// The context menu to use when right clicking a SQLDatabase.
		/// </summary>
		public ContextMenuStrip DataBaseMenu
		{
			get
			{
				return databaseMenu;
			}
			set
			{
				databaseMenu = value;
				ApplyContextMenu( typeof( SQLDatabase ), value );
			}
		}

		/// <summary>
		/// The context menu to use when right clicking a SQLSource.
		/// </summary>
		public ContextMenuStrip SourceMenu
		{
			get
			{
				return sourceMenu;
			}
			set
			{
				sourceMenu = value;
				ApplyContextMenu( typeof( SQLSource ), value );
			}
		}

		private void ApplyContextMenu(
			Type type,
			ContextMenuStrip cm )
		{
			foreach ( TreeNode node in GetAllNodes() )
			{
				if ( node.Tag != null )
				{
					if ( node.Tag.GetType() == type && node.ImageKey != "tables" )
					{
						node.ContextMenuStrip = cm;
					}
				}
			}
		}

		private IEnumerable<TreeNode> GetAllNodes()
		{
			return EnumerateNodes( treeView.Nodes );
		}

		private IEnumerable<TreeNode> EnumerateNodes(
			TreeNodeCollection coll )
		{
			foreach ( TreeNode node in coll )
			{
				yield return node;

				if ( node.Nodes != null )
				{
					foreach ( TreeNode child in EnumerateNodes( node.Nodes ) )
					{
						yield return child;
					}
				}
			}

			yield break;
		}

		private void OnItemDrag(
			object sender,
			ItemDragEventArgs e )
		{
			TreeNode node = e.Item as TreeNode;
			if ( node == null )
			{
				return;
			}

			SQLTable src = node.Tag as SQLTable;
			if ( src == null )
			{
				return;
			}

			DoDragDrop( src, DragDropEffects.Copy );
		}

		private void OnQueryContinueDrag(
			object sender,
			QueryContinueDragEventArgs e )
		{
			e.Action = DragAction.Continue;
		}

		private void OnGiveFeedback(
			object sender,
			GiveFeedbackEventArgs e )
		{
			e.UseDefaultCursors = true;
		}

		private void OnMouseDown(
			object sender,
			MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Right )
			{
				TreeViewHitTestInfo info = treeView.HitTest( e.Location );
				if ( info.Node != null )
				{
					treeView.SelectedNode = info.Node;
					return;
				}
			}
			else if ( e.Button == MouseButtons.Left )
			{
				TreeViewHitTestInfo info = treeView.HitTest( e.Location );
				if ( info.Location == TreeViewHitTestLocations.Label || info.Location == TreeViewHitTestLocations.RightOfLabel )
				{
					if ( info.Node != null )
					{
						treeView.SelectedNode = info.Node;
					}
				}
			}
		}

		/// <summary>
		/// Dispose resources.
		/// </summary>
		protected override void Dispose(
				bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DataSourceTree ) );
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList( this.components );
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.HideSelection = false;
			this.treeView.HotTracking = true;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point( 0, 0 );
			this.treeView.Name = "treeView1";
			this.treeView.PathSeparator = ".";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.ShowNodeToolTips = true;
			this.treeView.Size = new System.Drawing.Size( 199, 444 );
			this.treeView.TabIndex = 0;
			this.treeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler( this.OnQueryContinueDrag );
			this.treeView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler( this.OnGiveFeedback );
			this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDown );
			this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler( this.OnItemDrag );
			// 
			// imageList
			// 
			this.imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList1.ImageStream" ) ) );
			if ( this.imageList.Images.Count == 0 ) this.imageList.Images.AddStrip( new Bitmap( 128, 16 ) ); // the images are not in the first commit: 8 blank placeholders
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName( 0, "db" );
			this.imageList.Images.SetKeyName( 1, "views" );
			this.imageList.Images.SetKeyName( 2, "source" );
			this.imageList.Images.SetKeyName( 3, "folder" );
			this.imageList.Images.SetKeyName( 4, "tables" );
			this.imageList.Images.SetKeyName( 5, "table" );
			this.imageList.Images.SetKeyName( 6, "view" );
			this.imageList.Images.SetKeyName( 7, "column" );
			// 
			// DataSourceTree
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.treeView );
			this.Name = "DataSourceTree";
			this.Size = new System.Drawing.Size( 199, 444 );
			this.ResumeLayout( false );
		}
	}
}

[GeneratedCode( "System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0" )]
[DebuggerNonUserCode]
internal sealed class ImageResources
{
	private static ResourceManager resourceManager;

	private static CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if ( resourceManager == null )
		{
			resourceManager = new ResourceManager( StringTable.GetString( 853447048 ), typeof( ImageResources ).Assembly );
		}

		return resourceManager;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	internal static void SetResourceCulture( CultureInfo culture )
	{
		resourceCulture = culture;
	}

	internal static Bitmap GetImageOne()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853447063 ), resourceCulture );
	}

	internal static Bitmap GetImageTwo()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853447077 ), resourceCulture );
	}

	internal static Bitmap GetImageThree()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853447098 ), resourceCulture );
	}

	internal static Bitmap GetImageFour()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853447114 ), resourceCulture );
	}

	internal static Bitmap GetImageFive()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853447135 ), resourceCulture );
	}

	internal static Bitmap GetImageSix()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853447148 ), resourceCulture );
	}

	internal static Bitmap GetImageSeven()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853446914 ), resourceCulture );
	}

	internal static Bitmap GetImageEight()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853446929 ), resourceCulture );
	}

	internal static Bitmap GetImageNine()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853446948 ), resourceCulture );
	}

	internal static Bitmap GetImageTen()
	{
		return (Bitmap)GetResourceManager().GetObject( StringTable.GetString( 853446974 ), resourceCulture );
	}
}

internal sealed class TableReference
{
	public SQLQueryTable table;

	public int index;

	public TableReference( SQLQueryTable table, int index )
	{
		this.table = table;
		this.index = index;
	}
}
