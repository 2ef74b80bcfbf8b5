/*
 * Holds four single-precision texture coordinate components as public mutable fields.
 */
namespace BrireLix.Spatial.U3D
{
    public struct TextureCoordinate
    {
        public float U;
        public float V;
        public float S;
        public float T;
    }
}
