// The SVUColor popup editor's own pieces that the first commit names and holds nowhere: the display-text kind,
// the enter-colour event, the popup owner contract, the colour cell grid (page 0 of the popup) and the
// colour list's view info (web and system colour lists). Written from their callers (PopupSVUColorBuilder,
// PopupSVUColorEditForm, SVUColorListBox, SVUColorCellsControlViewInfo/Painter, PainterSVUColorListBox).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.Controls
{
    /// <summary>How the editor shows the chosen colour as text: Numeric shows its ARGB value.</summary>
    public enum SVUColorText { Native, Numeric }

    public class EnterSVUColorEventArgs : EventArgs
    {
        public EnterSVUColorEventArgs(SVUColor color) { Color = color; }
        public SVUColor Color { get; private set; }
    }

    public delegate void EnterSVUColorEventHandler(object sender, EnterSVUColorEventArgs e);

    /// <summary>What the popup builder asks of the window that hosts it.</summary>
    public interface IPopupSVUColorEdit
    {
        bool IsPopupOpen { get; }
        void ClosePopup();
        SVUColor Color { get; }
        object EditValue { get; }
        void OnColorChanged();
        SVUColorEditTabControlBase CreateTabControl();
        SVUColorListBox CreateColorListBox();
        UserLookAndFeel LookAndFeel { get; }
        RepositoryItemSVUColorEdit Properties { get; }
    }

    /// <summary>
    /// Grid of colour cells, 8 by 8: the 48 fixed colours, then the 16 custom colours of the properties.
    /// A left click or Enter picks the selected cell's colour; a right click on a custom cell edits it in
    /// the colour dialog when the properties allow it.
    /// </summary>
    public class SVUColorCellsControl : BaseControl
    {
        const int Columns = 8, Rows = 8;
        readonly SVUColorCellsControlViewInfo viewInfo;
        readonly SVUColorCellsControlPainter painter = new SVUColorCellsControlPainter(Columns * Rows);
        readonly PopupBaseForm shadowForm;

        public SVUColorCellsControl(PopupBaseForm shadowForm)
        {
            this.shadowForm = shadowForm;
            viewInfo = new SVUColorCellsControlViewInfo(this, Columns, Rows);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        public RepositoryItemSVUColorEdit Properties { get; set; }
        public event EnterSVUColorEventHandler EnterColor;
        public object ViewInfoPublic { get { return viewInfo; } }
        /// <summary>True while the colour dialog of a custom cell is open.</summary>
        public bool LockFocus { get; private set; }
        public int SelectedCellIndex { get { return viewInfo.SelectedCellIndex; } set { viewInfo.SelectedCellIndex = value; Invalidate(); } }
        public Size GetBestSize() { return viewInfo.GetBestSize(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            viewInfo.Bounds = viewInfo.ClientRect = ClientRectangle;
            using (var cache = new GraphicsCache(e.Graphics))
                painter.Draw(new ControlGraphicsInfoArgs(viewInfo, cache, ClientRectangle));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int index = viewInfo.GetCellIndex(e.Location);
            if (index < 0) return;
            SelectedCellIndex = index;
            if (e.Button == MouseButtons.Right && index >= SVUColorCellsControlViewInfo.CellColors.Length)
                EditCustomColor(index - SVUColorCellsControlViewInfo.CellColors.Length);
            else if (e.Button == MouseButtons.Left)
                RaiseEnterColor(viewInfo.GetCellColor(index));
        }

        void EditCustomColor(int slot)
        {
            if (Properties == null || !Properties.ShowColorDialog) return;
            LockFocus = true;
            try
            {
                using (var dlg = new ColorDialog { Color = Color.FromArgb(viewInfo.GetCellColor(slot + SVUColorCellsControlViewInfo.CellColors.Length).ToArgb()) })
                {
                    if (dlg.ShowDialog(shadowForm) != DialogResult.OK) return;
                    var colors = (SVUColor[])Properties.CustomColors.Clone();
                    colors[slot] = SVUColor.FromArgb(dlg.Color.ToArgb());
                    Properties.CustomColors = colors;
                    Invalidate();
                    RaiseEnterColor(colors[slot]);
                }
            }
            finally { LockFocus = false; }
        }

        /// <summary>Arrows move the selection within the grid; Enter picks the selected colour.</summary>
        public virtual void ProcessKeyDown(KeyEventArgs e)
        {
            int i = SelectedCellIndex, count = Columns * Rows;
            switch (e.KeyCode)
            {
                case Keys.Left: i--; break;
                case Keys.Right: i++; break;
                case Keys.Up: i -= Columns; break;
                case Keys.Down: i += Columns; break;
                case Keys.Enter: RaiseEnterColor(viewInfo.GetCellColor(i)); e.Handled = true; return;
                default: return;
            }
            if (i >= 0 && i < count) SelectedCellIndex = i;
            e.Handled = true;
        }

        protected virtual void RaiseEnterColor(SVUColor color)
        {
            EnterColor?.Invoke(this, new EnterSVUColorEventArgs(color));
        }
    }

    /// <summary>
    /// View info of the web and system colour lists: the colours they offer and the swatch beside each item's text.
    /// </summary>
    public class SVUColorListBoxViewInfo : BaseListBoxViewInfo
    {
        const int SwatchWidth = 22;
        public SVUColorListBoxViewInfo(SVUColorListBox owner) : base(owner) { }

        static object[] ColorsOf(Func<KnownColor, bool> which)
        {
            return Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>().Where(which)
                .Select(k => (object)SVUColor.FromArgb(Color.FromKnownColor(k).ToArgb())).ToArray();
        }

        /// <summary>The named (web) colours, transparent aside.</summary>
        public static readonly object[] WebColors = ColorsOf(k => !Color.FromKnownColor(k).IsSystemColor && k != KnownColor.Transparent);
        /// <summary>The current values of the system colours.</summary>
        public static readonly object[] SystemColors = ColorsOf(k => Color.FromKnownColor(k).IsSystemColor);

        SVUColorListBox Box { get { return Owner as SVUColorListBox; } }
        public int FocusedItemIndex { get { return Box == null ? -1 : Box.SelectedIndex; } }
        public Color GetSystemColor(Color c) { return c; }

        /// <summary>The item at the index with the swatch at its left, or null for no item.</summary>
        public ItemInfo GetItemByIndex(int index)
        {
            if (Box == null || index < 0 || index >= Box.ItemCount) return null;
            Rectangle r = Box.GetItemRectangle(index);
            object item = Box.GetItem(index);
            SVUColor color = item is SVUColor ? (SVUColor)item : item is Color ? SVUColor.FromArgb(((Color)item).ToArgb()) : SVUColor.Empty;
            return new ColorItemInfo { Bounds = r, Index = index, Item = item, Color = color, Text = Box.GetColorName(color),
                ColorRect = new Rectangle(r.X + 2, r.Y + 2, SwatchWidth, Math.Max(0, r.Height - 4)) };
        }

        /// <summary>The list height closest to the wanted height that shows whole items.</summary>
        public int GetNearestBestClientHeight(int height)
        {
            int itemHeight = Box == null || Box.ItemHeight <= 0 ? 13 : Box.ItemHeight;
            return Math.Max(1, (int)Math.Round((double)height / itemHeight)) * itemHeight;
        }

        public class ColorItemInfo : ItemInfo
        {
            public SVUColor Color { get; set; }
            public Rectangle ColorRect { get; set; }
        }
    }
}
