namespace QubeXL.Objects
{
    /// <summary>
    /// Annotated meta-data
    /// </summary>
    public class Annotations
    {
        /// <summary>
        /// Add an annotation
        /// </summary>
        /// <param name="key">The annotation name</param>
        /// <param name="value">The annotation value</param>
        public void Add(string key, string value)
        {
        }

        /// <summary>
        /// Clear all annotations
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Remove an annotation
        /// </summary>
        /// <param name="key">The annotation name</param>
        public void Remove(string key)
        {
        }
    }
}
