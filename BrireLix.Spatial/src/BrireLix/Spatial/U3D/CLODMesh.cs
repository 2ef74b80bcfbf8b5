/*
 * Models a mesh data block with its bone hierarchy and moves it to and from the arithmetic-coded
 * bit streams. CLODMesh.ReadData and WriteData visit the header fields in one fixed order,
 * delegating to the nested description objects, then handle the skeleton as a count followed by
 * each bone's record. Bone.Read and Bone.Write mirror each other field for field, with two
 * optional groups switched by attribute flags. On writing, bones are reordered so every parent
 * precedes its children, with Bone.Marked as per-write scratch state.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.U3D {
    /// <summary>
    /// Holds one bone's name, parent link, pose and constraint values; only the attribute flags
    /// change which fields are serialized.
    /// </summary>
    public class Bone {
        [Flags]
        public enum BoneAttributes : uint {
            LinkCountLength = 0x00000001,
            StartEndJoint = 0x00000002,
            XRotationActive = 0x00000004,
            XRotationLimited = 0x00000008,
            YRotationActive = 0x00000010,
            YRotationLimited = 0x00000020,
            ZRotationActive = 0x00000040,
            ZRotationLimited = 0x00000080
        }

        /// <summary>
        /// Scratch flag that CLODMesh.WriteData uses to record which bones have already been placed
        /// in the output order.
        /// </summary>
        private bool marked;
        private float boneLength;
        private float boneDisplacementX;
        private float boneDisplacementY;
        private float boneDisplacementZ;
        private float boneOrientationW;
        private float boneOrientationX;
        private float boneOrientationY;
        private float boneOrientationZ;
        private uint boneLinkCount;
        private float boneLinkLength;
        private float startJointCenterU;
        private float startJointCenterV;
        private float startJointScaleU;
        private float startJointScaleV;
        private float endJointCenterU;
        private float endJointCenterV;
        private float endJointScaleU;
        private float endJointScaleV;
        private float rotationConstraintXMax;
        private float rotationConstraintXMin;
        private float rotationConstraintYMax;
        private float rotationConstraintYMin;
        private float rotationConstraintZMax;
        private float rotationConstraintZMin;
        private string boneName = "";
        /// <summary>
        /// CLODMesh.WriteData treats an empty parent name as no parent, so a new bone is a root
        /// until ParentBoneName is set.
        /// </summary>
        private string parentBoneName = "";
        /// <summary>
        /// A new bone has LinkCountLength set by default, so Write emits link count and length
        /// unless that flag is cleared.
        /// </summary>
        private Bone.BoneAttributes attributes = BoneAttributes.LinkCountLength;

        public Bone() {
        }

        public bool Marked {
            get { return marked; }
            set { marked = value; }
        }
        public string BoneName {
            get { return boneName; }
            set { boneName = value; }
        }
        public string ParentBoneName {
            get { return parentBoneName; }
            set { parentBoneName = value; }
        }
        public Bone.BoneAttributes Attributes {
            get { return attributes; }
            set { attributes = value; }
        }
        public float BoneLength {
            get { return boneLength; }
            set { boneLength = value; }
        }
        public float BoneDisplacementX {
            get { return boneDisplacementX; }
            set { boneDisplacementX = value; }
        }
        public float BoneDisplacementY {
            get { return boneDisplacementY; }
            set { boneDisplacementY = value; }
        }
        public float BoneDisplacementZ {
            get { return boneDisplacementZ; }
            set { boneDisplacementZ = value; }
        }
        public float BoneOrientationW {
            get { return boneOrientationW; }
            set { boneOrientationW = value; }
        }
        public float BoneOrientationX {
            get { return boneOrientationX; }
            set { boneOrientationX = value; }
        }
        public float BoneOrientationY {
            get { return boneOrientationY; }
            set { boneOrientationY = value; }
        }
        public float BoneOrientationZ {
            get { return boneOrientationZ; }
            set { boneOrientationZ = value; }
        }
        public uint BoneLinkCount {
            get { return boneLinkCount; }
            set { boneLinkCount = value; }
        }
        public float BoneLinkLength {
            get { return boneLinkLength; }
            set { boneLinkLength = value; }
        }
        public float StartJointCenterU {
            get { return startJointCenterU; }
            set { startJointCenterU = value; }
        }
        public float StartJointCenterV {
            get { return startJointCenterV; }
            set { startJointCenterV = value; }
        }
        public float StartJointScaleU {
            get { return startJointScaleU; }
            set { startJointScaleU = value; }
        }
        public float StartJointScaleV {
            get { return startJointScaleV; }
            set { startJointScaleV = value; }
        }
        public float EndJointCenterU {
            get { return endJointCenterU; }
            set { endJointCenterU = value; }
        }
        public float EndJointCenterV {
            get { return endJointCenterV; }
            set { endJointCenterV = value; }
        }
        public float EndJointScaleU {
            get { return endJointScaleU; }
            set { endJointScaleU = value; }
        }
        public float EndJointScaleV {
            get { return endJointScaleV; }
            set { endJointScaleV = value; }
        }
        public float RotationConstraintXMax {
            get { return rotationConstraintXMax; }
            set { rotationConstraintXMax = value; }
        }
        public float RotationConstraintXMin {
            get { return rotationConstraintXMin; }
            set { rotationConstraintXMin = value; }
        }
        public float RotationConstraintYMax {
            get { return rotationConstraintYMax; }
            set { rotationConstraintYMax = value; }
        }
        public float RotationConstraintYMin {
            get { return rotationConstraintYMin; }
            set { rotationConstraintYMin = value; }
        }
        public float RotationConstraintZMax {
            get { return rotationConstraintZMax; }
            set { rotationConstraintZMax = value; }
        }
        public float RotationConstraintZMin {
            get { return rotationConstraintZMin; }
            set { rotationConstraintZMin = value; }
        }

        public void Read(BitStreamRead bsr) {
            bsr.ReadString(out boneName);
            bsr.ReadString(out parentBoneName);
            bsr.ReadU32(out uint attributeValue);
            // The U32 is cast to the enum without checking, so unknown bits are kept as they are.
            attributes = (BoneAttributes)attributeValue;
            bsr.ReadF32(out boneLength);
            bsr.ReadF32(out boneDisplacementX);
            bsr.ReadF32(out boneDisplacementY);
            bsr.ReadF32(out boneDisplacementZ);
            bsr.ReadF32(out boneOrientationW);
            bsr.ReadF32(out boneOrientationX);
            bsr.ReadF32(out boneOrientationY);
            bsr.ReadF32(out boneOrientationZ);

            // Link count and length are present only with this flag; without it these fields keep
            // their previous values.
            if ((attributes & BoneAttributes.LinkCountLength) != 0) {
                bsr.ReadU32(out boneLinkCount);
                bsr.ReadF32(out boneLinkLength);
            }
            // Eight joint floats follow only with StartEndJoint: start center, start scale, end
            // center and end scale.
            if ((attributes & BoneAttributes.StartEndJoint) != 0) {
                bsr.ReadF32(out startJointCenterU);
                bsr.ReadF32(out startJointCenterV);
                bsr.ReadF32(out startJointScaleU);
                bsr.ReadF32(out startJointScaleV);
                bsr.ReadF32(out endJointCenterU);
                bsr.ReadF32(out endJointCenterV);
                bsr.ReadF32(out endJointScaleU);
                bsr.ReadF32(out endJointScaleV);
            }

            // The six rotation limits are always present, whatever the rotation flags say.
            bsr.ReadF32(out rotationConstraintXMax);
            bsr.ReadF32(out rotationConstraintXMin);
            bsr.ReadF32(out rotationConstraintYMax);
            bsr.ReadF32(out rotationConstraintYMin);
            bsr.ReadF32(out rotationConstraintZMax);
            bsr.ReadF32(out rotationConstraintZMin);
        }
        public void Write(BitStreamWrite bsw) {
            bsw.WriteString(boneName);
            bsw.WriteString(parentBoneName);
            // Attributes must precede the optional groups because Read decides from them whether
            // those groups exist.
            bsw.WriteU32((uint)attributes);
            bsw.WriteF32(boneLength);
            bsw.WriteF32(boneDisplacementX);
            bsw.WriteF32(boneDisplacementY);
            bsw.WriteF32(boneDisplacementZ);
            bsw.WriteF32(boneOrientationW);
            bsw.WriteF32(boneOrientationX);
            bsw.WriteF32(boneOrientationY);
            bsw.WriteF32(boneOrientationZ);

            if ((attributes & BoneAttributes.LinkCountLength) != 0) {
                bsw.WriteU32(boneLinkCount);
                bsw.WriteF32(boneLinkLength);
            }
            if ((attributes & BoneAttributes.StartEndJoint) != 0) {
                bsw.WriteF32(startJointCenterU);
                bsw.WriteF32(startJointCenterV);
                bsw.WriteF32(startJointScaleU);
                bsw.WriteF32(startJointScaleV);
                bsw.WriteF32(endJointCenterU);
                bsw.WriteF32(endJointCenterV);
                bsw.WriteF32(endJointScaleU);
                bsw.WriteF32(endJointScaleV);
            }

            bsw.WriteF32(rotationConstraintXMax);
            bsw.WriteF32(rotationConstraintXMin);
            bsw.WriteF32(rotationConstraintYMax);
            bsw.WriteF32(rotationConstraintYMin);
            bsw.WriteF32(rotationConstraintZMax);
            bsw.WriteF32(rotationConstraintZMin);
        }

    }

    /// <summary>
    /// Two resolution bounds serialized as U32s, minimum first.
    /// </summary>
    public struct CLODDescription {
        private uint minimumResolution;
        private uint maximumResolution;

        public uint MinimumResolution {
            get { return minimumResolution; }
            set { minimumResolution = value; }
        }
        public uint MaximumResolution {
            get { return maximumResolution; }
            set { maximumResolution = value; }
        }

        public void Read(BitStreamRead bsr) {
            // Being a struct, Read changes only the instance it is called on. CLODMesh calls it on
            // its field, not through the property, so the decoded values stick.
            bsr.ReadU32(out minimumResolution);
            bsr.ReadU32(out maximumResolution);
        }
        public void Write(BitStreamWrite bsw) {
            bsw.WriteU32(minimumResolution);
            bsw.WriteU32(maximumResolution);
        }
    }

    public class CLODMesh : DataBlock {
        private uint chainIndex;
        /// <summary>
        /// Bones are keyed by name through StringKeyComparer, and names must be unique under that
        /// comparer because ReadData uses Add.
        /// </summary>
        private Dictionary<string, Bone> skeleton = new Dictionary<string, Bone>(new StringKeyComparer());
        private string meshName = "";
        private MeshDescription maxMeshDescription = new MeshDescription();
        private CLODDescription clodDescription;
        private QualityFactors qualityFactors;
        private InverseQuantization inverseQuantization;
        private ResourceParameters resourceParameters;

        public CLODMesh() {
            BlockType = DataBlockType.CLODMesh;
        }

        public string MeshName {
            get { return meshName; }
            set { meshName = value; }
        }
        public uint ChainIndex {
            get { return chainIndex; }
            set { chainIndex = value; }
        }
        public MeshDescription MaxMeshDescription {
            get { return maxMeshDescription; }
            set { maxMeshDescription = value; }
        }
        /// <summary>
        /// The getter returns a copy of the struct, so calling Read or setting a property on the
        /// returned value leaves this mesh unchanged; assign a whole value instead.
        /// </summary>
        public CLODDescription CLODDescription {
            get { return clodDescription; }
            set { clodDescription = value; }
        }
        public QualityFactors QualityFactors {
            get { return qualityFactors; }
            set { qualityFactors = value; }
        }
        public InverseQuantization InverseQuantization {
            get { return inverseQuantization; }
            set { inverseQuantization = value; }
        }
        public ResourceParameters ResourceParameters {
            get { return resourceParameters; }
            set { resourceParameters = value; }
        }
        /// <summary>
        /// Exposes the live dictionary, so callers change the skeleton through it.
        /// </summary>
        public Dictionary<string, Bone> Skeleton {
            get { return skeleton; }
        }

        public override void ReadData(BitStreamRead bsr) {
            // This field order must match WriteData exactly; each nested object consumes its own
            // fields from the same stream.
            bsr.ReadString(out meshName);
            bsr.ReadU32(out chainIndex);
            maxMeshDescription.Read(bsr);
            clodDescription.Read(bsr);
            qualityFactors.Read(bsr);
            inverseQuantization.Read(bsr);
            resourceParameters.Read(bsr);
            // Bones from an earlier read are discarded before new ones are added.
            skeleton.Clear();

            // The bone section is read only while the word cursor is before the last word of data,
            // so a block ending after the resource parameters leaves the skeleton empty.
            if (bsr.DataPosition < (bsr.DataSize - 1)) {
                bsr.ReadU32(out uint boneCount);
                for (int i = 0; i < boneCount; ++i) {
                    Bone bone = new Bone();
                    bone.Read(bsr);
                    // Dictionary.Add throws ArgumentException on a repeated bone name.
                    skeleton.Add(bone.BoneName, bone);
                }
            }
        }
        public override void WriteData(BitStreamWrite bsw) {
            bsw.WriteString(meshName);
            bsw.WriteU32(chainIndex);
            maxMeshDescription.Write(bsw);
            clodDescription.Write(bsw);
            qualityFactors.Write(bsw);
            inverseQuantization.Write(bsw);
            resourceParameters.Write(bsw);

            // The count is always written, even for an empty skeleton, and equals the number of
            // bones written below.
            bsw.WriteU32((uint)skeleton.Count);
            // Marks from a previous write are cleared first; otherwise those bones would count as
            // already placed and be skipped.
            foreach (Bone bone in skeleton.Values) {
                bone.Marked = false;
            }
            List<Bone> orderedBones = new List<Bone>();
            bool pending;
            // Each pass appends every unplaced bone whose parent is empty or already placed,
            // repeating until a pass finds nothing unplaced. With A as root, B under C and C under
            // A, enumerated A, B, C: pass 1 places A then C, pass 2 places B, and pass 3 ends,
            // giving A, C, B.
            do {
                pending = false;
                foreach (Bone bone in skeleton.Values) {
                    if (!bone.Marked) {
                        pending = true;
                        // Every nonempty parent name must be a skeleton key, or the indexer throws
                        // KeyNotFoundException. Parent links must not form a cycle, since such
                        // bones never get marked and pending stays true.
                        if (bone.ParentBoneName == "" || skeleton[bone.ParentBoneName].Marked) {
                            bone.Marked = true;
                            orderedBones.Add(bone);
                        }
                    }
                }
            }
            while (pending);

            // Bones are written parent first, so a reader meets every parent before its children.
            foreach (Bone bone in orderedBones) {
                bone.Write(bsw);
            }
        }

        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.ToString());
            builder.Append(", CLODMesh: ");
            builder.Append(meshName);
            builder.Append(", Index: ");
            builder.Append(chainIndex);
            builder.Append("\r\n");
            // Every NUL character is removed from the finished text, including any in the base
            // string or the mesh name.
            return builder.Replace("\0", "").ToString();
        }
    }
}
