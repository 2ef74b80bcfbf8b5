/*
 * Provides the pieces behind a color drop-down editor: a tab control for the popup, layout for the
 * editor's color swatch and text, and a list box for picking a color. The view info reads the
 * repository item's ColorAlignment to split the editor's text area into a fixed-width swatch
 * rectangle and a text rectangle, then narrows the text input area to the text part. The list box
 * raises EnterColor when Return is pressed or a left click is released over the focused item. It
 * suppresses selection-changed notifications while SetSelectedIndex changes the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Paint;

namespace BrireLix.Spatial.Controls {
    #region SVUColorEditTabControlBase
    [ToolboxItem(false)]
    public class SVUColorEditTabControlBase : XtraTabControl {
        /// <summary>
        /// Starts with three pages whose captions are empty, so SelectPageByCaption cannot match
        /// any page until their Text is assigned.
        /// </summary>
        public SVUColorEditTabControlBase() : base() {
            TabStop = false;
			AppearancePage.Header.TextOptions.HAlignment = HorzAlignment.Center;
			TabPages.AddRange(new XtraTabPage[] { new XtraTabPage(), new XtraTabPage(), new XtraTabPage() });
		}
		/// <summary>
		/// Adds Control to the incoming key data, so a plain Tab is handled by the control's own
		/// key processing as Ctrl+Tab; Shift is kept, so Shift+Tab becomes Ctrl+Shift+Tab.
		/// </summary>
		protected internal virtual void ProcessTabKey(KeyEventArgs tabArgs) {
			OnKeyDown(new KeyEventArgs(tabArgs.KeyData | Keys.Control));
		}
		/// <summary>
		/// Linear search where the first page with an equal caption wins; if no page matches, the
		/// current selection is left unchanged.
		/// </summary>
		protected internal virtual void SelectPageByCaption(string caption) {
			for(int i = 0; i < TabPages.Count; i++) {
				if(TabPages[i].Text == caption) {
					SelectedTabPage = TabPages[i];
					return;
				}
			}
		}
		/// <summary>
		/// Shows the header only when more than one page is visible, so a single page appears
		/// without tabs.
		/// </summary>
		protected internal virtual void InitShowTabHeader() {
			if(ViewInfo.VisiblePagesCount > 1) ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
			else ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
		}
		protected override bool AllowTabFocus { get { return false; } }
	}
    #endregion

    #region ColorEditViewInfo
    public class SVUColorEditViewInfo : DevExpress.XtraEditors.ViewInfo.PopupBaseEditViewInfo
    {
        /// <summary>
        /// Color converted from EditValue in OnEditValueChanged and cached here for painting.
        /// </summary>
        protected SVUColor fColor;
        protected Rectangle fColorBoxRect, fColorTextRect; 
        protected const int ColorIndent = 2;
        protected const int ColorBoxWidth = 22;

        public SVUColorEditViewInfo(RepositoryItem item) 
            : base(item)
        {
        }

        /// <summary>
        /// Copies the cached color and both rectangles so a copied view info paints the same
        /// without recalculating; a source of another type contributes only its base state.
        /// </summary>
        protected override void Assign(DevExpress.XtraEditors.ViewInfo.BaseControlViewInfo info)
        {
            base.Assign(info);
            SVUColorEditViewInfo src = info as SVUColorEditViewInfo;
            if (src == null) return;
            this.fColor = src.fColor;
            this.fColorBoxRect = src.fColorBoxRect;
            this.fColorTextRect = src.fColorTextRect;
        }
        public virtual SVUColor Color { get { return fColor; } }
        public override void Reset()
        {
            fColor = SVUColor.Empty;
            base.Reset();
        }
        /// <summary>
        /// Order matters: the base call computes MaskBoxRect, the swatch is placed inside it, the
        /// text rectangle is placed beside the swatch, and the text input area is then narrowed so
        /// it does not overlap the swatch.
        /// </summary>
        protected override void CalcContentRect(Rectangle bounds)
        {
            base.CalcContentRect(bounds);
            CalcColorBoxRect();
            CalcColorTextRect();
            fMaskBoxRect = ColorTextRect;
        }
        protected override bool IsTextToolTipPoint(Point point)
        {
            if (!ContentRect.Contains(point)) return false;
            return !MaskBoxRect.IsEmpty;
        }
        /// <summary>
        /// Default means no swatch, so the rectangle keeps its prior value. Example with
        /// MaskBoxRect X=10, Width=100, Height=20: inflating by 2 gives X=12 and Height=16, and
        /// Width is then forced to 22. Near keeps X=12, Far gives 110-2-22=86, and Center gives
        /// 10+(100-22)/2=49.
        /// </summary>
        protected virtual void CalcColorBoxRect()
        {
            if (Item.ColorAlignment == HorzAlignment.Default) return;
            fColorBoxRect = Rectangle.Inflate(MaskBoxRect, -ColorIndent, -ColorIndent);
            fColorBoxRect.Width = ColorBoxWidth;
            if (Item.ColorAlignment == HorzAlignment.Far)
                fColorBoxRect.X = MaskBoxRect.Right - ColorIndent - fColorBoxRect.Width;
            if (Item.ColorAlignment == HorzAlignment.Center)
                fColorBoxRect.X = MaskBoxRect.Left + (MaskBoxRect.Width - fColorBoxRect.Width) / 2;
        }
        /// <summary>
        /// Continuing the example: Near gives text X=12+22+4=38 and Width=100-22-6=72; Far gives
        /// X=10 and Width=72. Center matches no branch, so the rectangle keeps its prior value,
        /// which Clear sets to Empty.
        /// </summary>
        protected virtual void CalcColorTextRect()
        {
            if (Item.ColorAlignment == HorzAlignment.Default)
                fColorTextRect = MaskBoxRect;
            if (Item.ColorAlignment == HorzAlignment.Near)
                fColorTextRect = new Rectangle(ColorBoxRect.Right + ColorIndent * 2, MaskBoxRect.Top,
                    MaskBoxRect.Width - ColorBoxRect.Width - ColorIndent * 3, MaskBoxRect.Height);
            if (Item.ColorAlignment == HorzAlignment.Far)
                fColorTextRect = new Rectangle(MaskBoxRect.Left, MaskBoxRect.Top, MaskBoxRect.Width - ColorBoxRect.Width - ColorIndent * 3, MaskBoxRect.Height);
            // A text area with zero or negative width collapses to Empty, which IsTextToolTipPoint
            // then treats as having no text.
            if (ColorTextRect.Width <= 0)
                fColorTextRect = Rectangle.Empty;
        }

        public override void Clear()
        {
            fColorBoxRect = fColorTextRect = Rectangle.Empty;
            base.Clear();
        }
        /// <summary>
        /// Only non-empty rectangles are shifted, so Empty stays Empty and the IsEmpty checks keep
        /// working.
        /// </summary>
        public override void Offset(int x, int y)
        {
            base.Offset(x, y);
            if (!ColorBoxRect.IsEmpty) fColorBoxRect.Offset(x, y);
            if (!ColorTextRect.IsEmpty) fColorTextRect.Offset(x, y);
        }
        public Rectangle ColorBoxRect { get { return fColorBoxRect; } }
        public Rectangle ColorTextRect { get { return fColorTextRect; } }
        public RepositoryItemSVUColorEdit Item { get { return base.Item as RepositoryItemSVUColorEdit; } }

        /// <summary>
        /// The display text is built from the converted color through Item.GetDisplayText, not
        /// directly from the raw EditValue.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            this.RefreshDisplayText = false;
            fColor = Item.ConvertToColor(EditValue);
            fDisplayText = Item.GetDisplayText(this.Format, Color);
        }

        internal bool IsColorCentered()
        {
            return Item.ColorAlignment == HorzAlignment.Center;
        }
    }
    #endregion

    #region ColorListBox
    [ToolboxItem(false)]
    public class SVUColorListBox : ListBoxControl
    {
        EnterSVUColorEventHandler onEnterColor;
        /// <summary>
        /// Nesting depth of SetSelectedIndex calls; while it is nonzero, selection-changed
        /// notifications are not raised.
        /// </summary>
        int internalChangingCounter;

        public SVUColorListBox()
            : base()
        {
            SetStyle(ControlStyles.UserMouse, false);
        }

        /// <summary>
        /// SelectedItem may hold an SVUColor or a System.Drawing.Color; a Color is converted
        /// through its ARGB integer, and null or any other type yields SVUColor.Empty.
        /// </summary>
        SVUColor GetColor()
        {
            object obj = SelectedItem;
            if (obj == null || (!(obj is Color) && !(obj is SVUColor))) return SVUColor.Empty;
            if (obj is SVUColor)
                return (SVUColor)obj;
            return SVUColor.FromArgb(((Color)obj).ToArgb());
        }
        public event EnterSVUColorEventHandler EnterColor
        {
            add { onEnterColor = (EnterSVUColorEventHandler)Delegate.Combine(onEnterColor, value); }
            remove { onEnterColor = (EnterSVUColorEventHandler)Delegate.Remove(onEnterColor, value); }
        }
        protected override DevExpress.XtraEditors.Drawing.BaseControlPainter CreatePainter()
        {
            return new PainterSVUColorListBox();
        }

        protected override DevExpress.XtraEditors.ViewInfo.BaseStyleControlViewInfo CreateViewInfo()
        {
            return new SVUColorListBoxViewInfo(this);
        }

        public virtual void ProcessKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Return commits the current selection after the base handling has run; Handled marks the
        /// key as consumed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                RaiseEnterColor(GetColor());
            }
        }
        
        /// <summary>
        /// Capture is read before the base call, because the base handling may release it. Only a
        /// left release that began with a press in this list and lands inside the focused item's
        /// bounds commits a color.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
			bool capture = Capture;
			base.OnMouseUp(e);
			if((e.Button & MouseButtons.Left) != 0 && capture) {
				DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo.ItemInfo item = 
					ViewInfo.GetItemByIndex(ViewInfo.FocusedItemIndex);
				if (item != null)
				if(item.Bounds.Contains(new Point(e.X, e.Y)))
					RaiseEnterColor(GetColor());
			}
		}

        /// <summary>
        /// The try/finally restores the counter even if the SelectedIndex setter throws, so later
        /// user selections still raise notifications.
        /// </summary>
        public virtual void SetSelectedIndex(int index)
        {
            internalChangingCounter++;
            try
            {
                SelectedIndex = index;
            }
            finally
            {
                internalChangingCounter--;
            }
        }

        protected override void RaiseSelectedIndexChanged()
        {
            if (internalChangingCounter != 0) return;
            base.RaiseSelectedIndexChanged();
        }
        protected virtual void RaiseEnterColor(SVUColor clr)
        {
            if (onEnterColor != null) onEnterColor(this, new EnterSVUColorEventArgs(clr));
        }

        protected override bool CanFocusListBox { get { return false; } }
        
        public SVUColorListBoxViewInfo ViewInfo { get { return base.ViewInfo as SVUColorListBoxViewInfo; } }

        public virtual string GetColorName(SVUColor color)
        {
            return color.Name;
        }
    }
    #endregion
}
