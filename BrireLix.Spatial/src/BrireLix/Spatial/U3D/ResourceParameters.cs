/*
 * Holds three float parameters for normals (crease, update and tolerance), moved through a bit
 * stream as three 32-bit floats.
 */
namespace BrireLix.Spatial.U3D
{
    public struct ResourceParameters
    {
        private float normalCreasePar;
        public float NormalCreasePar { get { return normalCreasePar; } set { normalCreasePar = value; } }
        private float normalUpdatePar;
        public float NormalUpdatePar { get { return normalUpdatePar; } set { normalUpdatePar = value; } }
        private float normalTolerancePar;
        public float NormalTolerancePar { get { return normalTolerancePar; } set { normalTolerancePar = value; } }
        /// <summary>
        /// Fields are read and written in the same order, crease, update, tolerance, with no
        /// validation of their values.
        /// </summary>
        public void Read(BitStreamRead bsr)
        {
            bsr.ReadF32(out normalCreasePar);
            bsr.ReadF32(out normalUpdatePar);
            bsr.ReadF32(out normalTolerancePar);
        }
        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteF32(normalCreasePar);
            bsw.WriteF32(normalUpdatePar);
            bsw.WriteF32(normalTolerancePar);
        }
    }
}
