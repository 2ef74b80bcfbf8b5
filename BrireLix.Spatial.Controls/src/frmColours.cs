/*
 * Runs a single palette window: a static entry point reuses or replaces the open instance and
 * carries its desktop bounds over through a static field. On load the window paints a Lab colour
 * field at the slider's lightness, fills the fixed Bold and Unique lists, and rebuilds the user's
 * palettes from a serialised string in the application settings. Each palette is a tab page
 * holding either an ucColourList or an ucColourGrid, and the lookup helpers reach the ColorSet
 * through whichever of the two is present. Colours sampled from the field or from the screen show
 * in pbCurrColour and leave by drag-and-drop. Closing writes every palette except the two fixed
 * pages back to settings, and the next load reads them again.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using BrireLix.Spatial.VU.Colours;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls {
    /// <summary>
    /// Form to display and edit the palettes -- they can be modified and saved as new palettes, or saved back to disk
    /// ready for the next application.
    /// </summary>
    public partial class frmColours : Form {
        /// <summary>
        /// Shared by every instance. It stays empty until the first window closes, so the first
        /// window opens at its default place and later ones reopen where the last one was.
        /// </summary>
        private static Rectangle DeskTopBounds; // remember the bounds to reuse when invoked again

        /// <summary>
        /// If there is an active form then return it ELSE return null
        /// </summary>
        /// <returns></returns>
        public static frmColours GetActive() {
            // Returns the first frmColours found among the application's open forms, so at most
            // one instance is ever handled by ShowColours.
            foreach(object FormToTest in System.Windows.Forms.Application.OpenForms) {
                frmColours ret = FormToTest as frmColours;
                if(ret != null) return ret;
            }
            return null;
        }

        /// <summary>
        /// ShowColours - show the palettes
        /// </summary>
        /// <param name="owner"></param>
        public static void ShowColours(Control owner) {
            // An open window with the same owner is only shown and activated again. One with a
            // different owner is closed and replaced by a window owned by the new owner. The Close
            // runs the old window's FormClosing handlers, so its palettes and bounds are saved
            // before the new window's Load reads them back.
            frmColours active = GetActive();
            if(active != null) {
                if(active.Owner == owner) {
                    active.Visible = true;
                    active.Activate();
                    return;
                }
                else {
                    active.Close();
                    frmColours nfrm = new frmColours();
                    if(!DeskTopBounds.IsEmpty) {
                        // Bounds are applied in Load rather than before Show.
                        nfrm.Load += (s, e) => { nfrm.DesktopBounds = DeskTopBounds; };
                    }
                    // Captures the final bounds at closing for the next ShowColours call.
                    nfrm.FormClosing += (s, e) => { DeskTopBounds = nfrm.DesktopBounds; };
                    nfrm.Show(owner);
                }
            }
            else {
                frmColours frm = new frmColours();
                // First show since the bounds were captured uses them. Otherwise the form keeps
                // its default placement.
                if(!DeskTopBounds.IsEmpty) {
                    frm.Load += (s, e) => { frm.DesktopBounds = DeskTopBounds; };
                }
                frm.FormClosing += (s, e) => { DeskTopBounds = frm.DesktopBounds; };
                frm.Show(owner);
            }
        }

        private const string FileExtension = ".palette"; // extension for colour files
        private string filter = "Palette files (*.palette)|*.palette|All Files (*.*)|*.*";
        /// <summary>
        /// The field colour under the pointer when the button went down on pbColours. This is what
        /// a drag carries, not the colour under the pointer when the drag starts.
        /// </summary>
        Color dragColor;
        /// <summary>
        /// Set once a drag has started so that later moves with the button still held do not start
        /// another drag. Cleared only by the next MouseDown on pbColours.
        /// </summary>
        bool dragging;
        /// <summary>
        /// Reused 1x1 target for every screen sample in GetColorAt.
        /// </summary>
        Bitmap screenPixel = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        /// <summary>
        /// Default constructor
        /// </summary>
        public frmColours() {
            InitializeComponent();
        }

        /// <summary>
        /// When the form is losd we ned to initialise the palettes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmColours_Load(object sender, EventArgs e) {
            // Replaces the 32x32 scaling set by the designer.
            menuMain.ImageScalingSize = new Size(16, 16);
            // Builds the colour field at the slider's starting value before any user palette is
            // restored.
            SetImage();
            // Initialise the colour lists
            ctlColourListUnique.Colors = ColorSet.UniqueColours();
            ctlColourListBold.Colors = ColorSet.BoldColours();
            // Are there  any palettes we have already defined?
            if(!String.IsNullOrWhiteSpace(Properties.Settings.Default.LastPaletteSet)) {
                // Only a non-blank saved string is parsed. With none, only the Bold and Unique
                // pages show.
                RestorePalettes(Properties.Settings.Default.LastPaletteSet);
            }
        }

        /// <summary>
        /// Restore a series of palettes from serialised data
        /// </summary>
        /// <param name="ser"></param>
        private void RestorePalettes(string ser) {
            // Clean up the tabs first, keep only attribute colours (not palettes)
            List<XtraTabPage> tbs = new List<XtraTabPage>();
            // Pages are gathered first and removed afterwards, so the TabPages collection is not
            // changed while it is being enumerated.
            foreach(XtraTabPage tp in xtraTabPalettes.TabPages) {
                if(tp != xtraTabPageBold && tp != xtraTabPageUnique) {
                    tbs.Add(tp);
                }
            }
            foreach(var tp in tbs) {
                xtraTabPalettes.TabPages.Remove(tp);
            }
            // Now create a colour set and populate it from the serialised version
            ColorSetList csl = new ColorSetList();
            // If the parse or a page add throws, the error is shown. The old user pages are
            // already gone, and any pages added before the failure stay.
            try {
                csl.FromString(ser);
                // Add a page for each palette
                for(int i = 0; i < csl.Count; i++) {
                    // Restored palettes get an empty tooltip, so the file path shown for opened
                    // palettes does not survive a restart.
                    AddPalette(csl[i], "");
                }
                // Set the active palette (make visible)
                if(csl.ActiveIndex >= 0 && csl.ActiveIndex < xtraTabPalettes.TabPages.Count) {
                    // ActiveIndex counts the Bold and Unique pages, because SavePalettes takes it
                    // across all pages. With Bold, Unique, P1 and P2 saved while P2 was selected,
                    // the index is 3. P1 and P2 are added back after the two fixed pages, so index
                    // 3 selects P2 again. An index out of range leaves the last added palette
                    // selected.
                    xtraTabPalettes.SelectedTabPage = xtraTabPalettes.TabPages[csl.ActiveIndex];
                }
            } catch(Exception ex) {
                MessageBox.Show("Error loading palettes: " + ex.Message);
            }
        }

        /// <summary>
        /// Save all the palettes so we can reset next time the user uses the palette dialogue
        /// </summary>
        private void SavePalettes() {
            ColorSetList cpc = new ColorSetList();
            // Index among all pages, including the two fixed ones, to match the check in
            // RestorePalettes.
            cpc.ActiveIndex = xtraTabPalettes.TabPages.IndexOf(xtraTabPalettes.SelectedTabPage);
            foreach(XtraTabPage tp in xtraTabPalettes.TabPages) {
                // The fixed pages are not saved, because Load and the reset rebuild them from the
                // ColorSet defaults.
                if(tp != xtraTabPageBold && tp != xtraTabPageUnique) {
                    cpc.Add(GetColorSet(tp));
                }
            }
            // Overwrites the previous set entirely. Closed palettes are simply absent from the new
            // string.
            Properties.Settings.Default.LastPaletteSet = cpc.ToString();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Convert a/b/L values to a .NET color
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="L"></param>
        /// <returns></returns>
        private Color GetColor(int a, int b, int L) {
            // a and b come in as given and L is the lightness. The RGB parts are cast to int,
            // which truncates the fractional part.
            ColorMine.ColorSpaces.IRgb x = (new ColorMine.ColorSpaces.Lab() { A = a, B = b, L = L }).ToRgb();
            return Color.FromArgb((int)x.R, (int)x.G, (int)x.B);
        }

        /// <summary>
        /// Set the background image to the combination of A/B colours at the given luminosity
        /// </summary>
        private void SetImage() {
            // One pixel per (a, b) pair: column x gives a = x - 128 and row y gives b = y - 128.
            // Pixel (0,0) is a = b = -128 and pixel (255,255) is a = b = 127. All 65,536 colours
            // are converted again on each call.
            Bitmap b = new Bitmap(256, 256);
            int L = tbLuminosity.Value;
            for(int x = 0; x < b.Width; x++) {
                for(int y = 0; y < b.Height; y++) {
                    b.SetPixel(x, y, GetColor(x - 128, y - 128, L));
                }
            }
            // pbColours stretches this image, so the mouse handlers scale control coordinates back
            // by 256 over the control size.
            Image old = pbColours.Image;
            pbColours.Image = b;
            old?.Dispose();
        }

        private void tbLuminosity_EditValueChanged(object sender, EventArgs e) {
            // Every change of the slider rebuilds the whole field.
            SetImage();
        }

        /// <summary>
        /// Sets the set of colours at a given luminosity level
        /// </summary>
        private Color[,] GetSet(int rows, int cols, int L) {
            // Samples a and b evenly across the rows and columns, always ending at 127. With rows
            // = 4, x = 0 gives 255 / 4 = 63 in integer division, so a = -65, and x = 3 gives 255 -
            // 128 = 127.
            Color[,] ret = new Color[rows, cols];
            for(int x = 0; x < rows; x++) {
                for(int y = 0; y < cols; y++) {
                    ret[x, y] = GetColor(((x + 1) * 255 / rows) - 128, ((y + 1) * 255 / cols) - 128, L);
                }
            }
            return ret;
        }

        /// <summary>
        /// Set all colours to Color.Empty that are within delta of a previous color
        /// </summary>
        /// <param name="cols"></param>
        private Color[,] FilterSet(Color[,] cols, double delta, int dx, int dy) {
            // Works in place and returns the same array. Each cell is compared with the other
            // cells in a window of dx rows and dy columns around it, and is emptied if one of them
            // is closer than delta by CIEDE2000. Emptied cells compare as Double.MaxValue, so they
            // no longer suppress anything. For a close pair A then B in scan order, A is emptied
            // against B, and B then survives against the empty A.
            for(int x = 0; x < cols.GetLength(0); x++) {
                for(int y = 0; y < cols.GetLength(1); y++) {
                    Color c = cols[x, y];
                    for(int i = x - dx; i <= x + dx; i++) {
                        // Reset for each neighbour row. It exits the column loop and then the row
                        // loop as soon as the cell is emptied.
                        bool found = false;
                        if(i >= 0 && i < cols.GetLength(0)) {
                            for(int j = y - dy; j <= y + dy; j++) {
                                if(j != y || i != x) {
                                    if(j >= 0 && j < cols.GetLength(1) && Distance(c, cols[i, j]) < delta) {
                                        cols[x, y] = Color.Empty;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if(found) break;
                    }
                }
            }
            return cols;
        }

        /// <summary>
        /// One comparer is shared by all calls, including static callers of Distance.
        /// </summary>
        static ColorMine.ColorSpaces.Comparisons.CieDe2000Comparison comp = new ColorMine.ColorSpaces.Comparisons.CieDe2000Comparison();
        public static double Distance(Color c1, Color c2) {
            // An empty colour is treated as infinitely far, so it is never under any delta.
            if(c1.IsEmpty || c2.IsEmpty) return Double.MaxValue;
            return comp.Compare(new ColorMine.ColorSpaces.Rgb() { R = c1.R, G = c1.G, B = c1.B }, new ColorMine.ColorSpaces.Rgb() { R = c2.R, G = c2.G, B = c2.B });
        }

        /// <summary>
        /// Count the number of non-empty cells
        /// </summary>
        /// <param name="cols"></param>
        /// <returns></returns>
        private int CountNonEmpty(Color[,] cols) {
            int count = 0;
            // foreach over a two-dimensional array visits every cell in row-major order.
            foreach(Color c in cols) {
                if(!c.IsEmpty) count++;
            }
            return count;
        }

        /// <summary>
        /// When the mouse moves... if we are not dragging, show the colour currently under the mouse, else if we have not 
        /// marked ourselves to be dragging then start now
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbColours_MouseMove(object sender, MouseEventArgs e) {
            // With no button held the pointer only previews. For example, with a width of 306, X =
            // 153 maps to column 153 * 256 / 306 = 128 of the 256-pixel image.
            if(e.Button == MouseButtons.None) {
                if(pbColours.Image is Bitmap bm) {
                    pbCurrColour.BackColor = bm.GetPixel(e.X * 256 / pbColours.Width, e.Y * 256 / pbColours.Height);
                }
            }
            else {
                // Any held button other than the left one does nothing. DoDragDrop does not return
                // until the drop ends, and dragging stays true until the next press.
                if(!dragging && e.Button == MouseButtons.Left) {
                    dragging = true;
                    DoDragDrop(dragColor, DragDropEffects.Copy | DragDropEffects.Scroll);
                }
            }
        }

        /// <summary>
        /// Maintain record of which colour is being dragged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbColours_MouseDown(object sender, MouseEventArgs e) {
            if(pbColours.Image is Bitmap bm) {
                // Uses the same scaling as the preview, so the dragged colour is the one shown
                // under the pointer. It also rearms dragging for the new gesture.
                dragColor = bm.GetPixel(e.X * 256 / pbColours.Width, e.Y * 256 / pbColours.Height);
                dragging = false;
            }
        }

        /// <summary>
        /// Get the currently displayed list control
        /// </summary>
        public IucColour CurrentList {
            // A page holding a list returns the list, otherwise its grid. The result is null with
            // no selected page, or when the page holds neither control.
            get {
                XtraTabPage tp = xtraTabPalettes.SelectedTabPage;
                if(tp == null) return null;
                ucColourList ctl = GetColorList(tp);
                if(ctl == null) return GetColorGrid(tp);
                return ctl;
            }
        }

        /// <summary>
        /// Returns the current list as a grid or null if currently a list
        /// </summary>
        public ucColourGrid CurrentGrid {
            get {
                XtraTabPage tp = xtraTabPalettes.SelectedTabPage;
                if(tp == null) return null;
                return GetColorGrid(tp);
            }
        }

        /// <summary>
        /// Returns null for a page holding neither control.
        /// </summary>
        private static ColorSet GetColorSet(XtraTabPage tp) {
            ucColourList ctl = GetColorList(tp);
            if(ctl != null) return ctl.Colors;
            ucColourGrid cg = GetColorGrid(tp);
            if(cg != null) return cg.Colors;
            return null;
        }

        private static ucColourList GetColorList(XtraTabPage tp) {
            ucColourList ctl = null;
            // Only the page's direct child controls are searched, and the first match wins.
            foreach(Control c in tp.Controls) {
                if(c is ucColourList) {
                    ctl = c as ucColourList;
                    break;
                }
            }
            return ctl;
        }

        private static ucColourGrid GetColorGrid(XtraTabPage tp) {
            ucColourGrid ctl = null;
            foreach(Control c in tp.Controls) {
                if(c is ucColourGrid) {
                    ctl = c as ucColourGrid;
                    break;
                }
            }
            return ctl;
        }

        /// <summary>
        /// Save the current palette
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e) {
            IucColour cl = CurrentList;
            // No selected page, or a page without a colour control, makes this a no-op.
            if(cl == null) return;
            SaveFileDialog dlg = new SaveFileDialog() {
                Title = "Save Palette",
                DefaultExt = FileExtension,
                FileName = cl.Colors.Name + FileExtension,
                Filter = filter
            };
            if(dlg.ShowDialog() == DialogResult.OK) {
                try {
                    // Writes the same text format that Open reads back with ColorSet.FromString.
                    File.WriteAllText(dlg.FileName, cl.Colors.ToString());
                    MessageBox.Show("Saved");
                } catch(Exception ex) {
                    MessageBox.Show("Failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Menu item to open a palette file and add this to the available options.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openToolStripMenuItem_Click(object sender, EventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog() {
                Title = "Open Palette",
                DefaultExt = FileExtension,
                Filter = filter
            };
            if(dlg.ShowDialog() == DialogResult.OK) {
                try {
                    string text = File.ReadAllText(dlg.FileName);
                    // The file path becomes the tab's tooltip.
                    string tip = dlg.FileName;
                    ColorSet cs = new ColorSet();
                    cs.FromString(text);
                    // The opened palette becomes a new list page and is selected.
                    AddPalette(cs, tip);
                } catch(Exception ex) {
                    MessageBox.Show("Failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Flip the current colour list into the opposing list type, that is grid => list and list => grid
        /// </summary>
        /// <param name="tp"></param>
        private void Flip(XtraTabPage tp) {
            // A page without a grid is taken to hold a list. A page with neither control would
            // reach FlipGrid with a null list.
            if(GetColorGrid(tp) == null) {
                FlipGrid(tp);
            }
            else {
                FlipList(tp);
            }
        }

        /// <summary>
        /// Flip from list to grid format
        /// </summary>
        /// <param name="tp"></param>
        private void FlipGrid(XtraTabPage tp) {
            // Nothing to do if the control collection already contains a grid type
            if(GetColorGrid(tp) != null) return;
            // Get the list control type
            ucColourList cl = GetColorList(tp);
            // Get the colour set from the list
            ColorSet cols = cl.Colors;
            // Remove the list type
            tp.Controls.Remove(cl);
            // Add the grid type
            ucColourGrid cg = new ucColourGrid() {
                Dock = DockStyle.Fill,
                Colors = cols
            };
            // Add the grid to the page
            tp.Controls.Add(cg);
        }

        /// <summary>
        /// Flip from grid to list format
        /// </summary>
        /// <param name="tp"></param>
        private void FlipList(XtraTabPage tp) {
            // Nothing to do if the control collection already contains a list type
            if(GetColorList(tp) != null) return;
            // Get the grid control type
            ucColourGrid cg = GetColorGrid(tp);
            // Get the colour set from the grid
            ColorSet cols = cg.Colors;
            // Remove the grid type
            tp.Controls.Remove(cg);
            // Add the list type
            ucColourList cl = new ucColourList() {
                Dock = DockStyle.Fill,
                Colors = cols
            };
            // Add the list to the page
            tp.Controls.Add(cl);
        }

        /// <summary>
        /// Add a colour set to the existing set
        /// </summary>
        /// <param name="col"></param>
        private void AddPalette(ColorSet col, string tip) {
            // Every new page starts in list form, takes its header text from the set's name, and
            // becomes the selected page.
            XtraTabPage Tab = new XtraTabPage();
            Tab.Text = col.Name;
            Tab.Tooltip = tip;
            ucColourList ctl = new ucColourList();
            ctl.Colors = col;
            ctl.Dock = DockStyle.Fill;
            Tab.Controls.Add(ctl);
            xtraTabPalettes.TabPages.Add(Tab);
            xtraTabPalettes.SelectedTabPage = Tab;
        }

        /// <summary>
        /// Close the current palette
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xtraTabPalettes_HeaderButtonClick(object sender, HeaderButtonEventArgs e) {
            // Only the Close header button is handled here.
            if(e.Button == TabButtons.Close) {
                IXtraTabPage act = e.ActivePage;
                RemovePalettePage(act);
            }
        }

        private void RemovePalettePage(IXtraTabPage act) {
            // The Bold and Unique pages can never be closed. Only Yes removes the page, while No
            // and Cancel both keep it.
            if(act != xtraTabPageBold && act != xtraTabPageUnique) {
                if(MessageBox.Show("Are you sure you want to close the active Palette?", "Close Palette", MessageBoxButtons.YesNoCancel) == DialogResult.Yes) {
                    xtraTabPalettes.TabPages.Remove(act as XtraTabPage);
                }
            }
        }

        private void frmColours_FormClosing(object sender, FormClosingEventArgs e) {
            // Runs on every close, including the close made by ShowColours when the owner changes.
            SavePalettes();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
            RemovePalettePage(xtraTabPalettes.SelectedTabPage);
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e) {
            frmNewPalette frm = new frmNewPalette();
            frm.EditMode = false;
            // Make a colour set list of all the colour sets
            ColorSetList cl = new ColorSetList();
            // Includes the Bold and Unique pages, so their colours can be copied into a new
            // palette.
            foreach(XtraTabPage tp in xtraTabPalettes.TabPages) {
                cl.Add(GetColorSet(tp));
            }
            frm.CopyColours = cl;
            if(frm.ShowDialog(this) == DialogResult.OK) {
                ColorSet cols = new ColorSet();
                // The colours are added one by one to a fresh ColorSet, so the new palette is a
                // separate set object from its source.
                if(frm.CopyFrom) {
                    foreach(var c in frm.CopyFromSet) {
                        cols.Add(c);
                    }
                }
                cols.Name = frm.PaletteName;
                AddPalette(cols, "");
            }
            frm.Dispose();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e) {
            var frm = new frmNewPalette();
            frm.EditMode = true;
            // Renames the set itself as well as the header, so the name is kept by SavePalettes
            // and offered by Save As.
            ColorSet col = CurrentList.Colors;
            frm.PaletteName = col.Name;
            if(frm.ShowDialog(this) == DialogResult.OK) {
                col.Name = frm.PaletteName;
                xtraTabPalettes.SelectedTabPage.Text = col.Name;
            }
            frm.Dispose();
        }

        private void xtraTabPalettes_DragOver(object sender, DragEventArgs e) {
            // Drag coordinates are in screen space, so they are converted before the hit test.
            // Hovering over a tab header selects that page, which lets a drop land on a palette
            // that was hidden.
            e.Effect = DragDropEffects.All;
            Point pt = new Point(e.X, e.Y);
            XtraTabHitInfo hit = xtraTabPalettes.CalcHitInfo(xtraTabPalettes.PointToClient(pt));
            if(hit.Page != null) {
                xtraTabPalettes.SelectedTabPage = hit.Page;
            }
        }

        private void xtraTabPalettes_DragDrop(object sender, DragEventArgs e) {
        }

        private void insertColourToolStripMenuItem_Click(object sender, EventArgs e) {
            var cl = CurrentList;
            // With no active colour, white is appended. Otherwise it goes before the active one:
            // with five colours and ActiveIndex 2, white becomes index 2 and the old index 2 moves
            // to 3.
            int ind = cl.ActiveIndex == -1 ? cl.Colors.Count : cl.ActiveIndex;
            cl.Colors.Insert(ind, Color.White);
            cl.Invalidate();
        }

        private void deleteColourToolStripMenuItem_Click(object sender, EventArgs e) {
            var cl = CurrentList;
            int i = cl.ActiveIndex;
            if(i >= 0 && i < cl.Colors.Count) {
                cl.Colors.RemoveAt(i);
                // Keeps the selection inside the list. Deleting index 4 of five leaves min(4, 3) =
                // 3. Deleting the only colour leaves -1, meaning no selection.
                cl.ActiveIndex = Math.Min(cl.ActiveIndex, cl.Colors.Count - 1);
                cl.Invalidate();
            }
        }

        private void copyColourToolStripMenuItem_Click(object sender, EventArgs e) {
            var cl = CurrentList;
            int i = cl.ActiveIndex;
            if(i >= 0 && i < cl.Colors.Count) {
                // Stored on the clipboard under a named data format.
                Clipboard.SetData("System.Drawing.Color", cl.Colors[i]);
            }
        }

        private void pasteColourToolStripMenuItem_Click(object sender, EventArgs e) {
            object dat = Clipboard.GetData("system.Drawing.Color");
            if(dat == null) {
                MessageBox.Show("No data to paste");
                return;
            }
            var cl = CurrentList;
            int i = cl.ActiveIndex;
            // With no active colour, the pasted colour is appended at the end.
            if(i == -1) i = cl.Colors.Count;
            cl.Colors.Insert(i, (Color)dat);
            cl.Invalidate();
        }

        /// <summary>
        /// Where the left button went down on the tab control, as the origin of a palette drag.
        /// </summary>
        Point tabDownPos;

        private void xtraTabPalettes_MouseDown(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                tabDownPos = e.Location;
            }
        }

        private void xtraTabPalettes_MouseMove(object sender, MouseEventArgs e) {
            // Both axes must move more than 3 pixels, so a purely horizontal or vertical move
            // never starts a drag. The payload is the selected page's ColorSet.
            if(e.Button == MouseButtons.Left && Math.Abs(tabDownPos.X - e.X) > 3 && Math.Abs(tabDownPos.Y - e.Y) > 3) {
                DoDragDrop(GetColorSet(xtraTabPalettes.SelectedTabPage), DragDropEffects.All);
            }
        }

        private void xtraTabPalettes_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e) {
            // Every custom header button toggles the selected page between list and grid.
            XtraTabPage tp = xtraTabPalettes.SelectedTabPage;
            Flip(tp);
        }

        /// <summary>
        /// Press origin shared by the pbPick and pbCurrColour handlers, which each overwrite it on
        /// their own left-button press.
        /// </summary>
        Point mouseDown;

        private void pbPick_MouseDown(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                mouseDown = e.Location;
            }
        }

        private void pbPick_MouseMove(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                // Once captured, pbPick keeps receiving moves when the pointer leaves it, so any
                // screen pixel can be sampled. Capture starts only after a move of more than 3
                // pixels on either axis.
                if(pbPick.Capture) {
                    var pt = pbPick.PointToScreen(e.Location);
                    pbCurrColour.BackColor = GetColorAt(pt);
                    Cursor.Current = Cursors.Cross;
                }
                else if(Math.Abs(e.X - mouseDown.X) > 3 || Math.Abs(e.Y - mouseDown.Y) > 3) {
                    pbPick.Capture = true;
                }
            }
        }

        private void pbPick_MouseUp(object sender, MouseEventArgs e) {
            // Ends the capture. A plain click with no drag samples the pixel under pbPick itself.
            pbPick.Capture = false;
            Cursor.Current = Cursors.Default;
            // Get the colour where the mouse went up
            var pt = pbPick.PointToScreen(e.Location);
            pbCurrColour.BackColor = GetColorAt(pt);
        }

        public Color GetColorAt(Point location) {
            // Copies the single screen pixel at the given screen point into screenPixel. A new
            // Graphics is created and disposed on each call.
            using(Graphics gdest = Graphics.FromImage(screenPixel)) {
                gdest.CopyFromScreen(location, new Point(0, 0), new Size(1, 1));
            }
            return screenPixel.GetPixel(0, 0);
        }

        private void pbCurrColour_MouseDown(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                mouseDown = e.Location;
            }
        }

        private void pbCurrColour_MouseMove(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                // More than 3 pixels on either axis starts a drag of the colour currently shown,
                // whether it came from the field preview or from a screen sample.
                if(Math.Abs(e.X - mouseDown.X) > 3 || Math.Abs(e.Y - mouseDown.Y) > 3) {
                    DoDragDrop(pbCurrColour.BackColor, DragDropEffects.All);
                }
            }
        }

        private void mnuResetColours_Click(object sender, EventArgs e) {
            // Only Yes resets. No and Cancel both leave everything unchanged.
            if(MessageBox.Show("Are you sure you want to replace all colour sets with the defaults?", "Reset Colours", MessageBoxButtons.YesNoCancel) == DialogResult.Yes) {
                ctlColourListUnique.Colors = ColorSet.UniqueColours();
                ctlColourListBold.Colors = ColorSet.BoldColours();
                // The defaults come from an embedded resource in the serialised form that
                // RestorePalettes reads.
                string ser;
                using(StreamReader sr = new StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Forms.DefaultColourSets.xml"))) {
                    ser = sr.ReadToEnd();
                }
                // Removes all user palettes before adding the defaults, so unsaved palettes are
                // lost. The replacement is written to settings on the next close.
                RestorePalettes(ser);
            }
        }
    }
}
