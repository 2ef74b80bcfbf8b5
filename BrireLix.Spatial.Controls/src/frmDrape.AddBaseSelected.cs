using System;

namespace BrireLix.Spatial.Controls
{
    public partial class frmDrape
    {
        /// <summary>
        /// "Add Selected Surfaces" (the layout names this handler; the first commit does not hold it): adds the scene's selected TIN surfaces to the base
        /// surfaces, which the drape merges as TINs.
        /// </summary>
        private void cmdAddBaseSelected_Click(object sender, EventArgs e)
        {
            ctlBaseSurfaces.AddSelectedGeometries(new[] { GeometryTypeCode.TIN_Z });
        }
    }
}
