/*
 * Provides a palette window. The left side shows a CIE Lab chart at a chosen lightness, a preview
 * swatch and a screen eyedropper. The right side is a tab control with two built-in palette pages
 * followed by user palette tabs. Each tab holds a list or grid palette control bound to a
 * ColorSet. Form1_Load restores the user tabs from settings through FromString, and FormClosing
 * writes them back through ToString. Colours move between the chart, the swatch and the tabs by
 * drag-and-drop and by a clipboard format. The static ShowColours reuses one open window and
 * carries its last bounds across instances in keyColours.
 */
using ColorMine.ColorSpaces;
using ColorMine.ColorSpaces.Comparisons;
using DevExpress.XtraTab;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.VU.Colours;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	/// <summary>
	/// The static members manage the shared window, and the instance members handle the chart, the
	/// tabs and the palette editing commands.
	/// </summary>
	public class frmColours : Form
	{
		#region Private Fields
		/// <summary>
		/// Last bounds of the colour window, kept across instances so a recreated window reopens
		/// where the previous one closed. Empty means no window has closed yet, and the default
		/// layout is used.
		/// </summary>
		static Rectangle keyColours = Rectangle.Empty;
		/// <summary>
		/// Shared by the save and load dialogs, so both offer the same .pcp filter.
		/// </summary>
		private string fileFilter = "Colour Palette Files (*.pcp)|*.pcp";
		#endregion

		#region Windows Control Declaration

		private System.Windows.Forms.PictureBox picColor;
		private DevExpress.XtraEditors.TrackBarControl tbLightness;
		private System.Windows.Forms.PictureBox pbColor;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private ucColourList ucColorCon;
		private ucColourList ucColorContrasting;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem menuItem1;
		private System.Windows.Forms.ToolStripMenuItem miLoadPalette;
		private System.Windows.Forms.ToolStripMenuItem miSavePalette;
		private System.Windows.Forms.ToolStripMenuItem miNewTab;
		private DevExpress.XtraTab.XtraTabControl tabControl1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
		private System.Windows.Forms.ToolStripMenuItem miRemoveTab;
		private System.Windows.Forms.ToolStripMenuItem miEditTab;
		private System.Windows.Forms.ToolStripMenuItem miPalette;
		private System.Windows.Forms.ToolStripMenuItem miAdd;
		private System.Windows.Forms.ToolStripMenuItem miRemove;
		private System.Windows.Forms.ToolStripMenuItem miCopy;
		private System.Windows.Forms.ToolStripMenuItem miPaste;
		private System.Windows.Forms.PictureBox pbDropper;
		private System.Windows.Forms.ToolTip toolTip1;
		private ToolStripMenuItem miProperties;
		private Panel panel1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor

		public frmColours()
		{
			InitializeComponent();
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Scans Application.OpenForms and returns the first frmColours it finds, or null when none
		/// is open. ShowColours uses this to decide between reusing the window and creating one.
		/// </summary>
		public static frmColours GetActive()
		{
			foreach (var f in Application.OpenForms)
			{
				if (f is frmColours)
				{
					return f as frmColours;
				}
			}
			return null;
		}

		/// <summary>
		/// Keeps at most one colour window. If it already belongs to this owner it is shown and
		/// activated again. If it belongs to another owner it is closed and rebuilt, because a
		/// form's owner is fixed by Show(owner).
		/// </summary>
		public static void ShowColours(Control owner)
		{
			frmColours frmColorDialog = GetActive();
			if (frmColorDialog != null)
			{
				if (frmColorDialog.Owner == owner)
				{
					frmColorDialog.Visible = true;
					frmColorDialog.Activate();
				}
				else
				{
					// If the old window was created by ShowColours, closing it runs its
					// FormClosing handler, which stores its bounds in keyColours before the new
					// window reads them in Load.
					frmColorDialog.Close();
					frmColorDialog = new frmColours();
					if (!keyColours.IsEmpty)
					{
						// The saved bounds are applied in Load, so they override the size and
						// location set by InitializeComponent.
						frmColorDialog.Load += delegate
						{
							frmColorDialog.ShowInTaskbar = false;
							frmColorDialog.Size = keyColours.Size;
							frmColorDialog.Location = keyColours.Location;
						};
					}
					// Bounds are captured on every close, which lets the next instance restore
					// them.
					frmColorDialog.FormClosing += delegate
					{
						keyColours = new Rectangle(frmColorDialog.Location, frmColorDialog.Size);
					};
					frmColorDialog.Show(owner);
				}
			}
			else
			{
				// No window is open, so the same Load and FormClosing wiring as the rebuild branch
				// is used, and the bounds round-trip the same way.
				frmColorDialog = new frmColours();
				if (!keyColours.IsEmpty)
				{
					frmColorDialog.Load += delegate
					{
						frmColorDialog.ShowInTaskbar = false;
						frmColorDialog.Size = keyColours.Size;
						frmColorDialog.Location = keyColours.Location;
					};
				}
				frmColorDialog.FormClosing += delegate
				{
					keyColours = new Rectangle(frmColorDialog.Location, frmColorDialog.Size);
				};
				frmColorDialog.Show(owner);
			}
		}
		#endregion

		#region Form Events

		/// <summary>
		/// One reusable 1x1 ARGB buffer that GetColorAt copies a single screen pixel into, so
		/// sampling does not allocate a bitmap per mouse move.
		/// </summary>
		private Bitmap bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
		/// <summary>
		/// Chart colour under the pointer at the last left press. picColor_MouseMove drags this
		/// value, not the colour under the current pointer.
		/// </summary>
		private Color dragColor;
		/// <summary>
		/// Reset on each press on the chart and set once a drag begins, so one press starts at most
		/// one DoDragDrop.
		/// </summary>
		private bool dragging = false;
		/// <summary>
		/// Press point on the tab control, used for the tab drag threshold.
		/// </summary>
		private Point pointerStartLocation;
		/// <summary>
		/// Press point shared by the dropper and the preview swatch, each measuring its 3-pixel
		/// threshold from it.
		/// </summary>
		private Point screenStartLocation;

		/// <summary>
		/// One static CIEDE2000 comparer shared by every Distance call.
		/// </summary>
		private static ColorMine.ColorSpaces.Comparisons.CieDe2000Comparison comparer
			= new CieDe2000Comparison();

		/// <summary>
		/// Order matters here. The chart is built from the trackbar value that InitializeComponent
		/// set. The built-in pages are filled before the user tabs are restored, and FromString
		/// removes only non-built-in pages.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Overrides the 32x32 image size that InitializeComponent gives the menu.
			mainMenu.ImageScalingSize = new Size(16, 16);
			CreateVisionHueChart();
			ucColorContrasting.Colors = ColorSet.UniqueColours();
			ucColorCon.Colors = ColorSet.BoldColours();
			if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.LastPaletteSet))
				FromString(Properties.Settings.Default.LastPaletteSet);

		}

		/// <summary>
		/// Replaces every tab except the two built-in pages with the sets parsed from s. Any parse
		/// failure is reported and leaves whatever tabs were already created.
		/// </summary>
		void FromString(string s)
		{
			// Pages are collected first and removed afterwards, because removing from TabPages
			// while enumerating it would break the foreach.
			List<XtraTabPage> dels = new List<XtraTabPage>();
			foreach (XtraTabPage tp in tabControl1.TabPages)
			{
				if (tp != xtraTabPage1 && tp != xtraTabPage2)
					dels.Add(tp);
			}
			foreach (XtraTabPage tab in dels)
				tabControl1.TabPages.Remove(tab);

			// Each ColorSet in the parsed list becomes one list-view tab, in list order, after the
			// built-in pages.
			ColorSetList cset = new ColorSetList();
			try
			{
				cset.FromString(s);
				for (int i = 0; i < cset.Count; i++)
				{
					CreateColourTab(cset[i], string.Empty);
				}
				// ActiveIndex counts the two built-in pages, which are kept first. This matches
				// how ToString records it.
				if (cset.ActiveIndex >= 0 && cset.ActiveIndex < tabControl1.TabPages.Count)
					tabControl1.SelectedTabPage = tabControl1.TabPages[cset.ActiveIndex];
			}
			catch (Exception ex)
			{
				MessageBox.Show(StringTable.alp(-136060328) + ex.Message);
			}
		}

		/// <summary>
		/// Saves the user tabs and the selected tab index to settings. The built-in pages are not
		/// saved because Form1_Load rebuilds them.
		/// </summary>
		void ToString()
		{
			// IndexOf counts every page, including the two built-in ones, so FromString can select
			// the same position after they are recreated.
			ColorSetList cset = new ColorSetList();
			cset.ActiveIndex = tabControl1.TabPages.IndexOf(tabControl1.SelectedTabPage);
			foreach (XtraTabPage tp in tabControl1.TabPages)
			{
				if (tp != xtraTabPage1 && tp != xtraTabPage2)
					cset.Add(CtrlToClrSet(tp));
			}
			Properties.Settings.Default.LastPaletteSet = cset.ToString();
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Despite the name, this builds a CIE Lab colour: l is lightness, h is the a axis and s is
		/// the b axis. The converted RGB channels are truncated to int.
		/// </summary>
		private Color HslSphere(int h, int s, int l)
		{
			IRgb rgb = new Lab(l, h, s)
				.ToRgb();
			return Color.FromArgb(
				(int)rgb.R,
				(int)rgb.G,
				(int)rgb.B);
		}

		/// <summary>
		/// Chart of Lab colours at the trackbar lightness. The x axis maps to a and the y axis to
		/// b, each from -128 to 127. For example, pixel (0, 255) becomes a = -128, b = 127. The
		/// whole 256x256 bitmap is rebuilt on every lightness change.
		/// </summary>
		private void CreateVisionHueChart()
		{
			// Each pixel is converted separately, so one rebuild does 65,536 Lab-to-RGB
			// conversions.
			Bitmap build = new Bitmap(256, 256);
			int lightness = tbLightness.Value;
			for (int i = 0; i < build.Width; i++)
			{
				for (int j = 0; j < build.Height; j++)
				{
					build.SetPixel(i, j, HslSphere(i - 128, j - 128, lightness));
				}
			}
			// The old image is disposed only after the picture box holds the new one, so the box
			// never shows a disposed bitmap.
			Image old = picColor.Image;
			picColor.Image = build;
			if (old != null)
				old.Dispose();
		}

		private void tbLightness_ValueChanged(object sender, System.EventArgs e)
		{
			CreateVisionHueChart();
		}

		/// <summary>
		/// Samples the same a/b plane as CreateVisionHueChart at any grid size, returning colours
		/// in an array instead of a bitmap so CullSimilarColours can thin them.
		/// </summary>
		Color[,] AddLightness(int width, int height, int lightness)
		{
			Color[,] cols = new Color[width, height];
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					// Spreads width cells over the same -128..127 range. With width 256, i = 0
					// gives 1*255/256 - 128 = -128, and i = 255 gives 255 - 128 = 127.
					cols[i, j] = HslSphere((i + 1) * 255 / width - 128, (j + 1) * 255 / height - 128, lightness);
				}
			}
			return cols;
		}

		/// <summary>
		/// Blanks, in place, any cell that has a neighbour within maxx/maxy closer than diff. Cells
		/// are visited in order and earlier blanks stay, so the scan order decides which of two
		/// similar colours survives. Blanked cells compare as infinitely far away, so they never
		/// cull others.
		/// </summary>
		Color[,] CullSimilarColours(Color[,] cols, double diff, int maxx, int maxy)
		{
			// For each cell, the window spans i-maxx..i+maxx and j-maxy..j+maxy, clipped at the
			// edges. With maxx = maxy = 1, an inner cell is compared with its 8 neighbours and a
			// corner cell with 3.
			for (int i = 0; i < cols.GetLength(0); i++)
			{
				for (int j = 0; j < cols.GetLength(1); j++)
				{
					Color ctest = cols[i, j];
					for (int ii = i - maxx; ii <= i + maxx; ii++)
					{
						bool bbrk = false;
						if (ii >= 0 && ii < cols.GetLength(0))
							for (int jj = j - maxy; jj <= j + maxy; jj++)
							{
								if (jj == j && ii == i)
									continue;
								if (jj >= 0 && jj < cols.GetLength(1))
								{
									if (Distance(ctest, cols[ii, jj]) < diff)
									{
										// One close neighbour is enough, so both inner loops stop
										// once the cell is blanked.
										cols[i, j] = Color.Empty;
										bbrk = true;
										break;
									}
								}
							}
						if (bbrk)
							break;
					}
				}
			}
			return cols;
		}

		/// <summary>
		/// CIEDE2000 difference between two colours. An empty colour on either side gives
		/// double.MaxValue, which means "never similar".
		/// </summary>
		public static double Distance(Color c1, Color c2)
		{
			if (c1.IsEmpty || c2.IsEmpty)
				return double.MaxValue;
			// Only R, G and B are passed, so two colours that differ only in alpha compare as
			// identical.
			return comparer.Compare(new Rgb { R = c1.R, G = c1.G, B = c1.B }, new Rgb { R = c2.R, G = c2.G, B = c2.B });
		}

		/// <summary>
		/// Counts cells that CullSimilarColours has not blanked.
		/// </summary>
		int CountColours(Color[,] cl)
		{
			int c = 0;
			foreach (Color cc in cl)
			{
				if (!cc.IsEmpty)
					c++;
			}
			return c;
		}

		private void picColor_MouseMove(object sender, MouseEventArgs e)
		{
			// With the left button held, the first move starts a drag of dragColor. With no button
			// held, the swatch previews the chart colour under the pointer.
			if (e.Button == MouseButtons.Left)
			{
				if (!dragging)
				{
					dragging = true;
					// DoDragDrop returns only when the drop ends, so later moves of the same press
					// do nothing until the next MouseDown clears dragging.
					DoDragDrop(dragColor, DragDropEffects.Copy | DragDropEffects.Scroll);
				}
			}
			else if (e.Button == MouseButtons.None)
			{
				// This local is the chart image and hides the 1x1 sampling buffer field of the
				// same name.
				Bitmap bitmap = (picColor.Image as Bitmap);
				if (bitmap != null)
				{
					// Scales control coordinates onto the 256-pixel chart because the image is
					// stretched. With a 306-pixel-wide box, e.X = 153 reads column 153*256/306 =
					// 128.
					this.pbColor.BackColor = bitmap.GetPixel(
						e.X * 256 / picColor.Width,
						e.Y * 256 / picColor.Height);
				}
			}
		}

		private void picColor_MouseDown(object sender, MouseEventArgs e)
		{
			Bitmap bitmap = (picColor.Image as Bitmap);
			if (bitmap != null)
			{
				// Uses the same scaling as the hover preview, so the dragged colour matches what
				// the swatch showed.
				dragColor = bitmap.GetPixel(
					e.X * 256 / picColor.Width,
					e.Y * 256 / picColor.Height);
				dragging = false;
			}
		}

		/// <summary>
		/// Returns the palette control on the selected tab, preferring the list view and falling
		/// back to the grid view. Returns null when no tab is selected.
		/// </summary>
		public IucColour CurrentList
		{
			get
			{
				XtraTabPage tp = this.tabControl1.SelectedTabPage;
				if (tp == null)
					return null;
				ucColourList l = GetColourList(tp);
				if (l == null)
					return GetColourGrid(tp);
				return l;
			}
		}

		public ucColourGrid CurrentGrid
		{
			get
			{
				// Returns null for a page in list view, unlike CurrentList, which accepts either
				// control.
				XtraTabPage tp = this.tabControl1.SelectedTabPage;
				if (tp == null)
					return null;
				return GetColourGrid(tp);
			}
		}

		/// <summary>
		/// Returns null when the page holds neither palette control.
		/// </summary>
		static ColorSet CtrlToClrSet(XtraTabPage t)
		{
			// List before grid, the same preference as CurrentList.
			ucColourList l = GetColourList(t);
			if (l != null)
				return l.Colors;
			else
			{
				ucColourGrid gr = GetColourGrid(t);
				if (gr != null)
					return gr.Colors;
			}
			return null;
		}

		/// <summary>
		/// Searches only the page's direct child controls and returns the first match, or null.
		/// </summary>
		static ucColourList GetColourList(XtraTabPage t)
		{
			ucColourList l = null;
			foreach (Control c in t.Controls)
			{
				if (c is ucColourList)
				{
					l = c as ucColourList;
					break;
				}
			}
			return l;
		}

		static ucColourGrid GetColourGrid(XtraTabPage t)
		{
			ucColourGrid l = null;
			foreach (Control c in t.Controls)
			{
				if (c is ucColourGrid)
				{
					l = c as ucColourGrid;
					break;
				}
			}
			return l;
		}

		/// <summary>
		/// Saves only the selected tab's ColorSet in its text form. The suggested file name comes
		/// from the set's name.
		/// </summary>
		private void miSavePallete_Click(object sender, System.EventArgs e)
		{
			IucColour l = CurrentList;
			if (l == null)
				return;

			SaveFileDialog dlg = new SaveFileDialog()
			{
				Title = StringTable.alp(-136060295),
				DefaultExt = ".pcp",
				FileName = l.Colors.Name + ".pcp",
				Filter = fileFilter
			};

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Overwrites any existing file at the chosen path.
					System.IO.File.WriteAllText(
						dlg.FileName,
						l.Colors.ToString());
					MessageBox.Show(StringTable.alp(-136060261));
				}
				catch (Exception ex)
				{
					MessageBox.Show(StringTable.alp(-136132570) + ex.Message);
				}
			}

		}

		/// <summary>
		/// Each loaded file becomes a new list-view tab with the file path as its tooltip. Loading
		/// the same file twice gives two independent tabs.
		/// </summary>
		private void miLoadPallete_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog()
			{
				Title = StringTable.alp(-136060241),
				DefaultExt = ".pcp",
				Filter = fileFilter
			};
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					string txt = System.IO.File.ReadAllText(dlg.FileName);
					string fileName = dlg.FileName;
					var x = new ColorSet();
					x.FromString(txt);
					CreateColourTab(x, fileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show(StringTable.alp(-136132570) + ex.Message);
				}
			}
		}

		/// <summary>
		/// Toggles the selected tab between list and grid views. A page holding a grid is switched
		/// to a list, and otherwise to a grid.
		/// </summary>
		void PaletteToFile(XtraTabPage tp)
		{
			IucColour l = GetColourGrid(tp);
			if (l == null)
			{
				PaletteToCell(tp);
				return;
			}
			PaletteToGrid(tp);
		}

		void PaletteToGrid(XtraTabPage tp)
		{
			if (GetColourList(tp) != null)
				return;
			var c = GetColourGrid(tp);
			ColorSet cs = c.Colors;
			// The same ColorSet instance moves to the new control, so edits carry over between
			// views.
			tp.Controls.Remove(c);

			ucColourList l = new ucColourList();
			l.Dock = DockStyle.Fill;
			l.Colors = cs;
			tp.Controls.Add(l);
		}

		void PaletteToCell(XtraTabPage tp)
		{
			if (GetColourGrid(tp) != null)
				return;
			var c = GetColourList(tp);
			ColorSet cs = c.Colors;
			tp.Controls.Remove(c);

			var l = new ucColourGrid();
			l.Dock = DockStyle.Fill;
			l.Colors = cs;
			tp.Controls.Add(l);
		}

		/// <summary>
		/// The new tab becomes selected, so after a load the last tab created is active unless
		/// FromString reselects another.
		/// </summary>
		void CreateColourTab(ColorSet name, string tipText)
		{
			// The ColorSet is attached without copying, so edits in the tab change the passed set.
			XtraTabPage tp = new XtraTabPage();
			tp.Text = name.Name;
			tp.Tooltip = tipText;
			ucColourList l = new ucColourList();
			l.Colors = name;
			l.Dock = DockStyle.Fill;
			tp.Controls.Add(l);
			tabControl1.TabPages.Add(tp);
			tabControl1.SelectedTabPage = tp;
		}

		private void tabControl1_HeaderButtonClick(object sender, DevExpress.XtraTab.ViewInfo.HeaderButtonEventArgs e)
		{
			// Only the Close header button is handled here. The custom header button goes to
			// tabControl1_CustomHeaderButtonClick.
			if (e.Button == DevExpress.XtraTab.TabButtons.Close)
			{
				var itemTab = e.ActivePage;
				removeColourPage(itemTab);
			}
		}

		void removeColourPage(IXtraTabPage tabPage)
		{
			// The two built-in pages can never be removed. Only a Yes answer removes a page; No
			// and Cancel both keep it.
			if (tabPage != xtraTabPage1 && tabPage != xtraTabPage2)
			{
				DialogResult dr = MessageBox.Show(
					StringTable.alp(-136060232),
					StringTable.alp(-136060173),
					MessageBoxButtons.YesNoCancel);
				if (dr == DialogResult.Yes)
				{
					tabControl1.TabPages.Remove(tabPage as DevExpress.XtraTab.XtraTabPage);
				}
			}
		}

		private void frmColours_FormClosing(object sender, FormClosingEventArgs e)
		{
			ToString();
		}

		private void miRemoveTab_Click(object sender, System.EventArgs e)
		{
			removeColourPage(tabControl1.SelectedTabPage);
		}

		private void miNewTab_Click(object sender, System.EventArgs e)
		{
			frmNewPalette dlg = new frmNewPalette();
			dlg.EditMode = false;

			{
				ColorSetList lst = new ColorSetList();
				// Every page is offered as a copy source, including the two built-in ones.
				foreach (XtraTabPage t in tabControl1.TabPages)
				{
					lst.Add(CtrlToClrSet(t));
				}
				dlg.CopyColours = lst;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					var newPalette = new ColorSet();
					// The colours are copied one by one into a new set, so edits to the new
					// palette leave the source palette's set unchanged.
					if (dlg.CopyFrom)
					{
						foreach (Color c in dlg.CopyFromSet)
							newPalette.Add(c);
					}
					// The name is set after the copy, so the new tab's title comes from the dialog
					// and not from the source.
					newPalette.Name = dlg.PaletteName;
					CreateColourTab(newPalette, string.Empty);
				}
			}
			dlg.Dispose();
		}

		private void btEditTab_Click(object sender, System.EventArgs e)
		{
			frmNewPalette dlg = new frmNewPalette();
			dlg.EditMode = true;
			// The rename is applied to the ColorSet itself, so later saves use the new name. The
			// tab text is updated separately because it does not follow the set.
			ColorSet c = CurrentList.Colors;
			dlg.PaletteName = c.Name;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				c.Name = dlg.PaletteName;
				tabControl1.SelectedTabPage.Text = c.Name;
			}
			dlg.Dispose();
		}

		private void tabControl1_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
			// While dragging, hovering over a tab header selects that tab, so a colour can be
			// dropped onto any palette.
			DevExpress.XtraTab.ViewInfo.XtraTabHitInfo tb = tabControl1.CalcHitInfo(tabControl1.PointToClient(new Point(e.X, e.Y)));
			if (tb.Page != null)
				tabControl1.SelectedTabPage = tb.Page;
		}

		private void tabControl1_DragDrop(object sender, DragEventArgs e)
		{
		}

		private void miAdd_Click(object sender, System.EventArgs e)
		{
			IucColour l = CurrentList;
			// ActiveIndex -1 means nothing is selected, so the new white entry is appended.
			// Otherwise it is inserted before the selection.
			int i = l.ActiveIndex == -1 ? l.Colors.Count : l.ActiveIndex;
			// Inserting at ActiveIndex puts the white entry before the selected one. Invalidate
			// repaints the control with the new entry.
			l.Colors.Insert(i, Color.White);
			l.Invalidate();
		}

		private void miRemove_Click(object sender, System.EventArgs e)
		{
			IucColour l = CurrentList;
			int i = l.ActiveIndex;
			if (i >= 0 && i < l.Colors.Count)
			{
				l.Colors.RemoveAt(i);
				// Keeps the selection in range after removal. It becomes -1 once the palette is
				// empty.
				l.ActiveIndex = System.Math.Min(l.ActiveIndex, l.Colors.Count - 1);
				l.Invalidate();
			}
		}

		private void miCopy_Click(object sender, System.EventArgs e)
		{
			IucColour l = CurrentList;
			int i = l.ActiveIndex;
			if (i >= 0 && i < l.Colors.Count)
			{
				// Stored under the private "Color" format, which miPaste reads back.
				Clipboard.SetData("Color", l.Colors[i]);
			}
		}

		private void miPaste_Click(object sender, System.EventArgs e)
		{
			// GetData returns null when the clipboard holds no data in the "Color" format, for
			// example after copying text elsewhere.
			object o = Clipboard.GetData("Color");
			if (o == null)
			{
				MessageBox.Show(StringTable.alp(-136060603));
				return;
			}
			IucColour l = CurrentList;
			int i = l.ActiveIndex;
			// As in miAdd, no selection means append. Otherwise the pasted colour goes before the
			// selection.
			if (i == -1)
			{
				i = l.Colors.Count;
			}
			l.Colors.Insert(i, (Color)o);
			l.Invalidate();
		}

		private void tabControl1_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				pointerStartLocation = e.Location;
		}

		private void tabControl1_MouseMove(object sender, MouseEventArgs e)
		{
			// A tab drag starts only after the pointer moves more than 3 pixels on both axes. This
			// keeps ordinary clicks from starting a drag of the whole palette.
			if (e.Button == MouseButtons.Left
				&& System.Math.Abs(pointerStartLocation.X - e.X) > 3 && System.Math.Abs(pointerStartLocation.Y - e.Y) > 3)
			{
				// Drags the whole ColorSet of the selected tab. The threshold is measured from the
				// last left press on the tab control.
				DoDragDrop(CtrlToClrSet(tabControl1.SelectedTabPage), DragDropEffects.All);
			}
		}

		private void tabControl1_CustomHeaderButtonClick(object sender, DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventArgs e)
		{
			// The custom header button always acts on the selected page and toggles it between
			// list and grid views.
			XtraTabPage tp = tabControl1.SelectedTabPage;
			PaletteToFile(tp);
		}

		#endregion

		#region Colour Drop Form
		private void dropForm_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				screenStartLocation = e.Location;
		}

		/// <summary>
		/// The first move beyond 3 pixels captures the mouse. After that, moves sample the screen
		/// pixel under the pointer anywhere on the desktop.
		/// </summary>
		private void dropForm_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (pbDropper.Capture)
				{
					// While the dropper holds capture, e.Location is still relative to it even
					// outside the window, so converting it to screen coordinates reaches any pixel
					// on the desktop.
					Point screenPoint = pbDropper.PointToScreen(e.Location);
					pbColor.BackColor = GetColorAt(screenPoint);
					Cursor.Current = Cursors.Cross;
				}
				else if (System.Math.Abs(e.X - screenStartLocation.X) > 3
					|| System.Math.Abs(e.Y - screenStartLocation.Y) > 3)
				{
					pbDropper.Capture = true;
				}
			}
		}

		private void dropForm_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing the mouse ends capture and takes a final sample at the release point.
			pbDropper.Capture = false;
			// Capture is released before the final sample, so a release without a prior drag still
			// samples the point under the pointer.
			Cursor.Current = Cursors.Default;

			Point screenPoint = pbDropper.PointToScreen(e.Location);
			pbColor.BackColor = GetColorAt(screenPoint);
		}

		/// <summary>
		/// Reads one screen pixel by copying it into the shared 1x1 buffer.
		/// </summary>
		public Color GetColorAt(Point location)
		{
			// A Graphics is created and disposed per call, while the 1x1 buffer is reused, so each
			// sample overwrites the last one.
			using (Graphics gdest = Graphics.FromImage(bitmap))
			{
				gdest.CopyFromScreen(
					location,
					new Point(0, 0),
					new Size(1, 1));
			}
			return bitmap.GetPixel(0, 0);
		}

		private void pbColor_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				screenStartLocation = e.Location;
		}

		private void pbColor_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Either axis beyond 3 pixels starts dragging the previewed colour.
				if (System.Math.Abs(e.X - screenStartLocation.X) > 3
					|| System.Math.Abs(e.Y - screenStartLocation.Y) > 3)
				{
					// Unlike the tab drag, which needs both axes past 3 pixels, moving past 3
					// pixels on either axis is enough here.
					DoDragDrop(pbColor.BackColor, DragDropEffects.All);
				}
			}
		}

		#endregion

		#region File
		#region Properties
		/// <summary>
		/// Asks first, and only a Yes answer resets the two built-in pages and replaces every user
		/// tab with the embedded defaults.
		/// </summary>
		private void miProperties_Click(object sender, System.EventArgs e)
		{
			DialogResult dr =
				MessageBox.Show(
					StringTable.alp(-136060590),
					StringTable.alp(-136060508),
					MessageBoxButtons.YesNoCancel);

			if (dr == DialogResult.Yes)
			{
				// Resets both built-in palettes and replaces all user tabs with the defaults
				// embedded in the assembly. This happens only on Yes.
				ucColorContrasting.Colors = ColorSet.UniqueColours();
				ucColorCon.Colors = ColorSet.BoldColours();
				// The resource name must match the embedded resource exactly. The text is parsed
				// by FromString in the same format that ToString saves to settings.
				StreamReader stip = new StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Resources.DefaultPalettes.txt"));
				string strItem = stip.ReadToEnd();
				FromString(strItem);
			}
		}
		#endregion
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns toolTip1, so disposing the container also disposes the tooltip.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. picColor stretches its image, which is why the mouse handlers rescale
		/// coordinates to 256. The lightness trackbar runs 0 to 100 and starts at 70. The tab
		/// headers sit on the left with Close and one custom button. The two built-in pages are
		/// added first, so user tabs always follow them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel1 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel2 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel3 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel4 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel5 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel6 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel7 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel8 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel9 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel10 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel11 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmColours));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.picColor = new System.Windows.Forms.PictureBox();
			this.tbLightness = new DevExpress.XtraEditors.TrackBarControl();
			this.pbDropper = new System.Windows.Forms.PictureBox();
			this.pbColor = new System.Windows.Forms.PictureBox();
			this.tabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
			this.ucColorCon = new ucColourList();
			this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
			this.ucColorContrasting = new ucColourList();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.miLoadPalette = new System.Windows.Forms.ToolStripMenuItem();
			this.miSavePalette = new System.Windows.Forms.ToolStripMenuItem();
			this.miNewTab = new System.Windows.Forms.ToolStripMenuItem();
			this.miEditTab = new System.Windows.Forms.ToolStripMenuItem();
			this.miProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.miRemoveTab = new System.Windows.Forms.ToolStripMenuItem();
			this.miPalette = new System.Windows.Forms.ToolStripMenuItem();
			this.miAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.miRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.miCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.miPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLightness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLightness.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDropper)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.xtraTabPage1.SuspendLayout();
			this.xtraTabPage2.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = StringTable.alp(-136060432);
			this.splitContainer1.Panel1.Controls.Add(this.panel1);
			this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
			this.splitContainer1.Size = new System.Drawing.Size(825, 670);
			this.splitContainer1.SplitterDistance = 309;
			this.splitContainer1.TabIndex = 6;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.picColor);
			this.panel1.Controls.Add(this.tbLightness);
			this.panel1.Controls.Add(this.pbDropper);
			this.panel1.Controls.Add(this.pbColor);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = StringTable.alp(-136060925);
			this.panel1.Size = new System.Drawing.Size(309, 670);
			this.panel1.TabIndex = 4;
			// 
			// picColor
			// 
			this.picColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.picColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picColor.Location = new System.Drawing.Point(0, 3);
			this.picColor.Name = StringTable.alp(-136060911);
			this.picColor.Size = new System.Drawing.Size(306, 515);
			this.picColor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picColor.TabIndex = 0;
			this.picColor.TabStop = false;
			this.picColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picColor_MouseDown);
			this.picColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picColor_MouseMove);
			// 
			// tbLightness
			// 
			this.tbLightness.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right;
			this.tbLightness.EditValue = 70;
			this.tbLightness.Location = new System.Drawing.Point(3, 538);
			this.tbLightness.Name = StringTable.alp(-136060895);
			this.tbLightness.Properties.LabelAppearance.Options.UseTextOptions = true;
			this.tbLightness.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			trackBarLabel1.Label = StringTable.alp(-136060878);
			trackBarLabel2.Label = StringTable.alp(-136060870);
			trackBarLabel2.Value = 10;
			trackBarLabel3.Label = StringTable.alp(-136060851);
			trackBarLabel3.Value = 20;
			trackBarLabel4.Label = StringTable.alp(-136060844);
			trackBarLabel4.Value = 30;
			trackBarLabel5.Label = StringTable.alp(-136060833);
			trackBarLabel5.Value = 40;
			trackBarLabel6.Label = StringTable.alp(-136060826);
			trackBarLabel6.Value = 50;
			trackBarLabel7.Label = StringTable.alp(-136060823);
			trackBarLabel7.Value = 60;
			trackBarLabel8.Label = StringTable.alp(-136060816);
			trackBarLabel8.Value = 70;
			trackBarLabel9.Label = StringTable.alp(-136060805);
			trackBarLabel9.Value = 80;
			trackBarLabel10.Label = StringTable.alp(-136060798);
			trackBarLabel10.Value = 90;
			trackBarLabel11.Label = StringTable.alp(-136060779);
			trackBarLabel11.Value = 100;
			this.tbLightness.Properties.Labels.AddRange(new DevExpress.XtraEditors.Repository.TrackBarLabel[] {
				trackBarLabel1,
				trackBarLabel2,
				trackBarLabel3,
				trackBarLabel4,
				trackBarLabel5,
				trackBarLabel6,
				trackBarLabel7,
				trackBarLabel8,
				trackBarLabel9,
				trackBarLabel10,
				trackBarLabel11});
			this.tbLightness.Properties.Maximum = 100;
			this.tbLightness.Properties.ShowLabels = true;
			this.tbLightness.Size = new System.Drawing.Size(205, 129);
			this.tbLightness.TabIndex = 1;
			this.tbLightness.Value = 70;
			this.tbLightness.EditValueChanged += new System.EventHandler(this.tbLightness_ValueChanged);
			// 
			// pbDropper
			// 
			this.pbDropper.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.pbDropper.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbDropper.Image = ImageResources.GetBitmap079();
			this.pbDropper.Location = new System.Drawing.Point(237, 627);
			this.pbDropper.Name = StringTable.alp(-136060769);
			this.pbDropper.Size = new System.Drawing.Size(32, 31);
			this.pbDropper.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbDropper.TabIndex = 3;
			this.pbDropper.TabStop = false;
			this.toolTip1.SetToolTip(this.pbDropper, StringTable.alp(-136060766));
			this.pbDropper.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dropForm_MouseDown);
			this.pbDropper.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dropForm_MouseMove);
			this.pbDropper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dropForm_MouseUp);
			// 
			// pbColor
			// 
			this.pbColor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.pbColor.Location = new System.Drawing.Point(214, 538);
			this.pbColor.Name = StringTable.alp(-136060710);
			this.pbColor.Size = new System.Drawing.Size(81, 73);
			this.pbColor.TabIndex = 2;
			this.pbColor.TabStop = false;
			this.pbColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbColor_MouseDown);
			this.pbColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbColor_MouseMove);
			// 
			// tabControl1
			// 
			this.tabControl1.AllowDrop = true;
			serializableAppearanceObject1.Image = (System.Drawing.Image)resources.GetObject(StringTable.alp(-136060681));
			serializableAppearanceObject1.Options.UseImage = true;
			this.tabControl1.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
				new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, StringTable.alp(-136057063), -1, true, true, editorButtonImageOptions1, serializableAppearanceObject1, StringTable.alp(-136057047), null, null)});
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.HeaderButtons = DevExpress.XtraTab.TabButtons.Close | DevExpress.XtraTab.TabButtons.Default;
			this.tabControl1.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
			this.tabControl1.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = StringTable.alp(-136057010);
			this.tabControl1.SelectedTabPage = this.xtraTabPage1;
			this.tabControl1.Size = new System.Drawing.Size(512, 670);
			this.tabControl1.TabIndex = 1;
			this.tabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
				this.xtraTabPage1,
				this.xtraTabPage2});
			this.tabControl1.Transition.AllowTransition = DevExpress.Utils.DefaultBoolean.True;
			this.tabControl1.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.tabControl1_CustomHeaderButtonClick);
			this.tabControl1.HeaderButtonClick += new DevExpress.XtraTab.ViewInfo.HeaderButtonEventHandler(this.tabControl1_HeaderButtonClick);
			this.tabControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.tabControl1_DragDrop);
			this.tabControl1.DragOver += new System.Windows.Forms.DragEventHandler(this.tabControl1_DragOver);
			this.tabControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDown);
			this.tabControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseMove);
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Controls.Add(this.ucColorCon);
			this.xtraTabPage1.Name = StringTable.alp(-136056988);
			this.xtraTabPage1.Size = new System.Drawing.Size(413, 658);
			this.xtraTabPage1.Tag = string.Empty;
			this.xtraTabPage1.Text = StringTable.alp(-136056974);
			// 
			// ucColorCon
			// 
			this.ucColorCon.ActiveIndex = -1;
			this.ucColorCon.AllowDrop = true;
			this.ucColorCon.CellHeight = 32;
			this.ucColorCon.CellWidth = 32;
			this.ucColorCon.Colors = null;
			this.ucColorCon.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucColorCon.ItemPadding = 10;
			this.ucColorCon.Location = new System.Drawing.Point(0, 0);
			this.ucColorCon.Name = StringTable.alp(-136056953);
			this.ucColorCon.Size = new System.Drawing.Size(413, 658);
			this.ucColorCon.TabIndex = 0;
			this.ucColorCon.Text = StringTable.alp(-136056953);
			// 
			// xtraTabPage2
			// 
			this.xtraTabPage2.Controls.Add(this.ucColorContrasting);
			this.xtraTabPage2.Name = StringTable.alp(-136056929);
			this.xtraTabPage2.Size = new System.Drawing.Size(413, 660);
			this.xtraTabPage2.Tag = string.Empty;
			this.xtraTabPage2.Text = StringTable.alp(-136056905);
			// 
			// ucColorContrasting
			// 
			this.ucColorContrasting.ActiveIndex = -1;
			this.ucColorContrasting.AllowDrop = true;
			this.ucColorContrasting.CellHeight = 32;
			this.ucColorContrasting.CellWidth = 32;
			this.ucColorContrasting.Colors = null;
			this.ucColorContrasting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucColorContrasting.ItemPadding = 10;
			this.ucColorContrasting.Location = new System.Drawing.Point(0, 0);
			this.ucColorContrasting.Name = StringTable.alp(-136056902);
			this.ucColorContrasting.Size = new System.Drawing.Size(413, 660);
			this.ucColorContrasting.TabIndex = 0;
			this.ucColorContrasting.Text = StringTable.alp(-136056868);
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(825, 670);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = StringTable.alp(-136126155);
			this.toolStripContainer1.Size = new System.Drawing.Size(825, 712);
			this.toolStripContainer1.TabIndex = 7;
			this.toolStripContainer1.Text = StringTable.alp(-136147193);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.mainMenu);
			// 
			// mainMenu
			// 
			this.mainMenu.Dock = System.Windows.Forms.DockStyle.None;
			this.mainMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem1,
				this.miPalette});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = StringTable.alp(-136056856);
			this.mainMenu.Size = new System.Drawing.Size(825, 42);
			this.mainMenu.TabIndex = 0;
			this.mainMenu.Text = StringTable.alp(-136130038);
			// 
			// menuItem1
			// 
			this.menuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miLoadPalette,
				this.miSavePalette,
				this.miNewTab,
				this.miEditTab,
				this.miProperties,
				this.miRemoveTab});
			this.menuItem1.Name = StringTable.alp(-136130011);
			this.menuItem1.Size = new System.Drawing.Size(64, 38);
			this.menuItem1.Text = StringTable.alp(-136129991);
			// 
			// miLoadPalette
			// 
			this.miLoadPalette.Image = ImageResources.GetBitmap129();
			this.miLoadPalette.Name = StringTable.alp(-136065874);
			this.miLoadPalette.Size = new System.Drawing.Size(268, 38);
			this.miLoadPalette.Text = StringTable.alp(-136125330);
			this.miLoadPalette.Click += new System.EventHandler(this.miLoadPallete_Click);
			// 
			// miSavePalette
			// 
			this.miSavePalette.Image = ImageResources.GetBitmap157();
			this.miSavePalette.Name = StringTable.alp(-136066273);
			this.miSavePalette.Size = new System.Drawing.Size(268, 38);
			this.miSavePalette.Text = StringTable.alp(-136172963);
			this.miSavePalette.Click += new System.EventHandler(this.miSavePallete_Click);
			// 
			// miNewTab
			// 
			this.miNewTab.Image = ImageResources.GetBitmap120();
			this.miNewTab.Name = StringTable.alp(-136056839);
			this.miNewTab.Size = new System.Drawing.Size(268, 38);
			this.miNewTab.Text = StringTable.alp(-136143621);
			this.miNewTab.Click += new System.EventHandler(this.miNewTab_Click);
			// 
			// miEditTab
			// 
			this.miEditTab.Image = ImageResources.GetBitmap074();
			this.miEditTab.Name = StringTable.alp(-136057326);
			this.miEditTab.Size = new System.Drawing.Size(268, 38);
			this.miEditTab.Text = StringTable.alp(-136057296);
			this.miEditTab.Click += new System.EventHandler(this.btEditTab_Click);
			// 
			// miProperties
			// 
			this.miProperties.Image = ImageResources.GetBitmap149();
			this.miProperties.Name = StringTable.alp(-136057273);
			this.miProperties.Size = new System.Drawing.Size(268, 38);
			this.miProperties.Text = StringTable.alp(-136060508);
			this.miProperties.ToolTipText = StringTable.alp(-136057251);
			this.miProperties.Click += new System.EventHandler(this.miProperties_Click);
			// 
			// miRemoveTab
			// 
			this.miRemoveTab.Image = ImageResources.GetBitmap045();
			this.miRemoveTab.Name = StringTable.alp(-136129795);
			this.miRemoveTab.Size = new System.Drawing.Size(268, 38);
			this.miRemoveTab.Text = StringTable.alp(-136130288);
			this.miRemoveTab.Click += new System.EventHandler(this.miRemoveTab_Click);
			// 
			// miPalette
			// 
			this.miPalette.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miAdd,
				this.miRemove,
				this.miCopy,
				this.miPaste});
			this.miPalette.Name = StringTable.alp(-136066534);
			this.miPalette.Size = new System.Drawing.Size(67, 38);
			this.miPalette.Text = StringTable.alp(-136140395);
			// 
			// miAdd
			// 
			this.miAdd.Image = ImageResources.GetBitmap105();
			this.miAdd.Name = StringTable.alp(-136057201);
			this.miAdd.Size = new System.Drawing.Size(330, 38);
			this.miAdd.Text = StringTable.alp(-136057173);
			this.miAdd.Click += new System.EventHandler(this.miAdd_Click);
			// 
			// miRemove
			// 
			this.miRemove.Image = ImageResources.GetBitmap036();
			this.miRemove.Name = StringTable.alp(-136057145);
			this.miRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.miRemove.Size = new System.Drawing.Size(330, 38);
			this.miRemove.Text = StringTable.alp(-136057117);
			this.miRemove.Click += new System.EventHandler(this.miRemove_Click);
			// 
			// miCopy
			// 
			this.miCopy.Image = ImageResources.GetBitmap053();
			this.miCopy.Name = StringTable.alp(-136057089);
			this.miCopy.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
			this.miCopy.Size = new System.Drawing.Size(330, 38);
			this.miCopy.Text = StringTable.alp(-136057575);
			this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
			// 
			// miPaste
			// 
			this.miPaste.Image = ImageResources.GetBitmap136();
			this.miPaste.Name = StringTable.alp(-136057557);
			this.miPaste.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
			this.miPaste.Size = new System.Drawing.Size(330, 38);
			this.miPaste.Text = StringTable.alp(-136057516);
			this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
			// 
			// frmColours
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(825, 712);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = (System.Drawing.Icon)resources.GetObject(StringTable.alp(-136130261));
			this.MainMenuStrip = this.mainMenu;
			this.Name = StringTable.alp(-136057503);
			this.ShowInTaskbar = false;
			this.Text = StringTable.alp(-136057488);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmColours_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLightness.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLightness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDropper)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.xtraTabPage1.ResumeLayout(false);
			this.xtraTabPage2.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
