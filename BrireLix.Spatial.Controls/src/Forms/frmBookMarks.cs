// The bookmark window of the layer panel: the bookmark list control over one layer's bookmarks.
using System.Windows.Forms;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Forms
{
    public class frmBookMarks : Form
    {
        private readonly ucBookmarks bookmarks = new ucBookmarks { Dock = DockStyle.Fill };
        private Layer layer;

        public frmBookMarks()
        {
            Controls.Add(bookmarks);
            Text = "Bookmarks";
            Width = 420;
            Height = 360;
        }

        public SceneManager Manager
        {
            get { return bookmarks.Manager; }
            set { bookmarks.Manager = value; }
        }

        /// <summary>The bookmarks shown when they belong to no layer (the scene title bar's global bookmarks).</summary>
        public ViewStateList BookMarks
        {
            get { return bookmarks.BookMarks; }
            set { bookmarks.BookMarks = value; }
        }

        /// <summary>The layer whose bookmarks are shown.</summary>
        public Layer Layer
        {
            get { return layer; }
            set
            {
                layer = value;
                bookmarks.BookMarks = value?.Bookmarks;
                Text = "Bookmarks - " + value?.Description;
            }
        }
    }
}
