using System;

namespace BrireLix.Spatial.Controls
{
    public partial class frmLayerOperations
    {
        /// <summary>Adds the scene's selected geometries to the drape surfaces.</summary>
        private void cmdAddSelectedDraped_Click(object sender, EventArgs e)
        {
            ctlDrapeSurfaces.AddSelectedGeometries();
        }
    }
}
