using Veldevik.Common.TypeScript.Helpers;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// The compiler's kind of a named element ("var", "function", "method", "property"…).
    /// </summary>
    public class ScriptElementKind : StringWrapper
    {
        public ScriptElementKind(string value)
            : base(value)
        {
        }
    }

    public class ClassifiedTypeName : StringWrapper
    {
        public ClassifiedTypeName(string value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// The compiler's kinds of script file, with its numbers.
    /// </summary>
    public enum ScriptKind
    {
        Unknown = 0,
        Js = 1,
        Jsx = 2,
        Ts = 3,
        Tsx = 4,
        External = 5,
        Json = 6,
        Deferred = 7,
    }

    /// <summary>
    /// The compiler's diagnostic categories, with its numbers.
    /// </summary>
    public enum DiagnosticCategory
    {
        Warning = 0,
        Error = 1,
        Suggestion = 2,
        Message = 3,
    }
}

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// The compiler's syntax kind numbers (those of the embedded compiler version); a node's kind is its number cast to this.
    /// </summary>
    public enum SyntaxKind
    {
        Unknown = 0,
    }
}
