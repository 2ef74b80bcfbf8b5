using System.Collections.Generic;

namespace Veldevik.Common.TypeScript
{
    /// <summary>
    /// Where the parser looks for type definitions (.d.ts): user files in the search paths and the project directory, and/or
    /// definitions generated for the host items.
    /// </summary>
    public interface ITypeDefinitionsLocator
    {
        string ProjectDirectory { get; }

        IEnumerable<string> TypeDefinitionsSearchPaths { get; }

        bool LoadUserTypeDefinitions { get; }

        bool AutoGenerateTypeDefinitions { get; }
    }
}
