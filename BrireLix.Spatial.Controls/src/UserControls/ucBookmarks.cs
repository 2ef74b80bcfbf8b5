/*
 * Shows a ViewStateList of LocationBookmark objects in a DevExpress grid and moves view states
 * between it and the focused scene of the SceneManager. The BookMarks setter binds the list to the
 * grid and hooks its AddingNew event, so typing in the bottom new-item row also captures the
 * scene's current view. Goto, add, replace, load, save and delete are reached through the grid's
 * context menu or the public methods. Adding, loading and deleting each call
 * UpdateSearchVisibility, which shows the filter row only for longer lists. AdvancedMode shows or
 * hides every column whose Tag is set.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using System.IO;

namespace BrireLix.Spatial.Controls.UserControls
{
    /// <summary>
    /// Control to manage bookmarks for a VU scene.  Supports loading/saving
    /// </summary>
    public class ucBookmarks : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Shared by the open and save dialogs, so loaded and saved files use the same extension
        /// and filter.
        /// </summary>
        private const string defaultExt = "bookmarklist";
        private const string fileFilter = "Bookmark list files (*.bookmarklist)|*.bookmarklist|All files (*.*)|*.*";
        private const string fileDialogTitle = "Select a bookmark list file";
        private SceneManager _Manager;
        /// <summary>
        /// May be null; every method except UpdateSearchVisibility and the BookMarks setter uses it
        /// without a null check, so it must be set first.
        /// </summary>
        private ViewStateList _BookMarks;
        private DevExpress.XtraGrid.GridControl gdMain;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMain;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip ctxGrid;
        private System.Windows.Forms.ToolStripMenuItem gotoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFromSceneToolstripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem replaceFromSceneToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraGrid.Columns.GridColumn gcDescription;
        private DevExpress.XtraGrid.Columns.GridColumn gcViewScale;
        private DevExpress.XtraGrid.Columns.GridColumn gvUseScale;
        private DevExpress.XtraGrid.Columns.GridColumn gcViewCenter;
        private DevExpress.XtraGrid.Columns.GridColumn gcUseCenter;
        private DevExpress.XtraGrid.Columns.GridColumn gcVx;
        private DevExpress.XtraGrid.Columns.GridColumn gcVy;
        private DevExpress.XtraGrid.Columns.GridColumn gcVz;
        private DevExpress.XtraGrid.Columns.GridColumn gcUseOrientation;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Constructor
        /// </summary>
        public ucBookmarks()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts true to match the designer, where all ten columns are visible; SetupColumns is
        /// not run until AdvancedMode is assigned.
        /// </summary>
        private bool _AdvancedMode = true;

        /// <summary>
        /// Set the caption label for the control
        /// </summary>
        public string Caption
        {
            get
            {
                return gvMain.ViewCaption;
            }
            set
            {
                // A null or empty caption only hides the caption bar and leaves the old
                // ViewCaption text, so the getter can still return it.
                if (string.IsNullOrEmpty(value))
                {
                    gvMain.OptionsView.ShowViewCaption = false;
                }
                else
                {
                    gvMain.OptionsView.ShowViewCaption = true;

                    gvMain.ViewCaption = value;
                }
            }
        }

        public bool AdvancedMode
        {
            get
            {
                return _AdvancedMode;
            }
            set
            {
                _AdvancedMode = value;

                SetupColumns();
            }
        }

        /// <summary>
        /// Walks the columns in collection order and only changes tagged ones; untagged columns
        /// keep the VisibleIndex the designer gave them.
        /// </summary>
        private void SetupColumns()
        {
            int newIndex = 0;
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gvMain.Columns)
            {
                // Only the advanced columns carry a Tag ("Advanced" in the designer); the value
                // itself is not checked.
                if (column.Tag != null)
                {
                    if (_AdvancedMode == true)
                    {
                        column.VisibleIndex = newIndex;
                        newIndex++;
                    }
                    else
                    {
                        // A VisibleIndex of -1 hides the column without removing it, so turning
                        // advanced mode back on restores it.
                        column.VisibleIndex = -1;
                    }
                }
                else
                {
                    // Counting untagged columns keeps the numbering in step. Name and Description
                    // bring newIndex to 2, so ViewScale gets 2, UseScale gets 3, and so on up to
                    // UseOrientation at 9.
                    newIndex++;
                }
            }
        }

        /// <summary>
        /// Get/set the scene manager
        /// </summary>
        public SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;

            }
        }

        /// <summary>
        /// Get/set the list of bookmarks
        /// </summary>
        public ViewStateList BookMarks
        {
            get
            {
                return _BookMarks;
            }
            set
            {
                // Unhooks the old list so it no longer builds new rows from the scene once it is
                // replaced.
                if (_BookMarks != null)
                {
                    _BookMarks.AddingNew -= _BookMarks_AddingNew;
                }
                _BookMarks = value;

                // The grid binds to the list itself, so Add and Remove calls on _BookMarks appear
                // in the grid.
                gdMain.DataSource = value;
                UpdateSearchVisibility();

                if (_BookMarks != null)
                {
                    _BookMarks.AddingNew += _BookMarks_AddingNew;
                }
            }
        }

        private void UpdateSearchVisibility()
        {
            // The filter row appears only with more than four bookmarks. With 5 it is shown, with
            // 4 or a null list it is hidden.
            gvMain.OptionsView.ShowAutoFilterRow = _BookMarks != null && _BookMarks.Count > 4;
        }

        private void _BookMarks_AddingNew(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            // Fires when the grid's new-item row starts a new record, so the new row holds the
            // scene's current view state. It needs _Manager and its FocusedScene.
            e.NewObject = _Manager.FocusedScene.GetViewState();
        }

        private LocationBookmark Current()
        {
            // Returns null when no row is focused or the focused row is not a LocationBookmark.
            return gvMain.GetFocusedRow() as LocationBookmark;
        }

        private void gotoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GotoCurrent();
        }

        /// <summary>
        /// Goto focused location
        /// </summary>
        public void GotoCurrent()
        {
            // With no usable focused row this does nothing, so the scene keeps its view.
            LocationBookmark bookmark = Current();
            if (bookmark != null)
            {
                _Manager.FocusedScene.SetViewState(bookmark);
            }
        }

        private void addFromSceneToolstripMenuItem_Click(object sender, System.EventArgs e)
        {
            AddFromScene();
        }

        /// <summary>
        /// Add a bookmark based on the current scene
        /// </summary>
        public void AddFromScene()
        {
            // Assumes a bound list and a manager; either being null throws here.
            LocationBookmark bookmark = _Manager.FocusedScene.GetViewState();
            _BookMarks.Add(bookmark);
            UpdateSearchVisibility();
            // Maps the list index to its row handle, then focuses the Name cell and opens its
            // editor so the user can type a name at once.
            gvMain.FocusedRowHandle = gvMain.GetRowHandle(_BookMarks.IndexOf(bookmark));
            gvMain.FocusedColumn = gcName;
            gvMain.ShowEditor();
        }

        private void replaceFromSceneToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ReplaceCurrentFromScene();
        }

        /// <summary>
        /// Replace focused location bookmark from current scene
        /// </summary>
        public void ReplaceCurrentFromScene()
        {
            LocationBookmark bookmark = Current();
            if (bookmark != null)
            {
                // Name and Description are saved before Copy and written back after it. The
                // bookmark takes the scene's view but keeps the user's labels.
                string name = bookmark.Name;
                string description = bookmark.Description;
                bookmark.Copy(_Manager.FocusedScene.GetViewState());
                bookmark.Name = name;
                bookmark.Description = description;

                // The bookmark object is changed in place rather than replaced, so the grid is
                // told to reload its values.
                gvMain.RefreshData();
            }
        }

        private void loadToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LoadFile();
        }

        /// <summary>
        /// Load bookmarks from a text file
        /// </summary>
        public void LoadFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = fileDialogTitle;
            dlg.DefaultExt = defaultExt;
            dlg.Filter = fileFilter;

            try
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Loaded bookmarks are added to the current list instead of replacing it. The
                    // file text is parsed by ViewStateList.FromString, the counterpart of the
                    // ToString used in SaveFile.
                    foreach (LocationBookmark bookmark in ViewStateList.FromString(File.ReadAllText(dlg.FileName)))
                    {
                        _BookMarks.Add(bookmark);
                    }
                    UpdateSearchVisibility();
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog, the file read or the parse all end here. The user sees
                // the message, and the filter row is not updated.
                MessageBox.Show("Load failed: " + ex.Message);
            }
            finally
            {
                dlg.Dispose();
            }
        }

        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFile();
        }

        /// <summary>
        /// Save the bookmark list to a file
        /// </summary>
        public void SaveFile()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = fileDialogTitle;
            dlg.DefaultExt = defaultExt;
            dlg.Filter = fileFilter;

            try
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Writes the whole list as the text from ViewStateList.ToString, overwriting
                    // the chosen file.
                    File.WriteAllText(dlg.FileName, _BookMarks.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save failed: " + ex.Message);
            }
            finally
            {
                dlg.Dispose();
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DeleteSelected();
        }

        /// <summary>
        /// Delete the selected items from the list
        /// </summary>
        public void DeleteSelected()
        {
            // Collects the bookmark objects before removing any, because each Remove shifts the
            // row handles of the rows after it.
            List<LocationBookmark> locationBookmarks = new List<LocationBookmark>();
            foreach (int row in gvMain.GetSelectedRows())
            {
                locationBookmarks.Add(gvMain.GetRow(row) as LocationBookmark);
            }

            if (locationBookmarks.Count > 0)
            {
                // Only Yes deletes; No and Cancel both leave the list unchanged.
                if (MessageBox.Show("Are you sure?", "Delete", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    foreach (LocationBookmark bookmark in locationBookmarks)
                    {
                        _BookMarks.Remove(bookmark);
                    }
                }
                else
                {
                    // Leaves before UpdateSearchVisibility because nothing was removed.
                    return;
                }
            }
            // Also reached when nothing was selected, in which case no prompt is shown.
            UpdateSearchVisibility();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the context menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gdMain = new DevExpress.XtraGrid.GridControl();
            this.ctxGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFromSceneToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.replaceFromSceneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcViewScale = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gvUseScale = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcViewCenter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcUseCenter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVx = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVz = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcUseOrientation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            this.ctxGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gdMain
            // 
            this.gdMain.ContextMenuStrip = this.ctxGrid;
            this.gdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdMain.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
            this.gdMain.Location = new System.Drawing.Point(0, 0);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Margin = new System.Windows.Forms.Padding(6);
            this.gdMain.Name = "gdMain";
            this.gdMain.Size = new System.Drawing.Size(1072, 602);
            this.gdMain.TabIndex = 0;
            this.gdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            // 
            // ctxGrid
            // 
            this.ctxGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gotoToolStripMenuItem,
            this.addFromSceneToolstripMenuItem,
            this.replaceFromSceneToolStripMenuItem,
            this.toolStripSeparator2,
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripSeparator1,
            this.deleteToolStripMenuItem});
            this.ctxGrid.Name = "ctxGrid";
            this.ctxGrid.Size = new System.Drawing.Size(324, 288);
            // 
            // gotoToolStripMenuItem
            // 
            this.gotoToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.NextView;
            this.gotoToolStripMenuItem.Name = "gotoToolStripMenuItem";
            this.gotoToolStripMenuItem.Size = new System.Drawing.Size(323, 38);
            this.gotoToolStripMenuItem.Text = "Goto";
            this.gotoToolStripMenuItem.Click += new System.EventHandler(this.gotoToolStripMenuItem_Click);
            // 
            // addFromSceneToolstripMenuItem
            // 
            this.addFromSceneToolstripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.AddBookmark;
            this.addFromSceneToolstripMenuItem.Name = "addFromSceneToolstripMenuItem";
            this.addFromSceneToolstripMenuItem.Size = new System.Drawing.Size(323, 38);
            this.addFromSceneToolstripMenuItem.Text = "Add from scene";
            this.addFromSceneToolstripMenuItem.Click += new System.EventHandler(this.addFromSceneToolstripMenuItem_Click);
            // 
            // replaceFromSceneToolStripMenuItem
            // 
            this.replaceFromSceneToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ReplaceBookmark;
            this.replaceFromSceneToolStripMenuItem.Name = "replaceFromSceneToolStripMenuItem";
            this.replaceFromSceneToolStripMenuItem.Size = new System.Drawing.Size(323, 38);
            this.replaceFromSceneToolStripMenuItem.Text = "Replace from scene";
            this.replaceFromSceneToolStripMenuItem.Click += new System.EventHandler(this.replaceFromSceneToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(320, 6);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.FileOpen;
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(323, 38);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Save;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(323, 38);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(320, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(323, 38);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // gvMain
            // 
            this.gvMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcName,
            this.gcDescription,
            this.gcViewScale,
            this.gvUseScale,
            this.gcViewCenter,
            this.gcUseCenter,
            this.gcVx,
            this.gcVy,
            this.gcVz,
            this.gcUseOrientation});
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.Name = "gvMain";
            this.gvMain.NewItemRowText = "Right click for options";
            this.gvMain.OptionsCustomization.AllowGroup = false;
            this.gvMain.OptionsNavigation.AutoFocusNewRow = true;
            this.gvMain.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvMain.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvMain.OptionsView.ShowAutoFilterRow = true;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.OptionsView.ShowViewCaption = true;
            // 
            // gcName
            // 
            this.gcName.Caption = "Name";
            this.gcName.FieldName = "Name";
            this.gcName.Name = "gcName";
            this.gcName.Visible = true;
            this.gcName.VisibleIndex = 0;
            // 
            // gcDescription
            // 
            this.gcDescription.Caption = "Description";
            this.gcDescription.FieldName = "Description";
            this.gcDescription.Name = "gcDescription";
            this.gcDescription.Visible = true;
            this.gcDescription.VisibleIndex = 1;
            // 
            // gcViewScale
            // 
            this.gcViewScale.Caption = "Scale";
            this.gcViewScale.DisplayFormat.FormatString = "0,0";
            this.gcViewScale.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcViewScale.FieldName = "ViewScale";
            this.gcViewScale.Name = "gcViewScale";
            this.gcViewScale.Tag = "Advanced";
            this.gcViewScale.Visible = true;
            this.gcViewScale.VisibleIndex = 2;
            // 
            // gvUseScale
            // 
            this.gvUseScale.Caption = "Use Scale";
            this.gvUseScale.FieldName = "UseScale";
            this.gvUseScale.Name = "gvUseScale";
            this.gvUseScale.Tag = "Advanced";
            this.gvUseScale.Visible = true;
            this.gvUseScale.VisibleIndex = 3;
            // 
            // gcViewCenter
            // 
            this.gcViewCenter.Caption = "View Center";
            this.gcViewCenter.FieldName = "ViewCenter";
            this.gcViewCenter.Name = "gcViewCenter";
            this.gcViewCenter.Tag = "Advanced";
            this.gcViewCenter.Visible = true;
            this.gcViewCenter.VisibleIndex = 4;
            // 
            // gcUseCenter
            // 
            this.gcUseCenter.Caption = "Use Center";
            this.gcUseCenter.FieldName = "UseCenter";
            this.gcUseCenter.Name = "gcUseCenter";
            this.gcUseCenter.Tag = "Advanced";
            this.gcUseCenter.Visible = true;
            this.gcUseCenter.VisibleIndex = 5;
            // 
            // gcVx
            // 
            this.gcVx.Caption = "Vx";
            this.gcVx.FieldName = "Vx";
            this.gcVx.Name = "gcVx";
            this.gcVx.OptionsColumn.AllowEdit = false;
            this.gcVx.Tag = "Advanced";
            this.gcVx.Visible = true;
            this.gcVx.VisibleIndex = 6;
            // 
            // gcVy
            // 
            this.gcVy.Caption = "Vy";
            this.gcVy.FieldName = "Vy";
            this.gcVy.Name = "gcVy";
            this.gcVy.OptionsColumn.AllowEdit = false;
            this.gcVy.Tag = "Advanced";
            this.gcVy.Visible = true;
            this.gcVy.VisibleIndex = 7;
            // 
            // gcVz
            // 
            this.gcVz.Caption = "Vz";
            this.gcVz.FieldName = "Vz";
            this.gcVz.Name = "gcVz";
            this.gcVz.OptionsColumn.AllowEdit = false;
            this.gcVz.Tag = "Advanced";
            this.gcVz.Visible = true;
            this.gcVz.VisibleIndex = 8;
            // 
            // gcUseOrientation
            // 
            this.gcUseOrientation.Caption = "Use Orientation";
            this.gcUseOrientation.FieldName = "UseOrientation";
            this.gcUseOrientation.Name = "gcUseOrientation";
            this.gcUseOrientation.Tag = "Advanced";
            this.gcUseOrientation.Visible = true;
            this.gcUseOrientation.VisibleIndex = 9;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.gdMain);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1072, 602);
            this.panel1.TabIndex = 1;
            // 
            // ucBookmarks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ucBookmarks";
            this.Size = new System.Drawing.Size(1078, 608);
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            this.ctxGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
