/*
 * Represents a view node block: a node name, a map of named perspective transforms, a view
 * resource name, projection attribute bits, clip distances, one projection field picked by those
 * bits, a viewport rectangle, and lists of backdrop and overlay texture placements. ReadData and
 * WriteData walk the same order, writing each list and the map after its count and reading into
 * cleared collections. Floating values are held as doubles and travel as 32-bit floats. The
 * attribute bits must be set before writing, since they decide which projection field goes into
 * the stream.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class ViewNode : DataBlock
    {
        /// <summary>
        /// OnePoint is 6, the Orthographic and TwoPoint bits together, so the switches match it as
        /// a whole value rather than bit by bit.
        /// </summary>
        [Flags]
        public enum ViewAttributes : uint
        {
            Default = 0,
            Percentage = 1,
            Orthographic = 2,
            TwoPoint=4,
            OnePoint=6
        }
        string viewNodeName = "";
        string viewResourceName = "";
        /// <summary>
        /// Keyed by node name using StringKeyComparer. Dictionary.Add throws when a key that this
        /// comparer treats as equal appears twice, so a stream that repeats a name fails the read.
        /// </summary>
        Dictionary<string,PerspectiveTransform> transforms = new Dictionary<string,PerspectiveTransform>(new StringKeyComparer());
        /// <summary>
        /// The defaults pick the orthographic projection and a 45-degree field of view, so a new
        /// node writes the orthographic height unless Attributes is changed.
        /// </summary>
        ViewAttributes attributes = ViewAttributes.Orthographic;
        double nearClip;
        double farClip;
        double fov = 45.0;
        double orthoHeight;
        SPoint3D projVector;
        double vWid;
        double vHeight;
        double vX;
        double vY;
        List<TexturePlacement> backdrops = new List<TexturePlacement>();
        List<TexturePlacement> overlays = new List<TexturePlacement>();

        public ViewNode()
        {
            this.BlockType = DataBlockType.ViewNode;
        }
        public string ViewNodeName { get { return viewNodeName; } set { viewNodeName = value; } }
        public string ViewResourceName { get { return viewResourceName; } set { viewResourceName = value; } }
        public ViewAttributes Attributes { get { return attributes; } set { attributes = value; } }
        public double NearClip { get { return nearClip; } set { nearClip = value; } }
        public double FarClip { get { return farClip; } set { farClip = value; } }
        public double FOVDegrees { get { return fov; } set { fov = value; } }
        public double OrthographicHeight { get { return orthoHeight; } set { orthoHeight = value; } }
        public SPoint3D ProjectionVector { get { return projVector; } set { projVector = value; } }
        public double ViewPortWidth { get { return vWid; } set { vWid = value; } }
        public double ViewPortHeight { get { return vHeight; } set { vHeight = value; } }
        public double ViewPortHorizontalPos { get { return vX; } set { vX = value; } }

        public List<TexturePlacement> BackDrops { get { return backdrops; } }
        public List<TexturePlacement> Overlays { get { return overlays; } }
        /// <summary>
        /// The order is node name, transform count and name-transform pairs, resource name,
        /// attributes, near and far clip, the projection field, the four viewport floats, then the
        /// backdrop list and the overlay list, each after its count.
        /// </summary>
        public override void ReadData(BitStreamRead bsr)
        {
            bsr.ReadString(out viewNodeName);
            float fv = 0.0f;
            uint count;
            bsr.ReadU32(out count);
            // Cleared so that a second read replaces the transforms instead of adding to them.
            transforms.Clear();
            for (int x = 0; x < count; x++)
            {
                string nodeName;
                bsr.ReadString(out nodeName);
                PerspectiveTransform p;
                bsr.ReadTransform(out p);
                transforms.Add(nodeName, p);
            }
            bsr.ReadString(out viewResourceName);
            bsr.ReadU32(out count);
            attributes = (ViewAttributes)count;
            bsr.ReadF32(out fv);
            nearClip = fv;
            bsr.ReadF32(out fv);
            farClip = fv;
            // Only one projection field is present, selected by the projection bits of the attributes.
            // The percentage bit does not change which projection field is read.
            switch (attributes & ~ViewAttributes.Percentage)
            {
                // After masking, attributes 0 or 1 give 0 and read the field of view, and 2 or 3
                // give 2 and read the orthographic height. Values 4 or 5 give 4, and 6 or 7 give
                // 6, both reading a three-float projection vector. A value such as 8 matches no
                // case and reads no projection field.
                case ViewAttributes.Percentage:
                case ViewAttributes.Default:
                    bsr.ReadF32(out fv);
                    fov = fv;
                    break;
                case ViewAttributes.TwoPoint:
                case ViewAttributes.OnePoint:
                    bsr.ReadF32(out fv);
                    projVector.X = fv;
                    bsr.ReadF32(out fv);
                    projVector.Y = fv;
                    bsr.ReadF32(out fv);
                    projVector.Z = fv;
                    break;
                case ViewAttributes.Orthographic:
                    bsr.ReadF32(out fv);
                    orthoHeight = fv;
                    break;
            }
            // The viewport follows: width, height, then horizontal and vertical position.
            bsr.ReadF32(out fv);
            vWid = fv;
            bsr.ReadF32(out fv);
            vHeight = fv;
            bsr.ReadF32(out fv);
            vX = fv;
            bsr.ReadF32(out fv);
            vY = fv;
            bsr.ReadU32(out count);
            backdrops.Clear();
            // Backdrops come before overlays; each entry is a full TexturePlacement record read by
            // TexturePlacement.Read.
            for (int x = 0; x < count; x++)
            {
                TexturePlacement tp = new TexturePlacement();
                tp.Read(bsr);
                backdrops.Add(tp);
            }
            bsr.ReadU32(out count);
            overlays.Clear();
            for (int x = 0; x < count; x++)
            {
                TexturePlacement tp = new TexturePlacement();
                tp.Read(bsr);
                overlays.Add(tp);
            }
            return;
        }

        /// <summary>
        /// Mirrors ReadData. The same masked switch picks the projection field, so the attributes
        /// decide which one of fov, the vector or the height is written, and the other two are not
        /// stored.
        /// </summary>
        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteString(viewNodeName);
            bsw.WriteU32((uint)transforms.Count);
            // Each pair is written as the name string followed by its transform, matching the read
            // loop.
            foreach (KeyValuePair<string,PerspectiveTransform> p in transforms)
            {
                bsw.WriteString(p.Key);
                bsw.WriteTransform(p.Value);
            }
            bsw.WriteString(viewResourceName);
            bsw.WriteU32((uint)attributes);
            bsw.WriteF32((float)nearClip);
            bsw.WriteF32((float)farClip);
            switch (attributes & ~ViewAttributes.Percentage)
            {
                case ViewAttributes.Percentage:
                case ViewAttributes.Default:
                    bsw.WriteF32((float)fov);
                    break;
                case ViewAttributes.TwoPoint:
                case ViewAttributes.OnePoint:
                    bsw.WriteF32((float)projVector.X);
                    bsw.WriteF32((float)projVector.Y);
                    bsw.WriteF32((float)projVector.Z);
                    break;
                case ViewAttributes.Orthographic:
                    bsw.WriteF32((float)orthoHeight);
                    break;
            }
            bsw.WriteF32((float)vWid);
            bsw.WriteF32((float)vHeight);
            bsw.WriteF32((float)vX);
            bsw.WriteF32((float)vY);
            bsw.WriteU32((uint)backdrops.Count);
            foreach (TexturePlacement tp in backdrops)
            {
                tp.Write(bsw);
            }
            bsw.WriteU32((uint)overlays.Count);
            foreach (TexturePlacement tp in overlays)
            {
                tp.Write(bsw);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append(", View: ");
            sb.Append(viewNodeName);
            sb.Append(", Resource: ");
            sb.Append(viewResourceName);
            sb.Append(", Attributes: ");
            sb.Append(attributes.ToString());
            sb.Append(", Near: ");
            sb.Append(nearClip.ToString());
            sb.Append(", Far: ");
            sb.Append(farClip.ToString());
            // Unlike in the read and write paths, the value is not masked here: 1 prints the field
            // of view, while 3 matches no case and prints no projection field.
            switch (attributes)
            {
                case ViewAttributes.Percentage:
                case ViewAttributes.Default:
                    sb.Append(", FOV: ");
                    sb.Append(fov.ToString());
                    break;
                case ViewAttributes.TwoPoint:
                case ViewAttributes.OnePoint:
                    sb.Append(", Vec: ");
                    sb.Append(projVector.ToString());
                    break;
                case ViewAttributes.Orthographic:
                    sb.Append(", OrthoHeight: ");
                    sb.Append(orthoHeight.ToString());
                    break;
            }
            sb.Append(", W: ");
            sb.Append(vWid.ToString());
            sb.Append(", H: ");
            sb.Append(vHeight.ToString());
            sb.Append(", PX: ");
            sb.Append(vX.ToString());
            sb.Append(", PY: ");
            sb.Append(vY.ToString());
            // Backdrops follow their heading without a line break, while overlays start on a new
            // line; the final Replace strips NUL characters from the whole text.
            sb.Append("\r\nBackdrops:");
            foreach (TexturePlacement tp in backdrops)
            {
                sb.Append(tp.ToString());
                sb.Append("\r\n");
            }
            sb.Append("\r\nOverLays:\r\n");
            foreach (TexturePlacement tp in overlays)
            {
                sb.Append(tp.ToString());
                sb.Append("\r\n");
            }
            sb.Append("\r\n");

            return sb.Replace("\0", "").ToString();
        }
    }
}
