using System;
using System.Collections.Generic;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Scripting
{
    /// <summary>
    /// A script language that runs and checks the project's script items (JavaScriptExecutor is the one
    /// the viewer installs).
    /// </summary>
    public interface IScriptExecute
    {
        string Language { get; }
        object HostObject { get; set; }
        void Execute(ScriptItem item);
        IList<ScriptExecutionException> Validate(ScriptItem item);
    }

    /// <summary>
    /// The state a script language keeps for one script item between runs (its engine and the
    /// handlers the script registered).
    /// </summary>
    public interface IScriptEnvironment
    {
        void Execute(string script);
    }

    /// <summary>
    /// A script error, with the line and column where it was found (0 when unknown).
    /// </summary>
    public class ScriptExecutionException : Exception
    {
        public ScriptExecutionException(string message, int line, int column) : base(message)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }
        public int Column { get; }
    }
}
