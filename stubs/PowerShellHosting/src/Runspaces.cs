// Stand-in for the PowerShell 1 hosting API of System.Management.Automation (not in the served PowerShell 5 reference
// assemblies): a runspace configuration with its snap-ins and a pipeline over a runspace, handed on to InitialSessionState
// and PowerShell of the reference assemblies. Only the members the loaders call.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management.Automation.Runspaces
{
    /// <summary>A snap-in that could not be added to a runspace configuration.</summary>
    public class PSSnapInException : RuntimeException
    {
        public PSSnapInException(string message) : base(message) { }
    }

    /// <summary>The PowerShell 1 configuration of a runspace: the snap-ins it loads. It becomes an InitialSessionState.</summary>
    public sealed class RunspaceConfiguration
    {
        private readonly List<string> snapIns = new List<string>();

        public static RunspaceConfiguration Create() { return new RunspaceConfiguration(); }

        public IList<string> SnapIns { get { return snapIns; } }

        public void AddPSSnapIn(string name, out PSSnapInException warning)
        {
            warning = null;
            if (!snapIns.Contains(name))
                snapIns.Add(name);
        }

        /// <summary>RunspaceFactory.CreateRunspace(configuration) takes the session state made from it: the default one, with the
        /// snap-ins imported as modules of the same name (PowerShell 5 has no snap-in import in its reference assemblies).</summary>
        public static implicit operator InitialSessionState(RunspaceConfiguration configuration)
        {
            InitialSessionState state = InitialSessionState.CreateDefault();
            // The reference assemblies hold no engine: they make no session state.
            if (state == null)
                throw new PlatformNotSupportedException("No PowerShell engine runs here (PowerShell 5 reference assemblies only).");
            state.ImportPSModule(configuration.snapIns.ToArray());
            return state;
        }
    }

    /// <summary>The commands of a pipeline: the scripts it runs in order.</summary>
    public sealed class PipelineCommands
    {
        internal readonly List<string> Scripts = new List<string>();
        public void AddScript(string script) { Scripts.Add(script); }
    }

    /// <summary>A pipeline on a runspace: runs its scripts through PowerShell on that runspace.</summary>
    public sealed class Pipeline : IDisposable
    {
        private readonly PowerShell shell;

        internal Pipeline(Runspace runspace)
        {
            shell = PowerShell.Create();
            shell.Runspace = runspace;
        }

        public PipelineCommands Commands { get; } = new PipelineCommands();

        public Collection<PSObject> Invoke()
        {
            foreach (string script in Commands.Scripts)
                shell.AddScript(script);
            return shell.Invoke();
        }

        public void Stop() { shell.Stop(); }

        public void Dispose() { shell.Dispose(); }
    }

    public static class RunspacePipelines
    {
        public static Pipeline CreatePipeline(this Runspace runspace) { return new Pipeline(runspace); }
    }
}
