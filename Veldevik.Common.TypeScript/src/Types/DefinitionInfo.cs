/*
 * Records where a symbol is defined: the file name and span, the symbol's kind and name, and the
 * kind and name of whatever contains it, all set once in the constructor and read-only afterward.
 */
using Veldevik.Common.TypeScript.Helpers;

namespace Veldevik.Common.TypeScript.Types
{
    public class DefinitionInfo
    {
        public DefinitionInfo(
            string fileName,
            TextSpan textSpan,
            ScriptElementKind kind,
            string name,
            ScriptElementKind containerKind,
            string containerName)
        {
            FileName = fileName;
            TextSpan = textSpan;
            Kind = kind;
            Name = name;
            ContainerKind = containerKind;
            ContainerName = containerName;
        }

        public string FileName { get; }

        public TextSpan TextSpan { get; }

        public ScriptElementKind Kind { get; }

        public string Name { get; }

        /// <summary>
        /// Uses the same kind type as Kind, so a symbol and its container are described with one
        /// vocabulary.
        /// </summary>
        public ScriptElementKind ContainerKind { get; }

        public string ContainerName { get; }
    }
}
