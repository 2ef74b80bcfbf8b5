using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms.Data
{
    public class frmDBBrowser : Form
    {
        public delegate void AddTableEventDelegate(SQLTable table, bool display);

        private VU.SceneManager _Manager;

        private VU.ILayerLoader[] _Loaders = new VU.ILayerLoader[6]
        {
            new Spatial.LayerLoaders.SqlLayerLoader(),
            new Spatial.LayerLoaders.OracleLayerLoader(),
            new Spatial.LayerLoaders.OleDBLayerLoader(),
            new Spatial.LayerLoaders.SqliteLayerLoader(),
            new Spatial.LayerLoaders.PostgreSQLLayerLoader(),
            new Spatial.LayerLoaders.MsAccessLayerLoader()
        };

        private string[] Loaders = new string[6]
        {
            StringTable.alp(-136125638),
            StringTable.alp(-136125622),
            StringTable.alp(-136125607),
            StringTable.alp(-136125587),
            StringTable.alp(-136125584),
            StringTable.alp(-136125565)
        };

        public event AddTableEventDelegate AddTableEvent;

        private IContainer components;

        private DataSourceTree dataSourceTree1;

        private ToolStripContainer TopToolStripContainer;

        private MenuStrip MainMenu;

        private ToolStripMenuItem fileToolStripMenuItem;

        private ContextMenuStrip TableMenu;

        private ToolStripMenuItem browserDataToolStripMenuItem;

        private ToolStripMenuItem addToSceneToolStripMenuItem;

        private ToolStripMenuItem removeFromSceneToolStripMenuItem;

        private ContextMenuStrip SourceMenu;

        private ToolStripMenuItem removeSourceToolStripMenuItem;

        private StatusStrip statusStrip1;

        private ToolStripStatusLabel statusLabel;

        public VU.SceneManager Manager
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Manager;
            }
            [DebuggerNonUserCode()]
            set
            {
                this._Manager = value;
            }
        }

        [DebuggerNonUserCode()]
        public frmDBBrowser()
        {
            this.InitializeComponent();
        }

        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmDBConnection connectionForm = new frmDBConnection();
            connectionForm.Manager = this._Manager;
            connectionForm.Loaders = this._Loaders;
            if (connectionForm.ShowDialog(this) == DialogResult.OK)
            {
                ILayerLoader layerLoader = connectionForm.Loader;
                this.statusLabel.Text = StringTable.alp(-136125552);
                Application.DoEvents();
                try
                {
                    if (layerLoader != null)
                    {
                        for (int i = 0; i < this._Loaders.Length; i++)
                        {
                            if (layerLoader.Name == this._Loaders[i].Name)
                            {
                                string sourceName = this.Loaders[i] + StringTable.alp(-136125527) + (this.dataSourceTree1.Sources.Count() + 1).ToString();
                                this.dataSourceTree1.AddSource(DBLoader.List[this.Loaders[i]].Load(connectionForm.ConnectionString, sourceName, string.Empty));
                            }
                        }
                        this.statusLabel.Text = StringTable.alp(-136125507);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(StringTable.alp(-136132570) + ex.Message);
                }
            }
            connectionForm.Dispose();
        }

        private void browserDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SQLTable table = this.dataSourceTree1.SelectedObject as SQLTable;
            if (table != null)
            {
                frmBrowseData frmBrowseData = new frmBrowseData();
                frmBrowseData.TableToBrowse = table;
                frmBrowseData.ConnectionString = table.Schema.Database.Source.ConnectionString;
                frmBrowseData.DBDataQuery = table.Schema.Database.Source.ValueQuery;
                frmBrowseData.Text = table.ToString();
                frmBrowseData.Show(this);
            }
        }

        private void removeSourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SQLSource source = this.dataSourceTree1.SelectedObject as SQLSource;
            if (source != null && MessageBox.Show(StringTable.alp(-136125445), StringTable.alp(-136125904), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                this.dataSourceTree1.RemoveSource(source);
            }
        }

        private void addToSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataSourceTree1.SelectedObject is SQLTable && this.AddTableEvent != null)
            {
                this.AddTableEvent(this.dataSourceTree1.SelectedObject as SQLTable, true);
            }
        }

        private void removeFromSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataSourceTree1.SelectedObject is SQLTable && this.AddTableEvent != null)
            {
                this.AddTableEvent(this.dataSourceTree1.SelectedObject as SQLTable, false);
            }
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmDBBrowser));
            this.dataSourceTree1 = new DataSourceTree();
            this.SourceMenu = new ContextMenuStrip(this.components);
            this.removeSourceToolStripMenuItem = new ToolStripMenuItem();
            this.TableMenu = new ContextMenuStrip(this.components);
            this.browserDataToolStripMenuItem = new ToolStripMenuItem();
            this.addToSceneToolStripMenuItem = new ToolStripMenuItem();
            this.removeFromSceneToolStripMenuItem = new ToolStripMenuItem();
            this.TopToolStripContainer = new ToolStripContainer();
            this.statusStrip1 = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.MainMenu = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.SourceMenu.SuspendLayout();
            this.TableMenu.SuspendLayout();
            this.TopToolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.TopToolStripContainer.ContentPanel.SuspendLayout();
            this.TopToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.TopToolStripContainer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.MainMenu.SuspendLayout();
            this.SuspendLayout();
            this.dataSourceTree1.ColumnMenu = null;
            this.dataSourceTree1.DataBaseMenu = null;
            this.dataSourceTree1.Dock = DockStyle.Fill;
            this.dataSourceTree1.Location = new Point(0, 0);
            this.dataSourceTree1.Name = StringTable.alp(-136125880);
            this.dataSourceTree1.SchemaMenu = null;
            this.dataSourceTree1.Size = new Size(548, 282);
            this.dataSourceTree1.SourceMenu = this.SourceMenu;
            this.dataSourceTree1.TabIndex = 0;
            this.dataSourceTree1.TableMenu = this.TableMenu;
            this.SourceMenu.Items.AddRange(new ToolStripItem[1]
            {
                this.removeSourceToolStripMenuItem
            });
            this.SourceMenu.Name = StringTable.alp(-136125858);
            this.SourceMenu.Size = new Size(118, 26);
            this.removeSourceToolStripMenuItem.Image = (Image)ImageResources.GetBitmap070();
            this.removeSourceToolStripMenuItem.Name = StringTable.alp(-136125842);
            this.removeSourceToolStripMenuItem.Size = new Size(117, 22);
            this.removeSourceToolStripMenuItem.Text = StringTable.alp(-136131198);
            this.removeSourceToolStripMenuItem.Click += new EventHandler(this.removeSourceToolStripMenuItem_Click);
            this.TableMenu.Items.AddRange(new ToolStripItem[3]
            {
                this.browserDataToolStripMenuItem,
                this.addToSceneToolStripMenuItem,
                this.removeFromSceneToolStripMenuItem
            });
            this.TableMenu.Name = StringTable.alp(-136125812);
            this.TableMenu.Size = new Size(139, 70);
            this.browserDataToolStripMenuItem.Image = (Image)ImageResources.GetBitmap193();
            this.browserDataToolStripMenuItem.Name = StringTable.alp(-136125795);
            this.browserDataToolStripMenuItem.Size = new Size(138, 22);
            this.browserDataToolStripMenuItem.Text = StringTable.alp(-136125763);
            this.browserDataToolStripMenuItem.Click += new EventHandler(this.browserDataToolStripMenuItem_Click);
            this.addToSceneToolStripMenuItem.Image = (Image)ImageResources.GetBitmap088();
            this.addToSceneToolStripMenuItem.Name = StringTable.alp(-136125747);
            this.addToSceneToolStripMenuItem.Size = new Size(138, 22);
            this.addToSceneToolStripMenuItem.Text = StringTable.alp(-136125713);
            this.addToSceneToolStripMenuItem.Click += new EventHandler(this.addToSceneToolStripMenuItem_Click);
            this.removeFromSceneToolStripMenuItem.Image = (Image)ImageResources.GetBitmap069();
            this.removeFromSceneToolStripMenuItem.Name = StringTable.alp(-136125704);
            this.removeFromSceneToolStripMenuItem.Size = new Size(138, 22);
            this.removeFromSceneToolStripMenuItem.Text = StringTable.alp(-136126181);
            this.removeFromSceneToolStripMenuItem.Click += new EventHandler(this.removeFromSceneToolStripMenuItem_Click);
            this.TopToolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            this.TopToolStripContainer.ContentPanel.Controls.Add(this.dataSourceTree1);
            this.TopToolStripContainer.ContentPanel.Size = new Size(548, 282);
            this.TopToolStripContainer.Dock = DockStyle.Fill;
            this.TopToolStripContainer.Location = new Point(0, 0);
            this.TopToolStripContainer.Name = StringTable.alp(-136126155);
            this.TopToolStripContainer.Size = new Size(548, 328);
            this.TopToolStripContainer.TabIndex = 1;
            this.TopToolStripContainer.Text = StringTable.alp(-136126149);
            this.TopToolStripContainer.TopToolStripPanel.Controls.Add(this.MainMenu);
            this.statusStrip1.Dock = DockStyle.None;
            this.statusStrip1.Items.AddRange(new ToolStripItem[1]
            {
                this.statusLabel
            });
            this.statusStrip1.Location = new Point(0, 0);
            this.statusStrip1.Name = StringTable.alp(-136126115);
            this.statusStrip1.Size = new Size(548, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusLabel.Name = StringTable.alp(-136126109);
            this.statusLabel.Size = new Size(276, 17);
            this.statusLabel.Text = StringTable.alp(-136126093);
            this.MainMenu.Dock = DockStyle.None;
            this.MainMenu.Items.AddRange(new ToolStripItem[1]
            {
                this.fileToolStripMenuItem
            });
            this.MainMenu.Location = new Point(0, 0);
            this.MainMenu.Name = StringTable.alp(-136126040);
            this.MainMenu.Size = new Size(548, 24);
            this.MainMenu.TabIndex = 0;
            this.MainMenu.Text = StringTable.alp(-136130038);
            this.fileToolStripMenuItem.Name = StringTable.alp(-136126018);
            this.fileToolStripMenuItem.Size = new Size(64, 20);
            this.fileToolStripMenuItem.Text = StringTable.alp(-136125985);
            this.fileToolStripMenuItem.Click += new EventHandler(this.fileToolStripMenuItem_Click);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(548, 328);
            this.Controls.Add(this.TopToolStripContainer);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)componentResourceManager.GetObject(StringTable.alp(-136130261));
            this.MainMenuStrip = this.MainMenu;
            this.Name = StringTable.alp(-136125971);
            this.Text = StringTable.alp(-136125954);
            this.SourceMenu.ResumeLayout(false);
            this.TableMenu.ResumeLayout(false);
            this.TopToolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.TopToolStripContainer.BottomToolStripPanel.PerformLayout();
            this.TopToolStripContainer.ContentPanel.ResumeLayout(false);
            this.TopToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.TopToolStripContainer.TopToolStripPanel.PerformLayout();
            this.TopToolStripContainer.ResumeLayout(false);
            this.TopToolStripContainer.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
