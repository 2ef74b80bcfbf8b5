namespace Veldevik.Common.TypeScript
{
    public static class PathUtilities
    {
        /// <summary>
        /// The path with forward slashes, the separator the compiler uses for file names.
        /// </summary>
        public static string NormalizePathSeparators(string path)
        {
            return path?.Replace('\\', '/');
        }
    }
}
