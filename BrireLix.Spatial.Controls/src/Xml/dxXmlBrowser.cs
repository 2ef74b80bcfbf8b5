/*
 * Main window of an XML browser. Choosing File > Open (Ctrl+O) runs OpenXmlFile, which shows a
 * file dialog and opens the chosen file in a new frmXmlBrowser MDI child. The Load event attaches
 * a tabbed document manager, so each child appears as a tab. Tools > Scan XML shows the ucScanXML
 * panel docked on the right, which starts hidden. Manager only holds a SceneManager for outside
 * callers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls.Xml
{
	/// <summary>
	/// Parent window that opens each XML file in its own tabbed child and hosts a hidden scan panel
	/// docked on the right.
	/// </summary>
	public class dxXmlBrowser : global::DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Set and read only through Manager; nothing else in this form uses it.
		/// </summary>
		private global::BrireLix.Spatial.VU.SceneManager manager;

		/// <summary>
		/// Owns the dock manager, which is created with this container, so Dispose releases it.
		/// </summary>
		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.MenuStrip menuStrip;

		private global::System.Windows.Forms.ToolStripMenuItem fileMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem openMenuItem;

		private global::System.Windows.Forms.ToolStripSeparator fileSeparator1;

		private global::System.Windows.Forms.ToolStripMenuItem saveMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;

		private global::System.Windows.Forms.ToolStripSeparator fileSeparator2;

		private global::System.Windows.Forms.ToolStripMenuItem printMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;

		private global::System.Windows.Forms.ToolStripSeparator fileSeparator3;

		private global::System.Windows.Forms.ToolStripMenuItem exitMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem editMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem undoMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem redoMenuItem;

		private global::System.Windows.Forms.ToolStripSeparator editSeparator1;

		private global::System.Windows.Forms.ToolStripMenuItem cutMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem copyMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem pasteMenuItem;

		private global::System.Windows.Forms.ToolStripSeparator editSeparator2;

		private global::System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem toolsMenuItem;

		private global::DevExpress.XtraBars.Docking.DockManager dockManager;

		private global::DevExpress.XtraBars.Docking.DockPanel scanXmlPanel;

		private global::DevExpress.XtraBars.Docking.ControlContainer scanXmlPanelContainer;

		private global::System.Windows.Forms.ToolStripMenuItem scanXmlMenuItem;

		/// <summary>
		/// Created once with the form and kept for its lifetime, whether the scan panel is shown or
		/// hidden.
		/// </summary>
		private global::BrireLix.Spatial.Controls.UserControls.ucScanXML scanXml;

		public dxXmlBrowser()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Plain get and set with no checks, so null is stored as given.
		/// </summary>
		public global::BrireLix.Spatial.VU.SceneManager Manager
		{
			get
			{
				return this.manager;
			}
			set
			{
				this.manager = value;
			}
		}

		/// <summary>
		/// Hooked to Load at the end of InitializeComponent.
		/// </summary>
		private void OnFormLoad(object sender, global::System.EventArgs e)
		{
			this.SetupDocumentManager();
		}

		/// <summary>
		/// The document manager turns the MDI children into tabs; it must be set on Load so the
		/// form exists as MdiParent first.
		/// </summary>
		private void SetupDocumentManager()
		{
			global::DevExpress.XtraBars.Docking2010.DocumentManager documentManager = new global::DevExpress.XtraBars.Docking2010.DocumentManager();
			// Setting MdiParent makes this form the MDI container that OpenXmlFile's children
			// join.
			documentManager.MdiParent = this;
			documentManager.View = new global::DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView();
		}

		private void OpenXmlFile()
		{
			// The using block disposes the dialog whether it returns OK or is cancelled, so
			// FileName is read only inside it.
			using (global::System.Windows.Forms.OpenFileDialog openFileDialog = new global::System.Windows.Forms.OpenFileDialog())
			{
				// Title, default extension and filter all come from StringTable.
				openFileDialog.Title = StringTable.alp(-136065987);
				openFileDialog.DefaultExt = StringTable.alp(-136068186);
				openFileDialog.Filter = StringTable.alp(-136065975);
				if (openFileDialog.ShowDialog(this) == global::System.Windows.Forms.DialogResult.OK)
				{
					// The child is shown before the file is opened, so the tab exists while loading
					// runs; a cancelled dialog opens nothing.
					frmXmlBrowser frmXmlBrowser = new frmXmlBrowser();
					// Only the bare file name becomes the caption, e.g. C:\data\scene.xml gives
					// scene.xml, so files with the same name in different folders show the same
					// caption.
					frmXmlBrowser.Text = global::System.IO.Path.GetFileName(openFileDialog.FileName);
					frmXmlBrowser.MdiParent = this;
					frmXmlBrowser.Show();
					frmXmlBrowser.OpenFile(openFileDialog.FileName);
				}
			}
		}

		private void OnOpenClick(object sender, global::System.EventArgs e)
		{
            this.OpenXmlFile();
		}

		private void OnExitClick(object sender, global::System.EventArgs e)
		{
			// Closing the MDI parent also closes its open children.
			base.Close();
		}

		/// <summary>
		/// The scan panel starts in HiddenPanels and is only made visible here; closing it hides it
		/// again.
		/// </summary>
		private void OnScanXmlClick(object sender, global::System.EventArgs e)
		{
			this.scanXmlPanel.Visibility = global::DevExpress.XtraBars.Docking.DockVisibility.Visible;
		}

		/// <summary>
		/// components holds the dock manager, and base.Dispose then disposes the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the File, Edit and Tools menus and wires Click handlers for Open, Exit and Scan
		/// XML. The scan panel is put in HiddenPanels, docked right and 337 pixels wide. Layout is
		/// suspended during setup, and BeginInit and EndInit bracket the dock configuration.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(dxXmlBrowser));
			this.menuStrip = new global::System.Windows.Forms.MenuStrip();
			this.fileMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.openMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
			this.saveMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.saveAsMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator2 = new global::System.Windows.Forms.ToolStripSeparator();
			this.printMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.printPreviewMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator3 = new global::System.Windows.Forms.ToolStripSeparator();
			this.exitMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.editMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.undoMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.redoMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.editSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
			this.cutMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.copyMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.pasteMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.editSeparator2 = new global::System.Windows.Forms.ToolStripSeparator();
			this.selectAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolsMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.scanXmlMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.dockManager = new global::DevExpress.XtraBars.Docking.DockManager(this.components);
			this.scanXmlPanel = new global::DevExpress.XtraBars.Docking.DockPanel();
			this.scanXmlPanelContainer = new global::DevExpress.XtraBars.Docking.ControlContainer();
			this.scanXml = new global::BrireLix.Spatial.Controls.UserControls.ucScanXML();
			this.menuStrip.SuspendLayout();
			this.dockManager.BeginInit();
			this.scanXmlPanel.SuspendLayout();
			this.scanXmlPanelContainer.SuspendLayout();
			base.SuspendLayout();
			this.menuStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.fileMenuItem,
				this.editMenuItem,
				this.toolsMenuItem
			});
			this.menuStrip.Location = new global::System.Drawing.Point(0, 0);
			this.menuStrip.Name = StringTable.alp(-136126040);
			this.menuStrip.Size = new global::System.Drawing.Size(555, 24);
			this.menuStrip.TabIndex = 0;
			this.menuStrip.Text = StringTable.alp(-136130038);
			this.fileMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.openMenuItem,
				this.fileSeparator1,
				this.saveMenuItem,
				this.saveAsMenuItem,
				this.fileSeparator2,
				this.printMenuItem,
				this.printPreviewMenuItem,
				this.fileSeparator3,
				this.exitMenuItem
			});
			this.fileMenuItem.Name = StringTable.alp(-136130011);
			this.fileMenuItem.Size = new global::System.Drawing.Size(37, 20);
			this.fileMenuItem.Text = StringTable.alp(-136065928);
			this.openMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136065908));
			this.openMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.openMenuItem.Name = StringTable.alp(-136065874);
			this.openMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.O | global::System.Windows.Forms.Keys.Control);
			this.openMenuItem.Size = new global::System.Drawing.Size(146, 22);
			this.openMenuItem.Text = StringTable.alp(-136065854);
			this.openMenuItem.Click += new global::System.EventHandler(this.OnOpenClick);
			this.fileSeparator1.Name = StringTable.alp(-136065834);
			this.fileSeparator1.Size = new global::System.Drawing.Size(143, 6);
			this.saveMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136065815));
			this.saveMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.saveMenuItem.Name = StringTable.alp(-136061799);
			this.saveMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.S | global::System.Windows.Forms.Keys.Control);
			this.saveMenuItem.Size = new global::System.Drawing.Size(146, 22);
			this.saveMenuItem.Text = StringTable.alp(-136066293);
			this.saveAsMenuItem.Name = StringTable.alp(-136066273);
			this.saveAsMenuItem.Size = new global::System.Drawing.Size(146, 22);
			this.saveAsMenuItem.Text = StringTable.alp(-136066243);
			this.fileSeparator2.Name = StringTable.alp(-136061763);
			this.fileSeparator2.Size = new global::System.Drawing.Size(143, 6);
			this.printMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136066238));
			this.printMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.printMenuItem.Name = StringTable.alp(-136066193);
			this.printMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.P | global::System.Windows.Forms.Keys.Control);
			this.printMenuItem.Size = new global::System.Drawing.Size(146, 22);
			this.printMenuItem.Text = StringTable.alp(-136066174);
			this.printPreviewMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136066159));
			this.printPreviewMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.printPreviewMenuItem.Name = StringTable.alp(-136066117);
			this.printPreviewMenuItem.Size = new global::System.Drawing.Size(146, 22);
			this.printPreviewMenuItem.Text = StringTable.alp(-136066073);
			this.fileSeparator3.Name = StringTable.alp(-136061853);
			this.fileSeparator3.Size = new global::System.Drawing.Size(143, 6);
			this.exitMenuItem.Name = StringTable.alp(-136066062);
			this.exitMenuItem.Size = new global::System.Drawing.Size(146, 22);
			this.exitMenuItem.Text = StringTable.alp(-136066538);
			this.exitMenuItem.Click += new global::System.EventHandler(this.OnExitClick);
			this.editMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.undoMenuItem,
				this.redoMenuItem,
				this.editSeparator1,
				this.cutMenuItem,
				this.copyMenuItem,
				this.pasteMenuItem,
				this.editSeparator2,
				this.selectAllMenuItem
			});
			this.editMenuItem.Name = StringTable.alp(-136066534);
			this.editMenuItem.Size = new global::System.Drawing.Size(39, 20);
			this.editMenuItem.Text = StringTable.alp(-136066498);
			this.undoMenuItem.Name = StringTable.alp(-136066494);
			this.undoMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.Z | global::System.Windows.Forms.Keys.Control);
			this.undoMenuItem.Size = new global::System.Drawing.Size(144, 22);
			this.undoMenuItem.Text = StringTable.alp(-136066458);
			this.redoMenuItem.Name = StringTable.alp(-136066454);
			this.redoMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.Y | global::System.Windows.Forms.Keys.Control);
			this.redoMenuItem.Size = new global::System.Drawing.Size(144, 22);
			this.redoMenuItem.Text = StringTable.alp(-136066418);
			this.editSeparator1.Name = StringTable.alp(-136066414);
			this.editSeparator1.Size = new global::System.Drawing.Size(141, 6);
			this.cutMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136066380));
			this.cutMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.cutMenuItem.Name = StringTable.alp(-136066345);
			this.cutMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.X | global::System.Windows.Forms.Keys.Control);
			this.cutMenuItem.Size = new global::System.Drawing.Size(144, 22);
			this.cutMenuItem.Text = StringTable.alp(-136066328);
			this.copyMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136066307));
			this.copyMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.copyMenuItem.Name = StringTable.alp(-136066785);
			this.copyMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.C | global::System.Windows.Forms.Keys.Control);
			this.copyMenuItem.Size = new global::System.Drawing.Size(144, 22);
			this.copyMenuItem.Text = StringTable.alp(-136066765);
			this.pasteMenuItem.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.alp(-136066745));
			this.pasteMenuItem.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.pasteMenuItem.Name = StringTable.alp(-136066720);
			this.pasteMenuItem.ShortcutKeys = (global::System.Windows.Forms.Keys.V | global::System.Windows.Forms.Keys.Control);
			this.pasteMenuItem.Size = new global::System.Drawing.Size(144, 22);
			this.pasteMenuItem.Text = StringTable.alp(-136066681);
			this.editSeparator2.Name = StringTable.alp(-136066678);
			this.editSeparator2.Size = new global::System.Drawing.Size(141, 6);
			this.selectAllMenuItem.Name = StringTable.alp(-136066644);
			this.selectAllMenuItem.Size = new global::System.Drawing.Size(144, 22);
			this.selectAllMenuItem.Text = StringTable.alp(-136066609);
			this.toolsMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.scanXmlMenuItem
			});
			this.toolsMenuItem.Name = StringTable.alp(-136066599);
			this.toolsMenuItem.Size = new global::System.Drawing.Size(48, 20);
			this.toolsMenuItem.Text = StringTable.alp(-136066564);
			this.scanXmlMenuItem.Name = StringTable.alp(-136067069);
			this.scanXmlMenuItem.Size = new global::System.Drawing.Size(99, 22);
			this.scanXmlMenuItem.Text = StringTable.alp(-136067033);
			this.scanXmlMenuItem.Click += new global::System.EventHandler(this.OnScanXmlClick);
			this.dockManager.Form = this;
			this.dockManager.HiddenPanels.AddRange(new global::DevExpress.XtraBars.Docking.DockPanel[]
			{
				this.scanXmlPanel
			});
			this.dockManager.TopZIndexControls.AddRange(new string[]
			{
				StringTable.alp(-136067032),
				StringTable.alp(-136066989),
				StringTable.alp(-136066932),
				StringTable.alp(-136066901),
				StringTable.alp(-136066858),
				StringTable.alp(-136066817),
				StringTable.alp(-136054994),
				StringTable.alp(-136054945),
				StringTable.alp(-136054890)
			});
			this.scanXmlPanel.Controls.Add(this.scanXmlPanelContainer);
			this.scanXmlPanel.Dock = global::DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.scanXmlPanel.ID = new global::System.Guid(StringTable.alp(-136054847));
			this.scanXmlPanel.Location = new global::System.Drawing.Point(218, 24);
			this.scanXmlPanel.Name = StringTable.alp(-136054806);
			this.scanXmlPanel.OriginalSize = new global::System.Drawing.Size(337, 200);
			this.scanXmlPanel.SavedDock = global::DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.scanXmlPanel.SavedIndex = 0;
			this.scanXmlPanel.Size = new global::System.Drawing.Size(337, 312);
			this.scanXmlPanel.Text = StringTable.alp(-136067033);
			this.scanXmlPanel.Visibility = global::DevExpress.XtraBars.Docking.DockVisibility.Hidden;
			this.scanXmlPanelContainer.Controls.Add(this.scanXml);
			this.scanXmlPanelContainer.Location = new global::System.Drawing.Point(4, 23);
			this.scanXmlPanelContainer.Name = StringTable.alp(-136054791);
			this.scanXmlPanelContainer.Size = new global::System.Drawing.Size(329, 285);
			this.scanXmlPanelContainer.TabIndex = 0;
			this.scanXml.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.scanXml.Location = new global::System.Drawing.Point(0, 0);
			this.scanXml.Name = StringTable.alp(-136055278);
			this.scanXml.Size = new global::System.Drawing.Size(329, 285);
			this.scanXml.TabIndex = 0;
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new global::System.Drawing.Size(555, 336);
			base.Controls.Add(this.menuStrip);
			base.Icon = (global::System.Drawing.Icon)componentResourceManager.GetObject(StringTable.alp(-136130261));
			base.Name = StringTable.alp(-136055251);
			this.Text = StringTable.alp(-136055234);
			base.Load += new global::System.EventHandler(this.OnFormLoad);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.dockManager.EndInit();
			this.scanXmlPanel.ResumeLayout(false);
			this.scanXmlPanelContainer.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
