/*
 * Describes one level as mutable public fields: name, description, number, default color, line
 * style and weight, visibility, priority and transparency, with no checks applied.
 */
using System;
using System.Drawing;

namespace SpatialVUDGN
{
    public class DGNLevel
    {
        public Int32 ElementID;
        public String Name;
        public String Description;
        public Int32 Number;
        public Color Color;
        public Int32 ColorNumber;
        public Int32 LineStyle;
        public Int32 LineWeight;
        public Boolean Visible;
        public Int32 Priority;
        public Int32 Transparency;
        public Int32 EntryID;
    }
}
