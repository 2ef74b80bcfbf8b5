/*
 * Popup window that hosts the builder's tab control and answers the builder's questions about the
 * owning editor through IPopupSVUColorEdit. The builder is created in the constructor, before
 * Initialize adds its control. ShowPopupForm lets the builder select the current colour before the
 * base class shows the window. The chosen value comes back only through ResultValue, which reads
 * the builder's result.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTab;
using DevExpress.LookAndFeel;

namespace BrireLix.Spatial.Controls
{
    public class PopupSVUColorEditForm : PopupBaseForm, IPopupSVUColorEdit
    {
        private PopupSVUColorBuilder popupColorEditBuilder;
        public PopupSVUColorEditForm(SVUColorEdit ownerEdit) : base(ownerEdit) {
            // CreatePopupColorEditBuilder is virtual, and the builder's constructor calls back
            // into CreateTabControl and CreateColorListBox. Overrides of these therefore run
            // before a derived class's constructor body.
            this.popupColorEditBuilder = CreatePopupColorEditBuilder();
            Initialize();
        }
        /// <summary>
        /// No minimum, so the form takes exactly the size CalcFormSizeCore works out from the
        /// content.
        /// </summary>
        protected override Size MinFormSize { get { return Size.Empty; } }
        protected virtual void Initialize() {
            Controls.Add(PopupColorBuilder.EmbeddedControl);
        }
        protected virtual ColorEditTabControl CreateTabControl() {
            return new ColorEditTabControl();
        }
        protected virtual SVUColorListBox CreateColorListBox() {
            return new SVUColorListBox();
        }
        protected virtual PopupSVUColorBuilder CreatePopupColorEditBuilder() {
            return new PopupSVUColorBuilder(this);
        }
        public override void ShowPopupForm() {
            PopupColorBuilder.OnShowPopup();
            base.ShowPopupForm();
        }
        public override void HidePopupForm() {
            base.HidePopupForm();
        }
        protected override Size CalcFormSizeCore() {
            return CalcFormSize(PopupColorBuilder.CalcContentSize());
        }
        public override bool AllowMouseClick(Control control, Point mousePosition) {
            if(base.AllowMouseClick(control, mousePosition)) return true;
            // While the cells control holds LockFocus, clicks are accepted even when the base
            // check rejects them; FormContainsFocus uses the same flag.
            return CellsControl.LockFocus;
        }
        public override void ProcessKeyDown(KeyEventArgs e) {
            // Base handling runs first, and the builder skips the key if the base marked it
            // handled.
            base.ProcessKeyDown(e);
            PopupColorBuilder.ProcessKeyDown(e);
        }
        #region Properties
        [Category("Focus")]
        public override bool FormContainsFocus { get { return base.FormContainsFocus || CellsControl.LockFocus; } }
        protected override Control EmbeddedControl { get { return PopupColorBuilder.EmbeddedControl; } }
        [Browsable(false)]
        public XtraTabControl TabControl { get { return PopupColorBuilder.TabControl; } }
        [Category("Properties")]
        public new RepositoryItemSVUColorEdit Properties { get { return base.Properties as RepositoryItemSVUColorEdit; } }
        [Category("Appearance")]
        public override object ResultValue { get { return PopupColorBuilder.ResultValue; } }
        [Browsable(false)]
        public new SVUColorEdit OwnerEdit { get { return base.OwnerEdit as SVUColorEdit; } }
        private SVUColorCellsControl CellsControl { get { return PopupColorBuilder.CellsControl; } }
        protected PopupSVUColorBuilder PopupColorBuilder {
            get { return popupColorEditBuilder; }
        }
        #endregion
        #region IPopupSVUColorEdit Members
        bool IPopupSVUColorEdit.IsPopupOpen {
            get { return OwnerEdit.IsPopupOpen; }
        }
        void IPopupSVUColorEdit.ClosePopup() {
            OwnerEdit.ClosePopup();
        }
        SVUColor IPopupSVUColorEdit.Color {
            get { return OwnerEdit.Color; }
        }
        object IPopupSVUColorEdit.EditValue {
            get { return OwnerEdit.EditValue; }
        }
        /// <summary>
        /// Left empty, so colour changes in the popup reach the editor only through ResultValue.
        /// </summary>
        void IPopupSVUColorEdit.OnColorChanged() {
        }
        SVUColorEditTabControlBase IPopupSVUColorEdit.CreateTabControl() {
            return CreateTabControl();
        }
        SVUColorListBox IPopupSVUColorEdit.CreateColorListBox() {
            return CreateColorListBox();
        }
        /// <summary>
        /// The owning editor's look and feel, so the builder's assignments copy the editor's
        /// style.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get { return OwnerEdit.LookAndFeel; } }
        #endregion
        /// <summary>
        /// Concrete tab control returned by CreateTabControl; it adds nothing to the base.
        /// </summary>
        protected class ColorEditTabControl : SVUColorEditTabControlBase {
            public ColorEditTabControl() : base() { }

        }
    }
}
