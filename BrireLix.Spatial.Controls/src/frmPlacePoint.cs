// The window MoveGeometries opens (exists nowhere else): the point placer (ucPlacePoint) on the scene manager, moving
// the geometries handed to it to the coordinates, direction or distance/bearing typed or picked.
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class frmPlacePoint : Form
    {
        private readonly ucPlacePoint ctlPlacePoint = new ucPlacePoint { Dock = DockStyle.Fill };

        public frmPlacePoint()
        {
            Text = "Place Point";
            Width = 420;
            Height = 300;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Controls.Add(ctlPlacePoint);
        }

        public SceneManager Manager
        {
            get { return ctlPlacePoint.Manager; }
            set { ctlPlacePoint.Manager = value; }
        }

        public ucPlacePoint PlacePoint => ctlPlacePoint;

        /// <summary>The marker shown at the placed point (null: none).</summary>
        public Marker EditMarker
        {
            get { return ctlPlacePoint.EditMarker; }
            set { ctlPlacePoint.EditMarker = value; }
        }

        /// <summary>The geometries that move together, from their common centroid.</summary>
        public void SetEditedGeometries(IEnumerable<Geometry> geometries) => ctlPlacePoint.SetEditedGeometry(geometries);
    }
}
