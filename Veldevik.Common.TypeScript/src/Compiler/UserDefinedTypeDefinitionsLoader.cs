/*
 * Locates and reads user-supplied .d.ts files by file name alone. Paths that do not end in .d.ts,
 * compared case-insensitively, give null. Otherwise only the file name is kept and tried in each
 * search path, in order, and the first existing file wins. Each locator search path is tried as
 * given and, when it is relative and a project directory is set, also under that directory; the
 * project directory itself comes last. For example, with project p and search path typings, a
 * request for x/foo.d.ts checks typings/foo.d.ts, then p/typings/foo.d.ts, then p/foo.d.ts.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Veldevik.Common.TypeScript.Compiler
{
    public class UserDefinedTypeDefinitionsLoader
    {
        private readonly ITypeDefinitionsLocator typeDefinitionsLocator;

        public UserDefinedTypeDefinitionsLoader(ITypeDefinitionsLocator typeDefinitionsLocator)
        {
            this.typeDefinitionsLocator = typeDefinitionsLocator;
        }

        /// <summary>
        /// Returns null when no file is found; a found file is read from disk again on every call.
        /// </summary>
        public string TryLoadModule(string requestedFilePath)
        {
            var fileName = this.GetModuleEffectiveFileName(requestedFilePath);
            if (fileName != null)
            {
                return System.IO.File.ReadAllText(fileName);
            }

            return null;
        }

        public string GetModuleEffectiveFileName(string requestedFilePath)
        {
            if (!requestedFilePath.EndsWith(".d.ts", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return this.FindTypedefFilePath(requestedFilePath);
        }

        private string FindTypedefFilePath(string requestedPath)
        {
            var effectiveSearchPaths = this.GetEffectiveSearchPaths();

            // Folders in the request are discarded, so requests that differ only in their
            // directory resolve to the same file.
            var fileName = System.IO.Path.GetFileName(requestedPath);
            foreach (var searchPath in effectiveSearchPaths)
            {
                var candidatePath = System.IO.Path.Combine(searchPath, fileName);
                if (System.IO.File.Exists(candidatePath))
                {
                    return candidatePath;
                }
            }

            return null;
        }

        private IEnumerable<string> GetEffectiveSearchPaths()
        {
            var effectivePaths = new List<string>();
            var projectDirectory = this.typeDefinitionsLocator.ProjectDirectory;
            if (this.typeDefinitionsLocator.TypeDefinitionsSearchPaths != null)
            {
                foreach (var searchPath in this.typeDefinitionsLocator.TypeDefinitionsSearchPaths)
                {
                    effectivePaths.Add(searchPath);
                    // The relative entry stays in the list as given too, so it is also resolved
                    // against the current directory before the project-based form.
                    if (projectDirectory != null && !System.IO.Path.IsPathRooted(searchPath))
                    {
                        effectivePaths.Add(System.IO.Path.Combine(projectDirectory, searchPath));
                    }
                }
            }

            if (projectDirectory != null)
            {
                effectivePaths.Add(projectDirectory);
            }

            return effectivePaths;
        }
    }
}
