/*
 * Holds one mesh continuation block: a mesh name, a chain index, a base mesh description, vertex
 * attribute arrays and per-face corner indices. ReadData restores only the name, the chain index
 * and the base description. WriteData emits those three and then every array and face record into
 * the block's bit stream. DataBlock.Write drives WriteData, so the lists and all three Corners
 * entries must be filled before a block with faces is written.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class CLODMeshContinuation : DataBlock
    {
        #region Fields

        private uint chainIndex;
        private string meshName = "";
        private BaseMeshDescription meshDescription = new BaseMeshDescription();
        private List<SPoint3D> positionArray = new List<SPoint3D>();
        private List<SPoint3D> normalArray = new List<SPoint3D>();
        private List<RGBAColour> diffuseArr = new List<RGBAColour>();
        private List<RGBAColour> specularArr = new List<RGBAColour>();
        private List<TextureCoordinate> textureArr = new List<TextureCoordinate>();
        private List<uint> faceShadingList = new List<uint>();
        /// <summary>
        /// Three slots, one per triangle corner. They start null and must each be assigned before
        /// WriteData runs with any face shading IDs, because it dereferences corners[0], corners[1]
        /// and corners[2] for every face.
        /// </summary>
        private CornerInfo[] corners = new CornerInfo[3];

        #endregion

        #region Construtors
        public CLODMeshContinuation()
        {
            this.BlockType = DataBlockType.CLODMeshContinuation;
        }
        #endregion

        #region Properties

        public string MeshName
        {
            get { return meshName; }
            set { meshName = value; }
        }
        public uint ChainIndex
        {
            get { return chainIndex; }
            set { chainIndex = value; }
        }
        public BaseMeshDescription BaseMeshDescription
        {
            get { return meshDescription; }
            set { meshDescription = value; }
        }
        public List<SPoint3D> Positions
        {
            get { return positionArray; }
        }
        public List<SPoint3D> Normals
        {
            get { return normalArray; }
        }
        public List<RGBAColour> DiffuseColours
        {
            get { return diffuseArr; }
        }
        public List<RGBAColour> SpecularColours
        {
            get { return specularArr; }
        }
        public List<TextureCoordinate> TextureCoordinates
        {
            get { return textureArr; }
        }
        public List<uint> FaceShadingIDs
        {
            get { return faceShadingList; }
        }
        public CornerInfo[] Corners
        {
            get { return corners; }
        }
        #endregion

        #region Methods

        public override void ReadData(BitStreamRead bsr)
        {
            // Reads the first three fields in the order WriteData writes them; the attribute lists
            // and the corners are left as they were.
            bsr.ReadString(out this.meshName);
            bsr.ReadU32(out this.chainIndex);

            this.meshDescription.Read(bsr);
        }
        public override void WriteData(BitStreamWrite bsw)
        {
            int i, j;
            CornerInfo ci;

            bsw.WriteString(this.meshName);
            bsw.WriteU32(this.chainIndex);
            this.meshDescription.Write(bsw);

            // The arrays are written back to back with no element counts of their own, and each
            // component is cast to a 32-bit float.
            foreach (SPoint3D p in positionArray)
            {
                bsw.WriteF32((float)p.X);
                bsw.WriteF32((float)p.Y);
                bsw.WriteF32((float)p.Z);
            }
            foreach (SPoint3D p in normalArray)
            {
                bsw.WriteF32((float)p.X);
                bsw.WriteF32((float)p.Y);
                bsw.WriteF32((float)p.Z);
            }
            foreach (RGBAColour c in diffuseArr)
            {
                bsw.WriteF32((float)c.Red);
                bsw.WriteF32((float)c.Green);
                bsw.WriteF32((float)c.Blue);
                bsw.WriteF32((float)c.Alpha);
            }
            foreach (RGBAColour c in specularArr)
            {
                bsw.WriteF32((float)c.Red);
                bsw.WriteF32((float)c.Green);
                bsw.WriteF32((float)c.Blue);
                bsw.WriteF32((float)c.Alpha);
            }
            foreach (TextureCoordinate t in textureArr)
            {
                bsw.WriteF32((float)t.U);
                bsw.WriteF32((float)t.V);
                bsw.WriteF32((float)t.S);
                bsw.WriteF32((float)t.T);
            }
            // Writes one record per face: its shading ID in adaptive context 1, then, for each of
            // the three corners, the face's position index and, only when the description has
            // normals, its normal index. Each corner's lists must hold at least
            // FaceShadingIDs.Count entries.
            for (i = 0; i < faceShadingList.Count; ++i)
            {
                bsw.WriteCompressedU32(1, faceShadingList[i]);
                for (j = 0; j < 3; ++j)
                {
                    ci = corners[j];
                    // ContextManager treats a context at or above StaticFull as static, with a
                    // total of context minus StaticFull, so 50 positions give context 1074 and a
                    // total of 50.
                    bsw.WriteCompressedU32(Constants.StaticFull + meshDescription.PositionCount, ci.PositionIndices[i]);
                    if (meshDescription.NormalCount > 0)
                    {
                        bsw.WriteCompressedU32(Constants.StaticFull + meshDescription.NormalCount, ci.NormalIndices[i]);
                    }
                }
            }

        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(", CLODMeshCont: ");
            sb.Append(meshName);
            sb.Append(", Index: ");
            sb.Append(chainIndex);
            sb.Append("\r\n");

            // Removes NUL characters, such as any carried in the mesh name, from the finished
            // text.
            return sb.Replace("\0", "").ToString();
        }

        #endregion
    }
}
