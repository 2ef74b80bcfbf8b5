/*
 * Holds six element counts of a mesh as 32-bit unsigned values and moves them through the
 * arithmetic-coded bit streams. Read and Write visit the fields in the same fixed order: faces,
 * positions, normals, diffuse, specular, texture coordinates. That order is the wire format, so
 * changing one side without the other misaligns every value that follows.
 */
namespace BrireLix.Spatial.U3D {
    public class BaseMeshDescription {
        private uint _FaceCount;
        private uint _PositionCount;
        private uint _NormalCount;
        private uint _DiffuseCount;
        private uint _SpecularCount;
        private uint _TextureCoordCount;

        public BaseMeshDescription() {
        }

        public uint FaceCount {
            get { return _FaceCount; }
            set { _FaceCount = value; }
        }
        public uint PositionCount {
            get { return _PositionCount; }
            set { _PositionCount = value; }
        }
        public uint NormalCount {
            get { return _NormalCount; }
            set { _NormalCount = value; }
        }
        public uint DiffuseCount {
            get { return _DiffuseCount; }
            set { _DiffuseCount = value; }
        }
        public uint SpecularCount {
            get { return _SpecularCount; }
            set { _SpecularCount = value; }
        }
        public uint TextureCoordCount {
            get { return _TextureCoordCount; }
            set { _TextureCoordCount = value; }
        }


        /// <summary>
        /// Each count goes through ReadU32, so it is decoded as four context-0 bytes, low byte
        /// first; a zero count is stored and read like any other value.
        /// </summary>
        public void Read(BitStreamRead bsr) {
            bsr.ReadU32(out _FaceCount);
            bsr.ReadU32(out _PositionCount);
            bsr.ReadU32(out _NormalCount);
            bsr.ReadU32(out _DiffuseCount);
            bsr.ReadU32(out _SpecularCount);
            bsr.ReadU32(out _TextureCoordCount);
        }
        public void Write(BitStreamWrite bsw) {
            bsw.WriteU32(_FaceCount);
            bsw.WriteU32(_PositionCount);
            bsw.WriteU32(_NormalCount);
            bsw.WriteU32(_DiffuseCount);
            bsw.WriteU32(_SpecularCount);
            bsw.WriteU32(_TextureCoordCount);
        }
    }
}
