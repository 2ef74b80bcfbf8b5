/*
 * Grid editor for a ViewStateList of LocationBookmark rows, tied to the focused scene of a
 * SceneManager. Context-menu items capture the scene's current view as a new or replacement
 * bookmark, move the scene to the focused bookmark, delete selected rows, and load or save the
 * list as text. Manager and BookMarks must both be set before these actions run, because each of
 * them uses them directly. AdvancedMode shows or hides every tagged column, and the auto-filter
 * row appears only once the list holds more than four bookmarks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Columns;
using System.IO;

namespace BrireLix.Spatial.Controls.UserControls
{
    /// <summary>
    /// Control that manages a collection of bookmarks.
    /// </summary>
    public partial class ucBookmarks : UserControl
    {
        SceneManager manager = null;
        ViewStateList bookMarks = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ucBookmarks()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get { return this.viewBookmarks.ViewCaption; }
            set
            {

                // A null or empty caption only hides the caption bar; ViewCaption keeps its old
                // text, so the getter still returns it.
                if (string.IsNullOrEmpty(value))
                {
                    this.viewBookmarks.OptionsView.ShowViewCaption = false;
                    return;
                }

                this.viewBookmarks.OptionsView.ShowViewCaption = true;
                this.viewBookmarks.ViewCaption = value;
            }
        }

        bool advancedMode = true;

        public bool AdvancedMode
        {
            get { return advancedMode; }
            set { advancedMode = value; InvalidateColumns(); }
        }

        /// <summary>
        /// Columns with a Tag are the designer's "Advanced" ones, which is every column but Name
        /// and Description. In advanced mode they are renumbered after the untagged ones, so Name
        /// and Description keep 0 and 1 and Lat/Y gets 2. Otherwise they are hidden with -1.
        /// Untagged columns keep their own index and only move the counter on.
        /// </summary>
        void InvalidateColumns()
        {
            int first = 0;
            foreach (GridColumn cd in viewBookmarks.Columns)
            {
                if (cd.Tag != null)
                {
                    if (advancedMode == true)
                    {
                        cd.VisibleIndex = first;
                        first++;
                    }
                    else
                        cd.VisibleIndex = -1;
                }
                else
                    first++;
            }
        }

        public BrireLix.Spatial.VU.SceneManager Manager
        {
            get { return manager; }
            set { manager = value; }
        }

        /// <summary>
        /// The AddingNew handler moves from the old list to the new one, so rows added from the
        /// grid are filled from the scene only for the list currently shown.
        /// </summary>
        public ViewStateList BookMarks
        {
            get { return bookMarks; }
            set
            {
                if (bookMarks != null)
                    bookMarks.AddingNew -= new System.ComponentModel.AddingNewEventHandler(newLocBm);
                
                bookMarks = value;
                gridBookMarks.DataSource = value;
                UpdateControlAdvancedStatus();
                
                if (bookMarks != null)
                    bookMarks.AddingNew += new System.ComponentModel.AddingNewEventHandler(newLocBm);
            }
        }

        private void UpdateControlAdvancedStatus()
        {

            // Overrides the designer's setting, which is always on: with 5 bookmarks the filter
            // row shows, and with 4 or with no list it is hidden.
            viewBookmarks.OptionsView.ShowAutoFilterRow = (bookMarks != null && bookMarks.Count > 4);
        }

        /// <summary>
        /// Creates a new ViewState based on the current scene.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void newLocBm(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            // Supplies the object for a row added through the grid's new-item row, so the new
            // bookmark starts as the focused scene's current view; Manager must already be set.
            e.NewObject = manager.FocusedScene.GetViewState();
        }

        /// <summary>
        /// Currently selected LocationBookmark
        /// </summary>
        LocationBookmark selectedBookmark
        {
            // Null when no focused row holds a LocationBookmark, and callers treat that as nothing
            // to do.
            get { return viewBookmarks.GetFocusedRow() as LocationBookmark; }
        }

        void goTo_Click(object sender, EventArgs e)
        {
            GotoCurrent();
        }

        /// <summary>
        /// Navigates current scene to the selected location.
        /// </summary>
        public void GotoCurrent()
        {
            LocationBookmark l = selectedBookmark;

            if (l != null)
                manager.FocusedScene.SetViewState(l);
        }


        void addCurrent_Click(object sender, EventArgs e)
        {
            AddFromScene();
        }

        /// <summary>
        /// Adds current location bookmark from the scene.
        /// </summary>
        public void AddFromScene()
        {
            LocationBookmark lbNew = manager.FocusedScene.GetViewState();

            bookMarks.Add(lbNew);

            UpdateControlAdvancedStatus();

            // The list index is turned into a row handle because sorting or filtering in the grid
            // can make them differ; the Name editor is then opened so the new bookmark can be
            // named straight away.
            viewBookmarks.FocusedRowHandle = viewBookmarks.GetRowHandle(bookMarks.IndexOf(lbNew));
            viewBookmarks.FocusedColumn = colName;
            viewBookmarks.ShowEditor();
        }

        void replaceCurrent_Click(object sender, EventArgs e)
        {
            ReplaceCurrentFromScene();
        }

        /// <summary>
        /// Replaces current location bookmark with the scene settings.
        /// </summary>
        public void ReplaceCurrentFromScene()
        {
            LocationBookmark l = selectedBookmark;

            if (l != null)
            {
                // Name and Description are saved before Copy and put back after it, so only the
                // view settings are replaced.
                string name = l.Name;
                string desc = l.Description;

                //Invalidate old values.
                l.Copy(manager.FocusedScene.GetViewState());
                //old values remain
                l.Name = name;
                l.Description = desc;

                // The grid is refreshed so it shows the values changed in place on the existing
                // object.
                viewBookmarks.RefreshData();
            }
        }

        void contextLoad_Click(object sender, EventArgs e)
        {
            LoadFile();
        }

        /// <summary>
        /// Loading a file into the bookmark list. File type with be defined by specialized content.
        /// </summary>
        public void LoadFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = StringTable.alp(-136061625);
            ofd.DefaultExt = StringTable.alp(-136061599);
            ofd.Filter = StringTable.alp(-136061582);

            try
            {
                if (ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Loaded bookmarks are appended to the existing list rather than replacing it;
                    // a failure to read or parse is caught below and shown with the error message.
                    foreach (LocationBookmark l in ViewStateList.FromString(System.IO.File.ReadAllText(ofd.FileName)))
                    {
                        bookMarks.Add(l);
                    }

                    UpdateControlAdvancedStatus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.alp(-136181414) + ex.Message);
            }
            finally
            {
                ofd.Dispose();
            }
        }

        void contextSave_Click(object sender, EventArgs e)
        {
            SaveFile();
        }

        /// <summary>
        /// Saves a bookmark collection file.
        /// </summary>
        public void SaveFile()
        {
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Title = StringTable.alp(-136061625);
            sfd.DefaultExt = StringTable.alp(-136061599);
            sfd.Filter = StringTable.alp(-136061582);


            try
            {
                if (sfd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Writes the list's ToString form, the same text that ViewStateList.FromString
                    // reads back in LoadFile; WriteAllText overwrites an existing file.
                    File.WriteAllText(sfd.FileName, bookMarks.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.alp(-136181414) + ex.Message);
            }
            finally
            {
                sfd.Dispose();
            }
        }

        void deleteSelectedBookmarks_Click(object sender, EventArgs e)
        {
            DeleteSelected();
        }

        /// <summary>
        /// Deletes the selected bookmarks.
        /// </summary>
        public void DeleteSelected()
        {
            // Rows are gathered first and removed afterwards, because removing items changes the
            // row handles that GetSelectedRows returned.
            List<LocationBookmark> bmsDownload = new List<LocationBookmark>();

            foreach (int res in viewBookmarks.GetSelectedRows())
            {
                bmsDownload.Add(viewBookmarks.GetRow(res) as LocationBookmark);
            }

            if (bmsDownload.Count > 0)
            {
                // Any answer other than Yes, either No or Cancel, leaves the list unchanged; when
                // nothing is selected, no prompt is shown.
                if (MessageBox.Show(StringTable.alp(-136146346), 
                    StringTable.alp(-136133165),
                    MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
                else
                {
                    foreach (LocationBookmark l in bmsDownload)
                    {
                        bookMarks.Remove(l);
                    }
                }
            }

            UpdateControlAdvancedStatus();
        }
    }
}
