namespace BrireLix.Spatial.Indexing
{
    /// <summary>
    /// A rectangular search boundary (NodeLocationIndexer.Within).
    /// </summary>
    public class Boundary
    {
        public float Left { get; set; }
        public float Bottom { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
    }
}
