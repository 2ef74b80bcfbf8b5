/*
 * SQL Server CLR functions that expose the file system to queries: file listings and a file's
 * lines come back as tables, and whole files are read or written as binary or text. For each table
 * function, SQL Server enumerates the returned collection and calls the FillRowMethodName method
 * once per element to split it into the declared columns. I/O errors propagate as exceptions.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class FileFunctions
    {
        [SqlFunction(FillRowMethodName = "GetFilesMatchingValues", IsDeterministic = true,
            TableDefinition = "FullPath nvarchar(2000), Directory nvarchar(2000), Filename Nvarchar(2000), Extension Nvarchar(32)")]
        public static IEnumerable FilesMatching(string path, string pattern, bool searchSubDirs)
        {
            return System.IO.Directory.GetFiles(path, pattern, searchSubDirs?SearchOption.AllDirectories:SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Splits one full path into columns. For example, C:\data\roads.shp gives directory
        /// C:\data, filename roads.shp and extension .shp.
        /// </summary>
        public static void GetFilesMatchingValues(Object obj, out string fullPath, out string directory, out string filename, out string extension)
        {
            fullPath = Convert.ToString(obj);
            directory = Path.GetDirectoryName(fullPath);
            filename = Path.GetFileName(fullPath);
            extension = Path.GetExtension(fullPath);
        }

        [SqlFunction(IsDeterministic = false)]
        public static SqlBytes ReadFileContentsBinary(string path)
        {
            return new SqlBytes(System.IO.File.ReadAllBytes(path));
        }

        [SqlFunction(IsDeterministic = true)]
        public static bool WriteFileContentsBinary(string path, SqlBytes data)
        {
            // Writes the whole Buffer array, replacing any existing file. The result is always
            // true, and failures surface as exceptions.
            System.IO.File.WriteAllBytes(path, data.Buffer);
            return true;
        }

        [SqlFunction(IsDeterministic = false)]
        public static SqlString ReadFileContentsText(string path)
        {
            return new SqlString(System.IO.File.ReadAllText(path));
        }

        [SqlFunction(IsDeterministic = true)]
        public static bool WriteFileContentsText(string path, SqlString data)
        {
            System.IO.File.WriteAllText(path, data.Value);
            return true;
        }

        [SqlFunction(FillRowMethodName = "GetFileLinesValues", IsDeterministic = false,
            TableDefinition = "Line nvarchar(4000)")]
        public static IEnumerable FileLines(string path)
        {
            // The whole file is read into memory before any row is returned.
            return System.IO.File.ReadAllLines(path);
        }

        public static void GetFileLinesValues(Object obj, out string line)
        {
            line = obj.ToString();
        }
    }
}
