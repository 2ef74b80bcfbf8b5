/*
 * Describes a mesh as attribute flags, a base mesh description and a list of shading descriptions.
 * Read and Write use the same order: the flags as a uint, the base description, the shading count,
 * then each shading description.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.U3D
{
    public class MeshDescription
    {
        #region Fields

        public enum MeshAttributes : uint
        {
            Default = 0,
            /// <summary>
            /// A flag value; Read casts the raw uint, so any other bits survive a read followed by
            /// a write.
            /// </summary>
            ExcludeNormals = 1
        }

        private MeshAttributes meshAttributes;
        private BaseMeshDescription meshDescription = new BaseMeshDescription();
        private List<ShadingDesription> shadingDescriptions = new List<ShadingDesription>();

        #endregion

        #region Constructors

        public MeshDescription()
        {
        }
        #endregion

        #region Properties

        public MeshAttributes Attributes
        {
            get { return meshAttributes; }
            set { meshAttributes = value; }
        }
        public BaseMeshDescription BaseDescription
        {
            get { return meshDescription; }
            set { meshDescription = value; }
        }
        public List<ShadingDesription> ShadingDescriptions
        {
            get { return shadingDescriptions; }
        }

        #endregion

        #region Methods

 
        public void Read(BitStreamRead bsr)
        {
            uint val;
            bsr.ReadU32(out val);
            meshAttributes = (MeshAttributes)val;
            meshDescription.Read(bsr);
            uint cnt;

            bsr.ReadU32(out cnt);

            // Cleared before reading so that a reused instance holds only the descriptions just
            // read; each entry is a new object.
            shadingDescriptions.Clear();
            int i;
            for (i = 0; i < cnt; ++i)
            {
                ShadingDesription sd = new ShadingDesription();
                sd.Read(bsr);
                shadingDescriptions.Add(sd);
            }
        }
        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteU32((uint)meshAttributes);
            meshDescription.Write(bsw);
            // The count is taken from the list itself, so it always matches the entries that
            // follow.
            bsw.WriteU32((uint)shadingDescriptions.Count);
            foreach (ShadingDesription sd in shadingDescriptions)
            {
                sd.Write(bsw);
            }
        }

        #endregion
    }
}
