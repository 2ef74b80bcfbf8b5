/*
 * Immutable result types for code fixes and refactorings as they come from the script side: edits
 * per file, fix actions, available refactorings and a refactoring's edit info. Each constructor
 * copies every incoming sequence into an array once, so later changes to the source sequence do
 * not show and a null sequence throws ArgumentNullException. Values the script may leave undefined
 * (fix id, rename file and rename location) arrive as object and become null when they are not of
 * the expected type.
 */
using System.Collections.Generic;
using System.Linq;

namespace Veldevik.Common.TypeScript.Types
{
    /// <summary>
    /// The edits of one file.
    /// </summary>
    public class FileTextChanges
    {
        public FileTextChanges(string fileName, IEnumerable<TextChange> textChanges)
        {
            FileName = fileName;
            TextChanges = textChanges.ToArray();
        }

        public string FileName { get; }

        public IReadOnlyCollection<TextChange> TextChanges { get; }
    }

    /// <summary>
    /// A command that comes with a fix or refactoring; its content is not read.
    /// </summary>
    public class CodeActionCommand
    {
    }

    /// <summary>
    /// One fix the compiler offers: its description, its edits grouped by file, the commands that
    /// come with it and an optional id naming the kind of fix.
    /// </summary>
    public class CodeFixAction
    {
        public CodeFixAction(string description, IEnumerable<FileTextChanges> changes, IEnumerable<CodeActionCommand> commands, object fixId)
        {
            Description = description;
            Changes = changes.ToArray();
            Commands = commands.ToArray();
            FixId = fixId as string;
        }

        public string Description { get; }

        public IReadOnlyCollection<FileTextChanges> Changes { get; }

        public IReadOnlyCollection<CodeActionCommand> Commands { get; }

        public string FixId { get; }
    }

    public class RefactorActionInfo
    {
        public RefactorActionInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }

        public string Description { get; }
    }

    public class ApplicableRefactorInfo
    {
        public ApplicableRefactorInfo(string name, string description, bool inlineable, IEnumerable<RefactorActionInfo> actions)
        {
            Name = name;
            Description = description;
            Inlineable = inlineable;
            Actions = actions.ToArray();
        }

        public string Name { get; }

        public string Description { get; }

        public bool Inlineable { get; }

        public IReadOnlyCollection<RefactorActionInfo> Actions { get; }
    }

    public class RefactorEditInfo
    {
        /// <param name="renameFilename">A file name, or undefined from the script when nothing is to be renamed.</param>
        /// <param name="renameLocation">An offset, or undefined from the script.</param>
        public RefactorEditInfo(IEnumerable<FileTextChanges> edits, object renameFilename, object renameLocation, IEnumerable<CodeActionCommand> commands)
        {
            Changes = edits.ToArray();
            RenameFilename = renameFilename as string;
            // Only a boxed int keeps its value; undefined, a string or even a boxed double such as
            // 5.0 fails the type test and gives null.
            RenameLocation = renameLocation is int location ? location : (int?)null;
            Commands = commands.ToArray();
        }

        /// <summary>The edits per file.</summary>
        public IReadOnlyCollection<FileTextChanges> Changes { get; }

        public string RenameFilename { get; }

        public int? RenameLocation { get; }

        public IReadOnlyCollection<CodeActionCommand> Commands { get; }
    }
}
