// MSGraphics' members of IGraphics that MSGraphics.Elements.cs lacks: panning and zooming a view (zero-based view numbers, as the
// other members take them), and the custom fonts as the other version of MSGraphics (MSGraphics.cs, left out) lists them.
using System;
using System.Collections.Generic;
using Bentley.Interop.MicroStationDGN;
using Bentley.MstnPlatformNET.InteropServices;

namespace BrireLix.MineModeller.Connect.MSGAL
{
    public partial class MSGraphics
    {
        public void PanTo(int viewNumber, double x, double y, double z)
        {
            View view = Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1];
            view.Center = new Point3d { X = x, Y = y, Z = z };
            view.Redraw();
        }

        public void ZoomTo(int viewNumber, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            View view = Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1];
            view.Center = new Point3d { X = (xMin + xMax) / 2, Y = (yMin + yMax) / 2, Z = (zMin + zMax) / 2 };
            view.Extents = new Point3d { X = Math.Abs(xMax - xMin), Y = Math.Abs(yMax - yMin), Z = Math.Abs(zMax - zMin) };
            view.Redraw();
        }

        public IEnumerable<string> CustomFonts()
        {
            for (int i = 0; i < Utilities.ComApp.ActiveDesignFile.Fonts.Count; i++)
            {
                Font fnt = Utilities.ComApp.ActiveDesignFile.Fonts[i + 1];
                if (fnt.Type == MsdFontType.msdFontTypeSHX)
                    yield return "True: " + fnt.Name;
                else if (fnt.Type == MsdFontType.msdFontTypeMicroStation)
                    yield return "Shape: " + fnt.Name;
            }
        }
    }
}
