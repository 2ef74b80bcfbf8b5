// Stand-in for DevExpress.XtraEditors (WinForms): editors built on TextBox, ComboBox, CheckBox, NumericUpDown,
// DateTimePicker and friends. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum CheckMode { Single, Multiple }
    public enum FilterEditorViewMode { Visual, Text, VisualAndText, TextAndVisual }
    public enum FindMode { Default, Always, FindClick }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }
    public enum PopupFilterMode { Default, StartsWith, Contains }
    public enum PopupWidthMode { Default, ContentWidth, UseEditorWidth }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum HighlightStyle { Default, Standard, Skinned }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public partial class BaseImageOptions
    {
        public Image Image { get; set; }
        public Utils.Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public ImageList Images { get; set; }
        public object ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;
        public ImageLocation Location { get; set; }
        public ImageAlignToText ImageToTextAlignment { get; set; }
        public int ImageToTextIndent { get; set; }
        public Color SvgImageColorizationMode { get; set; }
        public event EventHandler Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
    public enum ImageAlignToText { None, LeftCenter, LeftTop, RightCenter, TopCenter, BottomCenter }
    public partial class SimpleButtonImageOptions : BaseImageOptions { }
    public partial class ButtonsPanelControl { public partial class ButtonImageOptions : BaseImageOptions { } }

    public static partial class WindowsFormsSettings
    {
        public static LookAndFeel.UserLookAndFeel DefaultLookAndFeel => LookAndFeel.UserLookAndFeel.Default;
        public static Font DefaultFont { get; set; } = Control.DefaultFont;
        public static DefaultBoolean AllowDpiScale { get; set; }
        /// <summary>
        /// EnableFormSkins, SetDPIAware, ForceDirectXPaint and SetPerMonitorDpiAware do nothing in
        /// this stub. In DevExpress they turn on skinned form title bars and borders, DPI awareness
        /// and DirectX drawing for the application.
        /// </summary>
        public static void EnableFormSkins() { }
        public static void SetDPIAware() { }
        public static void ForceDirectXPaint() { }
        public static void SetPerMonitorDpiAware() { }
        public static DefaultBoolean AllowHoverAnimation { get; set; }
        public static DefaultBoolean ScrollUIMode { get; set; }
        public static bool UseDXDialogs { get; set; }
    }

    public partial class XtraForm : Form
    {
        public XtraForm() { }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public Image IconOptionsImage { get; set; }
        public FormIconOptions IconOptions { get; } = new FormIconOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowFormGlass { get; set; }
        public DefaultBoolean ShowMdiChildCaptionInParentTitle { get; set; }
    }
    public partial class FormIconOptions { public Image Image { get; set; } public Utils.Svg.SvgImage SvgImage { get; set; } public Icon Icon { get; set; } public bool ShowIcon { get; set; } = true; }
    public partial class XtraUserControl : UserControl
    {
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public partial class XtraMessageBoxArgs
    {
        public XtraMessageBoxArgs() { }
        /// <summary>
        /// The icon and defaultButtonIndex arguments are not stored here. In DevExpress, the box
        /// shows that icon and focuses that button.
        /// </summary>
        public XtraMessageBoxArgs(IWin32Window owner, string text, string caption, DialogResult[] buttons, Icon icon, int defaultButtonIndex) { Owner = owner; Text = text; Caption = caption; Buttons = buttons; }
        public IWin32Window Owner { get; set; }
        public string Text { get; set; }
        public string Caption { get; set; }
        public DialogResult[] Buttons { get; set; }
        public int AutoCloseOptions { get; set; }
        public bool AllowHtmlText { get; set; }
    }
    /// <summary>Message boxes, shown by the WinForms MessageBox.</summary>
    public static partial class XtraMessageBox
    {
        public static bool AllowHtmlText { get; set; }
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons b) => MessageBox.Show(text, caption, b);
        public static DialogResult Show(string text, string caption, MessageBoxButtons b, MessageBoxIcon i) => MessageBox.Show(text, caption, b, i);
        public static DialogResult Show(string text, string caption, MessageBoxButtons b, MessageBoxIcon i, MessageBoxDefaultButton d) => MessageBox.Show(text, caption, b, i, d);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons b) => MessageBox.Show(owner, text, caption, b);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons b, MessageBoxIcon i) => MessageBox.Show(owner, text, caption, b, i);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons b, MessageBoxIcon i, MessageBoxDefaultButton d) => MessageBox.Show(owner, text, caption, b, i, d);
        /// <summary>
        /// The look-and-feel argument is ignored and a plain WinForms box is shown. DevExpress
        /// paints the box in that look and feel's skin.
        /// </summary>
        public static DialogResult Show(LookAndFeel.UserLookAndFeel lf, IWin32Window owner, string text, string caption, MessageBoxButtons b, MessageBoxIcon i) => MessageBox.Show(owner, text, caption, b, i);
        public static DialogResult Show(LookAndFeel.UserLookAndFeel lf, string text, string caption, MessageBoxButtons b, MessageBoxIcon i) => MessageBox.Show(text, caption, b, i);
        /// <summary>
        /// Any Buttons array longer than one entry gives OK and Cancel, and one entry or none gives
        /// OK alone. DevExpress shows exactly the DialogResult buttons listed in the array.
        /// </summary>
        public static DialogResult Show(XtraMessageBoxArgs a) => MessageBox.Show(a.Owner, a.Text, a.Caption, a.Buttons != null && a.Buttons.Length > 1 ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK);
    }

    /// <summary>Common base of the controls: appearance, look and feel, border.</summary>
    public partial class BaseControl : Control
    {
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public BorderStyles BorderStyle { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        /// <summary>
        /// ToolTip, ToolTipTitle, SuperTip and the related settings are only stored here, so no
        /// tooltip appears on hover. In DevExpress, the control shows them through its tooltip
        /// controller.
        /// </summary>
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
        public bool AllowHtmlTextInToolTip { get; set; }
    }

    /// <summary>An editor: keeps EditValue and shows it in an inner WinForms control.</summary>
    public partial class BaseEdit : BaseControl
    {
        RepositoryItem properties;
        protected readonly Control Inner;
        object editValue;
        bool syncing;
        public BaseEdit()
        {
            properties = CreateRepositoryItem();
            properties.SetOwner(this);
            Inner = CreateInner();
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Inner.TextChanged += (s, e) => { if (!syncing) { syncing = true; try { SetFromInner(); } finally { syncing = false; } } };
            Inner.Click += (s, e) => OnClick(e);
            Inner.DoubleClick += (s, e) => OnDoubleClick(e);
            Inner.KeyDown += (s, e) => OnKeyDown(e);
            Inner.KeyUp += (s, e) => OnKeyUp(e);
            Inner.KeyPress += (s, e) => OnKeyPress(e);
            Inner.MouseDown += (s, e) => OnMouseDown(e);
            Inner.MouseUp += (s, e) => OnMouseUp(e);
            Inner.Enter += (s, e) => OnEnter(e);
            Inner.Leave += (s, e) => OnLeave(e);
            Inner.Validating += (s, e) => OnValidating(e);
            Size = new Size(100, 20);
        }
        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();
        protected virtual Control CreateInner() => new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
        public RepositoryItem Properties => properties;
        /// <summary>Uses shared settings (a bar's or a grid's editor settings) instead of its own.</summary>
        internal void UseProperties(RepositoryItem r) { if (r == null || !properties.GetType().IsInstanceOfType(r)) return; properties = r; r.SetOwner(this); }
        public virtual string EditorTypeName => GetType().Name;
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler ParseEditValue, FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event InvalidValueExceptionEventHandler InvalidValue;
        public event EventHandler Modified;
        public bool IsModified { get; set; }
        public virtual object OldEditValue { get; private set; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public bool InplaceType { get; set; }
        public string ErrorText { get; set; }
        public bool IsEditorActive => Focused || Inner.Focused;
        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                var a = new ChangingEventArgs(editValue, value);
                EditValueChanging?.Invoke(this, a);
                Properties.RaiseEditValueChanging(this, a);
                if (a.Cancel) { SyncInner(); return; }
                OldEditValue = editValue;
                editValue = a.NewValue;
                SyncInner();
                IsModified = true;
                OnEditValueChanged();
            }
        }
        protected virtual void OnEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); Properties.RaiseEditValueChanged(this); Modified?.Invoke(this, EventArgs.Empty); }
        /// <summary>Loads a value without raising the change events, as while the owner is initialised.</summary>
        internal void LoadValue(object value) { editValue = value; SyncInner(); }
        void SyncInner() { if (syncing) return; syncing = true; try { ShowValue(editValue); } finally { syncing = false; } }
        /// <summary>Puts the value into the inner control.</summary>
        protected virtual void ShowValue(object value) => Inner.Text = DisplayText(value);
        /// <summary>Reads the value the user typed in the inner control.</summary>
        protected virtual void SetFromInner() => EditValue = ParseText(Inner.Text);
        protected object ParseText(string text)
        {
            var a = new ConvertEditValueEventArgs(text);
            ParseEditValue?.Invoke(this, a);
            Properties.RaiseParseEditValue(this, a);
            return a.Handled ? a.Value : Properties.ParseValue(text, editValue);
        }
        protected string DisplayText(object value)
        {
            var a = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(this, a);
            var text = a.Handled ? Convert.ToString(a.Value) : Properties.GetDisplayText(value);
            var d = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText?.Invoke(this, d);
            Properties.RaiseCustomDisplayText(this, d);
            return d.DisplayText;
        }
        public override string Text { get => Inner?.Text ?? base.Text; set { if (Inner != null) { Inner.Text = value; } else base.Text = value; } }
        public virtual void Reset() => EditValue = null;
        public virtual bool DoValidate() { var c = new CancelEventArgs(); OnValidating(c); return !c.Cancel; }
        public void SelectAll() { if (Inner is TextBoxBase t) t.SelectAll(); }
        public void DeselectAll() { if (Inner is TextBoxBase t) t.SelectionLength = 0; }
        public virtual void ShowPopup() { }
        public virtual void ClosePopup() { }
        public virtual void CancelPopup() { }
        public virtual void RefreshEditValue() => SyncInner();
        internal virtual void ApplyProperties() { Inner.Enabled = Enabled; if (Inner is TextBoxBase t) t.ReadOnly = Properties.ReadOnly; SyncInner(); }
        public AppearanceObject BackgroundAppearance => Properties.Appearance;
        public bool ShowToolTips { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        public object StyleController { get; set; }
        public object MenuManager { get; set; }
        public string GetDisplayText(object value) => DisplayText(value);
        /// <summary>
        /// Does nothing in this stub. DevExpress passes the key to the editor as if it had been
        /// typed.
        /// </summary>
        public void SendKey(Keys key) { }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); if (IsHandleCreated) ApplyProperties(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); ApplyProperties(); }
        protected internal void RaiseInvalid(InvalidValueExceptionEventArgs a) => InvalidValue?.Invoke(this, a);
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Inner.Focus(); }
    }

    public partial class TextEdit : BaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        public int SelectionStart { get => (Inner as TextBoxBase)?.SelectionStart ?? 0; set { if (Inner is TextBoxBase t) t.SelectionStart = value; } }
        public int SelectionLength { get => (Inner as TextBoxBase)?.SelectionLength ?? 0; set { if (Inner is TextBoxBase t) t.SelectionLength = value; } }
        public string SelectedText { get => (Inner as TextBoxBase)?.SelectedText ?? ""; set { if (Inner is TextBoxBase t) t.SelectedText = value; } }
        public bool CanUndo => (Inner as TextBoxBase)?.CanUndo ?? false;
        public void Undo() => (Inner as TextBoxBase)?.Undo();
        public void Cut() => (Inner as TextBoxBase)?.Cut();
        public void Copy() => (Inner as TextBoxBase)?.Copy();
        public void Paste() => (Inner as TextBoxBase)?.Paste();
        public void ScrollToCaret() => (Inner as TextBoxBase)?.ScrollToCaret();
        public void Select(int start, int length) { if (Inner is TextBoxBase t) t.Select(start, length); }
        public void Clear() => EditValue = null;
        /// <summary>
        /// Never raised by this stub. DevExpress raises TextChanging before the text changes and
        /// lets the handler cancel the change.
        /// </summary>
        public event EventHandler<TextChangingEventArgs> TextChanging;
        internal override void ApplyProperties()
        {
            if (Inner is TextBox t) { t.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767; t.UseSystemPasswordChar = Properties.UseSystemPasswordChar; if (Properties.PasswordChar != '\0') t.PasswordChar = Properties.PasswordChar; t.CharacterCasing = Properties.CharacterCasing; }
            base.ApplyProperties();
        }
    }
    public partial class FormatConditionCollectionChangedEventArgs : EventArgs { public FormatConditionCollectionChangedEventArgs(CollectionChangeAction action, object element) { Action = action; Element = element; } public CollectionChangeAction Action { get; } public object Element { get; } }
    /// <summary>A panel shown in the drop-down of a popup container editor.</summary>
    public partial class PopupContainerControl : PanelControl { public PopupContainerEdit OwnerEdit { get; set; } }
    public partial class TextChangingEventArgs : CancelEventArgs { public string NewValue { get; set; } public string OldValue { get; set; } }

    public partial class MemoEdit : TextEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        protected override Control CreateInner() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, WordWrap = true, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        public string[] Lines { get => ((TextBox)Inner).Lines; set => ((TextBox)Inner).Lines = value; }
        public void AppendText(string s) => ((TextBox)Inner).AppendText(s);
        internal override void ApplyProperties() { ((TextBox)Inner).WordWrap = Properties.WordWrap; ((TextBox)Inner).ScrollBars = Properties.ScrollBars; base.ApplyProperties(); }
    }
    public partial class MemoExEdit : MemoEdit { }

    /// <summary>A text editor with buttons on its right; ButtonClick/ButtonPressed raised on click.</summary>
    public partial class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
        public ButtonEdit() { Controls.Add(buttons); buttons.SendToBack(); Inner.BringToFront(); BuildButtons(); }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick, ButtonPressed;
        internal void BuildButtons()
        {
            if (buttons == null) return;
            buttons.Controls.Clear();
            foreach (EditorButton b in Properties.Buttons)
            {
                if (!b.Visible || !ShowsButton(b)) continue;
                var btn = new Button { Text = b.Kind == ButtonPredefines.Glyph || b.Kind == ButtonPredefines.Ellipsis ? (string.IsNullOrEmpty(b.Caption) ? "..." : b.Caption) : ButtonText(b.Kind), Image = b.ImageOptions.Image ?? b.Image, Width = 22, Height = 20, Margin = Padding.Empty, Enabled = b.Enabled, Tag = b, FlatStyle = FlatStyle.Flat };
                if (!string.IsNullOrEmpty(b.Caption) && b.Caption.Length > 2) btn.AutoSize = true;
                var eb = b;
                btn.Click += (s, e) => PerformClick(eb);
                buttons.Controls.Add(btn);
            }
        }
        protected virtual bool ShowsButton(EditorButton b) => true;
        static string ButtonText(ButtonPredefines k) => k == ButtonPredefines.Close || k == ButtonPredefines.Delete ? "x" : k == ButtonPredefines.Plus ? "+" : k == ButtonPredefines.Minus ? "-" : k == ButtonPredefines.Search ? "?" : k == ButtonPredefines.Combo || k == ButtonPredefines.DropDown ? "v" : k == ButtonPredefines.OK ? "ok" : k == ButtonPredefines.Undo ? "<" : k == ButtonPredefines.Redo ? ">" : k == ButtonPredefines.Up || k == ButtonPredefines.SpinUp ? "^" : "...";
        public void PerformClick(EditorButton button)
        {
            var a = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, a);
            ButtonClick?.Invoke(this, a);
            Properties.RaiseButtonClick(this, a);
            OnButtonClicked(button);
        }
        protected virtual void OnButtonClicked(EditorButton button) { }
        internal override void ApplyProperties() { BuildButtons(); base.ApplyProperties(); if (Inner is TextBox t) t.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard; }
    }

    public partial class PopupCloseEventArgs : EventArgs { }
    /// <summary>A button editor with a drop-down part.</summary>
    public partial class PopupBaseEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => CreateRepositoryItemByName() ?? new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp, QueryCloseUp;
        public bool IsPopupOpen { get; protected set; }
        protected void RaisePopup() { Popup?.Invoke(this, EventArgs.Empty); Properties.RaisePopup(this); }
        protected bool RaiseQueryPopUp() { var c = new CancelEventArgs(); QueryPopUp?.Invoke(this, c); Properties.RaiseQueryPopUp(this, c); return !c.Cancel; }
        protected object RaiseCloseUp(object value, bool accept) { var a = new CloseUpEventArgs(value, accept); CloseUp?.Invoke(this, a); Properties.RaiseCloseUp(this, a); return a.AcceptValue ? a.Value : EditValue; }
        protected override void OnButtonClicked(EditorButton button) { if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup(); }
        protected virtual Popup.PopupBaseForm CreatePopupForm() => null;
        protected virtual object ExtractParsedValue(ConvertEditValueEventArgs e) => e.Value;
        protected virtual bool AllowPopupTabOut => true;
        protected virtual bool CanShowPopup => !Properties.ReadOnly;
        Popup.PopupBaseForm popupForm;
        /// <summary>Shows the editor's popup form when it makes one.</summary>
        public override void ShowPopup() { if (!CanShowPopup || !RaiseQueryPopUp()) return; IsPopupOpen = true; RaisePopup(); if (popupForm == null || popupForm.IsDisposed) popupForm = CreatePopupForm(); if (popupForm != null) { popupForm.Deactivate += (s, e) => { popupForm?.Hide(); IsPopupOpen = false; EditValue = RaiseCloseUp(popupForm?.ResultValue, true); }; popupForm.ShowPopupForm(); } }
        public override void ClosePopup() { IsPopupOpen = false; popupForm?.Hide(); }
    }

    /// <summary>A drop-down list editor on a ComboBox: the base of the combo box and look-up editors.</summary>
    public partial class PopupBaseAutoSearchEdit : PopupBaseEdit
    {
        protected override Control CreateInner()
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, FormattingEnabled = true };
            c.DropDown += (s, e) => { FillItems(); RaisePopup(); };
            c.DropDownClosed += (s, e) => RaiseCloseUp(EditValue, true);
            c.SelectedIndexChanged += (s, e) => { if (filling) return; if (c.SelectedIndex >= 0) EditValue = ItemValue(c.SelectedIndex); SelectedIndexChanged?.Invoke(this, EventArgs.Empty); SelectedValueChanged?.Invoke(this, EventArgs.Empty); };
            return c;
        }
        protected override bool ShowsButton(EditorButton b) => b.Kind != ButtonPredefines.Combo && b.Kind != ButtonPredefines.DropDown;
        bool filling;
        protected ComboBox Combo => (ComboBox)Inner;
        public event EventHandler SelectedIndexChanged, SelectedValueChanged;
        protected virtual IList ItemList => new ArrayList();
        protected virtual object ItemValue(int index) => ItemList[index];
        protected virtual string ItemText(int index) => Properties.GetDisplayText(ItemList[index]);
        internal void FillItems()
        {
            filling = true;
            try
            {
                var sel = EditValue; var text = Combo.Text;
                Combo.BeginUpdate(); Combo.Items.Clear();
                for (int i = 0; i < ItemList.Count; i++) Combo.Items.Add(ItemText(i));
                Combo.EndUpdate();
                var idx = IndexOfValue(sel);
                if (idx >= 0) Combo.SelectedIndex = idx; else Combo.Text = text;
            }
            finally { filling = false; }
        }
        protected int IndexOfValue(object v) { for (int i = 0; i < ItemList.Count; i++) if (Equals(ItemValue(i), v)) return i; return -1; }
        public int SelectedIndex { get => IndexOfValue(EditValue); set => EditValue = value >= 0 && value < ItemList.Count ? ItemValue(value) : null; }
        public object SelectedItem { get { var i = SelectedIndex; return i >= 0 ? ItemList[i] : null; } set => EditValue = value is ImageComboBoxItem ic ? ic.Value : value; }
        protected override void ShowValue(object value) { FillItems(); var i = IndexOfValue(value); if (i < 0) { Combo.SelectedIndex = -1; Combo.Text = DisplayText(value); } }
        protected override void SetFromInner() { if (Combo.SelectedIndex < 0 || Combo.Text != Combo.Items[Combo.SelectedIndex].ToString()) EditValue = ParseText(Combo.Text); }
        public override void ShowPopup() { if (RaiseQueryPopUp()) Combo.DroppedDown = true; }
        public override void ClosePopup() => Combo.DroppedDown = false;
        internal override void ApplyProperties()
        {
            Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard && !(this is LookUpEditBase) ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Combo.Enabled = Enabled && !Properties.ReadOnly;
            base.ApplyProperties();
        }
    }
    public partial class ComboBoxEdit : PopupBaseAutoSearchEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        protected override IList ItemList => Properties.Items;
    }
    public partial class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
        protected override IList ItemList => Properties.Items;
        protected override object ItemValue(int index) => ((ImageComboBoxItem)Properties.Items[index]).Value;
        protected override string ItemText(int index) => ((ImageComboBoxItem)Properties.Items[index]).Description;
    }
    public partial class FontEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemFontEdit();
        public new RepositoryItemFontEdit Properties => (RepositoryItemFontEdit)base.Properties;
    }
    public partial class MRUEdit : ComboBoxEdit { }

    /// <summary>A look-up editor: shows DisplayMember of the DataSource rows, EditValue is ValueMember.</summary>
    public partial class LookUpEditBase : PopupBaseAutoSearchEdit
    {
        /// <summary>
        /// Look-up editors here are a plain ComboBox listing the DisplayMember text of each row.
        /// DevExpress drops down a multi-column list of the data source's columns, with its own
        /// search and column headers.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();
        public new RepositoryItemLookUpEditBase Properties => (RepositoryItemLookUpEditBase)base.Properties;
        protected override IList ItemList => Properties.DataList();
        protected override object ItemValue(int index) => Properties.FieldValue(ItemList[index], Properties.ValueMember);
        protected override string ItemText(int index) => Convert.ToString(Properties.FieldValue(ItemList[index], Properties.DisplayMember));
        public object GetSelectedDataRow() { var i = IndexOfValue(EditValue); return i >= 0 ? ItemList[i] : null; }
        public object GetColumnValue(string field) { var r = GetSelectedDataRow(); return r == null ? null : Properties.FieldValue(r, field); }
        public int ItemIndex { get => SelectedIndex; set => SelectedIndex = value; }
    }
    public partial class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
    }
    public partial class GridLookUpEdit : LookUpEditBase
    {
        /// <summary>
        /// Unlike DevExpress, no grid view drops down. The rows are listed as ComboBox items, just
        /// as LookUpEditBase lists them.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEdit();
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
    }
    public partial class SearchLookUpEdit : GridLookUpEdit { }

    /// <summary>A container popup: shows Properties.PopupControl in a drop-down.</summary>
    public partial class PopupContainerEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupContainerEdit();
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;
        ToolStripDropDown drop;
        public override void ShowPopup()
        {
            if (!RaiseQueryPopUp()) return;
            var content = PopupContent();
            if (content == null) return;
            drop = new ToolStripDropDown { AutoSize = true, Padding = Padding.Empty };
            content.Visible = true;
            drop.Items.Add(new ToolStripControlHost(content) { AutoSize = false, Size = content.Size.IsEmpty ? new Size(Width, 150) : content.Size });
            drop.Closed += (s, e) => { IsPopupOpen = false; EditValue = RaiseCloseUp(PopupValue(), true); };
            IsPopupOpen = true; RaisePopup();
            drop.Show(this, new Point(0, Height));
        }
        protected virtual Control PopupContent() => Properties.PopupControl;
        protected virtual object PopupValue() => EditValue;
        public override void ClosePopup() { drop?.Close(); }
        public override void CancelPopup() => ClosePopup();
    }

    /// <summary>A drop-down of check boxes; EditValue is the checked values joined by the separator.</summary>
    public partial class CheckedComboBoxEdit : PopupContainerEdit
    {
        readonly CheckedListBox list = new CheckedListBox { CheckOnClick = true, BorderStyle = System.Windows.Forms.BorderStyle.None };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;
        public event Controls.ItemCheckEventHandler ItemCheck;
        protected override Control PopupContent()
        {
            list.Items.Clear();
            foreach (CheckedListBoxItem i in Properties.Items) list.Items.Add(i, i.CheckState == CheckState.Checked);
            list.Size = new Size(Math.Max(Width, 150), Math.Min(300, 18 * Math.Max(1, list.Items.Count) + 6));
            list.ItemCheck -= OnListCheck; list.ItemCheck += OnListCheck;
            return list;
        }
        void OnListCheck(object s, System.Windows.Forms.ItemCheckEventArgs e)
        {
            var item = (CheckedListBoxItem)list.Items[e.Index];
            item.CheckState = e.NewValue;
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(e.Index, e.NewValue));
            BeginInvoke(new Action(() => EditValue = Properties.GetCheckedItems()));
        }
        protected override object PopupValue() => Properties.GetCheckedItems();
        protected override void ShowValue(object value)
        {
            var sep = Properties.SeparatorChar;
            var parts = Convert.ToString(value ?? "").Split(sep).Select(p => p.Trim()).ToList();
            foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = parts.Contains(Convert.ToString(i.Value)) ? CheckState.Checked : CheckState.Unchecked;
            Inner.Text = string.Join(sep + " ", Properties.Items.Cast<CheckedListBoxItem>().Where(i => i.CheckState == CheckState.Checked).Select(i => i.ToString()));
        }
        protected override void SetFromInner() { }
        /// <summary>The edit value, first brought in step with the items' check states, which callers also set on the items themselves.</summary>
        public override object EditValue { get { FollowItems(); return base.EditValue; } set => base.EditValue = value; }
        internal override void ApplyProperties() { FollowItems(); base.ApplyProperties(); }
        void FollowItems()
        {
            var parts = Convert.ToString(base.EditValue ?? "").Split(Properties.SeparatorChar).Select(p => p.Trim()).ToList();
            if (Properties.Items.Cast<CheckedListBoxItem>().Any(i => parts.Contains(Convert.ToString(i.Value)) != (i.CheckState == CheckState.Checked)))
                LoadValue(Properties.GetCheckedItems());
        }
        public void CheckAll() { Properties.Items.CheckAll(); EditValue = Properties.GetCheckedItems(); }
        public void SetEditValue(object value) => EditValue = value;
    }

    /// <summary>A numeric editor on NumericUpDown; EditValue is a decimal.</summary>
    public partial class SpinEdit : TextEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        protected override Control CreateInner() { var n = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, DecimalPlaces = 0 }; n.ValueChanged += (s, e) => { if (!showing) EditValue = n.Value; }; return n; }
        bool showing;
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        NumericUpDown Num => (NumericUpDown)Inner;
        public decimal Value { get => EditValue == null || EditValue == DBNull.Value ? 0m : Convert.ToDecimal(EditValue); set => EditValue = value; }
        protected override void ShowValue(object value)
        {
            showing = true;
            try { var v = value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value); Num.Value = Math.Max(Num.Minimum, Math.Min(Num.Maximum, v)); }
            catch (FormatException) { }
            finally { showing = false; }
        }
        protected override void SetFromInner() { }
        internal override void ApplyProperties()
        {
            var p = Properties;
            Num.Minimum = p.MinValue == 0 && p.MaxValue == 0 ? decimal.MinValue : p.MinValue;
            Num.Maximum = p.MinValue == 0 && p.MaxValue == 0 ? decimal.MaxValue : p.MaxValue;
            Num.Increment = p.Increment;
            Num.DecimalPlaces = p.IsFloatValue ? Math.Max(2, DecimalsOf(p)) : 0;
            Num.ReadOnly = p.ReadOnly;
            base.ApplyProperties();
        }
        static int DecimalsOf(RepositoryItemSpinEdit p) { var m = p.Mask.EditMask ?? p.DisplayFormat.FormatString ?? ""; var i = m.IndexOf('.'); if (i >= 0) return m.Length - i - 1; if (m.Length > 1 && (m[0] == 'n' || m[0] == 'N' || m[0] == 'f' || m[0] == 'F') && int.TryParse(m.Substring(1), out var d)) return d; return p.Increment < 1 ? 2 : 0; }
    }
    public partial class CalcEdit : SpinEdit { }

    /// <summary>A date editor on DateTimePicker.</summary>
    public partial class DateEdit : PopupBaseEdit
    {
        bool showing;
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        protected override Control CreateInner() { var d = new DateTimePicker { ShowCheckBox = false }; d.ValueChanged += (s, e) => { if (!showing) EditValue = d.Value; }; return d; }
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
        protected override bool ShowsButton(EditorButton b) => false;
        protected override void ShowValue(object value)
        {
            showing = true;
            try { var p = (DateTimePicker)Inner; if (value is DateTime d && d >= p.MinDate && d <= p.MaxDate) p.Value = d; }
            finally { showing = false; }
        }
        protected override void SetFromInner() { }
    }
    public partial class TimeEdit : DateEdit { protected override Control CreateInner() { var c = base.CreateInner(); ((DateTimePicker)c).Format = DateTimePickerFormat.Time; ((DateTimePicker)c).ShowUpDown = true; return c; } public DateTime Time { get => DateTime; set => DateTime = value; } }

    /// <summary>A check box editor; EditValue is a bool (or the ValueChecked/ValueUnchecked of its properties).</summary>
    public partial class CheckEdit : BaseEdit
    {
        bool showing;
        public CheckEdit() { Size = new Size(75, 19); }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        protected override Control CreateInner() { var c = new CheckBox(); c.CheckStateChanged += (s, e) => { if (showing) return; EditValue = c.CheckState == CheckState.Indeterminate ? Properties.ValueGrayed : c.Checked ? Properties.ValueChecked : Properties.ValueUnchecked; CheckedChanged?.Invoke(this, EventArgs.Empty); CheckStateChanged?.Invoke(this, EventArgs.Empty); }; return c; }
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        public event EventHandler CheckedChanged, CheckStateChanged;
        CheckBox Box => (CheckBox)Inner;
        public bool Checked { get => Equals(EditValue, Properties.ValueChecked) || EditValue is bool b && b; set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; }
        public CheckState CheckState { get => Box.CheckState; set => EditValue = value == CheckState.Checked ? Properties.ValueChecked : value == CheckState.Unchecked ? Properties.ValueUnchecked : Properties.ValueGrayed; }
        public override object EditValue { get => base.EditValue ?? Properties.ValueUnchecked; set => base.EditValue = value; }
        protected override void ShowValue(object value) { showing = true; try { Box.CheckState = Equals(value, Properties.ValueChecked) || value is bool b && b && Properties.ValueChecked is bool ? CheckState.Checked : value == null || value == DBNull.Value ? (Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked) : CheckState.Unchecked; } finally { showing = false; } }
        protected override void SetFromInner() { }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }
        internal override void ApplyProperties() { Box.Text = Properties.Caption; Box.ThreeState = Properties.AllowGrayed; Box.AutoCheck = !Properties.ReadOnly; base.ApplyProperties(); }
    }
    public partial class ToggleSwitch : CheckEdit { public bool IsOn { get => Checked; set => Checked = value; } public event EventHandler Toggled { add => CheckedChanged += value; remove => CheckedChanged -= value; } }

    /// <summary>An image editor on PictureBox.</summary>
    public partial class PictureEdit : BaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
        protected override Control CreateInner() => new PictureBox { SizeMode = PictureBoxSizeMode.Zoom };
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        public Image Image { get => EditValue as Image; set => EditValue = value; }
        /// <summary>
        /// Only stored in this stub, so an SVG image is not displayed. DevExpress PictureEdit
        /// renders it.
        /// </summary>
        public Utils.Svg.SvgImage SvgImage { get; set; }
        protected override void ShowValue(object value) => ((PictureBox)Inner).Image = value as Image ?? (value is byte[] b && b.Length > 0 ? Image.FromStream(new System.IO.MemoryStream(b)) : null);
        protected override void SetFromInner() { }
        public void LoadImage() { using (var d = new OpenFileDialog()) if (d.ShowDialog() == DialogResult.OK) Image = Image.FromFile(d.FileName); }
        internal override void ApplyProperties() { var p = (PictureBox)Inner; p.SizeMode = Properties.SizeMode == PictureSizeMode.Zoom || Properties.SizeMode == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom : Properties.SizeMode == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage : PictureBoxSizeMode.Normal; base.ApplyProperties(); }
    }
    public partial class ImageEdit : PictureEdit { }

    /// <summary>A colour editor: a button painted in the colour, choosing through ColorDialog.</summary>
    public partial class ColorEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorEdit();
        /// <summary>
        /// The colour is chosen through the standard WinForms ColorDialog opened from a flat
        /// button. DevExpress drops down its own palette popup, which has tabs for custom, web and
        /// system colours.
        /// </summary>
        protected override Control CreateInner() { var b = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleRight }; b.Click += (s, e) => ShowPopup(); return b; }
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;
        public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }
        public event EventHandler ColorChanged;
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); ColorChanged?.Invoke(this, EventArgs.Empty); }
        protected override bool ShowsButton(EditorButton b) => false;
        protected override void ShowValue(object value) { Inner.BackColor = value is Color c && !c.IsEmpty ? c : SystemColors.Control; Inner.Text = value is Color cc && !cc.IsEmpty ? (cc.IsNamedColor ? cc.Name : $"{cc.R}, {cc.G}, {cc.B}") : ""; }
        protected override void SetFromInner() { }
        public override void ShowPopup()
        {
            if (!RaiseQueryPopUp() || Properties.ReadOnly) return;
            RaisePopup();
            using (var d = new ColorDialog { Color = Color, FullOpen = true })
                if (d.ShowDialog(FindForm()) == DialogResult.OK) EditValue = RaiseCloseUp(d.Color, true);
        }
    }
    public partial class ColorPickEdit : ColorEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorPickEdit();
        public new RepositoryItemColorPickEdit Properties => (RepositoryItemColorPickEdit)base.Properties;
    }

    public partial class ProgressBarControl : BaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();
        protected override Control CreateInner() => new ProgressBar();
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;
        ProgressBar Bar => (ProgressBar)Inner;
        public int Position { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }
        protected override void ShowValue(object value) { Bar.Minimum = Properties.Minimum; Bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum); Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value == null ? 0 : Convert.ToInt32(value))); }
        protected override void SetFromInner() { }
        public void Increment(int v) => Position += v;
        public void PerformStep() => Position += Properties.Step;
        public void ResetProgress() => Position = Properties.Minimum;
    }
    public partial class MarqueeProgressBarControl : ProgressBarControl { protected override Control CreateInner() => new ProgressBar { Style = ProgressBarStyle.Marquee }; }

    public partial class TrackBarControl : BaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTrackBar();
        protected override Control CreateInner() { var t = new TrackBar { TickStyle = TickStyle.None }; t.ValueChanged += (s, e) => { if (!showing) { EditValue = t.Value; ValueChanged?.Invoke(this, EventArgs.Empty); } }; return t; }
        bool showing;
        public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;
        public event EventHandler ValueChanged;
        TrackBar Bar => (TrackBar)Inner;
        public int Value { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }
        protected override void ShowValue(object value) { showing = true; try { Bar.Minimum = Properties.Minimum; Bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum); Bar.SmallChange = Math.Max(1, Properties.SmallChange); Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value == null ? 0 : Convert.ToInt32(value))); } finally { showing = false; } }
        protected override void SetFromInner() { }
    }
    public partial class ZoomTrackBarControl : TrackBarControl
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemZoomTrackBar();
        public new RepositoryItemZoomTrackBar Properties => (RepositoryItemZoomTrackBar)base.Properties;
    }
    public partial class RangeTrackBarControl : TrackBarControl { }

    /// <summary>A label.</summary>
    public partial class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Vertical maps to AutoSize off here, so the label keeps its size. In DevExpress, Vertical
        /// keeps the width fixed, wraps the text and grows the height to fit.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get => AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; set => AutoSize = value != LabelAutoSizeMode.None && value != LabelAutoSizeMode.Vertical; }
        /// <summary>
        /// Ignored in this stub, so HTML-like tags show as plain text. DevExpress formats them when
        /// this is true.
        /// </summary>
        public bool AllowHtmlString { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public bool LineVisible { get; set; }
        public LineStyle LineStyle { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public BaseImageOptions ImageOptions { get; } = new BaseImageOptions();
        public SuperToolTip SuperTip { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public bool ShowLineShadow { get; set; }
        public event HyperlinkClickEventHandler HyperlinkClick;
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Appearance.Options.UseFont && Font != Appearance.Font) Font = Appearance.Font;
            if (Appearance.Options.UseForeColor && ForeColor != Appearance.ForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor && BackColor != Appearance.BackColor) BackColor = Appearance.BackColor;
            TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Center ? ContentAlignment.MiddleCenter : Appearance.TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            base.OnPaint(e);
        }
    }
    public enum LabelLineOrientation { Default, Horizontal, Vertical }
    public enum LineStyle { Solid, Dash, Dot }
    public partial class HyperlinkClickEventArgs : EventArgs { public string Link { get; set; } public string Text { get; set; } }
    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
    public partial class HyperlinkLabelControl : LabelControl { }

    public partial class SimpleButton : Button
    {
        public SimpleButton() { UseVisualStyleBackColor = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public BorderStyles ButtonStyle { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public object StyleController { get; set; }
        public string ToolTip { get; set; }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public bool AutoWidthInLayoutControl { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public bool AllowHtmlDraw { get; set; }
        public PaintStyles PaintStyle { get; set; }
        public ImageLocation ImageLocation { get => ImageOptions.Location; set => ImageOptions.Location = value; }
        public new Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (base.Image != ImageOptions.Image) { base.Image = ImageOptions.Image; if (base.Image != null) { ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = string.IsNullOrEmpty(Text) ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText; } }
            if (Appearance.Options.UseFont && Font != Appearance.Font) Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            base.OnPaint(pevent);
        }
    }
    public enum PaintStyles { Default, Light }
    public partial class CheckButton : SimpleButton
    {
        bool check;
        public bool Checked { get => check; set { if (check == value) return; check = value; FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard; CheckedChanged?.Invoke(this, EventArgs.Empty); Invalidate(); } }
        /// <summary>
        /// Only stored here. In DevExpress, checking a CheckButton unchecks the other CheckButtons
        /// that share its GroupIndex, so they act as a radio group.
        /// </summary>
        public object GroupIndex { get; set; }
        public event EventHandler CheckedChanged;
        protected override void OnClick(EventArgs e) { Checked = !Checked; base.OnClick(e); }
    }
    /// <summary>A button with a drop-down menu (its DropDownControl popup) shown on click of the arrow.</summary>
    public partial class DropDownButton : SimpleButton
    {
        public object DropDownControl { get; set; }
        public bool ActAsDropDown { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public event EventHandler ArrowButtonClick, ShowDropDownControl;
        protected override void OnClick(EventArgs e)
        {
            if (ActAsDropDown || DropDownArrowStyle == DropDownArrowStyle.Show && PointToClient(MousePosition).X > Width - 16) { ShowDropDown(); ArrowButtonClick?.Invoke(this, EventArgs.Empty); return; }
            base.OnClick(e);
        }
        public void ShowDropDown()
        {
            ShowDropDownControl?.Invoke(this, EventArgs.Empty);
            if (DropDownControl is XtraBars.PopupMenu pm) pm.ShowPopup(PointToScreen(new Point(0, Height)));
            else if (DropDownControl is Utils.Menu.DXPopupMenu dm) dm.ShowPopup(this, new Point(0, Height));
        }
    }
    public enum DropDownArrowStyle { Default, Show, SplitButton, Hide }

    /// <summary>A panel with an optional border.</summary>
    public partial class PanelControl : Panel
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        BorderStyles border;
        /// <summary>
        /// Every style other than NoBorder maps to the same FixedSingle line. DevExpress draws each
        /// BorderStyles value (flat, 3D, office-like and so on) differently.
        /// </summary>
        public new BorderStyles BorderStyle { get => border; set { border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
        public bool ShowCaption { get; set; }
        public bool AllowTouchScroll { get; set; }
        public bool ContentImageAlignment { get; set; }
        public Image ContentImage { get => BackgroundImage; set => BackgroundImage = value; }
        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
    }
    /// <summary>A panel with a caption.</summary>
    public partial class GroupControl : PanelControl
    {
        readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(Control.DefaultFont, FontStyle.Bold), BackColor = SystemColors.ControlLight };
        public GroupControl() { Controls.Add(caption); }
        public override string Text { get => caption.Text; set { if (caption != null) caption.Text = value; base.Text = value; } }
        public new bool ShowCaption { get => caption.Visible; set => caption.Visible = value; }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public Locations CaptionLocation { get; set; }
        public BaseImageOptions CaptionImageOptions { get; } = new BaseImageOptions();
        public XtraBars.Docking2010.ButtonCollection CustomHeaderButtons { get; } = new XtraBars.Docking2010.ButtonCollection();
        /// <summary>
        /// Never raised in this stub, and CustomHeaderButtons are not drawn in the caption.
        /// DevExpress shows those buttons in the group header and raises this event when one is
        /// clicked.
        /// </summary>
        public event XtraBars.Docking2010.ButtonEventHandler CustomButtonClick;
        public override Rectangle DisplayRectangle { get { var r = base.DisplayRectangle; if (caption != null && caption.Visible) { r.Y += caption.Height; r.Height -= caption.Height; } return r; } }
    }
    public partial class SidePanel : PanelControl { }
    public partial class XtraScrollableControl : ScrollableControl { public AppearanceObject Appearance { get; } = new AppearanceObject(); public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel(); }
    public partial class SplitterControl : Splitter { }
    public partial class SeparatorControl : Label { public int LineThickness { get; set; } public Color LineColor { get; set; } }

    /// <summary>One side of a SplitContainerControl.</summary>
    public partial class SplitGroupPanel : PanelControl { public SplitGroupPanel() { base.BorderStyle = BorderStyles.NoBorder; Dock = DockStyle.Fill; } public bool ShowCaption { get; set; } public AppearanceObject AppearanceCaption { get; } = new AppearanceObject(); }
    /// <summary>Two panels and a movable splitter, on SplitContainer.</summary>
    public partial class SplitContainerControl : Control, ISupportInitialize
    {
        readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
        public SplitContainerControl()
        {
            split.Panel1.Controls.Add(Panel1);
            split.Panel2.Controls.Add(Panel2);
            split.SplitterMoved += (s, e) => SplitterPositionChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(split);
            Size = new Size(200, 100);
        }
        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
        public event EventHandler SplitterPositionChanged, SplitGroupPanelCollapsed;
        /// <summary>True: the panels stand side by side.</summary>
        public bool Horizontal { get => split.Orientation == Orientation.Vertical; set => split.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        public bool IsSplitterFixed { get => split.IsSplitterFixed; set => split.IsSplitterFixed = value; }
        public int SplitterPosition
        {
            get => FixedPanel == SplitFixedPanel.Panel2 ? (Horizontal ? split.Width : split.Height) - split.SplitterDistance - split.SplitterWidth : split.SplitterDistance;
            set { try { var total = Horizontal ? split.Width : split.Height; var d = FixedPanel == SplitFixedPanel.Panel2 ? total - value - split.SplitterWidth : value; if (d > 0 && d < total) split.SplitterDistance = d; } catch (InvalidOperationException) { } catch (ArgumentException) { } }
        }
        SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;
        public SplitFixedPanel FixedPanel { get => fixedPanel; set { fixedPanel = value; split.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None; } }
        public SplitPanelVisibility PanelVisibility { get => split.Panel1Collapsed ? SplitPanelVisibility.Panel2 : split.Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; set { split.Panel1Collapsed = value == SplitPanelVisibility.Panel2; split.Panel2Collapsed = value == SplitPanelVisibility.Panel1; } }
        public bool Collapsed { get => split.Panel1Collapsed || split.Panel2Collapsed; set { if (CollapsePanel == SplitCollapsePanel.Panel2) split.Panel2Collapsed = value; else split.Panel1Collapsed = value; SplitGroupPanelCollapsed?.Invoke(this, EventArgs.Empty); } }
        public SplitCollapsePanel CollapsePanel { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public bool ShowSplitGlyph { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void SetPanelCollapsed(bool collapsed) => Collapsed = collapsed;
        public void BeginInit() { }
        public void EndInit() { }
        public SplitContainer Splitter => split;
    }
    public enum SplitCollapsePanel { None, Panel1, Panel2 }

    /// <summary>A list box control: a ListBox inside the control.</summary>
    public partial class ListBoxControl : BaseControl
    {
        protected readonly ListBox Box = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
        public ListBoxControl()
        {
            Items = new ListBoxItemCollection(Box.Items);
            Controls.Add(Box); Size = new Size(120, 95);
            Box.SelectedIndexChanged += (s, e) => RaiseSelectedIndexChanged();
            Box.SelectedValueChanged += (s, e) => SelectedValueChanged?.Invoke(this, e);
            Box.MouseUp += (s, e) => OnMouseUp(e);
            Box.MouseDown += (s, e) => OnMouseDown(e);
            Box.MouseMove += (s, e) => OnMouseMove(e);
            Box.KeyDown += (s, e) => OnKeyDown(e);
            Box.DoubleClick += (s, e) => OnDoubleClick(e);
            Box.Click += (s, e) => OnClick(e);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ListBoxItemCollection Items { get; }
        public bool HotTrackItems { get; set; }
        public HighlightStyle HighlightedItemStyle { get; set; }
        public object DataSource { get => Box.DataSource; set => Box.DataSource = value; }
        public string DisplayMember { get => Box.DisplayMember; set => Box.DisplayMember = value; }
        public string ValueMember { get => Box.ValueMember; set => Box.ValueMember = value; }
        public int SelectedIndex { get => Box.SelectedIndex; set => Box.SelectedIndex = value; }
        public object SelectedItem { get => Box.SelectedItem; set => Box.SelectedItem = value; }
        public object SelectedValue { get => Box.SelectedValue ?? Box.SelectedItem; set => Box.SelectedValue = value; }
        public SelectionMode SelectionMode { get => Box.SelectionMode; set => Box.SelectionMode = value; }
        public ListBox.SelectedObjectCollection SelectedItems => Box.SelectedItems;
        public ListBox.SelectedIndexCollection SelectedIndices => Box.SelectedIndices;
        public int ItemHeight { get => Box.ItemHeight; set => Box.ItemHeight = value; }
        public int ItemCount => Box.Items.Count;
        public bool MultiColumn { get => Box.MultiColumn; set => Box.MultiColumn = value; }
        public event EventHandler SelectedIndexChanged, SelectedValueChanged;
        public object GetItem(int index) => Box.Items[index];
        public string GetItemText(int index) => Box.GetItemText(Box.Items[index]);
        public object GetItemValue(int index) => Box.Items[index];
        public int IndexFromPoint(Point p) => Box.IndexFromPoint(p);
        public Rectangle GetItemRectangle(int index) => Box.GetItemRectangle(index);
        public void SetSelected(int index, bool value) => Box.SetSelected(index, value);
        public void BeginUpdate() => Box.BeginUpdate();
        public void EndUpdate() => Box.EndUpdate();
        protected virtual Drawing.BaseControlPainter CreatePainter() => new Drawing.BaseListBoxPainter();
        protected virtual ViewInfo.BaseStyleControlViewInfo CreateViewInfo() => new ViewInfo.BaseListBoxViewInfo(this);
        protected virtual void RaiseSelectedIndexChanged() => SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        protected virtual bool CanFocusListBox => true;
        ViewInfo.BaseStyleControlViewInfo viewInfo;
        public ViewInfo.BaseStyleControlViewInfo ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo());
    }
    public partial class ListBoxItemCollection : IEnumerable
    {
        readonly ListBox.ObjectCollection items;
        public ListBoxItemCollection(ListBox.ObjectCollection items) { this.items = items; }
        public int Count => items.Count;
        public object this[int i] { get => items[i]; set => items[i] = value; }
        public int Add(object o) => items.Add(o);
        public void AddRange(object[] o) => items.AddRange(o);
        public void Clear() => items.Clear();
        public void Remove(object o) => items.Remove(o);
        public void RemoveAt(int i) => items.RemoveAt(i);
        public bool Contains(object o) => items.Contains(o);
        public int IndexOf(object o) => items.IndexOf(o);
        public void Insert(int i, object o) => items.Insert(i, o);
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing, so the list repaints after each change. DevExpress
        /// holds the repaint until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
    public partial class ImageListBoxControl : ListBoxControl { }
    /// <summary>A checked list on CheckedListBox; items are CheckedListBoxItem.</summary>
    public partial class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl() { CheckOnClick = true; }
        public void BeginInit() { }
        public void EndInit() { }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new CheckedListBoxItemCollection Items => items ?? (items = new CheckedListBoxItemCollection(this));
        CheckedListBoxItemCollection items;
        public new event Controls.ItemCheckEventHandler ItemCheck;
        public CheckedItemCollection CheckedItems => new CheckedItemCollection(this);
        public CheckStyles CheckStyle { get; set; }
        public CheckMode CheckMode { get; set; }
        public bool HotTrackItems { get; set; }
        public void CheckAll() { for (int i = 0; i < base.Items.Count; i++) SetItemChecked(i, true); }
        public void UnCheckAll() { for (int i = 0; i < base.Items.Count; i++) SetItemChecked(i, false); }
        public object GetItemValue(int index) => (base.Items[index] as CheckedListBoxItem)?.Value ?? base.Items[index];
        public string GetItemText(int index) => base.Items[index]?.ToString();
        public object GetItem(int index) => base.Items[index];
        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (base.Items[ice.Index] is CheckedListBoxItem ci) ci.CheckState = ice.NewValue;
            BeginInvoke(new Action(() => ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(ice.Index, ice.NewValue))));
        }
        internal void RawAdd(CheckedListBoxItem i) => base.Items.Add(i, i.CheckState);
        internal ListBox.ObjectCollection RawItems => base.Items;
        public partial class CheckedItemCollection : IEnumerable
        {
            readonly CheckedListBoxControl owner;
            public CheckedItemCollection(CheckedListBoxControl o) { owner = o; }
            IEnumerable<object> Items() { for (int i = 0; i < owner.RawItems.Count; i++) if (owner.GetItemChecked(i)) yield return owner.RawItems[i]; }
            public int Count => Items().Count();
            public object this[int i] => Items().ElementAt(i);
            public IEnumerator GetEnumerator() => Items().GetEnumerator();
        }
    }

    /// <summary>Error icons beside editors, on ErrorProvider.</summary>
    public partial class XtraOpenFileDialog : Component
    {
        readonly OpenFileDialog d = new OpenFileDialog();
        public string FileName { get => d.FileName; set => d.FileName = value; }
        public string[] FileNames => d.FileNames;
        public string Filter { get => d.Filter; set => d.Filter = value; }
        public string Title { get => d.Title; set => d.Title = value; }
        public bool Multiselect { get => d.Multiselect; set => d.Multiselect = value; }
        public string InitialDirectory { get => d.InitialDirectory; set => d.InitialDirectory = value; }
        public DialogResult ShowDialog() => d.ShowDialog();
        public DialogResult ShowDialog(IWin32Window o) => d.ShowDialog(o);
    }
    public partial class XtraSaveFileDialog : Component
    {
        readonly SaveFileDialog d = new SaveFileDialog();
        public string FileName { get => d.FileName; set => d.FileName = value; }
        public string Filter { get => d.Filter; set => d.Filter = value; }
        public string Title { get => d.Title; set => d.Title = value; }
        public string DefaultExt { get => d.DefaultExt; set => d.DefaultExt = value; }
        public string InitialDirectory { get => d.InitialDirectory; set => d.InitialDirectory = value; }
        public DialogResult ShowDialog() => d.ShowDialog();
        public DialogResult ShowDialog(IWin32Window o) => d.ShowDialog(o);
    }
    public partial class XtraFolderBrowserDialog : Component
    {
        readonly FolderBrowserDialog d = new FolderBrowserDialog();
        public string SelectedPath { get => d.SelectedPath; set => d.SelectedPath = value; }
        public string Description { get => d.Description; set => d.Description = value; }
        public DialogResult ShowDialog() => d.ShowDialog();
        public DialogResult ShowDialog(IWin32Window o) => d.ShowDialog(o);
    }
    public static partial class XtraInputBox
    {
        public static string Show(string prompt, string title, string defaultResponse)
        {
            using (var f = new Form { Text = title, Width = 360, Height = 140, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                var l = new Label { Text = prompt, Left = 8, Top = 8, Width = 330 };
                var t = new TextBox { Text = defaultResponse, Left = 8, Top = 30, Width = 330 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 180, Top = 60 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 262, Top = 60 };
                f.Controls.AddRange(new Control[] { l, t, ok, cancel }); f.AcceptButton = ok; f.CancelButton = cancel;
                return f.ShowDialog() == DialogResult.OK ? t.Text : null;
            }
        }
    }
}
