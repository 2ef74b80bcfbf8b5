/*
 * Stores a colour as four floats and moves them through a bit stream as four 32-bit floats.
 */
namespace BrireLix.Spatial.U3D
{
    public struct RGBAColour
    {
        private float red;
        public float Red { get { return red; } set { red = value; } }
        private float green;
        public float Green { get { return green; } set { green = value; } }
        private float blue;
        public float Blue { get { return blue; } set { blue = value; } }
        private float alpha;
        public float Alpha { get { return alpha; } set { alpha = value; } }
        /// <summary>
        /// The channel order on the stream is red, green, blue, alpha in both Read and Write, and
        /// no range is enforced on the values.
        /// </summary>
        public void Read(BitStreamRead bsr)
        {
            bsr.ReadF32(out red);
            bsr.ReadF32(out green);
            bsr.ReadF32(out blue);
            bsr.ReadF32(out alpha);
        }
        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteF32(red);
            bsw.WriteF32(green);
            bsw.WriteF32(blue);
            bsw.WriteF32(alpha);
        }

    }

}
