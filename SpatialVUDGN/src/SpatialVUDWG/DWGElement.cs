/*
 * Holds one drawing element as plain public fields: type and ID, color and transparency settings,
 * layer and block names, line type, scale and weight, links, geometry and an attribute set.
 */
using System;
using System.Drawing;
using BrireLix.Spatial;

namespace SpatialVUDWG
{
    public class DWGElement
    {
        public DWGElemType ElementType;
        public Int32 ElementID;
        public Int32 ColorID;
        public DWGColorMethod ColorMethod;
        public Color Color;
        public Color FillColor;
        public DWGTransparencyMethod TransparencyMethod;
        public Byte Transparency;
        public String Layer;
        public Int32 LayerID;
        public String Block;
        public String LineType;
        public Double LineTypeScale;
        public Int32 LineWeight;
        public Int32 EntityID;
        public Int32 MsLink;
        public Geometry Geometry;
        /// <summary>
        /// Null until assigned, since no set is created here.
        /// </summary>
        public DWGAttributeSet Attributes;
    }
}
