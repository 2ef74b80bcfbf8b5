namespace BrireLix.Spatial.StreamFile
{
    /// <summary>
    /// This interface specifies the ability for the block object to be read and wrtten from disk
    /// </summary>
    public interface IBlockAccess
    {
        /// <summary>
        /// Reads a block from disk
        /// </summary>
        /// <param name="blk">The block to load</param>
        void ReadBlock(File.Block blk);
        /// <summary>
        /// Stores a block to disk
        /// </summary>
        /// <param name="blk">The block to store to disk</param>
        void WriteBlock(File.Block blk);
        /// <summary>
        /// Creates a block in the file sized according to the current block size
        /// </summary>
        /// <returns>The newly created block</returns>
        File.Block CreateBlock();
    }
}
