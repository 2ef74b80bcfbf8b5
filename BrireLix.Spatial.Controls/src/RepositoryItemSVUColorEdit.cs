/*
 * Defines a DevExpress repository item that edits a color held as an SVUColor, or as its ARGB
 * integer, and registers it under the editor name SVUColorEdit. ConvertToColor turns any stored
 * value into a color, and ConvertToEditValue turns a chosen color back into the stored form that
 * StoreColorAsInteger selects. GetDisplayText builds the text shown in the edit box. GetBrick and
 * GetBrickImage produce the printed form: the display text plus a swatch filled with the color,
 * cached per size and value. Every edit value change also raises ColorChanged.
 */
namespace BrireLix.Spatial.Controls {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Data.SqlTypes;
	
	using DevExpress.Utils;
	using DevExpress.XtraEditors;

	using DevExpress.Accessibility;
	using DevExpress.XtraEditors.NavigatorButtons;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraEditors.Drawing;
	using DevExpress.XtraEditors.ViewInfo;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraPrinting;
	using DevExpress.XtraEditors.Registrator;
    using Colors = SVUColor;
    using Color = SVUColor;

    /// <summary>
    /// The attribute and the static registration let designers and grids create this editor by the
    /// name SVUColorEdit.
    /// </summary>
    [UserRepositoryItem("RepositoryItemSVUColorEdit")]
	public class RepositoryItemSVUColorEdit : RepositoryItemPopupBase {		
		
		DevExpress.Utils.HorzAlignment colorAlignment;
		SVUColorText colorText;
		SVUColor[] customColors;
		bool storeColorAsInteger, showColorDialog, showCustomColors, showWebColors, showSystemColors;
		HighlightStyle highlightedItemStyle;
		
		internal const string SVUColorEditName = "SVUColorEdit";
		/// <summary>
		/// A single key shared by all instances, used to store ColorChanged handlers in the
		/// inherited Events list.
		/// </summary>
		static object colorChanged;

		/// <summary>
		/// Text editing is disabled by default, so the value changes through the popup. The sixteen
		/// custom color slots start as SVUColor.Empty.
		/// </summary>
		public RepositoryItemSVUColorEdit()
		{
			this.storeColorAsInteger = false;
			this.showColorDialog = true;
			this.highlightedItemStyle = HighlightStyle.Default;
			this.fTextEditStyle = TextEditStyles.DisableTextEditor;
			this.colorAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.colorText = SVUColorText.Native;
			this.customColors = new SVUColor[16];
			this.showCustomColors = this.showWebColors = this.showSystemColors = true;
			for(int i = 0; i < 16; i ++) {
				this.customColors[i] = SVUColor.Empty;
			}
		}
		/// <summary>
		/// Runs once, before the type is first used, so the key exists and the editor is registered
		/// before any instance is built.
		/// </summary>
		static RepositoryItemSVUColorEdit()
		{
			colorChanged = new object();
			RegisterSVUColorEdit();
		}
		static public void RegisterSVUColorEdit() {
			EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(SVUColorEditName, typeof(SVUColorEdit), 
				typeof(RepositoryItemSVUColorEdit), typeof(PopupBaseEditViewInfo),
				new ButtonEditPainter(), true));
		}
        /// <summary>
        /// Saves the DevExpress image into a memory stream in its own format and reloads it as a
        /// System.Drawing image; null passes through. The stream is left open because
        /// Image.FromStream needs it for the image's lifetime.
        /// </summary>
        private Image FromDX(DevExpress.Drawing.DXImage img)
        {
            if (img == null) return null;
            MRUMemoryStream ms = new MRUMemoryStream();
            img.Save(ms, img.ImageFormat);            
            return Image.FromStream(ms);
        }
		/// <summary>
		/// The cache key combines the editor size, the value and the appearance settings, so
		/// identical cells share one swatch image and a cache hit skips drawing.
		/// </summary>
		protected Image GetBrickImage(SVUColorEditViewInfo ceVi, PrintCellHelperInfo info) {
			MultiKey mk = new MultiKey(new object[] {ceVi.Bounds.Size, info.EditValue, this.AutoHeight, this.BorderStyle, this.Enabled, this.EditorTypeName });
            Image result = FromDX(GetCachedPrintImage(mk, info.PS));
			if(result != null) return result;
			using(BitmapGraphicsHelper bgh = new BitmapGraphicsHelper(ceVi.ColorBoxRect.Width, ceVi.ColorBoxRect.Height)) {
				Colors color = ConvertToColor(info.EditValue);
				// A cache miss fills the whole color box area with the color's ARGB value, and the
				// bitmap is added to the print cache before it is returned.
				using(SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(color.ToArgb())))
					bgh.Graphics.FillRectangle(brush, bgh.Graphics.ClipBounds);
				return FromDX(AddImageToPrintCache(mk, bgh.MemSafeBitmap, info.PS));
			}
		}
		/// <summary>
		/// Builds a borderless panel holding a text brick at the text area and an image brick at
		/// the swatch area, with both areas placed relative to the cell rectangle.
		/// </summary>
		public override VisualBrick GetBrick(PrintCellHelperInfo info) {
			SVUColorEditViewInfo ceVi = (SVUColorEditViewInfo)PreparePrintViewInfo(info, false);
			PanelBrick res = CreatePanelBrick(info, false);
			TextBrick tb = CreateTextBrick(info);
			tb.Text = info.DisplayText;
			tb.Sides = BorderSide.None;
			tb.Rect = GetInPanelrect(info.Rectangle, ceVi.ColorTextRect);
			res.Bricks.Add(tb);
			ImageBrick ib = CreateImageBrick(info, BrickStyle.CreateDefault());
			ib.Image = GetBrickImage(ceVi, info);
			ib.Sides = BorderSide.None;
			ib.Rect = GetInPanelrect(info.Rectangle, ceVi.ColorBoxRect);
			res.Bricks.Add(ib);
			return res;
		}
		[ Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Obsolete("This item is obsolete")]
		public new RepositoryItemSVUColorEdit Properties { get { return this; } }
		[Browsable(false)]
		override public string EditorTypeName { get { return SVUColorEditName; }}
		[ Category("Behavior"), DefaultValue(TextEditStyles.DisableTextEditor),
		  Description("Gets or sets the style in which text is displayed in the control's edit box.")]
		public override TextEditStyles TextEditStyle { get { return base.TextEditStyle; } set { base.TextEditStyle = value; } }
		/// <summary>
		/// Returns true as soon as any slot is not SVUColor.Empty, so a designer omits CustomColors
		/// while all sixteen slots are still empty.
		/// </summary>
		protected virtual bool ShouldSerializeCustomColors() {
			for(int i = 0; i < CustomColors.Length; i++) {
				if(CustomColors[i] != SVUColor.Empty)
					return true;
			}
			return false;
		}
		[ Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		  Description("Gets or sets an array of user-defined colors to display in the Custom panel of the dropdown window.")]
		public Color[] CustomColors {
			get { return customColors; }
			set {
				if(value == null || value.Length != 16) return;
				if(ArraysEqual(CustomColors, value)) return;
				Array.Copy(value, CustomColors, 16);
				this.FireChanged();
			}
		}
		internal string CustomColorsName { get { return "CustomColors"; } }
		/// <summary>
		/// Compares by the length of a; the setter calls it only with two 16-element arrays.
		/// </summary>
		bool ArraysEqual(SVUColor[] a, SVUColor[] b) {
			for(int i = 0; i < a.Length; i ++) {
				if(a[i] != b[i]) return false;
			}
			return true;
		}
		[ Category("Behavior"), DefaultValue(false),
		  Description("Gets or sets a value specifying the type of value returned by the ColorEdit.EditValue property.")]
		public virtual bool StoreColorAsInteger {
			get { return storeColorAsInteger; }
			set {
				if(StoreColorAsInteger == value) return;
				storeColorAsInteger = value;
				OnPropertiesChanged();
			}
		}
		[ DefaultValue(true), Category("Appearance"),
		  Description("Gets or sets whether the standard color dialog is displayed when an end-user right-clicks on a custom color box within the dropdown window.")]
		public virtual bool ShowColorDialog {
			get { return showColorDialog; }
			set {
				if(ShowColorDialog == value) return;
				showColorDialog = value;
				OnPropertiesChanged();
			}
		}
		[ DefaultValue(true), Category("Appearance"),
		  Description("Gets or sets whether the Custom tabbed page is visible.")]
		public virtual bool ShowCustomColors {
			get { return showCustomColors; }
			set {
				if(ShowCustomColors == value) return;
				showCustomColors = value;
				OnPropertiesChanged();
			}
		}
		[ DefaultValue(true), Category("Appearance"),
		  Description("Gets or sets whether the Web tabbed page is visible.")]
		public virtual bool ShowWebColors {
			get { return showWebColors; }
			set {
				if(ShowWebColors == value) return;
				showWebColors = value;
				OnPropertiesChanged();
			}
		}
		[ DefaultValue(true), Category("Appearance"),
		  Description("Gets or sets whether the System tabbed page is visible.")]
		public virtual bool ShowSystemColors {
			get { return showSystemColors; }
			set {
				if(ShowSystemColors == value) return;
				showSystemColors = value;
				OnPropertiesChanged();
			}
		}
		[ Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Size PopupFormMinSize { get { return Size.Empty; } set {} }
		[ Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Size PopupFormSize { get { return Size.Empty; } set {} }
		[ DefaultValue(HighlightStyle.Default), Category("Appearance"),
		  Description("Specifies how selected and hot-tracked items are highlighted within the control's popup window.")]
		public virtual HighlightStyle HighlightedItemStyle { 
			get { return this.highlightedItemStyle; } 
			set {
				if(HighlightedItemStyle == value) return;
				highlightedItemStyle = value;
				OnPropertiesChanged();
			}
		}
		[ DefaultValue(SVUColorText.Native), Category("Behavior"),
		  Description("Gets or sets the value indicating the type of display text describing the selected color.")]
		public SVUColorText ColorText { 
			get { return this.colorText; }
			set {
				if(ColorText == value) return;
				this.colorText = value;
				OnPropertiesChanged();
			}
		}
		[ DefaultValue(DevExpress.Utils.HorzAlignment.Near), Category("Behavior"),
		  Description("Specifies the alignment of the preview color box within the control's edit region.")]
		public DevExpress.Utils.HorzAlignment ColorAlignment {
			get { return colorAlignment; }
			set {
				if(ColorAlignment == value) return;
				colorAlignment = value;
				OnPropertiesChanged();
			}
		}
		[Browsable(false)]
		public override DevExpress.Utils.HorzAlignment DefaultAlignment { get { return DevExpress.Utils.HorzAlignment.Near; } }	
		/// <summary>
		/// Checks the value's type in order: a color is returned as it is, an int goes through
		/// FromArgb, and a string goes through FromString. A string that fails to parse, null or
		/// any other type gives SVUColor.Empty.
		/// </summary>
		protected internal virtual SVUColor ConvertToColor(object editValue){
			if(editValue is Color) return (Color)editValue;
			if(editValue is int) return Color.FromArgb((int)editValue);
			if(editValue is string) {
				try {
					return Color.FromString(editValue.ToString());
				}
				catch {}
			}
			return Color.Empty;
		}
		/// <summary>
		/// With StoreColorAsInteger set, an int is kept as it is and a color becomes its ARGB
		/// integer. Anything else, even a color string, becomes Empty's ARGB value. Otherwise the
		/// value is normalised through ConvertToColor.
		/// </summary>
		protected internal virtual object ConvertToEditValue(object val){
			if(StoreColorAsInteger) {
				if(val is int) return val;
				if(val is Color) return ((Color)val).ToArgb();
				return Color.Empty.ToArgb();
			}
			return ConvertToColor(val);
		}
		/// <summary>
		/// The fields are written directly between BeginUpdate and EndUpdate, so change
		/// notifications are batched instead of each setter firing its own. The source's
		/// ColorChanged handlers are also added to this item.
		/// </summary>
		public override void Assign(RepositoryItem item) {
			RepositoryItemSVUColorEdit source = item as RepositoryItemSVUColorEdit;
			BeginUpdate();
			try {
				base.Assign(item);
				if(source == null) return;
				this.colorAlignment = source.ColorAlignment;
				this.highlightedItemStyle = source.highlightedItemStyle;
				this.colorText = source.ColorText;
				this.customColors = (SVUColor[])source.CustomColors.Clone();
				this.storeColorAsInteger = source.StoreColorAsInteger;
				this.showColorDialog = source.ShowColorDialog;
				this.showCustomColors = source.ShowCustomColors;
				this.showWebColors = source.ShowWebColors;
				this.showSystemColors = source.ShowSystemColors;
			}
			finally {
				EndUpdate();
			}
			Events.AddHandler(colorChanged, source.Events[colorChanged]);
		}
		/// <summary>
		/// Reports Tab, Shift+Tab, Enter and the arrow keys as needed by the open popup, so they go
		/// to the popup for navigation rather than to the host.
		/// </summary>
		protected override bool NeededKeysPopupContains(Keys key) {
			switch(key){
				case Keys.Tab :
				case Keys.Enter :
				case Keys.Left :
				case Keys.Up :
				case Keys.Right :
				case Keys.Down :
				case Keys.Tab | Keys.Shift :
					return true;
			}
			return base.NeededKeysPopupContains(key);
		}
		/// <summary>
		/// A formatted color or int is shown either as its ARGB integer, when ColorText is Numeric,
		/// or through GetColorDisplayText. For example, an int value of 255 in Numeric mode is
		/// shown as "255". Any other value that no handler processed is shown as an empty string.
		/// </summary>
		public override string GetDisplayText(FormatInfo format, object editValue) {
			ConvertEditValueEventArgs e = DoFormatEditValue(editValue);
			if(e.Value is Color || e.Value is int) { 
				Color color = e.Value is Color ? (Color)e.Value : Color.FromArgb((int)e.Value);
				if (ColorText == SVUColorText.Numeric) 
					return color.ToArgb().ToString();
				return GetColorDisplayText(color);
			}
			if(!e.Handled) return string.Empty;
			if(e.Value is string) return (string)e.Value;
			if(e.Value == null || e.Value == DBNull.Value) return string.Empty;
			return e.Value.ToString();
		}
		protected virtual string GetColorDisplayText(SVUColor editValue) {
			return editValue.ToString();
		}
		/// <summary>
		/// Turning off the inherited format and parse steps leaves the conversion of edit values to
		/// GetDisplayText and the conversion methods above.
		/// </summary>
		protected override bool AllowFormatEditValue { get { return false; } }
		protected override bool AllowParseEditValue { get { return false; } }
		[ Category("Events"), Description("Occurs after the value of the ColorEdit.Color property has been changed.")]
		public event EventHandler ColorChanged {
			add { Events.AddHandler(colorChanged, value); }
			remove { Events.RemoveHandler(colorChanged, value); }
		}
		/// <summary>
		/// Each edit value change raises ColorChanged right after the inherited event, so
		/// subscribers to either event see every change.
		/// </summary>
		protected override void RaiseEditValueChangedCore(EventArgs e) {
			base.RaiseEditValueChangedCore(e);
			RaiseColorChanged(e);
		}
		/// <summary>
		/// Looks up the handlers under the shared key and raises them with the sender that
		/// GetEventSender returns.
		/// </summary>
		protected internal virtual void RaiseColorChanged(EventArgs e) {
			EventHandler handler = (EventHandler)Events[colorChanged];
			if(handler != null) handler(GetEventSender(), e);
		}
	}
}
