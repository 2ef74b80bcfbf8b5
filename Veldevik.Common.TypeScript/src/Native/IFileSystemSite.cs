namespace Veldevik.Common.TypeScript.Native
{
    /// <summary>
    /// The file access the script side calls (names as the script calls them).
    /// </summary>
    public interface IFileSystemSite
    {
        void writeFile(string fileName, string data);

        bool fileExists(string fileName);

        string readAllTextFromFile(string fileName);

        string getCurrentDirectory();

        string[] readDirectory(string path, string[] extensions, string[] exclude, string[] include, int? depth);
    }
}
