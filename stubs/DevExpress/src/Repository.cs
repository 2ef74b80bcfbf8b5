// Stand-in for DevExpress.XtraEditors.Repository and .Controls (WinForms): editor settings shared by
// stand-alone editors and in-place (grid) editors. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }
    public enum AutoCompleteType { Default, None, Strong, Optimistic }
    public partial class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool SaveLiteral { get; set; } = true;
        public bool ShowPlaceHolders { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool BeepOnError { get; set; }
        public AutoCompleteType AutoComplete { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        /// <summary>Sets the mask by its manager name ("Numeric", "RegEx", "DateTime", ...) and text.</summary>
        public void Set(string property, object value) { if (value is Type t) MaskType = t.Name.StartsWith("RegEx") ? MaskType.RegEx : t.Name.StartsWith("Numeric") ? MaskType.Numeric : t.Name.StartsWith("DateTime") ? MaskType.DateTime : MaskType.Simple; else if (property == "mask") EditMask = Convert.ToString(value); }
        public void Set(string maskManager, string mask) { EditMask = mask; MaskType = Enum.TryParse<MaskType>(maskManager?.Replace("MaskManager", ""), true, out var t) ? t : MaskType.Simple; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ButtonPredefines { Ellipsis, Close, Right, Left, Up, Down, OK, Plus, Minus, Undo, Redo, Search, Clear, SpinUp, SpinDown, SpinRight, SpinLeft, Separator, Combo, DropDown, Glyph, Delete }
    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }
    public enum CheckStyles { Standard, Radio, UserDefined, Style1, Style2 }
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum SearchMode { OnlyInPopup, AutoComplete, AutoFilter, AutoSearch }
    public enum ShowDropDown { Never, SingleClick, DoubleClick }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum CameraMenuItemVisibility { Auto, Always, Never }
    public enum ExceptionMode { Default, DisplayError, Ignore, NoAction, ThrowException }
    public enum PopupBorderStyles { Default, NoBorder, Simple, Flat, Style3D }

    public partial class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
    public partial class ConvertEditValueEventArgs : EventArgs { public ConvertEditValueEventArgs(object v) { Value = v; } public object Value { get; set; } public bool Handled { get; set; } }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
    public partial class CustomDisplayTextEventArgs : EventArgs { public CustomDisplayTextEventArgs(object v, string t) { Value = v; DisplayText = t; } public object Value { get; } public string DisplayText { get; set; } }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
    public partial class ButtonPressedEventArgs : EventArgs { public ButtonPressedEventArgs(EditorButton b) { Button = b; } public EditorButton Button { get; } }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
    public partial class CloseUpEventArgs : EventArgs { public CloseUpEventArgs(object v, bool accept) { Value = v; AcceptValue = accept; } public object Value { get; set; } public bool AcceptValue { get; set; } public PopupCloseMode CloseMode { get; set; } }
    public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);
    public partial class ItemCheckEventArgs : EventArgs { public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; } public int Index { get; } public CheckState State { get; set; } }
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
    public partial class InvalidValueExceptionEventArgs : EventArgs { public InvalidValueExceptionEventArgs(string text, Exception ex, object value) { ErrorText = text; Exception = ex; Value = value; } public string ErrorText { get; set; } public Exception Exception { get; } public object Value { get; } public ExceptionMode ExceptionMode { get; set; } public string WindowCaption { get; set; } public string WindowText { get; set; } }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
    public partial class ProcessNewValueEventArgs : EventArgs { public ProcessNewValueEventArgs(object v) { DisplayValue = v; } public object DisplayValue { get; set; } public bool Handled { get; set; } }
    public delegate void ProcessNewValueEventHandler(object sender, ProcessNewValueEventArgs e);

    public partial class EditorButtonImageOptions : BaseImageOptions { }
    /// <summary>A button of a ButtonEdit.</summary>
    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption) : this(kind) { Caption = caption; }
        /// <summary>
        /// The ImageLocation argument is dropped in this stub, and only the image is stored.
        /// DevExpress keeps the location in the button's image options.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation loc, Image image) : this(kind, caption) { Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; ImageOptions.Image = image; }
        /// <summary>
        /// In this stub the shortcut, the four appearances, the super tip and the tool tip anchor
        /// are dropped, so Shortcut and SuperTip stay null. DevExpress stores all of these on the
        /// button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject a1, SerializableAppearanceObject a2, SerializableAppearanceObject a3, SerializableAppearanceObject a4, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor anchor) : this(kind, caption) { Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; if (imageOptions != null) ImageOptions = imageOptions; ToolTip = toolTip; Tag = tag; }
        /// <summary>
        /// In this stub the shortcut, the appearance, the super tip and the image transparency flag
        /// are dropped, and only the tool tip and tag are kept. DevExpress stores these values on
        /// the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation loc, Image image, KeyShortcut shortcut, SerializableAppearanceObject a1, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency) : this(kind, caption, width, enabled, visible, isLeft, loc, image) { ToolTip = toolTip; Tag = tag; }
        public EditorButton(object tag, ButtonPredefines kind) : this(kind) { Tag = tag; }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsLeft { get; set; }
        public bool IsDefaultButton { get; set; }
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public EditorButtonImageOptions ImageOptions { get; private set; } = new EditorButtonImageOptions();
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int Index { get; internal set; }
    }
    public enum ToolTipAnchor { Default, Object, Cursor }
    public partial class KeyShortcut { public KeyShortcut() { } public KeyShortcut(Keys k) { Key = k; } public Keys Key { get; } public static KeyShortcut Empty { get; } = new KeyShortcut(); }
    public partial class EditorButtonCollection : CollectionBase
    {
        public event EventHandler Changed;
        public EditorButton this[int i] => (EditorButton)List[i];
        public int Add(EditorButton b) => List.Add(b);
        public void AddRange(EditorButton[] b) { foreach (var x in b) Add(x); }
        public void Insert(int i, EditorButton b) => List.Insert(i, b);
        public void Remove(EditorButton b) => List.Remove(b);
        public int IndexOf(EditorButton b) => List.IndexOf(b);
        public int VisibleCount => this.Cast<EditorButton>().Count(b => b.Visible);
        protected override void OnInsertComplete(int index, object value) { ((EditorButton)value).Index = index; Changed?.Invoke(this, EventArgs.Empty); }
        protected override void OnRemoveComplete(int index, object value) => Changed?.Invoke(this, EventArgs.Empty);
        protected override void OnClearComplete() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The items of a combo box.</summary>
    public partial class ComboBoxItemCollection : CollectionBase
    {
        public event EventHandler Changed;
        public object this[int i] { get => List[i]; set => List[i] = value; }
        public int Add(object o) => List.Add(o);
        public void AddRange(ICollection o) { foreach (var x in o) List.Add(x); }
        public void AddRange(object[] o) { foreach (var x in o) List.Add(x); }
        public void Insert(int i, object o) => List.Insert(i, o);
        public void Remove(object o) => List.Remove(o);
        public bool Contains(object o) => List.Contains(o);
        public int IndexOf(object o) => List.IndexOf(o);
        /// <summary>
        /// BeginUpdate is empty in this stub, so each Add, Insert or Remove between BeginUpdate and
        /// EndUpdate raises Changed at once, and a combo box re-applies its settings once per item.
        /// DevExpress holds these notifications back until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void Assign(ComboBoxItemCollection c) { Clear(); AddRange(c); }
        protected override void OnInsertComplete(int index, object value) => Changed?.Invoke(this, EventArgs.Empty);
        protected override void OnRemoveComplete(int index, object value) => Changed?.Invoke(this, EventArgs.Empty);
        protected override void OnClearComplete() => Changed?.Invoke(this, EventArgs.Empty);
    }
    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(object value) { Value = value; Description = Convert.ToString(value); }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public ImageComboBoxItem(string description, int imageIndex) : this(description, (object)description, imageIndex) { }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description;
    }
    public partial class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public new ImageComboBoxItem this[int i] => (ImageComboBoxItem)List[i];
        public void Add(ImageComboBoxItem i) => List.Add(i);
        public void AddRange(ImageComboBoxItem[] items) { foreach (var i in items) List.Add(i); }
        public void AddEnum(Type t) { foreach (var v in Enum.GetValues(t)) List.Add(new ImageComboBoxItem(v.ToString(), v)); }
        public ImageComboBoxItem GetItem(object value) => InnerList.Cast<ImageComboBoxItem>().FirstOrDefault(i => Equals(i.Value, value));
    }
    public partial class ListBoxItem { public ListBoxItem() { } public ListBoxItem(object v) { Value = v; } public object Value { get; set; } public string Description { get; set; } public override string ToString() => Description ?? Convert.ToString(Value); }
    public partial class CheckedListBoxItem : ListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) : base(value) { }
        public CheckedListBoxItem(object value, bool isChecked) : base(value) { CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) : base(value) { Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState state) : this(value, description) { CheckState = state; }
        public CheckedListBoxItem(object value, string description, CheckState state, bool enabled) : this(value, description, state) { Enabled = enabled; }
        public CheckedListBoxItem(object value, CheckState state) : base(value) { CheckState = state; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
    }
    /// <summary>The items of a checked list (stand-alone, or in the drop-down of a CheckedComboBoxEdit).</summary>
    public partial class CheckedListBoxItemCollection : CollectionBase
    {
        readonly CheckedListBoxControl owner;
        public CheckedListBoxItemCollection() { }
        internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }
        public CheckedListBoxItem this[int i] => (CheckedListBoxItem)List[i];
        public CheckedListBoxItem this[object value] => InnerList.Cast<CheckedListBoxItem>().FirstOrDefault(i => Equals(i.Value, value));
        public int Add(CheckedListBoxItem i) => List.Add(i);
        public int Add(object value) => List.Add(value as CheckedListBoxItem ?? new CheckedListBoxItem(value));
        public int Add(object value, bool isChecked) => List.Add(new CheckedListBoxItem(value, isChecked));
        public int Add(object value, string description) => List.Add(new CheckedListBoxItem(value, description));
        public int Add(object value, string description, CheckState state, bool enabled) => List.Add(new CheckedListBoxItem(value, description, state, enabled));
        public int Add(object value, CheckState state) => List.Add(new CheckedListBoxItem(value, state));
        public void AddRange(CheckedListBoxItem[] items) { foreach (var i in items) Add(i); }
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        public void Remove(object o) => List.Remove(o);
        public bool Contains(object o) => List.Contains(o);
        public int IndexOf(object o) => List.IndexOf(o);
        /// <summary>
        /// BeginUpdate is empty in this stub, so items added between BeginUpdate and EndUpdate
        /// reach the owner's RawItems one at a time. DevExpress defers refreshing the list until
        /// EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void CheckAll() { foreach (CheckedListBoxItem i in InnerList) i.CheckState = CheckState.Checked; owner?.CheckAll(); }
        public void UncheckAll() { foreach (CheckedListBoxItem i in InnerList) i.CheckState = CheckState.Unchecked; owner?.UnCheckAll(); }
        public List<object> GetCheckedValues() => InnerList.Cast<CheckedListBoxItem>().Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value).ToList();
        protected override void OnInsertComplete(int index, object value) { if (owner != null) owner.RawItems.Insert(index, value); }
        protected override void OnRemoveComplete(int index, object value) { if (owner != null) owner.RawItems.RemoveAt(index); }
        protected override void OnClearComplete() { owner?.RawItems.Clear(); }
    }
    public partial class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; Caption = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption, int width) : this(fieldName, caption) { Width = width; }
        public LookUpColumnInfo(string fieldName, int width) : this(fieldName) { Width = width; }
        /// <summary>
        /// In this stub the format type, format string and alignment arguments are dropped, so
        /// FormatType and FormatString keep their defaults. DevExpress stores them on the column.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType ft, string format, bool visible, HorzAlignment a) : this(fieldName, caption, width) { Visible = visible; }
        /// <summary>
        /// This overload also drops the sort order, as well as the format type, format string and
        /// alignment. DevExpress keeps all of them on the column.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType ft, string format, bool visible, HorzAlignment a, Data.ColumnSortOrder so) : this(fieldName, caption, width) { Visible = visible; }
        /// <summary>
        /// This overload also drops the allow-sort setting, along with the sort order and the
        /// format arguments. Only the field name, caption, width and visibility are kept.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType ft, string format, bool visible, HorzAlignment a, Data.ColumnSortOrder so, DefaultBoolean allowSort) : this(fieldName, caption, width) { Visible = visible; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }
    public partial class LookUpColumnInfoCollection : CollectionBase
    {
        public LookUpColumnInfo this[int i] => (LookUpColumnInfo)List[i];
        public LookUpColumnInfo this[string field] => InnerList.Cast<LookUpColumnInfo>().FirstOrDefault(c => c.FieldName == field);
        public int Add(LookUpColumnInfo c) => List.Add(c);
        public void AddRange(LookUpColumnInfo[] cs) { foreach (var c in cs) Add(c); }
        public int VisibleCount => InnerList.Cast<LookUpColumnInfo>().Count(c => c.Visible);
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Mask;
    public enum GridLookUpViewType { Default, GridView, BandedView, AdvBandedView, CardView, LayoutView }
    public partial class TrackBarLabel { public TrackBarLabel() { } public TrackBarLabel(string label, int value) { Label = label; Value = value; } public string Label { get; set; } public int Value { get; set; } public bool Visible { get; set; } = true; }

    /// <summary>Editor settings: the values and events shared by a stand-alone editor and a grid column editor.</summary>
    public partial class RepositoryItem : Component
    {
        BaseEdit owner;
        bool readOnly;
        internal void SetOwner(BaseEdit e) => owner = e;
        public BaseEdit OwnerEdit => owner;
        public virtual string EditorTypeName => GetType().Name.Replace("RepositoryItem", "");
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; Changed(); } }
        public bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public bool AllowMouseWheel { get; set; } = true;
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public string NullText { get; set; } = "";
        public bool UseParentBackground { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public int EditValueChangedDelay { get; set; }
        public ExportMode ExportMode { get; set; }
        public event EventHandler EditValueChanged, Click, DoubleClick, Enter, Leave;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler ParseEditValue, FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event KeyEventHandler KeyDown, KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown, MouseUp;
        public event CancelEventHandler Validating;
        internal void RaiseEditValueChanged(object s) { sender = s; RaiseEditValueChangedCore(EventArgs.Empty); }
        object sender;
        protected virtual void RaiseEditValueChangedCore(EventArgs e) => EditValueChanged?.Invoke(sender ?? this, e);
        public virtual HorzAlignment DefaultAlignment => HorzAlignment.Near;
        protected virtual bool AllowFormatEditValue => true;
        protected virtual bool AllowParseEditValue => true;
        public virtual XtraPrinting.VisualBrick GetBrick(PrintCellHelperInfo info) => new XtraPrinting.TextBrick { Text = GetDisplayText(info?.EditValue) };
        protected virtual ViewInfo.BaseEditViewInfo PreparePrintViewInfo(PrintCellHelperInfo info, bool allowHotTrack) => new ViewInfo.TextEditViewInfo(this) { EditValue = info?.EditValue, Bounds = info?.Rectangle ?? Rectangle.Empty };
        internal void RaiseEditValueChanging(object s, ChangingEventArgs a) => EditValueChanging?.Invoke(s, a);
        internal void RaiseParseEditValue(object s, ConvertEditValueEventArgs a) => ParseEditValue?.Invoke(s, a);
        internal void RaiseCustomDisplayText(object s, CustomDisplayTextEventArgs a) => CustomDisplayText?.Invoke(s, a);
        public bool Enabled { get; set; } = true;
        protected void FireChanged() => Changed();
        protected object GetEventSender() => (object)owner ?? this;
        protected XtraPrinting.TextBrick CreateTextBrick(PrintCellHelperInfo info) => new XtraPrinting.TextBrick { Text = info?.DisplayText ?? GetDisplayText(info?.EditValue), Rect = info?.Rectangle ?? Rectangle.Empty };
        protected XtraPrinting.ImageBrick CreateImageBrick(PrintCellHelperInfo info, XtraPrinting.BrickStyle style) => new XtraPrinting.ImageBrick(style) { Rect = info?.Rectangle ?? Rectangle.Empty };
        protected void Changed() { if (owner != null && owner.IsHandleCreated) owner.ApplyProperties(); }
        /// <summary>Makes an editor that uses these settings (the grid's in-place editor).</summary>
        public virtual BaseEdit CreateEditor() { var reg = XtraEditors.Registrator.EditorRegistrationInfo.Default.Editors[EditorTypeName]; if (reg != null) return (BaseEdit)Activator.CreateInstance(reg.EditorType); var t = Type.GetType(GetType().Namespace.Replace(".Repository", "") + "." + EditorTypeName); return t != null ? (BaseEdit)Activator.CreateInstance(t) : new TextEdit(); }
        /// <summary>The text shown for a value.</summary>
        public virtual string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return NullText ?? "";
            var a = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(this, a);
            if (a.Handled) return Convert.ToString(a.Value);
            var t = DisplayFormat.GetDisplayText(value);
            var d = new CustomDisplayTextEventArgs(value, t);
            CustomDisplayText?.Invoke(this, d);
            return d.DisplayText;
        }
        public virtual string GetDisplayText(FormatInfo format, object value) => format != null && value is IFormattable f && !string.IsNullOrEmpty(format.FormatString) ? f.ToString(format.FormatString, null) : GetDisplayText(value);
        /// <summary>Turns typed text back into a value of the current value's type where it can.</summary>
        public virtual object ParseValue(string text, object current)
        {
            if (current == null || current == DBNull.Value || current is string) return string.IsNullOrEmpty(text) && current == null ? null : text;
            try { return Convert.ChangeType(text, current.GetType(), System.Globalization.CultureInfo.CurrentCulture); } catch { return text; }
        }
        public virtual void Assign(RepositoryItem item)
        {
            ReadOnly = item.ReadOnly; NullText = item.NullText; DisplayFormat.Assign(item.DisplayFormat); EditFormat.Assign(item.EditFormat); Appearance.Assign(item.Appearance);
            // A combo's items and a look-up's list go with the settings.
            if (this is RepositoryItemComboBox combo && item is RepositoryItemComboBox from) combo.Items.Assign(from.Items);
            if (this is RepositoryItemLookUpEditBase list && item is RepositoryItemLookUpEditBase source) { list.DataSource = source.DataSource; list.DisplayMember = source.DisplayMember; list.ValueMember = source.ValueMember; }
        }
        public virtual RepositoryItem Clone() { var c = (RepositoryItem)Activator.CreateInstance(GetType()); c.Assign(this); return c; }
        /// <summary>
        /// IsLoading is always false in this stub, because BeginInit and EndInit below do nothing.
        /// In DevExpress it is true between BeginInit and EndInit.
        /// </summary>
        public bool IsLoading => false;
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// BeginUpdate is empty in this stub, so setters that call Changed, such as ReadOnly,
        /// Caption or TextEditStyle, re-apply the owner's properties at once. DevExpress applies
        /// them once, at EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public virtual void CreateDefaultButton() { }
    }
    public enum ExportMode { Default, Value, DisplayText }
    public partial class PrintCellHelperInfo { public PrintCellHelperInfo(Color lineColor, XtraPrinting.PrintingSystemBase ps, object editValue, AppearanceObject appearance, string displayText, Rectangle rect, Graphics g) { LineColor = lineColor; PS = ps; EditValue = editValue; Appearance = appearance; DisplayText = displayText; Rectangle = rect; Graphics = g; } public Color LineColor { get; } public XtraPrinting.PrintingSystemBase PS { get; } public object EditValue { get; } public AppearanceObject Appearance { get; } public string DisplayText { get; } public Rectangle Rectangle { get; } public Graphics Graphics { get; } }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskProperties MaskSettings => Mask;
        public int MaxLength { get; set; }
        public char PasswordChar { get; set; }
        public bool UseSystemPasswordChar { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        protected TextEditStyles fTextEditStyle;
        public virtual TextEditStyles TextEditStyle { get => fTextEditStyle; set { fTextEditStyle = value; Changed(); } }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool ShowNullValuePromptWhenFocused { get; set; }
        public AccessibleRole AccessibleRole { get; set; }
        public event InvalidValueExceptionEventHandler InvalidValue;
        public override object ParseValue(string text, object current)
        {
            if (Mask.MaskType == MaskType.Numeric && decimal.TryParse(text, out var d)) return current is double ? (object)(double)d : current is int ? (object)(int)d : d;
            return base.ParseValue(text, current);
        }
    }
    public partial class RepositoryItemMemoEdit : RepositoryItemTextEdit { public bool WordWrap { get; set; } = true; public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical; public bool AcceptsTab { get; set; } public bool AcceptsReturn { get; set; } = true; public int LinesCount { get; set; } }
    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons.Add(new EditorButton()); Buttons.Changed += (s, e) => Changed(); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public event ButtonPressedEventHandler ButtonClick, ButtonPressed;
        internal void RaiseButtonClick(object s, ButtonPressedEventArgs a) { ButtonPressed?.Invoke(s, a); ButtonClick?.Invoke(s, a); }
        public BorderStyles ButtonsStyle { get; set; }
        public override void CreateDefaultButton() { if (Buttons.Count == 0) Buttons.Add(new EditorButton()); }
    }
    public partial class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons.Clear(); Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public virtual Size PopupFormSize { get; set; }
        public virtual Size PopupFormMinSize { get; set; }
        protected virtual bool NeededKeysPopupContains(Keys key) => false;
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; }
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        public PopupBorderStyles PopupBorderStyle { get; set; }
        public bool PopupSizeable { get; set; }
        public bool CloseOnLostFocus { get; set; }
        public bool ImmediatePopup { get; set; }
        public DefaultBoolean ShowPopupShadow { get; set; }
        public PopupWidthMode PopupWidthMode { get; set; }
        public int PopupWidth { get; set; }
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Popup;
        public event CancelEventHandler QueryCloseUp;
        public event CancelEventHandler QueryPopUp;
        internal void RaisePopup(object s) => Popup?.Invoke(s, EventArgs.Empty);
        internal void RaiseQueryPopUp(object s, CancelEventArgs a) => QueryPopUp?.Invoke(s, a);
        internal void RaiseCloseUp(object s, CloseUpEventArgs a) => CloseUp?.Invoke(s, a);
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
    }
    public partial class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Items.Changed += (s, e) => Changed(); }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool CaseSensitiveSearch { get; set; }
        public HighlightStyle HighlightedItemStyle { get; set; }
        public bool UseCtrlScroll { get; set; }
        public int DropDownItemHeight { get; set; }
        public bool CycleOnDblClick { get; set; }
        public event EventHandler SelectedIndexChanged, SelectedValueChanged;
        public event ListBoxDrawItemEventHandler DrawItem;
        public event ProcessNewValueEventHandler ProcessNewValue;
    }
    public partial class ListBoxDrawItemEventArgs : EventArgs { public int Index { get; set; } public object Item { get; set; } public Rectangle Bounds { get; set; } public GraphicsCache Cache { get; set; } public AppearanceObject Appearance { get; } = new AppearanceObject(); public bool Handled { get; set; } public DrawItemState State { get; set; } public Graphics Graphics => Cache?.Graphics; }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);
    public partial class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public override string GetDisplayText(object value) => Items.GetItem(value)?.Description ?? base.GetDisplayText(value);
    }
    public partial class RepositoryItemMRUEdit : RepositoryItemComboBox { }
    public partial class RepositoryItemFontEdit : RepositoryItemComboBox
    {
        public RepositoryItemFontEdit() { foreach (var f in FontFamily.Families) Items.Add(f.Name); }
        public bool ShowOnlyRegularStyleFonts { get; set; }
        public DefaultBoolean UseAdvancedMode { get; set; }
    }
    public partial class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public RepositoryItemDateEdit CalendarTimeProperties => this;
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public DateEditCalendarView CalendarView { get; set; }
        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public override object ParseValue(string text, object current) => DateTime.TryParse(text, out var d) ? d : current;
    }
    public enum DateEditCalendarView { Default, Classic, Vista, TouchUI }
    [Flags] public enum VistaCalendarViewStyle { Default = 0, MonthView = 1, YearView = 2, QuarterView = 4, YearsGroupView = 8, CenturyView = 16, All = 31 }
    public partial class RepositoryItemTimeEdit : RepositoryItemDateEdit { public TimeEditStyle TimeEditStyle { get; set; } }
    public enum TimeEditStyle { SpinButtons, TouchUI }
    public partial class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { Buttons.Clear(); }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        public SpinStyles SpinStyle { get; set; }
        public bool AllowNullInput3 { get; set; }
        public override object ParseValue(string text, object current) => decimal.TryParse(text, out var d) ? d : current;
    }
    public enum SpinStyles { Vertical, Horizontal }
    public partial class RepositoryItemCalcEdit : RepositoryItemSpinEdit { public int Precision { get; set; } }
    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        public string Caption { get => caption; set { caption = value; Changed(); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public CheckBoxOptions CheckBoxOptions { get; } = new CheckBoxOptions();
        public bool FullFocusRect { get; set; }
        public bool AutoWidth { get; set; }
        public Image ImageChecked { get; set; }
        public Image ImageUnchecked { get; set; }
        public Utils.Svg.SvgImage SvgImageChecked { get; set; }
        public Utils.Svg.SvgImage SvgImageUnchecked { get; set; }
        public event EventHandler CheckedChanged;
        public override string GetDisplayText(object value) => Equals(value, ValueChecked) ? "Checked" : "Unchecked";
    }
    public partial class CheckBoxOptions { public CheckBoxStyle Style { get; set; } public Color SvgColorChecked { get; set; } public Color SvgColorUnchecked { get; set; } }
    public enum CheckBoxStyle { Default, CheckBox, Radio, Custom, SvgCheckBox1, SvgToggle1, SvgStar1, SvgFlag1, SvgHeart1, SvgThumb1, SvgLock1, SvgCheckBox2 }
    public partial class RepositoryItemToggleSwitch : RepositoryItemCheckEdit { public string OnText { get; set; } public string OffText { get; set; } }
    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public bool ShowMenu { get; set; } = true;
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public DefaultBoolean ShowZoomSubMenu { get; set; }
        public ContentAlignment PictureAlignment { get; set; }
        public int ZoomPercent { get; set; } = 100;
        public PictureStoreMode PictureStoreMode { get; set; }
        public Image InitialImage { get; set; }
        public Image ErrorImage { get; set; }
        public DefaultBoolean ShowEditMenuItem { get; set; }
    }
    public enum PictureStoreMode { Default, Image, ByteArray }
    public partial class RepositoryItemImageEdit : RepositoryItemPopupBase { public PictureSizeMode SizeMode { get; set; } public bool ShowMenu { get; set; } }
    public partial class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public bool StoreColorAsInteger { get; set; }
        public bool ShowCustomColors { get; set; } = true;
        public bool ShowSystemColors { get; set; } = true;
        public bool ShowWebColors { get; set; } = true;
        public ColorText ColorText { get; set; }
        public ColorAlignment ColorAlignment { get; set; }
        public Color[] CustomColors { get; set; }
        public override string GetDisplayText(object value) => value is Color c ? (c.IsNamedColor ? c.Name : $"{c.R}, {c.G}, {c.B}") : base.GetDisplayText(value);
    }
    public enum ColorText { Native, Integer }
    public enum ColorAlignment { Default, Left, Center, Right }
    public partial class RepositoryItemColorPickEdit : RepositoryItemColorEdit
    {
        public bool ShowMoreColorsButton { get; set; } = true;
        public bool ShowWebSafeColors { get; set; }
        public bool ShowMakeWebSafeButton { get; set; }
        public string AutomaticColorButtonCaption { get; set; }
        public bool ShowColorDialog { get; set; } = true;
        public Color NullColor { get; set; }
        public Color AutomaticColor { get; set; }
        public ColorPickEditAutoColor AutomaticColors { get; } = new ColorPickEditAutoColor();
        public Color[] ThemeColors { get; set; }
        public ColorDialogOptions ColorDialogOptions { get; } = new ColorDialogOptions();
        public ColorDialogType ColorDialogType { get; set; }
        public ColorPickEditRecentColors RecentColors { get; } = new ColorPickEditRecentColors();
    }
    public partial class ColorPickEditAutoColor : List<Color> { }
    public partial class ColorPickEditRecentColors : List<Color> { }
    public partial class ColorDialogOptions { public bool ShowArrows { get; set; } public bool ShowMakeWebSafeButton { get; set; } public bool ShowPreview { get; set; } public bool AllowTransparency { get; set; } = true; public bool ShowTabs { get; set; } }
    public enum ColorDialogType { Standard, Advanced }
    public partial class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public string KeyMember { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; }
        public int DropDownRows { get; set; } = 7;
        public SearchMode SearchMode { get; set; }
        public BestFitMode BestFitMode { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }
        public int AutoSearchColumnIndex { get; set; }
        public bool ThrowExceptionOnInvalidLookUpEditValueType { get; set; }
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public event ProcessNewValueEventHandler ProcessNewValue;
        public event EventHandler QueryProcessNewValue;
        /// <summary>The rows of the DataSource as a list.</summary>
        internal IList DataList()
        {
            var ds = DataSource;
            if (ds is DataTable2Marker) return new ArrayList();
            if (ds is System.Data.DataTable t) return t.DefaultView;
            if (ds is System.Data.DataSet s && s.Tables.Count > 0) return s.Tables[0].DefaultView;
            if (ds is IListSource ls) return ls.GetList();
            if (ds is IList l) return l;
            if (ds is IEnumerable e) return e.Cast<object>().ToList();
            return new ArrayList();
        }
        internal object FieldValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return row;
            if (row is System.Data.DataRowView v) return v.Row.Table.Columns.Contains(field) ? v[field] : null;
            if (row is System.Data.DataRow r) return r.Table.Columns.Contains(field) ? r[field] : null;
            var p = TypeDescriptor.GetProperties(row)[field];
            return p != null ? p.GetValue(row) : row;
        }
        public override string GetDisplayText(object value)
        {
            foreach (var row in DataList()) if (Equals(FieldValue(row, ValueMember), value)) return Convert.ToString(FieldValue(row, DisplayMember));
            return base.GetDisplayText(value);
        }
        public object GetDataSourceRowByKeyValue(object key) { foreach (var row in DataList()) if (Equals(FieldValue(row, ValueMember), key)) return row; return null; }
        public object GetKeyValueByDisplayText(string text) { foreach (var row in DataList()) if (Convert.ToString(FieldValue(row, DisplayMember)) == text) return FieldValue(row, ValueMember); return null; }
        public object GetDisplayValueByKeyValue(object key) { var r = GetDataSourceRowByKeyValue(key); return r == null ? null : FieldValue(r, DisplayMember); }
        /// <summary>
        /// PopulateColumns does nothing in this stub, so no columns are built from the fields of
        /// the DataSource. Columns holds only what callers add by hand, while DevExpress creates
        /// one column per data source field.
        /// </summary>
        public void PopulateColumns() { }
        public void ForceInitialize() { }
    }
    class DataTable2Marker { }
    public partial class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public int DropDownItemHeight { get; set; }
        public bool HighlightedItemStyle { get; set; }
        public bool UseDropDownRowsAsMaxCount { get; set; }
        public bool HotTrackItems { get; set; }
        public bool HideSelection { get; set; } = true;
        public bool UseCtrlScroll { get; set; }
    }
    public partial class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        public XtraGrid.Views.Grid.GridView View { get; set; } = new XtraGrid.Views.Grid.GridView();
        public GridLookUpViewType ViewType { get; set; }
        public XtraGrid.Views.Grid.GridView PopupView { get => View; set => View = value; }
        public bool ShowClearButton { get; set; }
        public bool AutoComplete { get; set; }
    }
    public partial class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEdit { }
    public partial class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public Control PopupControl { get; set; }
    }
    /// <summary>Check-box drop-down: EditValue is the checked values joined by SeparatorChar.</summary>
    public partial class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupContainerEdit
    {
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public char SeparatorChar { get; set; } = ',';
        public bool SelectAllItemVisible { get; set; } = true;
        public string SelectAllItemCaption { get; set; }
        public bool ShowButtons { get; set; } = true;
        public bool AllowMultiSelect { get; set; }
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public int DropDownRows { get; set; }
        public bool IncrementalSearch { get; set; }
        public bool ShowAllItemCaption { get; set; }
        public bool ShowToolTipForTrimmedText { get; set; }
        public string GetCheckedItems() => string.Join(SeparatorChar + " ", Items.GetCheckedValues().Select(v => Convert.ToString(v)));
        public string GetCheckedItems(char separator) => string.Join(separator.ToString(), Items.GetCheckedValues().Select(v => Convert.ToString(v)));
        public void SetFlags(Type enumType) { Items.Clear(); foreach (var v in Enum.GetValues(enumType)) Items.Add(v, v.ToString()); }
        public event Controls.ItemCheckEventHandler ItemCheck;
    }
    public partial class RepositoryItemMemoExEdit : RepositoryItemPopupBase { public bool WordWrap { get; set; } = true; public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical; public bool ShowIcon { get; set; } }
    public partial class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
        public bool FlowAnimationEnabled { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public ProgressViewStyle ProgressViewStyle { get; set; }
        public ProgressKind ProgressKind { get; set; }
        public Padding ProgressPadding { get; set; }
        public string DisplayFormatText { get; set; }
    }
    public enum ProgressViewStyle { Broken, Solid }
    public enum ProgressKind { Horizontal, Vertical }
    public partial class RepositoryItemMarqueeProgressBar : RepositoryItemProgressBar { public int MarqueeAnimationSpeed { get; set; } }
    public partial class RepositoryItemTrackBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 10;
        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;
        public bool ShowValueToolTip { get; set; }
        public bool ShowLabels { get; set; }
        public bool AllowUseMaxValue { get; set; }
        public TickStyle TickStyle { get; set; }
        public int TickFrequency { get; set; } = 1;
        public Orientation Orientation { get; set; }
        public List<TrackBarLabel> Labels { get; } = new List<TrackBarLabel>();
        public int DistanceFromTickToLabel { get; set; }
        public bool HighlightSelectedRange { get; set; }
        public AppearanceObject LabelAppearance { get; } = new AppearanceObject();
        public event EventHandler ValueChanged;
    }
    public partial class RepositoryItemZoomTrackBar : RepositoryItemTrackBar { public int Middle { get; set; } public ScrollThumbStyle ScrollThumbStyle { get; set; } public bool AllowUseMiddleValue { get; set; } public int SnapToMiddle { get; set; } }
    public enum ScrollThumbStyle { Bar, ArrowDownRight }
    public partial class RepositoryItemRichTextEdit : RepositoryItemMemoEdit { }
    public partial class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit { public string Caption { get; set; } public event OpenLinkEventHandler OpenLink; }
    public partial class OpenLinkEventArgs : EventArgs { public object EditValue { get; set; } public bool Handled { get; set; } }
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);
    public partial class RepositoryItemPopupGalleryEdit : RepositoryItemPopupContainerEdit { }
    public partial class RepositoryItemRadioGroup : RepositoryItem { public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection(); public int Columns { get; set; } }
    public partial class RadioGroupItem { public RadioGroupItem() { } public RadioGroupItem(object value, string description) { Value = value; Description = description; } public object Value { get; set; } public string Description { get; set; } public bool Enabled { get; set; } = true; }
    public partial class RadioGroupItemCollection : List<RadioGroupItem> { public void AddRange(RadioGroupItem[] items) => base.AddRange(items); }

    /// <summary>A set of editor settings held by a control (a grid's or a tree list's).</summary>
    public partial class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItem this[int i] => (RepositoryItem)List[i];
        public RepositoryItem this[string name] => InnerList.Cast<RepositoryItem>().FirstOrDefault(r => r.Name == name);
        public int Add(RepositoryItem r) => List.Add(r);
        public void AddRange(RepositoryItem[] r) { foreach (var x in r) Add(x); }
        public RepositoryItem Add(string editorName) { var t = Type.GetType("DevExpress.XtraEditors.Repository.RepositoryItem" + editorName); var r = t != null ? (RepositoryItem)Activator.CreateInstance(t) : new RepositoryItemTextEdit(); Add(r); return r; }
        public void Remove(RepositoryItem r) => List.Remove(r);
        public bool Contains(RepositoryItem r) => List.Contains(r);
    }
    public partial class PersistentRepository : Component
    {
        public PersistentRepository() { }
        public PersistentRepository(IContainer c) { c?.Add(this); }
        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
    public partial class EditorsRepository : PersistentRepository { }
}
