/*
 * Tab control for the colour popup that never takes focus itself and always starts with three
 * blank pages. The builder fills these pages by position, so their order is fixed.
 */
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTab;

namespace BrireLix.Spatial.Controls
{
    [ToolboxItem(false)]
    public class SVUColorEditTabControlBase : XtraTabControl {
        public SVUColorEditTabControlBase() {
            TabStop = false;
            AppearancePage.Header.TextOptions.HAlignment = HorzAlignment.Center;
            TabPages.AddRange(new XtraTabPage[] { new XtraTabPage(), new XtraTabPage(), new XtraTabPage() });
        }
        protected override bool AllowTabFocus { get { return false; } }
        protected internal virtual void ProcessTabKey(KeyEventArgs tabArgs) { 
            // Adds the Control modifier so a plain Tab reaches the control's key handling as
            // Ctrl+Tab; the builder sends Tab here and marks it handled.
            OnKeyDown(new KeyEventArgs(tabArgs.KeyData | Keys.Control));
        }
        protected internal virtual void SelectPageByCaption(string caption) {
            // The first page whose caption matches wins; if none matches, the selection stays
            // unchanged.
            for(int i = 0; i < TabPages.Count; i++) {
                if(TabPages[i].Text == caption) {
                    SelectedTabPage = TabPages[i]; return;
                }
            }
        }
        protected internal virtual void InitShowTabHeader() {
            if(ViewInfo.VisiblePagesCount > 1)
                ShowTabHeader = DefaultBoolean.True;
            else
                ShowTabHeader = DefaultBoolean.False;
        }
    }
}
