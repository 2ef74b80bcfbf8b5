/*
 * Holds one drawing element as plain public fields: its type and class, color data, level, line
 * style and weight, links, geometry and tag data, with no logic of its own.
 */
using System;
using System.Drawing;
using BrireLix.Spatial;

namespace SpatialVUDGN
{
    public class DGNElement
    {
        public DGNElemType ElementType;
        public Int32 ElementID;
        public DGNElemClass ElementClass;
        public Int32 ColorNumber;
        public DGNColorMethod ColorMethod;
        public Color Color;
        public Color FillColor;
        public String Level;
        public Int32 LevelNumber;
        public Int32 LineStyle;
        public Int32 LineWeight;
        public Int32 EntityID;
        public Int32 MsLink;
        public Geometry Geometry;
        /// <summary>
        /// Null until assigned, since nothing here creates it.
        /// </summary>
        public DGNTagInfo TagInfo;
    }
}
