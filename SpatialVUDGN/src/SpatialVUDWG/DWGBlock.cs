/*
 * Holds one block's settings as public fields: name, usage, on, frozen and locked flags, color,
 * line style and weight, transparency, plot style and plot flag.
 */
using System;
using System.Drawing;

namespace SpatialVUDWG
{
    public class DWGBlock
    {
        public String Name;
        public Boolean InUse;
        public Boolean On;
        public Boolean Frozen;
        public Boolean Locked;
        public Color Color;
        public Int32 LineStyle;
        public Int32 LineWeight;
        public DWGTransparencyMethod TransparencyMethod;
        public Byte Transparency;
        public String PlotStyle;
        public Boolean Plottable;
    }
}
