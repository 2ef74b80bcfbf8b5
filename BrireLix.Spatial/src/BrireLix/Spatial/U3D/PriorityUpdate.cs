/*
 * Carries a single unsigned 32-bit priority value as a data block, read and written as one field.
 */
namespace BrireLix.Spatial.U3D
{
    public class PriorityUpdate : DataBlock
    {
        uint priority;
        public PriorityUpdate()
        {
            this.BlockType = DataBlockType.PriorityUpdate;
        }
        /// <summary>
        /// ReadData overwrites this value each time it runs.
        /// </summary>
        public uint Priority1 { get { return priority; } set { priority = value; } }

        public override void ReadData(BitStreamRead bsr)
        {
            bsr.ReadU32(out priority);
        }

        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteU32(priority);
        }

        public override string ToString()
        {
            return base.ToString() + ", Priority: " + priority.ToString();
        }

    }
}
