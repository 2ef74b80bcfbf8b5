/*
 * Stores five inverse quantization factors, for positions, normals, texture coordinates, diffuse
 * colours and specular colours, and reads or writes them as five 32-bit floats in that fixed
 * order.
 */
namespace BrireLix.Spatial.U3D
{
    /// <summary>
    /// Because this is a struct, a copy taken from a property or a local has its own fields, so
    /// calling Read on a copy leaves the original untouched.
    /// </summary>
    public struct InverseQuantization
    {
        #region Fields

        private float positionInverseQuant;
        private float normalInverseQuant;
        private float textureCoordInverseQuant;
        private float diffuseColourInverseQuant;
        private float specularColourInverseQuant;

        #endregion

        #region Properties
        public float PositionInverseQuant
        {
            get { return positionInverseQuant; }
            set { positionInverseQuant = value; }
        }
        public float NormalInverseQuant
        {
            get { return normalInverseQuant; }
            set { normalInverseQuant = value; }
        }
        public float TextureCoordInverseQuant
        {
            get { return textureCoordInverseQuant; }
            set { textureCoordInverseQuant = value; }
        }
        public float DiffuseColourInverseQuant
        {
            get { return diffuseColourInverseQuant; }
            set { diffuseColourInverseQuant = value; }
        }
        public float SpecularColourInverseQuant
        {
            get { return specularColourInverseQuant; }
            set { specularColourInverseQuant = value; }
        }
        #endregion

        #region Methods

        public void Read(BitStreamRead bsr)
        {
            // The order must stay the same as in Write; there is no tag or count, so a mismatch
            // would shift every later field in the stream.
            bsr.ReadF32(out this.positionInverseQuant); 
            bsr.ReadF32(out this.normalInverseQuant);
            bsr.ReadF32(out this.textureCoordInverseQuant); 
            bsr.ReadF32(out this.diffuseColourInverseQuant); 
            bsr.ReadF32(out this.specularColourInverseQuant); 
        }

        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteF32(this.positionInverseQuant);
            bsw.WriteF32(this.normalInverseQuant);
            bsw.WriteF32(this.textureCoordInverseQuant);
            bsw.WriteF32(this.diffuseColourInverseQuant);
            bsw.WriteF32(this.specularColourInverseQuant);
        }
        #endregion
    }
}
