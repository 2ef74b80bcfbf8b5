/*
 * Holds the settings of a color-picking popup editor and registers that editor once, from the
 * static constructor. The item stores the popup options, sixteen custom color slots and whether
 * the edit value is kept as a color or as an ARGB integer. Values move through ConvertToColor and
 * ConvertToEditValue, which accept a color, an ARGB integer or a parsable string and fall back to
 * an empty color. For printing, GetBrick builds a panel holding a text brick and a solid color
 * swatch image, cached by size, value and style.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors.Registrator;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Accessibility;
using System.ComponentModel;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls
{
    [UserRepositoryItem("RepositoryItemSVUColorEdit")]
    public class RepositoryItemSVUColorEdit : RepositoryItemPopupBase
    {

        #region Registering
        /// <summary>
        /// Runs once before the type is first used, so the editor class is registered before any
        /// instance of this repository item exists.
        /// </summary>
        static RepositoryItemSVUColorEdit()
        {
            RegisterSVUColorEdit();
        }

        public static void RegisterSVUColorEdit()
        {
            // Pairs the editor control, this repository item, the popup view info and a button
            // painter under the same name that EditorTypeName returns, so the two calls must keep
            // the same argument.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(StringTable.alp(-136172360), 
                typeof(SVUColorEdit), typeof(RepositoryItemSVUColorEdit), typeof(DevExpress.XtraEditors.ViewInfo.PopupBaseEditViewInfo),
                new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true));
        }

        #endregion

        /// <summary>
        /// Backing field for ColorAlignment; Assign copies it directly.
        /// </summary>
        private DevExpress.Utils.HorzAlignment fPicSizeMode;

        /// <summary>
        /// These defaults match the DefaultValue attributes on the properties. The custom palette
        /// starts as sixteen empty slots, which ShouldSerializeCustomColors reports as nothing to
        /// save.
        /// </summary>
        public RepositoryItemSVUColorEdit()
        {
            fStoreColorAsInteger = false;
            fShowColorDialog = true;
            fHighlightedItemStyle = HighlightStyle.Default;
            fTextEditStyle = TextEditStyles.DisableTextEditor;
            fPicSizeMode = DevExpress.Utils.HorzAlignment.Near;
            fColorText = SVUColorText.Native;
            fCustomColors = new SVUColor[16];
            fShowCustomColors = fShowWebColors = fShowSystemColors = true;
            for (int i = 0; i < 16; i++)
                fCustomColors[i] = SVUColor.Empty;
        }

        /// <summary>
        /// Round-trips a cached print image through a memory stream in its own format to get a
        /// System.Drawing image; null input yields null, which GetBrickImage reads as a cache miss.
        /// </summary>
        private System.Drawing.Image ConvertImage(DevExpress.Drawing.DXImage img)
        {
            if (img == null) return null;
            var stream = new MRUMemoryStream();
            img.Save(stream, img.ImageFormat);
            return System.Drawing.Image.FromStream(stream);
        }

        protected System.Drawing.Image GetBrickImage(SVUColorEditViewInfo ceVi, PrintCellHelperInfo info)
        {
            // The key combines the swatch bounds size, edit value, AutoHeight, border style,
            // enabled state and editor type name, so cells that differ in any of these get
            // separate cached images.
            var key = new DevExpress.Utils.MultiKey(ceVi.Bounds.Size, info.EditValue, this.AutoHeight, this.BorderStyle,
                Enabled, EditorTypeName);
            var cachedImage = ConvertImage(GetCachedPrintImage(key, info.PS));
            if (cachedImage != null) return cachedImage;
            // On a miss, draws a bitmap the size of the color box filled with the value's color,
            // adds it to the print cache and returns the converted copy.
            using (var graphicsHelper = new BitmapGraphicsHelper(ceVi.ColorBoxRect.Width, ceVi.ColorBoxRect.Height))
            {
                SVUColor editValue = ConvertToColor(info.EditValue);
                using (var brush = new SolidBrush(Color.FromArgb(editValue.ToArgb())))
                    graphicsHelper.Graphics.FillRectangle(
                        brush,
                        graphicsHelper.Graphics.ClipBounds);
                return ConvertImage(AddImageToPrintCache(key, graphicsHelper.MemSafeBitmap, info.PS));
            }
        }

        public override DevExpress.XtraPrinting.VisualBrick GetBrick(PrintCellHelperInfo info)
        {
            // Prepares a print-mode view info; the rest of the method reads the text and color box
            // rectangles from it.
            var curVI = PreparePrintViewInfo(info, false) as SVUColorEditViewInfo;
            var panel = CreatePanelBrick(info, false);
            var brText = this.CreateTextBrick(info);
            brText.Text = info.DisplayText;
            brText.Sides = BorderSide.None;
            // Both child bricks are placed by mapping view-info rectangles into the cell's print
            // rectangle, so text and swatch keep their on-screen layout.
            brText.Rect = GetInPanelrect(info.Rectangle, curVI.ColorTextRect);
            panel.Bricks.Add(brText);
            var brImage = this.CreateImageBrick(info, DevExpress.XtraPrinting.BrickStyle.CreateDefault());
            brImage.Image = GetBrickImage(curVI, info);
            brImage.Sides = DevExpress.XtraPrinting.BorderSide.None;
            brImage.Rect = GetInPanelrect(info.Rectangle, curVI.ColorBoxRect);
            panel.Bricks.Add(brImage);
            return panel;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This item is obsolete")]
        public new RepositoryItemSVUColorEdit Properties
        {
            // Returns the item itself, so code written against Properties still works on the
            // repository item directly.
            get { return this; }
        }

        [Browsable(false)]
        public override string EditorTypeName { get { return StringTable.alp(-136172360); } }

        /// <summary>
        /// Overridden to declare DisableTextEditor as the default, matching the constructor, so the
        /// edit box normally shows text that cannot be typed into.
        /// </summary>
        [DefaultValue(TextEditStyles.DisableTextEditor)]
        [Category("Behavior"), Description("Gets or sets the style in which text is displayed in the control's edit box.")]
        public override TextEditStyles TextEditStyle
        {
            get { return base.TextEditStyle; }
            set { base.TextEditStyle = value; }
        }

        /// <summary>
        /// Designer serialization hook: the palette is written only when at least one slot differs
        /// from SVUColor.Empty, compared by integer value.
        /// </summary>
        protected virtual bool ShouldSerializeCustomColors()
        {
            for (int i = 0; i < CustomColors.Length; i++)
            {
                if ((int)CustomColors[i] != (int)SVUColor.Empty)
                    return true;
            }
            return false;
        }

        private SVUColor[] fCustomColors;

        [Category("Behavior"), Description("Gets or sets an array of user-defined colors to display in the Custom panel of the dropdown window.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SVUColor[] CustomColors
        {
            get { return fCustomColors; }
            set
            {
                // A null array or one not exactly sixteen long is ignored without error; an equal
                // palette is ignored too, so FireChanged runs only on a real change.
                if (value == null || value.Length != 16) return;
                if (AreColorsIdentical(CustomColors, value)) return;
                // Copies into the existing array instead of keeping the caller's, so later edits
                // to the passed array do not reach this item.
                Array.Copy(value, CustomColors, 16);
                FireChanged();
            }
        }

        internal string GetEditorName()
        {
            return StringTable.alp(-136172331);
        }

        /// <summary>
        /// Compares slot by slot through the integer conversion over arrA's length; both callers'
        /// arrays hold sixteen slots.
        /// </summary>
        private bool AreColorsIdentical(SVUColor[] arrA, SVUColor[] arrB)
        {
            for (int i = 0; i < arrA.Length; i++)
            {
                if ((int)arrA[i] != (int)arrB[i]) return false;
            }
            return true;
        }

        bool fStoreColorAsInteger;

        [DefaultValue(false), Category("Behavior"), Description("Gets or sets a value specifying the type of value returned by the ColorEdit.EditValue property.")]
        public virtual bool StoreColorAsInteger
        {
            get { return fStoreColorAsInteger; }
            set
            {
                if (StoreColorAsInteger == value) return;
                fStoreColorAsInteger = value;
                OnPropertiesChanged();
            }
        }

        bool fShowColorDialog;

        [DefaultValue(true), Category("Appearance"), Description("Gets or sets whether the standard color dialog is displayed when an end-user right-clicks on a custom color box within the dropdown window.")]
        public virtual bool ShowColorDialog
        {
            get { return fShowColorDialog; }
            set
            {
                if (ShowColorDialog == value) return;
                fShowColorDialog = value;
                OnPropertiesChanged();
            }
        }

        bool fShowCustomColors;

        [DefaultValue(true), Category("Appearance"), Description("Gets or sets whether the Custom tabbed page is visible.")]
        public virtual bool ShowCustomColors
        {
            get { return fShowCustomColors; }
            set
            {
                if (ShowCustomColors == value) return;
                fShowCustomColors = value;
                OnPropertiesChanged();
            }
        }

        bool fShowWebColors;

        [DefaultValue(true), Category("Appearance"), Description("Gets or sets whether the Web tabbed page is visible.")]
        public virtual bool ShowWebColors
        {
            get { return fShowWebColors; }
            set
            {
                if (ShowWebColors == value) return;
                fShowWebColors = value;
                OnPropertiesChanged();
            }
        }

        bool fShowSystemColors;

        [DefaultValue(true), Category("Appearance"), Description("Gets or sets whether the System tabbed page is visible.")]
        public virtual bool ShowSystemColors
        {
            get { return fShowSystemColors; }
            set
            {
                if (ShowSystemColors == value) return;
                fShowSystemColors = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Size PopupFormMinSize { get { return Size.Empty; } set { } }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Size PopupFormSize { get { return Size.Empty; } set { } }

        HighlightStyle fHighlightedItemStyle;

        [DefaultValue(HighlightStyle.Default), Category("Appearance"), Description("Specifies how selected and hot-tracked items are highlighted within the control's popup window.")]
        public virtual HighlightStyle HighlightedItemStyle
        {
            get { return fHighlightedItemStyle; }
            set
            {
                if (HighlightedItemStyle == value) return;
                fHighlightedItemStyle = value;
                OnPropertiesChanged();
            }
        }

        SVUColorText fColorText;

        [DefaultValue(SVUColorText.Native), Category("Behavior"), Description("Gets or sets the value indicating the type of display text describing the selected color.")]
        public SVUColorText ColorText
        {
            get { return fColorText; }
            set
            {
                if (ColorText == value) return;
                fColorText = value;
                OnPropertiesChanged();
            }
        }
        [DefaultValue(DevExpress.Utils.HorzAlignment.Near)]
        [Category("Behavior"), Description("Specifies the alignment of the preview color box within the control's edit region.")]
        public DevExpress.Utils.HorzAlignment ColorAlignment
        {
            get { return fPicSizeMode; }
            set
            {
                if (ColorAlignment == value) return;
                fPicSizeMode = value;
                 OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public override DevExpress.Utils.HorzAlignment DefaultAlignment
        {
            // Always Near, whatever ColorAlignment is set to.
            get { return DevExpress.Utils.HorzAlignment.Near; }
        }


        /// <summary>
        /// An SVUColor passes through, an int is read as ARGB, and a string goes to
        /// SVUColor.FromString; a string that fails to parse, null and any other type all give
        /// SVUColor.Empty.
        /// </summary>
        protected internal virtual SVUColor ConvertToColor(object editValue)
        {
            if (editValue is SVUColor) return (SVUColor)editValue;
            if (editValue is int) return SVUColor.FromArgb((int)editValue);
            if (editValue is string)
            {
                try
                {
                    return SVUColor.FromString((string)editValue);
                }
                catch { }
            }
            return SVUColor.Empty;
        }

        /// <summary>
        /// In integer mode an int passes through and a color becomes its ARGB value, while anything
        /// else, strings included, becomes the empty color's ARGB. Outside integer mode, conversion
        /// goes through ConvertToColor, which does parse strings.
        /// </summary>
        protected internal virtual object ConvertToEditValue(object val)
        {
            if (StoreColorAsInteger)
            {
                if (val is int) return val;
                if (val is SVUColor) return ((SVUColor)val).ToArgb();
                SVUColor color = SVUColor.Empty;
                return color.ToArgb();
            }
            else
                return ConvertToColor(val);
        }


        public override void Assign(RepositoryItem item)
        {
            RepositoryItemSVUColorEdit source = item as RepositoryItemSVUColorEdit;
            BeginUpdate();
            try
            {
                base.Assign(item);
                // Returning here still runs EndUpdate through finally, and it skips the handler
                // copy at the end, which reads source.Events.
                if (source == null) return;
                fPicSizeMode = source.ColorAlignment;
                fHighlightedItemStyle = source.fHighlightedItemStyle;
                fColorText = source.ColorText;
                // Cloned so the two items never share one palette array.
                fCustomColors = (SVUColor[])source.CustomColors.Clone();
                fStoreColorAsInteger = source.StoreColorAsInteger;
                fShowColorDialog = source.ShowColorDialog;
                fShowCustomColors = source.ShowCustomColors;
                fShowWebColors = source.ShowWebColors;
                fShowSystemColors = source.ShowSystemColors;
            }
            finally
            {
                EndUpdate();
            }
            // Adds the source's ColorChanged handlers to any already attached here instead of
            // replacing them.
            Events.AddHandler(EventColorChanged, source.Events[EventColorChanged]);
        }

        protected override bool NeededKeysPopupContains(Keys key)
        {
            // Reports Tab, Shift+Tab, Enter and the arrow keys as needed by the open popup; any
            // other key falls back to the base rules.
            switch (key)
            {
                case Keys.Tab:
                case Keys.Enter:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Shift | Keys.Tab:
                    return true;
            }
            return base.NeededKeysPopupContains(key);
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            // Color-like values win over the Handled flag. An SVUColor or int shows as the signed
            // ARGB integer in Native mode, so an ARGB of 0xFFFF0000 displays as -65536; other
            // modes use GetColorDisplayText.
            ConvertEditValueEventArgs ce = DoFormatEditValue(editValue);
            if (ce.Value is SVUColor || ce.Value is int)
            {
                SVUColor c = ce.Value is SVUColor ? (SVUColor)ce.Value : SVUColor.FromArgb((int)ce.Value);
                return (this.ColorText == SVUColorText.Native) ? c.ToArgb().ToString() : GetColorDisplayText(c);
            }
            // Any other value gets text only when the event was marked Handled; null and DBNull
            // then give an empty string.
            if (ce.Handled)
            {
                if (ce.Value is string) return (string)ce.Value;
                if (ce.Value == null || ce.Value == DBNull.Value) return string.Empty;
                return ce.Value.ToString();
            }
            else
                return string.Empty;
        }


        /// <summary>
        /// Overridable text for the non-Native modes; by default it uses SVUColor.ToString.
        /// </summary>
        protected virtual string GetColorDisplayText(SVUColor editValue)
        {
            return editValue.ToString();
        }

        protected override bool AllowFormatEditValue { get { return false; } }
        protected override bool AllowParseEditValue { get { return false; } }


        /// <summary>
        /// One static key shared by all items identifies the ColorChanged handlers in each item's
        /// Events list.
        /// </summary>
        static readonly object EventColorChanged = new object();

        [Description("Occurs after the value of the ColorEdit.Color property has been changed."),
        Category("Events")]
        public event EventHandler ColorChanged
        {
            add { Events.AddHandler(EventColorChanged, value); }
            remove { Events.RemoveHandler(EventColorChanged, value); }
        }

        /// <summary>
        /// Every edit value change also raises ColorChanged, after the base change handling.
        /// </summary>
        protected override void RaiseEditValueChangedCore(EventArgs e)
        {
            base.RaiseEditValueChangedCore(e);
            RaiseColorChanged(e);
        }

        protected internal virtual void RaiseColorChanged(EventArgs e)
        {
            // The sender comes from GetEventSender rather than being this item directly.
            EventHandler handler = (EventHandler)Events[EventColorChanged];
            if (handler != null)
                handler(this.GetEventSender(), e);
        }


    }

}
