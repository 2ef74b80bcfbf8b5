/*
 * Builds the popup's three colour pages and tracks the colour the user picks. The constructor asks
 * the owner for the tab control and the list boxes. It puts the cell grid on page 0 and the web
 * and system colour lists on pages 1 and 2, and hides the pages the properties turn off.
 * OnShowPopup runs before the popup appears: it selects the editor's current colour and resets the
 * result. After that, a list selection updates the result in place, while entering a colour on any
 * page stores it and closes the popup; both paths notify the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;

namespace BrireLix.Spatial.Controls {
    public class PopupSVUColorBuilder {
        private SVUColorEditTabControlBase tabControl;
        /// <summary>
        /// Holds a boxed SVUColor, or whatever the editor's EditValue was when the popup opened;
        /// the popup form hands it out as ResultValue.
        /// </summary>
        private object resultColor;
        private IPopupSVUColorEdit owner;
        /// <summary>
        /// Overwritten by each call to SetTabPageProperties, so after construction it refers to the
        /// system colours list box.
        /// </summary>
        private BaseControl control;
        public PopupSVUColorBuilder(IPopupSVUColorEdit owner) {
            this.owner = owner;
            this.resultColor = SVUColor.Empty;
            this.tabControl = CreateTabControl();
            // Page 0 must be built first because the list pages take their size from CellsControl.
            // The owner is passed as the shadow form, or null when it is not a PopupBaseForm.
            for(int i = 0; i < TabControl.TabPages.Count; i++) {
                SetTabPageProperties(i, owner as PopupBaseForm);
            }
            // Runs after every page's visibility is set, so the header check counts the final
            // visible pages.
            tabControl.InitShowTabHeader();
        }
        protected virtual IPopupSVUColorEdit Owner { get { return owner; } }
        public SVUColorEditTabControlBase TabControl { get { return tabControl; } }
        public virtual Control EmbeddedControl { get { return TabControl; } }
        /// <summary>
        /// Assumes the grid is the first control on page 0.
        /// </summary>
        public SVUColorCellsControl CellsControl { get { return TabControl.TabPages[0].Controls[0] as SVUColorCellsControl; } }
        public object ResultValue { get { return resultColor; } }
        public RepositoryItemSVUColorEdit Properties { get { return Owner.Properties as RepositoryItemSVUColorEdit; } }
        protected virtual void SetTabPageProperties(int pageIndex, PopupBaseForm shadowForm) {
            XtraTabPage page = TabControl.TabPages[pageIndex];
            SVUColorListBox box = null;
            switch(pageIndex) {
                case (0):
                    page.Text = Localizer.Active.GetLocalizedString(StringId.ColorTabCustom);
                    control = new SVUColorCellsControl(shadowForm);
                    (control as SVUColorCellsControl).Properties = Owner.Properties;
                    (control as SVUColorCellsControl).EnterColor += new EnterSVUColorEventHandler(OnEnterColor);
                    control.Size = (control as SVUColorCellsControl).GetBestSize();
                    page.PageVisible = Properties.ShowCustomColors;
                    break;
                case (1):
                    page.Text = Localizer.Active.GetLocalizedString(StringId.ColorTabWeb);
                    box = CreateColorListBox();
                    box.HighlightedItemStyle = Properties.HighlightedItemStyle;
                    box.Items.AddRange(SVUColorListBoxViewInfo.WebColors);
                    box.EnterColor += new EnterSVUColorEventHandler(OnEnterColor);
                    box.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
                    box.Size = GetBestListBoxSize(box);
                    control = box;
                    page.PageVisible = Properties.ShowWebColors;
                    break;
                case (2):
                    page.Text = Localizer.Active.GetLocalizedString(StringId.ColorTabSystem);
                    box = CreateColorListBox();
                    box.HighlightedItemStyle = Properties.HighlightedItemStyle;
                    box.Items.AddRange(SVUColorListBoxViewInfo.SystemColors);
                    box.EnterColor += new EnterSVUColorEventHandler(OnEnterColor);
                    box.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
                    box.Size = GetBestListBoxSize(box);
                    control = box;
                    page.PageVisible = Properties.ShowSystemColors;
                    break;
                default: 
                    break;
            }
            // Applies to whichever control this call built; each page holds exactly one control,
            // and the lookups through Controls[0] depend on that.
            control.Dock = DockStyle.Fill;
            control.BorderStyle = BorderStyles.NoBorder;
            if(Owner.LookAndFeel != null)
                control.LookAndFeel.Assign(Owner.LookAndFeel);
            page.Controls.Add(control);
        }
        protected virtual SVUColorEditTabControlBase CreateTabControl() {
            return Owner.CreateTabControl();
        }
        protected virtual SVUColorListBox CreateColorListBox() {
            return Owner.CreateColorListBox();
        }
        protected virtual void OnSelectedIndexChanged(object sender, EventArgs e) {
            SVUColorListBox box = sender as SVUColorListBox;
            // An item may be an SVUColor or a Color, and a Color is converted through its ARGB
            // value. Any other item leaves the result unchanged but still notifies the owner.
            object item = box == null ? null : box.SelectedItem;
            if(item != null) {
                if(item is SVUColor)
                    resultColor = (SVUColor)item;
                else
                    if(item is Color)
                    resultColor = SVUColor.FromArgb(((Color)item).ToArgb());
                OnColorChanged();
            }
        }
        protected virtual void OnEnterColor(object sender, EnterSVUColorEventArgs e) {
            // Ignored while the popup is closed. The result is stored before ClosePopup so it is
            // already in ResultValue while the popup closes.
            if(!Owner.IsPopupOpen) return;
            resultColor = e.Color;
            Owner.ClosePopup();
            OnColorChanged();
        }
        /// <summary>
        /// Searches system colours, then web colours, then the custom grid, and selects the first
        /// match. For example, a colour equal to fixed cell 4 sets SelectedCellIndex 4, and one
        /// equal to custom colour 2 sets 50. When nothing matches, the grid selects index 48, the
        /// first custom slot, and page 0 becomes the selected page.
        /// </summary>
        protected virtual bool FindEditColor(SVUColor clr) {
            if(Properties.ShowSystemColors) {
                for(int i = 0; i < SVUColorListBoxViewInfo.SystemColors.Length; i++) {
                    if(SVUColorListBoxViewInfo.SystemColors[i].Equals(clr)) {
                        tabControl.SelectPageByCaption(Localizer.Active.GetLocalizedString(StringId.ColorTabSystem));
                        (TabControl.SelectedTabPage.Controls[0] as SVUColorListBox).SetSelectedIndex(i);
                        return true;
                    }
                }
            }
            if(Properties.ShowWebColors) {
                for(int i = 0; i < SVUColorListBoxViewInfo.WebColors.Length; i++) {
                    if(SVUColorListBoxViewInfo.WebColors[i].Equals(clr)) {
                        tabControl.SelectPageByCaption(Localizer.Active.GetLocalizedString(StringId.ColorTabWeb));
                        (TabControl.SelectedTabPage.Controls[0] as SVUColorListBox).SetSelectedIndex(i);
                        return true;
                    }
                }
            }
            if(Properties.ShowCustomColors) {
                tabControl.SelectPageByCaption(Localizer.Active.GetLocalizedString(StringId.ColorTabCustom));
                SVUColorCellsControl cont = TabControl.SelectedTabPage.Controls[0] as SVUColorCellsControl;
                for(int i = 0; i < SVUColorCellsControlViewInfo.CellColors.Length; i++) {
                    if(SVUColorCellsControlViewInfo.CellColors[i] == clr) {
                        cont.SelectedCellIndex = i;
                        return true;
                    }
                }
                SVUColorCellsControlViewInfo vi = cont.ViewInfoPublic as SVUColorCellsControlViewInfo;
                for(int i = 0; i < vi.CustomColors.Length; i++) {
                    if(vi.CustomColors[i] == clr) {
                        // Custom colours follow the 48 fixed cells in the grid's numbering.
                        cont.SelectedCellIndex = i + SVUColorCellsControlViewInfo.CellColors.Length;
                        return true;
                    }
                }
                cont.SelectedCellIndex = SVUColorCellsControlViewInfo.CellColors.Length;
            }
            TabControl.SelectedTabPageIndex = 0;
            return false;
        }
        protected virtual Size GetBestListBoxSize(SVUColorListBox colorBox) {
            // The width matches the grid; the height is the list box's nearest best client height
            // to the grid's height.
            Size size = CellsControl.GetBestSize();
            return new Size(size.Width, colorBox.ViewInfo.GetNearestBestClientHeight(size.Height));
        }
        #region Form methods 
        public virtual void ProcessKeyDown(KeyEventArgs e) {
            if(e.Handled) return;
            // Tab switches pages instead of reaching the page's own control.
            if(e.KeyCode == Keys.Tab) {
                tabControl.ProcessTabKey(e); e.Handled = true; return;
            }
            // The custom page is recognised by its localized caption; every other page is taken to
            // hold a list box.
            if(TabControl.SelectedTabPage.Text == Localizer.Active.GetLocalizedString(StringId.ColorTabCustom)) {
                (TabControl.SelectedTabPage.Controls[0] as SVUColorCellsControl).ProcessKeyDown(e);
                return;
            }
            (TabControl.SelectedTabPage.Controls[0] as SVUColorListBox).ProcessKeyDown(e); 
        }
        public virtual void RefreshLookAndFeel() {
            // Reapplies the owner's look and feel to the control held in the control field.
            if(Owner.LookAndFeel != null)
                control.LookAndFeel.Assign(Owner.LookAndFeel);	
        }
        public void OnShowPopup() {
            // The search's return value is ignored. resultColor is set afterwards, so the popup
            // starts with the editor's current value whatever the selection steps stored.
            FindEditColor(Owner.Color);
            resultColor = Owner.EditValue;
        }
        public virtual Size CalcContentSize() {
            Size size = CellsControl.GetBestSize();
            // Uses page 1's list box to set the height, then lets the tab control turn the page
            // client size into its own size.
            size.Height = (TabControl.TabPages[1].Controls[0] as SVUColorListBox).ViewInfo.GetNearestBestClientHeight(size.Height);
            return TabControl.CalcSizeByPageClient(size);
        }
        protected virtual void OnColorChanged() {
            Owner.OnColorChanged();
        }
        #endregion
    }
}
