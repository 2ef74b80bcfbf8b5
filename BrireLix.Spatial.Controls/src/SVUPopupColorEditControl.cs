/*
 * Provides a drop-down colour picker with three tab pages: a cell grid of fixed and custom colours
 * at index 0, a web colour list at index 1 and a system colour list at index 2.
 * PopupSVUColorBuilder asks its IPopupSVUColorEdit owner for the tab control and list boxes, fills
 * the pages and keeps the picked colour in ResultValue. PopupSVUColorEditForm is that owner: it
 * hosts the builder's tab control and forwards showing, sizing and key handling to the builder.
 * Before the form opens, the builder selects the page and item that match the editor's colour and
 * then resets the result to the editor's value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ColorMine.ColorSpaces;
using DevExpress.Accessibility;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Builds and drives the tab control for a colour popup, with page creation, control creation
    /// and closing all routed through the owner.
    /// </summary>
    public class PopupSVUColorBuilder
    {
        private SVUColorEditTabControlBase tabControl;
        /// <summary>
        /// Holds an SVUColor or the editor's EditValue. It starts as SVUColor.Empty.
        /// </summary>
        private object resultValue;
        private IPopupSVUColorEdit owner;
        /// <summary>
        /// Holds the control created for the most recent page, so after construction it is the
        /// control of the last page that was filled.
        /// </summary>
        private BaseControl emb_ctrl;
        
        public PopupSVUColorBuilder(IPopupSVUColorEdit owner)
        {
            this.owner = owner;
            // The owner must already give Properties and LookAndFeel here, because page setup
            // reads both.
            this.resultValue = SVUColor.Empty;
            tabControl = CreateTabControl();
            // Pages are filled from index 0 upward, and the order is needed: list box sizing reads
            // CellsControl, which only exists once page 0 holds its control. If the owner is not a
            // PopupBaseForm, the cells control gets a null shadow form.
            for (int i = 0; i < TabControl.TabPages.Count; i++) SetTabPageProperties(i, owner as PopupBaseForm);
            // Runs after every page's PageVisible is set, so the header reflects which pages are
            // shown.
            tabControl.InitShowTabHeader();
        }

        protected virtual IPopupSVUColorEdit Owner { get { return this.owner; } }
        public SVUColorEditTabControlBase TabControl { get { return tabControl; } }
        public virtual Control EmbeddedControl { get { return TabControl; } }
        /// <summary>
        /// Expects the first control of page 0 to be the cells control. The cast throws if it is
        /// not.
        /// </summary>
        public SVUColorCellsControl CellsControl { get { return (SVUColorCellsControl)TabControl.TabPages[0].Controls[0]; } }
        public object ResultValue { get { return this.resultValue; } }
        public RepositoryItemSVUColorEdit Properties { get { return Owner.Properties; } }
        /// <summary>
        /// Index 0 gets the custom cells, 1 the web list and 2 the system list. Each page is shown
        /// only when its Show flag in Properties is true.
        /// </summary>
        protected virtual void SetTabPageProperties(int pageIndex, PopupBaseForm shadowForm)
        {
            var page = TabControl.TabPages[pageIndex];
            SVUColorListBox ctrl = null;
            switch (pageIndex)
            {
                case 0:
                    page.Text = Localizer.Active.GetLocalizedString(StringId.ColorTabCustom);
                    emb_ctrl = new SVUColorCellsControl(shadowForm);
                    (emb_ctrl as SVUColorCellsControl).Properties = Owner.Properties;
                    (emb_ctrl as SVUColorCellsControl).EnterColor += new EnterSVUColorEventHandler(OnEnterColor);
                    // Any page set up later takes its size from this best size.
                    emb_ctrl.Size = ((SVUColorCellsControl)emb_ctrl).GetBestSize();
                    page.PageVisible = this.Properties.ShowCustomColors;
                    break;
                case 1:
                    page.Text = Localizer.Active.GetLocalizedString(StringId.ColorTabWeb);
                    ctrl = CreateColorListBox();
                    ctrl.HighlightedItemStyle = this.Properties.HighlightedItemStyle;
                    ctrl.Items.AddRange(SVUColorListBoxViewInfo.WebColors);
                    ctrl.EnterColor += new EnterSVUColorEventHandler(OnEnterColor);
                    ctrl.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
                    ctrl.Size = GetBestListBoxSize(ctrl);
                    emb_ctrl = ctrl;
                    page.PageVisible = this.Properties.ShowWebColors;
                    break;
                case 2:
                    page.Text = Localizer.Active.GetLocalizedString(StringId.ColorTabSystem);
                    ctrl = CreateColorListBox();
                    ctrl.HighlightedItemStyle = this.Properties.HighlightedItemStyle;
                    ctrl.Items.AddRange(SVUColorListBoxViewInfo.SystemColors);
                    ctrl.EnterColor += new EnterSVUColorEventHandler(OnEnterColor);
                    ctrl.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
                    ctrl.Size = GetBestListBoxSize(ctrl);
                    emb_ctrl = ctrl;
                    page.PageVisible = this.Properties.ShowSystemColors;
                    break;
            }
            // Applies to whichever control the switch created. An index with no case reuses the
            // previous control.
            emb_ctrl.Dock = DockStyle.Fill;
            emb_ctrl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            if (Owner.LookAndFeel != null) emb_ctrl.LookAndFeel.Assign(Owner.LookAndFeel);
            page.Controls.Add(emb_ctrl);
        }

        protected virtual SVUColorEditTabControlBase CreateTabControl() { return Owner.CreateTabControl(); }
        protected virtual SVUColorListBox CreateColorListBox() { return Owner.CreateColorListBox(); }
        /// <summary>
        /// A null selection is ignored. A Color item is turned into an SVUColor through its ARGB
        /// value. An item of any other type leaves the result unchanged but still raises the change
        /// notification.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SVUColorListBox ctrl = sender as SVUColorListBox;
            object obj = ctrl == null ? null : ctrl.SelectedItem;
            if (obj != null)
            {
                if (obj is SVUColor) this.resultValue = (SVUColor)obj;
                else if (obj is Color) this.resultValue = SVUColor.FromArgb(((Color)obj).ToArgb());
                OnColorChanged();
            }
        }

        /// <summary>
        /// Ignored when the popup is not open. The popup is closed before the owner is told of the
        /// new colour.
        /// </summary>
        protected virtual void OnEnterColor(object sender, EnterSVUColorEventArgs e)
        {
            if (!Owner.IsPopupOpen) return;
            this.resultValue = e.Color;
            Owner.ClosePopup();
            OnColorChanged();
        }

        /// <summary>
        /// Searches system colours, then web colours, then the cell grid, and the first match wins,
        /// so a colour in both lists selects the system page. Pages are found by their localized
        /// caption, and hidden pages are skipped.
        /// </summary>
        protected virtual bool FindEditColor(SVUColor clr)
        {
            if (this.Properties.ShowSystemColors)
            {
                for (int i = 0; i < SVUColorListBoxViewInfo.SystemColors.Length; i++)
                {
                    if (SVUColorListBoxViewInfo.SystemColors[i].Equals(clr))
                    {
                        tabControl.SelectPageByCaption(Localizer.Active.GetLocalizedString(StringId.ColorTabSystem));
                        ((TabControl.SelectedTabPage.Controls[0] as SVUColorListBox)).SetSelectedIndex(i);
                        return true;
                    }
                }
            }
            if (this.Properties.ShowWebColors)
            {
                for (int i = 0; i < SVUColorListBoxViewInfo.WebColors.Length; i++)
                {
                    if (SVUColorListBoxViewInfo.WebColors[i].Equals(clr))
                    {
                        tabControl.SelectPageByCaption(Localizer.Active.GetLocalizedString(StringId.ColorTabWeb));
                        ((TabControl.SelectedTabPage.Controls[0] as SVUColorListBox)).SetSelectedIndex(i);
                        return true;
                    }
                }
            }
            if (this.Properties.ShowCustomColors)
            {
                tabControl.SelectPageByCaption(Localizer.Active.GetLocalizedString(StringId.ColorTabCustom));
                int i, j;
                SVUColorCellsControl ctrl = TabControl.SelectedTabPage.Controls[0] as SVUColorCellsControl;
                // Fixed cells take indices 0 to n-1 and custom colours follow them. For example,
                // with 40 fixed cells, custom colour 2 becomes cell 42.
                for (i = 0; i < SVUColorCellsControlViewInfo.CellColors.Length; i++)
                {
                    if (SVUColorCellsControlViewInfo.CellColors[i] == clr)
                    {
                        ctrl.SelectedCellIndex = i;
                        return true;
                    }
                }
                SVUColorCellsControlViewInfo viewInfo = ctrl.ViewInfoPublic as SVUColorCellsControlViewInfo;
                for (j = 0; j < viewInfo.CustomColors.Length; j++)
                {
                    if (viewInfo.CustomColors[j] == clr)
                    {
                        ctrl.SelectedCellIndex = j + SVUColorCellsControlViewInfo.CellColors.Length;
                        return true;
                    }
                }
                // No match found, so the first custom slot is selected (index n).
                ctrl.SelectedCellIndex = SVUColorCellsControlViewInfo.CellColors.Length;
            }
            // Reached on every miss, even when the custom page is hidden, and it leaves the first
            // page selected.
            TabControl.SelectedTabPageIndex = 0;
            return false;
        }

        /// <summary>
        /// Keeps the cells control's width and lets the list's view info adjust its height.
        /// </summary>
        protected virtual Size GetBestListBoxSize(SVUColorListBox colorBox)
        {
            Size size = CellsControl.GetBestSize();
            return new Size(size.Width, colorBox.ViewInfo.GetNearestBestClientHeight(size.Height));
        }

        /// <summary>
        /// Does nothing once an earlier handler has marked the key handled. Tab switches pages and
        /// is consumed. Any other key goes to the cells control when the custom page is selected,
        /// and to the list box otherwise.
        /// </summary>
        public virtual void ProcessKeyDown(KeyEventArgs e)
        {
            if (e.Handled) return;
            if (e.KeyCode == Keys.Tab)
            {
                tabControl.ProcessTabKey(e);
                e.Handled = true;
                return;
            }
            if (TabControl.SelectedTabPage.Text == Localizer.Active.GetLocalizedString(StringId.ColorTabCustom))
            {
                ((SVUColorCellsControl)TabControl.SelectedTabPage.Controls[0]).ProcessKeyDown(e);
                return;
            }
            ((SVUColorListBox)TabControl.SelectedTabPage.Controls[0]).ProcessKeyDown(e);
        }

        public virtual void RefreshLookAndFeel()
        {
            if (Owner.LookAndFeel != null) emb_ctrl.LookAndFeel.Assign(Owner.LookAndFeel);
        }
        /// <summary>
        /// Selecting an item may raise SelectedIndexChanged and change the result, so the result is
        /// then set to the editor's own value. A popup closed without a pick therefore returns the
        /// unchanged value.
        /// </summary>
        public void OnShowPopup()
        {
            FindEditColor(Owner.Color);
            this.resultValue = Owner.EditValue;
        }
        /// <summary>
        /// Uses the web page's list box to adjust the cells height, then lets the tab control add
        /// its header and border.
        /// </summary>
        public virtual Size CalcContentSize()
        {
            Size size = CellsControl.GetBestSize();
            size.Height = (TabControl.TabPages[1].Controls[0] as SVUColorListBox).ViewInfo.GetNearestBestClientHeight(size.Height);
            return TabControl.CalcSizeByPageClient(size);
        }

        protected virtual void OnColorChanged()
        {
            Owner.OnColorChanged();
        }
    }

    /// <summary>
    /// Popup form that owns a PopupSVUColorBuilder and carries out the builder's requests by
    /// calling its owning SVUColorEdit.
    /// </summary>
    public class PopupSVUColorEditForm : PopupBaseForm, IPopupSVUColorEdit
    {
        private PopupSVUColorBuilder popupProvider;

        public PopupSVUColorEditForm(SVUColorEdit ownerEdit) : base(ownerEdit)
        {
            // The builder's constructor calls back into this form's CreateTabControl and
            // CreateColorListBox, so those overrides run before Initialize.
            this.popupProvider = CreatePopupColorEditBuilder();
            Initialize();
        }
        /// <summary>
        /// With no minimum size, the size comes from CalcFormSizeCore alone.
        /// </summary>
        protected override Size MinFormSize { get { return Size.Empty; } }

        protected virtual void Initialize()
        {
            Controls.Add(PopupColorBuilder.EmbeddedControl);
        }

        protected class ColorEditTabControl : SVUColorEditTabControlBase
        {
            public ColorEditTabControl() : base() { }
        }
        protected virtual ColorEditTabControl CreateTabControl() { return new ColorEditTabControl(); }
        protected virtual SVUColorListBox CreateColorListBox() { return new SVUColorListBox(); }
        protected virtual PopupSVUColorBuilder CreatePopupColorEditBuilder() { return new PopupSVUColorBuilder(this); }

        public override void ShowPopupForm()
        {
            // Syncs the selection and result before the base form shows itself.
            PopupColorBuilder.OnShowPopup();
            base.ShowPopupForm();
        }

        public override void HidePopupForm()
        {
            base.HidePopupForm();
        }

        protected override Size CalcFormSizeCore()
        {
            return this.CalcFormSize(PopupColorBuilder.CalcContentSize());
        }

        /// <summary>
        /// Clicks are also allowed while the cells control holds LockFocus, matching
        /// FormContainsFocus below.
        /// </summary>
        public override bool AllowMouseClick(Control control, Point mousePosition)
        {
            if (base.AllowMouseClick(control, mousePosition)) return true;
            return CellColorsControl().LockFocus;
        }

        public override void ProcessKeyDown(KeyEventArgs e)
        {
            // The base runs first, and the builder ignores any key the base has marked handled.
            base.ProcessKeyDown(e);
            PopupColorBuilder.ProcessKeyDown(e);
        }

        [Category("Focus")]
        public override bool FormContainsFocus { get { return base.FormContainsFocus || CellColorsControl().LockFocus; } }

        protected override Control EmbeddedControl { get { return PopupColorBuilder.EmbeddedControl; } }

        [Browsable(false)]
        public XtraTabControl TabControl { get { return PopupColorBuilder.TabControl; } }

        [Category("Properties")]
        public RepositoryItemSVUColorEdit Properties { get { return base.Properties as RepositoryItemSVUColorEdit; } }

        [Category("Appearance")]
        public override object ResultValue { get { return PopupColorBuilder.ResultValue; } }
        [Browsable(false)]
        public SVUColorEdit OwnerEdit { get { return base.OwnerEdit as SVUColorEdit; } }
        private SVUColorCellsControl CellColorsControl() { return PopupColorBuilder.CellsControl; }

        protected PopupSVUColorBuilder PopupColorBuilder { get { return popupProvider; } }
        bool IPopupSVUColorEdit.IsPopupOpen { get { return OwnerEdit.IsPopupOpen;  } }
        void IPopupSVUColorEdit.ClosePopup() { OwnerEdit.ClosePopup(); }
        SVUColor IPopupSVUColorEdit.Color { get { return OwnerEdit.Color; } }
        object IPopupSVUColorEdit.EditValue { get { return OwnerEdit.EditValue; } }
        /// <summary>
        /// Builder change notifications have no effect here, and the picked colour is read through
        /// ResultValue instead.
        /// </summary>
        void IPopupSVUColorEdit.OnColorChanged() { }

        SVUColorEditTabControlBase IPopupSVUColorEdit.CreateTabControl() { return CreateTabControl(); }
        SVUColorListBox IPopupSVUColorEdit.CreateColorListBox() { return CreateColorListBox(); }

        /// <summary>
        /// The popup uses the owning editor's look and feel, which each page copies when it is
        /// created.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return OwnerEdit.LookAndFeel; } }
    }
}
