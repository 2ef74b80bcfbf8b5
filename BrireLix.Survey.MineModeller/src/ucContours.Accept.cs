using System;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModeller
{
    public partial class ucContours
    {
        private sealed partial class ContourState
        {
            /// <summary>
            /// The default label filter of a filled contour: a boundary ring is labelled when it runs along the contour's own
            /// level (each vertex at Item.Level), not along the edge of the surveyed area.
            /// </summary>
            public bool Accept(LineStringZ ring)
            {
                if (ring.VertexCount < 2)
                    return false;
                for (int i = 0; i < ring.VertexCount; i++)
                    if (Math.Abs(ring[i].Z - Item.Level) > 1e-6)
                        return false;
                return true;
            }
        }
    }
}
