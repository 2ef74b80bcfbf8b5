/*
 * Collects, for one triangle corner, lists of attribute indices with one entry per face, so entry
 * i of each list belongs to face i. CLODMeshContinuation.WriteData reads PositionIndices and
 * NormalIndices this way. Each element of TextureIndices is itself a list of indices.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.U3D
{
    public class CornerInfo
    {
        #region Fields

        private List<uint> posisionIndices = new List<uint>();
        private List<uint> normIndices = new List<uint>();
        private List<uint> diffIndices = new List<uint>();
        private List<uint> specIndices = new List<uint>();
        private List<List<uint>> textureIndices = new List<List<uint>>();

        #endregion

        #region Constructors

        public CornerInfo()
        {
        }

        #endregion

        #region Properties

        public List<uint> PositionIndices
        {
            get { return posisionIndices; }
        }
        public List<uint> NormalIndices
        {
            get { return normIndices; }
        }
        public List<uint> DiffuseIndices
        {
            get { return diffIndices; }
        }
        public List<uint> SpecularIndices
        {
            get { return specIndices; }
        }
        public List<List<uint>> TextureIndices
        {
            get { return textureIndices; }
        }

        #endregion
    }
}
