// Stand-in for the VSTO loader runtime (Microsoft.VisualStudio.Tools.Applications.Runtime), not served:
// the attribute that marks the add-in's start class (the host reads it; here the example constructs the class itself).
using System;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { Index = index; }
        public int Index { get; }
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>The calls the loader makes on an add-in, in this order, after constructing it.</summary>
    public interface IEntryPoint
    {
        void Initialize();
        void InitializeDataBindings();
        void FinishInitialization();
        void OnShutdown();
    }
}
