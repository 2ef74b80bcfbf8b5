// The two "Add Selected" handlers frmCutAndFill's layout hooks (not in the sources): each adds the scene's selected surfaces to its list.
using System;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.SurfaceIQ
{
	public partial class frmCutAndFill
	{
		// Only TINs: the cut and fill run casts every listed item to TinZ.
		private static readonly GeometryTypeCode[] SurfaceTypes = { GeometryTypeCode.TIN_Z };

		private void cmdAddBaseSelected_Click(object e, EventArgs s)
		{
			ctlBaseSurfaces.AddSelectedGeometries(SurfaceTypes);
		}

		private void cmdAddNewSelected_Click(object e, EventArgs s)
		{
			ctlNewSurfaces.AddSelectedGeometries(SurfaceTypes);
		}
	}
}
