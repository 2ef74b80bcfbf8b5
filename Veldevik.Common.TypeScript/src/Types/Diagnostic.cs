using System.Diagnostics;

using Veldevik.Common.TypeScript.Native;

namespace Veldevik.Common.TypeScript.Types;

/// <summary>
/// Represents a diagnostic message with details about errors or warnings.
/// </summary>
[DebuggerDisplay("{Code} {Message}")]
public class Diagnostic
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Diagnostic"/> class.
    /// </summary>
    /// <param name="filePath">Path to the file associated with the diagnostic.</param>
    /// <param name="code">Diagnostic code.</param>
    /// <param name="message">Diagnostic message.</param>
    /// <param name="start">Start position in the file (null if unknown).</param>
    /// <param name="length">Length of the affected area in the file (null if unknown).</param>
    /// <param name="category">Category of the diagnostic (e.g., error or warning).</param>
    /// <param name="lineIndex">Line index where the diagnostic is located (null if unknown).</param>
    /// <param name="columnIndex">Column index where the diagnostic is located (null if unknown).</param>
    public Diagnostic(
        string? filePath,
        int code,
        string message,
        int? start,
        int? length,
        DiagnosticCategory category,
        int? lineIndex,
        int? columnIndex)
    {
        // No argument is validated here; null positions mean the location is unknown, and a null
        // file path is allowed.
        FilePath = filePath;
        Code = code;
        Message = message;
        Start = start;
        Length = length;
        Category = category;
        LineIndex = lineIndex;
        ColumnIndex = columnIndex;
    }

    /// <summary>
    /// Gets the file path associated with the diagnostic.
    /// </summary>
    public string? FilePath { get; }

    /// <summary>
    /// Gets the diagnostic code.
    /// </summary>
    public int Code { get; }

    /// <summary>
    /// Gets the diagnostic message.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// Gets the start position in the file, or null if unknown.
    /// </summary>
    public int? Start { get; }

    /// <summary>
    /// Gets the length of the affected area in the file, or null if unknown.
    /// </summary>
    public int? Length { get; }

    /// <summary>
    /// Gets the category of the diagnostic, such as error or warning.
    /// </summary>
    public DiagnosticCategory Category { get; }

    /// <summary>
    /// Gets the line index where the diagnostic is located, or null if unknown.
    /// </summary>
    public int? LineIndex { get; }

    /// <summary>
    /// Gets the column index where the diagnostic is located, or null if unknown.
    /// </summary>
    public int? ColumnIndex { get; }

    /// <summary>
    /// Creates a <see cref="Diagnostic"/> instance from a JavaScript object.
    /// </summary>
    /// <param name="o">JavaScript object containing the diagnostic information.</param>
    /// <returns>A <see cref="Diagnostic"/> instance populated from the JavaScript object.</returns>
    public static Diagnostic FromJs(dynamic o)
    {
        // messageText is either a plain string or a nested chain object; only the chain's
        // top-level text is kept, so any deeper entries in the chain are dropped. If messageText
        // is null or lacks a messageText member, the dynamic access throws at runtime.
        string messageText = o.messageText is string
            ? o.messageText
            : o.messageText.messageText;

        // The script engine may hand back undefined or null for optional fields, so those go
        // through the nullable helpers, while code and category are cast directly and must be
        // present. The category number is cast without range checking, so an unknown value becomes
        // an undefined enum member rather than an error.
        return new Diagnostic(
            ParserProxyHelpers.ToNullable<string>(o.filePath),
            (int)o.code,
            messageText,
            ParserProxyHelpers.ToNullableValue<int>(o.start),
            ParserProxyHelpers.ToNullableValue<int>(o.length),
            (DiagnosticCategory)(int)o.category,
            ParserProxyHelpers.ToNullableValue<int>(o.lineIndex),
            ParserProxyHelpers.ToNullableValue<int>(o.columnIndex));
    }

    /// <summary>
    /// Creates a new <see cref="Diagnostic"/> instance with the specified category.
    /// </summary>
    /// <param name="value">New category for the diagnostic.</param>
    /// <returns>A new <see cref="Diagnostic"/> instance with the updated category.</returns>
    public Diagnostic WithCategory(DiagnosticCategory value)
    {
        // Instances are immutable, so changing the severity yields a copy that keeps every other
        // field, including position, line and column, unchanged.
        return new Diagnostic(
            FilePath,
            Code,
            Message,
            Start,
            Length,
            value,
            LineIndex,
            ColumnIndex);
    }
}
