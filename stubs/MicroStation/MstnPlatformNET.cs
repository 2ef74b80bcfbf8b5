// Stand-in for outside code: the add-in base class of the CAD host's .NET platform (Bentley.MstnPlatformNET.AddIn) and the
// attribute that names its task. The host creates the add-in with its module descriptor and calls Run with the load arguments.
using System;

namespace Bentley.MstnPlatformNET
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInAttribute : Attribute
    {
        public string MdlTaskID { get; set; }
    }

    public abstract class AddIn : Bentley.ResourceManagement.IMatchLifetime
    {
        protected AddIn(IntPtr mdlDesc) { MdlDesc = mdlDesc; }

        /// <summary>What the host disposes together with the add-in when it unloads.</summary>
        public Bentley.ResourceManagement.DisposableList Disposables { get; } = new Bentley.ResourceManagement.DisposableList();

        public IntPtr MdlDesc { get; }

        protected abstract int Run(string[] commandLine);

        /// <summary>What the host does after loading an add-in assembly: it calls Run with the load command's arguments.</summary>
        public static int RunAddIn(AddIn addIn, string[] commandLine) => addIn.Run(commandLine);
    }
}
