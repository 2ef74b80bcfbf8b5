/*
 * Holds the file header block: version numbers, profile flags, declaration size, file size,
 * character encoding and an optional unit scale. ReadData and WriteData handle the fields in one
 * fixed order. Both include the unit scale only when the profile has the DefinedUnits flag, so
 * Profile must be set before writing for the scale to be kept.
 */
namespace BrireLix.Spatial.U3D
{
    public class FileHeader : DataBlock
    {
        #region Fields

        private ushort majorVersion;
        private ushort minorVersion;
        private ProfileType profileType;
        private uint declarationSize;
        private ulong fileSize;
        private uint characterEncoding;
        /// <summary>
        /// Stays 0 on a new instance and is left unchanged by ReadData when the profile lacks
        /// DefinedUnits, but ToString prints it either way.
        /// </summary>
        private double unitScale;

        #endregion

        #region Constructors

        public FileHeader()
        {
            this.BlockType = DataBlockType.FileHeader;
        }
        #endregion

        #region Properties

        public ushort MajorVersion
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }
        public ushort MinorVersion
        {
            get { return minorVersion; }
            set { minorVersion = value; }
        }
        public ProfileType Profile
        {
            get { return profileType; }
            set { profileType = value; }
        }
        public uint DeclarationSize
        {
            get { return declarationSize; }
            set { declarationSize = value; }
        }
        public ulong FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }
        public uint CharacterEncoding
        {
            get { return characterEncoding; }
            set { characterEncoding = value; }
        }
        public double UnitsScalingFactor
        {
            get { return unitScale; }
            set { unitScale = value; }
        }

        #endregion

        #region Methods

        public override void ReadData(BitStreamRead bsr)
        {
            bsr.ReadU16(out majorVersion);
            bsr.ReadU16(out minorVersion);
            uint pt;
            bsr.ReadU32(out pt);
            // The raw value is cast, so unnamed bit combinations are kept as they are and written
            // back unchanged.
            profileType = (ProfileType)pt;
            bsr.ReadU32(out declarationSize);
            bsr.ReadU64(out fileSize);
            bsr.ReadU32(out characterEncoding);
            // Uses the same flag test as WriteData, keeping the two layouts identical.
            if ((profileType & ProfileType.DefinedUnits) != 0)
            {
                bsr.ReadF64(out unitScale);
            }
        }
        /// <summary>
        /// The field order must stay identical to ReadData, because the stream carries no field
        /// tags.
        /// </summary>
        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteU16(majorVersion);
            bsw.WriteU16(minorVersion);
            bsw.WriteU32((uint)profileType);
            bsw.WriteU32(declarationSize);
            bsw.WriteU64(fileSize);
            bsw.WriteU32(characterEncoding);
            if ((profileType & ProfileType.DefinedUnits) != 0)
            {
                bsw.WriteF64(unitScale);
            }
        }
        public override string ToString()
        {
            return base.ToString() + ", FileSize: " + this.FileSize.ToString() +
                ", Major version: " + this.MajorVersion.ToString() +
                ", Minor version: " + this.MinorVersion.ToString() +
                ", Profile: " + this.Profile.ToString() +
                ", Units Scaling Factor: " + this.UnitsScalingFactor.ToString();
        }

        #endregion
    }
}
