/*
 * Describes one texture placed on a view: its name, blend, counter-clockwise rotation, location,
 * registration offsets and scale. Values are held as doubles but travel as 32-bit floats, so a
 * write-and-read round trip narrows them. Write and Read use the same field order.
 */
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class TexturePlacement
    {
        string textureName = "";
        double textureBlend;
        double rotationRadCCW;
        SPoint2D location;
        /// <summary>
        /// The registration values are the only whole-number fields, and they travel as signed
        /// 32-bit integers.
        /// </summary>
        int registrationX =0;
        int registrationY=0;
        double scaleX;
        double scaleY;
        public TexturePlacement()
        {
        }
        public string TextureName { get { return textureName; } set { textureName = value; } }
        public double TextureBlend { get { return textureBlend; } set { textureBlend = value; } }
        public double RotationRadCCW { get { return rotationRadCCW; } set { rotationRadCCW = value; } }
        public SPoint2D Location { get { return location; } set { location = value; } }
        public int RegistrationX { get { return registrationX; } set { registrationX = value; } }
        public int RegistrationY { get { return registrationY; } set { registrationY = value; } }
        public double ScaleX { get { return scaleX; } set { scaleX = value; } }
        public double ScaleY { get { return scaleY; } set { scaleY = value; } }
        /// <summary>
        /// The order is name, blend, rotation, location x and y, registration x and y, then scale x
        /// and y. Each double is cast to float, so 0.1 reads back as about 0.100000001.
        /// </summary>
        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteString(textureName);
            bsw.WriteF32((float)textureBlend);
            bsw.WriteF32((float)rotationRadCCW);
            bsw.WriteF32((float)location.X);
            bsw.WriteF32((float)location.Y);
            bsw.WriteI32(registrationX);
            bsw.WriteI32(registrationY);
            bsw.WriteF32((float)scaleX);
            bsw.WriteF32((float)scaleY);
        }
        /// <summary>
        /// Each float is read into one temporary and widened to double; the location is set one
        /// coordinate at a time.
        /// </summary>
        public void Read(BitStreamRead bsr)
        {
            bsr.ReadString(out textureName);
            float fv;
            bsr.ReadF32(out fv);
            textureBlend = fv;
            bsr.ReadF32(out fv);
            rotationRadCCW = fv;
            bsr.ReadF32(out fv);
            location.X = fv;
            bsr.ReadF32(out fv);
            location.Y = fv;
            bsr.ReadI32(out registrationX);
            bsr.ReadI32(out registrationY);
            bsr.ReadF32(out fv);
            scaleX = fv;
            bsr.ReadF32(out fv);
            scaleY = fv;
        }
        /// <summary>
        /// Single-line text with no trailing line break; ViewNode adds the line breaks between
        /// entries.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Texture: ");
            sb.Append(textureName);
            sb.Append(", Blend: ");
            sb.Append(textureBlend);
            sb.Append(", Rot: ");
            sb.Append(rotationRadCCW);
            sb.Append(", Loc: ");
            sb.Append(location.ToString());
            sb.Append(", RegX: ");
            sb.Append(registrationX);
            sb.Append(", RegY: ");
            sb.Append(registrationY);
            sb.Append(", SX: ");
            sb.Append(scaleX);
            sb.Append(", SY: ");
            sb.Append(scaleY);
            return sb.ToString();
        }

    }

}
