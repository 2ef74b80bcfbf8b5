/*
 * Hosts an SVUColor value in a drop-down editor whose conversions all go through its
 * RepositoryItemSVUColorEdit Properties. Values assigned to EditValue are normalized by
 * ConvertToEditValue, and Color reads them back through ConvertToColor, so both properties stay
 * consistent. Text typed by the user is parsed into a color the same way. The popup is a
 * PopupSVUColorEditForm, and ColorChanged handlers are stored on Properties.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using System.Windows.Forms.Design;
using DevExpress.Utils.About;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Camera;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;

namespace BrireLix.Spatial.Controls
{
    [DefaultBindingPropertyEx("Color")]
    [DefaultProperty("Color")]
    [ToolboxBitmap(typeof(BaseEdit), "Bitmaps256.ColorEdit.bmp"), Description("Displays colors in the drop-down window."), ToolboxTabName("DX.23.2: Common Controls")]
    public class SVUColorEdit : PopupBaseEdit
    {
        public SVUColorEdit()
        {
            // Both value fields start as SVUColor.Empty, so Color reads Empty before anything is
            // assigned.
            fEditValue = fOldEditValue = SVUColor.Empty;
        }
        [Browsable(false)]
        public override string EditorTypeName { get { return RepositoryItemSVUColorEdit.SVUColorEditName; } }
        [Description("Gets settings specific to the color editor."), Category("Properties"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        new public RepositoryItemSVUColorEdit Properties { get { return base.Properties as RepositoryItemSVUColorEdit; } }
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text { get { return base.Text; } set { base.Text = value; } }
        /// <summary>
        /// Designer serialization check: a value that is not an SVUColor is always written, and an
        /// SVUColor is written only when it is not Empty.
        /// </summary>
        bool ShouldSerializeEditValue()
        {
            if (!(EditValue is SVUColor)) return true;
            return Color != SVUColor.Empty;
        }
        [Browsable(false)]
        public override object EditValue { get { return base.EditValue; } set { base.EditValue = Properties.ConvertToEditValue(value); } }
        [Category("Appearance"), Description("Gets or sets the currently selected color."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false)]
        public SVUColor Color { get { return Properties.ConvertToColor(EditValue); } set { EditValue = value; } }
        protected override PopupBaseForm CreatePopupForm() { return new PopupSVUColorEditForm(this); }
        protected override object ExtractParsedValue(ConvertEditValueEventArgs e)
        {
            return Properties.ConvertToColor(e.Value);
        }
        protected override bool AllowPopupTabOut { get { return false; } }
        /// <summary>
        /// The popup opens only when at least one of the custom, web or system color sets is
        /// enabled; with all three off it returns false regardless of the base rule.
        /// </summary>
        protected override bool CanShowPopup { get { return Properties.ShowCustomColors || Properties.ShowWebColors || Properties.ShowSystemColors ? base.CanShowPopup : false; } }
        #region Events
        [Category("Events"), Description("Occurs after the value of the ColorEdit.Color property has been changed.")]
        new public event EventHandler ColorChanged { add { Properties.ColorChanged += value; } remove { Properties.ColorChanged -= value; } }
        #endregion
    }
}
