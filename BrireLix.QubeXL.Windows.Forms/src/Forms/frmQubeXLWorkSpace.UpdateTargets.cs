/*
 * Part of the workspace form that lazily yields every other open form implementing IUIUpdate as an
 * update target.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : DevExpress.XtraBars.Ribbon.RibbonForm, IUIUpdate, IStoryBoard, IViewState
    {
        private IEnumerable<IUIUpdate> UpdateTargets()
        {
            foreach (Form form in Application.OpenForms)
            {
                // The workspace implements IUIUpdate itself and is excluded here.
                if (form is IUIUpdate target && form != this)
                    yield return target;
            }
        }
    }
}
